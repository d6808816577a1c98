/*
 * Reads and writes products in SQL Server. Each method opens its own SqlConnection from
 * AppSettings.DefaultConnection, runs one stored procedure through Dapper with named parameters,
 * and maps either the rows or the first scalar value into entity types. Paging is done by passing
 * @Number and @Size straight to the procedures. Three count methods take the same filters as their
 * list partners (CountProductsByName and GetProductByName, CountProductForAdmin and
 * GetProductForAdmin, CountProductsWholesale and GetProductWholesale), so a caller can work out
 * page totals from them. Most read methods catch every exception and return their starting value
 * (0, false, an empty list or a new object), while SaveProduct, UpdateProduct,
 * GetIsOriginalProduct and the two package methods rethrow. Apart from the connection string, no
 * state is shared between calls, and commandTimeout 0 lets every command run with no time limit.
 */
using Welmetro.Data.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Dapper;
using System.Data.SqlClient;
using Welmetro.CrossCutting;
using System.Data;

namespace Welmetro.Data
{

    /// <summary>
    /// Has no fields, so an instance holds no state between calls; each method call is independent
    /// and opens and disposes its own connection.
    /// </summary>
    public class ProductDAL : IProductDAL
    {
        /// <summary>
        /// Returns the integer in the first column of the first row from usp_GetCountProducts.
        /// FirstOrDefault yields 0 when no row comes back, and the empty catch also leaves 0, so a
        /// zero result can mean either an empty result or a failed query.
        /// </summary>
        public int CountProductsActive()
        {
            int response = 0;
            try
            {
                // The using block disposes the connection at the end of the block even when Query
                // throws, so the catch below never sees an open connection.
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    string query = "[dbo].[usp_GetCountProducts]";
                    response = cn.Query<int>(query, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();

                }
            }
            catch (Exception ex)
            {

            }
            return response;
        }

        /// <summary>
        /// Forwards number and size unchanged; usp_GetProductStore decides how they map to a row
        /// range. The result is an empty list both when nothing matches and when any exception is
        /// swallowed by the catch.
        /// </summary>
        public List<ProductStore> GetProductStore(int number, int size)
        {
            List<ProductStore> response = new List<ProductStore>();
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@Number", number);
                    p.Add("@Size", size);

                    string query = "[dbo].[usp_GetProductStore]";
                    response = cn.Query<ProductStore>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// response starts as a new ProductStore, but FirstOrDefault replaces it with null when no
        /// row matches productId. The caller gets the empty instance only when an exception is
        /// caught, so both null and an all-default object must be handled.
        /// </summary>
        public ProductStore GetProductStoreById(int productId)
        {
            ProductStore response = new ProductStore();

            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@ProductId", productId);

                    string query = "[dbo].[uspGetProductStoreByID]";
                    response = cn.Query<ProductStore>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }

            return response;
        }

        public int CountProductsByName(string name)
        {
            int response = 0;
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@Name", name);

                    string query = "[dbo].[usp_GetCountProductsByName]";
                    response = cn.Query<int>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// Sends number, size and name together to usp_GetProductByName. How the name is matched is
        /// decided by the procedure, and an error yields an empty list rather than an exception.
        /// </summary>
        public List<ProductStore> GetProductByName(int number, int size, string name)
        {
            List<ProductStore> response = new List<ProductStore>();
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@Number", number);
                    p.Add("@Size", size);
                    p.Add("@Name", name);

                    string query = "[dbo].[usp_GetProductByName]";
                    response = cn.Query<ProductStore>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }

            return response;
        }

        /// <summary>
        /// Reads productId and productName from the request inside the try. A null request
        /// therefore raises a NullReferenceException that is caught, and the method returns 0.
        /// </summary>
        public int CountProductForAdmin(RequestProductForAdmin requestProductForAdmin)
        {
            int response = 0;
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    // These two parameter names match those sent by GetProductForAdmin, so the
                    // count and the page are computed over the same filter.
                    p.Add("@ProductId", requestProductForAdmin.productId);
                    p.Add("@ProductName", requestProductForAdmin.productName);

                    string query = "[dbo].[usp_GetCountProductsAdministrator]";
                    response = cn.Query<int>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// Adds the request's number and size to the same filters used by CountProductForAdmin. A
        /// null request or any database error returns an empty list.
        /// </summary>
        public List<ProductForAdmin> GetProductForAdmin(RequestProductForAdmin requestProductForAdmin)
        {
            List<ProductForAdmin> response = new List<ProductForAdmin>();
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@Number", requestProductForAdmin.number);
                    p.Add("@Size", requestProductForAdmin.size);
                    p.Add("@ProductId", requestProductForAdmin.productId);
                    p.Add("@ProductName", requestProductForAdmin.productName);

                    string query = "[dbo].[usp_GetProductsAdministrator]";
                    response = cn.Query<ProductForAdmin>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }

            return response;
        }

        /// <summary>
        /// Like GetProductStoreById, this returns null when usp_GetProductForEdit returns no row
        /// and an empty ProductEdit when an exception is swallowed. The returned object is the
        /// shape that UpdateProduct later takes.
        /// </summary>
        public ProductEdit GetProductForEdit(RequestGetProductForEdit requestGetProduct)
        {
            ProductEdit response = new ProductEdit();

            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@ProductId", requestGetProduct.productId);

                    string query = "[dbo].[usp_GetProductForEdit]";
                    response = cn.Query<ProductEdit>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// Inserts through usp_SaveProduct and returns the integer in the first column of the first
        /// row the procedure selects, or 0 if it selects none. It sends both the creation and the
        /// last-modifier time and user, unlike UpdateProduct.
        /// </summary>
        public int SaveProduct(SaveProduct saveProduct)
        {
            int response = 0;
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@Active", saveProduct.Active);
                    p.Add("@WholesaleVisualisable", saveProduct.WholesaleVisualisable);
                    p.Add("@ProductName", saveProduct.ProductName);
                    p.Add("@Description", saveProduct.Description);
                    p.Add("@ImageName", saveProduct.ImageName);
                    p.Add("@Price", saveProduct.Price);
                    p.Add("@Category", saveProduct.Category);
                    p.Add("@ActivationPoints", saveProduct.ActivationPoints);
                    p.Add("@NetworkPoints", saveProduct.NetworkPoints);
                    p.Add("@Discount", saveProduct.Discount);
                    p.Add("@IsOriginalProduct", saveProduct.IsOriginalProduct);
                    p.Add("@IdOriginalProduct", saveProduct.IdOriginalProduct);
                    p.Add("@Multipack", saveProduct.Multipack);
                    p.Add("@CreationTime", saveProduct.CreationTime);
                    p.Add("@LastModifierTime", saveProduct.LastModifierTime);
                    p.Add("@CreationUser", saveProduct.CreationUser);
                    p.Add("@LastModifierUser", saveProduct.LastModifierUser);
                    p.Add("@PromotionPrice", saveProduct.PromotionPrice);
                    p.Add("@PromotionPoints", saveProduct.PromotionPoints);
                    // Parameter names must match the procedure's declared parameters exactly;
                    // Dapper binds them by name, so the order of these Add calls does not matter.
                    p.Add("@CodeGalletix", saveProduct.CodeGalletix);
                    p.Add("@PointsWholesale", saveProduct.PointsWholesale);

                    string query = "[dbo].[usp_SaveProduct]";
                    response = cn.Query<int>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the original exception with its stack trace intact; errors
                // from this insert reach the caller instead of turning into a 0 result.
                throw;
            }
            return response;

        }

        /// <summary>
        /// Updates the row identified by ProductId. It sends no CreationTime or CreationUser, so
        /// those columns can only be set by SaveProduct. The affected-row count from Execute is
        /// discarded, so an unknown ProductId completes without any signal.
        /// </summary>
        public void UpdateProduct(ProductEdit saveProduct)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@ProductId", saveProduct.ProductId);
                    p.Add("@Active", saveProduct.Active);
                    p.Add("@WholesaleVisualisable", saveProduct.WholesaleVisualisable);
                    p.Add("@ProductName", saveProduct.ProductName);
                    p.Add("@Description", saveProduct.Description);
                    p.Add("@ImageName", saveProduct.ImageName);
                    p.Add("@Price", saveProduct.Price);
                    p.Add("@Category", saveProduct.Category);
                    p.Add("@ActivationPoints", saveProduct.ActivationPoints);
                    p.Add("@NetworkPoints", saveProduct.NetworkPoints);
                    p.Add("@Discount", saveProduct.Discount);
                    p.Add("@IsOriginalProduct", saveProduct.IsOriginalProduct);
                    p.Add("@IdOriginalProduct", saveProduct.IdOriginalProduct);
                    p.Add("@Multipack", saveProduct.Multipack);
                    p.Add("@LastModifierTime", saveProduct.LastModifierTime);
                    p.Add("@LastModifierUser", saveProduct.LastModifierUser);
                    p.Add("@PromotionPrice", saveProduct.PromotionPrice);
                    p.Add("@PromotionPoints", saveProduct.PromotionPoints);
                    p.Add("@CodeGalletix", saveProduct.CodeGalletix);
                    p.Add("@PointsWholesale", saveProduct.PointsWholesale);

                    string query = "[dbo].[usp_UpdateProduct]";
                    // Execute is used because no result set is read back; any error propagates
                    // through the rethrow below.
                    cn.Execute(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads one bool from usp_GetIsOriginalProduct. FirstOrDefault gives false when no row
        /// comes back, while database errors are rethrown, so false here means only that the
        /// procedure returned false or nothing.
        /// </summary>
        public bool GetIsOriginalProduct(int productId)
        {
            bool response = false;

            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@ProductId", productId);

                    string query = "[dbo].[usp_GetIsOriginalProduct]";
                    response = cn.Query<bool>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return response;
        }

        /// <summary>
        /// Returns the OriginalProducts rows that usp_GetOriginalProductsForStock links to
        /// productId. The list is empty both when nothing is linked and when the query fails.
        /// </summary>
        public List<OriginalProducts> GetOriginalProductsForStock(int productId)
        {
            List<OriginalProducts> response = new List<OriginalProducts>();
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@ProductId", productId);

                    string query = "[dbo].[usp_GetOriginalProductsForStock]";
                    response = cn.Query<OriginalProducts>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        public int CountProductsWholesale(string productName)
        {
            int response = 0;

            try
            {
                var p = new DynamicParameters();
                p.Add("@ProductName", productName);

                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    string query = "[dbo].[usp_GetCountProductsForWholesale]";
                    response = cn.Query<int>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// Pages wholesale products with number, size and productName. The two blank lines before
        /// the query hold no parameters, and an error returns an empty list.
        /// </summary>
        public List<ProductWholesale> GetProductWholesale(int number, int size, string productName)
        {
            List<ProductWholesale> response = new List<ProductWholesale>();
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@Number", number);
                    p.Add("@Size", size);
                    p.Add("@ProductName", productName);


                    string query = "[dbo].[usp_GetProductsForWholesale]";
                    response = cn.Query<ProductWholesale>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }

            return response;
        }

        /// <summary>
        /// Sends only productName from the request to fill an autocomplete list. A null request is
        /// caught like any other exception and gives an empty list.
        /// </summary>
        public List<ProductAutocomplete> GetDropDownProduct(RequestProductAutocomplete productAutocomplete)
        {
            List<ProductAutocomplete> response = new List<ProductAutocomplete>();
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@ProductName", productAutocomplete.productName);

                    string query = "[dbo].[usp_GetDropDownProduct]";
                    response = cn.Query<ProductAutocomplete>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// Writes one package row linking OriginalProductId to ProductId with Quantity. A product
        /// made of three originals therefore takes three calls, and any failure is rethrown to the
        /// caller.
        /// </summary>
        public void SaveProductPackage(ProductPackage request)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@OriginalProductId", request.OriginalProductId);
                    p.Add("@ProductId", request.ProductId);
                    p.Add("@Quantity", request.Quantity);

                    string query = "[dbo].[usp_SaveProductPackage]";
                    cn.Execute(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Takes only a productId, so it cannot target a single component row. Which package rows
        /// are deleted is decided by usp_RemoveProductPackage, and errors are rethrown.
        /// </summary>
        public void RemoveProductPackage(int productId)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@ProductId", productId);

                    string query = "[dbo].[usp_RemoveProductPackage]";
                    cn.Execute(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the package component rows that the procedure links to productId, mapped to
        /// ProductPackageBySaveProduct. The list is empty when none exist or on error.
        /// </summary>
        public List<ProductPackageBySaveProduct> GetOriginalProductsByProductId(int productId)
        {
            List<ProductPackageBySaveProduct> response = new List<ProductPackageBySaveProduct>();
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@ProductId", productId);

                    string query = "[dbo].[usp_GetOriginalProductsByProductId]";
                    response = cn.Query<ProductPackageBySaveProduct>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// response starts as an empty string, but FirstOrDefault sets it to null when the
        /// procedure returns no row. The empty string survives only when an exception is caught, so
        /// callers should check for both.
        /// </summary>
        public string GetLineProduct(int productId)
        {
            string response = "";
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();
                    p.Add("@ProductId", productId);

                    string query = "[dbo].[usp_GetLineProduct]";
                    response = cn.Query<string>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// Takes no parameters and collects the single integer column from every row
        /// usp_GetProductsPromotionPuntaSal returns. The result is an empty list on no rows or on
        /// failure.
        /// </summary>
        public List<int> GetProductsPromotionPuntaSal()
        {
            List<int> response = new List<int>();
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    string query = "[dbo].[usp_GetProductsPromotionPuntaSal]";

                    response = cn.Query<int>(query, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// Returns the first column of the first row as a double for userId. It returns 0 when the
        /// procedure yields no row and also when the query fails.
        /// </summary>
        public double GetPointsPurchaseByCommissionPeriod(int userId)
        {
            double response = 0;
            try
            {
                var p = new DynamicParameters();
                p.Add("@UserId", userId);

                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    string query = "[dbo].[usp_GetPointsPurchaseByCommissionPeriod]";

                    response = cn.Query<double>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return response;

        }

        /// <summary>
        /// Sends the whole id list in one call as a table-valued parameter instead of one query per
        /// id. A null productsId makes Select throw inside the try, and the method then returns an
        /// empty list.
        /// </summary>
        public List<ProductPointsWholesale> GetPointsWholesaleByProducts(List<int> productsId)
        {
            List<ProductPointsWholesale> response = new List<ProductPointsWholesale>();
            try
            {
                // Each id is wrapped in an anonymous object with one property, ID, before
                // Utility.GetDataTableFromList builds the table. For example, [5, 9] becomes two
                // rows carrying 5 and 9.
                DataTable TableParameterIDs = Utility.GetDataTableFromList(productsId.Select(x => new { ID = x }));

                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var p = new DynamicParameters();

                    // AsTableValuedParameter tags the DataTable with the SQL table type
                    // dbo.ListID, so the table's columns must line up with that type's definition
                    // or SQL Server rejects the call.
                    p.Add("@ListID", TableParameterIDs.AsTableValuedParameter("dbo.ListID"));

                    string query = "[dbo].[usp_GetPointsWholesaleByProducts]";

                    response = cn.Query<ProductPointsWholesale>(query, p, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            return response;
        }

    }
}
