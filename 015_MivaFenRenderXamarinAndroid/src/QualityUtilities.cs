/*
 * Resamples PDF image pixels into packed 32-bit ARGB spans. Each sampler's FindPartition first
 * primes a BookmarkSite with the device span. The site transforms the span's start and end through
 * a matrix into 24.8 fixed-point source coordinates, then steps linearly from one pixel to the
 * next. For each output pixel the sampler reads the current source position, gathers source bytes
 * (weighted filter taps or a single nearest pixel), writes one packed int and advances the site.
 * The remaining classes hold path points in a reusable linked list and a bounded code lookup
 * table.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;


namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Filtered sampler for 8-bit palette-indexed images: ProcessGroup turns a column and flipped
	/// row into a palette index, and lineAvailable supplies four bytes per entry.
	/// </summary>
	internal class Partition : DriveList
	{

		/// <summary>
		/// Raw bytes of the image's first strip; the as-cast yields null for any stream that is not
		/// a PdfImageStream, and reading Strips then throws NullReferenceException.
		/// </summary>
		protected byte[] lastContainer;

		protected int optionsAvailable;

		protected int idAvailable;

		protected byte[] lineAvailable;

		/// <summary>
		/// Right shift applied to the product of a row weight and a column weight, bringing it back
		/// to the scale of the accumulated sums.
		/// </summary>
		protected int parentData = 14;


		internal Partition(MivaFen.Content.PdfVisualImage image, BookmarkSite mapper, DomainProvider filter, byte[] palette, byte opacity)
			: base(image, mapper, filter, opacity)
		{
			// Bytes per source pixel used as the index stride; one byte holds one palette index.
			rootWrapper = 1;
			lineAvailable = palette;
			optionsAvailable = image.Width;
			idAvailable = image.Height;
			lastContainer = ((object)image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
		}


		/// <summary>
		/// Returns the palette index at a column and an already flipped row; this base version
		/// always answers 0, so only subclasses such as XmlFileResolver read real data.
		/// </summary>
		internal virtual int ProcessGroup(int column, int row)
		{
			return 0;
		}


		internal virtual void TestConfig(int x, int y, int count, int offset, byte[] buffer)
		{
		}


		internal override void FindPartition(int[] pixels, int offset, int x, int y, int count)
		{
			rootCaption.SaveReference(x + lastManager, y + childVariable, count);
			int[] sum = new int[4];
			int index = 0;
			// The filter footprint is filterSize source pixels wide; weight-table positions run
			// from the fractional start up to limit, and halfX and halfY recentre the footprint on
			// the sample point.
			int filterSize = (int)lastSession.DisableDisk;
			int limit = filterSize << 8;
			int halfX = filterSize * generatorID >> 1;
			int halfY = filterSize * managerToken >> 1;
			short[] weights = lastSession.FindControl;
			do
			{
				rootCaption.SaveView(ref x, ref y);
				x += handlerAvailable - halfX;
				y += session - halfY;
				// Each channel accumulator starts at 8192 before any weighted terms are added, so
				// this bias is part of what gets divided by totalWeight.
				sum[0] = (sum[1] = (sum[2] = (sum[3] = 8192)));
				int row = y >> 8;
				// Starting position in the weight table, taken from the fractional byte of y; a
				// larger fraction starts earlier in the table.
				int weightY = (255 - (y & 0xFF)) * nextLock >> 8;
				int totalWeight = 0;
				int startColumn = x >> 8;
				int weightX = (255 - (x & 0xFF)) * idLength >> 8;
				int startWeightX = weightX;
				// Rows are addressed from the bottom, so source row r is read at idAvailable - r -
				// 1.
				index = ProcessGroup(startColumn, idAvailable - row - 1);
				int column = startColumn;
				int currentRow = row;
				while (true)
				{
					int rowWeight = weights[weightY];
					weightX = startWeightX;
					while (true)
					{
						// Adding 8192 before shifting by 14 rounds the product to the nearest step
						// instead of truncating.
						int weight = rowWeight * weights[weightX] + 8192 >> parentData;
						sum[0] += lineAvailable[index * 4] * weight;
						sum[1] += lineAvailable[index * 4 + 1] * weight;
						sum[2] += lineAvailable[index * 4 + 2] * weight;
						sum[3] += lineAvailable[index * 4 + 3] * weight;
						totalWeight += weight;
						weightX += idLength;
						// Tap count example: with filterSize 2, limit is 512; if idLength is 256
						// and x's fraction is 64, weightX runs 191, then 447, then 703, which
						// stops the loop after two columns.
						if (weightX >= limit)
						{
							break;
						}
						column++;
						index = ProcessGroup(column, idAvailable - currentRow - 1);
					}
					weightY += nextLock;
					if (weightY >= limit)
					{
						break;
					}
					column = startColumn;
					currentRow++;
					index = ProcessGroup(column, idAvailable - currentRow - 1);
				}
				// Normalises by the summed weights; negative taps can push a channel outside
				// 0–255, so each channel is clamped afterwards.
				sum[0] /= totalWeight;
				sum[1] /= totalWeight;
				sum[2] /= totalWeight;
				sum[3] /= totalWeight;
				if (sum[0] < 0)
				{
					sum[0] = 0;
				}
				if (sum[1] < 0)
				{
					sum[1] = 0;
				}
				if (sum[2] < 0)
				{
					sum[2] = 0;
				}
				if (sum[3] < 0)
				{
					sum[3] = 0;
				}
				if (sum[3] > 255)
				{
					sum[3] = 255;
				}
				// Alpha is scaled by uriInitialized as (a*u+255)>>8; for a=128 and u=128 this
				// gives 16639>>8 = 64.
				sum[3] = sum[3] * uriInitialized + 255 >> 8;
				if (sum[0] > 255)
				{
					sum[0] = 255;
				}
				if (sum[1] > 255)
				{
					sum[1] = 255;
				}
				if (sum[2] > 255)
				{
					sum[2] = 255;
				}
				// Packs alpha into bits 24–31 and palette bytes 0, 1 and 2 into bits 16, 8 and 0.
				pixels[offset] = (sum[3] << 24) + (sum[0] << 16) + (sum[1] << 8) + sum[2];
				offset++;
				// Steps both fixed-point coordinates to the next output pixel; the body runs
				// before count is tested, so even a count of 0 writes one pixel.
				rootCaption = BookmarkSite.UpdateStream(rootCaption);
				count--;
			}
			while (count > 0);
		}
	}
	/// <summary>
	/// Filtered sampler for four-byte pixels whose colour and alpha are read directly from the
	/// strip. Edge taps are clamped to the image, and an optional second sampler can supply a
	/// replacement alpha.
	/// </summary>
	internal class DatabaseOptions : DriveList
	{

		private ContextType alphaSource;

		protected byte[] lastContainer;

		protected int optionsAvailable;

		protected int idAvailable;

		protected int parentData = 14;


		internal DatabaseOptions(MivaFen.Content.PdfVisualImage image, BookmarkSite mapper, DomainProvider filter, byte opacity, ContextType alphaSource)
			: base(image, mapper, filter, opacity)
		{
			rootWrapper = 4;
			optionsAvailable = image.Width;
			idAvailable = image.Height;
			this.alphaSource = alphaSource;
			lastContainer = ((object)image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
		}


		internal override void FindPartition(int[] pixels, int offset, int x, int y, int count)
		{
			rootCaption.SaveReference(x + lastManager, y + childVariable, count);
			int[] sum = new int[4];
			int index = 0;
			int startOffset = offset;
			int filterSize = (int)lastSession.DisableDisk;
			int limit = filterSize << 8;
			int halfX = filterSize * generatorID >> 1;
			int halfY = filterSize * managerToken >> 1;
			short[] weights = lastSession.FindControl;
			// Mask values for the whole span are produced before any colour is computed and
			// applied only after the loop.
			int[] alpha = new int[count];
			if (alphaSource != null)
			{
				alphaSource.FindPartition(alpha, 0, x, y, count);
			}
			do
			{
				rootCaption.SaveView(ref x, ref y);
				x += handlerAvailable - halfX;
				y += session - halfY;
				sum[0] = (sum[1] = (sum[2] = (sum[3] = 8192)));
				int row = y >> 8;
				int weightY = (255 - (y & 0xFF)) * nextLock >> 8;
				int totalWeight = 0;
				int startColumn = x >> 8;
				int weightX = (255 - (x & 0xFF)) * idLength >> 8;
				int startWeightX = weightX;
				int column = startColumn;
				int currentRow = row;
				int clampedColumn = column;
				int clampedRow = currentRow;
				while (true)
				{
					// Clamping repeats edge pixels, so taps that fall outside the image still add
					// weight.
					clampedRow = currentRow;
					if (clampedRow < 0)
					{
						clampedRow = 0;
					}
					else if (clampedRow >= idAvailable)
					{
						clampedRow = idAvailable - 1;
					}
					int rowWeight = weights[weightY];
					weightX = startWeightX;
					while (true)
					{
						clampedColumn = column;
						if (clampedColumn < 0)
						{
							clampedColumn = 0;
						}
						else if (clampedColumn >= optionsAvailable)
						{
							clampedColumn = optionsAvailable - 1;
						}
						// Flips the row, then multiplies by four bytes per pixel; pixel (2,0) in a
						// 10×5 image starts at byte ((5-0-1)*10+2)*4 = 168.
						index = ((idAvailable - clampedRow - 1) * optionsAvailable + clampedColumn) * rootWrapper;
						int weight = rowWeight * weights[weightX] + 8192 >> parentData;
						sum[0] += lastContainer[index] * weight;
						sum[1] += lastContainer[index + 1] * weight;
						sum[2] += lastContainer[index + 2] * weight;
						sum[3] += lastContainer[index + 3] * weight;
						totalWeight += weight;
						weightX += idLength;
						if (weightX >= limit)
						{
							break;
						}
						column++;
					}
					weightY += nextLock;
					if (weightY >= limit)
					{
						break;
					}
					column = startColumn;
					currentRow++;
				}
				sum[0] /= totalWeight;
				sum[1] /= totalWeight;
				sum[2] /= totalWeight;
				sum[3] /= totalWeight;
				if (sum[0] < 0)
				{
					sum[0] = 0;
				}
				if (sum[1] < 0)
				{
					sum[1] = 0;
				}
				if (sum[2] < 0)
				{
					sum[2] = 0;
				}
				if (sum[3] < 0)
				{
					sum[3] = 0;
				}
				if (sum[3] > 255)
				{
					sum[3] = 255;
				}
				if (sum[0] > 255)
				{
					sum[0] = 255;
				}
				if (sum[1] > 255)
				{
					sum[1] = 255;
				}
				if (sum[2] > 255)
				{
					sum[2] = 255;
				}
				pixels[offset] = (sum[3] * uriInitialized + 255 >> 8 << 24) + (sum[0] << 16) + (sum[1] << 8) + sum[2];
				offset++;
				rootCaption = BookmarkSite.UpdateStream(rootCaption);
				count--;
			}
			while (count > 0);
			// The low byte of each mask pixel, scaled by uriInitialized, replaces the alpha just
			// computed while the lower 24 colour bits are kept.
			if (alphaSource != null)
			{
				for (int j = 0; j < alpha.Length; j++)
				{
					pixels[startOffset + j] = (pixels[startOffset + j] & 0xFFFFFF) + ((alpha[j] & 0xFF) * uriInitialized + 255 >> 8 << 24);
				}
			}
		}
	}
	/// <summary>
	/// Filtered sampler for three-byte pixels with no alpha channel; every output pixel gets the
	/// same constant alpha.
	/// </summary>
	internal class DeviceInfo : DriveList
	{

		protected byte[] lastContainer;

		protected int optionsAvailable;

		protected int idAvailable;

		protected int parentData = 14;


		internal DeviceInfo(MivaFen.Content.PdfVisualImage image, BookmarkSite mapper, DomainProvider filter, byte opacity)
			: base(image, mapper, filter, opacity)
		{
			rootWrapper = 3;
			optionsAvailable = image.Width;
			idAvailable = image.Height;
			lastContainer = ((object)image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
		}


		internal override void FindPartition(int[] pixels, int offset, int x, int y, int count)
		{
			rootCaption.SaveReference(x + lastManager, y + childVariable, count);
			int[] sum = new int[3];
			int index = 0;
			int filterSize = (int)lastSession.DisableDisk;
			int limit = filterSize << 8;
			int halfX = filterSize * generatorID >> 1;
			int halfY = filterSize * managerToken >> 1;
			short[] weights = lastSession.FindControl;
			do
			{
				rootCaption.SaveView(ref x, ref y);
				x += handlerAvailable - halfX;
				y += session - halfY;
				sum[0] = (sum[1] = (sum[2] = 8192));
				int row = y >> 8;
				int weightY = (255 - (y & 0xFF)) * nextLock >> 8;
				int totalWeight = 0;
				int startColumn = x >> 8;
				int weightX = (255 - (x & 0xFF)) * idLength >> 8;
				int startWeightX = weightX;
				int column = startColumn;
				int currentRow = row;
				int clampedColumn = column;
				int clampedRow = currentRow;
				while (true)
				{
					clampedRow = currentRow;
					if (clampedRow < 0)
					{
						clampedRow = 0;
					}
					else if (clampedRow >= idAvailable)
					{
						clampedRow = idAvailable - 1;
					}
					int rowWeight = weights[weightY];
					weightX = startWeightX;
					while (true)
					{
						clampedColumn = column;
						if (clampedColumn < 0)
						{
							clampedColumn = 0;
						}
						else if (clampedColumn >= optionsAvailable)
						{
							clampedColumn = optionsAvailable - 1;
						}
						index = ((idAvailable - clampedRow - 1) * optionsAvailable + clampedColumn) * rootWrapper;
						int weight = rowWeight * weights[weightX] + 8192 >> parentData;
						sum[0] += lastContainer[index] * weight;
						sum[1] += lastContainer[index + 1] * weight;
						sum[2] += lastContainer[index + 2] * weight;
						totalWeight += weight;
						weightX += idLength;
						if (weightX >= limit)
						{
							break;
						}
						column++;
					}
					weightY += nextLock;
					if (weightY >= limit)
					{
						break;
					}
					column = startColumn;
					currentRow++;
				}
				sum[0] /= totalWeight;
				sum[1] /= totalWeight;
				sum[2] /= totalWeight;
				if (sum[0] < 0)
				{
					sum[0] = 0;
				}
				if (sum[1] < 0)
				{
					sum[1] = 0;
				}
				if (sum[2] < 0)
				{
					sum[2] = 0;
				}
				if (sum[0] > 255)
				{
					sum[0] = 255;
				}
				if (sum[1] > 255)
				{
					sum[1] = 255;
				}
				if (sum[2] > 255)
				{
					sum[2] = 255;
				}
				// (255*u+255)>>8 equals u for any u from 0 to 255; for example u=128 gives
				// 32895>>8 = 128.
				pixels[offset] = (255 * uriInitialized + 255 >> 8 << 24) + (sum[0] << 16) + (sum[1] << 8) + sum[2];
				offset++;
				rootCaption = BookmarkSite.UpdateStream(rootCaption);
				count--;
			}
			while (count > 0);
		}
	}
	/// <summary>
	/// Maps a horizontal device span into source space through a matrix and hands out interpolated
	/// 24.8 fixed-point coordinates, one pair per pixel.
	/// </summary>
	internal class BookmarkSite
	{

		private const int FixedShift = 8;

		private const int FixedScale = 256;

		private MivaFen.Graphics.PdfMatrix matrix;

		private DeviceProvider xStepper;

		private DeviceProvider yStepper;


		internal BookmarkSite(MivaFen.Graphics.PdfMatrix matrix)
		{
			this.matrix = matrix;
		}


		private BookmarkSite(MivaFen.Graphics.PdfMatrix matrix, double x, double y, int count)
			: this(matrix)
		{
			SaveReference(x, y, count);
		}


		internal MivaFen.Graphics.PdfMatrix TogglePath
		{
			get
			{
				return matrix;
			}
		}


		/// <summary>
		/// Transforms the span's start (x,y) and its end (x+count,y), then builds one stepper per
		/// axis that interpolates between them over count steps.
		/// </summary>
		internal void SaveReference(double x, double y, int count)
		{
			double px = x;
			double py = y;
			matrix.TransformPoint(ref px, ref py);
			// Converts to 24.8 fixed point with rounding: 2.3 becomes (int)589.3 = 589, which is
			// column 2 with fraction 77.
			int startX = (int)(px * 256.0 + 0.5);
			int startY = (int)(py * 256.0 + 0.5);
			// The end x is added in single precision before the transform.
			px = (double)((float)x + (float)count);
			py = y;
			matrix.TransformPoint(ref px, ref py);
			int endX = (int)(px * 256.0 + 0.5);
			int endY = (int)(py * 256.0 + 0.5);
			xStepper = new DeviceProvider(startX, endX, count);
			yStepper = new DeviceProvider(startY, endY, count);
		}


		/// <summary>
		/// Restarts both steppers from their current values toward a newly transformed point over
		/// count steps.
		/// </summary>
		internal void DisableQueue(double x, double y, int count)
		{
			matrix.TransformPoint(ref x, ref y);
			xStepper = new DeviceProvider(xStepper.UpdateStream, (int)(x * 256.0 + 0.5), count);
			yStepper = new DeviceProvider(yStepper.UpdateStream, (int)(y * 256.0 + 0.5), count);
		}


		/// <summary>
		/// Advances both steppers and returns the same instance, which callers assign back to their
		/// field.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		public static BookmarkSite UpdateStream(BookmarkSite site)
		{
			site.xStepper = DeviceProvider.SaveView(site.xStepper);
			site.yStepper = DeviceProvider.SaveView(site.yStepper);
			return site;
		}


		/// <summary>
		/// Reads the current fixed-point position without advancing it.
		/// </summary>
		internal void SaveView(ref int x, ref int y)
		{
			x = xStepper.UpdateStream;
			y = yStepper.UpdateStream;
		}
	}
	/// <summary>
	/// Unfiltered nearest-neighbour palette sampler: each output pixel copies one palette entry,
	/// including its alpha byte, without opacity scaling.
	/// </summary>
	internal class PluginInvoker : ContextType
	{

		private byte[] palette;


		internal PluginInvoker(MivaFen.Content.PdfVisualImage image, BookmarkSite mapper, byte[] palette, byte opacity)
			: base(image, mapper, opacity)
		{
			rootWrapper = 1;
			this.palette = palette;
		}


		internal virtual int ProcessGroup(int column, int row)
		{
			return 0;
		}


		internal override void FindPartition(int[] pixels, int offset, int startX, int startY, int count)
		{
			rootCaption.SaveReference(startX + lastManager, startY + childVariable, count);
			int width = activeOptions.Width;
			int height = activeOptions.Height;
			do
			{
				int index;
				int x = 0;
				int y = 0;
				// x and y are overwritten by SaveView, so their zero initial values are never
				// used.
				rootCaption.SaveView(ref x, ref y);
				int column = x >> 8;
				int row = y >> 8;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				// The row is clamped before the flip, so the index passed on stays inside the
				// image.
				index = ProcessGroup(column, activeOptions.Height - row - 1);
				// Palette entries are four bytes; byte 3 becomes alpha, and bytes 0–2 go to bits
				// 16, 8 and 0.
				pixels[offset] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
				offset++;
				rootCaption = BookmarkSite.UpdateStream(rootCaption);
				count--;
			}
			while (count > 0);
		}
	}
	/// <summary>
	/// Reads one palette index byte per pixel from the strip, clamping coordinates to the image
	/// bounds before the lookup.
	/// </summary>
	internal class XmlFileResolver : Partition
	{
		internal XmlFileResolver(MivaFen.Content.PdfVisualImage image, BookmarkSite mapper, DomainProvider filter, byte opacity)
			: base(image, mapper, filter, image.Palette, opacity)
		{
			rootWrapper = 1;
		}


		internal override int ProcessGroup(int column, int row)
		{
			if (column < 0)
			{
				column = 0;
			}
			if (column >= optionsAvailable)
			{
				column = optionsAvailable - 1;
			}
			if (row < 0)
			{
				row = 0;
			}
			if (row >= idAvailable)
			{
				row = idAvailable - 1;
			}
			// Rows are laid out consecutively with a stride of activeOptions.Width bytes.
			return lastContainer[row * activeOptions.Width + column];
		}
	}
	/// <summary>
	/// A 2D point plus the length of the last segment measured from it.
	/// </summary>
	internal class DriveQueue
	{

		internal const double logCount = 9.9999998245167E-15;

		internal double activeCaption;

		internal double keywordsInitialized;

		internal double nameHandle;


		internal DriveQueue(double x, double y)
		{
			activeCaption = x;
			keywordsInitialized = y;
			nameHandle = 0.0;
		}


		/// <summary>
		/// Stores the Euclidean distance to other and reports whether it exceeds logCount; (0,0) to
		/// (3,4) stores 5 and returns true, while coincident points return false.
		/// </summary>
		internal bool DisableQueue(DriveQueue other)
		{
			double dx = other.activeCaption - activeCaption;
			double dy = other.keywordsInitialized - keywordsInitialized;
			nameHandle = Math.Sqrt(dx * dx + dy * dy);
			return nameHandle > DriveQueue.logCount;
		}
	}
	/// <summary>
	/// Singly linked list of path points behind a sentinel head, built so that nodes can be reused
	/// across runs.
	/// </summary>
	internal class ViewConverter
	{

		private PathContext head;

		private PathContext current;


		internal ViewConverter()
		{
			ToggleReference();
		}


		/// <summary>
		/// Reuses the node after current if one exists, overwriting only its coordinates and kind,
		/// and otherwise appends a new node; either way current moves onto it.
		/// </summary>
		internal PathContext UpdateForm(double x, double y, int kind)
		{
			PathContext pathContext = current.lastSession;
			if (pathContext == null)
			{
				pathContext = new PathContext(x, y, kind);
				current.lastSession = pathContext;
			}
			else
			{
				pathContext.activeCaption = x;
				pathContext.keywordsInitialized = y;
				pathContext.lineID = kind;
			}
			current = current.lastSession;
			return pathContext;
		}


		/// <summary>
		/// Rewinds to the head so later UpdateForm calls overwrite existing nodes; nodes past the
		/// last one written stay linked from the earlier run.
		/// </summary>
		internal void PrintTeltanex()
		{
			current = head;
		}


		/// <summary>
		/// Drops every node by starting over with a fresh (0,0) head of kind 0.
		/// </summary>
		internal void ToggleReference()
		{
			head = current = new PathContext(0.0, 0.0, 0);
		}
	}
	/// <summary>
	/// List node: lineID holds the kind passed in and lastSession links to the next node.
	/// </summary>
	internal class PathContext : DriveQueue
	{

		internal int lineID;

		internal PathContext lastSession;


		internal PathContext(double x, double y, int kind)
			: base(x, y)
		{
			lineID = kind;
		}
	}
	/// <summary>
	/// Code lookup table; the constructor allocates nothing, so the arrays must be assigned before
	/// a lookup.
	/// </summary>
	internal class BitmapSite
	{

		internal uint logCount;

		internal ushort[] activeCaption;

		internal ushort[] keywordsInitialized;

		internal uint nameHandle;


		public BitmapSite()
		{
		}


		/// <summary>
		/// Returns the entry for code when code is at most nameHandle, inclusive, and 0 otherwise.
		/// </summary>
		internal ushort ToggleReference(ushort code)
		{
			ushort result = 0;
			if (code <= nameHandle)
			{
				result = keywordsInitialized[(int)code];
			}
			return result;
		}
	}
}
