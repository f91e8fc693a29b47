// Stand-in for the shared library CalneVik.TOSCACISharedLib: the complete text of an exception.
using System;

namespace CalneVik.TOSCACISharedLib.Extensions
{
    /// <summary>
    /// Extension methods for exceptions
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Returns the message of the exception followed by the messages of all its inner exceptions
        /// </summary>
        /// <param name="e">The exception</param>
        /// <returns>the complete message</returns>
        public static string GetCompleteMessage(this Exception e)
        {
            string message = e.Message;
            for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
            {
                message += " " + inner.Message;
            }

            return message;
        }
    }
}
