// Stands in for the VAT returns ("Making Tax Digital") API that EvteLin calls: the OAuth token
// endpoint (pass code or refresh token in, bearer token out) and the obligations, returns,
// liabilities and payments of a VAT registration number. Obligations are the calendar quarters
// asked for; a submitted return fulfils its quarter and becomes a liability, which is paid by
// direct debit on its due date.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

static class VatReturns
{
    static readonly Dictionary<string, DateTime> AccessTokens = new();
    static readonly HashSet<string> RefreshTokens = new();
    static readonly Dictionary<string, JsonObject> Returns = new();   // key: vrn/periodKey
    static long FormBundleCount = 100000000000;

    public static void Map(WebApplication app)
    {
        app.MapPost("/hmrc/oauth/token", Token);
        var vat = app.MapGroup("/hmrc/organisations/vat/{vrn}");
        vat.MapGet("/obligations", (HttpContext ctx, string vrn) => Checked(ctx, vrn, () => Obligations(ctx, vrn)));
        vat.MapPost("/returns", async (HttpContext ctx, string vrn) =>
        {
            string body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            return Checked(ctx, vrn, () => Submit(vrn, body));
        });
        vat.MapGet("/returns/{periodKey}", (HttpContext ctx, string vrn, string periodKey) => Checked(ctx, vrn, () =>
        {
            lock (Returns)
                return Returns.TryGetValue(vrn + "/" + periodKey, out var r) ? Results.Json(r["return"]) : NotFound();
        }));
        vat.MapGet("/liabilities", (HttpContext ctx, string vrn) => Checked(ctx, vrn, () => Liabilities(ctx, vrn, false)));
        vat.MapGet("/payments", (HttpContext ctx, string vrn) => Checked(ctx, vrn, () => Liabilities(ctx, vrn, true)));
    }

    static IResult Fail(int status, string code, string message) =>
        Results.Json(new JsonObject { ["code"] = code, ["message"] = message }, statusCode: status);

    static IResult NotFound() => Fail(404, "NOT_FOUND", "The requested resource could not be found");

    static IResult Token(HttpContext ctx)
    {
        var form = ctx.Request.HasFormContentType ? ctx.Request.ReadFormAsync().Result : null;
        string grant = form?["grant_type"], client = form?["client_id"], secret = form?["client_secret"];
        if (string.IsNullOrEmpty(client) || string.IsNullOrEmpty(secret))
            return Results.Json(new JsonObject { ["error"] = "invalid_client", ["error_description"] = "client_id and client_secret are required" }, statusCode: 401);
        // Any non-empty pass code is accepted here, and the client id and secret are only checked
        // for being present; the real OAuth token endpoint also checks the code and the client
        // credentials against what it issued.
        if (grant == "authorization_code" ? string.IsNullOrEmpty(form["code"])
            : grant != "refresh_token" || !RefreshTokens.Remove(form["refresh_token"].ToString()))
            return Results.Json(new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "The pass code or refresh token is missing or not valid" }, statusCode: 400);
        string access = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLower(), refresh = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLower();
        lock (AccessTokens) AccessTokens[access] = DateTime.UtcNow.AddHours(4);
        RefreshTokens.Add(refresh);
        return Results.Json(new JsonObject { ["access_token"] = access, ["refresh_token"] = refresh, ["expires_in"] = 14400, ["token_type"] = "bearer" });
    }

    // What every VAT call checks before its own work: the token, the Accept version, the
    // fraud-prevention connection method and the VRN.
    static IResult Checked(HttpContext ctx, string vrn, Func<IResult> work)
    {
        string auth = ctx.Request.Headers.Authorization.ToString();
        DateTime expiry;
        lock (AccessTokens)
            if (!auth.StartsWith("Bearer ") || !AccessTokens.TryGetValue(auth.Substring(7), out expiry) || expiry < DateTime.UtcNow)
                return Fail(401, "INVALID_CREDENTIALS", "Invalid Authentication information provided");
        if (ctx.Request.Headers.Accept.ToString() != "application/vnd.hmrc.1.0+json")
            return Fail(406, "ACCEPT_HEADER_INVALID", "The accept header is missing or invalid");
        if (string.IsNullOrEmpty(ctx.Request.Headers["Gov-Client-Connection-Method"]))
            return Fail(400, "INVALID_HEADER", "The Gov-Client-Connection-Method header is missing");
        if (vrn.Length != 9 || !vrn.All(char.IsDigit))
            return Fail(400, "VRN_INVALID", "The provided VRN is invalid.");
        return work();
    }

    static bool Range(HttpContext ctx, out DateTime from, out DateTime to, out IResult error)
    {
        to = default;
        error = !DateTime.TryParseExact(ctx.Request.Query["from"], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out from) ? Fail(400, "INVALID_DATE_FROM", "Invalid date from")
            : !DateTime.TryParseExact(ctx.Request.Query["to"], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out to) ? Fail(400, "INVALID_DATE_TO", "Invalid date to")
            : from > to ? Fail(400, "DATE_RANGE_INVALID", "Invalid date range") : null;
        return error == null;
    }

    static string IsoDate(DateTime d) => d.ToString("yyyy-MM-dd");

    static IResult Obligations(HttpContext ctx, string vrn)
    {
        if (!Range(ctx, out var from, out var to, out var error)) return error;
        string status = ctx.Request.Query["status"];
        if (!string.IsNullOrEmpty(status) && status != "O" && status != "F") return Fail(400, "INVALID_STATUS", "Invalid status");
        var list = new JsonArray();
        // Here every calendar quarter that the range touches becomes an obligation, keyed as two
        // year digits, A and the quarter: from 2024-02-10 starts the loop at 2024-01-01 with key
        // 24A1. The real API answers from the obligations on the taxpayer's record, whose periods
        // and keys need not be calendar quarters.
        for (var start = new DateTime(from.Year, (from.Month - 1) / 3 * 3 + 1, 1); start <= to; start = start.AddMonths(3))
        {
            var end = start.AddMonths(3).AddDays(-1);
            string key = start.ToString("yy") + "A" + ((start.Month - 1) / 3 + 1);
            JsonObject submitted;
            lock (Returns) Returns.TryGetValue(vrn + "/" + key, out submitted);
            var o = new JsonObject { ["start"] = IsoDate(start), ["end"] = IsoDate(end), ["due"] = IsoDate(end.AddMonths(1).AddDays(7)),
                ["status"] = submitted == null ? "O" : "F", ["periodKey"] = key };
            if (submitted != null) o["received"] = (string)submitted["received"];
            if (string.IsNullOrEmpty(status) || status == (string)o["status"]) list.Add(o);
        }
        return list.Count == 0 ? NotFound() : Results.Json(new JsonObject { ["obligations"] = list });
    }

    static IResult Submit(string vrn, string json)
    {
        JsonNode r;
        try { r = JsonNode.Parse(json); } catch { return Fail(400, "INVALID_REQUEST", "The body is not JSON"); }
        string key = (string)r?["periodKey"];
        // Only keys made of two digits, A and a quarter digit from 1 to 4 pass this check, while
        // the real API also takes other four-character keys it issues, such as ones beginning with
        // #.
        if (key == null || key.Length != 4 || !char.IsDigit(key[0]) || !char.IsDigit(key[1]) || key[2] != 'A' || key[3] < '1' || key[3] > '4')
            return Fail(400, "PERIOD_KEY_INVALID", "Invalid period key");
        if ((bool?)r["finalised"] != true)
            return Fail(403, "NOT_FINALISED", "User has not declared VAT return as final");
        // Here a missing box counts as 0, whereas the real API rejects a return that leaves out
        // any of its nine boxes.
        decimal Amount(string f) => (decimal?)r[f] ?? 0m;
        var errors = new JsonArray();
        if (Amount("totalVatDue") != Amount("vatDueSales") + Amount("vatDueAcquisitions"))
            errors.Add(new JsonObject { ["code"] = "VAT_TOTAL_VALUE", ["message"] = "totalVatDue should be equal to vatDueSales + vatDueAcquisitions" });
        if (Amount("netVatDue") != Math.Abs(Amount("totalVatDue") - Amount("vatReclaimedCurrPeriod")))
            errors.Add(new JsonObject { ["code"] = "VAT_NET_VALUE", ["message"] = "netVatDue should be the difference between the largest and the smallest values among totalVatDue and vatReclaimedCurrPeriod" });
        if (errors.Count > 0)
            return Results.Json(new JsonObject { ["code"] = "INVALID_REQUEST", ["message"] = "Invalid request", ["errors"] = errors }, statusCode: 400);
        var start = new DateTime(2000 + int.Parse(key.Substring(0, 2)), (key[3] - '1') * 3 + 1, 1);
        bool owed = Amount("totalVatDue") > Amount("vatReclaimedCurrPeriod") && Amount("netVatDue") > 0;
        var receipt = new JsonObject { ["processingDate"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
            ["formBundleNumber"] = Interlocked.Increment(ref FormBundleCount).ToString(), ["paymentIndicator"] = owed ? "DD" : "BANK" };
        if (owed) receipt["chargeRefNumber"] = "XD" + FormBundleCount.ToString().Substring(0, 12);
        lock (Returns)
        {
            if (Returns.ContainsKey(vrn + "/" + key)) return Fail(403, "DUPLICATE_SUBMISSION", "The VAT return was already submitted for the given period.");
            Returns[vrn + "/" + key] = new JsonObject { ["return"] = r.DeepClone(), ["received"] = IsoDate(DateTime.UtcNow), ["owed"] = owed ? Amount("netVatDue") : 0m,
                ["from"] = IsoDate(start), ["to"] = IsoDate(start.AddMonths(3).AddDays(-1)), ["due"] = IsoDate(start.AddMonths(3).AddDays(-1).AddMonths(1).AddDays(7)) };
        }
        return Results.Json(receipt, statusCode: 201);
    }

    // Liabilities are the returns that left VAT to pay; a liability whose due date has passed was
    // collected by direct debit that day, which is the payment.
    static IResult Liabilities(HttpContext ctx, string vrn, bool payments)
    {
        if (!Range(ctx, out var from, out var to, out var error)) return error;
        var list = new JsonArray();
        lock (Returns)
            foreach (var r in Returns.Where(p => p.Key.StartsWith(vrn + "/")).Select(p => p.Value).OrderBy(v => (string)v["from"]))
            {
                decimal owed = (decimal)r["owed"];
                var due = DateTime.Parse((string)r["due"]);
                if (owed == 0 || DateTime.Parse((string)r["from"]) < from || DateTime.Parse((string)r["to"]) > to) continue;
                bool paid = due <= DateTime.UtcNow.Date;
                if (payments && paid) list.Add(new JsonObject { ["amount"] = owed, ["received"] = IsoDate(due) });
                if (!payments) list.Add(new JsonObject { ["taxPeriod"] = new JsonObject { ["from"] = (string)r["from"], ["to"] = (string)r["to"] },
                    ["type"] = "VAT Return Debit Charge", ["originalAmount"] = owed, ["outstandingAmount"] = paid ? 0m : owed, ["due"] = IsoDate(due) });
            }
        return list.Count == 0 ? NotFound() : Results.Json(new JsonObject { [payments ? "payments" : "liabilities"] = list });
    }
}
