/*
 * Restores a packed byte stream. After a three-byte prefix comes a flag byte, which says whether
 * the rest is DES-encrypted, deflate-compressed, both or plain; the matching steps run in that
 * order. Both steps write into static MemoryStreams shared by every call, so ToggleGroup runs
 * calls one at a time under syncRoot. DisableAddin falls back to an unlocked call when locking
 * raises HostProtectionException. The result is a new array, copied from the last buffer used or
 * from the remaining input.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Threading;

namespace MivaFen.Render.Mono
{
	internal class CommandHelper
	{
		private static readonly object syncRoot = new object();

		private static readonly int decryptCapacity = int.MaxValue;

		private static readonly int inflateCapacity = int.MinValue;

		private static readonly MemoryStream decryptBuffer = null;

		private static readonly MemoryStream inflateBuffer = null;

		static CommandHelper()
		{
			decryptBuffer = new MemoryStream(0);
			inflateBuffer = new MemoryStream(0);
		}

		public CommandHelper()
		{
		}

		/// <summary>
		/// Turns the hex token in the assembly's full name into bytes, in the order the hex text
		/// lists them; returns null when there is no token, when the token is "null" or when
		/// parsing fails. Example: token 0011223344556677 parses to that long, GetBytes yields 77
		/// 66 … 00 on a little-endian machine, and the reverse gives 00 11 … 77.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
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
					return null;
				}
				// Skips the 15 characters of the key name, so num points at the first hex digit.
				num += 15;
				if (text[num] == 'n' || text[num] == 'N')
				{
					return null;
				}
				string text2 = text.Substring(num, 16);
				long num3 = long.Parse(text2, NumberStyles.HexNumber);
				byte[] bytes = BitConverter.GetBytes(num3);
				Array.Reverse(bytes);
				return bytes;
			}
			catch
			{
			}
			return null;
		}

		internal static byte[] ToggleGroup(Stream input)
		{
			byte[] result = null;
			object obj = syncRoot;
			Monitor.Enter(obj);
			try
			{
				result = AttachPage(97L, input);
			}
			finally
			{
				Monitor.Exit(obj);
			}
			return result;
		}

		internal static byte[] DisableAddin(long version, Stream input)
		{
			try
			{
				return ToggleGroup(input);
			}
			catch (HostProtectionException)
			{
				return AttachPage(97L, input);
			}
		}

		internal static byte[] AttachPage(long version, Stream input)
		{
			Stream stream = input;
			MemoryStream memoryStream = null;
			for (int i = 1; i < 4; i++)
			{
				input.ReadByte();
			}
			// The fourth byte, XOR-ed with a fixed mask, holds the flags: bit value 2 selects
			// decryption and 8 selects inflation.
			ushort num = (ushort)input.ReadByte();
			num = (ushort)(251 ^ num);
			if ((num & 2) != 0)
			{
				DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
				byte[] array = new byte[8];
				input.Read(array, 0, 8);
				dESCryptoServiceProvider.IV = array;
				byte[] key = new byte[8];
				input.Read(key, 0, 8);
				bool flag = true;
				foreach (byte b in key)
				{
					if (b != 0)
					{
						flag = false;
						break;
					}
				}
				// When every key byte read is zero, the key comes from the executing assembly's
				// public key token instead.
				if (flag)
				{
					key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				dESCryptoServiceProvider.Key = key;
				if (decryptBuffer == null)
				{
					if (decryptCapacity == 2147483647)
					{
						decryptBuffer.Capacity = (int)input.Length;
					}
					else
					{
						decryptBuffer.Capacity = decryptCapacity;
					}
				}
				decryptBuffer.Position = 0L;
				ICryptoTransform decryptor = dESCryptoServiceProvider.CreateDecryptor();
				int inputBlockSize = decryptor.InputBlockSize;
				byte[] array3 = new byte[decryptor.OutputBlockSize];
				byte[] array4 = new byte[decryptor.InputBlockSize];
				int num4 = (int)input.Position;
				// Full blocks go through TransformBlock while more than one block remains, and the
				// last block goes to TransformFinalBlock. Example: the header ends at 20 and the
				// length is 44, so blocks start at 20 and 28, then bytes 36 to 43 form the final
				// block.
				while (num4 + inputBlockSize < input.Length)
				{
					input.Read(array4, 0, inputBlockSize);
					int num6 = decryptor.TransformBlock(array4, 0, inputBlockSize, array3, 0);
					decryptBuffer.Write(array3, 0, num6);
					num4 += inputBlockSize;
				}
				input.Read(array4, 0, (int)(input.Length - num4));
				byte[] array5 = decryptor.TransformFinalBlock(array4, 0, (int)(input.Length - num4));
				decryptBuffer.Write(array5, 0, array5.Length);
				stream = decryptBuffer;
				stream.Position = 0L;
				memoryStream = decryptBuffer;
			}
			if ((num & 8) != 0)
			{
				if (inflateBuffer == null)
				{
					if (inflateCapacity == -2147483648)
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
				int num6 = 1000;
				byte[] array6 = new byte[num6];
				int read;
				// Reads 1000-byte chunks and stops after the first read that returns fewer bytes.
				do
				{
					read = deflateStream.Read(array6, 0, num6);
					if (read > 0)
					{
						inflateBuffer.Write(array6, 0, read);
					}
				}
				while (read >= num6);
				memoryStream = inflateBuffer;
			}
			// The inflated output wins over the decrypted output, because it is assigned last.
			if (memoryStream != null)
			{
				return memoryStream.ToArray();
			}
			byte[] array7 = new byte[input.Length - input.Position];
			input.Read(array7, 0, array7.Length);
			return array7;
		}
	}
}
