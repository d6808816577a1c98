/*
 * Calls the remote API for products. It can page through products for an admin, load one product
 * for editing, and fetch autocomplete matches for a dropdown. Each method creates its own
 * HttpClient, sets a bearer token from ApiSettings, posts its request object as UTF-8 JSON, and
 * unwraps data from ResponseModel<T>. A non-success status or a body that parses to null gives a
 * fallback: a one-page pagination object, a default ProductEdit, or an empty list. The methods
 * keep no shared state.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Text;

namespace Welmetro.Logic
{
    public class ProductBL
    {
        /// <summary>
        /// Posts the admin product query to UrlProductForAdmin and returns the page object from
        /// data.
        /// </summary>
        public async Task<GetProductsForAdminPagination> GetProductForAdmin(ApiSettings appSettings, RequestProductForAdmin requestProduct)
        {
            // This fallback reports page 1, size 1 and 1 total page, with other members at their
            // defaults. Both failure branches below return it.
            GetProductsForAdminPagination alternativeResponse = new GetProductsForAdminPagination { Page = 1, Size = 1, TotalPages = 1 };

            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(requestProduct), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlProductForAdmin, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<GetProductsForAdminPagination>>(await responseMessage.Content.ReadAsStringAsync());
                    // The null check guards only the envelope, for example an empty body; data is
                    // returned as parsed.
                    if(responseObject is not null)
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
        /// Posts the lookup request and returns the product for editing. On failure it returns a
        /// new ProductEdit whose members are all at their defaults.
        /// </summary>
        public async Task<ProductEdit> GetProductForEdit(ApiSettings appSettings, RequestGetProductForEdit requestProduct)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(requestProduct), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlGetProductForEdit, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<ProductEdit>>(await responseMessage.Content.ReadAsStringAsync());
                    if (responseObject is not null)
                    {
                        return responseObject.data;
                    }
                    else
                    {
                        return new ProductEdit();
                    }
                }
                else
                {
                    return new ProductEdit();
                }

            }

        }

        /// <summary>
        /// Posts the autocomplete request and returns the matching products. An empty list covers
        /// no matches, an HTTP failure, and a null envelope alike.
        /// </summary>
        public async Task<List<ProductAutocomplete>> GetDropDownProduct(ApiSettings appSettings, RequestProductAutocomplete requestProduct)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", appSettings.AuthToken);
                StringContent content = new StringContent(JsonConvert.SerializeObject(requestProduct), Encoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = await client.PostAsync(appSettings.UrlGetDropDownProduct, content);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseObject = JsonConvert.DeserializeObject<ResponseModel<List<ProductAutocomplete>>>(await responseMessage.Content.ReadAsStringAsync());
                    if(responseObject is not null)
                    {
                        return responseObject.data;
                    }
                    else
                    {
                        return new List<ProductAutocomplete>();
                    }
                }
                else
                {
                    return new List<ProductAutocomplete>();
                }
            }

        }

    }
}
