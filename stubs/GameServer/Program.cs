// Stand-in of the game's web service (not the real server): the host, its routes and the request log.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			WebApplication app = GameServerHost.Build(args);
			app.Start();
			Console.WriteLine("game server stand-in listening on " + string.Join(" ", app.Urls));
			app.WaitForShutdown();
		}
	}

	public static class GameServerHost
	{
		const string DefaultUrl = "http://127.0.0.1:8080";
		// a blank 1x1 PNG, the answer for every image under siteUrl
		static readonly byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		static readonly string[] logged = { "playerName", "reporterPlayerName", "requesterPlayerName", "reqPlayerName", "killerName", "killedName",
			"playerEmail", "socialId", "fbid", "itemId", "coinsAmount", "levelCompleted", "progressCompletedPercents", "shipTypeId", "weaponId",
			"avatar", "countryCode", "notifyAboutOnlinePlayers", "leftPlayersNumber", "pageNumber", "param2", "itemIdsList", "message" };

		// the started server with a fresh state, e.g. Start("http://127.0.0.1:0"); its address is in app.Urls
		public static WebApplication Start(string url)
		{
			WebApplication app = Build(new[] { "--urls", url });
			app.Start();
			return app;
		}

		// the server honouring --urls (default http://127.0.0.1:8080); SERVER_ANDROID_VERSION, SERVER_BILLING and SERVER_STATE are read here
		public static WebApplication Build(string[] args)
		{
			WebApplicationBuilder b = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
			b.Logging.ClearProviders();
			if (string.IsNullOrEmpty(b.Configuration["urls"]))
				b.WebHost.UseUrls(DefaultUrl);
			// logremoteexception sends messages of several KB in its query
			b.WebHost.ConfigureKestrel(k => { k.Limits.MaxRequestLineSize = 1 << 20; k.Limits.MaxRequestHeadersTotalSize = 1 << 20; });
			Store store = new Store(Path.Combine(AppContext.BaseDirectory, "data"), Environment.GetEnvironmentVariable("SERVER_ANDROID_VERSION"),
				Environment.GetEnvironmentVariable("SERVER_BILLING"), Environment.GetEnvironmentVariable("SERVER_STATE"));
			b.Services.AddSingleton(store);
			WebApplication app = b.Build();
			app.Map("/rct_serv/rest/rct_data_serv/{op}", (HttpContext ctx, string op) => Serve(ctx, op, store));
			app.MapGet("/site/{**path}", (HttpContext ctx, string path) => Site(ctx, path));
			return app;
		}

		static async Task Serve(HttpContext ctx, string op, Store store)
		{
			HttpRequest req = ctx.Request;
			IFormCollection form = req.HasFormContentType ? await req.ReadFormAsync() : null;
			Func<string, string> field = k => form != null && form.ContainsKey(k) ? form[k].ToString() : req.Query.ContainsKey(k) ? req.Query[k].ToString() : null;
			string answer;
			lock (store)
			{
				answer = store.Handle(op, field);
				if (answer != null)
					store.Save();
			}
			string fields = string.Join(" ", logged.Where(k => field(k) != null).Select(k => k + "=" + Short(field(k), k == "message" ? 120 : 40)));
			Console.WriteLine(req.Method + " " + op + (fields == "" ? "" : " " + fields) + " -> " + (answer == null ? "404" : Short(answer, 80)));
			if (answer == null)
			{
				ctx.Response.StatusCode = 404;
				return;
			}
			byte[] body = Encoding.UTF8.GetBytes(answer);
			ctx.Response.ContentType = "text/plain; charset=utf-8";
			ctx.Response.ContentLength = body.Length;
			await ctx.Response.Body.WriteAsync(body);
		}

		static async Task Site(HttpContext ctx, string path)
		{
			bool image = path.EndsWith(".png") || path.EndsWith(".jpg");
			Console.WriteLine("GET site/" + path + " -> " + (image ? "blank image" : "page"));
			if (image)
			{
				ctx.Response.ContentType = "image/png";
				await ctx.Response.Body.WriteAsync(png);
			}
			else
			{
				ctx.Response.ContentType = "text/html; charset=utf-8";
				await ctx.Response.WriteAsync("<html><body>" + System.Net.WebUtility.HtmlEncode(path + ctx.Request.QueryString) + "</body></html>");
			}
		}

		static string Short(string s, int max)
		{
			s = s.Replace("\r", "").Replace("\n", " ");
			return s.Length <= max ? s : s.Substring(0, max) + "...(" + s.Length + " chars)";
		}
	}
}
