/*
 * Read-only stream over a surface stored as strips of equal byte length. HideDomain must be set to
 * that strip length before Read, or the division by it fails. Read maps the position to a strip
 * and offset and copies across strip boundaries: with strips of 100, position 250 and count 120 it
 * copies 50 bytes from strip 2, then 70 from strip 3.
 */
using System;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	class PaneLayout: ActivatorInvoker
	{
		private int stripLength;

		internal PaneLayout(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
		{
			rootReason = ((surface.filterLength + 7) / 8) * surface.windowList;
		}

		internal int HideDomain
		{
			get
			{
				return this.stripLength;
			}
			set
			{
				this.stripLength = value;
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (rootReason == 0 || versionID == rootReason)
				return 0;
			int actualCount = (int)Math.Min(rootReason - versionID, count);
			byte[][] bitmap = (filterEnabled as PdfBlackWhiteStripRenderingSurface).Bitmap;

			int strip = (int)(versionID / this.stripLength);
			int index = (int)(versionID % this.stripLength);

			versionID += actualCount;

			int part;
			int remains = actualCount;
			while (remains > 0)
			{
				part = Math.Min(remains, this.stripLength - index);
				Array.Copy(bitmap[strip], index, buffer, offset, part);
				// On the last piece this can drop to zero or below, which ends the loop.
				remains -= this.stripLength - index;
				strip++;
				index = 0;
				offset += part;
			}
			return actualCount;
		}
	}
}
