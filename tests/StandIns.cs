/*
 * Starts the stubs/ program on two free loopback ports and kills it on Dispose, and launches any
 * built dll from the test output folder through dotnet. The constructor waits for the first output
 * line, which the stub prints after its listener starts, so later requests find it listening.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace FAQer.Tests
{
    /// <summary>Runs stubs/ (licence and search stand-ins) on free ports for one test.</summary>
    sealed class StandIns : IDisposable
    {
        readonly Process process;
        public readonly string LicenseUrl, SearchUrl;

        public StandIns(string latestVersion)
        {
            int licensePort = FreePort(), searchPort = FreePort();
            LicenseUrl = "http://127.0.0.1:" + licensePort + "/";
            SearchUrl = "http://127.0.0.1:" + searchPort + "/";
            process = Start("Stubs.dll", licensePort + " " + searchPort + " " + latestVersion);
            process.StandardOutput.ReadLine();
        }

        public static Process Start(string dll, string arguments, string licenseUrl = null)
        {
            var info = new ProcessStartInfo("dotnet", AppContext.BaseDirectory + dll + " " + arguments)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            // Set only in the child's environment, so each launched program gets this test's
            // licence address.
            info.Environment["FAQER_LICENSE_URL"] = licenseUrl;
            return Process.Start(info);
        }

        static int FreePort()
        {
            // Port 0 makes the system pick a free port; stopping at once frees it for the stub to
            // bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
