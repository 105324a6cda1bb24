/*
 * Holds a gray image with alpha as rows of bytes, two bytes per pixel: gray first, then alpha.
 * Colour inputs are reduced to gray by averaging r, g and b. Every constructor chains to the one
 * taking row arrays, which has rows allocated when none are given. CreateCompatibleSurface copies
 * a sub-rectangle row by row.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ToolboxStack: PdfStripRenderingSurface<byte>
	{
		internal ToolboxStack(int width, int height): this(0, 0, width, height)
		{
		}
		
		internal ToolboxStack() : this(0, 0, 0, 0)
		{
		}
		
		internal ToolboxStack(int x, int y, int width, int height):this((byte[][])null, x, y, width, height)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ToolboxStack(byte[][] data, int x, int y, int width, int height): base(data, x, y, width, height)
		{
			type				= PdfRenderingSurfaceType.Gray8;
			pixelSize			= 2;
			
			// Given rows are used as they are; otherwise InsertResource allocates them through the
			// base class.
			if (data == null)
			{
				InsertResource(x, y, width, height);
			}
			
			hasAlphaChannel 	= true;
			channelCount		= 1;
		}

		internal override void ProcessBookmark(int count)
		{
			// Fills variableDisposed with count TextFileService objects, each bound to this
			// surface.
			variableDisposed = new TextFileService[count];
            
			for (int y = 0; y < count; y++)
			{
				variableDisposed[y] = new TextFileService(this);
			}
		}

		internal override void InsertResource(int x, int y, int width, int height)
		{
			base.InsertResource(x, y, width, height);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// An integer average: (255, 0, 0) gives 85.
			byte color 			= (byte) ((r + g + b) / 3);
		    
			foreach (byte[] group in Bitmap)
			{
				for (int i = 0; i < group.Length;)
				{
					group[i]		= color;
					group[i + 1]	= a;

					i += pixelSize;
				}
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte) ((argb >> 16) & 0xFF);
			byte g = (byte) ((argb >> 8) & 0xFF);
			byte b = (byte) (argb & 0xFF);

			byte color = (byte) ((r + g + b) / 3);

			foreach (byte[] group in Bitmap)
			{
				for (int k = 0; k < group.Length;)
				{
					// Any non-zero alpha counts here, not only 255.
					if (group[k + 1] != 0)
					{
						group[k] = color;
					}

					k += pixelSize;
				}
			}
		}

		internal override void DisposeMenuItem()
		{
		}

		internal override bool OrderBuilder(int width, int height)
		{
			byte[][] data = Bitmap;

			// Checks the row count, but only the first row's length.
			if (data.Length < height)
			{
				return false;
			}

			if (data[0].Length < width * pixelSize)
			{
				return false;
			}

			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ToolboxStack instance = new ToolboxStack(x, y, width, height);

			if (copyData)
			{
				byte[][] sourceData = Bitmap;
				byte[][] targetData = instance.Bitmap;

				for (int i = 0; i < height; i++)
				{
					// Columns count pixels, so byte offsets and lengths are doubled.
					Array.Copy(sourceData[y - Bounds.Y1 + i], (x - Bounds.X1) * 2, targetData[i], 0, width * 2);
				}
			}

			return instance;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			foreach(byte[] group in Bitmap)
			{
				for (int i = 0; i < group.Length; i += 2)
				{
					// Scales alpha by alpha / 256 with a bias of 255: 255 with 255 stays 255, and
					// 200 with 128 gives (255 + 25600) >> 8 = 100.
					group[i + 1] = (byte) ((255 + group[i + 1] * alpha) >> 8);
				}
			}
		}
	}
}
