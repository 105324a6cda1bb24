/*
 * Decodes a byte payload read from a stream with a small header: three skipped bytes, then a flag
 * byte whose bitwise complement selects DES decryption (mask 2) and Deflate decompression (mask
 * 8). SortCondition reuses two static MemoryStream buffers, so LoadVector serializes calls with a
 * lock. SavePane calls LoadVector and falls back to an unlocked call if it throws
 * HostProtectionException. When neither flag is set, the rest of the stream is returned unchanged.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Reflection;
namespace MivaFen.View.Win
{
	class BookmarkHelper
	{
		internal static byte[] LoadVector(Stream stream)
		{
			byte[] result = null;

			lock (BookmarkHelper.syncRoot)
				result = SortCondition(0x61, stream);

			return result;
		}

		internal static byte[] SavePane(long computedToken, Stream stream)
		{
			try
			{
				return LoadVector(stream);
			}
			catch (System.Security.HostProtectionException)
			{
				return SortCondition(0x61, stream);
			}
		}

		internal static byte[] SortCondition(long computedToken, Stream stream)
		{
			int i = 0;
			Stream stream2 = stream;
			MemoryStream result = null;

			// The loop runs for i = 1, 2 and 3, skipping three header bytes.
			for (i = 1; i < 4; i++)
				stream.ReadByte();
			ushort flags = (ushort)stream.ReadByte();
			// Example: a stored byte 0xF5 complements to low byte 0x0A, which sets both masks 2
			// and 8. At end of stream ReadByte gives -1, which becomes 0xFFFF and complements to
			// 0, so no flag is set.
			flags = (ushort)~flags;

			if ((flags & 2) != 0)
			{
				//read the initialization vector
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				// The 8-byte IV and then the 8-byte key follow the flag byte.
				byte[] initVec = new byte[8];
				stream.Read(initVec, 0, 8);
				des.IV = initVec;

				byte[] key = new byte[8];
				stream.Read(key, 0, 8);
				bool hasConstKys = true;
				foreach (byte bt in key)
				{
					if (bt != 0)
					{
						hasConstKys = false;
						break;
					}
				}

				// When every key byte read is zero, the key is taken from the executing assembly's
				// public key token instead.
				if (hasConstKys)
					key = BookmarkHelper.GetPublicKeyTokenBytes(Assembly.GetExecutingAssembly());

				des.Key = key;

				decryptBuffer.Position = 0;

				{
					ICryptoTransform transform = des.CreateDecryptor();

					int inputBlockSize = transform.InputBlockSize;
					int outputBlockSize = transform.OutputBlockSize;
					byte[] outputBlock = new byte[transform.OutputBlockSize];
					byte[] inputBlock = new byte[transform.InputBlockSize];

					int i22 = (int)stream.Position;
					// Whole blocks go through TransformBlock only while more bytes follow, so the
					// last block always reaches TransformFinalBlock, which strips padding.
					// Example: 24 bytes left with 8-byte blocks gives two TransformBlock calls and
					// a final 8-byte block.
					for (; (i22 + inputBlockSize) < stream.Length; i22 += inputBlockSize)
					{
						stream.Read(inputBlock, 0, inputBlockSize);
						int outCount = transform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
						decryptBuffer.Write(outputBlock, 0, outCount);
					}

					int finalCount = stream.Read(inputBlock, 0, (int)(stream.Length - i22));
					byte[] finalBlock = transform.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - i22));
					decryptBuffer.Write(finalBlock, 0, finalBlock.Length);

					stream2 = decryptBuffer;
					stream2.Position = 0;
					result = decryptBuffer;
				}
			}

			if ((flags & 8) != 0)
			{
				// Decompresses from the decrypted buffer when decryption ran, and otherwise
				// straight from the input stream.
				inflateBuffer.Position = 0;
				DeflateStream zipStream = new DeflateStream(stream2, CompressionMode.Decompress);

				int bufSize = 1000;
				byte[] buf = new byte[bufSize];
				int readCount;
				// Reading ends at the first read that returns fewer than 1000 bytes.
				do
				{
					readCount = zipStream.Read(buf, 0, bufSize);
					if (readCount > 0)
						inflateBuffer.Write(buf, 0, readCount);
				}
				while (readCount >= bufSize);

				result = inflateBuffer;
			}

			// result holds the output of the last stage applied: inflated data if mask 8 is set,
			// otherwise decrypted data.
			if (result != null)
				return result.ToArray();

			byte[] rawStream = new byte[(stream.Length - stream.Position)];
			int dataLen = stream.Read(rawStream, 0, rawStream.Length);
			return rawStream;
		}

        /// <summary>
        /// Parses the 16 hex digits after the token label in the assembly's full name into 8 bytes,
        /// most significant first. Returns null when there is no token, when the token reads
        /// "null", or when parsing throws.
        /// </summary>
        private static byte[] GetPublicKeyTokenBytes(Assembly assembly)
        {
            try
            {
                string pnam = assembly.FullName;

                int i = pnam.IndexOf("PublicKeyToken=");
                if (i < 0)
                    i = pnam.IndexOf("publickeytoken=");
                if (i < 0)
                    return null;
                // 15 is the length of the label text "PublicKeyToken=".
                i += 15;

                if (pnam[i] == 'n' || pnam[i] == 'N')
                    return null;

                string token = pnam.Substring(i, 16);

                long t = long.Parse(token, System.Globalization.NumberStyles.HexNumber);
                byte[] bt = BitConverter.GetBytes(t);

                // BitConverter gives little-endian bytes on little-endian machines, so reversing
                // puts them in the order of the hex text.
                Array.Reverse(bt);

                return bt;
            }
            catch
            {
            }

            return null;
        }

		static BookmarkHelper()
		{
			decryptBuffer = new MemoryStream(0);
			inflateBuffer = new MemoryStream(0);
			syncRoot = new Object();
		}
		static readonly object syncRoot;

		static readonly System.IO.MemoryStream decryptBuffer;
		static readonly System.IO.MemoryStream inflateBuffer;
	}
}
