/*
 * Holds gray pixels as two bytes each, gray value then alpha, in an array of width*height*2 bytes.
 * Incoming colors become gray by averaging r, g and b with integer division. For example, 255,0,0
 * gives 85. Every constructor allocates through IncreaseXmlFile; only the width/height constructor
 * also sets hasAlphaChannel.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
	internal class ControlService : PdfByteRenderingSurface
	{
		internal ControlService(int width, int height) : this(0, 0, width, height)
		{
			this.hasAlphaChannel = true;
		}

		internal ControlService()
		{
			this.IncreaseXmlFile(0, 0, 0, 0);
		}

		internal ControlService(int x, int y, int width, int height)
		{
			this.IncreaseXmlFile(x, y, width, height);
		}

		internal override void IncreaseXmlFile(int x, int y, int width, int height)
		{
			// Replaces the buffer, so earlier pixels are lost.
			this.bitmap = new byte[width * height * 2];
			this.channelCount = 2;
			this.type = PdfRenderingSurfaceType.Gray8;
			base.Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void ListAssembly(int length)
		{
			this.variableHeader = new OutlineTree[length];
			for (int i = 0; i < length; i++)
			{
				this.variableHeader[i] = new OutlineTree(this);
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte red = (byte)((argb >> 16 & 255));
			byte green = (byte)((argb >> 8 & 255));
			byte blue = (byte)((argb & 255));
			byte gray = (byte)(((int)red + (int)green + (int)blue) / 3);
			for (int i = 0; i < this.Width * this.Height * 2; i += 2)
			{
				// Only pixels with nonzero alpha get the new gray; fully transparent pixels keep
				// theirs.
				if (this.bitmap[i + 1] != 0)
				{
					this.bitmap[i] = gray;
				}
			}
		}

		internal override void PrintFile()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ControlService result = new ControlService(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// Same offset as the four-byte surfaces, but with two bytes per pixel,
					// relative to this surface's bounds.
					Array.Copy(this.bitmap, ((y - base.Bounds.Y1 + i) * this.Width + (x - base.Bounds.X1)) * 2, result.bitmap, i * width * 2, width * 2);
				}
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte gray = (byte)(((int)r + (int)g + (int)b) / 3);
			for (int i = 0; i < this.bitmap.Length; i += 2)
			{
				this.bitmap[i] = gray;
				// Every pixel gets the averaged gray and the given alpha as is.
				this.bitmap[i + 1] = a;
			}
		}

		internal override void RebuildPackage(Stream stream)
		{
			// Writes Width*Height*2 bytes, which is the whole two-byte-per-pixel
			// buffer.
			stream.Write(this.bitmap, 0, this.Width * this.Height * 2);
		}

		internal override bool TestToolbar(int width, int height)
		{
			// Tells whether a width by height image fits in the current two-byte-per-pixel buffer.
			return width * height * 2 <= this.bitmap.Length;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < this.bitmap.Length; i += 2)
			{
				// Scales alpha roughly by alpha/256, rounded up by 255: 255 with 128 gives
				// (255+32640)>>8=128, and 255 with 255 stays 255.
				this.bitmap[i + 1] = (byte)((255 + (int)this.bitmap[i + 1] * (int)alpha) >> 8);
			}
		}
	}
}
