/*
 * Uses the core library through the "core" extern alias against PortalServer: POI lookups of the
 * API client, the settings, POI and article view models, and the image cache of EllevexStorage.
 * The server starts once through a static field, and HttpClient.DefaultProxy points every client
 * without its own proxy at it. Tests in the "Core" collection run one after another, since they
 * share that proxy and FileSystem.LocalStoragePath.
 */
extern alias core;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using core::Ellevex.Core;
using core::Ellevex.Core.Models;
using core::Ellevex.Core.Services;
using ElleVex.Stubs.Portal;
using PCLStorage;
using Xunit;

namespace ElleVex.Tests
{
    // The city API client, its view models and the image cache against the portal stand-in, reached
    // through the proxy as the app reaches it.
    [Collection("Core")]
    public class CoreClientTests
    {
        static readonly PortalServer Portal = StartPortal();

        /// <summary>
        /// Sets the process-wide default proxy right after the server starts, so HttpClient
        /// instances created afterwards reach it.
        /// </summary>
        static PortalServer StartPortal()
        {
            var server = PortalServer.Start();
            HttpClient.DefaultProxy = new WebProxy(server.ProxyUri);
            return server;
        }

        /// <summary>
        /// Reading Portal forces the static initializer to run before the test body, so a failed
        /// server start fails each test.
        /// </summary>
        public CoreClientTests() => Assert.NotNull(Portal);

        [Fact]
        public async Task ClientFindsPoisByIdQueryAndFavorites()
        {
            var client = new EllevexClient();
            Assert.True(await client.IsReachable(3));
            Assert.Equal("Stadtmuseum", Assert.Single(await client.GetPois(2)).Title);
            // An unknown id gives an empty list rather than null.
            Assert.Empty(await client.GetPois(999));
            // Coordinates written with a German decimal comma still find the nearest first.
            var near = await client.GetPois("AroundMe", "48,1372", "11,5756");
            // The expected ids are the two POIs the test treats as nearest.
            Assert.Equal(new[] { 1, 6 }, near.Take(2).Select(p => p.Id));
            // Favourites come back in the order of the id list given, 6 then 1.
            Assert.Equal(new[] { 6, 1 }, (await client.GetFavoritesPois(new List<string> { "6", "1" }, "1")).Select(p => p.Id));
        }

        [Fact]
        public async Task ViewModelsLoadSettingsPoiAndArticle()
        {
            var settings = new EllevexViewModel();
            await settings.Get(App.AppUrl);
            // Settings are loaded from the app address, and the region query string is derived
            // from the loaded region ids.
            Assert.Equal("region=1&region=2", settings.Ellevex.QueryStringRegion);

            var poi = new ComplexPoiViewModel();
            var loaded = await poi.GetPoi(1);
            // GetPoi returns the same object it stores in Poi. An unknown id returns null.
            Assert.Same(loaded, poi.Poi);
            Assert.Equal("Marienplatz 3, 80331 Musterstadt", poi.Poi.CompleteAdress);
            Assert.Equal(2, poi.Poi.Reviews.Count);
            Assert.Null(await poi.GetPoi(999));

            var article = new ArticleViewModel();
            await article.Get(5);
            // The article's HTML carries the embedded iframe. An unknown id leaves Article null.
            Assert.Contains("<iframe", article.WebViewHtml);
            await article.Get(99);
            Assert.Null(article.Article);
        }

        [Fact]
        public async Task ImagesAreCachedAndAnEmptyCachedFileIsFetchedAgain()
        {
            // A fresh temp folder becomes the storage root and is deleted at the end.
            FileSystem.LocalStoragePath = Directory.CreateTempSubdirectory("ellevex").FullName;
            var storage = new EllevexStorage();
            const string url = "http://api.directory.example/api/Image/11/?listingId=1";

            var path = await storage.GetData(url);
            Assert.Equal(FileSystem.LocalStoragePath, Path.GetDirectoryName(path));
            // 0x89 is the first byte of the PNG signature, so the download was written as
            // received.
            Assert.Equal(0x89, File.ReadAllBytes(path)[0]);
            // A non-empty cached file is returned as it is, with no new download.
            File.WriteAllText(path, "cached");
            Assert.Equal(path, await storage.GetData(url));
            Assert.Equal("cached", File.ReadAllText(path));

            // An emptied file makes this call return the fallback icon and delete the file. The
            // next call downloads the image again to the same path.
            File.WriteAllText(path, "");
            Assert.Equal("ico_rating.png", await storage.GetData(url));
            Assert.False(File.Exists(path));
            Assert.Equal(path, await storage.GetData(url));
            Assert.Equal(0x89, File.ReadAllBytes(path)[0]);

            // A failed download leaves no file and gives the fallback image.
            Assert.Equal("ico_home.png", await storage.GetData("http://unknown.example/x.png"));
            Directory.Delete(FileSystem.LocalStoragePath, true);
        }
    }
}
