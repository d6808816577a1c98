/*
 * Checks a user id and password against the remote login endpoint and returns true only for
 * accounts the API reports as type "Admin".
 */
using Welmetro.Entities;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Text;

namespace Welmetro.Logic
{
    public class LoginBL
    {
        /// <summary>
        /// Returns true only when all three hold: the status is a success, both the envelope and
        /// its data are non-null, and TypeClient equals "Admin".
        /// </summary>
        public async Task<bool> ValidateLoginAsync(ApiSettings appSettings,string userId, string password)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                // The anonymous object serializes to JSON with the members userId and password,
                // taken from the parameter names. Renaming the parameters changes the JSON the API
                // receives.
                var requestLogin = new { userId, password };
                StringContent content = new StringContent(JsonConvert.SerializeObject(requestLogin), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlLogin, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<Login>>(await responseMessage.Content.ReadAsStringAsync());
                    // The string comparison is ordinal and case-sensitive. A reply with TypeClient
                    // "admin" or "Client" returns false, the same as a missing body or data.
                    if(responseObject is not null && responseObject.data is not null && responseObject.data.TypeClient== "Admin")
                    {
                        return true;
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
     
    }
}
