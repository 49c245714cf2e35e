/*
 * Pushes each file in a watched folder to the result server and deletes it after upload. Start
 * turns watching on before sweeping existing files, so a file created mid-sweep is still raised.
 * Every Forward call runs under the watcher lock, with Busy true meanwhile.
 */
using System;
using System.IO;
using System.Threading;

namespace QUAVOVEX.SCIEX.BL
{
	/// <summary>
	/// Forwards each file of a folder to the result server and deletes it once sent.
	/// </summary>
	public class FileMonitor
	{
		private FileSystemWatcher m_watcher;
		private volatile bool m_busy;

		public FileMonitor(string folder)
		{
			m_watcher = new FileSystemWatcher(folder);
			m_watcher.Created += (sender, e) => this.Forward(e.FullPath);
		}

		public bool Busy
		{
			get { return m_busy; }
		}

		public void Start()
		{
			m_watcher.EnableRaisingEvents = true;
			foreach (string file in Directory.GetFiles(m_watcher.Path))
			{
				this.Forward(file);
			}
		}

		public void Stop()
		{
			m_watcher.EnableRaisingEvents = false;
		}

		private void Forward(string path)
		{
			lock (m_watcher)
			{
				m_busy = true;
				try
				{
					// A file that both the sweep and the Created event queued is already deleted
					// when its second turn comes, so this skips it.
					if (File.Exists(path))
					{
						long length;
						// Waits until the length holds steady across one second, so a growing file
						// is not sent.
						do
						{
							length = new FileInfo(path).Length;
							Thread.Sleep(1000);
						}
						while (length != new FileInfo(path).Length);
						SendDocumentClass.SendDocument(path);
						File.Delete(path);
					}
				}
				catch (Exception x)
				{
					ErrorLog.WriteErrorLog("FileMonitor Class: Forward: " + x.Message);
				}
				finally
				{
					m_busy = false;
				}
			}
		}
	}
}
