/*
 * Follows links and events inside portal pages: pages pushed on top, links handed to the browser,
 * dialer and mail app, photo downloads, load failures, page scripts and push messages while the
 * app runs. A dump line "(back to: X)" marks a page pushed on top of X. Index 0 is the start
 * screen, and s[i] follows the i-th command.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace ElleVex.Tests
{
	/// <summary>A6 to A9 on the device stand-in: links, failures, page scripts, push while running.</summary>
	public class AppPageTests
	{
		[Fact]
		public void A6_LinksOpenPagesOnTopOrGoToTheDeviceAndPhotosDownload()
		{
			using var device = new DeviceRun();
			// Nieuws is pushed on top and Toerisme goes to the browser. The phone and mail links
			// go to the dialer and the mail app, and the photo link shows an alert while it opens
			// the download. Answering Oké dismisses the alert, so s[7] has none.
			var s = device.Run("link Nieuws", "back", "link Toerisme", "link Bel het stadhuis", "link Mail ons", "link Foto van de markt", "answer Oké");
			Assert.Contains("(back to: Welkom in Musterstadt)\npage: Nieuws\n", s[1]);
			Assert.Contains("page: Welkom in Musterstadt\n  web: http://m.cityportal.example/\n", s[2]);
			Assert.Contains("opened: browser: http://www.example.org/toerisme", s[3]);
			Assert.Contains("opened: dialer: tel:+49891234560", s[4]);
			Assert.Contains("opened: mail: mailto:info@cityportal.example", s[5]);
			Assert.Contains("alert: Downloaden | Je afbeelding wordt gedownload", s[6]);
			// The download address carries the 32-hex session id, and the photo path is
			// percent-encoded with its slashes included.
			Assert.Matches(new Regex(@"opened: browser: http://m\.cityportal\.example/app-startup\?session_id=[0-9a-f]{32}&url=photos%2Fdownload%2Fmarkt\.png"), s[6]);
			Assert.Contains("page: Welkom in Musterstadt\n", s[6]);
			Assert.DoesNotContain("alert:", s[7]);
		}

		[Fact]
		public void A7_APageThatFailsShowsTheFailurePage()
		{
			using var device = new DeviceRun();
			var s = device.Run("link Archief");
			// The failing page is replaced by the local failure page on the asset base address,
			// and analytics records the broken address with Result=Failure.
			Assert.Contains("(back to: Welkom in Musterstadt)\npage: Geen verbinding\n  web: file:///android_asset/\n", s[1]);
			Assert.Contains("analytics: Web load failed {URL=http://m.cityportal.example/broken, Result=Failure}", s[1]);
		}

		[Fact]
		public void AfterAFailureALinkLoadsInTheSamePageAndTheFailedPageLoadsAgainOnItsNextVisit()
		{
			using var device = new DeviceRun();
			// Both links after the failure load in the page the failure had taken, so each still
			// has the start page behind it and one back returns there. Visiting Archief again
			// fails again, so the failure is not kept for that link.
			var s = device.Run("link Archief", "link http://m.cityportal.example/news", "link /news/1", "back", "link Archief");
			Assert.Contains("(back to: Welkom in Musterstadt)\npage: Nieuws\n  web: http://m.cityportal.example/news\n", s[2]);
			Assert.Contains("(back to: Welkom in Musterstadt)\npage: Nieuwe markthal geopend\n", s[3]);
			Assert.Contains("page: Welkom in Musterstadt\n", s[4]);
			Assert.Contains("page: Geen verbinding", s[5]);
		}

		[Fact]
		public void A8_PageScriptsSetTheLocaleOnceReloadAndSetTheSession()
		{
			using var device = new DeviceRun();
			// After set-locale the drawer names turn English (News), and the locale is stored in
			// properties. Repeating the same locale leaves the Nieuws page shown. Setting the
			// session id returns to the start page, and the profile then shows the new id, the
			// locale and the push token.
			var s = device.Run("js set-locale:en_US", "tap drawer.png", "tap News", "js set-locale:en_US", "js set-session-id:feedfeed", "link /profile");
			Assert.Contains("item: News (icon", s[2]);
			Assert.Contains("page: Nieuws", s[4]);
			Assert.Contains("\"locale\": \"en_US\"", device.Properties);
			Assert.Contains("page: Welkom in Musterstadt", s[5]);
			Assert.Matches(new Regex("text: feedfeed en_US fcm-[0-9a-f]{32}"), s[6]);
		}

		[Fact]
		public void A9_APushShowsANotificationAndAnAlertWhoseViewOpensItsPage()
		{
			using var device = new DeviceRun();
			// s[1] comes after the first push and s[2] after Bekijken. s[5] comes after Annuleren,
			// which leaves the start page without an alert. s[8] is the push page opened again
			// after the login, and s[9] follows the last back, which now lands on the Meldingen
			// list rather than the start page.
			var s = device.Run("push 101|Markthal open|Vandaag open", "answer Bekijken", "back", "push 102|Weg|Dicht", "answer Annuleren",
				"link /login?name=Anna", "push 101|Markthal open|Vandaag open", "answer Bekijken", "back");
			Assert.Contains("alert: Markthal open | Vandaag open [Bekijken] [Annuleren]", s[1]);
			Assert.Contains("notification: Markthal open | Vandaag open", s[1]);
			Assert.Contains("page: Markthal open\n  web: http://m.cityportal.example/notifications?notification_id=101\n", s[2]);
			Assert.Contains("page: Welkom in Musterstadt", s[3]);
			Assert.Contains("page: Welkom in Musterstadt", s[5]);
			Assert.DoesNotContain("alert:", s[5]);
			Assert.Contains("web: http://m.cityportal.example/notifications?notification_id=101\n", s[8]);
			Assert.Contains("page: Meldingen\n  web: http://m.cityportal.example/notifications\n", s[9]);
		}
	}
}
