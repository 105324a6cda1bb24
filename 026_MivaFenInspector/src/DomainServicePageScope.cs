/*
 * Decodes embedded resource streams into byte arrays. Each stream starts with a header whose
 * fourth byte, bit-inverted, holds flags. One bit asks for DES decryption with the IV and key
 * stored next, and another asks for Deflate decompression of the result; with neither bit set, the
 * rest of the stream is returned as is. The two static MemoryStreams are scratch buffers shared by
 * every call. For that reason, ReduceStub first tries the path that holds a lock around the
 * decode, and falls back to an unlocked decode when the host forbids locking.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Security;
using System.Threading;

namespace MivaFen.Inspector
{
    internal class DomainServicePageScope
    {
        /// <summary>
        /// Lock object guarding the shared buffers below.
        /// </summary>
        private static readonly object reasonMap = new object();

        private static readonly MemoryStream previousId = null;
        private static readonly MemoryStream outputMap = null;

        private static readonly int childGenerator = 0x7FFFFFFF;
        private static readonly int propStoreAvailable = unchecked((int)0x80000000);

        private static readonly byte optionsMap;

        static DomainServicePageScope()
        {
            // Zero-capacity streams that grow as they are written: previousId receives decrypted
            // bytes and outputMap decompressed bytes.
            DomainServicePageScope.previousId = new MemoryStream(0);
            DomainServicePageScope.outputMap = new MemoryStream(0);
        }

        /// <summary>
        /// Returns the simple name: the full name up to its first comma, or all of it when there is
        /// no comma.
        /// </summary>
        private static String PublishAddin(Assembly reasonMap)
        {
            string fullName = reasonMap.FullName;
            int commaIndex = fullName.IndexOf(',');
            if (commaIndex >= 0)
                fullName = fullName.Substring(0, commaIndex);
            return fullName;
        }

        /// <summary>
        /// Turns the PublicKeyToken in the assembly's full name into 8 bytes. It returns null when
        /// there is no token, when the token is null, or when parsing fails. Example: the token
        /// 0123456789abcdef parses to 0x0123456789ABCDEF. On a little-endian machine BitConverter
        /// gives the bytes low first, and the reverse puts them back in written order, 01 23 45 67
        /// 89 AB CD EF.
        /// </summary>
        private static byte[] RebuildPackage(Assembly reasonMap)
        {
            try
            {
                string fullName = reasonMap.FullName;
                int index = fullName.IndexOf("PublicKeyToken=");
                if (index < 0)
                    index = fullName.IndexOf("publickeytoken=");

                if (index < 0)
                    return null;
                index += "PublicKeyToken=".Length;

                // PublicKeyToken=null marks an assembly that has no public key.
                if ((fullName[index] == 'n') || (fullName[index] == 'N'))
                    return null;

                string publicKeyToken = fullName.Substring(index, 16);

                long keyToken = Int64.Parse(publicKeyToken, System.Globalization.NumberStyles.HexNumber);
                byte[] data = BitConverter.GetBytes(keyToken);
                Array.Reverse(data);

                return data;
            }
            catch
            {
            }

            return null;
        }


        /// <summary>
        /// Holds the lock for the whole decode, because both shared buffers are overwritten from
        /// position 0.
        /// </summary>
        internal static byte[] UnregisterIcon(Stream reasonMap)
        {
            Monitor.Enter(DomainServicePageScope.reasonMap);
            try
            {
                return InsertSolution(97L, reasonMap);
            }
            finally
            {
                Monitor.Exit(DomainServicePageScope.reasonMap);
            }
        }

        /// <summary>
        /// HostProtectionException is raised where the host bans synchronization; the retry decodes
        /// the same stream without the lock.
        /// </summary>
        internal static byte[] ReduceStub(long reasonMap, Stream childGenerator)
        {
            try
            {
                return UnregisterIcon(childGenerator);
            }
            catch (HostProtectionException)
            {
                return InsertSolution(97L, childGenerator);
            }
        }

        /// <summary>
        /// The header is three ignored bytes followed by one flag byte, which is inverted before
        /// testing. Example: a stored 0xF5 inverts to 0xFF0A, which has bits 0x02 and 0x08 set, so
        /// the data is decrypted and then decompressed.
        /// </summary>
        internal static byte[] InsertSolution(long reasonMap, Stream childGenerator)
        {
            Stream relevantStream = childGenerator;

            MemoryStream decryptedStream = null;

            for (int i = 1; i < 4; ++i)
                childGenerator.ReadByte();

            ushort KeyExtrasFlag = (ushort)childGenerator.ReadByte();

            KeyExtrasFlag = (ushort)~KeyExtrasFlag;

            if ((KeyExtrasFlag & 0x02) != 0)
            {
                DESCryptoServiceProvider stdProvider = new DESCryptoServiceProvider();

                byte[] iv = new byte[8];
                // Eight IV bytes and then eight key bytes follow the flag byte; the ciphertext
                // runs from there to the end of the stream.
                childGenerator.Read(iv, 0, 8);

                stdProvider.IV = iv;

                byte[] mainKey = new byte[8];
                childGenerator.Read(mainKey, 0, 8);

                bool isZeroKey = true;

                foreach (byte key in mainKey)
                {
                    if (key != 0)
                    {
                        isZeroKey = false;
                        break;
                    }
                }

                // When all eight stored key bytes are zero, the key is taken from the assembly's
                // public key token instead.
                if (isZeroKey)
                    mainKey = RebuildPackage(Assembly.GetExecutingAssembly());

                stdProvider.Key = mainKey;

                if (null == previousId)
                    if (DomainServicePageScope.childGenerator == 0x7FFFFFFF)
                        previousId.Capacity = (int)childGenerator.Length;
                    else
                        previousId.Capacity = DomainServicePageScope.childGenerator;

                // Writing restarts at 0 so each call overwrites the shared buffer.
                previousId.Position = 0L;

                ICryptoTransform transform = stdProvider.CreateDecryptor();

                int inputBufferSize = transform.InputBlockSize;
                int outputBufferSize = transform.OutputBlockSize;

                byte[] outputBuffer = new byte[transform.OutputBlockSize];
                byte[] inputBuffer = new byte[transform.InputBlockSize];

                int end = (int)childGenerator.Position;

                // Whole blocks go through TransformBlock while more than one block remains, so the
                // last 1 to 8 bytes reach TransformFinalBlock, which also strips the padding.
                // Example: at position 20 in a 44-byte stream, the blocks at 20 and 28 are
                // processed, and the final 8 bytes from 36 go to TransformFinalBlock.
                while (end + inputBufferSize < childGenerator.Length)
                {
                    int result = childGenerator.Read(inputBuffer, 0, inputBufferSize);

                    int bytesWrittenToOutput = transform.TransformBlock(inputBuffer, 0, inputBufferSize, outputBuffer, 0);

                    previousId.Write(outputBuffer, 0, bytesWrittenToOutput);

                    end += inputBufferSize;
                }

                int input = childGenerator.Read(inputBuffer, 0, (int)(childGenerator.Length - end));

                byte[] finalBuffer = transform.TransformFinalBlock(inputBuffer, 0, (int)(childGenerator.Length - end));

                previousId.Write(finalBuffer, 0, finalBuffer.Length);

                // If decompression is also flagged, it reads the decrypted bytes from the start of
                // previousId.
                relevantStream = previousId;

                relevantStream.Position = 0L;

                decryptedStream = previousId;
            }

            if ((KeyExtrasFlag & 0x08) != 0)
            {
                if (null == outputMap)
                    if (DomainServicePageScope.propStoreAvailable == unchecked((int)0x80000000))
                        DomainServicePageScope.outputMap.Capacity = ((int)relevantStream.Length) * 2;
                    else
                        DomainServicePageScope.outputMap.Capacity = DomainServicePageScope.propStoreAvailable;

                DomainServicePageScope.outputMap.Position = 0L;

                // Reads relevantStream, which is still the raw stream just after the header when
                // no decryption ran.
                DeflateStream compressedStream = new DeflateStream(relevantStream, CompressionMode.Decompress);

                int bufferSize = 1000;
                byte[] buffer = new byte[bufferSize];
                int read;

                // Copies in 1000-byte chunks until a read returns fewer than 1000 bytes.
                do
                {
                    read = compressedStream.Read(buffer, 0, bufferSize);
                    if (read > 0)
                        DomainServicePageScope.outputMap.Write(buffer, 0, read);
                }
                while (read >= bufferSize);

                decryptedStream = DomainServicePageScope.outputMap;
            }

            // decryptedStream points at whichever buffer was filled last; ToArray copies its
            // contents out.
            if (null != decryptedStream)
                return decryptedStream.ToArray();

            // With no flag set, the bytes after the four-byte header are returned unchanged.
            byte[] bytes = new byte[childGenerator.Length - childGenerator.Position];
            int num = childGenerator.Read(bytes, 0, bytes.Length);
            return bytes;
        }
    }
}
