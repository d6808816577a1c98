/*
 * Exercises commission periods, per-user commissions, bonus recalculation and commission reports
 * through the API. Each test builds its own network period, users, commission period and purchases
 * with the fixture, using the prefixes cm27 to cm30 to keep its rows apart. It then checks the
 * results through CommissionBL, CommissionPeriodBL or direct routes. Reports are written by the
 * API as workbook files, which are read back with NPOI.
 */
using Melbera.Entities.Request;
using Melbera.Logic;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Welmetro.Logic;

namespace Melbera.Tests
{
    // Periodos de comisión, comisiones, recálculo de bonos y reportes de comisión
    [Collection("api")]
    public class CommissionTests
    {
        private readonly ApiFixture _api;

        public CommissionTests(ApiFixture api)
        {
            _api = api;
        }


        [Fact]
        public async Task CommissionPeriodIsCreatedPagedDetailedAndUpdated()
        {
            var bl = new CommissionPeriodBL();
            foreach (var month in new[] { 1, 2 })
            {
                // Creates two inactive periods, for January and February 2003.
                await bl.CreateCommissionPeriod(_api.Settings, new RequestCreateCommissionPeriod { PeriodName = $"cm27 Mes {month}", StartDate = new DateTime(2003, month, 1), EndDate = new DateTime(2003, month, 28), Status = "Inactive", CreationUser = 1 });
            }

            // Page 2 of size 1 returns month 1, so month 2 is listed first. Two matches make 2
            // pages.
            var page = await bl.GetCommissionPeriodForAdmin(_api.Settings, new RequestCommissionPeriodForAdmin { number = 2, size = 1, periodName = "cm27" });
            var row = Assert.Single(page.commissionPeriodForAdmin);
            Assert.Equal(("cm27 Mes 1", new DateTime(2003, 1, 28), "Inactive", 2), (row.periodName, row.endDate, row.status, page.totalPages));

            // Network period 9 is stored just as given and read back below.
            await bl.UpdateCommissionPeriod(_api.Settings, new RequestUpdateCommissionPeriod { CommissionPeriodId = row.commissionPeriodId, PeriodName = "cm27 Enero", NetworkPeriodId = 9, StartDate = new DateTime(2003, 1, 1), EndDate = new DateTime(2003, 1, 31), Status = "Inactive", LastModifierUser = 1 });
            var detail = await bl.GetCommissionPeriodDetailForAdmin(_api.Settings, new RequestCommissionPeriodId { CommissionPeriodId = row.commissionPeriodId });
            Assert.Equal(("cm27 Enero", 9, new DateTime(2003, 1, 31)), (detail.PeriodName, detail.NetworkPeriodId, detail.EndDate));

            // The edited name also appears in the commission client's period list.
            Assert.Contains(await new CommissionBL().GetComissionPeriodForComission(_api.Settings), x => x.CommissionPeriodId == row.commissionPeriodId && x.PeriodName == "cm27 Enero");
            Assert.Contains(await _api.Call<List<CommissionPeriodDropDown>>("ComissionPeriod/ListAllCommissionPeriod"), x => x.PeriodName == "cm27 Mes 2");
        }

        [Fact]
        public async Task CommissionPeriodActiveSwitchesOnlyWhenTheActiveOneHasEnded()
        {
            // Otras clases pueden dejar periodos activos: se apartan mientras dura la prueba
            _api.Sql("UPDATE CommissionPeriod SET Status = 'cm27-aparte' WHERE Status = 'Active'");
            try
            {
                var network1 = await _api.NetworkPeriod("cm27 Red 1");
                var network2 = await _api.NetworkPeriod("cm27 Red 2", "Inactive");
                var first = await _api.CommissionPeriod("cm27 Activo", new DateTime(1991, 1, 1), DateTime.Now.AddDays(5), network1, "Active");
                var second = await _api.CommissionPeriod("cm27 Siguiente", new DateTime(1991, 2, 1), new DateTime(1991, 2, 28), network2);
                var bl = new CommissionPeriodBL();

                // The active period still has 5 days to run, so this call leaves it active.
                await _api.Call<bool>("ComissionPeriod/CommissionPeriodActive");
                Assert.Equal(first, (await bl.GetCommissionPeriodActive(_api.Settings)).CommissionPeriodId);

                // El administrador cierra el periodo activo
                await bl.UpdateCommissionPeriod(_api.Settings, new RequestUpdateCommissionPeriod { CommissionPeriodId = first, PeriodName = "cm27 Activo", NetworkPeriodId = network1, StartDate = new DateTime(1991, 1, 1), EndDate = DateTime.Now.AddDays(-1), Status = "Active", LastModifierUser = 1 });
                // With the active period ended yesterday, the call moves activation to the second
                // period together with its network period.
                await _api.Call<bool>("ComissionPeriod/CommissionPeriodActive");
                var active = await bl.GetCommissionPeriodActive(_api.Settings);
                Assert.Equal((second, "cm27 Siguiente", network2), (active.CommissionPeriodId, active.PeriodName, active.NetworkPeriodId));
                // Reads the first period's status, then the two network periods ordered by id:
                // network1 is closed and network2 is opened.
                Assert.Equal("Inactive Inactive Active", _api.Sql($"SELECT CONCAT((SELECT Status FROM CommissionPeriod WHERE CommissionPeriodId = {first}), ' ', " +
                    $"(SELECT GROUP_CONCAT(Status ORDER BY NetworkPeriodId SEPARATOR ' ') FROM NetworkPeriod WHERE NetworkPeriodId IN ({network1}, {network2})))"));
            }
            finally
            {
                // Runs even on failure. Every cm27 period goes inactive and the parked periods get
                // Active back, so other classes see the active period they had.
                _api.Sql("UPDATE CommissionPeriod SET Status = 'Inactive' WHERE PeriodName LIKE 'cm27%'; UPDATE CommissionPeriod SET Status = 'Active' WHERE Status = 'cm27-aparte'");
            }
        }

        [Fact]
        public async Task CommissionIsShownToTheUserAndListedDetailedAndEditedByAdmin()
        {
            // Socio registrado antes de que se creara el periodo: el periodo le da su fila de comisión
            await _api.NetworkPeriod("cm28 Red", "Inactive");
            // The user is created after the network period and before the commission period.
            var user = await _api.User("cm28");
            var period = await _api.CommissionPeriod("cm28 Periodo", new DateTime(2004, 1, 1), new DateTime(2004, 1, 31));
            // Bonuses of 60, 20, 5 and 15 add up to the total of 100.
            var commission = await _api.Commission(user, period, 60, 20, 5, 15);
            // The admin credits 70 and the user withdraws 25; CommissionToBeCollected of 45 below
            // equals 70 less 25.
            await _api.Call<bool>("MovementOfCommittees/SaveMovementOfCommitteesForAdmin", new { userId = user, concept = "cm28 Comisión", amount = 70 });
            await _api.Call<bool>("MovementOfCommittees/SaveMovementOfCommittees", new { userId = user, concept = "Retiro", amount = 25 });

            var own = await _api.Call<CommissionByUser>("UserCommission/GetCommissionByUser", new { userId = user, commissionPeriodId = period });
            Assert.Equal((commission, 60.0, 100.0, 100.0, 45.0), (own.CommissionId, own.PatronBonus, own.TotalCommission, own.HistoricalCommission, own.CommissionToBeCollected));

            var bl = new CommissionBL();
            // The names filter matches the full name cm28 Red.
            var page = await bl.GetUserCommissionForAdmin(_api.Settings, new RequestUserCommissionForAdmin { number = 1, size = 10, names = "cm28 Red", commissionPeriodId = period });
            var row = Assert.Single(page.UserCommissionForAdmin);
            Assert.Equal((user, "Red", "cm28 Periodo", 100.0, 1), (row.UserId, row.LastName, row.PeriodName, row.TotalCommission, page.TotalPages));

            Assert.True(await bl.UpdateCommissionUserByCommissionId(_api.Settings, new RequestUpdateCommissionByCommissionId { CommissionId = commission, PatronBonus = 70, RetirementBonus = 20, RtiBonus = 5, ExtraBonus = 12.5 }));
            var detail = await bl.GetDetailCommissionByCommissionId(_api.Settings, new RequestCommissionId { CommissionId = commission });
            Assert.Equal((70.0, 20.0, 12.5), (detail.PatronBonus, detail.RetirementBonus, detail.ExtraBonus));
        }

        [Fact]
        public async Task BonusesAreRebuiltByLevelPercentageRangeAndPack()
        {
            // Red E -> A -> B -> C -> D y G directo de B; D compra 200 puntos en el periodo
            var network = await _api.NetworkPeriod("cm29 Red", "Inactive");
            // Maps each letter to a user id. GetValueOrDefault("") gives 0, so E has no patron.
            var users = new Dictionary<string, int>();
            // nombre, patrocinador, pack, rango, PP, VG
            foreach (var (name, patron, pack, range, pp, vg) in new[] { ("E", "", 3, 4, 100, 2000), ("A", "E", 1, 1, 100, 1500), ("B", "A", 1, 4, 100, 900), ("C", "B", 1, 1, 200, 400), ("D", "C", 1, 1, 200, 200), ("G", "B", 1, 1, 250, 250) })
            {
                // Each user is created after its patron, so the patron's id already exists.
                users[name] = await _api.User("cm29-" + name, users.GetValueOrDefault(patron), pack);
                // Range and points are set directly on the user's row for this network period.
                _api.Sql($"UPDATE UserNetwork SET RangeId = {range}, RealPoints = {pp}, PromotionPoints = {vg} WHERE UserId = {users[name]} AND NetworkPeriodId = {network}");
            }
            var period = await _api.CommissionPeriod("cm29 Periodo", new DateTime(2002, 3, 1), new DateTime(2002, 3, 31), network);
            // D compra 200 puntos, validada por el administrador el 10/03/2002
            var product = await _api.Product(new SaveProduct { ProductName = "cm29 Producto", Price = 40, IsOriginalProduct = true, Active = true });
            // The purchase is validated on 10/03/2002, inside the March 2002 period, with 200 real
            // and 200 promotion points.
            await _api.UpdatePurchase(await _api.Purchase(users["D"], product), "10/03/2002", 200, 200, typePurchaseId: 1);

            var bl = new CommissionBL();
            var request = new RequestCommissionPeriodId { CommissionPeriodId = period };
            // The second pass gives the same numbers only if each recalculation clears its earlier
            // bonus first.
            for (var i = 0; i < 2; i++)
            {
                // Dos veces: cada recálculo limpia su bono del periodo antes de volver a calcularlo
                Assert.True(await bl.RecalculationPatronBonus(_api.Settings, request));
                Assert.True(await bl.RecalculationRetirementBonus(_api.Settings, request));
                Assert.True(await bl.RecalculationRTIBonus(_api.Settings, request));
                Assert.True(await _api.Call<bool>("UserCommission/RecalculationTeamBonus", request));
            }

            // Patrocinio 60/30/30/20 % (A sin pack 2), jubilación 10/20/30/30 % (A sin rango 2), RTI 5 % del VG desde Bronce,
            // equipo de B (2 directos élite): bono de patrocinio de sus directos (120) hasta el límite de 100; E tiene un solo directo
            var page = await bl.GetUserCommissionForAdmin(_api.Settings, new RequestUserCommissionForAdmin { number = 1, size = 10, names = "cm29", commissionPeriodId = period });
            // D's 200 points give patron bonuses of C 60 % = 120, B 30 % = 60, A 0 and E 20 % =
            // 40, and retirement bonuses of C 10 % = 20, B 20 % = 40, A 0 and E 30 % = 60. RTI is
            // 5 % of VG: E 2000 gives 100 and B 900 gives 45. Totals are E 40+60+100 = 200, B
            // 60+40+45 plus a 100 team bonus = 245, and C 120+20 = 140. Rows come in creation
            // order.
            Assert.Equal("cm29-E 40/60/100/200 cm29-A 0/0/0/0 cm29-B 60/40/45/245 cm29-C 120/20/0/140 cm29-D 0/0/0/0 cm29-G 0/0/0/0", string.Join(" ", page.UserCommissionForAdmin
                .Select(x => $"{x.Names} {x.PatronBonus}/{x.RetirementBonus}/{x.RtiBonus}/{x.TotalCommission}")));

            var top = await _api.Call<CommissionByUser>("UserCommission/GetCommissionByUser", new { userId = users["E"], commissionPeriodId = period });
            // E is four levels above D, so its 40 and 60 sit at level 4, and level 1 stays empty.
            Assert.Equal((40.0, 0.0, 60.0), (top.DetailPatronBonus.Level4, top.DetailPatronBonus.Level1, top.detailRetirementBonus.Level4));
        }

        [Fact]
        public async Task CommissionReportsWriteTheirRows()
        {
            var network = await _api.NetworkPeriod("cm30 Red", "Inactive");
            // Pack 1 also sets the account to Active, which the network report shows.
            var user = await _api.User("cm30", package: 1);
            _api.Sql($"UPDATE UserNetwork SET RealPoints = 120, PromotionPoints = 800 WHERE UserId = {user} AND NetworkPeriodId = {network}");
            var period = await _api.CommissionPeriod("cm30 Periodo", new DateTime(2005, 1, 1), new DateTime(2005, 1, 31), network);
            // Bonuses of 30, 10, 5 and 2.5 add up to 47.5.
            await _api.Commission(user, period, 30, 10, 5, 2.5);
            var bl = new CommissionBL();
            var request = new RequestCommissionPeriodId { CommissionPeriodId = period };

            // Columns read here: 0 period name, 1 user id, 3 last name, 4 patron bonus, 8 total.
            var general = Row(await bl.GetReportGeneralCommission(_api.Settings, request), user);
            Assert.Equal(("cm30 Periodo", user, "Red", 30.0, 47.5), (general.GetCell(0).StringCellValue, (int)general.GetCell(1).NumericCellValue,
                general.GetCell(3).StringCellValue, general.GetCell(4).NumericCellValue, general.GetCell(8).NumericCellValue));

            // Columns read here: 4 real points, 5 promotion points, 6 account status, 11 total.
            var withNetwork = Row(await bl.GetReportNetworkWithCommission(_api.Settings, request), user);
            Assert.Equal((user, 120.0, 800.0, "Active", 47.5), ((int)withNetwork.GetCell(1).NumericCellValue, withNetwork.GetCell(4).NumericCellValue,
                withNetwork.GetCell(5).NumericCellValue, withNetwork.GetCell(6).StringCellValue, withNetwork.GetCell(11).NumericCellValue));
        }

        // Fila del reporte (carpeta ReportCommission de la API) cuyo usuario es el dado
        private static IRow Row(string file, int user)
        {
            // The client gets only the file name, so the workbook is opened from the API project's
            // ReportCommission folder.
            var sheet = new XSSFWorkbook(Path.Combine(ApiFixture.Root, "005_MelberaApi/StaticFiles/ReportCommission", file)).GetSheetAt(0);
            // Row 0 is the header, so rows 1 to LastRowNum are searched for the user id in column
            // 1. If no row matches, First throws.
            return Enumerable.Range(1, sheet.LastRowNum).Select(sheet.GetRow).First(x => (int)x.GetCell(1).NumericCellValue == user);
        }
    }
}
