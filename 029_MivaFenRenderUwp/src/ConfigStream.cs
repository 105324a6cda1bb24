/*
 * Draws vector paths, clip masks, images and tiling patterns onto one PdfRenderingSurface, using a
 * stack of graphics states. Each LineLayout entry on stateStack holds a clip box
 * (firstId.childSession), an optional clip mask surface (firstId.query), an optional soft mask
 * (firstId.firstId) and a blend mode (query). Every draw reads only the top entry. Fills, strokes
 * and images share one pipeline: reset the edge, path and command buffers, flatten the path, give
 * the rasterizer the clip box, pick a renderer from the surface and a blender by blend mode, and
 * let scanlineFiller write the pixels. SaveDockingPane must run after the base matrix is set,
 * because currentMatrix is rebuilt from baseMatrix only when it is called.
 */
#pragma warning disable 1591

namespace MivaFen.Render.Uwp
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;
	using MivaFen.Content;
	using MivaFen.Graphics;


	internal class ConfigStream
	{
		/// <summary>
		/// Passed to surface.SplitPath on every draw to get the renderer that writes pixels.
		/// </summary>
		private int rendererType;
		/// <summary>
		/// Passed to UnregisterActivity on the target surface and on each newly created clip-mask
		/// surface, and copied into the temporary instances built for tiling patterns.
		/// </summary>
		private int surfaceMode;
		private object userState;

		/// <summary>
		/// Mapping used by paths and images, rebuilt by SaveDockingPane from baseMatrix and a
		/// caller matrix.
		/// </summary>
		private PdfMatrix currentMatrix;

		/// <summary>
		/// Starting point for every SaveDockingPane call, so successive calls replace currentMatrix
		/// instead of stacking up.
		/// </summary>
		private PdfMatrix baseMatrix;
		/// <summary>
		/// Read only by the two tiling-pattern methods, where it is combined with the pattern's own
		/// matrix.
		/// </summary>
		private PdfMatrix patternMatrix;

		/// <summary>
		/// The constructor pushes a base entry, and SplitPath never pops below one entry, so Peek
		/// always has an entry to return.
		/// </summary>
		private Stack<LineLayout> stateStack;
		/// <summary>
		/// Indexed by (int) of the top state's blend mode, so that value must lie in 0..15; slots
		/// 0, 13, 14 and 15 each hold a separate StreamEditor.
		/// </summary>
		private AspectTable[] blenders;
		/// <summary>
		/// One settings object reused by every fill; each draw overwrites its renderer output and
		/// soft-mask source, and the methods that set logEnabled from fillFlag reset it to false
		/// afterwards.
		/// </summary>
		private AssemblyToken fillSettings;
		/// <summary>
		/// Rebound to the top state's soft mask and clip box before each draw that has one.
		/// </summary>
		private PartitionSet softMaskSource;
		private XmlFileConverter edgeStore;
		private PartitionLayout edgeLayout;
		private ViewLoader pathBuffer;
		private CommandSettings pathCommands;
		private ImageEditor pathFlattener;
		private PageScope rasterizer;
		private ActivityCollection scanlineFiller;
		/// <summary>
		/// Holds clip-mask surfaces for reuse: SplitPath hands popped masks back, and
		/// PrintPartition asks it for one of the needed size before creating a new surface.
		/// </summary>
		private PluginManager maskPool;

		private PdfRenderingSurface surface;

		/// <summary>
		/// coverageTable goes only to scanlineFiller; the tiling methods build temporary instances
		/// that receive scanlineFiller.childSession in its place.
		/// </summary>
		internal ConfigStream(PdfRenderingSurface targetSurface, int rendererType, int surfaceMode, int[] coverageTable)
		{
			surface = targetSurface;
			this.rendererType = rendererType;
			this.surfaceMode = surfaceMode;
			currentMatrix = new PdfMatrix();
			baseMatrix = new PdfMatrix();
			patternMatrix = new PdfMatrix();

			fillSettings = new AssemblyToken();
			edgeStore = new XmlFileConverter();
			edgeLayout = new PartitionLayout(edgeStore);
			pathBuffer = new ViewLoader();
			pathCommands = new CommandSettings();
			pathFlattener = new ImageEditor(1.0, pathBuffer);

			rasterizer = new PageScope(edgeLayout);
			scanlineFiller = new ActivityCollection(coverageTable);
			softMaskSource = new PartitionSet();
			maskPool = new PluginManager();
			stateStack = new Stack<LineLayout>();

			targetSurface.UnregisterActivity(surfaceMode);

			// The base state's two boxes are separate copies of the surface bounds, and
			// childSession is the clip box that every draw reads.
			ActivatorLoader firstBranch = new ActivatorLoader();
			firstBranch.windowEnabled = new BoundingBox(targetSurface.Bounds);
			// Clone bounds because we might modify bounds when drawing tilings
			firstBranch.childSession = new BoundingBox(targetSurface.Bounds);

			LineLayout optionsNode = new LineLayout();
			optionsNode.firstId = firstBranch;
			stateStack.Push(optionsNode);

			// Blenders are looked up by blend-mode value at draw time, so the slot order must
			// match the PdfBlendMode numbering.
			blenders = new AspectTable[16];
			blenders[0] = new StreamEditor();
			blenders[1] = new ConditionManager();
			blenders[2] = new DatabaseTable();
			blenders[3] = new PaneEventArgs();
			blenders[4] = new PageResolver();
			blenders[5] = new PaneDictionary();
			blenders[6] = new ContextCollection();
			blenders[7] = new ControlQueue();
			blenders[8] = new ActionList();
			blenders[9] = new TreeNodeEventArgs();
			blenders[10] = new IconAttribute();
			blenders[11] = new SymbolService();
			blenders[12] = new FunctionScope();
			blenders[13] = new StreamEditor();
			blenders[14] = new StreamEditor();
			blenders[15] = new StreamEditor();
		}

		internal object RegisterView
		{
			get
			{
				return userState;
			}
			set
			{
				userState = value;
			}
		}
		/// <summary>
		/// Returns the stored instance itself; SplitTextFile replaces it with a copy rather than
		/// changing it in place.
		/// </summary>
		internal PdfMatrix GeneratePackage
		{
			get
			{
				return baseMatrix;
			}
		}
		internal PdfRenderingSurface JoinReference
		{
			get
			{
				return surface;
			}
		}

		/// <summary>
		/// Returns the soft mask of the top state, or null when that state has none.
		/// </summary>
		internal IMaskRenderingSurface BatchBuildProject()
		{
			return stateStack.Peek().firstId.firstId;
		}

		/// <summary>
		/// Always starts from baseMatrix, so calling it twice with the same matrix gives the same
		/// result rather than applying the matrix twice.
		/// </summary>
		internal void SaveDockingPane(PdfMatrix matrix)
		{
			currentMatrix.UpdateFrom(baseMatrix);
			currentMatrix.Multiply(matrix);
		}

		/// <summary>
		/// Stores a copy, so later changes to the caller's matrix do not affect it; currentMatrix
		/// only picks up the new base on the next SaveDockingPane call.
		/// </summary>
		internal void SplitTextFile(PdfMatrix matrix)
		{
			baseMatrix = new PdfMatrix(matrix);
		}

		internal void BuildSymbol(PdfMatrix matrix)
		{
			patternMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Reports the top state's clip box as origin plus size.
		/// </summary>
		internal void HideView(ref int x, ref int y, ref int width, ref int height)
		{
			LineLayout optionsNode = stateStack.Peek();

			x = optionsNode.firstId.childSession.X1;
			y = optionsNode.firstId.childSession.Y1;
			width = optionsNode.firstId.childSession.Width;
			height = optionsNode.firstId.childSession.Height;
		}

		internal void ProcessDevice(byte red, byte green, byte blue, byte alpha)
		{
			surface.Clear(red, green, blue, alpha);
		}

		/// <summary>
		/// Pushes a new entry built from the current top, tagged with stateName so that SplitPath
		/// can pop back to it by name.
		/// </summary>
		internal void OrderConnection(string stateName)
		{
			LineLayout optionsNode = new LineLayout(stateStack.Peek());
			optionsNode.childSession = stateName;
			stateStack.Push(optionsNode);
		}

		/// <summary>
		/// Changes only the top entry, so popping that entry brings back the earlier blend mode.
		/// </summary>
		internal void CloneControl(PdfBlendMode blendMode)
		{
			stateStack.Peek().query = blendMode;
		}

		internal PdfBlendMode OpenDirectory()
		{
			return stateStack.Peek().query;
		}

		/// <summary>
		/// With a name, it pops entries until the one carrying that name is removed or only the
		/// base remains. For example, with [base, A, B, C], SplitPath("A") pops C, B and A, and an
		/// unknown name empties the stack down to base. Without a name, it pops one entry. With
		/// only the base left, it does nothing.
		/// </summary>
		internal void SplitPath(string stateName)
		{
			if (stateStack.Count > 1)
			{
				// handle trailing q operators
				LineLayout optionsNode;
				if (stateName != null)
				{
					optionsNode = stateStack.Pop();
					while (optionsNode.childSession != stateName && stateStack.Count > 1)
						optionsNode = stateStack.Pop();
				}
				else
				{
					optionsNode = stateStack.Pop();
				}

				// The popped entry's clip mask is cleared and returned to the pool only when the
				// new top does not share the same surface; a shared mask is still in use by that
				// state.
				if (optionsNode.firstId.query != null)
				{
					if ((object)optionsNode.firstId.query != (object)stateStack.Peek().firstId.query)
					{
						(optionsNode.firstId.query as PdfRenderingSurface).Clear(0);
						maskPool.CleanOptions(optionsNode.firstId.query);
					}
				}

			}
		}

		/// <summary>
		/// Strokes a path. The path is flattened untransformed, and currentMatrix is given to the
		/// rasterizer's stroke step, whose return value is then passed on to scanlineFiller.
		/// </summary>
		internal void SaveXmlFile(GraphicPath path, StrokeContext stroke, bool strokeFlag, byte[] color)
		{
			edgeStore.ToggleDockingPane();
			pathBuffer.ToggleDockingPane();
			pathCommands.ToggleDockingPane();

			rasterizer.JoinReference();

			// The expansion given to the flattener is never below 1; for example, a matrix
			// expansion of 0.5 is raised to 1.0.
			double expansion = currentMatrix.Expansion;
			if (expansion < 1.0)
				expansion = 1.0;

			pathFlattener.ClearOutline(expansion);
			pathFlattener.SaveDockingPane(path, false, pathCommands);

			LineLayout optionsNode = stateStack.Peek();
			rasterizer.BatchBuildProject(optionsNode.firstId.childSession.X1, optionsNode.firstId.childSession.Y1, optionsNode.firstId.childSession.X2, optionsNode.firstId.childSession.Y2);

			double mildChange = rasterizer.SelectBitmap(pathFlattener, stroke, currentMatrix, 1.0, false, strokeFlag);

			// Packs the RGBA bytes as A<<24 | R<<16 | G<<8 | B; {255, 0, 0, 128} gives 0x80FF0000,
			// which as an int is negative but keeps the same bits.
			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
			MenuItemEditor maskRenderer = surface.SplitPath(rendererType);
			fillSettings.propStoreInstance = maskRenderer.ToggleToolbar(argb);
			// The blender is picked from the top state's blend mode, so each draw uses the mode in
			// effect when it runs.
			maskRenderer.activeGenerator = blenders[(int)optionsNode.query];
			// When the state has a soft mask, it is bound with the clip box's origin and size;
			// otherwise the filler gets null so it applies no mask.
			if (optionsNode.firstId.firstId != null)
			{
				softMaskSource.BuildReference(optionsNode.firstId.firstId, optionsNode.firstId.childSession.X1, optionsNode.firstId.childSession.Y1, optionsNode.firstId.childSession.Width, optionsNode.firstId.childSession.Height);
				fillSettings.currentValues = softMaskSource;
			}
			else
			{
				fillSettings.currentValues = null;
			}
			scanlineFiller.DisposeStore(rasterizer, fillSettings, maskRenderer, false, mildChange);

		}

		/// <summary>
		/// Fills a path. Unlike the stroke path, currentMatrix is applied while flattening, the
		/// fill rule is set on the rasterizer, and 1.0 is passed to the filler.
		/// </summary>
		internal void DeleteDrive(GraphicPath path, PdfFillMode fillMode, bool fillFlag, byte[] color)
		{
			edgeStore.ToggleDockingPane();
			pathBuffer.ToggleDockingPane();
			pathCommands.ToggleDockingPane();

			rasterizer.JoinReference();

			pathFlattener.ClearOutline(1.0);
			pathFlattener.BatchBuildProject(path, currentMatrix, true, pathCommands);

			LineLayout optionsNode = stateStack.Peek();
			rasterizer.BatchBuildProject(optionsNode.firstId.childSession.X1, optionsNode.firstId.childSession.Y1, optionsNode.firstId.childSession.X2, optionsNode.firstId.childSession.Y2);

			rasterizer.OpenDirectory(pathFlattener, 0);
			rasterizer.GeneratePackage = fillMode;

			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
			MenuItemEditor maskRenderer = surface.SplitPath(rendererType);
			fillSettings.propStoreInstance = maskRenderer.ToggleToolbar(argb);
			// fillFlag is set only for this fill and cleared at the end, so later draws do not
			// inherit it.
			fillSettings.logEnabled = fillFlag;
			maskRenderer.activeGenerator = blenders[(int)optionsNode.query];
			if (optionsNode.firstId.firstId != null)
			{
				softMaskSource.BuildReference(optionsNode.firstId.firstId, optionsNode.firstId.childSession.X1, optionsNode.firstId.childSession.Y1, optionsNode.firstId.childSession.Width, optionsNode.firstId.childSession.Height);
				fillSettings.currentValues = softMaskSource;
			}
			else
			{
				fillSettings.currentValues = null;
			}
			scanlineFiller.DisposeStore(rasterizer, fillSettings, maskRenderer, false, 1.0);
			fillSettings.logEnabled = false;
		}

		/// <summary>
		/// Builds a clip mask from a path and attaches it to the top state, rather than painting on
		/// the surface. A non-null stroke means shading-pattern geometry, which is stroked at a
		/// resolution taken from the matrix. Otherwise the path is filled with fillMode. The mask
		/// covers only the rasterized extent, clamped to the clip box.
		/// </summary>
		internal void PrintPartition(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool unclipped)
		{
			edgeStore.ToggleDockingPane();
			pathBuffer.ToggleDockingPane();
			pathCommands.ToggleDockingPane();

			rasterizer.JoinReference();

			pathFlattener.ClearOutline(1.0);

			if (stroke != null)
			{
				// use identity matrix because shading pattern geometry is defined in pattern space, no need to transform it
				pathFlattener.BatchBuildProject(path, new PdfMatrix(), false, pathCommands);
			}
			else
			{
				pathFlattener.BatchBuildProject(path, currentMatrix, true, pathCommands);

			}

			LineLayout optionsNode = stateStack.Peek();
			// For a state flagged by activeGenerator and an unclipped request, the rasterizer gets
			// a huge box, so the mask is not limited by the current clip.
			if (optionsNode.firstId.activeGenerator && unclipped)
				rasterizer.BatchBuildProject(-999999.0, -999999.0, 999999.0, 999999.0);
			else
				rasterizer.BatchBuildProject(optionsNode.firstId.childSession.X1, optionsNode.firstId.childSession.Y1, optionsNode.firstId.childSession.X2, optionsNode.firstId.childSession.Y2);

			double pmildChange = 1.0;

			if (stroke != null)
			{
				// matrix scaling factor is M11
				double resolution = Math.Abs(currentMatrix.M11);
				// With a 90-degree rotation M11 is zero, so M12 carries the scale; for example, a
				// matrix (0, 2, -2, 0) gives a resolution of 2.
				if (resolution < 0.0001) resolution = Math.Abs(currentMatrix.M12);

				pmildChange = rasterizer.SelectBitmap(pathFlattener, stroke, currentMatrix, resolution, false, false);
			}
			else
			{
				rasterizer.OpenDirectory(pathFlattener, 0);
				rasterizer.GeneratePackage = fillMode;
			}

			// create fill mask

			IMaskRenderingSurface fillMask = null;

			// Uses the rasterizer's extent when ReplaceDockingPane is true, adding one to the far
			// edges; otherwise the box is empty and no mask surface is made.
			BoundingBox rect = rasterizer.propStoreToken.ReplaceDockingPane ? new BoundingBox(rasterizer.propStoreToken.activeTimer, rasterizer.propStoreToken.activeGenerator, rasterizer.propStoreToken.optionsList + 1, rasterizer.propStoreToken.logEnabled + 1) : new BoundingBox();

			// Only the far edges are clamped to the clip box; the near edges come from the
			// rasterized extent.
			if (!(optionsNode.firstId.activeGenerator && unclipped))
			{
				if (rect.X2 > optionsNode.firstId.childSession.X2)
					rect.X2 = optionsNode.firstId.childSession.X2;
				if (rect.Y2 > optionsNode.firstId.childSession.Y2)
					rect.Y2 = optionsNode.firstId.childSession.Y2;
			}

			// An empty box leaves fillMask null, and QuoteBitmap is still called with it below.
			if (rect.X2 > rect.X1 && rect.Y2 > rect.Y1)
			{ 
				// A pooled surface of matching size is reused and moved to the new box; only a
				// miss creates a surface at the box position.
				fillMask = maskPool.DisposeStore(rect.Width, rect.Height);
				if (fillMask == null)
				{
					fillMask = surface.BuildSymbol(rect.X1, rect.Y1, rect.Width, rect.Height);

					(fillMask as PdfRenderingSurface).UnregisterActivity(surfaceMode);

				}
				else
				{
					fillMask.MaskBounds.X1 = rect.X1;
					fillMask.MaskBounds.Y1 = rect.Y1;
					fillMask.MaskBounds.X2 = rect.X2;
					fillMask.MaskBounds.Y2 = rect.Y2;
				}
				MenuItemEditor maskRenderer = fillMask.GetMaskRenderer() as MenuItemEditor;

				if (optionsNode.firstId.firstId != null)
				{
					// apply soft mask for filling as well

					if (!(optionsNode.firstId.activeGenerator && unclipped))
					{
						softMaskSource.BuildReference(optionsNode.firstId.firstId, optionsNode.firstId.childSession.X1, optionsNode.firstId.childSession.Y1, optionsNode.firstId.childSession.Width, optionsNode.firstId.childSession.Height);
						fillSettings.currentValues = softMaskSource;
					}
					else
					{
						fillSettings.currentValues = null;
					}
				}
				else
				{
					fillSettings.currentValues = null;
				}
				scanlineFiller.DisposeStore(rasterizer, fillSettings, maskRenderer, false, pmildChange);
			}
			// Runs whether or not a mask was drawn, so the state's clip is always replaced with
			// this result.
			optionsNode.firstId.QuoteBitmap(fillMask, rect, unclipped);

		}

		/// <summary>
		/// Sets a rectangular clip: the rectangle is cut to the current clip box, and any existing
		/// clip mask is narrowed to it.
		/// </summary>
		internal void SplitTemplate(int x, int y, int width, int height)
		{
			LineLayout optionsNode = stateStack.Peek();

			BoundingBox rect = new BoundingBox(x, y, x + width, y + height);

			rect = BoundingBox.Intersect(rect, optionsNode.firstId.childSession);

			IMaskRenderingSurface srcBitmap = null;

			// Without an existing clip mask, srcBitmap stays null and only the box changes.
			if (optionsNode.firstId.query != null)
				srcBitmap = optionsNode.firstId.query.Extract(rect);

			// also need to copy soft mask for clipping
			optionsNode.firstId.QuoteBitmap(srcBitmap, rect, false);
		}

		/// <summary>
		/// Replaces the soft mask of the top state only.
		/// </summary>
		internal void AttachGroup(IMaskRenderingSurface mask)
		{
			stateStack.Peek().firstId.BuildReference(mask);
		}

		/// <summary>
		/// Draws an image through the fill pipeline, using the unit square mapped by currentMatrix
		/// as its outline. Each sampler gets the inverse of currentMatrix combined with a scale by
		/// one over the image's pixel size, so image-pixel positions relate to device space; a
		/// 200-pixel-wide image is scaled by 1/200 to fit the unit square.
		/// </summary>
		internal void IncreaseDeployment(ConfigTable imageRenderer, ConfigTable imageMaskRenderer, bool fillFlag)
		{
			PdfMatrix matrix = new PdfMatrix(currentMatrix);
			matrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / imageRenderer.SplitTemplate.Width, 1.0 / imageRenderer.SplitTemplate.Height));
			matrix.Invert();
			imageRenderer.PrintPartition = new ConfigProvider(matrix);

			// The mask sampler gets its own matrix built from the mask's size, which can differ
			// from the image's size, and DeleteDrive is called on it.
			if (imageMaskRenderer != null)
			{
				PdfMatrix matrixm = new PdfMatrix(currentMatrix);
				matrixm.Multiply(PdfMatrix.ScaledMatrix(1.0 / imageMaskRenderer.SplitTemplate.Width, 1.0 / imageMaskRenderer.SplitTemplate.Height));
				matrixm.Invert();
				imageMaskRenderer.PrintPartition = new ConfigProvider(matrixm);
				imageMaskRenderer.DeleteDrive();
			}

			edgeStore.ToggleDockingPane();
			pathBuffer.ToggleDockingPane();
			pathCommands.ToggleDockingPane();

			rasterizer.JoinReference();

			pathFlattener.ClearOutline(1.0);
			// The outline is the unit square (0, 0)–(1, 1) in image space, flattened with
			// currentMatrix.
			GraphicPath path = new ConfigDictionary(new double[] { 0.0, 0.0, 1.0, 1.0 });
			pathFlattener.BatchBuildProject(path, currentMatrix, false, pathCommands);

			LineLayout optionsNode = stateStack.Peek();
			rasterizer.BatchBuildProject(optionsNode.firstId.childSession.X1, optionsNode.firstId.childSession.Y1, optionsNode.firstId.childSession.X2, optionsNode.firstId.childSession.Y2);
			rasterizer.OpenDirectory(pathFlattener, 0);

			MenuItemEditor maskRenderer = surface.SplitPath(rendererType);
			// The colour passed is 0, because the pixel colours come from the image sampler.
			fillSettings.propStoreInstance = maskRenderer.ToggleToolbar(0);
			maskRenderer.activeGenerator = blenders[(int)optionsNode.query];
			if (optionsNode.firstId.firstId != null)
			{
				softMaskSource.BuildReference(optionsNode.firstId.firstId, optionsNode.firstId.childSession.X1, optionsNode.firstId.childSession.Y1, optionsNode.firstId.childSession.Width, optionsNode.firstId.childSession.Height);
				fillSettings.currentValues = softMaskSource;
			}
			else
			{
				fillSettings.currentValues = null;
			}

			// Only a 1 by 1 target with the bilinear sampler takes this path, and it overwrites
			// the first strip of the image stream in place with its average colour.
			if (surface.Width == 1 && surface.Height == 1 && imageRenderer is OptionsDesigner)
			{
				// a single pixel target gets the average color of the image
				byte[] pixels = (imageRenderer.SplitTemplate.ImageStream as PdfImageStream).Strips[0];
				int red = 0;
				int green = 0;
				int blue = 0;
				for (int i = 0; i < pixels.Length; i += 3)
				{
					red += pixels[i];
					green += pixels[i + 1];
					blue += pixels[i + 2];
				}
				// The strip is read as 3-byte RGB triples; for {10, 20, 30, 30, 40, 50} the
				// averages are 20, 30 and 40, written back into both pixels.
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

			fillSettings.logEnabled = fillFlag;
			scanlineFiller.CleanOptions(rasterizer, fillSettings, maskRenderer, imageRenderer);
			fillSettings.logEnabled = false;
		}

		/// <summary>
		/// Measures the device size of the image by mapping the unit square's corners and rounding
		/// the edge lengths; a matrix scaling x by 300 and y by 200 gives 300 by 200.
		/// </summary>
		private void SelectBitmap(out int pixelWidth, out int pixelHeight)
		{
			double x0, y0;
			currentMatrix.TransformPoint(0.0, 0.0, out x0, out y0);
			double x1, y1;
			currentMatrix.TransformPoint(1.0, 0.0, out x1, out y1);
			double x2, y2;
			currentMatrix.TransformPoint(1.0, 1.0, out x2, out y2);

			pixelWidth = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + .5);
			pixelHeight = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + .5);
		}

		/// <summary>
		/// Draws an image with no mask. The downscaling mode is used only when both device
		/// dimensions are no larger than the image's; otherwise the upscaling mode is used. Opacity
		/// becomes a byte by rounding, so 0.5 becomes 128.
		/// </summary>
		internal void SortNode(PdfVisualImage image, double opacity, bool fillFlag, PdfRendererImageOptions options)
		{
			int pixelWidth, pixelHeight;
			SelectBitmap(out pixelWidth, out pixelHeight);

			ConfigTable renderer = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
			if (pixelWidth <= image.Width && pixelHeight <= image.Height)
				scalingMode = options.OpaqueImageDownscalingMode;
			else
				scalingMode = options.OpaqueImageUpscalingMode;

			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				renderer = new ActionType(image, null, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				renderer = new OptionsDesigner(image, null, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
				// The bicubic sampler also needs an AssistantStream set up with a
				// BookmarkProvider.
				AssistantStream randomImageStream = new AssistantStream();
				randomImageStream.SelectAddin(new BookmarkProvider(), true);
				renderer = new DirectoryStack(image, null, randomImageStream, (byte)(opacity * 255.0 + 0.5));
				break;
			}

			IncreaseDeployment(renderer, null, fillFlag);
		}

		/// <summary>
		/// Draws an image with a mask. A mask sampler is built first, for 1-bit or 8-bit masks
		/// only, and then passed both to the image sampler and to IncreaseDeployment. For any other
		/// bit depth, or with no mask, maskRenderer stays null.
		/// </summary>
		internal void SearchStore(PdfVisualImage image, double opacity, bool fillFlag, PdfRendererImageOptions options)
		{
			int pixelWidth, pixelHeight;
			SelectBitmap(out pixelWidth, out pixelHeight);

			ConfigTable renderer = null;
			ConfigTable maskRenderer = null;

			if (image.Mask != null)
			{
				switch (image.Mask.BitsPerComponent)
				{
				case 1:
					// Two-entry RGBA palette for 1-bit masks: bit 0 maps to the first entry and
					// bit 1 to the second.
					byte[] paletteMask = { 
						0, 0, 0, 255, 
						255, 255, 255, 255};

					// && binds tighter than ||, so Interpolate alone is enough to choose the
					// random-stream sampler, even when upscaling.
					if (pixelWidth <= image.Mask.Width && pixelHeight <= image.Mask.Height || image.Mask.Interpolate)
					{
						AssistantStream randomImageMaskStream = new AssistantStream();
						randomImageMaskStream.SelectAddin(new BookmarkProvider(), true);
						maskRenderer = new RegistryStack(image.Mask, null, randomImageMaskStream, paletteMask, (byte)(opacity * 255.0 + 0.5));
					}
					else
					{
						maskRenderer = new IconService(image.Mask, null, paletteMask, (byte)(opacity * 255.0 + 0.5));
					}

					break;
				case 8:
					if (pixelWidth <= image.Mask.Width && pixelHeight <= image.Mask.Height || image.Mask.Interpolate)
					{
						AssistantStream randomImageMaskStream = new AssistantStream();
						randomImageMaskStream.SelectAddin(new BookmarkProvider(), true);
						maskRenderer = new AspectStream(image.Mask, null, randomImageMaskStream, (byte)(opacity * 255.0 + 0.5));
					}
					else
					{
						maskRenderer = new GroupList(image.Mask, null, (byte)(opacity * 255.0 + 0.5));
					}

					break;
				}

			}

			// This branch uses the options' transparent-image modes, not the opaque or indexed
			// ones.
			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
			if (pixelWidth <= image.Width && pixelHeight <= image.Height)
				scalingMode = options.TransparentImageDownscalingMode;
			else
				scalingMode = options.TransparentImageUpscalingMode;


			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				renderer = new ImageHelper(image, null, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				renderer = new OptionsLoader(image, null, (byte)(opacity * 255.0 + 0.5), maskRenderer);
				break;
			case PdfRendererImageScalingMode.Bicubic:
				AssistantStream randomImageStream = new AssistantStream();
				randomImageStream.SelectAddin(new BookmarkProvider(), true);
				renderer = new ComponentService(image, null, randomImageStream, (byte)(opacity * 255.0 + 0.5), maskRenderer);
				break;
			}

			IncreaseDeployment(renderer, maskRenderer, fillFlag);
		}

		/// <summary>
		/// Picks samplers that take no palette, but uses the indexed-image scaling options.
		/// </summary>
		internal void ConnectDirectory(PdfVisualImage image, double opacity, bool fillFlag, PdfRendererImageOptions options)
		{
			int pixelWidth, pixelHeight;
			SelectBitmap(out pixelWidth, out pixelHeight);

			ConfigTable renderer = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
			if (pixelWidth <= image.Width && pixelHeight <= image.Height)
				scalingMode = options.IndexedImageDownscalingMode;
			else
				scalingMode = options.IndexedImageUpscalingMode;

			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				renderer = new GroupList(image, null, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				renderer = new EditorContext(image, null, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
				AssistantStream randomImageStream = new AssistantStream();
				randomImageStream.SelectAddin(new BookmarkProvider(), true);
				renderer = new AspectStream(image, null, randomImageStream, (byte)(opacity * 255.0 + 0.5));
				break;
			}

			IncreaseDeployment(renderer, null, fillFlag);
		}

		/// <summary>
		/// Same choice as above, but the samplers get the caller's palette.
		/// </summary>
		internal void UncheckMenuItem(PdfVisualImage image, byte[] palette, double opacity, bool fillFlag, PdfRendererImageOptions options)
		{
			int pixelWidth, pixelHeight;
			SelectBitmap(out pixelWidth, out pixelHeight);

			ConfigTable renderer = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
			if (pixelWidth <= image.Width && pixelHeight <= image.Height)
				scalingMode = options.IndexedImageDownscalingMode;
			else
				scalingMode = options.IndexedImageUpscalingMode;

			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				renderer = new IconService(image, null, palette, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				renderer = new RegistryAttribute(image, null, palette, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
				AssistantStream randomImageStream = new AssistantStream();
				randomImageStream.SelectAddin(new BookmarkProvider(), true);
				renderer = new RegistryStack(image, null, randomImageStream, palette, (byte)(opacity * 255.0 + 0.5));
				break;
			}

			IncreaseDeployment(renderer, null, fillFlag);
		}

		/// <summary>
		/// Uses the black-and-white scaling options; the nearest and bilinear samplers match the
		/// palette version above, while bicubic uses DeploymentTree.
		/// </summary>
		internal void DisposeAssistant(PdfVisualImage image, byte[] palette, double opacity, bool fillFlag, PdfRendererImageOptions options)
		{
			int pixelWidth, pixelHeight;
			SelectBitmap(out pixelWidth, out pixelHeight);

			ConfigTable renderer = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
			if (pixelWidth <= image.Width && pixelHeight <= image.Height)
				scalingMode = options.BlackWhiteImageDownscalingMode;
			else
				scalingMode = options.BlackWhiteImageUpscalingMode;

			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				renderer = new IconService(image, null, palette, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				renderer = new RegistryAttribute(image, null, palette, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
				AssistantStream randomImageStream = new AssistantStream();
				randomImageStream.SelectAddin(new BookmarkProvider(), true);
				renderer = new DeploymentTree(image, null, randomImageStream, palette, (byte)(opacity * 255.0 + 0.5));
				break;
			}

			IncreaseDeployment(renderer, null, fillFlag);
		}

		/// <summary>
		/// Copies the whole source surface, from its own bounds origin, to the destination point,
		/// with no mask.
		/// </summary>
		internal void DisposeEmulator(PdfRenderingSurface source, int destX, int destY)
		{
			DisposeEmulator(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, destX, destY, null, 0);
		}

		/// <summary>
		/// Copies a rectangle of source onto this surface with the blender of the top state's blend
		/// mode, and passes the mask and flags through to the renderer.
		/// </summary>
		internal void DisposeEmulator(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskFlags)
		{
			MenuItemEditor maskRenderer = surface.SplitPath(rendererType);
			LineLayout optionsNode = stateStack.Peek();

			maskRenderer.activeGenerator = blenders[(int)optionsNode.query];

			maskRenderer.BuildStream(source, sourceX, sourceY, width, height, destX, destY, mask, maskFlags);
		}

		/// <summary>
		/// Fills the current clip box with a tiling pattern. Tiles are first copied into a
		/// clip-sized temporary surface, and that surface is then composited at the clip origin,
		/// through the soft mask when there is one. An empty clip box draws nothing.
		/// </summary>
		internal void QuotePartition(GraphicPattern tilingPattern, double opacity)
		{
			LineLayout optionsNode = stateStack.Peek();
			if (optionsNode.firstId.childSession.Width == 0 || optionsNode.firstId.childSession.Height == 0)
				return;
			BoundingBox clip = optionsNode.firstId.childSession;

			PdfRenderingSurface pattern = tilingPattern.Tile;

			PdfMatrix mtx = new PdfMatrix(patternMatrix);
			mtx.Multiply(tilingPattern.Matrix);

			// The fast path needs a pattern box that starts at the origin and matches the steps,
			// plus a matrix that only scales or turns by 90 degrees, so tiles lie on an integer
			// grid w by h apart.
			bool scaled = tilingPattern.Bbox[0] == 0.0 && tilingPattern.Bbox[1] == 0.0 &&
				tilingPattern.Bbox[2] == tilingPattern.XStep && tilingPattern.Bbox[3] == tilingPattern.YStep && (mtx.IsScaled() || mtx.Is90Rotated());

			double[] pts = mtx.TransformRectangle(tilingPattern.Bbox[0], tilingPattern.Bbox[1], tilingPattern.Bbox[2], tilingPattern.Bbox[3]);
			// make sure patterns do not vanish
			double w = pts[2] - pts[0];
			double h = pts[3] - pts[1];
			// wi and hi are divisors in the fast path, so a tile thinner than one pixel is counted
			// as one.
			int wi = (int)w;
			int hi = (int)h;
			if (wi == 0)
				wi = 1;
			if (hi == 0)
				hi = 1;

			// intersect tiling and clipping bboxes
			PdfMatrix matrixInv = new PdfMatrix(mtx);
			matrixInv.Invert();
			double[] bbox2 = matrixInv.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);

			// Tile index range from the clip box mapped back into pattern space, widened by the
			// tile box so partly visible tiles count. For clip x 0..100, a box 0..10 and XStep 10,
			// i runs from -1 to 10.
			int i1 = (int)Math.Floor((bbox2[0] - tilingPattern.Bbox[2]) / tilingPattern.XStep);
			int i2 = (int)Math.Ceiling((bbox2[2] - tilingPattern.Bbox[0]) / tilingPattern.XStep);
			int j1 = (int)Math.Floor((bbox2[1] - tilingPattern.Bbox[3]) / tilingPattern.YStep);
			int j2 = (int)Math.Ceiling((bbox2[3] - tilingPattern.Bbox[1]) / tilingPattern.YStep);
			if (scaled)
			{
				int mtxI = (int)(mtx.TX + 0.5);
				int mtyI = (int)(mtx.TY + 0.5);
				// Integer division truncates toward zero, so the quotient is lowered by one when
				// the clip edge lies before the pattern origin. With clip.X1 = 5, origin 12 and wi
				// = 10, (5-12)/10 is 0, which becomes -1. These values can only widen the range.
				int tmpint = (clip.X1 - mtxI) / wi;

				if (clip.X1 < mtxI)
					tmpint--;
				if (tmpint < i1)
					i1 = tmpint;
				tmpint = (clip.X2 - mtxI) / wi;
				if (clip.X2 <= mtxI)
					tmpint--;
				if (tmpint > i2)
					i2 = tmpint;
				tmpint = (clip.Y1 - mtyI) / hi;
				if (clip.Y1 < mtyI)
					tmpint--;
				if (tmpint < j1)
					j1 = tmpint;
				tmpint = (clip.Y2 - mtyI) / hi;
				if (clip.Y2 <= mtyI)
					tmpint--;
				if (tmpint > j2)
					j2 = tmpint;
			}

			// Offset of the mapped box corner from the translation, added to each mapped step
			// origin in the general loop.
			double ttx = pts[0] - mtx.TX;
			double tty = pts[1] - mtx.TY;

			// The temporary instance has its own fresh state stack, so tile copies use only its
			// base state.
			PdfRenderingSurface tmp = surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
			ConfigStream tmpOut = new ConfigStream(tmp, rendererType, surfaceMode, scanlineFiller.childSession);

			// A nonzero ArgbFill is applied to the tile through SetColorForOpaquePixels before any
			// copy; zero leaves the tile as it is.
			if (tilingPattern.ArgbFill != 0)
				pattern.SetColorForOpaquePixels(tilingPattern.ArgbFill);

			// If the first tile starts inside the clip box, one more column (or row) is added
			// before it so the left or top edge is covered.
			int ix = (int)(mtx.TX + i1 * w + 0.5) - clip.X1;
			if (ix > 0)
				i1--;

			int iy = (int)(mtx.TY + j1 * h + 0.5) - clip.Y1;
			if (iy > 0)
				j1--;

			// Read before the loops; after the loops, a merged copy of it with opacity applied
			// masks the final composite.
			IMaskRenderingSurface filling = optionsNode.firstId.firstId;
			if (scaled)
			{
				for (int i = i1; i <= i2; i++)
				{
					ix = (int)(mtx.TX + i * w + 0.5) - clip.X1;

					// Tiles entirely left of or past the clip width are skipped.
					if (ix + tilingPattern.Tile.Bounds.Width < 0 || ix >= clip.Width)
						continue;

					int xdest, ydest;
					int xdestw, ydestw;
					int w2;
					// A tile hanging over the left edge is copied from -ix pixels into its source
					// and narrowed by that much; for example, ix = -3 with width 10 copies 7
					// columns from source x 3.
					if (ix < 0)
					{
						w2 = tilingPattern.Tile.Bounds.Width + ix;
						xdest = 0;
						xdestw = -ix;
					}
					else
					{
						w2 = tilingPattern.Tile.Bounds.Width;
						xdest = ix;
						xdestw = 0;
					}
					// The copied width is also trimmed so it ends at the clip box's right edge.
					if (xdest + w2 > clip.Width)
					{
						w2 = clip.Width - xdest;
					}

					for (int j = j1; j <= j2; j++)
					{
						iy = (int)(mtx.TY + j * h + 0.5) - clip.Y1;

						if (iy + tilingPattern.Tile.Bounds.Height < 0 || iy >= clip.Height)
							continue;

						int h2;
						if (iy < 0)
						{
							h2 = tilingPattern.Tile.Bounds.Height + iy;
							ydest = 0;
							ydestw = -iy;
						}
						else
						{
							h2 = tilingPattern.Tile.Bounds.Height;
							ydest = iy;
							ydestw = 0;
						}
						if (ydest + h2 > clip.Height)
						{
							h2 = clip.Height - ydest;
						}

						tmpOut.DisposeEmulator(pattern, xdestw, ydestw, w2, h2, xdest, ydest, null, 0);
					}
				}
			}
			else
			{
				for (int i = i1; i <= i2; i++)
				{
					for (int j = j1; j <= j2; j++)
					{
						// General path: each tile origin is mapped through the matrix separately,
						// and the same edge trimming is applied on both axes.
						double t1 = i * tilingPattern.XStep;
						double t2 = j * tilingPattern.YStep;
						mtx.TransformPoint(ref t1, ref t2);

						ix = (int)(t1 + ttx + 0.5) - clip.X1;
						if (ix + tilingPattern.Tile.Width < 0 || ix >= clip.Width)
							continue;
						iy = (int)(t2 + tty + 0.5) - clip.Y1;
						if (iy + tilingPattern.Tile.Height < 0 || iy >= clip.Height)
							continue;

						int xdest, ydest;
						int xdestw, ydestw;
						int w2, h2;
						if (ix < 0)
						{
							w2 = tilingPattern.Tile.Width + ix;
							xdest = 0;
							xdestw = -ix;
						}
						else
						{
							w2 = tilingPattern.Tile.Width;
							xdest = ix;
							xdestw = 0;
						}
						if (xdest + w2 > clip.Width)
						{
							w2 = clip.Width - xdest;
						}
						if (iy < 0)
						{
							h2 = tilingPattern.Tile.Height + iy;
							ydest = 0;
							ydestw = -iy;
						}
						else
						{
							h2 = tilingPattern.Tile.Height;
							ydest = iy;
							ydestw = 0;
						}
						if (ydest + h2 > clip.Height)
						{
							h2 = clip.Height - ydest;
						}

						// copy the tile to the destination bitmap
						tmpOut.DisposeEmulator(pattern, xdestw, ydestw, w2, h2, xdest, ydest, null, 0);
					}
				}
			}

			// Opacity becomes a byte by rounding, so 0.25 gives 64, applied to the merged soft
			// mask.
			if (filling != null)
			{
				filling = filling.Merge(filling, new BoundingBox());
				filling.Adjust((byte)(255 * opacity + 0.5));
			}
			// The finished temporary surface lands at the clip box's origin on this surface, using
			// the top state's blender.
			DisposeEmulator(tmp, 0, 0, tmp.Width, tmp.Height, clip.X1, clip.Y1, filling, 0);
		}

		/// <summary>
		/// Same tiling as QuotePartition, except that the clip box is mapped back into pattern
		/// space from the device origin, not from clip.X1/Y1. The i and j range therefore starts
		/// from the origin and can cover more tiles than the clip box needs.
		/// </summary>
		internal void NavigateVector(GraphicPattern tilingPattern, double opacity)
		{
			LineLayout optionsNode = stateStack.Peek();
			if (optionsNode.firstId.childSession.Width == 0 || optionsNode.firstId.childSession.Height == 0)
				return;
			BoundingBox clip = optionsNode.firstId.childSession;

			PdfRenderingSurface pattern = tilingPattern.Tile;

			PdfMatrix mtx = new PdfMatrix(patternMatrix);
			mtx.Multiply(tilingPattern.Matrix);

			bool scaled = tilingPattern.Bbox[0] == 0.0 && tilingPattern.Bbox[1] == 0.0 &&
				tilingPattern.Bbox[2] == tilingPattern.XStep && tilingPattern.Bbox[3] == tilingPattern.YStep && (mtx.IsScaled() || mtx.Is90Rotated());

			double[] pts = mtx.TransformRectangle(tilingPattern.Bbox[0], tilingPattern.Bbox[1], tilingPattern.Bbox[2], tilingPattern.Bbox[3]);
			// make sure patterns do not vanish
			double w = pts[2] - pts[0];
			double h = pts[3] - pts[1];
			int wi = (int)w;
			int hi = (int)h;
			if (wi == 0)
				wi = 1;
			if (hi == 0)
				hi = 1;

			// intersect tiling and clipping bboxes
			PdfMatrix matrixInv = new PdfMatrix(mtx);
			matrixInv.Invert();
			// Maps (0, 0)–(clip.X2, clip.Y2), so the lower index bounds reach back to the device
			// origin.
			double[] bbox2 = matrixInv.TransformRectangle(0.0, 0.0, clip.X2, clip.Y2);

			int i1 = (int)Math.Floor((bbox2[0] - tilingPattern.Bbox[2]) / tilingPattern.XStep);
			int i2 = (int)Math.Ceiling((bbox2[2] - tilingPattern.Bbox[0]) / tilingPattern.XStep);
			int j1 = (int)Math.Floor((bbox2[1] - tilingPattern.Bbox[3]) / tilingPattern.YStep);
			int j2 = (int)Math.Ceiling((bbox2[3] - tilingPattern.Bbox[1]) / tilingPattern.YStep);
			if (scaled)
			{
				int mtxI = (int)(mtx.TX + 0.5);
				int mtyI = (int)(mtx.TY + 0.5);
				int tmpint = (clip.X1 - mtxI) / wi;
				if (clip.X1 < mtxI)
					tmpint--;
				if (tmpint < i1)
					i1 = tmpint;

				tmpint = (clip.X2 - mtxI) / wi;
				if (clip.X2 <= mtxI)
					tmpint--;
				if (tmpint > i2)
					i2 = tmpint;

				tmpint = (clip.Y1 - mtyI) / hi;
				if (clip.Y1 < mtyI)
					tmpint--;
				if (tmpint < j1)
					j1 = tmpint;

				tmpint = (clip.Y2 - mtyI) / hi;
				if (clip.Y2 <= mtyI)
					tmpint--;
				if (tmpint > j2)
					j2 = tmpint;
			}

			double ttx = pts[0] - mtx.TX;
			double tty = pts[1] - mtx.TY;

			PdfRenderingSurface tmp = surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
			ConfigStream tmpOut = new ConfigStream(tmp, rendererType, surfaceMode, scanlineFiller.childSession);

			if (tilingPattern.ArgbFill != 0)
				pattern.SetColorForOpaquePixels(tilingPattern.ArgbFill);

			// Here the tile origin is tested against clip.X1, so the extra column on the left is
			// decided relative to the clip box.
			int ix = (int)(mtx.TX + i1 * w + 0.5) - clip.X1;
			if (ix > 0)
				i1--;

			int iy = (int)(mtx.TY + j1 * h + 0.5) - clip.Y1;
			if (iy > 0)
				j1--;

			IMaskRenderingSurface filling = optionsNode.firstId.firstId;

			if (scaled)
			{
				for (int i = i1; i <= i2; i++)
				{
					// Tile offsets are shifted by clip.X1/Y1, because the temporary surface is
					// drawn at the clip origin.
					ix = (int)(mtx.TX + i * w + 0.5) - clip.X1;

					if (ix + tilingPattern.Tile.Bounds.Width < 0 || ix >= clip.Width)
						continue;

					int xdest, ydest;
					int xdestw, ydestw;
					int w2;
					if (ix < 0)
					{
						w2 = tilingPattern.Tile.Bounds.Width + ix;
						xdest = 0;
						xdestw = -ix;
					}
					else
					{
						w2 = tilingPattern.Tile.Bounds.Width;
						xdest = ix;
						xdestw = 0;
					}
					if (xdest + w2 > clip.Width)
					{
						w2 = clip.Width - xdest;
					}

					for (int j = j1; j <= j2; j++)
					{
						iy = (int)(mtx.TY + j * h + 0.5) - clip.Y1;

						if (iy + tilingPattern.Tile.Bounds.Height < 0 || iy >= clip.Height)
							continue;

						int h2;
						if (iy < 0)
						{
							h2 = tilingPattern.Tile.Bounds.Height + iy;
							ydest = 0;
							ydestw = -iy;
						}
						else
						{
							h2 = tilingPattern.Tile.Bounds.Height;
							ydest = iy;
							ydestw = 0;
						}
						if (ydest + h2 > clip.Height)
						{
							h2 = clip.Height - ydest;
						}

						tmpOut.DisposeEmulator(pattern, xdestw, ydestw, w2, h2, xdest, ydest, null, 0);
					}
				}
			}
			else
			{
				// General path: each tile origin is mapped separately, and tiles are trimmed to
				// the clip-sized surface on both axes.
				for (int i = i1; i <= i2; i++)
				{
					for (int j = j1; j <= j2; j++)
					{
						double t1 = i * tilingPattern.XStep;
						double t2 = j * tilingPattern.YStep;
						mtx.TransformPoint(ref t1, ref t2);

						ix = (int)(t1 + ttx + 0.5) - clip.X1;
						if (ix + tilingPattern.Tile.Width < 0 || ix >= clip.Width)
							continue;
						iy = (int)(t2 + tty + 0.5) - clip.Y1;
						if (iy + tilingPattern.Tile.Height < 0 || iy >= clip.Height)
							continue;

						int xdest, ydest;
						int xdestw, ydestw;
						int w2, h2;
						if (ix < 0)
						{
							w2 = tilingPattern.Tile.Width + ix;
							xdest = 0;
							xdestw = -ix;
						}
						else
						{
							w2 = tilingPattern.Tile.Width;
							xdest = ix;
							xdestw = 0;
						}
						if (xdest + w2 > clip.Width)
						{
							w2 = clip.Width - xdest;
						}
						if (iy < 0)
						{
							h2 = tilingPattern.Tile.Height + iy;
							ydest = 0;
							ydestw = -iy;
						}
						else
						{
							h2 = tilingPattern.Tile.Height;
							ydest = iy;
							ydestw = 0;
						}
						if (ydest + h2 > clip.Height)
						{
							h2 = clip.Height - ydest;
						}

						// copy the tile to the destination bitmap
						tmpOut.DisposeEmulator(pattern, xdestw, ydestw, w2, h2, xdest, ydest, null, 0);
					}
				}
			}

			// As in QuotePartition, a merged copy of the soft mask with the rounded opacity masks
			// the final composite.
			if (filling != null)
			{
				filling = filling.Merge(filling, new BoundingBox());
				filling.Adjust((byte)(255 * opacity + 0.5));
			}
			DisposeEmulator(tmp, 0, 0, tmp.Width, tmp.Height, clip.X1, clip.Y1, filling, 0);
		}

	}
}

#pragma warning restore 1591
