/*
 * Rasterizes PDF drawing operations onto a PdfRenderingSurface: filled and stroked paths, clip
 * paths and rectangles, images with a brush chosen by scaling mode, and tiling patterns. Each
 * instance owns one pipeline of storages, a path renderer, a fill-mask renderer and a scanline
 * renderer, and path and image draws run through it one after another. Drawing state is a stack of
 * AddinSerializer contexts. The top context supplies the clip rectangle, the optional clip mask
 * and the blend mode that picks an entry of builders. Callers set ctm, then GenerateTeltanex
 * derives currentTransform, which path and image draws use; pattern fills use savedCtm instead and
 * draw their tiles through a second instance on an offscreen surface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class BuilderResolver
	{

		/// <summary>
		/// contextMode selects the renderer that surface.ViewDeployment returns for every draw.
		/// fillValue goes to TestLine on the surface, on newly made clip masks and on the nested
		/// instance that pattern fills create.
		/// </summary>
		int contextMode, fillValue;
		/// <summary>
		/// Value held for callers through SortActivator; nothing in this class reads it.
		/// </summary>
		object tag;

		internal object SortActivator
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Returns the ctm object itself, so changes made through this property alter the matrix
		/// that GenerateTeltanex reads.
		/// </summary>
		internal PdfMatrix UpdateStore
		{
			get { return ctm; }
		}

		internal PdfRenderingSurface UncheckControl
		{
			get
			{
				return this.surface;
			}
		}

		/// <summary>
		/// Returns the clip mask of the top context; draws apply mask clipping only when it is not
		/// null.
		/// </summary>
		internal IMaskRenderingSurface IncreaseBitmap()
		{
			return this.componentContext.Peek().versionToken.versionToken;
		}

		/// <summary>
		/// Rebuilds currentTransform from ctm and delta on each call, so calls with different
		/// deltas do not pile up. Path and image draws read currentTransform, not ctm.
		/// </summary>
		internal void GenerateTeltanex(PdfMatrix delta)
		{
			this.currentTransform.UpdateFrom(ctm);
			this.currentTransform.Multiply(delta);
		}

		/// <summary>
		/// Replaces ctm. currentTransform keeps its old value until GenerateTeltanex runs again.
		/// </summary>
		internal void RebuildActivity(PdfMatrix delta)
		{
			this.ctm = new PdfMatrix(delta);
		}

		/// <summary>
		/// Sets the matrix that UpdateAssembly and ChangeActivity combine with the pattern matrix.
		/// It is independent of ctm, so it must be set before a pattern fill.
		/// </summary>
		internal void SaveActivator(PdfMatrix delta)
		{
			this.savedCtm = new PdfMatrix(delta);
		}

		/// <summary>
		/// Writes the top context's clip rectangle, as origin plus size, into the four ref
		/// arguments; their incoming values are ignored.
		/// </summary>
		internal void ProcessControl(ref int i, ref int j, ref int ri, ref int rj)
		{
			AddinSerializer clipCtx = this.componentContext.Peek();
			i = clipCtx.versionToken.activeContainer.X1;
			j = clipCtx.versionToken.activeContainer.Y1;
			ri = clipCtx.versionToken.activeContainer.Width;
			rj = clipCtx.versionToken.activeContainer.Height;
		}

		/// <summary>
		/// Clears the whole target surface to one RGBA colour without consulting the clip stack.
		/// </summary>
		internal void RemoveCondition(byte pr, byte pg, byte pb, byte pa)
		{
			surface.Clear(pr, pg, pb, pa);
		}

		/// <summary>
		/// Pushes a new context built from the current top and tagged with id; AddDisk(id) later
		/// pops back through it.
		/// </summary>
		internal void FreeGroup(string id)
		{
			AddinSerializer clipCtx = new AddinSerializer(this.componentContext.Peek());
			clipCtx.activeContainer = id;
			this.componentContext.Push(clipCtx);
		}

		internal void FindComponent(PdfBlendMode blendMode)
		{
			this.componentContext.Peek().activeWrapper = blendMode;
		}

		internal PdfBlendMode ViewDeployment()
		{
			return this.componentContext.Peek().activeWrapper;
		}

		/// <summary>
		/// Pops contexts but never the root, so with Count 1 nothing happens. A null id pops
		/// exactly one context. Otherwise contexts are popped until one tagged id has been removed
		/// or only the root remains, so an unknown id unwinds everything above the root. For
		/// example, with the stack root, A, B, C, the id of A pops C, B and A.
		/// </summary>
		internal void AddDisk(string id)
		{
			if (this.componentContext.Count > 1)
			{
				AddinSerializer clipCtx;
				if (id != null)
				{
					clipCtx = this.componentContext.Pop();
					while (clipCtx.activeContainer != id && this.componentContext.Count > 1)
					{
						clipCtx = this.componentContext.Pop();
					}
				}
				else
				{
					clipCtx = this.componentContext.Pop();
				}

				// Only the last popped context's surface is examined. It is cleared and handed to
				// factory.SelectTeltanex unless the new top still references the same object, so a
				// surface still shared by the remaining context is left untouched.
				if (clipCtx.versionToken.activeWrapper != null)
				{
					if (this.componentContext.Count == 1 || !object.ReferenceEquals(clipCtx.versionToken.activeWrapper, this.componentContext.Peek().versionToken.activeWrapper))
					{
						(clipCtx.versionToken.activeWrapper as PdfRenderingSurface).Clear(0);
						this.factory.SelectTeltanex(clipCtx.versionToken.activeWrapper);
					}
				}
			}
		}

		/// <summary>
		/// Draws path with the stroke settings in strokeCtx and an RGBA colour. The path enters the
		/// path renderer without a matrix; CopySelection applies currentTransform. The expansion of
		/// currentTransform is raised to at least 1 and passed to RebuildTreeNode. The value
		/// CopySelection returns becomes the opacity passed to the scanline renderer.
		/// </summary>
		internal void IncreaseNetwork(GraphicPath path, StrokeContext strokeCtx, bool isMask, byte[] color)
		{
			cellStorage.ProcessTeltanex();
			strokeStorage.ProcessTeltanex();
			pathStorage.ProcessTeltanex();
			this.fillMaskRenderer.UncheckControl();
			double distErovDilFactor = this.currentTransform.Expansion;
			// A shrinking transform, such as one with expansion 0.5, still uses factor 1.
			if (distErovDilFactor < 1)
			{
				distErovDilFactor = 1;
			}
			this.pathRenderer.RebuildTreeNode(distErovDilFactor);
			this.pathRenderer.IncreaseBitmap(path, false, this.pathStorage);
			AddinSerializer ctxClbk = this.componentContext.Peek();
			// The fill-mask renderer is bounded by the top context's clip rectangle, given as X1,
			// Y1, X2, Y2.
			this.fillMaskRenderer.IncreaseBitmap(ctxClbk.versionToken.activeContainer.X1, ctxClbk.versionToken.activeContainer.Y1, ctxClbk.versionToken.activeContainer.X2, ctxClbk.versionToken.activeContainer.Y2);
			double fillOpacity = this.fillMaskRenderer.CopySelection(this.pathRenderer, strokeCtx, this.currentTransform, 1, false, isMask);
			// color is ordered R, G, B, A, and this line packs it as ARGB; for example, {255, 0,
			// 0, 255} gives 0xFFFF0000. As a signed int the result is negative once alpha reaches
			// 128.
			int val = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
			ActivatorCollection renderer = surface.ViewDeployment(this.contextMode);
			paintOptions.optionsPosition = renderer.RemoveActivity(val);
			// The top context's blend mode indexes builders, so its integer value must lie between
			// 0 and 15.
			renderer.currentContainer = builders[(int)ctxClbk.activeWrapper];
			// When a clip mask is present, the shared clipMaskAdapter is rebound to it at the clip
			// rectangle. Otherwise namesAvailable is cleared, so a mask left in the shared
			// paintOptions by an earlier draw is not reused.
			if (ctxClbk.versionToken.versionToken != null)
			{
				clipMaskAdapter.IncreasePartition(ctxClbk.versionToken.versionToken, ctxClbk.versionToken.activeContainer.X1, ctxClbk.versionToken.activeContainer.Y1, ctxClbk.versionToken.activeContainer.Width, ctxClbk.versionToken.activeContainer.Height);
				paintOptions.namesAvailable = clipMaskAdapter;
			}
			else
			{
				paintOptions.namesAvailable = null;
			}
			scanlineRenderer.HideMenu(this.fillMaskRenderer, paintOptions, renderer, false, fillOpacity);
		}

		/// <summary>
		/// Fills path with fillMode and an RGBA colour. Unlike IncreaseNetwork, the path enters the
		/// path renderer already transformed by currentTransform with factor 1, and the opacity
		/// passed on is always 1.
		/// </summary>
		internal void ToggleNetwork(GraphicPath path, PdfFillMode fillMode, bool isMask, byte[] color)
		{
			cellStorage.ProcessTeltanex();
			strokeStorage.ProcessTeltanex();
			pathStorage.ProcessTeltanex();
			this.fillMaskRenderer.UncheckControl();
			this.pathRenderer.RebuildTreeNode(1);
			this.pathRenderer.UncheckControl(path, this.currentTransform, true, this.pathStorage);
			AddinSerializer ctxClbk = this.componentContext.Peek();
			this.fillMaskRenderer.IncreaseBitmap(ctxClbk.versionToken.activeContainer.X1, ctxClbk.versionToken.activeContainer.Y1, ctxClbk.versionToken.activeContainer.X2, ctxClbk.versionToken.activeContainer.Y2);
			this.fillMaskRenderer.ViewDeployment(this.pathRenderer, 0);
			this.fillMaskRenderer.UpdateStore = fillMode;
			int val = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
			ActivatorCollection renderer = surface.ViewDeployment(this.contextMode);
			paintOptions.optionsPosition = renderer.RemoveActivity(val);
			// firstLock carries isMask for this single HideMenu call. It is reset to false
			// afterwards because paintOptions is shared by every draw.
			paintOptions.firstLock = isMask;
			renderer.currentContainer = builders[(int)ctxClbk.activeWrapper];
			if (ctxClbk.versionToken.versionToken != null)
			{
				clipMaskAdapter.IncreasePartition(ctxClbk.versionToken.versionToken, ctxClbk.versionToken.activeContainer.X1, ctxClbk.versionToken.activeContainer.Y1, ctxClbk.versionToken.activeContainer.Width, ctxClbk.versionToken.activeContainer.Height);
				paintOptions.namesAvailable = clipMaskAdapter;
			}
			else
			{
				paintOptions.namesAvailable = null;
			}
			scanlineRenderer.HideMenu(this.fillMaskRenderer, paintOptions, renderer, false, 1);
			paintOptions.firstLock = false;
		}

		/// <summary>
		/// Narrows the top context's clip by path, which is filled with fillMode or, when strokeCtx
		/// is not null, stroked. The coverage is rendered into a mask surface sized to its bounds
		/// and recorded with combine through BatchBuildOutline. When those bounds are empty the
		/// mask is null, but BatchBuildOutline is still called.
		/// </summary>
		internal void ShowControl(GraphicPath path, StrokeContext strokeCtx, PdfFillMode fillMode, bool combine)
		{
			cellStorage.ProcessTeltanex();
			strokeStorage.ProcessTeltanex();
			pathStorage.ProcessTeltanex();
			this.fillMaskRenderer.UncheckControl();
			this.pathRenderer.RebuildTreeNode(1);
			// A stroked clip path goes in with a newly constructed matrix and receives
			// currentTransform later, in CopySelection; a filled clip path is transformed here.
			if (strokeCtx != null)
			{
				this.pathRenderer.UncheckControl(path, new PdfMatrix(), false, this.pathStorage);
			}
			else
			{
				this.pathRenderer.UncheckControl(path, this.currentTransform, true, this.pathStorage);
			}
			AddinSerializer clipCtx = this.componentContext.Peek();
			// When both the top context's currentContainer flag and combine are set, the
			// rasterizer bounds widen to ±999999 instead of the clip rectangle. In that case the
			// later steps also skip clamping to the clip and skip the existing mask.
			if (clipCtx.versionToken.currentContainer & combine)
			{
				this.fillMaskRenderer.IncreaseBitmap(-999999, -999999, 999999, 999999);
			}
			else
			{
				this.fillMaskRenderer.IncreaseBitmap(clipCtx.versionToken.activeContainer.X1, clipCtx.versionToken.activeContainer.Y1, clipCtx.versionToken.activeContainer.X2, clipCtx.versionToken.activeContainer.Y2);
			}
			double opacity = 1;
			if (strokeCtx != null)
			{
				// Stroke scale is the absolute value of M11. When M11 is under 0.0001, as in a
				// 90-degree rotation with M11 0 and M12 2, M12 is used instead, giving 2.
				double scale = System.Math.Abs(this.currentTransform.M11);
				if (scale < 0.0001)
				{
					scale = System.Math.Abs(this.currentTransform.M12);
				}
				opacity = this.fillMaskRenderer.CopySelection(this.pathRenderer, strokeCtx, this.currentTransform, scale, false, false);
			}
			else
			{
				this.fillMaskRenderer.ViewDeployment(this.pathRenderer, 0);
				this.fillMaskRenderer.UpdateStore = fillMode;
			}
			IMaskRenderingSurface clipMask = null;
			// Mask bounds come from the extent held in previousVariable when CloneRegistry is
			// true, with one added to the right and bottom values; otherwise they come from the
			// parameterless BoundingBox constructor.
			BoundingBox maskBounds = this.fillMaskRenderer.previousVariable.CloneRegistry
				? new BoundingBox(this.fillMaskRenderer.previousVariable.colorHandle, this.fillMaskRenderer.previousVariable.currentContainer, this.fillMaskRenderer.previousVariable.childTimer + 1, this.fillMaskRenderer.previousVariable.firstLock + 1)
				: new BoundingBox();
			// Only the right and bottom edges are clamped to the clip rectangle; the left and top
			// edges keep the rasterized extent.
			if (!(clipCtx.versionToken.currentContainer & combine))
			{
				if (maskBounds.X2 > clipCtx.versionToken.activeContainer.X2)
				{
					maskBounds.X2 = clipCtx.versionToken.activeContainer.X2;
				}
				if (maskBounds.Y2 > clipCtx.versionToken.activeContainer.Y2)
				{
					maskBounds.Y2 = clipCtx.versionToken.activeContainer.Y2;
				}
			}
			// A degenerate box skips mask creation entirely and leaves clipMask null.
			if (maskBounds.X2 > maskBounds.X1 && maskBounds.Y2 > maskBounds.Y1)
			{
				// factory.HideMenu may supply a mask of the needed size, whose bounds are then
				// moved to maskBounds. When it returns null, a new mask is taken from the surface
				// at maskBounds and given fillValue through TestLine.
				clipMask = this.factory.HideMenu(maskBounds.Width, maskBounds.Height);
				if (clipMask == null)
				{
					clipMask = surface.RebuildActivity(maskBounds.X1, maskBounds.Y1, maskBounds.Width, maskBounds.Height);
					(clipMask as PdfRenderingSurface).TestLine(this.fillValue);
				}
				else
				{
					clipMask.MaskBounds.X1 = maskBounds.X1;
					clipMask.MaskBounds.Y1 = maskBounds.Y1;
					clipMask.MaskBounds.X2 = maskBounds.X2;
					clipMask.MaskBounds.Y2 = maskBounds.Y2;
				}
				ActivatorCollection maskRenderer = clipMask.GetMaskRenderer() as ActivatorCollection;
				// The existing mask is applied while the new one is rendered, except in the
				// widened combine case, so the new coverage is drawn through the old clip.
				if (clipCtx.versionToken.versionToken != null && (!clipCtx.versionToken.currentContainer || !combine))
				{
					clipMaskAdapter.IncreasePartition(clipCtx.versionToken.versionToken, clipCtx.versionToken.activeContainer.X1, clipCtx.versionToken.activeContainer.Y1, clipCtx.versionToken.activeContainer.Width, clipCtx.versionToken.activeContainer.Height);
					paintOptions.namesAvailable = clipMaskAdapter;
				}
				else
				{
					paintOptions.namesAvailable = null;
				}
				scanlineRenderer.HideMenu(this.fillMaskRenderer, paintOptions, maskRenderer, false, opacity);
			}
			// Records the mask and its bounds in the top context without pushing one. Callers push
			// with FreeGroup first if the clip must be undone later.
			clipCtx.versionToken.BatchBuildOutline(clipMask, maskBounds, combine);
		}

		/// <summary>
		/// Sets a rectangular clip. The rectangle, given as origin and size, is intersected with
		/// the current clip bounds. For example, 10, 10, 100, 50 against a clip of 0, 0, 80, 80
		/// gives X1, Y1, X2, Y2 of 10, 10, 80, 60. If the top context has an activeWrapper surface,
		/// its part inside the result becomes the mask; otherwise the mask is null.
		/// </summary>
		internal void ConnectDevice(int x, int y, int width, int height)
		{
			AddinSerializer clipCtx = this.componentContext.Peek();
			BoundingBox bounds = new BoundingBox(x, y, x + width, y + height);
			bounds = BoundingBox.Intersect(bounds, clipCtx.versionToken.activeContainer);
			IMaskRenderingSurface clipMask = null;
			if (clipCtx.versionToken.activeWrapper != null)
			{
				clipMask = clipCtx.versionToken.activeWrapper.Extract(bounds);
			}
			clipCtx.versionToken.BatchBuildOutline(clipMask, bounds, false);
		}

		/// <summary>
		/// Passes mask to IncreasePartition on the top context's clip state; no context is pushed.
		/// </summary>
		internal void AllocateSelection(IMaskRenderingSurface mask)
		{
			this.componentContext.Peek().versionToken.IncreasePartition(mask);
		}

		/// <summary>
		/// Draws brush over the unit square mapped by currentTransform. The brush matrix is the
		/// inverse of currentTransform combined with a scale of 1/width and 1/height of the brush
		/// image, so device pixels map back to image pixels. A 200 by 100 image uses scales of
		/// 0.005 and 0.01. When maskBrush is given, it gets its own matrix built the same way from
		/// its own size, and then ToggleNetwork is called on it.
		/// </summary>
		internal void AttachPlugin(MethodToken brush, MethodToken maskBrush, bool issMask)
		{
			PdfMatrix imageTransform = new PdfMatrix(this.currentTransform);
			imageTransform.Multiply(PdfMatrix.ScaledMatrix(1.0 / brush.ConnectDevice.Width, 1.0 / brush.ConnectDevice.Height));
			imageTransform.Invert();
			brush.ShowControl = new DockingPaneFactory(imageTransform);
			if (maskBrush != null)
			{
				PdfMatrix maskTransform = new PdfMatrix(this.currentTransform);
				maskTransform.Multiply(PdfMatrix.ScaledMatrix(1.0 / maskBrush.ConnectDevice.Width, 1.0 / maskBrush.ConnectDevice.Height));
				maskTransform.Invert();
				maskBrush.ShowControl = new DockingPaneFactory(maskTransform);
				maskBrush.ToggleNetwork();
			}
			cellStorage.ProcessTeltanex();
			strokeStorage.ProcessTeltanex();
			pathStorage.ProcessTeltanex();
			this.fillMaskRenderer.UncheckControl();
			this.pathRenderer.RebuildTreeNode(1);
			// The area covered is the path built from 0, 0, 1, 1, transformed by currentTransform.
			// The brush supplies the colour, so RemoveActivity receives 0.
			GraphicPath unitSquare = new SymbolInfo(new double[] { 0, 0, 1, 1 });
			this.pathRenderer.UncheckControl(unitSquare, this.currentTransform, false, this.pathStorage);
			AddinSerializer ctxClbk = this.componentContext.Peek();
			this.fillMaskRenderer.IncreaseBitmap(ctxClbk.versionToken.activeContainer.X1, ctxClbk.versionToken.activeContainer.Y1, ctxClbk.versionToken.activeContainer.X2, ctxClbk.versionToken.activeContainer.Y2);
			this.fillMaskRenderer.ViewDeployment(this.pathRenderer, 0);
			ActivatorCollection renderer = surface.ViewDeployment(this.contextMode);
			paintOptions.optionsPosition = renderer.RemoveActivity(0);
			renderer.currentContainer = builders[(int)ctxClbk.activeWrapper];
			if (ctxClbk.versionToken.versionToken != null)
			{
				clipMaskAdapter.IncreasePartition(ctxClbk.versionToken.versionToken, ctxClbk.versionToken.activeContainer.X1, ctxClbk.versionToken.activeContainer.Y1, ctxClbk.versionToken.activeContainer.Width, ctxClbk.versionToken.activeContainer.Height);
				paintOptions.namesAvailable = clipMaskAdapter;
			}
			else
			{
				paintOptions.namesAvailable = null;
			}
			// On a 1 by 1 target with a SolutionType brush, the first strip is averaged so that
			// every sample gives the mean colour. It reads three bytes per pixel and writes the
			// integer mean back into the same array. For example, bytes 10, 20, 30, 20, 40, 60
			// become 15, 30, 45 twice.
			if (surface.Width == 1 && surface.Height == 1 && brush is SolutionType)
			{
				byte[] pixels = (brush.ConnectDevice.ImageStream as PdfImageStream).Strips[0];
				int red = 0;
				int green = 0;
				int blue = 0;
				for (int pos = 0; pos < pixels.Length; pos += 3)
				{
					red += pixels[pos];
					green += pixels[pos + 1];
					blue += pixels[pos + 2];
				}
				red /= pixels.Length / 3;
				green /= pixels.Length / 3;
				blue /= pixels.Length / 3;
				for (int pos = 0; pos < pixels.Length; pos += 3)
				{
					pixels[pos] = (byte)red;
					pixels[pos + 1] = (byte)green;
					pixels[pos + 2] = (byte)blue;
				}
			}
			// issMask travels in firstLock for this draw only and is reset afterwards because
			// paintOptions is shared.
			paintOptions.firstLock = issMask;
			scanlineRenderer.SelectTeltanex(this.fillMaskRenderer, paintOptions, renderer, brush);
			paintOptions.firstLock = false;
		}

		/// <summary>
		/// Estimates the device size of an image drawn on the unit square. res1 is the transformed
		/// length of the edge from 0,0 to 1,0, and res2 is that of the edge from 1,0 to 1,1, each
		/// rounded to the nearest integer. A matrix scaling x by 300 and y by 150, with any
		/// translation, gives 300 and 150.
		/// </summary>
		void CopySelection(out int res1, out int res2)
		{
			double x, y;
			currentTransform.TransformPoint(0, 0, out x, out y);
			double x1, y1;
			currentTransform.TransformPoint(1, 0, out x1, out y1);
			double x2, y2;
			currentTransform.TransformPoint(1, 1, out x2, out y2);

			res1 = (int)(System.Math.Sqrt((x1 - x) * (x1 - x) + (y1 - y) * (y1 - y)) + .5);
			res2 = (int)(System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + .5);
		}

		/// <summary>
		/// Draws an opaque image with a brush chosen by scaling mode. The downscaling mode applies
		/// only when the target is no larger than the image on both axes. For a 400 by 200 image, a
		/// 300 by 100 target downscales, while a 500 by 100 target upscales. Opacity becomes a byte
		/// by rounding, so 0.5 gives 128.
		/// </summary>
		internal void JoinAssembly(PdfVisualImage im, double fillOpacity, bool issMask, PdfRendererImageOptions imgOpts)
		{
			int tgt_width, tgt_height;
			this.CopySelection(out tgt_width, out tgt_height);

			MethodToken brush = null;
			PdfRendererImageScalingMode scalingMethod = PdfRendererImageScalingMode.Bicubic;
			if (tgt_width <= im.Width && tgt_height <= im.Height)
				scalingMethod = imgOpts.OpaqueImageDownscalingMode;
			else
				scalingMethod = imgOpts.OpaqueImageUpscalingMode;

			switch (scalingMethod)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					brush = new ServerStack(im, null, (byte)(fillOpacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					brush = new SolutionType(im, null, (byte)(fillOpacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					PluginTree worldMapper = new PluginTree();
					worldMapper.CloneRegistry(new AddinEditor(), true);
					brush = new MenuStack(im, null, worldMapper, (byte)(fillOpacity * 255 + 0.5));
					break;
			}

			this.AttachPlugin(brush, null, issMask);
		}

		/// <summary>
		/// Draws an image that has a mask. A 1-bit mask gets a colour table and an 8-bit mask does
		/// not. For either depth, an interpolating brush is used when the target fits within the
		/// mask or the mask sets Interpolate; otherwise DriveInfo or NetworkStack is used. Other
		/// bit depths leave maskBrush null.
		/// </summary>
		internal void ProcessSymbol(PdfVisualImage im, double fillOpacity, bool issMask, PdfRendererImageOptions imgOpts)
		{
			int tgt_width, tgt_height;
			this.CopySelection(out tgt_width, out tgt_height);

			MethodToken brush = null;

			MethodToken maskBrush = null;
			if (im.Mask != null)
			{
				int bpc = im.Mask.BitsPerComponent;
				switch (bpc)
				{
					case 1:
						byte[] color = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

						if ((tgt_width <= im.Mask.Width && tgt_height <= im.Mask.Height) || im.Mask.Interpolate == true)
						{
							PluginTree worldMapper = new PluginTree();
							worldMapper.CloneRegistry(new AddinEditor(), true);
							maskBrush = new ToolboxFactory(im.Mask, null, worldMapper, color, (byte)(fillOpacity * 255 + 0.5));
						}
						else
							maskBrush = new DriveInfo(im.Mask, null, color, (byte)(fillOpacity * 255 + 0.5));
						break;
					case 8:
						if ((tgt_width <= im.Mask.Width && tgt_height <= im.Mask.Height) || im.Mask.Interpolate == true)
						{
							PluginTree worldMapper = new PluginTree();
							worldMapper.CloneRegistry(new AddinEditor(), true);
							maskBrush = new ServerFactory(im.Mask, null, worldMapper, (byte)(fillOpacity * 255 + 0.5));
						}
						else
							maskBrush = new NetworkStack(im.Mask, null, (byte)(fillOpacity * 255 + 0.5));
						break;
				}
			}

			// The transparent-image modes pick the main brush. Only the Bilinear and Bicubic
			// brushes receive maskBrush in their constructor, though maskBrush is passed to
			// AttachPlugin in every case.
			PdfRendererImageScalingMode scalingMethod = PdfRendererImageScalingMode.Bicubic;
			if (tgt_width <= im.Width && tgt_height <= im.Height)
				scalingMethod = imgOpts.TransparentImageDownscalingMode;
			else
				scalingMethod = imgOpts.TransparentImageUpscalingMode;

			switch (scalingMethod)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					brush = new TreeNodeTree(im, null, (byte)(fillOpacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					brush = new OptionsInfo(im, null, (byte)(fillOpacity * 255 + 0.5), maskBrush);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					PluginTree worldMapper = new PluginTree();
					worldMapper.CloneRegistry(new AddinEditor(), true);
					brush = new DockingPaneLayout(im, null, worldMapper, (byte)(fillOpacity * 255 + 0.5), maskBrush);
					break;
			}

			this.AttachPlugin(brush, maskBrush, issMask);
		}

		/// <summary>
		/// Uses the same selection as JoinAssembly, but with the indexed-image modes and no fill
		/// colour.
		/// </summary>
		internal void DisposeClient(PdfVisualImage im, double fillOpacity, bool issMask, PdfRendererImageOptions imgOpts)
		{
			int tgt_width, tgt_height;
			this.CopySelection(out tgt_width, out tgt_height);

			MethodToken brush = null;
			PdfRendererImageScalingMode scalingMethod = PdfRendererImageScalingMode.Bicubic;
			if (tgt_width <= im.Width && tgt_height <= im.Height)
				scalingMethod = imgOpts.IndexedImageDownscalingMode;
			else
				scalingMethod = imgOpts.IndexedImageUpscalingMode;

			switch (scalingMethod)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					brush = new NetworkStack(im, null, (byte)(fillOpacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					brush = new ActionLoader(im, null, (byte)(fillOpacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					PluginTree worldMapper = new PluginTree();
					worldMapper.CloneRegistry(new AddinEditor(), true);
					brush = new ServerFactory(im, null, worldMapper, (byte)(fillOpacity * 255 + 0.5));
					break;
			}

			this.AttachPlugin(brush, null, issMask);
		}

		/// <summary>
		/// Selects by the indexed-image modes, as DisposeClient does, but every brush here also
		/// takes argbFill.
		/// </summary>
		internal void FreeSelection(PdfVisualImage im, byte[] argbFill, double fillOpacity, bool issMask, PdfRendererImageOptions imgOpts)
		{
			int tgt_width, tgt_height;
			this.CopySelection(out tgt_width, out tgt_height);

			MethodToken brush = null;
			PdfRendererImageScalingMode scalingMethod = PdfRendererImageScalingMode.Bicubic;
			if (tgt_width <= im.Width && tgt_height <= im.Height)
				scalingMethod = imgOpts.IndexedImageDownscalingMode;
			else
				scalingMethod = imgOpts.IndexedImageUpscalingMode;

			switch (scalingMethod)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					brush = new DriveInfo(im, null, argbFill, (byte)(fillOpacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					brush = new PageResolver(im, null, argbFill, (byte)(fillOpacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					PluginTree worldMapper = new PluginTree();
					worldMapper.CloneRegistry(new AddinEditor(), true);
					brush = new ToolboxFactory(im, null, worldMapper, argbFill, (byte)(fillOpacity * 255 + 0.5));
					break;
			}

			this.AttachPlugin(brush, null, issMask);
		}

		/// <summary>
		/// Selects by the black-and-white image modes. Only the Bicubic case differs from
		/// FreeSelection, using FileLayout.
		/// </summary>
		internal void FormatServer(PdfVisualImage im, byte[] argbFill, double fillOpacity, bool issMask, PdfRendererImageOptions imgOpts)
		{
			int tgt_width, tgt_height;
			this.CopySelection(out tgt_width, out tgt_height);

			MethodToken brush = null;
			PdfRendererImageScalingMode scalingMethod = PdfRendererImageScalingMode.Bicubic;
			if (tgt_width <= im.Width && tgt_height <= im.Height)
				scalingMethod = imgOpts.BlackWhiteImageDownscalingMode;
			else
				scalingMethod = imgOpts.BlackWhiteImageUpscalingMode;

			switch (scalingMethod)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					brush = new DriveInfo(im, null, argbFill, (byte)(fillOpacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					brush = new PageResolver(im, null, argbFill, (byte)(fillOpacity * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					PluginTree worldMapper = new PluginTree();
					worldMapper.CloneRegistry(new AddinEditor(), true);
					brush = new FileLayout(im, null, worldMapper, argbFill, (byte)(fillOpacity * 255 + 0.5));
					break;
			}

			this.AttachPlugin(brush, null, issMask);
		}

		/// <summary>
		/// Copies all of sm, starting at its own bounds origin, to dt_x, dt_y with no mask and mode
		/// 0.
		/// </summary>
		internal void DeployProject(PdfRenderingSurface sm, int dt_x, int dt_y)
		{
			this.DeployProject(sm, sm.Bounds.X1, sm.Bounds.Y1, sm.Width, sm.Height, dt_x, dt_y, null, 0);
		}

		/// <summary>
		/// Composites the region x, y, width, height of sm at dt_x, dt_y through the renderer for
		/// contextMode. It uses the top context's blend builder and the optional mask.
		/// </summary>
		internal void DeployProject(PdfRenderingSurface sm, int x, int y, int width, int height, int dt_x, int dt_y, IMaskRenderingSurface mask, int mode)
		{
			ActivatorCollection renderer = this.surface.ViewDeployment(this.contextMode);
			AddinSerializer currCtx = this.componentContext.Peek();
			renderer.currentContainer = this.builders[(int)currCtx.activeWrapper];
			renderer.UnregisterOptions(sm, x, y, width, height, dt_x, dt_y, mask, mode);
		}

		/// <summary>
		/// Fills the current clip with a tiling pattern. Tiles are copied into an offscreen surface
		/// the size of the clip box through a fresh instance that has its own root context. That
		/// surface is then composited here at the clip origin through the current clip mask. An
		/// empty clip returns at once.
		/// </summary>
		internal void UpdateAssembly(GraphicPattern pattern, double fillOpacity)
		{
			AddinSerializer currCtx = componentContext.Peek();
			if (currCtx.versionToken.activeContainer.Width == 0 || currCtx.versionToken.activeContainer.Height == 0) return;
			BoundingBox clip_box = currCtx.versionToken.activeContainer;
			PdfRenderingSurface tile = pattern.Tile;
			// Pattern space maps to the device through savedCtm combined with pattern.Matrix; ctm
			// and currentTransform play no part here.
			PdfMatrix save_ctm = new PdfMatrix(savedCtm);
			save_ctm.Multiply(pattern.Matrix);
			bool grid_aligned;
			// Tiles are placed on an integer grid only when the bbox is exactly one step and
			// IsScaled or Is90Rotated holds for the matrix.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep
				&& (save_ctm.IsScaled() || save_ctm.Is90Rotated()))
			{
				grid_aligned = true;
			}
			else
				grid_aligned = false;
			double[] corners = save_ctm.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double fWidth = corners[2] - corners[0] ;
			double fHeight = corners[3] - corners[1] ;

			// Truncated tile size in device pixels, kept at least 1 so the grid-aligned divisions
			// below never divide by zero.
			int width = (int)(fWidth); 
			int height = (int)(fHeight); 

			if (width == 0) width = 1;
			if (height == 0) height = 1;

			PdfMatrix inv_save_ctm = new PdfMatrix(save_ctm);
			inv_save_ctm.Invert();
			// The clip box, taken back into pattern space, gives the tile index range. A tile at
			// index i spans i*XStep plus the bbox, so the range starts where a tile's right edge
			// reaches the clip. With XStep 10, a bbox from 0 to 10 and a clip from 25 to 57, iXMin
			// is floor(15/10) = 1 and iXMax is ceil(57/10) = 6.
			double[] dbox = inv_save_ctm.TransformRectangle(clip_box.X1, clip_box.Y1, clip_box.X2, clip_box.Y2);
			int iXMin = (int)System.Math.Floor((dbox[0] - pattern.Bbox[2]) / pattern.XStep);
			int iXMax = (int)System.Math.Ceiling((dbox[2] - pattern.Bbox[0]) / pattern.XStep);
			int iYMin = (int)System.Math.Floor((dbox[1] - pattern.Bbox[3]) / pattern.YStep);
			int iYMax = (int)System.Math.Ceiling((dbox[3] - pattern.Bbox[1]) / pattern.YStep);

			// Widens the range using device-space indices. C# integer division truncates toward
			// zero, so an edge left of or above the origin is moved down by one. For example, X1
			// 5, dt_x 20 and width 10 give (5-20)/10 = -1, then -2.
			if (grid_aligned)
			{
				int dt_x = (int)(save_ctm.TX + .5);
				int dt_y = (int)(save_ctm.TY + .5);

				int temp = (clip_box.X1 - dt_x) / width;
				if (clip_box.X1 < dt_x)
					temp--;
				if (temp < iXMin)
					iXMin = temp;

				temp = (clip_box.X2 - dt_x) / width;
				if (clip_box.X2 <= dt_x)
					temp--;
				if (temp > iXMax)
					iXMax = temp;

				temp = (clip_box.Y1 - dt_y) / height;
				if (clip_box.Y1 < dt_y)
					temp--;
				if (temp < iYMin)
					iYMin = temp;

				temp = (clip_box.Y2 - dt_y) / height;
				if (clip_box.Y2 <= dt_y)
					temp--;
				if (temp > iYMax)
					iYMax = temp;
			}

			// Offset of the transformed bbox corner from the translation, added to each tile
			// origin in the non-aligned loop.
			double columnAdjust = corners[0] - save_ctm.TX, rowAdjust = corners[1] - save_ctm.TY;

			// Offscreen surface the size of the clip box; tile offsets below are relative to
			// clip_box.X1 and Y1.
			PdfRenderingSurface outputImage = surface.CreateCompatibleSurface(0, 0, clip_box.Width, clip_box.Height);
			// The nested instance uses the same contextMode, fillValue and
			// scanlineRenderer.activeContainer. Its blend mode comes from its own root context,
			// not from this one.
			BuilderResolver builder = new BuilderResolver(outputImage, this.contextMode, this.fillValue, scanlineRenderer.activeContainer);

			// A nonzero ArgbFill recolours the tile's opaque pixels before any copy.
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill); 
			}

			// If the first column starts right of the clip's left edge, one more column is added
			// on the left. For example, curX 4 leaves a 4-pixel gap that the previous tile covers.
			int curX = (int)(save_ctm.TX + (iXMin * fWidth) + .5) - clip_box.X1;
			if (curX > 0)
				iXMin--;

			int curY = (int)(save_ctm.TY + (iYMin * fHeight) + .5) - clip_box.Y1;
			if (curY > 0)
				iYMin--;

			IMaskRenderingSurface mask = currCtx.versionToken.versionToken;

			if (grid_aligned)
			{
				// Each column sits at the rounded device position of TX plus i tile widths. Tiles
				// wholly left or right of the clip are skipped, and partial tiles are cropped. For
				// curX -3 and a tile 10 wide, sx is 3, dx is 0 and w is 7. A tile reaching past
				// the right edge is shortened to fit.
				for (int i = iXMin; i <= iXMax; ++i)
				{
					curX = (int)(save_ctm.TX + (i * fWidth) + .5) - clip_box.X1;
					if (curX + pattern.Tile.Bounds.Width < 0)
						continue;
					if (curX >= clip_box.Width)
						continue;
					int sx, dx, w;
					if (curX < 0)
					{
						sx = -curX;
						dx = 0;
						w = pattern.Tile.Bounds.Width + curX;
					}
					else
					{
						sx = 0;
						dx = curX;
						w = pattern.Tile.Bounds.Width;
					}
					if (dx + w > clip_box.Width)
						w = clip_box.Width - dx;
					// Rows follow the same skip and crop rules as columns, using the tile height.
					for (int j = iYMin; j <= iYMax; ++j)
					{
						curY = (int)(save_ctm.TY + (j * fHeight) + .5) - clip_box.Y1;
						if (curY + pattern.Tile.Bounds.Height < 0)
							continue;
						if (curY >= clip_box.Height)
							continue;
						int sy, dy, h;
						if (curY < 0)
						{
							sy = -curY;
							dy = 0;
							h = pattern.Tile.Bounds.Height - sy;
						}
						else
						{
							sy = 0;
							dy = curY;
							h = pattern.Tile.Bounds.Height;
						}
						if (dy + h > clip_box.Height)
							h = clip_box.Height - dy;

						builder.DeployProject(tile, sx, sy, w, h, dx, dy, null, 0);
					}
				}
			}
			else
			{
				// Without grid alignment, each tile origin i*XStep, j*YStep is transformed by
				// save_ctm on its own, shifted by the bbox corner offset and made relative to the
				// clip. It is then cropped as in the aligned case, using Tile.Width and
				// Tile.Height.
				double xPos, yPos;
				for (int i = iXMin; i <= iXMax; ++i)
				{
					for (int j = iYMin; j <= iYMax; ++j)
					{
						xPos = i * pattern.XStep;
						yPos = j * pattern.YStep;
						save_ctm.TransformPoint(ref xPos, ref yPos);
						curX = (int)(xPos + columnAdjust + .5) - clip_box.X1;
						if (curX + pattern.Tile.Width < 0)
							continue;
						if (curX >= clip_box.Width)
							continue;
						curY = (int)(yPos + rowAdjust + .5) - clip_box.Y1;
						if (curY + pattern.Tile.Height < 0)
							continue;
						if (curY >= clip_box.Height)
							continue;
						int sx, dx, w;
						if (curX < 0)
						{
							sx = -curX;
							dx = 0;
							w = pattern.Tile.Width + curX;
						}
						else
						{
							sx = 0;
							dx = curX;
							w = pattern.Tile.Width;
						}
						if (dx + w > clip_box.Width)
							w = clip_box.Width - dx;

						int sy, dy, h;
						if (curY < 0)
						{
							sy = -curY;
							dy = 0;
							h = pattern.Tile.Height + curY;
						}
						else
						{
							sy = 0;
							dy = curY;
							h = pattern.Tile.Height;
						}
						if (dy + h > clip_box.Height)
							h = clip_box.Height - dy;
						builder.DeployProject(tile, sx, sy, w, h, dx, dy, null, 0);
					}
				}
			}

			// The clip mask is adjusted by the opacity as a byte before compositing; for example,
			// 0.25 gives 64. Without a clip mask, fillOpacity has no effect in this method.
			if (mask != null)
				mask.Adjust((byte)(255 * fillOpacity + 0.5));

			// Composites the whole offscreen surface at the clip origin through mask, placing it
			// back in device coordinates.
			this.DeployProject(outputImage, 0, 0, outputImage.Width, outputImage.Height, clip_box.X1, clip_box.Y1, mask, 0);
		}

		/// <summary>
		/// Tiles a pattern as UpdateAssembly does, with three differences. The clip box is taken
		/// into pattern space from 0, 0 rather than from its X1, Y1 corner. The first-column and
		/// first-row checks and the grid-aligned positions are not made relative to clip_box.X1 and
		/// Y1. The non-aligned loop still subtracts them.
		/// </summary>
		internal void ChangeActivity(GraphicPattern pattern, double fillOpacity)
		{
			AddinSerializer currCtx = this.componentContext.Peek();
			if (currCtx.versionToken.activeContainer.Width == 0 || currCtx.versionToken.activeContainer.Height == 0) return;
			BoundingBox clip_box = currCtx.versionToken.activeContainer;
			PdfRenderingSurface tile = pattern.Tile;
			PdfMatrix save_ctm = new PdfMatrix(savedCtm);
			save_ctm.Multiply(pattern.Matrix);
			bool grid_aligned;
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep
				&& (save_ctm.IsScaled() || save_ctm.Is90Rotated()))
			{
				grid_aligned = true;
			}
			else
				grid_aligned = false;
			double[] corners = save_ctm.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double fWidth = corners[2] - corners[0];
			double fHeight = corners[3] - corners[1];

			int width = (int)(fWidth);
			int height = (int)(fHeight);

			if (width == 0) width = 1;
			if (height == 0) height = 1;

			PdfMatrix inv_save_ctm = new PdfMatrix(save_ctm);
			inv_save_ctm.Invert();
			// The pattern-space range starts at the device origin, so it covers everything from 0,
			// 0 to the clip's far corner.
			double[] dbox = inv_save_ctm.TransformRectangle(0, 0, clip_box.X2, clip_box.Y2);
			int iXMin = (int)System.Math.Floor((dbox[0] - pattern.Bbox[2]) / pattern.XStep);
			int iXMax = (int)System.Math.Ceiling((dbox[2] - pattern.Bbox[0]) / pattern.XStep);
			int iYMin = (int)System.Math.Floor((dbox[1] - pattern.Bbox[3]) / pattern.YStep);
			int iYMax = (int)System.Math.Ceiling((dbox[3] - pattern.Bbox[1]) / pattern.YStep);

			if (grid_aligned)
			{
				int dt_x = (int)(save_ctm.TX + .5);
				int dt_y = (int)(save_ctm.TY + .5);

				int temp = (clip_box.X1 - dt_x) / width;
				if (clip_box.X1 < dt_x)
					temp--;
				if (temp < iXMin)
					iXMin = temp;

				temp = (clip_box.X2 - dt_x) / width;
				if (clip_box.X2 <= dt_x)
					temp--;
				if (temp > iXMax)
					iXMax = temp;

				temp = (clip_box.Y1 - dt_y) / height;
				if (clip_box.Y1 < dt_y)
					temp--;
				if (temp < iYMin)
					iYMin = temp;

				temp = (clip_box.Y2 - dt_y) / height;
				if (clip_box.Y2 <= dt_y)
					temp--;
				if (temp > iYMax)
					iYMax = temp;
			}

			double columnAdjust = corners[0] - save_ctm.TX, rowAdjust = corners[1] - save_ctm.TY;

			PdfRenderingSurface outputImage = surface.CreateCompatibleSurface(0, 0, clip_box.Width, clip_box.Height);
			BuilderResolver builder = new BuilderResolver(outputImage, this.contextMode, this.fillValue, scanlineRenderer.activeContainer);

			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			int curX = (int)(save_ctm.TX + ((iXMin * fWidth) - 0) + .5);
			if (curX > 0)
				iXMin--;

			int curY = (int)(save_ctm.TY + ((iYMin * fHeight) - 0) + .5);
			if (curY > 0)
				iYMin--;

			IMaskRenderingSurface mask = currCtx.versionToken.versionToken;

			if (grid_aligned)
			{
				for (int i = iXMin; i <= iXMax; ++i)
				{
					curX = (int)(save_ctm.TX + (i * fWidth) - 0 + .5);
					if (curX + pattern.Tile.Bounds.Width < 0)
						continue;
					if (curX >= clip_box.Width)
						continue;
					int sx, dx, w;
					if (curX < 0)
					{
						sx = -curX;
						dx = 0;
						w = pattern.Tile.Bounds.Width + curX;
					}
					else
					{
						sx = 0;
						dx = curX;
						w = pattern.Tile.Bounds.Width;
					}
					if (dx + w > clip_box.Width)
						w = clip_box.Width - dx;
					for (int j = iYMin; j <= iYMax; ++j)
					{
						curY = (int)(save_ctm.TY + (j * fHeight) - 0 + .5);
						if (curY + pattern.Tile.Bounds.Height < 0)
							continue;
						if (curY >= clip_box.Height)
							continue;
						int sy, dy, h;
						if (curY < 0)
						{
							sy = -curY;
							dy = 0;
							h = pattern.Tile.Bounds.Height - sy;
						}
						else
						{
							sy = 0;
							dy = curY;
							h = pattern.Tile.Bounds.Height;
						}
						if (dy + h > clip_box.Height)
							h = clip_box.Height - dy;

						builder.DeployProject(tile, sx, sy, w, h, dx, dy, null, 0);
					}
				}
			}
			else
			{
				double xPos, yPos;
				for (int i = iXMin; i <= iXMax; ++i)
				{
					for (int j = iYMin; j <= iYMax; ++j)
					{
						xPos = i * pattern.XStep;
						yPos = j * pattern.YStep;
						save_ctm.TransformPoint(ref xPos, ref yPos);
						curX = (int)(xPos + columnAdjust + .5) - clip_box.X1;
						if (curX + pattern.Tile.Width < 0)
							continue;
						if (curX >= clip_box.Width)
							continue;
						curY = (int)(yPos + rowAdjust + .5) - clip_box.Y1;
						if (curY + pattern.Tile.Height < 0)
							continue;
						if (curY >= clip_box.Height)
							continue;
						int sx, dx, w;
						if (curX < 0)
						{
							sx = -curX;
							dx = 0;
							w = pattern.Tile.Width + curX;
						}
						else
						{
							sx = 0;
							dx = curX;
							w = pattern.Tile.Width;
						}
						if (dx + w > clip_box.Width)
							w = clip_box.Width - dx;

						int sy, dy, h;
						if (curY < 0)
						{
							sy = -curY;
							dy = 0;
							h = pattern.Tile.Height + curY;
						}
						else
						{
							sy = 0;
							dy = curY;
							h = pattern.Tile.Height;
						}
						if (dy + h > clip_box.Height)
							h = clip_box.Height - dy;
						builder.DeployProject(tile, sx, sy, w, h, dx, dy, null, 0);
					}
				}
			}

			if (mask != null)
				mask.Adjust((byte)(255 * fillOpacity + 0.5));

			this.DeployProject(outputImage, 0, 0, outputImage.Width, outputImage.Height, clip_box.X1, clip_box.Y1, mask, 0);
		}

		/// <summary>
		/// Drawing contexts. The root pushed by the constructor stays at the bottom because AddDisk
		/// stops at Count 1, so Peek always finds an entry.
		/// </summary>
		Stack<AddinSerializer> componentContext;
		PdfRenderingSurface surface;
		/// <summary>
		/// One builder per blend mode, indexed by the integer value of PdfBlendMode.
		/// </summary>
		ClientQueue[] builders;
		/// <summary>
		/// Shared paint options. Path and image draws set optionsPosition and namesAvailable, and
		/// sometimes firstLock, before the scanline renderer reads them.
		/// </summary>
		DialogAttribute paintOptions;
		/// <summary>
		/// A single adapter, rebound to the current clip mask before each masked draw.
		/// </summary>
		CommandType clipMaskAdapter;
		/// <summary>
		/// Each path or image draw calls ProcessTeltanex on cellStorage, strokeStorage and
		/// pathStorage before it starts.
		/// </summary>
		ComponentStack cellStorage;
		TextFileLayout rasterizerCore;
		FileStack strokeStorage;
		ConnectionQueue pathStorage;
		ViewTable pathRenderer;
		PluginSet fillMaskRenderer;
		DirectoryOptions scanlineRenderer;
		/// <summary>
		/// Supplies clip mask surfaces in ShowControl and receives surfaces released by AddDisk.
		/// </summary>
		VectorFactory factory;
		/// <summary>
		/// ctm is the base matrix, savedCtm is the base for patterns, and currentTransform is
		/// derived from ctm by GenerateTeltanex and used for drawing.
		/// </summary>
		PdfMatrix ctm;
		PdfMatrix savedCtm;
		PdfMatrix currentTransform;

		/// <summary>
		/// Builds the pipeline around surface: cellStorage feeds the rasterizer core, which feeds
		/// the fill-mask renderer, and strokeStorage feeds the path renderer. lookupTable goes to
		/// the scanline renderer; pattern fills pass scanlineRenderer.activeContainer to their
		/// nested instance.
		/// </summary>
		internal BuilderResolver(PdfRenderingSurface surface, int contextMode, int fillValue, int[] lookupTable)
		{
			this.surface = surface;
			this.contextMode = contextMode;
			this.fillValue = fillValue;

			this.currentTransform = new PdfMatrix();
			this.ctm = new PdfMatrix();
			this.savedCtm = new PdfMatrix();
			this.paintOptions = new DialogAttribute();
			this.cellStorage = new ComponentStack();
			this.rasterizerCore = new TextFileLayout(cellStorage);
			this.strokeStorage = new FileStack();
			this.pathStorage = new ConnectionQueue();
			this.pathRenderer = new ViewTable(1, strokeStorage);
			this.fillMaskRenderer = new PluginSet(rasterizerCore);
			this.scanlineRenderer = new DirectoryOptions(lookupTable);
			this.clipMaskAdapter = new CommandType();
			this.factory = new VectorFactory();
			this.componentContext = new Stack<AddinSerializer>();

			// fillValue goes to TestLine on the surface before any drawing. The root context's
			// clip rectangle and keywordsLength both start as the surface bounds.
			surface.TestLine(fillValue);
			ProjectEventArgs clipState = new ProjectEventArgs();
			clipState.keywordsLength = new BoundingBox(surface.Bounds);
			clipState.activeContainer = new BoundingBox(surface.Bounds);
			AddinSerializer rootCtx = new AddinSerializer();
			rootCtx.versionToken = clipState;
			this.componentContext.Push(rootCtx);
			// Sixteen entries indexed by blend mode; entries 0, 13, 14 and 15 are separate
			// StreamDesigner instances.
			this.builders = new ClientQueue[16];
			this.builders[0] = new StreamDesigner();
			this.builders[1] = new LineDictionary();
			this.builders[2] = new SolutionDesigner();
			this.builders[3] = new FormSet();
			this.builders[4] = new DiskAttribute();
			this.builders[5] = new ControlOptions();
			this.builders[6] = new XmlFileToken();
			this.builders[7] = new ImageConverter();
			this.builders[8] = new RegistryStream();
			this.builders[9] = new ComponentEventArgs();
			this.builders[10] = new MenuInvoker();
			this.builders[11] = new QueueFactory();
			this.builders[12] = new DiskDictionary();
			this.builders[13] = new StreamDesigner();
			this.builders[14] = new StreamDesigner();
			this.builders[15] = new StreamDesigner();
		}

	}

}
