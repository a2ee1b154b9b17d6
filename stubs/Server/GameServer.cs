// Stand-in for the game's web server: Hi.html, levelList.php, deleteLevel.php, getGame.php, the level
// files and a blank image, served on localhost from the levels and games of data.xml.
// Usage: Server [PORT] (8090 unless told).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

public class GameServer {
	private readonly HttpListener listener = new HttpListener();
	private readonly string folder;
	private readonly XElement data;

	/// <summary>Serves from its own copy of the data file, so deletions last while it runs.</summary>
	public GameServer(int port, string dataFile) {
		folder = Path.GetDirectoryName(Path.GetFullPath(dataFile));
		data = XElement.Load(dataFile);
		listener.Prefixes.Add("http://localhost:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Close(); }

	private void Serve() {
		while (true) {
			HttpListenerContext context;
			try { context = listener.GetContext(); } catch (Exception) { return; }
			try { Answer(context); }
			catch (Exception e) { Console.Error.WriteLine(e); context.Response.StatusCode = 500; }
			context.Response.Close();
		}
	}

	private void Answer(HttpListenerContext context) {
		var request = context.Request;
		var form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
		var site = "http://" + request.Url.Authority + "/";
		var path = request.Url.AbsolutePath.TrimStart('/');
		var user = form["userid"] ?? "";
		string reply;
		switch (path) {
			case "Hi.html":
				reply = "Hi";
				break;
			case "levelList.php":
				reply = LevelList(form["search"] ?? "", form["crit"], form["order"], user, site).ToString();
				break;
			case "deleteLevel.php":
				var own = Levels().FirstOrDefault(l => (string)l.Attribute("id") == form["levelid"] && (string)l.Attribute("authorid") == user);
				if (own != null) own.Remove();
				reply = own != null ? "ok" : "denied";
				break;
			case "getGame.php":
				reply = Game(form["game"], user, site).ToString();
				break;
			default:
				var file = Path.Combine(folder, path);
				if ((path.StartsWith("levels/") || path == "blank.png") && File.Exists(file)) {
					Send(context, File.ReadAllBytes(file));
				} else {
					context.Response.StatusCode = 404;
				}
				return;
		}
		Send(context, Encoding.UTF8.GetBytes(reply));
	}

	private static void Send(HttpListenerContext context, byte[] body) {
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
	}

	private IEnumerable<XElement> Levels() { return data.Elements("level"); }

	/// <summary>Levels whose name holds the search; crit "my" keeps the user's own, "favorites" the
	/// liked ones; newest orders by id, any other order by rating, both descending.</summary>
	private XElement LevelList(string search, string crit, string order, string user, string site) {
		var levels = Levels().Where(l => ((string)l.Attribute("name")).IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0);
		if (crit == "my") levels = levels.Where(l => (string)l.Attribute("authorid") == user);
		if (crit == "favorites") levels = levels.Where(l => (int)l.Attribute("liked") != 0);
		levels = order == "newest" ? levels.OrderByDescending(l => (int)l.Attribute("id")) : levels.OrderByDescending(l => (int)l.Attribute("rating"));
		return new XElement("levels", levels.Select(l => Level(l, user, site)));
	}

	private static XElement Level(XElement l, string user, string site) {
		return new XElement("level",
			new XAttribute("id", (string)l.Attribute("id")),
			new XAttribute("name", (string)l.Attribute("name")),
			new XAttribute("description", (string)l.Attribute("description")),
			new XAttribute("author", (string)l.Attribute("author")),
			new XAttribute("levelurl", site + "levels/" + (string)l.Attribute("file")),
			new XAttribute("imageurl", site + "blank.png"),
			new XAttribute("rating", (string)l.Attribute("rating")),
			new XAttribute("liked", (string)l.Attribute("liked")),
			new XAttribute("besttime", "0"),
			new XAttribute("mine", (string)l.Attribute("authorid") == user ? 1 : 0));
	}

	/// <summary>The game's level, with who played it (opponent, opponentid) and the time.</summary>
	private XElement Game(string id, string user, string site) {
		var reply = new XElement("game");
		var game = data.Elements("game").FirstOrDefault(g => (string)g.Attribute("id") == id);
		var level = game == null ? null : Levels().FirstOrDefault(l => (string)l.Attribute("id") == (string)game.Attribute("level"));
		if (level != null) {
			var element = Level(level, user, site);
			element.Add(game.Attribute("opponent"), game.Attribute("opponentid"), game.Attribute("time"));
			reply.Add(element);
		}
		return reply;
	}

	public static void Main(string[] args) {
		int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
		new GameServer(port, Path.Combine(AppContext.BaseDirectory, "data.xml"));
		Console.WriteLine("The game's server stand-in listens on http://localhost:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}
}
