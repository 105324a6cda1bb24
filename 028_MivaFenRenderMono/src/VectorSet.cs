/*
 * Reads a stream made of a small header and a payload and returns the payload bytes. A flag byte
 * in the header decides whether the payload is first DES-decrypted and then Deflate-decompressed.
 * Both steps write into two static MemoryStream buffers shared by all calls, and ClosePartition
 * runs the work under one static lock. AllocateTextFile retries without the lock when taking it
 * raises HostProtectionException. When neither flag is set, the rest of the stream from its
 * current position is returned directly.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Security.Cryptography;
using System.Reflection;
using System.Globalization;

namespace MivaFen.Render.Mono
{
	class VectorSet
	{
		private static readonly object syncRoot = new object();		
		private static readonly MemoryStream decryptBuffer = new MemoryStream(0);
		private static readonly MemoryStream inflateBuffer = new MemoryStream(0);
		private static readonly int decryptCapacity = int.MaxValue;
		private static readonly int inflateCapacity = int.MinValue;
		/// <summary>
		/// Parses the 16 hex digits after PublicKeyToken= in the assembly's full name into 8 bytes.
		/// It returns null if the token is absent, starts with n or N, or fails to parse. On
		/// little-endian platforms, the reverse puts the bytes in the order the hex text is
		/// written.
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

				// 15 is the length of "PublicKeyToken=", so index now points at the first token
				// character.
				index += 15;
				if (fullName[index] == 'n' || fullName[index] == 'N')
				{
					return null;
				}

				string tokenText = fullName.Substring(index, 16);
				long token = long.Parse(tokenText, NumberStyles.HexNumber);
				byte[] tokenBytes = BitConverter.GetBytes(token);
				Array.Reverse(tokenBytes);
				return tokenBytes;
			}
			catch
			{
			}

			return null;
		}

		public VectorSet()
		{
		}

		internal static byte[] ClosePartition(Stream input)
		{
			// The lock covers only the following return statement, so the whole ToggleToolbar call
			// runs while it is held.
			lock (VectorSet.syncRoot)

			return ToggleToolbar(97, input);
		}
		
		internal static byte[] AllocateTextFile(long resourceId, Stream input)
		{
			try
			{
				return ClosePartition(input);
			}
			catch (System.Security.HostProtectionException)
			{
				return ToggleToolbar(97, input);
			}
		}
		
		internal static byte[] ToggleToolbar(long resourceId, Stream input)
		{
			Stream source = input;
			MemoryStream result = null;
			// Skips three header bytes; the fourth byte, bitwise inverted, holds the flags.
			for (int i = 1; i < 4; i++)
			{
				input.ReadByte();
			}

			ushort flags = (ushort)input.ReadByte();
			flags = (ushort)(~flags);
			// Flag value 2 selects DES, and an 8-byte IV and an 8-byte key follow the flag byte.
			if ((flags & 2) != 0)
			{
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				int ivRead = input.Read(iv, 0, 8);
				des.IV = iv;
				byte[] key = new byte[8];
				int keyRead = input.Read(key, 0, 8);
				bool emptyKey = true;
				foreach (byte keyByte in key)
				{
					if (keyByte != 0)
					{
						emptyKey = false;
						break;
					}
				}

				// A key made only of zero bytes is replaced by the executing assembly's public key
				// token.
				if (emptyKey)
				{
					key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}

				des.Key = key;
				if (VectorSet.decryptBuffer == null)
				{
					if (VectorSet.decryptCapacity == int.MaxValue)
					{
						VectorSet.decryptBuffer.Capacity = (int)input.Length;
					}
					else
					{
						VectorSet.decryptBuffer.Capacity = VectorSet.decryptCapacity;
					}
				}

				VectorSet.decryptBuffer.Position = 0;
				ICryptoTransform transform = des.CreateDecryptor();
				int blockSize = transform.InputBlockSize;
				int outputBlockSize = transform.OutputBlockSize;
				byte[] outData = new byte[transform.OutputBlockSize];
				byte[] inData = new byte[transform.InputBlockSize];
				int position = (int)input.Position;
				int outputLength;
				// Whole blocks are decrypted while more than one block remains. This leaves up to
				// one block for TransformFinalBlock, which handles the padding.
				while ((position + blockSize) < input.Length)
				{
					input.Read(inData, 0, blockSize);
					outputLength = transform.TransformBlock(inData, 0, blockSize, outData, 0);
					VectorSet.decryptBuffer.Write(outData, 0, outputLength);
					position += blockSize;
				}

				input.Read(inData, 0, (int)(input.Length - position));
				byte[] transformed = transform.TransformFinalBlock(inData, 0, (int)(input.Length - position));
				VectorSet.decryptBuffer.Write(transformed, 0, transformed.Length);
				// The decrypted bytes, rewound to the start, become the input of the decompression
				// step.
				source = VectorSet.decryptBuffer;
				source.Position = 0;
				result = VectorSet.decryptBuffer;
			}

			input = source;
			// Flag value 8 selects Deflate decompression of the current source, whether or not it
			// was decrypted.
			if ((flags & 8) != 0)
			{
				if (VectorSet.inflateBuffer == null)
				{
					if (VectorSet.inflateCapacity == int.MinValue)
					{
						VectorSet.inflateBuffer.Capacity = (int)input.Length * 2;
					}
					else
					{
						VectorSet.inflateBuffer.Capacity = VectorSet.inflateCapacity;
					}
				}

				VectorSet.inflateBuffer.Position = 0;
				DeflateStream s = new DeflateStream(input, CompressionMode.Decompress);
				int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int n;
				do
				{
					n = s.Read(buffer, 0, bufferSize);
					if (n > 0)
					{
						VectorSet.inflateBuffer.Write(buffer, 0, n);
					}
				} while (n >= bufferSize);

				result = VectorSet.inflateBuffer;
			}

			// result is set only when a transform ran; otherwise the raw bytes left after the
			// header are copied out.
			if (result != null)
			{
				return result.ToArray();
			}
			else
			{
				byte[] data = new byte[input.Length - input.Position];
				int bytesRead = input.Read(data, 0, data.Length);
				return data;
			}
		}
	}
}
