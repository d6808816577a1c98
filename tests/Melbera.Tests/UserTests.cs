/*
 * Exercises user registration, profile editing, admin listing and editing, deletion and the user
 * report through the shared API fixture, checking side effects with direct SQL. Tests set up
 * network and commission periods, sponsors and users through fixture helpers, then check which
 * tables gained rows. The report test also fetches the generated file over HTTP to confirm that
 * the static report folder requires the bearer token.
 */
using System.Net;
using System.Net.Http.Headers;
using GalletixApi.Entities;
using NPOI.XSSF.UserModel;
using Welmetro.Entities;

namespace Melbera.Tests
{
    /// <summary>
    /// Sharing the "api" collection with StoreTests means one fixture and one database for all of
    /// them, so every name here carries a "ut_" prefix.
    /// </summary>
    [Collection("api")]
    public class UserTests
    {
        private readonly ApiFixture _api;

        public UserTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public async Task SignUpJoinsOpenPeriodsUnderSponsorAndProfileIsEditable()
        {
            // Un periodo de red y uno de comisión abiertos, y uno cerrado de cada uno
            var period = await _api.NetworkPeriod("ut_signup", "Pending");
            // The closed network period covers 60 to 30 days ago and is Inactive, so a new member
            // must not join it.
            var closedPeriod = await _api.NetworkPeriod("ut_signup_closed", "Inactive", startDays: -60, endDays: -30);
            // The commission periods sit 400 to 430 days ahead and 60 to 30 days back.
            // Registration is expected to link only the future one.
            var commissionPeriod = await _api.CommissionPeriod("ut_future", DateTime.Now.AddDays(400), DateTime.Now.AddDays(430));
            var closedCommissionPeriod = await _api.CommissionPeriod("ut_closed", DateTime.Now.AddDays(-60), DateTime.Now.AddDays(-30));
            var sponsor = await _api.User("ut_sponsor");

            var response = await _api.Register("ut_member", sponsor);

            Assert.True(response.Status);
            var id = response.UserId;
            // The new member is placed under the sponsor as patron, on arm 1, in the Pending
            // network period.
            Assert.Equal($"{sponsor} 1", _api.Sql($"SELECT CONCAT(PatronId, ' ', Arm) FROM UserNetwork WHERE UserId = {id} AND NetworkPeriodId = {period}"));
            // The three counts read "0 1 0": no row in the closed network period, one row in the
            // future commission period, and none in the closed commission period.
            Assert.Equal("0 1 0", _api.Sql($"SELECT CONCAT((SELECT COUNT(*) FROM UserNetwork WHERE UserId = {id} AND NetworkPeriodId = {closedPeriod}), ' ', " +
                $"(SELECT COUNT(*) FROM UserCommission WHERE UserId = {id} AND CommissionPeriodId = {commissionPeriod}), ' ', " +
                $"(SELECT COUNT(*) FROM UserCommission WHERE UserId = {id} AND CommissionPeriodId = {closedCommissionPeriod}))"));
            Assert.Equal("Pending", _api.Sql($"SELECT AccountStatus FROM Users WHERE UserId = {id}"));

            var profile = await _api.Call<UserProfile>("User/GetUserProfile", id);
            // These values are the ones the Register helper supplied: the name, the name at
            // test.example, and 20 May 1990.
            Assert.Equal(("ut_member", "ut_member@test.example", new DateTime(1990, 5, 20)), (profile.Names, profile.Mail, profile.BirthDate));

            profile.Phone = "911222333";
            profile.Bank = "BCP";
            // The full profile object is sent back with only Phone and Bank changed, then re-read
            // to confirm the change without losing UserName.
            Assert.True((await _api.Call<ResponseSaveUser>("User/UpdateUserProfile", profile)).Status);
            profile = await _api.Call<UserProfile>("User/GetUserProfile", id);
            Assert.Equal(("911222333", "BCP", "ut_member"), (profile.Phone, profile.Bank, profile.UserName));

            await _api.Call<bool>("User/UpdatePassword", new { UserId = id, Password = "nueva123" });
            Assert.Equal("nueva123", _api.Sql($"SELECT Password FROM Users WHERE UserId = {id}"));
        }

        [Fact]
        public async Task RepeatedDocumentMailOrUserNameIsRefused()
        {
            await _api.Register("ut_taken");
            var other = await _api.User("ut_other");
            var cases = new[]
            {
                ("ut_taken", "ut_new1@test.example", "ut_new1", "El número de documento ya está registrado"),
                ("ut_new2", "ut_taken@test.example", "ut_new2", "El correo ya está registrado"),
                ("ut_new3", "ut_new3@test.example", "ut_taken", "El nombre de usuario ya está registrado")
            };

            // Each case reuses exactly one value owned by ut_taken (document, mail or user name)
            // and expects the message naming that field.
            foreach (var (document, mail, userName, message) in cases)
            {
                // Sponsor 0 is passed because the duplicate check is what these cases exercise,
                // not placement in the network.
                var registered = await _api.Register(userName, 0, document, mail);
                var updated = await _api.Call<ResponseSaveUser>("User/UpdateUserProfile",
                    new { UserId = other, UserName = userName, Document = document, Mail = mail, Names = "ut_other", BirthDate = new DateTime(1990, 1, 1) });

                Assert.Equal((false, message), (registered.Status, registered.Message));
                // Updating another user with the same duplicate value is refused with the same
                // message as registration.
                Assert.Equal((false, message), (updated.Status, updated.Message));
            }
            // None of the three registrations may have created a row, whatever the check order.
            Assert.Equal("0", _api.Sql("SELECT COUNT(*) FROM Users WHERE UserName = 'ut_new1' OR Document IN ('ut_new2', 'ut_new3')"));
            // The other user's document is unchanged, which shows the refused updates did not
            // write partially.
            Assert.Equal("ut_other", _api.Sql($"SELECT Document FROM Users WHERE UserId = {other}"));
        }

        [Fact]
        public async Task AdminListsFiltersAndEditsUsers()
        {
            await _api.NetworkPeriod("ut_admin", "Pending");
            var sponsor = await _api.User("ut_adm_sponsor");
            var id = await _api.User("ut_adm_user", sponsor);
            // The creation time, package and store are set directly so that the date filter and
            // the joined names have known values.
            _api.Sql($"UPDATE Users SET CreationTime = '2024-03-15 10:20:00', PackageId = 2, StoreId = 2 WHERE UserId = {id}");

            // Dates are sent as day/month/year. Using 15/03/2024 as both start and end still
            // includes the 10:20 record, so the end date covers the whole day.
            var page = await _api.Call<GetUserForAdminPagination>("User/GetUserForAdminPagination",
                new { number = 1, size = 10, names = "ut_adm_user", startDateString = "15/03/2024", endDateString = "15/03/2024" });
            // A start of 16/03/2024 is after the creation time, so the same user must be excluded.
            var outside = await _api.Call<GetUserForAdminPagination>("User/GetUserForAdminPagination",
                new { number = 1, size = 10, names = "ut_adm_user", startDateString = "16/03/2024" });

            var row = Assert.Single(page.UsersForAdmin);
            // The patron name is the sponsor's names plus "Red". Package 2 and store 2 resolve to
            // the expected names and amount from existing reference data.
            Assert.Equal((1, id, "ut_adm_sponsor Red", "Pack Emprendedor", 300.0, "Mayorista Lima", "15/03/2024", "Miraflores"),
                (page.TotalPages, row.UserId, row.PatronName, row.NamePackage, row.PackageAmount, row.StoreName, row.RegistrationDate, row.District));
            Assert.Empty(outside.UsersForAdmin);

            var detail = await _api.Call<UserDetailForAdmin>("User/GetUserDetailForAdmin", new { UserId = id });
            Assert.Equal((sponsor, "ut_adm_user", 2), (detail.PatronId, detail.UserName, detail.PackageId));

            var newSponsor = await _api.User("ut_adm_sponsor2");
            // BirthDate is sent as "01/02/1985" and read back as 1 February 1985, so the string is
            // parsed day first.
            Assert.True(await _api.Call<bool>("User/UpdateUserForAdmin", new
            {
                UserId = id, TypeDocument = "DNI", Document = "ut_adm_doc", Names = "Renombrado", LastName = "Red", UserName = "ut_adm_user", Password = "pw2",
                Mail = "ut_adm@test.example", AccountStatus = "Active", BirthDate = "01/02/1985", StoreId = 2, PackageId = 3, PatronId = newSponsor, BankAccount = "123", InterbankAccount = "00212300"
            }));
            detail = await _api.Call<UserDetailForAdmin>("User/GetUserDetailForAdmin", new { UserId = id });
            Assert.Equal(("Renombrado", "Active", new DateTime(1985, 2, 1), 3, newSponsor), (detail.Names, detail.AccountStatus, detail.BirthDateTime, detail.PackageId, detail.PatronId));
            Assert.Equal(("123", "00212300"), (detail.BankAccount, detail.InterbankAccount));

            var patrons = await _api.Call<List<PatronDropDown>>("User/GetDropDownPatrons", new { NamePatron = "ut_adm_sponsor" });
            // Both sponsors match the "ut_adm_sponsor" search. Sorting the ids removes any
            // dependence on the order the endpoint returns them, and the expected array assumes
            // the first sponsor, created earlier, has the lower id.
            Assert.Equal(new[] { sponsor, newSponsor }, patrons.Select(x => x.PatronId).Order());
        }

        [Fact]
        public async Task DeleteRemovesUserWithoutPurchasesAndDeactivatesBuyer()
        {
            var plain = await _api.User("ut_del_plain");
            var buyer = await _api.User("ut_del_buyer");
            // Only the buyer makes a purchase, which is what separates the two delete outcomes
            // below.
            await _api.Purchase(buyer, await _api.Product(new SaveProduct { ProductName = "ut_del_product", Price = 40, IsOriginalProduct = true, Active = true }), 3, 1);

            Assert.True(await _api.Call<bool>("User/DeleteUser", new { userId = plain }));
            // DeleteUser returns true for both users even though the two are handled differently.
            Assert.True(await _api.Call<bool>("User/DeleteUser", new { userId = buyer }));

            // The user without purchases is removed from Users and from UserNetwork.
            Assert.Equal("0 0", _api.Sql($"SELECT CONCAT((SELECT COUNT(*) FROM Users WHERE UserId = {plain}), ' ', (SELECT COUNT(*) FROM UserNetwork WHERE UserId = {plain}))"));
            // The buyer's row is kept and marked Inactive instead of being deleted.
            Assert.Equal("Inactive", _api.Sql($"SELECT AccountStatus FROM Users WHERE UserId = {buyer}"));
        }

        [Fact]
        public async Task UserReportWritesARowPerUser()
        {
            await _api.NetworkPeriod("ut_report", "Pending");
            var sponsor = await _api.User("ut_rep_sponsor");
            var id = await _api.User("ut_report", sponsor);

            var file = await _api.Call<string>("User/GetUserForReport");

            using var book = new XSSFWorkbook(Path.Combine(ApiFixture.Root, "005_MelberaApi/StaticFiles/ReportUser", file));
            var sheet = book.GetSheetAt(0);
            // Column 0 holds the user id as a number, which is used to find this user's row among
            // all rows after the header.
            var row = Enumerable.Range(1, sheet.LastRowNum).Select(sheet.GetRow).Single(x => x.GetCell(0).NumericCellValue == id);
            // Column 1 holds the names (header "Nombres"), column 8 the patron's full name and
            // column 17 the mail.
            Assert.Equal(("Nombres", "ut_report", "ut_rep_sponsor Red", "ut_report@test.example"),
                (sheet.GetRow(0).GetCell(1).StringCellValue, row.GetCell(1).StringCellValue, row.GetCell(8).StringCellValue, row.GetCell(17).StringCellValue));

            // El archivo se descarga solo con el token
            using var client = new HttpClient();
            var url = "http://127.0.0.1:5080/StaticFiles/ReportUser/" + file;
            // The same report URL first returns 401 with no Authorization header, then 200 once
            // the fixture's bearer token is added.
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync(url)).StatusCode);
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _api.Settings.AuthToken);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync(url)).StatusCode);
        }
    }
}
