/*
 * Decodes a stream that starts with a four-byte header into a byte array. The fourth header byte,
 * inverted, holds flags: one bit means the body is DES-encrypted, with IV and key read from the
 * stream, and another means it is deflate-compressed. Decryption and inflation write into two
 * static MemoryStreams that every call reuses, so CloseConnection holds a shared lock around the
 * decode. With no flag set, the rest of the raw stream is returned as it is.
 */
namespace MivaFen.Wpf
{
    using System;
    using System.Configuration.Assemblies;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.SymbolStore;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Reflection;
    using System.Security;
    using System.Security.Cryptography;
    using System.Security.Permissions;

    internal class BookmarkService
    {
        /// <summary>
        /// Lock object that CloseConnection takes around each decode, since calls share the two
        /// static buffers below.
        /// </summary>
        private static readonly object syncRoot;
        private static readonly int decryptCapacity;
        private static readonly int inflateCapacity;

        /// <summary>
        /// Scratch buffers that every call reuses, so each call resets them and returns a copy made
        /// with ToArray.
        /// </summary>
        private static readonly MemoryStream decryptBuffer;
        private static readonly MemoryStream inflateBuffer;

#pragma warning disable 169
        private static readonly byte reservedFlag;
#pragma warning restore 169

        static BookmarkService()
        {
            decryptBuffer = null;
            inflateBuffer = null;

            decryptCapacity = int.MaxValue;
            inflateCapacity = int.MinValue;

            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);

            BookmarkService.syncRoot = new object();
        }

        public BookmarkService()
        { }

        private static string GetAssemblyShortName(Assembly assembly)
        {
            string str = assembly.FullName;
            int subject = str.IndexOf(',');
            if (subject >= 0)
            {
                str = str.Substring(0, subject);
            }
            return str;
        }

        /// <summary>
        /// Reads the 16 hex digits after "PublicKeyToken=" as a long, then reverses BitConverter's
        /// byte order so the array follows the text: "0123456789abcdef" gives 01 23 45 67 89 AB CD
        /// EF. Returns null for a missing or "null" token and for any parse or range failure.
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
                }
                if (index < 0)
                {
                    return null;
                }
                // Steps past the 15 characters of "PublicKeyToken=".
                index += 15;
                if ((fullName[index] == 'n') || (fullName[index] == 'N'))
                {
                    return null;
                }
                var tokenText = fullName.Substring(index, 16);
                long token = long.Parse(tokenText, NumberStyles.HexNumber);
                byte[] bytes = BitConverter.GetBytes(token);
                Array.Reverse(bytes);
                return bytes;
            }
            catch
            { }

            return null;
        }

        internal static byte[] CloseConnection(Stream input)
        {
            lock (BookmarkService.syncRoot)
            {
                return BookmarkService.ReplaceFile(0x61L, input);
            }
        }

        /// <summary>
        /// If taking the lock path throws HostProtectionException, the decode is retried without
        /// the lock.
        /// </summary>
        internal static byte[] SelectAssistant(long seed, Stream input)
        {
            try
            {
                return BookmarkService.CloseConnection(input);
            }
            catch (HostProtectionException)
            {
                return BookmarkService.ReplaceFile(0x61L, input);
            }
        }

        internal static byte[] ReplaceFile(long seed, Stream input)
        {
            Stream inputStream = input;
            MemoryStream stream2 = null;

            // Skips the first three header bytes.
            for (int i = 1; i < 4; i++)
            {
                input.ReadByte();
            }

            // A header byte of 0xF5 inverts to 0x0A, which sets both the encryption bit (2) and
            // the compression bit (8). At end of stream ReadByte gives -1, which becomes 0xFFFF
            // and inverts to 0, so no flag is set.
            var h = (ushort)input.ReadByte();
            h = (ushort)~h;
            if ((h & 2) != 0)
            {
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();

                // The next eight bytes are the IV and the eight after them are the key. If every
                // key byte is zero, the key comes from the executing assembly's public key token
                // instead.
                byte[] buffer = new byte[8];
                int num1 = input.Read(buffer, 0, 8);
                provider.IV = buffer;

                byte[] key = new byte[8];
                int num2 = input.Read(key, 0, 8);
                bool flag = true;
                foreach (byte num3 in key)
                {
                    if (num3 != 0)
                    {
                        flag = false;
                        break;
                    }
                }
                if (flag)
                {
                    key = BookmarkService.GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }
                provider.Key = key;

                if (BookmarkService.decryptBuffer == null)
                {
                    if (BookmarkService.decryptCapacity == 0x7fffffff)
                    {
                        BookmarkService.decryptBuffer.Capacity = (int)input.Length;
                    }
                    else
                    {
                        BookmarkService.decryptBuffer.Capacity = BookmarkService.decryptCapacity;
                    }
                }
                // Clears what a previous call left in the shared buffer.
                BookmarkService.decryptBuffer.Position = 0L;
                BookmarkService.decryptBuffer.SetLength(0L);

                int outputBlockSize;
                int bytesRead;
                ICryptoTransform transform = provider.CreateDecryptor();
                {
                    int inputBlockSize = transform.InputBlockSize;
                    outputBlockSize = transform.OutputBlockSize;

                    byte[] outputBuffer = new byte[transform.OutputBlockSize];
                    byte[] inputBuffer = new byte[transform.InputBlockSize];
                    {
                        // Whole blocks are transformed while more than one block remains, so the
                        // last block, which carries the padding, goes to TransformFinalBlock. For
                        // example, with the body starting at 20 and a length of 44, blocks at 20
                        // and 28 go through the loop and bytes 36 to 43 are the final block.
                        var position = (int)input.Position;
                        while ((position + inputBlockSize) < input.Length)
                        {
                            var num9 = input.Read(inputBuffer, 0, inputBlockSize);
                            var count = transform.TransformBlock(inputBuffer, 0, inputBlockSize, outputBuffer, 0);
                            BookmarkService.decryptBuffer.Write(outputBuffer, 0, count);
                            position += inputBlockSize;
                        }
                        bytesRead = input.Read(inputBuffer, 0, (int)(input.Length - position));
                        byte[] buffer1 = transform.TransformFinalBlock(inputBuffer, 0, (int)(input.Length - position));
                        BookmarkService.decryptBuffer.Write(buffer1, 0, buffer1.Length);

                        // The decrypted bytes, rewound, become the input for inflation if
                        // compression is also flagged.
                        inputStream = BookmarkService.decryptBuffer;
                        inputStream.Position = 0L;
                        stream2 = BookmarkService.decryptBuffer;
                    }
                }
            }

            if ((h & 8) != 0)
            {
                if (BookmarkService.inflateBuffer == null)
                {
                    if (BookmarkService.inflateCapacity == -2147483648)
                    {
                        BookmarkService.inflateBuffer.Capacity = (int)inputStream.Length * 2;
                    }
                    else
                    {
                        BookmarkService.inflateBuffer.Capacity = BookmarkService.inflateCapacity;
                    }
                }
                BookmarkService.inflateBuffer.Position = 0L;
                BookmarkService.inflateBuffer.SetLength(0L);

                // Inflates either the decrypted buffer or the raw input after the header, in
                // chunks of 1000 bytes. The loop stops at the first read that returns fewer than
                // 1000 bytes.
                DeflateStream stream3 = new DeflateStream(inputStream, CompressionMode.Decompress);
                int count = 0x3e8;
                byte[] buffer3 = new byte[count];

                int num12;
                do
                {
                    num12 = stream3.Read(buffer3, 0, count);
                    if (num12 > 0)
                    {
                        BookmarkService.inflateBuffer.Write(buffer3, 0, num12);
                    }
                }
                while (num12 >= count);

                stream2 = BookmarkService.inflateBuffer;
            }

            // The result is whichever buffer was written last; with neither flag set, all bytes
            // after the header are returned.
            if (stream2 != null)
            {
                return stream2.ToArray();
            }
            byte[] buffer4 = new byte[input.Length - input.Position];
            int num13 = input.Read(buffer4, 0, buffer4.Length);
            return buffer4;
        }
    }
}
