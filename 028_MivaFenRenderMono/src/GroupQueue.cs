using MivaFen.Content;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Specifies a palette pixel adapter useful for preparing pixels in Mono format.
	/// </summary>
	internal class GroupQueue : StreamType
	{
		/// <summary>
		/// Specifies the palette colors.
		/// </summary>
		private byte[] palette;

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupQueue"/> class.
		/// </summary>
		/// <param name="image">The source image.</param>
		/// <param name="walker">The source coordinate walker.</param>
		/// <param name="palette">The palette.</param>
		/// <param name="componentSize">The component size in bytes.</param>
		internal GroupQueue(PdfVisualImage image, ConfigInvoker walker, byte[] palette, byte componentSize) : base(image, walker, componentSize)
		{
			// Each palette entry holds four bytes: three colour bytes, then alpha in byte 3.
			this.palette = palette;
			idAvailable = 1;
		}

		/// <summary>
		/// Resolves from the specified target.
		/// </summary>
		/// <param name="x">The source x-position.</param>
		/// <param name="y">The source y-position.</param>
		/// <returns>The index of pixel in the palette.</returns>
		internal virtual int ResolvePlugin(int x, int y)
		{
			// The base class always returns entry 0. Subclasses supply the actual index from the
			// pixel data.
			return 0;
		}

		/// <summary>
		/// Copies from the pixel matrix.
		/// </summary>
		/// <param name="pixels">The target pixels.</param>
		/// <param name="offset">The target offset.</param>
		/// <param name="x">The target x-position.</param>
		/// <param name="y">The target y-position.</param>
		/// <param name="count">The pixel count.</param>
		internal override void EnableToolbox(int[] pixels, int offset, int x, int y, int count)
		{
			// start the walk over the source.
			keywordsHandle.SplitOutline(x + reasonHandle, y + dataSet, count);
			// get the source size.
			int width = previousUserData.Width;
			int height = previousUserData.Height;

			// copy each destination pixel.
			do
			{
				// stores the palette index.
				int index;
				// calculate the location.
				int fx = 0, fy = 0;
				keywordsHandle.NavigatePlugin(ref fx, ref fy);
				// Nearest-neighbour sampling: the 8-bit fraction of the fixed-point position is
				// dropped, so there is no blending here.
				int px = fx >> 8;
				int py = fy >> 8;

				// Clamping keeps positions at or beyond the edges on the border pixel.
				if (px < 0)
					px = 0;
				if (px >= width)
					px = width - 1;
				if (py < 0)
					py = 0;
				if (py >= height)
					py = height - 1;
				// The row is flipped because source rows are stored bottom-up.
				index = ResolvePlugin(px, previousUserData.Height - py - 1);

				// store the destination pixel.
				pixels[offset] = palette[4 * index + 3] << 24 | palette[4 * index] << 16 |
					palette[4 * index + 1] << 8 | palette[4 * index + 2];

				// advance to the next pixel position of the destination.
				offset++;
				keywordsHandle = ConfigInvoker.TestServer(keywordsHandle);

				// decrease the remaining pixel count.
				count--;
			}
			while (count > 0);
		}
	}
}
