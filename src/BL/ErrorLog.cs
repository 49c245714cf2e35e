using System;
using System.IO;

namespace QUAVOVEX.SCIEX.BL
{
	/// <summary>
	/// Appends dated lines to ErrorLog.txt beside the program.
	/// </summary>
	public static class ErrorLog
	{
		private static readonly object m_lock = new object();

		public static void WriteErrorLog(string message)
		{
			lock (m_lock)
			{
				File.AppendAllText(Path.Combine(Path.GetDirectoryName(typeof(ErrorLog).Assembly.Location), "ErrorLog.txt"), DateTime.Now + " " + message + Environment.NewLine);
			}
		}
	}
}
