/*
 * Collects one scan line's coverage as alpha bytes plus a list of runs of covered pixels.
 * ExtractImage sizes the buffers for an x range and picks the target: its own byte array when no
 * mask surface is given, the mask surface otherwise. ExtractDeployment starts each line.
 * JoinVector and EditIcon write pixels and runs, merging adjacent ones into spans numbered from 1
 * to SearchActivity(). PublishTreeNode sets the row and, when namesSet holds a clip mask, scales
 * each span's bytes by it.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds the coverage values and the spans of one scan line, either in its own
    /// buffer or written into a mask surface.
    /// </summary>
    
    internal class DriveScope
    {
        /// <summary>
        /// minX is the buffer origin, capacity the span array length, lastX the last
        /// buffer-relative x written and lineOffset the row start in lastUrl.
        /// </summary>
        int minX, capacity, lastX, currentY, spanCount, lineOffset;

        IMaskRenderingSurface mask;
        /// <summary>
        /// When set, each written pixel gets alpha 255 whatever coverage is passed.
        /// </summary>
        internal bool handlerInstance;
        
        internal AssistantSet namesSet;
        internal byte[] lastUrl;
        /// <summary>
        /// Each token holds a span's absolute start x, its run length and its offset in lastUrl.
        /// </summary>
        internal TreeNodeToken[] variableAvailable;
        internal int addressCount;
        internal DriveScope()
        {
            minX = capacity = 0;
            lastX = 0x7FFFFFF0;
            lastUrl = null;
            variableAvailable = null;
            spanCount = lineOffset = 0;
        }
        
        internal void ExtractImage(int minX, int maxX, IMaskRenderingSurface mask)
        {
            this.mask = mask;
            lineOffset = 0;
            // maxX - minX + 1 pixels plus one slot, since spans count from index 1; the range 10
            // to 19 gives 11.
            int sizeNewx = maxX - minX + 2;
            
            if (sizeNewx > capacity)
            {
                // With a mask the bytes go into the surface and no own buffer is kept; existing
                // tokens are copied and only the new slots get fresh tokens.
                lastUrl = mask == null ? new byte[sizeNewx] : null;
                
                TreeNodeToken[] tempNodeToken = new TreeNodeToken[sizeNewx];

                if (variableAvailable == null)
                {
                    variableAvailable = tempNodeToken;
                }
                else
                {
                    Array.Copy(variableAvailable, tempNodeToken, variableAvailable.Length);
                    variableAvailable = tempNodeToken;
                }

                for (int c = capacity; c < sizeNewx; c++)
                {
                    variableAvailable[c] = new TreeNodeToken();
                }

                capacity = sizeNewx;
            }
            else if (mask == null && (lastUrl == null || lastUrl.Length < sizeNewx))
            {
                lastUrl = new byte[sizeNewx];
            }

            lastX = 0x7FFFFFF0;
            this.minX = minX;
            spanCount = 0;
        }

        internal void JoinVector(int x, int alpha)
        {
			if (handlerInstance)
			{
				alpha = 0xFF;
			}
			x -= minX;

            if (mask != null)
            {
                int offset = mask.GetIndexForPixel(x, currentY,
                    mask.MaskBounds.X1 - minX,
                    mask.MaskBounds.Y1, mask.MaskBounds.Width);

                mask.GetMaskLine(x, currentY)[offset] = (byte)alpha;
            }
            else
            {
                lastUrl[lineOffset + x] = (byte)alpha;
            }

            // A pixel right after the last one extends the current span; otherwise a new span
            // starts. With minX 10, pixels 10, 11 and 15 give spans (10, length 2, offset 0) and
            // (15, length 1, offset 5).
            if (x == lastX + 1)
            {
                variableAvailable[spanCount].urlDisposed++;
            }
            else
            {
                spanCount++;
                variableAvailable[spanCount].activeValues = x + minX;
                variableAvailable[spanCount].urlDisposed = 1;
                variableAvailable[spanCount].keywordsMap = x;
            }
            lastX = x;
        }

        internal void EditIcon(int x, int length, int alpha)
        {
			if (handlerInstance)
			{
				alpha = 0xFF;
			}
			x -= minX;
            
            if (mask != null)
            {
                int offset = mask.GetIndexForPixel(x, currentY,
                    mask.MaskBounds.X1 - minX,
                    mask.MaskBounds.Y1, mask.MaskBounds.Width);

                Builder.ConnectComponent(
                    mask.GetMaskLine(x, currentY),
                    offset, (byte)alpha, length);
            }
            else
            {
                Builder.ConnectComponent(lastUrl, lineOffset + x,
                    (byte)alpha, length);
            }

            if (x == lastX + 1)
            {
                variableAvailable[spanCount].urlDisposed += length;
            }
            else
            {
                spanCount++;
                variableAvailable[spanCount].activeValues = x + minX;

                variableAvailable[spanCount].urlDisposed = length;
                variableAvailable[spanCount].keywordsMap = x;
            }
            // lastX points at the run's last pixel, so a pixel directly after it extends this
            // span.
            lastX = x + length - 1; //  Avoid overhang
		}

        internal void PublishTreeNode(int y)
        {
            currentY = y;
			if (namesSet != null) 
			{
                int codex;
                byte[] wrapAlpha;
                int offset;
                byte[] cacheMask;
                int edge, scanLine, cacheMaskLocation;
                if (mask != null)
                {
                    // Combines coverage a with clip value m as (255 + a*m) >> 8: 255 and 255 give
                    // 255, while 128 and 128 give 64.
                    for (edge = 1; edge <= SearchActivity(); edge++)
                    {
                        offset = mask.GetIndexForPixel(variableAvailable[edge].activeValues, y, 
                            mask.MaskBounds.X1, mask.MaskBounds.Y1, mask.MaskBounds.Width);

                        cacheMask = mask.GetMaskLine(variableAvailable[edge].activeValues, y);

                        codex = namesSet.TestIcon(variableAvailable[edge].activeValues, y);
                        wrapAlpha = namesSet.OpenPlugin(y);
                        for (scanLine = 0; scanLine < variableAvailable[edge].urlDisposed; scanLine++)
                        {
                            cacheMaskLocation = offset + scanLine;
                            cacheMask[cacheMaskLocation] = (byte)((0xFF + cacheMask[cacheMaskLocation] * wrapAlpha[codex + scanLine]) >> 8);
                        }
                    }
                }
                else
                {
                    for (edge = 1; edge <= SearchActivity(); edge++)
                    {
                        codex = namesSet.TestIcon(variableAvailable[edge].activeValues, y);
                        wrapAlpha = namesSet.OpenPlugin(y);
                        for (scanLine = 0; scanLine < variableAvailable[edge].urlDisposed; scanLine++)
                        {
                            cacheMaskLocation = lineOffset + variableAvailable[edge].keywordsMap + scanLine;
                            lastUrl[cacheMaskLocation] = (byte)((0xFF + lastUrl[cacheMaskLocation] * wrapAlpha[codex + scanLine]) >> 8);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a row without clearing the byte buffer; only the span list and the adjacency
        /// sentinel are reset.
        /// </summary>
        internal void ExtractDeployment(int y)
        {
            lastX = 0x7FFFFFF0;
            spanCount = 0;
            currentY = y;
        }

        internal int CheckTextFile { get { return currentY; } }

        internal int SearchActivity() { return spanCount; }
    }
}
