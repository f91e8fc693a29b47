// Stand-in for the CI execution engine CalneVik.TOSCACIExecution: runs a configuration's test cases
// in the background, one execution at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace CalneVik.TOSCACIExecution
{
    /// <summary>
    /// Runs test executions in the background
    /// </summary>
    public class CIBackgroundExecutionManager
    {
        private const string Running = "Running";
        private readonly object sync = new object();
        private Execution current;

        /// <summary>
        /// Starts running the test cases of the configuration in the background
        /// </summary>
        /// <param name="config">The configuration, or null for the default configuration</param>
        /// <returns>the id of the new execution</returns>
        public Guid StartExecution(string config)
        {
            List<string> testCases = CIExecutionManager.ReadTestCases(config);
            lock (sync)
            {
                if (current?.State == Running)
                {
                    throw new InvalidOperationException("Execution " + current.Id + " is still running.");
                }

                Execution execution = new Execution();
                current = execution;
                Task.Run(() => Run(execution, testCases));
                return execution.Id;
            }
        }

        /// <summary>
        /// Returns the state of the latest execution
        /// </summary>
        /// <param name="previousHash">The hash of the execution info of the last request</param>
        /// <returns>the execution info, or null when it has not changed since previousHash</returns>
        public CIExecutionInfo GetExecutionInfo(byte[] previousHash)
        {
            lock (sync)
            {
                if (current == null)
                {
                    throw new InvalidOperationException("No execution has been started.");
                }

                CIExecutionInfo info = new CIExecutionInfo
                {
                    ExecutionId = current.Id,
                    State = current.State,
                    Result = CIExecutionManager.ToJUnit(current.Finished).OuterXml
                };
                using (SHA256 sha256 = SHA256.Create())
                {
                    info.Hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(info.ExecutionId + info.State + info.Result));
                }

                return previousHash != null && previousHash.SequenceEqual(info.Hash) ? null : info;
            }
        }

        /// <summary>
        /// Stops the execution before its next test case
        /// </summary>
        /// <param name="id">The id of the latest execution</param>
        public void StopExecution(Guid id)
        {
            lock (sync)
            {
                if (current == null || current.Id != id)
                {
                    throw new ArgumentException("Unknown execution id: " + id, nameof(id));
                }

                if (current.State == Running)
                {
                    current.State = "Stopped";
                }
            }
        }

        private void Run(Execution execution, List<string> testCases)
        {
            foreach (string testCase in testCases)
            {
                lock (sync)
                {
                    if (execution.State != Running)
                    {
                        return;
                    }
                }

                CIExecutionManager.RunTestCase(testCase);
                lock (sync)
                {
                    execution.Finished.Add(testCase);
                }
            }

            lock (sync)
            {
                if (execution.State == Running)
                {
                    execution.State = "Finished";
                }
            }
        }

        private class Execution
        {
            public readonly Guid Id = Guid.NewGuid();
            public readonly List<string> Finished = new List<string>();
            public string State = Running;
        }
    }
}
