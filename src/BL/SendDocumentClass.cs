/*
 * Checks the server by fetching ServerUrl, where a WebException means unreachable, and uploads a
 * file by PUT to ServerUrl plus its bare file name.
 */
using System.IO;
using System.Net;

namespace QUAVOVEX.SCIEX.BL
{
	/// <summary>
	/// Talks to the result server at Settings.ServerUrl.
	/// </summary>
	public static class SendDocumentClass
	{
		public static bool IsServerThere()
		{
			try
			{
				new WebClient().DownloadData(Settings.ServerUrl);
				return true;
			}
			catch (WebException)
			{
				return false;
			}
		}

		public static void SendDocument(string path)
		{
			new WebClient().UploadData(Settings.ServerUrl + Path.GetFileName(path), "PUT", File.ReadAllBytes(path));
		}
	}
}
