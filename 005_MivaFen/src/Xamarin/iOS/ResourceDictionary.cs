/*
 * Collects written content in 1024-byte blocks chained between an optional header block plus a
 * replaceable clip block and a trailer block, so the emitted bytes wrap the content in 'q'/'Q'
 * operators. Write appends at the write position and grows the chain by inserting blocks before
 * the trailer. Length counts the header, clip, trailer and written bytes. Seek from the beginning
 * places a read cursor that Read then advances across blocks, starting at the header. WriteTo,
 * Encrypt and JoinDirectory walk the chain from its head to a null link, so the trailer is
 * included unless OrderFile has cut it off.
 */
using System;
using System.Linq;
using MivaFen.Core;
using System.IO;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Write-oriented stream that stores its content in a linked list of blocks.
	/// </summary>
	class ResourceDictionary : PdfStream
	{
		/// <summary>
		/// Reused one-byte buffer for ReadByte and WriteByte.
		/// </summary>
		private byte[] singleByteBuffer;

		/// <summary>
		/// The constructor builds these fixed blocks. Header and clip exist only when clipping is
		/// requested, while the trailer always exists, and their counts are part of
		/// filterInitialized.
		/// </summary>
		private Block headerBlock;
		private Block trailerBlock;
		private Block clipBlock;
		private bool hasExecutionSpace;
		/// <summary>
		/// Block and offset where the next Write continues.
		/// </summary>
		private Block writeBlock;
		private int writeOffset;
		/// <summary>
		/// The read cursor stays null until Seek with SeekOrigin.Begin runs, so Read needs that
		/// call first.
		/// </summary>
		private Block readBlock;
		private int readOffset;
		/// <summary>
		/// Size of every content block allocated by the constructor and by Write.
		/// </summary>
		internal const int cancelLength = 1024;
		private Block firstBlock;
		private Block lastBlock;
		/// <summary>
		/// Bytes that content blocks can hold. Write compares it against parentQuery.
		/// </summary>
		private long capacity;
		/// <summary>
		/// Backs Length: the header, clip and written bytes, plus the trailer until OrderFile
		/// removes it.
		/// </summary>
		protected long filterInitialized;
		/// <summary>
		/// Backs Position. Write advances it by content bytes only, while Seek sets it for the read
		/// cursor, which counts from the header.
		/// </summary>
		protected long parentQuery;

		private static readonly Byte[] saveStateBytes = new Byte[] { (byte)'q', (byte)'\n' };
		private static readonly Byte[] restoreSaveStateBytes = new Byte[] { (byte)'Q', (byte)'\n', (byte)'q', (byte)'\n' };
		private static readonly Byte[] restoreStateTrailerBytes = new Byte[] { (byte)' ', (byte)'Q', (byte)'\n' };
		private static readonly Byte[] restoreSaveStateTrailerBytes = new Byte[] { (byte)' ', (byte)'Q', (byte)'\n', (byte)'q', (byte)'\n' };

		/// <param name="clipping"></param>
		/// <param name="addSpaceForExecutionCode"></param>
		/// <param name="addQ"></param>
		internal ResourceDictionary(bool clipping, bool addSpaceForExecutionCode, bool addQ)
		{
			singleByteBuffer = new byte[1];

			firstBlock = new Block();
			firstBlock.Data = new byte[cancelLength];
			firstBlock.Count = 0;

			this.lastBlock = firstBlock;
			this.writeBlock = firstBlock;
			this.parentQuery = 0L;
			filterInitialized = 0L;
			this.writeOffset = 0;

			this.capacity = cancelLength;

			// With clipping the chain is header, clip, first, trailer; otherwise it is first,
			// trailer. addQ picks the header that restores and then saves again.
			if (clipping)
			{
				byte[] data = addQ ? restoreSaveStateBytes : saveStateBytes;

				this.headerBlock = new Block();
				this.headerBlock.Data = data;
				this.headerBlock.Count = data.Length;
				filterInitialized = data.Length;

				this.clipBlock = new Block();
				this.clipBlock.Data = new byte[0];
				this.clipBlock.Count = 0;
				this.clipBlock.Previous = this.headerBlock;
				this.headerBlock.Next = this.clipBlock;
				this.clipBlock.Next = this.firstBlock;
				this.firstBlock.Previous = this.clipBlock;
			}

			hasExecutionSpace = addSpaceForExecutionCode;

			// With addSpaceForExecutionCode the trailer saves state again after restoring it.
			byte[] trailerData = addSpaceForExecutionCode ? restoreSaveStateTrailerBytes : restoreStateTrailerBytes;

			this.trailerBlock = new Block();
			this.trailerBlock.Data = trailerData;
			this.trailerBlock.Count = trailerData.Length;
			filterInitialized += trailerData.Length;
			this.trailerBlock.Previous = this.firstBlock;
			this.firstBlock.Next = this.trailerBlock;
		}

		/// <param name="stream"></param>
		internal ResourceDictionary(ResourceDictionary stream)
		{
			// Shares the source's Block objects, so bytes written through either instance land in
			// common blocks. Cursors and counters are copied and then move on their own.
			this.headerBlock = stream.headerBlock;
			this.trailerBlock = stream.trailerBlock;
			this.clipBlock = stream.clipBlock;
			this.hasExecutionSpace = stream.hasExecutionSpace;
			this.capacity = stream.capacity;
			this.firstBlock = stream.firstBlock;
			this.lastBlock = stream.lastBlock;
			this.writeBlock = stream.writeBlock;
			this.writeOffset = stream.writeOffset;
			this.readBlock = stream.readBlock;
			this.readOffset = stream.readOffset;
			filterInitialized = stream.filterInitialized;
			this.parentQuery = stream.parentQuery;

			singleByteBuffer = new byte[1];
		}
		private class Block
		{
			internal byte[] Data;
			internal int Count;
			internal Block Previous;
			internal Block Next;
		}

		/// <summary>
		/// Reports whether the trailer reopens a saved state after restoring it.
		/// </summary>
		internal bool DisconnectDialog
		{
			get
			{
				return hasExecutionSpace;
			}
		}

		/// <summary>
		/// Replaces the clip content with a copy of count bytes from data at index. It removes the
		/// old count from Length before adding the new one, and does nothing when built without
		/// clipping.
		/// </summary>
		internal void CleanAssistant(byte[] data, int index, int count)
		{
			if (this.clipBlock != null)
			{
				filterInitialized -= clipBlock.Count;

				this.clipBlock.Data = new byte[count];
				this.clipBlock.Count = count;

				Buffer.BlockCopy(data, index, this.clipBlock.Data, 0, count);

				filterInitialized += count;
			}
		}

		/// <summary>
		/// Cuts the chain after the last content block so later walks stop before the trailer. The
		/// trailer leaves Length only while it is still linked, so a second call changes nothing.
		/// </summary>
		internal void OrderFile()
		{
			if (this.lastBlock.Next == this.trailerBlock)
			{
				filterInitialized -= this.trailerBlock.Count;
			}
			this.lastBlock.Next = null;
		}

		public override long Length
		{
			get { return filterInitialized; }
		}

		public override long Position
		{
			get { return this.parentQuery; }
			set { this.Seek(value, SeekOrigin.Begin); }
		}

		public override bool CanRead
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return true; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		public override int Read(byte[] buffer, int offset, int count)
		{
			// Nothing to read when the stream is empty or the cursor already sits at Length.
			if (filterInitialized == 0 || this.parentQuery == filterInitialized)
			{
				return 0;
			}

			int bytesToRead = (int)Math.Min(filterInitialized - this.parentQuery, count);

			if (bytesToRead <= this.readBlock.Count - this.readOffset)
			{
				Array.Copy(this.readBlock.Data, this.readOffset, buffer, offset, bytesToRead);
				this.readOffset += bytesToRead;
			}
			else
			{
				// Drain the current block, then copy from following blocks until restCount is met.
				// readOffset ends as the count taken from the last block touched.
				int cnt = this.readBlock.Count - this.readOffset;
				Array.Copy(this.readBlock.Data, this.readOffset, buffer, offset, cnt);
				offset += cnt;
				this.readBlock = this.readBlock.Next;
				this.readOffset = 0;

				Block block = null;
				int restCount = bytesToRead - cnt;
				int index = 0;

				while (restCount > 0)
				{
					index = Math.Min(restCount, this.readBlock.Count);
					Array.Copy(this.readBlock.Data, 0, buffer, offset, index);
					offset += index;

					this.readOffset = index;

					block = this.readBlock;
					this.readBlock = this.readBlock.Next;
					restCount -= index;
				}

				// The loop leaves readBlock one past the block it last read. Take blocks of counts
				// 3 and 5 with readOffset 1, reading 4: cnt is 2, then 2 come from the second
				// block, and since 2 differs from 5 the cursor returns to it at offset 2. A fully
				// read block instead leaves the cursor at 0 in the next one.
				if (this.readBlock == null)
				{
					if (this.readOffset < block.Count)
					{
						this.readBlock = block;
					}
				}
				else if (index != 0)
				{
					if (index == this.readBlock.Previous.Count)
					{
						this.readOffset = 0;
					}
					else
					{
						this.readBlock = this.readBlock.Previous;
					}
				}
			}

			this.parentQuery += bytesToRead;
			return bytesToRead;
		}

		/// <returns></returns>
		public override int ReadByte()
		{
			// Returns -1 at the end of data, as Stream.ReadByte does.
			if (Read(singleByteBuffer, 0, 1) == 0)
			{
				return -1;
			}
			else
			{
				return singleByteBuffer[0];
			}
		}

		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		public override void Write(byte[] buffer, int offset, int count)
		{
			if (count <= 0)
			{
				return;
			}
			else if (this.parentQuery + count > this.capacity)
			{
				long req = this.parentQuery + count - this.capacity;

				if (req > count)
				{
					req = count;
				}

				long blockCount = (req + (cancelLength - 1)) / cancelLength;

				for (int i = 0; i < blockCount; i++)
				{
					Block block = new Block();
					block.Data = new byte[cancelLength];
					block.Previous = this.lastBlock;
					// The new block goes before whatever followed lastBlock, which is the trailer
					// or null after OrderFile. The trailer's back link follows the new last block.
					block.Next = this.lastBlock.Next;
					this.lastBlock.Next = block;
					this.lastBlock = block;

					this.trailerBlock.Previous = this.lastBlock;

					this.capacity += cancelLength;
				}
			}

			// The whole write fits in the current block.
			if (count <= this.writeBlock.Data.Length - this.writeOffset)
			{
				Array.Copy(buffer, offset, this.writeBlock.Data, this.writeOffset, count);
				this.writeOffset += count;
				this.writeBlock.Count = this.writeOffset;
			}
			else
			{
				// Fill the current block, then spill into the following blocks that the growth
				// step guaranteed.
				int index = this.writeBlock.Data.Length - this.writeOffset;
				Array.Copy(buffer, offset, this.writeBlock.Data, this.writeOffset, index);
				this.writeBlock.Count = this.writeOffset + index;
				offset += index;

				this.writeBlock = this.writeBlock.Next;
				this.writeOffset = 0;

				int restCount = count - index;
				int curCount = 0;

				while (restCount > 0)
				{
					curCount = Math.Min(restCount, this.writeBlock.Data.Length);
					Array.Copy(buffer, offset, this.writeBlock.Data, 0, curCount);
					this.writeBlock.Count = curCount;
					offset += curCount;

					this.writeBlock = this.writeBlock.Next;
					this.writeOffset = curCount;
					restCount -= curCount;
				}

				// The loop leaves writeBlock one past the block it last filled, with writeOffset
				// set to what went into that block. When that is the trailer, stepping back keeps
				// the trailer's fixed bytes from being written over.
				if (this.writeBlock == this.trailerBlock)
				{
					this.writeBlock = this.writeBlock.Previous;
				}
			}

			// Length grows with the write position, because Write only appends.
			this.parentQuery += count;
			filterInitialized += count;
		}

		/// <param name="value"></param>
		public override void WriteByte(byte value)
		{
			singleByteBuffer[0] = value;
			Write(singleByteBuffer, 0, 1);
		}

		/// <param name="value"></param>
		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		public override void Flush()
		{
		}

		/// <param name="offset"></param>
		/// <param name="origin"></param>
		/// <returns></returns>
		public override long Seek(long offset, SeekOrigin origin)
		{
			// Walks from the head, subtracting block counts until offset falls inside a block or
			// the last block is reached. With a 2-byte header, an empty clip and offset 5, the
			// cursor lands at 3 in the first content block. The return value is that in-block
			// offset.
			if (origin == SeekOrigin.Begin)
			{
				this.parentQuery = offset;
				this.readBlock = this.headerBlock ?? this.firstBlock;

				while (this.readBlock.Next != null && offset >= this.readBlock.Count)
				{
					offset -= this.readBlock.Count;
					this.readBlock = this.readBlock.Next;
				}

				this.readOffset = (int)offset;

				return offset;
			}
			else if (origin == SeekOrigin.Current && offset == -1)
			{
				this.readOffset--;
				if (this.readOffset < 0)
				{
					this.readBlock = this.readBlock.Previous;
					this.readOffset = this.readBlock.Count - 1;
				}
				this.parentQuery--;

				return offset;
			}
			else if (origin == SeekOrigin.End && offset == 0)
			{
				return offset;
			}
			throw new NotSupportedException();
		}

		/// <returns></returns>
		public override int Peek()
		{
			throw new NotSupportedException();
		}

		/// <param name="stream"></param>
		public override void WriteTo(Stream stream)
		{
			// Writes each block's counted bytes in chain order.
			Block currentBlock = this.headerBlock ?? this.firstBlock;
			while (currentBlock != null)
			{
				stream.Write(currentBlock.Data, 0, currentBlock.Count);
				currentBlock = currentBlock.Next;
			}
		}

		/// <returns></returns>
		public override PdfStream Clone()
		{
			return new ResourceDictionary(this);
		}

		/// <returns></returns>
		public override byte[] ToArray()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Encrypts stream.
		/// </summary>
		/// <param name="securityHandler"></param>
		/// <param name="objectNumber"></param>
		/// <param name="generationNumber"></param>
		/// <returns></returns>
		public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
		{
			// Calls RebuildSelection with the object and generation numbers, passes each block's
			// counted bytes in chain order to DisableTreeNode into result, then calls
			// ExtractDockingPane on result.
			PdfBlockStream result = new PdfBlockStream();

			securityHandler.RebuildSelection(objectNumber, generationNumber);

			Block currentBlock = this.headerBlock ?? this.firstBlock;
			while (currentBlock != null)
			{
				securityHandler.DisableTreeNode(currentBlock.Data, 0, currentBlock.Count, result);
				currentBlock = currentBlock.Next;
			}

			securityHandler.ExtractDockingPane(result);

			return result;
		}

		/// <returns></returns>
		public PdfStream JoinDirectory()
		{
			// Passes each block's counted bytes in chain order to a ToolboxInvoker over a new
			// PdfBlockStream, calling EnableToolbar after the last block.
			PdfBlockStream result = new PdfBlockStream();

			ToolboxInvoker writer = new ToolboxInvoker(result);

			Block currentBlock = this.headerBlock ?? this.firstBlock;
			while (currentBlock != null)
			{
				writer.AttachServer(currentBlock.Data, 0, currentBlock.Count);
				currentBlock = currentBlock.Next;
			}

			writer.EnableToolbar();

			return result;
		}
	}
}
