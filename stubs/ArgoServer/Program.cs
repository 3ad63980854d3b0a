// Stands in for the game's backend: runs the backend stand-in on its own (dotnet run --project stubs/ArgoServer [port]).
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace ArgoServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : BackendServer.DefaultPort;
			BackendServer server = new BackendServer { LogRequests = true };
			server.Start(port);
			Console.WriteLine("Backend stand-in listening on http://127.0.0.1:{0} (Ctrl+C stops it)", server.Port);
			ManualResetEventSlim stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); }))
			{
				stop.Wait();
			}
			server.Stop();
		}
	}
}
