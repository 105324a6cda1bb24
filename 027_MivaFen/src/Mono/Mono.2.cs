/*
 * Holds a writer's shared state and provides byte-level readers, a block-cipher chaining wrapper
 * and a padding helper. SolutionManager and ServerInvoker share the DeviceResolver base and
 * override its integer readers to decode big-endian and little-endian bytes respectively.
 * MemorySerializer chains blocks in CBC fashion around a DeviceStack engine, keeping the running
 * chaining block between calls. MemoryService drives a MethodService through update and final
 * steps, and ResourceFactory writes and counts fill bytes whose value equals their count.
 */
using System;
using System.IO;
using System.Security.Cryptography;
namespace MivaFen.Mono
{
	/// <summary>
	/// Mutable state bag; Offsets stays null until assigned or until IncreaseOffsets first runs.
	/// </summary>
	class AssistantScope
	{
		internal AssistantScope(int columnSize, System.IO.Stream outputStream, MivaFen.Core.Security.PdfSecurityHandler securityHandler, bool syncObjectCount)
		{
			this.columnSize = columnSize;
			this.outputStream = outputStream;
			this.syncObjectCount = syncObjectCount;
			this.securityHandler = securityHandler;
		}

		internal MivaFen.Standards.PdfStandardFormatter FormFormatter{set{formFormatter = value;}get{return formFormatter;}}
		internal int ColumnSize{get{return columnSize;}}
		internal System.IO.Stream OutputStream{get{return outputStream;}}
		internal MivaFen.Core.Security.PdfSecurityHandler Security{set{securityHandler = value;}get{return securityHandler;}}
		internal long[] Offsets{set{offsets = value;}get{return offsets;}}
		internal long OldObjectCount{set{oldObjectCount = value;}get{return oldObjectCount;}}
		internal bool SyncObjectCount{get{return syncObjectCount;}}

		internal void IncreaseOffsets(long objNumber)
		{
			// Array.Resize creates the array when it is null and otherwise grows or shrinks it so
			// index objNumber is valid, e.g. objNumber 5 gives length 6.
			Array.Resize(ref offsets, (int)(objNumber + 1));
		}

		private MivaFen.Standards.PdfStandardFormatter formFormatter;
		private int columnSize;
		private System.IO.Stream outputStream;
		private MivaFen.Core.Security.PdfSecurityHandler securityHandler;
		private long[] offsets;
		private long oldObjectCount;
		private bool syncObjectCount;
	}

	/// <summary>
	/// Big-endian reader: bytes 0x01 0x02 decode as 2 + 1 * 256 = 258.
	/// </summary>
	class SolutionManager : DeviceResolver
	{
		internal SolutionManager(Stream inStream)
			: base(inStream)
		{
			// Eight bytes are allocated although at most four are used per read.
			twoBytesBuffer = new byte[8];
		}

		/// <summary>Reads <see cref="System.Int16"/> from the underlying data source.</summary>
		internal override Int16 ClearPlugin()
		{
			inputStream.Read(twoBytesBuffer, 0, 2);

			return (Int16)(twoBytesBuffer[1] + twoBytesBuffer[0] * 256);
		}

		/// <summary>Reads <see cref="System.UInt16"/> from the underlying data source.</summary>
		internal override UInt16 OpenPackage()
		{
			int bytesRead = inputStream.Read(twoBytesBuffer, 0, 2);
			return (UInt16)(twoBytesBuffer[1] + twoBytesBuffer[0] * 256);
		}

		/// <summary>Reads <see cref="System.Int32"/> from the underlying data source.</summary>
		internal override int FormatActivity()
		{
			inputStream.Read(twoBytesBuffer, 0, 4);

			// The top byte is multiplied in int arithmetic, so in the default unchecked context a
			// first byte of 0x80 or more yields a negative value.
			return twoBytesBuffer[3] + twoBytesBuffer[2] * 256 + twoBytesBuffer[1] * 256 * 256 + twoBytesBuffer[0] * 256 * 256 * 256;
		}

		/// <summary>Reads <see cref="System.UInt32"/> from the underlying data source.</summary>
		internal override uint SearchTemplate()
		{
			int bytesRead = inputStream.Read(twoBytesBuffer, 0, 4);
			// The cast to UInt32 keeps the same 32 bits, so the sign wrap above becomes a large
			// unsigned value.
			return (UInt32)(twoBytesBuffer[3] + twoBytesBuffer[2] * 256 + twoBytesBuffer[1] * 256 * 256 + twoBytesBuffer[0] * 256 * 256 * 256);
		}

		private byte[] twoBytesBuffer;
	}

	/// <summary>
	/// Base reader; its integer readers return fixed values (-1 or 0) without touching the stream
	/// until a subclass overrides them.
	/// </summary>
	class DeviceResolver
	{
		protected System.IO.Stream inputStream;

		internal DeviceResolver(System.IO.Stream inStream)
		{
			inputStream = inStream;
		}

		internal System.IO.Stream InputStream{get{return inputStream;}}

		/// <summary>Reads a single byte from the underlying data source.</summary>
		internal virtual Int32 ClearBitmap()
		{
			// Stream.ReadByte returns -1 at end of stream, so the result is 0 to 255 or -1.
			return inputStream.ReadByte();
		}

		/// <summary>
		/// Issues a single Read; asking for 10 bytes with 4 left returns a 4-byte array, and
		/// nothing read returns null.
		/// </summary>
		internal byte[] EnablePath(int dataSize)
		{
			byte[] data = new byte[dataSize];
			int bytesRead = inputStream.Read(data, 0, data.Length);
			if (bytesRead <= 0)
			{
				return null;
			}
			if (bytesRead != dataSize)
			{
				byte[] tempData = new byte[bytesRead];
				Buffer.BlockCopy(data, 0, tempData, 0, bytesRead);
				data = tempData;
			}

			return data;
		}

		/// <summary>Reads <see cref="System.Int16"/> from the underlying data source.</summary>
		virtual internal Int16 ClearPlugin(){return -1;}
		/// <summary>Reads <see cref="System.UInt16"/> from the underlying data source.</summary>
		virtual internal UInt16 OpenPackage(){return 0;}
		/// <summary>Reads <see cref="System.Int32"/> from the underlying data source.</summary>
		virtual internal int FormatActivity(){return -1;}
		/// <summary>Reads <see cref="System.UInt32"/> from the underlying data source.</summary>
		virtual internal uint SearchTemplate(){return 0;}
	}

	/// <summary>
	/// Little-endian reader: bytes 0x01 0x02 decode as 1 + 2 * 256 = 513.
	/// </summary>
	class ServerInvoker : DeviceResolver
	{
		internal ServerInvoker(System.IO.Stream inStream)
			: base(inStream)
		{
			twoBytesBuffer = new byte[8];
		}

		/// <summary>Reads <see cref="System.Int16"/> from the underlying data source.</summary>
		internal override Int16 ClearPlugin()
		{
			inputStream.Read(twoBytesBuffer, 0, 2);

			return (Int16)(twoBytesBuffer[0] + twoBytesBuffer[1] * 256);
		}

		/// <summary>Reads <see cref="System.UInt16"/> from the underlying data source.</summary>
		internal override UInt16 OpenPackage()
		{
			inputStream.Read(twoBytesBuffer, 0, 2);

			return (UInt16)(twoBytesBuffer[0] + twoBytesBuffer[1] * 256);
		}

		/// <summary>Reads <see cref="System.Int32"/> from the underlying data source.</summary>
		internal override int FormatActivity()
		{
			int bytesRead = inputStream.Read(twoBytesBuffer, 0, 4);

			return twoBytesBuffer[0] + twoBytesBuffer[1] * 256 + twoBytesBuffer[2] * 256 * 256 + twoBytesBuffer[3] * 256 * 256 * 256;
		}

		/// <summary>Reads <see cref="System.UInt32"/> from the underlying data source.</summary>
		internal override uint SearchTemplate()
		{
			int bytesRead = inputStream.Read(twoBytesBuffer, 0, 4);

			return (UInt32)(twoBytesBuffer[0] + twoBytesBuffer[1] * 256 + twoBytesBuffer[2] * 256 * 256 + twoBytesBuffer[3] * 256 * 256 * 256);
		}

		private byte[] twoBytesBuffer;
	}

	/// <summary>
	/// Wraps a MethodService and exposes update (RecordApplication), final (ClearPlugin) and
	/// one-shot (OpenPackage) operations.
	/// </summary>
	class MemoryService
	{
		public MemoryService(bool encrypt, byte[] key, byte[] iv)
		{
			rijndael = new MethodService();
			// Note the argument order: the IV is passed before the key.
			rijndael.SearchTemplate(encrypt, iv, key);

			if (encrypt)
			{
				// When encrypting, the IV is fed through the cipher once as data; the returned
				// bytes are not kept here.
				RecordApplication(iv, 0, iv.Length);
			}
		}

		internal byte[] RecordApplication(byte[] data)
		{
			return RecordApplication(data, 0, data.Length);
		}

		internal byte[] RecordApplication(byte[] data, int index, int count)
		{
			// FindContext reports how many output bytes this update may produce; when that is not
			// positive the buffer stays null and null is returned.
			int outSize = rijndael.FindContext(count);
			byte[] outBytes = null;
			if (outSize > 0)
			{
				outBytes = new byte[outSize];
			}
			else
			{
				outSize = 0;
			}
			int outLen = rijndael.UpdateTreeNode(data, index, count, outBytes, 0);

			return outBytes;
		}

		internal byte[] ClearPlugin()
		{
			// ClearBitmap(0) gives the maximum final output size; the array is trimmed when
			// LoadPath writes fewer bytes.
			byte[] outBytes = new byte[rijndael.ClearBitmap(0)];
			int outLen = 0;
			outLen = rijndael.LoadPath(outBytes, 0);
			if (outLen != outBytes.Length)
			{
				byte[] retVal = new byte[outLen];
				Array.Copy(outBytes, 0, retVal, 0, outLen);
				return retVal;
			}
			else
			{
				return outBytes;
			}
		}

		internal byte[] OpenPackage(byte[] input)
		{
			// One-shot processing: the update output followed by the final output, concatenated in
			// one array.
			using (System.IO.MemoryStream resultStream = new System.IO.MemoryStream())
			{
				byte[] outBytes = RecordApplication(input, 0, input.Length);

				if (outBytes != null)
				{
					if(outBytes.Length>0)
						resultStream.Write(outBytes, 0, outBytes.Length);
				}

				// Any exception from the final step is caught, leaving only the update output in
				// the result.
				try
				{
					byte[] cryptBytes = ClearPlugin();
					resultStream.Write(cryptBytes, 0, cryptBytes.Length);
				}
				catch
				{

				}
				return resultStream.ToArray();
			}
		}

		private MethodService rijndael;
	}

	/// <summary>
	/// CBC chaining over a DeviceStack engine; scrap holds the previous ciphertext block, starting
	/// as the IV.
	/// </summary>
	class MemorySerializer
	{
		public MemorySerializer()
		{
			engine = new DeviceStack();
			// The engine's block size sizes every working buffer.
			blockSize = engine.FormatAssembly();
			iv = new byte[blockSize];
			finalBlock = new byte[blockSize];
			scrap = new byte[blockSize];
		}

		public DeviceStack ClearBitmap(){return engine;}

		/// <summary>
		/// Must run before LoadPath; Array.Copy throws if the given IV is longer than one block.
		/// </summary>
		public void FindContext(bool encrypt, byte[] iv, byte[] key)
		{
			this.encrypt = encrypt;
			Array.Copy(iv, 0, this.iv, 0, iv.Length);
			ListOutline();
			engine.LoadConnection(this.encrypt, key);
		}

		public bool EnablePath{get{return false;}}
		public int UpdateTreeNode(){return engine.FormatAssembly();}

		public int LoadPath(byte[] inBuf, int inOff, byte[] outBuf, int outOff)
		{
			if (!encrypt)
			{
				return Decrypt(inBuf, inOff, outBuf, outOff);
			}
			else
			{
				return Encrypt(inBuf, inOff, outBuf, outOff);
			}
		}

		/// <summary>
		/// Restores the chaining block to the IV and resets the engine, so the next block starts a
		/// new chain.
		/// </summary>
		public void ListOutline()
		{
			Array.Copy(iv, 0, scrap, 0, iv.Length);
			engine.ReplaceTextFile();
		}

		private int Encrypt(byte[] inBuf, int inOff, byte[] outBuf, int outOff)
		{
			if (inOff + blockSize > inBuf.Length)
			{
				throw new ArgumentException(EmulatorEventArgs.EditComponent(487104));
			}

			for (int i = 0; i < blockSize; i++)
			{
				// Encryption computes C = E(P xor previous C) by folding the plaintext into the
				// chaining block first.
				scrap[i] ^= inBuf[inOff + i];
			}

			int noEncBytesDone = engine.ClearAssistant(scrap, 0, outBuf, outOff);

			// The new ciphertext becomes the chaining block for the next call.
			Array.Copy(outBuf, outOff, scrap, 0, scrap.Length);

			return noEncBytesDone;
		}

		private int Decrypt(byte[] inBuf, int inOff, byte[] outBuf, int outOff)
		{
			if (inOff + blockSize > inBuf.Length)
			{
				throw new ArgumentException(EmulatorEventArgs.EditComponent(487104));
			}

			// The ciphertext is saved before decrypting, so the chain stays correct even when
			// inBuf and outBuf are the same array.
			Array.Copy(inBuf, inOff, finalBlock, 0, blockSize);

			int noDecrBytesDone = engine.ClearAssistant(inBuf, inOff, outBuf, outOff);

			for (int i = 0; i < blockSize; i++)
			{
				// Plaintext is D(C) xor previous ciphertext.
				outBuf[outOff + i] ^= scrap[i];
			}

			// Swapping the two arrays makes the saved ciphertext the next chaining block without
			// allocating.
			byte[] tempBlock = scrap;
			scrap = finalBlock;
			finalBlock = tempBlock;

			return noDecrBytesDone;
		}

		private byte[] iv;
		private byte[] scrap;
		private byte[] finalBlock;
		private int blockSize;
		private DeviceStack engine;
		private bool encrypt;
	}

	/// <summary>
	/// Pads and unpads with fill bytes whose value equals the fill length.
	/// </summary>
	class ResourceFactory
	{
		public ResourceFactory()
		{
		}

		internal int SortPane(byte[] inData, int inOff)
		{
			// A 16-byte array with inOff 13 gives code 3 and sets bytes 13 to 15 to 3; inOff equal
			// to the length writes nothing and returns 0.
			byte code = (byte)(inData.Length - inOff);

			while (inOff < inData.Length)
			{
				inData[inOff] = code;
				inOff++;
			}

			return code;
		}

		internal int EditComponent(byte[] inData)
		{
			// The last byte gives the claimed count, e.g. 3 for a block ending 03 03 03, which
			// passes the check below and returns 3.
			int count = inData[inData.Length - 1] & 0xff;

			if (count < inData.Length)
			{
				for (int i = 1; i <= count; i++)
				{
					// On a mismatch count is reassigned, and later comparisons and the loop bound
					// use the new value.
					if (inData[inData.Length - i] != count)
					{
						count = inData.Length - i;
					}
				}
			}
			else
			{
				// A claimed count not below the length is treated as the whole array.
				count = inData.Length;
			}

			return count;
		}
	}
}
