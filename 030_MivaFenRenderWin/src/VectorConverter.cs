using System;
using System.Linq;

using MivaFen;
using MivaFen.Core;
using MivaFen.Resources;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Represents stream that reads 1-bit per pixel data from a black and white strip rendering surface.
	/// </summary>
	internal class VectorConverter : ServerSite
	{
		#region Members (1) 

		// Private Members (1) 

		private int stripSize;

		#endregion Members 

		#region Constructors (1) 

		// Internal Constructors (1) 

		internal VectorConverter(PdfBlackWhiteStripRenderingSurface surface)
			: base(surface)
		{
			// Stream length is rows rounded up to whole bytes, one bit per pixel; e.g. width 10
			// and height 4 give 2*4 = 8 bytes.
			fontCollection = (((surface.Width) + 7) / 8) * surface.Height;
		}

		#endregion Constructors 

		#region Properties (1) 

		// Internal Properties (1) 

		internal int CheckView
		{
			// Strip length in bytes, used as a divisor in Read; it must be set to a non-zero value
			// before the first read.
			get { return stripSize; }
			set { stripSize = value; }
		}

		#endregion Properties 

		#region Methods (1) 

		// Public Methods (1) 

		/// <summary>
		/// Reads specified amount of data from stream and advances the position within the stream by the number of bytes read.
		/// </summary>
		/// <param name="buffer">An array to receive read data.</param>
		/// <param name="offset">Offset.</param>
		/// <param name="count">Count of bytes to read.</param>
		/// <returns>A value that represents amount of bytes actually read.</returns>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (fontCollection == 0 || handlerDisposed == fontCollection)
			{
				return 0;
			}

			// Clamps the request to the bytes left before the end of the stream.
			int localCount = (int)Math.Min(fontCollection - handlerDisposed, (long)count);

			byte[][] bitmap = ((wrapperInitialized as PdfBlackWhiteStripRenderingSurface)).Bitmap;

			int vLine = (int)(handlerDisposed / stripSize);
			int offsetInLine = (int)(handlerDisposed % stripSize);

			// Position is advanced before copying, so an exception during the copy still leaves it
			// moved forward.
			handlerDisposed += localCount;

			int toCopy;
			int remaining = localCount;
			while (remaining > 0)
			{
				toCopy = Math.Min(remaining, stripSize - offsetInLine);
				Array.Copy(bitmap[vLine], offsetInLine, buffer, offset, toCopy);

				// Subtracts the full rest of the strip rather than toCopy; on the last pass this
				// may go below zero, which only ends the loop.
				remaining -= stripSize - offsetInLine;
				vLine ++;
				offsetInLine = 0;
				offset += toCopy;
			}
			
			return localCount;
		}

		#endregion Methods 
	}
}
