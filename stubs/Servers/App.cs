// Stand-in for the outside servers the game calls: real-name verification, holidays, backend switches, app store lookup, house-ad pictures.
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Servers;

public static class App
{
    /// <summary>Every play report received by /ReportLogInOut.</summary>
    public static readonly List<JsonNode> Reports = new();
    // ai of a "verified before" check -> its pi, for /QueryIdCard
    static readonly ConcurrentDictionary<string, string> verifiedBefore = new();

    record Identity(string name, string idNum, int status, string pi);

    static string Data(string file) => Path.Combine(AppContext.BaseDirectory, "Data", file);
    static T Read<T>(string file) => JsonSerializer.Deserialize<T>(File.ReadAllText(Data(file)));
    static async Task<IFormCollection> Form(HttpRequest r) => r.HasFormContentType ? await r.ReadFormAsync() : FormCollection.Empty;
    static IResult Reply(int errcode, string errmsg, int status, string pi) => Results.Json(new { errcode, errmsg, data = new { status, pi } });

    public static void Main(string[] args)
    {
        var port = new ConfigurationBuilder().AddCommandLine(args).Build()["port"];
        var app = Start(port == null ? 5080 : int.Parse(port));
        Console.WriteLine("Servers listening on " + app.Urls.First());
        app.WaitForShutdown();
    }

    public static WebApplication Start(int port)
    {
        var b = WebApplication.CreateBuilder();
        b.Logging.AddFilter("Microsoft", LogLevel.Warning);
        var app = b.Build();
        app.Urls.Add("http://127.0.0.1:" + port);

        app.MapGet("/interface", () => Results.Text(File.ReadAllText(Data("interface.json")), "application/json"));

        app.MapPost("/CheckIdCard", async (HttpRequest r) =>
        {
            var f = await Form(r);
            string name = f["name"], idNum = f["idNum"];
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(idNum)) return Reply(1001, "name and idNum are required", 2, "");
            var e = Read<List<Identity>>("identities.json").Find(i => i.name == name && i.idNum == idNum);
            if (e == null) return Reply(0, "ok", 2, "");
            if (e.status == 1) verifiedBefore[f["ai"].ToString()] = e.pi;
            return Reply(0, "ok", e.status, e.pi);
        });

        app.MapPost("/QueryIdCard", async (HttpRequest r) =>
            verifiedBefore.TryGetValue((await Form(r))["ai"].ToString(), out var pi)
                ? Reply(0, "ok", 0, pi)
                : Reply(1002, "no earlier verification for this ai", 2, ""));

        app.MapPost("/ReportLogInOut", async (HttpRequest r) =>
        {
            JsonNode n = null;
            try { n = JsonNode.Parse((await Form(r))["collections"].ToString()); } catch (JsonException) { }
            if (n is not JsonArray list) return Results.Json(new { errcode = 1003, errmsg = "collections must be a JSON list" });
            lock (Reports)
                foreach (var x in list)
                {
                    Reports.Add(x);
                    Console.WriteLine("report: " + x?.ToJsonString());
                }
            return Results.Json(new { errcode = 0, errmsg = "ok" });
        });

        app.MapGet("/jiari", (HttpRequest r) =>
        {
            string d = r.Query["d"];
            if (d?.Length != 8 || !DateTime.TryParseExact(d, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var t))
                return Results.BadRequest("d must be a yyyyMMdd date");
            return Results.Text(Read<List<string>>("holidays.json").Contains(d) ? "2"
                : t.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday ? "1" : "0");
        });

        app.MapGet("/lookup", () => Results.Json(new { resultCount = 1, results = new[] { new { version = (string)Read<JsonNode>("lookup.json")["version"] } } }));

        app.MapGet("/ads/{name}", (string name) =>
        {
            var p = Data(Path.Combine("ads", name));
            return name.IndexOfAny(['/', '\\']) < 0 && name.EndsWith(".png") && File.Exists(p)
                ? Results.Bytes(File.ReadAllBytes(p), "image/png") : Results.NotFound();
        });

        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }
}
