/*
 * Exposes a bounded slice of another stream, with positions counted from where the source stood at
 * construction. Reads stop m_Length bytes into the slice. Writes and Flush pass straight to the
 * source, and SetLength only changes the bound.
 */
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
	class SelectionOptions : PdfStream
	{
		private System.IO.Stream m_SourceStream;
		private long m_Position;
		private long m_StreamOffset;
		private long m_Length;

		internal SelectionOptions(System.IO.Stream stream, long length)
		{
			m_SourceStream = stream;
			m_Length = length;
			m_Position = 0;
			m_StreamOffset = stream.Position;
		}

		public override long Length
		{
			get { return m_Length; }
		}

		public override long Position
		{
			get { return m_Position; }
			set
			{
				// Targets at or past m_Length are ignored, leaving Position unchanged; other
				// targets seek the source to slice start plus the value.
				if (value != this.Position)
				{
					if (value < m_Length)
					{
						m_Position = value;

						long position = m_SourceStream.Seek(m_StreamOffset + m_Position, System.IO.SeekOrigin.Begin);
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

		/// <summary>
		/// Reads from the source's current position, so the source must sit at slice start plus
		/// m_Position. The count is clamped, so at position 90 of 100 at most 10 bytes are read.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if ((m_Position + count) > m_Length)
			{
				count = (int)(m_Length - m_Position);
			}

			int bytesCopied = m_SourceStream.Read(buffer, offset, count);

			m_Position += bytesCopied;

			return bytesCopied;
		}

		/// <summary>
		/// Returns -1 at the slice end without touching the source.
		/// </summary>
		public override int ReadByte()
		{
			if (m_Position < m_Length)
			{
				++m_Position;

				return m_SourceStream.ReadByte();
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
			m_Length = value;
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
					this.Position = m_Length + offset;
					break;
			}

			return this.Position;
		}
	}
}
