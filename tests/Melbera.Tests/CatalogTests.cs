/*
 * Checks the catalog, lookup, document and home page routes end to end against the shared API and
 * database. Tests either call the client library classes with the fixture's settings or reach
 * routes directly through Call, and they seed rows with the fixture helpers or with raw SQL.
 * Because every test shares one database, each names its rows with a Cat prefix and filters by it.
 * Some assertions rely on rows the setup script created.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Welmetro.Logic;

namespace Melbera.Tests
{
    [Collection("api")]
    public class CatalogTests
    {
        private readonly ApiFixture _api;

        public CatalogTests(ApiFixture api)
        {
            _api = api;
        }

        /// <summary>
        /// Both statements run in one mariadb session, so LAST_INSERT_ID is the id of this insert.
        /// The INSERT prints nothing, so the id is the first output line.
        /// </summary>
        private int Insert(string sql) => int.Parse(_api.Sql(sql + "; SELECT LAST_INSERT_ID()"));

        [Fact]
        public async Task LocationsListDepartmentsThenProvincesThenDistricts()
        {
            var departmentId = Insert("INSERT INTO Department (DepartmentName) VALUES ('Cat Dept')");
            var provinceId = Insert($"INSERT INTO Province (DepartmentId, ProvinceName) VALUES ({departmentId}, 'Cat Prov')");
            // B is inserted before A, so the A, B order expected below comes from the route
            // sorting by name, not by insert order.
            _api.Sql($"INSERT INTO District (ProvinceId, DistrictName) VALUES ({provinceId}, 'Cat Dist B'), ({provinceId}, 'Cat Dist A')");
            var bl = new LocationBL();

            // An empty RequestLocation lists every department, so only containment can be checked.
            Assert.Contains(await bl.GetDepartmentForAdmin(_api.Settings, new RequestLocation()), x => x.DepartmentId == departmentId && x.DepartmentName == "Cat Dept");
            // The department is new, so its one province is the only one listed.
            var province = Assert.Single(await bl.GetProvinceForAdmin(_api.Settings, new RequestLocation { LocationId = departmentId }));
            Assert.Equal((provinceId, "Cat Prov"), (province.ProvinceId, province.ProvinceName));
            var districts = await bl.GetDistrictForAdmin(_api.Settings, new RequestLocation { LocationId = provinceId });
            Assert.Equal(new[] { "Cat Dist A", "Cat Dist B" }, districts.Select(x => x.DistrictName));
        }

        [Fact]
        public async Task PacksComeToTheDropDown()
        {
            var packages = await new PackageBL().GetPackageDropDown(_api.Settings);

            // Pack 3 is not created here; it comes from the freshly set up database.
            Assert.Contains(packages, x => x.PackageId == 3 && x.NamePackage == "Pack Premium");
        }

        [Fact]
        public async Task TypesOfPurchaseAndPayment()
        {
            // Without a package the user stays without a pack. With package 2 the fixture assigns
            // that pack and activates the account.
            var newcomer = await _api.User("cat_newcomer");
            var partner = await _api.User("cat_partner", package: 2);

            // Sin pack solo afiliación; con pack, afiliación a un pack mayor y las demás compras
            var forNewcomer = await _api.Call<List<TypePurchases>>("TypePurchase/GetTypePurchases", newcomer);
            // The user id goes as a bare JSON number body. A user without a pack is offered types
            // 1, 2 and 3, and the second is priced 300.
            Assert.Equal(new[] { 1, 2, 3 }, forNewcomer.Select(x => x.TypePurchaseId));
            Assert.Equal(300, forNewcomer[1].PriceToPurchase);
            var forPartner = await _api.Call<List<TypePurchases>>("TypePurchase/GetTypePurchases", partner);
            // With pack 2 the offer becomes types 3, 4 and 5, and the third carries subtype 2 with
            // a 0.10 discount.
            Assert.Equal(new[] { 3, 4, 5 }, forPartner.Select(x => x.TypePurchaseId));
            Assert.Equal((2, 0.10), (forPartner[2].SubTypePurchaseId, forPartner[2].Discount));

            var purchaseBL = new PurchaseBL();
            var forEdit = await purchaseBL.GetTypePurchasesForEditPurchase(_api.Settings);
            Assert.Equal("Recompra", forEdit.Single(x => x.TypePurchaseId == 4).NameTypePurchase);
            // With no body this parameterless route is called with GET.
            var payments = await _api.Call<List<TypePayment>>("TypePayment/GetTypePayments");
            Assert.Equal(new[] { "Depósito", "Canje" }, payments.Select(x => x.NameTypePayment));
            var paymentsForEdit = await purchaseBL.GetTypePaymentsForEditPurchase(_api.Settings);
            Assert.Equal(new[] { 1, 2 }, paymentsForEdit.Select(x => x.TypePaymentId));

            // El 3 tiene hora de inicio y ninguna de fin; el 5 solo una hora de fin, que ya pasó
            _api.Sql("INSERT INTO TypePurchaseWholesale (TypePurchaseWholesaleId, NameTypePurchase, HasRuleStartTime, RuleStartTime, HasRuleEndTime, RuleEndTime) VALUES (3, 'Desde las 0', 1, '0', 0, NULL), (5, 'Hasta las 0', 0, NULL, 1, '0')");
            // Rows 1, 2 and 4 come from the setup script, and of the two rows inserted above only
            // 3 is listed. The fixed ids 3 and 5 must not exist yet, which holds once per
            // recreated database.
            var wholesale = await _api.Call<List<TypePurchaseWholesaleForOrder>>("TypePurchaseWholesale/GetTypePurchaseWholesaleForOrder");
            Assert.Equal(new[] { 1, 2, 3, 4 }, wholesale.Select(x => x.TypePurchaseWholesaleId));
            Assert.Equal(500, wholesale[1].MinimumAmount);
        }

        [Fact]
        public async Task ShopCatalogPagesByNameAndLeavesOutInactiveAndNonWholesale()
        {
            // Each tuple is number, price, active, wholesale visible and multipack. Points are 4
            // and 3 times the number, so CatShop 1 has 4 activation and 3 network points.
            foreach (var (number, price, active, visualisable, multipack) in new[] { (1, 10.5, true, true, 6), (2, 20, true, true, 1), (3, 30, true, false, 1), (4, 40, false, true, 1) })
            {
                await _api.Product(new SaveProduct
                {
                    ProductName = $"CatShop {number}", Price = price, ActivationPoints = 4 * number, NetworkPoints = 3 * number, Active = active, WholesaleVisualisable = visualisable, Multipack = multipack
                });
            }

            // A page size of 1000 puts every active product on page 1, giving one total page as
            // long as fewer than 1000 are listed.
            var all = await _api.Call<GetProductsPagination>("Product/ProductsPagination", new RequestProductPagination { number = 1, size = 1000 });
            Assert.Equal(1, all.TotalPages);
            var first = all.ProductStore.Single(x => x.ProductName == "CatShop 1");
            // Activation points come back as RealPoints: 4 × 1 = 4, and network points 3 × 1 = 3.
            Assert.Equal((10.5, 4.0, 3.0), (first.Price, first.RealPoints, first.NetworkPoints));
            // CatShop 4 is inactive and left out of the shop listing.
            Assert.DoesNotContain(all.ProductStore, x => x.ProductName == "CatShop 4");

            // 3 activos de a 2: la última página trae 1
            var byName = await _api.Call<GetProductsPagination>("Product/ProductsByNamePagination", new RequestProductByNamePagination { number = 2, size = 2, name = "CatShop" });
            // Three active matches at 2 per page make 2 pages, and page 2 holds only the third by
            // name.
            Assert.Equal((2, 2), (byName.Page, byName.TotalPages));
            Assert.Equal("CatShop 3", Assert.Single(byName.ProductStore).ProductName);

            var wholesale = await _api.Call<GetProductsPaginationForWholesale>("Product/ProductsWholesalePagination", new RequestProductWholesalePagination { number = 1, size = 10, productName = "CatShop" });
            Assert.Equal(1, wholesale.TotalPages);
            // CatShop 3 is not wholesale visible and CatShop 4 is inactive, which leaves 1 and 2.
            // CatShop 1 keeps its multipack of 6.
            Assert.Equal(new[] { "CatShop 1", "CatShop 2" }, wholesale.ProductStore.Select(x => x.ProductName));
            Assert.Equal(6, wholesale.ProductStore[0].Multipack);
        }

        [Fact]
        public async Task ProductSavedLoadedForEditAndUpdatedWithItsPackContents()
        {
            // Two original products serve as the pack's contents.
            var originalA = await _api.Product(new SaveProduct { ProductName = "CatOrig A", IsOriginalProduct = true, Active = true });
            var originalB = await _api.Product(new SaveProduct { ProductName = "CatOrig B", IsOriginalProduct = true, Active = true });
            var bl = new ProductBL();

            Assert.True(await _api.Call<bool>("Product/SaveProduct", new SaveProduct
            {
                ProductName = "CatAdmin Pack", Description = "Pack de prueba", Price = 99.5, Category = "Packs", ActivationPoints = 40, NetworkPoints = 30,
                PointsWholesale = 5, Discount = 0.1, Active = true, WholesaleVisualisable = true, Multipack = 1, CodeGalletix = "G-1",
                productPackages = new List<ProductPackageBySaveProduct> { new() { productId = originalA, quantity = 2 }, new() { productId = originalB, quantity = 1 } }
            }));
            // Filtering by the CatAdmin prefix matches only the pack.
            var listed = Assert.Single((await bl.GetProductForAdmin(_api.Settings, new RequestProductForAdmin { number = 1, size = 10, productName = "CatAdmin" })).ProductForAdmin);
            Assert.Equal((99.5, 40.0, true), (listed.Price, listed.ActivationPoints, listed.Active));

            var edit = await bl.GetProductForEdit(_api.Settings, new RequestGetProductForEdit { productId = listed.ProductId });
            Assert.Equal(("Pack de prueba", "Packs", 0.1, "G-1", 5.0), (edit.Description, edit.Category, edit.Discount, edit.CodeGalletix, edit.PointsWholesale));
            // Contents come back with product names, A first and then B.
            Assert.Equal(new[] { ("CatOrig A", 2), ("CatOrig B", 1) }, edit.productPackages.Select(x => (x.productName, x.quantity)));

            edit.ProductName = "CatAdmin Pack 2";
            edit.Price = 120;
            edit.Active = false;
            // The new list replaces the old contents rather than adding to them, so only B with
            // quantity 3 should remain.
            edit.productPackages = new List<ProductPackageBySaveProduct> { new() { productId = originalB, quantity = 3 } };
            Assert.True(await _api.Call<bool>("Product/UpdateProduct", edit));
            var updated = await bl.GetProductForEdit(_api.Settings, new RequestGetProductForEdit { productId = listed.ProductId });
            // ActivationPoints was not changed and stays 40.
            Assert.Equal(("CatAdmin Pack 2", 120.0, false, 40.0), (updated.ProductName, updated.Price, updated.Active, updated.ActivationPoints));
            Assert.Equal(("CatOrig B", 3), (updated.productPackages.Single().productName, updated.productPackages.Single().quantity));

            // Un paquete mal escrito no se guarda y su error queda en el log
            updated.productPackageJson = "[{productId:";
            // A malformed productPackageJson makes both the update and the save return false
            // instead of an error status.
            Assert.False(await _api.Call<bool>("Product/UpdateProduct", updated));
            Assert.False(await _api.Call<bool>("Product/SaveProduct", new SaveProduct { ProductName = "CatAdmin Roto", productPackageJson = "[{productId:" }));
            // Counts one SaveProduct and one UpdateProduct error line in ApplicationLog. This
            // holds only while no other test logs those errors.
            Assert.Equal("1|1", _api.Sql("SELECT CONCAT(SUM(Message LIKE 'ProductManager - SaveProduct - Error: %'), '|', SUM(Message LIKE 'ProductManager - UpdateProduct - Error: %')) FROM ApplicationLog"));

            // La administración sigue viendo el producto inactivo
            var byId = await bl.GetProductForAdmin(_api.Settings, new RequestProductForAdmin { number = 1, size = 10, productId = listed.ProductId });
            // The product is inactive after the update, yet the admin listing by id still returns
            // it.
            Assert.False(Assert.Single(byId.ProductForAdmin).Active);
            var dropDown = await bl.GetDropDownProduct(_api.Settings, new RequestProductAutocomplete { productName = "CatOrig" });
            // Autocomplete on the CatOrig prefix returns both originals in id order; the pack does
            // not match.
            Assert.Equal(new[] { originalA, originalB }, dropDown.Select(x => x.ProductId));
        }

        [Fact]
        public async Task DocumentsInsertedListedUpdatedAndDeleted()
        {
            var bl = new InformationFilesBL();
            // The same filter is reused for the admin and the user listings.
            var search = new RequestInformationFiles { number = 1, size = 10, description = "CatDoc" };
            // File type 2 comes from the setup script.
            Assert.Contains(await bl.GetListFileType(_api.Settings), x => x.fileTypeId == 2 && x.nameFileType == "Reglamento");

            Assert.True(await bl.InsertInformationFiles(_api.Settings, new RequestInsertInformationFiles { description = "CatDoc manual", fileName = "cat-manual.pdf", fileTypeId = 2, active = true }));
            var row = Assert.Single((await bl.GetInformationFilesForAdmin(_api.Settings, search)).InformationFilesForAdmin);
            Assert.Equal(("cat-manual.pdf", "Reglamento", true), (row.fileName, row.nameFileType, row.active));
            var forUser = await _api.Call<GetInformationFilesForUserPagination>("InformationFiles/GetDocumentsForUser", search);
            Assert.Equal("CatDoc manual", Assert.Single(forUser.InformationFilesForUsers).description);

            var id = new RequestInformationFilesId { informationFilesId = row.informationFilesId };
            // Changes every field, including the file type and the active flag.
            Assert.True(await bl.UpdateInformationFiles(_api.Settings, new RequestUpdateInformationFiles
            {
                informationFilesId = row.informationFilesId, description = "CatDoc manual 2", fileName = "cat-manual-2.pdf", fileTypeId = 3, active = false
            }));
            var detail = await bl.GetDetailInformationFilesForAdmin(_api.Settings, id);
            Assert.Equal(("CatDoc manual 2", "cat-manual-2.pdf", 3, false), (detail.description, detail.fileName, detail.fileTypeId, detail.active));
            // Inactivo: el usuario ya no lo ve
            Assert.Empty((await _api.Call<GetInformationFilesForUserPagination>("InformationFiles/GetDocumentsForUser", search)).InformationFilesForUsers);

            // After the delete, the admin listing with the same filter is empty.
            Assert.True(await bl.DeleteInformationFiles(_api.Settings, id));
            Assert.Empty((await bl.GetInformationFilesForAdmin(_api.Settings, search)).InformationFilesForAdmin);
        }

        [Fact]
        public async Task HomePageListsSlidersAdvertisingLeadersAndProducts()
        {
            // Two statements run in one Sql call, one row for each home page list.
            _api.Sql("INSERT INTO Slider (Title, ImageName) VALUES ('Cat slide', 'cat-slide.png'); INSERT INTO Advertising (Title, ImageName) VALUES ('Cat ad', 'cat-ad.png')");
            await _api.NetworkPeriod("cat_home", "Inactive");
            var leaderId = await _api.User("cat_leader");
            // RangeId 4 is reported below as range name Oro. The MainLeader row puts the user on
            // the leaders list.
            _api.Sql($"UPDATE UserNetwork SET RangeId = 4 WHERE UserId = {leaderId}; INSERT INTO MainLeader (UserId, ImageName) VALUES ({leaderId}, 'cat-leader.png')");
            var productId = await _api.Product(new SaveProduct { ProductName = "CatHome", ImageName = "cat-home.png", Price = 15, Active = true });
            // A ProductIndex row puts the product on the home product list.
            _api.Sql($"INSERT INTO ProductIndex (ProductId) VALUES ({productId})");

            Assert.Contains(await _api.Call<List<SlidersPresentation>>("IndexPresentation/GetSlidersPresentation"), x => x.Title == "Cat slide" && x.ImageName == "cat-slide.png");
            Assert.Contains(await _api.Call<List<AdvertisingPresentation>>("IndexPresentation/GetAdvertisingsPresentation"), x => x.Title == "Cat ad" && x.ImageName == "cat-ad.png");
            var leader = (await _api.Call<List<MainLeadersPresentation>>("IndexPresentation/GetMainLeadersPresentation")).Single(x => x.UserId == leaderId);
            // The full name is Names then LastName, which Register sets to the user name and Red.
            Assert.Equal(("cat_leader Red", "Oro", "cat-leader.png"), (leader.FullName, leader.RangeName, leader.ImageName));
            Assert.Contains(await _api.Call<List<ProductsIndexPresentation>>("IndexPresentation/GetProductsIndexPresentation"), x => x.ProductId == productId && x.Price == 15 && x.ImageName == "cat-home.png");
        }
    }
}
