/*
 * Handles the purchase workflow: checking and saving new purchases, recording payment deposits,
 * validating purchases with network bonuses, paging queries and Excel report export. SavePurchase
 * runs its checks in a fixed order (amounts, purchase-type minimums, pending affiliation,
 * commission balance, stock, promotion cap) and writes the header, then the details, then an
 * exchange movement only after every check has passed. SavePaymentDeposit stores the first deposit
 * for a purchase and then adds its points to the buyer and the buyer's network through
 * UpdateNetworkPoints. UpdatePurchase and ValidatePurchaseFromViewAdministrator pay patron and
 * retirement bonuses up the network from fixed per-level percentage tables, but only when a
 * purchase first moves into "Validada". The paged queries all share one TotalPages rule, and the
 * two report methods write an .xlsx file under StaticFiles and return only its file name.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using Newtonsoft.Json;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

using Welmetro.Entities;
using Welmetro.Data.Interfaces;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{ 
    /// <summary>
    /// Keeps no state of its own beyond the injected data-access objects, so every read and write
    /// goes through them and one instance can serve several calls in turn.
    /// </summary>
    public class PurchasesManager
    {
        #region Properties
        /// <summary>
        /// Data-access dependencies, each assigned once in the constructor and never replaced
        /// afterwards.
        /// </summary>
        private readonly IPurchaseDAL _purchaseDAL;
        private readonly IStoreInventoryDAL _storeInventoryDAL;
        private readonly IUserNetworkDAL _userNetworkDAL;
        private readonly IProductDAL _productDAL;
        private readonly IUserCommissionDAL _userCommissionDAL;
        private readonly IMovementOfCommitteesDAL _movementOfCommitteesDAL;
        private readonly IApplicationLogDAL _applicationLogDAL;
        private readonly IPromotionDAL _promotionDAL;
        private readonly ITypePurchaseDAL _typePurchaseDAL;
        private readonly IUserDAL _userDAL;
        #endregion

        #region Constructor
        /// <summary>
        /// Stores each dependency exactly as passed; nothing is checked here, so a missing one only
        /// shows up when a method first uses it.
        /// </summary>
        public PurchasesManager(
            IPurchaseDAL purchaseDAL, 
            IStoreInventoryDAL storeInventoryDAL, 
            IUserNetworkDAL userNetworkDAL,
            IProductDAL productDAL,
            IUserCommissionDAL userCommissionDAL,
            IMovementOfCommitteesDAL movementOfCommitteesDAL,
            IApplicationLogDAL applicationLogDAL,
            IPromotionDAL promotionDAL, 
            ITypePurchaseDAL typePurchaseDAL,
            IUserDAL userDAL)
        {
            _purchaseDAL = purchaseDAL;
            _storeInventoryDAL = storeInventoryDAL;
            _userNetworkDAL = userNetworkDAL;
            _productDAL = productDAL;
            _userCommissionDAL = userCommissionDAL;
            _movementOfCommitteesDAL = movementOfCommitteesDAL;
            _applicationLogDAL = applicationLogDAL;
            _promotionDAL = promotionDAL;
            _typePurchaseDAL = typePurchaseDAL;
            _userDAL = userDAL;
        }
        #endregion

        #region public methods

        /// <summary>
        /// Returns Status false with a message at the first failed check and writes nothing in that
        /// case; Status true comes back only after the header, every detail line and, for "Canje",
        /// the commission movement have been saved.
        /// </summary>
        public ResponseSavePurchase SavePurchase(RequestPurchases purchases)
        {
            try
            {
                // One timestamp is shared by the header and its detail rows, so their creation and
                // modification times match exactly.
                DateTime currentDate = DateTime.Now;
                var purchaseDetails = purchases.purchaseDetail;
                var hasStock = false;
                var messageStock = "";
                var typePurchaseAffiliation = _typePurchaseDAL.GetTypePurchaseAfiliation();
                // A net amount of zero on the purchase, or on any single detail line, rejects the
                // whole request before any other lookup is made.
                if (purchases.NetAmount == 0 || purchases.purchaseDetail.Any(x => x.SubtotalNetAmount == 0))
                {
                    return new ResponseSavePurchase
                    {
                        Message = "Ocurrio un problema al generar la compra, porfavor actualice la página e intentelo nuevamente",
                        Status = false
                    };
                }
                // Picks the purchase type offered to this user whose id matches the request; if
                // none matches, typePurchase is null, the next line throws, and the catch block
                // returns the exception message as a failed response.
                TypePurchases typePurchase = _typePurchaseDAL.GetTypePurchases(purchases.UserId).Where(x => x.TypePurchaseId == purchases.TypePurchaseId).FirstOrDefault();
                // Minimum points rule: with PointsToPurchase 100 and RealPoints 80 the purchase is
                // refused and the message quotes the 100.
                if (purchases.RealPoints < typePurchase.PointsToPurchase)
                {
                    return new ResponseSavePurchase
                    {
                        Message = "Esta compra necesita un minimo de " + typePurchase.PointsToPurchase.ToString() + " puntos",
                        Status = false
                    };
                }
                // Minimum amount rule, checked against NetAmount rather than GrossAmount.
                if (purchases.NetAmount < typePurchase.PriceToPurchase)
                {
                    return new ResponseSavePurchase
                    {
                        Message = "Esta compra necesita un monto minimo de S/." + typePurchase.PriceToPurchase.ToString(),
                        Status = false
                    };
                }

                var accountStatus = _userDAL.GetAccountStatus(purchases.UserId);
                var countPurchasesPending = _purchaseDAL.CountPurchasesPendingForUser(purchases.UserId);
                // Blocks only when the account status is exactly "Pending" and the user already
                // has at least one pending purchase; any other status, or no pending purchases,
                // lets the request continue.
                if (!string.IsNullOrEmpty(accountStatus) && accountStatus == "Pending" && countPurchasesPending > 0)
                {
                    return new ResponseSavePurchase
                    {
                        Message = "Actualmente tiene una compra pendiente de Afiliación, porfavor elimine o realice el pago de su compra para poder continuar",
                        Status = false
                    };
                }
                // A "Canje" payment is drawn from the commission still to be collected, so with 50
                // available a NetAmount of 60 is refused.
                if (purchases.TypePayment == "Canje" && _userCommissionDAL.GetCommissionToBeCollected(purchases.UserId) < purchases.NetAmount)
                {
                    return new ResponseSavePurchase
                    {
                        Message = "El monto de la compra excede su comisión por cobrar",
                        Status = false
                    };
                }

                // Walks the detail lines in order and stops at the first shortage; hasStock is set
                // to true when a shortage is found, and messageStock holds the text for that one
                // line.
                int purchaseDetailsCount = purchaseDetails.Count;
                for (int i = 0; i < purchaseDetailsCount; i++)
                {
                    // Original products are checked directly against this store's inventory row.
                    if (_productDAL.GetIsOriginalProduct(purchaseDetails[i].ProductId))
                    {
                        var storeInventory = _storeInventoryDAL.GetStockForProductAndStore(purchaseDetails[i].ProductId, purchases.StoreId);
                        // When FreeStock is false the line is skipped, so no quantity limit
                        // applies to that product.
                        if (!storeInventory.FreeStock)
                        {
                            continue;
                        }
                        // With 3 units in stock and 5 requested, the shortage is reported and the
                        // message gives 3 as the largest allowed quantity.
                        if (storeInventory.Quantity < purchaseDetails[i].Quantity)
                        {
                            hasStock = true;
                            messageStock = "Actualmente no contamos con Stock suficiente del producto " + purchaseDetails[i].ProductName + ", la cantida máxima permitida es de: " + storeInventory.Quantity + " unidad(es)";
                            break;
                        }
                    }
                    else
                    {
                        // Any other product is made up of original products, and each component
                        // row carries how many units one unit of this product uses.
                        var originalProductsForStock = _productDAL.GetOriginalProductsForStock(purchaseDetails[i].ProductId);
                        // Starts false, so a product with no component rows is reported as out of
                        // stock, because the loop below never runs.
                        bool hasStockForProduct = false;

                        for (int j = 0; j < originalProductsForStock.Count; j++)
                        {
                            var storeInventory = _storeInventoryDAL.GetStockForProductAndStore(originalProductsForStock[j].OriginalProductId, purchases.StoreId);
                            // A component with FreeStock false always passes; otherwise it needs
                            // ordered quantity times component quantity, e.g. 2 units using 3 each
                            // need 6 in stock.
                            hasStockForProduct = !storeInventory.FreeStock ? true : storeInventory.Quantity < purchaseDetails[i].Quantity * originalProductsForStock[j].Quantity ? false : true;
                            // The first component that falls short ends the check for the whole
                            // product.
                            if (!hasStockForProduct) { break; }
                        }

                        if (!hasStockForProduct)
                        {
                            hasStock = true;
                            messageStock = "Lo sentimos, actualmente no contamos con Stock suficiente en uno de los productos.";
                            break;
                        }
                    }

                }
                // Any shortage found above ends the request here, before any promotion lookup or
                // write takes place.
                if (hasStock)
                {
                    return new ResponseSavePurchase
                    {
                        Message = messageStock,
                        Status = false
                    };
                }
                // Ids of products that count toward the quantity cap enforced by
                // PromotionEvaluation.
                List<int> productsIncludePromotion45 = _promotionDAL.GetProductsIncludePromotion45();
                
                // Rejects only when the request holds at least one of these products and
                // PromotionEvaluation returns false; a request with none of them never evaluates
                // the promotion at all.
                var containsPromotionConditions = productsIncludePromotion45.Any(x => purchases.purchaseDetail.Select(s => s.ProductId).Contains(x)) 
                                                  && !PromotionEvaluation(purchases, productsIncludePromotion45);

                if (containsPromotionConditions)
                {
                    return new ResponseSavePurchase
                    {
                        Message = "Ha excedido la cantidad máxima de productos Yapa",
                        Status = false
                    };
                }

                // The header is saved first because its returned id is what ties each detail row
                // and the commission movement to this purchase.
                var tPurchases = TranslatePurchase(purchases, currentDate);
                int purchaseId = _purchaseDAL.SavePurchase(tPurchases);
                var purchaseDetail = TranslateDetailPurchase(purchases, purchaseId, currentDate);

                foreach (var detail in purchaseDetail)
                {
                    _purchaseDAL.SavePurchaseDetail(detail);
                }

                // tPurchases.TypePayment is copied unchanged from the request, so this matches the
                // balance check made earlier.
                if (tPurchases.TypePayment == "Canje")
                {
                    // Records an outgoing movement for the full NetAmount, taking the exchanged
                    // amount out of the commission balance checked above.
                    SaveMovementOfCommitteesForUser saveMovementOfCommitteesForUser = TranslateMovementOfCommitteesUser(purchases, purchaseId);
                    _movementOfCommitteesDAL.SaveMovementOfCommittees(saveMovementOfCommitteesForUser);
                }

                return new ResponseSavePurchase
                {
                    Message = "Successful purchase",
                    Status = true
                };
            }
            catch (Exception e)
            {
                // Any exception raised from the lookups or the writes becomes a failed response
                // carrying its message, so callers never see it thrown.
                return new ResponseSavePurchase
                {
                    Message = e.Message,
                    Status = false
                };
            }
        }

        /// <summary>
        /// Returns true when no promotion is active right now; otherwise true only if at least one
        /// active promotion can still cover the requested quantity.
        /// </summary>
        public bool PromotionEvaluation(RequestPurchases request, List<int> permittedProducts)
        {
            var purchaseDetail = new CalulatedStock();

            DateTime currentDate = DateTime.Now;
            // A promotion is active when it is flagged Active and now lies within its window,
            // where the start is included and the end is excluded.
            List<PromotionAmount45> promotionAmount45List = _promotionDAL.GetPromotionAmount45()
                .Where(x => x.Active && currentDate >= x.StartDatePromotionRun && currentDate < x.EndDatePromotionRun).ToList();

            if (promotionAmount45List.Any())
            {
                // Adds up the units of the counted products in this request; all such products
                // share one cap.
                int totalQuantityRequest = request.purchaseDetail.Where(x => permittedProducts.Contains(x.ProductId)).Sum(x => x.Quantity);
                bool isEnoughAvailability = false;
                for (int i = 0; i < promotionAmount45List.Count; i++)
                {
                    // Points the user has already earned toward this promotion, plus the units of
                    // it already taken.
                    double totalPointsForPurchasesByUser = _promotionDAL.GetPointsForPromotionAmount45(promotionAmount45List[i].PromotionAmountId, request.UserId);
                    int quantityProductsPromotionAmountByUser = _promotionDAL.GetQuantityProductsPromotionAmountByUser(promotionAmount45List[i].PromotionAmountId, request.UserId);
                    // Allowance is floor((earned + this purchase's RealPoints) / PointsEvaluated)
                    // times Quantity, worked in decimal: earned 70, request 50, PointsEvaluated 45
                    // gives floor(120/45) = 2, and with Quantity 1 that allows 2 units.
                    int totalQuantityForPoints = (int)Math.Floor(((decimal)totalPointsForPurchasesByUser + (decimal)request.RealPoints) / (decimal)promotionAmount45List[i].PointsEvaluated) * promotionAmount45List[i].Quantity;

                    // In the example above, 1 unit requested plus 1 already taken is 2, which is
                    // within the allowance of 2; the first promotion that fits ends the loop.
                    if (totalQuantityRequest + quantityProductsPromotionAmountByUser <= totalQuantityForPoints)
                    {
                        isEnoughAvailability = true;
                        break;
                    }
                }
                return isEnoughAvailability;
            }
            return true;
        }


        

        #endregion

        #region private methods

        /// <summary>
        /// Sets each line's wholesale points to quantity times the product's per-unit value and
        /// then the purchase total to their sum, changing the request in place; a product with no
        /// wholesale entry gives null from FirstOrDefault and throws.
        /// </summary>
        private void SetPointsWholesalePurchase(ref RequestPurchases purchases)
        {
            List<ProductPointsWholesale> productPointsWholesale = _productDAL.GetPointsWholesaleByProducts(purchases.purchaseDetail.Select(s => s.ProductId).ToList());
            foreach (var detail in purchases.purchaseDetail)
            {
                detail.SubtotalPointsWholesale = detail.Quantity * productPointsWholesale.Where(x => x.ProductId == detail.ProductId).FirstOrDefault().PointsWholesale;
            }
            purchases.PointsWholesale = purchases.purchaseDetail.Sum(x => x.SubtotalPointsWholesale);
        }

        /// <summary>
        /// Maps the request to the stored header: "Canje" purchases are stored as "Validada"
        /// straight away while others keep the requested status, shipping always starts as
        /// "Pendiente", and the buyer is recorded as both creator and modifier.
        /// </summary>
        private Purchases TranslatePurchase(RequestPurchases purchases, DateTime currentDate)
        {
            return new Purchases
            {
                UserId = purchases.UserId,
                GrossAmount = purchases.GrossAmount,
                NetAmount = purchases.NetAmount,
                RealPoints = purchases.RealPoints,
                PromotionPoints = purchases.PromotionPoints,
                PointsWholesale = purchases.PointsWholesale,
                Quantity = purchases.Quantity,
                StoreId = purchases.StoreId,
                StatusPurchase = purchases.TypePayment == "Canje" ? "Validada": purchases.StatusPurchase,
                ShippingStatus = "Pendiente",
                TypePurchaseId = purchases.TypePurchaseId,
                Receipt = purchases.Receipt,
                DocumentReceipt = purchases.DocumentReceipt,
                TypeDocumentReceipt = purchases.TypeDocumentReceipt,
                TypePayment = purchases.TypePayment,
                CreationTime = currentDate,
                LastModifierTime = currentDate,
                CreationUser = purchases.UserId,
                LastModifierUser = purchases.UserId
            };
        }

        /// <summary>
        /// Builds the "Salida" movement for the exchange, marked "Realizado" with audit user 1; its
        /// times come from fresh DateTime.Now calls, so they can differ slightly from the
        /// purchase's own timestamp.
        /// </summary>
        private SaveMovementOfCommitteesForUser TranslateMovementOfCommitteesUser(RequestPurchases purchases, int purchaseId) 
        {
            return new SaveMovementOfCommitteesForUser 
            {
                UserId = purchases.UserId,
                TypeOfMovement = "Salida",
                Concept = "Canje - " + DateTime.Now.ToString(),
                Receipt = "",
                FileName = "",
                Amount = purchases.NetAmount,
                Status = "Realizado",
                Observation = "",
                CreationTime = DateTime.Now,
                LastModifierTime = DateTime.Now,
                CreationUser = 1,
                LastModifierUser = 1,
                PurchaseId = purchaseId,
            };
        }

        private List<PurchaseDetail> TranslateDetailPurchase(RequestPurchases purchases, int purchaseId, DateTime currentDate)
        {
            // One stored detail per request line, copying quantity and all subtotals and linking
            // each row to the new purchase id.
            return purchases.purchaseDetail.Select(x => new PurchaseDetail
            {
                PurchaseId = purchaseId,
                Quantity = x.Quantity,
                ProductId = x.ProductId,
                SubtotalPoints = x.SubtotalPoints,
                SubtotalGrossAmount = x.SubtotalGrossAmount,
                SubtotalPointsNetwork = x.SubtotalPointsNetwork,
                SubtotalNetAmount = x.SubtotalNetAmount,
                SubtotalPointsWholesale = x.SubtotalPointsWholesale
            }).ToList();
        }
        #endregion

        #region public methods
        /// <summary>
        /// TotalPages is the ceiling of count divided by size, so 45 rows at size 10 give 4.5,
        /// rounded up to 5; size must be positive, since zero makes the division infinite.
        /// </summary>
        public GetPurchasesByUserPagination PurchasesByUserPagination(RequestPurchasesByUser requestPurchasesByUser)
        {
            var count = _purchaseDAL.CountPurchaseByUser(requestPurchasesByUser);
            double pageCount = (double)count / (double)requestPurchasesByUser.size;
            return new GetPurchasesByUserPagination()
            {
                TotalPages = (int)Math.Ceiling(pageCount),
                Page = requestPurchasesByUser.number,
                Size = requestPurchasesByUser.size,
                PurchasesByUsers = _purchaseDAL.GetPurchasesByUserId(requestPurchasesByUser)
            };
        }

        /// <summary>
        /// Same page-count rule; the data call receives the page number and size as separate
        /// arguments.
        /// </summary>
        public GetDetailPurchaseByPurchasePagination DetailPurchasesByPurchasePagination(RequestDetailPurchasesByPurchase request)
        {
            var count = _purchaseDAL.CountDetailPurchaseByPurchase(request.purchaseId);
            double pageCount = (double)count / (double)request.size;
            return new GetDetailPurchaseByPurchasePagination()
            {
                TotalPages = (int)Math.Ceiling(pageCount),
                Page = request.number,
                Size = request.size,
                DetailPurchaseByPurchases = _purchaseDAL.GetDetailPurchasesByPurchaseId(request.number, request.size, request.purchaseId)
            };
        }

        /// <summary>
        /// Passes the request straight to the data layer; this method adds no checks of its own.
        /// </summary>
        public void DeletePurchase(RequestDeletePurchase requestDeletePurchase)
        {
            _purchaseDAL.DeletePurchase(requestDeletePurchase);
        }

        /// <summary>
        /// Only the first deposit for a purchase is stored, and points are added only then, so a
        /// repeated call neither saves a second deposit nor adds the points twice.
        /// </summary>
        public void SavePaymentDeposit(RequestPaymentDeposit requestPaymentDeposit)
        {
            try
            {
                PaymentDepositByPurchaseId tPaymentDeposit = TranslatePaymentDeposit(requestPaymentDeposit);
                if (_purchaseDAL.CountExistPaymentDeposit(requestPaymentDeposit.PurchaseId) == 0)
                {
                    _purchaseDAL.SavePaymentDeposit(tPaymentDeposit);
                    // Runs after the deposit is saved, so the buyer's and the network's points
                    // grow only once a deposit exists for this purchase.
                    UpdateNetworkPoints(requestPaymentDeposit.PurchaseId);
                }
            }
            catch (Exception e)
            {
                // Logs the failure as type 2 along with the serialized request, so the failing
                // input can be seen later.
                _applicationLogDAL.InsertApplicationLog(new RequestLog
                {
                    CreationTime = DateTime.Now,
                    Message = "PurchaseManager - SavePaymentDeposit - Request: " + JsonConvert.SerializeObject(requestPaymentDeposit) + " - Error: " + e.Message,
                    TypeLog = 2
                });
                // Rethrows after logging, so the caller still gets the original exception and its
                // stack trace.
                throw;
            }
        }

        /// <summary>
        /// Copies the deposit fields and stamps the current time with audit user 1 for both
        /// creation and modification.
        /// </summary>
        public PaymentDepositByPurchaseId TranslatePaymentDeposit(RequestPaymentDeposit requestPaymentDeposit)
        {
            return new PaymentDepositByPurchaseId
            {
                PurchaseId = requestPaymentDeposit.PurchaseId,
                Bank = requestPaymentDeposit.Bank,
                OperatingNumber = requestPaymentDeposit.OperatingNumber,
                ImageUrl = requestPaymentDeposit.ImageUrl,
                PaymentDate = requestPaymentDeposit.PaymentDate,
                CreationTime = DateTime.Now,
                LastModifierTime = DateTime.Now,
                CreationUser = 1,
                LastModifierUser = 1
            };
        }

        /// <summary>
        /// Admin purchase list, paged with the same ceiling rule as the other paged queries.
        /// </summary>
        public GetPurchaseForAdminPagination GetPurchaseForAdminPagination(RequestPurchaseForAdmin requestPurchaseForAdmin)
        {
            var count = _purchaseDAL.CountPurchaseForAdmin(requestPurchaseForAdmin);
            double pageCount = (double)count / (double)requestPurchaseForAdmin.size;
            return new GetPurchaseForAdminPagination()
            {
                TotalPages = (int)Math.Ceiling(pageCount),
                Page = requestPurchaseForAdmin.number,
                Size = requestPurchaseForAdmin.size,
                PurchaseForAdmin = _purchaseDAL.GetPurchaseForAdmin(requestPurchaseForAdmin)
            };
        }

        /// <summary>
        /// Loads the purchase header, then attaches the requested page of its detail lines together
        /// with the page count for them.
        /// </summary>
        public EditPurchaseAdmin GetEditPurchaseAdmin(RequestEditPurchaseAndDetail requestEditPurchase)
        {
            EditPurchaseAdmin editPurchaseAdmin = _purchaseDAL.GetEditPurchaseForAdmin(requestEditPurchase);
            var count = _purchaseDAL.CountPurchaseDetailForAdmin(requestEditPurchase);
            double pageCount = (double)count / (double)requestEditPurchase.size;
            editPurchaseAdmin.PurchaseDetailPagination = new GetPurchaseDetailForAdminPagination()
            {
                TotalPages = (int)Math.Ceiling(pageCount),
                Page = requestEditPurchase.number,
                Size = requestEditPurchase.size,
                PurchaseDetailForAdmin = _purchaseDAL.GetPurchaseDetailForAdmin(requestEditPurchase)
            };
            return editPurchaseAdmin;
        }

        /// <summary>
        /// Same detail page as above, without loading the purchase header.
        /// </summary>
        public GetPurchaseDetailForAdminPagination GetPurchaseDetailForAdmin(RequestEditPurchaseAndDetail requestEditPurchase)
        {
            var count = _purchaseDAL.CountPurchaseDetailForAdmin(requestEditPurchase);
            double pageCount = (double)count / (double)requestEditPurchase.size;
            return new GetPurchaseDetailForAdminPagination()
            {
                TotalPages = (int)Math.Ceiling(pageCount),
                Page = requestEditPurchase.number,
                Size = requestEditPurchase.size,
                PurchaseDetailForAdmin = _purchaseDAL.GetPurchaseDetailForAdmin(requestEditPurchase)
            };
        }

        /// <summary>
        /// Pays bonuses only when the request moves a purchase into "Validada" from any other
        /// status, using the points sent in the request; returns false on any exception, and
        /// returns true once the update call completes.
        /// </summary>
        public bool UpdatePurchase(RequestUpdatePurchaseAdmin request)
        {
            try
            {
                var purchaseDetail = _purchaseDAL.GetDetailForIndividualRecalculation(request.PurchaseId);

                // Comparing with the stored status keeps a purchase that is already validated from
                // paying bonuses a second time.
                if (request.StatusPurchase == "Validada" && purchaseDetail.StatusPurchase != "Validada")
                {
                    ProcessIndividualPatronBonus(purchaseDetail, request.PromotionPoints, request.RealPoints);
                    ProcessIndividualRetirementBonus(purchaseDetail, request.PromotionPoints, request.RealPoints);
                }
                // Runs after the bonus writes, so an exception thrown by a bonus step skips this
                // update and the method returns false.
                _purchaseDAL.UpdatePurchase(request);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Packs the buyer id and the points into the shape ProcessPatronBonus expects, together
        /// with a fresh copy of the patron table.
        /// </summary>
        private void ProcessIndividualPatronBonus(DetailForIndividualRecalculation detailPurchase,double promotionPoints, double realPoints)
        {
            var dictionaryPatronBonus = GetDictionaryPatronBonus();

            PurchasesForPatronBonus purchasesForPatron = new PurchasesForPatronBonus
            {
                UserId = detailPurchase.UserId,
                PromotionPoints = promotionPoints,
                RealPoints = realPoints
            };
            ProcessPatronBonus(purchasesForPatron, detailPurchase.CommissionPeriodId, dictionaryPatronBonus);

        }

        /// <summary>
        /// Same packing as above, for the retirement bonus.
        /// </summary>
        private void ProcessIndividualRetirementBonus(DetailForIndividualRecalculation detailPurchase, double promotionPoints, double realPoints)
        {
            var dictionaryRetirementBonus = GetDictionaryRetirementBonus();

            PurchasesForRetirementBonus purchases = new PurchasesForRetirementBonus
            {
                UserId = detailPurchase.UserId,
                PromotionPoints = promotionPoints,
                RealPoints = realPoints
            };

            ProcessRetirementBonus(purchases, detailPurchase.CommissionPeriodId, dictionaryRetirementBonus);
        }

        /// <summary>
        /// Position i in the network list is the level, 0 being level 1; a member earns RealPoints
        /// times that level's percentage when both RangeId and PackageId reach the level's
        /// thresholds, e.g. RealPoints 100 at i = 0 writes 60 into PatronBonus and Level1.
        /// </summary>
        private void ProcessPatronBonus(PurchasesForPatronBonus purchasesForPatron, int commissionPeriodId, Dictionary<int, DictionaryForPatronBonus> dictionaryPatronBonus)
        {
            List<UserNetworkForPatronBonus> userNetworkForPatronBonus = _userCommissionDAL.GetUserNetworkForPatronBonus(purchasesForPatron.UserId, commissionPeriodId);
            for (int i = 0; i < userNetworkForPatronBonus.Count; i++)
            {
                 // The table only holds keys 0 to 4; for a sixth or later member, TryGetValue
                 // returns the default value instead of a level entry.
                 dictionaryPatronBonus.TryGetValue(i, out var get);
                // Members below the thresholds are skipped and nothing is written for them, so
                // only qualifying levels receive an update.
                if (userNetworkForPatronBonus[i].RangeId >= get.RangeId && userNetworkForPatronBonus[i].PackageId >= get.PackageId)
                {
                    double patronBonus = purchasesForPatron.RealPoints * get.Percentage;
                    DataForUpdatePatronBonus purchaseDetailForPatronBonus = new DataForUpdatePatronBonus
                    {
                        CommissionPeriodId = commissionPeriodId,
                        UserId = userNetworkForPatronBonus[i].UserID,
                        PatronBonus = patronBonus,
                        Level1 = i == 0 ? patronBonus : 0,
                        Level2 = i == 1 ? patronBonus : 0,
                        Level3 = i == 2 ? patronBonus : 0,
                        Level4 = i == 3 ? patronBonus : 0,
                        Level5 = i == 4 ? patronBonus : 0,
                    };
                    _userCommissionDAL.UpdatePatronBonusByPeriod(purchaseDetailForPatronBonus);
                }
            }
        }

        /// <summary>
        /// Per-level patron table: levels 1 and 2 need range 1 and package 1, level 3 needs package
        /// 2, and levels 4 and 5 need higher ranges with package 3.
        /// </summary>
        private Dictionary<int, DictionaryForPatronBonus> GetDictionaryPatronBonus()
        {
            Dictionary<int, DictionaryForPatronBonus> dictionaryPatronBonus = new Dictionary<int, DictionaryForPatronBonus>
            {
                { 0, new DictionaryForPatronBonus { Percentage = 0.6, RangeId = 1, PackageId= 1 } },
                { 1, new DictionaryForPatronBonus { Percentage = 0.3, RangeId = 1, PackageId= 1 } },
                { 2, new DictionaryForPatronBonus { Percentage = 0.3, RangeId = 1, PackageId= 2 } },
                { 3, new DictionaryForPatronBonus { Percentage = 0.2, RangeId = 2, PackageId= 3 } },
                { 4, new DictionaryForPatronBonus { Percentage = 0.1, RangeId = 3, PackageId= 3 } }
            };

            return dictionaryPatronBonus;
        }


        /// <summary>
        /// Same walk as the patron bonus, but only RangeId is checked; levels 1 to 9 each fill
        /// their own column, and Level10 is always written as 0.
        /// </summary>
        private void ProcessRetirementBonus(PurchasesForRetirementBonus purchases, int commissionPeriodId, Dictionary<int, DictionaryForRetirementBonus> dictionaryRetirement)
        {
            List<UserNetworkForRetirementBonus> userNetworkForRetirementBonus = _userCommissionDAL.GetUserNetworkForRetirementBonus(purchases.UserId, commissionPeriodId);
            for (int i = 0; i < userNetworkForRetirementBonus.Count; i++)
            {
                // Keys run from 0 to 8, so a tenth or later member gets the default value here.
                dictionaryRetirement.TryGetValue(i, out var get);
                if (userNetworkForRetirementBonus[i].RangeId >= get.RangeId)
                {
                    double retirementBonus = purchases.RealPoints * get.Percentage;
                    DataForUpdateRetirementBonus purchaseDetailForRetirementBonus = new DataForUpdateRetirementBonus
                    {
                        CommissionPeriodId = commissionPeriodId,
                        UserId = userNetworkForRetirementBonus[i].UserID,
                        RetirementBonus = retirementBonus,
                        Level1 = i == 0 ? retirementBonus : 0,
                        Level2 = i == 1 ? retirementBonus : 0,
                        Level3 = i == 2 ? retirementBonus : 0,
                        Level4 = i == 3 ? retirementBonus : 0,
                        Level5 = i == 4 ? retirementBonus : 0,
                        Level6 = i == 5 ? retirementBonus : 0,
                        Level7 = i == 6 ? retirementBonus : 0,
                        Level8 = i == 7 ? retirementBonus : 0,
                        Level9 = i == 8 ? retirementBonus : 0,
                        Level10 = 0,
                    };
                    _userCommissionDAL.UpdateRetirementBonusByPeriod(purchaseDetailForRetirementBonus);
                }
            }
        }

        /// <summary>
        /// Per-level retirement table: the required range climbs from 1 to 8, and the percentage
        /// falls to 0.05 from level 6 on.
        /// </summary>
        private Dictionary<int, DictionaryForRetirementBonus> GetDictionaryRetirementBonus()
        {
            Dictionary<int, DictionaryForRetirementBonus> dictionaryRetirement = new Dictionary<int, DictionaryForRetirementBonus>
            {
                { 0, new DictionaryForRetirementBonus { Percentage = 0.1, RangeId = 1 } },
                { 1, new DictionaryForRetirementBonus { Percentage = 0.2, RangeId = 1 } },
                { 2, new DictionaryForRetirementBonus { Percentage = 0.3, RangeId = 2 } },
                { 3, new DictionaryForRetirementBonus { Percentage = 0.3, RangeId = 3 } },
                { 4, new DictionaryForRetirementBonus { Percentage = 0.2, RangeId = 4 } },
                { 5, new DictionaryForRetirementBonus { Percentage = 0.05, RangeId = 5 } },
                { 6, new DictionaryForRetirementBonus { Percentage = 0.05, RangeId = 6 } },
                { 7, new DictionaryForRetirementBonus { Percentage = 0.05, RangeId = 7 } },
                { 8, new DictionaryForRetirementBonus { Percentage = 0.05, RangeId = 8 } }
            };

            return dictionaryRetirement;
        }

        /// <summary>
        /// The buyer gets both real and promotion points, while each user id returned for the
        /// buyer's network gets only the promotion points.
        /// </summary>
        public void UpdateNetworkPoints(int purchaseId)
        {
            DataForRecalculationPoints dataForRecalculationPoints = _purchaseDAL.GetDataForRecalculationPoints(purchaseId);
            List<int> userNetwork = _userNetworkDAL.GetUserNetworkForRecalculationPoints(dataForRecalculationPoints.UserId);

            _userNetworkDAL.UpdateUserNetworkPointsByUser(dataForRecalculationPoints.UserId, dataForRecalculationPoints.RealPoints, dataForRecalculationPoints.PromotionPoints);
            foreach (var item in userNetwork)
            {
                _userNetworkDAL.UpdateUserNetworkPointsByNetwork(item, dataForRecalculationPoints.PromotionPoints);
            }
        }

        /// <summary>
        /// Builds the purchase report in memory, writes it to disk and returns just the file name;
        /// names have one-second resolution, and FileMode.Create overwrites a report made in the
        /// same second.
        /// </summary>
        public string GetPurchaseForReport(RequestPurchaseForReport requestPurchaseForReport)
        {
            List<PurchasesForAdmin> purchasesForAdmins = _purchaseDAL.GetPurchaseForReport(requestPurchaseForReport);

            string fileName = DateTime.Now.ToString("ddMMyyyy_HHmmss") + ".xlsx";
            // The path is built from the process's current directory, and the ReportPurchases
            // folder must already exist for the write to succeed.
            string filePath = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/ReportPurchases") + "/" + fileName;

            IWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Compras");

            IRow headerRow = sheet.CreateRow(0);
            PropertyInfo[] properties = typeof(PurchasesForAdmin).GetProperties();
            // Drops the last three properties of PurchasesForAdmin; the header and width tables
            // cover indexes 0 to 15, so exactly 16 columns must remain.
            int propertiesCount = properties.Length - 3;

            ICellStyle headerStyle = workbook.CreateCellStyle();
            IFont headerFont = workbook.CreateFont();
            headerFont.IsBold = true;
            headerFont.Color = IndexedColors.White.Index;
            headerStyle.SetFont(headerFont);
            headerStyle.FillForegroundColor = IndexedColors.Grey40Percent.Index;
            // One shared bold white-on-grey header style is created for the workbook and reused on
            // every header cell.
            headerStyle.FillPattern = FillPattern.SolidForeground;

            for (int i = 0; i < propertiesCount; i++)
            {
                ICell cell = headerRow.CreateCell(i); // Crear una celda con estilo
                cell.SetCellValue(GetDisplayNamePurchases(i));
                cell.CellStyle = headerStyle;
                // Column width is given in 1/256ths of a character, so 10 becomes 2560.
                sheet.SetColumnWidth(i, SetWidthColumnPurchases(i) * 256);
            }

            for (int i = 0; i < purchasesForAdmins.Count; i++)
            {
                IRow row = sheet.CreateRow(i + 1);
                for (int j = 0; j < propertiesCount; j++)
                {
                    ICell cell = row.CreateCell(j);
                    // Integers and doubles become numeric cells, null becomes an empty string, and
                    // anything else, dates included, is written through ToString.
                    var value = properties[j].GetValue(purchasesForAdmins[i]);

                    if (value is int intValue)
                    {
                        cell.SetCellValue(intValue);
                    }
                    else if (value is double doubleValue)
                    {
                        cell.SetCellValue(doubleValue);
                    }
                    else
                    {
                        cell.SetCellValue(value?.ToString() ?? string.Empty);
                    }
                }
            }

            using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fileStream);
            }

            return fileName;
        }

        /// <summary>
        /// Widths are indexed by column position; any index above 15 throws KeyNotFoundException.
        /// </summary>
        private int SetWidthColumnPurchases(int i)
        {
            var dictionary = new Dictionary<int, int>
            {
                { 0, 10 }, { 1, 15 }, { 2, 15 }, { 3, 15 }, { 4, 15 }, { 5, 10 }, { 6, 35 }, { 7, 40 }, { 8, 13 }, { 9, 13 }, { 10, 13 }, { 11, 18 }, { 12, 18 }, { 13, 15 }, { 14, 18 }, { 15, 18 }
            };
            return dictionary[i];
        }

        /// <summary>
        /// Header texts by column position, in the same order as the exported properties.
        /// </summary>
        private string GetDisplayNamePurchases(int i)
        {
            var dictionary = new Dictionary<int, string>
            {
                { 0, "Id Compra" }, { 1, "Fecha Registro" }, { 2, "Hora Registro" }, { 3, "Fecha Pago" }, { 4, "Hora Pago" }, { 5, "Usuario" }, { 6, "Nombres" }, { 7, "Apellidos" }, { 8, "Monto Total" }, { 9, "Puntos Reales" }, { 10, "Puntos Rango" }, { 11, "Tipo de Compra" }, { 12, "Mayorista" }, { 13, "Tipo de Pago" }, { 14, "Estado de Compra" }, { 15, "Estado de Envio" }
            };
            return dictionary[i];
        }

        /// <summary>
        /// Same export as the purchase report, but every property of DetailPurchasesForReport is
        /// written, one column each, into the ReportDetailPurchases folder.
        /// </summary>
        public string GetDetailPurchaseForReport(RequestPurchaseForReport requestPurchaseForReport)
        {
            List<DetailPurchasesForReport> detailPurchasesForReports = _purchaseDAL.GetDetailPurchaseForReport(requestPurchaseForReport);

            string fileName = DateTime.Now.ToString("ddMMyyyy_HHmmss") + ".xlsx";
            string filePath = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/ReportDetailPurchases") + "/" + fileName;

            IWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Detalle de Compras");

            IRow headerRow = sheet.CreateRow(0);
            PropertyInfo[] properties = typeof(DetailPurchasesForReport).GetProperties();
            // All properties are used here, so the header and width tables below must cover
            // exactly this many columns, 13.
            int propertiesCount = properties.Length;

            ICellStyle headerStyle = workbook.CreateCellStyle();
            IFont headerFont = workbook.CreateFont();
            headerFont.IsBold = true;
            headerFont.Color = IndexedColors.White.Index;
            headerStyle.SetFont(headerFont);
            headerStyle.FillForegroundColor = IndexedColors.Grey40Percent.Index;
            headerStyle.FillPattern = FillPattern.SolidForeground;

            for (int i = 0; i < propertiesCount; i++)
            {
                ICell cell = headerRow.CreateCell(i); // Crear una celda con estilo
                cell.SetCellValue(GetDisplayNameDetailPurchases(i));
                cell.CellStyle = headerStyle;
                sheet.SetColumnWidth(i, SetWidthColumnDetailPurchases(i) * 256);
            }

            for (int i = 0; i < detailPurchasesForReports.Count; i++)
            {
                IRow row = sheet.CreateRow(i + 1);
                for (int j = 0; j < propertiesCount; j++)
                {
                    ICell cell = row.CreateCell(j);
                    var value = properties[j].GetValue(detailPurchasesForReports[i]);

                    if (value is int intValue)
                    {
                        cell.SetCellValue(intValue);
                    }
                    else if (value is double doubleValue)
                    {
                        cell.SetCellValue(doubleValue);
                    }
                    else if (value is DateTime dateValue)
                    {
                        // Dates are written as text in day/month/year form, not as Excel date
                        // values.
                        cell.SetCellValue(dateValue.ToString("dd/MM/yyyy HH:mm:ss"));
                    }
                    else
                    {
                        cell.SetCellValue(value?.ToString() ?? string.Empty);
                    }
                }
            }

            using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fileStream);
            }

            return fileName;
        }

        /// <summary>
        /// Widths for the 13 detail columns; an index past 12 throws KeyNotFoundException.
        /// </summary>
        private int SetWidthColumnDetailPurchases(int i)
        {
            var dictionary = new Dictionary<int, int>
            {
                { 0, 10 }, { 1, 13 }, { 2, 52 }, { 3, 18 }, { 4, 13 }, { 5, 18 }, { 6, 22 }, { 7, 18 }, { 8, 32 }, { 9, 10 }, { 10, 14 }, { 11, 14 }, { 12, 14 }
            };
            return dictionary[i];
        }

        /// <summary>
        /// Header texts for the detail columns, in the same order as the properties of
        /// DetailPurchasesForReport.
        /// </summary>
        private string GetDisplayNameDetailPurchases(int i)
        {
            var dictionary = new Dictionary<int, string>
            {
                { 0, "Id Compra" }, { 1, "Usuario" }, { 2, "Nombres" }, { 3, "Mayorista" }, { 4, "Monto Total" }, { 5, "Estado de Compra" }, { 6, "Fecha Compra" }, { 7, "Estado de Envio" }, { 8, "Producto" }, { 9, "Cantidad" }, { 10, "SubTotal Monto" }, { 11, "SubTotal Puntos" }, { 12, "Id Producto" }
            };
            return dictionary[i];
        }

        /// <summary>
        /// Sends a plain-text notice of a new deposit with the payment image attached, combining
        /// the deposit request with purchase data loaded by id.
        /// </summary>
        private void SendMailPaymentDeposit(RequestPaymentDeposit requestPaymentDeposit)
        {
            InformationPurchaseForDepositMail data = _purchaseDAL.GetInformationForDepositMail(requestPaymentDeposit.PurchaseId);

            string filePath = Directory.GetCurrentDirectory();
            string strPath = "StaticFiles/PaymentImg/" + requestPaymentDeposit.ImageUrl;
            // The attachment is read from StaticFiles/PaymentImg under the current directory; a
            // missing image throws here, before any sending is attempted.
            Attachment attachment = new Attachment(Path.Combine(filePath, strPath), "application/octet-stream");

            MailMessage objeto_mail = new MailMessage();
            objeto_mail.CC.Add(new MailAddress("purchases@shop.example"));
            objeto_mail.From = new MailAddress("admin@shop.example", "Pedido Tienda", Encoding.UTF8);
            objeto_mail.Subject = "Nuevo Deposito de " + data.Names + " Mayorista: " + data.StoreName;
            objeto_mail.SubjectEncoding = Encoding.UTF8;
            objeto_mail.Body = $"Numero de Operacion: {requestPaymentDeposit.OperatingNumber}{Environment.NewLine}" +
                $"Banco:{requestPaymentDeposit.Bank}{Environment.NewLine}" +
                $"FechaVoucher: {requestPaymentDeposit.PaymentDate}{Environment.NewLine}" +
                $"Monto: {data.NetAmount}{Environment.NewLine}" +
                $"TipoPago: {data.TypePayment}{Environment.NewLine}" +
                $"DNI Cliente: {data.Document}{Environment.NewLine}" +
                $"TipoCompra: {data.NameTypePurchase}{Environment.NewLine}" +
                $"Tipo de Comprobante: {data.TypeDocumentReceipt}{Environment.NewLine}" +
                $"Documento: {data.Receipt}{Environment.NewLine}" +
                $"Fecha Compra: {data.CreationTime}{Environment.NewLine}" +
                $"Id Compra: {requestPaymentDeposit.PurchaseId}{Environment.NewLine}"
                ;
            objeto_mail.BodyEncoding = Encoding.UTF8;
            objeto_mail.IsBodyHtml = false;
            objeto_mail.Attachments.Add(attachment);
            SmtpClient stmp = new SmtpClient("mail.shop.example", 25);
            stmp.Credentials = new NetworkCredential("admin@shop.example", "<SMTP_PASSWORD>");
            stmp.DeliveryMethod = SmtpDeliveryMethod.Network;

            try
            {
                // Only SmtpException is caught and ignored, so a failed send ends quietly while
                // other errors still reach the caller.
                stmp.Send(objeto_mail);
            }
            catch (SmtpException)
            {
            }

        }

        /// <summary>
        /// Purchases for a wholesale store, paged with the same ceiling rule.
        /// </summary>
        public GetPurchaseByWholesalePagination GetPurchasesByWholesale(RequestPurchaseByWholesale request)
        {
            var count = _purchaseDAL.CountPurchasesByWholesale(request);
            double pageCount = (double)count / (double)request.size;
            return new GetPurchaseByWholesalePagination()
            {
                TotalPages = (int)Math.Ceiling(pageCount),
                Page = request.number,
                Size = request.size,
                PurchasesByWholesale = _purchaseDAL.GetPurchasesByWholesale(request)
            };
        }

        /// <summary>
        /// Passes the request straight to the data layer to update the shipping status.
        /// </summary>
        public void ApprobeShippingStatusPurchase(RequestPurchaseId request) 
        {
            _purchaseDAL.ApprobeShippingStatusPurchase(request);
        }

        /// <summary>
        /// Returns the data layer's count directly, without changing it.
        /// </summary>
        public int GetCountPendingPurchase(RequestStatusPurchase request) 
        {
            return _purchaseDAL.GetCountPendingPurchase(request);
        }

        /// <summary>
        /// Same bonus rule as UpdatePurchase, but the points are read from the stored purchase
        /// instead of the request; the status change itself is left to the data layer, and any
        /// exception gives false.
        /// </summary>
        public bool ValidatePurchaseFromViewAdministrator(RequestPurchaseId request)
        {
            try
            {
                var purchaseDetail = _purchaseDAL.GetDetailForIndividualRecalculation(request.purchaseId);

                if (purchaseDetail.StatusPurchase != "Validada")
                {
                    ProcessIndividualPatronBonus(purchaseDetail, purchaseDetail.PromotionPoints, purchaseDetail.RealPoints);
                    ProcessIndividualRetirementBonus(purchaseDetail, purchaseDetail.PromotionPoints, purchaseDetail.RealPoints);
                }
                _purchaseDAL.ValidatePurchaseFromViewAdministrator(request.purchaseId);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }


        #endregion
    }
}
