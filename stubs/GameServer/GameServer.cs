// Stand-in for the game's own server (mobile.gameserver.example and the other hosts the scripts name):
// a small HTTP server on 127.0.0.1 that answers what the game requests. GET /ultimate/server-time
// answers the time now (Unix seconds); GET paths given at start answer their text (the ad mediation
// XML); every POST is accepted and printed. The engine's WWW stand-in is pointed at it through
// UNITY_WWW_SERVER. The port comes from the setting GAME_SERVER_PORT (a free one when unset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class GameServer
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, string> pages;
	public readonly string url;

	public GameServer(Dictionary<string, string> pages)
	{
		this.pages = pages;
		int port;
		if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port) || port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(url);
		listener.Start();
		Task.Run(serve);
	}

	async Task serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext c;
			try { c = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			string path = c.Request.Url.AbsolutePath, answer;
			int status = 200;
			if (c.Request.HttpMethod == "POST")
			{
				string body = new StreamReader(c.Request.InputStream).ReadToEnd();
				Console.WriteLine("[GameServer] POST " + (c.Request.Headers["X-Original-Url"] ?? path) + " " + body);
				answer = "OK";
			}
			else if (path == "/ultimate/server-time")
				answer = "<serverTime>" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "</serverTime>";
			else if (!pages.TryGetValue(path, out answer))
			{
				status = 404;
				answer = "not found";
			}
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			c.Response.StatusCode = status;
			c.Response.OutputStream.Write(bytes, 0, bytes.Length);
			c.Response.Close();
		}
	}

	public void stop() { listener.Stop(); }
}
