/*
 * Decodes a resource stream whose fourth byte, bitwise-complemented, holds flags that select DES
 * decryption (bit 2) and Deflate decompression (bit 8), applied in that order. DetachControl
 * reuses two static MemoryStreams as working buffers, so ToggleResource runs it under a lock.
 * ReplaceConnection tries that locked path first and calls DetachControl directly if the host
 * forbids synchronization. Decrypted output becomes the inflater's input, and the last buffer
 * filled is copied out to the caller.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Reflection;
using System.Security.Cryptography;
using CRC = System.UInt16;

namespace MivaFen.Inspector
{
	internal class ConditionListAspectDesigner
	{
		/// <summary>
		/// Guards the two shared buffers below for every decode that goes through ToggleResource.
		/// </summary>
		private static readonly object syncRoot;
		private static readonly int decryptedCapacity;
		private static readonly int inflatedCapacity;
		/// <summary>
		/// Reset with SetLength(0) before each use, so their contents last only until the next
		/// decode.
		/// </summary>
		private static readonly MemoryStream decryptedBuffer;
		private static readonly MemoryStream inflatedBuffer;

		#region ctor

		static ConditionListAspectDesigner()
		{
			decryptedBuffer = null;
			inflatedBuffer = null;
			decryptedCapacity = Int32.MaxValue;
			inflatedCapacity = Int32.MinValue;

			decryptedBuffer = new MemoryStream(0);
			inflatedBuffer = new MemoryStream(0);
			syncRoot = new object();
		}

		public ConditionListAspectDesigner()
		{
		}

		#endregion

		#region private static string GetShortName(Assembly assembly)

		/// <summary>
		/// Fetches an assembly's short name.
		/// </summary>
		private static string GetShortName(Assembly assembly)
		{
			string name = assembly.FullName;
			int index = name.IndexOf(',');
			if (index >= 0) name = name.Substring(0, index);
			return name;
		}

		#endregion

		#region private static byte[] GetPublicKeyToken(Assembly assembly)

		/// <summary>
		/// Fetches a strong-name's public key token.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			// Any failure, such as fewer than 16 characters after the marker, returns null instead
			// of throwing.
			try
			{
				string name = assembly.FullName;
				int index = name.IndexOf("PublicKeyToken=");

				if (index < 0)
				{
					index = name.IndexOf("publickeytoken=");
				}

				if (index < 0) return null;

				// Steps past the 15 characters of "PublicKeyToken=" to the token text; an unsigned
				// assembly has "null" there.
				index = index + 15;
				if (name[index] == 'n' || name[index] == 'N') return null;

				string code = name.Substring(index, 16);
				long result = Int64.Parse(code, NumberStyles.HexNumber);

				byte[] buffer = BitConverter.GetBytes(result);
				// On a little-endian machine this restores the written order, e.g.
				// "0123456789abcdef" becomes 01 23 45 67 89 AB CD EF.
				Array.Reverse(buffer);

				return buffer;
			}
			catch {}

			return null;
		}

		#endregion

		#region internal static byte[] ToggleResource(Stream stream)

		/// <summary>
		/// Decodes a stream while holding the shared buffer lock.
		/// </summary>
		internal static byte[] ToggleResource(Stream stream)
		{
			lock (syncRoot)
			{
				return DetachControl(97, stream);
			}
		}

		#endregion

		#region internal static byte[] ReplaceConnection(long headerByte, Stream stream)

		/// <summary>
		/// Stream decoder that decodes without the lock when host protection
		/// does not allow synchronization.
		/// </summary>
		internal static byte[] ReplaceConnection(long headerByte, Stream stream)
		{
			try
			{
				return ToggleResource(stream);
			}
			catch (HostProtectionException)
			{
				return DetachControl(97, stream);
			}
		}

		#endregion

		#region internal static byte[] DetachControl(long headerByte, Stream stream)

		/// <summary>
		/// Regular stream decoder; reads the flags byte, then decrypts and inflates as flagged.
		/// </summary>
		internal static byte[] DetachControl(long headerByte, Stream stream)
		{
			Stream source = stream;
			MemoryStream tempContent = null;

			int x;

			// Skips three header bytes, because the flags are the fourth byte.
			for (x = 1; x < 4; x++)
			{
				int d = stream.ReadByte();
			}

			CRC flags = ((CRC)stream.ReadByte());

			// A stored 0xF5 becomes 0xFF0A, which has bits 2 and 8 set, so the data is decrypted
			// and then inflated. End of stream (-1) casts to 0xFFFF and complements to 0, which
			// selects neither step.
			flags = (CRC)(~flags);

			if ((flags & 2) != 0)
			{
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();

				// The flags are followed by an 8-byte IV, an 8-byte key and ciphertext to the end,
				// so the stream needs Length and Position.
				byte[] iv = new byte[8];
				int a = stream.Read(iv, 0, 8);
				des.IV = iv;

				byte[] key = new byte[8];
				int b = stream.Read(key, 0, 8);

				bool z = true;
				foreach (byte y in key)
				{
					if (y != 0)
					{
						z = false;
						break;
					}
				}

				// An all-zero key field makes the executing assembly's public key token the key.
				if (z) key = GetPublicKeyToken(Assembly.GetExecutingAssembly());

				des.Key = key;

				if (decryptedBuffer == null)
				{
					if (decryptedCapacity == Int32.MaxValue)
						decryptedBuffer.Capacity = (int)stream.Length;
					else
						decryptedBuffer.Capacity = decryptedCapacity;
				}
				decryptedBuffer.SetLength(0);
				decryptedBuffer.Position = 0;

				ICryptoTransform decryptor = des.CreateDecryptor();

				int inputSize = decryptor.InputBlockSize;
				int s = decryptor.OutputBlockSize;
				byte[] outputBlock = new byte[decryptor.OutputBlockSize];
				byte[] inputBlock = new byte[decryptor.InputBlockSize];

				int e = (int)stream.Position;
				// The loop transforms a full block only while bytes remain after it, so the last
				// block always goes to TransformFinalBlock, which strips the padding. With 24
				// ciphertext bytes, two blocks pass through the loop and the third is finalized.
				for (; e + inputSize < stream.Length; e = e + inputSize)
				{
					stream.Read(inputBlock, 0, inputSize);

					int g = decryptor.TransformBlock(inputBlock, 0, inputSize, outputBlock, 0);
					decryptedBuffer.Write(outputBlock, 0, g);
				}

				int f = stream.Read(inputBlock, 0, (int)(stream.Length - e));
				byte[] lastOutputBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - e));
				decryptedBuffer.Write(lastOutputBlock, 0, lastOutputBlock.Length);

				// Rewinds so the inflate step, if flagged, reads the plaintext from its start.
				source = decryptedBuffer;
				source.Position = 0;

				tempContent = decryptedBuffer;
			}

			if ((flags & 8) != 0)
			{
				if (inflatedBuffer == null)
				{
					if (inflatedCapacity == Int32.MinValue)
						inflatedBuffer.Capacity = (int)source.Length * 2;
					else
						inflatedBuffer.Capacity = inflatedCapacity;
				}

				inflatedBuffer.SetLength(0);
				inflatedBuffer.Position = 0;

				DeflateStream flater = new DeflateStream(source, CompressionMode.Decompress);
				const int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int count;

				do
				{
					// Reading stops after the first read that returns fewer than 1000 bytes.
					count = flater.Read(buffer, 0, bufferSize);

					if (count > 0) inflatedBuffer.Write(buffer, 0, count);
				}
				while (count >= bufferSize);

				tempContent = inflatedBuffer;
			}

			// ToArray copies the bytes, so the result survives a later call that reuses the shared
			// stream.
			if (tempContent != null) return tempContent.ToArray();

			// With neither flag set, the bytes after the four-byte header are returned as read.
			byte[] contents = new byte[stream.Length - stream.Position];
			int result = stream.Read(contents, 0, contents.Length);

			return contents;
		}

		#endregion
	}
}
