// Stand-in for UnityEngine.WWW (Unity engine, Unity 4 API): a real HTTP request with HttpClient, started at
// construction (GET for a url, POST for a form or a body). The proxy setting in force at construction
// (HttpClient.DefaultProxy, from the standard http_proxy) is used, so it sends the code's *.example hosts to the
// GameServer stand-in. A coroutine that yields a WWW resumes once isDone. EngineHost.Reset cancels the running ones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		// The requests not yet done, for CancelAll.
		static readonly HashSet<WWW> sRunning = new HashSet<WWW>();

		readonly CancellationTokenSource mCancel = new CancellationTokenSource();
		byte[] mBytes = new byte[0];
		string mError;
		Dictionary<string, string> mResponseHeaders = new Dictionary<string, string>();
		volatile bool mDone;

		public WWW(string url) : this(url, null, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers, null)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, headers, null)
		{
		}

		WWW(string url, byte[] postData, Hashtable headers, string failure)
		{
			if (failure != null)
			{
				mError = failure;
				mDone = true;
				return;
			}
			// A client per request, given the proxy setting in force now: the handler would read it only when the
			// request gets a thread, which may be after the setting changed.
			HttpClientHandler handler = new HttpClientHandler();
			handler.Proxy = HttpClient.DefaultProxy;
			HttpClient client = new HttpClient(handler);
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
			}
			if (headers != null)
			{
				foreach (DictionaryEntry header in headers)
				{
					string name = header.Key.ToString();
					string value = header.Value == null ? string.Empty : header.Value.ToString();
					// Content-Type, Content-Encoding and the like belong to the body.
					if (!request.Headers.TryAddWithoutValidation(name, value) && request.Content != null)
					{
						request.Content.Headers.TryAddWithoutValidation(name, value);
					}
				}
			}
			lock (sRunning)
			{
				sRunning.Add(this);
			}
			Task.Run(() => Send(client, request));
		}

		// EngineHost.Reset's: cancels every request still running, so none outlives the reset (a scene change does
		// not cancel them, as in Unity).
		internal static void CancelAll()
		{
			WWW[] running;
			lock (sRunning)
			{
				running = new WWW[sRunning.Count];
				sRunning.CopyTo(running);
				sRunning.Clear();
			}
			foreach (WWW www in running)
			{
				www.mCancel.Cancel();
			}
		}

		async Task Send(HttpClient client, HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request, mCancel.Token))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync(mCancel.Token);
					// Unity gives the header names in upper case, and the status line as STATUS.
					Dictionary<string, string> headers = new Dictionary<string, string>();
					headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
					{
						headers[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
					}
					foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
					{
						headers[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
					}
					mResponseHeaders = headers;
					mBytes = body;
					if (!response.IsSuccessStatusCode)
					{
						mError = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				mError = e.InnerException != null ? e.Message + " (" + e.InnerException.Message + ")" : e.Message;
			}
			finally
			{
				request.Dispose();
				client.Dispose();
				lock (sRunning)
				{
					sRunning.Remove(this);
				}
				mDone = true;
			}
		}

		// An asset bundle download: there are no asset bundles here, so the request ends at once with an error
		// and assetBundle stays null.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url, null, null, "asset bundles are not available: " + url);
		}

		public bool isDone
		{
			get { return mDone; }
		}

		// Null on success; the failure or the HTTP status ("404 Not Found") otherwise.
		public string error
		{
			get { return mDone ? mError : null; }
		}

		// The body; empty until done.
		public byte[] bytes
		{
			get { return mDone ? mBytes : new byte[0]; }
		}

		public string text
		{
			get { return mDone ? Encoding.UTF8.GetString(mBytes) : string.Empty; }
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return mDone ? mResponseHeaders : new Dictionary<string, string>(); }
		}

		// The downloaded picture; nothing is drawn here, so it is blank art, not decoded.
		public Texture2D texture
		{
			get { return new Texture2D(); }
		}

		public AssetBundle assetBundle
		{
			get { return null; }
		}

		// Cancels the request if it still runs (its client is let go when the request ends).
		public void Dispose()
		{
			if (!mDone)
			{
				mCancel.Cancel();
			}
		}
	}
}
