/*
 * Decodes a resource stream made of a header and a payload that may be DES-encrypted,
 * deflate-compressed, both or neither. ResolveStream calls ClearBitmap, which runs PrintPlugin
 * under a lock on a shared object. If a HostProtectionException escapes, ResolveStream calls
 * PrintPlugin again without the lock. PrintPlugin reads a flag byte, decrypts into the static
 * currentGenerator buffer when one bit is set, and then inflates into the static lastMessage
 * buffer when another bit is set. It returns a copy of the buffer it filled last, or the raw
 * remaining bytes when neither bit is set.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Globalization;

namespace Mivoza.Graphics.Win.Skia
{
    internal class WindowTree
    {
        /// <summary>
        /// Lock object for ClearBitmap, so that one locked call at a time writes the shared static
        /// buffers.
        /// </summary>
        static readonly object uriToken;
        /// <summary>
        /// Capacity hints for the two buffers. The sentinels int.MaxValue and int.MinValue mean no
        /// hint, in which case the input length is used instead.
        /// </summary>
        private static readonly int userDataEnabled;
        private static readonly int childPath;
        private static readonly MemoryStream currentGenerator;
        private static readonly MemoryStream lastMessage;
        private static readonly byte lockHandle;

        static WindowTree()
        {
            WindowTree.currentGenerator = null;
            WindowTree.lastMessage = null;
            WindowTree.userDataEnabled = int.MaxValue;
            WindowTree.childPath = int.MinValue;
            WindowTree.currentGenerator = new MemoryStream(0);
            WindowTree.lastMessage = new MemoryStream(0);
            WindowTree.uriToken = new object();
        }


        /// <summary>
        /// Returns the simple name of the assembly, which is the part of FullName before the first
        /// comma, or the whole FullName if it contains no comma.
        /// </summary>
        private static string RegisterDisk(Assembly uriToken) 
        {
            var text = uriToken.FullName;
            var num = text.IndexOf(',');

            if (num >= 0)
            {
                text = text.Substring(0, num);
            }

            return (text);
        }


        /// <summary>
        /// Parses the 16 hex digits after PublicKeyToken= into 8 bytes, reversed so that on a
        /// little-endian machine the bytes follow the order of the hex text. Returns null when
        /// there is no token, when the token reads null, or when parsing throws.
        /// </summary>
        private static byte[] NavigateXmlFile(Assembly uriToken) 
        {
            try
            {
                var fullName = uriToken.FullName;
                var num = fullName.IndexOf("PublicKeyToken=");

                if (num < 0)
                {
                    num = fullName.IndexOf("publickeytoken=");
                }

                if (num < 0)
                {
                    return (null);
                }

                // 15 is the length of "PublicKeyToken=", so num now points at the first hex digit.
                num += 15;

                // An assembly without a strong name shows PublicKeyToken=null, and a leading n or
                // N marks that case.
                if ((fullName[num] == 'n') || (fullName[num] == 'N'))
                {
                    return (null);
                }

                var s = fullName.Substring(num, 16);
                var value = long.Parse(s, NumberStyles.HexNumber);
                var bytes = BitConverter.GetBytes(value);

                Array.Reverse(bytes);

                return (bytes);
            }
            catch
            {
            }

            return null;
        }


        internal static byte[] ClearBitmap(Stream uriToken) 
        {
            byte[] result;

            lock (WindowTree.uriToken)
            {
                result = WindowTree.PrintPlugin(97L, uriToken);
            }

            return result;
        }


        internal static byte[] ResolveStream(long uriToken, Stream userDataEnabled) 
        {
            var result = default(byte[]);

            try
            {
                result = WindowTree.ClearBitmap(userDataEnabled);
            }
            catch (System.Security.HostProtectionException)
            {
                // If the locked call throws HostProtectionException, the same stream is decoded
                // again without taking the lock.
                result = WindowTree.PrintPlugin(97L, userDataEnabled);
            }

            return (result);
        }


        internal static byte[] PrintPlugin(long uriToken, Stream userDataEnabled) 
        {
            var stream = userDataEnabled;
            MemoryStream memoryStream = null;

            // Skips three header bytes, whose values are not used.
            for (int num = 1; num < 4; num++)
            {
                var num2 = userDataEnabled.ReadByte();
            }

            // The fourth header byte stores the flags inverted. After complementing, bit value 2
            // selects decryption and bit value 8 selects inflation. For example, a stored 0xF5
            // becomes 0xFF0A, which sets both bits.
            ushort num3 = ((ushort)userDataEnabled.ReadByte());
            num3 = ((ushort)~(ushort)num3);

            if ((num3 & 2) != 0)
            {
                var dESCryptoServiceProvider = new System.Security.Cryptography.DESCryptoServiceProvider();
                var array = new byte[8];
                // After the flag byte come an 8-byte DES IV and an 8-byte DES key.
                var num4 = userDataEnabled.Read(array, 0, 8);
                dESCryptoServiceProvider.IV = array;
                var array2 = new byte[8];
                var num5 = userDataEnabled.Read(array2, 0, 8);

                bool flag = true;

                foreach (var t in array2)
                {
                    if (t != 0)
                    {
                        flag = false;

                        break;
                    }
                }

                // When all eight stored key bytes are zero, the key is taken instead from the
                // running assembly's public key token through NavigateXmlFile.
                if (flag)
                {
                    array2 = NavigateXmlFile(Assembly.GetExecutingAssembly());
                }

                dESCryptoServiceProvider.Key = array2;

                if (WindowTree.currentGenerator == null)
                {
                    if (WindowTree.userDataEnabled == int.MaxValue)
                    {
                        WindowTree.currentGenerator.Capacity = (int)userDataEnabled.Length;
                    }
                    else
                    {
                        WindowTree.currentGenerator.Capacity = WindowTree.userDataEnabled;
                    }
                }

                // Writing starts at the beginning of the shared buffer on every call.
                WindowTree.currentGenerator.Position = 0L;
                var iCryptoTransform = dESCryptoServiceProvider.CreateDecryptor();
                int num6 = iCryptoTransform.InputBlockSize;
                int outputBlockSize = iCryptoTransform.OutputBlockSize;
                var array3 = new byte[iCryptoTransform.OutputBlockSize];
                var array4 = new byte[iCryptoTransform.InputBlockSize];
                int num7 = (int)userDataEnabled.Position;

                // Whole blocks go through TransformBlock only while more than one block's worth
                // remains, so the last block, full or partial, reaches TransformFinalBlock, which
                // removes the padding. With 8-byte DES blocks and 20 bytes left, two blocks pass
                // through the loop and the last 4 bytes go to the final call.
                while (num7 + num6 < userDataEnabled.Length)
                {
                    int num8 = userDataEnabled.Read(array4, 0, num6);
                    int num9 = iCryptoTransform.TransformBlock(array4, 0, num6, array3, 0);
                    WindowTree.currentGenerator.Write(array3, 0, num9);
                    num7 += num6;
                }

                var num10 = userDataEnabled.Read(array4, 0, (int)(userDataEnabled.Length - num7));
                var array5 = iCryptoTransform.TransformFinalBlock(array4, 0, (int)(userDataEnabled.Length - num7));
                WindowTree.currentGenerator.Write(array5, 0, array5.Length);
                // If inflation is also flagged, it reads from the decrypted buffer rather than
                // from the input.
                stream = WindowTree.currentGenerator;
                stream.Position = 0L;
                memoryStream = WindowTree.currentGenerator;
            }

            if ((num3 & 8) != 0)
            {
                if (WindowTree.lastMessage == null)
                {
                    if (WindowTree.childPath == int.MinValue)
                    {
                        WindowTree.lastMessage.Capacity = (int)stream.Length * 2;
                    }
                    else
                    {
                        WindowTree.lastMessage.Capacity = WindowTree.childPath;
                    }
                }

                WindowTree.lastMessage.Position = 0L;
                // The read loop stops at the first read that returns fewer than 1000 bytes.
                var deflateStream = new System.IO.Compression.DeflateStream(stream, System.IO.Compression.CompressionMode.Decompress);
                int num11 = 1000;
                var array6 = new byte[num11];
                int num12;

                do
                {
                    num12 = deflateStream.Read(array6, 0, num11);

                    if (num12 > 0)
                    {
                        WindowTree.lastMessage.Write(array6, 0, num12);
                    }
                }
                while (num12 >= num11);

                memoryStream = WindowTree.lastMessage;
            }

            if (memoryStream != null)
            {
                // ToArray copies the buffer's contents, so the caller gets its own array rather
                // than the shared stream.
                return (memoryStream.ToArray());
            }

            // With neither flag set, the rest of the input after the header is returned unchanged.
            var array7 = new byte[userDataEnabled.Length - userDataEnabled.Position];
            userDataEnabled.Read(array7, 0, array7.Length);
            return array7;
        }
    }
}
