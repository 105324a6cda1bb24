/*
 * Turns a stream made of three ignored bytes, a flag byte and a payload into a byte array,
 * DES-decrypting and then inflating the payload as the flags ask. Decode goes through
 * DecodeLocked, which holds syncRoot because both stages write into the static decryptBuffer and
 * inflateBuffer. On HostProtectionException it calls DecodeCore without the lock. The seed
 * argument is never read.
 */
using System;
using System.Reflection;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Security.Cryptography;
using System.Globalization;

namespace Mivoza.Graphics.Win.Skia
{
	internal class StreamFactory
	{
		static readonly object syncRoot = new object();

		static readonly MemoryStream decryptBuffer = null;
		static readonly MemoryStream inflateBuffer = null;

		static StreamFactory()
		{
			decryptBuffer = new MemoryStream(0);
			inflateBuffer = new MemoryStream(0);
		}

		public StreamFactory()
		{
		}

		/// <summary>
		/// Parses the 16 hex digits after PublicKeyToken= in the assembly's full name. Returns null
		/// when the marker is missing, when the token text starts with n, or when any step throws.
		/// </summary>
		static byte[] GetPublicKeyToken(Assembly assembly)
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
				index += 15;
				if (fullName[index] == 'n' || fullName[index] == 'N')
				{
					return null;
				}
				string tokenText = fullName.Substring(index, 16);
				long token = long.Parse(tokenText, NumberStyles.HexNumber);
				byte[] tokenBytes = BitConverter.GetBytes(token);
				// BitConverter uses host byte order, so on a little-endian machine reversing
				// yields the bytes in the order they are written in the name.
				Array.Reverse(tokenBytes);
				return tokenBytes;
			}
			catch
			{
			}
			return null;
		}

		internal static byte[] DecodeLocked(Stream input)
		{
			byte[] result;
			lock (syncRoot)
			{
				result = DecodeCore(97L, input);
			}
			return result;
		}

		internal static byte[] Decode(long seed, Stream input)
		{
			try
			{
				return DecodeLocked(input);
			}
			catch (HostProtectionException)
			{
				return DecodeCore(97L, input);
			}
		}

		internal static byte[] DecodeCore(long seed, Stream input)
		{
			Stream source = input;
			MemoryStream output = null;
			int index;
			// Runs three times, discarding header bytes 0 to 2.
			for (index = 1; index < 4; index++)
			{
				int skipped = input.ReadByte();
			}
			ushort flags = (ushort)input.ReadByte();
			// The flags are stored inverted: bit 2 asks for DES decryption and bit 8 asks for
			// inflation.
			flags = (ushort)~flags;
			if ((flags & 2) != 0)
			{
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				input.Read(iv, 0, 8);
				des.IV = iv;
				byte[] key = new byte[8];
				input.Read(key, 0, 8);
				bool keyIsEmpty = true;
				foreach (byte keyByte in key)
				{
					if (keyByte != 0)
					{
						keyIsEmpty = false;
						break;
					}
				}
				if (keyIsEmpty)
				{
					key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				des.Key = key;
				decryptBuffer.SetLength(0L);
				using (ICryptoTransform decryptor = des.CreateDecryptor())
				{
					int inputBlockSize = decryptor.InputBlockSize;
					int outputBlockSize = decryptor.OutputBlockSize;
					byte[] outputBlock = new byte[decryptor.OutputBlockSize];
					byte[] inputBlock = new byte[decryptor.InputBlockSize];
					int position = (int)input.Position;
					int written;
					// The loop stops once at most one block is left, so the tail goes to
					// TransformFinalBlock for padding removal. With 8-byte blocks and 24 bytes
					// left, the loop handles two blocks and the final call handles the third.
					while (position + inputBlockSize < input.Length)
					{
						input.Read(inputBlock, 0, inputBlockSize);
						written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
						decryptBuffer.Write(outputBlock, 0, written);
						position += inputBlockSize;
					}
					int lastRead = input.Read(inputBlock, 0, (int)(input.Length - position));
					byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(input.Length - position));
					decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
					// If inflation is requested, it then reads the decrypted bytes instead of the
					// raw stream.
					source = decryptBuffer;
					source.Position = 0L;
					output = decryptBuffer;
				}
			}
			int bytesRead;
			{
				if ((flags & 8) != 0)
				{
					inflateBuffer.SetLength(0L);
					DeflateStream inflater = new DeflateStream(source, CompressionMode.Decompress);
					int chunkSize = 1000;
					byte[] chunk = new byte[chunkSize];
					int count;
					do
					{
						count = inflater.Read(chunk, 0, chunkSize);
						if (count > 0)
						{
							inflateBuffer.Write(chunk, 0, count);
						}
					}
					while (count > 0);
					output = inflateBuffer;
				}
			}
			// ToArray copies, so later resets of the shared buffers leave the returned array
			// intact.
			if (output != null)
			{
				return output.ToArray();
			}
			// With neither flag set, the rest of the input is returned unchanged.
			byte[] data = new byte[input.Length - input.Position];
			bytesRead = input.Read(data, 0, data.Length);
			return data;
		}
	}
}
