/*
 * Turns drawing callbacks from the LineHelper base into XML written through an XmlTextWriter. Each
 * stroke or fill becomes one element whose attributes hold a path string from PublishComponent, an
 * RGB color, alpha, stroke or fill parameters and a matrix string from RebuildPartition. The
 * constructor builds transformMatrix from the page box and rotation, and each drawing call
 * combines a copy of it with the current CTM. The openElements stack holds one counter per saved
 * graphics level: IncreaseSymbol pushes a counter, CloseMemory and ClearToolbox add to it, and
 * SaveToolbox pops it and closes that many elements, so saves and restores must stay paired. Every
 * override calls its base method first and then sets dataPosition back to lastReason.
 */
using System;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win;

/// <summary>
/// Every override is sealed and marked EditorBrowsable Never, and most return early when the
/// matching RenderGraphics, RenderText or RenderImages setting is off.
/// </summary>
class DatabaseInfo : LineHelper
{
    /// <summary>
    /// Indexed by (int)graphicsState.LineJoin, so only join values 0 to 2 have an entry.
    /// </summary>
    static string[] lineJoinMap = new string[]
    {
        BuilderDesigner.RebuildEmulator(29687),
        BuilderDesigner.RebuildEmulator(29698),
        BuilderDesigner.RebuildEmulator(29709),
    };

    /// <summary>
    /// Indexed by (int)graphicsState.LineCap, so only cap values 0 to 2 have an entry.
    /// </summary>
    static string[] lineCapMap = new string[]
    {
        BuilderDesigner.RebuildEmulator(29720),
        BuilderDesigner.RebuildEmulator(29698),
        BuilderDesigner.RebuildEmulator(29729),
    };

    /// <summary>
    /// Two entries, chosen by bit 1 of dataPosition.Flags in the fill and clip writers.
    /// </summary>
    static string[] fillRule = new string[]
    {
        BuilderDesigner.RebuildEmulator(29742),
        BuilderDesigner.RebuildEmulator(29757),
    };

    /// <summary>
    /// Page width and height after rotation. For a 612 by 792 box with rotate 90, width becomes 792
    /// and height 612.
    /// </summary>
    double width;
    double height;
    /// <summary>
    /// Scratch buffer filled by ConvertToRgb. Only bytes 0 to 2 (red, green, blue) are read
    /// afterwards.
    /// </summary>
    byte[] color;
    /// <summary>
    /// Visible area, anchored at 0,0 with the rotated page size. Shading and tiling use it as the
    /// clip box, and every restore resets it.
    /// </summary>
    PdfVisualRectangle repository;
    XmlTextWriter xmlWriter;
    PdfRendererSettings settings;
    /// <summary>
    /// Each entry is a one-element array, so the counter on top can be raised in place through
    /// Peek()[0] without popping it.
    /// </summary>
    Stack<int[]> openElements;
    /// <summary>
    /// Only ever increases, so each clip definition written by CloseMemory gets a distinct numeric
    /// suffix in its id.
    /// </summary>
    int saveLevel;
    /// <summary>
    /// Maps page space to output space. DisposeMethod and OpenBuilder replace it, and later drawing
    /// calls use the new value.
    /// </summary>
    PdfMatrix transformMatrix;
    /// <summary>
    /// Used as the base matrix for tiling patterns in BatchBuildDialog. Only the constructor and
    /// OpenBuilder set it.
    /// </summary>
    PdfMatrix renderingMatrix;

    internal DatabaseInfo(
        XmlTextWriter xmlWriter,
        PdfRendererSettings settings,
        PdfStandardRectangle pageBox,
        int rotate)
        : base(null)
    {
        this.settings = settings;
        this.xmlWriter = xmlWriter;
        // Only 0, 180 and -180 keep the box orientation. Every other value, including unlisted
        // angles, swaps width and height.
        if (rotate == 0 || rotate == 180 || rotate == -180)
        {
            this.width = pageBox.Width;
            this.height = pageBox.Height;
        }
        else
        {
            this.width = pageBox.Height;
            this.height = pageBox.Width;
        }
        // Built once per page from the page box corners and the rotation.
        transformMatrix = RegisterComponent(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotate);
        renderingMatrix = new PdfMatrix(transformMatrix);
        this.color = new byte[16384];
        this.openElements = new Stack<int[]>();
        // Counter for the outermost level, so Peek in CloseMemory and ClearToolbox works before
        // any save.
        this.openElements.Push(new int[1]);
        this.saveLevel = 0;
        // The visible area starts out as the whole page.
        this.repository = new PdfVisualRectangle(0, 0, this.width, this.height);
    }

    /// <summary>
    /// Builds the page matrix for the four listed quarter turns. Each case negates one axis with a
    /// scale and shifts by a corner of the box. Any other rotate value falls to default and returns
    /// a new PdfMatrix unchanged.
    /// </summary>
    internal PdfMatrix RegisterComponent(double minX, double minY, double maxX, double maxY, int rotate)
    {
        // Both constants are 1.0, so the Scale calls only flip the sign of an axis and never
        // resize.
        const double flipHorisontal = 1.0;
        const double flipVertical = 1.0;
        PdfMatrix result = new PdfMatrix();
        switch (rotate)
        {
            case 0:
                result.Translate(-minX, maxY);
                result.Scale(flipHorisontal, -flipVertical);
                break;
            case 90:
            case -270:
                result.Rotate(90.0);
                result.Scale(flipHorisontal, -flipVertical);
                result.Translate(-minX, -minY);
                break;
            case 180:
            case -180:
                result.Scale(-flipHorisontal, flipVertical);
                result.Translate(-maxX, -minY);
                break;
            case 270:
            case -90:
                result.Rotate(-90.0);
                result.Scale(flipHorisontal, -flipVertical);
                result.Translate(-maxX, -maxY);
                break;
            default:
                break;
        }
        return result;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void IncreaseSymbol(PdfRenderingGraphicsState graphicsState)
    {
        // A new save level starts with a counter of zero clip groups.
        base.IncreaseSymbol(graphicsState);
        openElements.Push(new int[1]);
        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void SaveToolbox(PdfRenderingGraphicsState graphicsState)
    {
        base.SaveToolbox(graphicsState);
        // The Count check stops Pop from throwing when there are more restores than saves.
        if (openElements.Count > 0)
        {
            int[] elemsCount = openElements.Pop();
            // Closes each clip group opened at the level being restored. For example, a counter of
            // 2 writes two end elements.
            while (elemsCount[0] > 0)
            {
                xmlWriter.WriteEndElement();
                elemsCount[0] = elemsCount[0] - 1;
            }
        }
        // A restore resets the visible area to the full page.
        repository = new PdfVisualRectangle(0, 0, width, height);
        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void EditDialog(PdfRenderingGraphicsState graphicsState)
    {
        base.EditDialog(graphicsState);
        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void ToggleRegistry(ExtensibleGraphicPath path, 
        PdfRenderingGraphicsState graphicsState,
        bool isStroke)
    {
        // This check comes before the base call, so with graphics off the base stroke handling
        // does not run either.
        if (!settings.RenderGraphics)
            return;
        base.ToggleRegistry(path, graphicsState, isStroke);

        // Converts the current color to RGB in the scratch buffer, and the color attribute below
        // formats bytes 0 to 2.
        dataPosition.ColorSpace.ConvertToRgb(dataPosition.Color, 0, color, 0);

        // The matrix written out is the page matrix combined with the current CTM.
        PdfMatrix saveCtm = new PdfMatrix(transformMatrix);
        saveCtm.Multiply(dataPosition.CTM);
        xmlWriter.WriteStartElement(BuilderDesigner.RebuildEmulator(28803));
        // path
        xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(28812), PublishComponent(path));
        // color
        xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(28815), BuilderDesigner.RebuildEmulator(28824));
        // The three RGB bytes are filled into the format string in red, green, blue order.
        xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(28833), string.Format(BuilderDesigner.RebuildEmulator(28846), color[0], color[1], color[2]));
        // alpha
        xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(28891),
            string.Format(CultureInfo.InvariantCulture, BuilderDesigner.RebuildEmulator(28920), new object[] { graphicsState.StrokeAlpha }));
        // stroke style parameters
        xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(28945),
            string.Format(CultureInfo.InvariantCulture, BuilderDesigner.RebuildEmulator(28920), new object[] { graphicsState.LineWidth }));
        // A cap or join value outside 0 to 2 would throw an index exception on these lookups.
        xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(28970), lineCapMap[(int)graphicsState.LineCap]);
        xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(28999), lineJoinMap[(int)graphicsState.LineJoin]);
        // Dash attributes are written only for a non-empty pattern. For [3, 2], the first value is
        // formatted alone and each later value is appended through the separator format.
        if (graphicsState.DashPattern != null && graphicsState.DashPattern.Length > 0)
        {
            string dashArray = string.Format(CultureInfo.InvariantCulture, BuilderDesigner.RebuildEmulator(28920), new object[] { graphicsState.DashPattern[0] });
            for (int i = 1; i < graphicsState.DashPattern.Length; i++)
            {
                dashArray += string.Format(CultureInfo.InvariantCulture, BuilderDesigner.RebuildEmulator(29030), new object[] { graphicsState.DashPattern[i] });
            }
            xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(29057), dashArray);
            xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(29090), string.Format(CultureInfo.InvariantCulture, BuilderDesigner.RebuildEmulator(28920), new object[] { graphicsState.DashPhase }));
        }
        // coordinate transformation matrix CTM
        xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(29125), RebuildPartition(saveCtm));
        // Each stroke produces one closed element, so no entry is added to openElements.
        xmlWriter.WriteEndElement();
        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void UnregisterEmulator(
        ExtensibleGraphicPath path,
        PdfRenderingGraphicsState graphicsState,
        PdfFillMode fillMode,
        bool isClip)
    {
        // With graphics off, only clip fills go on. With text off, clip fills return here.
        if (!settings.RenderGraphics && !isClip)
            return;
        if (!settings.RenderText && isClip)
            return;

        base.UnregisterEmulator(path, graphicsState, fillMode, isClip);

        // Uses the same color conversion as the stroke writer. The fill rule attribute below reads
        // bit 1 of Flags: Flags 2 or 3 picks index 1, and Flags 0 or 1 picks index 0.
        dataPosition.ColorSpace.ConvertToRgb(dataPosition.Color, 0, color, 0);

        PdfMatrix saveCtm = new PdfMatrix(transformMatrix);
        saveCtm.Multiply(dataPosition.CTM);

        // Unlike the stroke element, this element carries fill alpha and a fill rule instead of
        // line parameters.
        xmlWriter.WriteStartElement(BuilderDesigner.RebuildEmulator(28803));
        // path
        xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(28812), PublishComponent(path));
        // color
        xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(28815), string.Format(BuilderDesigner.RebuildEmulator(28846), color[0], color[1], color[2]));
        // alpha
        xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(29144),
            string.Format(CultureInfo.InvariantCulture, BuilderDesigner.RebuildEmulator(28920), new object[] { graphicsState.FillAlpha }));
        // fill rule
        xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(29169), fillRule[((int)dataPosition.Flags & 2) >>> 1 & 1]);
        // coordinate transformation matrix CTM
        xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(29125), RebuildPartition(saveCtm));
        // One closed element per fill, so the save stack is not touched.
        xmlWriter.WriteEndElement();
        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void CloseMemory(ExtensibleGraphicPath path,
        PdfRenderingGraphicsState graphicsState,
        PdfFillMode fillMode,
        bool isClip)
    {
        base.CloseMemory(path, graphicsState, fillMode, isClip);

        PdfMatrix saveCtm = new PdfMatrix(transformMatrix);
        saveCtm.Multiply(dataPosition.CTM);

        // The path string is built once and used in the clip definition.
        string pathData = PublishComponent(path);
        if (!isClip)
        {
            // Counts one more open element at the current save level, so the matching SaveToolbox
            // writes its end element.
            openElements.Peek()[0] = openElements.Peek()[0] + 1;

            // The id is a fixed prefix plus the counter, which is incremented after use. The first
            // clip uses suffix 0, the next uses 1.
            string patternId = BuilderDesigner.RebuildEmulator(29188) + (saveLevel++).ToString();
            // The outer definition element carries the id and wraps a path element. Both are
            // closed right away.
            xmlWriter.WriteStartElement(BuilderDesigner.RebuildEmulator(29188));
            xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(29205), patternId);
            // clip definition
            xmlWriter.WriteStartElement(BuilderDesigner.RebuildEmulator(28803));
            // path
            xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(28812), pathData);
            // fill rule
            xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(29169), fillRule[((int)dataPosition.Flags & 2) >>> 1 & 1]);
            // coordinate transformation matrix CTM
            xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(29125), RebuildPartition(saveCtm));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            // clip
            xmlWriter.WriteStartElement(BuilderDesigner.RebuildEmulator(29210));
            // This element is left open on purpose: later drawing is nested inside it until the
            // restore closes it. Its attribute puts the id between two fixed strings.
            xmlWriter.WriteAttributeString(BuilderDesigner.RebuildEmulator(29213), BuilderDesigner.RebuildEmulator(29232) + patternId + BuilderDesigner.RebuildEmulator(29243));
        }
        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void ClearToolbox(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState)
    {
        base.ClearToolbox(path, graphicsState);
        // Raises the count of elements that the matching restore will close.
        openElements.Peek()[0] = openElements.Peek()[0] + 1;
        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void ExitContext(GraphicShading sh,
        PdfRenderingGraphicsState graphicsState,
        bool stroke,
        bool fillClip)
    {
        // Shadings are skipped entirely, base call included, when graphics are off.
        if (!settings.RenderGraphics)
            return;
        base.ExitContext(sh, graphicsState, stroke, fillClip);
        // A shading without a color space draws nothing.
        if (sh.ColorSpace == null)
            return;

        PdfMatrix ctm = new PdfMatrix(transformMatrix);
        ctm.Multiply(sh.CTM);

        // The clip box is the visible area, with coordinates cut to whole numbers by the int
        // casts.
        BoundingBox clipBox = new BoundingBox(
            (int)repository.Left,
            (int)repository.Top,
            (int)(repository.Left + repository.Width),
            (int)(repository.Top + repository.Height));

        byte[] background = null;
        // The background color is converted only when the shading asks for it, and it then fills
        // the whole surface before painting.
        if (sh.UseBackground)
        {
            background = new byte[3];
            sh.ColorSpace.ConvertToRgb(sh.Background, 0, background, 0);
        }

        // The shading's own box limits the area only when it is well formed (min below max on both
        // axes). If the intersection has no width or height, nothing is drawn.
        if (sh.Bbox[0] < sh.Bbox[2])
        {
            if (sh.Bbox[1] < sh.Bbox[3])
            {
                double[] shBoxPoints = ctm.TransformRectangle(sh.Bbox[0], sh.Bbox[1], sh.Bbox[2], sh.Bbox[3]);
                BoundingBox shBox = new BoundingBox(shBoxPoints[0], shBoxPoints[1], shBoxPoints[2], shBoxPoints[3]);
                clipBox = BoundingBox.Intersect(clipBox, shBox);
                if (clipBox.Width == 0 || clipBox.Height == 0)
                    return;
            }
        }

        // Moves the clip box origin to 0,0, so the surface is exactly the clip size. For example,
        // a clip of (10,20)-(110,70) gives a 100 by 50 surface.
        PdfMatrix bitmapMatrix = PdfMatrix.TranslatedMatrix(-clipBox.X1, -clipBox.Y1);
        double[] imageRectPoints = bitmapMatrix.TransformRectangle(clipBox.X1, clipBox.Y1, clipBox.X2, clipBox.Y2);
        BoundingBox imageBox = new BoundingBox(imageRectPoints[0], imageRectPoints[1], imageRectPoints[2], imageRectPoints[3]);
        PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(imageBox.Width, imageBox.Height);

        // After this step, bitmapMatrix maps shading space straight into surface pixels.
        bitmapMatrix.Multiply(ctm);
        if (background != null)
        {
            // Packs the color as ARGB with full alpha. RGB (255,128,0) gives 0xFFFF8000. unchecked
            // is needed because 0xff000000 is larger than int.MaxValue.
            int backgroundColor = unchecked((int)0xff000000 + (background[0] << 16) + (background[1] << 8) + (background[2] << 0));
            for (int i = 0; i < surface.Bitmap.Length; i++)
            {
                surface.Bitmap[i] = backgroundColor;
            }
        }

        // Chooses a painter by ShadingType, which defaults to 0 when missing. Types 6 and 7 and
        // unknown types paint nothing. Alpha is rounded to 0 to 255, so 0.5 gives 127.5 + 0.5,
        // which truncates to 128.
        switch ((int)sh.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
        {
            case 1:
                GroupScope.CopyEmulator(sh, surface, bitmapMatrix, (int)(dataPosition.Alpha * 255.0 + 0.5), 0);
                break;
            case 2:
                GroupScope.FormatReference(sh, surface, bitmapMatrix, (int)(dataPosition.Alpha * 255.0 + 0.5), 0);
                break;
            case 3:
                GroupScope.UnregisterPartition(sh, surface, bitmapMatrix, (int)(dataPosition.Alpha * 255.0 + 0.5), 0);
                break;
            case 4:
                GroupScope.RebuildXmlFile(sh, surface, bitmapMatrix, (int)(dataPosition.Alpha * 255.0 + 0.5), 0);
                break;
            case 5:
                GroupScope.RemoveContext(sh, surface, bitmapMatrix, (int)(dataPosition.Alpha * 255.0 + 0.5), 0);
                break;
            case 6:
            case 7:
            default:
                break;
        }
        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void HideMethod(GraphicImage sh, PdfRenderingGraphicsState graphicsState)
    {
        // Image drawing depends on the RenderImages setting.
        if (!settings.RenderImages)
            return;
        base.HideMethod(sh, graphicsState);

        PdfMatrix ctm = new PdfMatrix(transformMatrix);
        ctm.Multiply(dataPosition.CTM);

        ImageRenderingSurface imgSurface = sh.Image as ImageRenderingSurface;
        byte[] imageStream = imgSurface.VisualImage.ImageStream;

        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void TestPage(GraphicImage sh, PdfRenderingGraphicsState graphicsState)
    {
        // Uses the same gate as HideMethod, and also converts the current color to RGB before
        // reading the image.
        if (!settings.RenderImages)
            return;
        base.TestPage(sh, graphicsState);

        PdfMatrix ctm = new PdfMatrix(transformMatrix);
        ctm.Multiply(dataPosition.CTM);
        dataPosition.ColorSpace.ConvertToRgb(dataPosition.Color, 0, color, 0);

        ImageRenderingSurface imgSurface = sh.Image as ImageRenderingSurface;
        byte[] imageStream = imgSurface.VisualImage.ImageStream;

        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void DisposeMethod(GraphicPattern pattern, PdfRenderingGraphicsState graphicsState)
    {
        base.DisposeMethod(pattern, graphicsState);

        // Runs the pattern box through the pattern matrix and the page matrix to find its extent.
        PdfMatrix patternMatrix = new PdfMatrix(pattern.Matrix);
        patternMatrix.Multiply(transformMatrix);
        double[] patternBBoxPoints = pattern.Bbox;
        double[] patternBBox = patternMatrix.TransformRectangle(patternBBoxPoints[0], patternBBoxPoints[1], patternBBoxPoints[2], patternBBoxPoints[3]);

        // Moves that box to the origin, keeping only its size. For example, [10,20,60,80] becomes
        // [0,0,50,60].
        patternBBox[2] = patternBBox[2] - patternBBox[0];
        patternBBox[0] = 0;
        patternBBox[3] = patternBBox[3] - patternBBox[1];
        patternBBox[1] = 0;
        patternBBoxPoints = pattern.Bbox;
        // The box corners are transformed again, one matrix at a time, to get the source rectangle
        // for SplitDrive.
        patternBBoxPoints = pattern.Matrix.TransformRectangle(patternBBoxPoints[0], patternBBoxPoints[1], patternBBoxPoints[2], patternBBoxPoints[3]);
        patternBBoxPoints = transformMatrix.TransformRectangle(patternBBoxPoints[0], patternBBoxPoints[1], patternBBoxPoints[2], patternBBoxPoints[3]);

        // Maps the transformed pattern box onto the origin-based box, then adds the page matrix.
        PdfMatrix matrix = SplitDrive(patternBBoxPoints, patternBBox);
        matrix.Multiply(transformMatrix);

        double fillWidth = patternBBox[2];
        double fillHeight = patternBBox[0];
        double fillScaleY = patternBBox[3];
        double fillOldHeight = patternBBox[1];

        // Later drawing inside the pattern uses this matrix until something replaces
        // transformMatrix again.
        transformMatrix = matrix;
        dataPosition = lastReason;
    }

    /// <summary>
    /// Builds a scale-and-translate matrix that maps the rectangle graphicalShape onto bBox, with
    /// no rotation or skew. Both arrays are ordered min X, min Y, max X, max Y.
    /// </summary>
    PdfMatrix SplitDrive(double[] graphicalShape, double[] bBox)
    {
        const int minX = 0;
        const int minY = 1;
        const int maxX = 2;
        const int maxY = 3;

        PdfMatrix result = new PdfMatrix();

        double graphicalShapeWidth = graphicalShape[minX] - graphicalShape[maxX];
        // A width under 0.001 keeps a scale of 1 rather than dividing by almost zero. For shape
        // [100,200,150,260] and bBox [0,0,50,60], M11 is (0-50)/(100-150) = 1.
        result.M11 = System.Math.Abs(graphicalShapeWidth) < 0.001f ? 1.0 : (bBox[minX] - bBox[maxX]) / graphicalShapeWidth;


        double graphicalShapeHeight = graphicalShape[minY] - graphicalShape[maxY];
        result.M22 = System.Math.Abs(graphicalShapeHeight) < 0.001f ? 1.0 : (bBox[minY] - bBox[maxY]) / graphicalShapeHeight;

        // The shift makes the min corner land on bBox's min corner. In the example above, TX = 0 -
        // 100*1 = -100 and TY = 0 - 200*1 = -200.
        result.TX = bBox[minX] - graphicalShape[minX] * result.M11;
        result.TY = bBox[minY] - graphicalShape[minY] * result.M22;

        result.M12 = 0;
        result.M21 = 0;

        return result;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void AllocatePartition(GraphicPattern sh)
    {
        base.AllocatePartition(sh);
        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void BatchBuildDialog(ExtensibleGraphicPath path,
        PdfRenderingGraphicsState graphicsState,
        PdfMatrix matrix,
        bool isStroke)
    {
        if (!settings.RenderGraphics)
            return;
        base.BatchBuildDialog(path, graphicsState, matrix, isStroke);

        // Stroke and fill each have their own pattern in the graphics state.
        GraphicPattern sh = isStroke ? graphicsState.StrokePattern : graphicsState.FillPattern;

        BoundingBox clipBox = new BoundingBox(
            (int)repository.Left,
            (int)repository.Top,
            (int)(repository.Left + repository.Width),
            (int)(repository.Top + repository.Height));

        // Nothing is tiled when the visible area is empty.
        if (clipBox.Width <= 0 || clipBox.Height <= 0)
            return;

        PdfMatrix shMatrix = new PdfMatrix(renderingMatrix);
        shMatrix.Multiply(sh.Matrix);
        bool isSimple;
        // Tiling counts as simple when the cell box starts at 0,0 and is exactly one step wide and
        // tall, and the matrix passes the IsScaled check or, failing that, the Is90Rotated check.
        if (sh.Bbox[0] == 0 && sh.Bbox[1] == 0 && sh.Bbox[2] == sh.XStep && sh.Bbox[3] == sh.YStep)
            if (!shMatrix.IsScaled())
                isSimple = shMatrix.Is90Rotated();
            else
                isSimple = true;
        else
            isSimple = false;

        double[] shBboxPoints = shMatrix.TransformRectangle(sh.Bbox[0], sh.Bbox[1], sh.Bbox[2], sh.Bbox[3]);
        double shWidth = shBboxPoints[2] - shBboxPoints[0];
        double shHeight = shBboxPoints[3] - shBboxPoints[1];
        // Cell size in output pixels is rounded up, and a zero size is raised to 1.
        int maxSizeX = (int)System.Math.Ceiling(shBboxPoints[2] - shBboxPoints[0]);
        int maxSizeY = (int)System.Math.Ceiling(shBboxPoints[3] - shBboxPoints[1]);
        if (maxSizeX == 0)
            maxSizeX = 1;
        if (maxSizeY == 0)
            maxSizeY = 1;

        PdfMatrix invMatrix = new PdfMatrix(shMatrix);
        invMatrix.Invert();
        // The clip box is mapped back into pattern space to find which tile indices overlap it.
        double[] clipBBox = invMatrix.TransformRectangle(clipBox.X1, clipBox.Y1, clipBox.X2, clipBox.Y2);

        // Tile index range: floor on the low side and ceiling on the high side. With a cell box
        // from 0 to 10, XStep 10 and a clip from 0, x1 = floor(-1) = -1.
        int x1 = (int)System.Math.Floor((clipBBox[0] - sh.Bbox[2]) / sh.XStep);
        int x2 = (int)System.Math.Ceiling((clipBBox[2] - sh.Bbox[0]) / sh.XStep);
        int y1 = (int)System.Math.Floor((clipBBox[1] - sh.Bbox[3]) / sh.YStep);
        int y2 = (int)System.Math.Ceiling((clipBBox[3] - sh.Bbox[1]) / sh.YStep);

        if (isSimple)
        {
            int tx = (int)System.Math.Round(shMatrix.TX);
            int ty = (int)System.Math.Round(shMatrix.TY);
            // Integer division truncates toward zero, so a clip edge left of tx needs one more
            // step down. For example, X1 = -5, tx = 0 and size 10 gives 0, which is then lowered
            // to -1.
            x1 = (clipBox.X1 - tx) / maxSizeX; if (clipBox.X1 < tx) { x1--; }
            x2 = (clipBox.X2 - tx) / maxSizeX; if (clipBox.X2 <= tx) { x2--; }
            y1 = (clipBox.Y1 - ty) / maxSizeY; if (clipBox.Y1 < ty) { y1--; }
            y2 = (clipBox.Y2 - ty) / maxSizeY; if (clipBox.Y2 <= ty) { y2--; }
        }

        // Adds one more tile when the first tile's rounded start still lies past the clip edge.
        if ((int)(shMatrix.TX + x1 * shWidth + 0.5) > clipBox.X1) x1--;
        if ((int)(shMatrix.TY + y1 * shHeight + 0.5) > clipBox.Y1) y1--;


        if (isSimple)
        {
            double step1 = sh.XStep;
            double step2 = sh.YStep;
            double offsetX = shMatrix.TX;
            double offsetY = shMatrix.TY;
        }

        // Pixel size of the tiled block. For example, x1 = -1, x2 = 2 and size 10 gives 4 tiles of
        // 10 pixels, which is 40.
        int tempWidth = (x2 - x1 + 1) * maxSizeX;
        int tempHeight = (y2 - y1 + 1) * maxSizeY;

        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void OpenBuilder(double[] box, PdfRenderingGraphicsState graphicsState)
    {
        // Runs only while the graphics state has a soft mask editor.
        if (graphicsState.InsertEditor == null)
            return;
        base.OpenBuilder(box, graphicsState);

        // DisplayItem is read as an object array holding the soft mask first and its rectangle
        // second.
        object[] data = dataPosition.DisplayItem as object[];
        GraphicSoftMask sm = data[0] as GraphicSoftMask;
        double[] maskRect = data[1] as double[];

        // Sorts the rectangle corners so that the min values come first, whatever the input order.
        double rx = System.Math.Min(maskRect[0], maskRect[2]);
        double lx = System.Math.Max(maskRect[0], maskRect[2]);
        double by = System.Math.Min(maskRect[1], maskRect[3]);
        double ty = System.Math.Max(maskRect[1], maskRect[3]);
        PdfPoint p1 = new PdfPoint(rx, by);
        PdfPoint p2 = new PdfPoint(lx, by);
        PdfPoint p3 = new PdfPoint(rx, ty);
        PdfPoint p4 = new PdfPoint(lx, ty);
        // All four corners go through the CTM and then the page matrix. The axis-aligned box
        // around them is kept, which stays correct under rotation.
        p1 = dataPosition.CTM.TransformPoint(p1);
        p2 = dataPosition.CTM.TransformPoint(p2);
        p3 = dataPosition.CTM.TransformPoint(p3);
        p4 = dataPosition.CTM.TransformPoint(p4);
        p1 = transformMatrix.TransformPoint(p1);
        p2 = transformMatrix.TransformPoint(p2);
        p3 = transformMatrix.TransformPoint(p3);
        p4 = transformMatrix.TransformPoint(p4);
        double x1 = System.Math.Min(System.Math.Min(p1.X, p2.X), System.Math.Min(p3.X, p4.X));
        double y1 = System.Math.Min(System.Math.Min(p1.Y, p2.Y), System.Math.Min(p3.Y, p4.Y));
        double x2 = System.Math.Max(System.Math.Max(p1.X, p2.X), System.Math.Max(p3.X, p4.X));
        double y2 = System.Math.Max(System.Math.Max(p1.Y, p2.Y), System.Math.Max(p3.Y, p4.Y));
        BoundingBox bbox = new BoundingBox(x1, y1, x2, y2);
        // For a non-empty box, the mask records its bounds, and both matrices are shifted so the
        // box's min corner becomes the origin. For example, X1 = 40 lowers TX by 40.
        if (bbox.Width > 0 && bbox.Height > 0)
        {
            sm.Bounds = new[] { bbox.X1, bbox.Y1, bbox.X2, bbox.Y2 };

            transformMatrix = new PdfMatrix(transformMatrix);
            transformMatrix.TX -= bbox.X1;
            transformMatrix.TY -= bbox.Y1;
            renderingMatrix = new PdfMatrix(transformMatrix);
        }

        // A luminosity mask converts its backdrop color, using the gray color space when the group
        // has none.
        if (sm.Luminosity && sm.Canvas != null)
        {
            PdfColorSpace softMaskColorSpace = (sm.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
            if (softMaskColorSpace == null)
                softMaskColorSpace = PdfGrayColorSpace.Instance;
            byte[] b = new byte[3];
            softMaskColorSpace.ConvertToRgb(sm.BackdropColor, 0, b, 0);
        }
        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void SearchDisk(PdfRenderingGraphicsState graphicsState)
    {
        // Uses the same soft mask gate as OpenBuilder.
        if (graphicsState.InsertEditor == null)
            return;
        base.SearchDisk(graphicsState);

        var canvas = graphicsState.InsertEditor.Canvas;
        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void DeployEmulator(PdfRenderingGraphicsState graphicsState)
    {
        base.DeployEmulator(graphicsState);
        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void RegisterDeployment(double[] origin, double[] size, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
    {
        base.RegisterDeployment(origin, size, graphicsState, group);
        dataPosition = lastReason;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override sealed void OrderBitmap(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup form)
    {
        base.OrderBitmap(graphicsState, form);
        dataPosition = lastReason;
    }


    /// <summary>
    /// Writes a path as text by walking OperatorsCount operators from OperatorsStart while
    /// consuming coordinates from PointsStart. Operators 0 and 1 take 2 values, operator 2 takes 6,
    /// operators 3 and 4 take 4, and operator 5 and unknown operators take none. For example, ops
    /// [0,1,5] with points [0,0,10,0] give a move, a line and a close. Invariant culture keeps '.'
    /// as the decimal separator.
    /// </summary>
    internal static string PublishComponent(GraphicPath sh)
    {
        double startX = 0;
        double startY = 0;
        StringBuilder sb = new StringBuilder();
        double[] pnts = sh.Points;
        int pntsStart = sh.PointsStart;
        byte[] ops = sh.Operators;
        int opsStart = sh.OperatorsStart;
        int opsCount = sh.OperatorsCount;
        for (int i = opsStart; i < opsStart + opsCount; i++)
        {
            switch (ops[i])
            {
                case 0:
                    // moveto
                    sb.AppendFormat(CultureInfo.InvariantCulture, BuilderDesigner.RebuildEmulator(29246), pnts[pntsStart], pnts[pntsStart + 1]);
                    // The post-increments step past the x and y pair, and the pair is kept as the
                    // current point.
                    startX = pnts[pntsStart++];
                    startY = pnts[pntsStart++];
                    break;
                case 1:
                    // lineto
                    sb.AppendFormat(CultureInfo.InvariantCulture, BuilderDesigner.RebuildEmulator(29299), pnts[pntsStart], pnts[pntsStart + 1]);
                    startX = pnts[pntsStart++];
                    startY = pnts[pntsStart++];
                    break;
                case 2:
                    // curveto
                    sb.AppendFormat(CultureInfo.InvariantCulture, BuilderDesigner.RebuildEmulator(29352),
                        pnts[pntsStart + 0],
                        pnts[pntsStart + 1],
                        pnts[pntsStart + 2],
                        pnts[pntsStart + 3],
                        pnts[pntsStart + 4],
                        pnts[pntsStart + 5]);
                    startX = pnts[pntsStart + 4];
                    startY = pnts[pntsStart + 5];
                    pntsStart += 6;
                    break;
                // The first control point is the current point, so only 4 values are read.
                case 3:
                    // virtual curveto
                    sb.AppendFormat(CultureInfo.InvariantCulture, BuilderDesigner.RebuildEmulator(29352),
                        startX,
                        startY,
                        pnts[pntsStart + 0],
                        pnts[pntsStart + 1],
                        pnts[pntsStart + 2],
                        pnts[pntsStart + 3]);

                    startX = pnts[pntsStart + 2];
                    startY = pnts[pntsStart + 3];
                    pntsStart += 4;
                    break;
                // The second control point repeats the end point.
                case 4:
                    // virtual curveto
                    sb.AppendFormat(CultureInfo.InvariantCulture, BuilderDesigner.RebuildEmulator(29352),
                        pnts[pntsStart + 0],
                        pnts[pntsStart + 1],
                        pnts[pntsStart + 2],
                        pnts[pntsStart + 3],
                        pnts[pntsStart + 2],
                        pnts[pntsStart + 3]);

                    startX = pnts[pntsStart + 2];
                    startY = pnts[pntsStart + 3];
                    pntsStart += 4;
                    break;
                // Close adds fixed text and moves neither the point cursor nor the current point.
                case 5:
                    sb.Append(BuilderDesigner.RebuildEmulator(29510));
                    break;
                default:
                    break;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Formats the six matrix parts in the order M11, M12, M21, M22, TX, TY with invariant culture.
    /// </summary>
    static string RebuildPartition(PdfMatrix sh)
    {
        return string.Format(CultureInfo.InvariantCulture, BuilderDesigner.RebuildEmulator(29515), sh.M11, sh.M12, sh.M21, sh.M22, sh.TX, sh.TY);
    }
}
