using System.Linq;
using System.IO;

using MivaFen;
using MivaFen.Core;
using MivaFen.Resources;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Represents base class for all streams, which gets data from rendering surfaces.
	/// </summary>
	internal abstract class XmlFileTree : PdfStream
	{
		#region Members (3) 

		// Protected Members (3) 

		protected PdfRenderingSurface wrapperInitialized;

		/// <summary>
		/// Total length in bytes, set by derived classes.
		/// </summary>
		protected long fontCollection;
		/// <summary>
		/// Current read position in bytes, kept between 0 and the length.
		/// </summary>
		protected long handlerDisposed;

		#endregion Members 

		#region Constructors (1) 

		// Internal Constructors (1) 

		internal XmlFileTree(PdfRenderingSurface surface)
		{
			wrapperInitialized = surface;
			handlerDisposed = 0;
		}

		#endregion Constructors 

		#region Properties (6) 

		// Internal Properties (1) 

		internal PdfRenderingSurface ProcessRegistry
		{
			get
			{
				return wrapperInitialized;
			}
		}

		// Public Properties (5) 

		/// <summary>
		/// Gets the length in bytes of the stream.
		/// </summary>
		public override long Length
		{
			get { return fontCollection; }
		}

		/// <summary>
		/// Gets or sets the current position within the stream.
		/// </summary>
		public override long Position
		{
			get
			{
				return handlerDisposed;
			}
			set
			{
				// With zero length, setting Position is ignored; otherwise values past the end are
				// clamped to the length.
				if (fontCollection > 0)
				{
					handlerDisposed = value <= fontCollection ? value : fontCollection;
				}
			}
		}

		/// <summary>
		/// Gets value which indicates if this stream supports reading.
		/// </summary>
		public override bool CanRead
		{
			get { return true; }
		}

		/// <summary>
		/// Gets value which indicates if this stream supports writing.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}

		/// <summary>
		/// Gets value which indicates if this stream supports seeking.
		/// </summary>
		public override bool CanSeek
		{
			get { return true; }
		}

		#endregion Properties 

		#region Methods (7) 

		// Public Methods (7) 

		/// <summary>
		/// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
		/// </summary>
		public override void Flush()
		{
		}

		/// <summary>
		/// This method is not supported and always returns -1.
		/// </summary>
		/// <returns>Always -1.</returns>
		public override int ReadByte()
		{
			// Single-byte reads report end of stream at once, so callers must use Read.
			return -1;
		}

		/// <summary>
		/// Sets the position within the current stream.
		/// </summary>
		/// <param name="offset">A byte offset relative to the origin parameter.</param>
		/// <param name="origin">A value of type SeekOrigin indicating the reference point used to obtain the new position.</param>
		/// <returns>The new position within the current stream.</returns>
		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					handlerDisposed = offset;
					break;
				case SeekOrigin.Current:
					handlerDisposed += offset;
					break;
				case SeekOrigin.End:
					// From End the offset is added, so a negative offset moves back from the
					// end.
					handlerDisposed = fontCollection + offset;
					break;
			}

			// Results outside 0..Length are clamped rather than rejected.
			if (handlerDisposed < 0)
			{
				handlerDisposed = 0;
			}
			if (handlerDisposed > fontCollection)
			{
				handlerDisposed = fontCollection;
			}

			return handlerDisposed;
		}

		/// <summary>
		/// This method has no effect.
		/// </summary>
		/// <param name="value">New length.</param>
		public override void SetLength(long value)
		{
		}

		/// <summary>
		/// This method is not supported and always returns -1.
		/// </summary>
		/// <returns>Always -1.</returns>
		public override int Peek()
		{
			return -1;
		}

		/// <summary>
		/// This method has no effect. 
		/// </summary>
		/// <param name="buffer">A byte array.</param>
		/// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream.</param>
		/// <param name="count">The number of bytes to be written to the current stream.</param>
		public override void Write(byte[] buffer, int offset, int count)
		{
		}

		/// <summary>
		/// This method has no effect.
		/// </summary>
		/// <param name="value">A byte to write to the stream.</param>
		public override void WriteByte(byte value)
		{
		}

		#endregion Methods 
	}
}
