namespace Mivoza.Graphics.Wpf.Skia
{
	using System;
	using System.IO;
	using System.IO.Compression;
	using System.Reflection;
	using System.Security.Cryptography;

	/// <summary>
	/// Dll resource helper class.
	/// </summary>
	internal sealed class FlagParser
	{
		static readonly object syncLock;
		static readonly int initialBufferSize;
		static readonly int initialCryptoBufferSize;
		static readonly MemoryStream cryptoStreamValue;
		static readonly MemoryStream decryptedStream;
		static readonly byte privateInfo;

		/// <summary>
		/// Both streams are shared buffers that every decode writes into, so callers go through the
		/// lock.
		/// </summary>
		static FlagParser()
		{
			cryptoStreamValue = null;
			decryptedStream = null;
			initialCryptoBufferSize = int.MaxValue;
			initialBufferSize = int.MinValue;
			cryptoStreamValue = new MemoryStream(0);
			decryptedStream = new MemoryStream(0);

			syncLock = new object();
		}

		/// <summary>
		/// Strips version, culture and token, leaving only the simple name before the first comma.
		/// </summary>
		internal static string GetAssemblyName(Assembly a)
		{
			string fullName = a.FullName;

			int index = fullName.IndexOf(',');
			if (index >= 0)
			{
				fullName = fullName.Substring(0, index);
			}

			return fullName;
		}

		/// <summary>
		/// The lock serialises use of the shared static streams between threads.
		/// </summary>
		internal static byte[] ReadResourceSynchronized(Stream resourceCompressedStream)
		{
			byte[] resourceBytes;
			lock (syncLock)
			{
				resourceBytes = DecompressResource(97L, resourceCompressedStream);
			}

			return resourceBytes;
		}

		/// <summary>
		/// Get the embedded resource.
		/// </summary>
		/// <param name="key">The magic key.</param>
		/// <param name="resourceCompressedStream">The source stream.</param>
		/// <returns>The resource buffer.</returns>
		internal static byte[] GetEmbeddedResource(long key, Stream resourceCompressedStream)
		{
			try
			{
				return ReadResourceSynchronized(resourceCompressedStream);
			}
			catch (System.Security.HostProtectionException)
			{
				return DecompressResource(97L, resourceCompressedStream);
			}
		}

		internal static byte[] DecompressResource(long key, Stream resourceCompressedStream)
		{
			Stream dataStream = resourceCompressedStream;
			MemoryStream outputStream = null;

			// Skips three header bytes; only the fourth byte, stored inverted, carries the flags.
			for (int i = 1; i < 4; i++)
			{
				resourceCompressedStream.ReadByte();
			}

			ushort flag = (ushort)resourceCompressedStream.ReadByte();
			flag = (ushort)~flag;

			// Use encryption
			if ((flag & 2) != 0)
			{
				DESCryptoServiceProvider desCryptoServiceProvider = new DESCryptoServiceProvider();

				byte[] IV = new byte[8];
				resourceCompressedStream.Read(IV, 0, 8);
				desCryptoServiceProvider.IV = IV;

				byte[] key1 = new byte[8];
				resourceCompressedStream.Read(key1, 0, 8);

				// a value of 0 indicates invalid key
				bool invalid = true;
				foreach (byte b in key1)
				{
					if (b != 0)
					{
						invalid = false;
						break;
					}
				}

				// Invalid key 
				// In this case, get the key from assembly name
				// This code is to support a assembly digitally signed
				if (invalid)
				{
					key1 = GetAssemblyToken(Assembly.GetExecutingAssembly());
				}

				desCryptoServiceProvider.Key = key1;

				if (cryptoStreamValue == null)
				{
					// maps to the initial buffer size (see the calling methods)
					if (initialCryptoBufferSize == int.MaxValue)
						cryptoStreamValue.Capacity = (int)resourceCompressedStream.Length;
					else
						cryptoStreamValue.Capacity = initialCryptoBufferSize;
				}

				cryptoStreamValue.Position = 0;

				ICryptoTransform transform = desCryptoServiceProvider.CreateDecryptor();

				// inBlockSize = 8
				// outBlockSize = 8
				int inBlockSize = transform.InputBlockSize;
				int outBlockSize = transform.OutputBlockSize;

				// We will use an output buffer with a multiple of 8
				int size = transform.OutputBlockSize;
				byte[] outputBuffer = new byte[size];
				byte[] inputBuffer = new byte[transform.InputBlockSize];

				int currentPosition = (int)resourceCompressedStream.Position;

				// The loop stops while at least one block is still left, so the last block goes
				// through TransformFinalBlock, which handles padding.
				while (currentPosition + inBlockSize < resourceCompressedStream.Length)
				{
					resourceCompressedStream.Read(inputBuffer, 0, inBlockSize);

					int num10 = transform.TransformBlock(inputBuffer, 0, inBlockSize, outputBuffer, 0);

					cryptoStreamValue.Write(outputBuffer, 0, num10);
					currentPosition += inBlockSize;
				}

				int read = resourceCompressedStream.Read(inputBuffer, 0, (int)(resourceCompressedStream.Length - currentPosition));

				byte[] buffer3 = transform.TransformFinalBlock(inputBuffer, 0, (int)(resourceCompressedStream.Length - currentPosition));
				cryptoStreamValue.Write(buffer3, 0, buffer3.Length);

				// Any later inflate step reads the decrypted bytes from the start instead of the
				// raw resource.
				dataStream = cryptoStreamValue;
				dataStream.Position = 0;
				outputStream = cryptoStreamValue;
			}

			// Use compression
			if ((flag & 8) != 0)
			{
				if (decryptedStream == null)
				{
					if (initialBufferSize == int.MinValue)
						decryptedStream.Capacity = (int)dataStream.Length * 2;
					else
						decryptedStream.Capacity = initialBufferSize;
				}

				decryptedStream.Position = 0;

				DeflateStream deflateStream = new DeflateStream(dataStream, CompressionMode.Decompress);

				int chunkSize = 1000;
				byte[] chunk = new byte[chunkSize];
				int read;

				do
				{
					read = deflateStream.Read(chunk, 0, chunkSize);
					if (read > 0)
					{
						decryptedStream.Write(chunk, 0, read);
					}
				}
				while (read >= chunkSize);

				outputStream = decryptedStream;
			}

			if (outputStream != null)
				return outputStream.ToArray();

			byte[] buffer4 = new byte[resourceCompressedStream.Length - resourceCompressedStream.Position];
			resourceCompressedStream.Read(buffer4, 0, buffer4.Length);

			return buffer4;
		}

		/// <summary>
		/// Returns null when the name has no token, or when the token is "null" or cannot be
		/// parsed.
		/// </summary>
		static byte[] GetAssemblyToken(Assembly assembly)
		{
			try
			{
				string fullName = assembly.FullName;

				// Locate the public key token
				int index = fullName.IndexOf("PublicKeyToken=");
				if (index < 0) index = fullName.IndexOf("publickeytoken=");

				if (index < 0)
				{
					return null;
				}
				index += 15;

				if (fullName[index] == 'n' || fullName[index] == 'N') return null;

				// The token is 16 hex digits, which is 8 bytes.
				string token = fullName.Substring(index, 16);
				long p = long.Parse(token, System.Globalization.NumberStyles.HexNumber);

				byte[] buffer = BitConverter.GetBytes(p);
				// BitConverter gives the bytes little-endian on this platform, so reversing them
				// restores the order in which the digits are written.
				Array.Reverse(buffer);

				return buffer;
			}
			catch { }

			return null;
		}
	}
}
