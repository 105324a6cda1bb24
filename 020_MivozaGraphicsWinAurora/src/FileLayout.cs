/*
 * Unpacks a byte stream that has a small header. It skips three bytes and reads a flag byte whose
 * bitwise complement selects DES decryption, deflate decompression, both or neither. It then
 * returns the resulting bytes. The decrypt and inflate stages write into two shared static
 * MemoryStreams that are cleared and reused on every call. For that reason CleanActivator holds
 * syncRoot around the work.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Win.Aurora;

internal class FileLayout
{
	private static readonly object syncRoot;

	private static readonly int decryptCapacity;

	private static readonly int inflateCapacity;

	private static readonly MemoryStream decryptBuffer;

	private static readonly MemoryStream inflateBuffer;

	private static readonly byte reserved;

	/// <summary>
	/// The capacity fields start at int.MaxValue and int.MinValue, which the unpack code compares
	/// against. Both buffers begin empty.
	/// </summary>
	static FileLayout()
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
	/// Returns the part of FullName before its first comma, or the whole name if it has no comma.
	/// </summary>
	private static string GetShortName(Assembly assembly)
	{
		string text = assembly.FullName;
		int comma = text.IndexOf(',');
		if (comma >= 0)
		{
			text = text.Substring(0, comma);
		}
		return text;
	}

	/// <summary>
	/// Looks for the token in either of the two casings shown, skips the 15 characters of the
	/// prefix, and returns null for a "null" token. It parses 16 hex digits into a long. Reversing
	/// the bytes from BitConverter on a little-endian machine makes the array follow the digits'
	/// written order. Any parse or index failure also returns null.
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
			string value = fullName.Substring(index, 16);
			long token = long.Parse(value, System.Globalization.NumberStyles.HexNumber);
			byte[] array = BitConverter.GetBytes(token);
			Array.Reverse(array);
			return array;
		}
		catch
		{
		}
		return null;
	}

	internal static byte[] CleanActivator(Stream input)
	{
		lock (syncRoot)
		{
			return UncheckFunction(97L, input);
		}
	}

	/// <summary>
	/// On HostProtectionException the same unpack runs without taking the lock.
	/// </summary>
	internal static byte[] ReduceProcess(long format, Stream input)
	{
		try
		{
			return CleanActivator(input);
		}
		catch (HostProtectionException)
		{
			return UncheckFunction(97L, input);
		}
	}

	internal static byte[] UncheckFunction(long format, Stream input)
	{
		Stream source = input;
		MemoryStream result = null;
		for (int i = 1; i < 4; i++)
		{
			input.ReadByte();
		}
		// ReadByte returns -1 at end of stream, which becomes 0xFFFF here and complements to 0, so
		// no stage runs. Example: a stored 0xF5 complements to 0xFF0A, which sets both bit 2 and
		// bit 8, so the data is decrypted and then inflated.
		ushort flags = (ushort)input.ReadByte();
		flags = (ushort)(~flags);
		if ((flags & 2) != 0)
		{
			// When decryption is flagged, the header continues with an 8-byte IV and then an
			// 8-byte key. A key field of all zeros is replaced by the executing assembly's public
			// key token.
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			byte[] iv = new byte[8];
			input.Read(iv, 0, 8);
			des.IV = iv;
			byte[] key = new byte[8];
			input.Read(key, 0, 8);
			bool emptyKey = true;
			foreach (byte b in key)
			{
				if (b != 0)
				{
					emptyKey = false;
					break;
				}
			}
			if (emptyKey)
			{
				key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
			}
			des.Key = key;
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
			decryptBuffer.Position = 0L;
			decryptBuffer.SetLength(0L);
			ICryptoTransform decryptor = des.CreateDecryptor();
			int blockSize = decryptor.InputBlockSize;
			byte[] outputBlock = new byte[decryptor.OutputBlockSize];
			byte[] inputBlock = new byte[decryptor.InputBlockSize];
			int position = (int)input.Position;
			// Whole blocks are transformed while more than one block remains. The tail goes
			// through TransformFinalBlock, which handles the padding.
			while (position + blockSize < input.Length)
			{
				input.Read(inputBlock, 0, blockSize);
				int written = decryptor.TransformBlock(inputBlock, 0, blockSize, outputBlock, 0);
				decryptBuffer.Write(outputBlock, 0, written);
				position += blockSize;
			}
			input.Read(inputBlock, 0, (int)(input.Length - position));
			byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(input.Length - position));
			decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
			source = decryptBuffer;
			source.Position = 0L;
			result = decryptBuffer;
		}
		if ((flags & 8) != 0)
		{
			if (inflateBuffer == null)
			{
				if (inflateCapacity == int.MinValue)
				{
					inflateBuffer.Capacity = (int)source.Length * 2;
				}
				else
				{
					inflateBuffer.Capacity = inflateCapacity;
				}
			}
			inflateBuffer.Position = 0L;
			inflateBuffer.SetLength(0L);
			// Inflates the decrypted buffer when decryption ran. Otherwise it inflates the input
			// directly, starting after the header.
			DeflateStream deflateStream = new DeflateStream(source, CompressionMode.Decompress);
			int chunkSize = 1000;
			byte[] chunk = new byte[chunkSize];
			int read;
			do
			{
				read = deflateStream.Read(chunk, 0, chunkSize);
				if (read > 0)
				{
					inflateBuffer.Write(chunk, 0, read);
				}
			}
			while (read >= chunkSize);
			result = inflateBuffer;
		}
		if (result != null)
		{
			return result.ToArray();
		}
		// With neither flag set, the result is the rest of the input after the four header bytes.
		byte[] remaining = new byte[input.Length - input.Position];
		input.Read(remaining, 0, remaining.Length);
		return remaining;
	}
}
