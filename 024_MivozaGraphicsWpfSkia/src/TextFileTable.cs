using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Security;
using System.Security.Permissions;
using System.Globalization;
using System.Threading;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Turns the resource stream into plain bytes. Three bytes are skipped, then a complemented
    /// flag byte selects DES decryption, deflate, both or neither.
    /// </summary>
    internal class TextFileTable
    {

        private static readonly int decryptCapacity;

        private static readonly int inflateCapacity;

        /// <summary>
        /// Every call rewrites these shared buffers, so SearchGroup serializes access through
        /// syncLock.
        /// </summary>
        private static readonly MemoryStream decryptBuffer;

        private static readonly MemoryStream inflateBuffer;

        private static readonly object syncLock;

        private static readonly byte reserved;

        static TextFileTable()
        {
            TextFileTable.decryptBuffer = null;
            TextFileTable.inflateBuffer = null;
            TextFileTable.decryptCapacity = int.MaxValue;
            TextFileTable.inflateCapacity = int.MinValue;
            TextFileTable.decryptBuffer = new MemoryStream(0);
            TextFileTable.inflateBuffer = new MemoryStream(0);
            TextFileTable.syncLock = new object();
        }

        private static string GetSimpleName(Assembly assembly)
        {
            string text = assembly.FullName;
            int commaIndex = text.IndexOf(',');
            if (commaIndex >= 0)
            {
                text = text.Substring(0, commaIndex);
            }
            return text;
        }

        /// <summary>
        /// Returns the eight token bytes in the order they appear in the full name, so
        /// "0123456789abcdef" gives 01 23 ... EF. Returns null if there is no token, if the token
        /// is "null", or if parsing fails.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string text = assembly.FullName;
                int tokenIndex = text.IndexOf("PublicKeyToken=");
                if (tokenIndex < 0)
                {
                    tokenIndex = text.IndexOf("publickeytoken=");
                }
                if (tokenIndex < 0)
                {
                    return null;
                }
                else
                {
                    tokenIndex += 15;
                    if (text[tokenIndex] != 'n' && text[tokenIndex] != 'N')
                    {
                        string tokenText = text.Substring(tokenIndex, 16);
                        long tokenValue = long.Parse(tokenText, NumberStyles.HexNumber);
                        byte[] bytes = BitConverter.GetBytes(tokenValue);
                        // BitConverter yields little-endian bytes on the usual platforms, and
                        // reversing them restores the text order.
                        Array.Reverse(bytes);
                        return bytes;
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        internal static byte[] SearchGroup(Stream input)
        {
            object obj;
            Monitor.Enter(obj = TextFileTable.syncLock);
            byte[] result;
            try
            {
                result = TextFileTable.SplitAddin(97L, input);
            }
            finally
            {
                Monitor.Exit(obj);
            }
            return result;
        }

        /// <summary>
        /// If taking the lock raises HostProtectionException, the table is decoded without the
        /// lock.
        /// </summary>
        internal static byte[] HideCommand(long seed, Stream input)
        {
            try
            {
                return TextFileTable.SearchGroup(input);
            }
            catch (HostProtectionException)
            {
            }
            return TextFileTable.SplitAddin(97L, input);
        }

        internal static byte[] SplitAddin(long seed, Stream input)
        {

            Stream source = input;
            MemoryStream result = null;
            int skipped;
            for (skipped = 1; skipped < 4; skipped++)
            {
                input.ReadByte();
            }
            // A stored byte of 0xF5 complements to 0x0A, which sets bit 2 (encrypted) and bit 8
            // (compressed). At end of stream, ReadByte's -1 complements to zero, so neither step
            // runs.
            ushort flags = (ushort)input.ReadByte();
            flags = (ushort)(~(int)flags);
            if ((flags & 2) != 0)
            {
                DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
                // The IV and then the key follow the flag byte, eight bytes each.
                byte[] iv = new byte[8];
                int ivRead = input.Read(iv, 0, 8);
                dESCryptoServiceProvider.IV = iv;
                byte[] key = new byte[8];
                int keyRead = input.Read(key, 0, 8);
                bool keyIsEmpty = true;
                foreach (byte keyByte in key)
                {
                    if (keyByte != 0)
                    {
                        keyIsEmpty = false;
                        break;
                    }
                }
                // An all-zero key in the header means the assembly's public key token is used as
                // the DES key.
                if (keyIsEmpty)
                {
                    key = TextFileTable.GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }
                dESCryptoServiceProvider.Key = key;
                if (TextFileTable.decryptBuffer == null)
                {
                    if (TextFileTable.decryptCapacity == 2147483647)
                    {
                        TextFileTable.decryptBuffer.Capacity = (int)input.Length;
                    }
                    else
                    {
                        TextFileTable.decryptBuffer.Capacity = TextFileTable.decryptCapacity;
                    }
                }
                TextFileTable.decryptBuffer.Position = 0L;
                ICryptoTransform cryptoTransform = dESCryptoServiceProvider.CreateDecryptor();
                int inputBlockSize = cryptoTransform.InputBlockSize;
                int outputBlockSize = cryptoTransform.OutputBlockSize;
                byte[] outputBlock = new byte[cryptoTransform.OutputBlockSize];
                byte[] inputBlock = new byte[cryptoTransform.InputBlockSize];
                int position = (int)input.Position;
                // The strict comparison always leaves the last block, even a full one, for
                // TransformFinalBlock, which removes the padding. Example: with 24 bytes left and
                // 8-byte blocks, two blocks go through TransformBlock and the last 8 bytes go
                // through the final call.
                while ((long)(position + inputBlockSize) < input.Length)
                {
                    int blockRead = input.Read(inputBlock, 0, inputBlockSize);
                    int written = cryptoTransform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                    TextFileTable.decryptBuffer.Write(outputBlock, 0, written);
                    position += inputBlockSize;
                }
                int lastRead = input.Read(inputBlock, 0, (int)(input.Length - (long)position));
                byte[] finalBlock = cryptoTransform.TransformFinalBlock(inputBlock, 0, (int)(input.Length - (long)position));
                TextFileTable.decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                // When both flags are set, deflate reads the decrypted bytes. Otherwise it reads
                // the input itself.
                source = TextFileTable.decryptBuffer;
                source.Position = 0L;
                result = TextFileTable.decryptBuffer;
            }
            if ((flags & 8) != 0)
            {
                if (TextFileTable.inflateBuffer == null)
                {
                    if (TextFileTable.inflateCapacity == -2147483648)
                    {
                        TextFileTable.inflateBuffer.Capacity = (int)source.Length * 2;
                    }
                    else
                    {
                        TextFileTable.inflateBuffer.Capacity = TextFileTable.inflateCapacity;
                    }
                }
                TextFileTable.inflateBuffer.Position = 0L;
                DeflateStream deflateStream = new DeflateStream(source, CompressionMode.Decompress);
                int chunkSize = 1000;
                byte[] chunk = new byte[chunkSize];
                int chunkRead;
                // The loop stops at the first read that returns fewer than chunkSize bytes.
                do
                {
                    chunkRead = deflateStream.Read(chunk, 0, chunkSize);
                    if (chunkRead > 0)
                    {
                        TextFileTable.inflateBuffer.Write(chunk, 0, chunkRead);
                    }
                }
                while (chunkRead >= chunkSize);

                result = TextFileTable.inflateBuffer;
            }
            if (result != null)
            {
                return result.ToArray();
            }
            // With neither flag set, the bytes after the four header bytes are returned unchanged.
            byte[] remaining = new byte[input.Length - input.Position];

            int remainingRead = input.Read(remaining, 0, remaining.Length);
            return remaining;
        }
    }
}
