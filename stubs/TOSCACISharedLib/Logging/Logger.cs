// Stand-in for the shared library CalneVik.TOSCACISharedLib: writes the log to the console.
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace CalneVik.TOSCACISharedLib.Logging
{
    /// <summary>
    /// Writes log lines to the console
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Logs a debug message
        /// </summary>
        /// <param name="type">The type that logs</param>
        /// <param name="message">The message</param>
        public static void Debug(Type type, string message)
        {
            Write("DEBUG", type, message);
        }

        /// <summary>
        /// Logs an info message
        /// </summary>
        /// <param name="type">The type that logs</param>
        /// <param name="message">The message</param>
        public static void Info(Type type, string message)
        {
            Write("INFO", type, message);
        }

        /// <summary>
        /// Logs an error message
        /// </summary>
        /// <param name="type">The type that logs</param>
        /// <param name="message">The message</param>
        public static void Error(Type type, string message)
        {
            Write("ERROR", type, message);
        }

        /// <summary>
        /// Returns the name of the calling method followed by a space
        /// </summary>
        /// <returns>the name of the calling method as a prefix</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentMethod()
        {
            return new StackFrame(1).GetMethod().Name + " ";
        }

        private static void Write(string level, Type type, string message)
        {
            Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {level} {type?.Name}: {message}");
        }
    }
}
