using System.Security.Cryptography;

namespace MivaFen.NetCore
{
    /// <summary>
    /// The MD5 hash used by the standard security handler's key derivation. No copy of the library
    /// holds an MD5 of its own, so the framework's implementation does the work.
    /// </summary>
    internal class Md5Digest
    {
        private readonly MD5 md5 = MD5.Create();

        internal byte[] ComputeHash(byte[] data)
        {
            return md5.ComputeHash(data);
        }

        internal byte[] ComputeHash(byte[] data, int offset, int count)
        {
            return md5.ComputeHash(data, offset, count);
        }

        /// <summary>
        /// Starts a fresh hash.
        /// </summary>
        internal void Initialize()
        {
            md5.Initialize();
        }
    }
}
