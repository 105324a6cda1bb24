namespace Mivoza.Graphics.Wpf.Skia
{
	using System;
	using System.Globalization;
	using System.IO;
	using System.IO.Compression;
	using System.Reflection;
	using System.Security;
	using System.Security.Cryptography;

	/// <summary>
	/// Unpacks embedded data that may be encrypted and compressed.
	/// </summary>
	internal class StoreEditor
	{
		/// <summary>
		/// Synchronizes access to the shared buffers.
		/// </summary>
		private static readonly object syncRoot;

		/// <summary>
		/// Defines the capacity of the decryption buffer.
		/// </summary>
		private static readonly int decryptCapacity;

		/// <summary>
		/// Defines the capacity of the decompression buffer.
		/// </summary>
		private static readonly int inflateCapacity;

		/// <summary>
		/// Buffer receiving the decrypted contents.
		/// </summary>
		private static readonly MemoryStream decryptBuffer;

		/// <summary>
		/// Buffer receiving the decompressed contents.
		/// </summary>
		private static readonly MemoryStream inflateBuffer;

		/// <summary>
		/// Reserved flags.
		/// </summary>
		private static readonly byte reservedFlags;

		/// <summary>
		/// Initializes static members of the <see cref="StoreEditor"/> class.
		/// </summary>
		static StoreEditor()
		{
			decryptBuffer = null;
			inflateBuffer = null;
			decryptCapacity = int.MaxValue;
			inflateCapacity = int.MinValue;
			decryptBuffer = new MemoryStream(0);
			inflateBuffer = new MemoryStream(0);
			syncRoot = new object();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StoreEditor"/> class.
		/// </summary>
		public StoreEditor() : base() { }

		/// <summary>
		/// Gets the simple name of an assembly.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <returns>The <see cref="string"/>.</returns>
		private static string GetSimpleName(Assembly assembly)
		{
			var name = assembly.FullName;
			var commaIndex = name.IndexOf(',');
			if (commaIndex >= 0)
			{
				name = name.Substring(0, commaIndex);
			}

			return name;
		}

		/// <summary>
		/// Gets the public key token of an assembly.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <returns>The token bytes, or null if the assembly has none.</returns>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				var name = assembly.FullName;
				var tokenIndex = name.IndexOf("PublicKeyToken=");
				if (tokenIndex < 0)
				{
					tokenIndex = name.IndexOf("publickeytoken=");
				}

				if (tokenIndex < 0)
				{
					return null;
				}
				// 15 is the length of "PublicKeyToken=", so the index moves to the first token
				// character.
				tokenIndex += 15;
				// A token of "null" means the assembly has no public key token.
				if (name[tokenIndex] == 'n' || name[tokenIndex] == 'N')
				{
					return null;
				}
				var tokenText = name.Substring(tokenIndex, 16);
				// Sixteen hex digits are parsed as one value. The bytes are reversed so the first
				// hex pair becomes byte 0; for example, "0123456789abcdef" gives 01 23 45 67 89 AB
				// CD EF.
				var tokenValue = long.Parse(tokenText, NumberStyles.HexNumber);
				var bytes = BitConverter.GetBytes(tokenValue);
				Array.Reverse(bytes);
				return bytes;
			}
			catch 
			{
			}

			return null;
		}

		/// <summary>
		/// Unpacks the stream under a lock.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <returns>The <see cref="byte"/>.</returns>
		internal static byte[] RegisterQueue(Stream stream)
		{
			lock (syncRoot)
			{
				return JoinReference(97L, stream);
			}
		}

		/// <summary>
		/// Unpacks the stream, without locking where locking is not permitted.
		/// </summary>
		/// <param name="seed">The seed value.</param>
		/// <param name="stream">The stream.</param>
		/// <returns>The <see cref="byte"/>.</returns>
		internal static byte[] ProcessBuilder(long seed, Stream stream)
		{
			try
			{
				return RegisterQueue(stream);
			}
			catch (HostProtectionException)
			{
				return JoinReference(97L, stream);
			}
		}

		/// <summary>
		/// Reads the header, then decrypts and decompresses the contents as flagged.
		/// </summary>
		/// <param name="seed">The seed value.</param>
		/// <param name="stream">The stream.</param>
		/// <returns>The <see cref="byte"/>.</returns>
		internal static byte[] JoinReference(long seed, Stream stream)
		{
			Stream source = stream;
			MemoryStream result = null;

			// Skip the leading header bytes.
			for (var i = 1; i < 4; i++)
			{
				// The loop runs three times and skips bytes 0-2, so the flags come from the fourth
				// byte.
				stream.ReadByte();
			}

			// The flags byte is stored inverted: after inversion, 0x2 marks encryption and 0x8
			// marks compression. At end of stream, ReadByte returns -1, which becomes 0 after the
			// cast and inversion, so neither step runs.
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;
			if ((flags & 0x2) != 0)
			{
				var des = new DESCryptoServiceProvider();

				// After the flags come an 8-byte IV and then an 8-byte key, in that order.
				var iv = new byte[8];
				stream.Read(iv, 0, 8);
				des.IV = iv;

				var key = new byte[8];
				stream.Read(key, 0, 8);
				var keyIsEmpty = true;
				foreach (var value in key)
				{
					if (value != 0)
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
				if (decryptBuffer == null)
				{
					if (decryptCapacity == int.MaxValue)
					{
						decryptBuffer.Capacity = (int)stream.Length;
					}
					else
					{
						decryptBuffer.Capacity = decryptCapacity;
					}
				}
				// The static buffers are shared and rewound on every call, so concurrent calls
				// would overwrite each other; RegisterQueue serializes them.
				decryptBuffer.Position = 0L;

				var transform = des.CreateDecryptor();
				var inputBlockSize = transform.InputBlockSize;
				var outputBlock = new byte[transform.OutputBlockSize];
				var inputBlock = new byte[transform.InputBlockSize];
				var position = (int)stream.Position;
				// All blocks but the last go through TransformBlock. The remainder goes through
				// TransformFinalBlock, which removes the padding.
				while (position + inputBlockSize < stream.Length)
				{
					stream.Read(inputBlock, 0, inputBlockSize);
					var written = transform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
					decryptBuffer.Write(outputBlock, 0, written);
					position += inputBlockSize;
				}

				stream.Read(inputBlock, 0, (int)(stream.Length - position));
				var finalBlock = transform.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));
				decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
				source = decryptBuffer;
				source.Position = 0L;
				result = decryptBuffer;
			}

			// When both flags are set, decompression reads the decrypted buffer, so decryption
			// must run first.
			if ((flags & 0x8) != 0)
			{
				if (inflateBuffer == null)
				{
					if (inflateCapacity == int.MinValue)
					{
						inflateBuffer.Capacity = (int)source.Length * 2;
					}
					else
					{
						inflateBuffer.Capacity = inflateCapacity;
					}
				}
				inflateBuffer.Position = 0L;
				var deflateStream = new DeflateStream(source, CompressionMode.Decompress);
				var chunkSize = 1000;

				var chunk = new byte[chunkSize];
				int bytesRead;
				do
				{
					bytesRead = deflateStream.Read(chunk, 0, chunkSize);
					if (bytesRead > 0)
					{
						inflateBuffer.Write(chunk, 0, bytesRead);
					}
				}
				while (bytesRead >= chunkSize);

				result = inflateBuffer;
			}

			if (result != null)
			{
				// ToArray copies the contents out, so the shared buffer can be reused by the next
				// call.
				return result.ToArray();
			}

			// With neither flag set, the remaining stream bytes are returned unchanged.
			var contents = new byte[stream.Length - stream.Position];
			stream.Read(contents, 0, contents.Length);
			return contents;
		}
	}
}
