/*
 * Provides integer and fixed-point helpers for turning vector paths into points and image data
 * into 32-bit ARGB pixel rows. DiskToken steps an integer from one value to another in a fixed
 * number of increments using an error accumulator. PluginLayout packs a kind and modifier bits
 * into one int flags value. BitmapDesigner walks a linked list of path commands, flattens curve
 * segments through DriveSet and stores the resulting points with those flags. LineScope and
 * ToolboxDesigner fill pixel rows by stepping a source position through reasonPosition and
 * ProjectSettings.UnregisterToolbar, while BuilderContext computes 8.8 fixed-point sampling
 * scales; the remaining classes hold plain data.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace SeldaZo
{
	/// <summary>
	/// Integer stepper that splits a span into count steps, each advancing by quotient or
	/// quotient+1, with remainder and error spreading the extra units evenly over the steps.
	/// </summary>
	class DiskToken
	{
		int divisor;
		int quotient;
		int remainder;
		int error;
		int value;

		internal DiskToken()
		{

		}

		/// <summary>
		/// After the adjustment, remainder lies in 1..count and error is shifted down by count, so
		/// a step carries one extra unit exactly when the accumulated remainders cross zero.
		/// Example 0 to 10 with count 4: quotient 2, remainder 2, error -2, and the steps yield 2,
		/// 5, 7, 10.
		/// </summary>
		internal DiskToken(int start, int end, int count)
		{
			this.divisor = count > 0 ? count : 1;
			this.quotient = (end - start) / this.divisor;
			this.remainder = (end - start) % this.divisor;
			this.error = this.remainder;
			this.value = start;

			// An exact division or a negative span (C# % keeps the dividend's sign) is moved into
			// the positive range by borrowing one from quotient. Example span -10 with count 4:
			// quotient -2 and remainder -2 become -3 and 2, yielding -3, -5, -8, -10.
			if (this.error <= 0)
			{
				this.error += count;
				this.remainder += count;
				--this.quotient;
			}

			this.error -= count;
		}

		/// <summary>
		/// Same split of total into count parts, but value starts at 0 and error is not shifted by
		/// count, so it starts at remainder instead of remainder - count.
		/// </summary>
		internal DiskToken(int total, int count)
		{
			this.divisor = count > 0 ? count : 1;
			this.quotient = total / this.divisor;
			this.remainder = total % this.divisor;
			this.error = this.remainder;
			this.value = 0;

			if (this.error <= 0)
			{
				this.error += count;
				this.remainder += count;
				--this.quotient;
			}
		}

		internal int DeleteClient
		{
			get { return this.quotient; }
		}

		internal int SortOutline
		{
			get { return this.remainder; }
		}

		internal int PrintDevice
		{
			get { return this.error; }
		}

		internal int UnregisterToolbar
		{
			get { return this.value; }
		}

		/// <summary>
		/// One forward step: adds quotient, plus one more when the accumulated error turns
		/// positive, then pulls error back by divisor. Mutates the given instance and returns it.
		/// </summary>
		public static DiskToken UncheckDeployment(DiskToken token)
		{
			token.error += token.remainder;
			token.value += token.quotient;

			if (token.error > 0)
			{
				token.error -= token.divisor;
				++token.value;
			}

			return token;
		}

		/// <summary>
		/// Reverses UncheckDeployment: error at or below remainder - divisor shows the last forward
		/// step carried, so that carry is undone before subtracting remainder and quotient.
		/// </summary>
		public static DiskToken PublishFunction(DiskToken token)
		{
			if (token.error <= token.remainder - token.divisor)
			{
				token.error += token.divisor;
				--token.value;
			}

			token.error -= token.remainder;
			token.value -= token.quotient;

			return token;
		}

		/// <summary>
		/// Moves the accumulator by one whole divisor without touching value, which shifts when the
		/// next carry happens.
		/// </summary>
		internal void DetachVector()
		{
			this.error -= this.divisor;
		}

		internal void DisableAddin()
		{
			this.error += this.divisor;
		}
	}

	/// <summary>
	/// Every test first clears bit 128 (colorCollection), so that bit never changes a result. The
	/// low four bits hold a kind from 0 to 4, or 15, while bits 16 and 32 (together 48) and bit 64
	/// are separate modifiers.
	/// </summary>
	class PluginLayout
	{
		internal const int messageInitialized = 0;
		internal const int userDataCache = 1;
		internal const int currentData = 2;
		internal const int timerEnabled = 3;
		internal const int captionDisposed = 4;

		internal const int outputToken = 15;
		internal const int filterDisposed = 15;

		internal const int nodeToken = 0;

		internal const int valuesInitialized = 16;
		internal const int valuesMap = 32;
		internal const int previousNode = 64;
		internal const int colorCollection = 128;

		internal const int syncObjectLength = 240;

		public PluginLayout() { }

		/// <summary>
		/// True for low values 1 to 14 only; any of bits 16, 32 or 64 pushes the value to 15 or
		/// above, so 1|128 passes while 79 and 1|16 fail.
		/// </summary>
		internal static bool FormatDialog(int flags)
		{
			flags &= ~colorCollection;
			return flags >= userDataCache && flags < filterDisposed;
		}

		internal static bool DetachProcess(int flags)
		{
			flags &= ~colorCollection;
			return flags >= currentData && flags < 15;
		}

		internal static bool FindPlugin(int flags)
		{
			flags &= ~colorCollection;
			return flags == messageInitialized;
		}

		internal static bool ExitDrive(int flags)
		{
			flags &= ~colorCollection;
			return flags == userDataCache;
		}

		internal static bool ProcessForm(int flags)
		{
			flags &= ~colorCollection;
			return flags == currentData;
		}

		internal static bool ShowBitmap(int flags)
		{
			flags &= ~colorCollection;
			return flags == timerEnabled || flags == captionDisposed;
		}

		internal static bool AddIcon(int flags)
		{
			flags &= ~colorCollection;
			return flags == timerEnabled;
		}

		internal static bool SearchRegistry(int flags)
		{
			flags &= ~colorCollection;
			return flags == captionDisposed;
		}

		/// <summary>
		/// True when all four low bits are set, whatever the higher bits are; 15 and 79 both pass.
		/// </summary>
		internal static bool SaveRegistry(int flags)
		{
			flags &= ~colorCollection;
			return (flags & outputToken) == outputToken;
		}

		/// <summary>
		/// Ignoring bits 16 and 32, requires exactly bit 64 plus low value 15; 79 and 79|16 pass,
		/// 15 alone fails.
		/// </summary>
		internal static bool ExtractCondition(int flags)
		{
			flags &= ~colorCollection;
			return (flags & ~48) == 79;
		}

		internal static bool JoinDevice(int flags)
		{
			flags &= ~colorCollection;
			// Flags are already masked here; true for 0, for 1, or for any value whose low four
			// bits are all set.
			return FindPlugin(flags) || ExitDrive(flags) || SaveRegistry(flags);
		}

		internal static bool PublishCommand(int flags)
		{
			flags &= ~colorCollection;
			return (flags & valuesMap) != 0;
		}

		internal static bool CloseBitmap(int flags)
		{
			flags &= ~colorCollection;
			return (flags & valuesInitialized) != 0;
		}

		internal static bool SplitCondition(int flags)
		{
			flags &= ~colorCollection;
			return (flags & 48) != 0;
		}

		internal static bool ResolveLine(int flags)
		{
			flags &= ~colorCollection;
			return (flags & previousNode) != 0;
		}

		internal static int ExitDomain(int flags)
		{
			flags &= ~colorCollection;
			return flags & previousNode;
		}

		/// <summary>
		/// Drops bits 16 and 32, keeping the kind and bit 64.
		/// </summary>
		internal static int PrintToolbar(int flags)
		{
			flags &= ~colorCollection;
			return flags & ~48;
		}

		internal static int TestDirectory(int flags)
		{
			flags &= ~colorCollection;
			return flags & 48;
		}

		/// <summary>
		/// Replaces bits 16 and 32 with extra, which is ORed in unmasked; PublishForm(15|16, 32)
		/// gives 47.
		/// </summary>
		internal static int PublishForm(int flags, int extra)
		{
			flags &= ~colorCollection;
			return PrintToolbar(flags) | extra;
		}
	}

	/// <summary>
	/// Collects points in valuesInitialized, each carrying coordinates and flags built by
	/// pointFactory. readIndex is a forward cursor for DetachVector; PublishFunction repositions it
	/// and FindPlugin does not reset it.
	/// </summary>
	class BitmapDesigner : AspectHelper
	{
		ActivatorTable pointFactory;
		double tolerance;

		internal List<TreeNodeConverter> valuesInitialized;
		int readIndex;

		internal BitmapDesigner(double tolerance, ActivatorTable pointFactory)
		{
			this.valuesInitialized = new List<TreeNodeConverter>();

			this.tolerance = tolerance;
			this.pointFactory = pointFactory;
		}

		/// <summary>
		/// x comes from userDataCache, y from currentData, and the returned flags from
		/// messageInitialized of the stored entry.
		/// </summary>
		int PointAt(int index, ref double x, ref double y)
		{
			x = this.valuesInitialized[index].userDataCache;
			y = this.valuesInitialized[index].currentData;

			return this.valuesInitialized[index].messageInitialized;
		}

		int FlagsAt(int index)
		{
			return this.valuesInitialized[index].messageInitialized;
		}

		int CloseFlagAt(int index)
		{
			return this.valuesInitialized[index].messageInitialized & PluginLayout.colorCollection;
		}

		internal void FindPlugin(double tolerance)
		{
			this.valuesInitialized.Clear();
			this.tolerance = tolerance;
		}

		/// <summary>
		/// Returns 0 once the cursor passes the end; 0 is the value PluginLayout.FindPlugin
		/// detects, the same end test AddFlattened applies to DriveSet output.
		/// </summary>
		internal override int DetachVector(ref double x, ref double y)
		{
			if (this.readIndex >= this.valuesInitialized.Count)
				return 0;
			return PointAt(this.readIndex++, ref x, ref y);
		}

		/// <summary>
		/// Second-to-last point, or 0 with x and y left untouched when fewer than two points exist.
		/// </summary>
		internal int ExitDrive(ref double x, ref double y)
		{
			if (this.valuesInitialized.Count > 1)
				return PointAt(this.valuesInitialized.Count - 2, ref x, ref y);
			return 0;
		}

		internal int ProcessForm(ref double x, ref double y)
		{
			if (this.valuesInitialized.Count > 0)
				return PointAt(this.valuesInitialized.Count - 1, ref x, ref y);
			return 0;
		}

		internal void ShowBitmap(double x, double y, int flags)
		{
			this.valuesInitialized.Add(this.pointFactory.RebuildOptions(x, y, flags));
		}

		internal void AddIcon(double x, double y)
		{
			ShowBitmap(x, y, 1);
		}

		internal void SearchRegistry(double x, double y)
		{
			ShowBitmap(x, y, 2);
		}

		internal override void PublishFunction(int index)
		{
			this.readIndex = index;
		}

		/// <summary>
		/// Calls curve.UnregisterToolbar before reading, then pulls points until one has kind 0.
		/// With joinStart set and points already stored, a kind-1 point is stored as kind 2, so it
		/// continues the run already in the list; the curve's own flags are ORed onto every stored
		/// point.
		/// </summary>
		void AddFlattened(DriveSet curve, int level = 0, bool joinStart = true)
		{
			double X = 0;
			double Y = 0;

			int i;
			int flags = 0;

			curve.UnregisterToolbar();

			while (!PluginLayout.FindPlugin(i = curve.PublishFunction(ref X, ref Y, ref flags)))
			{
				if (PluginLayout.ExitDrive(i) && joinStart)
				{
					if (this.valuesInitialized.Count > 0)
						i = PluginLayout.currentData | flags;
				}

				ShowBitmap(X, Y, i | flags);
			}
		}

		/// <summary>
		/// Appends the marker 79 at (0,0) only when the last point has a kind from 1 to 14. Because
		/// 79 fails that test, a second close in a row or a close on an empty list adds nothing.
		/// </summary>
		internal void ExtractCondition()
		{
			if (this.valuesInitialized.Count > 0)
			{
				if (PluginLayout.FormatDialog(FlagsAt(this.valuesInitialized.Count - 1)))
					ShowBitmap(0, 0, 79);
			}
		}

		/// <summary>
		/// Follows the item chain, maps points through matrix, and keeps the current point in X, Y
		/// in transformed form. Commands 1 and 2 add single points of kinds 1 and 2, commands 3 to
		/// 5 flatten a DriveSet built from the current point and three more, 6 closes, and any
		/// other command is skipped. X, Y start at 0, so a curve before any command 1 or 2 starts
		/// at (0,0).
		/// </summary>
		internal void JoinDevice(GraphicPathItem item, PdfMatrix matrix, bool close, ComponentLoader loader)
		{
			double X = 0, Y = 0;

			while (item != null)
			{
				double X1, Y1;
				double X2, Y2;
				double X3, Y3;

				switch (item.ItemCommand)
				{
					case 1:
						X = item.Points[0];
						Y = item.Points[1];
						matrix.TransformPoint(ref X, ref Y);

						AddIcon(X, Y);
						break;

					case 2:
						X = item.Points[0];
						Y = item.Points[1];
						matrix.TransformPoint(ref X, ref Y);

						SearchRegistry(X, Y);
						break;

					case 3:
						X1 = item.Points[0];
						Y1 = item.Points[1];
						X2 = item.Points[2];
						Y2 = item.Points[3];
						X3 = item.Points[4];
						Y3 = item.Points[5];

						matrix.TransformPoint(ref X1, ref Y1);
						matrix.TransformPoint(ref X2, ref Y2);
						matrix.TransformPoint(ref X3, ref Y3);

						DriveSet ptg0 = new DriveSet(X, Y,
							X1, Y1, X2, Y2, X3, Y3,
							this.tolerance, loader);

						AddFlattened(ptg0, 0, true);

						X = X3;
						Y = Y3;

						break;

					case 4:
						X2 = item.Points[0];
						Y2 = item.Points[1];
						X3 = item.Points[2];
						Y3 = item.Points[3];

						matrix.TransformPoint(ref X2, ref Y2);
						matrix.TransformPoint(ref X3, ref Y3);

						// Only two points are given; the current point doubles as the first
						// control point.
						DriveSet ptg1 = new DriveSet(X, Y,
							X, Y, // Control
							X2, Y2,
							X3, Y3,
							this.tolerance, loader);

						AddFlattened(ptg1, 0, true);

						X = X3;
						Y = Y3;
						break;

					case 5:
						X1 = item.Points[0];
						Y1 = item.Points[1];
						X3 = item.Points[2];
						Y3 = item.Points[3];

						matrix.TransformPoint(ref X1, ref Y1);
						matrix.TransformPoint(ref X3, ref Y3);

						// The end point doubles as the second control point.
						DriveSet ptg2 = new DriveSet(X, Y,
							X1, Y1, // Control
							X3, Y3,
							X3, Y3,
							this.tolerance, loader);

						AddFlattened(ptg2, 0, true);

						// The segment's end becomes the current point that the next curve starts
						// from.
						X = X3;
						Y = Y3;

						break;

					case 6:
						ExtractCondition();
						break;

				}

				item = item.Next;
			}
			// Because ExtractCondition checks the last kind, a chain already ending in command 6
			// is not closed twice.
			if (close)
				ExtractCondition();
		}

		/// <summary>
		/// Same walk as JoinDevice with coordinates used as given, without a matrix; a change to
		/// one switch usually needs the same change in the other.
		/// </summary>
		internal void PublishCommand(GraphicPathItem item, bool close, ComponentLoader loader)
		{
			double X = 0, Y = 0;

			while (item != null)
			{
				double X1, Y1;
				double X2, Y2;
				double X3, Y3;

				switch (item.ItemCommand)
				{
					case 1:
						X = item.Points[0];
						Y = item.Points[1];

						AddIcon(X, Y);
						break;

					case 2:
						X = item.Points[0];
						Y = item.Points[1];

						SearchRegistry(X, Y);
						break;

					case 3:

						X1 = item.Points[0];
						Y1 = item.Points[1];
						X2 = item.Points[2];
						Y2 = item.Points[3];
						X3 = item.Points[4];
						Y3 = item.Points[5];

						DriveSet ptg0 = new DriveSet(X, Y,
							X1, Y1, X2, Y2, X3, Y3,
							this.tolerance, loader);

						AddFlattened(ptg0, 0, true);

						X = X3;
						Y = Y3;

						break;

					case 4:
						X2 = item.Points[0];
						Y2 = item.Points[1];
						X3 = item.Points[2];
						Y3 = item.Points[3];

						DriveSet ptg1 = new DriveSet(X, Y,
							X, Y, // Control
							X2, Y2,
							X3, Y3,
							this.tolerance, loader);

						AddFlattened(ptg1, 0, true);

						X = X3;
						Y = Y3;
						break;

					case 5:
						X1 = item.Points[0];
						Y1 = item.Points[1];
						X3 = item.Points[2];
						Y3 = item.Points[3];

						DriveSet ptg2 = new DriveSet(X, Y,
							X1, Y1, // Control
							X3, Y3,
							X3, Y3,
							this.tolerance, loader);

						AddFlattened(ptg2, 0, true);

						X = X3;
						Y = Y3;

						break;

					case 6:
						ExtractCondition();
						break;

				}

				item = item.Next;
			}

			if (close)
				ExtractCondition();
		}
	}

	/// <summary>
	/// Reads a 1-bit-per-pixel bitmap from userDataCache, rows of stride bytes with the leftmost
	/// pixel in each byte's top bit; currentData acts as width and timerEnabled as height.
	/// sampleBuffer receives the block read for each output pixel, so nCols * nRows must fit its
	/// 65536 bytes.
	/// </summary>
	class LineScope : DomainContext
	{
		int bitMask;
		int pixelsPerByte;
		int stride;
		byte[] sampleBuffer;

		internal LineScope(
			PdfVisualImage image,
			ProjectSettings settings,
			VectorCollection vectors,
			byte[] buffer, byte grayValue)
			: base(image, settings, vectors, buffer, grayValue)
		{
			this.lockInstance = 1;
			this.pixelsPerByte = 8;
			this.bitMask = 1;
			// Rounds the row up to whole bytes: width 10 gives stride 2.
			this.stride = (this.currentData + 7) / 8;
			this.sampleBuffer = new byte[65536];
		}

		internal override int PublishForm(int x, int y)
		{
			return 0;
		}

		/// <summary>
		/// Fills buffer with w*h values of 0 or 1. Rows outside the bitmap repeat the nearest edge
		/// row, columns left of 0 repeat the row's first pixel, and columns past the width repeat
		/// the last value read.
		/// </summary>
		internal override void DeployDirectory(int x, int y, int w, int h, byte[] buffer)
		{
			int xx, yy;

			int byteOffs, posOffs;
			int xBits;

			byte mem = 0;

			for (int cy = 0; cy < h; cy++)
			{
				yy = y + cy;

				if (yy < 0)
					yy = 0;
				else if (yy >= this.timerEnabled)
					yy = this.timerEnabled - 1;

				int rowPos = yy * this.stride;

				int cx = 0;
				xx = x + cx;

				if (xx < 0)
				{
					xx = 0;
					byteOffs = rowPos;

					xBits = 7;
					// Shifting by 7 leaves only pixel 0, already 0 or 1, so no mask is applied.
					mem = (byte)(this.userDataCache[byteOffs] >> xBits);

					buffer[cy * w + cx] = mem;
					cx++;

					for (; x + cx < 0; cx++)
						buffer[cy * w + cx] = mem;
				}

				// Stops reading at the bitmap's width: x=6, w=8, width 10 gives 4, so columns 4 to
				// 7 repeat pixel 9.
				int END_ = Math.Min(w, this.currentData - x);

				while (cx < END_)
				{
					xx = x + cx;

					// Example xx=9: byte 1 of the row, posOffs 1, xBits 6.
					byteOffs = yy * this.stride + xx / this.pixelsPerByte;
					posOffs = xx % this.pixelsPerByte;

					xBits = 7 - posOffs;
					mem = (byte)((this.userDataCache[byteOffs] >> xBits) & this.bitMask);

					buffer[cy * w + cx] = mem;

					cx++;
				}

				for (; cx < w; cx++)
					buffer[cy * w + cx] = mem;
			}
		}

		/// <summary>
		/// For each output pixel, takes a source position from reasonPosition, averages the 1-bit
		/// samples under a window of tab weights spanning count source units, and writes an opaque
		/// gray pixel. The do-while writes at least one pixel even when blocksize is 0 or less.
		/// </summary>
		internal override void TestDirectory(int[] buffer, int index, int x, int y, int blocksize)
		{
			this.reasonPosition.SortOutline(x + this.pathPosition, y + this.nextNode, blocksize);

			int val = 0;
			int sample = 0;
			uint count = this.previousNode.PublishFunction;

			// limit is count in 8.8 fixed point; xShift and yShift are half of count times the
			// scale factor, subtracted below to centre the window on the position.
			int limit = (int)count << 8;
			int xShift = ((int)count * this.colorCollection) >> 1;
			int yShift = ((int)count * this.syncObjectLength) >> 1;

			short[] tab = this.previousNode.DetachVector;

			do
			{
				this.reasonPosition.UncheckDeployment(ref x, ref y);

				x += this.childFont - xShift;
				y += this.propStoreDisposed - yShift;
				val = 8192;

				int Yint = y >> 8;
				// Ypos is the tab index of the first row: the distance to the next whole source
				// row scaled by idEnabled; each row adds idEnabled until it reaches limit.
				int Ypos = (255 - (y & 255)) * this.idEnabled >> 8;
				int weightSum = 0;

				int Xint = x >> 8;
				int Xpos = (255 - (x & 255)) * this.idCollection >> 8;
				int startXpos = Xpos;

				// Ceiling division: limit 512, idCollection 256 and Xpos 128 give nCols 2,
				// matching the inner loop, which visits Xpos 128 and 384 and stops at 640.
				int nCols = (limit - Xpos + this.idCollection - 1) / this.idCollection;
				int nRows = (limit - Ypos + this.idEnabled - 1) / this.idEnabled;

				// Row index is counted from the bitmap's other edge, so the requested block starts
				// timerEnabled - Yint - nRows.
				this.DeployDirectory(Xint, this.timerEnabled - Yint - nRows, nCols, nRows, this.sampleBuffer);

				int row = 0;

				for (; ; )
				{
					int gY = tab[Ypos];
					Xpos = startXpos;

					int col = 0;
					for (; ; )
					{
						sample = 255 * this.sampleBuffer[row * nCols + col];

						// The weight is the product of row and column tab entries, rounded and
						// shifted down by captionDisposed; val starts at 8192 as a bias before
						// division by weightSum.
						int weight = (gY * tab[Xpos] + 8192) >> this.captionDisposed;
						val += sample * weight;
						weightSum += weight;

						Xpos += this.idCollection;

						if (Xpos >= limit)
							break;

						col++;
					}

					Ypos += this.idEnabled;
					if (Ypos >= limit)
						break;

					row++;
				}
				val /= weightSum;

				if (val < 0)
					val = 0;
				else if (val > 255)
					val = 255;

				// ~0x00ffffff is 0xFF000000, so alpha is 255 and val fills red, green and blue.
				buffer[index] = ~0x00ffffff + (val << 16) + (val << 8) + val;
				index++;

				// Next
				this.reasonPosition = ProjectSettings.UnregisterToolbar(this.reasonPosition);
				blocksize--;
			}
			while (blocksize > 0);
		}
	}

	/// <summary>
	/// Holds the filter vectors and per-axis sampling steps in 8.8 fixed point; the constructor
	/// sets MaxPixels to 200 and xScale and yScale to 1.
	/// </summary>
	class BuilderContext : ActivityEditor
	{

		protected VectorCollection previousNode;

		protected int colorCollection;
		protected int syncObjectLength;

		protected int idCollection;
		protected int idEnabled;
		double MaxPixels;
		double xScale, yScale;

		internal BuilderContext(PdfVisualImage image, ProjectSettings settings,
			VectorCollection vectors, byte grayValue)
			: base(image, settings, grayValue)
		{
			this.lockInstance = 1;

			this.xScale = this.yScale = 1;
			this.MaxPixels = 200;

			this.previousNode = vectors;
		}

		internal override void CloneImage()
		{
			double X = this.reasonPosition.DeleteClient.XScale;
			double Y = this.reasonPosition.DeleteClient.YScale;

			if (X * Y > this.MaxPixels)
			{
				X = X * this.MaxPixels / (X * Y);
				Y = Y * this.MaxPixels / (X * Y);
			}
			// Scale should be at least 1
			if (X < 1)
				X = 1;
			if (Y < 1)
				Y = 1;

			// Each axis is clamped to 1..MaxPixels before xScale and yScale apply; the second
			// clamp keeps scales of at least 1 if those factors are below 1.
			if (X > this.MaxPixels)
				X = this.MaxPixels;
			if (Y > this.MaxPixels)
				Y = this.MaxPixels;

			X *= this.xScale;
			Y *= this.yScale;

			// Scale should be at least 1
			if (X < 1)
				X = 1;
			if (Y < 1)
				Y = 1;

			// Scale 2 gives colorCollection 512 and idCollection 128; the idCollection and
			// idEnabled values are the reciprocal steps.
			this.colorCollection = (int)(X * 256 + 0.5);
			this.idCollection = (int)(1 / X * 256 + 0.5);

			this.syncObjectLength = (int)(Y * 256 + 0.5);
			this.idEnabled = (int)(1 / Y * 256 + 0.5);
		}
	}

	/// <summary>
	/// Bilinear sampling of a 4-byte-per-pixel image (lockInstance 4) from the first strip, with
	/// rows stored bottom-up; an optional mask replaces the alpha of each result.
	/// </summary>
	class ToolboxDesigner : ActivityEditor
	{
		ActivityEditor mask;

		internal ToolboxDesigner(PdfVisualImage im, ProjectSettings vc, byte grayVal,
			ActivityEditor mask)
			: base(im, vc, grayVal)
		{
			this.lockInstance = 4;
			this.mask = mask;
		}

		internal override void TestDirectory(int[] buffer, int capacity, int width, int height, int blocksize)
		{
			this.reasonPosition.SortOutline(width + this.pathPosition, height + this.nextNode, blocksize);

			// The mask line is rendered first at the same positions and length, so mask value i
			// pairs with output pixel i.
			int[] TMaskLine = new int[blocksize];

			if (this.mask != null)
				this.mask.TestDirectory(TMaskLine, 0, width, height, blocksize);

			byte[] imageData = (this.addressCount.ImageStream as PdfImageStream).Strips[0];
			int imageW = this.addressCount.Width;
			int imageH = this.addressCount.Height;

			int[] rgba = new int[4];

			int ii;
			int initiIndex = capacity;

			do
			{
				int X = 0;
				int Y = 0;

				this.reasonPosition.UncheckDeployment(ref X, ref Y);

				X -= this.childFont;
				Y -= this.propStoreDisposed;

				int Xint = X >> 8;
				int Yint = Y >> 8;

				// 0x8000 is half of the 1 << 16 divisor applied by >> 16, so the final shift
				// rounds to nearest.
				rgba[0] = rgba[1] = rgba[2] = rgba[3] = 0x8000;

				// X and Y keep only their 0 to 255 fraction, used as the bilinear weights.
				X &= 255;
				Y &= 255;

				int xx = Xint;
				if (xx < 0)
				{
					xx = 0;
				}
				if (xx >= imageW)
				{
					xx = imageW - 1;
				}
				int yy = Yint;
				if (yy < 0)
				{
					yy = 0;
				}
				if (yy >= imageH)
				{
					yy = imageH - 1;
				}

				// Height - yy - 1 flips the row, since the image data is stored from the bottom
				// row up.
				ii = ((this.addressCount.Height - yy - 1) * imageW + xx) * this.lockInstance;

				int mult = (this.addressHeader - X) * (this.addressHeader - Y);

				// Byte 3 is alpha; a fully transparent texel adds white to red, green and blue and
				// nothing to alpha.
				if (imageData[ii + 3] == 0)
				{
					rgba[0] += mult * 255;
					rgba[1] += mult * 255;
					rgba[2] += mult * 255;
				}
				else
				{
					rgba[0] += mult * imageData[ii++];
					rgba[1] += mult * imageData[ii++];
					rgba[2] += mult * imageData[ii++];
					rgba[3] += mult * imageData[ii];
				}

				xx = Xint + 1;
				if (xx < 0)
				{
					xx = 0;
				}
				if (xx >= imageW)
				{
					xx = imageW - 1;
				}
				ii = ((this.addressCount.Height - yy - 1) * imageW + xx) * this.lockInstance;

				mult = X * (this.addressHeader - Y);

				if (imageData[ii + 3] == 0)
				{
					rgba[0] += mult * 255;
					rgba[1] += mult * 255;
					rgba[2] += mult * 255;
				}
				else
				{
					rgba[0] += mult * imageData[ii++];
					rgba[1] += mult * imageData[ii++];
					rgba[2] += mult * imageData[ii++];
					rgba[3] += mult * imageData[ii];
				}


				xx = Xint;
				if (xx < 0)
				{
					xx = 0;
				}
				if (xx >= imageW)
				{
					xx = imageW - 1;
				}
				yy = Yint + 1;
				if (yy < 0)
				{
					yy = 0;
				}
				if (yy >= imageH)
				{
					yy = imageH - 1;
				}
				if (yy >= imageH)
				{
					yy = imageH - 1;
				}
				ii = ((this.addressCount.Height - yy - 1) * imageW + xx) * this.lockInstance;

				mult = (this.addressHeader - X) * Y;

				if (imageData[ii + 3] == 0)
				{
					rgba[0] += mult * 255;
					rgba[1] += mult * 255;
					rgba[2] += mult * 255;
				}
				else
				{
					rgba[0] += mult * imageData[ii++];
					rgba[1] += mult * imageData[ii++];
					rgba[2] += mult * imageData[ii++];
					rgba[3] += mult * imageData[ii];
				}

				xx = Xint + 1;
				if (xx < 0)
				{
					xx = 0;
				}
				if (xx >= imageW)
				{
					xx = imageW - 1;
				}
				ii = ((this.addressCount.Height - yy - 1) * imageW + xx) * this.lockInstance;

				mult = X * Y;

				if (imageData[ii + 3] == 0)
				{
					rgba[0] += mult * 255;
					rgba[1] += mult * 255;
					rgba[2] += mult * 255;
				}
				else
				{
					rgba[0] += mult * imageData[ii++];
					rgba[1] += mult * imageData[ii++];
					rgba[2] += mult * imageData[ii++];
					rgba[3] += mult * imageData[ii];
				}

				// Channel 0 lands in bits 16 to 23, channel 1 in 8 to 15, channel 2 in 0 to 7;
				// alpha is scaled by rootLog / 255.
				buffer[capacity] =
					((rgba[3] >> 16) * this.rootLog / 255) << 24 |
					(rgba[0] >> 16) << 16 | (rgba[1] >> 16) << 8 | (rgba[2] >> 16);

				capacity++;

				// Next
				this.reasonPosition = ProjectSettings.UnregisterToolbar(this.reasonPosition);

				blocksize--;
			}
			while (blocksize > 0);

			if (this.mask != null)
			{
				for (int i = 0; i < TMaskLine.Length; i++)
				{
					// Alpha becomes the mask's low byte scaled by rootLog: mask 255 and rootLog
					// 255 give (65025 + 255) >> 8 = 255.
					buffer[initiIndex + i] = (buffer[initiIndex + i] & 0x00ffffff) + ((((TMaskLine[i] & 255) * this.rootLog + 255) >> 8) << 24);
				}
			}

		}
	}

	class ClientStack
	{
		internal uint messageInitialized;
		internal ushort[] userDataCache;
		internal ushort[] currentData;
		internal uint timerEnabled;

		public ClientStack() { }

		/// <summary>
		/// Returns currentData[index] when index is at most timerEnabled, otherwise 0.
		/// </summary>
		internal ushort CheckTeltanex(ushort index)
		{
			ushort result = 0;
			if (index <= this.timerEnabled)
				result = this.currentData[index];
			return result;
		}
	}

	class LineEventArgs
	{
		internal double[] messageInitialized;
		internal double[] userDataCache;
		internal double[] currentData;
		internal double[] timerEnabled;
		internal double captionDisposed;
		internal int outputToken;
		internal int filterDisposed;
		internal int nodeToken;
		internal int valuesInitialized;
		internal double[] valuesMap;
		internal double[] previousNode;
		internal double colorCollection;
		internal double syncObjectLength;
		internal int idCollection;
		internal int idEnabled;
		internal double uriCache;
		internal int nameMap;
		internal uint category;
		internal int messageLength;
		internal int addressHeader;

		internal LineEventArgs() { }
	}

	class ProcessSerializer
	{
		CommandTree fo_BMapHandler;
		bool fo_IsHitDev;

		bool fo_IsCanceled;

		bool fo_IsMonochrome;

		double[] fo_Points;
		bool fo_ClippedCommand;
		MivaFen.Rendering.Core.BoundingBox[] fo_CipBBox;

		int[] fo_readPageMask;

		public ProcessSerializer() { }

		internal CommandTree UnregisterToolbar
		{
			get { return this.fo_BMapHandler; }
			set { this.fo_BMapHandler = value; }
		}

		internal bool UncheckDeployment
		{
			get { return this.fo_IsHitDev; }
			set { this.fo_IsHitDev = value; }
		}

		internal bool PublishFunction
		{
			get { return this.fo_IsCanceled; }
			set { this.fo_IsCanceled = value; }
		}

		internal bool DetachVector
		{
			get { return this.fo_IsMonochrome; }
			set { this.fo_IsMonochrome = value; }
		}

		internal double[] DisableAddin
		{
			get { return fo_Points; }
			set { fo_Points = value; }
		}

		internal bool FormatDialog
		{
			get { return this.fo_ClippedCommand; }
			set { this.fo_ClippedCommand = value; }
		}

		internal MivaFen.Rendering.Core.BoundingBox[] DetachProcess
		{
			get { return this.fo_CipBBox; }
			set { this.fo_CipBBox = value; }
		}

		internal int[] FindPlugin
		{
			get { return this.fo_readPageMask; }
			set { this.fo_readPageMask = value; }
		}

		/// <summary>
		/// Returns a transformed copy of the stored points, leaving DisableAddin unchanged; the
		/// result depends on neither index nor the points argument.
		/// </summary>
		internal double[] ExitDrive(int index, PdfMatrix matrix, double[] points)
		{
			points = (double[])fo_Points.Clone();
			matrix.TransformPoints(points);
			return points;
		}

		/// <summary>
		/// Builds the CommandTree through ClearBuilder; any exception is swallowed, leaving
		/// UnregisterToolbar null, and the handler is still returned with FormatDialog set to
		/// clipped.
		/// </summary>
		internal static ProcessSerializer ProcessForm(
			System.IO.Stream stream, string firstValue, string secondValue, int mode, bool clipped,
			bool firstOption, bool secondOption
			)
		{
			ProcessSerializer handler = new ProcessSerializer();

			try
			{
				handler.UnregisterToolbar = CommandTree.ClearBuilder(stream,
					firstValue, secondValue, mode,
					firstOption, secondOption);
			}
			catch
			{
			}

			handler.FormatDialog = clipped;

			return handler;
		}
	}
}
