// Stands in for the SMS/MMS gateway that DalvoTro posts to (api/https/sendmsg.aspx and
// getbalance.aspx under /sms). Accounts come from --SmsAccounts key:secret:credit[,...]; each
// message part to each recipient costs one credit. Replies are the gateway's plain-text lines:
// ID:<n>, <number>,ID:<n> / <number>,ERR:<CODE>, ERR:<CODE> and BALANCE:<n>.
using System.Text.RegularExpressions;

static class SmsGateway
{
    class Account { public string Secret; public int Credit; }
    static readonly Dictionary<string, Account> Accounts = new();
    static long MessageCount = 1000;

    public static void Map(WebApplication app, string accounts)
    {
        foreach (string a in accounts.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] p = a.Split(':');
            Accounts[p[0]] = new Account { Secret = p[1], Credit = int.Parse(p[2]) };
        }
        app.MapPost("/sms/api/https/sendmsg.aspx", async Task<IResult> (HttpContext ctx) =>
        {
            // The client closes every MMS part with a delimiter and opens the next with another;
            // the gateway reads the doubled delimiter as one.
            if (ctx.Request.HasFormContentType && ctx.Request.ContentType.Contains("boundary="))
            {
                string delimiter = "--" + ctx.Request.ContentType.Split("boundary=")[1].Trim('"') + "\r\n";
                using var ms = new MemoryStream();
                await ctx.Request.Body.CopyToAsync(ms);
                string body = System.Text.Encoding.Latin1.GetString(ms.ToArray()).Replace(delimiter + delimiter, delimiter);
                ctx.Request.Body = new MemoryStream(System.Text.Encoding.Latin1.GetBytes(body));
                ctx.Request.ContentLength = ctx.Request.Body.Length;
            }
            return Results.Text(Send(await ctx.Request.ReadFormAsync()));
        });
        app.MapPost("/sms/api/https/getbalance.aspx", async (HttpContext ctx) =>
        {
            var form = await ctx.Request.ReadFormAsync();
            string refused = Login(form, out Account acc);
            return Results.Text(refused ?? "BALANCE:" + acc.Credit);
        });
    }

    static string Login(IFormCollection form, out Account acc)
    {
        acc = null;
        if (string.IsNullOrEmpty(form["accesskey"])) return "ERR:NO_USERNAME";
        if (string.IsNullOrEmpty(form["secretkey"])) return "ERR:NO_PASSWORD";
        if (!Accounts.TryGetValue(form["accesskey"], out acc) || acc.Secret != form["secretkey"]) return "ERR:LOGIN_INVALID";
        return null;
    }

    static string Send(IFormCollection form)
    {
        string refused = Login(form, out Account acc);
        if (refused != null) return refused;
        string[] to = form["to"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (to.Length == 0) return "ERR:NO_TO";
        if (to.Length > 100) return "ERR:TOO_MANY_NUMBERS";
        string type = form["type"].ToString();
        int parts;
        switch (type)
        {
            case "": case "0":   // text: 160 characters a part, up to maxconcat parts
                if (string.IsNullOrEmpty(form["text"])) return "ERR:NO_TEXT";
                parts = (form["text"].ToString().Length + 159) / 160;
                break;
            case "2":            // Unicode, sent as UTF-16 hex: 70 characters a part
                string hex = form["hex"];
                if (string.IsNullOrEmpty(hex)) return "ERR:NO_TEXT";
                if (hex.Length % 4 != 0 || !Regex.IsMatch(hex, "^[0-9A-Fa-f]+$")) return "ERR:PARAMETER_INVALID";
                parts = (hex.Length / 4 + 69) / 70;
                break;
            case "5":            // MMS: subject in text, the parts as files
                if (form.Files.Count == 0) return "ERR:PARAMETER_MISSING";
                parts = 1;
                break;
            default:
                return "ERR:INVALID_REQUEST";
        }
        if (type != "5" && parts > (int.TryParse(form["maxconcat"], out int max) ? max : 1)) return "ERR:PARAMETER_INVALID";
        var valid = to.Where(n => Regex.IsMatch(n, @"^\+?\d{7,15}$")).ToList();
        if (valid.Count == 0) return "ERR:INVALID_NUMBER";
        lock (Accounts)
        {
            if (acc.Credit < valid.Count * parts) return "ERR:INSUFFICIENT_CREDIT";
            acc.Credit -= valid.Count * parts;
        }
        if (to.Length == 1) return "ID:" + Interlocked.Increment(ref MessageCount);
        return string.Join("\n", to.Select(n => n + "," + (valid.Contains(n) ? "ID:" + Interlocked.Increment(ref MessageCount) : "ERR:INVALID_NUMBER")));
    }
}
