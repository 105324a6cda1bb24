namespace Mivoza.Graphics.Wpf.Gdi
{
	using System.IO;
	using System.IO.Compression;
	using System.Reflection;
	using System.Security;
	using System.Security.Cryptography;
	using System.Threading;

	/// <summary>
	/// Decodes a resource stream laid out as 3 skipped bytes, one inverted flag byte, then an
	/// optional DES header and payload, with an optional deflate layer inside.
	/// </summary>
	internal class ResourceDecoder
    {
        static ResourceDecoder()
        {
            ResourceDecoder.decryptedStream = null;
            ResourceDecoder.decompressedStream = null;
			ResourceDecoder.decryptedCapacity = int.MaxValue;
			ResourceDecoder.decompressedCapacity = int.MinValue;
			decryptedStream = new MemoryStream(0);
			decompressedStream = new MemoryStream(0);
			ResourceDecoder.syncRoot = new object();
        }

		private static string GetAssemblyName(Assembly assembly)
		{
			string name = assembly.FullName;
			int pos = name.IndexOf(',');
			if (pos >= 0)
			{
				name = name.Substring(0, pos);
			}
			return name;
		}

		/// <summary>
		/// Parses the 16 hex digits after "PublicKeyToken=" into 8 bytes. Null is returned when the
		/// name has no token, when the token is "null", or when parsing throws.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string name = assembly.FullName;
				int pos = name.IndexOf("PublicKeyToken=");

				if (pos < 0)
				{
					pos = name.IndexOf("publickeytoken=");
				}

				if (pos < 0)
					return null;

				pos += "PublicKeyToken=".Length;
				if (name[pos] == 'n' || name[pos] == 'N')
					return null;

				string value = name.Substring(pos, 16);
				long tokenLong = long.Parse(value, System.Globalization.NumberStyles.HexNumber);
				byte[] buff = System.BitConverter.GetBytes(tokenLong);
				// BitConverter yields the bytes least significant first. Reversing them restores
				// the order in which the hex digits were written.
				System.Array.Reverse(buff);
				return buff;
			}
			catch { }

			return null;
		}

		/// <summary>
		/// The decrypt and inflate buffers are shared statics, so decoding is serialized on
		/// syncRoot.
		/// </summary>
		internal static byte[] DecodeLocked(Stream stream)
		{
			byte[] _result;
			object lockObject;

			System.Threading.Monitor.Enter(lockObject = ResourceDecoder.syncRoot);
			try
			{
				_result = ResourceDecoder.DecodeCore(97L, stream);
			}
			finally
			{
				System.Threading.Monitor.Exit(lockObject);
			}

			return _result;
		}
        
		/// <summary>
		/// The key argument is not used, and 97 is always passed on. If taking the lock raises
		/// HostProtectionException, decoding runs without it.
		/// </summary>
		internal static byte[] Decode(long key, Stream stream)
		{
			try
			{
				return ResourceDecoder.DecodeLocked(stream);
			}
			catch (HostProtectionException)
			{
				return ResourceDecoder.DecodeCore(97L, stream);
			}
		}

		internal static byte[] DecodeCore(long key, Stream stream)
		{
            Stream source = stream;
            MemoryStream result = null;

            // Skips the first three header bytes. Only the fourth byte, inverted, carries the
            // flags.
            for (int i = 1; i < 4; i++)
                stream.ReadByte();

            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            // Bit 2 means a DES layer. The stream then holds an 8-byte IV, an 8-byte key and the
            // ciphertext up to the end of the stream.
            if ((flags & EncryptedFlag) != 0)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                stream.Read(iv, 0, 8);
                des.IV = iv;

                byte[] keyBytes = new byte[8];
                stream.Read(keyBytes, 0, 8);
                bool allZero = true;

                foreach (byte n in keyBytes)
                {
                    if (n != 0)
                    {
                        allZero = false;
                        break;
                    }
                }

                // An all-zero stored key means the key is taken from the executing assembly's
                // public key token.
                if (allZero)
                {
                    keyBytes = ResourceDecoder.GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }

                des.Key = keyBytes;

                if (ResourceDecoder.decryptedStream == null)
                {
                    if (ResourceDecoder.decryptedCapacity == int.MaxValue)
                    {
                        ResourceDecoder.decryptedStream.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        ResourceDecoder.decryptedStream.Capacity = ResourceDecoder.decryptedCapacity;
                    }
                }

                // Position is reset, not the length, so a previous longer decode could leave stale
                // bytes past the new data.
                ResourceDecoder.decryptedStream.Position = 0L;


                using (ICryptoTransform deDecryptor = des.CreateDecryptor())
                {
                    int inputBlockSize = deDecryptor.InputBlockSize;
                    int outputBlockSize = deDecryptor.OutputBlockSize;
                    byte[] outputBuffer = new byte[deDecryptor.OutputBlockSize];
                    byte[] inputBuffer = new byte[deDecryptor.InputBlockSize];

                    int p = (int)stream.Position;
                    // The strict comparison keeps the last block, even a full one, for
                    // TransformFinalBlock, which removes the padding.
                    while (p + inputBlockSize < stream.Length)
                    {
                        stream.Read(inputBuffer, 0, inputBlockSize);
                        int cr = deDecryptor.TransformBlock(inputBuffer, 0, inputBlockSize, outputBuffer, 0);
                        ResourceDecoder.decryptedStream.Write(outputBuffer, 0, cr);
                        p += inputBlockSize;
                    }

                    int count = (int)(stream.Length - p);
                    stream.Read(inputBuffer, 0, count);
                    byte[] final = deDecryptor.TransformFinalBlock(inputBuffer, 0, count);
                    ResourceDecoder.decryptedStream.Write(final, 0, final.Length);

                    source = ResourceDecoder.decryptedStream;
                    source.Position = 0L;
                    result = ResourceDecoder.decryptedStream;
                }
            }

            // Bit 8 means deflate. It reads from the decrypted data when both flags are set,
            // otherwise from the raw stream just after the flag byte.
            if ((flags & CompressedFlag) != 0)
            {
                if (ResourceDecoder.decompressedStream == null)
                {
					if (ResourceDecoder.decompressedCapacity == int.MinValue)
                    {
						ResourceDecoder.decompressedStream.Capacity = (int)source.Length * 2;
                    }
                    else
                    {
						ResourceDecoder.decompressedStream.Capacity = ResourceDecoder.decompressedCapacity;
                    }

                }

				ResourceDecoder.decompressedStream.Position = 0L;

                DeflateStream deflater = new DeflateStream(source, CompressionMode.Decompress);
                int bufferSize = 1000;
                byte[] buffer = new byte[bufferSize];
                int cr;

                do
                {
                    cr = deflater.Read(buffer, 0, bufferSize);

                    if (cr > 0)
                    {
						ResourceDecoder.decompressedStream.Write(buffer, 0, cr);
                    }
                }
                while (cr > 0);

				result = ResourceDecoder.decompressedStream;
            }

			// With neither flag set, the remaining bytes after the header are returned unchanged.
			if (result != null)
			{
				return result.ToArray();
			}
			else
			{
                byte[] all = new byte[stream.Length - stream.Position];
				stream.Read(all, 0, all.Length);
				return all;
			}
		}
		#region Fields

		private const int EncryptedFlag = 2;
		private const int CompressedFlag = 8;

		private static readonly object syncRoot;
        private static readonly int decryptedCapacity;
		private static readonly int decompressedCapacity;
		private static readonly MemoryStream decryptedStream;
        private static readonly MemoryStream decompressedStream;
		private static readonly byte reserved;

		#endregion Fields
	}
}
