using System;
using System.IO;
using System.Security.Cryptography;

namespace MivaFen.NetCore
{
    /// <summary>
    /// AES in CBC mode with PKCS#7 padding, fed in pieces. When encrypting, the output starts with
    /// the initialization vector, as PDF strings and streams carry it in front of the ciphertext.
    /// </summary>
    internal class AesCbcStreamCipher
    {
        private readonly ICryptoTransform transform;
        private readonly byte[] pending = new byte[16];
        private int pendingCount;
        private byte[] header;

        internal AesCbcStreamCipher(bool encrypt, byte[] key, byte[] iv)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                transform = encrypt ? aes.CreateEncryptor(key, iv) : aes.CreateDecryptor(key, iv);
            }

            if (encrypt)
            {
                header = (byte[])iv.Clone();
            }
        }

        /// <summary>
        /// Transforms the whole blocks of the input gathered so far and keeps the rest for the
        /// next call.
        /// </summary>
        internal byte[] Update(byte[] data, int offset, int count)
        {
            int total = pendingCount + count;
            int whole = total - total % 16;
            byte[] input = new byte[whole];
            int fromPending = Math.Min(pendingCount, whole);
            Array.Copy(pending, 0, input, 0, fromPending);
            Array.Copy(data, offset, input, fromPending, whole - fromPending);

            // What is left over: the unused part of pending, then the tail of data.
            int used = whole - fromPending;
            byte[] rest = new byte[total - whole];
            Array.Copy(pending, fromPending, rest, 0, pendingCount - fromPending);
            Array.Copy(data, offset + used, rest, pendingCount - fromPending, count - used);
            Array.Copy(rest, pending, rest.Length);
            pendingCount = rest.Length;

            byte[] output = new byte[whole];
            int written = whole > 0 ? transform.TransformBlock(input, 0, whole, output, 0) : 0;
            return WithHeader(output, written);
        }

        /// <summary>
        /// Pads (or, when decrypting, checks and strips the padding of) the last block.
        /// </summary>
        internal byte[] DoFinal()
        {
            byte[] output = transform.TransformFinalBlock(pending, 0, pendingCount);
            pendingCount = 0;
            return WithHeader(output, output.Length);
        }

        internal byte[] Transform(byte[] data)
        {
            using (MemoryStream result = new MemoryStream())
            {
                byte[] part = Update(data, 0, data.Length);
                result.Write(part, 0, part.Length);
                part = DoFinal();
                result.Write(part, 0, part.Length);
                return result.ToArray();
            }
        }

        private byte[] WithHeader(byte[] output, int count)
        {
            int headerLength = header != null ? header.Length : 0;
            byte[] result = new byte[headerLength + count];
            if (header != null)
            {
                Array.Copy(header, result, headerLength);
                header = null;
            }
            Array.Copy(output, 0, result, headerLength, count);
            return result;
        }
    }
}
