/*
 * Reads an embedded stream with a small header, optionally DES-decrypts what follows, optionally
 * inflates it with Deflate, and returns the resulting bytes. Decode goes through DecodeLocked,
 * which holds syncRoot because every call writes into the same two static MemoryStreams. If a
 * HostProtectionException is thrown, Decode calls DecodeStream directly without the lock.
 * DecodeStream skips three bytes and reads one inverted flag byte. Flag bit 0x2 selects decryption
 * and bit 0x8 selects inflation. When both bits are set, the inflater reads from the decrypted
 * buffer rather than from the input stream.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Globalization;

namespace Mivoza.Graphics.Win.Skia
{
	/// <summary>
	/// Decodes encrypted and compressed embedded resources.
	/// </summary>
	class ResourceDecoder
	{
		/// <summary>
		/// Lock object that DecodeLocked holds, so that two callers never write into the shared
		/// buffers at the same time.
		/// </summary>
		private static readonly object syncRoot;
		private static readonly int decryptCapacity;
		private static readonly int inflateCapacity;
		/// <summary>
		/// Shared scratch buffers reused on every call; each result is copied out with ToArray
		/// before it is returned.
		/// </summary>
		private static readonly MemoryStream decryptBuffer;
		private static readonly MemoryStream inflateBuffer;
		private static readonly byte reserved;

		static ResourceDecoder()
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
		/// Returns the simple name, which is the text of FullName before the first comma, or the
		/// whole name when it has no comma.
		/// </summary>
		private static string GetAssemblyName(Assembly assembly)
		{
			string assemblyName = assembly.FullName;
			int commaIndex = assemblyName.IndexOf(',');
			if (commaIndex >= 0)
			{
				assemblyName = assemblyName.Substring(0, commaIndex);
			}
			return assemblyName;
		}
		/// <summary>
		/// Returns the eight token bytes in the same order as the hex text, so "0123456789abcdef"
		/// becomes 01 23 45 67 89 AB CD EF on a little-endian machine. It returns null when the
		/// token is absent, when it reads "null", or when parsing throws (for example, fewer than
		/// 16 characters remain).
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string fullName = assembly.FullName;
				int index = fullName.IndexOf("PublicKeyToken=");
				if (index < 0)
				{
					index = fullName.IndexOf("publickeytoken=");
				}
				if (index < 0)
				{
					return null;
				}
				// Both spellings have the same length, so one offset skips either of them.
				index += "PublicKeyToken=".Length;
				if ((fullName[index] == 'n') || (fullName[index] == 'N'))
				{
					return null;
				}
				string publicKeyToken = fullName.Substring(index, 16);
				long key = long.Parse(publicKeyToken, NumberStyles.HexNumber);
				byte[] keyBytes = BitConverter.GetBytes(key);
				Array.Reverse(keyBytes);
				return keyBytes;
			}
			catch
			{
			}
			return null;
		}
		internal static byte[] DecodeLocked(Stream stream)
		{
			byte[] result;
			lock (ResourceDecoder.syncRoot)
			{
				result = DecodeStream(97, stream);
			}
			return result;
		}
		internal static byte[] Decode(long key, Stream stream)
		{
			try
			{
				return DecodeLocked(stream);
			}
			catch (System.Security.HostProtectionException)
			{
				return DecodeStream(97, stream);
			}
		}
		internal static byte[] DecodeStream(long key, Stream stream)
		{
			Stream source = stream;
			MemoryStream result = null;
			// The loop runs for index 1, 2 and 3, discarding three header bytes.
			for (int index = 1; index < 4; index++)
			{
				stream.ReadByte();
			}
			// The flag byte is stored inverted: a stored 0xF5 becomes 0x0A after the complement,
			// setting bits 0x2 and 0x8, so the data is decrypted and then inflated.
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;
			if ((flags & 0x2) != 0)
			{
				var des = new System.Security.Cryptography.DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				// The header continues with the 8-byte IV and then the 8-byte key, so the
				// ciphertext begins 20 bytes into the stream.
				stream.Read(iv, 0, 8);
				des.IV = iv;
				byte[] desKey = new byte[8];
				stream.Read(desKey, 0, 8);
				bool keyIsEmpty = true;
				foreach (byte value in desKey)
				{
					if (value != 0x00)
					{
						keyIsEmpty = false;
						break;
					}
				}
				// When all eight stored key bytes are zero, the key is taken from the executing
				// assembly's public key token.
				if (keyIsEmpty)
				{
					desKey = ResourceDecoder.GetPublicKeyToken(
						Assembly.GetExecutingAssembly());
				}
				des.Key = desKey;
				if (ResourceDecoder.decryptBuffer == null)
				{
					if (ResourceDecoder.decryptCapacity == int.MaxValue)
					{
						ResourceDecoder.decryptBuffer.Capacity =
							(int)stream.Length;
					}
					else
					{
						ResourceDecoder.decryptBuffer.Capacity =
							ResourceDecoder.decryptCapacity;
					}
				}
				// Writing restarts at the beginning of the reused buffer.
				ResourceDecoder.decryptBuffer.Position = 0;
				ICryptoTransform decryptor =
					des.CreateDecryptor();
				int inputBlockSize = decryptor.InputBlockSize;
				byte[] outputBlock = new byte[decryptor.OutputBlockSize];
				byte[] inputBlock = new byte[decryptor.InputBlockSize];
				{
					var position = (int)stream.Position;
					// Whole blocks are transformed while more than one block remains, which leaves
					// the last one for TransformFinalBlock. For a 44-byte stream the loop handles
					// bytes 20–35 and the final call handles 36–43.
					while (position + inputBlockSize < stream.Length)
					{
						stream.Read(inputBlock,
							0, inputBlockSize);
						int written = decryptor.TransformBlock(
							inputBlock, 0, inputBlockSize, outputBlock, 0
							);
						ResourceDecoder.decryptBuffer.Write(outputBlock,
							0, written);
						position += inputBlockSize;
					}
					stream.Read(inputBlock, 0, (int)
						(stream.Length - position));
					var finalBlock = decryptor.TransformFinalBlock(
						inputBlock, 0, (int)(stream.Length - position));
					ResourceDecoder.decryptBuffer.Write(finalBlock,
						0, finalBlock.Length);
					// The decrypted bytes become the input of the inflate step below.
					source = ResourceDecoder.decryptBuffer;
					source.Position = 0;
					result = ResourceDecoder.decryptBuffer;
				}
			}
			// Without encryption, the inflater reads the original stream directly after the header
			// byte.
			if ((flags & 0x8) != 0)
			{
				if (ResourceDecoder.inflateBuffer == null)
				{
					if (ResourceDecoder.inflateCapacity == int.MinValue)
					{
						ResourceDecoder.inflateBuffer.Capacity =
							(int)source.Length * 2;
					}
					else
					{
						ResourceDecoder.inflateBuffer.Capacity =
							ResourceDecoder.inflateCapacity;
					}
				}
				ResourceDecoder.inflateBuffer.Position = 0;
				var inflater = new
					System.IO.Compression.DeflateStream(source,
						System.IO.Compression.CompressionMode.Decompress);
				int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int bytesRead;
				do
				{
					bytesRead = inflater.Read(buffer, 0, bufferSize);
					if (bytesRead > 0)
					{
						ResourceDecoder.inflateBuffer.Write(buffer, 0,
							bytesRead);
					}
				} while (bytesRead >= bufferSize);
				result = ResourceDecoder.inflateBuffer;
			}
			// A null result means neither flag was set, so the rest of the stream is returned
			// unchanged.
			if (result != null)
			{
				return result.ToArray();
			}
			else
			{
				byte[] remaining = new byte[stream.Length -
					stream.Position];
				stream.Read(remaining, 0, remaining.Length);
				return remaining;
			}
		}
	}
}
