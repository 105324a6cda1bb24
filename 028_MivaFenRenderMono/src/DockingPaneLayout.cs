/*
 * Decodes a byte stream that starts with a short header. Three bytes are skipped, and the
 * complement of the fourth byte is a flag set: bit 0x02 asks for DES decryption of the rest using
 * an IV and key read from the stream, and bit 0x08 asks for Deflate decompression of the result.
 * EnablePath runs LoadPath under a static lock because the decoded bytes are staged in two static
 * MemoryStreams shared by every caller. UpdateTreeNode repeats the decode without the lock when
 * EnablePath throws HostProtectionException. With neither flag set, the remaining input bytes are
 * returned as read.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Reflection;
using System.Threading;

namespace MivaFen.Render.Mono
{
    internal class DockingPaneLayout
    {
        /// <summary>
        /// Lock taken by EnablePath around each LoadPath call.
        /// </summary>
        private static readonly object syncRoot;
        private static readonly int inflatedStreamCacheCapacity;
        private static readonly int decodedStreamCacheCapacity;
        /// <summary>
        /// Static staging buffers shared across calls: decrypted bytes go into the first and
        /// decompressed bytes into the second, and each is rewound to position 0 before it is
        /// written.
        /// </summary>
        private static readonly MemoryStream inflatedStreamCacheStream = null;
        private static readonly MemoryStream decodedStreamCacheStream = null;

        private static readonly byte Version;

        static DockingPaneLayout()
        {
            inflatedStreamCacheCapacity = int.MaxValue;
            decodedStreamCacheCapacity = int.MinValue;
            inflatedStreamCacheStream = new MemoryStream(0);
            decodedStreamCacheStream = new MemoryStream(0);
            syncRoot = new object();
        }

        public DockingPaneLayout()
        {
        }

        /// <summary>
        /// Returns the part of the assembly's full name before the first comma, so "A,
        /// Culture=neutral" gives "A"; a name without a comma is returned whole.
        /// </summary>
        private static string GetSimpleName(Assembly assembly)
        {
            string assemblyName = assembly.FullName;
            var fristCommaIndex = assemblyName.IndexOf(',');
            if (fristCommaIndex >= 0)
            {
                assemblyName = assemblyName.Substring(0, fristCommaIndex);
            }

            return assemblyName;
        }

        /// <summary>
        /// Reads the 16 hex digits after the token marker in the full name, checking both casings,
        /// and returns them as 8 bytes in written order. BitConverter yields little-endian bytes on
        /// common platforms, hence the Array.Reverse. Returns null when the marker is missing, the
        /// token is null, or parsing or indexing throws.
        /// </summary>
        private static byte[] GetPublicKeyTokenFromAssembly(Assembly assembly)
        {
            try
            {
                string assemblyName = assembly.FullName;
                int index = assemblyName.IndexOf("PublicKeyToken=");

                if (index < 0)
                {
                    index = assemblyName.IndexOf("publickeytoken=");
                }

                if (index < 0)
                {
                    return null;
                }

                // 15 is the length of "PublicKeyToken=", so index now points at the first token
                // character.
                index += 15;

                // A leading n means the token is written as the word null, which leaves no bytes
                // to return.
                if ((assemblyName[index] == 'n') || (assemblyName[index] == 'N'))
                {
                    return null;
                }

                string str = assemblyName.Substring(index, 16);

                unchecked
                {
                    long val = long.Parse(str, System.Globalization.NumberStyles.HexNumber);
                    byte[] buff = BitConverter.GetBytes(val);
                    Array.Reverse(buff);

                    return buff;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Only one caller at a time can touch the shared static streams; the finally releases the
        /// lock even when decoding throws.
        /// </summary>
        internal static byte[] EnablePath(Stream inputStream)
        {
            Monitor.Enter(syncRoot);
            byte[] bytes;

            try
            {
                return bytes = LoadPath(97L, inputStream);
            }
            finally
            {
                Monitor.Exit(syncRoot);
            }
        }

        /// <summary>
        /// If the host rejects the lock with HostProtectionException, the same decode runs directly
        /// on the stream without locking.
        /// </summary>
        internal static byte[] UpdateTreeNode(long value, Stream stream)
        {
            try
            {
                return EnablePath(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                return LoadPath(97L, stream);
            }
        }

        internal static byte[] LoadPath(long value, Stream inputstream)
        {
            Stream sourceStream = inputstream;
            MemoryStream destinationStream = null;

            // Skips three header bytes; the loop runs for i = 1, 2 and 3.
            for (int i = 1; i < 4; i++)
            {
                int nextByte = inputstream.ReadByte();
            }

            // The flag byte is stored complemented. A stored 0xF5 becomes 0xFF0A after the cast
            // and ~, which sets both 0x02 and 0x08, so decryption and then decompression run. A
            // ReadByte of -1 at end of stream becomes 0, which selects neither stage.
            ushort filterFlags = (ushort)inputstream.ReadByte();
            filterFlags = (ushort)~filterFlags;

            if ((filterFlags & 0x02) != 0)
            {
                System.Security.Cryptography.DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();

                // An eight-byte IV and then an eight-byte key follow the header, matching the DES
                // block and key sizes.
                byte[] iv = new byte[8];
                inputstream.Read(iv, 0, 8);
                dESCryptoServiceProvider.IV = iv;

                byte[] key = new byte[8];
                inputstream.Read(key, 0, 8);
                bool keyIsNull = true;

                foreach (var item in key)
                {
                    if (item != 0)
                    {
                        keyIsNull = false;
                        break;
                    }
                }

                // When every key byte read is zero, the executing assembly's public key token
                // bytes become the key.
                if (keyIsNull)
                {
                    key = GetPublicKeyTokenFromAssembly(Assembly.GetExecutingAssembly());
                }

                dESCryptoServiceProvider.Key = key;

                if (inflatedStreamCacheStream == null)
                {
                    if (inflatedStreamCacheCapacity == int.MaxValue)
                    {
                        inflatedStreamCacheStream.Capacity = (int)inputstream.Length;
                    }
                    else
                    {
                        inflatedStreamCacheStream.Capacity = inflatedStreamCacheCapacity;
                    }
                }

                inflatedStreamCacheStream.Position = 0;

                // Whole blocks go through TransformBlock, and the last piece goes through
                // TransformFinalBlock, which also removes the padding.
                var decryptor = dESCryptoServiceProvider.CreateDecryptor();

                var inBlockSize = decryptor.InputBlockSize;
                var outBlockSize = decryptor.OutputBlockSize;

                byte[] inBuffer = new byte[outBlockSize];
                byte[] outBuffer = new byte[decryptor.InputBlockSize];

                int position = (int)inputstream.Position;
                int read;

                // The strict < holds back at least one block for the final transform. With 24
                // bytes left after the header, two blocks pass through the loop and 8 bytes reach
                // TransformFinalBlock.
                while (position + inBlockSize < inputstream.Length)
                {
                    read = inputstream.Read(outBuffer, 0, inBlockSize);
                    int bytess = decryptor.TransformBlock(outBuffer, 0, inBlockSize, inBuffer, 0);
                    inflatedStreamCacheStream.Write(inBuffer, 0, bytess);
                    position += inBlockSize;
                }

                read = inputstream.Read(outBuffer, 0, (int)(inputstream.Length - position));
                byte[] decryptedBuffer = decryptor.TransformFinalBlock(outBuffer, 0, (int)(inputstream.Length - position));
                inflatedStreamCacheStream.Write(decryptedBuffer, 0, decryptedBuffer.Length);

                // When decompression is also flagged, it reads the decrypted bytes from the start
                // of the cache stream.
                sourceStream = inflatedStreamCacheStream;
                sourceStream.Position = 0;

                destinationStream = inflatedStreamCacheStream;
            }

            if ((filterFlags & 0x08) != 0)
            {
                if (decodedStreamCacheStream == null)
                {
                    if (decodedStreamCacheCapacity == int.MinValue)
                    {
                        decodedStreamCacheStream.Capacity = (int)sourceStream.Length * 2;
                    }
                    else
                    {
                        decodedStreamCacheStream.Capacity = decodedStreamCacheCapacity;
                    }
                }

                decodedStreamCacheStream.Position = 0;

                // Reads in 1000-byte chunks and stops after the first Read that returns fewer than
                // 1000 bytes.
                DeflateStream decodeStream = new DeflateStream(sourceStream, CompressionMode.Decompress);

                int bufferLength = 1000;
                byte[] buffer = new byte[bufferLength];
                int read;

                do
                {
                    read = decodeStream.Read(buffer, 0, bufferLength);

                    if (read > 0)
                    {
                        decodedStreamCacheStream.Write(buffer, 0, read);
                    }
                }
                while (read >= bufferLength);

                destinationStream = decodedStreamCacheStream;
            }

            // The result comes from the last stage that ran. With no stage, the bytes from the
            // current input position to the stream's Length are returned, so the input must report
            // Length.
            if (destinationStream != null)
            {
                return destinationStream.ToArray();
            }
            else
            {
                byte[] buffer = new byte[inputstream.Length - inputstream.Position];
                var read = inputstream.Read(buffer, 0, buffer.Length);

                return buffer;
            }
        }
    }
}
