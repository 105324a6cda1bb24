/*
 * Holds the drawing state for one rendering surface and turns paths, images and tiling patterns
 * into pixels on it. A stack of group entries carries the clip box, an optional mask surface, the
 * blend mode and a group name. Every draw reads the top entry, and DisableDockingPane and
 * RegisterTeltanex push entries and unwind them above a fixed root. Fills, strokes, masks and
 * images share one chain of storages, path converter, scanline rasterizer and scanline renderer,
 * so each call first runs RegisterNetwork and FindSolution on them. Mask surfaces from popped
 * groups go into a pool that UnregisterPath draws from, and tiling patterns are painted on a
 * separate surface by a nested ProjectOptions and then blended back.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Android
{
	// A common container class for a set of renderer options
	internal class ProjectOptions
	{
		/// <summary>
		/// Passed to surface.OrderMenuItem on each draw to get the renderer context, and handed on
		/// to the nested renderers made for tiling patterns.
		/// </summary>
		private int renderMode;

		/// <summary>
		/// Given to ShowControl on the main surface in the constructor and on each newly created
		/// mask surface, and copied into nested renderers.
		/// </summary>
		private int surfaceFormat;

		/// <summary>
		/// Caller data exposed through RebuildDomain; nothing in this class reads it.
		/// </summary>
		private object userState;

		/// <summary>
		/// Matrix used for fills, strokes, images and image size estimates. RebuildXmlFile rewrites
		/// this same instance in place, so the field never points to a new object.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix currentMatrix;

		/// <summary>
		/// Base matrix that RebuildXmlFile starts from. CopyMemory replaces the field with a new
		/// PdfMatrix built from its argument.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix pageMatrix;

		/// <summary>
		/// Base matrix for tiling patterns, combined with each pattern's own matrix in SplitCommand
		/// and Uncheck; ClearPlugin replaces it.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix patternMatrix;

		/// <summary>
		/// Group entries, top first. The constructor pushes a root entry whose clip box is the
		/// surface bounds, and draw calls only ever Peek.
		/// </summary>
		private Stack<ToolbarList> groupStack;

		/// <summary>
		/// Sixteen blend renderers indexed by the integer value of the top entry's blend mode, so
		/// that value must lie in 0..15.
		/// </summary>
		private PluginStack[] blendRenderers;

		/// <summary>
		/// Shared options passed to the scanline renderer. Each draw sets childGenerator and
		/// parentKeywords, and fills and images set versionHandle only for the call and reset it to
		/// false afterwards.
		/// </summary>
		private PackageService rasterOptions;

		/// <summary>
		/// Reused clip wrapper. EditDrive loads it with the top entry's mask and clip box before it
		/// is attached as parentKeywords.
		/// </summary>
		private TeltanexList clipMask;

		/// <summary>
		/// Cell storage wrapped by cellRasterizer. It, vertexStorage and pathStorage all get
		/// RegisterNetwork at the start of every path or image draw.
		/// </summary>
		private DriveCollection cellStorage;

		/// <summary>
		/// Built over cellStorage and wrapped in turn by scanlineRasterizer.
		/// </summary>
		private ComponentProvider cellRasterizer;

		/// <summary>
		/// Vertex storage that pathConverter is built on.
		/// </summary>
		private AssemblySerializer vertexStorage;

		/// <summary>
		/// Target that pathConverter writes each converted path into.
		/// </summary>
		private RegistryProvider pathStorage;

		/// <summary>
		/// Built with 1.0 over vertexStorage; TestDomain sets its scale on every call, to 1.0
		/// everywhere except the stroke in AttachDockingPane.
		/// </summary>
		private TextFileDictionary pathConverter;

		/// <summary>
		/// Takes converted paths, is bounded through TestProcess, and feeds the scanline renderer;
		/// after UnregisterPath its handlerPosition gives the extent of the drawn shape.
		/// </summary>
		private ResourceSet scanlineRasterizer;

		/// <summary>
		/// Built from the lookup table; its activeContainer value is passed to the nested renderers
		/// created for tiling patterns.
		/// </summary>
		private NodeSerializer scanlineRenderer;

		/// <summary>
		/// Pool of mask surfaces. RegisterTeltanex adds the surfaces of popped groups, and
		/// UnregisterPath asks it by width and height before creating a new one.
		/// </summary>
		private RegistryService surfacePool;

		/// <summary>
		/// Main target surface; fills, strokes and images render through the context its
		/// OrderMenuItem returns.
		/// </summary>
		private MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface;

		// Creates a new renderer options with the given surface
		internal ProjectOptions(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int renderMode, int surfaceFormat, int[] lookupTable)
		{
			// The render chain is built in dependency order: cellRasterizer needs cellStorage,
			// pathConverter needs vertexStorage and scanlineRasterizer needs cellRasterizer. The
			// lookup table goes only to the scanline renderer.
			this.surface = surface;
			this.renderMode = renderMode;
			this.surfaceFormat = surfaceFormat;
			this.currentMatrix = new MivaFen.Graphics.PdfMatrix();
			this.pageMatrix = new MivaFen.Graphics.PdfMatrix();
			this.patternMatrix = new MivaFen.Graphics.PdfMatrix();
			this.rasterOptions = new PackageService();
			this.cellStorage = new DriveCollection();
			this.cellRasterizer = new ComponentProvider(this.cellStorage);
			this.vertexStorage = new AssemblySerializer();
			this.pathStorage = new RegistryProvider();
			this.pathConverter = new TextFileDictionary(1.0, this.vertexStorage);
			this.scanlineRasterizer = new ResourceSet(this.cellRasterizer);
			this.scanlineRenderer = new NodeSerializer(lookupTable);
			this.clipMask = new TeltanexList();
			this.surfacePool = new RegistryService();
			this.groupStack = new Stack<ToolbarList>();
			surface.ShowControl(surfaceFormat);
			ConnectionStack gs = new ConnectionStack();
			// The root state gets two separate boxes from surface.Bounds; activeContainer is the
			// clip box that every draw bounds the rasterizer with.
			gs.lastVariable = new MivaFen.Rendering.Core.BoundingBox(surface.Bounds);
			gs.activeContainer = new MivaFen.Rendering.Core.BoundingBox(surface.Bounds);
			ToolbarList item = new ToolbarList();
			item.categoryInitialized = gs;
			// This root entry must stay at the bottom of the stack. RegisterTeltanex never pops
			// below a count of one, and every draw call reads Peek().
			this.groupStack.Push(item);
			// The blend mode cast to int picks the slot. Slots 0 and 12 to 15 each hold their own
			// ActionContext instance.
			this.blendRenderers = new PluginStack[16];
			this.blendRenderers[0] = new ActionContext();
			this.blendRenderers[1] = new StreamDesigner();
			this.blendRenderers[2] = new ComponentSerializer();
			this.blendRenderers[3] = new ToolbarQueue();
			this.blendRenderers[4] = new DiskInfo();
			this.blendRenderers[5] = new IconAttribute();
			this.blendRenderers[6] = new PackageTree();
			this.blendRenderers[7] = new AddinStack();
			this.blendRenderers[8] = new WindowLayout();
			this.blendRenderers[9] = new AssemblyManager();
			this.blendRenderers[10] = new QueueDictionary();
			this.blendRenderers[11] = new SymbolContext();
			this.blendRenderers[12] = new ActionContext();
			this.blendRenderers[13] = new ActionContext();
			this.blendRenderers[14] = new ActionContext();
			this.blendRenderers[15] = new ActionContext();
		}

		internal object RebuildDomain
		{
			get
			{
				return this.userState;
			}
			set
			{
				this.userState = value;
			}
		}

		/// <summary>
		/// Returns the stored instance itself; after CopyMemory a reference taken earlier no longer
		/// matches the field.
		/// </summary>
		internal MivaFen.Graphics.PdfMatrix RemoveDisk
		{
			get
			{
				return this.pageMatrix;
			}
		}

		internal MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface FindSolution
		{
			get
			{
				return this.surface;
			}
		}

		internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface TestProcess()
		{
			// Reads the mask surface of the top entry's state, the same one draws attach as a clip
			// mask; it is null when no mask is set.
			ToolbarList current = this.groupStack.Peek();
			return current.categoryInitialized.categoryInitialized;
		}

		internal void RebuildXmlFile(MivaFen.Graphics.PdfMatrix matrix)
		{
			// currentMatrix becomes pageMatrix multiplied by matrix, so CopyMemory must run first
			// for a new page matrix to count. Each call starts again from the page matrix instead
			// of stacking on the previous result.
			this.currentMatrix.UpdateFrom(this.pageMatrix);
			this.currentMatrix.Multiply(matrix);
		}

		internal void CopyMemory(MivaFen.Graphics.PdfMatrix matrix)
		{
			this.pageMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
		}

		internal void ClearPlugin(MivaFen.Graphics.PdfMatrix matrix)
		{
			// SplitCommand and Uncheck read this matrix on every pattern draw.
			this.patternMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
		}

		internal void CloneMenu(ref int x, ref int y, ref int width, ref int height)
		{
			// Outputs the top entry's clip box as its corner plus its size.
			ToolbarList current = this.groupStack.Peek();
			x = current.categoryInitialized.activeContainer.X1;
			y = current.categoryInitialized.activeContainer.Y1;
			width = current.categoryInitialized.activeContainer.Width;
			height = current.categoryInitialized.activeContainer.Height;
		}

		internal void DetachVector(byte red, byte green, byte blue, byte alpha)
		{
			// Clears the whole main surface without consulting the group stack or its clip box.
			this.surface.Clear(red, green, blue, alpha);
		}

		internal void DisableDockingPane(string groupName)
		{
			// The new group starts as a copy of the group on top of the stack, so it inherits its
			// clip and blend state. The name lets RegisterTeltanex unwind to this entry.
			ToolbarList it = new ToolbarList(this.groupStack.Peek());
			it.activeContainer = groupName;
			this.groupStack.Push(it);
		}

		internal void AllocateFunction(MivaFen.Graphics.PdfBlendMode blendMode)
		{
			ToolbarList current = this.groupStack.Peek();
			// Sets the blend mode on the top entry only; the entry below is a separate object and
			// keeps its own value.
			current.activeWindow = blendMode;
		}

		internal MivaFen.Graphics.PdfBlendMode ShowServer()
		{
			ToolbarList current = this.groupStack.Peek();
			return current.activeWindow;
		}

		internal void RegisterTeltanex(string groupName)
		{
			// Nothing happens when only the root is left, so the root is never popped.
			if (this.groupStack.Count > 1)
			{
				ToolbarList current;
				// With a name, entries are popped until one with that name is removed or only the
				// root remains. Example: with root, A, B, C on the stack and name B, C and then B
				// are popped, leaving root and A; an unknown name pops everything above the root.
				if (groupName != null)
				{
					current = this.groupStack.Pop();
					while (current.activeContainer != groupName && this.groupStack.Count > 1)
					{
						current = this.groupStack.Pop();
					}
				}
				else
				{
					// With null, exactly one entry is popped.
					current = this.groupStack.Pop();
				}

				// Only the entry popped last is checked. Its surface is cleared and pooled when
				// only the root remains or when the new top holds a different surface reference,
				// so a surface the new top still uses is kept out of the pool.
				if (current.categoryInitialized.activeWindow != null)
				{
					if ((this.groupStack.Count == 1) || (current.categoryInitialized.activeWindow != this.groupStack.Peek().categoryInitialized.activeWindow))
					{
						// cleanup
						((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)current.categoryInitialized.activeWindow).Clear(0);

						// add to pool
						this.surfacePool.AddImage(current.categoryInitialized.activeWindow);
					}
				}
			}
		}

		// An internal method for stroking the outline of the given path
		internal void AttachDockingPane(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.Core.StrokeContext stroke, bool antialias, byte[] color)
		{
			// Every draw first runs RegisterNetwork on the three storages and FindSolution on the
			// rasterizer, because the whole chain is shared between calls.
			this.cellStorage.RegisterNetwork();
			this.vertexStorage.RegisterNetwork();
			this.pathStorage.RegisterNetwork();

			this.scanlineRasterizer.FindSolution();
			MivaFen.Graphics.PdfMatrix ctm = this.currentMatrix;
			// The matrix expansion sets the converter scale but never below 1: an expansion of
			// 0.25 uses 1, while 3 uses 3.
			double scale = ctm.Expansion;

			if (scale < 1F)
			{
				scale = 1F;
			}

			this.pathConverter.TestDomain(scale);
			// The path goes into pathStorage without the matrix; the matrix is passed with the
			// stroke to PublishProcess below instead.
			this.pathConverter.CopyMemory(path, false, this.pathStorage);
			ToolbarList current = this.groupStack.Peek();
			// Limits rasterization to the top entry's clip box.
			this.scanlineRasterizer.TestProcess(current.categoryInitialized.activeContainer.X1, current.categoryInitialized.activeContainer.Y1, current.categoryInitialized.activeContainer.X2, current.categoryInitialized.activeContainer.Y2);
			this.scanlineRasterizer.PublishProcess(this.pathConverter, stroke, ctm, 1.0, false, antialias);
			// Packs bytes stored as red, green, blue, alpha into ARGB. Example: {255,0,0,128}
			// gives 0x80FF0000. Alpha of 128 or more sets the sign bit, so the int is negative,
			// and addition gives the same result as OR because the bytes do not overlap.
			int argbFill = (((int)color[3]) << 24) + (((int)color[0]) << 16) + (((int)color[1]) << 8) + ((int)color[2]);
			// The surface supplies a context for renderMode, whose firstCancel is then set to the
			// blend renderer of the top entry's mode.
			TextFileOptions contextInfo = this.surface.OrderMenuItem(this.renderMode);
			this.rasterOptions.childGenerator = contextInfo.BuildNetwork(argbFill);
			contextInfo.firstCancel = this.blendRenderers[(int)(current.activeWindow)];

			// With a mask on the top entry, clipMask is loaded with it and the clip box; otherwise
			// parentKeywords is cleared so a mask from an earlier call is not carried over.
			if (current.categoryInitialized.categoryInitialized != null)
			{
				this.clipMask.EditDrive(current.categoryInitialized.categoryInitialized, current.categoryInitialized.activeContainer.X1, current.categoryInitialized.activeContainer.Y1, current.categoryInitialized.activeContainer.Width, current.categoryInitialized.activeContainer.Height);
				this.rasterOptions.parentKeywords = this.clipMask;
			}
			else
			{
				this.rasterOptions.parentKeywords = null;
			}

			this.scanlineRenderer.UnregisterTextFile(
				this.scanlineRasterizer,
				this.rasterOptions,
				contextInfo,
				false);
		}

		// An internal method for filling the given path
		internal void OrderMenuItem(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Graphics.PdfFillMode fillMode, bool antialias, byte[] color)
		{
			// Same setup as the stroke, but the converter scale stays 1.0 and the current matrix
			// is applied while the path is flattened.
			this.cellStorage.RegisterNetwork();
			this.vertexStorage.RegisterNetwork();
			this.pathStorage.RegisterNetwork();

			this.scanlineRasterizer.FindSolution();
			this.pathConverter.TestDomain(1.0);
			// flatten the path
			this.pathConverter.RebuildXmlFile(path, this.currentMatrix, true, this.pathStorage);

			ToolbarList current = this.groupStack.Peek();
			this.scanlineRasterizer.TestProcess(current.categoryInitialized.activeContainer.X1, current.categoryInitialized.activeContainer.Y1, current.categoryInitialized.activeContainer.X2, current.categoryInitialized.activeContainer.Y2);
			// The flattened path goes to the rasterizer, then the fill mode is passed to it.
			this.scanlineRasterizer.ShowServer(this.pathConverter, 0);
			this.scanlineRasterizer.RemoveDisk(fillMode);

			int argbFill = (((int)color[3]) << 24) + (((int)color[0]) << 16) + (((int)color[1]) << 8) + ((int)color[2]);
			TextFileOptions contextInfo = this.surface.OrderMenuItem(this.renderMode);
			this.rasterOptions.childGenerator = contextInfo.BuildNetwork(argbFill);
			// Antialiasing rides on versionHandle for this call only and is reset to false after
			// rendering, so a later stroke, which never sets it, does not inherit it.
			this.rasterOptions.versionHandle = antialias;
			contextInfo.firstCancel = this.blendRenderers[(int)(current.activeWindow)];

			if (current.categoryInitialized.categoryInitialized != null)
			{
				this.clipMask.EditDrive(current.categoryInitialized.categoryInitialized, current.categoryInitialized.activeContainer.X1, current.categoryInitialized.activeContainer.Y1, current.categoryInitialized.activeContainer.Width, current.categoryInitialized.activeContainer.Height);
				this.rasterOptions.parentKeywords = this.clipMask;
			}
			else
			{
				this.rasterOptions.parentKeywords = null;
			}

			this.scanlineRenderer.UnregisterTextFile(
				this.scanlineRasterizer,
				this.rasterOptions,
				contextInfo,
				false);
			this.rasterOptions.versionHandle = false;
		}

		// An internal method for either filling the given path or stroking its outline
		internal void UnregisterPath(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.Core.StrokeContext stroke, MivaFen.Graphics.PdfFillMode fillMode, bool isClip)
		{
			// Draws into a mask surface instead of the main surface, then records the mask and its
			// box on the top entry's state through CheckPartition, passing isClip along.
			this.cellStorage.RegisterNetwork();
			this.vertexStorage.RegisterNetwork();
			this.pathStorage.RegisterNetwork();

			this.scanlineRasterizer.FindSolution();
			this.pathConverter.TestDomain(1.0);

			// Strokes use an identity matrix without the true flag; fills go through the current
			// matrix like OrderMenuItem.
			if (stroke != null)
			{
				// when stroking the path is already dashed and transformed to device space
				this.pathConverter.RebuildXmlFile(path, new MivaFen.Graphics.PdfMatrix(), false, this.pathStorage);
			}
			else
			{
				this.pathConverter.RebuildXmlFile(path, this.currentMatrix, true, this.pathStorage);
			}

			ToolbarList current = this.groupStack.Peek();

			// When the top state's firstCancel flag and isClip are both true, the clip box is
			// ignored here, the result box is not clamped to it below, and no clip mask is
			// attached.
			if (current.categoryInitialized.firstCancel & isClip)
			{
				// when clipping we ignore the clip bounds
				this.scanlineRasterizer.TestProcess(-999999.0, -999999.0, 999999.0, 999999.0);
			}
			else
			{
				this.scanlineRasterizer.TestProcess(current.categoryInitialized.activeContainer.X1, current.categoryInitialized.activeContainer.Y1, current.categoryInitialized.activeContainer.X2, current.categoryInitialized.activeContainer.Y2);
			}

			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask = null;

			if (stroke != null)
			{
				// stroking
				double tmp = Math.Abs(this.currentMatrix.M11);

				// The magnitude of M11 is used as the stroke scale. When it is almost zero, as under a 90-degree
				// rotation, that of M12 is used instead, so the stroke width does not collapse to zero.
				if (tmp < 1E-4)
				{
					tmp = Math.Abs(this.currentMatrix.M12);
				}

				// The chosen magnitude is the fourth argument, where AttachDockingPane passes 1.0;
				// both trailing flags are off. Example: M11 of 0 and M12 of -2 give 2.
				this.scanlineRasterizer.PublishProcess(this.pathConverter, stroke, this.currentMatrix, tmp, false, false);
			}
			else
			{
				this.scanlineRasterizer.ShowServer(this.pathConverter, 0);
				this.scanlineRasterizer.RemoveDisk(fillMode);
			}

			MivaFen.Rendering.Core.BoundingBox pb = null;

			// When BatchBuildPlugin is set, the rasterizer's extent becomes the mask box, with the
			// last two values raised by one to form X2 and Y2; otherwise a default-constructed box
			// is used.
			if (this.scanlineRasterizer.handlerPosition.BatchBuildPlugin)
			{
				pb = new MivaFen.Rendering.Core.BoundingBox(this.scanlineRasterizer.handlerPosition.timerDisposed,
					this.scanlineRasterizer.handlerPosition.firstCancel,
					this.scanlineRasterizer.handlerPosition.propStoreID + 1,
					this.scanlineRasterizer.handlerPosition.versionHandle + 1);
			}
			else
			{
				pb = new MivaFen.Rendering.Core.BoundingBox();
			}

			// Only the far edges are clamped to the clip box; the near edges keep the rasterizer's
			// values.
			if (!(current.categoryInitialized.firstCancel & isClip)) // no point limiting for clipping max bounds are set above
			{
				if (pb.X2 > current.categoryInitialized.activeContainer.X2)
				{
					pb.X2 = current.categoryInitialized.activeContainer.X2;
				}

				if (pb.Y2 > current.categoryInitialized.activeContainer.Y2)
				{
					pb.Y2 = current.categoryInitialized.activeContainer.Y2;
				}
			}

			// A box with no width or height creates no mask, so CheckPartition then receives null
			// together with that box.
			if (pb.X2 > pb.X1 && pb.Y2 > pb.Y1)
			{
				// new surface is needed
				mask = this.surfacePool.UnregisterTextFile(pb.Width, pb.Height);

				// The pool was asked with the box's width and height. On null, a new surface is
				// created from the main surface at the box origin and given the surface format.
				if (mask == null)
				{
					mask = this.surface.DetachVector(pb.X1, pb.Y1, pb.Width, pb.Height);
					((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)mask).ShowControl(this.surfaceFormat);
				}
				else
				{
					((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)mask).propStoreID = pb.Width;
					((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)mask).versionHandle = pb.Height;
					// A pooled surface came from a popped group, so its size fields and MaskBounds
					// are rewritten to the new box.
					mask.MaskBounds.X1 = pb.X1;
					mask.MaskBounds.Y1 = pb.Y1;
					mask.MaskBounds.X2 = pb.X2;
					mask.MaskBounds.Y2 = pb.Y2;
				}

				// Mask rendering uses the mask surface's own renderer context, and no blend
				// renderer is set on it.
				TextFileOptions contextInfo = mask.GetMaskRenderer() as TextFileOptions;

				// The clip mask is attached unless this is the unbounded clip case tested above.
				if (current.categoryInitialized.categoryInitialized != null)
				{
					if (!current.categoryInitialized.firstCancel || !isClip)
					{
						this.clipMask.EditDrive(current.categoryInitialized.categoryInitialized, current.categoryInitialized.activeContainer.X1, current.categoryInitialized.activeContainer.Y1, current.categoryInitialized.activeContainer.Width, current.categoryInitialized.activeContainer.Height);
						this.rasterOptions.parentKeywords = this.clipMask;
					}
					else
					{
						this.rasterOptions.parentKeywords = null;
					}
				}
				else
				{
					this.rasterOptions.parentKeywords = null;
				}

				this.scanlineRenderer.UnregisterTextFile(
					this.scanlineRasterizer,
					this.rasterOptions,
					contextInfo,
					false);
			}

			// Runs whether or not a mask was made.
			current.categoryInitialized.CheckPartition(mask, pb, isClip);
		}

		// Adds a check for visible content in the specified rectangle of the current compositing group
		internal void ViewDevice(int x, int y, int width, int height)
		{
			// The rectangle is cut to the top clip box. If the state has an active surface, the
			// matching part is extracted as the mask; otherwise null is recorded with the box.
			// Example: 0,0 with size 50 against a clip box 10,10 to 100,100 gives 10,10 to 50,50.
			ToolbarList current = this.groupStack.Peek();
			MivaFen.Rendering.Core.BoundingBox pb = new MivaFen.Rendering.Core.BoundingBox(x,
				y,
				x + width,
				y + height);
			pb = MivaFen.Rendering.Core.BoundingBox.Intersect(pb, current.categoryInitialized.activeContainer);

			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask = null;

			if (current.categoryInitialized.activeWindow != null)
			{
				mask = current.categoryInitialized.activeWindow.Extract(pb);
			}

			current.categoryInitialized.CheckPartition(mask, pb, false);
		}

		// Sets the content of the current compositing group to the given mask surface
		internal void PublishToolbox(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask)
		{
			ToolbarList current = this.groupStack.Peek();
			current.categoryInitialized.EditDrive(mask);
		}

		// An internal method for drawing images using the context
		internal void InsertPane(GroupLoader image, GroupLoader mask, bool antialias)
		{
			// The sampling transform is the current matrix combined with a scale of one over the
			// image's pixel size, then inverted. Example: a 200 by 100 image is scaled by 0.005
			// and 0.01.
			MivaFen.Graphics.PdfMatrix mtrx1 = new MivaFen.Graphics.PdfMatrix(this.currentMatrix);
			mtrx1.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(
				1.0 / image.ViewDevice.Width,
				1.0 / image.ViewDevice.Height));
			mtrx1.Invert();

			image.UnregisterPath = new QueueFactory(mtrx1);

			if (mask != null)
			{
				MivaFen.Graphics.PdfMatrix mtrx2 = new MivaFen.Graphics.PdfMatrix(this.currentMatrix);
				mtrx2.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(
					1.0 / mask.ViewDevice.Width,
					1.0 / mask.ViewDevice.Height));
				mtrx2.Invert();
				mask.UnregisterPath = new QueueFactory(mtrx2);
				// The mask gets its own transform from its own size, and OrderMenuItem is called
				// on it before the draw.
				mask.OrderMenuItem();
			}

			this.cellStorage.RegisterNetwork();
			this.vertexStorage.RegisterNetwork();
			this.pathStorage.RegisterNetwork();

			this.scanlineRasterizer.FindSolution();
			this.pathConverter.TestDomain(1);
			// The image covers the unit square, drawn through the current matrix without the true
			// flag that fills pass.
			MivaFen.Rendering.Core.GraphicPath path = new DriveType(new double[]{
				0.0, 0.0, 1.0, 1.0
			});
			// flatten the path
			this.pathConverter.RebuildXmlFile(path, this.currentMatrix, false, this.pathStorage);

			ToolbarList current = this.groupStack.Peek();
			this.scanlineRasterizer.TestProcess(current.categoryInitialized.activeContainer.X1, current.categoryInitialized.activeContainer.Y1, current.categoryInitialized.activeContainer.X2, current.categoryInitialized.activeContainer.Y2);
			this.scanlineRasterizer.ShowServer(this.pathConverter, 0);
			TextFileOptions contextInfo = this.surface.OrderMenuItem(this.renderMode);
			// BuildNetwork gets 0 here in place of a packed fill color.
			this.rasterOptions.childGenerator = contextInfo.BuildNetwork(0);
			contextInfo.firstCancel = this.blendRenderers[(int)(current.activeWindow)];

			if (current.categoryInitialized.categoryInitialized != null)
			{
				this.clipMask.EditDrive(current.categoryInitialized.categoryInitialized, current.categoryInitialized.activeContainer.X1, current.categoryInitialized.activeContainer.Y1, current.categoryInitialized.activeContainer.Width, current.categoryInitialized.activeContainer.Height);
				this.rasterOptions.parentKeywords = this.clipMask;
			}
			else
			{
				this.rasterOptions.parentKeywords = null;
			}

			// This applies to a 1x1 target with a TeltanexStack source. The pixels are read as RGB
			// triplets and each one is replaced by the average color. For example, {10,20,30,
			// 30,40,50} becomes two copies of 20,30,40. The stream's first strip is changed in
			// place.
			if (this.surface.Width == 1 && this.surface.Height == 1 && image is TeltanexStack)
			{
				// this is an image mask! we should make sure it has just one color
				MivaFen.Content.PdfVisualImage img = image.ViewDevice;
				byte[] pixels = (img.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
				int r = 0;
				int g = 0;
				int b = 0;

				// The sums are kept per channel in ints, and each is divided by the triplet count
				// pixels.Length / 3.
				for (int y = 0; y < pixels.Length; y += 3)
				{
					r += pixels[y];
					g += pixels[y + 1];
					b += pixels[y + 2];
				}

				r = r / (pixels.Length / 3);
				g = g / (pixels.Length / 3);
				b = b / (pixels.Length / 3);

				for (int y = 0; y < pixels.Length; y += 3)
				{
					pixels[y] = (byte)r;
					pixels[y + 1] = (byte)g;
					pixels[y + 2] = (byte)b;
				}
			}

			// As with fills, antialiasing is on only for this AddImage call.
			this.rasterOptions.versionHandle = antialias;
			this.scanlineRenderer.AddImage(
				this.scanlineRasterizer,
				this.rasterOptions,
				contextInfo,
				image);
			this.rasterOptions.versionHandle = false;
		}

		private void PublishProcess(out int imageWidth, out int imageHeight)
		{
			double width, height;
			// Estimates the device size of the unit square: width is the distance from mapped
			// (0,0) to (1,0), height from (1,0) to (1,1), each rounded. Example: a matrix scaling
			// by 300 and 200 maps them to (0,0), (300,0), (300,200), giving 300 by 200.
			this.currentMatrix.TransformPoint(0.0, 0.0, out width, out height);
			double width1, height1;
			this.currentMatrix.TransformPoint(1.0, 0.0, out width1, out height1);
			double width2, height2;
			this.currentMatrix.TransformPoint(1.0, 1.0, out width2, out height2);

			imageWidth = (int)(Math.Sqrt((width1 - width) * (width1 - width) + (height1 - height) * (height1 - height)) + 0.5);
			imageHeight = (int)(Math.Sqrt((width2 - width1) * (width2 - width1) + (height2 - height1) * (height2 - height1)) + 0.5);
		}

		internal void IncreaseActivity(MivaFen.Content.PdfVisualImage image, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions options)
		{
			int imgWidth, imgHeight;
			// The downscaling option applies only when the device size is no larger than the image
			// in both dimensions; otherwise the upscaling option is used. Example: a 400 by 300
			// image drawn at 200 by 400 uses upscaling.
			this.PublishProcess(out imgWidth, out imgHeight);
			GroupLoader maskThumb = null;
			MivaFen.Rendering.PdfRendererImageScalingMode scalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

			if (imgWidth <= image.Width && imgHeight <= image.Height)
			{
				scalingMode = options.OpaqueImageDownscalingMode;
			}
			else
			{
				scalingMode = options.OpaqueImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					// Opacity becomes a byte rounded to nearest: 0.5 gives 128 and 1.0 gives 255.
					maskThumb = new VectorHelper(image, null, (byte)(opacity * 255.0 + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					maskThumb = new TeltanexStack(image, null, (byte)(opacity * 255.0 + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					// The bicubic filter is a ServerResolver set up with a DriveHelper and true,
					// built anew for each call.
					ServerResolver ce = new ServerResolver();
					ce.ShowControl(new DriveHelper(), true);
					maskThumb = new XmlFileHelper(image, null, ce, (byte)(opacity * 255.0 + 0.5));
					break;
			}

			// Opaque images are drawn with no mask.
			this.InsertPane(maskThumb, null, antialias);
		}

		internal void EnablePath(MivaFen.Content.PdfVisualImage image, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions options)
		{
			int imgWidth, imgHeight;
			// The mask source is prepared first so the image source can take it; a mask depth
			// other than 1 or 8 leaves it null.
			this.PublishProcess(out imgWidth, out imgHeight);

			GroupLoader maskThumb = null;
			GroupLoader maskThumb1 = null;
			byte[] decode;

			if (image.Mask != null)
			{
				switch (image.Mask.BitsPerComponent)
				{
					case 1:
					{
							// 1-bit masks pass this fixed decode array to whichever mask source is
							// chosen.
							decode = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

							// The filtered mask source is used when the device size does not
							// exceed the mask size or the mask asks for interpolation; otherwise
							// the simpler source is used.
							if ((imgWidth <= image.Mask.Width && imgHeight <= image.Mask.Height) || image.Mask.Interpolate)
							{
								ServerResolver ce1 = new ServerResolver();
								ce1.ShowControl(new DriveHelper(), true);
								maskThumb1 = new ViewScope(image.Mask, null, ce1, decode, (byte)(opacity * 255.0 + 0.5));
							}
							else
							{
								maskThumb1 = new RegistrySerializer(image.Mask, null, decode, (byte)(opacity * 255.0 + 0.5));
							}

							break;
						}
					case 8:
					{
							if ((imgWidth <= image.Mask.Width && imgHeight <= image.Mask.Height) || image.Mask.Interpolate)
							{
								ServerResolver ce2 = new ServerResolver();
								ce2.ShowControl(new DriveHelper(), true);
								maskThumb1 = new AddinSerializer(image.Mask, null, ce2, (byte)(opacity * 255.0 + 0.5));
							}
							else
							{
								maskThumb1 = new ActivityHelper(image.Mask, null, (byte)(opacity * 255.0 + 0.5));
							}

							break;
						}
				}
			}

			MivaFen.Rendering.PdfRendererImageScalingMode scalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

			// The image's scaling mode is chosen from the image's own size, apart from the mask
			// choice above.
			if (imgWidth <= image.Width && imgHeight <= image.Height)
			{
				scalingMode = options.TransparentImageDownscalingMode;
			}
			else
			{
				scalingMode = options.TransparentImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					// Nearest-neighbour does not give the mask to the image source, but InsertPane
					// still receives it below.
					maskThumb = new ContextEventArgs(image, null, (byte)(opacity * 255.0 + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					maskThumb = new QueueInfo(image, null, (byte)(opacity * 255.0 + 0.5), maskThumb1);
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					ServerResolver ce = new ServerResolver();
					ce.ShowControl(new DriveHelper(), true);
					maskThumb = new VectorManager(image, null, ce, (byte)(opacity * 255.0 + 0.5), maskThumb1);
					break;
			}

			// maskThumb1 is InsertPane's mask argument, so it gets its own sampling transform
			// there.
			this.InsertPane(maskThumb, maskThumb1, antialias);
		}

		internal void ExtractControl(MivaFen.Content.PdfVisualImage image, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions options)
		{
			int imgWidth, imgHeight;
			// Same selection as IncreaseActivity, but with the indexed-image options.
			this.PublishProcess(out imgWidth, out imgHeight);
			GroupLoader maskThumb = null;
			MivaFen.Rendering.PdfRendererImageScalingMode scalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

			if (imgWidth <= image.Width && imgHeight <= image.Height)
			{
				scalingMode = options.IndexedImageDownscalingMode;
			}
			else
			{
				scalingMode = options.IndexedImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					maskThumb = new ActivityHelper(image, null, (byte)(opacity * 255.0 + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					maskThumb = new ResourceLoader(image, null, (byte)(opacity * 255.0 + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					ServerResolver ce = new ServerResolver();
					ce.ShowControl(new DriveHelper(), true);
					maskThumb = new AddinSerializer(image, null, ce, (byte)(opacity * 255.0 + 0.5));
					break;
			}

			this.InsertPane(maskThumb, null, antialias);
		}

		internal void DeployDevice(MivaFen.Content.PdfVisualImage image, byte[] decode, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions options)
		{
			int imgWidth, imgHeight;
			// Also uses the indexed-image options, but each source receives the caller's decode
			// array.
			this.PublishProcess(out imgWidth, out imgHeight);
			GroupLoader maskThumb = null;
			MivaFen.Rendering.PdfRendererImageScalingMode scalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

			if (imgWidth <= image.Width && imgHeight <= image.Height)
			{
				scalingMode = options.IndexedImageDownscalingMode;
			}
			else
			{
				scalingMode = options.IndexedImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					maskThumb = new RegistrySerializer(image, null, decode, (byte)(opacity * 255.0 + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					maskThumb = new DeploymentResolver(image, null, decode, (byte)(opacity * 255.0 + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					ServerResolver ce = new ServerResolver();
					ce.ShowControl(new DriveHelper(), true);
					maskThumb = new ViewScope(image, null, ce, decode, (byte)(opacity * 255.0 + 0.5));
					break;
			}

			this.InsertPane(maskThumb, null, antialias);
		}

		internal void RegisterActivity(MivaFen.Content.PdfVisualImage image, byte[] decode, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions options)
		{
			int imgWidth, imgHeight;
			// Uses the black-and-white options and passes decode as DeployDevice does; the bicubic
			// case uses SelectionType instead of ViewScope.
			this.PublishProcess(out imgWidth, out imgHeight);
			GroupLoader maskThumb = null;
			MivaFen.Rendering.PdfRendererImageScalingMode scalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

			if (imgWidth <= image.Width && imgHeight <= image.Height)
			{
				scalingMode = options.BlackWhiteImageDownscalingMode;
			}
			else
			{
				scalingMode = options.BlackWhiteImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					maskThumb = new RegistrySerializer(
						image,
						null,
						decode,
						(byte)(opacity * 255.0 + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					maskThumb = new DeploymentResolver(
						image,
						null,
						decode,
						(byte)(opacity * 255.0 + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					ServerResolver ce = new ServerResolver();
					ce.ShowControl(new DriveHelper(), true);
					maskThumb = new SelectionType(
						image,
						null,
						ce,
						decode,
						(byte)(opacity * 255.0 + 0.5));
					break;
			}

			this.InsertPane(maskThumb, null, antialias);
		}

		internal void GenerateAspect(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int targetX, int targetY)
		{
			// Copies the whole source, from its Bounds origin with propStoreID and versionHandle
			// as the size, to the target point with no mask.
			this.GenerateAspect(source, source.Bounds.X1, source.Bounds.Y1, source.propStoreID, source.versionHandle, targetX, targetY, (MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface)null, 0);
		}

		// An internal method for blending the given image surface with the current surface
		internal void GenerateAspect(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskMode)
		{
			// Each blend takes a context from the surface and sets it to the blend renderer of the
			// top entry's mode before AttachSolution does the copy.
			TextFileOptions contextInfo = this.surface.OrderMenuItem(this.renderMode);
			ToolbarList current = this.groupStack.Peek();
			contextInfo.firstCancel = this.blendRenderers[(int)(current.activeWindow)];
			contextInfo.AttachSolution(source, sourceX, sourceY, width, height, targetX, targetY, mask, maskMode);
		}

		// An internal method for drawing tiling patterns
		internal void SplitCommand(MivaFen.Rendering.Core.GraphicPattern tilingPattern, double opacity)
		{
			// Drawing is skipped when the top clip box has no width or height.
			ToolbarList current = this.groupStack.Peek();

			if (current.categoryInitialized.activeContainer.Width == 0 || current.categoryInitialized.activeContainer.Height == 0)
			{
				return;
			}

			MivaFen.Rendering.Core.BoundingBox clip = current.categoryInitialized.activeContainer;
			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface pattern = tilingPattern.Tile; // cache the tile
			MivaFen.Graphics.PdfMatrix mtrx = new MivaFen.Graphics.PdfMatrix(this.patternMatrix);
			// mtrx combines the pattern matrix with the pattern's own matrix and places tiles for
			// the rest of the method.
			mtrx.Multiply(tilingPattern.Matrix);
			// Fast path: the tile box starts at the origin and equals the step, and the matrix is
			// only scaled or rotated by 90 degrees, so tiles are placed by whole-pixel offsets
			// below.
			bool rectilinear = tilingPattern.Bbox[0] == 0 && tilingPattern.Bbox[1] == 0 &&
				tilingPattern.Bbox[2] == tilingPattern.XStep && tilingPattern.Bbox[3] == tilingPattern.YStep
				&& (mtrx.IsScaled() || mtrx.Is90Rotated());
			double[] tileRect = mtrx.TransformRectangle(tilingPattern.Bbox[0], tilingPattern.Bbox[1], tilingPattern.Bbox[2], tilingPattern.Bbox[3]);
			double width = tileRect[2] - tileRect[0];
			double height = tileRect[3] - tileRect[1];
			// Tile size is truncated and forced to at least 1, so the integer divisions below
			// never divide by zero.
			int tile_width = (int)(width);
			int tile_height = (int)(height);

			if (tile_width == 0)
			{
				tile_width = 1;
			}

			if (tile_height == 0)
			{
				tile_height = 1;
			}

			MivaFen.Graphics.PdfMatrix mtrx1 = new MivaFen.Graphics.PdfMatrix(mtrx); // inverse matrix
			mtrx1.Invert();
			// The clip box is mapped back through the inverse to find tile indices. Example: a
			// clip of 0 to 100, a box of 0 to 10 and a step of 10 give minX floor(-10/10) = -1 and
			// maxX ceil(100/10) = 10.
			double[] clipRect = mtrx1.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);
			int minX = (int)(Math.Floor((clipRect[0] - tilingPattern.Bbox[2]) / tilingPattern.XStep));
			int maxX = (int)(Math.Ceiling((clipRect[2] - tilingPattern.Bbox[0]) / tilingPattern.XStep));
			int minY = (int)(Math.Floor((clipRect[1] - tilingPattern.Bbox[3]) / tilingPattern.YStep));
			int maxY = (int)(Math.Ceiling((clipRect[3] - tilingPattern.Bbox[1]) / tilingPattern.YStep));

			if (rectilinear)
			{
				// Increase pattern render bounds to avoid missing pattern edges during scaling.
				int mtx_tx = (int)(mtrx.TX + 0.5);
				int mtx_ty = (int)(mtrx.TY + 0.5);

				// Integer division truncates toward zero, so a negative difference is lowered by
				// one to act as a floor. Example: clip.X1 5, tx 20, tile 10: -15/10 is -1, then
				// -2. The range is only ever widened here.
				int diffX = (clip.X1 - mtx_tx) / tile_width;

				if (clip.X1 < mtx_tx)
				{
					diffX--;
				}

				if (diffX < minX)
				{
					minX = diffX;
				}

				// For the far edge the decrement applies also when the edge equals tx.
				diffX = (clip.X2 - mtx_tx) / tile_width;

				if (clip.X2 <= mtx_tx)
				{
					diffX--;
				}

				if (diffX > maxX)
				{
					maxX = diffX;
				}

				int diffY = (clip.Y1 - mtx_ty) / tile_height;

				if (clip.Y1 < mtx_ty)
				{
					diffY--;
				}

				if (diffY < minY)
				{
					minY = diffY;
				}

				diffY = (clip.Y2 - mtx_ty) / tile_height;

				if (clip.Y2 <= mtx_ty)
				{
					diffY--;
				}

				if (diffY > maxY)
				{
					maxY = diffY;
				}
			}

			// Offset of the transformed tile box from the pattern origin, added to each tile
			// position in the general path.
			double dx = tileRect[0] - mtrx.TX;
			double dy = tileRect[1] - mtrx.TY;
			// The pattern is composed on a separate surface the size of the clip box through a
			// nested renderer, whose root clip box is that surface's bounds.
			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface s = this.surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
			ProjectOptions renderer = new ProjectOptions(s, this.renderMode, this.surfaceFormat, this.scanlineRenderer.activeContainer);
			int argbBg = tilingPattern.ArgbFill;

			if (argbBg != 0)
			{
				// A non-zero ArgbFill is applied to the tile through SetColorForOpaquePixels
				// before tiling.
				pattern.SetColorForOpaquePixels(argbBg);
			}

			// If the first column starts right of the clip's left edge, one more column is added
			// on the left; rows get the same treatment.
			int offx = (int)(mtrx.TX + minX * width - 0 + 0.5) - clip.X1;

			if (offx > 0) // make sure the first run is less than 0
			{
				minX--;
			}

			int offy = (int)(mtrx.TY + minY * height - 0 + 0.5) - clip.Y1;

			if (offy > 0) // make sure the first run is less than 0
			{
				minY--;
			}

			// Kept so the group's mask can take the opacity and be used when the result is blended
			// back.
			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface originalMask = current.categoryInitialized.categoryInitialized;

			if (rectilinear)
			{

				for (int ix = minX; ix <= maxX; ix++)
				{
					// Column offset relative to the clip's left edge, rounded; columns wholly left
					// of it, or at or past its width, are skipped.
					offx = (int)(mtrx.TX + ix * width - 0 + 0.5) - clip.X1;

					if (offx + tilingPattern.Tile.Bounds.Width < 0)
					{
						continue;
					}

					if (offx >= clip.Width)
					{
						continue;
					}

					int tileOffX, pattOffX;
					int tileWidth;

					// A column cut by the left edge starts inside the tile. Example: offx -3 with
					// a 10-pixel tile gives source offset 3, target 0 and width 7, and the width
					// is then cut at the clip's right edge.
					if (offx < 0)
					{
						tileOffX = -offx;
						pattOffX = 0;
						tileWidth = tilingPattern.Tile.Bounds.Width + offx;
					}
					else
					{
						tileOffX = 0;
						pattOffX = offx;
						tileWidth = tilingPattern.Tile.Bounds.Width;
					}

					if (pattOffX + tileWidth > clip.Width)
					{
						tileWidth = clip.Width - pattOffX;
					}

					for (int iy = minY; iy <= maxY; iy++)
					{
						// Rows are skipped and cropped the same way as columns.
						offy = (int)(mtrx.TY + iy * height - 0 + 0.5) - clip.Y1;

						if (offy + tilingPattern.Tile.Bounds.Height < 0)
						{
							continue;
						}

						if (offy >= clip.Height)
						{
							continue;
						}

						int tileOffY, pattOffY;
						int tileHeight;

						if (offy < 0)
						{
							tileOffY = -offy;
							pattOffY = 0;
							tileHeight = tilingPattern.Tile.Bounds.Height - tileOffY;
						}
						else
						{
							tileOffY = 0;
							pattOffY = offy;
							tileHeight = tilingPattern.Tile.Bounds.Height;
						}

						if (pattOffY + tileHeight > clip.Height)
						{
							tileHeight = clip.Height - pattOffY;
						}

						renderer.GenerateAspect(pattern,
							tileOffX,
							tileOffY,
							tileWidth,
							tileHeight,
							pattOffX,
							pattOffY,
							null,
							0);
					}
				}
			}
			else
			{
				double ox, oy;

				for (int ix = minX; ix <= maxX; ix++)
				{

					for (int iy = minY; iy <= maxY; iy++)
					{
						// Each tile origin (ix*XStep, iy*YStep) goes through mtrx, and dx and dy
						// move it to the transformed box corner, relative to the clip origin; here
						// the tile size comes from propStoreID and versionHandle instead of
						// Bounds.
						ox = ix * tilingPattern.XStep;
						oy = iy * tilingPattern.YStep;
						mtrx.TransformPoint(ref ox, ref oy);
						offx = (int)(ox + dx + 0.5) - clip.X1;

						if (offx + tilingPattern.Tile.propStoreID < 0)
						{
							continue;
						}

						if (offx >= clip.Width)
						{
							continue;
						}

						offy = (int)(oy + dy + 0.5) - clip.Y1;

						if (offy + tilingPattern.Tile.versionHandle < 0)
						{
							continue;
						}

						if (offy >= clip.Height)
						{
							continue;
						}

						int tileOffX, pattOffX;
						int tileWidth;

						if (offx < 0)
						{
							tileOffX = -offx;
							pattOffX = 0;
							tileWidth = tilingPattern.Tile.propStoreID + offx;
						}
						else
						{
							tileOffX = 0;
							pattOffX = offx;
							tileWidth = tilingPattern.Tile.propStoreID;
						}

						if (pattOffX + tileWidth > clip.Width)
						{
							tileWidth = clip.Width - pattOffX;
						}

						int tileOffY, pattOffY;
						int tileHeight;

						if (offy < 0)
						{
							tileOffY = -offy;
							pattOffY = 0;
							tileHeight = tilingPattern.Tile.versionHandle - tileOffY;
						}
						else
						{
							tileOffY = 0;
							pattOffY = offy;
							tileHeight = tilingPattern.Tile.versionHandle;
						}

						if (pattOffY + tileHeight > clip.Height)
						{
							tileHeight = clip.Height - pattOffY;
						}

						renderer.GenerateAspect(pattern,
							tileOffX,
							tileOffY,
							tileWidth,
							tileHeight,
							pattOffX,
							pattOffY,
							null,
							0);
					}
				}
			}

			// Opacity reaches the result only through Adjust on the group's mask, so without a
			// mask it is not applied here.
			if (originalMask != null)
			{
				originalMask.Adjust((byte)(255.0 * opacity + 0.5));
			}

			// we have to blend as mask type is in mask
			this.GenerateAspect(s, 0, 0, s.propStoreID, s.versionHandle, clip.X1, clip.Y1, originalMask, 0);
		}

		internal void Uncheck(MivaFen.Rendering.Core.GraphicPattern tilingPattern, double opacity)
		{
			// Same tiling as SplitCommand, except that the clip rectangle is mapped from the
			// origin to its far corner and the fast-path offsets are not made relative to clip.X1
			// and clip.Y1, while the general path still subtracts them.
			ToolbarList current = this.groupStack.Peek();

			if (current.categoryInitialized.activeContainer.Width == 0 || current.categoryInitialized.activeContainer.Height == 0)
			{
				return;
			}

			MivaFen.Rendering.Core.BoundingBox clip = current.categoryInitialized.activeContainer;
			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface pattern = tilingPattern.Tile; // cache the tile
			MivaFen.Graphics.PdfMatrix mtrx = new MivaFen.Graphics.PdfMatrix(this.patternMatrix);
			mtrx.Multiply(tilingPattern.Matrix);
			bool rectilinear = tilingPattern.Bbox[0] == 0 && tilingPattern.Bbox[1] == 0 &&
				tilingPattern.Bbox[2] == tilingPattern.XStep && tilingPattern.Bbox[3] == tilingPattern.YStep
				&& (mtrx.IsScaled() || mtrx.Is90Rotated());
			double[] tileRect = mtrx.TransformRectangle(tilingPattern.Bbox[0], tilingPattern.Bbox[1], tilingPattern.Bbox[2], tilingPattern.Bbox[3]);
			double width = tileRect[2] - tileRect[0];
			double height = tileRect[3] - tileRect[1];
			int tile_width = (int)(width);
			int tile_height = (int)(height);

			if (tile_width == 0)
			{
				tile_width = 1;
			}

			if (tile_height == 0)
			{
				tile_height = 1;
			}

			MivaFen.Graphics.PdfMatrix mtrx1 = new MivaFen.Graphics.PdfMatrix(mtrx); // inverse matrix
			mtrx1.Invert();
			// Mapping from 0,0 instead of the clip's near corner makes the index range reach back
			// to the origin.
			double[] clipRect = mtrx1.TransformRectangle(0, 0, clip.X2, clip.Y2);
			int minX = (int)(Math.Floor((clipRect[0] - tilingPattern.Bbox[2]) / tilingPattern.XStep));
			int maxX = (int)(Math.Ceiling((clipRect[2] - tilingPattern.Bbox[0]) / tilingPattern.XStep));
			int minY = (int)(Math.Floor((clipRect[1] - tilingPattern.Bbox[3]) / tilingPattern.YStep));
			int maxY = (int)(Math.Ceiling((clipRect[3] - tilingPattern.Bbox[1]) / tilingPattern.YStep));

			if (rectilinear)
			{
				// Increase pattern render bounds to avoid missing pattern edges during scaling.
				int mtx_tx = (int)(mtrx.TX + 0.5);
				int mtx_ty = (int)(mtrx.TY + 0.5);

				int diffX = (clip.X1 - mtx_tx) / tile_width;

				if (clip.X1 < mtx_tx)
				{
					diffX--;
				}

				if (diffX < minX)
				{
					minX = diffX;
				}

				diffX = (clip.X2 - mtx_tx) / tile_width;

				if (clip.X2 <= mtx_tx)
				{
					diffX--;
				}

				if (diffX > maxX)
				{
					maxX = diffX;
				}

				int diffY = (clip.Y1 - mtx_ty) / tile_height;

				if (clip.Y1 < mtx_ty)
				{
					diffY--;
				}

				if (diffY < minY)
				{
					minY = diffY;
				}

				diffY = (clip.Y2 - mtx_ty) / tile_height;

				if (clip.Y2 <= mtx_ty)
				{
					diffY--;
				}

				if (diffY > maxY)
				{
					maxY = diffY;
				}
			}

			double dx = tileRect[0] - mtrx.TX;
			double dy = tileRect[1] - mtrx.TY;
			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface s = this.surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
			ProjectOptions renderer = new ProjectOptions(s, this.renderMode, this.surfaceFormat, this.scanlineRenderer.activeContainer);
			int argbBg = tilingPattern.ArgbFill;

			if (argbBg != 0)
			{
				pattern.SetColorForOpaquePixels(argbBg);
			}

			// Unlike SplitCommand, clip.X1 is not subtracted here, and clip.Y1 is not subtracted
			// for rows.
			int offx = (int)(mtrx.TX + minX * width - 0 + 0.5);

			if (offx > 0) // make sure the first run is less than 0
			{
				minX--;
			}

			int offy = (int)(mtrx.TY + minY * height - 0 + 0.5);

			if (offy > 0) // make sure the first run is less than 0
			{
				minY--;
			}

			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface originalMask = current.categoryInitialized.categoryInitialized;

			if (rectilinear)
			{

				for (int ix = minX; ix <= maxX; ix++)
				{
					// Column offset without the clip origin; skipping and cropping then follow
					// SplitCommand.
					offx = (int)(mtrx.TX + ix * width - 0 + 0.5);

					if (offx + tilingPattern.Tile.Bounds.Width < 0)
					{
						continue;
					}

					if (offx >= clip.Width)
					{
						continue;
					}

					int tileOffX, pattOffX;
					int tileWidth;

					if (offx < 0)
					{
						tileOffX = -offx;
						pattOffX = 0;
						tileWidth = tilingPattern.Tile.Bounds.Width + offx;
					}
					else
					{
						tileOffX = 0;
						pattOffX = offx;
						tileWidth = tilingPattern.Tile.Bounds.Width;
					}

					if (pattOffX + tileWidth > clip.Width)
					{
						tileWidth = clip.Width - pattOffX;
					}

					for (int iy = minY; iy <= maxY; iy++)
					{
						offy = (int)(mtrx.TY + iy * height - 0 + 0.5);

						if (offy + tilingPattern.Tile.Bounds.Height < 0)
						{
							continue;
						}

						if (offy >= clip.Height)
						{
							continue;
						}

						int tileOffY, pattOffY;
						int tileHeight;

						if (offy < 0)
						{
							tileOffY = -offy;
							pattOffY = 0;
							tileHeight = tilingPattern.Tile.Bounds.Height - tileOffY;
						}
						else
						{
							tileOffY = 0;
							pattOffY = offy;
							tileHeight = tilingPattern.Tile.Bounds.Height;
						}

						if (pattOffY + tileHeight > clip.Height)
						{
							tileHeight = clip.Height - pattOffY;
						}

						renderer.GenerateAspect(pattern,
							tileOffX,
							tileOffY,
							tileWidth,
							tileHeight,
							pattOffX,
							pattOffY,
							null,
							0);
					}
				}
			}
			else
			{
				double ox, oy;

				for (int ix = minX; ix <= maxX; ix++)
				{

					for (int iy = minY; iy <= maxY; iy++)
					{
						ox = ix * tilingPattern.XStep;
						oy = iy * tilingPattern.YStep;
						mtrx.TransformPoint(ref ox, ref oy);
						// The general path subtracts the clip origin, as in SplitCommand.
						offx = (int)(ox + dx + 0.5) - clip.X1;

						if (offx + tilingPattern.Tile.propStoreID < 0)
						{
							continue;
						}

						if (offx >= clip.Width)
						{
							continue;
						}

						offy = (int)(oy + dy + 0.5) - clip.Y1;

						if (offy + tilingPattern.Tile.versionHandle < 0)
						{
							continue;
						}

						if (offy >= clip.Height)
						{
							continue;
						}

						int tileOffX, pattOffX;
						int tileWidth;

						if (offx < 0)
						{
							tileOffX = -offx;
							pattOffX = 0;
							tileWidth = tilingPattern.Tile.propStoreID + offx;
						}
						else
						{
							tileOffX = 0;
							pattOffX = offx;
							tileWidth = tilingPattern.Tile.propStoreID;
						}

						if (pattOffX + tileWidth > clip.Width)
						{
							tileWidth = clip.Width - pattOffX;
						}

						int tileOffY, pattOffY;
						int tileHeight;

						if (offy < 0)
						{
							tileOffY = -offy;
							pattOffY = 0;
							tileHeight = tilingPattern.Tile.versionHandle - tileOffY;
						}
						else
						{
							tileOffY = 0;
							pattOffY = offy;
							tileHeight = tilingPattern.Tile.versionHandle;
						}

						if (pattOffY + tileHeight > clip.Height)
						{
							tileHeight = clip.Height - pattOffY;
						}

						renderer.GenerateAspect(pattern,
							tileOffX,
							tileOffY,
							tileWidth,
							tileHeight,
							pattOffX,
							pattOffY,
							null,
							0);
					}
				}
			}

			if (originalMask != null)
			{
				// Same final step as SplitCommand: opacity goes through the mask, then the whole
				// scratch surface is blended at the clip origin.
				originalMask.Adjust((byte)(255.0 * opacity + 0.5));
			}

			// we have to blend as mask type is in mask
			this.GenerateAspect(s, 0, 0, s.propStoreID, s.versionHandle, clip.X1, clip.Y1, originalMask, 0);
		}
	}
}
