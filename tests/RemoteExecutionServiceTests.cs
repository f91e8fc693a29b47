/*
 * Calls RemoteExecutionService directly with valid hashed credentials and checks what comes back:
 * JUnit XML for synchronous runs of a given or the default configuration, a ServiceException for
 * wrong credentials, bad configurations and unknown result types, and the start, poll and stop
 * cycle of a background execution.
 */
using System;
using System.Threading;
using CalneVik.TOSCACIExecution;
using CalneVik.VelviVio.Exceptions;
using CalneVik.VelviVio.Service;
using Xunit;

namespace CalneVik.VelviVio.Tests
{
    public class RemoteExecutionServiceTests
    {
        // SHA256 hex of the empty default username and password
        private const string Hash = "e3b0c44298fc1c149afbf4c8996fb92427ae41e4649b934ca495991b7852b855";
        private const string TwoTestCases = "<testConfiguration><testCase>Login</testCase><testCase>Checkout</testCase></testConfiguration>";
        private readonly RemoteExecutionService service = new RemoteExecutionService();

        [Fact]
        public void ExecuteWithConfigReturnsJUnitOfItsTestCases()
        {
            string result = service.ExecuteWithConfig(Hash, Hash, TwoTestCases, "junit");

            Assert.Contains("<testsuites tests=\"2\" failures=\"0\">", result);
            Assert.Contains("<testcase name=\"Login\"", result);
            Assert.Contains("<testcase name=\"Checkout\"", result);
        }

        [Fact]
        public void ExecuteWithoutConfigRunsTheDefaultConfiguration()
        {
            string result = service.ExecuteWithoutConfig(Hash, Hash, "junit");

            Assert.Contains("<testcase name=\"SmokeTest\"", result);
            Assert.Contains("<testcase name=\"RegressionTest\"", result);
        }

        [Fact]
        public void WrongCredentialsAreRefusedAndRunNothing()
        {
            Assert.Equal("User Credentials not valid!", Assert.Throws<ServiceException>(() => service.ExecuteWithConfig(Hash, "wrong", TwoTestCases, "junit")).Message);
            Assert.Equal("User Credentials not valid!", Assert.Throws<ServiceException>(() => service.StartExecuteWithConfig("wrong", Hash, TwoTestCases)).Message);
            // The credentials are valid, yet a ServiceException is expected: the test relies on no
            // execution having been started on this fresh service instance.
            Assert.Throws<ServiceException>(() => service.GetExecutionInfo(Hash, Hash, null));
            Assert.Equal("User Credentials not valid!", Assert.Throws<ServiceException>(() => service.GetExecutionInfo("wrong", Hash, null)).Message);
        }

        [Fact]
        public void BadConfigurationsAndResultTypesComeBackAsServiceExceptions()
        {
            Assert.Throws<ServiceException>(() => service.ExecuteWithConfig(Hash, Hash, "not xml", "junit"));
            // Well-formed XML without any testCase element is refused as well, since ReadTestCases
            // demands at least one test case.
            Assert.Throws<ServiceException>(() => service.ExecuteWithConfig(Hash, Hash, "<testConfiguration/>", "junit"));
            // The message must carry the unknown result type, as the text that ExecuteTest throws
            // includes it.
            Assert.Contains("html", Assert.Throws<ServiceException>(() => service.ExecuteWithoutConfig(Hash, Hash, "html")).Message);
            Assert.Throws<ServiceException>(() => service.StartExecuteWithConfig(Hash, Hash, "not xml"));
        }

        [Fact]
        public void BackgroundExecutionFinishesWithItsResult()
        {
            Guid id = service.StartExecuteWithConfig(Hash, Hash, TwoTestCases);
            CIExecutionInfo info = service.GetExecutionInfo(Hash, Hash, null);
            // Polls every 100 ms for up to about 10 seconds; the two test cases take about a
            // second each in RunTestCase.
            for (int i = 0; i < 100 && info.State == "Running"; i++)
            {
                Thread.Sleep(100);
                info = service.GetExecutionInfo(Hash, Hash, null);
            }

            Assert.Equal(id, info.ExecutionId);
            Assert.Equal("Finished", info.State);
            Assert.Contains("<testcase name=\"Login\"", info.Result);
            Assert.Contains("<testcase name=\"Checkout\"", info.Result);
            // The hash covers id, state and result, none of which change after Finished, so
            // sending it back yields null.
            Assert.Null(service.GetExecutionInfo(Hash, Hash, info.Hash));
        }

        [Fact]
        public void RunningExecutionRefusesASecondStartAndStops()
        {
            // Each test case takes a second, so this execution is expected to still be Running
            // through the checks below.
            Guid id = service.StartExecuteWithoutConfig(Hash, Hash);

            Assert.Throws<ServiceException>(() => service.StartExecuteWithConfig(Hash, Hash, TwoTestCases));
            // A random id is not the latest execution's, so stopping it is refused.
            Assert.Throws<ServiceException>(() => service.StopExecution(Hash, Hash, Guid.NewGuid()));
            Assert.Equal("User Credentials not valid!", Assert.Throws<ServiceException>(() => service.StopExecution(Hash, "wrong", id)).Message);
            Assert.Equal("Running", service.GetExecutionInfo(Hash, Hash, null).State);
            service.StopExecution(Hash, Hash, id);
            Assert.Equal("Stopped", service.GetExecutionInfo(Hash, Hash, null).State);
            // Once Stopped, the execution no longer blocks a new start, which gets a fresh id.
            Assert.NotEqual(id, service.StartExecuteWithConfig(Hash, Hash, TwoTestCases));
        }
    }
}
