/*
 * Integration tests for wholesale orders and wholesale commissions, run through the shared API
 * fixture. Each test creates its own warehouse, store and product with MakeStores, so its results
 * are not mixed with other tests' data. Orders are built by Order and read back through History,
 * which filters on today's date. Commission tests first record sales with Sales, then recalculate
 * the period before reading movements. Some results are checked straight in the database through
 * the fixture's Sql call.
 */
using Newtonsoft.Json.Linq;
using Welmetro.Entities;
using Welmetro.Logic;
using Historical = Welmetro.Entities.GetWholesaleOrderHistoricalPagination;

namespace Melbera.Tests
{
    // Pedidos mayoristas, y comisiones mayoristas con sus movimientos
    [Collection("api")]
    public class WholesaleTests
    {
        /// <summary>
        /// The fixture is shared by every test in the "api" collection; xUnit passes it in through
        /// the constructor.
        /// </summary>
        private readonly ApiFixture _api;
        /// <summary>
        /// Computed once per test instance in dd/MM/yyyy, the format the history filters and the
        /// returned registration date use.
        /// </summary>
        private readonly string _today = DateTime.Now.ToString("dd/MM/yyyy");

        public WholesaleTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public async Task OrderIsSavedPaidShownAndDeleted()
        {
            // Purchase type 2 carries a 0.3 discount, which is why the order below sends net 140
            // for gross 200 (200 × 0.7).
            var rules = await _api.Call<RulesWholesaleOrder>("TypePurchaseWholesale/GetRulesForWholesaleOrder", new { typePurchaseWholesaleId = 2 });
            Assert.Equal((0.3, 500.0), (rules.Discount, rules.MinimumAmount));

            var (warehouseId, storeId, productId) = await MakeStores("WS20 Pedido", 0);
            // Four units of the 50 product give gross 200; the warehouse set up with 20 units
            // should drop to 16 once the order is saved.
            var saved = await _api.Call<ResponseOrderWholesale>("OrderWholesale/SaveOrder", Order(warehouseId, storeId, productId, 2, 4, 200, 140));
            Assert.Equal((true, "Successful purchase"), (saved.Status, saved.Message));
            Assert.Equal("16", _api.Sql($"SELECT Quantity FROM StoreInventory WHERE StoreId = {warehouseId} AND ProductId = {productId}"));

            // Single holds because the store was just created and has no other orders today.
            var order = Assert.Single((await History<Historical>(storeId)).OrderWholesaleHistoricals);
            // Type 2 shows up as "Adicional". Payment and status are the values Order sends.
            Assert.Equal((200.0, 140.0, 4, "Pendiente", "Adicional", "Depósito"), (order.GrossAmount, order.NetAmount, order.Quantity, order.StatusPurchase, order.NameTypePurchase, order.TypePayment));

            // The detail line shows the product's name and image as given in MakeStores, with the
            // line's net subtotal.
            var detail = await _api.Call<GetDetailOrderWholesalePagination>("OrderWholesale/GetDetailWholesaleOrder", new { number = 1, size = 10, wholesaleOrderId = order.WholesaleOrderId });
            var line = Assert.Single(detail.OrderWholesaleDetailByWholesaleOrderIds);
            Assert.Equal(("WS20 Pedido Producto", 4, 140.0, "ws20.png"), (line.ProductName, line.Quantity, line.SubtotalNetAmount, line.ImageName));

            var paid = await _api.Call<ResponseOrderWholesale>("OrderWholesale/SavePaymentDepositWholesale", new { wholesaleOrderId = order.WholesaleOrderId, imageUrl = "ws20-voucher.png", bank = "BCP", operatingNumber = "OP-20", paymentDate = "05/12/2026" });
            Assert.True(paid.Status);
            // Las fechas salen como texto calculado: se leen del JSON
            var json = (await History<JObject>(storeId))["orderWholesaleHistoricals"][0];
            // The payment date is the string sent with the deposit. The registration date is the
            // day the order was saved.
            Assert.Equal(("ws20-voucher.png", "05/12/2026", _today), ((string)json["imageUrl"], (string)json["paymentDateOrder"], (string)json["registrationDateOrder"]));

            // The same history query fails when the start date is sent as yyyy-MM-dd instead of
            // dd/MM/yyyy; the fixture surfaces the failed call as HttpRequestException.
            await Assert.ThrowsAsync<HttpRequestException>(() => _api.Call<Historical>("OrderWholesale/GetWholesaleOrderHistorical", new { number = 1, size = 10, storeId, startDateString = "2026-12-05", endDateString = _today }));

            // Deleting the order must also give the stock back: the check below expects the
            // warehouse at 20 again.
            Assert.True((await _api.Call<ResponseOrderWholesale>("OrderWholesale/DeleteOrderWholesale", new { wholesaleOrderId = order.WholesaleOrderId })).Status);
            Assert.Empty((await History<Historical>(storeId)).OrderWholesaleHistoricals);
            Assert.Equal("20", _api.Sql($"SELECT Quantity FROM StoreInventory WHERE StoreId = {warehouseId} AND ProductId = {productId}"));
        }

        [Fact]
        public async Task OrderOverWarehouseStockIsRefused()
        {
            var (warehouseId, storeId, productId) = await MakeStores("WS20 Sin Stock", 0);

            // 21 units is one more than the warehouse's 20; the amounts are 21 × 50 = 1050 and 70%
            // of that, 735.
            var refused = await _api.Call<ResponseOrderWholesale>("OrderWholesale/SaveOrder", Order(warehouseId, storeId, productId, 2, 21, 1050, 735));

            // The refusal message quotes the warehouse's current stock as the maximum allowed.
            Assert.Equal((false, "Actualmente no contamos con Stock suficiente del producto, la cantida máxima permitida es de: 20 unidad(es)"), (refused.Status, refused.Message));
            // No order row may be written for the store when the stock check fails.
            Assert.Equal("0", _api.Sql($"SELECT COUNT(*) FROM OrderWholesale WHERE StoreId = {storeId}"));
        }

        [Fact]
        public async Task Type4OrderIsSplitOnlyOverTheAvailableAmount()
        {
            // Saldo de 250 para dos líneas de 100 por unidad: el saldo paga la primera (2 u.) y lo que queda no alcanza para una unidad de la segunda
            var (warehouseId, storeId, productId) = await MakeStores("WS20 Dividido", 250);
            // Order makes a single detail line, so it is turned into a JObject to swap in the two
            // lines below.
            var order = JObject.FromObject(Order(warehouseId, storeId, productId, 4, 5, 500, 500));
            order["orderWholesaleDetail"] = JArray.FromObject(new[] { new { productId, quantity = 2, subtotalGrossAmount = 200, subtotalNetAmount = 200 }, new { productId, quantity = 3, subtotalGrossAmount = 300, subtotalNetAmount = 300 } });
            Assert.True((await _api.Call<ResponseOrderWholesale>("OrderWholesale/SaveOrder", order)).Status);

            // Sorted by id so the part paid from the balance, created first, is at index 0.
            var orders = (await History<Historical>(storeId)).OrderWholesaleHistoricals.OrderBy(x => x.WholesaleOrderId).ToList();
            Assert.Equal(2, orders.Count);
            // 250 pays the 2-unit line (200); the remaining 50 is less than one 100 unit of the
            // second line, which becomes a separate type of order.
            Assert.Equal(("Saldo Disponible", "Evaluación", "Saldo Disponible", 2, 200.0), (orders[0].NameTypePurchase, orders[0].StatusPurchase, orders[0].TypePayment, orders[0].Quantity, orders[0].NetAmount));
            // The uncovered 3 units become an "Adicional" order waiting for a deposit, like a
            // normal type 2 order.
            Assert.Equal(("Adicional", "Pendiente", "Depósito", 3, 300.0), (orders[1].NameTypePurchase, orders[1].StatusPurchase, orders[1].TypePayment, orders[1].Quantity, orders[1].NetAmount));

            // Un saldo de 5.39 paga justo las dos primeras líneas (2 x 1.00 y 3 x 1.13) sin que la coma flotante deje una unidad fuera
            (warehouseId, storeId, productId) = await MakeStores("WS20 Justo", 5.39);
            // Three lines totalling 6 units and 10.39: 2 × 1.00, 3 × 1.13 and 1 × 5.00.
            order = JObject.FromObject(Order(warehouseId, storeId, productId, 4, 6, 10.39, 10.39));
            order["orderWholesaleDetail"] = JArray.FromObject(new[] { new { productId, quantity = 2, subtotalGrossAmount = 2.0, subtotalNetAmount = 2.0 }, new { productId, quantity = 3, subtotalGrossAmount = 3.39, subtotalNetAmount = 3.39 }, new { productId, quantity = 1, subtotalGrossAmount = 5.0, subtotalNetAmount = 5.0 } });
            Assert.True((await _api.Call<ResponseOrderWholesale>("OrderWholesale/SaveOrder", order)).Status);

            orders = (await History<Historical>(storeId)).OrderWholesaleHistoricals.OrderBy(x => x.WholesaleOrderId).ToList();
            // The first two lines merge into one balance-paid order: 2 + 3 = 5 units for 5.39.
            Assert.Equal(("Saldo Disponible", 5, 5.39), (orders[0].NameTypePurchase, orders[0].Quantity, orders[0].NetAmount));
            // With no balance left, the 5.00 line goes to the additional order on its own.
            Assert.Equal(("Adicional", 1, 5.0), (orders[1].NameTypePurchase, orders[1].Quantity, orders[1].NetAmount));

            (warehouseId, storeId, productId) = await MakeStores("WS20 Entero", 1000);
            // A balance of 1000 covers the whole 500 order, so no additional order is created.
            Assert.True((await _api.Call<ResponseOrderWholesale>("OrderWholesale/SaveOrder", Order(warehouseId, storeId, productId, 4, 5, 500, 500))).Status);

            var whole = Assert.Single((await History<Historical>(storeId)).OrderWholesaleHistoricals);
            Assert.Equal(("Saldo Disponible", 5, 500.0), (whole.NameTypePurchase, whole.Quantity, whole.NetAmount));
        }

        [Fact]
        public async Task ApprovalAndShippingChangeTheStatuses()
        {
            var (warehouseId, storeId, productId) = await MakeStores("WS20 Aprobado", 0);
            // One unit at 50 with the 0.3 discount gives net 35.
            await _api.Call<ResponseOrderWholesale>("OrderWholesale/SaveOrder", Order(warehouseId, storeId, productId, 2, 1, 50, 35));
            // Store name plus today's date range narrows the admin list to this test's single
            // order.
            var admin = new { number = 1, size = 10, storeName = "WS20 Aprobado Tienda", startDateString = _today, endDateString = _today };

            var order = Assert.Single((await _api.Call<GetWholesaleOrderForAdminPagination>("OrderWholesale/GetWholesaleOrderForAdmin", admin)).OrderWholesaleForAdmins);
            Assert.Equal(("WS20 Aprobado Tienda", "Pendiente", "Pendiente", 35.0), (order.StoreName, order.StatusPurchase, order.ShippingStatus, order.NetAmount));

            // Approval changes only the purchase status; the history now reads "Aprobado".
            Assert.True((await _api.Call<ResponseOrderWholesale>("OrderWholesale/ApproveOrderWholesale", new { wholesaleOrderId = order.WholesaleOrderId })).Status);
            Assert.Equal("Aprobado", Assert.Single((await History<Historical>(storeId)).OrderWholesaleHistoricals).StatusPurchase);

            // Shipping approval turns the shipping status to "Entregado" and leaves the purchase
            // status "Aprobado".
            Assert.True((await _api.Call<ResponseOrderWholesale>("OrderWholesale/ApproveShippingStatus", new { wholesaleOrderId = order.WholesaleOrderId })).Status);
            order = Assert.Single((await _api.Call<GetWholesaleOrderForAdminPagination>("OrderWholesale/GetWholesaleOrderForAdmin", admin)).OrderWholesaleForAdmins);
            Assert.Equal(("Aprobado", "Entregado"), (order.StatusPurchase, order.ShippingStatus));
        }

        [Fact]
        public async Task CommissionIsRecalculatedThroughCommissionBL()
        {
            var (_, storeId, productId) = await MakeStores("WS21 Recalculo", 0);
            // The period runs from yesterday to tomorrow, so the sales dated today fall inside it.
            var periodId = await _api.CommissionPeriod("WS21 Recalculo", DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1));
            // Two sales carrying 12.5 and 7.5 wholesale points, expected to add up to a commission
            // of 20.
            await Sales(storeId, productId, _today, 12.5, 7.5);

            // Calls the business class directly with the fixture's settings, not through HTTP.
            Assert.True(await new CommissionBL().RecalculationCommissionWholesale(_api.Settings, new RequestCommissionPeriodId { CommissionPeriodId = periodId }));
            Assert.True(await new CommissionBL().RecalculationCommissionWholesale(_api.Settings, new RequestCommissionPeriodId { CommissionPeriodId = periodId }));

            // El recálculo reemplaza la comisión del periodo en vez de sumarla
            Assert.Equal("1/20.00", _api.Sql($"SELECT CONCAT(COUNT(*), '/', SUM(Commission)) FROM CommissionWholesale WHERE StoreId = {storeId} AND CommissionPeriodId = {periodId}"));
        }

        [Fact]
        public async Task PeriodCommissionBecomesIncomeAndStoreWithdrawalIsReviewed()
        {
            var (_, storeId, productId) = await MakeStores("WS21 Comision", 0);
            // A closed period, ending yesterday and covering the last 30 days.
            var periodId = await _api.CommissionPeriod("WS21 Periodo", DateTime.Today.AddDays(-30), DateTime.Today.AddDays(-1));
            // A single sale of 80 points dated two days ago, inside the period.
            await Sales(storeId, productId, DateTime.Today.AddDays(-2).ToString("dd/MM/yyyy"), 80);
            await _api.Call<bool>("UserCommission/RecalculationCommissionWholesale", new { commissionPeriodId = periodId });

            // Turns the period's 80 commission into an "Ingreso" movement. Its concept is the
            // period's name and it is already "Realizado".
            Assert.True(await _api.Call<bool>("CommissionWholesale/InsertComissionWholesaleTobeReceived", new { commissionPeriodId = periodId }));
            var income = Assert.Single((await _api.Call<GetMovementOfCommitteesWholesalePaginationForAdmin>("CommissionWholesale/GetMovementOfCommitteesWholesaleForAdmin", new { number = 1, size = 10, storeId, commissionPeriodId = periodId, typeOfMovement = "Ingreso" })).MovementOfCommitteesWholesaleForAdmin);
            Assert.Equal(("WS21 Comision Tienda", "WS21 Periodo", 80.0, "Realizado"), (income.StoreName, income.Concept, income.Amount, income.Status));

            // A store-side withdrawal of 30.
            Assert.True(await _api.Call<bool>("CommissionWholesale/SaveMovementOfCommitteesWholesale", new { storeId, concept = "WS21 Retiro", receipt = "R-21", fileName = "r21.pdf", amount = 30 }));
            // An admin adjustment of 10 tied to the period.
            Assert.True(await _api.Call<bool>("CommissionWholesale/SaveMovementOfCommitteesWholesaleForAdmin", new { storeId, commissionPeriodId = periodId, concept = "WS21 Ajuste", amount = 10 }));

            // Three movements with page size 2 give 2 pages. The newest movements come first.
            var movements = await _api.Call<GetMovementOfCommitteesWholesalePagination>("CommissionWholesale/GetMovementOfCommitteesWholesaleForUser", new { number = 1, size = 2, storeId });
            // PendingAmount is the running balance after each movement: 80 − 30 + 10 = 60 after
            // the adjustment.
            Assert.Equal((2, "WS21 Ajuste", 60.0), (movements.TotalPages, movements.MovementOfCommitteesWholesaleForUser[0].Concept, movements.MovementOfCommitteesWholesaleForUser[0].PendingAmount));
            var withdrawal = movements.MovementOfCommitteesWholesaleForUser[1];
            // The withdrawal is an outgoing movement still pending, and the balance after it is 80
            // − 30 = 50.
            Assert.Equal(("Salida", "Pendiente", 30.0, 50.0), (withdrawal.TypeOfMovement, withdrawal.Status, withdrawal.Amount, withdrawal.PendingAmount));

            var view = await _api.Call<CommissionWholesaleByViewStore>("CommissionWholesale/CommissionWholesaleByView", new { storeId, commissionPeriodId = periodId });
            // The amount still to collect already takes off the pending withdrawal and adds the
            // adjustment: 60.
            Assert.Equal((80.0, 80.0, 60.0), (view.CurrentCommission, view.HistoryCommission, view.CommissionToBeCollected));

            // The nullable cast gives the anonymous property a type, so a null period id can be
            // sent.
            Assert.True(await _api.Call<bool>("CommissionWholesale/UpdateMovementOfCommitteesWholesaleForAdmin", new { movementOfCommitteesWholesaleId = withdrawal.MovementOfCommitteesWholesaleId, storeId, commissionPeriodId = (int?)null, concept = "WS21 Retiro", amount = 30, status = "Realizado", fileName = "r21.pdf", observation = "Pagado" }));
            var detail = await _api.Call<DetailMovementOfCommitteesWholesale>("CommissionWholesale/GetDetailMovementOfCommitteesWholesale", new { movementOfCommitteesWholesaleId = withdrawal.MovementOfCommitteesWholesaleId });
            // Marking the withdrawal done records the observation but leaves its running balance
            // at 50.
            Assert.Equal(("WS21 Comision Tienda", "R-21", "Realizado", "Pagado", 50.0), (detail.StoreName, detail.Receipt, detail.Status, detail.Observation, detail.PendingAmount));
        }

        // Almacén con 20 u. (stock controlado) de un producto de 50 y una tienda mayorista con su saldo disponible
        private async Task<(int warehouseId, int storeId, int productId)> MakeStores(string name, double amount)
        {
            // The true flag gives the warehouse controlled stock; orders take their units from it.
            var warehouseId = await _api.Store(name + " Almacén", true);
            var storeId = await _api.Store(name + " Tienda");
            var productId = await _api.Product(new SaveProduct { ProductName = name + " Producto", ImageName = "ws20.png", Price = 50, IsOriginalProduct = true, Active = true });
            // These 20 units are the limit the stock check enforces.
            await _api.Stock(warehouseId, productId, 20);
            // This amount is the balance that type 4 orders spend before anything goes to an
            // additional order.
            await _api.Balance(storeId, amount);
            return (warehouseId, storeId, productId);
        }

        // Ventas de la tienda que el administrador valida con su fecha y sus puntos mayoristas
        private async Task Sales(int storeId, int productId, string date, params double[] pointsWholesale)
        {
            // The buyer's name includes the store id, so each test store gets its own buyer.
            var buyer = await _api.User("ws21_buyer_" + storeId, package: 3);
            foreach (var points in pointsWholesale)
            {
                // Each points value becomes one purchase at the store, then is updated with the
                // given date and its wholesale points.
                await _api.UpdatePurchase(await _api.Purchase(buyer, productId, storeId: storeId), date, 20, 10, pointsWholesale: points, storeId: storeId);
            }
        }

        /// <summary>
        /// Builds an order with one detail line carrying the whole quantity and amounts. Tests that
        /// need several lines replace orderWholesaleDetail after converting it to a JObject.
        /// </summary>
        private static object Order(int warehouseId, int storeId, int productId, int type, int quantity, double gross, double net) => new
        {
            warehouseId, storeId, grossAmount = gross, netAmount = net, quantity, statusPurchase = "Pendiente", typePurchaseWholesaleId = type, typePayment = "Depósito",
            orderWholesaleDetail = new[] { new { productId, quantity, subtotalGrossAmount = gross, subtotalNetAmount = net } }
        };

        /// <summary>
        /// Both date bounds are today, so only orders registered today are returned. T is either
        /// the typed page or a raw JObject for text fields.
        /// </summary>
        private Task<T> History<T>(int storeId) => _api.Call<T>(
            "OrderWholesale/GetWholesaleOrderHistorical", new { number = 1, size = 10, storeId, startDateString = _today, endDateString = _today });
    }
}
