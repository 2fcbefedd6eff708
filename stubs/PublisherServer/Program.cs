// Stand-in for the game publisher's sign-in and store server (not the real service).
// Usage: PublisherServer --port N --master-code TEXT --store-code TEXT
// (fallbacks: PUBLISHER_PORT, PUBLISHER_MASTER_CODE, PUBLISHER_STORE_CODE).
using System;
using System.Threading;

namespace PublisherServer {
	public static class Program {
		const string Usage = "usage: PublisherServer --port N --master-code TEXT --store-code TEXT";

		public static int Main(string[] args) {
			string port = Environment.GetEnvironmentVariable("PUBLISHER_PORT");
			string master = Environment.GetEnvironmentVariable("PUBLISHER_MASTER_CODE");
			string store = Environment.GetEnvironmentVariable("PUBLISHER_STORE_CODE");
			for (int i = 0; i < args.Length; i++) {
				string value = i + 1 < args.Length ? args[i + 1] : null;
				if (args[i] == "--port" && value != null) port = value;
				else if (args[i] == "--master-code" && value != null) master = value;
				else if (args[i] == "--store-code" && value != null) store = value;
				else { Console.Error.WriteLine(Usage); return 2; }
				i++;
			}
			int p;
			if (string.IsNullOrEmpty(master) || string.IsNullOrEmpty(store)) {
				Console.Error.WriteLine("both the master code and the store code are needed\n" + Usage);
				return 2;
			}
			if (!int.TryParse(port, out p) || p < 1 || p > 65535) {
				Console.Error.WriteLine("a port (1-65535) is needed\n" + Usage);
				return 2;
			}

			Server server = new Server(master, store, Console.Out);
			server.Start(p);
			Console.WriteLine("listening on http://127.0.0.1:" + p + "/");

			// Runs until killed; Ctrl+C stops it cleanly.
			ManualResetEvent done = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
			done.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
