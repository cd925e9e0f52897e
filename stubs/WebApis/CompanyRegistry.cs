// Stands in for the company registry REST API (JSON:API) that CROCallDotNet calls: log in for a
// signed JWT, company search by number or name, company details, the B1 pre-fill, submissions that
// change the register, and document upload/download. The register starts from companies.json and
// lives in memory.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

static class CompanyRegistry
{
    static readonly byte[] Secret = RandomNumberGenerator.GetBytes(32);
    static readonly Dictionary<string, (string Name, byte[] Bytes)> Documents = new();
    static List<JsonObject> Companies;
    static int SubmissionCount;
    const int TokenLifetime = 3600;

    public static void Map(WebApplication app, string registerFile)
    {
        Companies = JsonNode.Parse(File.ReadAllText(registerFile)).AsArray().Select(n => n.AsObject()).ToList();
        var cro = app.MapGroup("/cro/api/v2");
        cro.MapPost("/auth/login", (Delegate)Login);
        cro.MapGet("/companies/search", Search);
        cro.MapGet("/companies/{entityId}", Details);
        cro.MapGet("/submissions/prefill/b1/{entityId}", PrefillB1);
        cro.MapPost("/submissions", (Delegate)Submit);
        cro.MapPost("/documents", (Delegate)Upload);
        cro.MapGet("/documents/{docId}", Download);
    }

    static IResult Error(int status, string title, string detail) =>
        Results.Json(new JsonObject { ["errors"] = new JsonArray(new JsonObject { ["title"] = title, ["detail"] = detail }) }, statusCode: status);

    static string B64(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');

    static async Task<IResult> Login(HttpContext ctx)
    {
        var body = JsonNode.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync());
        var a = body?["data"]?["attributes"];
        string key = (string)a?["apiKey"], user = (string)a?["username"], pwd = (string)a?["password"];
        if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(user) || string.IsNullOrEmpty(pwd))
            return Error(401, "Invalid credentials", "apiKey, username and password are required");
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        string head = B64(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
        string claims = B64(Encoding.UTF8.GetBytes(new JsonObject { ["sub"] = user, ["iat"] = now, ["exp"] = now + TokenLifetime }.ToJsonString()));
        string token = head + "." + claims + "." + B64(HMACSHA256.HashData(Secret, Encoding.ASCII.GetBytes(head + "." + claims)));
        return Results.Json(new JsonObject { ["data"] = new JsonObject { ["type"] = "tokens",
            ["attributes"] = new JsonObject { ["accessToken"] = token, ["refreshToken"] = B64(RandomNumberGenerator.GetBytes(24)) } } });
    }

    // The bearer token must be one this server signed and not yet expired.
    static bool Authorised(HttpContext ctx)
    {
        string auth = ctx.Request.Headers.Authorization.ToString();
        if (!auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return false;
        string[] parts = auth.Substring(7).Trim().Split('.');
        if (parts.Length != 3 || parts[2] != B64(HMACSHA256.HashData(Secret, Encoding.ASCII.GetBytes(parts[0] + "." + parts[1])))) return false;
        string p = parts[1].Replace('-', '+').Replace('_', '/');
        var claims = JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(p.PadRight(p.Length + (4 - p.Length % 4) % 4, '='))));
        return (long)claims["exp"] > DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    static JsonObject Find(string entityId) => Companies.FirstOrDefault(c => (string)c["id"] == entityId);

    static string OneLine(JsonNode a) => string.Join(", ", new[] { (string)a?["address1"], (string)a?["address2"], (string)a?["postalCode"] }.Where(s => !string.IsNullOrEmpty(s)));

    static IResult Search(HttpContext ctx)
    {
        if (!Authorised(ctx)) return Error(401, "Unauthorised", "A valid bearer token is required");
        string number = ctx.Request.Query["registeredNumber"], name = ctx.Request.Query["registeredName"];
        var found = Companies.Where(c => number != null ? (string)c["registeredNumber"] == number.Trim()
            : name != null && ((string)c["registeredName"]).Contains(name.Trim(), StringComparison.OrdinalIgnoreCase));
        var data = new JsonArray(found.Select(c => (JsonNode)new JsonObject { ["id"] = (string)c["id"], ["type"] = "entities",
            ["attributes"] = new JsonObject { ["registeredName"] = (string)c["registeredName"], ["registeredNumber"] = (string)c["registeredNumber"],
                ["singleLineAddress"] = (string)c["addressOneLine"] ?? OneLine(c["address"]) } }).ToArray());
        return Results.Json(new JsonObject { ["data"] = data, ["included"] = new JsonArray() });
    }

    static JsonObject Ref(string type, string id) => new JsonObject { ["data"] = new JsonObject { ["type"] = type, ["id"] = id } };

    static JsonObject Address(string id, JsonNode a, string oneLine = null) => new JsonObject { ["id"] = id, ["type"] = "addresses",
        ["attributes"] = new JsonObject { ["address1"] = (string)a?["address1"], ["address2"] = (string)a?["address2"],
            ["postalCode"] = (string)a?["postalCode"], ["addressOneLine"] = oneLine ?? OneLine(a) } };

    static readonly Dictionary<string, string> RelationshipTypes = new() { ["DIRECTOR"] = "2012", ["DIRECTOR-ALTERNATE"] = "2013", ["SECRETARY"] = "2014" };

    static IResult Details(HttpContext ctx, string entityId)
    {
        if (!Authorised(ctx)) return Error(401, "Unauthorised", "A valid bearer token is required");
        var c = Find(entityId);
        if (c == null) return Error(404, "Not found", "No company with entity id " + entityId);
        string code = (string)c["businessCode"]?["code"];
        var included = new JsonArray(
            new JsonObject { ["id"] = "ET-" + c["id"], ["type"] = "entity-types", ["attributes"] = new JsonObject { ["description"] = (string)c["entityType"] } },
            Address("A-" + c["id"], c["address"], (string)c["addressOneLine"]),
            new JsonObject { ["id"] = "BC-" + code, ["type"] = "business-codes",
                ["attributes"] = new JsonObject { ["code"] = code, ["description"] = (string)c["businessCode"]?["description"] } });
        var officers = c["officers"]?.AsArray() ?? new JsonArray();
        foreach (var role in officers.Select(o => (string)o["role"]).Distinct())
            included.Add(new JsonObject { ["id"] = RelationshipTypes[role], ["type"] = "relationship-types", ["attributes"] = new JsonObject { ["description"] = role } });
        for (int i = 0; i < officers.Count; i++)
        {
            var o = officers[i];
            included.Add(new JsonObject { ["id"] = "P-" + i, ["type"] = "entities",
                ["attributes"] = new JsonObject { ["isPerson"] = (bool?)o["isPerson"] ?? true, ["firstName"] = (string)o["firstName"], ["lastName"] = (string)o["lastName"],
                    ["registeredName"] = (string)o["registeredName"], ["registeredNumber"] = (string)o["registeredNumber"] },
                ["relationships"] = new JsonObject { ["registeredAddress"] = Ref("addresses", "PA-" + i) } });
            included.Add(Address("PA-" + i, o["address"]));
            included.Add(new JsonObject { ["id"] = "R-" + i, ["type"] = "relationships", ["relationships"] = new JsonObject {
                ["relationshipType"] = Ref("relationship-types", RelationshipTypes[(string)o["role"]]), ["relatedTo"] = Ref("entities", "P-" + i) } });
        }
        var data = new JsonObject { ["id"] = (string)c["id"], ["type"] = "entities",
            ["attributes"] = new JsonObject { ["registeredName"] = (string)c["registeredName"], ["registeredNumber"] = (string)c["registeredNumber"],
                ["registeredEmail"] = (string)c["registeredEmail"], ["annualReturnDueDate"] = (string)c["annualReturnDueDate"], ["registeredDate"] = (string)c["registeredDate"] },
            ["relationships"] = new JsonObject { ["entityType"] = Ref("entity-types", "ET-" + c["id"]), ["registeredAddress"] = Ref("addresses", "A-" + c["id"]),
                ["businessCodes"] = new JsonObject { ["data"] = new JsonArray(new JsonObject { ["type"] = "business-codes", ["id"] = "BC-" + code }) } } };
        return Results.Json(new JsonObject { ["data"] = data, ["included"] = included });
    }

    static JsonObject Attribute(int typeId, int group, params (int Id, string Value)[] values) => new JsonObject {
        ["attributeTypeDto"] = new JsonObject { ["attributeTypeId"] = typeId }, ["group"] = new JsonObject { ["attributeGroupId"] = group },
        ["attributeValuesDtos"] = new JsonArray(values.Where(v => v.Value != null).Select(v => (JsonNode)new JsonObject {
            ["attributeValueType"] = new JsonObject { ["attributeValueTypeId"] = v.Id }, ["value"] = v.Value }).ToArray()) };

    // The B1 (annual return) form pre-filled from the register's current record.
    static IResult PrefillB1(HttpContext ctx, string entityId)
    {
        if (!Authorised(ctx)) return Error(401, "Unauthorised", "A valid bearer token is required");
        var c = Find(entityId);
        if (c == null) return Error(404, "Not found", "No company with entity id " + entityId);
        var list = new JsonArray(
            Attribute(1005, 1002, (2142, (string)c["registeredEmail"]), (2001, c["companySize"]?.ToString())),
            Attribute(1006, 1002, (2007, (string)c["financialYearStart"]), (2008, (string)c["financialYearEnd"]), (2002, (string)c["annualReturnDueDate"])),
            Attribute(1008, 1003, (2010, (string)c["addressOneLine"] ?? OneLine(c["address"]))));
        if (c["auditor"] is JsonNode au)
            list.Add(Attribute(1007, 1002, (2019, (string)au["name"]), (2018, (string)au["registrationNumber"]), (2017, (string)au["type"])));
        foreach (var o in c["officers"]?.AsArray() ?? new JsonArray())
            if (((string)o["role"]).StartsWith("DIRECTOR"))
                list.Add(Attribute(1013, 1005, (2070, (string)o["role"] == "DIRECTOR" ? "2011" : "2012"), (2071, (string)o["firstName"]),
                    (2072, (string)o["lastName"]), (2076, (string)o["dateOfBirth"]), (2078, (string)o["nationality"]), (2081, OneLine(o["address"]))));
        return Results.Json(new JsonObject { ["data"] = new JsonObject { ["id"] = "B1-" + entityId, ["type"] = "submission-forms",
            ["attributes"] = new JsonObject { ["submissionAttributes"] = list } } });
    }

    // A submission names its company in relatedEntityDetailDto and changes the register from its
    // attribute values (e-mail, size, financial year, registered address).
    static async Task<IResult> Submit(HttpContext ctx)
    {
        if (!Authorised(ctx)) return Error(401, "Unauthorised", "A valid bearer token is required");
        JsonNode body;
        try { body = JsonNode.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync()); }
        catch (Exception ex) { return Error(400, "Invalid JSON", ex.Message); }
        var attributes = body?["data"]?["attributes"];
        string entityId = (string)attributes?["relatedEntityDetailDto"]?["entityId"];
        var c = entityId == null ? null : Find(entityId);
        if (c == null) return Error(422, "Unknown entity", "relatedEntityDetailDto.entityId does not name a registered company");
        var fields = new Dictionary<int, string> { [2142] = "registeredEmail", [2001] = "companySize", [2007] = "financialYearStart", [2008] = "financialYearEnd", [2010] = "addressOneLine" };
        int changed = 0;
        foreach (var sa in attributes["submissionAttributes"]?.AsArray() ?? new JsonArray())
            foreach (var v in sa["attributeValuesDtos"]?.AsArray() ?? new JsonArray())
                if (fields.TryGetValue((int)v["attributeValueType"]["attributeValueTypeId"], out string field))
                {
                    c[field] = (string)v["value"];
                    changed++;
                }
        int n = Interlocked.Increment(ref SubmissionCount);
        return Results.Json(new JsonObject { ["data"] = new JsonObject { ["id"] = "S" + n, ["type"] = "submissions",
            ["attributes"] = new JsonObject { ["submissionReferenceNumber"] = "B1-" + n.ToString("D6"), ["entityId"] = entityId,
                ["status"] = "RECEIVED", ["changedValues"] = changed } } }, statusCode: 201);
    }

    static async Task<IResult> Upload(HttpContext ctx)
    {
        if (!Authorised(ctx)) return Error(401, "Unauthorised", "A valid bearer token is required");
        if (!ctx.Request.HasFormContentType) return Error(415, "Unsupported media type", "multipart/form-data is required");
        var file = (await ctx.Request.ReadFormAsync()).Files.GetFile("files");
        if (file == null || file.Length == 0) return Error(400, "No file", "the part 'files' is missing or empty");
        using var ms = new MemoryStream();
        await file.CopyToAsync(ms);
        string id = Guid.NewGuid().ToString("N");
        lock (Documents) Documents[id] = (file.FileName, ms.ToArray());
        return Results.Json(new JsonObject { ["data"] = new JsonArray(new JsonObject { ["id"] = id, ["type"] = "documents",
            ["attributes"] = new JsonObject { ["fileName"] = file.FileName, ["size"] = ms.Length } }) }, statusCode: 201);
    }

    static IResult Download(HttpContext ctx, string docId)
    {
        if (!Authorised(ctx)) return Error(401, "Unauthorised", "A valid bearer token is required");
        (string Name, byte[] Bytes) doc;
        lock (Documents)
            if (!Documents.TryGetValue(docId, out doc)) return Error(404, "Not found", "No document " + docId);
        return Results.File(doc.Bytes, "application/octet-stream", doc.Name);
    }
}
