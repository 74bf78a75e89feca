using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Ellevex.Core.Services
{
    /// <summary>
    /// The city API of the portal: POIs, articles, city settings and a ping, read as JSON.
    /// </summary>
    public class EllevexClient
    {
        static readonly HttpClient http = new HttpClient();
        static readonly Uri api = new Uri("http://api.portal.example/api/");

        /// <summary>True when the server answers the ping within the given seconds.</summary>
        public async Task<bool> IsReachable(int seconds)
        {
            try
            {
                using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(seconds)))
                using (var response = await http.GetAsync(new Uri(api, "Ping"), cts.Token))
                    return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The POI with this id, as a list of one (empty when unknown).</summary>
        public Task<List<ElleVex.Content.POI>> GetPois(int id) =>
            Get<List<ElleVex.Content.POI>>("Poi/" + id);

        /// <summary>The POIs matching the query, nearest to the position first.</summary>
        public Task<List<ElleVex.Content.POI>> GetPois(string query, string lat, string lon) =>
            Get<List<ElleVex.Content.POI>>("Poi/?query=" + Uri.EscapeDataString(query) + "&lat=" + Coordinate(lat) + "&lon=" + Coordinate(lon));

        /// <summary>The POIs with these ids in the language (region) given.</summary>
        public Task<List<ElleVex.Content.POI>> GetFavoritesPois(List<string> ids, string lang) =>
            Get<List<ElleVex.Content.POI>>("Poi/?ids=" + Uri.EscapeDataString(string.Join(",", ids)) + "&lang=" + Uri.EscapeDataString(lang));

        /// <summary>
        /// Reads the JSON at url (relative to the city API, or absolute) into T; default when the
        /// server has no such item.
        /// </summary>
        public async Task<T> Get<T>(string url)
        {
            using (var response = await http.GetAsync(new Uri(api, url)))
            {
                if (!response.IsSuccessStatusCode)
                    return default(T);
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
        }

        // The pages write coordinates with the device's culture; the address takes a decimal point.
        static string Coordinate(string value) => Uri.EscapeDataString(value.Replace(',', '.'));
    }
}
