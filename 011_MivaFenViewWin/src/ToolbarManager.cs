/*
 * Decodes an embedded resource stream into bytes. After a four-byte header whose last byte,
 * inverted, holds flags, the payload is optionally DES-decrypted into a shared buffer and then
 * optionally inflated into a second shared buffer; HideEmulator serialises callers with a lock
 * because both buffers are static and reused. Without either flag the remaining bytes are returned
 * as read.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.IO.Compression;

namespace MivaFen.View.Win
{
	internal class ToolbarManager
	{
		private static readonly object syncRoot;

		private static readonly int decryptCapacity;

		private static readonly int inflateCapacity;

		private static readonly MemoryStream decryptBuffer = null;

		private static readonly MemoryStream inflateBuffer = null;

		private static readonly byte reservedFlag;

		static ToolbarManager()
		{
			decryptCapacity = int.MaxValue;
			inflateCapacity = int.MinValue;

			decryptBuffer = new MemoryStream(0);
			inflateBuffer = new MemoryStream(0);

			syncRoot = new object();
		}

		public ToolbarManager()
		{
		}

		/// <summary>
		/// Returns the text before the first comma of the full assembly name, or the whole name if
		/// there is none.
		/// </summary>
		private static string GetAssemblyShortName(System.Reflection.Assembly assembly)
		{
			string fullName = assembly.FullName;
			int index = fullName.IndexOf(',');
			if (index >= 0)
				fullName = fullName.Substring(0, index);
			return fullName;
		}

		private static byte[] GetPublicKeyToken(System.Reflection.Assembly assembly)
		{
			try
			{
				string fullName = assembly.FullName;
				int index = fullName.IndexOf("PublicKeyToken=");
				if (index < 0)
					index = fullName.IndexOf("publickeytoken=");
				if (index < 0)
					return null;
				index += ("PublicKeyToken=").Length;
				// Returns null when the token reads as null, is missing, or fails to parse as 16
				// hex digits; on a little-endian machine the reverse leaves bytes in the order of
				// the hex text, so 0102030405060708 gives 01 through 08.
				if (fullName[index] == 'n' || fullName[index] == 'N')
					return null;
				string s = fullName.Substring(index, 16);
				long lo = long.Parse(s, System.Globalization.NumberStyles.HexNumber);
				byte[] result = BitConverter.GetBytes(lo);
				Array.Reverse(result);
				return result;
			}
			catch { }
			return null;
		}

		internal static byte[] HideEmulator(Stream stream)
		{

			byte[] result;
			lock (syncRoot)
			{
				result = QuoteFunction(97, stream);
			}

			return result;
		}

		/// <summary>
		/// A HostProtectionException from the locked path makes it retry without the lock.
		/// </summary>
		internal static byte[] FormatPath(long resourceKey, Stream stream)
		{
			try
			{
				return HideEmulator(stream);
			}
			catch (System.Security.HostProtectionException)
			{
				return QuoteFunction(97, stream);
			}
		}

		internal static byte[] QuoteFunction(long resourceKey, Stream stream)
		{
			Stream memory = stream;
			System.IO.MemoryStream memoryStream = null;

			int i;
			for (i = 1; i < 4; i++)
				stream.ReadByte();

			// Stored 0xF5 inverts to 0xFF0A, setting bits 2 and 8, so both decrypt and inflate
			// run; 0xFF sets neither, and so does a ReadByte of -1 at end of stream.
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;

			if ((flags & 2) != 0)
			{
				System.Security.Cryptography.DESCryptoServiceProvider cryptoService = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				int number_of_iv_bytes_read = stream.Read(iv, 0, 8);
				cryptoService.IV = iv;
				byte[] key = new byte[8];
				int number_of_key_bytes_read = stream.Read(key, 0, 8);
				bool empty = true;
				foreach (byte bt in key)
				{
					if (bt != 0)
					{
						empty = false;
						break;
					}
				}

				// When all eight key bytes read as zero, the key comes from the executing
				// assembly's public key token.
				if (empty)
					key = GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());

				cryptoService.Key = key;

				if (decryptBuffer == null)
				{
					if (decryptCapacity == int.MaxValue)
						decryptBuffer.Capacity = (int)stream.Length;
					else
						decryptBuffer.Capacity = decryptCapacity;
				}

				decryptBuffer.Position = 0;
				decryptBuffer.SetLength(0);
				System.Security.Cryptography.ICryptoTransform transform = cryptoService.CreateDecryptor();
				int blockSize = transform.InputBlockSize;
				int decryptedSize = transform.OutputBlockSize;
				byte[] decryptedData = new byte[decryptedSize];
				byte[] inputBytes = new byte[transform.InputBlockSize];

				int position = (int)stream.Position;
				// Full blocks are decrypted while more than one block remains, leaving the last
				// for TransformFinalBlock, which also strips padding; after 20 bytes of header, IV
				// and key, a 44-byte stream gives two loop blocks and one final.
				while (position + blockSize < stream.Length)
				{
					stream.Read(inputBytes, 0, blockSize);
					int writeBytes = transform.TransformBlock(inputBytes, 0, blockSize, decryptedData, 0);
					decryptBuffer.Write(decryptedData, 0, writeBytes);
					position += blockSize;
				}

				stream.Read(inputBytes, 0, (int)(stream.Length - position));
				byte[] outputBytes = transform.TransformFinalBlock(inputBytes, 0, (int)(stream.Length - position));
				decryptBuffer.Write(outputBytes, 0, outputBytes.Length);
				memory = decryptBuffer;
				// Rewound so inflation reads the decrypted bytes from the start.
				memory.Position = 0;
				memoryStream = decryptBuffer;
			}

			if ((flags & 8) != 0)
			{
				if (inflateBuffer == null)
				{
					if (inflateCapacity == int.MinValue)
					{
						inflateBuffer.Capacity = (int)memory.Length * 2;
					}
					else
						inflateBuffer.Capacity = inflateCapacity;
				}

				inflateBuffer.Position = 0;
				inflateBuffer.SetLength(0);

				System.IO.Compression.DeflateStream dstream = new System.IO.Compression.DeflateStream(memory, System.IO.Compression.CompressionMode.Decompress);
				const int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int readbytes;
				// Keeps reading while each read fills the 1000-byte buffer.
				do
				{
					readbytes = dstream.Read(buffer, 0, bufferSize);
					if (readbytes > 0)
						inflateBuffer.Write(buffer, 0, readbytes);
				}
				while (readbytes >= bufferSize);

				memoryStream = inflateBuffer;
			}

			// ToArray copies the whole buffer regardless of its position.
			if (memoryStream != null)
				return memoryStream.ToArray();

			// Plain payload: everything after the header byte is copied out.
			byte[] result = new byte[stream.Length - stream.Position];
			int numberOfBytesRead = stream.Read(result, 0, result.Length);
			return result;
		}
	}
}
