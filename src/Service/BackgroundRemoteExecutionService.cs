using System;
using System.Reflection;
using System.ServiceModel;
using CalneVik.TOSCACIExecution;
using CalneVik.VelviVio.Exceptions;
using CalneVik.TOSCACISharedLib.Extensions;
using CalneVik.TOSCACISharedLib.Logging;

namespace CalneVik.VelviVio.Service
{
    /// <summary>
    /// Class that connects service with BackgroundExecutionManager
    /// </summary>
    public class BackgroundRemoteExecutionService
    {
        /// <summary>
        /// One manager per instance. RemoteExecutionService is a single instance holding one of
        /// these, so ids returned by StartExecute stay valid for later GetExecutionInfo and
        /// StopExecution calls.
        /// </summary>
        private readonly CIBackgroundExecutionManager backgroundExecutionManager = new CIBackgroundExecutionManager();

        /// <summary>
        /// Starts test execution and 
        /// returns an execution id
        /// </summary>
        /// <param name="config">The test configuration</param>
        /// <returns>execution id</returns>
        public Guid StartExecute(string config)
        {
            try
            {
                // config may be null; StartExecuteWithoutConfig passes null.
                return backgroundExecutionManager.StartExecution(config);
            }
            catch (Exception e)
            {
                Logger.Error(MethodInfo.GetCurrentMethod().DeclaringType, e.GetCompleteMessage());

                // Wrapped as a ServiceException so WCF sends the message to the client as a fault.
                // Only the message text reaches the log and the client.
                throw new ServiceException(e.GetCompleteMessage());
            }
        }

        /// <summary>
        /// Returns the execution info
        /// </summary>
        /// <param name="previousHash">The hash of the last execution info</param>
        /// <returns>the execution info</returns>
        public CIExecutionInfo GetExecutionInfo(byte[] previousHash)
        {
            try
            {
                return backgroundExecutionManager.GetExecutionInfo(previousHash);
            }
            catch (Exception e)
            {
                Logger.Error(MethodInfo.GetCurrentMethod().DeclaringType, e.GetCompleteMessage());

                throw new ServiceException(e.GetCompleteMessage());
            }
        }

        /// <summary>
        /// Stops test execution
        /// </summary>
        /// <param name="id">The id of the execution</param>
        public void StopExecution(Guid id)
        {
            try
            {
                backgroundExecutionManager.StopExecution(id);
            }
            catch (Exception e)
            {
                Logger.Error(MethodInfo.GetCurrentMethod().DeclaringType, e.GetCompleteMessage());

                throw new ServiceException(e.GetCompleteMessage());
            }
        }


    }
}
