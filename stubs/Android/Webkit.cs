// Stand-in for Android's WebKit (android.webkit, not served here): a web view that fetches its
// address over HTTP (through the device's proxy), keeps a history, reads the page's <title> and links,
// and runs the page's inline script calls name.method('text') on the objects added with
// AddJavascriptInterface once the page has loaded. No rendering and no other JavaScript.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ElleVex.Stubs.Android;

namespace Android.Webkit
{
	[AttributeUsage(AttributeTargets.Method)]
	public class JavascriptInterfaceAttribute : Attribute { }

	public class GeolocationPermissions : Java.Lang.Object
	{
		public interface ICallback
		{
			void Invoke(string origin, bool allow, bool retain);
		}
	}

	public class WebChromeClient : Java.Lang.Object
	{
		public virtual void OnReceivedTitle(WebView view, string title) { }
		public virtual void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback) => callback.Invoke(origin, false, false);
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
		public virtual void OnPageStarted(WebView view, string url) { }
		public virtual void OnReceivedError(WebView view, string url, string description) { }
		public virtual void OnPageFinished(WebView view, string url) { }
	}

	public class WebView : Android.Views.View
	{
		static HttpClient _http;
		/// <summary>Loads in flight in all web views (the device waits for none before it prints).</summary>
		public static int Loading;

		readonly List<(string Url, string Html)> _history = new List<(string, string)>();
		readonly Dictionary<string, Java.Lang.Object> _interfaces = new Dictionary<string, Java.Lang.Object>();
		int _index = -1, _generation;
		WebViewClient _client = new WebViewClient();
		WebChromeClient _chrome = new WebChromeClient();

		public WebView(Android.Content.Context context) : base(context) { }

		public string Url { get; private set; }
		public string Title { get; private set; }
		/// <summary>The page's text without its markup and scripts (what a person reads).</summary>
		public string Text { get; private set; }
		/// <summary>The page's links: their text and absolute address.</summary>
		public IReadOnlyList<(string Text, string Href)> Links { get; private set; } = new List<(string, string)>();

		public void SetWebViewClient(WebViewClient client) => _client = client;
		public void SetWebChromeClient(WebChromeClient client) => _chrome = client;
		public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => _interfaces[interfaceName] = obj;

		public void LoadUrl(string url)
		{
			Push(url, null);
			Show(url, null);
		}

		public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			Push(historyUrl ?? baseUrl ?? "about:blank", data);
			Show(historyUrl ?? baseUrl ?? "about:blank", data);
		}

		public bool CanGoBack() => _index > 0;
		public bool CanGoForward() => _index < _history.Count - 1;
		public void GoBack() { if (CanGoBack()) { _index--; Show(_history[_index].Url, _history[_index].Html); } }
		public void GoForward() { if (CanGoForward()) { _index++; Show(_history[_index].Url, _history[_index].Html); } }

		/// <summary>A tap on a link of the page (an address, relative to the page, or a link's text).</summary>
		public void ClickLink(string address)
		{
			var url = Links.FirstOrDefault(l => l.Text == address).Href ?? Resolve(address);
			if (!_client.ShouldOverrideUrlLoading(this, url))
				LoadUrl(url);
		}

		/// <summary>The page's script calls the first method of each JavaScript interface with the message.</summary>
		public void CallInterfaces(string message)
		{
			foreach (var name in _interfaces.Keys.ToList())
				Invoke(name, null, message);
		}

		void Push(string url, string html)
		{
			_history.RemoveRange(_index + 1, _history.Count - _index - 1);
			_history.Add((url, html));
			_index = _history.Count - 1;
		}

		/// <summary>An address relative to the page becomes absolute; "tel:", "mailto:" and full addresses stay.</summary>
		string Resolve(string href)
		{
			if (href.Contains(':') && !href.StartsWith("/"))
				return href;
			return Uri.TryCreate(Url, UriKind.Absolute, out var b) && Uri.TryCreate(b, href, out var u) ? u.AbsoluteUri : href;
		}

		void Show(string url, string html)
		{
			var generation = ++_generation;
			System.Threading.Interlocked.Increment(ref Loading);
			_client.OnPageStarted(this, url);
			Task.Run(async () =>
			{
				string body = html, error = null;
				if (body == null)
					try
					{
						_http ??= new HttpClient();
						using var response = await _http.GetAsync(url);
						body = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode)
							error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
					catch (Exception e)
					{
						error = e.Message;
					}
				DeviceState.Post(() =>
				{
					try
					{
						if (generation == _generation)
							Finish(url, body, error);
					}
					finally
					{
						System.Threading.Interlocked.Decrement(ref Loading);
					}
				});
			});
		}

		void Finish(string url, string body, string error)
		{
			Url = url;
			body ??= "";
			var title = Regex.Match(body, "<title>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			Title = title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : null;
			Links = Regex.Matches(body, "<a\\s[^>]*href=\"([^\"]*)\"[^>]*>(.*?)</a>", RegexOptions.Singleline | RegexOptions.IgnoreCase)
				.Select(m => (Plain(m.Groups[2].Value), Resolve(WebUtility.HtmlDecode(m.Groups[1].Value)))).ToList();
			var bodyText = Regex.Match(body, "<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			Text = Plain(Regex.Replace(Regex.Replace(bodyText.Success ? bodyText.Groups[1].Value : body, "<script.*?</script>|<a\\s.*?</a>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase), "</(p|h\\d|li|div)>", "\n"));
			if (error != null)
				_client.OnReceivedError(this, url, error);
			if (Title != null)
				_chrome.OnReceivedTitle(this, Title);
			_client.OnPageFinished(this, url);
			foreach (Match script in Regex.Matches(body, "<script[^>]*>(.*?)</script>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
				foreach (Match call in Regex.Matches(script.Groups[1].Value, "(?:window\\.)?(\\w+)\\.(\\w+)\\(\\s*'([^']*)'\\s*\\)"))
					Invoke(call.Groups[1].Value, call.Groups[2].Value, call.Groups[3].Value);
		}

		static string Plain(string html) => string.Join("\n", WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", " "))
			.Split('\n').Select(l => Regex.Replace(l, "\\s+", " ").Trim()).Where(l => l.Length > 0));

		/// <summary>A script call reaches only methods marked [JavascriptInterface], by their exported name.</summary>
		void Invoke(string name, string method, string argument)
		{
			if (!_interfaces.TryGetValue(name, out var target))
				return;
			var m = target.GetType().GetMethods().FirstOrDefault(x => x.GetCustomAttribute<JavascriptInterfaceAttribute>() != null
				&& (method == null || (x.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name ?? x.Name) == method));
			m?.Invoke(target, new object[] { argument });
		}
	}
}
