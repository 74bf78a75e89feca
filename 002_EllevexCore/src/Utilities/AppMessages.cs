/*
 * Central set of German user-facing texts for connection failures, page load errors, missing
 * location services, and empty POI details or favorites lists. Because these are const, each value
 * is copied into calling code at compile time, so edits take effect only in assemblies rebuilt
 * against them.
 */
using System;

namespace Ellevex.Core.Utilities
{
    public static class AppMessages
    {
        /// messages add
        public const string noConnectionToServer = "Eine Verbindung zum Server kann nicht hergestellt werden.";

        /// message slot machine
        public const string siteCannotBeOpened = "Seite kann nicht geöffnet werden.";
        public const string cannotBeDisplayed = "Der gewünschte Inhalt kann nicht angezeigt werden.";
        /// <summary>
        /// Opens with a text sad face and a blank line, then explains that the app failed to start
        /// and asks the user to check the connection and try again.
        /// </summary>
        public const string crash = ":(\n\nAus irgendeinem Grund konnte die App nicht gestartet werden. " +
                                    "Bitte überprüfen Sie Ihre Internetverbindung und probieren Sie es erneut.";
        public const string noAbsoluteLink = "Kein absoluter Link angegeben!";
        public const string queryTooShort = "Ihre Suchanfrage ist zu kurz";
        public const string supportOldOffers = "Alte Version der Angebote, noch Unterstützen?";
        /// message webviewclient
        public const string noConnectionDueToMobile = "Eine Verbindung zum Server kann nicht hergestellt werden, " +
                                                      "da keine Verbindung zum Mobildatennetz möglich ist.";
        /// <summary>
        /// The second piece begins with a space; keep it when splitting or editing, or the joined
        /// sentence runs words together.
        /// </summary>
        public const string connectionTooSlow = "Die aktuelle Internetverbindung ist zu langsam oder" +
                                                " die Verbindung zum Server konnte nicht hergestellt werden.";
        /// message geoservice
        public const string geolocUnavailableTryLater = "Standortinformationen sind nicht verfügbar.\nVersuchen Sie es später.";
        /// <summary>
        /// Tells the user that only the standard list is shown and asks them to enable location
        /// services on the device.
        /// </summary>
        public const string geolocUnavailableStdList = "Geolokalisierte Standortinformationen nicht verfügbar! Sie sehen nur die Standardliste. " +
                                                       "Aktivieren Sie die Ortungsdienste für Ihr mobiles Gerät.";
        public const string geolocUnavailableActivateGPS = "Um die Funktion (Location Based Services) nutzen zu können, " +
                                                           "müssen Sie die Ortungsdienste in den Einstellungen Ihres Mobilfunkgerätes aktivieren.";
        public const string noOpeningTimes = "Die Geschäfts- oder Öffnungszeiten wurden vom Inhaber nicht hinterlegt.";

        public const string noDescription = "Leider hat der Geschäftsinhaber noch keine Beschreibung hinterlegt.";

        /// <summary>
        /// Covers the case where both the description and the pictures are missing, and ends by
        /// asking whether the reader is the owner.
        /// </summary>
        public const string noDescriptionNoPictures = "Leider hat der Geschäftsinhaber noch keine Beschreibung und Bilder hinterlegt.\nSind Sie der Eigentümer?";

        public const string PoiNotLoaded = "Die gewünsche POI konnte nicht geladen werden!\n\nBitte überprüfen Sie Ihre Internetverbindung.";

        public const string noFavorites = "Sie haben noch keine Favoriten markiert.\nFavoriten markieren Sie, wenn Sie im Eintrag auf das Herz tippen.\nMarkierte Favoriten tauchen danach in dieser Liste auf.";

    }
}
