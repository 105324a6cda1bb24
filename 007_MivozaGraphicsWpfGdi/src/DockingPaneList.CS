namespace Mivoza.Graphics.Wpf.Gdi
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Security.Cryptography;
    using System.Reflection;
    using System.Text;

    internal class DockingPaneList
    {
        private static readonly object activeName;
        private static readonly int keywordsDisposed;
        private static readonly int filterID;

        private static readonly MemoryStream cancelCollection;
        private static readonly MemoryStream handlerCollection;

        private static readonly byte activeVariable;

        static DockingPaneList()
        {
            cancelCollection = null;
            handlerCollection = null;
            keywordsDisposed = int.MaxValue;
            filterID = int.MinValue;
            cancelCollection = new MemoryStream(0);
            handlerCollection = new MemoryStream(0);
            
            activeName = new object();
        }

        public DockingPaneList() { }

        private static string ExtractReference(Assembly activeName)
        {
            string name = activeName.FullName;
            int commaIndex = name.IndexOf(',');
            if (commaIndex >= 0)
                name = name.Substring(0, commaIndex);

            return name;
        }

        private static byte[] ProcessMemory(Assembly activeName)
        {
            try
            {
                string fullName = activeName.FullName;

                int tokenIndex = fullName.IndexOf("PublicKeyToken=");
                if (tokenIndex < 0)
                {
                    tokenIndex = fullName.IndexOf("publickeytoken=");
                }

                if (tokenIndex < 0) return null;
                tokenIndex += 15;

                if ((fullName[tokenIndex] == 'n') || (fullName[tokenIndex] == 'N')) return null;

                string tokenText = fullName.Substring(tokenIndex, 16);

                long token = long.Parse(tokenText, global::System.Globalization.NumberStyles.HexNumber);
                byte[] tokenBytes = BitConverter.GetBytes(token);
                Array.Reverse(tokenBytes);

                return tokenBytes;
            }
            catch
            {
            }
            return null;
        }

        internal static byte[] EnableQueue(Stream activeName)
        {
            lock (DockingPaneList.activeName)
            {
                return UnregisterBitmap(97, activeName);
            }
        }

        internal static byte[] FormatAssistant(long activeName, Stream keywordsDisposed)
        {
            try
            {
                return EnableQueue(keywordsDisposed);
            } catch (global::System.Security.HostProtectionException)
            {
                return UnregisterBitmap(97, keywordsDisposed);
            }
        }

        internal static byte[] UnregisterBitmap(long activeName, Stream keywordsDisposed)
        {
            Stream source = keywordsDisposed;
            MemoryStream result = null;

            for (int index = 1; index < 4; index++)
            {
                keywordsDisposed.ReadByte();
            }
            ushort flags = (ushort)keywordsDisposed.ReadByte();
            flags = (ushort)(~flags);

            if ((flags & 0x0002) != 0)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                byte[] iv = new byte[8];
                keywordsDisposed.Read(iv, 0, 8);
                des.IV = iv;


                byte[] key = new byte[8];
                keywordsDisposed.Read(key, 0, 8);
                bool keyIsEmpty = true;
                foreach (byte keyByte in key)
                {
                    if (keyByte != 0)
                    {
                        keyIsEmpty = false;
                        break;
                    }
                }
                if (keyIsEmpty)
                {
                    key = ProcessMemory(Assembly.GetExecutingAssembly());
                }
                des.Key = key;

                if (cancelCollection == null)
                {
                    if (DockingPaneList.keywordsDisposed == int.MaxValue)
                    {
                        cancelCollection.Capacity = (int)keywordsDisposed.Length;
                    }
                    else
                    {
                        cancelCollection.Capacity = DockingPaneList.keywordsDisposed;
                    }
                }

                cancelCollection.Position = 0;

                ICryptoTransform decryptor = des.CreateDecryptor();

                int inputBlockSize = decryptor.InputBlockSize;

                byte[] outputBuffer = new byte[decryptor.OutputBlockSize];
                byte[] inputBuffer = new byte[decryptor.InputBlockSize];

                int position = (int)keywordsDisposed.Position;
                int written;
                while (position + inputBlockSize < keywordsDisposed.Length)
                {
                    keywordsDisposed.Read(inputBuffer, 0, inputBlockSize);

                    written = decryptor.TransformBlock(inputBuffer, 0, inputBlockSize, outputBuffer, 0);
                    cancelCollection.Write(outputBuffer, 0, written);
                    position += inputBlockSize;
                }

                keywordsDisposed.Read(inputBuffer, 0, (int)(keywordsDisposed.Length - position));

                byte[] finalBlock = decryptor.TransformFinalBlock(inputBuffer, 0, (int)(keywordsDisposed.Length - position));
                cancelCollection.Write(finalBlock, 0, finalBlock.Length);

                source = cancelCollection;
                source.Position = 0;
                result = cancelCollection;
            }

            if ((flags & 0x0008) != 0)
            {
                if (handlerCollection == null)
                {
                    if (filterID == int.MinValue)
                    {
                        handlerCollection.Capacity = (int)source.Length * 2;
                    }
                    else
                    {
                        handlerCollection.Capacity = filterID;
                    }
                }

                handlerCollection.Position = 0;

                DeflateStream deflate = new DeflateStream(source, CompressionMode.Decompress);
                int bufferSize = 1000; byte[] buffer = new byte[bufferSize]; int read;
                do
                {
                    read = deflate.Read(buffer, 0, bufferSize);
                    if (read > 0) handlerCollection.Write(buffer, 0, read);
                } while (read >= bufferSize);

                result = handlerCollection;
            }

            if (result != null) return result.ToArray();
            byte[] remaining = new byte[keywordsDisposed.Length - keywordsDisposed.Position];
            keywordsDisposed.Read(remaining, 0, remaining.Length);

            return remaining;
        }
    }
}
