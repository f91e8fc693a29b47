// Stand-in for the CI execution engine CalneVik.TOSCACIExecution: the state of a background execution.
using System;
using System.Runtime.Serialization;

namespace CalneVik.TOSCACIExecution
{
    /// <summary>
    /// The state of a background execution, as it goes to the caller
    /// </summary>
    [DataContract]
    public class CIExecutionInfo
    {
        /// <summary>
        /// The id of the execution
        /// </summary>
        [DataMember]
        public Guid ExecutionId { get; set; }

        /// <summary>
        /// The state of the execution: Running, Finished or Stopped
        /// </summary>
        [DataMember]
        public string State { get; set; }

        /// <summary>
        /// The JUnit result of the test cases finished so far
        /// </summary>
        [DataMember]
        public string Result { get; set; }

        /// <summary>
        /// The SHA-256 hash over id, state and result
        /// </summary>
        [DataMember]
        public byte[] Hash { get; set; }
    }
}
