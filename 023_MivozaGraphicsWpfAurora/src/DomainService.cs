using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Reads an embedded resource stream with a 4-byte header, an optional DES layer and an
    /// optional deflate layer. It returns the payload as a byte array.
    /// </summary>
    internal class DomainService
    {
        private const long DefaultStreamFlags = 0x61;
        private const int EncryptedFlag = 0x02;
        private const int CompressedFlag = 0x08;

        private static readonly object syncRoot = null;
        private static readonly int decryptBufferCapacity = Int32.MaxValue;
        private static readonly int inflateBufferCapacity = Int32.MinValue;
        
        private static readonly MemoryStream decryptBuffer = null;
        private static readonly MemoryStream inflateBuffer = null;

        /// <summary>
        /// The shared buffers are reused across calls and reset on each one. Callers must therefore
        /// go through SearchGroup, which serialises access with syncRoot.
        /// </summary>
        static DomainService()
        {
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);

            syncRoot = new object();
        }
    
        private static string GetShortName(System.Reflection.Assembly assembly)
        {
            string assemblyName = assembly.FullName;
            int index = assemblyName.IndexOf(',');
            if (index >= 0)
            {
                assemblyName = assemblyName.Substring(0, index);
            }
            return assemblyName;
        }

        private static byte[] GetPublicKeyToken(System.Reflection.Assembly assembly)
        {
            try
            {
                string assemblyData = assembly.FullName;
                int position = assemblyData.IndexOf("PublicKeyToken=");

                if (position < 0)
                {
                    position = assemblyData.IndexOf("publickeytoken=");
                }

                if (position < 0)
                {
                    return null;
                }

                // 15 is the length of "PublicKeyToken=", so position now points at the token
                // value. A value starting with 'n' means "null", and the assembly is unsigned.
                position += 15;

                if (assemblyData[position] == 'n' || assemblyData[position] == 'N')
                {
                    return null;
                }

                string tokenText = assemblyData.Substring(position, 16);
                long tokenValue = Int64.Parse(tokenText, NumberStyles.HexNumber);

                // BitConverter returns little-endian bytes, so they are reversed to match the
                // order in which the hex text was written.
                byte[] value = System.BitConverter.GetBytes(tokenValue);
                Array.Reverse(value);

                return value;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Serialises access because SplitAddin writes into the static decryptBuffer and
        /// inflateBuffer.
        /// </summary>
        internal static byte[] SearchGroup(Stream input)
        {
            byte[] ba;
            lock (syncRoot)
            {
                ba = SplitAddin(DefaultStreamFlags, input);
            }
            return ba;
        }

        internal static byte[] HideCommand(long flags, Stream input)
        {
            try
            {
                return SearchGroup(input);
            }
            catch (HostProtectionException)
            {
                return SplitAddin(DefaultStreamFlags, input);
            }
        }

        internal static byte[] SplitAddin(long flags, Stream input)
        {
            Stream stream = input;
            MemoryStream decryptedStream = null;

            // Skips the first three header bytes. Only the fourth byte carries flags.
            for (int i = 1; i < 4; i++)
            {
                Int64 streamFilterValue = input.ReadByte();
            }

            UInt16 streamInfo = (UInt16)input.ReadByte();
            // The flag byte is stored inverted. Bits are tested only after complementing it.
            streamInfo = (UInt16)~streamInfo;

            if ((streamInfo & EncryptedFlag) != 0)
            {
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                // Layout after the header: an 8-byte IV, then an 8-byte key, then the ciphertext
                // up to the end of the stream.
                input.Read(iv, 0, 8);
                provider.IV = iv;
                byte[] key = new byte[8];
                input.Read(key, 0, 8);
                bool isKeyEmpty = true;
                foreach (byte value in key)
                {
                    if (value != 0)
                    {
                        isKeyEmpty = false;
                        break;
                    }
                }
                // An all-zero key in the stream means the executing assembly's public key token is
                // used as the key. If that assembly is unsigned the key becomes null, and
                // assigning Key throws.
                if (isKeyEmpty)
                {
                    key = GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
                }

                provider.Key = key;

                if (decryptBuffer == null)
                {
                    if (decryptBufferCapacity == Int32.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)input.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = decryptBufferCapacity;
                    }
                }

                decryptBuffer.Position = 0;
                decryptBuffer.SetLength(0);
                ICryptoTransform decryptor = provider.CreateDecryptor();
                int TransformBlockInputBlockSize = decryptor.InputBlockSize;
                int TransformBlockOutputBlockSize = decryptor.OutputBlockSize;
                byte[] outbuf = new byte[decryptor.OutputBlockSize];
                byte[] inbuf = new byte[decryptor.InputBlockSize];
                // Full blocks are transformed while more than one block remains. The last
                // remaining bytes always go to TransformFinalBlock so padding is removed.
                int offset = (int)input.Position;
                while (offset + TransformBlockInputBlockSize < input.Length)
                {
                    int read = input.Read(inbuf, 0, TransformBlockInputBlockSize);
                    Int32 TransformBlockBytesCount = decryptor.TransformBlock(inbuf, 0, TransformBlockInputBlockSize, outbuf, 0);
                    decryptBuffer.Write(outbuf, 0, TransformBlockBytesCount);
                    offset += TransformBlockInputBlockSize;
                }

                input.Read(inbuf, 0, (int)(input.Length - offset));
                byte[] TransformFinalBlockBytes = decryptor.TransformFinalBlock(inbuf, 0, (int)(input.Length - offset));
                decryptBuffer.Write(TransformFinalBlockBytes, 0, TransformFinalBlockBytes.Length);
                // When both flags are set, inflation reads from the decrypted data, so decryption
                // must run first.
                stream = decryptBuffer;
                stream.Position = 0;
                decryptedStream = decryptBuffer;
            }

            if ((streamInfo & CompressedFlag) != 0)
            {
                if (inflateBuffer == null)
                {
                    if (inflateBufferCapacity == Int32.MinValue)
                    {
                        inflateBuffer.Capacity = (int)stream.Length * 2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = inflateBufferCapacity;
                    }
                }

                inflateBuffer.Position = 0;
                inflateBuffer.SetLength(0);
                DeflateStream inflater = new DeflateStream(stream, CompressionMode.Decompress);
                int size = 1000;
                byte[] buffer = new byte[size];
                int read;
                // The loop stops on the first short read, so output ends as soon as the inflater
                // returns fewer than 1000 bytes in one call.
                do
                {
                    read = inflater.Read(buffer, 0, size);
                    if (read > 0)
                    {
                        inflateBuffer.Write(buffer, 0, read);
                    }
                } while (read >= size);

                decryptedStream = inflateBuffer;
            }

            if (decryptedStream != null)
            {
                return decryptedStream.ToArray();
            }

            // Neither flag set: the rest of the stream after the header is returned as it is.
            byte[] data = new byte[input.Length - input.Position];
            int len = input.Read(data, 0, data.Length);
            return data;
        }
    }
}
