/*
 * Decodes a packed resource stream into a byte array. The first three bytes are skipped; the
 * fourth, bitwise inverted, is a flag set where bit value 2 selects DES decryption with an IV and
 * key read from the stream and bit value 8 selects Deflate decompression, run in that order. With
 * neither flag, the rest of the stream is returned as it is. Both stages write into shared static
 * MemoryStreams, so LoadView runs the decoder under one lock.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class MemorySerializer
    {
        private static readonly object syncRoot;
        private static readonly int decryptCapacity;
        private static readonly int inflateCapacity;
        private static readonly MemoryStream decryptBuffer;
        private static readonly MemoryStream inflateBuffer;
        private static readonly byte headerFlag;

        static MemorySerializer()
        {
            MemorySerializer.decryptBuffer = null;
            MemorySerializer.inflateBuffer = null;
            MemorySerializer.decryptCapacity = int.MaxValue;
            MemorySerializer.inflateCapacity = int.MinValue;
            MemorySerializer.decryptBuffer = new MemoryStream(0);
            MemorySerializer.inflateBuffer = new MemoryStream(0);
            MemorySerializer.syncRoot = new object();
        }

        /// <summary>
        /// Returns the part of the assembly's full name before the first comma.
        /// </summary>
        private static string GetSimpleName(Assembly assembly)
        {
            string assemblyVersion = assembly.FullName;
            int cindex = assemblyVersion.IndexOf(',');
            if (cindex >= 0)
            {
                assemblyVersion = assemblyVersion.Substring(0, cindex);
            }
            return assemblyVersion;
        }

        /// <summary>
        /// Finds the PublicKeyToken label in either case, skips its 15 characters, and returns null
        /// when the value starts with n. Otherwise 16 hex digits are parsed into a long, and its
        /// bytes are reversed so that on a little-endian machine they come out in the order
        /// written. Any exception also yields null.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string asmFullName = assembly.FullName;
                int istart = asmFullName.IndexOf("PublicKeyToken=");
                if (istart < 0)
                {
                    istart = asmFullName.IndexOf("publickeytoken=");
                }
                if (istart < 0)
                {
                    return null;
                }
                istart += 15;
                if (asmFullName[istart] == 'n' || asmFullName[istart] == 'N')
                {
                    return null;
                }
                string publicKeyToken = asmFullName.Substring(istart, 16);
                long pkt64 = long.Parse(publicKeyToken, System.Globalization.NumberStyles.HexNumber);
                byte[] pkt8 = BitConverter.GetBytes(pkt64);
                Array.Reverse(pkt8);
                return pkt8;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Takes the lock because JoinNode writes to the static decrypt and inflate buffers.
        /// </summary>
        internal static byte[] LoadView(Stream input)
        {
            byte[] ret;
            lock (MemorySerializer.syncRoot)
            {
                ret = MemorySerializer.JoinNode(97, input);
            }
            return ret;
        }

        /// <summary>
        /// If taking the lock path throws HostProtectionException, the decoder is called again
        /// directly, without the lock.
        /// </summary>
        internal static byte[] FormatResource(long version, Stream input)
        {
            try
            {
                return MemorySerializer.LoadView(input);
            }
            catch (System.Security.HostProtectionException)
            {
                return MemorySerializer.JoinNode(97, input);
            }
        }

        internal static byte[] JoinNode(long version, Stream input)
        {
            Stream s = input;
            MemoryStream m = null;
            for (int fe = 1; fe < 4; fe++)
            {
                input.ReadByte();
            }
            ushort code = (ushort)input.ReadByte();
            // The flags are stored inverted, so the byte is complemented before testing bits.
            code = (ushort)~code;
            if ((code & 2) != 0)
            {
                System.Security.Cryptography.DESCryptoServiceProvider desCSP = new System.Security.Cryptography.DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                int ivRead = input.Read(iv, 0, 8);
                desCSP.IV = iv;
                byte[] k8 = new byte[8];
                ivRead = input.Read(k8, 0, 8);
                bool ikz = true;

                foreach (byte v in k8)
                {
                    if (v != 0)
                    {
                        ikz = false;
                        break;
                    }
                }
                // A key field of all zero bytes means the key comes from the executing assembly's
                // public key token instead.
                if (ikz)
                {
                    k8 = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }
                desCSP.Key = k8;
                if (MemorySerializer.decryptBuffer == null)
                {
                    if (MemorySerializer.decryptCapacity == int.MaxValue)
                    {
                        MemorySerializer.decryptBuffer.Capacity = (int)input.Length;
                    }
                    else
                    {
                        MemorySerializer.decryptBuffer.Capacity = MemorySerializer.decryptCapacity;
                    }
                }
                MemorySerializer.decryptBuffer.Position = 0;
                System.Security.Cryptography.ICryptoTransform ctD = desCSP.CreateDecryptor();
                int step = ctD.InputBlockSize;
                byte[] outBuffer = new byte[ctD.OutputBlockSize];
                byte[] inBuffer = new byte[ctD.InputBlockSize];
                long startPosition = input.Position;
                int position = (int)startPosition;
                int offset = 0;
                // Feeds whole blocks while more than one block is left and sends the remainder to
                // TransformFinalBlock. With 8-byte blocks and 40 bytes left, blocks at 0, 8, 16
                // and 24 go through the loop and the last 8 bytes through the final call. Only res
                // bytes are written, which allows for a block the decryptor holds back until the
                // final call.
                while (position + step < input.Length)
                {
                    int read = input.Read(inBuffer, offset, step);
                    int res = ctD.TransformBlock(inBuffer, 0, step, outBuffer, 0);
                    MemorySerializer.decryptBuffer.Write(outBuffer, 0, res);
                    position = position + step;
                }

                // The remainder must fit in the one-block input buffer.
                int r = input.Read(inBuffer, offset, (int)(input.Length - position));
                byte[] last = ctD.TransformFinalBlock(inBuffer, 0, (int)(input.Length - position));
                MemorySerializer.decryptBuffer.Write(last, 0, last.Length);

                // The decrypted buffer, rewound, becomes the source for the decompression stage.
                s = MemorySerializer.decryptBuffer;
                s.Position = 0;
                m = MemorySerializer.decryptBuffer;
            }

            if ((code & 8) != 0)
            {
                if (MemorySerializer.inflateBuffer == null)
                {
                    if (MemorySerializer.inflateCapacity == int.MinValue)
                    {
                        MemorySerializer.inflateBuffer.Capacity = (int)s.Length * 2;
                    }
                    else
                    {
                        MemorySerializer.inflateBuffer.Capacity = MemorySerializer.inflateCapacity;
                    }
                }
                MemorySerializer.inflateBuffer.Position = 0;
                // Decompresses either the decrypted buffer or the raw input, whichever s points
                // to.
                var ds = new System.IO.Compression.DeflateStream(s, System.IO.Compression.CompressionMode.Decompress);
                int bufLen = 1000;
                byte[] buf = new byte[bufLen];
                int rd;
                do
                {
                    rd = ds.Read(buf, 0, bufLen);
                    if (rd > 0)
                    {
                        MemorySerializer.inflateBuffer.Write(buf, 0, rd);
                    }
                } while (rd >= bufLen);
                m = MemorySerializer.inflateBuffer;
            }

            // ToArray copies the buffer of the last stage that ran.
            if (m != null)
                return m.ToArray();
            // With neither flag set, the remaining bytes are read directly, which needs a stream
            // with Length and Position.
            byte[] bs = new byte[(int)input.Length - (int)input.Position];
            int rr = input.Read(bs, 0, bs.Length);
            return bs;
        }
    }
}
