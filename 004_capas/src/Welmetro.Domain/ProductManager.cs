/*
 * Product catalogue operations: paged listings for the store, wholesale and admin views, loading a
 * product with its package contents for editing, and saving or updating products. Save and update
 * stamp the audit fields and read package composition from the entity or from a JSON string. They
 * write the product before its package rows, because each row links to the product's id. Both
 * return false instead of throwing, after logging the error message to the application log.
 */
using Newtonsoft.Json;
using Welmetro.CrossCutting.ExceptionHandling;

namespace Welmetro.Domain
{
    public class ProductManager
    {
        private readonly Data.Interfaces.IProductDAL _productDAL;
        private readonly Data.Interfaces.IApplicationLogDAL _applicationLogDAL;

        public ProductManager(Data.Interfaces.IProductDAL productDAL, Data.Interfaces.IApplicationLogDAL applicationLogDAL)
        {
            _productDAL = productDAL;
            _applicationLogDAL = applicationLogDAL;
        }

        public Entities.GetProductsPagination ProductsPagination(Welmetro.Entities.Request.RequestProductPagination requestProduct)
        {
            // Counts all active products regardless of the request: 95 active products at size 20
            // give 5 pages.
            var countPage = _productDAL.CountProductsActive() / (double)requestProduct.size;
            var response = new Entities.GetProductsPagination()
            {
                TotalPages = (int)Math.Ceiling(countPage),
                Page = requestProduct.number,
                Size = requestProduct.size,
                ProductStore = _productDAL.GetProductStore(requestProduct.number, requestProduct.size)
            };
            return response;
        }

		public Entities.GetProductsPagination ProductsByNamePagination(Welmetro.Entities.Request.RequestProductByNamePagination requestProduct)
		{
			// The count and the page query use the same name, so the page total matches the rows
			// found.
			var countPage = _productDAL.CountProductsByName(requestProduct.name) / (double)requestProduct.size;
			var response = new Entities.GetProductsPagination()
			{
				TotalPages = (int)Math.Ceiling(countPage),
				Page = requestProduct.number,
				Size = requestProduct.size,
				ProductStore = _productDAL.GetProductByName(requestProduct.number, requestProduct.size, requestProduct.name)
			};
			return response;
		}

		public Entities.GetProductsForAdminPagination GetProductForAdminPagination(Welmetro.Entities.Request.RequestProductForAdmin requestProductForAdmin)
        {
            var countPage = _productDAL.CountProductForAdmin(requestProductForAdmin) / (double)requestProductForAdmin.size;
            var response = new Entities.GetProductsForAdminPagination()
            {
                TotalPages = (int)Math.Ceiling(countPage),
                Page = requestProductForAdmin.number,
                Size = requestProductForAdmin.size,
                ProductForAdmin = _productDAL.GetProductForAdmin(requestProductForAdmin)
            };
            return response;
        }

        public Entities.ProductEdit GetProductForEdit(Entities.Request.RequestGetProductForEdit requestGetProduct)
        {
            var product = _productDAL.GetProductForEdit(requestGetProduct);
            // The package list from the product query is replaced by the original-product rows for
            // the same productId.
            product.productPackages = _productDAL.GetOriginalProductsByProductId(requestGetProduct.productId);
            return product;
        }

        public bool SaveProduct(Welmetro.Entities.SaveProduct saveProduct)
        {
            try
            {
                saveProduct.CreationTime = DateTime.Now;
                saveProduct.LastModifierTime = DateTime.Now;
                // Audit users are fixed at 1, and both times come from the server's local clock.
                saveProduct.CreationUser = 1;
                saveProduct.LastModifierUser = 1;
                // A non-empty JSON string replaces any productPackages already on the entity.
                // Invalid JSON throws here, before anything is saved, and ends in the catch as
                // false.
                if (!string.IsNullOrEmpty(saveProduct.productPackageJson))
                {
                    saveProduct.productPackages = JsonConvert.DeserializeObject<List<Welmetro.Entities.ProductPackageBySaveProduct>>(saveProduct.productPackageJson);
                }

                // The new product's id is needed as the ProductId of each package row, so the
                // product is written first. If a package insert then fails, false is returned with
                // the product already saved.
                var productId = _productDAL.SaveProduct(saveProduct);
                if(saveProduct.productPackages != null && saveProduct.productPackages.Count > 0)
                {
                    foreach (Entities.ProductPackageBySaveProduct productPackage in saveProduct.productPackages)
                    {
                        // OriginalProductId holds the component product and ProductId the product
                        // being built: a pack of 3 units of product 7 saved as product 12 gives
                        // the row (7, 12, 3).
                        var productPackageInsert = new Entities.ProductPackage() 
                        {
                            OriginalProductId = productPackage.productId,
                            ProductId = productId,
                            Quantity = productPackage.quantity
                        };
                        _productDAL.SaveProductPackage(productPackageInsert);
                    }
                }
                
                return true;
            }
            catch (Exception exception)
            {
                // Errors are logged with TypeLog 2 and swallowed; callers only see false.
                _applicationLogDAL.InsertApplicationLog(new Welmetro.Entities.Request.RequestLog() { CreationTime = DateTime.Now, Message = $"ProductManager - SaveProduct - Error: {exception.Message}", TypeLog = 2 });
                return false;
            }
        }

        public bool UpdateProduct(Welmetro.Entities.ProductEdit productEdit)
        {
            try
            {
                productEdit.LastModifierTime = DateTime.Now;
                productEdit.LastModifierUser = 1;
                if (!string.IsNullOrEmpty(productEdit.productPackageJson))
                {
                    productEdit.productPackages = JsonConvert.DeserializeObject<List<Welmetro.Entities.ProductPackageBySaveProduct>>(productEdit.productPackageJson);
                }
                _productDAL.UpdateProduct(productEdit);
                // Stored package rows are removed and rewritten only when a non-empty list
                // arrives; a null or empty list leaves them as they were.
                if (productEdit.productPackages != null && productEdit.productPackages.Count > 0)
                {
                    _productDAL.RemoveProductPackage(productEdit.ProductId);

                    foreach (Entities.ProductPackageBySaveProduct productPackage in productEdit.productPackages)
                    {
                        var productPackageInsert = new Entities.ProductPackage()
                        {
                            OriginalProductId = productPackage.productId,
                            ProductId = productEdit.ProductId,
                            Quantity = productPackage.quantity
                        };
                        _productDAL.SaveProductPackage(productPackageInsert);
                    }
                }
                // Logs the first package's component id, or 0 when there are none: packages of
                // products 7 and 9 log 7.
                var idOriginalMaster = productEdit.productPackages?.Any()==true? productEdit.productPackages.FirstOrDefault().productId:0;
                // The information log is written inside the try, so if writing it throws, the
                // update is reported as false even though it was already saved.
                _applicationLogDAL.InsertApplicationLog(new Welmetro.Entities.Request.RequestLog() { CreationTime = DateTime.Now, Message = $"ProductManager - UpdateProduct - ProductId: {productEdit.ProductId} IsOriginalProduct:{productEdit.IsOriginalProduct} OriginalProductId:{idOriginalMaster}", TypeLog = (short)LogTypesEnum.Information });


                return true;
            }
            catch (Exception exception)
            {
                _applicationLogDAL.InsertApplicationLog(new Welmetro.Entities.Request.RequestLog() { CreationTime = DateTime.Now, Message = $"ProductManager - UpdateProduct - Error: {exception.Message}", TypeLog = 2 });
                return false;
            }
        }

        public Entities.GetProductsPaginationForWholesale ProductsWholesalePagination(Welmetro.Entities.Request.RequestProductWholesalePagination requestProduct)
        {
            // The count and the rows are filtered by the same productName.
            var countPage = _productDAL.CountProductsWholesale(requestProduct.productName) / (double)requestProduct.size;
            var response = new Entities.GetProductsPaginationForWholesale()
            {
                TotalPages = (int)Math.Ceiling(countPage),
                Page = requestProduct.number,
                Size = requestProduct.size,
                ProductStore = _productDAL.GetProductWholesale(requestProduct.number, requestProduct.size, requestProduct.productName)
            };
            return response;
        }

        public List<Entities.ProductAutocomplete> GetDropDownProduct(Entities.Request.RequestProductAutocomplete request)
        {
            return _productDAL.GetDropDownProduct(request);
        }

    }
}
