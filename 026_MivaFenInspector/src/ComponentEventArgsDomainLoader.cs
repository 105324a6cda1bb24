using System;
using System.IO;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Reflection;
using System.Security;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Decodes one data block: a four-byte header, then, when encrypted, an 8-byte IV and an 8-byte
	/// DES key, then the payload. The decrypt and inflate buffers are shared statics reused by
	/// every call. When neither flag is set, the bytes after the header are returned as they are.
	/// </summary>
	internal class ComponentEventArgsDomainLoader
	{
		// Constructors
		// ==============================================================
		/// <summary></summary>
		static ComponentEventArgsDomainLoader ()
		{
			// Make objects for caching.
			decryptBuffer = new MemoryStream (0);
			// Both buffers are created once here and refilled on every call, so their contents
			// only last until the next decode.
			inflateBuffer = new MemoryStream (0);
			syncRoot = new object ();
			// Set default cache capacity.
			ComponentEventArgsDomainLoader.decryptCapacity = Int32.MaxValue;
			// MaxValue and MinValue act as markers meaning no capacity was chosen;
			// UnregisterComponent compares against exactly these values.
			ComponentEventArgsDomainLoader.inflateCapacity = Int32.MinValue;
		}
		// ************************************************************************
		// <summary>
		// Gets the simple name of the given assembly.
		// </summary>
		// <param name="assembly">The assembly that was loaded.</param>
		// <returns>
		// The assembly name without version, culture and key token.
		// </returns>
		// ************************************************************************
		private static string GetAssemblyName (System.Reflection.Assembly assembly)
		{
			// Get the assemlies full name.
			string text = assembly.FullName;
			// Check for a comma
			int loop = text.IndexOf (',');
			// If there is one, then shorten the string up to the comma.
			if (loop >= 0)
				text = text.Substring (0, loop);
			// Return the assembly name.
			return text;
		}
		// ************************************************************************
		/// <summary>
		/// Gets the public key token of the given assembly.
		/// </summary>
		/// <param name="assembly">The assembly that was loaded.</param>
		/// <returns>
		/// The public key token of the given assembly as a byte array or null.
		/// </returns>
		// ************************************************************************
		private static byte[] GetPublicKeyToken (Assembly assembly)
		{
			// Try to...
			try {
				// Get the assemlies full name.
				string key = assembly.FullName;
				// Find the public key token.
				int index = key.IndexOf ("PublicKeyToken=");
				// If there was not one, then...
				if (index < 0) {
					// Find the public key token.
					index = key.IndexOf ("publickeytoken=");
					// If there was not one, then...
					if (index < 0) {
						// Exit.
						return null;
					}
				}
				// Offset past the string part.
				index += 15;
				// If the token is 'null', then...
				if ((key [index] == 'n') || (key [index] == 'N')) {
					// Exit.
					return null;
				}
				// Get the hex string.
				string hex = key.Substring (index, 16);
				// Convert the string to an integer.
				long value = long.Parse (hex,
					System.Globalization.NumberStyles.HexNumber);
				// Convert the integer to a byte array.
				byte[] array = BitConverter.GetBytes (value);
				// Reverse the byte order for convertion to a
				// .net byteorder format key.
				Array.Reverse (array);
				// Return the public key token array.
				return array;
			}
			// If there was an exception, then...
			catch {
				// Exit.
				return null;
			}
		}
		// ************************************************************************
		internal static byte[] DisableAction (Stream stream)
		{
			// The lock serialises use of the shared buffers, since two decodes at once would
			// interleave their writes into the same MemoryStream.
			lock (ComponentEventArgsDomainLoader.syncRoot) {
				return UnregisterComponent (97, stream);
			}
		}
		// ************************************************************************
		internal static byte[] RegisterResource (long tick, Stream stream)
		{
			try {
				return DisableAction (stream);
			}
			catch (HostProtectionException) {
				return UnregisterComponent (97, stream);
			}
		}
		// ************************************************************************
		internal static byte[] UnregisterComponent (long tick, Stream stream)
		{
			// Create an output stream field to (optionally) be converted into a
			// final byte array.
			MemoryStream output = null;
			// Create a stream on the resource data to work with.
			Stream source = stream;
			// Skip the header bytes.
			for (int i = 1; i < 4; i++) {
				// The loop runs for i = 1..3, so three bytes are skipped and the fourth header
				// byte holds the flags. The flags are stored inverted: a stored 0xF5 becomes
				// 0xFF0A after the flip, which sets both bit 2 and bit 8.
				stream.ReadByte ();
			}
			// Get the flags.
			ushort flags = (ushort) stream.ReadByte ();
			// Flip.
			flags = (ushort) ~flags;
			// If the data was encrypted...
			if ((flags & EncryptedFlag) != 0) {
				// Create encryption fields.
				DESCryptoServiceProvider provider = new DESCryptoServiceProvider ();
				// Create an initialisation vector and populate it with
				// data directly from the compiled DLL stream...
				byte[] iv = new byte[8];
				// The IV and key are each 8 bytes, matching the DES block and key sizes, and they
				// must be read in this order, straight after the flags.
				stream.Read (iv, 0, 8);
				// Put that into the config.
				provider.IV = iv;
				// Create an key array.
				byte[] key = new byte[8];
				// Read the key.
				stream.Read (key, 0, 8);
				bool isEmpty = true;
				foreach (byte value in key) {
					if (value != 0) {
						isEmpty = false;
						break;
					}
				}
				// If it was empty, then...
				if (isEmpty)
					// Make one up.
					key = GetPublicKeyToken (Assembly.GetExecutingAssembly ());
				// Put the key into the engine.
				provider.Key = key;
				// If the memory cache does not exist, then...
				if (decryptBuffer == null) {
					// Preset the capacity.
					if (ComponentEventArgsDomainLoader.decryptCapacity == Int32.MaxValue) {
						// Use the input length.
						decryptBuffer.Capacity = (int) stream.Length;
					}
					// Else the user has specified a capacity.
					else {
						// Use it.
						decryptBuffer.Capacity = ComponentEventArgsDomainLoader.decryptCapacity;
					}
				}
				// Reset the stream memory.
				decryptBuffer.SetLength (0);
				// The buffer is cleared before filling because ToArray returns the whole length,
				// so leftover bytes from an earlier, longer block would otherwise end up in the
				// result.
				decryptBuffer.Position = 0;
				// Create the transform.
				ICryptoTransform decryptor = provider.CreateDecryptor ();
				// Find how much data to read each time.
				int inputBlockSize = decryptor.InputBlockSize;
				// Create the buffers.
				byte[] outputBlock = new byte[decryptor.OutputBlockSize];
				// For DES both block sizes are 8 bytes.
				byte[] inputBlock = new byte[decryptor.InputBlockSize];
				// Reset the count of bytes from the input stream.
				int position = (int) stream.Position;
				// Fill the input memory all except the end bits that might be smaller
				// than the block size, thus they might not decrypt.
				while (position + inputBlockSize < stream.Length) {
					// Fill the ram.
					stream.Read (inputBlock, 0, inputBlockSize);
					// Decrypt the ram.
					int written = decryptor.TransformBlock (inputBlock, 0, inputBlockSize, outputBlock, 0);
					// Put the ram.
					decryptBuffer.Write (outputBlock, 0, written);
					// The loop always leaves the last 1 to 8 bytes for TransformFinalBlock, which
					// removes the padding. For example, with the payload starting at 20 and a
					// length of 44, blocks are read at 20 and 28, and the final 8 bytes from 36 go
					// to the final transform.
					position += inputBlockSize;
				}
				// Get and decrypt the remaining bits.
				stream.Read (inputBlock, 0, (int) (stream.Length - position));
				// Decrypt the final block.
				byte[] finalBlock = decryptor.TransformFinalBlock (inputBlock, 0, (int) (stream.Length - position));
				// Fill the ram.
				decryptBuffer.Write (finalBlock, 0, finalBlock.Length);
				// Goto the output target.
				source = decryptBuffer;
				// Reset back to the start of the memory for compression,
				// or copying into the final output buffer.
				source.Position = 0;
				// Set the final output target to the ram that is now ready to be copied.
				output = decryptBuffer;
			}
			// If the data was compressed...
			if ((flags & CompressedFlag) != 0) {
				// If the memory cache does not exist yet, in the case that the
				// data was not encrypted, then create it.
				if (inflateBuffer == null) {
					// If the default capacity has been replaced because it is the first use,
					// then allocate the requested capacity.
					if (ComponentEventArgsDomainLoader.inflateCapacity == Int32.MinValue) {
						// Twice the size because the input stream could be all zero's,
						// so to allow 1000: 0 <--- 1000000, where the encoded file is
						// 1000 cancatenated zero byte files.
						inflateBuffer.Capacity = (int) source.Length * 2;
					}
					// Else the number of capacity locks has been replaced by the user,
					// so allocate as requested.
					else {
						// Get the user requested capacity.
						inflateBuffer.Capacity = ComponentEventArgsDomainLoader.inflateCapacity;
					}
				}
				// Reset the stream memory, even if the other part is reset after filling it.
				inflateBuffer.SetLength (0);
				// Cleared for the same reason as the decrypt buffer. When the data was not
				// encrypted, the source is the input stream itself, positioned just after the
				// header.
				inflateBuffer.Position = 0;
				// Create an decompressor on the input data.
				DeflateStream inflater = new DeflateStream (source, CompressionMode.Decompress);
				// The amount of data read/written each time.
				int bufferSize = 1000;
				// Create a memory lock.
				byte[] buffer = new byte[bufferSize];
				// Set a number to loop the copy back on when the input source data runs out.
				int read;
				// Prime the read loop.
				do {
					// Read the data, hopefully as much as the buffer size.
					read = inflater.Read (buffer, 0, bufferSize);
					// If there was some data read, then...
					if (read > 0) {
						// Write it to the output.
						inflateBuffer.Write (buffer, 0, read);
					}
					// While the amount read was equal to the buffer size, the source data might not
					// have run out yet, or if the last amount read filled the target buffer, that
					// the source data has run out at an even block size overlap point.  This works
					// because the input data from the resource stream needed to be block aligned to
					// minimise the byte granularity overshoot when encrypting.  So it can be done
					// again with no harm.
				}
				while (read >= bufferSize);
				// Goto the output memory where the decompressed data has been written to.
				output = inflateBuffer;
			}
			// If there was a byte array loaded then...
			if (output != null) {
				// Return it.
				return output.ToArray ();
			}
			// Else there was no encryption or compression, so do a fast direct copy - no target memory...
			else {
				// Create a data buffer.
				byte[] data = new byte[source.Length - source.Position];
				// Read all the data from the output stream or ram.
				source.Read (data, 0, data.Length);
				// Return the byte array.
				return data;
			}
		}
		// Static Fields
		// ==============================================================
		// Lock to prevent two threads reading or setting capacity at the same time.
		private static readonly object syncRoot;
		// Memory to collect the encrypted data, for decryption.
		private static readonly MemoryStream decryptBuffer = null;
		// Memory to collect the compressed data, for decompression.
		private static readonly MemoryStream inflateBuffer = null;
		// The default capacity of the encrypted data memory.
		private static readonly int decryptCapacity;
		// The default capacity of the compressed data memory.
		private static readonly int inflateCapacity;
		// Header flag marking encrypted data.
		private const byte EncryptedFlag = 2;
		// Header flag marking compressed data.
		private const byte CompressedFlag = 8;
	}
}
