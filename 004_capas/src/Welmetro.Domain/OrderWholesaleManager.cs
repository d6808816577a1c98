/*
 * Handles wholesale orders placed by stores. SaveOrder checks requested quantities against
 * warehouse stock, then saves the order as is. For purchase type 4 it first compares the order
 * with the store's available wholesale amount and may split it into a part paid from that amount
 * and a part left for evaluation. Each resulting request is written as a header followed by its
 * detail lines, linked by the header id. The other methods page through order lists and pass
 * delete, approve, shipping and deposit actions to the data layer, turning any exception into a
 * response with Status false and the exception message.
 */
using System.Globalization;

namespace Welmetro.Domain
{
    public class OrderWholesaleManager
    {
        /// <summary>
        /// Orders and details are written through the order data layer; stock and the store's
        /// available amount are read only inside SaveOrder.
        /// </summary>
        private readonly Data.Interfaces.IOrderWholesaleDAL _orderWholesaleDAL;
        private readonly Data.Interfaces.IStoreInventoryDAL _storeInventoryDAL;
        private readonly Data.Interfaces.IStoreDAL _storeDAL;

        public OrderWholesaleManager(Data.Interfaces.IOrderWholesaleDAL orderWholesaleDAL, Data.Interfaces.IStoreInventoryDAL storeInventoryDAL, Data.Interfaces.IStoreDAL storeDAL)
        {
            _orderWholesaleDAL = orderWholesaleDAL;
            _storeInventoryDAL = storeInventoryDAL;
            _storeDAL = storeDAL;
        }

        /// <summary>
        /// Never throws to the caller. Stock failures and any exception raised while saving both
        /// come back with Status false and a message, and success comes back with Status true.
        /// </summary>
        public Entities.ResponseOrderWholesale SaveOrder(Entities.Request.RequestOrderWholesale orderWholesale)
        {
            try
            {
                var detail = orderWholesale.orderWholesaleDetail;
                var error = false;
                var messageError = "";
                // Every line is checked before anything is saved, and the loop stops at the first
                // line asking for more than the warehouse holds. Lines whose FreeStock is not true
                // are not limited by quantity.
                for (int i = 0; i < detail.Count; i++)
                {
                    var stockForProduct = _storeInventoryDAL.GetStockForProductAndStore(detail[i].ProductId, orderWholesale.WarehouseId);

                    if (stockForProduct.FreeStock == true && detail[i].Quantity > stockForProduct.Quantity)
                    {
                        error = true;
                        // Reports only the failing product's stock: asking for 12 units with 8
                        // available reports 8.
                        messageError = $"Actualmente no contamos con Stock suficiente del producto, la cantida máxima permitida es de: {stockForProduct.Quantity} unidad(es)";
                        break;
                    }

                }
                if (error)
                {
                    return new Entities.ResponseOrderWholesale()
                    {
                        Message = messageError,
                        Status = false
                    };
                }

                // Type 4 is turned into type 1, or into types 1 and 2 by the split, so this path
                // never stores an order with type 4.
                if(orderWholesale.TypePurchaseWholesaleId == 4)
                {
                    var informationWholesale = _storeDAL.GetIndexInformationWholesale(orderWholesale.StoreId);
                    // Equal amounts do not split: with 100 available, a net of 100 is saved whole
                    // as type 1, and only a net above 100 is split.
                    if (orderWholesale.NetAmount > informationWholesale.Amount)
                    {
                        var requestsOrderWholesale = GroupRequestOrderWholesale(orderWholesale,informationWholesale);
                        foreach(Entities.Request.RequestOrderWholesale requestOrder in requestsOrderWholesale)
                        {
                            // Orders are saved one after another. If a later save throws, the
                            // catch builds the failure response, but the orders already written
                            // are not undone here.
                            SaveOrderWholesale(requestOrder);
                        }
                    }
                    else
                    {
                        // Changes the type on the caller's own request object before saving, so
                        // the caller sees 1 afterwards.
                        orderWholesale.TypePurchaseWholesaleId = 1;
                        SaveOrderWholesale(orderWholesale);
                    }
                }
                else
                {
                    SaveOrderWholesale(orderWholesale);
                }

                return new Entities.ResponseOrderWholesale()
                {
                    Message = $"Successful purchase",
                    Status = true
                };
            }
            catch (Exception exception)
            {

                return new Entities.ResponseOrderWholesale()
                {
                    Message = exception.Message,
                    Status = false
                };
            }
        }

        /// <summary>
        /// Walks the detail lines in order and spends the store's available amount greedily. Each
        /// line gets as many whole units as the remaining amount pays for. A line that fits
        /// entirely goes to the approval order unchanged. A line that fits partly is split into two
        /// lines with prorated subtotals. A line that gets no units goes to evaluation. A later,
        /// cheaper line can still take units after an earlier line got none.
        /// </summary>
        private List<Entities.Request.RequestOrderWholesale> GroupRequestOrderWholesale(Entities.Request.RequestOrderWholesale orderWholesale, Entities.InformationWholesale informationWholesale)
        {

            List<Entities.Request.RequestOrderWholesale> responseList = new List<Entities.Request.RequestOrderWholesale>();
            Entities.Request.RequestOrderWholesale responseApproval = new Entities.Request.RequestOrderWholesale();
            Entities.Request.RequestOrderWholesale responseEvaluation = new Entities.Request.RequestOrderWholesale();
            responseApproval.orderWholesaleDetail = new List<Entities.Request.RequestOrderWholesale.OrderWholesaleDetail>();
            responseEvaluation.orderWholesaleDetail = new List<Entities.Request.RequestOrderWholesale.OrderWholesaleDetail>();

            var saldoRestante = informationWholesale.Amount;
            foreach (Entities.Request.RequestOrderWholesale.OrderWholesaleDetail orderDetail in orderWholesale.orderWholesaleDetail)
            {
                // Unidades que paga el saldo que aún queda, sin pasar de las pedidas; el redondeo evita que el error de coma flotante quite una unidad
                var precioUnitario = orderDetail.SubtotalNetAmount / orderDetail.Quantity;
                var cantidad = Math.Min(orderDetail.Quantity, (int)Math.Floor(Math.Round(saldoRestante / precioUnitario, 6)));
                // Only the units taken are subtracted, so the rest carries to later lines. With
                // 100 available, line A (4 units, net 80, unit 20) gets min(4, 5) = 4 and leaves
                // 20. Line B (5 units, net 50, unit 10) then gets min(5, 2) = 2 and leaves 0, so B
                // splits into 2 units at net 20 for approval and 3 units at net 30 for evaluation.
                saldoRestante -= precioUnitario * cantidad;
                if (cantidad > 0)
                {
                    if (cantidad == orderDetail.Quantity)
                    {
                        responseApproval.orderWholesaleDetail.Add(orderDetail);
                    }
                    else
                    {
                        // Gross and net are both prorated from the line's own per-unit values, so
                        // in exact arithmetic the two new lines add back to the original
                        // subtotals.
                        Entities.Request.RequestOrderWholesale.OrderWholesaleDetail orderDetailResponseApproval = new Entities.Request.RequestOrderWholesale.OrderWholesaleDetail()
                        {
                            ProductId = orderDetail.ProductId,
                            Quantity = cantidad,
                            SubtotalGrossAmount = orderDetail.SubtotalGrossAmount / orderDetail.Quantity * cantidad,
                            SubtotalNetAmount = orderDetail.SubtotalNetAmount / orderDetail.Quantity * cantidad,
                        };
                        responseApproval.orderWholesaleDetail.Add(orderDetailResponseApproval);

                        var cantidadRestante = orderDetail.Quantity - cantidad;
                        Entities.Request.RequestOrderWholesale.OrderWholesaleDetail orderDetailResponseEvaluation = new Entities.Request.RequestOrderWholesale.OrderWholesaleDetail()
                        {
                            ProductId = orderDetail.ProductId,
                            Quantity = cantidadRestante,
                            SubtotalGrossAmount = orderDetail.SubtotalGrossAmount / orderDetail.Quantity * (cantidadRestante),
                            SubtotalNetAmount = orderDetail.SubtotalNetAmount / orderDetail.Quantity * (cantidadRestante),
                        };
                        responseEvaluation.orderWholesaleDetail.Add(orderDetailResponseEvaluation);
                    }
                }
                else
                {
                    // Zero units, whether the amount is used up or one unit costs more than what
                    // is left, sends the original line whole to evaluation.
                    responseEvaluation.orderWholesaleDetail.Add(orderDetail);
                }
            }

            // Header totals are recomputed from the lines kept, not copied from the original
            // request.
            responseApproval.GrossAmount = responseApproval.orderWholesaleDetail.Sum(s => s.SubtotalGrossAmount);
            responseApproval.NetAmount = responseApproval.orderWholesaleDetail.Sum(s => s.SubtotalNetAmount);
            responseApproval.Quantity = responseApproval.orderWholesaleDetail.Sum(s => s.Quantity);
            responseApproval.WarehouseId = orderWholesale.WarehouseId;
            responseApproval.StoreId = orderWholesale.StoreId;
            // The balance-paid part always gets type 1, status "Evaluación" and payment "Saldo
            // Disponible", whatever the request's own status and payment were.
            responseApproval.StatusPurchase = "Evaluación";
            responseApproval.TypePurchaseWholesaleId = 1;
            responseApproval.TypePayment = "Saldo Disponible";
            // Sin unidades que pague el saldo no hay pedido de saldo disponible
            if (responseApproval.orderWholesaleDetail.Any())
            {
                responseList.Add(responseApproval);
            }



            responseEvaluation.GrossAmount = responseEvaluation.orderWholesaleDetail.Sum(s => s.SubtotalGrossAmount);
            responseEvaluation.NetAmount = responseEvaluation.orderWholesaleDetail.Sum(s => s.SubtotalNetAmount);
            responseEvaluation.Quantity = responseEvaluation.orderWholesaleDetail.Sum(s => s.Quantity);
            responseEvaluation.WarehouseId = orderWholesale.WarehouseId;
            responseEvaluation.StoreId = orderWholesale.StoreId;
            responseEvaluation.StatusPurchase = orderWholesale.StatusPurchase;
            // The remainder keeps the request's status and payment but becomes type 2. Unlike the
            // approval order, it is added even when its detail list is empty.
            responseEvaluation.TypePurchaseWholesaleId = 2;
            responseEvaluation.TypePayment = orderWholesale.TypePayment;
            responseList.Add(responseEvaluation);

            return responseList;
        }

        /// <summary>
        /// The header must be saved first, because the id it returns is stamped on every detail
        /// line; each detail is then saved with the header's warehouse id.
        /// </summary>
        private void SaveOrderWholesale(Entities.Request.RequestOrderWholesale orderWholesale)
        {
            var translteOrder = TranslateOrder(orderWholesale);
            var orderWholesaleId = _orderWholesaleDAL.SaveWholesaleOrder(translteOrder);
            var translateDetailOrder = TranslateDetailOrder(orderWholesale, orderWholesaleId);
            foreach (Entities.OrderWholesaleDetail orderDetail in translateDetailOrder)
            {
                _orderWholesaleDAL.SaveWholesaleOrderDetail(orderDetail, translteOrder.WarehouseId);

            }
        }

        /// <summary>
        /// New orders start with ShippingStatus "Pendiente" and no PaymentDate, and the store id is
        /// recorded as both the creating and the modifying user.
        /// </summary>
        private Entities.OrderWholesale TranslateOrder(Entities.Request.RequestOrderWholesale orderWholesale)
        {
            return new Entities.OrderWholesale()
            {
                WarehouseId = orderWholesale.WarehouseId,
                GrossAmount = orderWholesale.GrossAmount,
                NetAmount = orderWholesale.NetAmount,
                Quantity = orderWholesale.Quantity,
                StoreId = orderWholesale.StoreId,
                StatusPurchase = orderWholesale.StatusPurchase,
                ShippingStatus = "Pendiente",
                TypePurchaseWholesaleId = orderWholesale.TypePurchaseWholesaleId,
                TypePayment = orderWholesale.TypePayment,
                PaymentDate = null,
                CreationTime = DateTime.Now,
                LastModifierTime = DateTime.Now,
                CreationUser = orderWholesale.StoreId,
                LastModifierUser = orderWholesale.StoreId
            };
        }

        private List<Entities.OrderWholesaleDetail> TranslateDetailOrder(Entities.Request.RequestOrderWholesale orderWholesale, int orderWholesaleId)
        {
            var response = orderWholesale.orderWholesaleDetail.Select(x => new Entities.OrderWholesaleDetail()
            {
                WholesaleOrderId = orderWholesaleId,
                Quantity = x.Quantity,
                ProductId = x.ProductId,
                SubtotalGrossAmount = x.SubtotalGrossAmount,
                SubtotalNetAmount = x.SubtotalNetAmount
            }).ToList();
            return response;
        }

        /// <summary>
        /// Same paging arithmetic as the other listings: 21 orders at size 10 give 3 pages. Page
        /// and size are echoed from the request.
        /// </summary>
        public Entities.GetWholesaleOrderHistoricalPagination GetWholesaleOrderHistorical(Entities.Request.RequestOrderWholesaleByStore request)
        {
            var countPage = _orderWholesaleDAL.CountWholesaleOrderHistorical(request) / (double)request.size;
            var response = new Entities.GetWholesaleOrderHistoricalPagination()
            {
                TotalPages = (int)Math.Ceiling(countPage),
                Page = request.number,
                Size = request.size,
                OrderWholesaleHistoricals = _orderWholesaleDAL.GetWholesaleOrderHistorical(request)
            };
            return response;
        }

        public Entities.GetWholesaleOrderForAdminPagination GetWholesaleOrderForAdmin(Entities.Request.RequestOrderWholesaleByAdmin request)
        {
            var countPage = _orderWholesaleDAL.GetCountWholesaleOrderForAdmin(request) / (double)request.size;
            var response = new Entities.GetWholesaleOrderForAdminPagination()
            {
                TotalPages = (int)Math.Ceiling(countPage),
                Page = request.number,
                Size = request.size,
                OrderWholesaleForAdmins = _orderWholesaleDAL.GetWholesaleOrderForAdmin(request)
            };
            return response;
        }

        public Entities.GetDetailOrderWholesalePagination GetDetailWholesaleOrder(Entities.Request.RequestOrderWholesaleDetailByOrderWholesaleId request)
        {
            var countPage = _orderWholesaleDAL.GetCountDetailWholesaleOrder(request) / (double)request.size;
            var response = new Entities.GetDetailOrderWholesalePagination()
            {
                TotalPages = (int)Math.Ceiling(countPage),
                Page = request.number,
                Size = request.size,
                OrderWholesaleDetailByWholesaleOrderIds = _orderWholesaleDAL.GetDetailWholesaleOrder(request)
            };
            return response;
        }

        /// <summary>
        /// Message stays unset on success, so only Status tells the caller that the delete went
        /// through.
        /// </summary>
        public Entities.ResponseOrderWholesale DeleteOrderWholesale(Entities.Request.RequestOrderWholesaleId request)
        {
            var response = new Entities.ResponseOrderWholesale();
            try
            {
                _orderWholesaleDAL.DeleteOrderWholesale(request);
                response.Status = true;
            }
            catch (Exception exception)
            {
                response.Message = exception.Message;
                response.Status = false;
            }
            return response;
        }

        public Entities.ResponseOrderWholesale ApproveOrderWholesale(Entities.Request.RequestOrderWholesaleId request)
        {
            var response = new Entities.ResponseOrderWholesale();
            try
            {
                _orderWholesaleDAL.ApproveOrderWholesale(request);
                response.Status = true;
            }
            catch (Exception exception)
            {
                response.Message = exception.Message;
                response.Status = false;
            }
            return response;
        }

        /// <summary>
        /// A paymentDate not in exactly the dd/MM/yyyy form makes ParseExact throw during
        /// translation, before the data layer is called, and the catch reports it as Status false.
        /// </summary>
        public Entities.ResponseOrderWholesale SavePaymentDepositWholesale(Entities.Request.RequestSavePaymentDepositWholesale request)
        {
            var response = new Entities.ResponseOrderWholesale();
            try
            {
                _orderWholesaleDAL.SavePaymentDepositWholesale(TranslateSavePaymentDepositWholesale(request));
                response.Status = true;
            }
            catch (Exception exception)
            {
                response.Message = exception.Message;
                response.Status = false;
            }
            return response;
        }

        /// <summary>
        /// Creation and modifier users are fixed at 1 instead of coming from the request, and both
        /// timestamps come from the server's local clock.
        /// </summary>
        private Entities.PaymentDepositoWholesale TranslateSavePaymentDepositWholesale(Entities.Request.RequestSavePaymentDepositWholesale request)
        {
            var response = new Entities.PaymentDepositoWholesale()
            {
                wholesaleOrderId = request.wholesaleOrderId,
                paymentDate = DateTime.ParseExact(request.paymentDate, "dd/MM/yyyy", CultureInfo.InvariantCulture),
                bank = request.bank,
                imageUrl = request.imageUrl,
                operatingNumber = request.operatingNumber,
                creationTime = DateTime.Now,
                lastModifierTime = DateTime.Now,
                creationUser = 1,
                lastModifierUser = 1
            };
            return response;
        }

        public Entities.ResponseOrderWholesale ApproveShippingStatus(Entities.Request.RequestOrderWholesaleId request)
        {
            var response = new Entities.ResponseOrderWholesale();
            try
            {
                _orderWholesaleDAL.ApproveShippingStatus(request);
                response.Status = true;
            }
            catch (Exception exception)
            {
                response.Message = exception.Message;
                response.Status = false;
            }
            return response;
        }


    }
}
