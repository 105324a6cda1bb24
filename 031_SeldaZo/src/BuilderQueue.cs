/*
 * Turns a stream of PDF drawing callbacks into a tree of WPF canvases. Each override first calls
 * the base handler and then reads the state it leaves in lastLog (colour, CTM, path or image) to
 * add a Path, Image or Rectangle to the current canvas. Clip operations push child canvases whose
 * Clip is the path geometry, and a parallel stack of one-element counters records how many were
 * pushed per saved state so that a restore pops exactly those. Pattern and soft-mask handlers push
 * offscreen canvases in begin/end pairs, swapping _deviceSpaceToUserSpaceMatrix and restoring it
 * from the Tag of the canvas below. Most handlers finish by copying syncObjectHandle into lastLog.
 */
using MivaFen.Rendering;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;

using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Xaml;
using System.Windows.Media.Imaging;
using System.Collections.Generic;

namespace SeldaZo
{
	//! Visitor implementation used internally by the Wpf renderer.
	/*!  
	 * This is an implementation of the PdfGraphisProcesor which is used by the renderer to
	 * create a XAML trec from a PDF page. 
	 * 
	 * Do not use this class directly.
	 */
	internal class BuilderQueue : MenuCollection
	{		
		//! Creates a new Xaml rerendering proecssor.
		/*!  
		 * This constructor is called by the renderer.
		 * 
		 * Do not use this constructor directly.
		 */
		internal BuilderQueue(PdfRendererSettings settings, PdfStandardRectangle cropBox, int rotate) 
		{
		    // Settings are read by the handlers to skip graphics, text or image output entirely.
		    _settings = settings;
		    _canvasStack = new System.Collections.Generic.Stack<Canvas>();

		    // The root canvas stays at the bottom of the stack and receives all page content that
		    // is not inside a clip, pattern or soft mask.
		    Canvas canvas = new Canvas();
			this._canvasStack.Push(canvas);

            // Any rotation other than 0 or ±180 swaps the page sides. For example, a 612×792 crop
            // box with rotate 90 gives a canvas 792 wide and 612 tall.
            switch (rotate)
            {
                case 0:
                case 180:
                case -180:
                    this._width = cropBox.Width;
                    this._height = cropBox.Height;
                    break;

                default:
                    this._width = cropBox.Height;
                    this._height = cropBox.Width;
                    break;
            }

		    canvas.Width = _width;
			canvas.Height = _height;

		    // Anything drawn outside the page rectangle is cut off by this clip.
		    canvas.Clip = new RectangleGeometry(new Rect(0.0, 0.0, _width, _height));
            
            // The crop box corners are passed in the order LLX, LLY, URX, URY to the left, top,
            // right, bottom parameters.
            _deviceSpaceToUserSpaceMatrix = ResolveFunction(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, rotate);

			// _qCtm keeps a copy of the page matrix as the base for pattern tiling in EditOptions;
			// only TestActivity replaces it.
			this._qCtm = new PdfMatrix(this._deviceSpaceToUserSpaceMatrix);

			this._visualStack = canvas;

			// Scratch buffer for colour-space conversions; the handlers read only its first three
			// bytes as R, G, B.
			_argbBuffer = new byte[16384];
			// The bottom counter charges clip canvases pushed before any saved state to the base
			// level.
			_sateStack = new Stack<int[]>();
			int[] counter = new int[1];
			this._sateStack.Push(counter);
		  
            // Starts as the whole page; clip handlers narrow it, and shading and pattern fills use
            // it as the area to cover.
            _shadingModelBbox = new Rect(0.0, 0.0, _width, _height);
            
		}

        /// <summary>
        /// Returns the canvas on top of the stack, which is the root canvas once every push has
        /// been matched by a pop.
        /// </summary>
        internal Canvas DisablePath() {
			return this._canvasStack.Peek();
		}

        /// <summary>
        /// Builds the matrix from PDF page space to canvas space for the given rotation. Every case
        /// scales y (or x for 180) by -1, because PDF y grows upwards while WPF y grows downwards.
        /// A rotate value outside the listed cases returns the matrix as built by the default
        /// constructor.
        /// </summary>
        internal PdfMatrix ResolveFunction(double left, double top, double right, double bottom, int rotate) {
            
            double ScaleX = 1.0;
            double ScaleY = 1.0;
            PdfMatrix deviceSpaceToUserSpaceMatrix = new PdfMatrix();
            switch (rotate)
            {
                case 0:
                    deviceSpaceToUserSpaceMatrix.Translate(-left, bottom);
                    deviceSpaceToUserSpaceMatrix.Scale(ScaleX, -ScaleY);
                    break;

                case 90:
                case -270:
                    deviceSpaceToUserSpaceMatrix.Rotate(90.0);
                    deviceSpaceToUserSpaceMatrix.Scale(ScaleX, -ScaleY);
                    deviceSpaceToUserSpaceMatrix.Translate(-left, -top);
                    break;

                case 180:
                case -180:
                    deviceSpaceToUserSpaceMatrix.Scale(-ScaleX, ScaleY);
                    deviceSpaceToUserSpaceMatrix.Translate(-right, -top);
                    break;

                case 270:
                case -90:
                    deviceSpaceToUserSpaceMatrix.Rotate(-90.0);
                    deviceSpaceToUserSpaceMatrix.Scale(ScaleX, -ScaleY);
                    deviceSpaceToUserSpaceMatrix.Translate(-right, -bottom);
                    break;
            }

            return deviceSpaceToUserSpaceMatrix;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckTextFile(PdfRenderingGraphicsState state) 
		{
			// A fresh zero counter is pushed so that clip canvases pushed after this call are
			// charged to this level and popped by the matching ReplaceDirectory.
			base.UncheckTextFile(state);

			this._sateStack.Push(new int[1]);

			this.lastLog = this.syncObjectHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReplaceDirectory(PdfRenderingGraphicsState state) 
		{
			// Undoes the clip nesting of the level being left: the counter says how many canvases
			// to pop. For example, two clips since the matching UncheckTextFile give a counter of
			// 2, so two canvases are popped.
			base.ReplaceDirectory(state);

			if (this._sateStack.Count > 0)
			{
				int[] counter = this._sateStack.Pop();
				while (counter[0] > 0)
				{
					this._canvasStack.Pop();
					counter[0]--;
				}
			}

			// Drawing continues on the canvas now on top. The shading area resets to the full page
			// rather than to an outer clip, and clip union is ended.
			this._visualStack = this._canvasStack.Peek();
            this._shadingModelBbox = new Rect(0.0, 0.0, this._width, this._height);
            this._visualClip = null;

            this.lastLog = this.syncObjectHandle;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisposeEditor(PdfRenderingGraphicsState state) 
		{
			base.DisposeEditor(state);

			this.lastLog = this.syncObjectHandle;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditForm(GraphicPath path, PdfRenderingGraphicsState state, bool renderGraphics) 
		{							
			// Strokes are skipped entirely when graphics rendering is turned off.
			if (!_settings.RenderGraphics) { return;}

			base.EditForm(path, state, renderGraphics);

			this.lastLog.ColorSpace.ConvertToRgb(this.lastLog.Color, 0, _argbBuffer, 0);

			// Page matrix times CTM maps path coordinates into canvas coordinates.
			PdfMatrix mtx = new PdfMatrix(this._deviceSpaceToUserSpaceMatrix);
			mtx.Multiply(this.lastLog.CTM);

			double lineWidth = state.LineWidth;

			double ScaleX = MenuLayout.UpdateStub(mtx);		            

			// Very thin lines are widened so that, after the render transform, they come out one
			// unit wide. For example, width 0.1 with a factor of 2 gives 0.2, which is below 0.3,
			// so lineWidth becomes 0.5 and 0.5 × 2 = 1.
			if (lineWidth * ScaleX < 0.3) 
			{
			  lineWidth = 1.0/ScaleX;
			}

            
            // The geometry is built untransformed and the matrix is applied as a RenderTransform
            // further down. As a result, the stroke thickness, dashes and miter limit are scaled
            // with the path, as they are in PDF user space.
            Path pathItem = PaneTree.ShowSymbol(this.lastLog.DisplayItem as GraphicPath, new PdfMatrix(), true, false, FillRule.EvenOdd);
            
            // Alpha in 0..1 is rounded to a byte; for example, 0.5 gives (byte)128.0 = 128.
            pathItem.Stroke = new SolidColorBrush(Color.FromArgb((byte) (255.0*state.StrokeAlpha + 0.5), _argbBuffer[0], _argbBuffer[1], _argbBuffer[2]));
            pathItem.StrokeThickness = lineWidth;
            pathItem.StrokeMiterLimit = state.MiterLimit;
            
            // Line join and cap enum values index the PaneTree lookup arrays, so they must stay
            // within those arrays' bounds.
            pathItem.StrokeLineJoin = PaneTree.fontToken[(int)state.LineJoin];
            pathItem.StrokeStartLineCap =  PaneTree.nextNode[(int)state.LineCap];
            pathItem.StrokeEndLineCap =  PaneTree.nextNode[(int)state.LineCap];
            

            // An empty dash array means a solid line, so no dash properties are set.
            if (state.DashPattern != null && state.DashPattern.Length > 0)
			{
				pathItem.StrokeDashArray = new DoubleCollection(state.DashPattern);
				pathItem.StrokeDashOffset = state.DashPhase;
				pathItem.StrokeDashCap =  PaneTree.nextNode[(int)state.LineCap];
			}
            
			pathItem.RenderTransform = new MatrixTransform(mtx.M11, mtx.M12, mtx.M21, mtx.M22, mtx.TX, mtx.TY);

            // With a soft mask whose bitmap exists, the path is wrapped in a page-sized canvas
            // whose OpacityMask is that bitmap. Without a bitmap the path is added unmasked.
            if (state.OrderStub != null)
			{ //soft mask
                if (state.OrderStub.Canvas != null)
				{
					Canvas canvas = new Canvas();
					canvas.Width = this._width;
					canvas.Height = this._height;
					canvas.Clip = new RectangleGeometry(new Rect(0.0, 0.0, _width, _height));
					ImageBrush fillBrush = new ImageBrush();
                    fillBrush.ImageSource = state.OrderStub.Canvas as WriteableBitmap;
					// Bounds holds x1, y1, x2, y2, so the viewport size is the difference. For
					// example, {10, 20, 110, 70} gives Rect(10, 20, 100, 50) in absolute canvas
					// units.
					fillBrush.Viewport = new Rect(state.OrderStub.Bounds[0], state.OrderStub.Bounds[1],
						state.OrderStub.Bounds[2] - state.OrderStub.Bounds[0], state.OrderStub.Bounds[3] - state.OrderStub.Bounds[1]);
					fillBrush.ViewportUnits = BrushMappingMode.Absolute;
					canvas.OpacityMask = fillBrush;
					canvas.Children.Add(pathItem);
					int id = this._visualStack.Children.Add(canvas);

                    Canvas.SetLeft(canvas, 0);
                    Canvas.SetTop(canvas, 0);
                }
				else 
				{
					int id = this._visualStack.Children.Add(pathItem);
				}
			}
			else 
			{
				int id = this._visualStack.Children.Add(pathItem);
			}

			this.lastLog = this.syncObjectHandle;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleFunction(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool renderMode) 
		{
			// renderMode selects which setting governs the fill: RenderText when true,
			// RenderGraphics when false.
			if (!renderMode && !_settings.RenderGraphics) { return;}
			if (renderMode && !_settings.RenderText) { return;}

			base.ToggleFunction(path, state, fillMode, renderMode);

            this.lastLog.ColorSpace.ConvertToRgb(this.lastLog.Color, 0, _argbBuffer, 0);

			PdfMatrix mtx = new PdfMatrix(this._deviceSpaceToUserSpaceMatrix);

			mtx.Multiply(this.lastLog.CTM);

            // Unlike strokes, fills bake the matrix into the geometry. Bit 0x02 of Flags, shifted
            // down to 0 or 1, picks the fill rule from PaneTree.currentData.
            Path pathItem = PaneTree.ShowSymbol(this.lastLog.DisplayItem as GraphicPath, mtx, false, true, PaneTree.currentData[((int)this.lastLog.Flags & 0x02) >> 1]);
			pathItem.Fill = new SolidColorBrush(Color.FromArgb((byte) (255.0*state.FillAlpha + 0.5), _argbBuffer[0], _argbBuffer[1], _argbBuffer[2]));

			
			// Soft-mask handling matches the stroke path: masked wrapper canvas when a mask bitmap
			// exists, plain add otherwise.
			if (state.OrderStub != null)
			{ //soft mask
				if (state.OrderStub.Canvas != null)
				{
					Canvas canvas = new Canvas();
					canvas.Width = this._width;
					canvas.Height = this._height;
					canvas.Clip = new RectangleGeometry(new Rect(0.0, 0.0, _width, _height));
					ImageBrush fillBrush = new ImageBrush();
                    fillBrush.ImageSource = state.OrderStub.Canvas as WriteableBitmap;
					fillBrush.Viewport = new Rect(state.OrderStub.Bounds[0], state.OrderStub.Bounds[1],
						state.OrderStub.Bounds[2] - state.OrderStub.Bounds[0], state.OrderStub.Bounds[3] - state.OrderStub.Bounds[1]);
					fillBrush.ViewportUnits = BrushMappingMode.Absolute;
					canvas.OpacityMask = fillBrush;
					canvas.Children.Add(pathItem);
					int id = this._visualStack.Children.Add(canvas);
                    Canvas.SetLeft(canvas, 0);
                    Canvas.SetTop(canvas, 0);
                }
				else 
				{
					int id = this._visualStack.Children.Add(pathItem);
				}
			}
			else 
			{
				int id = this._visualStack.Children.Add(pathItem);
			}

			this.lastLog = this.syncObjectHandle;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void QuoteProcess(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool renderGraphics) 
		{
			// Clipping is never skipped by the settings, so content nested under it still lands in
			// the right canvas.
			base.QuoteProcess(path, state, fillMode, renderGraphics);

			PdfMatrix mtx = new PdfMatrix(this._deviceSpaceToUserSpaceMatrix);
			mtx.Multiply(this.lastLog.CTM);			
            Path pathItem = PaneTree.ShowSymbol(this.lastLog.DisplayItem as GraphicPath, mtx, false, true, PaneTree.currentData[((int)this.lastLog.Flags & 0x02) >> 1]);            
			// The shading area is narrowed to this clip path's bounds in canvas coordinates.
			this._shadingModelBbox = pathItem.Data.Bounds;
            
			// While a clip canvas created with renderGraphics is active, further such clips are
			// unioned into its Clip instead of nesting. No canvas is pushed and no counter changes
			// in that branch.
			if (renderGraphics && this._visualClip != null)
			{
				CombinedGeometry geometry;
				geometry = new CombinedGeometry(GeometryCombineMode.Union, this._visualClip.Clip, pathItem.Data);
                this._visualClip.Clip = geometry;
				this._shadingModelBbox = geometry.Bounds;
			}
			else 
			{
				// Charging the new canvas to the current saved state lets ReplaceDirectory pop it
				// later.
				this._sateStack.Peek()[0]++;

				Canvas child = new Canvas();
				this._canvasStack.Push(child);

				child.Width = this._width;
				child.Height = this._height;
				child.Clip = pathItem.Data;
				int id = this._visualStack.Children.Add(child);
                Canvas.SetLeft(child, 0);
                Canvas.SetTop(child, 0);
                // The clip canvas becomes the drawing target, so later elements are clipped by its
                // geometry.
                this._visualStack = child;
				if (renderGraphics)
				{
					// Remembered so the next clip with renderGraphics set is merged into this
					// canvas.
					this._visualClip = child;
				}
			}

            this.lastLog = this.syncObjectHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void JoinQueue(GraphicPath path, PdfRenderingGraphicsState state) 
		{
			base.JoinQueue(path, state);

			// Always nests a new canvas, even when _visualClip is set, and charges it to the
			// current saved state.
			this._sateStack.Peek()[0]++;

			Canvas child = new Canvas();
			this._canvasStack.Push(child);

			child.Width = this._width;
			child.Height = this._height;

			PdfMatrix mtx = new PdfMatrix(this._deviceSpaceToUserSpaceMatrix);
			mtx.Multiply(this.lastLog.CTM);

            // Uses the x scale of the matrix, or M12 when M11 is near zero (a 90° rotation); the
            // absolute value is taken below.
            double scale = Math.Abs(mtx.M11);
			if (scale < 0.0001) 
			{
				scale = mtx.M12;
			}
			// The pen width is in canvas units because the geometry is already transformed.
			// Results under 1 are raised to 1; for example, width 0.5 at scale 1 becomes 1.0.
			double lineWidth = Math.Abs(state.LineWidth*scale);
			if (lineWidth < 1.0) 
			{
				lineWidth = 1.0;
			}

            Path pathItem = PaneTree.ShowSymbol(this.lastLog.DisplayItem as GraphicPath, mtx, true, false, FillRule.EvenOdd);
            
            Pen pen = new Pen();
			pen.Thickness = lineWidth;
			pen.MiterLimit = state.MiterLimit;			
			pen.LineJoin = PaneTree.fontToken[(int)state.LineJoin];
			pen.StartLineCap = PaneTree.nextNode[(int)state.LineCap];
			pen.EndLineCap = PaneTree.nextNode[(int)state.LineCap];

			if (state.DashPattern != null && state.DashPattern.Length != 0)
			{
				pen.DashStyle = new DashStyle(state.DashPattern, state.DashPhase);
				pen.DashCap = PaneTree.nextNode[(int)state.LineCap];
			}

            // The clip is the outline the stroke would cover, so content drawn afterwards appears
            // only along the stroked line.
            PathGeometry geometry = pathItem.Data.GetWidenedPathGeometry(pen);
            
			child.Clip = geometry;
			this._shadingModelBbox = geometry.Bounds;

			this._visualStack.Children.Add(child);
			Canvas.SetLeft(child, 0.0);
			Canvas.SetTop(child, 0.0);
			this._visualStack = child;

            this.lastLog = this.syncObjectHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InsertFunction(GraphicShading shading, PdfRenderingGraphicsState state, bool renderShading, bool backdrop) 
		{			
			if (!_settings.RenderGraphics) { return;}

			base.InsertFunction(shading, state, renderShading, backdrop);
		    // A shading without a colour space draws nothing and does not update lastLog.
		    if (shading.ColorSpace == null)
		    {
		        return;
		    }

            PdfMatrix ctm = new PdfMatrix(this._deviceSpaceToUserSpaceMatrix);
			ctm.Multiply(shading.CTM);

            // The shading is rasterised only over the current clip bounds, not the whole page.
            BoundingBox renderingClip = new BoundingBox(_shadingModelBbox.Left, _shadingModelBbox.Top, _shadingModelBbox.Right, _shadingModelBbox.Bottom);

            byte[] backdropColor = null;
			if (shading.UseBackground)
			{
				backdropColor = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, backdropColor, 0);
			}

            // A well-formed shading bbox (x1 < x2 and y1 < y2) further limits the area; if the
            // intersection is empty, nothing is drawn.
            if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
            {
                double[] bbox = ctm.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                BoundingBox clippingBbox = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
                renderingClip = BoundingBox.Intersect(renderingClip, clippingBbox);
                if (renderingClip.Width == 0 || renderingClip.Height == 0)
                {
                    return;
                }
            }
            
            // Shifts the area to the origin so the raster surface only needs the clip size. For
            // example, a clip from (50, 30) to (250, 130) gives a 200×100 surface, and the image
            // is later placed back at (50, 30).
            PdfMatrix translationMatrix = PdfMatrix.TranslatedMatrix(-renderingClip.X1, -renderingClip.Y1);

            double[] bbox2 = translationMatrix.TransformRectangle(renderingClip.X1, renderingClip.Y1, renderingClip.X2, renderingClip.Y2);
            BoundingBox newRenderingClip = new BoundingBox(bbox2[0], bbox2[1], bbox2[2], bbox2[3]);

			PdfArgbIntRenderingSurface rndsur = new PdfArgbIntRenderingSurface(newRenderingClip.Width, newRenderingClip.Height);

            // The shading's own matrix is combined with the shift, so shading coordinates land on
            // the surface's pixels.
            translationMatrix.Multiply(ctm);

			if (backdropColor != null) 
			{
				// Packs the backdrop as opaque 0xAARRGGBB. Stored as little-endian ints, these
				// bytes read as B, G, R, A, matching the Bgra32 format used below.
				int color = unchecked((int)0xff000000) + (backdropColor[0] << 16) + (backdropColor[1] << 8) + backdropColor[2];
                // The bitmap length is the pixel count, so the loop fills every pixel.
                int surfaceHeight = rndsur.Bitmap.Length;

                for (int index = 0; index < surfaceHeight; index++)
                {
                    rndsur.Bitmap[index] = color;
                }
			}

		    // A missing ShadingType reads as 0, which matches no case. That type, like 6 and 7,
		    // leaves the surface as initialised or backdrop-filled.
		    int shadingType = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0.0);
			switch (shadingType) 
			{
				case 1://PdfShadingTypeFunctionBased:
					// Each renderer receives the alpha as an integer 0..255, rounded from the
					// current state's alpha.
					ControlInvoker.ShowSymbol(shading, rndsur, translationMatrix, (int) (this.lastLog.Alpha*255.0 + 0.5), 0);
					break;

				case 2://PdfShadingTypeAxial:
					ControlInvoker.AllocateCommand(shading, rndsur, translationMatrix, (int) (this.lastLog.Alpha*255.0 + 0.5), 0);
					break;

				case 3://PdfShadingTypeRadial:
					ControlInvoker.UncheckDisk(shading, rndsur, translationMatrix, (int) (this.lastLog.Alpha*255.0 + 0.5), 0);
					break;

				case 4:
					ControlInvoker.ConnectNode(shading, rndsur, translationMatrix, (int) (this.lastLog.Alpha*255.0 + 0.5), 0);
					break;

				case 5:
					ControlInvoker.ShowAspect(shading, rndsur, translationMatrix, (int) (this.lastLog.Alpha*255.0 + 0.5), 0);
					break;
				case 6:
					break;
				case 7:
					break;
			}

			WriteableBitmap image = null;

			Int32Rect rect = new Int32Rect(0,0, (int)newRenderingClip.Width, (int)newRenderingClip.Height);

			// The surface's int pixels are copied as Bgra32 with four bytes per pixel per row.
			image = new WriteableBitmap(rndsur.Width, rndsur.Height, 96.0, 96.0, System.Windows.Media.PixelFormats.Bgra32, null);
			image.WritePixels(rect, rndsur.Bitmap, rndsur.Width*4 ,0);		         

			Image img = new Image();			
			img.Source= image;

			int id = this._visualStack.Children.Add(img);
			// Placed at the unshifted clip corner, undoing the translation used for rasterising.
			Canvas.SetLeft(img, renderingClip.X1);
			Canvas.SetTop(img, renderingClip.Y1);
			this.lastLog = this.syncObjectHandle;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ProcessEmulator(GraphicImage image, PdfRenderingGraphicsState state) 
		{
			// Images are skipped entirely when image rendering is turned off.
			if (!_settings.RenderImages) { return;}

			base.ProcessEmulator(image, state);

			PdfMatrix mtx = new PdfMatrix(this._deviceSpaceToUserSpaceMatrix);
			mtx.Multiply(this.lastLog.CTM);

			ImageRenderingSurface srs = image.Image as ImageRenderingSurface;
			PdfImageStream stream = srs.VisualImage.ImageStream as PdfImageStream;
			WriteableBitmap img = null;

			Int32Rect rect = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

			// The pixel format is chosen from the decoded strip. Four bytes per pixel means
			// Bgra32, no palette means three-byte Rgb24, and otherwise indexed pixels are used.
			if (stream.Strips[0].Length == srs.Width * srs.Height * 4)
			{
				img = new WriteableBitmap(image.Image.Width, image.Image.Height, 96.0, 96.0, System.Windows.Media.PixelFormats.Bgra32, null);
				img.WritePixels(rect, stream.Strips[0], image.Image.Width * 4, 0);
            }
            else if (srs.VisualImage.Palette == null)
			{
				img = new WriteableBitmap(image.Image.Width, image.Image.Height, 96.0, 96.0, System.Windows.Media.PixelFormats.Rgb24, null);
				img.WritePixels(rect, stream.Strips[0], image.Image.Width * 3, 0);
            }
            else
			{
				int stride = 0;
				int colorCount = 0;
				System.Windows.Media.PixelFormat pxFormat = System.Windows.Media.PixelFormats.Default;

				// Row stride rounds partial bytes up. For example, width 10 gives 5 bytes at 4
				// bits and (10 + 7) / 8 = 2 bytes at 1 bit. Other bit depths leave stride 0, so no
				// bitmap is built.
				switch(srs.VisualImage.BitsPerComponent)
				{
					case 8:
						stride = image.Image.Width;
						colorCount = 256;
						pxFormat = System.Windows.Media.PixelFormats.Indexed8;
						break;

					case 4:
						stride = (image.Image.Width+1)/2;
						colorCount = 16;
						pxFormat = System.Windows.Media.PixelFormats.Indexed4;
                        break;

					case 2:
						stride = (image.Image.Width+3)/4;
						colorCount = 4;
						pxFormat = System.Windows.Media.PixelFormats.Indexed2;
						break;

					case 1:
						stride = (image.Image.Width + 7) / 8;
						colorCount = 2;
						pxFormat = System.Windows.Media.PixelFormats.Indexed1;
						break;

					default:
						break;
				}

				if (stride != 0)
				{
					List<Color> palette = new List<Color>();
					for (int i = 0; i < colorCount; i++)
					{
						// Palette entries are 4 bytes each: bytes 0 to 2 are R, G, B and byte 3 is
						// alpha.
						palette.Add(Color.FromArgb(srs.VisualImage.Palette[4 * i + 3], srs.VisualImage.Palette[4 * i], srs.VisualImage.Palette[4 * i + 1], srs.VisualImage.Palette[4 * i + 2]));
					}

				    BitmapPalette bitmapPalette = new BitmapPalette(palette);

                    img = new WriteableBitmap(image.Image.Width, image.Image.Height, 96.0, 96.0, pxFormat, bitmapPalette);
					
					img.WritePixels(rect, stream.Strips[0], stride, 0);
                }
            }

			Image img2 = new Image();
			img2.Source = img;
			img2.Opacity = state.FillAlpha;

			// Maps the pixel grid onto the unit square with y flipped: pixel (0, 0) goes to (0, 1)
			// and (w, h) to (1, 0). The CTM then maps the unit square onto the page, where PDF
			// places images.
			PdfMatrix m = new PdfMatrix(1.0 / image.Image.Width, 0.0, 0.0, -1.0 / image.Image.Height, 0.0, 1.0);

			mtx.Multiply(m);
			img2.RenderTransform = new MatrixTransform(mtx.M11, mtx.M12, mtx.M21, mtx.M22, mtx.TX, mtx.TY);
			int id = this._visualStack.Children.Add(img2);

			this.lastLog = this.syncObjectHandle;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void LoadMenu(GraphicImage image, PdfRenderingGraphicsState state) 
		{
			// Stencil masks follow the image setting, not the graphics setting.
			if (!_settings.RenderImages) { return;}

			base.LoadMenu(image, state);

			PdfMatrix mtx = new PdfMatrix(this._deviceSpaceToUserSpaceMatrix);
			mtx.Multiply(this.lastLog.CTM);

			this.lastLog.ColorSpace.ConvertToRgb(this.lastLog.Color, 0, _argbBuffer, 0);

			ImageRenderingSurface srs = image.Image as ImageRenderingSurface;
			PdfImageStream stream = srs.VisualImage.ImageStream as PdfImageStream;
			WriteableBitmap img = null;

			Int32Rect rect = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

		    // A two-entry palette turns the 1-bit mask into the current fill colour. Index 0 is
		    // fully transparent and index 1 is opaque in that colour.
		    BitmapPalette bitmapPalette = new BitmapPalette(new List<Color>() { Color.FromArgb(0, 255, 255, 255), Color.FromArgb(255, _argbBuffer[0], _argbBuffer[1], _argbBuffer[2])});
            
            img = new WriteableBitmap(image.Image.Width, image.Image.Height, 96.0, 96.0, System.Windows.Media.PixelFormats.Indexed1, bitmapPalette);
            // One bit per pixel, rows rounded up to whole bytes.
            img.WritePixels(rect, stream.Strips[0], (image.Image.Width + 7) / 8, 0);

			Image img2 = new Image();
			img2.Source = img;
            img2.Opacity = state.FillAlpha;

			PdfMatrix m = new PdfMatrix(1.0 / image.Image.Width, 0.0, 0.0, -1.0 / image.Image.Height, 0.0, 1.0);

			mtx.Multiply(m);
			img2.RenderTransform = new MatrixTransform(mtx.M11, mtx.M12, mtx.M21, mtx.M22, mtx.TX, mtx.TY);			
			int id = this._visualStack.Children.Add(img2);

			this.lastLog = this.syncObjectHandle;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExtractToolbar(GraphicPattern pattern, PdfRenderingGraphicsState state) 
		{
			base.ExtractToolbar(pattern, state);

            //store current visual state
			XamlCanvasState vs = new XamlCanvasState();
			vs.QVRenderingMatrix = _deviceSpaceToUserSpaceMatrix;
			this._visualStack.Tag = vs;

			PdfMatrix patternMatrix = new PdfMatrix(pattern.Matrix);

			patternMatrix.Multiply(this._deviceSpaceToUserSpaceMatrix);

            double[] bbox = pattern.Bbox;
			
            // Transforms the pattern cell into canvas space and then moves it to the origin. For
            // example, (100, 200, 150, 260) becomes (0, 0, 50, 60).
            double[] boundingBox = patternMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

            boundingBox[2] -= boundingBox[0];
			boundingBox[0] = 0;
			boundingBox[3] -= boundingBox[1];
			boundingBox[1] = 0;

            bbox = pattern.Bbox;
            bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            bbox = _deviceSpaceToUserSpaceMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            // Solves for the scale and offset that carry the cell's canvas-space box onto the
            // origin-based box.
            PdfMatrix mtx = ResolveSolution(bbox, boundingBox);
		  
		  //adjust ctm for the current pattern space
		  mtx.Multiply(this._deviceSpaceToUserSpaceMatrix);

		  // The cell canvas size is the box rounded to whole units.
		  int width = (int)(boundingBox[2] - boundingBox[0] + 0.5);
			int height = (int)(boundingBox[3] - boundingBox[1] + 0.5);

		  //push canvas onto canvas stack and set qvrendeing matrix
			Canvas visualStack = new Canvas();
			// This canvas is not charged to the saved-state counter; it is popped only by
			// DeleteDomain.
			this._canvasStack.Push(visualStack);
			visualStack.Width = width;
			visualStack.Height = height;
			visualStack.Clip = new RectangleGeometry(new Rect(0.0, 0.0, width, height));
			this._visualStack = visualStack;
			// Cell content is drawn with the adjusted matrix until DeleteDomain restores the saved
			// one.
			this._deviceSpaceToUserSpaceMatrix = mtx;
			this.lastLog = this.syncObjectHandle;
		}

		/// <summary>
		/// Returns a scale-and-translate matrix (no rotation or shear) mapping the corners of bbox1
		/// onto bbox2 per axis. For example, x from 100..150 onto 0..50 gives M11 = (0 − 50) / (100
		/// − 150) = 1 and TX = 0 − 100 × 1 = −100. An axis narrower than 0.001 keeps scale 1.
		/// </summary>
		private PdfMatrix ResolveSolution(double[] bbox1, double[] bbox2) 
		{
		    const int X1Index = 0;
			const int Y1Index = 1;
			const int X2Index = 2;
			const int Y2Index = 3;

		    PdfMatrix solutionMatrix= new PdfMatrix();

            double denominator = bbox1[X1Index] - bbox1[X2Index];
            solutionMatrix.M11 = (Math.Abs(denominator) < 0.001f) ? 1 : (bbox2[X1Index] - bbox2[X2Index]) / denominator;
		    denominator = bbox1[Y1Index] - bbox1[Y2Index];
            solutionMatrix.M22 = (Math.Abs(denominator) < 0.001f) ? 1 : (bbox2[Y1Index] - bbox2[Y2Index]) / denominator;
		    solutionMatrix.TX = bbox2[X1Index] - bbox1[X1Index] * solutionMatrix.M11;
            solutionMatrix.TY = bbox2[Y1Index] - bbox1[Y1Index] * solutionMatrix.M22;
            solutionMatrix.M12 = 0.0;
            solutionMatrix.M21 = 0.0;
		    return solutionMatrix;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteDomain(GraphicPattern pattern) 
		{
			base.DeleteDomain(pattern);

            // The finished cell canvas is handed to the pattern, where EditOptions uses it as the
            // tile visual.
            pattern.Canvas = this._canvasStack.Pop();

			// Relies on ExtractToolbar having stored a XamlCanvasState in the Tag of the canvas
			// below.
			XamlCanvasState vs = (XamlCanvasState)this._canvasStack.Peek().Tag;

			this._deviceSpaceToUserSpaceMatrix = vs.QVRenderingMatrix;
			this._visualStack = this._canvasStack.Peek();
			this.lastLog = this.syncObjectHandle;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditOptions(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix refCtm, bool renderMode) 
		{
			if (!_settings.RenderGraphics) { return;}

			base.EditOptions(path, state, refCtm, renderMode);

		    // renderMode selects the stroke pattern when true and the fill pattern when false.
		    GraphicPattern pattern = renderMode ? state.StrokePattern : state.FillPattern;

		    // Tiles cover only the current clip bounds. An empty area returns without drawing or
		    // updating lastLog.
		    BoundingBox boundingBox = new BoundingBox(_shadingModelBbox.Left, _shadingModelBbox.Top, _shadingModelBbox.Right, _shadingModelBbox.Bottom);
			if (boundingBox.Width <= 0 || boundingBox.Height <= 0) 
			{
				return;
			}
		  
		  // Pattern space is based on the page matrix held in _qCtm, not on the current CTM.
		  var wholePattCTM = new PdfMatrix(this._qCtm);
			wholePattCTM.Multiply(pattern.Matrix);

			// Tiles can be snapped to whole units only when the cell starts at the origin, equals
			// the step, and the matrix only scales or rotates by 90°.
			var axesAligned = (pattern.Bbox[0] == 0.0 && pattern.Bbox[1] == 0.0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (wholePattCTM.IsScaled() || wholePattCTM.Is90Rotated()));
		  double[] bbox2 = wholePattCTM.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double tileWidth = bbox2[2] - bbox2[0];
			double tileHeigth = bbox2[3] - bbox2[1];
            // Tile size in canvas units, rounded up and at least 1, used as the step for the
            // integer tile grid and the rectangle size.
            int repeatX = (int)Math.Ceiling(bbox2[2] - bbox2[0]);
            int repeatY = (int)Math.Ceiling(bbox2[3] - bbox2[1]);
			if (repeatX == 0) 
			{
				repeatX = 1;
			}

			if (repeatY == 0) 
			{
				repeatY = 1;
			}

			var invWholePatCTM = new PdfMatrix(wholePattCTM);
			invWholePatCTM.Invert();
			
            // The clip bounds are mapped back into pattern space to find the covering tile
            // indices. For example, with XStep 10 and Bbox x from 0 to 10, a clip from 25 to 47
            // gives xi = floor(15 / 10) = 1 and xj = ceil(47 / 10) = 5.
            double[] bBox = invWholePatCTM.TransformRectangle(boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);
            int xi = (int)Math.Floor((bBox[0] - pattern.Bbox[2]) / pattern.XStep);
            int xj = (int)Math.Ceiling((bBox[2] - pattern.Bbox[0]) / pattern.XStep);
            int yi = (int)Math.Floor((bBox[1] - pattern.Bbox[3]) / pattern.YStep);
            int yj = (int)Math.Ceiling((bBox[3] - pattern.Bbox[1]) / pattern.YStep);

			if (axesAligned) 
			{
				int pax = (int)Math.Round(wholePattCTM.TX);
				int pay = (int)Math.Round(wholePattCTM.TY);

				// Snapped case: integer division truncates toward zero, so an offset left of the
				// origin is stepped down one more. For example, X1 = 5, pax = 12, repeatX = 10
				// gives −7 / 10 = 0, then xi = −1.
				xi = (boundingBox.X1 - pax) / repeatX;
				if (boundingBox.X1 < pax) 
				{
					xi--;
				}

				xj = (boundingBox.X2 - pax) / repeatX;
				if (boundingBox.X2 <= pax) 
				{
					xj--;
				}

				yi = (boundingBox.Y1 - pay) / repeatY;
				if (boundingBox.Y1 < pay)
				{
					yi--;
				}

				yj = (boundingBox.Y2 - pay) / repeatY;
				if (boundingBox.Y2 <= pay)
				{
					yj--;
				}
			}

		    // If the first tile starts right of or below the clip's left or top edge, the range is
		    // extended by one tile.
		    int xx = (int)(wholePattCTM.TX + xi*tileWidth + 0.5);
			if (xx > boundingBox.X1) 
			{
				xi--;
			}

			int yy = (int)(wholePattCTM.TY + yi*tileHeigth + 0.5);
			if (yy > boundingBox.Y1) 
			{
				yi--;
			}

			// Only the snapped case recomputes the origin after the extension.
			if (axesAligned) 
			{
				xx = (int)(wholePattCTM.TX + xi*tileWidth + 0.5);
			  yy = (int)(wholePattCTM.TY + yi*tileHeigth + 0.5);
			}
		  
			// Covers the whole tile range. For example, xi = −1, xj = 2 and repeatX = 10 give a
			// width of 40.
			int repeatWidth = (xj - xi + 1) * repeatX;
			int repeatHeigth = (yj - yi + 1) * repeatY;

			if (repeatWidth > 0 && repeatHeigth > 0) 
			{
				 // The cell canvas is repeated as a brush tile of one cell's size, anchored at the
				 // rectangle's corner.
				 VisualBrush vb = new VisualBrush((Canvas)pattern.Canvas);
				vb.Viewbox = new Rect(0.0,0.0,tileWidth, tileHeigth);
				vb.ViewboxUnits = BrushMappingMode.Absolute;
				vb.Viewport = new Rect(0.0, 0.0, tileWidth, tileHeigth);
				vb.ViewportUnits = BrushMappingMode.Absolute;
				vb.TileMode = TileMode.Tile;

				Rectangle pathItem = new Rectangle();
				pathItem.Width = repeatWidth;
				pathItem.Height = repeatHeigth;

                Canvas.SetLeft(pathItem, xx);
                Canvas.SetTop(pathItem, yy);

                pathItem.Fill = vb;
				this._visualStack.Children.Add(pathItem);
			}

			this.lastLog = this.syncObjectHandle;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestActivity(double[] groupCtm, PdfRenderingGraphicsState state) 
		{
			// Runs only when a soft mask is set; otherwise nothing happens, not even the base
			// call.
			if (state.OrderStub != null) 
			{
				base.TestActivity(groupCtm, state);

				//store current visual state
				XamlCanvasState vs = new XamlCanvasState();
				// Saved in the Tag of the covered canvas so EnableActivity can restore the matrix.
				vs.QVRenderingMatrix = this._deviceSpaceToUserSpaceMatrix;
				this._visualStack.Tag = vs;

				// The base handler is expected to leave an array holding the soft mask at index 0
				// and its bbox at index 1.
				object[] par = this.lastLog.DisplayItem as object[];
				GraphicSoftMask sMask = par[0] as GraphicSoftMask;
				double[] bbox = par[1] as double[];
			  
				// The bbox is normalised, and all four corners go through CTM and page matrix so
				// that rotation cannot flip the min/max order.
				double x1 = Math.Min(bbox[0], bbox[2]);
				double x2 = Math.Max(bbox[0], bbox[2]);
				double y1 = Math.Min(bbox[1], bbox[3]);
				double y2 = Math.Max(bbox[1], bbox[3]);

				PdfPoint p1 = new PdfPoint(x1, y1);
				PdfPoint p2 = new PdfPoint(x2, y1);
				PdfPoint p3 = new PdfPoint(x1, y2);
				PdfPoint p4 = new PdfPoint(x2, y2);

				p1 = this.lastLog.CTM.TransformPoint(p1);
				p2 = this.lastLog.CTM.TransformPoint(p2);
				p3 = this.lastLog.CTM.TransformPoint(p3);
				p4 = this.lastLog.CTM.TransformPoint(p4);

				p1 = this._deviceSpaceToUserSpaceMatrix.TransformPoint(p1);
				p2 = this._deviceSpaceToUserSpaceMatrix.TransformPoint(p2);
				p3 = this._deviceSpaceToUserSpaceMatrix.TransformPoint(p3);
				p4 = this._deviceSpaceToUserSpaceMatrix.TransformPoint(p4);

                double coordX = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
				double coordY = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
				double width = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
				double heigth = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

				// The last two values are the maximum x and y, passed as the box's second corner.
				BoundingBox softMaskArea = new BoundingBox(coordX, coordY, width, heigth);

				//create softmask canvas
				Canvas visualStack = new Canvas();
				// This mask canvas is not charged to the saved-state counter; EnableActivity pops
				// it.
				this._canvasStack.Push(visualStack);
				visualStack.Width = softMaskArea.Width;
				visualStack.Height = softMaskArea.Height;                
				visualStack.Clip = new RectangleGeometry(new Rect(0.0, 0.0, softMaskArea.Width, softMaskArea.Height));
				this._visualStack = visualStack;

				if (softMaskArea.Width > 0 && softMaskArea.Height > 0)
				{
					// Only a non-empty mask area is registered. The matrix is then shifted so mask
					// content draws relative to the mask canvas origin. For example, an area
					// starting at (40, 60) subtracts 40 from TX and 60 from TY.
					sMask.Canvas = visualStack;
					sMask.Bounds = new int[] { softMaskArea.X1, softMaskArea.Y1, softMaskArea.X2, softMaskArea.Y2 };

					this._deviceSpaceToUserSpaceMatrix = new PdfMatrix(this._deviceSpaceToUserSpaceMatrix);
					this._deviceSpaceToUserSpaceMatrix.TX -= softMaskArea.X1;
					this._deviceSpaceToUserSpaceMatrix.TY -= softMaskArea.Y1;
						
					
					this._qCtm = new PdfMatrix(this._deviceSpaceToUserSpaceMatrix);
				}

				// Luminosity masks get the backdrop colour as background, with gray as the default
				// colour space when the group defines none.
				if (sMask.Luminosity)
				{
					if (sMask.Canvas != null)
					{
						byte[] color = new byte[3];
						PdfColorSpace bgCS = ((sMask.Mask.TransparencyGroup as PdfTransparencyGroup)).ColorSpace;
						if (bgCS == null)
						{
							bgCS = new PdfGrayColorSpace();
						}

						bgCS.ConvertToRgb(sMask.BackdropColor, 0, color, 0);
						this._visualStack.Background = new SolidColorBrush(Color.FromArgb(255, color[0], color[1], color[2]));
					}
				}

				this.lastLog = this.syncObjectHandle;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EnableActivity(PdfRenderingGraphicsState state) 
		{			
			if (state.OrderStub != null) 
			{
				// Only acts when a soft mask is set, matching TestActivity.
				base.EnableActivity(state);
			
                //pop vector stack
				this._canvasStack.Pop();
				this._visualStack = this._canvasStack.Peek();
				XamlCanvasState vs = (XamlCanvasState)this._visualStack.Tag;
				this._deviceSpaceToUserSpaceMatrix = vs.QVRenderingMatrix;
				if (state.OrderStub.Canvas != null)
				{				
					Canvas soft = state.OrderStub.Canvas as Canvas;
					int width = (int)(soft.Width + 0.5);
					int height = (int)(soft.Height + 0.5);
					// The mask canvas is not in any visual tree, so it is measured and arranged by
					// hand before rendering to a bitmap.
					RenderTargetBitmap rtb = new RenderTargetBitmap(width, height, 96.0, 96.0, PixelFormats.Default);
					soft.Measure(new Size(width, height));
					soft.Arrange(new Rect(0, 0, width, height));
					soft.UpdateLayout();
					rtb.Render(soft);

					var wb = new WriteableBitmap(width, height, 96.0, 96.0, System.Windows.Media.PixelFormats.Pbgra32, null);
						
					wb.Lock();
					
					// Copies the rendered pixels into a writable premultiplied BGRA bitmap so they
					// can be edited below.
					rtb.CopyPixels(new Int32Rect(0, 0, width, height), wb.BackBuffer, wb.BackBufferStride*wb.PixelHeight, wb.BackBufferStride);
					wb.AddDirtyRect(new Int32Rect(0, 0, width, height));
					wb.Unlock();

					if (state.OrderStub.Luminosity)
					{
						byte[] pixels = new byte[width * height * 4];
						wb.CopyPixels(pixels, width * 4, 0);
						for (int i = 0; i < pixels.Length; i += 4)
						{
							// Luminosity becomes alpha as the plain average of the three colour
							// bytes. For example, (90, 120, 150) gives alpha 120.
							pixels[i + 3] = (byte)((pixels[i] + pixels[i + 1] + pixels[i + 2]) / 3);
						}

						wb.WritePixels(new Int32Rect(0,0, width, height), pixels, width * 4, 0);
					}

					if (state.OrderStub.TransferFunction != null)
					{						
						// The transfer function maps alpha via input/255. Results are cached per
						// distinct alpha byte, so it runs at most 256 times; for example, alpha
						// 128 is evaluated at about 0.502.
						var cache = new Dictionary<byte, byte>();
						var function = state.OrderStub.TransferFunction;

						var input = new double[1];
						double[] tmparg;

						byte[] pixels = new byte[width * height * 4];
						wb.CopyPixels(pixels, width * 4, 0);
						for (int i = 0; i < pixels.Length; i += 4)
						{
							if (cache.ContainsKey(pixels[i + 3]))
							{
							    pixels[i + 3] = cache[pixels[i + 3]];
							    continue;
							}

						    byte original = pixels[i + 3];
						    input[0] = original / 255.0;
						    tmparg = function.Calculate(input);

						    pixels[i + 3] = (byte)(tmparg[0] * 255 + 0.5);
						    cache[original] = pixels[i + 3];
                        }

						wb.WritePixels(new Int32Rect(0, 0, width, height), pixels, width * 4, 0);
					}

					// The mask is now stored as a bitmap instead of a Canvas. The stroke and fill
					// handlers read it as a WriteableBitmap for their opacity masks.
					state.OrderStub.Canvas = wb;

				}

				this.lastLog = this.syncObjectHandle;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void GenerateProject(PdfRenderingGraphicsState state) 
		{
			// Only the base handler runs; this override just keeps lastLog in sync.
			base.GenerateProject(state);

			this.lastLog = this.syncObjectHandle;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void HidePackage(double[] transformationMatrix, double[] oldCtm, PdfRenderingGraphicsState state, PdfTransparencyGroup parentGroup) 
		{
			base.HidePackage(transformationMatrix, oldCtm, state, parentGroup);

			this.lastLog = this.syncObjectHandle;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SplitFile(PdfRenderingGraphicsState state, PdfTransparencyGroup group) 
		{
			base.SplitFile(state, group);

			this.lastLog = this.syncObjectHandle;
		}
		
		/// <summary>
		/// Renders an element scaled by the width and height factors and saves it as a BMP file.
		/// For example, factors 2 and 2 on a 100×50 element give a 200×100 bitmap.
		/// </summary>
		internal static void OrderStub(FrameworkElement element, double width, double height, string fileName) 
		{
			int pixelWidth = (int)(width*element.Width + 0.5);
			int pixelHeight = (int)(height*element.Height + 0.5);
			RenderTargetBitmap rtb = new RenderTargetBitmap(pixelWidth, pixelHeight, 96.0, 96.0, PixelFormats.Default);

			element.Measure(new System.Windows.Size(pixelWidth, pixelHeight));
			element.Arrange(new System.Windows.Rect(0.0, 0, pixelWidth, pixelHeight));
			// The scale transform is set after Arrange, and UpdateLayout then redoes layout with
			// it. The element keeps this LayoutTransform afterwards.
			element.LayoutTransform = new ScaleTransform(width,height);
			element.UpdateLayout();

			rtb.Render(element);
			
			BitmapFrame encoding_frame = System.Windows.Media.Imaging.BitmapFrame.Create(rtb);

			BmpBitmapEncoder encoder = new BmpBitmapEncoder();
			encoder.Frames.Add(encoding_frame);

			// File.Create overwrites an existing file of the same name.
			System.IO.FileStream fs = System.IO.File.Create(fileName);
			encoder.Save(fs);
			fs.Flush();
			fs.Close();
		}

      #region Private Fields
		/// <summary>
		/// Canvas size after the rotation swap; used for every page-sized canvas and clip.
		/// </summary>
		private double _width;
		private double _height;        
		private PdfRendererSettings _settings;
		/// <summary>
		/// Bounds of the latest clip in canvas coordinates, limiting shading and pattern fills.
		/// </summary>
		private System.Windows.Rect _shadingModelBbox;
		private byte[] _argbBuffer;
		/// <summary>
		/// Nesting of canvases: root at the bottom, then clip, pattern and soft-mask canvases on
		/// top.
		/// </summary>
		private System.Collections.Generic.Stack<Canvas> _canvasStack;
		/// <summary>
		/// One counter per saved state, holding how many clip canvases that state pushed.
		/// </summary>
		private System.Collections.Generic.Stack<int[]> _sateStack;
		/// <summary>
		/// Clip canvas into which further clips with renderGraphics are unioned; cleared on
		/// restore.
		/// </summary>
		private Canvas _visualClip;
		/// <summary>
		/// Canvas that new elements are added to; always the top of _canvasStack after each push or
		/// pop.
		/// </summary>
		private Canvas _visualStack;
		/// <summary>
		/// Current page-to-canvas matrix, swapped while pattern cells and soft masks are drawn.
		/// </summary>
		private PdfMatrix _deviceSpaceToUserSpaceMatrix;			
        
		private PdfMatrix _qCtm;

		#endregion
	}
}
