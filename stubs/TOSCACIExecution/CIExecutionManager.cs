// Stand-in for the CI execution engine CalneVik.TOSCACIExecution: runs the test cases that a
// configuration names, each taking one second and passing, in place of the engine's test runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;

namespace CalneVik.TOSCACIExecution
{
    /// <summary>
    /// Runs the test cases of a configuration
    /// </summary>
    public class CIExecutionManager
    {
        /// <summary>
        /// Runs the test cases of the configuration one after another
        /// </summary>
        /// <param name="resultType">The requested result type: junit</param>
        /// <param name="config">The configuration, or null for the default configuration</param>
        /// <returns>the result in the requested type</returns>
        public XmlDocument ExecuteTest(string resultType, string config = null)
        {
            if (!string.Equals(resultType, "junit", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Unknown result type: " + resultType, nameof(resultType));
            }

            List<string> testCases = ReadTestCases(config);
            testCases.ForEach(RunTestCase);
            return ToJUnit(testCases);
        }

        internal static List<string> ReadTestCases(string config)
        {
            XmlDocument document = new XmlDocument();
            if (config == null)
            {
                document.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DefaultTestConfiguration.xml"));
            }
            else
            {
                document.LoadXml(config);
            }

            List<string> testCases = document.DocumentElement.SelectNodes("testCase").Cast<XmlNode>().Select(n => n.InnerText).ToList();
            if (testCases.Count == 0)
            {
                throw new InvalidOperationException("The configuration names no test case.");
            }

            return testCases;
        }

        internal static void RunTestCase(string testCase)
        {
            Thread.Sleep(1000);
        }

        internal static XmlDocument ToJUnit(ICollection<string> testCases)
        {
            XmlDocument result = new XmlDocument();
            XmlElement suites = result.CreateElement("testsuites");
            XmlElement suite = result.CreateElement("testsuite");
            suites.SetAttribute("tests", testCases.Count.ToString());
            suites.SetAttribute("failures", "0");
            suite.SetAttribute("name", "testConfiguration");
            suite.SetAttribute("tests", testCases.Count.ToString());
            suite.SetAttribute("failures", "0");
            foreach (string testCase in testCases)
            {
                XmlElement element = result.CreateElement("testcase");
                element.SetAttribute("name", testCase);
                element.SetAttribute("time", "1");
                suite.AppendChild(element);
            }

            result.AppendChild(suites).AppendChild(suite);
            return result;
        }
    }
}
