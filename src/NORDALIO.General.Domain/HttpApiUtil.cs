/*
 * Sends GET or POST requests and returns the response body as a string, or an empty string if the
 * request throws.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace NORDALIO.General.Domain
{
    public class HttpApiUtil
    {
        /// <summary>
        /// GET请求API数据
        /// </summary>
        public static async Task<string> GetRemoteService(string realUrl, string arg = "")
        {
            // A new HttpClient is created and disposed for each call. Non-success status codes do
            // not throw here, so an error body is returned like any other.
            using (var httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(realUrl);
                    return await response.Content.ReadAsStringAsync();
                }
                catch (Exception e)
                {
                }
                return string.Empty;
            }
        }

        public static async Task<string> PostRemoteService(string realUrl, string arg = "", string mediaetype = "application/json")
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    // arg is sent as the UTF-8 body, with mediaetype as its content type.
                    var content = new StringContent(arg, Encoding.UTF8, mediaetype);
                    HttpResponseMessage response = await httpClient.PostAsync(realUrl, content);
                    return await response.Content.ReadAsStringAsync();
                }
                catch (Exception e)
                {
                }
                return string.Empty;
            }
        }
    }
}
