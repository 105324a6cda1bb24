/*
 * Implements a strip-based grey surface in which each row is its own byte array and each pixel
 * takes two bytes, a grey level followed by alpha. Constructors pass geometry to the base and
 * allocate strips only when none are supplied. The overrides fill, recolour, crop or rescale alpha
 * by walking every row two bytes at a time.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class Vector : PdfStripRenderingSurface<byte>
	{
		internal Vector(int lockInstance, int firstCancel)
			: this(0, 0, lockInstance, firstCancel)
		{
		}

		internal Vector()
			: this(0, 0, 0, 0)
		{
		}

		internal Vector(int lockInstance, int firstCancel, int childSession, int versionList)
			: this(null, lockInstance, firstCancel, childSession, versionList)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Vector(byte[][] lockInstance, int firstCancel, int childSession, int versionList, int parentColor)
			: base(lockInstance, firstCancel, childSession, versionList, parentColor)
		{
			type = PdfRenderingSurfaceType.Gray8;
			// Two bytes per pixel: grey at the even index and alpha at the next.
			pixelSize = 2;
			
			// Allocates strips only when the caller supplied none.
			if(lockInstance == null)
				DisposeContext(firstCancel, childSession, versionList, parentColor);

			hasAlphaChannel = true;
			this.channelCount = 1;
		}

		internal override void CloneQueue(int lockInstance)
		{
			this.childFilter = new CommandOptions[lockInstance];
			for (int i = 0; i < lockInstance; i++)
			{
				childFilter[i] = new CommandOptions(this);
			}
		}

		internal override void DisposeContext(int lockInstance, int firstCancel, int childSession, int versionList)
		{
			base.DisposeContext(lockInstance, firstCancel, childSession, versionList);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Grey is the integer mean of the colour, so (255,0,0) gives 85.
			byte gray = (byte)(((r + g + b) / 3));
			byte[][] bitmap = Bitmap;
			foreach (byte[] bytes in bitmap)
			{
				for (int j = 0; j < bytes.Length; j += pixelSize)
				{
					bytes[j] = gray;
					bytes[j + 1] = a;
				}
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 0xFF);
			byte g = (byte)((argb >> 8) & 0xFF);
			byte b = (byte)(argb & 0xFF);
			byte gray = (byte)(((r + g + b) / 3));

			foreach (byte[] bytes in this.Bitmap)
			{
				for (int i = 0; i < bytes.Length; i += pixelSize)
				{
					// Only pixels with non-zero alpha are recoloured; fully transparent pixels
					// keep their grey.
					if (bytes[i + 1] != 0)
						bytes[i] = gray;
				}
			}
		}

		internal override void EnableStub()
		{
		}

		internal override bool SelectFile(int lockInstance, int firstCancel)
		{
			byte[][] bitmap = Bitmap;
			// True when there are at least firstCancel rows and the first row holds lockInstance
			// pixels. Only the first row's length is checked.
			return (bitmap.Length < firstCancel) ? false : !(bitmap[0].Length < lockInstance * pixelSize);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			Vector maintenanceList = new Vector(x, y, width, height);
			if (copyData)
			{
				byte[][] tempBitmap = Bitmap;
				byte[][] maintenanceBitmap = maintenanceList.Bitmap;
				for (int i = 0; i < height; i++)
				{
					byte[] t1 = tempBitmap[y - Bounds.Y1 + i];
					// Column offsets and lengths are doubled for the two bytes per pixel, and the
					// rectangle must lie inside Bounds.
					int index1 = (x - Bounds.X1) * 2;

					byte[] t2 = maintenanceBitmap[i];

					int length = width * 2;

					Array.Copy(t1, index1, t2, 0, length);
				}
			}
			return maintenanceList;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			foreach (byte[] bytes in Bitmap)
			{
				for (int j = 0; j < bytes.Length; j += 2)
				{
					// Scales alpha by roughly alpha/256. A value of 200 scaled by 128 gives
					// (255+25600)>>8=100, and 255 scaled by 255 stays 255.
					bytes[j + 1] = (byte)(((255 + bytes[j + 1] * alpha)) >> 8);
				}
			}
		}
	}
}
