// Stand-in for Unity's WWW and WWWForm: the request runs at once over HttpClient; GAME_SERVER, when set, replaces scheme and host.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		public string error { get; private set; }
		public string data { get; private set; }
		public float progress { get; private set; }
		public bool isDone { get; private set; }

		public WWW(string url) : this(url, null) { }

		/// <summary>
		/// Unlike Unity's WWW, whose constructor only starts the download and whose isDone turns
		/// true on a later frame, this constructor blocks the calling thread until the response or
		/// the failure arrives.
		/// </summary>
		public WWW(string url, WWWForm form)
		{
			data = "";
			try
			{
				string server = Environment.GetEnvironmentVariable("GAME_SERVER");
				if (!string.IsNullOrEmpty(server)) url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
				HttpResponseMessage r = (form == null ? http.GetAsync(url) : http.PostAsync(url, form.Content())).GetAwaiter().GetResult();
				data = r.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; }
			isDone = true;
			progress = 1;
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { files.Add(Tuple.Create(fieldName, contents, fileName, mimeType)); }

		internal HttpContent Content()
		{
			if (files.Count == 0) return new FormUrlEncodedContent(fields);
			MultipartFormDataContent m = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> f in fields) m.Add(new StringContent(f.Value), f.Key);
			foreach (Tuple<string, byte[], string, string> f in files)
			{
				ByteArrayContent b = new ByteArrayContent(f.Item2);
				b.Headers.ContentType = new MediaTypeHeaderValue(f.Item4);
				m.Add(b, f.Item1, f.Item3);
			}
			return m;
		}
	}
}
