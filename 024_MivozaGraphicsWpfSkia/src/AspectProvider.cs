using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Globalization;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Aspect provider.
    /// </summary>
    internal class AspectProvider
    {
        private static readonly MemoryStream inflateBuffer = new MemoryStream(0);
        private static readonly object syncRoot = new object();
        private static readonly int decryptCapacity;
        private static readonly int inflateCapacity;
        private static readonly MemoryStream decryptBuffer = new MemoryStream(0);
        private static readonly byte headerByte;

        static AspectProvider()
        {
            decryptCapacity = int.MaxValue;
            inflateCapacity = int.MinValue;
        }

        private static string GetAssemblyName(Assembly target)
        {
            // The simple name is the part of the full name before the first comma.
            string fullname = target.FullName;
            int pos = fullname.IndexOf(',');
            if (pos >= 0)
            {
                fullname = fullname.Substring(0, pos);
            }
            return fullname;
        }

        private static byte[] GetPublicKeyToken(Assembly target)
        {
            try
            {
                string fullname = target.FullName;
                int pos = fullname.IndexOf("PublicKeyToken=");
                if (pos < 0)
                {
                    pos = fullname.IndexOf("publickeytoken=");
                }
                if (pos < 0)
                {
                    return null;
                }
                // Skips past the 15 characters of "PublicKeyToken=" to the token value.
                pos = pos + 15;
                // An unsigned assembly shows "null" here, so there is no token to use.
                if ((fullname[pos] == 'n') || (fullname[pos] == 'N'))
                {
                    return null;
                }
                // The token is 16 hex digits, which is 8 bytes. Any parse failure is caught below
                // and yields null.
                string tokenhex = fullname.Substring(pos, 16);
                long token = long.Parse(tokenhex, NumberStyles.HexNumber);
                byte[] keydata = BitConverter.GetBytes(token);
                // BitConverter emits the low byte first on little-endian hosts; reversing restores
                // text order, e.g. "0102030405060708" becomes bytes 01 02 03 04 05 06 07 08.
                Array.Reverse(keydata);
                return keydata;
            }
            catch
            {
            }
            return null;
        }

        internal static byte[] DecodeLocked(Stream target)
        {
            byte[] result;
            // The static buffers are shared between calls, so decoding is serialized on syncRoot.
            Monitor.Enter(syncRoot);
            try
            {
                result = DecodeCore(97L, target);
            }
            finally
            {
                Monitor.Exit(syncRoot);
            }
            return result;
        }

        internal static byte[] Decode(long marker, Stream target)
        {
            try
            {
                return DecodeLocked(target);
            }
            catch (System.Security.HostProtectionException)
            {
                // If the host forbids the lock, decoding runs without it.
                return DecodeCore(97L, target);
            }
        }

        internal static byte[] DecodeCore(long marker, Stream target)
        {
            Stream obj = target;
            MemoryStream instance = null;
            // Runs three times (i = 1..3), discarding the three header bytes that precede the flag
            // byte.
            for (int i = 1; i < 4; i++)
            {
                int x = target.ReadByte();
            }
            // The flag byte is stored bit-inverted; after inversion, bit value 2 selects DES
            // decryption and bit value 8 selects deflate.
            byte code = (byte)target.ReadByte();
            code = (byte)~code;
            if ((code & 2) != 0)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                // The IV and then the key follow the flag byte, 8 bytes each, matching the DES
                // block and key size.
                int c = target.Read(iv, 0, 8);
                des.IV = iv;
                byte[] key = new byte[8];
                int d = target.Read(key, 0, 8);
                bool zero = true;
                foreach (byte k in key)
                {
                    if (k != 0)
                    {
                        zero = false;
                        break;
                    }
                }
                // A stored key of all zero bytes means the key comes from the executing assembly's
                // public key token instead.
                if (zero == true)
                {
                    key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }
                des.Key = key;
                if (decryptBuffer == null)
                {
                    if (decryptCapacity == int.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)target.Length;
                    }
                    else decryptBuffer.Capacity = decryptCapacity;
                }
                // The buffer is static and reused, so it is emptied first. Results leave through
                // ToArray, so callers never hold the shared stream.
                decryptBuffer.SetLength(0);
                ICryptoTransform ct = des.CreateDecryptor();
                int blockBytes = ct.InputBlockSize;
                byte[] byteTemp = new byte[ct.OutputBlockSize];
                byte[] byteIn = new byte[ct.InputBlockSize];
                long position = target.Position;
                // The strict comparison always leaves the final block, of at most one block, for
                // TransformFinalBlock, which removes the padding.
                while (position + blockBytes < target.Length)
                {
                    target.Read(byteIn, 0, blockBytes);
                    int len = ct.TransformBlock(byteIn, 0, blockBytes, byteTemp, 0);
                    decryptBuffer.Write(byteTemp, 0, len);
                    position = position + blockBytes;
                }
                int count = target.Read(byteIn, 0, (int)(target.Length - position));
                byte[] ba = ct.TransformFinalBlock(byteIn, 0, (int)target.Length - (int)position);
                decryptBuffer.Write(ba, 0, ba.Length);
                obj = (Stream)decryptBuffer;
                obj.Position = 0;
                instance = decryptBuffer;
            }
            if ((code & 8) != 0)
            {
                if (inflateBuffer == null)
                {
                    if (inflateCapacity == int.MinValue)
                    {
                        inflateBuffer.Capacity = (int)obj.Length * 2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = inflateCapacity;
                    }
                }
                inflateBuffer.SetLength(0);
                // Reads from the decrypted buffer when both flags are set, otherwise from the
                // source stream.
                DeflateStream ds = new DeflateStream(obj, CompressionMode.Decompress);
                int size = 1000;
                byte[] buffer = new byte[size];
                int bs = 0;
                do
                {
                    bs = ds.Read(buffer, 0, size);
                    if (bs > 0)
                    {
                        inflateBuffer.Write(buffer, 0, bs);
                    }
                } while (bs >= size);
                instance = inflateBuffer;
            }
            if (instance != null)
            {
                byte[] previousVersionResource = instance.ToArray();
                return previousVersionResource;
            }
            else
            {
                // With neither flag set, the rest of the stream after the flag byte is returned as
                // is.
                byte[] previousVersionResource = new byte[(int)target.Length - (int)target.Position];
                int bytesRead = target.Read(previousVersionResource, 0, previousVersionResource.Length);
                return previousVersionResource;
            }
        }

    }
}
