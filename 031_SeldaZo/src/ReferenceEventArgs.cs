/*
 * Turns PDF page-drawing callbacks into a tree of WPF elements, with nested Canvas objects holding
 * Path, Image and Rectangle children. The constructor sizes a root canvas from the page box and
 * rotation, and builds renderingMatrix, which maps page coordinates to canvas coordinates. Each
 * drawing override combines renderingMatrix with the current CTM, builds an element and adds it to
 * activeCanvas. Clips push child canvases onto canvasStack, and a counter per saved state in
 * clipCountStack lets the matching restore pop them again. Pattern cells and soft masks draw into
 * off-screen canvases with their own matrix, and the previous matrix is saved in the parent
 * canvas's Tag until the matching end call. Every override that runs to its end sets
 * previousVersion to outputToken.
 */
namespace SeldaZo {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows;
  using System.Windows.Media;
  using System.Windows.Controls;
  using System.Windows.Shapes;
  using System.Windows.Media.Imaging;
  using System.ComponentModel;
  using System.IO;
  using MivaFen;
  using MivaFen.Rendering;
  using MivaFen.Core;
  using MivaFen.Rendering.Xaml;
  using MivaFen.Rendering.RenderingSurfaces;
  using MivaFen.Rendering.Core;
  using MivaFen.Graphics;
  using MivaFen.PdfFunctions;
  using Path = System.Windows.Shapes.Path;

    internal class ReferenceEventArgs : LineSite {
        /// <summary>
        /// Size of every page-sized canvas in canvas units, with the page box's width and height
        /// swapped for quarter-turn rotations.
        /// </summary>
        double pageWidth;
        double pageHeight;
        /// <summary>
        /// Scratch buffer that receives RGB bytes from ConvertToRgb; every caller fills it before
        /// reading, and only the first three bytes are read here.
        /// </summary>
        byte[] rgbColor;
        /// <summary>
        /// Bounds of the most recent clip in canvas coordinates, reset to the whole page on
        /// restore; shading and pattern fills use it to limit the area they render.
        /// </summary>
        private Rect clipBounds;
        private PdfRendererSettings rendererSettings;

        /// <summary>
        /// The root canvas sits at the bottom; clip, pattern-cell and soft-mask canvases are pushed
        /// above it while they are being drawn into.
        /// </summary>
        private Stack<Canvas> canvasStack;
        /// <summary>
        /// One single-element array per saved state level, counting the clip canvases pushed since
        /// that level began; an array is used so Peek()[0]++ can change the count in place.
        /// </summary>
        private Stack<int[]> clipCountStack;

        /// <summary>
        /// Canvas that receives new elements; after a push or pop it is set to the top of
        /// canvasStack.
        /// </summary>
        private Canvas activeCanvas;
        /// <summary>
        /// Canvas made by the first text clip since the last restore; later text clips union their
        /// geometry into its Clip instead of nesting another canvas.
        /// </summary>
        private Canvas textClipCanvas;
        /// <summary>
        /// Maps coordinates that have already passed through the CTM onto the canvas currently
        /// drawn into; it is swapped while a pattern cell or soft mask is drawn.
        /// </summary>
        private PdfMatrix renderingMatrix;
        /// <summary>
        /// Base matrix for placing tiling patterns; it starts equal to renderingMatrix and moves
        /// with it only when a soft-mask canvas shifts the origin.
        /// </summary>
        private PdfMatrix patternBaseMatrix;

        internal ReferenceEventArgs (PdfRendererSettings settings,
                                         PdfStandardRectangle pageBox, int rotation) : base(null) {
            this.rendererSettings = settings;

            this.canvasStack = new Stack<Canvas>();
            Canvas targetCanvas = new Canvas();
            this.canvasStack.Push(targetCanvas);

            // Rotations of 0 and ±180 keep the box's orientation, and any other value swaps the
            // sides, so a 600×800 box at rotation 90 gives an 800×600 canvas.
            if (rotation == 0 || rotation == 180 || rotation == -180) {
                this.pageWidth = pageBox.Width;
                this.pageHeight = pageBox.Height;
            } else
            {
                this.pageWidth = pageBox.Height;
                this.pageHeight = pageBox.Width;
            }

            targetCanvas.Width = pageWidth;
            targetCanvas.Height = pageHeight;
            // Clipping the root to the page cuts off anything drawn outside the page area.
            targetCanvas.Clip = new RectangleGeometry(new Rect(0, 0, pageWidth, pageHeight));

            renderingMatrix = OrderMenu(pageBox.LLX, pageBox.LLY,
                pageBox.URX, pageBox.URY, rotation);
            // A separate copy, so renderingMatrix and patternBaseMatrix are distinct objects from
            // the start.
            patternBaseMatrix = new PdfMatrix(renderingMatrix);

            activeCanvas = targetCanvas;

            rgbColor = new byte[16384];

            this.clipCountStack = new Stack<int[]>();
            // Base level counter, so a restore at the outermost level finds an entry to pop.
            this.clipCountStack.Push(new int[1] { 0 });
            // Before any clip is set, the clip area is the whole page.
            this.clipBounds = new Rect(0, 0, pageWidth, pageHeight);
        }

        /// <summary>
        /// Returns the top of canvasStack, which is the root canvas once every pushed canvas has
        /// been popped again.
        /// </summary>
        internal Canvas TestMemory () {
            return this.canvasStack.Peek();
        }

        /// <summary>
        /// Builds the page-to-canvas matrix from the page box corners, flipping the y axis so that
        /// y grows downward. Rotations 270 and -90 use the same steps, as do 90 and -270, and 180
        /// and -180. Any other value leaves the matrix as new PdfMatrix() made it.
        /// </summary>
        internal PdfMatrix OrderMenu (double llx, double lly, double urx, double ury, int rotation) {
            // Both factors stay 1, so only the signs passed to Scale change the result.
            double areEmbeddingScalingFactorX = 1;
            double areEmbeddingScalingFactorY = 1;

      PdfMatrix numericObject = new PdfMatrix();

            switch (rotation) {
                case 0:
          // Case 0 moves the box's left edge and top edge to the origin, and the Scale call then
          // mirrors y.
          numericObject.Translate(-llx, ury);
          numericObject.Scale(areEmbeddingScalingFactorX, -areEmbeddingScalingFactorY);
                    break;
                case 90:
          numericObject.Rotate(90);
          numericObject.Scale(areEmbeddingScalingFactorX, -areEmbeddingScalingFactorY);
          numericObject.Translate(-llx, -lly);
                    break;
                case 180:
          numericObject.Scale(-areEmbeddingScalingFactorX, areEmbeddingScalingFactorY);
          numericObject.Translate(-urx, -lly);
                    break;
                case -90:
          numericObject.Rotate(-90);
          numericObject.Scale(areEmbeddingScalingFactorX, -areEmbeddingScalingFactorY);
          numericObject.Translate(-urx, -ury);
                    break;
                case 270:
          numericObject.Rotate(-90);
          numericObject.Scale(areEmbeddingScalingFactorX, -areEmbeddingScalingFactorY);
          numericObject.Translate(-urx, -ury);
                    break;
                case -180:
          numericObject.Scale(-areEmbeddingScalingFactorX, areEmbeddingScalingFactorY);
          numericObject.Translate(-urx, -lly);
                    break;
                case -270:
          numericObject.Rotate(90);
          numericObject.Scale(areEmbeddingScalingFactorX, -areEmbeddingScalingFactorY);
          numericObject.Translate(-llx, -lly);
                    break;
            }

            return numericObject;
        }

    [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortAction (PdfRenderingGraphicsState state) {
            base.SortAction(state);
            // A fresh zero counter, so clips made from here on are undone by the matching
            // ReplaceBuilder.
            this.clipCountStack.Push(new int[1] { 0 });

            // Every override that runs to its end finishes with this reset.
            this.previousVersion = this.outputToken;
        }

    [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceBuilder (PdfRenderingGraphicsState state) {
            base.ReplaceBuilder(state);

            // Without this guard, a restore with no counter left would throw on Pop; in that case
            // no canvases are popped.
            if (this.clipCountStack.Count > 0) {
                int[] defaultSettings = this.clipCountStack.Pop();
                // Pops one canvas per clip recorded at this level, so two clips since the matching
                // SortAction pop two canvases.
                while (defaultSettings[0] > 0)
                {
                    Canvas testCanvas = this.canvasStack.Pop();
                    defaultSettings[0]--;
                }
            }

            this.activeCanvas = this.canvasStack.Peek();
            // The clip area goes back to the full page, not to the bounds of the enclosing level's
            // clip.
            this.clipBounds = new Rect(0, 0, pageWidth, pageHeight);
            // Cleared so the next text clip makes its own canvas instead of adding to a popped
            // one.
            this.textClipCanvas = null;

            this.previousVersion = this.outputToken;
        }

    [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatQueue (PdfRenderingGraphicsState state) {
            // Adds nothing beyond the base call and the usual reset.
            base.FormatQueue(state);
            this.previousVersion = this.outputToken;
        }

    [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortPackage (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText) {
            if (this.rendererSettings.RenderGraphics == false)
                return;

            base.SortPackage(path, state, isText);

            // Converts the current colour to RGB; bytes 0 to 2 become the brush's red, green and
            // blue.
            this.previousVersion.ColorSpace.ConvertToRgb(this.previousVersion.Color, 0, rgbColor, 0);

            // A copy of renderingMatrix multiplied by the CTM, so renderingMatrix itself is left
            // unchanged.
            PdfMatrix completionBuilder = new PdfMatrix(renderingMatrix);
            completionBuilder.Multiply(this.previousVersion.CTM);

            double lineWidth = state.LineWidth;
            double cachedData = FormDictionary.QuoteSymbol(completionBuilder);

            // Widths whose scaled size is under 0.3 are raised to 1/cachedData, which makes the
            // product exactly 1; with a factor of 2, a width of 0.1 (product 0.2) becomes 0.5.
            if (lineWidth * cachedData < 0.3)
                lineWidth = 1 / cachedData;

            // An identity matrix is passed here, because the transform is applied through
            // RenderTransform further down.
            Path primaryPath = AspectScope.SortOutline(this.previousVersion.DisplayItem as GraphicPath, new PdfMatrix(), true, false, FillRule.EvenOdd);

            // Alpha is rounded to the nearest byte, so StrokeAlpha 0.5 gives 127.5 + 0.5 = 128
            // after truncation.
            primaryPath.Stroke = new SolidColorBrush(Color.FromArgb((byte)(state.StrokeAlpha * 255d + 0.5), rgbColor[0],
                rgbColor[1], rgbColor[2]));
            primaryPath.StrokeThickness = lineWidth;
            primaryPath.StrokeMiterLimit = state.MiterLimit;
            // The lookup tables are indexed by the integer value of the line join and line cap
            // enums.
            primaryPath.StrokeLineJoin = AspectScope.userDataAvailable[(int)state.LineJoin];
            primaryPath.StrokeStartLineCap = AspectScope.userDataInitialized[(int)state.LineCap];
            primaryPath.StrokeEndLineCap = AspectScope.userDataInitialized[(int)state.LineCap];

            // A null or empty dash pattern gives a solid line.
            if (state.DashPattern != null && state.DashPattern.Length > 0) {
                primaryPath.StrokeDashArray = new DoubleCollection(state.DashPattern);
                primaryPath.StrokeDashOffset = state.DashPhase;
                primaryPath.StrokeDashCap = AspectScope.userDataInitialized[(int)state.LineCap];
            }

            primaryPath.RenderTransform = new MatrixTransform(completionBuilder.M11, completionBuilder.M12, completionBuilder.M21,
                completionBuilder.M22, completionBuilder.TX, completionBuilder.TY);

            // With a rendered soft mask, the path goes into a page-sized canvas whose OpacityMask
            // is an image brush placed at the mask's bounds. HideServer replaces
            // GenerateRegistry.Canvas with a WriteableBitmap, and that bitmap is the brush source
            // read here.
            if (state.GenerateRegistry != null && state.GenerateRegistry.Canvas != null) {
                Canvas maskCanvas = new Canvas();
                maskCanvas.Width = pageWidth;
                maskCanvas.Height = pageHeight;
                maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, pageWidth, pageHeight));

                ImageBrush maskBrush = new ImageBrush();
                maskBrush.ImageSource = state.GenerateRegistry.Canvas as WriteableBitmap;
                // Bounds holds x1, y1, x2 and y2, so bounds {10, 20, 110, 70} give a 100×50
                // viewport at (10, 20).
                maskBrush.Viewport = new Rect(state.GenerateRegistry.Bounds[0], state.GenerateRegistry.Bounds[1],
                    state.GenerateRegistry.Bounds[2] - state.GenerateRegistry.Bounds[0],
                    state.GenerateRegistry.Bounds[3] - state.GenerateRegistry.Bounds[1]);
                // Absolute units make the viewport use canvas coordinates instead of fractions of
                // the canvas size.
                maskBrush.ViewportUnits = BrushMappingMode.Absolute;
                maskCanvas.OpacityMask = maskBrush;

                int pathIndex = maskCanvas.Children.Add(primaryPath);
                activeCanvas.Children.Add(maskCanvas);
                Canvas.SetLeft(maskCanvas, 0);
                Canvas.SetTop(maskCanvas, 0);
            } else
            {
                activeCanvas.Children.Add(primaryPath);
            }

            this.previousVersion = this.outputToken;
        }

    [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseFunction (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode,
            bool isText) {
            if (this.rendererSettings.RenderGraphics == false && isText == false) return;
            if (this.rendererSettings.RenderText == false && isText) return;

            base.IncreaseFunction(path, state, fillMode, isText);
            this.previousVersion.ColorSpace.ConvertToRgb(this.previousVersion.Color, 0, rgbColor, 0);

            PdfMatrix completionBuilder = new PdfMatrix(renderingMatrix);
            completionBuilder.Multiply(this.previousVersion.CTM);

            // Unlike a stroke, the geometry is built with the full matrix, so it is already in
            // canvas coordinates. The fill rule index is bit 1 of Flags, giving 0 or 1; Flags 3
            // gives index 1.
            Path renderingPath = AspectScope.SortOutline(this.previousVersion.DisplayItem as GraphicPath,
                completionBuilder, false, true, AspectScope.valuesAvailable[((int)this.previousVersion.Flags & 2) >> 1 & 1]);

            renderingPath.Fill = new SolidColorBrush(Color.FromArgb((byte)(state.FillAlpha * 255d + 0.5), rgbColor[0],
                rgbColor[1], rgbColor[2]));

            // Uses the same soft-mask wrapping as a stroke.
            if (state.GenerateRegistry != null && state.GenerateRegistry.Canvas != null) {
                Canvas maskCanvas = new Canvas();
                maskCanvas.Width = this.pageWidth;
                maskCanvas.Height = pageHeight;
                maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, this.pageWidth, pageHeight));

                ImageBrush maskBrush = new ImageBrush();
                maskBrush.ImageSource = state.GenerateRegistry.Canvas as WriteableBitmap;
                maskBrush.Viewport = new Rect(state.GenerateRegistry.Bounds[0],
                    state.GenerateRegistry.Bounds[1], state.GenerateRegistry.Bounds[2] -
                    state.GenerateRegistry.Bounds[0], state.GenerateRegistry.Bounds[3] -
                    state.GenerateRegistry.Bounds[1]);
                maskBrush.ViewportUnits = BrushMappingMode.Absolute;
                maskCanvas.OpacityMask = maskBrush;

                int pathIndex = maskCanvas.Children.Add(renderingPath);
                int maskCanvasIndex = this.activeCanvas.Children.Add(maskCanvas);
                Canvas.SetLeft(maskCanvas, 0);
                Canvas.SetTop(maskCanvas, 0);
            } else
            {
                activeCanvas.Children.Add(renderingPath);
            }

            this.previousVersion = this.outputToken;
        }

    [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildBuilder (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode,
            bool isText) {
            base.BuildBuilder(path, state, fillMode, isText);

            PdfMatrix completionBuilder = new PdfMatrix(renderingMatrix);
            completionBuilder.Multiply(this.previousVersion.CTM);

            Path currentPath = AspectScope.SortOutline(this.previousVersion.DisplayItem as GraphicPath,
                completionBuilder, false, true, AspectScope.valuesAvailable[((int)this.previousVersion.Flags & 2) >> 1 & 1]);
            // The clip area becomes this path's bounds, replacing the previous bounds rather than
            // intersecting with them.
            this.clipBounds = currentPath.Data.Bounds;

            CombinedGeometry currentCombinedGeometry;
            // A later text clip unions its outline into the existing text clip canvas; no canvas
            // is pushed, so the level's counter stays the same.
            if (isText && this.textClipCanvas != null) {
                currentCombinedGeometry = new CombinedGeometry(GeometryCombineMode.Union, this.textClipCanvas.Clip, currentPath.Data);
                this.textClipCanvas.Clip = currentCombinedGeometry;
                this.clipBounds = currentCombinedGeometry.Bounds;
            }
            else
            {
                // Counts this canvas against the current level, so the matching ReplaceBuilder
                // pops it.
                this.clipCountStack.Peek()[0]++;

                Canvas currentCanvas = new Canvas();
                this.canvasStack.Push(currentCanvas);

                currentCanvas.Width = this.pageWidth;
                currentCanvas.Height = this.pageHeight;
                currentCanvas.Clip = currentPath.Data;

                // The new canvas becomes a child of the current one before it takes over as
                // activeCanvas, so it is drawn inside its parent's clip.
                activeCanvas.Children.Add(currentCanvas);
                Canvas.SetLeft(currentCanvas, 0);
                Canvas.SetTop(currentCanvas, 0);

                this.activeCanvas = currentCanvas;

                // Records the canvas so that later text clips at this level add their outlines to
                // it.
                if (isText)
                    this.textClipCanvas = currentCanvas;
            }

            this.previousVersion = this.outputToken;
        }

    [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertAction (ExtensibleGraphicPath path, PdfRenderingGraphicsState state) {
            base.InsertAction(path, state);

            clipCountStack.Peek()[0]++;

            Canvas targetCanvas = new Canvas();
            this.canvasStack.Push(targetCanvas);

            targetCanvas.Width = pageWidth;
            targetCanvas.Height = pageHeight;

            PdfMatrix completionBuilder = new PdfMatrix(renderingMatrix);
            completionBuilder.Multiply(this.previousVersion.CTM);

            // The x scale comes from M11; when M11 is nearly zero, as under a quarter-turn, M12 is
            // used, and its sign is dropped by the Math.Abs below.
            double matrixZoomFactor = Math.Abs(completionBuilder.M11);
            if (matrixZoomFactor < 0.0001) {
                matrixZoomFactor = completionBuilder.M12;
            }
            
            double lineWidth = Math.Abs(state.LineWidth * matrixZoomFactor);
            // The geometry is already in canvas units, so the pen is at least one canvas unit
            // wide; a width of 0.5 at scale 1 becomes 1.
            if (lineWidth < 1) lineWidth = 1;

            Path currentPath = AspectScope.SortOutline(this.previousVersion.DisplayItem as GraphicPath,
                completionBuilder, true, false, FillRule.EvenOdd);
            Pen systemPen = new Pen();

            systemPen.Thickness = lineWidth;
            systemPen.MiterLimit = state.MiterLimit;
            systemPen.LineJoin = AspectScope.userDataAvailable[(int)state.LineJoin];
            systemPen.StartLineCap = AspectScope.userDataInitialized[(int)state.LineCap];
            systemPen.EndLineCap = AspectScope.userDataInitialized[(int)state.LineCap];

            if (state.DashPattern != null && state.DashPattern.Length > 0) {
                systemPen.DashStyle = new DashStyle(state.DashPattern, state.DashPhase);
                systemPen.DashCap = AspectScope.userDataInitialized[(int)state.LineCap];
            }

            // The widened geometry is the area the pen would paint, and it becomes the clip
            // region.
            PathGeometry targetPathGeometry = currentPath.Data.GetWidenedPathGeometry(systemPen);

            targetCanvas.Clip = targetPathGeometry;
            this.clipBounds = targetPathGeometry.Bounds;

            int targetCanvasIndex = this.activeCanvas.Children.Add(targetCanvas);
            Canvas.SetLeft(targetCanvas, 0);
            Canvas.SetTop(targetCanvas, 0);

            this.activeCanvas = targetCanvas;

            this.previousVersion = this.outputToken;
        }

    [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneNetwork (GraphicShading shading, PdfRenderingGraphicsState state, bool flag,
               bool secondFlag) {
            if (this.rendererSettings.RenderGraphics == false)
                return;

            base.CloneNetwork(shading, state, flag, secondFlag);

            // Without a colour space nothing is drawn, and the usual reset is skipped.
            if (shading.ColorSpace == null)
                return;
            
            PdfMatrix completionBuilder = new PdfMatrix(renderingMatrix);
            completionBuilder.Multiply(shading.CTM);

            BoundingBox transperencyBox = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);

      byte[] backgroundColor = null;
            // A background colour, when the shading has one, is converted once and later fills the
            // whole surface before the shading is drawn.
            if (shading.UseBackground) {
                backgroundColor = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, backgroundColor, 0);
            }

      // Only a box with x0 < x2 and y0 < y3 narrows the area; if it does not overlap the clip
      // area, nothing is drawn.
      if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
            {
                double[] transformedBBox = completionBuilder.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                BoundingBox shadingBox = new BoundingBox(transformedBBox[0], transformedBBox[1], transformedBBox[2], transformedBBox[3]);

                transperencyBox = BoundingBox.Intersect(transperencyBox, shadingBox);

        if (transperencyBox.Width == 0 || transperencyBox.Height == 0)
          return;
            }

      // Moves the box's top-left corner to the origin so the surface needs only the box's size; a
      // box from (50, 80) to (150, 130) becomes (0, 0) to (100, 50), which gives a 100×50 surface.
      PdfMatrix translationMatrix = PdfMatrix.TranslatedMatrix(-transperencyBox.X1, -transperencyBox.Y1);
      double[] translatedBox = translationMatrix.TransformRectangle(transperencyBox.X1, transperencyBox.Y1, transperencyBox.X2, transperencyBox.Y2);
            BoundingBox normalizedBox = new BoundingBox(translatedBox[0], translatedBox[1], translatedBox[2], translatedBox[3]);

            PdfArgbIntRenderingSurface shadingSurface = new PdfArgbIntRenderingSurface(normalizedBox.Width, normalizedBox.Height);
            // After this step translationMatrix maps shading coordinates straight to surface
            // pixels.
            translationMatrix.Multiply(completionBuilder);

            if (backgroundColor != null) {
                // -16777216 is 0xFF000000, which gives full alpha, and the RGB bytes are packed
                // below it; red (255, 0, 0) becomes 0xFFFF0000.
                int bgInt = -16777216 + (backgroundColor[0] << 16) + (backgroundColor[1] << 8) + backgroundColor[2];
                for (int i = 0; i < shadingSurface.Bitmap.Length; i++) {
                    shadingSurface.Bitmap[i] = bgInt;
                }
            }
            // The shading type is read from the dictionary with a default of 0. Types 1 to 5 each
            // have their own renderer, while 6, 7 and any other value leave the surface as it is.
            // The alpha passed in is the state alpha rounded to 0 to 255.
            int shadingType =
                (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);

            switch (shadingType) {
                case 1:
                    ContextScope.SortOutline(shading, (PdfRenderingSurface)shadingSurface, translationMatrix,
                        (int)(previousVersion.Alpha * 255d + 0.5),
                                        0);
                    break;
                case 2:
                    ContextScope.FindView(shading, (PdfRenderingSurface)shadingSurface, translationMatrix,
                        (int)(previousVersion.Alpha * 255d + 0.5),
                                        0);
                    break;
                case 3:
                    ContextScope.EnableNetwork(shading, (PdfRenderingSurface)shadingSurface, translationMatrix,
                        (int)(previousVersion.Alpha * 255d + 0.5),
                                        0);
                    break;
                case 4:
                    ContextScope.TestAssembly(shading, (PdfRenderingSurface)shadingSurface, translationMatrix,
                        (int)(previousVersion.Alpha * 255d + 0.5),
                        0);
                    break;
                case 5:
                    ContextScope.LoadDomain(shading, (PdfRenderingSurface)shadingSurface, translationMatrix,
                        (int)(previousVersion.Alpha * 255d + 0.5),
                        0);
                    break;
                case 6:
                    break;
                case 7:
                    break;
            } // switch

            WriteableBitmap targetWriteableBitmap = null;

            Int32Rect shadingRect = new Int32Rect(0, 0, normalizedBox.Width, normalizedBox.Height);

      // The packed 0xAARRGGBB ints are stored in little-endian memory as B, G, R, A, which matches
      // Bgra32 with a stride of width × 4.
      targetWriteableBitmap = new WriteableBitmap(normalizedBox.Width, normalizedBox.Height, 96, 96, PixelFormats.Bgra32, null);
            targetWriteableBitmap.WritePixels(shadingRect, shadingSurface.Bitmap, normalizedBox.Width * 4, 0);

      Image shadingImage = new Image();
      shadingImage.Source = targetWriteableBitmap;
      // Placing the image at the box's corner undoes the translation the surface was drawn with.
      Canvas.SetLeft(shadingImage, transperencyBox.X1);
      Canvas.SetTop(shadingImage, transperencyBox.Y1);
      int shadingImageIndex = this.activeCanvas.Children.Add(shadingImage);

      this.previousVersion = this.outputToken;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SortTextFile(GraphicImage image, PdfRenderingGraphicsState state)
    {
      if (this.rendererSettings.RenderImages == false)
        return;

      base.SortTextFile(image, state);

      PdfMatrix completionBuilder = new PdfMatrix(renderingMatrix);
      completionBuilder.Multiply(this.previousVersion.CTM);

      var sufaceImage = image.Image as ImageRenderingSurface;

      var imageStream = sufaceImage.VisualImage.ImageStream as PdfImageStream;

      WriteableBitmap imageBitmap = null;
      Int32Rect imageRect = new Int32Rect(0, 0, (int)image.Image.Width, (int)image.Image.Height);

      // The first strip must hold exactly width × height × 4 bytes to be read as Bgra32.
      if (imageStream.Strips[0].Length == sufaceImage.Width * sufaceImage.Height * 4)
      {
        imageBitmap = new WriteableBitmap((int)image.Image.Width, (int)image.Image.Height, 96, 96, PixelFormats.Bgra32, null);
        imageBitmap.WritePixels(imageRect, imageStream.Strips[0], (int)image.Image.Width * 4, 0);
      }
      else if (sufaceImage.VisualImage.Palette == null)
      {
        // At least 3 bytes per pixel are needed for Rgb24; a shorter strip leaves the bitmap null.
        if (imageStream.Strips[0].Length >= (long)((int)image.Image.Width * 3) * (int)image.Image.Height)
        {
          imageBitmap = new WriteableBitmap((int)image.Image.Width, (int)image.Image.Height, 96, 96, PixelFormats.Rgb24, null);
          imageBitmap.WritePixels(imageRect, imageStream.Strips[0], (int)image.Image.Width * 3, 0);
        }
      }
      else
      {
        int stride = 0;
        int paletteLength = 0;
        PixelFormat imageFormat = PixelFormats.Default;
        // Bit depths other than 8, 4, 2 and 1 leave stride at 0, which skips the decode.
        switch (sufaceImage.VisualImage.BitsPerComponent)
        {
          default:
            break;
          case 8:
            stride = (int)image.Image.Width;
            paletteLength = 256;
            imageFormat = PixelFormats.Indexed8;
            break;
          case 4:
            // Rows are rounded up to whole bytes, so a 10-pixel row at 4 bits takes (10 + 1) / 2 =
            // 5 bytes.
            stride = (int)((image.Image.Width + 1) / 2);
            paletteLength = 16;
            imageFormat = PixelFormats.Indexed4;
            break;
          case 2:
            stride = (int)((image.Image.Width + 3) / 4);
            paletteLength = 4;
            imageFormat = PixelFormats.Indexed2;
            break;
          case 1:
            // At 1 bit a 10-pixel row takes (10 + 7) / 8 = 2 bytes.
            stride = (int)((image.Image.Width + 7) / 8);
            paletteLength = 2;
            imageFormat = PixelFormats.Indexed1;
            break;
        } // switch

        if (stride != 0 && imageStream.Strips[0].Length >= (long)stride * (int)image.Image.Height)
        {
          var palette = sufaceImage.VisualImage.Palette;
          List<Color> targetList = new List<Color>();
          // Palette entries are read as four bytes each, in the order R, G, B, A. Missing entries
          // repeat the last colour read, or opaque black if none was read, so the list always has
          // the full 2, 4, 16 or 256 entries.
          for (int i = 0; i < paletteLength; i++)
          {
            if (4 * i + 3 < palette.Length)
            {
              targetList.Add(Color.FromArgb(palette[4 * i + 3],
                palette[4 * i], palette[4 * i + 1], palette[4 * i + 2]));
            }
            else
            {
              targetList.Add(targetList.Count > 0 ? targetList[targetList.Count - 1] : Color.FromArgb(255, 0, 0, 0));
            }
          } // for i


          BitmapPalette imagePalette = new BitmapPalette(targetList);

          imageBitmap = new WriteableBitmap((int)image.Image.Width, (int)image.Image.Height, 96, 96, imageFormat, imagePalette);
          imageBitmap.WritePixels(imageRect, imageStream.Strips[0], stride, 0);
        }
      } // else

      Image imageElement = new Image();
      imageElement.Source = imageBitmap;
      imageElement.Opacity = state.FillAlpha;

      // Maps image pixels onto the unit square with y flipped: pixel (0, 0) goes to (0, 1) and
      // pixel (width, height) goes to (1, 0). The CTM then places that square on the page.
      PdfMatrix imageMatrix = new PdfMatrix(1d / image.Image.Width, 0, 0, -1d / image.Image.Height, 0, 1);
      completionBuilder.Multiply(imageMatrix);
            imageElement.RenderTransform = new MatrixTransform(completionBuilder.M11, completionBuilder.M12, completionBuilder.M21, completionBuilder.M22,
                            completionBuilder.TX, completionBuilder.TY);
      this.activeCanvas.Children.Add(imageElement);

      this.previousVersion = this.outputToken;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestPackage (GraphicImage image, PdfRenderingGraphicsState state) {
            if (this.rendererSettings.RenderImages == false)
                return;

            base.TestPackage(image, state);

            PdfMatrix completionBuilder = new PdfMatrix(renderingMatrix);
            completionBuilder.Multiply(this.previousVersion.CTM);

            this.previousVersion.ColorSpace.ConvertToRgb(this.previousVersion.Color, 0, rgbColor, 0);

            PdfImageStream imageStream =
                (((image.Image as ImageRenderingSurface).VisualImage).ImageStream
                    as PdfImageStream);

            WriteableBitmap imageBitmap = null;
            Int32Rect imageRect = new Int32Rect(0, 0, (int)image.Image.Width,
                                                (int)image.Image.Height);

      // Index 0 is fully transparent and index 1 is the opaque current colour, so only set bits
      // show.
      BitmapPalette imagePalette = new BitmapPalette(new List<Color>
      {
        Color.FromArgb(0, 255, 255, 255),
        Color.FromArgb(255, this.rgbColor[0], this.rgbColor[1], this.rgbColor[2])
      });
            // One bit per pixel, with rows rounded up to whole bytes; a 20-pixel row takes 3
            // bytes.
            int stencilStride = (int)((image.Image.Width + 7) / 8);
            if (imageStream.Strips[0].Length >= (long)stencilStride * (int)image.Image.Height) {
                imageBitmap = new WriteableBitmap((int)image.Image.Width, (int)image.Image.Height, 96, 96,
                                                  PixelFormats.Indexed1, imagePalette);
                imageBitmap.WritePixels(imageRect, imageStream.Strips[0],
                                        stencilStride, 0);
            }

            Image imageElement = new Image();
            imageElement.Source = imageBitmap;
            imageElement.Opacity = state.FillAlpha;

            PdfMatrix imageMatrix = new PdfMatrix(1d / image.Image.Width, 0, 0,
                                                  -1d / image.Image.Height, 0, 1);
            completionBuilder.Multiply(imageMatrix);
            imageElement.RenderTransform = new MatrixTransform(completionBuilder.M11, completionBuilder.M12, completionBuilder.M21, completionBuilder.M22,
                            completionBuilder.TX, completionBuilder.TY);

            int imageElementIndex = activeCanvas.Children.Add(imageElement);

            this.previousVersion = this.outputToken;
        }

    [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployTreeNode (GraphicPattern pattern, PdfRenderingGraphicsState state) {
            base.DeployTreeNode(pattern, state);

            XamlCanvasState canvasState = new XamlCanvasState();
            canvasState.QVRenderingMatrix = renderingMatrix;
            this.activeCanvas.Tag = canvasState;

            PdfMatrix patternMatrix = new PdfMatrix(pattern.Matrix);
            patternMatrix.Multiply(renderingMatrix);

            double[] bboxTr = pattern.Bbox;
            // The cell box in canvas units, moved so its corner sits at the origin; a box (30, 40,
            // 130, 90) becomes (0, 0, 100, 50).
            double[] bboxMinSize = patternMatrix.TransformRectangle(bboxTr[0], bboxTr[1], bboxTr[2], bboxTr[3]);
            bboxMinSize[2] = bboxMinSize[2] - bboxMinSize[0];
            bboxMinSize[0] = 0;
            bboxMinSize[3] = bboxMinSize[3] - bboxMinSize[1];
            bboxMinSize[1] = 0;

            bboxTr = pattern.Bbox;
            bboxTr = pattern.Matrix.TransformRectangle(bboxTr[0], bboxTr[1], bboxTr[2], bboxTr[3]);
            bboxTr = renderingMatrix.TransformRectangle(bboxTr[0], bboxTr[1], bboxTr[2], bboxTr[3]);
            // Builds a scale and offset that carry the transformed cell box onto that origin-based
            // box.
            PdfMatrix bboxTrMtx = GetMatrixByRects(bboxTr, bboxMinSize);

            bboxTrMtx.Multiply(renderingMatrix);

            // Rounds to the nearest pixel, so 100.4 gives 100 and 100.5 gives 101.
            int width = (int)(bboxMinSize[2] - bboxMinSize[0] + 0.5);
            int height = (int)(bboxMinSize[3] - bboxMinSize[1] + 0.5);
            Canvas targetCanvas = new Canvas();
            // This canvas is not counted in clipCountStack, so only RebuildPartition removes it.
            this.canvasStack.Push(targetCanvas);

            targetCanvas.Width = width;
            targetCanvas.Height = height;
            targetCanvas.Clip = new RectangleGeometry(new Rect(0, 0, (double)width, (double)height));

            this.activeCanvas = targetCanvas;
            // Drawing inside the cell now lands in the cell canvas's coordinates.
            this.renderingMatrix = bboxTrMtx;

            this.previousVersion = this.outputToken;
        }

        /// <summary>
        /// Returns a scale-and-offset matrix, with no rotation, that maps the source rectangle's
        /// corners onto the target's. For source (30, 40, 130, 90) and target (0, 0, 100, 50), M11
        /// = (0 - 100) / (30 - 130) = 1 and TX = 0 - 30 × 1 = -30. A side shorter than 0.001 gets a
        /// scale of 1.
        /// </summary>
        private PdfMatrix GetMatrixByRects (double[] sourceRect, double[] targetRect) {
            int x0 = 0;
            int y0 = 1;
            int x1 = 2;
            int y1 = 3;

            PdfMatrix targetPdfMatrix = new PdfMatrix();

            double deltaWidth = sourceRect[x0] - sourceRect[x1];
            targetPdfMatrix.M11 = Math.Abs(deltaWidth) < 0.001f ? 1 : (targetRect[x0] - targetRect[x1]) / deltaWidth;
            double deltaHeight = sourceRect[y0] - sourceRect[y1];
            targetPdfMatrix.M22 = Math.Abs(deltaHeight) < 0.001f ? 1 : (targetRect[y0] - targetRect[y1]) / deltaHeight;
            targetPdfMatrix.TX = targetRect[x0] - sourceRect[x0] * targetPdfMatrix.M11;
            targetPdfMatrix.TY = targetRect[y0] - sourceRect[y0] * targetPdfMatrix.M22;
            targetPdfMatrix.M12 = 0;
            targetPdfMatrix.M21 = 0;
            return targetPdfMatrix;
        }

    [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildPartition (GraphicPattern pattern) {
            base.RebuildPartition(pattern);

            pattern.Canvas = this.canvasStack.Pop();
            this.activeCanvas = this.canvasStack.Peek();
            XamlCanvasState canvasState = (XamlCanvasState)this.activeCanvas.Tag;
            this.renderingMatrix = canvasState.QVRenderingMatrix;

            this.previousVersion = this.outputToken;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckAddin (ExtensibleGraphicPath path,
            PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke) {
            if (this.rendererSettings.RenderGraphics == false)
                return;

            base.UncheckAddin(path, state, matrix, isStroke);

            GraphicPattern currentGraphicPattern = isStroke==true ? state.StrokePattern : state.FillPattern;
      BoundingBox transperencyBox = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);

      // An empty clip area draws nothing and skips the usual reset.
      if (transperencyBox.Width <= 0 || transperencyBox.Height <= 0)
        return;

      // Pattern placement starts from patternBaseMatrix instead of renderingMatrix combined with
      // the CTM.
      PdfMatrix completionBuilder = new PdfMatrix(this.patternBaseMatrix);
      completionBuilder.Multiply(currentGraphicPattern.Matrix);

            // True when the cell box starts at the origin, spans exactly one step each way, and
            // the matrix only scales or turns by 90 degrees; tile indices are then computed
            // directly in canvas pixels.
            bool isWalkThrough = currentGraphicPattern.Bbox[0] == 0 && currentGraphicPattern.Bbox[1] == 0 & currentGraphicPattern.Bbox[2] == currentGraphicPattern.XStep &
              currentGraphicPattern.Bbox[3] == currentGraphicPattern.YStep && (completionBuilder.IsScaled() || completionBuilder.Is90Rotated());

      double[] bboxTr = completionBuilder.TransformRectangle(currentGraphicPattern.Bbox[0], currentGraphicPattern.Bbox[1], currentGraphicPattern.Bbox[2], currentGraphicPattern.Bbox[3]);
      double width = bboxTr[2] - bboxTr[0];
      double height = bboxTr[3] - bboxTr[1];
            int bboxWidth = (int)Math.Ceiling(bboxTr[2] - bboxTr[0]);
            int bboxHeight = (int)Math.Ceiling(bboxTr[3] - bboxTr[1]);
            // A minimum of 1 keeps the integer divisions below from dividing by zero.
            if (bboxWidth == 0) bboxWidth = 1;
            if (bboxHeight == 0) bboxHeight = 1;

            PdfMatrix patternMatrixInvert = new PdfMatrix(completionBuilder);
            patternMatrixInvert.Invert();

            // The clip area is mapped into pattern space, and the tile range is widened by the
            // cell box so partly visible tiles count. With XStep 10, a box from 0 to 10 and a clip
            // from 25 to 47, i1 = floor(15 / 10) = 1 and i2 = ceil(47 / 10) = 5.
            double[] patternBbox1 = patternMatrixInvert.TransformRectangle(transperencyBox.X1, transperencyBox.Y1, transperencyBox.X2, transperencyBox.Y2);
            int i1 = (int)Math.Floor((patternBbox1[0] - currentGraphicPattern.Bbox[2]) / currentGraphicPattern.XStep);
            int i2 = (int)Math.Ceiling((patternBbox1[2] - currentGraphicPattern.Bbox[0]) / currentGraphicPattern.XStep);
            int j1 = (int)Math.Floor((patternBbox1[1] - currentGraphicPattern.Bbox[3]) / currentGraphicPattern.YStep);
            int j2 = (int)Math.Ceiling((patternBbox1[3] - currentGraphicPattern.Bbox[1]) / currentGraphicPattern.YStep);

            if (isWalkThrough)
            {
                int l = (int)Math.Round(completionBuilder.TX);
                int m = (int)Math.Round(completionBuilder.TY);
                // Integer division truncates toward zero, so left of the origin the index is moved
                // down by one; with X1 = -5, l = 0 and a width of 10, -5 / 10 gives 0, which then
                // becomes -1.
                i1 = (transperencyBox.X1 - l) / bboxWidth;
                if (transperencyBox.X1 < l) i1--;

                i2 = (transperencyBox.X2 - l) / bboxWidth;
                if (transperencyBox.X2 <= l) i2--;

                j1 = (transperencyBox.Y1 - m) / bboxHeight;
                if (transperencyBox.Y1 < m) j1--;

                j2 = (transperencyBox.Y2 - m) / bboxHeight;
                if (transperencyBox.Y2 <= m) j2--;
            }

            int patternX0 = (int)(completionBuilder.TX + i1 * width + 0.5);
            // If the first tile starts right of or below the clip edge, the range starts one tile
            // earlier and the origin is computed again.
            if (patternX0 > transperencyBox.X1) i1--;
            int patternY0 = (int)(completionBuilder.TY + j1 * height + 0.5);
            if (patternY0 > transperencyBox.Y1) j1--;
            patternX0 = (int)(completionBuilder.TX + i1 * width + 0.5);
            patternY0 = (int)(completionBuilder.TY + j1 * height + 0.5);

            // The rectangle spans the whole tile range, so i1 = 1 to i2 = 5 gives five tiles of
            // bboxWidth each.
            int width1 = (i2 - i1 + 1) * bboxWidth;
            int height1 = (j2 - j1 + 1) * bboxHeight;
            if (width1 > 0 && height1 > 0)
            {
                VisualBrush visualBrush = new VisualBrush((Canvas)currentGraphicPattern.Canvas);
        // Viewbox and Viewport are both one cell in absolute units, so the brush repeats the cell
        // every width × height from the rectangle's top-left corner.
        visualBrush.Viewbox = new Rect(0, 0, width, height);
        visualBrush.ViewboxUnits = BrushMappingMode.Absolute;
        visualBrush.Viewport = new Rect(0, 0, width, height);
        visualBrush.ViewportUnits = BrushMappingMode.Absolute;
        visualBrush.TileMode = TileMode.Tile;

        Rectangle rect = new Rectangle();
        rect.Width = width1;
        rect.Height = height1;
        Canvas.SetLeft(rect, patternX0);
        Canvas.SetTop(rect, patternY0);

        rect.Fill = visualBrush;

        int rectIndex = this.activeCanvas.Children.Add(rect);
            }

      this.previousVersion = this.outputToken;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void OpenMenu(double[] bounds, PdfRenderingGraphicsState state)
    {
      if (state.GenerateRegistry == null)
        return;

      base.OpenMenu(bounds, state);

      XamlCanvasState canvasState = new XamlCanvasState();
      canvasState.QVRenderingMatrix = renderingMatrix;
      this.activeCanvas.Tag = canvasState;

      // DisplayItem carries the mask object at index 0 and its box at index 1.
      object[] data = this.previousVersion.DisplayItem as object[];
      GraphicSoftMask mask = data[0] as GraphicSoftMask;
      double[] bbox = data[1] as double[];
      double x0 = Math.Min(bbox[0], bbox[2]);
      double x1 = Math.Max(bbox[0], bbox[2]);
      double y0 = Math.Min(bbox[1], bbox[3]);
      double y1 = Math.Max(bbox[1], bbox[3]);

      // All four corners are transformed so that the box stays correct under rotation or skew;
      // their minimum and maximum give the canvas-space bounds.
      PdfPoint targetPoint1 = new PdfPoint(x0, y0);
      PdfPoint targetPoint2 = new PdfPoint(x1, y0);
      PdfPoint targetPoint3 = new PdfPoint(x0, y1);
      PdfPoint targetPoint4 = new PdfPoint(x1, y1);

      targetPoint1 = this.previousVersion.CTM.TransformPoint(targetPoint1);
      targetPoint2 = this.previousVersion.CTM.TransformPoint(targetPoint2);
      targetPoint3 = this.previousVersion.CTM.TransformPoint(targetPoint3);
      targetPoint4 = this.previousVersion.CTM.TransformPoint(targetPoint4);

      targetPoint1 = renderingMatrix.TransformPoint(targetPoint1);
      targetPoint2 = renderingMatrix.TransformPoint(targetPoint2);
      targetPoint3 = renderingMatrix.TransformPoint(targetPoint3);
      targetPoint4 = renderingMatrix.TransformPoint(targetPoint4);

      double minX = Math.Min(Math.Min(targetPoint1.X, targetPoint2.X), Math.Min(targetPoint3.X, targetPoint4.X));
      double minY = Math.Min(Math.Min(targetPoint1.Y, targetPoint2.Y), Math.Min(targetPoint3.Y, targetPoint4.Y));

      double maxX = Math.Max(Math.Max(targetPoint1.X, targetPoint2.X), Math.Max(targetPoint3.X, targetPoint4.X));
      double maxY = Math.Max(Math.Max(targetPoint1.Y, targetPoint2.Y), Math.Max(targetPoint3.Y, targetPoint4.Y));
      BoundingBox transBox = new BoundingBox(minX, minY, maxX, maxY);

      Canvas transparencyCanvas = new Canvas();
      this.canvasStack.Push(transparencyCanvas);
      transparencyCanvas.Width = transBox.Width;
      transparencyCanvas.Height = transBox.Height;
      transparencyCanvas.Clip = new RectangleGeometry(new Rect(0, 0, transBox.Width, transBox.Height));

      this.activeCanvas = transparencyCanvas;

      // For a non-empty box, both matrices are shifted so the box's top-left corner becomes the
      // canvas origin; with a box starting at (40, 60), a point at canvas (45, 70) lands at (5,
      // 10).
      if (transBox.Width > 0 && transBox.Height > 0)
      {
        mask.Canvas = transparencyCanvas;
        mask.Bounds = new int[] {transBox.X1, transBox.Y1, transBox.X2, transBox.Y2 };

        this.renderingMatrix = new PdfMatrix(this.renderingMatrix);
        this.renderingMatrix.TX -= transBox.X1;
        this.renderingMatrix.TY -= transBox.Y1;
        this.patternBaseMatrix = new PdfMatrix(this.renderingMatrix);
      }

      // A luminosity mask starts from the group's backdrop colour, converted from the group's
      // colour space, or from grey when the group has none.
      if (mask.Luminosity && mask.Canvas != null)
      {
        PdfColorSpace backdropColorSpace = (mask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;

        if (backdropColorSpace == null)
          backdropColorSpace = new PdfGrayColorSpace();

        byte[] backdropColor = new byte[3];
        backdropColorSpace.ConvertToRgb(mask.BackdropColor, 0, backdropColor, 0);
        this.activeCanvas.Background = new SolidColorBrush(Color.FromArgb(255, backdropColor[0], backdropColor[1], backdropColor[2]));
      } // if

      this.previousVersion = this.outputToken;
    } // OpenMenu

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void HideServer(PdfRenderingGraphicsState state)
    {
      if (state.GenerateRegistry == null)
        return;

      base.HideServer(state);

      Canvas imageCanvas = this.canvasStack.Pop();
      this.activeCanvas = this.canvasStack.Peek();
      XamlCanvasState canvasState = (XamlCanvasState)this.activeCanvas.Tag;
      this.renderingMatrix = canvasState.QVRenderingMatrix;

      if (state.GenerateRegistry.Canvas != null)
      {
        Canvas canvas = state.GenerateRegistry.Canvas as Canvas;
        int width = (int)(canvas.Width + 0.5);
        int height = (int)(canvas.Height + 0.5);
        // Measure, Arrange and UpdateLayout give the canvas a valid layout before Render draws it.
        RenderTargetBitmap surf = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
        canvas.Measure(new Size(width, height));
        canvas.Arrange(new Rect(0, 0, width, height));
        canvas.UpdateLayout();
        surf.Render(canvas);
                
        WriteableBitmap writeableBitmap = new WriteableBitmap(width, height,
          96, 96, PixelFormats.Pbgra32, null);
        // Copies the rendered pixels into the bitmap's back buffer between Lock and Unlock; the
        // dirty rectangle marks the whole area as changed.
        writeableBitmap.Lock();
        surf.CopyPixels(new Int32Rect(0, 0, width, height),
                                           writeableBitmap.BackBuffer, writeableBitmap.BackBufferStride * writeableBitmap.PixelHeight,
                                            writeableBitmap.BackBufferStride);
        writeableBitmap.AddDirtyRect(new Int32Rect(0, 0, width, height));
        writeableBitmap.Unlock();

        if (state.GenerateRegistry.Luminosity)
        {
          byte[] surfData = new byte[width * height * 4];
          writeableBitmap.CopyPixels(surfData, width * 4, 0);

          for (int i = 0; i < surfData.Length; i += 4)
          {
            // Pbgra32 bytes are ordered B, G, R, A, so alpha becomes the average of the three
            // colour bytes; (30, 60, 90) gives 60.
            surfData[i + 3] = (byte)((surfData[i] + surfData[i + 1] + surfData[i + 2]) / 3);
          }

          writeableBitmap.WritePixels(new Int32Rect(0, 0, width, height), surfData, width * 4, 0);
        }

        if (state.GenerateRegistry.TransferFunction != null)
        {
          Dictionary<byte, byte> funcCache = new Dictionary<byte, byte>();
          PdfFunction transFunc = state.GenerateRegistry.TransferFunction;

          double[] alphaTransFuncInput = new double[1];
          double[] alphaTransFuncOutput;

          byte[] surfData = new byte[width * height * 4];
          writeableBitmap.CopyPixels(surfData, width * 4, 0);

          // Each distinct input alpha is evaluated once and then cached, so there are at most 256
          // calls to the function; an output of 0.5 becomes 128.
          for (int i = 0; i < surfData.Length; i += 4)
          {
            if (funcCache.ContainsKey(surfData[i + 3]) == true)
            {
              surfData[i + 3] = funcCache[surfData[i + 3]];
              continue;
            }

            byte inputAlpha = surfData[i + 3];
            alphaTransFuncInput[0] = inputAlpha / 255d;
            alphaTransFuncOutput = transFunc.Calculate(alphaTransFuncInput);
            surfData[i + 3] = (byte)(alphaTransFuncOutput[0] * 255d + 0.5);
            funcCache[inputAlpha] = surfData[i + 3];
          }

          writeableBitmap.WritePixels(new Int32Rect(0, 0, width, height), surfData, width * 4, 0);
        }

        // Replacing the canvas with the bitmap makes it usable as the ImageBrush source in the
        // stroke and fill methods.
        state.GenerateRegistry.Canvas = writeableBitmap;
      }

      this.previousVersion = this.outputToken;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangeFunction (PdfRenderingGraphicsState state) {
            base.ChangeFunction(state);

            this.previousVersion = this.outputToken;
        }

    [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckSymbol (double[] firstValues, double[] secondValues,
            PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
            base.UncheckSymbol(firstValues, secondValues, state, group);

            this.previousVersion = this.outputToken;
        }

    [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GenerateComponent (PdfRenderingGraphicsState state,
            PdfTransparencyGroup group) {
            base.GenerateComponent(state, group);
            this.previousVersion = this.outputToken;
        }

        /// <summary>
        /// Renders an element at the given scale and writes it to a BMP file. The pixel size is
        /// rounded to the nearest integer, so a scale of 2 on a width of 300.25 gives 601.
        /// </summary>
        internal static void GenerateRegistry (FrameworkElement element, double scaleX, double scaleY,
            string fileName) {
            int width = (int)(scaleX * element.Width + 0.5);
            int height = (int)(scaleY * element.Height + 0.5);

            RenderTargetBitmap targetImage = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
            element.Measure(new Size(width, height));
            element.Arrange(new Rect(0, 0, width, height));
            // The scale transform is set after Arrange, and UpdateLayout then lays the element out
            // again with the scale applied before Render.
            element.LayoutTransform = new ScaleTransform(scaleX, scaleY);
            element.UpdateLayout();
            targetImage.Render(element);
            BitmapFrame bitmapImage = BitmapFrame.Create(targetImage);

            BmpBitmapEncoder encoder = new BmpBitmapEncoder();
            encoder.Frames.Add(bitmapImage);

            // File.Create overwrites any existing file with this name.
            FileStream stream = File.Create(fileName);
            encoder.Save(stream);
            stream.Flush();
            stream.Close();
        }

    }
} // namespace SeldaZo
