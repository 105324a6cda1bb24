/*
 * Reads a stream made of a short header and a payload, optionally DES-decrypts and then
 * Deflate-decompresses the payload, and returns the resulting bytes. Three header bytes are
 * skipped, and the fourth byte, inverted, gives the flags that switch each stage on. Decryption
 * fills a shared static buffer that then feeds decompression into a second shared buffer.
 * ReduceMemory holds a lock around this work, and JoinBuilder retries without the lock when a
 * HostProtectionException is raised.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Security.Policy;

namespace MivaFen.Render.Win
{
    internal class ImageHelper
    {
        private static readonly object syncRoot;
        private static readonly int decryptCapacity;
        private static readonly int decompressCapacity;
		private static readonly MemoryStream decryptBuffer;
		private static readonly MemoryStream decompressBuffer;
		private static readonly byte reserved;

        static ImageHelper()
        {
			decryptBuffer = null;
			decompressBuffer = null;
            decryptCapacity = int.MaxValue;
            decompressCapacity = int.MinValue;
			decryptBuffer = new MemoryStream(0);
			decompressBuffer = new MemoryStream(0);
            syncRoot = new object();
        }

        /// <summary>
        /// Returns the text of FullName before its first comma, or the whole string if there is no
        /// comma.
        /// </summary>
        private static string GetAssemblyName(System.Reflection.Assembly assembly)
        {
            string s = assembly.FullName;

            int index = s.IndexOf(',');
            if (index >= 0)
            {
                s = s.Substring(0, index);
            }

            return s;
        }

        /// <summary>
        /// Finds the token field in FullName and parses its 16 hex characters as a long. It returns
        /// null when the value starts with 'n' or 'N' or when any step throws.
        /// </summary>
        private static byte[] GetPublicKeyToken(System.Reflection.Assembly assembly)
        {
            try
            {
                string s = assembly.FullName;
                int i;

                i = s.IndexOf("PublicKeyToken=");
                
                if (i < 0)
                {
                    i = s.IndexOf("publickeytoken=");
                }

                if (i < 0)
                {
                    return null;
                }

                // Skips the 15 characters of "PublicKeyToken=" so i points at the token value.
                i += 15;

                if (s[i] == 'n' || s[i] == 'N')
                {
                    return null;
                }

                string publicKeyTokenString = s.Substring(i, 16);

                long notSigned = long.Parse(
                    publicKeyTokenString,
                    System.Globalization.NumberStyles.HexNumber);

                byte[] b = BitConverter.GetBytes(notSigned);
                // Reversing the little-endian bytes makes the array follow the order of the hex
                // text.
                Array.Reverse(b);

                return b;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// The lock stops concurrent calls from sharing the static buffers at the same time.
        /// </summary>
        internal static byte[] ReduceMemory(Stream input)
        {
            lock (syncRoot)
            {
				return ExtractMemory(97, input);
			}
        }

        internal static byte[] JoinBuilder(long key, System.IO.Stream input)
        {
			try
			{
				return ReduceMemory(input);
			}
			catch (System.Security.HostProtectionException)
			{
				// This fallback path runs without taking the lock.
				return ExtractMemory(97, input);
			}
        }

        internal static byte[] ExtractMemory(long key, System.IO.Stream input)
        {
            Stream source = input;
            MemoryStream result = null;

			int index;
			// Ignore Version Number.
			for (index = 1; index < 4; index++)
			{
				int i = input.ReadByte();
			}
			
			// Get flags.
			ushort flags = (ushort)input.ReadByte();
			// After inversion, a stage is on when its bit is clear in the stored byte; for
			// example, 0xF5 becomes 0x0A, which turns both stages on, and an end-of-stream -1
			// becomes 0, which turns both off.
			flags = (ushort)~flags;

            if ((flags & (ushort)0x0002) != 0)
			{
				// Decrypt DES.

				DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                
				// Get IV.
				byte[] b = new byte[8];

				// The IV and then the key are the next 8 bytes each after the header.
				int z = input.Read(b, 0, 8);
                provider.IV = b;
                
				// Get Key.
				byte[] c = new byte[8];

				int readCount = input.Read(c, 0, 8);

				bool zeroValueKey = true;
				foreach (byte t in c)
				{
					if (t != 0)
					{
						zeroValueKey = false;
						break;
					}
				}

				// An all-zero stored key is replaced with the executing assembly's public key
				// token bytes.
				if (zeroValueKey)
				{
					c = GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
				}

				provider.Key = c;

                if (decryptBuffer == null)
				{
					if (decryptCapacity == int.MaxValue)
					{
						decryptBuffer.Capacity = (int)input.Length;
					}
					else
					{
						decryptBuffer.Capacity = decryptCapacity;
					}
				}

				// Emptying the shared buffer keeps data from an earlier call out of this result.
				decryptBuffer.Position = 0;
				decryptBuffer.SetLength(0);

				// Decrypt data.
				ICryptoTransform transform = provider.CreateDecryptor();

				int inputBlockSize = transform.InputBlockSize;
				int outputBlockSize = transform.OutputBlockSize;

				byte[] outputBuffer = new byte[transform.OutputBlockSize];
				
				int count;

					// Cycly decrypt.
					byte[] inputBlockBuffer = new byte[transform.InputBlockSize];
					int position = (int)input.Position;
					// Whole blocks are transformed only while more than one block remains, so the
					// last block, with its padding, goes to TransformFinalBlock; with 8-byte
					// blocks and 24 bytes left, the loop handles 16 bytes and the final call
					// handles 8.
					while (position + inputBlockSize < input.Length)
					{
						int l = input.Read(inputBlockBuffer, 0, inputBlockSize);
						
						count = transform.TransformBlock(inputBlockBuffer, 0, inputBlockSize, outputBuffer, 0);
						decryptBuffer.Write(outputBuffer, 0, count);
						
						position += inputBlockSize;
					}

					// Final decrypt.
					input.Read(inputBlockBuffer, 0, (int)(input.Length - position));
					byte[] d = transform.TransformFinalBlock(inputBlockBuffer, 0, (int)(input.Length - position));

					decryptBuffer.Write(d, 0, d.Length);
					
					source = decryptBuffer;
					// Rewinding lets decompression read the decrypted data from its start.
					source.Position = 0;
					
					// Use new decrypted stream.
					result = decryptBuffer;
				}

			// Compress/decompress stream after decryption.
			if ((flags & (ushort)0x0008) != 0)
			{
				// Decompress stream.

				if (decompressBuffer == null)
				{
					if (decompressCapacity == int.MinValue)
					{
						decompressBuffer.Capacity = ((int)source.Length) * 2;
					}
					else
					{
						decompressBuffer.Capacity = decompressCapacity;
					}
				}

				decompressBuffer.Position = 0;
				decompressBuffer.SetLength(0);

				// The source is either the decrypted buffer or the input stream positioned just
				// after the header.
				DeflateStream s = new DeflateStream(source, CompressionMode.Decompress);
				int n = 1000;
				byte[] b = new byte[n];
				int bytesRead;

				// The loop keeps going only while each read fills the whole 1000-byte chunk, and
				// the first shorter read ends it.
				do
				{
					// Read decompressed chunk.
					bytesRead = s.Read(b, 0, n);
					if (bytesRead > 0)
					{
						// Write decompressed data chunk to stream.
						decompressBuffer.Write(b, 0, bytesRead);
						
					}
				} while (bytesRead >= n);

				// Use new decompressed stream.
				result = decompressBuffer;
			}

			// result is set when either stage ran, and ToArray copies that buffer's contents.
			if (result != null)
			{
				return result.ToArray();
			}
			else
			{
				// When neither stage ran, the bytes after the header are returned as they are.
				byte[] myBuffer = new byte[input.Length - input.Position];
				int l = input.Read(myBuffer, 0, myBuffer.Length);
				return myBuffer;
			}
        }
    }
}
