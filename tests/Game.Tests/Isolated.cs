using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Game.Tests
{
	/// <summary>
	/// Runs a test body in a load context of its own: the game, the stand-ins and the backend keep
	/// their state in statics, as the engine's reload expects, so each scene test gets fresh ones.
	/// </summary>
	public static class Isolated
	{
		private static readonly Lazy<int> s_serverPort = new Lazy<int>(() => new ArgoServer.BackendServer().Start(0));

		/// <summary>
		/// Every isolated run shares one backend stand-in (Play.ServerPort), so a second run with the
		/// same data path meets its player again.
		/// </summary>
		public static void Run(Type a_type, string a_method)
		{
			AppContext.SetData(Play.ServerPortKey, s_serverPort.Value);
			string dir = Path.GetDirectoryName(typeof(Isolated).Assembly.Location);
			Context context = new Context(dir);
			Assembly tests = context.LoadFromAssemblyPath(typeof(Isolated).Assembly.Location);
			try
			{
				tests.GetType(a_type.FullName).GetMethod(a_method).Invoke(null, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		private class Context : AssemblyLoadContext
		{
			private readonly string m_dir;

			public Context(string a_dir) { m_dir = a_dir; }

			protected override Assembly Load(AssemblyName a_name)
			{
				// xunit stays shared, so its assertions reach the runner as they are.
				string path = Path.Combine(m_dir, a_name.Name + ".dll");
				return a_name.Name.StartsWith("xunit") || !File.Exists(path) ? null : LoadFromAssemblyPath(path);
			}
		}
	}
}
