/*
 * Turns a resource stream into a byte array. It skips a short header and reads a flag byte;
 * depending on its bits, it DES-decrypts and/or inflates the rest into shared static
 * MemoryStreams. ListMethod holds a Monitor lock for the whole decode because those buffers are
 * static and reused. PublishAssembly is the entry point and falls back to the unlocked EditConfig
 * when the host raises HostProtectionException.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using Microsoft.Win32;
using System.Security;
using System.Security.Cryptography;
using System.Globalization;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.IO.Compression;
using System.Threading;

namespace MivaFen.View.Win
{
	internal class ReferenceFactory
	{
		static readonly int decryptCapacity = int.MaxValue;
		static readonly int inflateCapacity = int.MinValue;
		static readonly object syncRoot;
		static readonly MemoryStream decryptBuffer;
		static readonly MemoryStream inflateBuffer;
		static readonly byte marker;

		static ReferenceFactory()
		{
			decryptBuffer = null;
			inflateBuffer = null;




			// Both buffers start empty and grow as they are written; every call shares them.
			decryptBuffer = new MemoryStream(0);
			inflateBuffer = new MemoryStream(0);
			syncRoot = new object();
		}

		private static string GetSimpleName(Assembly assembly)
		{
			string fullName = assembly.FullName;
			int comma = fullName.IndexOf(',');
			if (comma >= 0)
			{
				fullName = fullName.Substring(0, comma);
			}
			return fullName;
		}

		/// <summary>
		/// Parses the 16 hex digits after PublicKeyToken= into 8 bytes. BitConverter gives
		/// little-endian bytes on little-endian hardware, so the reverse puts them in the order the
		/// digits are written. Returns null when there is no token, when the token is null, or when
		/// parsing throws.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				// This will obtain the Public Token
				string fullAssemblyName = assembly.FullName;
				int keyTokenPosition = fullAssemblyName.IndexOf("PublicKeyToken=");

				if (keyTokenPosition < 0)
				{
					keyTokenPosition = fullAssemblyName.IndexOf("publickeytoken=");
				}

				if (keyTokenPosition < 0)
				{
					return null;
				}
				keyTokenPosition += 15; // "PublicKeyToken=".Length;

				// A token spelled "null" marks an assembly without a strong name.
				if (fullAssemblyName[keyTokenPosition] == 'n' || fullAssemblyName[keyTokenPosition] == 'N')
				{
					return null;
				}

				string publicTokenString = fullAssemblyName.Substring(keyTokenPosition, 16);
				long tokenValue = long.Parse(publicTokenString, NumberStyles.HexNumber);
				byte[] tokenAsBytes = BitConverter.GetBytes(tokenValue);
				Array.Reverse(tokenAsBytes);

				return tokenAsBytes;
			}
			catch
			{
			}

			return null;
		}

		internal static byte[] ListMethod(Stream input)
		{
			byte[] result;
			Monitor.Enter(syncRoot);
			try
			{
				result = EditConfig(97L, input);
			}
			finally
			{
				Monitor.Exit(syncRoot);
			}
			return result;
		}

		internal static byte[] PublishAssembly(long key, Stream input)
		{
			try
			{
				return ListMethod(input);
			}
			catch (HostProtectionException)
			{
				// Decodes without the lock when the host forbids it.
				return EditConfig(97L, input);
			}
		}

		internal static byte[] EditConfig(long key, Stream input)
		{
			Stream source = input;
			MemoryStream result = null;
			// Skips three header bytes whose values are not used.
			for (int i = 1; i < 4; i++)
			{
				int headerData = input.ReadByte();
			}

			// this will select flags to determine whether data is encrypted and or compressed
			ushort flags = (ushort) input.ReadByte();
			// The flag byte is stored inverted: after inversion, bit 0x02 selects decryption and
			// 0x08 selects inflation. A stored 0xF5 becomes 0xFF0A, which enables both; end of
			// stream (-1) becomes 0xFFFF and inverts to 0, which enables neither.
			flags = (ushort) ~flags;

			if ((flags & 0x02) != 0)
			{
				DESCryptoServiceProvider desDecryptor = new DESCryptoServiceProvider();

				byte[] IV = new byte[8];
				// The IV comes first and the key second, 8 bytes each, matching the DES block and
				// key sizes.
				input.Read(IV, 0, 8);

				// read in the 8 bytes of potentially-encrypted
				// key data
				desDecryptor.IV = IV;
				byte[] encKey = new byte[8];
				int keysRead = input.Read(encKey, 0, 8);

				bool zeroKey = true;
				// 8 bytes of zero indicates that the key
				// must be taken from the assembly

				foreach (byte keyByte in encKey)
				{
					if (keyByte != 0)
					{
						zeroKey = false;
						break;
					}
				}

				if (zeroKey)
				{
					// use the public key token of the assembly as the key
					encKey = GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}

				// generate the key
				desDecryptor.Key = encKey;

				if (decryptBuffer == null)
				{
					if (decryptCapacity == int.MaxValue)
					{
						decryptBuffer.Capacity = (int) input.Length;
					}
					else
					{
						decryptBuffer.Capacity = decryptCapacity;
					}
				}

				// Writing starts again at position 0 of the shared buffer.
				decryptBuffer.Position = 0;


				// This algorithm will decipher data by
				// processing as much data as is possible in
				// groups of 8 bytes at a time.
				{
					ICryptoTransform desDecryptorTransform =
						desDecryptor.CreateDecryptor();
					int blockSize = desDecryptorTransform.InputBlockSize;
					int blockSizeB = desDecryptorTransform.OutputBlockSize;
					byte[] encryptedBlock = new byte[blockSizeB];

					byte[] decryptedBlock =
						new byte[desDecryptorTransform.
							InputBlockSize];

					int idx = (int) input.Position;

					// Full blocks are transformed while more than one block remains, so the last 1
					// to 8 bytes go to TransformFinalBlock, which removes padding. With 40 bytes
					// left after the header, this makes four TransformBlock calls and a final
					// block of 8. The amount written comes from TransformBlock's return value
					// because the decryptor can hold a block back.
					while (idx + blockSize < input.Length)
					{
						input.Read(decryptedBlock, 0,
							blockSize);

					   int newOutputBlockSize = desDecryptorTransform.
							TransformBlock(decryptedBlock, 0, blockSize,
								                   encryptedBlock, 0);

						decryptBuffer.Write(encryptedBlock, 0,
							newOutputBlockSize);

						idx += blockSize;
					}
					input.Read(decryptedBlock, 0,
						(int) input.Length - idx);

					byte[] finalBlock =
						desDecryptorTransform.TransformFinalBlock(
							decryptedBlock, 0,
							(int) input.Length - idx);

					decryptBuffer.Write(finalBlock, 0,
						finalBlock.Length);

					// Inflation, if selected, then reads the decrypted data instead of the raw
					// stream.
					source = decryptBuffer;
					source.Position = 0;
					result = decryptBuffer;
				}
			}

			if ((flags & 0x08) != 0)
			{

				{
					if (inflateBuffer == null)
					{
						if (inflateCapacity == int.MinValue)
						{
							inflateBuffer.Capacity = (int) source.Length * 2;
						}
						else
						{
							inflateBuffer.Capacity = inflateCapacity;
						}
					}
					inflateBuffer.Position = 0;

					DeflateStream unzipStream = new DeflateStream(source,
						                            CompressionMode.Decompress);
					int bytesRead;
					// Reads in 1000-byte chunks, and the loop ends on the first read shorter than
					// the chunk.
					int count = 1000;
					byte[] tsBuff = new byte[count];
					do
					{
						bytesRead = unzipStream.Read(tsBuff, 0, count);
						if (bytesRead > 0)
						{
							inflateBuffer.Write(tsBuff, 0, bytesRead);
						}
					}

					while (bytesRead >= count);

					result = inflateBuffer;
				}
			}

			// With neither flag set, the rest of the stream is returned as it is read; otherwise
			// the last stage's buffer is copied out.
			if (result != null)
			{
				return result.ToArray();
			}
			else
			{
				byte[] data = new byte[input.Length - input.Position];
				int s = input.Read(data, 0, data.Length);
				return data;
			}
		}
	}
}
