// Stands in for the licence server that DesktopLicensing asks (GET .../ValidateLicenseKey).
// It always refuses: it checks the request is well formed, then answers that neither key is valid
// and gives no subscription.
using System.Text.Json.Nodes;

static class LicenceServer
{
    public static void Map(WebApplication app)
    {
        app.MapGet("/licence/ValidateLicenseKey", (HttpContext ctx) =>
        {
            if (!ctx.Request.Headers.Authorization.ToString().StartsWith("Basic "))
                return Results.Json(new JsonObject { ["error"] = "Basic authentication is required" }, statusCode: 401);
            string licence = ctx.Request.Query["licensekey"], server = ctx.Request.Query["serverkey"];
            if (string.IsNullOrEmpty(licence) || string.IsNullOrEmpty(server))
                return Results.Json(new JsonObject { ["error"] = "licensekey and serverkey are required" }, statusCode: 400);
            return Results.Json(new JsonObject
            {
                ["timestamp"] = DateTime.UtcNow.ToString("o"),
                ["version"] = "1",
                ["host"] = ctx.Request.Host.ToString(),
                ["environment"] = "stand-in",
                ["licensekey_is_valid"] = false,
                ["serverkey_is_valid"] = false,
                ["type"] = "refused"
            });
        });
    }
}
