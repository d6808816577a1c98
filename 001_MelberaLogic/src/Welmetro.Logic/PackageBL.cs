/*
 * Fetches the packages offered in a dropdown by sending a GET with a bearer token to
 * UrlGetAllPackagesForUserEdit. It returns the data list from ResponseModel<T>, or a new empty
 * list on a non-success status.
 */
using Welmetro.Entities;
using Newtonsoft.Json;
using System.Net.Http.Headers;

namespace Welmetro.Logic
{
    public class PackageBL
    {
        /// <summary>
        /// Sends no request body, which is why this file does not import System.Text for encoding.
        /// The returned list is exactly what the API put in data.
        /// </summary>
        public async Task<List<PackageDropDown>> GetPackageDropDown(ApiSettings appSettings)
        {

            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                HttpResponseMessage responseMessage = await client.GetAsync(appSettings.UrlGetAllPackagesForUserEdit);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject =JsonConvert.DeserializeObject<ResponseModel<List<PackageDropDown>>>(await responseMessage.Content.ReadAsStringAsync());
                    List<PackageDropDown>? package = responseObject.data;
                    return package;
                }
                else
                {
                    return new List<PackageDropDown>();
                }

            }

        }

        


    }
}
