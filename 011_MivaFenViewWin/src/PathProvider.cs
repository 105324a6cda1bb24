/*
 * Decodes a packed byte stream into a byte array. The format is three skipped header bytes, then a
 * flag byte stored bit-inverted, then an optional DES layer and an optional Deflate layer. When
 * the DES flag is set, the IV and key come from the stream, or the key comes from the executing
 * assembly's public key token. The two working MemoryStreams are static and shared by every call.
 * BatchBuild therefore serialises calls under LOCKER, and AllocateDirectory retries without the
 * lock if taking it raises HostProtectionException.
 */
using System;
using System.Security.Cryptography;
using System.IO.Compression;
using System.IO;
using System.Reflection;

namespace MivaFen.View.Win
{
    internal class PathProvider
    {
        #region Methods

        /// <summary>
        /// LOCKER guards the two shared static buffers below.
        /// </summary>
        private static readonly object LOCKER;
        private static readonly int MAX_SIZE;
        private static readonly int MIN_SIZE;
        private static readonly MemoryStream DECRYPT_BUFFER;
        private static readonly MemoryStream DECOMPRESS_BUFFER;
        private static readonly byte FLG_MASK;
        /// <summary>
        /// Both buffers start with zero capacity and grow as they are written. MAX_SIZE and
        /// MIN_SIZE are set to the int extremes.
        /// </summary>
        static PathProvider()
        {
            DECRYPT_BUFFER = null;
            DECOMPRESS_BUFFER = null;
            MAX_SIZE = int.MaxValue;
            MIN_SIZE = int.MinValue;
            DECRYPT_BUFFER = new MemoryStream(0);
            DECOMPRESS_BUFFER = new MemoryStream(0);
            LOCKER = new object();
        }

        public PathProvider()
        {
        }

        /// <summary>
        /// Returns the assembly's simple name, meaning the FullName text before the first comma, or
        /// the whole FullName when it has no comma.
        /// </summary>
        private static string QuoteVector(Assembly lQuoteAssembly)
        {
            string strAssemblyNameStr = lQuoteAssembly.FullName;
            int liStartPos = strAssemblyNameStr.IndexOf(',');
            if (liStartPos >= 0)
            {
                strAssemblyNameStr = strAssemblyNameStr.Substring(0, liStartPos);
            }

            return strAssemblyNameStr;
        }

        /// <summary>
        /// Reads the PublicKeyToken field from the assembly's display name. Adding 15 skips the
        /// "PublicKeyToken=" text. A token starting with 'n' ("null") means the assembly is
        /// unsigned, and the method returns null. The 16 hex digits are parsed into a long, and the
        /// bytes are reversed so they come out in written order. For example, "0123456789abcdef"
        /// gives 01 23 45 67 89 ab cd ef on a little-endian machine. Any exception also yields
        /// null.
        /// </summary>
        private static byte[] UncheckMemory(Assembly lQuoteAssembly)
        {
            try
            {
                string strAssemblyNameStr = lQuoteAssembly.FullName;
                int liStartPosOfKey = strAssemblyNameStr.IndexOf("PublicKeyToken=");
                if (liStartPosOfKey < 0)
                {
                    liStartPosOfKey = strAssemblyNameStr.IndexOf("publickeytoken=");
                }

                if (liStartPosOfKey < 0)
                {
                    return null;
                }

                liStartPosOfKey += 15;
                if (strAssemblyNameStr[liStartPosOfKey] == 'n' || strAssemblyNameStr[liStartPosOfKey] == 'N')
                {
                    return null;
                }

                string lstrKeyBuf = strAssemblyNameStr.Substring(liStartPosOfKey, 16);
                long lnPublicKeyToken = long.Parse(lstrKeyBuf, System.Globalization.NumberStyles.HexNumber);
                byte[] pPublicKeyToken = BitConverter.GetBytes(lnPublicKeyToken);
                Array.Reverse(pPublicKeyToken);
                return pPublicKeyToken;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// The lock is needed because CleanDeployment writes to the static DECRYPT_BUFFER and
        /// DECOMPRESS_BUFFER.
        /// </summary>
        internal static byte[] BatchBuild(Stream stmEncrytedData)
        {
            byte[] binDecData;
            lock (LOCKER)
            {
                binDecData = CleanDeployment(97L, stmEncrytedData);
            }

            return binDecData;
        }

        /// <summary>
        /// arg is not read. If taking the lock throws HostProtectionException, decoding runs
        /// directly without it.
        /// </summary>
        internal static byte[] AllocateDirectory(long arg, Stream stmEncrytedData)
        {
            try
            {
                return BatchBuild(stmEncrytedData);
            }
            catch (System.Security.HostProtectionException)
            {
                return CleanDeployment(97L, stmEncrytedData);
            }
        }

        internal static byte[] CleanDeployment(long key, Stream stmEncrytedData)
        {
            Stream pStream = stmEncrytedData;
            MemoryStream pBuffer = null;
            int i;
            // The loop runs for i = 1, 2 and 3, so it skips exactly three header bytes.
            for (i = 1; i < 4; i++)
            {
                stmEncrytedData.ReadByte();
            }

            // The flag byte is stored inverted: bit 2 selects DES and bit 8 selects Deflate. For
            // example, a stored 0xF5 inverts to 0xFF0A, which sets both bits. At end of stream
            // ReadByte returns -1, which casts to 0xFFFF and inverts to 0, so no layer is applied.
            ushort lnFlags = (ushort)stmEncrytedData.ReadByte();
            lnFlags = (ushort)~lnFlags;
            if ((lnFlags & 2) != 0)
            {
                DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
                byte[] pTmpIV = new byte[8];
                // The next 8 bytes are the DES IV and the 8 after them the key, matching DES's
                // 8-byte block and key sizes.
                int off = stmEncrytedData.Read(pTmpIV, 0, 8);
                DES.IV = pTmpIV;
                byte[] pKeyToken = new byte[8];
                stmEncrytedData.Read(pKeyToken, 0, 8);
                bool bKeyIsZero = true;
                foreach (byte b in pKeyToken)
                {
                    if (b != 0)
                    {
                        bKeyIsZero = false;
                        break;
                    }
                }

                // When the key read from the stream is all zero bytes, the assembly's public key
                // token is used as the key instead.
                if (bKeyIsZero)
                {
                    pKeyToken = UncheckMemory(Assembly.GetExecutingAssembly());
                }

                DES.Key = pKeyToken;
                if (DECRYPT_BUFFER == null)
                {
                    if (MAX_SIZE == int.MaxValue)
                    {
                        DECRYPT_BUFFER.Capacity = (int)stmEncrytedData.Length;
                    }
                    else
                    {
                        DECRYPT_BUFFER.Capacity = MAX_SIZE;
                    }
                }

                // Writing restarts at the start of the shared buffer for each call.
                DECRYPT_BUFFER.Position = 0;
                ICryptoTransform ct = DES.CreateDecryptor();
                long inputBufLen = ct.InputBlockSize;
                int outpuBufLen = ct.OutputBlockSize;
                byte[] plainTextBuf = new byte[ct.OutputBlockSize];
                byte[] binEncBlock = new byte[ct.InputBlockSize];
                long s = stmEncrytedData.Position;
                int tmpCount;
                // Whole blocks are decrypted while more than one block remains, and the rest goes
                // to TransformFinalBlock, which handles the padding. For example, 24 ciphertext
                // bytes give two TransformBlock calls and one final 8-byte block. tmpCount can be
                // smaller than a block because the decryptor may hold one back until it sees the
                // padding.
                while (s + inputBufLen < stmEncrytedData.Length)
                {
                    int offOfStream = stmEncrytedData.Read(binEncBlock, 0, (int)inputBufLen);
                    tmpCount = ct.TransformBlock(binEncBlock, 0, (int)inputBufLen, plainTextBuf, 0);
                    DECRYPT_BUFFER.Write(plainTextBuf, 0, tmpCount);
                    s += inputBufLen;
                }

                int readed = stmEncrytedData.Read(binEncBlock, 0, (int)(stmEncrytedData.Length - s));
                byte[] last = ct.TransformFinalBlock(binEncBlock, 0, (int)(stmEncrytedData.Length - s));
                DECRYPT_BUFFER.Write(last, 0, last.Length);
                pStream = DECRYPT_BUFFER;
                pStream.Position = 0;
                pBuffer = DECRYPT_BUFFER;
            }

            if ((lnFlags & 8) != 0)
            {
                if (DECOMPRESS_BUFFER == null)
                {
                    if (MIN_SIZE == int.MinValue)
                    {
                        DECOMPRESS_BUFFER.Capacity = (int)pStream.Length * 2;
                    }
                    else
                    {
                        DECOMPRESS_BUFFER.Capacity = MIN_SIZE;
                    }
                }

                DECOMPRESS_BUFFER.Position = 0;
                // The Deflate layer reads from the decrypted buffer when DES ran, and otherwise
                // from the input stream at its current position.
                DeflateStream zipStream = new DeflateStream(pStream, CompressionMode.Decompress);
                int BUF_SIZE = 1000;
                byte[] bin = new byte[BUF_SIZE];
                int siz = 0;
                // Reading stops after the first read that returns fewer than BUF_SIZE (1000)
                // bytes.
                do
                {
                    siz = zipStream.Read(bin, 0, BUF_SIZE);
                    if (siz > 0)
                    {
                        DECOMPRESS_BUFFER.Write(bin, 0, siz);
                    }
                }
                while (siz >= BUF_SIZE);
                pBuffer = DECOMPRESS_BUFFER;
            }

            // ToArray returns a copy of the buffer. When neither flag is set, the rest of the
            // input is read as is.
            if (pBuffer != null)
            {
                return pBuffer.ToArray();
            }

            byte[] binData = new byte[stmEncrytedData.Length - stmEncrytedData.Position];
            int intReaded = stmEncrytedData.Read(binData, 0, binData.Length);
            return binData;
        }

        #endregion
    }
}
