// Stand-in of the game's online scores and news server, on 127.0.0.1 only. It answers the paths the
// menu calls, in the formats the menu parses, from the scores posted to it while it runs.
//   dotnet run --project stubs/ScoresServer -- --port 8090 --news "NEWS TEXT"
// The game reaches it through the standard http_proxy variable (http_proxy=http://127.0.0.1:8090).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class ScoresServer
{
	class Entry { public string id; public string name; public int score; public int runs; }

	public static void Main(string[] args)
	{
		string port = "8090", news = "Welcome back, pilot";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--port") port = args[i + 1];
			else if (args[i] == "--news") news = args[i + 1];
		}
		Dictionary<string, Dictionary<string, Entry>> levels = new Dictionary<string, Dictionary<string, Entry>>();
		Dictionary<string, Entry> career = new Dictionary<string, Entry>();

		WebApplication app = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:" + port });
		app.Map("/sendscores.php", async (HttpContext c) =>
		{
			Dictionary<string, string> f = await Fields(c);
			lock (levels)
			{
				Dictionary<string, Entry> board;
				if (!levels.TryGetValue(f["level"], out board)) levels[f["level"]] = board = new Dictionary<string, Entry>();
				Keep(board, f, 0);
			}
			return "OK";
		});
		app.Map("/sendscorescareer.php", async (HttpContext c) =>
		{
			Dictionary<string, string> f = await Fields(c);
			int runs;
			int.TryParse(Get(f, "noofRuns"), out runs);
			lock (levels) Keep(career, f, runs);
			return "OK";
		});
		app.Map("/getscoresworld.php", async (HttpContext c) =>
		{
			Dictionary<string, string> f = await Fields(c);
			lock (levels) return string.Concat(Ranked(levels, Get(f, "level")).Take(30).Select((e, i) => (i + 1) + "," + e.name + "," + e.score + ":"));
		});
		app.Map("/getscoresworld_player.php", async (HttpContext c) =>
		{
			Dictionary<string, string> f = await Fields(c);
			lock (levels)
			{
				List<Entry> ranked = Ranked(levels, Get(f, "level"));
				int rank = ranked.FindIndex(e => e.id == Get(f, "id"));
				return rank < 0 ? string.Empty : (rank + 1) + "," + ranked[rank].id + "," + ranked[rank].name + "," + ranked[rank].score + ":";
			}
		});
		app.Map("/getscoresworldcareer.php", () =>
		{
			lock (levels) return string.Concat(career.Values.OrderByDescending(e => e.score).Take(30).Select((e, i) => (i + 1) + "," + e.name + "," + e.score + "," + e.runs + ":"));
		});
		app.Map("/getnews.php", () => "1," + news);
		app.Run();
	}

	static string Get(Dictionary<string, string> f, string key) { string v; return f.TryGetValue(key, out v) ? v : string.Empty; }

	static async Task<Dictionary<string, string>> Fields(HttpContext c)
	{
		Dictionary<string, string> f = c.Request.Query.ToDictionary(q => q.Key, q => q.Value.ToString());
		if (c.Request.HasFormContentType)
			foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> p in await c.Request.ReadFormAsync()) f[p.Key] = p.Value.ToString();
		return f;
	}

	// A player keeps the best score posted; the name is the latest one.
	static void Keep(Dictionary<string, Entry> board, Dictionary<string, string> f, int runs)
	{
		int score;
		if (!int.TryParse(Get(f, "score"), out score)) return;
		Entry e;
		if (!board.TryGetValue(Get(f, "id"), out e)) board[Get(f, "id")] = e = new Entry { id = Get(f, "id"), score = int.MinValue };
		e.name = Get(f, "name").Replace(",", " ").Replace(":", " ");
		if (score > e.score) { e.score = score; e.runs = runs; }
	}

	static List<Entry> Ranked(Dictionary<string, Dictionary<string, Entry>> levels, string level)
	{
		Dictionary<string, Entry> board;
		return levels.TryGetValue(level, out board) ? board.Values.OrderByDescending(e => e.score).ToList() : new List<Entry>();
	}
}
