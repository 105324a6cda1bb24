/*
 * Read-only byte stream over a banded one-bit-per-pixel surface, joining rows stored as separate
 * arrays into one continuous sequence.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class DeploymentService : ActivityAttribute
	{
		private int rowLength;

		internal DeploymentService(PdfBlackWhiteStripRenderingSurface surface)
			: base(surface)
		{
			// Each row packs eight pixels per byte, rounded up: width 13 and height 4 give 2 * 4 =
			// 8 bytes.
			this.propStoreAvailable = (long)(((surface.Width + 7) / 8) * surface.Height);
		}

		/// <summary>
		/// Row stride used by Read to locate bytes; it must be set to a nonzero value before the
		/// first read.
		/// </summary>
		internal int UncheckTextFile
		{
			get
			{
				return this.rowLength;
			}
			set
			{
				this.rowLength = value;
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (this.propStoreAvailable == 0L || this.nodeCount == this.propStoreAvailable)
			{
				return 0;
			}
			int bytesToRead = (int)Math.Min(this.propStoreAvailable - this.nodeCount, (long)count);
			byte[][] rows = (this.colorHeader as PdfBlackWhiteStripRenderingSurface).Bitmap;
			int row = (int)(this.nodeCount / (long)this.rowLength);
			int column = (int)(this.nodeCount % (long)this.rowLength);
			this.nodeCount += (long)bytesToRead;
			int chunk;
			// With a stride of 10, position 25 and count 12, five bytes come from row 2 and seven
			// from row 3.
			for (int remaining = bytesToRead; remaining > 0; )
			{
				chunk = Math.Min(remaining, this.rowLength - column);
				Array.Copy(rows[row], column, buffer, offset, chunk);
				remaining -= this.rowLength - column;
				row++;
				column = 0;
				offset += chunk;
			}
			return bytesToRead;
		}
	}
}
