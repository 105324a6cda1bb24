/*
 * Turns a resource stream into a byte array by reading a small header and then, depending on flag
 * bits, DES-decrypting and/or Deflate-decompressing the rest. Decrypted output goes into one
 * static MemoryStream and decompressed output into another. Every call reuses those two buffers,
 * so FormatStub holds CacheLock for the whole decode. The result is always taken with ToArray, so
 * callers get their own array, not a shared buffer.
 */
using System;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Security.Cryptography;
using System.IO.Compression;

namespace Mivoza.Graphics.Wpf.Aurora {
    internal class ServerDesigner
    {
        /// <summary>
        /// Serializes use of the two shared cache streams across threads.
        /// </summary>
        static readonly object CacheLock = new object();
        static int NoCompressionCacheMaxSize = int.MaxValue;
        static int CompressionCacheMaxSize = int.MinValue;
        static MemoryStream NoCompressionCache;
        static MemoryStream CompressionCache;

        static ServerDesigner()
        {
            NoCompressionCache = new MemoryStream(0);
            CompressionCache = new MemoryStream(0);
        }

        static string GetAssemblyName(Assembly assembly)
        {
            string name = assembly.FullName;
            int i = name.IndexOf(',');
            if(i >= 0)
            {
                name = name.Substring(0, i);
            }

            return name;
        }

        /// <summary>
        /// Returns the 8-byte public key token parsed from the assembly's full name. It returns
        /// null when there is no token, when the token is "null", or when parsing fails.
        /// </summary>
        static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string asmName = assembly.FullName;
                int i = asmName.IndexOf("PublicKeyToken=");
                if(i < 0) {
                    i = asmName.IndexOf("publickeytoken=");
                }

                if(i < 0)
                {
                    return null;
                }

                // Fifteen is the length of "PublicKeyToken=", so i now points at the first hex
                // digit.
                i = i + 15;
                if (asmName[i] == 'n' || asmName[i] == 'N')
                {
                    return null;
                }

                string token = asmName.Substring(i, 16);
                long l = long.Parse(token, NumberStyles.HexNumber);

                byte[] bToken = BitConverter.GetBytes(l);

                // BitConverter gives the machine's byte order. Reversing makes the bytes follow
                // the hex text's order on little-endian machines.
                System.Array.Reverse(bToken);

                return bToken;
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Takes CacheLock around the decode, because DetachBitmap writes to the shared static
        /// caches.
        /// </summary>
        internal static byte[] FormatStub(Stream input)
        {
            System.Threading.Monitor.Enter(CacheLock);
            try
            {
                return DetachBitmap(97L, input);
            }
            finally
            {
                System.Threading.Monitor.Exit(CacheLock);
            }
        }

        /// <summary>
        /// If taking the lock raises HostProtectionException, the decode runs again without holding
        /// the lock.
        /// </summary>
        internal static byte[] DisableDevice(long id, Stream input)
        {
            try
            {
                return FormatStub(input);
            }
            catch(System.Security.HostProtectionException)
            {
                return DetachBitmap(97L, input);
            }
        }

        internal static byte[] DetachBitmap(long id, Stream input)
        {
            Stream resourceStream = input;
            MemoryStream uncompressedCache = null;

            int b;
            // Three header bytes are read and discarded.
            for (b = 1; b < 4; b++) {
                int d = input.ReadByte();
            }

            // The flags byte is stored inverted. A stored 0xF5 becomes 0xFF0A, which sets bit 2
            // (decrypt) and bit 8 (decompress). At end of stream, ReadByte's -1 becomes 0xFFFF,
            // which inverts to no flags.
            ushort attr = (ushort) input.ReadByte();
            attr = (ushort)~attr;

            if ((attr & 2) != 0)
            {
                DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();

                // An 8-byte IV and then an 8-byte key follow the flags.
                byte[] iv = new byte[8];

                input.Read(iv, 0, 8);
                desProvider.IV = iv;

                byte[] encKey = new byte[8];
                int x = input.Read(encKey, 0, 8);

                bool z = true;
                foreach (byte k in encKey)
                {
                    if (k != 0)
                    {
                        z = false;
                        break;
                    }
                }

                // If every key byte read is zero, the executing assembly's public key token is
                // used as the key instead.
                if (z)
                {
                    encKey = GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
                }

                desProvider.Key = encKey;

                if (CompressionCache == null)
                {
                    if (NoCompressionCacheMaxSize == int.MaxValue)
                    {
                        CompressionCache.Capacity = (int)input.Length;
                    }
                    else
                    {
                        CompressionCache.Capacity = NoCompressionCacheMaxSize;
                    }
                }

                // The cache is emptied first so that data from an earlier call can't trail this
                // result.
                CompressionCache.Position = 0;
                CompressionCache.SetLength(0);
                var decryptor = desProvider.CreateDecryptor();
                var inBlockSize = decryptor.InputBlockSize;
                var outBlockSize = decryptor.OutputBlockSize;

                byte[] bufOut = new byte[decryptor.OutputBlockSize];
                byte[] bufIn = new byte[decryptor.InputBlockSize];

                var e = (int)input.Position;

                // Whole blocks are transformed while more than one block remains, and the last
                // block goes to TransformFinalBlock. For example, with 8-byte blocks and 24 bytes
                // left, the loop runs twice and the final call gets 8 bytes.
                while (e + inBlockSize < input.Length)
                {
                    input.Read(bufIn, 0, inBlockSize);
                    var a = decryptor.TransformBlock(bufIn, 0, inBlockSize, bufOut, 0);
                    CompressionCache.Write(bufOut, 0, a);
                    e = e + inBlockSize;
                }

                int n = input.Read(bufIn, 0, (int)(input.Length - e));

                byte[] final = decryptor.TransformFinalBlock(bufIn, 0, (int)(input.Length - e));

                CompressionCache.Write(final, 0, final.Length);

                // The decrypted bytes become the source for the decompression step.
                resourceStream = CompressionCache;
                resourceStream.Position = 0;
                uncompressedCache = CompressionCache;
            }

            if ((attr & 8) != 0)
            {

                if (NoCompressionCache == null)
                {
                    if (CompressionCacheMaxSize == int.MinValue)
                    {
                        NoCompressionCache.Capacity = (int) resourceStream.Length*2;
                    }
                    else
                    {
                        NoCompressionCache.Capacity = CompressionCacheMaxSize;
                    }
                }

                // The decompression cache is emptied for the same reason as the decryption cache.
                NoCompressionCache.Position = 0;
                NoCompressionCache.SetLength(0);
                var decompressor = new DeflateStream(resourceStream, CompressionMode.Decompress);

                var bufferSize = 1000;
                var buffer = new byte[bufferSize];
                int bytesRead;
                // Reading stops after the first read that returns fewer than 1000 bytes.
                do
                {
                    bytesRead = decompressor.Read(buffer, 0, bufferSize);
                    if(bytesRead > 0)
                    {
                        NoCompressionCache.Write(buffer, 0, bytesRead);
                    }
                } while (bytesRead >= bufferSize);

                uncompressedCache = NoCompressionCache;
            }

            // When either flag was set, the last cache written holds the result.
            if(uncompressedCache != null)
            {
                return uncompressedCache.ToArray();
            }

            // With no flags set, the bytes after the header are returned unchanged.
            byte[] data = new byte[input.Length - input.Position];
            int n2 = input.Read(data, 0, data.Length);

            return data;
        } 
	
	
    }
}
