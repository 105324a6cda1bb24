/*
 * Turns a resource stream into a byte array. After a short header, a flags byte decides whether
 * the rest is DES-decrypted, Deflate-decompressed, both, or returned as it is. Each stage writes
 * to one of two shared static MemoryStreams, so DisposeDrive makes calls take turns through a
 * static lock object. When the stream stores an all-zero key, ConnectGroup supplies one from the
 * executing assembly's public key token.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.View.Win
{
    internal class ConditionResolver
	{
        private static readonly object userDataCollection;
        private static readonly int urlDisposed;
        private static readonly int valuesAvailable;
        private static readonly MemoryStream captionSet;
        private static readonly MemoryStream parentWrapper;
        private static readonly byte variableHeader;


        static ConditionResolver() {
            captionSet = null;
            parentWrapper = null;
            urlDisposed = Int32.MaxValue;
            valuesAvailable = Int32.MinValue;
            captionSet = new MemoryStream(0);
            parentWrapper = new MemoryStream(0);
            userDataCollection = new object();
        }

        /// <summary>
        /// Returns the part of the assembly full name before the first comma, or the whole name
        /// when it has no comma.
        /// </summary>
        private static string EditMethod(Assembly userDataCollection) {
            string text = userDataCollection.FullName;
            int num = text.IndexOf(',');
            if (num >= 0)
                text = text.Substring(0, num);
            return text;
        }

        /// <summary>
        /// Looks for the token label in either of two casings, skips its 15 characters and parses
        /// the next 16 hex digits as one 64-bit value. A token starting with n or N gives null, and
        /// so does any parse failure. On a little-endian machine, reversing the bytes puts them in
        /// written order; for example, "0123456789abcdef" becomes 01 23 45 67 89 ab cd ef.
        /// </summary>
        private static byte[] ConnectGroup(Assembly userDataCollection) {
            try {
                string text = userDataCollection.FullName;
                int num = text.IndexOf("PublicKeyToken=");
                if (num < 0) {
                    num = text.IndexOf("publickeytoken=");
                }
                if (num < 0)
                    return null;
                num += 15;
                if (text[num] == 'n' || text[num] == 'N')
                    return null;
                string text2 = text.Substring(num, 16);
                long value = long.Parse(text2, NumberStyles.HexNumber);
                byte[] array = BitConverter.GetBytes(value);
                Array.Reverse(array);
                return array;
            } catch { }
            return null;
        }

        /// <summary>
        /// The lock is held for the whole decode because ResolveStore reuses the shared static
        /// streams.
        /// </summary>
        internal static byte[] DisposeDrive(Stream userDataCollection) {
            byte[] arg_0C_0;
            object _lockObject;
            System.Threading.Monitor.Enter(_lockObject = ConditionResolver.userDataCollection);
            try {
                arg_0C_0 = ConditionResolver.ResolveStore(97L, userDataCollection);
            } finally {
                System.Threading.Monitor.Exit(_lockObject);
            }
            return arg_0C_0;
        }

        /// <summary>
        /// If taking the lock throws HostProtectionException, the stream is decoded without the
        /// lock.
        /// </summary>
        internal static byte[] BuildReference(long userDataCollection, Stream urlDisposed) {
            try {
                return ConditionResolver.DisposeDrive(urlDisposed);
            } catch (System.Security.HostProtectionException) {
                return ConditionResolver.ResolveStore(97L, urlDisposed);
            }
        }

        internal static byte[] ResolveStore(long userDataCollection, Stream urlDisposed) {
            Stream arg_76_0 = urlDisposed;
            MemoryStream arg_0E_0 = null;

            // Skips three header bytes; the fourth byte, bitwise inverted, holds the flags: bit
            // value 2 means decrypt and bit value 8 means decompress.
            for (int i = 1; i < 4; i++) {
                int dummy = urlDisposed.ReadByte();
            }
            ushort num = (ushort)urlDisposed.ReadByte();
            num = (ushort)(~num);
            if ((num & 2) != 0) {
                // The next 16 bytes are read as the 8-byte IV and the 8-byte key, in that order.
                DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
                byte[] array = new byte[8];
                int x = urlDisposed.Read(array, 0, 8);
                dESCryptoServiceProvider.IV = array;
                byte[] array2 = new byte[8];
                int y = urlDisposed.Read(array2, 0, 8);
                bool flag2 = true;
                foreach (byte b in array2) {
                    if (b != 0) {
                        flag2 = false;
                        break;
                    }
                }
                if (flag2) {
                    array2 = ConditionResolver.ConnectGroup(Assembly.GetExecutingAssembly());
                }
                dESCryptoServiceProvider.Key = array2;
                if (ConditionResolver.captionSet == null) {
                    if (ConditionResolver.urlDisposed == Int32.MaxValue) {
                        ConditionResolver.captionSet.Capacity = (int)urlDisposed.Length;
                    } else
                        ConditionResolver.captionSet.Capacity = ConditionResolver.urlDisposed;
                }
                ConditionResolver.captionSet.Position = 0L;
                ICryptoTransform cryptoTransform = dESCryptoServiceProvider.CreateDecryptor();
                int num2 = cryptoTransform.InputBlockSize;
                int num3 = cryptoTransform.OutputBlockSize;
                byte[] array3 = new byte[cryptoTransform.OutputBlockSize];
                byte[] array4 = new byte[cryptoTransform.InputBlockSize];
                int num4 = (int)urlDisposed.Position;
                // Whole blocks are decrypted only while more than one block remains, so the last
                // block always goes to TransformFinalBlock, which strips the padding. For example,
                // with 8-byte blocks and 40 bytes left, four blocks go through the loop and the
                // fifth is final.
                while (num4 + (long)num2 < urlDisposed.Length) {
                    int z = urlDisposed.Read(array4, 0, num2);
                    int num5 = cryptoTransform.TransformBlock(array4, 0, num2, array3, 0);
                    ConditionResolver.captionSet.Write(array3, 0, num5);
                    num4 += num2;
                }
                int num6 = urlDisposed.Read(array4, 0, (int)(urlDisposed.Length - (long)num4));
                byte[] array5 = cryptoTransform.TransformFinalBlock(array4, 0, (int)(urlDisposed.Length - (long)num4));
                ConditionResolver.captionSet.Write(array5, 0, (int)array5.Length);
                // The decrypted stream is rewound so that decompression, if flagged, reads it from
                // the start.
                arg_76_0 = ConditionResolver.captionSet;
                arg_76_0.Position = 0L;
                arg_0E_0 = ConditionResolver.captionSet;
            }
            if ((num & 8) != 0) {
                if (ConditionResolver.parentWrapper == null) {
                    if (ConditionResolver.valuesAvailable == Int32.MinValue) {
                        ConditionResolver.parentWrapper.Capacity = (int)arg_76_0.Length * 2;
                    }
                    else {
                        ConditionResolver.parentWrapper.Capacity = ConditionResolver.valuesAvailable;
                    }
                }
                ConditionResolver.parentWrapper.Position = 0L;
                DeflateStream deflateStream = new DeflateStream(arg_76_0, CompressionMode.Decompress);
                int num7 = 1000;
                byte[] buffer = new byte[num7];
                int num8;
                // Reads 1000-byte chunks and stops after the first read that returns fewer than
                // 1000 bytes.
                do {
                    num8 = deflateStream.Read(buffer, 0, num7);
                    if (num8 > 0) {
                        ConditionResolver.parentWrapper.Write(buffer, 0, num8);
                    }
                } while (num8 >= num7);
                arg_0E_0 = ConditionResolver.parentWrapper;
            }
            // Returns a copy of the last stage's output. If neither flag is set, the rest of the
            // input is returned directly.
            if (arg_0E_0 != null) {
                return arg_0E_0.ToArray();
            }
            byte[] array7 = new byte[urlDisposed.Length - urlDisposed.Position];
            urlDisposed.Read(array7, 0, array7.Length);
            return array7;
        }
    }
}
