// Stand-in for Unity's WWW and WWWForm over one HttpClient (honours HTTP_PROXY); Engine waits for requests in flight before each frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine;

public class WWW : IDisposable {
	static HttpClient client;
	static string clientProxy;
	static readonly List<WWW> inFlight = new List<WWW>();

	readonly string url;
	readonly Task task;
	readonly CancellationTokenSource cancel = new CancellationTokenSource();
	volatile bool done;
	byte[] body = new byte[0];
	string message;
	Texture2D tex;

	public WWW(string url) : this(url, (HttpContent)null) {}
	public WWW(string url, WWWForm form) : this(url, form.Content()) {}

	WWW(string url, HttpContent content) {
		this.url = url;
		var http = Client();
		task = Fetch(http, content);
		inFlight.Add(this);
	}

	static HttpClient Client() {
		var proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
		if (client != null && proxy == clientProxy) return client;
		clientProxy = proxy;
		var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
		if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
		// Requests give up after 30 seconds here and report the timeout's message in error.
		// Unity's WWW has no timeout.
		return client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
	}

	async Task Fetch(HttpClient http, HttpContent content) {
		try {
			using var request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = content };
			using var response = await http.SendAsync(request, cancel.Token).ConfigureAwait(false);
			body = await response.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
			if (!response.IsSuccessStatusCode) message = (int)response.StatusCode + " " + response.ReasonPhrase;
		} catch (Exception e) {
			message = e.Message;
		} finally {
			done = true;
		}
	}

	// Before a frame: waits (at most 30 s of real time) for every request in flight.
	internal static void WaitAll() {
		// Blocking on the tasks makes each request finish before the next frame, so a coroutine
		// that yields the WWW resumes one frame later. In Unity, a request can stay unfinished for
		// many frames.
		var pending = inFlight.Where(w => !w.done).Select(w => w.task).ToArray();
		if (pending.Length > 0) try { Task.WaitAll(pending, TimeSpan.FromSeconds(30)); } catch (AggregateException) {}
		inFlight.RemoveAll(w => w.done);
	}

	public bool isDone => done;
	public string error => done ? message : null;
	public byte[] bytes => done ? body : new byte[0];
	public string text => done ? Encoding.UTF8.GetString(body) : "";
	// A blank texture of the size a PNG's header gives (8 x 8 for other bytes), named after the file name of the URL.
	public Texture2D texture {
		get {
			byte[] b = bytes;
			bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
			return tex ??= new Texture2D(png ? Int(b, 16) : 8, png ? Int(b, 20) : 8) { name = FileName() };
		}
	}

	static int Int(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

	string FileName() {
		try { return Uri.UnescapeDataString(new Uri(url).Segments.Last()); } catch (Exception) { return url; }
	}

	public void Dispose() => cancel.Cancel();

	// Letters, digits and "-_." stay; space becomes '+'; other UTF-8 bytes become %XX.
	public static string EscapeURL(string s) {
		var sb = new StringBuilder();
		foreach (var b in Encoding.UTF8.GetBytes(s ?? "")) {
			char c = (char)b;
			if (char.IsAsciiLetterOrDigit(c) || c == '-' || c == '_' || c == '.') sb.Append(c);
			else if (c == ' ') sb.Append('+');
			else sb.Append('%').Append(b.ToString("X2", CultureInfo.InvariantCulture));
		}
		return sb.ToString();
	}
}

public class WWWForm {
	readonly List<(string name, string value)> fields = new List<(string, string)>();
	public void AddField(string fieldName, string value) => fields.Add((fieldName, value ?? ""));
	public void AddField(string fieldName, int i) => fields.Add((fieldName, i.ToString(CultureInfo.InvariantCulture)));
	internal HttpContent Content() => new StringContent(
		string.Join("&", fields.Select(f => WWW.EscapeURL(f.name) + "=" + WWW.EscapeURL(f.value))),
		Encoding.ASCII, "application/x-www-form-urlencoded");
}
