/*
 * Starts one copy of the API for the whole run against a freshly recreated database, and gives
 * tests a way to call its routes and read that database. The constructor runs the setup script,
 * launches the API with a connection string pointing at that database, loads the bearer token
 * settings and waits until the API answers. Call sends each request with the token and unwraps the
 * ResponseModel data. The seeding helpers build rows through the same routes and read the new id
 * back with Sql, which runs the mariadb client. Dispose stops the API, and ApiCollection makes
 * every class marked "api" share this one instance.
 */
using System.Diagnostics;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Melbera.Tests
{
    // Base de datos de prueba recreada con setup-db.sh y la API real escuchando en 127.0.0.1:5080
    public class ApiFixture : IDisposable
    {
        public const string Database = "melbera_test";
        /// <summary>
        /// Set before any instance exists, so static code such as Run and the report reader in
        /// CommissionTests can use it.
        /// </summary>
        public static readonly string Root = FindRoot();
        public ApiSettings Settings { get; }
        private readonly Process _api;

        public ApiFixture()
        {
            // Run works from Root, so this relative script path resolves from the solution folder.
            // A nonzero exit throws, and the fixture never starts.
            Run("bash", $"003_MelberaData/sql/setup-db.sh {Database}");
            // --no-build runs the API as it was last built, so it must be compiled before the
            // tests start.
            var start = new ProcessStartInfo("dotnet", "run --no-build --project 005_MelberaApi") { WorkingDirectory = Root };
            // In .NET configuration the double underscore maps to
            // ConnectionStrings:DefaultConnection. This overrides the file setting that Program.cs
            // copies into AppSettings.DefaultConnection.
            start.Environment["ConnectionStrings__DefaultConnection"] =
                $"Server=127.0.0.1;Port=3306;Database={Database};User ID=melbera;Password=melbera;AllowUserVariables=true";
            _api = Process.Start(start);
            // These are the same ApiSettings the client libraries read. Their AuthToken is the
            // bearer token Call sends by default, and the API's middleware answers any other token
            // with 401.
            Settings = JObject.Parse(File.ReadAllText(Path.Combine(Root, "001_MelberaLogic/appsettings.json")))["ApiSettings"].ToObject<ApiSettings>();
            using var client = new HttpClient();
            // Any HTTP answer ends the wait, even a 401 or 404; only a failed connection throws.
            // The filter lets i run from 0 to 119, so after 120 pauses of 500 ms (about 60
            // seconds) the next failure escapes and the fixture fails.
            for (var i = 0; ; i++)
            {
                try
                {
                    // Wait wraps the connection error in an AggregateException, which is what the
                    // catch filters on.
                    client.GetAsync("http://127.0.0.1:5080/").Wait();
                    break;
                }
                catch (AggregateException) when (i < 120)
                {
                    Thread.Sleep(500);
                }
            }
        }

        // Llama a POST /api/{manager}/{method} (GET sin cuerpo) y devuelve ResponseModel<T>.data
        public async Task<T> Call<T>(string route, object body = null, string token = null)
        {
            using var client = new HttpClient();
            // A test may pass another token to check a rejection; null falls back to the
            // configured one.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token ?? Settings.AuthToken);
            var url = "http://127.0.0.1:5080/api/" + route;
            // No body means GET, which the API maps only for manager methods without a parameter.
            // With a body the object goes as JSON; for example, an int user id becomes a bare JSON
            // number that the API reads as the method's single parameter.
            var response = body == null ? await client.GetAsync(url)
                : await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));
            // A 401 from the token check, or any other error status, throws here instead of
            // returning default data.
            response.EnsureSuccessStatusCode();
            // The API wraps void manager methods as data true, so Call<bool> fits them.
            return JsonConvert.DeserializeObject<ResponseModel<T>>(await response.Content.ReadAsStringAsync()).data;
        }

        // Datos de prueba hechos por las rutas de la API; el id nuevo se lee por su nombre

        // Registro: documento y correo salen del nombre de usuario si no se dan
        public Task<ResponseSaveUser> Register(string userName, int patron = 0, string document = null, string mail = null) =>
            Call<ResponseSaveUser>("User/RegisterUser", new
            {
                UserName = userName, TypeDocument = "DNI", Document = document ?? userName, Names = userName, LastName = "Red", Password = "pw",
                Mail = mail ?? userName + "@test.example", Phone = "900100200", DistrictId = 1, BirthDate = new DateTime(1990, 5, 20), Patron = patron, Arm = 1
            });

        // Socio registrado; con pack, el administrador se lo asigna y activa su cuenta
        public async Task<int> User(string userName, int patron = 0, int package = 0)
        {
            // patron is passed on unchanged, and 0 means no patron.
            var id = (await Register(userName, patron)).UserId;
            if (package > 0)
            {
                // The admin detail is fetched as raw JSON, so every other field goes back to the
                // update unchanged.
                var user = await Call<JObject>("User/GetUserDetailForAdmin", new { UserId = id });
                user["packageId"] = package;
                user["accountStatus"] = "Active";
                // birthDate is rewritten as dd/MM/yyyy text from birthDateTime before the object
                // is sent back.
                user["birthDate"] = user.Value<DateTime>("birthDateTime").ToString("dd/MM/yyyy");
                await Call<bool>("User/UpdateUserForAdmin", user);
            }
            return id;
        }

        // Periodo de red; abierto por defecto
        public async Task<int> NetworkPeriod(string name, string status = "Active", int related = 0, int startDays = -10, int endDays = 20)
        {
            // With the defaults the period runs from 10 days ago to 20 days ahead, so it covers
            // the present.
            await Call<bool>("NetworkPeriod/CreateNetworkPeriod", new
            {
                PeriodName = name, StartDate = DateTime.Now.AddDays(startDays), EndDate = DateTime.Now.AddDays(endDays), Status = status,
                NetworkPeriodRelated = related, CreationUser = 1
            });
            // Sql returns the first output line, here the single number. MAX picks the newest row
            // if a name is reused; the other helpers read their ids the same way.
            return int.Parse(Sql($"SELECT MAX(NetworkPeriodId) FROM NetworkPeriod WHERE PeriodName = '{name}'"));
        }

        /// <summary>
        /// New commission periods default to Inactive, unlike NetworkPeriod.
        /// </summary>
        public async Task<int> CommissionPeriod(string name, DateTime start, DateTime end, int networkPeriodId = 0, string status = "Inactive")
        {
            await Call<bool>("ComissionPeriod/CreateCommissionPeriod", new { PeriodName = name, NetworkPeriodId = networkPeriodId, StartDate = start, EndDate = end, Status = status, CreationUser = 1 });
            return int.Parse(Sql($"SELECT MAX(CommissionPeriodId) FROM CommissionPeriod WHERE PeriodName = '{name}'"));
        }

        public async Task<int> Store(string storeName, bool isWarehouse = false)
        {
            await Call<bool>("Store/SaveStore", new { storeName, isWarehouse, active = true, creationUser = 1 });
            return int.Parse(Sql($"SELECT MAX(StoreId) FROM Store WHERE StoreName = '{storeName}'"));
        }

        public async Task<int> Product(SaveProduct product)
        {
            await Call<bool>("Product/SaveProduct", product);
            return int.Parse(Sql($"SELECT MAX(ProductId) FROM Product WHERE ProductName = '{product.ProductName}'"));
        }

        // Sube el stock de la fila de inventario que SaveProduct o SaveStore dejaron en 0
        public Task<int> Stock(int storeId, int productId, int quantity, bool freeStock = true) => Call<int>("StoreInventory/UpdateStockForAdmin", new
        {
            storeInventoryId = int.Parse(Sql($"SELECT StoreInventoryId FROM StoreInventory WHERE StoreId = {storeId} AND ProductId = {productId}")),
            decrease = 0, increase = quantity, freeStock
        });

        public Task<bool> Balance(int storeId, double increase) =>
            Call<bool>("AvailableBalance/UpdateAvailableBalance", new { storeId, increase, LastModifierTime = DateTime.Now });

        // El administrador fija los bonos de la fila de comisión que el periodo le dio al socio; devuelve su id
        public async Task<int> Commission(int user, int period, double patronBonus, double retirementBonus, double rtiBonus, double extraBonus)
        {
            // If the period gave the user no commission row, Sql returns an empty line and
            // int.Parse throws FormatException.
            var commissionId = int.Parse(Sql($"SELECT CommissionId FROM UserCommission WHERE UserId = {user} AND CommissionPeriodId = {period}"));
            await Call<bool>("UserCommission/UpdateCommissionUserByCommissionId", new RequestUpdateCommissionByCommissionId
            {
                CommissionId = commissionId, PatronBonus = patronBonus, RetirementBonus = retirementBonus, RtiBonus = rtiBonus, ExtraBonus = extraBonus
            });
            return commissionId;
        }

        // Compra de un producto a 40 (20 puntos reales, 10 de red) en la tienda dada; devuelve su id
        public async Task<int> Purchase(int userId, int productId, int quantity = 1, int typePurchaseId = 4, int storeId = 2)
        {
            // storeId is passed by name because the positional slot after typePurchaseId is
            // typePayment.
            var saved = await Call<ResponseSavePurchase>("Purchases/SavePurchase", PurchaseRequest(userId, productId, quantity, typePurchaseId, storeId: storeId));
            // SavePurchase reports a refusal in Status and Message rather than with an error
            // status, so the refusal is turned into an exception here.
            if (!saved.Status)
            {
                throw new InvalidOperationException(saved.Message);
            }
            // The user's newest purchase is taken as the one just saved.
            return int.Parse(Sql($"SELECT MAX(PurchaseId) FROM Purchase WHERE UserId = {userId}"));
        }

        /// <summary>
        /// Each unit costs price (40 by default) and carries 20 real and 10 network points. For
        /// example, quantity 3 gives 120 gross and net, 60 real points and 30 promotion points, on
        /// the header and on the single detail line alike.
        /// </summary>
        public static RequestPurchases PurchaseRequest(int userId, int productId, int quantity, int typePurchaseId = 4, string typePayment = "Depósito", double price = 40, int storeId = 2) => new()
        {
            UserId = userId, GrossAmount = price * quantity, NetAmount = price * quantity, RealPoints = 20 * quantity, PromotionPoints = 10 * quantity,
            Quantity = quantity, StoreId = storeId, StatusPurchase = "Pendiente", TypePurchaseId = typePurchaseId, Receipt = "B001-77", DocumentReceipt = "4455",
            TypeDocumentReceipt = "Boleta", TypePayment = typePayment,
            purchaseDetail = [new SessionPurchaseDetail { ProductId = productId, ProductName = "Producto", Quantity = quantity, SubtotalGrossAmount = price * quantity,
                SubtotalNetAmount = price * quantity, SubtotalPoints = 20 * quantity, SubtotalPointsNetwork = 10 * quantity }]
        };

        // El administrador edita la compra: fecha dd/MM/yyyy, puntos, estado y puntos mayoristas
        public Task<bool> UpdatePurchase(int purchaseId, string date, double realPoints, double promotionPoints, string status = "Validada", double pointsWholesale = 0, int typePurchaseId = 4, int storeId = 2) =>
            Call<bool>("Purchases/UpdatePurchase", new RequestUpdatePurchaseAdmin
            {
                PurchaseId = purchaseId, CreationTime = date, RealPoints = realPoints, PromotionPoints = promotionPoints, TypePurchaseId = typePurchaseId, StoreId = storeId,
                TypePayment = "Depósito", StatusPurchase = status, ShippingStatus = "Pendiente", PointsWholesale = pointsWholesale
            });

        // Ejecuta SQL en la base de prueba y devuelve la primera columna de la primera fila
        public string Sql(string sql) => Run("mariadb", $"-N -B {Database} -e \"{sql.Replace("\"", "\\\"")}\"").Split('\n')[0].Trim();

        /// <summary>
        /// Runs a program from the solution folder and returns its standard output. Sql calls it
        /// with mariadb -N -B, which prints rows without column headers, and keeps the first line
        /// trimmed. Double quotes in the statement are escaped so that the statement stays one -e
        /// argument.
        /// </summary>
        private static string Run(string file, string arguments)
        {
            var process = Process.Start(new ProcessStartInfo(file, arguments) { WorkingDirectory = Root, RedirectStandardOutput = true, RedirectStandardError = true });
            var output = process.StandardOutput.ReadToEnd();
            var error = process.StandardError.ReadToEnd();
            process.WaitForExit();
            // A nonzero exit becomes an exception that carries the command and its standard error.
            if (process.ExitCode != 0)
            {
                throw new InvalidOperationException($"{file} {arguments}: {error}");
            }
            return output;
        }

        private static string FindRoot()
        {
            var directory = AppContext.BaseDirectory;
            // Walks up from the test binaries to the folder holding Melbera.sln. Past the
            // filesystem root, GetDirectoryName yields null and Path.Combine throws.
            while (!File.Exists(Path.Combine(directory, "Melbera.sln")))
            {
                directory = Path.GetDirectoryName(directory);
            }
            return directory;
        }

        public void Dispose()
        {
            // true kills the whole process tree, so the app that dotnet run launched ends with it.
            _api.Kill(true);
            _api.WaitForExit();
        }
    }

    /// <summary>
    /// xUnit builds one ApiFixture for all classes marked [Collection("api")] and runs those
    /// classes one after another, so they share one API and one database.
    /// </summary>
    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<ApiFixture>
    {
    }
}
