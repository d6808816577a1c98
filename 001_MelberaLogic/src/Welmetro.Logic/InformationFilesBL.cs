/*
 * Calls a remote HTTP API to manage information files: it lists file types, pages through files
 * for an admin, reads one file's detail, and deletes, updates or inserts a file. Each method
 * creates its own HttpClient and sets a bearer token from ApiSettings.AuthToken. It then sends a
 * request to a URL held in ApiSettings: a GET for the type list and a JSON POST for the rest. Each
 * reply is unwrapped from the data member of ResponseModel<T>. On a non-success status code every
 * method returns a fallback value instead of the API's data. The methods share no state, and no
 * call order is required beyond supplying settings that hold the token and URLs.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Text;

namespace Welmetro.Logic
{
    public class InformationFilesBL
    {

        /// <summary>
        /// Sends a plain GET with no body and returns the deserialized data list. On a non-success
        /// status it returns a new empty list, so an HTTP failure and an API that has no file types
        /// look the same to the caller.
        /// </summary>
        public async Task<List<ListFileType>> GetListFileType(ApiSettings appSettings)
        {
            using (var client = new HttpClient())
            {
                // The token goes on this client's default headers, so the request below carries
                // it. The client is disposed when the using block ends, so the header never
                // reaches other calls.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                HttpResponseMessage responseMessage = await client.GetAsync(appSettings.UrlGetListFileType);
                if (responseMessage.IsSuccessStatusCode)
                {
                    // The raw body is read as a string and parsed with Newtonsoft into the
                    // ResponseModel envelope; only its data member is handed back.
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<List<ListFileType>>>(await responseMessage.Content.ReadAsStringAsync());
                    List<ListFileType>? listFileType = responseObject.data;
                    return listFileType;
                }
                else
                {
                    return new List<ListFileType>();
                }

            }

        }

        /// <summary>
        /// Posts the caller's filter or paging request as JSON and returns the page object the API
        /// puts in data.
        /// </summary>
        public async Task<GetInformationFilesForAdminPagination> GetInformationFilesForAdmin(ApiSettings appSettings, RequestInformationFiles request)
        {
            // Fallback for a failed status or a body that parses to null. It reports page 1, size
            // 1 and 1 total page, with every other member at its default, so callers still receive
            // an object describing a single page.
            GetInformationFilesForAdminPagination alternativeResponse = new GetInformationFilesForAdminPagination { Page = 1, Size = 1, TotalPages = 1 };

            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                // The whole request object is serialized to UTF-8 JSON labelled application/json.
                // The JSON field names therefore come from the request type's properties or their
                // JSON attributes.
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlGetInformationFilesForAdmin, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<GetInformationFilesForAdminPagination>>(await responseMessage.Content.ReadAsStringAsync());
                    // Only the envelope is checked for null, for example when the body is empty or
                    // the literal null. Its data member is returned exactly as parsed.
                    if (responseObject is not null)
                    {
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
        /// <summary>
        /// Posts the id request and returns the file detail from data. A failed status or null
        /// envelope yields a default-constructed detail object instead.
        /// </summary>
        public async Task<DetailInformationFilesForAdmin> GetDetailInformationFilesForAdmin(ApiSettings appSettings, RequestInformationFilesId request)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlGetDetailInformationFilesForAdmin, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<DetailInformationFilesForAdmin>>(await responseMessage.Content.ReadAsStringAsync());
                    if (responseObject is not null)
                    {
                        return responseObject.data;
                    }
                    else
                    {
                        return new DetailInformationFilesForAdmin();
                    }
                }
                else
                {
                    return new DetailInformationFilesForAdmin();
                }

            }

        }

        /// <summary>
        /// Returns the boolean the API places in data. False therefore covers three cases that this
        /// method does not distinguish: an HTTP failure, a null envelope, or the API itself
        /// answering false.
        /// </summary>
        public async Task<bool> DeleteInformationFiles(ApiSettings appSettings, RequestInformationFilesId request)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlDeleteInformationFiles, content);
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
        /// Stamps the modification fields on the caller's request object, which is changed in
        /// place, then posts it and returns the API's boolean.
        /// </summary>
        public async Task<bool> UpdateInformationFiles(ApiSettings appSettings, RequestUpdateInformationFiles request)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                // DateTime.Now is the local clock of the machine running this code, not UTC. It
                // replaces any time the caller set.
                request.lastModifierTime = DateTime.Now;
                // The modifier user is always overwritten with 1, whatever the caller supplied.
                request.lastModifierUser = 1;
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
               
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlUpdateInformationFiles, content);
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
        /// Mirrors the update flow but stamps the creation fields on the caller's request object
        /// before posting it to the insert URL.
        /// </summary>
        public async Task<bool> InsertInformationFiles(ApiSettings appSettings, RequestInsertInformationFiles request)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                // As with the update, creationTime is local time and creationUser is forced to 1,
                // overriding caller values.
                request.creationTime = DateTime.Now;
                request.creationUser = 1;
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlInsertInformationFiles, content);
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
    }
}
