using System;
using System.ServiceModel;
using CalneVik.TOSCACIExecution;

namespace CalneVik.VelviVio.Service
{
    /// <summary>
    /// The interface for the RemoteExecutionService
    /// </summary>
    [ServiceContract]
    internal interface IRemoteExecutionService
    {
        /// <summary>
        /// Executes the test case with the specific configuration, 
        /// returns requested test execution result 
        /// and saves results in the Results directory on the remote machine.
        /// </summary>
        /// <param name="usernameHash">The hashed username</param>
        /// <param name="passwordHash">The hashed password</param>
        /// <param name="config">The configuration</param>
        /// <param name="resultType">Requested test execution result type</param>
        /// <returns>returns requested test execution result</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        string ExecuteWithConfig(string usernameHash, string passwordHash, string config, string resultType);

        /// <summary>
        /// Executes the test case with the 
        /// default configuration and returns
        /// requested test execution result
        /// and saves results in the Results directory on the remote machine.
        /// </summary>
        /// <param name="usernameHash">The hashed username</param>
        /// <param name="passwordHash">The hashed password</param>
        /// <param name="resultType">Requested test execution result type</param>
        /// <returns>returns requested test execution result</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        string ExecuteWithoutConfig(string usernameHash, string passwordHash, string resultType);

        /// <summary>
        /// Starts the execution with the given configuration
        /// and returns execution id 
        /// </summary>
        /// <param name="usernameHash">The hashed username</param>
        /// <param name="passwordHash">The hashed password</param>
        /// <param name="config">The configuration</param>
        /// <returns>returns execution id </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Guid StartExecuteWithConfig(string usernameHash, string passwordHash, string config);

        /// <summary>
        /// Starts the test case 
        /// and returns the execution id
        /// </summary>
        /// <param name="usernameHash">The hashed username</param>
        /// <param name="passwordHash">The hashed password</param>
        /// <returns>returns execution id</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Guid StartExecuteWithoutConfig(string usernameHash, string passwordHash);

        /// <summary>
        /// Returns the current execution info 
        /// </summary>
        /// <param name="usernameHash">The hashed username</param>
        /// <param name="passwordHash">The hashed password</param>
        /// <param name="previousHash">The previous hash</param>
        /// <returns>the current execution info</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        CIExecutionInfo GetExecutionInfo(string usernameHash, string passwordHash, byte[] previousHash);

        /// <summary>
        /// Stops the execution
        /// </summary>
        /// <param name="usernameHash">The hashed username</param>
        /// <param name="passwordHash">The hashed password</param>
        /// <param name="id">Execution id</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void StopExecution(string usernameHash, string passwordHash, Guid id);
    }
}
