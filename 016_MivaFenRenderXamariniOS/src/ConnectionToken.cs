/*
 * Exposes a strip-stored black-and-white surface as a byte stream. Read maps the linear position
 * onto strips of DetachDomain bytes each and copies across strip borders.
 */
using System;
using System.Linq;
using MivaFen;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ConnectionToken : PackageSettings
	{
		#region Private fields

		private int internalWidth;

		#endregion

		#region Constructor

		internal ConnectionToken(PdfBlackWhiteStripRenderingSurface bwImage)
			: base(bwImage)
		{
			// One bit per pixel, with rows padded to whole bytes: a width of 10 gives 2 bytes a
			// row.
			contentLength = ((bwImage.Width + 7) / 8) * bwImage.Height;
		}

		#endregion

		#region Internal Properties

		internal int DetachDomain
		{
			get
			{
				return internalWidth;
			}
			set
			{
				internalWidth = value;
			}
		}

		#endregion

		#region Public methods

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (contentLength == 0 || position == contentLength)
			{
				return 0;
			}

			int copyBytes = (int)Math.Min(contentLength - position, count);

			byte[][] mStrips = (imageBytes as PdfBlackWhiteStripRenderingSurface).Bitmap;
			// DetachDomain must be set before reading, because integer division by 0 throws.
			int srcStripIndex = (int)(position / internalWidth);
			int srcCopyIndex = (int)(position % internalWidth);

			position += copyBytes;

			int copyBytesToStrip;
			int copyCounter = copyBytes;

			// Example: with strips of 100, position 250 and count 120, this copies 50 bytes from
			// strip 2 at offset 50, then 70 bytes from strip 3.
			while (copyCounter > 0)
			{
				copyBytesToStrip = Math.Min(copyCounter, internalWidth - srcCopyIndex);

				Array.Copy(mStrips[srcStripIndex], srcCopyIndex, buffer, offset, copyBytesToStrip);

				copyCounter -= internalWidth - srcCopyIndex;

				srcStripIndex++;
				srcCopyIndex = 0;
				offset += copyBytesToStrip;
			}

			return copyBytes;
		} 

		#endregion
	}
}
