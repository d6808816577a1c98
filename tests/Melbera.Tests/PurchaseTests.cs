/*
 * Drives purchases end to end against the wholesale store 2 through the API and PurchaseBL. It
 * covers cart additions checked for stock, promotions and type-based prices; checkout that saves
 * purchases and moves stock; refusals with their messages; a user's own listing with deletion and
 * payment deposits; admin listing, editing, validation and shipping with sponsor bonuses; Excel
 * reports; and the 4+5 promotion records. Product and Pack create stocked products and packs drawn
 * from them, Purchase and Save build and post checkout requests, and Stock reads store 2's
 * inventory by SQL. OldPurchase and Network place dated data in past months, so bonus, list and
 * report queries only meet this test's rows.
 */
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

        // Precio 40, 20 puntos reales; stock controlado en el mayorista 2 (un pack no es producto original)
        private async Task<int> Product(string name, int stock, bool original = true, List<ProductPackageBySaveProduct> contents = null)
        {
            var id = await _api.Product(new SaveProduct
            {
                ProductName = name, Price = 40, Category = "Línea A", ActivationPoints = 20, NetworkPoints = 10, PointsWholesale = 4, IsOriginalProduct = original,
                Active = true, productPackages = contents
            });
            await _api.Stock(2, id, stock);
            return id;
        }

        /// <summary>
        /// A pack holds quantity units of one original product, and buying n packs draws n ×
        /// quantity units of that product from stock.
        /// </summary>
        private Task<int> Pack(string name, int productId, int quantity) => Product(name, 0, false, [new() { productId = productId, quantity = quantity }]);

        /// <summary>
        /// Defaults to type 4, which listings show as Recompra, paid by Depósito at price 40; type
        /// 1 is the one the minimum points and amount checks refuse for a new user.
        /// </summary>
        private static RequestPurchases Purchase(int userId, int productId, int quantity, int typePurchaseId = 4, string typePayment = "Depósito", double price = 40) =>
            ApiFixture.PurchaseRequest(userId, productId, quantity, typePurchaseId, typePayment, price);

        private Task<ResponseSavePurchase> Save(RequestPurchases purchase) => _api.Call<ResponseSavePurchase>("Purchases/SavePurchase", purchase);

        /// <summary>
        /// Returns the quantity as text, so comparisons are made against strings such as 8.
        /// </summary>
        private string Stock(int productId) => _api.Sql($"SELECT Quantity FROM StoreInventory WHERE StoreId = 2 AND ProductId = {productId}");

        // Compra de 5 unidades (200) que el administrador pasa al día dado de 2001 (fuera de los periodos de las demás pruebas)
        private async Task<int> OldPurchase(int userId, int productId, double realPoints, string day)
        {
            var id = await _api.Purchase(userId, productId, 5);
            // The purchase is left Pendiente with 50 promotion points, so a later validation is
            // what writes the sponsor's bonuses.
            await _api.UpdatePurchase(id, day, realPoints, 50, "Pendiente");
            return id;
        }

        // Patrocinador y comprador en un periodo de red con su periodo de comisión de 2001, creado después de que se registraran
        private async Task<(int sponsor, int buyer, int commissionPeriod)> Network(string name, string buyerName, DateTime start, DateTime end)
        {
            var networkPeriod = await _api.NetworkPeriod(name, "Inactive");
            // The sponsor's user name is the buyer's, lower-cased with spaces turned into
            // underscores, plus _sponsor; both users get package 3.
            var sponsor = await _api.User(buyerName.ToLower().Replace(' ', '_') + "_sponsor", package: 3);
            var buyer = await _api.User(buyerName, sponsor, 3);
            await _api.Call<bool>("UserNetwork/GeneralRecalculationRange", new { NetworkPeriodId = networkPeriod });
            return (sponsor, buyer, await _api.CommissionPeriod(name, start, end, networkPeriod));
        }

        [Fact]
        public async Task CartChecksStockPromotionAndPricesByTypeOfPurchase()
        {
            var partner = await _api.User("pur_cart", package: 3);
            var entrepreneur = await _api.User("pur_cart_pack2", package: 2);
            var product = await Product("Pur Cart Té", 3);
            var pack = await Pack("Pur Cart Pack", product, 2);
            var yapa = await Pack("Pur Cart Yapa", product, 1);
            var puntaSal = await Pack("Pur Cart PuntaSal", product, 1);
            _api.Sql($"INSERT INTO PromotionProduct (ProductId, TypePromotion) VALUES ({yapa}, 'Include45'), ({puntaSal}, 'PuntaSal')");
            // Each call asks for an Addition to a fresh type 5 session in store 2; inCart puts
            // that many units of the same product in the cart already, and realPoints sets the
            // session's points for the promotion checks.
            Task<CalulatedStock> Add(int productId, int quantity, int userId, double realPoints = 0, int inCart = 0) => _api.Call<CalulatedStock>("StoreInventory/GetStockForProductAndStore", new RequestAddProductCart
            {
                productId = productId, quantity = quantity, process = "Addition",
                sessionPurchase = new SessionPurchase { UserId = userId, StoreId = 2, TypePurchaseId = 5, RealPoints = realPoints, purchaseDetail = inCart == 0 ? [] : [new() { ProductId = productId, Quantity = inCart }] }
            });

            // Consumo: 10 % de descuento del tipo de compra
            var added = await Add(product, 2, partner);
            Assert.True(added.isSuccess);
            var session = added.sessionPurchase;
            // For two units, gross is 2 × 40 = 80 and net is 80 less 10 % = 72, with 2 × 20 = 40
            // real points and 2 × 10 = 20 promotion points.
            Assert.Equal((2, 80.0, 72.0, 40.0, 20.0), (session.Quantity, session.GrossAmount, session.NetAmount, session.RealPoints, session.PromotionPoints));
            // A pack at price 40 also gets 10 % off, giving 36.
            Assert.Equal(36.0, (await Add(pack, 1, partner)).sessionPurchase.NetAmount);

            // Four units are asked against a stock of 3, and the message names 3 as the maximum.
            Assert.EndsWith("la cantida máxima permitida es de: 3 unidad(es)", (await Add(product, 4, partner)).message);
            // Two packs of 2 need 4 units of the product, above its stock of 3.
            Assert.Equal("Lo sentimos, actualmente no contamos con Stock suficiente del producto.", (await Add(pack, 2, partner)).message);
            // The user registered with package 2 is refused, while the partner with package 3 can
            // add yapas further down.
            Assert.Equal("Promocion válida desde Pack Premium en adelante", (await Add(yapa, 1, entrepreneur)).message);
            // The PuntaSal product is refused even for the package 3 partner.
            Assert.Equal("Lo sentimos, no cumple con los requisitos para adquirir este producto.", (await Add(puntaSal, 1, partner)).message);

            // Promoción 4+5 activa: 120 puntos dan 2 yapas, y las que ya están en el carrito cuentan
            await new PromotionBL().InsertPromotionAmount45(_api.Settings, new RequestInsertPromotionAmount45
            {
                PointsEvaluated = 60, Quantity = 1, StartDatePromotionEvaluation = DateTime.Now.AddDays(-1), EndDatePromotionEvaluation = DateTime.Now.AddDays(1),
                StartDatePromotionRun = DateTime.Now.AddDays(-1), EndDatePromotionRun = DateTime.Now.AddDays(1), Active = true, CreationTime = DateTime.Now, CreationUser = 1
            });
            // At 60 points per yapa, 120 points allow 120 / 60 × 1 = 2 yapas: one in the cart plus
            // one more passes, but two plus one is refused.
            Assert.True((await Add(yapa, 1, partner, 120, 1)).isSuccess);
            Assert.Equal("No cumple con los requisitos para agregar el producto", (await Add(yapa, 1, partner, 120, 2)).message);
            // Deactivating it keeps this promotion from applying to the carts of later tests that
            // share the database.
            _api.Sql("UPDATE PromotionAmount45 SET Active = 0 WHERE PointsEvaluated = 60");

            // Recompra: descuento del pack del cliente (Premium, 25 %)
            session.TypePurchaseId = 4;
            var recalculated = await _api.Call<SessionPurchase>("StoreInventory/NewCalculationByTypePurchase", session);
            Assert.Equal((60.0, 60.0), (recalculated.NetAmount, recalculated.purchaseDetail[0].SubtotalNetAmount));
        }

        [Fact]
        public async Task CheckoutSavesPurchaseWithDetailLowersStockAndCanjeWritesItsMovement()
        {
            var user = await _api.User("pur_buyer", package: 3);
            var product = await Product("Pur Checkout Café", 10);
            var pack = await Pack("Pur Checkout Pack", product, 3);

            var saved = await Save(Purchase(user, product, 2));
            Assert.Equal((true, "Successful purchase"), (saved.Status, saved.Message));
            // Two units at 40 give a net of 80 and 2 × 20 = 40 real points; both statuses start
            // Pendiente.
            Assert.Equal("80.00|40.00|Pendiente|Pendiente|2", _api.Sql($"SELECT CONCAT_WS('|', p.NetAmount, p.RealPoints, p.StatusPurchase, p.ShippingStatus, d.Quantity) FROM Purchase p JOIN PurchaseDetail d ON d.PurchaseId = p.PurchaseId WHERE p.UserId = {user} AND d.ProductId = {product}"));
            // Stock 10 - 2 = 8.
            Assert.Equal("8", Stock(product));
            // Un pack saca del stock sus productos originales: 2 packs de 3; borrar la compra los devuelve
            Assert.True((await Save(Purchase(user, pack, 2))).Status);
            // Two packs of 3 take 6 more units: 8 - 6 = 2.
            Assert.Equal("2", Stock(product));
            // The newest purchase of this user is the pack purchase, so deleting MAX(PurchaseId)
            // gives back its 6 units.
            await _api.Call<bool>("Purchases/DeletePurchase", new RequestDeletePurchase { purchaseId = int.Parse(_api.Sql($"SELECT MAX(PurchaseId) FROM Purchase WHERE UserId = {user}")) });
            Assert.Equal("8", Stock(product));

            // Canje: la compra queda validada y sale de la comisión por cobrar
            await _api.Call<bool>("MovementOfCommittees/SaveMovementOfCommitteesForAdmin", new { userId = user, concept = "Pur Comisión", amount = 100 });
            Assert.True((await Save(Purchase(user, product, 1, typePayment: "Canje"))).Status);
            // The Canje purchase is linked to a Salida movement of 40 that is already Realizado.
            Assert.Equal("Validada|40.00|Salida|Realizado", _api.Sql($"SELECT CONCAT_WS('|', p.StatusPurchase, m.Amount, m.TypeOfMovement, m.Status) FROM Purchase p JOIN MovementOfCommittees m ON m.PurchaseId = p.PurchaseId WHERE p.UserId = {user}"));
            // 8 - 1 = 7: a Canje still takes stock.
            Assert.Equal("7", Stock(product));
        }

        [Fact]
        public async Task CheckoutRefusals()
        {
            var partner = await _api.User("pur_refused", package: 3);
            var newcomer = await _api.User("pur_newcomer");
            var pending = await _api.User("pur_pending");
            var product = await Product("Pur Refusal Miel", 3);
            var pack = await Pack("Pur Refusal Pack", product, 2);
            var yapa = await Product("Pur Refusal Yapa", 50);
            // This type 1 purchase stays pending, which is what later refuses the same user with
            // the pending affiliation message; it is also the only purchase the count at the end
            // expects.
            Assert.True((await Save(Purchase(pending, yapa, 3, 1))).Status);
            // Promoción activa que pide demasiados puntos: no da ninguna yapa
            _api.Sql($"INSERT INTO PromotionProduct (ProductId, TypePromotion) VALUES ({yapa}, 'Include45')");
            await new PromotionBL().InsertPromotionAmount45(_api.Settings, new RequestInsertPromotionAmount45
            {
                PointsEvaluated = 100000, Quantity = 1, StartDatePromotionEvaluation = DateTime.Now.AddDays(-1), EndDatePromotionEvaluation = DateTime.Now.AddDays(1),
                StartDatePromotionRun = DateTime.Now.AddDays(-1), EndDatePromotionRun = DateTime.Now.AddDays(1), Active = true, CreationTime = DateTime.Now, CreationUser = 1
            });
            var zero = Purchase(partner, product, 1);
            zero.NetAmount = 0;
            // Each case targets one check: a zero net amount; too few points (1 × 20 < 50); too
            // low an amount (3 × 20 = 60 points pass, but price 30 keeps the amount under 100); a
            // pending affiliation; Canje with no commission; 4 units over a stock of 3; 2 packs
            // needing 4 units; and a yapa when the promotion allows none.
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
            // Only the pending user's first purchase was saved, and no refused checkout touched
            // stock.
            Assert.Equal("1", _api.Sql($"SELECT COUNT(*) FROM Purchase WHERE UserId IN ({partner}, {newcomer}, {pending})"));
            Assert.Equal("3", Stock(product));
        }

        [Fact]
        public async Task OwnPurchasesDeleteAndPaymentDepositCountingOnce()
        {
            var period = await _api.NetworkPeriod("Pur Periodo");
            var sponsor = await _api.User("pur_sponsor", package: 3);
            var buyer = await _api.User("pur_payer", sponsor, 3);
            var product = await Product("Pur Own Cacao", 10);
            // Saves a 2-unit purchase and then a 1-unit purchase, leaving stock at 10 - 3 = 7.
            await Save(Purchase(buyer, product, 2));
            await Save(Purchase(buyer, product, 1));

            // With one purchase per page there are 2 pages; page 2 holds the older 2-unit
            // purchase, so the list runs newest first.
            var page = await _api.Call<GetPurchasesByUserPagination>("Purchases/PurchasesByUserPagination", new RequestPurchasesByUser { number = 2, size = 1, userId = buyer });
            var first = Assert.Single(page.PurchasesByUsers);
            Assert.Equal((2, 80.0, 40.0, "Recompra", "Mayorista Lima", "Pendiente"), (page.TotalPages, first.NetAmount, first.RealPoints, first.TypePurchase, first.StoreName, first.StatusPurchase));
            var detail = await _api.Call<GetDetailPurchaseByPurchasePagination>("Purchases/DetailPurchasesByPurchasePagination", new RequestDetailPurchasesByPurchase { purchaseId = first.PurchaseId, number = 1, size = 10 });
            var line = Assert.Single(detail.DetailPurchaseByPurchases);
            // The line's network points are 2 × 10 = 20.
            Assert.Equal(("Pur Own Cacao", 2, 80.0, 20.0), (line.ProductName, line.Quantity, line.SubtotalNetAmount, line.SubtotalPointsNetwork));

            // Borrar la compra devuelve su unidad al stock
            var second = (await _api.Call<GetPurchasesByUserPagination>("Purchases/PurchasesByUserPagination", new RequestPurchasesByUser { number = 1, size = 1, userId = buyer })).PurchasesByUsers[0];
            Assert.Equal("7", Stock(product));
            await _api.Call<bool>("Purchases/DeletePurchase", new RequestDeletePurchase { purchaseId = second.PurchaseId });
            Assert.Equal("0", _api.Sql($"SELECT COUNT(*) FROM Purchase WHERE PurchaseId = {second.PurchaseId}"));
            Assert.Equal("8", Stock(product));
            // El depósito de la compra borrada falla y su error queda en el log
            await Assert.ThrowsAsync<HttpRequestException>(() => _api.Call<bool>("Purchases/SavePaymentDeposit", new RequestPaymentDeposit { PurchaseId = second.PurchaseId, ImageUrl = "pur_voucher.png", Bank = "BCP", OperatingNumber = "OP-78", PaymentDate = DateTime.Today }));
            // In LIKE, _ matches any one character, so the pattern fits whatever single character
            // sits between PurchaseId and the colon.
            Assert.Equal("1", _api.Sql($"SELECT COUNT(*) FROM ApplicationLog WHERE Message LIKE '%SavePaymentDeposit%PurchaseId_:{second.PurchaseId},%Error: %'"));

            // El segundo depósito de la misma compra no cuenta
            var deposit = new RequestPaymentDeposit { PurchaseId = first.PurchaseId, ImageUrl = "pur_voucher.png", Bank = "BCP", OperatingNumber = "OP-77", PaymentDate = DateTime.Today };
            await _api.Call<bool>("Purchases/SavePaymentDeposit", deposit);
            await _api.Call<bool>("Purchases/SavePaymentDeposit", deposit);
            Assert.Equal("1|OP-77", _api.Sql($"SELECT CONCAT_WS('|', COUNT(*), MAX(OperatingNumber)) FROM PaymentDeposit WHERE PurchaseId = {first.PurchaseId}"));
            Assert.Equal("pur_voucher.png", (await _api.Call<GetPurchasesByUserPagination>("Purchases/PurchasesByUserPagination", new RequestPurchasesByUser { number = 1, size = 1, userId = buyer })).PurchasesByUsers[0].ImageUrl);
            // The buyer's row holds a single credit of the 2-unit purchase, 40 real and 20
            // promotion points, and the sponsor's row holds only the 20 promotion points, so the
            // purchase's points were not counted twice.
            Assert.Equal("40.00|20.00", _api.Sql($"SELECT CONCAT_WS('|', RealPoints, PromotionPoints) FROM UserNetwork WHERE UserId = {buyer} AND NetworkPeriodId = {period}"));
            Assert.Equal("0.00|20.00", _api.Sql($"SELECT CONCAT_WS('|', RealPoints, PromotionPoints) FROM UserNetwork WHERE UserId = {sponsor} AND NetworkPeriodId = {period}"));
        }

        [Fact]
        public async Task AdminListsEditsAndUpdatesWritingBonusesOnlyWhenTurningValidada()
        {
            // The buyer and sponsor come from Network, with a commission period spanning the month
            // that the OldPurchase dates fall in.
            var (sponsor, buyer, commissionPeriod) = await Network("Pur Marzo 2001", "Pur Admin", new DateTime(2001, 3, 1), new DateTime(2001, 3, 31, 23, 59, 59));
            var product = await Product("Pur Admin Quinua", 10);
            var purchaseId = await OldPurchase(buyer, product, 100, "15/03/2001");
            var bl = new PurchaseBL();

            // Users are searched by name with the Red suffix that these test users carry, within
            // the purchase's month.
            var list = await bl.GetPurchaseForAdmin(_api.Settings, new RequestPurchaseForAdmin { number = 1, size = 10, names = "Pur Admin Red", startDateString = "01/03/2001", endDateString = "31/03/2001" });
            var row = Assert.Single(list.PurchaseForAdmin);
            // Ids come back as strings, the net amount is 5 × 40 = 200, and the date is given as
            // dd/MM/yyyy.
            Assert.Equal((purchaseId.ToString(), buyer.ToString(), 200.0, "Recompra", "Mayorista Lima", "15/03/2001"), (row.PurchaseId, row.UserId, row.NetAmount, row.NameTypePurchase, row.StoreName, row.RegistrationDate));
            var edit = await bl.GetEditPurchaseAndDetail(_api.Settings, new RequestEditPurchaseAndDetail { purchaseId = purchaseId, number = 1, size = 10 });
            Assert.Equal((100.0, 4, "Pendiente"), (edit.RealPoints, edit.TypePurchaseId, edit.StatusPurchase));
            Assert.Equal("Pur Admin Quinua", Assert.Single(edit.PurchaseDetailPagination.PurchaseDetailForAdmin).ProductName);
            var detail = await bl.GetPurchaseDetailForAdmin(_api.Settings, new RequestEditPurchaseAndDetail { purchaseId = purchaseId, number = 1, size = 10 });
            Assert.Equal((1, 5, 200.0), (detail.TotalPages, detail.PurchaseDetailForAdmin[0].Quantity, detail.PurchaseDetailForAdmin[0].SubtotalNetAmount));

            string Bonuses() => _api.Sql($"SELECT CONCAT_WS('|', PatronBonus, RetirementBonus) FROM UserCommission WHERE UserId = {sponsor} AND CommissionPeriodId = {commissionPeriod}");
            // Builds the admin update with a dd/MM/yyyy date and the given status; only the
            // status, and once the date, vary between calls.
            RequestUpdatePurchaseAdmin Update(string status) => new()
            {
                PurchaseId = purchaseId, CreationTime = "16/03/2001", RealPoints = 100, PromotionPoints = 50, TypePurchaseId = 4, StoreId = 2,
                TypePayment = "Depósito", StatusPurchase = status, ShippingStatus = "Pendiente", PointsWholesale = 8
            };
            Assert.True(await bl.UpdatePurchaseForAdmin(_api.Settings, Update("Pendiente")));
            // Saving as Pendiente writes no bonuses.
            Assert.Equal("0.00|0.00", Bonuses());
            var wrongDate = Update("Pendiente");
            wrongDate.CreationTime = "2001-03-16";
            // A date in another format makes the BL return false rather than throw.
            Assert.False(await bl.UpdatePurchaseForAdmin(_api.Settings, wrongDate));
            Assert.True(await bl.UpdatePurchaseForAdmin(_api.Settings, Update("Validada")));
            // Turning Validada writes the sponsor's bonuses: 60 and 10 from 100 real points, which
            // matches 60 % and 10 %, as in the next test's 50 → 30 and 5.
            Assert.Equal("60.00|10.00", Bonuses());
            Assert.True(await bl.UpdatePurchaseForAdmin(_api.Settings, Update("Validada")));
            // Saving Validada again leaves the bonuses unchanged, so they are written only when
            // the status changes.
            Assert.Equal("60.00|10.00", Bonuses());
            // The stored date is the edited day, and PointsWholesale keeps the 8 that was sent.
            Assert.Equal("2001-03-16|Validada|8.00", _api.Sql($"SELECT CONCAT_WS('|', DATE(CreationTime), StatusPurchase, PointsWholesale) FROM Purchase WHERE PurchaseId = {purchaseId}"));
        }

        [Fact]
        public async Task AdminValidatesShipsCountsAndDeletes()
        {
            var (sponsor, buyer, commissionPeriod) = await Network("Pur Febrero 2001", "Pur Valid", new DateTime(2001, 2, 1), new DateTime(2001, 2, 28, 23, 59, 59));
            var product = await Product("Pur Valid Maca", 10);
            var validated = await OldPurchase(buyer, product, 50, "10/02/2001");
            var deleted = await OldPurchase(buyer, product, 10, "11/02/2001");
            var bl = new PurchaseBL();
            // Tests in the api collection run one at a time, so only this test's changes move this
            // count.
            var pending = await bl.GetCountPendingPurchase(_api.Settings, new RequestStatusPurchase { statusPurchase = "Pendiente" });

            Assert.True(await bl.ValidatePurchase(_api.Settings, new RequestPurchaseId { purchaseId = validated }));
            Assert.True(await bl.ValidatePurchase(_api.Settings, new RequestPurchaseId { purchaseId = validated }));
            // Validating twice still leaves 30 and 5 (60 % and 10 % of 50 real points), so a
            // repeated validation adds nothing.
            Assert.Equal("Validada|30.00|5.00", _api.Sql($"SELECT CONCAT_WS('|', p.StatusPurchase, uc.PatronBonus, uc.RetirementBonus) FROM Purchase p, UserCommission uc WHERE p.PurchaseId = {validated} AND uc.UserId = {sponsor} AND uc.CommissionPeriodId = {commissionPeriod}"));
            await _api.Call<bool>("Purchases/ApprobeShippingStatusPurchase", new RequestPurchaseId { purchaseId = validated });
            Assert.Equal("Entregado", _api.Sql($"SELECT ShippingStatus FROM Purchase WHERE PurchaseId = {validated}"));
            // Validation took one purchase out of Pendiente.
            Assert.Equal(pending - 1, await bl.GetCountPendingPurchase(_api.Settings, new RequestStatusPurchase { statusPurchase = "Pendiente" }));

            var byWholesale = await _api.Call<GetPurchaseByWholesalePagination>("Purchases/GetPurchasesByWholesale", new RequestPurchaseByWholesale { number = 1, size = 1, storeId = 2, names = "Pur Valid Red", startDateString = "01/02/2001", endDateString = "28/02/2001" });
            // One row per page gives 2 pages for this user's month; the first row is the later
            // purchase, which is the one deleted below.
            Assert.Equal((2, deleted, "Pendiente"), (byWholesale.TotalPages, byWholesale.PurchasesByWholesale[0].PurchaseId, byWholesale.PurchasesByWholesale[0].StatusPurchase));
            // Filtering by purchaseId narrows the wholesale list to that purchase.
            var byId = await _api.Call<GetPurchaseByWholesalePagination>("Purchases/GetPurchasesByWholesale", new RequestPurchaseByWholesale { number = 1, size = 10, storeId = 2, purchaseId = validated, startDateString = "01/02/2001", endDateString = "28/02/2001" });
            Assert.Equal((validated, buyer), (Assert.Single(byId.PurchasesByWholesale).PurchaseId, byId.PurchasesByWholesale[0].UserId));

            await bl.DeletePurchase(_api.Settings, new RequestPurchaseId { purchaseId = deleted });
            // Deleting through the BL removes both the purchase and its detail lines.
            Assert.Equal("0|0", _api.Sql($"SELECT CONCAT_WS('|', (SELECT COUNT(*) FROM Purchase WHERE PurchaseId = {deleted}), (SELECT COUNT(*) FROM PurchaseDetail WHERE PurchaseId = {deleted}))"));
        }

        [Fact]
        public async Task ReportsWriteThePurchasesAndTheirDetail()
        {
            var buyer = await _api.User("Pur Report", package: 3);
            var product = await Product("Pur Report Kiwicha", 10);
            var purchaseId = await OldPurchase(buyer, product, 70, "20/04/2001");
            var request = new RequestPurchaseForReport { names = "Pur Report Red", startDateString = "01/04/2001", endDateString = "30/04/2001" };
            var bl = new PurchaseBL();

            // Each report call returns a file name under the API's static files; row 0 is the
            // header and row 1 holds this purchase.
            var purchases = new XSSFWorkbook(Path.Combine(ApiFixture.Root, "005_MelberaApi/StaticFiles/ReportPurchases", await bl.GeneratePurchaseReport(_api.Settings, request))).GetSheetAt(0);
            var header = purchases.GetRow(0);
            var cells = purchases.GetRow(1);
            // The purchases report writes ids as text but the total as a number, 5 × 40 = 200.
            Assert.Equal(("Id Compra", purchaseId.ToString(), "Fecha Registro", "20/04/2001", "Usuario", buyer.ToString(), "Monto Total", 200.0),
                (header.GetCell(0).StringCellValue, cells.GetCell(0).StringCellValue, header.GetCell(1).StringCellValue, cells.GetCell(1).StringCellValue,
                 header.GetCell(5).StringCellValue, cells.GetCell(5).StringCellValue, header.GetCell(8).StringCellValue, cells.GetCell(8).NumericCellValue));
            var detail = new XSSFWorkbook(Path.Combine(ApiFixture.Root, "005_MelberaApi/StaticFiles/ReportDetailPurchases", await bl.GenerateDetailPurchaseReport(_api.Settings, request))).GetSheetAt(0);
            var row = detail.GetRow(1);
            // The detail report writes the purchase id as a number, with the user's name in column
            // 2, the product in column 8 and its quantity of 5 in column 9.
            Assert.Equal((purchaseId, "Pur Report Red", "Pur Report Kiwicha", 5.0), ((int)row.GetCell(0).NumericCellValue, row.GetCell(2).StringCellValue, row.GetCell(8).StringCellValue, row.GetCell(9).NumericCellValue));
        }

        [Fact]
        public async Task PromotionsAreAddedListedEditedAndDeleted()
        {
            var bl = new PromotionBL();
            var start = new DateTime(2001, 5, 1);
            // With one row per page, TotalPages equals the number of promotions, so it rises by
            // one after the insert.
            var before = (await bl.GetPromotionAmount45Admin(_api.Settings, new RequestPromotionAmount45ForAdmin { number = 1, size = 1 })).TotalPages;

            var inserted = await bl.InsertPromotionAmount45(_api.Settings, new RequestInsertPromotionAmount45
            {
                PointsEvaluated = 777, Quantity = 3, StartDatePromotionEvaluation = start, EndDatePromotionEvaluation = start.AddDays(10),
                StartDatePromotionRun = start.AddDays(11), EndDatePromotionRun = start.AddDays(20), Active = true, CreationTime = DateTime.Now, CreationUser = 1
            });
            Assert.True(inserted.Status);
            var page = await bl.GetPromotionAmount45Admin(_api.Settings, new RequestPromotionAmount45ForAdmin { number = 1, size = 1 });
            // Page 1 holds the new promotion, so the list runs newest first.
            var promotion = Assert.Single(page.PromotionAmount45ForAdmins);
            Assert.Equal((777.0, 3, start.AddDays(11)), (promotion.PointsEvaluated, promotion.Quantity, promotion.StartDatePromotionRun));
            Assert.Equal(before + 1, page.TotalPages);

            var id = new RequestPromotionAmountId { promotionAmountId = promotion.PromotionAmountId };
            // The update changes the points, quantity and run end and turns the promotion
            // inactive, which the detail read below confirms.
            Assert.True((await bl.UpdatePromotionAmount45(_api.Settings, new RequestUpdatePromotionAmount45
            {
                PromotionAmountId = promotion.PromotionAmountId, PointsEvaluated = 888, Quantity = 4, StartDatePromotionEvaluation = start, EndDatePromotionEvaluation = start.AddDays(10),
                StartDatePromotionRun = start.AddDays(11), EndDatePromotionRun = start.AddDays(25), Active = false, LastModifierTime = DateTime.Now, LastModifierUser = 1
            })).Status);
            var detail = await bl.GetDetailPromotionAmount45(_api.Settings, id);
            Assert.Equal((888.0, 4, start.AddDays(25), false), (detail.PointsEvaluated, detail.Quantity, detail.EndDatePromotionRun, detail.Active));

            Assert.True((await bl.DeletePromotionAmount45(_api.Settings, id)).Status);
            // Deletion removes the row itself, not just a flag.
            Assert.Equal("0", _api.Sql($"SELECT COUNT(*) FROM PromotionAmount45 WHERE PromotionAmountId = {promotion.PromotionAmountId}"));
        }
    }
}
