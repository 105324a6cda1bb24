/*
 * Wraps a stream with a 64 KB read-ahead window. m_Buffer holds m_BytesRead bytes copied from the
 * source at m_StreamOffset, and m_Offset is the cursor inside it, so Position is their sum. Reads,
 * seeks and Peek are served from the window when possible; otherwise they reposition the source
 * and refill the window. Writes, SetLength and Flush go straight to the source without touching
 * the window.
 */
using System;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
	class ProcessManager : PdfStream
	{
		private System.IO.Stream m_SourceStream;
		private byte[] m_Buffer;
		private int m_BytesRead;
		private int m_Offset;
		private long m_StreamOffset;

		/// <summary>
		/// Fills the first window starting at the source's current position.
		/// </summary>
		internal ProcessManager(System.IO.Stream stream)
		{
			m_SourceStream = stream;
			m_Offset = 0;
			m_StreamOffset = stream.Position;

			m_Buffer = new byte[65536];

			m_BytesRead = stream.Read(m_Buffer, 0, m_Buffer.Length);
		}

		public override long Length
		{
			get { return m_SourceStream.Length; }
		}

		public override long Position
		{
			get { return m_StreamOffset + m_Offset; }
			set
			{
				// A target inside the window only shifts m_Offset; a target before the window, or
				// at or past its end, repositions the source and refills.
				if (value != this.Position)
				{
					if (value == m_StreamOffset)
					{
						m_Offset = 0;
					}
					else if (value < m_StreamOffset)
					{
						m_SourceStream.Position = value;
						m_StreamOffset = m_SourceStream.Position;
						m_Offset = 0;
						m_BytesRead = m_SourceStream.Read(m_Buffer, 0, m_Buffer.Length);
					}
					else if (value - m_StreamOffset < m_BytesRead)
					{
						m_Offset = (int)(value - m_StreamOffset);
					}
					else
					{
						m_SourceStream.Position = value;
						m_StreamOffset = m_SourceStream.Position;
						m_Offset = 0;
						m_BytesRead = m_SourceStream.Read(m_Buffer, 0, m_Buffer.Length);
					}
				}
			}
		}

		public override bool CanRead
		{
			get { return m_SourceStream.CanRead; }
		}

		public override bool CanWrite
		{
			get { return m_SourceStream.CanWrite; }
		}

		public override bool CanSeek
		{
			get { return m_SourceStream.CanSeek; }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Serves what the window still holds, then reads any remainder straight from the
			// source into the caller's buffer and refills the window from where the source
			// stopped. For example, with 10 bytes left and count 100, it copies 10 and reads up to
			// 90 directly.
			int bytesToCopy = (count < (m_BytesRead - m_Offset)) ? count : (m_BytesRead - m_Offset);

			Array.Copy(m_Buffer, m_Offset, buffer, offset, bytesToCopy);

			m_Offset += bytesToCopy;

			count -= bytesToCopy;
			offset += bytesToCopy;

			bool refreshBuffer = false;

			if (count > 0)
			{
				bytesToCopy += m_SourceStream.Read(buffer, offset, count);

				refreshBuffer = true;
			}
			else if (m_Offset == m_BytesRead)
			{
				// The window was used up exactly, so the refill starts at its end.
				m_SourceStream.Position = m_StreamOffset + m_BytesRead;
				refreshBuffer = true;
			}

			if (refreshBuffer)
			{
				m_StreamOffset = m_SourceStream.Position;
				m_Offset = 0;
				m_BytesRead = m_SourceStream.Read(m_Buffer, 0, m_Buffer.Length);
			}

			return bytesToCopy;
		}

		public override int ReadByte()
		{
			if (m_Offset == m_BytesRead)
			{
				m_StreamOffset += m_BytesRead;
				m_SourceStream.Position = m_StreamOffset;
				m_Offset = 0;
				m_BytesRead = m_SourceStream.Read(m_Buffer, 0, m_Buffer.Length);
			}

			if (m_Offset < m_BytesRead)
			{
				return (int)m_Buffer[m_Offset++];
			}

			return -1;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			m_SourceStream.Write(buffer, offset, count);
		}

		public override void WriteByte(byte value)
		{
			m_SourceStream.WriteByte(value);
		}

		public override void SetLength(long value)
		{
			m_SourceStream.SetLength(value);
		}

		public override void Flush()
		{
			m_SourceStream.Flush();
		}

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			switch (origin)
			{
				case System.IO.SeekOrigin.Begin:
					this.Position = offset;
					break;
				case System.IO.SeekOrigin.Current:
					this.Position = this.Position + offset;
					break;
				case System.IO.SeekOrigin.End:
					// The offset is added to Length here, so End with -10 lands 10 bytes
					// before the end.
					this.Position = this.m_SourceStream.Length + offset;
					break;
			}

			return this.Position;
		}

		/// <summary>
		/// Reads one line into buffer, terminator included. It stops at LF, at CR (also taking a
		/// following LF when there is room), when the buffer is full, or at end of data. Returns
		/// the number of bytes stored.
		/// </summary>
		internal int AllocateClient(byte[] buffer)
		{
			int count = 0;
			int value = 0;

			while ((count < buffer.Length) && (value != -1))
			{
				value = this.ReadByte();

				buffer[count] = (byte)value;
				++count;

				if (value == 0x0D) //CR
				{
					value = this.Peek();

					if ((value == 0x0A) && (count < buffer.Length)) //LF
					{
						value = this.ReadByte();

						buffer[count] = (byte)value;
						++count;
					}
					else
					{
						// A lone CR also ends the line; setting value to LF makes the check below
						// leave the loop.
						value = 0x0A;
					}
				}

				if (value == 0x0A) //LF
				{
					break;
				}
			}

			return count;
		}

		/// <summary>
		/// Returns the next byte without advancing; past the window, it reads one byte from the
		/// source and puts the source position back.
		/// </summary>
		public override int Peek()
		{
			int value = -1;

			if (m_Offset < m_BytesRead)
			{
				value = (int)m_Buffer[m_Offset];
			}
			else
			{
				long position = m_SourceStream.Position;

				value = m_SourceStream.ReadByte();

				if (value != -1)
				{
					m_SourceStream.Position = position;
				}
			}

			return value;
		}
	}
}
