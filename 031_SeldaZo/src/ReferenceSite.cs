/*
 * Turns the base renderer's drawing callbacks for one page into a tree of WPF Canvas elements.
 * Strokes and fills become Path shapes, images and shadings become Image elements, and clips
 * become nested clipped canvases. A canvas stack tracks where new elements go, with currentCanvas
 * as its top, and counterStack records how many clip canvases each save level opened so that a
 * restore pops exactly those. Pattern tiles and soft-mask groups draw into canvases of their own
 * while baseRenderingMatrix is swapped out; the saved matrix is read back from a XamlCanvasState
 * on the parent canvas Tag. Most paths end by resetting loopState to startState, and a static
 * helper writes any element to a BMP file.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Xaml;
using MivaFen.PdfFunctions;

namespace SeldaZo
{
	#region ReferenceSite

	internal class ReferenceSite: RegistryStack
	{
		/// <summary>
		/// Page width and height in canvas units. They are swapped from the rectangle for
		/// quarter-turn rotations, and every full-page, clip and soft-mask canvas is sized from
		/// them.
		/// </summary>
		double																		width;
		double																		height;
		/// <summary>
		/// Scratch buffer that ConvertToRgb writes into. Only bytes 0 to 2 are read back, as the
		/// red, green and blue of a brush.
		/// </summary>
		byte[]																		color;
		/// <summary>
		/// Bounds of the latest clip in canvas coordinates, reset to the full page on restore.
		/// ClearPath and CloseEditor use it to limit the area they paint.
		/// </summary>
		Rect																		iconRect;
		PdfRendererSettings															settings;
		/// <summary>
		/// Stack whose top receives new elements. The page root sits at the bottom, with clip
		/// canvases, pattern tiles and soft-mask groups pushed above it.
		/// </summary>
		System.Collections.Generic.Stack<Canvas>									canvasStack;
		/// <summary>
		/// Holds one counter per open save level, giving the number of clip canvases pushed at that
		/// level so ToggleDrive can pop exactly those. The bottom entry belongs to the page itself.
		/// </summary>
		System.Collections.Generic.Stack<int []>									counterStack;
		Canvas																		currentCanvas;
		/// <summary>
		/// Clip canvas opened by the first text clip (ClearPane with includeText). Later text clips
		/// merge into its Clip instead of nesting another canvas, and restore clears it.
		/// </summary>
		Canvas																		softMaskCanvas;
		/// <summary>
		/// Page-to-canvas matrix placed in front of every CTM. It is replaced while a pattern tile
		/// or soft-mask group renders, and restored from the XamlCanvasState on the parent canvas
		/// Tag.
		/// </summary>
		PdfMatrix																	baseRenderingMatrix;
		/// <summary>
		/// Matrix CloseEditor uses to place pattern tiles, so tiling stays tied to page space while
		/// a tile has redirected baseRenderingMatrix. SaveTreeNode shifts it for a soft-mask group
		/// and SearchIcon restores it.
		/// </summary>
		PdfMatrix																	baseInitRenderingMatrix;
		/// <summary>
		/// Earlier values of baseInitRenderingMatrix, pushed by SaveTreeNode and popped by
		/// SearchIcon, one per soft-mask group.
		/// </summary>
		System.Collections.Generic.Stack<PdfMatrix>									initMatrixStack	= new System.Collections.Generic.Stack<PdfMatrix>();
		/// <summary>
		/// Builds the root canvas for the page. For 90 and 270 degree rotations width and height
		/// are swapped, so a 612 by 792 rectangle rotated 90 gives a 792 by 612 canvas. The root is
		/// clipped to that size, and the counter stack starts with one zero counter for the page
		/// level.
		/// </summary>
		internal ReferenceSite( PdfRendererSettings settings, PdfStandardRectangle rectangle, int rotate)
									: base( null)
		{
			this.settings										= settings;
			
			canvasStack											= new System.Collections.Generic.Stack<Canvas>();

			Canvas canvas										= new Canvas();
			canvasStack.Push( canvas);

			if (rotate == 0 || rotate == 180 || rotate == -180)
			{
				width											= rectangle.Width;
				height											= rectangle.Height;
			}
			else
			{
				width											= rectangle.Height;
				height											= rectangle.Width;
			}
			canvas.Width										= width;
			canvas.Height										= height;
			canvas.Clip											= new System.Windows.Media.RectangleGeometry( new Rect( 0, 0, width, height));

			baseRenderingMatrix									= ToggleProject( rectangle.LLX, rectangle.LLY, rectangle.URX, rectangle.URY, rotate);
			// A separate PdfMatrix is built from the page matrix, so later reassignments of
			// baseRenderingMatrix leave the pattern anchor alone.
			baseInitRenderingMatrix								= new PdfMatrix( baseRenderingMatrix);
			currentCanvas										= canvas;
			color												= new byte[ 16384];

			counterStack										= new System.Collections.Generic.Stack<int []>();
			counterStack.Push( new int[1]);
			iconRect											= new Rect( 0, 0, width, height);
		}

		/// <summary>
		/// Returns the current top of the canvas stack. This is the page root only when every
		/// pushed clip, tile and mask canvas has been popped.
		/// </summary>
		internal Canvas Attach()
		{
			return canvasStack.Peek();
		}

		/// <summary>
		/// Builds the matrix from PDF page space, where y grows upward, to canvas space, where y
		/// grows downward, for the given rotation. Both scale factors stay 1, so one PDF unit maps
		/// to one canvas unit. A rotate value outside 0, ±90, ±180 and ±270 matches no case and
		/// returns the matrix as new PdfMatrix() creates it, with no flip or translation.
		/// </summary>
		internal PdfMatrix ToggleProject( double minProjectedX, double minProjectedY, double maxProjectedX, double maxProjectedY, int rotate)
		{
			double scaleX										= 1;
			double scaleY										= 1;
			PdfMatrix rotationMatrix							= new PdfMatrix();
			switch (rotate) 
			{
				// 90 and -270 are the same quarter turn and share a branch. The -1 y scale flips
				// the axis, and the translation is taken from the lower-left corner, meaning the
				// minimum x and y.
				case     90:
				case   -270:
					rotationMatrix.Rotate( 90);
					rotationMatrix.Scale( scaleX, -scaleY);
					rotationMatrix.Translate( -minProjectedX, -minProjectedY);
					break;
				// 270 and -90 rotate the other way and translate by the upper-right corner,
				// meaning the maximum x and y.
				case    270:
				case    -90:
					rotationMatrix.Rotate( -90);
					rotationMatrix.Scale( scaleX, -scaleY);
					rotationMatrix.Translate( -maxProjectedX, -maxProjectedY);
					break;
				case      0:
					//Y axis is flipped in PDF rendering.
					rotationMatrix.Translate( -minProjectedX, maxProjectedY);
					rotationMatrix.Scale( scaleX, -scaleY);
					break;
				case    180:
				case   -180:
					// A half turn mirrors x instead of y and translates by the maximum x and
					// minimum y.
					rotationMatrix.Scale( -scaleX, scaleY);
					rotationMatrix.Translate( -maxProjectedX, -minProjectedY);
					break;
			}
			return rotationMatrix;
		}

		/// <summary>Connect the context of this renderer to the specified graphics state.</summary>
		/// <param name="overrideState">Rendering state instance.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ConnectContext( PdfRenderingGraphicsState overrideState)
		{
			// Called when a graphics state is saved. A fresh zero counter is pushed, so clip
			// canvases opened from here on are counted at this level and popped by the matching
			// ToggleDrive.
			base.ConnectContext( overrideState);
			counterStack.Push( new int[1]);

			// Resetting loopState to startState makes the next callback start from startState
			// rather than from values left by this one.
			loopState											= startState;
		}
		/// <summary>Disconnect the context of this renderer from the specified rendering state</summary>
		/// <param name="overrideState">Graphics state instance.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ToggleDrive( PdfRenderingGraphicsState overrideState)
		{
			// Called on restore. It pops this level's counter and then pops that many canvases,
			// which drops the clips opened since the matching save. For example, a save followed
			// by two clip operations leaves the counter at 2, and the restore pops both clip
			// canvases.
			base.ToggleDrive( overrideState);
			//Remove unnecessary containers.
			//Get all container counts and remove.
			if (counterStack.Count > 0)
			{
				int [] arr										= counterStack.Pop();
				while (arr[0] > 0)
				{
					Canvas c									= canvasStack.Pop();
					--arr[0];
				}
			}
			
			// Peek throws if the stack is empty, so the counters must never allow more pops than
			// pushes. The clip bounds return to the full page and the text clip canvas is
			// forgotten.
			currentCanvas										= canvasStack.Peek();
			iconRect											= new Rect( 0, 0, width, height);
			softMaskCanvas										= null;
			loopState											= startState;
		}
		/// <summary>Restore graphics state arguments.</summary>
		/// <param name="overrideState">Graphics state instance.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void PublishFunction( PdfRenderingGraphicsState overrideState)
		{
			base.PublishFunction( overrideState);
			loopState											= startState;
		}
		/// <summary>Stroke the rendering path.</summary>
		/// <param name="path">Path to stroke.</param>
		/// <param name="overrideState">Graphics state instance.</param>
		/// <param name="evenOddRule">Use event-odd filing rule.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BatchBuildFunction( ExtensibleGraphicPath path, PdfRenderingGraphicsState overrideState, bool evenOddRule)
		{
			if (!settings.RenderGraphics)
				return;
			base.BatchBuildFunction( path, overrideState, evenOddRule);

			// The converted color fills bytes 0 to 2 of the buffer. Alpha is the stroke alpha
			// scaled to 0 to 255 with rounding, so 0.5 gives 128.
			loopState.ColorSpace.ConvertToRgb( loopState.Color, 0, color, 0);

			PdfMatrix pathMatrix								= new PdfMatrix( baseRenderingMatrix);
			pathMatrix.Multiply( loopState.CTM);
			// This local width hides the page width field, which is why the soft-mask branch
			// writes this.width.
			double width										= overrideState.LineWidth;
			double opScale										= BaseReflection.ClonePlugin( pathMatrix);
			// If the line width times ClonePlugin's value for the matrix is under 0.3, the
			// thickness becomes 1 divided by that value. For LineWidth 0.1 and a value of 2, the
			// product 0.2 is below 0.3, so width becomes 0.5.
			if (overrideState.LineWidth * opScale < 0.3)
				width											= 1 / opScale;

			System.Windows.Shapes.Path glyph					= PdfRenderingSurface.FreeBuilder( loopState.DisplayItem as GraphicPath, new PdfMatrix(), true, false, System.Windows.Media.FillRule.EvenOdd);
			glyph.Stroke										= new System.Windows.Media.SolidColorBrush( System.Windows.Media.Color.FromArgb( (byte)(overrideState.StrokeAlpha * 255 + 0.5), color[0], color[1], color[2]));
			glyph.StrokeThickness								= width;
			glyph.StrokeMiterLimit								= overrideState.MiterLimit;
			glyph.StrokeLineJoin								= PdfRenderingSurface.lineJoins[(int)overrideState.LineJoin];
			glyph.StrokeStartLineCap							= PdfRenderingSurface.lineCaps[(int)overrideState.LineCap];
			glyph.StrokeEndLineCap								= PdfRenderingSurface.lineCaps[(int)overrideState.LineCap];
			if (overrideState.DashPattern != null && overrideState.DashPattern.Length != 0)
			{
				// WPF measures dash arrays and the dash offset in multiples of StrokeThickness, so
				// each PDF dash length and the phase are divided by the width. A dash of 3 with
				// width 1.5 becomes 2.
				glyph.StrokeDashArray							= new System.Windows.Media.DoubleCollection( overrideState.DashPattern.Select( d => d / width));
				glyph.StrokeDashOffset							= overrideState.DashPhase / width;
				glyph.StrokeDashCap								= PdfRenderingSurface.lineCaps[(int)overrideState.LineCap];
			}
			glyph.RenderTransform								= new System.Windows.Media.MatrixTransform( pathMatrix.M11, pathMatrix.M12, pathMatrix.M21, pathMatrix.M22, pathMatrix.TX, pathMatrix.TY);

			// When the state's DetachProcess carries a Canvas, the shape goes into a full-page
			// canvas whose OpacityMask is that object as a WriteableBitmap, which SearchIcon
			// produces. The brush viewport turns Bounds x1,y1,x2,y2 into a position and size, so
			// 10,20,110,70 gives Rect(10,20,100,50).
			if (overrideState.DetachProcess != null && overrideState.DetachProcess.Canvas != null)
			{
				Canvas softMaskCanvas							= new Canvas();
				softMaskCanvas.Width							= this.width;
				softMaskCanvas.Height							= height;
				softMaskCanvas.Clip								= new System.Windows.Media.RectangleGeometry( new Rect( 0, 0, this.width, height));

				System.Windows.Media.ImageBrush brush			= new System.Windows.Media.ImageBrush();
				brush.ImageSource								= overrideState.DetachProcess.Canvas as WriteableBitmap;
				brush.Viewport									= new Rect( overrideState.DetachProcess.Bounds[0], overrideState.DetachProcess.Bounds[1], overrideState.DetachProcess.Bounds[2] - overrideState.DetachProcess.Bounds[0], overrideState.DetachProcess.Bounds[3] - overrideState.DetachProcess.Bounds[1]);

				brush.ViewportUnits								= System.Windows.Media.BrushMappingMode.Absolute;
				softMaskCanvas.OpacityMask						= brush;
				int result										= softMaskCanvas.Children.Add( glyph);
				int result2										= currentCanvas.Children.Add( softMaskCanvas);
				// The wrapper canvas is pinned to 0,0 of its parent, so the absolute mask viewport
				// lines up with page canvas coordinates.
				System.Windows.Controls.Canvas.SetLeft( softMaskCanvas, 0);
				System.Windows.Controls.Canvas.SetTop( softMaskCanvas, 0);
			}
			else
			{
				int result										= currentCanvas.Children.Add( glyph);
			}
			loopState											= startState;
		}
		/// <summary>Render filled path.</summary>
		/// <param name="path">Path to fill.</param>
		/// <param name="overrideState">Graphics state instance.</param>
		/// <param name="fillMode">Fill mode.</param>
		/// <param name="includeText">Include text rendering mode.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BuildGroup( ExtensibleGraphicPath path, PdfRenderingGraphicsState overrideState, PdfFillMode fillMode, bool includeText)
		{
			if (!settings.RenderGraphics && !includeText)
				return;
			if (!settings.RenderText && includeText)
				return;
			base.BuildGroup( path, overrideState, fillMode, includeText);

			loopState.ColorSpace.ConvertToRgb( loopState.Color, 0, color, 0);

			PdfMatrix pathMatrix								= new PdfMatrix( baseRenderingMatrix);
			pathMatrix.Multiply( loopState.CTM);

			// The fill rule comes from bit 1 of loopState.Flags. Flags 2 or 3 select fillRules[1],
			// and 0 or 1 select fillRules[0].
			System.Windows.Shapes.Path glyph					= PdfRenderingSurface.FreeBuilder( loopState.DisplayItem as GraphicPath, pathMatrix, false, true, PdfRenderingSurface.fillRules[((int)loopState.Flags >> 1) & 1]);

			glyph.Fill											= new System.Windows.Media.SolidColorBrush( System.Windows.Media.Color.FromArgb( (byte)(overrideState.FillAlpha * 255 + 0.5), color[0], color[1], color[2]));

			// The soft-mask wrapping here works the same way as in BatchBuildFunction.
			if (overrideState.DetachProcess != null && overrideState.DetachProcess.Canvas != null)
			{
				Canvas softMaskCanvas							= new Canvas();
				softMaskCanvas.Width							= width;
				softMaskCanvas.Height							= height;
				softMaskCanvas.Clip								= new System.Windows.Media.RectangleGeometry( new Rect( 0, 0, width, height));

				System.Windows.Media.ImageBrush brush			= new System.Windows.Media.ImageBrush();
				brush.ImageSource								= overrideState.DetachProcess.Canvas as WriteableBitmap;
				brush.Viewport									= new Rect( overrideState.DetachProcess.Bounds[0], overrideState.DetachProcess.Bounds[1], overrideState.DetachProcess.Bounds[2] - overrideState.DetachProcess.Bounds[0], overrideState.DetachProcess.Bounds[3] - overrideState.DetachProcess.Bounds[1]);

				brush.ViewportUnits								= System.Windows.Media.BrushMappingMode.Absolute;
				softMaskCanvas.OpacityMask						= brush;
				int result										= softMaskCanvas.Children.Add( glyph);
				int result2										= currentCanvas.Children.Add( softMaskCanvas);
				System.Windows.Controls.Canvas.SetLeft( softMaskCanvas, 0);
				System.Windows.Controls.Canvas.SetTop( softMaskCanvas, 0);
			}
			else
			{
				int result										= currentCanvas.Children.Add( glyph);
			}
			loopState											= startState;
		}
		/// <summary>Clip the path with current clipping path and set the specified path as new clipping path.</summary>
		/// <param name="path">Path to clip with.</param>
		/// <param name="overrideState">Graphics state instance.</param>
		/// <param name="fillMode">Fill mode.</param>
		/// <param name="includeText">Include text rendering mode.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ClearPane( ExtensibleGraphicPath path, PdfRenderingGraphicsState overrideState, PdfFillMode fillMode, bool includeText)
		{
			base.ClearPane( path, overrideState, fillMode, includeText);

			PdfMatrix pathMatrix								= new PdfMatrix( baseRenderingMatrix);
			pathMatrix.Multiply( loopState.CTM);

			System.Windows.Shapes.Path glyph					= PdfRenderingSurface.FreeBuilder( loopState.DisplayItem as GraphicPath, pathMatrix, false, true, PdfRenderingSurface.fillRules[((int)loopState.Flags >> 1) & 1]);
			iconRect											= glyph.Data.Bounds;

			// After the first text clip, further text clips are added to the existing text
			// canvas's Clip with a Union. Its Clip then covers every text clip glyph without
			// nesting one canvas per glyph.
			if (includeText && softMaskCanvas != null)
			{
				System.Windows.Media.CombinedGeometry intersect	= new System.Windows.Media.CombinedGeometry( System.Windows.Media.GeometryCombineMode.Union, softMaskCanvas.Clip, glyph.Data);
				softMaskCanvas.Clip								= intersect;
				iconRect										= intersect.Bounds;
			}
			else
			{
				// Counting the pushed canvas here is what lets ToggleDrive pop it when the state
				// is restored.
				counterStack.Peek()[0]++;
				Canvas canvas									= new Canvas();
				canvasStack.Push( canvas);
				canvas.Width									= width;
				canvas.Height									= height;
				canvas.Clip										= glyph.Data;
				int result										= currentCanvas.Children.Add( canvas);
				System.Windows.Controls.Canvas.SetLeft( canvas, 0);
				System.Windows.Controls.Canvas.SetTop( canvas, 0);
				currentCanvas									= canvas;
				if (includeText)
				{
					// Only the first text clip canvas is remembered, and later text clips at this
					// level merge into it.
					softMaskCanvas								= canvas;
				}
			}
			loopState											= startState;

		}
		/// <summary>Clip the icon.</summary>
		/// <param name="path">Path to clip.</param>
		/// <param name="overrideState">Graphics state instance.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ClearIcon( ExtensibleGraphicPath path, PdfRenderingGraphicsState overrideState)
		{
			base.ClearIcon( path, overrideState);

			counterStack.Peek()[0]++;
			Canvas canvas										= new Canvas();
			canvasStack.Push( canvas);
			canvas.Width										= width;
			canvas.Height										= height;

			PdfMatrix pathMatrix								= new PdfMatrix( baseRenderingMatrix);
			pathMatrix.Multiply( loopState.CTM);

			double scale										= pathMatrix.M11;
			// When M11 is below 0.0001, M12 is used instead. This covers a quarter turn, where M11
			// is 0, and also any negative M11.
			if (scale < 0.0001)
				scale											= pathMatrix.M12;
			double lineWidth									= Math.Abs( overrideState.LineWidth * scale);
			if (lineWidth < 1)
				lineWidth										= 1;

			System.Windows.Shapes.Path glyph					= PdfRenderingSurface.FreeBuilder( loopState.DisplayItem as GraphicPath, pathMatrix, true, false, System.Windows.Media.FillRule.EvenOdd);
			System.Windows.Media.Pen pen						= new System.Windows.Media.Pen();
			pen.Thickness										= lineWidth;
			pen.MiterLimit										= overrideState.MiterLimit;
			pen.LineJoin										= PdfRenderingSurface.lineJoins[(int)overrideState.LineJoin];
			pen.StartLineCap									= PdfRenderingSurface.lineCaps[(int)overrideState.LineCap];
			pen.EndLineCap										= PdfRenderingSurface.lineCaps[(int)overrideState.LineCap];
			if (overrideState.DashPattern != null)
			{
				// An empty dash pattern leaves the pen solid, like a null one.
				if (overrideState.DashPattern.Length != 0)
				{
					pen.DashStyle								= new System.Windows.Media.DashStyle( overrideState.DashPattern, overrideState.DashPhase);
					pen.DashCap									= PdfRenderingSurface.lineCaps[(int)overrideState.LineCap];
				}//Else default Solid dash.
			}
			System.Windows.Media.PathGeometry outline			= glyph.Data.GetWidenedPathGeometry( pen);
			canvas.Clip											= outline;
			iconRect											= outline.Bounds;
			int result											= currentCanvas.Children.Add( canvas);
			System.Windows.Controls.Canvas.SetLeft( canvas, 0);
			System.Windows.Controls.Canvas.SetTop( canvas, 0);
			currentCanvas										= canvas;
			loopState											= startState;

		}
		/// <summary>Render shading.</summary>
		/// <param name="shading">Shading to render.</param>
		/// <param name="overrideState">Rendering state.</param>
		/// <param name="clipToBounds">Clip rendering path to <b>BBox</b> of the shading if set to <b>true</b>.</param>
		/// <param name="calcBounds">Calculate bounds of the shading if set to <b>true</b>.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ClearPath( GraphicShading shading, PdfRenderingGraphicsState overrideState, bool clipToBounds, bool calcBounds)
		{
			if (!settings.RenderGraphics)
				return;

			base.ClearPath( shading, overrideState, clipToBounds, calcBounds);

			// A shading without a color space returns before anything is drawn and without
			// resetting loopState.
			if (shading.ColorSpace == null)
				return;

			//Calculate rendering surface.
			PdfMatrix shadingMatrix								= new PdfMatrix( baseRenderingMatrix);
			shadingMatrix.Multiply( shading.CTM);
			BoundingBox rsRect									= new BoundingBox( iconRect.Left, iconRect.Top, iconRect.Right, iconRect.Bottom);
			byte[] rgbColor										= null;
			if (shading.UseBackground)
			{
				rgbColor										= new byte[3];
				shading.ColorSpace.ConvertToRgb( shading.Background, 0, rgbColor, 0);
			}
			//Bounding box constraint.
			//Compare with shading's Bbox.
			if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				double[] bbox									= shadingMatrix.TransformRectangle( shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				BoundingBox bboxRect							= new BoundingBox( bbox[0], bbox[1], bbox[2], bbox[3]);
				rsRect											= BoundingBox.Intersect( rsRect, bboxRect);
				if (rsRect.Width == 0 || rsRect.Height == 0)
					return;

			}
			//Only render visible part in the viewport.
			PdfMatrix shiftMatrix								= PdfMatrix.TranslatedMatrix( -rsRect.X1, -rsRect.Y1);
			double[] shiftOrigin								= shiftMatrix.TransformRectangle( rsRect.X1, rsRect.Y1, rsRect.X2, rsRect.Y2);
			//Create a surface offset to shifted origin.
			BoundingBox rsShiftedRect							= new BoundingBox( shiftOrigin[0], shiftOrigin[1], shiftOrigin[2], shiftOrigin[3]);
			MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface rs
																= new MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface( rsShiftedRect.Width, rsShiftedRect.Height); //Create surface.
			shiftMatrix.Multiply( shadingMatrix);

			if (rgbColor != null)
			{
				// Packs an opaque ARGB int, so RGB 255,128,0 becomes 0xFFFF8000. Stored
				// little-endian, each int reads as bytes B,G,R,A, which is the Bgra32 layout used
				// when writing the pixels.
				int rgb										= unchecked((int) 0xFF000000) | (rgbColor[0] << 16) | (rgbColor[1] << 8) | rgbColor[2];
				for (int i = 0; i < rs.Bitmap.Length; i++)
					rs.Bitmap[i]								= rgb;
			}

			// The shading type is read from the dictionary with a default of 0. Any type outside 1
			// to 5, including that default, calls no ActionTree method, leaving the surface blank
			// or filled with the background.
			int shadingType										= (int)shading.CosShading.GetKeyValueAsNumber( PdfNames.ShadingType, 0);
			switch (shadingType)
			{
				case 1:
					ActionTree.FreeBuilder( shading, rs, shiftMatrix, (int)(loopState.Alpha * 255 + 0.5), 0);
					break;
				case 2:
					ActionTree.LoadDisk( shading, rs, shiftMatrix, (int)(loopState.Alpha * 255 + 0.5), 0);
					break;
				case 3:
					ActionTree.CleanDevice( shading, rs, shiftMatrix, (int)(loopState.Alpha * 255 + 0.5), 0);
					break;
				case 4:
					ActionTree.DetachVector( shading, rs, shiftMatrix, (int)(loopState.Alpha * 255 + 0.5), 0);
					break;
				case 5:
					ActionTree.CloneCondition( shading, rs, shiftMatrix, (int)(loopState.Alpha * 255 + 0.5), 0);
					break;
			}

			//Render the surface.
			WriteableBitmap bm									= null;
			Int32Rect rect										= new Int32Rect( 0, 0, rsShiftedRect.Width, rsShiftedRect.Height);

			bm													= new WriteableBitmap( rsShiftedRect.Width, rsShiftedRect.Height, 96, 96, System.Windows.Media.PixelFormats.Bgra32, null);

			// Each row is the surface width times 4 bytes, one int per pixel.
			bm.WritePixels( rect, rs.Bitmap, rsShiftedRect.Width * 4, 0);

			System.Windows.Controls.Image img					= new System.Windows.Controls.Image();
			img.Source											= bm;
			int result											= currentCanvas.Children.Add( img);

			System.Windows.Controls.Canvas.SetLeft( img, rsRect.X1);
			System.Windows.Controls.Canvas.SetTop( img, rsRect.Y1);
			loopState											= startState;
		}
		/// <summary>Render bitmap image.</summary>
		/// <param name="image">Image to render.</param>
		/// <param name="overrideState">Graphics state instance.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void QuoteVector( GraphicImage image, PdfRenderingGraphicsState overrideState)
		{
			if (!settings.RenderImages)
				return;

			base.QuoteVector( image, overrideState); //Call base state manipulation methods.
			PdfMatrix imageMatrix								= new PdfMatrix( baseRenderingMatrix);
			imageMatrix.Multiply( loopState.CTM);

			MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface rs
																= image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
			PdfImageStream imgStrm								= rs.VisualImage.ImageStream as PdfImageStream;
			WriteableBitmap bm									= null;
			Int32Rect rect										= new Int32Rect( 0, 0, image.Image.Width, image.Image.Height);
			if (imgStrm.Strips[0].Length == rs.Width * rs.Height * 4)
			{
				//Create ARGB image.
				bm												= new WriteableBitmap( image.Image.Width, image.Image.Height, 96, 96, System.Windows.Media.PixelFormats.Bgra32, null);
				bm.WritePixels( rect, imgStrm.Strips[0], image.Image.Width * 4, 0);
			}
			else
			{
				if (rs.VisualImage.Palette == null)
				{
					bm											= new WriteableBitmap( image.Image.Width, image.Image.Height, 96, 96, System.Windows.Media.PixelFormats.Rgb24, null);
					bm.WritePixels( rect, imgStrm.Strips[0], image.Image.Width * 3, 0);
				}
				else
				{
					int scansize								= 0;
					int colorCount								= 0;
					System.Windows.Media.PixelFormat pixelFormat= System.Windows.Media.PixelFormats.Default;
					switch (rs.VisualImage.BitsPerComponent)
					{
						case 1:
							// Rows of indexed data are packed to whole bytes. At 1 bit per
							// component, a 10-pixel row takes (10+7)/8 = 2 bytes.
							scansize							= (image.Image.Width + 7) / 8;
							colorCount							= 2;
							pixelFormat							= System.Windows.Media.PixelFormats.Indexed1;
							break;
						case 2:
							scansize							= (image.Image.Width + 3) / 4;
							colorCount							= 4;
							pixelFormat							= System.Windows.Media.PixelFormats.Indexed2;
							break;
						case 4:
							scansize							= (image.Image.Width + 1) / 2;
							colorCount							= 16;
							pixelFormat							= System.Windows.Media.PixelFormats.Indexed4;
							break;
						case 8:
							scansize							= image.Image.Width;
							colorCount							= 256;
							pixelFormat							= System.Windows.Media.PixelFormats.Indexed8;
							break;
					}

					// Any BitsPerComponent other than 1, 2, 4 or 8 leaves scansize at 0, so no
					// bitmap is created and the Image has no source.
					if (scansize != 0)
					{
						System.Collections.Generic.List<System.Windows.Media.Color> colors
																= new System.Collections.Generic.List<System.Windows.Media.Color>();
						for (int i = 0; i < colorCount; i++)
						{
							// Palette entries are 4 bytes each, read in the order red, green,
							// blue, alpha and passed to FromArgb with alpha first.
							colors.Add( System.Windows.Media.Color.FromArgb( rs.VisualImage.Palette[i * 4 + 3], rs.VisualImage.Palette[i * 4], rs.VisualImage.Palette[i * 4 + 1], rs.VisualImage.Palette[i * 4 + 2]));
						}
						System.Windows.Media.Imaging.BitmapPalette palette	= new System.Windows.Media.Imaging.BitmapPalette( colors);
						bm										= new WriteableBitmap( image.Image.Width, image.Image.Height, 96, 96, pixelFormat, palette);
						bm.WritePixels( rect, imgStrm.Strips[0], scansize, 0);
					}
				}
			}
			System.Windows.Controls.Image wpfImage				= new System.Windows.Controls.Image();
			wpfImage.Source										= bm;
			wpfImage.Opacity									= overrideState.FillAlpha;
			// Maps the bitmap's pixel grid onto the PDF unit square with y flipped. Pixel 0,0 goes
			// to 0,1 and pixel width,height goes to 1,0, so for a 200×100 image pixel 200,100
			// lands at 200/200 = 1 and -100/100 + 1 = 0. The combined matrix then places that
			// square on the page.
			PdfMatrix scaleMatrix								= new PdfMatrix( 1.0 / image.Image.Width, 0, 0, -1.0 / image.Image.Height, 0, 1);
			imageMatrix.Multiply( scaleMatrix);
			wpfImage.RenderTransform 							= new System.Windows.Media.MatrixTransform( imageMatrix.M11, imageMatrix.M12, imageMatrix.M21, imageMatrix.M22, imageMatrix.TX, imageMatrix.TY);
			int result											= currentCanvas.Children.Add( wpfImage);
			loopState											= startState;
		}
		/// <summary>Render bit mask as an image.</summary>
		/// <param name="mask">Mask to render.</param>
		/// <param name="overrideState">Graphics state instance.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DeployDirectory( GraphicImage mask, PdfRenderingGraphicsState overrideState)
		{
			if (!settings.RenderImages)
				return;
			base.DeployDirectory( mask, overrideState);
			PdfMatrix imageMatrix								= new PdfMatrix( baseRenderingMatrix);
			imageMatrix.Multiply( loopState.CTM);
			//Convert color to rgb.
			loopState.ColorSpace.ConvertToRgb( loopState.Color, 0, color, 0);
			PdfImageStream imgStrm								= (mask.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface).VisualImage.ImageStream as PdfImageStream;
			WriteableBitmap bm									= null;
			Int32Rect rect										= new Int32Rect( 0, 0, mask.Image.Width, mask.Image.Height);
			System.Windows.Media.Imaging.BitmapPalette palette	= new System.Windows.Media.Imaging.BitmapPalette( new System.Collections.Generic.List<System.Windows.Media.Color>() { System.Windows.Media.Color.FromArgb( 0, 255, 255, 255), System.Windows.Media.Color.FromArgb( 255, color[0], color[1], color[2]) });
			bm													= new WriteableBitmap( mask.Image.Width, mask.Image.Height, 96, 96, System.Windows.Media.PixelFormats.Indexed1, palette);
			bm.WritePixels( rect, imgStrm.Strips[0], (mask.Image.Width + 7) / 8, 0);
			
			System.Windows.Controls.Image wpfImage				= new System.Windows.Controls.Image();
			wpfImage.Source										= bm;
			wpfImage.Opacity									= overrideState.FillAlpha;
			PdfMatrix scaleMatrix								= new PdfMatrix( 1.0 / mask.Image.Width, 0, 0, -1.0 / mask.Image.Height, 0, 1);
			imageMatrix.Multiply( scaleMatrix);
			wpfImage.RenderTransform 							= new System.Windows.Media.MatrixTransform( imageMatrix.M11, imageMatrix.M12, imageMatrix.M21, imageMatrix.M22, imageMatrix.TX, imageMatrix.TY);
			int result											= currentCanvas.Children.Add( wpfImage);
			loopState											= startState;
		}
		/// <summary>Begin to process pattern.</summary>
		/// <param name="pattern">Tiling pattern.</param>
		/// <param name="overrideState">Graphics state instance.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ExtractToolbar( GraphicPattern pattern, PdfRenderingGraphicsState overrideState)
		{
			base.ExtractToolbar( pattern, overrideState); //Call base state manipulation methods.

			XamlCanvasState xamlSt								= new XamlCanvasState();
			xamlSt.QVRenderingMatrix							= baseRenderingMatrix;
			currentCanvas.Tag									= xamlSt;

			//Need bounding box for pattern to be translated to surface.
			PdfMatrix ptnRenderingMatrix						= new PdfMatrix( pattern.Matrix );
			ptnRenderingMatrix.Multiply( baseRenderingMatrix ); //Use nested rendering state unit matrices.

			//Arrive at surface boundaries.
			double [] bbox										= pattern.Bbox;
			// The tile size is the pattern BBox mapped through the pattern and page matrices, then
			// shifted to start at 0,0. A mapped box from 50,30 to 80,70 becomes 0,0 to 30,40.
			double [] arriveAtBbox								= ptnRenderingMatrix.TransformRectangle( bbox[0], bbox[1], bbox[2], bbox[3] );
			arriveAtBbox[2]										-= arriveAtBbox[0];
			arriveAtBbox[0]										= 0;
			arriveAtBbox[3]										-= arriveAtBbox[1];
			arriveAtBbox[1]										= 0;

			//Arrive at tile positions.
			//This matrix will be used rendering content inside the tile by adjusting origins and scale.
			bbox												= pattern.Matrix.TransformRectangle( bbox[0], bbox[1], bbox[2], bbox[3] ); //Get the selection area.
			// The same BBox is mapped separately to get its page position, which
			// CalculateTileMatrix maps onto the tile's 0,0 origin.
			bbox												= baseRenderingMatrix.TransformRectangle( bbox[0], bbox[1], bbox[2], bbox[3] ); //Transform to the expected context.

			PdfMatrix tileMatrix								= CalculateTileMatrix( bbox, arriveAtBbox ); //Calculate manipulations so that tile dimensions can fit in exactly to the viewport.
			tileMatrix.Multiply( baseRenderingMatrix );

			int tileWidth										= (int) (arriveAtBbox[2] - arriveAtBbox[0] + 0.5);
			int tileHeight										= (int) (arriveAtBbox[3] - arriveAtBbox[1] + 0.5);

			var tileCanvas										= new Canvas();
			canvasStack.Push( tileCanvas );
			tileCanvas.Width									= tileWidth ;
			tileCanvas.Height									= tileHeight;
			tileCanvas.Clip										= new System.Windows.Media.RectangleGeometry( new Rect( 0, 0, tileWidth, tileHeight ) );
			currentCanvas										= tileCanvas;

			// Until EnableComponent runs, all content is drawn through the tile matrix, so it
			// lands inside the tile canvas.
			baseRenderingMatrix									= tileMatrix;

			loopState											= startState;
		}
		/// <summary>Calculate tiling properties for exact fit in render surface.</summary>
		/// <param name="logicalSource">Logical source area.</param>
		/// <param name="logicalDest">Logical destination area.</param>
		/// <returns>Properties to reposition and resize tiles in the rendering surface.</returns>
		private PdfMatrix CalculateTileMatrix( double [] logicalSource, double [] logicalDest )
		{
			int llx												= 0;
			int lly												= 1;
			int ltx												= 2;
			int lty												= 3;
			PdfMatrix m											= new PdfMatrix();
			double width										= (logicalSource[llx] - logicalSource[ltx]);
			m.M11												= Math.Abs( width ) < 0.001f ? 1 : (logicalDest[llx] - logicalDest[ltx]) / width;
			double height										= (logicalSource[lly] - logicalSource[lty]);
			m.M22												= Math.Abs( height ) < 0.001f ? 1 : (logicalDest[lly] - logicalDest[lty]) / height;
			m.TX												= logicalDest[llx] - logicalSource[llx] * m.M11;
			m.TY												= logicalDest[lly] - logicalSource[lly] * m.M22;
			m.M12												= 0;
			m.M21												= 0;
			return m;
		}
		/// <summary>End processing pattern.</summary>
		/// <param name="pattern">Pattern to finish process.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EnableComponent( GraphicPattern pattern)
		{
			base.EnableComponent( pattern); //Call base state manipulation methods.
			//Pop old surface.
			pattern.Canvas										= canvasStack.Pop();
			currentCanvas										= canvasStack.Peek();
			//Restore to previous settings.
			XamlCanvasState state								= (XamlCanvasState)(currentCanvas.Tag);
			baseRenderingMatrix									= state.QVRenderingMatrix;
			loopState											= startState;
		}
		/// <summary>Fill path with the specified color pattern.</summary>
		/// <param name="path">Path to fill.</param>
		/// <param name="overrideState">Rendering state instance.</param>
		/// <param name="matrix">Rendering matrix.</param>
		/// <param name="stroke">Path to stroke if set to <b>true</b>.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CloseEditor( ExtensibleGraphicPath path, PdfRenderingGraphicsState overrideState, PdfMatrix matrix, bool stroke)
		{
			if (!settings.RenderGraphics)
				return;

			base.CloseEditor( path, overrideState, matrix, stroke); //Call base state manipulation methods.

			GraphicPattern pattern								= stroke ? overrideState.StrokePattern : overrideState.FillPattern;

			//Use bounding box of the current clip.
			BoundingBox bbox									= new BoundingBox( iconRect.Left, iconRect.Top, iconRect.Right, iconRect.Bottom);
			if (bbox.Width <= 0 || bbox.Height <= 0)
				return;

			//Calculate pattern dimensions, logical viewport region and origins.
			PdfMatrix patternMatrix								= new PdfMatrix( baseInitRenderingMatrix);
			patternMatrix.Multiply( pattern.Matrix );

			bool preserve										= false;

			// The grid is positioned in whole canvas pixels when the BBox starts at the origin and
			// equals one step, and the matrix is scaled or turned 90 degrees.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
				if (patternMatrix.IsScaled() || patternMatrix.Is90Rotated())
					preserve										= true;

			double [] arriveAtBbox								= patternMatrix.TransformRectangle( pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double deltaX										= arriveAtBbox[2] - arriveAtBbox[0];
			double deltaY										= arriveAtBbox[3] - arriveAtBbox[1];
			// Tile sizes round up and are at least 1 pixel.
			int tileWidth										= (int) Math.Ceiling( arriveAtBbox[2] - arriveAtBbox[0] );
			int tileHeight										= (int) Math.Ceiling( arriveAtBbox[3] - arriveAtBbox[1] );
			if (tileWidth == 0)
				tileWidth										= 1;

			if (tileHeight == 0)
				tileHeight										= 1;
			//Tile arrangement with full coverage rectangle.
			PdfMatrix inversePatternMatrix						= new PdfMatrix( patternMatrix );
			inversePatternMatrix.Invert();
			// The clip bounds are mapped back into pattern space to find the first and last tile
			// indices that touch them. With XStep 10, BBox 0 to 10 and clip x from 25 to 47,
			// startX = floor(15/10) = 1 and endX = ceil(47/10) = 5.
			double [] arriveAtTransformedBbox					= inversePatternMatrix.TransformRectangle( bbox.X1, bbox.Y1, bbox.X2, bbox.Y2 );
			int startX											= (int) Math.Floor( ( arriveAtTransformedBbox[0] - pattern.Bbox[2])/ pattern.XStep );
			int endX											= (int) Math.Ceiling( ( arriveAtTransformedBbox[2] - pattern.Bbox[0])/ pattern.XStep );
			int startY											= (int) Math.Floor( ( arriveAtTransformedBbox[1] - pattern.Bbox[3])/ pattern.YStep );
			int endY											= (int) Math.Ceiling( ( arriveAtTransformedBbox[3] - pattern.Bbox[1])/ pattern.YStep );
			//Hack for rectangles.
			//Just consider unit squares and rotation of 90 deg.
			if (preserve)
			{
				int tx											= (int) Math.Round( patternMatrix.TX );
				int ty											= (int) Math.Round( patternMatrix.TY );
				// Integer division truncates toward zero, and the decrement turns it into floor
				// for points left of the origin. For X1 = -5, tx = 0 and tileWidth 10, startX is 0
				// and then -1.
				startX											= (bbox.X1 - tx)/ tileWidth;
				if (bbox.X1 < tx)
					startX--;

				endX											= (bbox.X2 - tx)/ tileWidth;
				if (bbox.X2 <= tx)
					endX--;

				startY											= (bbox.Y1 - ty)/ tileHeight;
				if (bbox.Y1 < ty)
					startY--;

				endY											= (bbox.Y2 - ty)/ tileHeight;
				if (bbox.Y2 <= ty)
					endY--;
			}
			//Add one more tile to ensure it is covered.
			int left											= (int)(patternMatrix.TX + startX * deltaX + 0.5);
			if (left > bbox.X1)
					startX--;

			int top												= (int)(patternMatrix.TY + startY * deltaY + 0.5);
			if (top > bbox.Y1)
					startY--;

			// Only the preserved case recomputes left and top after the extra tile, moving the
			// rectangle origin to the new start index.
			if (preserve)
			{
				left											= (int)(patternMatrix.TX + startX * deltaX + 0.5);
				top												= (int)(patternMatrix.TY + startY * deltaY + 0.5);
			}
			// The rectangle spans whole tiles. With startX 1, endX 5 and tileWidth 10, it is 50
			// wide.
			int width											= (endX - startX + 1) * tileWidth;
			int height											= (endY - startY + 1) * tileHeight;

			if (width > 0 && height > 0)
			{
				System.Windows.Media.VisualBrush tilingPatternBrush
																= new System.Windows.Media.VisualBrush( (Canvas)pattern.Canvas);
				// The Viewbox and Viewport both measure deltaX by deltaY in absolute units, so the
				// tile canvas repeats at 1:1 scale every mapped step. deltaX and deltaY are
				// unrounded, unlike tileWidth and tileHeight.
				tilingPatternBrush.Viewbox						= new Rect( 0, 0, deltaX, deltaY);
				tilingPatternBrush.ViewboxUnits					= System.Windows.Media.BrushMappingMode.Absolute;
				tilingPatternBrush.Viewport						= new Rect( 0, 0, deltaX, deltaY);
				tilingPatternBrush.ViewportUnits				= System.Windows.Media.BrushMappingMode.Absolute;
				tilingPatternBrush.TileMode						= System.Windows.Media.TileMode.Tile;

				System.Windows.Shapes.Rectangle clip			= new System.Windows.Shapes.Rectangle();
				clip.Width										= width;
				clip.Height										= height;

				System.Windows.Controls.Canvas.SetLeft( clip, left );
				System.Windows.Controls.Canvas.SetTop( clip, top);

				clip.Fill										= tilingPatternBrush;

				int result										= currentCanvas.Children.Add( clip);
			}
			loopState											= startState;
		}
		/// <summary>Prepare the Pdf page canvas.</summary>
		/// <param name="box">Canvas bounding box coordinates.</param>
		/// <param name="overrideState">Graphics state instance.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SaveTreeNode( double[] box, PdfRenderingGraphicsState overrideState)
		{
			if (overrideState.DetachProcess == null)
				return;

			base.SaveTreeNode( box, overrideState); //Call base state manipulation methods.
			//Use the bbox to determine the bounds of the soft mask.

			XamlCanvasState state								= new XamlCanvasState();
			state.QVRenderingMatrix								= baseRenderingMatrix;
			initMatrixStack.Push( baseInitRenderingMatrix);
			currentCanvas.Tag									= state;

			object [] values									= loopState.DisplayItem as object [];
			GraphicSoftMask mask								= values[0] as GraphicSoftMask;
			double [] rect										= values[1] as double [];
			double llx											= Math.Min( rect[0], rect[2]);
			double rtx											= Math.Max( rect[0], rect[2]);
			double lly											= Math.Min( rect[1], rect[3]);
			double rty											= Math.Max( rect[1], rect[3]);
			PdfPoint llxlly										= new PdfPoint( llx, lly);
			PdfPoint rtxlly										= new PdfPoint( rtx, lly);
			PdfPoint llxrty										= new PdfPoint( llx, rty);
			PdfPoint rtxrty										= new PdfPoint( rtx, rty);
			llxlly												= loopState.CTM.TransformPoint( llxlly);
			rtxlly												= loopState.CTM.TransformPoint( rtxlly);
			llxrty												= loopState.CTM.TransformPoint( llxrty);
			rtxrty												= loopState.CTM.TransformPoint( rtxrty);

			llxlly												= baseRenderingMatrix.TransformPoint( llxlly);
			rtxlly												= baseRenderingMatrix.TransformPoint( rtxlly);
			llxrty												= baseRenderingMatrix.TransformPoint( llxrty);
			rtxrty												= baseRenderingMatrix.TransformPoint( rtxrty);
			llx													= Math.Min( Math.Min( llxlly.X, rtxlly.X), Math.Min( llxrty.X, rtxrty.X));
			lly													= Math.Min( Math.Min( llxlly.Y, rtxlly.Y), Math.Min( llxrty.Y, rtxrty.Y));
			rtx													= Math.Max( Math.Max( llxlly.X, rtxlly.X), Math.Max( llxrty.X, rtxrty.X));
			rty													= Math.Max( Math.Max( llxlly.Y, rtxlly.Y), Math.Max( llxrty.Y, rtxrty.Y));
			//We ignore non-uniform scaling and shears.
			BoundingBox mBbox									= new BoundingBox( llx, lly, rtx, rty);
			Canvas canvas										= new Canvas();
			//Replace WPF canvas rendering with isolated canvas.
			canvasStack.Push( canvas);
			canvas.Width										= mBbox.Width;
			canvas.Height										= mBbox.Height;
			canvas.Clip											= new System.Windows.Media.RectangleGeometry( new Rect( 0, 0, mBbox.Width, mBbox.Height));
			currentCanvas										= canvas;
			// The matrices are shifted by minus the bounds' corner, so group content drawn there
			// lands at canvas 0,0. Zero-sized bounds leave mask.Canvas unset and the matrices
			// unshifted.
			if (mBbox.Width > 0 && mBbox.Height > 0)
			{
				mask.Canvas										= canvas;
				mask.Bounds										= new int [] { mBbox.X1, mBbox.Y1, mBbox.X2, mBbox.Y2};
				//Use relative ctm to the soft mask layer.
				baseRenderingMatrix								= new PdfMatrix( baseRenderingMatrix );
				baseRenderingMatrix.TX							-= mBbox.X1;
				baseRenderingMatrix.TY							-= mBbox.Y1;
				baseInitRenderingMatrix							= new PdfMatrix( baseRenderingMatrix);
			}
			//Apply backdrop as a luminosity mask.
			if (mask.Luminosity)
			{
				//Handle if backdrop is not available.
				if (mask.Canvas != null)
				{
					MivaFen.Graphics.PdfColorSpace maskCs	= ((mask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace);
					if (maskCs == null)
						maskCs									= new PdfGrayColorSpace();

					byte[] rgbCol								= new byte[3];
					maskCs.ConvertToRgb( mask.BackdropColor, 0, rgbCol, 0);
					currentCanvas.Background					= new System.Windows.Media.SolidColorBrush( System.Windows.Media.Color.FromArgb( 255, rgbCol[0], rgbCol[1], rgbCol[2]));
				}
			}
			loopState											= startState;
		}
		/// <summary>Create bitmap if a soft mask is rendered.</summary>
		/// <param name="overrideState">Graphics state instance.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SearchIcon( PdfRenderingGraphicsState overrideState)
		{
			if (overrideState.DetachProcess == null)
				return;

			base.SearchIcon( overrideState);
			canvasStack.Pop();
			currentCanvas										= canvasStack.Peek();
			XamlCanvasState state								= (XamlCanvasState)(currentCanvas.Tag);
			baseRenderingMatrix									= state.QVRenderingMatrix;
			baseInitRenderingMatrix								= initMatrixStack.Pop();

			//Convert canvas to bitmap.
			if (overrideState.DetachProcess.Canvas != null)
			{
				Canvas maskCanvas								= overrideState.DetachProcess.Canvas as Canvas;
				
				int width										= (int) (maskCanvas.Width + 0.5);
				int height										= (int) (maskCanvas.Height + 0.5);
				System.Windows.Media.Imaging.RenderTargetBitmap bitmap	= new System.Windows.Media.Imaging.RenderTargetBitmap( width, height, 96, 96, System.Windows.Media.PixelFormats.Default);
				// The mask canvas was never added to a visual tree, so Measure, Arrange and
				// UpdateLayout must run before Render to give it a layout.
				maskCanvas.Measure( new System.Windows.Size( width, height));
				maskCanvas.Arrange( new Rect( 0, 0, width, height));
				maskCanvas.UpdateLayout();
				bitmap.Render( maskCanvas);
				System.Windows.Media.Imaging.WriteableBitmap bitmap2	= new System.Windows.Media.Imaging.WriteableBitmap( width, height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32, null);
				bitmap2.Lock();
				// The copy goes straight into the locked back buffer, sized as stride times pixel
				// height. AddDirtyRect marks the whole bitmap changed before Unlock.
				bitmap.CopyPixels( new Int32Rect( 0, 0, width, height), bitmap2.BackBuffer, bitmap2.BackBufferStride * bitmap2.PixelHeight, bitmap2.BackBufferStride);
				bitmap2.AddDirtyRect( new Int32Rect( 0, 0, width, height));
				bitmap2.Unlock();
				//Use the average of the color channels as alpha.
				if (overrideState.DetachProcess.Luminosity)
				{
					byte [] bgr										= new byte[width * height * 4] ;
					bitmap2.CopyPixels( bgr, width * 4, 0);
					for (int i = 0; i < bgr.Length; i += 4)
					{
						bgr[i+ 3]									= (byte) ((int) (bgr[i] + bgr[i + 1] + bgr[i + 2]) / 3);
					}
					bitmap2.WritePixels( new Int32Rect( 0, 0, width, height), bgr, width * 4, 0);
				}
				// Each distinct alpha goes through the transfer function once and is cached in
				// alphaMap. A function result of 0.25 is stored as 0.25×255 + 0.5, which truncates
				// to 64.
				if (overrideState.DetachProcess.TransferFunction != null)
				{
					System.Collections.Generic.Dictionary<byte,byte> alphaMap
																= new System.Collections.Generic.Dictionary<byte, byte>();
					PdfFunction func							= overrideState.DetachProcess.TransferFunction;
					double [] values							= new double[1];
					double [] newValues							= null;
					
					byte [] bgr										= new byte[width * height * 4] ;
					bitmap2.CopyPixels( bgr, width * 4, 0);
					for (int i = 0; i < bgr.Length; i += 4)
					{
						if (alphaMap.ContainsKey( bgr[i + 3] ))
							bgr[i + 3]								= alphaMap[bgr[i + 3]];
						else
						{
							byte alpha								= bgr[i + 3];
							values[0]								= bgr[i + 3]/ 255.0 ;
							newValues								= func.Calculate( values);
							bgr[i + 3]								= (byte) (newValues[0] * 255.0 + 0.5);
							alphaMap[alpha]							= bgr[i + 3];
						}
					}
					bitmap2.WritePixels( new Int32Rect( 0, 0, width, height), bgr, width * 4, 0);
				}

				overrideState.DetachProcess.Canvas				= bitmap2;
			}
			loopState											= startState;
		}
		/// <summary>Restore graphics <b>state arguments</b> from the graphics <b>state stack</b> and apply.</summary>
		/// <param name="overrideState">Graphics state instance.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void IncreaseTemplate( PdfRenderingGraphicsState overrideState)
		{
			base.IncreaseTemplate( overrideState);
			loopState											= startState;
		}
		/// <summary>Render transparency group.</summary>
		/// <param name="activeBounds">Bounding box of the group.</param>
		/// <param name="glyphBounds">Bounding box of the group glyph.</param>
		/// <param name="overrideState">Graphics state instance.</param>
		/// <param name="transparencyGroup">Transparency group to render.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ViewTemplate( double[] activeBounds, double[] glyphBounds, PdfRenderingGraphicsState overrideState, PdfTransparencyGroup transparencyGroup)
		{
			base.ViewTemplate( activeBounds, glyphBounds, overrideState, transparencyGroup);
			loopState											= startState;
		}
		/// <summary>Render transparency group component.</summary>
		/// <param name="overrideState">Graphics state instance.</param>
		/// <param name="transparencyGroup">Transparency group XObject.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SelectComponent( PdfRenderingGraphicsState overrideState, PdfTransparencyGroup transparencyGroup)
		{
			base.SelectComponent( overrideState, transparencyGroup);
			loopState											= startState;
		}
		/// <summary>
		/// Renders a WPF element to a BMP file. dpiX and dpiY act as scale factors on the element's
		/// Width and Height, so a 600 by 800 element at 1.5 gives a 900 by 1200 bitmap. The same
		/// factors go into a LayoutTransform before UpdateLayout, while the RenderTargetBitmap
		/// itself stays at 96 dpi.
		/// </summary>
		internal static void DetachTreeNode( System.Windows.FrameworkElement source, double dpiX, double dpiY, string outputPath)
		{
			int width											= (int) (dpiX * source.Width + 0.5);
			int height											= (int) (dpiY * source.Height + 0.5);
			System.Windows.Media.Imaging.RenderTargetBitmap bitmap	= new System.Windows.Media.Imaging.RenderTargetBitmap( width, height, 96, 96, System.Windows.Media.PixelFormats.Default);
			source.Measure( new System.Windows.Size( width, height));
			source.Arrange( new Rect( 0, 0, width, height));
			source.LayoutTransform								= new System.Windows.Media.ScaleTransform( dpiX, dpiY);
			source.UpdateLayout();
			bitmap.Render( source);
			//Export as BMP.
			System.Windows.Media.Imaging.BitmapFrame frame		= System.Windows.Media.Imaging.BitmapFrame.Create( bitmap );
			System.Windows.Media.Imaging.BmpBitmapEncoder encoder	= new System.Windows.Media.Imaging.BmpBitmapEncoder();
			encoder.Frames.Add( frame );
			// File.Create overwrites any existing file at outputPath. The stream is flushed and
			// closed after the encoder writes the single frame.
			System.IO.FileStream outputFile						= System.IO.File.Create( outputPath );
			encoder.Save( outputFile );
			outputFile.Flush();
			outputFile.Close();
		}
	}

	#endregion
}
