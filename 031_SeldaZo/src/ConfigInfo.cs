/*
 * Unpacks a byte stream that starts with a small header: three bytes are skipped, and the
 * complement of the fourth byte holds flags. Flag bit 2 selects DES decryption, using an IV and
 * key read from the stream. Flag bit 8 selects raw deflate decompression, which runs on the
 * decrypted bytes when both flags are set. Results go into two shared static MemoryStreams, so
 * BatchBuildPage runs PrintDisk under syncRoot. SelectControl calls PrintDisk directly, without
 * the lock, when that path throws a HostProtectionException. With neither flag set, the unread
 * rest of the input is returned unchanged.
 */
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Security.Cryptography;
using System.Reflection;

namespace SeldaZo
{
    internal class ConfigInfo
    {
        /// <summary>
        /// Both buffers start empty, and the capacity fields hold the extremes MaxValue and
        /// MinValue, which PrintDisk compares against when it sizes the buffers.
        /// </summary>
        static ConfigInfo()
        {
            ConfigInfo.decryptBuffer = null;
            ConfigInfo.inflateBuffer = null;
            ConfigInfo.decryptCapacity = int.MaxValue;
            ConfigInfo.inflateCapacity = int.MinValue;
            ConfigInfo.decryptBuffer = new MemoryStream(0);
            ConfigInfo.inflateBuffer = new MemoryStream(0);
            ConfigInfo.syncRoot = new object();
        }

        /// <summary>
        /// Takes the 16 hex digits after PublicKeyToken= in the full name and returns them as 8
        /// bytes in written order, so a token starting 0a1b gives bytes 0x0A, 0x1B first. Returns
        /// null when there is no token, when the token reads null, or when parsing throws.
        /// </summary>
        private static byte[] PublishComponent(Assembly assembly)
        {
            try
            {
                string fullName = assembly.FullName;
                int index = fullName.IndexOf("PublicKeyToken=");

                if (index < 0)
                {
                    index = fullName.IndexOf("publickeytoken=");
                }

                if (index < 0)
                    return null;

                // 15 is the length of "PublicKeyToken=", so the index now points at the first
                // token character.
                index += 15;

                // An unsigned assembly shows PublicKeyToken=null; the n/N check returns before hex
                // parsing.
                if (fullName[index] == 'n' || fullName[index] == 'N')
                {
                    return null;
                }

                string tokenText = fullName.Substring(index, 16);
                long token = long.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);

                byte[] tokenBytes = System.BitConverter.GetBytes(token);
                System.Array.Reverse(tokenBytes);

                return tokenBytes;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// The lock is held for the whole call because PrintDisk writes into the shared static
        /// buffers.
        /// </summary>
        internal static byte[] BatchBuildPage(Stream stream)
        {
            byte[] data;

            lock (ConfigInfo.syncRoot)
            {
                data = PrintDisk(97, stream);
            }

            return data;
        }

        internal static byte[] SelectControl(long tag, Stream stream)
        {
            try
            {
                return BatchBuildPage(stream);
            }
            catch (HostProtectionException)
            {
                return PrintDisk(97, stream);
            }
        }

        internal static byte[] PrintDisk(long tag, Stream stream)
        {
            Stream source = stream;
            MemoryStream result = null;

            // Reads and discards three header bytes.
            for (int i = 1; i < 4; i++)
            {
                int skipped = stream.ReadByte();
            }
            ushort flags = (ushort)stream.ReadByte();
            // The stored byte is complemented, so 0xF5 becomes 0xFF0A and sets both bit 2 and bit
            // 8. End of stream (-1) reads as 0xFFFF and becomes 0, which selects neither step.
            flags = (ushort)~flags;

            // In this case the header continues with an 8-byte IV followed by an 8-byte key.
            if ((flags & 2) != 0)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                int ivRead = stream.Read(iv, 0, 8);
                des.IV = iv;

                byte[] key = new byte[8];
                stream.Read(key, 0, 8);

                bool allZero = true;
                foreach (byte b in key)
                {
                    if (b != 0)
                    {
                        allZero = false;
                        break;
                    }
                }

                // When the stored key bytes are all zero, the key comes from the executing
                // assembly's public key token instead.
                if (allZero)
                {
                    key = PublishComponent(Assembly.GetExecutingAssembly());
                }

                des.Key = key;

                if (ConfigInfo.decryptBuffer == null)
                {
                    if (ConfigInfo.decryptCapacity == int.MaxValue)
                    {
                        ConfigInfo.decryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        ConfigInfo.decryptBuffer.Capacity = ConfigInfo.decryptCapacity;
                    }
                }

                // Writing restarts at position 0, so each call reuses the shared buffer.
                ConfigInfo.decryptBuffer.Position = 0L;
                int outputBlockSize, finalRead;
                using (ICryptoTransform decryptor = des.CreateDecryptor())
                {
                    int inputBlockSize = decryptor.InputBlockSize;
                    outputBlockSize = decryptor.OutputBlockSize;
                    byte[] outputBuffer = new byte[decryptor.OutputBlockSize];
                    byte[] clearBuff = new byte[decryptor.InputBlockSize];
                    int position = (int)stream.Position;
                    
                    // Full blocks go through TransformBlock only while more bytes lie beyond them,
                    // so the last block goes to TransformFinalBlock, which removes padding. With
                    // DES 8-byte blocks and 24 bytes left, two blocks use TransformBlock and the
                    // final 8 bytes use the final call.
                    while ((position + inputBlockSize) < stream.Length)
                    {
                        int read = stream.Read(clearBuff, 0, inputBlockSize);
                        int written = decryptor.TransformBlock(clearBuff, 0, inputBlockSize, outputBuffer, 0);

                        ConfigInfo.decryptBuffer.Write(outputBuffer, 0, written);

                        position += inputBlockSize;
                    }

                    finalRead = stream.Read(clearBuff, 0, (int)(stream.Length - position));
                    byte[] finalBuff = decryptor.TransformFinalBlock(clearBuff, 0, (int)(stream.Length - position));
                    ConfigInfo.decryptBuffer.Write(finalBuff, 0, finalBuff.Length);

                    // Inflation then reads the decrypted buffer from its start instead of the raw
                    // input.
                    source = ConfigInfo.decryptBuffer;
                    source.Position = 0L;
                    result = ConfigInfo.decryptBuffer;
                }
            }

            if ((flags & 8) != 0)
            {
                if (ConfigInfo.inflateBuffer == null)
                {
                    if (ConfigInfo.inflateCapacity == int.MinValue)
                    {
                        ConfigInfo.inflateBuffer.Capacity = (int)source.Length * 2;
                    }
                    else
                    {
                        ConfigInfo.inflateBuffer.Capacity = ConfigInfo.inflateCapacity;
                    }
                }

                ConfigInfo.inflateBuffer.Position = 0L;
                // Source is the rewound decrypted buffer when bit 2 was set; otherwise it is the
                // input stream just past the header.
                DeflateStream gzip = new DeflateStream(source, CompressionMode.Decompress);

                int bytesRead;
                const int size = 1000;

                byte[] dataBuffer = new byte[size];

                // The loop continues only while a read fills all 1000 bytes, and the first shorter
                // read ends it.
                do
                {
                    bytesRead = gzip.Read(dataBuffer, 0, size);

                    if (bytesRead > 0)
                    {
                        ConfigInfo.inflateBuffer.Write(dataBuffer, 0, bytesRead);
                    }

                } while (bytesRead >= size);

                result = ConfigInfo.inflateBuffer;
            }

            // When either step ran, the most recently filled buffer is copied out; otherwise the
            // unread remainder of the input is returned.
            if (result != null)
                return result.ToArray();

            byte[] remaining = new byte[stream.Length - stream.Position];
            int remainingRead = stream.Read(remaining, 0, remaining.Length);
            return remaining;
        }

        /// <summary>
        /// Shared by every call; syncRoot serializes use of the two buffers.
        /// </summary>
        private readonly static object syncRoot;
        private readonly static int decryptCapacity;
        private readonly static int inflateCapacity;
        private readonly static MemoryStream decryptBuffer;
        private readonly static MemoryStream inflateBuffer;
    }
}
