/*
 * Draws vector paths, shadings, images, tiling patterns, soft masks, transparency groups and Type
 * 3 glyphs onto pixel rendering surfaces. Drawing always targets the current `_renderingSurface`,
 * limited to `_renderingBounds`. Each Begin, clip or tile call pushes a `VectorSet` onto
 * `_clipPathInfoStack` that saves the previous bounds (`NavigateNetwork`), the previous surface
 * (`RemoveClient`) and sometimes a mask (`CloseAddin`), then redirects drawing to an offscreen
 * surface. The matching End call or `ApplyClipPath` pops that entry and restores or composites, so
 * calls must be balanced and nested. Paths go through the shared `_scanConverter`, and colours are
 * passed through the shared `_imageColor` buffer.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;


using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Xamarin.Android
{
   /// <summary>
   /// Pixel back end behind `IGraphicRenderer`. Its methods share one surface, one bounds box and
   /// one stack of saved states, so a caller must pair each Begin or clip call with its End or
   /// `ApplyClipPath` in reverse order.
   /// </summary>
   internal class BookmarkFactory : IGraphicRenderer
   {

      /// <summary>
      /// Allocates a backing array of `width * height` ints and wraps it in an ARGB int surface.
      /// For example, a 100×50 surface gets 5000 ints.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height)
      {
         int[] surface = new int[width * height];
         return CreatePreferredSurface(surface, x, y, width, height);
      } //CreatePreferredSurface


      /// <summary>
      /// Wraps a caller-supplied int buffer at the given origin and size without allocating, so the
      /// buffer must hold at least `width * height` entries.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height)
      {
         return new PdfArgbIntRenderingSurface(surface, x, y, width, height);
      } //CreatePreferredSurface


      /// <summary>
      /// Of all the arguments, only the snap flag is kept. It is later consulted by `FillPath`, and
      /// the other arguments have no effect here.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void Init(PdfRenderingSurface renderingSurface, BoundingBox pageImageBox, PdfStandardRectangle pageBox,  int rotation, double sx, double sy, bool snapRectanglesToGrid)
      {
         _snapRectanglesToGrid = snapRectanglesToGrid;
      } //Init


      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void Release()
      {
      } //Release


      /// <summary>
      /// Measures the device bounds a fill or stroke would cover, without drawing. It follows the
      /// same steps as `FillPath` and `StrokePath`: prime the converter with the current bounds,
      /// feed the path, finish, then read `CleanDirectory`.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public double[] ComputePathBounds(GraphicPath path, PdfGraphicsState gs, PdfMatrix renderingMatrix, bool isStroke)
      {
         BoundingBox bounds = null;
         // `s` is a scale taken from the rendering matrix, and flatness is 0.3 divided by it. For
         // example, `s = 2` gives a flatness of 0.15 in user units.
         double s = TextFileCollection.NavigateToolbox(renderingMatrix);
         double flatness = 0.3 / s;
         _scanConverter.FormatQueue(_renderingBounds);
         if (isStroke)
         {
            double lw = gs.LineWidth;
            // Lines thinner than 0.3 device pixels are widened to exactly one device pixel. For
            // example, with `s = 4` and `lw = 0.05`, `0.05 × 4 = 0.2 < 0.3`, so `lw` becomes 0.25,
            // which is 1 after scaling.
            if (lw * s < 0.3)
            {
               lw = 1.0 / s;
            }

            // A non-empty dash pattern takes the dashed outline route, while a null or empty
            // pattern takes the solid route.
            if (gs.DashPattern != null && gs.DashPattern.Length > 0)
            {
               _scanConverter.CleanBuilder(path.Start, gs, renderingMatrix, flatness, lw);
            }
            else
            {
               _scanConverter.ClearXmlFile(path.Start, gs, renderingMatrix, flatness, lw);
            }
         }
         else
         {
            _scanConverter.CloseAddin(path.Start, renderingMatrix, flatness);
         }
         // Must run after the path has been fed in, because `CleanDirectory` is read straight
         // after it and holds the bounds of what was just converted.
         _scanConverter.ClearPane();
         bounds = _scanConverter.CleanDirectory;
         return bounds.ToArray();
      } //ComputePathBounds


      /// <summary>
      /// Strokes a path in the node's colour. The outline is built in `_scanConverter`, bracketed
      /// by `BeginGroup` and `EndGroup` for the node's soft mask and blend mode, and filled with
      /// non-zero winding inside the current bounds.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void StrokePath(PdfRenderNode node, PdfMatrix renderingMatrix)
      {
         double s = TextFileCollection.NavigateToolbox(renderingMatrix);
         double flatness = 0.3 / s;
         double lw = node.StrokeCtx.LineWidth;

         if (lw * s < 0.3)
         {
            lw = 1.0 / s;
         }

         node.StrokeCtx.Flatness = flatness;

         _scanConverter.FormatQueue(_renderingBounds);
         node.StrokeCtx.Ctm = renderingMatrix;

         StrokeContext strokeCtx = new StrokeContext(node.StrokeCtx);

         if (node.StrokeCtx.DashPattern != null && node.StrokeCtx.DashPattern.Length > 0)
         {
            _scanConverter.ShowAction((node.DisplayItem as GraphicPath).Start, strokeCtx, renderingMatrix, flatness, lw);
         }
         else
         {
            _scanConverter.ChangeLine((node.DisplayItem as GraphicPath).Start, strokeCtx, renderingMatrix, flatness, lw);
         }

         _scanConverter.ClearPane();

         BoundingBox nodeBounds = _scanConverter.CleanDirectory;

         // The group is opened with the unclipped outline bounds, and the intersection with the
         // current bounds is taken afterwards.
         BeginGroup(nodeBounds.ToArray(), node.SoftMask, node.BlendMode);

         BoundingBox finalNodeBounds = BoundingBox.Intersect(nodeBounds, _renderingBounds);

         // An empty intersection, where `X1` is not less than `X2`, skips the fill but still
         // reaches `EndGroup`. That keeps the group stack balanced.
         if (finalNodeBounds.X1 < finalNodeBounds.X2)
         {
            // The node colour is written into `_imageColor` from index 0, and the alpha byte at
            // index 3 is alpha scaled to 0–255. For example, 0.5 gives 127.
            node.ColorSpace.ConvertToRgb(node.Color, 0, _imageColor, 0);
            _imageColor[3] = (byte)(node.Alpha * 255); 

            // For grayscale byte surfaces, or when `ExitWindow` is 2, the first two bytes are
            // rewritten as one gray value followed by the alpha byte.
            if ( _renderingSurface.Type == PdfRenderingSurfaceType.GrayscaleByte || _renderingSurface.ExitWindow == 2)
            {
               _imageColor[0] = XmlFileStack.HideOptions(_imageColor, 0);
               _imageColor[1] = (byte)(node.Alpha * 255); 
            }

            Control.NavigateToolbox(_scanConverter, PdfFillMode.NonZeroWinding, finalNodeBounds, _renderingSurface, _imageColor, false);
         }

         EndGroup(node.SoftMask, node.BlendMode);

      } //StrokePath


      /// <summary>
      /// Turns a stroke outline into a clip. It pushes a stack entry holding a single-channel mask
      /// of the outline, then redirects drawing to a compatible surface over the outline's clipped
      /// bounds. `ApplyClipPath` later composites that surface back through the mask.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void ClipStrokePath(PdfRenderNode node, PdfMatrix renderingMatrix)
      {
         double s = TextFileCollection.NavigateToolbox(renderingMatrix);
         double flatness = 0.3 / s;
         double lw = node.StrokeCtx.LineWidth;

         if (lw * s < 0.3)
         {
            lw = 1.0 / s;
         }

         node.StrokeCtx.Flatness = flatness;

         _scanConverter.FormatQueue(_renderingBounds);
         node.StrokeCtx.Ctm = renderingMatrix;

         StrokeContext strokeCtx = new StrokeContext(node.StrokeCtx);

         if (node.StrokeCtx.DashPattern != null && node.StrokeCtx.DashPattern.Length > 0)
         {
            _scanConverter.ShowAction((node.DisplayItem as GraphicPath).Start, strokeCtx, renderingMatrix, flatness, lw);
         }
         else
         {
            _scanConverter.ChangeLine((node.DisplayItem as GraphicPath).Start, strokeCtx, renderingMatrix, flatness, lw);
         }

         _scanConverter.ClearPane();

         VectorSet clipInfo = new VectorSet();
         // The entry is pushed before its fields are filled. Whatever happens below, the matching
         // `ApplyClipPath` always finds an entry to pop.
         _clipPathInfoStack.Push(clipInfo);

         BoundingBox nodeBounds = _scanConverter.CleanDirectory;

         nodeBounds = BoundingBox.Intersect(nodeBounds, _renderingBounds);

         clipInfo.CloseAddin = new SingleChannelRenderingSurface(nodeBounds.X1, nodeBounds.Y1, nodeBounds.X2 - nodeBounds.X1, nodeBounds.Y2 - nodeBounds.Y1);
         PdfRenderingSurface maskSurface = _renderingSurface.CreateCompatibleSurface(nodeBounds.X1, nodeBounds.Y1, (nodeBounds.X2 - nodeBounds.X1), (nodeBounds.Y2 - nodeBounds.Y1));

         // The null colour renders the outline's coverage into the mask surface rather than
         // painting a colour.
         Control.NavigateToolbox(_scanConverter, PdfFillMode.NonZeroWinding, nodeBounds, clipInfo.CloseAddin, null, false);

         clipInfo.NavigateNetwork = _renderingBounds;
         clipInfo.RemoveClient = _renderingSurface;

         // From here on, every draw lands on `maskSurface` and is limited to the outline's box,
         // until `ApplyClipPath` restores the saved bounds and surface.
         _renderingBounds = nodeBounds;
         _renderingSurface = maskSurface;

      } //ClipStrokePath

      /// <summary>
      /// Fills a path in the node's colour. Bit 0 of `Flags` marks overprint, and bit 1 selects
      /// non-zero winding over even-odd. The fill is wrapped in the node's soft-mask and blend-mode
      /// group.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void FillPath(PdfRenderNode node, PdfMatrix renderingMatrix)
      {
         double s = TextFileCollection.NavigateToolbox(renderingMatrix);
         double flatness = 0.3 / s;

         _scanConverter.FormatQueue(_renderingBounds);

         _scanConverter.CloseAddin((node.DisplayItem as GraphicPath).Start, renderingMatrix, flatness);

         _scanConverter.ClearPane();

         BoundingBox nodeBounds = _scanConverter.CleanDirectory;

         BeginGroup(nodeBounds.ToArray(), node.SoftMask, node.BlendMode);

         BoundingBox finalNodeBounds = BoundingBox.Intersect(nodeBounds, _renderingBounds);

         if (finalNodeBounds.X1 < finalNodeBounds.X2)
         {
            bool overPrint = (node.Flags & 1) == 1;

            // Grid snapping applies only when the converter reports `ShowDomain`, snapping was
            // enabled in `Init`, and the fill is not overprint.
            bool snapToGrid = _scanConverter.ShowDomain && _snapRectanglesToGrid && !overPrint;

            node.ColorSpace.ConvertToRgb(node.Color, 0, _imageColor, 0);

            _imageColor[3] = (byte)(node.Alpha * 255);

            if ( _renderingSurface.Type == PdfRenderingSurfaceType.GrayscaleByte || _renderingSurface.ExitWindow == 2)
            {
               _imageColor[0] = XmlFileStack.HideOptions(_imageColor, 0);
               _imageColor[1] = (byte)(node.Alpha * 255);
            }

            // For example, `Flags = 3` gives overprint with non-zero winding, and `Flags = 0`
            // gives no overprint with even-odd.
            PdfFillMode fillMode = ((node.Flags & 2) == 2) ? PdfFillMode.NonZeroWinding : PdfFillMode.EvenOdd;

            Control.NavigateToolbox(_scanConverter, fillMode, finalNodeBounds, _renderingSurface, _imageColor, snapToGrid);
         }

         EndGroup(node.SoftMask, node.BlendMode);

      } //FillPath


      /// <summary>
      /// Adds a clip path. A plain clip pushes one stack entry and narrows the bounds. A text clip
      /// (bit 0 of `Flags`) may add to an open text-clip entry for the same level, so several glyph
      /// outlines build one shared mask.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void ClipPath(PdfRenderNode node, PdfMatrix renderingMatrix)
      {
         double s = TextFileCollection.NavigateToolbox(renderingMatrix);
         double flatness = 0.3 / s;

         bool isTextClip = (node.Flags & 1) == 1;

         if (isTextClip)
         {
            // Text clip outlines are converted against a fixed box from −65536 to 65536 on both
            // axes, not against the current bounds. The union taken later can then grow beyond the
            // current box.
            _scanConverter.FormatQueue(new BoundingBox(-1 << 16, -1 << 16, 1 << 16, 1 << 16));
         }
         else
         {
            _scanConverter.FormatQueue(_renderingBounds);
         }

         _scanConverter.CloseAddin((node.DisplayItem as GraphicPath).Start, renderingMatrix, flatness);

         _scanConverter.ClearPane();

         BoundingBox nodeBounds = _scanConverter.CleanDirectory;

         VectorSet clipInfo = null;

         if (isTextClip)
         {
            // Only an entry whose `CloseCondition` is non-zero, which marks it as text clip state,
            // can be reused. A plain clip's entry has 0 and is ignored.
            if (_clipPathInfoStack.Count > 0)
            {
               clipInfo = _clipPathInfoStack.Peek();
               if (clipInfo.CloseCondition == 0)
               {
                  clipInfo = null;
               }
            }
         }

         // The text clip level sits in bits 24–31 of `Flags`. For example, `Flags = 0x02000001`
         // gives level 2 and a text clip, stored below as a `CloseCondition` of 3.
         int level = (int)node.Flags >> 24 & 0xFF;

         if (!isTextClip || clipInfo == null)
         {
            clipInfo = new VectorSet();
            _clipPathInfoStack.Push(clipInfo);

            // The +1 keeps `CloseCondition` 0 reserved for non-text clips, so even level 0 text
            // clips are told apart.
            clipInfo.CloseCondition = isTextClip ? (level + 1) : 0;

            clipInfo.NavigateNetwork = _renderingBounds;

            nodeBounds = BoundingBox.Intersect(nodeBounds, _renderingBounds);

            _renderingBounds = nodeBounds;

            // A plain clip that is empty, or for which `ShowDomain` is reported, is carried by the
            // narrowed bounds alone. No mask or surface swap is made. `ApplyClipPath` then only
            // restores the bounds because `CloseAddin` is null.
            if (nodeBounds.X1 == nodeBounds.X2 || _scanConverter.ShowDomain)
            {
               if (!isTextClip)
               {
                  return;
               }
            }

            clipInfo.RemoveClient = _renderingSurface;
            clipInfo.CloseAddin = new SingleChannelRenderingSurface(nodeBounds.X1, nodeBounds.Y1, (nodeBounds.X2 - nodeBounds.X1), (nodeBounds.Y2 - nodeBounds.Y1));
            _renderingSurface = _renderingSurface.CreateCompatibleSurface(nodeBounds.X1, nodeBounds.Y1, (nodeBounds.X2 - nodeBounds.X1), (nodeBounds.Y2 - nodeBounds.Y1), true); 
         }
         else
         {
            // A level change, such as open level 3 against a new clip at level 2, starts a fresh
            // text clip entry on top of the existing one.
            if (clipInfo == null || clipInfo.CloseCondition != (level + 1))
            {
               clipInfo = new VectorSet();
               _clipPathInfoStack.Push(clipInfo);
               clipInfo.CloseCondition = level + 1;
               clipInfo.RemoveClient = _renderingSurface;
               clipInfo.NavigateNetwork = _renderingBounds;
            }

            // Text clip areas accumulate. Each glyph's outline bounds are unioned into the current
            // bounds.
            nodeBounds = BoundingBox.Union(nodeBounds, _renderingBounds);

            _renderingBounds = nodeBounds;

            // The first glyph of an entry creates the mask and redirected surface. Later glyphs
            // enlarge both through `BuildToolbox` to the unioned box.
            if (clipInfo.CloseAddin == null)
            {
               clipInfo.CloseAddin = new SingleChannelRenderingSurface(nodeBounds.X1, nodeBounds.Y1, (nodeBounds.X2 - nodeBounds.X1), (nodeBounds.Y2 - nodeBounds.Y1));
               _renderingSurface = _renderingSurface.CreateCompatibleSurface(nodeBounds.X1, nodeBounds.Y1, (nodeBounds.X2 - nodeBounds.X1), (nodeBounds.Y2 - nodeBounds.Y1), true);
            }
            else
            {
               clipInfo.CloseAddin.BuildToolbox(nodeBounds);
               _renderingSurface.BuildToolbox(nodeBounds);
            }

            // The glyph is filled only where its outline overlaps the bounds saved when the entry
            // was opened.
            nodeBounds = BoundingBox.Intersect(_scanConverter.CleanDirectory, clipInfo.NavigateNetwork);
         }

         PdfFillMode fillMode = ((node.Flags & 2) == 2) ? PdfFillMode.NonZeroWinding : PdfFillMode.EvenOdd;

         // The clip shape is filled into the mask without colour, using the even-odd or non-zero
         // rule from bit 1 of `Flags`.
         Control.NavigateToolbox(_scanConverter, fillMode, nodeBounds, clipInfo.CloseAddin, null, false);

      } //ClipPath


      /// <summary>
      /// Closes the newest clip, mask or image mask entry. With an empty stack it does nothing.
      /// With saved bounds it restores them. When both a mask and a saved surface exist, it
      /// composites the redirected surface onto the saved one through the mask and makes the saved
      /// surface current again.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void ApplyClipPath()
      {
         if (_clipPathInfoStack.Count > 0)
         {
            VectorSet clipInfo = _clipPathInfoStack.Pop();

            if (clipInfo.NavigateNetwork != null)
            {
               _renderingBounds = clipInfo.NavigateNetwork;
               PdfRenderingSurface mask = clipInfo.CloseAddin;
               PdfRenderingSurface originalSurface = clipInfo.RemoveClient;

               if (mask != null && originalSurface != null)
               {
                  PdfRenderingSurface maskSurface = _renderingSurface;
                  AddinResolver.ClearXmlFile(originalSurface, maskSurface, mask);
                  _renderingSurface = originalSurface;
               }
            }
         }

      } //ApplyClipPath


      /// <summary>
      /// Paints a shading clipped to the current bounds. Bit 2 of `Flags` wraps it in a group. An
      /// alpha below 1 renders it onto a temporary surface that is then composited at that alpha.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void FillShading(PdfRenderNode node, PdfMatrix renderingMatrix)
      {
         GraphicShading shading = node.DisplayItem as GraphicShading;

         BoundingBox shadingBounds = shading.GetBounds(renderingMatrix);

         BoundingBox finalShadingBounds = BoundingBox.Intersect(shadingBounds, _renderingBounds);

         // An empty intersection returns before any group or surface is created, so nothing needs
         // undoing.
         if (finalShadingBounds.X1 == finalShadingBounds.X2)
         {
            return;
         }

         bool isolatedBackdrop = (node.Flags & 4) == 4;

         if (isolatedBackdrop)
         {
            BeginGroup(finalShadingBounds.ToArray(), node.SoftMask, node.BlendMode);
         }

         PdfRenderingSurface prevSurface = _renderingSurface;
         if (node.Alpha < 1)
         {
            prevSurface = _renderingSurface.CreateCompatibleSurface(finalShadingBounds.X1, finalShadingBounds.Y1, (finalShadingBounds.X2 - finalShadingBounds.X1), (finalShadingBounds.Y2 - finalShadingBounds.Y1));
         }

         if (shading.UseBackground)
         {
            shading.ColorSpace.ConvertToRgb(shading.Background, 0, _imageColor, 0);
            // The alpha byte goes right after the three RGB components, so it lands at index 3.
            _imageColor[3] = 255;

            if (prevSurface.Type == PdfRenderingSurfaceType.GrayscaleByte || prevSurface.ExitWindow == 2)
            {
               _imageColor[0] = XmlFileStack.HideOptions(_imageColor, 0);
               _imageColor[1] = 255;
            }

            // The background colour is written to every pixel of the current bounds, with
            // coordinates made relative to the bounds origin. For example, bounds starting at (10,
            // 20) put device pixel (10, 20) at (0, 0).
            for (int i = _renderingBounds.Y1; i < (_renderingBounds.Y2); i ++)
            {
               for(int j = _renderingBounds.X1; j < (_renderingBounds.X2); j ++)
               {
                  prevSurface.SetPixel(j - _renderingBounds.X1, i - _renderingBounds.Y1, _imageColor, 0);
               }
            }
         }

         MethodManager.FormatQueue(shading, renderingMatrix, prevSurface, finalShadingBounds);

         if(node.Alpha < 1)
         {
            // The alpha is scaled to 0–255 before compositing. For example, 0.25 gives 63.
            AddinResolver.NavigateToolbox(_renderingSurface, prevSurface, (int)(node.Alpha * 255), _imageColor);
         }

         if (isolatedBackdrop)
         {
            EndGroup(node.SoftMask, node.BlendMode);
         }

      } //FillShading


      /// <summary>
      /// Prepares an image for `RenderImage`. It works on a copy, converts colour spaces to the
      /// surface's, and resamples down when the target is smaller in both directions. It returns
      /// null when `currentSession` or `uriEnabled` is 0.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public GraphicImage ScaleImage(PdfRenderNode node, PdfMatrix renderingMatrix, PdfMatrix imageMatrix)
      {
         GraphicImage image = node.DisplayItem as GraphicImage;

         if (image.Image.currentSession == 0 || image.Image.uriEnabled == 0)
         {
            return null;
         }

         //Deep copy of the image, since we modify it.
         image = new GraphicImage(((image.Image as ImageRenderingSurface).Copy()));

         PdfMatrix trans = imageMatrix;      
         PdfColorSpace imageColorSpace = image.Image.ColorSpace;

         bool isNeutralColorSpaceImageMask = false;
         // DeviceN images skip the first colour conversion and are handled only by the final check
         // below.
         if (imageColorSpace.Type == PdfColorSpaceType.DeviceN)
         {
            isNeutralColorSpaceImageMask = true;
         }

         if (_renderingSurface.ColorSpace.Type != imageColorSpace.Type && !isNeutralColorSpaceImageMask)
         {
            image.ConvertToColorSpace(_renderingSurface.ColorSpace);
            imageColorSpace = image.Image.ColorSpace;
         }

         // The target width and height are the lengths of the matrix's two row vectors. For
         // example, `M11 = 100`, `M12 = 0` gives width 100, and `M21 = 0`, `M22 = 75` gives height
         // 75.
         int width = (int)Math.Sqrt(trans.M11 * trans.M11 + trans.M12 * trans.M12);
         int height = (int)Math.Sqrt(trans.M21 * trans.M21 + trans.M22 * trans.M22);

         // Resampling happens only when both target sizes are below the image's own. For example,
         // a 400×300 image drawn at 100×75 is transformed, while 100×400 is left as is. Sizes that
         // round down to 0 are raised to 1.
         if (width < image.Image.currentSession && height < image.Image.uriEnabled)
         {
            if (width < 1)
            {
               width = 1;
            }

            if (height < 1)
            {
               height = 1;
            }

            BoundingBox renderingBounds = _renderingSurface.Bounds;
            image = image.TransformImage(trans, renderingBounds.X1, renderingBounds.Y1, width, height);
         }

         // Any remaining mismatch is converted, except a DeviceN image going to a DeviceGray
         // surface.
         if (imageColorSpace.Type != _renderingSurface.ColorSpace.Type)
         {
            if ((imageColorSpace.Type != PdfColorSpaceType.DeviceN) || (_renderingSurface.ColorSpace.Type != PdfColorSpaceType.DeviceGray))
            {
               image.ConvertToColorSpace(_renderingSurface.ColorSpace);
            }
         }          
         return image;
      } //ScaleImage


      /// <summary>
      /// Draws an already prepared image inside a group sized by the unit square mapped through the
      /// rendering matrix, at the node's alpha scaled to 0–255.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void RenderImage(PdfRenderNode node, GraphicImage img, PdfMatrix renderingMatrix, PdfMatrix imageMatrix)
      {
         double[] bounds = renderingMatrix.TransformRectangle(0, 0, 1, 1);
         BeginGroup(bounds, node.SoftMask, node.BlendMode);
         ServerDesigner.Register(img, _renderingSurface, _renderingBounds, imageMatrix, null, 0, (int)(node.Alpha * 255));
         EndGroup(node.SoftMask, node.BlendMode);
      } //RenderImage


      /// <summary>
      /// Prepares a clip image mask the same way as `ScaleImage`: null for the zero-size case, a
      /// copy of the image, and downward resampling only. No colour conversion is done.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public GraphicImage ScaleClipImageMask(PdfRenderNode node, PdfMatrix renderingMatrix, PdfMatrix imageMatrix)
      {
         GraphicImage image = node.DisplayItem as GraphicImage;

         if (image.Image.currentSession == 0 || image.Image.uriEnabled == 0)
         {
            return null;
         }

         //Deep copy of the image, since we modify it.
         image = new GraphicImage((image.Image as ImageRenderingSurface).Copy());

         PdfMatrix trans = imageMatrix;

         double[] bounds = trans.TransformRectangle(0, 0, 1, 1);
         BoundingBox imageBounds = new BoundingBox(bounds[0], bounds[1], bounds[2], bounds[3]);
         imageBounds = BoundingBox.Intersect(imageBounds, _renderingBounds);
        
         int width = (int)Math.Sqrt(trans.M11 * trans.M11 + trans.M12 * trans.M12);
         int height = (int)Math.Sqrt(trans.M21 * trans.M21 + trans.M22 * trans.M22);

         if (width < image.Image.currentSession && height < image.Image.uriEnabled)
         {
            BoundingBox renderingBounds = _renderingSurface.Bounds;

            if (width < 1)
            {
               width = 1;
            }

            if (height < 1)
            {
               height = 1;
            }

            image = image.TransformImage(trans, renderingBounds.X1, renderingBounds.Y1, width, height);
         }    
         return image;
      } //ScaleClipImageMask


      /// <summary>
      /// Uses an image as a clip. It always pushes an entry, so `ApplyClipPath` can pop it. A
      /// non-null mask is drawn into a single-channel mask surface, and drawing is redirected to a
      /// compatible surface over the image's clipped bounds.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void RenderClipImageMask(PdfRenderNode node, GraphicImage imgMask, PdfMatrix renderingMatrix, PdfMatrix imageMatrix)
      {
         VectorSet clipInfo = new VectorSet();
         _clipPathInfoStack.Push(clipInfo);

         // With no mask, the bounds become the empty box (0,0,0,0), so everything drawn until
         // `ApplyClipPath` is clipped away. `ApplyClipPath` then only restores the saved bounds.
         if (imgMask == null)
         {
            clipInfo.NavigateNetwork = _renderingBounds;
            clipInfo.CloseAddin = null;
            clipInfo.RemoveClient = null;
            _renderingBounds = new BoundingBox(0, 0, 0, 0);
            return;
         }

         double[] bounds = imageMatrix.TransformRectangle(0, 0, 1, 1);

         BoundingBox imageBounds = new BoundingBox(bounds[0], bounds[1], bounds[2], bounds[3]);

         imageBounds = BoundingBox.Intersect(imageBounds, _renderingBounds);

         clipInfo.CloseAddin = new SingleChannelRenderingSurface(imageBounds.X1, imageBounds.Y1, (imageBounds.X2 - imageBounds.X1), (imageBounds.Y2 - imageBounds.Y1));

         PdfRenderingSurface maskSurface = _renderingSurface.CreateCompatibleSurface(imageBounds.X1, imageBounds.Y1, (imageBounds.X2 - imageBounds.X1), (imageBounds.Y2 - imageBounds.Y1));

         // The mask is drawn at full strength (255) into its own surface and bounds, so the node's
         // alpha does not thin the clip.
         ServerDesigner.Register(imgMask, clipInfo.CloseAddin, clipInfo.CloseAddin.Bounds, imageMatrix, null, 0, 255);

         clipInfo.NavigateNetwork = _renderingBounds;
         clipInfo.RemoveClient = _renderingSurface;

         _renderingBounds = imageBounds;
         _renderingSurface = maskSurface;

      } //RenderClipImageMask


      /// <summary>
      /// Draws an image through a soft-edged image mask. The order is: open a group, clip with the
      /// mask, draw the image onto the redirected surface, composite it back through the mask with
      /// `ApplyClipPath`, then close the group.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void RenderImageWithMask(PdfRenderNode node, GraphicImage image, GraphicImage mask, PdfMatrix renderingMatrix, PdfMatrix imageMatrix, PdfMatrix maskMatrix)
      {
         double[] bounds = renderingMatrix.TransformRectangle(0, 0, 1, 1);
         BeginGroup(bounds, node.SoftMask, node.BlendMode);
         // A copy of the node is turned into a clip image mask command carrying the mask image,
         // which leaves the original node untouched for `RenderImage`.
         PdfRenderNode clipImageMask = new PdfRenderNode(node);
         clipImageMask.Command = PdfRenderCommand.ClipImageMask;
         clipImageMask.DisplayItem = mask;
         RenderClipImageMask(clipImageMask, mask, renderingMatrix, maskMatrix);
         RenderImage(node, image, renderingMatrix, imageMatrix);
         ApplyClipPath();
         EndGroup(node.SoftMask, node.BlendMode);
      } //RenderImageWithMask


      /// <summary>
      /// Prepares a stencil mask image: null for the zero-size case, otherwise a copy, resampled
      /// down when smaller than the source in both directions.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public GraphicImage ScaleImageMask(PdfRenderNode node, PdfMatrix renderingMatrix, PdfMatrix imageMatrix)
      {
         GraphicImage image = node.DisplayItem as GraphicImage;

         if (image.Image.currentSession == 0 || image.Image.uriEnabled == 0)
         {
            return null;
         }

         //Deep copy of the image, since we modify it.
         image = new GraphicImage(((image.Image as ImageRenderingSurface).Copy()));

         PdfMatrix trans = imageMatrix;

         double[] imageBounds = trans.TransformRectangle(0, 0, 1, 1);
        
         int width = (int)Math.Sqrt(trans.M11 * trans.M11 + trans.M12 * trans.M12);
         int height = (int)Math.Sqrt(trans.M21 * trans.M21 + trans.M22 * trans.M22);

         if (width < image.Image.currentSession && height < image.Image.uriEnabled)
         {
            BoundingBox renderingBounds = _renderingSurface.Bounds;
            if (width < 1)
            {
               width = 1;
            }

            if (height < 1)
            {
               height = 1;
            }
            image = image.TransformImage(trans, renderingBounds.X1, renderingBounds.Y1, width, height);
         }    
         return image;
      }//ScaleImageMask


      /// <summary>
      /// Paints the node's colour through a stencil mask image, inside the node's group. A null
      /// image, as returned by the Scale methods for zero-size images, draws nothing.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void RenderImageMask(PdfRenderNode node, GraphicImage img, PdfMatrix renderingMatrix, PdfMatrix imageMatrix)
      {
         if (img == null)
         {
            return;
         }

         double[] bounds = imageMatrix.TransformRectangle(0, 0, 1, 1);
         BeginGroup(bounds, node.SoftMask, node.BlendMode);

         node.ColorSpace.ConvertToRgb(node.Color, 0, _imageColor, 0);

         _imageColor[3] = (byte)(node.Alpha * 255);

         // Here the switch to gray-plus-alpha bytes is triggered by a grayscale byte surface or a
         // DeviceN surface colour space.
         if (_renderingSurface.Type == PdfRenderingSurfaceType.GrayscaleByte || _renderingSurface.ColorSpace.Type == PdfColorSpaceType.DeviceN)
         {
            _imageColor[0] =  XmlFileStack.HideOptions(_imageColor, 0);
            _imageColor[1] =  (byte)(node.Alpha * 255);
         }

         ServerDesigner.Register(img, _renderingSurface, _renderingSurface.Bounds, imageMatrix, _imageColor, 0, (int)(node.Alpha * 255));
         EndGroup(node.SoftMask, node.BlendMode);

      } //RenderImageMask


      /// <summary>
      /// Paints the node's colour through its stencil image in one step, scaling the image itself.
      /// It returns before opening a group when `currentSession` or `uriEnabled` is 0, so no
      /// `EndGroup` is owed.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void ExitWindow(PdfRenderNode node, PdfMatrix renderingMatrix)
      {
         GraphicImage image = node.DisplayItem as GraphicImage;

         if (image.Image.currentSession == 0 || image.Image.uriEnabled == 0)
         {
            return;
         }

         // A copy of the rendering matrix is used as the image transform, so the caller's matrix
         // is not the object handed on.
         PdfMatrix trans = new PdfMatrix(renderingMatrix);
         double[] bounds = trans.TransformRectangle(0, 0, 1, 1);

         BeginGroup(bounds, node.SoftMask, node.BlendMode);

         int width = (int)Math.Sqrt(trans.M11 * trans.M11 + trans.M12 * trans.M12);
         int height = (int)Math.Sqrt(trans.M21 * trans.M21 + trans.M22 * trans.M22);

         if (width < image.Image.currentSession && height < image.Image.uriEnabled)
         {
            BoundingBox renderingBounds = _renderingSurface.Bounds;
            if (width < 1)
            {
               width = 1;
            }

            if (height < 1)
            {
               height = 1;
            }
            image = image.TransformImage(trans, renderingBounds.X1, renderingBounds.Y1, width, height);
         }    

         node.ColorSpace.ConvertToRgb(node.Color, 0, _imageColor, 0);

         _imageColor[3] = (byte)(node.Alpha * 255);

         if (_renderingSurface.Type == PdfRenderingSurfaceType.GrayscaleByte || _renderingSurface.ColorSpace.Type == PdfColorSpaceType.DeviceN)
         {
            _imageColor[0] = XmlFileStack.HideOptions(_imageColor, 0);
            _imageColor[1] = (byte)(node.Alpha * 255);
         }

         ServerDesigner.Register(image, _renderingSurface, _renderingSurface.Bounds, trans, _imageColor, 0, (int)(node.Alpha * 255));

         EndGroup(node.SoftMask, node.BlendMode);
      } //ExitWindow


      /// <summary>
      /// Opens rendering of one pattern cell. The pattern's `Bbox` is mapped to device space, an
      /// entry is pushed, and drawing is redirected to a new surface covering exactly that box.
      /// `EndPatternTile` must follow.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void BeginPatternTile(PdfRenderNode node, PdfMatrix renderingMatrix)
      {
         GraphicPattern pattern = node.DisplayItem as GraphicPattern;

         double[] bounds = pattern.Bbox;
         bounds = renderingMatrix.TransformRectangle(bounds[0], bounds[1], bounds[2], bounds[3]);

         VectorSet clipInfo = new VectorSet();
         _clipPathInfoStack.Push(clipInfo);

         BoundingBox tileBounds = new BoundingBox(bounds[0], bounds[1], bounds[2], bounds[3]);
 
         // The tile box is not intersected with the current bounds, so the whole cell is rendered
         // even where it is off screen.
         PdfRenderingSurface tileSurface = _renderingSurface.CreateCompatibleSurface(tileBounds.X1, tileBounds.Y1, (tileBounds.X2 - tileBounds.X1), (tileBounds.Y2 - tileBounds.Y1));

         clipInfo.NavigateNetwork = _renderingBounds;
         clipInfo.RemoveClient = _renderingSurface;

         _renderingBounds = tileBounds;
         _renderingSurface = tileSurface;

      } //BeginPatternTile


      /// <summary>
      /// Closes a pattern cell. It pops the entry, restores the saved bounds and surface, and
      /// stores the rendered cell surface both on the pattern and in `renderingCache` keyed by the
      /// pattern. With an empty stack, the stored tile is null.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache)
      {
         GraphicPattern pattern = node.DisplayItem as GraphicPattern;
         PdfRenderingSurface originalSurface = null;

         if (_clipPathInfoStack.Count > 0)
         {
            VectorSet clipInfo = _clipPathInfoStack.Pop();
            _renderingBounds = clipInfo.NavigateNetwork;
            originalSurface = _renderingSurface;

            if (clipInfo.RemoveClient != null)
            {
               _renderingSurface = clipInfo.RemoveClient;
            }
         }

         pattern.Tile = originalSurface;

         renderingCache[pattern] = originalSurface;
      } //EndPatternTile


      /// <summary>
      /// Fills a path by repeating the pattern's rendered tile. The path's bounds are mapped into
      /// pattern space, the range of tile indices covering them is found, and each tile placed in
      /// device space is composited if it touches the current bounds.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void RenderPattern(PdfRenderNode node, PdfMatrix renderingMatrix, Dictionary<object, object> renderingCache)
      {
         object[] displayItem = node.DisplayItem as object[];
         GraphicPath path = displayItem[0] as GraphicPath;
         GraphicPattern pattern = displayItem[1] as GraphicPattern;

         // Nothing is drawn until `EndPatternTile` has stored a tile on the pattern.
         if (pattern == null || pattern.Tile == null)
         {
            return;
         }

         PdfRenderingSurface tilingPattern = pattern.Tile;
         bool overPrint = (node.Flags & 8) == 8;

         double[] bounds = PathOptions.NavigateToolbox(path.Start, node.CTM, node.StrokeCtx.LineWidth, node.StrokeCtx.MiterLimit, overPrint, true); 

         PdfMatrix patternMatrix = new PdfMatrix(pattern.Matrix);

         // The inverse pattern matrix takes device bounds back to pattern space, where tiles sit
         // at whole multiples of `XStep` and `YStep`.
         patternMatrix.Invert();
         bounds = patternMatrix.TransformRectangle(bounds[0], bounds[1], bounds[2], bounds[3]);

         // Floor and ceiling make the index range cover the bounds fully. For example, x from 0 to
         // 250 with an `XStep` of 100 gives `n1 = 0` and `n2 = 3`, which is tiles at 0, 100 and
         // 200.
         int n1 = (int)Math.Floor(bounds[0] / pattern.XStep);
         int m1 = (int)Math.Floor(bounds[1] / pattern.YStep);
         int n2 = (int)Math.Ceiling(bounds[2] / pattern.XStep);
         int m2 = (int)Math.Ceiling(bounds[3] / pattern.YStep);

         PdfMatrix mat = new PdfMatrix(renderingMatrix);
         mat.Multiply(pattern.Matrix);

         // The translation is replaced by the tile surface's own position, set from the mapped
         // `Bbox` in `BeginPatternTile`.
         mat.TX = tilingPattern.X;
         mat.TY = tilingPattern.Y;

         int i, j;
         PdfMatrix mat1;
         BoundingBox tileClipBounds = new BoundingBox(_renderingBounds);
         // A single shallow clone is moved around for every tile, so the tile surface stored on
         // the pattern keeps its position.
         PdfRenderingSurface newSurface = tilingPattern.ShallowClone();

         for (j = m1; j < m2; j++)
         {
            for (i = n1; i < n2; i++)
            {
               // The clip box is reset from the current bounds on every pass, so each tile starts
               // from the full current bounds.
               tileClipBounds.X1 = _renderingBounds.X1;
               tileClipBounds.Y1 = _renderingBounds.Y1;
               tileClipBounds.X2 = _renderingBounds.X2;
               tileClipBounds.Y2 = _renderingBounds.Y2;

               mat1 = PdfMatrix.TranslatedMatrix(i * pattern.XStep, j * pattern.YStep);
               mat1.Multiply(mat, true);

               newSurface.SetLocation((int)mat1.TX, (int)mat1.TY);

               // Tiles wholly above, below, left or right of the current bounds are skipped
               // without compositing.
               if (newSurface.Bounds.Y2 < tileClipBounds.Y1 || newSurface.Bounds.Y1 > tileClipBounds.Y2)
               {
                  continue;
               }

               if (newSurface.Bounds.X2 < tileClipBounds.X1 || newSurface.Bounds.X1 > tileClipBounds.X2)
               {
                  continue;
               }
               
               AddinResolver.JoinControl(_renderingSurface, newSurface, 255, tileClipBounds, _imageColor);
            } //for
         } //for

      } //RenderPattern

      /// <summary>
      /// Opens rendering of a soft mask group. The group's scaled bounding box, clipped to the
      /// current bounds, gets a 2-channel surface, and drawing is redirected there until
      /// `EndSoftMask`.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void BeginSoftMask(PdfRenderNode node, double sx, double sy)
      {
         object[] displayItem = node.DisplayItem as object[];
         GraphicSoftMask softMask = displayItem[0] as GraphicSoftMask;
         double[] bbox = displayItem[1] as double[];

         // The bounding box is scaled by `sx` and `sy`. For example, (0, 0, 50, 40) with `sx = sy
         // = 2` becomes (0, 0, 100, 80).
         bbox = new double[] {bbox[0] * sx, bbox[1] * sy, bbox[2] * sx, bbox[3] * sy};
         
         BoundingBox softMaskBounds = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);

         softMaskBounds = BoundingBox.Intersect(softMaskBounds, _renderingBounds);

         PdfRenderingSurface dualSurface = new NChannelRenderingSurface(softMaskBounds.X1, softMaskBounds.Y1, (softMaskBounds.X2 - softMaskBounds.X1), (softMaskBounds.Y2 - softMaskBounds.Y1), 2);

         // A luminosity mask starts from the backdrop colour converted to gray. For example, gray
         // 0.5 fills the surface with `(int)(127.5 + 0.5) = 128`.
         if (softMask.Luminosity)
         {
            PdfColorSpace colorSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
            // A group without its own colour space is treated as gray.
            if (colorSpace == null){colorSpace = new PdfGrayColorSpace();}
            double[] color = new double[] {0};
            XmlFileStack.ClearPane(colorSpace, softMask.BackdropColor, 0, new PdfGrayColorSpace(), color, 0);
            dualSurface.Clear((int)(color[0] * 255 + 0.5));
         }

         VectorSet clipInfo = new VectorSet();
         _clipPathInfoStack.Push(clipInfo);

         clipInfo.NavigateNetwork = _renderingBounds;
         clipInfo.RemoveClient = _renderingSurface;

         _renderingBounds = softMaskBounds;
         _renderingSurface = dualSurface;

      } //BeginSoftMask


      /// <summary>
      /// Closes a soft mask. It copies one channel of the 2-channel surface into a single-channel
      /// mask, passes it through the transfer function if there is one, stores the result on the
      /// soft mask, and restores the saved bounds and surface. `BeginGroup` later reads this stored
      /// mask.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void EndSoftMask(PdfRenderNode node)
      {
         GraphicSoftMask softMask = node.DisplayItem as GraphicSoftMask;
         NChannelRenderingSurface maskSurface = null;

         if (_clipPathInfoStack.Count > 0)
         {
            VectorSet clipInfo = _clipPathInfoStack.Pop();

            maskSurface = _renderingSurface as NChannelRenderingSurface;

            SingleChannelRenderingSurface singleChannelMask = new SingleChannelRenderingSurface(maskSurface.X, maskSurface.Y, maskSurface.Width, maskSurface.Height);
            
            // Pixels are stored as interleaved byte pairs. Pixel `i` of the chosen channel is at
            // `i * 2 + offset`, with channel 0 for luminosity masks and channel 1 otherwise. For
            // example, pixel 3 of channel 1 is byte 7.
            int offset = softMask.Luminosity ? 0 : 1;
            for (int i = 0; i < singleChannelMask.Bitmap.Length; i ++)
            {
               singleChannelMask.Bitmap[i] = maskSurface.Bitmap[i * 2 + offset];
            }

            if (softMask.TransferFunction != null)
            {
               // Results are cached per input byte, so the function runs at most 256 times however
               // many pixels there are. For example, 128 is passed as about 0.502, and a result
               // `r` is stored as `(byte)(r * 255 + 0.5)`.
               Dictionary<byte, byte> cachedTransferFunctionValues = new Dictionary<byte, byte>();
               byte cachedByte = 0;
               PdfFunction transferFunction = softMask.TransferFunction;
               double[] dblbuffer = new double[1];
               double[] res;

               for (int i = 0; i < singleChannelMask.Bitmap.Length; i ++)
               {
                  if (cachedTransferFunctionValues.ContainsKey(singleChannelMask.Bitmap[i]))
                  {
                     singleChannelMask.Bitmap[i] = cachedTransferFunctionValues[singleChannelMask.Bitmap[i]];
                  }
                  else
                  {
                     cachedByte = singleChannelMask.Bitmap[i];

                     dblbuffer[0] = singleChannelMask.Bitmap[i] / 255.0;
                     res = transferFunction.Calculate(dblbuffer);
                     singleChannelMask.Bitmap[i] = (byte)(res[0] * 255 + 0.5);

                     cachedTransferFunctionValues[cachedByte] = singleChannelMask.Bitmap[i];
                  }
               }
            }

            softMask.SoftMaskSurface = singleChannelMask;

            _renderingBounds = clipInfo.NavigateNetwork;
            _renderingSurface = clipInfo.RemoveClient;
         }
      } //EndSoftMask


      /// <summary>
      /// Opens a group whose bounding box is the node's display item, passing the node's soft mask,
      /// blend mode and scale on.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void BeginGroup(PdfRenderNode node, double sx, double sy)
      {
         double[] bbox = node.DisplayItem as double[];
         BeginGroup(bbox, node.SoftMask, node.BlendMode, sx, sy);
      } //BeginGroup


      /// <summary>
      /// Opens a group with a bounding box already in device units, so the scale is 1 on both axes.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void BeginGroup(double[] bbox, GraphicSoftMask softMask, PdfBlendMode blendMode)
      {
         BeginGroup(bbox, softMask, blendMode, 1, 1);
      } //BeginGroup


      /// <summary>
      /// Pushes up to two entries. The first, for a soft mask, stores the mask built by
      /// `EndSoftMask` and redirects to a surface over the mask's bounds. The second, for a blend
      /// mode other than Normal or Compatible, redirects to a surface over the scaled box clipped
      /// to the current bounds. `EndGroup` must receive the same soft mask and blend mode.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void BeginGroup(double[] bbox, GraphicSoftMask softMask, PdfBlendMode blendMode, double sx, double sy)
      {
         if (softMask != null)
         {

            VectorSet clipInfo = new VectorSet();
            _clipPathInfoStack.Push(clipInfo);
            clipInfo.NavigateNetwork = _renderingBounds;
            clipInfo.CloseAddin = softMask.SoftMaskSurface;
            clipInfo.RemoveClient = _renderingSurface;

            BoundingBox dualSurfaceBounds = softMask.SoftMaskSurface.Bounds;

            PdfRenderingSurface dualSurface = _renderingSurface.CreateCompatibleSurface(dualSurfaceBounds.X1, dualSurfaceBounds.Y1, (dualSurfaceBounds.X2 - dualSurfaceBounds.X1), (dualSurfaceBounds.Y2 - dualSurfaceBounds.Y1));

            _renderingBounds = dualSurfaceBounds;
            _renderingSurface = dualSurface;
         }

         // When both apply, the blend entry sits above the mask entry, and its box is clipped to
         // the mask's bounds, which are current by now.
         if (blendMode != PdfBlendMode.Normal && blendMode != PdfBlendMode.Compatible)
         {
            bbox = new double[] {bbox[0] * sx, bbox[1] * sy, bbox[2] * sx, bbox[3] * sy};

            BoundingBox transparencyGroupBounds = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
            
            VectorSet clipInfo = new VectorSet();
            _clipPathInfoStack.Push(clipInfo);
            
            transparencyGroupBounds = BoundingBox.Intersect(transparencyGroupBounds, _renderingBounds);

            PdfRenderingSurface transparencyGroupSurface = _renderingSurface.CreateCompatibleSurface(transparencyGroupBounds.X1, transparencyGroupBounds.Y1, (transparencyGroupBounds.X2 - transparencyGroupBounds.X1), (transparencyGroupBounds.Y2 - transparencyGroupBounds.Y1));

            clipInfo.NavigateNetwork = _renderingBounds;
            clipInfo.RemoveClient = _renderingSurface;

            _renderingBounds = transparencyGroupBounds;
            _renderingSurface = transparencyGroupSurface;
         }
      } //BeginGroup


      /// <summary>
      /// Undoes `BeginGroup` in reverse order. It first pops the blend entry, restores the saved
      /// bounds and surface, and composites the group with its blend mode. It then calls
      /// `ApplyClipPath` to composite through the soft mask.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void EndGroup(GraphicSoftMask softMask, PdfBlendMode blendMode)
      {
         if (blendMode != PdfBlendMode.Normal && blendMode != PdfBlendMode.Compatible)
         {
            PdfRenderingSurface originalSurface = null;
            if (_clipPathInfoStack.Count > 0)
            {
               VectorSet clipInfo = _clipPathInfoStack.Pop();
               originalSurface = _renderingSurface;
               if (clipInfo.RemoveClient != null)
               {
                  _renderingBounds = clipInfo.NavigateNetwork;
                  _renderingSurface = clipInfo.RemoveClient;

                  // The group surface's alpha is scaled with rounding. For example, 1.0 gives 255
                  // and 0.5 gives 128.
                  AddinResolver.Register(_renderingSurface, originalSurface, (int)(originalSurface.Alpha * 255 + 0.5), _imageColor, blendMode);
               }
            }
         }

         if (softMask != null)
         {
            ApplyClipPath();
         }
      } //EndGroup


      /// <summary>
      /// Opens a transparency group over its scaled bounding box clipped to the current bounds. The
      /// new surface carries the group's isolated and knockout flags and the node's alpha.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy)
      {
         object[] displayItem = node.DisplayItem as object[];
         PdfTransparencyGroup transparencyGroup = displayItem[0] as PdfTransparencyGroup;
         double[] bbox = displayItem[1] as double[];

         bbox = new double[] {bbox[0] * sx, bbox[1] * sy, bbox[2] * sx, bbox[3] * sy};
            
         VectorSet clipInfo = new VectorSet();
         // The entry is pushed before the empty check. An empty group returns with the entry's
         // fields still null, and `EndTransparencyGroup` then pops it without restoring or
         // compositing, which keeps the stack balanced.
         _clipPathInfoStack.Push(clipInfo);

         BoundingBox transparencyGroupBounds = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);

         transparencyGroupBounds = BoundingBox.Intersect(transparencyGroupBounds, _renderingBounds);
         
         if (transparencyGroupBounds.X1 == transparencyGroupBounds.X2)
         {
            return;
         }

         PdfRenderingSurface transparencyGroupSurface = _renderingSurface.CreateCompatibleSurface(transparencyGroupBounds.X1, transparencyGroupBounds.Y1, (transparencyGroupBounds.X2 - transparencyGroupBounds.X1), (transparencyGroupBounds.Y2 - transparencyGroupBounds.Y1));

         transparencyGroupSurface.IsIsolated = transparencyGroup.Isolated;
         transparencyGroupSurface.IsKnockout = transparencyGroup.Knockout;

         transparencyGroupSurface.Alpha = node.Alpha;

         clipInfo.NavigateNetwork = _renderingBounds;
         clipInfo.RemoveClient = _renderingSurface;

         _renderingBounds = transparencyGroupBounds;
         _renderingSurface = transparencyGroupSurface;

      } //BeginTransparencyGroup


      /// <summary>
      /// Pops the newest entry and, when it saved a surface, restores the saved bounds and surface
      /// and composites the group surface onto it at the group's alpha.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void EndTransparencyGroup(PdfRenderNode node)
      {
         PdfRenderingSurface originalSurface = null;

         if (_clipPathInfoStack.Count > 0)
         {
            VectorSet clipInfo = _clipPathInfoStack.Pop();
            originalSurface = _renderingSurface;

            if (clipInfo.RemoveClient != null)
            {
               _renderingBounds = clipInfo.NavigateNetwork;
               _renderingSurface = clipInfo.RemoveClient;

               AddinResolver.NavigateToolbox(_renderingSurface, originalSurface, (int)(originalSurface.Alpha * 255 + 0.5), _imageColor);
            }
         }
      } //EndTransparencyGroup


      /// <summary>
      /// Draws Type 3 text from glyph bitmaps already built by `BeginType3Glyph` and
      /// `EndType3Glyph`. The display item holds the font, the glyph list and the text matrix.
      /// Nothing is drawn when the node has no colour space.
      /// </summary>
      public void RenderType3Text(PdfRenderNode node, PdfMatrix renderingMatrix)
      {
         PdfMatrix glyphRenderingMatrix = null;
         PdfMatrix cell = null;
         
         int ix1;
         int iy1;

         object[] displayItem = node.DisplayItem as object[];
         ResourceService type3font = displayItem[0] as ResourceService;
         List<GlyphDisplayContext> glyphs = displayItem[1] as List<GlyphDisplayContext>;
         PdfMatrix matrix = displayItem[2] as PdfMatrix;

         if (node.ColorSpace != null)
         {
            node.ColorSpace.ConvertToRgb(node.Color, 0, _imageColor, 0);
            _imageColor[3] = (byte)(node.Alpha * 255); 

            // Only a grayscale byte surface switches the colour to gray-plus-alpha here.
            if (_renderingSurface.Type == PdfRenderingSurfaceType.GrayscaleByte)
            {
               _imageColor[0] = XmlFileStack.HideOptions(_imageColor, 0);
               _imageColor[1] = (byte)(node.Alpha * 255); 
            }


            for (int i = 0; i < glyphs.Count; i++)
            {                 
               // Each glyph's position is placed into a copy of the text matrix's translation and
               // then mapped through the rendering matrix.
               cell = new PdfMatrix(matrix);
               cell.TX = glyphs[i].X;
               cell.TY = glyphs[i].Y;
               glyphRenderingMatrix = new PdfMatrix(cell);
               glyphRenderingMatrix.Multiply(renderingMatrix, true);

               // Glyphs are placed at the floor of the device position. For example, 10.47 goes to
               // pixel 10 and −0.3 goes to −1.
               ix1 = (int)Math.Floor(glyphRenderingMatrix.TX);
               iy1 = (int)Math.Floor(glyphRenderingMatrix.TY);

               glyphRenderingMatrix.TX = (int)((glyphRenderingMatrix.TX - ix1) * 5) / 5.0;
               glyphRenderingMatrix.TY = (int)((glyphRenderingMatrix.TY - iy1) * 5) / 5.0;

               // Glyphs without a bitmap are skipped.
               if (glyphs[i].BitmapGlyph != null)
               {
                  AddinResolver.EditDisk(_renderingSurface, glyphs[i].BitmapGlyph, ix1, iy1, _imageColor);
               }
            }
         }
      } //RenderType3Text


      /// <summary>
      /// Opens rendering of one Type 3 glyph. The glyph's content stream is parsed once to find its
      /// bounds, the bounds are scaled and padded, an entry is pushed, and drawing is redirected to
      /// a 2-channel surface of that size. Returns the surface height in pixels.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public int BeginType3Glyph(PdfRenderNode node, double sx, double sy)
      {
         object[] displayItem = node.DisplayItem as object[];
         PdfStream glyphContentStream = displayItem[0] as PdfStream;
         PdfCosDictionaryContainer resources = displayItem[1] as PdfCosDictionaryContainer;        
         PdfMatrix glyphMatrix = displayItem[2] as PdfMatrix;

         PdfContentStreamContainer glyphContainer = new PdfContentStreamContainer(resources);
         // The stream is rewound before it is cloned, so the clone parsed by `ShowGlyph` reads
         // from the start.
         glyphContentStream.Position = 0;

         BoundingBox glyphBoundingBox = ShowGlyph(glyphContainer, (PdfStream)glyphContentStream.Clone(), glyphMatrix);


         // An all-zero box means no bounds were found, so a fallback square from −22 to 22 is
         // mapped through the node's rendering matrix and scale.
         if (glyphBoundingBox.X1 == 0 && glyphBoundingBox.Y1 == 0 && glyphBoundingBox.X2 == 0 && glyphBoundingBox.Y2 == 0)
         {
            PdfPoint[] points = new PdfPoint[]
                {
                   new PdfPoint(-22, -22),
                   new PdfPoint(22, 22)
                };

            node.RenderingMatrix.TransformVectors(points);

            points[0].X *= sx;
            points[0].Y *= sy;

            points[1].X *= sx;
            points[1].Y *= sy;

            glyphBoundingBox.X1 = (int)(Math.Min(points[0].X, points[1].X));
            glyphBoundingBox.Y1 = (int)(Math.Min(points[0].Y, points[1].Y));
            glyphBoundingBox.X2 = (int)(Math.Max(points[0].X, points[1].X));
            glyphBoundingBox.Y2 = (int)(Math.Max(points[0].Y, points[1].Y));            
         }
         else
         {
            // Scaled bounds are widened by half a pixel before truncation. For example, with `sx =
            // 2`, X1 = 3.2 gives `(int)5.9 = 5` and X2 = 7.9 gives `(int)16.3 = 16`.
            glyphBoundingBox.X1 = (int)(glyphBoundingBox.X1 * sx - 0.5);
            glyphBoundingBox.Y1 = (int)(glyphBoundingBox.Y1 * sy - 0.5);
            glyphBoundingBox.X2 = (int)(glyphBoundingBox.X2 * sx + 0.5);
            glyphBoundingBox.Y2 = (int)(glyphBoundingBox.Y2 * sy + 0.5);
         }

         // One extra pixel on every side. For example, Y from 5 to 16 becomes 4 to 17, so the
         // returned height is 13.
         glyphBoundingBox.X1--;
         glyphBoundingBox.Y1--;
         glyphBoundingBox.X2++;
         glyphBoundingBox.Y2++;

         VectorSet clipInfo = new VectorSet();
         _clipPathInfoStack.Push(clipInfo);

         PdfRenderingSurface glyphSurface = new NChannelRenderingSurface(glyphBoundingBox.X1, glyphBoundingBox.Y1, (glyphBoundingBox.X2 - glyphBoundingBox.X1), (glyphBoundingBox.Y2 - glyphBoundingBox.Y1), 2);

         clipInfo.NavigateNetwork = _renderingBounds;
         clipInfo.RemoveClient = _renderingSurface;

         _renderingBounds = glyphBoundingBox;
         _renderingSurface = glyphSurface;

         return glyphBoundingBox.Y2 - glyphBoundingBox.Y1;
      } //BeginType3Glyph


      /// <summary>
      /// Closes a Type 3 glyph. It pops the entry, restores the saved bounds and surface, copies
      /// channel 1 of each interleaved pixel pair into a single-channel bitmap, and stores it on
      /// the node's `GlyphDisplayContext` for `RenderType3Text`.
      /// </summary>
      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public void EndType3Glyph(PdfRenderNode node)
      {
         NChannelRenderingSurface dualSurface = null;

         if (_clipPathInfoStack.Count > 0)
         {
            VectorSet clipInfo = _clipPathInfoStack.Pop();

            _renderingBounds = clipInfo.NavigateNetwork;

            dualSurface = _renderingSurface as NChannelRenderingSurface;

            if (clipInfo.RemoveClient != null)
            {
               _renderingSurface = clipInfo.RemoveClient;
            }

            SingleChannelRenderingSurface glyphBitmap = new SingleChannelRenderingSurface(dualSurface.X, dualSurface.Y, dualSurface.Width, dualSurface.Height);

            for(int i = 0; i < glyphBitmap.Bitmap.Length;i ++)
            {
               glyphBitmap.Bitmap[i] = dualSurface.Bitmap[i * 2 + 1];
            }

            GlyphDisplayContext glyphDisplayContext = node.DisplayItem as GlyphDisplayContext;

            glyphDisplayContext.BitmapGlyph =  glyphBitmap;            
         }
      } //EndType3Glyph

      /// <summary>
      /// Runs a glyph content stream through a `ConnectionStack` whose events are wired to a
      /// `ServerSet` built with the glyph matrix, and returns the bounds that `ServerSet` gathered.
      /// </summary>
      private BoundingBox ShowGlyph(PdfContentStreamContainer contentStreamContainer, PdfStream contentStream, PdfMatrix ctm)
      {
         ServerSet processor = new ServerSet(ctm);

         ConnectionStack contentStreamProcessor = new ConnectionStack();
         contentStreamProcessor.Context = contentStreamContainer;

         contentStreamProcessor.nextVersion += new StubSerializer(processor.JoinPage);

         contentStreamProcessor.firstValues += new ClientSettings(processor.QuoteDockingPane);
         contentStreamProcessor.namesID += new CommandService(processor.FormatXmlFile);

         contentStreamProcessor.sessionMap += new SolutionLoader(processor.CleanDirectory);

         contentStreamProcessor.outputHeader += new BuilderService(processor.ShowDomain);

         contentStreamProcessor.rootLog += new PluginLayout(processor.FormatQueue);
         contentStreamProcessor.parentWindow += new PluginLayout(processor.ClearPane);
         contentStreamProcessor.previousNames += new PluginLayout(processor.HideOptions);

         contentStreamProcessor.propStoreCollection += new WindowScope(processor.NavigateNetwork);
         contentStreamProcessor.nameToken += new QueueResolver(processor.RemoveClient);
         contentStreamProcessor.firstName += new IconSet(processor.CloseAddin);

         // Handlers are attached only for the duration of this parse.
         contentStreamProcessor.ParseContent(contentStream, true, true);

         // Removing with freshly built delegates works because C# delegate equality compares
         // target and method, so each matching handler is detached.
         contentStreamProcessor.nextVersion -= new StubSerializer(processor.JoinPage);
         contentStreamProcessor.firstValues -= new ClientSettings(processor.QuoteDockingPane);
         contentStreamProcessor.namesID -= new CommandService(processor.FormatXmlFile);
         contentStreamProcessor.sessionMap -= new SolutionLoader(processor.CleanDirectory);
         contentStreamProcessor.outputHeader -= new BuilderService(processor.ShowDomain);
         contentStreamProcessor.rootLog -= new PluginLayout(processor.FormatQueue);
         contentStreamProcessor.parentWindow -= new PluginLayout(processor.ClearPane);
         contentStreamProcessor.previousNames -= new PluginLayout(processor.HideOptions);
         contentStreamProcessor.propStoreCollection -= new WindowScope(processor.NavigateNetwork);
         contentStreamProcessor.nameToken -= new QueueResolver(processor.RemoveClient);
         contentStreamProcessor.firstName -= new IconSet(processor.CloseAddin);

         return processor.JoinControl;

      } //ShowGlyph


      /// <summary>
      /// Saved states for nested clips, masks, groups, tiles and glyphs. Each entry keeps the
      /// previous bounds, the previous surface and an optional mask, and entries are popped in
      /// reverse order of pushing.
      /// </summary>
      private System.Collections.Generic.Stack<VectorSet> _clipPathInfoStack;

      /// <summary>
      /// Current clip rectangle in device pixels. Draws are intersected with it, and Begin and clip
      /// calls replace it until their entry is popped.
      /// </summary>
      private BoundingBox _renderingBounds;      
        
      /// <summary>
      /// Surface that draws currently land on. It is swapped for offscreen surfaces while a clip,
      /// group, mask, tile or glyph is open.
      /// </summary>
      private PdfRenderingSurface _renderingSurface;
        
      /// <summary>
      /// Path converter reused for every path. Each use is primed with `FormatQueue`, fed a path,
      /// finished with `ClearPane`, then read through `CleanDirectory`.
      /// </summary>
      private ResourceSet _scanConverter;

      /// <summary>
      /// Shared scratch colour buffer of 65536 bytes. The methods here write at most its first four
      /// bytes before each draw.
      /// </summary>
      private byte[] _imageColor;

      /// <summary>
      /// Set by `Init` and read only by `FillPath` when deciding on grid snapping.
      /// </summary>
      private bool _snapRectanglesToGrid;

      Dictionary<string, string> _capabilities;

      [EditorBrowsableAttribute(EditorBrowsableState.Never)]
      public Dictionary<string, string> Capabilities
      {
         get
         {
            return _capabilities;
         }
      }

      /// <summary>
      /// Starts with the given surface as the drawing target, a copy of the given bounds, an empty
      /// state stack and an empty capabilities table.
      /// </summary>
      internal BookmarkFactory(PdfRenderingSurface renderingSurface, BoundingBox renderingBounds)        
      {
         _scanConverter = new ResourceSet();
         _renderingSurface = renderingSurface;
         // The bounds are copied into a new box, so the renderer holds its own instance rather
         // than the caller's.
         _renderingBounds = new BoundingBox(renderingBounds.X1, renderingBounds.Y1, renderingBounds.X2, renderingBounds.Y2);
         _clipPathInfoStack = new Stack<VectorSet>();
         _imageColor = new byte[0x10000];
         _capabilities = new Dictionary<string, string>();
      } //BookmarkFactory

   } //BookmarkFactory

} //MivaFen.Render.Xamarin.Android
