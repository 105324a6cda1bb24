/*
 * Reads a stream with a small header, optionally DES-decrypts it and optionally inflates it, and
 * returns the resulting bytes. The fourth header byte, bit-inverted, selects the steps. Decryption
 * and inflation write into shared static MemoryStreams, so EnableNetwork serializes calls with a
 * lock. HideGroup is the entry point, and it falls back to an unlocked call when the lock is
 * refused by host protection.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;

namespace MivaFen.View.Win;

internal class DialogManager
{
	static DialogManager()
	{
		DialogManager.decryptBuffer = null;
		DialogManager.inflateBuffer = null;
		DialogManager.decryptCapacity = global::System.Int32.MaxValue;
		DialogManager.inflateCapacity = global::System.Int32.MinValue;
		DialogManager.decryptBuffer = new System.IO.MemoryStream(0);
		DialogManager.inflateBuffer = new System.IO.MemoryStream(0);
		DialogManager.syncRoot = new object();
	}

	/// <summary>
	/// Returns the simple name, i.e. the text before the first comma: "Lib, Version=1.0" gives
	/// "Lib".
	/// </summary>
	private static string HideTreeNode(Assembly assembly)
	{
		string str = assembly.FullName;
		int num = str.IndexOf(',');
		if (num >= 0)
		{
			str = str.Substring(0, num);
		}
		return str;
	}

	/// <summary>
	/// Turns the assembly's public key token into 8 bytes, or returns null when the token is
	/// absent, "null", or fails to parse.
	/// </summary>
	private static byte[] DisconnectSolution(Assembly assembly)
	{
		byte[] result;
		try
		{
			string text = assembly.FullName;
			int num = text.IndexOf("PublicKeyToken=");
			if (num < 0)
			{
				num = text.IndexOf("publickeytoken=");
			}
			if (num < 0)
			{
				result = null;
			}
			else
			{
				// Skips past the 15-character "PublicKeyToken=".
				num += 15;
				if (text[num] == 'n' || text[num] == 'N')
				{
					result = null;
				}
				else
				{
					// The token is 16 hex digits. The bytes are reversed after BitConverter, so on
					// a little-endian machine "0123456789abcdef" yields 01 23 … ef, in text order.
					string value = text.Substring(num, 16);
					long num2 = long.Parse(value, NumberStyles.HexNumber);
					byte[] bytes = BitConverter.GetBytes(num2);
					Array.Reverse(bytes);
					result = bytes;
				}
			}
		}
		catch
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Holds syncRoot for the whole read, because ResolveMenu reuses the static buffers.
	/// </summary>
	internal static byte[] EnableNetwork(Stream stream)
	{
		byte[] result;
		object lockObject;
		Monitor.Enter(lockObject = DialogManager.syncRoot);
		try
		{
			result = ResolveMenu(97L, stream);
		}
		finally
		{
			Monitor.Exit(lockObject);
		}
		return result;
	}

	internal static byte[] HideGroup(long key, Stream stream)
	{
		byte[] result;
		try
		{
			result = EnableNetwork(stream);
		}
		catch (System.Security.HostProtectionException)
		{
			result = ResolveMenu(97L, stream);
		}
		return result;
	}

	/// <summary>
	/// The key argument is not read here.
	/// </summary>
	internal static byte[] ResolveMenu(long key, Stream input)
	{
		Stream current = input;
		MemoryStream memoryStream = null;
		// Skips three header bytes; only the fourth carries flags.
		for (int i = 1; i < 4; i++)
		{
			input.ReadByte();
		}
		int num = input.ReadByte();
		// The flags are stored inverted. A stored 0xFD becomes 0xFF02 after ~, so bit 2 is set.
		num = (int)((ushort)(~(ushort)num));
		// Bit 2 means the IV and the key follow as 8 bytes each, then DES ciphertext.
		if (0 != (num & 2))
		{
			DESCryptoServiceProvider decrypter = new DESCryptoServiceProvider();
			byte[] array = new byte[8];
			input.Read(array, 0, 8);
			decrypter.IV = array;
			byte[] array2 = new byte[8];
			input.Read(array2, 0, 8);
			bool flag = true;
			foreach (byte b in array2)
			{
				if (b != 0)
				{
					flag = false;
					break;
				}
			}
			// An all-zero key means the key is the executing assembly's public key token.
			if (flag)
			{
				array2 = DialogManager.DisconnectSolution(Assembly.GetExecutingAssembly());
			}
			decrypter.Key = array2;
			if (DialogManager.decryptBuffer == null)
			{
				if (DialogManager.decryptCapacity == global::System.Int32.MaxValue)
				{
					DialogManager.decryptBuffer.Capacity = (int)input.Length;
				}
				else
				{
					DialogManager.decryptBuffer.Capacity = DialogManager.decryptCapacity;
				}
			}
			DialogManager.decryptBuffer.Position = 0L;
			ICryptoTransform cryptoTransform = decrypter.CreateDecryptor();
			int inputBlockSize = cryptoTransform.InputBlockSize;
			byte[] array3 = new byte[cryptoTransform.OutputBlockSize];
			byte[] array4 = new byte[cryptoTransform.InputBlockSize];
			int num4 = (int)input.Position;
			int num5;
			// Transforms whole blocks while more than one block remains. The tail goes to
			// TransformFinalBlock, which also removes the padding.
			while (num4 + inputBlockSize < input.Length)
			{
				input.Read(array4, 0, inputBlockSize);
				num5 = cryptoTransform.TransformBlock(array4, 0, inputBlockSize, array3, 0);
				DialogManager.decryptBuffer.Write(array3, 0, num5);
				num4 += inputBlockSize;
			}
			input.Read(array4, 0, (int)(input.Length - num4));
			byte[] array5 = cryptoTransform.TransformFinalBlock(array4, 0, (int)(input.Length - num4));
			DialogManager.decryptBuffer.Write(array5, 0, array5.Length);
			current = DialogManager.decryptBuffer;
			current.Position = 0L;
			memoryStream = DialogManager.decryptBuffer;
		}
		int num8;
		// Bit 8 means the current data, decrypted or raw, is deflate-compressed.
		if (0 != (num & 8))
		{
			if (DialogManager.inflateBuffer == null)
			{
				if (DialogManager.inflateCapacity == global::System.Int32.MinValue)
				{
					DialogManager.inflateBuffer.Capacity = (int)current.Length * 2;
				}
				else
				{
					DialogManager.inflateBuffer.Capacity = DialogManager.inflateCapacity;
				}
			}
			DialogManager.inflateBuffer.Position = 0L;
			DeflateStream deflateStream = new DeflateStream(current, System.IO.Compression.CompressionMode.Decompress);
			int num9 = 1000;
			byte[] array6 = new byte[num9];
			// Reads in 1000-byte chunks and stops after the first read that returns fewer than
			// 1000 bytes.
			do
			{
				num8 = deflateStream.Read(array6, 0, num9);
				if (num8 > 0)
				{
					DialogManager.inflateBuffer.Write(array6, 0, num8);
				}
			}
			while (num8 >= num9);
			memoryStream = DialogManager.inflateBuffer;
		}
		// With neither flag set, the rest of the input after the header is returned as is.
		if (memoryStream != null)
		{
			return memoryStream.ToArray();
		}
		byte[] array7 = new byte[input.Length - input.Position];
		input.Read(array7, 0, array7.Length);
		return array7;
	}

	private static readonly object syncRoot;

	private static readonly int decryptCapacity;

	private static readonly int inflateCapacity;

	private static readonly System.IO.MemoryStream decryptBuffer;

	private static readonly System.IO.MemoryStream inflateBuffer;

	private static readonly byte flags;
}
