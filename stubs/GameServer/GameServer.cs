// Stand-in for the game's web server: versions, customer check, scores and user levels, kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public class GameServer
{
	class Score { public string user, name, level, rank; public int towers, enemies, wave; }
	class Level { public int id; public string user, text; }

	public int Port;
	public string Version;
	public readonly Dictionary<string, byte[]> Images = new Dictionary<string, byte[]>();
	readonly List<Score> scores = new List<Score>();
	readonly List<Level> levels = new List<Level>();
	readonly Dictionary<string, List<int>> favs = new Dictionary<string, List<int>>();
	int nextId = 1;
	HttpListener listener;
	Thread thread;

	public GameServer(int port, string version)
	{
		Port = port == 0 ? FreePort() : port;
		Version = version ?? "N/A";
	}

	public static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int p = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return p;
	}

	public void Start()
	{
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
		listener.Start();
		thread = new Thread(Loop) { IsBackground = true };
		thread.Start();
	}

	public void Stop()
	{
		listener.Stop();
		listener.Close();
		thread.Join();
	}

	void Loop()
	{
		while (true)
		{
			HttpListenerContext c;
			try { c = listener.GetContext(); }
			catch (Exception) { return; }
			int status = 200;
			string reply;
			try { reply = Answer(c.Request, ref status); }
			catch (Exception e) { status = 500; reply = "ERROR " + e.Message; }
			byte[] b = Encoding.UTF8.GetBytes(reply);
			c.Response.StatusCode = status;
			c.Response.ContentType = "text/plain; charset=utf-8";
			c.Response.ContentLength64 = b.Length;
			c.Response.OutputStream.Write(b, 0, b.Length);
			c.Response.Close();
		}
	}

	string Answer(HttpListenerRequest req, ref int status)
	{
		Dictionary<string, string> f = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		ParseUrlencoded(req.Url.Query.TrimStart('?'), f);
		byte[] body;
		using (MemoryStream m = new MemoryStream()) { req.InputStream.CopyTo(m); body = m.ToArray(); }
		string ctype = req.ContentType ?? "";
		if (ctype.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
			ParseMultipart(body, ctype, f, files);
		else if (body.Length > 0)
			ParseUrlencoded(Encoding.UTF8.GetString(body), f);
		string page = req.Url.AbsolutePath.Split('/').Last().ToLowerInvariant();
		lock (this)
		{
			switch (page)
			{
				case "checkversion.asp": return Version;
				case "checkcustomerok.asp": return "99";
				case "getip.asp": return req.RemoteEndPoint.Address.ToString();
				case "postscore.asp":
					scores.Add(new Score { user = Get(f, "userid"), name = Get(f, "name"), level = Get(f, "levelname"), rank = Get(f, "rank"),
						towers = Num(f, "towers"), enemies = Num(f, "enemies"), wave = Num(f, "wavenum") });
					return "ok";
				case "get_score.asp": return ScoreTable(Math.Max(0, Num(f, "num")), f.ContainsKey("userid") ? f["userid"] : null);
				case "uploadlevel.asp":
				{
					int id = Num(f, "levelid");
					Level l = levels.FirstOrDefault(x => x.id == id);
					if (id == 0 || l == null)
					{
						l = new Level { id = id == 0 ? nextId : id, user = Get(f, "userid") };
						levels.Add(l);
						nextId = Math.Max(nextId, l.id + 1);
					}
					l.text = Get(f, "leveldata");
					return l.id.ToString();
				}
				case "uploadlevelimage.php":
					foreach (KeyValuePair<string, byte[]> p in files) Images[p.Key] = p.Value;
					return "ok";
				case "getlevelcount.asp": return Listed(f).Count.ToString();
				case "getlevels2.asp":
				{
					List<Level> list = Listed(f);
					int n = Num(f, "level_num");
					if (n < 1 || n > list.Count) { status = 404; return ""; }
					return list[n - 1].id + "\n" + list[n - 1].text;
				}
				case "setfav.asp":
				{
					List<int> fl = Favs(Get(f, "userid"));
					int id = Num(f, "levelid");
					fl.Remove(id);
					if (Get(f, "action") == "plus") fl.Add(id);
					return "ok";
				}
				case "setshare.asp":
				{
					// The shared flag is the fifth line of the stored level text.
					Level l = levels.FirstOrDefault(x => x.id == Num(f, "levelid"));
					if (l != null)
					{
						string[] lines = l.text.Split('\n');
						if (lines.Length > 4) lines[4] = Get(f, "action") == "plus" ? "1" : "0";
						l.text = string.Join("\n", lines);
					}
					return "ok";
				}
			}
		}
		status = 404;
		return "";
	}

	// mine=yes: the levels the user uploaded; otherwise the user's favourites.
	List<Level> Listed(Dictionary<string, string> f)
	{
		string user = Get(f, "userid");
		if (Get(f, "mine") == "yes") return levels.Where(l => l.user == user).ToList();
		return Favs(user).Select(id => levels.FirstOrDefault(l => l.id == id)).Where(l => l != null).ToList();
	}

	List<int> Favs(string user)
	{
		if (!favs.ContainsKey(user)) favs[user] = new List<int>();
		return favs[user];
	}

	// Columns under "    # Name              Level                     Rank                 Towers  Enemies  Wave".
	string ScoreTable(int from, string user)
	{
		List<Score> all = scores.Where(s => user == null || s.user == user)
			.OrderByDescending(s => s.wave).ThenByDescending(s => s.enemies).ToList();
		List<string> rows = new List<string>();
		for (int i = from; i < all.Count && i < from + 26; i++)
		{
			Score s = all[i];
			rows.Add(string.Format("{0,5} {1,-17} {2,-25} {3,-20} {4,6}  {5,7}  {6,4}", i + 1, Cut(s.name, 17), Cut(s.level, 25), Cut(s.rank, 20), s.towers, s.enemies, s.wave));
		}
		return Uri.EscapeDataString(string.Join("\n", rows) + "@" + (from + rows.Count) + "@" + all.Count);
	}

	static string Cut(string s, int n)
	{
		s = s.Replace("@", "").Replace("\n", " ");
		return s.Length > n ? s.Substring(0, n) : s;
	}

	static string Get(Dictionary<string, string> f, string k) { return f.ContainsKey(k) ? f[k] : ""; }

	static int Num(Dictionary<string, string> f, string k) { int n; return int.TryParse(Get(f, k).Trim(), out n) ? n : 0; }

	static void ParseUrlencoded(string s, Dictionary<string, string> f)
	{
		foreach (string kv in s.Split('&'))
		{
			if (kv == "") continue;
			int eq = kv.IndexOf('=');
			string k = eq < 0 ? kv : kv.Substring(0, eq), v = eq < 0 ? "" : kv.Substring(eq + 1);
			f[Uri.UnescapeDataString(k.Replace('+', ' '))] = Uri.UnescapeDataString(v.Replace('+', ' '));
		}
	}

	// Parts are read as Latin-1 so every byte maps to one char; text fields are then decoded as UTF-8.
	static void ParseMultipart(byte[] body, string ctype, Dictionary<string, string> f, Dictionary<string, byte[]> files)
	{
		string boundary = ctype.Substring(ctype.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase) + 9).Split(';')[0].Trim().Trim('"');
		foreach (string part in Encoding.Latin1.GetString(body).Split("--" + boundary))
		{
			int h = part.IndexOf("\r\n\r\n");
			if (h < 0) continue;
			string head = part.Substring(0, h), val = part.Substring(h + 4);
			if (val.EndsWith("\r\n")) val = val.Substring(0, val.Length - 2);
			Match name = Regex.Match(head, "\\bname=\"?([^\";\r\n]*)"), file = Regex.Match(head, "\\bfilename=\"?([^\";\r\n]*)");
			if (!name.Success) continue;
			byte[] raw = Encoding.Latin1.GetBytes(val);
			if (file.Success) files[file.Groups[1].Value] = raw;
			else f[name.Groups[1].Value] = Encoding.UTF8.GetString(raw);
		}
	}
}

static class Program
{
	static void Main(string[] args)
	{
		GameServer server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 8080, args.Length > 1 ? args[1] : "N/A");
		server.Start();
		Console.WriteLine("Game server on http://127.0.0.1:" + server.Port + "/ (version " + server.Version + ")");
		// runs until it is stopped (Ctrl-C)
		Thread.Sleep(Timeout.Infinite);
	}
}
