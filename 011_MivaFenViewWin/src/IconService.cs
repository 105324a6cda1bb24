/*
 * Decodes a resource stream whose header is three skipped bytes followed by a flags byte, which is
 * read inverted. Bit 2 of the inverted byte means DES encryption, with an 8-byte IV and an 8-byte
 * key following the flags. Bit 8 means deflate compression. For a stored byte 0xF5 the inverted
 * value has both bits set, so the data is decrypted and then inflated. Both stages write into
 * shared static MemoryStreams, so CleanActivator serializes decoding with a lock. ReduceProcess
 * retries without the lock if that path throws HostProtectionException. With neither flag set, the
 * rest of the stream is returned as is.
 */
using System;
using System.IO;
using System.Reflection;
using System.IO.Compression;
using System.Globalization;
using System.Security.Cryptography;

namespace MivaFen.View.Win
{
	#region - class IconService -

	internal class IconService
	{
		static IconService()
		{
			memStream = null;
			outStream = null;
			memMaxSize = Int32.MaxValue;
			decMaxSize = Int32.MinValue;
			memStream = new MemoryStream(0);
			outStream = new MemoryStream(0);
			finalizeLock = new Object();
		}


		/// <summary>
		/// Производит извлечение и расшифровывание ресурса
		/// </summary>
		/// <param name="inputStream">Входной поток</param>
		/// <returns>Содержимое ресурса</returns>
		internal static byte[] ReduceProcess(long cid, Stream inputStream)
		{
			byte[] result = null;

			try
			{
				// Locked decoding is tried first; the cid argument is not passed on.
				result = CleanActivator(inputStream);
			}
			catch (System.Security.HostProtectionException)
			{
				// Retries without the lock when the host forbids it; the stream has not been read
				// by then, because the exception comes from the lock path.
				result = UncheckFunction(97L, inputStream);
			}

			return result;
		}


		/// <summary>
		/// Returns the assembly's simple name, the part of FullName before the first comma: "A,
		/// Culture=neutral" yields "A".
		/// </summary>
		private static string DetachProcess(Assembly assembly)
		{
			string name = assembly.FullName;
			int commaIndex = name.IndexOf(',');
			if (commaIndex >= 0)
				name = name.Substring(0, commaIndex);
			return name;
		}
		/// <summary>
		/// Parses the 16 hex digits after "PublicKeyToken=" into 8 bytes. BitConverter yields them
		/// low byte first on little-endian machines, so reversing restores the written order:
		/// "0011223344556677" gives 00 11 22 … 77. A missing token, a "null" token or any parse
		/// error yields null.
		/// </summary>
		private static byte[] ViewImage(Assembly assembly)
		{
			try
			{
				string fullName = assembly.FullName;
				int index = fullName.IndexOf("PublicKeyToken=");
				if (index < 0)
					index = fullName.IndexOf("publickeytoken=");
				if (index < 0)
					return null;
				index += 15;
				if (fullName[index] == 'n' || fullName[index] == 'N')
					return null;
				string token = fullName.Substring(index, 16);
				byte[] bytes = BitConverter.GetBytes(long.Parse(token, NumberStyles.HexNumber));
				Array.Reverse(bytes);
				return bytes;
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Производит извлечение и расшифровывание ресурса
		/// </summary>
		/// <param name="inStream">Входной поток</param>
		/// <returns>Содержимое ресурса</returns>
		internal static byte[] CleanActivator(Stream inStream)
		{
			object finalizeLock;
			// The lock is held for the whole decode because both output streams are shared static
			// state.
			System.Threading.Monitor.Enter(finalizeLock = IconService.finalizeLock);
			try
			{
				return IconService.UncheckFunction(97L, inStream);
			}
			finally
			{
				System.Threading.Monitor.Exit(finalizeLock);
			}
		}

		/// <summary>
		/// Производит извлечение и расшифровывание ресурса
		/// </summary>
		/// <param name="inStream">Входной поток</param>
		/// <returns>Содержимое ресурса</returns>
		internal static byte[] UncheckFunction(long cid, Stream inStream)
		{
			Stream source = inStream;
			MemoryStream result = null;

			// Skips bytes 1 to 3 of the header; the fourth byte is the flags.
			for (int i = 1; i < 4; ++i)
				inStream.ReadByte();

			int flags = ~inStream.ReadByte();

			if ((flags & signffMarker) != 0)
			{
				DESCryptoServiceProvider cryptoServiceProvider = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				inStream.Read(iv, 0, 8);
				cryptoServiceProvider.IV = iv;
				byte[] key = new byte[8];
				inStream.Read(key, 0, 8);
				bool emptyKey = true;
				foreach (byte value in key)
				{
					if (value != 0)
					{
						emptyKey = false;
						break;
					}
				}
				// If all 8 key bytes read are zero, the executing assembly's public key token is
				// used as the key instead.
				if (emptyKey)
					key = IconService.ViewImage(Assembly.GetExecutingAssembly());
				cryptoServiceProvider.Key = key;
				if (IconService.memStream == null)
				{
					if (IconService.memMaxSize == int.MaxValue)
						IconService.memStream.Capacity = (int)inStream.Length;
					else
						IconService.memStream.Capacity = IconService.memMaxSize;
				}
				// The shared buffer is rewound for reuse on every call.
				IconService.memStream.Position = 0L;
				ICryptoTransform decryptor = cryptoServiceProvider.CreateDecryptor();
				int blockSize = decryptor.InputBlockSize;
				byte[] outputBuffer = new byte[decryptor.OutputBlockSize];
				byte[] inputBuffer = new byte[decryptor.InputBlockSize];
				int position = (int)inStream.Position;
				// Whole blocks are transformed while more than one block's worth remains, leaving
				// the last chunk for TransformFinalBlock. With 8-byte blocks, a position of 20 and
				// a length of 60, blocks at 20, 28, 36 and 44 go through the loop and the final 8
				// bytes are the last block.
				while (position + blockSize < inStream.Length)
				{
					inStream.Read(inputBuffer, 0, blockSize);
					int written = decryptor.TransformBlock(inputBuffer, 0, blockSize, outputBuffer, 0);
					IconService.memStream.Write(outputBuffer, 0, written);
					position += blockSize;
				}
				int rest = (int)(inStream.Length - position);
				inStream.Read(inputBuffer, 0, rest);
				byte[] finalBlock = decryptor.TransformFinalBlock(inputBuffer, 0, rest);
				IconService.memStream.Write(finalBlock, 0, finalBlock.Length);
				// Decrypted bytes become the input for the decompression step, rewound to the
				// start.
				source = IconService.memStream;
				source.Position = 0L;
				result = IconService.memStream;
			}
			if ((flags & signpressMarker) != 0)
			{
				if (IconService.outStream == null)
				{
					if (IconService.decMaxSize == int.MinValue)
						IconService.outStream.Capacity = (int)source.Length * 2;
					else
						IconService.outStream.Capacity = IconService.decMaxSize;
				}
				IconService.outStream.Position = 0L;
				// Inflates from either the decrypted buffer or the original stream positioned
				// after the header.
				DeflateStream deflateStream = new DeflateStream(source, CompressionMode.Decompress);
				byte[] readBuffer = new byte[sizeBufer];
				int count;
				do
				{
					count = deflateStream.Read(readBuffer, 0, sizeBufer);
					if (count > 0)
						IconService.outStream.Write(readBuffer, 0, count);
				}
				while (count >= sizeBufer);
				result = IconService.outStream;
			}
			// Returns a copy of the stream filled by the last stage that ran.
			if (result != null)
				return result.ToArray();
			byte[] buffer = new byte[inStream.Length - inStream.Position];
			inStream.Read(buffer, 0, buffer.Length);
			return buffer;
		}
		/// <summary>
		/// Serializes CleanActivator's use of the two shared streams.
		/// </summary>
		private static readonly object finalizeLock;

		/// <summary>
		/// Shared output of the decryption stage, reused across calls.
		/// </summary>
		private static readonly MemoryStream memStream;

		/// <summary>
		/// Shared output of the decompression stage, reused across calls.
		/// </summary>
		private static readonly MemoryStream outStream;

		private static readonly int memMaxSize;

		private static readonly int decMaxSize;

		private static readonly byte reservedByte;

		/// <summary>
		/// Chunk size for reading from the DeflateStream, and the threshold that ends the read
		/// loop.
		/// </summary>
		private const int sizeBufer = 1000;

		/// <summary>
		/// Сигнатура в файле обозначающая наличие зашифрованного содержимого
		/// </summary>
		private const ushort signffMarker = 2;

		/// <summary>
		/// Сигнатура в файле обозначающая наличие сжатого содержимого
		/// </summary>
		private const ushort signpressMarker = 8;
	}
	#endregion
}
