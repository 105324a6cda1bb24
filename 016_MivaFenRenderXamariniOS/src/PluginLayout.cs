/*
 * Renders paths, clip masks, images and tiled patterns onto a PdfRenderingSurface. It keeps a
 * stack of DeviceScope levels, and the top level holds the current clip box, an optional mask
 * surface and the group blend mode. Callers set the page matrix with ConcatenateCurrentMatrix and
 * then call ConcatenateWithFormMatrix, which builds the _localMatrix that every draw uses. Each
 * draw prepares the shared helper objects, builds a path through _pen, bounds it by the top clip
 * box in _brush, picks a blend function by blend mode and hands it all to _renderer. The shading
 * methods draw tiles into a temporary surface through a nested PluginLayout and then composite
 * that surface back.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Owns all drawing state for one target surface. The helper fields below are single instances
	/// reused by every draw call, so each draw must set all of them up again before use.
	/// </summary>
	internal class PluginLayout
	{
		object _data;
		/// <summary>
		/// Passed to BuildTextFile each time a ConfigAttribute is built for the target surface.
		/// </summary>
		int _undx;
		/// <summary>
		/// Passed to DisposeProject on the target surface and on each newly created mask surface.
		/// </summary>
		int _undy;
		/// <summary>
		/// Matrix set by ConcatenateCurrentMatrix and exposed as DrawMask. Draws do not read it
		/// directly; it only reaches them through _localMatrix.
		/// </summary>
		PdfMatrix _mat;
		/// <summary>
		/// Product of _mat and the last form matrix. All path, clip and image geometry is
		/// transformed by this matrix.
		/// </summary>
		PdfMatrix _localMatrix;
		/// <summary>
		/// Base matrix for the shading methods, which multiply it by the pattern's own matrix.
		/// </summary>
		PdfMatrix _softMask;
		/// <summary>
		/// Levels of drawing state. The constructor pushes a base level that EndMarkedContent never
		/// pops, so Peek always has a level to return.
		/// </summary>
		Stack<DeviceScope> _stack;
		/// <summary>
		/// Indexed by the integer value of the top level's PdfBlendMode. Every blend mode value in
		/// use must therefore be below 16.
		/// </summary>
		DiskConverter[] _blendFunctions;
		FunctionCollection _graphicsState;
		ClientStack _maskRenderer;
		FunctionHelper _imageMemoryCache;
		TextFileTree _graphics;
		ImageLoader _xrefResolver;
		FileStream _memoryProvider;
		ConnectionHelper _pen;
		IconStream _brush;
		ConfigFactory _renderer;
		CommandFactory _factory;
		PdfRenderingSurface _surface;

		/// <summary>
		/// Sets up the shared helpers and the base stack level for the target surface. background
		/// is passed to the ConfigFactory renderer and is later handed on to nested layouts in the
		/// shading methods.
		/// </summary>
		internal PluginLayout (PdfRenderingSurface surface, int undx, int undy, int[] background)
		{
			_surface = surface;
			_undx = undx;
			_undy = undy;
			_mat = new PdfMatrix ();
			_localMatrix = new PdfMatrix ();
			_softMask = new PdfMatrix ();
			_graphicsState = new FunctionCollection ();
			_imageMemoryCache = new FunctionHelper ();
			_graphics = new TextFileTree (_imageMemoryCache);
			_xrefResolver = new ImageLoader ();
			_memoryProvider = new FileStream ();
			_pen = new ConnectionHelper (1.0, _xrefResolver);
			_brush = new IconStream (_graphics);
			_renderer = new ConfigFactory (background);
			_maskRenderer = new ClientStack ();
			_factory = new CommandFactory ();
			_stack = new Stack<DeviceScope> ();

			surface.DisposeProject (undy);
			CommandStack state = new CommandStack ();
			// Both boxes of the base level start as the full surface bounds. The second one is the
			// clip box that every draw and clip method reads from the top level.
			state.userDataEnabled = new BoundingBox (surface.Bounds);
			state.syncObjectCollection = new BoundingBox (surface.Bounds);
			DeviceScope lgs = new DeviceScope ();
			lgs.nodeInitialized = state;
			_stack.Push (lgs);

			// Slots 0 and 12 to 15 each get their own ViewContext, so those blend mode values all
			// share the same kind of function.
			_blendFunctions = new DiskConverter[16];
			_blendFunctions[0] = new ViewContext ();
			_blendFunctions[1] = new RegistryResolver ();
			_blendFunctions[2] = new ViewLayout ();
			_blendFunctions[3] = new ProcessContext ();
			_blendFunctions[4] = new IconEventArgs ();
			_blendFunctions[5] = new MenuAttribute ();
			_blendFunctions[6] = new AddinAttribute ();
			_blendFunctions[7] = new EditorType ();
			_blendFunctions[8] = new NetworkEditor ();
			_blendFunctions[9] = new PackageEventArgs ();
			_blendFunctions[10] = new MenuStack ();
			_blendFunctions[11] = new IconStack ();
			_blendFunctions[12] = new ViewContext ();
			_blendFunctions[13] = new ViewContext ();
			_blendFunctions[14] = new ViewContext ();
			_blendFunctions[15] = new ViewContext ();
		}

		internal object UserData {
			get { return _data; }
			set { _data = value; }
		}

		internal PdfMatrix DrawMask {
			get { return _mat; }
		}

		internal PdfRenderingSurface VisibleSurface {
			get { return _surface; }
		}

		/// <summary>
		/// Returns the mask surface of the top level's state. It is null when no clip mask or soft
		/// mask is active.
		/// </summary>
		internal IMaskRenderingSurface CurrentMaskRenderingSurface ()
		{
			return _stack.Peek ().nodeInitialized.nodeInitialized;
		}

		/// <summary>
		/// Rebuilds _localMatrix from _mat every time, so repeated calls with form matrices do not
		/// pile up. The result is stale if ConcatenateCurrentMatrix is called later without a new
		/// call to this method.
		/// </summary>
		internal void ConcatenateWithFormMatrix (PdfMatrix matrix)
		{
			_localMatrix.UpdateFrom (_mat);
			_localMatrix.Multiply (matrix);
		}

		/// <summary>
		/// Stores a copy, so later changes to the caller's matrix do not reach _mat.
		/// </summary>
		internal void ConcatenateCurrentMatrix (PdfMatrix matrix)
		{
			_mat = new PdfMatrix (matrix);
		}

		internal void ConcatenateCurrentSoftMaskMatrix (PdfMatrix matrix)
		{
			_softMask = new PdfMatrix (matrix);
		}

		/// <summary>
		/// Reports the top level's clip box in device pixels, giving its left and top corner and
		/// its size.
		/// </summary>
		internal void GetClipBox (ref int x, ref int y, ref int width, ref int height)
		{
			DeviceScope lgs = _stack.Peek ();
			x = lgs.nodeInitialized.syncObjectCollection.X1;
			y = lgs.nodeInitialized.syncObjectCollection.Y1;
			width = lgs.nodeInitialized.syncObjectCollection.Width;
			height = lgs.nodeInitialized.syncObjectCollection.Height;
		}

		internal void ClearSurface (byte csr, byte csg, byte csb, byte csa)
		{
			_surface.Clear (csr, csg, csb, csa);
		}

		/// <summary>
		/// The new level is built from the current top level, so it starts with that level's clip
		/// and blend mode. The tag is kept so that EndMarkedContent can find the level again.
		/// </summary>
		internal void BeginMarkedContent (string tag)
		{
			DeviceScope lgs = new DeviceScope (_stack.Peek ());
			lgs.syncObjectCollection = tag;
			_stack.Push (lgs);
		}

		/// <summary>
		/// Changes only the top level. The old mode comes back when that level is popped.
		/// </summary>
		internal void UpdateGroupBlendMode (PdfBlendMode blendMode)
		{
			_stack.Peek ().categoryToken = blendMode;
		}

		internal PdfBlendMode GetGroupBlendMode ()
		{
			return _stack.Peek ().categoryToken;
		}

		/// <summary>
		/// With a tag, levels are popped until one carrying an equal tag string is popped, or until
		/// only the base level is left. Without a tag, exactly one level is popped. Afterwards the
		/// clip surface of the last popped level is checked for release.
		/// </summary>
		internal void EndMarkedContent (string tag)
		{
			if (_stack.Count > 1) {
				DeviceScope lgs;

				if (tag != null) {
					lgs = _stack.Pop ();

					while (lgs.syncObjectCollection != tag && _stack.Count > 1)
						lgs = _stack.Pop ();
				}
				else
					lgs = _stack.Pop ();

				// A popped state's clip surface is cleared and handed back to the factory pool
				// only when the parent does not share the same object. Releasing a shared one
				// would corrupt the parent's clip. The same rule applies when the parent is the
				// base level.
				if (lgs.nodeInitialized.categoryToken != null) {
					// The cast to object makes this a reference comparison, which tells whether
					// the parent holds the very same surface instance.
					if ((object)lgs.nodeInitialized.categoryToken != (object)_stack.Peek ().nodeInitialized.categoryToken) {
						(lgs.nodeInitialized.categoryToken as PdfRenderingSurface).Clear (0);
						_factory.AllocateDirectory (lgs.nodeInitialized.categoryToken);
					}
				}
			}
		}

		/// <summary>
		/// Draws path through the penContext-driven path of _brush (SelectDirectory) in the given
		/// ARGB colour, under the top level's clip, mask and blend mode.
		/// </summary>
		internal void Composite (GraphicPath path, StrokeContext penContext, bool windingFill, byte[] argbFill)
		{
			// These four preparation calls come first in every drawing method, because the helper
			// instances are shared by all draws.
			_imageMemoryCache.ResolveCommand ();
			_xrefResolver.ResolveCommand ();
			_memoryProvider.ResolveCommand ();
			_brush.RegisterFile ();

			// The matrix expansion is clamped to at least 1.0. For example, 0.3 becomes 1.0, while
			// 2.5 is kept as it is.
			double width = _localMatrix.Expansion;

			if (width < 1.0)
				width = 1.0;

			_pen.AddActivity (width);

			_pen.IncreaseVector (path.Start, false, _memoryProvider);

			DeviceScope lgs = _stack.Peek ();

			// The top level's clip box is handed to the brush as its pane.
			_brush.InsertPane (lgs.nodeInitialized.syncObjectCollection.X1, lgs.nodeInitialized.syncObjectCollection.Y1, lgs.nodeInitialized.syncObjectCollection.X2, lgs.nodeInitialized.syncObjectCollection.Y2);
			_brush.SelectDirectory (_pen, penContext, _localMatrix, 1.0, false, windingFill);

			// Bytes 0, 1 and 2 go into bits 16, 8 and 0, and byte 3 goes into the top byte. For
			// example, {0x10,0x20,0x30,0xFF} gives 0xFF102030. When byte 3 is 128 or more the int
			// is negative, but the bit pattern stays the same.
			int argb = (argbFill[3] << 24) + (argbFill[0] << 16) + (argbFill[1] << 8) + argbFill[2];
			ConfigAttribute graphicsAttribute = _surface.BuildTextFile (_undx);
			_graphicsState.handlerToken = graphicsAttribute.JoinDeployment (argb);
			// Picks the blend function for the top level's group blend mode.
			graphicsAttribute.nextVersion = _blendFunctions[(int)lgs.categoryToken];

			// When the top level has a mask surface, the shared mask renderer is aimed at it with
			// the clip box origin and size. Otherwise rootManager is set to null, so a mask left
			// over from an earlier draw is not used.
			if (lgs.nodeInitialized.nodeInitialized != null) {
				_maskRenderer.EditPage (lgs.nodeInitialized.nodeInitialized, lgs.nodeInitialized.syncObjectCollection.X1, lgs.nodeInitialized.syncObjectCollection.Y1, lgs.nodeInitialized.syncObjectCollection.Width, lgs.nodeInitialized.syncObjectCollection.Height);
				_graphicsState.rootManager = _maskRenderer;
			}
			else {
				_graphicsState.rootManager = null;
			}

			_renderer.ToggleOptions (_brush, _graphicsState, graphicsAttribute, false);
		}

		/// <summary>
		/// Fills path with the given colour. The path is transformed by _localMatrix through
		/// RemoveEditor and filled with the given PdfFillMode.
		/// </summary>
		internal void Fill (GraphicPath path, PdfFillMode fillMode, bool windingFill, byte[] argbFill)
		{
			_imageMemoryCache.ResolveCommand ();
			_xrefResolver.ResolveCommand ();
			_memoryProvider.ResolveCommand ();
			_brush.RegisterFile ();
			_pen.AddActivity (1.0);

			_pen.RemoveEditor (path.Start, _localMatrix, true, _memoryProvider);

			DeviceScope lgs = _stack.Peek ();

			_brush.InsertPane (lgs.nodeInitialized.syncObjectCollection.X1, lgs.nodeInitialized.syncObjectCollection.Y1, lgs.nodeInitialized.syncObjectCollection.X2, lgs.nodeInitialized.syncObjectCollection.Y2);
			_brush.UncheckOptions (_pen, 0);
			_brush.RemoveIcon (fillMode);

			int argb = (argbFill[3] << 24) + (argbFill[0] << 16) + (argbFill[1] << 8) + argbFill[2];
			ConfigAttribute graphicsAttribute = _surface.BuildTextFile (_undx);
			_graphicsState.handlerToken = graphicsAttribute.JoinDeployment (argb);
			// windingFill is set on the shared state only for this render and is put back to false
			// right after it, so later draws do not inherit it.
			_graphicsState.messageInstance = windingFill;
			graphicsAttribute.nextVersion = _blendFunctions[(int)lgs.categoryToken];

			if (lgs.nodeInitialized.nodeInitialized != null) {
				_maskRenderer.EditPage (lgs.nodeInitialized.nodeInitialized, lgs.nodeInitialized.syncObjectCollection.X1, lgs.nodeInitialized.syncObjectCollection.Y1, lgs.nodeInitialized.syncObjectCollection.Width, lgs.nodeInitialized.syncObjectCollection.Height);
				_graphicsState.rootManager = _maskRenderer;
			}
			else {
				_graphicsState.rootManager = null;
			}

			_renderer.ToggleOptions (_brush, _graphicsState, graphicsAttribute, false);
			_graphicsState.messageInstance = false;
		}

		/// <summary>
		/// Renders path into a new mask surface and attaches that surface, its box and windingFill
		/// to the top level's state, which narrows the clip for later draws. With a penContext the
		/// path uses an identity matrix and the scale comes in through strokeWidth. Without one,
		/// the path is transformed by _localMatrix and filled.
		/// </summary>
		internal void ComposeMask (GraphicPath path, StrokeContext penContext, PdfFillMode fillMode, bool windingFill)
		{
			_imageMemoryCache.ResolveCommand ();
			_xrefResolver.ResolveCommand ();
			_memoryProvider.ResolveCommand ();
			_brush.RegisterFile ();
			_pen.AddActivity (1.0);

			if (penContext != null)
				_pen.RemoveEditor (path.Start, new PdfMatrix (), false, _memoryProvider);
			else
				_pen.RemoveEditor (path.Start, _localMatrix, true, _memoryProvider);

			DeviceScope lgs = _stack.Peek ();

			// When the top state's nextVersion flag and windingFill are both set, the brush pane
			// is far larger than the clip box instead of being the clip box itself. In that case
			// the mask box is not clamped below, and the existing mask is not applied.
			if (lgs.nodeInitialized.nextVersion && windingFill) {
				_brush.InsertPane (-999999.0, -999999.0, 999999.0, 999999.0);
			}
			else {
				_brush.InsertPane (lgs.nodeInitialized.syncObjectCollection.X1, lgs.nodeInitialized.syncObjectCollection.Y1, lgs.nodeInitialized.syncObjectCollection.X2, lgs.nodeInitialized.syncObjectCollection.Y2);
			}

			IMaskRenderingSurface maskSurface;
			BoundingBox box;

			if (penContext != null) {
				// The stroke width is taken from the size of the horizontal scale. For a 90-degree
				// rotation M11 is near zero, so M12 is used instead.
				double strokeWidth = Math.Abs (_localMatrix.M11);
				if (strokeWidth < 0.0001)
					strokeWidth = Math.Abs (_localMatrix.M12);
				_brush.SelectDirectory (_pen, penContext, _localMatrix, strokeWidth, false, false);
			}
			else {
				_brush.UncheckOptions (_pen, 0);
				_brush.RemoveIcon (fillMode);
			}

			maskSurface = null;
			// The mask box comes from the brush's bounds, with one added to the far edges to make
			// them exclusive. When PublishConnection is false, an empty default box is used
			// instead.
			box = _brush.keywordsEnabled.PublishConnection ?
				new BoundingBox (_brush.keywordsEnabled.optionsInstance, _brush.keywordsEnabled.nextVersion, _brush.keywordsEnabled.idCollection + 1, _brush.keywordsEnabled.messageInstance + 1) :
				new BoundingBox ();

			// Only the right and bottom edges are clamped to the clip box here.
			if (!(lgs.nodeInitialized.nextVersion && windingFill)) {
				if (box.X2 > lgs.nodeInitialized.syncObjectCollection.X2)
					box.X2 = lgs.nodeInitialized.syncObjectCollection.X2;
				if (box.Y2 > lgs.nodeInitialized.syncObjectCollection.Y2)
					box.Y2 = lgs.nodeInitialized.syncObjectCollection.Y2;
			}

			// A mask surface is made only for a non-empty box. For an empty box, maskSurface stays
			// null, but AttachView is still called with it.
			if (box.X2 > box.X1 && box.Y2 > box.Y1) {
				// The factory pool is tried first, and a new surface is created only when the pool
				// returns null.
				maskSurface = _factory.ToggleOptions (box.Width, box.Height);
				if (maskSurface == null) {
					maskSurface = _surface.PublishDirectory (box.X1, box.Y1, box.Width, box.Height);
					(maskSurface as PdfRenderingSurface).DisposeProject (_undy);
				}
				else {
					(maskSurface as PdfRenderingSurface).idCollection = box.Width;
					(maskSurface as PdfRenderingSurface).messageInstance = box.Height;
					// A pooled surface gets the new size and bounds written onto it, because it
					// may still carry the size and bounds of its last use.
					maskSurface.MaskBounds.X1 = box.X1;
					maskSurface.MaskBounds.Y1 = box.Y1;
					maskSurface.MaskBounds.X2 = box.X2;
					maskSurface.MaskBounds.Y2 = box.Y2;
				}

				ConfigAttribute maskAttribute = maskSurface.GetMaskRenderer () as ConfigAttribute;

				// The parent mask is applied while rendering, except in the unbounded case
				// described above.
				if (lgs.nodeInitialized.nodeInitialized != null && (!lgs.nodeInitialized.nextVersion || !windingFill)) {
					_maskRenderer.EditPage (lgs.nodeInitialized.nodeInitialized, lgs.nodeInitialized.syncObjectCollection.X1, lgs.nodeInitialized.syncObjectCollection.Y1, lgs.nodeInitialized.syncObjectCollection.Width, lgs.nodeInitialized.syncObjectCollection.Height);
					_graphicsState.rootManager = _maskRenderer;
				}
				else {
					_graphicsState.rootManager = null;
				}

				_renderer.ToggleOptions (_brush, _graphicsState, maskAttribute, false);
			}

			lgs.nodeInitialized.AttachView (maskSurface, box, windingFill);
		}

		/// <summary>
		/// Intersects the given rectangle with the current clip box and stores the result on the
		/// top level. If the level has a clip surface, the matching region is taken from it by
		/// Extract. Otherwise the new mask is null.
		/// </summary>
		internal void ClipRectangle (int x, int y, int width, int height)
		{
			DeviceScope lgs = _stack.Peek ();
			BoundingBox box = new BoundingBox (x, y, x + width, y + height);
			box = BoundingBox.Intersect (box, lgs.nodeInitialized.syncObjectCollection);

			IMaskRenderingSurface maskSurface = null;
			if (lgs.nodeInitialized.categoryToken != null)
				maskSurface = lgs.nodeInitialized.categoryToken.Extract (box);

			lgs.nodeInitialized.AttachView (maskSurface, box, false);
		}

		/// <summary>
		/// Puts the soft mask on the top level only, so it goes away when that level is popped.
		/// </summary>
		internal void SetSoftMask (IMaskRenderingSurface maskSurface)
		{
			_stack.Peek ().nodeInitialized.EditPage (maskSurface);
		}

		/// <summary>
		/// Draws an image source into the unit square mapped by _localMatrix. The image matrix is
		/// _localMatrix combined with a scale by the reciprocal of the image size, then inverted,
		/// so it maps device points back into image pixels. The same is done for an optional mask.
		/// </summary>
		internal void DrawImageSource (ControlEventArgs image, ControlEventArgs mask, bool antiAlias)
		{
			PdfMatrix imageMatrix = new PdfMatrix (_localMatrix);
			imageMatrix.Multiply (PdfMatrix.ScaledMatrix (1.0 / image.ViewView.Width, 1.0 / image.ViewView.Height));
			imageMatrix.Invert ();
			image.UnregisterServer = new ViewCollection (imageMatrix);

			if (mask != null) {
				PdfMatrix maskMatrix = new PdfMatrix (_localMatrix);
				maskMatrix.Multiply (PdfMatrix.ScaledMatrix (1.0 / mask.ViewView.Width, 1.0 / mask.ViewView.Height));
				maskMatrix.Invert ();
				mask.UnregisterServer = new ViewCollection (maskMatrix);
				mask.DisposeWindow ();
			}

			_imageMemoryCache.ResolveCommand ();
			_xrefResolver.ResolveCommand ();
			_memoryProvider.ResolveCommand ();
			_brush.RegisterFile ();
			_pen.AddActivity (1.0);

			// Closed unit square from (0,0) to (1,1). After the _localMatrix transform it becomes
			// the image's area on the device.
			GraphicPath path = new GraphicPath ();
			path.SaveAssistant (0.0, 0.0);
			path.RegisterConnection (1.0, 0.0);
			path.RegisterConnection (1.0, 1.0);
			path.RegisterConnection (0.0, 1.0);
			path.DisposeProject ();

			_pen.RemoveEditor (path.Start, _localMatrix, false, _memoryProvider);

			DeviceScope lgs = _stack.Peek ();

			_brush.InsertPane (lgs.nodeInitialized.syncObjectCollection.X1, lgs.nodeInitialized.syncObjectCollection.Y1, lgs.nodeInitialized.syncObjectCollection.X2, lgs.nodeInitialized.syncObjectCollection.Y2);
			_brush.UncheckOptions (_pen, 0);

			ConfigAttribute graphicsAttribute = _surface.BuildTextFile (_undx);
			_graphicsState.handlerToken = graphicsAttribute.JoinDeployment (0);
			graphicsAttribute.nextVersion = _blendFunctions[(int)lgs.categoryToken];

			if (lgs.nodeInitialized.nodeInitialized != null) {
				_maskRenderer.EditPage (lgs.nodeInitialized.nodeInitialized, lgs.nodeInitialized.syncObjectCollection.X1, lgs.nodeInitialized.syncObjectCollection.Y1, lgs.nodeInitialized.syncObjectCollection.Width, lgs.nodeInitialized.syncObjectCollection.Height);
				_graphicsState.rootManager = _maskRenderer;
			}
			else {
				_graphicsState.rootManager = null;
			}

			// For a 1 by 1 target drawn from a ToolbarAttribute source, the first strip of the
			// image is replaced by its average colour, read as 3 bytes per pixel. Integer division
			// truncates. For example, the pixels (10,20,30) and (30,40,50) both become (20,30,40).
			if (_surface.Width == 1 && _surface.Height == 1 && image is ToolbarAttribute) {
				byte[] pixels = (image.ViewView.ImageStream as PdfImageStream).Strips[0];
				int red = 0;
				int green = 0;
				int blue = 0;

				for (int i = 0; i < pixels.Length; i += 3) {
					red += pixels[i];
					green += pixels[i + 1];
					blue += pixels[i + 2];
				}

				red /= pixels.Length / 3;
				green /= pixels.Length / 3;
				blue /= pixels.Length / 3;

				for (int i = 0; i < pixels.Length; i += 3) {
					pixels[i] = (byte)red;
					pixels[i + 1] = (byte)green;
					pixels[i + 2] = (byte)blue;
				}
			}

			// Anti-aliasing is switched on only for this render and is turned off again straight
			// after it.
			_graphicsState.messageInstance = antiAlias;
			_renderer.AllocateDirectory (_brush, _graphicsState, graphicsAttribute, image);
			_graphicsState.messageInstance = false;
		}

		/// <summary>
		/// Measures how large the unit square appears on the device, as the rounded lengths of the
		/// transformed edges from (0,0) to (1,0) and from (1,0) to (1,1). For example, a matrix
		/// that scales x by 300 and y by 150 gives 300 by 150.
		/// </summary>
		private void GetImageDeviceSize (out int width, out int height)
		{
			double x0, y0;
			_localMatrix.TransformPoint (0.0, 0.0, out x0, out y0);
			double x1, y1;
			_localMatrix.TransformPoint (1.0, 0.0, out x1, out y1);
			double x2, y2;
			_localMatrix.TransformPoint (1.0, 1.0, out x2, out y2);

			width = (int)(Math.Sqrt ((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			height = (int)(Math.Sqrt ((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Chooses the opaque downscaling mode when the device size fits within the image in both
		/// directions, and the upscaling mode otherwise. For example, a 400 by 300 image drawn at
		/// 200 by 320 uses upscaling, because 320 is greater than 300. The alpha is turned into a
		/// rounded byte, so 0.5 becomes 128.
		/// </summary>
		internal void DrawOpaqueImage (PdfVisualImage image, double alpha, bool antiAlias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize (out width, out height);

			ControlEventArgs source = null;
			PdfRendererImageScalingMode scalingMode;

			if (width <= image.Width && height <= image.Height)
				scalingMode = options.OpaqueImageDownscalingMode;
			else
				scalingMode = options.OpaqueImageUpscalingMode;

			switch (scalingMode) {
			case PdfRendererImageScalingMode.NearestNeighbour:
				source = new OptionsScope (image, null, (byte)(alpha * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				source = new ToolbarAttribute (image, null, (byte)(alpha * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
				ActivityService filter = new ActivityService ();
				filter.DisposeProject (new AssemblyResolver (), true);
				source = new ComponentStack (image, null, filter, (byte)(alpha * 255.0 + 0.5));
				break;
			}

			DrawImageSource (source, null, antiAlias);
		}

		/// <summary>
		/// Builds a source for the mask first, chosen by the mask's bits per component, which may
		/// be 1 or 8. A filtered source is used when the mask is being downscaled or has
		/// Interpolate set. The image source is then chosen by the transparent scaling modes. The
		/// mask source goes to DrawImageSource as well, whichever image source is chosen.
		/// </summary>
		internal void DrawTransparentImage (PdfVisualImage image, double alpha, bool antiAlias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize (out width, out height);

			ControlEventArgs source = null;
			ControlEventArgs maskSource = null;
			byte[] colorTable;
			PdfRendererImageScalingMode scalingMode;

			if ((object)image.Mask != null) {
				switch (image.Mask.BitsPerComponent) {
				case 1:
					colorTable = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
					if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate) {
						ActivityService filter = new ActivityService ();
						filter.DisposeProject (new AssemblyResolver (), true);
						maskSource = new AspectSettings (image.Mask, null, filter, colorTable, (byte)(alpha * 255.0 + 0.5));
					}
					else {
						maskSource = new BookmarkCollection (image.Mask, null, colorTable, (byte)(alpha * 255.0 + 0.5));
					}
					break;
				case 8:
					if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate) {
						ActivityService filter = new ActivityService ();
						filter.DisposeProject (new AssemblyResolver (), true);
						maskSource = new ServerLoader (image.Mask, null, filter, (byte)(alpha * 255.0 + 0.5));
					}
					else {
						maskSource = new NodeAttribute (image.Mask, null, (byte)(alpha * 255.0 + 0.5));
					}
					break;
				}
			}

			if (width <= image.Width && height <= image.Height)
				scalingMode = options.TransparentImageDownscalingMode;
			else
				scalingMode = options.TransparentImageUpscalingMode;

			switch (scalingMode) {
			case PdfRendererImageScalingMode.NearestNeighbour:
				source = new StubSite (image, null, (byte)(alpha * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				source = new DriveCollection (image, null, (byte)(alpha * 255.0 + 0.5), maskSource);
				break;
			case PdfRendererImageScalingMode.Bicubic:
				ActivityService filter = new ActivityService ();
				filter.DisposeProject (new AssemblyResolver (), true);
				source = new ContextLoader (image, null, filter, (byte)(alpha * 255.0 + 0.5), maskSource);
				break;
			}

			DrawImageSource (source, maskSource, antiAlias);
		}

		/// <summary>
		/// Same mode selection as the other image methods, using the indexed scaling modes.
		/// </summary>
		internal void DrawIndexedImage (PdfVisualImage image, double alpha, bool antiAlias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize (out width, out height);

			ControlEventArgs source = null;
			PdfRendererImageScalingMode scalingMode;

			if (width <= image.Width && height <= image.Height)
				scalingMode = options.IndexedImageDownscalingMode;
			else
				scalingMode = options.IndexedImageUpscalingMode;

			switch (scalingMode) {
			case PdfRendererImageScalingMode.NearestNeighbour:
				source = new NodeAttribute (image, null, (byte)(alpha * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				source = new StoreSettings (image, null, (byte)(alpha * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
				ActivityService filter = new ActivityService ();
				filter.DisposeProject (new AssemblyResolver (), true);
				source = new ServerLoader (image, null, filter, (byte)(alpha * 255.0 + 0.5));
				break;
			}

			DrawImageSource (source, null, antiAlias);
		}

		/// <summary>
		/// Uses the indexed scaling modes, the same ones as DrawIndexedImage, and passes colorTable
		/// to whichever source is built.
		/// </summary>
		internal void DrawColorTableImage (PdfVisualImage image, byte[] colorTable, double alpha, bool antiAlias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize (out width, out height);

			ControlEventArgs source = null;
			PdfRendererImageScalingMode scalingMode;

			if (width <= image.Width && height <= image.Height)
				scalingMode = options.IndexedImageDownscalingMode;
			else
				scalingMode = options.IndexedImageUpscalingMode;

			switch (scalingMode) {
			case PdfRendererImageScalingMode.NearestNeighbour:
				source = new BookmarkCollection (image, null, colorTable, (byte)(alpha * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				source = new EmulatorQueue (image, null, colorTable, (byte)(alpha * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
				ActivityService filter = new ActivityService ();
				filter.DisposeProject (new AssemblyResolver (), true);
				source = new AspectSettings (image, null, filter, colorTable, (byte)(alpha * 255.0 + 0.5));
				break;
			}

			DrawImageSource (source, null, antiAlias);
		}

		/// <summary>
		/// Uses the black-and-white scaling modes and passes colorTable to whichever source is
		/// built.
		/// </summary>
		internal void DrawBlackWhiteImage (PdfVisualImage image, byte[] colorTable, double alpha, bool antiAlias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize (out width, out height);

			ControlEventArgs source = null;
			PdfRendererImageScalingMode scalingMode;

			if (width <= image.Width && height <= image.Height)
				scalingMode = options.BlackWhiteImageDownscalingMode;
			else
				scalingMode = options.BlackWhiteImageUpscalingMode;

			switch (scalingMode) {
			case PdfRendererImageScalingMode.NearestNeighbour:
				source = new BookmarkCollection (image, null, colorTable, (byte)(alpha * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				source = new EmulatorQueue (image, null, colorTable, (byte)(alpha * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
				ActivityService filter = new ActivityService ();
				filter.DisposeProject (new AssemblyResolver (), true);
				source = new DirectorySet (image, null, filter, colorTable, (byte)(alpha * 255.0 + 0.5));
				break;
			}

			DrawImageSource (source, null, antiAlias);
		}

		/// <summary>
		/// Copies the whole source surface, starting at its bounds origin and using its
		/// idCollection and messageInstance as width and height, with no mask and mode 0.
		/// </summary>
		internal void ComposeBitmap (PdfRenderingSurface source, int dstX, int dstY)
		{
			ComposeBitmap (source, source.Bounds.X1, source.Bounds.Y1, source.idCollection, source.messageInstance, dstX, dstY, null, 0);
		}

		/// <summary>
		/// Copies a region of source onto the target surface at dstX and dstY, using the top
		/// level's blend function and an optional mask.
		/// </summary>
		internal void ComposeBitmap (PdfRenderingSurface source, int srcX, int srcY, int width, int height, int dstX, int dstY, IMaskRenderingSurface mask, int mode)
		{
			ConfigAttribute graphicsAttribute = _surface.BuildTextFile (_undx);
			DeviceScope lgs = _stack.Peek ();
			graphicsAttribute.nextVersion = _blendFunctions[(int)lgs.categoryToken];
			graphicsAttribute.SplitDirectory (source, srcX, srcY, width, height, dstX, dstY, mask, mode);
		}

		/// <summary>
		/// Tiles a pattern across the current clip box. The tiles are drawn into a canvas the size
		/// of the clip box through a nested layout, and the canvas is then composited at the clip
		/// origin through the clip's mask surface. The method returns early when the clip box is
		/// empty.
		/// </summary>
		internal void ApplyShading (GraphicPattern shading, double alpha)
		{
			DeviceScope lgs = _stack.Peek ();

			if (lgs.nodeInitialized.syncObjectCollection.Width == 0 || lgs.nodeInitialized.syncObjectCollection.Height == 0)
				return;

			BoundingBox boundingBox = lgs.nodeInitialized.syncObjectCollection;
			PdfRenderingSurface tileSurface = shading.Tile;
			PdfRenderingSurface canvas;

			PdfMatrix matrix = new PdfMatrix (_softMask);
			matrix.Multiply (shading.Matrix);

			bool precise;

			// The precise path needs a tile box that starts at the origin and equals one step,
			// together with a matrix that only scales or is rotated by 90 degrees. With those,
			// tiles can be stepped in whole device pixels.
			if ((shading.Bbox [0] == 0 && shading.Bbox [1] == 0 &&
				shading.Bbox [2] == shading.XStep && shading.Bbox [3] == shading.YStep) &&
				(matrix.IsScaled () || matrix.Is90Rotated ()))
				precise = true;
			else
				precise = false;

			// Tile's bounding box transformed to user space
			double[] trbbox;

			trbbox = matrix.TransformRectangle (shading.Bbox [0], shading.Bbox [1], shading.Bbox [2], shading.Bbox [3]);

			double llx = trbbox [0];
			double lly = trbbox [1];

			double dx = trbbox [2] - trbbox [0];
			double dy = trbbox [3] - trbbox [1];

			// Tile size in device pixels is truncated and kept at least 1, so the divisions below
			// never divide by zero.
			int x_tile_width = (int)dx;
			int y_tile_height = (int)dy;

			if (x_tile_width == 0)
				x_tile_width = 1;
			if (y_tile_height == 0)
				y_tile_height = 1;

			// Surface bounding box transformed into tile space

			PdfMatrix itm = new PdfMatrix (matrix);
			itm.Invert ();

			double[] bbr = itm.TransformRectangle (boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);

			// Tile index range that covers the clip box in tile space. For example, with XStep 50,
			// a tile box of [0,0,50,50] and a clip running from 120 to 260, the start is
			// floor(70/50)=1 and the end is ceil(260/50)=6.
			int x_start = (int)Math.Floor ((bbr [0] - shading.Bbox [2]) / shading.XStep);
			int x_end = (int)Math.Ceiling ((bbr [2] - shading.Bbox [0]) / shading.XStep);
			int y_start = (int)Math.Floor ((bbr [1] - shading.Bbox [3]) / shading.YStep);
			int y_end = (int)Math.Ceiling ((bbr [3] - shading.Bbox [1]) / shading.YStep);

			if (precise) {
				int Mround = (int)(matrix.TX + 0.5);
				int Nround = (int)(matrix.TY + 0.5);

				// Widens the range using whole-pixel steps from the rounded translation. Because
				// integer division rounds toward zero, one is subtracted for edges left of the
				// origin. For example, -30/50 gives 0, which is corrected to -1.
				int X0 = (boundingBox.X1 - Mround) / x_tile_width;
				if (boundingBox.X1 < Mround)
					X0--;
				if (X0 < x_start)
					x_start = X0;

				int X1 = (boundingBox.X2 - Mround) / x_tile_width;
				if (boundingBox.X2 <= Mround)
					X1--;
				if (X1 > x_end)
					x_end = X1;

				int Y0 = (boundingBox.Y1 - Nround) / y_tile_height;
				if (boundingBox.Y1 < Nround)
					Y0--;
				if (Y0 < y_start)
					y_start = Y0;

				int Y1 = (boundingBox.Y2 - Nround) / y_tile_height;
				if (boundingBox.Y2 <= Nround)
					Y1--;
				if (Y1 > y_end)
					y_end = Y1;
			}

			double dllx = llx - matrix.TX;
			double dlly = lly - matrix.TY;

			// Canvas origin is the clip box origin, so every destination below is taken relative
			// to X1 and Y1.
			canvas = _surface.CreateCompatibleSurface (0, 0, boundingBox.Width, boundingBox.Height);
			PluginLayout vec = new PluginLayout (canvas, _undx, _undy, _renderer.syncObjectCollection);

			if (shading.ArgbFill != 0) {
				tileSurface.SetColorForOpaquePixels (shading.ArgbFill);
			}

			// If the first tile starts inside the canvas, one more tile is added before it so the
			// gap at the leading edge gets covered.
			int dst_y = (int)((matrix.TX + x_start * dx) + 0.5) - boundingBox.X1;
			if (dst_y > 0)
				x_start--;
			int dst_x = (int)((matrix.TY + y_start * dy) + 0.5) - boundingBox.Y1;
			if (dst_x > 0)
				y_start--;

			IMaskRenderingSurface surface = lgs.nodeInitialized.nodeInitialized;

			if (precise) {
				for (int x = x_start; x <= x_end; x++) {
					// Despite its name, dst_y holds the horizontal offset and dst_x the vertical
					// one, and the same holds for src_y and src_x.
					dst_y = (int)((matrix.TX + x * dx) + 0.5) - boundingBox.X1;

					if (dst_y + shading.Tile.Bounds.Width >= 0 && dst_y < boundingBox.Width) {
						int src_y;
						int dst_w;
						// Tiles that stick out on the left or top are cut by moving the source
						// offset in. For example, with dst -20, tile width 50 and clip width 100,
						// the copy reads from 20, is 30 wide and lands at 0. The far edge is then
						// clamped to the canvas.
						if (dst_y < 0) {
							src_y = -dst_y;
							dst_w = shading.Tile.Bounds.Width + dst_y;
							dst_y = 0;
						}
						else {
							src_y = 0;
							dst_w = shading.Tile.Bounds.Width;
						}

						if (dst_y + dst_w > boundingBox.Width) {
							dst_w = boundingBox.Width - dst_y;
						}

						for (int y = y_start; y <= y_end; y++) {
							dst_x = (int)((matrix.TY + y * dy) + 0.5) - boundingBox.Y1;

							if (dst_x + shading.Tile.Bounds.Height >= 0 && dst_x < boundingBox.Height) {
								int src_x;
								int dst_h;
								if (dst_x < 0) {
									src_x = -dst_x;
									dst_x = 0;
									dst_h = shading.Tile.Bounds.Height - src_x;
								}
								else {
									src_x = 0;
									dst_h = shading.Tile.Bounds.Height;
								}

								if (dst_x + dst_h > boundingBox.Height) {
									dst_h = boundingBox.Height - dst_x;
								}

								vec.ComposeBitmap (tileSurface, src_y, src_x, dst_w, dst_h, dst_y, dst_x, null, 0);
							}
						}
					}
				}
			}
			else {
				for (int x = x_start; x <= x_end; x++) {
					for (int y = y_start; y <= y_end; y++) {
						// Without the precise conditions, each lattice point is transformed on its
						// own, and the tile is placed at that point plus the offset of the tile
						// box corner.
						double cdx = x * shading.XStep;
						double cdy = y * shading.YStep;
						matrix.TransformPoint (ref cdx, ref cdy);

						dst_y = (int)(cdx + dllx + 0.5) - boundingBox.X1;
						if (dst_y + shading.Tile.idCollection >= 0 && dst_y < boundingBox.Width) {
							dst_x = (int)(cdy + dlly + 0.5) - boundingBox.Y1;
							if (dst_x + shading.Tile.messageInstance >= 0 && dst_x < boundingBox.Height) {
								int src_y;
								int dst_w;
								if (dst_y < 0) {
									src_y = -dst_y;
									dst_w = shading.Tile.idCollection + dst_y;
									dst_y = 0;
								}
								else {
									src_y = 0;
									dst_w = shading.Tile.idCollection;
								}

								if (dst_y + dst_w > boundingBox.Width) {
									dst_w = boundingBox.Width - dst_y;
								}

								int src_x;
								int dst_h;
								if (dst_x < 0) {
									src_x = -dst_x;
									dst_x = 0;
									dst_h = shading.Tile.messageInstance - src_x;
								}
								else {
									src_x = 0;
									dst_h = shading.Tile.messageInstance;
								}

								if (dst_x + dst_h > boundingBox.Height) {
									dst_h = boundingBox.Height - dst_x;
								}

								vec.ComposeBitmap (tileSurface, src_y, src_x, dst_w, dst_h, dst_y, dst_x, null, 0);
							}
						}
					}
				}
			}

			// Alpha is applied through the clip's mask surface, when there is one, before the
			// canvas is composited.
			if (surface != null) {
				surface.Adjust ((byte)(255 * alpha + 0.5));
			}

			ComposeBitmap (canvas, 0, 0, canvas.idCollection, canvas.messageInstance, boundingBox.X1, boundingBox.Y1, surface, 0);
		}

		/// <summary>
		/// Same tiling as ApplyShading, except that the tile range is worked out from a box that
		/// starts at the device origin and ends at the clip box's far corner.
		/// </summary>
		internal void ApplyShadingFromOrigin (GraphicPattern shading, double alpha)
		{
			DeviceScope lgs = _stack.Peek ();

			if (lgs.nodeInitialized.syncObjectCollection.Width == 0 || lgs.nodeInitialized.syncObjectCollection.Height == 0)
				return;

			BoundingBox boundingBox = lgs.nodeInitialized.syncObjectCollection;
			PdfRenderingSurface tileSurface = shading.Tile;
			PdfRenderingSurface canvas;

			PdfMatrix matrix = new PdfMatrix (_softMask);
			matrix.Multiply (shading.Matrix);

			bool precise;

			if ((shading.Bbox [0] == 0 && shading.Bbox [1] == 0 &&
				shading.Bbox [2] == shading.XStep && shading.Bbox [3] == shading.YStep) &&
				(matrix.IsScaled () || matrix.Is90Rotated ()))
				precise = true;
			else
				precise = false;

			// Tile's bounding box transformed to user space
			double[] trbbox;

			trbbox = matrix.TransformRectangle (shading.Bbox [0], shading.Bbox [1], shading.Bbox [2], shading.Bbox [3]);

			double llx = trbbox [0];
			double lly = trbbox [1];

			double dx = trbbox [2] - trbbox [0];
			double dy = trbbox [3] - trbbox [1];

			int x_tile_width = (int)dx;
			int y_tile_height = (int)dy;

			if (x_tile_width == 0)
				x_tile_width = 1;
			if (y_tile_height == 0)
				y_tile_height = 1;

			// Surface bounding box transformed into tile space

			PdfMatrix itm = new PdfMatrix (matrix);
			itm.Invert ();

			// Unlike ApplyShading, the clip box is measured from the device origin here.
			double[] bbr = itm.TransformRectangle (0, 0, boundingBox.X2, boundingBox.Y2);

			int x_start = (int)Math.Floor ((bbr [0] - shading.Bbox [2]) / shading.XStep);
			int x_end = (int)Math.Ceiling ((bbr [2] - shading.Bbox [0]) / shading.XStep);
			int y_start = (int)Math.Floor ((bbr [1] - shading.Bbox [3]) / shading.YStep);
			int y_end = (int)Math.Ceiling ((bbr [3] - shading.Bbox [1]) / shading.YStep);

			if (precise) {
				int Mround = (int)(matrix.TX + 0.5);
				int Nround = (int)(matrix.TY + 0.5);

				int X0 = (boundingBox.X1 - Mround) / x_tile_width;
				if (boundingBox.X1 < Mround)
					X0--;
				if (X0 < x_start)
					x_start = X0;

				int X1 = (boundingBox.X2 - Mround) / x_tile_width;
				if (boundingBox.X2 <= Mround)
					X1--;
				if (X1 > x_end)
					x_end = X1;

				int Y0 = (boundingBox.Y1 - Nround) / y_tile_height;
				if (boundingBox.Y1 < Nround)
					Y0--;
				if (Y0 < y_start)
					y_start = Y0;

				int Y1 = (boundingBox.Y2 - Nround) / y_tile_height;
				if (boundingBox.Y2 <= Nround)
					Y1--;
				if (Y1 > y_end)
					y_end = Y1;
			}

			double dllx = llx - matrix.TX;
			double dlly = lly - matrix.TY;

			canvas = _surface.CreateCompatibleSurface (0, 0, boundingBox.Width, boundingBox.Height);
			PluginLayout vec = new PluginLayout (canvas, _undx, _undy, _renderer.syncObjectCollection);

			if (shading.ArgbFill != 0) {
				tileSurface.SetColorForOpaquePixels (shading.ArgbFill);
			}

			// Same extra-column rule as ApplyShading, also measured from the clip box's left and
			// top edges.
			int dst_y = (int)(matrix.TX + x_start * dx + 0.5) - boundingBox.X1;
			if (dst_y > 0)
				x_start--;
			int dst_x = (int)(matrix.TY + y_start * dy + 0.5) - boundingBox.Y1;
			if (dst_x > 0)
				y_start--;

			IMaskRenderingSurface surface = lgs.nodeInitialized.nodeInitialized;

			if (precise) {
				for (int x = x_start; x <= x_end; x++) {
					dst_y = (int)(matrix.TX + x * dx + 0.5) - boundingBox.X1;

					if (dst_y + shading.Tile.Bounds.Width >= 0 && dst_y < boundingBox.Width) {
						int src_y;
						int dst_w;
						if (dst_y < 0) {
							src_y = -dst_y;
							dst_w = shading.Tile.Bounds.Width + dst_y;
							dst_y = 0;
						}
						else {
							src_y = 0;
							dst_w = shading.Tile.Bounds.Width;
						}

						if (dst_y + dst_w > boundingBox.Width) {
							dst_w = boundingBox.Width - dst_y;
						}

						for (int y = y_start; y <= y_end; y++) {
							dst_x = (int)(matrix.TY + y * dy + 0.5) - boundingBox.Y1;

							if (dst_x + shading.Tile.Bounds.Height >= 0 && dst_x < boundingBox.Height) {
								int src_x;
								int dst_h;
								if (dst_x < 0) {
									src_x = -dst_x;
									dst_x = 0;
									dst_h = shading.Tile.Bounds.Height - src_x;
								}
								else {
									src_x = 0;
									dst_h = shading.Tile.Bounds.Height;
								}

								if (dst_x + dst_h > boundingBox.Height) {
									dst_h = boundingBox.Height - dst_x;
								}

								vec.ComposeBitmap (tileSurface, src_y, src_x, dst_w, dst_h, dst_y, dst_x, null, 0);
							}
						}
					}
				}
			}
			else {
				for (int x = x_start; x <= x_end; x++) {
					for (int y = y_start; y <= y_end; y++) {
						double cdx = x * shading.XStep;
						double cdy = y * shading.YStep;
						matrix.TransformPoint (ref cdx, ref cdy);

						dst_y = (int)(cdx + dllx + 0.5) - boundingBox.X1;
						if (dst_y + shading.Tile.idCollection >= 0 && dst_y < boundingBox.Width) {
							dst_x = (int)(cdy + dlly + 0.5) - boundingBox.Y1;
							if (dst_x + shading.Tile.messageInstance >= 0 && dst_x < boundingBox.Height) {
								int src_y;
								int dst_w;
								if (dst_y < 0) {
									src_y = -dst_y;
									dst_w = shading.Tile.idCollection + dst_y;
									dst_y = 0;
								}
								else {
									src_y = 0;
									dst_w = shading.Tile.idCollection;
								}

								if (dst_y + dst_w > boundingBox.Width) {
									dst_w = boundingBox.Width - dst_y;
								}

								int src_x;
								int dst_h;
								if (dst_x < 0) {
									src_x = -dst_x;
									dst_x = 0;
									dst_h = shading.Tile.messageInstance - src_x;
								}
								else {
									src_x = 0;
									dst_h = shading.Tile.messageInstance;
								}

								if (dst_x + dst_h > boundingBox.Height) {
									dst_h = boundingBox.Height - dst_x;
								}

								vec.ComposeBitmap (tileSurface, src_y, src_x, dst_w, dst_h, dst_y, dst_x, null, 0);
							}
						}
					}
				}
			}

			// As in ApplyShading, alpha goes through the clip's mask surface and is followed by
			// one composite of the whole canvas.
			if (surface != null) {
				surface.Adjust ((byte)(255 * alpha + 0.5));
			}

			ComposeBitmap (canvas, 0, 0, canvas.idCollection, canvas.messageInstance, boundingBox.X1, boundingBox.Y1, surface, 0);
		}
	}
}
