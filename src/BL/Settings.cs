using System.Configuration;

namespace QUAVOVEX.SCIEX.BL
{
	/// <summary>
	/// The service's settings, read from the appSettings of its .config.
	/// </summary>
	public static class Settings
	{
		public static string FileMonitorFolder;
		public static string ServerUrl;

		public static void GetSettings()
		{
			FileMonitorFolder = ConfigurationManager.AppSettings["FileMonitorFolder"];
			ServerUrl = ConfigurationManager.AppSettings["ServerUrl"];
		}
	}
}
