/*
 * Draws onto one PdfRenderingSurface through a scanline rasterizer, keeping a stack of graphics
 * states, each with a clip box, an optional clip mask and a blend mode, plus a base, current and
 * pattern matrix. Fill, stroke, clip and image calls reset the shared path and rasterizer objects,
 * flatten a path, bound the rasterizer by the top state's clip box, pick the blender for the
 * state's blend mode and hand the result to the scanline renderer. Clip calls render into mask
 * surfaces taken from a pool, and SearchOutline returns a mask to that pool when its state is
 * popped. Pattern fills tile a pattern surface into an offscreen surface through a second instance
 * of this class and composite it back. A new base matrix from AllocateConfig takes effect only at
 * the next GeneratePlugin.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MenuFactory
	{
		/// <summary>
		/// Builds the rasterizing pipeline once, and every drawing call reuses these objects. The
		/// stack starts with one base state whose two boxes both equal the surface bounds, and
		/// SearchOutline never pops it, so Peek always finds a state.
		/// </summary>
		internal MenuFactory(PdfRenderingSurface targetSurface, int mode, int flags, int[] settings)
		{
surface = targetSurface;
rendererMode = mode;
surfaceFlags = flags;
currentMatrix = new PdfMatrix();
baseMatrix = new PdfMatrix();
patternMatrix = new PdfMatrix();
paintContext = new BookmarkToken();
rasterCells = new ClientConverter();
cellStorage = new BitmapSettings(rasterCells);
pathBuilder = new TemplateLoader();
flattenedPath = new NetworkStream();
pathFlattener = new ImageType(1, pathBuilder);
rasterizer = new AspectSettings(cellStorage);
scanlineRenderer = new AssistantList(settings);
clipMask = new DatabaseFactory();
maskPool = new IconStream();
stateStack = new System.Collections.Generic.Stack<ToolbarSet>();
						
// The same flags are applied later by IncreaseDockingPane to each mask surface it has to create
// new.
targetSurface.ProcessBookmark(flags);

MenuSet bookmarkInfo = new MenuSet();
bookmarkInfo.nextPath = new BoundingBox(targetSurface.Bounds);
bookmarkInfo.previousFilter = new BoundingBox(targetSurface.Bounds);
ToolbarSet context = new ToolbarSet();

context.firstValues = bookmarkInfo;
stateStack.Push(context);

// Indexed by the top state's PdfBlendMode cast to int, so each mode value used must lie in 0..15.
// Slots 0, 13, 14 and 15 hold the same blender type.
blenders = new OutlineQueue[16];
blenders[0] = new DiskDictionary();
blenders[1] = new FileLoader();
blenders[2] = new SymbolDesigner();
blenders[3] = new StoreTree();
blenders[4] = new DeploymentStream();
blenders[5] = new SymbolSet();
blenders[6] = new ClientEditor();
blenders[7] = new DeploymentSite();
blenders[8] = new DockingPaneQueue();
blenders[9] = new EmulatorQueue();
blenders[10] = new LineResolver();
blenders[11] = new ContextInvoker();
blenders[12] = new PaneLayout();
blenders[13] = new DiskDictionary();
blenders[14] = new DiskDictionary();
blenders[15] = new DiskDictionary();
		}

		internal object UpdatePath
		{
			get { return (tag); }
			set { tag = value; }
		}

		/// <summary>
		/// Returns the stored base matrix object itself. AllocateConfig replaces that object, so a
		/// reference taken earlier keeps the old matrix.
		/// </summary>
		internal PdfMatrix ChangeDrive
		{
			get { return (baseMatrix); }
		}

		internal PdfRenderingSurface ResolveMenu
		{
			get { return (surface); }
		}

		/// <summary>
		/// The top state's clip mask surface. The drawing methods test it for null and then draw
		/// without a mask.
		/// </summary>
		internal IMaskRenderingSurface ChangeMenu()
		{
			return (stateStack.Peek().firstValues.firstValues);
		}

		//座標変換
		internal void GeneratePlugin(PdfMatrix matrix)
		{
// Rebuilds currentMatrix from baseMatrix on each call, so successive calls replace the supplied
// matrix rather than accumulate it.
currentMatrix.UpdateFrom(baseMatrix);
currentMatrix.Multiply(matrix);
		}

		//座標変換
		internal void AllocateConfig(PdfMatrix matrix)
		{
// currentMatrix is not updated here. It picks up the new base only on the next GeneratePlugin.
baseMatrix = new PdfMatrix(matrix);
		}

		//前景色用の座標変換
		internal void SelectBookmark(PdfMatrix matrix)
		{
// Used only by ConnectView and TestDirectory as the left factor of the pattern's matrix,
// independent of currentMatrix.
patternMatrix = new PdfMatrix(matrix);
		}

		//レンダリング領域を取得
		internal void OrderSymbol(ref int x, ref int y, ref int width, ref int height)
		{
// Reports the top state's clip box, which starts as the surface bounds and is narrowed by
// FreeServer and IncreaseDockingPane.
ToolbarSet context = stateStack.Peek();

x = context.firstValues.previousFilter.X1;
y = context.firstValues.previousFilter.Y1;
width = context.firstValues.previousFilter.Width;
height = context.firstValues.previousFilter.Height;
		}

		internal void PrintForm(byte component1, byte component2, byte component3, byte component4)
		{
surface.Clear(component1, component2, component3, component4);
		}

		//graphics state保存
		internal void AllocateVector(string stateName)
		{
// The new state is built from the top one and tagged with stateName so that SearchOutline can pop
// back to it by name.
ToolbarSet c = new ToolbarSet(stateStack.Peek());
c.previousFilter = stateName;
stateStack.Push(c);
		}

		//blend mode設定
		internal void ExitReference(PdfBlendMode blendMode)
		{
// Fills, strokes, image draws and ViewResource read this value as the index into blenders.
stateStack.Peek().lockHandle = blendMode;
		}

		//blend mode取得
		internal PdfBlendMode OpenOutline()
		{
return (stateStack.Peek().lockHandle);
		}

		internal void SearchOutline(string stateName)
		{
// The base state is never popped. With a name, states are popped until the one tagged with that
// name has been removed: base,A,B,C with "A" pops C, B and A. An unknown name pops everything down
// to the base. Only the last popped state's mask is examined below.
if (stateStack.Count > 1)
{
	ToolbarSet context;
	
	if (stateName != null)
	{
		context = stateStack.Pop();
		while (context.previousFilter != stateName && stateStack.Count > 1)
		{
			context = stateStack.Pop();
		}
	}
	else
	{
		context = stateStack.Pop();
	}
	if (context.firstValues.lockHandle != null)
	{
	// The popped state's mask is cleared and handed back to the pool only when the new top state
	// does not share it. This holds also when only the base state is left.
	if (context.firstValues.lockHandle != stateStack.Peek().firstValues.lockHandle)
	{
	((PdfRenderingSurface)context.firstValues.lockHandle).Clear(0);
	// Pooled masks are handed out again by maskPool.AttachToolbar in IncreaseDockingPane.
	maskPool.IncreaseTreeNode(context.firstValues.lockHandle);
	}
	}
}
		}

		/// <summary>
		/// Strokes path in color. Unlike a fill, the outline is flattened without a matrix, and
		/// currentMatrix is applied by the stroker, with the flattening factor taken from the
		/// matrix's expansion.
		/// </summary>
		internal void ReplaceGroup(GraphicPath path, StrokeContext stroke, bool paintFlag, byte[] color)
		{
// Resetting first drops cells and path data left by the previous call. The same four resets open
// every method here that rasterizes a path.
rasterCells.UnregisterConfig();
pathBuilder.UnregisterConfig();
flattenedPath.UnregisterConfig();
rasterizer.ResolveMenu();

double expansion = currentMatrix.Expansion;

// An expansion below 1 is raised to 1, so a matrix that shrinks, such as a 0.25 scale, still
// flattens with factor 1.
if (expansion < 1)
expansion = 1;

pathFlattener.OrderBuilder(expansion);
pathFlattener.GeneratePlugin(path, false, flattenedPath);

ToolbarSet context = stateStack.Peek();
rasterizer.ChangeMenu(context.firstValues.previousFilter.X1, context.firstValues.previousFilter.Y1, context.firstValues.previousFilter.X2, context.firstValues.previousFilter.Y2);
var blackLevel = rasterizer.DisableTreeNode(pathFlattener, stroke, currentMatrix, 1, false, paintFlag);
// Packs color[3] into the top byte and color[0], color[1], color[2] into the next three, so
// {255,0,0,128} gives 0x80FF0000. A top byte of 128 or more makes the int negative, but the bit
// pattern is unchanged.
var argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
var srcGraphicsSurface = surface.SearchOutline(rendererMode);
paintContext.lockInitialized = srcGraphicsSurface.ClonePackage(argb);
// Selects the blender for the top state's blend mode. The index must be 0..15.
srcGraphicsSurface.variableDisposed = blenders[(int)context.lockHandle];

// The shared clipMask is reloaded from the state's mask and clip box. Otherwise valuesAvailable is
// cleared, so a mask left by an earlier call is not applied.
if (context.firstValues.firstValues != null)
{
clipMask.InsertNetwork(context.firstValues.firstValues, context.firstValues.previousFilter.X1, context.firstValues.previousFilter.Y1, context.firstValues.previousFilter.Width, context.firstValues.previousFilter.Height);
paintContext.valuesAvailable = clipMask;
}
else
{
paintContext.valuesAvailable = null;
}

// The blackLevel returned by the stroker is passed to the renderer where fills pass 1.
scanlineRenderer.AttachToolbar(rasterizer, paintContext, srcGraphicsSurface, false, blackLevel);
		}

		/// <summary>
		/// Fills path in color under fillMode. The path is flattened with currentMatrix applied
		/// here, and the rasterizer reads it at offset 0.
		/// </summary>
		internal void ResolvePlugin(GraphicPath path, PdfFillMode fillMode, bool paintFlag, byte[] color)
		{
rasterCells.UnregisterConfig();
pathBuilder.UnregisterConfig();
flattenedPath.UnregisterConfig();
rasterizer.ResolveMenu();

pathFlattener.OrderBuilder(1);
pathFlattener.ChangeMenu(path, currentMatrix, true, flattenedPath);

			ToolbarSet context = stateStack.Peek();

rasterizer.ChangeMenu(context.firstValues.previousFilter.X1, context.firstValues.previousFilter.Y1, context.firstValues.previousFilter.X2, context.firstValues.previousFilter.Y2);
rasterizer.OpenOutline(pathFlattener, 0);
rasterizer.ChangeDrive = fillMode;

var argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
var srcGraphicsSurface = surface.SearchOutline(rendererMode);
paintContext.lockInitialized = srcGraphicsSurface.ClonePackage(argb);
// paintFlag is set only for this render and cleared at the end, so ReplaceGroup, which never sets
// it, sees false.
paintContext.parentPropStore = paintFlag;
srcGraphicsSurface.variableDisposed = blenders[(int)context.lockHandle];

if (context.firstValues.firstValues != null)
{
clipMask.InsertNetwork(context.firstValues.firstValues, context.firstValues.previousFilter.X1, context.firstValues.previousFilter.Y1, context.firstValues.previousFilter.Width, context.firstValues.previousFilter.Height);
paintContext.valuesAvailable = clipMask;
}
else
{
paintContext.valuesAvailable = null;
}

scanlineRenderer.AttachToolbar(rasterizer, paintContext, srcGraphicsSurface, false, 1);
paintContext.parentPropStore = false;
		}

		/// <summary>
		/// Turns path into a coverage mask, stroked when stroke is non-null and filled otherwise,
		/// and stores the mask with its bounds in the top state through ToggleBuilder.
		/// </summary>
		internal void IncreaseDockingPane(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool ignoreClip)
		{
rasterCells.UnregisterConfig();
pathBuilder.UnregisterConfig();
flattenedPath.UnregisterConfig();
rasterizer.ResolveMenu();

pathFlattener.OrderBuilder(1);

if (stroke != null)
{
// For strokes the outline is flattened with an identity matrix, and currentMatrix reaches the
// stroker below.
pathFlattener.ChangeMenu(path, new PdfMatrix(), false, flattenedPath);
}
else
{
pathFlattener.ChangeMenu(path, currentMatrix, true, flattenedPath);
}

			ToolbarSet context = stateStack.Peek();

// When the state's variableDisposed flag and ignoreClip are both set, the rasterizer is bounded
// only by ±999999, and the mask bounds are not clamped to the clip box later.
if (context.firstValues.variableDisposed && ignoreClip)
{
rasterizer.ChangeMenu(-999999, -999999, 999999, 999999);
} 
else
{
rasterizer.ChangeMenu(context.firstValues.previousFilter.X1, context.firstValues.previousFilter.Y1, context.firstValues.previousFilter.X2, context.firstValues.previousFilter.Y2);
}

double blackLevel = 1;

if (stroke != null)
{
// The stroke scale is M11, or M12 when M11 is below 0.0001, negative values included. For example,
// a matrix with M11 0 and M12 2 gives 2.
double expected = currentMatrix.M11;
if (expected < 0.0001)
expected = currentMatrix.M12;
blackLevel = rasterizer.DisableTreeNode(pathFlattener, stroke, currentMatrix, expected, false, false);
}
else
{
rasterizer.OpenOutline(pathFlattener, 0);
rasterizer.ChangeDrive = fillMode;
}

IMaskRenderingSurface dstRenderer = null;

// Bounds come from the rasterizer's covered extent, with 1 added to its maximum values so X2 and
// Y2 are exclusive, and a maximum of 19 becomes 20. When nothing is covered the box is empty.
BoundingBox bounds = rasterizer.containerAvailable.PublishIcon ? new BoundingBox(rasterizer.containerAvailable.childManager, rasterizer.containerAvailable.variableDisposed, rasterizer.containerAvailable.urlPosition + 1, rasterizer.containerAvailable.parentPropStore + 1) : new BoundingBox();

if (!(context.firstValues.variableDisposed && ignoreClip))
{
// Only X2 and Y2 are clamped to the clip box. X1 and Y1 stay as reported.
if (bounds.X2 > context.firstValues.previousFilter.X2)
bounds.X2 = context.firstValues.previousFilter.X2;
if (bounds.Y2 > context.firstValues.previousFilter.Y2)
bounds.Y2 = context.firstValues.previousFilter.Y2;
}

// An empty box leaves dstRenderer null, and that null is still stored in the state at the end.
if (bounds.X2 > bounds.X1 && bounds.Y2 > bounds.Y1)
{
// The pool is tried first. A pooled surface only needs its bounds moved, while one created from
// the target surface gets the constructor's flags.
dstRenderer = maskPool.AttachToolbar(bounds.Width, bounds.Height);

if (dstRenderer == null)
{
dstRenderer = surface.SelectBookmark(bounds.X1, bounds.Y1, bounds.Width, bounds.Height);
((PdfRenderingSurface)dstRenderer).ProcessBookmark(surfaceFlags);
}
else
{
dstRenderer.MaskBounds.X1 = bounds.X1;
dstRenderer.MaskBounds.Y1 = bounds.Y1;
dstRenderer.MaskBounds.X2 = bounds.X2;
dstRenderer.MaskBounds.Y2 = bounds.Y2;
}

                StreamScope maskRenderer = dstRenderer.GetMaskRenderer() as StreamScope;
if (context.firstValues.firstValues != null)
{
// The state's existing mask is applied while rendering the new one unless both variableDisposed
// and ignoreClip are set, which matches the test at the rasterizer bounds.
if (!context.firstValues.variableDisposed || !ignoreClip)
{
clipMask.InsertNetwork(context.firstValues.firstValues, context.firstValues.previousFilter.X1, context.firstValues.previousFilter.Y1, context.firstValues.previousFilter.Width, context.firstValues.previousFilter.Height);
paintContext.valuesAvailable = clipMask;
}
else
{
paintContext.valuesAvailable = null;
}
}
else
{
paintContext.valuesAvailable = null;
}

scanlineRenderer.AttachToolbar(rasterizer, paintContext, maskRenderer, false, blackLevel);
}
// This runs even for an empty box, so the state then records a null mask together with those
// bounds.
context.firstValues.ToggleBuilder(dstRenderer, bounds, ignoreClip);
		}
		
		/// <summary>
		/// Rectangular clip. The rectangle 10,20,30,40 becomes the box 10,20..40,60 and is
		/// intersected with the current clip box. If the state already holds a mask, the matching
		/// part is extracted from it, and otherwise no mask is stored.
		/// </summary>
		internal void FreeServer(int x, int y, int width, int height)
		{
ToolbarSet context = stateStack.Peek();
BoundingBox bounds = new BoundingBox(x, y, x + width, y + height);
bounds = BoundingBox.Intersect(bounds, context.firstValues.previousFilter);
IMaskRenderingSurface dstRenderer = null;

if (context.firstValues.lockHandle != null)
{
dstRenderer = context.firstValues.lockHandle.Extract(bounds);
}

context.firstValues.ToggleBuilder(dstRenderer, bounds, false);
		}

		//soft mask
		internal void CloseQueue(IMaskRenderingSurface mask)
		{
// The soft mask is attached only to the top state.
stateStack.Peek().firstValues.InsertNetwork(mask);
		}

		/// <summary>
		/// Draws an image drawable, with an optional mask, by rasterizing the unit square under
		/// currentMatrix. Each drawable gets a transform built from currentMatrix times a
		/// reciprocal-size scale, then inverted.
		/// </summary>
		internal void RebuildEditor(MethodEditor image, MethodEditor mask, bool paintFlag)
		{
PdfMatrix transform = new PdfMatrix(currentMatrix);
transform.Multiply(PdfMatrix.ScaledMatrix(1 / image.FreeServer.Width, 1 / image.FreeServer.Height));
transform.Invert();
image.IncreaseDockingPane = new AssistantAttribute(transform);

if (mask != null)
{
PdfMatrix transform2 = new PdfMatrix(currentMatrix);
transform2.Multiply(PdfMatrix.ScaledMatrix(1 / mask.FreeServer.Width, 1 / mask.FreeServer.Height));
transform2.Invert();
mask.IncreaseDockingPane = new AssistantAttribute(transform2);
// The mask's ResolvePlugin runs only after its transform has been set.
mask.ResolvePlugin();
}

rasterCells.UnregisterConfig();
pathBuilder.UnregisterConfig();
flattenedPath.UnregisterConfig();
rasterizer.ResolveMenu();

pathFlattener.OrderBuilder(1);

// The square 0,0..1,1 mapped by currentMatrix is the area the image covers on the surface.
GraphicPath path = new MenuItemLayout(new double[] { 0, 0, 1, 1 });
pathFlattener.ChangeMenu(path, currentMatrix, false, flattenedPath);

ToolbarSet context = stateStack.Peek();
rasterizer.ChangeMenu(context.firstValues.previousFilter.X1, context.firstValues.previousFilter.Y1, context.firstValues.previousFilter.X2, context.firstValues.previousFilter.Y2);
rasterizer.OpenOutline(pathFlattener, 0);
var srcGraphicsSurface = surface.SearchOutline(rendererMode);
// The paint color is 0 here, and the drawable given to IncreaseTreeNode supplies the pixels.
paintContext.lockInitialized = srcGraphicsSurface.ClonePackage(0);
srcGraphicsSurface.variableDisposed = blenders[(int)context.lockHandle];

if (context.firstValues.firstValues != null)
{
clipMask.InsertNetwork(context.firstValues.firstValues, context.firstValues.previousFilter.X1, context.firstValues.previousFilter.Y1, context.firstValues.previousFilter.Width, context.firstValues.previousFilter.Height);
paintContext.valuesAvailable = clipMask;
}
else
{
paintContext.valuesAvailable = null;
}

// 1ピクセル盤は強引に何とかする 平均濃度を乗算するほうなど
if (surface.Width == 1 && surface.Height == 1 && image is NetworkFactory)
{
	// componentsは3つのようね・・・	
	var values = (image.FreeServer.ImageStream as Core.PdfImageStream).Strips[0];

	// On a 1×1 target with the bilinear opaque drawable, strip 0 is read as RGB triples and every
	// pixel is overwritten in place with the integer mean, so 10,20,30 and 30,40,50 both become
	// 20,30,40. A strip shorter than 3 bytes makes the divisor 0, which throws.
	var sumR = 0;
	var sumG = 0;
	var sumB = 0;

	for (int i = 0; i < values.Length; i += 3)
	{
		sumR += values[i];
		sumG += values[i + 1];
		sumB += values[i + 2];
	}

	sumR /= values.Length / 3;
	sumG /= values.Length / 3;
	sumB /= values.Length / 3;

	for (int i = 0; i < values.Length; i += 3)
	{
		values[i] = (byte)sumR;
		values[i + 1] = (byte)sumG;
		values[i + 2] = (byte)sumB;
	}
}

// As in ResolvePlugin, paintFlag is set just for this render and cleared right after it.
paintContext.parentPropStore = paintFlag;
scanlineRenderer.IncreaseTreeNode(rasterizer, paintContext, srcGraphicsSurface, image);
paintContext.parentPropStore = false;
		}

		/// <summary>
		/// Estimates the image's size in device pixels as the rounded lengths of the unit square's
		/// edges (0,0)-(1,0) and (1,0)-(1,1) under currentMatrix, so a matrix scaling by 200 and
		/// 100 gives 200 by 100. The image methods compare this size with the image's own to choose
		/// downscaling or upscaling.
		/// </summary>
		private void DisableTreeNode(out int width, out int height)
		{
double dx1, dy1;
currentMatrix.TransformPoint(0, 0, out dx1, out dy1);
double dx2, dy2;
currentMatrix.TransformPoint(1, 0, out dx2, out dy2);
double dx3, dy3;
currentMatrix.TransformPoint(1, 1, out dx3, out dy3);
// Adding 0.5 before truncating rounds these non-negative lengths to the nearest integer.
width = (int)(System.Math.Sqrt((dx2 - dx1) * (dx2 - dx1) + (dy2 - dy1) * (dy2 - dy1)) + 0.5);
height = (int)(System.Math.Sqrt((dx3 - dx2) * (dx3 - dx2) + (dy3 - dy2) * (dy3 - dy2)) + 0.5);
		}

		/// <summary>
		/// Opaque image. The downscaling option is used when the device size fits inside the image
		/// in both dimensions, and the upscaling option otherwise. The chosen mode then picks the
		/// drawable.
		/// </summary>
		internal void ReplaceStream(PdfVisualImage image, double opacity, bool paintFlag, PdfRendererImageOptions options)
		{
int width;
int height;
DisableTreeNode(out width, out height);
MethodEditor drawable = null;

// The Bicubic default is always overwritten by one of the two branches below.
PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;

if (width <= image.Width && height <= image.Height)
{
downscalingMode = options.OpaqueImageDownscalingMode;
}
else
{
downscalingMode = options.OpaqueImageUpscalingMode;
}

switch (downscalingMode)
{
case PdfRendererImageScalingMode.NearestNeighbour:
// Opacity is scaled to 0..255 and rounded, so 0.5 gives 127.5 + 0.5 = 128.
drawable = new MethodTable(image, null, (byte)((opacity * 255) + 0.5));
break;
case PdfRendererImageScalingMode.Bilinear:
drawable = new NetworkFactory(image, null, (byte)((opacity * 255) + 0.5));
break;
case PdfRendererImageScalingMode.Bicubic:
DialogList kernel = new DialogList();
kernel.InsertResource(new AssemblyQueue(), true);
drawable = new RegistryCollection(image, null, kernel, (byte)((opacity * 255) + 0.5));
break;
}

RebuildEditor(drawable, null, paintFlag);
		}

		/// <summary>
		/// Image with a mask. The mask drawable is chosen by the mask's bits per component, and the
		/// image drawable by the transparent-image scaling options.
		/// </summary>
		internal void CopyWindow(PdfVisualImage image, double opacity, bool paintFlag, PdfRendererImageOptions options)
		{
int width;
int height;
DisableTreeNode(out width, out height);
MethodEditor drawable = null;
MethodEditor mask = null;

if (image.Mask != null)
{
// Only depths 1 and 8 build a mask. Any other depth leaves mask null, and the image is drawn
// unmasked.
int bpc = image.Mask.BitsPerComponent;
byte[] decode;

switch (bpc)
{
case 1:
decode = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

// The kernel-based mask is used when the device size fits within the mask or the mask asks for
// interpolation. Enlarging a mask that does not interpolate uses the kernel-free variant.
if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
{
		DialogList kernel = new DialogList();
		kernel.InsertResource(new AssemblyQueue(), true);
		mask = new AssemblyOptions(image.Mask, null, kernel, decode, (byte)((opacity * 255d) + 0.5));
}
else
{
		mask = new BuilderProvider(image.Mask, null, decode, (byte)((opacity * 255d) + 0.5));
}
break;
case 8:
if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
{
DialogList kernel = new DialogList();
kernel.InsertResource(new AssemblyQueue(), true);
mask = new DomainTree(image.Mask, null, kernel, (byte)((opacity * 255d) + 0.5));
}
else
{
mask = new ToolboxFactory(image.Mask, null, (byte)((opacity * 255d) + 0.5));
}
break;
}
}

PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;

 if (width <= image.Width && height <= image.Height)
{
downscalingMode = options.TransparentImageDownscalingMode;
}
else
{
downscalingMode = options.TransparentImageUpscalingMode;
}

switch (downscalingMode)
{
case PdfRendererImageScalingMode.NearestNeighbour:
// The NearestNeighbour drawable is not given the mask, but RebuildEditor still receives it and
// prepares its transform.
drawable = new QueueContext(image, null, (byte)((opacity * 255) + 0.5));
break;
case PdfRendererImageScalingMode.Bilinear:
drawable = new MenuItemCollection(image, null, (byte)((opacity * 255) + 0.5), mask);
break;
case PdfRendererImageScalingMode.Bicubic:
DialogList kernel = new DialogList();
kernel.InsertResource(new AssemblyQueue(), true);
drawable = new StubToken(image, null, kernel, (byte)((opacity * 255d) + 0.5), mask);
break;
}

RebuildEditor(drawable, mask, paintFlag);
		}

		/// <summary>
		/// Indexed image, using the indexed scaling options without a decode array.
		/// </summary>
		internal void BuildControl(PdfVisualImage image, double opacity, bool paintFlag, PdfRendererImageOptions options)
		{
int width;
int height;
DisableTreeNode(out width, out height);
MethodEditor drawable = null;
PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;

if (width <= image.Width && height <= image.Height)
{
downscalingMode = options.IndexedImageDownscalingMode;
}
else
{
downscalingMode = options.IndexedImageUpscalingMode;
}

switch (downscalingMode)
{
case PdfRendererImageScalingMode.NearestNeighbour:
drawable = new ToolboxFactory(image, null, (byte)((opacity * 255) + 0.5));
break;
case PdfRendererImageScalingMode.Bilinear:
drawable = new ProcessContext(image, null, (byte)((opacity * 255) + 0.5));
break;
case PdfRendererImageScalingMode.Bicubic:
DialogList kernel = new DialogList();
kernel.InsertResource(new AssemblyQueue(), true);
drawable = new DomainTree(image, null, kernel, (byte)((opacity * 255) + 0.5));
break;
}

RebuildEditor(drawable, null, paintFlag);
		}

		/// <summary>
		/// Takes a decode array and reads the indexed-image scaling options to choose among the
		/// decode-aware drawables.
		/// </summary>
		internal void GenerateAction(PdfVisualImage image, byte[] decode, double opacity, bool paintFlag, PdfRendererImageOptions options)
		{
int width;
int height;
DisableTreeNode(out width, out height);
MethodEditor drawable = null;
PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;

if (width <= image.Width && height <= image.Height)
{
downscalingMode = options.IndexedImageDownscalingMode;
}
else
{
downscalingMode = options.IndexedImageUpscalingMode;
}

switch (downscalingMode)
{
case PdfRendererImageScalingMode.NearestNeighbour:
drawable = new BuilderProvider(image, null, decode, (byte)((opacity * 255) + 0.5));
break;
case PdfRendererImageScalingMode.Bilinear:
drawable = new ImageHelper(image, null, decode, (byte)((opacity * 255) + 0.5));
break;
case PdfRendererImageScalingMode.Bicubic:
DialogList kernel = new DialogList();
kernel.InsertResource(new AssemblyQueue(), true);
drawable = new AssemblyOptions(image, null, kernel, decode, (byte)((opacity * 255) + 0.5));
break;
}

RebuildEditor(drawable, null, paintFlag);
		}

		/// <summary>
		/// Same shape as GenerateAction, but reads the black-and-white scaling options and builds a
		/// different bicubic drawable.
		/// </summary>
		internal void DeployToolbox(PdfVisualImage image, byte[] decode, double opacity, bool paintFlag, PdfRendererImageOptions options)
		{
int width;
int height;
DisableTreeNode(out width, out height);

MethodEditor drawable = null;
PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;

if (width <= image.Width && height <= image.Height)
{
downscalingMode = options.BlackWhiteImageDownscalingMode;
}
else
{
downscalingMode = options.BlackWhiteImageUpscalingMode;
}

switch (downscalingMode)
{
case PdfRendererImageScalingMode.NearestNeighbour:
drawable = new BuilderProvider(image, null, decode, (byte)((opacity * 255) + 0.5));
break;
case PdfRendererImageScalingMode.Bilinear:
drawable = new ImageHelper(image, null, decode, (byte)((opacity * 255) + 0.5));
break;
case PdfRendererImageScalingMode.Bicubic:
DialogList kernel = new DialogList();
kernel.InsertResource(new AssemblyQueue(), true);
drawable = new ResourceLoader(image, null, kernel, decode, (byte)((opacity * 255) + 0.5));
break;
}

RebuildEditor(drawable, null, paintFlag);
		}

		/// <summary>
		/// Copies all of source, starting at its bounds origin, to the destination point without a
		/// mask.
		/// </summary>
		internal void ViewResource(PdfRenderingSurface source, int destinationX, int destinationY)
		{
ViewResource(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height,
 destinationX, destinationY, null, 0);
		}

		/// <summary>
		/// Copies a source region through the blender for the top state's blend mode, with an
		/// optional mask. The state's clip box is not passed on here.
		/// </summary>
		internal void ViewResource(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOption)
		{
var srcGraphicsSurface = surface.SearchOutline(rendererMode);
var context = stateStack.Peek();
srcGraphicsSurface.variableDisposed = blenders[(int)context.lockHandle];
srcGraphicsSurface.SearchDeployment(source, sourceX, sourceY, width, height, destinationX, destinationY, mask, maskOption);
		}

		/// <summary>
		/// Tiles pattern over the top state's clip box. A child instance copies the tiles into an
		/// offscreen surface of the box's size, and that surface is then composited back at the box
		/// origin through the state's mask.
		/// </summary>
		internal void ConnectView(GraphicPattern pattern, double opacity)
		{
ToolbarSet context = stateStack.Peek();

// An empty clip box draws nothing.
if (context.firstValues.previousFilter.Width == 0 || context.firstValues.previousFilter.Height == 0)
{
return;
}

BoundingBox bounds = context.firstValues.previousFilter;

PdfRenderingSurface tileGraphicsSurface = pattern.Tile;

PdfMatrix matrix = new PdfMatrix(patternMatrix);
matrix.Multiply(pattern.Matrix);

// Rectangular means the pattern cell starts at 0,0 and equals the step, and the matrix only scales
// or turns by 90 degrees, so tiles fall on integer steps.
bool isRectangular = (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep) == true && (matrix.IsScaled() || matrix.Is90Rotated());

double[] bbox = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
double xAdvance = (bbox[2] - bbox[0]);
double yAdvance = (bbox[3] - bbox[1]);
// Steps truncate toward zero and are raised to 1, so the index divisions below never divide by
// zero. An advance of 0.6 gives step 1.
int xstep = (int)xAdvance;
int ystep = (int)yAdvance;

if (xstep == 0)
xstep = 1;

if (ystep == 0)
ystep = 1;

PdfMatrix imatrix = new PdfMatrix(matrix);
imatrix.Invert();

// The clip box is mapped back into pattern space, and each index range is widened by the cell's
// extent so cells that only partly overlap the box are included. An inverse x of 0 with Bbox[2] 10
// and XStep 10 gives minxindex -1.
double[] ibbox = imatrix.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
int minxindex = (int)Math.Floor((ibbox[0] - pattern.Bbox[2]) / pattern.XStep);
int maxxindex = (int)Math.Ceiling((ibbox[2] - pattern.Bbox[0]) / pattern.XStep);
int minyindex = (int)Math.Floor((ibbox[1] - pattern.Bbox[3]) / pattern.YStep);
int maxyindex = (int)Math.Ceiling((ibbox[3] - pattern.Bbox[1]) / pattern.YStep);

if (isRectangular == true)
{
//transform matrix always will be integer number if patern is rectangular
int ox = (int)(matrix.TX + 0.5);
int oy = (int)(matrix.TY + 0.5);

// Integer division truncates toward zero, so a start left of the origin is moved one index lower:
// X1 -5, ox 0 and xstep 10 give 0, then -1. These device-space ranges only ever widen the
// pattern-space ones.
int minxindex2 = (bounds.X1 - ox) / xstep;
if (bounds.X1 < ox)
minxindex2--;

if (minxindex2 < minxindex)
minxindex = minxindex2;

int maxxindex2 = (bounds.X2 - ox) / xstep;
if (bounds.X2 <= ox)
maxxindex2--;

if (maxxindex2 > maxxindex)
maxxindex = maxxindex2;

int minyindex2 = (bounds.Y1 - oy) / ystep;
if (bounds.Y1 < oy)
minyindex2--;

if (minyindex2 < minyindex)
minyindex = minyindex2;

int maxyindex2 = (bounds.Y2 - oy) / ystep;
if (bounds.Y2 <= oy)
maxyindex2--;

if (maxyindex2 > maxyindex)
maxyindex = maxyindex2;
}

double bb_dx = bbox[0] - matrix.TX;
double bb_dy = bbox[1] - matrix.TY;

// The offscreen surface has the clip box's size with its origin at 0,0, so tile positions are made
// relative to bounds.X1 and bounds.Y1.
PdfRenderingSurface source = surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);

// The child instance draws into the offscreen surface with its own new state stack, using this
// instance's mode, flags and renderer settings.
MenuFactory controller = new MenuFactory(source, rendererMode, surfaceFlags, scanlineRenderer.previousFilter);

// A non-zero ArgbFill recolors the tile's opaque pixels before any copy.
if (pattern.ArgbFill != 0)
{
tileGraphicsSurface.SetColorForOpaquePixels(pattern.ArgbFill);
}

// If the first column starts right of the box's left edge, one more column is prepended to cover
// the gap. Rows are handled the same way.
int ix = (int)(matrix.TX + minxindex * xAdvance + 0.5) - bounds.X1;

if (ix > 0)
minxindex--;

int iy = (int)(matrix.TY + minyindex * yAdvance + 0.5) - bounds.Y1;

if (iy > 0)
minyindex--;

IMaskRenderingSurface filter = context.firstValues.firstValues;

if (isRectangular == true)
{
for (int indx = minxindex; indx <= maxxindex; indx++)
{
ix = (int)(matrix.TX + indx * xAdvance + 0.5) - bounds.X1;

// Tiles wholly outside the box are skipped.
if (ix + pattern.Tile.Bounds.Width < 0 || ix >= bounds.Width)
continue;

int offsetx1;
int offsetx2;
int cwidth;

// A tile hanging off the left edge is copied from source offset -ix with its width reduced, so ix
// -3 with a 10-pixel tile copies 7 pixels from source x 3 to x 0. The width is then cut at the
// box's right edge.
if (ix < 0)
{
offsetx1 = -ix;
offsetx2 = 0;
cwidth = pattern.Tile.Bounds.Width + ix;
}
else
{
offsetx1 = 0;
offsetx2 = ix;
cwidth = pattern.Tile.Bounds.Width;
}

if (offsetx2 + cwidth > bounds.Width)
cwidth = bounds.Width - offsetx2;

for (int indy = minyindex; indy <= maxyindex; indy++)
{
iy = (int)(matrix.TY + indy * yAdvance + 0.5) - bounds.Y1;

if (iy + pattern.Tile.Bounds.Height < 0 || iy >= bounds.Height)
continue;

int offsety1;
int offsety2;
int cheight;

if (iy < 0)
{
offsety1 = -iy;
offsety2 = 0;
cheight = pattern.Tile.Bounds.Height - offsety1;
}
else
{
offsety1 = 0;
offsety2 = iy;
cheight = pattern.Tile.Bounds.Height;
}

if (offsety2 + cheight > bounds.Height)
cheight = bounds.Height - offsety2;

controller.ViewResource(tileGraphicsSurface, offsetx1, offsety1, cwidth, cheight, offsetx2, offsety2, null, 0);
}
}
}
else
{
for (int indx = minxindex; indx <= maxxindex; indx++)
{
for (int indy = minyindex; indy <= maxyindex; indy++)
{
// For non-rectangular patterns, each cell origin is mapped through the matrix and shifted by bb_dx
// and bb_dy. This offset is the distance from the matrix translation to the transformed cell's
// minimum corner.
double newX = indx * pattern.XStep;
double newY = indy * pattern.YStep;

matrix.TransformPoint(ref newX, ref newY);

ix = (int)(newX + bb_dx + 0.5) - bounds.X1;

// This branch measures the tile by Tile.Width and Tile.Height, not by Tile.Bounds.
if (ix + pattern.Tile.Width < 0 || ix >= bounds.Width)
continue;

iy = (int)(newY + bb_dy + 0.5) - bounds.Y1;

if (iy + pattern.Tile.Height < 0 || iy >= bounds.Height)
continue;

int offsetx1;
int offsetx2;
int cwidth;

if (ix < 0)
{
offsetx1 = -ix;
offsetx2 = 0;
cwidth = pattern.Tile.Width + ix;
}
else
{
offsetx1 = 0;
offsetx2 = ix;
cwidth = pattern.Tile.Width;
}

if (offsetx2 + cwidth > bounds.Width)
cwidth = bounds.Width - offsetx2;

int offsety1;
int offsety2;
int cheight;

if (iy < 0)
{
offsety1 = -iy;
offsety2 = 0;
cheight = pattern.Tile.Height - offsety1;
}
else
{
offsety1 = 0;
offsety2 = iy;
cheight = pattern.Tile.Height;
}

if (offsety2 + cheight > bounds.Height)
cheight = bounds.Height - offsety2;

controller.ViewResource(tileGraphicsSurface, offsetx1, offsety1, cwidth, cheight, offsetx2, offsety2, null, 0);
}
}
}

// Opacity reaches the result only through the state's mask, which receives it as a byte before the
// composite. Without a mask, opacity is not applied here.
if (filter != null)
{
filter.Adjust((byte)(255 * opacity + 0.5));
}
ViewResource(source, 0, 0, source.Width, source.Height, bounds.X1, bounds.Y1, filter, 0);
		}

		/// <summary>
		/// Tiles like ConnectView, with two differences. The inverse-mapped region starts at 0,0
		/// instead of the box's X1 and Y1. In the rectangular branch, tile positions are not
		/// shifted by bounds.X1 and bounds.Y1, while the non-rectangular branch still shifts them.
		/// </summary>
		internal void TestDirectory(GraphicPattern pattern, double opacity)
		{
ToolbarSet context = stateStack.Peek();

if (context.firstValues.previousFilter.Width == 0 || context.firstValues.previousFilter.Height == 0)
{
return;
}

BoundingBox bounds = context.firstValues.previousFilter;

PdfRenderingSurface tildGraphicsSurface = pattern.Tile;

PdfMatrix matrix = new PdfMatrix(patternMatrix);
matrix.Multiply(pattern.Matrix);

bool isRectangular = (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep) == true && (matrix.IsScaled() || matrix.Is90Rotated());

double[] bbox = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
double xAdvance = (bbox[2] - bbox[0]);
double yAdvance = (bbox[3] - bbox[1]);
int xstep = (int)xAdvance;
int ystep = (int)yAdvance;

if (xstep == 0)
xstep = 1;

if (ystep == 0)
ystep = 1;

PdfMatrix imatrix = new PdfMatrix(matrix);
imatrix.Invert();

double[] ibbox = imatrix.TransformRectangle(0, 0, bounds.X2, bounds.Y2);
int minxindex = (int)Math.Floor((ibbox[0] - pattern.Bbox[2]) / pattern.XStep);
int maxxindex = (int)Math.Ceiling((ibbox[2] - pattern.Bbox[0]) / pattern.XStep);
int minyindex = (int)Math.Floor((ibbox[1] - pattern.Bbox[3]) / pattern.YStep);
int maxyindex = (int)Math.Ceiling((ibbox[3] - pattern.Bbox[1]) / pattern.YStep);

if (isRectangular == true)
{
//transform matrix always will be integer number if patern is rectangular
int ox = (int)(matrix.TX + 0.5);
int oy = (int)(matrix.TY + 0.5);

int minxindex2 = (bounds.X1 - ox) / xstep;
if (bounds.X1 < ox)
minxindex2--;

if (minxindex2 < minxindex)
minxindex = minxindex2;

int maxxindex2 = (bounds.X2 - ox) / xstep;
if (bounds.X2 <= ox)
maxxindex2--;

if (maxxindex2 > maxxindex)
maxxindex = maxxindex2;

int minyindex2 = (bounds.Y1 - oy) / ystep;
if (bounds.Y1 < oy)
minyindex2--;

if (minyindex2 < minyindex)
minyindex = minyindex2;

int maxyindex2 = (bounds.Y2 - oy) / ystep;
if (bounds.Y2 <= oy)
maxyindex2--;

if (maxyindex2 > maxyindex)
maxyindex = maxyindex2;
}

double bb_dx = bbox[0] - matrix.TX;
double bb_dy = bbox[1] - matrix.TY;

PdfRenderingSurface source = surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);

MenuFactory controller = new MenuFactory(source, rendererMode, surfaceFlags, scanlineRenderer.previousFilter);

if (pattern.ArgbFill != 0)
{
tildGraphicsSurface.SetColorForOpaquePixels(pattern.ArgbFill);
}

int ix = (int)(matrix.TX + minxindex * xAdvance - 0 + 0.5);

if (ix > 0)
minxindex--;

int iy = (int)(matrix.TY + minyindex * yAdvance - 0 + 0.5);

if (iy > 0)
minyindex--;

IMaskRenderingSurface filter = context.firstValues.firstValues;

if (isRectangular == true)
{
for (int indx = minxindex; indx <= maxxindex; indx++)
{
ix = (int)(matrix.TX + indx * xAdvance - 0 + 0.5);

if (ix + pattern.Tile.Bounds.Width < 0 || ix >= bounds.Width)
continue;

int offsetx1;
int offsetx2;
int cwidth;

if (ix < 0)
{
offsetx1 = -ix;
offsetx2 = 0;
cwidth = pattern.Tile.Bounds.Width + ix;
}
else
{
offsetx1 = 0;
offsetx2 = ix;
cwidth = pattern.Tile.Bounds.Width;
}

if (offsetx2 + cwidth > bounds.Width)
cwidth = bounds.Width - offsetx2;

for (int indy = minyindex; indy <= maxyindex; indy++)
{
iy = (int)(matrix.TY + indy * yAdvance - 0 + 0.5);

if (iy + pattern.Tile.Bounds.Height < 0 || iy >= bounds.Height)
continue;

int offsety1;
int offsety2;
int cheight;

if (iy < 0)
{
offsety1 = -iy;
offsety2 = 0;
cheight = pattern.Tile.Bounds.Height - offsety1;
}
else
{
offsety1 = 0;
offsety2 = iy;
cheight = pattern.Tile.Bounds.Height;
}

if (offsety2 + cheight > bounds.Height)
cheight = bounds.Height - offsety2;

controller.ViewResource(tildGraphicsSurface, offsetx1, offsety1, cwidth, cheight, offsetx2, offsety2, null, 0);
}
}
}
else
{
for (int indx = minxindex; indx <= maxxindex; indx++)
{
for (int indy = minyindex; indy <= maxyindex; indy++)
{
double newX = indx * pattern.XStep;
double newY = indy * pattern.YStep;

matrix.TransformPoint(ref newX, ref newY);

ix = (int)(newX + bb_dx + 0.5) - bounds.X1;

if (ix + pattern.Tile.Width < 0 || ix >= bounds.Width)
continue;

iy = (int)(newY + bb_dy + 0.5) - bounds.Y1;

if (iy + pattern.Tile.Height < 0 || iy >= bounds.Height)
continue;

int offsetx1;
int offsetx2;
int cwidth;

if (ix < 0)
{
offsetx1 = -ix;
offsetx2 = 0;
cwidth = pattern.Tile.Width + ix;
}
else
{
offsetx1 = 0;
offsetx2 = ix;
cwidth = pattern.Tile.Width;
}

if (offsetx2 + cwidth > bounds.Width)
cwidth = bounds.Width - offsetx2;

int offsety1;
int offsety2;
int cheight;

if (iy < 0)
{
offsety1 = -iy;
offsety2 = 0;
cheight = pattern.Tile.Height - offsety1;
}
else
{
offsety1 = 0;
offsety2 = iy;
cheight = pattern.Tile.Height;
}

if (offsety2 + cheight > bounds.Height)
cheight = bounds.Height - offsety2;

controller.ViewResource(tildGraphicsSurface, offsetx1, offsety1, cwidth, cheight, offsetx2, offsety2, null, 0);
}
}
}

// As in ConnectView, opacity is applied only through the state's mask.
if (filter != null)
{
filter.Adjust((byte)(255 * opacity + 0.5));
}

ViewResource(source, 0, 0, source.Width, source.Height, bounds.X1, bounds.Y1, filter, 0);
		}

		/// <summary>
		/// Passed to surface.SearchOutline to get the graphics surface each drawing call renders
		/// through, and passed on to pattern child instances.
		/// </summary>
		private int rendererMode;

		/// <summary>
		/// Applied through ProcessBookmark to the target surface and to newly created mask
		/// surfaces.
		/// </summary>
		private int surfaceFlags;

		private object tag;

		private PdfMatrix currentMatrix;

		/// <summary>
		/// The left factor of currentMatrix. Pattern fills use patternMatrix instead.
		/// </summary>
		private PdfMatrix baseMatrix;

		private PdfMatrix patternMatrix;

		/// <summary>
		/// Never empty, because the constructor pushes a base state and SearchOutline keeps it.
		/// </summary>
		private Stack<ToolbarSet> stateStack;

		private OutlineQueue[] blenders;

		/// <summary>
		/// Shared paint settings. Its mask and paintFlag fields are set or cleared by each call
		/// that uses them.
		/// </summary>
		private BookmarkToken paintContext;

		/// <summary>
		/// Reloaded from the top state's mask before each render that needs one.
		/// </summary>
		private DatabaseFactory clipMask;

		private ClientConverter rasterCells;

		private BitmapSettings cellStorage;

		private TemplateLoader pathBuilder;

		private NetworkStream flattenedPath;

		private ImageType pathFlattener;

		private AspectSettings rasterizer;

		private AssistantList scanlineRenderer;

		/// <summary>
		/// Holds mask surfaces released by SearchOutline, for IncreaseDockingPane to reuse.
		/// </summary>
		private IconStream maskPool;

		private PdfRenderingSurface surface;
	}
}
