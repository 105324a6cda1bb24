/*
 * Turns a stream into a byte array after a four-byte header. Three header bytes are skipped, and
 * the fourth, bitwise complemented, holds flags that choose DES decryption and Deflate
 * decompression of the rest. The DES path reads an eight-byte IV and an eight-byte key after the
 * header, and falls back to the executing assembly's public key token when that key is all zero.
 * Intermediate results go into two static MemoryStreams shared by every call, which is why
 * CloseConnection runs ReplaceFile under one lock. SelectAssistant tries that locked path and
 * retries unlocked only when a HostProtectionException escapes it.
 */
using System;

namespace MivaFen.View.Wpf
{
    internal class OptionsContext
    {
        /// <summary>
        /// Lock object guarding the two shared buffers; CloseConnection holds it for a whole
        /// ReplaceFile call.
        /// </summary>
        private static readonly object syncRoot;

        private static readonly int decryptedCapacity;

        private static readonly int inflatedCapacity;

        private static readonly System.IO.MemoryStream decryptedBuffer;

        private static readonly System.IO.MemoryStream inflatedBuffer;

        static OptionsContext()
        {
            decryptedBuffer = null;
            inflatedBuffer = null;
            decryptedCapacity = int.MaxValue;
            inflatedCapacity = int.MinValue;
            // Both buffers start empty and grow as ReplaceFile writes into them. Later calls reuse
            // them rather than recreating them.
            decryptedBuffer = new System.IO.MemoryStream(0);
            inflatedBuffer = new System.IO.MemoryStream(0);
            syncRoot = new object();
        }

        public OptionsContext()
        {
        }

        private static string GetAssemblyShortName(System.Reflection.Assembly listener)
        {
            string result = listener.FullName;
            int index = result.IndexOf(',');

            if (index >= 0)
            {
                result = result.Substring(0, index);
            }
            return result;
        }

        /// <summary>
        /// Gets the public key token of an assembly.
        /// </summary>
        /// <param name="listener">The assembly.</param>
        /// <returns></returns>
        private static byte[] GetPublicKeyToken(System.Reflection.Assembly listener)
        {
            // Any parse failure, such as fewer than sixteen characters after the marker or non-hex
            // digits, falls into the empty catch and yields null.
            try
            {
                string fullAssemblyName = listener.FullName;
                int publicKeyToken = fullAssemblyName.IndexOf("PublicKeyToken=");

                if (publicKeyToken < 0)
                {
                    publicKeyToken = fullAssemblyName.IndexOf("publickeytoken=");
                }

                if (publicKeyToken < 0)
                {
                    return null;
                }

                // 15 is the length of "PublicKeyToken=", so the index now points at the first
                // character of the token value.
                publicKeyToken += 15;

                // An unsigned assembly shows PublicKeyToken=null, which is detected by its first
                // letter.
                if (fullAssemblyName[publicKeyToken] == 'n' || fullAssemblyName[publicKeyToken] == 'N')
                {
                    // null
                    return null;
                }

                string publicKeyTokenString = fullAssemblyName.Substring(publicKeyToken, 16);
                long publicKeyTokenLong = long.Parse(publicKeyTokenString, System.Globalization.NumberStyles.HexNumber);
                // The 16 hex digits parse into one long, and BitConverter gives its bytes in
                // machine order. Reversing them on a little-endian machine restores the digit
                // order, so "0011223344556677" becomes 00 11 22 33 44 55 66 77.
                byte[] publicKeyData = System.BitConverter.GetBytes(publicKeyTokenLong);
                System.Array.Reverse(publicKeyData);
                return publicKeyData;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Reads the data while holding the shared lock.
        /// </summary>
        /// <param name="arguments">The source stream.</param>
        /// <returns></returns>
        internal static byte[] CloseConnection(System.IO.Stream arguments)
        {
            byte[] result;

            object obj;
            // Enter and the Exit in finally bracket the call, so the lock is released even when
            // ReplaceFile throws.
            System.Threading.Monitor.Enter(obj = syncRoot);

            try
            {
                result = ReplaceFile(97L, arguments);
            }
            finally
            {
                System.Threading.Monitor.Exit(obj);
            }

            return result;
        }

        internal static byte[] SelectAssistant(long factory, System.IO.Stream arguments)
        {
            try
            {
                return CloseConnection(arguments);
            }
            catch (System.Security.HostProtectionException)
            {
                // Fallback path: the same read without taking the lock.
                return ReplaceFile(97L, arguments);
            }
        }

        /// <summary>
        /// Reads the data without locking, decrypting and decompressing it as needed.
        /// </summary>
        /// <param name="arguments">The source stream.</param>
        /// <returns></returns>
        internal static byte[] ReplaceFile(long factory, System.IO.Stream arguments)
        {
            System.IO.Stream dataStream = arguments;
            System.IO.MemoryStream decryptedData = null;

            // Header bytes one to three are read and discarded; only the fourth carries flags.
            for (int counter = 1; counter < 4; counter++)
            {
                arguments.ReadByte();
            }

            // ReadByte yields 0 to 255, or -1 at end of stream. After the ushort cast and
            // complement, a byte 0xF5 gives low bits 0x0A, which sets both 0x02 and 0x08. A -1
            // becomes 0xFFFF and then 0, which selects neither step.
            ushort optionsData = (ushort)arguments.ReadByte();
            optionsData = (ushort)~optionsData;

            if ((optionsData & 0x0002) != 0)
            {
                // Use DES cryptography.
                System.Security.Cryptography.DESCryptoServiceProvider cryptoProvider = new System.Security.Cryptography.DESCryptoServiceProvider();
                byte[] initializationVector = new byte[8];
                // The IV is read before the key, so the layout after the header is eight IV bytes,
                // eight key bytes, then ciphertext to the end of the stream.
                int ivLength = arguments.Read(initializationVector, 0, 8);
                cryptoProvider.IV = initializationVector;
                byte[] keyData = new byte[8];
                int keyLength = arguments.Read(keyData, 0, 8);
                bool isKeyDataEmpty = true;

                if (isKeyDataEmpty)
                {
                    foreach (byte nextKeyDataByte in keyData)
                    {
                        if (nextKeyDataByte != 0)
                        {
                            isKeyDataEmpty = false;
                            break;
                        }
                    }
                }

                // A key of eight zero bytes means no stored key, and the executing assembly's
                // public key token is used in its place.
                if (isKeyDataEmpty)
                {
                    // Use the public key.
                    keyData = GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
                }

                cryptoProvider.Key = keyData;

                if (decryptedBuffer == null)
                {
                    if (OptionsContext.decryptedCapacity == int.MaxValue)
                    {
                        decryptedBuffer.Capacity = (int)arguments.Length;
                    }
                    else
                    {
                        decryptedBuffer.Capacity = OptionsContext.decryptedCapacity;
                    }
                }

                // Writing restarts at the start of the shared buffer on each call.
                decryptedBuffer.Position = 0L;
                System.Security.Cryptography.ICryptoTransform cryptoTransform = cryptoProvider.CreateDecryptor();

                int inputBlockSize = cryptoTransform.InputBlockSize;
                int outputBlockSize = cryptoTransform.OutputBlockSize;
                byte[] cryptoOutputData = new byte[cryptoTransform.OutputBlockSize];
                byte[] cryptoInputData = new byte[cryptoTransform.InputBlockSize];
                long endCryptoPosition = arguments.Position;
                int writeOutputDataBlock;

                // Full blocks are transformed while more than one block remains, so the last block
                // always reaches TransformFinalBlock, which removes padding. With 8-byte DES
                // blocks and 24 bytes left, the loop handles two blocks and the final call gets
                // the last eight.
                while (endCryptoPosition + inputBlockSize < arguments.Length)
                {
                    int cryptoInputReadLength = arguments.Read(cryptoInputData, 0, inputBlockSize);
                    writeOutputDataBlock = cryptoTransform.TransformBlock(cryptoInputData, 0, inputBlockSize, cryptoOutputData, 0);
                    decryptedBuffer.Write(cryptoOutputData, 0, writeOutputDataBlock);
                    endCryptoPosition = endCryptoPosition + inputBlockSize;
                }

                // The loop leaves at most one block in the stream, so whatever remains fits the
                // input buffer.
                arguments.Read(cryptoInputData, 0, (int)(arguments.Length - endCryptoPosition));

                byte[] finalCryptoBlockData = cryptoTransform.TransformFinalBlock(cryptoInputData, 0, (int)(arguments.Length - endCryptoPosition));
                decryptedBuffer.Write(finalCryptoBlockData, 0, finalCryptoBlockData.Length);

                // Later steps read from the decrypted buffer, rewound to its start, instead of
                // from the source stream.
                dataStream = decryptedBuffer;
                dataStream.Position = 0L;
                decryptedData = decryptedBuffer;
            }
            if ((optionsData & 0x0008) != 0)
            {
                // Use zip compression
                if (inflatedBuffer == null)
                {
                    if (inflatedCapacity == int.MinValue)
                    {
                        inflatedBuffer.Capacity = (int)dataStream.Length * 2;
                    }
                    else
                    {
                        inflatedBuffer.Capacity = inflatedCapacity;
                    }
                }

                inflatedBuffer.Position = 0L;
                // Inflates from dataStream, which is the decrypted buffer when 0x02 was set, or
                // otherwise the source stream right after the header.
                System.IO.Compression.DeflateStream zipStream = new System.IO.Compression.DeflateStream(dataStream, System.IO.Compression.CompressionMode.Decompress);
                int readZipDataLength = 1000;
                byte[] readZipData = new byte[readZipDataLength];
                int uncompressedReadLength = 0;

                // Decompressed data is copied into the shared inflated buffer in 1000-byte chunks,
                // and the loop continues while a read fills the whole chunk.
                do
                {
                    uncompressedReadLength = zipStream.Read(readZipData, 0, readZipDataLength);

                    if (uncompressedReadLength > 0)
                    {
                        inflatedBuffer.Write(readZipData, 0, uncompressedReadLength);
                    }
                }
                while (uncompressedReadLength >= readZipDataLength);

                decryptedData = inflatedBuffer;
            }

            // Return data.
            if (decryptedData != null)
            {
                // When both steps ran, the inflated buffer is returned, since decryptedData was
                // reassigned to it.
                return decryptedData.ToArray();
            }
            else
            {
                // With neither flag set, the payload is everything left in the source stream after
                // the header, returned as is.
                byte[] returnData = new byte[arguments.Length - arguments.Position];
                arguments.Read(returnData, 0, returnData.Length);
                return returnData;
            }
        }
    }
}
