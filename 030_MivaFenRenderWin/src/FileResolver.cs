/*
 * Turns drawing callbacks from a StoreHelper-based renderer into XML elements written through an
 * XmlTextWriter. Each stroke, fill or clip element carries path data, an RGB color, an alpha and a
 * transform string. Coordinates go through displayMatrix, which starts as a page matrix built from
 * the page rectangle and rotation. It is replaced while a pattern cell is set up, restored from
 * pageMatrix afterwards, and shifted to a soft mask's origin in AttachPath. Clip methods leave
 * elements open and count them on the top of clipCount; LoadActivator pushes a counter and
 * DetachControl pops it and closes that many elements, so the two must pair up.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Blending;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    class FileResolver : StoreHelper
    {
        /// <summary>
        /// Page width after rotation: the rectangle's height when the page is turned a quarter
        /// turn, otherwise its width.
        /// </summary>
        private Double widthPage;
        private Double heightPage;

        /// <summary>
        /// Scratch target for ConvertToRgb (128 * 128 = 16384 bytes), written from offset 0; the
        /// stroke and fill writers read only its first three bytes as the RGB triple.
        /// </summary>
        private byte[] blendSpace;
        /// <summary>
        /// Device-space area used to clip shading and tiling bounds; DetachControl resets it to the
        /// full rotated page.
        /// </summary>
        private PdfVisualRectangle outputRectangle;

        /// <summary>
        /// Receives all output. Elements opened by ListImage and SortClient stay open here until
        /// DetachControl closes them.
        /// </summary>
        private XmlTextWriter xmlWriter;
        private PdfRendererSettings rendererSettings;

        /// <summary>
        /// One-element int arrays rather than ints, because Peek() on a Stack&lt;int&gt; would
        /// return a copy; an array lets the top counter be incremented in place.
        /// </summary>
        private System.Collections.Generic.Stack<int[]> clipCount;
        /// <summary>
        /// Suffix for clip ids. Only the constructor sets it and ListImage increments it, so ids
        /// written by one instance never repeat.
        /// </summary>
        private int maskCount;

        /// <summary>
        /// Matrix applied to every CTM before output. ClearClient and AttachPath replace it, and
        /// SelectMemory restores it from pageMatrix.
        /// </summary>
        private PdfMatrix displayMatrix;
        /// <summary>
        /// Copy of the page matrix that SelectMemory uses to undo a pattern's change to
        /// displayMatrix; AttachPath shifts it together with displayMatrix.
        /// </summary>
        private PdfMatrix pageMatrix;

        #region Constructors

        /// <summary>
        /// The page rectangle and rotation set the page size and both matrices; the base gets null.
        /// </summary>
        internal FileResolver(
            XmlTextWriter xmlWriter,
            PdfRendererSettings rendererSettings,
            PdfStandardRectangle pageRectangle,
            int rotation
            )
            : base(null)
        {
            this.rendererSettings = rendererSettings;
            this.xmlWriter = xmlWriter;

            // Only 0 and ±180 keep the orientation; every other value swaps the sides. For
            // example, a 612 x 792 rectangle with rotation 90 gives widthPage 792 and heightPage
            // 612.
            if (rotation == 0 || rotation == 180 || rotation == -180)
            {
                this.widthPage = pageRectangle.Width;
                this.heightPage = pageRectangle.Height;
            }
            else
            {
                this.widthPage = pageRectangle.Height;
                this.heightPage = pageRectangle.Width;
            }

            this.displayMatrix = ExitIcon(pageRectangle.LLX, pageRectangle.LLY, pageRectangle.URX, pageRectangle.URY, rotation);
            // pageMatrix starts as its own instance, so later changes to displayMatrix leave the
            // saved page transform untouched.
            this.pageMatrix = new PdfMatrix(displayMatrix);

            blendSpace = new byte[128 * 128];
            clipCount = new System.Collections.Generic.Stack<int[]>();

            // The constructor pushes a base counter, so ListImage and SortClient always have a
            // counter to Peek, even before any LoadActivator.
            clipCount.Push(new int[1]);
            maskCount = 0;

            this.outputRectangle = new PdfVisualRectangle(0, 0, widthPage, heightPage);
        }

        #endregion

        #region Public Methods

        #endregion

        #region Internal Properties

        #endregion

        #region Internal Methods

        /// <summary>
        /// Indexed by (int)state.LineCap in ExitTemplate, so cap values must be 0, 1 or 2.
        /// </summary>
        private static string[] lineCapNames = new string[3]
        {
            PartitionAttribute.ListMethod(29720),
            PartitionAttribute.ListMethod(29698),
            PartitionAttribute.ListMethod(29729)
        };

        /// <summary>
        /// Indexed by (int)state.LineJoin in ExitTemplate, so join values must be 0, 1 or 2.
        /// </summary>
        private static string[] lineJoinNames = new string[3]
        {
            PartitionAttribute.ListMethod(29687),
            PartitionAttribute.ListMethod(29698),
            PartitionAttribute.ListMethod(29709)
        };

        /// <summary>
        /// Indexed by bit 1 of activeId.Flags: index 0 when the bit is clear, index 1 when it is
        /// set.
        /// </summary>
        private static string[] fillRuleNames = new string[2]
        {
            PartitionAttribute.ListMethod(29742),
            PartitionAttribute.ListMethod(29757)
        };

        /// <summary>
        /// Builds the page-to-output matrix with the y axis flipped, so PDF's upward y becomes
        /// downward output y. The quarter turns add a ±90 degree rotation. The scale factors stay
        /// at 1, so no zoom is applied.
        /// </summary>
        internal PdfMatrix ExitIcon(double x1, double y1, double x2, double y2, int rotation)
        {
            Double resultScaleX = 1;
            Double resultScaleY = 1;

            PdfMatrix m = new PdfMatrix();

            // Only 0, ±90, ±180 and ±270 are handled; any other rotation falls through and returns
            // the matrix as constructed.
            switch (rotation)
            {
                case 0:
                    m.Translate(-x1, y2);
                    m.Scale(resultScaleX, -resultScaleY);
                    break;
                case 90:
                case -270:
                    m.Rotate(90);
                    m.Scale(resultScaleX, -resultScaleY);
                    m.Translate(-x1, -y1);
                    break;
                case 180:
                case -180:
                    // For a half turn, x is mirrored instead of y, and the translation uses the
                    // opposite corner (x2, y1).
                    m.Scale(-resultScaleX, +resultScaleY);
                    m.Translate(-x2, -y1);
                    break;
                case 270:
                case -90:
                    m.Rotate(-90);
                    m.Scale(resultScaleX, -resultScaleY);
                    m.Translate(-x2, -y2);
                    break;
            }

            return m;
        }

        #endregion

        #region StoreHelper Overrides

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void LoadActivator(PdfRenderingGraphicsState state)
        {
            // Pushes a fresh counter, so clip elements opened after this call are closed by the
            // DetachControl that pops it.
            base.LoadActivator(state);
            clipCount.Push(new int[1]);
            activeId = rootLog;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DetachControl(PdfRenderingGraphicsState state)
        {
            base.DetachControl(state);

            // The Count guard keeps an unmatched extra DetachControl from throwing on an empty
            // stack.
            if(clipCount.Count > 0)
            {
                int[] resultCount = clipCount.Pop();

                // Closes exactly the elements that ListImage and SortClient opened since the
                // matching push. For example, a counter of 2 writes two end elements.
                while(resultCount[0] > 0)
                {
                    this.xmlWriter.WriteEndElement();
                    resultCount[0]--;
                }
            }

            // Resets the clip area to the full rotated page, using the swapped sizes from the
            // constructor.
            outputRectangle = new PdfVisualRectangle(0, 0, widthPage, heightPage);
            activeId = rootLog;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CleanProcess(PdfRenderingGraphicsState state)
        {
            base.CleanProcess(state);
            activeId = rootLog;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ExitTemplate(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool stroke)
        {
            // Strokes are dropped entirely when graphics rendering is off, and the base call is
            // skipped too.
            if (!this.rendererSettings.RenderGraphics)
                return;

            PdfMatrix m;
            base.ExitTemplate(path, state, stroke);

            // Converts the current color to RGB in blendSpace; the color attribute below reads
            // bytes 0 to 2.
            this.activeId.ColorSpace.ConvertToRgb(this.activeId.Color, 0, this.blendSpace, 0);
            // Object transform = displayMatrix combined with the current CTM, written as one
            // transform attribute so the path data stays in user space.
            m = new PdfMatrix(this.displayMatrix);
            m.Multiply(this.activeId.CTM);

            this.xmlWriter.WriteStartElement(PartitionAttribute.ListMethod(28803));
            this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(28812), ExitAction(path));
            this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(28815), PartitionAttribute.ListMethod(28824));
            // This format call passes no culture; the byte values are integers.
            this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(28833), String.Format(PartitionAttribute.ListMethod(28846), (object)this.blendSpace[0], (object)this.blendSpace[1], (object)this.blendSpace[2]));
            // Alpha and line width use InvariantCulture so the decimal separator does not depend
            // on the machine's locale.
            this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(28891), String.Format(CultureInfo.InvariantCulture, PartitionAttribute.ListMethod(28920), new object[]{state.StrokeAlpha}));
            this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(28945), String.Format(CultureInfo.InvariantCulture, PartitionAttribute.ListMethod(28920), new object[]{state.LineWidth}));
            this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(28970), FileResolver.lineCapNames[(int)state.LineCap]);
            this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(28999), FileResolver.lineJoinNames[(int)state.LineJoin]);

            // A null or empty dash array writes neither the dash list nor the phase.
            if (state.DashPattern != null && state.DashPattern.Length > 0)
            {
                String str;
                int i;
                // The first value uses the plain number format. Each later value uses a second
                // format and is appended, so the list is built in order.
                str = String.Format(CultureInfo.InvariantCulture, PartitionAttribute.ListMethod(28920), new object[]{state.DashPattern[0]});

                for(i = 1; i < state.DashPattern.Length; i++)
                {
                    str += String.Format(CultureInfo.InvariantCulture, PartitionAttribute.ListMethod(29030), new object[]{state.DashPattern[i]});
                }

                this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(29057), str);
                this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(29090), String.Format(CultureInfo.InvariantCulture, PartitionAttribute.ListMethod(28920), new object[]{state.DashPhase}));
            }

            this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(29125), FormatTransform(m));

            this.xmlWriter.WriteEndElement();

            activeId = rootLog;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ProcessOutline(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillRule, bool clip)
        {
            // Skips the fill when graphics are off, unless this is a clip.
            if (!this.rendererSettings.RenderGraphics && !clip)
                return;

            // A clip is dropped when text rendering is off.
            if (!this.rendererSettings.RenderText && clip)
                return;

            PdfMatrix m;
            base.ProcessOutline(path, state, fillRule, clip);
            this.activeId.ColorSpace.ConvertToRgb(this.activeId.Color, 0, this.blendSpace, 0);
            m = new PdfMatrix(this.displayMatrix);
            m.Multiply(this.activeId.CTM);

            this.xmlWriter.WriteStartElement(PartitionAttribute.ListMethod(28803));
            this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(28812), ExitAction(path));
            this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(28815), String.Format(PartitionAttribute.ListMethod(28846), (object)this.blendSpace[0], (object)this.blendSpace[1], (object)this.blendSpace[2]));
            this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(29144), String.Format(CultureInfo.InvariantCulture, PartitionAttribute.ListMethod(28920), new object[]{state.FillAlpha}));
            // Picks the fill-rule name from bit 1 of Flags. For example, Flags = 6 gives (6 & 2)
            // >> 1 & 1 = 1, so index 1.
            this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(29169), FileResolver.fillRuleNames[((int)this.activeId.Flags & 2) >> 1 & 1]);
            this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(29125), this.FormatTransform(m));
            this.xmlWriter.WriteEndElement();
            activeId = rootLog;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ListImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillRule, bool clip)
        {
            // Computes the clip path and transform for both cases, but writes output only when
            // clip is false.
            base.ListImage(path, state, fillRule, clip);
            PdfMatrix m = new PdfMatrix(this.displayMatrix);
            m.Multiply(this.activeId.CTM);

            String clipCommand = ExitAction(path);

            if (!clip)
            {
                // Counts the element opened at the end of this block, so DetachControl can close
                // it later.
                clipCount.Peek()[0]++;
                // The id is a fixed prefix followed by the running counter, for example prefix +
                // "0", then prefix + "1".
                String clipId = PartitionAttribute.ListMethod(29188) + this.maskCount++;

                // The outer element holds the id and one child path with fill rule and transform;
                // both are closed right away.
                this.xmlWriter.WriteStartElement(PartitionAttribute.ListMethod(29188));
                this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(29205), clipId);

                this.xmlWriter.WriteStartElement(PartitionAttribute.ListMethod(28803));
                this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(28812), clipCommand);
                this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(29169), FileResolver.fillRuleNames[((int)this.activeId.Flags & 2) >> 1 & 1]);
                this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(29125), FormatTransform(m));
                this.xmlWriter.WriteEndElement();
                this.xmlWriter.WriteEndElement();

                // This element refers to the id through a prefix and suffix string and stays open.
                // It wraps everything drawn until the current counter is popped.
                this.xmlWriter.WriteStartElement(PartitionAttribute.ListMethod(29210));
                this.xmlWriter.WriteAttributeString(PartitionAttribute.ListMethod(29213), PartitionAttribute.ListMethod(29232) + clipId + PartitionAttribute.ListMethod(29243));
            }

            activeId = rootLog;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SortClient(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            base.SortClient(path, state);
            // Opens one more element and counts it on the top counter, so DetachControl closes it
            // along with the clip elements.
            clipCount.Peek()[0]++;
            this.xmlWriter.WriteStartElement(PartitionAttribute.ListMethod(29210));
            activeId = rootLog;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ListTextFile(GraphicShading shading, PdfRenderingGraphicsState state, bool stroke, bool clip)
        {
            // Shadings are skipped when graphics rendering is off, and also after the base call
            // when the shading has no color space.
            if (!this.rendererSettings.RenderGraphics)
                return;

            base.ListTextFile(shading, state, stroke, clip);
            if(shading.ColorSpace == null)
                return;

            PdfMatrix m = new PdfMatrix(displayMatrix);

            m.Multiply(shading.CTM);

            // Starts from the whole output area, cut to whole device pixels.
            BoundingBox bounds = new BoundingBox((int)outputRectangle.Left, (int)outputRectangle.Top, (int)(outputRectangle.Left + outputRectangle.Width), (int)(outputRectangle.Top + outputRectangle.Height));
            byte[] backgroundColor = null;

            // The background is converted only when the shading asks for it; otherwise
            // backgroundColor stays null and the surface is not pre-filled.
            if (shading.UseBackground)
            {
                backgroundColor = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, backgroundColor, 0);
            }

            // Only a well-formed bbox (x0 < x2 and y0 < y2) narrows the area. Otherwise the
            // shading covers the whole output rectangle.
            if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
            {
                double[] xrange = m.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                BoundingBox bboxBounds = new BoundingBox(xrange[0], xrange[1], xrange[2], xrange[3]);

                // If the device-space bbox does not overlap the output area, the intersection is
                // empty and nothing is drawn.
                bounds = BoundingBox.Intersect(bounds, bboxBounds);
                if (bounds.Width == 0 || bounds.Height == 0)
                    return;
            }

            // A translation by (-X1, -Y1) moves the clipped area to the origin, so the surface
            // only needs its width and height.
            PdfMatrix invertedMatrix = PdfMatrix.TranslatedMatrix(-bounds.X1, -bounds.Y1);
            double[] mshadingBox = invertedMatrix.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
            BoundingBox mshading = new BoundingBox(mshadingBox[0], mshadingBox[1], mshadingBox[2], mshadingBox[3]);

            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(mshading.Width, mshading.Height);

            // Combines the origin shift with the shading-to-device matrix, so shading coordinates
            // land directly in surface pixels.
            invertedMatrix.Multiply(m);

            if (backgroundColor != null)
            {
                // Packs an opaque ARGB pixel. For example, RGB (255, 128, 0) gives 0xFF000000 +
                // 0xFF0000 + 0x8000 + 0 = 0xFFFF8000; unchecked allows the high bit.
                int backPixVal = unchecked((int)0xFF000000 + (backgroundColor[0] << 16) + (backgroundColor[1] << 8) + (backgroundColor[2]));

                for (int i = 0; i < surface.Bitmap.Length; i++)
                {
                    surface.Bitmap[i] = backPixVal;
                }
            }

            // Dispatches on ShadingType, which is 0 when the key is missing. Types 1 to 5 are
            // drawn; 6, 7, 0 and any other value draw nothing.
            switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
            {
                case 1:
                    // Alpha is scaled to 0 to 255 with rounding. For example, 0.5 * 255 + 0.5 =
                    // 128.
                    ToolboxEventArgs.CleanSelection(shading, (PdfRenderingSurface)surface, invertedMatrix, (int)(this.activeId.Alpha * 255 + 0.5), 0);
                    break;
                case 2:
                    ToolboxEventArgs.ClearAction(shading, (PdfRenderingSurface)surface, invertedMatrix, (int)(this.activeId.Alpha * 255 + 0.5), 0);
                    break;
                case 3:
                    ToolboxEventArgs.DisconnectGroup(shading, (PdfRenderingSurface)surface, invertedMatrix, (int)(this.activeId.Alpha * 255 + 0.5), 0);
                    break;
                case 4:
                    ToolboxEventArgs.FreeSelection(shading, (PdfRenderingSurface)surface, invertedMatrix, (int)(this.activeId.Alpha * 255 + 0.5), 0);
                    break;
                case 5:
                    ToolboxEventArgs.BuildControl(shading, (PdfRenderingSurface)surface, invertedMatrix, (int)(this.activeId.Alpha * 255 + 0.5), 0);
                    break;
                case 6:
                case 7:
                    break;
            }

            activeId = rootLog;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SearchSelection(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Images are skipped when image rendering is off.
            if (!this.rendererSettings.RenderImages)
                return;

            base.SearchSelection(image, state);

            PdfMatrix m = new PdfMatrix(this.displayMatrix);
            m.Multiply(this.activeId.CTM);

            // The as cast yields null for a non-ImageRenderingSurface, which makes this member
            // access throw.
            PdfStream stream = ((image.Image as ImageRenderingSurface).VisualImage).ImageStream;

            activeId = rootLog;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CloseNode(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Also gated by RenderImages, like SearchSelection.
            if (!this.rendererSettings.RenderImages)
                return;

            base.CloseNode(image, state);
            PdfMatrix m = new PdfMatrix(this.displayMatrix);
            m.Multiply(this.activeId.CTM);

            this.activeId.ColorSpace.ConvertToRgb(this.activeId.Color, 0, this.blendSpace, 0);
            PdfStream stream = ((image.Image as ImageRenderingSurface).VisualImage).ImageStream;
            activeId = rootLog;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ClearClient(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            base.ClearClient(pattern, state);

            // Pattern space to output: the pattern matrix combined with the current displayMatrix.
            PdfMatrix m = new PdfMatrix(pattern.Matrix);

            m.Multiply(displayMatrix);

            double[] patternbox = pattern.Bbox;
            double[] patternBBoxXY = m.TransformRectangle(patternbox[0], patternbox[1], patternbox[2], patternbox[3]);

            // Rebases the transformed bbox to the origin, so it becomes (0, 0, width, height): the
            // target box for one tile.
            patternBBoxXY[2] -= patternBBoxXY[0];
            patternBBoxXY[0] = 0;
            patternBBoxXY[3] -= patternBBoxXY[1];
            patternBBoxXY[1] = 0;

            {
                patternbox = pattern.Bbox;

                // Maps the bbox to output space in two steps, through the pattern matrix and then
                // displayMatrix, to get the cell's placement on the page.
                double[] cellbox = pattern.Matrix.TransformRectangle(patternbox[0], patternbox[1], patternbox[2], patternbox[3]);

                cellbox = this.displayMatrix.TransformRectangle(cellbox[0], cellbox[1], cellbox[2], cellbox[3]);

                // The cell matrix maps the placed cell onto the origin-based tile box; combined
                // with displayMatrix, it becomes the new displayMatrix. SelectMemory later
                // restores it from pageMatrix.
                PdfMatrix c = this.ComputeCellMatrix(cellbox, patternBBoxXY);

                c.Multiply(this.displayMatrix);
                            
                double renderWidth = patternBBoxXY[2] - patternBBoxXY[0];
                double renderHeigth = patternBBoxXY[3] - patternBBoxXY[1];

                this.displayMatrix = c;
            }

            activeId = rootLog;
        }

        /// <summary>
        /// Axis-aligned mapping from cellbox onto patternBBoxXY. Scale is the ratio of box sizes,
        /// and translation moves the cell's left/top corner onto the target's. For example, cellbox
        /// (10, 20, 35, 70) and target (0, 0, 50, 100) give M11 = -50 / -25 = 2, M22 = -100 / -50 =
        /// 2, TX = 0 - 10 * 2 = -20, TY = 0 - 20 * 2 = -40, so (10, 20) maps to (0, 0) and (35, 70)
        /// to (50, 100).
        /// </summary>
        private PdfMatrix ComputeCellMatrix(double[] cellbox, double[] patternBBoxXY)
        {
            int left = 0;
            int top = 1;
            int right = 2;
            int buttom = 3;

            PdfMatrix resultMatrix = new PdfMatrix();

            double cellWidth = cellbox[left] - cellbox[right];
            // A cell narrower than 0.001 would divide by almost zero, so its scale is 1 instead.
            resultMatrix.M11 = Math.Abs(cellWidth) < 0.001f ? 1 : (patternBBoxXY[left] - patternBBoxXY[right]) / cellWidth;

            double cellHeight = cellbox[top] - cellbox[buttom];
            resultMatrix.M22 = Math.Abs(cellHeight) < 0.001f ? 1 : (patternBBoxXY[top] - patternBBoxXY[buttom]) / cellHeight;

            resultMatrix.TX = patternBBoxXY[left] - cellbox[left] * resultMatrix.M11;
            resultMatrix.TY = patternBBoxXY[top] - cellbox[top] * resultMatrix.M22;

            // No rotation or shear terms: only scale and offset are carried.
            resultMatrix.M12 = 0;
            resultMatrix.M21 = 0;

            return resultMatrix;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SelectMemory(GraphicPattern pattern)
        {
            base.SelectMemory(pattern);
            // Undoes the cell matrix installed by ClearClient.
            this.displayMatrix = new PdfMatrix(this.pageMatrix);
            activeId = rootLog;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AllocateDevice(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
        {
            if (!this.rendererSettings.RenderGraphics)
                return;

            base.AllocateDevice(path, state, matrix, stroke);

            // Stroke uses the stroke pattern, fill uses the fill pattern.
            GraphicPattern pattern = stroke ? state.StrokePattern : state.FillPattern;

            BoundingBox bounds = new BoundingBox((int)outputRectangle.Left, (int)outputRectangle.Top, (int)(outputRectangle.Left + outputRectangle.Width), (int)(outputRectangle.Top + outputRectangle.Height));

            // An empty output area means there are no tiles to cover.
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;

            // Uses pageMatrix, not displayMatrix, so the tiling grid is anchored to the page even
            // while a pattern cell matrix is installed.
            PdfMatrix m = new PdfMatrix(this.pageMatrix);
            m.Multiply(pattern.Matrix);

            // The pixel-grid path is used only when the bbox is exactly one step cell at the
            // origin and the matrix passes IsScaled or Is90Rotated.
            bool useOVerflow = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (m.IsScaled() || m.Is90Rotated());
            double[] patternBBoxXY = m.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double xStep = patternBBoxXY[2] - patternBBoxXY[0];
            double yStep = patternBBoxXY[3] - patternBBoxXY[1];

            // Tile size in whole device pixels, rounded up and at least 1, so the divisions below
            // never divide by zero.
            int ii = (int)Math.Ceiling(patternBBoxXY[2] - patternBBoxXY[0]);
            int jj = (int)Math.Ceiling(patternBBoxXY[3] - patternBBoxXY[1]);

            if (ii == 0)
                ii = 1;
            if (jj == 0)
                jj = 1;

            PdfMatrix n = new PdfMatrix(m);
            n.Invert();

            // Maps the output bounds back into pattern space to find which tile indices overlap
            // them.
            double[] XY = n.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);

            // Starts one tile earlier when a tile's right edge reaches past the left bound. For
            // example, XY[0] = 25, Bbox = (0, 0, 10, 10) and XStep 10 give i0 = floor(15 / 10) =
            // 1, and XY[2] = 47 gives i1 = ceil(47 / 10) = 5.
            int i0 = (int)Math.Floor((XY[0] - pattern.Bbox[2]) / pattern.XStep);
            int i1 = (int)Math.Ceiling((XY[2] - pattern.Bbox[0]) / pattern.XStep);
            int j0 = (int)Math.Floor((XY[1] - pattern.Bbox[3]) / pattern.YStep);
            int j1 = (int)Math.Ceiling((XY[3] - pattern.Bbox[1]) / pattern.YStep);
            if (useOVerflow)
            {
                // Recomputes the indices in integer pixels from the rounded tile origin.
                int startX = (int)Math.Round(m.TX);
                int startY = (int)Math.Round(m.TY);

                // Integer division truncates toward zero, so a negative offset is stepped down by
                // one to act as floor. For example, X1 = -5, startX = 0 and ii = 10 give 0, then
                // -1.
                i0 = (bounds.X1 - startX) / ii;
                if (bounds.X1 < startX)
                {
                    i0--;
                }
                // A right edge at or left of the origin is stepped down the same way. For example,
                // X2 = 0 gives 0 / 10 = 0, then -1.
                i1 = (bounds.X2 - startX) / ii;
                if (bounds.X2 <= startX)
                {
                    i1--;
                }

                j0 = (bounds.Y1 - startY) / jj;
                if (bounds.Y1 < startY)
                {
                    j0--;
                }
                j1 = (bounds.Y2 - startY) / jj;
                if (bounds.Y2 <= startY)
                {
                    j1--;
                }
            }

            // If the first tile's rounded device start still lies right of the left bound, one
            // more tile is added on the left; the same check is made for y below.
            if ((int)(m.TX + i0 * xStep + 0.5) > bounds.X1)
            {
                i0--;
            }
            if ((int)(m.TY + j0 * yStep + 0.5) > bounds.Y1)
            {
                j0--;
            }

            if (useOVerflow)
            {
                double tileWidth = pattern.XStep;
                double tileHeight = pattern.YStep;
                double alignStartX = m.TX;
                double alignStartY = m.TY;
            }

            // Total span of the tile grid in device pixels. For example, i0 = -1, i1 = 3 and ii =
            // 10 give 5 * 10 = 50.
            int width = (i1 - i0 + 1) * ii;
            int heigth = (j1 - j0 + 1) * jj;

            if (width > 0)
            {

            }

            activeId = rootLog;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AttachPath(double[] region, PdfRenderingGraphicsState state)
        {
            // Runs only when the state has a RegisterTreeNode; otherwise even the base call is
            // skipped.
            if (state.RegisterTreeNode != null)
            {
                base.AttachPath(region, state);

                // Expects DisplayItem to be an object array holding the soft mask at [0] and its
                // region as a double array at [1].
                Object[] stack = activeId.DisplayItem as Object[];

                GraphicSoftMask mask = stack[0] as GraphicSoftMask;
                double[] reg = stack[1] as double[];

                // Orders the corners, so a region given in either order yields the same rectangle.
                double minx = Math.Min(reg[0], reg[2]);
                double maxx = Math.Max(reg[0], reg[2]);
                double miny = Math.Min(reg[1], reg[3]);
                double maxy = Math.Max(reg[1], reg[3]);

                PdfPoint p1 = new PdfPoint(minx, miny);
                PdfPoint p2 = new PdfPoint(maxx, miny);
                PdfPoint p3 = new PdfPoint(minx, maxy);
                PdfPoint p4 = new PdfPoint(maxx, maxy);

                {
                    // All four corners are transformed, because a rotation or shear can move any
                    // corner to the extreme. The min and max below then give the axis-aligned
                    // device box.
                    p1 = activeId.CTM.TransformPoint(p1);
                    p2 = activeId.CTM.TransformPoint(p2);
                    p3 = activeId.CTM.TransformPoint(p3);
                    p4 = activeId.CTM.TransformPoint(p4);
                }

                p1 = displayMatrix.TransformPoint(p1);
                p2 = displayMatrix.TransformPoint(p2);
                p3 = displayMatrix.TransformPoint(p3);
                p4 = displayMatrix.TransformPoint(p4);

                double bminx = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
                double bminy = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));

                double bmaxx = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
                double bmaxy = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

                BoundingBox bounds = new BoundingBox(bminx, bminy, bmaxx, bmaxy);

                if (bounds.Width > 0 && bounds.Height > 0)
                {
                    // Stores the mask bounds in whole device units on the mask.
                    mask.Bounds = new int[]{bounds.X1, bounds.Y1, bounds.X2, bounds.Y2};

                    // Shifts the output origin to the mask's top-left corner, so the mask's
                    // content draws starting at (0, 0). pageMatrix follows, so a later
                    // SelectMemory keeps the shift.
                    displayMatrix = new PdfMatrix(displayMatrix);
                    displayMatrix.TX -= bounds.X1;
                    displayMatrix.TY -= bounds.Y1;

                    pageMatrix = new PdfMatrix(displayMatrix);
                }

                if (mask.Luminosity)
                {
                    if (mask.Canvas != null)
                    {
                        PdfColorSpace cs = (mask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
                        // A transparency group without its own color space falls back to gray for
                        // the backdrop color.
                        cs = cs == null ? new PdfGrayColorSpace() : cs;

                        byte[] color = new byte[3];
                        cs.ConvertToRgb(mask.BackdropColor, 0, color, 0);
                    }
                }

                activeId = rootLog;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void EnableEditor(PdfRenderingGraphicsState state)
        {
            // Like AttachPath, this does nothing at all without a RegisterTreeNode.
            if(state.RegisterTreeNode != null)
            {
                base.EnableEditor(state);

                object stackObject = state.RegisterTreeNode.Canvas;

                activeId = rootLog;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UncheckConfig(PdfRenderingGraphicsState state)
        {
            base.UncheckConfig(state);
            activeId = rootLog;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void JoinActivator(double[] box, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.JoinActivator(box, matrix, state, group);
            activeId = rootLog;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AttachActivator(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.AttachActivator(state, group);
            activeId = rootLog;
        }


        /// <summary>
        /// Serializes a path's operator bytes as text, reading OperatorsCount operators from
        /// OperatorsStart and consuming coordinates from PointsStart. cx and cy track the current
        /// point for the curve forms that reuse it. Operator values outside 0 to 5 append nothing
        /// and consume no points, so the points that follow would be misread. For example,
        /// operators 0, 1, 5 with points (0, 0, 10, 0) give two formatted pairs and then the fixed
        /// token.
        /// </summary>
        internal static String ExitAction(GraphicPath path)
        {
            int i;
            double cx = 0, cy = 0;

            StringBuilder sb = new StringBuilder();

            double[] points = path.Points;
            int pathIndex = path.PointsStart;

            byte[] operators = path.Operators;
            int opIndex = path.OperatorsStart;
            int opMaxCount = path.OperatorsCount + opIndex;

            for (i = opIndex; i < opMaxCount; i++)
            {
                switch (operators[i])
                {
                    case 0:
                        // Formats both values before advancing pathIndex, so each value is read
                        // once and then becomes the current point.
                        sb.AppendFormat(CultureInfo.InvariantCulture, PartitionAttribute.ListMethod(29246), points[pathIndex], points[pathIndex + 1]);
                        cx = points[pathIndex++];
                        cy = points[pathIndex++];
                        break;
                    case 1:
                        sb.AppendFormat(CultureInfo.InvariantCulture, PartitionAttribute.ListMethod(29299), points[pathIndex], points[pathIndex + 1]);

                        cx = points[pathIndex++];
                        cy = points[pathIndex++];
                        break;
                    case 2:
                        // Full curve: three points (six values); the last pair becomes the current
                        // point.
                        sb.AppendFormat(CultureInfo.InvariantCulture, PartitionAttribute.ListMethod(29352), new object[6] {points[pathIndex], points[pathIndex + 1], points[pathIndex + 2], points[pathIndex + 3], points[pathIndex + 4], points[pathIndex + 5]});
                        cx = points[pathIndex + 4];
                        cy = points[pathIndex + 5];
                        pathIndex += 6;
                        break;
                    case 3:
                        // Four values: the current point is written as the first control point, so
                        // the output still has six values in the same format.
                        sb.AppendFormat(CultureInfo.InvariantCulture, PartitionAttribute.ListMethod(29352), new object[6] {cx, cy, points[pathIndex], points[pathIndex + 1], points[pathIndex + 2], points[pathIndex + 3]});
                        cx = points[pathIndex + 2];
                        cy = points[pathIndex + 3];
                        pathIndex += 4;
                        break;
                    case 4:
                        // Four values: the end point is repeated as the second control point.
                        sb.AppendFormat(CultureInfo.InvariantCulture, PartitionAttribute.ListMethod(29352), new object[6] {points[pathIndex], points[pathIndex + 1], points[pathIndex + 2], points[pathIndex + 3], points[pathIndex + 2], points[pathIndex + 3]});
                        cx = points[pathIndex + 2];
                        cy = points[pathIndex + 3];
                        pathIndex += 4;
                        break;
                    case 5:
                        // Appends a fixed token; it consumes no points and leaves the current
                        // point unchanged.
                        sb.Append(PartitionAttribute.ListMethod(29510));
                        break;
                }
            }

            return sb.ToString();
        }

        private static String FormatTransform(PdfMatrix matrix)
        {
            // Writes the six affine terms in the order M11, M12, M21, M22, TX, TY, with
            // InvariantCulture so the number format does not depend on locale.
            return String.Format(CultureInfo.InvariantCulture, PartitionAttribute.ListMethod(29515), new object[]{matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY});
        }
        #endregion
    }
}
