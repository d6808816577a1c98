/*
 * Wraps the remote purchase API used from an admin view: listing, editing, detail pages, report
 * generation, deletion, validation and a count. Each method opens its own HttpClient with the
 * bearer token from ApiSettings. It posts the request object as UTF-8 JSON, or issues a GET for
 * the two lookup lists, and returns the data member of a ResponseModel envelope. A non-2xx status
 * gives a type-specific fallback: a one-page pagination object, false, 0, an empty string, the
 * text "Error" or an empty list. All methods except the two GET lookups also fall back when the
 * envelope deserializes to null, and exceptions from the HTTP call itself are not caught.
 */
#region Using
using Newtonsoft.Json;
#endregion
#region Using Propios
using Welmetro.Entities;
using System.Text;
using Welmetro.Entities.Request;
#endregion
namespace Welmetro.Logic
{
    /// <summary>
    /// Holds no fields, so nothing is shared between calls and the methods do not depend on each
    /// other's order.
    /// </summary>
    public class PurchaseBL
    {

        /// <summary>
        /// Posts the listing filters to UrlPurchaseForAdmin and returns the page the server built.
        /// No paging happens locally.
        /// </summary>
        public async Task<GetPurchaseForAdminPagination> GetPurchaseForAdmin(ApiSettings appSettings, RequestPurchaseForAdmin requestPurchase)
        {
            // Fallback for both failure paths: it describes page 1 of 1 with Size 1, and all other
            // members are left at their defaults.
            GetPurchaseForAdminPagination alternativeResponse = new()
            {
                Page = 1,
                Size = 1,
                TotalPages = 1
            };
            using (HttpClient client = new HttpClient())
            {
                // The token is set per client, so each call picks up the current
                // appSettings.AuthToken.
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                // requestPurchase is serialized whole, so renaming or adding its properties
                // changes the JSON the endpoint receives.
                var contentPost = new StringContent(JsonConvert.SerializeObject(requestPurchase), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(appSettings.UrlPurchaseForAdmin, contentPost);
                // Only 200 to 299 counts as success here. Any other status returns the placeholder
                // without reading the body.
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    // Only the data member of the envelope is passed on; nothing else from the
                    // envelope reaches the caller.
                    ResponseModel<GetPurchaseForAdminPagination>? purchasePagination = JsonConvert.DeserializeObject<ResponseModel<GetPurchaseForAdminPagination>>(responseString);
                    if (purchasePagination != null)
                    {
                        return purchasePagination.data;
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
        /// Loads one purchase for editing, together with a PurchaseDetailPagination, from a single
        /// POST to UrlPurchaseEditForAdmin.
        /// </summary>
        public async Task<EditPurchaseAdmin> GetEditPurchaseAndDetail(ApiSettings appSettings, RequestEditPurchaseAndDetail requestEditPurchase)
        {
            // The fallback still carries a non-null PurchaseDetailPagination (page 1 of 1), so
            // reading its Page after a failure does not hit a null reference. The purchase's own
            // members stay at their defaults.
            EditPurchaseAdmin alternativeResponse = new()
            {
                PurchaseDetailPagination = new GetPurchaseDetailForAdminPagination()
                {
                    Page = 1,
                    Size = 1,
                    TotalPages=1
                }
            };
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                 var  contentPost = new StringContent(JsonConvert.SerializeObject(requestEditPurchase), Encoding.UTF8, "application/json");
                // Transport failures such as a timeout throw out of this await instead of
                // producing the fallback.
                var response = await client.PostAsync(appSettings.UrlPurchaseEditForAdmin, contentPost);
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    ResponseModel<EditPurchaseAdmin>? purchaseEdit = JsonConvert.DeserializeObject<ResponseModel<EditPurchaseAdmin>>(responseString);
                    if (purchaseEdit != null)
                    {
                        return purchaseEdit.data;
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
        /// Sends the edited purchase and returns the server's boolean from data. A non-2xx status
        /// and a null envelope both give false, which looks the same as the server answering false.
        /// </summary>
        public async Task<bool> UpdatePurchaseForAdmin(ApiSettings appSettings, RequestUpdatePurchaseAdmin requestUpdatePurchase)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var contentPost = new StringContent(JsonConvert.SerializeObject(requestUpdatePurchase), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(appSettings.UrlUpdatePurchaseForAdmin, contentPost);
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    ResponseModel<bool>? objects = JsonConvert.DeserializeObject<ResponseModel<bool>>(responseString);
                    if (objects != null)
                    {
                        return objects.data;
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
        /// Lookup list for the edit form. It is fetched with GET, so no body is sent, but the
        /// bearer header is still attached.
        /// </summary>
        public async Task<List<TypePurchasesForEditPurchase>> GetTypePurchasesForEditPurchase(ApiSettings appSettings)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                // The URL is used as configured; no query string is added here.
                var response = await client.GetAsync(appSettings.UrlTypePurchasesForEditPurchase);
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<ResponseModel<List<TypePurchasesForEditPurchase>>>(responseString)!.data;
                }
                else
                {
                    // A non-2xx reply gives an empty list rather than null on this path.
                    return new List<TypePurchasesForEditPurchase>();
                }
            }
        }
        /// <summary>
        /// Same pattern as GetTypePurchasesForEditPurchase, against UrlTypePaymentsForEditPurchase,
        /// with an empty list for a non-2xx status.
        /// </summary>
        public async Task<List<TypePaymentForEditPurchase>> GetTypePaymentsForEditPurchase(ApiSettings appSettings)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var response = await client.GetAsync(appSettings.UrlTypePaymentsForEditPurchase);
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<ResponseModel<List<TypePaymentForEditPurchase>>>(responseString)!.data;
                }
                else
                {
                    return new List<TypePaymentForEditPurchase>();
                }
            }
        }        
        /// <summary>
        /// Reuses RequestEditPurchaseAndDetail, the request type of GetEditPurchaseAndDetail. It
        /// posts to UrlGetPurchaseDetailForAdmin and returns only the detail pagination, not the
        /// purchase itself.
        /// </summary>
        public async Task<GetPurchaseDetailForAdminPagination> GetPurchaseDetailForAdmin(ApiSettings appSettings, RequestEditPurchaseAndDetail requestDetailPurchase)
        {
            // Same page 1 of 1 placeholder as in GetEditPurchaseAndDetail, returned for a non-2xx
            // status or a null envelope.
            GetPurchaseDetailForAdminPagination alternativeResponse = new()
            {
                Page = 1,
                Size = 1,
                TotalPages = 1
            };
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var contentPost = new StringContent(JsonConvert.SerializeObject(requestDetailPurchase), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(appSettings.UrlGetPurchaseDetailForAdmin, contentPost);
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    ResponseModel<GetPurchaseDetailForAdminPagination>? purchasePagination = JsonConvert.DeserializeObject<ResponseModel<GetPurchaseDetailForAdminPagination>>(responseString);
                    if (purchasePagination != null)
                    {
                        return purchasePagination.data;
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
        /// Asks the server to generate the purchase report and returns the string the server put in
        /// data; its content is decided remotely.
        /// </summary>
        public async Task<string> GeneratePurchaseReport(ApiSettings appSettings, RequestPurchaseForReport requestPurchase)
        {

            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var contentPost = new StringContent(JsonConvert.SerializeObject(requestPurchase), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(appSettings.UrlGeneratePurchaseReport, contentPost);
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    ResponseModel<string>? objects = JsonConvert.DeserializeObject<ResponseModel<string>>(responseString);
                    if (objects != null)
                    {
                        return objects.data;
                    }
                    else
                    {
                        // An empty string is the only local failure signal, so callers should
                        // treat "" as no report.
                        return "";
                    }

                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Same request type and handling as GeneratePurchaseReport, posted to
        /// UrlGenerateDetailPurchaseReport instead.
        /// </summary>
        public async Task<string> GenerateDetailPurchaseReport(ApiSettings appSettings, RequestPurchaseForReport requestPurchase)
        {

            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var contentPost = new StringContent(JsonConvert.SerializeObject(requestPurchase), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(appSettings.UrlGenerateDetailPurchaseReport, contentPost);
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    ResponseModel<string>? objects = JsonConvert.DeserializeObject<ResponseModel<string>>(responseString);
                    if (objects != null)
                    {
                        return objects.data;
                    }
                    else
                    {
                        return "";
                    }

                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Returns the server's message string from data. A failure detected locally returns the
        /// literal text "Error" instead.
        /// </summary>
        public async Task<string> DeletePurchase(ApiSettings appSettings, RequestPurchaseId requestDelete)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var contentPost = new StringContent(JsonConvert.SerializeObject(requestDelete), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(appSettings.UrlDeletePurchase, contentPost);
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    ResponseModel<string>? objects = JsonConvert.DeserializeObject<ResponseModel<string>>(responseString);
                    if (objects != null)
                    {
                        return objects.data;
                    }
                    else
                    {
                        // The same text is returned for a null envelope and, below, for a non-2xx
                        // status, so the two cases cannot be told apart by the caller.
                        return "Error";
                    }
                }
                else
                {
                    return "Error";
                }

            }
        }
        /// <summary>
        /// Reads an integer count from the server for the criteria in requestPurchase.
        /// </summary>
        public async Task<int> GetCountPendingPurchase(ApiSettings appSettings, RequestStatusPurchase requestPurchase)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                var contentPost = new StringContent(JsonConvert.SerializeObject(requestPurchase), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(appSettings.UrlGetCountPendingPurchase, contentPost);
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    ResponseModel<int>? objects = JsonConvert.DeserializeObject<ResponseModel<int> >(responseString);
                    if (objects != null)
                    {
                        return objects.data;
                    }
                    else
                    {
                        // A failure returns 0, the same value as a genuine count of zero.
                        return 0;
                    }

                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Posts the purchase id to UrlValidatePurchaseFromViewAdministrator and returns the
        /// server's boolean answer.
        /// </summary>
        public async Task<bool> ValidatePurchase(ApiSettings appSettings, RequestPurchaseId request)
        {

            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                // The content is built on the next line, as in the other methods; the split
                // declaration does not change behaviour.
                StringContent contentPost;
                contentPost = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(appSettings.UrlValidatePurchaseFromViewAdministrator, contentPost);
                if (response.IsSuccessStatusCode)
                {
                    string responseString = await response.Content.ReadAsStringAsync();
                    ResponseModel<bool>? objects = JsonConvert.DeserializeObject<ResponseModel<bool> >(responseString);
                    if (objects != null)
                    {
                        return objects.data;
                    }
                    else
                    {
                        // Both failure paths return false, the same value as a server reply of
                        // false.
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
