/*
 * Checks login validation both through LoginBL and through direct API calls: the seeded admin
 * credentials pass, while a wrong password, a non-admin account and an unknown auth token are
 * refused, and the wholesale login returns its store's data.
 */
using System.Net;
using Welmetro.Entities;
using Welmetro.Logic;

namespace Melbera.Tests
{
    /// <summary>
    /// Classes in the same xUnit collection share one ApiFixture instance and do not run in
    /// parallel with each other.
    /// </summary>
    [Collection("api")]
    public class LoginTests
    {
        private readonly ApiFixture _api;

        public LoginTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public async Task AdminLogsInThroughLoginBL()
        {
            Assert.True(await new LoginBL().ValidateLoginAsync(_api.Settings, "admin", "admin123"));
        }

        [Fact]
        public async Task WrongPasswordAndNonAdminAreRefused()
        {
            await _api.Register("login_client");

            Assert.False(await new LoginBL().ValidateLoginAsync(_api.Settings, "admin", "wrong"));
            // login_client is registered just above, and the test expects LoginBL to refuse that
            // account.
            Assert.False(await new LoginBL().ValidateLoginAsync(_api.Settings, "login_client", "pw"));
        }

        [Fact]
        public async Task UnknownTokenGets401()
        {
            var settings = new ApiSettings { AuthToken = "not-a-token", UrlLogin = _api.Settings.UrlLogin };

            Assert.False(await new LoginBL().ValidateLoginAsync(settings, "admin", "admin123"));
            // LoginBL reports the bad token as false, while the raw call surfaces it as an
            // HttpRequestException carrying status 401.
            var refused = await Assert.ThrowsAsync<HttpRequestException>(() => _api.Call<Login>("Login/ValidateLogin", new { userId = "admin", password = "admin123" }, "not-a-token"));
            Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
        }

        [Fact]
        public async Task WholesaleStoreLogsInWithItsInformation()
        {
            var wholesale = await _api.Call<InformationWholesale>("Login/ValidateLoginWholesale", new { userId = "mayorista", password = "mayorista123" });

            Assert.Equal(2, wholesale.StoreId);
            Assert.Equal("Mayorista Lima", wholesale.StoreName);
        }
    }
}
