/*
 * Turns an embedded resource stream into a byte array, DES-decrypting and then inflating the
 * payload as a flag byte in its header directs. Decode first tries DecodeLocked, which runs
 * DecodeCore under a static lock, and falls back to an unlocked DecodeCore if that throws
 * HostProtectionException. DecodeCore writes into two static MemoryStreams that every call shares,
 * so its result is copied out with ToArray before the lock is released.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;

namespace MivaFen.View.Wpf
{
	internal class ResourceDecoder
	{
		private static readonly object syncRoot;

		private static readonly int decryptCapacity;

		private static readonly int inflateCapacity;

		private static readonly MemoryStream decryptBuffer;

		private static readonly MemoryStream inflateBuffer;

		static ResourceDecoder()
		{
			ResourceDecoder.decryptBuffer = null;
			ResourceDecoder.inflateBuffer = null;
			ResourceDecoder.decryptCapacity = 2147483647;
			ResourceDecoder.inflateCapacity = -2147483648;
			ResourceDecoder.decryptBuffer = new MemoryStream(0);
			ResourceDecoder.inflateBuffer = new MemoryStream(0);
			ResourceDecoder.syncRoot = new object();
		}

		public ResourceDecoder()
		{
		}

		/// <summary>
		/// Reads the 16 hex digits after PublicKeyToken= in the assembly's full name and returns
		/// them as 8 bytes; on a little-endian machine the reversal puts them in written order, so
		/// 0123456789abcdef gives 01 23 45 67 89 ab cd ef. Returns null if the token is absent,
		/// reads null or cannot be parsed.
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
				// 15 is the length of the PublicKeyToken= prefix, so index now points at the first
				// hex digit.
				index += 15;
				// A name carrying PublicKeyToken=null has no token, detected by its first letter.
				if (fullName[index] == 'n' || fullName[index] == 'N')
				{
					return null;
				}
				string token = fullName.Substring(index, 16);
				long value = long.Parse(token, NumberStyles.HexNumber);
				byte[] bytes = BitConverter.GetBytes(value);
				Array.Reverse(bytes);
				return bytes;
			}
			catch
			{
			}
			return null;
		}

		internal static byte[] DecodeLocked(Stream input)
		{
			byte[] result;
			object lockObject;
			Monitor.Enter(lockObject = ResourceDecoder.syncRoot);
			try
			{
				result = ResourceDecoder.DecodeCore(97, input);
			}
			finally
			{
				Monitor.Exit(lockObject);
			}
			return result;
		}

		internal static byte[] Decode(long mode, Stream input)
		{
			try
			{
				return ResourceDecoder.DecodeLocked(input);
			}
			catch (System.Security.HostProtectionException)
			{
			}
			return ResourceDecoder.DecodeCore(97, input);
		}

		internal static byte[] DecodeCore(long mode, Stream input)
		{
			Stream stream = input;
			MemoryStream result = null;
			// Skips three header bytes. The fourth byte, inverted, holds the flags: its 2 bit
			// selects decryption and its 8 bit selects inflation. At end of stream ReadByte gives
			// -1, which inverts to zero, so no stage runs.
			for (int i = 1; i < 4; i++)
			{
				input.ReadByte();
			}
			ushort flags = (ushort)input.ReadByte();
			flags = (ushort)~flags;
			if ((flags & 2) != 0)
			{
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				// The next 16 bytes are the DES IV followed by the key.
				input.Read(iv, 0, 8);
				des.IV = iv;
				byte[] key = new byte[8];
				input.Read(key, 0, 8);
				bool keyIsEmpty = true;
				for (int j = 0; j < (int)key.Length; j++)
				{
					if (key[j] != 0)
					{
						keyIsEmpty = false;
						break;
					}
				}
				// If every stored key byte is zero, the key is taken from the executing assembly's
				// public key token.
				if (keyIsEmpty)
				{
					key = ResourceDecoder.GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				des.Key = key;
				if (ResourceDecoder.decryptBuffer == null)
				{
					if (ResourceDecoder.decryptCapacity == 2147483647)
					{
						ResourceDecoder.decryptBuffer.Capacity = (int)input.Length;
					}
					else
					{
						ResourceDecoder.decryptBuffer.Capacity = ResourceDecoder.decryptCapacity;
					}
				}
				// Rewinds the shared buffer so each call writes from its start.
				ResourceDecoder.decryptBuffer.Position = (long)0;
				ICryptoTransform transform = des.CreateDecryptor();
				int inputBlockSize = transform.InputBlockSize;
				byte[] outputBlock = new byte[transform.OutputBlockSize];
				byte[] inputBlock = new byte[transform.InputBlockSize];
				int position = (int)input.Position;
				// Decrypts whole blocks while more than one block remains, leaving the last block
				// for TransformFinalBlock, which strips padding. Example: a 36-byte stream
				// positioned at 20 runs one loop block (20 + 8 < 36) and then 8 final bytes.
				while ((long)(position + inputBlockSize) < input.Length)
				{
					input.Read(inputBlock, 0, inputBlockSize);
					int written = transform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
					ResourceDecoder.decryptBuffer.Write(outputBlock, 0, written);
					position += inputBlockSize;
				}
				input.Read(inputBlock, 0, (int)(input.Length - (long)position));
				byte[] finalBlock = transform.TransformFinalBlock(inputBlock, 0, (int)(input.Length - (long)position));
				ResourceDecoder.decryptBuffer.Write(finalBlock, 0, (int)finalBlock.Length);
				// Later stages read the decrypted bytes instead of the raw input.
				stream = ResourceDecoder.decryptBuffer;
				stream.Position = (long)0;
				result = ResourceDecoder.decryptBuffer;
			}
			if ((flags & 8) != 0)
			{
				if (ResourceDecoder.inflateBuffer == null)
				{
					if (ResourceDecoder.inflateCapacity == -2147483648)
					{
						ResourceDecoder.inflateBuffer.Capacity = (int)stream.Length * 2;
					}
					else
					{
						ResourceDecoder.inflateBuffer.Capacity = ResourceDecoder.inflateCapacity;
					}
				}
				ResourceDecoder.inflateBuffer.Position = (long)0;
				// Inflation reads the decrypted buffer when decryption ran, otherwise the input
				// from its current position.
				DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress);
				int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int read;
				// Reads 1000-byte chunks until a read comes back short and treats that short read
				// as the end of the data.
				do
				{
					read = deflateStream.Read(buffer, 0, bufferSize);
					if (read <= 0)
					{
						continue;
					}
					ResourceDecoder.inflateBuffer.Write(buffer, 0, read);
				}
				while (read >= bufferSize);
				result = ResourceDecoder.inflateBuffer;
			}
			if (result != null)
			{
				return result.ToArray();
			}
			// With neither stage selected, the rest of the input after the header is returned
			// unchanged.
			byte[] remaining = new byte[(long)(input.Length - input.Position)];
			input.Read(remaining, 0, (int)remaining.Length);
			return remaining;
		}
	}
}
