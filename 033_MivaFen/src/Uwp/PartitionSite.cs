/*
 * Puts a 64 KiB read-ahead window over a seekable stream, so byte reads, peeks and line reads
 * mostly come from memory. The window is tracked by bufferStart (the base offset of
 * readBuffer[0]), bufferLength (its valid bytes) and bufferPosition (the cursor). Position is
 * bufferStart plus bufferPosition. Reads that run past the window refill it from the base stream.
 * Writes, length changes and flushes pass straight to the base stream.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Uwp;

internal class PartitionSite : PdfStream
{
	private Stream baseStream;

	private byte[] readBuffer;

	private int bufferLength;

	private int bufferPosition;

	/// <summary>
	/// After each fill, the base stream sits at bufferStart + bufferLength, which the read paths
	/// depend on.
	/// </summary>
	private long bufferStart;

	public override long Length => baseStream.Length;

	public override long Position
	{
		get
		{
			return bufferStart + bufferPosition;
		}
		set
		{
			if (value == Position)
			{
				return;
			}
			if (value == bufferStart)
			{
				bufferPosition = 0;
			}
			else if (value < bufferStart)
			{
				// A target before the window reloads the window so that it starts at the target.
				baseStream.Position = value;
				bufferStart = baseStream.Position;
				bufferPosition = 0;
				bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
			}
			else if (value - bufferStart < bufferLength)
			{
				// A target inside the window only moves the cursor. For example, bufferStart 1000,
				// bufferLength 65536 and value 1500 give bufferPosition 500 with no base read.
				bufferPosition = (int)(value - bufferStart);
			}
			else
			{
				baseStream.Position = value;
				bufferStart = baseStream.Position;
				bufferPosition = 0;
				bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
			}
		}
	}

	public override bool CanRead => baseStream.CanRead;

	public override bool CanWrite => baseStream.CanWrite;

	public override bool CanSeek => baseStream.CanSeek;

	internal PartitionSite(Stream stream)
	{
		baseStream = stream;
		bufferPosition = 0;
		bufferStart = stream.Position;
		readBuffer = new byte[65536];
		// Position starts at the stream's current offset, not at zero.
		bufferLength = stream.Read(readBuffer, 0, readBuffer.Length);
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		int bytesRead = ((count < bufferLength - bufferPosition) ? count : (bufferLength - bufferPosition));
		Array.Copy(readBuffer, bufferPosition, buffer, offset, bytesRead);
		bufferPosition += bytesRead;
		count -= bytesRead;
		offset += bytesRead;
		bool refill = false;
		if (count > 0)
		{
			// The rest of the request is read from the base stream, which sits just past the
			// window. The window then refills from where that read ended.
			bytesRead += baseStream.Read(buffer, offset, count);
			refill = true;
		}
		else if (bufferPosition == bufferLength)
		{
			// When the window is exactly drained, it refills from its end so the next call finds
			// buffered data.
			baseStream.Position = bufferStart + bufferLength;
			refill = true;
		}
		if (refill)
		{
			bufferStart = baseStream.Position;
			bufferPosition = 0;
			bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
		}
		return bytesRead;
	}

	public override int ReadByte()
	{
		if (bufferPosition == bufferLength)
		{
			bufferStart += bufferLength;
			baseStream.Position = bufferStart;
			bufferPosition = 0;
			bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
		}
		if (bufferPosition < bufferLength)
		{
			return readBuffer[bufferPosition++];
		}
		return -1;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		baseStream.Write(buffer, offset, count);
	}

	public override void WriteByte(byte value)
	{
		baseStream.WriteByte(value);
	}

	public override void SetLength(long value)
	{
		baseStream.SetLength(value);
	}

	public override void Flush()
	{
		baseStream.Flush();
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		switch (origin)
		{
		case SeekOrigin.Begin:
			Position = offset;
			break;
		case SeekOrigin.Current:
			Position += offset;
			break;
		case SeekOrigin.End:
			Position = baseStream.Length + offset;
			break;
		}
		return Position;
	}

	/// <summary>
	/// Copies one line, including its CR, LF or CRLF ending, and returns the byte count. It stops
	/// early when lineBuffer is full. A CR without a following LF ends the line but leaves the next
	/// byte unread.
	/// </summary>
	internal int AddTextFile(byte[] lineBuffer)
	{
		int count = 0;
		int value = 0;
		while (count < lineBuffer.Length && value != -1)
		{
			value = ReadByte();
			lineBuffer[count] = (byte)value;
			count++;
			if (value == 13)
			{
				value = Peek();
				if (value == 10 && count < lineBuffer.Length)
				{
					value = ReadByte();
					lineBuffer[count] = (byte)value;
					count++;
				}
				else
				{
					value = 10;
				}
			}
			if (value == 10)
			{
				break;
			}
		}
		return count;
	}

	public override int Peek()
	{
		int result = -1;
		if (bufferPosition < bufferLength)
		{
			result = readBuffer[bufferPosition];
		}
		else
		{
			// Past the window, this reads one base byte and then seeks back, so the base position
			// still matches the window.
			long position = baseStream.Position;
			result = baseStream.ReadByte();
			if (result != -1)
			{
				baseStream.Position = position;
			}
		}
		return result;
	}
}
