/*
 * Unpacks a byte stream whose header says whether the payload is DES-encrypted,
 * deflate-compressed, both or neither, and returns the resulting bytes as an array. SaveDomain
 * runs the unpacking under a lock because the decrypt and inflate steps reuse two shared static
 * MemoryStreams. ExtractControl calls SaveDomain and, if locking throws HostProtectionException,
 * runs the same unpacking without the lock. When the key read from the header is all zero bytes,
 * the executing assembly's public key token is used as the key instead.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
	using System;
	using System.IO;
	using System.IO.Compression;
	using System.Reflection;
	using System.Security;
	using System.Security.Cryptography;
	internal class DeploymentEventArgs
	{
		/// <summary>
		/// Serializes use of the shared static buffers, since two concurrent calls would interleave
		/// their writes into them.
		/// </summary>
		private static readonly object syncRoot;

		private static readonly int decryptedCapacity;

		private static readonly int inflatedCapacity;

		private static readonly MemoryStream decryptedStream;

		private static readonly MemoryStream inflatedStream;

		static DeploymentEventArgs()
		{
			DeploymentEventArgs.decryptedStream = null;
			DeploymentEventArgs.inflatedStream = null;
			DeploymentEventArgs.decryptedCapacity = int.MaxValue;
			DeploymentEventArgs.inflatedCapacity = int.MinValue;
			DeploymentEventArgs.decryptedStream = new MemoryStream(0);
			DeploymentEventArgs.inflatedStream = new MemoryStream(0);
			DeploymentEventArgs.syncRoot = new object();
		}

		/// <summary>
		/// Parses the 16 hex digits after the token label in the assembly's full name into 8 bytes,
		/// and returns null for a missing token, a "null" token or any parse failure.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string text = assembly.FullName;
				int startIndex = text.IndexOf("PublicKeyToken=");
				if (startIndex < 0)
				{
					startIndex = text.IndexOf("publickeytoken=");
				}
				if (startIndex < 0)
				{
					return null;
				}
				// 15 is the length of "PublicKeyToken=", so startIndex now points at the first hex
				// digit.
				startIndex += 15;
				if (text[startIndex] == 'n' || text[startIndex] == 'N')
				{
					return null;
				}
				string value = text.Substring(startIndex, 16);
				long token = long.Parse(value, System.Globalization.NumberStyles.HexNumber);
				byte[] bytes = BitConverter.GetBytes(token);
				// On a little-endian machine this puts the bytes in the order the hex digits were
				// written, so "0123456789abcdef" becomes 0x01, 0x23 and so on.
				Array.Reverse(bytes);
				return bytes;
			}
			catch
			{
			}
			return null;
		}

		internal static byte[] SaveDomain(Stream stream)
		{
			byte[] result;
			lock (DeploymentEventArgs.syncRoot)
			{
				result = DeploymentEventArgs.AttachSolution(97L, stream);
			}
			return result;
		}

		internal static byte[] ExtractControl(long activeVersion, Stream currentUri)
		{
			byte[] result;
			try
			{
				result = DeploymentEventArgs.SaveDomain(currentUri);
			}
			catch (HostProtectionException)
			{
				result = DeploymentEventArgs.AttachSolution(97L, currentUri);
			}
			return result;
		}

		/// <summary>
		/// Skips three header bytes and reads a flags byte. The 2 bit selects DES decryption and
		/// the 8 bit selects deflate. With neither bit set, the rest of the stream is returned
		/// unchanged.
		/// </summary>
		internal static byte[] AttachSolution(long activeVersion, Stream currentUri)
		{
			Stream source = currentUri;
			MemoryStream result = null;
			for (int i = 1; i < 4; i++)
			{
				currentUri.ReadByte();
			}
			ushort flags = (ushort)currentUri.ReadByte();
			// Flags are stored complemented, so a stored 0xF5 gives 0xFF0A and sets both bits. At
			// end of stream, ReadByte's -1 casts to 0xFFFF, which complements to no flags.
			flags = (ushort)~flags;
			if ((flags & 2) != 0)
			{
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				// The header holds an 8-byte IV and then an 8-byte key.
				byte[] iv = new byte[8];
				currentUri.Read(iv, 0, 8);
				des.IV = iv;
				byte[] key = new byte[8];
				currentUri.Read(key, 0, 8);
				bool allZero = true;
				byte[] keyBytes = key;
				int j = 0;
				while (j < keyBytes.Length)
				{
					byte b = keyBytes[j];
					if (b != 0)
					{
						allZero = false;
						break;
					}
					else
					{
						j++;
					}
				}
				if (allZero)
				{
					key = DeploymentEventArgs.GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				des.Key = key;
				if (DeploymentEventArgs.decryptedStream == null)
				{
					if (DeploymentEventArgs.decryptedCapacity == 2147483647)
					{
						DeploymentEventArgs.decryptedStream.Capacity = (int)currentUri.Length;
					}
					else
					{
						DeploymentEventArgs.decryptedStream.Capacity = DeploymentEventArgs.decryptedCapacity;
					}
				}
				// Clears the reused buffer so that output from an earlier call does not leak into
				// this result.
				DeploymentEventArgs.decryptedStream.SetLength(0L);
				ICryptoTransform cryptoTransform = des.CreateDecryptor();
				int inputBlockSize = cryptoTransform.InputBlockSize;
				byte[] output = new byte[cryptoTransform.OutputBlockSize];
				byte[] input = new byte[cryptoTransform.InputBlockSize];
				int position = (int)currentUri.Position;
				// Whole blocks are decrypted only while bytes remain beyond them. The last block
				// is left for TransformFinalBlock, which removes the padding.
				while ((long)(position + inputBlockSize) < currentUri.Length)
				{
					currentUri.Read(input, 0, inputBlockSize);
					int written = cryptoTransform.TransformBlock(input, 0, inputBlockSize, output, 0);
					DeploymentEventArgs.decryptedStream.Write(output, 0, written);
					position += inputBlockSize;
				}
				currentUri.Read(input, 0, (int)(currentUri.Length - (long)position));
				byte[] finalBlock = cryptoTransform.TransformFinalBlock(input, 0, (int)(currentUri.Length - (long)position));
				DeploymentEventArgs.decryptedStream.Write(finalBlock, 0, finalBlock.Length);
				// Inflation reads from here on, so an encrypted and compressed payload is
				// decrypted first and then decompressed.
				source = DeploymentEventArgs.decryptedStream;
				source.Position = 0L;
				result = DeploymentEventArgs.decryptedStream;
			}
			if ((flags & 8) != 0)
			{
				if (DeploymentEventArgs.inflatedStream == null)
				{
					if (DeploymentEventArgs.inflatedCapacity == -2147483648)
					{
						DeploymentEventArgs.inflatedStream.Capacity = (int)source.Length * 2;
					}
					else
					{
						DeploymentEventArgs.inflatedStream.Capacity = DeploymentEventArgs.inflatedCapacity;
					}
				}
				DeploymentEventArgs.inflatedStream.SetLength(0L);
				DeflateStream deflateStream = new DeflateStream(source, CompressionMode.Decompress);
				int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int read;
				do
				{
					read = deflateStream.Read(buffer, 0, bufferSize);
					if (read > 0)
					{
						DeploymentEventArgs.inflatedStream.Write(buffer, 0, read);
					}
				}
				while (read > 0);
				result = DeploymentEventArgs.inflatedStream;
			}
			if (result != null)
			{
				// ToArray copies only the bytes written, not the buffer's spare capacity.
				return result.ToArray();
			}
			// With no flags set, everything after the header is returned as is.
			byte[] remaining = new byte[currentUri.Length - currentUri.Position];
			currentUri.Read(remaining, 0, remaining.Length);
			return remaining;
		}
	}
}
