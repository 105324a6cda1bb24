/*
 * Unpacks a byte payload from a stream by skipping a three-byte header, reading an inverted flag
 * byte, then optionally DES-decrypting and optionally Deflate-inflating what follows. Decryption
 * and inflation write into two shared static MemoryStreams, so UnpackSynchronized serialises calls
 * with a lock on syncRoot. LoadResource tries that locked path first and calls Unpack directly if
 * it throws HostProtectionException. When the 8-byte key embedded in the stream is all zero, the
 * key comes from the executing assembly's public key token instead.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Reflection;
using System.Globalization;
using System.IO.Compression;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class DeploymentStream
	{
		static DeploymentStream()
		{
			DeploymentStream.decryptBuffer = null;
			DeploymentStream.inflateBuffer = null;
			DeploymentStream.decryptCapacity = int.MaxValue;
			DeploymentStream.inflateCapacity = int.MinValue;
			DeploymentStream.decryptBuffer = new MemoryStream(0);
			DeploymentStream.inflateBuffer = new MemoryStream(0);
			DeploymentStream.syncRoot = new object();
		}

		/// <summary>
		/// Takes the 16 hex digits after "PublicKeyToken=" (or its lowercase form) in the
		/// assembly's full name and returns them as 8 bytes. It returns null when the token text is
		/// absent, starts with n or N, or any step throws.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string text = assembly.FullName;
				int num = text.IndexOf("PublicKeyToken=");
				bool flag = num < 0;
				if (flag)
				{
					num = text.IndexOf("publickeytoken=");
				}
				flag = (num < 0);
				if (flag)
				{
					return null;
				}
				// 15 is the length of "PublicKeyToken=", so num now points at the first hex digit.
				num += 15;
				flag = (text[num] == 'n' || text[num] == 'N');
				if (flag)
				{
					return null;
				}
				string text2 = text.Substring(num, 16);
				long value = long.Parse(text2, NumberStyles.HexNumber);
				byte[] bytes = BitConverter.GetBytes(value);
				// On a little-endian machine GetBytes puts the low byte first, and reversing
				// restores digit order; for example "0123456789abcdef" becomes 01 23 45 67 89 ab
				// cd ef.
				Array.Reverse(bytes);
				return bytes;
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// The lock is needed because Unpack reuses the static decryptBuffer and inflateBuffer
		/// across calls.
		/// </summary>
		internal static byte[] UnpackSynchronized(Stream input)
		{
			object obj = DeploymentStream.syncRoot;
			byte[] result;
			lock (obj)
			{
				result = DeploymentStream.Unpack(97L, input);
			}
			return result;
		}

		internal static byte[] LoadResource(long format, Stream input)
		{
			try
			{
				return DeploymentStream.UnpackSynchronized(input);
			}
			catch (HostProtectionException)
			{
				return DeploymentStream.Unpack(97L, input);
			}
		}

		internal static byte[] Unpack(long format, Stream input)
		{
			Stream result = input;
			MemoryStream memoryStream = null;
			// Runs three times (i = 1, 2, 3), discarding the header bytes before the flag byte.
			for (int i = 1; i < 4; i++)
			{
				input.ReadByte();
			}
			ushort flags = (ushort)input.ReadByte();
			// The stored byte is complemented, so a stored 0xF5 becomes 0xFF0A, which sets both
			// bit 2 (decrypt) and bit 8 (inflate). At end of stream ReadByte gives -1, which
			// complements to 0, so no flag is set.
			flags = (ushort)(~flags);
			bool flag = (flags & 2) != 0;
			if (flag)
			{
				// After the flag byte come an 8-byte IV and then an 8-byte key, in that order.
				DESCryptoServiceProvider descryptoServiceProvider = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				input.Read(iv, 0, 8);
				descryptoServiceProvider.IV = iv;
				byte[] key = new byte[8];
				input.Read(key, 0, 8);
				bool keyEmpty = true;
				foreach (byte b in key)
				{
					if (b != 0)
					{
						keyEmpty = false;
						break;
					}
				}
				if (keyEmpty)
				{
					key = DeploymentStream.GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				descryptoServiceProvider.Key = key;
				bool flag4 = DeploymentStream.decryptBuffer == null;
				if (flag4)
				{
					flag = (DeploymentStream.decryptCapacity == int.MaxValue);
					if (flag)
					{
						DeploymentStream.decryptBuffer.Capacity = (int)input.Length;
					}
					else
					{
						DeploymentStream.decryptBuffer.Capacity = DeploymentStream.decryptCapacity;
					}
				}
				// Each call writes from the start of the shared buffer.
				DeploymentStream.decryptBuffer.Position = 0L;
				ICryptoTransform cryptoTransform = descryptoServiceProvider.CreateDecryptor();
				int inputBlockSize = cryptoTransform.InputBlockSize;
				byte[] outputBlock = new byte[cryptoTransform.OutputBlockSize];
				byte[] inputBlock = new byte[cryptoTransform.InputBlockSize];
				int position = (int)input.Position;
				// Whole blocks are read only while more bytes remain past them, so the last block
				// always goes to TransformFinalBlock. For a 33-byte stream at position 17, one
				// block is read (17+8=25<33), then the final 8 bytes.
				while ((long)(position + inputBlockSize) < input.Length)
				{
					input.Read(inputBlock, 0, inputBlockSize);
					int written = cryptoTransform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
					DeploymentStream.decryptBuffer.Write(outputBlock, 0, written);
					position += inputBlockSize;
				}
				input.Read(inputBlock, 0, (int)(input.Length - (long)position));
				byte[] finalBlock = cryptoTransform.TransformFinalBlock(inputBlock, 0, (int)(input.Length - (long)position));
				DeploymentStream.decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
				// The decrypted buffer, rewound, becomes the source for inflation below.
				result = DeploymentStream.decryptBuffer;
				result.Position = 0L;
				memoryStream = DeploymentStream.decryptBuffer;
			}
			bool flag5 = (flags & 8) != 0;
			if (flag5)
			{
				bool flag6 = DeploymentStream.inflateBuffer == null;
				if (flag6)
				{
					bool flag7 = DeploymentStream.inflateCapacity == int.MinValue;
					if (flag7)
					{
						DeploymentStream.inflateBuffer.Capacity = (int)result.Length * 2;
					}
					else
					{
						DeploymentStream.inflateBuffer.Capacity = DeploymentStream.inflateCapacity;
					}
				}
				DeploymentStream.inflateBuffer.Position = 0L;
				DeflateStream deflateStream = new DeflateStream(result, CompressionMode.Decompress);
				int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int read;
				// Reads in 1000-byte chunks and stops after the first read that returns fewer than
				// 1000 bytes.
				do
				{
					read = deflateStream.Read(buffer, 0, bufferSize);
					if (read > 0)
					{
						DeploymentStream.inflateBuffer.Write(buffer, 0, read);
					}
				}
				while (read >= bufferSize);
				memoryStream = DeploymentStream.inflateBuffer;
			}
			bool flag9 = memoryStream != null;
			byte[] result2;
			if (flag9)
			{
				result2 = memoryStream.ToArray();
			}
			else
			{
				// With neither flag set, the bytes left after the header are returned as they are.
				byte[] array8 = new byte[input.Length - input.Position];
				input.Read(array8, 0, array8.Length);
				result2 = array8;
			}
			return result2;
		}

		private static readonly object syncRoot;

		private static readonly int decryptCapacity;

		private static readonly int inflateCapacity;

		private static readonly MemoryStream decryptBuffer;

		private static readonly MemoryStream inflateBuffer;
	}
}
