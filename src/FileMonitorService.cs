/*
 * Runs a Windows service that loads settings, builds a FileMonitor over the configured folder, and
 * starts or stops that monitor with the service. A 30-second timer polls the server: when the
 * server is missing the monitor is stopped, and when it comes back the monitor is restarted. The
 * m_serverAvailable flag carries state between ticks, so a restart happens only after a recorded
 * outage.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using QUAVOVEX.SCIEX.BL;
using System.Timers;


namespace QUAVOVEX.SCIEX.Service
{
	public class FileMonitorService : ServiceBase
	{
		private FileMonitor m_fm;
		private Timer m_webserviceChecker;
		private IContainer components = null;
		#region Overrides
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose (disposing);
		}
		#endregion Overrides

		#region Constructors and Destructors
		public FileMonitorService()
		{
			this.InitializeComponent();
			// If settings or the monitor fail here, the error is logged and the timer is never
			// created, so m_fm can stay null and later calls on it throw into their own catch
			// blocks.
			try
			{
				QUAVOVEX.SCIEX.BL.Settings.GetSettings();
				m_fm = new QUAVOVEX.SCIEX.BL.FileMonitor(QUAVOVEX.SCIEX.BL.Settings.FileMonitorFolder);
				
				m_webserviceChecker = new Timer();
				m_webserviceChecker.Enabled = false;
				this.m_webserviceChecker.Interval = 30000;	// 30 seconds
				this.m_webserviceChecker.AutoReset = true;
				this.m_webserviceChecker.Elapsed += new ElapsedEventHandler(this.PingServer);
				this.m_webserviceChecker.Enabled = true;
			}
			catch
			{
				ErrorLog.WriteErrorLog("FileMonitorService Class: Constructor: Could not Initialize FileMonitor class.");
			}
		}
		#endregion Constructors and Destructors

		#region Methods and Events
		private void InitializeComponent()
		{
			base.ServiceName = "SCIEXFileForwarder";
		}

		// OnStart
		protected override void OnStart(string[] args)
		{
			try
			{
				// Spins until the monitor reports it is not busy, then starts it.
				do {} while (m_fm.Busy);
				m_fm.Start();
			}
			catch
			{
				ErrorLog.WriteErrorLog("FileMonitorService Class: Start: Could not Start FileMonitor class.");
			}
		}

		// OnStop
		protected override void OnStop()
		{
			try
			{
				do {} while (m_fm.Busy);
				m_fm.Stop();
			}
			catch
			{
				ErrorLog.WriteErrorLog("FileMonitorService Class: Stop: Could not Stop FileMonitor class.");
			}
		}

		// PingServer
		private bool m_serverAvailable = true;
		/// <summary>
		/// The flag starts true, so the first successful ping does nothing; only a change from
		/// false to true restarts the monitor.
		/// </summary>
		private void PingServer(object sender, System.Timers.ElapsedEventArgs e)
		{
			try
			{
				// turn off self
				this.m_webserviceChecker.Enabled = false;

				if (SendDocumentClass.IsServerThere())
				{
					if (m_serverAvailable == false)
					{
						try
						{
							m_fm.Start();
							m_serverAvailable = true;
							ErrorLog.WriteErrorLog("**SERVER_AVAILABLE**");
						}
						catch
						{
							ErrorLog.WriteErrorLog("FileMonitorService Class: PingServer: Start: Could not Start FileMonitor class.");
						}

					}
				}
				else
				{
					// This runs on every failed tick, so Stop and the log line repeat every 30
					// seconds while the server stays down.
					m_fm.Stop();
					m_serverAvailable = false;
					ErrorLog.WriteErrorLog("**SERVER_UNAVAILABLE**");
				}
			}
			catch (Exception x)
			{
				// Any exception counts as an outage, so the next successful ping restarts the
				// monitor.
				m_serverAvailable = false;
				ErrorLog.WriteErrorLog("**SERVER_UNAVAILABLE**");
				ErrorLog.WriteErrorLog("FileMonitorService Class: PingServer: System Exception Message: " + x.Message);
			}

			finally
			{
				// turn self back on
				this.m_webserviceChecker.Enabled = true;
			}
		}
		#endregion Methods and Events
	}
}
