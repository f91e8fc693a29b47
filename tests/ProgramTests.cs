/*
 * Runs VelviVio.exe as a child process and drives it through its console: it waits for the stop
 * prompt, sends a message to an address without an endpoint, waits for the prompt again, then
 * sends ENTER and expects a clean exit with code 0.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace CalneVik.VelviVio.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void ServiceRestartsAfterAnUnknownMessageAndStopsOnEnter()
        {
            var start = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VelviVio.exe")) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            using (Process service = Process.Start(start))
            {
                try
                {
                    Assert.True(WaitForStart(service));
                    var client = new WebClient();
                    client.Headers.Add("Content-Type", "text/xml; charset=utf-8");
                    // a message to an address that no endpoint has
                    Assert.Throws<WebException>(() => client.UploadString("http://localhost:8732/RemoteExecutionService/other", "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body/></s:Envelope>"));
                    // The earlier read already consumed the first prompt, so this passes only if
                    // the service prints it anew after the failed message.
                    Assert.True(WaitForStart(service));

                    service.StandardInput.WriteLine();
                    Assert.True(service.WaitForExit(30000));
                    Assert.Equal(0, service.ExitCode);
                }
                finally
                {
                    // Kills the process when an assert failed before it exited, so no service is
                    // left running.
                    if (!service.HasExited)
                    {
                        service.Kill();
                    }
                }
            }
        }

        private static bool WaitForStart(Process service)
        {
            Task<bool> started = Task.Run(() =>
            {
                string line;
                while ((line = service.StandardOutput.ReadLine()) != null && !line.Contains("Press ENTER to stop service..."))
                {
                }
                return line != null;
            });
            // False when the output ends without the prompt or when 30 seconds pass first.
            return started.Wait(30000) && started.Result;
        }
    }
}
