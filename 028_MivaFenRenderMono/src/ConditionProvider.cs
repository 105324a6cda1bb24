/*
 * Decodes a packed byte stream into a plain byte array by optionally DES-decrypting it and then
 * optionally inflating it with Deflate. Callers enter through JoinNode or TestTeltanex, which
 * serialize access on syncRoot before calling FormatOutline. The lock matters because every decode
 * writes into the same two static MemoryStreams, rewinding them to position 0 each time. The
 * stream layout is four header bytes, then an eight-byte IV and an eight-byte key when encryption
 * is flagged, then the payload. When the stored key bytes are all zero, ExitTreeNode supplies the
 * key from the executing assembly's public key token.
 */
namespace MivaFen.Render.Mono
{
    using System;

    internal class ConditionProvider
    {
        private static readonly System.IO.MemoryStream decryptBuffer = null;
        private static readonly System.IO.MemoryStream inflateBuffer = null;

        private static readonly object syncRoot;
        private static readonly int decryptCapacity = int.MaxValue;
        private static readonly int inflateCapacity = int.MinValue;
        private static readonly byte defaultTag;

        static ConditionProvider()
        {
            decryptBuffer = new System.IO.MemoryStream(0);
            inflateBuffer = new System.IO.MemoryStream(0);
            syncRoot = new object();
        }

        public ConditionProvider()
        {}

        /// <summary>
        /// Returns the simple assembly name, which is the text of FullName before the first comma,
        /// or the whole FullName when it has no comma.
        /// </summary>
        private static string UpdateBuilder(System.Reflection.Assembly assembly)
        {
            string assemblyName = assembly.FullName;

            int nextIndex = assemblyName.IndexOf(',');

            if (nextIndex >= 0)
            {
                assemblyName = assemblyName.Substring(0, nextIndex);
            }

            return assemblyName;
        }

        /// <summary>
        /// Turns the assembly's public key token into eight bytes. It returns null when there is no
        /// token marker, when the token reads as "null", or when any step throws, for example on
        /// fewer than 16 characters or non-hex text.
        /// </summary>
        private static byte[] ExitTreeNode(System.Reflection.Assembly assembly)
        {
            try
            {
                string fullName = assembly.FullName;
                int startIndex = fullName.IndexOf("PublicKeyToken=");
                if (startIndex < 0)
                {
                    startIndex = fullName.IndexOf("publickeytoken=");
                }

                if (startIndex < 0)
                {
                    return null;
                }

                // Skips past the 15-character marker so that startIndex points at the first
                // character of the token value.
                startIndex += 15;
                if (fullName[startIndex] == 'n' || fullName[startIndex] == 'N')
                {
                    return null;
                }

                string token = fullName.Substring(startIndex, 16);

                long tokenHash = Int64.Parse(token, System.Globalization.NumberStyles.HexNumber);

                // On a little-endian machine, reversing gives the bytes in the same order as the
                // hex text, so "0123456789abcdef" becomes 01 23 45 67 89 ab cd ef.
                byte[] bytes = BitConverter.GetBytes(tokenHash);
                Array.Reverse(bytes);

                return bytes;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Holds syncRoot for the whole decode because FormatOutline fills the shared static
        /// buffers.
        /// </summary>
        internal static byte[] TestTeltanex(System.IO.Stream stream)
        {
            lock (ConditionProvider.syncRoot)
            {
                return FormatOutline(0x61, stream);
            }
        }

        /// <summary>
        /// If taking the lock raises HostProtectionException, the same decode runs without the
        /// lock.
        /// </summary>
        internal static byte[] JoinNode(long tag, System.IO.Stream stream)
        {
            try
            {
                return TestTeltanex(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                return FormatOutline(0x61, stream);
            }
        }

        /// <summary>
        /// Reads the header, decrypts when flag bit 2 is set, then inflates when flag bit 8 is set,
        /// reading either the decrypted buffer or the original stream. It returns the last buffer
        /// written, or the raw remaining bytes when neither step ran. The stream must be positioned
        /// at the start of the header.
        /// </summary>
        internal static byte[] FormatOutline(long tag, System.IO.Stream stream)
        {
            System.IO.MemoryStream readPipe = null;

            System.IO.Stream reader = stream;
            int readLength = 0;

            // Discards the first three header bytes. Only the fourth byte carries flags.
            for (int i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            // The flags are stored inverted. A stored 0xF5 becomes 0x0A here, which selects both
            // decryption and inflation. End of stream (-1) inverts to 0, so neither step runs.
            flags = (ushort)~flags;

            if ((flags & 2) != 0)
            {
                System.Security.Cryptography.DESCryptoServiceProvider decryptor = new System.Security.Cryptography.DESCryptoServiceProvider();

                byte[] IV = new byte[8];
                stream.Read(IV, 0, 8);
                decryptor.IV = IV;

                byte[] key = new byte[8];
                stream.Read(key, 0, 8);

                bool zeroKeys = true;
                foreach (byte val in key)
                {
                    if (val != 0x0)
                    {
                        zeroKeys = false;
                        break;
                    }
                }

                if (zeroKeys)
                {
                    key = ExitTreeNode(System.Reflection.Assembly.GetExecutingAssembly());
                }
                decryptor.Key = key;

                if (decryptBuffer == null)
                {
                    if (decryptCapacity == int.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = decryptCapacity;
                    }
                }

                // The shared buffer is rewound, not recreated, so each decode overwrites it from
                // the start.
                decryptBuffer.Position = 0;

                {

                    System.Security.Cryptography.ICryptoTransform transform = decryptor.CreateDecryptor();

                    {
                        int inputBlockSize = transform.InputBlockSize;
                        int outputBlockSize = transform.OutputBlockSize;

                        {
                            byte[] outputBytes = new byte[transform.OutputBlockSize];

                            {
                                byte[] inputBytes = new byte[transform.InputBlockSize];

                                {
                                    // Tracks the read position locally so the loop can compare it
                                    // against Length without querying the stream again.
                                    int position = (int)stream.Position;

                                    {
                                        int c;
                                        // Feeds whole blocks while more than one block remains, so
                                        // the final 1 to 8 bytes always go to TransformFinalBlock.
                                        // For example, 24 cipher bytes starting at 20 in a 44-byte
                                        // stream give full blocks at 20 and 28 and a final block
                                        // at 36.
                                        while (position + inputBlockSize < stream.Length)
                                        {
                                            stream.Read(inputBytes, 0, inputBlockSize);
                                            c = transform.TransformBlock(inputBytes, 0, inputBlockSize, outputBytes, 0);
                                            decryptBuffer.Write(outputBytes, 0, c);
                                            position += inputBlockSize;
                                        }

                                        stream.Read(inputBytes, 0, (int)stream.Length - position);

                                        // TransformFinalBlock handles the last partial or whole
                                        // block, including any padding the decryptor is set up to
                                        // remove.
                                        byte[] res = transform.TransformFinalBlock(inputBytes, 0, (int)stream.Length - position);
                                        decryptBuffer.Write(res, 0, res.Length);

                                        // Rewinds the decrypted output so the inflate step, or the
                                        // caller through readPipe, reads it from the start.
                                        reader = decryptBuffer;
                                        reader.Position = 0;

                                        readPipe = decryptBuffer;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            {
                {
                    {
                        {
                            {
                                if ((flags & 8) != 0)
                                {
                                    if (inflateBuffer == null)
                                    {
                                        if (inflateCapacity == int.MinValue)
                                        {
                                            inflateBuffer.Capacity = (int)reader.Length * 2;
                                        }
                                        else
                                        {
                                            inflateBuffer.Capacity = inflateCapacity;
                                        }
                                    }
                                    inflateBuffer.Position = 0;

                                    // Inflates whatever reader currently points to: the decrypted
                                    // buffer after decryption, otherwise the source stream just
                                    // after the header.
                                    System.IO.Compression.DeflateStream deflateStream = new System.IO.Compression.DeflateStream(reader, System.IO.Compression.CompressionMode.Decompress);

                                    int bufferSize = 1000;
                                    byte[] buffer = new byte[bufferSize];
                                    int l;
                                    do
                                    {
                                        l = deflateStream.Read(buffer, 0, bufferSize);

                                        if (l > 0)
                                        {
                                            inflateBuffer.Write(buffer, 0, l);
                                        }
                                    } while (l >= bufferSize);

                                    readPipe = inflateBuffer;
                                }

                                // readPipe is non-null only when at least one of the two steps
                                // ran.
                                if (readPipe != null)
                                {
                                    return readPipe.ToArray();
                                }
                                else
                                {
                                    // With no transform, returns every byte left in the source
                                    // stream after the four header bytes.
                                    byte[] readBuffer = new byte[stream.Length - stream.Position];

                                    readLength = stream.Read(readBuffer, 0, readBuffer.Length);

                                    return readBuffer;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
