/*
 * Streams a black-and-white bitmap that is stored as byte strips of stripLength bytes each. Read
 * turns the running position into a strip index and an offset, and copies across strip boundaries
 * until the requested length is done. ReplaceReference must be set to a nonzero strip length
 * before Read, or the division throws.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
	internal class PackageTable : IconDesigner
	{
		internal int ReplaceReference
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

		internal PackageTable(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
		{
			this.valuesAvailable = (long)((surface.Width + 7) / 8 * surface.Height);
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (this.valuesAvailable == 0L || this.captionSet == this.valuesAvailable)
			{
				return 0;
			}
			int length = (int)Math.Min(this.valuesAvailable - this.captionSet, (long)count);
			byte[][] strips = (this.urlDisposed as PdfBlackWhiteStripRenderingSurface).Bitmap;
			// With stripLength 100 and position 250, reading starts in strip 2 at offset 50.
			int stripIndex = (int)(this.captionSet / (long)this.stripLength);
			int sourceIndex = (int)(this.captionSet % (long)this.stripLength);
			// The position moves ahead by the full length before the copy.
			this.captionSet += (long)length;
			int remaining = length;
			while (remaining > 0)
			{
				int chunk = Math.Min(remaining, this.stripLength - sourceIndex);
				Array.Copy(strips[stripIndex], sourceIndex, buffer, offset, chunk);
				// Takes away the whole rest of the strip, so the loop ends once that reaches or
				// passes the remaining count.
				remaining -= this.stripLength - sourceIndex;
				stripIndex++;
				sourceIndex = 0;
				offset += chunk;
			}
			return length;
		}

		private int stripLength;
	}
}
