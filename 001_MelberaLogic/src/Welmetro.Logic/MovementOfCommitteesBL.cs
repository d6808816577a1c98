/*
 * Calls the remote API for committee movements. It can page through movements for an admin, read
 * one movement's detail, save or update a movement, insert commission to be received for a period,
 * and fetch a report. Each method builds its own HttpClient with a bearer token from ApiSettings
 * and posts the request as JSON to its URL. It then returns the data member of the
 * ResponseModel<T> envelope. Every method has a fixed fallback used on a non-success status or a
 * null envelope: a one-page pagination object, a default detail object, false, or an empty string.
 * No state is shared, so the calls can be made in any order.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Text;

namespace Welmetro.Logic
{
    public class MovementOfCommitteesBL
    {
        /// <summary>
        /// Posts the caller's paging and filter request and returns the page object from data.
        /// </summary>
        public async Task<GetMovementOfCommitteesPaginationForAdmin> GetMovementOfCommitteesForAdmin(ApiSettings appSettings, RequestMovementOfCommittees request)
        {
            // The fallback page object has Page, Size and TotalPages all set to 1 and every other
            // member at its default, so the caller always gets an object describing one page.
            GetMovementOfCommitteesPaginationForAdmin alternativeResponse = new GetMovementOfCommitteesPaginationForAdmin { Page = 1, Size = 1, TotalPages = 1 };

            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlGetMovementOfCommitteesForAdmin, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<GetMovementOfCommitteesPaginationForAdmin>>(await responseMessage.Content.ReadAsStringAsync());
                    // This checks only the envelope; data is returned as parsed even when the body
                    // omits it.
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
        /// Posts the movement id request and returns the detail from data, or a default-constructed
        /// detail object on failure.
        /// </summary>
        public async Task<DetailMovementOfCommittees> GetDetailMovementOfCommittees(ApiSettings appSettings, RequestMovementOfCommitteesId request)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlGetDetailMovementOfCommittees, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<DetailMovementOfCommittees>>(await responseMessage.Content.ReadAsStringAsync());
                    if (responseObject is not null)
                    {
                        return responseObject.data;
                    }
                    else
                    {
                        return new DetailMovementOfCommittees();
                    }
                }
                else
                {
                    return new DetailMovementOfCommittees();
                }

            }

        }

        /// <summary>
        /// Sends the admin save request and returns the API's boolean. False here merges an HTTP
        /// failure, a null envelope and a false answer from the API.
        /// </summary>
        public async Task<bool> SaveMovementOfCommitteesForAdmin(ApiSettings appSettings, RequestSaveMovementOfCommitteesByAdmin request)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                // The request is serialized as is, with no fields stamped here, unlike the
                // information-file insert and update.
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlSaveMovementOfCommitteesForAdmin, content);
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
        /// Same flow as the save, posting the update request to
        /// UrlUpdateMovementOfCommitteesForAdmin and returning the API's boolean.
        /// </summary>
        public async Task<bool> UpdateMovementOfCommitteesForAdmin(ApiSettings appSettings, RequestUpdateMovementOfCommitteesByAdmin request)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlUpdateMovementOfCommitteesForAdmin, content);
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
        /// Posts a commission-period id and returns the API's boolean, with false as the fallback
        /// for a failed status or a null envelope.
        /// </summary>
        public async Task<bool> InsertComissionTobeReceived(ApiSettings appSettings, RequestCommissionPeriodId request)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlInsertComissionTobeReceived, content);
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
        /// Returns the report as the string the API places in data, so its format is whatever the
        /// API produces.
        /// </summary>
        public async Task<string> GetMovementOfCommitteesForReport(ApiSettings appSettings, RequestMovementOfCommitteesForReport request)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlGetMovementOfCommitteesForReport, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    // Parsing as ResponseModel<String> means data must be a JSON string. A JSON
                    // object or array in that member would make Newtonsoft throw rather than
                    // return a value.
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<String>>(await responseMessage.Content.ReadAsStringAsync());
                    if (responseObject is not null)
                    {
                        return responseObject.data;
                    }
                    else
                    {
                        // The empty string is the failure value, so callers cannot tell a failure
                        // from an empty report.
                        return "";
                    }
                }
                else
                {
                    return "";
                }

            }

        }
    }
}
