using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TextPhone;
using Xunit;

namespace LANNETRA.Tests
{
    /// <summary>The tests that run the app go one after another: the app keeps singletons.</summary>
    [CollectionDefinition(Name)]
    public class PhoneCollection : ICollectionFixture<ApiServerFixture>
    {
        public const string Name = "Phone";
    }

    /// <summary>
    /// stubs/ApiServer as a process on http://localhost:5080 (the app's setting), serving the tests'
    /// own data file, a copy of the seed (stubs/ApiServer/data.json) put back by Reset.
    /// </summary>
    public sealed class ApiServerFixture : IDisposable
    {
        public const int DefaultTokenLifetime = 86400;

        static readonly string ServerDll = typeof(ApiServerFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "ApiServer").Value;

        readonly StringBuilder log = new StringBuilder();
        Process server;
        int tokenLifetime;

        /// <summary>The tests' temporary folder: the data file and the phones' data folders.</summary>
        public string Folder { get; } = Directory.CreateTempSubdirectory("lannetra-tests-").FullName;

        public string DataFile => Path.Combine(Folder, "data.json");

        /// <summary>Puts the seed data back and has the server running with the default token lifetime.</summary>
        public void Reset()
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "seed.json"), DataFile, true);
            if (server == null || tokenLifetime != DefaultTokenLifetime)
            {
                Start();
            }
        }

        /// <summary>(Re)starts the server; its tokens last tokenLifetime seconds.</summary>
        public void Start(int tokenLifetime = DefaultTokenLifetime)
        {
            Stop();
            WaitForPort(false, "port 5080 to be free (another program is listening on it)");
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var arg in new[] { ServerDll, "--data", DataFile, "--urls", "http://localhost:5080", "--token-lifetime", tokenLifetime.ToString(CultureInfo.InvariantCulture) })
            {
                start.ArgumentList.Add(arg);
            }
            server = Process.Start(start);
            server.OutputDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            server.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            this.tokenLifetime = tokenLifetime;
            WaitForPort(true, "the ApiServer to listen");
        }

        /// <summary>Stops the server: the phone is offline.</summary>
        public void Stop()
        {
            if (server != null)
            {
                server.Kill(true);
                server.WaitForExit();
                server = null;
            }
        }

        public JObject Read()
        {
            using (var reader = new JsonTextReader(new StringReader(File.ReadAllText(DataFile))) { DateParseHandling = DateParseHandling.None })
            {
                return JObject.Load(reader);
            }
        }

        /// <summary>Changes the data file; the server reads it on each request.</summary>
        public void Edit(Action<JObject> change)
        {
            var data = Read();
            change(data);
            File.WriteAllText(DataFile + ".new", data.ToString());
            File.Move(DataFile + ".new", DataFile, true);
        }

        public JToken Device(JObject data, string id)
        {
            return data["Dispositivos"].First(d => (string)d["IdDispositivo"] == id);
        }

        public void Dispose()
        {
            Stop();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }

        void WaitForPort(bool open, string what)
        {
            var end = DateTime.UtcNow.AddSeconds(60);
            while (IsOpen() != open)
            {
                if (DateTime.UtcNow > end || (open && server.HasExited))
                {
                    lock (log)
                        throw new TimeoutException("Waited for " + what + ".\n" + log);
                }
                Thread.Sleep(100);
            }
        }

        static bool IsOpen()
        {
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect("localhost", 5080);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// A test that runs the app on the phone stand-in (stubs/Device): seed data on the server, a
    /// fresh phone with an empty data folder, and the app ended (Android.Phone.Reset) afterwards.
    /// </summary>
    [Collection(PhoneCollection.Name)]
    public abstract class PhoneTest : IDisposable
    {
        protected PhoneTest(ApiServerFixture server)
        {
            Server = server;
            server.Reset();
            Options.DataDirectory = Path.Combine(server.Folder, Guid.NewGuid().ToString("N"));
        }

        protected ApiServerFixture Server { get; }

        protected Handset Phone { get; } = new Handset();

        protected PhoneOptions Options { get; } = new PhoneOptions();

        protected void Type(params string[] lines)
        {
            foreach (var line in lines)
            {
                Phone.Type(line);
            }
        }

        protected string WaitFor(string text)
        {
            return Phone.WaitFor(text);
        }

        /// <summary>The home page once it has loaded.</summary>
        protected string WaitForHome()
        {
            return Phone.WaitFor(s => s.Contains("== HomePage") && !s.Contains("(busy)"), "the home page, loaded");
        }

        /// <summary>Waits until nothing is busy and the screen stays the same for two seconds, so no work of this run reaches the next.</summary>
        protected void Settle()
        {
            string last = null;
            var since = DateTime.UtcNow;
            var end = since.AddSeconds(60);
            while (DateTime.UtcNow < end && DateTime.UtcNow - since < TimeSpan.FromSeconds(2))
            {
                string screen = Phone.Screen;
                if (screen != last || screen.Contains("(busy)"))
                {
                    last = screen;
                    since = DateTime.UtcNow;
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>Waits until the last token the server gave has expired.</summary>
        protected void WaitForTokenExpiry()
        {
            var left = DateTimeOffset.Parse((string)Server.Read()["Tokens"].Last["Expires"], CultureInfo.InvariantCulture).AddSeconds(1) - DateTimeOffset.UtcNow;
            Thread.Sleep(left > TimeSpan.Zero ? left : TimeSpan.Zero);
        }

        /// <summary>Ends the app and launches it again on the same phone, whose store stays.</summary>
        protected void Restart()
        {
            Settle();
            Phone.Stop();
            Phone.Start(Options);
        }

        public void Dispose()
        {
            Settle();
            Phone.Dispose();
            Assert.DoesNotContain("FATAL EXCEPTION", Phone.Output);
        }
    }
}
