using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class ImageLayout
    {
        private static readonly object valuesEnabled;
        private static readonly int optionsCollection;
        private static readonly int currentMessage;
        private static readonly MemoryStream currentLog;
        private static readonly MemoryStream firstId;
        private static readonly byte parentFilter;

        static ImageLayout()
        {
            currentLog = null;
            firstId = null;
            optionsCollection = int.MaxValue;
            currentMessage = int.MinValue;
            currentLog = new MemoryStream(0);
            firstId = new MemoryStream(0);
            valuesEnabled = new object();
        }

        /// <summary>
        /// Returns the simple assembly name, the part of FullName before the first comma.
        /// </summary>
        private static string CloneXmlFile(Assembly valuesEnabled)
        {
            string a = valuesEnabled.FullName;
            int b = a.IndexOf(',');
            if (b >= 0)
            {
                a = a.Substring(0, b);
            }
            return a;
        }

        /// <summary>
        /// Returns the public key token as 8 bytes, or null when the name has no token, the token
        /// is "null", or parsing fails.
        /// </summary>
        private static byte[] HideActivity(Assembly valuesEnabled)
        {
            try
            {
                string a = valuesEnabled.FullName;
                int b = a.IndexOf("PublicKeyToken=");
                if (b < 0)
                {
                    b = a.IndexOf("publickeytoken=");
                }
                if (b < 0)
                {
                    return (null);
                }
                // Skips the 15 characters of "PublicKeyToken=".
                b += 15;
                if (a[b] == 'n' || a[b] == 'N')
                {
                    return null;
                }
                string c = a.Substring(b, 16);
                long d = long.Parse(c, NumberStyles.HexNumber);
                byte[] e = BitConverter.GetBytes(d);
                // Reversing turns little-endian BitConverter output into the order the hex digits
                // were written in.
                Array.Reverse(e);
                return (e);
            }
            catch
            {
            }
            return (null);
        }

        /// <summary>
        /// Serializes decoding, because ExitView reuses the shared static buffers currentLog and
        /// firstId.
        /// </summary>
        internal static byte[] BatchBuildForm(Stream valuesEnabled)
        {
            byte[] result;

            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = ImageLayout.valuesEnabled);
            try
            {
                result = ExitView(97, valuesEnabled);
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
            return result;
        }

        internal static byte[] Build(long valuesEnabled, Stream optionsCollection)
        {
            try
            {
                return BatchBuildForm(optionsCollection);
            }
            catch (System.Security.HostProtectionException)
            {
                return ExitView(97, optionsCollection);
            }
        }

        /// <summary>
        /// Stream layout: three skipped bytes, one flag byte stored inverted, then optional IV and
        /// key and the payload.
        /// </summary>
        internal static byte[] ExitView(long valuesEnabled, Stream optionsCollection)
        {
            Stream a = optionsCollection;
            MemoryStream b = null;

            for (int c = 1; c < 4; c++)
            {
                int d = optionsCollection.ReadByte();
            }

            UInt16 e = (UInt16)optionsCollection.ReadByte();
            e = (UInt16)~e;

            // Flag bit 2 marks DES-encrypted data, preceded by an 8-byte IV and an 8-byte key.
            if ((e & 2) != 0)
            {
                DESCryptoServiceProvider f = new DESCryptoServiceProvider();

                byte[] g = new byte[8];

                optionsCollection.Read(g, 0, 8);
                f.IV = g;

                byte[] h = new byte[8];
                int i = optionsCollection.Read(h, 0, 8);
                bool j = true;
                foreach (byte k in h)
                {
                    if (k != 0)
                    {
                        j = false;
                        break;
                    }
                }
                // When the stored key bytes are all zero, the key comes from the executing
                // assembly's public key token.
                if (j)
                {
                    h = HideActivity(Assembly.GetExecutingAssembly());
                }
                f.Key = h;

                currentLog.Position = 0;

                ICryptoTransform l = f.CreateDecryptor();
                int m = l.InputBlockSize;
                int n = l.OutputBlockSize;

                byte[] o = new byte[l.OutputBlockSize];
                byte[] p = new byte[l.InputBlockSize];

                int q = (int)optionsCollection.Position;

                // Whole blocks are transformed while more than one block remains, so the last
                // block goes to TransformFinalBlock to strip padding.
                while (q + m < optionsCollection.Length)
                {
                    int s = optionsCollection.Read(p, 0, m);
                    int t = l.TransformBlock(p, 0, m, o, 0);
                    currentLog.Write(o, 0, t);
                    q += m;
                }

                int u = optionsCollection.Read(p, 0, (int)(optionsCollection.Length - q));
                byte[] v = l.TransformFinalBlock(p, 0, (int)(optionsCollection.Length - q));
                currentLog.Write(v, 0, v.Length);

                // Later steps read the decrypted bytes from the start of the buffer.
                a = currentLog;
                a.Position = 0;

                b = currentLog;
            }

            // Flag bit 8 marks deflate-compressed data, read from the decrypted buffer or the raw
            // stream.
            if ((e & 8) != 0)
            {
                firstId.Position = 0;
                DeflateStream w = new DeflateStream(a, CompressionMode.Decompress);

                int x = 1000;
                byte[] y = new byte[x];
                int z;
                do
                {
                    z = w.Read(y, 0, x);
                    if (z > 0)
                    {
                        firstId.Write(y, 0, z);
                    }
                } while (z >= x);

                b = firstId;
            }

            if (b != null)
            {
                return b.ToArray();
            }

            // With neither flag set, the rest of the stream is returned as is.
            byte[] aa = new byte[optionsCollection.Length - optionsCollection.Position];
            int ab = optionsCollection.Read(aa, 0, aa.Length);
            return (aa);
        }
    }
}
