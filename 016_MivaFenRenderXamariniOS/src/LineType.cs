/*
 * Draws paths, images and tiled patterns onto one rendering surface, keeping a stack of drawing
 * states that each hold a bounding box, an optional mask surface and a blend mode. CopyForm pushes
 * a copy of the top state and AddMenuItem pops back to it; surfaces freed by a pop go into a pool
 * that ViewSelection reuses by size. The path methods share one pipeline: they call LoadConfig on
 * the shared rasterizer objects, feed the path, limit output to the top state's box, get a target
 * from the surface, wrap any top mask into m_RendererSettings and hand everything to
 * m_DashSettings. SortPane must set the origin matrix before SelectDevice composes the device
 * matrix. The image methods use that matrix to choose up- or downscaling and then run through
 * ReduceDevice. The pattern methods tile into a temporary surface through a nested instance and
 * then composite that surface back.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	using System.Collections.Generic;

	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Content;
	using MivaFen.Graphics;
	using MivaFen.Rendering;

	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;

	internal class LineType
	{
		/// <summary>
		/// Bits per pixel, passed to m_RenderingSurface.AddMenuItem on every draw and to the nested
		/// instances built for patterns.
		/// </summary>
		private int m_Bpp;
		private int m_PixelFormat;

		private object m_BackingControl;

		/// <summary>
		/// Base transform set by SortPane; SelectDevice multiplies the caller's matrix onto a copy
		/// of it.
		/// </summary>
		private PdfMatrix m_OriginMatrix;
		/// <summary>
		/// Composed transform (origin times current matrix) used by every path and image draw and
		/// by HideDatabase.
		/// </summary>
		private PdfMatrix m_DeviceMatrix;
		/// <summary>
		/// Set only through ChangeView; the pattern methods start their tile transform from it, not
		/// from m_DeviceMatrix.
		/// </summary>
		private PdfMatrix m_DeviceMatrixInverted;

		/// <summary>
		/// The bottom entry is the root state made in the constructor; AddMenuItem never pops it,
		/// so Peek always has a state to return.
		/// </summary>
		private Stack<DatabaseType> m_StateStack;

		/// <summary>
		/// Indexed by the top state's blend mode cast to int, so blend mode values must stay within
		/// 0 to 15.
		/// </summary>
		private TreeNodeSerializer[] m_Rasterizers;

		/// <summary>
		/// One settings object shared by all draws; cancelMap, optionsInitialized and userDataCount
		/// are rewritten on each call, so every method sets or clears them before use.
		/// </summary>
		private MenuService m_RendererSettings;

		/// <summary>
		/// Reused for each draw to wrap the top state's mask surface together with its box.
		/// </summary>
		private AspectSite m_WrappingPath;

		private ClientConverter m_CooperativeRenderer;
		private MenuSite m_AntiAliasingRenderer;

		private DockingPaneLoader m_BasicRasterizer;

		private AddinResolver m_DashPatternManager;

		private DockingPaneService m_WorldRasterizer;

		private PartitionScope m_WorldRenderer;

		private AspectEventArgs m_DashSettings;

		/// <summary>
		/// Receives mask surfaces released in AddMenuItem and hands them back in ViewSelection when
		/// a request matches their width and height.
		/// </summary>
		private NodeList m_MaskSurfacePool;

		private PdfRenderingSurface m_RenderingSurface;

		#region constructors

		/// <summary>
		/// dashPattern goes into m_DashSettings; the pattern methods pass
		/// m_DashSettings.wrapperHeader back into this constructor so nested instances get the same
		/// pattern.
		/// </summary>
		internal LineType(PdfRenderingSurface surface, int bpp, int pixelFormat, int[] dashPattern)
		{
			m_RenderingSurface = surface;

			m_Bpp = bpp;
			m_PixelFormat = pixelFormat;

			m_DeviceMatrix = new PdfMatrix();
			m_DeviceMatrixInverted = new PdfMatrix();
			m_OriginMatrix = new PdfMatrix();

			m_RendererSettings = new MenuService();

			// The renderer objects are chained: MenuSite is built on m_CooperativeRenderer,
			// m_WorldRenderer on MenuSite, and m_WorldRasterizer on m_BasicRasterizer.
			m_CooperativeRenderer = new ClientConverter();
			m_AntiAliasingRenderer = new MenuSite(m_CooperativeRenderer);
			m_BasicRasterizer = new DockingPaneLoader();
			m_DashPatternManager = new AddinResolver();
			m_WorldRasterizer = new DockingPaneService(1, m_BasicRasterizer);
			m_WorldRenderer = new PartitionScope(m_AntiAliasingRenderer);
			m_DashSettings = new AspectEventArgs(dashPattern);
			m_WrappingPath = new AspectSite();
			m_MaskSurfacePool = new NodeList();

			m_StateStack = new Stack<DatabaseType>();

			// The surface is given the pixel format before the root state reads its Bounds.
			surface.JoinToolbar(pixelFormat);

			// The root state's box and its rootQuery both start as copies of the full surface
			// bounds, so drawing with no pushed state is limited to the surface.
			var rootClip = new ToolbarSite();
			rootClip.rootQuery = new BoundingBox(surface.Bounds);
			rootClip.wrapperHeader = new BoundingBox(surface.Bounds);
			var rootState = new DatabaseType();
			rootState.syncObjectCollection = rootClip;
			m_StateStack.Push(rootState);

			// Entries 0, 13, 14 and 15 are all DatabaseDesigner; each other slot has its own type.
			m_Rasterizers = new TreeNodeSerializer[16];
			m_Rasterizers[0] = new DatabaseDesigner();
			m_Rasterizers[1] = new DialogEventArgs();
			m_Rasterizers[2] = new PaneContext();
			m_Rasterizers[3] = new SolutionToken();
			m_Rasterizers[4] = new DeploymentContext();
			m_Rasterizers[5] = new ToolboxManager();
			m_Rasterizers[6] = new EmulatorStream();
			m_Rasterizers[7] = new BuilderTable();
			m_Rasterizers[8] = new ServerSerializer();
			m_Rasterizers[9] = new PartitionType();
			m_Rasterizers[10] = new ConnectionHelper();
			m_Rasterizers[11] = new AssemblyToken();
			m_Rasterizers[12] = new MemoryLoader();
			m_Rasterizers[13] = new DatabaseDesigner();
			m_Rasterizers[14] = new DatabaseDesigner();
			m_Rasterizers[15] = new DatabaseDesigner();
		}

		#endregion constructors

		#region properties

		internal object CloseMenuItem
		{
			get { return m_BackingControl; }
			set { m_BackingControl = value; }
		}
        
		/// <summary>
		/// Returns the current instance; SortPane replaces it with a new matrix, so a reference
		/// fetched earlier keeps the old values.
		/// </summary>
		internal PdfMatrix RegisterActivity 
		{
			get { return m_OriginMatrix; }
		}
        
		internal PdfRenderingSurface DisconnectClient
		{
			get { return m_RenderingSurface; }
		}

		#endregion properties
		
		#region methods

		/// <summary>
		/// Returns the mask surface of the top state, the same one the draw methods wrap as the
		/// external mask; null when the state has none.
		/// </summary>
		internal IMaskRenderingSurface SplitQueue()
		{
			return m_StateStack.Peek().syncObjectCollection.syncObjectCollection;
		}

		/// <summary>
		/// Rebuilt from the origin each time, so repeated calls do not stack; a call made before
		/// SortPane composes with the identity origin from the constructor.
		/// </summary>
		internal void SelectDevice(PdfMatrix matrix)
		{
			m_DeviceMatrix.UpdateFrom(m_OriginMatrix);
			m_DeviceMatrix.Multiply(matrix);
		}

		internal void SortPane(PdfMatrix matrix)
		{
			m_OriginMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Stores a copy, so later changes to the caller's matrix do not reach the pattern methods.
		/// </summary>
		internal void ChangeView(PdfMatrix matrix)
		{
			m_DeviceMatrixInverted = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Reports the top state's box as origin plus size.
		/// </summary>
		internal void ListEditor(ref int x, ref int y, ref int width, ref int height)
		{
			var tos = m_StateStack.Peek();
			x = tos.syncObjectCollection.wrapperHeader.X1;
			y = tos.syncObjectCollection.wrapperHeader.Y1;
			width = tos.syncObjectCollection.wrapperHeader.Width;
			height = tos.syncObjectCollection.wrapperHeader.Height;
		}

		internal void EnableDatabase(byte blueByte, byte greenByte, byte redByte, byte alphaByte)
		{
			m_RenderingSurface.Clear(blueByte, greenByte, redByte, alphaByte);
		}

		/// <summary>
		/// The new state copies the top one and is tagged with id, so AddMenuItem(id) can later pop
		/// back to exactly this entry.
		/// </summary>
		internal void CopyForm(string id)
		{
			//push a new item onto the stack
			var newItem = new DatabaseType(m_StateStack.Peek());
			newItem.wrapperHeader = id;
			m_StateStack.Push(newItem);
		}

		/// <summary>
		/// The blend mode set here selects the m_Rasterizers entry for every later draw until the
		/// state is popped.
		/// </summary>
		internal void OpenAssistant(PdfBlendMode bm)
		{
			m_StateStack.Peek().urlCount = bm;
		}

		internal PdfBlendMode ReplaceVector()
		{
			return m_StateStack.Peek().urlCount;
		}

		/// <summary>
		/// Only the last popped state's surface is checked below; states popped earlier in the loop
		/// are dropped without any surface being returned to the pool.
		/// </summary>
		internal void AddMenuItem(string id)
		{
			if (m_StateStack.Count > 1)
			{
				DatabaseType tos;

				//look for the topmost group with the stored id, breaks out of loop if not found
				if (id != null)
				{
					// Pops until an entry tagged with id comes off or only the root is left; an id
					// that is not on the stack pops everything above the root.
					tos = m_StateStack.Pop();
					while (tos.wrapperHeader != id && m_StateStack.Count > 1)
						tos = m_StateStack.Pop();
				}
				else
					tos = m_StateStack.Pop();


				// The surface is cleared and pooled only when it differs from the new top's
				// surface, so a surface the parent still uses stays in place.
				if (tos.syncObjectCollection.urlCount != null)
				{
					if (tos.syncObjectCollection.urlCount != m_StateStack.Peek().syncObjectCollection.urlCount)
					{
						(tos.syncObjectCollection.urlCount as PdfRenderingSurface).Clear(0);
						m_MaskSurfacePool.AttachDevice(tos.syncObjectCollection.urlCount);
					}
				}
			}
		}

		/// <summary>
		/// Strokes gp with pen and fills the stroke using the solid colour in br, clipped to the
		/// top state's box and mask.
		/// </summary>
		internal void SaveSelection(GraphicPath gp, StrokeContext pen, bool seg, byte[] br)
		{
			m_CooperativeRenderer.LoadConfig();
			m_BasicRasterizer.LoadConfig();
			m_DashPatternManager.LoadConfig();

			m_WorldRenderer.DisconnectClient();
			// Expansion below 1 is raised to 1, so a shrinking matrix never lowers the
			// rasterizer's precision below that of an unscaled draw.
			var scale = m_DeviceMatrix.Expansion;
			if (scale < 1)
				scale = 1;

			m_WorldRasterizer.DeployToolbar(scale);
			m_WorldRasterizer.SelectDevice(gp, false, m_DashPatternManager);
			var tos = m_StateStack.Peek();
			m_WorldRenderer.SplitQueue(tos.syncObjectCollection.wrapperHeader.X1, tos.syncObjectCollection.wrapperHeader.Y1, tos.syncObjectCollection.wrapperHeader.X2, tos.syncObjectCollection.wrapperHeader.Y2);

			// The returned factor goes to CheckClient along with the target surface.
			var maskFactor = m_WorldRenderer.HideDatabase(m_WorldRasterizer, pen, m_DeviceMatrix, 1, false, seg);

			// Packs br[3] into the top byte, then br[0], br[1], br[2]; for br = {0x11, 0x22, 0x33,
			// 0xFF} this gives 0xFF112233, a negative int.
			int brInt = (br[3] << 24) + ((br[0] << 16) + (br[1] << 8) + br[2]);
			var mask_surface = m_RenderingSurface.AddMenuItem(m_Bpp);
			m_RendererSettings.optionsInitialized = mask_surface.ClearDockingPane(brInt);
			// The top state's blend mode picks the rasterizer the target uses for this draw.
			mask_surface.childPath = m_Rasterizers[(int)tos.urlCount];

			// With a mask present, m_WrappingPath wraps it with the top box and becomes cancelMap;
			// otherwise cancelMap is cleared so a previous draw's mask does not carry over.
			if (tos.syncObjectCollection.syncObjectCollection != null)
			{
				m_WrappingPath.JoinMenu(tos.syncObjectCollection.syncObjectCollection, tos.syncObjectCollection.wrapperHeader.X1, tos.syncObjectCollection.wrapperHeader.Y1, tos.syncObjectCollection.wrapperHeader.Width, tos.syncObjectCollection.wrapperHeader.Height);
				m_RendererSettings.cancelMap = m_WrappingPath;
			}
			else
			{
				m_RendererSettings.cancelMap = null;
			}

			m_DashSettings.CheckClient(m_WorldRenderer, m_RendererSettings, mask_surface, false, maskFactor);
		}

		/// <summary>
		/// Fills gp with colour br using fill rule pourMode; the path is transformed by
		/// m_DeviceMatrix while being fed, and factor 1.0 is used for the draw.
		/// </summary>
		internal void CleanActivity(GraphicPath gp, PdfFillMode pourMode, bool seg, byte[] br)
		{
			m_CooperativeRenderer.LoadConfig();
			m_BasicRasterizer.LoadConfig();
			m_DashPatternManager.LoadConfig();

			m_WorldRenderer.DisconnectClient();
			m_WorldRasterizer.DeployToolbar(1.0);
			m_WorldRasterizer.SplitQueue(gp, m_DeviceMatrix, true, m_DashPatternManager);

			var tos = m_StateStack.Peek();
			m_WorldRenderer.SplitQueue(tos.syncObjectCollection.wrapperHeader.X1, tos.syncObjectCollection.wrapperHeader.Y1, tos.syncObjectCollection.wrapperHeader.X2, tos.syncObjectCollection.wrapperHeader.Y2);

			m_WorldRenderer.ReplaceVector(m_WorldRasterizer, 0);
			m_WorldRenderer.RegisterActivity = pourMode;

			int brInt = (br[3] << 24) + ((br[0] << 16) + (br[1] << 8) + br[2]);
			var mask_surface = m_RenderingSurface.AddMenuItem(m_Bpp);
			m_RendererSettings.optionsInitialized = mask_surface.ClearDockingPane(brInt);
			// seg is stored in the shared settings only for this draw and reset to false after
			// CheckClient.
			m_RendererSettings.userDataCount = seg;
			mask_surface.childPath = m_Rasterizers[(int)tos.urlCount];
            
			if (tos.syncObjectCollection.syncObjectCollection != null)
			{
				m_WrappingPath.JoinMenu(tos.syncObjectCollection.syncObjectCollection, tos.syncObjectCollection.wrapperHeader.X1, tos.syncObjectCollection.wrapperHeader.Y1, tos.syncObjectCollection.wrapperHeader.Width,
					tos.syncObjectCollection.wrapperHeader.Height);
				m_RendererSettings.cancelMap = m_WrappingPath;
			}
			else
			{
				m_RendererSettings.cancelMap = null;
			}

			m_DashSettings.CheckClient(m_WorldRenderer, m_RendererSettings, mask_surface, false, 1.0);

			m_RendererSettings.userDataCount = false;
		}

		/// <summary>
		/// Renders gp (stroked when pen is given, otherwise filled with pourMode) into a mask
		/// surface and attaches it to the top state through TestPage.
		/// </summary>
		internal void ViewSelection(GraphicPath gp, StrokeContext pen, PdfFillMode pourMode, bool seg)
		{
			m_CooperativeRenderer.LoadConfig();
			m_BasicRasterizer.LoadConfig();
			m_DashPatternManager.LoadConfig();

			m_WorldRenderer.DisconnectClient();
			m_WorldRasterizer.DeployToolbar(1.0);

			// With a pen the path is fed untransformed and m_DeviceMatrix is applied by
			// HideDatabase; for a fill the matrix is applied while feeding.
			if (pen != null)
			{
				m_WorldRasterizer.SplitQueue(gp, new PdfMatrix(), false, m_DashPatternManager);
			}
			else
			{
				m_WorldRasterizer.SplitQueue(gp, m_DeviceMatrix, true, m_DashPatternManager);
			}

			var tos = m_StateStack.Peek();
			// When the top state's childPath flag and seg are both true, limits of plus or minus
			// 999999 are used, and the box clamp below is skipped.
			if (tos.syncObjectCollection.childPath && seg)
			{
				m_WorldRenderer.SplitQueue(-999999, -999999, 999999, 999999);
			}
			else
			{
				m_WorldRenderer.SplitQueue(tos.syncObjectCollection.wrapperHeader.X1, tos.syncObjectCollection.wrapperHeader.Y1, tos.syncObjectCollection.wrapperHeader.X2, tos.syncObjectCollection.wrapperHeader.Y2);
			}
			double mfactor = 1;

			if (pen != null)
			{
				// Pen scale comes from |M11|; under a 90-degree rotation M11 is near 0, so below
				// 0.0001 it falls back to |M12|.
				var scale = Math.Abs(m_DeviceMatrix.M11);
				if (scale < 0.0001)
					scale = Math.Abs(m_DeviceMatrix.M12);

				mfactor = m_WorldRenderer.HideDatabase(m_WorldRasterizer, pen, m_DeviceMatrix, scale, false, false);
			}
			else
			{
				m_WorldRenderer.ReplaceVector(m_WorldRasterizer, 0);
				m_WorldRenderer.RegisterActivity = pourMode;
			}

			IMaskRenderingSurface test = null;

			// The bounds the renderer last reported; when FormatPackage is false, an empty default
			// box is used.
			var lastBox = m_WorldRenderer.lastWrapper;
			BoundingBox bb;

			if (lastBox.FormatPackage)
			{
				bb = new BoundingBox(lastBox.address, lastBox.childPath, lastBox.firstId + 1, lastBox.userDataCount + 1);
			}
			else
			{
				bb = new BoundingBox();
			}

			// Only the right and bottom edges are clamped to the top box.
			if (!(tos.syncObjectCollection.childPath && seg))
			{
				if (bb.X2 > tos.syncObjectCollection.wrapperHeader.X2)
					bb.X2 = tos.syncObjectCollection.wrapperHeader.X2;
				if (bb.Y2 > tos.syncObjectCollection.wrapperHeader.Y2)
					bb.Y2 = tos.syncObjectCollection.wrapperHeader.Y2;
			}

			// An empty box skips all rendering, and test stays null for TestPage.
			if (bb.X2 > bb.X1 && bb.Y2 > bb.Y1)
			{
				// A pooled surface of the same width and height is reused with its bounds moved to
				// bb; otherwise a new one is made from the main surface and given the pixel
				// format.
				test = m_MaskSurfacePool.CheckClient(bb.Width, bb.Height);
				if (test == null)
				{
					test = m_RenderingSurface.ChangeView(bb.X1, bb.Y1, bb.Width, bb.Height);
					(test as PdfRenderingSurface).JoinToolbar(m_PixelFormat);
				}
				else
				{
					test.MaskBounds.X1 = bb.X1;
					test.MaskBounds.Y1 = bb.Y1;
					test.MaskBounds.X2 = bb.X2;
					test.MaskBounds.Y2 = bb.Y2;
				}

				var mask_surface = test.GetMaskRenderer() as NodeProvider;

				if (tos.syncObjectCollection.syncObjectCollection != null)
				{
					if (!(tos.syncObjectCollection.childPath && seg))
					{
						m_WrappingPath.JoinMenu(tos.syncObjectCollection.syncObjectCollection, tos.syncObjectCollection.wrapperHeader.X1, tos.syncObjectCollection.wrapperHeader.Y1, tos.syncObjectCollection.wrapperHeader.Width,
							tos.syncObjectCollection.wrapperHeader.Height);
						m_RendererSettings.cancelMap = m_WrappingPath;
					}
					else
					{
						m_RendererSettings.cancelMap = null;
					}
				}
				else
				{
					m_RendererSettings.cancelMap = null;
				}

				m_DashSettings.CheckClient(m_WorldRenderer, m_RendererSettings, mask_surface, false, mfactor);
			}

			// Called even when nothing was rendered, passing a null surface together with the box.
			tos.syncObjectCollection.TestPage(test, bb, seg);
		}

		/// <summary>
		/// Intersects the given rectangle with the top box; when the top state has a surface, it
		/// extracts that area from it, then hands the result to TestPage with seg false.
		/// </summary>
		internal void UncheckMethod(int x, int y, int width, int height)
		{
			var tos = m_StateStack.Peek();
			var bb = new BoundingBox(x, y, x + width, y + height);
			bb = BoundingBox.Intersect(bb, tos.syncObjectCollection.wrapperHeader);
			IMaskRenderingSurface surface = null;

			if (tos.syncObjectCollection.urlCount != null)
			{
				surface = tos.syncObjectCollection.urlCount.Extract(bb);
			}

			tos.syncObjectCollection.TestPage(surface, bb, false);
		}

		/// <summary>
		/// Hands surface to the top state's JoinMenu.
		/// </summary>
		internal void ReplaceProject(IMaskRenderingSurface surface)
		{
			m_StateStack.Peek().syncObjectCollection.JoinMenu(surface);
		}

		/// <summary>
		/// Renders image source back (optionally modulated by mask) into the placement of the unit
		/// square under m_DeviceMatrix, with the top state's box, mask and blend mode.
		/// </summary>
		internal void ReduceDevice(ReferenceScope back, ReferenceScope mask, bool luminosity)
		{
			var mxBack = new PdfMatrix(m_DeviceMatrix);
			// Device matrix combined with a scale of 1/Width and 1/Height of the source image,
			// then inverted; back receives this through AddinFactory.
			mxBack.Multiply(PdfMatrix.ScaledMatrix(1.0 / back.UncheckMethod.Width, 1.0 / back.UncheckMethod.Height));
			mxBack.Invert();

			back.ViewSelection = new AddinFactory(mxBack);

			if (mask != null)
			{
				var mxMask = new PdfMatrix(m_DeviceMatrix);
				mxMask.Multiply(PdfMatrix.ScaledMatrix(1.0 / mask.UncheckMethod.Width, 1.0 / mask.UncheckMethod.Height));
				mxMask.Invert();

				mask.ViewSelection = new AddinFactory(mxMask);
				mask.CleanActivity();
			}

			m_CooperativeRenderer.LoadConfig();
			m_BasicRasterizer.LoadConfig();
			m_DashPatternManager.LoadConfig();

			m_WorldRenderer.DisconnectClient();
			m_WorldRasterizer.DeployToolbar(1);

			// A path from the coordinates 0, 0, 1, 1, fed through m_DeviceMatrix, which marks out
			// the area the image covers.
			GraphicPath bo = new BuilderDesigner(new double[] { 0, 0, 1, 1 });

			m_WorldRasterizer.SplitQueue(bo, m_DeviceMatrix, false, m_DashPatternManager);

			var tos = m_StateStack.Peek();
			m_WorldRenderer.SplitQueue(tos.syncObjectCollection.wrapperHeader.X1, tos.syncObjectCollection.wrapperHeader.Y1, tos.syncObjectCollection.wrapperHeader.X2, tos.syncObjectCollection.wrapperHeader.Y2);

			m_WorldRenderer.ReplaceVector(m_WorldRasterizer, 0);
			var mask_surface = m_RenderingSurface.AddMenuItem(m_Bpp);
			m_RendererSettings.optionsInitialized = mask_surface.ClearDockingPane(0);
			mask_surface.childPath = m_Rasterizers[(int)tos.urlCount];

			if (tos.syncObjectCollection.syncObjectCollection != null)
			{
				m_WrappingPath.JoinMenu(tos.syncObjectCollection.syncObjectCollection, tos.syncObjectCollection.wrapperHeader.X1, tos.syncObjectCollection.wrapperHeader.Y1, tos.syncObjectCollection.wrapperHeader.Width,
					tos.syncObjectCollection.wrapperHeader.Height);
				m_RendererSettings.cancelMap = m_WrappingPath;
			}
			else
			{
				m_RendererSettings.cancelMap = null;
			}

			// For a 1 by 1 target with a GroupSet source, every RGB triple in the first strip is
			// replaced by the average of all of them.
			if (m_RenderingSurface.Width == 1)
			{
				if (m_RenderingSurface.Height == 1 && back is GroupSet)
				{
					var dest = (back.UncheckMethod.ImageStream as PdfImageStream).Strips[0];
					int bgr = 0, bgg = 0, bgb = 0;

					for (int i = 0; i < dest.Length; i += 3)
					{
						bgr += dest[i];
						bgg += dest[i + 1];
						bgb += dest[i + 2];
					}

					// Integer averages: for dest = {10, 20, 30, 30, 40, 50} the sums are 40, 60,
					// 80, and dividing by 2 pixels writes 20, 30, 40 into both.
					bgr = bgr / (dest.Length / 3);
					bgg = bgg / (dest.Length / 3);
					bgb = bgb / (dest.Length / 3);

					for (int i = 0; i < dest.Length; i += 3)
					{
						dest[i] = (byte)bgr;
						dest[i + 1] = (byte)bgg;
						dest[i + 2] = (byte)bgb;
					}
				}
			}

			// luminosity is held in the shared settings only during AttachDevice and then reset.
			m_RendererSettings.userDataCount = luminosity;
			m_DashSettings.AttachDevice(m_WorldRenderer, m_RendererSettings, mask_surface, back);
			m_RendererSettings.userDataCount = false;
		}

		/// <summary>
		/// Measures how many device pixels the unit square spans: width is the length of the
		/// transformed (0,0)-(1,0) edge, height that of (1,0)-(1,1).
		/// </summary>
		void HideDatabase(out int width, out int height)
		{
			double x0, y0;
			m_DeviceMatrix.TransformPoint(0, 0, out x0, out y0);
			double x1, y1;
			m_DeviceMatrix.TransformPoint(1, 0, out x1, out y1);
			double x2, y2;
			m_DeviceMatrix.TransformPoint(1, 1, out x2, out y2);

			// Scale 200 in x and 100 in y maps (1,0) to (200,0) and (1,1) to (200,100), giving
			// width 200 and height 100; a rotation leaves these lengths unchanged.
			width = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			height = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		internal void ViewDrive(PdfVisualImage image, double opacity, bool luminosity, PdfRendererImageOptions poImageOptions)
		{
			int width, height;
			HideDatabase(out width, out height);

			ReferenceScope back = null;
			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
			// If the device area fits within the image (for example 200x150 for a 400x300 image),
			// the downscaling mode is used; otherwise the upscaling mode.
			if (width <= image.Width && height <= image.Height)
				scalingMode = poImageOptions.OpaqueImageDownscalingMode;
			else
				scalingMode = poImageOptions.OpaqueImageUpscalingMode;

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// Opacity is turned into a byte with rounding: 0.5 gives 128, 1.0 gives 255.
					back = new PluginHelper(image, null, (byte)(opacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					back = new GroupSet(image, null, (byte)(opacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					var bicubicFilter = new EditorDesigner();
					bicubicFilter.BatchBuildVector(new DomainSettings(), true);
					back = new TextFileStack(image, null, bicubicFilter, (byte)(opacity * 255 + 0.5));
					break;
			}

			ReduceDevice(back, null, luminosity);
		}

		/// <summary>
		/// Like ViewDrive but with the transparent-image modes, and a mask source is built from
		/// image.Mask when one exists.
		/// </summary>
		internal void ToggleAssistant(PdfVisualImage image, double opacity, bool luminosity, PdfRendererImageOptions poImageOptions)
		{
			int width, height;
			HideDatabase(out width, out height);

			ReferenceScope back = null;
			ReferenceScope mask = null;

			if (image.Mask != null)
			{
				var Mask = image.Mask;

				byte[] background = null;
				switch (Mask.BitsPerComponent)
				{
					case 1:
						background = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
						// For 1-bit masks the filtered source is used when the device area fits in
						// the mask or the mask asks for interpolation; otherwise the unfiltered
						// one; the fixed byte array is passed as background either way.
						if ((width <= Mask.Width && height <= Mask.Height) || Mask.Interpolate)
						{
							var bicubicFilter = new EditorDesigner();
							bicubicFilter.BatchBuildVector(new DomainSettings(), true);
							mask = new DialogSet(Mask, null, bicubicFilter, background, (byte)(opacity * 255 + 0.5));
						}
						else
							mask = new FileAttribute(Mask, null, background, (byte)(opacity * 255 + 0.5));
						break;
					// 8-bit masks choose between filtered and unfiltered sources by the same test;
					// other bit depths leave mask null.
					case 8:
						if ((width <= Mask.Width && height <= Mask.Height) || Mask.Interpolate)
						{
							var bicubicFilter = new EditorDesigner();
							bicubicFilter.BatchBuildVector(new DomainSettings(), true);
							mask = new TreeNodeManager(Mask, null, bicubicFilter, (byte)(opacity * 255 + 0.5));
						}
						else
							mask = new DriveStream(Mask, null, (byte)(opacity * 255 + 0.5));
						break;
				}
			}

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (width <= image.Width && height <= image.Height)
				scalingMode = poImageOptions.TransparentImageDownscalingMode;
			else
				scalingMode = poImageOptions.TransparentImageUpscalingMode;

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					back = new MethodStream(image, null, (byte)(opacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					back = new ActionInfo(image, null, (byte)(opacity * 255 + 0.5), mask);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					var bicubicFilter = new EditorDesigner();
					bicubicFilter.BatchBuildVector(new DomainSettings(), true);
					back = new PaneLayout(image, null, bicubicFilter, (byte)(opacity * 255 + 0.5), mask);
					break;
			}

			// mask reaches ReduceDevice, which sets its inverted matrix and calls CleanActivity on
			// it.
			ReduceDevice(back, mask, luminosity);
		}

		/// <summary>
		/// Uses the indexed-image scaling modes to choose among three sources, none of which takes
		/// a background.
		/// </summary>
		internal void DeployRegistry(PdfVisualImage image, double opacity, bool luminosity, PdfRendererImageOptions poImageOptions)
		{
			int width, height;
			HideDatabase(out width, out height);

			ReferenceScope back = null;
			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
			if (width <= image.Width && height <= image.Height)
				scalingMode = poImageOptions.IndexedImageDownscalingMode;
			else
				scalingMode = poImageOptions.IndexedImageUpscalingMode;

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					back = new DriveStream(image, null, (byte)(opacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					back = new MemoryContext(image, null, (byte)(opacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					var bicubicFilter = new EditorDesigner();
					bicubicFilter.BatchBuildVector(new DomainSettings(), true);
					back = new TreeNodeManager(image, null, bicubicFilter, (byte)(opacity * 255 + 0.5));
					break;
			}

			ReduceDevice(back, null, luminosity);
		}
        
		/// <summary>
		/// Also uses the indexed-image modes, but each source takes the bkg bytes.
		/// </summary>
		internal void RebuildResource(PdfVisualImage image, byte[] bkg, double opacity, bool luminosity, PdfRendererImageOptions poImageOptions)
		{
			int width, height;
			HideDatabase(out width, out height);

			ReferenceScope back = null;
			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
			if (width <= image.Width && height <= image.Height)
				scalingMode = poImageOptions.IndexedImageDownscalingMode;
			else
				scalingMode = poImageOptions.IndexedImageUpscalingMode;

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					back = new FileAttribute(image, null, bkg, (byte)(opacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					back = new PageStack(image, null, bkg, (byte)(opacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					var bicubicFilter = new EditorDesigner();
					bicubicFilter.BatchBuildVector(new DomainSettings(), true);
					back = new DialogSet(image, null, bicubicFilter, bkg, (byte)(opacity * 255 + 0.5));
					break;
			}

			ReduceDevice(back, null, luminosity);
		}

		/// <summary>
		/// Black-and-white counterpart: same nearest and bilinear sources as RebuildResource, with
		/// ControlScope for bicubic.
		/// </summary>
		internal void SortView(PdfVisualImage image, byte[] bkg, double opacity, bool luminosity, PdfRendererImageOptions poImageOptions)
		{
			int width, height;
			HideDatabase(out width, out height);

			ReferenceScope back = null;
			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
			if (width <= image.Width && height <= image.Height)
				scalingMode = poImageOptions.BlackWhiteImageDownscalingMode;
			else
				scalingMode = poImageOptions.BlackWhiteImageUpscalingMode;
			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					back = new FileAttribute(image, null, bkg, (byte)(opacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					back = new PageStack(image, null, bkg, (byte)(opacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					var bicubicFilter = new EditorDesigner();
					bicubicFilter.BatchBuildVector(new DomainSettings(), true);
					back = new ControlScope(image, null, bicubicFilter, bkg, (byte)(opacity * 255 + 0.5));
					break;
			}

			ReduceDevice(back, null, luminosity);
		}

		/// <summary>
		/// Copies all of source, starting at its bounds origin, to destX, destY with no mask and
		/// flags 0.
		/// </summary>
		internal void TestControl(PdfRenderingSurface source, int destX, int destY)
		{
			TestControl(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, destX, destY, null, 0);
		}
        
		/// <summary>
		/// Each copy gets a new target from the surface and uses the top state's blend-mode
		/// rasterizer; the top box is not applied here.
		/// </summary>
		internal void TestControl(PdfRenderingSurface source, int srcX, int srcY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int flags)
		{
			var mask_surface = m_RenderingSurface.AddMenuItem(m_Bpp);
			var tos = m_StateStack.Peek();
			mask_surface.childPath = m_Rasterizers[(int)tos.urlCount];
			mask_surface.AddMemory(source, srcX, srcY, width, height, destX, destY, mask, flags);
		}

		/// <summary>
		/// Fills the top state's box with copies of pattern.Tile, laid out by the pattern steps
		/// under m_DeviceMatrixInverted times the pattern matrix, then composites the result
		/// through the top mask.
		/// </summary>
		internal void ShowPartition(GraphicPattern pattern, double mFactor)
		{
			var tos = m_StateStack.Peek();

			if (tos.syncObjectCollection.wrapperHeader.Width == 0 || tos.syncObjectCollection.wrapperHeader.Height == 0)
				return;

			var dstbb = tos.syncObjectCollection.wrapperHeader;

			var tile = pattern.Tile;
			var mx = new PdfMatrix(m_DeviceMatrixInverted);
			mx.Multiply(pattern.Matrix);

			//determine if matrix is a simple translation followed by a safe scale or rotate
			bool simpleCase = pattern.Bbox[0] == 0 &&
							  pattern.Bbox[1] == 0 &&
							  pattern.Bbox[2] == pattern.XStep &&
							  pattern.Bbox[3] == pattern.YStep &&
							  (mx.IsScaled() || mx.Is90Rotated());

			// Device-space rectangle of one tile; its width and height give the spacing used in
			// the simple case.
			var dps = mx.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double pwidth = dps[2] - dps[0];
			double pheight = dps[3] - dps[1];

			// Sizes are truncated and raised to at least 1, so the integer divisions below cannot
			// divide by zero.
			int tileWidth = (int)pwidth;
			int tileHeight = (int)pheight;
			if (tileWidth == 0)
				tileWidth = 1;
			if (tileHeight == 0)
				tileHeight = 1;

			var revmx = new PdfMatrix(mx);
			revmx.Invert();
			var dr = revmx.TransformRectangle(dstbb.X1, dstbb.Y1, dstbb.X2, dstbb.Y2);
			// Tile index ranges are widened by one tile bbox on each side: dr[0] = 25, Bbox[2] =
			// 10, XStep = 10 gives floor(1.5) = 1; dr[2] = 95, Bbox[0] = 0 gives ceil(9.5) = 10.
			int minXIdx = (int)System.Math.Floor((dr[0] - pattern.Bbox[2]) / pattern.XStep);
			int maxXIdx = (int)System.Math.Ceiling((dr[2] - pattern.Bbox[0]) / pattern.XStep);
			int minYIdx = (int)System.Math.Floor((dr[1] - pattern.Bbox[3]) / pattern.YStep);
			int maxYIdx = (int)System.Math.Ceiling((dr[3] - pattern.Bbox[1]) / pattern.YStep);

			// In the simple case an integer estimate can only widen the ranges, never narrow them.
			if (simpleCase)
			{
				int x0i = (int)(mx.TX + 0.5);
				int y0i = (int)(mx.TY + 0.5);

				// C# division truncates toward zero, so X1 = -5, x0i = 0, tileWidth = 10 gives 0;
				// the decrement makes it -1, so the tile starting at -10 that covers -5 is
				// included.
				int _minXIdx = (dstbb.X1 - x0i) / tileWidth;
				if (dstbb.X1 < x0i)
					_minXIdx--;
				if (_minXIdx < minXIdx)
					minXIdx = _minXIdx;

				int _maxXIdx = (dstbb.X2 - x0i) / tileWidth;
				if (dstbb.X2 <= x0i)
					_maxXIdx--;
				if (_maxXIdx > maxXIdx)
					maxXIdx = _maxXIdx;

				int _minYIdx = (dstbb.Y1 - y0i) / tileHeight;
				if (dstbb.Y1 < y0i)
					_minYIdx--;
				if (_minYIdx < minYIdx)
					minYIdx = _minYIdx;

				int _maxYIdx = (dstbb.Y2 - y0i) / tileHeight;
				if (dstbb.Y2 <= y0i)
					_maxYIdx--;
				if (_maxYIdx > maxYIdx)
					maxYIdx = _maxYIdx;
			}

			// Offset of the transformed bbox corner from the translation, added to each
			// transformed tile origin in the general loop.
			double x0 = dps[0] - mx.TX;
			double y0 = dps[1] - mx.TY;

			// The temporary surface matches the box size; its origin stands for dstbb.X1,
			// dstbb.Y1.
			var m_PatternSurface = m_RenderingSurface.CreateCompatibleSurface(0, 0, dstbb.Width, dstbb.Height);

			// A nested instance draws the tiles, so its fresh root state and blend mode are used
			// for the copies, not this instance's stack.
			var mRenderer = new LineType(m_PatternSurface, m_Bpp, m_PixelFormat, m_DashSettings.wrapperHeader);

			// A nonzero ArgbFill recolours the tile's opaque pixels before any copy.
			if (pattern.ArgbFill != 0)
				tile.SetColorForOpaquePixels(pattern.ArgbFill);

			// If the first column still starts right of the box's left edge, one more column is
			// added on the left; rows are handled the same way.
			int toffx = (int)(mx.TX + minXIdx * pwidth + 0.5) - dstbb.X1;
			if (toffx > 0)
				minXIdx--;
			int toffy = (int)(mx.TY + minYIdx * pheight + 0.5) - dstbb.Y1;
			if (toffy > 0)
				minYIdx--;

			var externalMask = tos.syncObjectCollection.syncObjectCollection;
			if (simpleCase)
			{
				for (int x = minXIdx; x <= maxXIdx; x++)
				{
					toffx = (int)(mx.TX + x * pwidth + 0.5) - dstbb.X1;

					// Tiles wholly left of or beyond the box are skipped.
					if (toffx + pattern.Tile.Bounds.Width < 0)
						continue;
					if (toffx >= dstbb.Width)
						continue;

					int sx, dx, wx;
					// Clipping: toffx = -3 with a 10-pixel tile gives sx = 3, dx = 0, wx = 7; any
					// part beyond the box width is then cut.
					if (toffx < 0)
					{
						sx = -toffx;
						dx = 0;
						wx = pattern.Tile.Bounds.Width + toffx;
					}
					else
					{
						sx = 0;
						dx = toffx;
						wx = pattern.Tile.Bounds.Width;
					}
					if (dx + wx > dstbb.Width)
						wx = dstbb.Width - dx;

					for (int y = minYIdx; y <= maxYIdx; y++)
					{
						toffy = (int)(mx.TY + y * pheight + 0.5) - dstbb.Y1;

						if (toffy + pattern.Tile.Bounds.Height < 0 ||
							toffy >= dstbb.Height)
							continue;

						int sy, dy, wy;
						if (toffy < 0)
						{
							sy = -toffy;
							dy = 0;
							wy = pattern.Tile.Bounds.Height - sy;
						}
						else
						{
							sy = 0;
							dy = toffy;
							wy = pattern.Tile.Bounds.Height;
						}
						if (dy + wy > dstbb.Height)
							wy = dstbb.Height - dy;

						mRenderer.TestControl(tile, sx, sy, wx, wy, dx, dy, null, 0);
					}
				}
			}
			else
			{
				// General case: each tile origin is the pattern-space step point (x * XStep, y *
				// YStep) transformed by mx plus the corner offset, clipped the same way.
				for (int x = minXIdx; x <= maxXIdx; x++)
				{
					for (int y = minYIdx; y <= maxYIdx; y++)
					{
						double ptx = x * pattern.XStep;
						double pty = y * pattern.YStep;
						mx.TransformPoint(ref ptx, ref pty);

						toffx = (int)(ptx + x0 + 0.5) - dstbb.X1;

						if (toffx + pattern.Tile.Width < 0)
							continue;
						if (toffx >= dstbb.Width)
							continue;

						toffy = (int)(pty + y0 + 0.5) - dstbb.Y1;

						if (toffy + pattern.Tile.Height < 0 ||
							toffy >= dstbb.Height)
							continue;

						int sx, dx, wx;
						if (toffx < 0)
						{
							sx = -toffx;
							dx = 0;
							wx = pattern.Tile.Width + toffx;
						}
						else
						{
							sx = 0;
							dx = toffx;
							wx = pattern.Tile.Width;
						}
						if (dx + wx > dstbb.Width)
							wx = dstbb.Width - dx;

						int sy, dy, wy;
						if (toffy < 0)
						{
							sy = -toffy;
							dy = 0;
							wy = pattern.Tile.Height - sy;
						}
						else
						{
							sy = 0;
							dy = toffy;
							wy = pattern.Tile.Height;
						}
						if (dy + wy > dstbb.Height)
							wy = dstbb.Height - dy;

						mRenderer.TestControl(tile, sx, sy, wx, wy, dx, dy, null, 0);
					}
				}
			}

			// The top mask is merged with itself over an empty box and scaled by mFactor as a
			// byte: 0.5 gives 128.
			if (externalMask != null)
			{
				externalMask = externalMask.Merge(externalMask, new BoundingBox());
				externalMask.Adjust((byte)(255 * mFactor + 0.5));
			}

			// The finished tile surface is composited back at the box origin through that mask.
			TestControl(m_PatternSurface, 0, 0, m_PatternSurface.Width, m_PatternSurface.Height, dstbb.X1, dstbb.Y1, externalMask, 0);
		}
        
		/// <summary>
		/// Same tiling as ShowPartition, except for the starting point of the index range below.
		/// </summary>
		internal void ProcessBitmap(GraphicPattern pattern, double mFactor)
		{
			var tos = m_StateStack.Peek();

			if (tos.syncObjectCollection.wrapperHeader.Width == 0 || tos.syncObjectCollection.wrapperHeader.Height == 0)
				return;

			var dstbb = tos.syncObjectCollection.wrapperHeader;

			var tile = pattern.Tile;
			var mx = new PdfMatrix(m_DeviceMatrixInverted);
			mx.Multiply(pattern.Matrix);

			//determine if matrix is a simple translation followed by a safe scale or rotate
			bool simpleCase = (pattern.Bbox[0] == 0) &&
							  (pattern.Bbox[1] == 0) &&
							  (pattern.Bbox[2] == pattern.XStep) &&
							  (pattern.Bbox[3] == pattern.YStep) &&
							  (mx.IsScaled() || mx.Is90Rotated());

			var dps = mx.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double pwidth = dps[2] - dps[0];
			double pheight = dps[3] - dps[1];

			int tileWidth = (int)(pwidth);
			int tileHeight = (int)(pheight);
			if (tileWidth == 0)
				tileWidth = 1;
			if (tileHeight == 0)
				tileHeight = 1;

			var revmx = new PdfMatrix(mx);
			revmx.Invert();
			// Unlike ShowPartition, this range starts from 0,0.
			var dr = revmx.TransformRectangle(0, 0, dstbb.X2, dstbb.Y2);
			int minXIdx = (int)System.Math.Floor((dr[0] - pattern.Bbox[2]) / pattern.XStep);
			int maxXIdx = (int)System.Math.Ceiling((dr[2] - pattern.Bbox[0]) / pattern.XStep);
			int minYIdx = (int)System.Math.Floor((dr[1] - pattern.Bbox[3]) / pattern.YStep);
			int maxYIdx = (int)System.Math.Ceiling((dr[3] - pattern.Bbox[1]) / pattern.YStep);

			if (simpleCase)
			{
				int x0i = (int)(mx.TX + 0.5);
				int y0i = (int)(mx.TY + 0.5);

				int _minXIdx = (dstbb.X1 - x0i) / tileWidth;
				if (dstbb.X1 < x0i)
					_minXIdx--;
				if (_minXIdx < minXIdx)
					minXIdx = _minXIdx;

				int _maxXIdx = (dstbb.X2 - x0i) / tileWidth;
				if (dstbb.X2 <= x0i)
					_maxXIdx--;
				if (_maxXIdx > maxXIdx)
					maxXIdx = _maxXIdx;

				int _minYIdx = (dstbb.Y1 - y0i) / tileHeight;
				if (dstbb.Y1 < y0i)
					_minYIdx--;
				if (_minYIdx < minYIdx)
					minYIdx = _minYIdx;

				int _maxYIdx = (dstbb.Y2 - y0i) / tileHeight;
				if (dstbb.Y2 <= y0i)
					_maxYIdx--;
				if (_maxYIdx > maxYIdx)
					maxYIdx = _maxYIdx;
			}

			double x0 = dps[0] - mx.TX;
			double y0 = dps[1] - mx.TY;

			// From here on the steps match ShowPartition: temporary surface, nested instance,
			// recolouring and range adjustment.
			var m_PatternSurface = m_RenderingSurface.CreateCompatibleSurface(0, 0, dstbb.Width, dstbb.Height);

			var mRenderer = new LineType(m_PatternSurface, m_Bpp, m_PixelFormat, m_DashSettings.wrapperHeader);

			if (pattern.ArgbFill != 0)
				tile.SetColorForOpaquePixels(pattern.ArgbFill);

			// Offsets here are taken relative to dstbb.X1, as in ShowPartition.
			int toffx = (int)(mx.TX + (minXIdx * pwidth) + 0.5) - dstbb.X1;
			if (toffx > 0)
				minXIdx--;
			int toffy = (int)(mx.TY + (minYIdx * pheight) + 0.5) - dstbb.Y1;
			if (toffy > 0)
				minYIdx--;

			var externalMask = tos.syncObjectCollection.syncObjectCollection;
			if (simpleCase)
			{
				for (int x = minXIdx; x <= maxXIdx; x++)
				{
					toffx = (int)(mx.TX + (x * pwidth) + 0.5) - dstbb.X1;

					if (toffx + pattern.Tile.Bounds.Width < 0)
						continue;
					if (toffx >= dstbb.Width)
						continue;

					int sx, dx, wx;
					if (toffx < 0)
					{
						sx = -toffx;
						dx = 0;
						wx = pattern.Tile.Bounds.Width + toffx;
					}
					else
					{
						sx = 0;
						dx = toffx;
						wx = pattern.Tile.Bounds.Width;
					}
					if (dx + wx > dstbb.Width)
						wx = dstbb.Width - dx;

					for (int y = minYIdx; y <= maxYIdx; y++)
					{
						toffy = (int)(mx.TY + (y * pheight) + 0.5) - dstbb.Y1;

						if (toffy + pattern.Tile.Bounds.Height < 0)
							continue;
						if (toffy >= dstbb.Height)
							continue;

						int sy, dy, wy;
						if (toffy < 0)
						{
							sy = -toffy;
							dy = 0;
							wy = pattern.Tile.Bounds.Height - sy;
						}
						else
						{
							sy = 0;
							dy = toffy;
							wy = pattern.Tile.Bounds.Height;
						}
						if (dy + wy > dstbb.Height)
							wy = dstbb.Height - dy;

						mRenderer.TestControl(tile, sx, sy, wx, wy, dx, dy, null, 0);
					}
				}
			}
			else
			{
				// General-case placement, using the same clipping as the simple loop.
				for (int x = minXIdx; x <= maxXIdx; x++)
				{
					for (int y = minYIdx; y <= maxYIdx; y++)
					{
						double ptx = x * pattern.XStep;
						double pty = y * pattern.YStep;
						mx.TransformPoint(ref ptx, ref pty);

						toffx = (int)(ptx + x0 + 0.5) - dstbb.X1;
						if (toffx + pattern.Tile.Width < 0 || toffx >= dstbb.Width)
							continue;

						toffy = (int)(pty + y0 + 0.5) - dstbb.Y1;
						if (toffy + pattern.Tile.Height < 0 || toffy >= dstbb.Height)
							continue;

						int sx, dx, wx;
						if (toffx < 0)
						{
							sx = -toffx;
							dx = 0;
							wx = pattern.Tile.Width + toffx;
						}
						else
						{
							sx = 0;
							dx = toffx;
							wx = pattern.Tile.Width;
						}
						if (dx + wx > dstbb.Width)
							wx = dstbb.Width - dx;

						int sy, dy, wy;
						if (toffy < 0)
						{
							sy = -toffy;
							dy = 0;
							wy = pattern.Tile.Height - sy;
						}
						else
						{
							sy = 0;
							dy = toffy;
							wy = pattern.Tile.Height;
						}
						if (dy + wy > dstbb.Height)
							wy = dstbb.Height - dy;

						mRenderer.TestControl(tile, sx, sy, wx, wy, dx, dy, null, 0);
					}
				}
			}

			// The top mask is again scaled by mFactor before the final composite.
			if (externalMask != null)
			{
				externalMask = externalMask.Merge(externalMask, new BoundingBox());
				externalMask.Adjust((byte)(255 * mFactor + 0.5));
			}

			// The result is composited at the box origin, as in ShowPartition.
			TestControl(m_PatternSurface, 0, 0, m_PatternSurface.Width, m_PatternSurface.Height, dstbb.X1, dstbb.Y1, externalMask, 0);
		}
		
		#endregion methods
	}
}
