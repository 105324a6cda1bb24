/*
 * Loads an embedded manifest resource once, unpacks it into a byte array and serves
 * length-prefixed UTF-16 strings from it by byte offset. The StringTable static constructor turns
 * a Base64 literal into the resource name, opens that stream and passes it to
 * ResourceManager.Decode, which runs DecodeStream under a lock because its work buffers are static
 * and shared. DecodeStream reads a small header with a flags byte, then optionally DES-decrypts
 * and optionally Deflate-inflates the payload before returning it. NavigateActivity then reads
 * strings out of the resulting table.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

// ReSharper disable once CheckNamespace

namespace Mivoza.Graphics.Win.Skia
{
    /// <summary>
    /// Internal string table loaded from an embedded resource
    /// </summary>
    internal class StringTable
    {
        /// <summary>
        /// Decoded table, filled once by the static constructor and only read afterwards by
        /// NavigateActivity.
        /// </summary>
        internal static readonly byte[] StandardResource;

        static StringTable()
        {
            if (StringTable.StandardResource == null)
            {
                // Base64 text of the manifest resource name, decoded as UTF-8 before the lookup.
                var resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
                var nameBytes = Convert.FromBase64String(resourceName); // decode it
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length); // convert it

                var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                StringTable.StandardResource = ResourceManager.Decode(97, resourceStream);
            }
        }

        /// <summary>
        /// Reads a big-endian length prefix at offset: top bit clear means one byte (0 to 127), top
        /// bits 10 mean a 14-bit length in two bytes, top bits 11 mean a 30-bit length in four
        /// bytes. The length counts bytes, not characters. For example, bytes 0x81 0x04 give (0x01
        /// &lt;&lt; 8) | 0x04 = 260 bytes, read from offset + 2 as 130 UTF-16 characters.
        /// </summary>
        internal static string NavigateActivity(int offset)
        {
            int length;

            if ((StringTable.StandardResource[offset] & 128) == 0)
            {
                length = StringTable.StandardResource[offset];
                offset++;
            }
            else if ((StringTable.StandardResource[offset] & 64) == 0)
            {
                length = ((StringTable.StandardResource[offset] & ~128) << 8);
                length |= StringTable.StandardResource[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringTable.StandardResource[offset] & ~192) << 24;
                length |= StringTable.StandardResource[offset + 1] << 16;
                length |= StringTable.StandardResource[offset + 2] << 8;
                length |= StringTable.StandardResource[offset + 3];
                offset += 4;
            }

            // A zero-length entry maps to the empty string without decoding.
            if (length < 1)
            {
                return string.Empty;
            }

            var value = Encoding.Unicode.GetString(StringTable.StandardResource, offset, length);

            // Interning makes repeated lookups of equal text return one shared instance.
            return string.Intern(value);
        }
    }

    /// <summary>
    /// Unpacks resource streams through two static MemoryStreams that are reused between calls, so
    /// callers go through DecodeLocked to serialize access.
    /// </summary>
    internal class ResourceManager
    {
        private static readonly object SyncRoot;
        private static readonly int DecryptBufferCapacity;
        private static readonly int InflateBufferCapacity;
        private static readonly MemoryStream DecryptBuffer;
        private static readonly MemoryStream InflateBuffer;

        static ResourceManager()
        {
            ResourceManager.DecryptBuffer = null;
            ResourceManager.InflateBuffer = null;

            ResourceManager.DecryptBufferCapacity = int.MaxValue;
            ResourceManager.InflateBufferCapacity = int.MinValue;

            // Both buffers start empty and grow as they are written; each use rewinds Position to
            // 0 rather than allocating a new stream.
            ResourceManager.DecryptBuffer = new MemoryStream(0);  // decompress buffers
            ResourceManager.InflateBuffer = new MemoryStream(0);

            ResourceManager.SyncRoot = new object();
        }

        /// <summary>
        /// Parses the 16 hex digits after "PublicKeyToken=" in the assembly's full name into 8
        /// bytes. On a little-endian machine, the reverse restores text order, so
        /// "0123456789abcdef" yields 01 23 45 67 89 AB CD EF. It returns null for an unsigned
        /// assembly, for a missing token or when parsing throws.
        /// </summary>
        static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                var fullName = assembly.FullName;
                var index = fullName.IndexOf("PublicKeyToken=");

                if (index < 0)
                {
                    index = fullName.IndexOf("publickeytoken=");
                }

                if (index < 0)
                {
                    return null;
                }

                // 15 is the length of the "PublicKeyToken=" marker, so index now points at the
                // token's first character.
                index += 15;

                // An assembly without a strong name reports "PublicKeyToken=null".
                if (fullName[index] == 'n' || fullName[index] == 'N')
                {
                    return null;
                }

                var tokenText = fullName.Substring(index, 16);

                var tokenValue = long.Parse(tokenText, NumberStyles.HexNumber);
                var tokenBytes = BitConverter.GetBytes(tokenValue);

                Array.Reverse(tokenBytes);

                return tokenBytes;
            }
            catch
            {
            }

            return null;
        }

        internal static byte[] DecodeLocked(Stream stream)
        {
            byte[] result = null;

            lock (ResourceManager.SyncRoot)
            {
                result = ResourceManager.DecodeStream(97, stream);
            }

            return result;
        }

        /// <summary>
        /// If the host forbids the lock with a HostProtectionException, the stream is decoded
        /// without it.
        /// </summary>
        internal static byte[] Decode(long tag, Stream stream)
        {
            try
            {
                return ResourceManager.DecodeLocked(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                return ResourceManager.DecodeStream(97, stream);
            }
        }

        /// <summary>
        /// The header is three ignored bytes followed by a flags byte stored inverted. Flag 2 means
        /// DES-encrypted and flag 8 means Deflate-compressed. A stored 0xF5 inverts to 0xFF0A as a
        /// ushort, which sets both flags. At end of stream, ReadByte's -1 inverts to 0, so no flag
        /// is set.
        /// </summary>
        internal static byte[] DecodeStream(long tag, Stream stream)
        {
            var input = stream;
            MemoryStream output = null;

            //read header
            for (var index = 1; index < 4; index++)
            {
                // The loop runs for index 1, 2 and 3, skipping exactly three bytes.
                stream.ReadByte();
            }

            var flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags; // this is done only to hide ecrypt/compress algorithm

            //decrypt data
            if ((flags & 2) != 0) // is encrypted data
            {
                // The encrypted layout is an 8-byte IV and then an 8-byte key, with ciphertext
                // running to the end of the stream. An all-zero key is replaced by the assembly's
                // public key token.
                var des = new DESCryptoServiceProvider();
                var iv = new byte[8];

                stream.Read(iv, 0, 8);

                des.IV = iv;

                var key = new byte[8];

                stream.Read(key, 0, 8);

                var keyIsEmpty = true;

                foreach (var keyByte in key)
                {
                    if (keyByte != 0)
                    {
                        keyIsEmpty = false;
                        break;
                    }
                }

                if (keyIsEmpty)
                {
                    key = ResourceManager.GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }

                des.Key = key;

                if (ResourceManager.DecryptBuffer == null)
                {
                    if (ResourceManager.DecryptBufferCapacity == int.MaxValue)
                    {
                        ResourceManager.DecryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        ResourceManager.DecryptBuffer.Capacity = ResourceManager.DecryptBufferCapacity;
                    }
                }

                ResourceManager.DecryptBuffer.Position = 0;

                var decryptor = des.CreateDecryptor();

                var inputBlockSize = decryptor.InputBlockSize;

                var outputBlock = new byte[decryptor.OutputBlockSize];
                var inputBlock = new byte[decryptor.InputBlockSize];

                long position = stream.Position;
                int written;

                // Whole blocks are decrypted while more than one block remains. The last block, at
                // most 8 bytes, goes to TransformFinalBlock so padding is handled. For 24
                // ciphertext bytes, this loop decrypts two blocks and leaves 8 for the final call.
                while (position + inputBlockSize < stream.Length)
                {
                    stream.Read(inputBlock, 0, inputBlockSize);

                    written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);

                    ResourceManager.DecryptBuffer.Write(outputBlock, 0, written);

                    position += inputBlockSize;
                }

                stream.Read(inputBlock, 0, (int)(stream.Length - position));
                var finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));

                ResourceManager.DecryptBuffer.Write(finalBlock, 0, finalBlock.Length);

                // The rewound decrypted bytes become the input of the inflate step.
                input = ResourceManager.DecryptBuffer;
                input.Position = 0;

                // Returned as is when the compression flag is clear.
                output = ResourceManager.DecryptBuffer;
            }

            //decompress data
            if ((flags & 8) != 0) // is compressed
            {
                if (ResourceManager.InflateBuffer == null)
                {
                    if (ResourceManager.InflateBufferCapacity == int.MinValue)
                    {
                        ResourceManager.InflateBuffer.Capacity = (int)input.Length * 2;
                    }
                    else
                    {
                        ResourceManager.InflateBuffer.Capacity = ResourceManager.InflateBufferCapacity;
                    }
                }
                ResourceManager.InflateBuffer.Position = 0;

                //deflate
                var inflater = new DeflateStream(input, CompressionMode.Decompress);

                const int bufferSize = 1000;
                var buffer = new byte[bufferSize];
                int read;

                // read compressed data from stream and write to memory
                do
                {
                    read = inflater.Read(buffer, 0, bufferSize);
                    if (read > 0)
                    {
                        ResourceManager.InflateBuffer.Write(buffer, 0, read);
                    }
                } while (read >= bufferSize);

                output = ResourceManager.InflateBuffer;
            }

            //raw data
            if (output != null)
            {
                return output.ToArray();
            }

            var rawData = new byte[stream.Length - stream.Position];
            stream.Read(rawData, 0, rawData.Length);

            return rawData;
        }
    }
}
