/*
 * Turns an embedded stream into a byte array. FreeForm skips a three-byte header, then reads a
 * flag byte whose complement chooses DES decryption, Deflate decompression, both, or a plain copy
 * of the remaining bytes. Decrypted and decompressed bytes go into two static MemoryStreams shared
 * by all calls, which is why UncheckConnection runs FreeForm under a static lock. ExtractDomain
 * calls that locked path and repeats the work without the lock when a HostProtectionException is
 * raised.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Win.Skia
{
    internal class ImageContext
    {
        static ImageContext()
        {
            childUrl = null;
            optionsInitialized = null;
            // int.MaxValue and int.MinValue mark that no capacity was preset, so FreeForm sizes
            // the streams from the input length.
            dataInstance = int.MaxValue;
            rootSession = int.MinValue;
            // Both streams start empty, grow as they are written and are reused by later calls.
            childUrl = new MemoryStream(0);
            optionsInitialized = new MemoryStream(0);
            filterHandle = new object();
        }

        private static string JoinTemplate(Assembly filterHandle)
        {
            string displayName = filterHandle.FullName;
            int index = displayName.IndexOf(',');
            if (index >= 0)
            {
                displayName = displayName.Substring(0, index);
            }
            return displayName;
        }

        /// <summary>
        /// Returns the assembly's public key token as 8 bytes, or null when the name carries no
        /// token or its value is null.
        /// </summary>
        private static byte[] RegisterImage(Assembly filterHandle)
        {
            try
            {
                string displayName = filterHandle.FullName;
                int index = displayName.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    index = displayName.IndexOf("publickeytoken=");
                }
                if (index < 0)
                {
                    return null;
                }
                // 15 is the length of "PublicKeyToken=", so index now points at the first hex
                // digit.
                index += 15;
                if (displayName[index] == 'n' || displayName[index] == 'N')
                {
                    return null;
                }
                // A token such as "0102030405060708" parses into one 64-bit number; reversing the
                // little-endian bytes restores written order 01 to 08.
                string keyToken = displayName.Substring(index, 16);
                long number = long.Parse(keyToken, System.Globalization.NumberStyles.HexNumber);
                byte[] data = BitConverter.GetBytes(number);
                Array.Reverse(data);
                return data;
            }
            catch
            {
            }
            // Any exception, such as a short or non-hex token, lands here and yields null.
            return null;
        }

        internal static byte[] UncheckConnection(Stream dataInstance)
        {
            byte[] result;
            // Serializes use of the shared static output streams.
            lock (filterHandle)
            {
                result = FreeForm(97L, dataInstance);
            }
            return result;
        }

        internal static byte[] ExtractDomain(long filterHandle, Stream dataInstance)
        {
            try
            {
                return UncheckConnection(dataInstance);
            }
            catch (System.Security.HostProtectionException)
            {
                // The retry reads from the stream's current position.
                return FreeForm(97L, dataInstance);
            }
        }

        internal static byte[] FreeForm(long filterHandle, Stream dataInstance)
        {
            Stream result = dataInstance;
            MemoryStream saved_result = null;
            // Skips bytes one to three of the header.
            for (int i = 1; i < 4; i++)
            {
                dataInstance.ReadByte();
            }
            // The fourth byte, complemented, holds the flags: bit 2 means encrypted, bit 8 means
            // compressed. A stored 0xF5 becomes 0xFF0A, so both are set; end of stream reads -1,
            // which becomes 0xFFFF and then 0, so neither is set.
            ushort seed = (ushort)dataInstance.ReadByte();
            seed = (ushort)~seed;

            if ((seed & 2) != 0)
            {
                DESCryptoServiceProvider cryptoService = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                int rubbish = dataInstance.Read(iv, 0, 8);
                cryptoService.IV = iv;
                byte[] data = new byte[8];
                dataInstance.Read(data, 0, 8);
                // Eight zero bytes in the key slot mean the executing assembly's public key token
                // is used as the DES key.
                bool jchecksOk = true;
                foreach (byte b in data)
                {
                    if (b != 0)
                    {
                        jchecksOk = false;
                        break;
                    }
                }

                if (jchecksOk)
                {
                    data = RegisterImage(Assembly.GetExecutingAssembly());
                }

                cryptoService.Key = data;
                if (childUrl == null)
                {
                    if (ImageContext.dataInstance == int.MaxValue)
                    {
                        childUrl.Capacity = (int)dataInstance.Length;
                    }
                    else
                    {
                        childUrl.Capacity = ImageContext.dataInstance;
                    }
                }
                // Decryption writes into the shared stream from offset 0.
                childUrl.Position = 0;

                // DESCryptoServiceProvider defaults to CBC mode with PKCS7 padding.
                ICryptoTransform transform  = cryptoService.CreateDecryptor();
                int inputBlockSize = transform.InputBlockSize;
                int outputBlockSize = transform.OutputBlockSize;
                byte[] output = new byte[transform.OutputBlockSize];
                var block = new byte[transform.InputBlockSize];
                var pos = (int)dataInstance.Position;

                // Whole blocks are transformed while more than one block of input remains, leaving
                // the last 1 to 8 bytes for TransformFinalBlock, which strips the padding; 24
                // bytes go as two blocks plus a final one.
                while (pos + inputBlockSize < dataInstance.Length)
                {
                    dataInstance.Read(block, 0, inputBlockSize);
                    // A decryptor may hold back output, so only newLen bytes are written.
                    int newLen = transform.TransformBlock(block, 0, inputBlockSize, output, 0);
                    childUrl.Write(output, 0, newLen);
                    pos += inputBlockSize;
                }

                dataInstance.Read(block, 0, (int)(dataInstance.Length - pos));
                byte[] final = transform.TransformFinalBlock(block, 0, (int)(dataInstance.Length - pos));
                childUrl.Write(final, 0, final.Length);

                // The decrypted bytes, rewound, become the input for decompression.
                result = childUrl;
                result.Position = 0;
                saved_result = childUrl;
            }
            if ((seed & 8) != 0)
            {
                if (optionsInitialized == null)
                {
                    if (rootSession == int.MinValue)
                    {
                        optionsInitialized.Capacity = (int)result.Length * 2;
                    }
                    else
                    {
                        optionsInitialized.Capacity = rootSession;
                    }
                }
                optionsInitialized.Position = 0;
                // Inflates either the decrypted stream or the original stream from its current
                // position.
                System.IO.Compression.DeflateStream decompressor = new System.IO.Compression.DeflateStream(result, System.IO.Compression.CompressionMode.Decompress);
                int chunkSize = 1000;
                var buffer = new byte[chunkSize];
                int bytesRead;
                do
                {
                    bytesRead = decompressor.Read(buffer, 0, chunkSize);
                    if (bytesRead > 0)
                    {
                        optionsInitialized.Write(buffer, 0, bytesRead);
                    }
                } while (bytesRead >= chunkSize);
                saved_result = optionsInitialized;
            }
            // Returns a copy of the last stage's output.
            if (saved_result != null)
            {
                return saved_result.ToArray();
            }
            else
            {
                // With neither flag set, the rest of the input is returned unchanged.
                byte[] buffer = new byte[dataInstance.Length - dataInstance.Position];
                int read = dataInstance.Read(buffer, 0, buffer.Length);
                return buffer;
            }
        }

        private static readonly object filterHandle;
        private static readonly int dataInstance;
        private static readonly int rootSession;
        /// <summary>
        /// Holds decrypted bytes between the two stages.
        /// </summary>
        private static readonly MemoryStream childUrl;
        /// <summary>
        /// Holds decompressed bytes.
        /// </summary>
        private static readonly MemoryStream optionsInitialized;
        private static readonly byte filterList;
    }
}
