/*
 * Renders paths, clip shapes, images and tiling patterns onto one PdfRenderingSurface through a
 * pipeline built once in the constructor. A path is flattened by pathFlattener into segments,
 * rasterized by rasterizer against the current clip box, and painted by spanFiller using paint and
 * a blend object from blendModes. A stack of FormEventArgs holds the graphics state: FreeConfig
 * pushes a copy of the top entry and RebuildToolbox pops entries, while each drawing method reads
 * only the top entry for its clip box, clip mask and blend mode. Paths and images use transform,
 * which only RegisterActivator rebuilds from baseTransform, so SortNode needs a later
 * RegisterActivator before it affects output. Image methods choose a sampler by scaling mode and
 * pass it to SelectToolbox; pattern methods copy tiles into a temporary canvas through a second
 * LineHelper and composite that canvas back.
 */
#define TRACE
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;



namespace MivaFen.Render.Xamarin.iOS
{
     internal class LineHelper {
      /// <summary>
      /// renderMode is passed to surface.EnableStore on every paint. surfaceSetting is passed to
      /// SelectTextFile on the main surface and on each newly made clip-mask surface. Both values
      /// are handed on to the temporary helpers that pattern drawing creates.
      /// </summary>
      private int renderMode, surfaceSetting;
      /// <summary>
      /// Only SaveSymbol stores and returns userState; nothing in this class reads it.
      /// </summary>
      private object userState;
      /// <summary>
      /// transform is the matrix that paths and images are drawn with, and RegisterActivator
      /// rebuilds it from baseTransform. patternTransform is read only by SearchLine and
      /// RegisterWindow.
      /// </summary>
      private MivaFen.Graphics.PdfMatrix transform, baseTransform, patternTransform;
      /// <summary>
      /// The stack never drops below one entry, because the constructor pushes a base state and
      /// RebuildToolbox pops only while Count &gt; 1. That keeps every Peek call valid.
      /// </summary>
      private System.Collections.Generic.Stack<FormEventArgs> states;
      /// <summary>
      /// Indexed by the top state's PdfBlendMode cast to int, so blend values must lie in 0..15.
      /// Slots 0, 12, 13, 14 and 15 each hold their own BitmapStack instance.
      /// </summary>
      private NetworkLayout[] blendModes;
      /// <summary>
      /// paint is shared by every draw call. Its color, clip-mask and filterPosition fields are
      /// overwritten on each call, and fills and images set filterPosition back to false when they
      /// finish.
      /// </summary>
      private ResourceConverter paint;
      private PluginManager clipMask;
      private NodeType pathStore;
      private ControlResolver edgeBuilder;
      private DriveResolver curveFlattener;
      private ResourceType segments;
      private ActivatorCollection pathFlattener;
      private DiskType rasterizer;
      private DriveEditor spanFiller;
      private PageType maskCache;
      private MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface;
      /// <summary>
      /// pixelTable is used only by spanFiller. The pattern methods pass spanFiller.timerList as
      /// this argument when they build a temporary helper.
      /// </summary>
      internal LineHelper(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int renderMode, int surfaceSetting, int[] pixelTable)  {
        this.surface = surface;
        this.renderMode = renderMode;
        this.surfaceSetting  = surfaceSetting;
        transform = new MivaFen.Graphics.PdfMatrix();
        baseTransform = new MivaFen.Graphics.PdfMatrix();
        patternTransform = new MivaFen.Graphics.PdfMatrix();
        paint = new ResourceConverter(); 
        pathStore = new NodeType();
        // edgeBuilder is built over pathStore and rasterizer is built over edgeBuilder, so these
        // objects are linked. Every draw method calls EditAction or SelectMethod on them together
        // before it adds new geometry.
        edgeBuilder = new ControlResolver(pathStore); 
        curveFlattener = new DriveResolver(); 
        segments = new ResourceType();
        // The pathFlattener built here gets its expansion value per draw through ChangeStore: a
        // clamped transform.Expansion for strokes and 1 for everything else.
        pathFlattener = new ActivatorCollection(1, curveFlattener); 
        rasterizer  = new DiskType(edgeBuilder);
        spanFiller = new DriveEditor(pixelTable);
        clipMask = new PluginManager(); 
        maskCache = new PageType(); 
        states  = new Stack<FormEventArgs>();

        surface.SelectTextFile(surfaceSetting);

        // In the base state, both nameSet and timerList start as the full surface bounds, so the
        // first clip box covers the whole surface.
        EmulatorList transp = new EmulatorList();
        transp.nameSet = new MivaFen.Rendering.Core.BoundingBox(surface.Bounds);
        transp.timerList  = new MivaFen.Rendering.Core.BoundingBox(surface.Bounds);
        var args = new FormEventArgs();
        args.reasonLength  = transp;
        states.Push(args);

        // The array has exactly 16 slots, matching the cast index range used in the paint methods.
        blendModes = new NetworkLayout[16];
        blendModes[0] = new BitmapStack();
        blendModes[1] = new TeltanexSite();
        blendModes[2] = new ResourceContext();
        blendModes[3] = new OptionsSettings();
        blendModes[4] = new PartitionHelper();
        blendModes[5] = new PluginSerializer();
        blendModes[6] = new BuilderFactory();
        blendModes[7] = new RegistryContext();
        blendModes[8] = new VectorScope();
        blendModes[9] = new ContextOptions();
        blendModes[10] = new DomainDictionary();
        blendModes[11] = new DomainScope();
        blendModes[12] = new BitmapStack();
        blendModes[13] = new BitmapStack();
        blendModes[14] = new BitmapStack();
        blendModes[15] = new BitmapStack();
     }

     internal object SaveSymbol {
      get {
       return userState;
      }
      set { 
       userState = value;
      }
     }

     internal MivaFen.Graphics.PdfMatrix SplitTextFile {
      get {
       return baseTransform;
      }
     }

     internal MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface SelectMethod {
      get {
       return surface;
      }
     }

     /// <summary>
     /// Returns the clip mask of the top state. Other methods in this class treat a null value as
     /// meaning no clip mask.
     /// </summary>
     internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface DeployActivity() {
      return states.Peek().reasonLength.reasonLength;
     }

     /// <summary>
     /// transform is overwritten from baseTransform before the multiply, so repeated calls don't
     /// accumulate. Each call leaves transform equal to the base combined with the given matrix.
     /// </summary>
     internal void RegisterActivator(MivaFen.Graphics.PdfMatrix matrix) {
      transform.UpdateFrom(baseTransform);
      transform.Multiply(matrix);
     }

     /// <summary>
     /// Keeps a new matrix built from the argument. transform itself stays unchanged until the next
     /// RegisterActivator call.
     /// </summary>
     internal void SortNode(MivaFen.Graphics.PdfMatrix matrix) {
      baseTransform = new MivaFen.Graphics.PdfMatrix(matrix);
     }

     /// <summary>
     /// Stored for SearchLine and RegisterWindow, which combine it with each pattern's own matrix
     /// instead of using transform.
     /// </summary>
     internal void UncheckQueue(MivaFen.Graphics.PdfMatrix matrix) {
      patternTransform = new MivaFen.Graphics.PdfMatrix(matrix);
     }

     /// <summary>
     /// Writes the top state's clip box into the four ref arguments, giving its origin and size.
     /// </summary>
     internal void RemoveDisk(ref int x, ref int y, ref int width, ref int height) {
      var transp = states.Peek();
      x  = transp.reasonLength.timerList.X1;
      y = transp.reasonLength.timerList.Y1;
      width = transp.reasonLength.timerList.Width;
      height = transp.reasonLength.timerList.Height;
     }

     /// <summary>
     /// Clears the whole surface and ignores the clip box, the clip mask and the blend mode.
     /// </summary>
     internal void UpdateOutline(byte red, byte green, byte blue, byte alpha) {
      surface.Clear(red, green, blue, alpha);
     }

     /// <summary>
     /// The new entry is built from the current top and tagged with stateName, so its clip data and
     /// blend mode start out the same as its parent's. RebuildToolbox can later pop back to this
     /// entry by name.
     /// </summary>
     internal void FreeConfig(string stateName) {
      FormEventArgs args = new FormEventArgs(states.Peek());
      args.timerList  = stateName;
      states.Push(args);
     }

     /// <summary>
     /// Only the top entry changes, so the blend mode reverts when that entry is popped.
     /// </summary>
     internal void ToggleActivity(MivaFen.Graphics.PdfBlendMode blendMode) {
      states.Peek().categoryAvailable = blendMode;
     }

     /// <summary>
     /// Returns the top entry's blend mode, which the paint methods also use as the index into
     /// blendModes.
     /// </summary>
     internal  MivaFen.Graphics.PdfBlendMode IncreaseRegistry() {
      return states.Peek().categoryAvailable;
     }

     /// <summary>
     /// With the stack [base, "a", "b"], calling RebuildToolbox("a") pops "b" and then "a" and
     /// stops on the match. If the name is never found, popping stops at the base entry. A null
     /// name pops exactly one entry, and when only the base is left nothing happens.
     /// </summary>
     internal void RebuildToolbox(string stateName) {
      if (states.Count > 1) {
       FormEventArgs transp;
       if (stateName != null) {
        transp = states.Pop();
        while (transp.timerList != stateName && states.Count > 1) transp = states.Pop();
       }
       else {
        transp = states.Pop();
       }
       // The popped entry's categoryAvailable is cleared and passed to maskCache only when it is
       // set and differs from the new top's value, so an object the two states still share is left
       // alone.
       if (transp.reasonLength.categoryAvailable != null) {
        if (transp.reasonLength.categoryAvailable != states.Peek().reasonLength.categoryAvailable) {
             (transp.reasonLength.categoryAvailable as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Clear(0);
             maskCache.ExtractPlugin(transp.reasonLength.categoryAvailable);
        }
       }
      }
     }

     

     /// <summary>
     /// Strokes the path with the given color. The pipeline order is: reset the shared objects,
     /// flatten, rasterize the stroke within the clip box, then fill spans.
     /// </summary>
     internal void EnableStore(MivaFen.Rendering.Core.GraphicPath path,  MivaFen.Rendering.Core.StrokeContext stroke, bool antiAlias, byte[] color) {
      pathStore.EditAction();
      curveFlattener.EditAction();
      segments.EditAction();
      rasterizer.SelectMethod();
      double expansion = transform.Expansion;
      // Clamped so the flattening expansion is at least 1. For example, a transform that scales by
      // 0.5 gives 0.5, which is raised to 1.
      if (expansion < 1.0) expansion = 1.0;
      pathFlattener.ChangeStore(expansion);
      // The path is flattened without the transform here. The transform is instead given to
      // ReduceMenuItem together with the stroke.
      pathFlattener.RegisterActivator(path, false , segments);

      FormEventArgs args = states.Peek();
      // Limits the rasterizer to the top state's clip box corners.
      rasterizer.DeployActivity(args.reasonLength.timerList.X1, args.reasonLength.timerList.Y1, args.reasonLength.timerList.X2, args.reasonLength.timerList.Y2);
      rasterizer.ReduceMenuItem(pathFlattener, stroke, transform, 1.0, false, antiAlias);
      // Packs the bytes as alpha, red, green and blue from the high byte to the low byte:
      // {255,0,0,128} gives 0x80FF0000. When alpha is 128 or more the sign bit is set, so the int
      // is negative, but its bit pattern is unchanged.
      int rgba = (color[3]<<24) + (color[0]<<16) + (color[1]<<8) + color[2];
      PageSet transp = surface.EnableStore(renderMode);
      paint.namesAvailable = transp.AllocateDrive(rgba);
      // The blend object comes from the top state's blend mode, and the PageSet is requested fresh
      // from the surface on each draw.
      transp.messageCollection = blendModes[(int) args.categoryAvailable];
      // When the state has a clip mask, it is loaded into clipMask using the clip box's origin and
      // size, and paint is pointed at it. Otherwise paint carries no mask.
      if (args.reasonLength.reasonLength != null) {
            clipMask.CleanStore(args.reasonLength.reasonLength, args.reasonLength.timerList.X1, args.reasonLength.timerList.Y1, args.reasonLength.timerList.Width, args.reasonLength.timerList.Height);
            paint.wrapperCount = clipMask;
      }
      else {
       paint.wrapperCount = null;
      }
      spanFiller.AttachNetwork(rasterizer, paint, transp, false);
     }

     /// <summary>
     /// Fills the path. Unlike stroking, the path is flattened through transform directly, and the
     /// fill mode is set on the rasterizer.
     /// </summary>
     internal void SelectReference(MivaFen.Rendering.Core.GraphicPath path,  MivaFen.Graphics.PdfFillMode fillMode, bool antiAlias, byte[] color) {
      pathStore.EditAction();
      curveFlattener.EditAction();
      segments.EditAction();
      rasterizer.SelectMethod();
      pathFlattener.ChangeStore(1);
      pathFlattener.DeployActivity(path, transform, true , segments);

      FormEventArgs args = states.Peek();
      rasterizer.DeployActivity(args.reasonLength.timerList.X1, args.reasonLength.timerList.Y1, args.reasonLength.timerList.X2, args.reasonLength.timerList.Y2);
      rasterizer.IncreaseRegistry(pathFlattener, 0);
      rasterizer.SplitTextFile(fillMode);

      int rgba = (color[3]<<24) + (color[0]<<16) + (color[1]<<8) + color[2];
      PageSet transp = surface.EnableStore(renderMode);
      paint.namesAvailable = transp.AllocateDrive(rgba);
      // Anti-aliasing reaches spanFiller through paint.filterPosition, which is reset afterwards
      // so that later strokes, which never set it, see false.
      paint.filterPosition  = antiAlias;
      transp.messageCollection = blendModes[(int) args.categoryAvailable];
      if (args.reasonLength.reasonLength != null) {
       clipMask.CleanStore(args.reasonLength.reasonLength, args.reasonLength.timerList.X1, args.reasonLength.timerList.Y1, args.reasonLength.timerList.Width, args.reasonLength.timerList.Height);
       paint.wrapperCount = clipMask;
      }
      else {
       paint.wrapperCount = null;
      }
      spanFiller.AttachNetwork(rasterizer, paint, transp, false);
      paint.filterPosition  = false;
     }

     /// <summary>
     /// Builds a clip mask from a stroked or filled path and hands it to the top state through
     /// PrintActivity.
     /// </summary>
     internal void EnableSymbol(MivaFen.Rendering.Core.GraphicPath path,  MivaFen.Rendering.Core.StrokeContext stroke,  MivaFen.Graphics.PdfFillMode fillMode, bool isTextClip) {
      pathStore.EditAction();
      curveFlattener.EditAction();
      segments.EditAction();
      rasterizer.SelectMethod();
      pathFlattener.ChangeStore(1);
      // A stroked clip is flattened with an identity matrix and gets transform later through
      // ReduceMenuItem. A filled clip is flattened through transform at this point.
      if (stroke != null) pathFlattener.DeployActivity(path, new MivaFen.Graphics.PdfMatrix(), false , segments);
      else pathFlattener.DeployActivity(path, transform, true , segments);

      FormEventArgs args = states.Peek();
      // When the state's messageCollection flag is set and this is a text clip, the rasterizer
      // bounds are widened to ±999999 instead of the clip box. The mask bounds are then left
      // unclamped further down.
      if (args.reasonLength.messageCollection && isTextClip)
      {
          rasterizer.DeployActivity(-999999, -999999, 999999, 999999);
      }
      else
      {
          rasterizer.DeployActivity(args.reasonLength.timerList.X1, args.reasonLength.timerList.Y1, args.reasonLength.timerList.X2, args.reasonLength.timerList.Y2);
      }
      if (stroke != null) {
       // The stroke factor is |M11|, or |M12| when |M11| is below 0.0001. A 90° rotation scaled by
       // 3 has M11 = 0 and |M12| = 3, so it uses 3.
       double expansion = Math.Abs(transform.M11);
       if (expansion < 0.0001) expansion = Math.Abs(transform.M12);
       rasterizer.ReduceMenuItem(pathFlattener, stroke, transform, expansion, false, false);
      }
      else {
       rasterizer.IncreaseRegistry(pathFlattener, 0);
       rasterizer.SplitTextFile(fillMode);
      }

      MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface transp = null;
      // The rasterizer's valuesSet gives the extent; the last two values get +1, so a last column
      // of 19 becomes an X2 of 20. When SortNetwork is false, an empty default box is used.
      MivaFen.Rendering.Core.BoundingBox transpBounds = rasterizer.valuesSet.SortNetwork ? 
                  new MivaFen.Rendering.Core.BoundingBox(rasterizer.valuesSet.previousUri, rasterizer.valuesSet.messageCollection, rasterizer.valuesSet.categoryCount + 1, rasterizer.valuesSet.filterPosition + 1) : new MivaFen.Rendering.Core.BoundingBox(); 
      // Only the far edges are clamped to the clip box; X1 and Y1 stay as the rasterizer reported
      // them.
      if (!(args.reasonLength.messageCollection && isTextClip))
      {
          if (transpBounds.X2 > args.reasonLength.timerList.X2) transpBounds.X2 = args.reasonLength.timerList.X2;
          if (transpBounds.Y2 > args.reasonLength.timerList.Y2) transpBounds.Y2 = args.reasonLength.timerList.Y2;
      }
      // An empty box leaves transp null, and PrintActivity is still called with that null mask.
      if (transpBounds.X2 > transpBounds.X1 && transpBounds.Y2 > transpBounds.Y1) {
       // maskCache is asked first for a surface of this size. A null answer means a new mask
       // surface is cut from the main surface and given surfaceSetting.
       transp = maskCache.AttachNetwork(transpBounds.Width, transpBounds.Height);
       if (transp == null) {
        transp = surface.RemoveDisk(transpBounds.X1, transpBounds.Y1, transpBounds.Width, transpBounds.Height);
        (transp as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).SelectTextFile(surfaceSetting);
       }
       else {
        (transp as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).categoryCount = transpBounds.Width;
        (transp as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).filterPosition = transpBounds.Height;
        // A reused mask gets its size and MaskBounds reset to this box, so none of its earlier
        // placement remains.
        transp.MaskBounds.X1 = transpBounds.X1;
        transp.MaskBounds.Y1 = transpBounds.Y1;
        transp.MaskBounds.X2 = transpBounds.X2;
        transp.MaskBounds.Y2 = transpBounds.Y2;
       }

       PageSet r = transp.GetMaskRenderer() as PageSet;
       if (args.reasonLength.reasonLength != null) {
        // The state's current clip mask is applied while this clip is rendered, except in the
        // unbounded text-clip case. That case renders without any mask.
        if (!args.reasonLength.messageCollection || !isTextClip) {
            clipMask.CleanStore(args.reasonLength.reasonLength, args.reasonLength.timerList.X1, args.reasonLength.timerList.Y1, args.reasonLength.timerList.Width, args.reasonLength.timerList.Height);
            paint.wrapperCount = clipMask;
        }
        else {
         paint.wrapperCount = null;
        }
       }
       else {
        paint.wrapperCount = null;
       }
       spanFiller.AttachNetwork(rasterizer, paint, r, false);
      }

      // Always called, even when no mask was made, so the state takes the new bounds and the
      // text-clip flag on every clip call.
      args.reasonLength.PrintActivity(transp, transpBounds, isTextClip);
     }

     /// <summary>
     /// Rectangle clip: x=10, y=20, width=30, height=40 gives the box (10,20)-(40,60), which is
     /// then intersected with the current clip box.
     /// </summary>
     internal void RemoveTemplate(int x, int y, int width, int height) {
      FormEventArgs args = states.Peek();
      MivaFen.Rendering.Core.BoundingBox rect = new MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
      rect = MivaFen.Rendering.Core.BoundingBox.Intersect(rect, args.reasonLength.timerList);
      MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface transp = null;
      // With no categoryAvailable on the state, the new mask is null and only the intersected box
      // is recorded.
      if (args.reasonLength.categoryAvailable != null) transp = args.reasonLength.categoryAvailable.Extract(rect);
      args.reasonLength.PrintActivity(transp, rect, false);
     }

     /// <summary>
     /// Passes the given mask to the top state's CleanStore and changes nothing else.
     /// </summary>
     internal void SplitBitmap(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask) {
      states.Peek().reasonLength.CleanStore(mask);
     }

     /// <summary>
     /// Draws an image by filling the unit square through transform. Each pixel is sampled by the
     /// image object, and by the optional mask object, through the matrices set here.
     /// </summary>
     internal void SelectToolbox(DirectoryCollection image, DirectoryCollection mask, bool antiAlias) {
      MivaFen.Graphics.PdfMatrix transp = new MivaFen.Graphics.PdfMatrix(transform);
      // The matrix is transform combined with a 1/width, 1/height scale and then inverted. For a
      // 400×300 image the scale factors are 0.0025 and 1/300.
      transp.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(1.0/image.RemoveTemplate.Width, 1.0/image.RemoveTemplate.Height));
      transp.Invert();
      image.EnableSymbol = new DialogLayout(transp);
      // The mask gets its own matrix, built the same way from its own size, followed by its
      // SelectReference call.
      if (mask != null) {
       MivaFen.Graphics.PdfMatrix maskMatrix = new MivaFen.Graphics.PdfMatrix(transform);
       maskMatrix.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(1.0/mask.RemoveTemplate.Width, 1.0/mask.RemoveTemplate.Height));
       maskMatrix.Invert();
       mask.EnableSymbol = new DialogLayout(maskMatrix);
       mask.SelectReference();
      }
      pathStore.EditAction();
      curveFlattener.EditAction();
      segments.EditAction();
      rasterizer.SelectMethod();
      pathFlattener.ChangeStore(1);
      // The unit square from (0,0) to (1,1) is the drawing area that transform maps onto the page.
      MivaFen.Rendering.Core.GraphicPath transp2 = new DeviceSerializer(new double[] { 0, 0, 1, 1 });
      pathFlattener.DeployActivity(transp2, transform, false , segments);

      var args = states.Peek();
      rasterizer.DeployActivity(args.reasonLength.timerList.X1, args.reasonLength.timerList.Y1, args.reasonLength.timerList.X2, args.reasonLength.timerList.Y2);
      rasterizer.IncreaseRegistry(pathFlattener, 0);
      PageSet r = surface.EnableStore(renderMode);
      // The color is 0 because the pixels come from the image through ExtractPlugin and not from a
      // flat color.
      paint.namesAvailable = r.AllocateDrive(0);
      r.messageCollection = blendModes[(int) args.categoryAvailable];
      if (args.reasonLength.reasonLength != null) {
       clipMask.CleanStore(args.reasonLength.reasonLength, args.reasonLength.timerList.X1, args.reasonLength.timerList.Y1, args.reasonLength.timerList.Width, args.reasonLength.timerList.Height);
       paint.wrapperCount = clipMask;
      }
      else {
       paint.wrapperCount = null;
      }
        
      // Applies only when the target surface is 1×1 and the sampler is a Memory. The first strip's
      // RGB triples are averaged and written back into every pixel of that strip, which changes
      // the image's own data.
      if (surface.Width == 1) {
       if (surface.Height == 1) {
        if (image is Memory) {
         byte[] transp3 = (image.RemoveTemplate.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
         int r2 = 0;
         int g = 0;
         int b = 0;
         for (int i = 0; i < transp3.Length; i+=3) {
          r2 += transp3[i];
          g += transp3[i+1];
          b += transp3[i+2];
         }
         // Integer division truncates: the two pixels (10,20,30) and (31,41,51) sum to (41,61,81)
         // and average to (20,30,40).
         r2 /= (transp3.Length/3);
         g /= (transp3.Length/3);
         b /= (transp3.Length/3);
         for (int i = 0; i < transp3.Length; i+=3) {
          transp3[i] = (byte) r2;
          transp3[i+1] = (byte) g;
          transp3[i+2] = (byte) b;
         }
        }
       }
      }

      // This works the same way as in fills: anti-aliasing is switched on in paint only for the
      // span fill and then cleared.
      paint.filterPosition  = antiAlias;
      spanFiller.ExtractPlugin(rasterizer, paint, r, image);
      paint.filterPosition  = false;
     }

     /// <summary>
     /// Measures the on-device size of the unit square. Width is the length of the mapped (1,0)
     /// vector and height is the distance from mapped (1,0) to mapped (1,1). A pure scale of 200 by
     /// 100 gives 200×100, with each value rounded by adding 0.5.
     /// </summary>
     private void  ReduceMenuItem(out int width, out int height) {
      double x=0;
      double y=0;
      transform.TransformPoint(0,0,out x,out y);

      double ux=0;
      double uy=0;
      transform.TransformPoint(1,0,out ux,out uy);

      double vx=0;
      double vy=0;
      transform.TransformPoint(1,1,out vx,out vy);
      width = (int)(Math.Sqrt((ux-x)*(ux-x)+(uy-y)*(uy-y)) + 0.5);
      height = (int)(Math.Sqrt((vx-ux)*(vx-ux)+(vy-uy)*(vy-uy)) + 0.5);
     }

     /// <summary>
     /// Draws an opaque image using the opaque scaling options; no mask is used.
     /// </summary>
     internal void ReduceIcon(MivaFen.Content.PdfVisualImage image, double opacity, bool antiAlias, MivaFen.Rendering.PdfRendererImageOptions options) {
      int drawWidth = 0;
      int drawHeight = 0;
      ReduceMenuItem(out drawWidth, out drawHeight);

      DirectoryCollection transp = null;
      MivaFen.Rendering.PdfRendererImageScalingMode transp2 = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
      // The downscaling mode is used only when both drawn dimensions fit within the image. A
      // 400×300 image drawn at 200×150 downscales, but drawn at 500×150 it uses the upscaling
      // mode.
      if (drawWidth <= image.Width && drawHeight <= image.Height) transp2 = options.OpaqueImageDownscalingMode;
      else transp2 = options.OpaqueImageUpscalingMode;
      switch (transp2) {
       case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
        // Opacity maps to a byte with rounding: 0.5 gives 128 and 1.0 gives 255.
        transp = new NodeScope(image, null, (byte)(opacity * 255 + 0.5));
        break;
       case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
        transp = new Memory(image, null, (byte)(opacity * 255 + 0.5));
        break;
       case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
        ActionType StrokeMode = new ActionType();
        StrokeMode.SelectTextFile(new ProcessScope(), true);
        transp = new MenuSerializer(image, null, StrokeMode, (byte)(opacity * 255 + 0.5));
        break;
      }
      SelectToolbox(transp, null, antiAlias);
     }

     /// <summary>
     /// Draws an image with a soft or hard mask. The mask sampler is built first so that the main
     /// sampler can hold it.
     /// </summary>
     internal  void OrderMenu(MivaFen.Content.PdfVisualImage image, double opacity, bool antiAlias, MivaFen.Rendering.PdfRendererImageOptions options) {
      int drawWidth = 0;
      int drawHeight = 0;
      ReduceMenuItem(out drawWidth, out drawHeight);

      DirectoryCollection transp = null;
      DirectoryCollection transp2 = null;
      // Only masks with 1 or 8 bits per component get a sampler. Any other depth, or no mask at
      // all, leaves transp2 null.
      if (image.Mask != null) {
       switch (image.Mask.BitsPerComponent) {
        case 1:
         var StrokeMode = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255};

         // The ActionType-based sampler is chosen when the mask isn't enlarged or asks for
         // interpolation. Otherwise the simpler sampler is used.
         if ((drawWidth <= image.Mask.Width && drawHeight <= image.Mask.Height) || image.Mask.Interpolate) {
          ActionType matrix = new ActionType();
          matrix.SelectTextFile(new ProcessScope(), true);
          transp2 = new StreamTree(image.Mask, null, matrix, StrokeMode, (byte)(opacity * 255 + 0.5));
         }
         else {
          transp2 = new ActionManager(image.Mask, null, StrokeMode, (byte)(opacity * 255 + 0.5));
         }
         break;
        case 8:
         if ((drawWidth <= image.Mask.Width && drawHeight <= image.Mask.Height) || image.Mask.Interpolate) {
          ActionType matrix2 = new ActionType();
          matrix2.SelectTextFile(new ProcessScope(), true);
          transp2 = new EmulatorType(image.Mask, null, matrix2, (byte)(opacity * 255 + 0.5));
         }
         else {
          transp2 = new PathEventArgs(image.Mask, null, (byte)(opacity * 255 + 0.5));
         }
         break;
       }
      }

      // The main sampler uses the transparent-image options. The Bilinear and Bicubic variants
      // receive the mask sampler; the NearestNeighbour variant does not.
      MivaFen.Rendering.PdfRendererImageScalingMode transp3 = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
      if (drawWidth <= image.Width && drawHeight <= image.Height) transp3 = options.TransparentImageDownscalingMode;
      else transp3 = options.TransparentImageUpscalingMode;
      switch (transp3) {
       case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
        transp = new StreamManager(image, null, (byte)(opacity * 255 + 0.5));
        break;
       case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
        transp = new AssemblySet(image, null, (byte)(opacity * 255 + 0.5), transp2);
        break;
       case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
        ActionType StrokeMode2 = new ActionType();
        StrokeMode2.SelectTextFile(new ProcessScope(), true);
        transp = new DirectoryToken(image, null, StrokeMode2, (byte)(opacity * 255 + 0.5), transp2);
        break;
      }
      SelectToolbox(transp, transp2, antiAlias);
     }

     /// <summary>
     /// The same scheme, using the indexed-image options, with a separate set of sampler types for
     /// each mode.
     /// </summary>
     internal void QuoteDatabase(MivaFen.Content.PdfVisualImage image, double opacity, bool antiAlias, MivaFen.Rendering.PdfRendererImageOptions options) {
      int drawWidth = 0;
      int drawHeight = 0;
      ReduceMenuItem(out drawWidth, out drawHeight);

      DirectoryCollection transp = null;
      MivaFen.Rendering.PdfRendererImageScalingMode transp2 = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
      if (drawWidth <= image.Width && drawHeight <= image.Height) transp2 = options.IndexedImageDownscalingMode;
      else transp2 = options.IndexedImageUpscalingMode;
      switch (transp2) {
       case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
        transp = new PathEventArgs(image, null, (byte)(opacity * 255 + 0.5));
        break;
       case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
        transp = new DeviceTable(image, null, (byte)(opacity * 255 + 0.5));
        break;
       case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
        ActionType StrokeMode = new ActionType();
        StrokeMode.SelectTextFile(new ProcessScope(), true);
        transp = new EmulatorType(image, null, StrokeMode, (byte)(opacity * 255 + 0.5));
        break;
      }
      SelectToolbox(transp, null, antiAlias);
     }

     /// <summary>
     /// The colors table is passed to every sampler. The mode is still chosen from the
     /// indexed-image options.
     /// </summary>
     internal void PrintOptions(MivaFen.Content.PdfVisualImage image, byte[] colors, double opacity, bool antiAlias, MivaFen.Rendering.PdfRendererImageOptions options) {
      int drawWidth = 0;
      int drawHeight = 0;
      ReduceMenuItem(out drawWidth, out drawHeight);

      DirectoryCollection transp = null;
      MivaFen.Rendering.PdfRendererImageScalingMode transp2 = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
      if (drawWidth <= image.Width && drawHeight <= image.Height) transp2 = options.IndexedImageDownscalingMode;
      else transp2 = options.IndexedImageUpscalingMode;

      switch (transp2) {
       case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
        transp = new ActionManager(image, null, colors, (byte)(opacity * 255 + 0.5));
        break;
       case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
        transp = new NetworkEditor(image, null, colors, (byte)(opacity * 255 + 0.5));
        break;
       case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
        ActionType StrokeMode = new ActionType();
        StrokeMode.SelectTextFile(new ProcessScope(), true);
        transp = new StreamTree(image, null, StrokeMode, colors, (byte)(opacity * 255 + 0.5));
        break;
      }
      SelectToolbox(transp, null, antiAlias);
     }

     /// <summary>
     /// The colors table is passed to every sampler, and the mode is chosen from the
     /// black-and-white image options.
     /// </summary>
     internal void ClearDomain(MivaFen.Content.PdfVisualImage image, byte[] colors, double opacity, bool antiAlias, MivaFen.Rendering.PdfRendererImageOptions options) {
      int drawWidth = 0;
      int drawHeight = 0;
      ReduceMenuItem(out drawWidth, out drawHeight);

      DirectoryCollection transp = null;
      MivaFen.Rendering.PdfRendererImageScalingMode transp2 = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
      if (drawWidth <= image.Width && drawHeight <= image.Height) transp2 = options.BlackWhiteImageDownscalingMode;
      else transp2 = options.BlackWhiteImageUpscalingMode;
      switch (transp2) {
       case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
        transp = new ActionManager(image, null, colors, (byte)(opacity * 255 + 0.5));
        break;
       case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
        transp = new NetworkEditor(image, null, colors, (byte)(opacity * 255 + 0.5));
        break;
       case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
       ActionType StrokeMode = new ActionType();
        StrokeMode.SelectTextFile(new ProcessScope(), true);
        transp = new DomainOptions(image, null, StrokeMode, colors, (byte)(opacity * 255 + 0.5));
        break;
      }
      SelectToolbox(transp, null, antiAlias);
     }

     /// <summary>
     /// Copies the whole source, starting at its Bounds origin and using its categoryCount by
     /// filterPosition size, with no mask.
     /// </summary>
     internal void ExtractEmulator(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int destX, int destY) {
      ExtractEmulator(source, source.Bounds.X1, source.Bounds.Y1, source.categoryCount, source.filterPosition, destX, destY, null, 0);
     }

     /// <summary>
     /// The copy goes through a PageSet for renderMode and uses the blend object of the top state.
     /// </summary>
     internal void ExtractEmulator(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskFlags) {
      PageSet transp = surface.EnableStore(renderMode);
      var args = states.Peek();
      transp.messageCollection = blendModes[(int) args.categoryAvailable];
      transp.InsertNode(source, sourceX, sourceY, width, height, destX, destY, mask, maskFlags);
     }

      /// <summary>
      /// Paints a tiling pattern over the clip box. Tiles are copied into a canvas the size of the
      /// clip box, which is then composited once at the box origin.
      /// </summary>
      internal void SearchLine(MivaFen.Rendering.Core.GraphicPattern pattern, double opacity) {
      var args = states.Peek();
      // An empty clip box means there is nothing to draw.
      if (args.reasonLength.timerList.Width == 0 || args.reasonLength.timerList.Height == 0) return;
      MivaFen.Rendering.Core.BoundingBox bounds = args.reasonLength.timerList;

      MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tile = pattern.Tile;
      MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(patternTransform);
      matrix.Multiply(pattern.Matrix);
      // When the cell box is exactly (0,0)-(XStep,YStep) and the matrix is a scale or a 90°
      // rotation, tiles are placed on an integer pixel grid from the matrix origin.
      bool isTransformed = (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep) && (matrix.IsScaled() || matrix.Is90Rotated()); 
      double[] transpBbox = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
      double dx = transpBbox[2] - transpBbox[0];
      double dy = transpBbox[3] - transpBbox[1];

      // Cell sizes are truncated to whole pixels and forced to at least 1, so the divisions below
      // never divide by zero.
      int intdx = (int)dx;
      int intdy = (int)dy;
      if (intdx == 0) intdx = 1;
      if (intdy == 0) intdy = 1;

      MivaFen.Graphics.PdfMatrix matrixInvert = new MivaFen.Graphics.PdfMatrix(matrix);
      matrixInvert.Invert();
      // The clip box is mapped back into pattern space to find which cells can reach it.
      double[] Rectangle = matrixInvert.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);

      // The range starts at the first cell whose box can touch the left edge. With a left edge of
      // 50, a cell right edge of 20 and XStep 20, floor(30/20) = 1.
      int startStep = (int)Math.Floor((Rectangle[0] - pattern.Bbox[2])/pattern.XStep); 
      int endStep = (int)Math.Ceiling((Rectangle[2] - pattern.Bbox[0])/pattern.XStep);
      int verticalStartStep = (int)Math.Floor((Rectangle[1] - pattern.Bbox[3])/pattern.YStep); 
      int verticalEndStep = (int)Math.Ceiling((Rectangle[3] - pattern.Bbox[1])/pattern.YStep);
      if (isTransformed) {
       int originX = (int)(matrix.TX + 0.5);
       int originY = (int)(matrix.TY + 0.5);

       // C# integer division truncates toward zero, so negative values are stepped down. With X1 =
       // 5, originX = 30 and intdx = 10, -25/10 gives -2, which becomes -3, so the cell covering x
       // 0..10 is included.
       int start = (bounds.X1 - originX)/intdx;
       if (bounds.X1 < originX) start--;
       // These pixel-grid values only widen the ranges from the pattern-space estimate; they never
       // narrow them.
       if (start < startStep) startStep = start;
       int end = (bounds.X2 - originX)/intdx;
       if (bounds.X2 <= originX) end--;
       if (end > endStep) endStep = end;
       int verticalStart = (bounds.Y1 - originY)/intdy;
       if (bounds.Y1 < originY) verticalStart--;
       if (verticalStart < verticalStartStep) verticalStartStep = verticalStart;
       int verticalEnd = (bounds.Y2 - originY)/intdy;
       if (bounds.Y2 <= originY) verticalEnd--;
       if (verticalEnd > verticalEndStep) verticalEndStep = verticalEnd;
      }
      double doubleOffsetX = transpBbox[0] - matrix.TX;
      double doubleOffsetY = transpBbox[1] - matrix.TY;

      // A temporary helper draws on the canvas with its own base state, so tile copies use blend
      // slot 0 and no clip mask.
      MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tempCanvas = surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);
      LineHelper tempClient = new LineHelper(tempCanvas, renderMode, surfaceSetting, spanFiller.timerList);

      // Recolors the pattern's tile in place whenever ArgbFill is nonzero.
      if (pattern.ArgbFill != 0) tile.SetColorForOpaquePixels(pattern.ArgbFill);

      // If the first tile would start to the right of the box edge, one more step is added on the
      // left so that the edge is covered.
      int offsetx = (int)(matrix.TX + startStep*dx + 0.5) - bounds.X1;
      if (offsetx > 0) startStep--;
      int offsety = (int)(matrix.TY + verticalStartStep*dy + 0.5) - bounds.Y1;
      if (offsety > 0) verticalStartStep--;
      // The state's clip mask is taken before drawing and applied only at the final composite.
      MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface transpMask = args.reasonLength.reasonLength;
      if (isTransformed) {
       for (int i = startStep; i <= endStep; i++) {
        offsetx = (int)(matrix.TX + i*dx + 0.5) - bounds.X1;
        if (offsetx + pattern.Tile.Bounds.Width >= 0 && offsetx < bounds.Width) {
         int sx;
         int dx2;

         int cx;
         // A tile starting left of the canvas is cut on its left side. With offsetx = -4 and a
         // tile width of 16, the copy starts at source x 4, lands at x 0 and is 12 wide.
         if (offsetx < 0) {
          sx = -offsetx;
          dx2 = 0;
          cx = pattern.Tile.Bounds.Width + offsetx;
         }
         else {
          sx = 0;
          dx2 = offsetx;
          cx = pattern.Tile.Bounds.Width;
         }
         // The copy width is also trimmed so that it never passes the canvas's right edge.
         if (dx2 + cx > bounds.Width) cx = bounds.Width - dx2;


         for (int j = verticalStartStep; j <= verticalEndStep; j++) {
          offsety = (int)(matrix.TY + j*dy + 0.5) - bounds.Y1;
          if (offsety + pattern.Tile.Bounds.Height >= 0 && offsety < bounds.Height) {
           int sy, dy2, cy;
           if (offsety < 0) {
            sy = -offsety;
            dy2 = 0;
            cy = pattern.Tile.Bounds.Height - sy;
           }
           else {
            sy = 0;
            dy2 = offsety;
            cy = pattern.Tile.Bounds.Height;
           }
           if (dy2 + cy > bounds.Height) cy = bounds.Height - dy2;


           tempClient.ExtractEmulator(tile, sx, sy, cx, cy, dx2, dy2, null, 0);
          }
         }
        }
       }
      }
      else {
       for (int i = startStep; i <= endStep; i++) {
        for (int j = verticalStartStep; j <= verticalEndStep; j++) {
         // Off the pixel grid, each cell corner is transformed individually and shifted by the
         // offset from the translation to the transformed box origin. Tile size is then taken from
         // categoryCount and filterPosition.
         double x = i*pattern.XStep;
         double y = j*pattern.YStep;
         matrix.TransformPoint(ref x, ref y);
         offsetx = (int)(x + doubleOffsetX + 0.5) - bounds.X1;
         if (offsetx + pattern.Tile.categoryCount >= 0 && offsetx < bounds.Width) {
          offsety = (int)(y + doubleOffsetY + 0.5) - bounds.Y1;
          if (offsety + pattern.Tile.filterPosition >= 0 && offsety < bounds.Height) {
           int sx;
           int dx2;

           int cx;
           if (offsetx < 0) {
            sx = -offsetx;
            dx2 = 0;
            cx = pattern.Tile.categoryCount + offsetx;
           }
           else {
            sx = 0;
            dx2 = offsetx;
            cx = pattern.Tile.categoryCount;
           }
           if (dx2 + cx > bounds.Width) cx = bounds.Width - dx2;

           int sy;
           int dy2;
           int cy;
           if (offsety < 0) {
            sy = -offsety;
            dy2 = 0;
            cy = pattern.Tile.filterPosition - sy;
           }
           else {
            sy = 0;
            dy2 = offsety;
            cy = pattern.Tile.filterPosition;
           }
           if (dy2 + cy > bounds.Height) cy = bounds.Height - dy2;


           
           tempClient.ExtractEmulator(tile, sx, sy, cx, cy, dx2, dy2, null, 0);
          }
         }
        }
       }
      }
      // This changes a copy, so the shared clip mask of the top state stays as it is.
      if (transpMask != null) { transpMask = transpMask.Merge(transpMask, new MivaFen.Rendering.Core.BoundingBox()); transpMask.Adjust((byte) (255*opacity + 0.5)); }
      // The canvas lands at the clip box origin. Opacity takes effect only through the copied
      // mask, so without a clip mask the tiles are composited unmasked.
      ExtractEmulator(tempCanvas, 0, 0, tempCanvas.categoryCount, tempCanvas.filterPosition, bounds.X1, bounds.Y1, transpMask, 0);
     }

      /// <summary>
      /// Uses the same tiling scheme as SearchLine, with the column loop outermost and the grid
      /// test made once per column.
      /// </summary>
      internal void RegisterWindow(MivaFen.Rendering.Core.GraphicPattern pattern, double opacity) {
      var args = states.Peek();
      if (args.reasonLength.timerList.Width == 0 || args.reasonLength.timerList.Height == 0) return;
      MivaFen.Rendering.Core.BoundingBox bounds = args.reasonLength.timerList;

      MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tile = pattern.Tile;
      MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(patternTransform);
      matrix.Multiply(pattern.Matrix);
      bool isTransformed = (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep) && (matrix.IsScaled() || matrix.Is90Rotated());
      double[] cellBox = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
      double cellWidth = cellBox[2] - cellBox[0];
      double cellHeight = cellBox[3] - cellBox[1];

      int intCellWidth = (int)cellWidth;
      int intCellHeight = (int)cellHeight;
      if (intCellWidth == 0) intCellWidth = 1;
      if (intCellHeight == 0) intCellHeight = 1;

      MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(matrix);
      inverse.Invert();
      // The area mapped back to pattern space runs from (0,0) to the clip box's far corner and
      // does not start at X1, Y1.
      double[] area = inverse.TransformRectangle(0, 0, bounds.X2, bounds.Y2);

      int firstColumn = (int)Math.Floor((area[0] - pattern.Bbox[2])/pattern.XStep);
      int lastColumn = (int)Math.Ceiling((area[2] - pattern.Bbox[0])/pattern.XStep);
      int firstRow = (int)Math.Floor((area[1] - pattern.Bbox[3])/pattern.YStep);
      int lastRow = (int)Math.Ceiling((area[3] - pattern.Bbox[1])/pattern.YStep);
      if (isTransformed) {
       int originX = (int)(matrix.TX + 0.5);
       int originY = (int)(matrix.TY + 0.5);

       // Negative quotients are stepped down in the same way: X1 = 5, originX = 30 and a cell
       // width of 10 give column -3.
       int column = (bounds.X1 - originX)/intCellWidth;
       if (bounds.X1 < originX) column--;
       if (column < firstColumn) firstColumn = column;
       column = (bounds.X2 - originX)/intCellWidth;
       if (bounds.X2 <= originX) column--;
       if (column > lastColumn) lastColumn = column;
       int row = (bounds.Y1 - originY)/intCellHeight;
       if (bounds.Y1 < originY) row--;
       if (row < firstRow) firstRow = row;
       row = (bounds.Y2 - originY)/intCellHeight;
       if (bounds.Y2 <= originY) row--;
       if (row > lastRow) lastRow = row;
      }
      double shiftX = cellBox[0] - matrix.TX;
      double shiftY = cellBox[1] - matrix.TY;

      MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tempCanvas = surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);
      LineHelper tempClient = new LineHelper(tempCanvas, renderMode, surfaceSetting, spanFiller.timerList);

      if (pattern.ArgbFill != 0) tile.SetColorForOpaquePixels(pattern.ArgbFill);

      int left = (int)(matrix.TX + firstColumn*cellWidth + 0.5) - bounds.X1;
      // When the first tile starts inside the box, the column or row range is extended one step
      // back so that the leading edge is covered.
      if (left > 0) firstColumn--;
      int top = (int)(matrix.TY + firstRow*cellHeight + 0.5) - bounds.Y1;
      if (top > 0) firstRow--;
      MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface clip = args.reasonLength.reasonLength;
      for (int column = firstColumn; column <= lastColumn; column++) {
       if (isTransformed) {
        left = (int)(matrix.TX + column*cellWidth + 0.5) - bounds.X1;
        // Tiles that lie fully outside the canvas on either side are skipped before the rows are
        // walked.
        if (left + pattern.Tile.Bounds.Width < 0 || left >= bounds.Width) continue;
        int srcX = left < 0 ? -left : 0;
        int dstX = left < 0 ? 0 : left;
        // A left overhang shortens the copy. With left = -4 and a tile 16 wide, the copy is 12
        // wide from source x 4; it is then trimmed at the right edge.
        int copyWidth = left < 0 ? pattern.Tile.Bounds.Width + left : pattern.Tile.Bounds.Width;
        if (dstX + copyWidth > bounds.Width) copyWidth = bounds.Width - dstX;

        for (int row = firstRow; row <= lastRow; row++) {
         top = (int)(matrix.TY + row*cellHeight + 0.5) - bounds.Y1;
         if (top + pattern.Tile.Bounds.Height < 0 || top >= bounds.Height) continue;
         int srcY = top < 0 ? -top : 0;
         int dstY = top < 0 ? 0 : top;
         int copyHeight = top < 0 ? pattern.Tile.Bounds.Height - srcY : pattern.Tile.Bounds.Height;
         if (dstY + copyHeight > bounds.Height) copyHeight = bounds.Height - dstY;
         tempClient.ExtractEmulator(tile, srcX, srcY, copyWidth, copyHeight, dstX, dstY, null, 0);
        }
       }
       else {
        for (int row = firstRow; row <= lastRow; row++) {
         // Off the pixel grid, each cell corner is transformed and shifted by shiftX and shiftY,
         // and the tile size comes from categoryCount and filterPosition.
         double x = column*pattern.XStep;
         double y = row*pattern.YStep;
         matrix.TransformPoint(ref x, ref y);
         left = (int)(x + shiftX + 0.5) - bounds.X1;
         if (left + pattern.Tile.categoryCount < 0 || left >= bounds.Width) continue;
         top = (int)(y + shiftY + 0.5) - bounds.Y1;
         if (top + pattern.Tile.filterPosition < 0 || top >= bounds.Height) continue;
         int srcX = left < 0 ? -left : 0;
         int dstX = left < 0 ? 0 : left;
         int copyWidth = left < 0 ? pattern.Tile.categoryCount + left : pattern.Tile.categoryCount;
         if (dstX + copyWidth > bounds.Width) copyWidth = bounds.Width - dstX;
         int srcY = top < 0 ? -top : 0;
         int dstY = top < 0 ? 0 : top;
         int copyHeight = top < 0 ? pattern.Tile.filterPosition - srcY : pattern.Tile.filterPosition;
         if (dstY + copyHeight > bounds.Height) copyHeight = bounds.Height - dstY;
         tempClient.ExtractEmulator(tile, srcX, srcY, copyWidth, copyHeight, dstX, dstY, null, 0);
        }
       }
      }
      // The clip mask is merged into a new mask and scaled by the opacity byte. For example, an
      // opacity of 0.5 gives 128, and the state's own mask stays untouched.
      if (clip != null) { clip = clip.Merge(clip, new MivaFen.Rendering.Core.BoundingBox()); clip.Adjust((byte) (255*opacity + 0.5)); }
      // The finished canvas is composited at the clip box origin through the top state's blend
      // object.
      ExtractEmulator(tempCanvas, 0, 0, tempCanvas.categoryCount, tempCanvas.filterPosition, bounds.X1, bounds.Y1, clip, 0);
     }

     
   }
}
