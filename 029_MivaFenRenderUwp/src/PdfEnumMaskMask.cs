/*
 * Gathers coverage spans and passes them to a strip writer. AssemblyToken records each cell's
 * coverage either in its own previousLine buffer or in a mask surface. It groups touching cells
 * into spans numbered from 1, each with an absolute start x, a length and an offset into the
 * coverage line. ActivityCollection resets the token to the rasterizer's range, then repeatedly
 * lets the rasterizer produce spans and hands them to the strip. Spans go either as plain coverage
 * or, with a shader, together with colors computed per span into a shared int buffer.
 */
namespace MivaFen.Render.Uwp
{
    internal class ActivityCollection
    {
        /// <summary>
        /// Color scratch for shaded spans. Each span's colors are written from index 0, so the
        /// buffer must be at least as long as the longest span.
        /// </summary>
        internal int[] childSession;

        internal ActivityCollection(int[] colors)
        {
            childSession = colors;
        }

        internal void DisposeStore(PageScope rasterizer, AssemblyToken spans, MenuItemEditor strip, bool flag, double factor)
        {
            // Nothing is drawn when OrderConnection returns false.
            if (rasterizer.OrderConnection())
            {
                // Resets the token to the rasterizer's x range with no mask, so coverage goes to
                // previousLine, which the strips then read.
                spans.UnregisterActivity(rasterizer.propStoreToken.activeTimer, rasterizer.propStoreToken.optionsList, null);

                // Each true result from CloneControl leaves a set of spans in the token, and the
                // strip writes them before the next call.
                while (rasterizer.CloneControl(spans, flag, factor))
                {
                    strip.QuoteBitmap(spans);
                }
            }
        }

        internal void CleanOptions(PageScope rasterizer, AssemblyToken spans, MenuItemEditor strip, ConfigTable shader)
        {
            if (rasterizer.OrderConnection())
            {
                spans.UnregisterActivity(rasterizer.propStoreToken.activeTimer, rasterizer.propStoreToken.optionsList, null);

                // The shader is prepared once, before any span is colored.
                shader.DeleteDrive();
                while (rasterizer.CloneControl(spans, false, 1))
                {
                    ToggleDockingPane(spans, strip, shader);
                }
            }
        }

        internal void ToggleDockingPane(AssemblyToken spans, MenuItemEditor strip, ConfigTable shader)
        {
            int line = spans.ClearDatabase;
            for (int count = spans.ViewComponent(), i = 1; i <= count; i++)
            {
                // The span's colors are generated into the shared buffer from index 0. They are
                // then written with the coverage found at the span's offset in previousLine.
                shader.SaveXmlFile(childSession, 0, spans.log[i].childSession, line, spans.log[i].firstId);
                strip.BuildReference(spans.log[i].childSession, line, spans.log[i].firstId, childSession, 0, spans.previousLine, spans.log[i].query);
            }
        }
    }

    internal class AssemblyToken
    {
        private int clipMinX;
        private int allocatedLength;
        private int lastLocalX;
        private int currentLine;
        private int spanCount;
        private int lineOffset;
        private MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface maskSurface;
        /// <summary>
        /// When set, every recorded cell gets coverage 255, whatever value is passed in.
        /// </summary>
        internal bool logEnabled;

        internal PartitionSet currentValues;
        internal byte[] previousLine;
        /// <summary>
        /// Span records. Index 0 is never filled, because spanCount is raised before each new span
        /// is written.
        /// </summary>
        internal MenuService[] log;
        internal int propStoreInstance;

        internal AssemblyToken()
        {
            clipMinX = 0;
            allocatedLength = 0;
            // A far-right sentinel, so the first cell never counts as adjacent. Adding 1 to it
            // still stays below int.MaxValue.
            lastLocalX = 2147483632;
            previousLine = null;
            log = null;
            spanCount = 0;
            lineOffset = 0;
        }

        internal void UnregisterActivity(int minX, int maxX, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask)
        {
            maskSurface = mask;
            lineOffset = 0;
            // One slot per pixel of the inclusive range, plus one for the unused log[0]. For minX
            // 10 and maxX 19 this gives 11.
            int length = maxX - minX + 2;

            // Buffers only grow, and a smaller range reuses them. Existing span records are copied
            // over, so only the new tail is allocated.
            if (length > allocatedLength)
            {
                // With a mask, coverage goes to the mask surface and no line buffer is kept.
                previousLine = mask == null ? new byte[length] : null;
                MenuService[] spans = new MenuService[length];
                if (log == null)
                {
                    log = spans;
                }
                else
                {
                    System.Array.Copy(log, spans, log.Length);
                    log = spans;
                }

                for (int i = allocatedLength; i < length; i++)
                {
                    log[i] = new MenuService();
                }
                allocatedLength = length;
            }
            else if (previousLine == null && mask == null)
            {
                previousLine = new byte[allocatedLength];
            }

            lastLocalX = 2147483632;
            clipMinX = minX;
            spanCount = 0;
        }

        internal void ReplaceDockingPane(int x, int coverage)
        {
            if (logEnabled)
            {
                coverage = 255;
            }

            x -= clipMinX;

            if (maskSurface != null)
            {
                int index = maskSurface.GetIndexForPixel(x, currentLine, maskSurface.MaskBounds.X1 - clipMinX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
                maskSurface.GetMaskLine(x, currentLine)[index] = (byte)coverage;
            }
            else
            {
                previousLine[lineOffset + x] = (byte)coverage;
            }

            // A cell directly after the previous one extends the current span; any other cell
            // starts a new span. Cells at x 12 and 13 with clipMinX 10 give one span with
            // childSession 12, query 2 and firstId 2.
            if (x == lastLocalX + 1)
            {
                log[spanCount].firstId++;
            }
            else
            {
                spanCount++;
                log[spanCount].childSession = x + clipMinX;
                log[spanCount].firstId = 1;
                log[spanCount].query = x;
            }

            lastLocalX = x;
        }

        internal void SelectAddin(int x, int length, int coverage)
        {
            if (logEnabled)
            {
                coverage = 255;
            }

            x -= clipMinX;

            if (maskSurface != null)
            {
                int index = maskSurface.GetIndexForPixel(x, currentLine, maskSurface.MaskBounds.X1 - clipMinX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
                PathDesigner.PublishDatabase(maskSurface.GetMaskLine(x, currentLine), index, (byte)coverage, length);
            }
            else
            {
                PathDesigner.PublishDatabase(previousLine, lineOffset + x, (byte)coverage, length);
            }

            if (x == lastLocalX + 1)
            {
                log[spanCount].firstId += length;
            }
            else
            {
                spanCount++;

                log[spanCount].childSession = x + clipMinX;
                log[spanCount].firstId = length;
                log[spanCount].query = x;
            }

            // The run's last cell becomes the adjacency point, so a following cell at x + length
            // joins this span.
            lastLocalX = x + length - 1;
        }

        /// <summary>
        /// When currentValues is set, scales the coverage of every recorded span by the background
        /// mask line as (255 + a * b) &gt;&gt; 8. For a and b of 128 that is 16639 &gt;&gt; 8 = 64,
        /// while 255 and 255 stay 255 and 0 stays 0.
        /// </summary>
        internal void ToggleCondition(int line)
        {
            currentLine = line;
            if (currentValues != null)
            {
                if (maskSurface != null)
                {
                    for (int i = 1; i <= ViewComponent(); i++)
                    {
                        int mi = maskSurface.GetIndexForPixel(log[i].childSession, line, maskSurface.MaskBounds.X1, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
                        byte[] mline = maskSurface.GetMaskLine(log[i].childSession, line);
                        int li = currentValues.CheckAspect(log[i].childSession, line);
                        byte[] bgmline = currentValues.QuoteBitmap(line);

                        for (int j = 0; j < log[i].firstId; j++)
                        {
                            mline[mi + j] = (byte)((255 + mline[mi + j] * bgmline[li + j]) >> 8);
                        }
                    }
                }
                else
                {
                    for (int i = 1; i <= ViewComponent(); i++)
                    {
                        int li = currentValues.CheckAspect(log[i].childSession, line);
                        byte[] bgmline = currentValues.QuoteBitmap(line);

                        for (int j = 0; j < log[i].firstId; j++)
                        {
                            previousLine[lineOffset + log[i].query + j] = (byte)((255 + previousLine[lineOffset + log[i].query + j] * bgmline[li + j]) >> 8);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new line's span list without clearing the coverage buffers or the clip range.
        /// </summary>
        internal void ClearOutline(int line)
        {
            lastLocalX = 2147483632;
            spanCount = 0;
            currentLine = line;
        }

        internal int ClearDatabase
        {
            get
            {
                return currentLine;
            }
        }

        /// <summary>
        /// Returns the highest filled index in log, which callers iterate up to starting from 1.
        /// </summary>
        internal int ViewComponent()
        {
            return spanCount;
        }
    }
}
