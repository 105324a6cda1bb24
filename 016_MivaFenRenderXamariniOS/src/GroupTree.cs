/*
 * Surface with two bytes per pixel: a gray value at even offsets and its alpha at the next odd
 * offset. Colors given to it are turned into gray by averaging r, g and b. Alpha is kept in its
 * own byte, which AdjustAlpha scales and SetColorForOpaquePixels tests.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class GroupTree : PdfByteRenderingSurface
	{
		#region Constructors

		internal GroupTree(int previousOutput, int activeLock) : this(0, 0, previousOutput, activeLock)
		{
			// The only constructor that sets hasAlphaChannel; DetachMenuItem does not set it.
			hasAlphaChannel = true;
		}

		internal GroupTree() : base()
		{
			DetachMenuItem(0, 0, 0, 0);
		}

		internal GroupTree(int previousOutput, int activeLock, int lastNames, int firstColor) : base()
		{
			DetachMenuItem(previousOutput, activeLock, lastNames, firstColor);
		}

		#endregion

		#region Internal Methods

		internal override void DetachMenuItem(int previousOutput, int activeLock, int lastNames, int firstColor)
		{
			// Allocates width*height*2 zeroed bytes, so every pixel starts black and fully
			// transparent.
			bitmap = new byte[lastNames * firstColor * 2];
			channelCount = 2;
			type = PdfRenderingSurfaceType.Gray8;
			Bounds = new BoundingBox(previousOutput, activeLock, previousOutput + lastNames, activeLock + firstColor);
		}

		internal override void ResolveReference(int previousOutput)
		{
			this.nextCategory = new AssistantDictionary[previousOutput];
			for (int a = 0; a < previousOutput; a++)
				nextCategory[a] = new AssistantDictionary(this);
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 0xff);
			byte g = (byte)((argb >> 8) & 0xff);
			byte b = (byte)((argb) & 0xff);

			// Integer average; argb 0xFF3060C0 gives (48+96+192)/3 = 112.
			byte val = (byte)((r + g + b) / 3);
			for (int a = 0; a < Width * Height * 2; a+=2)
			{
				// Any nonzero alpha counts, so partially transparent pixels are recolored too.
				if (bitmap[a + 1] != 0)
					bitmap[a] = val;
			}
		}

		/// <summary>
		/// Nothing to do for this surface.
		/// </summary>
		internal override void BatchBuildMethod()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			GroupTree compatibleSurface = new GroupTree(x, y, width, height);
			if (copyData)
			{
				for (int a = 0; a < height; a++)
				{
					// Row offsets are relative to the Bounds origin, at two bytes per pixel.
					Array.Copy(bitmap, ((y - Bounds.Y1 + a) * Width + (x - Bounds.X1)) * 2, compatibleSurface.bitmap, a * width * 2, width * 2);
				}
			}
			return compatibleSurface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte val = (byte)((r + g + b) / 3);
			for (int z = 0; z < bitmap.Length; z += 2)
			{
				bitmap[z] = val;
				bitmap[z + 1] = a;
			}
		}

		#endregion

		#region Internal Methods

		internal override void DisconnectImage(Stream previousOutput)
		{
			// Writes all Width*Height*2 bytes of a buffer that holds two bytes per pixel.
			previousOutput.Write(bitmap, 0, Width * Height * 2);
		}

		internal override bool HideReference(int previousOutput, int activeLock)
		{
			// Capacity check at two bytes per pixel.
			return previousOutput * activeLock * 2 <= bitmap.Length;
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int a = 0; a < bitmap.Length; a += 2)
			{
				// Multiplies alpha by alpha/256 with a rounding bias. An alpha of 255 scaled by
				// 128 gives (255+32640)>>8 = 128.
				bitmap[a + 1] = (byte)((byte.MaxValue + (bitmap[a + 1] * alpha)) >> 8);
			}
		}


		#endregion
	}
}
