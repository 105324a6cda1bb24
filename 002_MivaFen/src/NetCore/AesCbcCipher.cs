using System.Security.Cryptography;

namespace MivaFen.NetCore
{
    /// <summary>
    /// AES in CBC mode without padding, one 16-byte block per call; the chaining value carries
    /// over from block to block. No copy of the library holds an AES engine of its own, so the
    /// framework's implementation does the work.
    /// </summary>
    internal class AesCbcCipher
    {
        private ICryptoTransform transform;

        /// <summary>
        /// Sets the direction, the initialization vector and the key (16 or 32 bytes).
        /// </summary>
        internal void Initialize(bool encrypt, byte[] iv, byte[] key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.None;
                transform = encrypt ? aes.CreateEncryptor(key, iv) : aes.CreateDecryptor(key, iv);
            }
        }

        internal void TransformBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
        {
            transform.TransformBlock(input, inputOffset, 16, output, outputOffset);
        }
    }
}
