/*
 * Buffers written bytes in a doubly linked chain of blocks: an optional fixed header followed by
 * an empty encoded-data slot, then 1024-byte data blocks, then a fixed trailer that is always
 * present. Write moves its own cursor and appends, linking new data blocks in before the trailer
 * as capacity runs out. streamLength counts the bytes of every block, header and trailer included.
 * Read follows a separate cursor, which Seek from Begin or the Position setter must place first.
 * WriteTo, Encrypt and SelectDeployment each walk the chain from its first block and pass on every
 * block's used bytes in order.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.iOS
{
	class BlockPdfStream : PdfStream
	{
		/// <summary>
		/// These are fixed sequences shared by every instance. The header block takes one of the
		/// first two, chosen by restoreBeforeSave, and the trailer block takes one of the last two,
		/// chosen by isEncoded. Blocks point at these arrays directly, so nothing may write into
		/// them.
		/// </summary>
		private static readonly byte[] SaveHeader = new byte[2] { 0x71, 0x0A };
		private static readonly byte[] RestoreSaveHeader = new byte[4] { 0x51, 0x0A, 0x71, 0x0A };
		private static readonly byte[] RestoreTrailer = new byte[3] { 0x20, 0x51, 0x0A };
		private static readonly byte[] RestoreSaveTrailer = new byte[5] { 0x20, 0x51, 0x0A, 0x71, 0x0A };

		private byte[] singleByteBuffer;

		private MemoryBlock headerBlock;
		private MemoryBlock trailerBlock;
		/// <summary>
		/// This slot sits between the header and the data and stays empty until
		/// SetEncodedStreamData fills it; it is null when no header was requested.
		/// </summary>
		private MemoryBlock encodedDataBlock;
		private bool isEncoded;
		private MemoryBlock writeBlock;
		private int writeBlockPosition;
		private MemoryBlock readBlock; // active read block
		private int readBlockPosition; // read block position
		private MemoryBlock firstDataBlock;
		private MemoryBlock lastDataBlock; // last allocated block
		/// <summary>
		/// Counts data-block capacity only, never the header, slot or trailer; Write compares it
		/// with streamPosition to decide how many blocks to add.
		/// </summary>
		private long allocatedLength; // allocated capacity

		internal const int MemoryBlockSize = 1024;

		/// <summary>
		/// streamLength counts header, slot, data and trailer bytes. Example: with the 2-byte
		/// header, the 3-byte trailer and no data written yet it is 5.
		/// </summary>
		protected long streamLength;
		protected long streamPosition;

		/// <summary>
		/// With addHeader the chain is header, empty slot, first data block, trailer; without it
		/// the chain is just first data block, trailer.
		/// </summary>
		internal BlockPdfStream(bool addHeader, bool isEncoded, bool restoreBeforeSave)
		{
			singleByteBuffer = new byte[1]; // single byte buffer to support PdfStream ReadByte and WriteByte

			firstDataBlock = new MemoryBlock(); // empty block to make writing simpler
			firstDataBlock.Data = new byte[MemoryBlockSize];
			firstDataBlock.Length = 0;
			lastDataBlock = firstDataBlock;

			writeBlock = firstDataBlock;

			streamPosition = 0;
			streamLength = 0;

			writeBlockPosition = 0;
			allocatedLength = MemoryBlockSize;

			if(addHeader)
			{
				byte[] dataBeforeStream = restoreBeforeSave ? RestoreSaveHeader : SaveHeader;

				headerBlock = new MemoryBlock();
				headerBlock.Data = dataBeforeStream;
				headerBlock.Length = dataBeforeStream.Length;
				streamLength = dataBeforeStream.Length;

				// empty block is added before and after stream data to ensure that if stream has whole data in single block
				// that at least one block proceeds and is followed by stream data.

				encodedDataBlock = new MemoryBlock();
				encodedDataBlock.Data = new byte[0];
				encodedDataBlock.Length = 0;

				encodedDataBlock.PreviousBlock = headerBlock;
				headerBlock.NextBlock = encodedDataBlock;

				encodedDataBlock.NextBlock = firstDataBlock;
				firstDataBlock.PreviousBlock = encodedDataBlock;
			}

			// initialize write pointers

			this.isEncoded = isEncoded;
			byte[] dataAfterStream = isEncoded ? BlockPdfStream.RestoreSaveTrailer : BlockPdfStream.RestoreTrailer;

			trailerBlock = new MemoryBlock();
			trailerBlock.Data = dataAfterStream;
			trailerBlock.Length = dataAfterStream.Length;
			streamLength += dataAfterStream.Length;

			trailerBlock.PreviousBlock = firstDataBlock;
			firstDataBlock.NextBlock = trailerBlock;
		}

		/// <summary>
		/// Only references are copied, so the copy and the source share the same blocks and writes
		/// through either change both. encodedDataBlock and isEncoded are not copied, so on the
		/// copy SetEncodedStreamData does nothing and IsEncodedStream is false.
		/// </summary>
		internal BlockPdfStream(BlockPdfStream source)
		{
			headerBlock = source.headerBlock;
			trailerBlock = source.trailerBlock;
			firstDataBlock = source.firstDataBlock;
			lastDataBlock = source.lastDataBlock;
			writeBlock = source.writeBlock;
			writeBlockPosition = source.writeBlockPosition;
			allocatedLength = source.allocatedLength;
			readBlock = source.readBlock;
			readBlockPosition = source.readBlockPosition;
			streamLength = source.streamLength;
			streamPosition = source.streamPosition;

			singleByteBuffer = new byte[1];
		}

		internal bool IsEncodedStream
		{
			get { return isEncoded; }
		}

		/// <summary>
		/// Replaces the slot's contents with its own copy of the given range and moves streamLength
		/// by the size difference. Example: a 10-byte slot replaced by 25 bytes adds 15. Without a
		/// header there is no slot and the call changes nothing.
		/// </summary>
		internal void SetEncodedStreamData(byte[] data, int offset, int count)
		{
			if(encodedDataBlock != null)
			{
				this.streamLength -= encodedDataBlock.Length;
				encodedDataBlock.Data = new byte[count];
				encodedDataBlock.Length = count;
				System.Buffer.BlockCopy(data, offset, encodedDataBlock.Data, 0, count);
				this.streamLength += count;
			}
		}

		/// <summary>
		/// Unlinks whatever follows the last data block, normally the trailer, so the chain walks
		/// stop after the data. streamLength still includes the trailer bytes.
		/// </summary>
		internal void DisconnectTrailer()
		{
			lastDataBlock.NextBlock = null;
		}

		public override long Length
		{
			get { return streamLength; }
		}

		public override long Position
		{
			get { return streamPosition; }
			set { Seek(value, SeekOrigin.Begin); }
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

		public override int Read(byte[] buffer, int offset, int count)
		{
			if((streamLength == 0) || (streamPosition == streamLength))
			{
				return 0;
			}

			// The read is capped at the bytes left before streamLength.
			int bytesToRead = (int)Math.Min(streamLength - streamPosition, count);
			
			if(bytesToRead <= (readBlock.Length - readBlockPosition))
			{
				System.Array.Copy(readBlock.Data, readBlockPosition, buffer, offset, bytesToRead);
				readBlockPosition += bytesToRead;
			}
			else
			{
				int firstPartLength = readBlock.Length - readBlockPosition;

				System.Array.Copy(readBlock.Data, readBlockPosition, buffer, offset, firstPartLength);
				offset += firstPartLength;

				readBlock = readBlock.NextBlock;
				readBlockPosition = 0;

				MemoryBlock blockPrev = null;

				int bytesToRead2 = bytesToRead - firstPartLength;
				int lenRead = 0;

				// Each pass takes up to one whole block, and empty blocks yield zero bytes and are
				// passed over. When the loop ends, readBlock is one block past the last one read
				// and readBlockPosition holds how much was taken from that last block.
				while(bytesToRead2 > 0)
				{
					lenRead = Math.Min(bytesToRead2, readBlock.Length);

					System.Array.Copy(readBlock.Data, 0, buffer, offset, lenRead);
					offset += lenRead;

					readBlockPosition = lenRead;

					blockPrev = readBlock;
					readBlock = readBlock.NextBlock;

					bytesToRead2 -= lenRead;
				}

				// This puts the cursor back on a partly read block. If the walk ran off the end,
				// it returns to the last block while bytes remain there; otherwise it stays on the
				// next block at 0 only if the last block was read to its end. Example: at 1000 in
				// a 1024-byte block, a count of 100 reads 24 then 76, and because 76 < 1024 the
				// cursor steps back to that block at 76.
				if(readBlock == null)
				{
					if(readBlockPosition < blockPrev.Length)
					{
						readBlock = blockPrev;
					}
				}
				else if(lenRead != 0)
				{
					if(lenRead == readBlock.PreviousBlock.Length)
					{
						readBlockPosition = 0;
					}
					else
					{
						readBlock = readBlock.PreviousBlock;
					}
				}
			}

			streamPosition += bytesToRead;

			return bytesToRead;
		}

		public override int ReadByte()
		{
			if(Read(singleByteBuffer, 0, 1) != 0)
			{
				return singleByteBuffer[0];
			}

			return -1;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if(count <= 0)
			{
				return;
			}

			if(streamPosition + count > allocatedLength)
			{
				long bytesToAdd = (streamPosition + count) - allocatedLength;

				if(bytesToAdd > count)
				{
					bytesToAdd = count;
				}

				// Round up to whole blocks. Example: position 1000 and count 100 need 1100 − 1024
				// = 76 more bytes, so one block is added and allocatedLength becomes 2048.
				long blocksToAdd = (bytesToAdd + BlockPdfStream.MemoryBlockSize - 1) / BlockPdfStream.MemoryBlockSize;

				for(int i = 0; i < blocksToAdd; i++)
				{
					MemoryBlock block = new MemoryBlock();
					block.Data = new byte[MemoryBlockSize];
					// The new block goes between lastDataBlock and whatever followed it (the
					// trailer, or null after DisconnectTrailer), and trailerBlock.PreviousBlock is
					// kept on the newest data block.
					block.PreviousBlock = lastDataBlock;
					block.NextBlock = lastDataBlock.NextBlock;

					lastDataBlock.NextBlock = block;
					lastDataBlock = block;
					trailerBlock.PreviousBlock = lastDataBlock;

					allocatedLength += MemoryBlockSize;
				}
			}

			// Length records the used bytes, and WriteTo and Read rely on it instead of
			// Data.Length.
			if(count <= (writeBlock.Data.Length - writeBlockPosition))
			{
				System.Array.Copy(buffer, offset, writeBlock.Data, writeBlockPosition, count);
				writeBlockPosition += count;
				writeBlock.Length = writeBlockPosition;
			}
			else
			{
				int firstPartLength = writeBlock.Data.Length - writeBlockPosition;

				System.Array.Copy(buffer, offset, writeBlock.Data, writeBlockPosition, firstPartLength);
				writeBlock.Length = writeBlockPosition + firstPartLength;
				offset += firstPartLength;

				writeBlock = writeBlock.NextBlock;
				writeBlockPosition = 0;

				int bytesToWrite = count - firstPartLength;
				int lenWritten = 0;

				while(bytesToWrite > 0)
				{
					lenWritten = Math.Min(bytesToWrite, writeBlock.Data.Length);

					System.Array.Copy(buffer, offset, writeBlock.Data, 0, lenWritten);
					writeBlock.Length = lenWritten;
					offset += lenWritten;

					writeBlock = writeBlock.NextBlock;
					writeBlockPosition = lenWritten;

					bytesToWrite -= lenWritten;
				}

				// The loop leaves writeBlock one block past the last one filled. When that block
				// is the trailer, the cursor steps back so the next write resumes in the last data
				// block and never in the shared trailer array. In the example above, 24 bytes
				// finish the first block, 76 go into the new one, and the cursor ends there at 76.
				if(writeBlock == trailerBlock)
				{
					writeBlock = writeBlock.PreviousBlock;
				}
			}

			// Seek never moves the write cursor, so every write appends and adds count to the
			// length.
			streamPosition += count;
			streamLength += count;
		}

		public override void WriteByte(byte value)
		{
			singleByteBuffer[0] = value;
			Write(singleByteBuffer, 0, 1);
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			switch(origin)
			{
				case SeekOrigin.Begin:
				{
					streamPosition = offset;

					readBlock = headerBlock;

					if(readBlock == null)
					{
						readBlock = firstDataBlock;
					}

					// Subtract each block's Length until the offset falls inside a block. An
					// offset equal to a block's end lands at 0 in the next block, and empty blocks
					// are always passed over. Example: with a 2-byte header and an empty slot,
					// Seek(5) lands at 3 in the first data block. The offset must be below the
					// chain's total length.
					while(offset >= readBlock.Length)
					{
						offset -= readBlock.Length;
						readBlock = readBlock.NextBlock;
					}

					readBlockPosition = (int)offset;

					break;
				}

				case SeekOrigin.Current:
				{
					// Only a one-byte step back is accepted; from position 0 it moves to the last
					// byte of the previous block.
					if(offset == -1)
					{
						readBlockPosition--;

						if(readBlockPosition < 0)
						{
							readBlock = readBlock.PreviousBlock;
							readBlockPosition = readBlock.Length - 1;
						}

						streamPosition -= 1;
					}
					else
					{
						throw new NotSupportedException();
					}

					break;
				}

				case SeekOrigin.End:
				{
					if(offset == 0)
					{
						break;
					}

					throw new NotSupportedException();
				}

				default:
				{
					throw new NotSupportedException();
				}
			}

			return offset;
		}

		public override int Peek()
		{
			throw new NotSupportedException();
		}
        
		/// <summary>
		/// Only each block's used bytes are emitted, so unused data-block capacity is never
		/// written. Example: 1500 data bytes come out as 1024 from the first block and 476 from the
		/// second.
		/// </summary>
		public override void WriteTo(System.IO.Stream stream)
		{
			MemoryBlock block = headerBlock == null ? firstDataBlock : headerBlock;

			while(block != null)
			{
				stream.Write(block.Data, 0, block.Length);
				block = block.NextBlock;
			}
		}

		public override PdfStream Clone()
		{
			return new BlockPdfStream(this);
		}

		public override byte[] ToArray()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// ReduceAddin receives the object and generation numbers first. ClosePane then receives
		/// every block's used bytes in chain order with result as the target, and NavigateDrive is
		/// called last.
		/// </summary>
		public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
		{
			MivaFen.Core.PdfBlockStream result = new MivaFen.Core.PdfBlockStream();

			securityHandler.ReduceAddin(objectNumber, generationNumber);

			MemoryBlock block = headerBlock == null ? firstDataBlock : headerBlock;
			while(block != null)
			{
				securityHandler.ClosePane(block.Data, 0, block.Length, result);
				block = block.NextBlock;
			}

			securityHandler.NavigateDrive(result);

			return result;
		}

		/// <summary>
		/// This is the same chain walk as Encrypt, feeding TemplateEventArgs.NavigateTemplate and
		/// ending with SplitStore; it returns the stream that was given to the TemplateEventArgs.
		/// </summary>
		public PdfStream SelectDeployment()
		{
			MivaFen.Core.PdfBlockStream streamData = new MivaFen.Core.PdfBlockStream();

			TemplateEventArgs args = new TemplateEventArgs(streamData);

			MemoryBlock block = headerBlock == null ? firstDataBlock : headerBlock;
			while(block != null)
			{
				args.NavigateTemplate(block.Data, 0, block.Length);
				block = block.NextBlock;
			}

			args.SplitStore();

			return streamData;
		}

		/// <summary>
		/// Data is the backing array and Length is how many of its bytes are in use, which for data
		/// blocks can be below Data.Length.
		/// </summary>
		private class MemoryBlock
		{
			internal byte[] Data;
			internal int Length;
			internal MemoryBlock PreviousBlock;
			internal MemoryBlock NextBlock;
		}
	}
}
