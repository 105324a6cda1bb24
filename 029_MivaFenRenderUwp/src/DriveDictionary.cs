/*
 * Backs a Gray8 rendering surface with one flat byte array holding two bytes per pixel, gray then
 * alpha, row after row. Each constructor goes through EnableOptions, which sizes the array and
 * sets the bounds. Clearing, recoloring, sub-surface copying, fading and stream output all read or
 * write that same array, so each depends on the width times height times two layout and on Bounds
 * matching it.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class DriveDictionary : PdfByteRenderingSurface
	{
		internal DriveDictionary(int logCollection, int childUrl)
			: this(0, 0, logCollection, childUrl)
		{
			// Only this constructor marks the alpha channel, after the four-argument constructor
			// has allocated the array.
			hasAlphaChannel = true;
		}

		internal DriveDictionary()
		{
			EnableOptions(0, 0, 0, 0);
		}

		internal DriveDictionary(int logCollection, int childUrl, int keywordsEnabled, int addressList)
		{
			EnableOptions(logCollection, childUrl, keywordsEnabled, addressList);
		}

		internal override void EnableOptions(int logCollection, int childUrl, int keywordsEnabled, int addressList)
		{
			// Example: a 10 by 4 surface at any origin gets 80 bytes, and Bounds spans x to x+10,
			// y to y+4.
			bitmap = new byte[keywordsEnabled * addressList * 2];
			channelCount = 2;
			type = PdfRenderingSurfaceType.Gray8;
			Bounds = new BoundingBox(logCollection, childUrl, logCollection + keywordsEnabled, childUrl + addressList);
		}

		internal override void DeleteMemory(int logCollection)
		{
			timerHandle = new VectorStream[logCollection];
			for (int a = 0; a < logCollection; a++)
				timerHandle[a] = new VectorStream(this);
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte a = (byte)((argb >> 16) & 0xff);
			byte b = (byte)((argb >> 8) & 0xff);
			byte c = (byte)(argb & 0xff);
			// Gray is the plain integer average of red, green and blue; red 255, green 0, blue 0
			// gives 85.
			byte d = (byte)((a + b + c) / 3);

			for (int e = 0; e < Width * Height * 2; e += 2)
			{
				// Pixels whose alpha byte is zero keep their old gray value.
				if (bitmap[e + 1] != 0)
					bitmap[e] = d;
			}
		}

		internal override void ViewPartition()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			DriveDictionary a = new DriveDictionary(x, y, width, height);

			if (copyData)
			{
				for (int b = 0; b < height; b++)
					Array.Copy(bitmap, ((y - Bounds.Y1 + b) * Width + (x - Bounds.X1)) * 2, a.bitmap, b * width * 2, width * 2);
			}
			return a;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte c = (byte)((r + g + b) / 3);

			for (int d = 0; d < bitmap.Length; d += 2)
			{
				bitmap[d] = c;
				bitmap[d + 1] = a;
			}
		}

		internal override void OpenFunction(System.IO.Stream logCollection)
		{
			// Writes Width * Height * 2 bytes, the gray and alpha pair of every pixel.
			logCollection.Write(bitmap, 0, Width * Height * 2);
		}

		internal override bool SelectIcon(int logCollection, int childUrl)
		{
			// Reports whether a logCollection by childUrl area still fits in the existing array at
			// two bytes per pixel.
			return logCollection * childUrl * 2 <= bitmap.Length;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int a = 0; a < bitmap.Length; a += 2)
				bitmap[a + 1] = (byte)((255 + bitmap[a + 1] * alpha) >> 8);
		}
	}
}
