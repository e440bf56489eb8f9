// Stand-in for the game's server behind the *.example hosts (hwdd/login.do, hwdd/signIn.do and the
// JSON-RPC rpc/IGamePlayerService): a small HTTP/1.1 server on 127.0.0.1 that the game reaches through
// http_proxy. Proxied requests carry the absolute URI (http://gameserver.example/hwdd/login.do); the
// host part is ignored, so every spelling of the host reaches the same state. State is kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class GameServer : IDisposable
{
	private readonly TcpListener mListener;
	private readonly SignService mSign = new SignService();
	private readonly PlayerService mPlayer;

	/// <summary>
	/// Port 0 takes a free port; Port tells which once started. aResFile names the resource packs the
	/// update check offers (see PlayerService); none without it.
	/// </summary>
	public GameServer(int aPort, string aResFile = null)
	{
		mListener = new TcpListener(IPAddress.Loopback, aPort);
		mPlayer = new PlayerService(aResFile);
	}

	public int Port
	{
		get { return ((IPEndPoint)mListener.LocalEndpoint).Port; }
	}

	/// <summary>
	/// Text lines of every request served ("POST http://host/path -> 200") go here when set.
	/// </summary>
	public TextWriter Log { get; set; }

	public GameServer Start()
	{
		mListener.Start();
		Task.Run(AcceptLoop);
		return this;
	}

	public void Dispose()
	{
		mListener.Stop();
	}

	private async Task AcceptLoop()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = await mListener.AcceptTcpClientAsync();
			}
			catch (Exception)
			{
				// The listener was stopped.
				return;
			}
			_ = Task.Run(() => Serve(client));
		}
	}

	private void Serve(TcpClient aClient)
	{
		using (aClient)
		using (NetworkStream stream = aClient.GetStream())
		{
			try
			{
				string method, target;
				Dictionary<string, string> headers;
				if (!ReadHead(stream, out method, out target, out headers))
				{
					return;
				}
				string length;
				// Only a Content-Length body is read here. A request sent with chunked transfer
				// encoding is read as having no body, whereas an HTTP/1.1 server must decode
				// chunked bodies.
				byte[] body = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
				int read = 0;
				while (read < body.Length)
				{
					int n = stream.Read(body, read, body.Length - read);
					if (n <= 0)
					{
						return;
					}
					read += n;
				}
				string encoding;
				if (headers.TryGetValue("Content-Encoding", out encoding) && encoding.Contains("gzip"))
				{
					body = Gunzip(body);
				}

				Reply reply = Handle(method, target, headers, body);
				if (Log != null)
				{
					Log.WriteLine(method + " " + target + " -> " + reply.Status);
				}
				WriteReply(stream, reply, headers);
			}
			catch (IOException)
			{
				// The client went away.
			}
		}
	}

	private Reply Handle(string aMethod, string aTarget, Dictionary<string, string> aHeaders, byte[] aBody)
	{
		Uri uri = aTarget.StartsWith("/") ? new Uri("http://localhost" + aTarget) : new Uri(aTarget);
		string path = uri.AbsolutePath;
		if (path.EndsWith("/hwdd/login.do") || path.EndsWith("/hwdd/signIn.do"))
		{
			Dictionary<string, string> form = ParseForm(Encoding.UTF8.GetString(aBody));
			string json = path.EndsWith("/login.do") ? mSign.Login(form) : mSign.SignIn(form);
			return new Reply(200, "OK", json);
		}
		if (path.EndsWith("/rpc/IGamePlayerService") && aMethod == "POST")
		{
			Reply reply = new Reply(200, "OK", null);
			reply.Body = Encoding.UTF8.GetBytes(mPlayer.Invoke(Encoding.UTF8.GetString(aBody), reply.Headers));
			return reply;
		}
		return new Reply(404, "Not Found", "{\"error\":\"no such page: " + path + "\"}");
	}

	private static void WriteReply(Stream aStream, Reply aReply, Dictionary<string, string> aRequestHeaders)
	{
		byte[] body = aReply.Body;
		string accept;
		if (aRequestHeaders.TryGetValue("Accept-Encoding", out accept) && accept.Contains("gzip"))
		{
			body = Gzip(body);
			aReply.Headers["Content-Encoding"] = "gzip";
		}
		StringBuilder head = new StringBuilder();
		head.Append("HTTP/1.1 ").Append(aReply.Status).Append(' ').Append(aReply.Reason).Append("\r\n");
		foreach (KeyValuePair<string, string> pair in aReply.Headers)
		{
			head.Append(pair.Key).Append(": ").Append(pair.Value).Append("\r\n");
		}
		head.Append("Content-Length: ").Append(body.Length).Append("\r\n");
		// Each connection serves one request and is then closed, since Serve returns after one
		// reply; an HTTP/1.1 server would otherwise keep the connection open for further requests.
		head.Append("Connection: close\r\n\r\n");
		WriteAscii(aStream, head.ToString());
		aStream.Write(body, 0, body.Length);
		aStream.Flush();
	}

	private static bool ReadHead(Stream aStream, out string aMethod, out string aTarget, out Dictionary<string, string> aHeaders)
	{
		aMethod = null;
		aTarget = null;
		aHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		string line = ReadLine(aStream);
		if (string.IsNullOrEmpty(line))
		{
			return false;
		}
		string[] parts = line.Split(' ');
		if (parts.Length < 3)
		{
			return false;
		}
		aMethod = parts[0];
		aTarget = parts[1];
		while (!string.IsNullOrEmpty(line = ReadLine(aStream)))
		{
			int colon = line.IndexOf(':');
			if (colon > 0)
			{
				aHeaders[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
			}
		}
		return line != null;
	}

	/// <summary>
	/// One header line without its CR LF; null at the end of the stream.
	/// </summary>
	private static string ReadLine(Stream aStream)
	{
		StringBuilder line = new StringBuilder();
		while (true)
		{
			int b = aStream.ReadByte();
			if (b < 0)
			{
				return null;
			}
			if (b == '\n')
			{
				return line.ToString().TrimEnd('\r');
			}
			line.Append((char)b);
		}
	}

	private static Dictionary<string, string> ParseForm(string aText)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (string pair in aText.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string key = eq < 0 ? pair : pair.Substring(0, eq);
			string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
			form[Unescape(key)] = Unescape(value);
		}
		return form;
	}

	private static string Unescape(string aText)
	{
		return Uri.UnescapeDataString(aText.Replace('+', ' '));
	}

	private static void WriteAscii(Stream aStream, string aText)
	{
		byte[] data = Encoding.ASCII.GetBytes(aText);
		aStream.Write(data, 0, data.Length);
	}

	private static byte[] Gzip(byte[] aData)
	{
		MemoryStream mem = new MemoryStream();
		using (GZipStream gz = new GZipStream(mem, CompressionMode.Compress))
		{
			gz.Write(aData, 0, aData.Length);
		}
		return mem.ToArray();
	}

	private static byte[] Gunzip(byte[] aData)
	{
		MemoryStream result = new MemoryStream();
		using (GZipStream gz = new GZipStream(new MemoryStream(aData), CompressionMode.Decompress))
		{
			gz.CopyTo(result);
		}
		return result.ToArray();
	}

	private class Reply
	{
		public int Status;
		public string Reason;
		public byte[] Body;
		public Dictionary<string, string> Headers = new Dictionary<string, string>();

		public Reply(int aStatus, string aReason, string aJson)
		{
			Status = aStatus;
			Reason = aReason;
			Body = Encoding.UTF8.GetBytes(aJson ?? string.Empty);
			Headers["Content-Type"] = "application/json; charset=utf-8";
		}
	}
}
