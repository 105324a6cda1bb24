using System.IO;

using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Base class for read-only streams over a rendering surface. nameHeader holds the length and
	/// addressCollection the current position.
	/// </summary>
	internal abstract class NodeEditor : PdfStream
	{
		protected PdfRenderingSurface nextManager;
		protected long nameHeader;
		protected long addressCollection;

		internal NodeEditor(PdfRenderingSurface parentOptions)
		{
			this.nextManager = parentOptions;
			this.addressCollection = 0;
		}

		internal PdfRenderingSurface PublishAspect
		{
			get
			{
				return nextManager;
			}
		}

		/// <summary>
		/// Gets length of data
		/// <br>Unit of data is byte</br>
		/// </summary>
		public override long Length { get { return this.nameHeader; } }

		/// <summary>
		/// Gets or sets position in data.
		/// </summary>
		public override long Position
		{
			get { return addressCollection; }
			set
			{
				// Setting the position is ignored while the length is zero; values past the end
				// are clamped to the length.
				if (nameHeader > 0)
				{
					addressCollection = value > nameHeader ? nameHeader : value;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the current stream supports reading.
		/// </summary>
		public override bool CanRead { get { return true; } }

		/// <summary>
		/// Gets a value indicating whether the current stream supports writing.
		/// </summary>
		public override bool CanWrite { get { return false; } }

		/// <summary>
		/// Gets a value indicating whether the current stream supports seeking.
		/// </summary>
		public override bool CanSeek { get { return true; } }

		/// <summary>
		/// Reads a byte from the current stream and advances the position within the stream by one byte.
		/// </summary>
		public override int ReadByte()
		{
			// Single-byte reads always report end of stream; use Read instead.
			return -1;
		}

		/// <summary>
		/// Writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
		}

		/// <summary>
		/// Writes a byte to the current stream and advances the current position within the stream by one byte.
		/// </summary>
		public override void WriteByte(byte value)
		{
		}

		/// <summary>
		/// Sets the length of the current stream.
		/// </summary>
		public override void SetLength(long value)
		{
		}

		/// <summary>
		/// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
		/// </summary>
		public override void Flush()
		{
		}

		/// <summary>
		/// Sets the position within the current stream.
		/// </summary>
		public override long Seek(long offset, SeekOrigin origin)
		{
			// The result is always clamped to the range 0 to length. With SeekOrigin.End the
			// offset is added, so a negative offset moves back from the end.
			switch (origin)
			{
				case SeekOrigin.Begin:
				{
					addressCollection = offset;
					break;
				}
				case SeekOrigin.Current:
				{
					addressCollection += offset;
					break;
				}
				case SeekOrigin.End:
				{
					addressCollection = nameHeader + offset;
					break;
				}
			}

			if (addressCollection < 0)
			{
				addressCollection = 0;
			}

			if (addressCollection > nameHeader)
			{
				addressCollection = nameHeader;
			}

			return addressCollection;

		}

		/// <summary>
		/// Always reports that no byte is available.
		/// </summary>
		public override int Peek()
		{
			return -1;
		}
	}
}
