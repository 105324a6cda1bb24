/*
 * Turns a packed stream into plain bytes: after a short header it may DES-decrypt the remainder,
 * then may inflate it with Deflate. Whichever stage ran last is returned as an array. The two
 * MemoryStream fields are scratch buffers reused on every call, so IncreaseConfig serializes
 * access through the shared lock object. LoadSolution calls FormatDrive directly, without the
 * lock, only when that locked path throws HostProtectionException. A stored DES key of all zero
 * bytes is replaced by one taken from the executing assembly's public key token.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Reflection;
using System.Globalization;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ContextResolver
    {
        /// <summary>
        /// Monitor target guarding the shared scratch streams below.
        /// </summary>
        private static readonly object lastPropStore;
        private static readonly int userDataSet = int.MaxValue;
        private static readonly int nextFilter = int.MinValue;
        /// <summary>
        /// Buffer for the decrypted bytes, reset rather than reallocated on each call.
        /// </summary>
        private static readonly MemoryStream generatorID = null;
        /// <summary>
        /// Buffer for the inflated bytes, reused in the same way.
        /// </summary>
        private static readonly MemoryStream variableLength = null;
        private static readonly byte previousLog;

        static ContextResolver()
        {
            lastPropStore = new object();
            generatorID = new MemoryStream(0);
            variableLength = new MemoryStream(0);
        }

        private static string SelectOptions(Assembly lastPropStore)
        {
            string codeBase = lastPropStore.FullName;
            int indexA = codeBase.IndexOf(',');
            if (indexA >= 0)
            {
                codeBase = codeBase.Substring(0, indexA);
            }

            return codeBase;
        }

        /// <summary>
        /// Parses the 16 hex digits after the token prefix into a long. It reverses that value's
        /// BitConverter bytes, so on a little-endian machine the most significant byte comes first,
        /// matching the text. Returns null when the token is absent, reads null, or parsing throws.
        /// </summary>
        private static byte[] BuildToolbar(Assembly lastPropStore)
        {
            try
            {
                string codeBase = lastPropStore.FullName;
                int indexA = codeBase.IndexOf("PublicKeyToken=");
                if (indexA < 0)
                {
                    indexA = codeBase.IndexOf("publickeytoken=");
                }
                if (indexA < 0) return null;
                // 15 is the length of the prefix, so indexA now points at the first hex digit.
                indexA += 15;
                if (codeBase[indexA] == 'n' || codeBase[indexA] == 'N') return null;

                string publicKeyToken = codeBase.Substring(indexA, 16);
                long value = long.Parse(publicKeyToken, NumberStyles.HexNumber);
                byte[] contextData = BitConverter.GetBytes(value);
                Array.Reverse(contextData);

                return contextData;
            }
            catch { }

            return null;
        }

        internal static byte[] IncreaseConfig(Stream lastPropStore)
        {
            byte[] result;

            lock (ContextResolver.lastPropStore)
            {
                result = FormatDrive(0x61, lastPropStore);
            }

            return result;
        }

        internal static byte[] LoadSolution(long lastPropStore, Stream userDataSet)
        {
            try { return IncreaseConfig(userDataSet); }
            catch (System.Security.HostProtectionException) { return FormatDrive(0x61, userDataSet); }
        }

        internal static byte[] FormatDrive(long lastPropStore, Stream userDataSet)
        {
            Stream inflatedStream = userDataSet;
            MemoryStream inflatedStreamMS = null;

            // Skips three header bytes; the fourth byte, bitwise inverted, holds the flags tested
            // below. At end of stream ReadByte gives -1, which becomes 0xFFFF and inverts to 0, so
            // neither stage runs.
            for (int i = 1; i < 4; ++i)
            {
                userDataSet.ReadByte();
            }

            ushort magic = (ushort)(userDataSet.ReadByte());
            magic = (ushort)~magic;

            // When bit 0x2 is set, the next 8 bytes are the IV, the following 8 are the key, and
            // the rest is ciphertext.
            if ((magic & 0x2) != 0)
            {
                DESCryptoServiceProvider desCrypto = new DESCryptoServiceProvider();

                byte[] buffer = new byte[8];
                int read = userDataSet.Read(buffer, 0, 8);
                desCrypto.IV = buffer;

                byte[] key = new byte[8];
                read = userDataSet.Read(key, 0, 8);
                bool allZeroes = true;
                foreach (byte value in key)
                {
                    if (value != 0)
                    {
                        allZeroes = false;
                        break;
                    }
                }

                if (allZeroes)
                {
                    key = BuildToolbar(Assembly.GetExecutingAssembly());
                }
                desCrypto.Key = key;

                if (generatorID == null)
                {
                    if (ContextResolver.userDataSet == int.MaxValue)
                    {
                        generatorID.Capacity = (int)userDataSet.Length;
                    }
                    else
                    {
                        generatorID.Capacity = ContextResolver.userDataSet;
                    }
                }

                // Rewinding and truncating empties the reused buffer so that no bytes from an
                // earlier call remain in this result.
                generatorID.Position = 0;
                generatorID.SetLength(0);

                var decryptor = desCrypto.CreateDecryptor();
                var inputBlockSize = decryptor.InputBlockSize;
                var outputBlockSize = decryptor.OutputBlockSize;
                byte[] outputBytes = new byte[outputBlockSize];
                byte[] inputBytes = new byte[inputBlockSize];

                // Whole blocks are fed while more than one block remains, leaving the last 1 to
                // InputBlockSize bytes for TransformFinalBlock. For example, with 8-byte blocks
                // and 24 ciphertext bytes after position p, the loop handles 16 bytes and the
                // final call handles 8.
                int currentPosition = (int)userDataSet.Position;
                while (currentPosition + inputBlockSize < userDataSet.Length)
                {
                    read = userDataSet.Read(inputBytes, 0, inputBlockSize);
                    int decrypted = decryptor.TransformBlock(inputBytes, 0, inputBlockSize, outputBytes, 0);
                    generatorID.Write(outputBytes, 0, decrypted);

                    currentPosition += inputBlockSize;
                }

                read = userDataSet.Read(inputBytes, 0, (int)(userDataSet.Length - currentPosition));
                byte[] finalBuffer = decryptor.TransformFinalBlock(inputBytes, 0, (int)(userDataSet.Length - currentPosition));
                generatorID.Write(finalBuffer, 0, finalBuffer.Length);

                // The decrypted data becomes the input of the inflate step, and it is also the
                // result if inflate is skipped.
                inflatedStream = generatorID;
                inflatedStream.Position = 0;
                inflatedStreamMS = generatorID;
            }

            // When bit 0x8 is set, raw Deflate data is inflated from either the original stream or
            // the decrypted buffer.
            if ((magic & 0x8) != 0)
            {
                if (variableLength == null)
                {
                    if (nextFilter == int.MinValue)
                    {
                        variableLength.Capacity = (int)inflatedStream.Length * 2;
                    }
                    else
                    {
                        variableLength.Capacity = nextFilter;
                    }
                }

                variableLength.Position = 0;
                variableLength.SetLength(0);

                DeflateStream decompressionStream = new DeflateStream(inflatedStream, CompressionMode.Decompress);
                // Output is read in 1000-byte chunks, and the loop ends after the first read that
                // returns fewer bytes than that.
                int count = 1000;
                byte[] buffer = new byte[count];
                int read;
                do
                {
                    read = decompressionStream.Read(buffer, 0, count);
                    if (read > 0) variableLength.Write(buffer, 0, read);
                } while (read >= count);

                inflatedStreamMS = variableLength;
            }

            // ToArray returns a separate copy, so the next call can clear the reused buffer
            // without changing this result.
            if (inflatedStreamMS != null)
            {
                return inflatedStreamMS.ToArray();
            }

            // With neither flag set, the bytes after the header are returned unchanged.
            byte[] result = new byte[userDataSet.Length - userDataSet.Position];
            int readLength = userDataSet.Read(result, 0, result.Length);

            return result;
        }
    }
}
