/*
 * Unpacks a byte stream that begins with a four-byte header. The fourth byte, bit-inverted, is a
 * flag set: bit 0x0002 selects DES decryption and bit 0x0008 selects DEFLATE decompression.
 * Decrypted output feeds decompression, and each step writes into one of two static MemoryStreams
 * shared by every call. FormatProject serialises access with a lock, and ListDevice retries
 * without the lock if HostProtectionException is raised. With neither flag set, the bytes after
 * the header are returned as they are.
 */
namespace MivaFen.Render.Mono
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Reflection;
    using System.Security.Cryptography;

    internal class TemplateFactory
    {
        #region fields
        /// <summary>
        /// Guards the two shared buffers, which every call rewinds and overwrites.
        /// </summary>
        private static readonly object syncRoot = new object();
        private static readonly int decryptCapacity = Int32.MaxValue;
        private static readonly int inflateCapacity = Int32.MinValue;
        private static readonly MemoryStream decryptBuffer = null;
        private static readonly MemoryStream inflateBuffer = null;
        #endregion

        #region methods
        /// <summary>
        /// Returns the full name up to its first comma. For example, "Foo, Culture=neutral" gives
        /// "Foo".
        /// </summary>
        private static string GetAssemblyName(Assembly assembly)
        {
            string name = assembly.FullName;
            int si = name.IndexOf(',');
            if ((si >= 0))
            {
                name = name.Substring(0, si);
            }

            return name;
        }

        static TemplateFactory()
        {
            // Both buffers start empty and grow as they are written. They live as long as the type
            // and are reused by every call.
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
        }

        /// <summary>
        /// Reads the 16 hex digits after the token key in the full name and returns them as 8
        /// bytes. It returns null when the key is missing, when the token is null, or on any parse
        /// failure.
        /// </summary>
        private static Byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string asmName = assembly.FullName;
                int ind = asmName.IndexOf("PublicKeyToken=");

                if ((ind < 0))
                {
                    ind = asmName.IndexOf("publickeytoken=");
                }

                if ((ind < 0))
                {
                    // no public key token
                    return null;
                }

                // Skips the 15 characters of "PublicKeyToken=" to reach the first hex digit.
                ind = ind + 15;
                if (((asmName[ind] == 'n') || (asmName[ind] == 'N')))
                {
                    // Token = null
                    return null;
                }

                string pt = asmName.Substring(ind, 16);

                unchecked
                {
                    ulong l = UInt64.Parse(pt, System.Globalization.NumberStyles.HexNumber);
                    Byte[] b = BitConverter.GetBytes(l);
                    // Reverses the bytes so that, on little-endian machines, they follow the order
                    // of the hex text.
                    Array.Reverse(b);

                    return b;
                }
            }
            catch
            {
            }

            return null;
        }

        internal static Byte[] FormatProject(Stream stream)
        {
            // The lock stops two threads from interleaving writes into the shared buffers.
            lock (syncRoot)
            {
                Byte[] data = CloneProject(97, stream);

                return data;
            }
        }

        internal static Byte[] ListDevice(long resourceId, Stream stream)
        {
            try
            {
                return FormatProject(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                // Same work without the lock, so concurrent calls on this path share the buffers
                // unguarded.
                return CloneProject(97, stream);
            }
        }

        internal static Byte[] CloneProject(long resourceId, Stream stream)
        {
            Stream source = stream;
            MemoryStream result = null;

            // Discards the first three header bytes.
            for (int i = 1; (i < 4); i++)
            {
                stream.ReadByte();
            }

            // If the stream has ended, ReadByte returns -1, which casts to 0xFFFF and inverts to
            // 0, so neither step runs. A byte of 0xF5 inverts to 0xFF0A, which has both 0x0002 and
            // 0x0008 set.
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            // DES
            if (((flags & 0x0002) != 0))
            {
                // After the header come an 8-byte IV and then an 8-byte key, read in that order.
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                Byte[] iv = new Byte[8];
                stream.Read(iv, 0, 8);
                des.IV = iv;

                Byte[] key = new Byte[8];
                int ret = stream.Read(key, 0, 8);
                bool keyNull = true;

                // Checks whether the stored key is all zero. If it is, the executing assembly's
                // public key token is used instead.
                foreach (Byte b in key)
                {
                    if ((b != 0))
                    {
                        keyNull = false;
                        break;
                    }
                }

                if (keyNull)
                {
                    key = TemplateFactory.GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
                }

                des.Key = key;

                if ((decryptBuffer == null))
                {
                    if ((decryptCapacity == Int32.MaxValue))
                    {
                        decryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = decryptCapacity;
                    }
                }

                // Rewinds the shared buffer so this call writes from its start.
                decryptBuffer.Position = 0;
                var decryptor = des.CreateDecryptor();
                int inblockSize = decryptor.InputBlockSize;
                int outBlockSize = decryptor.OutputBlockSize;
                Byte[] outBlock = new Byte[decryptor.OutputBlockSize];
                Byte[] inBlock = new Byte[decryptor.InputBlockSize];
                // The loop transforms whole blocks while more than one block remains. The rest, up
                // to one block, goes to TransformFinalBlock, which also handles padding. For
                // example, 16 remaining bytes with 8-byte blocks give one loop block and an 8-byte
                // final block.
                int pos = (int)stream.Position;
                int rbc = 0;

                while (((pos + inblockSize) < stream.Length))
                {
                    int rb = stream.Read(inBlock, 0, inblockSize);
                    rbc = decryptor.TransformBlock(inBlock, 0, inblockSize, outBlock, 0);
                    decryptBuffer.Write(outBlock, 0, rbc);
                    pos += inblockSize;
                }

                rbc = stream.Read(inBlock, 0, (int)(stream.Length - pos));
                Byte[] fbytes = decryptor.TransformFinalBlock(inBlock, 0, (int)(stream.Length - pos));
                decryptBuffer.Write(fbytes, 0, fbytes.Length);

                // The decrypted bytes become the input for the DEFLATE step, read from position 0.
                source = decryptBuffer;
                source.Position = 0;

                result = decryptBuffer;
            }

            // DEFLATE
            if (((flags & 0x0008) != 0))
            {
                if ((inflateBuffer == null))
                {
                    if ((inflateCapacity == Int32.MinValue))
                    {
                        inflateBuffer.Capacity = (int)source.Length * 2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = inflateCapacity;
                    }
                }

                inflateBuffer.Position = 0;

                // Without DES, this reads the original stream just after the header. Data is
                // pulled in 1000-byte chunks until Read returns 0.
                DeflateStream cds = new DeflateStream(source, CompressionMode.Decompress);
                int bufSize = 1000;
                Byte[] buf = new Byte[bufSize];

                int rc;
                do
                {
                    rc = cds.Read(buf, 0, bufSize);

                    if ((rc > 0))
                    {
                        inflateBuffer.Write(buf, 0, rc);
                    }
                }
                while ((rc > 0));

                // Replaces the DES result, so when both flags are set the inflated bytes are
                // returned.
                result = inflateBuffer;
            }

            if ((result != null))
            {
                // ToArray copies the buffer's contents into a new array.
                return result.ToArray();
            }
            else
            {
                // With neither flag set, returns everything after the four-byte header.
                Byte[] b = new Byte[stream.Length - stream.Position];
                int rbc = stream.Read(b, 0, b.Length);
                return b;
            }
        }
        #endregion
    }
}
