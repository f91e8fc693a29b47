using System;
using System.Reflection;
using CalneVik.TOSCACIExecution;
using CalneVik.VelviVio.Exceptions;
using CalneVik.TOSCACISharedLib.Extensions;
using CalneVik.TOSCACISharedLib.Logging;

namespace CalneVik.VelviVio.Dispatching
{
    /// <summary>
    /// Class that dispatches the service call to the ExecutionManager
    /// </summary>
    public static class ExecutionDispatcher
    {
        /// <summary>
        /// Redirects the methodcall to logic classes on the server side
        /// </summary>
        /// <param name="resultType">Requested result type</param>
        /// <param name="config">The configuration</param>
        /// <returns>A xml strig with the results </returns>
        public static string Redirect(string resultType, string config = null)
        {
            string result;
            try
            {
                // An empty config is treated like a missing one, so the overload without a
                // configuration runs.
                if (!string.IsNullOrEmpty(config))
                {
                    Logger.Debug(MethodInfo.GetCurrentMethod().DeclaringType, "Redirect invoked with config: " + config);
                    result = new CIExecutionManager().ExecuteTest(resultType, config).OuterXml;
                }
                else
                {
                    Logger.Debug(MethodInfo.GetCurrentMethod().DeclaringType, "Redirect invoked without config");
                    result = new CIExecutionManager().ExecuteTest(resultType).OuterXml;
                }
            }
            catch (Exception e)
            {
                Logger.Error(MethodInfo.GetCurrentMethod().DeclaringType, e.GetCompleteMessage());
                // Every failure leaves as a ServiceException, which is a FaultException, so WCF
                // returns the complete message to the client as a fault. Only that text survives;
                // the exception type and stack are dropped.
                throw new ServiceException(e.GetCompleteMessage());
            }

            // Logs the whole result XML at debug level.
            Logger.Debug(MethodInfo.GetCurrentMethod().DeclaringType, Logger.GetCurrentMethod() + "result: " + result);
            Logger.Info(MethodInfo.GetCurrentMethod().DeclaringType, "Test execution has been finished.");
            return result;
        }
    }
}
