/*
 * Opens city-guide screens through DeviceRun.CityGuide and drives them with commands. The screens
 * are events, cinema, info, articles, the map screens, the tabbed POI entry, panorama, video and
 * the animated button. Assigning Screen makes the next Run open another screen on the same device
 * while d.Data persists. That lets later runs see the favourites XML and cached images written
 * earlier, or files the test wrote there itself.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ElleVex.Tests
{
	/// <summary>
	/// C1-C13: the city-guide screens opened as the example (examples/CityGuide) opens them on the
	/// device stand-in, driven by its commands. C12 (page names to analytics) is checked along the way;
	/// L10 through the example's AnimatedButton page.
	/// </summary>
	public class CityGuideTests
	{
		/// <summary>
		/// Structured hours: "##" marks the form, ";" separates rows, "," separates the day from
		/// its times, and a space separates several spans on one day.
		/// </summary>
		const string CafeHours = "##Montag,08:00-18:00;Dienstag,08:00-18:00;Mittwoch,08:00-18:00;Donnerstag,08:00-18:00;Freitag,08:00-12:00 13:00-22:00;Samstag,09:00-24:00;Sonntag,geschlossen";
		/// <summary>
		/// Tapping the café pin and choosing "Zum Eintrag" pushes the café entry. These two
		/// commands give s[1] (the sheet) and s[2] (the entry).
		/// </summary>
		static readonly string[] ToCafe = { "pin Café am Markt", "answer Zum Eintrag" };

		/// <summary>
		/// A cached image lives in the data folder under its whole address escaped with
		/// Uri.EscapeDataString, which gives one flat file name per address.
		/// </summary>
		static string Cached(DeviceRun d, string url) => Path.Combine(d.Data, Uri.EscapeDataString(url));

		[Fact]
		public void C1_EventsOfTheCityRegionsOpenDetailsWithTheFirstLink()
		{
			using var d = DeviceRun.CityGuide("events");
			// s[1] is the event details with its image and text, and s[2] follows "Mehr
			// Informationen", which opens the event's link in the browser. After X the details are
			// gone and the list shows again.
			var s = d.Run("tap Rock & Pop Nacht", "tap Mehr Informationen", "tap X");
			Assert.Contains("item: Rock & Pop Nacht | Marktplatz Musterstadt\n        item: Weihnachtskonzert | St. Peter, Musterstadt\n", s[0]);
			Assert.DoesNotContain("Bergfest", s[0]);
			Assert.Contains("analytics: Event\n", s[0]);
			Assert.Contains("page: Rock & Pop Nacht\n    toolbar: [X]\n    image: http://media.directory.example/custom/domain_1/image_files/events/photo_71.png\n", s[1]);
			Assert.Contains("label: Drei Bands live auf dem Marktplatz.", s[1]);
			Assert.Contains("analytics: Event-Details", s[1]);
			Assert.Contains("opened: browser: http://tickets.example.org/event/71", s[2]);
			Assert.DoesNotContain("Mehr Informationen", s[3]);
			Assert.Contains("item: Rock & Pop Nacht", s[3]);
		}

		[Fact]
		public void C2_CinemaListsTheMoviesByStartWithDetailsAndTheSecondLink()
		{
			using var d = DeviceRun.CityGuide("cinema");
			// Movies are listed in start order and Fernes Tal is not listed. The detail labels
			// give start, genre, length, age rating, and cinema with street, and "Mehr
			// Informationen" opens the ticket address.
			var s = d.Run("tap Schneesturm", "tap Mehr Informationen");
			Assert.Contains("item: Schneesturm | Lichtspiele am Markt\n        item: Die kleine Eule | Filmtheater Nord\n        item: Der Bergdoktor | Lichtspiele am Markt\n", s[0]);
			Assert.DoesNotContain("Fernes Tal", s[0]);
			Assert.Contains("analytics: Cinema\n", s[0]);
			Assert.Contains("label: 18.12.2026 17:30\n    label: Thriller\n    label: 92 Min.\n    label: FSK: 12\n    label: Lichtspiele am Markt Kaufingerstraße 5\n", s[1]);
			Assert.Contains("analytics: Cinema-Details", s[1]);
			Assert.Contains("opened: browser: http://kino.example.org/tickets/902", s[2]);
		}

		[Fact]
		public void C3_InfoButtonsOpenTheCustomLinksOrTheFixedAddresses()
		{
			using var d = DeviceRun.CityGuide("info");
			// Each social button opens its address in the browser. s[0] is the info screen, which
			// also logs "Info" to analytics.
			var s = d.Run("tap Facebook", "tap YouTube", "tap Google+");
			Assert.Contains("analytics: Info", s[0]);
			Assert.Contains("opened: browser: http://www.facebook.com/Musterstadt", s[1]);
			Assert.Contains("opened: browser: http://www.youtube.com/Musterstadt", s[2]);
			Assert.Contains("opened: browser: https://plus.google.com/100000000000000000000", s[3]);
		}

		[Fact]
		public void C4_ArticleShowsTitleAndHtmlOrTheAlertWithoutServer()
		{
			// The article's title and HTML are rendered as text inside a web view on the asset
			// base address. With --network off the same article shows an error alert instead.
			using var d = DeviceRun.CityGuide("article", "3");
			var s = d.Run();
			Assert.Contains("page: Impressum\n    web: file:///android_asset/\n      text: Impressum\n      text: Stadtportal Musterstadt, Marienplatz 1, 80331 Musterstadt.\n", s[0]);
			Assert.Contains("analytics: Article", s[0]);
			d.Screen = new[] { "article", "5" };
			Assert.Contains("page: Stadtfest im Video\n    web: file:///android_asset/\n      text: Die schönsten Bilder vom Stadtfest.\n", d.Run()[0]);
			d.Screen = new[] { "article", "3", "--network", "off" };
			Assert.Contains("alert: Fehlermeldung: | Eine Verbindung zum Server kann nicht hergestellt werden. [OK]", d.Run()[0]);
		}

		[Fact]
		public void C5_AroundMePinsTheQueryNearTheDeviceWithRouteAndEntry()
		{
			// The map centres on the given device position with the query's POIs as pins. The pin
			// sheet offers route, entry and cancel. The route opens the maps app at geo:0,0 with
			// the address percent-encoded as the query, and the entry pushes the tabbed Details
			// page.
			using var d = DeviceRun.CityGuide("aroundme", "AroundMe", "--position", "48.17,11.576");
			var s = d.Run("pin Café am Markt", "answer Route berechnen", "pin Café am Markt", "answer Zum Eintrag");
			Assert.Contains("map: centre 48.17,11.576\n      pin: Sporthalle Nord | Nordring 40, 80807 Musterstadt\n      pin: Lichtspiele am Markt", s[0]);
			Assert.Contains("analytics: AroundMe", s[0]);
			Assert.Contains("sheet: Bitte wählen Sie... [Route berechnen] [Zum Eintrag] [Abbrechen]", s[1]);
			Assert.Contains("opened: maps: geo:0,0?q=Marienplatz%203%2C%2080331%20Musterstadt", s[2]);
			Assert.Contains("tabs: [Details]", s[4]);
			Assert.Contains("page: Details\n    label: Café am Markt\n", s[4]);
			// More than 30 km away: the city centre.
			d.Screen = new[] { "aroundme", "Kultur", "--position", "52.52,13.40" };
			Assert.Contains("map: centre 48.1372,11.5756\n      pin: Stadtmuseum | Sankt-Jakobs-Platz 1, 80331 Musterstadt\nanalytics", d.Run()[0]);
		}

		[Fact]
		public void C6_FavouritesArePinsAndWithNoneTheMapCentresOnTheDevice()
		{
			using var d = DeviceRun.CityGuide("favourites", "--position", "48.17,11.576");
			Assert.Contains("map: centre 48.17,11.576\nanalytics: AroundMe", d.Run()[0]);
			// The file is the SettingsData XML with one string per POI id, the same format
			// EllevexStorage writes. With ids 2 and 5 the map centres away from the device on
			// those pins.
			File.WriteAllText(Path.Combine(d.Data, "_Settings", "_favorite.xml"), "<SettingsData><Favorites><string>2</string><string>5</string></Favorites></SettingsData>");
			Assert.Contains("map: centre 48.131,11.58\n      pin: Stadtmuseum | Sankt-Jakobs-Platz 1, 80331 Musterstadt\n      pin: Bergbahn Alpenblick | Talstation 1, 83700 Bergdorf\n", d.Run()[0]);
			// Stored favourites that the server no longer has: the device, as with none.
			File.WriteAllText(Path.Combine(d.Data, "_Settings", "_favorite.xml"), "<SettingsData><Favorites><string>99</string></Favorites></SettingsData>");
			Assert.Contains("map: centre 48.17,11.576\nanalytics: AroundMe", d.Run()[0]);
		}

		[Fact]
		public void C7_PoiEntryShowsThatPoiOnTheMap()
		{
			// A single POI's map shows just its pin and logs the same AroundMe analytics name as
			// the other map screens.
			using var d = DeviceRun.CityGuide("poi", "2");
			Assert.Contains("map: centre 48.1372,11.5756\n      pin: Stadtmuseum | Sankt-Jakobs-Platz 1, 80331 Musterstadt\nanalytics: AroundMe", d.Run()[0]);
		}

		[Fact]
		public void C8_PoiTabsShowDetailsDescriptionMapMediaAndRating()
		{
			using var d = DeviceRun.CityGuide("poi", "1");
			// IsOpen depends on the clock, so it is read before and after the run. The details tab
			// must match one of the two values, which still holds if an opening time passes while
			// the test runs.
			var open = new[] { new ElleVex.Content.POI { HoursWork = CafeHours }.IsOpen };
			// s[3] follows the phone tap and s[4] is the description tab (ico_details.png). s[5]
			// follows the Facebook icon, s[6] is the map tab, s[7] and s[8] are the pin sheet and
			// the route, s[9] is rating and s[10] is the pushed gallery.
			var s = d.Run(ToCafe.Concat(new[] { "tap +49 89 1111111", "tap ico_details.png", "tap fb_sel", "tap ico_map.png", "pin Café am Markt",
				"answer Route berechnen", "tap ico_rating.png", "tap Mediagalerie" }).ToArray());
			open = open.Append(new ElleVex.Content.POI { HoursWork = CafeHours }.IsOpen).ToArray();
			// The café has hours, media and reviews, so all five tabs are present.
			Assert.Contains("tabs: [Details]  ico_details.png  ico_map.png  Mediagalerie  ico_rating.png\n", s[2]);
			Assert.Contains("button: [+49 89 1111111]\n    button: [hallo@cafe-am-markt.example]\n    button: [http://www.cafe-am-markt.example]\n    label: Kaffee und Kuchen am Marktplatz\n", s[2]);
			Assert.Contains("analytics: Poi501", s[2]);
			Assert.Contains("opened: dialer: tel:+49891111111", s[3]);
			// Networks the café links to show the selected icon and are tappable; the others show
			// the unselected icon.
			Assert.Contains("image: fb_sel (tap)\n    image: twitter_sel (tap)\n    image: google_unsel\n    image: youtube_unsel\n    image: ico_wifi\n    label: WLAN\n", s[4]);
			Assert.Contains(open, o => s[4].Contains(o == true ? "label: Jetzt geöffnet" : "label: Geschlossen"));
			Assert.Contains("text: Montag 08:00-18:00 Dienstag", s[4]);
			Assert.Contains("analytics: PoiDetails501", s[4]);
			Assert.Contains("opened: browser: http://www.facebook.com/CafeAmMarkt", s[5]);
			Assert.Contains("map: centre 48.1374,11.5755\n      pin: Café am Markt | Marienplatz 3, 80331 Musterstadt\n", s[6]);
			Assert.Contains("analytics: PoiMap501", s[6]);
			Assert.Contains("sheet: Bitte wählen Sie... [Route berechnen] [Abbrechen]", s[7]);
			Assert.Contains("opened: maps: geo:0,0?q=Marienplatz%203%2C%2080331%20Musterstadt", s[8]);
			Assert.Contains("list:\n        item: Beste Torte | Sehr freundlich, tolle Torten.\n        item: Voll | Samstags kaum ein Platz frei.\n", s[9]);
			Assert.Contains("analytics: PoiRating501", s[9]);
			// The gallery is pushed on top of the entry with a Bilder tab, and its images are
			// shown from their cached file paths.
			Assert.Contains("(back to: Café am Markt)\n  tabs: [Bilder]\n", s[10]);
			Assert.Contains("image: " + Cached(d, "http://api.directory.example/api/Image/12/?listingId=1") + "\n", s[10]);
			// No hours, no media, no reviews: the notice, and neither tab.
			d.Screen = new[] { "poi", "4" };
			s = d.Run("pin Apotheke Süd", "answer Zum Eintrag", "tap ico_details.png");
			// Only details, description and map remain, and the description tab shows the notice
			// rather than open or closed.
			Assert.Contains("tabs: [Details]  ico_details.png  ico_map.png\n", s[2]);
			Assert.Contains("label: Die Geschäfts- oder Öffnungszeiten wurden vom Inhaber nicht hinterlegt.", s[3]);
			Assert.DoesNotContain("Geschlossen", s[3]);
		}

		[Fact]
		public void C9_TheHeartStoresTheFavouriteOverARestartAndTheFavouritesShowIt()
		{
			using var d = DeviceRun.CityGuide("poi", "1");
			// The heart shows fav_0 when the POI is not a favourite and fav_1 when it is. s[3]
			// follows the tap, s[4] the restart and s[6] the entry reached again, which still
			// shows fav_1 read from the file.
			var s = d.Run(ToCafe.Concat(new[] { "tap fav_0", "restart" }).Concat(ToCafe).ToArray());
			Assert.Contains("tap area:\n      image: fav_0\n", s[2]);
			Assert.Contains("tap area:\n      image: fav_1\n", s[3]);
			Assert.Contains("tap area:\n      image: fav_1\n", s[6]);
			Assert.Contains("<string>1</string>", File.ReadAllText(Path.Combine(d.Data, "_Settings", "_favorite.xml")));
			d.Screen = new[] { "favourites" };
			// On a tab shown again (description, map, rating) one tap removes it: one recognizer on the heart, not one per appearance.
			s = d.Run(ToCafe.Concat(new[] { "tap ico_details.png", "tap ico_map.png", "tap ico_rating.png", "tap ico_details.png", "tap fav_1", "tap fav_0",
				"tap ico_map.png", "tap fav_1", "tap fav_0", "tap ico_rating.png", "tap fav_1", "back" }).ToArray());
			Assert.Contains("pin: Café am Markt | Marienplatz 3, 80331 Musterstadt", s[0]);
			Assert.Contains("tap area:\n      image: fav_1\n", s[6]);
			foreach (var removed in new[] { 7, 10, 13 })
				Assert.Contains("tap area:\n      image: fav_0\n", s[removed]);
			Assert.DoesNotContain("pin:", s[14]);
			// The file no longer holds id 1 after the last removal.
			Assert.DoesNotContain("<string>1</string>", File.ReadAllText(Path.Combine(d.Data, "_Settings", "_favorite.xml")));
		}

		[Fact]
		public void C10_GooglePanoramaIsAnImageThatOpensItOverTheImageServiceBackground()
		{
			using var d = DeviceRun.CityGuide("poi", "2");
			// The panorama tab's background is the cached image from the image service. Tapping
			// the icon opens a map panorama address that carries coordinates and the POI name.
			var s = d.Run("pin Stadtmuseum", "answer Zum Eintrag", "tap Mediagalerie", "tap ico_google_pano_360.png");
			Assert.Contains("tabs: [Panorama]\n  page: Panorama\n    background: " + Cached(d, "http://api.sample-host.example/api/Image/7") + "\n", s[3]);
			Assert.Contains("image: ico_google_pano_360.png (tap)", s[3]);
			Assert.Contains("analytics: PoiPano502", s[3]);
			// A non-empty file shows the background was actually downloaded into the cache.
			Assert.True(new FileInfo(Cached(d, "http://api.sample-host.example/api/Image/7")).Length > 0);
			Assert.Contains("opened: browser: https://www.google.com/maps/@48.131,11.58,3a,75y,90t/data=!3m6!1e1!3m4!1sStadtmuseum", s[4]);
		}

		[Fact]
		public void C11_VideoTakesTheAddressFromTheEmbedMarkup()
		{
			using var d = DeviceRun.CityGuide("poi", "3");
			// s[3] is the gallery, here a Video tab whose web view loads the embed address.
			var s = d.Run("pin Sporthalle Nord", "answer Zum Eintrag", "tap Mediagalerie");
			Assert.Contains("tabs: [Video]\n  page: Video\n", s[3]);
			Assert.Contains("web: http://www.youtube.com/embed/sporthalle01\n", s[3]);
			Assert.Contains("analytics: PoiVideo503", s[3]);
			// A data-href address loses its quotes.
			d.Screen = new[] { "poi", "7" };
			Assert.Contains("web: https://www.facebook.com/TrachtenvereinBergdorf/videos/1234/\n", d.Run("pin Trachtenverein Bergdorf", "answer Zum Eintrag", "tap Mediagalerie")[3]);
		}

		[Fact]
		public void C13_ImagesAreCachedReusedAndAnEmptyCachedFileIsFetchedAgain()
		{
			using var d = DeviceRun.CityGuide("poi", "1");
			// Pin, answer and gallery tap put the gallery at index 3.
			var gallery = ToCafe.Append("tap Mediagalerie").ToArray();
			string terrace = Cached(d, "http://api.directory.example/api/Image/12/?listingId=1"), cakes = Cached(d, "http://media.directory.example/custom/domain_1/image_files/1/photo_13.jpg");
			Assert.Contains("image: " + terrace + "\n", d.Run(gallery)[3]);
			Assert.True(new FileInfo(terrace).Length > 0 && new FileInfo(cakes).Length > 0);
			// The two files are tampered with in opposite ways. The emptied one must be downloaded
			// again, while "kept", though not an image, must survive, because only emptiness
			// triggers a refetch.
			File.WriteAllText(terrace, "");
			File.WriteAllText(cakes, "kept");
			// The hidden media page that the tabs build first deletes the empty file; the gallery page fetches it again.
			Assert.Contains("image: " + terrace + "\n", d.Run(gallery)[3]);
			Assert.True(new FileInfo(terrace).Length > 0);
			Assert.Equal("kept", File.ReadAllText(cakes));
		}

		[Fact]
		public void L10_AnimatedButtonCallsItsCallbackAfterTheTap()
		{
			// The button page opens as a modal over the app. After the tap the modal is gone and
			// the start page shows.
			using var d = DeviceRun.CityGuide("button", "Verder");
			var s = d.Run("tap Verder");
			Assert.Contains("modal (over the app):\n  page: \n    tap area:\n      label: Verder\n", s[0]);
			Assert.DoesNotContain("modal", s[1]);
			Assert.Contains("page: Welkom in Musterstadt", s[1]);
		}
	}
}
