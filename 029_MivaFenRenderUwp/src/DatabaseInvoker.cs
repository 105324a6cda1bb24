/*
 * Collects one scanline's covered pixels as runs of adjacent x values, storing each pixel's
 * coverage either in its own byte array or in a mask surface's line. CloseIcon sizes the buffers
 * for an x range and must come first; ReduceStore or HideTreeNode then set the row, SplitWindow
 * and BuildTreeNode add pixels in increasing x, and blenders read spans 1 through FindActivator().
 * HideTreeNode can also multiply the row's coverage by an ImageType line.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class DatabaseInvoker
	{
		internal DatabaseInvoker()
		{
			originX = 0;
			capacity = 0;
			lastX = 0x7FFFFFF0;
			keywordsInitialized = null;
			syncObjectList = null;
			spanCount = 0;
			coverageOffset = 0;
		}

		internal void CloseIcon(int minX, int maxX, IMaskRenderingSurface mask)
		{
			maskSurface = mask;
			coverageOffset = 0;
			// Leaves room for the inclusive range maxX-minX+1 plus slot 0 of syncObjectList, which
			// never holds a span.
			int length = maxX - minX + 2;
			if (length > capacity)
			{
				keywordsInitialized = mask == null ? new byte[length] : null;
				PageFactory[] spans = new PageFactory[length];
				if (syncObjectList == null)
				{
					syncObjectList = spans;
				}
				else
				{
					// Existing PageFactory objects are kept, and only the new slots get fresh
					// instances.
					Array.Copy(syncObjectList, spans, syncObjectList.Length);
					syncObjectList = spans;
				}
				for (int i = capacity; i < length; i++)
				{
					syncObjectList[i] = new PageFactory();
				}
				capacity = length;
			}
			else if ((keywordsInitialized == null) && (mask == null))
			{
				keywordsInitialized = new byte[capacity];
			}
			// The sentinel is far from any real x, so the first pixel added always opens a new
			// span.
			lastX = 0x7FFFFFF0;
			originX = minX;
			spanCount = 0;
		}

		internal void SplitWindow(int x, int coverage)
		{
			if (propStoreHeader)
			{
				coverage = 255;
			}
			x = x - originX;
			if (maskSurface != null)
			{
				int index = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - originX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
				maskSurface.GetMaskLine(x, currentY)[index] = (byte)coverage;
			}
			else
			{
				keywordsInitialized[coverageOffset + x] = (byte)coverage;
			}
			// Example with originX 10: pixels at 12, 13 and 15 give span 1 at x 12 with length 2
			// and coverage offset 2, then span 2 at x 15 with length 1 and offset 5.
			if (x == lastX + 1)
			{
				syncObjectList[spanCount].wrapperSet++;
			}
			else
			{
				spanCount++;
				syncObjectList[spanCount].dataHeader = x + originX;
				syncObjectList[spanCount].wrapperSet = 1;
				syncObjectList[spanCount].variableHandle = x;
			}
			lastX = x;
		}

		internal void BuildTreeNode(int x, int length, int coverage)
		{
			if (propStoreHeader)
			{
				coverage = 255;
			}
			x = x - originX;
			if (maskSurface != null)
			{
				int index = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - originX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
				PackageTree.EditTreeNode(maskSurface.GetMaskLine(x, currentY), index, (byte)coverage, length);
			}
			else
			{
				PackageTree.EditTreeNode(keywordsInitialized, coverageOffset + x, (byte)coverage, length);
			}
			if (x == lastX + 1)
			{
				syncObjectList[spanCount].wrapperSet += length;
			}
			else
			{
				spanCount++;
				syncObjectList[spanCount].dataHeader = x + originX;
				syncObjectList[spanCount].wrapperSet = length;
				syncObjectList[spanCount].variableHandle = x;
			}
			// Records the run's last pixel, so a run starting right after it extends the same
			// span.
			lastX = x + length - 1;
		}

		internal void HideTreeNode(int y)
		{
			currentY = y;
			if (wrapper != null)
			{
				if (maskSurface != null)
				{
					for (int i = 1; i <= FindActivator(); i++)
					{
						int index = maskSurface.GetIndexForPixel(syncObjectList[i].dataHeader, y, maskSurface.MaskBounds.X1, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
						byte[] s = maskSurface.GetMaskLine(syncObjectList[i].dataHeader, y);
						int scaleLineIndex = wrapper.PrintXmlFile(syncObjectList[i].dataHeader, y);
						byte[] scaleLine = wrapper.UncheckSelection(y);
						for (int k = 0; k < syncObjectList[i].wrapperSet; k++)
						{
							// Scales coverage c by line value s as (255 + c*s) >> 8, which keeps
							// 255 with 255 at 255 and maps 128 with 128 to 64.
							s[index + k] = (byte)((255 + s[index + k] * scaleLine[scaleLineIndex + k]) >> 8);
						}
					}
				}
				else
				{
					for (int i = 1; i <= FindActivator(); i++)
					{
						int scaleLineIndex = wrapper.PrintXmlFile(syncObjectList[i].dataHeader, y);
						byte[] scaleLine = wrapper.UncheckSelection(y);
						for (int k = 0; k < syncObjectList[i].wrapperSet; k++)
						{
							keywordsInitialized[coverageOffset + syncObjectList[i].variableHandle + k] = (byte)((255 + keywordsInitialized[coverageOffset + syncObjectList[i].variableHandle + k] * scaleLine[scaleLineIndex + k]) >> 8);
						}
					}
				}
			}
		}

		internal void ReduceStore(int y)
		{
			// Starts a new row without touching stored coverage or buffer sizes.
			lastX = 0x7FFFFFF0;
			spanCount = 0;
			currentY = y;
		}

		internal int CopyToolbox
		{
			get
			{
				return currentY;
			}
		}

		internal int FindActivator()
		{
			return spanCount;
		}

		private int originX;
		private int capacity;
		private int lastX;
		private int currentY;
		private int spanCount;
		private int coverageOffset;
		private IMaskRenderingSurface maskSurface;
		internal bool propStoreHeader;
		internal ImageType wrapper;
		internal byte[] keywordsInitialized;
		internal PageFactory[] syncObjectList;
		internal int sessionHeader;
	}
}
