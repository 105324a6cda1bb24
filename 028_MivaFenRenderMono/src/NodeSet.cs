/*
 * Collects horizontal coverage spans for one scanline at a time and writes their alpha either into
 * a supplied mask surface or into an internal byte row. SaveAction prepares the span list and the
 * row for a left-to-right extent. CopyDatabase and PrintView record single pixels or runs, merging
 * a pixel or run into the previous span when it starts right after lastX. GeneratePage then scales
 * the recorded spans by coverage from the attached ConfigContext, and FreeWindow resets the span
 * count for the next line.
 */
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace MivaFen.Render.Mono
{
	class NodeSet
	{
		const int MaxElementsPerLine = 2147483632;
		/// <summary>
		/// Added to right - left when sizing. Span slot 0 is never filled, because every new span
		/// pre-increments spanCount.
		/// </summary>
		const int PartialSpanNeg = 2;
		const int ElementAnchor = 255;

		int originX;
		int capacity;
		int lastX;
		int currentLine;
		int spanCount;
		int lineOffset;
		IMaskRenderingSurface maskSurface;

		internal bool nodeID;
		internal ConfigContext nextData;
		internal byte[] captionHandle;
		internal ServerToken[] childManager;
		internal int currentNode;

		internal NodeSet()
		{
			originX = 0;
			capacity = 0;
			// A value far from any real x, so the first pixel on a line never satisfies x == lastX
			// + 1 and always opens a new span.
			lastX = MaxElementsPerLine;
			captionHandle = null;
			childManager = null;
			spanCount = 0;
			lineOffset = 0;
		}

		internal void SaveAction(int left, int right, IMaskRenderingSurface mask)
		{
			maskSurface = mask;

			lineOffset = 0;

			int newSpanMax = right - left + PartialSpanNeg;
			// Span storage only grows: existing ServerToken objects are copied across and only the
			// new slots get fresh instances. The byte row is kept only when no mask surface is
			// given.
			if (newSpanMax > this.capacity)
			{
				captionHandle = (mask == null) ? new byte[newSpanMax] : null;
				ServerToken[] newSpans = new ServerToken[newSpanMax];

				if (childManager == null)
				{
					childManager = newSpans;
				}
				else
				{
					Array.Copy(childManager, newSpans, childManager.Length);
					childManager = newSpans;
				}

				for (int i = this.capacity; i < newSpanMax; i++)
					childManager[i] = new ServerToken();

				this.capacity = newSpanMax;
			}
			else if (mask == null && (captionHandle == null || captionHandle.Length < newSpanMax))
				captionHandle = new byte[newSpanMax];

			this.lastX = MaxElementsPerLine;
			this.originX = left;
			spanCount = 0;
		}

		internal void CopyDatabase(int x, int alpha)
		{
			if (nodeID)
			{
				alpha = 0xff;
			}

			x -= this.originX;

			if (maskSurface != null)
			{
				int index = maskSurface.GetIndexForPixel(x, currentLine, maskSurface.MaskBounds.X1 - this.originX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
				maskSurface.GetMaskLine(x, currentLine)[index] = (byte)alpha;
			}
			else
			{
				captionHandle[lineOffset + x] = (byte)alpha;
			}

			// Example with originX 0: pixels at x=4 and then x=5 extend one span to length 2, and
			// a pixel at x=7 then opens the next span.
			if (x == lastX + 1)
				childManager[spanCount].filterAvailable++;
			else
			{
				++spanCount;
				childManager[spanCount].nameDisposed = x + this.originX;
				childManager[spanCount].filterAvailable = 1;
				childManager[spanCount].reasonDisposed = x;
			}
			lastX = x;
		}

		internal void PrintView(int x, int length, int alpha)
		{
			if (nodeID)
			{
				alpha = 0xff;
			}
			x -= this.originX;

			if (maskSurface != null)
			{
				int index = maskSurface.GetIndexForPixel(x, currentLine, maskSurface.MaskBounds.X1 - this.originX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
				EditorManager.NavigateCondition(maskSurface.GetMaskLine(x, currentLine), index, (byte)alpha, length);
			}
			else
			{
				EditorManager.NavigateCondition(captionHandle, lineOffset + x, (byte)alpha, length);
			}

			if (x == this.lastX + 1)
				childManager[spanCount].filterAvailable += length;
			else
			{
				++spanCount;
				childManager[spanCount].nameDisposed = x + this.originX;
				childManager[spanCount].filterAvailable = length;
				childManager[spanCount].reasonDisposed = x;
			}
			// lastX becomes the run's last pixel; for example x=10 with length 3 gives 12, so a
			// run starting at 13 joins this span.
			this.lastX = x + length - 1;
		}

		internal void GeneratePage(int line)
		{
			currentLine = line;

			if (nextData != null)
			{
				int index;
				byte[] coverage;
				int span;

				if (maskSurface != null)
				{
					for (int i = 1; i <= ExtractResource(); i++)
					{
						// nameDisposed holds the absolute x, so the mask origin is used here
						// without subtracting originX, unlike in CopyDatabase.
						span = maskSurface.GetIndexForPixel(childManager[i].nameDisposed, line, maskSurface.MaskBounds.X1, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
						byte[] imagem = maskSurface.GetMaskLine(childManager[i].nameDisposed, line);
						index = nextData.DetachPackage(childManager[i].nameDisposed, line);
						coverage = nextData.HideIcon(line);
						for (int j = 0; j < childManager[i].filterAvailable; j++)
						{
							// Multiplies the existing alpha by coverage, adds 255 and shifts right
							// by 8; for example 255 and 255 give (65025+255)>>8 = 255, so full
							// coverage keeps full alpha.
							imagem[span + j] = (byte)((ElementAnchor + imagem[span + j] * coverage[index + j]) >> 8);
						}
					}
				}
				else
				{
					for (int i = 1; i <= ExtractResource(); i++)
					{
						index = nextData.DetachPackage(childManager[i].nameDisposed, line);
						coverage = nextData.HideIcon(line);
						for (int j = 0; j < childManager[i].filterAvailable; j++)
						{
							captionHandle[lineOffset + childManager[i].reasonDisposed + j] = (byte)((ElementAnchor + captionHandle[lineOffset + childManager[i].reasonDisposed + j] * coverage[index + j]) >> 8);
						}
					}
				}
			}
		}

		internal void FreeWindow(int line)
		{
			// Resets only the span state; the byte row and lineOffset keep their contents.
			lastX = MaxElementsPerLine;
			spanCount = 0;

			currentLine = line;
		}

		internal int DisposeNetwork	/* Current scanline. */
		{
			get
			{
				return currentLine;
			}
		}

		internal int ExtractResource() /* Number of spans. */
		{
			return spanCount;
		}
	}
}
