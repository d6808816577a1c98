/*
 * Handles network operations against the remote API: listing network periods, two kinds of point
 * recalculation, and paging through a user's network for an admin. Each method creates its own
 * HttpClient with a bearer token from ApiSettings and calls its URL. Only the period list uses
 * GET; the other methods post their request as JSON. Results are taken from the data member of
 * ResponseModel<T>. A non-success status gives an empty list, false, or a one-page pagination
 * object.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Text;

namespace Welmetro.Logic
{
    public class NetworkBL
    {
	
		
		/// <summary>
		/// GETs the period list with no body. On success it returns data as parsed, and on a
		/// non-success status it returns a new empty list.
		/// </summary>
		public async Task<List<NetworkPeriodForMLM>> GetNetworkPeriodForMLM(ApiSettings appSettings)
        {

            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                HttpResponseMessage responseMessage = await client.GetAsync(appSettings.UrlGetNetworkPeriodForMLM);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<List<NetworkPeriodForMLM>>>(await responseMessage.Content.ReadAsStringAsync());
                    List<NetworkPeriodForMLM>? resource = responseObject.data;
                    return resource;
                }
                else
                {
                    return new List<NetworkPeriodForMLM>();
                }

            }

        }

        /// <summary>
        /// Posts a RequestRecalculation to UrlRecalculationsPoints and returns the API's boolean.
        /// False also stands for an HTTP failure or a null envelope.
        /// </summary>
        public async Task<bool> RecalculationsPoints(ApiSettings appSettings, RequestRecalculation request)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlRecalculationsPoints, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<Boolean>>(await responseMessage.Content.ReadAsStringAsync());
                    if (responseObject is not null)
                    {
                        return responseObject.data;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

        }
        /// <summary>
        /// Takes the same RequestRecalculation type as RecalculationsPoints but posts it to a
        /// different URL, UrlGeneralRecalculationRange. The two operations differ only in which
        /// endpoint receives the request.
        /// </summary>
        public async Task<bool> GeneralRecalculationRange(ApiSettings appSettings, RequestRecalculation request)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlGeneralRecalculationRange, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<Boolean>>(await responseMessage.Content.ReadAsStringAsync());
                    if (responseObject is not null)
                    {
                        return responseObject.data;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

            }

        }

        /// <summary>
        /// Posts the admin's network query and returns the page from data.
        /// </summary>
        public async Task<GetUserNetworkPagination> GetUserNetworkForAdmin(ApiSettings appSettings, RequestUserNetworkForAdmin request)
        {
            // The fallback has Page, Size and TotalPages set to 1 and other members at their
            // defaults. It is shared by the failed-status branch and the null-envelope branch.
            GetUserNetworkPagination alternativeResponse = new GetUserNetworkPagination { Page = 1, Size = 1, TotalPages = 1 };

            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlGetUserNetworkForAdmin, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<GetUserNetworkPagination>>(await responseMessage.Content.ReadAsStringAsync());
                    if (responseObject is not null)
                    {
                        // Only the envelope is checked, so a reply without data returns whatever
                        // data was parsed as.
                        return responseObject.data;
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
    }
}
