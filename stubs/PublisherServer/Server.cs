// Stand-in for the game publisher's sign-in and store server (not the real service).
// Requests carry form field c = URLEncoder.Encode(AES256.Encrypt(command, key)); replies are
// AES256.Encrypt(reply, key) as plain text. Login replies are PackStack form ("IN:token;"),
// store replies StringStack form ("PRODINFO;product;0;"). Users live in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using FENSANOR.Lib;

namespace PublisherServer {
	public class Server {
		const int MaxTries = 3;

		class User {
			public string Password;
			public int Tries = MaxTries;
			public DateTime LockedUntil;
			public string Code; // re-register code, while one is pending
		}

		readonly string masterCode, storeCode;
		readonly TextWriter output;
		readonly Dictionary<string, User> users = new Dictionary<string, User>();
		readonly Dictionary<string, string> pending = new Dictionary<string, string>(); // new user -> register code
		readonly object gate = new object();
		HttpListener listener;

		// How long an account stays locked once its tries are used up.
		static readonly TimeSpan LockTime = TimeSpan.FromMinutes(5);

		public Server(string masterCode, string storeCode, TextWriter output) {
			if (string.IsNullOrEmpty(masterCode)) throw new ArgumentException("master code missing");
			if (string.IsNullOrEmpty(storeCode)) throw new ArgumentException("store code missing");
			this.masterCode = masterCode;
			this.storeCode = storeCode;
			this.output = output ?? TextWriter.Null;
		}

		public void Start(int port) {
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			HttpListener l = listener;
			new Thread(() => Accept(l)) { IsBackground = true, Name = "PublisherServer" }.Start();
		}

		public void Stop() {
			if (listener == null) return;
			listener.Close();
			listener = null;
		}

		void Accept(HttpListener l) {
			while (true) {
				HttpListenerContext ctx;
				try { ctx = l.GetContext(); } catch (Exception) { return; } // closed
				ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
			}
		}

		void Handle(HttpListenerContext ctx) {
			bool store = ctx.Request.Url.AbsolutePath.TrimEnd('/') == "/store";
			string key = store ? storeCode : masterCode;
			string reply = null;
			try {
				string body;
				using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
				string c = HttpUtility.ParseQueryString(body)["c"];
				if (c != null) {
					string cmd = AES256.Decrypt(URLEncoder.Decode(c), key);
					lock (gate) reply = store ? Store(cmd) : Login(cmd);
				}
			} catch (Exception) {
				// unreadable or wrong key: answered below
			}
			if (reply == null) reply = store ? "INVALID;" : "COMM;";
			try {
				byte[] bytes = Encoding.UTF8.GetBytes(AES256.Encrypt(reply, key));
				ctx.Response.ContentType = "text/plain; charset=utf-8";
				ctx.Response.ContentLength64 = bytes.Length;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			} catch (Exception) {
				// client went away
			}
		}

		// Login commands: NAME;field;field;
		string Login(string cmd) {
			int sep = cmd.IndexOf(';');
			if (sep < 0) return null;
			string name = cmd.Substring(0, sep);
			string[] f = cmd.Substring(sep + 1).Split(';');
			int n = name == "LOGIN" || name == "REGISTER" ? 2 : name == "REGCODE" || name == "REREG" ? 3 : -1;
			if (n < 0 || f.Length != n + 1 || f[n] != "") return null;
			for (int i = 0; i < n; i++) if (f[i].Length == 0) return null;
			string user = f[0];
			User u;
			users.TryGetValue(user, out u);

			switch (name) {
				case "LOGIN": {
					if (u == null) return "UNREG;";
					DateTime now = DateTime.UtcNow;
					if (u.LockedUntil > now) return Locked(u.LockedUntil - now);
					if (u.LockedUntil != default(DateTime)) { u.LockedUntil = default(DateTime); u.Tries = MaxTries; }
					if (f[1] == u.Password) {
						u.Tries = MaxTries;
						return "IN:" + Guid.NewGuid().ToString("N") + ";";
					}
					if (--u.Tries > 0) return "INVALID:" + u.Tries + ";";
					u.LockedUntil = now + LockTime;
					return Locked(LockTime);
				}
				case "REGISTER": {
					string code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
					output.WriteLine("[mail] to " + user + ": register code " + code);
					if (u != null) { u.Code = code; return "REREG;"; }
					pending[user] = code;
					return "REGSENT;";
				}
				case "REGCODE": {
					string code;
					if (u != null || !pending.TryGetValue(user, out code) || code != f[2]) return "CODE;";
					pending.Remove(user);
					users[user] = new User { Password = f[1] };
					return "CONFIRMED;";
				}
				default: { // REREG
					if (u == null || u.Code == null || u.Code != f[2]) return "CODE;";
					u.Code = null;
					u.Password = f[1];
					return "CONFIRMED;";
				}
			}
		}

		static string Locked(TimeSpan left) {
			int s = (int)Math.Ceiling(left.TotalSeconds);
			return "LOCKED:" + (s / 60) + ":" + (s % 60) + ";";
		}

		// Store: PRODINFO;user;product; -> PRODINFO;product;0; (always unpaid).
		static string Store(string cmd) {
			StringStack s = new StringStack(cmd);
			if (s.Count() != 3 || s.NextString() != "PRODINFO") return null;
			string user = s.NextString(), product = s.NextString();
			if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(product)) return null;
			return new StringStack("PRODINFO", product, "0").GetStack();
		}
	}
}
