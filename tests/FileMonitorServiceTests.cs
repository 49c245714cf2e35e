/*
 * Runs FileMonitorService against a local HttpListener that records each request body under its
 * URL path. Each test invokes the service's non-public handlers by reflection. It then checks the
 * bodies received, the folder and the log.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using QUAVOVEX.SCIEX.Service;
using Xunit;

namespace QUAVOVEX.SCIEX.Tests
{
	public class FileMonitorServiceTests
	{
		private const string m_folder = "/tmp/results/";
		private readonly string m_log = Path.Combine(Path.GetDirectoryName(typeof(FileMonitorService).Assembly.Location), "ErrorLog.txt");
		private readonly Dictionary<string, string> m_received = new Dictionary<string, string>();

		/// <summary>
		/// xUnit builds a new instance per test, so each test starts with no log file and no
		/// results folder.
		/// </summary>
		public FileMonitorServiceTests()
		{
			File.Delete(m_log);
			if (Directory.Exists(m_folder))
			{
				Directory.Delete(m_folder, true);
			}
		}

		private HttpListener Serve()
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://localhost:8080/");
			listener.Start();
			Task.Run(() =>
			{
				while (true)
				{
					HttpListenerContext context = listener.GetContext();
					lock (m_received)
					{
						m_received[context.Request.Url.AbsolutePath] = new StreamReader(context.Request.InputStream).ReadToEnd();
					}
					context.Response.Close();
				}
			});
			return listener;
		}

		private static void Call(FileMonitorService service, string name)
		{
			MethodInfo method = typeof(FileMonitorService).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
			// Fills every parameter with null, so handlers with or without arguments are called
			// alike.
			method.Invoke(service, new object[method.GetParameters().Length]);
		}

		[Fact]
		public void ForwardsFilesThereBeforeStartAndAfter()
		{
			Directory.CreateDirectory(m_folder);
			File.WriteAllText(m_folder + "a.txt", "before");
			using (Serve())
			{
				Call(new FileMonitorService(), "OnStart");
				File.WriteAllText(m_folder + "b.txt", "after");
				// Polls up to 50 times at 100 ms, about five seconds, for the monitor to delete
				// b.txt.
				for (int i = 0; i < 50 && File.Exists(m_folder + "b.txt"); i++)
				{
					Thread.Sleep(100);
				}
			}
			Assert.Equal("before", m_received["/a.txt"]);
			Assert.Equal("after", m_received["/b.txt"]);
			Assert.Empty(Directory.GetFiles(m_folder));
		}

		[Fact]
		public void PausesWhileServerIsDown()
		{
			Directory.CreateDirectory(m_folder);
			FileMonitorService service = new FileMonitorService();
			Call(service, "OnStart");
			// With no listener yet, this ping should find the server down and pause forwarding.
			Call(service, "PingServer");
			File.WriteAllText(m_folder + "c.txt", "waits");
			Thread.Sleep(1000);
			Assert.True(File.Exists(m_folder + "c.txt"));
			using (Serve())
			{
				Call(service, "PingServer");
			}
			Assert.Equal("waits", m_received["/c.txt"]);
			string log = File.ReadAllText(m_log);
			Assert.Contains("**SERVER_UNAVAILABLE**", log);
			Assert.Contains("**SERVER_AVAILABLE**", log);
			// No forwarding error may appear, so c.txt must not have been sent while the server
			// was down.
			Assert.DoesNotContain("FileMonitor Class", log);
		}

		[Fact]
		public void LogsWhenFolderIsMissing()
		{
			// The constructor deleted the folder, so startup must log both failures.
			Call(new FileMonitorService(), "OnStart");
			string log = File.ReadAllText(m_log);
			Assert.Contains("Could not Initialize FileMonitor class.", log);
			Assert.Contains("Could not Start FileMonitor class.", log);
		}
	}
}
