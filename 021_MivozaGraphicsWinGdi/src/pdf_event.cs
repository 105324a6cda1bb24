/*
 * Loads a byte table from an embedded assembly resource and reads length-prefixed strings out of
 * it. ContextSettings names the resource with a Base64 string, opens it and hands the stream to
 * NetworkCollection.FindComponent. FindComponent decodes the stream under a lock and retries
 * without the lock if a HostProtectionException is thrown. ReduceGroup reads a flag byte that can
 * ask for DES decryption, Deflate inflation or both, in that order. ConnectActivity then reads
 * UTF-16 strings at byte offsets into the table, which the static constructor has already filled.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Mivoza.Graphics.Win.Gdi
{
	#region Decompressor - ContextSettings

	internal class ContextSettings
    {

		#region Constants
		/// <summary>
		/// Decoded table that ConnectActivity reads from; it is set once, in the static
		/// constructor.
		/// </summary>
		internal static readonly byte[] lastFont;
        #endregion


		#region Static constructor - ContextSettings

		static ContextSettings()
        {
            if (ContextSettings.lastFont == null)
            {
				string encodedText = "WGZpbml1bS5HcmFwaGljcy5XaW4uR2RpJA==";
				byte[] bytes = Convert.FromBase64String(encodedText);
				encodedText = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				// The resource name comes from the Base64 text above.
				Stream str = Assembly.GetExecutingAssembly().GetManifestResourceStream(encodedText);
				ContextSettings.lastFont = NetworkCollection.FindComponent(97, str);
			}
		}
		#endregion


		#region ConnectActivity(...) - Reads a string from the table

		/// <summary>
		/// Reads a variable-length prefix at offset, then that many bytes as UTF-16LE text. The
		/// string is interned, so equal entries share one instance.
		/// </summary>
		internal static string ConnectActivity(int offset)
        {
			int wrapperCount = 0;
			// A clear high bit means a one-byte length of 0 to 127.
			if ((ContextSettings.lastFont[offset] & 0x80) == 0)
			{
				wrapperCount = ContextSettings.lastFont[offset + 0];
				offset++;
			}
			else if ((ContextSettings.lastFont[offset] & 0x40) == 0)
			{
				// A 10 prefix gives a 14-bit length over two bytes. For example, 0x81 0x02 gives
				// (0x01<<8)|0x02 = 258 bytes, which is 129 characters.
				wrapperCount = ((ContextSettings.lastFont[offset + 0] & ~0x80) << 8);
				wrapperCount |= ContextSettings.lastFont[offset + 1];
				offset += 2;
			}
			else
			{
				// An 11 prefix gives a 30-bit length over four bytes.
				wrapperCount = ((ContextSettings.lastFont[offset + 0] & ~0xC0) << 24);
				wrapperCount |= ContextSettings.lastFont[offset + 1] << 16;
				wrapperCount |= ContextSettings.lastFont[offset + 2] << 8;
				wrapperCount |= ContextSettings.lastFont[offset + 3];
				offset += 4;
			}
			// A zero length returns the empty string without reading any text bytes.
			if (wrapperCount < 1)
			{
				return string.Empty;
			}
			string text = Encoding.Unicode.GetString(ContextSettings.lastFont, offset, wrapperCount);
			return string.Intern(text);
		}
		#endregion
	}

	#endregion


	#region Decompressor - NetworkCollection

	internal class NetworkCollection
    {

		#region Constants
		private static readonly object syncRoot;
		private static readonly int decryptCapacity;
		private static readonly int inflateCapacity;
		/// <summary>
		/// Shared output buffers that every decode reuses, so decoding has to be serialized through
		/// syncRoot.
		/// </summary>
		private static readonly MemoryStream decryptBuffer;
		private static readonly MemoryStream inflateBuffer;
		private static readonly byte reservedFlag;
		#endregion


		#region Static constructor - NetworkCollection

		static NetworkCollection()
        {
            decryptBuffer = null;
            inflateBuffer = null;
			// Sentinel values: these make ReduceGroup size buffers from the input length instead
			// of from a fixed capacity.
			decryptCapacity = int.MaxValue;
			inflateCapacity = int.MinValue;
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
			syncRoot = new object();
		}
		#endregion


		#region GetSimpleName(...)

		/// <summary>
		/// Returns the text before the first comma of the assembly's full name, or the whole name
		/// when there is no comma.
		/// </summary>
		private static string GetSimpleName(Assembly assembly)
        {
			string fullName = assembly.FullName;
			int num = fullName.IndexOf(',');
			if (num >= 0)
			{
				fullName = fullName.Substring(0, num);
			}
			return fullName;
		}
		#endregion


		#region GetPublicKeyToken(...)

		/// <summary>
		/// Parses the 16 hex digits after PublicKeyToken= into eight bytes. It returns null when
		/// there is no token, when the token is "null", or when parsing throws.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
        {
			try
			{
				string fullName = assembly.FullName;
				int num = fullName.IndexOf("PublicKeyToken=");
				if (num < 0)
				{
					num = fullName.IndexOf("publickeytoken=");
				}
				if (num < 0)
				{
					return null;
				}
				num += 15;
				if (fullName[num] == 'n' || fullName[num] == 'N')
				{
					return null;
				}
				string s = fullName.Substring(num, 16);
				long value = long.Parse(s, NumberStyles.HexNumber);
				byte[] array = BitConverter.GetBytes(value);
				// BitConverter uses machine byte order, so the bytes are reversed to put them in
				// text order on little-endian machines.
				Array.Reverse(array);
				return array;
			}
			catch
			{
			}
			return null;
		}
		#endregion


		#region SelectDisk(...) - Locked decoding

		internal static byte[] SelectDisk(Stream input)
        {
			byte[] result;
			object obj;
			// The lock keeps concurrent callers from interleaving writes into the shared static
			// buffers.
			Monitor.Enter(obj = NetworkCollection.syncRoot);
			try
			{
				result = NetworkCollection.ReduceGroup(97, input);
			}
			finally
			{
				Monitor.Exit(obj);
			}
			return result;
		}
		#endregion


		#region FindComponent(...) - Decoding entry point

		internal static byte[] FindComponent(long key, Stream input)
        {
			try
			{
				return NetworkCollection.SelectDisk(input);
			}
			catch (HostProtectionException)
			{
			}
			// Used when taking the lock raised HostProtectionException; decoding then proceeds
			// without the lock.
			return NetworkCollection.ReduceGroup(97, input);
		}
		#endregion


		#region ReduceGroup(...) - Decrypts and inflates

		internal static byte[] ReduceGroup(long key, Stream input)
        {
			Stream stream = input;
			MemoryStream result = null;
			// Skips three header bytes; the fourth byte holds the flags.
			for (int num = 1; num < 4; num++)
			{
				int num2 = input.ReadByte();
			}
			ushort num3 = (ushort)input.ReadByte();
			// Flags are stored inverted. For example, a stored 0xF5 becomes 0xFF0A, which has bits
			// 2 and 8 set, so the data is decrypted and then inflated.
			num3 = (ushort)~num3;
			if ((num3 & 2) != 0)
			{
				DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
				byte[] array = new byte[8];
				// The header carries an 8-byte IV followed by an 8-byte key.
				int num4 = input.Read(array, 0, 8);
				dESCryptoServiceProvider.IV = array;
				byte[] array2 = new byte[8];
				int num5 = input.Read(array2, 0, 8);
				bool flag = true;
				byte[] array3 = array2;
				foreach (byte b in array3)
				{
					if (b != 0)
					{
						flag = false;
						break;
					}
				}
				// When all eight key bytes are zero, the executing assembly's public key token is
				// used as the DES key.
				if (flag)
				{
					array2 = NetworkCollection.GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				dESCryptoServiceProvider.Key = array2;
				if (decryptBuffer == null)
				{
					if (NetworkCollection.decryptCapacity == int.MaxValue)
					{
						NetworkCollection.decryptBuffer.Capacity = (int)input.Length;
					}
					else
					{
						NetworkCollection.decryptBuffer.Capacity = NetworkCollection.decryptCapacity;
					}
				}
				// Rewinding makes this decode write over the start of the shared buffer.
				NetworkCollection.decryptBuffer.Position = 0L;
				ICryptoTransform cryptoTransform = dESCryptoServiceProvider.CreateDecryptor();
				int inputBlockSize = cryptoTransform.InputBlockSize;
				int outputBlockSize = cryptoTransform.OutputBlockSize;
				byte[] array4 = new byte[cryptoTransform.OutputBlockSize];
				byte[] array5 = new byte[cryptoTransform.InputBlockSize];
				long num6 = input.Position;
				int num7;
				// Whole blocks are transformed only while more than one block remains. The last
				// 1–8 bytes go to TransformFinalBlock, which strips the padding. With 24 bytes
				// left, two blocks pass through the loop and the final 8 bytes are finished
				// separately.
				while (num6 + inputBlockSize < input.Length)
				{
					int num8 = input.Read(array5, 0, inputBlockSize);
					num7 = cryptoTransform.TransformBlock(array5, 0, inputBlockSize, array4, 0);
					NetworkCollection.decryptBuffer.Write(array4, 0, num7);
					num6 += inputBlockSize;
				}
				int num9 = input.Read(array5, 0, (int)(input.Length - num6));
				byte[] array6 = cryptoTransform.TransformFinalBlock(array5, 0, (int)(input.Length - num6));
				NetworkCollection.decryptBuffer.Write(array6, 0, array6.Length);
				// The decrypted buffer becomes the source for the optional inflate step.
				stream = NetworkCollection.decryptBuffer;
				stream.Position = 0L;
				result = NetworkCollection.decryptBuffer;
			}
			if ((num3 & 8) != 0)
			{
				if (NetworkCollection.inflateBuffer == null)
				{
					if (NetworkCollection.inflateCapacity == int.MinValue)
					{
						NetworkCollection.inflateBuffer.Capacity = (int)stream.Length * 2;
					}
					else
					{
						NetworkCollection.inflateBuffer.Capacity = NetworkCollection.inflateCapacity;
					}
				}
				NetworkCollection.inflateBuffer.Position = 0L;
				DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress);
				int num10 = 1000;
				byte[] array7 = new byte[num10];
				int num11;
				// Inflates in 1000-byte chunks and stops after the first read that returns fewer
				// than 1000 bytes.
				do
				{
					num11 = deflateStream.Read(array7, 0, num10);
					if (num11 > 0)
					{
						NetworkCollection.inflateBuffer.Write(array7, 0, num11);
					}
				}
				while (num11 >= num10);
				result = NetworkCollection.inflateBuffer;
			}
			if (result != null)
			{
				return result.ToArray();
			}
			// With neither flag set, the remaining input bytes are returned as they are.
			byte[] array8 = new byte[input.Length - input.Position];
			int num12 = input.Read(array8, 0, array8.Length);
			return array8;
		}
		#endregion
	}

	#endregion
}
