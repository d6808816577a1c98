/*
 * Checks stock for cart additions, prices the cart, runs a points-based promotion check, and
 * serves the store admin's inventory listings, stock updates and spreadsheet export. A cart
 * request enters GetStockForProductAndStore. It checks stock either for the product itself or for
 * each original product it is built from. It then passes pricing to GetCalulatedStock or, for
 * promotion-listed products, to PromotionEvaluation. Both end in CalculatedSessionPurchase, which
 * edits the request's cart lines in place and rebuilds the totals over the whole cart. The admin
 * methods each read counts and pages, or write, through the data layer on their own, and
 * NewCalculationByTypePurchase reprices the net amounts of an existing cart under its purchase
 * type.
 */
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Welmetro.CrossCutting.Enumerators;
using Welmetro.CrossCutting.ExceptionHandling;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Newtonsoft.Json;

namespace Welmetro.Domain
{
    /// <summary>
    /// Keeps no per-call state apart from the injected data-access objects. The cart methods work
    /// by changing the RequestAddProductCart they receive, so a caller that reuses a request after
    /// a call sees the updated cart lines.
    /// </summary>
    public class StoreInventoryManager
    {
        private readonly IStoreInventoryDAL _storeInventoryDAL;
        private readonly IPackageDAL _packageDAL;
        private readonly ITypePurchaseDAL _typePurchaseDAL;        
        private readonly IProductDAL _productDAL;
        private readonly IPromotionDAL _promotionDAL;
        private readonly IApplicationLogDAL _applicationLogDAL;

        /// <summary>
        /// All six data-access objects are stored as given with no null check, so a missing one
        /// only shows up when a method that uses it runs.
        /// </summary>
        public StoreInventoryManager(IStoreInventoryDAL storeInventoryDAL, IPackageDAL packageDAL, 
            ITypePurchaseDAL typePurchaseDAL, IProductDAL productDAL, IPromotionDAL promotionDAL, IApplicationLogDAL applicationLogDAL)
        {
            _storeInventoryDAL = storeInventoryDAL;
            _packageDAL = packageDAL;
            _typePurchaseDAL = typePurchaseDAL;   
            _productDAL = productDAL;
            _promotionDAL = promotionDAL;
            _applicationLogDAL = applicationLogDAL;
        }

        //Process work
        // Checks if the product is an original/wholesale product
        // If not, product is a combo, then gets the list of products inside a wholesale
        // Then parses each result checking if the quantity of each product is enough for the cuantity specified
        // If an original product is not enough this break the checking and returns false

        public CalulatedStock GetStockForProductAndStore(RequestAddProductCart requestStoreInventory)
        {   
            //Wrapped code to catch the error
            try
            {
                var calulatedStock = new CalulatedStock();

                // Original products are checked against their own stock row. Any other product is
                // checked through the original products it consists of, and only that second path
                // has the points gate and the promotion routing.
                if (_productDAL.GetIsOriginalProduct(requestStoreInventory.productId))
                {
                    var stock = _storeInventoryDAL
                        .GetStockForProductAndStore(requestStoreInventory.productId, requestStoreInventory.sessionPurchase.StoreId);

                    // FreeStock false means the quantity is not enforced at all. When it is true,
                    // the stored quantity must cover the request: 5 in stock passes a request of 5
                    // and fails a request of 6.
                    var validatStock = !stock.FreeStock || stock.Quantity >= requestStoreInventory.quantity;
                    // Built before the check so it can quote the stock quantity, but it is only
                    // used in the failing branch.
                    string messageStock = "Actualmente no contamos con Stock suficiente del producto, la cantida máxima permitida es de: " + stock.Quantity + " unidad(es)";

                    if (validatStock)
                    {
                        var additionalScorePromotion = _promotionDAL.GetAdditionalScorePromotion();
                        // The user's purchase types are filtered to the one on the session. If
                        // none matches, FirstOrDefault yields null, the SubTypePurchaseId access
                        // below throws, and the outer catch returns the retry message.
                        var typePurchase = _typePurchaseDAL.GetTypePurchases(requestStoreInventory.sessionPurchase.UserId)
                            .Where(x => x.TypePurchaseId == requestStoreInventory.sessionPurchase.TypePurchaseId).FirstOrDefault();

                        var lineProduct = _productDAL.GetLineProduct(requestStoreInventory.productId);
                        
                        calulatedStock = GetCalulatedStock(
                            lineProduct,
                            requestStoreInventory,
                            typePurchase,
                            additionalScorePromotion,
                            typePurchase.SubTypePurchaseId);
                    }
                    else
                    {
                        calulatedStock = new()
                        {
                            message = messageStock,
                            isSuccess = false
                        };
                    }
                }
                else
                {
                    var productsPermitted = _productDAL.GetProductsPromotionPuntaSal();
                    var userPoints = _productDAL.GetPointsPurchaseByCommissionPeriod(requestStoreInventory.sessionPurchase.UserId);

                    // Products on this list are refused when the user's points for the commission
                    // period are below 150, before any stock is read: 149 points refuses, 150 goes
                    // on.
                    if (productsPermitted.Any(x => x == requestStoreInventory.productId) && userPoints < 150)
                    {
                        calulatedStock = new()
                        {
                            message = "Lo sentimos, no cumple con los requisitos para adquirir este producto.",
                            isSuccess = false
                        };

                        return calulatedStock;
                    }


                    // Each entry pairs an original product with how many of its units one unit of
                    // this product consumes.
                    var lstProducts = _productDAL.GetOriginalProductsForStock(requestStoreInventory.productId);

                    // Starts false, so a product with no component entries skips the loop and ends
                    // with the no-stock message.
                    bool validatStock = false;

                    for (int i = 0; i < lstProducts.Count; i++)
                    {
                        var stock = _storeInventoryDAL.GetStockForProductAndStore
                            (lstProducts[i].OriginalProductId, requestStoreInventory.sessionPurchase.StoreId);

                        // Required units scale with the component count. Ordering 3 of a product
                        // that holds 2 of a component needs 6 of that component when its stock is
                        // enforced.
                        validatStock = !stock.FreeStock || stock.Quantity >= requestStoreInventory.quantity * lstProducts[i].Quantity;

                        // The first component that falls short ends the loop, so validatStock then
                        // holds false for the whole product.
                        if (!validatStock)
                            break;
                    }

                    if (validatStock)
                    {
                        var discountTypePurchase = _typePurchaseDAL.GetTypePurchases(requestStoreInventory.sessionPurchase.UserId)
                            .Where(x => x.TypePurchaseId == requestStoreInventory.sessionPurchase.TypePurchaseId)
                            .FirstOrDefault();

                        var productsIncludePromotion45 = _promotionDAL.GetProductsIncludePromotion45();

                        // Promotion-listed products leave the normal discount path here.
                        // PromotionEvaluation prices them with no purchase-type discount.
                        if (productsIncludePromotion45.Contains(requestStoreInventory.productId))
                        {
                            // Sub type 1 is refused outright with its own message; every other sub
                            // type goes on to the promotion rules.
                            if (discountTypePurchase.SubTypePurchaseId != 1)
                            {
                                return PromotionEvaluation(requestStoreInventory, productsIncludePromotion45);
                            }
                            else
                            {
                                calulatedStock = new()
                                {
                                    message = "Lo sentimos, esta promoción no está disponible para las compras de tipo Afiliación.",
                                    isSuccess = false
                                };

                                return calulatedStock;
                            }
                        }

                        var lineProduct = _productDAL.GetLineProduct(requestStoreInventory.productId);
                        var additionalScorePromotion = _promotionDAL.GetAdditionalScorePromotion();

                        calulatedStock = GetCalulatedStock(
                            lineProduct,
                            requestStoreInventory,
                            discountTypePurchase,
                            additionalScorePromotion,
                            discountTypePurchase.SubTypePurchaseId);
                    }
                    else
                    {
                        calulatedStock = new()
                        {
                            message = "Lo sentimos, actualmente no contamos con Stock suficiente del producto.",
                            isSuccess = false
                        };
                    }
                }

                return calulatedStock;
            }
            catch (System.Exception)
            {
                // Any exception from above, including one thrown inside PromotionEvaluation or
                // CalculatedSessionPurchase, ends here as a generic failure with no
                // sessionPurchase attached.
                return new CalulatedStock()
                {
                    message = "Intentelo nuevamente por favor",
                    isSuccess = false
                };
            }
        }

        /// <summary>
        /// Picks the discount fraction and builds the priced session. A product line of "No
        /// Discount" gives 0, sub type 3 takes the client's discount from the package data, and
        /// anything else takes the matching purchase type's Discount.
        /// </summary>
        private CalulatedStock GetCalulatedStock(
            string lineProduct,
            RequestAddProductCart request,
            TypePurchases discountTypePurchase,
            AdditionalScorePromotion additionalPercentage,
            int subTypePurchaseId)
        {
            //Temporal variable for data
            var calulatedStock = new CalulatedStock();
            // Only this first object reaches the catch, so on failure the caller gets isSuccess
            // false with the message below and no session.
            calulatedStock.isSuccess = true;

            try
            {
                // The line check comes before the sub type, so a No Discount product is priced at
                // full price even for sub type 3.
                if (lineProduct == "No Discount")
                {
                    calulatedStock = new()
                    {
                        sessionPurchase = CalculatedSessionPurchase(request),
                        isSuccess = true,
                    };
                }
                else if (subTypePurchaseId == 3)
                {
                    // The discount acts as a fraction of the price: 0.2 on a price of 100 gives a
                    // net unit price of 80 in CalculatedSessionPurchase.
                    var discount = _packageDAL.GetDiscountClient(request.sessionPurchase.UserId);

                    calulatedStock = new()
                    {
                        sessionPurchase = CalculatedSessionPurchase(request, discount),
                        isSuccess = true,
                    };
                }
                else
                {
                    calulatedStock = new()
                    {
                        sessionPurchase = CalculatedSessionPurchase(request, discountTypePurchase.Discount),
                        isSuccess = true,
                    };
                }
            }
            catch (System.Exception)
            {
                calulatedStock.isSuccess = false;
                calulatedStock.message = "Ocurrió un problema, vuelva a intentarlo porfavor";
            }

            return calulatedStock;
        }

        //Check the promotion 4+5  
        public CalulatedStock PromotionEvaluation(RequestAddProductCart request, List<int> permittedProducts)
        {
            // Local time is used both for the date-only run window and for the evaluation cutoff,
            // which compares full times.
            var currentDate = System.DateTime.Now;
            var promotions = _promotionDAL.GetPromotionAmount45();        
            var packageClient = _packageDAL.GetPackageIdClient(request.sessionPurchase.UserId);
            var points = _promotionDAL.GetPointsUserByCurrentPeriod(request.sessionPurchase.UserId);

            var isSuccessfulPromotion = false;

            // Only the date parts are compared, so a promotion whose run window ends on a given
            // day stays active for all of that day.
            var activePromotions = promotions
                                    .Where(x => x.Active && currentDate.Date >= x.StartDatePromotionRun.Date && currentDate.Date <= x.EndDatePromotionRun.Date)
                                    .ToList();

            // A package id of 2 is refused with the YapaLimit result before any promotion is
            // examined, even when promotions are active.
            if (packageClient == 2)
            {
                return CreateCalculatedStockResult(isSuccessfulPromotion, request, TypeMessagePromotionYapa.YapaLimit);
            }

                if (activePromotions.Any())
                {
                    // En una adición las unidades del producto actual que ya están en el carrito también cuentan
                    var productsPermittedOtherThanTheCurrent = permittedProducts.Where(x => x != request.productId || request.process == "Addition").ToList();

                    // Counts the units already in the cart for listed products; a null or empty
                    // detail list counts as 0. For any process other than Addition, the current
                    // product is left out, because Edit replaces its quantity rather than adding
                    // to it.
                    var quantityOfProductForPromotion = request.sessionPurchase.purchaseDetail?.Any() ?? false
                    ? request.sessionPurchase.purchaseDetail.Where(x => productsPermittedOtherThanTheCurrent.Contains(x.ProductId)).Sum(x => x.Quantity)
                    : 0;

                for (int i = 0; i < activePromotions.Count; i++)
                {
                    var pointsPromotionAmount = _promotionDAL.GetPointsForPromotionAmount45(
                        activePromotions[i].PromotionAmountId, request.sessionPurchase.UserId);

                    // Both stored values feed the check below: the promotion points add to what
                    // earns units, and the user's recorded quantity adds to what uses them up.
                    var quantityPromotionUser = _promotionDAL.GetQuantityProductsPromotionAmountByUser(
                        activePromotions[i].PromotionAmountId, request.sessionPurchase.UserId);

                    // The current cart's points count only while the present time is before
                    // EndDatePromotionEvaluation; otherwise they count as 0.
                    var valPoits = System.DateTime.Now < activePromotions[i].EndDatePromotionEvaluation 
                        ? request.sessionPurchase.RealPoints : 0;
                    
                    // Each full block of PointsEvaluated points earns Quantity units. With 250
                    // stored points, 100 cart points, PointsEvaluated 150 and Quantity 1,
                    // floor(350/150) gives 2 units. A PointsEvaluated of 0 makes the decimal
                    // division throw DivideByZeroException.
                    var rewardPoints = (int)System.Math.Floor(
                        ((decimal)pointsPromotionAmount + (decimal)valPoits) / (decimal)activePromotions[i].PointsEvaluated)
                        * activePromotions[i].Quantity;


                    // Cart units, requested units and recorded units must fit together in the
                    // allowance. With the example above, 1 in the cart plus 1 requested plus 0
                    // recorded is 2 and passes, while a third unit fails. The first promotion that
                    // fits ends the search.
                    if (quantityOfProductForPromotion + request.quantity + quantityPromotionUser <= rewardPoints)
                    {
                        isSuccessfulPromotion = true;
                        break;
                    }
                }

                // Reaching here means at least one promotion was active, so a failure is reported
                // as unmet rules rather than an inactive promotion.
                return CreateCalculatedStockResult(isSuccessfulPromotion, request, TypeMessagePromotionYapa.PromotionRules);
            }

            return CreateCalculatedStockResult(isSuccessfulPromotion, request, TypeMessagePromotionYapa.PromotionNotActive); 
        }

        /// <summary>
        /// Turns the outcome into a message and prices the line with discount 0 only on success.
        /// Failures carry no sessionPurchase and leave the request's cart as it was.
        /// </summary>
        private CalulatedStock CreateCalculatedStockResult(bool isPromotionSuccessful, RequestAddProductCart request,
            TypeMessagePromotionYapa typeMessagePromotion)
        {
            // YapaLimit falls through the nested conditions to the last message, as does any enum
            // value other than PromotionRules and PromotionNotActive.
            var calulatedStock = new CalulatedStock()
            {
                isSuccess = isPromotionSuccessful,
                message = isPromotionSuccessful ? "Ok" : typeMessagePromotion == TypeMessagePromotionYapa.PromotionRules
                                ? "No cumple con los requisitos para agregar el producto"
                                : typeMessagePromotion == TypeMessagePromotionYapa.PromotionNotActive
                                ? "Actualmente esta promoción no se encuentra activa"
                                : "Promocion válida desde Pack Premium en adelante"
            };
            
            if(isPromotionSuccessful)
            {
                calulatedStock.sessionPurchase = CalculatedSessionPurchase(request);
                calulatedStock.isSuccess = true;
            }

            return calulatedStock;
        }

        /// <summary>
        /// Updates the request's own cart list in place and returns a new SessionPurchase whose
        /// purchaseDetail is that same list, so the totals cover the whole cart and not just this
        /// product. A null purchaseDetail makes the Any call throw.
        /// </summary>
        private SessionPurchase CalculatedSessionPurchase(RequestAddProductCart request, double discount = 0)
        {
            var productStore = _productDAL.GetProductStoreById(request.productId);

            if (request.sessionPurchase.purchaseDetail.Any(x => x.ProductId == request.productId))
            {
                // If more than one line has this product, only the first is updated, while the
                // totals below still sum all of them.
                var purchaseDetail = request.sessionPurchase
                            .purchaseDetail.Where(x => x.ProductId == request.productId).FirstOrDefault();

                // Addition prices only the added units at the current discount and adds them to
                // the line, so earlier units keep the net amount they already had.
                if (request.process == "Addition")
                {
                    purchaseDetail.Quantity += request.quantity;
                    purchaseDetail.SubtotalGrossAmount += productStore.Price * request.quantity;
                    // Net per unit is Price minus Price times the discount: at price 50 and
                    // discount 0.1, adding 3 units adds 135 to the net subtotal.
                    purchaseDetail.SubtotalNetAmount += (productStore.Price - productStore.Price * discount) * request.quantity;
                    purchaseDetail.SubtotalPoints += productStore.RealPoints * request.quantity;
                    purchaseDetail.SubtotalPointsNetwork += productStore.NetworkPoints * request.quantity;
                    purchaseDetail.SubtotalPointsWholesale += productStore.PointsWholesale * request.quantity;
                }
                else if (request.process == "Edit")
                {
                    // Edit replaces the quantity and recomputes every subtotal at the current
                    // discount. Any other process value leaves an existing line unchanged, though
                    // the totals are still rebuilt.
                    purchaseDetail.Quantity = request.quantity;
                    purchaseDetail.SubtotalGrossAmount = productStore.Price * purchaseDetail.Quantity;
                    purchaseDetail.SubtotalNetAmount = (productStore.Price - productStore.Price * discount) * purchaseDetail.Quantity;
                    purchaseDetail.SubtotalPoints = productStore.RealPoints * purchaseDetail.Quantity;
                    purchaseDetail.SubtotalPointsNetwork = productStore.NetworkPoints * purchaseDetail.Quantity;
                    purchaseDetail.SubtotalPointsWholesale = productStore.PointsWholesale * purchaseDetail.Quantity;
                }
            }
            else
            {
                // A product not yet in the cart gets a new line whatever the process value is.
                var purchaseDetail = new SessionPurchaseDetail()
                {
                    ProductId = productStore.ProductId,
                    ImageName = productStore.ImageName,
                    ProductName = productStore.ProductName,
                    Quantity = request.quantity,
                    SubtotalGrossAmount = productStore.Price * request.quantity,
                    SubtotalNetAmount = (productStore.Price - productStore.Price * discount) * request.quantity,
                    SubtotalPoints = productStore.RealPoints * request.quantity,
                    SubtotalPointsNetwork = productStore.NetworkPoints * request.quantity,
                    SubtotalPointsWholesale = productStore.PointsWholesale * request.quantity
                };
                request.sessionPurchase.purchaseDetail.Add(purchaseDetail);
            }

            // PromotionPoints is summed from the network-point subtotals.
            return new SessionPurchase()
            {
                UserId = request.sessionPurchase.UserId,
                StoreId = request.sessionPurchase.StoreId,
                TypePurchaseId = request.sessionPurchase.TypePurchaseId,
                Quantity = request.sessionPurchase.purchaseDetail.Sum(p => p.Quantity),
                GrossAmount = request.sessionPurchase.purchaseDetail.Sum(p => p.SubtotalGrossAmount),
                NetAmount = request.sessionPurchase.purchaseDetail.Sum(p => p.SubtotalNetAmount),
                RealPoints = request.sessionPurchase.purchaseDetail.Sum(p => p.SubtotalPoints),
                PointsWholesale = request.sessionPurchase.purchaseDetail.Sum(p => p.SubtotalPointsWholesale),
                PromotionPoints = request.sessionPurchase.purchaseDetail.Sum(p => p.SubtotalPointsNetwork),
                purchaseDetail = request.sessionPurchase.purchaseDetail
            };
        }

        //Calculate Stock for store admin module
        public CalulatedStockWarehouse GetStockForWarehouse(RequestStoreInventory requestStoreInventory)
        {
            try
            {
                var calulatedStock = new CalulatedStockWarehouse();

                // Unlike the cart check, this changes no cart and sets no success flag. Callers
                // must read Message, which is Ok when stock covers the request or is not enforced,
                // and productStore is returned either way.
                var stock = _storeInventoryDAL
                    .GetStockForProductAndStore(requestStoreInventory.ProductId, requestStoreInventory.StoreId);

                var validatStock = !stock.FreeStock || stock.Quantity >= requestStoreInventory.Quantity;
                string messageStock = "Actualmente no contamos con Stock suficiente del producto, la cantida máxima permitida es de: " + stock.Quantity + " unidad(es)";

                calulatedStock = new()
                {
                    discountClient = 0,
                    productStore = _productDAL.GetProductStoreById(requestStoreInventory.ProductId),
                    Message = validatStock? "Ok" : messageStock
                };

                return calulatedStock;
            }
            catch (System.Exception)
            {
                return new()
                {
                    Message = "Intentelo nuevamente por favor",
                };
            }
        }
        
        //Integrer methods for store admin module

        public GetStoreInventoryForAdminPagination GetStoreInventoryForAdminPagination(RequestStoreInventoryForAdmin requestStoreInventory)
        {
            // The count is divided as doubles so Ceiling can round a partial last page up: 45
            // records at size 10 give 4.5, reported as 5 pages. The count and the page rows come
            // from two separate queries.
            double totalRecords = (double)_storeInventoryDAL.CountStoreInventoryForAdmin(requestStoreInventory);
            double count = totalRecords / (double)requestStoreInventory.size;

            return new GetStoreInventoryForAdminPagination()
            {
                TotalPages = (int)System.Math.Ceiling(count),
                Page = requestStoreInventory.number,
                Size = requestStoreInventory.size,
                StoreInventoryForAdmin = _storeInventoryDAL.GetStoreInventoryForAdmin(requestStoreInventory)
            };
        }
        
        public GetDetailStoreInventoryForAdminPagination GetDetailStoreInventoryForAdminPagination(RequestDetailStoreInventoryForAdmin requestDetailStoreInventory)
        {
            // Same page arithmetic as the summary listing, applied to the detail count and detail
            // rows.
            double totalRecords = (double)_storeInventoryDAL.CountDetailStoreInventoryForAdmin(requestDetailStoreInventory);
            double count = totalRecords / (double)requestDetailStoreInventory.size;

            return new GetDetailStoreInventoryForAdminPagination()
            {
                TotalPages = (int)System.Math.Ceiling(count),
                Page = requestDetailStoreInventory.number,
                Size = requestDetailStoreInventory.size,
                DetailStoreInventoryForAdmin = _storeInventoryDAL.GetDetailStoreInventoryForAdmin(requestDetailStoreInventory),
            };
        }

        public GetDetailStoreInventoryForAdminPagination GetDetailStoreInventoryByStoreId(RequestDetailStoreInventoryForAdmin requestDetailStoreInventory)
        {
            // Same page arithmetic again, with the count and rows taken from the by-store queries.
            double totalRecords = (double)_storeInventoryDAL.CountDetailStoreInventoryByStoreId(requestDetailStoreInventory);
            double count = totalRecords / (double)requestDetailStoreInventory.size;

            return new GetDetailStoreInventoryForAdminPagination()
            {
                TotalPages = (int)System.Math.Ceiling(count),
                Page = requestDetailStoreInventory.number,
                Size = requestDetailStoreInventory.size,
                DetailStoreInventoryForAdmin = _storeInventoryDAL.GetDetailStoreInventoryByStoreId(requestDetailStoreInventory),
            };
        }

        public int UpdateStockForAdmin(RequestUpdateStockForAdmin requestUpdateStockForAdmin)
        {
            try
            {
                // The request is logged before the update, so the log also records attempts that
                // then fail. If the log insert throws, the update is never run.
                _applicationLogDAL.InsertApplicationLog(new()
                {
                    CreationTime = System.DateTime.Now,
                    Message = "StoreInventoryManager - UpdateStockForAdmin - WholesaleId: "
                    + requestUpdateStockForAdmin.storeInventoryId
                    + " Decrease:" + requestUpdateStockForAdmin.decrease + " Increase:"
                    + requestUpdateStockForAdmin.increase,
                    TypeLog = (short) LogTypesEnum.Information
                });

                return _storeInventoryDAL.UpdateStockForAdmin(requestUpdateStockForAdmin);
            }
            catch (System.Exception)
            {
                // Any exception in logging or updating comes back as 0 instead of propagating.
                return 0;
            }

        }

        public string GenerateStoreInventoryReport(RequestDetailStoreInventoryForReport inventoryForReport)
        {
            var lstInventory = _storeInventoryDAL.GetDetailStoreInventoryForReport(inventoryForReport);

            // The name has one-second resolution, so two reports made in the same second share a
            // name, and FileMode.Create below replaces the earlier file.
            string NameFile = System.DateTime.Now.ToString("ddMMyyyy_HHmmss") + ".xlsx";
            // The ReportStoreInventory folder must already exist under the process's current
            // directory, because FileStream does not create folders. Only the bare file name is
            // returned to the caller.
            string filePath = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "StaticFiles/ReportStoreInventory") + "/" + NameFile;

            IWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Stock");
            IRow headerRow = sheet.CreateRow(0);
            // Columns follow the order in which GetProperties returns the report type's public
            // properties, and headers and widths are looked up by that same index.
            PropertyInfo[] properties = typeof(DetailStoreInventoryReport).GetProperties();

            ICellStyle headerStyle = workbook.CreateCellStyle();
            IFont headerFont = workbook.CreateFont();
            headerFont.IsBold = true;
            headerFont.Color = IndexedColors.White.Index;
            headerStyle.SetFont(headerFont);
            // The grey fill only shows because a solid fill pattern is set next.
            headerStyle.FillForegroundColor = IndexedColors.Grey40Percent.Index;
            headerStyle.FillPattern = FillPattern.SolidForeground;

            //Create Header sheet
            for (int i = 0; i < properties.Length; i++)
            {
                ICell headerCell = headerRow.CreateCell(i);
                // GetDisplayName and SetWidthColumn know only columns 0 and 1, so a report type
                // with a third property makes the dictionary lookup throw KeyNotFoundException.
                headerCell.SetCellValue(GetDisplayName(i));
                headerCell.CellStyle = headerStyle;

                // Column width is counted in 1/256 of a character, hence the multiply: 60
                // characters becomes 15360.
                sheet.SetColumnWidth(i, SetWidthColumn(i) * 256);
            }

            //Create rows sheet            
            for (int i = 0; i < lstInventory.Count; i++)
            {
                // Data rows start at 1 because row 0 holds the headers.
                IRow row = sheet.CreateRow(i + 1);
                for (int j = 0; j < properties.Length; j++)
                {
                    ICell cell = row.CreateCell(j);
                    object cellValue = properties[j].GetValue(lstInventory[i]);
                    // int and double values become numeric cells. Anything else, including decimal
                    // or long, is written as text, and null as an empty string.
                    if (cellValue is int intValue)
                    {
                        cell.SetCellValue(intValue);
                    }
                    else if (cellValue is double dblValue)
                    {
                        cell.SetCellValue(dblValue);
                    }
                    else
                    {
                        cell.SetCellValue(cellValue?.ToString() ?? string.Empty);
                    }
                }
            }

            using FileStream fileStream = new(filePath, FileMode.Create, FileAccess.Write);

            // The whole workbook is written in one pass, and the using declaration closes the
            // stream when the method returns.
            workbook.Write(fileStream);

            return NameFile;
        }

        private int SetWidthColumn(int i)
        {
            // Widths in characters, keyed by column index.
            Dictionary<int, int> arrayWidthColumn = new()
            {
                { 0, 60 },
                { 1, 13 },
            };

            return arrayWidthColumn[i];
        }

        /// <summary>
        /// Header text by column index, which must stay aligned with the property order of
        /// DetailStoreInventoryReport.
        /// </summary>
        private string GetDisplayName(int i)
        {
            Dictionary<int, string> headers = new()
            {
                { 0, "Producto" },
                { 1, "Cantidad" },
            };

            return headers[i];
        }

        /// <summary>
        /// Recomputes only each line's SubtotalNetAmount and the overall NetAmount, using the same
        /// three-way discount choice as GetCalulatedStock. Gross amounts, points and quantities are
        /// left as they are. The discount applies to the whole line quantity, and the object passed
        /// in is changed and returned.
        /// </summary>
        public SessionPurchase NewCalculationByTypePurchase(SessionPurchase request)
        {
            var lstSessionPurchase = request.purchaseDetail;

            // There is no try block here. If no purchase type matches, the null reaches
            // SubTypePurchaseId on the first discounted line and the exception goes to the caller,
            // while a cart of only No Discount products never touches it.
            var typePurchase = _typePurchaseDAL.GetTypePurchases(request.UserId)
                     .Where(x => x.TypePurchaseId == request.TypePurchaseId)
                     .FirstOrDefault();

            foreach (var item in lstSessionPurchase)
            {
                var productStore = _productDAL.GetProductStoreById(item.ProductId);

                if (_productDAL.GetLineProduct(item.ProductId) == "No Discount")
                {
                    // Multiplying by 0 leaves the full price: price 40 and quantity 2 give 80.
                    item.SubtotalNetAmount = (productStore.Price - productStore.Price * 0) * item.Quantity;
                }
                else if (typePurchase.SubTypePurchaseId == 3)
                {
                    // The client discount is fetched again for every such line, though it depends
                    // only on the user.
                    var discount = _packageDAL.GetDiscountClient(request.UserId);

                    item.SubtotalNetAmount = (productStore.Price - productStore.Price * discount) * item.Quantity;
                }
                else
                {
                    item.SubtotalNetAmount = (productStore.Price - productStore.Price * typePurchase.Discount) * item.Quantity;
                }
            }

            // A Sum over an empty detail list gives 0, while a null list already throws in the
            // loop above.
            request.NetAmount = request.purchaseDetail.Sum(p => p.SubtotalNetAmount);

            return request;
        }
    }
}
