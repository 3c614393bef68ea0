// Stand-in for the game's servers, which cannot be had here: the billing server (ProductList, UserBillLogList,
// v3/PurchaseVerification, GetServerTimer), the coupon and time-event server (couponService/global/user, use, event)
// and the asset bundle host (EmotionallyWhiteRe/AssetBundle, EmotionallyWhiteRe/Xml), on http://127.0.0.1:PORT/.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

public sealed class StubServer
{
	class Product { public int product_idx; public string product_id; public int product_type, product_cost, product_give_cash, product_bonus; }
	class Reward { public int compIdx, compCnt; }
	// A player may use each code once (else CUA); codes sharing a group may be used at most `limit` in all per player (else CUBU).
	class Coupon { public string code, group; public int limit; public Reward[] rewards; }
	class TimeEvent { public string eventId; public DateTime start, end; public Reward[] compList; }

	static readonly JsonSerializerOptions Json = new JsonSerializerOptions {
		IncludeFields = true, ReadCommentHandling = JsonCommentHandling.Skip, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	static string SourcePath([CallerFilePath] string path = "") => path;

	readonly HttpListener listener = new HttpListener();
	readonly string dataDir, xmlDir;
	readonly List<Product> products;
	readonly List<Coupon> coupons;
	readonly List<TimeEvent> events;
	readonly Dictionary<string, string> players = new Dictionary<string, string>();
	readonly Dictionary<string, List<Coupon>> used = new Dictionary<string, List<Coupon>>();
	readonly HashSet<string> given = new HashSet<string>();
	readonly Dictionary<string, List<object>> bills = new Dictionary<string, List<object>>();

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? int.Parse(args[0]) : 8731, args.Length > 1 ? args[1] : null);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Listens on 127.0.0.1:port serving dataDir (null: the Data folder beside this source file; talk scripts
	/// come from the repo's src/Resources/Xml/EN) for as long as the process runs.</summary>
	public static StubServer Start(int port, string dataDir = null) =>
		new StubServer(port, Path.GetFullPath(dataDir ?? Path.Combine(Path.GetDirectoryName(SourcePath()), "Data")));

	StubServer(int port, string dataDir)
	{
		this.dataDir = dataDir;
		xmlDir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourcePath()), "..", "..", "src", "Resources", "Xml", "EN"));
		products = Load<List<Product>>("products.json");
		coupons = Load<List<Coupon>>("coupons.json");
		events = Load<List<TimeEvent>>("events.json");
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Prefixes.Add("http://localhost:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		Console.Error.WriteLine("server: listening on http://127.0.0.1:" + port + "/, data " + dataDir);
	}

	T Load<T>(string name) => JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(dataDir, name)), Json);

	void Serve()
	{
		while (true) {
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch (Exception) { return; }
			string path = ctx.Request.Url.AbsolutePath, text = new StreamReader(ctx.Request.InputStream).ReadToEnd();
			try {
				object answer = Answer(path, HttpUtility.ParseQueryString(text));
				byte[] body = answer as byte[] ?? (answer == null ? new byte[0] : JsonSerializer.SerializeToUtf8Bytes(answer, Json));
				ctx.Response.StatusCode = answer == null ? 404 : 200;
				ctx.Response.ContentType = answer is byte[] ? "application/octet-stream" : "application/json; charset=utf-8";
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
				Console.Error.WriteLine(ctx.Request.HttpMethod + " " + path + (text.Length > 0 ? " " + text : "") + " -> " + ctx.Response.StatusCode);
			} catch (Exception e) {
				Console.Error.WriteLine(ctx.Request.HttpMethod + " " + path + " failed: " + e.Message);
			}
		}
	}

	/// <summary>A JSON answer object, a file's bytes, or null for an unknown path.</summary>
	object Answer(string path, NameValueCollection form)
	{
		switch (path) {
		case "/ProductList": return Item(new { msgcode = "10000", productlist = products });
		case "/UserBillLogList": return Item(new { msgcode = "10000", billLogList = Bills(form["user_id"]) });
		case "/v3/PurchaseVerification": return Item(new { msgcode = Verify(form["json"], form["user_id"]) });
		case "/GetServerTimer": return Item(new { servertime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
		case "/couponService/global/user": return new { result = "OK", userId = Player(form["device"] ?? "") };
		case "/couponService/global/use": return Use(form["userId"] ?? "", form["code"] ?? "");
		case "/couponService/global/event": return Events(form["userId"] ?? "");
		}
		if (path.StartsWith("/EmotionallyWhiteRe/AssetBundle/"))
			return ReadFile(Path.Combine(dataDir, "bundles"), path.Substring("/EmotionallyWhiteRe/AssetBundle/".Length));
		if (path.StartsWith("/EmotionallyWhiteRe/Xml/"))
			return ReadFile(xmlDir, path.Substring("/EmotionallyWhiteRe/Xml/".Length));
		return null;
	}

	static object Item(object first) => new { Item = new[] { first } };

	static byte[] ReadFile(string dir, string name)
	{
		string file = Path.Combine(dir, name);
		return name.Length > 0 && Path.GetFileName(name) == name && File.Exists(file) ? File.ReadAllBytes(file) : null;
	}

	List<object> Bills(string userId)
	{
		userId ??= "";
		if (!bills.TryGetValue(userId, out List<object> list)) bills[userId] = list = new List<object>();
		return list;
	}

	/// <summary>"10000" and a bill log record when the purchase JSON names a known product, else "20000".</summary>
	string Verify(string purchaseJson, string userId)
	{
		string id;
		try { id = JsonDocument.Parse(purchaseJson ?? "").RootElement.GetProperty("productId").GetString(); }
		catch (Exception) { return "20000"; }
		Product product = products.Find(p => p.product_id == id);
		if (product == null) return "20000";
		Bills(userId).Add(new { product_idx = product.product_idx, product_id = id, reg_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
		return "10000";
	}

	/// <summary>The coupon player of a device: a new id on the device's first call, the same one after.</summary>
	string Player(string device)
	{
		if (!players.TryGetValue(device, out string id)) players[device] = id = Guid.NewGuid().ToString("N");
		return id;
	}

	object Use(string userId, string code)
	{
		Coupon coupon = coupons.Find(c => c.code == code);
		if (coupon == null) return new { result = "FAIL", code = "IC", message = "Invalid coupon code." };
		if (!used.TryGetValue(userId, out List<Coupon> mine)) used[userId] = mine = new List<Coupon>();
		if (mine.Contains(coupon)) return new { result = "FAIL", code = "CUA", message = "This coupon has already been used." };
		if (coupon.group != null && mine.Count(c => c.group == coupon.group) >= coupon.limit)
			return new { result = "FAIL", code = "CUBU", message = "No more coupons of this kind can be used." };
		mine.Add(coupon);
		return new { result = "OK", rewards = coupon.rewards };
	}

	object Events(string userId)
	{
		DateTime today = DateTime.Now.Date;
		var running = new List<object>();
		foreach (TimeEvent e in events)
			if (e.start <= today && today <= e.end && given.Add(userId + " " + e.eventId))
				running.Add(new { e.eventId, e.compList });
		return new { result = "OK", events = running };
	}
}
