/*
 * Turns an embedded resource stream into plain bytes, optionally decrypting it with DES and then
 * inflating it, as set by a flag byte in its header. The header is three skipped bytes, then a
 * flag byte whose bitwise complement is tested: bit 2 means an 8-byte IV and an 8-byte key follow
 * and the rest is ciphertext, and bit 8 means the result, or the raw rest of the stream, is
 * deflate data. ReadResourceCore writes into two static buffers shared by all calls, so callers go
 * through ReadResource, which holds syncRoot around it.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Win.Skia
{
    internal class PaneSettings
    {
        private static object syncRoot = new object();
        /// <summary>
        /// Both buffers are rewound to position 0 before each use rather than recreated, so one
        /// call's output is read back with ToArray before the lock is released.
        /// </summary>
        private static MemoryStream msReadingDecrypted = null;
        private static MemoryStream msDeflated = null;

        static PaneSettings()
        {
            PaneSettings.msReadingDecrypted = new MemoryStream(0);
            PaneSettings.msDeflated = new MemoryStream(0);
        }

        /// <summary>
        /// Derives an 8-byte key from the public key token in the assembly's full name; returns
        /// null when there is no token, when the token text is "null", or when parsing throws.
        /// </summary>
        private static byte[] GetKey(Assembly assembly)
        {
            try
            {
                string fullName = assembly.FullName;
                int index = fullName.IndexOf("PublicKeyToken=");
                if (index < 0)
                    index = fullName.IndexOf("publickeytoken=");
                if (index < 0)
                    return (byte[]) null;
                // 15 is the length of "PublicKeyToken=", so startIndex points at the first hex
                // digit.
                int startIndex = index + 15;
                if (fullName[startIndex] == 'n' || fullName[startIndex] == 'N')
                    return  (byte[]) null;
                string s = fullName.Substring(startIndex, 16);
                // BitConverter yields little-endian bytes on common hosts; reversing restores the
                // text order, so "0123456789abcdef" becomes 01 23 45 67 89 AB CD EF.
                byte[] bytes = BitConverter.GetBytes(long.Parse(s, NumberStyles.HexNumber));
                Array.Reverse((Array)bytes);
                return bytes;
            }
            catch { }
            return  (byte[]) null;
        }

        internal static byte[] ReadResource(Stream sourceStream)
        {
            lock (syncRoot)
                return  PaneSettings.ReadResourceCore(97L, sourceStream) ;
        }

        /// <summary>
        /// The offset argument is not used; on HostProtectionException the core is called directly,
        /// without taking the lock.
        /// </summary>
        internal static byte[] ReadResource(long offset, Stream sourceStream)
        {
            try
            {
                return PaneSettings.ReadResource(sourceStream);
            }
            catch(System.Security.HostProtectionException)
            {
                return PaneSettings.ReadResourceCore(97L, sourceStream);
            }
        }

        internal static byte[] ReadResourceCore(long offset, Stream sourceStream)
        {
            Stream stream = sourceStream;
            MemoryStream memoryStream = null;
            for (int index = 1; index < 4; ++index)
                sourceStream.ReadByte();
            // The flag is stored inverted: a stored 0xF5 complements to 0xFF0A, which has both bit
            // 2 (decrypt) and bit 8 (inflate) set.
            ushort num1 = (ushort)sourceStream.ReadByte();
            ushort num2 = (ushort)~num1;
            if ((num2 & 2) != (ushort)0)
            {
                DESCryptoServiceProvider cryptoServiceProvider = new DESCryptoServiceProvider();
                byte[] buffer1 = new byte[8];
                sourceStream.Read(buffer1, 0, 8);
                cryptoServiceProvider.IV = buffer1;
                byte[] buffer2 = new byte[8];
                sourceStream.Read(buffer2, 0, 8);
                bool flag = true;
                foreach (byte num3 in buffer2)
                {
                    if ((int)num3 != 0)
                    {
                        flag = false;
                        break;
                    }
                }
                // A key whose bytes are all zero means the key is taken from the assembly's public
                // key token instead of the stream.
                if (flag)
                    buffer2 = PaneSettings.GetKey(Assembly.GetExecutingAssembly());
                cryptoServiceProvider.Key = buffer2;
                PaneSettings.msReadingDecrypted.Position = 0L;
                ICryptoTransform decryptor = cryptoServiceProvider.CreateDecryptor();
                int inputBlockSize = decryptor.InputBlockSize;
                byte[] outputBuffer = new byte[decryptor.OutputBlockSize];
                byte[] inputBuffer = new byte[decryptor.InputBlockSize];
                int index = (int)sourceStream.Position;
                // Whole blocks are transformed only while more than one block remains, so the last
                // block, with its padding, always goes through TransformFinalBlock, which strips
                // that padding.
                for (; (long)(index + inputBlockSize) < sourceStream.Length; index += inputBlockSize)
                {
                    sourceStream.Read(inputBuffer, 0, inputBlockSize);
                    int length = decryptor.TransformBlock(inputBuffer, 0, inputBlockSize, outputBuffer, 0);
                    PaneSettings.msReadingDecrypted.Write(outputBuffer, 0, length);
                }
                sourceStream.Read(inputBuffer, 0, (int)(sourceStream.Length - (long)index));
                byte[] outputBuffer1 = decryptor.TransformFinalBlock(inputBuffer, 0, (int)(sourceStream.Length - (long)index));
                PaneSettings.msReadingDecrypted.Write(outputBuffer1, 0, outputBuffer1.Length);
                stream = (Stream)PaneSettings.msReadingDecrypted;
                stream.Position = 0L;
                memoryStream = PaneSettings.msReadingDecrypted;
            }
            if ((num2 & 8) != (ushort)0)
            {
                PaneSettings.msDeflated.Position = 0L;
                DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress);
                int count = 1000;
                byte[] buffer = new byte[count];
                int num3;
                // Reading stops at the first read shorter than the 1000-byte buffer.
                do
                {
                    num3 = deflateStream.Read(buffer, 0, count);
                    if (num3 > 0)
                        PaneSettings.msDeflated.Write(buffer, 0, num3);
                }
                while (num3 >= count);
                memoryStream = PaneSettings.msDeflated;
            }
            if (memoryStream is object)
                return memoryStream.ToArray();
            // With neither flag set, the bytes after the header are returned as they are.
            byte[] remaining = new byte[sourceStream.Length - sourceStream.Position];
            sourceStream.Read(remaining, 0, remaining.Length);
            return remaining;
        }
    }
}
