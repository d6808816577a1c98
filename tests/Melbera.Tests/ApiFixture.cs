using System.Diagnostics;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welmetro.Entities;

namespace Melbera.Tests
{
    // Base de datos de prueba recreada con setup-db.sh y la API real escuchando en 127.0.0.1:5080
    public class ApiFixture : IDisposable
    {
        public const string Database = "melbera_test";
        public static readonly string Root = FindRoot();
        public ApiSettings Settings { get; }
        private readonly Process _api;

        public ApiFixture()
        {
            Run("bash", $"003_MelberaData/sql/setup-db.sh {Database}");
            var start = new ProcessStartInfo("dotnet", "run --no-build --project 005_MelberaApi") { WorkingDirectory = Root };
            start.Environment["ConnectionStrings__DefaultConnection"] =
                $"Server=127.0.0.1;Port=3306;Database={Database};User ID=melbera;Password=melbera;AllowUserVariables=true";
            _api = Process.Start(start);
            Settings = JObject.Parse(File.ReadAllText(Path.Combine(Root, "001_MelberaLogic/appsettings.json")))["ApiSettings"].ToObject<ApiSettings>();
            using var client = new HttpClient();
            for (var i = 0; ; i++)
            {
                try
                {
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
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token ?? Settings.AuthToken);
            var url = "http://127.0.0.1:5080/api/" + route;
            var response = body == null ? await client.GetAsync(url)
                : await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<ResponseModel<T>>(await response.Content.ReadAsStringAsync()).data;
        }

        // Ejecuta SQL en la base de prueba y devuelve la primera columna de la primera fila
        public string Sql(string sql) => Run("mariadb", $"-N -B {Database} -e \"{sql.Replace("\"", "\\\"")}\"").Split('\n')[0].Trim();

        private static string Run(string file, string arguments)
        {
            var process = Process.Start(new ProcessStartInfo(file, arguments) { WorkingDirectory = Root, RedirectStandardOutput = true, RedirectStandardError = true });
            var output = process.StandardOutput.ReadToEnd();
            var error = process.StandardError.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode != 0)
            {
                throw new InvalidOperationException($"{file} {arguments}: {error}");
            }
            return output;
        }

        private static string FindRoot()
        {
            var directory = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(directory, "Melbera.sln")))
            {
                directory = Path.GetDirectoryName(directory);
            }
            return directory;
        }

        public void Dispose()
        {
            _api.Kill(true);
            _api.WaitForExit();
        }
    }

    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<ApiFixture>
    {
    }
}
