/*
 * Keeps the drawing state for one rendering surface and turns path, image, pattern and layer
 * requests into calls on that surface. A stack of clip entries holds the current clip box, mask
 * surface and blend mode. The constructor seeds the stack with a base entry covering the whole
 * surface; LoadWindow pushes copies of the top entry and ClearEmulator pops them again. Every draw
 * call reads the top entry. It also reads the transform built by SplitTeltanex from the matrix set
 * by FreeForm, and resolves the blend mode through a 16-slot table. Pattern fills draw their tiles
 * through a second Connection that targets an offscreen surface, then composite that surface back
 * through ClearServer.
 */
using System;
using System.Collections.Generic;

using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Owns one set of helper objects and reuses them on every draw call, so each call first resets
	/// them through OpenXmlFile and RegisterMethod before using them.
	/// </summary>
	internal class Connection
	{
		/// <summary>
		/// Integer handed to handlerID.ClearEmulator whenever a drawing target is fetched; it comes
		/// from the constructor's second argument.
		/// </summary>
		private int dataAvailable;
		/// <summary>
		/// Integer handed to ProcessMemory on newly created mask surfaces; it comes from the
		/// constructor's third argument.
		/// </summary>
		private int wrapperEnabled;
		private object timerList;

		/// <summary>
		/// Transform used for paths and images: a copy of variableCollection multiplied by the
		/// matrix last passed to SplitTeltanex.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix syncObjectCollection;
		private MivaFen.Graphics.PdfMatrix variableCollection;
		/// <summary>
		/// Transform used only by the pattern fills ProcessActivator and QuoteActivity; LoadBuilder
		/// sets it.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix queryID;
		
		/// <summary>
		/// Clip stack. The bottom entry is pushed in the constructor and ClearEmulator never pops
		/// it, so Peek always has an entry to return.
		/// </summary>
		private Stack<DomainEventArgs> firstReason;
		/// <summary>
		/// Blend table indexed by the top entry's PdfBlendMode cast to int; slots 0, 13, 14 and 15
		/// each hold their own DomainService.
		/// </summary>
		private TeltanexService[] optionsCache;

		/// <summary>
		/// Shared parameter object. Each draw call overwrites its fields before use, and the calls
		/// that set optionsCache set it back to false afterwards.
		/// </summary>
		private Options previousWindow;
		private OptionsProvider parentId;
		private ClientEditor filterCollection;
		private DatabaseManager parentFont;
		private ServerEditor timerCount;
		private PageTree fontHeader;
		private ConnectionDictionary messageEnabled;
		private NodeTable sessionCollection;
		private EditorConverter generatorHeader;
		private NetworkAttribute sessionHandle;


		private MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface handlerID;

		/// <summary>
		/// The surface argument becomes handlerID, the second int becomes the dataAvailable field,
		/// and the third int becomes the wrapperEnabled field and is also passed to ProcessMemory.
		/// The int array goes to EditorConverter.
		/// </summary>
		internal Connection(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface dataAvailable, int wrapperEnabled, int timerList, int[] syncObjectCollection)
		{
			handlerID = dataAvailable;
			this.dataAvailable = wrapperEnabled;
			this.wrapperEnabled = timerList;

			this.syncObjectCollection = new MivaFen.Graphics.PdfMatrix();
			variableCollection = new MivaFen.Graphics.PdfMatrix();
			queryID = new MivaFen.Graphics.PdfMatrix();


			previousWindow = new Options();
			filterCollection = new ClientEditor();
			parentFont = new DatabaseManager(filterCollection);
			timerCount = new ServerEditor();
			fontHeader = new PageTree();
			messageEnabled = new ConnectionDictionary(1.0, timerCount);
			sessionCollection = new NodeTable(parentFont);
			generatorHeader = new EditorConverter(syncObjectCollection);
			parentId = new OptionsProvider();
			sessionHandle = new NetworkAttribute();
			firstReason = new Stack<DomainEventArgs>();

			// The surface is prepared with the same integer that later goes to new mask surfaces
			// in CheckGroup.
			handlerID.ProcessMemory(timerList);

			// The base clip entry starts with both of its boxes equal to the full surface bounds
			// and with no mask surface.
			OutlineLoader rs = new OutlineLoader();
			rs.syncObjectCollection = new BoundingBox(handlerID.Bounds);
			rs.dataAvailable = new BoundingBox(handlerID.Bounds);

			DomainEventArgs vs = new DomainEventArgs();
			vs.wrapperEnabled = rs;

			firstReason.Push(vs);


			// The table needs 16 slots because the blend mode is used as a direct index; a blend
			// mode value outside 0 to 15 would throw IndexOutOfRangeException in the draw calls.
			optionsCache = new TeltanexService[16];

			optionsCache[0] = new DomainService();
			optionsCache[1] = new ToolboxSettings();
			optionsCache[2] = new DiskStack();
			optionsCache[3] = new ConfigConverter();
			optionsCache[4] = new LineFactory();
			optionsCache[5] = new ProcessProvider();
			optionsCache[6] = new PackageTree();
			optionsCache[7] = new DiskTree();
			optionsCache[8] = new AssistantDictionary();
			optionsCache[9] = new ToolboxDesigner();
			optionsCache[10] = new ToolboxService();
			optionsCache[11] = new ProjectLayout();
			optionsCache[12] = new StreamResolver();
			optionsCache[13] = new DomainService();
			optionsCache[14] = new DomainService();
			optionsCache[15] = new DomainService();
		}


		internal object AllocateTemplate
		{
			get { return timerList; }
			set { timerList = value; }
		}

		internal MivaFen.Graphics.PdfMatrix RemoveQueue
		{
			get { return variableCollection; }
		}

		internal MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface RegisterMethod
		{
			get { return handlerID; }
		}

		/// <summary>
		/// Returns the mask surface of the top clip entry; this is null while no mask has been set.
		/// </summary>
		internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface DisableMethod()
		{
			return firstReason.Peek().wrapperEnabled.wrapperEnabled;
		}


		/// <summary>
		/// Rebuilds the drawing transform from the stored base matrix each time, so repeated calls
		/// do not add up. FreeForm must be called first for a new base to take effect.
		/// </summary>
		internal void SplitTeltanex(PdfMatrix matrix)
		{
			syncObjectCollection.UpdateFrom(variableCollection);
			syncObjectCollection.Multiply(matrix);
		}

		internal void FreeForm(PdfMatrix matrix)
		{
			variableCollection = new PdfMatrix(matrix);
		}

		internal void LoadBuilder(PdfMatrix matrix)
		{
			queryID = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Reports the top entry's clip box as origin plus size in the four ref arguments.
		/// </summary>
		internal void QuoteGroup(ref int x, ref int y, ref int width, ref int height)
		{
			DomainEventArgs vs = firstReason.Peek();

			x = vs.wrapperEnabled.dataAvailable.X1;
			y = vs.wrapperEnabled.dataAvailable.Y1;
			width = vs.wrapperEnabled.dataAvailable.Width;
			height = vs.wrapperEnabled.dataAvailable.Height;
		}


		internal void ToggleTextFile(byte r, byte g, byte b, byte a)
		{
			handlerID.Clear(r, g, b, a);
		}


		/// <summary>
		/// Pushes a copy of the top entry tagged with the group string, so later changes stay local
		/// until ClearEmulator pops it.
		/// </summary>
		internal void LoadWindow(string group)
		{
			DomainEventArgs vs = new DomainEventArgs(firstReason.Peek());
			vs.dataAvailable = group;
			firstReason.Push(vs);
		}

		/// <summary>
		/// Changes only the top entry, so the previous blend mode comes back when that entry is
		/// popped.
		/// </summary>
		internal void OrderStream(PdfBlendMode bm)
		{
			firstReason.Peek().timerList = bm;
		}

		internal PdfBlendMode ShowReference()
		{
			return firstReason.Peek().timerList;
		}



		/// <summary>
		/// Pops one entry when group is null. Otherwise it pops until it removes the entry tagged
		/// with group, or until only the base entry is left. The Count &gt; 1 checks keep the base
		/// entry on the stack.
		/// </summary>
		internal void ClearEmulator(string group)
		{
			DomainEventArgs vs;

			if (firstReason.Count > 1)
			{
				
				if (group != null)
				{
					vs = firstReason.Pop();
					while (vs.dataAvailable != group && firstReason.Count > 1)
						vs = firstReason.Pop();
				}
				else
				{
					vs = firstReason.Pop();
				}

				// If the popped entry used a surface different from the one on the new top, that
				// surface is cleared to 0 and passed to sessionHandle.LoadTextFile. A surface
				// shared with the parent entry is left alone.
				if (vs.wrapperEnabled.timerList != null)
				{
					if (vs.wrapperEnabled.timerList != firstReason.Peek().wrapperEnabled.timerList)
					{
						((PdfRenderingSurface)vs.wrapperEnabled.timerList).Clear(0);
						sessionHandle.LoadTextFile(vs.wrapperEnabled.timerList);
					}
				}
			}
		}


		/// <summary>
		/// Strokes a path. The stroker receives the expansion factor, the path is clipped to the
		/// top entry's box, and the coverage is drawn in the packed brush colour through the blend
		/// mode and mask of the top entry.
		/// </summary>
		internal void CheckForm(GraphicPath path, StrokeContext pen, bool textureScale, byte[] brush)
		{
			filterCollection.OpenXmlFile();
			timerCount.OpenXmlFile();
			fontHeader.OpenXmlFile();
			sessionCollection.RegisterMethod();

			// Expansion is clamped to at least 1.0, so a 0.5 expansion from a shrinking transform
			// is still stroked with factor 1.0.
			double expansion = syncObjectCollection.Expansion;

			if (expansion < 1.0)
			{
				expansion = 1.0;
			}

			messageEnabled.ClearMenuItem(expansion);

			messageEnabled.SplitTeltanex(path, false, fontHeader);

			DomainEventArgs vs = firstReason.Peek();

			sessionCollection.DisableMethod(vs.wrapperEnabled.dataAvailable.X1, vs.wrapperEnabled.dataAvailable.Y1, vs.wrapperEnabled.dataAvailable.X2, vs.wrapperEnabled.dataAvailable.Y2);

			double opacity = sessionCollection.JoinConfig(messageEnabled, pen, syncObjectCollection, 1.0, false, textureScale);

			// Packs the byte array as alpha, then bytes 0, 1 and 2 from high to low; {255, 0, 0,
			// 128} becomes 0x80FF0000. For alpha 128 or more the int is negative.
			int c = (brush[3] << 24) + (brush[0] << 16) + (brush[1] << 8) + brush[2];
			
			DialogInfo dest = handlerID.ClearEmulator(this.dataAvailable);

			previousWindow.parentFont = dest.BuildLine(c);
			// The blend mode stored on the top entry picks the compositing object from
			// optionsCache.
			dest.queryID = optionsCache[(int)vs.timerList];

			// When the clip entry carries a mask, parentId is set up from it over the clip box and
			// attached; otherwise any mask left from an earlier call is detached.
			if (vs.wrapperEnabled.wrapperEnabled != null)
			{
				parentId.FreeAssistant(vs.wrapperEnabled.wrapperEnabled, vs.wrapperEnabled.dataAvailable.X1, vs.wrapperEnabled.dataAvailable.Y1, vs.wrapperEnabled.dataAvailable.Width, vs.wrapperEnabled.dataAvailable.Height);
				previousWindow.previousWindow = parentId;
			}
			else
			{
				previousWindow.previousWindow = null;
			}

			generatorHeader.InsertForm(sessionCollection, previousWindow, dest, false, opacity);
		}


		/// <summary>
		/// Fills a path transformed by the current matrix, using the given fill rule. The antialias
		/// flag is stored in the shared options only for this call.
		/// </summary>
		internal void CloneRegistry(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] brush)
		{
			filterCollection.OpenXmlFile();
			timerCount.OpenXmlFile();
			fontHeader.OpenXmlFile();
			sessionCollection.RegisterMethod();

			messageEnabled.ClearMenuItem(1.0);
			messageEnabled.DisableMethod(path, syncObjectCollection, true, fontHeader);

			DomainEventArgs vs = firstReason.Peek();

			sessionCollection.DisableMethod(vs.wrapperEnabled.dataAvailable.X1, vs.wrapperEnabled.dataAvailable.Y1, vs.wrapperEnabled.dataAvailable.X2, vs.wrapperEnabled.dataAvailable.Y2);

			sessionCollection.ShowReference(messageEnabled, 0);

			sessionCollection.RemoveQueue = fillMode;

			int c = (brush[3] << 24) + (brush[0] << 16) + (brush[1] << 8) + brush[2];
			DialogInfo dest = handlerID.ClearEmulator(this.dataAvailable);

			previousWindow.parentFont = dest.BuildLine(c);
			previousWindow.optionsCache = antialias;
			dest.queryID = optionsCache[(int)vs.timerList];

			if (vs.wrapperEnabled.wrapperEnabled != null)
			{
				parentId.FreeAssistant(vs.wrapperEnabled.wrapperEnabled, vs.wrapperEnabled.dataAvailable.X1, vs.wrapperEnabled.dataAvailable.Y1, vs.wrapperEnabled.dataAvailable.Width, vs.wrapperEnabled.dataAvailable.Height);
				previousWindow.previousWindow = parentId;
			}
			else
			{
				previousWindow.previousWindow = null;
			}

			generatorHeader.InsertForm(sessionCollection, previousWindow, dest, false, 1.0);

			// Reset so that later calls which do not set this flag do not inherit it.
			previousWindow.optionsCache = false;
		}


		/// <summary>
		/// Rasterises a path into a mask, either as a stroke outline when pen is given or as a fill
		/// otherwise. The mask is then handed to the top clip entry through CleanAspect.
		/// </summary>
		internal void CheckGroup(GraphicPath path, StrokeContext pen, PdfFillMode fillMode, bool textureScale)
		{
			filterCollection.OpenXmlFile();
			timerCount.OpenXmlFile();
			fontHeader.OpenXmlFile();
			sessionCollection.RegisterMethod();

			messageEnabled.ClearMenuItem(1.0);

			if (pen != null)
			{
				// With a pen, the path goes in untransformed, because JoinConfig receives
				// syncObjectCollection together with the line scale.
				messageEnabled.DisableMethod(path, new PdfMatrix(), false, fontHeader);
			}
			else
			{
				messageEnabled.DisableMethod(path, syncObjectCollection, true, fontHeader);
			}

			DomainEventArgs vs = firstReason.Peek();

			// When the entry's queryID flag and textureScale are both set, the clip is ±999999 in
			// each direction, and the result box is not clamped to the clip box further down.
			if (vs.wrapperEnabled.queryID && textureScale)
			{
				sessionCollection.DisableMethod(-999999.0, -999999.0, 999999.0, 999999.0);
			}
			else
			{
				sessionCollection.DisableMethod(vs.wrapperEnabled.dataAvailable.X1, vs.wrapperEnabled.dataAvailable.Y1, vs.wrapperEnabled.dataAvailable.X2, vs.wrapperEnabled.dataAvailable.Y2);
			}

			double opacity = 1.0;

			if (pen != null)
			{
				// Line scale comes from M11, or from M12 when M11 is below 0.0001. For a 90°
				// rotation M11 = 0 and M12 = 1, which gives a scale of 1.
				double ls = syncObjectCollection.M11;

				if (ls < 0.0001)
				{
					ls = syncObjectCollection.M12;
				}

				opacity = sessionCollection.JoinConfig(messageEnabled, pen, syncObjectCollection, ls, false, false);
			}
			else
			{
				sessionCollection.ShowReference(messageEnabled, 0);
				sessionCollection.RemoveQueue = fillMode;
			}

			IMaskRenderingSurface ms = null;
			// The rasteriser's extent gets +1 on its far edges, so a shape covering pixels 10..19
			// gives a box from 10 to 20. An empty result gives a default box, which skips the
			// drawing below.
			BoundingBox br = sessionCollection.outputLength.ExtractReference ? new BoundingBox(sessionCollection.outputLength.variableCollection, sessionCollection.outputLength.queryID, sessionCollection.outputLength.firstReason + 1, sessionCollection.outputLength.optionsCache + 1) : new BoundingBox();

			if (!(vs.wrapperEnabled.queryID && textureScale))
			{
				if (br.X2 > vs.wrapperEnabled.dataAvailable.X2)
				{
					br.X2 = vs.wrapperEnabled.dataAvailable.X2;
				}
				if (br.Y2 > vs.wrapperEnabled.dataAvailable.Y2)
				{
					br.Y2 = vs.wrapperEnabled.dataAvailable.Y2;
				}
			}

			if (br.X2 > br.X1 && br.Y2 > br.Y1)
			{
				// A mask surface of the right size is requested from sessionHandle first. Only if
				// none comes back is a new one made from handlerID and prepared with the
				// wrapperEnabled integer; a returned surface just has its bounds moved onto br.
				ms = sessionHandle.InsertForm(br.Width, br.Height);

				if (ms == null)
				{
					ms = handlerID.LoadBuilder(br.X1, br.Y1, br.Width, br.Height);
					((PdfRenderingSurface)ms).ProcessMemory(wrapperEnabled);
				}
				else
				{
					ms.MaskBounds.X1 = br.X1;
					ms.MaskBounds.Y1 = br.Y1;
					ms.MaskBounds.X2 = br.X2;
					ms.MaskBounds.Y2 = br.Y2;
				}



				DialogInfo dest = ms.GetMaskRenderer() as DialogInfo;

				if (vs.wrapperEnabled.wrapperEnabled != null)

				{
					if (!vs.wrapperEnabled.queryID || !textureScale)
					{
						parentId.FreeAssistant(vs.wrapperEnabled.wrapperEnabled, vs.wrapperEnabled.dataAvailable.X1, vs.wrapperEnabled.dataAvailable.Y1, vs.wrapperEnabled.dataAvailable.Width, vs.wrapperEnabled.dataAvailable.Height);
						previousWindow.previousWindow = parentId;
					}
					else
					{
						previousWindow.previousWindow = null;
					}

				}
				else
				{
					previousWindow.previousWindow = null;
				}

				generatorHeader.InsertForm(sessionCollection, previousWindow, dest, false, opacity);
			}
			
			// Runs even when nothing was drawn, so the clip entry is updated with a null mask and
			// the empty box.
			vs.wrapperEnabled.CleanAspect(ms, br, textureScale);
		}


		/// <summary>
		/// Narrows the top entry's clip to the given rectangle. When the entry has a surface, it
		/// extracts the matching area into a mask.
		/// </summary>
		internal void TestContext(int x, int y, int width, int height)
		{
			DomainEventArgs vs = firstReason.Peek();

			// Width and height become far corners: (10, 20, 30, 40) gives a box from (10, 20) to
			// (40, 60), which is then intersected with the current clip.
			BoundingBox kRectangle = new BoundingBox(x, y, x + width, y + height);

			kRectangle = BoundingBox.Intersect(kRectangle, vs.wrapperEnabled.dataAvailable);

			IMaskRenderingSurface ms = null;
			
			if (vs.wrapperEnabled.timerList != null)
			{
				ms = vs.wrapperEnabled.timerList.Extract(kRectangle);
			}

			vs.wrapperEnabled.CleanAspect(ms, kRectangle, false);
		}


		internal void SelectStub(IMaskRenderingSurface ms)
		{
			firstReason.Peek().wrapperEnabled.FreeAssistant(ms);
		}


		/// <summary>
		/// Draws an image source across the unit square mapped by the current transform. Each
		/// source gets the inverse of that transform with a 1/width, 1/height scale, which turns
		/// device positions back into source pixel positions.
		/// </summary>
		internal void RegisterDisk(ConditionProvider tiling, ConditionProvider masktiling, bool interpolate)
		{
			PdfMatrix matrix = new PdfMatrix(syncObjectCollection);

			matrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / tiling.TestContext.Width, 1.0 / tiling.TestContext.Height));

			matrix.Invert();
			tiling.CheckGroup = new MethodSettings(matrix);

			if (masktiling != null)
			{
				PdfMatrix rmat = new PdfMatrix(syncObjectCollection);

				rmat.Multiply(PdfMatrix.ScaledMatrix(1.0 / masktiling.TestContext.Width, 1.0 / masktiling.TestContext.Height));

				rmat.Invert();
				masktiling.CheckGroup = new MethodSettings(rmat);
				// The mask source's matrix is set before the main source is drawn.
				masktiling.CloneRegistry();
			}

			filterCollection.OpenXmlFile();
			timerCount.OpenXmlFile();
			fontHeader.OpenXmlFile();
			sessionCollection.RegisterMethod();

			messageEnabled.ClearMenuItem(1.0);

			// The path built from 0, 0, 1, 1 is transformed by syncObjectCollection, so it covers
			// the image's device area.
			GraphicPath path = new ConfigSettings(new double[] { 0, 0, 1.0, 1.0 });

			messageEnabled.DisableMethod(path, syncObjectCollection, false, fontHeader);

			DomainEventArgs vs = firstReason.Peek();

			sessionCollection.DisableMethod(vs.wrapperEnabled.dataAvailable.X1, vs.wrapperEnabled.dataAvailable.Y1, vs.wrapperEnabled.dataAvailable.X2, vs.wrapperEnabled.dataAvailable.Y2);

			sessionCollection.ShowReference(messageEnabled, 0);

			DialogInfo dest = handlerID.ClearEmulator(this.dataAvailable);

			previousWindow.parentFont = dest.BuildLine(0);
			dest.queryID = optionsCache[(int)vs.timerList];

			if (vs.wrapperEnabled.wrapperEnabled != null)
			{
				parentId.FreeAssistant(vs.wrapperEnabled.wrapperEnabled, vs.wrapperEnabled.dataAvailable.X1, vs.wrapperEnabled.dataAvailable.Y1, vs.wrapperEnabled.dataAvailable.Width, vs.wrapperEnabled.dataAvailable.Height);
				previousWindow.previousWindow = parentId;
			}
			else
			{
				previousWindow.previousWindow = null;
			}

			// For a 1×1 target surface with a DialogSite source, every pixel of the first strip is
			// replaced by the strip's mean colour, so one averaged colour is used. Strip
			// {10,20,30, 30,40,50} becomes 20,30,40 twice.
			if (handlerID.Width == 1)
			{
				if (handlerID.Height == 1)
				{
					if (tiling is DialogSite)
					{
						byte[] imageColors = ((PdfImageStream)tiling.TestContext.ImageStream).Strips[0];
						int r = 0;
						int g = 0;
						int b = 0;
						for (int i = 0; i < imageColors.Length; i += 3)
						{
							r += imageColors[i];
							g += imageColors[i + 1];
							b += imageColors[i + 2];
						}
						r /= imageColors.Length / 3;
						g /= imageColors.Length / 3;
						b /= imageColors.Length / 3;
						for (int i = 0; i < imageColors.Length; i += 3)
						{
							imageColors[i] = (byte)r;
							imageColors[i + 1] = (byte)g;
							imageColors[i + 2] = (byte)b;
						}
					}
				}
			}

			// Interpolation is switched on only for this draw and switched off again after it.
			previousWindow.optionsCache = interpolate;
			generatorHeader.LoadTextFile(sessionCollection, previousWindow, dest, tiling);
			previousWindow.optionsCache = false;
		}

		/// <summary>
		/// Measures the device size of one image unit. The width is the distance between the
		/// transformed (0,0) and (1,0), and the height is the distance between (1,0) and (1,1),
		/// each rounded. A matrix scaling x by 200 and y by 100 gives 200 by 100, and a 90°
		/// rotation does not change the lengths.
		/// </summary>
		private void JoinConfig(out int imageWidth, out int imageHeight)
		{
			double widthX, widthY;

			syncObjectCollection.TransformPoint(0, 0, out widthX, out widthY);

			double heightX, heightY;
			syncObjectCollection.TransformPoint(1, 0, out heightX, out heightY);

			double deltaX, deltaY;
			syncObjectCollection.TransformPoint(1, 1, out deltaX, out deltaY);

			imageWidth = (int)(Math.Sqrt((heightX - widthX) * (heightX - widthX) + (heightY - widthY) * (heightY - widthY)) + 0.5);
			imageHeight = (int)(Math.Sqrt((deltaX - heightX) * (deltaX - heightX) + (deltaY - heightY) * (deltaY - heightY)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. The downscaling mode applies only when the device size fits
		/// within the image in both directions; otherwise the upscaling mode applies.
		/// </summary>
		internal void HideNetwork(PdfVisualImage image, double opaqueOpacity, bool textureScale, PdfRendererImageOptions iro)
		{
			int imageWidth, imageHeight;
			this.JoinConfig(out imageWidth, out imageHeight);

			ConditionProvider tiling = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= image.Width)
			{
				if (imageHeight <= image.Height)
				{
					scalingMode = iro.OpaqueImageDownscalingMode;
				}
				else
				{
					scalingMode = iro.OpaqueImageUpscalingMode;
				}
			}
			else
			{
				scalingMode = iro.OpaqueImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// Opacity becomes a byte by rounding: 0.5 × 255 + 0.5 = 128.
					tiling = new DialogCollection(image, null, (byte)((opaqueOpacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					tiling = new DialogSite(image, null, (byte)((opaqueOpacity * 255.0) + 0.5));
					break;
				// The bicubic source is the one given a separately configured DiskProvider.
				case PdfRendererImageScalingMode.Bicubic:
					DiskProvider it = new DiskProvider();
					it.PrintIcon(new PathService(), true);
					tiling = new ComponentEventArgs(image, null, it, (byte)((opaqueOpacity * 255.0) + 0.5));
					break;
			}

			this.RegisterDisk(tiling, null, textureScale);
		}

		/// <summary>
		/// Draws an image with a soft mask. The mask source is built first so that the bilinear and
		/// bicubic image sources can take it. A mask depth other than 1 or 8 leaves masktiling
		/// null.
		/// </summary>
		internal void OrderReference(PdfVisualImage image, double transparency, bool textureScale, PdfRendererImageOptions iro)
		{
			int imageWidth, imageHeight;
			this.JoinConfig(out imageWidth, out imageHeight);

			ConditionProvider tiling = null;
			ConditionProvider masktiling = null;
			byte[] col;

			if (image.Mask != null)
			{
				switch (image.Mask.BitsPerComponent)
				{
					case 1:
						col = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
						// The mask gets the filtered source when it is shown at or below its own
						// size, or when the mask asks for interpolation. Otherwise it gets the
						// simpler source.
						if (imageWidth <= image.Mask.Width && imageHeight <= image.Mask.Height || image.Mask.Interpolate == true)
						{
							DiskProvider it = new DiskProvider();
							it.PrintIcon(new PathService(), true);
							masktiling = new ImageCollection(image.Mask, null, it, col, (byte)((transparency * 255.0) + 0.5));
						}
						else
						{
							masktiling = new ClientHelper(image.Mask, null, col, (byte)((transparency * 255.0) + 0.5));
						}
						break;

					case 8:
						if (imageWidth <= image.Mask.Width && imageHeight <= image.Mask.Height || image.Mask.Interpolate == true)
						{
							DiskProvider it = new DiskProvider();
							it.PrintIcon(new PathService(), true);
							masktiling = new ProcessResolver(image.Mask, null, it, (byte)((transparency * 255.0) + 0.5));
						}
						else
						{
							masktiling = new CommandToken(image.Mask, null, (byte)((transparency * 255.0) + 0.5));
						}
						break;
				}
			}

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= image.Width)
			{
				if (imageHeight <= image.Height)
				{
					scalingMode = iro.TransparentImageDownscalingMode;
				}
				else
				{
					scalingMode = iro.TransparentImageUpscalingMode;
				}
			}
			else
			{
				scalingMode = iro.TransparentImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					tiling = new TextFileInvoker(image, null, (byte)((transparency * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					tiling = new FunctionStack(image, null, (byte)((transparency * 255.0) + 0.5), masktiling);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					DiskProvider it = new DiskProvider();
					it.PrintIcon(new PathService(), true);
					tiling = new StubEditor(image, null, it, (byte)((transparency * 255.0) + 0.5), masktiling);
					break;
			}

			this.RegisterDisk(tiling, masktiling, textureScale);
		}


		/// <summary>
		/// Same selection as HideNetwork, but it uses the indexed-image scaling modes and picks
		/// different source types.
		/// </summary>
		internal void ClearLine(PdfVisualImage image, double opaqueOpacity, bool textureScale, PdfRendererImageOptions iro)
		{
			int imageWidth, imageHeight;
			this.JoinConfig(out imageWidth, out imageHeight);

			ConditionProvider tiling = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= image.Width)
			{
				if (imageHeight <= image.Height)
				{
					scalingMode = iro.IndexedImageDownscalingMode;
				}
				else
				{
					scalingMode = iro.IndexedImageUpscalingMode;
				}
			}
			else
			{
				scalingMode = iro.IndexedImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					tiling = new CommandToken(image, null, (byte)((opaqueOpacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					tiling = new SelectionScope(image, null, (byte)((opaqueOpacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					DiskProvider it = new DiskProvider();
					it.PrintIcon(new PathService(), true);
					tiling = new ProcessResolver(image, null, it, (byte)((opaqueOpacity * 255.0) + 0.5));
					break;
			}

			this.RegisterDisk(tiling, null, textureScale);
		}


		/// <summary>
		/// Draws an image with a colour argument using the indexed scaling modes. It differs from
		/// ProcessServer only in the bicubic source type.
		/// </summary>
		internal void ReduceRegistry(PdfVisualImage image, byte[] color, double opacity, bool textureScale, PdfRendererImageOptions iro)
		{
			int imageWidth, imageHeight;
			this.JoinConfig(out imageWidth, out imageHeight);

			ConditionProvider tiling = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= image.Width)
			{
				if (imageHeight <= image.Height)
				{
					scalingMode = iro.IndexedImageDownscalingMode;
				}
				else
				{
					scalingMode = iro.IndexedImageUpscalingMode;
				}
			}
			else
			{
				scalingMode = iro.IndexedImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					tiling = new ClientHelper(image, null, color, (byte)((opacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					tiling = new XmlFileContext(image, null, color, (byte)((opacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					DiskProvider it = new DiskProvider();
					it.PrintIcon(new PathService(), true);
					tiling = new ImageCollection(image, null, it, color, (byte)((opacity * 255.0) + 0.5));
					break;
			}

			this.RegisterDisk(tiling, null, textureScale);
		}

		/// <summary>
		/// Same as ReduceRegistry, but it uses the black-and-white scaling modes and PathCollection
		/// for bicubic.
		/// </summary>
		internal void ProcessServer(PdfVisualImage image, byte[] color, double opacity, bool textureScale, PdfRendererImageOptions iro)
		{
			int imageWidth, imageHeight;
			this.JoinConfig(out imageWidth, out imageHeight);

			ConditionProvider tiling = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= image.Width)
			{
				if (imageHeight <= image.Height)
				{
					scalingMode = iro.BlackWhiteImageDownscalingMode;
				}
				else
				{
					scalingMode = iro.BlackWhiteImageUpscalingMode;
				}
			}
			else
			{
				scalingMode = iro.BlackWhiteImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					tiling = new ClientHelper(image, null, color, (byte)((opacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					tiling = new XmlFileContext(image, null, color, (byte)((opacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					DiskProvider it = new DiskProvider();
					it.PrintIcon(new PathService(), true);
					tiling = new PathCollection(image, null, it, color, (byte)((opacity * 255.0) + 0.5));
					break;
			}

			this.RegisterDisk(tiling, null, textureScale);
		}

		/// <summary>
		/// Forwards to the nine-argument overload: the layer's X1, Y1, width and height fill the
		/// next four parameters, with no mask.
		/// </summary>
		internal void ClearServer(PdfRenderingSurface layer, int opacity, int mode)
		{
			this.ClearServer(layer, layer.Bounds.X1, layer.Bounds.Y1, layer.Width, layer.Height, opacity, mode, null, 0);
		}

		/// <summary>
		/// Composites a surface onto this connection's target through the blend mode of the top
		/// clip entry; every other argument is passed to ExtractDisk unchanged.
		/// </summary>
		internal void ClearServer(PdfRenderingSurface layer, int opacity, int mode, int layerCopyX, int layerCopyY,	int layerCopyWidth, int layerCopyHeight, IMaskRenderingSurface devMask, int devMaskCopyDev)
		{
			DialogInfo target = handlerID.ClearEmulator(this.dataAvailable);
			DomainEventArgs vs = this.firstReason.Peek();

			target.queryID = this.optionsCache[(int)vs.timerList];
			target.ExtractDisk(layer, opacity, mode, layerCopyX, layerCopyY, layerCopyWidth, layerCopyHeight, devMask, devMaskCopyDev);
		}

		/// <summary>
		/// Fills the current clip with a tiled pattern. Tiles are copied onto an offscreen surface
		/// the size of the clip, and that surface is composited back with the top entry's mask
		/// scaled by opacity. An empty clip returns at once.
		/// </summary>
		internal void ProcessActivator(GraphicPattern brush, double opacity)
		{
			DomainEventArgs vs = firstReason.Peek();

			if (vs.wrapperEnabled.dataAvailable.Width == 0 || vs.wrapperEnabled.dataAvailable.Height == 0)
			{
				return;
			}

			BoundingBox kRectangle = vs.wrapperEnabled.dataAvailable;

			PdfRenderingSurface tile = brush.Tile;

			PdfMatrix mat = new PdfMatrix(queryID);

			mat.Multiply(brush.Matrix);

			// Aligned means one tile fills exactly one step and the pattern matrix only scales or
			// rotates by 90°. Tiles then sit on an integer device grid and need no per-tile
			// transform.
			bool isAligned = brush.Bbox[0] == 0 && brush.Bbox[1] == 0 && brush.Bbox[2] == brush.XStep && brush.Bbox[3] == brush.YStep && (mat.IsScaled() || mat.Is90Rotated());
			
			double[] bboxDev = mat.TransformRectangle(brush.Bbox[0], brush.Bbox[1], brush.Bbox[2], brush.Bbox[3]);

			double xStepDev = bboxDev[2] - bboxDev[0];
			double yStepDev = bboxDev[3] - bboxDev[1];

			// Truncated device steps, raised to at least 1 so the grid division below never
			// divides by zero.
			int cxStep = (int)xStepDev;
			int cyStep = (int)yStepDev;

			if (cxStep == 0)
				cxStep = 1;
			if (cyStep == 0)
				cyStep = 1;

			PdfMatrix cmatInv = new PdfMatrix(mat);

			cmatInv.Invert();

			// Tile index range from the clip box in pattern space. With clip x 0..100, a bbox of
			// 0..10 and a step of 10, this gives iMinX = floor(-10/10) = -1 and iMaxX =
			// ceil(100/10) = 10.
			double[] uiBboxTile = cmatInv.TransformRectangle(kRectangle.X1, kRectangle.Y1, kRectangle.X2, kRectangle.Y2);
			int iMinX = (int)Math.Floor((uiBboxTile[0] - brush.Bbox[2]) / brush.XStep);
			int iMaxX = (int)Math.Ceiling((uiBboxTile[2] - brush.Bbox[0]) / brush.XStep);
			int iMinY = (int)Math.Floor((uiBboxTile[1] - brush.Bbox[3]) / brush.YStep);
			int iMaxY = (int)Math.Ceiling((uiBboxTile[3] - brush.Bbox[1]) / brush.YStep);

			if (isAligned)
			{
				int gx = (int)(mat.TX + .5);
				int gy = (int)(mat.TY + .5);

				// Integer division truncates toward zero, so a clip edge left of the grid origin
				// is moved down one step. With X1 = 5, gx = 20 and a step of 10, -15/10 = -1
				// becomes -2. The range can only grow here.
				int TMP = (kRectangle.X1 - gx) / cxStep;
				if (kRectangle.X1 < gx) --TMP;
				if (TMP < iMinX) iMinX = TMP;
				TMP = (kRectangle.X2 - gx) / cxStep;
				if (kRectangle.X2 <= gx) --TMP;
				if (TMP > iMaxX) iMaxX = TMP;
				TMP = (kRectangle.Y1 - gy) / cyStep;
				if (kRectangle.Y1 < gy) --TMP;
				if (TMP < iMinY) iMinY = TMP;
				TMP = (kRectangle.Y2 - gy) / cyStep;
				if (kRectangle.Y2 <= gy) --TMP;
				if (TMP > iMaxY) iMaxY = TMP;
			}

			double XOffDev = bboxDev[0] - mat.TX;
			double YOffDev = bboxDev[1] - mat.TY;

			// Offscreen target the size of the clip. The nested Connection gives it its own clip
			// stack and helpers but the same integer settings.
			PdfRenderingSurface fillSource = handlerID.CreateCompatibleSurface(0, 0, kRectangle.Width, kRectangle.Height);
			Connection contextX = new Connection(fillSource, this.dataAvailable, this.wrapperEnabled, generatorHeader.dataAvailable);

			// A non-zero ArgbFill recolours the opaque pixels of the tile in place before any
			// copying.
			if (brush.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(brush.ArgbFill);
			}

			// If the first tile would start to the right of the clip's left edge, one more column
			// to the left is added; the same is done for rows.
			int fillX = (int)(mat.TX + (iMinX * xStepDev) + 0.5) - kRectangle.X1;

			if (fillX > 0)
			{
				--iMinX;
			}

			int fillY = (int)(mat.TY + (iMinY * yStepDev) + 0.5) - kRectangle.Y1;

			if (fillY > 0)
			{
				--iMinY;
			}

			// Taken before drawing. Adjust below changes this mask object itself, not a copy.
			IMaskRenderingSurface ms = firstReason.Peek().wrapperEnabled.wrapperEnabled;

			if (isAligned)
			{
				for (int iX = iMinX; iX <= iMaxX; ++iX)
				{
					fillX = (int)(mat.TX + (iX * xStepDev) + 0.5) - kRectangle.X1;

					// Tiles lying wholly outside the clip are skipped.
					if (fillX + brush.Tile.Bounds.Width < 0)
					{
						continue;
					}
					else if (fillX >= kRectangle.Width)
					{
						continue;
					}

					int tileSrcX;
					int fillSrcX;
					int copyWidth;
					// A tile hanging over the left edge is cropped. With fillX = -3 and a 10-pixel
					// tile, copying starts 3 pixels into the tile at x 0 with width 7.
					if (fillX < 0)
					{
						tileSrcX = -fillX;
						fillSrcX = 0;
						copyWidth = brush.Tile.Bounds.Width + fillX;
					}
					else
					{
						tileSrcX = 0;
						fillSrcX = fillX;
						copyWidth = brush.Tile.Bounds.Width;
					}

					// Right-edge crop: with fillSrcX = 95, a 10-pixel tile and a 100-pixel clip,
					// copyWidth becomes 5.
					if (fillSrcX + copyWidth > kRectangle.Width)
						copyWidth = kRectangle.Width - fillSrcX;

					for (int iY = iMinY; iY <= iMaxY; ++iY)
					{
						fillY = (int)(mat.TY + (iY * yStepDev) + 0.5) - kRectangle.Y1;

						if (fillY + brush.Tile.Bounds.Height < 0)
						{
							continue;
						}
						else if (fillY >= kRectangle.Height)
						{
							continue;
						}

						int tileSrcY;
						int fillSrcY;
						int copyHeight;
						if (fillY < 0)
						{
							tileSrcY = -fillY;
							fillSrcY = 0;
							copyHeight = brush.Tile.Bounds.Height - tileSrcY;
						}
						else
						{
							tileSrcY = 0;
							fillSrcY = fillY;
							copyHeight = brush.Tile.Bounds.Height;
						}

						if (fillSrcY + copyHeight > kRectangle.Height)
							copyHeight = kRectangle.Height - fillSrcY;

						contextX.ClearServer(tile, tileSrcX, tileSrcY, copyWidth, copyHeight, fillSrcX, fillSrcY, null, 0);
					}
				}
			}
			else
			{
				for (int iX = iMinX; iX <= iMaxX; ++iX)
				{
					for (int iY = iMinY; iY <= iMaxY; ++iY)
					{
						// Unaligned tiles get their own origin through the full matrix, shifted by
						// the bbox corner offset. They are still copied unscaled and cropped the
						// same way.
						double gx = iX * brush.XStep;
						double gy = iY * brush.YStep;

						mat.TransformPoint(ref gx, ref gy);

						fillX = (int)(gx + XOffDev + .5) - kRectangle.X1;

						if (fillX + brush.Tile.Width < 0)
						{
							continue;
						}
						else if (fillX >= kRectangle.Width)
						{
							continue;
						}

						fillY = (int)(gy + YOffDev + .5) - kRectangle.Y1;

						if (fillY + brush.Tile.Height < 0)
						{
							continue;
						}
						else if (fillY >= kRectangle.Height)
						{
							continue;
						}

						int tileSrcX;
						int fillSrcX;
						int copyWidth;
						if (fillX < 0)
						{
							tileSrcX = -fillX;
							fillSrcX = 0;
							copyWidth = brush.Tile.Width + fillX;
						}
						else
						{
							tileSrcX = 0;
							fillSrcX = fillX;
							copyWidth = brush.Tile.Width;
						}

						if (fillSrcX + copyWidth > kRectangle.Width)
							copyWidth = kRectangle.Width - fillSrcX;

						int tileSrcY;
						int fillSrcY;
						int copyHeight;
						if (fillY < 0)
						{
							tileSrcY = -fillY;
							fillSrcY = 0;
							copyHeight = brush.Tile.Height - tileSrcY;
						}
						else
						{
							tileSrcY = 0;
							fillSrcY = fillY;
							copyHeight = brush.Tile.Height;
						}

						if (fillSrcY + copyHeight > kRectangle.Height)
							copyHeight = kRectangle.Height - fillSrcY;

						contextX.ClearServer(tile, tileSrcX, tileSrcY, copyWidth, copyHeight, fillSrcX, fillSrcY, null, 0);
					}
				}
			}

			if (ms != null)
			{
				// The mask is multiplied by opacity as a byte; 0.25 gives 64.
				ms.Adjust((byte)((double)255 * opacity + 0.5));
			}

			// The finished fill surface is composited at the clip's origin through the adjusted
			// mask.
			ClearServer(fillSource, 0, 0, fillSource.Width, fillSource.Height, kRectangle.X1, kRectangle.Y1, ms, 0);
		}

		/// <summary>
		/// Pattern fill identical to ProcessActivator apart from how the tile index range is found.
		/// </summary>
		internal void QuoteActivity(GraphicPattern brush, double opacity)
		{
			DomainEventArgs vs = firstReason.Peek();

			if (vs.wrapperEnabled.dataAvailable.Width == 0 || vs.wrapperEnabled.dataAvailable.Height == 0)
			{
				return;
			}

			BoundingBox kRectangle = vs.wrapperEnabled.dataAvailable;

			PdfRenderingSurface tile = brush.Tile;

			PdfMatrix mat = new PdfMatrix(queryID);

			mat.Multiply(brush.Matrix);

			bool isAligned = brush.Bbox[0] == 0 && brush.Bbox[1] == 0 && brush.Bbox[2] == brush.XStep && brush.Bbox[3] == brush.YStep && (mat.IsScaled() || mat.Is90Rotated());
			double[] bboxDev = mat.TransformRectangle(brush.Bbox[0], brush.Bbox[1], brush.Bbox[2], brush.Bbox[3]);

			double xStepDev = bboxDev[2] - bboxDev[0];
			double yStepDev = bboxDev[3] - bboxDev[1];

			int cxStep = (int)xStepDev;
			int cyStep = (int)yStepDev;

			if (cxStep == 0)
				cxStep = 1;
			if (cyStep == 0)
				cyStep = 1;

			PdfMatrix cmatInv = new PdfMatrix(mat);

			cmatInv.Invert();

			// Here the tile range is computed from the device origin to the far clip corner.
			double[] uiBboxTile = cmatInv.TransformRectangle(0, 0, kRectangle.X2, kRectangle.Y2);
			int iMinX = (int)Math.Floor((uiBboxTile[0] - brush.Bbox[2]) / brush.XStep);
			int iMaxX = (int)Math.Ceiling((uiBboxTile[2] - brush.Bbox[0]) / brush.XStep);
			int iMinY = (int)Math.Floor((uiBboxTile[1] - brush.Bbox[3]) / brush.YStep);
			int iMaxY = (int)Math.Ceiling((uiBboxTile[3] - brush.Bbox[1]) / brush.YStep);

			if (isAligned)
			{
				int gx = (int)(mat.TX + .5);
				int gy = (int)(mat.TY + .5);

				int TMP = (kRectangle.X1 - gx) / cxStep;
				if (kRectangle.X1 < gx) --TMP;
				if (TMP < iMinX) iMinX = TMP;
				TMP = (kRectangle.X2 - gx) / cxStep;
				if (kRectangle.X2 <= gx) --TMP;
				if (TMP > iMaxX) iMaxX = TMP;
				TMP = (kRectangle.Y1 - gy) / cyStep;
				if (kRectangle.Y1 < gy) --TMP;
				if (TMP < iMinY) iMinY = TMP;
				TMP = (kRectangle.Y2 - gy) / cyStep;
				if (kRectangle.Y2 <= gy) --TMP;
				if (TMP > iMaxY) iMaxY = TMP;
			}

			double XOffDev = bboxDev[0] - mat.TX;
			double YOffDev = bboxDev[1] - mat.TY;

			PdfRenderingSurface fillSource = handlerID.CreateCompatibleSurface(0, 0, kRectangle.Width, kRectangle.Height);
			Connection contextX = new Connection(fillSource, this.dataAvailable, this.wrapperEnabled, generatorHeader.dataAvailable);

			if (brush.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(brush.ArgbFill);
			}

			int fillX = (int)(mat.TX + (iMinX * xStepDev) + .5) - kRectangle.X1;

			// If the first tile starts inside the clip, one more column is added so the left
			// edge is covered too.
			if (fillX > 0)
			{
				--iMinX;
			}

			int fillY = (int)(mat.TY + (iMinY * yStepDev) + .5) - kRectangle.Y1;

			if (fillY > 0)
			{
				--iMinY;
			}

			IMaskRenderingSurface ms = firstReason.Peek().wrapperEnabled.wrapperEnabled;

			if (isAligned)
			{
				for (int iX = iMinX; iX <= iMaxX; ++iX)
				{
					fillX = (int)(mat.TX + (iX * xStepDev) + .5) - kRectangle.X1;

					if (fillX + brush.Tile.Bounds.Width < 0)
					{
						continue;
					}
					else if (fillX >= kRectangle.Width)
					{
						continue;
					}

					int tileSrcX;
					int fillSrcX;
					int copyWidth;
					if (fillX < 0)
					{
						tileSrcX = -fillX;
						fillSrcX = 0;
						copyWidth = brush.Tile.Bounds.Width + fillX;
					}
					else
					{
						tileSrcX = 0;
						fillSrcX = fillX;
						copyWidth = brush.Tile.Bounds.Width;
					}

					if (fillSrcX + copyWidth > kRectangle.Width)
						copyWidth = kRectangle.Width - fillSrcX;

					for (int iY = iMinY; iY <= iMaxY; ++iY)
					{
						fillY = (int)(mat.TY + (iY * yStepDev) + .5) - kRectangle.Y1;

						if (fillY + brush.Tile.Bounds.Height < 0)
						{
							continue;
						}
						else if (fillY >= kRectangle.Height)
						{
							continue;
						}

						int tileSrcY;
						int fillSrcY;
						int copyHeight;
						if (fillY < 0)
						{
							tileSrcY = -fillY;
							fillSrcY = 0;
							copyHeight = brush.Tile.Bounds.Height - tileSrcY;
						}
						else
						{
							tileSrcY = 0;
							fillSrcY = fillY;
							copyHeight = brush.Tile.Bounds.Height;
						}

						if (fillSrcY + copyHeight > kRectangle.Height)
							copyHeight = kRectangle.Height - fillSrcY;

						contextX.ClearServer(tile, tileSrcX, tileSrcY, copyWidth, copyHeight, fillSrcX, fillSrcY, null, 0);
					}
				}
			}
			else
			{
				for (int iX = iMinX; iX <= iMaxX; ++iX)
				{
					for (int iY = iMinY; iY <= iMaxY; ++iY)
					{
						double gx = iX * brush.XStep;
						double gy = iY * brush.YStep;

						mat.TransformPoint(ref gx, ref gy);

						fillX = (int)(gx + XOffDev + .5) - kRectangle.X1;

						if (fillX + brush.Tile.Width < 0)
						{
							continue;
						}
						else if (fillX >= kRectangle.Width)
						{
							continue;
						}

						fillY = (int)(gy + YOffDev + .5) - kRectangle.Y1;

						if (fillY + brush.Tile.Height < 0)
						{
							continue;
						}
						else if (fillY >= kRectangle.Height)
						{
							continue;
						}

						int tileSrcX;
						int fillSrcX;
						int copyWidth;
						if (fillX < 0)
						{
							tileSrcX = -fillX;
							fillSrcX = 0;
							copyWidth = brush.Tile.Width + fillX;
						}
						else
						{
							tileSrcX = 0;
							fillSrcX = fillX;
							copyWidth = brush.Tile.Width;
						}

						if (fillSrcX + copyWidth > kRectangle.Width)
							copyWidth = kRectangle.Width - fillSrcX;

						int tileSrcY;
						int fillSrcY;
						int copyHeight;
						if (fillY < 0)
						{
							tileSrcY = -fillY;
							fillSrcY = 0;
							copyHeight = brush.Tile.Height - tileSrcY;
						}
						else
						{
							tileSrcY = 0;
							fillSrcY = fillY;
							copyHeight = brush.Tile.Height;
						}

						if (fillSrcY + copyHeight > kRectangle.Height)
							copyHeight = kRectangle.Height - fillSrcY;

						contextX.ClearServer(tile, tileSrcX, tileSrcY, copyWidth, copyHeight, fillSrcX, fillSrcY, null, 0);
					}
				}
			}

			if (ms != null)
			{
				ms.Adjust((byte)((double)255 * opacity + 0.5));
			}

			ClearServer(fillSource, 0, 0, fillSource.Width, fillSource.Height, kRectangle.X1, kRectangle.Y1, ms, 0);
		}


	}
}
