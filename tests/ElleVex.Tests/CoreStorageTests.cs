/*
 * Checks the favourites file of EllevexStorage and some core model helpers. Each CoreStorageTests
 * instance, one per test, points FileSystem.LocalStoragePath at its own temp folder, so
 * _Settings/_favorite.xml is created under it and removed in Dispose. CoreModelTests covers the
 * one-line address, the hours page, distances and the event image.
 */
extern alias core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using core::Ellevex.Core.HelpClasses;
using core::Ellevex.Core.Models;
using core::Ellevex.Core.Services;
using ElleVex.Content;
using PCLStorage;
using Xunit;

namespace ElleVex.Tests
{
    // The favourites file of the city-guide pages (C9) in a fresh data folder per test.
    [Collection("Core")]
    public class CoreStorageTests : IDisposable
    {
        readonly string folder = Directory.CreateTempSubdirectory("ellevex").FullName;
        public CoreStorageTests() => FileSystem.LocalStoragePath = folder;
        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public async Task FreshInstallReadsNoFavoritesAndCreatesTheFile()
        {
            // With no file yet, reading gives an empty list and creates the file.
            Assert.Empty(await new EllevexStorage().readFavorite());
            Assert.True(File.Exists(Path.Combine(folder, "_Settings", "_favorite.xml")));
        }

        [Fact]
        public async Task FavoritesAreAddedRemovedAndKeptForTheNextStart()
        {
            var storage = new EllevexStorage();
            // Deleting "7" from [7, 9, 7] removes only the first one and leaves [9, 7], which a
            // new instance reads back from the file. Deleting the absent "42" still returns true.
            await storage.writeFavorite(new List<string> { "7", "9", "7" });
            Assert.True(storage.deleteFavorite("7", false));
            Assert.True(storage.deleteFavorite("42", false));
            Assert.Equal(new[] { "9", "7" }, await new EllevexStorage().readFavorite());
        }

        [Fact]
        public async Task DeleteAllEmptiesTheFavorites()
        {
            var storage = new EllevexStorage();
            await storage.writeFavorite(new List<string> { "1", "2" });
            // With true the whole list is cleared, whatever id is passed.
            storage.deleteFavorite("1", true);
            Assert.Empty(await storage.readFavorite());
        }
    }

    public class CoreModelTests
    {
        [Fact]
        public void ComplexPoiGivesTheAddressOnOneLineAndTheHoursAsAPage()
        {
            // Today's German day name, so the single hours row is the one marked as today.
            var today = new System.Globalization.CultureInfo("de-DE").DateTimeFormat.GetDayName(DateTime.Today.DayOfWeek);
            var poi = new ComplexPoi
            {
                Address = new ElleVex.Content.Address { Street = "Marktplatz 1", ZipCode = "82467", City = "Garmisch" },
                HoursWork = "##" + today + ",08:00-18:00",
            };
            Assert.Equal("Marktplatz 1, 82467 Garmisch", poi.CompleteAdress);
            // The hours page wraps the table in an html and body document, with today's name in
            // bold.
            var html = poi.WebViewHtmlHoursWork.Html;
            Assert.StartsWith("<html><body><table", html);
            Assert.Contains("<b>" + today + "</b>", html);
            // With no Address the one-line address is an empty string.
            Assert.Equal(string.Empty, new ComplexPoi().CompleteAdress);
        }

        [Fact]
        public void GetDistanceIsInKilometres()
        {
            // The 500 to 510 range shows the result is in kilometres. The same point twice gives
            // exactly 0.
            Assert.InRange(MapGeoUtils.GetDistance(48.1372, 11.5756, 52.5200, 13.4050), 500, 510);
            Assert.Equal(0, MapGeoUtils.GetDistance(47.4921, 11.0958, 47.4921, 11.0958));
        }

        [Fact]
        public void EventImageIsTheSecondOfAtLeastThreeLinks()
        {
            // With two links Image is empty. With three it is the second link, "b".
            var ev = new Event { Links = { "a", "b" } };
            Assert.Equal(string.Empty, ev.Image);
            ev.Links.Add("c");
            Assert.Equal("b", ev.Image);
        }
    }
}
