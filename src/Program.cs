using System.ServiceProcess;


namespace QUAVOVEX.SCIEX.Service
{
	static class Program
	{
		/// The main entry point for the application.
		static void Main()
		{
			ServiceBase[] ServicesToRun;
			// One service instance; its constructor loads settings before the service control
			// manager calls OnStart.
			ServicesToRun = new ServiceBase[] { new FileMonitorService() };
			ServiceBase.Run(ServicesToRun);
		}
	}
}
