// Stand-in for the outside servers the game calls: real-name verification, holidays, backend switches, app store lookup, house-ad pictures.
using System.Buffers;
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Connections;

namespace Servers;

public static class App
{
    /// <summary>Every play report received by /ReportLogInOut.</summary>
    public static readonly List<JsonNode> Reports = new();
    /// <summary>The scheme and path of every request received, in order, e.g. "https /CheckIdCard".</summary>
    public static readonly List<string> Requests = new();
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
        int tlsPort = 0;
        b.WebHost.ConfigureKestrel(k =>
        {
            // Plain HTTP on the port; an https request comes as a CONNECT, as a client sends it to its proxy,
            // and goes on to the TLS listener on a free port.
            k.Listen(IPAddress.Loopback, port, o => o.Use(next => c => Tunnel(c, next, () => tlsPort)));
            k.Listen(IPAddress.Loopback, 0, o => o.UseHttps(Certificate()));
        });
        var app = b.Build();
        app.Use((ctx, next) =>
        {
            lock (Requests) Requests.Add(ctx.Request.Scheme + " " + ctx.Request.Path);
            return next();
        });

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

        // Every lookup gets the same single result, whose only field is the version from
        // lookup.json, whatever app the query names. A real store lookup answers for the app asked
        // about and gives many more fields per result.
        app.MapGet("/lookup", () => Results.Json(new { resultCount = 1, results = new[] { new { version = (string)Read<JsonNode>("lookup.json")["version"] } } }));

        app.MapGet("/ads/{name}", (string name) =>
        {
            var p = Data(Path.Combine("ads", name));
            return name.IndexOfAny(['/', '\\']) < 0 && name.EndsWith(".png") && File.Exists(p)
                ? Results.Bytes(File.ReadAllBytes(p), "image/png") : Results.NotFound();
        });

        app.StartAsync().GetAwaiter().GetResult();
        tlsPort = new Uri(app.Urls.First(u => u.StartsWith("https:"))).Port;
        return app;
    }

    /// <summary>A CONNECT is answered and its bytes relayed to the TLS listener; anything else is plain HTTP.</summary>
    static async Task Tunnel(ConnectionContext c, ConnectionDelegate next, Func<int> tlsPort)
    {
        var input = c.Transport.Input;
        var r = await input.ReadAsync();
        if (!Encoding.ASCII.GetString(r.Buffer.Slice(0, Math.Min(8, r.Buffer.Length)).ToArray()).StartsWith("CONNECT "))
        {
            input.AdvanceTo(r.Buffer.Start);
            await next(c);
            return;
        }
        int end;
        while ((end = Encoding.ASCII.GetString(r.Buffer.ToArray()).IndexOf("\r\n\r\n")) < 0)
        {
            input.AdvanceTo(r.Buffer.Start, r.Buffer.End);
            r = await input.ReadAsync();
        }
        input.AdvanceTo(r.Buffer.GetPosition(end + 4));
        await c.Transport.Output.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
        using var tls = new TcpClient();
        await tls.ConnectAsync(IPAddress.Loopback, tlsPort());
        var s = tls.GetStream();
        await Task.WhenAny(input.AsStream().CopyToAsync(s), s.CopyToAsync(c.Transport.Output.AsStream()));
    }

    const string Subject = "CN=Servers stand-in";

    /// <summary>
    /// A self-signed certificate for the host the code calls over https, made once and kept in this user's .NET
    /// stores; being in the Root store, it is trusted by the .NET clients of this user, the engine stand-in's requests.
    /// </summary>
    static X509Certificate2 Certificate()
    {
        using var my = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        my.Open(OpenFlags.ReadWrite);
        var kept = my.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, Subject, false)
            .FirstOrDefault(c => c.HasPrivateKey && c.NotAfter > DateTime.Now.AddDays(1));
        if (kept != null) return kept;
        using var key = RSA.Create(2048);
        var req = new CertificateRequest(Subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("api.authservice.example");
        req.CertificateExtensions.Add(names.Build());
        req.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        var cert = X509CertificateLoader.LoadPkcs12(req.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(5))
            .Export(X509ContentType.Pfx), null, X509KeyStorageFlags.PersistKeySet);
        my.Add(cert);
        using var root = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
        root.Open(OpenFlags.ReadWrite);
        root.Add(X509CertificateLoader.LoadCertificate(cert.RawData));
        return cert;
    }
}
