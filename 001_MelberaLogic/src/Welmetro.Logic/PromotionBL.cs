/*
 * Wraps a remote HTTP API for one promotion kind. Each method serializes its request object to
 * JSON, posts it with a bearer token to a URL taken from ApiSettings, and unwraps the data member
 * of a ResponseModel envelope. The methods share no state and can be called in any order. A
 * non-success status or a null envelope becomes a fallback value instead of an exception, but
 * transport errors from the HTTP call still reach the caller.
 */
using Welmetro.Entities.Request;
using Welmetro.Entities;
using Newtonsoft.Json;
using System.Text;


namespace Welmetro.Logic
{
    /// <summary>
    /// Has no fields, and every method takes the settings per call, so one instance can serve
    /// different tokens or endpoints.
    /// </summary>
    public class PromotionBL
    {
        /// <summary>
        /// Fetches the admin listing for the filters carried in request. No paging happens here;
        /// the remote endpoint builds the page that is returned.
        /// </summary>
        public async Task<GetPromotionAmount45ForAdminPagination> GetPromotionAmount45Admin(ApiSettings appSettings, RequestPromotionAmount45ForAdmin request)
        {
            // Placeholder for both failure paths: it describes page 1 of 1 with Size 1, and every
            // other member keeps its default value.
            GetPromotionAmount45ForAdminPagination alternativeResponse = new GetPromotionAmount45ForAdminPagination()
            {
                Page = 1,
                Size = 1,
                TotalPages = 1
            };
            // A new client is created for this call and disposed at the end of the using block,
            // together with the header set on it.
            using (HttpClient client = new HttpClient())
            {
                // The token is attached to this client only, so a changed AuthToken in appSettings
                // takes effect on the next call.
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                // The whole request object becomes a UTF-8 JSON body through Newtonsoft, so its
                // property names define what the endpoint receives.
                var contentPost = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                // PostAsync throws on a network failure or timeout, and nothing in this method
                // catches that; only HTTP status codes are handled below.
                var response = await client.PostAsync(appSettings.UrlGetPromotionAmount45Admin, contentPost);
                // IsSuccessStatusCode covers 200 to 299. Any other status, for example 401 for a
                // rejected token, skips reading the body and returns the placeholder.
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    // DeserializeObject yields null for an empty body or the JSON literal null,
                    // and that case also falls back to the placeholder.
                    ResponseModel<GetPromotionAmount45ForAdminPagination>? objects = JsonConvert.DeserializeObject<ResponseModel<GetPromotionAmount45ForAdminPagination>>(responseString);
                    if (objects != null)
                    {
                        return objects.data;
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
        /// Reads the details for one id. On failure the caller gets a newly constructed
        /// PromotionAmount45Detail, not null.
        /// </summary>
        public async Task<PromotionAmount45Detail> GetDetailPromotionAmount45(ApiSettings appSettings, RequestPromotionAmountId request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var contentPost = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(appSettings.UrlGetDetailPromotionAmount45, contentPost);
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    ResponseModel<PromotionAmount45Detail>? objects = JsonConvert.DeserializeObject<ResponseModel<PromotionAmount45Detail>>(responseString);
                    if (objects != null)
                    {
                        return objects.data;
                    }
                    else
                    {
                        return new PromotionAmount45Detail();
                    }
                }
                else
                {
                    return new PromotionAmount45Detail();
                }

            }
        }
        /// <summary>
        /// Delete, insert and update share this shape. The outcome comes back as
        /// ResponsePromotionAmount45, and a failure detected here is reported as Status = false.
        /// </summary>
        public async Task<ResponsePromotionAmount45> DeletePromotionAmount45(ApiSettings appSettings, RequestPromotionAmountId request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var contentPost = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(appSettings.UrlDeletePromotionAmount45, contentPost);
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    ResponseModel<ResponsePromotionAmount45>? objects = JsonConvert.DeserializeObject<ResponseModel<ResponsePromotionAmount45> >(responseString);
                    if (objects != null)
                    {
                        return objects.data;
                    }
                    else
                    {
                        // Only Status is set and the other members stay at their defaults, so no
                        // server message is available in this case.
                        return new ResponsePromotionAmount45 { Status = false };
                    }
                }
                else
                {
                    return new ResponsePromotionAmount45 { Status = false };
                }

            }
        }
        /// <summary>
        /// Posts the new record, with the same status-code and envelope handling as
        /// DeletePromotionAmount45.
        /// </summary>
        public async Task<ResponsePromotionAmount45> InsertPromotionAmount45(ApiSettings appSettings, RequestInsertPromotionAmount45 request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var contentPost = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(appSettings.UrlInsertPromotionAmount45, contentPost);
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    ResponseModel<ResponsePromotionAmount45>? objects = JsonConvert.DeserializeObject<ResponseModel<ResponsePromotionAmount45> >(responseString);
                    if (objects != null)
                    {
                        return objects.data;
                    }
                    else
                    {
                        return new ResponsePromotionAmount45 { Status = false };
                    }
                }
                else
                {
                    return new ResponsePromotionAmount45 { Status = false };
                }

            }
        }
        /// <summary>
        /// Posts the edited record. A non-2xx reply and a body that deserializes to null both give
        /// Status = false.
        /// </summary>
        public async Task<ResponsePromotionAmount45> UpdatePromotionAmount45(ApiSettings appSettings, RequestUpdatePromotionAmount45 request)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var contentPost = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(appSettings.UrlUpdatePromotionAmount45, contentPost);
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    ResponseModel<ResponsePromotionAmount45>? objects = JsonConvert.DeserializeObject<ResponseModel<ResponsePromotionAmount45> >(responseString);
                    if (objects != null)
                    {
                        return objects.data;
                    }
                    else
                    {
                        return new ResponsePromotionAmount45 { Status = false };
                    }

                }
                else
                {
                    return new ResponsePromotionAmount45 { Status = false };
                }
            }
        }
    }
}
