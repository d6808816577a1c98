// Ejemplo del cliente de administración: inicia sesión con LoginBL y muestra los packs de PackageBL.
// Uso: dotnet run --project examples/AdminExample -- <usuario> <contraseña>
using Newtonsoft.Json.Linq;
using Welmetro.Entities;
using Welmetro.Logic;

var settingsFile = Path.Combine(AppContext.BaseDirectory, "../../../../../001_MelberaLogic/appsettings.json");
var settings = JObject.Parse(File.ReadAllText(settingsFile))["ApiSettings"].ToObject<ApiSettings>();

var login = await new LoginBL().ValidateLoginAsync(settings, args[0], args[1]);
Console.WriteLine($"Login de {args[0]}: {(login ? "correcto" : "rechazado")}");
if (login)
{
    foreach (var package in await new PackageBL().GetPackageDropDown(settings))
    {
        Console.WriteLine($"Pack {package.PackageId}: {package.NamePackage}");
    }
}
