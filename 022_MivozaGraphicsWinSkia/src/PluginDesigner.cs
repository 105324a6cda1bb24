using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using BinaryWriter = System.IO.Compression.DeflateStream;
using CompressionMode = System.IO.Compression.CompressionMode;

namespace Mivoza.Graphics.Win.Skia
{
    internal class PluginDesigner
    {
        static readonly object activeReason;
        static readonly int reasonPosition;
        static readonly int activeUri;
        static readonly MemoryStream previousManager = null;
        static readonly MemoryStream syncObjectCount = null;
        static readonly byte nodeHandle;

        static PluginDesigner()
        {
            reasonPosition = int.MaxValue;
            activeUri = int.MinValue;
            previousManager = new MemoryStream(0);
            syncObjectCount = new MemoryStream(0);
            activeReason = new object();
        }

        public PluginDesigner()
        {
        }

        /// <summary>
        /// Returns the simple name, which is everything before the first comma of the full name.
        /// </summary>
        static string ExtractFile(Assembly activeReason)
        {
            string target = activeReason.FullName;
            int index = target.IndexOf(',');
            if (index >= 0)
            {
                target = target.Substring(0, index);
            }
            return target;
        }

        /// <summary>
        /// Returns the 8-byte public key token from the full name. It returns null when there is no
        /// token, when the token is "null", or when parsing fails.
        /// </summary>
        static byte[] ViewAssistant(Assembly activeReason)
        {
            try
            {
                string fullName = activeReason.FullName;

                int index = fullName.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    index = fullName.IndexOf("publickeytoken=");
                }
                if (index < 0)
                {
                    return null;
                }

                // 15 is the length of "PublicKeyToken=", so the index now points at the first hex
                // digit.
                index += 15;
                if (fullName[index] == 'n' || fullName[index] == 'N')
                {
                    return null;
                }
                string tokenText = fullName.Substring(index, 16);
                long tokenValue = long.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
                byte[] token = BitConverter.GetBytes(tokenValue);
                // BitConverter writes little-endian on these platforms, so reversing the bytes
                // restores the order as written. For example, "0123456789abcdef" becomes 01 23 45
                // 67 89 ab cd ef.
                Array.Reverse(token);
                return token;
            }
            catch
            { }
            return null;
        }

        internal static byte[] OpenDialog(Stream activeReason)
        {
            byte[] data;
            // The lock serializes use of the shared static memory streams, which every call
            // reuses.
            lock (PluginDesigner.activeReason)
            {
                data = ReplaceTeltanex(97L, activeReason);
            }
            return data;
        }

        internal static byte[] RemoveDrive(long activeReason, Stream reasonPosition)
        {
            try
            {
                return OpenDialog(reasonPosition);
            }
            catch (System.Security.HostProtectionException)
            {
                // If the host refuses the locked path with HostProtectionException, the same read
                // runs without the lock.
                return ReplaceTeltanex(97L, reasonPosition);
            }
        }

        /// <summary>
        /// Layout: 3 ignored bytes, then one flags byte, then an 8-byte IV and an 8-byte key when
        /// bit 0x2 is set, then the payload. Bit 0x8 marks a deflated payload.
        /// </summary>
        internal static byte[] ReplaceTeltanex(long activeReason, Stream reasonPosition)
        {
            Stream stream = reasonPosition;
            MemoryStream uri = null;

            for (int step = 1; step < 4; step++)
            {
                int skipped = reasonPosition.ReadByte();
            }

            ushort flags = (ushort)reasonPosition.ReadByte();
            // The flags byte is stored inverted, so a bit set here means the stored bit was clear.
            flags = (ushort)~flags;

            if ((flags & 0x2) != 0)
            {
                System.Security.Cryptography.DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                byte[] iv = new byte[8];
                int ivRead = reasonPosition.Read(iv, 0, 8);
                des.IV = iv;

                byte[] key = new byte[8];
                int keyRead = reasonPosition.Read(key, 0, 8);
                bool keyEmpty = true;
                {
                    foreach (byte item in key)
                    {
                        if (item != 0)
                        {
                            keyEmpty = false;
                            break;
                        }
                    }
                }

                // An all-zero stored key means the key comes from the executing assembly's public
                // key token instead.
                if (keyEmpty)
                {
                    key = ViewAssistant(Assembly.GetExecutingAssembly());
                }

                des.Key = key;

                if (previousManager == null)
                {
                    if (PluginDesigner.reasonPosition == int.MaxValue)
                    {
                        previousManager.Capacity = (int)reasonPosition.Length;
                    }
                    else
                    {
                        previousManager.Capacity = PluginDesigner.reasonPosition;
                    }
                }
                previousManager.Position = 0;

                ICryptoTransform decryptor = des.CreateDecryptor();

                int inputSize = decryptor.InputBlockSize;
                int outputSize = decryptor.OutputBlockSize;

                byte[] outputBlock = new byte[decryptor.OutputBlockSize];
                byte[] inputBlock = new byte[decryptor.InputBlockSize];

                int position = (int)reasonPosition.Position;

                // The loop stops while more than one block still remains. The last block, whether
                // full or partial, goes to TransformFinalBlock, which removes the padding. For
                // example, 40 payload bytes give 4 blocks through TransformBlock and the last 8
                // bytes through TransformFinalBlock.
                while (position + inputSize < reasonPosition.Length)
                {
                    int read = reasonPosition.Read(inputBlock, 0, inputSize);
                    int written = decryptor.TransformBlock(inputBlock, 0, inputSize, outputBlock, 0);
                    previousManager.Write(outputBlock, 0, written);
                    position += inputSize;
                }

                reasonPosition.Read(inputBlock, 0, (int)(reasonPosition.Length - position));
                {
                    byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(reasonPosition.Length - position));
                    previousManager.Write(finalBlock, 0, finalBlock.Length);
                    // Rewinding the stream lets a later decompression step read the decrypted
                    // bytes from the start.
                    stream = previousManager;
                    stream.Position = 0;
                    uri = previousManager;
                }
            }

            // When both flags are set, decompression reads the decrypted stream. Otherwise it
            // reads the source stream directly.
            if ((flags & 0x8) != 0)
            {
                if (syncObjectCount == null)
                {
                    if (activeUri == int.MinValue)
                    {
                        syncObjectCount.Capacity = (int)stream.Length * 2;
                    }
                    else
                    {
                        syncObjectCount.Capacity = activeUri;
                    }
                }
                syncObjectCount.Position = 0;

                BinaryWriter inflater = new BinaryWriter(stream, CompressionMode.Decompress);

                int bufferSize = 1000;
                byte[] buffer = new byte[bufferSize];
                int count;
                {
                    do
                    {
                        count = inflater.Read(buffer, 0, bufferSize);
                        if (count > 0)
                        {
                            syncObjectCount.Write(buffer, 0, count);
                        }
                    }
                    while (count >= bufferSize);
                    uri = syncObjectCount;
                }
            }

            if (uri != null)
            {
                return uri.ToArray();
            }

            // With neither flag set, the rest of the source stream is returned as it is.
            byte[] temp = new byte[reasonPosition.Length - reasonPosition.Position];
            int remainingRead = reasonPosition.Read(temp, 0, temp.Length);
            return temp;
        }
    }
}
