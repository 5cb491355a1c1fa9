// Stand-in for the Unity engine (UnityEngine): WWW, a GET made through .NET's HttpClient; the engine is not rebuilt.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		volatile bool done;
		byte[] body;
		string failure;

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done ? body ?? new byte[0] : new byte[0]; } }
		public string text { get { return done && body != null ? Encoding.UTF8.GetString(body) : ""; } }

		// A coroutine that yields a WWW waits until the request has finished.
		internal override bool KeepWaiting { get { return !done; } }

		public WWW(string url)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await client.GetAsync(url))
					{
						body = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					failure = e.Message;
				}
				done = true;
			});
		}

		public void Dispose() { }
	}
}
