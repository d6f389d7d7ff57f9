// Stand-in for the app's backend: a small working replacement on 127.0.0.1. Every endpoint is a POST
// (JSON body, form body for mbApauthTokn); state is kept in memory, seeded from data.json.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

public static class Backend
{
    static readonly string[] PerUser = { "EarnData", "ChildTree", "UsrReferal", "ChatText", "ChatHistory", "WithdrawAppeal", "WdAppealList" };

    /// <summary>Port from the first argument, else the setting BUBBLETEA_PORT, else 9999.</summary>
    public static void Main(string[] args) =>
        Start(int.Parse(args.FirstOrDefault() ?? Environment.GetEnvironmentVariable("BUBBLETEA_PORT") ?? "9999")).WaitForShutdown();

    /// <summary>Starts the backend on 127.0.0.1 (port 0: a free one; app.Urls tells which).</summary>
    public static WebApplication Start(int port)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.Urls.Add($"http://127.0.0.1:{port}");
        var state = new State(JsonSerializer.Deserialize<Seed>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))));
        app.MapPost("/{name}", async (string name, HttpRequest request) =>
        {
            if (name == "mbApauthTokn")
            {
                var form = await request.ReadFormAsync();
                lock (state) return state.Token(form["grant_type"], form["username"], form["password"]);
            }
            var text = await new StreamReader(request.Body).ReadToEndAsync();
            var body = text.Length == 0 ? new JsonObject() : JsonNode.Parse(text).AsObject();
            var token = request.Headers.Authorization.ToString().Split(' ');
            lock (state)
            {
                if (PerUser.Contains(name) && !(token.Length == 2 && token[0].Equals("bearer", StringComparison.OrdinalIgnoreCase) && state.Tokens.Contains(token[1])))
                    return Results.Unauthorized();
                return state.Handle(name, key => body[key]?.ToString() ?? "");
            }
        });
        app.Start();
        return app;
    }

    record Seed(Dictionary<string, List<Advert>> Adverts, List<string> Notes, List<AppTask> Tasks, Dictionary<string, string> Operators, decimal RewardPerReferral);
    record Advert(string advrtType, string advrtCode);
    record AppTask(string appname, string playurl);
    record ChatLine(string txtFrom, string txtTo, string txt, string txttime);
    record Appeal(string No, string ReqstAmt, string OpName, string Date, string IsGiven);

    class User
    {
        public string Id, Mobile, Name, Password, Referal, Parent, Alter;
        public List<Appeal> Appeals = new();
    }

    class State(Seed seed)
    {
        public readonly HashSet<string> Tokens = new();
        readonly List<User> users = new();
        readonly List<ChatLine> chat = new();

        static IResult Reply(object reply) => Results.Text(JsonSerializer.Serialize(reply), "application/json");
        static IResult Flag(string flag, string info) => Reply(new { flag, info });
        static string Now() => DateTime.Now.ToString("dd-MM-yyyy hh:mm tt", CultureInfo.InvariantCulture);
        static string Text(decimal amount) => amount.ToString(CultureInfo.InvariantCulture);

        IEnumerable<User> Children(User user) => users.Where(u => u.Parent == user.Id);
        decimal Earned(User user) => seed.RewardPerReferral * Children(user).Count();
        decimal Used(User user) => user.Appeals.Sum(a => decimal.Parse(a.ReqstAmt, CultureInfo.InvariantCulture));

        public IResult Token(string grantType, string username, string password)
        {
            if (grantType != "password" || !users.Any(u => u.Mobile == username && u.Password == password))
                return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            Tokens.Add(token);
            return Reply(new { access_token = token, token_type = "bearer" });
        }

        public IResult Handle(string name, Func<string, string> get)
        {
            var user = users.FirstOrDefault(u => u.Id == get("mUsr"));
            switch (name)
            {
                case "SignUp":
                    if (users.Any(u => u.Mobile == get("signinId"))) return Flag("1", "Please enter new Username.");
                    var parent = users.FirstOrDefault(u => u.Referal == get("mUsrReferal"));
                    if (get("mUsrReferal") != "" && parent == null) return Flag("1", "Parent is not Available.");
                    var created = new User { Id = (1001 + users.Count).ToString(), Mobile = get("signinId"), Name = get("FirstName"), Password = get("signinPwd"), Parent = parent?.Id };
                    do created.Referal = "BT" + Convert.ToHexString(RandomNumberGenerator.GetBytes(3)); while (users.Any(u => u.Referal == created.Referal));
                    users.Add(created);
                    return Reply(new { flag = "0", info = "Registration successful. Please sign in.", mUsr = created.Id, mUsrReferal = created.Referal });
                case "SignIn":
                    var known = users.FirstOrDefault(u => u.Mobile == get("signinId") && u.Password == get("signinPwd"));
                    if (known == null) return Flag("1", "Invalid mobile number or password.");
                    return Reply(new { flag = "0", info = "Welcome " + known.Name, mUsr = known.Id, mUsrReferal = known.Referal });
                case "AlternateDt":
                    if (user != null) user.Alter = get("Alter");
                    return Reply(new { flag = user != null ? "Yes" : "No" });
                case "Advertcode":
                    return Reply(new { AdvertList = seed.Adverts.GetValueOrDefault(get("Advertvariety")) ?? new List<Advert>() });
                case "Notifications":
                    return Reply(new { Notificationlist = seed.Notes.Select(n => new { Note = n }) });
                case "Tasklist":
                    return Reply(new { TaskList = seed.Tasks });
                case "EarnData":
                    return Reply(new { EnAll = Text(Earned(user)), EnUsed = Text(Used(user)), EnCrntBal = Text(Earned(user) - Used(user)) });
                case "ChildTree":
                    return Reply(new { Childs = Children(user).Select(c => new { mUsr = c.Id, mUsrName = c.Name, child = Children(c).Count().ToString() }) });
                case "UsrReferal":
                    if (users.Any(u => u.Referal == get("mUsrReferal") && u != user)) return Flag("1", "This referal code is already taken.");
                    user.Referal = get("mUsrReferal");
                    return Flag("0", "Referal code updated.");
                case "ChatText":
                    chat.Add(new ChatLine(get("signinId"), "Admin", get("text"), Now()));
                    return Flag("0", "Message sent.");
                case "ChatHistory":
                    return Reply(new { ChatHistoryList = chat.Where(l => l.txtFrom == get("signinId") || l.txtTo == get("signinId")) });
                case "WithdrawAppeal":
                    if (!decimal.TryParse(get("Enamt"), NumberStyles.Number, CultureInfo.InvariantCulture, out var amount) || amount <= 0)
                        return Flag("1", "Please enter a valid amount.");
                    if (amount > Earned(user) - Used(user)) return Flag("1", "Insufficient balance.");
                    user.Appeals.Add(new Appeal(get("signinId"), Text(amount), seed.Operators.GetValueOrDefault(get("OpId"), ""), Now(), "false"));
                    return Flag("0", "Recharge request received.");
                case "WdAppealList":
                    return Reply(new { WdAppealList = user.Appeals });
                default:
                    return Results.NotFound();
            }
        }
    }
}
