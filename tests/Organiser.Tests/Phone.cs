/*
 * Gives each test its own run of the events site and the app. The constructor picks a free
 * loopback port, points the app at it and at a new temp folder through environment variables,
 * starts the site and waits until it accepts connections. Each Run launches the app in a child
 * process through the Android runner, feeds it commands on standard input and splits what it
 * prints into screens. SignedIn writes the app's settings from the test process for the next Run
 * to read, and Dispose stops the site and deletes the storage.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Organiser.Tests
{
    // Starts the events site replacement on loopback and runs the app on the Android stand-in
    // against it, with its own empty app storage, as a fresh phone would.
    sealed class Phone : IDisposable
    {
        /// <summary>
        /// Walks up from the test's output folder to the folder holding Organiser.sln, under which
        /// every project is built.
        /// </summary>
        static readonly string Root = FindRoot(AppContext.BaseDirectory);
        /// <summary>
        /// For .../bin/Debug/net10.0/ the trailing slash is trimmed, the parent is .../bin/Debug
        /// and its name Debug is kept, so Built looks in the same configuration the tests were
        /// built in.
        /// </summary>
        static readonly string Configuration = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/')));

        readonly Process site;
        /// <summary>
        /// New empty folder per Phone that serves as app storage; Dispose deletes it.
        /// </summary>
        readonly string storage = Directory.CreateTempSubdirectory("organiser-").FullName;

        public string SiteUrl { get; }

        public Phone()
        {
            // Binding to port 0 lets the OS choose a free port, which is read and released for the
            // site to take.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            SiteUrl = "http://127.0.0.1:" + port + "/";
            // These variables are process-wide and inherited by the child processes, which is why
            // tests run one at a time; .NET on Linux takes LocalApplicationData from
            // XDG_DATA_HOME, so the app and SignedIn both keep settings in this Phone's folder.
            Environment.SetEnvironmentVariable("ORGANISER_SITE_URL", SiteUrl);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", storage);
            site = Process.Start(new ProcessStartInfo("dotnet", $"\"{Built("stubs/EventsHost", "EventsHost.dll")}\" --urls {SiteUrl}") { RedirectStandardOutput = true });
            // Reading the site's output and dropping it keeps its pipe drained, so the site never
            // stalls on a full pipe.
            site.OutputDataReceived += (sender, e) => { };
            site.BeginOutputReadLine();
            // Polls until the site accepts a connection, sleeping 200 ms between tries; after 100
            // failed retries, about 20 seconds, or once the site has exited, the filter lets the
            // SocketException escape and the constructor fails.
            for (int tries = 0; ; tries++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        break;
                    }
                }
                catch (SocketException) when (tries < 100 && !site.HasExited)
                {
                    Thread.Sleep(200);
                }
            }
        }

        // The app's own settings, as a sign-in minutesAgo minutes ago leaves them.
        public void SignedIn(string organiserId, double minutesAgo = 0)
        {
            Helpers.Settings.LoggedinUserId = organiserId;
            // The stamp is the current UTC time moved back by minutesAgo, stored as text.
            Helpers.Settings.LastLoginDate = DateTime.UtcNow.AddMinutes(-minutesAgo).ToString();
        }

        // Starts the app, gives it the commands and returns its screens: [0] after the start, [i]
        // after command i.
        public string[] Run(params string[] commands)
        {
            var app = Process.Start(new ProcessStartInfo("dotnet", $"\"{Built("stubs/Android", "Mono.Android.dll")}\" \"{Built("Organiser.Droid", "Organiser.Droid.dll")}\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            foreach (var command in commands)
            {
                app.StandardInput.WriteLine(command);
            }
            // Closing standard input tells the app there are no more commands, so it can exit
            // after the last one.
            app.StandardInput.Close();
            // Reading all output before waiting keeps the app from blocking on a full output pipe
            // while the test waits for it to exit.
            string output = app.StandardOutput.ReadToEnd();
            Assert.True(app.WaitForExit(60000));
            Assert.True(app.ExitCode == 0, output);
            // Each prompt starts a line with "> ", so splitting there gives the start screen and
            // then one piece per command, each opening with the echoed command; two commands give
            // three screens.
            var screens = Regex.Split(output, "(?m)^> ");
            Assert.Equal(commands.Length + 1, screens.Length);
            return screens;
        }

        static string Built(string project, string file) => Path.Combine(Root, project, "bin", Configuration, "net10.0", file);

        static string FindRoot(string folder) => File.Exists(Path.Combine(folder, "Organiser.sln")) ? folder : FindRoot(Path.GetDirectoryName(folder.TrimEnd('/')));

        // The events site stops answering, as when the phone is offline.
        public void SiteDown()
        {
            // Kill(true) ends the whole process tree, and the wait makes sure the site is gone
            // before the test goes on.
            site.Kill(true);
            site.WaitForExit();
        }

        public void Dispose()
        {
            SiteDown();
            Directory.Delete(storage, true);
        }
    }
}
