/*
 * Loads an embedded resource at type initialization, unpacks it into a byte table and serves
 * length-prefixed UTF-16 strings from that table by byte offset. The SolutionEditor static
 * constructor builds the resource name from a Base64 constant and passes the resource stream to
 * ResourceDecoder.Decode, which takes a lock and calls DecodeCore. DecodeCore reads a four-byte
 * header whose last byte selects optional DES decryption and then optional Deflate inflation. Both
 * steps write into two static MemoryStreams shared by all calls. TestPartition relies on the table
 * being filled already: it reads a size prefix at the given offset and returns the interned string
 * that follows.
 */
using System;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class SolutionEditor
    {
        /// <summary>
        /// Holds the decoded resource bytes; written once by the static constructor and read by
        /// TestPartition.
        /// </summary>
        internal static readonly byte[] stringTable;

        static SolutionEditor()
        {
            if (stringTable == null)
            {
                const string postBack = "WGZpbml1bS5HcmFwaGljcy5XcGYuU2tpYSQ=";
                // The constant is Base64 of a UTF-8 resource name, which is passed to
                // GetManifestResourceStream.
                byte[] bytes = Convert.FromBase64String(postBack);
                string resourceName = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                
                System.IO.Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                stringTable = ResourceDecoder.Decode(97, manifestResourceStream);
            }
        }

        /// <summary>
        /// Offset is a byte position in stringTable, not a string index; the string's byte length
        /// is stored there in one, two or four bytes, chosen by the top two bits of the first byte.
        /// </summary>
        internal static string TestPartition(int offset)
        {
            int length = 0;			// the number of bytes in the string

            // High bit clear: the byte itself is the length, 0 to 127.
            if ((stringTable[offset] & 0x80) == 0)
            {
                length = stringTable[offset];
                offset++;
            }
            else if ((stringTable[offset] & 0x40) == 0)
            {
                // Top bits 10: a 14-bit big-endian length over two bytes, e.g. 0x81 0x02 gives
                // (0x01 << 8) | 0x02 = 258.
                length = ((stringTable[offset] & ~0x80) << 8);
                length |= stringTable[offset + 1];
                offset += 2;
            }
            else
            {
                // Top bits 11: the low six bits plus three more bytes form a 30-bit big-endian
                // length.
                length = ((stringTable[offset] & ~0xC0) << 24);
                length |= stringTable[offset + 1] << 16;
                length |= stringTable[offset + 2] << 8;
                length |= stringTable[offset + 3];
                offset += 4;
            }

            if (length < 1)
                return string.Empty;

            // The length counts bytes of UTF-16 little-endian text, so 258 bytes decode to 129
            // characters.
            string s = System.Text.Encoding.Unicode.GetString(stringTable, offset, length);
            
            
            // Interning makes repeated lookups of the same text return one shared instance.
            return string.Intern(s);
        }

        public SolutionEditor() { }
    }
    
    internal class ResourceDecoder
    {
        /// <summary>
        /// Guards the two shared buffers below, which each decode rewrites from position zero.
        /// </summary>
        private static readonly object syncRoot = new object();

        private static readonly System.IO.MemoryStream decryptedBuffer = new System.IO.MemoryStream(0);
        private static readonly System.IO.MemoryStream inflatedBuffer = new System.IO.MemoryStream(0);

        /// <summary>
        /// Turns the assembly's public key token into eight bytes in the order its hex digits
        /// appear; returns null when the name has no token, the token is null, or parsing throws.
        /// </summary>
        private static byte[] GetPublicKeyToken(System.Reflection.Assembly assembly)
        {
            try
            {
                string s = assembly.FullName;

                int i = s.IndexOf("PublicKeyToken=");
                if (i < 0)
                {
                    i = s.IndexOf("publickeytoken=");
                }

                if (i < 0)
                    return null;
                else
                {
                    i = i + 15;	// there are 15 characters in "PublicKeyToken="
                }

                if (s[i] == 'n' || s[i] == 'N')
                    return null;

                string environment = s.Substring(i, 16);
                long limitFrames = long.Parse(environment, System.Globalization.NumberStyles.HexNumber);
                byte[] bytes = System.BitConverter.GetBytes(limitFrames);
                // BitConverter yields machine byte order; on a little-endian machine reversing
                // puts the first hex pair first.
                System.Array.Reverse(bytes);
                return bytes;
            }
            catch
            {
                // eat all exceptions
                // if something goes wrong, we just return a null;
            }
            return null;
        }

        internal static byte[] DecodeLocked(System.IO.Stream input)
        {
            lock (syncRoot)
            {
                return DecodeCore(97L, input);
            }
        }

        /// <summary>
        /// The reserved argument is ignored; the locked path is tried first, and the unlocked core
        /// is used only if the host throws HostProtectionException.
        /// </summary>
        internal static byte[] Decode(long reserved, System.IO.Stream input)
        {
            try
            {
                return DecodeLocked(input);
            }
            catch (System.Security.HostProtectionException)
            {
                return DecodeCore(97, input);
            }
        }

        internal static byte[] DecodeCore(long reserved, System.IO.Stream input)
        {
            System.IO.Stream stream = input;
            System.IO.MemoryStream result = null;

            // Skips the first three header bytes; only the fourth carries flags.
            for (int i = 1; i < 4; ++i)
            {
                int x = input.ReadByte();
            }

            ushort t = (ushort)input.ReadByte();

            // The flag byte is stored complemented: a stored 0xF5 becomes 0x0A in its low byte,
            // setting both 0x2 (decrypt) and 0x8 (inflate). At end of stream ReadByte gives -1,
            // which complements to 0, so no flag applies.
            t = (ushort)~t;

            if ((t & 0x2) != 0)
            {
                System.Security.Cryptography.DESCryptoServiceProvider desCrytoServiceProvider = new System.Security.Cryptography.DESCryptoServiceProvider();

                // The IV and then the key follow the header, eight bytes each, as DES requires.
                byte[] IV = new byte[8];
                int x = input.Read(IV, 0, 8);
                desCrytoServiceProvider.IV = IV;

                byte[] key = new byte[8];
                int y = input.Read(key, 0, 8);
                bool onlyZeroes = true;

                foreach (byte b in key)
                {
                    if (b != 0)
                    {
                        onlyZeroes = false;
                        break;
                    }
                }

                // An all-zero key field means the key comes from the assembly's public key token
                // instead of the stream.
                if (onlyZeroes)
                {
                    key = GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
                }

                desCrytoServiceProvider.Key = key;

                decryptedBuffer.Position = 0;
                System.Security.Cryptography.ICryptoTransform cryptoTransform = desCrytoServiceProvider.CreateDecryptor();
                int blockSizeInput = cryptoTransform.InputBlockSize;
                int blockSizeOutput = cryptoTransform.OutputBlockSize;
                byte[] neededResultSize = new byte[cryptoTransform.OutputBlockSize];
                byte[] outputBlock = new byte[cryptoTransform.InputBlockSize];
                int currentPos = (int)input.Position;

                int extractCount;
                int z;

                // Whole blocks are transformed only while more than one block remains, so the last
                // block and its padding go through TransformFinalBlock, which strips the padding.
                while (currentPos + blockSizeInput < input.Length)
                {
                    int y2 = input.Read(outputBlock, 0, blockSizeInput);
                    z = cryptoTransform.TransformBlock(outputBlock, 0, blockSizeInput, neededResultSize, 0);

                    decryptedBuffer.Write(neededResultSize, 0, z);
                    currentPos += blockSizeInput;
                }

                extractCount = input.Read(outputBlock, 0, (int)(input.Length - currentPos));
                byte[] outputBlocky = cryptoTransform.TransformFinalBlock(outputBlock, 0, (int)(input.Length - currentPos));

                decryptedBuffer.Write(outputBlocky, 0, outputBlocky.Length);

                stream = decryptedBuffer;
                stream.Position = 0;
                result = decryptedBuffer;
            }

            // Inflates from the decrypted buffer if decryption ran, otherwise straight from input
            // just after the header.
            if ((t & 0x8) != 0)
            {
                inflatedBuffer.Position = 0;
                System.IO.Compression.DeflateStream zipStream = new System.IO.Compression.DeflateStream(stream, System.IO.Compression.CompressionMode.Decompress);
                int chunkSize = 1000;
                int read;
                byte[] buff = new byte[chunkSize];

                // Reads in 1000-byte chunks and stops after the first read that returns less than
                // a full chunk.
                do
                {
                    read = zipStream.Read(buff, 0, chunkSize);

                    if (read > 0)
                    {
                        inflatedBuffer.Write(buff, 0, read);
                    }
                }
                while (read >= chunkSize);

                result = inflatedBuffer;
            }

            // With neither flag set, the rest of input after the header is returned unchanged.
            if (result != null)
                return result.ToArray();
            else
            {
                byte[] returnBuff = new byte[input.Length - input.Position];
                int z = input.Read(returnBuff, 0, returnBuff.Length);
                return returnBuff;
            }
        }
    }
}
