/*
 * Decodes a resource stream into a byte array. After a short header, a flag byte selects DES
 * decryption, deflate decompression, both in that order, or a plain copy. Decoded data passes
 * through two shared static MemoryStreams, so DetachAssembly serializes calls with a lock.
 * ChangeWindow falls back to calling DeleteAssembly without the lock when HostProtectionException
 * is thrown.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Globalization;

namespace Mivoza.Graphics.Wpf.Aurora
{
	class XmlFileLayout
	{
		static readonly object syncRoot = new object();
		static readonly int decryptBufferCapacity;
		static readonly int inflateBufferCapacity;
		static readonly MemoryStream decryptBuffer;
		static readonly MemoryStream inflateBuffer;

		static XmlFileLayout()
		{
			decryptBuffer = null;
			inflateBuffer = null;
			decryptBufferCapacity = int.MaxValue;
			inflateBufferCapacity = int.MinValue;

			decryptBuffer = new MemoryStream(0);
			inflateBuffer = new MemoryStream(0);
			syncRoot = new object();
		}

		/// <summary>
		/// Keeps the text before the first comma of the full name, e.g. "Sample, Culture=neutral"
		/// gives "Sample".
		/// </summary>
		private static string GetShortName(Assembly assembly)
		{
			string input = assembly.FullName;
			int pos = input.IndexOf(',');
			if (pos >= 0)
				input = input.Substring(0, pos);
			return input;
		}

		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string input = assembly.FullName;
				int position = input.IndexOf("PublicKeyToken=");
				if (position < 0)
					position = input.IndexOf("publickeytoken=");
				if (position < 0)
				{
					return null;
				}
				// The lowercase key has the same length, so either match skips the same count of
				// characters; a token of "null" yields null.
				position += "PublicKeyToken=".Length;
				if (input[position] == 'n' || input[position] == 'N')
					return null;
				// Sixteen hex digits parse into a long, and reversing BitConverter's bytes on a
				// little-endian machine restores text order, e.g. "0123456789abcdef" gives 01 23 …
				// ef. Any parse failure returns null.
				string publicKey = input.Substring(position, 16);
				long publicKeyInt = long.Parse(publicKey, NumberStyles.HexNumber);
				byte[] bytes = BitConverter.GetBytes(publicKeyInt);
				Array.Reverse(bytes);
				return bytes;
			}
			catch { }
			return null;
		}

		internal static byte[] DetachAssembly(Stream stream)
		{
			lock (XmlFileLayout.syncRoot)
				return XmlFileLayout.DeleteAssembly(97, stream);
		}

		static readonly byte reservedValue;

		internal static byte[] ChangeWindow(long tag, Stream stream)
		{
			try
			{
				return XmlFileLayout.DetachAssembly(stream);
			}
			catch (HostProtectionException)
			{
				return XmlFileLayout.DeleteAssembly(97, stream);
			}
		}

		internal static byte[] DeleteAssembly(long tag, Stream stream)
		{
			Stream decompressStream = stream;
			MemoryStream decompressMemoryStream = null;

			int b1 = 0;
			int b2 = 0;

			// Skips three header bytes; the fourth, bitwise complemented, is the flag byte, with
			// bit 2 meaning encrypted and bit 8 meaning compressed.
			for (int d = 1; d < 4; d++)
				b1 = stream.ReadByte();

			ushort pos = (ushort)stream.ReadByte();
			pos = (ushort)~pos;

			if ((pos & 2) != 0)
			{
				DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
				byte[] databuffereEncryptVector = new byte[8];
				// When the data is encrypted, an eight-byte IV and an eight-byte key follow the
				// flag byte; a key of all zero bytes is replaced by the executing assembly's
				// public key token.
				int totalbytes = stream.Read(databuffereEncryptVector, 0, 8);
				cryptoProvider.IV = databuffereEncryptVector;

				byte[] encryptKey = new byte[8];
				int keylen = stream.Read(encryptKey, 0, 8);

				bool isZero = true;
				foreach (byte key in encryptKey)
				{
					if (key != 0)
					{
						isZero = false;
						break;
					}
				}

				if (isZero)
					encryptKey = XmlFileLayout.GetPublicKeyToken(Assembly.GetExecutingAssembly());

				cryptoProvider.Key = encryptKey;

				if (XmlFileLayout.decryptBuffer == null)
				{
					if (XmlFileLayout.decryptBufferCapacity == int.MaxValue)
						XmlFileLayout.decryptBuffer.Capacity = (int)stream.Length;
					else
						XmlFileLayout.decryptBuffer.Capacity = XmlFileLayout.decryptBufferCapacity;
				}

				decryptBuffer.Position = 0;

				ICryptoTransform cryptoTransformer = cryptoProvider.CreateDecryptor();

				int blockSize = cryptoTransformer.InputBlockSize;

				int outputBlockSize = cryptoTransformer.OutputBlockSize;
				byte[] outputBytes = new byte[cryptoTransformer.OutputBlockSize];

				byte[] encryptedBlock = new byte[cryptoTransformer.InputBlockSize];

				int position = (int)stream.Position;
				// Only full blocks with at least one byte after them go through TransformBlock, so
				// the final block, with its padding, reaches TransformFinalBlock. For example,
				// with ciphertext from position 20 to length 44 in 8-byte blocks, the loop decodes
				// 20–36 and the final call decodes 36–44.
				while (position + blockSize < stream.Length)
				{
					int readCount = stream.Read(encryptedBlock, 0, blockSize);
					int count = cryptoTransformer.TransformBlock(encryptedBlock, 0, blockSize, outputBytes, 0);
					decryptBuffer.Write(outputBytes, 0, count);
					position += blockSize;
				}

				int readbytes = stream.Read(encryptedBlock, 0, (int)(stream.Length - position));

				byte[] finalDecrypted = cryptoTransformer.TransformFinalBlock(encryptedBlock, 0, (int)(stream.Length - position));
				decryptBuffer.Write(finalDecrypted, 0, finalDecrypted.Length);

				// Decompression then reads the decrypted bytes from their start.
				decompressStream = decryptBuffer;
				decompressStream.Position = 0;
				decompressMemoryStream = decryptBuffer;
			}

			if ((pos & 8) != 0)
			{
				if (inflateBuffer == null)
				{
					if (XmlFileLayout.inflateBufferCapacity == int.MinValue)
						XmlFileLayout.inflateBuffer.Capacity = (int)decompressStream.Length * 2;
					else
						XmlFileLayout.inflateBuffer.Capacity = XmlFileLayout.inflateBufferCapacity;
				}

				inflateBuffer.Position = 0;

				DeflateStream decompressionStream = new DeflateStream(decompressStream, CompressionMode.Decompress);
				int decompressBufferSize = 1000;
				byte[] decompressBuffer = new byte[decompressBufferSize];

				int count = 0;

				do
				{
					count = decompressionStream.Read(decompressBuffer, 0, decompressBufferSize);
					if (count > 0)
						inflateBuffer.Write(decompressBuffer, 0, count);
				}
				while (count >= decompressBufferSize);

				decompressMemoryStream = inflateBuffer;
			}

			if (decompressMemoryStream != null)
				return decompressMemoryStream.ToArray();

			// With neither flag set, the bytes after the header are returned as they are.
			byte[] outputBuffer = new byte[stream.Length - stream.Position];
			b2 = stream.Read(outputBuffer, 0, outputBuffer.Length);
			return outputBuffer;
		}
	}
}
