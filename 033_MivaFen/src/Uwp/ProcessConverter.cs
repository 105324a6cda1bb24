/*
 * Wraps a Stream in a 64 KiB read-ahead window and serves reads, peeks and line reads from memory
 * where it can. The window holds bufferLength bytes copied from baseStream starting at
 * bufferStart, and the logical position is bufferStart + bufferOffset. The base stream normally
 * sits at the end of the window. Seeks inside the window only move bufferOffset, seeks outside it
 * reposition the base and refill the window, and writes go straight to the base stream.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Uwp
{
	internal class ProcessConverter : PdfStream
	{
		Stream baseStream;
		byte[] readBuffer;
		long bufferStart;
		int bufferLength;
		int bufferOffset;

		internal ProcessConverter(Stream input)
		{
			baseStream = input;
			bufferOffset = 0;
			// The window starts at whatever position the input is at, not at zero.
			bufferStart = input.Position;
			readBuffer = new byte[65536];
			bufferLength = input.Read(readBuffer, 0, readBuffer.Length);
		}

		public override long Length => baseStream.Length;

        public override long Position
		{
			get => bufferStart + bufferOffset;
			set
			{
				// Example with bufferStart 1000 and bufferLength 500: setting 1200 only sets
				// bufferOffset to 200, while setting 900 or 1600 seeks the base stream and reloads
				// the window from that point.
				if (value != Position)
				{
					if (value == this.bufferStart)
					{
						bufferOffset = 0;
					}
					else if (value < bufferStart)
					{
						baseStream.Position = value;
						bufferStart = baseStream.Position;
						bufferOffset = 0;

						bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
					}
					else if (value - bufferStart < bufferLength)
					{
						bufferOffset = (int)(value - bufferStart);
					}
					else
					{
						baseStream.Position = value;
						bufferStart = baseStream.Position;
						bufferOffset = 0;

						bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
					}
				}
			}
		}

		public override bool CanRead => baseStream.CanRead;

		public override bool CanWrite => baseStream.CanWrite;

		public override bool CanSeek => baseStream.CanSeek;

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Takes as much as the window still holds. Any remainder is read directly from the
			// base stream into the caller's buffer, which relies on the base being positioned at
			// the window's end, and a fresh window is then loaded from wherever the base stopped.
			int read = (count < (bufferLength - bufferOffset)) ? count : (bufferLength - bufferOffset);
			Array.Copy(readBuffer, bufferOffset, buffer, offset, read);
			bufferOffset += read;

			count -= read;
			offset += read;

			bool readFromBuffer = false;

			if (count > 0)
			{
				read += baseStream.Read(buffer, offset, count);
				readFromBuffer = true;
			}
			else if (bufferOffset == bufferLength)
			{
				// When the window is drained exactly, the base is moved to the window's end and
				// the next window is loaded from there.
				baseStream.Position = bufferStart + bufferLength;
				readFromBuffer = true;
			}

			if (readFromBuffer)
			{
				bufferStart = baseStream.Position;
				bufferOffset = 0;

				bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
			}
			return read;
		}

		public override int ReadByte()
		{
			// An exhausted window is replaced by the next 64 KiB. If that read returns nothing, -1
			// reports the end of the stream.
			if (bufferOffset == bufferLength)
			{
				bufferStart += bufferLength;

				baseStream.Position = bufferStart;
				bufferOffset = 0;

				bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
			}

			if (bufferOffset < bufferLength)
				return readBuffer[bufferOffset++];
			else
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
			// All three origins reduce to the Position setter. SeekOrigin.End measures from the
			// base stream's length, and an unrecognised origin leaves the position unchanged.
			switch (origin)
			{
				case SeekOrigin.Begin:
					Position = offset;
					break;
				case SeekOrigin.Current:
					Position = Position + offset;
					break;
				case SeekOrigin.End:
					Position = baseStream.Length + offset;
					break;
			}
			return Position;
		}

		/// <summary>
		/// Reads one line, terminator included, into line and returns the byte count. For input
		/// "ab\r\ncd" it stores a, b, CR and LF and returns 4. A lone CR also ends the line and
		/// leaves the next byte unread. Reading stops early at end of stream or when line is full,
		/// and a CR in the last slot ends the line without consuming a following LF.
		/// </summary>
		internal int BuildCommand(byte[] line)
		{
			int idx = 0;
			int newValue = 0;
			while (idx < line.Length && newValue != -1)
			{
				newValue = ReadByte();
				if (newValue == -1)
					break;
				line[idx] = (byte)newValue;
				idx++;

				if (newValue == '\r')
				{
					newValue = Peek();
					if (newValue == '\n' && idx < line.Length)
					{
						newValue = ReadByte();
						line[idx] = (byte)newValue;
						idx++;
					}
					else
					{
						newValue = '\n';
					}
				}

				if (newValue == '\n')
					break;
			}
			return idx;
		}

		/// <summary>
		/// Returns the next byte without advancing. Past the window it reads the base stream
		/// directly and moves the base back, unless the read hit end of stream.
		/// </summary>
		public override int Peek()
		{
			int value = -1;
			if (bufferOffset < bufferLength)
			{
				value = readBuffer[bufferOffset];
			}
			else
			{
				long position = baseStream.Position;
				value = baseStream.ReadByte();
				if (value != -1)
				{
					baseStream.Position = position;
				}
			}
			return value;
		}
	}
}
