// Example: a caller opening one of the city-guide screens of 002_EllevexCore on the running app, on the
// device stand-in. The screen is pushed, in a NavigationPage, over the app's main page; then the device
// reads its commands as usual.
//   dotnet run --project examples/CityGuide -- events|cinema|info|favourites|article <id>|aroundme <query>|poi <id>|button <text> [device settings]
using System;
using System.Linq;
using Ellevex.Core;
using Ellevex.Core.HelpClasses;
using Ellevex.Core.Pages;
using Xamarin.Forms;

static class Program
{
	static int Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.Error.WriteLine("usage: events|cinema|info|favourites|article <id>|aroundme <query>|poi <id>|button <text> [device settings]");
			return 2;
		}
		var withArgument = new[] { "article", "aroundme", "poi", "button" }.Contains(args[0]);
		var settings = args.Skip(withArgument ? 2 : 1).ToArray();
		return ElleVex.Stubs.Device.Phone.Run(settings, app =>
		{
			NavigationPage caller = null;
			caller = new NavigationPage(Screen(args[0], withArgument ? args[1] : null, () => caller.Navigation.PopModalAsync()));
			app.MainPage.Navigation.PushModalAsync(caller);
		});
	}

	static Page Screen(string name, string argument, Action close)
	{
		string lat = App.Latitude.ToString(), lon = App.Longitude.ToString();
		switch (name)
		{
			case "events": return new ContentPageEvent();
			case "cinema": return new ContentPageCinema();
			case "info": return new ContentPageInfo();
			case "article": return new ContentPageArticle(int.Parse(argument));
			case "aroundme": return new ContentPageAroundMe(argument, lat, lon);
			case "favourites": return new ContentPageAroundMe("Favoriten", lat, lon);
			case "poi": return new ContentPageAroundMe(int.Parse(argument), lat, lon);
			case "button": return new ContentPage { Content = new AnimatedButton(argument, close) };
			default: throw new ArgumentException("no such screen: " + name);
		}
	}
}
