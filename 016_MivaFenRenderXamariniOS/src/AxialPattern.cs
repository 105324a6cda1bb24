using System;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Base class for indexed image patterns.
	/// </summary>
	internal class SymbolCollection : MenuItemSet
	{
		/// <summary>
		/// Array of encoded colors.
		/// </summary>
		byte[] palette;

		#region Constructors

		/// <summary>
		/// Internal constructor for <see cref="SymbolCollection"/> class.
		/// </summary>
		/// <param name="image"><see cref="PdfVisualImage"/> object.</param>
		/// <param name="transform">Pattern coordinate transformation.</param>
		/// <param name="colors">Array of encoded colors, 4 bytes per color.</param>
		/// <param name="alpha">Pattern opacity.</param>
		internal SymbolCollection(PdfVisualImage image, ConfigEventArgs transform, byte[] colors, byte alpha)
			: base(image, transform, alpha)
		{
			// synchronization object size
			this.syncObjectLength = 1;

			// store color array
			this.palette = colors;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Internal virtual method, gets the palette index of an image pixel.
		/// </summary>
		/// <param name="x">X coordinate of pixel in image space.</param>
		/// <param name="y">Y coordinate of pixel in image space.</param>
		internal virtual int TestSelection(int x, int y)
		{
			// The base class always returns palette index 0. Subclasses read the real index from
			// their image data.
			return 0;
		}

		/// <summary>
		/// Internal override method, fills device independent color array for painting with pattern.
		/// </summary>
		/// <param name="colorArray">Color array of device independent colors.</param>
		/// <param name="colorArrayOffset">Color array substring offset.</param>
		/// <param name="left">Left pattern coordinate on pattern plane.</param>
		/// <param name="top">Top pattern coordinate on pattern plane.</param>
		/// <param name="count">Number of colors to fill.</param>
		internal override void CloneDevice(int[] colorArray, int colorArrayOffset, int left, int top, int count)
		{
			// Sets the transform start to the requested device position plus this pattern's
			// offsets before any sampling.
			this.handlerDisposed.DeleteDisk(left + this.valuesInstance, top + childData, count);

			// sub-pixel color interpolation
			int w = this.queryHeader.Width;
			int h = this.queryHeader.Height;

			int[] colorBuffer = new int[4];
			// A do/while writes at least one colour, so count must be at least 1 or the caller's
			// array is still written once.
			do
			{
				int index = 0;
				int x = 0, y = 0;
				// Reads the current mapped position, which the transform advances by one device
				// pixel per iteration at the end of the loop.
				handlerDisposed.CheckMenuItem(ref x, ref y);

				x -= captionSet;
				y -= session;

				// Coordinates are fixed point with 8 fraction bits. The high part selects the
				// pixel and the low 8 bits, kept by the mask below, give the sub-pixel position,
				// so 0x1C0 gives pixel 1 at fraction 192.
				int xImage = x >> 8;
				int yImage = y >> 8;
				colorBuffer[0] = colorBuffer[1] = colorBuffer[2] = colorBuffer[3] = 32768; // 0.5

				x &= 255;
				y &= 255;

				// Clamping to the edge pixel keeps positions outside the image from indexing past
				// the pixel data, so the border colour is repeated outward.
				int xNorm = xImage < 0 ? 0 : xImage >= w ? w - 1 : xImage;
				int yNorm = yImage < 0 ? 0 : yImage >= h ? h - 1 : yImage;

				// Image rows are stored top to bottom while pattern y grows upward, so the clamped
				// row is flipped. With Height 10, row 0 reads stored row 9.
				index = this.TestSelection(xNorm, this.queryHeader.Height - (yNorm) - 1);

				// Bilinear weights come from the fractional parts x and y. This one is for the
				// top-left sample, so at x = 64 and y = 0 with logSet 256 it is 192 * 256, which
				// is three quarters of the full weight.
				int part = (logSet - x) * (logSet - y);
				colorBuffer[0] += part * this.palette[4 * index + 0];
				colorBuffer[1] += part * this.palette[4 * index + 1];
				colorBuffer[2] += part * this.palette[4 * index + 2];
				colorBuffer[3] += part * this.palette[4 * index + 3];

				xNorm = xImage + 1 < 0 ? 0 : xImage + 1 >= w ? w - 1 : xImage + 1;
				yNorm = yImage < 0 ? 0 : yImage >= h ? h - 1 : yImage;

				index = this.TestSelection(xNorm, this.queryHeader.Height - (yNorm) - 1);

				part = x * (logSet - y);
				colorBuffer[0] += part * this.palette[4 * index + 0];
				colorBuffer[1] += part * this.palette[4 * index + 1];
				colorBuffer[2] += part * this.palette[4 * index + 2];
				colorBuffer[3] += part * this.palette[4 * index + 3];

				xNorm = xImage < 0 ? 0 : xImage >= w ? w - 1 : xImage;
				yNorm = yImage + 1 < 0 ? 0 : yImage + 1 >= h ? h - 1 : yImage + 1;

				index = this.TestSelection(xNorm, this.queryHeader.Height - (yNorm) - 1);

				part = (logSet - x) * y;
				colorBuffer[0] += part * this.palette[4 * index + 0];
				colorBuffer[1] += part * this.palette[4 * index + 1];
				colorBuffer[2] += part * this.palette[4 * index + 2];
				colorBuffer[3] += part * this.palette[4 * index + 3];

				xNorm = xImage + 1 < 0 ? 0 : xImage + 1 >= w ? w - 1 : xImage + 1;
				// yNorm is still the clamped yImage + 1 row from the step above, so only the
				// column changes for the bottom-right sample.
				index = this.TestSelection(xNorm, this.queryHeader.Height - (yNorm) - 1);

				part = x * y;
				colorBuffer[0] += part * this.palette[4 * index + 0];
				colorBuffer[1] += part * this.palette[4 * index + 1];
				colorBuffer[2] += part * this.palette[4 * index + 2];
				colorBuffer[3] += part * this.palette[4 * index + 3];

				// store final color
				colorArray[colorArrayOffset] = (((255 + (colorBuffer[3] >> 16) * this.previousVersion) >> 8) << 24) + ((colorBuffer[0] >> 16) << 16) + ((colorBuffer[1] >> 16) << 8) + (colorBuffer[2] >> 16);

				// shift top point
				colorArrayOffset++;
				this.handlerDisposed = ConfigEventArgs.PrintWindow(handlerDisposed);
				count -= 1;
			} while (count > 0);
		}

		#endregion
	}

	/// <summary>
	/// Class represents RGBA image pattern.
	/// </summary>
	internal class StreamStream : MenuItemSet
	{
		#region Variables

		/// <summary>
		/// Base pattern supplying the opacity.
		/// </summary>
		MenuItemSet basePattern;

		#endregion

		#region Constructors

		/// <summary>
		/// Internal constructor for <see cref="StreamStream"/> class.
		/// </summary>
		/// <param name="image"><see cref="PdfVisualImage"/> object.</param>
		/// <param name="transform">Pattern coordinate transformation.</param>
		/// <param name="alpha">Pattern opacity.</param>
		/// <param name="basePattern">Base pattern supplying the opacity.</param>
		internal StreamStream(PdfVisualImage image, ConfigEventArgs transform, byte alpha, MenuItemSet basePattern)
			: base(image, transform, alpha)
		{
			// synchronization size
			this.syncObjectLength = 4;

			// store base pattern
			this.basePattern = basePattern;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Internal override method, fills device independent color array for painting with pattern.
		/// </summary>
		/// <param name="colorArray">Color array of device independent colors.</param>
		/// <param name="colorArrayOffset">Color array substring offset.</param>
		/// <param name="left">Left pattern coordinate on pattern plane.</param>
		/// <param name="top">Top pattern coordinate on pattern plane.</param>
		/// <param name="count">Number of colors to fill.</param>
		internal override void CloneDevice(int[] colorArray, int colorArrayOffset, int left, int top, int count)
		{
			handlerDisposed.DeleteDisk(left + this.valuesInstance, top + childData, count);

			byte[] stream = (this.queryHeader.ImageStream as PdfImageStream).Strips[0];
			int iw = this.queryHeader.Width;
			int ih = this.queryHeader.Height;

			int[] bufferColor = new int[4];
			// The base pattern is rendered into its own buffer with the same left, top and count,
			// so each entry j matches colorArray[startOffset + j].
			int[] base_ = new int[count];
			int startOffset = colorArrayOffset;

			int i;

			// get base pattern if required
			if (this.basePattern != null)
				this.basePattern.CloneDevice(base_, 0, left, top, count);

			do
			{
				int xImage = 0, yImage = 0;
				handlerDisposed.CheckMenuItem(ref xImage, ref yImage);

				xImage -= captionSet;
				yImage -= session;

				int ix = xImage >> 8;
				int iy = yImage >> 8;
				bufferColor[0] = bufferColor[1] = bufferColor[2] = bufferColor[3] = 32768; // 0.5

				xImage &= 255;
				yImage &= 255;

				int nx = ix < 0 ? 0 : ix >= iw ? iw - 1 : ix;
				int ny = iy < 0 ? 0 : iy >= ih ? ih - 1 : iy;

				// Four bytes per pixel in R, G, B, A order. With width 10 and Height 5, pixel (2,
				// 0) starts at byte ((5 - 0 - 1) * 10 + 2) * 4 = 168.
				i = ((this.queryHeader.Height - ny - 1) * iw + nx) * syncObjectLength;

				int k = (logSet - xImage) * (logSet - yImage);

				// A pixel with zero alpha adds white at zero opacity rather than its stored
				// colour, so fully transparent pixels do not darken the blend with their RGB
				// values.
				if (stream[i + 3] == 0)
				{
					bufferColor[0] += k * 255;
					bufferColor[1] += k * 255;
					bufferColor[2] += k * 255;
				}
				else
				{
					bufferColor[0] += k * stream[i++];
					bufferColor[1] += k * stream[i++];
					bufferColor[2] += k * stream[i++];
					bufferColor[3] += k * stream[i];
				}

				nx = ix + 1 < 0 ? 0 : ix + 1 >= iw ? iw - 1 : ix + 1;
				ny = iy < 0 ? 0 : iy >= ih ? ih - 1 : iy;

				i = ((this.queryHeader.Height - ny - 1) * iw + nx) * syncObjectLength;

				k = xImage * (logSet - yImage);

				if (stream[i + 3] == 0)
				{
					bufferColor[0] += k * 255;
					bufferColor[1] += k * 255;
					bufferColor[2] += k * 255;
				}
				else
				{
					bufferColor[0] += k * stream[i++];
					bufferColor[1] += k * stream[i++];
					bufferColor[2] += k * stream[i++];
					bufferColor[3] += k * stream[i];
				}

				nx = ix < 0 ? 0 : ix >= iw ? iw - 1 : ix;
				ny = iy + 1 < 0 ? 0 : iy + 1 >= ih ? ih - 1 : iy + 1;

				i = ((this.queryHeader.Height - ny - 1) * iw + nx) * syncObjectLength;

				k = (logSet - xImage) * yImage;

				if (stream[i + 3] == 0)
				{
					bufferColor[0] += k * 255;
					bufferColor[1] += k * 255;
					bufferColor[2] += k * 255;
				}
				else
				{
					bufferColor[0] += k * stream[i++];
					bufferColor[1] += k * stream[i++];
					bufferColor[2] += k * stream[i++];
					bufferColor[3] += k * stream[i];
				}

				nx = ix + 1 < 0 ? 0 : ix + 1 >= iw ? iw - 1 : ix + 1;
				i = ((this.queryHeader.Height - ny - 1) * iw + nx) * syncObjectLength;

				k = xImage * yImage;

				if (stream[i + 3] == 0)
				{
					bufferColor[0] += k * 255;
					bufferColor[1] += k * 255;
					bufferColor[2] += k * 255;
				}
				else
				{
					bufferColor[0] += k * stream[i++];
					bufferColor[1] += k * stream[i++];
					bufferColor[2] += k * stream[i++];
					bufferColor[3] += k * stream[i];
				}

				// store final color
				colorArray[colorArrayOffset] = (((((bufferColor[3] >> 16) * this.previousVersion) / 255) & 0xff) << 24) + ((bufferColor[0] >> 16) << 16) + ((bufferColor[1] >> 16) << 8) + (bufferColor[2] >> 16);

				// shift top point
				colorArrayOffset++;
				this.handlerDisposed = ConfigEventArgs.PrintWindow(handlerDisposed);
				count -= 1;
			} while (count > 0);

			// apply base pattern if required
			if (this.basePattern != null)
				for (int j = 0; j < base_.Length; j++)
					colorArray[startOffset + j] = (colorArray[startOffset + j] & 0xffffff) + (((base_[j] & 0xff) * this.previousVersion + 255) >> 8 << 24);
		}

		#endregion
	}

	/// <summary>
	/// Class represents RGB image pattern.
	/// </summary>
	internal class TeltanexCollection : MenuItemSet
	{
		#region Constructors

		/// <summary>
		/// Internal constructor for <see cref="TeltanexCollection"/> class.
		/// </summary>
		/// <param name="image"><see cref="PdfVisualImage"/> object.</param>
		/// <param name="transform">Pattern coordinate transformation.</param>
		/// <param name="alpha">Pattern opacity.</param>
		internal TeltanexCollection(PdfVisualImage image, ConfigEventArgs transform, byte alpha)
			: base(image, transform, alpha)
		{
			// synchronization size
			this.syncObjectLength = 3;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Internal override method, fills device independent color array for painting with pattern.
		/// </summary>
		/// <param name="colorArray">Color array of device independent colors.</param>
		/// <param name="colorArrayOffset">Color array substring offset.</param>
		/// <param name="left">Left pattern coordinate on pattern plane.</param>
		/// <param name="top">Top pattern coordinate on pattern plane.</param>
		/// <param name="count">Number of colors to fill.</param>
		internal override void CloneDevice(int[] colorArray, int colorArrayOffset, int left, int top, int count)
		{
			handlerDisposed.DeleteDisk(left + this.valuesInstance, top + childData, count);

			byte[] stream = (this.queryHeader.ImageStream as PdfImageStream).Strips[0];
			int iw = this.queryHeader.Width;
			int ih = this.queryHeader.Height;

			int[] bufferColor = new int[3];

			do
			{
				int xImage = 0, yImage = 0;
				handlerDisposed.CheckMenuItem(ref xImage, ref yImage);

				xImage -= captionSet;
				yImage -= session;

				int ix = xImage >> 8;
				int iy = yImage >> 8;
				bufferColor[0] = bufferColor[1] = bufferColor[2] = 32768; // 0.5

				xImage &= 255;
				yImage &= 255;

				int nx = ix < 0 ? 0 : ix >= iw ? iw - 1 : ix;
				int ny = iy < 0 ? 0 : iy >= ih ? ih - 1 : iy;

				// Three bytes per pixel, R, G, B, with the rows flipped in the same way as in the
				// RGBA pattern.
				int i = ((this.queryHeader.Height - ny - 1) * iw + nx) * syncObjectLength;

				int k = (logSet - xImage) * (logSet - yImage);

				bufferColor[0] += k * stream[i++];
				bufferColor[1] += k * stream[i++];
				bufferColor[2] += k * stream[i];

				nx = ix + 1 < 0 ? 0 : ix + 1 >= iw ? iw - 1 : ix + 1;
				ny = iy < 0 ? 0 : iy >= ih ? ih - 1 : iy;

				i = ((this.queryHeader.Height - ny - 1) * iw + nx) * syncObjectLength;

				k = xImage * (logSet - yImage);

				bufferColor[0] += k * stream[i++];
				bufferColor[1] += k * stream[i++];
				bufferColor[2] += k * stream[i];

				nx = ix < 0 ? 0 : ix >= iw ? iw - 1 : ix;
				ny = iy + 1 < 0 ? 0 : iy + 1 >= ih ? ih - 1 : iy + 1;

				i = ((this.queryHeader.Height - ny - 1) * iw + nx) * syncObjectLength;

				k = (logSet - xImage) * yImage;

				bufferColor[0] += k * stream[i++];
				bufferColor[1] += k * stream[i++];
				bufferColor[2] += k * stream[i];

				nx = ix + 1 < 0 ? 0 : ix + 1 >= iw ? iw - 1 : ix + 1;
				i = ((this.queryHeader.Height - ny - 1) * iw + nx) * syncObjectLength;

				k = xImage * yImage;

				bufferColor[0] += k * stream[i++];
				bufferColor[1] += k * stream[i++];
				bufferColor[2] += k * stream[i];

				// store final color
				colorArray[colorArrayOffset] = (this.previousVersion << 24) + ((bufferColor[0] >> 16) << 16) + ((bufferColor[1] >> 16) << 8) + (bufferColor[2] >> 16);

				// shift top point
				colorArrayOffset++;
				this.handlerDisposed = ConfigEventArgs.PrintWindow(handlerDisposed);
				count -= 1;
			} while (count > 0);
		}
		#endregion
	}

	/// <summary>
	/// Class represents indexed image pattern with packed indexes.
	/// </summary>
	internal class ViewStream : ActionAttribute
	{
		#region Variables

		/// <summary>
		/// Mask.
		/// </summary>
		int mask;

		/// <summary>
		/// Number of image components in byte.
		/// </summary>
		int componentsPerByte;

		/// <summary>
		/// Image width in bytes.
		/// </summary>
		int rowLength;

		/// <summary>
		/// Keeps image bits per component of pattern image.
		/// </summary>
		int bitsPerComponent;

		#endregion

		#region Constructors

		/// <summary>
		/// Internal constructor for <see cref="ViewStream"/> class.
		/// </summary>
		/// <param name="image"><see cref="PdfVisualImage"/> object.</param>
		/// <param name="transform">Pattern coordinate transformation.</param>
		/// <param name="colors">Color array.</param>
		/// <param name="alpha">Pattern opacity.</param>
		internal ViewStream(PdfVisualImage image, ConfigEventArgs transform, byte[] colors, byte alpha)
			: base(image, transform, colors, alpha)
		{
			// synchronization size
			this.syncObjectLength = 1;

			// get compressed bits per component
			this.bitsPerComponent = image.BitsPerComponent;
			// Indexes are packed several to a byte, for example 4 per byte at 2 bits. At 8 bits
			// this value is 1 and a row takes one byte per pixel.
			this.componentsPerByte = 8 / this.bitsPerComponent;

			switch (this.bitsPerComponent)
			{
				case 1:
					this.mask = 0x1;
					// Each row is padded to a whole byte, so a 10-pixel, 1-bit row takes (10 + 7)
					// / 8 = 2 bytes.
					this.rowLength = (image.Width + 7) / 8;
					break;

				case 2:
					this.mask = 0x3;
					this.rowLength = (image.Width + 3) / 4;
					break;

				case 4:
					this.mask = 0xf;
					this.rowLength = (image.Width + 1) / 2;
					break;

				default:
					this.mask = 0xff;
					this.rowLength = image.Width;
					break;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Internal override method, gets the palette index of an image pixel.
		/// </summary>
		/// <param name="x">X coordinate of pixel in image space.</param>
		/// <param name="y">Y coordinate of pixel in image space.</param>
		internal override int TestSelection(int x, int y)
		{
			byte[] data = (this.queryHeader.ImageStream as PdfImageStream).Strips[0];

			// get component index
			int i = y * this.rowLength + (x / this.componentsPerByte);

			// get shift
			int k = x % this.componentsPerByte;

			// get component shift
			int shift = (this.componentsPerByte - 1 - k) * this.bitsPerComponent;

			// return clipped component index
			return (data[i] >> shift) & this.mask;
		}

		#endregion
	}

	/// <summary>
	/// Class represents indexed image pattern with one byte per index.
	/// </summary>
	internal class TeltanexQueue : ActionAttribute
	{
		#region Constructors

		/// <summary>
		/// Internal constructor for <see cref="TeltanexQueue"/> class.
		/// </summary>
		/// <param name="image"><see cref="PdfVisualImage"/> object.</param>
		/// <param name="transform">Pattern coordinate transformation.</param>
		/// <param name="alpha">Pattern opacity.</param>
		internal TeltanexQueue(PdfVisualImage image, ConfigEventArgs transform, byte alpha)
			: base(image, transform, image.Palette, alpha)
		{
			// synchronization size
			this.syncObjectLength = 1;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Internal override method, gets the palette index of an image pixel.
		/// </summary>
		/// <param name="x">X coordinate of pixel in image space.</param>
		/// <param name="y">Y coordinate of pixel in image space.</param>
		internal override int TestSelection(int x, int y)
		{
			// One byte per index with no row padding, so the row stride equals the image width.
			return (this.queryHeader.ImageStream as PdfImageStream).Strips[0][y * this.queryHeader.Width + x];
		}

		#endregion
	}

	/// <summary>
	/// Class represents indexed image pattern with precomputed indexes.
	/// </summary>
	internal class OutlineToken : MenuItemStack
	{
		#region Constructors

		/// <summary>
		/// Internal constructor for <see cref="OutlineToken"/> class.
		/// </summary>
		/// <param name="image"><see cref="PdfVisualImage"/> object.</param>
		/// <param name="transform">Pattern coordinate transformation.</param>
		/// <param name="source">Index source.</param>
		/// <param name="alpha">Pattern opacity.</param>
		internal OutlineToken(PdfVisualImage image, ConfigEventArgs transform, VectorContext source, byte alpha)
			: base(image, transform, source, image.Palette, alpha)
		{
			// synchronization size
			this.syncObjectLength = 1;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Internal override method, gets the palette index of an image pixel.
		/// </summary>
		/// <param name="x">X coordinate of pixel in image space.</param>
		/// <param name="y">Y coordinate of pixel in image space.</param>
		internal override int TestSelection(int x, int y)
		{
			// Clamping here keeps reads inside the index grid whatever coordinates the caller
			// passes in.
			if (x < 0)
				x = 0;
			if (x >= this.firstFilter)
				x = this.firstFilter - 1;

			if (y < 0)
				y = 0;
			if (y >= this.activeWindow)
				y = this.activeWindow - 1;

			// The row stride is the image width, even though the clamp limits come from
			// firstFilter and activeWindow.
			return this.urlAvailable[y * this.queryHeader.Width + x];
		}

		#endregion
	}

	/// <summary>
	/// Point with a cached distance. reasonPosition holds the length of the most recent DeleteDisk
	/// measurement.
	/// </summary>
	internal class ToolboxInvoker
	{
		internal const double optionsToken = 9.9999998245167e-15;
		internal double variableHandle;
		internal double nodeSet;
		internal double reasonPosition;
		internal ToolboxInvoker(double x, double y)
		{
			this.variableHandle = x;
			this.nodeSet = y;
			this.reasonPosition = 0d;
		}
		internal bool DeleteDisk(ToolboxInvoker other)
		{
			double x = other.variableHandle - this.variableHandle;
			double y = other.nodeSet - this.nodeSet;
			this.reasonPosition = Math.Sqrt(x * x + y * y);
			// Returns true only when the two points lie farther apart than about 1e-14, so points
			// nearer than that count as coincident.
			return (this.reasonPosition > optionsToken);
		}
	}

	internal class ControlAttribute : ToolboxInvoker
	{
		internal int idHeader;
		internal ControlAttribute managerCollection = null;
		/// <summary>
		/// Adds an integer index to a point, along with a link to another ControlAttribute that
		/// starts out null.
		/// </summary>
		internal ControlAttribute(double x, double y, int index)
			: base(x, y)
		{
			this.idHeader = index;
		}
	}
	internal class ConnectionAttribute
	{
		/// <summary>
		/// Default implementations do nothing and return 0, and derived types supply the behaviour.
		/// </summary>
		internal virtual int DeleteMenu(ref double x, ref double y)
		{ return 0; }
		internal virtual void UpdateConfig(int value)
		{ }
	}
}
