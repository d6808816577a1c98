/*
 * Exercises the store and store-inventory endpoints end to end against the shared API fixture,
 * checking results both through API reads and through direct SQL queries on the tables behind
 * them. Each test builds its own stores and products, with names carrying a test prefix, and then
 * filters every list by that prefix. The private MakeInventory helper gives four of the tests the
 * same warehouse: one active product with 12 units and one inactive product with 7 units. The
 * report test opens the generated spreadsheet from the API's static files folder with NPOI.
 */
using NPOI.XSSF.UserModel;
using Welmetro.Entities;

namespace Melbera.Tests
{
    // Tiendas, perfil del mayorista e inventario de tiendas
    [Collection("api")]
    public class StoreTests
    {
        /// <summary>
        /// One fixture instance is shared by every class in the "api" collection, so data written
        /// by one test stays visible to the others.
        /// </summary>
        private readonly ApiFixture _api;

        public StoreTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public async Task StoreIsSavedListedAndUpdated()
        {
            // The store is active and not a warehouse, which is what later puts it in the shopping
            // list.
            await _api.Call<bool>("Store/SaveStore", new { storeName = "ST17 Tienda Sur", address = "Av. Sur 17", reference = "Plaza", phone = "917", mail = "sur@st17.example", orderList = 9, latitude = -12.5, longitude = -77.25, active = true, isWarehouse = false, creationUser = 1 });

            // The "ST17 Tienda" filter must match only this store for Assert.Single to pass, so no
            // other test may create a store with that prefix.
            var page = await _api.Call<GetStoreForAdminPagination>("Store/GetStoreForAdmin", new { number = 1, size = 10, storeName = "ST17 Tienda" });
            var store = Assert.Single(page.storeForAdmin);
            // With one match and a page size of 10, both the total pages and the current page are
            // 1.
            Assert.Equal((1, 1, "Av. Sur 17", "917", 9, false, true), (page.totalPages, page.page, store.Address, store.Phone, store.OrderList, store.IsWarehouse, store.Active));
            // Latitude is compared exactly; -12.5 is exactly representable as a double, so the
            // round trip does not lose precision.
            Assert.Contains(await _api.Call<List<StoresForShopping>>("Store/GetStoresForShopping"), x => x.StoreId == store.StoreId && x.Latitude == -12.5);

            // The update turns the store inactive and makes it a warehouse. Either change could
            // remove it from the shopping list, and the admin list is expected to keep it.
            await _api.Call<bool>("Store/UpdateStore", new { storeId = store.StoreId, storeName = "ST17 Tienda Sur B", address = "Av. Sur 18", reference = "Parque", phone = "918", mail = "sur@st17.example", orderList = 9, latitude = -12.75, longitude = -77.5, active = false, isWarehouse = true, creationUser = 1 });

            var detail = await _api.Call<StoreDetailForAdmin>("Store/DetailStoreForAdmin", new { storeId = store.StoreId });
            Assert.Equal(("ST17 Tienda Sur B", "Parque", -12.75, -77.5, false, true), (detail.StoreName, detail.Reference, detail.Latitude, detail.Longitude, detail.Active, detail.IsWarehouse));
            // The same update that removes the store from the shopping list leaves it in
            // GetStoresForAdmin, which still returns the StoresForShopping shape.
            Assert.DoesNotContain(await _api.Call<List<StoresForShopping>>("Store/GetStoresForShopping"), x => x.StoreId == store.StoreId);
            Assert.Contains(await _api.Call<List<StoresForShopping>>("Store/GetStoresForAdmin"), x => x.StoreId == store.StoreId && x.StoreName == "ST17 Tienda Sur B");
        }

        [Fact]
        public async Task WholesaleSeesItsIndexAndUpdatesItsProfile()
        {
            // SaveStore le abre su saldo disponible en 0, que el administrador sube
            var storeId = await _api.Store("ST17 Mayorista Perfil");
            // Balance raises the zero balance opened by SaveStore to 750.5, and the index must
            // report that exact amount.
            await _api.Balance(storeId, 750.5);

            var index = await _api.Call<InformationWholesale>("Store/GetIndexInformationWholesale", new { storeId });
            Assert.Equal(("ST17 Mayorista Perfil", 750.5), (index.StoreName, index.Amount));

            // The update returns true, and the fields sent are then read back one by one through
            // GetInformationWholesaleProfile.
            Assert.True(await _api.Call<bool>("Store/UpdateInformationWholesaleProfile", new { storeId, address = "Jr. Dos 2", phone = "955", mail = "perfil@st17.example", delegateName = "Ana Ruiz", ruc = "20555", bank = "BCP", bankAccount = "191-1", interbankAccount = "002-191" }));

            var profile = await _api.Call<InformationWholesaleProfile>("Store/GetInformationWholesaleProfile", new { storeId });
            Assert.Equal(("ST17 Mayorista Perfil", "Jr. Dos 2", "955", "perfil@st17.example", "Ana Ruiz", "20555", "BCP", "191-1", "002-191"),
                (profile.StoreName, profile.Address, profile.Phone, profile.Mail, profile.DelegateName, profile.Ruc, profile.Bank, profile.BankAccount, profile.InterbankAccount));
        }

        [Fact]
        public async Task InventoryIsListedPerStoreAndPerProduct()
        {
            // The inactive product's id is discarded because this test only needs it through the
            // name filter.
            var (storeId, activeId, _) = await MakeInventory("ST18 Inventario Lista");

            var stores = await _api.Call<GetStoreInventoryForAdminPagination>("StoreInventory/GetStoreInventoryForAdminPagination", new { number = 1, size = 5, storeName = "ST18 Inventario Lista" });
            // The store row's quantity is the total across both products: 12 active units plus 7
            // inactive units gives 19.
            Assert.Equal((storeId, 19), (Assert.Single(stores.StoreInventoryForAdmin).StoreId, stores.StoreInventoryForAdmin[0].Quantity));
            // Un almacén no lleva saldo disponible
            Assert.Equal("0", _api.Sql($"SELECT COUNT(*) FROM AvailableBalance WHERE StoreId = {storeId}"));

            // A page size of 1 puts each of the two matching products on its own page, so page 2
            // of 2 is requested.
            var admin = await _api.Call<GetDetailStoreInventoryForAdminPagination>("StoreInventory/GetDetailStoreInventoryForAdminPagination", new { number = 2, size = 1, storeId, productName = "ST18 Inventario Lista" });
            Assert.Equal((2, 2), (admin.TotalPages, admin.Page));
            var row = Assert.Single(admin.DetailStoreInventoryForAdmin);
            // The admin view includes the inactive product B with its 7 units and FreeStock false.
            Assert.Equal(("ST18 Inventario Lista B", 7, false), (row.ProductName, row.Quantity, row.FreeStock));

            // La vista de la propia tienda muestra solo productos activos
            var own = await _api.Call<GetDetailStoreInventoryForAdminPagination>("StoreInventory/GetDetailStoreInventoryByStoreId", new { number = 1, size = 10, storeId, productName = "ST18 Inventario Lista" });
            // Only product A is active, so this filtered view has a single page with A's 12 units
            // and FreeStock true.
            Assert.Equal((1, activeId, 12, true), (own.TotalPages, Assert.Single(own.DetailStoreInventoryForAdmin).ProductId, own.DetailStoreInventoryForAdmin[0].Quantity, own.DetailStoreInventoryForAdmin[0].FreeStock));
        }

        [Fact]
        public async Task AdminUpdatesStockAndTheChangeIsLogged()
        {
            var (storeId, productId, _) = await MakeInventory("ST18 Inventario Stock");
            // The inventory row id is read straight from the table because no endpoint call in
            // this test returns it.
            var inventoryId = int.Parse(_api.Sql($"SELECT StoreInventoryId FROM StoreInventory WHERE StoreId = {storeId} AND ProductId = {productId}"));

            // The return value 1 is checked as well as the stock change.
            Assert.Equal(1, await _api.Call<int>("StoreInventory/UpdateStockForAdmin", new { storeInventoryId = inventoryId, decrease = 2, increase = 10, freeStock = false }));

            // Starting from 12, a decrease of 2 and an increase of 10 give 12 - 2 + 10 = 20.
            // FreeStock false is stored as 0, so the expected text is "20/0".
            Assert.Equal("20/0", _api.Sql($"SELECT CONCAT(Quantity, '/', FreeStock) FROM StoreInventory WHERE StoreInventoryId = {inventoryId}"));
            // The log message must match the whole text exactly, including the "WholesaleId"
            // label, which here carries the inventory id.
            Assert.Equal("1", _api.Sql($"SELECT COUNT(*) FROM ApplicationLog WHERE Message = 'StoreInventoryManager - UpdateStockForAdmin - WholesaleId: {inventoryId} Decrease:2 Increase:10'"));
        }

        [Fact]
        public async Task InventoryReportIsWrittenAsXlsx()
        {
            var (storeId, _, _) = await MakeInventory("ST18 Inventario Reporte");

            // The endpoint returns only a file name, which is joined below with the static report
            // folder under the repository root.
            var file = await _api.Call<string>("StoreInventory/GenerateStoreInventoryReport", new { storeId });

            // The workbook is disposed at the end of the test by the using declaration.
            using var workbook = new XSSFWorkbook(Path.Combine(ApiFixture.Root, "005_MelberaApi/StaticFiles/ReportStoreInventory", file));
            var sheet = workbook.GetSheet("Stock");
            Assert.Equal(("Producto", "Cantidad"), (sheet.GetRow(0).GetCell(0).StringCellValue, sheet.GetRow(0).GetCell(1).StringCellValue));
            // The loop covers rows 1 to LastRowNum, skipping the header row 0. Single fails if
            // product A appears more or less than once.
            var row = Enumerable.Range(1, sheet.LastRowNum).Select(sheet.GetRow).Single(x => x.GetCell(0).StringCellValue == "ST18 Inventario Reporte A");
            // NPOI returns numeric cells as double, so the 12 units are compared as 12.0.
            Assert.Equal(12.0, row.GetCell(1).NumericCellValue);
        }

        [Fact]
        public async Task WarehouseStockIsCheckedForAProduct()
        {
            var (storeId, productId, _) = await MakeInventory("ST18 Inventario Almacen");

            // Asking for exactly the 12 units in stock is allowed, and the product's name and 35.5
            // price come back with "Ok".
            var enough = await _api.Call<CalulatedStockWarehouse>("StoreInventory/GetStockForWarehouse", new { productId, storeId, quantity = 12 });
            Assert.Equal(("Ok", "ST18 Inventario Almacen A", 35.5), (enough.Message, enough.productStore.ProductName, enough.productStore.Price));

            var over = await _api.Call<CalulatedStockWarehouse>("StoreInventory/GetStockForWarehouse", new { productId, storeId, quantity = 13 });
            // Asking for 13, one more than the stock, produces a message that ends by naming the
            // 12-unit limit.
            Assert.EndsWith("la cantida máxima permitida es de: 12 unidad(es)", over.Message);
        }

        // Almacén con un producto activo (12 u., stock controlado) y otro inactivo (7 u., stock libre), nombrados como el almacén:
        // el inactivo entra al inventario al guardarse el almacén, el activo al guardarse él
        private async Task<(int storeId, int activeId, int inactiveId)> MakeInventory(string storeName)
        {
            // The inactive product must be created before the store, because it is saving the
            // store that adds it to the inventory.
            var inactiveId = await _api.Product(new SaveProduct { ProductName = storeName + " B", Price = 20 });
            var storeId = await _api.Store(storeName, true);
            // The active product is created after the store, so it enters the inventory when the
            // product itself is saved.
            var activeId = await _api.Product(new SaveProduct { ProductName = storeName + " A", Price = 35.5, Active = true });
            await _api.Stock(storeId, activeId, 12);
            // The trailing false lines up with the FreeStock false later asserted for product B.
            // Product A gets the default and is asserted as true.
            await _api.Stock(storeId, inactiveId, 7, false);
            return (storeId, activeId, inactiveId);
        }
    }
}
