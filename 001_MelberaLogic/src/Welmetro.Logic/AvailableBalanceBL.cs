/*
 * Lists available balances for admins and updates a balance through a remote HTTP API. Each method
 * opens its own HttpClient with the bearer token from ApiSettings, POSTs the request as JSON, and
 * unwraps the data of a ResponseModel envelope. Failed statuses and null envelopes return
 * fallbacks, while transport and parse errors propagate.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Welmetro.Logic
{
    /// <summary>
    /// The class is stateless, so calls need no particular order.
    /// </summary>
    public class AvailableBalanceBL
    {
        /// <summary>
        /// Returns the server's page for the given request, or a single-page placeholder if the
        /// call fails.
        /// </summary>
        public async Task<GetAvailableBalanceForAdminPagination> GetAvailableBalanceForAdmin(ApiSettings appSettings, RequestAvailableBalanceForAdmin request)
        {
            // Placeholder page: Page, Size and TotalPages are all 1, and other members keep their
            // defaults.
            GetAvailableBalanceForAdminPagination alternativeResponse = new GetAvailableBalanceForAdminPagination { Page = 1, Size = 1, TotalPages = 1 };
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlGetAvailableBalanceForAdmin, content);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<GetAvailableBalanceForAdminPagination>? response = JsonConvert.DeserializeObject<ResponseModel<GetAvailableBalanceForAdminPagination>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    if (response != null)
                    {
                        return response.data;
                    }
                    else
                    {
                        return alternativeResponse;
                    }
                }
                else
                {
                    return alternativeResponse;
                }
            }
        }
        /// <summary>
        /// Sends a balance update and returns the server's boolean. Both failure cases return
        /// false.
        /// </summary>
        public async Task<bool> UpdateAvailableBalance(ApiSettings appSettings, RequestUpdateAvailableBalance request)
        {
            using (HttpClient client = new HttpClient())
            {
                // Stamps the caller's request object itself with the local clock time of this
                // machine. The stamp must come before serialization, or the sent JSON would carry
                // the old value.
                request.LastModifierTime = DateTime.Now;
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlUpdateAvailableBalance, content);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<bool>? response = JsonConvert.DeserializeObject<ResponseModel<bool>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    // A null envelope, for example from a literal null body, is treated the same
                    // as a failure.
                    return response != null ? response.data : false;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
