/*
 * Unpacks a stream into a byte array: it skips three header bytes, reads one flag byte and,
 * depending on its bits, DES-decrypts and then deflate-decompresses the remaining data. FreeConfig
 * does all of this work and writes into two static MemoryStream buffers that every call reuses, so
 * AddView holds a shared lock around it, and AddDomain enters through AddView. When neither flag
 * bit is set, the rest of the stream is returned as it is. The DES key can fall back to the
 * executing assembly's public key token, which GetPublicKeyToken parses from the assembly's full
 * name.
 */
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Reflection;
using System;
using System.Globalization;

namespace Mivoza.Graphics.Win.Skia
{
    internal class StubEventArgs
    {
        /// <summary>
        /// Lock taken by AddView so that only one caller at a time writes into the two shared
        /// buffers below.
        /// </summary>
        private static readonly object syncRoot = new object();
        /// <summary>
        /// Shared across calls; each use rewinds Position to zero before writing.
        /// </summary>
        private static readonly System.IO.MemoryStream decryptedBuffer = new System.IO.MemoryStream(0);
        private static readonly System.IO.MemoryStream inflatedBuffer = new System.IO.MemoryStream(0);

        private static string GetShortName(Assembly assembly)
        {
            string name = assembly.FullName;

            int commaIndex = name.IndexOf(',');

            if (commaIndex >= 0)
            {
                name = name.Substring(0, commaIndex);
            }

            return name;
        }

        /// <summary>
        /// Returns the eight token bytes in the order the hex digits are written, or null when the
        /// token is absent, is "null", or cannot be parsed.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string name = assembly.FullName;
                int tokenIndex = name.IndexOf("PublicKeyToken=");
                if (tokenIndex < 0)
                {
                    tokenIndex = name.IndexOf("publickeytoken=");
                }

                if (tokenIndex < 0)
                {
                    return null;
                }

                // Skips past the 15 characters of "PublicKeyToken=" to the first hex digit.
                tokenIndex += 15;

                // A token value of "null" means the assembly has no token.
                if (name[tokenIndex] == 'n' || name[tokenIndex] == 'N')
                {
                    return null;
                }

                string tokenText = name.Substring(tokenIndex, 16);
                long tokenValue = long.Parse(tokenText, NumberStyles.HexNumber);

                // On a little-endian machine GetBytes puts the low byte first, so the reverse
                // turns "0123456789abcdef" back into 01 23 45 67 89 ab cd ef.
                byte[] tokenBytes = System.BitConverter.GetBytes(tokenValue);
                Array.Reverse(tokenBytes);
                return tokenBytes;
            }
            catch { }

            // Also reached when the name is too short for 16 digits or the digits are not valid
            // hex.
            return null;
        }

        internal static byte[] AddView(System.IO.Stream stream)
        {
            byte[] result;

            lock (StubEventArgs.syncRoot)
            {
                result = FreeConfig(97L, stream);
            }

            return result;
        }

        /// <summary>
        /// If the locked path throws HostProtectionException, FreeConfig is called directly,
        /// without taking the lock.
        /// </summary>
        internal static byte[] AddDomain(long key, System.IO.Stream stream)
        {
            try
            {
                return AddView(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                return FreeConfig(97L, stream);
            }
        }

        internal static byte[] FreeConfig(long key, System.IO.Stream stream)
        {
            System.IO.Stream source = stream;
            System.IO.MemoryStream output = null;
            int headerIndex;

            // Runs three times, for indexes 1 to 3, skipping the first three header bytes.
            for (headerIndex = 1; headerIndex < 4; headerIndex++)
            {
                stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            // The flags are stored complemented: a stored 0xF5 becomes 0xFF0A, which sets both bit
            // 2 (decrypt) and bit 8 (inflate). At end of stream ReadByte gives -1, which becomes
            // 0xFFFF and then 0, so no step runs.
            flags = (ushort)~flags;

            if ((flags & 2) != 0)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                // The flag byte is followed by an 8-byte IV and then an 8-byte key.
                byte[] iv = new byte[8];
                stream.Read(iv, 0, 8);
                des.IV = iv;

                byte[] desKey = new byte[8];
                stream.Read(desKey, 0, 8);
                bool keyIsEmpty = true;
                foreach (byte keyByte in desKey)
                {
                    if (keyByte != 0)
                    {
                        keyIsEmpty = false;
                        break;
                    }
                }

                // When all eight key bytes are zero, the key comes from the executing assembly's
                // public key token instead.
                if (keyIsEmpty == true)
                {
                    desKey = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }

                des.Key = desKey;

                StubEventArgs.decryptedBuffer.Position = 0L;

                do
                {
                    ICryptoTransform decryptor = des.CreateDecryptor();
                    int inputBlockSize = decryptor.InputBlockSize;
                    byte[] outputBlock = new byte[decryptor.OutputBlockSize];
                    byte[] inputBlock = new byte[decryptor.InputBlockSize];
                    int position = (int)stream.Position;
                    int written;
                    // The loop stops while a block still remains, so the last block goes to
                    // TransformFinalBlock, which removes padding. With 24 bytes left, two blocks
                    // are decrypted here and the third one is decrypted below.
                    while (((position + inputBlockSize) < stream.Length))
                    {
                        stream.Read(inputBlock, 0, inputBlockSize);
                        written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                        StubEventArgs.decryptedBuffer.Write(outputBlock, 0, written);
                        position = position + inputBlockSize;
                    }

                    stream.Read(inputBlock, 0, (int)(stream.Length - position));

                    byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));
                    StubEventArgs.decryptedBuffer.Write(finalBlock, 0, finalBlock.Length);

                    // The decrypted data becomes the input for inflation, and also the result if
                    // no inflation follows.
                    source = StubEventArgs.decryptedBuffer;
                    source.Position = 0L;
                    output = StubEventArgs.decryptedBuffer;
                } while (false);
            }

            if ((flags & 8) != 0)
            {
                StubEventArgs.inflatedBuffer.Position = 0L;
                // Reads either the raw stream after the header or the decrypted buffer, depending
                // on whether bit 2 was set.
                DeflateStream inflater = new DeflateStream(source, CompressionMode.Decompress);

                const int bufferSize = 1000;
                byte[] buffer = new byte[bufferSize];
                int read;
                do
                {
                    read = inflater.Read(buffer, 0, bufferSize);
                    if (read > 0)
                    {
                        StubEventArgs.inflatedBuffer.Write(buffer, 0, read);
                    }
                } while (read >= bufferSize);
                output = StubEventArgs.inflatedBuffer;
            }

            if (output != null)
            {
                return output.ToArray();
            }

            // With neither flag set, the bytes after the four header bytes are returned unchanged.
            byte[] remaining = new byte[stream.Length - stream.Position];
            stream.Read(remaining, 0, remaining.Length);
            return remaining;
        }
    }
}
