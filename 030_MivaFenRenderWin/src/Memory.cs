/*
 * Resamples a three-bytes-per-pixel image, read from the first strip of its PdfImageStream, into
 * ARGB pixels. For each output pixel, BuildFunction takes a block of source pixels and clamps
 * their coordinates to the image edges. It sums each channel times a weight from managerLength's
 * filter table, divides by the total weight and clamps the result to 0-255.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class Memory : ImageLoader
	{
		protected Byte[] childName;
		protected Int32 lineInstance;
		protected Int32 parentMessage;
		/// <summary>
		/// Right shift applied to the product of two filter taps when a weight is formed.
		/// </summary>
		protected Int32 categoryID = 14;

		internal Memory(PdfVisualImage image, DialogTree viewSite, PluginSettings cache, Byte background) : base(image, viewSite, cache, background)
		{
			// lastLog is used below as the byte stride of one pixel.
			lastLog = 3;
			lineInstance = image.Width;
			parentMessage = image.Height;
			childName = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void BuildFunction(Int32[] pixel, Int32 offset, Int32 xx, Int32 yy, Int32 length)
		{
			lockInstance.SelectComponent(xx + managerDisposed, yy + rootLine, length);
			Int32[] pc = new Int32[3];
			
			Int32 pcount = 0;

			UInt32 windowWidth = managerLength.PrintLine;
			Int32 windowWidthShift = (Int32)windowWidth << 8;
			Int32 xAdjust = ((Int32)windowWidth * firstPropStore) >> 1;
			Int32 yAdjust = ((Int32)windowWidth * pathList) >> 1;
			Int16[] filterResult = managerLength.UncheckDirectory;
			do
			{
				lockInstance.InsertPlugin(ref xx, ref yy);

				xx += currentNames - xAdjust; yy += valuesPosition - yAdjust;
				pc[0] = pc[1] = pc[2] = 8192;

				Int32 yfl = yy >> 8;

				Int32 v = (255 - (yy & 255)) * lastValues >> 8;
				Int32 accumulatedWeight = 0;
				Int32 xfl = xx >> 8;

				Int32 u = (255 - (xx & 255)) * containerCount >> 8;

				Int32 uOriginal = u;
				Int32 xRef = xfl;
				Int32 yRef = yfl;
				
				for (Int32 j = 0; ; ++j)
				{
					Int32 yfar = yRef + j;
					if (yfar < 0) yfar = 0; else if (yfar >= parentMessage) yfar = parentMessage - 1;

					Int32 omegaV = filterResult[v];

					u = uOriginal;
					for (Int32 k = 0; ; ++k)
					{
						Int32 xfar = xRef + k;
						// Clamping repeats the edge pixel for taps that fall outside the image.
						if (xfar < 0) xfar = 0; else if (xfar >= lineInstance) xfar = lineInstance - 1;

						// Rows are stored bottom up: height 10, width 4, yfar 0 and xfar 2 give
						// ((10 - 0 - 1) * 4 + 2) * 3 = 114.
						Int32 where = ((parentMessage - yfar - 1) * lineInstance + xfar) * lastLog;

						Int32 weight = (omegaV * filterResult[u] + 8192) >> categoryID;
						pc[0] += childName[where] * weight;
						pc[1] += childName[where + 1] * weight;
						pc[2] += childName[where + 2] * weight;
					
						accumulatedWeight += weight;

						u += containerCount;
						if (u >= windowWidthShift)
						{
							break;
						}
					}
					v += lastValues;
					if (v >= windowWidthShift)
					{
						break;
					}
				}
				pc[0] /= accumulatedWeight; pc[1] /= accumulatedWeight; pc[2] /= accumulatedWeight;
				if (pc[0] < 0) { pc[0] = 0; }
				if (pc[1] < 0) { pc[1] = 0; }
				if (pc[2] < 0) { pc[2] = 0; }
				if (pc[0] > 255) { pc[0] = 255; }
				if (pc[1] > 255) { pc[1] = 255; }
				if (pc[2] > 255) { pc[2] = 255; }
				// Alpha is (255 * manager + 255) >> 8, because + binds tighter than >>: manager
				// 255 gives 255 and manager 0 gives 0. The first source byte lands in bits 16 to
				// 23.
				pixel[offset] = ((255 * manager + 255 >> 8) << 24) + (pc[0] << 16) + (pc[1] << 8) + pc[2];
				offset++;

				lockInstance = DialogTree.CheckTemplate(lockInstance);
				length--;
			}
			while (length > 0);
		}
	}
}
