/*
 * Unpacks a byte payload read from a stream and returns it as a byte array. Three header bytes are
 * skipped, then an inverted flag byte decides whether the rest is DES-decrypted,
 * Deflate-decompressed, both in that order, or returned unchanged. The two static memory streams
 * are reused as scratch buffers by every call to PrintLine, which is why CheckTemplate runs it
 * under a shared lock. InsertPlugin falls back to calling PrintLine without the lock if that path
 * throws HostProtectionException. When the stored DES key bytes are all zero, Register supplies
 * the key from the executing assembly's public key token instead.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Globalization;
using System.Reflection;
using System.IO.Compression;
using System.Security;

namespace Mivoza.Graphics.Win.Gdi
{
    internal class ComponentService
    {
        /// <summary>
        /// The two scratch streams start empty and are shared by all later calls, and int.MaxValue
        /// and int.MinValue act as markers meaning no preset capacity was given.
        /// </summary>
        static ComponentService()
        {
            sessionInstance = null;
            captionCollection = null;
            caption = int.MaxValue;
            previousKeywords = int.MinValue;
            sessionInstance = new MemoryStream(0);
            captionCollection = new MemoryStream(0);
            syncRoot = new object();
        }

        static string SelectComponent(Assembly windowInstance)
        {
            string text = windowInstance.FullName;
            int pos = text.IndexOf(',');
            if (pos >= 0)
                text = text.Substring(0, pos);
            return text;
        }

        /// <summary>
        /// Turns the 16 hex digits after the token tag into 8 bytes, and reversing the BitConverter
        /// output restores the order of the digits on a little-endian machine. The result is null
        /// when there is no tag, when the value starts with N as in "null", or when parsing throws.
        /// </summary>
        static byte[] Register(Assembly windowInstance)
        {
            try
            {
                string value = windowInstance.FullName;
                int pos = value.IndexOf("PublicKeyToken=");
                if (pos < 0)
                {
                    pos = value.IndexOf("publickeytoken=");
                    if (pos < 0)
                        return null;
                }
                // 15 is the length of the "PublicKeyToken=" tag, so pos now points at the first
                // hex digit.
                pos += 15;
                if (value[pos] != 'N' && value[pos] != 'n')
                {
                    string str = value.Substring(pos, 16);
                    long num = long.Parse(str, NumberStyles.HexNumber);
                    byte[] buffer = BitConverter.GetBytes(num);
                    Array.Reverse(buffer);
                    return buffer;
                }
                return null;
            }
            catch { }
            return null;
        }

        static internal byte[] CheckTemplate(Stream windowInstance)
        {
            lock (ComponentService.syncRoot)
            {
                return ComponentService.PrintLine(97L, windowInstance);
            }
        }

        static internal byte[] InsertPlugin(long windowInstance, Stream caption)
        {
            try
            {
                return ComponentService.CheckTemplate(caption);
            }
            catch (HostProtectionException)
            {
                return ComponentService.PrintLine(97L, caption);
            }
        }

        /// <summary>
        /// Header layout is three ignored bytes and then one flag byte that is bitwise inverted
        /// before testing. Bit 2 selects decryption and bit 8 selects decompression, so a stored
        /// 0xF5 becomes 0xFF0A and sets both bits.
        /// </summary>
        static internal byte[] PrintLine(long windowInstance, Stream caption)
        {
            Stream stream = caption;
            MemoryStream memoryStream = null;
            for (int i = 1; i < 4; i++)
                caption.ReadByte();
            ushort flags = (ushort)caption.ReadByte();
            flags = (ushort)~flags;
            if ((flags & 2) != 0)
            {
                // The 8-byte IV and then the 8-byte key follow the header directly, and the
                // ciphertext runs from there to the end of the stream.
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                caption.Read(iv, 0, 8);
                des.IV = iv;
                byte[] key = new byte[8];
                caption.Read(key, 0, 8);
                // Scans for any non-zero key byte, and only a key made up entirely of zero bytes
                // triggers the public-key-token substitution below.
                bool emptyKey = true;
                byte[] keyBytes = key;
                int index = 0;
                while (index < keyBytes.Length)
                {
                    if (keyBytes[index] != (byte)0)
                    {
                        emptyKey = false;
                        break;
                    }
                    checked { ++index; }
                }
                if (emptyKey)
                    key = ComponentService.Register(System.Reflection.Assembly.GetExecutingAssembly());
                des.Key = key;

                if (sessionInstance == null)
                {
                    if (ComponentService.caption == int.MaxValue)
                    {
                        sessionInstance.Capacity = (int)caption.Length;
                    }
                    else
                        sessionInstance.Capacity = ComponentService.caption;
                }
                sessionInstance.Position = 0L;

                ICryptoTransform transform = des.CreateDecryptor();
                int inputSize = transform.InputBlockSize;
                int outputSize = transform.OutputBlockSize;
                byte[] outputBlock = new byte[outputSize];
                byte[] inputBlock = new byte[inputSize];
                // Full blocks are transformed while a whole block still remains after the current
                // one, which leaves the last block for TransformFinalBlock to strip padding. With
                // 8-byte blocks, position 20 and length 44, the loop handles 20 and 28 and passes
                // the bytes from 36 to the final call.
                int position = (int)caption.Position;
                while ((long)(position + inputSize) < caption.Length)
                {
                    caption.Read(inputBlock, 0, inputSize);
                    int count = transform.TransformBlock(inputBlock, 0, inputSize, outputBlock, 0);
                    sessionInstance.Write(outputBlock, 0, count);
                    position += inputSize;
                }
                caption.Read(inputBlock, 0, (int)(caption.Length - (long)position));
                byte[] finalBlock = transform.TransformFinalBlock(inputBlock, 0, (int)(caption.Length - (long)position));
                sessionInstance.Write(finalBlock, 0, finalBlock.Length);
                // The decrypted buffer, rewound to the start, becomes the input for decompression
                // when bit 8 is also set.
                stream = sessionInstance;
                stream.Position = 0L;
                memoryStream = sessionInstance;

            }
            if ((flags & 8) != 0)
            {
                if (captionCollection == null)
                {
                    if (ComponentService.previousKeywords == int.MinValue)
                        captionCollection.Capacity = (int)stream.Length * 2;
                    else
                        captionCollection.Capacity = ComponentService.previousKeywords;
                }
                captionCollection.Position = 0L;
                // Reads from either the original stream or the decrypted buffer and copies the
                // decompressed bytes in chunks of 1000 into the second scratch stream.
                DeflateStream destinationStream = new DeflateStream(stream, CompressionMode.Decompress);
                int size = 1000;
                byte[] buffer = new byte[size];
                int count;
                do
                {
                    count = destinationStream.Read(buffer, 0, size);
                    if (count > 0)
                    {
                        captionCollection.Write(buffer, 0, count);
                    }
                }
                while (count >= size);
                memoryStream = captionCollection;
            }
            // The last stage that ran decides the result, and with neither flag set the unread
            // remainder of the input is returned as is.
            if (memoryStream != null)
                return memoryStream.ToArray();
            byte[] remaining = new byte[caption.Length - caption.Position];
            caption.Read(remaining, 0, remaining.Length);
            return remaining;
        }

        static readonly object syncRoot;
        static readonly int caption;
        static readonly int previousKeywords;
        static readonly MemoryStream sessionInstance;
        static readonly MemoryStream captionCollection;
        static readonly byte childName;
    }
}
