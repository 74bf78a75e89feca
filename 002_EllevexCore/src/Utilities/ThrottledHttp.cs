using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ellevex.Core.Utilities
{
    /// <summary>
    /// Downloads with at most n requests of this instance running at once; the others wait their turn.
    /// </summary>
    public class ThrottledHttp
    {
        static readonly HttpClient http = new HttpClient();
        readonly SemaphoreSlim slots;

        public ThrottledHttp(int n)
        {
            slots = new SemaphoreSlim(n, n);
        }

        /// <summary>The whole body at uri; throws when the server answers with an error.</summary>
        public async Task<Stream> GetStreamAsync(Uri uri)
        {
            await slots.WaitAsync();
            try
            {
                return new MemoryStream(await http.GetByteArrayAsync(uri));
            }
            finally
            {
                slots.Release();
            }
        }
    }
}
