/*
 * Fetches three location lists for an admin: departments, provinces and districts. Each method
 * posts the same RequestLocation type as JSON with a bearer token to its own URL and returns the
 * data list from ResponseModel<T>. A non-success status or a body that parses to null gives a new
 * empty list. The methods are independent and keep no state between calls.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Text;

namespace Welmetro.Logic
{
    public class LocationBL
    {

        /// <summary>
        /// Returns departments for the given location request. An empty list can mean either an
        /// HTTP failure or no matches, so callers cannot tell the two apart from the result.
        /// </summary>
        public async Task<List<Department>> GetDepartmentForAdmin(ApiSettings appSettings,RequestLocation requestLocation)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                // The request object is sent whole as the JSON body; which of its fields the API
                // uses for each level is decided on the server side.
                StringContent content = new StringContent(JsonConvert.SerializeObject(requestLocation), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlGetDepartmentForAdmin, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<List<Department>>>(await responseMessage.Content.ReadAsStringAsync());
                    // Only the envelope is null-checked; a present envelope whose data is missing
                    // is returned as parsed.
                    if (responseObject is not null)
                    {
                        return responseObject.data;
                    }
                    else
                    {
                        return new List<Department>();
                    }
                }
                else
                {
                    return new List<Department>();
                }

            }

        }

        /// <summary>
        /// Same flow as the department lookup, but posts to UrlGetProvinceForAdmin and parses a
        /// list of Province.
        /// </summary>
        public async Task<List<Province>> GetProvinceForAdmin(ApiSettings appSettings, RequestLocation requestLocation)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(requestLocation), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlGetProvinceForAdmin, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<List<Province>>>(await responseMessage.Content.ReadAsStringAsync());
                    if (responseObject is not null)
                    {
                        return responseObject.data;
                    }
                    else
                    {
                        return new List<Province>();
                    }
                }
                else
                {
                    return new List<Province>();
                }

            }

        }

        /// <summary>
        /// Same flow again for districts, posting to UrlGetDistrictForAdmin. Its fallbacks are also
        /// new empty lists.
        /// </summary>
        public async Task<List<District>> GetDistrictForAdmin(ApiSettings appSettings, RequestLocation requestLocation)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(requestLocation), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlGetDistrictForAdmin, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<List<District>>>(await responseMessage.Content.ReadAsStringAsync());
                    if (responseObject is not null)
                    {
                        return responseObject.data;
                    }
                    else
                    {
                        return new List<District>();
                    }
                }
                else
                {
                    return new List<District>();
                }
            }

        }


    }
}
