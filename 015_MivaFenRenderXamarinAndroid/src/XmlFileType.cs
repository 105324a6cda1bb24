/*
 * Builds fixed-point resampling kernels and uses them to compute output pixels from image data.
 * StreamList subclasses give a kernel's radius (ResolvePage) and its value at a distance
 * (SelectSymbol). XmlFileType samples that kernel into a symmetric Int16 table, with 256 entries
 * per unit distance and 1.0 stored as 16384, and can renormalize each phase to sum to exactly
 * 16384. The CleanTeltanex methods read source pixels from the first strip of a PdfVisualImage,
 * with rows counted from the bottom. Each writes one ARGB Int32 per output pixel, averaged under
 * the kernel, and takes its tap count and weights from generatorCount, so the table must be built
 * first.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	internal class XmlFileType
	{
		/// <summary>
		/// Fixed-point shift: weights are scaled by 1 &lt;&lt; 14 = 16384, and a product of two
		/// weights is shifted back by 14.
		/// </summary>
		internal const Int32 currentWindow = 14;
		internal const Int32 managerLength = 1 << currentWindow;
		internal const Int32 currentMessage = managerLength - 1;
		/// <summary>
		/// Used as a shift amount of 8, the log2 of the 256 phases. idCollection &lt;&lt; caption
		/// is the table length, and idCollection &lt;&lt; caption - 1 is half of it, because C#
		/// applies the minus first.
		/// </summary>
		internal const Int32 caption = 1 << 3;
		/// <summary>
		/// Phases per unit distance, and also the initial table size.
		/// </summary>
		internal const Int32 colorSet = 1 << 8;
		internal const Int32 generatorCount = colorSet - 1;

		private Double keywords;
		/// <summary>
		/// Tap count: twice the kernel radius rounded up.
		/// </summary>
		private UInt32 idCollection;
		private Int32 versionCount;
		/// <summary>
		/// Tap-major table: entry j * 256 + i is tap j at phase i.
		/// </summary>
		private Int16[] rootSyncObject;

		internal XmlFileType()
		{
			rootSyncObject = new Int16[colorSet];
		}

		internal UInt32 HideDockingPane
		{
			get
			{
				return idCollection;
			}
		}

		internal Int16[] SplitDomain
		{
			get
			{
				return rootSyncObject;
			}
		}

		/// <summary>
		/// Makes every phase's taps sum to exactly 16384. While the sum for a phase is off, the
		/// taps are rescaled by 16384 / sum with rounding and one tap is nudged by one per pass.
		/// Radius-1 kernel: at phase 128 both taps are 8192, so the loop stops at once. At phase 0
		/// the taps are 64 and 16384, summing to 16448, and scaling gives 64 and 16320, which sum
		/// to 16384.
		/// </summary>
		internal void ToggleStore()
		{
			UInt32 i, j;
			Int32 adjust = 1;
			for (i = 0; i < colorSet; i++)
			{
				for (; ; )
				{
					Int32 sum = 0;
					for (j = 0; j < idCollection; j++)
					{
						sum += rootSyncObject[j * colorSet + i];
					}
					if (sum == managerLength)
					{
						break;
					}
					Double f = (Double)managerLength / (Double)sum;
					sum = 0;
					for (j = 0; j < idCollection; j++)
					{
						// Adding 0.5 before the Int16 cast rounds to nearest; rounding can still
						// leave the sum off, which the correction below handles.
						sum += rootSyncObject[j * colorSet + i] = (Int16)(rootSyncObject[j * colorSet + i] * f + 0.5);
					}
					sum -= managerLength;
					// A positive error removes one unit; a negative error adds one.
					Int32 i2 = sum > 0 ? -1 : 1;
					// At most one correction per pass; the enclosing for(;;) re-sums and repeats.
					Int32 adjustRange = idCollection == 0 || sum == 0 ? 0 : 1;
					for (j = 0; j < adjustRange; j++)
					{
						adjust ^= 1;
						// j is always 0 here, so both branches pick the middle tap idCollection >>
						// 1; a tap already at 16384 or more is left alone.
						UInt32 pos = (UInt32)(adjust != 0 ? (idCollection >> 1) + (j >> 1) : (idCollection >> 1) - (j >> 1));
						Int32 v = rootSyncObject[pos * colorSet + i];
						if (v < managerLength)
						{
							rootSyncObject[pos * colorSet + i] += (Int16)i2;
							sum += i2;
						}
					}
				}
			}
			// Rescaling was done per phase, so the second half is rebuilt as a mirror of the first
			// about the centre index, and entry 0 is again copied from the last entry.
			UInt32 halfElementCount = idCollection << caption - 1;
			for (i = 0; i < halfElementCount; i++)
			{
				rootSyncObject[halfElementCount + i] = rootSyncObject[halfElementCount - i];
			}
			UInt32 last = (idCollection << caption) - 1;
			rootSyncObject[0] = rootSyncObject[last];
		}

		/// <summary>
		/// Stores the radius and derives the tap count: radius 2 gives 4 taps, versionCount -1 and
		/// 1024 entries, and radius 1.5 also gives 4 taps. The array only grows, so a smaller
		/// kernel leaves unused entries at the end.
		/// </summary>
		internal void TestDisk(Double currentWindow)
		{
			keywords = currentWindow;
			idCollection = ((UInt32)Math.Ceiling(currentWindow)) << 1;
			versionCount = -((Int32)(idCollection >> 1) - 1);
			UInt32 length = idCollection << caption;
			if (length > rootSyncObject.Length)
			{
				rootSyncObject = new Int16[length];
			}
		}

		/// <summary>
		/// For each i below half the table length n, samples the kernel at distance i / 256 and
		/// writes the result to both n + i and n - i. With radius 2, n is 512 and the centre gets
		/// (Int16)(2/3 * 16384) = 10922. Index 0 is never reached by n - i, so it copies the last
		/// entry. Passing false skips ToggleStore and leaves the phase sums unnormalized.
		/// </summary>
		internal void NavigateTextFile(StreamList currentWindow, Boolean managerLength = true)
		{
			Double a = currentWindow.ResolvePage;
			TestDisk(a);
			UInt32 i = 0, n = idCollection << caption - 1;
			for (; i < n; i++)
			{
				Double x = (Double)i / colorSet;
				Double y = currentWindow.SelectSymbol(x);
				rootSyncObject[n + i] = rootSyncObject[n - i] = (Int16)(y * XmlFileType.managerLength);
			}
			UInt32 last = (idCollection << caption) - 1;
			rootSyncObject[0] = rootSyncObject[last];
			if (managerLength)
			{
				ToggleStore();
			}
		}
	}

	/// <summary>
	/// Kernel base class: radius in ResolvePage, and a default SelectSymbol that returns its
	/// argument; subclasses set the radius in their constructors.
	/// </summary>
	internal class StreamList
	{
		protected Double currentWindow;

		internal Double ResolvePage
		{
			get
			{
				return currentWindow;
			}
		}

		internal virtual Double SelectSymbol(Double currentWindow)
		{
			return currentWindow;
		}
	}

	/// <summary>
	/// Triangle kernel of radius 1: value 1 - x, so 1 at the centre, 0.5 halfway and 0 at distance
	/// 1.
	/// </summary>
	internal class DomainEditor : StreamList
	{
		internal DomainEditor()
		{
			currentWindow = 1;
		}

		internal override Double SelectSymbol(Double currentWindow)
		{
			return 1 - currentWindow;
		}
	}

	/// <summary>
	/// Radius-2 cubic B-spline built from truncated cubes: x = 0 gives (8 - 4) / 6 = 2/3, x = 1
	/// gives (27 - 32 + 6) / 6 = 1/6, and x = 2 gives 0.
	/// </summary>
	internal class ActivatorContext : StreamList
	{

		internal ActivatorContext()
		{
			currentWindow = 2;
		}

		internal override Double SelectSymbol(Double currentWindow)
		{
			return (1.0 / 6.0) * (ViewConnection(currentWindow + 2) - 4.0 * ViewConnection(currentWindow + 1) + 6.0 * ViewConnection(currentWindow) - 4.0 * ViewConnection(currentWindow - 1));
		}

		/// <summary>
		/// Truncated cube: zero for arguments at or below 0.
		/// </summary>
		private Double ViewConnection(Double currentWindow)
		{
			return currentWindow <= 0.0 ? 0.0 : currentWindow * currentWindow * currentWindow;
		}
	}

	/// <summary>
	/// Source with one bit per pixel, eight to a byte with the most significant bit first; output
	/// pixels are opaque grays averaged from samples of 0 or 255.
	/// </summary>
	internal class CommandInvoker : ToolboxAttribute
	{
		private readonly Int32 currentWindow;
		private readonly Int32 managerLength;
		private readonly Int32 currentMessage;
		private Byte[] caption;

		internal CommandInvoker(MivaFen.Content.PdfVisualImage currentWindow, ReferenceCollection managerLength, XmlFileType currentMessage, Byte[] caption, Byte colorSet) : base(currentWindow, managerLength, currentMessage, caption, colorSet)
		{
			logLength = 1;
			this.managerLength = 8;
			this.currentWindow = 1;
			// Bytes per row, rounded up: width 10 gives 2.
			this.currentMessage = (lastSyncObject + 7) / 8;
			// Scratch block that DisableMenu fills for each output pixel, with columnCount times
			// rowCount bytes.
			this.caption = new Byte[65536];
		}

		internal override Int32 BatchBuildDockingPane(Int32 currentWindow, Int32 managerLength)
		{
			return 0;
		}

		/// <summary>
		/// Copies a block of caption rows by currentMessage columns, starting at source pixel
		/// (currentWindow, managerLength), into colorSet as one byte of 0 or 1 per pixel. Rows
		/// outside the image clamp to the nearest edge row. Columns left of 0 repeat the row's
		/// first pixel, and columns past the width repeat the last value read.
		/// </summary>
		internal override void DisableMenu(Int32 currentWindow, Int32 managerLength, Int32 currentMessage, Int32 caption, Byte[] colorSet)
		{
			Int32 x, y, index, shift;
			Byte v = 0;
			for (var destY = 0; destY < caption; destY++)
			{
				y = managerLength + destY;
				if (y < 0)
				{
					y = 0;
				}
				else if (y >= valuesCollection)
				{
					y = valuesCollection - 1;
				}
				Int32 rowBase = y * this.currentMessage;
				Int32 destX = 0;
				x = currentWindow + destX;
				if (x < 0)
				{
					index = rowBase;
					shift = 7;
					v = (Byte)(generatorMap[index] >> shift);
					colorSet[destY * currentMessage + destX++] = v;
					while (currentWindow + destX < 0)
					{
						colorSet[destY * currentMessage + destX++] = v;
					}
				}
				var actualDestCount = Math.Min(currentMessage, lastSyncObject - currentWindow);
				for (; destX < actualDestCount; destX++)
				{
					x = currentWindow + destX;
					// Pixel x is in byte x / 8 at bit 7 - x % 8: x = 10 reads byte 1, bit 5.
					index = y * this.currentMessage + x / this.managerLength;
					int mod = x % this.managerLength;
					shift = (this.managerLength - 1 - mod);
					v = (Byte)(generatorMap[index] >> shift & this.currentWindow);
					colorSet[destY * currentMessage + destX] = v;
				}

				for (; destX < currentMessage; destX++)
				{
					colorSet[destY * currentMessage + destX] = v;
				}
			}
		}

		/// <summary>
		/// Writes colorSet pixels into currentWindow from index managerLength onward. For each
		/// pixel, currentMessage and caption are split into an integer part (&gt;&gt; 8) that picks
		/// the first source column and row, and a 0-255 fraction that picks the starting table
		/// index. The kernel is then walked in steps of versionCount across and rootSyncObject down
		/// until the index reaches the table length s2.
		/// </summary>
		internal override void CleanTeltanex(Int32[] currentWindow, Int32 managerLength, Int32 currentMessage, Int32 caption, Int32 colorSet)
		{
			previousMessage.ConnectStub(currentMessage + uriPosition, caption + previousFont, colorSet);
			Int32 v = 0, b = 0;
			// s is the tap count and s2 the full table length.
			UInt32 s = generatorCount.HideDockingPane;
			Int32 s2 = (Int32)s * 256;
			Int32 diff = (Int32)s * keywords >> 1;
			Int32 sdiff = (Int32)s * idCollection >> 1;
			Int16[] table = generatorCount.SplitDomain;
			do
			{
				previousMessage.ReduceSymbol(ref currentMessage, ref caption);
				currentMessage = logMap - diff + currentMessage;
				caption = syncObjectAvailable - sdiff + caption;
				// b starts at 1 << 13, half the 16384 weight total, so the final division rounds
				// to nearest.
				b = 1 << optionsAvailable - 1;
				Int32 iyf = caption >> 8;
				// Starting table index from the fraction: fraction 64 with step 256 gives (191 *
				// 256) >> 8 = 191.
				Int32 iyf2 = ((255 - (caption & 255)) * rootSyncObject) >> 8;
				Int32 div = 0;
				Int32 ixf = currentMessage >> 8;
				Int32 ixf2 = ((255 - (currentMessage & 255)) * versionCount) >> 8;
				Int32 ixf_ = ixf2;

				// Table positions visited, rounded up: with s2 = 1024, start 191 and step 256,
				// positions 191, 447, 703 and 959 give 4.
				Int32 columnCount = (s2 - ixf2 + versionCount - 1) / versionCount;
				Int32 rowCount = (s2 - iyf2 + rootSyncObject - 1) / rootSyncObject;
				// Rows are flipped, so the block starts rowCount rows above flipped row iyf, and
				// offset begins on its last row, which corresponds to iyf, then moves up one row
				// each pass.
				DisableMenu(ixf, valuesCollection - iyf - rowCount, columnCount, rowCount, this.caption);

				Int32 offset = (rowCount - 1) * columnCount;
				for (; ; )
				{
					Int32 r = table[iyf2];
					ixf2 = ixf_;
					for (Int32 xStart2 = 0; ; )
					{
						v = (255 * this.caption[offset + xStart2]);
						// Product of two 14-bit weights shifted back by 14 with rounding: 16384 on
						// both axes gives 16384.
						Int32 vv = ((((r * table[ixf2]) + (1 << optionsAvailable - 1)) >> optionsAvailable));
						b += (v * vv);
						div += vv;
						ixf2 += versionCount;
						if (ixf2 >= s2)
						{
							break;
						}
						xStart2++;
					}

					iyf2 += rootSyncObject;
					if (iyf2 >= s2)
					{
						break;
					}
					offset -= columnCount;
				}
				// div is the total weight actually used, so the result is a normalised average;
				// the clamp keeps rounding overshoot within 0 to 255.
				b /= div;
				if (b < 0)
				{
					b = 0;
				}
				if (b > 255)
				{
					b = 255;
				}

				// Opaque gray: b goes into the three low bytes, with alpha 255.
				currentWindow[managerLength] = unchecked((Int32)0xFF000000) + (b << 16) + (b << 8) + b;
				managerLength++;
				previousMessage = ReferenceCollection.CloneLine(previousMessage);
				colorSet--;
			}
			while (colorSet > 0);
		}
	}

	/// <summary>
	/// Samples packed at 1, 2 or 4 bits per component, most significant first, or one byte per
	/// sample for any other depth. The inherited CleanTeltanex uses each sample as an index into
	/// the four-byte entries of logToken.
	/// </summary>
	internal class ReferenceAttribute : ToolboxAttribute
	{
		private readonly Int32 currentWindow;
		private readonly Int32 managerLength;
		private readonly Int32 currentMessage;
		private readonly Int32 colorSet;

		internal ReferenceAttribute(MivaFen.Content.PdfVisualImage currentWindow, ReferenceCollection managerLength, XmlFileType currentMessage, Byte[] caption, Byte colorSet) : base(currentWindow, managerLength, currentMessage, caption, colorSet)
		{
			logLength = 1;
			this.colorSet = currentWindow.BitsPerComponent;
			this.managerLength = 8 / this.colorSet;
			// Mask and row stride per depth: 2 bits gives mask 3, four pixels per byte and stride
			// (width + 3) / 4.
			switch (this.colorSet)
			{
				case 1:
					this.currentWindow = 1;
					this.currentMessage = (lastSyncObject + 7) / 8;
					break;

				case 2:
					this.currentWindow = 3;
					this.currentMessage = (lastSyncObject + 3) / 4;
					break;

				case 4:
					this.currentWindow = 15;
					this.currentMessage = (lastSyncObject + 1) / 2;
					break;

				default:
					this.currentWindow = 255;
					this.currentMessage = lastSyncObject;
					break;
			}
		}

		/// <summary>
		/// Clamps both coordinates to the image and extracts one sample: at 4 bits, x = 5 lies in
		/// byte 2 with mod 1 and shift (2 - 1 - 1) * 4 = 0, the low nibble.
		/// </summary>
		internal override Int32 BatchBuildDockingPane(Int32 currentWindow, Int32 managerLength)
		{
			if (currentWindow < 0)
			{
				currentWindow = 0;
			}
			if (currentWindow >= lastSyncObject)
			{
				currentWindow = lastSyncObject - 1;
			}
			if (managerLength < 0)
			{
				managerLength = 0;
			}
			if (managerLength >= valuesCollection)
			{
				managerLength = valuesCollection - 1;
			}
			Int32 index = managerLength * currentMessage + currentWindow / this.managerLength;
			Int32 mod = currentWindow % this.managerLength;
			Int32 t = (this.managerLength - 1 - mod) * colorSet;
			return generatorMap[index] >> t & this.currentWindow;
		}

		/// <summary>
		/// Block copy using the same per-sample extraction as BatchBuildDockingPane, with x and y
		/// each clamped to the image edges.
		/// </summary>
		internal override void DisableMenu(Int32 currentWindow, Int32 managerLength, Int32 currentMessage, Int32 caption, Byte[] colorSet)
		{
			Int32 x, y;
			Int32 index, mod, t;
			for (Int32 destY = 0; destY < caption; destY++)
			{
				y = managerLength + destY;
				if (y < 0)
				{
					y = 0;
				}
				if (y >= valuesCollection)
				{
					y = valuesCollection - 1;
				}
				for (var destX = 0; destX < currentMessage; destX++)
				{
					x = currentWindow + destX;
					if (x < 0)
					{
						x = 0;
					}
					if (x >= lastSyncObject)
					{
						x = lastSyncObject - 1;
					}
					index = y * this.currentMessage + x / this.managerLength;
					mod = x % this.managerLength;
					t = (this.managerLength - 1 - mod) * this.colorSet;
					colorSet[destY * currentMessage + destX] = (byte)(generatorMap[index] >> t & this.currentWindow);
				}
			}
		}
	}

	/// <summary>
	/// Base for indexed sources: generatorMap holds the first strip's bytes, lastSyncObject and
	/// valuesCollection the width and height, and logToken four bytes per index. Here
	/// BatchBuildDockingPane always returns index 0 and DisableMenu does nothing;
	/// ReferenceAttribute and CommandInvoker override them.
	/// </summary>
	internal class ToolboxAttribute : CommandAttribute
	{
		protected Byte[] generatorMap;
		protected Int32 lastSyncObject;
		protected Int32 valuesCollection;
		protected Byte[] logToken;

		protected Int32 optionsAvailable = XmlFileType.currentWindow;

		internal ToolboxAttribute(MivaFen.Content.PdfVisualImage currentWindow, ReferenceCollection managerLength, XmlFileType currentMessage, Byte[] caption, Byte colorSet) : base(currentWindow, managerLength, currentMessage, colorSet)
		{
			logLength = 1;

			logToken = caption;
			lastSyncObject = currentWindow.Width;
			valuesCollection = currentWindow.Height;
			generatorMap = (currentWindow.ImageStream as Pdf.Core.PdfImageStream).Strips[0];
		}

		internal virtual Int32 BatchBuildDockingPane(Int32 currentWindow, Int32 managerLength)
		{
			return 0;
		}

		internal virtual void DisableMenu(Int32 currentWindow, Int32 managerLength, Int32 currentMessage, Int32 caption, Byte[] colorSet)
		{

		}

		/// <summary>
		/// Same kernel walk as in CommandInvoker, but each tap gets its index from the virtual
		/// BatchBuildDockingPane. The four bytes of that logToken entry are then accumulated
		/// separately, each with a 1 &lt;&lt; 13 rounding bias.
		/// </summary>
		internal override void CleanTeltanex(Int32[] currentWindow, Int32 managerLength, Int32 currentMessage, Int32 caption, Int32 colorSet)
		{
			previousMessage.ConnectStub(currentMessage + uriPosition, caption + previousFont, colorSet);
			Int32[] v = new Int32[4];
			Int32 b = 0;
			Int32 pixel;
			UInt32 s = generatorCount.HideDockingPane;
			Int32 s2 = (Int32)s * 256;
			Int32 diff = (Int32)s * keywords >> 1;
			Int32 sdiff = (Int32)s * idCollection >> 1;
			Int16[] table = generatorCount.SplitDomain;
			do
			{
				previousMessage.ReduceSymbol(ref currentMessage, ref caption);
				currentMessage = logMap - diff + currentMessage;
				caption = syncObjectAvailable - sdiff + caption;
				v[0] = v[1] = v[2] = v[3] = 1 << optionsAvailable - 1;
				Int32 iyf = caption >> 8;
				Int32 iyf2 = ((255 - (caption & 255)) * rootSyncObject) >> 8;
				Int32 div = 0;
				Int32 ixf = currentMessage >> 8;
				Int32 ixf2 = ((255 - (currentMessage & 255)) * versionCount) >> 8;
				Int32 ixf_ = ixf2;

				// Rows are counted from the bottom, hence valuesCollection - y - 1.
				b = BatchBuildDockingPane(ixf, valuesCollection - iyf - 1);
				Int32 xPosition = ixf;
				Int32 yPosition = iyf;

				for (; ; )
				{
					Int32 r = table[iyf2];
					ixf2 = ixf_;
					for (; ; )
					{
						Int32 vv = ((r * table[ixf2] + (1 << optionsAvailable - 1)) >> optionsAvailable);
						v[0] += logToken[b * 4] * vv;
						v[1] += logToken[b * 4 + 1] * vv;
						v[2] += logToken[b * 4 + 2] * vv;
						v[3] += logToken[b * 4 + 3] * vv;
						div += vv;
						ixf2 += versionCount;
						if (ixf2 >= s2)
						{
							break;
						}
						xPosition++;
						b = BatchBuildDockingPane(xPosition, valuesCollection - yPosition - 1);
					}
					iyf2 += rootSyncObject;
					if (iyf2 >= s2)
					{
						break;
					}
					xPosition = ixf;
					yPosition++;
					b = BatchBuildDockingPane(xPosition, valuesCollection - yPosition - 1);
				}
				v[0] /= div;
				v[1] /= div;
				v[2] /= div;
				v[3] /= div;
				if (v[0] < 0)
				{
					v[0] = 0;
				}
				if (v[1] < 0)
				{
					v[1] = 0;
				}
				if (v[2] < 0)
				{
					v[2] = 0;
				}
				if (v[3] < 0)
				{
					v[3] = 0;
				}
				if (v[3] > 255)
				{
					v[3] = 255;
				}
				// Alpha is clamped, then scaled by lockCollection with rounding: 200 with
				// lockCollection 255 gives (51000 + 255) >> 8 = 200.
				v[3] = (v[3] * lockCollection + 255) >> 8;
				if (v[0] > 255)
				{
					v[0] = 255;
				}
				if (v[1] > 255)
				{
					v[1] = 255;
				}
				if (v[2] > 255)
				{
					v[2] = 255;
				}

				// Entry byte 3 becomes bits 24 to 31, and bytes 0, 1 and 2 become bits 16, 8 and
				// 0.
				pixel = (v[3] << 24) + (v[0] << 16) + (v[1] << 8) + v[2];
				currentWindow[managerLength] = pixel;
				managerLength++;
				previousMessage = ReferenceCollection.CloneLine(previousMessage);
				colorSet--;
			}
			while (colorSet > 0);
		}
	}

	/// <summary>
	/// Source with four bytes per pixel, read straight from generatorMap, plus an optional
	/// MemoryStack whose output replaces the alpha of every pixel written.
	/// </summary>
	internal class TemplateSet : CommandAttribute
	{
		private MemoryStack timerAvailable;
		protected Byte[] generatorMap;
		protected Int32 lastSyncObject;
		protected Int32 valuesCollection;

		protected Int32 optionsAvailable = XmlFileType.currentWindow;

		internal TemplateSet(MivaFen.Content.PdfVisualImage currentWindow, ReferenceCollection managerLength, XmlFileType currentMessage, Byte caption, MemoryStack colorSet) : base(currentWindow, managerLength, currentMessage, caption)
		{
			logLength = 4;

			lastSyncObject = currentWindow.Width;
			valuesCollection = currentWindow.Height;
			timerAvailable = colorSet;
			generatorMap = (currentWindow.ImageStream as Pdf.Core.PdfImageStream).Strips[0];
		}

		internal override void CleanTeltanex(Int32[] currentWindow, Int32 managerLength, Int32 currentMessage, Int32 caption, Int32 colorSet)
		{
			previousMessage.ConnectStub(currentMessage + uriPosition, caption + previousFont, colorSet);
			Int32[] v = new Int32[4];
			Int32 b = 0;
			Int32 bBase = managerLength;
			Int32 pixel;
			UInt32 s = generatorCount.HideDockingPane;
			Int32 s2 = (Int32)s * 256;
			Int32 diff = (Int32)s * keywords >> 1;
			Int32 sdiff = (Int32)s * idCollection >> 1;
			Int16[] table = generatorCount.SplitDomain;
			// scale must be filled before the loop, because the loop overwrites currentMessage and
			// caption.
			Int32[] scale = new Int32[colorSet];
			if (timerAvailable != null)
			{
				timerAvailable.CleanTeltanex(scale, 0, currentMessage, caption, colorSet);
			}
			do
			{
				previousMessage.ReduceSymbol(ref currentMessage, ref caption);
				currentMessage = logMap - diff + currentMessage;
				caption = syncObjectAvailable - sdiff + caption;
				v[0] = v[1] = v[2] = v[3] = 1 << optionsAvailable - 1;
				Int32 iyf = caption >> 8;
				Int32 iyf2 = ((255 - (caption & 255)) * rootSyncObject) >> 8;
				Int32 div = 0;
				Int32 ixf = currentMessage >> 8;
				Int32 ixf2 = ((255 - (currentMessage & 255)) * versionCount) >> 8;
				Int32 ixf_ = ixf2;

				for (Int32 row = iyf; ;)
				{
					Int32 yPosition = row;
					if (yPosition < 0)
					{
						yPosition = 0;
					}
					else if (yPosition >= valuesCollection)
					{
						yPosition = valuesCollection - 1;
					}
					Int32 r = table[iyf2];
					ixf2 = ixf_;
					for (Int32 column = ixf; ;)
					{
						Int32 xPosition = column;
						if (xPosition < 0)
						{
							xPosition = 0;
						}
						else if (xPosition >= lastSyncObject)
						{
							xPosition = lastSyncObject - 1;
						}
						// Clamped coordinate to byte offset, with rows flipped: in a 10-by-5
						// image, x 2 and y 0 give ((5 - 0 - 1) * 10 + 2) * 4 = 168.
						b = ((valuesCollection - yPosition - 1) * lastSyncObject + xPosition) * logLength;
						Int32 vv = (((r * table[ixf2]) + (1 << optionsAvailable - 1)) >> optionsAvailable);
						v[0] += (generatorMap[b] * vv);
						v[1] += (generatorMap[b + 1] * vv);
						v[2] += (generatorMap[b + 2] * vv);
						v[3] += (generatorMap[b + 3] * vv);
						div += vv;
						ixf2 += versionCount;
						if (ixf2 >= s2)
						{
							break;
						}
						column++;
					}
					iyf2 += rootSyncObject;
					if (iyf2 >= s2)
					{
						break;
					}
					row++;
				}

				v[0] /= div;
				v[1] /= div;
				v[2] /= div;
				v[3] /= div;
				if (v[0] < 0)
				{
					v[0] = 0;
				}
				if (v[1] < 0)
				{
					v[1] = 0;
				}
				if (v[2] < 0)
				{
					v[2] = 0;
				}
				if (v[3] < 0)
				{
					v[3] = 0;
				}
				if (v[3] > 255)
				{
					v[3] = 255;
				}
				if (v[0] > 255)
				{
					v[0] = 255;
				}
				if (v[1] > 255)
				{
					v[1] = 255;
				}
				if (v[2] > 255)
				{
					v[2] = 255;
				}

				pixel = ((((v[3] * lockCollection + 255) >> 8) << 24) + (v[0] << 16) + (v[1] << 8) + v[2]);
				currentWindow[managerLength] = pixel;
				managerLength++;
				previousMessage = ReferenceCollection.CloneLine(previousMessage);
				colorSet--;
			}
			while (colorSet > 0);
			if (timerAvailable != null)
			{
				for (Int32 i = 0; i < scale.Length; i++)
				{
					// Keeps the three colour bytes and takes alpha from the low byte of the
					// matching scale entry times lockCollection: 128 with lockCollection 255 gives
					// (32640 + 255) >> 8 = 128.
					currentWindow[bBase + i] = (currentWindow[bBase + i] & 0xFFFFFF) + ((scale[i] & 0xff) * lockCollection + 255 >> 8 << 24);
				}
			}
		}
	}
}
