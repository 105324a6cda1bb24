/*
 * Turns a framed byte stream into a byte array. It skips a short header and reads a flag byte.
 * Depending on the flags, it DES-decrypts the rest into a shared buffer, inflates that data into a
 * second shared buffer, or does both. It returns the buffer filled last, or the raw remaining
 * bytes when neither step ran. Both buffers are static and reused, so BatchBuildForm serializes
 * calls with a lock. Build falls back to an unlocked call when locking throws
 * HostProtectionException.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class MenuSettings
	{
		private static readonly object syncRoot;

		private static readonly int decryptCapacity;

		private static readonly int inflateCapacity;

		private static readonly MemoryStream decryptBuffer;

		private static readonly MemoryStream inflateBuffer;

		private static readonly byte pointerSize;

		static MenuSettings()
		{
			decryptBuffer = null;
			inflateBuffer = null;
			decryptCapacity = int.MaxValue;
			inflateCapacity = int.MinValue;
			decryptBuffer = new MemoryStream(0);
			inflateBuffer = new MemoryStream(0);
			syncRoot = new object();
		}

		private static string GetAssemblyName(Assembly assembly)
		{
			string text = assembly.FullName;
			int commaIndex = text.IndexOf(',');
			if (commaIndex >= 0)
			{
				text = text.Substring(0, commaIndex);
			}
			return text;
		}

		/// <summary>
		/// Parses the hex token after the PublicKeyToken= marker in the assembly's full name into 8
		/// bytes. Returns null when the marker is absent, when the value starts with n (the name
		/// shows null for an unsigned assembly), or when parsing throws.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string fullName = assembly.FullName;
				int tokenIndex = fullName.IndexOf("PublicKeyToken=");
				if (tokenIndex < 0)
				{
					tokenIndex = fullName.IndexOf("publickeytoken=");
				}
				if (tokenIndex >= 0)
				{
					// 15 is the length of the marker text, so the index now points at the first
					// hex digit.
					tokenIndex += 15;
					if (fullName[tokenIndex] == 'n' || fullName[tokenIndex] == 'N')
					{
						return null;
					}
					string value = fullName.Substring(tokenIndex, 16);
					long tokenValue = long.Parse(value, System.Globalization.NumberStyles.HexNumber);
					byte[] bytes = BitConverter.GetBytes(tokenValue);
					// On little-endian machines BitConverter puts the low byte first; reversing
					// restores the order of the hex digits, so the first two digits become the
					// first byte.
					Array.Reverse(bytes);
					return bytes;
				}
			}
			catch
			{
			}
			return null;
		}

		internal static byte[] BatchBuildForm(Stream stream)
		{
			object obj = syncRoot;
			byte[] result;
			lock (obj)
			{
				result = ExitView(97L, stream);
			}
			return result;
		}

		internal static byte[] Build(long token, Stream stream)
		{
			try
			{
				return BatchBuildForm(stream);
			}
			catch (HostProtectionException)
			{
				return ExitView(97L, stream);
			}
		}

		internal static byte[] ExitView(long token, Stream input)
		{
			Stream stream = input;
			MemoryStream memoryStream = null;
			// Skips three header bytes whose values are not used.
			for (int i = 1; i < 4; i++)
			{
				input.ReadByte();
			}
			ushort flags = (ushort)input.ReadByte();
			// The flag byte is stored complemented. After inversion, bit value 2 selects
			// decryption and bit value 8 selects inflation; a stored 0xF5 becomes 0xFF0A, which
			// sets both.
			flags = (ushort)(~flags);
			if ((flags & 2) != 0)
			{
				DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				// After the flag byte come the 8-byte IV, then the 8-byte key, then the ciphertext
				// up to the end of the stream.
				input.Read(iv, 0, 8);
				dESCryptoServiceProvider.IV = iv;
				byte[] key = new byte[8];
				input.Read(key, 0, 8);
				bool keyIsEmpty = true;
				byte[] keyBytes = key;
				foreach (byte b in keyBytes)
				{
					if (b != 0)
					{
						keyIsEmpty = false;
						break;
					}
				}
				// When the key field is all zero bytes, the key comes from the executing
				// assembly's public key token instead.
				if (keyIsEmpty)
				{
					key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				dESCryptoServiceProvider.Key = key;
				decryptBuffer.Position = 0L;
				decryptBuffer.SetLength(0L);
				ICryptoTransform cryptoTransform = dESCryptoServiceProvider.CreateDecryptor();
				int inputBlockSize = cryptoTransform.InputBlockSize;
				byte[] outputBlock = new byte[cryptoTransform.OutputBlockSize];
				byte[] inputBlock = new byte[cryptoTransform.InputBlockSize];
				int position = (int)input.Position;
				// Feeds whole blocks while more than one block's worth remains, leaving the final
				// piece for TransformFinalBlock, which also removes the padding.
				while ((long)(position + inputBlockSize) < input.Length)
				{
					input.Read(inputBlock, 0, inputBlockSize);
					int written = cryptoTransform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
					decryptBuffer.Write(outputBlock, 0, written);
					position += inputBlockSize;
				}
				input.Read(inputBlock, 0, (int)(input.Length - position));
				byte[] finalBlock = cryptoTransform.TransformFinalBlock(inputBlock, 0, (int)(input.Length - position));
				decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
				// When both flags are set, inflation reads from this decrypted buffer rather than
				// from the input.
				stream = decryptBuffer;
				stream.Position = 0L;
				memoryStream = decryptBuffer;
			}
			if ((flags & 8) != 0)
			{
				inflateBuffer.Position = 0L;
				inflateBuffer.SetLength(0L);
				DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress);
				int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int read;
				// Copies inflated data in 1000-byte chunks and repeats while a read fills the
				// whole chunk.
				do
				{
					read = deflateStream.Read(buffer, 0, bufferSize);
					if (read > 0)
					{
						inflateBuffer.Write(buffer, 0, read);
					}
				}
				while (read >= bufferSize);
				memoryStream = inflateBuffer;
			}
			// memoryStream refers to the last stage that ran, so inflated output takes precedence
			// over decrypted output.
			if (memoryStream != null)
			{
				return memoryStream.ToArray();
			}
			// With neither flag set, the bytes after the flag byte are returned unchanged.
			byte[] data = new byte[input.Length - input.Position];
			input.Read(data, 0, data.Length);
			return data;
		}
	}
}
