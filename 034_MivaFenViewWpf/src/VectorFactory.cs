/*
 * Unpacks a byte payload read from a stream. After a short header, a flag byte selects DES
 * decryption, deflate decompression, both in that order, or neither, and the bytes are returned as
 * a new array. Two static MemoryStreams hold the intermediate results and are reused between
 * calls, so SaveDomain does the work under a lock. ExtractControl falls back to the unlocked path
 * when locking raises HostProtectionException. The DES key is read from the stream or taken from
 * the executing assembly's public key token.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.IO;
using System.Reflection;
using System.IO.Compression;

namespace MivaFen.View.Wpf
{
    internal class VectorFactory
    {
        private static readonly object syncRoot;
        private static readonly int decryptCapacity = int.MaxValue;
        private static readonly int inflateCapacity = int.MinValue;
        private static readonly MemoryStream decryptBuffer = null;
        private static readonly MemoryStream inflateBuffer = null;

        /// <summary>
        /// Both buffers are created here with zero capacity and grow as data is written to them.
        /// </summary>
        static VectorFactory()
        {
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
            syncRoot = new Object();
        }

        /// <summary>
        /// Returns the text of FullName before the first comma, or the whole name when it has no
        /// comma.
        /// </summary>
        private static string IncreaseIcon(Assembly assembly)
        {
            string name = assembly.FullName;
            int index = name.IndexOf(',');
            if (index >= 0)
            {
                name = name.Substring(0, index);
            }
            return name;
        }

        /// <summary>
        /// Parses the public key token in the assembly's full name into eight bytes. A token text
        /// starting with n gives null, and so does any failure to find or parse sixteen hex digits.
        /// </summary>
        private static byte[] TestSelection(Assembly assembly)
        {
            try
            {
                string fullName = assembly.FullName;
                int index = fullName.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    index = fullName.IndexOf("publickeytoken=");
                }
                if (index < 0)
                {
                    return null;
                }

                // Skips the fifteen characters of the matched prefix.
                index += 15;
                if (fullName[index] == 'n' || fullName[index] == 'N')
                {
                    return null;
                }

                string tokenText = fullName.Substring(index, 16);
                long token = long.Parse(tokenText, NumberStyles.HexNumber);
                byte[] tokenBytes = BitConverter.GetBytes(token);
                // BitConverter yields the machine's byte order. Reversing puts the bytes in the
                // order of the hex text on a little-endian machine, so text 0102030405060708
                // becomes bytes 01 through 08.
                Array.Reverse(tokenBytes);
                return tokenBytes;
            }
            catch { }
            return null;
        }

        internal static byte[] SaveDomain(Stream stream)
        {
            // The lock serialises use of the shared static buffers.
            lock (VectorFactory.syncRoot)
            {
                return AttachSolution((97), stream);
            }
        }

        internal static byte[] ExtractControl(long key, Stream stream)
        {
            try
            {
                return SaveDomain(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                return AttachSolution((97), stream);
            }
        }

        internal static byte[] AttachSolution(long key, Stream stream)
        {
            Stream source = stream;
            MemoryStream result = null;
            // Skips three header bytes; the fourth byte, inverted, holds the flags.
            for (int i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }
            ushort flags = (ushort)stream.ReadByte();
            // Only two bits of the inverted byte are tested: value 2 asks for decryption and value
            // 8 for decompression.
            flags = (ushort)~flags;
            if ((flags & 2) != 0)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                stream.Read(iv, 0, 8);
                des.IV = iv;
                byte[] desKey = new byte[8];
                stream.Read(desKey, 0, 8);
                // If all eight key bytes read are zero, the key comes from the executing
                // assembly's public key token instead.
                bool emptyKey = true;
                foreach (byte value in desKey)
                {
                    if (value != 0)
                    {
                        emptyKey = false;
                        break;
                    }
                }
                if (emptyKey)
                {
                    desKey = TestSelection(Assembly.GetExecutingAssembly());
                }
                des.Key = desKey;
                if (VectorFactory.decryptBuffer == null)
                {
                    if (VectorFactory.decryptCapacity == int.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = VectorFactory.decryptCapacity;
                    }
                }
                // Resetting length and position lets the shared buffer be reused without leftover
                // data from an earlier call.
                decryptBuffer.SetLength(0);
                decryptBuffer.Position = 0;

                ICryptoTransform decryptor = des.CreateDecryptor();
                int inputBlockSize = decryptor.InputBlockSize;
                byte[] output = new byte[decryptor.OutputBlockSize];
                byte[] input = new byte[decryptor.InputBlockSize];
                int position = (int)stream.Position;
                // Whole blocks go through TransformBlock while more than one block remains, so the
                // last block is always left for TransformFinalBlock, which strips the padding.
                // With 8-byte blocks and 40 bytes left, four blocks are transformed here and the
                // final eight bytes below.
                while (position + inputBlockSize < stream.Length)
                {
                    stream.Read(input, 0, inputBlockSize);
                    int written = decryptor.TransformBlock(input, 0, inputBlockSize,
                    output, 0);
                    decryptBuffer.Write(output, 0, written);
                    position += inputBlockSize;
                }
                stream.Read(input, 0, (int)(stream.Length - position));
                byte[] finalBlock = decryptor.TransformFinalBlock(input, 0,
                (int)(stream.Length - position));
                decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                // Decompression, when requested, then reads the decrypted bytes from their start.
                source = decryptBuffer;
                source.Position = 0;
                result = decryptBuffer;
            }            
            if ((flags & 8) != 0)
            {
                if (VectorFactory.inflateBuffer == null)
                {
                    if (VectorFactory.inflateCapacity == int.MinValue)
                    {
                        VectorFactory.inflateBuffer.Capacity = (int)source.Length * 2;
                    }
                    else
                    {
                        VectorFactory.inflateBuffer.Capacity = VectorFactory.inflateCapacity;
                    }
                }
                VectorFactory.inflateBuffer.SetLength(0);
                VectorFactory.inflateBuffer.Position = 0;
                // Decompresses the source from its current position: either the decrypted buffer
                // or the original stream just after the header.
                DeflateStream inflater = new DeflateStream(source, CompressionMode.Decompress);
                int bufferSize = 1000;
                byte[] buffer = new byte[bufferSize];
                int read;
                do
                {
                    read = inflater.Read(buffer, 0, bufferSize);
                    if (read > 0)
                    {
                        VectorFactory.inflateBuffer.Write(buffer, 0, read);
                    }
                } while (read >= bufferSize);
                result = VectorFactory.inflateBuffer;
            }
            // ToArray copies the shared buffer's contents, so the result stays valid after the
            // next call reuses the buffer. With neither flag set, the rest of the stream is
            // returned unchanged.
            if (result != null)
            {
                return result.ToArray();
            }
            else
            {
                byte[] data = new byte[stream.Length - stream.Position];
                stream.Read(data, 0, data.Length);
                return data;
            }
        }
    }
}
