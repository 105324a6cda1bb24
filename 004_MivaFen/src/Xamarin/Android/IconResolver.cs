/*
 * Gives a seekable stream a 64 KiB read-ahead window and serves reads, seeks and peeks from that
 * window where it can, refilling it from the wrapped stream otherwise. Position is always the
 * window start plus the offset into the window. Each refill takes the window start from the
 * wrapped stream's position, then reads up to 65536 bytes. Writes, length changes and flushes go
 * straight to the wrapped stream.
 */
using System;
using System.IO;
using MivaFen.Core;
namespace MivaFen.Xamarin.Android
{
	internal class IconResolver : PdfStream
	{
		private Stream mStream;
		private byte[] mBuffer;
		private int mBufferLength;
		private int mBufferPosition;
		/// <summary>
		/// Stream offset of mBuffer[0]. mBufferLength counts the valid bytes, which may be fewer
		/// than 65536 near the end.
		/// </summary>
		private long mBufferStart;
		internal IconResolver(Stream stream)
		{
			mStream = stream;
			mBufferPosition = 0;
			mBufferStart = stream.Position;
			mBuffer = new byte[65536];
			mBufferLength = stream.Read(mBuffer, 0, mBuffer.Length);
		}
		public override long Length
		{
			get
			{
				return mStream.Length;
			}
		}
		public override long Position
		{
			get
			{
				return mBufferStart + mBufferPosition;
			}
			set
			{
				if (value != Position)
				{
					if (value == mBufferStart)
					{
						mBufferPosition = 0;
					}
					else
					{
						// A target inside the window only moves mBufferPosition. Any other target
						// refills the window from there. For example, with a window starting at
						// 1000 and holding 65536 bytes, a target of 5000 gives offset 4000, while
						// 70000 triggers a refill.
						if (value < mBufferStart)
						{
							mStream.Position = value;
							mBufferStart = mStream.Position;
							mBufferPosition = 0;
							mBufferLength = mStream.Read(mBuffer, 0, mBuffer.Length);
						}
						else if (value - mBufferStart < (long)mBufferLength)
						{
							mBufferPosition = (int)(value - mBufferStart);
						}
						else
						{
							mStream.Position = value;
							mBufferStart = mStream.Position;
							mBufferPosition = 0;
							mBufferLength = mStream.Read(mBuffer, 0, mBuffer.Length);
						}
					}
				}
			}
		}
		public override bool CanRead
		{
			get
			{
				return mStream.CanRead;
			}
		}
		public override bool CanWrite
		{
			get
			{
				return mStream.CanWrite;
			}
		}
		public override bool CanSeek
		{
			get
			{
				return mStream.CanSeek;
			}
		}
		public override int Read(byte[] buffer, int offset, int count)
		{
			// Copies what is left in the window, then reads any remainder directly from the
			// wrapped stream. The window is refilled afterwards if it was bypassed or emptied.
			int num = (count < mBufferLength - mBufferPosition) ? count : (mBufferLength - mBufferPosition);
			Array.Copy(mBuffer, mBufferPosition, buffer, offset, num);
			mBufferPosition += num;
			count -= num;
			offset += num;
			bool flag = false;
			if (count > 0)
			{
				num += mStream.Read(buffer, offset, count);
				flag = true;
			}
			else if (mBufferPosition == mBufferLength)
			{
				// The window was drained exactly, so the wrapped stream is placed just past it
				// before the refill.
				mStream.Position = mBufferStart + (long)mBufferLength;
				flag = true;
			}
			if (flag)
			{
				mBufferStart = mStream.Position;
				mBufferPosition = 0;
				mBufferLength = mStream.Read(mBuffer, 0, mBuffer.Length);
			}
			return num;
		}
		public override int ReadByte()
		{
			// An exhausted window advances by its own length. An empty refill yields -1.
			if (mBufferPosition == mBufferLength)
			{
				mBufferStart += (long)mBufferLength;
				mStream.Position = mBufferStart;
				mBufferPosition = 0;
				mBufferLength = mStream.Read(mBuffer, 0, mBuffer.Length);
			}
			if (mBufferPosition < mBufferLength)
			{
				return mBuffer[mBufferPosition++];
			}
			return -1;
		}
		public override void Write(byte[] buffer, int offset, int count)
		{
			mStream.Write(buffer, offset, count);
		}
		public override void WriteByte(byte value)
		{
			mStream.WriteByte(value);
		}
		public override void SetLength(long value)
		{
			mStream.SetLength(value);
		}
		public override void Flush()
		{
			mStream.Flush();
		}
		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
			case SeekOrigin.Begin:
				Position = offset;
				break;
			case SeekOrigin.Current:
				Position = Position + offset;
				break;
			case SeekOrigin.End:
				// End offsets are taken from the wrapped stream's length.
				Position = mStream.Length + offset;
				break;
			}
			return Position;
		}
		/// <summary>
		/// Copies one line, ending included, stopping at LF, CR, CRLF, end of stream or a full
		/// buffer. For example, "ab\r\ncd" returns 4.
		/// </summary>
		internal int UpdateMethod(byte[] buffer)
		{
			int num = 0;
			int num2 = 0;
			while (num < buffer.Length && num2 != -1)
			{
				num2 = ReadByte();
				// At end of stream nothing is stored or counted.
				if (num2 == -1)
				{
					break;
				}
				buffer[num] = (byte)num2;
				num++;
				if (num2 == 13)
				{
					num2 = Peek();
					if (num2 == 10)
					{
						// CRLF counts as one ending and both bytes are kept; if CR filled the last
						// slot the LF is consumed but not stored.
						num2 = ReadByte();
						if (num < buffer.Length)
						{
							buffer[num] = (byte)num2;
							num++;
						}
					}
					else
					{
						// For a lone CR, the peeked byte stays unread and the loop ends.
						num2 = 10;
					}
				}
				if (num2 == 10)
				{
					break;
				}
			}
			return num;
		}
		public override int Peek()
		{
			int result = -1;
			if (mBufferPosition < mBufferLength)
			{
				result = (int)mBuffer[mBufferPosition];
			}
			else
			{
				// With the window empty, reads ahead and restores the wrapped stream's position.
				long position = mStream.Position;
				result = mStream.ReadByte();
				if (result != -1)
				{
					mStream.Position = position;
				}
			}
			return result;
		}
	}
}
