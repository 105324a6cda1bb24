using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Unpacks embedded resources. The fourth header byte, inverted, holds flags: 0x2 means DES
    /// with the IV and key following, and 0x8 means deflate.
    /// </summary>
    internal class QueueHelper
    {
        /// <summary>
        /// The shared buffers are reused by every call, so extraction runs under SyncRoot.
        /// </summary>
        private static readonly object SyncRoot;
        private static readonly System.IO.MemoryStream DecryptedStream;
        private static readonly System.IO.MemoryStream InflatedStream;

        static QueueHelper()
        {
            DecryptedStream = new System.IO.MemoryStream(0);
            InflatedStream = new System.IO.MemoryStream(0);

            SyncRoot = new object();
        }

        #region Private methods

        /// <summary>
        /// Returns the token bytes in hex order, or null when there is no token, the token reads
        /// "null", or parsing throws. Example: token 0123456789abcdef gives 01 23 … EF on
        /// little-endian hosts.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string assemblyName = assembly.FullName;
                int publicKeyTokenStartIndex = assemblyName.IndexOf("PublicKeyToken=");
                if (publicKeyTokenStartIndex < 0)
                {
                    publicKeyTokenStartIndex = assemblyName.IndexOf("publickeytoken=");
                }
                if (publicKeyTokenStartIndex < 0)
                {
                    // no public key token
                    return null;
                }
                // 15 is the length of "PublicKeyToken=".
                publicKeyTokenStartIndex += 15; // skip publickeytoken=
                if (assemblyName[publicKeyTokenStartIndex] == 'n' || assemblyName[publicKeyTokenStartIndex] == 'N')
                    return null;
                string publicKeyToken = assemblyName.Substring(publicKeyTokenStartIndex, 16);
                long tokenValue = long.Parse(publicKeyToken, System.Globalization.NumberStyles.HexNumber);
                byte[] tokenBytes = BitConverter.GetBytes(tokenValue);
                Array.Reverse(tokenBytes);
                return tokenBytes;
            }
            catch
            {
                // ignore
            }

            return null;
        }

        #endregion

        #region Embedded assembly extraction

        internal static byte[] ExtractLocked(Stream stream)
        {
            object syncObject;
            System.Threading.Monitor.Enter(syncObject = QueueHelper.SyncRoot);
            try
            {
                return Extract(97, stream);
            }
            finally
            {
                System.Threading.Monitor.Exit(syncObject);
            }
        }

        /// <summary>
        /// When taking the lock throws HostProtectionException, extraction runs unlocked.
        /// </summary>
        internal static byte[] ExtractResource(long version, Stream stream)
        {
            try
            {
                return ExtractLocked(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                return Extract(97, stream);
            }
        }

        internal static byte[] Extract(long version, Stream stream)
        {
            Stream dataStream = stream;
            MemoryStream result = null;

            int i;
            // Skips three header bytes. The next byte holds the flags, stored inverted.
            for (i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            ushort settings = (ushort)stream.ReadByte();
            settings = (ushort)~settings;
            if ((settings & 0x2) != 0)
            {
                // decrypt
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // get and set initialization vector
                byte[] iv = new byte[8];
                stream.Read(iv, 0, 8);
                des.IV = iv;
                // get key
                byte[] key = new byte[8];
                stream.Read(key, 0, 8);
                bool allzero = true;
                foreach (byte b in key)
                {
                    if (b != 0)
                    {
                        allzero = false;
                        break;
                    }
                }
                // A stored key of all zero bytes is replaced by the assembly's token bytes.
                if (allzero)
                    key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                des.Key = key;

                DecryptedStream.Position = 0;
                ICryptoTransform decryptor = des.CreateDecryptor();
                {
                    int inputBlockSize = decryptor.InputBlockSize;
                    byte[] output = new byte[decryptor.OutputBlockSize];
                    byte[] input = new byte[decryptor.InputBlockSize];
                    int position = (int)stream.Position;
                    // Full blocks go through TransformBlock while more than one block remains, so
                    // the padded tail reaches TransformFinalBlock. Example: 24 bytes left gives
                    // two plain blocks and a final 8.
                    while (position + inputBlockSize < stream.Length)
                    {
                        stream.Read(input, 0, inputBlockSize);
                        int outputBytes = decryptor.TransformBlock(input, 0, inputBlockSize, output, 0);
                        DecryptedStream.Write(output, 0, outputBytes);
                        position += inputBlockSize;
                    }

                    stream.Read(input, 0, (int)(stream.Length - position));
                    {
                        byte[] final = decryptor.TransformFinalBlock(input, 0, (int)(stream.Length - position));
                        DecryptedStream.Write(final, 0, final.Length);
                        // Inflation below then reads the decrypted bytes, not the raw stream.
                        dataStream = DecryptedStream;
                        dataStream.Position = 0;
                        result = DecryptedStream;
                    }
                }
            }

            {
                if ((settings & 0x8) != 0)
                {
                    InflatedStream.Position = 0;
                    DeflateStream s = new DeflateStream(dataStream, CompressionMode.Decompress);
                    int read;
                    int size = 1000;
                    byte[] buffer = new byte[size];
                    do
                    {
                        read = s.Read(buffer, 0, size);
                        if (read > 0)
                            InflatedStream.Write(buffer, 0, read);
                    } while (read >= size);

                    result = InflatedStream;
                }

                // With neither flag set, the rest of the stream is returned unchanged.
                if (result != null)
                {
                    return result.ToArray();
                }
                else
                {
                    byte[] asm = new byte[stream.Length - stream.Position];
                    stream.Read(asm, 0, asm.Length);
                    return asm;
                }
            }
        }

        #endregion
    }
}
