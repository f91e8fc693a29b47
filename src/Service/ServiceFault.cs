using System.Runtime.Serialization;

namespace CalneVik.VelviVio.Service
{
    /// <summary>
    /// Class for creates a service fault
    /// </summary>
    [DataContract]
    public class ServiceFault
    {
        /// <summary>
        /// DataContractSerializer does not run constructors or field initializers on
        /// deserialization, so Message may be null on the receiving side.
        /// </summary>
        private string message = string.Empty;

        /// <summary>
        /// The Constructor of the ServiceFault
        /// </summary>
        /// <param name="message">The message</param>
        public ServiceFault(string message)
        {
            // A null message is stored as is, replacing the empty default.
            this.message = message;
        }

        /// <summary>
        /// Property for the Message
        /// </summary>
        [DataMember]
        public string Message
        {
            get => message;
            set => message = value;
        }
    }
}
