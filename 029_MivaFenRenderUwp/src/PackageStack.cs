using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// A read-only, seekable stream over a rendering surface. Subclasses set dataSize and implement
	/// Read.
	/// </summary>
	internal abstract class PackageStack : PdfStream
	{

		protected PdfRenderingSurface surface;
		protected long dataSize;
		protected long position;

		internal PackageStack(PdfRenderingSurface data)
		{
			surface = data;
			position = 0;
		}

		internal PdfRenderingSurface ListFile { get { return surface; } }

		/// <summary>
		/// When overridden in a derived class, gets the length in bytes of the stream.
		/// </summary>
		public override long Length { get { return dataSize; } }


		/// <summary>
		/// When overridden in a derived class, gets or sets the position within the current stream.
		/// </summary>
		public override long Position
		{
			get
			{
				return position;
			}
			set
			{
				// While dataSize is 0 the setter is ignored. Values above dataSize are clamped,
				// but negative values are not.
				if (dataSize > 0)
					position = value > dataSize ? dataSize : value;
			}
		}

		/// <summary>
		/// When overridden in a derived class, gets a value indicating whether the current stream supports reading.
		/// </summary>
		public override bool CanRead { get { return true; } }

		/// <summary>
		/// When overridden in a derived class, gets a value indicating whether the current stream supports writing.
		/// </summary>
		public override bool CanWrite { get { return false; } }

		/// <summary>
		/// When overridden in a derived class, gets a value indicating whether the current stream supports seeking.
		/// </summary>
		public override bool CanSeek { get { return true; } }

		/// <summary>
		/// Reads a byte from the stream and advances the position within the stream by one byte, or returns -1 if at the end of the stream.
		/// </summary>
		/// <returns>The unsigned byte cast to an Int32, or -1 if at the end of the stream.</returns>
		public override int ReadByte()
		{
			// Single-byte reads always report end of stream; only Read(byte[], ...) returns data.
			return -1;
		}

		/// <summary>
		/// When overridden in a derived class, writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
		/// </summary>
		/// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream.</param>
		/// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream.</param>
		/// <param name="count">The number of bytes to be written to the current stream.</param>
		public override void Write(byte[] buffer, int offset, int count)
		{

		}

		/// <summary>
		/// Writes a byte to the current position in the stream and advances the position within the stream by one byte.
		/// </summary>
		/// <param name="value">The byte to write to the stream.</param>
		public override void WriteByte(byte value)
		{

		}

		/// <summary>
		/// Sets the length of this stream to the given value.
		/// </summary>
		/// <param name="value"></param>
		public override void SetLength(long value)
		{

		}

		public override void Flush()
		{

		}

		/// <summary>
		/// From End the offset is added, so a negative offset moves back from the end. Any
		/// result is clamped to [0, dataSize].
		/// </summary>
		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					position = offset;
					break;
				case SeekOrigin.Current:
					position += offset;
					break;
				case SeekOrigin.End:
					position = dataSize + offset;
					break;
			}

			if (position < 0)
				position = 0;

			if (position > dataSize)
				position = dataSize;

			return position;
		}

		public override int Peek()
		{
			return -1;
		}
	}
}
