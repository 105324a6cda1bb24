/*
 * Unpacks a byte payload read from a stream. ReduceBuilder takes a shared lock and calls
 * ResolveClient, which skips a short header and reads a flags byte. Depending on the flags, it
 * then DES-decrypts the rest of the stream, inflates it, or both. Decrypted and inflated bytes go
 * into two static MemoryStream buffers shared by every call, so the lock in ReduceBuilder is what
 * keeps concurrent callers apart. When neither flag is set, the unread rest of the stream is
 * returned unchanged.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Globalization;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Security;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class FormInvoker
	{
		/// <summary>
		/// Lock object that serializes use of the shared decryptBuffer and inflateBuffer.
		/// </summary>
		static readonly object syncRoot;
		static readonly int		decryptCapacity;
		static readonly int		inflateCapacity;
        static readonly MemoryStream	decryptBuffer;
		static readonly MemoryStream	inflateBuffer;
        static FormInvoker()
		{
			decryptBuffer = null;
            inflateBuffer=null;
            decryptCapacity = int.MaxValue;
            inflateCapacity = int.MinValue;
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);

			syncRoot = new object();
		}

		/// <summary>
		/// Parses the 16 hex digits after "PublicKeyToken=" in the assembly's full name into 8
		/// bytes; returns null when the token is missing, reads as null, or fails to parse.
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
				// 15 is the length of "PublicKeyToken=", so index now points at the token's first
				// hex digit.
				index += 15;

				if (fullName[index] == 'n' || fullName[index] == 'N')
				{
					// null
					return null;
				}
                string token = fullName.Substring(index, 16);
                long value = long.Parse(token, System.Globalization.NumberStyles.HexNumber);

                byte[] bytes = BitConverter.GetBytes(value);
				// BitConverter uses machine byte order; on little-endian hosts, reversing puts the
				// bytes in written order, so "0123456789abcdef" yields 0x01, 0x23, and so on.
				Array.Reverse(bytes);
				return bytes;
			}
			catch {}
            
			return null;
		}

		internal static byte[] ReduceBuilder(Stream input)
		{
			byte[] result;
			// The lock is held for the whole call because both working buffers are static and
			// reused.
			lock (syncRoot)
			{
				result = ResolveClient(97L, input);
			}
			return result;
		}

        internal static byte[] InsertXmlFile(long key, Stream input)
        {
            try
            {
                return ReduceBuilder(input);
            }
            catch (HostProtectionException)
            {
                // When a HostProtectionException is raised, the call is retried without taking the
                // lock.
                return ResolveClient(97L, input);
            }
        }

		internal static byte[] ResolveClient(long key, Stream input)
		{
			Stream		current		=input;
			MemoryStream	result	=null;			

			// Three passes discard header bytes 0 to 2 before the flags byte.
			for (int i = 1; i < 4; i++)
			{
				int skipped = input.ReadByte();
			}
			
			ushort flags =(ushort)input.ReadByte();
			// Flags are stored inverted: value 2 selects DES decryption and value 8 selects
			// inflation.
			flags = (ushort)~flags;
			if ((flags & 2) != 0)
			{
				DESCryptoServiceProvider	des	=new DESCryptoServiceProvider();
                byte[]				iv	=new byte[8];
                // The layout after the flags byte is an 8-byte IV, then an 8-byte key, then
                // ciphertext to the end of the stream.
                input.Read(iv, 0, 8);
				des.IV =iv;

                byte[] desKey = new byte[8];
                input.Read(desKey, 0, 8);
                bool allZero = true;
                foreach (byte b in desKey)
                {
                    if (b != 0)
                    {
                        allZero = false;
                        break;
                    }
                }
                // When the eight key bytes read are all zero, the key comes from the executing
                // assembly's public key token.
                if (allZero)
                {
                    desKey = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }
                des.Key = desKey;

			    if (decryptBuffer == null)
                {
                    if (decryptCapacity == int.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)input.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = decryptCapacity;
                    }
                }

                // Each call starts writing at the beginning of the shared buffer.
                decryptBuffer.Position = 0;

                ICryptoTransform decryptor = des.CreateDecryptor();
				int inputBlockSize = decryptor.InputBlockSize;
                int outputBlockSize = decryptor.OutputBlockSize;

				byte[] outputBlock = new byte[decryptor.OutputBlockSize];
				byte[] inputBlock = new byte[decryptor.InputBlockSize];
                
				int position = (int)input.Position;
				int lastRead;
				// Full blocks are transformed only while more than one block remains, so the last
				// block always goes through TransformFinalBlock. For example, 24 ciphertext bytes
				// with 8-byte blocks give two loop passes and then 8 bytes to the final call.
				while(position + inputBlockSize < input.Length)
				{
					int read = input.Read(inputBlock,0,inputBlockSize);

					int written = decryptor.TransformBlock(inputBlock,0,inputBlockSize, outputBlock, 0);
                    decryptBuffer.Write(outputBlock, 0, written);

					position += inputBlockSize;
				}

				lastRead = (int)input.Read(inputBlock, 0, (int)(input.Length - position));
                
				byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(input.Length - position));
                
				decryptBuffer.Write(finalBlock, 0, finalBlock.Length);

				// Later stages read the decrypted bytes from the start of the buffer.
				current			=decryptBuffer;
				current.Position	=0;
                result	=decryptBuffer;
			}

            if ((flags & 0x8) != 0)
            {
                if (inflateBuffer == null)
                {
                    if (inflateCapacity == int.MinValue)
                    {
                        inflateBuffer.Capacity = (int)current.Length * 2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = inflateCapacity;
                    }
                }

                inflateBuffer.Position = 0;

                // The source is the decrypted buffer when decryption ran, otherwise the original
                // stream positioned after the flags byte.
                DeflateStream inflater = new DeflateStream(current, CompressionMode.Decompress);
                // Reads continue in 1000-byte chunks only while a read fills a whole chunk.
                int chunkSize = 1000;
                byte[] chunk = new byte[chunkSize];
    
                int count;
                do
                {
                    count = inflater.Read(chunk, 0, chunkSize);
                    if (count > 0)
                    {
                        inflateBuffer.Write(chunk, 0, count);
                    }
                } while (count >= chunkSize);
                result = inflateBuffer;
            }

            if (result != null)
            {
                // ToArray gives the caller its own array of the buffer's contents.
                return result.ToArray();
            }
            else
            {
                // No flag applied, so the bytes after the header and flags are returned as read.
                byte[] remaining = new byte[input.Length - input.Position];
                int read = input.Read(remaining, 0, remaining.Length);
                return remaining;
            }
		}
	}
}
