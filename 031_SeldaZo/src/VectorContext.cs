/*
 * Turns PDF rendering callbacks into a tree of WPF elements. Fills, strokes, images and shadings
 * become Path, Image or Rectangle children of the current target canvas, placed through the view
 * matrix combined with the current CTM. Clips are nested child canvases whose Clip geometry limits
 * everything drawn inside them; canvasStack holds them, and savedCanvasStack counts how many a
 * restore must pop at each save level. Tiling patterns and soft masks send drawing into detached
 * stage canvases with a shifted view matrix saved in the parent canvas's Tag, so each begin call
 * needs its matching after or end call.
 */
namespace SeldaZo;

using System;

using System.Collections.Generic;

using System.ComponentModel;

using System.IO;

using System.Windows;

using System.Windows.Controls;

using System.Windows.Media;

using System.Windows.Media.Imaging;

using MivaFen.Core;

using MivaFen.Graphics;

using MivaFen.PdfFunctions;

using MivaFen.Rendering;

using MivaFen.Rendering.Core;

using MivaFen.Rendering.RenderingSurfaces;

using MivaFen.Rendering.Xaml;

using Path = System.Windows.Shapes.Path;

using Point = System.Windows.Point;

/// <summary>
/// PdfRenderingContext implementation for rendering content to XAML canvases.
/// </summary>
internal class VectorContext : PdfRenderingContext
{
    #region Private fields
    /// <summary>
    /// Canvas size in page units after rotation: the CropBox width and height, swapped for any
    /// rotation other than 0, 180 or -180. Used for the base canvas and for every full-page clip or
    /// mask canvas.
    /// </summary>
    private double canvasWidth;

    private double canvasHeight;

    /// <summary>
    /// Scratch buffer that ConvertToRgb writes into. The shown code reads only bytes 0 to 2, as
    /// red, green and blue, right after each conversion, so nothing in it carries over between
    /// calls.
    /// </summary>
    private byte[] generator;

    /// <summary>
    /// Canvas-space bounds of the most recent clip, or the full canvas after construction and after
    /// each restore. OnShading and OnErase limit their output to this rectangle.
    /// </summary>
    private Rect lastPathBoundingRect;

    /// <summary>
    /// Supplies the RenderGraphics, RenderText and RenderImages switches that make the drawing
    /// handlers return early.
    /// </summary>
    private PdfRendererSettings settings;

    /// <summary>
    /// Canvases that can become drawing targets: the base canvas at the bottom, then clip canvases,
    /// tiling pattern stages and soft mask stages. OnRestore, OnAfterTilingPattern and
    /// OnEndSoftMask make its top the current target again.
    /// </summary>
    private Stack<Canvas> canvasStack;

    /// <summary>
    /// One entry per open save level. Each entry is a one-element array used as a counter of the
    /// clip canvases pushed at that level; an array rather than an int lets Peek()[0]++ change the
    /// stored value in place.
    /// </summary>
    private Stack<int[]> savedCanvasStack;

    /// <summary>
    /// Canvas that receives new elements. It is a child of the canvas below it on the stack, except
    /// for pattern and soft mask stages, which are not attached to any parent here.
    /// </summary>
    private Canvas viewCanvas;

    /// <summary>
    /// Clip canvas into which later combinable clips are unioned. Only OnClip with combineClip true
    /// sets it, and OnRestore clears it.
    /// </summary>
    private Canvas clipCanvas;

    /// <summary>
    /// Maps page space to the current target canvas. It is replaced while a pattern or soft mask
    /// stage is active and is restored afterwards from the parent canvas's Tag.
    /// </summary>
    private PdfMatrix viewQVRenderingMatrix;

    /// <summary>
    /// View matrix that OnErase uses to place pattern tiles. It starts out equal to the page view
    /// matrix and is switched to the shifted stage matrix inside a soft mask.
    /// </summary>
    private PdfMatrix initialQVRenderingMatrix;

    /// <summary>
    /// Keeps initialQVRenderingMatrix for each open soft mask, so nested masks restore it in
    /// last-in, first-out order.
    /// </summary>
    private Stack<PdfMatrix> initialMatrixStack = new Stack<PdfMatrix>();

    #endregion


    #region Internal methods
    /// <summary>
    /// Initializes a new instance of the VectorContext class from specified page and settings.
    /// </summary>
    /// <param name="settings">Rendering settings.</param>
    /// <param name="pageCropBox">Page CropBox property.</param>
    /// <param name="pageRotation">Page Rotation property.</param>
    internal VectorContext(PdfRendererSettings settings, PdfStandardRectangle pageCropBox, int pageRotation)
        : base(null)
    {
        this.settings = settings;
        this.canvasStack = new Stack<Canvas>();
        Canvas baseCanvas = new Canvas();
        // The base canvas stays at the bottom of canvasStack; every later push sits above it.
        this.canvasStack.Push(baseCanvas);

        // Rotations of 90, 270 and their negatives turn the page on its side, so the canvas takes
        // the CropBox height as its width. Any rotation value not listed in this test also takes
        // the swapped branch.
        if (pageRotation == 0 || pageRotation == 180 || pageRotation == -180)
        {
            this.canvasWidth = pageCropBox.Width;
            this.canvasHeight = pageCropBox.Height;
        }
        else
        {
            this.canvasWidth = pageCropBox.Height;
            this.canvasHeight = pageCropBox.Width;
        }

        baseCanvas.Width = this.canvasWidth;
        baseCanvas.Height = this.canvasHeight;
        // Clipping the base canvas to its own bounds hides content placed outside the page area.
        baseCanvas.Clip = new RectangleGeometry(new Rect(0, 0, this.canvasWidth, this.canvasHeight));

        // Calculate view transformation matrix from CropBox and Rotation parameters.
        this.viewQVRenderingMatrix = this.CalculateQVRenderingMatrix(pageCropBox.LLX, pageCropBox.LLY, pageCropBox.URX, pageCropBox.URY, pageRotation);
        this.initialQVRenderingMatrix = new PdfMatrix(this.viewQVRenderingMatrix);

        this.viewCanvas = baseCanvas;
        this.generator = new byte[16384];
        this.savedCanvasStack = new Stack<int[]>();
        // Counter for the base level. A restore with no matching save pops this entry, and from
        // then on the Count check in OnRestore skips popping.
        this.savedCanvasStack.Push(new int[] { 0 });
        this.lastPathBoundingRect = new Rect(0.0, 0.0, this.canvasWidth, this.canvasHeight);
    }


    /// <summary>
    /// Returns base XAML canvas.
    /// </summary>
    internal Canvas GetXamlCanvas()
    {
        // Returns the top of the stack, which is the base canvas only after every pushed clip,
        // pattern and mask canvas has been popped. Popped clip canvases stay children of their
        // parents, so rendering the base canvas shows everything drawn.
        return this.canvasStack.Peek();
    }


    /// <summary>
    /// Calculates QV rendering transformation matrix from CropBox array and Rotation property.
    /// </summary>
    internal PdfMatrix CalculateQVRenderingMatrix(double llx, double lly, double urx, double ury, int rotation)
    {
        // Unit scale factors: only their signs matter, so one page unit becomes one canvas unit.
        double sx = 1.0;
        double sy = 1.0;
        // A rotation that matches no case below leaves this matrix as it was constructed.
        PdfMatrix result = new PdfMatrix();

        // Transformation to regular XAML canvas from QV.
        switch (rotation)
        {
            // No rotation. The y scale of -1 flips PDF's upward y axis into WPF's downward one,
            // and the offsets come from the left and top CropBox edges.
            case 0:
                {
                    result.Translate(-llx, ury);
                    result.Scale(sx, -sy);
                }

                break;

            case 90:
            case -270:
                {
                    // A quarter turn with the same y flip, offset by the lower-left CropBox
                    // corner.
                    result.Rotate(90.0);
                    result.Scale(sx, -sy);
                    result.Translate(-llx, -lly);
                }

                break;

            case 180:
            case -180:
                {
                    // A half turn, written as an x flip without the y flip, offset by the right
                    // and bottom edges.
                    result.Scale(-sx, sy);
                    result.Translate(-urx, -lly);
                }

                break;

            case 270:
            case -90:
                {
                    // A quarter turn the other way with the y flip, offset by the upper-right
                    // CropBox corner.
                    result.Rotate(-90.0);
                    result.Scale(sx, -sy);
                    result.Translate(-urx, -ury);
                }

                break;
        }

        return result;
    }
    #endregion


    #region Internal methods

    #region Save/Clip/Restore operations
    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnSave(PdfRenderingGraphicsState state)
    {
        // After the base save, a new counter starting at zero (new int[1] is zero-filled) is
        // pushed. The matching restore then pops exactly the clip canvases made after this point.
        base.OnSave(state);

        // Create new clip level.
        this.savedCanvasStack.Push(new int[1]);

        // Every handler that gets past its early returns ends by pointing currentState back at
        // defaultState. The handlers read colour, CTM and DisplayItem from currentState only after
        // their base call.
        this.currentState = this.defaultState;
    }


    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnRestore(PdfRenderingGraphicsState state)
    {
        base.OnRestore(state);

        // Pop created layers.
        if (this.savedCanvasStack.Count > 0)
        {
            // The counter tells how many clip canvases this save level pushed; popping that many
            // returns to the target that was current at the matching save.
            int[] counter = this.savedCanvasStack.Pop();

            while (counter[0] > 0)
            {
                // A popped canvas stays a child of its parent, so what was drawn into it remains
                // visible, but nothing new goes into it.
                Canvas popCanvas = this.canvasStack.Pop();
                counter[0]--;
            }
        }

        // Set clip canvas.
        this.viewCanvas = this.canvasStack.Peek();

        // Set last path bounding box to size of full canvas.
        this.lastPathBoundingRect = new Rect(0.0, 0.0, this.canvasWidth, this.canvasHeight);

        // Clear last clipping path object.
        this.clipCanvas = null;

        this.currentState = this.defaultState;
    }


    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnUpdateState(PdfRenderingGraphicsState state)
    {
        // A state change draws nothing; only the base handling and the reset run.
        base.OnUpdateState(state);

        this.currentState = this.defaultState;
    }
    #endregion


    #region Path rendering operations
    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool forShading)
    {
        // When graphics rendering is off, strokes are skipped entirely, including the base
        // handling and the state reset.
        if (this.settings.RenderGraphics == false)
        {
            return;
        }

        base.OnStrokePath(path, state, forShading);

        // Get color by stroke color space.
        this.currentState.ColorSpace.ConvertToRgb(this.currentState.Color, 0, this.generator, 0);

        // Calculate transformation (this.qvRenderingMatrix * state.CTM)
        PdfMatrix matrix = new PdfMatrix(this.viewQVRenderingMatrix);
        matrix.Multiply(this.currentState.CTM);

        double lineWidth = state.LineWidth;
        // Scale factor of the combined matrix, used to keep thin lines visible.
        double matrixScaleFactor = MatrixUtils.DecomposeMatrixScaleFactor(matrix);

        // A stroke that would come out thinner than 0.3 canvas units is widened to exactly one
        // unit. With scale 2 and line width 0.1 the product 0.2 is too small, so the width becomes
        // 0.5, which renders at 1.0; a zero width is raised the same way.
        if (lineWidth * matrixScaleFactor < 0.3)
        {
            lineWidth = 1.0 / matrixScaleFactor;
        }

        // Create path data and transform path data.
        Path canvasPath = ToWpf.ToPath(this.currentState.DisplayItem as GraphicPath, new PdfMatrix(), true, false, FillRule.EvenOdd);

        // Apply pen settings.
        canvasPath.Stroke = new SolidColorBrush(Color.FromArgb((byte)(state.StrokeAlpha * 255.0 + 0.5), this.generator[0], this.generator[1], this.generator[2]));
        // The geometry stays in user space and the whole matrix goes into RenderTransform below,
        // so thickness, dashes and caps scale with the same transform as the outline.
        canvasPath.StrokeThickness = lineWidth;
        canvasPath.StrokeMiterLimit = state.MiterLimit;
        // Join and cap values index lookup tables, so they must stay within those tables' bounds.
        canvasPath.StrokeLineJoin = ToWpf.LineJoinToPenLineJoin[(int)state.LineJoin];
        canvasPath.StrokeStartLineCap = ToWpf.LineCapToPenLineCap[(int)state.LineCap];
        canvasPath.StrokeEndLineCap = ToWpf.LineCapToPenLineCap[(int)state.LineCap];

        if (state.DashPattern != null && state.DashPattern.Length > 0)
        {
            DoubleCollection dashes = new DoubleCollection();
            foreach (double dash in state.DashPattern)
            {
                // WPF dash lengths are multiples of the stroke thickness, so each PDF dash length
                // is divided by the width: a dash of 6 at width 2 becomes 3.
                dashes.Add(dash / lineWidth);
            }

            canvasPath.StrokeDashArray = dashes;
            // The phase is converted the same way: a phase of 4 at width 2 becomes an offset of 2.
            canvasPath.StrokeDashOffset = state.DashPhase / lineWidth;
            canvasPath.StrokeDashCap = ToWpf.LineCapToPenLineCap[(int)state.LineCap];
        }

        // Set current transformation.
        canvasPath.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

        // OnEndSoftMask replaces SoftMask.Canvas with a WriteableBitmap, and the brush below uses
        // that bitmap as its image.
        if (state.SoftMask != null && state.SoftMask.Canvas != null)
        {
            // Create mask canvas.
            Canvas maskCanvas = new Canvas();
            maskCanvas.Width = this.canvasWidth;
            maskCanvas.Height = this.canvasHeight;
            maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, this.canvasWidth, this.canvasHeight));

            // Create new brush.
            ImageBrush brush = new ImageBrush();
            brush.ImageSource = state.SoftMask.Canvas as WriteableBitmap;
            // Bounds holds x1, y1, x2, y2 in canvas units as set by OnBeginSoftMask, so the mask
            // image sits at its own position on the page-sized wrapper.
            brush.Viewport = new Rect(state.SoftMask.Bounds[0], state.SoftMask.Bounds[1], state.SoftMask.Bounds[2] - state.SoftMask.Bounds[0], state.SoftMask.Bounds[3] - state.SoftMask.Bounds[1]);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            // The mask goes on a page-sized wrapper rather than on the path, so the mask image
            // stays in canvas coordinates while the path keeps its own RenderTransform.
            maskCanvas.OpacityMask = brush;

            maskCanvas.Children.Add(canvasPath);
            this.viewCanvas.Children.Add(maskCanvas);
            // The wrapper starts at the canvas origin, matching the coordinates of the soft mask
            // bounds.
            Canvas.SetLeft(maskCanvas, 0);
            Canvas.SetTop(maskCanvas, 0);
        }
        else
        {
            this.viewCanvas.Children.Add(canvasPath);
        }

        this.currentState = this.defaultState;
    }


    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnFillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode mode, bool forShading)
    {
        // Ordinary fills need RenderGraphics, while fills issued for shading need RenderText.
        // Either way a skipped fill returns before the base handling.
        if (this.settings.RenderGraphics == false && forShading == false)
        {
            return;
        }

        if (this.settings.RenderText == false && forShading == true)
        {
            return;
        }

        base.OnFillPath(path, state, mode, forShading);

        // Get color by stroke color space.
        this.currentState.ColorSpace.ConvertToRgb(this.currentState.Color, 0, this.generator, 0);

        // Calculate transformation (this.qvRenderingMatrix * state.CTM)
        PdfMatrix matrix = new PdfMatrix(this.viewQVRenderingMatrix);
        // Unlike strokes, fills put the matrix into the path geometry itself, since a fill has no
        // thickness to scale. Bit 1 of Flags (value 2) picks entry 0 or 1 of the fill-rule table.
        matrix.Multiply(this.currentState.CTM);

        // Create path.
        Path canvasPath = ToWpf.ToPath(this.currentState.DisplayItem as GraphicPath, matrix, false, true, ToWpf.PdfFillModeToFillRule[((int)this.currentState.Flags & 2) >> 1]);

        // Apply fill.
        canvasPath.Fill = new SolidColorBrush(Color.FromArgb((byte)(state.FillAlpha * 255.0 + 0.5), this.generator[0], this.generator[1], this.generator[2]));

        // Same soft mask wrapping as for strokes.
        if (state.SoftMask != null && state.SoftMask.Canvas != null)
        {
            // Create mask canvas.
            Canvas maskCanvas = new Canvas();
            maskCanvas.Width = this.canvasWidth;
            maskCanvas.Height = this.canvasHeight;
            maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, this.canvasWidth, this.canvasHeight));

            // Create new brush.
            ImageBrush brush = new ImageBrush();
            brush.ImageSource = state.SoftMask.Canvas as WriteableBitmap;
            brush.Viewport = new Rect(state.SoftMask.Bounds[0], state.SoftMask.Bounds[1], state.SoftMask.Bounds[2] - state.SoftMask.Bounds[0], state.SoftMask.Bounds[3] - state.SoftMask.Bounds[1]);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            maskCanvas.OpacityMask = brush;

            int result1 = maskCanvas.Children.Add(canvasPath);
            int result2 = this.viewCanvas.Children.Add(maskCanvas);
            Canvas.SetLeft(maskCanvas, 0);
            Canvas.SetTop(maskCanvas, 0);
        }
        else
        {
            int result = this.viewCanvas.Children.Add(canvasPath);
        }

        this.currentState = this.defaultState;
    }


    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnClip(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode mode, bool combineClip)
    {
        base.OnClip(path, state, mode, combineClip);

        // Calculate transformation (this.qvRenderingMatrix * state.CTM)
        PdfMatrix matrix = new PdfMatrix(this.viewQVRenderingMatrix);
        matrix.Multiply(this.currentState.CTM);

        Path currentClipPath = ToWpf.ToPath(this.currentState.DisplayItem as GraphicPath, matrix, false, true, ToWpf.PdfFillModeToFillRule[((int)this.currentState.Flags & 2) >> 1]);
        // The bounds of this clip alone, in canvas units, are what later shadings and erasing are
        // limited to.
        this.lastPathBoundingRect = currentClipPath.Data.Bounds;

        // A combinable clip that follows an earlier one is unioned into that clip canvas instead
        // of being nested. The visible region grows to cover both paths, no canvas is pushed, and
        // the stored bounds widen to the union.
        if (combineClip == true && this.clipCanvas != null)
        {
            CombinedGeometry combinedGeometry = new CombinedGeometry(GeometryCombineMode.Union, this.clipCanvas.Clip, currentClipPath.Data);
            this.clipCanvas.Clip = combinedGeometry;
            this.lastPathBoundingRect = combinedGeometry.Bounds;
        }
        else
        {
            // Increase canvas counter.
            this.savedCanvasStack.Peek()[0]++;

            // Add canvas to clip path.
            Canvas newCanvas = new Canvas();
            // The canvas is pushed and counted at the current save level, so the matching
            // OnRestore pops it.
            this.canvasStack.Push(newCanvas);
            newCanvas.Width = this.canvasWidth;
            newCanvas.Height = this.canvasHeight;
            // Because the new canvas is nested inside the current target, its clip is intersected
            // with every clip above it.
            newCanvas.Clip = currentClipPath.Data;

            int result = this.viewCanvas.Children.Add(newCanvas);
            Canvas.SetLeft(newCanvas, 0);
            Canvas.SetTop(newCanvas, 0);

            // Set new view target.
            this.viewCanvas = newCanvas;

            // Only a combinable clip becomes the union target; a plain clip leaves clipCanvas
            // pointing at any earlier one.
            if (combineClip == true)
            {
                this.clipCanvas = newCanvas;
            }
        }

        this.currentState = this.defaultState;
    }


    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnStrokeClip(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
    {
        base.OnStrokeClip(path, state);

        // Increase canvas counter.
        this.savedCanvasStack.Peek()[0]++;

        // A stroke clip always pushes a new canvas counted at the current save level and never
        // unions with clipCanvas.
        Canvas newCanvas = new Canvas();
        this.canvasStack.Push(newCanvas);
        newCanvas.Width = this.canvasWidth;
        newCanvas.Height = this.canvasHeight;

        // Calculate transformation (this.qvRenderingMatrix * state.CTM)
        PdfMatrix matrix = new PdfMatrix(this.viewQVRenderingMatrix);
        matrix.Multiply(this.currentState.CTM);

        // The pen scale comes from M11, or from M12 when M11 is near zero or negative, as with a
        // quarter-turn rotation where M11 is 0.
        double scaleX = matrix.M11;

        if (scaleX < 0.0001)
        {
            scaleX = matrix.M12;
        }

        // Pen thickness in canvas units, at least 1: line width 0.5 at scale 1 gives 0.5, which is
        // raised to 1.
        double scaleY = Math.Abs(state.LineWidth * scaleX);

        if (scaleY < 1.0)
        {
            scaleY = 1.0;
        }

        // Unlike OnStrokePath, the matrix is put into the geometry here, so the pen thickness is
        // already in canvas units.
        Path strokePath = ToWpf.ToPath(this.currentState.DisplayItem as GraphicPath, matrix, true, false, FillRule.EvenOdd);
        Pen pen = new Pen();
        pen.Thickness = scaleY;
        pen.MiterLimit = state.MiterLimit;
        pen.LineJoin = ToWpf.LineJoinToPenLineJoin[(int)state.LineJoin];
        pen.StartLineCap = ToWpf.LineCapToPenLineCap[(int)state.LineCap];
        pen.EndLineCap = ToWpf.LineCapToPenLineCap[(int)state.LineCap];

        if (state.DashPattern != null)
        {
            if (state.DashPattern.Length > 0)
            {
                pen.DashStyle = new DashStyle(state.DashPattern, state.DashPhase);
                pen.DashCap = ToWpf.LineCapToPenLineCap[(int)state.LineCap];
            }
        }

        // Widening turns the stroke into a filled area, so the clip covers what the stroke would
        // paint, including caps, joins and dashes.
        PathGeometry pathGeometry = strokePath.Data.GetWidenedPathGeometry(pen);

        newCanvas.Clip = pathGeometry;
        this.lastPathBoundingRect = pathGeometry.Bounds;

        int result = this.viewCanvas.Children.Add(newCanvas);
        Canvas.SetLeft(newCanvas, 0);
        Canvas.SetTop(newCanvas, 0);

        // Set new view target.
        this.viewCanvas = newCanvas;

        this.currentState = this.defaultState;
    }
    #endregion


    #region Shading rendering operations
    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnShading(GraphicShading shading, PdfRenderingGraphicsState state, bool forOutput, bool forOverPrint)
    {
        if (this.settings.RenderGraphics == false)
        {
            return;
        }

        base.OnShading(shading, state, forOutput, forOverPrint);

        // Without a colour space nothing can be converted, so the shading is dropped after the
        // base handling.
        if (shading.ColorSpace == null)
        {
            return;
        }

        // Calculate shading matrix.
        PdfMatrix shadingMatrix = new PdfMatrix(this.viewQVRenderingMatrix);
        shadingMatrix.Multiply(shading.CTM);

        // Calculate output bounding box.
        BoundingBox outputBounds = new BoundingBox(this.lastPathBoundingRect.Left, this.lastPathBoundingRect.Top, this.lastPathBoundingRect.Right, this.lastPathBoundingRect.Bottom);

        // Output starts from the last clip bounds. A shading with a valid Bbox (x1 < x2 and y1 <
        // y2) is cut to where the clip and its transformed Bbox overlap, and nothing is drawn when
        // the overlap has zero width or height; without a valid Bbox the whole clip area is
        // painted.
        if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
        {
            double[] shadingBoundingRect = shadingMatrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);

            BoundingBox shadingBounds = new BoundingBox(
                shadingBoundingRect[0],
                shadingBoundingRect[1],
                shadingBoundingRect[2],
                shadingBoundingRect[3]);

            outputBounds = BoundingBox.Intersect(outputBounds, shadingBounds);

            if (outputBounds.Width == 0 || outputBounds.Height == 0)
            {
                return;
            }
        }

        // Transformation to output image coordinates.
        PdfMatrix outputMatrix = PdfMatrix.TranslatedMatrix(-outputBounds.X1, -outputBounds.Y1);

        // Calculate surface bounds.
        double[] surfaceRect = outputMatrix.TransformRectangle(outputBounds.X1, outputBounds.Y1, outputBounds.X2, outputBounds.Y2);
        // The translation moves the output box to the origin, so the surface is just the box's
        // size: a box from (40,30) to (140,90) gives a 100 by 60 surface.
        BoundingBox surfaceBounds = new BoundingBox(surfaceRect[0], surfaceRect[1], surfaceRect[2], surfaceRect[3]);

        // Create output surface.
        PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(surfaceBounds.Width, surfaceBounds.Height);

        // Calculate top level transformation matrix.
        outputMatrix.Multiply(shadingMatrix);

        // Fill output bitmap with background color if specified.
        if (shading.UseBackground)
        {
            byte[] backgroundRgb = new byte[3];

            shading.ColorSpace.ConvertToRgb(shading.Background, 0, backgroundRgb, 0);

            // Packs an opaque pixel as alpha, red, green and blue from high byte to low, so RGB
            // (255,128,0) gives 0xFFFF8000; unchecked is needed because that value is above
            // int.MaxValue. Stored little-endian, the bytes read blue, green, red, alpha, matching
            // the Bgra32 bitmap below.
            int backgroundBrga = unchecked((int)(0xFF000000 + ((uint)backgroundRgb[0] << 16) + ((uint)backgroundRgb[1] << 8) + backgroundRgb[2]));

            for (int k = 0; k < surface.Bitmap.Length; k++)
            {
                surface.Bitmap[k] = backgroundBrga;
            }
        }

        // Render shading.
        int shadingType = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0.0);

        // ShadingType picks the renderer and defaults to 0, which matches no case. Alpha is passed
        // as 0 to 255 with rounding, so 0.5 becomes 128. Types 6, 7 and any unmatched type draw
        // nothing, leaving the surface blank or background-filled.
        switch (shadingType)
        {
            case 1:
                {
                    PdfShadingPatternRenderer.FunctionShading(shading, surface, outputMatrix, (int)(this.currentState.Alpha * 255.0 + 0.5), 0);
                }

                break;

            case 2:
                {
                    PdfShadingPatternRenderer.AxialShading(shading, surface, outputMatrix, (int)(this.currentState.Alpha * 255.0 + 0.5), 0);
                }

                break;

            case 3:
                {
                    PdfShadingPatternRenderer.RadialShading(shading, surface, outputMatrix, (int)(this.currentState.Alpha * 255.0 + 0.5), 0);
                }

                break;

            case 4:
                {
                    PdfShadingPatternRenderer.FreeFormShading(shading, surface, outputMatrix, (int)(this.currentState.Alpha * 255.0 + 0.5), 0);
                }

                break;

            case 5:
                {
                    PdfShadingPatternRenderer.LatticeFormShading(shading, surface, outputMatrix, (int)(this.currentState.Alpha * 255.0 + 0.5), 0);
                }

                break;

            case 6:
                break;

            case 7:
                break;
        }

        // Create WPF bitmap.
        WriteableBitmap targetBitmap = null;
        Int32Rect rectangle = new Int32Rect(0, 0, surfaceBounds.Width, surfaceBounds.Height);
        targetBitmap = new WriteableBitmap(surfaceBounds.Width, surfaceBounds.Height, 96, 96, PixelFormats.Bgra32, null);
        // Rows are four bytes per pixel with no padding.
        targetBitmap.WritePixels(rectangle, surface.Bitmap, surfaceBounds.Width * 4, 0);

        // Create output image element.
        Image result = new Image();
        result.Source = targetBitmap;
        this.viewCanvas.Children.Add(result);
        // The image goes at the output box's top-left corner, undoing the translation used while
        // drawing into the surface.
        Canvas.SetLeft(result, outputBounds.X1);
        Canvas.SetTop(result, outputBounds.Y1);

        this.currentState = this.defaultState;
    }
    #endregion


    #region Image rendering operations
    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnImage(GraphicImage image, PdfRenderingGraphicsState state)
    {
        if (this.settings.RenderImages == false)
        {
            return;
        }

        base.OnImage(image, state);

        // Calculate transformation (this.qvRenderingMatrix * state.CTM)
        PdfMatrix matrix = new PdfMatrix(this.viewQVRenderingMatrix);
        matrix.Multiply(this.currentState.CTM);

        // The image is expected to be an ImageRenderingSurface whose stream holds decoded pixels
        // in its first strip.
        ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
        PdfImageStream stream = imageSurface.VisualImage.ImageStream as PdfImageStream;

        WriteableBitmap result = null;
        // A first strip of exactly four bytes per pixel is taken as ready BGRA data. Otherwise the
        // strip is read as three-byte RGB when there is no palette, or as packed palette indexes
        // when there is one.
        Int32Rect rectangle = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

        // Check built image by length of first strip and surface size.
        if (stream.Strips[0].Length == imageSurface.Width * imageSurface.Height * 4)
        {
            result = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Bgra32, null);
            result.WritePixels(rectangle, stream.Strips[0], image.Image.Width * 4, 0);
        }
        else
        {
            if (imageSurface.VisualImage.Palette == null)
            {
                // RGB rows are three bytes per pixel with no padding.
                result = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Rgb24, null);
                result.WritePixels(rectangle, stream.Strips[0], image.Image.Width * 3, 0);
            }
            else
            {
                // Create indexed image.
                int pixelBytes = 0;
                int colorCount = 0;
                PixelFormat pixelFormat = PixelFormats.Default;

                // Bits per component sets the row length, rounded up to whole bytes: width 10
                // gives 10 bytes at 8 bits, 5 at 4 bits, 3 at 2 bits and 2 at 1 bit.
                switch (imageSurface.VisualImage.BitsPerComponent)
                {
                    case 8:
                        {
                            pixelBytes = image.Image.Width;
                            colorCount = 256;
                            pixelFormat = PixelFormats.Indexed8;
                        }

                        break;

                    case 4:
                        {
                            pixelBytes = (image.Image.Width + 1) / 2;
                            colorCount = 16;
                            pixelFormat = PixelFormats.Indexed4;
                        }

                        break;

                    case 2:
                        {
                            pixelBytes = (image.Image.Width + 3) / 4;
                            colorCount = 4;
                            pixelFormat = PixelFormats.Indexed2;
                        }

                        break;

                    case 1:
                        {
                            pixelBytes = (image.Image.Width + 7) / 8;
                            colorCount = 2;
                            pixelFormat = PixelFormats.Indexed1;
                        }

                        break;
                }

                // Any other bit depth leaves pixelBytes at 0, so no bitmap is made and the Image
                // element gets a null source.
                if (pixelBytes > 0)
                {
                    List<Color> colors = new List<Color>();
                    for (int k = 0; k < colorCount; k++)
                    {
                        // Palette entries are four bytes each, read as red, green, blue, alpha.
                        // All colorCount entries are read, so the palette must hold at least four
                        // times colorCount bytes.
                        colors.Add(Color.FromArgb(imageSurface.VisualImage.Palette[(4 * k) + 3], imageSurface.VisualImage.Palette[4 * k], imageSurface.VisualImage.Palette[(4 * k) + 1], imageSurface.VisualImage.Palette[(4 * k) + 2]));
                    }

                    BitmapPalette imagePalette = new BitmapPalette(colors);

                    result = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, pixelFormat, imagePalette);

                    result.WritePixels(rectangle, stream.Strips[0], pixelBytes, 0);
                }
            }
        }

        // Create image element.
        Image imageElement = new Image();
        imageElement.Source = result;
        // Opacity comes from the fill alpha.
        imageElement.Opacity = state.FillAlpha;

        // Transform image.
        PdfMatrix imageMatrix = new PdfMatrix(1.0 / image.Image.Width, 0.0, 0.0, -1.0 / image.Image.Height, 0.0, 1.0);

        // Calculate transformation (this.qvRenderingMatrix * state.CTM * imageMatrix)
        matrix.Multiply(imageMatrix);
        // The image matrix maps pixel (x, y) to (x/width, 1 - y/height): the unit square with the
        // first row at the top, which the CTM then places on the page. For a 200 by 100 image,
        // pixel (100, 25) lands at (0.5, 0.75).
        imageElement.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

        int sresult = this.viewCanvas.Children.Add(imageElement);

        this.currentState = this.defaultState;
    }


    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnImageMask(GraphicImage image, PdfRenderingGraphicsState state)
    {
        if (this.settings.RenderImages == false)
        {
            return;
        }

        base.OnImageMask(image, state);

        // Calculate transformation (this.qvRenderingMatrix * state.CTM)
        PdfMatrix matrix = new PdfMatrix(this.viewQVRenderingMatrix);
        matrix.Multiply(this.currentState.CTM);

        // Get color by stroke color space.
        this.currentState.ColorSpace.ConvertToRgb(this.currentState.Color, 0, this.generator, 0);

        ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
        PdfImageStream stream = imageSurface.VisualImage.ImageStream as PdfImageStream;

        // Set image mask pixels.
        WriteableBitmap result = null;
        Int32Rect rectangle = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

        List<Color> imagePaletteColors = new List<Color>();
        // Index 0 is fully transparent and index 1 is the current colour at full opacity, so set
        // bits paint the colour and clear bits show what lies underneath. Overall transparency
        // comes from Opacity below.
        imagePaletteColors.Add(Color.FromArgb(0, 0xFF, 0xFF, 0xFF));
        imagePaletteColors.Add(Color.FromArgb(255, this.generator[0], this.generator[1], this.generator[2]));

        BitmapPalette imagePalette = new BitmapPalette(imagePaletteColors);

        result = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Indexed1, imagePalette);

        // One-bit rows are rounded up to whole bytes: width 10 gives 2 bytes per row.
        result.WritePixels(rectangle, stream.Strips[0], (image.Image.Width + 7) / 8, 0);

        // Create image element.
        Image imageElement = new Image();
        imageElement.Source = result;
        imageElement.Opacity = state.FillAlpha;

        // Transform image.
        PdfMatrix imageMatrix = new PdfMatrix(1.0 / image.Image.Width, 0.0, 0.0, -1.0 / image.Image.Height, 0.0, 1.0);

        // Calculate transformation (this.qvRenderingMatrix * state.CTM * imageMatrix)
        matrix.Multiply(imageMatrix);
        imageElement.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

        int sresult = this.viewCanvas.Children.Add(imageElement);

        this.currentState = this.defaultState;
    }
    #endregion


    #region Pattern rendering operations
    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnTilingPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
    {
        base.OnTilingPattern(pattern, state);

        // Save current view transformation.
        XamlCanvasState saveState = new XamlCanvasState();
        // The current view matrix is stored on the current canvas so OnAfterTilingPattern can
        // restore it once the stage is popped and this canvas is on top again.
        saveState.QVRenderingMatrix = this.viewQVRenderingMatrix;
        this.viewCanvas.Tag = saveState;

        // Calculate transformation.
        PdfMatrix formMatrix = new PdfMatrix(pattern.Matrix);
        formMatrix.Multiply(this.viewQVRenderingMatrix);

        // The pattern Bbox goes through the pattern matrix and the view, then is moved to the
        // origin keeping its size: (10,20)-(60,45) becomes (0,0)-(50,25).
        double[] formClipBoundingRect = formMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

        formClipBoundingRect[2] -= formClipBoundingRect[0];
        formClipBoundingRect[0] = 0.0;
        formClipBoundingRect[3] -= formClipBoundingRect[1];
        formClipBoundingRect[1] = 0.0;

        double[] formBboxRect = pattern.Bbox;
        // The same Bbox is transformed step by step. referenceMatrix maps this box onto the origin
        // box and is then combined with the view matrix.
        formBboxRect = pattern.Matrix.TransformRectangle(formBboxRect[0], formBboxRect[1], formBboxRect[2], formBboxRect[3]);
        formBboxRect = this.viewQVRenderingMatrix.TransformRectangle(formBboxRect[0], formBboxRect[1], formBboxRect[2], formBboxRect[3]);

        PdfMatrix referenceMatrix = this.CreateTransformFromRectangles(formBboxRect, formClipBoundingRect);
        referenceMatrix.Multiply(this.viewQVRenderingMatrix);

        // Stage size rounded to whole units: 50.4 by 24.6 gives 50 by 25.
        int formWidth = (int)(formClipBoundingRect[2] - formClipBoundingRect[0] + 0.5);
        int formHeight = (int)(formClipBoundingRect[3] - formClipBoundingRect[1] + 0.5);

        // Create stage canvas.
        Canvas stageCanvas = new Canvas();
        // The stage is pushed but is neither counted at a save level nor added as a child. Only
        // OnAfterTilingPattern removes it, and its content appears only through the pattern brush
        // in OnErase.
        this.canvasStack.Push(stageCanvas);
        stageCanvas.Width = formWidth;
        stageCanvas.Height = formHeight;
        stageCanvas.Clip = new RectangleGeometry(new Rect(0, 0, formWidth, formHeight));

        // Set new view target.
        this.viewCanvas = stageCanvas;
        this.viewQVRenderingMatrix = referenceMatrix;

        this.currentState = this.defaultState;
    }


    /// <summary>
    /// Creates a scale and translate transformation that maps the source rectangle onto the target rectangle.
    /// </summary>
    private PdfMatrix CreateTransformFromRectangles(double[] source, double[] target)
    {
        // Each axis scales by the target extent over the source extent, using 1 when the source
        // extent is under 0.001 to avoid dividing by zero. The translation then sends the source
        // corner (x1, y1) onto the target corner (x1, y1); source (10,20,60,45) onto target
        // (0,0,50,25) gives scale 1 and translation (-10,-20).
        PdfMatrix result = new PdfMatrix();

        double sourceWidth = source[0] - source[2];
        result.M11 = Math.Abs(sourceWidth) < 0.001f ? 1.0 : (target[0] - target[2]) / sourceWidth;

        double sourceHeight = source[1] - source[3];
        result.M22 = Math.Abs(sourceHeight) < 0.001f ? 1.0 : (target[1] - target[3]) / sourceHeight;

        result.TX = target[0] - (source[0] * result.M11);
        result.TY = target[1] - (source[1] * result.M22);
        result.M12 = 0.0;
        result.M21 = 0.0;

        return result;
    }


    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnAfterTilingPattern(GraphicPattern pattern)
    {
        base.OnAfterTilingPattern(pattern);

        // The finished stage becomes the pattern's canvas, which OnErase later tiles through a
        // VisualBrush.
        pattern.Canvas = this.canvasStack.Pop();
        this.viewCanvas = this.canvasStack.Peek();
        // The cast expects the XamlCanvasState that OnTilingPattern or OnBeginSoftMask stored on
        // this canvas.
        XamlCanvasState saveState = (XamlCanvasState)this.viewCanvas.Tag;
        this.viewQVRenderingMatrix = saveState.QVRenderingMatrix;

        this.currentState = this.defaultState;
    }
    #endregion


    #region Erasing over graphics operations
    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnErase(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix erasingTransform, bool forStroke)
    {
        if (this.settings.RenderGraphics == false)
        {
            return;
        }

        base.OnErase(path, state, erasingTransform, forStroke);
        // Stroke erasing uses the stroke pattern; fill erasing uses the fill pattern.
        GraphicPattern pattern = forStroke == true ? state.StrokePattern : state.FillPattern;

        // Tiles are laid only over the last clip bounds, and empty bounds draw nothing.
        BoundingBox outputBounds = new BoundingBox(this.lastPathBoundingRect.Left, this.lastPathBoundingRect.Top, this.lastPathBoundingRect.Right, this.lastPathBoundingRect.Bottom);

        if (outputBounds.Width <= 0 || outputBounds.Height <= 0)
        {
            return;
        }

        // Pattern space is placed with initialQVRenderingMatrix rather than the current view
        // matrix, so inside a soft mask the tiles follow the shifted stage origin.
        PdfMatrix patternTransform = new PdfMatrix(this.initialQVRenderingMatrix);
        patternTransform.Multiply(pattern.Matrix);

        // Integer tile arithmetic applies when one tile is exactly one step (a Bbox from the
        // origin to XStep, YStep) and the transform only scales or turns by quarter turns, so
        // tiles form a regular grid in canvas units.
        bool canBeOptimized =
            pattern.Bbox[0] == 0.0 &&
            pattern.Bbox[1] == 0.0 &&
            pattern.Bbox[2] == pattern.XStep &&
            pattern.Bbox[3] == pattern.YStep &&
            (patternTransform.IsScaled() || patternTransform.Is90Rotated());

        double[] patternRect = patternTransform.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
        double tileWidth = patternRect[2] - patternRect[0];
        double tileHeight = patternRect[3] - patternRect[1];
        // Tile size in canvas units, rounded up and at least 1: a tile 12.3 wide takes 13.
        int tileActualWidth = (int)(Math.Ceiling(patternRect[2] - patternRect[0]));
        int tileActualHeight = (int)(Math.Ceiling(patternRect[3] - patternRect[1]));

        if (tileActualWidth == 0)
        {
            tileActualWidth = 1;
        }

        if (tileActualHeight == 0)
        {
            tileActualHeight = 1;
        }

        // Create transformation from pattern matrix and invert it
        PdfMatrix patternMatrix = new PdfMatrix(patternTransform);
        // Inverting maps canvas coordinates back to pattern space, where tile indexes are counted.
        patternMatrix.Invert();

        // Transform erasing bounding box to cell coordinates.
        double[] patternCellRect = patternMatrix.TransformRectangle(outputBounds.X1, outputBounds.Y1, outputBounds.X2, outputBounds.Y2);

        // Calculate left tile index.
        int patternLeftEdge = (int)(Math.Floor((patternCellRect[0] - pattern.Bbox[2]) / pattern.XStep));

        // Calculate right tile index.
        int patternRightEdge = (int)(Math.Ceiling((patternCellRect[2] - pattern.Bbox[0]) / pattern.XStep));

        // Calculate top tile index.
        int patternTopEdge = (int)(Math.Floor((patternCellRect[1] - pattern.Bbox[3]) / pattern.YStep));

        // Calculate bottom tile index.
        int patternBottomEdge = (int)(Math.Ceiling((patternCellRect[3] - pattern.Bbox[1]) / pattern.YStep));

        // The indexes above keep every tile whose Bbox can reach the area. With an area from x 25
        // to 70, a Bbox from 0 to 10 and XStep 10, left is floor(15/10)=1 and right is
        // ceil(70/10)=7. In the optimized case they are recomputed below in canvas units.
        if (canBeOptimized == true)
        {
            // The transform's offset, rounded to whole canvas units, is where tile 0 starts.
            int offsetXInTiles = (int)Math.Round(patternTransform.TX);
            int offsetYInTiles = (int)Math.Round(patternTransform.TY);

            // Calculate left tile index.
            patternLeftEdge = (outputBounds.X1 - offsetXInTiles) / tileActualWidth;

            // Integer division truncates toward zero, so an area starting left of tile 0 needs one
            // step down to act as a floor. With X1=5, offset 20 and tile width 10, (5-20)/10 gives
            // -1, which is corrected to -2, the tile starting at 0.
            if (outputBounds.X1 < offsetXInTiles)
            {
                patternLeftEdge--;
            }

            // Calculate right tile index.
            patternRightEdge = (outputBounds.X2 - offsetXInTiles) / tileActualWidth;

            // Here the step down also applies when X2 equals the offset, because an area ending
            // exactly where tile 0 begins does not reach into it.
            if (outputBounds.X2 <= offsetXInTiles)
            {
                patternRightEdge--;
            }

            // Calculate top tile index.
            patternTopEdge = (outputBounds.Y1 - offsetYInTiles) / tileActualHeight;

            // The same floor corrections apply to the top and bottom edges.
            if (outputBounds.Y1 < offsetYInTiles)
            {
                patternTopEdge--;
            }

            // Calculate bottom tile index.
            patternBottomEdge = (outputBounds.Y2 - offsetYInTiles) / tileActualHeight;

            if (outputBounds.Y2 <= offsetYInTiles)
            {
                patternBottomEdge--;
            }
        }

        // Canvas position of the first tile, rounded. If it starts right of the area, one more
        // tile is added on the left so the area's left edge is covered.
        int tileOffsetXInTiles = (int)(patternTransform.TX + (patternLeftEdge * tileWidth) + 0.5);

        if (tileOffsetXInTiles > outputBounds.X1)
        {
            patternLeftEdge--;
        }

        // The same check for the top edge.
        int tileOffsetYInTiles = (int)(patternTransform.TY + (patternTopEdge * tileHeight) + 0.5);

        if (tileOffsetYInTiles > outputBounds.Y1)
        {
            patternTopEdge--;
        }

        // In the optimized case the start is recomputed to include any tile just added; otherwise
        // the values above stay.
        if (canBeOptimized == true)
        {
            tileOffsetXInTiles = (int)(patternTransform.TX + (patternLeftEdge * tileWidth) + 0.5);
            tileOffsetYInTiles = (int)(patternTransform.TY + (patternTopEdge * tileHeight) + 0.5);
        }

        // Calculate erasing width and height in cell size.
        int eraseWidth = (patternRightEdge - patternLeftEdge + 1) * tileActualWidth;
        // The covered size is a whole number of tiles: indexes 1 to 7 with tiles 13 wide give 7 ×
        // 13 = 91.
        int eraseHeight = (patternBottomEdge - patternTopEdge + 1) * tileActualHeight;

        if (eraseWidth > 0 && eraseHeight > 0)
        {
            // The pattern stage is tiled in cells of the exact fractional tile size, starting at
            // the rectangle's own top-left corner, so the rectangle's position sets the tile
            // phase.
            VisualBrush brush = new VisualBrush((Canvas)pattern.Canvas);
            brush.Viewbox = new Rect(0.0, 0.0, tileWidth, tileHeight);
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewport = new Rect(0.0, 0.0, tileWidth, tileHeight);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            brush.TileMode = TileMode.Tile;

            System.Windows.Shapes.Rectangle canvasRectangle = new System.Windows.Shapes.Rectangle();
            canvasRectangle.Width = eraseWidth;
            canvasRectangle.Height = eraseHeight;
            Canvas.SetLeft(canvasRectangle, tileOffsetXInTiles);
            Canvas.SetTop(canvasRectangle, tileOffsetYInTiles);
            canvasRectangle.Fill = brush;

            int result = this.viewCanvas.Children.Add(canvasRectangle);
        }

        this.currentState = this.defaultState;
    }
    #endregion


    #region Soft mask operations
    /// <summary>
    /// Called once for begin soft mask.
    /// </summary>
    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnBeginSoftMask(double[] pageBackgroundColor, PdfRenderingGraphicsState state)
    {
        // Only a state with a soft mask opens a mask stage. OnEndSoftMask makes the same check, so
        // begin and end stay balanced.
        if (state.SoftMask == null)
        {
            return;
        }

        base.OnBeginSoftMask(pageBackgroundColor, state);

        XamlCanvasState saveState = new XamlCanvasState();
        saveState.QVRenderingMatrix = this.viewQVRenderingMatrix;
        // Stored for OnEndSoftMask; initialQVRenderingMatrix goes on its own stack so nested masks
        // unwind in order.
        this.viewCanvas.Tag = saveState;
        this.initialMatrixStack.Push(this.initialQVRenderingMatrix);

        // Process soft mask bounding box.
        object[] arg = this.currentState.DisplayItem as object[];
        // DisplayItem carries the mask object and its bounding box as a two-element object array.
        GraphicSoftMask softMask = arg[0] as GraphicSoftMask;
        double[] bbox = arg[1] as double[];
        // The Bbox corners are put in min and max order first.
        double left = Math.Min(bbox[0], bbox[2]);
        double right = Math.Max(bbox[0], bbox[2]);
        double top = Math.Min(bbox[1], bbox[3]);
        double bottom = Math.Max(bbox[1], bbox[3]);

        PdfPoint p1 = new PdfPoint(left, top);
        PdfPoint p2 = new PdfPoint(right, top);
        PdfPoint p3 = new PdfPoint(left, bottom);
        PdfPoint p4 = new PdfPoint(right, bottom);

        // All four corners are transformed because a rotation or skew can move any of them to an
        // extreme. The min and max of the results give the axis-aligned box on the canvas.
        p1 = this.currentState.CTM.TransformPoint(p1);
        p2 = this.currentState.CTM.TransformPoint(p2);
        p3 = this.currentState.CTM.TransformPoint(p3);
        p4 = this.currentState.CTM.TransformPoint(p4);

        p1 = this.viewQVRenderingMatrix.TransformPoint(p1);
        p2 = this.viewQVRenderingMatrix.TransformPoint(p2);
        p3 = this.viewQVRenderingMatrix.TransformPoint(p3);
        p4 = this.viewQVRenderingMatrix.TransformPoint(p4);

        double x1 = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
        double y1 = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
        double x2 = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
        double y2 = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

        BoundingBox maskBoundingBox = new BoundingBox(x1, y1, x2, y2);

        Canvas stageCanvas = new Canvas();
        // Like a pattern stage, this canvas is pushed without a parent and without a save-level
        // count; OnEndSoftMask pops it.
        this.canvasStack.Push(stageCanvas);
        stageCanvas.Width = maskBoundingBox.Width;
        stageCanvas.Height = maskBoundingBox.Height;
        stageCanvas.Clip = new RectangleGeometry(new Rect(0, 0, maskBoundingBox.Width, (int)maskBoundingBox.Height));

        // Set new view target.
        this.viewCanvas = stageCanvas;

        // An empty box leaves softMask's Canvas and Bounds untouched and keeps the unshifted
        // matrices.
        if (maskBoundingBox.Width > 0 && maskBoundingBox.Height > 0)
        {
            softMask.Canvas = stageCanvas;
            softMask.Bounds = new int[] { maskBoundingBox.X1, maskBoundingBox.Y1, maskBoundingBox.X2, maskBoundingBox.Y2 };

            // The matrix is copied before shifting because the old object is the one just stored
            // in the Tag; changing it in place would change the matrix OnEndSoftMask restores.
            this.viewQVRenderingMatrix = new PdfMatrix(this.viewQVRenderingMatrix);

            // Shifts drawing so the mask box's top-left lands at the stage origin: with X1=100 and
            // Y1=50, a point at canvas (100,50) draws at (0,0).
            this.viewQVRenderingMatrix.TX -= maskBoundingBox.X1;
            this.viewQVRenderingMatrix.TY -= maskBoundingBox.Y1;
            // OnErase tiles then line up with the stage as well.
            this.initialQVRenderingMatrix = new PdfMatrix(this.viewQVRenderingMatrix);
        }

        if (softMask.Luminosity)
        {
            if (softMask.Canvas != null)
            {
                // For a luminosity mask the stage background is the backdrop colour, converted
                // through the group's colour space or through gray when it has none. Areas left
                // uncovered then take the backdrop's brightness.
                PdfColorSpace colorSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;

                if (colorSpace == null)
                {
                    colorSpace = new PdfGrayColorSpace();
                }

                byte[] backdropLuminosityRgb = new byte[3];
                colorSpace.ConvertToRgb(softMask.BackdropColor, 0, backdropLuminosityRgb, 0);
                this.viewCanvas.Background = new SolidColorBrush(Color.FromArgb(255, backdropLuminosityRgb[0], backdropLuminosityRgb[1], backdropLuminosityRgb[2]));
            }
        }

        this.currentState = this.defaultState;
    }


    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnEndSoftMask(PdfRenderingGraphicsState state)
    {
        if (state.SoftMask == null)
        {
            return;
        }

        base.OnEndSoftMask(state);

        // The stage is popped only to make its parent current again; the mask itself is read from
        // state.SoftMask.Canvas.
        Canvas sourceCanvas = this.canvasStack.Pop();
        this.viewCanvas = this.canvasStack.Peek();
        XamlCanvasState saveState = (XamlCanvasState)this.viewCanvas.Tag;
        this.viewQVRenderingMatrix = saveState.QVRenderingMatrix;
        this.initialQVRenderingMatrix = this.initialMatrixStack.Pop();

        if (state.SoftMask.Canvas != null)
        {
            Canvas mask = state.SoftMask.Canvas as Canvas;

            // Pixel size is the stage size rounded to whole pixels, at 96 dpi so one pixel equals
            // one canvas unit.
            int maskWidth = (int)(mask.Width + 0.5);
            int maskHeight = (int)(mask.Height + 0.5);

            RenderTargetBitmap renderSoftMask = new RenderTargetBitmap(maskWidth, maskHeight, 96.0, 96.0, PixelFormats.Default);
            // The stage was never placed in a visual tree, so it is measured, arranged and laid
            // out by hand before rendering; without this its children would have no layout.
            mask.Measure(new Size(maskWidth, maskHeight));
            mask.Arrange(new Rect(0, 0, maskWidth, maskHeight));
            mask.UpdateLayout();
            renderSoftMask.Render(mask);

            WriteableBitmap targetMask = new WriteableBitmap(maskWidth, maskHeight, 96.0, 96.0, PixelFormats.Pbgra32, null);
            targetMask.Lock();
            // Pixels are copied straight into the locked back buffer, and the dirty rectangle
            // marks the whole bitmap as changed before unlocking.
            renderSoftMask.CopyPixels(new Int32Rect(0, 0, maskWidth, maskHeight), targetMask.BackBuffer, targetMask.BackBufferStride * targetMask.PixelHeight, targetMask.BackBufferStride);
            targetMask.AddDirtyRect(new Int32Rect(0, 0, maskWidth, maskHeight));
            targetMask.Unlock();

            if (state.SoftMask.Luminosity)
            {
                byte[] sourceBuffer = new byte[maskWidth * maskHeight * 4];
                targetMask.CopyPixels(sourceBuffer, maskWidth * 4, 0);

                for (int k = 0; k < sourceBuffer.Length; k += 4)
                {
                    // Luminosity becomes alpha as the plain average of the blue, green and red
                    // bytes: (30, 60, 90) gives 60.
                    sourceBuffer[k + 3] = (byte)((sourceBuffer[k + 0] + sourceBuffer[k + 1] + sourceBuffer[k + 2]) / 3);
                }

                targetMask.WritePixels(new Int32Rect(0, 0, maskWidth, maskHeight), sourceBuffer, maskWidth * 4, 0);
            }

            Dictionary<byte, byte> scanlineLookup;

            if (state.SoftMask.TransferFunction != null)
            {
                // The transfer function is applied to every alpha value, with results cached per
                // byte so it runs at most 256 times. For example, alpha 128 gives tint 128/255,
                // and an output of 0.25 stores 64.
                scanlineLookup = new Dictionary<byte, byte>();
                PdfFunction function = state.SoftMask.TransferFunction;
                double[] tint = new double[1];
                double[] sourceValues;
                byte[] sourceBuffer = new byte[maskWidth * maskHeight * 4];

                targetMask.CopyPixels(sourceBuffer, maskWidth * 4, 0);

                for (int k = 0; k < sourceBuffer.Length; k += 4)
                {
                    if (scanlineLookup.ContainsKey(sourceBuffer[k + 3]))
                    {
                        sourceBuffer[k + 3] = scanlineLookup[sourceBuffer[k + 3]];
                    }
                    else
                    {
                        byte sourceAlpha = sourceBuffer[k + 3];
                        tint[0] = sourceAlpha / 255.0;
                        sourceValues = function.Calculate(tint);
                        sourceBuffer[k + 3] = (byte)(sourceValues[0] * 255.0 + 0.5);
                        scanlineLookup[sourceAlpha] = sourceBuffer[k + 3];
                    }
                }

                targetMask.WritePixels(new Int32Rect(0, 0, maskWidth, maskHeight), sourceBuffer, maskWidth * 4, 0);
            }

            // Replacing the canvas with the bitmap is what lets OnStrokePath and OnFillPath use
            // the mask as an ImageBrush source.
            state.SoftMask.Canvas = targetMask;
        }

        this.currentState = this.defaultState;
    }


    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnBeginGroup(PdfRenderingGraphicsState state)
    {
        // Transparency groups get only the base handling; no canvas is created for them here, and
        // the same holds for compositing and ending a group.
        base.OnBeginGroup(state);

        this.currentState = this.defaultState;
    }


    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnCompositeGroup(double[] pageBackgroundColor, double[] groupBounds, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
    {
        base.OnCompositeGroup(pageBackgroundColor, groupBounds, state, transparencyGroup);

        this.currentState = this.defaultState;
    }


    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OnEndGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
    {
        base.OnEndGroup(state, transparencyGroup);

        this.currentState = this.defaultState;
    }
    #endregion
    #endregion


    #region Output helpers
    /// <summary>
    /// Outputs XAML document to file (for tests and debugging).
    /// </summary>
    /// <param name="context">Current context.</param>
    /// <param name="w">Width of target bitmap.</param>
    /// <param name="h">Height of target bitmap.</param>
    /// <param name="filename">File name to save text.</param>
    internal static void OutputXamlToFile(FrameworkElement context, double w, double h, string filename)
    {
        // Bitmap size is the element size times the scale factors, rounded: width 300 at scale 2
        // gives 600 pixels.
        int width = (int)((w * context.Width) + 0.5);
        int height = (int)((h * context.Height) + 0.5);

        RenderTargetBitmap renderBitmap = new RenderTargetBitmap(width, height, 96.0, 96.0, PixelFormats.Default);

        // Layout is forced at the scaled size, with a LayoutTransform, so the element fills the
        // bitmap even when it is not shown on screen.
        context.Measure(new Size(width, height));
        context.Arrange(new Rect(0, 0, width, height));
        context.LayoutTransform = new ScaleTransform(w, h);
        context.UpdateLayout();
        renderBitmap.Render(context);

        BitmapFrame frame = BitmapFrame.Create(renderBitmap);

        // Create the file.
        BmpBitmapEncoder encoder = new BmpBitmapEncoder();
        // The single rendered frame is encoded as BMP.
        encoder.Frames.Add(frame);

        // Save content.
        FileStream stream = System.IO.File.Create(filename);
        encoder.Save(stream);
        stream.Flush();
        stream.Close();
    }
    #endregion
}
