/*
 * Turns rendering callbacks from the ClientProvider base into XML written through an
 * XmlTextWriter, one element per drawn path, carrying the path geometry, RGB color, alpha, line
 * style and a transform string. Each callback first lets the base class act, then re-reads
 * queryInstance into lockList so that later reads of Color, CTM and Flags see the state the base
 * left. Coordinates go out through _cachedMatrix combined with the current CTM; pattern and
 * soft-mask callbacks rewrite _cachedMatrix, so every later element uses the new origin. Clip
 * callbacks leave an element open, which is closed only when the matching AttachFunction pops the
 * counter that an earlier AttachAssistant pushed, so those two calls must stay paired.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using MivaFen.Rendering.RenderingSurfaces;
using System.Xml;
using System.Windows.Media.Effects;
using System.Windows.Media;

namespace SeldaZo
{
    class GroupTree
        :
        ClientProvider
    {
        /// <summary>
        /// Spans smaller than this are treated as zero by FindMatrix, which then keeps a scale of 1
        /// instead of dividing by a near-zero number.
        /// </summary>
        private const float Diff = 0.001f;

        /// <summary>
        /// Output width and height in page units; they are swapped when the page is turned by a
        /// quarter turn.
        /// </summary>
        private double _width;
        private double _height;
        /// <summary>
        /// Receives ConvertToRgb output; only bytes 0 to 2 are ever read back as the red, green and
        /// blue components.
        /// </summary>
        private byte[] _colorBuffer;
        private PdfVisualRectangle _pageBounds;
        private XmlTextWriter _xmlWriter;
        private PdfRendererSettings _renderSettings;
        /// <summary>
        /// One single-element int array per nesting level, holding how many elements AddProcess
        /// opened at that level and left open; the array lets the count be changed in place through
        /// Peek.
        /// </summary>
        private Stack<int[]> _openElementCounts;
        /// <summary>
        /// Numeric suffix for the ids that AddProcess generates; it only grows, so ids stay
        /// distinct within one writer.
        /// </summary>
        private int _idsSequence;
        /// <summary>
        /// Page-to-output transform that every drawing callback combines with the CTM;
        /// CleanDirectory and ShowAspect replace it.
        /// </summary>
        private PdfMatrix _cachedMatrix;
        /// <summary>
        /// Separate copy of the page transform used for pattern tiling; ShowAspect updates it
        /// together with _cachedMatrix.
        /// </summary>
        private PdfMatrix _pageViewMatrix;

        /// <summary>
        /// Any rotation other than 0, 180 or -180 swaps width and height, including values that
        /// DisableToolbar has no case for.
        /// </summary>
        internal GroupTree(XmlTextWriter writer, PdfRendererSettings renderSettings, PdfStandardRectangle bBox, int rotation)
            :
            base(null)
        {
            _renderSettings = renderSettings;
            _xmlWriter = writer;
            if (rotation == 0 || rotation == 180 || rotation == -180)
            {
                _width = bBox.Width;
                _height = bBox.Height;
            }
            else
            {
                _width = bBox.Height;
                _height = bBox.Width;
            }
            // The page matrix is built once here; _pageViewMatrix gets its own copy so later
            // changes to one leave the other alone.
            _cachedMatrix = DisableToolbar(bBox.LLX, bBox.LLY, bBox.URX, bBox.URY, rotation);
            _pageViewMatrix = new PdfMatrix(_cachedMatrix);
            // The buffer is much larger than the three bytes that are read, so color spaces with
            // more output components still fit.
            _colorBuffer = new byte[16384];
            _openElementCounts = new Stack<int[]>();
            // The root counter lets AddProcess call Peek before any AttachAssistant has pushed a
            // level.
            _openElementCounts.Push(new int[1]);
            _idsSequence = 0;
            _pageBounds = new PdfVisualRectangle(0, 0, _width, _height);
        }


        /// <summary>
        /// Builds the matrix that moves the box corner to the origin and flips the y axis. xScale
        /// and yScale are both 1, so the Scale calls only change signs. Rotations of 90/-270 and
        /// -90/270 rotate by opposite angles and translate by opposite corners. A rotation not
        /// listed in any case applies none of these steps to retVal.
        /// </summary>
        internal PdfMatrix DisableToolbar(double MinX, double MinY, double MaxX, double MaxY, int rotation)
        {
            double xScale = 1, yScale = 1;
            PdfMatrix retVal = new PdfMatrix();

            switch (rotation)
            {
                case 0:
                    retVal.Translate(-MinX, MaxY);
                    retVal.Scale(xScale, -yScale);
                    break;
                case 180:
                case -180:
                    retVal.Scale(-xScale, yScale);
                    retVal.Translate(-MaxX, -MinY);
                    break;
                case 90:
                case -270:
                    retVal.Rotate(90);
                    retVal.Scale(xScale, -yScale);
                    retVal.Translate(-MinX, -MinY);
                    break;
                case -90:
                case 270:
                    retVal.Rotate(-90);
                    retVal.Scale(xScale, -yScale);
                    retVal.Translate(-MaxX, -MaxY);
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Opens a new nesting level: the counter pushed here collects elements that AddProcess
        /// opens until the matching AttachFunction.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachAssistant(PdfRenderingGraphicsState gs)
        {
            base.AttachAssistant(gs);
            _openElementCounts.Push(new int[1]);

            lockList = this.queryInstance;
        }

        /// <summary>
        /// Closes every element opened at the level being left. For example, if AddProcess ran
        /// twice since the matching AttachAssistant, the popped counter holds 2 and two end
        /// elements are written. The Count check keeps a surplus call from popping an empty stack.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachFunction(PdfRenderingGraphicsState gs)
        {
            base.AttachFunction(gs);
            if (_openElementCounts.Count > 0)
            {
                int[] parentsClosingCount = _openElementCounts.Pop();
                while (parentsClosingCount[0] > 0)
                {
                    _xmlWriter.WriteEndElement();
                    --parentsClosingCount[0];
                }
            }

            // Page bounds are reset to the full output size when a level closes.
            _pageBounds = new PdfVisualRectangle(0, 0, _width, _height);
            lockList = this.queryInstance;
        }

        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintMemory(PdfRenderingGraphicsState gs)
        {
            base.PrintMemory(gs);
            lockList = this.queryInstance;
        }

        /// <summary>
        /// Writes one element for a stroked path. Nothing is written when RenderGraphics is off.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowBuilder(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool stroke)
        {
            if (!_renderSettings.RenderGraphics)
                return;

            base.ShowBuilder(path, gs, stroke);

            // The current color is converted to RGB so its first three bytes can be formatted as
            // the color attribute.
            lockList.ColorSpace.ConvertToRgb(lockList.Color, 0, this._colorBuffer, 0);

            // A copy is made so that Multiply does not alter _cachedMatrix itself.
            var gst = new PdfMatrix(_cachedMatrix);
            gst.Multiply(lockList.CTM);
            _xmlWriter.WriteStartElement(ReferenceTable.CloseTeltanex(30625));

            _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30634), JoinRegistry(path));
            _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30637), ReferenceTable.CloseTeltanex(30646));
            _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30655), String.Format(ReferenceTable.CloseTeltanex(30668), (byte)_colorBuffer[0], (byte)_colorBuffer[1], (byte)_colorBuffer[2]));
            _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30713), String.Format(CultureInfo.InvariantCulture, ReferenceTable.CloseTeltanex(30742), gs.StrokeAlpha));
            _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30767), String.Format(CultureInfo.InvariantCulture, ReferenceTable.CloseTeltanex(30742), gs.LineWidth));
            // LineCap and LineJoin are used as array indexes, so their int values must lie between
            // 0 and 2.
            _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30792), lineCaps[(int)gs.LineCap]);
            _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30821), lineJoins[(int)gs.LineJoin]);
            // Dash attributes are written only for a non-empty pattern. The first entry uses one
            // format string and each further entry uses a second one; for {3, 2}, 3 goes through
            // the first and 2 through the second.
            if (gs.DashPattern != null && gs.DashPattern.Length > 0)
            {
                var stringBuilder = String.Format(CultureInfo.InvariantCulture, ReferenceTable.CloseTeltanex(30742), gs.DashPattern[0]);
                for (int i = 1; i < gs.DashPattern.Length; ++i)
                {
                    stringBuilder += String.Format(CultureInfo.InvariantCulture, ReferenceTable.CloseTeltanex(30852), gs.DashPattern[i]);
                }
                _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30879), stringBuilder);
                _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30912), String.Format(CultureInfo.InvariantCulture, ReferenceTable.CloseTeltanex(30742), gs.DashPhase));
            }

            _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30947), TransformMatrixToString(gst));

            _xmlWriter.WriteEndElement();

            lockList = this.queryInstance;
        }

        /// <summary>
        /// Lookup strings indexed by the line join, line cap and fill-rule values; fillRules has
        /// two entries, one for each value of Flags bit 1.
        /// </summary>
        static private string[] lineJoins = new string[] { ReferenceTable.CloseTeltanex(31509), ReferenceTable.CloseTeltanex(31520), ReferenceTable.CloseTeltanex(31531) };
        static private string[] lineCaps = new string[] { ReferenceTable.CloseTeltanex(31542), ReferenceTable.CloseTeltanex(31520), ReferenceTable.CloseTeltanex(31551) };
        static private string[] fillRules = new string[] { ReferenceTable.CloseTeltanex(31564), ReferenceTable.CloseTeltanex(31579) };

        /// <summary>
        /// Writes one element for a filled path. A call with stroke false needs RenderGraphics, and
        /// a call with stroke true needs RenderText.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowDisk(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode mode, bool stroke)
        {
            if (!_renderSettings.RenderGraphics && !stroke)
                return;
            if (!_renderSettings.RenderText && stroke)
                return;

            base.ShowDisk(path, gs, mode, stroke);

            lockList.ColorSpace.ConvertToRgb(lockList.Color, 0, this._colorBuffer, 0);

            var gst = new PdfMatrix(_cachedMatrix);
            gst.Multiply(lockList.CTM);

            _xmlWriter.WriteStartElement(ReferenceTable.CloseTeltanex(30625));

            _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30634), JoinRegistry(path));
            _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30637), String.Format(ReferenceTable.CloseTeltanex(30668), (byte)_colorBuffer[0], (byte)_colorBuffer[1], (byte)_colorBuffer[2]));
            _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30966), String.Format(CultureInfo.InvariantCulture, ReferenceTable.CloseTeltanex(30742), gs.FillAlpha));
            // Takes bit 1 of Flags as the fill-rule index: Flags 6 gives 6 & 2 = 2, shifted to 1,
            // so fillRules[1]; Flags 5 gives 0.
            _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30991), fillRules[((int)lockList.Flags & 2) >> 1 & 1]);

            _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30947), TransformMatrixToString(gst));
            _xmlWriter.WriteEndElement();

            lockList = this.queryInstance;
        }

        /// <summary>
        /// Handles a clip path; with stroke true only the base call and the lockList refresh run.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddProcess(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode mode, bool stroke)
        {
            base.AddProcess(path, gs, mode, stroke);

            var gst = new PdfMatrix(_cachedMatrix);
            gst.Multiply(lockList.CTM);

            string pathData = JoinRegistry(path);
            if (!stroke)
            {
                // Counted on the current level because the element opened at the end of this block
                // stays open until AttachFunction pops this counter.
                _openElementCounts.Peek()[0] += 1;

                // The same string serves as element name and id prefix, followed by the sequence
                // number, so successive clips get suffixes 0, 1, 2 and so on.
                string curId = ReferenceTable.CloseTeltanex(31010) + _idsSequence++;

                _xmlWriter.WriteStartElement(ReferenceTable.CloseTeltanex(31010));

                _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(31027), curId);

                _xmlWriter.WriteStartElement(ReferenceTable.CloseTeltanex(30625));

                _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30634), pathData);
                _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30991), fillRules[((int)lockList.Flags & 2) >> 1 & 1]);

                _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(30947), TransformMatrixToString(gst));

                _xmlWriter.WriteEndElement();

                _xmlWriter.WriteEndElement();

                // Left open on purpose: everything written afterwards at this nesting level is
                // nested inside it and refers back to curId.
                _xmlWriter.WriteStartElement(ReferenceTable.CloseTeltanex(31032));
                _xmlWriter.WriteAttributeString(ReferenceTable.CloseTeltanex(31035), ReferenceTable.CloseTeltanex(31054) + curId + ReferenceTable.CloseTeltanex(31065));
            }
            lockList = this.queryInstance;
        }

        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DetachRegistry(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs)
        {
            base.DetachRegistry(path, gs);
            lockList = this.queryInstance;
        }

        /// <summary>
        /// Paints a shading into an ARGB surface that covers only the part of the page the shading
        /// can reach. It returns early when graphics are off, when the shading has no color space,
        /// or when its box misses the page.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeTreeNode(GraphicShading shading, PdfRenderingGraphicsState gs, bool axial, bool background)
        {
            if (!_renderSettings.RenderGraphics)
                return;

            base.DisposeTreeNode(shading, gs, axial, background);

            if (shading.ColorSpace == null)
                return;

            var gst = new PdfMatrix(_cachedMatrix);
            gst.Multiply(shading.CTM);

            // Starts from the whole page, truncated to whole units, as the area the shading may
            // cover.
            BoundingBox shadingBBox = new BoundingBox((int)_pageBounds.Left, (int)_pageBounds.Top, (int)(_pageBounds.Left + _pageBounds.Width), (int)(_pageBounds.Top + _pageBounds.Height));
            byte[] background_color = null;
            if (shading.UseBackground)
            {
                background_color = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, background_color, 0);
            }
            // Only a well-ordered box, with min below max on both axes, narrows the area;
            // otherwise the full page is used.
            if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
            {
                double[] coords = gst.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                BoundingBox bbox = new BoundingBox(coords[0], coords[1], coords[2], coords[3]);
                shadingBBox = BoundingBox.Intersect(shadingBBox, bbox);
                if (shadingBBox.Width == 0 || shadingBBox.Height == 0)
                    return;
            }
            // Moves the clipped area's corner to the origin, so the surface is exactly the area's
            // width by height. For an area from (40, 30) to (140, 80), the surface is 100 by 50.
            var newGst = PdfMatrix.TranslatedMatrix(-shadingBBox.X1, -shadingBBox.Y1);
            double[] bbcoords = newGst.TransformRectangle(shadingBBox.X1, shadingBBox.Y1, shadingBBox.X2, shadingBBox.Y2);
            var newBB = new BoundingBox(bbcoords[0], bbcoords[1], bbcoords[2], bbcoords[3]);
            var rSurface = new PdfArgbIntRenderingSurface(newBB.Width, newBB.Height);
            // The shading transform is combined only after newBB is measured, so the surface size
            // comes from the plain translation.
            newGst.Multiply(gst);
            if (background_color != null)
            {
                // Packs the background as opaque ARGB: RGB (255, 128, 0) becomes 0xFFFF8000.
                // unchecked is needed because the alpha byte sets the sign bit of an int.
                int bkcolor = unchecked((int)0xFF000000 | background_color[0] << 16 | background_color[1] << 8 | background_color[2]);
                for (int ptr = 0; ptr < rSurface.Bitmap.Length; ++ptr)
                {
                    rSurface.Bitmap[ptr] = bkcolor;
                }
            }
            // Dispatches on the ShadingType entry, defaulting to 0. Types 1 to 5 each have a
            // painter, and the alpha is rounded to 0 to 255, so 0.5 gives 128. Types 6 and 7, and
            // any value without a case, paint nothing.
            switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
            {
                case 1:
                    {
                        LineService.BatchBuildTemplate(shading, rSurface, newGst, (int)(lockList.Alpha * 255 + 0.5), 0);
                        break;
                    }
                case 2:
                    {
                        LineService.CloneSelection(shading, rSurface, newGst, (int)(lockList.Alpha * 255 + 0.5), 0);
                        break;
                    }
                case 3:
                    {
                        LineService.NavigateMemory(shading, rSurface, newGst, (int)(lockList.Alpha * 255 + 0.5), 0);
                        break;
                    }
                case 4:
                    {
                        LineService.UnregisterBuilder(shading, rSurface, newGst, (int)(lockList.Alpha * 255 + 0.5), 0);
                        break;
                    }
                case 5:
                    {
                        LineService.DisablePackage(shading, rSurface, newGst, (int)(lockList.Alpha * 255 + 0.5), 0);
                        break;
                    }
                case 6:
                case 7:
                    break;
            }

            lockList = this.queryInstance;
        }

        /// <summary>
        /// Nothing runs, not even the base call, when RenderImages is off.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveLine(GraphicImage image, PdfRenderingGraphicsState gs)
        {
            if (!_renderSettings.RenderImages)
                return;

            base.SaveLine(image, gs);


            var gst = new PdfMatrix(_cachedMatrix);

            gst.Multiply(lockList.CTM);

            PdfStream img = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;

            lockList = this.queryInstance;
        }

        /// <summary>
        /// Like SaveLine, this exits before the base call when RenderImages is off.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchProcess(GraphicImage image, PdfRenderingGraphicsState gs)
        {
            if (!_renderSettings.RenderImages)
                return;

            base.SearchProcess(image, gs);

            PdfMatrix gst = new PdfMatrix(_cachedMatrix);
            gst.Multiply(lockList.CTM);
            lockList.ColorSpace.ConvertToRgb(lockList.Color, 0, _colorBuffer, 0);
            PdfStream imgStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;

            lockList = this.queryInstance;
        }

        /// <summary>
        /// Re-bases _cachedMatrix for pattern content: the pattern box, mapped through the pattern
        /// matrix and the page matrix, is sent onto a box of the same size whose corner is at 0,0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CleanDirectory(GraphicPattern pattern, PdfRenderingGraphicsState gs)
        {
            base.CleanDirectory(pattern, gs);

            PdfMatrix gst = new PdfMatrix(pattern.Matrix);
            gst.Multiply(_cachedMatrix);
            double[] tempCoords = pattern.Bbox;
            double[] shadingBBCoords = gst.TransformRectangle(tempCoords[0], tempCoords[1], tempCoords[2], tempCoords[3]);
            // Turns the mapped box into width and height at the origin; for (10, 20, 110, 70) this
            // gives (0, 0, 100, 50).
            shadingBBCoords[2] = shadingBBCoords[2] - shadingBBCoords[0];
            shadingBBCoords[0] = 0;
            shadingBBCoords[3] = shadingBBCoords[3] - shadingBBCoords[1];
            shadingBBCoords[1] = 0;
            tempCoords = pattern.Bbox;
            tempCoords = pattern.Matrix.TransformRectangle(tempCoords[0], tempCoords[1], tempCoords[2], tempCoords[3]);
            tempCoords = _cachedMatrix.TransformRectangle(tempCoords[0], tempCoords[1], tempCoords[2], tempCoords[3]);
            // The correction is put in front of the old matrix and replaces it, so every later
            // _cachedMatrix use draws the pattern at the origin.
            PdfMatrix additionalMatrix = FindMatrix(tempCoords, shadingBBCoords);
            additionalMatrix.Multiply(_cachedMatrix);
            _cachedMatrix = additionalMatrix;
            lockList = this.queryInstance;
        }

        /// <summary>
        /// Builds a scale-and-translate matrix that maps the first box onto the second, axis by
        /// axis. For shadingCoords (10, 20, 110, 70) and objectCoords (0, 0, 100, 50): M11 = (0 -
        /// 100) / (10 - 110) = 1, M22 = (0 - 50) / (20 - 70) = 1, TX = 0 - 10 = -10 and TY = -20,
        /// so (10, 20) lands on (0, 0).
        /// </summary>
        private PdfMatrix FindMatrix(double[] shadingCoords, double[] objectCoords)
        {
            const int minX = 0;
            const int minY = 1;
            const int maxX = 2;
            const int maxY = 3;

            var ret = new PdfMatrix();

            var diff = shadingCoords[minX] - shadingCoords[maxX];
            // A span under Diff keeps scale 1 rather than dividing by almost zero.
            ret.M11 = Math.Abs(diff) < Diff ? 1 : (objectCoords[minX] - objectCoords[maxX]) / diff;
            diff = shadingCoords[minY] - shadingCoords[maxY];
            ret.M22 = Math.Abs(diff) < Diff ? 1 : (objectCoords[minY] - objectCoords[maxY]) / diff;
            ret.TX = objectCoords[minX] - shadingCoords[minX] * ret.M11;
            ret.TY = objectCoords[minY] - shadingCoords[minY] * ret.M22;
            // Shear terms are cleared, so the result never rotates.
            ret.M12 = 0;
            ret.M21 = 0;

            return ret;
        }

        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyDockingPane(GraphicPattern pattern)
        {
            base.CopyDockingPane(pattern);
            lockList = this.queryInstance;
        }

        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractGroup(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfMatrix smaskMatrix, bool stroke)
        {
            if (!_renderSettings.RenderGraphics)
                return;

            base.ExtractGroup(path, gs, smaskMatrix, stroke);

            // The pattern comes from the stroke or fill slot to match the operation, and an empty
            // page box ends the call.
            GraphicPattern pattern = stroke ? gs.StrokePattern : gs.FillPattern;
            BoundingBox pageBBox = new BoundingBox((int)_pageBounds.Left, (int)_pageBounds.Top, (int)(_pageBounds.Left + _pageBounds.Width), (int)(_pageBounds.Top + _pageBounds.Height));
            if (pageBBox.Width <= 0 || pageBBox.Height <= 0)
                return;

            PdfMatrix gst = new PdfMatrix(_pageViewMatrix);
            gst.Multiply(pattern.Matrix);

            bool haveNoDistortion = pattern.Bbox[0] == 0 &&
                                    pattern.Bbox[1] == 0 &&
                                    pattern.Bbox[2] == pattern.XStep &&
                                    pattern.Bbox[3] == pattern.YStep &&
                                    (gst.IsScaled() ||
                                    gst.Is90Rotated());

            double[] boundingBox = gst.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double width = boundingBox[2] - boundingBox[0];
            double height = boundingBox[3] - boundingBox[1];

            int rWidth = (int)Math.Ceiling(boundingBox[2] - boundingBox[0]);
            int rHeight = (int)Math.Ceiling(boundingBox[3] - boundingBox[1]);
            if (rWidth == 0) rWidth = 1;
            if (rHeight == 0) rHeight = 1;

            PdfMatrix m = new PdfMatrix(gst);
            m.Invert();

            double[] bounds = m.TransformRectangle(pageBBox.X1, pageBBox.Y1, pageBBox.X2, pageBBox.Y2);
            int left = (int)Math.Floor((bounds[0] - pattern.Bbox[2]) / pattern.XStep);
            int right = (int)Math.Ceiling((bounds[2] - pattern.Bbox[0]) / pattern.XStep);
            int top = (int)Math.Floor((bounds[1] - pattern.Bbox[3]) / pattern.YStep);
            int bottom = (int)Math.Ceiling((bounds[3] - pattern.Bbox[1]) / pattern.YStep);

            if (haveNoDistortion)
            {
                int shiftX = (int)Math.Round(gst.TX);
                int shiftY = (int)Math.Round(gst.TY);

                left = (pageBBox.X1 - shiftX) / rWidth;
                if (pageBBox.X1 < shiftX)
                    --left;

                right = (pageBBox.X2 - shiftX) / rWidth;
                if (pageBBox.X2 <= shiftX)
                    --right;

                top = (pageBBox.Y1 - shiftY) / rHeight;
                if (pageBBox.Y1 < shiftY)
                    --top;

                bottom = (pageBBox.Y2 - shiftY) / rHeight;
                if (pageBBox.Y2 <= shiftY)
                    --bottom;

            }

            if ((int)(gst.TX + left * width + 0.5) > pageBBox.X1)
                --left;
            if ((int)(gst.TY + top * height + 0.5) > pageBBox.Y1)
                --top;

            lockList = this.queryInstance;
        }

        /// <summary>
        /// Works out where a soft mask lands in output space and shifts the output origin to the
        /// mask's corner. It does nothing unless InsertStore is set.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowAspect(double[] bbox, PdfRenderingGraphicsState gs)
        {
            if (gs.InsertStore != null)
            {
                base.ShowAspect(bbox, gs);

                // DisplayItem must be an object array with the mask at index 0 and its box at
                // index 1.
                object[] arguments = lockList.DisplayItem as object[];

                GraphicSoftMask smask = arguments[0] as GraphicSoftMask;
                double[] smbbox = arguments[1] as double[];
                // Min and max sort the box corners, so a box given with reversed corners still
                // works.
                double minX = Math.Min(smbbox[0], smbbox[2]);
                double maxX = Math.Max(smbbox[0], smbbox[2]);
                double minY = Math.Min(smbbox[1], smbbox[3]);
                double maxY = Math.Max(smbbox[1], smbbox[3]);

                PdfPoint p1 = new PdfPoint(minX, minY);
                PdfPoint p2 = new PdfPoint(maxX, minY);
                PdfPoint p3 = new PdfPoint(minX, maxY);
                PdfPoint p4 = new PdfPoint(maxX, maxY);
                // All four corners are transformed because a rotating CTM can make any corner the
                // extreme one; the bounding box is then taken over all of them.
                p1 = lockList.CTM.TransformPoint(p1);
                p2 = lockList.CTM.TransformPoint(p2);
                p3 = lockList.CTM.TransformPoint(p3);
                p4 = lockList.CTM.TransformPoint(p4);
                p1 = _cachedMatrix.TransformPoint(p1);
                p2 = _cachedMatrix.TransformPoint(p2);
                p3 = _cachedMatrix.TransformPoint(p3);
                p4 = _cachedMatrix.TransformPoint(p4);

                double tempX1 = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
                double tempY1 = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
                double tempX2 = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
                double tempY2 = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

                BoundingBox bbox1 = new BoundingBox(tempX1, tempY1, tempX2, tempY2);
                // An empty box leaves the matrices unchanged.
                if (bbox1.Width > 0 && bbox1.Height > 0)
                {
                    smask.Bounds = new int[] { bbox1.X1, bbox1.Y1, bbox1.X2, bbox1.Y2 };
                    // A copy is shifted, so any holder of the previous matrix keeps it unchanged.
                    // With X1 = 40 and Y1 = 25, TX drops by 40 and TY by 25, putting the mask's
                    // corner at 0,0.
                    _cachedMatrix = new PdfMatrix(_cachedMatrix);
                    _cachedMatrix.TX -= bbox1.X1;
                    _cachedMatrix.TY -= bbox1.Y1;
                    // The pattern matrix follows the same shift, so tiles line up with the mask
                    // space.
                    _pageViewMatrix = new PdfMatrix(_cachedMatrix);
                }

                if (smask.Luminosity && smask.Canvas != null)
                {
                    PdfColorSpace colorSpace = (smask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace ?? new PdfGrayColorSpace();
                    byte[] backDrop = new byte[3];
                    colorSpace.ConvertToRgb(smask.BackdropColor, 0, backDrop, 0);
                }
                lockList = this.queryInstance;
            }
        }

        /// <summary>
        /// Base handling and the lockList refresh run only when InsertStore is set, matching
        /// ShowAspect.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneLine(PdfRenderingGraphicsState gs)
        {
            if (gs.InsertStore != null)
            {
                base.CloneLine(gs);

                lockList = this.queryInstance;
            }
        }

        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitDrive(PdfRenderingGraphicsState gs)
        {
            base.ExitDrive(gs);
            lockList = this.queryInstance;
        }

        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployDeployment(double[] matrix, double[] bbox, PdfRenderingGraphicsState gs, PdfTransparencyGroup transparencyGroup)
        {
            base.DeployDeployment(matrix, bbox, gs, transparencyGroup);
            lockList = this.queryInstance;
        }

        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterBitmap(PdfRenderingGraphicsState gs, PdfTransparencyGroup tGroup)
        {
            base.UnregisterBitmap(gs, tGroup);
            lockList = this.queryInstance;
        }

        /// <summary>
        /// Serializes a path by walking OperatorsCount opcodes from OperatorsStart, while ptr
        /// advances through Points by the number of values each opcode uses: 2 for MoveTo and
        /// LineTo, 6 for Curve3, 4 for either short curve, 0 for ClosePath. Any other opcode adds
        /// no text and does not move ptr. InvariantCulture keeps '.' as the decimal mark.
        /// </summary>
        internal static string JoinRegistry(GraphicPath path)
        {
            // Tracks the current point, which Curve2a needs as its first control point.
            var _previousX = 0.0; var _previousY = 0.0;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            var points = path.Points;
            int ptr = path.PointsStart;
            var operators = path.Operators;
            var opPtr = path.OperatorsStart;
            int opCnt = path.OperatorsCount;
            for (int i = opPtr; i < opPtr + opCnt; ++i)
            {
                switch (operators[i])
                {
                    case (byte)PathOpCode.MoveTo:
                        {
                            sb.AppendFormat(CultureInfo.InvariantCulture, ReferenceTable.CloseTeltanex(31068), points[ptr], points[ptr + 1]);
                            _previousX = points[ptr];
                            _previousY = points[ptr + 1];
                            ptr += 2;
                            break;
                        }
                    case (byte)PathOpCode.LineTo:
                        {
                            sb.AppendFormat(CultureInfo.InvariantCulture, ReferenceTable.CloseTeltanex(31121), points[ptr], points[ptr + 1]);
                            _previousX = points[ptr];
                            _previousY = points[ptr + 1];
                            ptr += 2;
                            break;
                        }
                    case (byte)PathOpCode.Curve3:
                        {
                            sb.AppendFormat(CultureInfo.InvariantCulture, ReferenceTable.CloseTeltanex(31174), points[ptr], points[ptr + 1], points[ptr + 2], points[ptr + 3], points[ptr + 4], points[ptr + 5]);
                            _previousX = points[ptr + 4];
                            _previousY = points[ptr + 5];
                            ptr += 6;
                            break;
                        }
                    // The current point becomes the first control point. After MoveTo(0,0) and
                    // LineTo(10,0), a Curve2a with values 20,5,30,0 is written as controls (10,0)
                    // and (20,5), ending at (30,0).
                    case (byte)PathOpCode.Curve2a:
                        {
                            sb.AppendFormat(CultureInfo.InvariantCulture, ReferenceTable.CloseTeltanex(31174), _previousX, _previousY, points[ptr], points[ptr + 1], points[ptr + 2], points[ptr + 3]);
                            _previousX = points[ptr + 2];
                            _previousY = points[ptr + 3];
                            ptr += 4;
                            break;
                        }
                    // The end point doubles as the second control point, so values 20,5,30,0 are
                    // written as (20,5), (30,0), (30,0).
                    case (byte)PathOpCode.Curve2b:
                        {
                            sb.AppendFormat(CultureInfo.InvariantCulture, ReferenceTable.CloseTeltanex(31174), points[ptr], points[ptr + 1], points[ptr + 2], points[ptr + 3], points[ptr + 2], points[ptr + 3]);
                            _previousX = points[ptr + 2];
                            _previousY = points[ptr + 3];
                            ptr += 4;
                            break;
                        }
                    case (byte)PathOpCode.ClosePath:
                        {
                            sb.Append(ReferenceTable.CloseTeltanex(31332));
                            break;
                        }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes the six matrix terms in the order M11, M12, M21, M22, TX, TY, using
        /// culture-invariant formatting.
        /// </summary>
        private static string TransformMatrixToString(PdfMatrix matrix)
        {
            return string.Format(CultureInfo.InvariantCulture, ReferenceTable.CloseTeltanex(31337), matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
        }
    }
}
