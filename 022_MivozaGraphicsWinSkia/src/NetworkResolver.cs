/*
 * Turns a resource stream into a byte array. It skips three header bytes, then reads a flag byte
 * that is stored inverted. Flag 2 means the rest is DES-decrypted using an IV and key read from
 * the stream. Flag 8 means the data is inflated. With neither flag, the remaining raw bytes are
 * returned. Both working buffers are shared statics, so the normal path runs under a lock.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Threading;

namespace Mivoza.Graphics.Win.Skia
{
	internal class NetworkResolver
	{
		private static readonly object syncLock;
		private static readonly MemoryStream decryptedStream;
		private static readonly MemoryStream inflatedStream;

		static NetworkResolver()
		{
			decryptedStream = new MemoryStream(0);
			inflatedStream = new MemoryStream(0);
			syncLock = new object();
		}

		public NetworkResolver()
		{
		}

		/// <summary>
		/// Takes the 16 hex digits after "PublicKeyToken=" and returns them as 8 bytes in written
		/// order. It returns null if the token is absent, is "null", or fails to parse.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly currentAssembly)
		{
			try
			{
				string fullName = currentAssembly.FullName;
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

				string tokenString = fullName.Substring(index, 16);
				long token = Int64.Parse(tokenString, System.Globalization.NumberStyles.HexNumber);

				byte[] tokenBytes = BitConverter.GetBytes(token);
				// BitConverter gives little-endian bytes on common platforms, so reversing
				// restores the order of the hex text.
				Array.Reverse(tokenBytes);
				return tokenBytes;
			}
			catch
			{
			}
			return null;
		}

		internal static byte[] DisposeDrive(Stream res)
		{
			byte[] result;
			object lockObject;
			// The lock is needed because ResolveStore rewrites the shared static streams.
			Monitor.Enter(lockObject = syncLock);
			try
			{
				result = ResolveStore(97L, res);
			}
			finally
			{
				Monitor.Exit(lockObject);
			}

			return result;
		}

		internal static byte[] BuildReference(long seed, Stream res)
		{
			try
			{
				return DisposeDrive(res);
			}
			catch (HostProtectionException)
			{
				// Retries the same decoding without the lock.
				return ResolveStore(97L, res);
			}
		}

		internal static byte[] ResolveStore(long seed, Stream res)
		{
			Stream output = res;
			MemoryStream result = null;

			for (int i = 1; i < 4; i++)
			{
				res.ReadByte();
			}
			ushort flags = (ushort)res.ReadByte();
			// For example, a stored byte 0xFD becomes 0xFF02, which selects decryption only.
			flags = (ushort)~flags;

			if ((flags & 2) != 0)
			{
				DESCryptoServiceProvider cspProvider = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				res.Read(iv, 0, 8);
				cspProvider.IV = iv;
				byte[] key = new byte[8];
				res.Read(key, 0, 8);
				bool isZero = true;
				foreach (byte keyByte in key)
				{
					if (keyByte != 0)
					{
						isZero = false;
						break;
					}
				}
				if (isZero)
				{
					key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				cspProvider.Key = key;

				decryptedStream.Position = 0;
				ICryptoTransform transform = cspProvider.CreateDecryptor();
				int inputBlockSize = transform.InputBlockSize;
				byte[] outBuffer = new byte[transform.OutputBlockSize];
				byte[] inBuffer = new byte[transform.InputBlockSize];
				int position = (int)res.Position;
				// Only full blocks are decrypted while more than one block remains. For example,
				// with 20 bytes left and 8-byte blocks, two blocks pass through the loop and 4
				// bytes go to TransformFinalBlock.
				while (position + inputBlockSize < res.Length)
				{
					res.Read(inBuffer, 0, inputBlockSize);
					int bytes = transform.TransformBlock(inBuffer, 0, inputBlockSize, outBuffer, 0);
					decryptedStream.Write(outBuffer, 0, bytes);
					position += inputBlockSize;
				}
				res.Read(inBuffer, 0, (int)(res.Length - position));
				byte[] lastBytes = transform.TransformFinalBlock(inBuffer, 0, (int)(res.Length - position));
				decryptedStream.Write(lastBytes, 0, lastBytes.Length);
				output = decryptedStream;
				output.Position = 0;
				result = decryptedStream;
			}

			if ((flags & 8) != 0)
			{
				int BUFFER_SIZE = 1000;
				inflatedStream.Position = 0;
				// This reads from the decrypted buffer if flag 2 was set, otherwise from the raw
				// stream.
				DeflateStream defStream = new DeflateStream(output, CompressionMode.Decompress);
				byte[] defStreamBuffer = new byte[BUFFER_SIZE];
				int size;
				do
				{
					size = defStream.Read(defStreamBuffer, 0, BUFFER_SIZE);
					if (size > 0)
					{
						inflatedStream.Write(defStreamBuffer, 0, size);
					}
				} while (size >= BUFFER_SIZE);
				result = inflatedStream;
			}

			if (result != null)
			{
				// Returns a copy of the stream's contents.
				return result.ToArray();
			}

			// With neither flag set, the rest of the stream is returned unchanged.
			byte[] byteArray = new byte[res.Length - res.Position];
			res.Read(byteArray, 0, byteArray.Length);
			return byteArray;
		}
	}
}
