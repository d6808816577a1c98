/*
 * Exercises commission movements and store balances through MovementOfCommitteesBL,
 * AvailableBalanceBL and raw API calls. It covers incomes written from a commission period, a
 * user's payout request that an admin settles, extra admin incomes with running pending amounts,
 * the Excel report of movements, and a store's balance raised and lowered. Each test builds its
 * own users, periods or store through the shared ApiFixture and filters its reads down to them.
 */
using NPOI.XSSF.UserModel;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Welmetro.Logic;

namespace Melbera.Tests
{
    // Movimientos de comisión (cobros) y saldo disponible
    [Collection("api")]
    public class MovementTests
    {
        private readonly ApiFixture _api;

        public MovementTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public async Task CommissionsToBeReceivedWriteOneMovementPerUserWithCommission()
        {
            // Socios de la red registrados antes del periodo; el administrador fija sus comisiones: 60, 30 y 0
            await _api.NetworkPeriod("mv31 Red", "Inactive");
            var users = new List<int>();
            for (var i = 1; i <= 3; i++)
            {
                users.Add(await _api.User($"mv31-{i}"));
            }
            var period = await _api.CommissionPeriod("mv31 Periodo", new DateTime(2006, 1, 1), new DateTime(2006, 1, 31));
            // The expected movement of 60 for this user equals 50 + 10 of the figures passed here;
            // the third user gets no commission and so no movement.
            await _api.Commission(users[0], period, 50, 0, 0, 10);
            await _api.Commission(users[1], period, 30, 0, 0, 0);
            var bl = new MovementOfCommitteesBL();

            // The assertion below expects exactly one movement per user after both runs, so a
            // second run must not duplicate rows.
            for (var i = 0; i < 2; i++)
            {
                // Dos veces: los ingresos del periodo se borran antes de volver a registrarse
                Assert.True(await bl.InsertComissionTobeReceived(_api.Settings, new RequestCommissionPeriodId { CommissionPeriodId = period }));
            }

            var page = await bl.GetMovementOfCommitteesForAdmin(_api.Settings, new RequestMovementOfCommittees { number = 1, size = 10, commissionPeriodId = period });
            // Other tests write movements too, so rows are narrowed to these users and ordered by
            // id before comparing.
            Assert.Equal($"{users[0]} Ingreso mv31 Periodo 60 Realizado, {users[1]} Ingreso mv31 Periodo 30 Realizado",
                string.Join(", ", page.MovementOfCommitteesForAdmin.Where(x => users.Contains(x.UserId)).OrderBy(x => x.UserId).Select(x => $"{x.UserId} {x.TypeOfMovement} {x.Concept} {x.Amount} {x.Status}")));
        }

        [Fact]
        public async Task UserRequestsPayoutAndAdminUpdatesAddsListsAndReports()
        {
            var user = await _api.User("mv31-carla");
            var bl = new MovementOfCommitteesBL();
            await bl.SaveMovementOfCommitteesForAdmin(_api.Settings, new RequestSaveMovementOfCommitteesByAdmin { userId = user, concept = "mv31 Comision", amount = 100 });

            Assert.True(await _api.Call<bool>("MovementOfCommittees/SaveMovementOfCommittees", new { userId = user, concept = "Retiro", receipt = "R-31", fileName = "r31.png", amount = 40 }));
            var own = await _api.Call<GetMovementOfCommitteesPagination>("MovementOfCommittees/GetMovementOfCommitteesForUser", new { number = 1, size = 10, userId = user });
            var payout = own.MovementOfCommitteesForUsers[0];
            // Two movements exist: the 100 income and this payout, which is listed first; its
            // pending amount is 100 - 40 = 60.
            Assert.Equal((2, "Salida", "Pendiente", 40.0, 60.0), (own.MovementOfCommitteesForUsers.Count, payout.TypeOfMovement, payout.Status, payout.Amount, payout.PendingAmount));

            Assert.True(await bl.UpdateMovementOfCommitteesForAdmin(_api.Settings, new RequestUpdateMovementOfCommitteesByAdmin { movementOfCommitteesId = payout.MovementOfCommitteesId, userId = user, concept = "Retiro", amount = 40, status = "Realizado", fileName = "pago31.png", observation = "Pagado BCP" }));
            var detail = await bl.GetDetailMovementOfCommittees(_api.Settings, new RequestMovementOfCommitteesId { movementOfCommitteesId = payout.MovementOfCommitteesId });
            // The receipt sent with the user's request survives the admin update, and settling the
            // payout leaves the pending amount at 60.
            Assert.Equal(("mv31-carla Red", "Realizado", "Pagado BCP", "R-31", 60.0), (detail.NamesUser, detail.Status, detail.Observation, detail.Receipt, detail.PendingAmount));

            Assert.True(await bl.SaveMovementOfCommitteesForAdmin(_api.Settings, new RequestSaveMovementOfCommitteesByAdmin { userId = user, concept = "mv31 Ajuste", amount = 15 }));
            var incomes = await bl.GetMovementOfCommitteesForAdmin(_api.Settings, new RequestMovementOfCommittees { number = 1, size = 10, userId = user, typeOfMovement = "Ingreso" });
            // Incomes come newest first, each with the pending amount at that moment: 100 after
            // the first income, then 60 + 15 = 75 after the payout and the adjustment.
            Assert.Equal("mv31 Ajuste 15 75, mv31 Comision 100 100", string.Join(", ", incomes.MovementOfCommitteesForAdmin.Select(x => $"{x.Concept} {x.Amount} {x.PendingAmount}")));

            var file = await bl.GetMovementOfCommitteesForReport(_api.Settings, new RequestMovementOfCommitteesForReport { userId = user });
            // The report call returns only a file name, which is read here from the API's static
            // files folder; row index 2 holds the payout, with columns 1, 3, 4, 6 and 7 for name,
            // type, concept, amount and pending amount.
            var row = new XSSFWorkbook(Path.Combine(ApiFixture.Root, "005_MelberaApi/StaticFiles/ReportMovementOfCommittees", file)).GetSheetAt(0).GetRow(2);
            Assert.Equal(("mv31-carla Red", "Salida", "Retiro", 40.0, 60.0), (row.GetCell(1).StringCellValue, row.GetCell(3).StringCellValue,
                row.GetCell(4).StringCellValue, row.GetCell(6).NumericCellValue, row.GetCell(7).NumericCellValue));
        }

        [Fact]
        public async Task AvailableBalanceIsIncreasedDecreasedAndListed()
        {
            var store = await _api.Store("mv32 Mayorista");
            await _api.Balance(store, 100);
            var bl = new AvailableBalanceBL();

            Assert.True(await bl.UpdateAvailableBalance(_api.Settings, new RequestUpdateAvailableBalance { storeId = store, increase = 250, decrease = 70.5, LastModifierTime = DateTime.Now }));
            var page = await bl.GetAvailableBalanceForAdmin(_api.Settings, new RequestAvailableBalanceForAdmin { number = 1, size = 10, storeId = store });
            var row = Assert.Single(page.AvailableBalanceForAdmin);
            // The store starts at 100, so 100 + 250 - 70.5 = 279.5.
            Assert.Equal(("mv32 Mayorista", 279.5, 1), (row.StoreName, row.Amount, page.TotalPages));
        }
    }
}
