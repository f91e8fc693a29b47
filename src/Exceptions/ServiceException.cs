using System.ServiceModel;

namespace CalneVik.VelviVio.Exceptions
{
    /// <summary>
    /// Class for the ServiceException
    /// </summary>
    public class ServiceException : FaultException
    {
        /// <summary>
        /// The Constructor for the ServiceException
        /// </summary>
        /// <param name="message">The message</param>
        public ServiceException(string message) : base(message) { }
    }
}
