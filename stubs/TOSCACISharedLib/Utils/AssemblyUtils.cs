// Stand-in for the shared library CalneVik.TOSCACISharedLib: assembly information.
using System.Reflection;

namespace CalneVik.TOSCACISharedLib.Utils
{
    /// <summary>
    /// Information about the running program
    /// </summary>
    public static class AssemblyUtils
    {
        /// <summary>
        /// The version of the entry assembly
        /// </summary>
        public static string AssemblyVersion => Assembly.GetEntryAssembly()?.GetName().Version.ToString();
    }
}
