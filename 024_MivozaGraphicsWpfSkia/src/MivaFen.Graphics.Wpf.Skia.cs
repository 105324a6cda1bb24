/*
 * Loads one embedded manifest resource when the type is first used, unpacks it into a byte table,
 * and returns length-prefixed UTF-16 strings from that table by offset. To unpack, the code reads
 * a header flag byte and then, depending on its bits, DES-decrypts the rest, inflates it, or
 * returns it unchanged. Each stage writes into a static MemoryStream that is reused from call to
 * call. A lock keeps callers from using these buffers at the same time.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Reflection;
using System.Globalization;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class StoreLoader
	{
		/// <summary>
		/// The static constructor fills this table once. ViewDomain reads records from it, each
		/// made of a length prefix followed by that many bytes of UTF-16 text.
		/// </summary>
		internal static readonly byte[] valuesEnabled;

		static StoreLoader()
		{
			if (StoreLoader.valuesEnabled == null)
			{
				// The resource name is kept as Base64 of its UTF-8 bytes and is decoded back to
				// text before the lookup.
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuU2tpYSQ=";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				StoreLoader.valuesEnabled = ConnectionInvoker.Build(97, resourceStream);
			}
		}

		internal static string ViewDomain(int offset)
		{
			int length = 0;

			// The top bits of the first byte choose the prefix width. For example, 0x81 0x04
			// starts with bits 10, so the two-byte form gives (0x01<<8)|0x04 = 260 bytes, which is
			// 130 characters starting at offset+2.
			if ((StoreLoader.valuesEnabled[offset] & 0x80) == 0)
			{
				length = StoreLoader.valuesEnabled[offset];
				++offset;
			}
			else if ((StoreLoader.valuesEnabled[offset] & 0x40) == 0)
			{
				length = (StoreLoader.valuesEnabled[offset] & ~0x80) << 8;
				length |= StoreLoader.valuesEnabled[offset + 1];
				offset += 2;
			}
			else
			{
				length = (StoreLoader.valuesEnabled[offset] & ~0xC0) << 24;
				length |= StoreLoader.valuesEnabled[offset + 1] << 16;
				length |= StoreLoader.valuesEnabled[offset + 2] << 8;
				length |= StoreLoader.valuesEnabled[offset + 3];
				offset += 4;
			}
			// A zero-length record returns an empty string without reading any text bytes.
			if (length < 1)
			{
				return string.Empty;
			}
			string text = System.Text.Encoding.Unicode.GetString(StoreLoader.valuesEnabled, offset, length);
			// Interning makes repeated reads of the same record return one shared instance.
			return string.Intern(text);
		}
	}

	internal class ConnectionInvoker
	{
		private static readonly object syncRoot;
		private static readonly int decryptCapacity;
		private static readonly int inflateCapacity;
		/// <summary>
		/// Both buffers are shared by every call and only rewound, not replaced, so BatchBuildForm
		/// runs the decoding under syncRoot.
		/// </summary>
		private static readonly MemoryStream decryptBuffer;
		private static readonly MemoryStream inflateBuffer;
		private static readonly byte marker;

		static ConnectionInvoker()
		{
			decryptBuffer = null;
			inflateBuffer = null;
			decryptCapacity = int.MaxValue;
			inflateCapacity = int.MinValue;
			decryptBuffer = new MemoryStream(0);
			inflateBuffer = new MemoryStream(0);
			syncRoot = new object();
		}

		private static string GetSimpleName(Assembly assembly)
		{
			string name = assembly.FullName;
			int separator = name.IndexOf(',');
			if (separator >= 0)
			{
				name = name.Substring(0, separator);
			}
			return name;
		}

		/// <summary>
		/// Returns the eight token bytes in the same order as the hex text. It returns null when
		/// there is no token, when the token is "null", or when any parse fails, since the catch
		/// swallows the error.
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
				index += 15;
				if (fullName[index] == 'n' || fullName[index] == 'N')
				{
					return null;
				}
				string tokenText = fullName.Substring(index, 16);
				long tokenValue = long.Parse(tokenText, NumberStyles.HexNumber);
				// BitConverter follows machine byte order. On a little-endian machine, the reverse
				// puts the bytes in the same order as the hex digits.
				byte[] tokenBytes = BitConverter.GetBytes(tokenValue);
				Array.Reverse(tokenBytes);
				return tokenBytes;
			}
			catch
			{
			}
			return null;
		}

		internal static byte[] BatchBuildForm(Stream input)
		{
			byte[] result;
			lock (ConnectionInvoker.syncRoot)
			{
				result = ExitView(97, input);
			}
			return result;
		}

		/// <summary>
		/// Decodes under the lock first. If that throws HostProtectionException, it decodes again
		/// without the lock.
		/// </summary>
		internal static byte[] Build(long seed, Stream input)
		{
			try
			{
				return BatchBuildForm(input);
			}
			catch (System.Security.HostProtectionException)
			{
				return ExitView(97, input);
			}
		}

		internal static byte[] ExitView(long seed, Stream input)
		{
			Stream stream = input;
			MemoryStream memoryStream = null;
			// Skips three header bytes, so the fourth byte is the flag byte.
			for (int i = 1; i < 4; i++)
			{
				input.ReadByte();
			}

			ushort flags = (ushort)input.ReadByte();
			// The flags are stored complemented. For example, a raw 0xF5 has low bits 0x0A, which
			// sets both bit 2 (DES) and bit 8 (deflate).
			flags = (ushort)~flags;

			if ((flags & 2) != 0)
			{
				DESCryptoServiceProvider descryptoServiceProvider = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				// Next come the 8-byte IV and the 8-byte key, which match the DES block size and
				// key size.
				input.Read(iv, 0, 8);
				descryptoServiceProvider.IV = iv;
				byte[] key = new byte[8];
				input.Read(key, 0, 8);
				bool keyIsEmpty = true;
				foreach (byte b in key)
				{
					if (b != 0)
					{
						keyIsEmpty = false;
						break;
					}
				}

				// A stored key of all zero bytes is replaced by the executing assembly's public
				// key token.
				if (keyIsEmpty)
				{
					key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}

				descryptoServiceProvider.Key = key;

				if (decryptBuffer == null)
				{
					if (ConnectionInvoker.decryptCapacity == int.MaxValue)
					{
						decryptBuffer.Capacity = (int)input.Length;
					}
					else
					{
						decryptBuffer.Capacity = ConnectionInvoker.decryptCapacity;
					}
				}

				decryptBuffer.Position = 0L;
				ICryptoTransform cryptoTransform = descryptoServiceProvider.CreateDecryptor();
				int inputBlockSize = cryptoTransform.InputBlockSize;
				byte[] outputBlock = new byte[cryptoTransform.OutputBlockSize];
				byte[] inputBlock = new byte[cryptoTransform.InputBlockSize];
				int position = (int)input.Position;
				int written;
				// The strict less-than keeps the last block, whether full or partial, for
				// TransformFinalBlock, which strips the padding.
				for (; position + inputBlockSize < input.Length; position += inputBlockSize)
				{
					input.Read(inputBlock, 0, inputBlockSize);
					written = cryptoTransform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
					decryptBuffer.Write(outputBlock, 0, written);
				}
				input.Read(inputBlock, 0, (int)(input.Length - (long)position));
				byte[] finalBlock = cryptoTransform.TransformFinalBlock(inputBlock, 0, (int)(input.Length - (long)position));
				decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
				stream = decryptBuffer;
				stream.Position = 0L;
				memoryStream = decryptBuffer;
			}

			// Inflation reads from the decrypted buffer when bit 2 is set, and otherwise from the
			// input at its current position.
			if ((flags & 8) != 0)
			{
				if (inflateBuffer == null)
				{
					if (inflateCapacity == int.MinValue)
					{
						inflateBuffer.Capacity = (int)stream.Length * 2;
					}
					else
					{
						inflateBuffer.Capacity = inflateCapacity;
					}
				}
				inflateBuffer.Position = 0L;
				DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress);
				int chunkSize = 1000;
				byte[] buffer = new byte[chunkSize];
				int read;
				do
				{
					read = deflateStream.Read(buffer, 0, chunkSize);
					if (read > 0)
					{
						inflateBuffer.Write(buffer, 0, read);
					}
				} while (read >= chunkSize);
				memoryStream = inflateBuffer;
			}
			// The result is whichever stage ran last. If neither flag is set, the remaining input
			// bytes are returned unchanged.
			if (memoryStream != null)
			{
				return memoryStream.ToArray();
			}
			byte[] remaining = new byte[input.Length - input.Position];
			input.Read(remaining, 0, remaining.Length);
			return remaining;
		}
	}
}
