/*
 * Turns a stream with a 4-byte header into plain bytes. The fourth header byte, inverted, holds
 * the flags: bit 2 requests DES decryption and bit 8 requests Deflate decompression. When both are
 * set, decryption runs first and its output feeds decompression. Decrypted and decompressed data
 * go into two static MemoryStream buffers shared by all calls, and LoadVector takes a lock so that
 * only one call uses them at a time. Without either flag, the bytes after the header are returned
 * unchanged.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Reflection;
    using System.Security;
    using System.Security.Cryptography;

    internal class IconInvoker
    {
        /// <summary>
        /// Lock object guarding the shared buffers.
        /// </summary>
        private static readonly object outputToken;

        /// <summary>
        /// Capacity settings for the two buffers. The extreme values chosen in the static
        /// constructor mean that the size is taken from the input.
        /// </summary>
        private static readonly int idInstance;

        private static readonly int valuesEnabled;

        private static readonly MemoryStream rootUrl;

        private static readonly MemoryStream firstPath;

        private static readonly byte variableCount;

        static IconInvoker()
        {
            IconInvoker.rootUrl = null;
            IconInvoker.firstPath = null;
            idInstance = Int32.MaxValue;
            valuesEnabled = Int32.MinValue;

            IconInvoker.rootUrl = new MemoryStream(0);
            IconInvoker.firstPath = new MemoryStream(0);
            outputToken = new object();
        }

        /// <summary>
        /// Returns the simple assembly name, the part before the first comma: for example, "Foo,
        /// Version=..." gives "Foo".
        /// </summary>
        private static string DetachProject(Assembly outputToken)
        {
            string text = outputToken.FullName;
            int num = text.IndexOf(',');

            if (num >= 0)
            {
                text = text.Substring(0, num);
            }

            return text;
        }

        /// <summary>
        /// Parses the 16 hex digits after "PublicKeyToken=" into 8 bytes in written order. For
        /// example, "0123456789abcdef" gives 01 23 45 67 89 AB CD EF once BitConverter's
        /// little-endian bytes are reversed. It returns null when there is no token, when the token
        /// is "null", or when parsing fails.
        /// </summary>
        private static byte[] RebuildTextFile(Assembly outputToken)
        {
            try
            {
                string fullName = outputToken.FullName;
                int num = fullName.IndexOf("PublicKeyToken=");

                if (num < 0)
                {
                    num = fullName.IndexOf("publickeytoken=");
                }

                if (num < 0)
                {
                    return null;
                }

                num += 15;

                if ((fullName[num] == 'n') || (fullName[num] == 'N'))
                {
                    return null;
                }

                string text = fullName.Substring(num, 16);
                long num2 = Int64.Parse(text, System.Globalization.NumberStyles.HexNumber);
                byte[] bytes = BitConverter.GetBytes(num2);
                Array.Reverse(bytes);

                return bytes;
            }
            catch
            {
                return null;
            }
        }

        internal static byte[] LoadVector(Stream outputToken)
        {
            byte[] result;
            lock (IconInvoker.outputToken)
            {
                result = SortCondition(97L, outputToken);
            }
            return result;
        }

        /// <summary>
        /// If taking the lock raises HostProtectionException, the same decoding runs again without
        /// the lock.
        /// </summary>
        internal static byte[] SavePane(long outputToken, Stream idInstance)
        {
            try
            {
                return LoadVector(idInstance);
            }
            catch (HostProtectionException)
            {
                return SortCondition(97L, idInstance);
            }
        }

        internal static byte[] SortCondition(long outputToken, Stream idInstance)
        {
            Stream stream = idInstance;
            MemoryStream memoryStream = null;
            ushort num = 0;
            // Skips the first three header bytes.
            for (int i = 1; i < 4; i++)
            {
                int num2 = idInstance.ReadByte();
            }
            num = (ushort)idInstance.ReadByte();
            num = (ushort)(~num);

            if ((num & 2) != 0)
            {
                DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
                byte[] array = new byte[8];
                int num3 = idInstance.Read(array, 0, 8);
                dESCryptoServiceProvider.IV = array;
                byte[] array2 = new byte[8];
                idInstance.Read(array2, 0, 8);
                bool flag = true;

                for (int j = 0; j < array2.Length; j++)
                {
                    byte b = array2[j];

                    if (b != 0)
                    {
                        flag = false;

                        break;
                    }
                }

                // An all-zero key in the stream is replaced by the executing assembly's public key
                // token bytes.
                if (flag)
                {
                    array2 = IconInvoker.RebuildTextFile(Assembly.GetExecutingAssembly());
                }

                dESCryptoServiceProvider.Key = array2;

                if (rootUrl == null)
                {
                    if (IconInvoker.idInstance == 2147483647)
                    {
                        rootUrl.Capacity = (int)idInstance.Length;
                    }
                    else
                    {
                        rootUrl.Capacity = IconInvoker.idInstance;
                    }
                }

                rootUrl.Position = 0L;
                ICryptoTransform cryptoTransform = dESCryptoServiceProvider.CreateDecryptor();
                int inputBlockSize = cryptoTransform.InputBlockSize;
                byte[] array3 = new byte[cryptoTransform.OutputBlockSize];
                byte[] array4 = new byte[cryptoTransform.InputBlockSize];
                int num4 = (int)idInstance.Position;

                // Transforms whole blocks only while more than one block remains, so the last
                // block always goes to TransformFinalBlock, which removes the padding. For
                // example, with 24 bytes left and 8-byte blocks, 16 bytes go through this loop and
                // the final 8 go through TransformFinalBlock.
                while ((long)(num4 + inputBlockSize) < idInstance.Length)
                {
                    idInstance.Read(array4, 0, inputBlockSize);
                    int num5 = cryptoTransform.TransformBlock(array4, 0, inputBlockSize, array3, 0);
                    rootUrl.Write(array3, 0, num5);
                    num4 += inputBlockSize;
                }

                int num6 = idInstance.Read(array4, 0, (int)(idInstance.Length - num4));
                byte[] array5 = cryptoTransform.TransformFinalBlock(array4, 0, (int)(idInstance.Length - num4));
                rootUrl.Write(array5, 0, array5.Length);
                stream = rootUrl;
                // Rewinds the decrypted buffer so that decompression, if requested, reads it from
                // the start.
                stream.Position = 0L;
                memoryStream = rootUrl;
            }

            if ((num & 8) != 0)
            {
                if (firstPath == null)
                {
                    if (valuesEnabled == -2147483648)
                    {
                        firstPath.Capacity = (int)stream.Length * 2;
                    }
                    else
                    {
                        firstPath.Capacity = valuesEnabled;
                    }
                }

                firstPath.Position = 0L;
                DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress);
                int num7 = 1000;
                byte[] array6 = new byte[num7];
                int num8;

                // Reads in 1000-byte chunks and stops after the first read that returns fewer than
                // 1000 bytes.
                do
                {
                    num8 = deflateStream.Read(array6, 0, num7);

                    if (num8 > 0)
                    {
                        firstPath.Write(array6, 0, num8);
                    }
                }
                while (num8 >= num7);

                memoryStream = firstPath;
            }

            // Returns the contents of whichever shared buffer was written last.
            if (memoryStream != null)
            {
                return memoryStream.ToArray();
            }

            byte[] array7 = new byte[idInstance.Length - idInstance.Position];
            idInstance.Read(array7, 0, array7.Length);

            return array7;
        }
    }
}
