/*
 * Renders a 1-bit-per-pixel image down to opaque grey pixels by weighted area sampling.
 * QuoteOptions walks the output positions, turns each into an 8.8 fixed-point source position, has
 * OpenFunction copy the covered source block into the fontEnabled scratch buffer as one byte per
 * sample, then weights that block with a lookup table. ChangeIcon always returns 0, so
 * single-sample reads give nothing here.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
	internal class StubDesigner : ToolbarEditor
	{
		private readonly int outputCache;

		private readonly int windowAvailable;

		private readonly int firstManager;

		private readonly byte[] fontEnabled;

		/// <summary>
		/// constructor
		/// </summary>
		internal StubDesigner(PdfVisualImage rootUserData, NodeManager nodeCount, FormLoader lastCaption, byte[] lastFilter, byte previousManager)
			: base(rootUserData, nodeCount, lastCaption, lastFilter, previousManager)
		{
			childPropStore = 1;

			windowAvailable = 8;

			outputCache = 1;

			// Source rows are packed eight samples per byte, with the stride rounded up to whole
			// bytes.
			firstManager = (this.lastCaption + 7)/8;

			fontEnabled = new byte[65536];

		} // method

		/// <summary>
		/// Change Icon
		/// </summary>
		internal override int ChangeIcon(int rootUserData, int nodeCount)
		{
			return 0;
		} // method


		/// <summary>
		/// Open Function
		/// </summary>
		internal override void OpenFunction(int rootUserData, int nodeCount, int lastCaption, int lastFilter, byte[] previousManager)
		{
			int i, j, k;
			int a, b, c, d, e;
			byte f = 0;

			// Copies a block of parameter lastFilter rows by parameter lastCaption columns,
			// starting at source (rootUserData, nodeCount), into previousManager as one byte per
			// sample; source rows clamp to the image, so rows outside it repeat the edge row.
			for (a = 0; a < lastFilter; a++)
			{
				b = nodeCount + a;
				if (b < 0)
				{
					b = 0;
				}
				else
				{
					if (b >= this.lastFilter)
					{
						b = this.lastFilter - 1;
					} // if
				} // if

				c = b * firstManager;

				d = 0;

				e = rootUserData + d;

				// Columns left of the image repeat the sample at column 0.
				if (e < 0)
				{
					e = 0;

					i = c + e/windowAvailable;
					j = e%windowAvailable;
					k = 7 - j;
					f = (byte) ((this.nodeCount[i] >> k) & outputCache);

					previousManager[a*lastCaption + d] = f;

					d++;

					while (rootUserData + d < 0)
					{
						previousManager[a*lastCaption + d] = f;

						d++;
					} // while
				} // if


				// Copying stops where the source column would reach the image width held in the
				// lastCaption field.
				for (int l = Math.Min(lastCaption, this.lastCaption - rootUserData - d); d < l; d++)
				{
					e = rootUserData + d;

					i = c + e/windowAvailable;

					j = e%windowAvailable;

					k = 7 - j;

					f = (byte) ((this.nodeCount[i] >> k) & outputCache);


					previousManager[a*lastCaption + d] = f;
				} // for

				// Remaining columns past the right edge repeat the last sample read.
				while (d < lastCaption)
				{
					previousManager[a*lastCaption + d] = f;

					d++;
				} // while
			} // for

		} // method


		/// <summary>
		/// QuoteOptions
		/// </summary>
		internal override void QuoteOptions(int[] rootUserData, int nodeCount, int lastCaption, int lastFilter, int previousManager)
		{
			cancelPosition.HideStub(lastCaption + addressInitialized, lastFilter + logList, previousManager);

			int x, y;
			int primaryValue = 0;
			int c = 0;
			uint dotRatio = lastLock.SaveOutline;
			int dotWidth = (int)dotRatio << 8;
			int expectedWidth = (int)dotRatio * propStoreID >> 1;
			int left = (int)dotRatio * categoryAvailable >> 1;
			short[] weightLut = lastLock.UncheckBookmark;

			do
			{
				cancelPosition.SplitAspect(ref lastCaption, ref lastFilter);

				lastCaption = lastCaption + activeQuery - left;
				lastFilter = lastFilter + previousSession - expectedWidth;

				// Positions are 8.8 fixed point: the high bits give the source sample and the
				// inverted fraction sets the starting filter phase.
				int yO16 = lastFilter >> 8;
				int yF8 = 255 - (lastFilter & 255);
				int vc = (yF8*firstMessage) >> 8;

				int xO16 = lastCaption >> 8;
				int xF8 = 255 - (lastCaption & 255);
				int hc = (xF8*lockSet) >> 8;
				int temp = hc;

				int stubWidth = xO16;
				int stubHeight = yO16;

				// Ceiling of the remaining phase span divided by the step; the inner loops visit
				// exactly this many columns and rows.
				int startX = (dotWidth - hc + lockSet - 1)/lockSet;
				int startY = (dotWidth - vc + firstMessage - 1)/firstMessage;

				
				// The source row is counted up from the bottom, so the image is read vertically
				// flipped.
				OpenFunction(stubWidth, this.lastFilter - stubHeight - startY, startX, startY, fontEnabled);

				int dotY = 0;
				c = 0;
				primaryValue = 8192;
				while(true)
				{
					int yWeight = weightLut[vc];
					hc = temp;
					int dotX = 0;
					while (true)
					{
						int inPix = fontEnabled[dotY*startX + dotX]*255;

						int xWeight = weightLut[hc];
						int weight = (xWeight * yWeight + 8192) >> this.previousManager;
						primaryValue += inPix*weight;
						c += weight;

						hc += lockSet;

						if (hc >= dotWidth)
							break;

						dotX++;
					} // while

					vc += firstMessage;
					if (vc >= dotWidth)
						break;
					dotY++;
				} // while

				primaryValue /= c;

				if (primaryValue < 0) { primaryValue = 0; }  else if (primaryValue > 255) {primaryValue = 255;}

				// -16777216 sets alpha to 255; e.g. an average of 128 gives 0xFF808080.
				rootUserData[nodeCount] = -16777216 + (primaryValue << 16) + (primaryValue << 8) + primaryValue; // total opaque

				nodeCount++;

				cancelPosition = NodeManager.IncreasePackage(cancelPosition);
				// The do-while writes at least one pixel even when the count is zero.
				previousManager--;
			} while (previousManager > 0);
		} // method

	} // class

} // namespace
