// Base of the app's job tests: the web API stand-in (one for the test run, its data fresh for each
// test) as the HTTP proxy, and a new phone with an empty data folder, driven by the device's commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using Microsoft.Data.Sqlite;
using StandIn.Server;

namespace CydaTec.Tests
{
	public abstract class AppTest : IDisposable
	{
		static readonly ServerOptions server = StartServer();
		readonly string data = Path.Combine(Path.GetTempPath(), "cydatec-test-" + Guid.NewGuid().ToString("N"));

		protected readonly Device.Phone Phone;

		protected AppTest()
		{
			server.Store = Store.Load();
			server.StoreVersion = null;
			server.Log = null;
			Phone = new Device.Phone(new Device.Options { Data = data, Reset = true });
		}

		static ServerOptions StartServer()
		{
			// The services' timer threads share the pool with the server and the app's blocking calls: with
			// enough threads they are done before the next test's phone is set up.
			ThreadPool.SetMinThreads(64, 64);
			var options = new ServerOptions();
			WebApi.Start("http://127.0.0.1:0", options);
			HttpClient.DefaultProxy = WebRequest.DefaultWebProxy = new WebProxy(options.Address);
			return options;
		}

		/// <summary>The server's data and state in this test.</summary>
		protected static ServerOptions Server => server;

		/// <summary>Runs each command on the phone; gives the screen after the last.</summary>
		protected string Run(params string[] commands)
		{
			string screen = null;
			foreach (string command in commands) screen = Phone.Run(command);
			return screen;
		}

		/// <summary>Makes the server take ms longer over each request whose line contains part (a slow network).</summary>
		protected static void Slow(string part, int ms) => server.Log = line => { if (line.Contains(part)) Thread.Sleep(ms); };

		/// <summary>Makes the server fail (HTTP 500) each request whose line contains part.</summary>
		protected static void Fails(string part) => server.Log = line => { if (line.Contains(part)) throw new InvalidOperationException("failed by the test"); };

		/// <summary>Runs each command on the phone; gives the milliseconds they took.</summary>
		protected long Millis(params string[] commands)
		{
			var watch = Stopwatch.StartNew();
			Run(commands);
			return watch.ElapsedMilliseconds;
		}

		/// <summary>Launches the app and signs in on the sign-in screen (country: its row in country_name).</summary>
		protected string SignIn(string user, int country, string password = "pass123") =>
			Run("launch", "item spinnerCountry " + country, "type fieldUserName " + user, "type fieldUserPw " + password, "tap buttonLogin", "wait 1");

		/// <summary>The phone's saved preferences file.</summary>
		protected static string Prefs() => System.IO.File.ReadAllText(Path.Combine(StandIn.Phone.DataDir, "shared_prefs", "default.xml"));

		/// <summary>Rows of a query on the app's database, each row's values joined with "|".</summary>
		protected static string[] Rows(string sql)
		{
			using var db = new SqliteConnection("Data Source=" + Path.Combine(StandIn.Phone.DataDir, "databases", "CydaTec") + ";Pooling=False");
			db.Open();
			using var cmd = db.CreateCommand();
			cmd.CommandText = sql;
			using var r = cmd.ExecuteReader();
			var rows = new List<string>();
			while (r.Read()) rows.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => r.IsDBNull(i) ? "null" : r.GetValue(i).ToString())));
			return rows.ToArray();
		}

		public void Dispose()
		{
			Phone.Run("quit");
			try { Directory.Delete(data, true); } catch (IOException) { }
		}
	}
}
