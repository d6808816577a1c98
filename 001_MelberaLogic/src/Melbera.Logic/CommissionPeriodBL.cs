/*
 * Pages, creates, updates and reads commission periods through a remote HTTP API, turning each
 * JSON reply into a local object. Every method follows one path: make a new HttpClient, attach the
 * bearer token from ApiSettings, send the request (a JSON POST body, or a bare GET when there is
 * no input), then unwrap the data field of a ResponseModel envelope. No state is shared between
 * calls, so they can run in any order. Server-side failures, meaning a non-2xx status or an
 * envelope that parses to null, become fallback values rather than exceptions. Network errors and
 * malformed JSON still propagate.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Melbera.Entities;
using Melbera.Entities.Request;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection.Emit;
using System.Text;
using System.Threading.Tasks;

namespace Melbera.Logic
{
    /// <summary>
    /// The class has no fields, so one instance can serve concurrent calls; all endpoints and the
    /// token come in through each call's ApiSettings argument.
    /// </summary>
    public class CommissionPeriodBL
    {
        /// <summary>
        /// Posts the serialized request to UrlGetCommissionPeriodForAdmin and returns the server's
        /// page, or the placeholder page below when the call does not succeed.
        /// </summary>
        public async Task<GetCommissionPeriodForAdminPagination> GetCommissionPeriodForAdmin(ApiSettings appSettings, RequestCommissionPeriodForAdmin request)
        {
            // Placeholder used on both failure branches: page 1 of 1 with size 1, while every
            // other member keeps its constructor default.
            GetCommissionPeriodForAdminPagination alternativeResponse = new GetCommissionPeriodForAdminPagination { page = 1, size = 1, totalPages = 1 };
            using (HttpClient client = new HttpClient())
            {
                // The token goes on this client's default headers, so it covers only requests sent
                // through this instance, which is disposed at the end of the using block.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                // Send failures such as an unreachable host are not caught here and reach the
                // caller as exceptions.
                var httpResponse = await client.PostAsync(appSettings.UrlGetCommissionPeriodForAdmin, content);
                // Any status outside 200–299 skips reading the body entirely and goes straight to
                // the fallback.
                if (httpResponse.IsSuccessStatusCode)
                {
                    // DeserializeObject returns null for a body like the JSON literal null, which
                    // leads to the fallback, and throws if the text is not valid JSON at all.
                    ResponseModel<GetCommissionPeriodForAdminPagination>? response = JsonConvert.DeserializeObject<ResponseModel<GetCommissionPeriodForAdminPagination>?>(await (httpResponse.Content.ReadAsStringAsync()));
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
        /// Returns the server's own true/false. A non-2xx status or a null envelope also yields
        /// false, so a false result does not tell the caller whether the server refused the create
        /// or the call itself failed.
        /// </summary>
        public async Task<bool> CreateCommissionPeriod(ApiSettings appSettings, RequestCreateCommissionPeriod request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlCreateCommissionPeriod, content);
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
        /// Uses the same flow and false-on-failure rule as CreateCommissionPeriod, but posts to
        /// UrlUpdateCommissionPeriod.
        /// </summary>
        public async Task<bool> UpdateCommissionPeriod(ApiSettings appSettings, RequestUpdateCommissionPeriod request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlUpdateCommissionPeriod, content);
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
        /// Fetches one period's detail by id. Both failure paths hand back a freshly constructed
        /// DetailCommissionPeriod, so the fallback itself is never null.
        /// </summary>
        public async Task<DetailCommissionPeriod> GetCommissionPeriodDetailForAdmin(ApiSettings appSettings, RequestCommissionPeriodId request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlGetCommissionPeriodDetailForAdmin, content);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<DetailCommissionPeriod>? response = JsonConvert.DeserializeObject<ResponseModel<DetailCommissionPeriod>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    if (response != null)
                    {
                        return response.data;
                    }
                    else
                    {
                        return new DetailCommissionPeriod();
                    }
                }
                else
                {
                    return new DetailCommissionPeriod();
                }
            }
        }
        /// <summary>
        /// Sends a GET with no body because this call takes no input. On failure it returns an
        /// empty CommissionPeriod rather than null, so callers see a default object instead of an
        /// exception.
        /// </summary>
        public async Task<CommissionPeriod> GetCommissionPeriodActive(ApiSettings appSettings)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var httpResponse = await client.GetAsync(appSettings.UrlGetCommissionPeriodActive);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<CommissionPeriod>? response = JsonConvert.DeserializeObject<ResponseModel<CommissionPeriod>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    if (response != null)
                    {
                        return response.data;
                    }
                    else
                    {
                        return new CommissionPeriod();
                    }
                }
                else
                {
                    return new CommissionPeriod();
                }
            }
        }
    }
}
