// Stands in for the web services that the API client libraries call: the company registry (001),
// the licence server (002, always refuses), the VAT returns API (037), the online registration and
// usage posts (038, 002) and the SMS gateway (031). One program, one route set per service, bound
// to 127.0.0.1 with --urls, e.g.
//   dotnet stubs/WebApis/bin/Debug/WebApis.dll --urls http://127.0.0.1:5080 --SmsAccounts key:secret:20
var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
CompanyRegistry.Map(app, Path.Combine(AppContext.BaseDirectory, "companies.json"));
LicenceServer.Map(app);
VatReturns.Map(app);
Registration.Map(app);
SmsGateway.Map(app, app.Configuration["SmsAccounts"] ?? "");
app.Run();
