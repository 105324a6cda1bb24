/*
 * Decodes a stream that starts with a short header and carries a payload that may be
 * DES-encrypted, deflate-compressed, or both, and returns the decoded bytes as a new array.
 * AddView runs FreeConfig under a static lock, because both stages write into two shared static
 * MemoryStreams that are cleared and reused on every call. AddDomain calls AddView and, if a
 * HostProtectionException is raised, calls FreeConfig directly without the lock. FreeConfig reads
 * the header, decrypts if its flag asks for it, inflates whichever stream holds the current data
 * if that flag is set, and copies out the result of the last stage that ran.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;

namespace MivaFen.View.Win;

internal class MenuItemOptions
{
	/// <summary>
	/// Serialises decodes so that two calls never interleave their writes into the shared buffers.
	/// </summary>
	private static readonly object syncRoot = new object();

	private static readonly int decryptBufferCapacity = int.MaxValue;

	private static readonly int inflateBufferCapacity = int.MinValue;

	private static readonly MemoryStream decryptBuffer = null;

	private static readonly MemoryStream inflateBuffer = null;

	private static readonly byte reserved;

	static MenuItemOptions()
	{
		decryptBuffer = new MemoryStream(0);
		inflateBuffer = new MemoryStream(0);
	}

	internal static byte[] AddView(Stream input)
	{
		byte[] result;
		lock (syncRoot)
		{
			result = FreeConfig(97L, input);
		}
		return result;
	}

	/// <summary>
	/// Returns the text of the full assembly name before its first comma, or the whole name when
	/// there is none: "Lib, Culture=neutral" gives "Lib".
	/// </summary>
	private static string GetAssemblyShortName(Assembly assembly)
	{
		string text = assembly.FullName;
		int index = text.IndexOf(',');
		if (index >= 0)
		{
			text = text.Substring(0, index);
		}
		return text;
	}

	/// <summary>
	/// Parses the 16 hex digits that follow the public key token marker in the full name into 8
	/// bytes, in the order they appear in the text. It returns null when no marker is found, when
	/// the token text starts with n or N, or when parsing throws.
	/// </summary>
	private static byte[] GetPublicKeyToken(Assembly assembly)
	{
		try
		{
			string text = assembly.FullName;
			int index = text.IndexOf("PublicKeyToken=");
			if (index < 0)
			{
				index = text.IndexOf("publickeytoken=");
			}
			if (index < 0)
			{
				return null;
			}
			// Fifteen is the length of the marker text, so the index moves onto the first hex
			// digit.
			index += 15;
			if (text[index] == 'n' || text[index] == 'N')
			{
				return null;
			}
			string value = text.Substring(index, 16);
			byte[] bytes = BitConverter.GetBytes(long.Parse(value, NumberStyles.HexNumber));
			// On a little-endian machine GetBytes puts the lowest byte first, so the reversal
			// restores text order: hex text starting "01" yields 0x01 as byte zero.
			Array.Reverse((Array)bytes);
			return bytes;
		}
		catch
		{
		}
		return null;
	}

	internal static byte[] AddDomain(long format, Stream input)
	{
		try
		{
			return AddView(input);
		}
		catch (HostProtectionException)
		{
			return FreeConfig(97L, input);
		}
	}

	internal static byte[] FreeConfig(long format, Stream input)
	{
		Stream source = input;
		MemoryStream result = null;
		// The header is three bytes that are skipped, followed by one flag byte.
		for (int i = 1; i < 4; i++)
		{
			int skipped = input.ReadByte();
		}
		ushort flags = (ushort)input.ReadByte();
		// The flag byte is stored inverted; after complementing, bit value 2 selects decryption
		// and bit value 8 selects decompression.
		flags = (ushort)(~flags);
		if ((flags & 2) != 0)
		{
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			byte[] iv = new byte[8];
			// The eight bytes after the header are the IV, and the next eight are the key.
			int ivRead = input.Read(iv, 0, 8);
			des.IV = iv;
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
			// When every key byte read from the stream is zero, the key comes from the executing
			// assembly's public key token instead.
			if (keyIsEmpty)
			{
				key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
			}
			des.Key = key;
			if (decryptBuffer == null)
			{
				if (decryptBufferCapacity == int.MaxValue)
				{
					decryptBuffer.Capacity = (int)input.Length;
				}
				else
				{
					decryptBuffer.Capacity = decryptBufferCapacity;
				}
			}
			// Resetting the length empties the shared buffer left over from the previous call
			// without allocating a new one.
			decryptBuffer.SetLength(0L);
			ICryptoTransform decryptor = des.CreateDecryptor();
			int inputBlockSize = decryptor.InputBlockSize;
			int outputBlockSize = decryptor.OutputBlockSize;
			byte[] outputBlock = new byte[decryptor.OutputBlockSize];
			byte[] inputBlock = new byte[decryptor.InputBlockSize];
			int position;
			// Full blocks are decrypted only while at least one byte remains after them, so the
			// final block always goes through TransformFinalBlock, which removes padding. With
			// 8-byte blocks, 20 remaining bytes give two loop blocks and a 4-byte final. Exactly
			// 16 remaining bytes give one loop block and a full 8-byte final.
			for (position = (int)input.Position; position + inputBlockSize < input.Length; position += inputBlockSize)
			{
				int blockRead = input.Read(inputBlock, 0, inputBlockSize);
				int count = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
				decryptBuffer.Write(outputBlock, 0, count);
			}
			int lastRead = input.Read(inputBlock, 0, (int)(input.Length - position));
			byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(input.Length - position));
			decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
			// Decompression, if it runs, reads the decrypted bytes from their start.
			source = decryptBuffer;
			source.Position = 0L;
			result = decryptBuffer;
		}
		// Inflates from source: the decrypted buffer when decryption ran, otherwise the input
		// stream just past the header.
		if ((flags & 8) != 0)
		{
			if (inflateBuffer == null)
			{
				if (inflateBufferCapacity == int.MinValue)
				{
					inflateBuffer.Capacity = (int)source.Length * 2;
				}
				else
				{
					inflateBuffer.Capacity = inflateBufferCapacity;
				}
			}
			inflateBuffer.SetLength(0L);
			DeflateStream deflateStream = new DeflateStream(source, CompressionMode.Decompress);
			int bufferSize = 1000;
			byte[] buffer = new byte[bufferSize];
			int read;
			// The loop ends after the first read that returns fewer than bufferSize bytes.
			do
			{
				read = deflateStream.Read(buffer, 0, bufferSize);
				if (read > 0)
				{
					inflateBuffer.Write(buffer, 0, read);
				}
			}
			while (read >= bufferSize);
			result = inflateBuffer;
		}
		// A non-null result means at least one stage ran. ToArray copies that stage's buffer into
		// a new array, so the returned array is separate from the reused buffer.
		if (result != null)
		{
			return result.ToArray();
		}
		// With neither flag set, the rest of the input after the header is returned unchanged.
		byte[] data = new byte[input.Length - input.Position];
		int dataRead = input.Read(data, 0, data.Length);
		return data;
	}
}
