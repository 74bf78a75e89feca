// Stand-in for the servers the app calls and that cannot be had here: the ElleVex web portal
// (m.cityportal.example), the city API (api.portal.example) with its movie and event feeds, and the image
// hosts (api.directory.example, media.directory.example, api.sample-host.example). One loopback HTTP/1.1
// server that clients reach through HTTP_PROXY=http://127.0.0.1:<port>/: requests arrive in absolute form
// and are answered by their Host header, computed from the request and stubs/Portal/portal-data.json.
// Other hosts get 502 (no internet here). Every answer closes its connection.
//
// CONTRACT (what the app, the Core client and the device stand-in may rely on)
// m.cityportal.example (base_url is "http://" + the request's Host)
//   GET /app-data?session_id=&facebook_token=&logout=1&locale=&gcm_registration=&apple_id_token=
//       -> AppData JSON: base_url, search_url "/search", notifications_url "/notifications", logo_url
//          "/icons/logo.png", session_id, facebook_token, menus, title, locale, photos_download_url_pattern
//          "/photos/download", is_logged_in, login_name.
//       session_id: a new id (32 hex digits) when none comes; an unknown id is taken on as a new session.
//       logout=1 ends the session's login; else facebook_token "fb-token:<url-escaped name>" logs the
//       session in as that name and is echoed as facebook_token (other tokens log nobody in).
//       locale: a known one (data "locales") is kept for the session; the session's (or the first) is
//       echoed and picks the menu titles. gcm_registration is kept for the session (see /profile).
//       menus: groups of {title, type list|entity|external|logout, url (absent: dimmed), icon with %SIZE%};
//       items with "login": true show only when logged in, "login": false only when not.
//   GET /search?q=          HTML; title "<n> resultaten voor '<q>'" or "Geen resultaten voor '<q>'"; links
//                           to the matching pages and to /poi/<id> of matching POIs.
//   GET /notifications[?notification_id=<id>]   the list, or that notification (title, body); 404 if unknown.
//   GET /login[?name=<name>[&session_id=<id>]]  the form; with a name: logs the session (new if none) in,
//                           title "Welkom <name>", script jsBridge.setLocale('set-session-id:<id>').
//   GET /logout?session_id= ends that login.   GET /profile[?session_id=] sessions: name, locale, push token.
//   GET /language[?locale=<code>]  links per locale; with a code: script jsBridge.setLocale('set-locale:<code>').
//   GET /app-startup?session_id=<known>&url=photos/download/<name>.png   the photo (PNG 320x240); 403 for
//                           an unknown session.   GET /photos/download/<name>.png  the same photo.
//   GET /icons/<name>_<n>x.png  PNG of 24*n px (15x: 36 px).   GET /poi/<id>  a POI's page.
//   Other paths: the data's "pages" ({path, title, text, links [[text, href]], status}); 404 else.
//   Every page: <title> (also the <h1>), text, links as <a href>.
// api.portal.example (JSON with the property names of ElleVex.Content; POIs as stored in the data file)
//   GET /api/Ellevex/{id}     the city settings (404 unknown)   GET /api/Article/{id}  article (404 unknown)
//   GET /api/Poi/{id}         [that POI] or []                  GET /api/Ping          200 "pong"
//   GET /api/Poi/?ids=1,2&lang=   those POIs in that order (unknown ids left out)
//   GET /api/Poi/?query=Q&lat=&lon=   POIs whose Title, CategoryTitle, ShortDescription or Description hold
//       every word of Q ("AroundMe" and "Map", the app's own mode names, match all), nearest first
//       (great-circle), each with "Distance" in km; without lat/lon in data order.
//   GET /api/ExternalData/?url=http://web1.portal.example/xml/kino_filme.xml.php?REGIONID=1,2  Atom feed,
//       per entry: title, content, dc:title (cinema), dcterms:alternative (movie id), dc:creator (cinema id),
//       dcterms:conformsTo (length), dcterms:requires (FSK), ev:location ("name#_#street"),
//       dcterms:dateSubmitted (start), dcterms:isPartOf (genre), link href (detail page, tickets).
//   GET /api/ExternalData/?url=http://web1.portal.example/xml/eventim_liste_atom.xml.php?REGIONID=1,2
//       per entry: title, content (HTML), ev:location as CDATA, ev:startdate, link href (tickets, image, venue).
//       Both feeds keep the entries whose RegionId is in REGIONID (all when there is no REGIONID).
// Images (PNG made from the address): api.directory.example/api/Image/..., api.sample-host.example/api/Image/...
//   (120x90), media.directory.example/custom/domain_1/image_files/... (120x90).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElleVex.Stubs.Portal
{
	public sealed class PortalServer : IDisposable
	{
		record Request(string Host, string Path, string RawQuery, Dictionary<string, string> Query);

		record Reply(int Status, string Type, byte[] Body);

		class Session
		{
			public string Id, Login, FacebookToken, Locale, PushToken;
		}

		const string TextType = "text/plain; charset=utf-8";
		static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
		static readonly Dictionary<string, XNamespace> Namespaces = new() {
			["dc"] = "http://purl.org/dc/elements/1.1/", ["dcterms"] = "http://purl.org/dc/terms/", ["ev"] = "http://purl.org/rss/1.0/modules/event/" };
		static readonly (string Element, string Field, bool CData)[] MovieFields = {
			("title", "Title", false), ("content", "Content", false), ("dc:title", "Cinema", false), ("dcterms:alternative", "MovieId", false),
			("dc:creator", "CinemaId", false), ("dcterms:conformsTo", "Length", false), ("dcterms:requires", "FSK", false),
			("ev:location", "Location", false), ("dcterms:dateSubmitted", "Start", false), ("dcterms:isPartOf", "Genre", false) };
		static readonly (string Element, string Field, bool CData)[] EventFields = {
			("title", "Title", true), ("content", "Content", true), ("ev:location", "Location", true), ("ev:startdate", "Start", false) };

		readonly TcpListener _listener;
		readonly JObject _data;
		readonly JToken _portal;
		readonly Dictionary<string, Session> _sessions = new();

		public int Port { get; }

		public Uri ProxyUri => new Uri($"http://127.0.0.1:{Port}/");

		PortalServer(int port, string dataFolder)
		{
			_data = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(Path.Combine(dataFolder ?? AppContext.BaseDirectory, "portal-data.json")),
				new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
			_portal = _data["portal"];
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			_ = AcceptLoop();
		}

		/// <summary>Starts the server on 127.0.0.1 (port 0: a free one), reading portal-data.json from dataFolder.</summary>
		public static PortalServer Start(int port = 0, string dataFolder = null) => new PortalServer(port, dataFolder);

		public void Stop() => _listener.Stop();

		public void Dispose() => Stop();

		public static void Main(string[] args)
		{
			var i = Array.IndexOf(args, "--port");
			using var server = Start(i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1]) : 8080);
			Console.WriteLine($"Portal stand-in on {server.ProxyUri}: run clients with HTTP_PROXY={server.ProxyUri} ELLEVEX_BASE_URL=http://m.cityportal.example");
			Thread.Sleep(Timeout.Infinite);
		}

		async Task AcceptLoop()
		{
			while (true) {
				TcpClient client;
				try {
					client = await _listener.AcceptTcpClientAsync();
				} catch (Exception) {
					return;
				}
				_ = Task.Run(() => Serve(client));
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			using (var stream = client.GetStream()) {
				client.ReceiveTimeout = 30000;
				try {
					var head = new List<byte>();
					int b;
					while ((b = stream.ReadByte()) >= 0 && !(head.Count >= 3 && b == '\n' && head[^2] == '\n'))
						head.Add((byte)b);
					var lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
					var parts = lines[0].Split(' ');
					if (parts.Length < 3)
						return;
					var host = lines.Skip(1).Where(l => l.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)).Select(l => l[5..].Trim()).FirstOrDefault();
					var target = parts[1].StartsWith("/") ? new Uri("http://" + host + parts[1]) : new Uri(parts[1]);
					host = (host ?? target.Authority).Split(':')[0].ToLowerInvariant();
					var reply = parts[0] == "CONNECT" ? Text(502, "The portal stand-in does not tunnel.")
						: Handle(new Request(host, target.AbsolutePath, target.Query, Query(target.Query)));
					Write(stream, reply);
				} catch (Exception e) {
					try {
						Write(stream, Text(500, e.ToString()));
					} catch (Exception) {
					}
				}
			}
		}

		static void Write(Stream stream, Reply reply)
		{
			var head = $"HTTP/1.1 {reply.Status} {(HttpStatusCode)reply.Status}\r\nContent-Type: {reply.Type}\r\nContent-Length: {reply.Body.Length}\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(head));
			stream.Write(reply.Body);
			stream.Flush();
		}

		Reply Handle(Request r)
		{
			switch (r.Host) {
				case "m.cityportal.example":
					return Portal(r);
				case "api.portal.example":
					return Api(r);
				case "api.directory.example":
				case "api.sample-host.example":
					return r.Path.StartsWith("/api/Image/", StringComparison.OrdinalIgnoreCase) ? Image(r.Host + r.Path + r.RawQuery, 120, 90) : Text(404, "not found");
				case "media.directory.example":
					return r.Path.StartsWith("/custom/domain_1/image_files/") ? Image(r.Host + r.Path, 120, 90) : Text(404, "not found");
			}
			return Text(502, "The portal stand-in does not serve " + r.Host);
		}

		// The web portal.
		Reply Portal(Request r)
		{
			var q = r.Query;
			switch (r.Path) {
				case "/app-data":
					return AppData(r);
				case "/search":
					return Search(q.GetValueOrDefault("q")?.Trim());
				case "/notifications":
					return Notifications(q.GetValueOrDefault("notification_id"));
				case "/login":
					return Login(q);
				case "/logout":
					SessionFor(q.GetValueOrDefault("session_id")).Login = null;
					return Html("Uitgelogd", Links(new[] { ("Home", "/") }));
				case "/language":
					return Language(q.GetValueOrDefault("locale"));
				case "/profile":
					return Profile(q.GetValueOrDefault("session_id"));
				case "/app-startup":
					bool known;
					lock (_sessions)
						known = _sessions.ContainsKey(q.GetValueOrDefault("session_id") ?? "");
					var url = q.GetValueOrDefault("url")?.TrimStart('/') ?? "";
					return !known ? Html("Geen toegang", "<p>Onbekende sessie.</p>", 403)
						: url.StartsWith("photos/download/") ? Image(url, 320, 240) : Html("Niet gevonden", "", 404);
			}
			if (r.Path.StartsWith("/photos/download/"))
				return Image(r.Path.TrimStart('/'), 320, 240);
			if (r.Path.StartsWith("/icons/") && r.Path.EndsWith(".png")) {
				var size = Regex.Match(r.Path, @"_(\d+)x\.png$");
				var n = size.Success ? int.Parse(size.Groups[1].Value) : 2;
				return Image(r.Path, n == 15 ? 36 : 24 * n, n == 15 ? 36 : 24 * n);
			}
			var poi = r.Path.StartsWith("/poi/") ? _data["pois"].FirstOrDefault(p => "/poi/" + p["Id"] == r.Path) : null;
			if (poi != null) {
				var a = poi["Address"];
				var links = new[] { ("Bellen", "tel:" + ((string)poi["Phone"])?.Replace(" ", "")), ("E-mail", "mailto:" + poi["Email"]), ("Website", (string)poi["Url"]) };
				return Html((string)poi["Title"], P(poi["ShortDescription"]) + P($"{a["Street"]}, {a["ZipCode"]} {a["City"]}")
					+ Links(links.Where(l => l.Item2 != null && !l.Item2.EndsWith(":"))));
			}
			var page = _portal["pages"].FirstOrDefault(p => (string)p["path"] == r.Path);
			if (page == null)
				return Html("Niet gevonden", "<p>Deze pagina bestaat niet.</p>", 404);
			return Html((string)page["title"], P(page["text"]) + Links(page["links"]?.Select(l => ((string)l[0], (string)l[1])) ?? new (string, string)[0]),
				(int?)page["status"] ?? 200);
		}

		Reply AppData(Request r)
		{
			var q = r.Query;
			var s = SessionFor(q.GetValueOrDefault("session_id"));
			var token = q.GetValueOrDefault("facebook_token");
			var name = token != null && token.StartsWith("fb-token:") ? Uri.UnescapeDataString(token[9..]) : "";
			if (q.GetValueOrDefault("logout") == "1") {
				s.Login = s.FacebookToken = null;
			} else if (name != "") {
				s.Login = name;
				s.FacebookToken = token;
			}
			var locales = (JObject)_portal["locales"];
			var locale = q.GetValueOrDefault("locale");
			if (locale != null && locales[locale] != null)
				s.Locale = locale;
			s.Locale ??= locales.Properties().First().Name;
			if (!string.IsNullOrEmpty(q.GetValueOrDefault("gcm_registration")))
				s.PushToken = q["gcm_registration"];
			var loggedIn = s.Login != null;
			var menus = _portal["menus"].Select(g => new JArray(g.Where(i => i["login"] == null || (bool)i["login"] == loggedIn)
				.Select(i => new JObject { ["title"] = i["title"][s.Locale], ["type"] = i["type"], ["url"] = i["url"], ["icon"] = i["icon"] })));
			return Json(new JObject {
				["base_url"] = "http://" + r.Host, ["search_url"] = "/search", ["notifications_url"] = "/notifications",
				["logo_url"] = "/icons/logo.png", ["session_id"] = s.Id, ["facebook_token"] = s.FacebookToken,
				["menus"] = new JArray(menus), ["title"] = _portal["title"], ["locale"] = s.Locale,
				["photos_download_url_pattern"] = "/photos/download", ["is_logged_in"] = loggedIn, ["login_name"] = s.Login });
		}

		Session SessionFor(string id)
		{
			if (string.IsNullOrWhiteSpace(id))
				id = Guid.NewGuid().ToString("N");
			lock (_sessions) {
				if (!_sessions.TryGetValue(id, out var s))
					_sessions[id] = s = new Session { Id = id };
				return s;
			}
		}

		Reply Search(string q)
		{
			if (string.IsNullOrEmpty(q))
				return Html("Zoeken", "<p>Geef een zoekterm op.</p>");
			bool Hit(params JToken[] fields) => fields.Any(f => ((string)f)?.Contains(q, StringComparison.OrdinalIgnoreCase) == true);
			var hits = _portal["pages"].Where(p => p["status"] == null && Hit(p["title"], p["text"])).Select(p => ((string)p["title"], (string)p["path"]))
				.Concat(_data["pois"].Where(p => Hit(p["Title"], p["CategoryTitle"], p["ShortDescription"], p["Description"]))
					.Select(p => ((string)p["Title"], "/poi/" + p["Id"]))).ToList();
			return Html(hits.Count == 0 ? $"Geen resultaten voor '{q}'" : $"{hits.Count} {(hits.Count == 1 ? "resultaat" : "resultaten")} voor '{q}'", Links(hits));
		}

		Reply Notifications(string id)
		{
			var all = _portal["notifications"];
			if (string.IsNullOrEmpty(id))
				return Html("Meldingen", Links(all.Select(n => ((string)n["title"], "/notifications?notification_id=" + n["id"]))));
			var found = all.FirstOrDefault(n => (string)n["id"] == id);
			return found == null ? Html("Melding niet gevonden", P($"Er is geen melding {id}."), 404)
				: Html((string)found["title"], P(found["body"]) + Links(new[] { ("Alle meldingen", "/notifications") }));
		}

		Reply Login(Dictionary<string, string> q)
		{
			var name = q.GetValueOrDefault("name")?.Trim();
			if (string.IsNullOrEmpty(name))
				return Html("Inloggen", "<form action=\"/login\" method=\"get\"><input name=\"name\" placeholder=\"Naam\"><button type=\"submit\">Inloggen</button></form>");
			var s = SessionFor(q.GetValueOrDefault("session_id"));
			s.Login = name;
			s.FacebookToken = null;
			return Html("Welkom " + name, P($"Je bent ingelogd als {name}.") + $"<script>jsBridge.setLocale('set-session-id:{s.Id}');</script>");
		}

		Reply Language(string locale)
		{
			var locales = (JObject)_portal["locales"];
			if (string.IsNullOrEmpty(locale))
				return Html("Taal", Links(locales.Properties().Select(p => ((string)p.Value, "/language?locale=" + p.Name))));
			return locales[locale] == null ? Html("Onbekende taal", P(locale), 404)
				: Html("Taal: " + locales[locale], $"<script>jsBridge.setLocale('set-locale:{locale}');</script>");
		}

		Reply Profile(string id)
		{
			Session[] list;
			lock (_sessions)
				list = _sessions.Values.Where(s => id == null || s.Id == id).ToArray();
			return Html("Profiel", "<table>\n<tr><th>Sessie</th><th>Naam</th><th>Taal</th><th>Push-token</th></tr>\n"
				+ string.Concat(list.Select(s => $"<tr><td>{s.Id}</td><td>{Enc(s.Login)}</td><td>{s.Locale}</td><td>{Enc(s.PushToken)}</td></tr>\n")) + "</table>");
		}

		// The city API.
		Reply Api(Request r)
		{
			var seg = r.Path.Trim('/').Split('/');
			var id = seg.Length > 2 ? seg[2] : null;
			if (seg.Length < 2 || !seg[0].Equals("api", StringComparison.OrdinalIgnoreCase))
				return Text(404, "not found");
			switch (seg[1].ToLowerInvariant()) {
				case "ellevex":
					return Found(_data["cities"].FirstOrDefault(c => (string)c["Id"] == id));
				case "article":
					return Found(_data["articles"].FirstOrDefault(c => (string)c["Id"] == id));
				case "poi":
					return Json(new JArray(Pois(id, r.Query)));
				case "ping":
					return Text(200, "pong");
				case "externaldata":
					return Feed(r.RawQuery);
			}
			return Text(404, "not found");
		}

		IEnumerable<JToken> Pois(string id, Dictionary<string, string> q)
		{
			var all = _data["pois"];
			if (!string.IsNullOrEmpty(id))
				return all.Where(p => (string)p["Id"] == id);
			if (q.TryGetValue("ids", out var ids))
				return ids.Split(',').Select(i => all.FirstOrDefault(p => (string)p["Id"] == i.Trim())).Where(p => p != null);
			var words = (q.GetValueOrDefault("query") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).Where(w => w != "AroundMe" && w != "Map");
			var hits = all.Where(p => words.All(w => new[] { "Title", "CategoryTitle", "ShortDescription", "Description" }
				.Any(f => ((string)p[f])?.Contains(w, StringComparison.OrdinalIgnoreCase) == true)));
			if (!Coordinate(q, "lat", out var lat) || !Coordinate(q, "lon", out var lon))
				return hits;
			return hits.Select(p => {
				var c = (JObject)p.DeepClone();
				c["Distance"] = Math.Round(Km(lat, lon, (double)p["Address"]["Latitude"], (double)p["Address"]["Longitude"]), 3);
				return c;
			}).OrderBy(p => (double)p["Distance"]);
		}

		static bool Coordinate(Dictionary<string, string> q, string key, out double value) =>
			double.TryParse(q.GetValueOrDefault(key)?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value);

		/// <summary>Great-circle distance in km (haversine, earth radius 6371 km).</summary>
		static double Km(double lat1, double lon1, double lat2, double lon2)
		{
			double Rad(double d) => d * Math.PI / 180;
			var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lon2 - lon1) / 2), 2);
			return 12742 * Math.Asin(Math.Sqrt(a));
		}

		Reply Feed(string rawQuery)
		{
			var at = rawQuery.IndexOf("url=");
			if (at < 0)
				return Text(404, "no url");
			var inner = new Uri(Uri.UnescapeDataString(rawQuery[(at + 4)..]));
			var movies = inner.AbsolutePath.EndsWith("/kino_filme.xml.php");
			if (!movies && !inner.AbsolutePath.EndsWith("/eventim_liste_atom.xml.php"))
				return Text(404, "unknown feed");
			var regions = Query(inner.Query).GetValueOrDefault("REGIONID")?.Split(',');
			var feed = new XElement(Atom + "feed", Namespaces.Select(n => new XAttribute(XNamespace.Xmlns + n.Key, n.Value)),
				new XElement(Atom + "title", movies ? "Kinoprogramm" : "Veranstaltungen"),
				_data[movies ? "movies" : "events"].Where(e => regions == null || regions.Contains((string)e["RegionId"])).Select(e =>
					new XElement(Atom + "entry",
						(movies ? MovieFields : EventFields).Where(f => e[f.Field] != null).Select(f =>
							new XElement(Name(f.Element), f.CData ? new XCData((string)e[f.Field]) : (object)(string)e[f.Field])),
						e["Links"].Select(l => new XElement(Atom + "link", new XAttribute("href", (string)l))))));
			return new Reply(200, "application/atom+xml; charset=utf-8", Encoding.UTF8.GetBytes(feed.ToString()));
		}

		static XName Name(string element)
		{
			var i = element.IndexOf(':');
			return i < 0 ? Atom + element : Namespaces[element[..i]] + element[(i + 1)..];
		}

		static Dictionary<string, string> Query(string raw)
		{
			var query = new Dictionary<string, string>();
			foreach (var pair in (raw ?? "").TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				var i = pair.IndexOf('=');
				query[WebUtility.UrlDecode(i < 0 ? pair : pair[..i])] = i < 0 ? "" : WebUtility.UrlDecode(pair[(i + 1)..]);
			}
			return query;
		}

		static Reply Found(JToken token) => token == null ? Text(404, "not found") : Json(token);

		static Reply Json(JToken token) => new(200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(token.ToString(Formatting.None)));

		static Reply Text(int status, string text) => new(status, TextType, Encoding.UTF8.GetBytes(text));

		static Reply Html(string title, string body, int status = 200) => new(status, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(
			$"<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>{Enc(title)}</title></head>\n<body><h1>{Enc(title)}</h1>\n{body}\n</body></html>\n"));

		static string P(object text) => text == null ? "" : $"<p>{Enc(text)}</p>\n";

		static string Links(IEnumerable<(string Text, string Href)> links) =>
			"<ul>\n" + string.Concat(links.Select(l => $"<li><a href=\"{Enc(l.Href)}\">{Enc(l.Text)}</a></li>\n")) + "</ul>";

		static string Enc(object text) => text?.ToString().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");

		static Reply Image(string seed, int width, int height) => new(200, "image/png", Png(width, height, seed));

		/// <summary>An RGB PNG in two shades of a colour taken from the seed (FNV-1a), striped diagonally.</summary>
		static byte[] Png(int width, int height, string seed)
		{
			uint hash = 2166136261;
			foreach (var ch in seed)
				hash = (hash ^ ch) * 16777619;
			var raw = new byte[(width * 3 + 1) * height];
			for (var y = 0; y < height; y++)
				for (var x = 0; x < width; x++)
					for (var c = 0; c < 3; c++)
						raw[y * (width * 3 + 1) + 1 + x * 3 + c] = (byte)((hash >> (8 * c)) | ((x + y) % 16 < 8 ? 0x40u : 0));
			var z = new MemoryStream();
			using (var zlib = new ZLibStream(z, CompressionLevel.Optimal, true))
				zlib.Write(raw);
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			header[9] = 2;
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			foreach (var (type, data) in new[] { ("IHDR", header), ("IDAT", z.ToArray()), ("IEND", new byte[0]) }) {
				var chunk = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
				var crc = 0xFFFFFFFFu;
				foreach (var x in chunk) {
					crc ^= x;
					for (var k = 0; k < 8; k++)
						crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
				}
				var number = new byte[4];
				BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
				png.Write(number);
				png.Write(chunk);
				BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
				png.Write(number);
			}
			return png.ToArray();
		}
	}
}
