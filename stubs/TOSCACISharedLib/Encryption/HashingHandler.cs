// Stand-in for the shared library CalneVik.TOSCACISharedLib: hashing of credentials.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CalneVik.TOSCACISharedLib.Encryption
{
    /// <summary>
    /// Hashes values with a named hash algorithm
    /// </summary>
    public static class HashingHandler
    {
        /// <summary>
        /// Hashes the UTF-8 bytes of a value
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="algorithmName">The name of the hash algorithm, such as SHA256</param>
        /// <returns>the hash as lowercase hex</returns>
        public static string Hash(string value, string algorithmName)
        {
            using (HashAlgorithm algorithm = Create(algorithmName))
            {
                return string.Concat(algorithm.ComputeHash(Encoding.UTF8.GetBytes(value)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// Returns what an algorithm name resolves to
        /// </summary>
        /// <param name="algorithmName">The name of the hash algorithm</param>
        /// <returns>the name of the algorithm's type</returns>
        public static string GetHashType(string algorithmName)
        {
            using (HashAlgorithm algorithm = Create(algorithmName))
            {
                return algorithm.GetType().FullName;
            }
        }

        private static HashAlgorithm Create(string algorithmName)
        {
            return HashAlgorithm.Create(algorithmName)
                ?? throw new ArgumentException("Unknown hashing algorithm: " + algorithmName, nameof(algorithmName));
        }
    }
}
