using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class DialogSite
    {
        private readonly static object lockObject = new object();
        private readonly static MemoryStream decryptedData;
        private readonly static MemoryStream inflatedData;

        static DialogSite()
        {
            DialogSite.decryptedData = new MemoryStream(0);
            DialogSite.inflatedData = new MemoryStream(0);
        }

        private static byte[] GetPublicKeyToken(System.Reflection.Assembly assembly)
        {
#if !(NETFX_CORE || SILVERLIGHT || PocketPC)

            try
            {
                string fullName = assembly.FullName;
                int index = fullName.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    // search for lower case
                    index = fullName.IndexOf("publickeytoken=");
                }
                if (index < 0)
                {
                    return null;
                }
                index += 15;
                if (fullName[index] == 'n' || fullName[index] == 'N')
                {
                    return null;
                }
                string publicKeyToken = fullName.Substring(index, 16);
                long l = long.Parse(publicKeyToken, System.Globalization.NumberStyles.HexNumber);
                var bytes = System.BitConverter.GetBytes(l);
                Array.Reverse(bytes);
                return bytes;
            }
            catch
            {
            }
#endif
            return null;
        }

        internal static byte[] IncreaseConfig(System.IO.Stream stream)
        {
            object syncRoot;
            Monitor.Enter(syncRoot = DialogSite.lockObject);
            byte[] result;
            try
            {
                result = DialogSite.FormatDrive(97L, stream);
            }
            finally
            {
                Monitor.Exit(syncRoot);
            }
            return result;
        }
        internal static byte[] LoadSolution(long key, System.IO.Stream stream)
        {
            try
            {
                return DialogSite.IncreaseConfig(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                // locking not permitted by the host, read without it
                return DialogSite.FormatDrive(97L, stream);
            }
        }

        internal static byte[] FormatDrive(long key, System.IO.Stream stream)
        {
            System.IO.Stream inStream = stream;
            MemoryStream cryptStream = null;
            for (int index = 1; index < 4; index++)
            {
                stream.ReadByte();
            }
            ushort featureFlags = (ushort)stream.ReadByte();
            featureFlags = (ushort)~featureFlags;
            if ((featureFlags & 2) != 0)
            {
                byte[] iv = new byte[8];
                stream.Read(iv, 0, 8);

                DESCryptoServiceProvider cryptService = new DESCryptoServiceProvider();
                cryptService.IV = iv;

                // an empty key means the public key token is used as key
                byte[] buffer = new byte[8];
                stream.Read(buffer, 0, 8);
                bool isEmpty = true;
                for (int index = 0; index < buffer.Length; index++)
                {
                    if (buffer[index] != 0)
                    {
                        isEmpty = false;
                        break;
                    }
                }
                if (isEmpty)
                {
                    buffer = DialogSite.GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
                }
                cryptService.Key = buffer;

                DialogSite.decryptedData.Position = 0;
                System.Security.Cryptography.ICryptoTransform decryptor = cryptService.CreateDecryptor();
                int blockSize = decryptor.InputBlockSize;
                int outputBlockSize = decryptor.OutputBlockSize;

                // do the decryption
                byte[] decrypted = new byte[decryptor.OutputBlockSize];
                byte[] encrypted = new byte[decryptor.InputBlockSize];
                int readPosition = (int)stream.Position;
                while (readPosition + blockSize < stream.Length)
                {
                    int actualRead = stream.Read(encrypted, 0, blockSize);
                    int actualDecrypted = decryptor.TransformBlock(encrypted, 0, blockSize, decrypted, 0);
                    DialogSite.decryptedData.Write(decrypted, 0, actualDecrypted);
                    readPosition += blockSize;
                }
                stream.Read(encrypted, 0, (int)(stream.Length - readPosition));
                // really last block
                var finalBytes = decryptor.TransformFinalBlock(encrypted, 0, (int)(stream.Length - readPosition));
                DialogSite.decryptedData.Write(finalBytes, 0, finalBytes.Length);
                inStream = DialogSite.decryptedData;
                inStream.Position = 0;
                cryptStream = DialogSite.decryptedData;
            }
            if ((featureFlags & 8) != 0)
            {
                DialogSite.inflatedData.Position = 0;
                System.IO.Compression.DeflateStream deflateStream = new System.IO.Compression.DeflateStream(inStream, System.IO.Compression.CompressionMode.Decompress);
                int readChunkLen = 1000;
                byte[] chunk = new byte[readChunkLen];
                int actualRead;
                do
                {
                    actualRead = deflateStream.Read(chunk, 0, readChunkLen);
                    if (actualRead > 0)
                    {
                        DialogSite.inflatedData.Write(chunk, 0, actualRead);
                    }
                } while (actualRead >= readChunkLen);
                cryptStream = DialogSite.inflatedData;
            }
            if (cryptStream != null)
            {
                return cryptStream.ToArray();
            }
            else
            {
                byte[] result = new byte[stream.Length - stream.Position];
                int read = stream.Read(result, 0, result.Length);
                return result;
            }
        }
    }
}
