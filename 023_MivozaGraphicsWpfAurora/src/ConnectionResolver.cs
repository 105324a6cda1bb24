/*
 * Unpacks a byte stream whose small header decides whether the rest is DES-decrypted,
 * Deflate-decompressed, both, or returned as is. CloseConnection takes one static lock and passes
 * the stream to ReplaceFile. SelectAssistant calls ReplaceFile directly, without the lock, if the
 * locked call throws HostProtectionException. Decrypted and decompressed bytes go into two static
 * buffers that every call reuses and rewinds to position zero, so the lock is what keeps
 * concurrent callers apart. When the stream stores no key, the key comes from the executing
 * assembly's public key token.
 */
namespace Mivoza.Graphics.Wpf.Aurora {
    using System;
    using System.Reflection;
    using System.IO;
    using System.Security.Cryptography;
    using System.IO.Compression;
    using System.Threading;
    
    
    internal class ConnectionResolver {
        
        /// <summary>
        /// Lock taken by CloseConnection around each ReplaceFile call, guarding the two shared
        /// buffers below.
        /// </summary>
        private static readonly object syncRoot;
        
        private static readonly int decryptCapacity;
        
        private static readonly int decompressCapacity;
        
        /// <summary>
        /// Created once in the static constructor and reused by every decrypting call.
        /// </summary>
        private static readonly MemoryStream decryptBuffer = null;
        
        private static readonly MemoryStream decompressBuffer = null;
        
        private static readonly byte reserved;
        
        static ConnectionResolver() {
            decryptCapacity = int.MaxValue;
            decompressCapacity = int.MinValue;
            decryptBuffer = new MemoryStream(0);
            decompressBuffer = new MemoryStream(0);
            syncRoot = new object();
        }
        
        public ConnectionResolver() {
        }
        
        /// <summary>
        /// Returns the assembly's simple name, the part of FullName before the first comma, or the
        /// whole FullName when it has no comma; for example "Foo, Culture=neutral" gives "Foo".
        /// </summary>
        private static string SelectActivator(Assembly assembly) {
            string name = assembly.FullName;
            int index = name.IndexOf(',');
            if ((index >= 0)) {
                name = name.Substring(0, index);
            }
            return name;
        }
        
        /// <summary>
        /// Returns the 8-byte public key token written in the assembly's full name, or null when
        /// there is no token, the token reads "null", or anything in parsing throws.
        /// </summary>
        private static byte[] CheckBuilder(Assembly assembly) {
            try {
                string fullName = assembly.FullName;
                int index = fullName.IndexOf("PublicKeyToken=");
                if ((index < 0)) {
                    index = fullName.IndexOf("publickeytoken=");
                }
                if ((index < 0)) {
                    return null;
                }
                // Moves past the 15 characters of the label onto the first token digit.
                index = (index + 15);
                // An assembly without a strong name shows its token as null, so no key can be
                // derived.
                if ((fullName[index] == 'n') || (fullName[index] == 'N')) {
                    return null;
                }
                string tokenText = fullName.Substring(index, 16);
                // Sixteen hex digits fill a long exactly, and HexNumber accepts values with the
                // top bit set as negative numbers with the same bits. On a little-endian machine
                // GetBytes puts the lowest byte first, so the Reverse restores text order:
                // "0123456789abcdef" gives 01 23 45 67 89 AB CD EF.
                long tokenValue = long.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
                byte[] tokenBytes = BitConverter.GetBytes(tokenValue);
                Array.Reverse(tokenBytes);
                return tokenBytes;
            }
            catch {
            }
            return null;
        }

        /// <summary>
        /// Monitor.Exit sits in finally, so the lock is released even when decoding throws.
        /// </summary>
        internal static byte[] CloseConnection(Stream stream) {
            byte[] result;
            object lockObject;
            Monitor.Enter(lockObject = ConnectionResolver.syncRoot);
            try {
                result = ReplaceFile(97L, stream);
            }
            finally {
                Monitor.Exit(lockObject);
            }
            return result;
        }

        internal static byte[] SelectAssistant(long headerSize, Stream stream) {
            try {
                return CloseConnection(stream);
            }
            catch (System.Security.HostProtectionException) {
                return ReplaceFile(97L, stream);
            }
        }

        /// <summary>
        /// Reads its header from the stream's current position: three ignored bytes, one flag byte,
        /// then an 8-byte IV and an 8-byte key when decryption is selected. Whatever follows is the
        /// payload.
        /// </summary>
        internal static byte[] ReplaceFile(long headerSize, Stream stream) {
            Stream source = stream;
            MemoryStream result = null;
            // The loop runs for i = 1, 2 and 3, so exactly three bytes are skipped.
            for (int i = 1; (i < 4); i = (i + 1)) {
                stream.ReadByte();
            }
            ushort flags = ((ushort)(stream.ReadByte()));
            // The flag byte is stored inverted. For example, stored 0xF5 becomes 0xFF0A, where bit
            // 2 selects DES and bit 8 selects Deflate, so both steps run.
            flags = ((ushort)(~flags));
            if (((flags & 2) != 0)) {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                stream.Read(iv, 0, 8);
                des.IV = iv;
                byte[] key = new byte[8];
                stream.Read(key, 0, 8);
                // If every key byte read is zero, the assembly's token replaces the key. A null
                // token makes the Key assignment throw.
                bool emptyKey = true;
                foreach (byte keyByte in key) {
                    if ((keyByte != 0)) {
                        emptyKey = false;
                        break;
                    }
                }
                if (emptyKey) {
                    key = CheckBuilder(Assembly.GetExecutingAssembly());
                }
                des.Key = key;
                if (decryptBuffer == null) {
                    if ((ConnectionResolver.decryptCapacity == int.MaxValue)) {
                        decryptBuffer.Capacity = ((int)(stream.Length));
                    }
                    else {
                        decryptBuffer.Capacity = ConnectionResolver.decryptCapacity;
                    }
                }
                // Rewinds the shared buffer so this call writes over earlier output from its
                // start.
                decryptBuffer.Position = 0L;
                using (ICryptoTransform transform = des.CreateDecryptor()) {
                    int inputSize = transform.InputBlockSize;
                    byte[] output = new byte[transform.OutputBlockSize];
                    byte[] input = new byte[transform.InputBlockSize];
                    int position = ((int)(stream.Position));
                    // Whole blocks are fed only while more than one block remains, so the last
                    // block always reaches TransformFinalBlock, which handles the padding. With 24
                    // payload bytes and 8-byte blocks, the loop decrypts 16 and the final call the
                    // last 8.
                    while (((position + inputSize) < stream.Length)) {
                        stream.Read(input, 0, inputSize);
                        int count = transform.TransformBlock(input, 0, inputSize, output, 0);
                        decryptBuffer.Write(output, 0, count);
                        position = (position + inputSize);
                    }
                    // After the loop at most one block is left, and it is read and finished here.
                    stream.Read(input, 0, ((int)((stream.Length - position))));
                    byte[] finalBlock = transform.TransformFinalBlock(input, 0, ((int)((stream.Length - position))));
                    decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                    source = decryptBuffer;
                    // Rewinds the decrypted data so the Deflate step reads it from the beginning.
                    source.Position = 0L;
                    result = decryptBuffer;
                }
            }
            if (((flags & 8) != 0)) {
                if (decompressBuffer == null) {
                    if ((decompressCapacity == int.MinValue)) {
                        decompressBuffer.Capacity = (((int)(source.Length)) * 2);
                    }
                    else {
                        decompressBuffer.Capacity = decompressCapacity;
                    }
                }
                decompressBuffer.Position = 0L;
                // Decompresses the decrypted buffer when bit 2 was set, otherwise the payload
                // straight from the input stream.
                DeflateStream deflate = new DeflateStream(source, CompressionMode.Decompress);
                int bufferSize = 1000;
                byte[] buffer = new byte[bufferSize];
                int read = 0;
                do {
                    read = deflate.Read(buffer, 0, bufferSize);
                    if ((0 < read)) {
                        decompressBuffer.Write(buffer, 0, read);
                    }
                }
                while ((read >= bufferSize));
                result = decompressBuffer;
            }
            // result stays null only when neither flag bit is set, and then the payload after the
            // header is copied out unchanged.
            if ((result != null)) {
                return result.ToArray();
            }
            else {
                byte[] remaining = new byte[(stream.Length - stream.Position)];
                stream.Read(remaining, 0, remaining.Length);
                return remaining;
            }
        }
    }
}
