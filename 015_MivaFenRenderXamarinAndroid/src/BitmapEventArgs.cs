/*
 * Draws paths, clips, images and tiling patterns onto one PdfRenderingSurface and keeps the
 * drawing state they share. Path-based calls reset one set of shared scratch objects, rasterize
 * through m_rasterizer into m_coverage limited to the current clip box, and hand the coverage to
 * m_compositor along with a renderer taken from the surface. A stack of SymbolStack entries holds
 * that state: each entry carries a clip state (box plus optional mask) and a blend mode that picks
 * a helper from m_renderingHelpers. PushOverrideImage and PopOverrideImage add and remove entries,
 * and every draw reads only the top one. ModifyTransform builds m_rendererMatrix, which stroke,
 * fill, clip and image drawing use. Tiling patterns are drawn with the separate backdrop matrix
 * onto a scratch surface through a nested instance, then composited back.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	#region Helper classes

	/// <summary>
	/// Owns every scratch object used in a draw, so one instance must not run two draws at once:
	/// each draw resets and refills the same buffers and m_fillSettings.
	/// </summary>
	internal class BitmapEventArgs
	{
		/// <summary>
		/// Sets up the scratch pipeline, prepares the surface, and pushes a bottom stack entry
		/// whose clip box covers the whole surface. clipRectangle goes only to the compositor.
		/// DrawTilingPattern passes m_compositor.containerToken here, so nested instances share the
		/// parent's compositor rectangle.
		/// </summary>
		internal BitmapEventArgs(PdfRenderingSurface renderingSurface, int rendererOptions, int surfaceOptions, int[] clipRectangle)
		{
			m_renderingSurface = renderingSurface;
			m_rendererOptions = rendererOptions;
			m_surfaceOptions = surfaceOptions;

			m_rendererMatrix = new PdfMatrix();
			m_renderingMatrix = new PdfMatrix();
			m_backdropRenderingMatrix = new PdfMatrix();
			// These objects are built once and wired into each other: m_edgeTable wraps
			// m_edgeBuffer, m_rasterizer writes through m_spanBuffer, and m_coverage reads
			// m_edgeTable. Each draw must reset all of them before rasterizing, or data from the
			// previous draw remains.
			m_fillSettings = new MenuItemEventArgs();
			m_edgeBuffer = new Control();
			m_edgeTable = new AssemblyHelper(m_edgeBuffer);
			m_spanBuffer = new ViewSettings();
			m_pathSegments = new PluginContext();
			m_rasterizer = new GroupInvoker(1.0, m_spanBuffer);
			m_coverage = new BuilderType(m_edgeTable);
			m_compositor = new SelectionManager(clipRectangle);
			m_clipMask = new TextFileLayout();
			m_maskCache = new WindowProvider();
			m_renderingSurfaces = new Stack<SymbolStack>();

			// Mask surfaces made in SetClipPath get the same RemoveDrive(m_surfaceOptions) call,
			// so the main surface and its masks are prepared the same way.
			renderingSurface.RemoveDrive(surfaceOptions);

			// The starting clip state sets both boxes to the full surface bounds. containerToken
			// is the box that every draw later reads as its clip limit.
			var clipState = new TemplateType();
			clipState.firstKeywords = new BoundingBox(renderingSurface.Bounds);
			clipState.containerToken = new BoundingBox(renderingSurface.Bounds);

			// This bottom entry is permanent, because PopOverrideImage never pops when only one
			// entry is left. Peek in the other methods therefore always finds an entry.
			var renderingSurfaceProvider = new SymbolStack();
			renderingSurfaceProvider.lastUserData = clipState;
			m_renderingSurfaces.Push(renderingSurfaceProvider);

			// Indexed by (int) of the top entry's blend mode in every draw, so a blend mode must
			// cast to 0..15 or the lookup throws. Slots 0, 13, 14 and 15 hold separate
			// RegistryQueue instances.
			m_renderingHelpers = new NodeEventArgs[16];
			m_renderingHelpers[0] = new RegistryQueue();
			m_renderingHelpers[1] = new ProjectAttribute();
			m_renderingHelpers[2] = new AspectTable();
			m_renderingHelpers[3] = new DatabaseDesigner();
			m_renderingHelpers[4] = new DomainOptions();
			m_renderingHelpers[5] = new FormCollection();
			m_renderingHelpers[6] = new DockingPaneTree();
			m_renderingHelpers[7] = new ControlStack();
			m_renderingHelpers[8] = new ControlDictionary();
			m_renderingHelpers[9] = new StoreLayout();
			m_renderingHelpers[10] = new ActivatorLayout();
			m_renderingHelpers[11] = new LineType();
			m_renderingHelpers[12] = new DriveStack();
			m_renderingHelpers[13] = new RegistryQueue();
			m_renderingHelpers[14] = new RegistryQueue();
			m_renderingHelpers[15] = new RegistryQueue();
		}

		/// <summary>
		/// Holds an arbitrary object for callers. No method in this class reads it.
		/// </summary>
		internal object Container
		{
			get { return m_container; }
			set { m_container = value; }
		}

		/// <summary>
		/// Returns the field itself. SetRenderingMatrix replaces the field with a new instance, so
		/// an object returned earlier does not see that change.
		/// </summary>
		internal PdfMatrix RenderingMatrix
		{
			get { return m_renderingMatrix; }
		}

		internal PdfRenderingSurface RenderingSurface
		{
			get { return m_renderingSurface; }
		}

		/// <summary>
		/// Returns the mask held by the top entry's clip state. The draw methods treat null here as
		/// "no mask clip".
		/// </summary>
		internal IMaskRenderingSurface Mask()
		{
			var renderingSurfaceProvider = m_renderingSurfaces.Peek();
			return renderingSurfaceProvider.lastUserData.lastUserData;
		}

		/// <summary>
		/// Rebuilds m_rendererMatrix from m_renderingMatrix and then multiplies by transform.
		/// m_renderingMatrix itself is left unchanged, so calling this twice with the same
		/// transform gives the same result rather than compounding it.
		/// </summary>
		internal void ModifyTransform(PdfMatrix transform)
		{
			m_rendererMatrix.UpdateFrom(m_renderingMatrix);
			m_rendererMatrix.Multiply(transform);
		}

		/// <summary>
		/// Stores a new instance, so later changes by the caller to its own matrix do not reach
		/// this object. m_rendererMatrix picks up the change only on the next ModifyTransform.
		/// </summary>
		internal void SetRenderingMatrix(PdfMatrix matrix)
		{
			m_renderingMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Only DrawTilingPattern and DrawTilingPatternFromOrigin read this matrix, as the base to
		/// which they add the pattern matrix.
		/// </summary>
		internal void SetBackdropRenderingMatrix(PdfMatrix matrix)
		{
			m_backdropRenderingMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Reports the top entry's clip box in device pixels, with width and height taken from the
		/// box, not from the surface.
		/// </summary>
		internal void GetCurrentMaskBoundingBox(ref int x, ref int y, ref int width, ref int height)
		{
			var renderingSurfaceProvider = m_renderingSurfaces.Peek();

			x = renderingSurfaceProvider.lastUserData.containerToken.X1;
			y = renderingSurfaceProvider.lastUserData.containerToken.Y1;
			width = renderingSurfaceProvider.lastUserData.containerToken.Width;
			height = renderingSurfaceProvider.lastUserData.containerToken.Height;
		}

		/// <summary>
		/// Clears the whole surface directly, ignoring the clip box, the mask and the blend mode.
		/// </summary>
		internal void Clear(byte alpha, byte red, byte green, byte blue)
		{
			m_renderingSurface.Clear(alpha, red, green, blue);
		}

		/// <summary>
		/// The new entry is built from the current top, so it starts with that entry's state. It is
		/// tagged with overrideImageKey so PopOverrideImage can unwind back to it.
		/// </summary>
		internal void PushOverrideImage(string overrideImageKey)
		{
			var renderingSurfaceProvider = new SymbolStack(m_renderingSurfaces.Peek());
			renderingSurfaceProvider.containerToken = overrideImageKey;

			m_renderingSurfaces.Push(renderingSurfaceProvider);
		}

		/// <summary>
		/// Despite the name, nothing is pushed: the blend mode of the current top entry is
		/// overwritten. A later PopOverrideImage that removes this entry also drops the setting.
		/// </summary>
		internal void PushBlendMode(PdfBlendMode blendMode)
		{
			var renderingSurfaceProvider = m_renderingSurfaces.Peek();
			renderingSurfaceProvider.lockHeader = blendMode;
		}

		internal PdfBlendMode GetBlendMode()
		{
			var renderingSurfaceProvider = m_renderingSurfaces.Peek();
			return renderingSurfaceProvider.lockHeader;
		}

		/// <summary>
		/// Pops entries but always keeps the bottom one. A null key pops exactly one entry. A key
		/// pops until an entry with that key (string value equality) has been removed, or until one
		/// entry is left, so an unknown key unwinds everything above the bottom. Only the last
		/// popped entry's clip surface is released.
		/// </summary>
		internal void PopOverrideImage(string overrideImageKey)
		{
			if (m_renderingSurfaces.Count > 1)
			{
				SymbolStack renderingSurfaceProvider;

				if (overrideImageKey == null)
				{
					renderingSurfaceProvider = m_renderingSurfaces.Pop();
				}
				else
				{
					renderingSurfaceProvider = m_renderingSurfaces.Pop();

					while (renderingSurfaceProvider.containerToken != overrideImageKey && (m_renderingSurfaces.Count > 1))
					{
						renderingSurfaceProvider = m_renderingSurfaces.Pop();
					}
				}

				// lockHeader on the clip state is a surface, unlike the blend-mode lockHeader on
				// the stack entry itself.
				if (renderingSurfaceProvider.lastUserData.lockHeader != null)
				{
					// The surface is released only when no remaining top entry still refers to it:
					// either the stack is back to its bottom entry, or the new top holds a
					// different surface. It is cleared and given to m_maskCache, which SetClipPath
					// asks for reusable masks.
					if (m_renderingSurfaces.Count == 1 || renderingSurfaceProvider.lastUserData.lockHeader != m_renderingSurfaces.Peek().lastUserData.lockHeader)
					{
						(renderingSurfaceProvider.lastUserData.lockHeader as PdfRenderingSurface).Clear(0);
						m_maskCache.ChangeAssistant(renderingSurfaceProvider.lastUserData.lockHeader);
					}
				}
			}
		}

		/// <summary>
		/// Strokes path with m_rendererMatrix into the current clip box. The stroke code returns an
		/// opacity, which is used as the compositing opacity.
		/// </summary>
		internal void StrokePath(GraphicPath path, StrokeContext strokeContext, bool strokeAdjustment, byte[] argb)
		{
			m_edgeBuffer.DisconnectPage();
			m_spanBuffer.DisconnectPage();
			m_pathSegments.DisconnectPage();
			m_coverage.RebuildNetwork();

			// The scale given to QuoteForm is at least 1: an expansion of 0.5 becomes 1.0, while
			// 2.5 stays 2.5.
			var scale = m_rendererMatrix.Expansion;
			if (scale < 1.0)
			{
				scale = 1.0;
			}

			m_rasterizer.QuoteForm(scale);
			m_rasterizer.Rebuild(path, false, m_pathSegments);

			var renderingSurfaceProvider = m_renderingSurfaces.Peek();
			var bounds = renderingSurfaceProvider.lastUserData.containerToken;
			// Coverage is limited to the top entry's clip box, so nothing outside it is written.
			m_coverage.DisconnectPartition(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);

			// This opacity feeds only the final CopyClient call.
			double opacity = m_coverage.DeleteActivity(m_rasterizer, strokeContext, m_rendererMatrix, 1.0, false, strokeAdjustment);

			// argb i.e. alpha red green blue
			var color = (argb[3] << 24) + (argb[0] << 16) + (argb[1] << 8) + argb[2];

			// The blend helper must be set on the renderer for every draw, because the top entry's
			// blend mode can change between calls.
			MenuItemOptions renderer = m_renderingSurface.FormatMenu(m_rendererOptions);
			m_fillSettings.childWindow = renderer.AttachView(color);
			renderer.nextColor = m_renderingHelpers[(int) renderingSurfaceProvider.lockHeader];

			// m_fillSettings is shared by all draws, so cancelMap is set every time, either to a
			// copy of the current mask aligned to the clip box or to null. Otherwise a previous
			// draw's mask would remain.
			if (renderingSurfaceProvider.lastUserData.lastUserData != null)
			{
				m_clipMask.CloneImage(renderingSurfaceProvider.lastUserData.lastUserData, bounds.X1, bounds.Y1, bounds.Width, bounds.Height);
				m_fillSettings.cancelMap = m_clipMask;
			}
			else
			{
				m_fillSettings.cancelMap = null;
			}

			m_compositor.CopyClient(m_coverage, m_fillSettings, renderer, false, opacity);
		}

		/// <summary>
		/// Fills path with m_rendererMatrix under fillMode. Unlike StrokePath it passes the matrix
		/// to the rasterizer and composites at full opacity.
		/// </summary>
		internal void FillPath(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] argb)
		{
			m_edgeBuffer.DisconnectPage();
			m_spanBuffer.DisconnectPage();
			m_pathSegments.DisconnectPage();
			m_coverage.RebuildNetwork();

			m_rasterizer.QuoteForm(1.0);
			m_rasterizer.DisconnectPartition(path, m_rendererMatrix, true, m_pathSegments);

			var renderingSurfaceProvider = m_renderingSurfaces.Peek();
			var bounds = renderingSurfaceProvider.lastUserData.containerToken;
			m_coverage.DisconnectPartition(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			m_coverage.BatchBuildSelection(m_rasterizer, 0);
			// The fill rule is stored on m_coverage after the selection is built and before
			// compositing.
			m_coverage.NavigateAssembly = fillMode;

			// argb i.e. alpha red green blue
			var color = (argb[3] << 24) + (argb[0] << 16) + (argb[1] << 8) + argb[2];

			MenuItemOptions renderer = m_renderingSurface.FormatMenu(m_rendererOptions);
			// argb packs the same way as in StrokePath: index 3 becomes the top byte, then indices
			// 0, 1 and 2.
			m_fillSettings.childWindow = renderer.AttachView(color);
			// The antialias flag is set only for this call.
			m_fillSettings.managerHandle = antialias;
			renderer.nextColor = m_renderingHelpers[(int) renderingSurfaceProvider.lockHeader];

			if (renderingSurfaceProvider.lastUserData.lastUserData != null)
			{
				m_clipMask.CloneImage(renderingSurfaceProvider.lastUserData.lastUserData, bounds.X1, bounds.Y1, bounds.Width, bounds.Height);
				m_fillSettings.cancelMap = m_clipMask;
			}
			else
			{
				m_fillSettings.cancelMap = null;
			}

			m_compositor.CopyClient(m_coverage, m_fillSettings, renderer, false, 1.0);
			// Reset afterwards so StrokePath, which never sets the flag, does not inherit a true
			// value from a previous fill.
			m_fillSettings.managerHandle = false;
		}

		/// <summary>
		/// Rasterizes path (stroked when strokeContext is set, otherwise filled) into a new mask
		/// sized to its coverage, then stores the mask and box on the top entry's clip state. With
		/// accumulateClip, and when the clip state's nextColor is true, the current clip box and
		/// mask are not used to limit the result.
		/// </summary>
		internal void SetClipPath(GraphicPath path, StrokeContext strokeContext, PdfFillMode fillMode, bool accumulateClip)
		{
			m_edgeBuffer.DisconnectPage();
			m_spanBuffer.DisconnectPage();
			m_pathSegments.DisconnectPage();
			m_coverage.RebuildNetwork();

			m_rasterizer.QuoteForm(1.0);

			if (strokeContext != null)
			{
				// For a stroke, the path goes in with a fresh matrix, and m_rendererMatrix is
				// applied later in DeleteActivity. For a fill, the matrix is applied here.
				m_rasterizer.DisconnectPartition(path, new PdfMatrix(), false, m_pathSegments);
			}
			else
			{
				m_rasterizer.DisconnectPartition(path, m_rendererMatrix, true, m_pathSegments);
			}

			var renderingSurfaceProvider = m_renderingSurfaces.Peek();
			var clipState = renderingSurfaceProvider.lastUserData;

			// Both operands are bool, so & gives the same result as &&, just without
			// short-circuiting.
			if (clipState.nextColor & accumulateClip)
			{
				// Bounds this wide leave the coverage effectively unclipped.
				m_coverage.DisconnectPartition(-999999.0, -999999.0, 999999.0, 999999.0);
			}
			else
			{
				m_coverage.DisconnectPartition(clipState.containerToken.X1, clipState.containerToken.Y1, clipState.containerToken.X2, clipState.containerToken.Y2);
			}

			double opacity = 1.0;

			if (strokeContext != null)
			{
				// The stroke scale comes from M11, or from M12 when M11 is below 0.0001. For a 90
				// degree rotation scaled by 2, M11 is 0 and M12 is 2, so 2 is used.
				double scale = m_rendererMatrix.M11;
				if (scale < 0.0001)
				{
					scale = m_rendererMatrix.M12;
				}

				opacity = m_coverage.DeleteActivity(m_rasterizer, strokeContext, m_rendererMatrix, scale, false, false);
			}
			else
			{
				m_coverage.BatchBuildSelection(m_rasterizer, 0);
				m_coverage.NavigateAssembly = fillMode;
			}

			IMaskRenderingSurface mask = null;

			// When SplitPage is set, the box is built from the coverage's four values with one
			// added to the last two. For values 10, 20, 49 and 59 the box runs from 10,20 to
			// 50,60, which is 40 by 40. Otherwise the box is empty.
			var coverageBounds = m_coverage.uriToken;
			var controlRectangle = coverageBounds.SplitPage
				? new BoundingBox(coverageBounds.previousQuery, coverageBounds.nextColor, coverageBounds.parentGenerator + 1, coverageBounds.managerHandle + 1)
				: new BoundingBox();

			// Only the right and bottom edges are trimmed to the clip box here. In the
			// accumulating case the box is left as the coverage reports it.
			if (!(clipState.nextColor & accumulateClip))
			{
				if (controlRectangle.X2 > clipState.containerToken.X2)
				{
					controlRectangle.X2 = clipState.containerToken.X2;
				}
				if (controlRectangle.Y2 > clipState.containerToken.Y2)
				{
					controlRectangle.Y2 = clipState.containerToken.Y2;
				}
			}

			// An empty box skips mask creation entirely. DisconnectServer then receives a null
			// mask together with the empty box.
			if (controlRectangle.X2 > controlRectangle.X1 && controlRectangle.Y2 > controlRectangle.Y1)
			{
				// A cached mask of the same size is reused when available. Otherwise a new surface
				// is cut from the main surface at the box and prepared with the same surface
				// options.
				mask = m_maskCache.CopyClient(controlRectangle.Width, controlRectangle.Height);
				if (mask == null)
				{
					mask = m_renderingSurface.CopyDisk(controlRectangle.X1, controlRectangle.Y1, controlRectangle.Width, controlRectangle.Height);
					(mask as PdfRenderingSurface).RemoveDrive(m_surfaceOptions);
				}
				else
				{
					// A reused mask keeps its pixels' size but takes the new position, so its
					// bounds are rewritten to this box.
					mask.MaskBounds.X1 = controlRectangle.X1;
					mask.MaskBounds.Y1 = controlRectangle.Y1;
					mask.MaskBounds.X2 = controlRectangle.X2;
					mask.MaskBounds.Y2 = controlRectangle.Y2;
				}

				var maskRenderer = mask.GetMaskRenderer() as MenuItemOptions;

				// The existing clip mask limits the new mask's coverage unless this is an
				// accumulating call on an accumulating clip state.
				if (clipState.lastUserData != null && (!clipState.nextColor || !accumulateClip))
				{
					m_clipMask.CloneImage(clipState.lastUserData, clipState.containerToken.X1, clipState.containerToken.Y1, clipState.containerToken.Width, clipState.containerToken.Height);
					m_fillSettings.cancelMap = m_clipMask;
				}
				else
				{
					m_fillSettings.cancelMap = null;
				}

				m_compositor.CopyClient(m_coverage, m_fillSettings, maskRenderer, false, opacity);
			}

			// Runs even when no mask was made, so the clip state always takes the new box.
			clipState.DisconnectServer(mask, controlRectangle, accumulateClip);
		}

		/// <summary>
		/// Sets a rectangular clip inside the current one. For example, x 10, y 10, width 100,
		/// height 50 against a clip box of 0,0 to 80,200 gives 10,10 to 80,60 after the
		/// intersection.
		/// </summary>
		internal void SetClip(int x, int y, int width, int height)
		{
			var renderingSurfaceProvider = m_renderingSurfaces.Peek();

			var clipRectangle = new BoundingBox(x, y, x + width, y + height);
			clipRectangle = BoundingBox.Intersect(clipRectangle, renderingSurfaceProvider.lastUserData.containerToken);

			IMaskRenderingSurface mask = null;
			// When the clip state holds a mask surface, the part under the new box is taken from
			// it, so an existing mask still applies inside the narrower rectangle.
			if (renderingSurfaceProvider.lastUserData.lockHeader != null)
			{
				mask = renderingSurfaceProvider.lastUserData.lockHeader.Extract(clipRectangle);
			}

			renderingSurfaceProvider.lastUserData.DisconnectServer(mask, clipRectangle, false);
		}

		/// <summary>
		/// Hands mask to the top clip state's CloneImage. The box is not changed here.
		/// </summary>
		internal void ProcessImage(IMaskRenderingSurface mask)
		{
			var renderingSurfaceProvider = m_renderingSurfaces.Peek();

			renderingSurfaceProvider.lastUserData.CloneImage(mask);
		}

		/// <summary>
		/// Draws an image as the unit square under m_rendererMatrix. Every Draw*Image method ends
		/// here with an image source it has built. An optional soft mask source gets its own
		/// transform the same way.
		/// </summary>
		internal void DrawImage(ProjectStream imageData, ProjectStream maskImageData, bool antialias)
		{
			var transform = new PdfMatrix(m_rendererMatrix);
			// The image's pixel size goes in as a 1/width, 1/height scale (0.005 and 0.01 for a
			// 200 by 100 image). The combined matrix is then inverted before it is given to the
			// source.
			transform.Multiply(PdfMatrix.ScaledMatrix(1.0 / imageData.CloneTreeNode.Width, 1.0 / imageData.CloneTreeNode.Height));
			transform.Invert();

			imageData.UnregisterSymbol = new TemplateDictionary(transform);

			if (maskImageData != null)
			{
				var maskTransform = new PdfMatrix(m_rendererMatrix);
				maskTransform.Multiply(PdfMatrix.ScaledMatrix(1.0 / maskImageData.CloneTreeNode.Width, 1.0 / maskImageData.CloneTreeNode.Height));
				maskTransform.Invert();

				maskImageData.UnregisterSymbol = new TemplateDictionary(maskTransform);
				maskImageData.SearchDisk();
			}

			m_edgeBuffer.DisconnectPage();
			m_spanBuffer.DisconnectPage();
			m_pathSegments.DisconnectPage();
			m_coverage.RebuildNetwork();

			m_rasterizer.QuoteForm(1.0);

			// The unit square from 0,0 to 1,1, rasterized through m_rendererMatrix, gives the
			// device area the image covers, limited to the clip box.
			GraphicPath unitSquare = new MemoryLoader(new double[] { 0, 0, 1, 1 });
			m_rasterizer.DisconnectPartition(unitSquare, m_rendererMatrix, false, m_pathSegments);

			var renderingSurfaceProvider = m_renderingSurfaces.Peek();
			var bounds = renderingSurfaceProvider.lastUserData.containerToken;
			m_coverage.DisconnectPartition(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			m_coverage.BatchBuildSelection(m_rasterizer, 0);

			MenuItemOptions renderer = m_renderingSurface.FormatMenu(m_rendererOptions);
			// Colour 0 is passed because the pixels come from imageData, not from a solid colour.
			m_fillSettings.childWindow = renderer.AttachView(0);
			renderer.nextColor = m_renderingHelpers[(int) renderingSurfaceProvider.lockHeader];

			if (renderingSurfaceProvider.lastUserData.lastUserData != null)
			{
				m_clipMask.CloneImage(renderingSurfaceProvider.lastUserData.lastUserData, bounds.X1, bounds.Y1, bounds.Width, bounds.Height);
				m_fillSettings.cancelMap = m_clipMask;
			}
			else
			{
				m_fillSettings.cancelMap = null;
			}

			// a single pixel surface gets the average color of the image
			if (m_renderingSurface.Width == 1 && m_renderingSurface.Height == 1 && imageData is Assembly)
			{
				PdfVisualImage visualImage = imageData.CloneTreeNode;
				byte[] pixels = (visualImage.ImageStream as PdfImageStream).Strips[0];

				int red = 0;
				int green = 0;
				int blue = 0;

				for (int index = 0; index < pixels.Length; index += 3)
				{
					red += pixels[index];
					green += pixels[index + 1];
					blue += pixels[index + 2];
				}

				red /= pixels.Length / 3;
				green /= pixels.Length / 3;
				blue /= pixels.Length / 3;

				for (int index = 0; index < pixels.Length; index += 3)
				{
					pixels[index] = (byte) red;
					pixels[index + 1] = (byte) green;
					pixels[index + 2] = (byte) blue;
				}
			}

			// Same per-call set and reset of the antialias flag as in FillPath.
			m_fillSettings.managerHandle = antialias;
			m_compositor.ChangeAssistant(m_coverage, m_fillSettings, renderer, imageData);
			m_fillSettings.managerHandle = false;
		}

		/// <summary>
		/// Measures how large the unit image square becomes on the device by transforming three of
		/// its corners and taking the edge lengths, rounded to the nearest pixel. A matrix scaling
		/// x by 2 and y by 3 maps 0,0, 1,0 and 1,1 to 0,0, 2,0 and 2,3, which gives width 2 and
		/// height 3. A rotation changes the corners but not the lengths.
		/// </summary>
		private void GetImageDeviceSize(out int width, out int height)
		{
			double x0, y0;
			m_rendererMatrix.TransformPoint(0.0, 0.0, out x0, out y0);

			double x1, y1;
			m_rendererMatrix.TransformPoint(1.0, 0.0, out x1, out y1);

			double x2, y2;
			m_rendererMatrix.TransformPoint(1.0, 1.0, out x2, out y2);

			width = (int) (Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			height = (int) (Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Picks an image source for an opaque image from the scaling options, then draws it
		/// through DrawImage.
		/// </summary>
		internal void DrawOpaqueImage(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize(out width, out height);

			ProjectStream imageData = null;

			PdfRendererImageScalingMode scalingMode;
			// The downscaling mode is used only when neither device dimension exceeds the image's.
			// A 300 by 200 image drawn at 150 by 400 uses the upscaling mode because its height
			// grows.
			if (width <= image.Width && height <= image.Height)
			{
				scalingMode = options.OpaqueImageDownscalingMode;
			}
			else
			{
				scalingMode = options.OpaqueImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// Opacity becomes a rounded byte: 0.5 gives 128, 1.0 gives 255.
					imageData = new ActivatorScope(image, null, (byte) (opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageData = new Assembly(image, null, (byte) (opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
				{
					// The Bicubic sources in this class all use a DiskScope set up the same way
					// before they are constructed.
					var filter = new DiskScope();
					filter.RebuildAspect(new DatabaseType(), true);
					imageData = new IconFactory(image, null, filter, (byte) (opacity * 255.0 + 0.5));
					break;
				}
			}

			DrawImage(imageData, null, antialias);
		}

		/// <summary>
		/// Builds a mask source from image.Mask first, then an image source. The mask goes into the
		/// Bilinear and Bicubic sources and is also passed to DrawImage as the separate mask.
		/// </summary>
		internal void DrawTransparentImage(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize(out width, out height);

			ProjectStream imageData = null;
			ProjectStream maskImageData = null;

			if (image.Mask != null)
			{
				// Only masks with 1 or 8 bits per component get a mask source. Any other depth
				// leaves maskImageData null.
				switch (image.Mask.BitsPerComponent)
				{
					case 1:
					{
						byte[] palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
						// The mask is filtered when it is shrunk on the device or asks for
						// interpolation. Otherwise it is sampled unfiltered.
						if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
						{
							var filter = new DiskScope();
							filter.RebuildAspect(new DatabaseType(), true);
							maskImageData = new StoreHelper(image.Mask, null, filter, palette, (byte) (opacity * 255.0 + 0.5));
						}
						else
						{
							// The same 1-bit mask source type, ContextResolver, is used for
							// low-bit and black-and-white images below.
							maskImageData = new ContextResolver(image.Mask, null, palette, (byte) (opacity * 255.0 + 0.5));
						}
						break;
					}
					case 8:
					{
						if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
						{
							var filter = new DiskScope();
							filter.RebuildAspect(new DatabaseType(), true);
							maskImageData = new QueueSite(image.Mask, null, filter, (byte) (opacity * 255.0 + 0.5));
						}
						else
						{
							maskImageData = new DockingPaneManager(image.Mask, null, (byte) (opacity * 255.0 + 0.5));
						}
						break;
					}
				}
			}

			// The opacity is applied to both the mask source and the image source.
			PdfRendererImageScalingMode scalingMode;
			if (width <= image.Width && height <= image.Height)
			{
				scalingMode = options.TransparentImageDownscalingMode;
			}
			else
			{
				scalingMode = options.TransparentImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// This source type does not receive maskImageData, although DrawImage still
					// gets the mask.
					imageData = new QueueResolver(image, null, (byte) (opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageData = new AssistantList(image, null, (byte) (opacity * 255.0 + 0.5), maskImageData);
					break;
				case PdfRendererImageScalingMode.Bicubic:
				{
					var filter = new DiskScope();
					filter.RebuildAspect(new DatabaseType(), true);
					imageData = new DriveDictionary(image, null, filter, (byte) (opacity * 255.0 + 0.5), maskImageData);
					break;
				}
			}

			DrawImage(imageData, maskImageData, antialias);
		}

		/// <summary>
		/// Same selection as DrawOpaqueImage, but using the indexed-image scaling options and
		/// source types.
		/// </summary>
		internal void DrawIndexedImage(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize(out width, out height);

			ProjectStream imageData = null;

			PdfRendererImageScalingMode scalingMode;
			if (width <= image.Width && height <= image.Height)
			{
				scalingMode = options.IndexedImageDownscalingMode;
			}
			else
			{
				scalingMode = options.IndexedImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					imageData = new DockingPaneManager(image, null, (byte) (opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageData = new SelectionAttribute(image, null, (byte) (opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
				{
					var filter = new DiskScope();
					filter.RebuildAspect(new DatabaseType(), true);
					imageData = new QueueSite(image, null, filter, (byte) (opacity * 255.0 + 0.5));
					break;
				}
			}

			DrawImage(imageData, null, antialias);
		}

		/// <summary>
		/// Uses the indexed-image scaling options, as DrawIndexedImage does, but takes the caller's
		/// palette.
		/// </summary>
		internal void DrawLowBitIndexedImage(PdfVisualImage image, byte[] palette, double opacity, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize(out width, out height);

			ProjectStream imageData = null;

			PdfRendererImageScalingMode scalingMode;
			if (width <= image.Width && height <= image.Height)
			{
				scalingMode = options.IndexedImageDownscalingMode;
			}
			else
			{
				scalingMode = options.IndexedImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					imageData = new ContextResolver(image, null, palette, (byte) (opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageData = new PaneSerializer(image, null, palette, (byte) (opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
				{
					var filter = new DiskScope();
					filter.RebuildAspect(new DatabaseType(), true);
					imageData = new StoreHelper(image, null, filter, palette, (byte) (opacity * 255.0 + 0.5));
					break;
				}
			}

			DrawImage(imageData, null, antialias);
		}

		/// <summary>
		/// Uses the same NearestNeighbour and Bilinear source types as DrawLowBitIndexedImage, but
		/// has its own scaling options and a different Bicubic source type.
		/// </summary>
		internal void DrawBlackWhiteImage(PdfVisualImage image, byte[] palette, double opacity, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize(out width, out height);

			ProjectStream imageData = null;

			PdfRendererImageScalingMode scalingMode;
			if (width <= image.Width && height <= image.Height)
			{
				scalingMode = options.BlackWhiteImageDownscalingMode;
			}
			else
			{
				scalingMode = options.BlackWhiteImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					imageData = new ContextResolver(image, null, palette, (byte) (opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageData = new PaneSerializer(image, null, palette, (byte) (opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
				{
					var filter = new DiskScope();
					filter.RebuildAspect(new DatabaseType(), true);
					imageData = new XmlFileFactory(image, null, filter, palette, (byte) (opacity * 255.0 + 0.5));
					break;
				}
			}

			DrawImage(imageData, null, antialias);
		}

		/// <summary>
		/// Copies the whole source surface, starting at its bounds origin, with no mask and flags
		/// 0.
		/// </summary>
		internal void DrawSurface(PdfRenderingSurface renderingSurface, int destinationX, int destinationY)
		{
			DrawSurface(renderingSurface, renderingSurface.Bounds.X1, renderingSurface.Bounds.Y1, renderingSurface.Width, renderingSurface.Height, destinationX, destinationY, null, 0);
		}

		/// <summary>
		/// Copies a region of renderingSurface through the renderer. From the top entry only the
		/// blend mode is applied here: the clip box and clip mask are not consulted, so any masking
		/// comes from the mask argument.
		/// </summary>
		internal void DrawSurface(PdfRenderingSurface renderingSurface, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int flags)
		{
			MenuItemOptions renderer = m_renderingSurface.FormatMenu(m_rendererOptions);

			var renderingSurfaceProvider = m_renderingSurfaces.Peek();
			renderer.nextColor = m_renderingHelpers[(int) renderingSurfaceProvider.lockHeader];

			renderer.ResolveReference(renderingSurface, sourceX, sourceY, width, height, destinationX, destinationY, mask, flags);
		}

		/// <summary>
		/// Fills the current clip box with a tiling pattern. Tiles are drawn onto a scratch surface
		/// the size of the clip box, which is then composited at the clip box position through the
		/// current clip mask. Returns early when the clip box has zero width or height.
		/// </summary>
		internal void DrawTilingPattern(GraphicPattern pattern, double opacity)
		{
			var renderingSurfaceProvider = m_renderingSurfaces.Peek();

			if ((renderingSurfaceProvider.lastUserData.containerToken.Width == 0) || (renderingSurfaceProvider.lastUserData.containerToken.Height == 0))
			{
				return;
			}

			BoundingBox maskBoundingRectangle = renderingSurfaceProvider.lastUserData.containerToken;
			PdfRenderingSurface tile = pattern.Tile;

			var renderingMatrix = new PdfMatrix(m_backdropRenderingMatrix);
			renderingMatrix.Multiply(pattern.Matrix);

			// The fast path applies when the pattern's box starts at 0,0 and equals one step, and
			// the matrix is only scaled or rotated by 90 degrees. Tiles then lie on a regular
			// device grid, so each position can come from the matrix offset plus a multiple of the
			// tile size.
			bool fastRendering =
				(pattern.Bbox[0] == 0) &&
				(pattern.Bbox[1] == 0) &&
				(pattern.Bbox[2] == pattern.XStep) &&
				(pattern.Bbox[3] == pattern.YStep) &&
				(renderingMatrix.IsScaled() || renderingMatrix.Is90Rotated());

			// The tile's device size comes from the transformed pattern box. The integer sizes are
			// forced to at least 1 so the grid divisions below never divide by zero.
			double[] controlRectangle = renderingMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double tileWidth = controlRectangle[2] - controlRectangle[0];
			double tileHeight = controlRectangle[3] - controlRectangle[1];

			int tileWidthI = (int) tileWidth;
			int tileHeightI = (int) tileHeight;

			if (tileWidthI == 0)
			{
				tileWidthI = 1;
			}

			if (tileHeightI == 0)
			{
				tileHeightI = 1;
			}

			var invertedMatrix = new PdfMatrix(renderingMatrix);
			invertedMatrix.Invert();

			// The clip box is mapped back into pattern space to find which columns and rows can
			// touch it. With that space spanning -5 to 35 in x, a box of 0 to 10 and XStep 10, the
			// columns run from floor(-15/10) = -2 to ceil(35/10) = 4.
			double[] patternBounds = invertedMatrix.TransformRectangle(maskBoundingRectangle.X1, maskBoundingRectangle.Y1, maskBoundingRectangle.X2, maskBoundingRectangle.Y2);

			int fromColumn = (int) Math.Floor((patternBounds[0] - pattern.Bbox[2]) / pattern.XStep);
			int toColumn = (int) Math.Ceiling((patternBounds[2] - pattern.Bbox[0]) / pattern.XStep);
			int fromRow = (int) Math.Floor((patternBounds[1] - pattern.Bbox[3]) / pattern.YStep);
			int toRow = (int) Math.Ceiling((patternBounds[3] - pattern.Bbox[1]) / pattern.YStep);

			if (fastRendering)
			{
				int xOrigin = (int) (renderingMatrix.TX + 0.5);
				int yOrigin = (int) (renderingMatrix.TY + 0.5);

				// C# integer division truncates toward zero, so the column is decremented when X1
				// is left of the origin to round down instead. For X1 0, origin 25 and tile width
				// 10, -25/10 gives -2 and then -3. The device grid can only widen the range.
				int firstColumn = (maskBoundingRectangle.X1 - xOrigin) / tileWidthI;
				if (maskBoundingRectangle.X1 < xOrigin)
				{
					firstColumn--;
				}
				if (firstColumn < fromColumn)
				{
					fromColumn = firstColumn;
				}

				int lastColumn = (maskBoundingRectangle.X2 - xOrigin) / tileWidthI;
				// The same rounding on the right edge. Here the test is <= because X2 is an
				// exclusive edge.
				if (maskBoundingRectangle.X2 <= xOrigin)
				{
					lastColumn--;
				}
				if (lastColumn > toColumn)
				{
					toColumn = lastColumn;
				}

				int firstRow = (maskBoundingRectangle.Y1 - yOrigin) / tileHeightI;
				if (maskBoundingRectangle.Y1 < yOrigin)
				{
					firstRow--;
				}
				if (firstRow < fromRow)
				{
					fromRow = firstRow;
				}

				int lastRow = (maskBoundingRectangle.Y2 - yOrigin) / tileHeightI;
				if (maskBoundingRectangle.Y2 <= yOrigin)
				{
					lastRow--;
				}
				if (lastRow > toRow)
				{
					toRow = lastRow;
				}
			}

			double xOffset = controlRectangle[0] - renderingMatrix.TX;
			double yOffset = controlRectangle[1] - renderingMatrix.TY;

			// The scratch surface is clip-box sized with its origin at 0,0, so tile positions
			// below are made relative to the clip box's left and top.
			PdfRenderingSurface maskBoundingRenderer = m_renderingSurface.CreateCompatibleSurface(0, 0, maskBoundingRectangle.Width, maskBoundingRectangle.Height);
			var maskRenderer = new BitmapEventArgs(maskBoundingRenderer, m_rendererOptions, m_surfaceOptions, m_compositor.containerToken);

			// A non-zero ArgbFill recolours the opaque pixels of the pattern's own tile, so the
			// change stays on pattern.Tile after this call.
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// If the first column starts right of the clip box's left edge, one more column is
			// added on the left so no gap remains. The same applies to rows below.
			int xPoint = (int) (renderingMatrix.TX + fromColumn * tileWidth + 0.5) - maskBoundingRectangle.X1;
			if (xPoint > 0)
			{
				fromColumn--;
			}

			int yPoint = (int) (renderingMatrix.TY + fromRow * tileHeight + 0.5) - maskBoundingRectangle.Y1;
			if (yPoint > 0)
			{
				fromRow--;
			}

			IMaskRenderingSurface controlMask = renderingSurfaceProvider.lastUserData.lastUserData;

			int sourceX, sourceY, destinationX, destinationY, width, height;

			if (fastRendering)
			{
				for (int column = fromColumn; column <= toColumn; column++)
				{
					xPoint = (int) (renderingMatrix.TX + column * tileWidth + 0.5) - maskBoundingRectangle.X1;
					// Tiles lying wholly left or right of the scratch surface are skipped. For one
					// that is partly off the left, the hidden part is cut from the source: with
					// xPoint -4 and a tile 10 wide, the copy is source x 4, destination 0, width
					// 6.
					if (xPoint + pattern.Tile.Bounds.Width >= 0 && xPoint < maskBoundingRectangle.Width)
					{
						if (xPoint < 0)
						{
							sourceX = -xPoint;
							destinationX = 0;
							width = pattern.Tile.Bounds.Width + xPoint;
						}
						else
						{
							sourceX = 0;
							destinationX = xPoint;
							width = pattern.Tile.Bounds.Width;
						}

						// The right side is clamped to the scratch surface: destination 95 with
						// width 10 on a surface 100 wide leaves width 5.
						if (destinationX + width > maskBoundingRectangle.Width)
						{
							width = maskBoundingRectangle.Width - destinationX;
						}

						for (int row = fromRow; row <= toRow; row++)
						{
							yPoint = (int) (renderingMatrix.TY + row * tileHeight + 0.5) - maskBoundingRectangle.Y1;
							if (yPoint + pattern.Tile.Bounds.Height >= 0 && yPoint < maskBoundingRectangle.Height)
							{
								if (yPoint < 0)
								{
									sourceY = -yPoint;
									destinationY = 0;
									height = pattern.Tile.Bounds.Height - sourceY;
								}
								else
								{
									sourceY = 0;
									destinationY = yPoint;
									height = pattern.Tile.Bounds.Height;
								}

								if (destinationY + height > maskBoundingRectangle.Height)
								{
									height = maskBoundingRectangle.Height - destinationY;
								}

								maskRenderer.DrawSurface(tile, sourceX, sourceY, width, height, destinationX, destinationY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				// The general path transforms each tile's origin separately. xOffset and yOffset
				// shift it from the matrix origin to the corner of the transformed box. Here the
				// tile size comes from Tile.Width and Tile.Height rather than from Tile.Bounds.
				for (int column = fromColumn; column <= toColumn; column++)
				{
					for (int row = fromRow; row <= toRow; row++)
					{
						double tileX = column * pattern.XStep;
						double tileY = row * pattern.YStep;
						renderingMatrix.TransformPoint(ref tileX, ref tileY);

						xPoint = (int) (tileX + xOffset + 0.5) - maskBoundingRectangle.X1;
						if (xPoint + pattern.Tile.Width >= 0 && xPoint < maskBoundingRectangle.Width)
						{
							yPoint = (int) (tileY + yOffset + 0.5) - maskBoundingRectangle.Y1;
							if (yPoint + pattern.Tile.Height >= 0 && yPoint < maskBoundingRectangle.Height)
							{
								if (xPoint < 0)
								{
									sourceX = -xPoint;
									destinationX = 0;
									width = pattern.Tile.Width + xPoint;
								}
								else
								{
									sourceX = 0;
									destinationX = xPoint;
									width = pattern.Tile.Width;
								}

								if (destinationX + width > maskBoundingRectangle.Width)
								{
									width = maskBoundingRectangle.Width - destinationX;
								}

								if (yPoint < 0)
								{
									sourceY = -yPoint;
									destinationY = 0;
									height = pattern.Tile.Height - sourceY;
								}
								else
								{
									sourceY = 0;
									destinationY = yPoint;
									height = pattern.Tile.Height;
								}

								if (destinationY + height > maskBoundingRectangle.Height)
								{
									height = maskBoundingRectangle.Height - destinationY;
								}

								maskRenderer.DrawSurface(tile, sourceX, sourceY, width, height, destinationX, destinationY, null, 0);
							}
						}
					}
				}
			}

			// The clip mask is adjusted by opacity as a rounded byte (0.4 gives 102) before it
			// masks the composite. It is the object held by the clip state itself.
			if (controlMask != null)
			{
				controlMask.Adjust((byte) (255.0 * opacity + 0.5));
			}

			DrawSurface(maskBoundingRenderer, 0, 0, maskBoundingRenderer.Width, maskBoundingRenderer.Height, maskBoundingRectangle.X1, maskBoundingRectangle.Y1, controlMask, 0);
		}

		/// <summary>
		/// Same as DrawTilingPattern, except that the column and row range comes from 0,0 to the
		/// clip box's far corner. In the fast path, tile positions are also measured from the
		/// surface origin and are not shifted by the clip box's left and top edges. The general
		/// path matches DrawTilingPattern.
		/// </summary>
		internal void DrawTilingPatternFromOrigin(GraphicPattern pattern, double opacity)
		{
			var renderingSurfaceProvider = m_renderingSurfaces.Peek();

			if ((renderingSurfaceProvider.lastUserData.containerToken.Width == 0) || (renderingSurfaceProvider.lastUserData.containerToken.Height == 0))
			{
				return;
			}

			BoundingBox maskBoundingRectangle = renderingSurfaceProvider.lastUserData.containerToken;
			PdfRenderingSurface tile = pattern.Tile;

			var renderingMatrix = new PdfMatrix(m_backdropRenderingMatrix);
			renderingMatrix.Multiply(pattern.Matrix);

			bool fastRendering =
				(pattern.Bbox[0] == 0) &&
				(pattern.Bbox[1] == 0) &&
				(pattern.Bbox[2] == pattern.XStep) &&
				(pattern.Bbox[3] == pattern.YStep) &&
				(renderingMatrix.IsScaled() || renderingMatrix.Is90Rotated());

			double[] controlRectangle = renderingMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double tileWidth = controlRectangle[2] - controlRectangle[0];
			double tileHeight = controlRectangle[3] - controlRectangle[1];

			int tileWidthI = (int) tileWidth;
			int tileHeightI = (int) tileHeight;

			if (tileWidthI == 0)
			{
				tileWidthI = 1;
			}

			if (tileHeightI == 0)
			{
				tileHeightI = 1;
			}

			var invertedMatrix = new PdfMatrix(renderingMatrix);
			invertedMatrix.Invert();

			// Mapping from 0,0 rather than from X1,Y1 can only widen the range of columns and rows
			// considered.
			double[] patternBounds = invertedMatrix.TransformRectangle(0, 0, maskBoundingRectangle.X2, maskBoundingRectangle.Y2);

			int fromColumn = (int) Math.Floor((patternBounds[0] - pattern.Bbox[2]) / pattern.XStep);
			int toColumn = (int) Math.Ceiling((patternBounds[2] - pattern.Bbox[0]) / pattern.XStep);
			int fromRow = (int) Math.Floor((patternBounds[1] - pattern.Bbox[3]) / pattern.YStep);
			int toRow = (int) Math.Ceiling((patternBounds[3] - pattern.Bbox[1]) / pattern.YStep);

			if (fastRendering)
			{
				int xOrigin = (int) (renderingMatrix.TX + 0.5);
				int yOrigin = (int) (renderingMatrix.TY + 0.5);

				int firstColumn = (maskBoundingRectangle.X1 - xOrigin) / tileWidthI;
				if (maskBoundingRectangle.X1 < xOrigin)
				{
					firstColumn--;
				}
				if (firstColumn < fromColumn)
				{
					fromColumn = firstColumn;
				}

				int lastColumn = (maskBoundingRectangle.X2 - xOrigin) / tileWidthI;
				if (maskBoundingRectangle.X2 <= xOrigin)
				{
					lastColumn--;
				}
				if (lastColumn > toColumn)
				{
					toColumn = lastColumn;
				}

				int firstRow = (maskBoundingRectangle.Y1 - yOrigin) / tileHeightI;
				if (maskBoundingRectangle.Y1 < yOrigin)
				{
					firstRow--;
				}
				if (firstRow < fromRow)
				{
					fromRow = firstRow;
				}

				int lastRow = (maskBoundingRectangle.Y2 - yOrigin) / tileHeightI;
				if (maskBoundingRectangle.Y2 <= yOrigin)
				{
					lastRow--;
				}
				if (lastRow > toRow)
				{
					toRow = lastRow;
				}
			}

			double xOffset = controlRectangle[0] - renderingMatrix.TX;
			double yOffset = controlRectangle[1] - renderingMatrix.TY;

			PdfRenderingSurface maskBoundingRenderer = m_renderingSurface.CreateCompatibleSurface(0, 0, maskBoundingRectangle.Width, maskBoundingRectangle.Height);
			var maskRenderer = new BitmapEventArgs(maskBoundingRenderer, m_rendererOptions, m_surfaceOptions, m_compositor.containerToken);

			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// Unlike DrawTilingPattern, X1 is not subtracted here, so xPoint is a position
			// relative to 0,0.
			int xPoint = (int) (renderingMatrix.TX + fromColumn * tileWidth - 0.0 + 0.5);
			if (xPoint > 0)
			{
				fromColumn--;
			}

			int yPoint = (int) (renderingMatrix.TY + fromRow * tileHeight - 0.0 + 0.5);
			if (yPoint > 0)
			{
				fromRow--;
			}

			IMaskRenderingSurface controlMask = renderingSurfaceProvider.lastUserData.lastUserData;

			int sourceX, sourceY, destinationX, destinationY, width, height;

			if (fastRendering)
			{
				for (int column = fromColumn; column <= toColumn; column++)
				{
					xPoint = (int) (renderingMatrix.TX + column * tileWidth - 0.0 + 0.5);
					if (xPoint + pattern.Tile.Bounds.Width >= 0 && xPoint < maskBoundingRectangle.Width)
					{
						if (xPoint < 0)
						{
							sourceX = -xPoint;
							destinationX = 0;
							width = pattern.Tile.Bounds.Width + xPoint;
						}
						else
						{
							sourceX = 0;
							destinationX = xPoint;
							width = pattern.Tile.Bounds.Width;
						}

						if (destinationX + width > maskBoundingRectangle.Width)
						{
							width = maskBoundingRectangle.Width - destinationX;
						}

						for (int row = fromRow; row <= toRow; row++)
						{
							yPoint = (int) (renderingMatrix.TY + row * tileHeight - 0.0 + 0.5);
							if (yPoint + pattern.Tile.Bounds.Height >= 0 && yPoint < maskBoundingRectangle.Height)
							{
								if (yPoint < 0)
								{
									sourceY = -yPoint;
									destinationY = 0;
									height = pattern.Tile.Bounds.Height - sourceY;
								}
								else
								{
									sourceY = 0;
									destinationY = yPoint;
									height = pattern.Tile.Bounds.Height;
								}

								if (destinationY + height > maskBoundingRectangle.Height)
								{
									height = maskBoundingRectangle.Height - destinationY;
								}

								maskRenderer.DrawSurface(tile, sourceX, sourceY, width, height, destinationX, destinationY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				for (int column = fromColumn; column <= toColumn; column++)
				{
					for (int row = fromRow; row <= toRow; row++)
					{
						double tileX = column * pattern.XStep;
						double tileY = row * pattern.YStep;
						renderingMatrix.TransformPoint(ref tileX, ref tileY);

						xPoint = (int) (tileX + xOffset + 0.5) - maskBoundingRectangle.X1;
						if (xPoint + pattern.Tile.Width >= 0 && xPoint < maskBoundingRectangle.Width)
						{
							yPoint = (int) (tileY + yOffset + 0.5) - maskBoundingRectangle.Y1;
							if (yPoint + pattern.Tile.Height >= 0 && yPoint < maskBoundingRectangle.Height)
							{
								if (xPoint < 0)
								{
									sourceX = -xPoint;
									destinationX = 0;
									width = pattern.Tile.Width + xPoint;
								}
								else
								{
									sourceX = 0;
									destinationX = xPoint;
									width = pattern.Tile.Width;
								}

								if (destinationX + width > maskBoundingRectangle.Width)
								{
									width = maskBoundingRectangle.Width - destinationX;
								}

								if (yPoint < 0)
								{
									sourceY = -yPoint;
									destinationY = 0;
									height = pattern.Tile.Height - sourceY;
								}
								else
								{
									sourceY = 0;
									destinationY = yPoint;
									height = pattern.Tile.Height;
								}

								if (destinationY + height > maskBoundingRectangle.Height)
								{
									height = maskBoundingRectangle.Height - destinationY;
								}

								maskRenderer.DrawSurface(tile, sourceX, sourceY, width, height, destinationX, destinationY, null, 0);
							}
						}
					}
				}
			}

			if (controlMask != null)
			{
				controlMask.Adjust((byte) (255.0 * opacity + 0.5));
			}

			DrawSurface(maskBoundingRenderer, 0, 0, maskBoundingRenderer.Width, maskBoundingRenderer.Height, maskBoundingRectangle.X1, maskBoundingRectangle.Y1, controlMask, 0);
		}

		/// <summary>
		/// The target surface. Pattern scratch surfaces are created compatible with it.
		/// </summary>
		private readonly PdfRenderingSurface m_renderingSurface;
		private readonly int m_rendererOptions;
		private readonly int m_surfaceOptions;
		private object m_container;
		/// <summary>
		/// The transform used by stroke, fill, clip and image drawing. It is set only by
		/// ModifyTransform.
		/// </summary>
		private PdfMatrix m_rendererMatrix;
		/// <summary>
		/// The base matrix that ModifyTransform starts from.
		/// </summary>
		private PdfMatrix m_renderingMatrix;

		/// <summary>
		/// The base for tiling pattern placement, kept separate from the drawing transform.
		/// </summary>
		private PdfMatrix m_backdropRenderingMatrix;
		/// <summary>
		/// Never empty: it starts with one entry, and PopOverrideImage keeps that entry.
		/// </summary>
		private readonly Stack<SymbolStack> m_renderingSurfaces;
		/// <summary>
		/// The blend helpers, picked by (int) blend mode in every draw.
		/// </summary>
		private readonly NodeEventArgs[] m_renderingHelpers;
		/// <summary>
		/// Shared per-draw settings. cancelMap is set in every draw, and managerHandle is set true
		/// only for the duration of fills and images.
		/// </summary>
		private readonly MenuItemEventArgs m_fillSettings;
		/// <summary>
		/// Receives a copy of the current clip mask aligned to the clip box whenever a draw is
		/// masked.
		/// </summary>
		private readonly TextFileLayout m_clipMask;

		/// <summary>
		/// This group of buffers, down to m_compositor, makes up the rasterizing pipeline, reset at
		/// the start of each draw.
		/// </summary>
		private readonly Control m_edgeBuffer;
		private readonly AssemblyHelper m_edgeTable;
		private readonly ViewSettings m_spanBuffer;
		private readonly PluginContext m_pathSegments;
		private readonly GroupInvoker m_rasterizer;
		private readonly BuilderType m_coverage;
		private readonly SelectionManager m_compositor;
		/// <summary>
		/// Holds mask surfaces released by PopOverrideImage so SetClipPath can reuse one of the
		/// same size.
		/// </summary>
		private readonly WindowProvider m_maskCache;

		#endregion
	}
}
