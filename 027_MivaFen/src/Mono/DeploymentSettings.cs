/*
 * Reads a byte stream that starts with a small header and returns its payload as a byte array. It
 * first DES-decrypts the payload when one flag bit is set, then deflate-decompresses it when
 * another is set. EnablePath and UpdateTreeNode both end in LoadPath. EnablePath holds a static
 * lock around it because the decrypt and inflate MemoryStreams are static and shared by all calls.
 * MemoryStream.ToArray copies the result out, so the caller gets its own array rather than the
 * shared buffer.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Reflection;
using System.Globalization;
using System.Security;

namespace MivaFen.Mono
{
	internal class DeploymentSettings
	{
		/// <summary>
		/// Lock object that EnablePath takes around LoadPath so the shared static buffers are not
		/// used by two callers at once.
		/// </summary>
		static readonly object syncRoot;
		static readonly int decryptCapacity;
		static readonly int inflateCapacity;
		static readonly MemoryStream decryptBuffer;
		static readonly MemoryStream inflateBuffer;

		#region Constructors

		static DeploymentSettings()
		{
			decryptBuffer = null;
			inflateBuffer = null;

			// These are marker values: LoadPath compares against them to choose between sizing a
			// buffer from the input length and using the stored capacity.
			decryptCapacity = int.MaxValue;
			inflateCapacity = int.MinValue;

			decryptBuffer = new MemoryStream(0);
			inflateBuffer = new MemoryStream(0);

			syncRoot = new object();
		}

		public DeploymentSettings()
		{
		}

		#endregion

		#region methods

		private static string GetAssemblyName(Assembly assembly)
		{
			var name = assembly.FullName;
			var ind = name.IndexOf(',');
			if (ind >= 0) name = name.Substring(0, ind);
			return name;
		}

		/// <summary>
		/// Parses the 16 hex digits that follow "PublicKeyToken=" in the assembly's full name into
		/// 8 bytes. It returns null when the token is absent, when it starts with 'n' (such as
		/// "null"), or when parsing throws. On a little-endian machine the reversal puts the bytes
		/// in the order the text shows, so "0123456789abcdef" becomes 01 23 45 67 89 ab cd ef.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				var name = assembly.FullName;
				var i = name.IndexOf("PublicKeyToken=");
				if (i < 0) i = name.IndexOf("publickeytoken=");
				if (i < 0) return null;
				// 15 is the length of "PublicKeyToken=", so i now points at the first hex digit.
				i += 15;
				if (name[i] == 'n' || name[i] == 'N')
					return null;
				var keySt = name.Substring(i, 16);
				var key = long.Parse(keySt, NumberStyles.HexNumber);
				var pkt = BitConverter.GetBytes(key);
				Array.Reverse(pkt);
				return pkt;
			}
			catch
			{
			}

			return null;
		}

		internal static byte[] EnablePath(Stream stream)
		{
			lock (syncRoot)
			{
				return LoadPath(97, stream);
			}
		}

		/// <summary>
		/// When EnablePath throws HostProtectionException, this repeats the read through LoadPath
		/// without the lock. Both paths pass 97, not the version argument.
		/// </summary>
		internal static byte[] UpdateTreeNode(long version, Stream stream)
		{
			try
			{
				return EnablePath(stream);
			}
			catch (HostProtectionException)
			{
				return LoadPath(97, stream);
			}
		}

		/// <summary>
		/// Header layout: three bytes are skipped, then one flag byte is stored bitwise inverted.
		/// For example, a stored 0xF5 inverts to 0xFF0A, which has bit 2 (encrypted) and bit 8
		/// (compressed) set, so both steps run.
		/// </summary>
		internal static byte[] LoadPath(long version, Stream stream)
		{
			Stream contentStream = stream;
			MemoryStream memory = null;

			var curReadPos = 0L;
			for (var i = 1; i < 4; i++)
			{
				curReadPos = stream.ReadByte();
			}

			var flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;

			//verify encrypted
			if ((flags & 2) != 0)
			{
				// Encrypted layout after the header: an 8-byte IV, an 8-byte key, then ciphertext
				// up to the end of the stream. When the stored key bytes are all zero, the
				// executing assembly's public key token is used as the key.
				var cryptic = new DESCryptoServiceProvider();

				//read iv
				var iv = new byte[8];
				stream.Read(iv, 0, 8);
				cryptic.IV = iv;

				// read key
				var key = new byte[8];
				var readBytes = stream.Read(key, 0, 8);
				var invalid = true;
				foreach (var b in key)
					if (b != 0)
					{
						invalid = false;
						break;
					}

				if (invalid) key = GetPublicKeyToken(Assembly.GetExecutingAssembly());

				cryptic.Key = key;

				if (decryptBuffer == null)
				{
					if (decryptCapacity == int.MaxValue)
						decryptBuffer.Capacity = (int)stream.Length;
					else
						decryptBuffer.Capacity = decryptCapacity;
				}

				decryptBuffer.Position = 0;

				using (var transform = cryptic.CreateDecryptor())
				{
					//decrypt
					var bufferSize = transform.InputBlockSize;
					var outputBufferSize = transform.OutputBlockSize;
					var outBuffer = new byte[transform.OutputBlockSize];
					var curBuffer = new byte[transform.InputBlockSize];
					var curPos = (int)stream.Position;
					// Full blocks are transformed only while more than one block remains, so the
					// last block always goes through TransformFinalBlock, which handles padding.
					// Example: with data starting at position 20 and a length of 44, the loop runs
					// at 20 and 28, and bytes 36 to 43 are final.
					while (curPos + bufferSize < stream.Length)
					{
						var readCount = stream.Read(curBuffer, 0, bufferSize);
						var decBytes = transform.TransformBlock(curBuffer, 0, bufferSize, outBuffer, 0);
						decryptBuffer.Write(outBuffer, 0, decBytes);
						curPos += bufferSize;
					}

					readBytes =
						stream.Read(curBuffer, 0, (int)(stream.Length - curPos));
					
					var finalBlock =
						transform.TransformFinalBlock(curBuffer, 0,
							(int)(stream.Length - curPos));

					decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
					// The decrypted output becomes the input of the decompress step below, rewound
					// to its start.
					contentStream = decryptBuffer;
					contentStream.Position = 0;
					memory = decryptBuffer;
				}
			}

			//verify compressed
			if ((flags & 8) != 0)
			{
				//init buffer stream
				if (inflateBuffer == null)
				{
					if (inflateCapacity == int.MinValue)
						inflateBuffer.Capacity = (int)contentStream.Length * 2;
					else
						inflateBuffer.Capacity = inflateCapacity;
				}

				inflateBuffer.Position = 0;
				var inflateStream = new DeflateStream(contentStream, CompressionMode.Decompress);
				var bufferSize = 1000;
				//decompress
				var buffer = new byte[bufferSize];
				int readCount;
				// Reads 1000-byte chunks into the shared inflate buffer and stops at the first
				// read that returns fewer bytes than the buffer size.
				do
				{
					readCount = inflateStream.Read(buffer, 0, bufferSize);
					if (readCount > 0)
						inflateBuffer.Write(buffer, 0, readCount);
				} while (readCount >= bufferSize);

				memory = inflateBuffer;
			}

			// When neither flag is set, everything after the four header bytes is returned
			// unchanged.
			if (memory != null) return memory.ToArray();

			var decompressedBuffer =
				new byte[stream.Length - stream.Position];
			var actuallyRead = stream.Read(decompressedBuffer, 0, decompressedBuffer.Length);
			return decompressedBuffer;
		}

		#endregion
	}
}
