/*
 * Unpacks a byte stream whose fourth byte, read from the current position and then inverted, holds
 * flags. Bit 2 means the rest is DES-encrypted with an inline IV and key, and bit 8 means it is
 * Deflate-compressed; decryption runs first, and inflation then reads the decrypted bytes. Two
 * static MemoryStreams are reused by every call, so RegisterQueue runs the work under a lock.
 * ProcessBuilder falls back to an unlocked call when that path raises HostProtectionException.
 * With neither flag set, the remaining bytes are returned as read.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class OutlineInvoker
    {
        /// <summary>
        /// Lock object that serialises use of the shared buffers below.
        /// </summary>
        private static readonly object syncRoot;
        private static readonly Int32 decryptCapacity = 0x7FFFFFFF;
        private static readonly Int32 inflateCapacity = -2147483648; // 0x80000000
        /// <summary>
        /// Created empty in the static constructor and reused across calls, which is why access
        /// goes through syncRoot.
        /// </summary>
        private static readonly MemoryStream decryptBuffer = null;
        private static readonly MemoryStream inflateBuffer = null;

        static OutlineInvoker()
        {
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
            syncRoot = new Object();
        }

        /// <summary>
        /// Returns the FullName text before the first comma, which is the simple name, or the whole
        /// string when there is no comma.
        /// </summary>
        private static String GetAssemblyShortName(Assembly assembly)
        {
            String name = assembly.FullName;
            Int32 separator = name.IndexOf(',');
            if (separator >= 0)
                name = name.Substring(0, separator);
            return name;
        }

        /// <summary>
        /// Turns the 16 hex digits after the token label into eight bytes. Returns null when the
        /// label is missing, the token is "null", or parsing fails.
        /// </summary>
        private static Byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                String fullName = assembly.FullName;
                Int32 tokenIndex = fullName.IndexOf("PublicKeyToken=");
                if (tokenIndex < 0)
                {
                    // Try again with the token name in lowercase.
                    tokenIndex = fullName.IndexOf("publickeytoken=");
                }

                if (tokenIndex < 0)
                    return null;

                // 15 is the length of "PublicKeyToken=", so the index moves to the first hex
                // digit.
                tokenIndex += 15;

                // An unsigned assembly shows the token as null.
                if (fullName[tokenIndex] == 'n' || fullName[tokenIndex] == 'N')
                    return null;

                String tokenText = fullName.Substring(tokenIndex, 16);
                Int64 tokenValue = Int64.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
                Byte[] token = BitConverter.GetBytes(tokenValue);
                // On a little-endian machine BitConverter yields the bytes lowest first. Reversing
                // restores text order, so "0102030405060708" becomes 01 through 08.
                Array.Reverse(token);
                return token;
            }
            catch
            {
            }

            return null;
        }

        internal static Byte[] RegisterQueue(Stream input)
        {
            lock (syncRoot)
            {
                return JoinReference(97, input);
            }
        }

        /// <summary>
        /// The same work is retried without the lock if the locked call raises
        /// HostProtectionException.
        /// </summary>
        internal static Byte[] ProcessBuilder(Int64 tag, Stream input)
        {
            try
            {
                return RegisterQueue(input);
            }
            catch (HostProtectionException)
            {
                return JoinReference(97, input);
            }
        }

        internal static Byte[] JoinReference(Int64 tag, Stream input)
        {
            Stream source = input;
            MemoryStream result = null;

            // Three header bytes are skipped; their values are ignored.
            for (Int32 index = 1; index < 4; index++)
                input.ReadByte();
            UInt16 flags = (UInt16)input.ReadByte();
            // The flag byte is stored inverted. For example, 0xF5 becomes 0xFF0A, which sets both
            // bit 2 and bit 8. At end of stream ReadByte gives -1, which inverts to 0, so no flag
            // is set.
            flags = (UInt16)~flags;
            if ((flags & 2) != 0)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                Byte[] iv = new Byte[8];
                // Eight IV bytes follow the flag byte, then eight key bytes.
                input.Read(iv, 0, 8);
                des.IV = iv;
                Byte[] key = new Byte[8];
                input.Read(key, 0, 8);
                Boolean keyIsEmpty = true;
                foreach (Byte keyByte in key)
                {
                    if (keyByte != 0)
                    {
                        keyIsEmpty = false;
                        break;
                    }
                }
                // When all eight key bytes are zero, the key comes from the executing assembly's
                // public key token instead.
                if (keyIsEmpty)
                    key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                des.Key = key;
                if (decryptBuffer == null)
                {
                    if (decryptCapacity == 0x7FFFFFFF)
                        decryptBuffer.Capacity = (Int32)input.Length;
                    else
                        decryptBuffer.Capacity = decryptCapacity;
                }
                decryptBuffer.Position = 0;
                ICryptoTransform decryptor = des.CreateDecryptor();
                Int32 blockSize = decryptor.InputBlockSize;
                Byte[] outputBlock = new Byte[decryptor.OutputBlockSize];
                Byte[] inputBlock = new Byte[decryptor.InputBlockSize];
                Int32 position = (Int32)input.Position;
                // Whole blocks are decrypted while more than one block remains; the last 1 to 8
                // bytes go to TransformFinalBlock, which also removes padding. For example, with a
                // 20-byte header and a 44-byte stream, blocks start at 20 and 28, and the final
                // call reads bytes 36 to 43.
                for (; position + blockSize < input.Length; position += blockSize)
                {
                    input.Read(inputBlock, 0, blockSize);
                    Int32 written = decryptor.TransformBlock(inputBlock, 0, blockSize, outputBlock, 0);
                    decryptBuffer.Write(outputBlock, 0, written);
                }
                input.Read(inputBlock, 0, (Int32)(input.Length - position));
                Byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (Int32)(input.Length - position));
                decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                // The decrypted buffer is rewound and becomes the source for the inflate step.
                source = decryptBuffer;
                source.Position = 0;
                result = decryptBuffer;
            }
            if ((flags & 8) != 0)
            {
                if (inflateBuffer == null)
                {
                    if (inflateCapacity == -2147483648) // 0x80000000
                        inflateBuffer.Capacity = (Int32)source.Length * 2;
                    else
                        inflateBuffer.Capacity = inflateCapacity;
                }
                inflateBuffer.Position = 0;
                // Without bit 2, Deflate reads straight from the input, starting just after the
                // flag byte.
                DeflateStream inflater = new DeflateStream(source, CompressionMode.Decompress);
                Int32 chunkSize = 1000;
                Byte[] chunk = new Byte[chunkSize];
                Int32 bytesRead;
                do
                {
                    bytesRead = inflater.Read(chunk, 0, chunkSize);
                    if (bytesRead > 0)
                        inflateBuffer.Write(chunk, 0, bytesRead);
                } while (bytesRead >= chunkSize);
                result = inflateBuffer;
            }

            // The result is whichever buffer was filled last. ToArray copies it, so the caller
            // gets its own array while the shared buffer is reused.
            if (result != null)
                return result.ToArray();

            // With no flags set, this returns everything from just after the flag byte to the end.
            Byte[] remaining = new Byte[input.Length - input.Position];
            input.Read(remaining, 0, remaining.Length);

            return remaining;
        }
    }
}
