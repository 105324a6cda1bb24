/*
 * Builds a write-oriented PDF stream from a chain of blocks: an optional header block, an optional
 * replaceable inserted block, fixed-size data blocks and a trailer block whose contents depend on
 * the constructor flags. Writes fill data blocks and add new ones before the trailer when capacity
 * runs out. Length counts every block in the chain, not only written data. WriteTo, Encrypt and
 * FreeSelection each walk the chain from the header (or the first data block when there is none)
 * until a null link, so ViewPackage, which cuts the trailer off, changes what they emit.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
  using System.IO;
  using MivaFen.Core;
  using MivaFen.Core.Security;

  internal class DomainEventArgs : PdfStream
  {
    /// <summary>
    /// One node of the doubly linked chain; length is the number of valid bytes in data, which can
    /// be less than data.Length for data blocks.
    /// </summary>
    private class Block
    {
      internal byte[] data;
      internal int length;
      internal Block previous;
      internal Block next;

      public Block()
      {
      }
    }

    /// <summary>
    /// Reused by ReadByte and WriteByte so single-byte calls go through Read and Write.
    /// </summary>
    private byte[] singleByteBuffer;
    private Block headerBlock;
    private Block trailerBlock;
    private Block insertedBlock;

    private bool reopenState;
    private Block writeBlock;
    private int writeOffset;
    private Block readBlock;
    private int readOffset;
    private Block firstDataBlock;
    private Block lastDataBlock;
    /// <summary>
    /// Total allocated bytes across data blocks only, growing in steps of nextId; the header,
    /// inserted and trailer blocks are not counted.
    /// </summary>
    private long capacity;

    private static readonly byte[] saveStateBytes = { 113, 10 };
    private static readonly byte[] restoreAndSaveStateBytes = { 81, 10, 113, 10 };
    private static readonly byte[] restoreStateBytes = { 32, 81, 10 };
    private static readonly byte[] restoreAndSaveStateTrailerBytes = { 32, 81, 10, 113, 10 };
    /// <summary>
    /// Size of each data block allocated by the constructor and by Write.
    /// </summary>
    internal const int nextId = 1024;
    /// <summary>
    /// Backs Length: header, inserted, data and trailer lengths summed.
    /// </summary>
    protected long messageToken;

    protected long outputHeader;

    internal bool FindDockingPane => reopenState;

    /// <summary>
    /// Without addHeader there is no header or inserted block, so the chain is first data block
    /// then trailer. With addHeader, closePrevious picks which header array is used; reopenAfter
    /// picks the trailer array and is kept for FindDockingPane.
    /// </summary>
    internal DomainEventArgs(bool addHeader, bool reopenAfter, bool closePrevious)
    {
      singleByteBuffer = new byte[1];
      firstDataBlock = new Block();
      firstDataBlock.data = new byte[nextId];
      firstDataBlock.length = 0;
      lastDataBlock = firstDataBlock;
      writeBlock = firstDataBlock;
      outputHeader = 0L;
      this.messageToken = 0L;
      writeOffset = 0;
      capacity = nextId;
      byte[] array;
      if (addHeader)
      {
        var array2 = closePrevious ? restoreAndSaveStateBytes : saveStateBytes;
        headerBlock = new Block();
        headerBlock.data = array2;
        headerBlock.length = array2.Length;
        this.messageToken = array2.Length;
        insertedBlock = new Block();
        insertedBlock.data = new byte[0];
        insertedBlock.length = 0;
        insertedBlock.previous = headerBlock;
        headerBlock.next = insertedBlock;
        insertedBlock.next = firstDataBlock;
        firstDataBlock.previous = insertedBlock;
      }

      reopenState = reopenAfter;
      array = reopenAfter ? restoreAndSaveStateTrailerBytes : restoreStateBytes;
      trailerBlock = new Block();
      trailerBlock.data = array;
      trailerBlock.length = array.Length;
      this.messageToken += array.Length;
      trailerBlock.previous = firstDataBlock;
      firstDataBlock.next = trailerBlock;
    }

    /// <summary>
    /// Swaps in a copy of the given bytes as the inserted block and corrects Length by the size
    /// difference, e.g. replacing 0 bytes with 20 adds 20. Does nothing when the stream was built
    /// without a header.
    /// </summary>
    internal void UncheckAssistant(byte[] buffer, int offset, int count)
    {
      if (insertedBlock != null)
      {
        this.messageToken -= insertedBlock.length;
        insertedBlock.data = new byte[count];
        insertedBlock.length = count;
        Buffer.BlockCopy(buffer, offset, insertedBlock.data, 0, count);
        this.messageToken += count;
      }
    }

    /// <summary>
    /// Unlinks the trailer so later chain walks end at the last data block.
    /// </summary>
    internal void ViewPackage()
    {
      lastDataBlock.next = null;
    }

    /// <summary>
    /// Used by Clone; the new instance shares the same Block objects, so writes through either
    /// instance change the same data.
    /// </summary>
    internal DomainEventArgs(DomainEventArgs source)
    {
      headerBlock = source.headerBlock;
      trailerBlock = source.trailerBlock;
      insertedBlock = source.insertedBlock;
      firstDataBlock = source.firstDataBlock;
      lastDataBlock = source.lastDataBlock;
      writeBlock = source.writeBlock;
      writeOffset = source.writeOffset;
      readBlock = source.readBlock;
      readOffset = source.readOffset;
      messageToken = source.messageToken;
      outputHeader = source.outputHeader;
      capacity = source.capacity;
      singleByteBuffer = new byte[1];
    }

    public override long Length => messageToken;

    public override long Position
    {
      get => outputHeader;

      set => Seek(value, SeekOrigin.Begin);
    }

    public override bool CanRead => false;

    public override bool CanWrite => true;

    public override bool CanSeek => false;

    /// <summary>
    /// Copies up to count bytes starting at readBlock/readOffset, following next links when the
    /// request spans blocks. Position must first be set through Seek, since readBlock starts out
    /// null.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
      if (messageToken == 0L || outputHeader == messageToken)
      {
        return 0;
      }

      var num = (int)Math.Min(messageToken - outputHeader, count);
      if (num <= readBlock.length - readOffset)
      {
        Array.Copy(readBlock.data, readOffset, buffer, offset, num);
        readOffset += num;
      }
      else
      {
        // Take the rest of the current block, then copy whole or partial following blocks.
        var num2 = readBlock.length - readOffset;
        Array.Copy(readBlock.data, readOffset, buffer, offset, num2);
        offset += num2;
        readBlock = readBlock.next;
        readOffset = 0;
        Block lastBlock = null;
        var num3 = num - num2;
        var num4 = 0;
        while (num3 > 0)
        {
          num4 = Math.Min(num3, readBlock.length);
          Array.Copy(readBlock.data, 0, buffer, offset, num4);
          offset += num4;
          readOffset = num4;
          lastBlock = readBlock;
          readBlock = readBlock.next;
          num3 -= num4;
        }

        // After the loop readBlock is one past the last block touched. If the chain ended, step
        // back when that last block still has unread bytes.
        if (readBlock == null)
        {
          if (readOffset < lastBlock.length)
          {
            readBlock = lastBlock;
          }
        }
        else if (num4 != 0)
        {
          // If the last copy consumed its block exactly, reading resumes at offset 0 of the next
          // block; otherwise step back and keep readOffset inside the partly read block.
          if (num4 == readBlock.previous.length)
          {
            readOffset = 0;
          }
          else
          {
            readBlock = readBlock.previous;
          }
        }
      }

      outputHeader += num;
      return num;
    }

    public override int ReadByte()
    {
      if (Read(singleByteBuffer, 0, 1) != 0)
      {
        return singleByteBuffer[0];
      }

      return -1;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
      if (count <= 0)
      {
        return;
      }

      // Adds enough blocks for the overflow, rounded up. Example: capacity 1024, position 1000,
      // count 100 gives an excess of 76 and (76 + 1023) / 1024 = 1 new block.
      if (outputHeader + count > capacity)
      {
        var num = outputHeader + count - capacity;
        if (num > count)
        {
          num = count;
        }

        var num2 = (num + nextId - 1) / nextId;
        for (var i = 0; i < num2; i++)
        {
          var block = new Block();
          block.data = new byte[nextId];
          block.previous = lastDataBlock;
          // New blocks go between the last data block and whatever followed it (the trailer), and
          // the trailer's back link is kept pointing at the newest data block.
          block.next = lastDataBlock.next;
          lastDataBlock.next = block;
          lastDataBlock = block;
          trailerBlock.previous = lastDataBlock;
          capacity += nextId;
        }
      }

      if (count <= writeBlock.data.Length - writeOffset)
      {
        Array.Copy(buffer, offset, writeBlock.data, writeOffset, count);
        writeOffset += count;
        writeBlock.length = writeOffset;
      }
      else
      {
        // Fill the rest of the current block, then spill into the following blocks.
        var num3 = writeBlock.data.Length - writeOffset;
        Array.Copy(buffer, offset, writeBlock.data, writeOffset, num3);
        writeBlock.length = writeOffset + num3;
        offset += num3;
        writeBlock = writeBlock.next;
        writeOffset = 0;
        var num4 = count - num3;
        var num5 = 0;
        while (num4 > 0)
        {
          num5 = Math.Min(num4, writeBlock.data.Length);
          Array.Copy(buffer, offset, writeBlock.data, 0, num5);
          writeBlock.length = num5;
          offset += num5;
          writeBlock = writeBlock.next;
          writeOffset = num5;
          num4 -= num5;
        }

        // If the loop advanced onto the trailer, move back so the next write goes into a data
        // block and not the trailer array.
        if (writeBlock == trailerBlock)
        {
          writeBlock = writeBlock.previous;
        }
      }

      // Position and Length both advance, so writes are assumed to append at the end.
      outputHeader += count;
      messageToken += count;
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

    /// <summary>
    /// Supports only three cases: an absolute position, stepping back one byte, and a no-op seek to
    /// the end; any other call throws.
    /// </summary>
    public override long Seek(long offset, SeekOrigin origin)
    {
      if (origin == SeekOrigin.Begin)
      {
        outputHeader = offset;
        readBlock = headerBlock;
        if (readBlock == null)
        {
          readBlock = firstDataBlock;
        }

        // Walks from the first block in the chain, subtracting each block's length, until the
        // offset lies inside a block. Example: header of length 2 and offset 5 leaves offset 3 in
        // the next block with bytes.
        while (offset >= readBlock.length)
        {
          offset -= readBlock.length;
          readBlock = readBlock.next;
        }

        readOffset = (int)offset;
        return offset;
      }

      if (origin == SeekOrigin.Current && offset == -1L)
      {
        // A one-byte step back that crosses a block boundary lands on the last byte of the
        // previous block.
        readOffset--;
        if (readOffset < 0)
        {
          readBlock = readBlock.previous;
          readOffset = readBlock.length - 1;
        }

        outputHeader--;
        return offset;
      }

      if (origin == SeekOrigin.End && offset == 0L)
      {
        return offset;
      }

      throw new NotSupportedException();
    }

    public override int Peek()
    {
      throw new NotSupportedException();
    }

    public override void WriteTo(System.IO.Stream stream)
    {
      var block = headerBlock;
      if (block == null)
      {
        block = firstDataBlock;
      }

      while (block != null)
      {
        stream.Write(block.data, 0, block.length);
        block = block.next;
      }
    }

    public override PdfStream Clone()
    {
      return new DomainEventArgs(this);
    }

    public override byte[] ToArray()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Sets the handler's context for the object and generation numbers once, feeds every block in
    /// chain order into the handler's output stream, then calls SearchMenu before returning that
    /// stream.
    /// </summary>
    public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
    {
      var pdfBlockStream = new PdfBlockStream();
      securityHandler.UpdateContext(objectNumber, generationNumber);
      var block = headerBlock;
      if (block == null)
      {
        block = firstDataBlock;
      }

      while (block != null)
      {
        securityHandler.ExtractStore(block.data, 0, block.length, pdfBlockStream);
        block = block.next;
      }

      securityHandler.SearchMenu(pdfBlockStream);
      return pdfBlockStream;
    }

    /// <summary>
    /// Streams each block in chain order through an AssistantToken that writes into a new block
    /// stream, and calls ToggleServer after the last block before returning it.
    /// </summary>
    public PdfStream FreeSelection()
    {
      var pdfBlockStream = new PdfBlockStream();
      var assistantToken = new AssistantToken(pdfBlockStream);
      var block = headerBlock;
      if (block == null)
      {
        block = firstDataBlock;
      }

      while (block != null)
      {
        assistantToken.DisposeAssistant(block.data, 0, block.length);
        block = block.next;
      }

      assistantToken.ToggleServer();
      return pdfBlockStream;
    }
  }
}
