/*
 * Converts source image samples into packed ARGB integers, one output pixel at a time, for a run
 * of `count` pixels. DomainConverter holds the image, the MethodList transform, the alpha byte and
 * the bytes per source pixel, and each subclass overrides ExitFile with its own sampling. Each
 * ExitFile call passes the run's start plus half a pixel to NavigateBitmap. Then, per pixel, it
 * reads a fixed-point source position (8 fractional bits) through TestQueue, samples source rows
 * counted from the bottom, writes pixels[offset] and replaces categoryInstance with
 * MethodList.DisconnectDevice's result. AssemblyTree and TemplateToken take the nearest sample,
 * TextFileType and the AssistantToken family interpolate bilinearly, and DriveHelper filters over
 * a weighted footprint, which needs PageTable.PrintFile to run first so its scale factors are set.
 * ActivatorProvider keeps a point list that it prunes by pairwise NavigateBitmap checks.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	#region PageTable class definition

	/// <summary>
	/// Base for the filtered converter: keeps an XmlFileSite weight table and turns the transform's
	/// scale into four fixed-point step factors that DriveHelper.ExitFile reads.
	/// </summary>
	internal class PageTable : DomainConverter
	{
		#region Member fields definitions

		protected XmlFileSite propStoreSet;
		/// <summary>
		/// The four factors below are scale times querySet (256) or 256 divided by scale, rounded,
		/// and they stay zero until PrintFile has run.
		/// </summary>
		protected int rootCaption;
		protected int queryToken;
		protected int dataToken;
		protected int parentAddress;

		/// <summary>
		/// Also used as the cap on each scale by itself, and not only on their product.
		/// </summary>
		private double scaleLimit = 200.0; //limit for anti-alias mapping
		private double xOversampling = 1; // or greater to increase sampling for image shrinking /resolution
		private double yOversampling = 1;

		#endregion Member fields definitions

		#region Constructors and Finalizer definitions

		internal PageTable(PdfVisualImage image, MethodList transform, XmlFileSite filter,
			byte alpha)
			: base(image, transform, alpha)
		{
			// One byte per source pixel here; DriveHelper sets 3.
			windowCache = 1;
			propStoreSet = filter;
		}

		#endregion Constructors and Finalizer definitions

		#region Methods definitions

		/// <summary>
		/// Reads the transform's X and Y scale, bounds them to the range 1 to scaleLimit, applies
		/// oversampling, and stores the rounded fixed-point factors. For example, xscale 4 gives
		/// rootCaption 1024 and dataToken 64, and xscale 0.5 is raised to 1, giving 256 and 256.
		/// </summary>
		internal override void PrintFile()
		{
			double xscale = categoryInstance.RebuildNode.XScale;
			double yscale = categoryInstance.RebuildNode.YScale;

			if (xscale * yscale > scaleLimit)
			{ // resolution limit
				// xscale is multiplied by scaleLimit over the product, so 20 and 20 (product 400)
				// bring xscale to 10.
				xscale = (xscale * scaleLimit) / (xscale * yscale);
				yscale = (yscale * scaleLimit) / (xscale * yscale);
			}

			// Raising scales below 1 keeps dataToken and parentAddress at or below querySet, so a
			// filter tap never steps by more than one table phase per source pixel.
			if (xscale < 1.0)
				xscale = 1.0;

			if (yscale < 1.0)
				yscale = 1.0;

			// anti-shrink image aliasing, limit sampling rate
			if (xscale > scaleLimit)
				xscale = scaleLimit;

			if (yscale > scaleLimit)
				yscale = scaleLimit;

			// increase in resolution as necessary
			xscale *= xOversampling;
			// With the default oversampling of 1 these multiplications change nothing.
			yscale *= yOversampling;

			if (xscale < 1.0)
				xscale = 1.0;
			if (yscale < 1.0)
				yscale = 1.0;

			rootCaption = (int)(xscale * XmlFileSite.querySet + 0.5); // X factor
			dataToken = (int)(XmlFileSite.querySet / xscale + 0.5); // inverse X factor
			queryToken = (int)(yscale * XmlFileSite.querySet + 0.5); // Y factor
			parentAddress = (int)(XmlFileSite.querySet / yscale + 0.5); // inverse Y factor
		}

		#endregion Methods definitions
	}

	#endregion PageTable class definition
	#region DriveHelper class definition

	/// <summary>
	/// Filters a 3-byte-per-pixel image over a footprint whose size comes from the weight table's
	/// tap count and the scale factors set by PrintFile, which must run before ExitFile.
	/// </summary>
	internal class DriveHelper : PageTable
	{
		#region Member fields definitions

		/// <summary>
		/// Shift of 14 that brings the product of two 1.0 = 16384 weights back to the same 16384
		/// scale.
		/// </summary>
		protected int pathCache = XmlFileSite.lineMap;
		protected byte[] nextFont;
		protected int previousKeywords;
		protected int fontAvailable;

		#endregion Member fields definitions

		#region Constructors and Finalizer definitions

		internal DriveHelper(PdfVisualImage image, MethodList transform, XmlFileSite filter,
			byte alpha)
			: base(image, transform, filter, alpha)
		{
			windowCache = 3;
			previousKeywords = image.Width;
			fontAvailable = image.Height;

			// Only the first strip is read, as one contiguous bottom-up buffer of width × height ×
			// 3 bytes.
			nextFont = ((image.ImageStream as PdfImageStream).Strips[0]);
		}

		#endregion Constructors and Finalizer definitions

		/// <summary>
		/// For each output pixel it walks a grid of source pixels. The vertical weight index starts
		/// from the row fraction and grows by parentAddress, and the horizontal index grows by
		/// dataToken, until either reaches the table length. It sums weighted RGB and divides by
		/// the total weight.
		/// </summary>
		internal override void ExitFile(int[] pixels, int offset, int column, int row,
			int count)
		{
			categoryInstance.NavigateBitmap(column + uriAvailable, row + timerCache, count);

			int[] accume = new int[3];
			int ic = 0;

			// n is the tap count; skipReal, n × 256, is the weight table length that ends both
			// loops.
			uint n = propStoreSet.PublishView;
			int skipReal = ((int)n) * XmlFileSite.querySet;
			// skipMax and skipLeft are half the footprint in 1/256-pixel units. For example, 2
			// taps at scale 1 give 256.
			int skipMax = ((int)n) * rootCaption / 2;
			int skipLeft = ((int)n) * queryToken / 2;

			short[] verset = propStoreSet.ExtractProcess;
			do
			{
				// column and row are passed by ref and afterwards treated as fixed-point positions
				// with 8 fractional bits.
				categoryInstance.TestQueue(ref column, ref row); //for image rotation

				// Moves back to the footprint's first sample: with 2 taps at scale 1 the net shift
				// is 128 − 256, that is, half a pixel left.
				column += uriPosition - (int)skipMax;
				row += managerList - (int)skipLeft;

				// Each colour sum starts at 8192 (half of the 16384 fixed-point one).
				accume[0] = accume[1] = accume[2] = XmlFileSite.nextSession >> 1;
				int islope = row >> XmlFileSite.rootOutput;
				// The first vertical weight index is (255 − row fraction) × parentAddress >> 8: a
				// fraction of 0 gives 255 at scale 1 or 63 at scale 4.
				int iskipAvail = ((XmlFileSite.querySet - 1) - (row & XmlFileSite.propStoreSet)) * parentAddress >> XmlFileSite.rootOutput;
				int skip = 0;
				int ireal = column >> XmlFileSite.rootOutput;
				int iskipLeft = ((XmlFileSite.querySet - 1) - (column & XmlFileSite.propStoreSet)) * dataToken >> XmlFileSite.rootOutput;
				int iset = iskipLeft;
				int trwidth = ireal;
				int trheight = islope;

				int u = 0; int v = 0;

				// Rows outside the image are clamped to the edge row, so the footprint can extend
				// past the border.
				for (v = trheight; ; )
				{
					int v2 = v;
					if (v2 < 0)
						v2 = 0;
					else if (v2 >= fontAvailable)
						v2 = fontAvailable - 1;

					int vskip = verset[iskipAvail];

					iskipLeft = iset;
					// iskipLeft is reset to the row's starting phase, so every row uses the same
					// horizontal weights. With 2 taps at scale 1 it goes 255, 511, then 767 ≥ 512
					// and stops after two columns.
					for (u = trwidth; ; )
					{
						int uskip;
						int u2 = u;
						if (u2 < 0)
							u2 = 0;
						else if (u2 >= previousKeywords)
							u2 = previousKeywords - 1;

						// Byte offset of the clamped sample, with the row flipped so that row 0 is
						// read from the end of the buffer.
						ic = ((fontAvailable - v2 - 1) * previousKeywords + u2) * windowCache;

						// The addition binds before the shift, so this is the rounded product (v ×
						// h + 8192) >> 14 of the two weights.
						uskip = vskip * verset[iskipLeft] + (XmlFileSite.nextSession >> 1) >> pathCache;

						accume[0] += nextFont[ic] * uskip;
						accume[1] += nextFont[ic + 1] * uskip;
						accume[2] += nextFont[ic + 2] * uskip;
						skip += uskip;

						iskipLeft += this.dataToken;

						if (iskipLeft >= skipReal)
							break;
						++u;
					}

					iskipAvail += parentAddress;
					if (iskipAvail >= skipReal)
						break;

					++v;

				}
				// Dividing by the summed weights normalises the result, even when the footprint's
				// weights do not total 16384.
				accume[0] /= skip;
				accume[1] /= skip;
				accume[2] /= skip;

				// Each channel is clamped to 0..255, since the weighted average can fall outside
				// that range.
				if (accume[0] < 0)
					accume[0] = 0;
				else if (accume[0] >= XmlFileSite.querySet)
					accume[0] = XmlFileSite.querySet - 1;

				if (accume[1] < 0)
					accume[1] = 0;
				else if (accume[1] >= XmlFileSite.querySet)
					accume[1] = XmlFileSite.querySet - 1;

				if (accume[2] < 0)
					accume[2] = 0;
				else if (accume[2] >= XmlFileSite.querySet)
					accume[2] = XmlFileSite.querySet - 1;

				// The alpha byte is (255 × alpha + 255) >> 8, which maps alpha 255 to 255 and
				// alpha 0 to 0.
				pixels[offset] = ((((XmlFileSite.propStoreSet * dataHeader + XmlFileSite.propStoreSet) >> XmlFileSite.rootOutput) << 24) + (accume[0] << 16) + (accume[1] << 8) + accume[2]);

				++offset;
				// categoryInstance is replaced by whatever DisconnectDevice returns, so the field
				// no longer holds the original transform once a run ends.
				categoryInstance = MethodList.DisconnectDevice(categoryInstance);
				--count;
			}
			while (count > 0);
		}
	}

	#endregion DriveHelper class definition
	#region DomainConverter class definition

	/// <summary>
	/// Shared state and the two virtual entry points for all converters; a caller constructs one,
	/// may call PrintFile, then calls ExitFile for each run of output pixels.
	/// </summary>
	internal class DomainConverter
	{
		#region Constant field definitions

		/// <summary>
		/// Fixed-point constants in 8-bit units: 256, 8 and 255.
		/// </summary>
		protected const int captionLength = 1 << XmlFileSite.rootOutput;
		protected const int variableHandle = XmlFileSite.rootOutput;
		protected const int cancelInstance = (1 << XmlFileSite.rootOutput) - 1;

		#endregion Constant field definitions

		#region Member fields definitions

		protected MethodList categoryInstance;
		protected PdfVisualImage lastNode;

		/// <summary>
		/// 128, which is half a pixel in 8-bit fixed point; bilinear subclasses subtract it so the
		/// fraction measures distance from a sample centre.
		/// </summary>
		protected int uriPosition;
		protected int managerList;

		/// <summary>
		/// Half a pixel added to the integer column and row passed to NavigateBitmap.
		/// </summary>
		protected double uriAvailable;
		protected double timerCache;

		/// <summary>
		/// Bytes per source pixel, used as the stride when indexing the strip.
		/// </summary>
		protected int windowCache;

		/// <summary>
		/// Alpha byte from the constructor; some subclasses put it straight into the top byte,
		/// others scale a sampled alpha by it.
		/// </summary>
		protected byte dataHeader;

		#endregion Member fields definitions

		#region Constructors and Finalizer definitions

		internal DomainConverter(PdfVisualImage image, MethodList transform, byte alpha)
		{
			lastNode = image;
			categoryInstance = transform;
			dataHeader = alpha;

			uriAvailable = timerCache = 0.5;
			uriPosition = managerList = 1 << (XmlFileSite.rootOutput - 1);
		}

		#endregion Constructors and Finalizer definitions

		#region Properties definitions

		/// <summary>
		/// Allows the caller to replace the transform between runs, since ExitFile advances it in
		/// place.
		/// </summary>
		internal MethodList UpdateActivator
		{
			get { return categoryInstance; }
			set { categoryInstance = value; }
		}

		internal PdfVisualImage CopyAssistant
        {
			get { return lastNode; }
        }


        #endregion Properties definitions

        #region Methods definitions

        internal virtual void PrintFile()
        {
			//overridden in derived classes
        }
		/// <summary>
		/// The base version writes nothing, so a converter that does not override it leaves pixels
		/// unchanged.
		/// </summary>
		internal virtual void ExitFile(int[] pixels, int offset, int column, int row, int count)
        {
			//overridden in derived classes
        }

		#endregion Methods definitions

	}

	#endregion DomainConverter class definition

	#region AssistantToken class definition

	/// <summary>
	/// Bilinear sampling of palette-indexed images; subclasses supply ToggleWindow, which returns
	/// an index for a column and a flipped row, and the base version always returns index 0.
	/// </summary>
	internal class AssistantToken : DomainConverter
	{
		#region Member fields definitions

		/// <summary>
		/// Four bytes per entry, used in order as red, green, blue and alpha.
		/// </summary>
		private byte[] palette;

		#endregion Member fields definitions

		#region Constructors and Finalizer definitions

		internal AssistantToken(PdfVisualImage image, MethodList transform, byte[] colors,
			byte alpha) : base(image, transform, alpha)
		{
			windowCache = 1; //bytes per sample
			palette = colors;
		}

		#endregion Constructors and Finalizer definitions

		#region Methods definitions

		internal override void ExitFile(int[] pixels, int offset, int column, int row,
			int count)
		{
			categoryInstance.NavigateBitmap(column + uriAvailable, row + timerCache, count);

			var width = lastNode.Width;
			var height = lastNode.Height;

			int[] accume = new int[4]; // RGB + alpha;
			int xIndex;
			int iskipLeft;
			int skip;
			int ireal;

			do
			{
				xIndex = iskipLeft = 0;
				categoryInstance.TestQueue(ref xIndex, ref iskipLeft); // fixed pt.(integer pt. 0.8bits) intermediate location

				xIndex -= uriPosition; //shift the fixed pt. location
				iskipLeft -= managerList;

				ireal = xIndex >> XmlFileSite.rootOutput; //real location
				int yreal = iskipLeft >> XmlFileSite.rootOutput;

				// 32768 is half of 65536, the total of the four bilinear weights, so the final >>
				// 16 rounds to nearest.
				accume[0] = accume[1] = accume[2] = accume[3] = 1 << (XmlFileSite.rootOutput * 2 - 1);
				xIndex &= XmlFileSite.propStoreSet;
				iskipLeft &= XmlFileSite.propStoreSet; // fraction only (8 bits)

				//we will do linear interpolation here (bilinear)

				int x = ireal; if (x < 0) x = 0; if (x >= width) x = width - 1;
				int y = yreal; if (y < 0) y = 0; if (y >= height) y = height - 1;

				// The row is flipped here, so ToggleWindow receives the buffer row counted from
				// the top of the data.
				int color = this.ToggleWindow(x, lastNode.Height - y - 1);

				// Weights are (256 − fx)(256 − fy), fx(256 − fy), (256 − fx)fy and fx·fy. For fx =
				// 64 and fy = 0, the left sample gets 49152 and the right one gets 16384.
				int skipAvail = ((1 << XmlFileSite.rootOutput) - xIndex) * ((1 << (XmlFileSite.rootOutput)) - iskipLeft);

				accume[0] += skipAvail * palette[4 * color];
				accume[1] += skipAvail * palette[4 * color + 1];
				accume[2] += skipAvail * palette[4 * color + 2];
				accume[3] += skipAvail * palette[4 * color + 3];

				x = ireal + 1; if (x < 0) x = 0; if (x >= width) x = width - 1;
				y = yreal; if (y < 0) y = 0; if (y >= height) y = height - 1;

				color = this.ToggleWindow(x, lastNode.Height - y - 1);
				skip = xIndex * ((1 << (XmlFileSite.rootOutput)) - iskipLeft);

				accume[0] += skip * palette[4 * color];
				accume[1] += skip * palette[4 * color + 1];
				accume[2] += skip * palette[4 * color + 2];
				accume[3] += skip * palette[4 * color + 3];

				x = ireal; if (x < 0) x = 0; if (x >= width) x = width - 1;
				y = yreal + 1; if (y < 0) y = 0; if (y >= height) y = height - 1;

				if (y >= height)
					y = height - 1;

				color = this.ToggleWindow(x, lastNode.Height - y - 1);

				skip = ((1 << XmlFileSite.rootOutput) - xIndex) * iskipLeft;

				accume[0] += skip * palette[4 * color];
				accume[1] += skip * palette[4 * color + 1];
				accume[2] += skip * palette[4 * color + 2];
				accume[3] += skip * palette[4 * color + 3];

				x = ireal + 1; if (x < 0) x = 0; if (x >= width) x = width - 1;
				y = yreal + 1; if (y < 0) y = 0; if (y >= height) y = height - 1;

				color = this.ToggleWindow(x, lastNode.Height - y - 1);

				skip = xIndex * iskipLeft;

				accume[0] += skip * palette[4 * color];
				accume[1] += skip * palette[4 * color + 1];
				accume[2] += skip * palette[4 * color + 2];
				accume[3] += skip * palette[4 * color + 3];

				// Interpolated palette alpha, 0..255, before it is combined with dataHeader.
				var rr = (accume[3] >> 16);

				// The output alpha is (paletteAlpha × dataHeader + 255) >> 8.
				pixels[offset] = (((((rr * dataHeader + XmlFileSite.propStoreSet) >> XmlFileSite.rootOutput) << 24) + // OC
				  ((accume[0] >> 16) << 16) + // r
				  ((accume[1] >> 16) << 8) + // g
				  (accume[2] >> 16))); // b

				++offset;
				categoryInstance = MethodList.DisconnectDevice(categoryInstance);
				--count;
			}
			while (count > 0);
		}

		internal virtual int ToggleWindow(int x, int y)
        {
			return 0;
        }

		#endregion Methods definitions
	}

	#endregion AssistantToken class definition
	#region TeltanexTree class definition

	/// <summary>
	/// Reads 1, 2 or 4-bit packed palette indices, with each row padded to whole bytes and the
	/// leftmost pixel in the high bits.
	/// </summary>
	internal class TeltanexTree : AssistantToken
	{
		#region Member fields definitions

		private int mask;
		private int samplesPerByte;
		private int rowBytes;
		private int bitsPerComponent;

		#endregion Member fields definitions

		#region Constructors and Finalizer definitions

		internal TeltanexTree(PdfVisualImage image, MethodList transform, byte[] colors,
			byte alpha) : base(image, transform, colors, alpha)
		{
			windowCache = 1; //bytes per sample
			bitsPerComponent = image.BitsPerComponent;
			// For example, 2 bits per component gives 4 samples per byte.
			samplesPerByte = 8 / bitsPerComponent;

			switch (bitsPerComponent)
			{
				case 1:
					mask = 1;
					// The width is rounded up to whole bytes: 10 pixels at 1 bit take 2 bytes.
					rowBytes = (image.Width + 7) / 8;
					break;
				case 2:
					mask = 3;
					rowBytes = (image.Width + 3) / 4;
					break;
				case 4:
					mask = 15;
					rowBytes = (image.Width + 1) / 2;
					break;
				default:
					mask = 255;
					break;
			}
		}

		#endregion Constructors and Finalizer definitions

		/// <summary>
		/// Finds the byte holding pixel x, then shifts its sample down and masks it. At 2 bits, x =
		/// 5 is in byte 1 at position 1, with shift (4 − 1 − 1) × 2 = 4.
		/// </summary>
		internal override int ToggleWindow(int x, int y)
		{
			byte[] data = (lastNode.ImageStream as PdfImageStream).Strips[0];
			int index = y * rowBytes + x / samplesPerByte;
			int position = x % samplesPerByte;
			// Position 0 takes the highest bits, so earlier pixels sit in more significant bits.
			int shift = (samplesPerByte - 1 - position) * bitsPerComponent;
			return (data[index] >> shift) & mask;
		}
	}

	#endregion TeltanexTree class definition
	#region DriveSite class definition

	/// <summary>
	/// Palette images with one byte index per pixel, using the image's own palette.
	/// </summary>
	internal class DriveSite : AssistantToken
	{
		#region Constructors and Finalizer definitions

		internal DriveSite(PdfVisualImage image, MethodList transform, byte alpha)
			: base(image, transform, image.Palette, alpha)
		{
			windowCache = 1; //bytes per sample
		}

		#endregion Constructors and Finalizer definitions

		internal override int ToggleWindow(int x, int y)
		{
			// The rows are unpadded, so the index is y × width + x.
			return ((lastNode.ImageStream as PdfImageStream).Strips[0])[y * lastNode.Width + x];
		}
	}

	#endregion DriveSite class definition
	#region TextFileType class definition

	/// <summary>
	/// Bilinear sampling of 3-byte RGB pixels, using the same weight and rounding scheme as
	/// AssistantToken, with alpha taken straight from dataHeader.
	/// </summary>
	internal class TextFileType : DomainConverter
	{
		#region Constructors and Finalizer definitions

		internal TextFileType(PdfVisualImage image, MethodList transform, byte alpha)
			: base(image, transform, alpha)
		{
			windowCache = 3; //bytes per sample
		}

		#endregion Constructors and Finalizer definitions

		internal override void ExitFile(int[] pixels, int offset, int column, int row,
			int count)
		{
			int color;
			categoryInstance.NavigateBitmap(column + uriAvailable, row + timerCache, count);
			byte[] data = (lastNode.ImageStream as PdfImageStream).Strips[0];

			var width = lastNode.Width;
			var height = lastNode.Height;

			int[] accume = new int[3];
			int xIndex;
			int iskipLeft;
			int skip;
			int ireal;

			do
			{
				xIndex = iskipLeft = 0;
				categoryInstance.TestQueue(ref xIndex, ref iskipLeft); // fixed pt.(integer pt. 0.8bits) intermediate location

				xIndex -= uriPosition; //shift the fixed pt. location
				iskipLeft -= managerList;

				ireal = xIndex >> XmlFileSite.rootOutput; //real location
				int yreal = iskipLeft >> XmlFileSite.rootOutput;

				accume[0] = accume[1] = accume[2] = 1 << (XmlFileSite.rootOutput * 2 - 1);
				xIndex &= XmlFileSite.propStoreSet;
				iskipLeft &= XmlFileSite.propStoreSet; // fraction only (8 bits)

				//we will do linear interpolation here (bilinear)

				int x = ireal; if (x < 0) x = 0; if (x >= width) x = width - 1;
				int y = yreal; if (y < 0) y = 0; if (y >= height) y = height - 1;
				// Byte offset of the first channel of the clamped and flipped sample; the next two
				// bytes are read as green and blue.
				color = ((lastNode.Height - y - 1) * width + x) * windowCache;

				int skipAvail = ((1 << XmlFileSite.rootOutput) - xIndex) * ((1 << XmlFileSite.rootOutput) - iskipLeft);
				accume[0] += skipAvail * data[color++];
				accume[1] += skipAvail * data[color++];
				accume[2] += skipAvail * data[color];

				x = ireal + 1; if (x < 0) x = 0; if (x >= width) x = width - 1;
				y = yreal; if (y < 0) y = 0; if (y >= height) y = height - 1;

				color = ((lastNode.Height - y - 1) * width + x) * windowCache;

				skip = xIndex * ((1 << XmlFileSite.rootOutput) - iskipLeft);
				accume[0] += skip * data[color++];
				accume[1] += skip * data[color++];
				accume[2] += skip * data[color];

				x = ireal; if (x < 0) x = 0; if (x >= width) x = width - 1;
				y = yreal + 1; if (y < 0) y = 0; if (y >= height) y = height - 1;

				if (y >= height)
					y = height - 1;

				color = ((lastNode.Height - y - 1) * width + x) * windowCache;

				skip = ((1 << XmlFileSite.rootOutput) - xIndex) * iskipLeft;
				accume[0] += skip * data[color++];
				accume[1] += skip * data[color++];
				accume[2] += skip * data[color];

				x = ireal + 1; if (x < 0) x = 0; if (x >= width) x = width - 1;
				y = yreal + 1; if (y < 0) y = 0; if (y >= height) y = height - 1;

				color = ((lastNode.Height - y - 1) * width + x) * windowCache;

				skip = xIndex * iskipLeft;
				accume[0] += skip * data[color++];
				accume[1] += skip * data[color++];
				accume[2] += skip * data[color];

				// Unlike the palette path, the alpha byte is dataHeader as given, not scaled.
				pixels[offset] = ((dataHeader << 24) + ((accume[0] >> 16) << 16) + ((accume[1] >> 16) << 8) +
				(accume[2] >> 16));

				++offset;
				categoryInstance = MethodList.DisconnectDevice(categoryInstance);
				--count;
			}
			while (count > 0);
		}
	}

	#endregion TextFileType class definition
	#region DeviceLayout class definition

	/// <summary>
	/// Passes the image palette to its EmulatorQueue base and reads one unpadded byte index per
	/// pixel, just as DriveSite does.
	/// </summary>
	internal class DeviceLayout : EmulatorQueue
	{
		#region Constructors and Finalizer definitions

		internal DeviceLayout(PdfVisualImage image, MethodList transform, byte alpha)
			: base(image, transform, image.Palette, alpha)
		{
			windowCache = 1; //bytes per sample
		}

		#endregion Constructors and Finalizer definitions

		internal override int ToggleWindow(int x, int y)
        {
			return ((lastNode.ImageStream as PdfImageStream).Strips[0])[y * lastNode.Width + x];
        }
	}

	#endregion DeviceLayout class definition
	#region TemplateToken class definition

	/// <summary>
	/// Nearest-sample copy of 4-byte pixels, whose fourth byte supplies the alpha.
	/// </summary>
	internal class TemplateToken : DomainConverter
	{
		#region Constructors and Finalizer definitions

		internal TemplateToken(PdfVisualImage image, MethodList transform, byte alpha)
			: base(image, transform, alpha)
		{
			windowCache = 4; // ARGB
		}

		#endregion Constructors and Finalizer definitions

		internal override void ExitFile(int[] pixels, int offset, int column, int row,
			int count)
		{
			categoryInstance.NavigateBitmap(column + uriAvailable, row + timerCache, count);
			byte[] data = (lastNode.ImageStream as PdfImageStream).Strips[0];
			var width = lastNode.Width; var height = lastNode.Height;

			do
			{
				int xIndex = 0, iskipLeft = 0;
				categoryInstance.TestQueue(ref xIndex, ref iskipLeft); // fixed pt.(integer pt. 0.8bits) intermediate location
				// The arithmetic shift truncates toward negative infinity; there is no half-pixel
				// offset here, so each source pixel covers the positions from its index to just
				// below the next.
				int ireal = xIndex >> XmlFileSite.rootOutput;
				int yreal = iskipLeft >> XmlFileSite.rootOutput;

				if (ireal < 0) ireal = 0; if (ireal >= width) ireal = width - 1;
				if (yreal < 0) yreal = 0; if (yreal >= height) yreal = height - 1;

				int color = ((lastNode.Height - yreal - 1) * width + ireal) * windowCache;

				// Bytes 0, 1 and 2 go to red, green and blue, and byte 3 to alpha; dataHeader is
				// not applied.
				pixels[offset] = (data[color + 3] << 24) + (data[color] << 16) + (data[color + 1] << 8) + data[color + 2]; // transfer pixel directly

				++offset;
				categoryInstance = MethodList.DisconnectDevice(categoryInstance);
				--count;
			}
			while (count > 0);
		}
	}

	#endregion TemplateToken class definition
	#region AssemblyTree class definition

	/// <summary>
	/// Nearest-sample copy of 3-byte RGB pixels, with alpha from dataHeader.
	/// </summary>
	internal class AssemblyTree : DomainConverter
	{
		#region Constructors and Finalizer definitions

		internal AssemblyTree(PdfVisualImage image, MethodList transform, byte alpha)
			: base(image, transform, alpha)
		{
			windowCache = 3; // RGB
		}

		#endregion Constructors and Finalizer definitions

		internal override void ExitFile(int[] pixels, int offset, int column, int row,
			int count)
		{
			categoryInstance.NavigateBitmap(column + uriAvailable, row + timerCache, count);
			byte[] data = (lastNode.ImageStream as PdfImageStream).Strips[0];
			var width = lastNode.Width; var height = lastNode.Height;

			do
			{
				int xIndex = 0, iskipLeft = 0;
				categoryInstance.TestQueue(ref xIndex, ref iskipLeft); // fixed pt.(integer pt. 0.8bits) intermediate location
				int ireal = xIndex >> XmlFileSite.rootOutput;
				int yreal = iskipLeft >> XmlFileSite.rootOutput;

				if (ireal < 0) ireal = 0; if (ireal >= width) ireal = width - 1;
				if (yreal < 0) yreal = 0; if (yreal >= height) yreal = height - 1;

				int color = ((lastNode.Height - yreal - 1) * width + ireal) * windowCache;

				// Same clamped, flipped lookup as TemplateToken, but with a fixed alpha byte.
				pixels[offset] = ((dataHeader << 24) + // alpha
					((int)(data[color]) << 16) +
					(((int)data[color + 1]) << 8) +
					((int)data[color + 2])); // transfer pixel directly 

				++offset;
				categoryInstance = MethodList.DisconnectDevice(categoryInstance);
				--count;
			}
			while (count > 0);
		}
	}

	#endregion AssemblyTree class definition
	#region PageSettings class definition

	/// <summary>
	/// A DirectoryTree built from x and y that also carries an index from its constructor and a
	/// reference to another PageSettings, which the constructor leaves null.
	/// </summary>
	internal class PageSettings : DirectoryTree
	{
		#region Member fields definitions
		internal int querySet;
		internal PageSettings propStoreSet;
		
		#endregion Member fields definitions

		#region Constructors and Finalizer definitions

		internal PageSettings(double x, double y, int index) : base(x,
			y)
		{
			querySet = index;
		}

		#endregion Constructors and Finalizer definitions
	}

	#endregion PageSettings class definition

	#region ActivatorProvider class definition

	/// <summary>
	/// Holds an ordered list of DirectoryTree points and prunes it by calling NavigateBitmap on
	/// neighbouring pairs.
	/// </summary>
	internal class ActivatorProvider
	{
		#region Member fields definitions

		internal List<DirectoryTree> lineMap;

		#endregion Member fields definitions
		#region Constructors and Finalizer definitions

		internal ActivatorProvider()
        {
			lineMap = new List<DirectoryTree>();
        }
		#endregion Constructors and Finalizer definitions

		/// <summary>
		/// If the second-to-last point's NavigateBitmap with the last returns false, the last point
		/// is dropped before the new one is added. For example, [A, B] with A vs B false becomes
		/// [A, P].
		/// </summary>
		internal void CloneDialog(DirectoryTree point)
        {
			int i = this.lineMap.Count;
			if (i > 1)
				if (!this.lineMap[i - 2].NavigateBitmap(this.lineMap[i - 1]))
					this.lineMap.RemoveAt(i - 1);
            this.lineMap.Add(point);
        }

		/// <summary>
		/// Overwrites the last point, or adds it when the list is empty.
		/// </summary>
		internal void SplitCommand(DirectoryTree point)
        {
			if (this.lineMap.Count > 0)
				this.lineMap[this.lineMap.Count - 1] = point;
			else
				this.lineMap.Add(point);
        }

		/// <summary>
		/// Walks back from the end: while the pair before the last fails the NavigateBitmap check,
		/// the second-to-last point is removed. For example, [A, B, C] with B vs C false becomes
		/// [A, C], and then A is tested against C.
		/// </summary>
		internal void SaveMethod(bool closed)
        {
			int i = this.lineMap.Count;
			while (i > 1)
			{
				if (this.lineMap[i - 2].NavigateBitmap(this.lineMap[i - 1]))
					break;
				// Removing the last point and then writing it over the new last slot deletes the
				// point before it.
				var tmp = this.lineMap[i - 1];
				this.lineMap.RemoveAt(i - 1);
				i = this.lineMap.Count;
				this.lineMap[i - 1] = tmp;
			}
			// For a closed path, trailing points are also dropped while NavigateBitmap against the
			// first point fails, stopping when one point is left.
			if (closed)
			{
				while (i > 1)
				{
					if (this.lineMap[i - 1].NavigateBitmap(this.lineMap[0]))
						break;
					this.lineMap.RemoveAt(i - 1);
					i = this.lineMap.Count;
				}
			}
        }
	}

	#endregion ActivatorProvider class definition

	#region ConditionList structure definition

	/// <summary>
	/// Holds x, y and an integer flag; both constructors are private, so instances can only be
	/// created inside this class.
	/// </summary>
	internal class ConditionList
	{
		#region Member fields definitions
		internal float lineMap;
		internal float nextSession;
		internal int nextAddress;
		#endregion Member fields definitions

		#region Constructors and Finalizer definitions

		private ConditionList()
        {

        }

		private ConditionList(float x, float y, int flag = 0)
		{
			this.lineMap = x;
			this.nextSession = y;
			this.nextAddress = flag;
        }

		#endregion Constructors and Finalizer definitions
	}

	#endregion ConditionList structure definition

	#region AssistantInvoker class definition

	/// <summary>
	/// Lookup holder whose DisableForm reads nextAddress only for indices up to rootOutput.
	/// </summary>
	internal class AssistantInvoker
	{
		#region Member fields definitions

		internal uint lineMap;
		internal ushort[] nextSession;
		internal ushort[] nextAddress;
		internal uint rootOutput;

		#endregion Member fields definitions
		/// <summary>
		/// Returns 0 when index exceeds rootOutput: with rootOutput 3, index 5 gives 0.
		/// </summary>
		internal ushort DisableForm(ushort index)
		{
			ushort ki = 0;
			if (index <= this.rootOutput)
				ki = nextAddress[index];
			return ki;
		}
	}

	#endregion AssistantInvoker class definition
}
