using System.Security.Cryptography;

namespace MivaFen.NetCore
{
    /// <summary>
    /// AES in ECB mode without padding, one 16-byte block per call (the /Perms entry of 256-bit
    /// encryption).
    /// </summary>
    internal class AesEcbCipher
    {
        private ICryptoTransform transform;

        internal void Initialize(bool encrypt, byte[] key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                transform = encrypt ? aes.CreateEncryptor(key, null) : aes.CreateDecryptor(key, null);
            }
        }

        internal void TransformBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
        {
            transform.TransformBlock(input, inputOffset, 16, output, outputOffset);
        }
    }
}
