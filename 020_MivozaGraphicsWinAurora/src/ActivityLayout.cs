/*
 * Turns a stored stream back into plain bytes: after a four-byte header whose last byte holds
 * inverted flags, the data is optionally DES-decrypted and then Deflate-decompressed.
 * UnregisterAddin and OrderCondition both lead to ExitIcon, which writes into two static
 * MemoryStreams shared across calls, so UnregisterAddin holds a lock around it.
 */
using System;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace Mivoza.Graphics.Win.Aurora
{
	class ActivityLayout
	{
		/// <summary>
		/// Guards the shared static buffers that ExitIcon writes into.
		/// </summary>
		static readonly object l;

		static readonly int FILE_MIN_SIZE;

		static readonly int CODE_MIN_SIZE;

		static readonly MemoryStream CODE_MEMORY_STREAM = null;

		static readonly MemoryStream FILE_MEMORY_STREAM = null;

		static readonly byte RUN;

		static ActivityLayout()
		{
			FILE_MIN_SIZE = int.MaxValue;
			CODE_MIN_SIZE = int.MinValue;

			CODE_MEMORY_STREAM = new MemoryStream(0);
			FILE_MEMORY_STREAM = new MemoryStream(0);

    		l = new object();
		}

		/// <summary>
		/// Returns the text before the first comma of FullName, or the whole name if it has no
		/// comma.
		/// </summary>
		static string GetSimpleName(Assembly assembly)
		{
			string str = assembly.FullName;
			int index = str.IndexOf(',');

			if(index >= 0)
			{
    			str = str.Substring(0, index);
			}

			return str;
		}

		/// <summary>
		/// Parses the 16 hex digits after PublicKeyToken= into 8 bytes in written order, e.g.
		/// 0123456789abcdef gives 01 23 … ef on a little-endian machine, because Array.Reverse
		/// undoes the low-byte-first order of GetBytes; a null token or any failure while parsing
		/// gives null.
		/// </summary>
		static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string name = assembly.FullName;
				int index = name.IndexOf("PublicKeyToken=");

				if(index < 0)
				{
					index = name.IndexOf("publickeytoken=");
				}

				if(index < 0)
				{
					return null;
				}

				index += 15;

				if(name[index] == 'n' || name[index] == 'N')
				{
					return null;
				}

				string pt = name.Substring(index, 16);

				long pktl = long.Parse(pt, NumberStyles.HexNumber);
				byte[] result = BitConverter.GetBytes(pktl);
				Array.Reverse(result);

				return result;
			}
			catch
			{
			}

			return null;
		}

		internal static byte[] UnregisterAddin(Stream stream)
		{
			byte[] data = null;

			lock(l)
			{
				data = ExitIcon(97L, stream);
			}

			return data;
		}

		/// <summary>
		/// If the locked path throws HostProtectionException, ExitIcon is run directly on the same
		/// stream, without the lock.
		/// </summary>
		internal static byte[] OrderCondition(long slot, Stream stream)
		{
			try
			{
				return UnregisterAddin(stream);
			}
			catch(System.Security.HostProtectionException)
			{
				return ExitIcon(97L, stream);
			}
		}

		internal static byte[] ExitIcon(long slot, Stream stream)
		{
			Stream streamToRead = stream;
			MemoryStream memoryStream = null;

			for(int idx = 1;idx < 4;idx++)
			{
				stream.ReadByte();
			}

			// The flag byte is stored inverted: a stored 0xF5 becomes 0xFF0A, so bits 2 and 8 are
			// set and both steps run; at end of stream ReadByte's -1 inverts to 0 and neither step
			// runs.
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;

			if((flags & 2) != 0) //encryption
			{
				DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();

				// An 8-byte IV, then an 8-byte key, come before the ciphertext; an all-zero key is
				// replaced by the executing assembly's public key token.
				byte[] iv = new byte[8];
				int ivLength = stream.Read(iv, 0, 8);
				cryptoProvider.IV = iv;

				byte[] key = new byte[8];
				int keyLength = stream.Read(key, 0, 8);

				bool isKeyEmpty = true;

				foreach(byte i in key)
				{
					if(i != 0)
					{
						isKeyEmpty = false;
						break;
					}
				}

				if(isKeyEmpty)
				{
					key = ActivityLayout.GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}

				cryptoProvider.Key = key;

				if(FILE_MEMORY_STREAM == null)
				{
					if(FILE_MIN_SIZE == int.MaxValue)
					{
						FILE_MEMORY_STREAM.Capacity = (int)stream.Length;
					}
					else
					{
						FILE_MEMORY_STREAM.Capacity = FILE_MIN_SIZE;
					}
				}

				FILE_MEMORY_STREAM.Position = 0;
				ICryptoTransform cryptoTransform = cryptoProvider.CreateDecryptor();

				int inputBlockSize = cryptoTransform.InputBlockSize;
				int outputBlockSize = cryptoTransform.OutputBlockSize;

				byte[] inputBuffer = new byte[cryptoTransform.OutputBlockSize];
				byte[] outputBuffer = new byte[cryptoTransform.InputBlockSize];

				int position = (int)stream.Position;

				// Leaves the last block, full or partial, for TransformFinalBlock, which removes
				// the padding: with 24 bytes left after the key, two blocks pass through here and
				// the final 8 go there.
				for(; position + inputBlockSize < stream.Length; position += inputBlockSize)
				{
					int count = stream.Read(outputBuffer, 0, inputBlockSize);

					int length = cryptoTransform.TransformBlock(outputBuffer, 0, inputBlockSize, inputBuffer, 0);
					FILE_MEMORY_STREAM.Write(inputBuffer, 0, length);
				}

				int readResult = stream.Read(outputBuffer, 0, (int)(stream.Length - position));
				byte[] inputTail = cryptoTransform.TransformFinalBlock(outputBuffer, 0, (int)(stream.Length - position));
				FILE_MEMORY_STREAM.Write(inputTail, 0, inputTail.Length);

				streamToRead = FILE_MEMORY_STREAM;
				streamToRead.Position = 0;
				memoryStream = FILE_MEMORY_STREAM;
			}

			if((flags & 8) != 0) //deflate compression
			{
				if(CODE_MEMORY_STREAM == null)
				{
					if(CODE_MIN_SIZE == int.MinValue)
					{
						CODE_MEMORY_STREAM.Capacity = ((int)streamToRead.Length) * 2;
					}
					else
					{
						CODE_MEMORY_STREAM.Capacity = CODE_MIN_SIZE;
					}
				}

				CODE_MEMORY_STREAM.Position = 0;
				DeflateStream deflateStream = new DeflateStream(streamToRead, CompressionMode.Decompress);

				int chunkSize = 1000;
				byte[] decompressBuffer = new byte[chunkSize];

				int decompressedBytes = 0;

				// Stops after the first read that returns fewer than 1000 bytes.
				do
				{
					decompressedBytes = deflateStream.Read(decompressBuffer, 0, chunkSize);

					if(decompressedBytes > 0)
					{
						CODE_MEMORY_STREAM.Write(decompressBuffer, 0, decompressedBytes);
					}
				} while(decompressedBytes >= chunkSize);

				memoryStream = CODE_MEMORY_STREAM;
			}

			if(memoryStream != null)
			{
				return memoryStream.ToArray();
			}

			// With neither flag set, everything after the header is returned as read.
			byte[] result = new byte[stream.Length - stream.Position];
			int count_2 = stream.Read(result, 0, result.Length);

			return result;
		}
	}
}
