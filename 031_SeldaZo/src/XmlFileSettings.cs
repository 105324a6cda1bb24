/*
 * Builds a WPF visual tree from PDF page drawing operations by overriding handlers of the base
 * ActivatorAttribute class for strokes, fills, clips, shadings, images, stencil masks, tiling
 * patterns and soft-mask groups. New elements are added to wrapperCollection, the canvas on top of
 * the userDataID stack. Geometry is mapped from PDF space through lastColor combined with the CTM
 * that the handlers read from sessionEnabled after their base call. Clips, pattern tiles and soft
 * masks push nested canvases: restore pops clip canvases using a per-save counter stack, while
 * pattern and mask handlers pop their own canvas and restore the matrix saved in the parent
 * canvas's Tag. IncreaseView returns the current top canvas, and DisposeProject writes any element
 * to a BMP file.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Xaml;

namespace SeldaZo
{
	/// <summary>
	/// Handlers must be called in matched pairs (save and restore, pattern begin and end, soft-mask
	/// begin and end), because each pair pushes and pops the same stacks.
	/// </summary>
	internal class XmlFileSettings : ActivatorAttribute
	{
		/// <summary>
		/// Canvas width in PDF units after rotation: the page width for 0 and ±180, and the page
		/// height for any other rotation value.
		/// </summary>
		private double previousCaption;
		/// <summary>
		/// Canvas height in PDF units after rotation, swapped with the width in the same way.
		/// </summary>
		private double activeSession;

		/// <summary>
		/// Scratch buffer that color conversions write RGB into; only its first three bytes are
		/// read when brushes and palettes are built.
		/// </summary>
		private byte[] variableID;

		/// <summary>
		/// Canvas-space bounds of the most recent clip, used to limit shading and pattern fills; it
		/// is reset to the full page on restore.
		/// </summary>
		private Rect addressToken;

		/// <summary>
		/// Supplies the RenderGraphics, RenderText and RenderImages switches that make handlers
		/// return before drawing.
		/// </summary>
		private PdfRendererSettings categoryHandle;

		/// <summary>
		/// Canvas stack whose bottom entry is the page canvas; clip, pattern tile and soft-mask
		/// canvases are pushed above it.
		/// </summary>
		private Stack<Canvas> userDataID;
		/// <summary>
		/// One single-element counter per saved graphics state, counting the clip canvases pushed
		/// since that save so that the matching restore pops exactly those.
		/// </summary>
		private Stack<int[]> sessionInitialized;

		/// <summary>
		/// Canvas that new elements are added to; it is set to the top of userDataID after each
		/// push or pop in this class.
		/// </summary>
		private Canvas wrapperCollection;

		/// <summary>
		/// Canvas created by the first clip with stroking set since the last restore; later such
		/// clips are unioned into its Clip instead of nesting a new canvas.
		/// </summary>
		private Canvas log;

		/// <summary>
		/// Matrix from PDF user space to the current target canvas; it is replaced while a pattern
		/// tile or soft mask is drawn and restored from the parent canvas's Tag.
		/// </summary>
		private PdfMatrix lastColor;
		/// <summary>
		/// Base matrix for tiling-pattern fills; it is offset while a soft mask is built so that
		/// tiles line up with the mask canvas.
		/// </summary>
		private PdfMatrix idCollection;
		// Saves idCollection while a soft mask is built.
		private Stack<PdfMatrix> idCollectionStack = new Stack<PdfMatrix>();

		/// <summary>
		/// Creates the page canvas clipped to the rotated page size and builds the page matrix. It
		/// also seeds one save counter so that clip handlers can increment it before any save.
		/// </summary>
		internal XmlFileSettings(PdfRendererSettings rendererSettings, PdfStandardRectangle page, int rotation)
            :
            base(null)
		{

			categoryHandle = rendererSettings;

            userDataID = new Stack<Canvas>();
            Canvas canvas = new Canvas();
            userDataID.Push(canvas);

			switch (rotation)
			{
				case 0:
				case 180:
				case -180:
					{
						this.previousCaption = page.Width;
						this.activeSession = page.Height;
						break;
					}
				default:
					{
						this.previousCaption = page.Height;
						this.activeSession = page.Width;
						break;
					}
			}

			canvas.Width = this.previousCaption;
			canvas.Height = this.activeSession;
			canvas.Clip = new RectangleGeometry(new Rect(0, 0, this.previousCaption, this.activeSession));

			// idCollection below starts from the same values as this page matrix.
			this.lastColor = CleanDeployment(page.LLX, page.LLY, page.URX, page.URY, rotation);

            this.idCollection = new PdfMatrix(lastColor);
			this.wrapperCollection = canvas;
			this.variableID = new byte[16384];

            this.sessionInitialized = new Stack<int[]>();
            // Base counter for drawing outside any save; clips at page level increment it.
            this.sessionInitialized.Push(new int[1]);

            // No clip exists yet, so the clip bounds cover the whole page.
            this.addressToken = new Rect(0, 0, this.previousCaption, this.activeSession);
		}

		/// <summary>
		/// Returns the current top canvas, which is the page canvas once every pushed clip, tile
		/// and mask canvas has been popped.
		/// </summary>
		internal Canvas IncreaseView()
		{
		    return userDataID.Peek();
		}

		/// <summary>
		/// Maps the page box to canvas space with the y axis flipped and the rotation applied. Both
		/// scale factors stay 1, so one PDF unit is one canvas unit. Rotations other than 0, ±90,
		/// ±180 and ±270 return the default-constructed matrix unchanged.
		/// </summary>
		internal PdfMatrix CleanDeployment(double xMin, double yMin, double xMax, double yMax, int rotation)
		{
			double scaleX = 1, scaleY = 1;
			PdfMatrix result = new PdfMatrix();

			switch (rotation)
			{
				case 0:
				{
					result.Translate(-xMin, yMax);
					result.Scale(scaleX, -scaleY);
					break;
				}
				case 90:
				case -270:
				{
					result.Rotate(+90); 
					result.Scale(scaleX, -scaleY);
					result.Translate(-xMin, -yMin);
					break;
				}
				case 180:
				case -180:
				{
					result.Scale(-scaleX,  scaleY);
					result.Translate(-xMax, -yMin);
					break;
				}
				case -90:
				case 270:
				{
					result.Rotate(-90);
					result.Scale(scaleX, -scaleY);
					result.Translate(-xMax, -yMax);
					break;
				}
			}

			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleAssistant(PdfRenderingGraphicsState state)
		{
			base.ToggleAssistant(state);
            sessionInitialized.Push(new int[1]);

			this.sessionEnabled = nameAvailable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckAssembly(PdfRenderingGraphicsState state)
		{
			base.UncheckAssembly(state);

            // An unmatched restore can pop the constructor's base counter; once the stack is
            // empty, later restores only reset the target and bounds.
            if (sessionInitialized.Count > 0)
            {
                int[] count = sessionInitialized.Pop();

                while (count[0] > 0)
                {
                  Canvas canvas = userDataID.Pop();
                    --count[0];
                }
            }

            wrapperCollection = userDataID.Peek();
            // Clip bounds go back to the full page rather than to the bounds in force at the save.
            addressToken = new Rect(0, 0, this.previousCaption, this.activeSession);
            // Ends unioning, so the next stroking clip creates a new canvas.
            log = null;

			this.sessionEnabled = nameAvailable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteFunction(PdfRenderingGraphicsState state)
		{
			base.DeleteFunction(state);

			this.sessionEnabled = nameAvailable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ShowGroup(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool stroke)
		{
			if (!categoryHandle.RenderGraphics)
			{
				return;
			}

			base.ShowGroup(path, state, stroke);

			// Converts the current color to RGB in the first three bytes of variableID.
			sessionEnabled.ColorSpace.ConvertToRgb(sessionEnabled.Color, 0, this.variableID, 0);

			PdfMatrix flowSession = new PdfMatrix(lastColor);
			flowSession.Multiply(sessionEnabled.CTM);

			double lineWidth = state.LineWidth;
			// Scale factor of the combined matrix, as computed by AspectContext.AllocatePlugin,
			// used to find the on-canvas line width.
			double lineScale = AspectContext.AllocatePlugin(flowSession);

			// Thin lines are widened to one canvas unit. For width 0 at scale 2, 0 < 0.3, so the
			// width becomes 0.5, which the RenderTransform scales back to 1.
			if ((lineWidth * lineScale) < 0.3) lineWidth = (1 / lineScale);

			Path visualPath = FunctionContext.DisposeMemory(sessionEnabled.DisplayItem as GraphicPath, new PdfMatrix(), true, false, FillRule.EvenOdd);
			// Alpha is rounded to the nearest byte, so 0.5 gives 128.
			visualPath.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(state.StrokeAlpha * 255 + 0.5), variableID[0], variableID[1], variableID[2]));
			visualPath.StrokeThickness = lineWidth;
			visualPath.StrokeMiterLimit = state.MiterLimit;
			// Join and cap styles are looked up by enum value in FunctionContext tables; the dash
			// cap reuses the line cap.
			visualPath.StrokeLineJoin = FunctionContext.uriInitialized[(int)(state.LineJoin)];
			visualPath.StrokeStartLineCap = FunctionContext.generatorDisposed[(int)(state.LineCap)];
			visualPath.StrokeEndLineCap = FunctionContext.generatorDisposed[(int)(state.LineCap)];

			if (state.DashPattern != null && state.DashPattern.Length > 0)
			{
				visualPath.StrokeDashArray = new DoubleCollection(state.DashPattern);
				visualPath.StrokeDashOffset = state.DashPhase;
				visualPath.StrokeDashCap = FunctionContext.generatorDisposed[(int)(state.LineCap)];
			}

            visualPath.RenderTransform = new MatrixTransform(flowSession.M11, flowSession.M12, flowSession.M21, flowSession.M22, flowSession.TX, flowSession.TY);

			// If ClearProject has produced a soft-mask bitmap, the path goes into a page-sized
			// canvas whose opacity mask is that bitmap, placed at the mask bounds in absolute
			// units. With no mask, or a mask without a bitmap, the path is added directly.
			if (state.IncreaseView != null)
			{
				if (state.IncreaseView.Canvas != null)
				{
					Canvas maskCanvas = new Canvas();
					maskCanvas.Width = previousCaption;
					maskCanvas.Height = activeSession;
					maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, previousCaption, activeSession));

					ImageBrush imageBrush = new ImageBrush();
					imageBrush.ImageSource = state.IncreaseView.Canvas as WriteableBitmap;
					// Bounds holds X1, Y1, X2 and Y2 as set in UncheckGroup, so the viewport is
					// the mask's rectangle in canvas units.
					imageBrush.Viewport = new Rect(state.IncreaseView.Bounds[0], state.IncreaseView.Bounds[1], state.IncreaseView.Bounds[2] - state.IncreaseView.Bounds[0], state.IncreaseView.Bounds[3] - state.IncreaseView.Bounds[1]);
					imageBrush.ViewportUnits = BrushMappingMode.Absolute;
					
					maskCanvas.OpacityMask = imageBrush;

					maskCanvas.Children.Add(visualPath);

                    this.wrapperCollection.Children.Add(maskCanvas);
					Canvas.SetLeft(maskCanvas, 0);
					Canvas.SetTop(maskCanvas, 0);					
				}
				else
				{
					this.wrapperCollection.Children.Add(visualPath);
				}
			}
			else
			{
                this.wrapperCollection.Children.Add(visualPath);
			}

			this.sessionEnabled = nameAvailable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditRegistry(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillRule, bool renderText)
		{
			if (!categoryHandle.RenderGraphics && !renderText)
			{
				return;
			}

			if (!categoryHandle.RenderText && renderText)
			{
				return;
			}

			base.EditRegistry(path, state, fillRule, renderText);

			sessionEnabled.ColorSpace.ConvertToRgb(sessionEnabled.Color, 0, this.variableID, 0);

			PdfMatrix flowSession = new PdfMatrix(lastColor);
			flowSession.Multiply(sessionEnabled.CTM);

			// Bit 1 of the state flags selects one of two fill rules in
			// FunctionContext.childVersion: when 0x0002 is set the index is 1, otherwise it is 0.
			Path visualPath = FunctionContext.DisposeMemory(sessionEnabled.DisplayItem as GraphicPath, flowSession, false, true, FunctionContext.childVersion[((int)(sessionEnabled.Flags) & 0x0002) >> 1]);
			visualPath.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(state.FillAlpha * 255 + 0.5), variableID[0], variableID[1], variableID[2]));

			// Same soft-mask wrapping as in ShowGroup.
			if (state.IncreaseView != null)
			{
				if (state.IncreaseView.Canvas != null)
				{
                    Canvas maskCanvas = new Canvas();
                    maskCanvas.Width = this.previousCaption;
                    maskCanvas.Height = this.activeSession;
					maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, this.previousCaption, this.activeSession));

					ImageBrush imageBrush = new ImageBrush();
					imageBrush.ImageSource = state.IncreaseView.Canvas as WriteableBitmap;
					imageBrush.Viewport = new Rect(state.IncreaseView.Bounds[0], state.IncreaseView.Bounds[1], state.IncreaseView.Bounds[2] - state.IncreaseView.Bounds[0], state.IncreaseView.Bounds[3] - state.IncreaseView.Bounds[1]);
					imageBrush.ViewportUnits = BrushMappingMode.Absolute;
					
					maskCanvas.OpacityMask = imageBrush;

					maskCanvas.Children.Add(visualPath);

					this.wrapperCollection.Children.Add(maskCanvas);
					Canvas.SetLeft(maskCanvas, 0);
					Canvas.SetTop(maskCanvas, 0);					
				}
				else
				{
					this.wrapperCollection.Children.Add(visualPath);
				}
			}
			else
			{
				this.wrapperCollection.Children.Add(visualPath);
			}

			this.sessionEnabled = nameAvailable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestReference(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillRule, bool stroking)
		{
			base.TestReference(path, state, fillRule, stroking);

			PdfMatrix flowSession = new PdfMatrix(lastColor);
			flowSession.Multiply(sessionEnabled.CTM);

			Path visualPath = FunctionContext.DisposeMemory(sessionEnabled.DisplayItem as GraphicPath, flowSession, false, true, FunctionContext.childVersion[((int)(sessionEnabled.Flags) & 0x0002) >> 1]);
			// Clip bounds are replaced by this path's bounds alone, not intersected with earlier
			// clip bounds.
			addressToken = visualPath.Data.Bounds;

			if (stroking)
			{
                // Until the next restore, later clips with stroking set widen the canvas made by
                // the first one: its Clip becomes the union and the bounds grow to match.
                if (log != null)
                {
					CombinedGeometry combinedGeometry = new CombinedGeometry(GeometryCombineMode.Union, log.Clip, visualPath.Data);
					log.Clip = combinedGeometry;
                    addressToken = combinedGeometry.Bounds;
                }
                else
                {
                    sessionInitialized.Peek()[0]++;
                    Canvas canvas = new Canvas();
                    userDataID.Push(canvas);

					canvas.Width = this.previousCaption;
					canvas.Height = this.activeSession;
					canvas.Clip = visualPath.Data;

                    this.wrapperCollection.Children.Add(canvas);

                    Canvas.SetLeft(canvas, 0);
                    Canvas.SetTop(canvas, 0);

                    wrapperCollection = canvas;
                    log = canvas;
				}
			}
			else
			{
                sessionInitialized.Peek()[0]++;
                Canvas canvas = new Canvas();
                userDataID.Push(canvas);

				canvas.Width = this.previousCaption;
				canvas.Height = this.activeSession;
				canvas.Clip = visualPath.Data;

                this.wrapperCollection.Children.Add(canvas);

                Canvas.SetLeft(canvas, 0);
                Canvas.SetTop(canvas, 0); 
                
                // Unlike the stroking branch, log is left as it is, so each of these clips nests a
                // further canvas.
                wrapperCollection = canvas;
			}

			this.sessionEnabled = nameAvailable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void IncreaseCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			base.IncreaseCommand(path, state);

            sessionInitialized.Peek()[0]++;
			Canvas canvas = new Canvas();
            userDataID.Push(canvas);

			canvas.Width = this.previousCaption;
			canvas.Height = this.activeSession;

			PdfMatrix flowSession = new PdfMatrix(lastColor);
			flowSession.Multiply(sessionEnabled.CTM);

			// Line scale is taken from M11, or from M12 when M11 is below 0.0001, as for a
			// 90-degree rotation where M11 is 0.
			double lineScale = flowSession.M11;

			if (lineScale < 0.0001)
			{
				lineScale = flowSession.M12;
			}

			// The width is at least one canvas unit: line width 0.5 at scale 1 gives 0.5, which is
			// raised to 1.
			double lineWidth = Math.Abs(state.LineWidth * lineScale);

			if (lineWidth < 1.0)
			{
				lineWidth = 1.0;
			}

			// The geometry already carries flowSession, so the pen thickness is given in canvas
			// units.
			Path visualPath = FunctionContext.DisposeMemory(sessionEnabled.DisplayItem as GraphicPath, flowSession, true, false, System.Windows.Media.FillRule.EvenOdd);

			Pen clipPen = new Pen();
			clipPen.Thickness = lineWidth;
			clipPen.MiterLimit = state.MiterLimit;
			clipPen.LineJoin = FunctionContext.uriInitialized[(int)(state.LineJoin)];
			clipPen.StartLineCap = FunctionContext.generatorDisposed[(int)(state.LineCap)];
			clipPen.EndLineCap = FunctionContext.generatorDisposed[(int)(state.LineCap)];

			if (state.DashPattern != null && state.DashPattern.Length > 0)
			{
				clipPen.DashStyle = new DashStyle(state.DashPattern, state.DashPhase);
				clipPen.DashCap = FunctionContext.generatorDisposed[(int)(state.LineCap)];
			}

			PathGeometry strokeVisualPath = visualPath.Data.GetWidenedPathGeometry(clipPen);
			canvas.Clip = strokeVisualPath;
			addressToken = strokeVisualPath.Bounds;

			this.wrapperCollection.Children.Add(canvas);
			Canvas.SetLeft(canvas, 0);
			Canvas.SetTop(canvas, 0);

			wrapperCollection = canvas;

			this.sessionEnabled = nameAvailable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OpenEditor(GraphicShading shading, PdfRenderingGraphicsState state, bool usePattern, bool uniformPattern)
		{
			if (!categoryHandle.RenderGraphics)
			{
				return;
			}

			base.OpenEditor(shading, state, usePattern, uniformPattern);

			if (shading.ColorSpace == null)
			{
				return;
			}

			PdfMatrix flowSession = new PdfMatrix(lastColor);
			flowSession.Multiply(shading.CTM);

			// Starts from the latest clip bounds, which cover the full page when no clip is
			// active.
			BoundingBox clipBounds = new BoundingBox(addressToken.Left, addressToken.Top, addressToken.Right, addressToken.Bottom);

			byte[] backgroundColor = null;
			if (shading.UseBackground)
			{
				backgroundColor = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, backgroundColor, 0);
			}

			// An inverted or empty BBox is ignored. Otherwise its canvas-space rectangle is
			// intersected with the clip, and an empty intersection draws nothing.
			if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				double[] u = flowSession.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				BoundingBox s = new BoundingBox(u[0], u[1], u[2], u[3]);
				clipBounds = BoundingBox.Intersect(clipBounds, s);
				if (clipBounds.Width == 0 || clipBounds.Height == 0)
				{
					return;
				}
			}

			// Moves the clip rectangle to the origin so the surface is only as large as the clip:
			// a clip from (100,50) to (300,150) gives a 200 by 100 surface.
			PdfMatrix transform = PdfMatrix.TranslatedMatrix(-clipBounds.X1, -clipBounds.Y1);

			double[] bboxClip = transform.TransformRectangle(clipBounds.X1, clipBounds.Y1, clipBounds.X2, clipBounds.Y2);
			BoundingBox clipSurfaceArea = new BoundingBox(bboxClip[0], bboxClip[1], bboxClip[2], bboxClip[3]);

			PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(clipSurfaceArea.Width, clipSurfaceArea.Height);

			// transform now maps shading space straight to surface pixels.
			transform.Multiply(flowSession);

			if (backgroundColor != null)
			{
				// Opaque pixel value with red, green and blue packed in that order: RGB 255, 0, 0
				// gives 0xFFFF0000.
				int color = unchecked((int)0xFF000000) + (backgroundColor[0] << 16) + (backgroundColor[1] << 8) + backgroundColor[2];
				for (int i = 0; i < surface.Bitmap.Length; i++)
				{
					surface.Bitmap[i] = color;
				}
			}

			// ShadingType defaults to 0 when absent. Types 1 to 5 each go to their own
			// AssemblyLayout routine, with the state alpha scaled to 0 to 255.
			int shadingType = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);

			switch (shadingType)
			{
				case 1:
				{
					AssemblyLayout.DisposeMemory(shading, surface, transform, (int)(sessionEnabled.Alpha * 255 + 0.5), 0);
					break;
				}
				case 2:
				{
					AssemblyLayout.CloseDomain(shading, surface, transform, (int)(sessionEnabled.Alpha * 255 + 0.5), 0);
					break;
				}
				case 3:
				{
					AssemblyLayout.SelectDatabase(shading, surface, transform, (int)(sessionEnabled.Alpha * 255 + 0.5), 0);
					break;
				}
				case 4:
				{
					AssemblyLayout.PublishPartition(shading, surface, transform, (int)(sessionEnabled.Alpha * 255 + 0.5), 0);
					break;
				}
				case 5:
				{
					AssemblyLayout.QuoteEmulator(shading, surface, transform, (int)(sessionEnabled.Alpha * 255 + 0.5), 0);
					break;
				}
				case 6:
				{
					break;
				}
				case 7:
				{
					break;
				}
			}

			WriteableBitmap bitmap = null;
			Int32Rect rect = new Int32Rect(0, 0, clipSurfaceArea.Width, clipSurfaceArea.Height);
			bitmap = new WriteableBitmap(clipSurfaceArea.Width, clipSurfaceArea.Height, 96, 96, PixelFormats.Bgra32, null);
			// Each int of the surface fills four bytes of the Bgra32 bitmap, so the stride is the
			// width times four.
			bitmap.WritePixels(rect, surface.Bitmap, clipSurfaceArea.Width * 4, 0);

			Image image = new Image();
			image.Source = bitmap;

            this.wrapperCollection.Children.Add(image);
			Canvas.SetLeft(image, clipBounds.X1);
			Canvas.SetTop(image, clipBounds.Y1);

			this.sessionEnabled = nameAvailable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AllocateStream(GraphicImage image, PdfRenderingGraphicsState state)
		{
			if (!categoryHandle.RenderImages)
			{
				return;
			}

			base.AllocateStream(image, state);

			PdfMatrix flowSession = new PdfMatrix(lastColor);
			flowSession.Multiply(sessionEnabled.CTM);

			ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
			PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;

			WriteableBitmap bitmap = null;
			Int32Rect rect = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

			// Data of exactly four bytes per pixel is taken as BGRA. Otherwise, data without a
			// palette is taken as packed RGB at three bytes per pixel.
			if (stream.Strips[0].Length == (surface.Width * surface.Height * 4))
			{
				bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Bgra32, null);
				bitmap.WritePixels(rect, stream.Strips[0], image.Image.Width * 4, 0);
			}
			else
			{
				if (surface.VisualImage.Palette == null)
				{
					bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Rgb24, null);
					bitmap.WritePixels(rect, stream.Strips[0], image.Image.Width * 3, 0);
				}
				else
				{
					int stride = 0;
					int colorCount = 0;
					PixelFormat format = PixelFormats.Default;

					// Indexed rows are padded to whole bytes: width 9 gives (9+7)/8 = 2 bytes at 1
					// bit and (9+1)/2 = 5 bytes at 4 bits.
					switch (surface.VisualImage.BitsPerComponent)
					{
						case 8:
						{
							stride = image.Image.Width;
							colorCount = 256;
							format =  PixelFormats.Indexed8;
							break;
						}
						case 4:
						{
							stride = (image.Image.Width + 1) / 2;
							colorCount = 16;
							format = PixelFormats.Indexed4;
							break;
						}
						case 2:
						{
							stride = (image.Image.Width + 3) / 4;
							colorCount = 4;
							format = PixelFormats.Indexed2;
							break;
						}
						case 1:
						{
							stride = (image.Image.Width + 7) / 8;
							colorCount = 2;
							format = PixelFormats.Indexed1;
							break;
						}
					}

					// Bit depths other than 1, 2, 4 and 8 leave stride at 0, so no bitmap is
					// created.
					if (stride != 0)
					{
						List<System.Windows.Media.Color> colors = new List<System.Windows.Media.Color>();
						for (int i = 0; i < colorCount; i++)
						{
							// Palette entries are four bytes each, stored red, green, blue, alpha.
							// FromArgb takes alpha first, hence the reordering.
							colors.Add(System.Windows.Media.Color.FromArgb(surface.VisualImage.Palette[4 * i + 3], surface.VisualImage.Palette[4 * i], surface.VisualImage.Palette[4 * i + 1], surface.VisualImage.Palette[4 * i + 2]));
						}
						BitmapPalette palette = new BitmapPalette(colors);

						bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, format, palette);
						bitmap.WritePixels(rect, stream.Strips[0], stride, 0);
					}
				}
			}

			Image rectCanvasImage = new Image();
			rectCanvasImage.Source = bitmap;
			rectCanvasImage.Opacity = state.FillAlpha;

            // Maps the w by h pixel grid onto the unit square with rows flipped: pixel (0,0) goes
            // to (0,1) and (w,h) to (1,0), so the top row ends at the top of image space.
            PdfMatrix imageTransform = new PdfMatrix(1.0 / (double)image.Image.Width, 0, 0, -1.0 / (double)image.Image.Height, 0, 1);
			flowSession.Multiply(imageTransform);

            rectCanvasImage.RenderTransform = new MatrixTransform(flowSession.M11, flowSession.M12,flowSession.M21, flowSession.M22, flowSession.TX, flowSession.TY);

            this.wrapperCollection.Children.Add(rectCanvasImage);

			this.sessionEnabled = nameAvailable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckClient(GraphicImage image, PdfRenderingGraphicsState state)
		{
			if (!categoryHandle.RenderImages)
			{
				return;
			}

			base.UncheckClient(image, state);

			PdfMatrix flowSession = new PdfMatrix(lastColor);
			flowSession.Multiply(sessionEnabled.CTM);

			sessionEnabled.ColorSpace.ConvertToRgb(sessionEnabled.Color, 0, this.variableID, 0);

			ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
			PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;

			WriteableBitmap bitmap = null;
			Int32Rect rect = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

			BitmapPalette palette = new BitmapPalette(new List<System.Windows.Media.Color>() { System.Windows.Media.Color.FromArgb((byte)(0), (byte)(255), (byte)(255), (byte)(255)), System.Windows.Media.Color.FromArgb((byte)(255), this.variableID[0], this.variableID[1], this.variableID[2]) });

            bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Indexed1, palette);
            // Rows are padded to whole bytes: width 10 gives (10+7)/8 = 2 bytes.
            bitmap.WritePixels(rect, stream.Strips[0], (image.Image.Width + 7) / 8, 0);

            Image rectCanvasImage = new Image();
            rectCanvasImage.Source = bitmap;
            rectCanvasImage.Opacity = state.FillAlpha;

            PdfMatrix imageTransform = new PdfMatrix(1.0 / (double)image.Image.Width, 0, 0, -1.0 / (double)image.Image.Height, 0, 1);
            flowSession.Multiply(imageTransform);

            rectCanvasImage.RenderTransform = new MatrixTransform(flowSession.M11, flowSession.M12, flowSession.M21, flowSession.M22, flowSession.TX, flowSession.TY);

            this.wrapperCollection.Children.Add(rectCanvasImage);

			this.sessionEnabled = nameAvailable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void NavigateReference(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			base.NavigateReference(pattern, state);

			XamlCanvasState canvasState = new XamlCanvasState();
			canvasState.QVRenderingMatrix = lastColor;
			wrapperCollection.Tag = canvasState;

			PdfMatrix visualTransform = new PdfMatrix(pattern.Matrix);
			visualTransform.Multiply(lastColor);

			double[] inputBox = pattern.Bbox;
			double[] outputBox = visualTransform.TransformRectangle(inputBox[0], inputBox[1], inputBox[2], inputBox[3]);

			// Keeps the size but moves the box to the origin: [100,200,150,260] becomes
			// [0,0,50,60].
			outputBox[2] = outputBox[2] - outputBox[0];
			outputBox[0] = 0;

			outputBox[3] = outputBox[3] - outputBox[1];
			outputBox[1] = 0;

			inputBox = pattern.Bbox;
			inputBox = pattern.Matrix.TransformRectangle(inputBox[0], inputBox[1], inputBox[2], inputBox[3]);
			inputBox = lastColor.TransformRectangle(inputBox[0], inputBox[1], inputBox[2], inputBox[3]);
			// OrderAspect gives the scale and offset from the BBox on the canvas to that origin
			// box, which is then combined with lastColor.
			PdfMatrix zoom = OrderAspect(inputBox, outputBox);
			zoom.Multiply(lastColor);

			// Tile size is rounded to the nearest whole unit, so 50.4 gives 50.
			int width = (int)(outputBox[2] - outputBox[0] + 0.5);
			int height = (int)(outputBox[3] - outputBox[1] + 0.5);

			Canvas canvas = new Canvas();
            userDataID.Push(canvas);
			canvas.Width = width;
			canvas.Height = height;
			canvas.Clip = new RectangleGeometry(new Rect(0, 0, width, height));

			wrapperCollection = canvas;
			lastColor = zoom;

			this.sessionEnabled = nameAvailable;
		}

		/// <summary>
		/// Returns an axis-aligned scale and translation that maps the source rectangle's corners
		/// onto the target's. With source [100,200,150,260] and target [0,0,50,60], w is -50, M11 =
		/// -50 / -50 = 1, and TX = 0 - 100 = -100. An extent under 0.001 uses scale 1, so there is
		/// no division by a near-zero value.
		/// </summary>
		private PdfMatrix OrderAspect(double[] source, double[] target)
		{
			int X1 = 0, Y1 = 1, X2 = 2, Y2 = 3;

			PdfMatrix result = new PdfMatrix();

			double w = (source[X1] - source[X2]);
            result.M11 = (Math.Abs(w) < 0.001f) ? 1 : (target[X1] - target[X2]) / w;

			double h = (source[Y1] - source[Y2]);
			result.M22 = (Math.Abs(h) < 0.001f) ? 1 : (target[Y1] - target[Y2]) / h;

			result.TX = target[X1] - (source[X1] * result.M11);
			result.TY = target[Y1] - (source[Y1] * result.M22);

			result.M12 = 0;
			result.M21 = 0;

			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DetachPlugin(GraphicPattern pattern)
		{
			base.DetachPlugin(pattern);

			pattern.Canvas = userDataID.Pop();
            wrapperCollection = userDataID.Peek();

			XamlCanvasState canvasState = (XamlCanvasState)wrapperCollection.Tag;
			lastColor = canvasState.QVRenderingMatrix;

			this.sessionEnabled = nameAvailable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SearchCondition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix fillTransform, bool stroking)
		{
			if (!categoryHandle.RenderGraphics)
			{
				return;
			}

            base.SearchCondition(path, state, fillTransform, stroking);

			GraphicPattern pattern = stroking ? state.StrokePattern : state.FillPattern;

			BoundingBox clipBounds = new BoundingBox(addressToken.Left, addressToken.Top, addressToken.Right, addressToken.Bottom);

			// With no clip area there is nothing to fill.
			if (clipBounds.Width <= 0 || clipBounds.Height <= 0)
			{
				return;
			}

			PdfMatrix patternTransform = new PdfMatrix(idCollection);
			patternTransform.Multiply(pattern.Matrix);

			// Simple case: the BBox starts at the origin and equals one step, and the matrix only
			// scales or rotates by 90 degrees. Tile positions can then be found with integer steps
			// in canvas space.
			bool optimized = (pattern.Bbox[0] == 0) && (pattern.Bbox[1] == 0) && (pattern.Bbox[2] == pattern.XStep) && (pattern.Bbox[3] == pattern.YStep) && (patternTransform.IsScaled() || patternTransform.Is90Rotated());

			double[] psBbox = patternTransform.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double displayStepWidth = psBbox[2] - psBbox[0];
			double displayStepHeight = psBbox[3] - psBbox[1];

			int stepWidth = (int)Math.Ceiling(psBbox[2] - psBbox[0]);
			int stepHeight = (int)Math.Ceiling(psBbox[3] - psBbox[1]);

			// Steps below one unit are raised to 1 so that the later integer divisions never
			// divide by zero.
			if (stepWidth == 0)
			{
				stepWidth = 1;
			}

			if (stepHeight == 0)
			{
				stepHeight = 1;
			}

			PdfMatrix inverse = new PdfMatrix(patternTransform);
			inverse.Invert();

			double[] clipInPattern = inverse.TransformRectangle(clipBounds.X1, clipBounds.Y1, clipBounds.X2, clipBounds.Y2);

			// General case: the clip is mapped back into pattern space and widened by one BBox on
			// each side, so that partly visible tiles are included.
			int col0 = (int)Math.Floor((clipInPattern[0] - pattern.Bbox[2]) / pattern.XStep);
			int col1 = (int)Math.Ceiling((clipInPattern[2] - pattern.Bbox[0]) / pattern.XStep);
			int row0 = (int)Math.Floor((clipInPattern[1] - pattern.Bbox[3]) / pattern.YStep);
			int row1 = (int)Math.Ceiling((clipInPattern[3] - pattern.Bbox[1]) / pattern.YStep);

			if (optimized)
			{
				int tx = (int)Math.Round(patternTransform.TX);
				int ty = (int)Math.Round(patternTransform.TY);

				// Integer division truncates toward zero, so negative offsets are decremented to
				// reach the floor: X1 - tx = -5 with step 10 gives 0, then -1.
				col0 = (clipBounds.X1 - tx) / stepWidth;
				if (clipBounds.X1 < tx)
				{
					--col0;
				}
				// The right and bottom limits use <=, so an edge exactly on or before the origin
				// also steps back.
				col1 = (clipBounds.X2 - tx) / stepWidth;
				if (clipBounds.X2 <= tx)
				{
					--col1;
				}

				row0 = (clipBounds.Y1 - ty) / stepHeight;
				if (clipBounds.Y1 < ty)
				{
					--row0;
				}

				row1 = (clipBounds.Y2 - ty) / stepHeight;
				if (clipBounds.Y2 <= ty)
				{
					--row1;
				}
			}

			// Start corner of the first tile, rounded. If it lies right of or below the clip
			// start, one more column or row is added in front.
			int x0 = (int)(patternTransform.TX + (col0 * (displayStepWidth)) + 0.5);

			if (x0 > clipBounds.X1)
			{
				--col0;
			}

			int y0 = (int)(patternTransform.TY + (row0 * (displayStepHeight)) + 0.5);

			if (y0 > clipBounds.Y1)
			{
				--row0;
			}

			if (optimized)
			{
				x0 = (int)(patternTransform.TX + (col0 * (displayStepWidth)) + 0.5);
				y0 = (int)(patternTransform.TY + (row0 * (displayStepHeight)) + 0.5);
			}

			// The rectangle size covers every tile in the range: columns -1 to 3 at step 10 give
			// 50 units.
			int widthPattern = (col1 - col0 + 1) * stepWidth;
			int heightPattern = (row1 - row0 + 1) * stepHeight;

			if (widthPattern > 0 && heightPattern > 0)
			{
				VisualBrush brush = new VisualBrush((Canvas)pattern.Canvas);
				// Viewbox and viewport are both one tile in canvas units, so the brush repeats the
				// tile canvas at its own size.
				brush.Viewbox = new Rect(0, 0, displayStepWidth, displayStepHeight);
				brush.ViewboxUnits = BrushMappingMode.Absolute;
				brush.Viewport = new Rect(0, 0, displayStepWidth, displayStepHeight);
				brush.ViewportUnits = BrushMappingMode.Absolute;
				brush.TileMode = TileMode.Tile;

				System.Windows.Shapes.Rectangle rectCanvas = new System.Windows.Shapes.Rectangle();
				rectCanvas.Width = widthPattern;
				rectCanvas.Height = heightPattern;
				Canvas.SetLeft(rectCanvas, x0);
				Canvas.SetTop(rectCanvas, y0);
                rectCanvas.Fill = brush;

                this.wrapperCollection.Children.Add(rectCanvas);
			}

			this.sessionEnabled = nameAvailable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckGroup(double[] bbox, PdfRenderingGraphicsState state)
		{
            if (state.IncreaseView != null)
            {
                base.UncheckGroup(bbox, state);

                XamlCanvasState canvasState = new XamlCanvasState();
                canvasState.QVRenderingMatrix = lastColor;
                wrapperCollection.Tag = canvasState;
                idCollectionStack.Push(idCollection);

                // DisplayItem holds the soft mask at index 0 and its clip box at index 1.
                object[] groupInfo = this.sessionEnabled.DisplayItem as object[];
                GraphicSoftMask mask = groupInfo[0] as GraphicSoftMask;
                double[] clip = groupInfo[1] as double[];

                double xMin = Math.Min(clip[0], clip[2]);
                double xMax = Math.Max(clip[0], clip[2]);
                double yMin = Math.Min(clip[1], clip[3]);
                double yMax = Math.Max(clip[1], clip[3]);

                PdfPoint ll = new PdfPoint(xMin, yMin);
                PdfPoint lr = new PdfPoint(xMax, yMin);
                PdfPoint ul = new PdfPoint(xMin, yMax);
                PdfPoint ur = new PdfPoint(xMax, yMax);

                // All four corners are transformed, because a rotated CTM can make any corner an
                // extreme.
                ll = sessionEnabled.CTM.TransformPoint(ll);
                lr = sessionEnabled.CTM.TransformPoint(lr);
                ul = sessionEnabled.CTM.TransformPoint(ul);
                ur = sessionEnabled.CTM.TransformPoint(ur);

                ll = lastColor.TransformPoint(ll);
                lr = lastColor.TransformPoint(lr);
                ul = lastColor.TransformPoint(ul);
                ur = lastColor.TransformPoint(ur);

                // Despite their names, these four hold min X, min Y, max X and max Y, in the order
                // BoundingBox takes them.
                double llx = Math.Min(Math.Min(ll.X, lr.X), Math.Min(ul.X, ur.X));
                double urx = Math.Min(Math.Min(ll.Y, lr.Y), Math.Min(ul.Y, ur.Y));
                double ury = Math.Max(Math.Max(ll.X, lr.X), Math.Max(ul.X, ur.X));
                double lly = Math.Max(Math.Max(ll.Y, lr.Y), Math.Max(ul.Y, ur.Y));

                BoundingBox bounds = new BoundingBox(llx, urx, ury, lly);

                Canvas canvas = new Canvas();
                userDataID.Push(canvas);
                canvas.Width = bounds.Width;
                canvas.Height = bounds.Height;
                canvas.Clip = new RectangleGeometry(new Rect(0, 0, bounds.Width, bounds.Height));

                wrapperCollection = canvas;

                // Only a non-empty box gives the mask a canvas; otherwise mask.Canvas is not
                // assigned here.
                if (bounds.Width > 0 && bounds.Height > 0)
                {
                    mask.Canvas = canvas;
                    mask.Bounds = new int[] { bounds.X1, bounds.Y1, bounds.X2, bounds.Y2 };
                    // A new matrix is built before shifting, so the value saved in the Tag keeps
                    // its offset. Shifting by -X1 and -Y1 draws the group at the mask canvas's
                    // origin.
                    lastColor = new PdfMatrix(lastColor);
                    lastColor.TX -= bounds.X1;
                    lastColor.TY -= bounds.Y1;

                    // Patterns drawn inside the mask also start from the shifted matrix.
                    idCollection = new PdfMatrix(lastColor);
                }

                // A luminosity mask's canvas is first filled with the backdrop color, converted
                // through the group's color space, or through gray when it has none.
                if (mask.Luminosity)
                {
                    if (mask.Canvas != null)
                    {
                        PdfColorSpace colorSpace = (mask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;

                        if (colorSpace == null)
                        {
                            colorSpace = new PdfGrayColorSpace();
                        }

                        byte[] rgb = new byte[3];
                        colorSpace.ConvertToRgb(mask.BackdropColor, 0, rgb, 0);

                        this.wrapperCollection.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(255), rgb[0], rgb[1], rgb[2]));
                    }
                }

                this.sessionEnabled = nameAvailable;
            }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ClearProject(PdfRenderingGraphicsState state)
		{
			if (state.IncreaseView != null)
			{
				base.ClearProject(state);

                Canvas canvas = userDataID.Pop();
                wrapperCollection = userDataID.Peek();

				XamlCanvasState canvasState = (XamlCanvasState)wrapperCollection.Tag;
				lastColor = canvasState.QVRenderingMatrix;
				idCollection = idCollectionStack.Pop();

				if (state.IncreaseView.Canvas != null)
				{
					Canvas maskCanvas = state.IncreaseView.Canvas as Canvas;

					// Bitmap size is the canvas size rounded to whole pixels.
					int width = (int)(maskCanvas.Width + 0.5);
					int height = (int)(maskCanvas.Height + 0.5);

					RenderTargetBitmap rtb = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
					// The canvas is measured and arranged before rendering, because
					// RenderTargetBitmap draws the element using its current layout.
					maskCanvas.Measure(new Size(width, height));
					maskCanvas.Arrange(new Rect(0, 0, width, height));
					maskCanvas.UpdateLayout();
					rtb.Render(maskCanvas);

					WriteableBitmap wbmp = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);
					wbmp.Lock();
					// Copies the rendered pixels into a Pbgra32 bitmap through its back buffer.
					// Lock and Unlock bracket the write, and the dirty rect marks the whole image
					// as changed.
					rtb.CopyPixels(new Int32Rect(0, 0, width, height), wbmp.BackBuffer, wbmp.BackBufferStride * wbmp.PixelHeight, wbmp.BackBufferStride);
					wbmp.AddDirtyRect(new Int32Rect(0, 0, width, height));
					wbmp.Unlock();

					// Luminosity sets each alpha to the plain average of blue, green and red: 30,
					// 60 and 90 give 60.
					if (state.IncreaseView.Luminosity)
					{
						byte[] bgra = new byte[width * height * 4];
						wbmp.CopyPixels(bgra, width * 4, 0);
						for (int i = 0; i < bgra.Length; i += 4)
						{
							bgra[i + 3] = (byte)((bgra[i] + bgra[i + 1] + bgra[i + 2]) / 3);
						}
						wbmp.WritePixels(new Int32Rect(0, 0, width, height), bgra, width * 4, 0);
					}
					// The transfer function runs on alpha scaled to 0 to 1. Results are cached per
					// input byte, so it is called at most 256 times.
					if (state.IncreaseView.TransferFunction != null)
					{
						Dictionary<byte, byte> table = new Dictionary<byte, byte>();
						PdfFunction transfer = state.IncreaseView.TransferFunction;
                        double[] input = new double[1];
						double[] functionResult;
						byte[] bgra = new byte[width * height * 4];
						wbmp.CopyPixels(bgra, width * 4, 0);
						for (int i = 0; i < bgra.Length; i += 4)
						{
							if (table.ContainsKey(bgra[i + 3]))
							{
								bgra[i + 3] = table[bgra[i + 3]];
							}
							else
							{
								byte alpha = bgra[i + 3];
								input[0] = (double)(alpha) / 255.0;
								functionResult = transfer.Calculate(input);
								// Output is rounded back to a byte, so 0.5 gives 128.
								bgra[i + 3] = (byte)(functionResult[0] * 255 + 0.5);
								table[alpha] = bgra[i + 3];
							}
						}
						wbmp.WritePixels(new Int32Rect(0, 0, width, height), bgra, width * 4, 0);
					}

					// Replaces the canvas with the bitmap; the draw handlers cast Canvas to
					// WriteableBitmap when they build the mask brush.
					state.IncreaseView.Canvas = wbmp;
				}

				this.sessionEnabled = nameAvailable;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisconnectStub(PdfRenderingGraphicsState state)
		{
			base.DisconnectStub(state);

			this.sessionEnabled = nameAvailable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void IncreaseProcess(double[] xfa, double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.IncreaseProcess(xfa, bbox, state, group);

			this.sessionEnabled = nameAvailable;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnableBuilder(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
        {
            base.EnableBuilder(graphicsState, group);

            this.sessionEnabled = nameAvailable;
        }

		/// <summary>
		/// Renders an element scaled by x and y into a BMP file created at the given path. The
		/// bitmap size is the scaled element size rounded: width 612 at x = 2 gives 1224 pixels.
		/// The scale is set as a LayoutTransform before UpdateLayout and rendering.
		/// </summary>
		internal static void DisposeProject(FrameworkElement visual, double x, double y, string outputBitmapFile)
		{
			int width = (int)(x * visual.Width + 0.5);
			int height = (int)(y * visual.Height + 0.5);

			RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap((int)width, (int)height, 96, 96, PixelFormats.Default);
			visual.Measure(new Size((int)width, (int)height));
			visual.Arrange(new Rect(0, 0, (int)width, (int)height));
			visual.LayoutTransform = new ScaleTransform(x, y);
			visual.UpdateLayout();
			renderTargetBitmap.Render(visual);

			BitmapFrame bitmapFrame = BitmapFrame.Create(renderTargetBitmap);

			BmpBitmapEncoder bitmapBitmapEncoder = new BmpBitmapEncoder();
			bitmapBitmapEncoder.Frames.Add(bitmapFrame);

			System.IO.FileStream fileStream = System.IO.File.Create(outputBitmapFile);
			bitmapBitmapEncoder.Save(fileStream);
            fileStream.Flush();
			fileStream.Close();
		}
	}
}
