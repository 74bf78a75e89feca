/*
 * Drives the navigation drawer through DeviceRun. It checks drawer items that open pages, the
 * search field, a portal login and logout, and a Facebook login whose token must stay out of the
 * stored properties. Tapping drawer.png opens the drawer, and s[i] is the screen after the i-th
 * command.
 */
using Xunit;

namespace ElleVex.Tests
{
	/// <summary>A2 to A5 on the device stand-in, and the stored app data without the Facebook token.</summary>
	public class AppDrawerTests
	{
		[Fact]
		public void A2_ADrawerItemOpensItsPageAndClosesTheDrawerAnItemWithoutAddressDoesNothing()
		{
			using var device = new DeviceRun();
			// Binnenkort has no address. Tapping it leaves the drawer open with the previously
			// opened page, Nieuws, still behind it.
			var s = device.Run("tap drawer.png", "tap Nieuws", "tap drawer.png", "tap Binnenkort");
			Assert.Contains("drawer (closed", s[2]);
			Assert.Contains("page: Nieuws\n  web: http://m.cityportal.example/news\n", s[2]);
			Assert.Contains("drawer (open", s[4]);
			Assert.Contains("behind it: Nieuws", s[4]);
		}

		[Fact]
		public void A3_SearchOpensThePortalsSearchPageBlankTextDoesNothing()
		{
			using var device = new DeviceRun();
			// The query is form-encoded into the search address, so "&" becomes %26 and the space
			// becomes "+". A blank query leaves the drawer open over the earlier results page.
			var s = device.Run("tap drawer.png", "type a&b markt", "enter", "tap drawer.png", "type ", "enter");
			Assert.Contains("web: http://m.cityportal.example/search?q=a%26b+markt\n", s[3]);
			Assert.Contains("drawer (open", s[6]);
			Assert.Contains("behind it: Geen resultaten voor 'a&b markt'", s[6]);
		}

		[Fact]
		public void A4_APortalLoginShowsTheNameAndLogoutEndsIt()
		{
			using var device = new DeviceRun();
			// The login comes in as a portal link carrying the name as a query value. The drawer
			// then shows that name with a Logout button until Logout is tapped.
			var s = device.Run("link /login?name=Anna%20Test", "tap drawer.png", "tap Logout", "tap drawer.png");
			Assert.Contains("label: Anna Test\n    button: [Logout]\n", s[2]);
			Assert.DoesNotContain("Anna Test", s[4]);
			Assert.DoesNotContain("[Logout]", s[4]);
			Assert.Contains("button: [Log in with Facebook]", s[4]);
		}

		[Fact]
		public void A5_TheFacebookButtonLogsInAndOutAndTheTokenIsNeverStored()
		{
			using var device = new DeviceRun("--fb-user", "Bob Face");
			// With --fb-user the login answers with the given name, and the drawer shows "Log
			// out", a button distinct from the portal's "Logout".
			var s = device.Run("tap drawer.png", "tap Log in with Facebook", "tap drawer.png", "tap Log out", "tap drawer.png");
			Assert.Contains("label: Bob Face\n    button: [Log out]\n", s[3]);
			Assert.DoesNotContain("[Logout]", s[3]);
			// The properties store the facebook_token key as null inside escaped JSON, and no
			// token value appears anywhere in them.
			Assert.Contains("facebook_token\\\":null", device.Properties);
			Assert.DoesNotContain("fb-token", device.Properties);
			Assert.DoesNotContain("Bob Face", s[5]);
			Assert.Contains("button: [Log in with Facebook]", s[5]);
		}
	}
}
