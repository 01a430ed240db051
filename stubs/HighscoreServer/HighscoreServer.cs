// Plain stand-in for Pipe Rider's highscore server: a small HTTP program on the loopback address it is
// started with, keeping everything in memory. It takes a score (POST /score: name, level, time in
// hundredths), a game start (POST /start: level) and a click (POST /click: button), and answers
// GET /list with today's (the server's date) and all-time lists, one entry a level, best time first:
// {"highscore":{"score_dagens":[{"modus":1,"list":[{"plassering":1,"nick":"..","verdi":1234}]}, ...],"score_tidenes":[...]}}
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class HighscoreServer
{
	class Score { public string name; public int level; public uint time; public DateTime day; }

	readonly HttpListener listener = new HttpListener();
	readonly List<Score> scores = new List<Score>();
	public readonly List<int> starts = new List<int>();
	public readonly List<string> clicks = new List<string>();

	public HighscoreServer(string address) { listener.Prefixes.Add(address); }

	public static void Main(string[] args)
	{
		string address = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/";
		new HighscoreServer(address).Start();
		Console.WriteLine("Highscore server stand-in listening on " + address);
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start()
	{
		listener.Start();
		new Thread(() => {
			while (listener.IsListening) {
				try { Answer(listener.GetContext()); }
				catch (HttpListenerException) { }
				catch (ObjectDisposedException) { }
			}
		}) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Close(); }

	void Answer(HttpListenerContext context)
	{
		NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
		string path = context.Request.Url.AbsolutePath.Trim('/'), answer = "ok";
		int status = 200;
		try {
			lock (scores) {
				switch (path) {
				case "score":
					scores.Add(new Score { name = form["name"] ?? "", level = int.Parse(form["level"]), time = uint.Parse(form["time"]), day = DateTime.Today });
					break;
				case "start": starts.Add(int.Parse(form["level"])); break;
				case "click": clicks.Add(form["button"] ?? ""); break;
				case "list":
					answer = JsonSerializer.Serialize(new { highscore = new {
						score_dagens = Levels(scores.Where(s => s.day == DateTime.Today)),
						score_tidenes = Levels(scores) } });
					break;
				default: status = 404; answer = "not found"; break;
				}
			}
		}
		catch (Exception e) when (e is ArgumentNullException || e is FormatException || e is OverflowException) {
			status = 400;
			answer = "bad request";
		}
		Console.WriteLine(context.Request.HttpMethod + " /" + path + " " + form + " -> " + status);
		byte[] body = Encoding.UTF8.GetBytes(answer);
		context.Response.StatusCode = status;
		context.Response.ContentType = path == "list" ? "application/json" : "text/plain";
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	static object[] Levels(IEnumerable<Score> from)
	{
		return Enumerable.Range(1, 5).Select(level => (object)new {
			modus = level,
			list = from.Where(s => s.level == level).OrderBy(s => s.time)
				.Select((s, i) => new { plassering = i + 1, nick = s.name, verdi = s.time }).ToArray()
		}).ToArray();
	}
}
