/*
 * Loads an embedded manifest resource once, when StringTable is first used, and turns it into a
 * byte array of length-prefixed UTF-16 strings that GetString reads by offset. ResourceDecoder
 * does the unpacking: it skips a small header, reads a flag byte, can DES-decrypt the rest of the
 * stream into a static MemoryStream, can then inflate that result into a second static
 * MemoryStream, and returns a copy. Decoding normally runs under a static lock because both work
 * buffers are shared and reused across calls. Offsets passed to GetString must point at the start
 * of a length prefix.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;

namespace MivaFen.Render.Win
{
    internal class StringTable
    {
        /// <summary>
        /// Decoded resource bytes, filled once by the static constructor; every GetString call
        /// indexes into this array.
        /// </summary>
        internal static readonly byte[] data;

        static StringTable()
        {
            if (StringTable.data == null)
            {
                // The resource name is kept base64 encoded and is turned into a UTF-8 string
                // before the lookup.
                string resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLldpbiQ=";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                StringTable.data = ResourceDecoder.Decode(97, resourceStream);
            }
        }

        public StringTable() { }

        /// <summary>
        /// The top bits of the first byte select the prefix size. Top bit clear means a 1-byte
        /// length from 0 to 127. Top bits 10 mean a 2-byte big-endian length with the top bit
        /// masked off. Top bits 11 mean a 4-byte big-endian length with the top two bits masked
        /// off. The length counts bytes, not characters. Example: bytes 0x81 0x04 give (0x01
        /// &lt;&lt; 8) | 0x04 = 260 bytes, which is 130 UTF-16 characters read from offset + 2.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;

            if ((StringTable.data[offset] & 128) == 0)
            {
                length = StringTable.data[offset];
                offset++;
            }
            else if ((StringTable.data[offset] & 64) == 0)
            {
                length = (StringTable.data[offset] & ~128) << 8;
                length |= StringTable.data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringTable.data[offset] & ~192) << 24;
                length |= StringTable.data[offset + 1] << 16;
                length |= StringTable.data[offset + 2] << 8;
                length |= StringTable.data[offset + 3];
                offset += 4;
            }
            // A zero length returns the shared empty string and reads nothing past the prefix.
            if (length < 1)
            {
                return String.Empty;
            }
            string text = Encoding.Unicode.GetString(StringTable.data, offset, length);
            // Interning makes equal texts, including repeated lookups of one offset, return the
            // same string instance.
            return String.Intern(text);
        }
    }
}

namespace MivaFen.Render.Win
{
    internal class ResourceDecoder
    {
        /// <summary>
        /// Lock object for DecodeSynchronized, needed because both work buffers are static and
        /// shared.
        /// </summary>
        static readonly object syncRoot;
        static readonly int decryptCapacity;
        static readonly int inflateCapacity;
        /// <summary>
        /// Shared output buffer for decryption; each decode rewinds it and writes from the start.
        /// </summary>
        static readonly MemoryStream decryptBuffer;
        /// <summary>
        /// Shared output buffer for inflation, reused the same way as decryptBuffer.
        /// </summary>
        static readonly MemoryStream inflateBuffer;
        static readonly byte reserved;

        static ResourceDecoder()
        {
            ResourceDecoder.decryptBuffer = null;
            ResourceDecoder.inflateBuffer = null;
            ResourceDecoder.decryptCapacity = Int32.MaxValue;
            ResourceDecoder.inflateCapacity = Int32.MinValue;
            ResourceDecoder.decryptBuffer = new MemoryStream(0);
            ResourceDecoder.inflateBuffer = new MemoryStream(0);
            ResourceDecoder.syncRoot = new Object();
        }

        public ResourceDecoder() { }

        private static string GetAssemblyName(Assembly assembly)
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
        /// Finds "PublicKeyToken=" in the assembly's full name, or its lowercase form, skips those
        /// 15 characters and parses the next 16 hex digits as a 64-bit number. A value starting
        /// with n or N yields null. Any failure, such as a short name or bad hex, is swallowed and
        /// also yields null. Reversing the BitConverter bytes on a little-endian machine restores
        /// the order of the hex text. For example, "0123456789abcdef" becomes 01 23 45 67 89 ab cd
        /// ef.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string name = assembly.FullName;
                int position = name.IndexOf("PublicKeyToken=");
                if (position < 0) { position = name.IndexOf("publickeytoken=");  }
                if (position < 0)
                {
                    return null;
                }
                position += 15;
                if (name[position] == 'n' || name[position] == 'N') { return null;  }
                string tokenText = name.Substring(position, 16);
                long token = Int64.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
                byte[] tokenBytes = BitConverter.GetBytes(token);
                System.Array.Reverse(tokenBytes);
                return tokenBytes;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Holds syncRoot for the whole decode, so two callers never write into the shared buffers
        /// at once.
        /// </summary>
        internal static byte[] DecodeSynchronized(Stream stream)
        {
            lock (ResourceDecoder.syncRoot)
            {
                return ResourceDecoder.DecodeStream(97, stream);
            }
        }

        /// <summary>
        /// Tries the locked path first. If the host refuses it with HostProtectionException, it
        /// decodes the same stream without the lock.
        /// </summary>
        internal static byte[] Decode(long seed, Stream stream)
        {
            try { return ResourceDecoder.DecodeSynchronized(stream); }
            catch (System.Security.HostProtectionException)
            {
                return ResourceDecoder.DecodeStream(97, stream);
            }
        }

        /// <summary>
        /// Expected layout: three ignored header bytes, one flag byte stored inverted, then the
        /// payload. Example: a stored 0xF5 inverts to 0x0A, which sets bit 2 (decrypt) and bit 8
        /// (inflate). If neither bit is set, the remaining bytes are returned as they are.
        /// </summary>
        internal static byte[] DecodeStream(long seed, Stream stream)
        {
            Stream source = stream;
            MemoryStream result = null;
            for (int i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }
            // At end of stream ReadByte returns -1. The cast makes that 0xFFFF, which inverts to
            // 0, so neither step runs.
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            if ((flags & 2) != 0)
            {
                // The encrypted payload is an 8-byte IV, then an 8-byte key, then ciphertext up to
                // the end of the stream.
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                stream.Read(iv, 0, 8);
                des.IV = iv;
                byte[] key = new byte[8];
                stream.Read(key, 0, 8);
                bool keyIsEmpty = true;
                foreach (byte keyByte in key)
                {
                    if (keyByte != 0) { keyIsEmpty = false; break; }
                }
                // When all eight key bytes are zero, the key is taken from the executing
                // assembly's public key token instead.
                if (keyIsEmpty)
                {
                    key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }
                des.Key = key;
                if (ResourceDecoder.decryptBuffer == null)
                {
                    if (ResourceDecoder.decryptCapacity == Int32.MaxValue)
                    {
                        ResourceDecoder.decryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        ResourceDecoder.decryptBuffer.Capacity = ResourceDecoder.decryptCapacity;
                    }
                }
                // Rewinds the shared buffer, so this call overwrites from the start.
                ResourceDecoder.decryptBuffer.Position = 0;

                ICryptoTransform decryptor = des.CreateDecryptor();
                int blockSize = decryptor.InputBlockSize;
                byte[] outputBlock = new byte[decryptor.OutputBlockSize];
                byte[] inputBlock = new byte[decryptor.InputBlockSize];
                int position = (int)stream.Position;
                // The strict < leaves 1 to blockSize bytes for TransformFinalBlock, which strips
                // the padding. Example: the payload starts at position 20 and the stream is 44
                // bytes long. Blocks at 20 and 28 go through the loop, which stops at 36 because
                // 44 < 44 fails, and the last 8 bytes go to the final call. TransformBlock may
                // hold back a block, so only the returned count is written.
                for (; position + blockSize < stream.Length; position += blockSize)
                {
                    stream.Read(inputBlock, 0, blockSize);
                    int written = decryptor.TransformBlock(inputBlock, 0, blockSize, outputBlock, 0);
                    ResourceDecoder.decryptBuffer.Write(outputBlock, 0, written);
                }
                stream.Read(inputBlock, 0, (int)(stream.Length - position));
                byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));
                ResourceDecoder.decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                // Points the inflate step at the decrypted bytes and rewinds them, so it reads
                // from the start.
                source = ResourceDecoder.decryptBuffer;
                source.Position = 0;
                result = ResourceDecoder.decryptBuffer;
            }
            // Inflates from source. That is the decrypted buffer when bit 2 was set; otherwise it
            // is the original stream just after the flag byte.
            if ((flags & 8) != 0)
            {
                if (ResourceDecoder.inflateBuffer == null)
                {
                    if (ResourceDecoder.inflateCapacity == Int32.MinValue)
                    {
                        ResourceDecoder.inflateBuffer.Capacity = (int)source.Length * 2;
                    }
                    else
                    {
                        ResourceDecoder.inflateBuffer.Capacity = ResourceDecoder.inflateCapacity;
                    }
                }
                ResourceDecoder.inflateBuffer.Position = 0;
                DeflateStream inflater = new DeflateStream(source, CompressionMode.Decompress);
                const int chunkSize = 1000;
                byte[] chunk = new byte[chunkSize];
                int bytesRead;
                // Reads in 1000-byte chunks and stops after the first read that returns less than
                // a full chunk.
                do
                {
                    bytesRead = inflater.Read(chunk, 0, chunkSize);
                    if (bytesRead > 0)
                    {
                        ResourceDecoder.inflateBuffer.Write(chunk, 0, bytesRead);
                    }
                } while (bytesRead >= chunkSize);
                result = ResourceDecoder.inflateBuffer;
            }
            if (result != null)
            {
                // ToArray copies the contents, so the returned array stays unchanged when later
                // calls reuse the shared buffer.
                return result.ToArray();
            }
            else
            {
                // With no flag set, the payload is returned unchanged as the rest of the stream.
                byte[] remaining = new byte[stream.Length - stream.Position];
                stream.Read(remaining, 0, remaining.Length);
                return remaining;
            }
        }
    }
}
