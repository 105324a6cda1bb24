/*
 * Unpacks a stream made of a short header and a payload that may be DES-encrypted,
 * deflate-compressed, both or neither, and returns the result as a byte array. SortCondition
 * reuses two static MemoryStreams, one for decrypted bytes and one for inflated bytes, and clears
 * them on each call, which is why LoadVector runs it under a lock. When the stream holds an
 * all-zero key, the key is taken from the public key token of the executing assembly, which
 * RebuildTextFile parses.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.IO.Compression;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class ContextStack
    {
        /// <summary>
        /// Both work streams start empty; SortCondition truncates and refills them each time it
        /// uses them.
        /// </summary>
        static ContextStack()
        {
            r_bigStream = null;
            r_smallStream = null;
            r_globalMaximumSize = Int32.MaxValue;
            r_maximumMemoryLoad = Int32.MinValue;
            r_bigStream = new MemoryStream(0); //make empty as default behavior
            r_smallStream = new MemoryStream(0); //make empty as default behavior
            r_lockObject = new Object();
        }

        /// <summary>
        /// Reads the token from the assembly's display name, not from its key data. Example: the
        /// token text 0123456789abcdef parses to one long, and reversing the BitConverter bytes on
        /// a little-endian machine gives 01 23 45 67 89 AB CD EF, which matches the text order. A
        /// missing or null token, or any parse error, yields null.
        /// </summary>
        private static byte[] RebuildTextFile(Assembly assembly)
        {
            // try to extract the token from the full name of the assembly
            try
            {
                string full = assembly.FullName;
                int pktIndex = full.IndexOf("PublicKeyToken=");
                if (pktIndex < 0)
                    pktIndex = full.IndexOf("publickeytoken=");

                if (pktIndex < 0)
                    // no token in the name
                    return null;

                pktIndex += 15; // 15 is the length of "PublicKeyToken=" (beginning of the token)
                if (full[pktIndex] == 'n' || full[pktIndex] == 'N')
                    // token is null: the assembly is not signed
                    return null;

                string pkt = full.Substring(pktIndex, 16); // 16 hex digits of the token
                long value = Int64.Parse(pkt, System.Globalization.NumberStyles.HexNumber);
                byte[] key = BitConverter.GetBytes(value);
                Array.Reverse(key);
                return key;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// The lock stops two callers from writing into the shared static streams at the same time.
        /// </summary>
        internal static byte[] LoadVector(Stream input)
        {
            byte[] result;
            lock (r_lockObject)
            {
                result = SortCondition(97, input);
            }
            return result;
        }

        /// <summary>
        /// If LoadVector raises HostProtectionException, the same unpacking runs again directly,
        /// without the lock.
        /// </summary>
        internal static byte[] SavePane(long length, Stream stream)
        {
            try
            {
                return LoadVector(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                return SortCondition(97, stream);
            }
        }

        internal static byte[] SortCondition(long length, Stream outStream)
        {
            Stream result = outStream;
            MemoryStream resultStream = null;
            int pos;
            // Skips the first three header bytes; the fourth byte holds the flags.
            for (pos = 1; pos < 4; pos++)
            {
                int m = outStream.ReadByte();
            }
            ushort flags = (ushort)outStream.ReadByte();
            // The flags are stored inverted. A stored 0xF5 becomes 0xFF0A here, which sets both
            // 0x02 (decrypt) and 0x08 (inflate). At end of stream ReadByte returns -1, which casts
            // to 0xFFFF and inverts to 0, so neither step runs.
            flags = (ushort)~flags;

            if ((flags & 0x0002) != 0)  // encrypted ?
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8/*des-block*/];
                // The header continues with an 8-byte IV and an 8-byte key, each one DES block
                // long.
                int ivr = outStream.Read(iv, 0, 8);
                des.IV = iv;
                byte[] rawkey = new byte[8/*des-block*/];
                int kr = outStream.Read(rawkey, 0, 8);

                bool isNull = true;
                foreach (byte b in rawkey)
                    if (b != 0) { isNull = false; break; }
                // If there's no key we use the token as the key.
                if (isNull)
                    rawkey = RebuildTextFile(Assembly.GetExecutingAssembly());

                des.Key = rawkey;

                if (r_bigStream == null)
                {
                    if (r_globalMaximumSize == Int32.MaxValue)
                        r_bigStream.Capacity = (int)outStream.Length;
                    else
                        r_bigStream.Capacity = r_globalMaximumSize;
                }
                // The shared stream is reset so that bytes from an earlier call do not remain.
                r_bigStream.Position = 0;
                r_bigStream.SetLength(0);

                ICryptoTransform dt = des.CreateDecryptor();
                int read;
                int inputBlockSize = dt.InputBlockSize;
                int outputBlockSize = dt.OutputBlockSize;
                byte[] blockBuffer = new byte[dt.OutputBlockSize];
                byte[] inputBuffer = new byte[dt.InputBlockSize];
                int index = (int)outStream.Position;
                // Whole blocks are decrypted while more than one block remains. The remainder, up
                // to one full block, goes to TransformFinalBlock, which also strips the padding.
                while (index + inputBlockSize < outStream.Length)
                {
                    outStream.Read(inputBuffer, 0, inputBlockSize);
                    int r = dt.TransformBlock(inputBuffer, 0, inputBlockSize, blockBuffer, 0);
                    r_bigStream.Write(blockBuffer, 0, r);
                    index = index + inputBlockSize;
                }
                read = outStream.Read(inputBuffer, 0, (int)(outStream.Length - index));
                byte[] inputbuf = dt.TransformFinalBlock(inputBuffer, 0, (int)(outStream.Length - index));
                r_bigStream.Write(inputbuf, 0, inputbuf.Length);
                // The decrypted data becomes the input for the decompression step below.
                result = r_bigStream;
                result.Position = 0;
                resultStream = r_bigStream;
            }

            if ((flags & 0x0008) != 0)  // compressed ?
            {
                if (r_smallStream == null)
                {
                    if (r_maximumMemoryLoad == Int32.MinValue)
                        r_smallStream.Capacity = (int)result.Length * 2;
                    else
                        r_smallStream.Capacity = r_maximumMemoryLoad;
                }
                r_smallStream.Position = 0;
                r_smallStream.SetLength(0);
                // Inflates the decrypted stream or, when the payload was not encrypted, the
                // original input from its current position.
                DeflateStream dfs = new DeflateStream(result, CompressionMode.Decompress);
                int blockSize = 1000;
                byte[] block = new byte[blockSize];
                int blockRead;
                do
                {
                    blockRead = dfs.Read(block, 0, blockSize);
                    if (blockRead > 0)
                        r_smallStream.Write(block, 0, blockRead);
                } while (blockRead >= blockSize);
                resultStream = r_smallStream;
            }

            // resultStream holds the last stage that ran, so for compressed data the inflated
            // bytes are returned.
            if (resultStream != null)
                return resultStream.ToArray();

            //Save input into a buffer and send it back.
            byte[] finalBuffer = new byte[outStream.Length - outStream.Position];
            // When neither flag is set, the bytes left after the header are copied unchanged.
            int r0 = outStream.Read(finalBuffer, 0, finalBuffer.Length);
            return finalBuffer;
        }

        /// <summary>
        /// Returns the simple name, which is the part of the full name before the first comma.
        /// </summary>
        private static string DetachProject(Assembly assembly)
        {
            string name = assembly.FullName;
            int index = name.IndexOf(',');
            if (index >= 0) name = name.Substring(0, index);
            return name;
        }

        private static readonly object r_lockObject;
        private static readonly int r_globalMaximumSize;
        private static readonly int r_maximumMemoryLoad;
        private static readonly MemoryStream r_bigStream;
        private static readonly MemoryStream r_smallStream;
        private static readonly byte r_isUsingVirtualMemory;
    }
}
