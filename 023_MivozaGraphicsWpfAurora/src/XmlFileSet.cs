/*
 * Unpacks a byte payload from a stream. After a fixed header, a flag byte decides whether the rest
 * is DES-CBC decrypted, then deflate-decompressed: either stage, both or neither can run. Both
 * stages write into two static MemoryStreams that are reused across calls, which is why
 * ReduceBuilder holds a shared lock around the work. InsertXmlFile retries without the lock when
 * locking throws HostProtectionException.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class XmlFileSet
    {
        private static readonly object addressDisposed;
        private static readonly int parentSession;
        private static readonly int urlDisposed;
        private static readonly MemoryStream categoryPosition;
        private static readonly MemoryStream addressLength;
        private static readonly byte versionDisposed;

        static XmlFileSet()
        {
            XmlFileSet.categoryPosition = null;
            XmlFileSet.addressLength = null;
            // int.MaxValue and int.MinValue act as markers meaning no preferred capacity is set
            // for the decryption and decompression buffers.
            XmlFileSet.parentSession = int.MaxValue;
            XmlFileSet.urlDisposed = int.MinValue;
            XmlFileSet.categoryPosition = new MemoryStream(0);
            XmlFileSet.addressLength = new MemoryStream(0);
            XmlFileSet.addressDisposed = new object();
        }

        public XmlFileSet()
        {
        }

        /// <summary>
        /// Returns the part of the full name before the first comma, so "Foo, Culture=neutral"
        /// gives "Foo"; a name with no comma is returned whole.
        /// </summary>
        private static string GenerateTeltanex(Assembly addressDisposed)
        {
            string rawAssemblyName = addressDisposed.FullName;
            int indexOfComma = rawAssemblyName.IndexOf(',');
            if (indexOfComma >= 0)
            {
                rawAssemblyName = rawAssemblyName.Substring(0, indexOfComma);
            }
            return rawAssemblyName;
        }

        /// <summary>
        /// Extracts the 8-byte public key token from the full assembly name for use as a DES key.
        /// It returns null when the name has no token, when the token reads as null, or when
        /// parsing throws, since every exception is swallowed.
        /// </summary>
        private static byte[] ChangeVector(Assembly addressDisposed)
        {
            try
            {
                string rawAssemblyName = addressDisposed.FullName;
                int indexOfToken = rawAssemblyName.IndexOf("PublicKeyToken=");
                if (indexOfToken < 0)
                {
                    indexOfToken = rawAssemblyName.IndexOf("publickeytoken=");
                }
                if (indexOfToken < 0) return null;
                // 15 is the length of "PublicKeyToken=", so the index now points at the first hex
                // digit.
                indexOfToken += 15;
                if (rawAssemblyName[indexOfToken] == 'n' || rawAssemblyName[indexOfToken] == 'N') return null;
                string tokenString = rawAssemblyName.Substring(indexOfToken, 16);
                long tokenValue = long.Parse(tokenString, System.Globalization.NumberStyles.HexNumber);
                // BitConverter uses the machine's byte order; reversing on a little-endian machine
                // restores text order, so 0123456789abcdef becomes bytes 01 23 45 67 89 ab cd ef.
                byte[] tokenBytes = BitConverter.GetBytes(tokenValue);
                Array.Reverse(tokenBytes);
                return tokenBytes;
            }
            catch
            {
            }
            return null;
        }

        internal static byte[] ReduceBuilder(Stream addressDisposed)
        {
            byte[] retVal;
            // The lock is held for the whole decode because ResolveClient overwrites the shared
            // static buffers and then copies from them.
            Monitor.Enter(XmlFileSet.addressDisposed);
            try
            {
                retVal = ResolveClient(97L, addressDisposed);
            }
            finally
            {
                Monitor.Exit(XmlFileSet.addressDisposed);
            }
            return retVal;
        }

        internal static byte[] InsertXmlFile(long addressDisposed, Stream parentSession)
        {
            try
            {
                return ReduceBuilder(parentSession);
            }
            catch (System.Security.HostProtectionException)
            {
                return ResolveClient(97L, parentSession);
            }
        }

        /// <summary>
        /// Applies the enabled stages in a fixed order, decryption before decompression, because
        /// the decompressor reads whatever the decryption stage produced.
        /// </summary>
        internal static byte[] ResolveClient(long addressDisposed, Stream parentSession)
        {
            Stream realInputStream = parentSession;
            MemoryStream memoryStreamIn = null;

            // Three header bytes are read and discarded; their values play no part in decoding.
            for (int i = 1; i < 4; i++) // skip header
            {
                int dummy = parentSession.ReadByte();
            }

            ushort inflatedFlags = (ushort)parentSession.ReadByte();
            // The flag byte is stored complemented, so a stored 0xF5 becomes 0x0A, which sets bit
            // 2 (decrypt) and bit 8 (inflate). At end of stream, ReadByte gives -1, whose
            // complement sets no flag.
            inflatedFlags = (ushort)~inflatedFlags;

            if ((inflatedFlags & 2) != 0)
            {
                // DES-CBC encrypted
                DESCryptoServiceProvider desCryptoProvider = new DESCryptoServiceProvider();
                // intialization vector
                byte[] cryptIV = new byte[8];
                // An 8-byte IV is followed by an 8-byte key, matching DES's 64-bit block and key
                // size.
                int ivSize = parentSession.Read(cryptIV, 0, 8);
                desCryptoProvider.IV = cryptIV;
                // key
                byte[] cryptKey = new byte[8];
                parentSession.Read(cryptKey, 0, 8);
                bool weakKey = true;
                for (int i = 0; i < cryptKey.Length; i++)
                {
                    if (cryptKey[i] != 0)
                    {
                        weakKey = false;
                        break;
                    }
                }

                // When the stored key bytes are all zero, the key is taken from the executing
                // assembly's public key token instead.
                if (weakKey)
                {
                    cryptKey = ChangeVector(Assembly.GetExecutingAssembly());
                }

                desCryptoProvider.Key = cryptKey;
                // decrypt
                if (XmlFileSet.categoryPosition == null)
                {
                    if (XmlFileSet.parentSession == Int32.MaxValue)
                    {
                        XmlFileSet.categoryPosition.Capacity = (int)parentSession.Length;
                    }
                    else
                    {
                        XmlFileSet.categoryPosition.Capacity = XmlFileSet.parentSession;
                    }
                }

                // Resetting the length and position discards output from a previous call before
                // the buffer is reused.
                XmlFileSet.categoryPosition.SetLength(0);
                XmlFileSet.categoryPosition.Position = 0;

                ICryptoTransform cryptoTransform = desCryptoProvider.CreateDecryptor();
                int inBlockSize = cryptoTransform.InputBlockSize;
                int outBlockSize = cryptoTransform.OutputBlockSize;
                byte[] outBytes = new byte[cryptoTransform.OutputBlockSize];
                byte[] inBytes = new byte[cryptoTransform.InputBlockSize];
                int position = (int)parentSession.Position;
                int outCount;

                // Only whole blocks pass through this loop, and it stops while bytes still remain.
                // The last 1 to 8 bytes therefore always go to TransformFinalBlock, which strips
                // the padding. With 24 ciphertext bytes, two blocks are handled here and the third
                // is final.
                while (position + inBlockSize < parentSession.Length)
                {
                    int inCount = parentSession.Read(inBytes, 0, inBlockSize);
                    outCount = cryptoTransform.TransformBlock(inBytes, 0, inBlockSize, outBytes, 0);
                    XmlFileSet.categoryPosition.Write(outBytes, 0, outCount);
                    position += inBlockSize;
                }

                parentSession.Read(inBytes, 0, (int)(parentSession.Length - position));

                byte[] lastBlock = cryptoTransform.TransformFinalBlock(inBytes, 0, (int)(parentSession.Length - position));

                XmlFileSet.categoryPosition.Write(lastBlock, 0, lastBlock.Length);

                // The rewound decrypted buffer becomes the input for inflation, and it is also the
                // result if inflation is not flagged.
                realInputStream = XmlFileSet.categoryPosition;
                realInputStream.Position = 0;
                memoryStreamIn = XmlFileSet.categoryPosition;
            }

            if ((inflatedFlags & 8) != 0)
            {
                // inflate
                if (XmlFileSet.addressLength == null)
                {
                    if (XmlFileSet.urlDisposed == int.MinValue)
                    {
                        XmlFileSet.addressLength.Capacity = (int)realInputStream.Length * 2;
                    }
                    else
                    {
                        XmlFileSet.addressLength.Capacity = XmlFileSet.urlDisposed;
                    }
                }

                XmlFileSet.addressLength.SetLength(0);
                XmlFileSet.addressLength.Position = 0;
                // DeflateStream expects raw deflate data, with no zlib or gzip header.
                DeflateStream compressionStreamIn = new DeflateStream(realInputStream, CompressionMode.Decompress);
                const int chunkSize = 1000;
                int inputCount = chunkSize;
                byte[] buffer = new byte[chunkSize];

                // Reads in 1000-byte chunks until Read returns 0, appending each chunk to the
                // shared decompression buffer.
                do
                {
                    inputCount = compressionStreamIn.Read(buffer, 0, chunkSize);
                    if (inputCount > 0)
                    {
                        XmlFileSet.addressLength.Write(buffer, 0, inputCount);
                    }
                } while (inputCount > 0);

                memoryStreamIn = XmlFileSet.addressLength;
            }

            if (memoryStreamIn != null)
            {
                // ToArray returns a new array, so the result stays valid after later calls reset
                // the shared buffer.
                return memoryStreamIn.ToArray();
            }
            else
            {
                // When no stage is flagged, the bytes after the flag byte are returned as stored.
                byte[] inputBuffer = new byte[parentSession.Length - parentSession.Position];
                int inputBufferCount = parentSession.Read(inputBuffer, 0, inputBuffer.Length);
                return inputBuffer;
            }
        }
    }
}
