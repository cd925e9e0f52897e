// Stands in for the online registration service that IxbeRa posts to and the usage endpoint
// that DesktopLicensing's WriteToAzure posts to. Both need the subscription key header; the
// registration answers message, errorCode and renewalDate from the fields it checks, and grants
// nothing beyond the renewal date it was sent.
using System.Text.Json.Nodes;

static class Registration
{
    static readonly List<JsonNode> Received = new();

    public static void Map(WebApplication app)
    {
        app.MapPost("/registration/register", async (HttpContext ctx) =>
        {
            var refused = await Read(ctx);
            if (refused.Result != null) return refused.Result;
            var body = refused.Body;
            foreach (string field in new[] { "serialNo", "product", "computerName" })
                if (string.IsNullOrWhiteSpace((string)body[field]))
                    return Results.Json(new JsonObject { ["message"] = field + " is required", ["errorCode"] = 1 });
            if (!DateTime.TryParse((string)body["renewalDate"], out DateTime renewal))
                return Results.Json(new JsonObject { ["message"] = "renewalDate is missing or not a date", ["errorCode"] = 2 });
            lock (Received) Received.Add(body);
            return Results.Json(new JsonObject { ["message"] = "Registration received for " + body["serialNo"] + " on " + body["computerName"],
                ["errorCode"] = 0, ["renewalDate"] = renewal.ToString("yyyy-MM-dd") });
        });
        app.MapPost("/registration/usage", async (HttpContext ctx) =>
        {
            var refused = await Read(ctx);
            if (refused.Result != null) return refused.Result;
            if (string.IsNullOrWhiteSpace((string)refused.Body["SerialNo"]) || string.IsNullOrWhiteSpace((string)refused.Body["Product"]))
                return Results.Json(new JsonObject { ["message"] = "SerialNo and Product are required" }, statusCode: 400);
            lock (Received) Received.Add(refused.Body);
            return Results.Json(new JsonObject { ["message"] = "Usage recorded" });
        });
    }

    static async Task<(IResult Result, JsonNode Body)> Read(HttpContext ctx)
    {
        if (string.IsNullOrEmpty(ctx.Request.Headers["Ocp-Apim-Subscription-Key"]))
            return (Results.Json(new JsonObject { ["statusCode"] = 401, ["message"] = "Access denied due to missing subscription key." }, statusCode: 401), null);
        try
        {
            var body = JsonNode.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync());
            return body is JsonObject ? (null, body) : (Results.Json(new JsonObject { ["message"] = "A JSON object is required" }, statusCode: 400), null);
        }
        catch (Exception ex)
        {
            return (Results.Json(new JsonObject { ["message"] = ex.Message }, statusCode: 400), null);
        }
    }
}
