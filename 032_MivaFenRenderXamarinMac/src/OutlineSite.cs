/*
 * Nearest-neighbour image renderers that fill a span of packed ARGB ints, one per device pixel.
 * For each pixel, CloneTeltanex reads the current source position from the DeviceInvoker in 8-bit
 * fixed point and keeps its integer part. It clamps that position to the image, flips the row and
 * fetches a sample. It then advances the invoker. EditorTable treats the sample as a palette
 * index, which it gets from an ExtractRegistry override. OutlineSite unpacks that index from 1, 2
 * or 4 bit fields, and NodeCollection reads it as a whole byte. TeltanexResolver skips the palette
 * and reads 4-byte pixels directly.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	///	Internal 1, 2 and 4 bits per component indexed images renderer.
	/// </summary>
	internal class OutlineSite : EditorTable
	{
		/// <summary>
		/// Mask with the low bitsPerComponent bits set, used to isolate one packed index after
		/// shifting.
		/// </summary>
		int mask;
		int pixelsPerByte;
		int bytesPerRow;
		int bitsPerComponent;
		/// <summary>
		///	Internal 1, 2 and 4 bits per component indexed images renderer constructor.
		/// </summary>
		internal OutlineSite(PdfVisualImage image, DeviceInvoker interpolator, byte[] palette, byte alpha)
			: base(image, interpolator, palette, alpha)
		{
			parentContainer = 1;
			this.bitsPerComponent = image.BitsPerComponent;
			this.pixelsPerByte = 8 / this.bitsPerComponent;

			switch (this.bitsPerComponent)
			{
				case 1:

					this.mask = 1;
					// Rows start on a byte boundary, so the byte count rounds up: a 10-pixel row
					// at 2 bits needs (10 + 3) / 4 = 3 bytes.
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

		internal override int ExtractRegistry(int x, int y)
		{
			byte[] data = (this.reasonInitialized.ImageStream as Core.PdfImageStream).Strips[0];
			// Pixels are packed from the most significant bits down. At 2 bits, x = 5 gives byte 1
			// of the row, position 1 and shift (4 - 1 - 1) * 2 = 4, so the result is (byte >> 4) &
			// 3. No clamping happens here; CloneTeltanex clamps before calling.
			int index = y * bytesPerRow + x / this.pixelsPerByte;
			int position = x % this.pixelsPerByte;
			int shift = (this.pixelsPerByte - 1 - position) * bitsPerComponent;
			return (data[index] >> shift) & this.mask;
		}
	}

	/// <summary>
	///	Internal indexed images renderer.
	/// </summary>
	internal class NodeCollection : EditorTable
	{
		/// <summary>
		///	Internal indexed images renderer constructor.
		/// </summary>
		internal NodeCollection(PdfVisualImage image, DeviceInvoker interpolator, byte alpha)
			: base(image, interpolator, image.Palette, alpha)
		{
			this.parentContainer = 1;
		}

		internal override int ExtractRegistry(int x, int y)
		{
			// One byte per index, with a row stride equal to the image width.
			return (this.reasonInitialized.ImageStream as Core.PdfImageStream).Strips[0][y * this.reasonInitialized.Width + x];
		}
	}

	/// <summary>
	///	Internal indexed images with scaling renderer.
	/// </summary>
	internal class EditorTable : PackageDesigner
	{
		/// <summary>
		///	Palette entries, 4 bytes each.
		/// </summary>
		byte[] palette;

		/// <summary>
		///	Internal indexed images renderer constructor.
		/// </summary>
		internal EditorTable(PdfVisualImage image, DeviceInvoker interpolator, byte[] palette, byte alpha)
			: base(image, interpolator, alpha)
		{
			parentContainer = 1;
			this.palette = palette;
		}

		internal virtual int ExtractRegistry(int x, int y)
		{
			return 0;
		}

		internal override void CloneTeltanex(int[] destination, int offset, int x, int y, int count)
		{
			// Starts the interpolator at the span's first pixel, shifted by activeWindow and
			// parentUri, so it can step across count pixels.
			this.rootLock.SelectProcess(x + this.activeWindow, y + this.parentUri, count);

			int width = this.reasonInitialized.Width;
			int height = this.reasonInitialized.Height;

			do
			{
				int index;
				int fixedX = 0;
				int fixedY = 0;
				this.rootLock.InsertPlugin(ref fixedX, ref fixedY);
				// The positions carry 8 fractional bits, so shifting by 8 gives the source pixel.
				// Edge clamping repeats the border pixels for positions outside the image.
				int column = fixedX >> 8;
				int row = fixedY >> 8;
				if (column < 0) column = 0;
				if (column >= width) column = width - 1;
				if (row < 0) row = 0;
				if (row >= height) row = height - 1;

				// The row is flipped so that sampling row 0 reads the last stored row.
				index = ExtractRegistry(column, this.reasonInitialized.Height - row - 1);
				// Bytes 0, 1 and 2 of the 4-byte palette entry go to bits 16, 8 and 0, and byte 3
				// goes to the top (alpha) byte.
				destination[offset] = (((int)this.palette[4 * index + 3] << 24) + ((int)this.palette[4 * index] << 16) + ((int)this.palette[4 * index + 1] << 8) + (int)this.palette[4 * index + 2]);
				offset++;

				// Moves the interpolator to the next pixel's source position. The loop body runs
				// before count is tested, so a call with count 0 still writes one pixel.
				rootLock = DeviceInvoker.ExtractStore(rootLock);
				count--;
			} while (count > 0);
		}
	}

	/// <summary>
	///	Internal 4 component images with scaling renderer.
	/// </summary>
	internal class TeltanexResolver : PackageDesigner
	{
		/// <summary>
		///	Internal 4 component images with scaling renderer constructor.
		/// </summary>
		internal TeltanexResolver(PdfVisualImage image, DeviceInvoker interpolator, byte alpha)
			: base(image, interpolator, alpha)
		{
			this.parentContainer = 4;
		}

		internal override void CloneTeltanex(int[] destination, int offset, int x, int y, int count)
		{
			this.rootLock.SelectProcess(x + this.activeWindow, y + this.parentUri, count);

			byte[] data = (this.reasonInitialized.ImageStream as Core.PdfImageStream).Strips[0];
			int width = this.reasonInitialized.Width;
			int height = this.reasonInitialized.Height;

			do
			{
				int index;
				int fixedX = 0;
				int fixedY = 0;
				this.rootLock.InsertPlugin(ref fixedX, ref fixedY);
				int column = fixedX >> 8;
				int row = fixedY >> 8;
				if (column < 0) column = 0;
				if (column >= width) column = width - 1;
				if (row < 0) row = 0;
				if (row >= height) row = height - 1;
				// Each pixel occupies parentContainer (4) consecutive bytes, which are packed
				// below in the same order as a palette entry.
				index = ((this.reasonInitialized.Height - row - 1) * width + column) * this.parentContainer;
				destination[offset] = (((int)data[index + 3] << 24) + ((int)data[index] << 16) + ((int)data[index + 1] << 8) + (int)data[index + 2]);
				offset++;

				rootLock = DeviceInvoker.ExtractStore(rootLock);
				count--;
			} while (count > 0);
		}
	}
}
