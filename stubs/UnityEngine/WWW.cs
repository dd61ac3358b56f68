// Stand-in for Unity 4's WWW and WWWForm: real HTTP through HttpClient, but every http(s) request
// goes to this machine: the setting UNITY_WWW_SERVER (e.g. http://127.0.0.1:8642) replaces the
// scheme, host and port of the URL the game names; the path and query are kept, and the original
// URL travels in the header X-Original-Url. With no setting, requests fail. file:// URLs read files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public Hashtable headers { get { var h = new Hashtable(); h["Content-Type"] = "application/x-www-form-urlencoded"; return h; } }
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public byte[] data
		{
			get
			{
				var sb = new StringBuilder();
				foreach (var f in fields) sb.Append(sb.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	public sealed class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<Tuple<byte[], string>> request;
		static int requests;
		// stand-in API: requests not answered yet (the host lets real time pass for them)
		public static int inFlight { get { return requests; } }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			System.Threading.Interlocked.Increment(ref requests);
			request = Task.Run(() => fetch(url, postData, headers)).ContinueWith(t => { System.Threading.Interlocked.Decrement(ref requests); return t.Result; });
		}

		static async Task<Tuple<byte[], string>> fetch(string url, byte[] postData, Hashtable headers)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile) return Tuple.Create(File.ReadAllBytes(uri.LocalPath), (string)null);
				string server = Environment.GetEnvironmentVariable("UNITY_WWW_SERVER");
				if (string.IsNullOrEmpty(server)) return Tuple.Create(new byte[0], "Couldn't resolve host '" + uri.Host + "' (no UNITY_WWW_SERVER set)");
				var msg = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, server.TrimEnd('/') + uri.PathAndQuery);
				msg.Headers.TryAddWithoutValidation("X-Original-Url", url);
				if (postData != null)
				{
					msg.Content = new ByteArrayContent(postData);
					if (headers != null)
						foreach (DictionaryEntry h in headers)
							if (!msg.Headers.TryAddWithoutValidation((string)h.Key, Convert.ToString(h.Value))) msg.Content.Headers.TryAddWithoutValidation((string)h.Key, Convert.ToString(h.Value));
				}
				using (HttpResponseMessage r = await client.SendAsync(msg))
				{
					byte[] body = await r.Content.ReadAsByteArrayAsync();
					return Tuple.Create(body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
				}
			}
			catch (Exception e) { return Tuple.Create(new byte[0], e.GetBaseException().Message); }
		}

		public bool isDone { get { return request.IsCompleted; } }
		Tuple<byte[], string> result { get { return request.IsCompleted ? request.Result : Tuple.Create(new byte[0], (string)null); } }
		public string error { get { return result.Item2; } }
		public string text { get { return Encoding.UTF8.GetString(result.Item1); } }
		// no image decoding here: the texture keeps its pixels
		public void LoadImageIntoTexture(Texture2D tex) { }
		public void Dispose() { }
	}
}
