/*
 * Unpacks a byte stream that starts with a four-byte header. The last header byte, bitwise
 * inverted, turns on DES decryption and then Deflate decompression. Decrypted and inflated bytes
 * go into two static MemoryStreams that are reused across calls, so BatchBuildPage holds a lock
 * around the work. SelectControl goes through that locked path and falls back to an unlocked call
 * when it throws HostProtectionException. When neither option bit is set, the rest of the stream
 * is returned as it is.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.IO.Compression;

namespace MivaFen.View.Wpf
{
    internal class PluginService
    {
        private static readonly object syncRoot = new object();
        private static readonly int decryptCapacity;
        private static readonly int inflateCapacity;
        private static readonly MemoryStream decryptBuffer;
        private static readonly MemoryStream inflateBuffer;
        private static readonly byte marker;

        static PluginService()
        {
            decryptBuffer = null;
            inflateBuffer = null;
            decryptCapacity = int.MaxValue;
            inflateCapacity = int.MinValue;

            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
        }

        /// <summary>
        /// Returns the simple name before the first comma; for example, "Foo, Version=..." gives
        /// "Foo".
        /// </summary>
        private static string GetAssemblyName(Assembly assembly)
        {
            string name = assembly.FullName;
            int delimiterIndex = name.IndexOf(',');

            if (delimiterIndex >= 0)
            {
                name = name.Substring(0, delimiterIndex);
            }

            return name;
        }

        /// <summary>
        /// Parses the 16 hex digits after PublicKeyToken= in the full name and, on little-endian
        /// platforms, reverses BitConverter's bytes so they follow the text's order:
        /// "0123456789abcdef" gives 01 23 45 67 89 ab cd ef. Returns null for a "null" token, a
        /// missing token or any parse failure.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string name = assembly.FullName;
                int index = name.IndexOf("PublicKeyToken=");

                if (index < 0)
                {
                    index = name.IndexOf("publickeytoken=");
                }

                if (index < 0)
                {
                    return null;
                }

                // Skips the 15 characters of the marker itself.
                index += 15;

                if (name[index] == 'n' || name[index] == 'N')
                {
                    return null;
                }

                string pkt = name.Substring(index, 16);
                long value = long.Parse(pkt, System.Globalization.NumberStyles.HexNumber);
                byte[] data = BitConverter.GetBytes(value);
                Array.Reverse(data);
                return data;
            }
            catch
            {
            }

            return null;
        }

        internal static byte[] BatchBuildPage(Stream stream)
        {
            byte[] result;

            // The lock makes threads take turns using the shared static buffers.
            lock (PluginService.syncRoot)
            {
                result = PrintDisk(97L, stream);
            }

            return result;
        }

        internal static byte[] SelectControl(long key, Stream stream)
        {
            try
            {
                return BatchBuildPage(stream);
            }
            catch (HostProtectionException)
            {
                return PrintDisk(97L, stream);
            }
        }

        internal static byte[] PrintDisk(long key, Stream stream)
        {
            Stream decryptedStream = stream;
            MemoryStream readBuffer = null;

            // Skips header bytes 1–3; only the fourth byte carries options.
            for (int i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            ushort options = (ushort)stream.ReadByte();
            // The byte is inverted, so a stored 0xF5 yields bits 0x02 and 0x08 and turns on both
            // stages.
            options = (ushort)~options;

            if ((options & 0x02) != 0)
            {
                DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
                byte[] iv_bytes = new byte[8];
                int readIVBytes = stream.Read(iv_bytes, 0, 8);
                desProvider.IV = iv_bytes;
                byte[] key_bytes = new byte[8];
                int readKeyBytes = stream.Read(key_bytes, 0, 8);

                bool zeroedKey = true;

                foreach (byte item in key_bytes)
                {
                    if (item != 0)
                    {
                        zeroedKey = false;
                        break;
                    }
                }

                // A stored key of all zero bytes is replaced with the assembly's public key token.
                if (zeroedKey)
                {
                    key_bytes = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }

                desProvider.Key = key_bytes;

                if (decryptBuffer == null)
                {
                    if (PluginService.decryptCapacity == int.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = PluginService.decryptCapacity;
                    }
                }

                // Writing restarts at the beginning of the shared buffer.
                decryptBuffer.Position = 0;

                ICryptoTransform decryptor = desProvider.CreateDecryptor();
                int transformInputBlockSize = decryptor.InputBlockSize;
                int outputBlockSize = decryptor.OutputBlockSize;

                byte[] block = new byte[decryptor.OutputBlockSize];
                byte[] input = new byte[decryptor.InputBlockSize];
                int totalLen = (int)(stream.Position);
                int readCount;

                // Feeds whole blocks while more than one block remains, leaving the last 1–8 bytes
                // for TransformFinalBlock, which removes the padding under the provider's default
                // mode. Example: after 20 header bytes and with a length of 44, blocks at 20 and
                // 28 are decrypted, then the final 8 bytes.
                for (; totalLen + transformInputBlockSize < stream.Length; totalLen += transformInputBlockSize)
                {
                    readCount = stream.Read(input, 0, transformInputBlockSize);
                    int bytesWritten = decryptor.TransformBlock(input, 0, transformInputBlockSize, block, 0);
                    decryptBuffer.Write(block, 0, bytesWritten);
                }

                readCount = stream.Read(input, 0, (int)(stream.Length - totalLen));
                byte[] lastBlock = decryptor.TransformFinalBlock(input, 0, (int)(stream.Length - totalLen));

                decryptBuffer.Write(lastBlock, 0, lastBlock.Length);
                decryptedStream = decryptBuffer;
                // Decompression, if it is turned on, reads the decrypted bytes from their start.
                decryptedStream.Position = 0;
                readBuffer = decryptBuffer;
            }

            if ((options & 0x08) != 0)
            {
                if (inflateBuffer == null)
                {
                    if (inflateCapacity == int.MinValue)
                    {
                        inflateBuffer.Capacity = (int)decryptedStream.Length * 2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = inflateCapacity;
                    }
                }

                inflateBuffer.Position = 0;

                DeflateStream decompressStream = new DeflateStream(decryptedStream, CompressionMode.Decompress);
                int bufferSize = 1000;
                byte[] buffer = new byte[bufferSize];
                int readCount2;

                // The loop ends at the first read that returns fewer than 1000 bytes.
                do
                {
                    readCount2 = decompressStream.Read(buffer, 0, bufferSize);

                    if (readCount2 > 0)
                    {
                        inflateBuffer.Write(buffer, 0, readCount2);
                    }
                } while (readCount2 >= bufferSize);

                readBuffer = inflateBuffer;
            }

            // Returns the contents of the last stage's buffer; when no stage ran, the unread rest
            // of the input is read and returned instead.
            if (readBuffer != null)
            {
                return readBuffer.ToArray();
            }

            byte[] readBuffer2 = new byte[stream.Length - stream.Position];
            int readCount3 = stream.Read(readBuffer2, 0, readBuffer2.Length);
            return readBuffer2;
        }
    }
}
