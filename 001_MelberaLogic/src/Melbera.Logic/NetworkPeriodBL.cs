/*
 * Wraps a remote HTTP API for network periods: an admin page listing, create, update, a detail
 * lookup, a full list for drop-downs, and the active period. Each method builds its own
 * HttpClient, sets the bearer token from ApiSettings, then either POSTs the request object as
 * UTF-8 JSON or issues a GET when there is no input. Replies are parsed as a ResponseModel
 * envelope and its data member is returned. Whenever the status is non-2xx or the envelope parses
 * to null, each method returns a typed fallback instead: a placeholder page, false, an empty list,
 * or a default-constructed object. Calls share nothing and need no order.
 */
using Melbera.Entities;
using Melbera.Entities.Request;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection.Emit;
using System.Text;
using System.Threading.Tasks;
using Welmetro.Entities;

namespace Melbera.Logic
{
    /// <summary>
    /// This class keeps no fields, so any number of calls may run at once on the same instance.
    /// </summary>
    public class NetworkPeriodBL
    {
        /// <summary>
        /// Returns the server's page for the posted request. Either failure case returns the
        /// one-page placeholder built below.
        /// </summary>
        public async Task<GetNetworkPeriodForAdminPagination> GetNetworkPeriodForAdmin(ApiSettings appSettings, RequestNetworkPeriodForAdmin request)
        {
            // Fallback page: page, size and totalPages all set to 1; other members stay at their
            // defaults.
            GetNetworkPeriodForAdminPagination alternativeResponse = new GetNetworkPeriodForAdminPagination { page = 1, size = 1, totalPages = 1 };
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                // Exceptions from sending the request, such as a timeout or DNS failure, propagate
                // to the caller uncaught.
                var httpResponse = await client.PostAsync(appSettings.UrlGetNetworkPeriodForAdmin, content);
                // The body is read only on a 2xx status; for example, a 401 caused by a bad
                // AuthToken returns the placeholder without reading the body.
                if (httpResponse.IsSuccessStatusCode)
                {
                    // Malformed JSON makes DeserializeObject throw, whereas a body that parses to
                    // null takes the fallback branch.
                    ResponseModel<GetNetworkPeriodForAdminPagination>? response = JsonConvert.DeserializeObject<ResponseModel<GetNetworkPeriodForAdminPagination>?>(await (httpResponse.Content.ReadAsStringAsync()));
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
        /// Reports the server's boolean result. A non-2xx status or a null envelope also maps to
        /// false, so false covers both a rejected create and a failed call.
        /// </summary>
        public async Task<bool> CreateNetworkPeriod(ApiSettings appSettings, RequestCreateNetworkPeriod request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlCreateNetworkPeriod, content);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<bool>? response = JsonConvert.DeserializeObject<ResponseModel<bool>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    // A parsed envelope's data is returned as is, so the server's false passes
                    // through unchanged.
                    return response != null ? response.data : false;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Follows the same pattern as CreateNetworkPeriod, posting to UrlUpdateNetworkPeriod.
        /// </summary>
        public async Task<bool> UpdateNetworkPeriod(ApiSettings appSettings, RequestUpdateNetworkPeriod request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlUpdateNetworkPeriod, content);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<bool>? response = JsonConvert.DeserializeObject<ResponseModel<bool>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    return response != null ? response.data : false;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Looks up a single period by the id in the request. A failed call yields a new, empty
        /// DetailNetworkPeriod rather than null.
        /// </summary>
        public async Task<DetailNetworkPeriod> GetNetworkPeriodDetailForAdmin(ApiSettings appSettings, RequestNetworkPeriodId request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlGetNetworkPeriodDetailForAdmin, content);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<DetailNetworkPeriod>? response = JsonConvert.DeserializeObject<ResponseModel<DetailNetworkPeriod>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    if (response != null)
                    {
                        return response.data;
                    }
                    else
                    {
                        return new DetailNetworkPeriod();
                    }
                }
                else
                {
                    return new DetailNetworkPeriod();
                }
            }
        }
        /// <summary>
        /// Loads every network period for a drop-down through a body-less GET.
        /// </summary>
        public async Task<List<NetworkPeriodDropDown>> ListAllNetworkPeriod(ApiSettings appSettings)
        {
            // An empty list created up front, returned on both failure paths so that callers can
            // enumerate the result without a null check in those cases.
            List<NetworkPeriodDropDown> result = new List<NetworkPeriodDropDown>();
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                // A GET request carries no content, so no JSON body is built here, unlike the POST
                // methods.
                var httpResponse = await client.GetAsync(appSettings.UrlListAllNetworkPeriod);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<List<NetworkPeriodDropDown>>? response = JsonConvert.DeserializeObject<ResponseModel<List<NetworkPeriodDropDown>>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    // On success the envelope's own list is returned in place of the empty
                    // default.
                    return response != null ? response.data : result;
                }
                else
                {
                    return result;
                }
            }
        }
        /// <summary>
        /// Gets the active network period with a GET. When the status is not 2xx or the envelope is
        /// null, it falls back to a default-constructed NetworkPeriod.
        /// </summary>
        public async Task<NetworkPeriod> GetNetworkPeriodActive(ApiSettings appSettings)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var httpResponse = await client.GetAsync(appSettings.UrlGetNetworkPeriodActive);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<NetworkPeriod>? response = JsonConvert.DeserializeObject<ResponseModel<NetworkPeriod>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    if (response != null)
                    {
                        return response.data;
                    }
                    else
                    {
                        return new NetworkPeriod();
                    }
                }
                else
                {
                    return new NetworkPeriod();
                }
            }
        }
    }
}
