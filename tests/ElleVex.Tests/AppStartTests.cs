/*
 * Checks start-up through DeviceRun. It covers the first menu page and the drawer before and after
 * a restart, launch from a notification intent, the push token in the profile data, and icon
 * addresses sized by screen density.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace ElleVex.Tests
{
	/// <summary>A1, A10, A11 on the device stand-in, and the icon size the drawer's addresses get.</summary>
	public class AppStartTests
	{
		/// <summary>
		/// The first drawer item at the default density, whose icon address carries the "_2x" size
		/// suffix.
		/// </summary>
		const string Home = "item: Home (icon http://m.cityportal.example/icons/home_2x.png)";

		[Fact]
		public void A1_StartShowsTheFirstMenuPageAndTheDrawerFromThePortalThenFromTheCache()
		{
			using var device = new DeviceRun();
			// s[1] is the drawer on first start and s[3] the drawer after the restart. The session
			// id is already stored in properties by then.
			var s = device.Run("tap drawer.png", "restart", "tap drawer.png");
			Assert.Contains("drawer (closed", s[0]);
			Assert.Contains("page: Welkom in Musterstadt\n  web: http://m.cityportal.example/\n", s[0]);
			Assert.Contains("    list:\n      group 0:\n        " + Home + "\n", s[1]);
			// An item without an address is listed dimmed.
			Assert.Contains("item: Binnenkort (icon http://m.cityportal.example/icons/soon_2x.png) (dimmed)", s[1]);
			Assert.Contains("session_id\\\":\\\"", device.Properties);
			Assert.Contains("page: Welkom in Musterstadt", s[2]);
			Assert.Contains(Home, s[3]);
		}

		[Fact]
		public void A10_LaunchFromANotificationShowsItsPageOnTopOfTheFirstMenuPage()
		{
			// The intent extras carry the notification id, title and body. The page opens on top
			// of the start page, so one back returns there, and analytics logs the title with the
			// id as EntityID.
			using var device = new DeviceRun("--intent", "open_notification", "notification_id=102", "notification_title=Weg", "notification_body=Dicht");
			var s = device.Run("back");
			Assert.Contains("page: Wegwerkzaamheden\n  web: http://m.cityportal.example/notifications?notification_id=102", s[0]);
			Assert.Contains("analytics: Open notification {Title=Weg, EntityID=102}", s[0]);
			Assert.Contains("page: Welkom in Musterstadt", s[1]);
		}

		[Fact]
		public void A11_TheFirebaseTokenReachesThePortalWithTheAppData()
		{
			using var device = new DeviceRun();
			var s = device.Run("link /profile");
			// The profile page echoes the session id, the locale and the push token. Without a
			// locale option the locale is nl_NL.
			Assert.Matches(new Regex("text: [0-9a-f]{32} nl_NL fcm-[0-9a-f]{32}"), s[1]);
		}

		[Fact]
		public void IconAddressesGetTheSizeOfTheScreenDensity()
		{
			// Each pair starts a fresh device: 240 dpi gives the 15x icon, 400 gives 2x and 120
			// gives 1x.
			foreach (var (dpi, size) in new[] { ("240", "15x"), ("400", "2x"), ("120", "1x") })
			{
				using var device = new DeviceRun("--dpi", dpi);
				Assert.Contains($"item: Home (icon http://m.cityportal.example/icons/home_{size}.png)", device.Run("tap drawer.png")[1]);
			}
		}
	}
}
