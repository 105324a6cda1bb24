/*
 * Turns a stream into a byte array. It skips a three-byte header and reads a flag byte, then may
 * DES-decrypt the rest, may Deflate-inflate it, or else returns the remaining bytes unchanged.
 * QuotePage is the entry point: it tries the locked JoinPage and, if HostProtectionException is
 * thrown, runs TestStream without the lock. Decrypted and inflated data pass through two static
 * MemoryStreams shared by every call, which JoinPage serializes on syncRoot.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security;
using System.Globalization;
using System.Reflection;
using System.IO.Compression;

namespace MivaFen.View.Win
{
    internal class ToolboxSettings
    {
        private static readonly object syncRoot;
        private static readonly int decryptCapacity;
        private static readonly int inflateCapacity;
        private static readonly MemoryStream decryptBuffer;
        private static readonly MemoryStream inflateBuffer;
        static ToolboxSettings()
        {
            ToolboxSettings.decryptBuffer = null;
            ToolboxSettings.inflateBuffer = null;
            decryptCapacity = int.MaxValue;
            inflateCapacity = int.MinValue;
            ToolboxSettings.decryptBuffer = new MemoryStream(0);
            ToolboxSettings.inflateBuffer = new MemoryStream(0);
            syncRoot = new object();
        }
        /// <summary>
        /// Parses the 16 hex digits after the PublicKeyToken= marker into 8 bytes. On a
        /// little-endian machine the bytes follow the written order, so 0123456789abcdef becomes 01
        /// 23 … EF. Returns null when there is no token, when the token reads null, or when parsing
        /// throws.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string fullName = assembly.FullName;
                int index = fullName.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    index = fullName.IndexOf("publickeytoken=");
                    if (index < 0)
                    {
                        return null;
                    }
                }
                // 15 is the length of the PublicKeyToken= marker, so index now points at the first
                // hex digit.
                index += 15;
                if (fullName[index] == 'n' || fullName[index] == 'N')
                {
                    return null;
                }
                string token = fullName.Substring(index, 16);
                long tokenValue = long.Parse(token, NumberStyles.HexNumber);
                byte[] tokenBytes = BitConverter.GetBytes(tokenValue);
                Array.Reverse(tokenBytes);
                return tokenBytes;
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Holds syncRoot for the whole of TestStream, so two callers never write into the shared
        /// buffers at the same time.
        /// </summary>
        internal static byte[] JoinPage(Stream stream)
        {
            byte[] result;
            object lockObject;
            System.Threading.Monitor.Enter(lockObject = ToolboxSettings.syncRoot);
            try
            {
                result = TestStream(0x61, stream);
            }
            finally
            {
                System.Threading.Monitor.Exit(lockObject);
            }
            return result;
        }
        /// <summary>
        /// Falls back to the unlocked path only when taking the lock raises
        /// HostProtectionException. Any other exception propagates.
        /// </summary>
        internal static byte[] QuotePage(long tag, Stream stream)
        {
            try
            {
                return JoinPage(stream);
            }
            catch (HostProtectionException)
            {
            }
            return TestStream(0x61, stream);
        }
        /// <summary>
        /// The flag byte is complemented before it is tested. Bit 2 selects decryption and bit 8
        /// selects inflation. For example, a stored 0xF5 becomes 0xFF0A, which sets both bits.
        /// </summary>
        internal static byte[] TestStream(long tag, Stream stream)
        {
            Stream source = stream;
            MemoryStream result = null;
            int index;
            for (index = 1; index < 4; index++)
            {
                stream.ReadByte();
            }
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            if ((flags & 2) != 0)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                // Eight IV bytes are read, then eight key bytes. When all eight key bytes are
                // zero, the key comes from the assembly's public key token instead.
                stream.Read(iv, 0, 8);
                des.IV = iv;
                byte[] key = new byte[8];
                stream.Read(key, 0, 8);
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
                    key = ToolboxSettings.GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }
                des.Key = key;
                if (ToolboxSettings.decryptBuffer == null)
                {
                    if (ToolboxSettings.decryptCapacity == int.MaxValue)
                    {
                        ToolboxSettings.decryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        ToolboxSettings.decryptBuffer.Capacity = ToolboxSettings.decryptCapacity;
                    }
                }
                ToolboxSettings.decryptBuffer.Position = 0L;
                ICryptoTransform decryptor = des.CreateDecryptor();
                int blockSize = decryptor.InputBlockSize;
                byte[] outputBlock = new byte[decryptor.OutputBlockSize];
                byte[] inputBlock = new byte[decryptor.InputBlockSize];
                int position = (int)stream.Position;
                int written;
                // Whole blocks are decrypted while more than one block remains. That leaves the
                // last 1–8 bytes for TransformFinalBlock, which also strips the padding. With 20
                // bytes left, two blocks go through the loop and the final call gets 4 bytes.
                while (position + blockSize < stream.Length)
                {
                    stream.Read(inputBlock, 0, blockSize);
                    written = decryptor.TransformBlock(inputBlock, 0, blockSize, outputBlock, 0);
                    ToolboxSettings.decryptBuffer.Write(outputBlock, 0, written);
                    position += blockSize;
                }
                stream.Read(inputBlock, 0, (int)(stream.Length - position));
                byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));
                ToolboxSettings.decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                // Inflation now reads the decrypted bytes from the start of the buffer instead of
                // the original stream.
                source = ToolboxSettings.decryptBuffer;
                source.Position = 0L;
                result = ToolboxSettings.decryptBuffer;
            }
            if ((flags & 8) != 0)
            {
                if (ToolboxSettings.inflateBuffer == null)
                {
                    if (ToolboxSettings.inflateCapacity == int.MinValue)
                    {
                        ToolboxSettings.inflateBuffer.Capacity = ((int)source.Length) * 2;
                    }
                    else
                    {
                        ToolboxSettings.inflateBuffer.Capacity = ToolboxSettings.inflateCapacity;
                    }
                }
                ToolboxSettings.inflateBuffer.Position = 0L;
                // Reads in 1000-byte chunks and stops at the first read that returns fewer than
                // 1000 bytes.
                DeflateStream inflater = new DeflateStream(source, CompressionMode.Decompress);
                int bufferSize = 0x3e8;
                byte[] buffer = new byte[bufferSize];
                int read;
                do
                {
                    read = inflater.Read(buffer, 0, bufferSize);
                    if (read > 0)
                    {
                        ToolboxSettings.inflateBuffer.Write(buffer, 0, read);
                    }
                }
                while (read >= bufferSize);
                result = ToolboxSettings.inflateBuffer;
            }
            // Inflated output takes priority over decrypted output. With neither flag set, the
            // bytes left in the stream after the header and flag are returned raw.
            if (result != null)
            {
                return result.ToArray();
            }
            byte[] remaining = new byte[stream.Length - stream.Position];
            stream.Read(remaining, 0, remaining.Length);
            return remaining;
        }
    }
}
