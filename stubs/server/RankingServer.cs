// Stand-in for the game's ranking server (NetworkHelper's host, port 3001; not rebuilt): the four
// paths the game's code calls, answered from an in-memory list of players.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace RankingStandIn
{
    public class RankingServer
    {
        class Player
        {
            public string uid;
            public string userpw;
            public string nickname;
            public int avatar;
            public int score;
            public int season;
        }

        /// <summary>Season 1 starts here and each lasts 3 days, as RankingPanel counts them.</summary>
        static readonly DateTimeOffset firstSeason = new DateTimeOffset(new DateTime(2020, 3, 6));

        readonly List<Player> players = new List<Player>();
        WebApplication app;

        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:3001";
            RankingServer server = new RankingServer();
            server.Start(url);
            Console.WriteLine("ranking server stand-in on " + server.Url);
            server.app.WaitForShutdown();
        }

        /// <summary>The address it listens on (a port of 0 in the start address is chosen by the system).</summary>
        public string Url { get; private set; }

        public static int SeasonAt(DateTimeOffset time)
        {
            return (int)((time.ToUnixTimeSeconds() - firstSeason.ToUnixTimeSeconds()) / (24 * 3600)) / 3 + 1;
        }

        public void Start(string url)
        {
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            app = builder.Build();
            app.MapGet("/gettime", () => Results.Text(DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString()));
            app.MapPost("/i/users/create", (HttpRequest request) => Answer(request, Create));
            app.MapPost("/i/users/updatenewseason", (HttpRequest request) => Answer(request, Update));
            app.MapPost("/o/users/newseason", (HttpRequest request) => Answer(request, Board));
            app.StartAsync().Wait();
            Url = app.Urls.First();
        }

        public void Stop()
        {
            app.StopAsync().Wait();
            app.DisposeAsync().AsTask().Wait();
        }

        async Task<IResult> Answer(HttpRequest request, Func<IFormCollection, IResult> handler)
        {
            IFormCollection form = request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
            lock (players)
            {
                return handler(form);
            }
        }

        /// <summary>The player of uid, or null when there is none or the password is not theirs.</summary>
        Player Find(IFormCollection form)
        {
            Player player = players.Find(p => p.uid == form["uid"]);
            return player != null && player.userpw == form["userpw"] ? player : null;
        }

        IResult Create(IFormCollection form)
        {
            string nickname = form["nickname"];
            if (string.IsNullOrEmpty(form["uid"]) || string.IsNullOrEmpty(form["userpw"]) || string.IsNullOrEmpty(nickname))
            {
                return Results.Json(new Dictionary<string, object> { { "result", "fail" } });
            }
            Player player = Find(form);
            if (player == null)
            {
                if (players.Exists(p => p.uid == form["uid"]))
                {
                    return Results.StatusCode(401);
                }
                player = new Player { uid = form["uid"], userpw = form["userpw"], season = SeasonAt(DateTimeOffset.Now) };
                players.Add(player);
            }
            // The score sent here is the player's all-time record, which the season board does not list.
            player.nickname = nickname;
            player.avatar = ToInt(form["avatar"]);
            return Results.Json(new Dictionary<string, object> { { "result", "success" } });
        }

        /// <summary>Raises the player's score of this season (a new season starts them at 0); 401 for an unknown player.</summary>
        IResult Update(IFormCollection form)
        {
            Player player = Find(form);
            if (player == null)
            {
                return Results.StatusCode(401);
            }
            int season = SeasonAt(DateTimeOffset.Now);
            if (player.season != season)
            {
                player.season = season;
                player.score = 0;
            }
            player.avatar = ToInt(form["avatar"]);
            player.score = Math.Max(player.score, ToInt(form["score"]));
            return Results.Json(new Dictionary<string, object> { { "result", "success" }, { "nickname", player.nickname } });
        }

        /// <summary>This season's top "count" players by score, as an object keyed "0", "1", ...</summary>
        IResult Board(IFormCollection form)
        {
            int season = SeasonAt(DateTimeOffset.Now);
            int count = ToInt(form["count"]);
            Dictionary<string, object> board = new Dictionary<string, object>();
            foreach (Player p in players.Where(p => p.season == season).OrderByDescending(p => p.score).Take(count))
            {
                board.Add(board.Count.ToString(), new Dictionary<string, object>
                {
                    { "nickname", p.nickname },
                    { "avatar", p.avatar },
                    { "score", p.score },
                    { "is_current_user", p.uid == form["uid"] }
                });
            }
            return Results.Json(board);
        }

        static int ToInt(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? (int)value : 0;
        }
    }
}
