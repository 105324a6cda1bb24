/*
 * Implements a two-channel byte surface in which each pixel is a gray byte followed by an alpha
 * byte, stored row by row. Every constructor ends in ListCondition, which sizes the buffer and
 * sets Bounds. Color inputs are reduced to gray by averaging red, green and blue.
 */
using System;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;

namespace SeldaZo
{
	internal class ResourceToken : PdfByteRenderingSurface
	{
		internal ResourceToken(int width, int height) : this(0, 0, width, height)
		{
			// Only this constructor sets hasAlphaChannel.
			hasAlphaChannel = true;
		}

		internal ResourceToken()
		{
			ListCondition(0, 0, 0, 0);
		}

		internal ResourceToken(int x, int y, int width, int height)
		{
			ListCondition(x, y, width, height);
		}

		internal override void ListCondition(int x, int y, int width, int height)
		{
			this.bitmap = new byte[width * height * 2];
			channelCount = 2;
			type = PdfRenderingSurfaceType.Gray8;
			this.Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void TestAssembly(int count)
		{
			this.generatorDisposed = new SymbolSet[count];

			for (int k = 0; k < count; k++)
			{
				this.generatorDisposed[k] = new SymbolSet(this);
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 0xFF);
			byte g = (byte)((argb >> 08) & 0xFF);
			byte b = (byte)((argb >> 00) & 0xFF);
			// Gray is the plain mean, so pure red (255,0,0) gives 85.
			byte l = (byte)((r + g + b) / 3);
			for (int y = 0; y < this.Width * this.Height * 2; y += 2)
			{
				// The odd byte holds alpha, so only pixels with nonzero alpha are recolored.
				if (this.bitmap[y + 1] != 0)
					this.bitmap[y] = l;
			}
		}

		internal override void DeployOutline()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ResourceToken returnValue = new ResourceToken(x, y, width, height);

			if (copyData)
			{
				// Each row copies width*2 bytes from ((y - Y1 + row)*Width + (x - X1))*2, so x =
				// X1+1, y = Y1 starts row 0 at byte 2.
				for (int row = 0; row < height; row++)
					Array.Copy(this.bitmap, (((y - this.Bounds.Y1 + row) * this.Width) + (x - this.Bounds.X1)) * 2, returnValue.bitmap, (((row) * width)) * 2, width * 2);
			}

			return returnValue;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte l = (byte)((r + g + b) / 3);

			for (int i = 0; i < this.bitmap.Length; i += 2)
			{
				this.bitmap[i] = l;
				this.bitmap[i + 1] = a;
			}
		}

		internal override void ClearDisk(Stream stream)
		{
			// This writes Width*Height*2 bytes, which can be fewer than the buffer holds.
			stream.Write(this.bitmap, 0, this.Width * this.Height * 2);
		}

		internal override bool UpdateWindow(int width, int height)
		{
			// A 10x10 window needs 200 bytes.
			return ((width * height * 2) <= this.bitmap.Length);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < this.bitmap.Length; i += 2)
			{
				// Alpha is scaled by alpha/256 after adding 255, so 255 with 255 stays 255 (65280
				// >> 8).
				this.bitmap[i + 1] = (byte)((255 + (this.bitmap[i + 1] * alpha)) >> 8);
			}
		}
	}
}
