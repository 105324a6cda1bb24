/*
 * Backs a Gray8 strip surface that keeps one byte array per row, two bytes per pixel, gray then
 * alpha. Every constructor ends in the five-argument one, which allocates rows through
 * EnableOptions only when none are supplied. Clearing, recoloring, fading and sub-surface copying
 * walk those rows, stepping by pixelSize where they use it.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class TextFileStream : PdfStripRenderingSurface<byte>
	{
		internal TextFileStream(int logCollection, int childUrl)
			: this(0, 0, logCollection, childUrl)
		{
		}

		internal TextFileStream()
			: this(0, 0, 0, 0)
		{
		}

		internal TextFileStream(int logCollection, int childUrl, int keywordsEnabled, int addressList)
			: this(null, logCollection, childUrl, keywordsEnabled, addressList)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			byte[][] a = Bitmap;

			foreach (byte[] b in a)
				for (int c = 0; c < b.Length; c += 2)
					b[c + 1] = (byte)((255 + b[c + 1] * alpha) >> 8);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TextFileStream(byte[][] logCollection, int childUrl, int keywordsEnabled, int addressList, int nameInstance)
			: base(logCollection, childUrl, keywordsEnabled, addressList, nameInstance)
		{
			type = PdfRenderingSurfaceType.Gray8;
			// Each pixel spans two bytes even though channelCount is 1, because the alpha byte
			// sits beside the gray byte.
			pixelSize = 2;

			// Only when no rows are supplied is EnableOptions called to allocate them.
			if (logCollection == null)
				EnableOptions(childUrl, keywordsEnabled, addressList, nameInstance);

			hasAlphaChannel = true;
			channelCount = 1;
		}

		internal override void DeleteMemory(int logCollection)
		{
			// Makes one ActivatorSet per requested slot, each bound to this surface.
			timerHandle = new ActivatorSet[logCollection];
			for (int a = 0; a < logCollection; a++)
				timerHandle[a] = new ActivatorSet(this);
		}

		internal override void EnableOptions(int logCollection, int childUrl, int keywordsEnabled, int addressList)
		{
			base.EnableOptions(logCollection, childUrl, keywordsEnabled, addressList);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Gray is the integer average of red, green and blue; 30, 60, 90 gives 60.
			byte c = (byte)((r + g + b) / 3);
			byte[][] d = Bitmap;

			foreach (byte[] e in d)
			{
				for (int f = 0; f < e.Length; f += pixelSize)
				{
					e[f] = c;
					e[f + 1] = a;
				}
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte a = (byte)((argb >> 16) & 0xff);
			byte b = (byte)((argb >> 8) & 0xff);
			byte c = (byte)(argb & 0xff);
			byte d = (byte)((a + b + c) / 3);

			byte[][] f = Bitmap;

			foreach (byte[] g in f)
			{
				for (int h = 0; h < g.Length; h += pixelSize)
				{
					// Pixels whose alpha byte is zero keep their old gray value.
					if (g[h + 1] != 0)
						g[h] = d;
				}
			}
		}

		internal override void ViewPartition()
		{
		}

		internal override bool SelectIcon(int logCollection, int childUrl)
		{
			byte[][] a = Bitmap;
			// The area fits when there are at least childUrl rows and the first row holds
			// logCollection pixels at pixelSize bytes; only row 0 is checked for width.
			return a.Length >= childUrl && !(a[0].Length < logCollection * pixelSize);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			TextFileStream a = new TextFileStream(x, y, width, height);

			if (copyData)
			{
				byte[][] b = Bitmap;
				byte[][] c = a.Bitmap;

				for (int d = 0; d < height; d++)
					Array.Copy(b[y - Bounds.Y1 + d], (x - Bounds.X1) * 2, c[d], 0, width * 2);
			}
			return a;
		}
	}
}
