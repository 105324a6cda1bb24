namespace	   MivaFen.Render.Xamarin.Mac
{
	using Graphics;

	//// ----------------------------------------------------------------
	/// <summary>
	/// This class samples an image with 1, 2 or 4 bits per pixel through a palette.
	/// </summary>
	//// ----------------------------------------------------------------
	internal class TextFileManager : PathResolver
	{
		/// <summary>
		/// Bit mask for every pixel.
		/// </summary>
		int pixelMask;
		/// <summary>
		/// Count of pixels in one byte.
		/// </summary>
		int pixelsPerByte;
		/// <summary>
		/// Count of bytes in one row.
		/// </summary>
		int bytesPerRow;
		/// <summary>
		/// Count of pixels bits.
		/// </summary>
		int bitsPerPixel;

		//// ----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the TextFileManager class.
		/// </summary>
		/// <param name="image">PdfVisualImage.</param>
		/// <param name="sampler">AssistantStream.</param>
		/// <param name="palette">byte[].</param>
		/// <param name="opacity">byte.</param>
		//// ----------------------------------------------------------------
		internal TextFileManager(MivaFen.Content.PdfVisualImage image, AssistantStream sampler, byte[] palette, byte opacity) :
		base(image, sampler, palette, opacity)
		{

			// idDisposed is 1 because OpenPane indexes packed bytes itself and does not use the
			// byte stride.
			this.idDisposed = 1;

			this.bitsPerPixel = image.BitsPerComponent;
			// A depth of 0, or above 8, falls back to one pixel per byte so the division in
			// OpenPane never divides by zero.
			this.pixelsPerByte = (this.bitsPerPixel > 0 && this.bitsPerPixel <= 8) ? (8 / this.bitsPerPixel) : 1;

			switch (this.bitsPerPixel)
			{
				case 1:
					this.pixelMask = 1;
					// Rows are padded to whole bytes: a width of 10 at 1 bit gives 2 bytes per
					// row.
					this.bytesPerRow = (image.Width + 7) / 8;
					break;
				case 2:
					this.pixelMask = 3;
					this.bytesPerRow = (image.Width + 3) / 4;
					break;
				case 4:
					this.pixelMask = 15;
					this.bytesPerRow = (image.Width + 1) / 2;
					break;
				// Any other depth keeps bytesPerRow at zero, so every row reads from the first
				// bytes of the strip.
				default:
					this.pixelMask = 255;
					break;
			}
		}

		//// ----------------------------------------------------------------
		/// <summary>
		/// Gets the palette index of the point at position.
		/// </summary>
		/// <param name="x">int value.</param>
		/// <param name="y">int value.</param>
		/// <returns>palette index.</returns>
		//// ----------------------------------------------------------------
		internal override int OpenPane(int x, int y)
		{
			byte[] data = ((MivaFen.Core.PdfImageStream)(this.currentAddress.ImageStream)).Strips[0];

			// Computed as long so a large y * bytesPerRow cannot overflow; out-of-range reads
			// return palette index 0.
			long byteIndex = (long)y * this.bytesPerRow + x / this.pixelsPerByte;
			if (byteIndex < 0 || byteIndex >= data.Length)
			{
				return 0;
			}
			int pixelIndex = x % this.pixelsPerByte;
			// The leftmost pixel is in the high bits: at 2 bits, pixel 0 shifts by 6 and pixel 3
			// by 0.
			int shift = (this.pixelsPerByte - 1 - pixelIndex) * this.bitsPerPixel;

			return (data[byteIndex] >> shift) & this.pixelMask;
		}
	}

	//// ----------------------------------------------------------------
	/// <summary>
	/// This class samples an 8 bits per pixel image through a palette.
	/// </summary>
	//// ----------------------------------------------------------------
	internal class EditorManager : PathResolver
	{
		//// ----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the EditorManager class.
		/// </summary>
		/// <param name="image">PdfVisualImage.</param>
		/// <param name="sampler">AssistantStream.</param>
		/// <param name="opacity">byte.</param>
		//// ----------------------------------------------------------------
		internal EditorManager(MivaFen.Content.PdfVisualImage image, AssistantStream sampler, byte opacity) :
		base(image, sampler, image.Palette, opacity)
		{
			this.idDisposed = 1;
		}

		//// ----------------------------------------------------------------
		/// <summary>
		/// Gets the palette index of the point at position.
		/// </summary>
		/// <param name="x">int value.</param>
		/// <param name="y">int value.</param>
		/// <returns>palette index.</returns>
		//// ----------------------------------------------------------------
		internal override int OpenPane(int x, int y)
		{
			byte[] data = ((MivaFen.Core.PdfImageStream)(this.currentAddress.ImageStream)).Strips[0];
			// One byte per pixel with no row padding; the long avoids overflow, and indices out of
			// range give palette index 0.
			long index = (long)y * this.currentAddress.Width + x;
			if (index < 0 || index >= data.Length)
			{
				return 0;
			}
			return data[index];
		}
	}

	//// ----------------------------------------------------------------
	/// <summary>
	/// This class samples an image with palette.
	/// </summary>
	//// ----------------------------------------------------------------
	internal class PathResolver : DirectoryList
	{
		/// <summary>
		/// Array of BGRA colors.
		/// </summary>
		byte[] palette;

		//// ----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the PathResolver class.
		/// </summary>
		/// <param name="image">PdfVisualImage.</param>
		/// <param name="sampler">AssistantStream.</param>
		/// <param name="palette">byte[].</param>
		/// <param name="opacity">byte.</param>
		//// ----------------------------------------------------------------
		internal PathResolver(MivaFen.Content.PdfVisualImage image, AssistantStream sampler, byte[] palette, byte opacity) :
		base(image, sampler, opacity)
		{
			this.idDisposed = 1;
			this.palette = palette;
		}

		//// ----------------------------------------------------------------
		/// <summary>
		/// Gets the palette index of the point at position.
		/// </summary>
		/// <param name="x">int value.</param>
		/// <param name="y">int value.</param>
		/// <returns>palette index.</returns>
		//// ----------------------------------------------------------------
		internal virtual int OpenPane(int x, int y)
		{
			// The base returns 0 for every pixel, so it paints every pixel with palette entry 0;
			// subclasses supply the real lookup.
			return 0;
		}

		//// ------------------------------------------------------------
		/// <summary>
		/// Fills a span of pixels.
		/// </summary>
		/// <param name="pixels">destination pixels.</param>
		/// <param name="offset">start index in the destination.</param>
		/// <param name="x">x coordinate of the span.</param>
		/// <param name="y">y coordinate of the span.</param>
		/// <param name="count">count of pixels.</param>
		//// ------------------------------------------------------------
		internal override void RemoveView(int[] pixels, int offset, int x, int y, int count)
		{
			// Unlike the direct samplers, this path has no size guard, because each OpenPane
			// checks its own bounds.
			this.lastAddress.BuildAspect(x + this.logInitialized, y + this.pathLength, count);

			int imageWidth = this.currentAddress.Width;
			int imageHeight = this.currentAddress.Height;

			do
			{
				int fx = 0;
				int fy = 0;
				this.lastAddress.FindPane(ref fx, ref fy);
				// No colorHeader or nextTimer offset is applied here, so nearest sampling takes
				// the pixel that holds the point.
				int px = (fx >> 8);
				int py = (fy >> 8);

				int column = px; if (column < 0) { column = 0; } if (column >= imageWidth) { column = imageWidth - 1; }
				int row = py; if (row < 0) { row = 0; } if (row >= imageHeight) { row = imageHeight - 1; }
				// The row is flipped before the call, so OpenPane receives the stored bottom-up
				// row.
				int colorIndex = this.OpenPane(column, this.currentAddress.Height - row - 1);

				// The palette has 4 bytes per entry; an index outside it gives a fully transparent
				// black pixel.
				if (palette != null && colorIndex >= 0 && (long)colorIndex * 4 + 3 < palette.Length)
				{
					// The entry's byte 0 goes to bits 16 to 23 and byte 2 to bits 0 to 7, the same
					// order as the direct 4-channel sampler.
					pixels[offset] = (palette[colorIndex * 4 + 3] << 24) + (palette[colorIndex * 4] << 16) + (palette[colorIndex * 4 + 1] << 8) + palette[colorIndex * 4 + 2];
				}
				else
				{
					pixels[offset] = 0;
				}
				offset++;
				this.lastAddress = AssistantStream.NavigateGroup(this.lastAddress);
				count--;
			}
			while (count > 0);
		}
	}

	//// ----------------------------------------------------------------
	/// <summary>
	/// This class samples an image where each pixel has a BGRA color.
	/// </summary>
	//// ----------------------------------------------------------------
	internal class PackageTable : DirectoryList
	{
		//// ----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the PackageTable class.
		/// </summary>
		/// <param name="image">PdfVisualImage.</param>
		/// <param name="sampler">AssistantStream.</param>
		/// <param name="opacity">byte.</param>
		//// ----------------------------------------------------------------
		internal PackageTable(MivaFen.Content.PdfVisualImage image, AssistantStream sampler, byte opacity) :
		base(image, sampler, opacity)
		{
			this.idDisposed = 4;
		}

		//// ------------------------------------------------------------
		/// <summary>
		/// Fills a span of pixels.
		/// </summary>
		/// <param name="pixels">destination pixels.</param>
		/// <param name="offset">start index in the destination.</param>
		/// <param name="x">x coordinate of the span.</param>
		/// <param name="y">y coordinate of the span.</param>
		/// <param name="count">count of pixels.</param>
		//// ------------------------------------------------------------
		internal override void RemoveView(int[] pixels, int offset, int x, int y, int count)
		{

			this.lastAddress.BuildAspect(x + this.logInitialized, y + this.pathLength, count);
			byte[] imageData = ((MivaFen.Core.PdfImageStream)(this.currentAddress.ImageStream)).Strips[0];
			int imageWidth = this.currentAddress.Width;
			int imageHeight = this.currentAddress.Height;
			// Clears the span when the strip is shorter than width * height * 4 bytes, since the
			// reads below are not range checked.
			if (imageWidth <= 0 || imageHeight <= 0 || (long)imageWidth * imageHeight * this.idDisposed > imageData.Length)
			{
				if (count > 0)
				{
					System.Array.Clear(pixels, offset, count);
				}
				return;
			}
			int index;
			do
			{
				int fx = 0;
				int fy = 0;
				this.lastAddress.FindPane(ref fx, ref fy);
				int px = (fx >> 8);
				int py = (fy >> 8);

				int column = px; if (column < 0) { column = 0; } if (column >= imageWidth) { column = imageWidth - 1; }
				int row = py; if (row < 0) { row = 0; } if (row >= imageHeight) { row = imageHeight - 1; }

				index = (this.currentAddress.Height - row - 1) * imageWidth + column;
				index *= this.idDisposed;

				// Alpha comes from the image and activeLock is not applied here.
				pixels[offset] = (imageData[index + 3] << 24) + (imageData[index] << 16) + (imageData[index + 1] << 8) + imageData[index + 2];

				offset++;

				this.lastAddress = AssistantStream.NavigateGroup(this.lastAddress);
				count--;
			}
			while (count > 0);
		}
	}

	//// ----------------------------------------------------------------
	/// <summary>
	/// This class samples an image where each pixel has an RGB color.
	/// </summary>
	//// ----------------------------------------------------------------
	internal class DirectoryInfo : DirectoryList
	{
		//// ----------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the DirectoryInfo class.
		/// </summary>
		/// <param name="image">PdfVisualImage.</param>
		/// <param name="sampler">AssistantStream.</param>
		/// <param name="opacity">byte.</param>
		//// ----------------------------------------------------------
		internal DirectoryInfo(MivaFen.Content.PdfVisualImage image, AssistantStream sampler, byte opacity) :
		base(image, sampler, opacity)
		{
			this.idDisposed = 3;
		}

		//// ------------------------------------------------------------
		/// <summary>
		/// Fills a span of pixels.
		/// </summary>
		/// <param name="pixels">destination pixels.</param>
		/// <param name="offset">start index in the destination.</param>
		/// <param name="x">x coordinate of the span.</param>
		/// <param name="y">y coordinate of the span.</param>
		/// <param name="count">count of pixels.</param>
		//// ------------------------------------------------------------
		internal override void RemoveView(int[] pixels, int offset, int x, int y, int count)
		{
			this.lastAddress.BuildAspect(x + this.logInitialized, y + this.pathLength, count);
			byte[] imageData = ((MivaFen.Core.PdfImageStream)(this.currentAddress.ImageStream)).Strips[0];
			int imageWidth = this.currentAddress.Width;
			int imageHeight = this.currentAddress.Height;
			// Clears the span when the strip is shorter than width * height * 3 bytes.
			if (imageWidth <= 0 || imageHeight <= 0 || (long)imageWidth * imageHeight * this.idDisposed > imageData.Length)
			{
				if (count > 0)
				{
					System.Array.Clear(pixels, offset, count);
				}
				return;
			}

			int index;
			do
			{
				int fx = 0;
				int fy = 0;
				this.lastAddress.FindPane(ref fx, ref fy);
				int px = (fx >> 8);
				int py = (fy >> 8);

				int column = px; if (column < 0) { column = 0; } if (column >= imageWidth) { column = imageWidth - 1; }
				int row = py; if (row < 0) { row = 0; } if (row >= imageHeight) { row = imageHeight - 1; }

				index = (this.currentAddress.Height - row - 1) * imageWidth + column;
				index *= this.idDisposed;

				// The alpha is always the opacity activeLock, because the source has no alpha
				// channel.
				pixels[offset] = (this.activeLock << 24) + (imageData[index] << 16) + (imageData[index + 1] << 8) + imageData[index + 2];

				offset++;

				this.lastAddress = AssistantStream.NavigateGroup(this.lastAddress);
				count--;
			}
			while (count > 0);
		}
	}

	//// ----------------------------------------------------------------
	/// <summary>
	/// This class samples a decoded image with palette.
	/// </summary>
	//// ----------------------------------------------------------------
	internal class ProjectAttribute : FileDictionary
	{
		//// ----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the ProjectAttribute class.
		/// </summary>
		/// <param name="image">PdfVisualImage.</param>
		/// <param name="sampler">AssistantStream.</param>
		/// <param name="source">Dialog.</param>
		/// <param name="opacity">byte.</param>
		//// ----------------------------------------------------------------

		internal ProjectAttribute(MivaFen.Content.PdfVisualImage image, AssistantStream sampler, Dialog source, byte opacity) :
		base(image, sampler, source, image.Palette, opacity)
		{
			this.idDisposed = 1;
		}

		//// ----------------------------------------------------------------
		/// <summary>
		/// Gets the palette index of the point at position.
		/// </summary>
		/// <param name="x">int value.</param>
		/// <param name="y">int value.</param>
		/// <returns>palette index.</returns>
		//// ----------------------------------------------------------------
		internal override int OpenPane(int x, int y)
		{
			// Clamped to variableHandle and currentNames, but the row stride is
			// currentAddress.Width, so these must match for the index to stay in idHandle.
			if (x < 0) { x = 0; };
			if (x >= this.variableHandle) { x = this.variableHandle - 1; };
			if (y < 0) { y = 0; }
			if (y >= this.currentNames) { y = this.currentNames - 1; };

			return this.idHandle[y * this.currentAddress.Width + x];
		}
	}
}
