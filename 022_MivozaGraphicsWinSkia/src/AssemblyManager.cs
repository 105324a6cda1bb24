using System;
using System.Security;
using System.Security.Cryptography;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Globalization;

namespace Mivoza.Graphics.Win.Skia
{
    internal class AssemblyManager
    {
        /// <summary>
        /// Returns the part of the full name before the first comma, or the whole name if it has
        /// none.
        /// </summary>
        private static string GetSimpleName(Assembly assembly)
        {
            string fullName = assembly.FullName;
            int num = fullName.IndexOf(',');
            bool flag = num >= 0;
            if (flag)
            {
                fullName = fullName.Substring(0, num);
            }
            return fullName;
        }

        /// <summary>
        /// Returns null if the name has no token, if the token is "null", or if parsing fails.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            byte[] result;
            try
            {
                string fullName = assembly.FullName;
                int num = fullName.IndexOf("PublicKeyToken=");
                bool flag = num < 0;
                if (flag)
                {
                    num = fullName.IndexOf("publickeytoken=");
                }
                bool flag2 = num < 0;
                if (flag2)
                {
                    result = null;
                }
                else
                {
                    // Moves past the 15 characters of "PublicKeyToken=" to the first hex digit.
                    num += 15;
                    bool flag3 = fullName[num] == 'n' || fullName[num] == 'N';
                    if (flag3)
                    {
                        result = null;
                    }
                    else
                    {
                        // Sixteen hex digits give 8 bytes. BitConverter puts the low byte first on
                        // little-endian machines, and the reverse puts the bytes back in written
                        // order. For example, "b77a5c561934e089" becomes b7 7a 5c 56 19 34 e0 89.
                        string value = fullName.Substring(num, 16);
                        long value2 = long.Parse(value, NumberStyles.HexNumber);
                        byte[] bytes = BitConverter.GetBytes(value2);
                        Array.Reverse(bytes);
                        result = bytes;
                    }
                }
            }
            catch
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// The buffers are shared by all calls. The capacity fields begin at MaxValue/MinValue,
        /// which the branches below treat as "not set".
        /// </summary>
        static AssemblyManager()
        {
            AssemblyManager.decryptBuffer = null;
            AssemblyManager.inflateBuffer = null;
            AssemblyManager.decryptCapacity = int.MaxValue;
            AssemblyManager.inflateCapacity = int.MinValue;
            AssemblyManager.decryptBuffer = new MemoryStream(0);
            AssemblyManager.inflateBuffer = new MemoryStream(0);
            AssemblyManager.syncRoot = new object();
        }

        /// <summary>
        /// The lock serializes use of the shared decrypt and inflate buffers.
        /// </summary>
        internal static byte[] JoinPage(Stream input)
        {
            object obj = AssemblyManager.syncRoot;
            byte[] result;
            lock (obj)
            {
                result = AssemblyManager.TestStream(97L, input);
            }
            return result;
        }

        internal static byte[] QuotePage(long key, Stream input)
        {
            byte[] result;
            try
            {
                result = AssemblyManager.JoinPage(input);
            }
            catch (HostProtectionException)
            {
                // If the host forbids the lock, the stream is decoded without it.
                result = AssemblyManager.TestStream(97L, input);
            }
            return result;
        }

        private static readonly object syncRoot;

        /// <summary>
        /// Header layout: three ignored bytes, then a flag byte stored inverted. After inversion,
        /// bit 2 means DES-encrypted and bit 8 means deflate-compressed. For example, a stored 0xF5
        /// becomes 0x0A, so both steps run.
        /// </summary>
        internal static byte[] TestStream(long key, Stream input)
        {
            Stream stream = input;
            MemoryStream output = null;
            for (int i = 1; i < 4; i++)
            {
                input.ReadByte();
            }
            ushort num = (ushort)input.ReadByte();
            num = (ushort)~num;
            bool flag = (num & 2) != 0;
            if (flag)
            {
                DESCryptoServiceProvider descryptoServiceProvider = new DESCryptoServiceProvider();
                // An 8-byte IV comes first, then an 8-byte key.
                byte[] array = new byte[8];
                input.Read(array, 0, 8);
                descryptoServiceProvider.IV = array;
                byte[] array2 = new byte[8];
                input.Read(array2, 0, 8);
                bool flag2 = true;
                foreach (byte b in array2)
                {
                    bool flag3 = b > 0;
                    if (flag3)
                    {
                        flag2 = false;
                        break;
                    }
                }
                // If the stored key bytes are all zero, this assembly's public key token is used
                // as the key instead.
                bool flag4 = flag2;
                if (flag4)
                {
                    array2 = AssemblyManager.GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }
                descryptoServiceProvider.Key = array2;
                bool flag5 = AssemblyManager.decryptBuffer == null;
                if (flag5)
                {
                    bool flag6 = AssemblyManager.decryptCapacity == int.MaxValue;
                    if (flag6)
                    {
                        AssemblyManager.decryptBuffer.Capacity = (int)input.Length;
                    }
                    else
                    {
                        AssemblyManager.decryptBuffer.Capacity = AssemblyManager.decryptCapacity;
                    }
                }
                // The buffer is rewound so this call's output overwrites data from any earlier
                // call.
                AssemblyManager.decryptBuffer.Position = 0L;
                ICryptoTransform cryptoTransform = descryptoServiceProvider.CreateDecryptor();
                int inputBlockSize = cryptoTransform.InputBlockSize;
                int outputBlockSize = cryptoTransform.OutputBlockSize;
                byte[] array3 = new byte[cryptoTransform.OutputBlockSize];
                byte[] array4 = new byte[cryptoTransform.InputBlockSize];
                int num2 = (int)input.Position;
                // Whole blocks are decrypted here. The final block, from 1 to InputBlockSize
                // bytes, is left to TransformFinalBlock, which removes the padding.
                while ((long)(num2 + inputBlockSize) < input.Length)
                {
                    input.Read(array4, 0, inputBlockSize);
                    int num3 = cryptoTransform.TransformBlock(array4, 0, inputBlockSize, array3, 0);
                    AssemblyManager.decryptBuffer.Write(array3, 0, num3);
                    num2 += inputBlockSize;
                }
                input.Read(array4, 0, (int)(input.Length - (long)num2));
                byte[] array5 = cryptoTransform.TransformFinalBlock(array4, 0, (int)(input.Length - (long)num2));
                AssemblyManager.decryptBuffer.Write(array5, 0, array5.Length);
                // The decrypted bytes become the source for the inflate step, or the result if
                // there is no compression.
                stream = AssemblyManager.decryptBuffer;
                stream.Position = 0L;
                output = AssemblyManager.decryptBuffer;
            }
            bool flag7 = (num & 8) != 0;
            if (flag7)
            {
                bool flag9 = AssemblyManager.inflateBuffer == null;
                if (flag9)
                {
                    bool flag10 = AssemblyManager.inflateCapacity == int.MinValue;
                    if (flag10)
                    {
                        AssemblyManager.inflateBuffer.Capacity = (int)stream.Length * 2;
                    }
                    else
                    {
                        AssemblyManager.inflateBuffer.Capacity = AssemblyManager.inflateCapacity;
                    }
                }
                AssemblyManager.inflateBuffer.Position = 0L;
                // This reads from the decrypted buffer when encryption was present, otherwise from
                // the raw input after the header.
                DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress);
                int num6 = 1000;
                byte[] array8 = new byte[num6];
                int bytesRead;
                do
                {
                    bytesRead = deflateStream.Read(array8, 0, num6);
                    bool flag11 = bytesRead > 0;
                    if (flag11)
                    {
                        AssemblyManager.inflateBuffer.Write(array8, 0, bytesRead);
                    }
                }
                while (bytesRead >= num6);
                output = AssemblyManager.inflateBuffer;
            }
            bool flag12 = output != null;
            if (flag12)
            {
                return output.ToArray();
            }
            // With neither flag set, the rest of the input after the header is returned unchanged.
            byte[] array6 = new byte[input.Length - input.Position];
            input.Read(array6, 0, array6.Length);
            return array6;
        }

        private static readonly int decryptCapacity;
        private static readonly int inflateCapacity;
        private static readonly MemoryStream decryptBuffer;
        private static readonly MemoryStream inflateBuffer;
        private static readonly byte reserved;
    }
}
