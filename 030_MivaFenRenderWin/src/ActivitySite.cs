/*
 * Turns PDF page drawing callbacks from the Builder base into XML written through an
 * XmlTextWriter. Strokes and fills each become one closed element holding path data, an RGB color,
 * an opacity and a transform built from baseMatrix multiplied by the current CTM. Clip paths open
 * an element that stays open; groupCounts keeps one counter per nesting level (pushed by the
 * constructor and by SelectProject) so that BuildPackage can close exactly those elements. Pattern
 * and soft mask callbacks replace baseMatrix and pageMatrix, and soft mask end restores the pair
 * from softMaskMatrices, so begin and end calls must pair up. Most overrides run the base handler,
 * read lastOutput, and then set lastOutput to namesLength before returning.
 */
namespace MivaFen.Render.Win
{
    using System;  
    using System.Collections.Generic;  
    using System.Globalization;
    using System.Text;  
    using System.Xml;
    using MivaFen.Core;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Rendering.Core;

    /// <summary> 
    /// Renders the PDF page visuals as XAML. 
    /// </summary> 
    internal class ActivitySite : Builder
    {


        #region Private Members


        /// <summary>
        /// Width of the rendering target.
        /// </summary>
        private double width;

        /// <summary>
        /// Height of the rendering target.
        /// </summary>
        private double height;

        /// <summary>
        /// Temporary stores the color components  
        /// </summary>
        private byte[] rgbBuffer;

        /// <summary>
        /// Visual root  
        /// </summary>
        private PdfVisualRectangle visualRoot;

        /// <summary>
        /// Xml text writer.
        /// </summary>
        private XmlTextWriter xmlWriter;

        /// <summary>
        /// Renderer settings.
        /// </summary>
        private PdfRendererSettings settings;

        /// <summary>
        /// Open element counters.
        /// </summary>
        private Stack<int[]> groupCounts;

        /// <summary>
        /// Group counter.
        /// </summary>
        private int groupCounter;

        /// <summary>
        /// Base matrix.
        /// </summary>
        private PdfMatrix baseMatrix;

        /// <summary>
        /// Current page matrix.
        /// </summary>
        private PdfMatrix pageMatrix;

        /// <summary>
        /// Base and page matrices in use before each soft mask began.
        /// </summary>
        private Stack<PdfMatrix[]> softMaskMatrices;


        #endregion


        #region Constructor


        /// <summary> 
        /// Initializes a new XamlRenderer instance. 
        /// </summary> 
        /// <param name="writer">The Xml writer.</param>
        /// <param name="rendererSettings">The renderer settings.</param>
        /// <param name="pageBounds">The page bounds.</param>
        /// <param name="rotation">Page rotation.</param>
        internal ActivitySite(XmlTextWriter writer, PdfRendererSettings rendererSettings, PdfStandardRectangle pageBounds, int rotation)
        {
            settings = rendererSettings;
            xmlWriter = writer;

            // Rotations 0, 180 and -180 keep the bounds' width and height, and every other value
            // swaps them. For example, 612x792 bounds at rotation 90 give width 792 and height
            // 612, and an unexpected angle such as 45 also swaps them.
            switch (rotation)
            {
                case 0:
                case 180:
                case -180:

                    width = pageBounds.Width;
                    height = pageBounds.Height;
                    break;
                default:
                    width = pageBounds.Height;
                    height = pageBounds.Width;
                    break;
            }

            // pageMatrix starts equal to baseMatrix but is a separate object, so later edits to
            // one do not reach the other.
            baseMatrix = ChangeDevice(pageBounds.LLX, pageBounds.LLY, pageBounds.URX, pageBounds.URY, rotation);
            pageMatrix = new PdfMatrix(baseMatrix);
            // Only indices 0 to 2 of this buffer are read after each ConvertToRgb call, as the
            // red, green and blue bytes.
            rgbBuffer = new byte[16384];
            groupCounts = new Stack<int[]>();
            softMaskMatrices = new Stack<PdfMatrix[]>();

            // This is the page-level counter, so groupCounts.Peek() has an entry before any
            // xobject begins, and clip elements opened at page level are counted here.
            groupCounts.Push(new int[1]);

            groupCounter = 0;
            // visualRoot is the page-sized rectangle that shading and tiling pattern code use as
            // their outer bounds.
            visualRoot = new PdfVisualRectangle(0, 0, width, height);

        }// end of constructor XamlRenderer.


        #endregion of Constructor Region


        #region Private Methods


        #region Static Members


        /// <summary>
        /// Line join values in resource dictionary.
        /// </summary>
        private static string[] lineJoins = new string[] { TextFile.OrderCondition(29634), TextFile.OrderCondition(29645), TextFile.OrderCondition(29656) };


        /// <summary>
        /// Line cap values in resource dictionary.
        /// </summary>
        private static string[] lineCaps = new string[] { TextFile.OrderCondition(29667), TextFile.OrderCondition(29645), TextFile.OrderCondition(29676) };


        /// <summary>
        /// Fill mode property order in resource dictionary.
        /// </summary>
        private static string[] fillRules = new string[] { TextFile.OrderCondition(29689), TextFile.OrderCondition(29704) };


        #endregion of Static Members



        /// <summary>
        /// Gets the matrix which transfers the PDF to the graphics device space.
        /// </summary>
        /// <param name="left">Left.</param>
        /// <param name="bottom">Bottom.</param>
        /// <param name="right">Right.</param>
        /// <param name="top">Top.</param>
        /// <param name="rotation">Page rotation.</param>
        internal PdfMatrix ChangeDevice(double left, double bottom, double right, double top, int rotation)
        {
            // Only the signs of these unit scales matter; each case uses one negative axis to
            // mirror PDF's upward y onto downward device y.
            double sx = 1;
            double sy = 1;
            PdfMatrix matrix = new PdfMatrix();

            // Each case combines rotation, mirroring and a translation by a page corner so the
            // visible area starts at the device origin. A rotation not listed (for example 45 or
            // 360) matches no case, and the returned matrix is the one new PdfMatrix() produced,
            // with no transform steps applied.
            switch (rotation)
            {
                case 0:

                    matrix.Translate(-left, top);
                    matrix.Scale(sx, -sy);
                    break;

                case 90:
                case -270:

                    matrix.Rotate(90);
                    matrix.Scale(sx, -sy);
                    matrix.Translate(-left, -bottom);
                    break;

                case 180:
                case -180:

                    matrix.Scale(-sx, sy);
                    matrix.Translate(-right, -bottom);
                    break;

                case 270:
                case -90:

                    matrix.Rotate(-90);
                    matrix.Scale(sx, -sy);
                    matrix.Translate(-right, -top);
                    break;

            }


            return matrix;

        }// end of method ChangeDevice.


        #endregion of Private Methods Region


        #region Protected Methods


        /// <summary>
        /// Before starting execution of the xobject contents graphics operations.
        /// </summary>
        /// <param name="lastState">PDF rendering graphics state.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SelectProject(PdfRenderingGraphicsState lastState)
        {
            // A fresh counter is pushed for the xobject so the clip elements it opens are closed
            // by the matching BuildPackage, and the enclosing level's count is left alone.
            base.SelectProject(lastState);

            groupCounts.Push(new int[1]);

            lastOutput = namesLength;

        }// end of method DrawXObjectBegin.


        /// <summary>
        /// After finishing execution of the xobject contents graphics operations.
        /// </summary>
        /// <param name="lastState">PDF rendering graphics state.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildPackage(PdfRenderingGraphicsState lastState)
        {
            base.BuildPackage(lastState);

            // This pops the counter of the level that is ending and writes one end element per
            // element recorded as open. For example, two clips inside the xobject leave count[0]
            // at 2, which gives two WriteEndElement calls.
            if (groupCounts.Count > 0)
            {
                int[] count = groupCounts.Pop();

                while (count[0] > 0)
                {
                    xmlWriter.WriteEndElement();
                    count[0]--;
                }
            }

            // The root rectangle is reset to the full page size after every xobject ends.
            visualRoot = new PdfVisualRectangle(0, 0, width, height);

            lastOutput = namesLength;
        }


        /// <summary>
        /// Before starting processing the specified operation.
        /// </summary>
        /// <param name="lastState">PDF Rendering Graphics State.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void IncreaseWindow(PdfRenderingGraphicsState lastState)
        {
            base.IncreaseWindow(lastState);

            // No XML is written here; only the base handler runs and lastOutput is reset.
            lastOutput = namesLength;
        }


        /// <summary>
        /// Draw paint object (line, curve, rectangle).
        /// </summary>
        /// <param name="lastPath">Visual path.</param>
        /// <param name="state">Rendering state.</param>
        /// <param name="stroke">Stroke flag.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SelectAction(GraphicPath lastPath, PdfRenderingGraphicsState state, bool stroke)
        {
            // With graphics turned off, the stroke is dropped before the base call runs, so
            // lastOutput is not reset on this path either.
            if (!settings.RenderGraphics)
            {
                return;
            }

            base.SelectAction(lastPath, state, stroke);

            // The color is read from lastOutput only after the base call, and the first three
            // bytes of rgbBuffer receive the RGB result.
            lastOutput.ColorSpace.ConvertToRgb(lastOutput.Color, 0, rgbBuffer, 0);

            // Path points are written untouched in user space; the device mapping travels in the
            // transform attribute, which is built from baseMatrix followed by the CTM.
            PdfMatrix matrix = new PdfMatrix(baseMatrix);
            matrix.Multiply(lastOutput.CTM);

            xmlWriter.WriteStartElement(TextFile.OrderCondition(28750));
            xmlWriter.WriteAttributeString(TextFile.OrderCondition(28759), ChangeXmlFile(lastPath));
            // For strokes, attribute id 28762 gets the fixed string 28771, while RegisterBookmark
            // writes the RGB color into that same attribute id.
            xmlWriter.WriteAttributeString(TextFile.OrderCondition(28762), TextFile.OrderCondition(28771));
            xmlWriter.WriteAttributeString(TextFile.OrderCondition(28780), string.Format(TextFile.OrderCondition(28793), rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
            // Numeric attributes are formatted with the invariant culture, so the decimal
            // separator is always '.' whatever the thread culture is.
            xmlWriter.WriteAttributeString(TextFile.OrderCondition(28838), string.Format(CultureInfo.InvariantCulture, TextFile.OrderCondition(28867), new object[] { state.StrokeAlpha }));
            xmlWriter.WriteAttributeString(TextFile.OrderCondition(28892), string.Format(CultureInfo.InvariantCulture, TextFile.OrderCondition(28867), state.LineWidth));
            // LineCap and LineJoin are cast to indexes into three-entry arrays, so their values
            // must be 0, 1 or 2, or the lookup throws IndexOutOfRangeException.
            xmlWriter.WriteAttributeString(TextFile.OrderCondition(28917), lineCaps[(int)state.LineCap]);
            xmlWriter.WriteAttributeString(TextFile.OrderCondition(28946), lineJoins[(int)state.LineJoin]);

            // Dash attributes are written only for a non-null, non-empty pattern. The first value
            // is formatted alone and each later value is appended with format 28977; for example,
            // [3, 2] yields format 28867 of 3 followed by format 28977 of 2. The phase is written
            // only together with the array.
            if (state.DashPattern != null)
            {
                if (state.DashPattern.Length > 0)
                {
                    string dashArray = string.Format(CultureInfo.InvariantCulture, TextFile.OrderCondition(28867), state.DashPattern[0]);

                    for (int i = 1; i < state.DashPattern.Length; ++i)
                    {
                        dashArray += string.Format(CultureInfo.InvariantCulture, TextFile.OrderCondition(28977), state.DashPattern[i]);
                    }

                    xmlWriter.WriteAttributeString(TextFile.OrderCondition(29004), dashArray);
                    xmlWriter.WriteAttributeString(TextFile.OrderCondition(29037), string.Format(CultureInfo.InvariantCulture, TextFile.OrderCondition(28867), state.DashPhase));
                }
            }

            // The transform attribute comes last, and the element is closed at once, so strokes
            // never change groupCounts.
            xmlWriter.WriteAttributeString(TextFile.OrderCondition(29072), ConvertMatrixToXaml(matrix));

            xmlWriter.WriteEndElement();

            lastOutput = namesLength;

        }// end of method SelectAction.


        /// <summary>
        /// Fill the current path.
        /// </summary>
        /// <param name="lastPath">Visual path.</param>
        /// <param name="state">Rendering state.</param>
        /// <param name="fillMode">Fill mode.</param>
        /// <param name="isText">Text flag.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RegisterBookmark(GraphicPath lastPath, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            // With graphics off, only text fills go on; with text off, text fills are dropped.
            // Graphics on and text off draws shapes only, graphics off and text on draws text
            // only, and both off draws nothing.
            if (!settings.RenderGraphics)
            {
                if (!isText)
                    return;
            }
            if (!settings.RenderText && isText)
            {
                return;
            }

            base.RegisterBookmark(lastPath, state, fillMode, isText);

            // As in SelectAction, color and CTM come from lastOutput after the base call, and the
            // element is self-contained.
            lastOutput.ColorSpace.ConvertToRgb(lastOutput.Color, 0, rgbBuffer, 0);

            PdfMatrix matrix = new PdfMatrix(baseMatrix);
            matrix.Multiply(lastOutput.CTM);

            xmlWriter.WriteStartElement(TextFile.OrderCondition(28750));
            xmlWriter.WriteAttributeString(TextFile.OrderCondition(28759), ChangeXmlFile(lastPath));
            xmlWriter.WriteAttributeString(TextFile.OrderCondition(28762), string.Format(TextFile.OrderCondition(28793), rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
            xmlWriter.WriteAttributeString(TextFile.OrderCondition(29091), string.Format(CultureInfo.InvariantCulture, TextFile.OrderCondition(28867), new object[] { state.FillAlpha }));
            // The fill-rule flag is masked and then shifted right by one to index the two-entry
            // fillRules array. This gives 0 or 1 when the flag holds bit value 2.
            xmlWriter.WriteAttributeString(TextFile.OrderCondition(29116), fillRules[(int)(lastOutput.Flags & PdfRenderingGraphicsStateFlags.UseFillEvenOddRule) >> 1]);
            xmlWriter.WriteAttributeString(TextFile.OrderCondition(29072), ConvertMatrixToXaml(matrix));

            xmlWriter.WriteEndElement();

            lastOutput = namesLength;

        }// end of method DrawPath.


        /// <summary>
        /// Clip the current path.
        /// </summary>
        /// <param name="lastPath">Visual path.</param>
        /// <param name="state">Rendering state.</param>
        /// <param name="fillMode">Fill mode.</param>
        /// <param name="isText">Text flag.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SortPlugin(GraphicPath lastPath, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            // Clips are not gated by RenderGraphics, so clip elements are still written when
            // graphics output is off.
            base.SortPlugin(lastPath, state, fillMode, isText);

            PdfMatrix matrix = new PdfMatrix(baseMatrix);
            matrix.Multiply(lastOutput.CTM);

            string pathData = ChangeXmlFile(lastPath);

            // Text clips produce no XML; only non-text clips open a clip element.
            if (!isText)
            {
                // The counter on the current level is raised first, because the element opened
                // below stays open until BuildPackage for this level closes it.
                groupCounts.Peek()[0]++;
                // The name joins the prefix from id 29135 with groupCounter, which rises on each
                // non-text clip, so successive clips in one instance get suffixes 0, 1, 2 and so
                // on, and no two are alike.
                string groupName = TextFile.OrderCondition(29135) + groupCounter++;

                // The named element holds the clip geometry with its own fill rule and transform,
                // and both of its tags are closed before the next element starts.
                xmlWriter.WriteStartElement(TextFile.OrderCondition(29135));
                xmlWriter.WriteAttributeString(TextFile.OrderCondition(29152), groupName);

                xmlWriter.WriteStartElement(TextFile.OrderCondition(28750));
                xmlWriter.WriteAttributeString(TextFile.OrderCondition(28759), pathData);
                xmlWriter.WriteAttributeString(TextFile.OrderCondition(29116), fillRules[(int)(lastOutput.Flags & PdfRenderingGraphicsStateFlags.UseFillEvenOddRule) >> 1]);
                xmlWriter.WriteAttributeString(TextFile.OrderCondition(29072), ConvertMatrixToXaml(matrix));
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();

                // This element is left open; its attribute 29160 refers to groupName wrapped in
                // strings 29179 and 29190, and the content drawn afterwards nests inside it.
                xmlWriter.WriteStartElement(TextFile.OrderCondition(29157));
                xmlWriter.WriteAttributeString(TextFile.OrderCondition(29160), TextFile.OrderCondition(29179) + groupName + TextFile.OrderCondition(29190));
            }

            lastOutput = namesLength;
        }


        /// <summary>
        /// Draw image.
        /// </summary>
        /// <param name="lastImage">Image</param>
        /// <param name="lastState">Graphics state.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AttachBitmap(GraphicPath lastImage, PdfRenderingGraphicsState lastState)
        {
            base.AttachBitmap(lastImage, lastState);

            groupCounts.Peek()[0]++;
            lastOutput = namesLength;

        }// end of method DrawImage.


        /// <summary>
        /// Draw shading on current clip area.
        /// </summary>
        /// <param name="shading">MivaFen shading.</param>
        /// <param name="state">Rendering graphics state.</param>
        /// <param name="clip">Clip flag.</param>
        /// <param name="asPattern">Shading as pattern flag.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ViewMemory(GraphicShading shading, PdfRenderingGraphicsState state, bool clip, bool asPattern)
        {
            // With graphics off, the shading is skipped before the base call.
            if (!settings.RenderGraphics)
            {
                return;
            }

            base.ViewMemory(shading, state, clip, asPattern);

            // A shading without a color space draws nothing, and lastOutput is not reset on this
            // early return.
            if (shading.ColorSpace == null)
            {
                return;
            }

            PdfMatrix matrix = new PdfMatrix(baseMatrix);
            matrix.Multiply(shading.CTM);

            // The bounds start as the page rectangle, truncated to integers.
            MivaFen.Rendering.Core.BoundingBox bounds = new MivaFen.Rendering.Core.BoundingBox((int)visualRoot.Left, (int)visualRoot.Top, (int)(visualRoot.Left + visualRoot.Width), (int)(visualRoot.Top + visualRoot.Height));

            byte[] background = null;

            if (shading.UseBackground)
            {
                background = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
            }

            // The shading Bbox narrows the bounds only when it is well ordered (x0 < x2 and y0 <
            // y3); otherwise the whole page is used. If the intersection with the page has zero
            // width or height, nothing is drawn.
            if (shading.Bbox[0] < shading.Bbox[2])
            {
                if (shading.Bbox[1] < shading.Bbox[3])
                {
                    double[] rect = matrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                    MivaFen.Rendering.Core.BoundingBox shadingBounds = new MivaFen.Rendering.Core.BoundingBox(rect[0], rect[1], rect[2], rect[3]);

                    bounds = MivaFen.Rendering.Core.BoundingBox.Intersect(bounds, shadingBounds);

                    if (bounds.Width == 0 || bounds.Height == 0)
                    {
                        return;
                    }
                }
            }

            // Translating by the negative bounds corner makes the surface exactly as large as the
            // bounds. For example, bounds (50,100)-(250,300) give a surface rectangle of
            // (0,0)-(200,200), which is a 200x200 surface.
            PdfMatrix translation = PdfMatrix.TranslatedMatrix(-bounds.X1, -bounds.Y1);
            double[] surfaceRect = translation.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
            MivaFen.Rendering.Core.BoundingBox surfaceBounds = new MivaFen.Rendering.Core.BoundingBox(surfaceRect[0], surfaceRect[1], surfaceRect[2], surfaceRect[3]);
            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(surfaceBounds.Width, surfaceBounds.Height);

            // The shading's device matrix is folded into the translation, so the fill routines
            // receive one matrix from shading space to surface pixels.
            translation.Multiply(matrix);

            if (background != null)
            {
                // The pixel is opaque alpha plus R<<16, G<<8 and B; for example, (255,0,0) gives
                // 0xFFFF0000. The unchecked cast is needed because 0xff000000 exceeds
                // int.MaxValue. Every pixel is prefilled before the shading routine runs.
                int argb = unchecked((int)0xff000000) + (background[0] << 16) + (background[1] << 8) + background[2];
                int i = 0;
                while (i < surface.Bitmap.Length)
                {
                    surface.Bitmap[i] = argb;
                    i++;
                }
            }

            // ShadingType defaults to 0 when absent. Types 1 to 5 each go to their own PluginQueue
            // routine, with alpha scaled to 0-255 and rounded; for example, Alpha 0.5 gives
            // (int)(128.0) = 128. Any other type draws nothing.
            switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
            {
                case 1:

                    PluginQueue.SplitRegistry(shading, surface, translation, (int)(lastOutput.Alpha * 255 + 0.5), 0);

                    break;

                case 2:

                    PluginQueue.SearchAspect(shading, surface, translation, (int)(lastOutput.Alpha * 255 + 0.5), 0);

                    break;
                case 3:

                    PluginQueue.HideSymbol(shading, surface, translation, (int)(lastOutput.Alpha * 255 + 0.5), 0);

                    break;
                case 4:

                    PluginQueue.DetachProcess(shading, surface, translation, (int)(lastOutput.Alpha * 255 + 0.5), 0);

                    break;
                case 5:

                    PluginQueue.ViewImage(shading, surface, translation, (int)(lastOutput.Alpha * 255 + 0.5), 0);

                    break;
                case 6:
                    break;
                case 7:
                    break;
            }

            lastOutput = namesLength;

        }// end of method DrawShading.


        /// <summary>
        /// Draw image.
        /// </summary>
        /// <param name="lastImage">MivaFen image.</param>
        /// <param name="lastState">Graphics state.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void TestForm(GraphicImage lastImage, PdfRenderingGraphicsState lastState)
        {
            // Images are gated by RenderImages, not RenderGraphics.
            if (!settings.RenderImages)
            {
                return;
            }

            base.TestForm(lastImage, lastState);

            PdfMatrix matrix = new PdfMatrix(baseMatrix);
            matrix.Multiply(lastOutput.CTM);

            // The image must be an ImageRenderingSurface: the as cast yields null otherwise, and
            // the member access on the next line then throws NullReferenceException.
            ImageRenderingSurface isurface = lastImage.Image as ImageRenderingSurface;

            MivaFen.Core.PdfStream imageStream = isurface.VisualImage.ImageStream;

            lastOutput = namesLength;
        }


        /// <summary>
        /// Draw image mask with the current color.
        /// </summary>
        /// <param name="lastImage">MivaFen image.</param>
        /// <param name="lastState">Graphics state.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void PublishStub(GraphicImage lastImage, PdfRenderingGraphicsState lastState)
        {
            // Image masks follow the same RenderImages gate and ImageRenderingSurface requirement
            // as TestForm, and they also convert the current fill color into rgbBuffer.
            if (!settings.RenderImages)
            {
                return;
            }

            base.PublishStub(lastImage, lastState);

            PdfMatrix matrix = new PdfMatrix(baseMatrix);
            matrix.Multiply(lastOutput.CTM);

            lastOutput.ColorSpace.ConvertToRgb(lastOutput.Color, 0, rgbBuffer, 0);


            ImageRenderingSurface isurface = lastImage.Image as ImageRenderingSurface;

            MivaFen.Core.PdfStream imageStream = isurface.VisualImage.ImageStream;

            lastOutput = namesLength;
        }


        /// <summary>
        /// Start drawing tiling pattern.
        /// </summary>
        /// <param name="lastPattern">MivaFen pattern.</param>
        /// <param name="lastState">Rendering graphics state.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AllocateBuilder(GraphicPattern lastPattern, PdfRenderingGraphicsState lastState)
        {
            base.AllocateBuilder(lastPattern, lastState);

            // The pattern matrix followed by baseMatrix maps the pattern Bbox into device space,
            // which gives the size of one tile there.
            PdfMatrix patternMatrix = new PdfMatrix(lastPattern.Matrix);
            patternMatrix.Multiply(baseMatrix);

            double[] rectangle = lastPattern.Bbox;
            double[] patternRect = patternMatrix.TransformRectangle(rectangle[0], rectangle[1], rectangle[2], rectangle[3]);
            // The transformed tile is moved to the origin while its width and height are kept; for
            // example, (10,20,60,80) becomes (0,0,50,60).
            patternRect[2] = patternRect[2] - patternRect[0];
            patternRect[0] = 0;
            patternRect[3] = patternRect[3] - patternRect[1];
            patternRect[1] = 0;

            // The same Bbox is passed through the pattern matrix and then through baseMatrix,
            // giving the tile's device rectangle at its real position.
            rectangle = lastPattern.Bbox;
            rectangle = lastPattern.Matrix.TransformRectangle(rectangle[0], rectangle[1], rectangle[2], rectangle[3]);
            rectangle = baseMatrix.TransformRectangle(rectangle[0], rectangle[1], rectangle[2], rectangle[3]);
            // CalculateCtm maps that device rectangle onto the origin-based patternRect. The
            // result multiplied by baseMatrix becomes the new baseMatrix, so later draws inside
            // the pattern land in tile-local coordinates.
            PdfMatrix ctm1 = CalculateCtm(rectangle, patternRect);

            ctm1.Multiply(baseMatrix);

            baseMatrix = ctm1;
            lastOutput = namesLength;

        }// end of method DrawPatternBegin.


        /// <summary>
        /// Calculates PDF CTM to fit device.
        /// </summary>
        /// <param name="deviceRect">MivaFen device rectangle.</param>
        /// <param name="patternRect">MivaFen pattern rectangle.</param>
        private PdfMatrix CalculateCtm(double[] deviceRect, double[] patternRect)
        {
            // Named indexes into the four-entry rectangle arrays, which are ordered as left,
            // bottom, right, top.
            int left = 0,
            bottom = 1,
            right = 2,
            top = 3;

            PdfMatrix matrix = new PdfMatrix();

            // Each axis scale is the pattern extent divided by the device extent, and an extent
            // under 0.001 gets scale 1 so the division is never by near zero. For example, device
            // x from 10 to 60 and pattern x from 0 to 50 give (0-50)/(10-60) = 1.
            double dx = deviceRect[left] - deviceRect[right];

            matrix.M11 = Math.Abs(dx) < 0.001f ? 1 : (patternRect[left] - patternRect[right]) / dx;

            double dy = deviceRect[bottom] - deviceRect[top];

            matrix.M22 = Math.Abs(dy) < 0.001f ? 1 : (patternRect[bottom] - patternRect[top]) / dy;

            // The translations send the device left and bottom edges onto the pattern's; with the
            // example above, TX = 0 - 10*1 = -10, so device x 10 maps to 0.
            matrix.TX = patternRect[left] - deviceRect[left] * matrix.M11;

            matrix.TY = patternRect[bottom] - deviceRect[bottom] * matrix.M22;

            // The result only scales and translates; it never rotates or shears.
            matrix.M12 = matrix.M21 = 0;

            return matrix;

        }// end of method CalculatedCTM.


        /// <summary>
        /// Finish drawing tiling pattern.
        /// </summary>
        /// <param name="lastPattern">MivaFen pattern.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisposeEditor(GraphicPattern lastPattern)
        {
            // Only the base handler runs here; baseMatrix keeps whatever AllocateBuilder set.
            base.DisposeEditor(lastPattern);

            lastOutput = namesLength;

        }// end of method DrawPatternEnd.


        /// <summary>
        /// Fill the current path using tiling pattern.
        /// </summary>
        /// <param name="lastPath">Visual path.</param>
        /// <param name="state">Rendering state.</param>
        /// <param name="matrix">Pattern matrix.</param> 
        /// <param name="stroke">True for stroking.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SearchServer(GraphicPath lastPath, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
        {
            if (!settings.RenderGraphics)
            {
                return;
            }

            base.SearchServer(lastPath, state, matrix, stroke);

            // The stroke flag picks StrokePattern, and otherwise FillPattern is used.
            GraphicPattern pattern = stroke ? state.StrokePattern : state.FillPattern;

            // The page rectangle bounds the tile range; an empty page returns before any tile
            // arithmetic.
            MivaFen.Rendering.Core.BoundingBox bounds = new MivaFen.Rendering.Core.BoundingBox((int)visualRoot.Left, (int)visualRoot.Top, (int)(visualRoot.Left + visualRoot.Width), (int)(visualRoot.Top + visualRoot.Height));

            if ((bounds.Width <= 0) || (bounds.Height <= 0))
            {
                return;
            }

            // Tiles are placed with pageMatrix rather than baseMatrix, so the tile grid follows
            // the page or soft-mask mapping and not the pattern-cell mapping set by
            // AllocateBuilder.
            PdfMatrix tileMatrix = new PdfMatrix(pageMatrix);
            tileMatrix.Multiply(pattern.Matrix);

            // Aligned means the Bbox starts at the origin and spans exactly one step in each
            // direction, and the tile matrix reports either IsScaled or Is90Rotated. The nested
            // conditional reduces to IsScaled() || Is90Rotated().
            bool isAligned = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep ? (!tileMatrix.IsScaled() ? tileMatrix.Is90Rotated() : true) : false;

            double[] tileRect = tileMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double tileWidth = tileRect[2] - tileRect[0],
            tileHeight = tileRect[3] - tileRect[1];

            // The cell size in whole device units is rounded up, with a floor of 1; for example, a
            // tile 12.3 wide gives 13, and a width that rounds to 0 gives 1.
            int cellWidth = (int)Math.Ceiling(tileRect[2] - tileRect[0]);
            int cellHeight = (int)Math.Ceiling(tileRect[3] - tileRect[1]);

            if (cellWidth == 0) cellWidth = 1;
            if (cellHeight == 0) cellHeight = 1;

            // The inverse maps the page bounds back into pattern space so the tile indexes can be
            // counted in XStep and YStep units.
            PdfMatrix inverse = new PdfMatrix(tileMatrix);
            inverse.Invert();

            double[] patternBounds = inverse.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);

            // The index range covers every tile that touches the bounds even partly. For example,
            // pattern x from 0 to 100, Bbox x from 0 to 10 and XStep 10 give minX = floor(-10/10)
            // = -1 and maxX = ceil(100/10) = 10.
            int minX = (int)Math.Floor((patternBounds[0] - pattern.Bbox[2]) / pattern.XStep);
            int maxX = (int)Math.Ceiling((patternBounds[2] - pattern.Bbox[0]) / pattern.XStep);

            int minY = (int)Math.Floor((patternBounds[1] - pattern.Bbox[3]) / pattern.YStep);
            int maxY = (int)Math.Ceiling((patternBounds[3] - pattern.Bbox[1]) / pattern.YStep);
            // In the aligned case, indexes come from device pixels relative to the rounded tile
            // origin. Integer division truncates toward zero, so one is subtracted when the edge
            // lies before the origin; for example, X1 = -5, origin 0 and cell 10 give 0 and then
            // -1.
            if (isAligned)
            {
                int originX = (int)Math.Round(tileMatrix.TX);
                int originY = (int)Math.Round(tileMatrix.TY);

                minX = (bounds.X1 - originX) / cellWidth;
                if (bounds.X1 < originX)
                    minX--;

                maxX = (bounds.X2 - originX) / cellWidth;
                if (bounds.X2 <= originX)
                    maxX--;

                minY = (bounds.Y1 - originY) / cellHeight;
                if (bounds.Y1 < originY)
                    minY--;

                maxY = (bounds.Y2 - originY) / cellHeight;
                if (bounds.Y2 <= originY)
                    maxY--;
            }

            // One more tile is added on the low side if the rounded device start of tile minX
            // still lies past the bounds edge. For example, TX 5, minX 0 and tileWidth 10 give
            // (int)5.5 = 5 > X1 = 0, so minX becomes -1.
            if ((int)(tileMatrix.TX + minX * tileWidth + 0.5) > bounds.X1)
                minX--;

            if ((int)(tileMatrix.TY + minY * tileHeight + 0.5) > bounds.Y1)
                minY--;

            lastOutput = namesLength;


        }// end of method FillPatternPath.


        /// <summary>
        /// Start drawing soft mask.
        /// </summary>
        /// <param name="bounds">Soft mask bounds.</param>
        /// <param name="state">Rendering graphics state.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CloneComponent(double[] bounds, PdfRenderingGraphicsState state)
        {
            // Everything, including the base call and the matrix push, happens only when
            // DisconnectRegistry is set. PublishServer tests the same condition, so pushes and
            // pops stay paired.
            if (state.DisconnectRegistry != null)
            {
                base.CloneComponent(bounds, state);

                // The current pair is saved before any change; PublishServer pops it back.
                softMaskMatrices.Push(new PdfMatrix[] { baseMatrix, pageMatrix });

                // DisplayItem must be an object[] holding the GraphicSoftMask at index 0 and the
                // mask box as double[] at index 1; any other shape leads to a null dereference
                // below.
                object[] dataList = lastOutput.DisplayItem as object[];

                GraphicSoftMask softMask = dataList[0] as GraphicSoftMask;
                double[] maskBox = dataList[1] as double[];

                // The corners are reordered so min and max hold whatever order the box was given
                // in. All four corners are then transformed, because a rotating CTM can make any
                // corner the device minimum.
                double minX = System.Math.Min(maskBox[0], maskBox[2]),
                maxX = System.Math.Max(maskBox[0], maskBox[2]),
                minY = System.Math.Min(maskBox[1], maskBox[3]),
                maxY = System.Math.Max(maskBox[1], maskBox[3]);



                PdfPoint point1 = new PdfPoint(minX, minY),
                point2 = new PdfPoint(maxX, minY),
                point3 = new PdfPoint(minX, maxY),
                point4 = new PdfPoint(maxX, maxY);


                point1 = lastOutput.CTM.TransformPoint(point1);
                point2 = lastOutput.CTM.TransformPoint(point2);
                point3 = lastOutput.CTM.TransformPoint(point3);
                point4 = lastOutput.CTM.TransformPoint(point4);

                point1 = baseMatrix.TransformPoint(point1);
                point2 = baseMatrix.TransformPoint(point2);
                point3 = baseMatrix.TransformPoint(point3);
                point4 = baseMatrix.TransformPoint(point4);

                double deviceMinX = Math.Min(Math.Min(point1.X, point2.X), Math.Min(point3.X, point4.X));
                double deviceMinY = Math.Min(Math.Min(point1.Y, point2.Y), Math.Min(point3.Y, point4.Y));
                double deviceMaxX = Math.Max(Math.Max(point1.X, point2.X), Math.Max(point3.X, point4.X));
                double deviceMaxY = Math.Max(Math.Max(point1.Y, point2.Y), Math.Max(point3.Y, point4.Y));

                MivaFen.Rendering.Core.BoundingBox box = new MivaFen.Rendering.Core.BoundingBox(deviceMinX, deviceMinY, deviceMaxX, deviceMaxY);

                // Only a box with positive width and height is recorded in the soft mask.
                // baseMatrix is replaced by a new matrix before its translation is edited, so the
                // object saved on the stack keeps the old offset. For example, a box at (100,50)
                // makes device point (100,50) land at (0,0).
                if (box.Width > 0)
                {
                    if (box.Height > 0)
                    {
                        softMask.Bounds = new int[] { box.X1, box.Y1, box.X2, box.Y2 };

                        baseMatrix = new PdfMatrix(baseMatrix);
                        baseMatrix.TX -= box.X1;
                        baseMatrix.TY -= box.Y1;

                        pageMatrix = new PdfMatrix(baseMatrix);
                    }
                }


                // For a luminosity mask with a canvas, the backdrop color is converted to RGB in
                // the group's color space, falling back to gray when the group has none.
                if (softMask.Luminosity)
                {
                    if (softMask.Canvas != null)
                    {
                        PdfColorSpace colorSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;

                        if (colorSpace == null)
                        {
                            colorSpace = new PdfGrayColorSpace();
                        }

                        byte[] backdrop = new byte[3];


                        colorSpace.ConvertToRgb(softMask.BackdropColor, 0, backdrop, 0);

                    }
                }
                lastOutput = namesLength;
            }

        }// end of method DrawSoftMaskBegin.


        /// <summary>
        /// Finish drawing soft mask.
        /// </summary>
        /// <param name="state">Rendering graphics state.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void PublishServer(PdfRenderingGraphicsState state)
        {
            // The Count guard leaves both matrices unchanged when nothing was saved.
            if (state.DisconnectRegistry != null)
            {
                base.PublishServer(state);

                if (softMaskMatrices.Count > 0)
                {
                    // This restores the base and page matrices that were in use before the
                    // matching CloneComponent.
                    PdfMatrix[] saved = softMaskMatrices.Pop();
                    baseMatrix = saved[0];
                    pageMatrix = saved[1];
                }

                object cobject = state.DisconnectRegistry.Canvas;


                lastOutput = namesLength;
            }

        }// end of method DrawSoftMaskEnd.


        /// <summary>
        /// Before starting processing the specified group xobject.
        /// </summary>
        /// <param name="lastState">PDF rendering graphics state.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FormatProcess(PdfRenderingGraphicsState lastState)
        {
            // Group begin, group end and group drawing write no XML here; only the base handler
            // runs before lastOutput is reset.
            base.FormatProcess(lastState);

            lastOutput = namesLength;

        }// end of method DrawTransparencyGroupBegin.


        /// <summary>
        /// After finishing processing the specified transparency group xobject.
        /// </summary>
        /// <param name="groupBounds">Group bounding box.</param>
        /// <param name="groupMatrix">Group matrix.</param>
        /// <param name="state">PDF rendering graphics state.</param>
        /// <param name="group">Transparency group.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ListAssistant(double[] groupBounds, double[] groupMatrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.ListAssistant(groupBounds, groupMatrix, state, group);

            lastOutput = namesLength;

        }// end of method DrawTransparencyGroupEnd.


        /// <summary>
        /// Processes the specified transparency group.
        /// </summary>
        /// <param name="lastState">PDF rendering graphics state.</param>
        /// <param name="group">Transparency group.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ListBitmap(PdfRenderingGraphicsState lastState, PdfTransparencyGroup group)
        {
            base.ListBitmap(lastState, group);

            lastOutput = namesLength;

        }// end of method Drawing.


        #region Private Static Methods


        /// <summary> 
        /// Converts graphics path to XAML path 
        /// </summary> 
        /// <returns>PDF Paths as Xaml path.</returns> 
        internal static string ChangeXmlFile(GraphicPath lastPath)
        {
            // dx and dy track the current point, which case 4 needs as its first control point.
            double dx = 0.0, dy = 0.0;

            StringBuilder stringBuilder = new StringBuilder();

            // This walks the linked items from Start through Next until null; a path with no items
            // gives an empty string.
            GraphicPathItem item = lastPath.Start;

            while (item != null)
            {
                switch (item.ItemCommand)
                {
                    // Commands 1 to 6 are handled, and any other value adds nothing. Coordinates
                    // use the invariant culture so decimals always use '.'.
                    case 1: //move

                        {
                            double x = item.Points[0];
                            double y = item.Points[1];

                            stringBuilder.AppendFormat(CultureInfo.InvariantCulture, TextFile.OrderCondition(29193), x, y);

                            dx = x;
                            dy = y;
                        }
                        break;

                    case 2: //line

                        {
                            double x = item.Points[0];
                            double y = item.Points[1];

                            stringBuilder.AppendFormat(CultureInfo.InvariantCulture, TextFile.OrderCondition(29246), x, y);

                            dx = x;
                            dy = y;
                        }
                        break;

                    case 3: //curve

                        {
                            double x1 = item.Points[0];
                            double y1 = item.Points[1];
                            double x2 = item.Points[2];
                            double y2 = item.Points[3];
                            double x3 = item.Points[4];
                            double y3 = item.Points[5];

                            stringBuilder.AppendFormat(CultureInfo.InvariantCulture, TextFile.OrderCondition(29299), x1, y1, x2, y2, x3, y3);

                            dx = x3;
                            dy = y3;
                        }
                        break;

                    // This follows the PDF v operator: the first control point is the current
                    // point. For example, current point (0,0) with points [10,10,20,0] gives the
                    // curve (0,0), (10,10), (20,0).
                    case 4: //curve v

                        {
                            double x2 = item.Points[0];
                            double y2 = item.Points[1];
                            double x3 = item.Points[2];
                            double y3 = item.Points[3];

                            stringBuilder.AppendFormat(CultureInfo.InvariantCulture, TextFile.OrderCondition(29299), dx, dy, x2, y2, x3, y3);

                            dx = x3;
                            dy = y3;

                        }

                        break;

                    // This follows the PDF y operator: the second control point repeats the end
                    // point. For example, [10,10,20,0] gives (10,10), (20,0), (20,0).
                    case 5: //curve y

                        {
                            double x1 = item.Points[0];
                            double y1 = item.Points[1];
                            double x3 = item.Points[2];
                            double y3 = item.Points[3];

                            stringBuilder.AppendFormat(CultureInfo.InvariantCulture, TextFile.OrderCondition(29299), x1, y1, x3, y3, x3, y3);

                            dx = x3;
                            dy = y3;

                        }

                        break;

                    // Closing appends a fixed string and leaves dx and dy unchanged.
                    case 6: //close

                        stringBuilder.Append(TextFile.OrderCondition(29457));

                        break;
                }

                item = item.Next;
            }

            return stringBuilder.ToString();

        }// end of method ConvertPdfPathToWpfPath.


        /// <summary>
        /// Transforms the MivaFen matrix to XAML.
        /// </summary>
        private static string ConvertMatrixToXaml(PdfMatrix matrix)
        {
            // The six values are written in the order M11, M12, M21, M22, TX, TY, with the
            // invariant culture.
            return string.Format(CultureInfo.InvariantCulture, TextFile.OrderCondition(29462), matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
        }// end of method ConvertMatrixToXaml.


        #endregion of Private Static Methods


        #endregion of Protected Methods Region


    }// end of class ActivitySite.


}// end of namespace MivaFen.Render.Win.
