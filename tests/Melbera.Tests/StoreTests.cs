using NPOI.XSSF.UserModel;
using Welmetro.Entities;

namespace Melbera.Tests
{
    // Trabajos 17 (tiendas y perfil del mayorista) y 18 (inventario de tiendas)
    [Collection("api")]
    public class StoreTests
    {
        private readonly ApiFixture _api;

        public StoreTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public async Task StoreIsSavedListedAndUpdated()
        {
            Assert.True(await _api.Call<bool>("Store/SaveStore", new { storeName = "ST17 Tienda Sur", address = "Av. Sur 17", reference = "Plaza", phone = "917", mail = "sur@st17.example", orderList = 9, latitude = -12.5, longitude = -77.25, active = true, isWarehouse = false, creationUser = 1 }));

            var page = await _api.Call<GetStoreForAdminPagination>("Store/GetStoreForAdmin", new { number = 1, size = 10, storeName = "ST17 Tienda" });
            var store = Assert.Single(page.storeForAdmin);
            Assert.Equal((1, 1, "Av. Sur 17", "917", 9, false, true), (page.totalPages, page.page, store.Address, store.Phone, store.OrderList, store.IsWarehouse, store.Active));
            Assert.Contains(await _api.Call<List<StoresForShopping>>("Store/GetStoresForShopping"), x => x.StoreId == store.StoreId && x.Latitude == -12.5);

            Assert.True(await _api.Call<bool>("Store/UpdateStore", new { storeId = store.StoreId, storeName = "ST17 Tienda Sur B", address = "Av. Sur 18", reference = "Parque", phone = "918", mail = "sur@st17.example", orderList = 9, latitude = -12.75, longitude = -77.5, active = false, isWarehouse = true, creationUser = 1 }));

            var detail = await _api.Call<StoreDetailForAdmin>("Store/DetailStoreForAdmin", new { storeId = store.StoreId });
            Assert.Equal(("ST17 Tienda Sur B", "Parque", -12.75, -77.5, false, true), (detail.StoreName, detail.Reference, detail.Latitude, detail.Longitude, detail.Active, detail.IsWarehouse));
            Assert.DoesNotContain(await _api.Call<List<StoresForShopping>>("Store/GetStoresForShopping"), x => x.StoreId == store.StoreId);
            Assert.Contains(await _api.Call<List<StoresForShopping>>("Store/GetStoresForAdmin"), x => x.StoreId == store.StoreId && x.StoreName == "ST17 Tienda Sur B");
        }

        [Fact]
        public async Task WholesaleSeesItsIndexAndUpdatesItsProfile()
        {
            var storeId = int.Parse(_api.Sql("INSERT INTO Store (StoreName, Address) VALUES ('ST17 Mayorista Perfil', 'Jr. Uno 1'); SELECT LAST_INSERT_ID()"));
            _api.Sql($"INSERT INTO AvailableBalance (StoreId, Amount) VALUES ({storeId}, 750.5)");

            var index = await _api.Call<InformationWholesale>("Store/GetIndexInformationWholesale", new { storeId });
            Assert.Equal(("ST17 Mayorista Perfil", 750.5), (index.StoreName, index.Amount));

            Assert.True(await _api.Call<bool>("Store/UpdateInformationWholesaleProfile", new { storeId, address = "Jr. Dos 2", phone = "955", mail = "perfil@st17.example", delegateName = "Ana Ruiz", ruc = "20555", bank = "BCP", bankAccount = "191-1", interbankAccount = "002-191" }));

            var profile = await _api.Call<InformationWholesaleProfile>("Store/GetInformationWholesaleProfile", new { storeId });
            Assert.Equal(("ST17 Mayorista Perfil", "Jr. Dos 2", "955", "perfil@st17.example", "Ana Ruiz", "20555", "BCP", "191-1", "002-191"),
                (profile.StoreName, profile.Address, profile.Phone, profile.Mail, profile.DelegateName, profile.Ruc, profile.Bank, profile.BankAccount, profile.InterbankAccount));
        }

        [Fact]
        public async Task InventoryIsListedPerStoreAndPerProduct()
        {
            var (storeId, activeId, _) = MakeInventory("ST18 Inventario Lista");

            var stores = await _api.Call<GetStoreInventoryForAdminPagination>("StoreInventory/GetStoreInventoryForAdminPagination", new { number = 1, size = 5, storeName = "ST18 Inventario Lista" });
            Assert.Equal((storeId, 19), (Assert.Single(stores.StoreInventoryForAdmin).StoreId, stores.StoreInventoryForAdmin[0].Quantity));

            var admin = await _api.Call<GetDetailStoreInventoryForAdminPagination>("StoreInventory/GetDetailStoreInventoryForAdminPagination", new { number = 2, size = 1, storeId, productName = "ST18" });
            Assert.Equal((2, 2), (admin.TotalPages, admin.Page));
            var row = Assert.Single(admin.DetailStoreInventoryForAdmin);
            Assert.Equal(("ST18 Producto B", 7, false), (row.ProductName, row.Quantity, row.FreeStock));

            // La vista de la propia tienda muestra solo productos activos
            var own = await _api.Call<GetDetailStoreInventoryForAdminPagination>("StoreInventory/GetDetailStoreInventoryByStoreId", new { number = 1, size = 10, storeId, productName = "" });
            Assert.Equal((1, activeId, 12, true), (own.TotalPages, Assert.Single(own.DetailStoreInventoryForAdmin).ProductId, own.DetailStoreInventoryForAdmin[0].Quantity, own.DetailStoreInventoryForAdmin[0].FreeStock));
        }

        [Fact]
        public async Task AdminUpdatesStockAndTheChangeIsLogged()
        {
            var (storeId, productId, _) = MakeInventory("ST18 Inventario Stock");
            var inventoryId = int.Parse(_api.Sql($"SELECT StoreInventoryId FROM StoreInventory WHERE StoreId = {storeId} AND ProductId = {productId}"));

            Assert.Equal(1, await _api.Call<int>("StoreInventory/UpdateStockForAdmin", new { storeInventoryId = inventoryId, decrease = 2, increase = 10, freeStock = false }));

            Assert.Equal("20/0", _api.Sql($"SELECT CONCAT(Quantity, '/', FreeStock) FROM StoreInventory WHERE StoreInventoryId = {inventoryId}"));
            Assert.Equal("1", _api.Sql($"SELECT COUNT(*) FROM ApplicationLog WHERE Message = 'StoreInventoryManager - UpdateStockForAdmin - WholesaleId: {inventoryId} Decrease:2 Increase:10'"));
        }

        [Fact]
        public async Task InventoryReportIsWrittenAsXlsx()
        {
            var (storeId, _, _) = MakeInventory("ST18 Inventario Reporte");

            var file = await _api.Call<string>("StoreInventory/GenerateStoreInventoryReport", new { storeId });

            using var workbook = new XSSFWorkbook(Path.Combine(ApiFixture.Root, "005_MelberaApi/StaticFiles/ReportStoreInventory", file));
            var sheet = workbook.GetSheet("Stock");
            Assert.Equal(("Producto", "Cantidad"), (sheet.GetRow(0).GetCell(0).StringCellValue, sheet.GetRow(0).GetCell(1).StringCellValue));
            Assert.Equal(("ST18 Producto A", 12.0), (sheet.GetRow(1).GetCell(0).StringCellValue, sheet.GetRow(1).GetCell(1).NumericCellValue));
            Assert.Equal(2, sheet.LastRowNum);
        }

        [Fact]
        public async Task WarehouseStockIsCheckedForAProduct()
        {
            var (storeId, productId, _) = MakeInventory("ST18 Inventario Almacen");

            var enough = await _api.Call<CalulatedStockWarehouse>("StoreInventory/GetStockForWarehouse", new { productId, storeId, quantity = 12 });
            Assert.Equal(("Ok", "ST18 Producto A", 35.5), (enough.Message, enough.productStore.ProductName, enough.productStore.Price));

            var over = await _api.Call<CalulatedStockWarehouse>("StoreInventory/GetStockForWarehouse", new { productId, storeId, quantity = 13 });
            Assert.EndsWith("la cantida máxima permitida es de: 12 unidad(es)", over.Message);
        }

        // Tienda con un producto activo (12 u., stock controlado) y otro inactivo (7 u., stock libre)
        private (int storeId, int activeId, int inactiveId) MakeInventory(string storeName)
        {
            var storeId = int.Parse(_api.Sql($"INSERT INTO Store (StoreName, IsWarehouse) VALUES ('{storeName}', 1); SELECT LAST_INSERT_ID()"));
            var activeId = int.Parse(_api.Sql("INSERT INTO Product (ProductName, Price, Active) VALUES ('ST18 Producto A', 35.5, 1); SELECT LAST_INSERT_ID()"));
            var inactiveId = int.Parse(_api.Sql("INSERT INTO Product (ProductName, Price, Active) VALUES ('ST18 Producto B', 20, 0); SELECT LAST_INSERT_ID()"));
            _api.Sql($"INSERT INTO StoreInventory (StoreId, ProductId, Quantity, FreeStock) VALUES ({storeId}, {activeId}, 12, 1), ({storeId}, {inactiveId}, 7, 0)");
            return (storeId, activeId, inactiveId);
        }
    }
}
