/*
 * Turns a stream into a byte array, undoing optional DES encryption and Deflate compression as
 * selected by a flags byte in a short header. The header is three skipped bytes and one flags
 * byte. If encryption is flagged, an 8-byte IV and an 8-byte key follow, then the cipher text;
 * otherwise the payload follows directly. Two static MemoryStreams are reused between calls, so
 * ReduceMemory runs the decode under syncRoot. JoinBuilder retries without the lock when
 * ReduceMemory throws HostProtectionException. Results leave through ToArray, so callers never
 * share the reused buffers.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Policy;

namespace MivaFen.View.Win
{
    internal class MethodResolver
    {
        #region Fields

        /// <summary>
        /// ReduceMemory holds this monitor for the whole decode, because every call shares the
        /// static buffers below.
        /// </summary>
        static readonly Object syncRoot = new object();
        static readonly int decryptBufferCapacity = int.MaxValue;
        static readonly int inflateBufferCapacity = int.MinValue;
        /// <summary>
        /// Scratch streams reused across calls; each decode resets their length and position before
        /// writing.
        /// </summary>
        static readonly MemoryStream decryptBuffer = null;
        static readonly MemoryStream inflateBuffer = null;
        static readonly byte reserved;

        #endregion

        #region "Constructors"

        static MethodResolver()
        {
            inflateBufferCapacity = int.MinValue; 
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
            syncRoot = new Object();
        }

        #endregion
        private static string GetAssemblyName(Assembly assembly)
        {
            string name = assembly.FullName;
            var commaIndex = name.IndexOf(',');
            if (commaIndex >= 0)
            {
                name = name.Substring(0, commaIndex);
            }

            return name;
        }

        /// <summary>
        /// Reads the 16 hex digits after PublicKeyToken= in the assembly's full name and returns
        /// them as 8 bytes. On a little-endian machine, reversing BitConverter's bytes restores
        /// text order. Example: 0011223344556677 becomes 00 11 22 33 44 55 66 77. Returns null when
        /// the token is missing or null, and on any parse failure.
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

                // 15 is the length of PublicKeyToken=, so index now points at the first token
                // character.
                index += 15;

                // An unsigned assembly's full name shows the token as null.
                if (name[index] == 'n' || name[index] == 'N')
                {
                    return null;
                }

                string tokenText = name.Substring(index, 16);

                long token = long.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);

                var tokenBytes = BitConverter.GetBytes(token);

                Array.Reverse(tokenBytes);

                return tokenBytes;

            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Locked wrapper over ExtractMemory, so only one decode uses the shared buffers at a time.
        /// </summary>
        internal static byte[] ReduceMemory(Stream input)
        {
            byte[] result;

            lock (MethodResolver.syncRoot)
            {
                result = ExtractMemory(97, input);
            }

            return result;
        }

        /// <summary>
        /// Gives the same result as ReduceMemory. If that call throws HostProtectionException, the
        /// decode runs again without the lock.
        /// </summary>
        internal static byte[] JoinBuilder(long tag, Stream input)
        {
            try
            {
                return MethodResolver.ReduceMemory(input);
            }
            catch (System.Security.HostProtectionException)
            {
                return MethodResolver.ExtractMemory(97, input);
            }
        }

        /// <summary>
        /// Decodes from the stream's current position and leaves the stream at its end. Returns the
        /// decrypted and/or inflated bytes. When neither flag is set, it returns the bytes after
        /// the four-byte header.
        /// </summary>
        internal static byte[] ExtractMemory(long tag, Stream input)
        {
            Stream normalStream = input;
            MemoryStream output = null;

            for (int i = 1; i < 4; i++)
            {
                input.ReadByte();
            }

            // At end of stream ReadByte gives -1, which casts to 0xFFFF and complements to 0, so
            // neither step runs.
            ushort flags = (ushort)input.ReadByte();

            // Flags are stored inverted. Example: a stored 0xF5 complements to 0x0A, which has
            // both 0x2 (decrypt) and 0x8 (inflate) set.
            flags = (ushort)~flags;

            if ((flags & 0x2) != 0)
            {
                var des = new DESCryptoServiceProvider();

                byte[] iv = new byte[8];
                input.Read(iv, 0, 8);
                des.IV = iv;

                byte[] key = new byte[8];
                input.Read(key, 0, 8);

                bool emptyKey = true;
                foreach (byte keyByte in key)
                {
                    if (keyByte != 0)
                    {
                        emptyKey = false;
                        break;
                    }
                }

                // When the key field is all zero bytes, the executing assembly's public key token
                // is used as the key.
                if (emptyKey)
                {
                    key = MethodResolver.GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
                }

                des.Key = key;

                if (decryptBuffer == null)
                {
                    if (decryptBufferCapacity == int.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)input.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = decryptBufferCapacity;
                    }
                }

                // Reset on every call, because the static buffer still holds the previous result.
                decryptBuffer.SetLength(0);
                decryptBuffer.Position = 0;
                var decryptor = des.CreateDecryptor();
                int takeawaySize = decryptor.InputBlockSize;
                var outputBlock = new byte[decryptor.OutputBlockSize];

                var inputBlock = new byte[decryptor.InputBlockSize];
                int written;

                int position = (int)input.Position;

                // The strict less-than leaves the last 1 to 8 bytes for TransformFinalBlock, which
                // removes the padding. Example: the header ends at 20 and the stream is 44 bytes
                // long. Bytes 20-28 and 28-36 go through TransformBlock, and 36-44 is the final
                // block.
                while (position + takeawaySize < input.Length)
                {
                    input.Read(inputBlock, 0, takeawaySize);
                    written = decryptor.TransformBlock(inputBlock, 0, takeawaySize, outputBlock, 0);
                    decryptBuffer.Write(outputBlock, 0, written);

                    position += takeawaySize;
                }

                input.Read(inputBlock, 0, (int)(input.Length - position));
                var finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(input.Length - position));
                decryptBuffer.Write(finalBlock, 0, finalBlock.Length);

                // Rewound so the inflate step, when flagged, reads the decrypted bytes from the
                // start.
                normalStream = decryptBuffer;
                normalStream.Position = 0;
                output = decryptBuffer;
            }


            if ((flags & 0x8) != 0)
            {
                if (inflateBuffer == null)
                {
                    if (inflateBufferCapacity == int.MinValue)
                    {
                        inflateBuffer.Capacity = (int)normalStream.Length * 2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = inflateBufferCapacity;
                    }
                }

                inflateBuffer.SetLength(0);
                inflateBuffer.Position = 0;

                // Inflates the decrypted buffer when both flags are set, otherwise the input
                // directly.
                var inflator = new DeflateStream(normalStream, CompressionMode.Decompress);

                const int bufferSize = 1000; // 1000 bytes
                var buffer = new byte[bufferSize];
                int numRead;

                // Reads in 1000-byte chunks and stops at the first read that returns fewer bytes.
                do
                {
                    numRead = inflator.Read(buffer, 0, bufferSize);
                    if (numRead > 0)
                    {
                        inflateBuffer.Write(buffer, 0, numRead);
                    }
                } while (numRead >= bufferSize);

                output = inflateBuffer;
            }

            if (output != null)
            {
                // ToArray copies, so the returned array stays valid after the shared buffer is
                // reused.
                return output.ToArray();
            }

            {
                // Neither flag is set, so the rest of the input after the header is returned
                // unchanged.
                byte[] data = new byte[input.Length - input.Position];
                input.Read(data, 0, data.Length);
                return data;
            }

        }
    }
}
