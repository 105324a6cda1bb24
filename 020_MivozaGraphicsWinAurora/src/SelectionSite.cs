/*
 * Reads a payload from a stream with a small header. The reader skips three bytes, then reads a
 * flags byte whose bitwise complement selects DES decryption (bit 2) and deflate decompression
 * (bit 8). Decrypted output goes into the static decryptBuffer, which then becomes the input for
 * inflation into the static inflateBuffer. The last step that ran supplies the returned array;
 * when neither ran, the remaining raw bytes are returned. DisposeDrive serializes access to the
 * shared buffers through syncRoot, but ResolveStore itself takes no lock.
 */
using System;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.IO.Compression;
using MivaFen;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class SelectionSite
    {
	    private static readonly object syncRoot;

	    /// <summary>
	    /// The capacity fields hold Int32.MaxValue and Int32.MinValue as sentinels, and both
	    /// buffers start empty with capacity 0 and grow as they are written.
	    /// </summary>
	    static SelectionSite()
	    {
		    decryptBuffer = null;
		    inflateBuffer = null;
		    decryptBufferCapacity = System.Int32.MaxValue;
		    inflateBufferCapacity = System.Int32.MinValue;
			decryptBuffer = new System.IO.MemoryStream(0);
			inflateBuffer = new System.IO.MemoryStream(0);
			syncRoot = new object();
	    }
	    
		private static readonly int decryptBufferCapacity;

		private static readonly int inflateBufferCapacity;

		private static readonly MemoryStream decryptBuffer;
		private static readonly MemoryStream inflateBuffer;

		private static readonly byte reserved;

        private static string GetAssemblyName(Assembly assembly)
        {
            string name = assembly.FullName;
            int index;
            index = name.IndexOf(',');
            if (index >= 0)
            {
                name = name.Substring(0, index);
            }
            return name;
        }

        /// <summary>
        /// Returns null when the full name has no token, when the token is "null", or when parsing
        /// fails; any exception is swallowed.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string name = assembly.FullName;
                int index;
                index = name.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    index = name.IndexOf("publickeytoken=");
                }
                if (index < 0)
                {
                    return null;
                }
                // Skips the 15 characters of "PublicKeyToken=" so that index points at the token's
                // first hex digit.
                index += 15;
                if (name[index] == 'n' || name[index] == 'N')
                {
                    return null;
                }
                string token;
                token = name.Substring(index, 16);
                // Parses the 16 hex digits as one long. Reversing the bytes from BitConverter
                // restores the text order on a little-endian machine.
                long value = long.Parse(token, NumberStyles.HexNumber);
                byte[] bytes = BitConverter.GetBytes(value);
                Array.Reverse(bytes);
                return bytes;
            }
            catch
            {
            }

            return null;
        }

        internal static byte[] DisposeDrive(Stream stream)
        {
            lock (syncRoot)
            {
                return ResolveStore(97L, stream);
            }

        }

        /// <summary>
        /// If the locked call raises HostProtectionException, this retries by calling ResolveStore
        /// directly, without syncRoot.
        /// </summary>
        internal static byte[] BuildReference(long tag, Stream stream)
        {
            try
            {
                return DisposeDrive(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                return ResolveStore(97L, stream);
            }
        }

        internal static byte[] ResolveStore(long tag, Stream stream)
        {
            Stream source = stream;
            MemoryStream result = null;
            int i;
            // Three header bytes are read and discarded; the fourth, read next, carries the flags.
            for (i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }
            ushort flags;
            flags = (ushort)stream.ReadByte();
            // The byte is complemented as a ushort, so 0xF5 becomes 0xFF0A, which sets bits 2 and
            // 8 and enables both steps. At end of stream, ReadByte gives -1, which casts to 0xFFFF
            // and complements to 0, so no step runs.
            flags = (ushort)(~flags);
            if ((flags & 2) != 0)
            {
                DESCryptoServiceProvider des;
                des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                // The 8-byte IV and then the 8-byte key follow the header. If the key bytes read
                // are all zero, the assembly's public key token is used instead.
                stream.Read(iv, 0, 8);
                des.IV = iv;
                byte[] key = new byte[8];
                stream.Read(key, 0, 8);
                bool keyIsEmpty = true;
                foreach (byte value in key)
                {
                    if (value != System.Byte.MinValue)
                    {
                        keyIsEmpty = false;
                        break;
                    }
                }
                if (keyIsEmpty == true)
                {
                    key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }
                des.Key = key;
                if (decryptBuffer == null)
                {
                    if (decryptBufferCapacity == System.Int32.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = decryptBufferCapacity;
                    }
                }
                decryptBuffer.SetLength(0L);
                decryptBuffer.Position = 0L;
                {
                    ICryptoTransform decryptor = des.CreateDecryptor();
                    {
                        int blockSize = decryptor.InputBlockSize;
                        {
                            byte[] outputBlock = new byte[decryptor.OutputBlockSize];
                            {
                                byte[] inputBlock = new byte[decryptor.InputBlockSize];
                                {
                                    int position = (int)stream.Position;
                                    {
                                        int written;
                                        // Whole blocks are decrypted while more than one block
                                        // remains, and the rest goes to TransformFinalBlock, which
                                        // strips padding. With Length 100, a start of 20 and
                                        // blocks of 8, the loop handles 72 bytes and the final
                                        // call handles the last 8.
                                        while (position + blockSize < stream.Length)
                                        {
                                            stream.Read(inputBlock, 0, blockSize);
                                            written = decryptor.TransformBlock(inputBlock, 0, blockSize, outputBlock, 0);
                                            decryptBuffer.Write(outputBlock, 0, written);
                                            position += blockSize;
                                        }
                                        stream.Read(inputBlock, 0, (int)(stream.Length - position));
                                        {
                                            byte[] finalBlock;
                                            finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));
                                            decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                                            // Rewinding the decrypted buffer makes it the input
                                            // that inflation reads, instead of the raw stream.
                                            source = decryptBuffer;
                                            source.Position = 0;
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
                            DeflateStream deflate;
                            int bufferSize, read;
                            byte[] buffer;
                            if ((flags & 8) != 0)
                            {
                                if (inflateBuffer == null)
                                {
                                    if (inflateBufferCapacity == System.Int32.MinValue)
                                    {
                                        inflateBuffer.Capacity = (int)source.Length * 2;
                                    }
                                    else
                                    {
                                        inflateBuffer.Capacity = inflateBufferCapacity;
                                    }
                                }
                                inflateBuffer.SetLength(0L);
                                inflateBuffer.Position = 0L;
                                // Inflation reads from source, which is the rewound decryptBuffer
                                // when decryption ran, or the raw stream at its current position
                                // otherwise.
                                deflate = new DeflateStream(source, CompressionMode.Decompress);
                                bufferSize = 1000;
                                buffer = new byte[bufferSize];
                                // Reads in 1000-byte chunks; the loop ends at the first read that
                                // returns fewer than bufferSize bytes.
                                do
                                {
                                    read = deflate.Read(buffer, 0, bufferSize);
                                    if (read > 0)
                                    {
                                        inflateBuffer.Write(buffer, 0, read);
                                    }
                                }
                                while (read >= bufferSize);
                                result = inflateBuffer;
                            }
                            if (result != null)
                            {
                                // ToArray copies the buffer contents, so the caller's array is
                                // unaffected when the static buffers are reused by later calls.
                                return result.ToArray();
                            }
                            {
                                // With neither flag set, the bytes after the four header bytes are
                                // returned unchanged.
                                byte[] data;
                                data = new byte[stream.Length - stream.Position];
                                stream.Read(data, 0, data.Length);
                                return data;
                            }
                        }
                    }
                }
            }
        }
    }
}
