/*
 * Gives each test its own data folder, named by XDG_DATA_HOME, and a local school server on a free
 * loopback port that serves testdata/school.json and is reached through HttpClient's default
 * proxy. Tests drive the app through Screen with text commands via Do, Login and Restart. After
 * every command and every start, the Kestrel connection count kept by one static meter listener
 * must fall back to zero. StartServer can run again mid-test to serve changed data, StopServer
 * leaves the app with no server, and Dispose deletes the folder.
 */
extern alias server;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Diagnostics.Metrics;
using System.Threading;
using Droid;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using pridelia.Models.Users;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace pridelia.Tests
{
    /// <summary>Each test: a fresh app data folder, the server stand-in on a free loopback port with the test data, the app as stubs/Droid runs it.</summary>
    public abstract class AppTest : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder, which
        /// Dispose deletes.
        /// </summary>
        private readonly string home = Directory.CreateTempSubdirectory("pridelia").FullName;
        private WebApplication server;
        /// <summary>
        /// Sums connections over every server the process starts; all tests share it, which is safe
        /// because the assembly attribute keeps them from overlapping.
        /// </summary>
        private static long openConnections;
        private static readonly MeterListener connections = CountConnections();

        protected Screen Screen { get; private set; } = new Screen();

        protected string Home => home;

        protected AppTest()
        {
            // Points the app's files, such as downloads, into this test's folder; the variable is
            // process-wide.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            Session.Restart("\n");
            // A static setting that some tests turn on, so each test starts with airplane mode
            // off.
            Xamarin.Essentials.Connectivity.AirplaneMode = false;
            Host.TakeReports();
            StartServer(data => { });
        }

        /// <summary>Restarts the server with the test data as changed by <paramref name="change"/>.</summary>
        protected void StartServer(Action<JObject> change)
        {
            server?.StopAsync().Wait();
            // Read fresh from the build output on each call, so changes from an earlier
            // StartServer don't stack.
            var data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "testdata", "school.json")));
            change(data);
            string file = Path.Combine(home, "server", "school.json");
            Directory.CreateDirectory(Path.Combine(home, "server"));
            File.WriteAllText(file, data.ToString());
            CopyFolder(Path.Combine(AppContext.BaseDirectory, "testdata", "files"), Path.Combine(home, "server", "files"));
            // Port 0 makes the OS pick a free port; the listener is stopped again so the server
            // can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server = server::SchoolServer.Start(port, file);
            // The app's requests keep their own hosts and reach this server as proxy requests;
            // after StopServer nothing listens on the proxy port, so they fail.
            HttpClient.DefaultProxy = new WebProxy($"http://127.0.0.1:{port}");
        }

        protected void StopServer()
        {
            // Needs a running server; the null lets StartServer and Dispose skip stopping it a
            // second time.
            server.StopAsync().Wait();
            server = null;
        }

        private static void CopyFolder(string from, string to)
        {
            // Only files are listed, so empty subfolders are not recreated; overwriting lets
            // StartServer run repeatedly.
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        /// <summary>A new start of the app, as after the process was ended.</summary>
        protected string Restart()
        {
            Session.Restart("\n");
            Screen = new Screen();
            Screen.Start();
            AssertConnectionsClosed("start");
            return Screen.Show();
        }

        protected string Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                Assert.True(Screen.Do(command), command);
                AssertConnectionsClosed(command);
            }
            return Screen.Show();
        }

        protected string Login(string code = "s1001", string pass = "Pass1234")
        {
            Screen.Start();
            return Do("type sid 1001", "type code " + code, "type pass " + pass, "tap submitBtn");
        }

        /// <summary>Counts the server's open connections, which the app must not leave open after a job.</summary>
        private static MeterListener CountConnections()
        {
            var listener = new MeterListener();
            listener.InstrumentPublished = (instrument, meters) =>
            {
                // Only Kestrel's active-connection counter is followed; its measurements are +1 or
                // -1 deltas, which the callback sums.
                if (instrument.Name == "kestrel.active_connections")
                    meters.EnableMeasurementEvents(instrument);
            };
            listener.SetMeasurementEventCallback<long>((instrument, change, tags, state) => Interlocked.Add(ref openConnections, change));
            listener.Start();
            return listener;
        }

        /// <summary>Fails when the app left a connection to the server open after <paramref name="step"/>.</summary>
        private static void AssertConnectionsClosed(string step)
        {
            // Connections close asynchronously, so the count gets up to 50 × 20 ms, about one
            // second, to reach zero.
            for (int wait = 0; wait < 50 && Interlocked.Read(ref openConnections) > 0; wait++)
                Thread.Sleep(20);
            Assert.True(Interlocked.Read(ref openConnections) == 0, "connection left open after " + step);
        }

        public void Dispose()
        {
            server?.StopAsync().Wait();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            Directory.Delete(home, true);
        }
    }
}
