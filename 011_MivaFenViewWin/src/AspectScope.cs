using System;
using System.Diagnostics.SymbolStore;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Unpacks embedded resource streams that may be DES-encrypted, deflate-compressed, or both.
    /// </summary>
    class AspectScope
    {
        private static readonly object syncRoot;
        private static readonly int decryptCapacity;
        private static readonly int inflateCapacity;

        private static readonly MemoryStream decryptBuffer;
        private static readonly MemoryStream inflateBuffer;

        private static readonly byte reserved;

        #region Methods

        static AspectScope()
        {
            decryptBuffer = null;
            inflateBuffer = null;

            decryptCapacity = int.MaxValue;
            inflateCapacity = int.MinValue;

            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
            syncRoot = new Object();
        }

        /// <summary>
        /// Returns the simple name: the part of the full name before the first comma.
        /// </summary>
        private static string GetAssemblyName(Assembly assembly)
        {
            string readCont = assembly.FullName;

            int index = readCont.IndexOf(',');

            if (index >= 0)
            {
                readCont = readCont.Substring(0, index);
            }

            return readCont;
        }

        /// <summary>
        /// Returns the 8-byte token as big-endian bytes, or null if it is missing, "null" or cannot
        /// be parsed.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                // get the full name of the assembly
                string readCont = assembly.FullName;

                int index = readCont.IndexOf("PublicKeyToken=");

                if (index < 0)
                {
                    index = readCont.IndexOf("publickeytoken=");
                }

                if (index < 0)
                {
                    return null;
                }

                // skip past "PublicKeyToken="
                index += 15;

                // if 'n' or 'N' then return null
                if (readCont[index] == 'n' || readCont[index] == 'N')
                {
                    return null;
                }

                // get the 16 character hex value
                string data = readCont.Substring(index, 16);

                // call the built-in parser of hex characters and convert to a long
                long iKey = long.Parse(data, NumberStyles.HexNumber);

                // put the bytes into a byte array
                byte[] bytes = BitConverter.GetBytes(iKey);

                // Reverse the array to be most significant at index 0
                Array.Reverse(bytes);

                return bytes;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Serializes decoding, because every call reuses the same static output buffers.
        /// </summary>
        internal static byte[] UncheckConnection(Stream stream)
        {
            lock (syncRoot)
            {
                return FreeForm(97, stream);
            }
        }

        /// <summary>
        /// key is ignored; decoding always passes 97. Without the lock, the buffers may be shared
        /// between concurrent calls.
        /// </summary>
        internal static byte[] ExtractDomain(long key, Stream stream)
        {
            try
            {
                return UncheckConnection(stream);
            }
            catch (HostProtectionException)
            {
                return FreeForm(97, stream);
            }
        }

        /// <summary>
        /// Stream layout: 3 bytes that are skipped, a flag byte, then, if encrypted, an 8-byte IV,
        /// an 8-byte key and the ciphertext.
        /// </summary>
        internal static byte[] FreeForm(long key, Stream stream)
        {
            Stream resStream = stream;
            MemoryStream returnValues = null;

            for (int counterValue = 1; counterValue < 4; counterValue++)
            {
                int resCode = stream.ReadByte();
            }

            // The flags are stored inverted, so a set bit in the file means the feature is off.
            ushort bitSet = (ushort) stream.ReadByte();

            // invert the flag bits
            bitSet = (ushort) ~bitSet;

            // if bit 2 is on then it is an encrypted stream/file
            if ((bitSet & 2) != 0)
            {
                // get the DES engine from the .NET framework
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();

                byte[] inputBytes = new byte[8];
                int inputSum = stream.Read(inputBytes, 0, 8);

                // set the Initialization Vector (IV) bytes
                provider.IV = inputBytes;

                // read the 8 byte key
                byte[] KEY = new byte[8];
                int permisSum = stream.Read(KEY, 0, 8);

                // an all-zero key means the public key token is used instead
                bool useKey = true;

                foreach (byte theKey in KEY)
                {
                    if (theKey != 0)
                    {
                        useKey = false;
                        break;
                    }
                }

                if (useKey)
                {
                    KEY = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }

                // set the DES key
                provider.Key = KEY;


                if (decryptBuffer == null)
                {
                    if (AspectScope.decryptCapacity == Int32.MaxValue)
                    {
                        decryptBuffer.Capacity = (int) stream.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = AspectScope.decryptCapacity;
                    }
                }

                // Only the position is reset, so a shorter result can leave stale bytes past the
                // end. ToArray returns the whole length.
                decryptBuffer.Position = 0;

                // create the decryptor
                ICryptoTransform cryptoTrans = provider.CreateDecryptor();

                int buffBytes = cryptoTrans.InputBlockSize;
                int buffSum = cryptoTrans.OutputBlockSize;

                // get the temp buffer
                byte[] outputBytes = new byte[cryptoTrans.OutputBlockSize];
                byte[] tempBytes = new byte[cryptoTrans.InputBlockSize];

                // read the rest of the data in the input stream and decrypt it.
                int writeSum = (int) stream.Position;
                int countSum;

                // read the stream multiple times
                while (writeSum + buffBytes < stream.Length)
                {
                    // read one block from the input stream
                    int tempSum = stream.Read(tempBytes, 0, buffBytes);

                    // put the block through the decrypter
                    countSum = cryptoTrans.TransformBlock(tempBytes, 0, buffBytes, outputBytes, 0);

                    // Write the decrypted bytes to the output stream
                    decryptBuffer.Write(outputBytes, 0, countSum);

                    // bump the read count by the block size
                    writeSum += buffBytes;
                }

                // Read the last bytes remaining in the input stream
                int lastSum = stream.Read(tempBytes, 0, (int) (stream.Length - writeSum));

                // decrypt the last bytes in the input stream
                byte[] resBytes = cryptoTrans.TransformFinalBlock(tempBytes, 0, (int) (stream.Length - writeSum));

                // write the last set of plain text
                decryptBuffer.Write(resBytes, 0, resBytes.Length);

                // reset the stream position to the beginning
                resStream = decryptBuffer;
                // Decompression, if enabled, reads the decrypted bytes rather than the raw stream.
                resStream.Position = 0;

                returnValues = decryptBuffer;
            }


            // if bit 8 is on then it is a compressed stream/file
            if ((bitSet & 8) != 0)
            {
                if (inflateBuffer == null)
                {
                    if (inflateCapacity == Int32.MinValue)
                    {
                        inflateBuffer.Capacity = (int) resStream.Length * 2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = inflateCapacity;
                    }
                }

                inflateBuffer.Position = 0;

                DeflateStream zip = new DeflateStream(resStream, CompressionMode.Decompress);

                // now read the contents into the out stream
                int tempSum;


                // keep unzipping the stream until a read returns less than a full buffer
                int tempSum2 = 1000;
                byte[] tempBytes = new byte[tempSum2];

                // The loop stops on the first short read, so it relies on the inflater filling
                // 1000 bytes until it reaches the end.
                do
                {
                    tempSum = zip.Read(tempBytes, 0, tempSum2);

                    if (tempSum > 0)
                    {
                        inflateBuffer.Write(tempBytes, 0, tempSum);
                    }
                } while (tempSum >= tempSum2);


                returnValues = inflateBuffer;
            }


            // With neither flag set, the rest of the stream is returned unchanged.
            if (returnValues != null)
            {
                return returnValues.ToArray();
            }

            byte[] outArr = new byte[stream.Length - stream.Position];
            stream.Read(outArr, 0, outArr.Length);

            return outArr;
        }
        #endregion
    }
}
