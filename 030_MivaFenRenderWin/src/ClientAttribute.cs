using System;
using System.ComponentModel;
using System.IO;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Shading;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Gray surface with two bytes per pixel: gray level at even indexes, opacity at the following
	/// odd index.
	/// </summary>
	internal class ClientAttribute : PdfByteRenderingSurface
	{
		#region Constructors (3) 

		internal ClientAttribute(int width, int height)
			: this(0, 0, width, height)
		{
			// Redundant once the chained constructor has run, since InsertDisk does not set it
			// here.
			hasAlphaChannel = true;
		}
		
		internal ClientAttribute()
		{
			InsertDisk(0, 0, 0, 0);
		}

		internal ClientAttribute(int x, int y, int width, int height)
		{
			InsertDisk(x, y, width, height);
		}

		#endregion Constructors 

		#region Methods (9) 

		// Public Methods (3) 

		/// <summary>
		/// Adjusts alpha value of the Channel 1 of the surface bitmap.
		/// </summary>
		/// <param name="alpha">Alpha correction factor 0-255.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < bitmap.Length; i+=2)
			{
				// Scales opacity by alpha/256 with a +255 bias; e.g. opacity 255 and alpha 255
				// give (255 + 65025) >> 8 = 255, and alpha 0 gives 0.
				bitmap[i+1] = (byte)((255 + bitmap[i+1] * (int)alpha) >> 8);
			}
		}

		/// <summary>
		/// Clears the surface bitmap, fills it with specified color and 8-bit opacity.
		/// </summary>
		/// <param name="r">8-bit red component</param>
		/// <param name="g">8-bit green component</param>
		/// <param name="b">8-bit blue component</param>
		/// <param name="a">8-bit opacity</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Colour is reduced to a plain average of r, g and b; e.g. (255,0,0) gives 85.
			byte level = (byte)((r + g + b) / 3);
			for (int i = 0; i < bitmap.Length; i+=2)
			{
				bitmap[i] = level;
				bitmap[i + 1] = a;
			}
		}

		/// <summary>
		/// Creates new instance of PdfRenderingSurface and optionally copies current bitmap data to new surface at specified offset.
		/// </summary>
		/// <param name="x">Left offset.</param>
		/// <param name="y">Bottom offset.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		/// <param name="copyData">True to copy current data to new surface, false otherwise.</param>
		/// <returns>New rendering surface</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ClientAttribute result = new ClientAttribute(x, y, width, height);
			if (copyData)
			{
				for (int h = 0; h < height; h++)
				{
					Array.Copy(bitmap, ((y - Bounds.Y1 + h) * Width + (x - Bounds.X1)) * 2, result.bitmap, h * width * 2, width * 2);
				}
			}

			return result;
		}

		// Other Methods (6) 

		internal override void InsertDisk(int x, int y, int width, int height)
		{
			bitmap = new byte[width * height * 2];
			channelCount = 2;
			type = PdfRenderingSurfaceType.Gray8;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void BatchBuildWindow(int count) 
		{
			uriLength = new ResourceList[count];
			for (int r = 0; r < count; r++)
			{
				uriLength[r] = new ResourceList(this);
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 0xFF);
			byte g = (byte)((argb >> 8) & 0xFF);
			byte b = (byte)(argb & 0xFF);

			byte gray = (byte)((r + g + b) / 3);
			for (int i = 0; i < Width * Height * 2; i += 2)
			{
				// Only pixels with non-zero opacity are recoloured; opacity itself is left
				// unchanged.
				if (bitmap[i + 1] != 0)
				{
					bitmap[i] = gray;
				}
			}
		}

		internal override void TestEditor()
		{
		}

		internal override void ListMethod(Stream stream)
		{
			// Writes Width*Height*2 bytes from the start of the interleaved array, covering
			// both gray level and opacity for every pixel.
			stream.Write(bitmap, 0, Width * Height * 2);
		}

		internal override bool ViewVector(int width, int height)
		{
			return width * height * 2 <= bitmap.Length;
		}

		#endregion Methods 

	}
}
