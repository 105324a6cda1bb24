/*
 * Reads a one-bit-per-pixel strip surface, whose rows are separate arrays, as one continuous byte
 * stream. FindStore must hold the row length in bytes before Read is used.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class OptionsAttribute : ActivatorLayout
	{
		private int rowLength;

		internal OptionsAttribute(PdfBlackWhiteStripRenderingSurface surface)
			: base(surface)
		{
			base.firstFont = (surface.Width + 7) / 8 * surface.Height;
		}

		internal int FindStore
		{
			get
			{
				return rowLength;
			}
			set
			{
				rowLength = value;
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (base.firstFont == 0L || base.categoryHeader == base.firstFont)
			{
				return 0;
			}
			int num = (int)Math.Min(base.firstFont - base.categoryHeader, count);
			byte[][] bitmap = (base.reasonDisposed as PdfBlackWhiteStripRenderingSurface).Bitmap;
			// Finds the row and column of the read offset. Example: rowLength 4 and offset 6 start
			// at row 1, byte 2, so a 5-byte read copies 2 bytes there and 3 bytes from row 2.
			int num2 = (int)(base.categoryHeader / rowLength);
			int num3 = (int)(base.categoryHeader % rowLength);
			base.categoryHeader += num;
			int num4 = num;
			while (num4 > 0)
			{
				int num5 = Math.Min(num4, rowLength - num3);
				Array.Copy(bitmap[num2], num3, buffer, offset, num5);
				num4 -= rowLength - num3;
				num2++;
				num3 = 0;
				offset += num5;
			}
			return num;
		}
	}
}
