/*
 * Reads an embedded resource stream and returns its payload bytes, first DES-decrypting and then
 * deflate-decompressing it when flag bits in a header byte ask for it. Decode calls DecodeLocked,
 * which runs DecodeCore under syncRoot because DecodeCore writes into two shared static
 * MemoryStreams. If that path throws HostProtectionException, Decode calls DecodeCore without the
 * lock. GetPublicKeyToken supplies a fallback DES key taken from the assembly identity.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Win.Gdi
{
	internal class ResourceDecoder
	{
		/// <summary>
		/// These scratch buffers are reused by every DecodeCore call, and syncRoot serializes
		/// access to them.
		/// </summary>
		private static readonly object syncRoot;

		private static readonly MemoryStream decryptBuffer;

		private static readonly MemoryStream inflateBuffer;

		static ResourceDecoder()
		{
			ResourceDecoder.decryptBuffer = new MemoryStream(0);
			ResourceDecoder.inflateBuffer = new MemoryStream(0);
			ResourceDecoder.syncRoot = new object();
		}

		public ResourceDecoder()
		{
		}

		/// <summary>
		/// Parses the 16 hex digits after "PublicKeyToken=" in the assembly full name into 8 bytes
		/// in text order. It returns null if there is no token, if the token is null, or if parsing
		/// fails. For example, "0123456789abcdef" parses to a long; GetBytes yields the
		/// little-endian bytes ef..01, and reversing them gives 01 23 .. ef.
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
				// Skips past the 15 characters of "PublicKeyToken=".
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

		internal static byte[] DecodeLocked(Stream input)
		{
			byte[] result;
			lock (ResourceDecoder.syncRoot)
			{
				result = ResourceDecoder.DecodeCore(97L, input);
			}
			return result;
		}

		internal static byte[] Decode(long tag, Stream input)
		{
			try
			{
				return ResourceDecoder.DecodeLocked(input);
			}
			catch (HostProtectionException)
			{
			}
			return ResourceDecoder.DecodeCore(97L, input);
		}

		internal static byte[] DecodeCore(long tag, Stream input)
		{
			Stream stream = input;
			MemoryStream output = null;
			// The first three header bytes are skipped. The fourth byte is inverted to give the
			// flags: bit 2 selects DES and bit 8 selects deflate. For example, a stored 0xF5
			// inverts to low bits 0x0A, which sets both.
			for (int i = 1; i < 4; i++)
			{
				input.ReadByte();
			}
			ushort flags = (ushort)input.ReadByte();
			flags = (ushort)(~(int)flags);
			if ((flags & 2) != 0)
			{
				// An 8-byte IV and then an 8-byte key follow the header. When all key bytes are
				// zero, the key comes from the executing assembly's public key token instead.
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				input.Read(iv, 0, 8);
				des.IV = iv;
				byte[] key = new byte[8];
				input.Read(key, 0, 8);
				bool keyEmpty = true;
				foreach (byte b in key)
				{
					if (b != 0)
					{
						keyEmpty = false;
						break;
					}
				}
				if (keyEmpty)
				{
					key = ResourceDecoder.GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				des.Key = key;
				ResourceDecoder.decryptBuffer.Position = 0L;
				ICryptoTransform transform = des.CreateDecryptor();
				int inputBlockSize = transform.InputBlockSize;
				byte[] outputBlock = new byte[transform.OutputBlockSize];
				byte[] inputBlock = new byte[transform.InputBlockSize];
				int position = (int)input.Position;
				// Full blocks go through TransformBlock while more than one block remains. Because
				// the test uses < rather than <=, the last block, even when full, is left for
				// TransformFinalBlock, which handles the padding.
				for (; position + inputBlockSize < input.Length; position += inputBlockSize)
				{
					input.Read(inputBlock, 0, inputBlockSize);
					int count = transform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
					ResourceDecoder.decryptBuffer.Write(outputBlock, 0, count);
				}
				input.Read(inputBlock, 0, (int)(input.Length - position));
				byte[] finalBlock = transform.TransformFinalBlock(inputBlock, 0, (int)(input.Length - position));
				ResourceDecoder.decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
				stream = ResourceDecoder.decryptBuffer;
				stream.Position = 0L;
				output = ResourceDecoder.decryptBuffer;
			}
			// When both flags are set, the decrypted buffer is the deflate source; otherwise the
			// raw input is.
			if ((flags & 8) != 0)
			{
				ResourceDecoder.inflateBuffer.Position = 0L;
				DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress);
				int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int read;
				// Reading stops at the first read shorter than the 1000-byte buffer.
				do
				{
					read = deflateStream.Read(buffer, 0, bufferSize);
					if (read > 0)
					{
						ResourceDecoder.inflateBuffer.Write(buffer, 0, read);
					}
				}
				while (read >= bufferSize);
				output = ResourceDecoder.inflateBuffer;
			}
			// When neither flag is set, the rest of the input after the header is returned as is.
			if (output != null)
			{
				return output.ToArray();
			}
			byte[] remaining = new byte[input.Length - input.Position];
			input.Read(remaining, 0, remaining.Length);
			return remaining;
		}
	}
}
