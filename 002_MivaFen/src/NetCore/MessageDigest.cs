namespace MivaFen.NetCore
{
    /// <summary>
    /// A message digest that hashes one buffer per call (SHA-256 in Sha256Digest, SHA-384/512 in
    /// Sha512Digest).
    /// </summary>
    internal abstract class MessageDigest
    {
        internal byte[] ComputeHash(byte[] data)
        {
            return ComputeHash(data, 0, data.Length);
        }

        internal abstract byte[] ComputeHash(byte[] data, int offset, int length);
    }
}
