// Stand-in for the game's server: answers the client's requests (sign, push token, user info, nickname, ranking, coupon,
// mail action, auto reward, action count, receipt checks) in the shapes the client parses, keeping what it is sent in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class Server : IDisposable
    {
        class User
        {
            public string Nick, Token, PushToken;
            public int ActionCount;
            public bool Purchased;
            public JsonNode Info;
            public HashSet<string> Coupons = new HashSet<string>();
        }

        // The coupons this server knows, with their rewards under the names Web_Coupon reads.
        static readonly Dictionary<string, Dictionary<string, long>> Coupons = new Dictionary<string, Dictionary<string, long>>
        {
            { "WELCOME", new Dictionary<string, long> { { "MagicStone", 100 } } },
            { "HEROGOLD", new Dictionary<string, long> { { "Gold", 100000 }, { "MagicStone", 300 } } },
            { "TICKETS", new Dictionary<string, long> { { "BossTicket", 3 }, { "GoldTicket", 3 }, { "InfiniteTicket", 3 } } },
            { "BOXES", new Dictionary<string, long> { { "Artifact", 10 }, { "GamblePetF", 1 } } },
        };
        // Coupons every player gets once through sign/autoreward.
        static readonly string[] AutoRewards = { "WELCOME" };
        const int ValidationKey = 2015112803;

        // What the operator sets: blocked players (-10), maintenance (-5), versions that must (-6) or may (-7) update.
        public readonly HashSet<string> Blocked = new HashSet<string>();
        public bool Maintenance;
        public string MinVersion, LatestVersion;

        readonly Dictionary<string, User> users = new Dictionary<string, User>();
        readonly Dictionary<string, Dictionary<string, long>> rankings = new Dictionary<string, Dictionary<string, long>>();
        readonly HashSet<string> consumed = new HashSet<string>();
        readonly HttpListener listener = new HttpListener();
        readonly string basePath;

        public static Server Start(string prefix)
        {
            return new Server(prefix.EndsWith("/") ? prefix : prefix + "/");
        }

        Server(string prefix)
        {
            basePath = new Uri(prefix).AbsolutePath;
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "GameServer" }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        public void Dispose()
        {
            Stop();
        }

        public string Nick(string uuid)
        {
            return users.TryGetValue(uuid, out User u) ? u.Nick : null;
        }

        static void Main()
        {
            string prefix = Environment.GetEnvironmentVariable("GAMESERVER_URL");
            using (Start(string.IsNullOrEmpty(prefix) ? "http://127.0.0.1:8642/" : prefix))
            {
                Console.WriteLine("GameServer: listening on " + (string.IsNullOrEmpty(prefix) ? "http://127.0.0.1:8642/" : prefix));
                Thread.Sleep(Timeout.Infinite);
            }
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }

                int status = 200;
                string answer;
                try
                {
                    answer = Answer(ctx.Request);
                    if (answer == null) status = 404;
                }
                catch (Exception e)
                {
                    answer = null;
                    status = 400;
                    Console.Error.WriteLine("GameServer: " + e.Message);
                }
                Console.WriteLine("GameServer: {0} {1} -> {2} {3}", ctx.Request.HttpMethod, ctx.Request.RawUrl, status, answer);

                byte[] body = Encoding.UTF8.GetBytes(answer ?? string.Empty);
                try
                {
                    ctx.Response.StatusCode = status;
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.ContentLength64 = body.Length;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
                catch (Exception) { }
            }
        }

        string Answer(HttpListenerRequest req)
        {
            JsonObject body = null;
            if (req.HasEntityBody)
            {
                using (StreamReader reader = new StreamReader(req.InputStream, Encoding.UTF8))
                {
                    string text = reader.ReadToEnd();
                    if (text.Trim().Length > 0) body = JsonNode.Parse(text) as JsonObject;
                }
            }
            Func<string, string> arg = key => body != null && body[key] != null ? body[key].ToString() : req.QueryString[key];

            // Paths are read without empty segments (the client writes commonURL + "/profiles/nick"); rURL is <base>rank.
            string path = "/" + string.Join("/", req.Url.AbsolutePath.Substring(basePath.Length).Split('/', StringSplitOptions.RemoveEmptyEntries));
            if (path == "/rank" || path.StartsWith("/rank/")) path = path.Substring(5);

            string uuid = arg("uuid") ?? arg("deviceId");
            User u = uuid != null && users.TryGetValue(uuid, out User found) ? found : null;
            string type = arg("type");

            switch (path)
            {
                case "/sign/sign":
                    if (u == null)
                    {
                        if (string.IsNullOrEmpty(uuid)) uuid = Guid.NewGuid().ToString("N");
                        users[uuid] = u = new User();
                    }
                    u.PushToken = arg("token");
                    return Json(new { result = 0, uuid, purchased = u.Purchased ? 1 : 0 });

                case "/sign":
                {
                    if (Maintenance) return Json(new { result = -5 });
                    if (u == null) return Json(new { result = -1 });
                    if (Blocked.Contains(uuid)) return Json(new { result = -10 });
                    string version = arg("appversion");
                    if (Older(version, MinVersion)) return Json(new { result = -6 });
                    long time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    if (Num(arg("action_count")) < u.ActionCount) return Json(new { result = -2, action_count = u.ActionCount, nick = u.Nick, time });
                    u.Token = Guid.NewGuid().ToString("N");
                    return Json(new { result = Older(version, LatestVersion) ? -7 : 0, nick = u.Nick, time, token = u.Token });
                }

                case "/sign/coupon":
                {
                    string code = arg("CouponCode");
                    if (u == null || code == null || !Coupons.ContainsKey(code)) return Json(new { result = -1 });
                    if (!u.Coupons.Add(code)) return Json(new { result = -2 });
                    Dictionary<string, object> answer = Coupons[code].ToDictionary(p => p.Key, p => (object)p.Value);
                    answer["result"] = 1;
                    return Json(answer);
                }

                case "/sign/autoreward":
                    if (u == null) return Json(new { result = -1 });
                    return Json(new { result = 0, rewards = AutoRewards.Where(c => !u.Coupons.Contains(c)).ToArray() });

                case "/profiles/nick":
                {
                    string nick = arg("nick");
                    if (u == null || string.IsNullOrEmpty(nick)) return Json(new { result = -1 });
                    if (users.Values.Any(o => o != u && o.Nick == nick)) return Json(new { result = -3 });
                    u.Nick = nick;
                    return Json(new { result = 0 });
                }

                case "/profiles/action":
                    if (u == null) return Json(new { result = -1 });
                    if (Blocked.Contains(uuid)) return Json(new { result = -10 });
                    if (arg("token") != u.Token) return Json(new { result = -4 });
                    return Json(new { result = Num(arg("action_count")) < u.ActionCount ? -2 : 0, action_count = u.ActionCount });

                case "/profiles/actioncount":
                    if (u == null) return Json(new { result = -1 });
                    u.ActionCount = (int)Num(arg("action_count"));
                    return Json(new { result = 0 });

                case "/ranking":
                    if (u == null || type == null) return Json(new { result = -1 });
                    Board(type)[uuid] = Num(arg("score"));
                    return Json(new { result = 0, ranking = Rank(type, uuid), total = Board(type).Count });

                case "/rankers":
                    if (type == null) return Json(new { result = -1 });
                    return Json(new
                    {
                        result = 0,
                        rankers = Board(type).OrderByDescending(p => p.Value).Take(100)
                            .Select(p => new { ranking = Rank(type, p.Key), nick = users[p.Key].Nick, score = p.Value, uuid = p.Key }).ToArray()
                    });

                case "":
                    return Json(new { result = 0, ranking = type == null ? 0 : Rank(type, uuid) });

                case "/dinfo":
                {
                    string target = arg("target");
                    if (target != null)
                        return Json(new { result = 0, info = users.TryGetValue(target, out User t) && t.Info != null ? t.Info : new JsonArray() });
                    if (u == null || body == null) return Json(new { result = -1 });
                    u.Info = body["info"];
                    return Json(new { result = 0 });
                }

                case "/iap/android/validation":
                {
                    string token = arg("purchaseToken");
                    bool valid = !string.IsNullOrEmpty(token) && !string.IsNullOrEmpty(arg("productId"));
                    if (valid && u != null) u.Purchased = true;
                    return Json(new { validationCode = (int)Num(arg("validationCode")) ^ ValidationKey, status = valid ? 1 : 0, consumption = consumed.Contains(token) ? 1 : 0, purchaseToken = token });
                }

                case "/iap/ios/validation":
                {
                    var inApp = (body?["receipt"]?["in_app"] as JsonArray ?? new JsonArray())
                        .Select(o => new { product_id = o?["product_id"]?.ToString(), purchase_id = o?["transaction_id"]?.ToString() })
                        .Select(o => new { o.product_id, o.purchase_id, consumption = consumed.Contains(o.purchase_id ?? "") ? 1 : 0 }).ToArray();
                    if (inApp.Length > 0 && u != null) u.Purchased = true;
                    return Json(new { validationCode = (int)Num(arg("validationCode")) ^ ValidationKey, status = inApp.Length > 0 ? 1 : 0, consumption = 0, purchaseToken = arg("purchaseToken"), in_app = inApp });
                }

                case "/iap/android/consume":
                case "/iap/ios/consume":
                    consumed.Add(arg("purchaseToken"));
                    return Json(new { result = 0 });
            }
            return null;
        }

        Dictionary<string, long> Board(string type)
        {
            if (!rankings.TryGetValue(type, out Dictionary<string, long> board)) rankings[type] = board = new Dictionary<string, long>();
            return board;
        }

        int Rank(string type, string uuid)
        {
            Dictionary<string, long> board = Board(type);
            return uuid != null && board.TryGetValue(uuid, out long score) ? 1 + board.Values.Count(v => v > score) : 0;
        }

        static bool Older(string version, string than)
        {
            return than != null && Version.TryParse(version, out Version a) && Version.TryParse(than, out Version b) && a < b;
        }

        static long Num(string s)
        {
            return long.TryParse(s, out long v) ? v : 0;
        }

        static string Json(object value)
        {
            return JsonSerializer.Serialize(value);
        }
    }
}
