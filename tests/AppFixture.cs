using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Android;
using Xunit;

namespace PrivoLin.Tests
{
    /// <summary>
    /// Starts the server stand-in on free loopback ports and points the app at it, before any
    /// device starts; every test shares it.
    /// </summary>
    public class AppFixture : IDisposable
    {
        /// <summary>
        /// Walks up from the test binaries to the folder holding PrivoLin.sln; the stub server's
        /// project path is built from it.
        /// </summary>
        public static readonly string Root = FindRoot();
        public string Url, MailDir;
        public int SmtpPort;
        readonly Process server;

        public AppFixture()
        {
            var port = FreePort();
            SmtpPort = FreePort();
            Url = $"http://127.0.0.1:{port}/API/index.php/";
            MailDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "privolin-tests", Guid.NewGuid().ToString("N"), "mail")).FullName;
            // These variables are process-wide, so every device started later in this test process
            // reads the stub's addresses.
            Environment.SetEnvironmentVariable("PRIVOLIN_WEBSITE_URL", Url);
            Environment.SetEnvironmentVariable("PRIVOLIN_SMTP_SERVER", $"127.0.0.1:{SmtpPort}");
            var info = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            // --no-build needs the stub already built. Arguments after "--" go to the server, not
            // to dotnet run.
            foreach (var a in new[] { "run", "--no-build", "--project", Path.Combine(Root, "stubs", "Server"), "--", "--urls", $"http://127.0.0.1:{port}", "--smtp", SmtpPort.ToString(), "--mail", MailDir })
                info.ArgumentList.Add(a);
            server = Process.Start(info);
            // Both redirected streams are drained so the server never blocks on a full pipe.
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            var http = new HttpClient();
            // Any HTTP reply ends the wait, even an error status, since only a failed connection
            // throws. That is 300 retries 100 ms apart, about 30 s; the next failure escapes and
            // the fixture fails.
            for (var i = 0; ; i++)
            {
                try { http.PostAsync(Url + "site/account/autocue_text/e1", new StringContent("")).Wait(); break; }
                catch when (i < 300) { Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            // Kills the whole tree, because dotnet run starts the server as a child. The catch
            // covers a process that has already exited.
            try { server.Kill(true); } catch (InvalidOperationException) { }
        }

        static string FindRoot()
        {
            var dir = AppContext.BaseDirectory;
            // If no ancestor holds the solution, GetDirectoryName returns null at the drive root
            // and Path.Combine then throws.
            while (!File.Exists(Path.Combine(dir, "PrivoLin.sln")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        public static int FreePort()
        {
            // Port 0 lets the OS pick an unused loopback port. The listener is stopped at once so
            // the server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Registers an account straight on the server, for tests of other jobs.</summary>
        public void Register(string email, string password, string name = "Test User")
        {
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["data[email]"] = email, ["data[pwd]"] = password, ["data[name]"] = name, ["data[gender]"] = "1",
                ["data[nationality]"] = "1", ["data[residence]"] = "11", ["data[phone]"] = "0123456789",
            });
            // A non-2xx reply throws here, so a failed registration stops the test at its cause.
            new HttpClient().PostAsync(Url + "site/account/register", form).Result.EnsureSuccessStatusCode();
        }

        /// <summary>The mails received since the test started, decoded from quoted-printable.</summary>
        public string[] Mails() => Directory.GetFiles(MailDir).OrderBy(f => f)
            .Select(f => Regex.Replace(File.ReadAllText(f).Replace("=\r\n", ""), "=([0-9A-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString())).ToArray();
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture> { }

    /// <summary>Each test gets a new device with empty storage, unless it starts one on the same storage.</summary>
    [Collection("app")]
    public abstract class DeviceTest : IDisposable
    {
        protected readonly AppFixture Server;
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own storage, kept across its
        /// own restarts.
        /// </summary>
        protected readonly string Storage = Path.Combine(Path.GetTempPath(), "privolin-tests", Guid.NewGuid().ToString("N"));
        protected Phone Phone;

        protected DeviceTest(AppFixture server)
        {
            Server = server;
            // Tests in one collection run one at a time, so clearing here leaves Mails() with this
            // test's mails only.
            foreach (var f in Directory.GetFiles(server.MailDir))
                File.Delete(f);
        }

        protected string Start()
        {
            // Closing the old phone first and reusing Storage acts as an app restart that keeps
            // its data.
            Phone?.Dispose();
            Phone = new Phone(Storage, TextWriter.Null);
            Phone.Launch(typeof(BraveLio.FocusDroid.MainActivity).Assembly);
            return Phone.WaitFor("[1]", 30);
        }

        /// <summary>A fresh install, English chosen and the welcome screen passed: the login screen.</summary>
        protected void StartAtLogin()
        {
            Start();
            Phone.WaitFor("English");
            Phone.Tap("English");
            Phone.WaitFor("Join The Experience");
            Phone.Tap("Join The Experience");
            Phone.WaitFor("Forgot your password?");
        }

        protected string LogIn(string email, string password)
        {
            Phone.Type("Email Address", email);
            Phone.Type("Password", password);
            Phone.Tap("Log In");
            return Phone.WaitFor("Create your own script");
        }

        /// <summary>A new account, logged in, on the scripts screen.</summary>
        protected string StartLoggedIn(string email = null)
        {
            // A fresh address per test keeps accounts from clashing on the shared server.
            email = email ?? Guid.NewGuid().ToString("N") + "@example.org";
            Server.Register(email, "secret1");
            StartAtLogin();
            return LogIn(email, "secret1");
        }

        protected void WaitForToast(string text)
        {
            // Polls about 15 s. The last Assert then fails with the toasts that did arrive.
            for (var i = 0; i < 150; i++)
            {
                lock (Phone.Toasts)
                    if (Phone.Toasts.Contains(text))
                        return;
                Thread.Sleep(100);
            }
            Assert.Contains(text, Phone.Toasts);
        }

        public void Dispose() => Phone?.Dispose();
    }
}
