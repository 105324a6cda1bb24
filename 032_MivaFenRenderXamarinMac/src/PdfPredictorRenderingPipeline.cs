/*
 * Adapts the AssemblyType drawing contract to several pixel storage layouts, and adds a reusable
 * list of nodes. Each subclass wraps one surface. It draws the spans of a line, a run of ARGB
 * pixels, or a rectangle copied from another surface. It subtracts the surface's Bounds origin
 * from coordinates and computes the byte or element offset for its layout. It then passes each row
 * to a per-format routine on the inherited childColor member. Subclasses that store fewer channels
 * than ARGB first repack pixels into a preallocated buffer. AddinQueue keeps a chain of
 * AssistantStack nodes that is rewound and overwritten instead of reallocated.
 */
using MivaFen.Rendering.RenderingSurfaces;
using System;
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Targets a gray surface stored as one byte array per row; pixels it passes on are gray, alpha
    /// byte pairs.
    /// </summary>
    internal class LineProvider : AssemblyType
    {
        PdfGray8StripRenderingSurface surface;
        /// <summary>
        /// Scratch space for up to BufferPixels pixels as gray, alpha pairs; CleanNode rewrites it
        /// from the start on each call, so count must not exceed BufferPixels.
        /// </summary>
        byte[] buffer;

        /// <summary>
        /// Capacity in pixels of the scratch buffer; at two bytes per pixel that is 131072 bytes.
        /// </summary>
        private const int BufferPixels = 65536;

        internal LineProvider(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;

            buffer = new byte[BufferPixels * 2];
        }

        /// <summary>
        /// Packs alpha into bits 8-15 and the plain average of red, green and blue into bits 0-7;
        /// 0x80FF0000 averages 255/3 = 85, giving 0x8055. The &amp; 0xFF masks keep a negative
        /// argb, whose right shift fills with sign bits, within one byte.
        /// </summary>
        internal override int DisposeResource(int argb)
        {
            byte alpha = (byte)((argb >> 24) & 0xFF);
            byte red = (byte)((argb >> 16) & 0xFF);
            byte green = (byte)((argb >> 8) & 0xFF);
            byte blue = (byte)(argb & 0xFF);

            byte gray = (byte)((red + green + blue) / 3);

            return (alpha << 8) | gray;
        }

        /// <summary>
        /// Draws every span of the line into row line.RegisterControl once ShowTreeNode has
        /// returned the span count. Spans run from index 1 through spanCount inclusive, so
        /// keywordsAvailable[0] is never drawn. As QueueAttribute's BlockCopy shows, variableID is
        /// the span's start x, categoryHeader its length and urlID the offset into
        /// line.currentVersion.
        /// </summary>
        internal override void ToggleDockingPane(LineSettings line)
        {
            int row = line.RegisterControl;

            int spanCount = line.ShowTreeNode();

            for (int i = 1; i <= spanCount; i++)
            {
                FileAttribute span = line.keywordsAvailable[i];

                // Both coordinates drop the Bounds origin because Bitmap row 0, column 0 holds
                // pixel (X1, Y1).
                childColor.ExtractTreeNode(this.surface.Bitmap[row - this.surface.Bounds.Y1], span.variableID - this.surface.Bounds.X1, span.categoryHeader, line.containerList, line.currentVersion, span.urlID);
            }
        }

        /// <summary>
        /// Writes count ARGB pixels starting at (x, y) after repacking them as gray, alpha pairs
        /// for the gray routine; mask and maskOffset pass through unchanged.
        /// </summary>
        internal override void CleanNode(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte alpha = (byte)((pixels[offset + i] >> 24) & 0xFF);
                byte red = (byte)((pixels[offset + i] >> 16) & 0xFF);
                byte green = (byte)((pixels[offset + i] >> 8) & 0xFF);
                byte blue = (byte)(pixels[offset + i] & 0xFF);

                // Same average as DisposeResource: red 30, green 60, blue 90 give 60.
                this.buffer[2 * i] = (byte)((red + green + blue) / 3);
                this.buffer[2 * i + 1] = alpha;
            }

            byte[][] rows = this.surface.Bitmap;

            this.childColor.ExtractTreeNode(rows[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, this.buffer, 0, mask, maskOffset);
        }

        /// <summary>
        /// Copies a width by height block from source at (sourceX, sourceY) to (destX, destY), one
        /// row per call; the source must be a MenuDesigner whose rows hold two bytes per pixel,
        /// hence sourceX * 2.
        /// </summary>
        internal override void ProcessTemplate(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            byte[][] sourceRows = ((MenuDesigner)source).Bitmap;

            int maskColumn = sourceX;

            // Multiplies the loop index when a mask row is picked: 0 keeps every row on one row, 1
            // walks the mask row by row.
            int maskRowStep = 0;

            byte[][] maskRows;

            // With no mask, one row of source.Width bytes set to 255 serves as fully opaque and is
            // read from column 0, so width must not exceed source.Width.
            if (mask == null)
            {
                maskX = 0;

                maskColumn = 0;

                maskRows = new byte[1][];

                maskRows[0] = new byte[source.Width];

                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                maskRowStep = 1;

                // A given mask is read at row i and column sourceX, so its row 0 pairs with the
                // first copied row, not with sourceY.
                maskRows = ((PdfGray8StripRenderingSurface)mask).Bitmap;
            }

            byte[][] destRows = this.surface.Bitmap;

            for (int i = 0; i < height; i++)
            {
                // The source row drops the source's own Bounds.Y1, the destination row this
                // surface's.
                this.childColor.ExtractTreeNode(destRows[i + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX * 2, maskRows[i * maskRowStep], maskColumn);
            }
        }
    }

    /// <summary>
    /// Targets a surface of int rows, so ARGB values go through unconverted and every offset counts
    /// whole pixels.
    /// </summary>
    internal class OptionsInfo : AssemblyType
    {
        PdfStripRenderingSurface<int> surface;

        internal OptionsInfo(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void ToggleDockingPane(LineSettings line)
        {
            int row = line.RegisterControl;

            int spanCount = line.ShowTreeNode();

            for (int i = 1; i <= spanCount; i++)
            {
                FileAttribute span = line.keywordsAvailable[i];

                childColor.UpdateView(this.surface.Bitmap[row - this.surface.Bounds.Y1], span.variableID - this.surface.Bounds.X1, span.categoryHeader, line.containerList, line.currentVersion, span.urlID);
            }
        }

        /// <summary>
        /// No scratch buffer is needed: the caller's pixels and offset go straight to the int
        /// routine.
        /// </summary>
        internal override void CleanNode(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            this.childColor.UpdateView(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, pixels, offset, mask, maskOffset);
        }

        internal override void ProcessTemplate(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            // The source must use the same int strip layout; sourceX is an element index, not a
            // byte offset.
            int[][] sourceRows = ((PdfStripRenderingSurface<int>)source).Bitmap;

            int maskColumn = sourceX;

            int maskRowStep = 0;

            byte[][] maskRows;

            if (mask == null)
            {
                maskX = 0;

                maskColumn = 0;

                maskRows = new byte[1][];

                maskRows[0] = new byte[source.Width];

                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                maskRowStep = 1;

                maskRows = ((PdfGray8StripRenderingSurface)mask).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                this.childColor.UpdateView(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX, maskRows[i * maskRowStep], maskColumn);
            }
        }
    }

    /// <summary>
    /// Targets a byte strip surface with three bytes per destination pixel, while the pixels it
    /// hands over carry four bytes each.
    /// </summary>
    internal class ToolbarEventArgs : AssemblyType
    {
        PdfStripRenderingSurface<byte> surface;
        byte[] buffer;

        /// <summary>
        /// At four bytes per pixel the buffer takes 262144 bytes.
        /// </summary>
        private const int BufferPixels = 65536;

        internal ToolbarEventArgs(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;

            buffer = new byte[BufferPixels * 4];
        }

        internal override void ToggleDockingPane(LineSettings line)
        {
            int row = line.RegisterControl;

            int spanCount = line.ShowTreeNode();

            for (int i = 1; i <= spanCount; i++)
            {
                FileAttribute span = line.keywordsAvailable[i];

                // The span start becomes a byte offset at three bytes per pixel.
                childColor.TestCommand(this.surface.Bitmap[row - this.surface.Bounds.Y1], (span.variableID - this.surface.Bounds.X1) * 3, span.categoryHeader, line.containerList, line.currentVersion, span.urlID);
            }
        }

        internal override void CleanNode(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // Reorders each ARGB int into R, G, B, A bytes: 0x80102030 becomes 0x10, 0x20,
                // 0x30, 0x80.
                this.buffer[4 * i + 3] = (byte)((pixels[offset + i] >> 24) & 0xFF);
                this.buffer[4 * i] = (byte)((pixels[offset + i] >> 16) & 0xFF);
                this.buffer[4 * i + 1] = (byte)((pixels[offset + i] >> 8) & 0xFF);
                this.buffer[4 * i + 2] = (byte)(pixels[offset + i] & 0xFF);
            }

            // Buffer offset is 0 because the repacking above always starts at the front of the
            // buffer.
            this.childColor.TestCommand(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, count, this.buffer, 0, mask, maskOffset);
        }

        internal override void ProcessTemplate(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            byte[][] sourceRows = ((PdfStripRenderingSurface<byte>)source).Bitmap;

            int maskColumn = sourceX;

            int maskRowStep = 0;

            byte[][] maskRows;

            if (mask == null)
            {
                maskX = 0;

                maskColumn = 0;

                maskRows = new byte[1][];

                maskRows[0] = new byte[source.Width];

                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                maskRowStep = 1;

                maskRows = ((PdfGray8StripRenderingSurface)mask).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                // Source rows hold four bytes per pixel (sourceX * 4), destination rows three; for
                // destX = X1 + 5 the destination offset is 15.
                this.childColor.TestCommand(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 3, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[i * maskRowStep], maskColumn);
            }
        }
    }

    /// <summary>
    /// Writes line spans as raw bytes into a gray strip surface and exposes that same surface as a
    /// mask.
    /// </summary>
    internal class QueueAttribute : AssemblyType
    {
        PdfGray8StripRenderingSurface surface;

        internal QueueAttribute(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }

        /// <summary>
        /// Returns the wrapped surface itself, so what is drawn here and the mask read later share
        /// one bitmap.
        /// </summary>
        internal override IMaskRenderingSurface CloneVector()
        {
            return surface;
        }

        internal override void ToggleDockingPane(LineSettings line)
        {
            int row = line.RegisterControl;

            int spanCount = line.ShowTreeNode();

            for (int i = 1; i <= spanCount; i++)
            {
                FileAttribute span = line.keywordsAvailable[i];

                // Copies categoryHeader bytes from line.currentVersion at urlID to the span start;
                // no per-format routine runs, so span bytes land in the mask unchanged.
                System.Buffer.BlockCopy(line.currentVersion, span.urlID, surface.Bitmap[row - surface.Bounds.Y1], span.variableID - surface.Bounds.X1, span.categoryHeader);
            }
        }
    }

    /// <summary>
    /// Targets one flat byte array at two bytes per pixel, so pixel (x, y) sits at ((y - Y1) *
    /// Width + (x - X1)) * 2.
    /// </summary>
    internal class MenuEventArgs : AssemblyType
    {
        PdfByteRenderingSurface surface;
        byte[] buffer;

        /// <summary>
        /// A quarter of the strip classes' capacity: 32768 bytes at two per pixel.
        /// </summary>
        private const int BufferPixels = 16384;

        internal MenuEventArgs(PdfByteRenderingSurface surface)
        {
            this.surface = surface;

            buffer = new byte[BufferPixels * 2];
        }

        /// <summary>
        /// Same gray and alpha packing as LineProvider.DisposeResource.
        /// </summary>
        internal override int DisposeResource(int argb)
        {
            byte alpha = (byte)((argb >> 24) & 0xFF);
            byte red = (byte)((argb >> 16) & 0xFF);
            byte green = (byte)((argb >> 8) & 0xFF);
            byte blue = (byte)(argb & 0xFF);

            byte gray = (byte)((red + green + blue) / 3);

            return (alpha << 8) | gray;
        }

        internal override void ToggleDockingPane(LineSettings line)
        {
            int row = line.RegisterControl;

            int spanCount = line.ShowTreeNode();

            for (int i = 1; i <= spanCount; i++)
            {
                FileAttribute span = line.keywordsAvailable[i];

                // With Bounds origin (10, 20), Width 100, row 22 and span start 15: ((22 - 20) *
                // 100 + (15 - 10)) * 2 = 410.
                childColor.RemoveXmlFile(this.surface.Bitmap, ((row - this.surface.Bounds.Y1) * this.surface.Width + (span.variableID - this.surface.Bounds.X1)) * 2, span.categoryHeader, line.containerList, line.currentVersion, span.urlID);
            }
        }

        internal override void CleanNode(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte alpha = (byte)((pixels[offset + i] >> 24) & 0xFF);
                byte red = (byte)((pixels[offset + i] >> 16) & 0xFF);
                byte green = (byte)((pixels[offset + i] >> 8) & 0xFF);
                byte blue = (byte)(pixels[offset + i] & 0xFF);

                this.buffer[2 * i] = (byte)((red + green + blue) / 3);
                this.buffer[2 * i + 1] = alpha;
            }

            this.childColor.RemoveXmlFile(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 2, count, this.buffer, 0, mask, maskOffset);
        }

        internal override void ProcessTemplate(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            byte[] sourceBytes = ((PdfByteRenderingSurface)source).Bitmap;

            int maskStart = sourceX;

            // Mask offset for row r is r * maskStride + maskStart, a flat mask of source.Width
            // bytes per row; with no mask both are 0, so every row reads the single opaque row
            // from its start.
            int maskStride = source.Width;

            byte[] maskBytes;

            if (mask == null)
            {
                maskX = 0;

                maskStart = 0;

                maskStride = 0;

                maskBytes = new byte[source.Width];

                for (int i = 0; i < maskBytes.Length; i++)
                {
                    maskBytes[i] = 255;
                }
            }
            else
            {
                // A given mask must use the flat PdfGray8RenderingSurface layout, unlike the strip
                // layout the other classes cast to.
                maskBytes = ((PdfGray8RenderingSurface)mask).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // Source and destination offsets both use the flat two-bytes-per-pixel formula,
                // each with its own Width and Bounds.
                this.childColor.RemoveXmlFile(this.surface.Bitmap, ((row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)) * 2, width, sourceBytes, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBytes, row * maskStride + maskStart);
            }
        }
    }

    /// <summary>
    /// Like MenuEventArgs, but the destination offset is not doubled: it holds one byte per pixel
    /// while the source and the repacked buffer use two.
    /// </summary>
    internal class Options : AssemblyType
    {
        PdfByteRenderingSurface surface;
        byte[] buffer;

        private const int BufferPixels = 16384;

        internal Options(PdfByteRenderingSurface surface)
        {
            this.surface = surface;

            buffer = new byte[BufferPixels * 2];
        }

        internal override int DisposeResource(int argb)
        {
            byte alpha = (byte)((argb >> 24) & 0xFF);
            byte red = (byte)((argb >> 16) & 0xFF);
            byte green = (byte)((argb >> 8) & 0xFF);
            byte blue = (byte)(argb & 0xFF);

            byte gray = (byte)((red + green + blue) / 3);

            return (alpha << 8) | gray;
        }

        internal override void ToggleDockingPane(LineSettings line)
        {
            int row = line.RegisterControl;

            int spanCount = line.ShowTreeNode();

            for (int i = 1; i <= spanCount; i++)
            {
                FileAttribute span = line.keywordsAvailable[i];

                // With the numbers used for MenuEventArgs, (2 * 100 + 5) gives offset 205, half of
                // 410.
                childColor.ExtractTreeNode(this.surface.Bitmap, (row - this.surface.Bounds.Y1) * this.surface.Width + (span.variableID - this.surface.Bounds.X1), span.categoryHeader, line.containerList, line.currentVersion, span.urlID);
            }
        }

        internal override void CleanNode(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte alpha = (byte)((pixels[offset + i] >> 24) & 0xFF);
                byte red = (byte)((pixels[offset + i] >> 16) & 0xFF);
                byte green = (byte)((pixels[offset + i] >> 8) & 0xFF);
                byte blue = (byte)(pixels[offset + i] & 0xFF);

                this.buffer[2 * i] = (byte)((red + green + blue) / 3);
                this.buffer[2 * i + 1] = alpha;
            }

            this.childColor.ExtractTreeNode(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), count, this.buffer, 0, mask, maskOffset);
        }

        internal override void ProcessTemplate(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            byte[] sourceBytes = ((PdfByteRenderingSurface)source).Bitmap;

            int maskStart = sourceX;

            int maskStride = source.Width;

            byte[] maskBytes;

            if (mask == null)
            {
                maskX = 0;

                maskStart = 0;

                maskStride = 0;

                maskBytes = new byte[source.Width];

                int i = 0;

                while (i < source.Width)
                {
                    maskBytes[i] = 255;

                    i++;
                }
            }
            else
            {
                maskBytes = ((PdfGray8RenderingSurface)mask).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // Only the source offset is doubled, since source pixels keep two bytes and
                // destination pixels one.
                this.childColor.ExtractTreeNode(this.surface.Bitmap, (row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1), width, sourceBytes, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBytes, row * maskStride + maskStart);
            }
        }
    }

    /// <summary>
    /// Reuses a chain of AssistantStack nodes linked through childColor: head is a sentinel,
    /// current the last node handed out.
    /// </summary>
    internal class AddinQueue
    {
        AssistantStack head;
        AssistantStack current;

        internal AddinQueue()
        {
            QuoteDomain();
        }

        /// <summary>
        /// Hands out the node after current, overwriting one left from an earlier pass or
        /// allocating one at the end of the chain, then makes it current. A reused node keeps its
        /// own childColor link, so nodes past current stay chained for later calls.
        /// </summary>
        internal AssistantStack RemoveXmlFile(int first, int second, int third, int fourth)
        {
            AssistantStack node = this.current.childColor;

            if (node == null)
            {
                node = new AssistantStack(first, second, third, fourth);

                this.current.childColor = node;
            }
            else
            {
                node.variableID = first;
                node.categoryHeader = second;
                node.urlID = third;
                node.parentKeywords = fourth;
                // Clears both reference fields so a reused node keeps no links from its earlier
                // use.
                node.activeUrl = null;
                node.firstAddress = null;
            }

            this.current = this.current.childColor;

            return node;
        }

        /// <summary>
        /// Rewinds to the sentinel so the next RemoveXmlFile calls overwrite existing nodes instead
        /// of allocating.
        /// </summary>
        internal void TestCommand()
        {
            current = head;
        }

        /// <summary>
        /// Discards the whole chain by starting a new sentinel that is also current; the
        /// constructor calls this, so head and current are never null.
        /// </summary>
        internal void QuoteDomain()
        {
            head = current = new AssistantStack(short.MaxValue, short.MaxValue, 0, 0);
        }
    }
}
