// Stand-in for the company's REST server, which can't be had here: every endpoint that
// RalvirenDataService calls, on 127.0.0.1, with in-memory state seeded from data.json. The mail
// that the server would send (OTPs, messages to sales) is printed on standard output.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Ralviren.StubServer;

public record User(int id, string type, string name, string email)
{
    public string password { get; set; }
}

public record Region(int regionid, string regionname);

public record Account(int id, string account_name, int regionid);

public record FeedItem(string title, string image, string description, DateTime createdon);

public record Review(string UserID, int rating, string feedback, DateTime createdon);

public record ContactMessage(string Email, string Mobile, string Subject, string Message);

/// <summary>The server's state: the seed, then what the app sends.</summary>
public class Store
{
    public List<User> users { get; set; }
    public List<Region> regions { get; set; }
    public List<Account> accounts { get; set; }
    public List<FeedItem> qtfeed { get; set; }
    public List<Review> reviews { get; set; }

    /// <summary>Engagement overviews as the app sent them, with account_name and createdon.</summary>
    public List<JsonObject> overviews { get; set; }

    public List<ContactMessage> messages { get; } = new();
    public Dictionary<string, string> Otps { get; } = new(StringComparer.OrdinalIgnoreCase);
}

public static class Server
{
    public const string DefaultUrl = "http://127.0.0.1:5080";
    static readonly string[] ratings = { "deliveryv2", "scopev2", "resourcev2", "custv2", "infrav2", "qltyv2" };

    /// <summary>Builds the server on --urls (default DefaultUrl); Run or StartAsync starts it.</summary>
    public static WebApplication Create(string[] args, string dataFile = null)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (builder.Configuration["urls"] == null)
            builder.WebHost.UseUrls(DefaultUrl);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        var store = JsonSerializer.Deserialize<Store>(File.ReadAllText(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json")));
        builder.Services.AddSingleton(store);
        var app = builder.Build();
        Map(app, store);
        return app;
    }

    static void Map(WebApplication app, Store store)
    {
        void Post(string path, Func<JsonNode, IResult> handler) =>
            app.MapPost(path, async (HttpRequest request) =>
            {
                var body = await JsonNode.ParseAsync(request.Body);
                lock (store) return handler(body);
            });
        User UserByEmail(string email) => store.users.FirstOrDefault(u => string.Equals(u.email, email, StringComparison.OrdinalIgnoreCase));
        bool KnownUser(JsonNode b) => store.users.Any(u => u.id.ToString() == Str(b, "UserID"));

        Post("/api/login", b =>
        {
            var user = UserByEmail(Str(b, "Email"));
            return user == null || user.password != Str(b, "Password")
                ? Refuse(401, "Invalid email or password")
                : Results.Json(new { UserID = user.id.ToString(), UserType = user.type, UserName = user.name, message = "Login success" });
        });

        Post("/api/otp", b =>
        {
            var user = UserByEmail(Str(b, "Email"));
            if (user == null)
                return Refuse(404, "Email not registered");
            var otp = Random.Shared.Next(10000).ToString("D4");
            store.Otps[user.email] = otp;
            Console.WriteLine($"[mail to {user.email}] Your Ralviren Partner OTP is {otp}");
            return Ok("OTP sent");
        });

        Post("/api/password", b =>
        {
            var user = UserByEmail(Str(b, "Email"));
            if (user == null || !store.Otps.TryGetValue(user.email, out var otp) || otp != Str(b, "OTP"))
                return Refuse(400, "Invalid OTP");
            if (string.IsNullOrEmpty(Str(b, "Password")))
                return Refuse(400, "Password required");
            user.password = Str(b, "Password");
            store.Otps.Remove(user.email);
            return Ok("Password reset");
        });

        Post("/api/logout", b => KnownUser(b) ? Ok("Logout success") : Refuse(400, "Unknown user"));

        Post("/api/contact", b =>
        {
            var message = new ContactMessage(Str(b, "Email"), Str(b, "Mobile"), Str(b, "Subject"), Str(b, "Message"));
            store.messages.Add(message);
            Console.WriteLine($"[mail to sales@company.example] from {message.Email} ({message.Mobile}): {message.Subject}: {message.Message}");
            return Ok("Message received");
        });

        Post("/api/feedback", b =>
        {
            int rating = Int(b, "rating", 0);
            if (rating < 1 || rating > 5 || !KnownUser(b))
                return Refuse(400, "Invalid feedback");
            store.reviews.Add(new Review(Str(b, "UserID"), rating, Str(b, "feedback"), DateTime.Now));
            return Ok("Feedback received");
        });

        Post("/api/reviews", b => Results.Json(Page(Sort(store.reviews.Where(r => r.UserID == Str(b, "UserID")),
                Str(b, "orderby") == "rating" ? r => r.rating : r => r.createdon, b), b)
            .Select(r => new { date = r.createdon.ToString("yyyy-MM-dd"), r.rating, r.feedback })));

        Post("/api/qtfeed", b => Results.Json(Page(store.qtfeed.OrderByDescending(f => f.createdon), b)
            .Select(f => new { f.title, f.image, f.description })));

        app.MapGet("/api/accounts", () => { lock (store) return Results.Json(store.accounts.ToList()); });

        app.MapGet("/api/regions", () => { lock (store) return Results.Json(store.regions.ToList()); });

        Post("/api/engagement", b =>
        {
            var account = store.accounts.FirstOrDefault(a => a.id.ToString() == Str(b, "id"));
            if (account == null)
                return Refuse(400, "Unknown account");
            var overview = b.AsObject();
            overview["account_name"] = account.account_name;
            overview["createdon"] = DateTime.Now;
            store.overviews.Add(overview);
            return Ok("Overview saved");
        });

        Post("/api/engagements", b =>
        {
            var rows = store.overviews.Where(o => Str(o, "engname").Contains(Str(b, "engname") ?? "", StringComparison.OrdinalIgnoreCase));
            return Results.Json(Page(Sort(rows, Str(b, "orderby") == "engname" ? o => Str(o, "engname") : o => Created(o), b), b)
                .Select(o => Row(o, false)));
        });

        // One row per account, its latest overview; "accountid" carries the region filter.
        Post("/api/heatmap/accounts", b =>
        {
            var region = Str(b, "accountid");
            var rows = store.overviews.GroupBy(o => Str(o, "id"))
                .Select(g => g.OrderBy(Created).Last())
                .Where(o => string.IsNullOrEmpty(region) || store.accounts.First(a => a.id.ToString() == Str(o, "id")).regionid.ToString() == region)
                .OrderBy(o => Str(o, "account_name"));
            return Results.Json(Page(rows, b).Select(o => Row(o, true)));
        });

        Post("/api/heatmap/engagements", b => Results.Json(Page(store.overviews.Where(o => Str(o, "id") == Str(b, "accountid"))
            .OrderByDescending(Created), b).Select(o => Row(o, true))));
    }

    static string Str(JsonNode node, string key) => node?[key]?.ToString();

    static int Int(JsonNode node, string key, int fallback) => int.TryParse(Str(node, key), out var value) ? value : fallback;

    static DateTime Created(JsonObject overview) => overview["createdon"].GetValue<DateTime>();

    static IResult Ok(string message) => Results.Json(new { message });

    static IResult Refuse(int status, string message) => Results.Json(new { message }, statusCode: status);

    static IEnumerable<T> Page<T>(IEnumerable<T> rows, JsonNode body) => rows.Skip(Int(body, "skip", 0)).Take(Int(body, "take", 25));

    /// <summary>Orders by the key, "dir" asc or desc (the default).</summary>
    static IEnumerable<T> Sort<T>(IEnumerable<T> rows, Func<T, object> key, JsonNode body) =>
        Str(body, "dir") == "asc" ? rows.OrderBy(key) : rows.OrderByDescending(key);

    /// <summary>An overview as the app lists it: its date, and the lowest of its six delivery ratings as overall.</summary>
    static JsonObject Row(JsonObject overview, bool overall)
    {
        var row = overview.DeepClone().AsObject();
        row["updatedon"] = Created(overview).ToString("yyyy-MM-dd");
        if (overall)
            row["overall"] = ratings.Min(k => Int(overview, k, 0));
        return row;
    }
}
