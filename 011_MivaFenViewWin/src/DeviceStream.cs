/*
 * Turns a packed resource stream into plain bytes. The fourth header byte, bit-complemented, holds
 * flags: 0x0002 means DES-encrypted data follows an 8-byte IV and an 8-byte key, and 0x0008 means
 * the possibly decrypted data is Deflate-compressed. Decryption writes into one static buffer
 * stream and decompression into another. Both buffers are shared by every call, which is why
 * FormatBookmark holds a lock around DeployAction. With neither flag set, the rest of the input is
 * returned as it stands.
 */
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.IO.Compression;
using System;

namespace MivaFen.View.Win
{
    internal class DeviceStream
    {
        public DeviceStream()
        {
        }

        /// <summary>
        /// Guards the two shared static streams.
        /// </summary>
        private static readonly object syncRoot;
        private static readonly int magicDetectLimit;
        private static readonly int fourByteArrayDetectLimit;
        private static readonly MemoryStream detectStream;
        private static readonly MemoryStream extractionStream;

        static DeviceStream()
        {
            detectStream = null;
            extractionStream = null;

            // These sentinel values select which capacity branch is taken further down.
            magicDetectLimit = Int32.MaxValue;
            fourByteArrayDetectLimit = Int32.MinValue;

            detectStream = new MemoryStream(0);
            extractionStream = new MemoryStream(0);

            syncRoot = new object();
        }

        /// <summary>
        /// Returns the text before the first comma of FullName, so "Foo, Version=…" gives "Foo"; a
        /// name with no comma is returned whole.
        /// </summary>
        private static string HideBuilder(Assembly assembly)
        {
            Assembly a = assembly;

            string st = a.FullName;
            int index = st.IndexOf(',');
            if (index >= 0)
            {
                st = st.Substring(0, index);
            }

            return st;
        }

        /// <summary>
        /// Looks for the token label in either case and skips its 15 characters. It returns null
        /// when the token reads "null" (first letter n or N) or when parsing fails. Otherwise 16
        /// hex characters are parsed into a long whose bytes are reversed, so on a little-endian
        /// machine "0123456789abcdef" yields bytes 01 23 45 67 89 ab cd ef.
        /// </summary>
        private static byte[] ListProject(Assembly assembly)
        {
            try
            {
                Assembly a = assembly;

                string fullName = a.FullName;
                int index = fullName.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    index = fullName.IndexOf("publickeytoken=");
                }

                if (index < 0)
                {
                    return null;
                }

                index += 15;
                if (fullName[index] == 'n' || fullName[index] == 'N')
                {
                    return null;
                }

                string st = fullName.Substring(index, 16);

                long ta = Int64.Parse(st, System.Globalization.NumberStyles.HexNumber);

                byte[] ba = BitConverter.GetBytes(ta);

                Array.Reverse(ba);

                return ba;

            }
            catch
            {
            }

            return null;
        }

        internal static byte[] FormatBookmark(Stream stream)
        {
            byte[] returnData;

            lock (syncRoot)
            {
                returnData = DeployAction(97L, stream);
            }

            return returnData;
        }

        /// <summary>
        /// If the locked call throws HostProtectionException, the work is retried without the lock.
        /// </summary>
        internal static byte[] SaveNode(long branch, Stream stream)
        {
            try
            {
                return FormatBookmark(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                return DeployAction(97L, stream);
            }
        }

        internal static byte[] DeployAction(long dataSize, Stream stream)
        {

            Stream curStream = stream;
            MemoryStream newStream = null;
            int b;

            // Skips three header bytes whose values are not checked.
            for (b = 1; b < 4; b++)
            {
                int c = stream.ReadByte();
            }

            // For example, a read value of 0xF5 complements to 0xFF0A, which sets both 0x0002 and
            // 0x0008. At end of stream ReadByte gives -1, which casts to 0xFFFF and complements to
            // 0, so no flags are set.
            ushort stnStatus = (ushort)stream.ReadByte();
            stnStatus = (ushort)~stnStatus;

            bool encryptedStream = (stnStatus & 0x0002) != 0;
            bool compressedStream = (stnStatus & 0x0008) != 0;


            if (encryptedStream)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                byte[] d1 = new byte[8];
                int bytesRead = stream.Read(d1, 0, 8);
                des.IV = d1;


                byte[] key = new byte[8];
                stream.Read(key, 0, 8);

                bool nonStrong = true;
                foreach (byte aa in key)
                {
                    if (aa != 0)
                    {
                        nonStrong = false;
                        break;
                    }
                }

                // When all eight stored key bytes are zero, the key is taken from the executing
                // assembly's public key token instead.
                if (nonStrong)
                {
                    key = ListProject(Assembly.GetExecutingAssembly());
                }

                des.Key = key;

                if (detectStream == null)
                {
                    if (magicDetectLimit == Int32.MaxValue)
                    {
                        detectStream.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        detectStream.Capacity = magicDetectLimit;
                    }
                }

                // The shared buffer is reused from its start on every call.
                detectStream.Position = 0;

                ICryptoTransform encryptor = des.CreateDecryptor();

                int blockSize = encryptor.InputBlockSize;
                int outputBlockSize = encryptor.OutputBlockSize;

                byte[] block = new byte[outputBlockSize];
                byte[] unencrypted = new byte[encryptor.InputBlockSize];

                int pos = (int)stream.Position;
                int bytesInBlock;

                // Whole blocks are decrypted while more than one block remains, so the last block
                // always goes through TransformFinalBlock. With 40 bytes left and 8-byte blocks,
                // the loop handles 32 and the final call gets 8.
                while (pos + blockSize < stream.Length)
                {
                    stream.Read(unencrypted, 0, blockSize);
                    bytesInBlock = encryptor.TransformBlock(unencrypted, 0, blockSize, block, 0);
                    detectStream.Write(block, 0, bytesInBlock);

                    pos += blockSize;
                }


                stream.Read(unencrypted, 0, (int)(stream.Length - pos));
                byte[] lastBlock = encryptor.TransformFinalBlock(unencrypted, 0, (int)(stream.Length - pos));

                detectStream.Write(lastBlock, 0, lastBlock.Length);

                // The decrypted buffer becomes the input for decompression.
                curStream = detectStream;
                curStream.Position = 0;

                newStream = detectStream;
            }

            if (compressedStream)
            {
                if (extractionStream == null)
                {
                    if (fourByteArrayDetectLimit == Int32.MinValue)
                    {
                        extractionStream.Capacity = (int)curStream.Length * 2;
                    }
                    else
                    {
                        extractionStream.Capacity = fourByteArrayDetectLimit;
                    }
                }

                extractionStream.Position = 0;

                DeflateStream deflateStream = new
                    DeflateStream(curStream, CompressionMode.Decompress);
                int length = 1000;
                int read;
                byte[] block = new byte[length];

                // Copies in 1000-byte chunks until a read returns fewer than 1000 bytes.
                do
                {
                    read = deflateStream.Read(block, 0, length);
                    if (read > 0)
                        extractionStream.Write(block, 0, read);
                }
                while (read >= length);

                newStream = extractionStream;
            }

            // The result comes from whichever buffer the last stage wrote. With no flags, it is
            // the bytes left after the four header bytes.
            if (newStream != null)
            {
                return newStream.ToArray();
            }
            else
            {
                byte[] byteImage = new byte[(int)(stream.Length - stream.Position)];
                stream.Read(byteImage, 0, byteImage.Length);
                return byteImage;
            }
        }
    }
}
