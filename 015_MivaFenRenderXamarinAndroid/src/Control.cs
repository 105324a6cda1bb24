/*
 * Streams a black-and-white strip surface's packed bitmap as raw bytes, with the data stored
 * across several byte arrays of stripSize bytes each. Read maps the stream position to a strip and
 * an offset, then copies across strip boundaries.
 */
using System;



using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class Control : BookmarkTree
	{
		#region Control
		internal Control(PdfBlackWhiteStripRenderingSurface surface)
			: base(surface)
		{
			previousReason = (surface.Width + 7) / 8 * surface.Height;

		}
		#endregion

        private int stripSize;

        internal int ListControl
        {
            get { return stripSize; }
            set { stripSize = value; }
        }

		#region int Read(byte[] buffer, int offset, int count)
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (previousReason == 0 || fontHeader == previousReason)
				return 0;

			int len = (int)Math.Min(previousReason - fontHeader, count);

			PdfBlackWhiteStripRenderingSurface rs = wrapperHandle as PdfBlackWhiteStripRenderingSurface;
			
			byte[][] bitmap = rs.Bitmap;
			long index = fontHeader;


			// ListControl must be set first: with stripSize 100, position 250 maps to strip 2,
			// offset 50.
			int strip = (int)(index / stripSize);
			int internalIndex = (int)(index % stripSize);

			// The position advances by the full len before the copy starts.
			fontHeader += len;
			int toCopy;
			int remaining = len;

			while (remaining > 0)
			{
				toCopy = Math.Min(remaining, stripSize - internalIndex);
				Array.Copy(bitmap[strip], internalIndex, buffer, offset, toCopy);

				remaining -= stripSize - internalIndex;
				strip++;
				internalIndex = 0;
				offset += toCopy;
			}

			return len;
		}
		#endregion
	}
}
