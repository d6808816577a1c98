using System.Reflection;
using Microsoft.Extensions.FileProviders;
using Welmetro.CrossCutting;
using Welmetro.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Domain;
using Welmetro.Entities;

var builder = WebApplication.CreateBuilder(args);
// Set before Build so the static value is in place before any DAL is resolved.
AppSettings.DefaultConnection = builder.Configuration.GetConnectionString("DefaultConnection");

// Cada DAL contra su interfaz, y cada manager
foreach (var dal in typeof(LoginDAL).Assembly.GetTypes().Where(x => x.IsClass && x.Name.EndsWith("DAL")))
{
    // Single() throws at startup unless each DAL class implements exactly one interface.
    builder.Services.AddScoped(dal.GetInterfaces().Single(), dal);
}
var managers = typeof(LoginManager).Assembly.GetTypes().Where(x => x.IsClass && x.IsPublic && x.Name.EndsWith("Manager")).ToList();
foreach (var manager in managers)
{
    builder.Services.AddScoped(manager);
}

var app = builder.Build();

// Carpetas donde los reportes escriben sus archivos
var staticFiles = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles");
// Created at startup so the report methods can write without checking for the folder.
foreach (var folder in new[] { "ReportPurchases", "ReportDetailPurchases", "ReportMovementOfCommittees", "ReportStoreInventory", "ReportUser", "ReportCommission", "PaymentImg" })
{
    Directory.CreateDirectory(Path.Combine(staticFiles, folder));
}

// Solo pasan las peticiones cuyo token Bearer está en la lista de AuthenticationTokenDAL
app.Use(async (context, next) =>
{
    // The token list is read on every request, static files included. The check is an exact,
    // case-sensitive match after "Bearer ".
    var tokens = context.RequestServices.GetRequiredService<IAuthenticationTokenDAL>().GetAuthenticationTokens();
    var authorization = context.Request.Headers.Authorization.ToString();
    if (!authorization.StartsWith("Bearer ") || !tokens.Any(x => x.Token == authorization.Substring(7)))
    {
        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
        return;
    }
    await next();
});
// Los reportes y los comprobantes se sirven solo tras el token
app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(staticFiles), RequestPath = "/StaticFiles" });

app.MapPost("/api/Login/ValidateLogin", (RequestLogin request, LoginManager manager) =>
    new ResponseModel<Login> { data = manager.ValidateLogin(request.userId, request.password) });
app.MapPost("/api/Login/ValidateLoginWholesale", (RequestLogin request, LoginManager manager) =>
    new ResponseModel<InformationWholesale> { data = manager.ValidateLoginWholesale(request.userId, request.password) });

// Una ruta por método público de cada manager: POST con el cuerpo JSON como su parámetro
var helpers = new[] { "PurchasesManager.PromotionEvaluation", "PurchasesManager.TranslatePaymentDeposit", "PurchasesManager.UpdateNetworkPoints", "StoreInventoryManager.PromotionEvaluation" };
// LoginManager is left out because its two routes are mapped by hand above.
foreach (var manager in managers.Where(x => x != typeof(LoginManager)))
{
    // DeclaredOnly keeps inherited methods such as ToString from becoming routes. A method with
    // two or more parameters makes SingleOrDefault throw at startup.
    foreach (var method in manager.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(x => !helpers.Contains(manager.Name + "." + x.Name)))
    {
        var parameter = method.GetParameters().SingleOrDefault();
        RequestDelegate handler = async context =>
        {
            var arguments = parameter == null ? [] : new[] { await context.Request.ReadFromJsonAsync(parameter.ParameterType) };
            var result = method.Invoke(context.RequestServices.GetRequiredService(manager), arguments);
            // A void method answers with data = true.
            var response = Activator.CreateInstance(typeof(ResponseModel<>).MakeGenericType(method.ReturnType == typeof(void) ? typeof(bool) : method.ReturnType));
            response.GetType().GetProperty("data").SetValue(response, method.ReturnType == typeof(void) ? true : result);
            await context.Response.WriteAsJsonAsync(response, response.GetType());
        };
        // For example, UserManager.RegisterUser becomes /api/User/RegisterUser.
        var route = $"/api/{manager.Name.Replace("Manager", "")}/{method.Name}";
        // Sin parámetro: GET, y también POST porque el cliente de administración envía un cuerpo a alguno (LocationBL)
        app.MapMethods(route, parameter == null ? ["GET", "POST"] : ["POST"], handler);
    }
}

app.Run();

record RequestLogin(string userId, string password);
