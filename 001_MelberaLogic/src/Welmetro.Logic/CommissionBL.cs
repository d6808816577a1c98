/*
 * Drives commission work on a remote HTTP API: listing periods, triggering per-period bonus and
 * wholesale recalculations, paging user commissions, fetching report strings, and reading or
 * updating one commission by id. Every method creates its own HttpClient, authorizes it with the
 * bearer token from ApiSettings, and either POSTs its request as UTF-8 JSON or GETs when it takes
 * no input. The reply is parsed as a ResponseModel envelope whose data member is returned. A
 * non-2xx status or a null envelope produces a fixed fallback per return type: an empty list,
 * false, an empty string, a placeholder page, or a default-constructed object. No state is shared,
 * so methods may be called in any order.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Welmetro.Logic
{
    /// <summary>
    /// No fields are kept; all settings arrive per call, so one instance can be reused freely.
    /// </summary>
    public class CommissionBL
    {
        /// <summary>
        /// Fetches the periods offered for commission through a GET with no body.
        /// </summary>
        public async Task<List<ComissionPeriodForComission>> GetComissionPeriodForComission(ApiSettings appSettings)
        {
            // Empty list returned when the call fails, so the result is a list rather than null in
            // those cases.
            List<ComissionPeriodForComission> result = new List<ComissionPeriodForComission>();
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var httpResponse = await client.GetAsync(appSettings.UrlGetComissionPeriodForComission);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<List<ComissionPeriodForComission>>? response = JsonConvert.DeserializeObject<ResponseModel<List<ComissionPeriodForComission>>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    // With a parsed envelope, its data list replaces the empty default.
                    return response != null ? response.data : result;
                }
                else
                {
                    return result;
                }
            }
        }
        /// <summary>
        /// Asks the server to recalculate one bonus kind for the period id in the request. The
        /// result is the server's boolean, or false on a non-2xx status or a null envelope.
        /// </summary>
        public async Task<bool> RecalculationRTIBonus(ApiSettings appSettings, RequestCommissionPeriodId request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlRecalculationRTIBonus, content);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<bool>? response = JsonConvert.DeserializeObject<ResponseModel<bool>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    // Because both failures map to false, a false here does not show whether the
                    // recalculation ran and reported false or never got a reply.
                    return response != null ? response.data : false;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Same pattern as RecalculationRTIBonus, posting the period id to
        /// UrlRecalculationRetirementBonus.
        /// </summary>
        public async Task<bool> RecalculationRetirementBonus(ApiSettings appSettings, RequestCommissionPeriodId request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlRecalculationRetirementBonus, content);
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
        /// Same pattern again, posting the period id to UrlRecalculationPatronBonus.
        /// </summary>
        public async Task<bool> RecalculationPatronBonus(ApiSettings appSettings, RequestCommissionPeriodId request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlRecalculationPatronBonus, content);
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
        /// Pages user commissions for admins. On failure it returns the placeholder page built
        /// below.
        /// </summary>
        public async Task<GetUserCommissionPagination> GetUserCommissionForAdmin(ApiSettings appSettings, RequestUserCommissionForAdmin request)
        {
            // Fallback page of Page 1, Size 1 and TotalPages 1; all other members keep their
            // defaults.
            GetUserCommissionPagination alternativeResponse = new GetUserCommissionPagination { Page = 1, Size = 1, TotalPages = 1 };
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                // Exceptions from the send itself are not caught and surface to the caller.
                var httpResponse = await client.PostAsync(appSettings.UrlGetUserCommissionForAdmin, content);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<GetUserCommissionPagination>? response = JsonConvert.DeserializeObject<ResponseModel<GetUserCommissionPagination>?>(await (httpResponse.Content.ReadAsStringAsync()));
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
        /// Requests a report for the period id and returns it as the envelope's string data.
        /// </summary>
        public async Task<string> GetReportNetworkWithCommission(ApiSettings appSettings, RequestCommissionPeriodId request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlGetReportNetworkWithCommission, content);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<string>? response = JsonConvert.DeserializeObject<ResponseModel<string>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    // An empty string stands for failure here, both for a null envelope and for a
                    // non-2xx status in the else branch.
                    return response != null ? response.data : "";
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Works like GetReportNetworkWithCommission, but against UrlGetReportGeneralCommission; it
        /// also returns "" on failure.
        /// </summary>
        public async Task<string> GetReportGeneralCommission(ApiSettings appSettings, RequestCommissionPeriodId request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlGetReportGeneralCommission, content);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<string>? response = JsonConvert.DeserializeObject<ResponseModel<string>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    return response != null ? response.data : "";
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Reads one commission's detail by the id in the request. Both failure paths return a new
        /// DetailCommissionByCommissionId, never null.
        /// </summary>
        public async Task<DetailCommissionByCommissionId> GetDetailCommissionByCommissionId(ApiSettings appSettings, RequestCommissionId request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlGetDetailCommissionByCommissionId, content);
                if (httpResponse.IsSuccessStatusCode)
                {
                    // Invalid JSON in a 2xx reply makes DeserializeObject throw rather than reach
                    // the fallback.
                    ResponseModel<DetailCommissionByCommissionId>? response = JsonConvert.DeserializeObject<ResponseModel<DetailCommissionByCommissionId>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    if (response != null)
                    {
                        return response.data;
                    }
                    else
                    {
                        return new DetailCommissionByCommissionId();
                    }
                }
                else
                {
                    return new DetailCommissionByCommissionId();
                }
            }
        }
        /// <summary>
        /// Posts an update for the commission identified in the request and returns the server's
        /// boolean, or false on either failure path.
        /// </summary>
        public async Task<bool> UpdateCommissionUserByCommissionId(ApiSettings appSettings, RequestUpdateCommissionByCommissionId request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlUpdateCommissionUserByCommissionId, content);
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
        /// Triggers the wholesale commission recalculation for one period. It follows the same
        /// false-on-failure rule as the bonus recalculations.
        /// </summary>
        public async Task<bool> RecalculationCommissionWholesale(ApiSettings appSettings, RequestCommissionPeriodId request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(appSettings.UrlRecalculationCommissionWholesale, content);
                if (httpResponse.IsSuccessStatusCode)
                {
                    ResponseModel<bool>? response = JsonConvert.DeserializeObject<ResponseModel<bool>?>(await (httpResponse.Content.ReadAsStringAsync()));
                    // For example, a 200 reply whose envelope carries data false returns false,
                    // exactly as a 500 reply would.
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
