using Welmetro.Entities;
using Welmetro.Logic;

namespace Melbera.Tests
{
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
            _api.Sql("INSERT INTO Users (UserName, Password, TypeClient) VALUES ('login_client', 'secret1', 'Client')");

            Assert.False(await new LoginBL().ValidateLoginAsync(_api.Settings, "admin", "wrong"));
            Assert.False(await new LoginBL().ValidateLoginAsync(_api.Settings, "login_client", "secret1"));
        }

        [Fact]
        public async Task UnknownTokenGets401()
        {
            var settings = new ApiSettings { AuthToken = "not-a-token", UrlLogin = _api.Settings.UrlLogin };

            Assert.False(await new LoginBL().ValidateLoginAsync(settings, "admin", "admin123"));
            await Assert.ThrowsAsync<HttpRequestException>(() => _api.Call<Login>("Login/ValidateLogin", new { userId = "admin", password = "admin123" }, "not-a-token"));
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
