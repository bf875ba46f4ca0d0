// Stand-in for Unity's UnityEngine.Networking web requests (UnityWebRequest, UnityWebRequestTexture, the download and
// upload handlers, CertificateHandler). There is no network: a `file://` URL reads the file, any other URL ends at
// once with a connection error.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation { }

	public class UnityWebRequest : IDisposable
	{
		public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

		readonly string url;

		/// <summary>
		/// The method is ignored and every request here only reads; Unity keeps it as the request's
		/// method.
		/// </summary>
		public UnityWebRequest(string url, string method) { this.url = url; }

		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public Result result { get; private set; } = Result.InProgress;
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public float uploadProgress => isDone ? 1f : 0f;

		/// <summary>
		/// Headers are dropped, since nothing is sent; Unity adds them to the request.
		/// </summary>
		public void SetRequestHeader(string name, string value) { }

		/// <summary>Ends the request at once: reads a local file, or fails for any other address.</summary>
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			string path = url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : null;
			if (path == null)
			{
				result = Result.ConnectionError;
				error = "Cannot connect to destination host";
			}
			else if (!File.Exists(path))
			{
				result = Result.ConnectionError;
				error = "Cannot open file " + path;
			}
			else
			{
				downloadHandler?.ReceiveData(File.ReadAllBytes(path));
				result = Result.Success;
			}
			isDone = true;
			return new UnityWebRequestAsyncOperation { isDone = true, progress = 1f };
		}

		public void Dispose() { }
	}

	public static class UnityWebRequestTexture
	{
		public static UnityWebRequest GetTexture(string uri) =>
			new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
	}

	public class DownloadHandler : IDisposable
	{
		public byte[] data { get; private set; }
		public string text => data == null ? null : Encoding.UTF8.GetString(data);

		internal virtual void ReceiveData(byte[] bytes) { data = bytes; }

		public void Dispose() { }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler { }

	public sealed class DownloadHandlerTexture : DownloadHandler
	{
		public Texture2D texture { get; private set; }

		internal override void ReceiveData(byte[] bytes)
		{
			base.ReceiveData(bytes);
			texture = new Texture2D(2, 2);
			texture.LoadImage(bytes);
		}

		public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
	}

	public class UploadHandler : IDisposable
	{
		public byte[] data { get; protected set; }

		public void Dispose() { }
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { this.data = data; }
	}

	public class CertificateHandler : IDisposable
	{
		protected virtual bool ValidateCertificate(byte[] certificateData) => false;

		public void Dispose() { }
	}
}
