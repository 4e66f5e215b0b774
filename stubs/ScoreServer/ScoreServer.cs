// Stand-in for the game's score server (LeaderBoardHandler's viewScoreURL): a small HTTP listener
// on this machine, started by the host and the tests, never by the game. It keeps what is posted
// to it: each score above 0 is a run's row on its track's board; combo_score and career_score are
// the player's own figures, sent with every request, so they replace the player's row on the
// combo and career boards. It answers the board of request_type (and track) ranked by score, in
// the form the game reads: <rank of the poster,rows><place,name,score,date;...>.
// The setting RR_WWW_HOST (read by the engine's WWW) points the game's score host at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class ScoreServer : IDisposable
{
	public const string GameHost = "scores.example";

	class Row { public string board, uuid, name, date; public int score; }

	readonly List<Row> m_rows = new List<Row>();
	readonly HttpListener m_listener = new HttpListener();

	public string Address { get; }

	public ScoreServer()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Address = "http://127.0.0.1:" + port + "/";
		m_listener.Prefixes.Add(Address);
		m_listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	// points the game's score host at this server
	public void Use() { Environment.SetEnvironmentVariable("RR_WWW_HOST", GameHost + "=" + Address); }

	void Serve()
	{
		while (m_listener.IsListening)
		{
			HttpListenerContext context;
			try { context = m_listener.GetContext(); }
			catch (Exception) { return; }
			byte[] answer = Encoding.UTF8.GetBytes(Answer(new StreamReader(context.Request.InputStream).ReadToEnd()));
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}

	string Answer(string body)
	{
		var form = new Dictionary<string, string>();
		foreach (string pair in body.Split('&'))
		{
			string[] kv = pair.Split('=');
			if (kv.Length == 2) form[WebUtility.UrlDecode(kv[0])] = WebUtility.UrlDecode(kv[1]);
		}
		string Field(string key) { string v; return form.TryGetValue(key, out v) ? v : ""; }
		string type = Field("request_type");
		string board = type == "score" ? "score" + Field("track") : type;
		lock (m_rows)
		{
			Keep("score" + Field("track"), Field("score"), false, Field);
			Keep("combo", Field("combo_score"), true, Field);
			Keep("career", Field("career_score"), true, Field);
			List<Row> ranked = m_rows.Where(r => r.board == board).OrderByDescending(r => r.score).ToList();
			int rank = ranked.FindIndex(r => r.uuid == Field("uuid")) + 1;
			return "<" + rank + "," + ranked.Count + "><"
				+ string.Join(";", ranked.Select((r, i) => (i + 1) + "," + r.name + "," + r.score + "," + r.date)) + ">";
		}
	}

	void Keep(string board, string posted, bool replace, Func<string, string> field)
	{
		int score;
		if (!int.TryParse(posted, out score) || score <= 0) return;
		if (replace) m_rows.RemoveAll(r => r.board == board && r.uuid == field("uuid"));
		m_rows.Add(new Row { board = board, uuid = field("uuid"), name = field("name"), date = field("sending_date"), score = score });
	}

	public void Dispose() { m_listener.Close(); }
}
