/*
 * Renderers that turn PDF image samples into packed ARGB ints for a span of device pixels. Each
 * CloneTeltanex starts the DeviceInvoker at the span's first pixel. For every pixel it reads the
 * source position in 8-bit fixed point, samples the image, writes one int and advances the
 * invoker. RegistryContext, RegistryConverter and SelectionLayout sum several taps weighted by a
 * signed table from currentUrl. BuilderEventArgs and DeploymentLayout blend the four neighbouring
 * pixels bilinearly. Indexed variants get palette indices from ExtractRegistry overrides, and
 * soft-mask variants render the mask span first and then overwrite each alpha byte.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	///	Internal pdf image renderer for 1, 2 and 4 bits per component indexed images with scaling.
	/// </summary>
	internal class RegistryProvider : RegistryContext
	{
		/// <summary>
		/// Same unpacking state as the nearest-neighbour 1/2/4-bit renderer, with widths taken from
		/// the cached uriList.
		/// </summary>
		int mask;
		int pixelsPerByte;
		int bytesPerRow;
		int bitsPerComponent;
		/// <summary>
		///	Internal 1, 2 and 4 bits per component indexed images renderer constructor.
		/// </summary>
		internal RegistryProvider(PdfVisualImage image, DeviceInvoker interpolator, PackageQueue kernel, byte[] palette, byte alpha)
			: base(image, interpolator, kernel, palette, alpha)
		{
			parentContainer = 1;
			this.bitsPerComponent = image.BitsPerComponent;
			this.pixelsPerByte = 8 / this.bitsPerComponent;

			switch (this.bitsPerComponent)
			{
				case 1:

					this.mask = 1;
					// Each row is padded to a whole byte: 9 pixels at 1 bit take (9 + 7) / 8 = 2
					// bytes.
					this.bytesPerRow = (uriList + 7) / 8;
				break;
				case 2:

					this.mask = 3;
					this.bytesPerRow = (uriList + 3) / 4;
				break;
				case 4:

					this.mask = 15;
					this.bytesPerRow = (uriList + 1) / 2;
				break;
				default:

					this.mask = 255;
				break;
			}
		}

		internal override int ExtractRegistry(int x, int y)
		{
			// Clamping here lets the filter loop in RegistryContext pass tap coordinates that fall
			// outside the image; edge indices are repeated.
			if (x < 0) x = 0;
			if (x >= uriList) x = uriList - 1;

			if (y < 0) y = 0;
			if (y >= pathCollection) y = pathCollection - 1;

			// Example at 4 bits (2 pixels per byte): x = 3 reads byte 1 of the row, position 1,
			// shift 0, so it takes the low nibble.
			int index = y * bytesPerRow + x / this.pixelsPerByte;
			int position = x % this.pixelsPerByte;
			int shift = (this.pixelsPerByte - 1 - position) * bitsPerComponent;
							
			return (versionCache[index] >> shift) & this.mask;
		}

		/// <summary>
		/// Unpacks a width-by-height block of indices into destination, one byte each, row-major
		/// with stride width. Source rows and columns are clamped to the image, and the rows are
		/// not flipped.
		/// </summary>
		internal override void RemoveIcon(int x, int y, int width, int height, byte[] destination)
		{
			int column, row;

			for (int i = 0; i < height; i++)
			{
				row = y + i;
				if (row < 0) row = 0;
				if (row >= pathCollection) row = pathCollection - 1;

				for (int j = 0; j < width; j++)
				{
					column = x + j;
					if (column < 0) column = 0;
					if (column >= uriList) column = uriList - 1;

					int index  = row * this.bytesPerRow + column / this.pixelsPerByte;
					int position = column % this.pixelsPerByte;
					int shift = (this.pixelsPerByte - 1 - position) * this.bitsPerComponent;
					destination[i * width + j] = (byte)((versionCache[index] >> shift) & this.mask);
				}
			}
		}
	}

	/// <summary>
	///	Internal pdf image renderer context.
	/// </summary>
	internal class RegistryContext : AssemblyScope
	{
		/// <summary>
		/// Packed sample bytes of the image's first strip, captured once at construction.
		/// </summary>
		protected byte[] versionCache;
		/// <summary>
		/// Image width and height in source pixels.
		/// </summary>
		protected int uriList, pathCollection;
		/// <summary>
		/// Palette with 4 bytes per entry, indexed by the values ExtractRegistry returns.
		/// </summary>
		protected byte[] dataCollection;
		/// <summary>
		/// Shift that scales a product of two table weights back down; the + 8192 applied with it
		/// is half of 1 &lt;&lt; 14, so the result rounds.
		/// </summary>
		protected int previousCaption = 14;
		/// <summary>
		///	Internal pdf image renderer context initialization.
		/// </summary>
		internal RegistryContext(PdfVisualImage image, DeviceInvoker interpolator, PackageQueue kernel, byte[] palette, byte alpha)
			: base(image, interpolator, kernel, alpha)
		{
			parentContainer = 1;
			dataCollection = palette;
			uriList = image.Width;
			pathCollection = image.Height;
			versionCache = (image.ImageStream as Core.PdfImageStream).Strips[0];
		}

		/// <summary>
		/// With no override every index is 0, so every pixel reads the first palette entry.
		/// </summary>
		internal virtual int ExtractRegistry(int x, int y)
		{
			return 0;
		}

		internal virtual void RemoveIcon(int x, int y, int width, int height, byte[] destination) { }

		internal override void CloneTeltanex(int[] destination, int offset, int x, int y, int count)
		{
			rootLock.SelectProcess(x + activeWindow, y + parentUri, count);

			int[] color = new int[4];
			int index = 0;
			// The filter covers support source pixels per axis. limit is that width in the table's
			// fixed-point steps, and offsetX and offsetY move the start back by half the support
			// scaled by currentCaption and firstTimer.
			uint support = this.currentUrl.ProcessPackage;
			int limit = (int)support << 8;
			int offsetX = (int)support * this.currentCaption >> 1;
			int offsetY = (int)support * this.firstTimer >> 1;

			short[] weights = this.currentUrl.DetachContext;

			do
			{
				// x and y are reused as the current fixed-point source position, so the caller's
				// values are lost after the first pixel.
				rootLock.InsertPlugin(ref x, ref y);

				x += containerList - offsetX;
				y += handlerEnabled - offsetY;
				color[0] = (color[1] = (color[2] = (color[3] = 8192)));
				int startRow = y >> 8;
				// The starting table position comes from the distance to the next pixel boundary.
				// For example, support 2 gives limit 512, and with containerLength 256 and x & 255
				// = 64, weightX starts at 191 * 256 >> 8 = 191. Taps then fall at 191 and 447
				// before 703 reaches the limit, so two columns are read.
				int weightY = ((255 - (y & 255)) * this.propStoreLength >> 8);
				int weightSum = 0;
				int startColumn = x >> 8;
				int weightX = ((255 - (x & 255)) * this.containerLength >> 8);

				int startWeightX = weightX;

				// Rows are flipped before lookup; the ExtractRegistry override clamps the
				// coordinates.
				index = ExtractRegistry(startColumn, pathCollection - startRow - 1);
				int column = startColumn;
				int row = startRow;

				while (true)
				{
					int rowWeight = (int)weights[weightY];
					weightX = startWeightX;
					while (true)
					{
						// The weight is separable: the row weight times the column weight, rounded
						// back to table scale.
						int weight = (rowWeight * weights[weightX] + 8192 >> this.previousCaption);
						color[0] += (int)this.dataCollection[index * 4] * weight;
						color[1] += (int)this.dataCollection[index * 4 + 1] * weight;
						color[2] += (int)this.dataCollection[index * 4 + 2] * weight;
						color[3] += (int)this.dataCollection[index * 4 + 3] * weight;
						weightSum += weight;
						weightX += containerLength;

						// The index for the next column is fetched only when another tap remains,
						// so no read happens past the last tap.
						if (weightX >= limit) break;


						column++;


						// The column moves one source pixel per tap while the table position moves
						// containerLength.
						index = ExtractRegistry(column, pathCollection - row - 1);
					}

					weightY += propStoreLength;
					// After the last row tap, the column restarts at startColumn and the next
					// row's first index is fetched.
					if (weightY >= limit) break;

					column = startColumn;
					row++;				

					index = ExtractRegistry(column, pathCollection - row - 1);				
				}

				// Dividing by the summed weights normalises the result even when the table weights
				// do not add up to a whole. weightSum stays nonzero only when at least one tap
				// weight is nonzero.
				color[0] /= weightSum;
				color[1] /= weightSum;
				color[2] /= weightSum;
				color[3] /= weightSum;

				// The table holds signed shorts, so negative lobes can push a channel below 0 or
				// above 255; all four channels are clamped.
				if (color[0] < 0) color[0] = 0;
				if (color[1] < 0) color[1] = 0;
				if (color[2] < 0) color[2] = 0;
				if (color[3] < 0) color[3] = 0;
				if (color[3] > 255) color[3] = 255;

				// Alpha is clamped to 255 first and then scaled by wrapperHandle: (a * w + 255) >>
				// 8, so a = 255 and w = 255 gives 255.
				color[3] = (color[3] * this.wrapperHandle + 255 >> 8);
				if (color[0] > 255) color[0] = 255;
				if (color[1] > 255) color[1] = 255;
				if (color[2] > 255) color[2] = 255;

				// Palette bytes 0, 1, 2 and 3 land in bits 16, 8, 0 and 24 respectively.
				destination[offset] = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + (color[2]);
				offset++;

				rootLock = DeviceInvoker.ExtractStore(rootLock);
				count--;

			} while (count > 0);
		}
	}

	/// <summary>
	///	Internal 4 component images with soft mask and scaling renderer.
	/// </summary>
	internal class RegistryConverter : AssemblyScope
	{
		/// <summary>
		/// Optional renderer whose output for the same span supplies the alpha channel.
		/// </summary>
		PackageDesigner softMask;
		protected byte[] versionCache;
		protected int uriList, pathCollection;
		protected int previousCaption = 14;
		/// <summary>
		///	Internal 4 component images with soft mask and scaling renderer constructor.
		/// </summary>
		internal RegistryConverter(PdfVisualImage image, DeviceInvoker interpolator, PackageQueue kernel, byte alpha, PackageDesigner mask)
			: base(image, interpolator, kernel, alpha)
		{
			parentContainer = 4;
			uriList = image.Width;
			pathCollection = image.Height;
			softMask = mask;
			versionCache = (image.ImageStream as Core.PdfImageStream).Strips[0];
		}

		internal override void CloneTeltanex(int[] destination, int offset, int x, int y, int count)
		{
			rootLock.SelectProcess(x + activeWindow, y + parentUri, count);

			int[] color = new int[4];
			int index = 0;
			// The first written slot is saved so that the mask pass can revisit the span after
			// offset has moved on.
			int start = offset;
			uint support = currentUrl.ProcessPackage;
			int limit = (int)support << 8;
			int offsetX = ((int)support * currentCaption) >> 1;
			int offsetY = ((int)support * firstTimer) >> 1;
			short[] weights = currentUrl.DetachContext;
			int[] maskValues = new int[count];
			// The mask is rendered before the loop because the loop overwrites x and y with
			// fixed-point positions. Its values go into a separate buffer sized to count.
			if (softMask != null) softMask.CloneTeltanex(maskValues, 0, x, y, count);

			do
			{
				rootLock.InsertPlugin(ref x, ref y);

				x += containerList - offsetX;
				y += handlerEnabled - offsetY;
				color[0] = (color[1] = (color[2] = (color[3] = 8192)));
				int startRow = y >> 8;
				int weightY = ((255 - (y & 255)) * propStoreLength) >> 8;
				int weightSum = 0;
				int startColumn = x >> 8;
				int weightX = ((255 - (x & 255)) * containerLength) >> 8;
				int startWeightX = weightX;
				int column = startColumn;
				int row = startRow;
				int clampedColumn = column;
				int clampedRow = row;

				while (true)
				{
					clampedRow = row;
					if (clampedRow < 0) clampedRow = 0;
					else if (clampedRow >= pathCollection) clampedRow = pathCollection - 1;

					int rowWeight = weights[weightY];
					weightX = startWeightX;

					while (true)
					{
						clampedColumn = column;
						if (clampedColumn < 0) clampedColumn = 0;
						else if (clampedColumn >= uriList) clampedColumn = uriList - 1;
						// Clamping happens here rather than in a callee, and rows are flipped;
						// each pixel spans 4 bytes.
						index = ((pathCollection - clampedRow - 1) * uriList + clampedColumn) * parentContainer;

						int weight = (rowWeight * weights[weightX] + 8192 >> previousCaption);
						color[0] += (int)versionCache[index] * weight;
						color[1] += (int)versionCache[index + 1] * weight;
						color[2] += (int)versionCache[index + 2] * weight;
						color[3] += (int)versionCache[index + 3] * weight;
						weightSum += weight;
						weightX += containerLength;

						if (weightX >= limit) break;

						column++;
					}

					weightY += propStoreLength;
					if (weightY >= limit) break;

					column = startColumn;
					row++;
				}

				color[0] /= weightSum;
				color[1] /= weightSum;
				color[2] /= weightSum;
				color[3] /= weightSum;

				if (color[0] < 0) color[0] = 0;
				if (color[1] < 0) color[1] = 0;
				if (color[2] < 0) color[2] = 0;
				if (color[3] < 0) color[3] = 0;
				if (color[3] > 255) color[3] = 255;
				if (color[0] > 255) color[0] = 255;
				if (color[1] > 255) color[1] = 255;
				if (color[2] > 255) color[2] = 255;

				// Alpha is scaled by wrapperHandle in the same way as the indexed filter, applied
				// after clamping.
				destination[offset] = (((color[3] * this.wrapperHandle + 255) >> 8) << 24) + (color[0] << 16) + (color[1] << 8) + (color[2]);
				offset++;

				rootLock = DeviceInvoker.ExtractStore(rootLock);
				count--;
			} while (count > 0);

			// Only the low byte of each mask value is used, scaled by wrapperHandle, and it
			// replaces the filtered alpha while the RGB bits are kept.
			if (softMask != null)
			{
				for (int i = 0; i < maskValues.Length; i++)				
					destination[start + i] = (destination[start + i] & 0xffffff) + (((((maskValues[i] & 255) * this.wrapperHandle + 255) >> 8)) << 24);				
			}
		}
	}

	/// <summary>
	///	Internal 3 component images with scaling renderer.
	/// </summary>
	internal class SelectionLayout : AssemblyScope
	{
		protected byte[] versionCache;
		protected int uriList, pathCollection;
		protected int previousCaption = 14;
		/// <summary>
		///	Internal 3 component images with scaling renderer constructor.
		/// </summary>
		internal SelectionLayout(PdfVisualImage image, DeviceInvoker interpolator, PackageQueue kernel, byte alpha)
			: base(image, interpolator, kernel, alpha)
		{
			// Three bytes per pixel with no alpha channel stored.
			parentContainer = 3;
			uriList = image.Width;
			pathCollection = image.Height;
			versionCache = (image.ImageStream as Core.PdfImageStream).Strips[0];
		}

		internal override void CloneTeltanex(int[] destination, int offset, int x, int y, int count)
		{
			rootLock.SelectProcess(x + activeWindow, y + parentUri, count);

			int[] color = new int[3];
			int index = 0;
			uint support = currentUrl.ProcessPackage;
			int limit = (int)support << 8;
			int offsetX = ((int)support * currentCaption) >> 1;
			int offsetY = ((int)support * firstTimer) >> 1;
			short[] weights = currentUrl.DetachContext;

			do
			{
				rootLock.InsertPlugin(ref x, ref y);

				x += containerList - offsetX;
				y += handlerEnabled - offsetY;
				color[0] = (color[1] = (color[2] = 8192));
				int startRow = y >> 8;
				int weightY = ((255 - (y & 255)) * propStoreLength) >> 8;
				int weightSum = 0;
				int startColumn = x >> 8;
				int weightX = ((255 - (x & 255)) * containerLength) >> 8;
				int startWeightX = weightX;
				int column = startColumn;
				int row = startRow;
				int clampedColumn = column;
				int clampedRow = row;

				while (true)
				{
					clampedRow = row;
					if (clampedRow < 0) clampedRow = 0;
					else if (clampedRow >= pathCollection) clampedRow = pathCollection - 1;

					int rowWeight = weights[weightY];
					weightX = startWeightX;

					while (true)
					{
						clampedColumn = column;
						if (clampedColumn < 0) clampedColumn = 0;
						else if (clampedColumn >= uriList) clampedColumn = uriList - 1;
						index = ((pathCollection - clampedRow - 1) * uriList + clampedColumn) * parentContainer;

						int weight = (rowWeight * weights[weightX] + 8192 >> previousCaption);
						color[0] += (int)versionCache[index] * weight;
						color[1] += (int)versionCache[index + 1] * weight;
						color[2] += (int)versionCache[index + 2] * weight;
						weightSum += weight;
						weightX += containerLength;

						if (weightX >= limit) break;

						column++;
					}

					weightY += propStoreLength;
					if (weightY >= limit) break;

					column = startColumn;
					row++;
				}

				color[0] /= weightSum;
				color[1] /= weightSum;
				color[2] /= weightSum;

				if (color[0] < 0) color[0] = 0;
				if (color[1] < 0) color[1] = 0;
				if (color[2] < 0) color[2] = 0;
				if (color[0] > 255) color[0] = 255;
				if (color[1] > 255) color[1] = 255;
				if (color[2] > 255) color[2] = 255;

				// With no source alpha the pixel is opaque, so the top byte is (255 * w + 255) >>
				// 8, which is 255 when w is 255.
				destination[offset] = ((((255 * this.wrapperHandle + 255) >> 8) << 24) + (color[0] << 16) + (color[1] << 8) + (color[2]));
				offset++;

				rootLock = DeviceInvoker.ExtractStore(rootLock);
				count--;
			} while (count > 0);
		}
	}

	/// <summary>
	///	Internal 1, 2, 4 bits per component images renderer.
	/// </summary>
	internal class DiskLayout : BuilderEventArgs
	{
		int mask;
		int pixelsPerByte;
		int bytesPerRow;
		int bitsPerComponent;
		/// <summary>
		///	Internal 1, 2 and 4 bits per component indexed images renderer constructor.
		/// </summary>
		internal DiskLayout(PdfVisualImage image, DeviceInvoker interpolator, byte[] palette, byte alpha)
			: base(image, interpolator, palette, alpha)
		{
			parentContainer = 1;
			bitsPerComponent = image.BitsPerComponent;
			this.pixelsPerByte = 8 / bitsPerComponent;

			switch (bitsPerComponent)
			{
				case 1:

					this.mask = 1;
					this.bytesPerRow = (image.Width + 7) / 8;
				break;
				case 2:

					this.mask = 3;
					this.bytesPerRow = (image.Width + 3) / 4;
				break;
				case 4:

					this.mask = 15;
					this.bytesPerRow = (image.Width + 1) / 2;
				break;
				default:

					this.mask = 255;
				break;
			}
		}

		/// <summary>
		/// Same bit unpacking as the nearest-neighbour variant, feeding the bilinear blend of
		/// BuilderEventArgs. It does not clamp; the caller clamps.
		/// </summary>
		internal override int ExtractRegistry(int x, int y)
		{
			byte[] data = (this.reasonInitialized.ImageStream as Core.PdfImageStream).Strips[0];
			int index = y * bytesPerRow + x / this.pixelsPerByte;
			int position = x % this.pixelsPerByte;
			int shift = (this.pixelsPerByte - 1 - position) * bitsPerComponent;
			return (data[index] >> shift) & this.mask;
		}
	}

	/// <summary>
	///	Internal indexed images renderer.
	/// </summary>
	internal class BitmapConverter : BuilderEventArgs
	{
		/// <summary>
		///	Internal indexed images renderer constructor.
		/// </summary>
		internal BitmapConverter(PdfVisualImage image, DeviceInvoker interpolator, byte alpha)
			: base(image, interpolator, image.Palette, alpha)
		{
			this.parentContainer = 1;
		}

		internal override int ExtractRegistry(int x, int y)
		{
			// One index byte per pixel, with a row stride equal to the image width.
			return (this.reasonInitialized.ImageStream as Core.PdfImageStream).Strips[0][y * this.reasonInitialized.Width + x];
		}
	}

	/// <summary>
	///	Internal base images renderer.
	/// </summary>
	internal class BuilderEventArgs : PackageDesigner
	{
		/// <summary>
		///	Palette entries, 4 bytes each.
		/// </summary>
		byte[] palette;

		/// <summary>
		///	Internal indexed images renderer constructor.
		/// </summary>
		internal BuilderEventArgs(PdfVisualImage image, DeviceInvoker interpolator, byte[] palette, byte alpha)
			: base(image, interpolator, alpha)
		{
			// The palette uses 4 bytes per entry and is read through the index that
			// ExtractRegistry returns.
			parentContainer = 1;
			this.palette = palette;
		}

		internal virtual int ExtractRegistry(int x, int y)
		{
			return 0;
		}

		internal override void CloneTeltanex(int[] destination, int offset, int x, int y, int count)
		{
			this.rootLock.SelectProcess(x + this.activeWindow, y + this.parentUri, count);

			int width = this.reasonInitialized.Width;
			int height = this.reasonInitialized.Height;
			int[] color = new int[4];

			do
			{
				int index;
				int fracX = 0;
				int fracY = 0;
				rootLock.InsertPlugin(ref fracX, ref fracY);
				// Moving the position back by containerList aligns it so that the integer part
				// names the upper-left of the four neighbours.
				fracX -= containerList;
				fracY -= handlerEnabled;
				// The arithmetic shift floors negative positions. For example, -64 gives column -1
				// with a fraction of 192, so after clamping both taps read column 0.
				int column = fracX >> 8;
				int row = fracY >> 8;
				// The accumulators start at 32768, which is half of 1 << 16, so the final >> 16
				// rounds instead of truncating.
				color[0] = (color[1] = (color[2] = (color[3] = 32768)));
				fracX &= 255;
				fracY &= 255;
				int weight;

				int sampleColumn = column;
				if (sampleColumn < 0) sampleColumn = 0;
				if (sampleColumn >= width) sampleColumn = width - 1;

				int sampleRow = row;
				if (sampleRow < 0) sampleRow = 0;
				if (sampleRow >= height) sampleRow = height - 1;

				index = ExtractRegistry(sampleColumn, this.reasonInitialized.Height - sampleRow - 1);
				// The four weights are products of the fraction and its complement on each axis,
				// giving the top-left, top-right, bottom-left and bottom-right neighbours in that
				// order.
				weight = (syncObjectPosition - fracX) * (syncObjectPosition - fracY);
				color[0] += weight * (int)this.palette[4 * index];
				color[1] += weight * (int)this.palette[4 * index + 1];
				color[2] += weight * (int)this.palette[4 * index + 2];
				color[3] += weight * (int)this.palette[4 * index + 3];

				sampleColumn = column + 1;
				if (sampleColumn < 0) sampleColumn = 0;
				if (sampleColumn >= width) sampleColumn = width - 1;

				index = ExtractRegistry(sampleColumn, this.reasonInitialized.Height - sampleRow - 1);
				weight = fracX * (syncObjectPosition - fracY);
				color[0] += weight * (int)this.palette[4 * index];
				color[1] += weight * (int)this.palette[4 * index + 1];
				color[2] += weight * (int)this.palette[4 * index + 2];
				color[3] += weight * (int)this.palette[4 * index + 3];

				sampleColumn = column;
				if (sampleColumn < 0) sampleColumn = 0;
				if (sampleColumn >= width) sampleColumn = width - 1;

				sampleRow = row + 1;
				if (sampleRow < 0) sampleRow = 0;
				if (sampleRow >= height) sampleRow = height - 1;

				if (sampleRow >= height) sampleRow = height - 1;

				index = ExtractRegistry(sampleColumn, this.reasonInitialized.Height - sampleRow - 1);
				weight = (syncObjectPosition - fracX) * fracY;
				color[0] += weight * (int)this.palette[4 * index];
				color[1] += weight * (int)this.palette[4 * index + 1];
				color[2] += weight * (int)this.palette[4 * index + 2];
				color[3] += weight * (int)this.palette[4 * index + 3];

				sampleColumn = column + 1;
				if (sampleColumn < 0) sampleColumn = 0;
				if (sampleColumn >= width) sampleColumn = width - 1;

				index = ExtractRegistry(sampleColumn, this.reasonInitialized.Height - sampleRow - 1);
				weight = fracX * fracY;
				color[0] += weight * (int)this.palette[4 * index];
				color[1] += weight * (int)this.palette[4 * index + 1];
				color[2] += weight * (int)this.palette[4 * index + 2];
				color[3] += weight * (int)this.palette[4 * index + 3];
				// Each channel keeps its top 16 bits. Alpha becomes (255 + a * wrapperHandle) >> 8
				// before moving to the top byte.
				destination[offset] = (255 + (color[3] >> 16) * this.wrapperHandle >> 8 << 24) + (color[0] >> 16 << 16) + (color[1] >> 16 << 8) + (color[2] >> 16);
				offset++;

				rootLock = DeviceInvoker.ExtractStore(rootLock);
				count--;
			} while (count > 0);
		}
	}

	/// <summary>
	///	Internal 4 component images with soft mask and interpolation renderer.
	/// </summary>
	internal class DeploymentLayout : PackageDesigner
	{
		/// <summary>
		/// Optional renderer whose output replaces the alpha of every written pixel.
		/// </summary>
		PackageDesigner softMask;

		/// <summary>
		///	Internal 4 component images with soft mask and interpolation renderer constructor.
		/// </summary>
		internal DeploymentLayout(PdfVisualImage image, DeviceInvoker interpolator, byte alpha, PackageDesigner mask)
			: base(image, interpolator, alpha)
		{
			this.parentContainer = 4;
			softMask = mask;
		}

		internal override void CloneTeltanex(int[] destination, int offset, int x, int y, int count)
		{
			this.rootLock.SelectProcess(x + this.activeWindow, y + this.parentUri, count);

			byte[] data = (this.reasonInitialized.ImageStream as Core.PdfImageStream).Strips[0];
			int width = this.reasonInitialized.Width;
			int height = this.reasonInitialized.Height;
			int[] color = new int[4];
			int[] maskValues = new int[count];
			int index;
			int start = offset;
			// The mask is filled before the loop because the loop overwrites the position values.
			if (softMask != null) softMask.CloneTeltanex(maskValues, 0, x, y, count);						

			do
			{
				int fracX = 0;
				int fracY = 0;
				rootLock.InsertPlugin(ref fracX, ref fracY);
				fracX -= containerList;
				fracY -= handlerEnabled;
				int column = fracX >> 8;
				int row = fracY >> 8;
				color[0] = (color[1] = (color[2] = (color[3] = 32768)));
				fracX &= 255;
				fracY &= 255;
				int weight;

				
				int sampleColumn = column;
				if (sampleColumn < 0) sampleColumn = 0;
				if (sampleColumn >= width) sampleColumn = width - 1;

				int sampleRow = row;				
				if (sampleRow < 0) sampleRow = 0;
				if (sampleRow >= height) sampleRow = height - 1;


				index = ((this.reasonInitialized.Height - sampleRow - 1) * width + sampleColumn) * this.parentContainer;
				weight = (syncObjectPosition - fracX) * (syncObjectPosition - fracY);
				// A fully transparent source pixel adds white to RGB and nothing to alpha, so its
				// stored colour does not tint the blend.
				if (data[index + 3] == 0)
				{
					color[0] += weight * 255;
					color[1] += weight * 255;
					color[2] += weight * 255;
				}
				else
				{
					// The index advances through R, G and B and ends on the alpha byte.
					color[0] += (int)data[index++] * weight;
					color[1] += (int)data[index++] * weight;
					color[2] += (int)data[index++] * weight;
					color[3] += (int)data[index] * weight;
				}

				sampleColumn = column + 1;
				if (sampleColumn < 0) sampleColumn = 0;
				if (sampleColumn >= width) sampleColumn = width - 1;

				index = ((this.reasonInitialized.Height - sampleRow - 1) * width + sampleColumn) * this.parentContainer;
				weight = fracX * (syncObjectPosition - fracY);
				if (data[index + 3] == 0)
				{
					color[0] += weight * 255;
					color[1] += weight * 255;
					color[2] += weight * 255;
				}
				else
				{
					color[0] += (int)data[index++] * weight;
					color[1] += (int)data[index++] * weight;
					color[2] += (int)data[index++] * weight;
					color[3] += (int)data[index] * weight;
				}

				sampleColumn = column;
				if (sampleColumn < 0) sampleColumn = 0;
				if (sampleColumn >= width) sampleColumn = width - 1;

				sampleRow = row + 1;
				if (sampleRow < 0) sampleRow = 0;
				if (sampleRow >= height) sampleRow = height - 1;

				if (sampleRow >= height) sampleRow = height - 1;

				index = ((this.reasonInitialized.Height - sampleRow - 1) * width + sampleColumn) * this.parentContainer;
				weight = (syncObjectPosition - fracX) * fracY;
				if (data[index + 3] == 0)
				{
					color[0] += weight * 255;
					color[1] += weight * 255;
					color[2] += weight * 255;
				}
				else
				{
					color[0] += (int)data[index++] * weight;
					color[1] += (int)data[index++] * weight;
					color[2] += (int)data[index++] * weight;
					color[3] += (int)data[index] * weight;
				}
				sampleColumn = column + 1;
				if (sampleColumn < 0) sampleColumn = 0;
				if (sampleColumn >= width) sampleColumn = width - 1;

				index = ((this.reasonInitialized.Height - sampleRow - 1) * width + sampleColumn) * this.parentContainer;
				weight = fracX * fracY;
				if (data[index + 3] == 0)
				{
					color[0] += weight * 255;
					color[1] += weight * 255;
					color[2] += weight * 255;
				}
				else
				{
					color[0] += (int)data[index++] * weight;
					color[1] += (int)data[index++] * weight;
					color[2] += (int)data[index++] * weight;
					color[3] += (int)data[index] * weight;
				}
				// Here alpha is scaled as a * wrapperHandle / 255, unlike the + 255 >> 8 form used
				// elsewhere.
				destination[offset] = ((color[3] >> 16) * this.wrapperHandle / 255 << 24) + (color[0] >> 16 << 16) + (color[1] >> 16 << 8) + (color[2] >> 16);
				offset++;

				rootLock = DeviceInvoker.ExtractStore(rootLock);
				count--;
			} while (count > 0);

			// Only the low byte of each mask value is used, scaled by wrapperHandle, and it
			// replaces the alpha while RGB is kept.
			if (softMask != null)
			{
				for (int i = 0; i < maskValues.Length; i++)
					destination[start + i] = (destination[start + i] & 0xffffff) + (((((maskValues[i] & 255) * this.wrapperHandle + 255) >> 8)) << 24);
			}
		}
	}

	/// <summary>
	///	Internal linear interpolator invoker.
	/// </summary>
	internal class DeviceInvoker
	{
		const int FractionBits = 8;
		const int FixedOne = 256; 

		/// <summary>
		/// Transform from device coordinates to source-image coordinates; every stepper is built
		/// from points mapped through it.
		/// </summary>
		MivaFen.Graphics.PdfMatrix matrix;
		GroupScope xStepper;
		GroupScope yStepper;

		/// <summary>
		///	Internal linear interpolator invoker constructor.
		/// </summary>
		internal DeviceInvoker(MivaFen.Graphics.PdfMatrix matrix)
		{
			this.matrix = matrix;
		}
		/// <summary>
		///	Internal linear interpolator invoker constructor.
		/// </summary>
		private DeviceInvoker(MivaFen.Graphics.PdfMatrix matrix, double x, double y, int count)
			: this(matrix)
		{
			SelectProcess(x, y, count);
		}

		internal MivaFen.Graphics.PdfMatrix UpdateOptions { get { return matrix; } }

		/// <summary>
		/// Maps the span's start (x, y) and end (x + count, y) through the matrix. It then builds
		/// steppers from those fixed-point endpoints over count steps.
		/// </summary>
		internal void SelectProcess(double x, double y, int count)
		{
			double x1 = x;
			double y1 = y;
			this.matrix.TransformPoint(ref x1, ref y1);
			// Converting to 8 fractional bits with + 0.5 rounds: 3.25 becomes 832, which a
			// renderer splits into pixel 3 and fraction 64.
			int x2 = (int)(x1 * 256 + 0.5);
			int y2 = (int)(y1 * 256 + 0.5);

			x1 = x + count;
			y1 = y;
			this.matrix.TransformPoint(ref x1, ref y1);
			int endX = (int)(x1 * 256 + 0.5);
			int endY = (int)(y1 * 256 + 0.5);

			this.xStepper = new GroupScope(x2, endX, count);
			this.yStepper = new GroupScope(y2, endY, count);
		}

		/// <summary>
		/// Starts new steppers at the current stepper values and ends them at the transformed
		/// point, over count steps.
		/// </summary>
		internal void SplitAspect(double x, double y, int count)
		{
			this.matrix.TransformPoint(ref x, ref y);
			this.xStepper = new GroupScope(this.xStepper.ExtractStore, (int)(x * 256 + 0.5), count);
			this.yStepper = new GroupScope(this.yStepper.ExtractStore, (int)(y * 256 + 0.5), count);
		}

		/// <summary>
		/// Advances both steppers in place and returns the same instance. Callers assign the result
		/// back to their own field.
		/// </summary>
		public static DeviceInvoker ExtractStore(DeviceInvoker interpolator)
		{
			interpolator.xStepper = GroupScope.InsertPlugin(interpolator.xStepper);
			interpolator.yStepper = GroupScope.InsertPlugin(interpolator.yStepper);
			return interpolator;
		}

		/// <summary>
		/// Reads the current fixed-point source position without advancing it.
		/// </summary>
		internal void InsertPlugin(ref int x, ref int y)
		{
			x = this.xStepper.ExtractStore;
			y = this.yStepper.ExtractStore;
		}
	}
}
