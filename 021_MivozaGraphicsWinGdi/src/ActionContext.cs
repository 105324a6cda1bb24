/*
 * Turns a stream into a byte array by reading a small header whose flag byte decides whether the
 * rest is DES-decrypted, deflate-decompressed, both, or returned as it is. When both flags are
 * set, the decrypted bytes are what gets inflated. DisposeDrive runs ResolveStore under a lock
 * because both stages reuse two static MemoryStreams. BuildReference calls ResolveStore directly
 * if the locked call throws HostProtectionException. Results are copied out with ToArray, so
 * callers never hold the shared buffers.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Win.Gdi
{
    internal class ActionContext
    {
        /// <summary>
        /// Guards decryptBuffer and inflateBuffer, which each ResolveStore call rewrites from
        /// position zero.
        /// </summary>
        private static readonly object syncRoot;
        private static readonly int decryptCapacity;
        private static readonly int inflateCapacity;
        /// <summary>
        /// Shared across calls: output is written here and copied out, never handed to callers
        /// directly.
        /// </summary>
        private static readonly MemoryStream decryptBuffer;
        private static readonly MemoryStream inflateBuffer;
        private static readonly byte reserved;

        static ActionContext()
        {
            decryptBuffer = null;
            inflateBuffer = null;
            decryptCapacity = int.MaxValue;
            inflateCapacity = int.MinValue;
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
            syncRoot = new object();
        }

        /// <summary>
        /// Returns the simple name, the text before the first comma of FullName; for example "Lib,
        /// Culture=neutral" gives "Lib", and a name with no comma is returned whole.
        /// </summary>
        private static string GetAssemblyName(Assembly assembly)
        {
            var name = assembly.FullName;
            var commaIndex = name.IndexOf(',');
            if (commaIndex >= 0)
            {
                name = name.Substring(0, commaIndex);
            }
            return name;
        }

        /// <summary>
        /// Reads the 16 hex digits after "PublicKeyToken=" in FullName and returns them as 8 bytes
        /// in the order the digits appear. It returns null when the token is missing or "null", and
        /// also when any step throws, because the catch swallows the exception.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                var fullName = assembly.FullName;
                var tokenIndex = fullName.IndexOf("PublicKeyToken=");
                if (tokenIndex < 0)
                {
                    tokenIndex = fullName.IndexOf("publickeytoken=");
                }
                if (tokenIndex < 0)
                {
                    return null;
                }
                // 15 is the length of "PublicKeyToken=", so the index now points at the first hex
                // digit.
                tokenIndex += 15;
                // Unsigned assemblies report "PublicKeyToken=null", which has no key bytes.
                if ((fullName[tokenIndex] == 'n') || (fullName[tokenIndex] == 'N'))
                {
                    return null;
                }
                var tokenText = fullName.Substring(tokenIndex, 16);
                var tokenValue = long.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
                var tokenBytes = BitConverter.GetBytes(tokenValue);
                // BitConverter emits the least significant byte first on little-endian hosts, so
                // reversing restores digit order: "0123456789abcdef" becomes 01 23 45 67 89 ab cd
                // ef.
                Array.Reverse(tokenBytes);
                return tokenBytes;
            }
            catch
            {
            }
            return null;
        }

        internal static byte[] DisposeDrive(Stream input)
        {
            byte[] result;
            lock (syncRoot)
            {
                result = ResolveStore(97L, input);
            }
            return result;
        }

        /// <summary>
        /// If the locked call throws HostProtectionException, the call is retried on the same
        /// stream without taking the lock.
        /// </summary>
        internal static byte[] BuildReference(long key, Stream input)
        {
            try
            {
                return DisposeDrive(input);
            }
            catch (System.Security.HostProtectionException)
            {
                return ResolveStore(97L, input);
            }
        }

        /// <summary>
        /// Header layout: three ignored bytes, one flag byte, then the payload. With the decrypt
        /// flag, the payload starts with an 8-byte IV and an 8-byte key, followed by ciphertext
        /// that runs to the end of the stream.
        /// </summary>
        internal static byte[] ResolveStore(long key, Stream input)
        {
            Stream source = input;
            MemoryStream result = null;
           
            // Runs for index 1, 2 and 3, skipping exactly three header bytes.
            for (var index = 1; index < 4; index++)
            {
                input.ReadByte();
            }
            
            var flags = (ushort) input.ReadByte();
            
            // Flags are stored inverted. A stored 0xF5 becomes 0xFF0A, which sets bit 2 (decrypt)
            // and bit 8 (inflate). A stored 0xFF becomes 0xFF00, which sets neither, so the raw
            // payload is returned.
            flags = (ushort) ~flags;

            if ((flags & 2) != 0)
            {
                var des = new DESCryptoServiceProvider();
                var iv = new byte[8];
                
                input.Read(iv, 0, 8);
                des.IV = iv;
                var desKey = new byte[8];
                
                input.Read(desKey, 0, 8);
                var keyIsEmpty = true;
                foreach (var keyByte in desKey)
                {
                    if (keyByte != 0)
                    {
                        keyIsEmpty = false;
                        break;
                    }
                }

                // When every key byte read is zero, the key comes from the executing assembly's
                // public key token instead.
                if (keyIsEmpty)
                {
                    desKey = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }

                des.Key = desKey;
                if (decryptBuffer == null)
                {
                    if (decryptCapacity == int.MaxValue)
                    {
                        decryptBuffer.Capacity = (int) input.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = decryptCapacity;
                    }
                }
                // Rewinding makes each call overwrite the shared buffer from the start.
                decryptBuffer.Position = 0L;

                var decryptor = des.CreateDecryptor();
                var inputBlockSize = decryptor.InputBlockSize;
                var outputBlock = new byte[decryptor.OutputBlockSize];
                var inputBlock = new byte[decryptor.InputBlockSize];

                var position = (int) input.Position;

                // Full blocks are decrypted only while more than one block remains, so the last 1
                // to 8 bytes always reach TransformFinalBlock. Example: a 4-byte header, 16 key/IV
                // bytes and 16 ciphertext bytes give Length 36. Position 20 passes the test (28 <
                // 36), and position 28 fails it (36 < 36), so the last 8 bytes go to the final
                // call.
                while (position + inputBlockSize < input.Length)
                {
                    
                    input.Read(inputBlock, 0, inputBlockSize);
                    var written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                    decryptBuffer.Write(outputBlock, 0, written);
                    position += inputBlockSize;
                }
                
                input.Read(inputBlock, 0, (int) (input.Length - position));
                // TransformFinalBlock removes the padding that the default PKCS7 mode adds, so the
                // output can be shorter than the ciphertext.
                var finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int) (input.Length - position));
                decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                source = decryptBuffer;
                // The rewind lets the inflate stage read the decrypted bytes from their start.
                source.Position = 0L;
                result = decryptBuffer;
            }

            if ((flags & 8) != 0)
            {
                if (inflateBuffer == null)
                {
                    if (inflateCapacity == int.MinValue)
                    {
                        inflateBuffer.Capacity = (int) source.Length*2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = inflateCapacity;
                    }
                }
                inflateBuffer.Position = 0L;
                // Without decryption, the source is the input itself, read from just after the
                // 4-byte header.
                var deflateStream = new DeflateStream(source, CompressionMode.Decompress);
                const int bufferSize = 1000;
                var bytes = new byte[bufferSize];
                int bytesRead;
                do
                {
                    bytesRead = deflateStream.Read(bytes, 0, bufferSize);
                    if (bytesRead > 0)
                    {
                        inflateBuffer.Write(bytes, 0, bytesRead);
                    }
                } while (bytesRead >= bufferSize);
                result = inflateBuffer;
            }
            
            if (result != null)
            {
                return result.ToArray();
            }
            
            // Neither flag set: the payload after the header is returned unchanged.
            var remaining = new byte[input.Length - input.Position];
            input.Read(remaining, 0, remaining.Length);
            return remaining;
        }
    }
}
