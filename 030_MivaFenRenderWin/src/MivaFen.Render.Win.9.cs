/*
 * Loads one manifest resource of the running assembly into a static byte array when the type is
 * first touched, and then reads length-prefixed UTF-16 strings out of that array by offset.
 * DirectoryOptions turns the resource stream into the array. It reads a small header whose flag
 * byte selects DES decryption, deflate decompression, both or neither. Decryption and
 * decompression write into two static MemoryStreams that every call shares, which is why the
 * normal path runs under a lock.
 */
namespace MivaFen.Render.Win
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Reflection;
    using System.Security;
    using System.Security.Cryptography;
    using System.Globalization;
    internal class PathAttribute
    {
        /// <summary>
        /// Holds the decoded resource bytes that UpdateGroup reads strings from; it is filled once
        /// by the static constructor.
        /// </summary>
        internal static readonly byte[] userDataCollection;

        static PathAttribute()
        {
            if (userDataCollection == null)
            {
                // The resource name is kept as Base64 and decoded as UTF-8 before the resource
                // lookup.
                string resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLldpbiQ=";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                userDataCollection = DirectoryOptions.BuildReference(97, stream);
            }
        }

        public PathAttribute()
        {
        }
        #region Methods
        /// <summary>
        /// Reads a length prefix at offset, then that many bytes as UTF-16 text; the length counts
        /// bytes, not characters.
        /// </summary>
        internal static string UpdateGroup(int offset)
        {
            int length = 0;

            // A first byte below 0x80 is the whole length, so 0x0A means 10 bytes, which is 5
            // characters.
            if ((PathAttribute.userDataCollection[offset] & 0x80) == 0)
            {
                length = PathAttribute.userDataCollection[offset];
                offset++;
            }
            else if ((PathAttribute.userDataCollection[offset] & 0x40) == 0)
            {

                // Pattern 10xxxxxx uses two bytes with the top bit masked off, so 0x81 0x02 gives
                // (0x01 << 8) | 0x02 = 258 bytes.
                length = ((PathAttribute.userDataCollection[offset] & ~0x80) << 8);
                length |= PathAttribute.userDataCollection[offset + 1];
                offset += 2;
            }
            else
            {
                // Pattern 11xxxxxx uses four big-endian bytes with the top two bits masked off.
                length = ((PathAttribute.userDataCollection[offset] & ~0xC0) << 24);
                length |= (PathAttribute.userDataCollection[offset + 1] << 16);
                length |= (PathAttribute.userDataCollection[offset + 2] << 8);
                length |= (PathAttribute.userDataCollection[offset + 3]);
                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            string text = System.Text.Encoding.Unicode.GetString(PathAttribute.userDataCollection, offset, length);

            // Interning makes repeated reads of the same text return one shared string instance.
            return string.Intern(text);
        }
        #endregion
    }

    internal class DirectoryOptions
    {
        #region Members
        /// <summary>
        /// Serializes use of the two shared static buffers below.
        /// </summary>
        private static readonly object syncRoot = new object();
        private static readonly int defaultDecryptCapacity = Int32.MaxValue;
        private static readonly int defaultInflateCapacity = Int32.MinValue;
        private static MemoryStream decryptBuffer = null;
        private static MemoryStream inflateBuffer = null;
        #endregion

        static DirectoryOptions()
        {
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
        }

        public DirectoryOptions()
        {
        }
        #region Methods
        /// <summary>
        /// Pulls the 16 hex digits after "PublicKeyToken=" out of the assembly's full name and
        /// returns them as 8 bytes in text order. Any exception gives null.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string fullName, tokenText;
                byte[] tokenBytes;
                fullName = assembly.FullName;
                int index = fullName.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    index = fullName.IndexOf("publickeytoken=");
                }
                if (index < 0)
                {
                    return null;
                }
                // Skips the 15 characters of "PublicKeyToken=" to reach the value. A value
                // starting with 'n' (null) means there is no token.
                index += 15;
                if (fullName[index] == 'n' || fullName[index] == 'N')
                {
                    return null;
                }
                tokenText = fullName.Substring(index, 16);
                long token = long.Parse(tokenText, NumberStyles.HexNumber);
                // BitConverter gives machine byte order; on a little-endian machine the reverse
                // turns "0011223344556677" into 00 11 22 33 44 55 66 77.
                tokenBytes = BitConverter.GetBytes(token);
                Array.Reverse(tokenBytes);
                return tokenBytes;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Holds the lock for the whole decode, so concurrent callers cannot interleave writes to
        /// the shared buffers.
        /// </summary>
        internal static byte[] DisposeDrive(Stream source)
        {
            byte[] result = new byte[] { };
            lock (DirectoryOptions.syncRoot)
            {
                result = ResolveStore(97, source);

            }
            return result;
        }

        internal static byte[] BuildReference(long reserved, Stream source)
        {
            try
            {
                return DisposeDrive(source);
            }
            catch (HostProtectionException)
            {
                // When taking the lock raises HostProtectionException, the same decode runs
                // without the lock.
                return ResolveStore(97, source);

            }
        }

        /// <summary>
        /// Decodes a stream laid out as three ignored bytes, one flag byte, optional DES data and
        /// optional deflate data, and returns the resulting bytes.
        /// </summary>
        internal static byte[] ResolveStore(long reserved, Stream source)
        {
            Stream current = source;
            MemoryStream result = null;
            for (int i = 1; i < 4; i++)
            {
                source.ReadByte();
            }
            // The flag byte is stored complemented. A stored 0xF5 becomes 0xFF0A, which sets both
            // bit 2 (DES) and bit 8 (deflate).
            ushort flags = (ushort)source.ReadByte();
            flags = (ushort)~flags;
            if ((flags & 2) != 0)
            {
                // The header continues with an 8-byte IV and then an 8-byte key, read in that
                // order.
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                source.Read(iv, 0, 8);
                des.IV = iv;
                byte[] key = new byte[8];
                source.Read(key, 0, 8);
                bool keyIsEmpty = true;
                foreach (byte keyByte in key)
                {
                    if (keyByte != 0)
                    {
                        keyIsEmpty = false;
                        break;
                    }
                }
                if (keyIsEmpty)
                {
                    // An all-zero key read from the stream is replaced by the running assembly's
                    // public key token.
                    key = GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
                }
                des.Key = key;
                if (decryptBuffer == null)
                {
                    if (defaultDecryptCapacity == Int32.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)source.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = defaultDecryptCapacity;
                    }
                }
                // Writing restarts at the start of the shared buffer, which is reused across
                // calls.
                decryptBuffer.Position = 0;
                {
                    ICryptoTransform decryptor = des.CreateDecryptor();
                    {
                        int blockSize = decryptor.InputBlockSize;
                        {
                            byte[] outputBlock = new byte[decryptor.OutputBlockSize];
                            {
                                byte[] inputBlock = new byte[decryptor.InputBlockSize];
                                {
                                    int position = (int)source.Position;
                                    {
                                        // Full blocks are transformed only while more data follows
                                        // them, so the last block, full or partial, always goes to
                                        // TransformFinalBlock, which handles padding.
                                        while ((position + blockSize) < source.Length)
                                        {
                                            source.Read(inputBlock, 0, blockSize);
                                            int written = decryptor.TransformBlock(inputBlock, 0, blockSize, outputBlock, 0);
                                            decryptBuffer.Write(outputBlock, 0, written);
                                            position += blockSize;

                                        }
                                        source.Read(inputBlock, 0, (int)(source.Length - position));
                                        {
                                            byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(source.Length - position));

                                            decryptBuffer.Write(finalBlock, 0, finalBlock.Length);



                                            // Later steps read the decrypted bytes from the
                                            // buffer's start, so decompression works on plaintext.
                                            current = decryptBuffer;
                                            current.Position = 0;

                                            result = decryptBuffer;
                                        }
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
                            if ((flags & 8) != 0)
                            {
                                if (inflateBuffer == null)
                                {
                                    if (defaultInflateCapacity == Int32.MinValue)
                                    {
                                        inflateBuffer.Capacity = ((int)current.Length) * 2;
                                    }
                                    else
                                    {
                                        inflateBuffer.Capacity = defaultInflateCapacity;
                                    }
                                }
                                inflateBuffer.Position = 0;
                                // Decompresses from current, which is the decrypted buffer when
                                // DES ran and the raw source otherwise.
                                DeflateStream inflater = new DeflateStream(current, CompressionMode.Decompress);
                                int chunkSize = 1000;
                                byte[] chunk = new byte[chunkSize];
                                int read;
                                do
                                {
                                    read = inflater.Read(chunk, 0, chunkSize);
                                    if (read > 0)
                                    {
                                        inflateBuffer.Write(chunk, 0, read);
                                    }
                                }
                                while (read >= chunkSize);
                                result = inflateBuffer;
                            }
                            // A null result means neither flag was set, so the rest of the source
                            // past the header is returned unchanged.
                            if (result != null)
                            {
                                return result.ToArray();
                            }
                            else
                            {
                                byte[] remaining = new byte[source.Length - (source.Position)];
                                source.Read(remaining, 0, remaining.Length);
                                return remaining;
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
