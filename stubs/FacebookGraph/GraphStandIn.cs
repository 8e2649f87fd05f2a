/*
 * Stand-in (not the real services) for what the game's Facebook scripts reach outside the game: the
 * game's relay page, <root>/HttpGet.aspx?uri=<escaped Graph address>, which answers with what that
 * address returns, and the Graph API's feed, a form POST to <root>/<id>/feed. A small HTTP server on
 * 127.0.0.1. Its users (token, id, names, friends) come from a JSON file (users.json beside it by
 * default), read on every request so a run can change it. "me" is the token's user; an unknown token
 * is refused with 400 and an error JSON. Pictures are blank PNGs: large 200x200, square 50x50.
 * By hand: dotnet run --project stubs/FacebookGraph [port] [users file] (port also FB_GRAPH_PORT).
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public sealed class GraphStandIn : IDisposable
{
	public sealed record Post(string UserId, Dictionary<string, string> Fields);

	// Every post the feed accepted, with the fields it received (form-decoded).
	public readonly List<Post> Posts = new List<Post>();
	public readonly string Root;
	readonly HttpListener listener = new HttpListener();
	readonly string usersFile;

	public GraphStandIn(int port, string usersFile)
	{
		this.usersFile = usersFile;
		Root = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Root);
		listener.Start();
		Task.Run(Serve);
	}

	public static void Main(string[] args)
	{
		int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("FB_GRAPH_PORT") ?? "8642");
		using (GraphStandIn graph = new GraphStandIn(port, args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "users.json")))
		{
			Console.WriteLine("Graph stand-in at " + graph.Root + " - Enter stops it");
			Console.ReadLine();
		}
	}

	public void Dispose() { listener.Close(); }

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext c;
			try { c = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			try { Answer(c); }
			catch (Exception e) { Reply(c, 500, Error(e.Message)); }
		}
	}

	void Answer(HttpListenerContext c)
	{
		string path = c.Request.Url.AbsolutePath.Trim('/');
		if (c.Request.HttpMethod == "POST" && path.EndsWith("/feed"))
		{
			Dictionary<string, string> form = Form(new StreamReader(c.Request.InputStream).ReadToEnd());
			JsonElement? poster = User(path.Substring(0, path.Length - 5), form.GetValueOrDefault("access_token"), c);
			if (poster == null) return;
			string id = poster.Value.GetProperty("id").GetString();
			lock (Posts)
			{
				Posts.Add(new Post(id, form));
				Reply(c, 200, JsonSerializer.Serialize(new { id = id + "_" + Posts.Count }));
			}
			return;
		}
		if (path != "HttpGet.aspx" || c.Request.QueryString["uri"] == null)
		{
			Reply(c, 404, Error("No such page"));
			return;
		}
		Uri graph = new Uri(c.Request.QueryString["uri"]);
		Dictionary<string, string> query = Form(graph.Query.TrimStart('?'));
		string[] parts = graph.AbsolutePath.Trim('/').Split('/');
		JsonElement? user = User(parts[0], query.GetValueOrDefault("access_token"), c);
		if (user == null) return;
		JsonElement u = user.Value;
		string part = parts.Length > 1 ? parts[1] : string.Empty;
		if (part == "picture")
		{
			Reply(c, 200, "image/png", Png(query.GetValueOrDefault("type") == "large" ? 200 : 50));
		}
		else if (part == "friends")
			Reply(c, 200, JsonSerializer.Serialize(new { data = u.GetProperty("friends") }));
		else if (part == string.Empty)
			Reply(c, 200, JsonSerializer.Serialize(new { id = u.GetProperty("id"), first_name = u.GetProperty("first_name"), last_name = u.GetProperty("last_name") }));
		else
			Reply(c, 404, Error("Unknown path components: /" + part));
	}

	// The user a Graph id names ("me": the token's owner); replies with the refusal and gives null when none.
	JsonElement? User(string id, string token, HttpListenerContext c)
	{
		JsonElement[] users = JsonDocument.Parse(File.ReadAllText(usersFile)).RootElement.EnumerateArray().ToArray();
		JsonElement owner = users.FirstOrDefault(u => token != null && u.GetProperty("token").GetString() == token);
		if (owner.ValueKind == JsonValueKind.Undefined)
		{
			Reply(c, 400, Error("Invalid OAuth access token."));
			return null;
		}
		if (id == "me") return owner;
		JsonElement named = users.FirstOrDefault(u => u.GetProperty("id").GetString() == id);
		if (named.ValueKind != JsonValueKind.Undefined) return named;
		Reply(c, 404, Error("Unknown id " + id));
		return null;
	}

	static Dictionary<string, string> Form(string text)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			fields[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
		}
		return fields;
	}

	static string Error(string message)
	{
		return JsonSerializer.Serialize(new { error = new { message, type = "OAuthException" } });
	}

	static void Reply(HttpListenerContext c, int status, string json) { Reply(c, status, "application/json", Encoding.UTF8.GetBytes(json)); }

	static void Reply(HttpListenerContext c, int status, string contentType, byte[] body)
	{
		c.Response.StatusCode = status;
		c.Response.ContentType = contentType;
		c.Response.ContentLength64 = body.Length;
		c.Response.OutputStream.Write(body);
		c.Response.Close();
	}

	// A blank (black) square PNG of the given size.
	static byte[] Png(int size)
	{
		MemoryStream pixels = new MemoryStream();
		using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
			for (int y = 0; y < size; y++) z.Write(new byte[1 + size * 3]);
		byte[] header = new byte[13];
		BinaryPrimitives.WriteInt32BigEndian(header, size);
		BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), size);
		header[8] = 8;
		header[9] = 2;
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		Chunk(png, "IHDR", header);
		Chunk(png, "IDAT", pixels.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void Chunk(Stream png, string type, byte[] data)
	{
		byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
		byte[] word = new byte[4];
		BinaryPrimitives.WriteInt32BigEndian(word, data.Length);
		png.Write(word);
		png.Write(body);
		uint crc = 0xFFFFFFFF;
		foreach (byte b in body)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1)));
		}
		BinaryPrimitives.WriteUInt32BigEndian(word, ~crc);
		png.Write(word);
	}
}
