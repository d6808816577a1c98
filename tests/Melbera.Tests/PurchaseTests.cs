using NPOI.XSSF.UserModel;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Welmetro.Logic;

namespace Melbera.Tests
{
    [Collection("api")]
    public class PurchaseTests
    {
        private readonly ApiFixture _api;

        public PurchaseTests(ApiFixture api)
        {
            _api = api;
        }

        private int Insert(string sql) => int.Parse(_api.Sql(sql + "; SELECT LAST_INSERT_ID()"));

        private int User(string name, int packageId, int patronId = 0, string status = "Active") =>
            Insert($"INSERT INTO Users (UserName, Names, LastName, Document, PackageId, PatronId, AccountStatus) VALUES ('{name}', '{name}', 'Compra', '4455', {packageId}, {patronId}, '{status}')");

        // Precio 40, 20 puntos reales; stock controlado en el mayorista 2 (un pack no es producto original)
        private int Product(string name, int stock, bool original = true)
        {
            var id = Insert($"INSERT INTO Product (ProductName, Price, Category, ActivationPoints, NetworkPoints, PointsWholesale, IsOriginalProduct) VALUES ('{name}', 40, 'Línea A', 20, 10, 4, {(original ? 1 : 0)})");
            _api.Sql($"INSERT INTO StoreInventory (StoreId, ProductId, Quantity, FreeStock) VALUES (2, {id}, {stock}, 1)");
            return id;
        }

        private int Pack(string name, int productId, int quantity)
        {
            var id = Product(name, 0, false);
            _api.Sql($"INSERT INTO ProductPackage (ProductId, OriginalProductId, Quantity) VALUES ({id}, {productId}, {quantity})");
            return id;
        }

        private static RequestPurchases Purchase(int userId, int productId, int quantity, int typePurchaseId = 4, string typePayment = "Depósito", double price = 40) => new()
        {
            UserId = userId, GrossAmount = price * quantity, NetAmount = price * quantity, RealPoints = 20 * quantity, PromotionPoints = 10 * quantity,
            Quantity = quantity, StoreId = 2, StatusPurchase = "Pendiente", TypePurchaseId = typePurchaseId, Receipt = "B001-77", DocumentReceipt = "4455",
            TypeDocumentReceipt = "Boleta", TypePayment = typePayment,
            purchaseDetail = [new SessionPurchaseDetail { ProductId = productId, ProductName = "Producto", Quantity = quantity, SubtotalGrossAmount = price * quantity,
                SubtotalNetAmount = price * quantity, SubtotalPoints = 20 * quantity, SubtotalPointsNetwork = 10 * quantity }]
        };

        private Task<ResponseSavePurchase> Save(RequestPurchases purchase) => _api.Call<ResponseSavePurchase>("Purchases/SavePurchase", purchase);

        // Compra de marzo de 2001 (fuera de los periodos de las demás pruebas) con su detalle
        private int OldPurchase(int userId, int productId, double realPoints, string day = "2001-03-15")
        {
            var id = Insert($"INSERT INTO Purchase (UserId, StoreId, TypePurchaseId, TypePayment, GrossAmount, NetAmount, RealPoints, PromotionPoints, Quantity, StatusPurchase, ShippingStatus, CreationTime) VALUES ({userId}, 2, 4, 'Depósito', 200, 200, {realPoints}, 50, 5, 'Pendiente', 'Pendiente', '{day} 10:30:00')");
            _api.Sql($"INSERT INTO PurchaseDetail (PurchaseId, ProductId, Quantity, SubtotalPoints, SubtotalNetAmount) VALUES ({id}, {productId}, 5, {realPoints}, 200)");
            return id;
        }

        [Fact]
        public async Task CartChecksStockPromotionAndPricesByTypeOfPurchase()
        {
            var partner = User("pur_cart", 3);
            var entrepreneur = User("pur_cart_pack2", 2);
            var product = Product("Pur Cart Té", 3);
            var pack = Pack("Pur Cart Pack", product, 2);
            var yapa = Pack("Pur Cart Yapa", product, 1);
            var puntaSal = Pack("Pur Cart PuntaSal", product, 1);
            _api.Sql($"INSERT INTO PromotionProduct (ProductId, TypePromotion) VALUES ({yapa}, 'Include45'), ({puntaSal}, 'PuntaSal')");
            Task<CalulatedStock> Add(int productId, int quantity, int userId) => _api.Call<CalulatedStock>("StoreInventory/GetStockForProductAndStore", new RequestAddProductCart
            {
                productId = productId, quantity = quantity, process = "Addition",
                sessionPurchase = new SessionPurchase { UserId = userId, StoreId = 2, TypePurchaseId = 5, purchaseDetail = [] }
            });

            // Consumo: 10 % de descuento del tipo de compra
            var added = await Add(product, 2, partner);
            Assert.True(added.isSuccess);
            var session = added.sessionPurchase;
            Assert.Equal((2, 80.0, 72.0, 40.0, 20.0), (session.Quantity, session.GrossAmount, session.NetAmount, session.RealPoints, session.PromotionPoints));
            Assert.Equal(36.0, (await Add(pack, 1, partner)).sessionPurchase.NetAmount);

            Assert.EndsWith("la cantida máxima permitida es de: 3 unidad(es)", (await Add(product, 4, partner)).message);
            Assert.Equal("Lo sentimos, actualmente no contamos con Stock suficiente del producto.", (await Add(pack, 2, partner)).message);
            Assert.Equal("Promocion válida desde Pack Premium en adelante", (await Add(yapa, 1, entrepreneur)).message);
            Assert.Equal("Lo sentimos, no cumple con los requisitos para adquirir este producto.", (await Add(puntaSal, 1, partner)).message);

            // Recompra: descuento del pack del cliente (Premium, 25 %)
            session.TypePurchaseId = 4;
            var recalculated = await _api.Call<SessionPurchase>("StoreInventory/NewCalculationByTypePurchase", session);
            Assert.Equal((60.0, 60.0), (recalculated.NetAmount, recalculated.purchaseDetail[0].SubtotalNetAmount));
        }

        [Fact]
        public async Task CheckoutSavesPurchaseWithDetailAndCanjeWithItsMovement()
        {
            var user = User("pur_buyer", 3);
            var product = Product("Pur Checkout Café", 10);

            var saved = await Save(Purchase(user, product, 2));
            Assert.Equal((true, "Successful purchase"), (saved.Status, saved.Message));
            Assert.Equal("80.00|40.00|Pendiente|Pendiente|2", _api.Sql($"SELECT CONCAT_WS('|', p.NetAmount, p.RealPoints, p.StatusPurchase, p.ShippingStatus, d.Quantity) FROM Purchase p JOIN PurchaseDetail d ON d.PurchaseId = p.PurchaseId WHERE p.UserId = {user} AND d.ProductId = {product}"));

            // Canje: la compra queda validada y sale de la comisión por cobrar
            _api.Sql($"INSERT INTO MovementOfCommittees (UserId, TypeOfMovement, Amount, Status) VALUES ({user}, 'Ingreso', 100, 'Realizado')");
            Assert.True((await Save(Purchase(user, product, 1, typePayment: "Canje"))).Status);
            Assert.Equal("Validada|40.00|Salida|Realizado", _api.Sql($"SELECT CONCAT_WS('|', p.StatusPurchase, m.Amount, m.TypeOfMovement, m.Status) FROM Purchase p JOIN MovementOfCommittees m ON m.PurchaseId = p.PurchaseId WHERE p.UserId = {user}"));
        }

        [Fact]
        public async Task CheckoutRefusals()
        {
            var partner = User("pur_refused", 3);
            var newcomer = User("pur_newcomer", 0);
            var pending = User("pur_pending", 0, status: "Pending");
            var product = Product("Pur Refusal Miel", 3);
            var pack = Pack("Pur Refusal Pack", product, 2);
            var yapa = Product("Pur Refusal Yapa", 50);
            _api.Sql($"INSERT INTO Purchase (UserId, StatusPurchase, TypePurchaseId, CreationTime) VALUES ({pending}, 'Pendiente', 1, NOW())");
            // Promoción activa que pide demasiados puntos: no da ninguna yapa
            _api.Sql($"INSERT INTO PromotionProduct (ProductId, TypePromotion) VALUES ({yapa}, 'Include45'); INSERT INTO PromotionAmount45 (PointsEvaluated, Quantity, StartDatePromotionEvaluation, EndDatePromotionEvaluation, StartDatePromotionRun, EndDatePromotionRun, Active) VALUES (100000, 1, NOW() - INTERVAL 1 DAY, NOW() + INTERVAL 1 DAY, NOW() - INTERVAL 1 DAY, NOW() + INTERVAL 1 DAY, 1)");
            var zero = Purchase(partner, product, 1);
            zero.NetAmount = 0;

            var cases = new (RequestPurchases Request, string Message)[]
            {
                (zero, "Ocurrio un problema al generar la compra, porfavor actualice la página e intentelo nuevamente"),
                (Purchase(newcomer, product, 1, 1), "Esta compra necesita un minimo de 50 puntos"),
                (Purchase(newcomer, product, 3, 1, price: 30), "Esta compra necesita un monto minimo de S/.100"),
                (Purchase(pending, product, 3, 1), "Actualmente tiene una compra pendiente de Afiliación, porfavor elimine o realice el pago de su compra para poder continuar"),
                (Purchase(partner, product, 1, typePayment: "Canje"), "El monto de la compra excede su comisión por cobrar"),
                (Purchase(partner, product, 4), "Actualmente no contamos con Stock suficiente del producto Producto, la cantida máxima permitida es de: 3 unidad(es)"),
                (Purchase(partner, pack, 2), "Lo sentimos, actualmente no contamos con Stock suficiente en uno de los productos."),
                (Purchase(partner, yapa, 1), "Ha excedido la cantidad máxima de productos Yapa"),
            };
            foreach (var (request, message) in cases)
            {
                var response = await Save(request);
                Assert.Equal((false, message), (response.Status, response.Message));
            }
            Assert.Equal("1", _api.Sql($"SELECT COUNT(*) FROM Purchase WHERE UserId IN ({partner}, {newcomer}, {pending})"));
        }

        [Fact]
        public async Task OwnPurchasesDeleteAndPaymentDepositCountingOnce()
        {
            var sponsor = User("pur_sponsor", 3);
            var buyer = User("pur_payer", 3, sponsor);
            var product = Product("Pur Own Cacao", 10);
            var period = _api.Sql("SELECT NetworkPeriodId FROM NetworkPeriod WHERE Status = 'Active' ORDER BY NetworkPeriodId DESC LIMIT 1");
            if (period == "")
            {
                period = Insert("INSERT INTO NetworkPeriod (PeriodName, StartDate, EndDate, Status) VALUES ('Pur Periodo', NOW() - INTERVAL 1 DAY, NOW() + INTERVAL 30 DAY, 'Active')").ToString();
            }
            _api.Sql($"INSERT INTO UserNetwork (UserId, PatronId, NetworkPeriodId) VALUES ({sponsor}, 0, {period}), ({buyer}, {sponsor}, {period})");
            await Save(Purchase(buyer, product, 2));
            await Save(Purchase(buyer, product, 1));

            var page = await _api.Call<GetPurchasesByUserPagination>("Purchases/PurchasesByUserPagination", new RequestPurchasesByUser { number = 2, size = 1, userId = buyer });
            var first = Assert.Single(page.PurchasesByUsers);
            Assert.Equal((2, 80.0, 40.0, "Recompra", "Mayorista Lima", "Pendiente"), (page.TotalPages, first.NetAmount, first.RealPoints, first.TypePurchase, first.StoreName, first.StatusPurchase));
            var detail = await _api.Call<GetDetailPurchaseByPurchasePagination>("Purchases/DetailPurchasesByPurchasePagination", new RequestDetailPurchasesByPurchase { purchaseId = first.PurchaseId, number = 1, size = 10 });
            var line = Assert.Single(detail.DetailPurchaseByPurchases);
            Assert.Equal(("Pur Own Cacao", 2, 80.0, 20.0), (line.ProductName, line.Quantity, line.SubtotalNetAmount, line.SubtotalPointsNetwork));

            var second = (await _api.Call<GetPurchasesByUserPagination>("Purchases/PurchasesByUserPagination", new RequestPurchasesByUser { number = 1, size = 1, userId = buyer })).PurchasesByUsers[0];
            Assert.True(await _api.Call<bool>("Purchases/DeletePurchase", new RequestDeletePurchase { purchaseId = second.PurchaseId }));
            Assert.Equal("0", _api.Sql($"SELECT COUNT(*) FROM Purchase WHERE PurchaseId = {second.PurchaseId}"));

            // El segundo depósito de la misma compra no cuenta
            var deposit = new RequestPaymentDeposit { PurchaseId = first.PurchaseId, ImageUrl = "pur_voucher.png", Bank = "BCP", OperatingNumber = "OP-77", PaymentDate = DateTime.Today };
            Assert.True(await _api.Call<bool>("Purchases/SavePaymentDeposit", deposit));
            Assert.True(await _api.Call<bool>("Purchases/SavePaymentDeposit", deposit));
            Assert.Equal("1|OP-77", _api.Sql($"SELECT CONCAT_WS('|', COUNT(*), MAX(OperatingNumber)) FROM PaymentDeposit WHERE PurchaseId = {first.PurchaseId}"));
            Assert.Equal("pur_voucher.png", (await _api.Call<GetPurchasesByUserPagination>("Purchases/PurchasesByUserPagination", new RequestPurchasesByUser { number = 1, size = 1, userId = buyer })).PurchasesByUsers[0].ImageUrl);
            Assert.Equal("40.00|20.00", _api.Sql($"SELECT CONCAT_WS('|', RealPoints, PromotionPoints) FROM UserNetwork WHERE UserId = {buyer} AND NetworkPeriodId = {period}"));
            Assert.Equal("0.00|20.00", _api.Sql($"SELECT CONCAT_WS('|', RealPoints, PromotionPoints) FROM UserNetwork WHERE UserId = {sponsor} AND NetworkPeriodId = {period}"));
        }

        [Fact]
        public async Task AdminListsEditsAndUpdatesWritingBonusesOnlyWhenTurningValidada()
        {
            var sponsor = User("pur_admin_sponsor", 3);
            var buyer = User("Pur Admin", 3, sponsor);
            var product = Product("Pur Admin Quinua", 10);
            var networkPeriod = Insert("INSERT INTO NetworkPeriod (PeriodName, StartDate, EndDate, Status) VALUES ('Pur Marzo 2001', '2001-03-01', '2001-03-31 23:59:59', 'Inactive')");
            var commissionPeriod = Insert($"INSERT INTO CommissionPeriod (PeriodName, NetworkPeriodId, StartDate, EndDate, Status) VALUES ('Pur Marzo 2001', {networkPeriod}, '2001-03-01', '2001-03-31 23:59:59', 'Inactive')");
            _api.Sql($"INSERT INTO UserNetwork (UserId, PatronId, NetworkPeriodId, RangeId) VALUES ({sponsor}, 0, {networkPeriod}, 1), ({buyer}, {sponsor}, {networkPeriod}, 1)");
            var purchaseId = OldPurchase(buyer, product, 100);
            var bl = new PurchaseBL();

            var list = await bl.GetPurchaseForAdmin(_api.Settings, new RequestPurchaseForAdmin { number = 1, size = 10, names = "Pur Admin Compra", startDateString = "01/03/2001", endDateString = "31/03/2001" });
            var row = Assert.Single(list.PurchaseForAdmin);
            Assert.Equal((purchaseId.ToString(), 200.0, "Recompra", "Mayorista Lima", "15/03/2001", "10:30:00"), (row.PurchaseId, row.NetAmount, row.NameTypePurchase, row.StoreName, row.RegistrationDate, row.RegistrationTime));
            var edit = await bl.GetEditPurchaseAndDetail(_api.Settings, new RequestEditPurchaseAndDetail { purchaseId = purchaseId, number = 1, size = 10 });
            Assert.Equal((100.0, 4, "Pendiente"), (edit.RealPoints, edit.TypePurchaseId, edit.StatusPurchase));
            Assert.Equal("Pur Admin Quinua", Assert.Single(edit.PurchaseDetailPagination.PurchaseDetailForAdmin).ProductName);
            var detail = await bl.GetPurchaseDetailForAdmin(_api.Settings, new RequestEditPurchaseAndDetail { purchaseId = purchaseId, number = 1, size = 10 });
            Assert.Equal((1, 5, 200.0), (detail.TotalPages, detail.PurchaseDetailForAdmin[0].Quantity, detail.PurchaseDetailForAdmin[0].SubtotalNetAmount));

            string Bonuses() => _api.Sql($"SELECT CONCAT_WS('|', PatronBonus, RetirementBonus) FROM UserCommission WHERE UserId = {sponsor} AND CommissionPeriodId = {commissionPeriod}");
            RequestUpdatePurchaseAdmin Update(string status) => new()
            {
                PurchaseId = purchaseId, CreationTime = "16/03/2001", RealPoints = 100, PromotionPoints = 50, TypePurchaseId = 4, StoreId = 2,
                TypePayment = "Depósito", StatusPurchase = status, ShippingStatus = "Pendiente", PointsWholesale = 8
            };
            Assert.True(await bl.UpdatePurchaseForAdmin(_api.Settings, Update("Pendiente")));
            Assert.Equal("", Bonuses());
            Assert.True(await bl.UpdatePurchaseForAdmin(_api.Settings, Update("Validada")));
            Assert.Equal("60.00|10.00", Bonuses());
            Assert.True(await bl.UpdatePurchaseForAdmin(_api.Settings, Update("Validada")));
            Assert.Equal("60.00|10.00", Bonuses());
            Assert.Equal("2001-03-16 10:30:00|Validada|8.00", _api.Sql($"SELECT CONCAT_WS('|', CreationTime, StatusPurchase, PointsWholesale) FROM Purchase WHERE PurchaseId = {purchaseId}"));
        }

        [Fact]
        public async Task AdminValidatesShipsCountsAndDeletes()
        {
            var sponsor = User("pur_valid_sponsor", 3);
            var buyer = User("Pur Valid", 3, sponsor);
            var product = Product("Pur Valid Maca", 10);
            var networkPeriod = Insert("INSERT INTO NetworkPeriod (PeriodName, StartDate, EndDate, Status) VALUES ('Pur Febrero 2001', '2001-02-01', '2001-02-28 23:59:59', 'Inactive')");
            var commissionPeriod = Insert($"INSERT INTO CommissionPeriod (PeriodName, NetworkPeriodId, StartDate, EndDate, Status) VALUES ('Pur Febrero 2001', {networkPeriod}, '2001-02-01', '2001-02-28 23:59:59', 'Inactive')");
            _api.Sql($"INSERT INTO UserNetwork (UserId, PatronId, NetworkPeriodId, RangeId) VALUES ({sponsor}, 0, {networkPeriod}, 1), ({buyer}, {sponsor}, {networkPeriod}, 1)");
            var validated = OldPurchase(buyer, product, 50, "2001-02-10");
            var deleted = OldPurchase(buyer, product, 10, "2001-02-11");
            var bl = new PurchaseBL();

            Assert.True(await bl.ValidatePurchase(_api.Settings, new RequestPurchaseId { purchaseId = validated }));
            Assert.Equal("Validada|30.00|5.00", _api.Sql($"SELECT CONCAT_WS('|', p.StatusPurchase, uc.PatronBonus, uc.RetirementBonus) FROM Purchase p, UserCommission uc WHERE p.PurchaseId = {validated} AND uc.UserId = {sponsor} AND uc.CommissionPeriodId = {commissionPeriod}"));
            Assert.True(await _api.Call<bool>("Purchases/ApprobeShippingStatusPurchase", new RequestPurchaseId { purchaseId = validated }));
            Assert.Equal("Entregado", _api.Sql($"SELECT ShippingStatus FROM Purchase WHERE PurchaseId = {validated}"));
            Assert.Equal(_api.Sql("SELECT COUNT(*) FROM Purchase WHERE StatusPurchase = 'Pendiente'"), (await bl.GetCountPendingPurchase(_api.Settings, new RequestStatusPurchase { statusPurchase = "Pendiente" })).ToString());

            var byWholesale = await _api.Call<GetPurchaseByWholesalePagination>("Purchases/GetPurchasesByWholesale", new RequestPurchaseByWholesale { number = 1, size = 1, storeId = 2, names = "Pur Valid Compra", startDateString = "01/02/2001", endDateString = "28/02/2001" });
            Assert.Equal((2, deleted, "Pendiente"), (byWholesale.TotalPages, byWholesale.PurchasesByWholesale[0].PurchaseId, byWholesale.PurchasesByWholesale[0].StatusPurchase));

            Assert.Equal("true", await bl.DeletePurchase(_api.Settings, new RequestPurchaseId { purchaseId = deleted }));
            Assert.Equal("0|0", _api.Sql($"SELECT CONCAT_WS('|', (SELECT COUNT(*) FROM Purchase WHERE PurchaseId = {deleted}), (SELECT COUNT(*) FROM PurchaseDetail WHERE PurchaseId = {deleted}))"));
        }

        [Fact]
        public async Task ReportsWriteThePurchasesAndTheirDetail()
        {
            var buyer = User("Pur Report", 3);
            var product = Product("Pur Report Kiwicha", 10);
            var purchaseId = OldPurchase(buyer, product, 70, "2001-04-20");
            var request = new RequestPurchaseForReport { names = "Pur Report Compra", startDateString = "01/04/2001", endDateString = "30/04/2001" };
            var bl = new PurchaseBL();

            var purchases = new XSSFWorkbook(Path.Combine(ApiFixture.Root, "005_MelberaApi/StaticFiles/ReportPurchases", await bl.GeneratePurchaseReport(_api.Settings, request))).GetSheetAt(0);
            Assert.Equal((purchaseId.ToString(), 200.0), (purchases.GetRow(1).GetCell(0).StringCellValue, purchases.GetRow(1).GetCell(4).NumericCellValue));
            var detail = new XSSFWorkbook(Path.Combine(ApiFixture.Root, "005_MelberaApi/StaticFiles/ReportDetailPurchases", await bl.GenerateDetailPurchaseReport(_api.Settings, request))).GetSheetAt(0);
            var row = detail.GetRow(1);
            Assert.Equal((purchaseId, "Pur Report Compra", "Pur Report Kiwicha", 5.0), ((int)row.GetCell(0).NumericCellValue, row.GetCell(2).StringCellValue, row.GetCell(8).StringCellValue, row.GetCell(9).NumericCellValue));
        }

        [Fact]
        public async Task PromotionsAreAddedListedEditedAndDeleted()
        {
            var bl = new PromotionBL();
            var start = new DateTime(2001, 5, 1);

            var inserted = await bl.InsertPromotionAmount45(_api.Settings, new RequestInsertPromotionAmount45
            {
                PointsEvaluated = 777, Quantity = 3, StartDatePromotionEvaluation = start, EndDatePromotionEvaluation = start.AddDays(10),
                StartDatePromotionRun = start.AddDays(11), EndDatePromotionRun = start.AddDays(20), Active = true, CreationTime = DateTime.Now, CreationUser = 1
            });
            Assert.True(inserted.Status);
            var page = await bl.GetPromotionAmount45Admin(_api.Settings, new RequestPromotionAmount45ForAdmin { number = 1, size = 1 });
            var promotion = Assert.Single(page.PromotionAmount45ForAdmins);
            Assert.Equal((777.0, 3, start.AddDays(11)), (promotion.PointsEvaluated, promotion.Quantity, promotion.StartDatePromotionRun));
            Assert.Equal(int.Parse(_api.Sql("SELECT COUNT(*) FROM PromotionAmount45")), page.TotalPages);

            var id = new RequestPromotionAmountId { promotionAmountId = promotion.PromotionAmountId };
            Assert.True((await bl.UpdatePromotionAmount45(_api.Settings, new RequestUpdatePromotionAmount45
            {
                PromotionAmountId = promotion.PromotionAmountId, PointsEvaluated = 888, Quantity = 4, StartDatePromotionEvaluation = start, EndDatePromotionEvaluation = start.AddDays(10),
                StartDatePromotionRun = start.AddDays(11), EndDatePromotionRun = start.AddDays(25), Active = false, LastModifierTime = DateTime.Now, LastModifierUser = 1
            })).Status);
            var detail = await bl.GetDetailPromotionAmount45(_api.Settings, id);
            Assert.Equal((888.0, 4, start.AddDays(25), false), (detail.PointsEvaluated, detail.Quantity, detail.EndDatePromotionRun, detail.Active));

            Assert.True((await bl.DeletePromotionAmount45(_api.Settings, id)).Status);
            Assert.Equal("0", _api.Sql($"SELECT COUNT(*) FROM PromotionAmount45 WHERE PromotionAmountId = {promotion.PromotionAmountId}"));
        }
    }
}
