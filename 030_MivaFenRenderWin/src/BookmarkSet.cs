/*
 * Writes a page's drawing operations as XML markup through an XmlTextWriter. The constructor
 * derives the page size from the media box and rotation, and builds the base page matrix with
 * FreePackage. Each stroke, fill or clip call combines that matrix with the current CTM from the
 * inherited state and writes a Path element whose Data comes from ResolveVector and whose
 * RenderTransform comes from FormatPlugin. Clip calls can leave elements open: a stack holds one
 * counter per nesting level, and UncheckTextFile closes that many elements, so RegisterOutline and
 * UncheckTextFile must come in pairs around nested content. Most overrides that reach their end
 * assign keywords to syncObjectLength.
 */
#undef DEBUG

#undef TRACE

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// The xps canvas.
    /// </summary>
    internal class BookmarkSet : PaneType
    {
        #region Private Fields

        /// <summary>
        /// The _current ctm.
        /// </summary>
        private PdfMatrix activeManager;

        /// <summary>
        /// The page width.
        /// </summary>
        private double captionSet;

        /// <summary>
        /// The counts of open elements per nesting level.
        /// </summary>
        private Stack<int[]> parentMessage;

        /// <summary>
        /// The _page.
        /// </summary>
        private PdfVisualRectangle outputDisposed;

        /// <summary>
        /// The _previous ctm.
        /// </summary>
        private PdfMatrix previousNode;

        /// <summary>
        /// The _rgb buffer.
        /// </summary>
        private byte[] variableHeader;

        /// <summary>
        /// The _page height.
        /// </summary>
        private double parentWrapper;

        /// <summary>
        /// The _settings.
        /// </summary>
        private PdfRendererSettings nodeAvailable;

        /// <summary>
        /// The _uri id.
        /// </summary>
        private int firstKeywords;

        /// <summary>
        /// The _xml writer.
        /// </summary>
        private XmlTextWriter dataList;

        /// <summary>
        /// The line join names.
        /// </summary>
        private static string[] joinMap = new string[] { "", "", "" };

        /// <summary>
        /// The line cap names.
        /// </summary>
        private static string[] capMap = new string[] { "", "", "" };

        /// <summary>
        /// The fill rule names.
        /// </summary>
        private static string[] windingRules = new string[] { "", "" };

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BookmarkSet" /> class.
        /// </summary>
        /// <param name="xmlWriter">
        /// The xml writer.
        /// </param>
        /// <param name="rendererSettings">
        /// The renderer settings.
        /// </param>
        /// <param name="mediabox">
        /// The mediabox.
        /// </param>
        /// <param name="pageRotation">
        /// The page rotation.
        /// </param>
        internal BookmarkSet(XmlTextWriter xmlWriter, PdfRendererSettings rendererSettings, PdfStandardRectangle mediabox, int pageRotation) : base(null)
        {
            this.nodeAvailable = rendererSettings;
            this.dataList = xmlWriter;

            // Only 0 and ±180 keep the box orientation. Every other value, including 90, 270 and
            // values outside the switch in FreePackage, swaps the sides. For example, a 612 by 792
            // box rotated 90 gives width 792 and height 612.
            if (pageRotation == 0 || pageRotation == 180 || pageRotation == -180)
            {
                this.captionSet = mediabox.Width;
                this.parentWrapper = mediabox.Height;
            }
            else
            {
                this.captionSet = mediabox.Height;
                this.parentWrapper = mediabox.Width;
            }

            // The upper-right corner goes into FreePackage's width and height parameters, so its
            // translations use URX and URY as given.
            this.activeManager = this.FreePackage(mediabox.LLX, mediabox.LLY, mediabox.URX, mediabox.URY, pageRotation);
            // previousNode starts from the page matrix, so pattern tiling and drawing share one
            // origin until ShowDialog changes activeManager alone.
            this.previousNode = new PdfMatrix(this.activeManager);
            this.variableHeader = new byte[16384];
            this.parentMessage = new Stack<int[]>();
            // Base level counter, so ViewStore and UnregisterActivator always find a level to Peek
            // even before any RegisterOutline.
            this.parentMessage.Push(new int[1]);
            this.firstKeywords = 0;
            // Device bounds start as the full rotated page anchored at the origin.
            this.outputDisposed = new PdfVisualRectangle(0.0, 0.0, this.captionSet, this.parentWrapper);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the page transformation matrix for the given page box and rotation.
        /// </summary>
        /// <param name="x">
        /// The x.
        /// </param>
        /// <param name="y">
        /// The y.
        /// </param>
        /// <param name="width">
        /// The width.
        /// </param>
        /// <param name="height">
        /// The height.
        /// </param>
        /// <param name="rotate">
        /// The rotate.
        /// </param>
        /// <returns>
        /// The page transformation matrix.
        /// </returns>
        internal PdfMatrix FreePackage(double x, double y, double width, double height, int rotate)
        {
            // Both scales stay 1, so the matrix only flips axes, rotates and translates; it never
            // resizes.
            var scaleX = 1.0;
            var scaleY = 1.0;
            var ctm = new PdfMatrix();

            // Rotation values outside the listed cases match no branch and return the matrix as it
            // was constructed, with no flip or shift.
            switch (rotate)
            {
                case 0:
                    // An unrotated page combines a shift by -x and by height with a y flip,
                    // turning upward y into downward y.
                    ctm.Translate(-x, height);
                    ctm.Scale(scaleX, -scaleY);
                    break;

                case 90:
                case -270:
                    ctm.Rotate(90);
                    ctm.Scale(scaleX, -scaleY);
                    ctm.Translate(-x, -y);
                    break;

                case 180:
                case -180:
                    // For 180 degrees the x axis is flipped instead, and the shift uses the
                    // upper-right x passed in as width.
                    ctm.Scale(-scaleX, scaleY);
                    ctm.Translate(-width, -y);
                    break;

                case 270:
                case -90:
                    ctm.Rotate(-90);
                    ctm.Scale(scaleX, -scaleY);
                    ctm.Translate(-width, -height);
                    break;
            }

            return ctm;
        }

        /// <summary>
        /// Opens a new nesting level.
        /// </summary>
        /// <param name="graphicsState">
        /// The graphics state.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterOutline(PdfRenderingGraphicsState graphicsState)
        {
            // The new counter is pushed after the base call, so clips recorded inside this group
            // count toward the new level, not its parent.
            base.RegisterOutline(graphicsState);
            this.parentMessage.Push(new int[1]);
            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// Closes the current nesting level and its open elements.
        /// </summary>
        /// <param name="graphicsState">
        /// The graphics state.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckTextFile(PdfRenderingGraphicsState graphicsState)
        {
            base.UncheckTextFile(graphicsState);

            // The guard keeps an unmatched close from popping an empty stack, which would throw
            // InvalidOperationException.
            if (this.parentMessage.Count > 0)
            {
                var openElements = this.parentMessage.Pop();
                // Writes one end element for each element the level left open, such as the
                // PageLink elements opened by UnregisterActivator.
                while (openElements[0] > 0)
                {
                    this.dataList.WriteEndElement();
                    openElements[0]--;
                }
            }

            // Closing a level restores the full-page device bounds for later pattern and shading
            // fills.
            this.outputDisposed = new PdfVisualRectangle(0.0, 0.0, this.captionSet, this.parentWrapper);
            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// The join activator.
        /// </summary>
        /// <param name="graphicsState">
        /// The graphics state.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinActivator(PdfRenderingGraphicsState graphicsState)
        {
            base.JoinActivator(graphicsState);
            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// The close assistant.
        /// </summary>
        /// <param name="graphicsState">
        /// The graphics state.
        /// </param>
        /// <param name="luminosity">
        /// The luminosity.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseAssistant(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup luminosity)
        {
            base.CloseAssistant(graphicsState, luminosity);
            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// The clear directory.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="graphicsState">
        /// The graphics state.
        /// </param>
        /// <param name="patternMatrix">
        /// The pattern matrix.
        /// </param>
        /// <param name="stroke">
        /// The stroke.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearDirectory(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfMatrix patternMatrix, bool stroke)
        {
            if (!this.nodeAvailable.RenderGraphics)
            {
                return;
            }

            base.ClearDirectory(path, graphicsState, patternMatrix, stroke);

            // The stroke flag chooses which tiling pattern applies: the stroke pattern or the fill
            // pattern.
            var shadingPattern = stroke ? graphicsState.StrokePattern : graphicsState.FillPattern;

            // Device bounds are truncated to integers. A box with zero or negative width or height
            // ends the call before any tiling work.
            var bounds = new BoundingBox(
                (int)this.outputDisposed.Left, 
                (int)this.outputDisposed.Top, 
                (int)(this.outputDisposed.Left + this.outputDisposed.Width), 
                (int)(this.outputDisposed.Top + this.outputDisposed.Height));
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            // The pattern space is the base tiling matrix combined with the pattern's own matrix.
            PdfMatrix patterMatrixTwo = new PdfMatrix(this.previousNode);
            patterMatrixTwo.Multiply(shadingPattern.Matrix);

            double[] bbox;
            bool simpleMatrix = false;
            // A cell whose box starts at the origin and spans exactly one step on each axis is
            // simple when the matrix is scaled, or when it is unscaled but rotated by 90 degrees.
            // Only simple cells take the integer tile path below.
            if (shadingPattern.Bbox[0] == 0 && shadingPattern.Bbox[1] == 0 && shadingPattern.Bbox[2] == shadingPattern.XStep
                && shadingPattern.Bbox[3] == shadingPattern.YStep)
            {
                if (!patterMatrixTwo.IsScaled())
                {
                    simpleMatrix = patterMatrixTwo.Is90Rotated();
                }
                else
                {
                    simpleMatrix = true;
                }
            }

            // The cell's device-space extent, measured on the transformed box.
            bbox = patterMatrixTwo.TransformRectangle(shadingPattern.Bbox[0], shadingPattern.Bbox[1], shadingPattern.Bbox[2], shadingPattern.Bbox[3]);
            var patternWidth = bbox[2] - bbox[0];
            var patternHeight = bbox[3] - bbox[1];

            // Rounding up and a floor of 1 keep the integer divisions in the simple path from
            // dividing by zero.
            int width = (int)Math.Ceiling(bbox[2] - bbox[0]);
            int height = (int)Math.Ceiling(bbox[3] - bbox[1]);
            if (width == 0)
            {
                width = 1;
            }

            if (height == 0)
            {
                height = 1;
            }

            PdfMatrix invpm = new PdfMatrix(patterMatrixTwo);
            invpm.Invert();

            // Maps the device bounds back into pattern space, so the tile range can be computed in
            // cell units.
            double[] invBbox = invpm.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);

            // Subtracting the cell's far edge includes tiles that only partly overlap the bounds.
            // For example, with XStep 10, a box from 0 to 10 and a left edge of 25, minx is (25 -
            // 10) / 10 = 1.5, which floors to tile 1.
            double minx = (invBbox[0] - shadingPattern.Bbox[2]) / shadingPattern.XStep;
            double maxx = (invBbox[2] - shadingPattern.Bbox[0]) / shadingPattern.XStep;
            double miny = (invBbox[1] - shadingPattern.Bbox[3]) / shadingPattern.YStep;
            double maxy = (invBbox[3] - shadingPattern.Bbox[1]) / shadingPattern.YStep;

            var patternMinxBase = (int)Math.Floor(minx);
            var patternMaxxBase = (int)Math.Ceiling(maxx);
            var patternMinyBase = (int)Math.Floor(miny);
            var patternMaxyBase = (int)Math.Ceiling(maxy);

            // Recomputes the tile range in whole pixels from the rounded translation. C# integer
            // division truncates toward zero, so each decrement turns it into a floor. For
            // example, X1 = 5, tx = 20 and width 10 give -15 / 10 = -1, and the decrement makes it
            // -2.
            if (simpleMatrix)
            {
                var tx = (int)Math.Round(patterMatrixTwo.TX);
                var ty = (int)Math.Round(patterMatrixTwo.TY);
                patternMinxBase = (bounds.X1 - tx) / width;
                if (bounds.X1 < tx)
                {
                    patternMinxBase--;
                }

                patternMaxxBase = (bounds.X2 - tx) / width;
                if (bounds.X2 <= tx)
                {
                    patternMaxxBase--;
                }

                patternMinyBase = (bounds.Y1 - ty) / height;
                if (bounds.Y1 < ty)
                {
                    patternMinyBase--;
                }

                patternMaxyBase = (bounds.Y2 - ty) / height;
                if (bounds.Y2 <= ty)
                {
                    patternMaxyBase--;
                }
            }

            // Steps back one more tile when the rounded left or top edge of the first tile would
            // start past the bounds, so the first column and row are covered.
            if ((int)(patterMatrixTwo.TX + patternMinxBase * patternWidth + 0.5) > bounds.X1)
            {
                patternMinxBase--;
            }

            if ((int)(patterMatrixTwo.TY + patternMinyBase * patternHeight + 0.5) > bounds.Y1)
            {
                patternMinyBase--;
            }

            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// The stroke path.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="graphicsState">
        /// The graphics state.
        /// </param>
        /// <param name="stroke">
        /// The stroke.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddFunction(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, bool stroke)
        {
            // Strokes are written only when graphics rendering is enabled.
            if (!this.nodeAvailable.RenderGraphics)
            {
                return;
            }

            base.AddFunction(path, graphicsState, stroke);

            // The current color is converted into the shared buffer before any attribute reads it.
            this.syncObjectLength.ColorSpace.ConvertToRgb(this.syncObjectLength.Color, 0, this.variableHeader, 0);
            var pathTwo = new PdfMatrix(this.activeManager);
            pathTwo.Multiply(this.syncObjectLength.CTM);

            this.dataList.WriteStartElement("Path");
            this.dataList.WriteAttributeString("Data", ResolveVector(path));
            this.dataList.WriteAttributeString("Fill", "none");
            // Writes an opaque colour: "#ff" followed by two lowercase hex digits per channel. For
            // example, RGB 255, 128, 0 becomes "#ffff8000".
            this.dataList.WriteAttributeString("Stroke", string.Format("#ff{0:x2}{1:x2}{2:x2}", this.variableHeader[0], this.variableHeader[1], this.variableHeader[2]));

            this.dataList.WriteAttributeString("StrokeMiterLimit", string.Format(CultureInfo.InvariantCulture, "{0:#,0.########}", graphicsState.StrokeAlpha));
            // The "#,0.########" format uses invariant group separators and up to eight decimals.
            // For example, 1234.5 becomes "1,234.5", unlike the matrix and path coordinates, which
            // have no separators.
            this.dataList.WriteAttributeString("StrokeThickness", string.Format(CultureInfo.InvariantCulture, "{0:#,0.########}", graphicsState.LineWidth));
            // The enum values are cast to integers and used directly as indices into the name
            // tables.
            this.dataList.WriteAttributeString("StrokeEndLineCap", capMap[(int)graphicsState.LineCap]);
            this.dataList.WriteAttributeString("StrokeLineJoin", joinMap[(int)graphicsState.LineJoin]);

            // Dash attributes are written only for a non-null, non-empty pattern. For example, [3,
            // 2] with phase 1 gives "3,2" and "1".
            if (graphicsState.DashPattern != null)
            {
                if (graphicsState.DashPattern.Length > 0)
                {
                    var dashArray = string.Format(CultureInfo.InvariantCulture, "{0:#,0.########}", graphicsState.DashPattern[0]);

                    for (int i = 1; i < graphicsState.DashPattern.Length; i++)
                    {
                        dashArray += string.Format(CultureInfo.InvariantCulture, ",{0:#,0.########}", graphicsState.DashPattern[i]);
                    }

                    this.dataList.WriteAttributeString("StrokeDashArray", dashArray);
                    this.dataList.WriteAttributeString("StrokeDashOffset", string.Format(CultureInfo.InvariantCulture, "{0:#,0.########}", graphicsState.DashPhase));
                }
            }

            // The transform combines the page matrix with the current CTM, so the path data stays
            // in user space.
            this.dataList.WriteAttributeString("RenderTransform", FormatPlugin(pathTwo));
            this.dataList.WriteEndElement();

            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// The fill path.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="graphicsState">
        /// The graphics state.
        /// </param>
        /// <param name="fillMode">
        /// The fill mode.
        /// </param>
        /// <param name="stroke">
        /// The stroke.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OrderReference(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool stroke)
        {
            // A fill with stroke false needs RenderGraphics. A fill with stroke true needs
            // RenderText instead.
            if (!this.nodeAvailable.RenderGraphics && !stroke)
            {
                return;
            }

            if (!this.nodeAvailable.RenderText && stroke)
            {
                return;
            }

            base.OrderReference(path, graphicsState, fillMode, stroke);

            this.syncObjectLength.ColorSpace.ConvertToRgb(this.syncObjectLength.Color, 0, this.variableHeader, 0);
            var pathTwo = new PdfMatrix(this.activeManager);
            pathTwo.Multiply(this.syncObjectLength.CTM);

            this.dataList.WriteStartElement("Path");
            this.dataList.WriteAttributeString("Data", ResolveVector(path));
            this.dataList.WriteAttributeString("Fill", string.Format("#ff{0:x2}{1:x2}{2:x2}", this.variableHeader[0], this.variableHeader[1], this.variableHeader[2]));
            this.dataList.WriteAttributeString("FillOpacity", string.Format(CultureInfo.InvariantCulture, "{0:#,0.########}", graphicsState.FillAlpha));
            // Bit 1 of the flags picks the fill rule. For example, flags 6 give (6 & 2) >> 1 = 1,
            // and flags 4 give 0.
            this.dataList.WriteAttributeString("FillRule", windingRules[((int)this.syncObjectLength.Flags & 0x02) >> 1]);
            this.dataList.WriteAttributeString("RenderTransform", FormatPlugin(pathTwo));
            this.dataList.WriteEndElement();

            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        ///     The expand menu.
        /// </summary>
        /// <param name="clip">
        /// The clip.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitMenu(GraphicPattern clip)
        {
            base.SplitMenu(clip);
            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// The clip path.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="graphicsState">
        /// The graphics state.
        /// </param>
        /// <param name="fillMode">
        /// The fill mode.
        /// </param>
        /// <param name="stroke">
        /// The stroke.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterActivator(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool stroke)
        {
            base.UnregisterActivator(path, graphicsState, fillMode, stroke);

            var pathTwo = new PdfMatrix(this.activeManager);
            pathTwo.Multiply(this.syncObjectLength.CTM);
            var pathData = ResolveVector(path);

            if (!stroke)
            {
                // The count rises before the writes, matching the PageLink element that is left
                // open below.
                this.parentMessage.Peek()[0] += 1;
                // The id uses the counter's value before the increment, so the first clip is
                // "uri0".
                var resourceId = "uri" + this.firstKeywords++;
                // The uri element holds the clip Path and is closed straight away; only the
                // PageLink that follows stays open.
                this.dataList.WriteStartElement("uri");
                this.dataList.WriteAttributeString("NavigateUri", resourceId);
                
                this.dataList.WriteStartElement("Path");
                this.dataList.WriteAttributeString("Data", pathData);
                this.dataList.WriteAttributeString("FillRule", windingRules[((int)this.syncObjectLength.Flags & 0x02) >> 1]);
                this.dataList.WriteAttributeString("RenderTransform", FormatPlugin(pathTwo));
                this.dataList.WriteEndElement();

                this.dataList.WriteEndElement();

                // PageLink stays open so that later content nests inside it. UncheckTextFile
                // closes it through the level counter.
                this.dataList.WriteStartElement("PageLink");
                this.dataList.WriteAttributeString("URI", "file://" + resourceId + ".fpage");
            }

            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// The merge stop.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="graphicsState">
        /// The graphics state.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewStore(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState)
        {
            base.ViewStore(path, graphicsState);
            // Raises the open-element count without writing an element here, so the next
            // UncheckTextFile writes one more end element for this level.
            this.parentMessage.Peek()[0] += 1;
            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// Maps the pattern cell onto the current transformation.
        /// </summary>
        /// <param name="pattern">
        /// The pattern.
        /// </param>
        /// <param name="graphicsState">
        /// The graphics state.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowDialog(GraphicPattern pattern, PdfRenderingGraphicsState graphicsState)
        {
            base.ShowDialog(pattern, graphicsState);

            var patternMatrix = new PdfMatrix(pattern.Matrix);
            // Combines the pattern matrix with the page matrix to find where the cell box lands on
            // the page.
            patternMatrix.Multiply(this.activeManager);

            double[] bbox = pattern.Bbox;
            double[] target = patternMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            // Moves the transformed box to the origin and keeps its size. For example, (10, 20,
            // 40, 60) becomes (0, 0, 30, 40).
            target[2] = target[2] - target[0];
            target[0] = 0;
            target[3] = target[3] - target[1];
            target[1] = 0;

            // The source box is the cell box transformed first by the pattern matrix and then by
            // the page matrix.
            bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            bbox = this.activeManager.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

            // The mapping from the source box to the origin-based target, combined with the page
            // matrix, replaces activeManager. Later drawing then lands in the cell's own space,
            // while previousNode is left as it was.
            var matrix = this.UncheckPane(bbox, target);
            matrix.Multiply(this.activeManager);

            this.activeManager = matrix;
            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// Builds the matrix that maps the source rectangle onto the target rectangle.
        /// </summary>
        /// <param name="source">
        /// The source rectangle.
        /// </param>
        /// <param name="target">
        /// The target rectangle.
        /// </param>
        /// <returns>
        /// The mapping matrix.
        /// </returns>
        private PdfMatrix UncheckPane(double[] source, double[] target)
        {
            // Builds an axis-aligned map from source to target: scale and translation only, with
            // no rotation or shear.
            var matrix = new PdfMatrix();

            double size = source[0] - source[2];
            // A source extent under 0.001 keeps the scale at 1 instead of dividing by almost zero.
            // For example, source (10, 20, 40, 60) and target (0, 0, 30, 40) give M11 = -30 / -30
            // = 1 and TX = 0 - 10 * 1 = -10.
            matrix.M11 = Math.Abs(size) < 0.001f ? 1.0 : (target[0] - target[2]) / size;

            size = source[1] - source[3];
            matrix.M22 = Math.Abs(size) < 0.001f ? 1.0 : (target[1] - target[3]) / size;

            // The translation is chosen so the source's first corner lands exactly on the target's
            // first corner.
            matrix.TX = target[0] - source[0] * matrix.M11;
            matrix.TY = target[1] - source[1] * matrix.M22;
            matrix.M12 = 0;
            matrix.M21 = 0;

            return matrix;
        }

        /// <summary>
        /// The shading fill.
        /// </summary>
        /// <param name="shading">
        /// The shading.
        /// </param>
        /// <param name="graphicsState">
        /// The graphics state.
        /// </param>
        /// <param name="imageMask">
        /// The image mask.
        /// </param>
        /// <param name="stroke">
        /// The stroke.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveForm(GraphicShading shading, PdfRenderingGraphicsState graphicsState, bool imageMask, bool stroke)
        {
            if (!this.nodeAvailable.RenderGraphics)
            {
                return;
            }

            base.SaveForm(shading, graphicsState, imageMask, stroke);

            // A shading with no color space draws nothing, not even its background.
            if (shading.ColorSpace == null)
            {
                return;
            }

            var ctm = new PdfMatrix(this.activeManager);
            ctm.Multiply(shading.CTM);

            var bounds = new BoundingBox(
                (int)this.outputDisposed.Left, (int)this.outputDisposed.Top, (int)(this.outputDisposed.Left + this.outputDisposed.Width), (int)(this.outputDisposed.Top + this.outputDisposed.Height));

            byte[] back = null;
            // The background color is converted only when the shading asks for it. It is kept in
            // its own three-byte array, separate from the shared buffer.
            if (shading.UseBackground)
            {
                back = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, back, 0);
            }

            // Only a box with min below max on both axes clips the device bounds. An empty
            // intersection ends the call without drawing.
            if (shading.Bbox[0] < shading.Bbox[2])
            {
                if (shading.Bbox[1] < shading.Bbox[3])
                {
                    var transformedRectangle = ctm.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                    var shBounds = new BoundingBox(transformedRectangle[0], transformedRectangle[1], transformedRectangle[2], transformedRectangle[3]);
                    bounds = BoundingBox.Intersect(bounds, shBounds);
                    if (bounds.Width == 0 || bounds.Height == 0)
                    {
                        return;
                    }
                }
            }

            var clip = bounds;

            // Translating by the negated clip origin puts the surface's top-left at 0, 0, so the
            // surface needs only the clip's width and height.
            var matrix = PdfMatrix.TranslatedMatrix(-clip.X1, -clip.Y1);
            var transformed = matrix.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);
            BoundingBox rect = new BoundingBox(transformed[0], transformed[1], transformed[2], transformed[3]);

            var surface = new PdfArgbIntRenderingSurface(rect.Width, rect.Height);
            // The drawing matrix applies the shading CTM and then the shift into surface
            // coordinates.
            matrix.Multiply(ctm);

            // Draw the bg color if necessary
            if (back != null)
            {
                // -16777216 is 0xFF000000, the opaque alpha byte; the channels are added below it.
                // For example, red 255 with green and blue 0 gives 0xFFFF0000.
                var rgb = -16777216 + (back[0] << 16) + (back[1] << 8) + back[2];
                for (var i = 0; i < surface.Bitmap.Length; i++)
                {
                    surface.Bitmap[i] = rgb;
                }
            }

            // Shading types 1 to 5 each go to their own ConditionTree routine. Types 6, 7 and any
            // other value leave only the background fill. The alpha passed on is rounded to 0–255;
            // for example, 0.5 gives 128.
            switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
            {
                case 1:
                    ConditionTree.CheckStub(shading, surface, matrix, (int)(this.syncObjectLength.Alpha * 255 + 0.5), 0);
                    break;
                case 2:
                    ConditionTree.UnregisterDirectory(shading, surface, matrix, (int)(this.syncObjectLength.Alpha * 255 + 0.5), 0);
                    break;
                case 3:
                    ConditionTree.TogglePage(shading, surface, matrix, (int)(this.syncObjectLength.Alpha * 255 + 0.5), 0);
                    break;
                case 4:
                    ConditionTree.JoinSelection(shading, surface, matrix, (int)(this.syncObjectLength.Alpha * 255 + 0.5), 0);
                    break;
                case 5:
                    ConditionTree.EditMethod(shading, surface, matrix, (int)(this.syncObjectLength.Alpha * 255 + 0.5), 0);
                    break;
                case 6:
                    break;
                case 7:
                    break;
            }

            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// Sets the transfer function.
        /// </summary>
        /// <param name="clip">The image.</param>
        /// <param name="graphicsState">The graphics state.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisablePartition(GraphicImage clip, PdfRenderingGraphicsState graphicsState)
        {
            // Images are handled only when image rendering is enabled.
            if (!this.nodeAvailable.RenderImages)
            {
                return;
            }

            base.DisablePartition(clip, graphicsState);

            var ctm = new PdfMatrix(this.activeManager);
            ctm.Multiply(this.syncObjectLength.CTM);

            // The "as" cast gives null for any image that is not an ImageRenderingSurface, and the
            // next line then throws.
            var imageRenderingSurface = clip.Image as ImageRenderingSurface;
            PdfStream stream = imageRenderingSurface.VisualImage.ImageStream;

            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// The show.
        /// </summary>
        /// <param name="clip">
        /// The image.
        /// </param>
        /// <param name="graphicsState">
        /// The graphics state.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertClient(GraphicImage clip, PdfRenderingGraphicsState graphicsState)
        {
            if (!this.nodeAvailable.RenderImages)
            {
                return;
            }

            base.InsertClient(clip, graphicsState);

            var ctm = new PdfMatrix(this.activeManager);
            ctm.Multiply(this.syncObjectLength.CTM);

            // Converts the current color into the shared buffer, the same way the stroke and fill
            // calls do.
            this.syncObjectLength.ColorSpace.ConvertToRgb(this.syncObjectLength.Color, 0, this.variableHeader, 0);

            var imageRenderingSurface = clip.Image as ImageRenderingSurface;
            PdfStream stream = imageRenderingSurface.VisualImage.ImageStream;

            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// Prepares the soft mask bounds and transformation.
        /// </summary>
        /// <param name="rectangle">
        /// The rectangle.
        /// </param>
        /// <param name="graphicsState">
        /// The graphics state.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowDockingPane(double[] rectangle, PdfRenderingGraphicsState graphicsState)
        {
            // Runs only while a soft mask is attached. Without one the call does nothing, not even
            // the base call or the state reset.
            if (graphicsState.AttachBuilder != null)
            {
                base.ShowDockingPane(rectangle, graphicsState);
                // DisplayItem is read as a pair: the soft mask first, then its box as a double
                // array.
                object[] groupMask = this.syncObjectLength.DisplayItem as object[];
                var mask = groupMask[0] as GraphicSoftMask;

                double[] maskBBox = groupMask[1] as double[];
                // Normalises the corners, since the box may list them in either order.
                double minX = Math.Min(maskBBox[0], maskBBox[2]);
                double maxX = Math.Max(maskBBox[0], maskBBox[2]);
                double minY = Math.Min(maskBBox[1], maskBBox[3]);
                double maxY = Math.Max(maskBBox[1], maskBBox[3]);

                var point0 = new PdfPoint(minX, minY);
                var pointTwo = new PdfPoint(maxX, minY);
                var point1 = new PdfPoint(minX, maxY);
                var point3 = new PdfPoint(maxX, maxY);

                // All four corners go through the CTM and then the page matrix. Under rotation any
                // corner can become an extreme, so the hull below takes the min and max of all
                // four.
                point0 = this.syncObjectLength.CTM.TransformPoint(point0);
                pointTwo = this.syncObjectLength.CTM.TransformPoint(pointTwo);
                point1 = this.syncObjectLength.CTM.TransformPoint(point1);
                point3 = this.syncObjectLength.CTM.TransformPoint(point3);

                point0 = this.activeManager.TransformPoint(point0);
                pointTwo = this.activeManager.TransformPoint(pointTwo);
                point1 = this.activeManager.TransformPoint(point1);
                point3 = this.activeManager.TransformPoint(point3);

                var maskMinX = Math.Min(Math.Min(point0.X, pointTwo.X), Math.Min(point1.X, point3.X));
                var maskMinY = Math.Min(Math.Min(point0.Y, pointTwo.Y), Math.Min(point1.Y, point3.Y));
                var maskMaxX = Math.Max(Math.Max(point0.X, pointTwo.X), Math.Max(point1.X, point3.X));
                var maskMaxY = Math.Max(Math.Max(point0.Y, pointTwo.Y), Math.Max(point1.Y, point3.Y));

                var maskBounds = new BoundingBox(maskMinX, maskMinY, maskMaxX, maskMaxY);

                // Only a non-empty mask area shifts the origin. The mask gets its device bounds,
                // and both matrices move so its top-left corner becomes 0, 0. For example, bounds
                // starting at (100, 50) subtract 100 from TX and 50 from TY.
                if(maskBounds.Width > 0 && maskBounds.Height > 0)
                {
                    mask.Bounds = new[] { maskBounds.X1, maskBounds.Y1, maskBounds.X2, maskBounds.Y2 };
                
                    this.activeManager = new PdfMatrix(this.activeManager);
                    this.activeManager.TX -= maskBounds.X1;
                    this.activeManager.TY -= maskBounds.Y1;
                    this.previousNode = new PdfMatrix(this.activeManager);
                }

                if (mask.Luminosity)
                {
                    if (mask.Canvas != null)
                    {
                        // A luminosity group with no color space of its own falls back to gray
                        // before the backdrop color is converted to RGB.
                        var colorSpace = (mask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;

                        if (colorSpace == null)
                        {
                            colorSpace = new PdfGrayColorSpace();
                        }

                        var maskBaseColor = new byte[3];
                        colorSpace.ConvertToRgb(mask.BackdropColor, 0, maskBaseColor, 0);
                    }
                }

                this.syncObjectLength = this.keywords;
            }
        }

        /// <summary>
        /// The fill.
        /// </summary>
        /// <param name="graphicsState">
        /// The graphics state.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckSelection(PdfRenderingGraphicsState graphicsState)
        {
            // Like ShowDockingPane, this does nothing unless a soft mask is attached.
            if (graphicsState.AttachBuilder != null)
            {
                base.CheckSelection(graphicsState);

                object content = graphicsState.AttachBuilder.Canvas;
                this.syncObjectLength = this.keywords;
            }
        }

        /// <summary>
        /// Passes through to the base class and then resets the state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowMenuItem(PdfRenderingGraphicsState graphicsState)
        {
            base.ShowMenuItem(graphicsState);
            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// Passes through to the base class with the same arguments and then resets the state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseDeployment(double[] clipBox, double[] tempBBox, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup stroke)
        {
            base.IncreaseDeployment(clipBox, tempBBox, graphicsState, stroke);
            this.syncObjectLength = this.keywords;
        }

        /// <summary>
        /// Writes six values in the order M11, M12, M21, M22, TX, TY, separated by a comma and a
        /// space. For example, a shift of 10, 20 gives "1, 0, 0, 1, 10, 20".
        /// </summary>
        private static string FormatPlugin(PdfMatrix matrix)
        {
            // Like the path coordinates, the matrix uses the invariant culture and no group
            // separators, for example "1234.5".
            return string.Format(CultureInfo.InvariantCulture, "{0:0.########}, {1:0.########}, {2:0.########}, {3:0.########}, {4:0.########}, {5:0.########}", matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
        }

        /// <summary>
        /// The resolve vector.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <returns>
        /// The System.String.
        /// </returns>
        internal static string ResolveVector(GraphicPath path)
        {
            // Walks OperatorsCount operator codes from OperatorsStart and consumes coordinates
            // from PointsStart. startX and startY track the last end point, which code 3 uses as
            // its first control point. For example, codes 0, 1, 5 with points 0, 0, 10, 0 give "M
            // 0, 0 L 10, 0 Z ".
            double startX = 0;
            double startY = 0;
            var data = new StringBuilder();
            var points = path.Points;
            var pointsStart = path.PointsStart;
            var operators = path.Operators;
            var operatorsStart = path.OperatorsStart;
            var operatorsCount = path.OperatorsCount;

            // Any code outside 0 to 5 writes nothing and consumes no points.
            for (var i = operatorsStart; i < operatorsStart + operatorsCount; i++)
            {
                switch (operators[i])
                {
                    case 0:
                        // Path coordinates are formatted with the invariant culture and up to five
                        // decimals, without group separators.
                        data.AppendFormat(CultureInfo.InvariantCulture, "M {0:0.#####}, {1:0.#####} ", points[pointsStart], points[pointsStart + 1]);
                        startX = points[pointsStart++];
                        startY = points[pointsStart++];
                        break;

                    case 1:
                        // A line uses two values, formatted like the move above. For example,
                        // 1.234567 is written as "1.23457".
                        data.AppendFormat(CultureInfo.InvariantCulture, "L {0:0.#####}, {1:0.#####} ", points[pointsStart], points[pointsStart + 1]);
                        startX = points[pointsStart++];
                        startY = points[pointsStart++];
                        break;

                    case 2:
                        // A full cubic consumes six values, and its last pair becomes the current
                        // point.
                        data.AppendFormat(
                            CultureInfo.InvariantCulture,
                            "C {0:0.#####}, {1:0.#####} {2:0.#####}, {3:0.#####} {4:0.#####}, {5:0.#####} ", 
                            points[pointsStart], 
                            points[pointsStart + 1], 
                            points[pointsStart + 2], 
                            points[pointsStart + 3], 
                            points[pointsStart + 4], 
                            points[pointsStart + 5]);
                        startX = points[pointsStart + 4];
                        startY = points[pointsStart + 5];
                        pointsStart += 6;
                        break;

                    case 3:
                        // This cubic's first control point is the current point, so only four
                        // values are consumed.
                        data.AppendFormat(CultureInfo.InvariantCulture, "C {0:0.#####}, {1:0.#####} {2:0.#####}, {3:0.#####} {4:0.#####}, {5:0.#####} ", startX, startY, points[pointsStart], points[pointsStart + 1], points[pointsStart + 2], points[pointsStart + 3]);
                        startX = points[pointsStart + 2];
                        startY = points[pointsStart + 3];
                        pointsStart += 4;
                        break;

                    case 4:
                        // This cubic repeats its end point as the second control point and
                        // consumes four values.
                        data.AppendFormat(CultureInfo.InvariantCulture, "C {0:0.#####}, {1:0.#####} {2:0.#####}, {3:0.#####} {4:0.#####}, {5:0.#####} ", points[pointsStart], points[pointsStart + 1], points[pointsStart + 2], points[pointsStart + 3], points[pointsStart + 2], points[pointsStart + 3]);
                        startX = points[pointsStart + 2];
                        startY = points[pointsStart + 3];
                        pointsStart += 4;
                        break;

                    case 5:
                        // A close consumes no points and leaves startX and startY unchanged.
                        data.Append("Z ");
                        break;
                }
            }

            return data.ToString();
        }

        #endregion
    }
}
