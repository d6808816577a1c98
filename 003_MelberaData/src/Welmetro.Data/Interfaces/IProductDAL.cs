/*
 * Contract for products: the store catalogue with counts, search by name, administrator listing
 * and editing, original and package composition, wholesale lists, and points lookups.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IProductDAL
    {
        int CountProductsActive();
        /// <summary>
        /// number and size select which active products are returned, and CountProductsActive gives
        /// the total to pair with them.
        /// </summary>
        List<ProductStore> GetProductStore(int number, int size);
        ProductStore GetProductStoreById(int productId);
        int CountProductsByName(string name);
        /// <summary>
        /// Takes the same number and size pair, filtered by name, with CountProductsByName as the
        /// matching total.
        /// </summary>
        List<ProductStore> GetProductByName(int number, int size, string name);
        int CountProductForAdmin(RequestProductForAdmin requestProductForAdmin);
        List<ProductForAdmin> GetProductForAdmin(RequestProductForAdmin requestProductForAdmin);
        ProductEdit GetProductForEdit(RequestGetProductForEdit requestGetProduct);
        int SaveProduct(SaveProduct saveProduct);
        void UpdateProduct(ProductEdit saveProduct);
        bool GetIsOriginalProduct(int productId);
        List<OriginalProducts> GetOriginalProductsForStock(int productId);
        int CountProductsWholesale(string productName);
        List<ProductWholesale> GetProductWholesale(int number, int size, string productName);
        List<ProductAutocomplete> GetDropDownProduct(RequestProductAutocomplete productAutocomplete);
        void SaveProductPackage(ProductPackage request);
        /// <summary>
        /// Removes package data by product id, while SaveProductPackage adds it one ProductPackage
        /// at a time.
        /// </summary>
        void RemoveProductPackage(int productId);
        List<ProductPackageBySaveProduct> GetOriginalProductsByProductId(int productId);
        string GetLineProduct(int productId);
        List<int> GetProductsPromotionPuntaSal();
        double GetPointsPurchaseByCommissionPeriod(int userId);
        /// <summary>
        /// Takes a list of product ids and returns wholesale points rows for all of them in one
        /// call.
        /// </summary>
        List<ProductPointsWholesale> GetPointsWholesaleByProducts(List<int> productsId);
    }
}
