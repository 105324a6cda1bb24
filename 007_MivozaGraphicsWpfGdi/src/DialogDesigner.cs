using System;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Globalization;
using System.IO;
using System.IO.Compression;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class DialogDesigner
	{
		private static readonly object syncRoot;

		private static readonly MemoryStream decryptBuffer;

		private static readonly MemoryStream inflateBuffer;

		private static readonly int decryptCapacity;

		private static readonly int inflateCapacity;

		/// <summary>
		/// The capacity values MaxValue and MinValue are sentinels that mean "size the buffer from
		/// the input".
		/// </summary>
		static DialogDesigner()
		{
			decryptBuffer = null;
			inflateBuffer = null;
			decryptCapacity = int.MaxValue;
			inflateCapacity = int.MinValue;
			decryptBuffer = new MemoryStream(0);
			inflateBuffer = new MemoryStream(0);
			syncRoot = new object();
		}

		public DialogDesigner()
		{
		}

		private static string GetSimpleName(Assembly assembly)
		{
			string text = assembly.FullName;
			int index = text.IndexOf(',');
			if (index >= 0)
			{
				text = text.Substring(0, index);
			}
			return text;
		}

		/// <summary>
		/// Returns the eight token bytes in the order they are written in the hex text. It returns
		/// null when the token is absent, is "null", or cannot be parsed. The reversal undoes
		/// BitConverter's little-endian order: "0123456789abcdef" becomes 01 23 45 67 89 ab cd ef.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string text = assembly.FullName;
				int index = text.IndexOf("PublicKeyToken=");
				if (index < 0)
				{
					index = text.IndexOf("publickeytoken=");
				}
				if (index < 0)
				{
					return null;
				}
				// 15 is the length of "PublicKeyToken=".
				index += 15;
				if (text[index] == 'n' || text[index] == 'N')
				{
					return null;
				}
				string token = text.Substring(index, 16);
				long value = long.Parse(token, NumberStyles.HexNumber);
				byte[] bytes = BitConverter.GetBytes(value);
				Array.Reverse(bytes);
				return bytes;
			}
			catch
			{
			}
			return null;
		}

		internal static byte[] IncreasePackage(Stream stream)
		{
			// The decrypt and inflate buffers are shared statics, so reads are serialized on
			// syncRoot.
			lock (syncRoot)
			{
				return DialogDesigner.SaveOutline(97L, stream);
			}
		}

		/// <summary>
		/// If the locked read raises HostProtectionException, the read is retried without the lock.
		/// </summary>
		internal static byte[] SplitAspect(long key, Stream stream)
		{
			try
			{
				return DialogDesigner.IncreasePackage(stream);
			}
			catch (HostProtectionException)
			{
			}
			return DialogDesigner.SaveOutline(97L, stream);
		}

		/// <summary>
		/// Header layout: three ignored bytes, then one flags byte stored inverted. After
		/// inversion, bit value 2 marks DES encryption and bit value 8 marks deflate. When both are
		/// set, decryption runs first and inflation reads the decrypted buffer.
		/// </summary>
		internal static byte[] SaveOutline(long key, Stream stream)
		{
			Stream source = stream;
			MemoryStream result = null;
			for (int i = 1; i < 4; i++)
			{
				stream.ReadByte();
			}
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)(~flags);
			if ((flags & 2) != 0)
			{
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				// The encrypted layout is an 8-byte IV, then an 8-byte key, then ciphertext up to
				// the end of the stream.
				stream.Read(iv, 0, 8);
				des.IV = iv;
				byte[] desKey = new byte[8];
				stream.Read(desKey, 0, 8);
				bool allZero = true;
				foreach (byte b in desKey)
				{
					if (b != 0)
					{
						allZero = false;
						break;
					}
				}
				if (allZero)
				{
					desKey = DialogDesigner.GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				des.Key = desKey;
				if (DialogDesigner.decryptBuffer == null)
				{
					if (DialogDesigner.decryptCapacity == int.MaxValue)
					{
						DialogDesigner.decryptBuffer.Capacity = (int)stream.Length;
					}
					else
					{
						DialogDesigner.decryptBuffer.Capacity = DialogDesigner.decryptCapacity;
					}
				}
				// The buffer is reused across calls, so writing restarts at position 0.
				DialogDesigner.decryptBuffer.Position = 0L;
				ICryptoTransform decryptor = des.CreateDecryptor();
				int inputBlockSize = decryptor.InputBlockSize;
				byte[] outputBlock = new byte[decryptor.OutputBlockSize];
				byte[] inputBlock = new byte[decryptor.InputBlockSize];
				// Whole blocks go through TransformBlock while more than one block remains. The
				// remainder goes to TransformFinalBlock, which handles the padding.
				int position = (int)stream.Position;
				while (position + inputBlockSize < stream.Length)
				{
					stream.Read(inputBlock, 0, inputBlockSize);
					int written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
					DialogDesigner.decryptBuffer.Write(outputBlock, 0, written);
					position += inputBlockSize;
				}
				stream.Read(inputBlock, 0, (int)(stream.Length - position));
				byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));
				DialogDesigner.decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
				source = DialogDesigner.decryptBuffer;
				source.Position = 0L;
				result = DialogDesigner.decryptBuffer;
			}
			if ((flags & 8) != 0)
			{
				if (DialogDesigner.inflateBuffer == null)
				{
					if (inflateCapacity == int.MinValue)
					{
						DialogDesigner.inflateBuffer.Capacity = (int)source.Length * 2;
					}
					else
					{
						DialogDesigner.inflateBuffer.Capacity = inflateCapacity;
					}
				}
				// The buffer is reused across calls, so writing restarts at position 0.
				DialogDesigner.inflateBuffer.Position = 0L;
				DeflateStream deflateStream = new DeflateStream(source, CompressionMode.Decompress);
				int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int read;
				do
				{
					read = deflateStream.Read(buffer, 0, bufferSize);
					if (read > 0)
					{
						DialogDesigner.inflateBuffer.Write(buffer, 0, read);
					}
				}
				while (read >= bufferSize);
				result = DialogDesigner.inflateBuffer;
			}
			// When neither flag is set, the bytes after the header are returned unchanged.
			if (result != null)
			{
				return result.ToArray();
			}
			byte[] data = new byte[stream.Length - stream.Position];
			stream.Read(data, 0, data.Length);
			return data;
		}
	}
}
