/*
 * Draws stroked and filled paths, images, copied surfaces and tiled patterns onto one
 * PdfRenderingSurface, and keeps a stack of layers that each hold a name, a blend mode and a state
 * with a clip box and an optional clip mask. Each shape call resets the shared edge, segment and
 * stroke buffers, turns the path into rasterizer input through pathBuilder, limits the rasterizer
 * to the top layer's clip box, picks a blender from the layer's blend mode and hands the result to
 * scanlineRenderer together with the shared paintContext. Clip calls store their mask and bounds
 * in the top layer's state, so later draws are cut to them until the layer is popped. renderMatrix
 * is base times current and must be rebuilt with SortPackage after the base changes. The image
 * methods choose a sampler by comparing device size to image size and then share one drawing path,
 * while pattern fills tile into a temporary surface drawn by a nested BuilderSet and composite it
 * back.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class BuilderSet
    {
		/// <summary>
		/// Passed to surface.DeployTreeNode on every draw to get the renderer for the target
		/// surface.
		/// </summary>
		private int
			rendererMode;

		/// <summary>
		/// Passed to UncheckStore on the target and on any mask surface created here, and handed on
		/// to nested pattern builders.
		/// </summary>
		private int
			surfaceMode;

		/// <summary>
		/// Opaque value stored and returned through PrintToolbar and not read anywhere else in this
		/// class.
		/// </summary>
		private object component;

		/// <summary>
		/// Base matrix times the current matrix, rebuilt by SortPackage; every path, stroke width,
		/// image mapping and device size below is taken from it.
		/// </summary>
		private PdfMatrix
			renderMatrix;

		/// <summary>
		/// Replaced as a whole by IncreaseFunction, so the instance returned earlier by SortAction
		/// keeps its old values.
		/// </summary>
		private PdfMatrix
			baseMatrix;

		/// <summary>
		/// Starting matrix for pattern tiling; pattern.Matrix is multiplied onto a copy of it in
		/// both fill-pattern methods.
		/// </summary>
		private PdfMatrix
			patternMatrix;

		/// <summary>
		/// Bottom entry is the root layer pushed by the constructor; RebuildPartition never pops
		/// it, so Peek always has a layer.
		/// </summary>
		private Stack<Resource>
			layers;

		// one blender per blend mode
		private MenuItemContext[]
			blenders;

		/// <summary>
		/// Shared paint state (color, clip mask, antialias flag) overwritten before each render
		/// call, so every draw sets all fields it relies on.
		/// </summary>
		private PaneAttribute
			paintContext;

		/// <summary>
		/// Single reusable clip wrapper that is reloaded from the top layer's mask before each
		/// masked draw.
		/// </summary>
		private WindowDesigner
			clipMask;

		/// <summary>
		/// Consumed by cellBuffer; it is reset at the start of each shape so no edges from the
		/// previous shape remain.
		/// </summary>
		private DirectoryEventArgs
			edgeBuffer;

		/// <summary>
		/// Wraps edgeBuffer and is the store the rasterizer works on.
		/// </summary>
		private ServerManager
			cellBuffer;

		/// <summary>
		/// Segment store that pathBuilder writes into, reset at the start of each shape.
		/// </summary>
		private FileEventArgs
			segmentBuffer;

		/// <summary>
		/// Scratch buffer handed to pathBuilder and reset at the start of each shape.
		/// </summary>
		private BitmapStream
			strokeBuffer;

		/// <summary>
		/// Built with segmentBuffer, so resetting segmentBuffer clears what the previous shape
		/// added through it.
		/// </summary>
		private PartitionOptions
			pathBuilder;

		/// <summary>
		/// Built over cellBuffer; its bounds are set per draw from the top layer's clip box or, for
		/// intersecting clips, from a wide fixed range.
		/// </summary>
		private AddinLayout
			rasterizer;

		/// <summary>
		/// Built with the background array; its userDataAvailable is passed to nested pattern
		/// builders so they share that background.
		/// </summary>
		private ProcessToken
			scanlineRenderer;

		/// <summary>
		/// Holds mask surfaces handed back by RebuildPartition and offers them again to HideServer
		/// before a new one is created.
		/// </summary>
		private Selection
			surfacePool;

		/// <summary>
		/// Target of all drawing, clearing and blending done by this instance.
		/// </summary>
		private MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface
			surface;

		/// <summary>
		/// Construction order matters: cellBuffer needs edgeBuffer, pathBuilder needs segmentBuffer
		/// and the rasterizer needs cellBuffer, so each is created after what it wraps.
		/// </summary>
		internal BuilderSet(PdfRenderingSurface surface, int rendererMode,
			int surfaceMode, int[] background)
		{
			this.surface = surface;
			this.rendererMode = rendererMode;
			this.surfaceMode = surfaceMode;

			renderMatrix = new PdfMatrix();
			baseMatrix = new PdfMatrix();
			patternMatrix = new PdfMatrix();

			paintContext = new PaneAttribute();

			edgeBuffer = new DirectoryEventArgs();
			cellBuffer = new ServerManager(edgeBuffer);
			segmentBuffer = new FileEventArgs();
			strokeBuffer = new BitmapStream();
			pathBuilder = new PartitionOptions(1, segmentBuffer);
			rasterizer = new AddinLayout(cellBuffer);

			scanlineRenderer = new ProcessToken(background);

			clipMask = new WindowDesigner();

			surfacePool = new Selection();

			layers = new Stack<Resource>();

			// The target surface is switched to surfaceMode before any layer is built on it.
			surface.UncheckStore(surfaceMode);

			// Root layer state starts with both boxes equal to the surface bounds, so nothing is
			// clipped until a clip call narrows userDataAvailable.
			MenuStream rootState = new MenuStream();
			rootState.colorHandle = new BoundingBox(surface.Bounds);
			rootState.userDataAvailable = new BoundingBox(surface.Bounds);

			Resource rootLayer = new Resource();
			rootLayer.userDataInitialized = rootState;

			this.layers.Push(rootLayer);

			// Sixteen slots indexed by the blend mode cast to int; slots 0, 13, 14 and 15 all hold
			// a WindowList.
			blenders = new MenuItemContext[16];
			blenders[0] = new WindowList();
			blenders[1] = new OptionsSettings();
			blenders[2] = new ContextTable();
			blenders[3] = new PluginSettings();
			blenders[4] = new AspectResolver();
			blenders[5] = new XmlFileContext();
			blenders[6] = new ViewContext();
			blenders[7] = new FileOptions();
			blenders[8] = new TextFile();
			blenders[9] = new TemplateTable();
			blenders[10] = new ClientInfo();
			blenders[11] = new FormTable();
			blenders[12] = new CommandTable();
			blenders[13] = new WindowList();
			blenders[14] = new WindowList();
			blenders[15] = new WindowList();
		}

		// custom property to save renderer's state
		internal object PrintToolbar
		{
			get { return component; }
			set { component = value; }
		}

		internal PdfMatrix SortAction
		{
			// Returns the live base matrix object; IncreaseFunction swaps in a new instance
			// instead of changing this one.
			get { return baseMatrix; }
		}

		internal PdfRenderingSurface ReplaceBuilder
		{
			get { return surface; }
		}

		/// <summary>
		/// Clip mask of the top layer's state, or null when no mask clip is active on it.
		/// </summary>
		internal IMaskRenderingSurface FormatQueue()
		{
			return layers.Peek().userDataInitialized.userDataInitialized;
		}
#region Operators
		/// <summary>
		/// Copies the base and multiplies in the given matrix, so a later base change has no effect
		/// until this is called again.
		/// </summary>
		internal void SortPackage(PdfMatrix matrix)
		{
			renderMatrix.UpdateFrom(baseMatrix);
			renderMatrix.Multiply(matrix);
		}

		internal void IncreaseFunction(PdfMatrix matrix)
		{
			// Stores a copy, so later changes to the caller's matrix do not reach the base.
			baseMatrix = new PdfMatrix(matrix);
		}

		internal void BuildBuilder(PdfMatrix matrix)
		{
			patternMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Writes the top layer's clip box into the four refs; width and height come from the box,
		/// not from X2 and Y2.
		/// </summary>
		internal void InsertAction(ref int x, ref int y, ref int width, ref int height)
		{
			Resource layer = layers.Peek();

			x = layer.userDataInitialized.userDataAvailable.X1;
			y = layer.userDataInitialized.userDataAvailable.Y1;
			width = layer.userDataInitialized.userDataAvailable.Width;
			height = layer.userDataInitialized.userDataAvailable.Height;
		}

		internal void CloneNetwork(byte red, byte green, byte blue, byte alpha)
		{
			surface.Clear(red, green, blue, alpha);
		}

		/// <summary>
		/// The new layer is a copy of the current top, so it starts with the same state, clip and
		/// blend mode, and only its name differs.
		/// </summary>
		internal void SortTextFile(string layerName)
		{
			Resource newLayer = new Resource(layers.Peek());

			newLayer.userDataAvailable = layerName;

			layers.Push(newLayer);
		}

		/// <summary>
		/// Sets the blend mode of the top layer only; it is used as the blenders index on the next
		/// draw.
		/// </summary>
		internal void TestPackage(PdfBlendMode blendMode)
		{
			layers.Peek().valuesAvailable = blendMode;
		}

		internal PdfBlendMode DeployTreeNode()
		{
			return layers.Peek().valuesAvailable;
		}

		/// <summary>
		/// Pops layers but never the root. With a name, it pops until a layer with that name is
		/// removed or only the root is left. For example, with root, A and B on the stack, passing
		/// "A" pops B and then A. An unknown name pops every layer except the root, and a null name
		/// pops exactly one.
		/// </summary>
		internal void RebuildPartition(string layerName)
		{
			if (layers.Count > 1)
			{
				Resource proceededLayer;

				if (layerName != null)
				{
					proceededLayer = layers.Pop();

					while (proceededLayer.userDataAvailable != layerName && layers.Count > 1)
					{
						proceededLayer = layers.Pop();
					}
				}
				else
				{
					proceededLayer = layers.Pop();
				}

				// The popped layer's surface is only cleared and returned to the pool when the new
				// top does not share that same object, so a surface still in use is kept.
				if (proceededLayer.userDataInitialized.valuesAvailable != null)
				{
					if ((object)proceededLayer.userDataInitialized.valuesAvailable != (object)layers.Peek().userDataInitialized.valuesAvailable)
					{
						((object)proceededLayer.userDataInitialized.valuesAvailable as PdfRenderingSurface).Clear(0);

						surfacePool.BatchBuild(proceededLayer.userDataInitialized.valuesAvailable);
					}
				}
			}
		}

		/// <summary>
		/// Strokes a path in the color given as red, green, blue and alpha bytes. The stroke width
		/// is the matrix expansion raised to at least 1, so hairlines still cover a pixel.
		/// </summary>
		internal void UncheckAddin(GraphicPath path, StrokeContext strokeContext, bool antialias, byte[] color)
		{
			// The buffers are fields reused by every draw, so they are emptied before the new
			// outline is built.
			edgeBuffer.SortOutline();
			segmentBuffer.SortOutline();
			strokeBuffer.SortOutline();

			rasterizer.ReplaceBuilder();

			double lineWidth = this.renderMatrix.Expansion;

			if (lineWidth < 1)
			{
				lineWidth = 1;
			}

			pathBuilder.SortEditor(lineWidth);

			pathBuilder.FormatQueue(path, false, strokeBuffer);

			Resource layer = layers.Peek();

			// Rasterizer output is limited to the top layer's clip box.
			rasterizer.FormatQueue(layer.userDataInitialized.userDataAvailable.X1, layer.userDataInitialized.userDataAvailable.Y1, layer.userDataInitialized.userDataAvailable.X2, layer.userDataInitialized.userDataAvailable.Y2);

			// The stroke is built under renderMatrix, and the returned value is the alpha later
			// passed to the scanline renderer.
			double alpha = rasterizer.DeleteBookmark(pathBuilder, strokeContext, this.renderMatrix, 1, false, antialias);

			// Packs the bytes as ARGB with color[3] in the top byte. For example, {255, 0, 0, 128}
			// becomes 0x80FF0000.
			int argb = ((int)color[3] << 24) + ((int)color[0] << 16) + ((int)color[1] << 8) + (int)color[2];

			ConfigHelper renderer = surface.DeployTreeNode(rendererMode);

			paintContext.variableInstance = renderer.ProcessBuilder(argb);
			// The blender is chosen by the top layer's blend mode, so it must lie in the 16 filled
			// slots.
			renderer.activePath = blenders[(int)layer.valuesAvailable];

			// When the layer has a clip mask, the clip wrapper is loaded with it over the clip box
			// so drawing is masked; otherwise the paint state carries no mask.
			if (layer.userDataInitialized.userDataInitialized != null)
			{
				clipMask.LoadDomain(layer.userDataInitialized.userDataInitialized, layer.userDataInitialized.userDataAvailable.X1, layer.userDataInitialized.userDataAvailable.Y1, layer.userDataInitialized.userDataAvailable.Width, layer.userDataInitialized.userDataAvailable.Height);

				paintContext.firstVersion = clipMask;
			}
			else
			{
				paintContext.firstVersion = null;
			}

			scanlineRenderer.CloneMenu(rasterizer, paintContext, renderer, false, alpha);
		}
#region Render shapes
		/// <summary>
		/// Fills a path with the fill rule given by fillMode. The path is transformed by
		/// renderMatrix while it is built, and the antialias flag is set on the shared paint state
		/// only for this call.
		/// </summary>
		internal void OpenMenu(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] color)
		{
			edgeBuffer.SortOutline();
			segmentBuffer.SortOutline();
			strokeBuffer.SortOutline();

			rasterizer.ReplaceBuilder();

			pathBuilder.SortEditor(1);

			pathBuilder.ReplaceBuilder(path, this.renderMatrix, true, strokeBuffer);

			Resource layer = layers.Peek();

			rasterizer.FormatQueue(layer.userDataInitialized.userDataAvailable.X1, layer.userDataInitialized.userDataAvailable.Y1, layer.userDataInitialized.userDataAvailable.X2, layer.userDataInitialized.userDataAvailable.Y2);

			rasterizer.DeployTreeNode(pathBuilder, 0);
			rasterizer.SortAction = fillMode;

			int argb = ((int)color[3] << 24) + ((int)color[0] << 16) + ((int)color[1] << 8) + (int)color[2];

			ConfigHelper renderer = surface.DeployTreeNode(rendererMode);

			paintContext.variableInstance = renderer.ProcessBuilder(argb);
			paintContext.urlMap = antialias;
			renderer.activePath = blenders[(int)layer.valuesAvailable];

			if (layer.userDataInitialized.userDataInitialized != null)
			{
				clipMask.LoadDomain(layer.userDataInitialized.userDataInitialized, layer.userDataInitialized.userDataAvailable.X1, layer.userDataInitialized.userDataAvailable.Y1, layer.userDataInitialized.userDataAvailable.Width, layer.userDataInitialized.userDataAvailable.Height);

				paintContext.firstVersion = clipMask;
			}
			else
			{
				paintContext.firstVersion = null;
			}

			scanlineRenderer.CloneMenu(rasterizer, paintContext, renderer, false, 1);

			// Reset after rendering because paintContext is shared, so the next draw does not
			// inherit the antialias flag.
			paintContext.urlMap = false;
		}

		/// <summary>
		/// Renders a clip shape into a mask surface and stores it, with its bounds, in the top
		/// layer's state through TestAssembly. With a stroke context, the path is built
		/// untransformed and the stroke is applied under renderMatrix; otherwise it is filled with
		/// fillMode.
		/// </summary>
		internal void HideServer(GraphicPath path, StrokeContext strokeContext, PdfFillMode fillMode, bool intersect)
		{
			edgeBuffer.SortOutline();
			segmentBuffer.SortOutline();
			strokeBuffer.SortOutline();

			rasterizer.ReplaceBuilder();

			pathBuilder.SortEditor(1);

			if (strokeContext != null)
			{
				pathBuilder.ReplaceBuilder(path, new PdfMatrix(), false, strokeBuffer);
			}
			else
			{
				pathBuilder.ReplaceBuilder(path, this.renderMatrix, true, strokeBuffer);
			}

			Resource layer = layers.Peek();

			// When intersecting with a layer whose activePath flag is set, the rasterizer gets a
			// wide fixed range instead of the layer's clip box, and the mask below is drawn
			// without the current clip mask.
			if (intersect == true && layer.userDataInitialized.activePath == true)
			{
				rasterizer.FormatQueue(-999999, -999999, 999999, 999999);
			}
			else
			{
				rasterizer.FormatQueue(layer.userDataInitialized.userDataAvailable.X1, layer.userDataInitialized.userDataAvailable.Y1, layer.userDataInitialized.userDataAvailable.X2, layer.userDataInitialized.userDataAvailable.Y2);
			}

			double alpha = 1;

			IMaskRenderingSurface shapesBackgroundSurface;
			BoundingBox shapesBoundingBox;

			if (strokeContext != null)
			{
				// The stroke width is taken from M11, falling back to M12 when M11 is below
				// 0.0001. Under a 90 degree rotation M11 is 0, so M12 carries the scale.
				double lineWidth = this.renderMatrix.M11;

				if (lineWidth < 0.0001)
				{
					lineWidth = this.renderMatrix.M12;
				}

				alpha = rasterizer.DeleteBookmark(pathBuilder, strokeContext, this.renderMatrix, lineWidth, false, false);
			}
			else
			{
				rasterizer.DeployTreeNode(pathBuilder, 0);
				rasterizer.SortAction = fillMode;
			}

			shapesBackgroundSurface = null;

			// Bounds come from the rasterizer's last extent when its InsertForm flag is set, with
			// 1 added to the far edges so they cover the last pixel. Otherwise an empty box is
			// used, which leaves the mask null.
			shapesBoundingBox = rasterizer.previousVersion.InsertForm == true ? new BoundingBox(rasterizer.previousVersion.timerDisposed, rasterizer.previousVersion.activePath, rasterizer.previousVersion.rootHandler + 1, rasterizer.previousVersion.urlMap + 1) : new BoundingBox();

			// Unless this is an intersect on a flagged layer, the far edges are clamped to the
			// layer's clip box.
			if (intersect == false || layer.userDataInitialized.activePath == false)
			{
				if (shapesBoundingBox.X2 > layer.userDataInitialized.userDataAvailable.X2)
				{
					shapesBoundingBox.X2 = layer.userDataInitialized.userDataAvailable.X2;
				}

				if (shapesBoundingBox.Y2 > layer.userDataInitialized.userDataAvailable.Y2)
				{
					shapesBoundingBox.Y2 = layer.userDataInitialized.userDataAvailable.Y2;
				}
			}

			// Only a box with positive width and height gets a mask surface, so an empty clip
			// stores a null mask.
			if (shapesBoundingBox.X2 > shapesBoundingBox.X1 && shapesBoundingBox.Y2 > shapesBoundingBox.Y1)
			{
				// A pooled surface is reused when one is returned; otherwise a new one is made
				// from the target at the box position and set to surfaceMode.
				shapesBackgroundSurface = surfacePool.CloneMenu(shapesBoundingBox.Width, shapesBoundingBox.Height);

				if (shapesBackgroundSurface == null)
				{
					shapesBackgroundSurface = surface.IncreaseFunction(shapesBoundingBox.X1, shapesBoundingBox.Y1, shapesBoundingBox.Width, shapesBoundingBox.Height);

					((object)shapesBackgroundSurface as PdfRenderingSurface).UncheckStore(this.surfaceMode);
				}
				else
				{
					// A reused surface keeps its storage, but its mask bounds are moved to the new
					// box.
					shapesBackgroundSurface.MaskBounds.X1 = shapesBoundingBox.X1;
					shapesBackgroundSurface.MaskBounds.Y1 = shapesBoundingBox.Y1;
					shapesBackgroundSurface.MaskBounds.X2 = shapesBoundingBox.X2;
					shapesBackgroundSurface.MaskBounds.Y2 = shapesBoundingBox.Y2;
				}

				ConfigHelper renderer = shapesBackgroundSurface.GetMaskRenderer() as ConfigHelper;

				if (layer.userDataInitialized.userDataInitialized != null)
				{
					if (layer.userDataInitialized.activePath == false || intersect == false)
					{
						clipMask.LoadDomain(layer.userDataInitialized.userDataInitialized, layer.userDataInitialized.userDataAvailable.X1, layer.userDataInitialized.userDataAvailable.Y1, layer.userDataInitialized.userDataAvailable.Width, layer.userDataInitialized.userDataAvailable.Height);

						paintContext.firstVersion = clipMask;
					}
					else
					{
						paintContext.firstVersion = null;
					}
				}
				else
				{
					paintContext.firstVersion = null;
				}

				scanlineRenderer.CloneMenu(rasterizer, paintContext, renderer, false, alpha);
			}

			// Runs for empty results too, so the layer always records the new bounds and mask,
			// which may be null.
			layer.userDataInitialized.TestAssembly(shapesBackgroundSurface, shapesBoundingBox, intersect);
		}
#endregion
#endregion

		// clipping
		internal void ChangeFunction(int x, int y, int width, int height)
		{
			Resource layer = layers.Peek();

			BoundingBox filledRectangle = new BoundingBox(x, y, x + width, y + height);

			BoundingBox intersectionRectangle = BoundingBox.Intersect(filledRectangle, layer.userDataInitialized.userDataAvailable);

			IMaskRenderingSurface maskRenderingSurface = null;

			if (layer.userDataInitialized.valuesAvailable != null)
			{
				maskRenderingSurface = layer.userDataInitialized.valuesAvailable.Extract(intersectionRectangle);
			}

			layer.userDataInitialized.TestAssembly(maskRenderingSurface, intersectionRectangle, false);
		}

		/// <summary>
		/// Replaces the top layer state's mask through LoadDomain with the given mask.
		/// </summary>
		internal void UncheckSymbol(IMaskRenderingSurface mask)
		{
			layers.Peek().userDataInitialized.LoadDomain(mask);
		}
#region Render images
		/// <summary>
		/// Draws an image through the unit square mapped by renderMatrix. Each image's matrix is
		/// renderMatrix scaled by 1/width and 1/height and then inverted, so device positions map
		/// back to image pixels.
		/// </summary>
		internal void GenerateComponent(NetworkToken image, NetworkToken mask, bool antialias)
		{
			PdfMatrix imgMatrix = new PdfMatrix(renderMatrix);
			imgMatrix.Multiply(PdfMatrix.ScaledMatrix(1 / image.ChangeFunction.Width, 1 / image.ChangeFunction.Height));
			imgMatrix.Invert();

			image.HideServer = new ActivatorList(imgMatrix);

			if (mask != null)
			{
				PdfMatrix maskMatrix = new PdfMatrix(renderMatrix);
				maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1 / mask.ChangeFunction.Width, 1 / mask.ChangeFunction.Height));
				maskMatrix.Invert();

				mask.HideServer = new ActivatorList(maskMatrix);

				// The mask gets the same kind of mapping and is prepared through OpenMenu before
				// the image is rendered.
				mask.OpenMenu();
			}

			edgeBuffer.SortOutline();
			segmentBuffer.SortOutline();
			strokeBuffer.SortOutline();

			rasterizer.ReplaceBuilder();

			pathBuilder.SortEditor(1);

			// The path from {0, 0, 1, 1} is built through renderMatrix and fills the image's
			// footprint, which the scanline renderer samples.
			GraphicPath path = new NetworkResolver(new double[] { 0, 0, 1, 1 });

			pathBuilder.ReplaceBuilder(path, renderMatrix, false, strokeBuffer);

			Resource layer = layers.Peek();

			rasterizer.FormatQueue(layer.userDataInitialized.userDataAvailable.X1, layer.userDataInitialized.userDataAvailable.Y1, layer.userDataInitialized.userDataAvailable.X2, layer.userDataInitialized.userDataAvailable.Y2);

			rasterizer.DeployTreeNode(pathBuilder, 0);

			ConfigHelper renderer = surface.DeployTreeNode(rendererMode);

			// The color is 0, so pixel values come from the image through BatchBuild rather than
			// from a solid color.
			paintContext.variableInstance = renderer.ProcessBuilder(0);
			renderer.activePath = blenders[(int)layer.valuesAvailable];

			if (layer.userDataInitialized.userDataInitialized != null)
			{
				clipMask.LoadDomain(layer.userDataInitialized.userDataInitialized, layer.userDataInitialized.userDataAvailable.X1, layer.userDataInitialized.userDataAvailable.Y1, layer.userDataInitialized.userDataAvailable.Width, layer.userDataInitialized.userDataAvailable.Height);

				paintContext.firstVersion = clipMask;
			}
			else
			{
				paintContext.firstVersion = null;
			}

			// When the target is a single pixel and the image is a PaneConverter, the RGB triples
			// of the first strip are averaged and written back over every pixel. This changes the
			// image data in place. For example, (10,20,30) and (30,40,50) both become (20,30,40).
			if (surface.Width == 1 && surface.Height == 1 && image is PaneConverter)
			{
				byte[] buffer = (image.ChangeFunction.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];

				int r = 0, g = 0, b = 0;

				for (int i = 0; i < buffer.Length; i += 3)
				{
					r += buffer[i];
					g += buffer[i + 1];
					b += buffer[i + 2];
				}

				r /= buffer.Length/3;
				g /= buffer.Length/3;
				b /= buffer.Length/3;

				for (int i = 0; i < buffer.Length; i += 3)
				{
					buffer[i] = (byte)r;
					buffer[i + 1] = (byte)g;
					buffer[i + 2] = (byte)b;
				}
			}

			paintContext.urlMap = antialias;

			scanlineRenderer.BatchBuild(rasterizer, paintContext, renderer, image);


			paintContext.urlMap = false;
		}

		/// <summary>
		/// Device size of the unit square under renderMatrix: width is the rounded length of the
		/// transformed (0,0) to (1,0) edge and height that of (1,0) to (1,1). For example, a scale
		/// of 200 by 100 gives 200 and 100.
		/// </summary>
		private void GetDeviceSize(out int width, out int height)
		{
			double zX1, zY1;

			renderMatrix.TransformPoint(0, 0, out zX1, out zY1);

			double zX2, zY2;

			renderMatrix.TransformPoint(1, 0, out zX2, out zY2);

			double zX3, zY3;

			renderMatrix.TransformPoint(1, 1, out zX3, out zY3);

			width = (int)(System.Math.Sqrt((zX2 - zX1) * (zX2 - zX1) + (zY2 - zY1) * (zY2 - zY1)) + 0.5);
			height = (int)(System.Math.Sqrt((zX3 - zX2) * (zX3 - zX2) + (zY3 - zY2) * (zY3 - zY2)) + 0.5);
		}

		/// <summary>
		/// Chooses the opaque-image sampler and draws it. If both device sides are at most the
		/// image's sides, the downscaling mode is used; otherwise the upscaling mode is used. For
		/// example, a 300 by 200 image drawn at 150 by 100 uses downscaling.
		/// </summary>
		internal void OrderEmulator(PdfVisualImage visualImage, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int zWidth, zHeight;

			GetDeviceSize(out zWidth, out zHeight);

			NetworkToken image = null;

			PdfRendererImageScalingMode renderingMode = PdfRendererImageScalingMode.Bicubic;

			if (zWidth <= visualImage.Width && zHeight <= visualImage.Height)
			{
				renderingMode = options.OpaqueImageDownscalingMode;
			}
			else
			{
				renderingMode = options.OpaqueImageUpscalingMode;
			}

			switch (renderingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						// Alpha is turned into a rounded byte, so 0.5 becomes 128 and 1.0 becomes
						// 255.
						image = new XmlFile(visualImage, null, (byte)(alpha * 255 + 0.5));

						break;
					}
				case PdfRendererImageScalingMode.Bilinear:
					{
						image = new PaneConverter(visualImage, null, (byte)(alpha * 255 + 0.5));

						break;
					}
				case PdfRendererImageScalingMode.Bicubic:
					{
						// The bicubic path builds a sampling method from a TeltanexCollection and
						// hands it to the image.
						TemplateDesigner imageSamplingMethod = new TemplateDesigner();

						imageSamplingMethod.ReplaceForm(new TeltanexCollection(), true);

						image = new EmulatorSet(visualImage, null, imageSamplingMethod, (byte)(alpha * 255 + 0.5));

						break;
					}
			}

			GenerateComponent(image, null, antialias);
		}

		/// <summary>
		/// Draws an image with a soft or hard mask. The mask sampler depends on its bit depth, 1 or
		/// 8, and a sampled mask is used when the mask is not being enlarged or when it asks for
		/// interpolation. Any other depth, or no mask, leaves the mask null.
		/// </summary>
		internal void RemoveResource(PdfVisualImage visualImage, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int zWidth, zHeight;

			GetDeviceSize(out zWidth, out zHeight);

			NetworkToken imgFromStreamOrVisualImage = null;
			NetworkToken mask = null;

			if (visualImage.Mask != null)
			{
				switch (visualImage.Mask.BitsPerComponent)
				{
					case 1:
						{
							// Color table for one-bit masks, passed to both mask readers in this
							// case.
							byte[] colors = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

							if ((zWidth <= visualImage.Mask.Width && zHeight <= visualImage.Mask.Height) || visualImage.Mask.Interpolate)
							{
								TemplateDesigner imageSamplingMethod = new TemplateDesigner();

								imageSamplingMethod.ReplaceForm(new TeltanexCollection(), true);

								mask = new AssemblyContext(visualImage.Mask, null, imageSamplingMethod, colors, (byte)(alpha * 255 + 0.5));
							}
							else
							{
								mask = new XmlFileManager(visualImage.Mask, null, colors, (byte)(alpha * 255 + 0.5));
							}

							break;
						}
					case 8:
						{
							if ((zWidth <= visualImage.Mask.Width && zHeight <= visualImage.Mask.Height) || visualImage.Mask.Interpolate)
							{
								TemplateDesigner imageSamplingMethod = new TemplateDesigner();

								imageSamplingMethod.ReplaceForm(new TeltanexCollection(), true);

								mask = new ActivatorQueue(visualImage.Mask, null, imageSamplingMethod, (byte)(alpha * 255 + 0.5));
							}
							else
							{
								mask = new ReferenceList(visualImage.Mask, null, (byte)(alpha * 255 + 0.5));
							}

							break;
						}
				}
			}

			PdfRendererImageScalingMode renderingMode = PdfRendererImageScalingMode.Bicubic;

			if (zWidth <= visualImage.Width && zHeight <= visualImage.Height)
			{
				renderingMode = options.TransparentImageDownscalingMode;
			}
			else
			{
				renderingMode = options.TransparentImageUpscalingMode;
			}

			switch (renderingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						imgFromStreamOrVisualImage = new EmulatorAttribute(visualImage, null, (byte)(alpha * 255 + 0.5));

						break;
					}
				// The bilinear and bicubic image readers receive the mask; the nearest-neighbour
				// one is built without it.
				case PdfRendererImageScalingMode.Bilinear:
					{
						imgFromStreamOrVisualImage = new ConnectionInfo(visualImage, null, (byte)(alpha * 255 + 0.5), mask);

						break;
					}
				case PdfRendererImageScalingMode.Bicubic:
					{
						TemplateDesigner imageSamplingMethod = new TemplateDesigner();

						imageSamplingMethod.ReplaceForm(new TeltanexCollection(), true);

						imgFromStreamOrVisualImage = new ControlCollection(visualImage, null, imageSamplingMethod, (byte)(alpha * 255 + 0.5), mask);

						break;
					}
			}

			// The mask is also passed separately, so GenerateComponent sets its mapping before
			// rendering.
			GenerateComponent(imgFromStreamOrVisualImage, mask, antialias);
		}

		/// <summary>
		/// Same choice as the other image methods, using the indexed-image scaling modes from the
		/// options.
		/// </summary>
		internal void QuoteBitmap(PdfVisualImage visualImage, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int zWidth, zHeight;

			GetDeviceSize(out zWidth, out zHeight);

			NetworkToken image = null;

			PdfRendererImageScalingMode renderingMode = PdfRendererImageScalingMode.Bicubic;

			if (zWidth <= visualImage.Width && zHeight <= visualImage.Height)
			{
				renderingMode = options.IndexedImageDownscalingMode;
			}
			else
			{
				renderingMode = options.IndexedImageUpscalingMode;
			}

			switch (renderingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						image = new ReferenceList(visualImage, null, (byte)(alpha * 255 + 0.5));

						break;
					}
				case PdfRendererImageScalingMode.Bilinear:
					{
						image = new SolutionToken(visualImage, null, (byte)(alpha * 255 + 0.5));

						break;
					}
				case PdfRendererImageScalingMode.Bicubic:
					{
						TemplateDesigner imageSamplingMethod = new TemplateDesigner();

						imageSamplingMethod.ReplaceForm(new TeltanexCollection(), true);

						image = new ActivatorQueue(visualImage, null, imageSamplingMethod, (byte)(alpha * 255 + 0.5));

						break;
					}
			}

			GenerateComponent(image, null, antialias);
		}

		/// <summary>
		/// Draws a paletted image. The palette goes to each sampler, and the mode is chosen from
		/// the indexed-image options by the same size test.
		/// </summary>
		internal void LoadView(PdfVisualImage visualImage, byte[] palette, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int zWidth, zHeight;

			GetDeviceSize(out zWidth, out zHeight);

			NetworkToken image = null;

			PdfRendererImageScalingMode renderingMode = PdfRendererImageScalingMode.Bicubic;

			if (zWidth <= visualImage.Width && zHeight <= visualImage.Height)
			{
				renderingMode = options.IndexedImageDownscalingMode;
			}
			else
			{
				renderingMode = options.IndexedImageUpscalingMode;
			}

			switch (renderingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						image = new XmlFileManager(visualImage, null, palette, (byte)(alpha * 255 + 0.5));

						break;
					}
				case PdfRendererImageScalingMode.Bilinear:
					{
						image = new ResourceList(visualImage, null, palette, (byte)(alpha * 255 + 0.5));

						break;
					}
				case PdfRendererImageScalingMode.Bicubic:
					{
						TemplateDesigner imageSamplingMethod = new TemplateDesigner();

						imageSamplingMethod.ReplaceForm(new TeltanexCollection(), true);

						image = new AssemblyContext(visualImage, null, imageSamplingMethod, palette, (byte)(alpha * 255 + 0.5));

						break;
					}
			}

			GenerateComponent(image, null, antialias);
		}

		/// <summary>
		/// Draws a black-and-white image using the given color pair. The mode comes from the
		/// black-and-white options by the same size test.
		/// </summary>
		internal void CloseBuilder(PdfVisualImage visualImage, byte[] colors, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int zWidth, zHeight;

			GetDeviceSize(out zWidth, out zHeight);

			NetworkToken image = null;

			PdfRendererImageScalingMode renderingMode = PdfRendererImageScalingMode.Bicubic;

			if (zWidth <= visualImage.Width && zHeight <= visualImage.Height)
			{
				renderingMode = options.BlackWhiteImageDownscalingMode;
			}
			else
			{
				renderingMode = options.BlackWhiteImageUpscalingMode;
			}

			switch (renderingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						image = new XmlFileManager(visualImage, null, colors, (byte)(alpha * 255 + 0.5));

						break;
					}
				case PdfRendererImageScalingMode.Bilinear:
					{
						image = new ResourceList(visualImage, null, colors, (byte)(alpha * 255 + 0.5));

						break;
					}
				case PdfRendererImageScalingMode.Bicubic:
					{
						TemplateDesigner imageSamplingMethod = new TemplateDesigner();

						imageSamplingMethod.ReplaceForm(new TeltanexCollection(), true);

						image = new AssemblyEditor(visualImage, null, imageSamplingMethod, colors, (byte)(alpha * 255 + 0.5));

						break;
					}
			}

			GenerateComponent(image, null, antialias);
		}
#endregion

#region Render surfaces
		/// <summary>
		/// Copies the whole source surface to (x, y) with no mask and mode 0.
		/// </summary>
		internal void OrderMenu(PdfRenderingSurface source, int x, int y)
		{
			OrderMenu(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, x, y, null, 0);
		}

		/// <summary>
		/// Blends the source region onto the target through the top layer's blender, with an
		/// optional mask and mode passed through to the renderer.
		/// </summary>
		internal void OrderMenu(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int mode)
		{
			ConfigHelper renderer = surface.DeployTreeNode(rendererMode);

			Resource layer = this.layers.Peek();
			renderer.activePath = this.blenders[(int)layer.valuesAvailable];
			renderer.RegisterQueue(source, sourceX, sourceY, width, height, destX, destY, mask, mode);
		}
#endregion

#region Fill patterns
		/// <summary>
		/// Fills the current clip box with a tiled pattern. Tiles are drawn into a clip-sized
		/// temporary surface by a nested BuilderSet and then composited at the clip origin through
		/// the layer's clip mask. An empty clip box returns at once.
		/// </summary>
		internal void EditSolution(GraphicPattern pattern, double alpha)
		{
			Resource layer = layers.Peek();

			if (layer.userDataInitialized.userDataAvailable.Width == 0 || layer.userDataInitialized.userDataAvailable.Height == 0)
			{
				return;
			}

			BoundingBox zClipBox = layer.userDataInitialized.userDataAvailable;

			PdfRenderingSurface zSurface = pattern.Tile;

			PdfMatrix zMatrix = new PdfMatrix(patternMatrix);
			zMatrix.Multiply(pattern.Matrix);

			// Grid mode applies when the pattern bbox starts at 0,0, equals one step, and the
			// matrix is only scaled or turned by 90 degrees; tiles then sit on an integer grid
			// from the rounded translation.
			bool zUndefinedPattern = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (zMatrix.IsScaled() || zMatrix.Is90Rotated()) ? true : false;

			double[] zRect = zMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			// h and v are the device size of one tile's bbox; truncated and raised to at least 1,
			// they divide safely below.
			var h = zRect[2] - zRect[0];
			var v = zRect[3] - zRect[1];

			int zTileW = (int)h;
			int zTileH = (int)v;

			if (zTileW == 0) zTileW = 1;
			if (zTileH == 0) zTileH = 1;

			PdfMatrix zInvMatrix = new PdfMatrix(zMatrix);

			zInvMatrix.Invert();

			double[] zPattRect = zInvMatrix.TransformRectangle(zClipBox.X1, zClipBox.Y1, zClipBox.X2, zClipBox.Y2);

			// Tile index range covering the clip box mapped back into pattern space. For example,
			// clip x from 0 to 100, bbox 0 to 10 and XStep 10 give the range -1 to 10.
			int zTX0 = (int)Math.Floor((zPattRect[0] - pattern.Bbox[2]) / pattern.XStep);
			int zTX1 = (int)Math.Ceiling((zPattRect[2] - pattern.Bbox[0]) / pattern.XStep);
			int zTY0 = (int)Math.Floor((zPattRect[1] - pattern.Bbox[3]) / pattern.YStep);
			int zTY1 = (int)Math.Ceiling((zPattRect[3] - pattern.Bbox[1]) / pattern.YStep);

			if (zUndefinedPattern == true)
			{
				int px = (int)(zMatrix.TX + 0.5);
				int py = (int)(zMatrix.TY + 0.5);

				// Integer division truncates toward zero, so the decrement turns it into a floor.
				// For example, X1 0, px 25 and width 10 give -2, which becomes -3. The range is
				// only ever widened.
				int dx = (zClipBox.X1 - px) / zTileW;

				if (zClipBox.X1 < px) dx--;

				if (dx < zTX0) zTX0 = dx;

				dx = (zClipBox.X2 - px) / zTileW;

				if (zClipBox.X2 <= px) dx--;

				if (dx > zTX1) zTX1 = dx;

				int dy = (zClipBox.Y1 - py) / zTileH;

				if (zClipBox.Y1 < py) dy--;

				if (dy < zTY0) zTY0 = dy;

				dy = (zClipBox.Y2 - py) / zTileH;

				if (zClipBox.Y2 <= py) dy--;

				if (dy > zTY1) zTY1 = dy;
			}

			// Offset from the translation to the tile bbox's device corner, added to each
			// transformed tile origin in the free loop.
			double zOffsetX = zRect[0] - zMatrix.TX;
			double zOffsetY = zRect[1] - zMatrix.TY;

			PdfRenderingSurface shapesBackgroundSurface = surface.CreateCompatibleSurface(0, 0, zClipBox.Width, zClipBox.Height);

			BuilderSet shapesRenderer = new BuilderSet(shapesBackgroundSurface, this.rendererMode, this.surfaceMode, scanlineRenderer.userDataAvailable);

			// A non-zero ArgbFill recolors the tile's opaque pixels before tiling; this changes
			// the shared pattern tile itself.
			if (pattern.ArgbFill != 0)
			{
				zSurface.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			int zDstTileX, zDstTileY;
			int zSrcX, zSrcY;
			int zSrcW, zSrcH;

			// If the first tile's left edge starts inside the clip box, one more column is added
			// on the left so the edge is covered; rows are handled the same way.
			int zTileX0 = (int)(zMatrix.TX + zTX0 * h + 0.5) - zClipBox.X1;

			if (zTileX0 > 0)
			{
				zTX0--;
			}

			int zTileY0 = (int)(zMatrix.TY + zTY0 * v + 0.5) - zClipBox.Y1;

			if (zTileY0 > 0)
			{
				zTY0--;
			}

			IMaskRenderingSurface activeClipSurface = layer.userDataInitialized.userDataInitialized;

			if (zUndefinedPattern == true)
			{
				for (int tx = zTX0; tx <= zTX1; tx++)
				{
					zTileX0 = (int)(zMatrix.TX + tx * h + 0.5) - zClipBox.X1;

					// Columns wholly left or right of the clip box are skipped.
					if (zTileX0 + pattern.Tile.Bounds.Width >= 0 && zTileX0 < zClipBox.Width)
					{
						// A column that starts left of the clip is cropped. For example, a tile 20
						// wide at -5 is copied from tile x 5, 15 wide, to x 0. zDst values are
						// passed as the tile offset and zSrc values as the position on the
						// temporary surface, following OrderMenu's parameter order.
						if (zTileX0 < 0)
						{
							zDstTileX = -zTileX0;
							zSrcX = 0;
							zSrcW = pattern.Tile.Bounds.Width + zTileX0;
						}
						else
						{
							zDstTileX = 0;
							zSrcX = zTileX0;
							zSrcW = pattern.Tile.Bounds.Width;
						}

						// Cuts the copy at the clip box's right edge. For example, a 20-wide tile
						// at 90 in a 100-wide box is cut to 10.
						if (zSrcX + zSrcW > zClipBox.Width)
						{
							zSrcW = zClipBox.Width - zSrcX;
						}

						for (int ty = zTY0; ty <= zTY1; ty++)
						{
							zTileY0 = (int)(zMatrix.TY + ty * v + 0.5) - zClipBox.Y1;

							if (zTileY0 + pattern.Tile.Bounds.Height >= 0 && zTileY0 < zClipBox.Height)
							{
								if (zTileY0 < 0)
								{
									zDstTileY = -zTileY0;
									zSrcY = 0;
									zSrcH = pattern.Tile.Bounds.Height - zDstTileY;
								}
								else
								{
									zDstTileY = 0;
									zSrcY = zTileY0;
									zSrcH = pattern.Tile.Bounds.Height;
								}

								if (zSrcY + zSrcH > zClipBox.Height)
								{
									zSrcH = zClipBox.Height - zSrcY;
								}

								shapesRenderer.OrderMenu(zSurface, zDstTileX, zDstTileY, zSrcW, zSrcH, zSrcX, zSrcY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				double tileX, tileY;

				for (int tx = zTX0; tx <= zTX1; tx++)
				{
					for (int ty = zTY0; ty <= zTY1; ty++)
					{
						// Each tile origin is a step multiple moved through the pattern matrix and
						// then shifted to the bbox corner, rounded, relative to the clip box.
						tileX = tx * pattern.XStep;
						tileY = ty * pattern.YStep;
						zMatrix.TransformPoint(ref tileX, ref tileY);
						zTileX0 = (int)(tileX + zOffsetX + 0.5) - zClipBox.X1;

						if (zTileX0 + pattern.Tile.Width >= 0)
						{
							if (zTileX0 < zClipBox.Width)
							{
								zTileY0 = (int)(tileY + zOffsetY + 0.5) - zClipBox.Y1;

								if (zTileY0 + pattern.Tile.Height >= 0)
								{
									if (zTileY0 < zClipBox.Height)
									{
										if (zTileX0 < 0)
										{
											zDstTileX = -zTileX0;
											zSrcX = 0;
											zSrcW = pattern.Tile.Width + zTileX0;
										}
										else
										{
											zDstTileX = 0;
											zSrcX = zTileX0;
											zSrcW = pattern.Tile.Width;
										}

										if (zSrcX + zSrcW > zClipBox.Width)
										{
											zSrcW = zClipBox.Width - zSrcX;
										}

										if (zTileY0 < 0)
										{
											zDstTileY = -zTileY0;
											zSrcY = 0;
											zSrcH = pattern.Tile.Height - zDstTileY;
										}
										else
										{
											zDstTileY = 0;
											zSrcY = zTileY0;
											zSrcH = pattern.Tile.Height;
										}

										if (zSrcY + zSrcH > zClipBox.Height)
										{
											zSrcH = zClipBox.Height - zSrcY;
										}

										shapesRenderer.OrderMenu(zSurface, zDstTileX, zDstTileY, zSrcW, zSrcH, zSrcX, zSrcY, null, 0);
									}
								}
							}
						}
					}
				}
			}

			// The clip mask is adjusted by the alpha byte before compositing, so the tiled result
			// is both masked and faded by it.
			if (activeClipSurface != null)
			{
				activeClipSurface.Adjust((byte)(alpha * 255 + 0.5));
			}

			OrderMenu(shapesBackgroundSurface, 0, 0, shapesBackgroundSurface.Width, shapesBackgroundSurface.Height, zClipBox.X1, zClipBox.Y1, activeClipSurface, 0);
		}

		/// <summary>
		/// Tiles a pattern like EditSolution, but maps the box from 0,0 to the clip's far corner
		/// back into pattern space, and in grid mode places tile positions from the surface origin
		/// without subtracting the clip box corner.
		/// </summary>
		internal void UncheckMenu(GraphicPattern pattern, double alpha)
		{
			Resource layer = layers.Peek();

			if (layer.userDataInitialized.userDataAvailable.Width == 0 || layer.userDataInitialized.userDataAvailable.Height == 0)
			{
				return;
			}

			BoundingBox zClipBox = layer.userDataInitialized.userDataAvailable;

			PdfRenderingSurface zSurface = pattern.Tile;

			PdfMatrix zMatrix = new PdfMatrix(patternMatrix);
			zMatrix.Multiply(pattern.Matrix);

			bool zUndefinedPattern = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (zMatrix.IsScaled() || zMatrix.Is90Rotated()) ? true : false;

			double[] zRect = zMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			var h = zRect[2] - zRect[0];
			var v = zRect[3] - zRect[1];

			int zTileW = (int)h;
			int zTileH = (int)v;

			if (zTileW == 0) zTileW = 1;
			if (zTileH == 0) zTileH = 1;

			PdfMatrix zInvMatrix = new PdfMatrix(zMatrix);

			zInvMatrix.Invert();

			double[] zPattRect = zInvMatrix.TransformRectangle(0, 0, zClipBox.X2, zClipBox.Y2);

			int zTX0 = (int)Math.Floor((zPattRect[0] - pattern.Bbox[2]) / pattern.XStep);
			int zTX1 = (int)Math.Ceiling((zPattRect[2] - pattern.Bbox[0]) / pattern.XStep);
			int zTY0 = (int)Math.Floor((zPattRect[1] - pattern.Bbox[3]) / pattern.YStep);
			int zTY1 = (int)Math.Ceiling((zPattRect[3] - pattern.Bbox[1]) / pattern.YStep);

			if (zUndefinedPattern == true)
			{
				int px = (int)(zMatrix.TX + 0.5);
				int py = (int)(zMatrix.TY + 0.5);

				int dx = (zClipBox.X1 - px) / zTileW;

				if (zClipBox.X1 < px) dx--;

				if (dx < zTX0) zTX0 = dx;

				dx = (zClipBox.X2 - px) / zTileW;

				if (zClipBox.X2 <= px) dx--;

				if (dx > zTX1) zTX1 = dx;

				int dy = (zClipBox.Y1 - py) / zTileH;

				if (zClipBox.Y1 < py) dy--;

				if (dy < zTY0) zTY0 = dy;

				dy = (zClipBox.Y2 - py) / zTileH;

				if (zClipBox.Y2 <= py) dy--;

				if (dy > zTY1) zTY1 = dy;
			}

			double zOffsetX = zRect[0] - zMatrix.TX;
			double zOffsetY = zRect[1] - zMatrix.TY;

			PdfRenderingSurface shapesBackgroundSurface = surface.CreateCompatibleSurface(0, 0, zClipBox.Width, zClipBox.Height);

			BuilderSet shapesRenderer = new BuilderSet(shapesBackgroundSurface, this.rendererMode, this.surfaceMode, scanlineRenderer.userDataAvailable);

			if (pattern.ArgbFill != 0)
			{
				zSurface.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			int zDstTileX, zDstTileY;
			int zSrcX, zSrcY;
			int zSrcW, zSrcH;

			// The grid-mode start position here is not shifted by the clip box corner, so the
			// start-column check and the loop below compare raw device positions against the clip
			// width.
			int zTileX0 = (int)(zMatrix.TX + zTX0 * h - 0 + 0.5);

			if (zTileX0 > 0)
			{
				zTX0--;
			}

			int zTileY0 = (int)(zMatrix.TY + zTY0 * v - 0 + 0.5);

			if (zTileY0 > 0)
			{
				zTY0--;
			}

			IMaskRenderingSurface activeClipSurface = layer.userDataInitialized.userDataInitialized;

			if (zUndefinedPattern == true)
			{
				for (int tx = zTX0; tx <= zTX1; tx++)
				{
					zTileX0 = (int)(zMatrix.TX + tx * h - 0 + 0.5);

					if (zTileX0 + pattern.Tile.Bounds.Width >= 0 && zTileX0 < zClipBox.Width)
					{
						if (zTileX0 < 0)
						{
							zDstTileX = -zTileX0;
							zSrcX = 0;
							zSrcW = pattern.Tile.Bounds.Width + zTileX0;
						}
						else
						{
							zDstTileX = 0;
							zSrcX = zTileX0;
							zSrcW = pattern.Tile.Bounds.Width;
						}

						if (zSrcX + zSrcW > zClipBox.Width)
						{
							zSrcW = zClipBox.Width - zSrcX;
						}

						for (int ty = zTY0; ty <= zTY1; ty++)
						{
							zTileY0 = (int)(zMatrix.TY + ty * v - 0 + 0.5);

							if (zTileY0 + pattern.Tile.Bounds.Height >= 0 && zTileY0 < zClipBox.Height)
							{
								if (zTileY0 < 0)
								{
									zDstTileY = -zTileY0;
									zSrcY = 0;
									zSrcH = pattern.Tile.Bounds.Height - zDstTileY;
								}
								else
								{
									zDstTileY = 0;
									zSrcY = zTileY0;
									zSrcH = pattern.Tile.Bounds.Height;
								}

								if (zSrcY + zSrcH > zClipBox.Height)
								{
									zSrcH = zClipBox.Height - zSrcY;
								}

								shapesRenderer.OrderMenu(zSurface, zDstTileX, zDstTileY, zSrcW, zSrcH, zSrcX, zSrcY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				double tileX, tileY;

				for (int tx = zTX0; tx <= zTX1; tx++)
				{
					for (int ty = zTY0; ty <= zTY1; ty++)
					{
						tileX = tx * pattern.XStep;
						tileY = ty * pattern.YStep;
						zMatrix.TransformPoint(ref tileX, ref tileY);
						// The free loop still subtracts the clip box corner, as in EditSolution.
						zTileX0 = (int)(tileX + zOffsetX + 0.5) - zClipBox.X1;

						if (zTileX0 + pattern.Tile.Width >= 0 && zTileX0 < zClipBox.Width)
						{
							zTileY0 = (int)(tileY + zOffsetY + 0.5) - zClipBox.Y1;

							if (zTileY0 + pattern.Tile.Height >= 0)
							{
								if (zTileY0 < zClipBox.Height)
								{
									if (zTileX0 < 0)
									{
										zDstTileX = -zTileX0;
										zSrcX = 0;
										zSrcW = pattern.Tile.Width + zTileX0;
									}
									else
									{
										zDstTileX = 0;
										zSrcX = zTileX0;
										zSrcW = pattern.Tile.Width;
									}

									if (zSrcX + zSrcW > zClipBox.Width)
									{
										zSrcW = zClipBox.Width - zSrcX;
									}

									if (zTileY0 < 0)
									{
										zDstTileY = -zTileY0;
										zSrcY = 0;
										zSrcH = pattern.Tile.Height - zDstTileY;
									}
									else
									{
										zDstTileY = 0;
										zSrcY = zTileY0;
										zSrcH = pattern.Tile.Height;
									}

									if (zSrcY + zSrcH > zClipBox.Height)
									{
										zSrcH = zClipBox.Height - zSrcY;
									}

									shapesRenderer.OrderMenu(zSurface, zDstTileX, zDstTileY, zSrcW, zSrcH, zSrcX, zSrcY, null, 0);
								}
							}
						}
					}
				}
			}

			// As in EditSolution, alpha only reaches the result through the clip mask before the
			// final composite at the clip origin.
			if (activeClipSurface != null)
			{
				activeClipSurface.Adjust((byte)(alpha * 255 + 0.5));
			}

			OrderMenu(shapesBackgroundSurface, 0, 0, shapesBackgroundSurface.Width, shapesBackgroundSurface.Height, zClipBox.X1, zClipBox.Y1, activeClipSurface, 0);
		}
#endregion
    }
}
