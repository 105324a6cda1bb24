/*
 * Unpacks a byte stream whose header selects optional DES decryption and Deflate decompression,
 * and returns the remaining payload as a byte array. Both stages write into two static
 * MemoryStreams shared by every call, so IncreasePackage runs SaveOutline under a lock.
 * SplitAspect calls IncreasePackage, and if a HostProtectionException is thrown it calls
 * SaveOutline again without the lock. Decrypted output feeds decompression, and whichever stage
 * ran last supplies the result.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.View.Wpf
{
	internal class ConfigSerializer
	{
		private static readonly object syncRoot;

		private static readonly int decryptCapacity;

		private static readonly int inflateCapacity;

		private static readonly MemoryStream decryptBuffer;

		private static readonly MemoryStream inflateBuffer;

		private static readonly byte reserved;

		static ConfigSerializer()
		{
			ConfigSerializer.decryptBuffer = null;
			ConfigSerializer.inflateBuffer = null;
			ConfigSerializer.decryptCapacity = 2147483647;
			ConfigSerializer.inflateCapacity = -2147483648;
			ConfigSerializer.decryptBuffer = new MemoryStream(0);
			ConfigSerializer.inflateBuffer = new MemoryStream(0);
			ConfigSerializer.syncRoot = new object();
		}

		private static string GetAssemblyShortName(Assembly assembly)
		{
			string fullName = assembly.FullName;
			int num = fullName.IndexOf(',');
			if (num >= 0)
			{
				fullName = fullName.Substring(0, num);
			}
			return fullName;
		}

		/// <summary>
		/// Returns the 16 hex digits after "PublicKeyToken=" as 8 bytes in text order. On a
		/// little-endian machine, "0123456789abcdef" parses to a long whose bytes come out ef..01,
		/// and Array.Reverse restores 01..ef. A "null" token, a missing token or any exception
		/// yields null.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string fullName = assembly.FullName;
				int num = fullName.IndexOf("PublicKeyToken=");
				if (num < 0)
				{
					num = fullName.IndexOf("publickeytoken=");
				}
				if (num < 0)
				{
					return null;
				}
				num += 15;
				if (fullName[num] == 'n' || fullName[num] == 'N')
				{
					return null;
				}
				string value = fullName.Substring(num, 16);
				long value2 = long.Parse(value, NumberStyles.HexNumber);
				byte[] bytes = BitConverter.GetBytes(value2);
				Array.Reverse(bytes);
				return bytes;
			}
			catch
			{
			}
			return null;
		}

		internal static byte[] IncreasePackage(Stream input)
		{
			byte[] result;
			lock (ConfigSerializer.syncRoot)
			{
				result = ConfigSerializer.SaveOutline(97L, input);
			}
			return result;
		}

		internal static byte[] SplitAspect(long key, Stream input)
		{
			try
			{
				return ConfigSerializer.IncreasePackage(input);
			}
			catch (HostProtectionException)
			{
			}
			return ConfigSerializer.SaveOutline(97L, input);
		}

		internal static byte[] SaveOutline(long key, Stream input)
		{
			Stream stream = input;
			MemoryStream memoryStream = null;
			// Skips three header bytes; the fourth is a flag byte stored inverted. For example,
			// 0xF5 becomes 0xFF0A after ~, which sets bit 2 (decrypt) and bit 8 (inflate). At end
			// of stream ReadByte gives -1, which inverts to 0 and selects neither stage.
			int i;
			for (i = 1; i < 4; i++)
			{
				input.ReadByte();
			}
			ushort num = (ushort)input.ReadByte();
			num = (ushort)~num;
			if ((num & 2) != 0)
			{
				DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
				byte[] array = new byte[8];
				// An 8-byte IV and an 8-byte key follow the flag byte; a key whose bytes are all
				// zero is replaced by the executing assembly's public key token.
				input.Read(array, 0, 8);
				dESCryptoServiceProvider.IV = array;
				byte[] array2 = new byte[8];
				input.Read(array2, 0, 8);
				bool flag = true;
				byte[] array3 = array2;
				for (int j = 0; j < array3.Length; j++)
				{
					byte b = array3[j];
					if (b != 0)
					{
						flag = false;
						break;
					}
				}
				if (flag)
				{
					array2 = ConfigSerializer.GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				dESCryptoServiceProvider.Key = array2;
				if (ConfigSerializer.decryptBuffer == null)
				{
					if (ConfigSerializer.decryptCapacity == 2147483647)
					{
						ConfigSerializer.decryptBuffer.Capacity = (int)input.Length;
					}
					else
					{
						ConfigSerializer.decryptBuffer.Capacity = ConfigSerializer.decryptCapacity;
					}
				}
				ConfigSerializer.decryptBuffer.Position = 0L;
				ICryptoTransform cryptoTransform = dESCryptoServiceProvider.CreateDecryptor();
				int inputBlockSize = cryptoTransform.InputBlockSize;
				byte[] array4 = new byte[cryptoTransform.OutputBlockSize];
				byte[] array5 = new byte[cryptoTransform.InputBlockSize];
				// Full blocks go through TransformBlock only while at least one byte remains after
				// them, so the last 1 to 8 bytes always reach TransformFinalBlock, which strips
				// the padding. Example: a 36-byte stream has its ciphertext start at 20; the loop
				// handles 20..27 and the final block is 28..35.
				int num2 = (int)input.Position;
				int count;
				while (num2 + inputBlockSize < input.Length)
				{
					input.Read(array5, 0, inputBlockSize);
					count = cryptoTransform.TransformBlock(array5, 0, inputBlockSize, array4, 0);
					ConfigSerializer.decryptBuffer.Write(array4, 0, count);
					num2 += inputBlockSize;
				}
				input.Read(array5, 0, (int)(input.Length - (long)num2));
				byte[] array6 = cryptoTransform.TransformFinalBlock(array5, 0, (int)(input.Length - (long)num2));
				ConfigSerializer.decryptBuffer.Write(array6, 0, array6.Length);
				// The decrypted bytes, rewound to the start, become the source for the inflate
				// stage.
				stream = ConfigSerializer.decryptBuffer;
				stream.Position = 0L;
				memoryStream = ConfigSerializer.decryptBuffer;
			}
			if ((num & 8) != 0)
			{
				if (ConfigSerializer.inflateBuffer == null)
				{
					if (ConfigSerializer.inflateCapacity == -2147483648)
					{
						ConfigSerializer.inflateBuffer.Capacity = (int)stream.Length * 2;
					}
					else
					{
						ConfigSerializer.inflateBuffer.Capacity = ConfigSerializer.inflateCapacity;
					}
				}
				ConfigSerializer.inflateBuffer.Position = 0L;
				DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress);
				int num3 = 1000;
				byte[] buffer = new byte[num3];
				int num4;
				// Reading stops at the first read that returns fewer than 1000 bytes.
				do
				{
					num4 = deflateStream.Read(buffer, 0, num3);
					if (num4 > 0)
					{
						ConfigSerializer.inflateBuffer.Write(buffer, 0, num4);
					}
				}
				while (num4 >= num3);
				memoryStream = ConfigSerializer.inflateBuffer;
			}
			if (memoryStream != null)
			{
				return memoryStream.ToArray();
			}
			// With neither flag set, everything after the fourth header byte is returned as is.
			byte[] array7 = new byte[input.Length - input.Position];
			input.Read(array7, 0, array7.Length);
			return array7;
		}
	}
}
