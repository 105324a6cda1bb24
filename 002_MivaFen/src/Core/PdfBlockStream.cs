/*
 * Keeps stream bytes in memory as a list of fixed 1024-byte arrays, so growing the stream adds
 * arrays instead of copying one large buffer. The size field holds the logical length and the
 * position field holds the cursor, and the allocated blocks may reach past size. Every read, write
 * and peek turns the cursor into a block index and an offset inside that block by dividing by the
 * block size. Writes add blocks and then move size up to the cursor. Clone hands the same block
 * list to a new instance, so both see each other's bytes while each keeps its own size and cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace MivaFen.Core
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PdfBlockStream : PdfStream
	{
		/// <summary>
		/// Block length in bytes. Every entry of memory has exactly this length, and the index
		/// arithmetic below depends on that.
		/// </summary>
		internal const int blockSize = 1024;
		/// <summary>
		/// Allocated blocks in order, where block i holds bytes i*1024 through i*1024+1023. The
		/// default constructor starts the list with one empty block.
		/// </summary>
		List<byte[]> memory;
		/// <summary>
		/// Logical length of the stream. Bytes in the blocks past this point are never read or
		/// written out.
		/// </summary>
		long size;
		long position;

		public PdfBlockStream()
			: base()
		{
			memory = new List<byte[]>();
			memory.Add(new byte[blockSize]);
			this.position = 0;
			this.size = 0;
		}

        /// <summary>
        /// Represents the stream with data stored as a byte ? blocks.
        /// </summary>
        /// <param name="stream">The source stream.</param>
		public PdfBlockStream(System.IO.Stream stream)
            : this()
        {
            if (stream == null) throw new ArgumentNullException("stream");
        
			LoadFromStream(stream);

			// Loading goes through Write, which leaves the cursor at the end, so the cursor is
			// moved back to the start for reading.
			this.position = 0;
		}

		/// <summary>
		/// Gets Underized memory blocks.
		/// </summary>
		internal List<byte[]> Blocks
		{
			get
			{
				return this.memory;
			}
		}

		public override long Length
		{
			get
			{
				return this.size;
			}
		}

		public override long Position
		{
			get
			{
				return this.position;
			}
			set
			{
				// While the stream is empty the setter does nothing. Otherwise, a value past the
				// end is clamped to size.
				if (this.size > 0)
					this.position = value <= this.size ? value : this.size;
			}
		}

		public override bool CanRead
		{
			get
			{
				return true;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return true;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return true;
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (this.size == 0 || this.position == this.size)
				return 0;

			// Example: position 2000 gives block 1 at offset 976. Reading 100 bytes then copies 48
			// bytes from block 1 and the remaining 52 from the start of block 2.
			int index = (int)(this.position / blockSize);

			int blockPos = (int)(this.position - index * blockSize);

			// Never reads past size, so count may be larger than the number of bytes left.
			int retCount = (int)Math.Min(this.size - this.position, count);

			if (retCount <= blockSize - blockPos)
				Array.Copy(this.memory[index], blockPos, buffer, offset, retCount);
			else
			{
				Array.Copy(this.memory[index], blockPos, buffer, offset, blockSize - blockPos);
				offset += blockSize - blockPos; index++;

				int tmpCount = retCount - (blockSize - blockPos);

				while (tmpCount > 0)
				{
					int copyCount = Math.Min(tmpCount, blockSize);

					Array.Copy(this.memory[index], 0, buffer, offset, copyCount);
					offset += copyCount; index++;

					tmpCount -= copyCount;
				}
			}

			this.position += retCount;
			return retCount;
		}

		public override int ReadByte()
		{
			if (this.position == this.size)
				return -1;

			int index = (int)(this.position / blockSize);

			int blockPos = (int)(this.position - index * blockSize);

			this.position++;

			return this.memory[index][blockPos];
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (count <= 0)
				return;

			// Adds enough whole blocks to hold the write. Example: position 1000, count 100 and
			// one block give 1100 - 1024 = 76 bytes needed, which rounds up to one new block.
			if (this.position + count > this.memory.Count * blockSize)
			{
				long needAdditional = this.position + count - this.memory.Count * blockSize;

				if (needAdditional > count)
					needAdditional = count;

				// Ceiling division: 76 bytes needs one block, and 1025 bytes needs two.
				long newBlocksCount = (needAdditional + blockSize - 1) / blockSize;

				for (int i = 0; i < newBlocksCount; i++)
					this.memory.Add(new byte[blockSize]);
			}

			int index = (int)(this.position / blockSize);

			int blockPos = (int)(this.position - index * blockSize);

			if (count <= blockSize - blockPos)
				Array.Copy(buffer, offset, this.memory[index], blockPos, count);
			else
			{
				Array.Copy(buffer, offset, this.memory[index], blockPos, blockSize - blockPos);
				offset += blockSize - blockPos; index++;

				int tmpCount = count - (blockSize - blockPos);

				while (tmpCount > 0)
				{
					int copyCount = Math.Min(tmpCount, blockSize);

					Array.Copy(buffer, offset, this.memory[index], 0, copyCount);
					offset += copyCount; index++;

					tmpCount -= copyCount;
				}
			}

			// Overwriting inside the current data leaves size unchanged; only writing past the end
			// extends it.
			this.position += count;

			if (this.position > this.size)
				this.size = this.position;
		}

		public override void WriteByte(byte value)
		{
			// The cursor sits exactly at the end of the allocated blocks, so a new block is added
			// with the byte as its first entry.
			if (this.position == this.memory.Count * blockSize)
			{
				byte[] newBlock = new byte[blockSize];
				newBlock[0] = value;
				this.memory.Add(newBlock);
			}
			else
			{
				int index = (int)(this.position / blockSize);

				int blockPos = (int)(this.position - index * blockSize);

				this.memory[index][blockPos] = value;
			}

			this.position++;

			if (this.position > this.size)
				this.size = this.position;
		}

		public override void SetLength(long value)
        {
			// Rounds the new length up to whole blocks, so 2500 bytes needs 3 blocks, then appends
			// blocks or removes trailing ones to match. Bytes past the old size that stay in a
			// kept block are not cleared.
			long blocksCount = (value + blockSize - 1) / blockSize;
			
			if (blocksCount >= this.memory.Count)
			{
				blocksCount -= this.memory.Count;

				for (int i = 0; i < blocksCount; i++)
					this.memory.Add(new byte[blockSize]);
			}
			else
			{
				for (int i = this.memory.Count - 1; i >= blocksCount; i--)
					this.memory.RemoveAt(i);
			}

			// The cursor is pulled back if it now lies past the end.
			this.size = value;

			if (this.position > this.size)
				this.position = this.size;
		}

		/// <summary>
		/// Overloaded. Sets the length of memory stream
		/// </summary>
		/// <param name="value">Stream length.</param>
		/// <param name="truncate">True - truncate, false - not (optimization).</param>
		public void SetLength(long value, bool truncate)
		{
			if (truncate)
			{
				SetLength(value);
			}
			else
			{
				// Changes only the logical size and keeps the allocated blocks, so data beyond the
				// new size can come back if the size grows again. Blocks are added when the new
				// size is past the allocated ones.
				while ((long)this.memory.Count * blockSize < value)
					this.memory.Add(new byte[blockSize]);

				this.size = value;

				if (this.position > this.size)
					this.position = this.size;
			}
		}

		public override void Flush() 
		{
		}

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			switch (origin)
			{
				case System.IO.SeekOrigin.Begin:
					this.position = offset;
					break;
				case System.IO.SeekOrigin.Current:
					this.position += offset;
					break;
				case System.IO.SeekOrigin.End:
					this.position = this.size + offset;
					break;
			}

			if (this.position < 0)
				this.position = 0;

			if (this.position > this.size)
				this.position = this.size;

			return this.position;
		}

		/// <summary>
		/// Returns the next byte without advancing the position. Returns -1 if position is at the end.
		/// </summary>
		/// <returns></returns>
		public override int Peek() 
		{
			if (this.position == this.size)
				return -1;

			int index = (int)(this.position / blockSize);

			int blockPos = (int)(this.position - index * blockSize);

			return this.memory[index][blockPos];
		}

		/// <summary>
		/// Writes size bytes starting from the first block, regardless of the cursor, and leaves
		/// the cursor unchanged.
		/// </summary>
		public override void WriteTo(System.IO.Stream stream) 
		{
			int index = 0;

			long tmpSize = this.size;

			while (tmpSize > 0)
			{
				int writeCount = (int)Math.Min(tmpSize, blockSize);

				stream.Write(this.memory[index], 0, writeCount);
				index++;

				tmpSize -= writeCount;
			}
		}

		public override PdfStream Clone()
		{
			PdfBlockStream clone = new PdfBlockStream();

			// The list itself is shared, not copied. Writes through either stream change the
			// other's bytes, and blocks that one of them adds or removes also change the other's
			// list.
			clone.memory = this.memory;

			clone.size = this.size;

			clone.position = 0;

			return clone;
		}

		/// <summary>
		/// Extracts stream by portions
		/// </summary>
		/// <param name="stream">Source System.IO.Stream</param>
		internal void LoadFromStream(System.IO.Stream stream)
		{
			// Copies the source in 64 KB chunks until Read returns 0. Each Write puts the chunk at
			// the cursor and moves the cursor past it.
			byte[] buffer = new byte[65536];

			int bytesRead = stream.Read(buffer, 0, buffer.Length);

			while (bytesRead > 0)
			{
				Write(buffer, 0, bytesRead);
				bytesRead = stream.Read(buffer, 0, buffer.Length);
			}
		}

		public override byte[] ToArray()
		{
			byte[] result = new byte[this.size];

			int resultOffset = 0;
			int index = 0;

			long tmpSize = this.size;

			while (tmpSize > 0)
			{
				int copyCount = (int)Math.Min(tmpSize, blockSize);

				Array.Copy(this.memory[index], 0, result, resultOffset, copyCount);
				resultOffset += copyCount; index++;

				tmpSize -= copyCount;
			}

			return result;
		}

		internal void CopyToArray(byte[] byteArray)
		{
			int destOffset = 0;
			int index = 0;

			// Copies at most the array's length, so a shorter array gets only the leading bytes
			// and a longer array keeps its tail unchanged.
			long tmpSize = Math.Min(this.size, byteArray.Length);

			while (tmpSize > 0)
			{
				int copyCount = (int)Math.Min(tmpSize, blockSize);

				Array.Copy(this.memory[index], 0, byteArray, destOffset, copyCount);
				destOffset += copyCount; index++;

				tmpSize -= copyCount;
			}
		}

		/// <summary>
		/// Reads one line, including its terminator (LF, CR or CRLF), into buffer from index 0 and
		/// returns the byte count. At end of stream it returns what was read so far, which is 0 if
		/// nothing was read. buffer must be large enough to hold the line.
		/// </summary>
		internal int ReadLineBytes(byte[] buffer)
		{
			int result = 0;
			int b = ReadByte();

			while (b != -1)
			{
				buffer[result++] = (byte)b;
				if (b == '\r')
				{
					// Peek looks ahead without consuming, so after a lone CR the next byte is left
					// for the following read.
					b = Peek();
					if (b == '\n')
					{
						b = ReadByte();
						buffer[result++] = (byte)b;
					}
					// Makes the LF check below end the line after any CR, whether or not an LF
					// followed it.
					b = '\n';
				}

				if (b == '\n')
					break;

				b = ReadByte();
			}

			return result;
		}
    }
}
