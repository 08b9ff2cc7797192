/*
 * Runs GET requests on one shared HttpClient and returns the trimmed body text.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Helpers
{
    public static class HttpController
    {
        /// <summary>
        /// One client kept for the process lifetime and reused by every call instead of one per
        /// request.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>The body of a GET request (version number, update description).</summary>
        public static async Task<string> HttpGet(string url)
        {
            using (HttpResponseMessage response = await Client.GetAsync(url.Trim()))
            {
                // A non-success status throws HttpRequestException here rather than returning the
                // error body.
                response.EnsureSuccessStatusCode();
                return (await response.Content.ReadAsStringAsync()).Trim();
            }
        }
    }
}
