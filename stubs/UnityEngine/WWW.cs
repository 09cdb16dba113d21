// Stand-in for the engine's WWW and WWWForm: real HTTP requests to the hosts mapped by the GAME_HOST_MAP setting.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal List<string[]> fileInfo = new List<string[]>();
		internal List<byte[]> files = new List<byte[]>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			fileInfo.Add(new string[] { fieldName, fileName, mimeType });
			files.Add(contents);
		}

		internal HttpContent Content()
		{
			if (files.Count == 0)
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
				}
				StringContent body = new StringContent(sb.ToString(), Encoding.ASCII);
				body.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				return body;
			}
			MultipartFormDataContent multipart = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> f in fields)
				multipart.Add(new StringContent(f.Value, Encoding.UTF8), f.Key);
			for (int i = 0; i < files.Count; i++)
			{
				ByteArrayContent file = new ByteArrayContent(files[i]);
				file.Headers.ContentType = new MediaTypeHeaderValue(fileInfo[i][2]);
				multipart.Add(file, fileInfo[i][0], fileInfo[i][1]);
			}
			return multipart;
		}
	}

	public sealed class WWW : IDisposable
	{
		// Straight to the mapped local address, never through a proxy.
		static HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });

		volatile bool done;
		string errorText;
		byte[] data;

		/// <summary>GET request.</summary>
		public WWW(string url) : this(url, null) { }

		/// <summary>POST request with the form.</summary>
		public WWW(string url, WWWForm form)
		{
			Uri uri = new Uri(url);
			string target = MappedHost(uri.Host);
			if (target == null)
			{
				errorText = "Could not resolve host: " + uri.Host;
				done = true;
				return;
			}
			Uri local = new Uri(uri.Scheme + "://" + target + uri.PathAndQuery);
			HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, local);
			if (form != null) request.Content = form.Content();
			Send(request);
		}

		// The setting is "host=127.0.0.1:PORT,host2=..."; a host not in it is unreachable.
		static string MappedHost(string host)
		{
			string map = Environment.GetEnvironmentVariable("GAME_HOST_MAP") ?? "";
			foreach (string entry in map.Split(','))
			{
				int eq = entry.IndexOf('=');
				if (eq > 0 && string.Equals(entry.Substring(0, eq).Trim(), host, StringComparison.OrdinalIgnoreCase))
					return entry.Substring(eq + 1).Trim();
			}
			return null;
		}

		async void Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
				{
					data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				errorText = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }

		public string error { get { return done ? errorText : null; } }

		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public void Dispose() { }

		/// <summary>UTF-8, space as '+', letters, digits and "-_.~" kept, every other byte as %xx.</summary>
		public static string EscapeURL(string s)
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.~".IndexOf(c) >= 0)
					sb.Append(c);
				else if (c == ' ')
					sb.Append('+');
				else
					sb.Append('%').Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}
}
