/*
 * Reads a stream with a four-byte header and returns its payload, optionally DES-decrypted and
 * then optionally Deflate-decompressed. The inverted fourth header byte selects the stages: bit
 * 0x02 decrypts, bit 0x08 inflates, and with neither bit set the remaining raw bytes are returned.
 * Both stages write into two static MemoryStreams shared by every call, and ListMethod serializes
 * access by locking syncRoot, while EditConfig itself takes no lock. If the stored key is all
 * zeros, the executing assembly's public key token is used as the key.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.IO.Compression;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class WindowConverter
    {
        static readonly int decryptCapacity = Int32.MaxValue;

        static readonly int inflateCapacity = Int32.MinValue;
        static readonly MemoryStream decryptBuffer = null;
        static readonly MemoryStream inflateBuffer = null;

        /// <summary>
        /// Creates the shared buffers and the lock object before any conversion can run.
        /// </summary>
        static WindowConverter()
        {
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
            syncRoot = new object();
        }

        static string GetAssemblyName(Assembly assembly)
        {
            string name = assembly.FullName;
            int separator = name.IndexOf(',');
            if (separator >= 0)
            {
                name = name.Substring(0, separator);
            }
            return name;
        }

        /// <summary>
        /// Returns the eight token bytes from the assembly's full name, or null when the token is
        /// missing, is the text null, or cannot be parsed.
        /// </summary>
        static byte[] GetPublicKeyToken(Assembly assembly)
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
                else
                {
                    // Moves past the 15 characters of the PublicKeyToken= marker to the hex value.
                    index += 15;
                }
                if (name[index] == 'n' || name[index] == 'N')
                {
                    return null;
                }
                string tokenText = name.Substring(index, 16);
                long token = long.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
                // BitConverter follows machine byte order, so reversing gives the bytes in text
                // order on little-endian machines, for example 0123456789abcdef becomes 01 23 45
                // 67 89 ab cd ef.
                byte[] tokenBytes = BitConverter.GetBytes(token);
                Array.Reverse(tokenBytes);
                return tokenBytes;
            }
            catch { }
            return null;
        }

        static readonly object syncRoot;

        /// <summary>
        /// Holds syncRoot so concurrent callers do not share the static buffers at the same time;
        /// the version argument passed is not read by EditConfig.
        /// </summary>
        internal static byte[] ListMethod(Stream input)
        {
            lock (WindowConverter.syncRoot)
            {
                return EditConfig(97, input);
            }
        }

        /// <summary>
        /// If taking the lock throws HostProtectionException, EditConfig is called directly without
        /// the lock.
        /// </summary>
        internal static byte[] PublishAssembly(long version, Stream input)
        {
            try
            {
                return ListMethod(input);
            }
            catch (System.Security.HostProtectionException)
            {
                return EditConfig(97, input);
            }
        }

        internal static byte[] EditConfig(long version, Stream input)
        {
            Stream source = input;
            MemoryStream result = null;
            // The first three header bytes are read and discarded.
            for (int index = 1; index < 4; index++)
            {
                int skipped = input.ReadByte();
            }

            // The stored byte is inverted, so a stage runs when its bit is clear in the stream.
            // Example: 0xF5 becomes 0xFF0A, which has both 0x02 and 0x08 set. At end of stream,
            // ReadByte returns -1, which inverts to 0, so no stage runs.
            var flags = (ushort)input.ReadByte();
            flags = (ushort)~flags;

            if ((flags & ((0x0002))) != 0)
            {
                System.Security.Cryptography.DESCryptoServiceProvider des = new
                DESCryptoServiceProvider();
                // The IV comes first, then the key, each 8 bytes long.
                byte[] iv = new byte[8];
                int ivRead = input.Read(iv, 0, 8);
                des.IV = iv;

                byte[] key = new byte[8];

                int keyRead = input.Read(key, 0, 8);

                bool emptyKey = true;

                foreach (byte keyByte in key)
                {
                    if (keyByte != 0)
                    {
                        emptyKey = false;
                        break;
                    }
                }

                if (emptyKey)
                {
                    key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }

                des.Key = key;

                if (decryptBuffer == null)
                {
                    if (WindowConverter.decryptCapacity == Int32.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)input.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = WindowConverter.decryptCapacity;
                    }
                }

                // Clears data left from an earlier call before this one writes.
                decryptBuffer.SetLength(0);
                decryptBuffer.Position = 0;

                using (System.Security.Cryptography.ICryptoTransform decryptor = des.CreateDecryptor())
                {
                    int inputBlockSize = decryptor.InputBlockSize;
                    int outputBlockSize = decryptor.OutputBlockSize;

                    byte[] outputBlock = new byte[decryptor.OutputBlockSize];
                    byte[] inputBlock = new byte[decryptor.InputBlockSize];
                    int position = (int)input.Position;
                    int written;

                    // Only blocks followed by more data go through TransformBlock, so the last
                    // block, full or partial, always reaches TransformFinalBlock. Example:
                    // position 20, length 44, block 8: blocks start at 20 and 28, then the final 8
                    // bytes start at 36.
                    while (position + inputBlockSize < input.Length)
                    {
                        input.Read(inputBlock, 0, inputBlockSize);
                        written = decryptor.TransformBlock
                        (inputBlock, 0, inputBlockSize, outputBlock, 0);
                        decryptBuffer.Write(outputBlock, 0, written);
                        position += inputBlockSize;
                    }

                    int lastRead = input.Read(inputBlock, 0, (int)(input.Length - position));

                    byte[] finalBlock = decryptor.TransformFinalBlock
                    (inputBlock, 0, (int)(input.Length - position));
                    decryptBuffer.Write(finalBlock, 0, finalBlock.Length);

                    // Inflation, if requested, then reads from the decrypted bytes rather than
                    // from the input.
                    source = decryptBuffer;
                    source.Position = 0;

                    result = decryptBuffer;
                }

            }
            if ((flags & ((0x0008))) != 0)
            {
                if (inflateBuffer == null)
                {
                    if (inflateCapacity == Int32.MinValue)
                    {
                        inflateBuffer.Capacity = (int)source.Length * 2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = inflateCapacity;
                    }
                }
                inflateBuffer.SetLength(0);
                inflateBuffer.Position = 0;

                // Reads from the decrypted buffer, or from the input at its current position when
                // no decryption ran.
                DeflateStream inflater = new DeflateStream
                (source, CompressionMode.Decompress);
                int bufferSize = 1000, bytesRead;
                byte[] buffer = new byte[bufferSize];

                // Stops at the first read that returns fewer than 1000 bytes.
                do
                {
                    bytesRead = inflater.Read(buffer, 0, bufferSize);
                    if (bytesRead > 0)
                    {
                        inflateBuffer.Write(buffer, 0, bytesRead);
                    }
                } while (bytesRead >= bufferSize);
                result = inflateBuffer;
            }
            // ToArray copies only the written length, not the buffer's spare capacity.
            if (result != null)
            {
                return result.ToArray();
            }
            // With no stage selected, the bytes after the header are returned as they are.
            byte[] build = new byte[(input.Length - input.Position)];
            int pieces = input.Read(build, 0, build.Length);
            return build;
        }
    }
}
