/*
 * Rasterizes vector paths, clip regions, images and tiling patterns onto a PdfRenderingSurface,
 * keeping a stack of graphics states whose top entry supplies the clip rectangle, mask and blend
 * mode for each draw. Each path draw prepares the shared path objects and m_Rasterizer, builds a
 * path from a GraphicPath under m_CurrentTransform, packs a colour and hands everything to
 * m_ScanRenderer. Clip calls render into a pooled or newly created mask surface and record it on
 * the top state, and NavigateView returns such a surface to the pool when its state is popped.
 * Image calls pick a scaler by image kind and by whether the image is shrunk or enlarged, then
 * fill a transformed unit square with it. Tiling patterns are stamped onto a temporary surface by
 * a second BitmapConverter and composited back with a single copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Holds one rendering context per target surface; FindFunction and GenerateResource each
	/// create a second instance over a temporary surface for pattern tiles.
	/// </summary>
	internal class BitmapConverter
	{
		/// <summary>
		/// Half-extent of the effectively unbounded rectangle that ClearTemplate gives m_Rasterizer
		/// when the top state's dataPosition flag is set for a clip path.
		/// </summary>
		private const double VECTOR_MAX_POINT = 999999.0;

		private int m_SurfaceWidth;
		private int m_SurfaceHeight;
		private object m_Tag;
		/// <summary>
		/// Matrix used by the path and image draws; ResolveTeltanex rebuilds it from
		/// m_InitialTransform combined with a per-object matrix.
		/// </summary>
		private PdfMatrix m_CurrentTransform;
		private PdfMatrix m_InitialTransform;
		/// <summary>
		/// Base of the content matrix for tiling patterns, set by ProcessDockingPane and combined
		/// with each pattern's own Matrix.
		/// </summary>
		private PdfMatrix m_PatternTransform;
		/// <summary>
		/// Graphics-state stack. The constructor pushes the bottom entry and NavigateView never
		/// pops it, so Peek always finds a state.
		/// </summary>
		private Stack<ActivitySettings> m_BlendStack;
		/// <summary>
		/// Blend renderers indexed by the top state's PdfBlendMode; every fill, stroke, image draw
		/// and surface copy assigns the matching entry to the surface renderer's dataPosition.
		/// </summary>
		private ViewCollection[] m_BlendRenderers;
		/// <summary>
		/// Reused by every draw: containerToken holds the packed colour, nodeSet the mask reader or
		/// null, and colorToken the fill flag, which is set only around the InsertBookmark and
		/// LoadPartition renders and reset to false afterwards.
		/// </summary>
		private GroupResolver m_FillInfo;
		private NodeEditor m_MaskReader;
		private PluginTree m_PathPoints;
		private OutlineContext m_PathOutline;
		private ControlType m_PathSegments;
		private ControlStream m_PathCommands;
		private MethodService m_PathBuilder;
		private RegistryStream m_Rasterizer;
		private PathTree m_ScanRenderer;
		private ReferenceInvoker m_MaskPool;
		private PdfRenderingSurface m_Surface;

		/// <summary>
		/// objPath goes straight to the PathTree scan renderer; the nested converters in
		/// FindFunction and GenerateResource pass this instance's m_ScanRenderer.reasonSet here.
		/// </summary>
		internal BitmapConverter(PdfRenderingSurface surface, int surfaceWidth, int surfaceHeight, int[] objPath)
		{
			m_Surface = surface;
			m_SurfaceWidth = surfaceWidth;
			m_SurfaceHeight = surfaceHeight;
			m_CurrentTransform = new PdfMatrix();
			m_InitialTransform = new PdfMatrix();
			m_PatternTransform = new PdfMatrix();
			m_FillInfo = new GroupResolver();
			m_PathPoints = new PluginTree();
			// The outline wraps m_PathPoints and m_Rasterizer wraps the outline, so these objects
			// are linked and every draw prepares them together before building a path.
			m_PathOutline = new OutlineContext(m_PathPoints);
			m_PathSegments = new ControlType();
			m_PathCommands = new ControlStream();
			m_PathBuilder = new MethodService(1.0, m_PathSegments);
			m_Rasterizer = new RegistryStream(m_PathOutline);
			m_ScanRenderer = new PathTree(objPath);
			m_MaskReader = new NodeEditor();
			m_MaskPool = new ReferenceInvoker();
			m_BlendStack = new Stack<ActivitySettings>();
			// The base state's RegistrySet starts with both rectangles equal to the surface
			// bounds; reasonSet is the rectangle that later draws give the rasterizer and clip
			// their patches against.
			surface.SaveTreeNode(surfaceHeight);
			RegistrySet ctx = new RegistrySet();
			ctx.containerHeader = new BoundingBox(surface.Bounds);
			ctx.reasonSet = new BoundingBox(surface.Bounds);
			ActivitySettings gs = new ActivitySettings();
			gs.wrapperSet = ctx;
			m_BlendStack.Push(gs);
			// Sixteen slots, one per blend mode filled in below; indexing with a value of 16 or
			// more throws IndexOutOfRangeException.
			m_BlendRenderers = new ViewCollection[16];
			m_BlendRenderers[(int)PdfBlendMode.Normal] = new FunctionHelper();
			m_BlendRenderers[(int)PdfBlendMode.Multiply] = new RegistryInvoker();
			m_BlendRenderers[(int)PdfBlendMode.Screen] = new ImageManager();
			m_BlendRenderers[(int)PdfBlendMode.Overlay] = new FileQueue();
			m_BlendRenderers[(int)PdfBlendMode.Darken] = new VectorType();
			m_BlendRenderers[(int)PdfBlendMode.Lighten] = new ActionLoader();
			m_BlendRenderers[(int)PdfBlendMode.ColorDodge] = new DriveSet();
			m_BlendRenderers[(int)PdfBlendMode.ColorBurn] = new FormProvider();
			m_BlendRenderers[(int)PdfBlendMode.HardLight] = new QueueCollection();
			m_BlendRenderers[(int)PdfBlendMode.SoftLight] = new DeviceService();
			m_BlendRenderers[(int)PdfBlendMode.Difference] = new FormCollection();
			m_BlendRenderers[(int)PdfBlendMode.Exclusion] = new DiskTable();
			m_BlendRenderers[(int)PdfBlendMode.Hue] = new DirectoryContext();
			// Saturation, Color and Luminosity each get a FunctionHelper, the same type used for
			// Normal.
			m_BlendRenderers[(int)PdfBlendMode.Saturation] = new FunctionHelper();
			m_BlendRenderers[(int)PdfBlendMode.Color] = new FunctionHelper();
			m_BlendRenderers[(int)PdfBlendMode.Luminosity] = new FunctionHelper();
		}

		/// <summary>
		/// Stored for callers only; nothing else in this class reads m_Tag.
		/// </summary>
		internal object ListFile
		{
			get
			{
				return m_Tag;
			}
			set
			{
				m_Tag = value;
			}
		}

		/// <summary>
		/// Base matrix that ResolveTeltanex combines with each per-object matrix.
		/// </summary>
		internal PdfMatrix ResolveConfig
		{
			get
			{
				return m_InitialTransform;
			}
		}

		internal PdfRenderingSurface FormatDisk
		{
			get
			{
				return m_Surface;
			}
		}

		/// <summary>
		/// Returns the mask held by the top state; the draw methods treat null there as having no
		/// mask.
		/// </summary>
		internal IMaskRenderingSurface ListClient()
		{
			return m_BlendStack.Peek().wrapperSet.wrapperSet;
		}

		/// <summary>
		/// Rebuilt from m_InitialTransform on each call, so consecutive calls replace the object
		/// matrix instead of accumulating it.
		/// </summary>
		internal void ResolveTeltanex(PdfMatrix matrix)
		{
			m_CurrentTransform.UpdateFrom(m_InitialTransform);
			m_CurrentTransform.Multiply(matrix);
		}

		/// <summary>
		/// Only later ResolveTeltanex calls see the new base; m_CurrentTransform keeps its value
		/// until then.
		/// </summary>
		internal void CleanDialog(PdfMatrix matrix)
		{
			m_InitialTransform = new PdfMatrix(matrix);
		}

		internal void ProcessDockingPane(PdfMatrix matrix)
		{
			m_PatternTransform = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Reports the top state's clip rectangle through the ref parameters.
		/// </summary>
		internal void DeleteMenu(ref int x, ref int y, ref int width, ref int height)
		{
			ActivitySettings gs = m_BlendStack.Peek();
			x = gs.wrapperSet.reasonSet.X1;
			y = gs.wrapperSet.reasonSet.Y1;
			width = gs.wrapperSet.reasonSet.Width;
			height = gs.wrapperSet.reasonSet.Height;
		}

		internal void GeneratePackage(byte r, byte g, byte b, byte a)
		{
			m_Surface.Clear(r, g, b, a);
		}

		/// <summary>
		/// Pushes a state made from the top one with ActivitySettings' copy constructor and labels
		/// it with tag, so NavigateView can pop back to this point.
		/// </summary>
		internal void AddVector(string tag)
		{
			ActivitySettings gs = new ActivitySettings(m_BlendStack.Peek());
			gs.reasonSet = tag;
			m_BlendStack.Push(gs);
		}

		/// <summary>
		/// Sets the blend mode on the top state object only, so popping it brings back the blend
		/// mode of the state below.
		/// </summary>
		internal void FormatOutline(PdfBlendMode blendMode)
		{
			m_BlendStack.Peek().queryID = blendMode;
		}

		internal PdfBlendMode RegisterMethod()
		{
			return m_BlendStack.Peek().queryID;
		}

		/// <summary>
		/// Pops one state, or with a tag keeps popping until a state with that tag has come off;
		/// the Count guards keep the base state, so an unknown tag stops with only the base left.
		/// </summary>
		internal void NavigateView(string tag)
		{
			if (m_BlendStack.Count > 1)
			{
				ActivitySettings gs;
				if (tag != null)
				{
					gs = m_BlendStack.Pop();
					while (gs.reasonSet != tag && m_BlendStack.Count > 1)
					{
						gs = m_BlendStack.Pop();
					}
				}
				else
				{
					gs = m_BlendStack.Pop();
				}
				// The popped state's mask surface is cleared and handed to m_MaskPool only if the
				// new top does not hold the same surface, or if only the base state remains.
				if (gs.wrapperSet.queryID != null)
				{
					if (m_BlendStack.Count == 1 || gs.wrapperSet.queryID != m_BlendStack.Peek().wrapperSet.queryID)
					{
						(gs.wrapperSet.queryID as PdfRenderingSurface).Clear(0);
						m_MaskPool.SortTeltanex(gs.wrapperSet.queryID);
					}
				}
			}
		}

		/// <summary>
		/// Strokes the path: it is built without the transform, and m_CurrentTransform goes to
		/// ShowDockingPane instead, which returns the pen width that the scan renderer uses.
		/// </summary>
		internal void PrintMenu(GraphicPath path, StrokeContext stroke, bool addLastPoint, byte[] argb)
		{
			// Every path-drawing method starts with these four calls on the shared path objects
			// and rasterizer before building its path; keep them first in any new draw method.
			m_PathPoints.CloneStore();
			m_PathSegments.CloneStore();
			m_PathCommands.CloneStore();
			m_Rasterizer.FormatDisk();
			// Expansion below 1 is raised to 1, e.g. 0.25 becomes 1.0, so a shrinking transform
			// never passes ExtractConfig less than the 1.0 that the fill and clip calls use.
			double scale = m_CurrentTransform.Expansion;
			if (scale < 1.0)
			{
				scale = 1.0;
			}

			m_PathBuilder.ExtractConfig(scale);
			m_PathBuilder.ListClient(path, false, m_PathCommands);
			ActivitySettings topState = m_BlendStack.Peek();
			// The rasterizer is bounded by the top state's clip rectangle.
			m_Rasterizer.ListClient(topState.wrapperSet.reasonSet.X1, topState.wrapperSet.reasonSet.Y1, topState.wrapperSet.reasonSet.X2, topState.wrapperSet.reasonSet.Y2);

			double penWidth = m_Rasterizer.ShowDockingPane(m_PathBuilder, stroke, m_CurrentTransform, 1.0, false, addLastPoint);

			// argb is read in R, G, B, A order and packed as 0xAARRGGBB; for {255, 0, 0, 128} the
			// value is 0x80FF0000.
			int bitmapColor = ((int)argb[3] << 24) | ((int)argb[0] << 16) | ((int)argb[1] << 8) | argb[2];

			// Renderer for the target surface; it receives the packed colour and the top state's
			// blend renderer.
			MethoselneNoer renderer = m_Surface.RegisterMethod(m_SurfaceWidth);
			m_FillInfo.containerToken = renderer.ReplaceEmulator(bitmapColor);
			renderer.dataPosition = m_BlendRenderers[(int)topState.queryID];
			// With a mask on the top state, the mask reader is set up over the clip rectangle and
			// attached to m_FillInfo; otherwise nodeSet is cleared so a mask from an earlier draw
			// does not carry over.
			if (topState.wrapperSet.wrapperSet != null)
			{
				m_MaskReader.ProcessResource(topState.wrapperSet.wrapperSet, topState.wrapperSet.reasonSet.X1, topState.wrapperSet.reasonSet.Y1, topState.wrapperSet.reasonSet.Width, topState.wrapperSet.reasonSet.Height);
				m_FillInfo.nodeSet = m_MaskReader;
			}
			else
			{
				m_FillInfo.nodeSet = null;
			}
			m_ScanRenderer.JoinLine(m_Rasterizer, m_FillInfo, renderer, false, penWidth);
		}

		/// <summary>
		/// Fills the path: unlike PrintMenu it is built with m_CurrentTransform applied, and
		/// fillMode sets the rasterizer's fill rule.
		/// </summary>
		internal void InsertBookmark(GraphicPath path, PdfFillMode fillMode, bool fill, byte[] argb)
		{
			m_PathPoints.CloneStore();
			m_PathSegments.CloneStore();
			m_PathCommands.CloneStore();
			m_Rasterizer.FormatDisk();
			m_PathBuilder.ExtractConfig(1.0);
			m_PathBuilder.FormatDisk(path, m_CurrentTransform, true, m_PathCommands);
			ActivitySettings topState = m_BlendStack.Peek();
			m_Rasterizer.ListClient(topState.wrapperSet.reasonSet.X1, topState.wrapperSet.reasonSet.Y1, topState.wrapperSet.reasonSet.X2, topState.wrapperSet.reasonSet.Y2);
			m_Rasterizer.RegisterMethod(m_PathBuilder, 0);
			m_Rasterizer.ResolveConfig = fillMode;
			int bitmapColor = ((int)argb[3] << 24) | ((int)argb[0] << 16) | ((int)argb[1] << 8) | argb[2];
			MethoselneNoer renderer = m_Surface.RegisterMethod(m_SurfaceWidth);
			m_FillInfo.containerToken = renderer.ReplaceEmulator(bitmapColor);
			// colorToken carries fill only for this draw and is reset below; PrintMenu depends on
			// that reset because it never sets the flag itself.
			m_FillInfo.colorToken = fill;
			renderer.dataPosition = m_BlendRenderers[(int)topState.queryID];
			if (topState.wrapperSet.wrapperSet != null)
			{
				m_MaskReader.ProcessResource(topState.wrapperSet.wrapperSet, topState.wrapperSet.reasonSet.X1, topState.wrapperSet.reasonSet.Y1, topState.wrapperSet.reasonSet.Width, topState.wrapperSet.reasonSet.Height);
				m_FillInfo.nodeSet = m_MaskReader;
			}
			else
			{
				m_FillInfo.nodeSet = null;
			}
			m_ScanRenderer.JoinLine(m_Rasterizer, m_FillInfo, renderer, false, 1.0);
			m_FillInfo.colorToken = false;
		}

		/// <summary>
		/// Renders a clip region, either a filled path or a stroke outline, into a mask surface and
		/// records the mask and its rectangle on the top state with IncreaseStream.
		/// </summary>
		internal void ClearTemplate(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool isClipPath)
		{
			m_PathPoints.CloneStore();
			m_PathSegments.CloneStore();
			m_PathCommands.CloneStore();
			m_Rasterizer.FormatDisk();
			m_PathBuilder.ExtractConfig(1.0);
			// For a stroke the path is built with an identity matrix and m_CurrentTransform goes
			// to ShowDockingPane; for a fill the transform is applied while building.
			if (stroke != null)
			{
				m_PathBuilder.FormatDisk(path, new PdfMatrix(), false, m_PathCommands);
			}
			else
			{
				m_PathBuilder.FormatDisk(path, m_CurrentTransform, true, m_PathCommands);
			}
			ActivitySettings gs = m_BlendStack.Peek();
			// When the top state's dataPosition flag is set and isClipPath is true, the rasterizer
			// is unbounded, the patch below is not clamped to the current clip, and the parent
			// mask is not applied.
			if (gs.wrapperSet.dataPosition && isClipPath)
			{
				m_Rasterizer.ListClient(-VECTOR_MAX_POINT, -VECTOR_MAX_POINT, VECTOR_MAX_POINT, VECTOR_MAX_POINT);
			}
			else
			{
				m_Rasterizer.ListClient(gs.wrapperSet.reasonSet.X1, gs.wrapperSet.reasonSet.Y1, gs.wrapperSet.reasonSet.X2, gs.wrapperSet.reasonSet.Y2);
			}
			double penWidth = 1.0;
			if (stroke != null)
			{
				// M11 serves as the stroke scale; when it is below 0.0001, as with a 90° rotation
				// where M11 is 0, M12 is used instead, e.g. M11 0 and M12 2 give 2.
				double scale = m_CurrentTransform.M11;
				if (scale < 0.0001)
				{
					scale = m_CurrentTransform.M12;
				}

				penWidth = m_Rasterizer.ShowDockingPane(m_PathBuilder, stroke, m_CurrentTransform, scale, false, false);
			}
			else
			{
				m_Rasterizer.RegisterMethod(m_PathBuilder, 0);
				m_Rasterizer.ResolveConfig = fillMode;
			}
			IMaskRenderingSurface wrkMask = null;
			// Patch rectangle from the extent that outputToken reports, with one added to the last
			// two values, e.g. x from 10 to 19 gives X1 10, X2 20 and width 10; if DisconnectView
			// is false it is an empty BoundingBox.
			BoundingBox wrkPatchRect = m_Rasterizer.outputToken.DisconnectView ? new BoundingBox(m_Rasterizer.outputToken.valuesSet, m_Rasterizer.outputToken.dataPosition, m_Rasterizer.outputToken.messageMap + 1, m_Rasterizer.outputToken.colorToken + 1) : new BoundingBox();
			if (!(gs.wrapperSet.dataPosition && isClipPath))
			{
				// Only the right and bottom edges are clamped to the clip rectangle.
				if (wrkPatchRect.X2 > gs.wrapperSet.reasonSet.X2)
				{
					wrkPatchRect.X2 = gs.wrapperSet.reasonSet.X2;
				}
				if (wrkPatchRect.Y2 > gs.wrapperSet.reasonSet.Y2)
				{
					wrkPatchRect.Y2 = gs.wrapperSet.reasonSet.Y2;
				}
			}
			// No mask is built for an empty patch; wrkMask then stays null and IncreaseStream
			// still receives it together with the rectangle.
			if (wrkPatchRect.X2 > wrkPatchRect.X1 && wrkPatchRect.Y2 > wrkPatchRect.Y1)
			{
				// A pooled mask of the patch size is reused if m_MaskPool has one and its bounds
				// are moved onto the patch; otherwise a new mask surface is created at the patch
				// position.
				wrkMask = m_MaskPool.JoinLine(wrkPatchRect.Width, wrkPatchRect.Height);
				if (wrkMask == null)
				{
					wrkMask = m_Surface.CleanDialog(wrkPatchRect.X1, wrkPatchRect.Y1, wrkPatchRect.Width, wrkPatchRect.Height);
					(wrkMask as PdfRenderingSurface).SaveTreeNode(m_SurfaceHeight);
				}
				else
				{
					wrkMask.MaskBounds.X1 = wrkPatchRect.X1;
					wrkMask.MaskBounds.Y1 = wrkPatchRect.Y1;
					wrkMask.MaskBounds.X2 = wrkPatchRect.X2;
					wrkMask.MaskBounds.Y2 = wrkPatchRect.Y2;
				}
				MethoselneNoer wrkRenderer = wrkMask.GetMaskRenderer() as MethoselneNoer;
				if (gs.wrapperSet.wrapperSet != null && (!gs.wrapperSet.dataPosition || !isClipPath))
				{
					m_MaskReader.ProcessResource(gs.wrapperSet.wrapperSet, gs.wrapperSet.reasonSet.X1, gs.wrapperSet.reasonSet.Y1, gs.wrapperSet.reasonSet.Width, gs.wrapperSet.reasonSet.Height);
					m_FillInfo.nodeSet = m_MaskReader;
				}
				else
				{
					m_FillInfo.nodeSet = null;
				}
				// Renders into the mask's renderer, not the target surface, with the pen width
				// from the stroke case or 1.0 for a fill.
				m_ScanRenderer.JoinLine(m_Rasterizer, m_FillInfo, wrkRenderer, false, penWidth);
			}
			gs.wrapperSet.IncreaseStream(wrkMask, wrkPatchRect, isClipPath);
		}

		/// <summary>
		/// Sets a rectangular clip: the rectangle is intersected with the current clip, e.g. x 10,
		/// y 20, width 30, height 40 against (0, 0, 25, 100) gives (10, 20, 25, 60), and if the top
		/// state has a queryID surface the matching part is extracted as the mask.
		/// </summary>
		internal void AttachPage(int x, int y, int width, int height)
		{
			ActivitySettings gs = m_BlendStack.Peek();
			BoundingBox patchRect = new BoundingBox(x, y, x + width, y + height);
			patchRect = BoundingBox.Intersect(patchRect, gs.wrapperSet.reasonSet);
			IMaskRenderingSurface tempMask = null;
			if (gs.wrapperSet.queryID != null)
			{
				tempMask = gs.wrapperSet.queryID.Extract(patchRect);
			}
			gs.wrapperSet.IncreaseStream(tempMask, patchRect, false);
		}

		internal void CloneClient(IMaskRenderingSurface mask)
		{
			m_BlendStack.Peek().wrapperSet.ProcessResource(mask);
		}

		/// <summary>
		/// Draws content, an image scaler, through the unit square as mapped by m_CurrentTransform,
		/// with an optional soft mask.
		/// </summary>
		internal void LoadPartition(ActivatorSet content, ActivatorSet softMask, bool fill)
		{
			// Device-to-image matrix: the current transform combined with a 1/width, 1/height
			// scale and then inverted; a 200×100 image gives factors 0.005 and 0.01. The
			// PartitionInvoker built from it is stored on the scaler.
			PdfMatrix contentTransform = new PdfMatrix(m_CurrentTransform);
			contentTransform.Multiply(PdfMatrix.ScaledMatrix(1.0 / content.AttachPage.Width, 1.0 / content.AttachPage.Height));
			contentTransform.Invert();
			content.ClearTemplate = new PartitionInvoker(contentTransform);
			if (softMask != null)
			{
				// The soft mask gets a matrix from its own size, which can differ from the
				// image's, and InsertBookmark is then called on it.
				PdfMatrix softMaskTransform = new PdfMatrix(m_CurrentTransform);
				softMaskTransform.Multiply(PdfMatrix.ScaledMatrix(1.0 / softMask.AttachPage.Width, 1.0 / softMask.AttachPage.Height));
				softMaskTransform.Invert();
				softMask.ClearTemplate = new PartitionInvoker(softMaskTransform);
				softMask.InsertBookmark();
			}
			m_PathPoints.CloneStore();
			m_PathSegments.CloneStore();
			m_PathCommands.CloneStore();
			m_Rasterizer.FormatDisk();
			m_PathBuilder.ExtractConfig(1.0);
			// Unit square {0, 0, 1, 1}; under m_CurrentTransform it covers the image's area on the
			// target.
			GraphicPath unitSquare = new MethodDictionary(new double[] { 0, 0, 1, 1 });
			m_PathBuilder.FormatDisk(unitSquare, m_CurrentTransform, false, m_PathCommands);
			ActivitySettings gs = m_BlendStack.Peek();
			m_Rasterizer.ListClient(gs.wrapperSet.reasonSet.X1, gs.wrapperSet.reasonSet.Y1, gs.wrapperSet.reasonSet.X2, gs.wrapperSet.reasonSet.Y2);
			m_Rasterizer.RegisterMethod(m_PathBuilder, 0);
			MethoselneNoer renderer = m_Surface.RegisterMethod(m_SurfaceWidth);
			// Colour 0 is packed here because SortTeltanex takes the pixels from content, not from
			// a flat colour.
			m_FillInfo.containerToken = renderer.ReplaceEmulator(0);
			renderer.dataPosition = m_BlendRenderers[(int)gs.queryID];
			if (gs.wrapperSet.wrapperSet != null)
			{
				m_MaskReader.ProcessResource(gs.wrapperSet.wrapperSet, gs.wrapperSet.reasonSet.X1, gs.wrapperSet.reasonSet.Y1, gs.wrapperSet.reasonSet.Width, gs.wrapperSet.reasonSet.Height);
				m_FillInfo.nodeSet = m_MaskReader;
			}
			else
			{
				m_FillInfo.nodeSet = null;
			}
			// For a 1×1 target with a SelectionTree scaler, every pixel of the first RGB strip is
			// set to the strip's integer average, e.g. {10,20,30, 30,40,50} becomes {20,30,40,
			// 20,30,40}.
			if (m_Surface.Width == 1 && m_Surface.Height == 1 && content is SelectionTree)
			{
				byte[] pixels = (content.AttachPage.ImageStream as PdfImageStream).Strips[0];
				int red = 0;
				int green = 0;
				int blue = 0;
				for (int i = 0; i < pixels.Length; i += 3)
				{
					red += pixels[i];
					green += pixels[i + 1];
					blue += pixels[i + 2];
				}
				red /= pixels.Length / 3;
				green /= pixels.Length / 3;
				blue /= pixels.Length / 3;
				for (int i = 0; i < pixels.Length; i += 3)
				{
					pixels[i] = (byte)red;
					pixels[i + 1] = (byte)green;
					pixels[i + 2] = (byte)blue;
				}
			}
			m_FillInfo.colorToken = fill;
			m_ScanRenderer.SortTeltanex(m_Rasterizer, m_FillInfo, renderer, content);
			m_FillInfo.colorToken = false;
		}

		/// <summary>
		/// Size of the unit square under m_CurrentTransform: width is the length of the mapped edge
		/// (0,0)-(1,0) and height of (1,0)-(1,1), each rounded to nearest, so scaling by 200 and
		/// 100 gives 200×100 whatever the translation.
		/// </summary>
		private void GetDestinationSize(out int width, out int height)
		{
			double temp_x, temp_y;
			m_CurrentTransform.TransformPoint(0, 0, out temp_x, out temp_y);
			double temp2_x, temp2_y;
			m_CurrentTransform.TransformPoint(1, 0, out temp2_x, out temp2_y);
			double temp3_x, temp3_y;
			m_CurrentTransform.TransformPoint(1, 1, out temp3_x, out temp3_y);
			width = (int)(System.Math.Sqrt((temp2_x - temp_x) * (temp2_x - temp_x) + (temp2_y - temp_y) * (temp2_y - temp_y)) + 0.5);
			height = (int)(System.Math.Sqrt((temp3_x - temp2_x) * (temp3_x - temp2_x) + (temp3_y - temp2_y) * (temp3_y - temp2_y)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. The downscaling mode is chosen only when both destination sizes
		/// fit within the image, e.g. 300×50 for a 200×100 image picks the upscaling mode.
		/// </summary>
		internal void DisposeFile(PdfVisualImage image, double matte, bool fill, PdfRendererImageOptions opt)
		{
			int destWidth, destHeight;
			GetDestinationSize(out destWidth, out destHeight);
			ActivatorSet scaler = null;
			PdfRendererImageScalingMode dsm = PdfRendererImageScalingMode.Bicubic;
			if (destWidth <= image.Width && destHeight <= image.Height)
			{
				dsm = opt.OpaqueImageDownscalingMode;
			}
			else
			{
				dsm = opt.OpaqueImageUpscalingMode;
			}

			switch (dsm)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// matte becomes a byte by rounding, e.g. 0.5 gives 128 and 1.0 gives 255.
					scaler = new DialogResolver(image, null, (byte)(255 * matte + 0.5));
					break;

				case PdfRendererImageScalingMode.Bilinear:
					scaler = new SelectionTree(image, null, (byte)(255 * matte + 0.5));
					break;

				case PdfRendererImageScalingMode.Bicubic:
					TemplateInfo info = new TemplateInfo();
					info.DisconnectView(new MenuCollection(), true);
					scaler = new ActivityTree(image, null, info, (byte)(255 * matte + 0.5));
					break;
			}

			LoadPartition(scaler, null, fill);
		}

		/// <summary>
		/// Draws an image with a soft mask; only mask depths of 1 and 8 bits build a mask scaler,
		/// any other depth leaves softMaskScaler null.
		/// </summary>
		internal void ExtractOptions(PdfVisualImage image, double matte, bool fill, PdfRendererImageOptions opt)
		{
			int destWidth, destHeight;
			GetDestinationSize(out destWidth, out destHeight);
			ActivatorSet scaler = null;
			ActivatorSet softMaskScaler = null;
			if (image.Mask != null)
			{
				int maskDepth = image.Mask.BitsPerComponent;
				switch (maskDepth)
				{
					case 1:
						byte[] palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
						// The TemplateInfo-based mask scaler is used when the mask is shrunk in
						// both directions or when Interpolate is set, the simpler one otherwise.
						if ((destWidth <= image.Mask.Width && destHeight <= image.Mask.Height) || image.Mask.Interpolate == true)
						{
							TemplateInfo info = new TemplateInfo();
							info.DisconnectView(new MenuCollection(), true);
							softMaskScaler = new RegistrySerializer(image.Mask, null, info, palette, (byte)(255 * matte + 0.5));
						}
						else
						{
							softMaskScaler = new AssemblyManager(image.Mask, null, palette, (byte)(255 * matte + 0.5));
						}
						break;

					case 8:
						if ((destWidth <= image.Mask.Width && destHeight <= image.Mask.Height) || image.Mask.Interpolate == true)
						{
							TemplateInfo info = new TemplateInfo();
							info.DisconnectView(new MenuCollection(), true);
							softMaskScaler = new FileSet(image.Mask, null, info, (byte)(255 * matte + 0.5));
						}
						else
						{
							softMaskScaler = new ClientLoader(image.Mask, null, (byte)(255 * matte + 0.5));
						}
						break;
				}
			}
			PdfRendererImageScalingMode dsm = PdfRendererImageScalingMode.Bicubic;
			if (destWidth <= image.Width && destHeight <= image.Height)
			{
				dsm = opt.TransparentImageDownscalingMode;
			}
			else
			{
				dsm = opt.TransparentImageUpscalingMode;
			}

			switch (dsm)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// The NearestNeighbour scaler is the only one here built without
					// softMaskScaler, though the soft mask still reaches LoadPartition.
					scaler = new AspectSite(image, null, (byte)(255 * matte + 0.5));
					break;

				case PdfRendererImageScalingMode.Bilinear:
					scaler = new ConditionEventArgs(image, null, (byte)(255 * matte + 0.5), softMaskScaler);
					break;

				case PdfRendererImageScalingMode.Bicubic:
					TemplateInfo info = new TemplateInfo();
					info.DisconnectView(new MenuCollection(), true);
					scaler = new SelectionSerializer(image, null, info, (byte)(255 * matte + 0.5), softMaskScaler);
					break;
			}

			LoadPartition(scaler, softMaskScaler, fill);
		}

		/// <summary>
		/// Same flow as DisposeFile, but with the IndexedImage scaling options and its own three
		/// scaler types.
		/// </summary>
		internal void QuoteWindow(PdfVisualImage image, double matte, bool fill, PdfRendererImageOptions opt)
		{
			int destWidth, destHeight;
			GetDestinationSize(out destWidth, out destHeight);
			ActivatorSet scaler = null;
			PdfRendererImageScalingMode dsm = PdfRendererImageScalingMode.Bicubic;
			if (destWidth <= image.Width && destHeight <= image.Height)
			{
				dsm = opt.IndexedImageDownscalingMode;
			}
			else
			{
				dsm = opt.IndexedImageUpscalingMode;
			}

			switch (dsm)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					scaler = new ClientLoader(image, null, (byte)(255 * matte + 0.5));
					break;

				case PdfRendererImageScalingMode.Bilinear:
					scaler = new ConditionHelper(image, null, (byte)(255 * matte + 0.5));
					break;

				case PdfRendererImageScalingMode.Bicubic:
					TemplateInfo info = new TemplateInfo();
					info.DisconnectView(new MenuCollection(), true);
					scaler = new FileSet(image, null, info, (byte)(255 * matte + 0.5));
					break;
			}

			LoadPartition(scaler, null, fill);
		}

		/// <summary>
		/// Like QuoteWindow, but each scaler also receives argb.
		/// </summary>
		internal void FreeDatabase(PdfVisualImage image, byte[] argb, double matte, bool fill, PdfRendererImageOptions opt)
		{
			int destWidth, destHeight;
			GetDestinationSize(out destWidth, out destHeight);
			ActivatorSet scaler = null;
			PdfRendererImageScalingMode dsm = PdfRendererImageScalingMode.Bicubic;
			if (destWidth <= image.Width && destHeight <= image.Height)
			{
				dsm = opt.IndexedImageDownscalingMode;
			}
			else
			{
				dsm = opt.IndexedImageUpscalingMode;
			}

			switch (dsm)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					scaler = new AssemblyManager(image, null, argb, (byte)(255 * matte + 0.5));
					break;

				case PdfRendererImageScalingMode.Bilinear:
					scaler = new ToolboxDictionary(image, null, argb, (byte)(255 * matte + 0.5));
					break;

				case PdfRendererImageScalingMode.Bicubic:
					TemplateInfo info = new TemplateInfo();
					info.DisconnectView(new MenuCollection(), true);
					scaler = new RegistrySerializer(image, null, info, argb, (byte)(255 * matte + 0.5));
					break;
			}

			LoadPartition(scaler, null, fill);
		}

		/// <summary>
		/// Uses the BlackWhiteImage options; the first two scalers match FreeDatabase and only the
		/// Bicubic case builds a different type, PackageStream.
		/// </summary>
		internal void DetachCondition(PdfVisualImage image, byte[] argb, double matte, bool fill, PdfRendererImageOptions opt)
		{
			int destWidth, destHeight;
			GetDestinationSize(out destWidth, out destHeight);
			ActivatorSet scaler = null;
			PdfRendererImageScalingMode dsm = PdfRendererImageScalingMode.Bicubic;
			if (destWidth <= image.Width && destHeight <= image.Height)
			{
				dsm = opt.BlackWhiteImageDownscalingMode;
			}
			else
			{
				dsm = opt.BlackWhiteImageUpscalingMode;
			}

			switch (dsm)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					scaler = new AssemblyManager(image, null, argb, (byte)(255 * matte + 0.5));
					break;

				case PdfRendererImageScalingMode.Bilinear:
					scaler = new ToolboxDictionary(image, null, argb, (byte)(255 * matte + 0.5));
					break;

				case PdfRendererImageScalingMode.Bicubic:
					TemplateInfo info = new TemplateInfo();
					info.DisconnectView(new MenuCollection(), true);
					scaler = new PackageStream(image, null, info, argb, (byte)(255 * matte + 0.5));
					break;
			}

			LoadPartition(scaler, null, fill);
		}

		/// <summary>
		/// Copies all of source, starting at its own top-left bounds corner, to destX, destY with
		/// no mask.
		/// </summary>
		internal void DeployBuilder(PdfRenderingSurface source, int destX, int destY)
		{
			DeployBuilder(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, destX, destY, null, 0);
		}

		/// <summary>
		/// Composites a region of source onto the target through the top state's blend renderer;
		/// mask and maskOffset go to DetachPane unchanged.
		/// </summary>
		internal void DeployBuilder(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			MethoselneNoer renderer = m_Surface.RegisterMethod(m_SurfaceWidth);
			ActivitySettings gs = m_BlendStack.Peek();
			renderer.dataPosition = m_BlendRenderers[(int)gs.queryID];
			renderer.DetachPane(source, sourceX, sourceY, width, height, destX, destY, mask, maskOffset);
		}

		/// <summary>
		/// Fills the current clip rectangle with a tiling pattern: a second BitmapConverter stamps
		/// tiles at their grid positions onto a temporary surface the size of that rectangle, then
		/// the surface is composited at the rectangle's corner with the current blend mode and
		/// mask.
		/// </summary>
		internal void FindFunction(GraphicPattern tiling, double alpha)
		{
			ActivitySettings gs = m_BlendStack.Peek();
			// An empty clip rectangle returns before any temporary surface is created.
			if (gs.wrapperSet.reasonSet.Width == 0 || gs.wrapperSet.reasonSet.Height == 0)
			{
				return;
			}

			BoundingBox compositeRect = gs.wrapperSet.reasonSet;
			PdfRenderingSurface tile = tiling.Tile;
			// Pattern space to device: m_PatternTransform combined with the pattern's own Matrix.
			PdfMatrix contentMatrix = new PdfMatrix(m_PatternTransform);
			contentMatrix.Multiply(tiling.Matrix);

			// Fast path when the Bbox starts at the origin, spans exactly one step and the matrix
			// only scales or turns by 90°: tile corners then lie at TX, TY plus whole multiples of
			// the content size.
			bool simpleTransform = tiling.Bbox[0] == 0.0 && tiling.Bbox[1] == 0.0 && tiling.Bbox[2] == tiling.XStep && tiling.Bbox[3] == tiling.YStep && (contentMatrix.IsScaled() || contentMatrix.Is90Rotated());

			double[] contentBbox = contentMatrix.TransformRectangle(tiling.Bbox[0], tiling.Bbox[1], tiling.Bbox[2], tiling.Bbox[3]);
			double contentWidth = contentBbox[2] - contentBbox[0];
			double contentHeight = contentBbox[3] - contentBbox[1];
			// Truncated sizes for the grid-index divisions below, raised to 1 so they never divide
			// by zero; e.g. 0.4 becomes 1.
			int iContentWidth = (int)contentWidth;
			int iContentHeight = (int)contentHeight;

			if (iContentWidth == 0)
			{
				iContentWidth = 1;
			}
			if (iContentHeight == 0)
			{
				iContentHeight = 1;
			}

			PdfMatrix iContentMatrix = new PdfMatrix(contentMatrix);
			iContentMatrix.Invert();
			// The clip rectangle mapped back into pattern space gives the tile index range that
			// can reach it; with x from 25 to 95, Bbox 0 to 10 and XStep 10, iMinX is floor(1.5) =
			// 1 and iMaxX is ceil(9.5) = 10.
			double[] patchRect = iContentMatrix.TransformRectangle(compositeRect.X1, compositeRect.Y1, compositeRect.X2, compositeRect.Y2);
			int iMinX = (int)(System.Math.Floor((patchRect[0] - tiling.Bbox[2]) / tiling.XStep));
			int iMaxX = (int)(System.Math.Ceiling((patchRect[2] - tiling.Bbox[0]) / tiling.XStep));
			int iMinY = (int)(System.Math.Floor((patchRect[1] - tiling.Bbox[3]) / tiling.YStep));
			int iMaxY = (int)(System.Math.Ceiling((patchRect[3] - tiling.Bbox[1]) / tiling.YStep));
			if (simpleTransform == true)
			{
				int iOrgX = (int)(contentMatrix.TX + 0.5);
				int iOrgY = (int)(contentMatrix.TY + 0.5);

				int pos;
				// C# integer division truncates toward zero, so one is subtracted left of the
				// origin to get the floor: X1 -5, origin 0, width 10 gives 0, then -1. The right
				// and bottom edges use <=, so an edge exactly on the origin maps to index -1.
				pos = (compositeRect.X1 - iOrgX) / iContentWidth;
				if (compositeRect.X1 < iOrgX)
				{
					pos -= 1;
				}
				if (pos < iMinX)
				{
					iMinX = pos;
				}
				pos = (compositeRect.X2 - iOrgX) / iContentWidth;
				if (compositeRect.X2 <= iOrgX)
				{
					pos -= 1;
				}
				if (pos > iMaxX)
				{
					iMaxX = pos;
				}
				pos = (compositeRect.Y1 - iOrgY) / iContentHeight;
				if (compositeRect.Y1 < iOrgY)
				{
					pos -= 1;
				}
				if (pos < iMinY)
				{
					iMinY = pos;
				}
				pos = (compositeRect.Y2 - iOrgY) / iContentHeight;
				if (compositeRect.Y2 <= iOrgY)
				{
					pos -= 1;
				}
				if (pos > iMaxY)
				{
					iMaxY = pos;
				}
			}
			// Offset of the mapped Bbox corner from the translation, added to each tile origin on
			// the general path.
			double tX = contentBbox[0] - contentMatrix.TX;
			double tY = contentBbox[1] - contentMatrix.TY;

			// The nested converter starts from its own base state over the temporary surface and
			// copies tiles with no mask; the real blend mode and mask apply only to the final
			// composite.
			PdfRenderingSurface tempSurface = m_Surface.CreateCompatibleSurface(0, 0, compositeRect.Width, compositeRect.Height);
			BitmapConverter tempBitmapConverter = new BitmapConverter(tempSurface, m_SurfaceWidth, m_SurfaceHeight, m_ScanRenderer.reasonSet);
			if (tiling.ArgbFill != 0)
			{
				// A nonzero ArgbFill recolours the tile before any copy is made.
				tile.SetColorForOpaquePixels(tiling.ArgbFill);
			}

			int tempDestX, tempDestY, tempSourceX, tempSourceY, destX, destY, patchWidth, patchHeight;
			// If the first column would start inside the rectangle, one more column is added on
			// the left, and likewise for rows, so the edge is covered.
			tempDestX = (int)(contentMatrix.TX + iMinX * contentWidth + 0.5) - compositeRect.X1;
			if (tempDestX > 0)
			{
				iMinX -= 1;
			}
			tempDestY = (int)(contentMatrix.TY + iMinY * contentHeight + 0.5) - compositeRect.Y1;
			if (tempDestY > 0)
			{
				iMinY -= 1;
			}
			IMaskRenderingSurface maskImage = gs.wrapperSet.wrapperSet;
			if (simpleTransform == true)
			{
				for (int i = iMinX; i <= iMaxX; i++)
				{
					tempDestX = (int)(contentMatrix.TX + i * contentWidth + 0.5) - compositeRect.X1;
					// Columns lying wholly left or right of the rectangle are skipped.
					if (tempDestX + tile.Bounds.Width < 0)
					{
						continue;
					}
					if (tempDestX >= compositeRect.Width)
					{
						continue;
					}

					// Clipping at the left edge: tempDestX -3 with a 10-pixel tile gives source x
					// 3, dest x 0 and width 7; the width is then cut at the right edge.
					if (tempDestX < 0)
					{
						tempSourceX = -tempDestX;
						destX = 0;
						patchWidth = tile.Bounds.Width + tempDestX;
					}
					else
					{
						tempSourceX = 0;
						destX = tempDestX;
						patchWidth = tile.Bounds.Width;
					}
					if (destX + patchWidth > compositeRect.Width)
					{
						patchWidth = compositeRect.Width - destX;
					}

					for (int j = iMinY; j <= iMaxY; j++)
					{
						tempDestY = (int)(contentMatrix.TY + j * contentHeight + 0.5) - compositeRect.Y1;
						if (tempDestY + tile.Bounds.Height < 0)
						{
							continue;
						}

						if (tempDestY >= compositeRect.Height)
						{
							continue;
						}

						if (tempDestY < 0)
						{
							tempSourceY = -tempDestY;
							destY = 0;
							patchHeight = tile.Bounds.Height - tempSourceY;
						}
						else
						{
							tempSourceY = 0;
							destY = tempDestY;
							patchHeight = tile.Bounds.Height;
						}
						if (destY + patchHeight > compositeRect.Height)
						{
							patchHeight = compositeRect.Height - destY;
						}

						tempBitmapConverter.DeployBuilder(tile, tempSourceX, tempSourceY, patchWidth, patchHeight, destX, destY, null, 0);
					}
				}
			}
			else
			{
				// General path: each tile origin i·XStep, j·YStep is mapped by contentMatrix and
				// shifted by tX, tY, and the tile's Width and Height are used for clipping.
				for (int i = iMinX; i <= iMaxX; i++)
				{
					for (int j = iMinY; j <= iMaxY; j++)
					{
						double x1 = i * tiling.XStep;
						double y1 = j * tiling.YStep;
						contentMatrix.TransformPoint(ref x1, ref y1);
						tempDestX = (int)(x1 + tX + 0.5) - compositeRect.X1;
						if (tempDestX + tile.Width < 0)
						{
							continue;
						}
						if (tempDestX >= compositeRect.Width)
						{
							continue;
						}

						tempDestY = (int)(y1 + tY + 0.5) - compositeRect.Y1;
						if (tempDestY + tile.Height < 0)
						{
							continue;
						}
						if (tempDestY >= compositeRect.Height)
						{
							continue;
						}

						if (tempDestX < 0)
						{
							tempSourceX = -tempDestX;
							destX = 0;
							patchWidth = tile.Width + tempDestX;
						}
						else
						{
							tempSourceX = 0;
							destX = tempDestX;
							patchWidth = tile.Width;
						}
						if (destX + patchWidth > compositeRect.Width)
						{
							patchWidth = compositeRect.Width - destX;
						}

						if (tempDestY < 0)
						{
							tempSourceY = -tempDestY;
							destY = 0;
							patchHeight = tile.Height - tempSourceY;
						}
						else
						{
							tempSourceY = 0;
							destY = tempDestY;
							patchHeight = tile.Height;
						}
						if (destY + patchHeight > compositeRect.Height)
						{
							patchHeight = compositeRect.Height - destY;
						}

						tempBitmapConverter.DeployBuilder(tile, tempSourceX, tempSourceY, patchWidth, patchHeight, destX, destY, null, 0);
					}
				}
			}
			// The mask is adjusted with alpha as a rounded byte, e.g. 0.25 gives 64, before the
			// final composite.
			if (maskImage != null)
			{
				maskImage.Adjust((byte)(255 * alpha + 0.5));
			}

			// A single composite of the whole tiled surface at the clip rectangle's corner.
			DeployBuilder(tempSurface, 0, 0, tempSurface.Width, tempSurface.Height, compositeRect.X1, compositeRect.Y1, maskImage, 0);
		}

		/// <summary>
		/// Same steps as FindFunction, except that the tile index range comes from the rectangle
		/// (0, 0, X2, Y2) and the fast path places tiles without subtracting the clip rectangle's
		/// X1 and Y1; the general path and the final composite match FindFunction.
		/// </summary>
		internal void GenerateResource(GraphicPattern tiling, double alpha)
		{
			ActivitySettings gs = m_BlendStack.Peek();
			if (gs.wrapperSet.reasonSet.Width == 0 || gs.wrapperSet.reasonSet.Height == 0)
			{
				return;
			}

			BoundingBox compositeRect = gs.wrapperSet.reasonSet;
			PdfRenderingSurface tile = tiling.Tile;
			PdfMatrix contentMatrix = new PdfMatrix(m_PatternTransform);
			contentMatrix.Multiply(tiling.Matrix);

			bool simpleTransform = tiling.Bbox[0] == 0.0 && tiling.Bbox[1] == 0.0 && tiling.Bbox[2] == tiling.XStep && tiling.Bbox[3] == tiling.YStep && (contentMatrix.IsScaled() || contentMatrix.Is90Rotated());

			double[] contentBbox = contentMatrix.TransformRectangle(tiling.Bbox[0], tiling.Bbox[1], tiling.Bbox[2], tiling.Bbox[3]);
			double contentWidth = contentBbox[2] - contentBbox[0];
			double contentHeight = contentBbox[3] - contentBbox[1];
			int iContentWidth = (int)contentWidth;
			int iContentHeight = (int)contentHeight;

			if (iContentWidth == 0)
			{
				iContentWidth = 1;
			}
			if (iContentHeight == 0)
			{
				iContentHeight = 1;
			}

			PdfMatrix iContentMatrix = new PdfMatrix(contentMatrix);
			iContentMatrix.Invert();
			// The mapped rectangle starts at 0, 0 here rather than at the clip rectangle's X1, Y1.
			double[] patchRect = iContentMatrix.TransformRectangle(0, 0, compositeRect.X2, compositeRect.Y2);
			int iMinX = (int)(System.Math.Floor((patchRect[0] - tiling.Bbox[2]) / tiling.XStep));
			int iMaxX = (int)(System.Math.Ceiling((patchRect[2] - tiling.Bbox[0]) / tiling.XStep));
			int iMinY = (int)(System.Math.Floor((patchRect[1] - tiling.Bbox[3]) / tiling.YStep));
			int iMaxY = (int)(System.Math.Ceiling((patchRect[3] - tiling.Bbox[1]) / tiling.YStep));
			if (simpleTransform == true)
			{
				int iOrgX = (int)(contentMatrix.TX + 0.5);
				int iOrgY = (int)(contentMatrix.TY + 0.5);

				int pos;
				pos = (compositeRect.X1 - iOrgX) / iContentWidth;
				if (compositeRect.X1 < iOrgX)
				{
					pos -= 1;
				}
				if (pos < iMinX)
				{
					iMinX = pos;
				}
				pos = (compositeRect.X2 - iOrgX) / iContentWidth;
				if (compositeRect.X2 <= iOrgX)
				{
					pos -= 1;
				}
				if (pos > iMaxX)
				{
					iMaxX = pos;
				}
				pos = (compositeRect.Y1 - iOrgY) / iContentHeight;
				if (compositeRect.Y1 < iOrgY)
				{
					pos -= 1;
				}
				if (pos < iMinY)
				{
					iMinY = pos;
				}
				pos = (compositeRect.Y2 - iOrgY) / iContentHeight;
				if (compositeRect.Y2 <= iOrgY)
				{
					pos -= 1;
				}
				if (pos > iMaxY)
				{
					iMaxY = pos;
				}
			}
			double tX = contentBbox[0] - contentMatrix.TX;
			double tY = contentBbox[1] - contentMatrix.TY;

			PdfRenderingSurface tempSurface = m_Surface.CreateCompatibleSurface(0, 0, compositeRect.Width, compositeRect.Height);
			BitmapConverter tempBitmapConverter = new BitmapConverter(tempSurface, m_SurfaceWidth, m_SurfaceHeight, m_ScanRenderer.reasonSet);
			if (tiling.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(tiling.ArgbFill);
			}

			int tempDestX, tempDestY, tempSourceX, tempSourceY, destX, destY, patchWidth, patchHeight;
			tempDestX = (int)(contentMatrix.TX + iMinX * contentWidth + 0.5);
			if (tempDestX > 0)
			{
				iMinX -= 1;
			}
			tempDestY = (int)(contentMatrix.TY + iMinY * contentHeight + 0.5);
			if (tempDestY > 0)
			{
				iMinY -= 1;
			}
			IMaskRenderingSurface maskImage = gs.wrapperSet.wrapperSet;
			if (simpleTransform == true)
			{
				for (int i = iMinX; i <= iMaxX; i++)
				{
					// Column positions are measured from 0 here, with no X1 offset, unlike the
					// matching loop in FindFunction.
					tempDestX = (int)(contentMatrix.TX + i * contentWidth + 0.5);
					if (tempDestX + tile.Bounds.Width < 0)
					{
						continue;
					}

					if (tempDestX >= compositeRect.Width)
					{
						continue;
					}

					if (tempDestX < 0)
					{
						tempSourceX = -tempDestX;
						destX = 0;
						patchWidth = tile.Bounds.Width + tempDestX;
					}
					else
					{
						tempSourceX = 0;
						destX = tempDestX;
						patchWidth = tile.Bounds.Width;
					}
					if (destX + patchWidth > compositeRect.Width)
					{
						patchWidth = compositeRect.Width - destX;
					}

					for (int j = iMinY; j <= iMaxY; j++)
					{
						tempDestY = (int)(contentMatrix.TY + j * contentHeight + 0.5);
						if (tempDestY + tile.Bounds.Height < 0)
						{
							continue;
						}

						if (tempDestY >= compositeRect.Height)
						{
							continue;
						}

						if (tempDestY < 0)
						{
							tempSourceY = -tempDestY;
							destY = 0;
							patchHeight = tile.Bounds.Height - tempSourceY;
						}
						else
						{
							tempSourceY = 0;
							destY = tempDestY;
							patchHeight = tile.Bounds.Height;
						}
						if (destY + patchHeight > compositeRect.Height)
						{
							patchHeight = compositeRect.Height - destY;
						}

						tempBitmapConverter.DeployBuilder(tile, tempSourceX, tempSourceY, patchWidth, patchHeight, destX, destY, null, 0);
					}
				}
			}
			else
			{
				for (int i = iMinX; i <= iMaxX; i++)
				{
					for (int j = iMinY; j <= iMaxY; j++)
					{
						double x1 = i * tiling.XStep;
						double y1 = j * tiling.YStep;
						contentMatrix.TransformPoint(ref x1, ref y1);
						tempDestX = (int)(x1 + tX + 0.5) - compositeRect.X1;
						if (tempDestX + tile.Width < 0)
						{
							continue;
						}
						if (tempDestX >= compositeRect.Width)
						{
							continue;
						}

						tempDestY = (int)(y1 + tY + 0.5) - compositeRect.Y1;
						if (tempDestY + tile.Height < 0)
						{
							continue;
						}
						if (tempDestY >= compositeRect.Height)
						{
							continue;
						}

						if (tempDestX < 0)
						{
							tempSourceX = -tempDestX;
							destX = 0;
							patchWidth = tile.Width + tempDestX;
						}
						else
						{
							tempSourceX = 0;
							destX = tempDestX;
							patchWidth = tile.Width;
						}
						if (destX + patchWidth > compositeRect.Width)
						{
							patchWidth = compositeRect.Width - destX;
						}

						if (tempDestY < 0)
						{
							tempSourceY = -tempDestY;
							destY = 0;
							patchHeight = tile.Height - tempSourceY;
						}
						else
						{
							tempSourceY = 0;
							destY = tempDestY;
							patchHeight = tile.Height;
						}
						if (destY + patchHeight > compositeRect.Height)
						{
							patchHeight = compositeRect.Height - destY;
						}

						tempBitmapConverter.DeployBuilder(tile, tempSourceX, tempSourceY, patchWidth, patchHeight, destX, destY, null, 0);
					}
				}
			}
			if (maskImage != null)
			{
				maskImage.Adjust((byte)(255 * alpha + 0.5));
			}

			DeployBuilder(tempSurface, 0, 0, tempSurface.Width, tempSurface.Height, compositeRect.X1, compositeRect.Y1, maskImage, 0);
		}
	}
}
