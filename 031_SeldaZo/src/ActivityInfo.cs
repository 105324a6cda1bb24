/*
 * Turns the drawing callbacks of the MenuCollection base into SVG-style XML written through an
 * XmlTextWriter. Stroked and filled paths become path elements, and a clipping path becomes a
 * clipPath definition followed by an open g element that applies it. Each element keeps its
 * coordinates in user space and carries a transform equal to the page matrix _ctm times the
 * current graphics-state CTM. The constructor derives the output size and _ctm from the page box
 * and rotation. Most overrides let the base update its state, read that state from lastLog, and
 * finish by pointing lastLog back at syncObjectHandle. The g elements opened at each save level
 * are counted in _groupCounts, so the restore callback can close them.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;

namespace SeldaZo
{
    /// <summary>
    /// Holds the output state of one page: its size, the page-to-output matrices, the device clip,
    /// and one open-group counter for each save level.
    /// </summary>
    internal class ActivityInfo : MenuCollection
    {
        /// <summary>
        /// Output width in device units; for quarter-turn rotations it comes from the box height.
        /// </summary>
        private double _width;
        /// <summary>
        /// Output height in device units; for quarter-turn rotations it comes from the box width.
        /// </summary>
        private double _height;
        /// <summary>
        /// Scratch buffer that ConvertToRgb fills; only bytes 0 to 2 are read, as the red, green
        /// and blue parts of the #RRGGBB strings.
        /// </summary>
        private byte[] _bufferColor;
        /// <summary>
        /// Device clip rectangle. It is always rebuilt as (0, 0, _width, _height) and bounds
        /// shading surfaces and pattern tiling.
        /// </summary>
        private PdfVisualRectangle _dc;
        /// <summary>
        /// Shared writer. The g elements opened by QuoteProcess and JoinQueue stay open across
        /// calls until ReplaceDirectory writes their end tags.
        /// </summary>
        private XmlTextWriter _xml;
        /// <summary>
        /// Supplies the RenderGraphics, RenderText and RenderImages switches that let callbacks
        /// return early.
        /// </summary>
        private PdfRendererSettings _settings;
        /// <summary>
        /// One entry per save level. Each entry is a one-element array, so Peek()[0]++ changes the
        /// count in place without popping the entry.
        /// </summary>
        private Stack<int[]> _groupCounts;
        /// <summary>
        /// Running suffix for clipPath ids. It only grows, so ids stay distinct for the life of
        /// this object.
        /// </summary>
        private int _offset;
        /// <summary>
        /// Page-to-output matrix. ExtractToolbar replaces it and TestActivity shifts it; every
        /// element transform starts from a copy of it.
        /// </summary>
        private PdfMatrix _ctm;
        /// <summary>
        /// Separate matrix used as the tiling base in EditOptions; only the constructor and
        /// TestActivity set it.
        /// </summary>
        private PdfMatrix _resetCtm;

        /// <summary>
        /// rotation is in degrees. ResolveFunction handles 0, ±90, ±180, 270 and -270, and any
        /// other value gives an identity matrix.
        /// </summary>
        internal ActivityInfo(XmlTextWriter xml, PdfRendererSettings settings, PdfStandardRectangle Box, int rotation)
        {
            _settings = settings;
            _xml = xml;
            // A quarter turn swaps the box sides: a 612x792 box with rotation 90 gives _width 792
            // and _height 612.
            switch (rotation)
            {
                case 0:
                case 180:
                case -180:
                {
                    _width = Box.Width;
                    _height = Box.Height;
                    break;
                }

                // Every value other than 0 and ±180 lands here, including values that
                // ResolveFunction does not handle.
                default:
                {
                    _width = Box.Height;
                    _height = Box.Width;
                    break;
                }
            }

            // The box corners pass as offsets: LLX/LLY are the lower-left corner and URX/URY the
            // upper-right.
            _ctm = ResolveFunction(Box.LLX, Box.LLY, Box.URX, Box.URY, rotation);
            // A separate PdfMatrix instance, so later changes to _ctm leave _resetCtm as it is.
            _resetCtm = new PdfMatrix(_ctm);
            _bufferColor = new byte[16384];
            _groupCounts = new Stack<int[]>();
            // Base level with a count of 0, so Peek() in QuoteProcess and JoinQueue has an entry
            // before any save.
            _groupCounts.Push(new int[1]);
            _offset = 0;
            _dc = new PdfVisualRectangle(0, 0, _width, _height);
        }

        /// <summary>
        /// Indexed by casting LineJoin to int, so the order must follow that enum: 0 miter, 1
        /// round, 2 bevel.
        /// </summary>
        private static string[] _lineJoins = {"miter", "round", "bevel"};
        /// <summary>
        /// Indexed by casting LineCap to int: 0 butt, 1 round, 2 square.
        /// </summary>
        private static string[] _lineCaps = {"butt", "round", "square"};
        /// <summary>
        /// Index 0 is nonzero and index 1 is evenodd; the index is bit 1 of (Flags &amp; ClipFill).
        /// </summary>
        private static string[] _fillRules = {"nonzero", "evenodd"};

        /// <summary>
        /// Builds the matrix that maps page user space into output coordinates for the given
        /// rotation. Each branch negates y through Scale(1, -1) and moves the box onto the origin.
        /// </summary>
        internal PdfMatrix ResolveFunction(double xOffset, double yOffset, double urx, double ury, int rotation)
        {
            // Both scales stay at 1, so each branch changes only orientation, mirroring and
            // offset.
            double xScale = 1;
            double yScale = 1;

            PdfMatrix Matrix = new PdfMatrix();
            switch (rotation)
            {
                case 90:
                {
                    Matrix.Rotate(90);
                    Matrix.Scale(xScale, -yScale);
                    Matrix.Translate(-xOffset, -yOffset);
                    break;
                }

                case 180:
                case -180:
                {
                    Matrix.Scale(-xScale, yScale);
                    Matrix.Translate(-urx, -yOffset);
                    break;
                }

                case -90:
                case 270:
                {
                    Matrix.Rotate(-90);
                    Matrix.Scale(xScale, -yScale);
                    Matrix.Translate(-urx, -ury);
                    break;
                }

                // Unrotated case: a shift by the left edge and the top of the box, combined with
                // the y flip.
                case 0:
                {
                    Matrix.Translate(-xOffset, ury);
                    Matrix.Scale(xScale, -yScale);
                    break;
                }

                // Uses the same sequence as the 90 case.
                case -270:
                {
                    Matrix.Rotate(90);
                    Matrix.Scale(xScale, -yScale);
                    Matrix.Translate(-xOffset, -yOffset);
                    break;
                }
            }

            // A rotation with no matching case returns the default-constructed matrix unchanged.
            return Matrix;
        }

        #region Rendering members

        /// <summary>
        /// Save callback. The new zero count is pushed after the base has saved, so every g opened
        /// until the matching restore is closed by ReplaceDirectory.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckTextFile(PdfRenderingGraphicsState graphicsState)
        {
            // the initial graphics state is saved; next "q" command will be executed for the new graphics state
            base.UncheckTextFile(graphicsState);
            _groupCounts.Push(new int[1]);
            // Points lastLog back at syncObjectHandle, as every override here does when it runs to
            // the end.
            lastLog = syncObjectHandle;
        }

        /// <summary>
        /// Restore callback: after the base restores the state, the groups opened at the ending
        /// level are closed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceDirectory(PdfRenderingGraphicsState graphicsState)
        {
            base.ReplaceDirectory(graphicsState);

            // close opened groups
            if (_groupCounts.Count > 0)
            {
                // Pops the level's counter and writes one end tag per count. A level with a clip g
                // and a JoinQueue g has a count of 2 and writes two end tags.
                int[] stack = _groupCounts.Pop();

                // A count of 0 writes nothing, and if the stack is already empty the whole block
                // is skipped.
                while (stack[0] > 0)
                {
                    _xml.WriteEndElement();
                    stack[0]--;
                }
            }

            // The device clip goes back to the full page after every restore.
            _dc = new PdfVisualRectangle(0, 0, _width, _height);
            lastLog = syncObjectHandle;
        }

        /// <summary>
        /// Restore-complete callback; it only forwards to the base and resets lastLog.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeEditor(PdfRenderingGraphicsState graphicsState)
        {
            // the restored graphics state is used as the new current graphics state
            base.DisposeEditor(graphicsState);
            lastLog = syncObjectHandle;
        }

        #region Path Graphics

        /// <summary>
        /// Stroke callback: writes one path element with fill none and the stroke attributes taken
        /// from the graphics state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditForm(GraphicPath path, PdfRenderingGraphicsState graphicsState, bool parentSelected)
        {
            // With RenderGraphics off, the method returns before the base call, so the base state
            // is not updated and lastLog is not reset.
            if (!_settings.RenderGraphics)
            {
                return;
            }

            base.EditForm(path, graphicsState, parentSelected);

            // painting command records information on the PDF graphics state
            lastLog.ColorSpace.ConvertToRgb(lastLog.Color, 0, _bufferColor, 0);

            // The combined transform is built on a copy, so _ctm stays unchanged. The path data
            // from CheckPackage stays in user space, and this matrix places it.
            PdfMatrix Ctm = new PdfMatrix(_ctm);
            Ctm.Multiply(lastLog.CTM);

            _xml.WriteStartElement("path");
            _xml.WriteAttributeString("d", CheckPackage(path));
            _xml.WriteAttributeString("fill", "none");
            // Two uppercase hex digits per byte: bytes 255, 128 and 0 give #FF8000.
            _xml.WriteAttributeString("stroke",
                                      string.Format("#{0:X2}{1:X2}{2:X2}", _bufferColor[0], _bufferColor[1],
                                                    _bufferColor[2]));
            // "{0:f}" under the invariant culture writes two decimals with a dot, so an alpha of
            // 0.5 becomes "0.50".
            _xml.WriteAttributeString("stroke-opacity",
                                      string.Format(CultureInfo.InvariantCulture, "{0:f}",
                                                    new object[]
                                                        {
                                                            graphicsState.StrokeAlpha
                                                        }));
            _xml.WriteAttributeString("stroke-width",
                                      string.Format(CultureInfo.InvariantCulture, "{0:f}",
                                                    new object[]
                                                        {
                                                            graphicsState.LineWidth
                                                        }));
            // Both casts index the static tables, so a cap or join value outside 0 to 2 would be
            // out of range.
            _xml.WriteAttributeString("stroke-linecap", _lineCaps[(int) graphicsState.LineCap]);
            _xml.WriteAttributeString("stroke-linejoin", _lineJoins[(int) graphicsState.LineJoin]);
            // The dash attributes are written only for a non-null, non-empty pattern; the phase is
            // skipped whenever the pattern is absent.
            if (graphicsState.DashPattern != null && graphicsState.DashPattern.Length > 0)
            {
                // The values are joined with ", ": {3, 2} gives "3.00, 2.00".
                string dash = string.Format(CultureInfo.InvariantCulture, "{0:f}", new object[] {graphicsState.DashPattern[0]});

                for (int i = 1; i < graphicsState.DashPattern.Length; ++i)
                {
                    dash += string.Format(CultureInfo.InvariantCulture, ", {0:f}", new object[] {graphicsState.DashPattern[i]});
                }

                _xml.WriteAttributeString("stroke-dasharray", dash);
                _xml.WriteAttributeString("stroke-dashoffset", string.Format(CultureInfo.InvariantCulture, "{0:f}", new object[] {graphicsState.DashPhase}));
            }

            // The transform is written last, after all style attributes, on the same element.
            _xml.WriteAttributeString("transform", CloneMenuItem(Ctm));
            _xml.WriteEndElement();
            lastLog = syncObjectHandle;
        }

        /// <summary>
        /// Fill callback. parentSelected decides which switch applies: RenderGraphics when it is
        /// false, RenderText when it is true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleFunction(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool parentSelected)
        {
            // With RenderGraphics off and RenderText on, a call with parentSelected true still
            // draws.
            if (!_settings.RenderGraphics && !parentSelected)
            {
                return;
            }

            // With RenderText off, a call with parentSelected true returns before the base call.
            if (!_settings.RenderText && parentSelected)
            {
                return;
            }

            base.ToggleFunction(path, graphicsState, fillMode, parentSelected);

            // painting command records information on the PDF graphics state
            lastLog.ColorSpace.ConvertToRgb(lastLog.Color, 0, _bufferColor, 0);

            // Same composition as for strokes: a copy of _ctm times the state CTM, with _ctm
            // itself unchanged.
            PdfMatrix Ctm = new PdfMatrix(_ctm);
            Ctm.Multiply(lastLog.CTM);

            _xml.WriteStartElement("path");
            _xml.WriteAttributeString("d", CheckPackage(path));
            // The fill colour comes from the first three bytes of _bufferColor, in the same
            // #RRGGBB form as the stroke.
            _xml.WriteAttributeString("fill",
                                      string.Format("#{0:X2}{1:X2}{2:X2}", _bufferColor[0], _bufferColor[1],
                                                    _bufferColor[2]));
            _xml.WriteAttributeString("fill-opacity",
                                      string.Format(CultureInfo.InvariantCulture, "{0:f}",
                                                    new object[]
                                                        {
                                                            graphicsState.FillAlpha
                                                        }));
            // Only bit 1 of the masked flags counts: when it is set the rule is evenodd, otherwise
            // nonzero.
            _xml.WriteAttributeString("fill-rule", _fillRules[((int) (lastLog.Flags & RenderingFlags.ClipFill) >> 1) & 1]);
            _xml.WriteAttributeString("transform", CloneMenuItem(Ctm));

            _xml.WriteEndElement();
            lastLog = syncObjectHandle;
        }

        /// <summary>
        /// Clip callback. No settings check applies, so clipping is written even when drawing is
        /// switched off.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteProcess(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool parentSelected)
        {
            base.QuoteProcess(path, graphicsState, fillMode, parentSelected);

            PdfMatrix Ctm = new PdfMatrix(_ctm);
            Ctm.Multiply(lastLog.CTM);

            // The path data is built before the branch, even when parentSelected skips the output.
            string d = CheckPackage(path);

            // With parentSelected true nothing is written and no count changes, but the base has
            // still run.
            if (!parentSelected)
            {
                // Counts the g opened below against the current save level, so ReplaceDirectory
                // closes it.
                ++_groupCounts.Peek()[0];
                // Post-increment: the first clip gets the id clipPath0 and the next gets
                // clipPath1.
                string id = "clipPath" + _offset++;
                _xml.WriteStartElement("clipPath");
                _xml.WriteAttributeString("id", id);
                _xml.WriteStartElement("path");
                _xml.WriteAttributeString("d", d);
                _xml.WriteAttributeString("fill-rule", _fillRules[((int) (lastLog.Flags & RenderingFlags.ClipFill) >> 1) & 1]);
                _xml.WriteAttributeString("transform", CloneMenuItem(Ctm));
                _xml.WriteEndElement();
                _xml.WriteEndElement();
                // This g is left open, so all output up to the restore of this save level is
                // clipped by it.
                _xml.WriteStartElement("g");
                _xml.WriteAttributeString("clip-path", string.Format("url(#{0})", id));
            }

            lastLog = syncObjectHandle;
        }

        #endregion

        #region Color

        /// <summary>
        /// Opens a bare g with no settings check, so the count and the end tag written later always
        /// match.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinQueue(GraphicPath path, PdfRenderingGraphicsState graphicsState)
        {
            base.JoinQueue(path, graphicsState);
            // A single "g" element is opened for this path and counted, so it is closed with the
            // other groups when the save level ends.
            _xml.WriteStartElement("g");
            ++_groupCounts.Peek()[0];
            lastLog = syncObjectHandle;
        }

        #endregion

        #region Graphical image

        /// <summary>
        /// Shading callback. It renders the shading into an ARGB surface sized to the part of the
        /// page the shading covers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertFunction(GraphicShading shadingPattern, PdfRenderingGraphicsState graphicsState, bool isProcessPage,
                                              bool sptsStriking)
        {
            // With RenderGraphics off, nothing runs, including the base call.
            if (!_settings.RenderGraphics)
            {
                return;
            }

            base.InsertFunction(shadingPattern, graphicsState, isProcessPage, sptsStriking);
            // A shading without a colour space returns after the base call, without resetting
            // lastLog.
            if (shadingPattern.ColorSpace == null)
            {
                return;
            }

            // The shading's own CTM is used here, not the one from lastLog.
            PdfMatrix Ctm = new PdfMatrix(_ctm);
            Ctm.Multiply(shadingPattern.CTM);

            // The starting area is the whole device clip, with each side truncated to int.
            BoundingBox itemBox = new BoundingBox((int) _dc.Left, (int) _dc.Top, (int) (_dc.Left + _dc.Width), (int) (_dc.Top + _dc.Height));

            // this is the background color used for the shading pattern; if the shading pattern does not has a background color then it is null
            byte[] shadingBackground = null;
            // The background colour is converted only when the shading uses one; otherwise
            // shadingBackground stays null and the surface is not prefilled.
            if (shadingPattern.UseBackground)
            {
                shadingBackground = new byte[3];
                shadingPattern.ColorSpace.ConvertToRgb(shadingPattern.Background, 0, shadingBackground, 0);
            }

            // The shading bbox narrows the area only when it is well-formed (x0 < x2 and y0 < y2);
            // otherwise the full clip is used.
            if (shadingPattern.Bbox[0] < shadingPattern.Bbox[2] && shadingPattern.Bbox[1] < shadingPattern.Bbox[3])
            {
                double[] tboundingBoxRectangle = Ctm.TransformRectangle(shadingPattern.Bbox[0], shadingPattern.Bbox[1], shadingPattern.Bbox[2], shadingPattern.Bbox[3]);
                BoundingBox shadingBoundingBoxInDcCS = new BoundingBox(tboundingBoxRectangle[0], tboundingBoxRectangle[1], tboundingBoxRectangle[2],
                                                                    tboundingBoxRectangle[3]);
                // Both boxes are in device coordinates, so the result is the shading bbox as seen
                // inside the page clip.
                itemBox = BoundingBox.Intersect(itemBox, shadingBoundingBoxInDcCS);
                // A zero-width or zero-height overlap means the shading lies outside the clip, so
                // nothing is drawn.
                if (itemBox.Width == 0 || itemBox.Height == 0)
                {
                    return;
                }
            }

            // Moves the area's corner to the surface origin: the area (100,50)-(300,150) becomes
            // (0,0)-(200,100), giving a 200x100 surface.
            PdfMatrix surfaceMatrix = PdfMatrix.TranslatedMatrix(-itemBox.X1, -itemBox.Y1);
            double[] transformedItemBox = surfaceMatrix.TransformRectangle(itemBox.X1, itemBox.Y1, itemBox.X2, itemBox.Y2);
            BoundingBox imageMatrixBox = new BoundingBox(transformedItemBox[0], transformedItemBox[1], transformedItemBox[2], transformedItemBox[3]);

            // create surface
            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(imageMatrixBox.Width, imageMatrixBox.Height);

            // Composes the origin shift with the page and shading transform, so shading space maps
            // straight to surface pixels.
            surfaceMatrix.Multiply(Ctm);

            // if the background color is present then fill the whole item box with the background color
            if (shadingBackground != null)
            {
                // Alpha 0xFF in the top byte, then R, G and B: a background of 255, 0, 0 gives
                // 0xFFFF0000.
                int argb = (0xFF << 24) + (shadingBackground[0] << 16) + (shadingBackground[1] << 8) + shadingBackground[2];

                // Every pixel of the surface receives the opaque background before the shading is
                // drawn over it.
                for (int i = 0; i < surface.Bitmap.Length; i++)
                {
                    surface.Bitmap[i] = argb;
                }
            }

            // Reads the ShadingType number, with 0 when the key is missing. Types 1 to 5 go to
            // ControlInvoker, and 6, 7 and any other value draw nothing.
            switch ((int) shadingPattern.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
            {
                case 1:
                {
                    // The alpha is rounded to 0 to 255: an alpha of 0.5 gives (int)(128.0), which
                    // is 128.
                    ControlInvoker.ShowSymbol(shadingPattern, surface, surfaceMatrix, (int) (lastLog.Alpha * 255 + 0.5), 0);
                    break;
                }

                case 2:
                {
                    ControlInvoker.AllocateCommand(shadingPattern, surface, surfaceMatrix, (int) (lastLog.Alpha * 255 + 0.5), 0);
                    break;
                }

                case 3:
                {
                    ControlInvoker.UncheckDisk(shadingPattern, surface, surfaceMatrix, (int) (lastLog.Alpha * 255 + 0.5), 0);
                    break;
                }

                case 4:
                {
                    ControlInvoker.ConnectNode(shadingPattern, surface, surfaceMatrix, (int) (lastLog.Alpha * 255 + 0.5), 0);
                    break;
                }

                case 5:
                {
                    ControlInvoker.ShowAspect(shadingPattern, surface, surfaceMatrix, (int) (lastLog.Alpha * 255 + 0.5), 0);
                    break;
                }

                // Type 6 falls through with nothing drawn.
                case 6:
                {
                    break;
                }

                // Type 7 also draws nothing.
                case 7:
                {
                    break;
                }
            }

            lastLog = syncObjectHandle;
        }

        /// <summary>
        /// Image callback. It is skipped entirely, base update included, when RenderImages is off.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ProcessEmulator(GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
            if (!_settings.RenderImages)
            {
                return;
            }

            base.ProcessEmulator(image, graphicsState);
            PdfMatrix imageCtm = new PdfMatrix(_ctm);
            imageCtm.Multiply(lastLog.CTM);
            // image.Image must be an ImageRenderingSurface. With any other type the as cast yields
            // null, and reading VisualImage throws a NullReferenceException.
            ImageRenderingSurface Image = image.Image as ImageRenderingSurface;
            PdfStream Stream = Image.VisualImage.ImageStream;
            lastLog = syncObjectHandle;
        }

        /// <summary>
        /// Image-mask callback. The same RenderImages switch applies, and the fill colour is
        /// converted as for paths.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void LoadMenu(GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
            if (!_settings.RenderImages)
            {
                return;
            }

            base.LoadMenu(image, graphicsState);
            PdfMatrix imageCtm = new PdfMatrix(_ctm);
            imageCtm.Multiply(lastLog.CTM);

            // both stencil masks and image masks uses same color
            lastLog.ColorSpace.ConvertToRgb(lastLog.Color, 0, _bufferColor, 0);

            // Needs the same ImageRenderingSurface type as ProcessEmulator, for the same reason.
            ImageRenderingSurface surfImage = image.Image as ImageRenderingSurface;
            PdfStream streamImage = surfImage.VisualImage.ImageStream;

            lastLog = syncObjectHandle;
        }

        #endregion

        /// <summary>
        /// Pattern-start callback. It replaces _ctm with a matrix that maps the pattern cell into
        /// its own box starting at (0,0).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractToolbar(GraphicPattern pattern, PdfRenderingGraphicsState graphicsState)
        {
            base.ExtractToolbar(pattern, graphicsState);

            // Pattern cell
            PdfMatrix Ctm = new PdfMatrix(pattern.Matrix);
            // Pattern matrix first, then the page matrix: the cell in output space.
            Ctm.Multiply(_ctm);

            double[] rectBox = pattern.Bbox;
            double[] box = Ctm.TransformRectangle(rectBox[0], rectBox[1], rectBox[2], rectBox[3]);
            // Moves the transformed cell to the origin while keeping its size: (10,20,60,80)
            // becomes (0,0,50,60).
            box[2] -= box[0];
            box[0] = 0;
            box[3] -= box[1];
            box[1] = 0;

            // The same bbox is transformed again, in two steps, to get the cell's placed position.
            rectBox = pattern.Bbox;
            rectBox = pattern.Matrix.TransformRectangle(rectBox[0], rectBox[1], rectBox[2], rectBox[3]);
            rectBox = _ctm.TransformRectangle(rectBox[0], rectBox[1], rectBox[2], rectBox[3]);

            // The axis-aligned map from the placed cell to the origin box is combined with _ctm.
            PdfMatrix centerFragment = ResolveSolution(rectBox, box);
            centerFragment.Multiply(_ctm);

            // _ctm is replaced, not stacked. DeleteDomain leaves it as set here.
            _ctm = centerFragment;

            lastLog = syncObjectHandle;
        }

        /// <summary>
        /// Builds a scale-and-translate matrix that maps hrefBox (x1,y1,x2,y2) onto boxElement,
        /// with no rotation or shear.
        /// </summary>
        private PdfMatrix ResolveSolution(double[] hrefBox, double[] boxElement)
        {
            int x1 = 0;
            int y1 = 1;
            int x2 = 2;
            int y2 = 3;

            PdfMatrix registry = new PdfMatrix();

            double delta = hrefBox[x1] - hrefBox[x2];
            // The x scale is the ratio of the widths. With hrefBox x from 100 to 150 and
            // boxElement x from 0 to 50, M11 = (0-50)/(100-150) = 1. A width under 0.001 uses a
            // scale of 1 rather than dividing.
            registry.M11 = (Math.Abs(delta) < 0.001f) ? 1 : (boxElement[x1] - boxElement[x2]) / delta;

            delta = hrefBox[y1] - hrefBox[y2];
            // The y scale is found the same way, from the heights.
            registry.M22 = (Math.Abs(delta) < 0.001f) ? 1 : (boxElement[y1] - boxElement[y2]) / delta;

            // Chooses the offset so that hrefBox's first corner lands on boxElement's: TX = 0 -
            // 100*1 = -100 in the example above.
            registry.TX = boxElement[x1] - hrefBox[x1] * registry.M11;
            registry.TY = boxElement[y1] - hrefBox[y1] * registry.M22;

            // Clearing the off-diagonal terms keeps the map axis-aligned.
            registry.M12 = 0;
            registry.M21 = 0;
            return registry;
        }

        /// <summary>
        /// Pattern-end callback; it only forwards to the base and resets lastLog.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteDomain(GraphicPattern pattern)
        {
            base.DeleteDomain(pattern);
            lastLog = syncObjectHandle;
        }

        /// <summary>
        /// Pattern paint callback. It works out which tiles of the pattern fall inside the device
        /// clip; parentSelected picks the stroke pattern over the fill pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditOptions(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfMatrix TfMatrix, bool parentSelected)
        {
            if (!_settings.RenderGraphics)
            {
                return;
            }

            base.EditOptions(path, graphicsState, TfMatrix, parentSelected);

            // painting command records information on the PDF graphics state
            GraphicPattern pattern = parentSelected ? graphicsState.StrokePattern : graphicsState.FillPattern;

            // The clip box uses the same int truncation of _dc as the shading code.
            BoundingBox dcClipBox = new BoundingBox((int) _dc.Left, (int) _dc.Top, (int) (_dc.Left + _dc.Width),
                                                    (int) (_dc.Top + _dc.Height));

            // An empty clip returns before any tiling maths and without resetting lastLog.
            if (dcClipBox.Width <= 0 || dcClipBox.Height <= 0)
            {
                return;
            }

            // the pattern square determines the size of the pattern in the device space and stay unchanged while the given path is painted
            PdfMatrix patternTilingMatrix = new PdfMatrix(_resetCtm);
            // Tiling starts from _resetCtm, not _ctm, so a matrix changed by ExtractToolbar does
            // not affect tile placement.
            patternTilingMatrix.Multiply(pattern.Matrix);
            bool orthoRotated = false;
            // The fast alignment applies only when the cell is exactly (0,0,XStep,YStep) and the
            // matrix is a pure scale or a 90-degree rotation.
            if ((pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep) &&
                (patternTilingMatrix.IsScaled() || patternTilingMatrix.Is90Rotated()))
            {
                orthoRotated = true;
            }

            // find offset in the tiling pattern at the device space
            double[] patternSquare = patternTilingMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2],
                                                                            pattern.Bbox[3]);

            // These are the cell's width and height in device space; they step the first-tile
            // check below.
            double patternSquareWidth = patternSquare[2] - patternSquare[0];
            double patternSquareHeight = patternSquare[3] - patternSquare[1];

            // Rounded up to whole pixels. A width of 9.2 gives 10.
            int unitCellWidth = (int) Math.Ceiling(patternSquare[2] - patternSquare[0]);
            int unitCellHeight = (int) Math.Ceiling(patternSquare[3] - patternSquare[1]);

            // A zero-size cell is forced to 1 pixel, so the integer divisions below never divide
            // by zero.
            if (unitCellWidth == 0)
            {
                unitCellWidth = 1;
            }

            if (unitCellHeight == 0)
            {
                unitCellHeight = 1;
            }

            // The inverse maps the device clip back into pattern space to find the tile indices.
            PdfMatrix patternToDcMatrixInversed = new PdfMatrix(patternTilingMatrix);
            patternToDcMatrixInversed.Invert();

            // The clip's corners are taken back into pattern space.
            double[] patternInDcClipBox = patternToDcMatrixInversed.TransformRectangle(dcClipBox.X1, dcClipBox.Y1, dcClipBox.X2, dcClipBox.Y2);

            // The range of tile indices whose cells can touch the clip. With the clip x from 0 to
            // 100, a bbox x from 0 to 10 and an XStep of 10, first = floor(-10/10) = -1 and last =
            // ceil(100/10) = 10.
            int firstPatternXMatrixOffset = (int) Math.Floor((patternInDcClipBox[0] - pattern.Bbox[2])/pattern.XStep);
            int lastPatternXMatrixOffset = (int) Math.Ceiling((patternInDcClipBox[2] - pattern.Bbox[0])/pattern.XStep);
            int firstPatternYMatrixOffset = (int) Math.Floor((patternInDcClipBox[1] - pattern.Bbox[3])/pattern.YStep);
            int lastPatternYMatrixOffset = (int) Math.Ceiling((patternInDcClipBox[3] - pattern.Bbox[1])/pattern.YStep);

            if (orthoRotated)
            {
                // The tiling matrix's offset is rounded to whole pixels, and tiles are counted
                // from that offset.
                int offsetX = (int) Math.Round(patternTilingMatrix.TX);
                int offsetY = (int) Math.Round(patternTilingMatrix.TY);

                // align to origin of the pattern tiling matrix
                firstPatternXMatrixOffset = (dcClipBox.X1 - offsetX)/unitCellWidth;
                // C# division truncates toward zero, so a clip left of the offset is moved one
                // tile lower. With X1 = 5, an offset of 12 and a cell of 10, (5-12)/10 is 0, and
                // this step makes it -1.
                if (dcClipBox.X1 < offsetX)
                {
                    firstPatternXMatrixOffset--;
                }

                // With X2 = 105, (105-12)/10 gives 9, and the next check lowers it only when X2 is
                // at or left of the offset.
                lastPatternXMatrixOffset = (dcClipBox.X2 - offsetX)/unitCellWidth;
                if (dcClipBox.X2 <= offsetX)
                {
                    lastPatternXMatrixOffset--;
                }

                // The vertical indices follow the same truncation rule as the horizontal ones.
                firstPatternYMatrixOffset = (dcClipBox.Y1 - offsetY)/unitCellHeight;
                if (dcClipBox.Y1 < offsetY)
                {
                    firstPatternYMatrixOffset--;
                }

                // The last row gets the same boundary adjustment as the last column.
                lastPatternYMatrixOffset = (dcClipBox.Y2 - offsetY)/unitCellHeight;
                if (dcClipBox.Y2 <= offsetY)
                {
                    lastPatternYMatrixOffset--;
                }
            }

            // If the first tile, rounded, still starts right of the clip's left edge, one more
            // tile is added before it. With a TX of 12, a first index of -1 and a width of 10,
            // (int)(2.5) = 2 is not greater than 5, so the index stays.
            if ((int) (patternTilingMatrix.TX + ((double) firstPatternXMatrixOffset)*patternSquareWidth + 0.5) > dcClipBox.X1)
            {
                firstPatternXMatrixOffset--;
            }

            // Applies the same check on the vertical axis.
            if ((int) (patternTilingMatrix.TY + ((double) firstPatternYMatrixOffset)*patternSquareHeight + 0.5) > dcClipBox.Y1)
            {
                firstPatternYMatrixOffset--;
            }

            lastLog = syncObjectHandle;
        }

        #region Transparency Graphics

        /// <summary>
        /// Soft-mask start callback. Only when the state has an OrderStub does it move _ctm so that
        /// the mask group's box starts at the origin.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestActivity(double[] bc, PdfRenderingGraphicsState graphicsState)
        {
            if (graphicsState.OrderStub != null)
            {
                base.TestActivity(bc, graphicsState);

                // After the base call, DisplayItem is expected to be an object[] holding the
                // GraphicSoftMask at index 0 and its bbox as double[] at index 1.
                object[] maskData = lastLog.DisplayItem as object[];
                GraphicSoftMask softMask = maskData[0] as GraphicSoftMask;
                double[] bBox = maskData[1] as double[];

                // Normalises the bbox so left is at most right and bottom at most top, whatever
                // order the corners came in.
                double left = Math.Min(bBox[0], bBox[2]);
                double right = Math.Max(bBox[0], bBox[2]);
                double bottom = Math.Min(bBox[1], bBox[3]);
                double top = Math.Max(bBox[1], bBox[3]);

                // All four corners are transformed, because a rotation can move any corner to the
                // extreme.
                PdfPoint A = new PdfPoint(left, bottom);
                PdfPoint B = new PdfPoint(right, bottom);
                PdfPoint C = new PdfPoint(left, top);
                PdfPoint D = new PdfPoint(right, top);

                // The group's own CTM is applied first, then the page matrix.
                A = lastLog.CTM.TransformPoint(A);
                B = lastLog.CTM.TransformPoint(B);
                C = lastLog.CTM.TransformPoint(C);
                D = lastLog.CTM.TransformPoint(D);

                A = _ctm.TransformPoint(A);
                B = _ctm.TransformPoint(B);
                C = _ctm.TransformPoint(C);
                D = _ctm.TransformPoint(D);

                // The axis-aligned bounds of the four transformed corners.
                double boundingLeft = Math.Min(Math.Min(A.X, B.X), Math.Min(C.X, D.X));
                double boundingBottom = Math.Min(Math.Min(A.Y, B.Y), Math.Min(C.Y, D.Y));
                double boundingRight = Math.Max(Math.Max(A.X, B.X), Math.Max(C.X, D.X));
                double boundingTop = Math.Max(Math.Max(A.Y, B.Y), Math.Max(C.Y, D.Y));

                BoundingBox groupBoxInDCCS = new BoundingBox(boundingLeft, boundingBottom, boundingRight, boundingTop);

                // expand mask bbox so that it equal to group bbox
                if (groupBoxInDCCS.Width > 0 && groupBoxInDCCS.Height > 0)
                {
                    // Gives the mask the group's device bounds, so both cover the same area.
                    softMask.Bounds = new int[] {groupBoxInDCCS.X1, groupBoxInDCCS.Y1, groupBoxInDCCS.X2, groupBoxInDCCS.Y2};
                    // A new instance is made, so the shift does not touch the matrix object held
                    // before.
                    _ctm = new PdfMatrix(_ctm);
                    // Moves the group's box corner to the origin: a box starting at (40,30) lowers
                    // TX by 40 and TY by 30.
                    _ctm.TX -= groupBoxInDCCS.X1;
                    _ctm.TY -= groupBoxInDCCS.Y1;
                    // _resetCtm follows the shifted matrix, so later pattern tiling uses the same
                    // origin.
                    _resetCtm = new PdfMatrix(_ctm);
                }

                if (softMask.Luminosity && softMask.Canvas != null)
                {
                    // A luminosity mask whose group has no colour space falls back to grey for
                    // converting the backdrop.
                    PdfColorSpace maskGroupColorSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
                    if (maskGroupColorSpace == null)
                    {
                        maskGroupColorSpace = new PdfGrayColorSpace();
                    }

                    byte[] rBackdropColor = new byte[3]; // the default backdrop color is black
                    maskGroupColorSpace.ConvertToRgb(softMask.BackdropColor, 0, rBackdropColor, 0);
                }

                // This reset happens only inside the OrderStub branch; without an OrderStub the
                // method does nothing.
                lastLog = syncObjectHandle;
            }
        }

        /// <summary>
        /// Soft-mask apply callback; like TestActivity, it does nothing unless an OrderStub is
        /// present.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnableActivity(PdfRenderingGraphicsState graphicsState)
        {
            if (graphicsState.OrderStub != null)
            {
                base.EnableActivity(graphicsState);
                object maskCanvases = graphicsState.OrderStub.Canvas;
                lastLog = syncObjectHandle;
            }
        }

        /// <summary>
        /// Transparency-group callback; it only forwards to the base and resets lastLog.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GenerateProject(PdfRenderingGraphicsState graphicsState)
        {
            base.GenerateProject(graphicsState);
            lastLog = syncObjectHandle;
        }

        /// <summary>
        /// Group-begin callback; bc, matrix and group pass straight to the base.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void HidePackage(double[] bc, double[] matrix, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
        {
            base.HidePackage(bc, matrix, graphicsState, group);
            lastLog = syncObjectHandle;
        }

        /// <summary>
        /// Group-end callback; it forwards to the base and resets lastLog.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitFile(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
        {
            base.SplitFile(graphicsState, group);
            lastLog = syncObjectHandle;
        }

        #endregion

        #endregion

        /// <summary>
        /// Turns the linked path items into path-data text, with coordinates in user space and
        /// invariant-culture numbers. MoveTo(0,0), LineTo(10,0) and ClosePath give "M 0,0 L 10,0
        /// z", and an empty path gives "".
        /// </summary>
        internal static string CheckPackage(GraphicPath path)
        {
            // x0 and y0 track the current point, which command 4 needs as its first control point.
            double x0 = 0, y0 = 0;
            double x1, y1, x2, y2, x3, y3;

            StringBuilder sb = new StringBuilder();

            // Walks the Next links until null; the order of the items is the order of the output.
            for (GraphicPathItem item = path.Start; item != null; item = item.Next)
            {
                // Command values outside 1 to 6 add nothing.
                switch (item.ItemCommand)
                {
                    case 1: // MoveTo
                    {
                        x1 = item.Points[0];
                        y1 = item.Points[1];
                        sb.AppendFormat(CultureInfo.InvariantCulture, "M {0},{1} ", x1, y1);
                        x0 = x1;
                        y0 = y1;
                        break;
                    }

                    case 2: // LineTo
                    {
                        x1 = item.Points[0];
                        y1 = item.Points[1];
                        sb.AppendFormat(CultureInfo.InvariantCulture, "L {0},{1} ", x1, y1);
                        x0 = x1;
                        y0 = y1;
                        break;
                    }

                    // A full cubic: two control points and an end point, six numbers in all.
                    case 3: // Curveto
                    {
                        double x = item.Points[0];
                        double y = item.Points[1];
                        x1 = item.Points[2];
                        y1 = item.Points[3];
                        x2 = item.Points[4];
                        y2 = item.Points[5];
                        sb.AppendFormat(CultureInfo.InvariantCulture, "C {0},{1} {2},{3} {4},{5} ", x, y, x1, y1, x2, y2);
                        x0 = x2;
                        y0 = y2;
                        break;
                    }

                    // The first control point is the current point, so only the second control
                    // point and the end point are stored.
                    case 4: // CurveTo1
                    {
                        x2 = item.Points[0];
                        y2 = item.Points[1];
                        x3 = item.Points[2];
                        y3 = item.Points[3];
                        sb.AppendFormat(CultureInfo.InvariantCulture, "C {0},{1} {2},{3} {4},{5} ", x0, y0, x2, y2, x3, y3);
                        x0 = x3;
                        y0 = y3;
                        break;
                    }

                    // The second control point equals the end point, so (x3, y3) is written twice.
                    case 5: // CurveTo2
                    {
                        x1 = item.Points[0];
                        y1 = item.Points[1];
                        x3 = item.Points[2];
                        y3 = item.Points[3];
                        sb.AppendFormat(CultureInfo.InvariantCulture, "C {0},{1} {2},{3} {4},{5} ", x1, y1, x3, y3, x3, y3);
                        x0 = x3;
                        y0 = y3;
                        break;
                    }

                    // A close writes "z" with no trailing space and leaves x0 and y0 unchanged.
                    case 6: // ClosePath
                    {
                        sb.Append("z");
                        break;
                    }
                }
            }

            return sb.ToString();
        }


        /// <summary>
        /// Writes the six matrix terms in the order matrix(a,b,c,d,e,f) expects: M11, M12, M21,
        /// M22, TX, TY.
        /// </summary>
        private static string CloneMenuItem(PdfMatrix matrix)
        {
            // Uses default double formatting under the invariant culture, so a y-flip placed at
            // 792 reads "matrix(1,0,0,-1,0,792)".
            return string.Format(CultureInfo.InvariantCulture, "matrix({0},{1},{2},{3},{4},{5})", matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
        }
    }
}
