/*
 * Collects one row of coverage as spans for the renderers. ConnectIcon sizes the buffers for an x
 * range and chooses where covers go: its own propStoreHandle, or a mask surface's line. Find
 * starts each new row. ShowDialog adds a single cell and DisconnectNode adds a run, and either
 * merges into the last span when the new cells are adjacent. EditSymbol scales the row's covers by
 * an alpha line from messageEnabled when one is set. Readers walk propStoreDisposed from 1 to
 * GeneratePartition(); each span holds its absolute x, its length and its offset into the cover
 * buffer.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class SymbolHelper
	{
		private int minX;
		private int capacity;
		private int lastX;
		private int y;
		private int spanIndex;
		private int coverOffset;
		private IMaskRenderingSurface mask;
		internal bool currentLock;
		internal ViewEditor messageEnabled;
		internal byte[] propStoreHandle;
		internal FunctionInvoker[] propStoreDisposed;
		internal int previousData;
		internal SymbolHelper()
		{
			minX = 0;
			capacity = 0;
			// This value is far from any real x, so the first cell is never treated as adjacent,
			// and lastX + 1 cannot overflow.
			lastX = int.MaxValue-15;
			propStoreHandle = null;
			propStoreDisposed = null;
			spanIndex = 0;
			coverOffset = 0;
		}

		internal void ConnectIcon(int minX, int maxX, IMaskRenderingSurface mask)
		{
			this.mask = mask;
			coverOffset = 0;
			// The buffers get two cells beyond the width. When they grow, existing spans are
			// copied and only the new slots get fresh objects, but the cover buffer is replaced
			// rather than copied.
			int length = (maxX - minX) + 0x2;
			if (length > capacity)
			{
				propStoreHandle = (mask != null) ? ((byte[])null) : new byte[length];
				FunctionInvoker[] spans = new FunctionInvoker[length];
				if (propStoreDisposed != null)
				{
					System.Array.Copy(propStoreDisposed, spans, propStoreDisposed.Length);
					propStoreDisposed = spans;
				}
				else
				{
					propStoreDisposed = spans;
				}
				for (int i = capacity; i < length; i++)
				{
					propStoreDisposed[i] = new FunctionInvoker();
				}
				capacity = length;
			}
			else if (propStoreHandle == null && mask == null)
			{
				propStoreHandle = new byte[capacity];
			}
			lastX = int.MaxValue-15;
			this.minX = minX;
			spanIndex = 0;
		}

		internal void ShowDialog(int x, int cover)
		{
			if (currentLock)
			{
				cover = 0xff;
			}
			x -= minX;
			if (mask != null)
			{
				int index = mask.GetIndexForPixel(x, y, mask.MaskBounds.X1 - minX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
				byte[] line = mask.GetMaskLine(x, y);
				line[index] = (byte)cover;
			}
			else
			{
				propStoreHandle[coverOffset + x] = (byte)cover;
			}
			// Example with minX 10: cells at 12 and then 13 give span 1 at x 12, length 2, offset
			// 2. A run DisconnectNode(20, 5) then starts span 2 at x 20 with length 5 and sets
			// lastX to offset 14.
			if (x == lastX + 1)
			{
				propStoreDisposed[spanIndex].logID++;
			}
			else
			{
				spanIndex++;
				propStoreDisposed[spanIndex].handlerDisposed = x + minX;
				propStoreDisposed[spanIndex].logID = 1;
				propStoreDisposed[spanIndex].variable = x;
			}
			lastX = x;
		}

		internal void DisconnectNode(int x, int length, int cover)
		{
			if (currentLock)
			{
				cover = 0xff;
			}
			x -= minX;
			if (mask != null)
			{
				int index = mask.GetIndexForPixel(x, y, mask.MaskBounds.X1 - minX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
				byte[] line = mask.GetMaskLine(x, y);
				DeviceConverter.UncheckDisk(line, index, (byte)cover, length);
			}
			else
			{
				DeviceConverter.UncheckDisk(propStoreHandle, coverOffset + x, (byte)cover, length);
			}
			if (x == lastX + 1)
			{
				propStoreDisposed[spanIndex].logID += length;
			}
			else
			{
				spanIndex++;
				propStoreDisposed[spanIndex].handlerDisposed = x + minX;
				propStoreDisposed[spanIndex].logID = length;
				propStoreDisposed[spanIndex].variable = x;
			}
			lastX = (x + length) - 1;
		}

		internal void EditSymbol(int y)
		{
			this.y = y;
			if (messageEnabled != null)
			{
				int alphaIndex;
				byte[] alphaLine;
				int maskIndex;
				byte[] maskLine;
				int i, j;
				if (mask != null)
				{
					for (i = 1; i <= GeneratePartition(); i++)
					{
						maskIndex = mask.GetIndexForPixel(propStoreDisposed[i].handlerDisposed, y, mask.MaskBounds.X1, mask.MaskBounds.Y1, mask.MaskBounds.Width);
						maskLine = mask.GetMaskLine(propStoreDisposed[i].handlerDisposed, y);
						alphaIndex = messageEnabled.SplitTemplate(propStoreDisposed[i].handlerDisposed, y);
						alphaLine = messageEnabled.ExtractRegistry(y);
						for (j = 0; j < propStoreDisposed[i].logID; j++)
						{
							// (255 + c * a) >> 8 approximates c * a / 255: covers 255 and 255 give
							// 255, and 128 and 128 give 64.
							maskLine[maskIndex + j] = (byte)((0xff + maskLine[maskIndex + j] * alphaLine[alphaIndex + j]) >> 8);
						}
					}
				}
				else
				{
					for (int spanNumber = 1; spanNumber <= GeneratePartition(); spanNumber++)
					{
						alphaIndex = messageEnabled.SplitTemplate(propStoreDisposed[spanNumber].handlerDisposed, y);
						alphaLine = messageEnabled.ExtractRegistry(y);
						for (int k = 0; k < propStoreDisposed[spanNumber].logID; k++)
						{
							propStoreHandle[coverOffset + propStoreDisposed[spanNumber].variable + k] = (byte)((0xff + propStoreHandle[coverOffset + propStoreDisposed[spanNumber].variable + k] * alphaLine[alphaIndex + k]) >> 8);
						}
					}
				}
			}
		}

		internal void Find(int y)
		{
			lastX = int.MaxValue-15;
			spanIndex = 0;
			this.y = y;
		}

		internal int RemoveWindow
		{
			get
			{
				return y;
			}
		}

		internal int GeneratePartition()
		{
			return spanIndex;
		}
	}
}
