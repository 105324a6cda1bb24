/*
 * Turns a resource stream into a byte array. It skips three header bytes and reads an inverted
 * flag byte. One flag bit selects DES decryption of the rest of the stream and another selects
 * Deflate inflation, with two static MemoryStreams used as scratch space. DetachAction runs this
 * under a static lock. DisconnectConnection calls it through that lock and, if
 * HostProtectionException is thrown, repeats the work without the lock. When neither bit is set,
 * the unread rest of the stream is returned unchanged.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Text;
using System.Globalization;
using System.Threading;

namespace MivaFen.Render.Mono
{
	internal class Disk
	{
		private static readonly Object syncRoot;
		private static readonly int decryptCapacity;
		private static readonly int inflateCapacity;
		private static readonly MemoryStream decryptBuffer;
		private static readonly MemoryStream inflateBuffer;
		private static readonly byte reserved;
		static Disk()
		{
			Disk.decryptBuffer = null;
			Disk.inflateBuffer = null;
			Disk.decryptCapacity = 2147483647;
			Disk.inflateCapacity = -2147483648;
			Disk.decryptBuffer = new MemoryStream(0);
			Disk.inflateBuffer = new MemoryStream(0);
			Disk.syncRoot = new object();
		}
		/// <summary>
		/// Returns the text of FullName before the first comma, or the whole name if there is no
		/// comma.
		/// </summary>
		private static String GetAssemblyName(Assembly assembly)
		{
			string fullName = assembly.FullName;
			int commaIndex = fullName.IndexOf(',');
			if (commaIndex >= 0)
			{
				fullName = fullName.Substring(0, commaIndex);
			}
			return fullName;
		}
		/// <summary>
		/// Returns null if the marker is missing, is followed by "null" or "Null", or if any step
		/// throws, for example when fewer than 16 characters follow the marker.
		/// </summary>
		private static Byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string fullName = assembly.FullName;
				int tokenIndex = fullName.IndexOf("PublicKeyToken=");
				if (tokenIndex < 0)
				{
					tokenIndex = fullName.IndexOf("publickeytoken=");
				}
				if (tokenIndex < 0)
				{
					return null;
				}
				// 15 is the length of "PublicKeyToken=", so the index now points at the first hex
				// digit.
				tokenIndex += 15;
				if (fullName[tokenIndex] == 'n' || fullName[tokenIndex] == 'N')
				{
					return null;
				}
				string s = fullName.Substring(tokenIndex, 16);
				long tokenValue = long.Parse(s, NumberStyles.HexNumber);
				byte[] tokenBytes = BitConverter.GetBytes(tokenValue);
				// On a little-endian machine BitConverter puts the low byte first, so reversing
				// the array restores written order: hex 0102030405060708 becomes bytes 01 through
				// 08.
				Array.Reverse(tokenBytes);
				return tokenBytes;
			}
			catch
			{
			}
			return null;
		}
		internal static byte[] DetachAction(Stream stream)
		{
			byte[] result;
			object lockObject;
			// The lock is needed because the scratch buffers are static and shared, so two callers
			// at once would write into the same streams.
			Monitor.Enter(lockObject = Disk.syncRoot);
			try
			{
				result = Disk.DetachActivity(97L, stream);
			}
			finally
			{
				Monitor.Exit(lockObject);
			}
			return result;
		}
		/// <summary>
		/// The seed argument is not used, and both paths pass 97.
		/// </summary>
		internal static byte[] DisconnectConnection(long seed, Stream stream)
		{
			try
			{
				return Disk.DetachAction(stream);
			}
			catch (System.Security.HostProtectionException)
			{
			}
			return Disk.DetachActivity(97L, stream);
		}
		internal static byte[] DetachActivity(long seed, Stream stream)
		{
			Stream inStream = stream;
			MemoryStream memoryStream = null;
			for (int i = 1; i < 4; i++)
			{
				stream.ReadByte();
			}
			ushort flags = (ushort)stream.ReadByte();
			// After the bits are inverted, the bit with value 2 selects DES and the bit with value
			// 8 selects Deflate. A stored 0xF5, for example, inverts to 0xFF0A, which sets both.
			flags = (ushort)~(int)flags;
			if ((flags & 2) != 0)
			{
				DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				// After the flag byte come the 8-byte IV and then the 8-byte key.
				stream.Read(iv, 0, 8);
				dESCryptoServiceProvider.IV = iv;
				byte[] keyBytes = new byte[8];
				stream.Read(keyBytes, 0, 8);
				bool keyIsEmpty = true;
				for (int j = 0; j < keyBytes.Length; j++)
				{
					if (keyBytes[j] != 0)
					{
						keyIsEmpty = false;
						break;
					}
				}
				// If all eight key bytes read as zero, the key comes from the executing assembly's
				// public key token instead.
				if (keyIsEmpty)
				{
					keyBytes = Disk.GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				dESCryptoServiceProvider.Key = keyBytes;
				if (Disk.decryptBuffer == null)
				{
					if (Disk.decryptCapacity == 2147483647)
					{
						Disk.decryptBuffer.Capacity = (int)stream.Length;
					}
					else
					{
						Disk.decryptBuffer.Capacity = Disk.decryptCapacity;
					}
				}
				Disk.decryptBuffer.Position = 0L;
				using (ICryptoTransform cryptoTransform = dESCryptoServiceProvider.CreateDecryptor())
				{
					int inputBlockSize = cryptoTransform.InputBlockSize;
					byte[] outputBlock = new byte[cryptoTransform.OutputBlockSize];
					byte[] inputBlock = new byte[cryptoTransform.InputBlockSize];
					int position = (int)stream.Position;
					// The loop runs while more than one block remains, and the last 1 to 8 bytes
					// go to TransformFinalBlock. With length 100, position 20 and 8-byte blocks,
					// nine blocks are processed, the position ends at 92, and the final 8 bytes
					// are finished separately.
					while ((long)(position + inputBlockSize) < stream.Length)
					{
						stream.Read(inputBlock, 0, inputBlockSize);
						int written = cryptoTransform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
						Disk.decryptBuffer.Write(outputBlock, 0, written);
						position += inputBlockSize;
					}
					stream.Read(inputBlock, 0, (int)(stream.Length - (long)position));
					byte[] finalBlock = cryptoTransform.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - (long)position));
					Disk.decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
					// The decrypted bytes become the input to the Deflate step, or the result if
					// no Deflate follows.
					inStream = Disk.decryptBuffer;
					inStream.Position = 0L;
					memoryStream = Disk.decryptBuffer;
				}
			}
			if ((flags & 8) != 0)
			{
				if (Disk.inflateBuffer == null)
				{
					if (Disk.inflateCapacity == -2147483648)
					{
						Disk.inflateBuffer.Capacity = (int)inStream.Length * 2;
					}
					else
					{
						Disk.inflateBuffer.Capacity = Disk.inflateCapacity;
					}
				}
				Disk.inflateBuffer.Position = 0L;
				// Without decryption, inflation reads the original stream from just after the flag
				// byte.
				DeflateStream deflateStream = new DeflateStream(inStream, CompressionMode.Decompress);
				int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int bytesRead;
				do
				{
					bytesRead = deflateStream.Read(buffer, 0, bufferSize);
					if (bytesRead > 0)
					{
						Disk.inflateBuffer.Write(buffer, 0, bytesRead);
					}
				}
				while (bytesRead >= bufferSize);
				memoryStream = Disk.inflateBuffer;
			}
			// If either step ran, a copy of the last scratch buffer filled is returned.
			if (memoryStream != null)
			{
				return memoryStream.ToArray();
			}
			byte[] remaining = new byte[stream.Length - stream.Position];
			stream.Read(remaining, 0, remaining.Length);
			return remaining;
		}
	}
}
