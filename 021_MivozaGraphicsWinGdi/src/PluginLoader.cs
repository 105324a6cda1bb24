/*
 * Unpacks a resource stream into a byte array. After a short header, a flags byte selects optional
 * DES decryption followed by optional Deflate decompression, and the results are gathered in two
 * static MemoryStreams. AddView holds syncRoot around the work because those buffers are shared.
 * AddDomain calls FreeConfig without the lock if a HostProtectionException is thrown. The stream
 * must be positioned at the start of the header.
 */
using System.Reflection;
using System.Security.Cryptography;
using System.IO;
using System;
using System.IO.Compression;

namespace Mivoza.Graphics.Win.Gdi
{
	internal class PluginLoader
	{
		#region Fields

		private static readonly object syncRoot;
		private static readonly int decryptedCapacity;
		private static readonly int inflatedCapacity;
		/// <summary>
		/// These buffers are reused across calls, with only Position reset, which is why callers go
		/// through syncRoot.
		/// </summary>
		private static readonly MemoryStream decryptedBuffer;
		private static readonly MemoryStream inflatedBuffer;
		private static readonly byte reserved;

		#endregion

		#region Constructors

		static PluginLoader()
		{
			decryptedBuffer = null;
			inflatedBuffer = null;
			decryptedCapacity = int.MaxValue;
			inflatedCapacity = int.MinValue;
			decryptedBuffer = new MemoryStream(0);
			inflatedBuffer = new MemoryStream(0);
			syncRoot = new object();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns the simple name, which is the text of FullName before the first comma.
		/// </summary>
		static string GetAssemblyName(Assembly assembly)
		{
			var fullName = assembly.FullName;
			int ni = fullName.IndexOf(',');
			if (ni >= 0)
			{
				fullName = fullName.Substring(0, ni);
			}
			return fullName;
		}

		/// <summary>
		/// Finds the 16 hex digits after "PublicKeyToken=" in either casing and parses them as a
		/// 64-bit value. It reverses the bytes so that, on a little-endian machine, they come out
		/// in the same order as the digits. It returns null when no token is present, when the
		/// token is "null", or when parsing fails.
		/// </summary>
		static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				var an = assembly.FullName;
				var pi = an.IndexOf("PublicKeyToken=");
				if (pi < 0)
				{
					pi = an.IndexOf("publickeytoken=");
				}
				if (pi < 0)
				{
					return null;
				}

				pi += 15;
				if (an[pi] == 'n' || an[pi] == 'N')
				{
					return null;
				}

				var tk = an.Substring(pi, 16);
				long tf = long.Parse(tk, global::System.Globalization.NumberStyles.HexNumber);
				var bf = BitConverter.GetBytes(tf);
				Array.Reverse(bf);
				return bf;
			}
			catch
			{

			}

			return null;
		}

		internal static byte[] AddView(Stream stream)
		{
			byte[] returnValue;
			lock (syncRoot)
			{
				returnValue = FreeConfig(0x00000061, stream);
			}
			return returnValue;
		}

		internal static byte[] AddDomain(long key, Stream stream)
		{
			try
			{
				return AddView(stream);
			}
			catch (global::System.Security.HostProtectionException)
			{
				return FreeConfig(0x00000061, stream);
			}
		}

		internal static byte[] FreeConfig(long key, Stream stream)
		{
			var currentStream = stream;
			MemoryStream cachedMemoryStream = null;
			int p = 1;
			int numBytesToRead;
			// Skips three header bytes and ignores their values.
			for (; p < 4; p++)
			{
				numBytesToRead = stream.ReadByte();
			}

			// The flags byte is stored inverted. After inversion, 0x02 enables DES and 0x08
			// enables Deflate, so a raw 0xF5 becomes 0xFF0A and enables both.
			ushort o = (ushort)stream.ReadByte();
			o = (ushort)~o;
			var bf = (o & 0x0002) != 0;
			if (bf)
			{
				var ds = new DESCryptoServiceProvider();
				// The 8-byte IV is read first and the 8-byte key follows it in the stream.
				var he = new byte[8];
				var tn = stream.Read(he, 0, 8);
				ds.IV = he;
				var desKey = new byte[8];
				var de = stream.Read(desKey, 0, 8);
				bool tk = true;
				foreach (var b in desKey)
				{
					if (b != 0)
					{
						tk = false;
						break;
					}
				}

				// An all-zero key field means the key is taken from the assembly's public key
				// token.
				if (tk)
				{
					desKey = GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}

				ds.Key = desKey;

				decryptedBuffer.Position = 0;
				int outputBlockSize;
				var te = ds.CreateDecryptor();
				var inputBlockSize = te.InputBlockSize;
				outputBlockSize = te.OutputBlockSize;
				var output = new byte[te.OutputBlockSize];
				var input = new byte[te.InputBlockSize];
				var num = (int)stream.Position;
				int length;
				// Full blocks are transformed only while more than one block remains. This leaves
				// the last block, whole or partial, for TransformFinalBlock, which handles the
				// padding.
				while (num + inputBlockSize < stream.Length)
				{
					stream.Read(input, 0, inputBlockSize);
					length = te.TransformBlock(input, 0, inputBlockSize, output, 0);
					decryptedBuffer.Write(output, 0, length);
					num += inputBlockSize;
				}

				stream.Read(input, 0, (int)(stream.Length - num));
				var tf = te.TransformFinalBlock(input, 0, (int)(stream.Length - num));
				decryptedBuffer.Write(tf, 0, tf.Length);
				currentStream = decryptedBuffer;
				currentStream.Position = 0;
				cachedMemoryStream = decryptedBuffer;
			}


			// Decompression reads the decrypted buffer when the DES step ran, and the input stream
			// otherwise.
			var es = (o & 0x0008) != 0;
			if (es)
			{
				inflatedBuffer.Position = 0;
				var ds = new DeflateStream(currentStream, CompressionMode.Decompress);
				int bufferLen = 1000;
				var buffer = new byte[bufferLen];
				do
				{
					numBytesToRead = ds.Read(buffer, 0, bufferLen);
					if (numBytesToRead > 0)
					{
						inflatedBuffer.Write(buffer, 0, numBytesToRead);
					}
				} while (numBytesToRead > 0);

				cachedMemoryStream = inflatedBuffer;
			}

			if (cachedMemoryStream != null)
			{
				return cachedMemoryStream.ToArray();
			}
			// With neither flag set, the rest of the stream after the flags byte is returned as
			// is.
			var data = new byte[stream.Length - stream.Position];
			stream.Read(data, 0, data.Length);
			return data;
		}
		#endregion

	}
}
