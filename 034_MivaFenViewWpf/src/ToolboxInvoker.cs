/*
 * Unpacks a byte payload from a stream. After a three-byte header and a flags byte, the rest is
 * optionally DES-decrypted, then optionally deflate-decompressed, and the resulting bytes are
 * returned. Decoding writes into two shared static MemoryStreams, so DetachAssembly wraps it in a
 * lock; DeleteAssembly takes none itself. ChangeWindow tries the locked path and calls
 * DeleteAssembly directly if HostProtectionException is thrown.
 */
namespace MivaFen.View.Wpf
{
	using System;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Security;
	using System.Security.Cryptography;

	internal class ToolboxInvoker
	{
		private static readonly object s_lock;

		private static readonly int maxSize;

		private static readonly int maxCompressedSize;

		private static readonly MemoryStream dstMs;

		private static readonly MemoryStream srcMs;

		static ToolboxInvoker()
		{
			ToolboxInvoker.maxSize = Int32.MaxValue;
			ToolboxInvoker.maxCompressedSize = Int32.MinValue;
			ToolboxInvoker.dstMs = new MemoryStream(0);
			ToolboxInvoker.srcMs = new MemoryStream(0);
			ToolboxInvoker.s_lock = new object();
		}

		/// <summary>
		/// Returns the full name up to its first comma, or the whole name if there is no comma.
		/// </summary>
		private static string GetSimpleName(Assembly assembly)
		{
			string an = assembly.FullName;
			int idx = an.IndexOf(',');
			if (idx >= 0)
				an = an.Substring(0, idx);
			return an;
		}

		/// <summary>
		/// Parses the 16 hex digits after the token marker into 8 bytes. It returns null when the
		/// marker is absent, the token is null, or parsing throws.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string an = assembly.FullName;
				int idx = an.IndexOf("PublicKeyToken=");
				if (idx < 0)
					idx = an.IndexOf("publickeytoken=");
				if (idx < 0)
					return null;
				// Skips the 15 characters of the marker itself.
				idx += 15;
				if (an[idx] == 'n' || an[idx] == 'N') // found "PublicKeyToken=null"
					return null;
				string s = an.Substring(idx, 16);
				long l = long.Parse(s, NumberStyles.HexNumber);
				byte[] pktoken = BitConverter.GetBytes(l);
				// BitConverter yields little-endian bytes on common platforms, so reversing puts
				// them in the order the hex digits are written.
				Array.Reverse(pktoken);
				return pktoken;
			}
			catch
			{
			}
			return null;
		}

		static internal byte[] DetachAssembly(Stream skinStream)
		{
			byte[] arr;
			lock (ToolboxInvoker.s_lock)
			{
				arr = ToolboxInvoker.DeleteAssembly(0x61L, skinStream);
			}
			return arr;
		}

		static internal byte[] ChangeWindow(long key, Stream skinStream)
		{
			try
			{
				return ToolboxInvoker.DetachAssembly(skinStream);
			}
			catch (HostProtectionException)
			{
			}
			return ToolboxInvoker.DeleteAssembly(0x61L, skinStream);
		}

		static internal byte[] DeleteAssembly(long key, Stream skinStream)
		{
			Stream theStream = skinStream;
			MemoryStream encMSIn = null;
			// Runs for i = 1, 2, 3, skipping three bytes.
			for (int i = 1; i < 4; i++) // read identification
			{
				int ignored = skinStream.ReadByte();
			}
			ushort flags = (ushort)skinStream.ReadByte();
			// The flags byte is stored inverted: bit value 2 marks encryption and 8 marks
			// compression. At end of stream, ReadByte's -1 becomes 0xFFFF, which inverts to no
			// flags.
			flags = (ushort)~flags;
			if ((flags & 2) != 0) // encrypted
			{
				DESCryptoServiceProvider csp = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				// The 8-byte IV follows the flags byte, and the 8-byte key follows the IV.
				int ignored2 = skinStream.Read(iv, 0, 8);
				csp.IV = iv;
				byte[] k = new byte[8];
				int ignored3 = skinStream.Read(k, 0, 8);
				bool nullk = true;
				foreach (byte b in k)
				{
					if (b != 0)
					{
						nullk = false;
						break;
					}
				}
				// When every key byte is zero, the executing assembly's public key token is used
				// as the key.
				if (nullk)
				{
					k = ToolboxInvoker.GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				csp.Key = k;
				if (ToolboxInvoker.dstMs == null)
				{
					if (ToolboxInvoker.maxSize == Int32.MaxValue)
					{
						ToolboxInvoker.dstMs.Capacity = (int)skinStream.Length;
					}
					else
					{
						ToolboxInvoker.dstMs.Capacity = ToolboxInvoker.maxSize;
					}
				}
				// Resets the shared buffer so output from an earlier call is not kept.
				ToolboxInvoker.dstMs.SetLength(0);
				ICryptoTransform decryptor = csp.CreateDecryptor();
				int blockSize = decryptor.InputBlockSize;
				int outSize = decryptor.OutputBlockSize;
				byte[] outBuf = new byte[outSize];
				byte[] inBuf = new byte[blockSize];
				int block = (int)skinStream.Position;
				// Whole blocks are transformed while more than one block remains, leaving the tail
				// for TransformFinalBlock. For example, 40 remaining bytes with 8-byte blocks loop
				// four times and end with 8 bytes. Only the count TransformBlock returns is
				// written.
				while (block + blockSize < skinStream.Length)
				{
					int ignored4 = skinStream.Read(inBuf, 0, blockSize);
					int ignored = decryptor.TransformBlock(inBuf, 0, blockSize, outBuf, 0);
					ToolboxInvoker.dstMs.Write(outBuf, 0, ignored);
					block += blockSize;
				}
				int tmp = skinStream.Read(inBuf, 0, (int)skinStream.Length - block);
				byte[] t = decryptor.TransformFinalBlock(inBuf, 0, (int)skinStream.Length - block);
				ToolboxInvoker.dstMs.Write(t, 0, t.Length);
				theStream = ToolboxInvoker.dstMs;
				// Rewinds the decrypted buffer so decompression, if flagged, reads it from the
				// start.
				theStream.Position = 0;
				encMSIn = ToolboxInvoker.dstMs;
			}
			if ((flags & 8) != 0) // compressed
			{
				if (ToolboxInvoker.srcMs == null)
				{
					if (ToolboxInvoker.maxCompressedSize == Int32.MinValue)
					{
						ToolboxInvoker.srcMs.Capacity = 2 * (int)theStream.Length;
					}
					else
					{
						ToolboxInvoker.srcMs.Capacity = ToolboxInvoker.maxCompressedSize;
					}
				}
				ToolboxInvoker.srcMs.SetLength(0);
				// Reads the decrypted buffer when encryption was flagged, otherwise the rest of
				// the input stream.
				System.IO.Compression.DeflateStream decompressedStream = new System.IO.Compression.DeflateStream(theStream, System.IO.Compression.CompressionMode.Decompress);
				// Read the decompressed stream in chunks of 1000 bytes.
				int size = 1000;
				byte[] decompressedData = new byte[size];
				int decompressRead;
				do
				{
					decompressRead = decompressedStream.Read(decompressedData, 0, size);
					if (decompressRead > 0)
					{
						ToolboxInvoker.srcMs.Write(decompressedData, 0, decompressRead);
					}
				} while (decompressRead >= size);
				encMSIn = ToolboxInvoker.srcMs;
			}
			if (encMSIn != null)
				return encMSIn.ToArray();
			// With neither flag set, the remaining input bytes are returned as read.
			byte[] arr = new byte[skinStream.Length - skinStream.Position];
			int readLen = skinStream.Read(arr, 0, arr.Length);
			return arr;
		}
	}
}
