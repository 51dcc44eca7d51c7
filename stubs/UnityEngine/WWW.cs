// Stand-in for UnityEngine.WWW: a real HTTP GET (or a file:// read) on a worker thread.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient ms_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		Task<byte[]> m_Task;

		// A POST of postData as JSON.
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			ByteArrayContent content = new ByteArrayContent(postData);
			content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
			m_Task = Task.Run(async () =>
			{
				HttpResponseMessage reply = await ms_Client.PostAsync(url, content);
				reply.EnsureSuccessStatusCode();
				return await reply.Content.ReadAsByteArrayAsync();
			});
		}

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://"))
				m_Task = Task.Run(() => File.ReadAllBytes(url.Substring("file://".Length)));
			else
				m_Task = ms_Client.GetByteArrayAsync(url);
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return m_Task.IsCompleted; }
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		public string error
		{
			get
			{
				if (!isDone)
					return null;
				return m_Task.IsFaulted ? m_Task.Exception.GetBaseException().Message : null;
			}
		}

		public byte[] bytes
		{
			get { return isDone && !m_Task.IsFaulted ? m_Task.Result : new byte[0]; }
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(bytes); }
		}

		public Texture2D texture
		{
			get { return new Texture2D { m_Bytes = bytes }; }
		}

		// The bundle fetched, or null when the fetch failed; it holds no assets (AssetBundle).
		public AssetBundle assetBundle
		{
			get { return isDone && !m_Task.IsFaulted ? new AssetBundle() : null; }
		}
	}
}
