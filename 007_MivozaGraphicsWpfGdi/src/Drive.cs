using System;
using System.Text;

using System.IO;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Reflection;
using System.Security;


namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class Drive
	{
		static readonly object syncRoot = new object();

		static readonly MemoryStream decryptedStream = new MemoryStream(0);
		static readonly MemoryStream inflatedStream = new MemoryStream(0);

		/// <summary>
		/// Returns the assembly's 8-byte public key token with its bytes in text order, or null
		/// when the name has no token or it reads "null".
		/// </summary>
		static private byte[] ShowToolbox(Assembly assembly)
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
				// 15 is the length of "PublicKeyToken=".
				index += 15;
				if (fullName[index] == 'n' ||
					fullName[index] == 'N')
				{
					return null;
				}
				string tokenText = fullName.Substring(index, 16);
				long token = long.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
				byte[] tokenBytes = BitConverter.GetBytes(token);
				Array.Reverse(tokenBytes);
				return tokenBytes;
			}
			catch { }
			return null;
		}

		static internal byte[] ExtractFunction(Stream stream)
		{
			byte[] result;
			lock (Drive.syncRoot)
			{
				result = AllocateDialog(97, stream);
			}
			return result;
		}

		static internal byte[] OpenCondition(long tag, Stream stream)
		{
			try
			{
				return ExtractFunction(stream);
			}
			catch (System.Security.HostProtectionException)
			{
				// Retries the same read without taking the lock.
				return AllocateDialog(97, stream);
			}
		}

		static internal byte[] AllocateDialog(long tag, Stream stream)
		{
			Stream source = stream;
			MemoryStream result = null;
			// The first three header bytes are skipped; the fourth holds the flags, stored
			// inverted.
			for (int i = 1; i < 4; i++)
			{
				stream.ReadByte();
			}
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;
			// Bit 1 of the flags marks DES-encrypted content: an 8-byte IV, then an 8-byte key
			// follow.
			if ((flags & 0x0002) != 0)
			{
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				stream.Read(iv, 0, 8); des.IV = iv;
				byte[] key = new byte[8];
				stream.Read(key, 0, 8);

				bool keyIsEmpty = true;
				foreach (byte b in key)
				{
					if (b != 0)
					{
						keyIsEmpty = false;
						break;
					}
				}

				// An all-zero stored key is replaced by the assembly's public key token.
				if (keyIsEmpty)
					key = ShowToolbox(Assembly.GetExecutingAssembly());

				des.Key = key;

				// The decrypted stream is a shared static buffer, so its position is rewound
				// before each reuse.
				decryptedStream.Position = 0;

				{
					ICryptoTransform decryptor = des.CreateDecryptor(); int blockSize = decryptor.InputBlockSize;
					byte[] outputBlock = new byte[decryptor.OutputBlockSize]; byte[] inputBlock = new byte[decryptor.InputBlockSize];
					int position = (int)stream.Position;

					// The last block is left out of the loop so TransformFinalBlock can remove the
					// padding.
					while (position + blockSize < stream.Length)
					{
						stream.Read(inputBlock, 0, blockSize);
						int outputCount = decryptor.TransformBlock(inputBlock, 0, blockSize, outputBlock, 0);
						decryptedStream.Write(outputBlock, 0, outputCount);
						position = position + blockSize;
					}

					stream.Read(inputBlock, 0, (int)(stream.Length - position));
					byte[] finalBytes = decryptor.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));
					decryptedStream.Write(finalBytes, 0, finalBytes.Length);
					source = decryptedStream; source.Position = 0; result = decryptedStream;
				}

			}

			// Bit 3 marks deflate compression; it reads the decrypted data when present, otherwise
			// the rest of the input.
			if ((flags & 0x0008) != 0)
			{
				inflatedStream.Position = 0;

				System.IO.Compression.DeflateStream inflater = new DeflateStream(source, CompressionMode.Decompress);
				int bufferSize = 1000; byte[] buffer = new byte[bufferSize];

				int readCount;
				do
				{
					readCount = inflater.Read(buffer, 0, bufferSize);
					if (readCount > 0)
					{
						inflatedStream.Write(buffer, 0, readCount);
					}
				} while (readCount > 0);

				result = inflatedStream;
			}

			// With neither flag set, the remaining bytes are returned unchanged.
			if (result != null)
				return result.ToArray();

			byte[] remaining = new byte[stream.Length - stream.Position];
			stream.Read(remaining, 0, remaining.Length);
			return remaining;
		}

	}

}
