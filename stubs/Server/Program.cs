// Stand-in for the app's web service (site/... under API/index.php/) and for its SMTP server.
// State lives in memory; every message, sent or mailed by the service, is a file in --mail.
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 --smtp 2525 --mail DIR
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
var app = builder.Build();
var mailDir = Directory.CreateDirectory(app.Configuration["mail"] ?? Path.Combine(Path.GetTempPath(), "privolin-mail")).FullName;
var samples = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "samples.json")));
var users = new ConcurrentDictionary<string, Member>(StringComparer.OrdinalIgnoreCase);
var nextId = 0;

object Ok(object data) => new { error = "0", msg = "", data };
object Fail(string msg) => new { error = "1", msg, data = (object)null };
Member ById(string id) => users.Values.FirstOrDefault(u => u.Fields["id"] == id);
void Store(string message) => File.WriteAllText(Path.Combine(mailDir, $"{DateTime.Now:yyyyMMddHHmmssfff}-{Guid.NewGuid():N}.eml"), message);
void Mail(string to, string subject, string body) => Store($"To: {to}\r\nSubject: {subject}\r\n\r\n{body}\r\n");

var site = app.MapGroup("/API/index.php/site");
site.MapPost("/account/login", (HttpRequest r) =>
{
    var f = r.Form;
    if (!users.TryGetValue(f["email"].ToString(), out var m) || m.Password != f["pwd"])
        return Results.Json(Fail("Invalid email or password"));
    m.Token = Guid.NewGuid().ToString("N");
    return Results.Json(Ok(new { id = m.Fields["id"], email = m.Fields["email"], name = m.Fields["name"], status = "1", token_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), token = m.Token }));
}).DisableAntiforgery();

site.MapPost("/member/get_data", (HttpRequest r) =>
{
    var m = users.Values.FirstOrDefault(u => u.Token != null && u.Token == r.Form["token"]);
    return Results.Json(m == null ? Fail("Invalid token") : Ok(m.Fields));
}).DisableAntiforgery();

site.MapPost("/account/autocue_text/{id}", (string id) =>
    Results.Json(samples.TryGetValue(id, out var text) ? Ok(new { text }) : Fail("No such text"))).DisableAntiforgery();

site.MapPost("/account/register", (HttpRequest r) =>
{
    var fields = r.Form.Where(p => p.Key.StartsWith("data[")).ToDictionary(p => p.Key[5..^1], p => p.Value.ToString());
    var email = fields.GetValueOrDefault("email", "");
    if (email == "" || users.ContainsKey(email))
        return Results.Json(Fail("This email is already registered"));
    foreach (var key in new[] { "nationality", "residence" })
        if (string.IsNullOrEmpty(fields.GetValueOrDefault(key)))
            fields[key] = "0";
    var member = new Member { Password = fields.GetValueOrDefault("pwd", "") };
    fields.Remove("pwd");
    fields["id"] = Interlocked.Increment(ref nextId).ToString();
    fields["status"] = "1";
    fields["image"] = "";
    member.Fields = fields;
    return Results.Json(users.TryAdd(email, member) ? Ok(null) : Fail("This email is already registered"));
}).DisableAntiforgery();

site.MapPost("/Account/forget_pass", (HttpRequest r) =>
{
    if (!users.TryGetValue(r.Form["email"].ToString(), out var m))
        return Results.Json(Fail("Email is not found"));
    m.Code = Random.Shared.Next(100000, 1000000).ToString();
    Mail(m.Fields["email"], "Your security code", $"Your security code is {m.Code}");
    return Results.Json(Ok(new { member = m.Fields["id"] }));
}).DisableAntiforgery();

site.MapPost("/Account/check_code", (HttpRequest r) =>
{
    var m = ById(r.Form["user"]);
    return Results.Json(m != null && m.Code != null && m.Code == r.Form["code"] ? Ok(null) : Fail("Wrong code"));
}).DisableAntiforgery();

site.MapPost("/Account/reset_password", (HttpRequest r) =>
{
    var m = ById(r.Form["user"]);
    var password = r.Form["password"].ToString();
    if (m == null || password.Length < 6)
        return Results.Json(Fail("Could not change the password"));
    m.Password = password;
    m.Code = null;
    return Results.Json(Ok(null));
}).DisableAntiforgery();

// SMTP: enough of the protocol for SmtpClient; each message is stored as a file.
var smtp = new TcpListener(IPAddress.Loopback, int.Parse(app.Configuration["smtp"] ?? "2525"));
smtp.Start();
_ = Task.Run(async () =>
{
    while (true)
    {
        var client = await smtp.AcceptTcpClientAsync();
        _ = Task.Run(() => Converse(client));
    }
});

async Task Converse(TcpClient client)
{
    using (client)
    {
        var stream = client.GetStream();
        var reader = new StreamReader(stream, Encoding.UTF8);
        var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
        await writer.WriteLineAsync("220 localhost SMTP stand-in");
        string line;
        while ((line = await reader.ReadLineAsync()) != null)
        {
            var verb = line.Split(' ')[0].ToUpperInvariant();
            if (verb == "DATA")
            {
                await writer.WriteLineAsync("354 End data with <CR><LF>.<CR><LF>");
                var message = new StringBuilder();
                while ((line = await reader.ReadLineAsync()) != null && line != ".")
                    message.Append(line.StartsWith("..") ? line[1..] : line).Append("\r\n");
                Store(message.ToString());
                await writer.WriteLineAsync("250 OK: queued");
            }
            else if (verb == "QUIT")
            {
                await writer.WriteLineAsync("221 Bye");
                return;
            }
            else if (verb is "EHLO" or "HELO" or "MAIL" or "RCPT" or "RSET" or "NOOP")
                await writer.WriteLineAsync("250 OK");
            else
                await writer.WriteLineAsync("502 Command not implemented");
        }
    }
}

app.Run();

class Member
{
    public Dictionary<string, string> Fields;
    public string Password;
    public string Token;
    public string Code;
}
