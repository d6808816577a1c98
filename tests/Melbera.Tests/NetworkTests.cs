/*
 * Covers the network side of the program: network periods created, edited and listed by an admin,
 * sponsor trees and their feed, points and range recalculation, and the user's dashboard. Id
 * registers a user under an optional sponsor, and Validated adds an affiliation purchase that an
 * admin validates with given points and age. SetPoints and Network write and read UserNetwork rows
 * straight through SQL, so each test can set a starting state and check the stored outcome of a
 * recalculation.
 */
using Melbera.Entities.Request;
using Melbera.Logic;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Welmetro.Logic;

namespace Melbera.Tests
{
    [Collection("api")]
    public class NetworkTests
    {
        private readonly ApiFixture _api;

        public NetworkTests(ApiFixture api)
        {
            _api = api;
        }

        /// <summary>
        /// A patron of 0 registers the user without a sponsor; such a user's PatronId reads back as
        /// 0.
        /// </summary>
        private Task<int> Id(string userName, int patron = 0) => _api.User(userName, patron);

        // Compra de afiliación que el administrador valida con los puntos dados, hace los días dados
        private async Task Validated(int userId, double realPoints, double promotionPoints, int daysAgo = 0)
        {
            var productId = await _api.Product(new SaveProduct { ProductName = "nt_product", Price = 40, IsOriginalProduct = true, Active = true });
            // daysAgo moves the purchase date back by that many days, sent as dd/MM/yyyy text, so
            // a test can place a purchase in an older period.
            await _api.UpdatePurchase(await _api.Purchase(userId, productId, 3, 1), DateTime.Now.AddDays(-daysAgo).ToString("dd/MM/yyyy"), realPoints, promotionPoints);
        }

        /// <summary>
        /// pp goes to RealPoints and vg to PromotionPoints, bypassing any recalculation.
        /// </summary>
        private void SetPoints(int userId, int period, int pp, int vg) =>
            _api.Sql($"UPDATE UserNetwork SET RealPoints = {pp}, PromotionPoints = {vg} WHERE UserId = {userId} AND NetworkPeriodId = {period}");

        /// <summary>
        /// The default columns read back as text such as 100.00 120.00, with two decimals each.
        /// </summary>
        private string Network(int userId, int period, string columns = "CONCAT(RealPoints, ' ', PromotionPoints)") =>
            _api.Sql($"SELECT {columns} FROM UserNetwork WHERE UserId = {userId} AND NetworkPeriodId = {period}");

        [Fact]
        public async Task AdminManagesNetworkPeriodsThroughBL()
        {
            var bl = new NetworkPeriodBL();
            var settings = _api.Settings;
            var previous = await _api.NetworkPeriod("nt_per_previous");
            var member = await Id("nt_per_member");

            await bl.CreateNetworkPeriod(settings, new RequestCreateNetworkPeriod
            {
                PeriodName = "nt_period_a", StartDate = DateTime.Today.AddDays(-1), EndDate = DateTime.Today.AddDays(30), Status = "Active", CreationUser = 1
            });
            var page = await bl.GetNetworkPeriodForAdmin(settings, new RequestNetworkPeriodForAdmin { number = 1, size = 5, periodName = "nt_period_a" });
            // Filtering by the unique name must yield exactly one period, whose id drives the rest
            // of the test.
            var id = Assert.Single(page.networkPeriodForAdmin).networkPeriodId;
            Assert.Equal((1, "Active"), (page.totalPages, page.networkPeriodForAdmin[0].status));
            // el periodo nuevo lleva la red de los socios que ya estaban
            Assert.Equal("0", Network(member, id, "PatronId"));

            // The update renames the period, moves its dates and links the earlier period as its
            // related one.
            await bl.UpdateNetworkPeriod(settings, new RequestUpdateNetworkPeriod
            {
                NetworkPeriodId = id, PeriodName = "nt_period_b", StartDate = DateTime.Today.AddDays(-2), EndDate = DateTime.Today.AddDays(28),
                Status = "Active", NetworkPeriodRelated = previous, LastModifierUser = 1
            });
            var detail = await bl.GetNetworkPeriodDetailForAdmin(settings, new RequestNetworkPeriodId { NetworkPeriodId = id });
            Assert.Equal(("nt_period_b", previous, DateTime.Today.AddDays(28)), (detail.PeriodName, detail.NetworkPeriodRelated, detail.EndDate));

            // The test expects the new Active period to be returned as the active one and to
            // appear in both the admin and the MLM period lists.
            Assert.Equal(id, (await bl.GetNetworkPeriodActive(settings)).NetworkPeriodId);
            Assert.Contains(await bl.ListAllNetworkPeriod(settings), x => x.NetworkPeriodId == id && x.PeriodName == "nt_period_b");
            Assert.Contains(await new NetworkBL().GetNetworkPeriodForMLM(settings), x => x.NetworkPeriodId == id && x.PeriodName == "nt_period_b");
        }

        [Fact]
        public async Task NetworkViewsShowSponsorLinesAndFeed()
        {
            var period = await _api.NetworkPeriod("nt_views");
            var a = await Id("nt_view_a");
            var b = await Id("nt_view_b", a);
            var c = await Id("nt_view_c", b);
            // Of a's two downline members only c gets points, which the feed below counts as one
            // active and one inactive entrepreneur.
            SetPoints(c, period, 40, 40);

            var data = await _api.Call<NetworkDataByUser>("UserNetwork/GetUserNetwork", new { UserId = a, NetworkPeriodId = period });
            var patron = await _api.Call<List<UserNetwork>>("UserNetwork/GetPatronNetwork", new { PatronId = a, NetworkPeriodId = period });
            var admin = await new NetworkBL().GetUserNetworkForAdmin(_api.Settings, new RequestUserNetworkForAdmin { number = 1, size = 10, userId = a, networkPeriodId = period });

            Assert.Equal((a, period, 1), (data.userNetwork.UserId, data.userNetwork.NetworkPeriodId, data.userNetwork.Arm));
            Assert.Equal((2, 1, 2, 1), (data.networkFeed.TotalEntrepreneurs, data.networkFeed.ActiveEntrepreneurs, data.networkFeed.NewEntrepreneurs, data.networkFeed.InactiveEntrepreneurs));
            // GetPatronNetwork returns only direct children, so just b, while the admin view lists
            // the whole downline: b, then c with b as patron and 40 PP.
            Assert.Equal((b, a), (Assert.Single(patron).UserId, patron[0].PatronId));
            Assert.Equal(new[] { b, c }, admin.UserNetworkForAdmin.Select(x => x.UserId));
            Assert.Equal(("nt_view_b Red", 40.0, 1), (admin.UserNetworkForAdmin[1].PatronName, admin.UserNetworkForAdmin[1].PP, admin.TotalPages));
        }

        [Fact]
        public async Task RecalculationGivesValidatedPointsToBuyerAndSponsors()
        {
            var period = await _api.NetworkPeriod("nt_points");
            var a = await Id("nt_pts_a");
            var b = await Id("nt_pts_b", a);
            var c = await Id("nt_pts_c", b);
            // a starts with stale 999 values; ending at 0 real points shows that the recalculation
            // rewrites rows instead of adding to them.
            SetPoints(a, period, 999, 999);
            await Validated(c, 100, 120);
            await Validated(b, 50, 50);

            Assert.True(await new NetworkBL().RecalculationsPoints(_api.Settings, new RequestRecalculation { NetworkPeriodId = period }));

            // RealPoints keep only a member's own validated points, while PromotionPoints add the
            // downline: c has 120, b has 50 + 120 = 170, and a has 0 + 170 = 170.
            Assert.Equal(new[] { "100.00 120.00", "50.00 170.00", "0.00 170.00" }, new[] { Network(c, period), Network(b, period), Network(a, period) });
        }

        [Fact]
        public async Task RelatedPeriodAddsOnlyGroupPointsAndAutomaticUsesActivePeriod()
        {
            var related = await _api.NetworkPeriod("nt_related", "Inactive", 0, -60, -31);
            var period = await _api.NetworkPeriod("nt_current", "Active", related, -30, 30);
            var a = await Id("nt_rel_a");
            var b = await Id("nt_rel_b", a);
            await Validated(b, 80, 90, 40);
            await Validated(b, 30, 30);

            Assert.True(await _api.Call<bool>("UserNetwork/RecalculationsPoints", new { NetworkPeriodId = period }));
            // b's older 90 promotion points reach only the group total, 30 + 90 = 120, while
            // RealPoints keep just the recent 30; a inherits the 120.
            Assert.Equal(new[] { "30.00 120.00", "0.00 120.00" }, new[] { Network(b, period), Network(a, period) });

            // Zeroing b's row makes the automatic run prove that it recalculates this active
            // period on its own.
            SetPoints(b, period, 0, 0);
            Assert.True(await _api.Call<bool>("UserNetwork/AutomaticRecalculationsPoints"));
            Assert.Equal("30.00 120.00", Network(b, period));
        }

        [Fact]
        public async Task RangeRecalculationGivesEachUserTheHighestRangeMet()
        {
            var period = await _api.NetworkPeriod("nt_ranges");
            var a = await Id("nt_rng_a");
            var b = await Id("nt_rng_b", a);
            var c = await Id("nt_rng_c", a);
            var d = await Id("nt_rng_d");
            var e = await Id("nt_rng_e", d);
            SetPoints(b, period, 400, 400);
            SetPoints(c, period, 400, 400);
            // a's 900 VG matches its own 100 plus b's and c's 400 each; d's 560 is its own 60 plus
            // e's 500.
            SetPoints(a, period, 100, 900);
            SetPoints(e, period, 500, 500);
            SetPoints(d, period, 60, 560);

            Assert.True(await new NetworkBL().GeneralRecalculationRange(_api.Settings, new RequestRecalculation { NetworkPeriodId = period }));

            // a cumple Plata (3) y también Bronce: queda con Plata; d pasa el VG de Bronce pero con el tope PML (200 + 60) no llega a 300
            Assert.Equal(new[] { "3 900.00", "1 0.00", "1 0.00" },
                new[] { Network(a, period, "CONCAT(RangeId, ' ', VQ)"), Network(b, period, "CONCAT(RangeId, ' ', VQ)"), Network(d, period, "CONCAT(RangeId, ' ', VQ)") });

            // Clearing every range in the period forces the automatic run to assign them again; a
            // getting 3 back shows that the run reaches this period.
            _api.Sql($"UPDATE UserNetwork SET RangeId = 0 WHERE NetworkPeriodId = {period}");
            Assert.True(await _api.Call<bool>("UserNetwork/AutomaticRecalculationRange"));
            Assert.Equal("3", Network(a, period, "RangeId"));
        }

        [Fact]
        public async Task DashboardShowsActivePeriodPointsAndCommissions()
        {
            // This commission period is Active and lies in the future, so it is the one the
            // dashboard treats as current.
            var active = await _api.CommissionPeriod("nt_index_cp", DateTime.Now.AddDays(500), DateTime.Now.AddDays(530), status: "Active");
            var period = await _api.NetworkPeriod("nt_index");
            var id = await Id("nt_index_user");
            var previous = await _api.CommissionPeriod("nt_index_previous", DateTime.Now.AddDays(-60), DateTime.Now.AddDays(-30));
            // RangeId 2 is expected to show as Bronce on the dashboard.
            _api.Sql($"UPDATE UserNetwork SET RealPoints = 120, PromotionPoints = 300, RangeId = 2 WHERE UserId = {id} AND NetworkPeriodId = {period}");
            // El administrador fija su comisión: 30 en el periodo activo y 50 en el anterior
            await _api.Commission(id, active, 0, 0, 0, 30);
            await _api.Commission(id, previous, 0, 0, 0, 50);

            var data = await _api.Call<IndexData>("IndexData/GetIndexData", new { UserId = id });

            // HistoricalCommission sums both periods, 30 + 50 = 80, while TotalCommission holds
            // only the active period's 30.
            Assert.Equal(("nt_index_user", "Bronce", 120.0, 300.0, 80.0, 30.0), (data.Names, data.RangeName, data.PP, data.VG, data.HistoricalCommission, data.TotalCommission));
        }
    }
}
