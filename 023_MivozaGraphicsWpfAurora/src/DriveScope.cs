/*
 * Turns a header-prefixed input stream into a byte array by optionally DES-decrypting the data,
 * optionally Deflate-inflating it, or otherwise returning the rest unchanged. A flag byte in the
 * header chooses the steps; when both are set, inflation reads the decrypted output. Decryption
 * and inflation write into two static MemoryStreams that every call reuses. LoadEditor holds
 * syncRoot for a whole InsertPartition call to keep callers apart. DeployTextFile falls back to an
 * unlocked call when the locked one throws HostProtectionException.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Globalization;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class DriveScope
    {
        static readonly object syncRoot;
        static readonly int decryptedCapacity = Int32.MaxValue;
        static readonly int inflatedCapacity = Int32.MinValue;
        /// <summary>
        /// Created once in the static constructor and cleared at the start of each decryption or
        /// inflation, so a call's output survives only through the array InsertPartition returns.
        /// </summary>
        static readonly MemoryStream inflatedStream = null, decryptedStream = null;

        static DriveScope()
        {
            syncRoot = new object();
            inflatedStream = new MemoryStream(0);
            decryptedStream = new MemoryStream(0);
        }

        private static string GetSimpleName(Assembly assembly)
        {
            string fullName;
            fullName = assembly.FullName;
            int num = fullName.IndexOf(',');
            if (num >= 0)
            {
                fullName = fullName.Substring(0, num);
            }
            return fullName;
        }

        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            byte[] publicKeyToken = null;
            try
            {
                string name = assembly.FullName;
                int index = name.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    index = name.IndexOf("publickeytoken=");
                }
                if (index < 0)
                {
                    return null;
                }
                // 15 is the length of "PublicKeyToken=", so index now points at the token's first
                // character; a "null" value returns null.
                index += 15;
                if (name[index] == 'n' || name[index] == 'N')
                    return null;
                // Parses 16 hex digits as one 64-bit number; GetBytes followed by Reverse restores
                // the written order on a little-endian machine, e.g. "0123456789abcdef" becomes 01
                // 23 45 67 89 AB CD EF. Any exception, such as too few characters, leaves the
                // result null.
                string tokenString = name.Substring(index, 16);
                long token = long.Parse(tokenString, NumberStyles.HexNumber);
                publicKeyToken = BitConverter.GetBytes(token);
                Array.Reverse(publicKeyToken);
            }
            catch
            {
            }
            return publicKeyToken;
        }

        internal static byte[] LoadEditor(Stream stream)
        {
            byte[] data;
            lock (DriveScope.syncRoot)
            {
                data = InsertPartition(97L, stream);
            }
            return data;
        }

        /// <summary>
        /// Tries the locked path first and, only on HostProtectionException, calls InsertPartition
        /// directly without taking syncRoot.
        /// </summary>
        internal static byte[] DeployTextFile(long junk, Stream stream)
        {
            byte[] result;
            try
            {
                result = DriveScope.LoadEditor(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                result = DriveScope.InsertPartition(97L, stream);
            }
            return result;
        }

        internal static byte[] InsertPartition(long junk, Stream stream)
        {
            Stream stm = stream;
            int num;
            MemoryStream memoryStream = null;
            // Skips three header bytes whose values are never used.
            for (num = 1; num < 4; num++)
            {
                int i = stream.ReadByte();
            }
            // The flag byte is stored complemented: 0xF5 becomes 0xFF0A, which sets bit 2
            // (decrypt) and bit 8 (inflate). At end of stream ReadByte gives -1, which turns into
            // 0 after ~, so neither step runs.
            ushort num2 = (ushort)stream.ReadByte();
            num2 = (ushort)~num2;
            if ((num2 & 2) != 0)
            {
                DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
                byte[] array = new byte[8];
                stream.Read(array, 0, 8);
                dESCryptoServiceProvider.IV = array;
                byte[] array2 = new byte[8];
                stream.Read(array2, 0, 8);
                bool isEmpty = true;
                foreach (byte b in array2)
                {
                    if (b != 0)
                    {
                        isEmpty = false;
                        break;
                    }
                }
                // When every stored key byte is zero, the key comes from the executing assembly's
                // public key token instead.
                if (isEmpty)
                {
                    array2 = DriveScope.GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }
                dESCryptoServiceProvider.Key = array2;
                if (decryptedStream == null)
                {
                    if (DriveScope.decryptedCapacity == Int32.MaxValue)
                    {
                        decryptedStream.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        decryptedStream.Capacity = DriveScope.decryptedCapacity;
                    }
                }
                decryptedStream.Position = 0L;
                decryptedStream.SetLength(0L);
                ICryptoTransform cryptoTransform = dESCryptoServiceProvider.CreateDecryptor();
                int inputBlockSize = cryptoTransform.InputBlockSize;
                int outputBlockSize = cryptoTransform.OutputBlockSize;
                byte[] array3 = new byte[cryptoTransform.OutputBlockSize];
                byte[] array4 = new byte[cryptoTransform.InputBlockSize];
                int num4 = (int)stream.Position;
                int num5;
                // Decrypts whole blocks while more than one block remains and keeps the last for
                // TransformFinalBlock, which removes padding. With 8-byte blocks, Position 20 and
                // Length 44, blocks start at 20 and 28; the loop stops at 36, and those final 8
                // bytes go to TransformFinalBlock.
                for (; num4 + inputBlockSize < stream.Length; num4 += inputBlockSize)
                {
                    int i = stream.Read(array4, 0, inputBlockSize);
                    num5 = cryptoTransform.TransformBlock(array4, 0, inputBlockSize, array3, 0);
                    decryptedStream.Write(array3, 0, num5);
                }
                stream.Read(array4, 0, (int)(stream.Length - (long)num4));
                byte[] array5 = cryptoTransform.TransformFinalBlock(array4, 0, (int)(stream.Length - (long)num4));
                decryptedStream.Write(array5, 0, array5.Length);
                // Rewinds the decrypted data so that inflation, when flagged, reads it from the
                // start.
                stm = decryptedStream;
                stm.Position = 0L;
                memoryStream = decryptedStream;
            }
            if ((num2 & 8) != 0)
            {
                if (inflatedStream == null)
                {
                    if (DriveScope.inflatedCapacity == Int32.MinValue)
                    {
                        inflatedStream.Capacity = (int)stm.Length * 2;
                    }
                    else
                    {
                        inflatedStream.Capacity = DriveScope.inflatedCapacity;
                    }
                }
                inflatedStream.Position = 0L;
                inflatedStream.SetLength(0L);
                // stm is the decrypted stream when bit 2 was set, otherwise the input stream at
                // its current position.
                DeflateStream deflateStream = new DeflateStream(stm, CompressionMode.Decompress);
                int num6 = 1000;
                byte[] buffer = new byte[num6];
                int count;
                // Copies in 1000-byte chunks until Read returns 0 at the end of the compressed
                // data.
                do
                {
                    count = deflateStream.Read(buffer, 0, num6);
                    if (count > 0)
                    {
                        inflatedStream.Write(buffer, 0, count);
                    }
                }
                while (count > 0);
                memoryStream = inflatedStream;
            }
            if (memoryStream != null)
            {
                // ToArray copies the shared stream's contents, so later calls that clear it leave
                // this array unchanged.
                return memoryStream.ToArray();
            }
            {
                // With neither flag set, the input bytes remaining after the header are returned
                // as stored.
                byte[] data = new byte[stream.Length - stream.Position];
                int i = stream.Read(data, 0, data.Length);
                return data;
            }
        }
    }
}
