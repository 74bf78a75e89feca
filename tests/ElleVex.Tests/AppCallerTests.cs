/*
 * Opens caller screens directly with --open and checks what they show: the web browser page with
 * its history, share sheet and close button, and the translate markup extension inside a XAML
 * page. Run returns one screen dump per step. Index 0 is the screen before any command, so s[i] is
 * the screen after the i-th command.
 */
using System.IO;
using Xunit;

namespace ElleVex.Tests
{
	/// <summary>A12 and A13: screens for callers, opened on the device stand-in as a caller does (--open).</summary>
	public class AppCallerTests
	{
		[Fact]
		public void A12_WebBrowserPageFollowsItsHistoryAndSharesTheAddress()
		{
			using var device = new DeviceRun("--open", "ElleVex.Common.Views.WebBrowserPage", "http://m.cityportal.example/events");
			// GoBack is dimmed when there is no history behind the page, and GoForward when there
			// is none ahead. After "link /news" only back is live, and after GoBack only forward.
			// Share offers one choice plus cancel, and choosing it opens the page shown at that
			// moment, the news address, in the browser.
			var s = device.Run("link /news", "tap GoBack", "tap GoForward", "tap Share", "answer Openen in browser", "tap Close");
			Assert.Contains("page: Evenementen\n    toolbar: [GoBack] (dimmed) [GoForward] (dimmed) [Share] [Close]\n    web: http://m.cityportal.example/events\n", s[0]);
			Assert.Contains("page: Nieuws\n    toolbar: [GoBack] [GoForward] (dimmed)", s[1]);
			Assert.Contains("page: Evenementen\n    toolbar: [GoBack] (dimmed) [GoForward] [Share]", s[2]);
			Assert.Contains("web: http://m.cityportal.example/news\n", s[3]);
			Assert.Contains("sheet:  [Openen in browser] [Annuleren]", s[4]);
			Assert.Contains("opened: browser: http://m.cityportal.example/news", s[5]);
			Assert.Contains("drawer (closed", s[6]);
		}

		[Fact]
		public void A13_TranslateExtensionGivesTheTextTheKeyOrNothing()
		{
			var page = Path.GetTempFileName() + ".xaml";
			// The device is built before the page file is written and run only after it, so the
			// test relies on the file being read when Run starts. The extra ".xaml" makes a path
			// that GetTempFileName did not create.
			using var device = new DeviceRun("--locale", "en_US", "--open", page);
			File.WriteAllText(page, @"<ContentPage xmlns=""http://xamarin.com/schemas/2014/forms""
  xmlns:i18n=""clr-namespace:ElleVex.Common.Helpers.Localization;assembly=ElleVex""><StackLayout>
  <Label Text=""{i18n:Translate PushNotificationInAppAlertViewButtonTitle}"" /><Label Text=""{i18n:Translate NoSuchKey}"" />
  <Label Text=""{i18n:Translate}"" /></StackLayout></ContentPage>");
			var s = device.Run();
			File.Delete(page);
			// A known key gives its text, an unknown key gives the key itself, and an extension
			// with no key gives an empty label.
			Assert.Contains("label: Bekijken\n    label: NoSuchKey\n    label: \n", s[0]);
		}
	}
}
