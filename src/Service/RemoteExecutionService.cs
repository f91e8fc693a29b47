using System;
using System.Reflection;
using System.ServiceModel;
using CalneVik.TOSCACIExecution;
using CalneVik.VelviVio.Dispatching;
using CalneVik.VelviVio.Exceptions;
using CalneVik.VelviVio.Properties;
using CalneVik.TOSCACISharedLib.Behaviors;
using CalneVik.TOSCACISharedLib.Encryption;
using CalneVik.TOSCACISharedLib.Logging;

namespace CalneVik.VelviVio.Service
{
    /// <summary>
    /// Class for RemoteExecutionService
    /// Implemented RemoteExecutionService interface
    /// </summary>
    [MessageInspectorServiceBehavior]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class RemoteExecutionService : IRemoteExecutionService
    {
        /// <summary>
        /// InstanceContextMode.Single with ConcurrencyMode.Single means one object serves all
        /// calls, one at a time. A long ExecuteWithConfig therefore holds back GetExecutionInfo and
        /// StopExecution until it returns.
        /// </summary>
        private readonly BackgroundRemoteExecutionService backgroundService = new BackgroundRemoteExecutionService();

        /// <summary>
        /// Executes test with configuration
        /// </summary>
        /// <param name="usernameHash">The hashed username</param>
        /// <param name="passwordHash">The hashed password</param>
        /// <param name="config">The configuration</param>
        /// <param name="resultType">Requested result type</param>
        /// <returns>if executed sucessfully the requested test execution result else an error</returns>
        public string ExecuteWithConfig(string usernameHash, string passwordHash, string config, string resultType)
        {
            Logger.Info(MethodInfo.GetCurrentMethod().DeclaringType, "Executing test with configuration");
            Logger.Debug(MethodInfo.GetCurrentMethod().DeclaringType, Logger.GetCurrentMethod() + "called with config: " + config);
            // Every operation checks credentials before any execution work starts.
            CheckCredentials(usernameHash, passwordHash);
            return ExecutionDispatcher.Redirect(resultType, config);
        }

        /// <summary>
        /// Executes test without configuration
        /// </summary>
        /// <param name="usernameHash">The hashed username</param>
        /// <param name="passwordHash">The hashed password</param>
        /// <param name="resultType">Requested result type</param>
        /// <returns>if executed sucessfully the requested test execution result else an error</returns>
        public string ExecuteWithoutConfig(string usernameHash, string passwordHash, string resultType)
        {
            Logger.Info(MethodInfo.GetCurrentMethod().DeclaringType, "Executing test without configuration");
            CheckCredentials(usernameHash, passwordHash);
            return ExecutionDispatcher.Redirect(resultType);
        }

        /// <summary>
        /// Starts test execution with and returns an execution id
        /// </summary>
        /// <param name="usernameHash">The hashed username</param>
        /// <param name="passwordHash">The hashed password</param>
        /// <param name="config">The configuration</param>
        /// <returns>execution id</returns>
        public Guid StartExecuteWithConfig(string usernameHash, string passwordHash, string config)
        {
            Logger.Info(MethodInfo.GetCurrentMethod().DeclaringType, "Start Executing test with configuration");
            Logger.Debug(MethodInfo.GetCurrentMethod().DeclaringType, Logger.GetCurrentMethod() + "called with config: " + config);
            CheckCredentials(usernameHash, passwordHash);
            return backgroundService.StartExecute(config);
        }

        /// <summary>
        /// Starts test execution and returns an execution id
        /// </summary>
        /// <param name="usernameHash">The hashed username</param>
        /// <param name="passwordHash">The hashed password</param>
        /// <returns>execution id</returns>
        public Guid StartExecuteWithoutConfig(string usernameHash, string passwordHash)
        {
            Logger.Info(MethodInfo.GetCurrentMethod().DeclaringType, "Start Executing test without configuration");
            CheckCredentials(usernameHash, passwordHash);
            // null lets the background manager use its default configuration.
            return backgroundService.StartExecute(null);
        }

        /// <summary>
        /// Returns the current execution info
        /// </summary>
        /// <param name="usernameHash">The hashed username</param>
        /// <param name="passwordHash">The hashed password</param>
        /// <param name="previousHash">The hash of the execution info of the last request</param>
        /// <returns>the current execution info</returns>
        public CIExecutionInfo GetExecutionInfo(string usernameHash, string passwordHash, byte[] previousHash)
        {
            CheckCredentials(usernameHash, passwordHash);
            return backgroundService.GetExecutionInfo(previousHash);
        }

        /// <summary>
        /// Stops the test execution by the execution id
        /// </summary>
        /// <param name="usernameHash">The hashed username</param>
        /// <param name="passwordHash">The hashed password</param>
        /// <param name="id">Execution Id</param>
        public void StopExecution(string usernameHash, string passwordHash, Guid id)
        {
            CheckCredentials(usernameHash, passwordHash);
            backgroundService.StopExecution(id);
        }

        /// <summary>
        /// Clients send hashes, not plain values. The configured username and password are hashed
        /// on each call with the configured algorithm, and the results are compared with the
        /// received strings.
        /// </summary>
        private void CheckCredentials(string username, string password)
        {
            Logger.Debug(MethodInfo.GetCurrentMethod().DeclaringType, "Used hashing algorithm: " + HashingHandler.GetHashType(Settings.Default.HashingAlgorithm));
            string hashedName = HashingHandler.Hash(Settings.Default.AuthenticationUsername, Settings.Default.HashingAlgorithm);
            string hashedPassword = HashingHandler.Hash(Settings.Default.AuthenticationPassword, Settings.Default.HashingAlgorithm);

            // string.Equals is an ordinal, case-sensitive comparison, so the client must produce
            // exactly the string that HashingHandler.Hash returns. A null hash from the client
            // never matches.
            if (!hashedName.Equals(username) || !hashedPassword.Equals(password))
            {
                // The rejection reaches the client as a fault and is not logged here.
                throw new ServiceException("User Credentials not valid!");
            }
        }
    }
}
