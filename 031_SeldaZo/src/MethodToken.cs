/*
 * Draws onto a PdfRenderingSurface while keeping a stack of clip/mask/blend scopes, and routes
 * filled paths, stroked paths, clip masks, images and tiling patterns through one shared set of
 * helper objects. The stack always keeps the root scope built in the constructor: SaveLine pushes
 * a copy of the top scope, CopyDockingPane pops back, and every drawing call reads its clip box,
 * mask and blend mode from the top scope. Each path call resets the shared helpers, feeds the path
 * through messagePosition into versionSet clipped to the top scope, and then hands versionSet,
 * pathSet and a BookmarkSite taken from the surface to optionsLength. Image calls choose a sampler
 * by comparing the device-pixel size that the current matrix gives the unit square with the image
 * size, then go through UnregisterBitmap. Pattern calls tile into a temporary buffer surface
 * through a nested MethodToken and composite that buffer once through the top scope's mask.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Rendering;

namespace SeldaZo
{
	/// <summary>
	/// One instance draws onto one surface; its helpers and matrices are reused from call to call,
	/// so calls on one instance must not overlap.
	/// </summary>
	class MethodToken
	{
		/// <summary>
		/// Set from the constructor's second and third arguments: dataPosition is passed to
		/// queryInstance.CopyDockingPane on every draw, and activeNode is passed to PrintToolbar on
		/// each surface this class sets up.
		/// </summary>
		int dataPosition, activeNode;
		/// <summary>
		/// Base matrix. ShowDisk replaces it, and ShowBuilder derives firstUserData from it.
		/// </summary>
		PdfMatrix syncObjectHeader = new PdfMatrix();
		PdfRenderingSurface queryInstance;
		/// <summary>
		/// Scope stack. The bottom entry is the root scope pushed by the constructor, and
		/// CopyDockingPane never pops it, so Peek always has an entry.
		/// </summary>
		Stack<DockingPaneScope> queryCache = new Stack<DockingPaneScope>();
		/// <summary>
		/// Sixteen tokens indexed by the top scope's blend mode cast to int. Each draw stores the
		/// chosen token on the BookmarkSite before drawing.
		/// </summary>
		SymbolToken[] currentReason;
		MethodSerializer pathSet = new MethodSerializer();
		SymbolInfo reasonHandle = new SymbolInfo();
		PackageLoader syncObjectList = new PackageLoader();
		ContextCollection sessionToken;
		ToolbarProvider reasonPosition = new ToolbarProvider();
		DeviceTable firstName = new DeviceTable();
		ConnectionHelper messagePosition;
		EditorTable versionSet;
		PluginSerializer optionsLength;
		/// <summary>
		/// Holds mask surfaces for reuse: CloneLine asks it for a mask of a given size before
		/// allocating one, and CopyDockingPane hands it the surfaces of popped scopes.
		/// </summary>
		ActivatorQueue rootWrapper = new ActivatorQueue();

		/// <summary>
		/// The parameter names do not match the fields: the surface goes to queryInstance, the
		/// first int to this.dataPosition, the second int to this.activeNode and PrintToolbar, and
		/// the int array to optionsLength. The pattern methods pass optionsLength.dataPosition as
		/// that array when they build a nested instance.
		/// </summary>
		internal MethodToken(PdfRenderingSurface dataPosition, int activeNode, int previousVersion, int[] firstUserData)
		{
			this.queryInstance = dataPosition;
			this.dataPosition = activeNode;
			this.activeNode = previousVersion;
			// All three matrices start as new PdfMatrix objects. firstUserData is the one every
			// draw reads, and ShowBuilder rebuilds it later.
			this.firstUserData = new PdfMatrix();
			this.syncObjectHeader = new PdfMatrix();
			this.parentLock = new PdfMatrix();
			this.sessionToken = new ContextCollection(this.syncObjectList);
			this.messagePosition = new ConnectionHelper(1.0D, this.reasonPosition);
			this.versionSet = new EditorTable(this.sessionToken);
			this.optionsLength = new PluginSerializer(firstUserData);
			dataPosition.PrintToolbar(previousVersion);
			// Root scope: both boxes cover the whole surface's Bounds, and no mask is set, so
			// drawing before any SaveLine is clipped only to the surface.
			PackageResolver currentReason = new PackageResolver();
			currentReason.firstUserData = new BoundingBox(dataPosition.Bounds);
			currentReason.dataPosition = new BoundingBox(dataPosition.Bounds);
			DockingPaneScope dataCenter = new DockingPaneScope();
			dataCenter.activeNode = currentReason;
			this.queryCache.Push(dataCenter);
			// Any blend mode whose int value falls outside 0 to 15 would index past the end of
			// this array during a draw.
			this.currentReason = new SymbolToken[16];
			this.currentReason[0] = new GroupSettings();
			this.currentReason[1] = new PluginStack();
			this.currentReason[2] = new StoreContext();
			this.currentReason[3] = new NetworkInvoker();
			this.currentReason[4] = new ProjectLayout();
			this.currentReason[5] = new MemoryInfo();
			this.currentReason[6] = new StubAttribute();
			this.currentReason[7] = new MenuQueue();
			this.currentReason[8] = new DriveInfo();
			this.currentReason[9] = new ToolbarTree();
			this.currentReason[10] = new ResourceType();
			this.currentReason[11] = new TextFileTable();
			this.currentReason[12] = new MethodTree();
			// Indices 13 to 15 hold the same token type as index 0.
			this.currentReason[13] = new GroupSettings();
			this.currentReason[14] = new GroupSettings();
			this.currentReason[15] = new GroupSettings();
		}

		internal object FormatTextFile
		{
			get { return this.previousVersion; }
			set { this.previousVersion = value; }
		}

		/// <summary>
		/// Pattern base matrix, set only by AddProcess. SearchPlugin and JoinRegistry combine it
		/// with the pattern's own matrix instead of using firstUserData.
		/// </summary>
		PdfMatrix parentLock;
		internal PdfMatrix AttachAssistant
		{
			get { return this.syncObjectHeader; }
		}

		internal PdfRenderingSurface AttachFunction
		{
			get { return this.queryInstance; }
		}

		object previousVersion;

		/// <summary>
		/// Returns the mask of the top scope, which is null when no mask is set, as in the root
		/// scope.
		/// </summary>
		internal IMaskRenderingSurface PrintMemory()
		{
			return this.queryCache.Peek().activeNode.activeNode;
		}

		/// <summary>
		/// Always starts from a copy of the base matrix before multiplying, so repeated calls
		/// replace the previous result rather than compounding it.
		/// </summary>
		internal void ShowBuilder(PdfMatrix dataPosition)
		{
			this.firstUserData.UpdateFrom(this.syncObjectHeader);
			this.firstUserData.Multiply(dataPosition);
		}

		/// <summary>
		/// Stores a copy, so later changes to the caller's matrix do not reach this object.
		/// firstUserData keeps its old value until ShowBuilder runs again.
		/// </summary>
		internal void ShowDisk(PdfMatrix dataPosition)
		{
			this.syncObjectHeader = new PdfMatrix(dataPosition);
		}

		/// <summary>
		/// Also copied, for the same reason as ShowDisk.
		/// </summary>
		internal void AddProcess(PdfMatrix dataPosition)
		{
			this.parentLock = new PdfMatrix(dataPosition);
		}

		/// <summary>
		/// Current matrix used by every path, stroke and image draw and by FreeOutline.
		/// </summary>
		PdfMatrix firstUserData;

		/// <summary>
		/// Reports the top scope's clip box as X1, Y1, width and height through the four ref
		/// parameters.
		/// </summary>
		internal void DetachRegistry(ref int dataPosition, ref int activeNode, ref int previousVersion, ref int firstUserData)
		{
			DockingPaneScope dataCenter = this.queryCache.Peek();
			dataPosition = dataCenter.activeNode.dataPosition.X1;
			activeNode = dataCenter.activeNode.dataPosition.Y1;
			previousVersion = dataCenter.activeNode.dataPosition.Width;
			firstUserData = dataCenter.activeNode.dataPosition.Height;
		}

		internal void DisposeTreeNode(byte dataPosition, byte activeNode, byte previousVersion, byte firstUserData)
		{
			this.queryInstance.Clear(dataPosition, activeNode, previousVersion, firstUserData);
		}

		/// <summary>
		/// The new scope starts as a copy of the top one, so it inherits its clip, mask and blend
		/// mode until they are changed. The string is the name CopyDockingPane can later pop back
		/// to.
		/// </summary>
		internal void SaveLine(string dataPosition)
		{
			DockingPaneScope dataCenter = new DockingPaneScope(this.queryCache.Peek());
			dataCenter.dataPosition = dataPosition;
			this.queryCache.Push(dataCenter);
		}

		/// <summary>
		/// Changes only the top scope, so popping it restores the blend mode of the scope beneath.
		/// </summary>
		internal void SearchProcess(PdfBlendMode dataPosition)
		{
			this.queryCache.Peek().previousVersion = dataPosition;
		}

		internal PdfBlendMode CleanDirectory()
		{
			return this.queryCache.Peek().previousVersion;
		}

		/// <summary>
		/// Pops scopes but never the root. With a null name it pops exactly one scope. With a name
		/// it keeps popping until the last scope popped has that name or only the root remains. For
		/// example, with a stack of root, A and B, asking for A pops B and then A.
		/// </summary>
		internal void CopyDockingPane(string dataPosition)
		{
			if (this.queryCache.Count > 1)
			{
				DockingPaneScope dataCenter;
				if (dataPosition != null)
				{
					dataCenter = this.queryCache.Pop();
					// The loop stops when only one scope is left, so an unknown name unwinds
					// everything except the root.
					while (dataCenter.dataPosition != dataPosition && this.queryCache.Count > 1)
					{
						dataCenter = this.queryCache.Pop();
					}
				}
				else
				{
					dataCenter = this.queryCache.Pop();
				}

				// Only the last scope popped is checked. Its surface is cleared and given to
				// rootWrapper only when the scope now on top does not hold the same surface
				// object.
				if (dataCenter.activeNode.previousVersion != null)
				{
					if (dataCenter.activeNode.previousVersion != this.queryCache.Peek().activeNode.previousVersion)
					{
						(dataCenter.activeNode.previousVersion as PdfRenderingSurface).Clear(0);
						this.rootWrapper.UncheckActivity(dataCenter.activeNode.previousVersion);
					}
				}
			}
		}

		/// <summary>
		/// Draws a path as a stroke. The path goes through messagePosition with the current matrix
		/// scale, is rasterised by versionSet within the top scope's clip box, and is composited by
		/// optionsLength in the given colour.
		/// </summary>
		internal void ExtractGroup(GraphicPath dataPosition, StrokeContext activeNode, bool previousVersion, byte[] firstUserData)
		{
			// The shared helpers keep state from the previous draw, so they are reset first.
			this.syncObjectList.BatchBuildTemplate();
			this.reasonPosition.BatchBuildTemplate();
			this.firstName.BatchBuildTemplate();
			this.versionSet.AttachFunction();
			// The expansion factor is clamped to at least 1.0. For example, a matrix scaling by
			// 0.25 still passes 1.0 to BatchBuildProject.
			double expansion = this.firstUserData.Expansion;
			if (expansion < 1.0)
				expansion = 1.0;
			this.messagePosition.BatchBuildProject(expansion);
			this.messagePosition.ShowBuilder(dataPosition, false, this.firstName);
			DockingPaneScope dataCenter = this.queryCache.Peek();
			// Clips rasterisation to the top scope's box given as X1, Y1, X2, Y2.
			this.versionSet.PrintMemory(dataCenter.activeNode.dataPosition.X1, dataCenter.activeNode.dataPosition.Y1, dataCenter.activeNode.dataPosition.X2, dataCenter.activeNode.dataPosition.Y2);
			// lineConstant comes back from the stroke set-up and is later passed to CloseTeltanex.
			double lineConstant = this.versionSet.FreeOutline(this.messagePosition, activeNode, this.firstUserData, 1.0, false, previousVersion);
			// Packs the four colour bytes into one int: byte 3 goes to bits 24 to 31, byte 0 to
			// bits 16 to 23, byte 1 to bits 8 to 15 and byte 2 to bits 0 to 7. For example, {255,
			// 0, 0, 128} becomes 0x80FF0000. A value of 128 or more in byte 3 makes the int
			// negative.
			int rgb = (firstUserData[3] << 24) + (firstUserData[0] << 16) + (firstUserData[1] << 8) + firstUserData[2];
			SymbolToken symbolToken = this.currentReason[0];
			BookmarkSite optionsEventArgs = this.queryInstance.CopyDockingPane(this.dataPosition);
			this.pathSet.sessionToken = optionsEventArgs.UncheckBookmark(rgb);
			// The BookmarkSite comes from the surface each time, so the blend token must be set on
			// it before drawing.
			optionsEventArgs.parentLock = this.currentReason[(int)dataCenter.previousVersion];
			// When the top scope has a mask, reasonHandle is pointed at that mask and the clip box
			// and passed on through pathSet. Otherwise pathSet carries no mask.
			if (dataCenter.activeNode.activeNode != null)
			{
				this.reasonHandle.DisablePackage(dataCenter.activeNode.activeNode, dataCenter.activeNode.dataPosition.X1, dataCenter.activeNode.dataPosition.Y1, dataCenter.activeNode.dataPosition.Width, dataCenter.activeNode.dataPosition.Height);
				this.pathSet.pathSet = this.reasonHandle;
			}
			else
			{
				this.pathSet.pathSet = null;
			}

			this.optionsLength.CloseTeltanex(this.versionSet, this.pathSet, optionsEventArgs, false, lineConstant);
		}

		/// <summary>
		/// Fills a path with the given fill mode, using the same sequence as ExtractGroup but
		/// without a stroke and with lineConstant fixed at 1.0.
		/// </summary>
		internal void ShowAspect(GraphicPath dataPosition, PdfFillMode activeNode, bool previousVersion, byte[] firstUserData)
		{
			this.syncObjectList.BatchBuildTemplate();
			this.reasonPosition.BatchBuildTemplate();
			this.firstName.BatchBuildTemplate();
			this.versionSet.AttachFunction();
			this.messagePosition.BatchBuildProject(1.0D);
			// The path is passed with the current matrix and true, unlike UnregisterBitmap, which
			// passes false.
			this.messagePosition.PrintMemory(dataPosition, this.firstUserData, true, this.firstName);
			DockingPaneScope dataCenter = this.queryCache.Peek();
			this.versionSet.PrintMemory(dataCenter.activeNode.dataPosition.X1, dataCenter.activeNode.dataPosition.Y1, dataCenter.activeNode.dataPosition.X2, dataCenter.activeNode.dataPosition.Y2);
			this.versionSet.CleanDirectory(this.messagePosition, 0);
			this.versionSet.AttachAssistant = activeNode;
			SymbolToken symbolToken = this.currentReason[0];
			int rgb = (firstUserData[3] << 24) + (firstUserData[0] << 16) + (firstUserData[1] << 8) + firstUserData[2];
			BookmarkSite optionsEventArgs = this.queryInstance.CopyDockingPane(this.dataPosition);
			this.pathSet.sessionToken = optionsEventArgs.UncheckBookmark(rgb);
			// The flag is stored on pathSet only for this draw and reset to false afterwards, so
			// it cannot leak into the next fill.
			this.pathSet.currentReason = previousVersion;
			optionsEventArgs.parentLock = this.currentReason[(int)dataCenter.previousVersion];
			if (dataCenter.activeNode.activeNode != null)
			{
				this.reasonHandle.DisablePackage(dataCenter.activeNode.activeNode, dataCenter.activeNode.dataPosition.X1, dataCenter.activeNode.dataPosition.Y1, dataCenter.activeNode.dataPosition.Width, dataCenter.activeNode.dataPosition.Height);
				this.pathSet.pathSet = this.reasonHandle;
			}
			else
			{
				this.pathSet.pathSet = null;
			}

			this.optionsLength.CloseTeltanex(this.versionSet, this.pathSet, optionsEventArgs, false, 1.0);
			this.pathSet.currentReason = false;
		}

		/// <summary>
		/// Adds a clip to the top scope. The path, stroked when a stroke context is given and
		/// filled otherwise, is rendered into a mask surface covering only its bounds, and the
		/// scope then takes that mask and box through UnregisterBuilder.
		/// </summary>
		internal void CloneLine(GraphicPath dataPosition, StrokeContext activeNode, PdfFillMode previousVersion, bool firstUserData)
		{
			this.syncObjectList.BatchBuildTemplate();
			this.reasonPosition.BatchBuildTemplate();
			this.firstName.BatchBuildTemplate();
			this.versionSet.AttachFunction();
			this.messagePosition.BatchBuildProject(1.0D);
			// A stroked clip passes an identity matrix and false here, because FreeOutline below
			// receives firstUserData itself. A filled clip passes the current matrix and true.
			if (activeNode != null)
				this.messagePosition.PrintMemory(dataPosition, new PdfMatrix(), false, this.firstName);
			else
				this.messagePosition.PrintMemory(dataPosition, this.firstUserData, true, this.firstName);
			DockingPaneScope dataCenter = this.queryCache.Peek();
			// When both the scope flag and the last argument are true, rasterisation is not
			// limited to the scope: the ±999999 box acts as no limit, and the mask bounds below
			// are not clipped to the scope either.
			if ((dataCenter.activeNode.parentLock) && firstUserData)
			{
				this.versionSet.PrintMemory(-999999D, -999999D, +999999D, +999999D);
			}
			else
			{
				this.versionSet.PrintMemory(dataCenter.activeNode.dataPosition.X1, dataCenter.activeNode.dataPosition.Y1, dataCenter.activeNode.dataPosition.X2, dataCenter.activeNode.dataPosition.Y2);
			}

			double lineConstant = 1.0;
			if (activeNode != null)
			{
				// Line width taken from the matrix: M11, or M12 when M11 is below 0.0001. For
				// example, a 90° rotation by 2 has M11 = 0 and M12 = ±2. A negative M12 still
				// fails the test and is used as it is.
				double maskLineWidth = this.firstUserData.M11;
				if (maskLineWidth < 0.0001)
					maskLineWidth = this.firstUserData.M12;
				lineConstant = this.versionSet.FreeOutline(this.messagePosition, activeNode, this.firstUserData, maskLineWidth, false, false);
			}
			else
			{
				this.versionSet.CleanDirectory(this.messagePosition, 0);
				this.versionSet.AttachAssistant = previousVersion;
			}

			IMaskRenderingSurface rendererMask = null;
			BoundingBox maskBounds;
			// When the rasteriser reports a covered area, its extent becomes the mask box, with +1
			// on the far edges so equal start and end values still give a box one unit wide.
			// Otherwise the box is empty.
			if (this.versionSet.lockList.LoadMemory)
				maskBounds = new BoundingBox(this.versionSet.lockList.syncObjectHeader, this.versionSet.lockList.parentLock, this.versionSet.lockList.queryCache + 1, this.versionSet.lockList.currentReason + 1);
			else
				maskBounds = new BoundingBox();
			// The mask box is trimmed only on its far edges to the scope's box. Its near edges
			// come straight from the rasteriser.
			if (!((dataCenter.activeNode.parentLock) && firstUserData))
			{
				if (maskBounds.X2 > dataCenter.activeNode.dataPosition.X2)
					maskBounds.X2 = dataCenter.activeNode.dataPosition.X2;
				if (maskBounds.Y2 > dataCenter.activeNode.dataPosition.Y2)
					maskBounds.Y2 = dataCenter.activeNode.dataPosition.Y2;
			}

			// An empty or inverted box skips mask creation, so rendererMask stays null and the
			// scope below receives a null mask with that box.
			if ((maskBounds.X2 > maskBounds.X1) && (maskBounds.Y2 > maskBounds.Y1))
			{
				// rootWrapper is asked first for a mask of exactly this width and height. On a hit
				// the mask is reused and only moved to the new position.
				rendererMask = this.rootWrapper.CloseTeltanex(maskBounds.Width, maskBounds.Height);
				// On a miss a new mask surface is created from the target surface at the box
				// position and set up with the same int the constructor passes to PrintToolbar.
				if (rendererMask == null)
				{
					rendererMask = this.queryInstance.AddProcess(maskBounds.X1, maskBounds.Y1, maskBounds.Width, maskBounds.Height);
					(rendererMask as PdfRenderingSurface).PrintToolbar(this.activeNode);
				}
				else
				{
					rendererMask.MaskBounds.X1 = maskBounds.X1;
					rendererMask.MaskBounds.Y1 = maskBounds.Y1;
					rendererMask.MaskBounds.X2 = maskBounds.X2;
					rendererMask.MaskBounds.Y2 = maskBounds.Y2;
				}

				BookmarkSite rendererMaskRenderer = rendererMask.GetMaskRenderer() as BookmarkSite;
				if (dataCenter.activeNode.activeNode != null)
				{
					// The existing scope mask is applied while drawing the new mask, except in the
					// unbounded case above, where it is left out.
					if ((dataCenter.activeNode.parentLock == false) || (firstUserData == false))
					{
						this.reasonHandle.DisablePackage(dataCenter.activeNode.activeNode, dataCenter.activeNode.dataPosition.X1, dataCenter.activeNode.dataPosition.Y1, dataCenter.activeNode.dataPosition.Width, dataCenter.activeNode.dataPosition.Height);
						this.pathSet.pathSet = this.reasonHandle;
					}
					else
					{
						this.pathSet.pathSet = null;
					}
				}
				else
				{
					this.pathSet.pathSet = null;
				}

				this.optionsLength.CloseTeltanex(this.versionSet, this.pathSet, rendererMaskRenderer, false, lineConstant);
			}

			// Runs in every case, even with a null mask, so the scope always receives the new box.
			dataCenter.activeNode.UnregisterBuilder(rendererMask, maskBounds, firstUserData);
		}

		/// <summary>
		/// Narrows the top scope to a rectangle given as x, y, width and height, without drawing.
		/// For example, (10, 20, 30, 40) becomes the box 10, 20, 40, 60 before intersection with
		/// the scope's box.
		/// </summary>
		internal void ExitDrive(int dataPosition, int activeNode, int previousVersion, int firstUserData)
		{
			DockingPaneScope dataCenter = this.queryCache.Peek();
			BoundingBox regionBounds = new BoundingBox(dataPosition, activeNode, dataPosition + previousVersion, activeNode + firstUserData);
			regionBounds = BoundingBox.Intersect(regionBounds, dataCenter.activeNode.dataPosition);
			IMaskRenderingSurface rendererMask = null;
			if (dataCenter.activeNode.previousVersion != null)
			{
				// When the scope holds a surface, the part inside the new box is extracted and
				// becomes the scope's mask. Otherwise the mask passed on is null.
				rendererMask = dataCenter.activeNode.previousVersion.Extract(regionBounds);
			}

			dataCenter.activeNode.UnregisterBuilder(rendererMask, regionBounds, false);
		}

		/// <summary>
		/// Passes the given mask surface to the top scope's resolver.
		/// </summary>
		internal void DeployDeployment(IMaskRenderingSurface dataPosition)
		{
			this.queryCache.Peek().activeNode.DisablePackage(dataPosition);
		}

		/// <summary>
		/// Draws an image through the given sampler, with an optional sampler for the image's mask.
		/// The image fills the unit square in user space, which the current matrix places on the
		/// device.
		/// </summary>
		internal void UnregisterBitmap(TextFileSerializer dataPosition, TextFileSerializer activeNode, bool previousVersion)
		{
			// Current matrix times a scale of 1/width by 1/height, then inverted. The result maps
			// device points back to image pixels; a 200×100 image uses a scale of 0.005 by 0.01.
			PdfMatrix bitmapMatrix = new PdfMatrix(this.firstUserData);
			bitmapMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / dataPosition.CloneLine.Width, 1.0 / dataPosition.CloneLine.Height));
			bitmapMatrix.Invert();
			dataPosition.ShowAspect = new ConfigResolver(bitmapMatrix);
			if (activeNode != null)
			{
				PdfMatrix maskMatrix = new PdfMatrix(this.firstUserData);
				maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / activeNode.CloneLine.Width, 1.0 / activeNode.CloneLine.Height));
				maskMatrix.Invert();
				activeNode.ShowAspect = new ConfigResolver(maskMatrix);
				activeNode.ExtractGroup();
			}

			this.syncObjectList.BatchBuildTemplate();
			this.reasonPosition.BatchBuildTemplate();
			this.firstName.BatchBuildTemplate();
			this.versionSet.AttachFunction();
			this.messagePosition.BatchBuildProject(1.0D);
			// The path is the unit square that the image covers, transformed by the current
			// matrix.
			GraphicPath bitmapPath = new TextFileEventArgs(new double[] { 0.0D, 0.0D, 1.0D, 1.0D });
			this.messagePosition.PrintMemory(bitmapPath, this.firstUserData, false, this.firstName);
			DockingPaneScope dataCenter = this.queryCache.Peek();
			this.versionSet.PrintMemory(dataCenter.activeNode.dataPosition.X1, dataCenter.activeNode.dataPosition.Y1, dataCenter.activeNode.dataPosition.X2, dataCenter.activeNode.dataPosition.Y2);
			this.versionSet.CleanDirectory(this.messagePosition, 0);
			BookmarkSite optionsEventArgs = this.queryInstance.CopyDockingPane(this.dataPosition);
			this.pathSet.sessionToken = optionsEventArgs.UncheckBookmark(0);
			optionsEventArgs.parentLock = this.currentReason[(int)dataCenter.previousVersion];
			if (dataCenter.activeNode.activeNode != null)
			{
				this.reasonHandle.DisablePackage(dataCenter.activeNode.activeNode, dataCenter.activeNode.dataPosition.X1, dataCenter.activeNode.dataPosition.Y1, dataCenter.activeNode.dataPosition.Width, dataCenter.activeNode.dataPosition.Height);
				this.pathSet.pathSet = this.reasonHandle;
			}
			else
			{
				this.pathSet.pathSet = null;
			}

			// On a 1×1 target with the QueueResolver sampler, the first strip, read as 3 bytes per
			// pixel, is replaced in place by its average colour. For example, pixels (10, 20, 30)
			// and (30, 40, 50) both become (20, 30, 40). Integer division truncates each average.
			if (((this.queryInstance.Width == 1) && (this.queryInstance.Height == 1)) && (dataPosition is QueueResolver))
			{
				byte[] imgdata = (dataPosition.CloneLine.ImageStream as PdfImageStream).Strips[0];
				int sumr = 0;
				int sumg = 0;
				int sumb = 0;
				for (int i = 0; i < imgdata.Length; i += 3)
				{
					sumr += imgdata[i];
					sumg += imgdata[i + 1];
					sumb += imgdata[i + 2];
				}

				sumr /= imgdata.Length / 3;
				sumg /= imgdata.Length / 3;
				sumb /= imgdata.Length / 3;
				for (int i = 0; i < imgdata.Length; i += 3)
				{
					imgdata[i] = (byte)sumr;
					imgdata[i + 1] = (byte)sumg;
					imgdata[i + 2] = (byte)sumb;
				}
			}

			// As in ShowAspect, the flag applies only to this draw and is reset after it.
			this.pathSet.currentReason = previousVersion;
			this.optionsLength.UncheckActivity(this.versionSet, this.pathSet, optionsEventArgs, dataPosition);
			this.pathSet.currentReason = false;
		}

		/// <summary>
		/// Returns the lengths of the unit square's two edges after the current matrix, each
		/// rounded to the nearest int, as the image's required width and height in device pixels.
		/// For example, a matrix scaling by 200 and 100 gives 200 and 100, and a 90° rotation keeps
		/// the same lengths.
		/// </summary>
		void FreeOutline(out int dataPosition, out int activeNode)
		{
			double lineEndX1, lineEndY1;
			this.firstUserData.TransformPoint(0, 0, out lineEndX1, out lineEndY1);
			double lineEndX2, lineEndY2;
			this.firstUserData.TransformPoint(1, 0, out lineEndX2, out lineEndY2);
			double lineEndX3, lineEndY3;
			this.firstUserData.TransformPoint(1, 1, out lineEndX3, out lineEndY3);
			dataPosition = (int)(System.Math.Sqrt((lineEndX2 - lineEndX1) * (lineEndX2 - lineEndX1) + (lineEndY2 - lineEndY1) * (lineEndY2 - lineEndY1)) + 0.5);
			activeNode = (int)(System.Math.Sqrt((lineEndX3 - lineEndX2) * (lineEndX3 - lineEndX2) + (lineEndY3 - lineEndY2) * (lineEndY3 - lineEndY2)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. The downscaling mode is used when the image is at least as large
		/// as the required pixel size in both directions, and the upscaling mode otherwise. The
		/// alpha argument becomes a byte rounded to nearest; for example, 0.5 gives 128.
		/// </summary>
		internal void ProcessTextFile(PdfVisualImage dataPosition, double activeNode, bool previousVersion, PdfRendererImageOptions firstUserData)
		{
			this.FreeOutline(out int requiredPixelWidth, out int requiredPixelHeight);
			TextFileSerializer bitmapImageRendererBase = null;
			PdfRendererImageScalingMode scalingMode = (requiredPixelWidth <= dataPosition.Width) && (requiredPixelHeight <= dataPosition.Height) ? firstUserData.OpaqueImageDownscalingMode : firstUserData.OpaqueImageUpscalingMode;
			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// Each sampler gets a null second argument. Only the bicubic sampler also gets
					// a ConnectionSet with one MemorySerializer added.
					bitmapImageRendererBase = new AssemblyManager(dataPosition, null, (byte)((activeNode * 255.0D) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					bitmapImageRendererBase = new QueueResolver(dataPosition, null, (byte)((activeNode * 255.0D) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ConnectionSet dataCenter = new ConnectionSet();
					dataCenter.AddRegistry(new MemorySerializer(), true);
					bitmapImageRendererBase = new DatabaseScope(dataPosition, null, dataCenter, (byte)((activeNode * 255.0D) + 0.5));
					break;
			}

			this.UnregisterBitmap(bitmapImageRendererBase, null, previousVersion);
		}

		/// <summary>
		/// Draws an image that may carry a mask. A mask with 1 or 8 bits per component gets its own
		/// sampler. Any other depth leaves the mask sampler null.
		/// </summary>
		internal void ExitTextFile(PdfVisualImage dataPosition, double activeNode, bool previousVersion, PdfRendererImageOptions firstUserData)
		{
			this.FreeOutline(out int requiredPixelWidth, out int requiredPixelHeight);
			TextFileSerializer bitmapImageRendererBase = null;
			TextFileSerializer maskImageRendererBase = null;
			if (dataPosition.Mask != null)
			{
				switch (dataPosition.Mask.BitsPerComponent)
				{
					case 1:
						byte[] palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
						// The smooth mask sampler is used when the mask is at least as large as
						// needed, or when Interpolate is set even while enlarging. Otherwise the
						// simpler sampler is used. The fixed palette goes with 1-bit masks in both
						// cases.
						if (((requiredPixelWidth <= dataPosition.Mask.Width) && (requiredPixelHeight <= dataPosition.Mask.Height)) || dataPosition.Mask.Interpolate)
						{
							ConnectionSet dataCenter = new ConnectionSet();
							dataCenter.AddRegistry(new MemorySerializer(), true);
							maskImageRendererBase = new PackageSerializer(dataPosition.Mask, null, dataCenter, palette, (byte)((activeNode * 255.0D) + 0.5));
						}
						else
						{
							maskImageRendererBase = new MethodConverter(dataPosition.Mask, null, palette, (byte)((activeNode * 255.0D) + 0.5));
						}

						break;
					case 8:
						if (((requiredPixelWidth <= dataPosition.Mask.Width) && (requiredPixelHeight <= dataPosition.Mask.Height)) || dataPosition.Mask.Interpolate)
						{
							ConnectionSet dataCenter = new ConnectionSet();
							dataCenter.AddRegistry(new MemorySerializer(), true);
							maskImageRendererBase = new VectorToken(dataPosition.Mask, null, dataCenter, (byte)((activeNode * 255.0D) + 0.5));
						}
						else
						{
							maskImageRendererBase = new ToolboxProvider(dataPosition.Mask, null, (byte)((activeNode * 255.0D) + 0.5));
						}

						break;
				}
			}

			// Main image sampler chosen as in ProcessTextFile but with the transparent-image
			// modes. The mask sampler goes both to the bilinear and bicubic samplers and to
			// UnregisterBitmap.
			PdfRendererImageScalingMode scalingMode = (requiredPixelWidth <= dataPosition.Width) && (requiredPixelHeight <= dataPosition.Height) ? firstUserData.TransparentImageDownscalingMode : firstUserData.TransparentImageUpscalingMode;
			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					bitmapImageRendererBase = new SolutionLoader(dataPosition, null, (byte)((activeNode * 255.0D) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					bitmapImageRendererBase = new ComponentSettings(dataPosition, null, (byte)((activeNode * 255.0D) + 0.5), maskImageRendererBase);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ConnectionSet dataCenter = new ConnectionSet();
					dataCenter.AddRegistry(new MemorySerializer(), true);
					bitmapImageRendererBase = new TeltanexDictionary(dataPosition, null, dataCenter, (byte)((activeNode * 255.0D) + 0.5), maskImageRendererBase);
					break;
			}

			this.UnregisterBitmap(bitmapImageRendererBase, maskImageRendererBase, previousVersion);
		}

		/// <summary>
		/// Same choice as ProcessTextFile, using the indexed-image modes and a different set of
		/// sampler types.
		/// </summary>
		internal void AttachOptions(PdfVisualImage dataPosition, double activeNode, bool previousVersion, PdfRendererImageOptions firstUserData)
		{
			this.FreeOutline(out int requiredPixelWidth, out int requiredPixelHeight);
			TextFileSerializer bitmapImageRendererBase = null;
			PdfRendererImageScalingMode scalingMode = (requiredPixelWidth <= dataPosition.Width) && (requiredPixelHeight <= dataPosition.Height) ? firstUserData.IndexedImageDownscalingMode : firstUserData.IndexedImageUpscalingMode;
			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					bitmapImageRendererBase = new ToolboxProvider(dataPosition, null, (byte)((activeNode * 255.0D) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					bitmapImageRendererBase = new QueueHelper(dataPosition, null, (byte)((activeNode * 255.0D) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ConnectionSet dataCenter = new ConnectionSet();
					dataCenter.AddRegistry(new MemorySerializer(), true);
					bitmapImageRendererBase = new VectorToken(dataPosition, null, dataCenter, (byte)((activeNode * 255.0D) + 0.5));
					break;
			}

			this.UnregisterBitmap(bitmapImageRendererBase, null, previousVersion);
		}

		/// <summary>
		/// Like AttachOptions, but the byte array is passed to every sampler, and the alpha and
		/// flag arguments are in a different order.
		/// </summary>
		internal void ResolveNetwork(PdfVisualImage dataPosition, byte[] activeNode, double previousVersion, bool firstUserData, PdfRendererImageOptions syncObjectHeader)
		{
			this.FreeOutline(out int requiredPixelWidth, out int requiredPixelHeight);
			TextFileSerializer bitmapImageRendererBase = null;
			PdfRendererImageScalingMode scalingMode = (requiredPixelWidth <= dataPosition.Width) && (requiredPixelHeight <= dataPosition.Height) ? syncObjectHeader.IndexedImageDownscalingMode : syncObjectHeader.IndexedImageUpscalingMode;
			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					bitmapImageRendererBase = new MethodConverter(dataPosition, null, activeNode, (byte)((previousVersion * 255.0D) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					bitmapImageRendererBase = new ComponentManager(dataPosition, null, activeNode, (byte)((previousVersion * 255.0D) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ConnectionSet dataCenter = new ConnectionSet();
					dataCenter.AddRegistry(new MemorySerializer(), true);
					bitmapImageRendererBase = new PackageSerializer(dataPosition, null, dataCenter, activeNode, (byte)((previousVersion * 255.0D) + 0.5));
					break;
			}

			this.UnregisterBitmap(bitmapImageRendererBase, null, firstUserData);
		}

		/// <summary>
		/// Same as ResolveNetwork, but it uses the black-and-white modes and, for bicubic, a
		/// DialogScope sampler.
		/// </summary>
		internal void UncheckNode(PdfVisualImage dataPosition, byte[] activeNode, double previousVersion, bool firstUserData, PdfRendererImageOptions syncObjectHeader)
		{
			this.FreeOutline(out int requiredPixelWidth, out int requiredPixelHeight);
			TextFileSerializer bitmapImageRendererBase = null;
			PdfRendererImageScalingMode scalingMode = (requiredPixelWidth <= dataPosition.Width) && (requiredPixelHeight <= dataPosition.Height) ? syncObjectHeader.BlackWhiteImageDownscalingMode : syncObjectHeader.BlackWhiteImageUpscalingMode;
			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					bitmapImageRendererBase = new MethodConverter(dataPosition, null, activeNode, (byte)((previousVersion * 255.0D) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					bitmapImageRendererBase = new ComponentManager(dataPosition, null, activeNode, (byte)((previousVersion * 255.0D) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ConnectionSet dataCenter = new ConnectionSet();
					dataCenter.AddRegistry(new MemorySerializer(), true);
					bitmapImageRendererBase = new DialogScope(dataPosition, null, dataCenter, activeNode, (byte)((previousVersion * 255.0D) + 0.5));
					break;
			}

			this.UnregisterBitmap(bitmapImageRendererBase, null, firstUserData);
		}

		/// <summary>
		/// Copies all of the source surface, starting at its Bounds origin, to the given
		/// destination position, with no mask.
		/// </summary>
		internal void DisableToolbar(PdfRenderingSurface dataPosition, int activeNode, int previousVersion)
		{
			this.DisableToolbar(dataPosition, dataPosition.Bounds.X1, dataPosition.Bounds.Y1, dataPosition.Width, dataPosition.Height, activeNode, previousVersion, null, 0);
		}

		/// <summary>
		/// Copies a width-by-height region from the source surface at its given origin to the given
		/// destination, with an optional mask. The blend token of the top scope is set on the
		/// BookmarkSite first.
		/// </summary>
		internal void DisableToolbar(PdfRenderingSurface dataPosition, int activeNode, int previousVersion, int firstUserData, int syncObjectHeader, int parentLock, int queryCache, IMaskRenderingSurface currentReason, int pathSet)
		{
			BookmarkSite optionsEventArgs = this.queryInstance.CopyDockingPane(this.dataPosition);
			DockingPaneScope dataCenter = this.queryCache.Peek();
			optionsEventArgs.parentLock = this.currentReason[(int)dataCenter.previousVersion];
			optionsEventArgs.AllocateAction(dataPosition, activeNode, previousVersion, firstUserData, syncObjectHeader, parentLock, queryCache, currentReason, pathSet);
		}

		/// <summary>
		/// Paints a tiling pattern over the top scope's clip box. Tiles are copied into a buffer
		/// the size of the box through a nested MethodToken, and the buffer is composited once at
		/// the box's position through the scope mask. The double argument is the alpha applied to
		/// that mask.
		/// </summary>
		internal void SearchPlugin(GraphicPattern dataPosition, double activeNode)
		{
			DockingPaneScope dataCenter = this.queryCache.Peek();
			// An empty clip box draws nothing. It also prevents a zero-sized buffer surface below.
			if (dataCenter.activeNode.dataPosition.Width == 0 || dataCenter.activeNode.dataPosition.Height == 0)
				return;
			BoundingBox targetBounds = dataCenter.activeNode.dataPosition;
			PdfRenderingSurface tileSurface = dataPosition.Tile;
			// Tiles are placed with the pattern base matrix times the pattern's own matrix, not
			// with firstUserData.
			PdfMatrix tileMatrix = new PdfMatrix(this.parentLock);
			tileMatrix.Multiply(dataPosition.Matrix);
			// When the tile box starts at the origin and matches the step, and the matrix is only
			// scaled or rotated by 90°, tiles abut exactly. They are then placed on an integer
			// pixel grid, which avoids gaps or overlaps from rounding.
			bool is90RotatedTilePattern = ((dataPosition.Bbox[0] == 0.0D) && (dataPosition.Bbox[1] == 0.0D) && (dataPosition.Bbox[2] == dataPosition.XStep) && (dataPosition.Bbox[3] == dataPosition.YStep)) && (tileMatrix.IsScaled() || tileMatrix.Is90Rotated());
			double[] regBounds = tileMatrix.TransformRectangle(dataPosition.Bbox[0], dataPosition.Bbox[1], dataPosition.Bbox[2], dataPosition.Bbox[3]);
			double stepX = regBounds[2] - regBounds[0];
			double stepY = regBounds[3] - regBounds[1];
			// The integer steps are clamped to at least 1 because they are used as divisors below.
			int stepXi = (int)stepX;
			int stepYi = (int)stepY;
			if (stepXi == 0)
				stepXi = 1;
			if (stepYi == 0)
				stepYi = 1;
			PdfMatrix matrix = new PdfMatrix(tileMatrix);
			matrix.Invert();
			// The clip box is mapped into pattern space to find the tile indices that can touch
			// it. startX uses the tile's right edge, so a tile partly left of the clip is kept.
			// For example, a pattern-space box from 0 to 100 with bbox 0 to 10 and step 10 gives
			// startX = floor(-10/10) = -1 and endX = ceil(100/10) = 10.
			double[] inverseBounds = matrix.TransformRectangle(targetBounds.X1, targetBounds.Y1, targetBounds.X2, targetBounds.Y2);
			int startX = (int)System.Math.Floor((inverseBounds[0] - dataPosition.Bbox[2]) / dataPosition.XStep);
			int endX = (int)System.Math.Ceiling((inverseBounds[2] - dataPosition.Bbox[0]) / dataPosition.XStep);
			int startY = (int)System.Math.Floor((inverseBounds[1] - dataPosition.Bbox[3]) / dataPosition.YStep);
			int endY = (int)System.Math.Ceiling((inverseBounds[3] - dataPosition.Bbox[1]) / dataPosition.YStep);
			// The pixel-grid range is computed directly from the tile origin and is used only to
			// widen the range found above.
			if (is90RotatedTilePattern)
			{
				int tilePatternTX = (int)(tileMatrix.TX + 0.5);
				int tilePatternTY = (int)(tileMatrix.TY + 0.5);
				// Integer division truncates toward zero, so offsets left of the origin are
				// lowered by one. For example, X1 = 5, TX = 20 and stepXi = 10 gives -15/10 = -1,
				// lowered to -2. An exact multiple is also lowered, which only adds a tile.
				int startNewX = (targetBounds.X1 - tilePatternTX) / stepXi;
				if (targetBounds.X1 < tilePatternTX)
					startNewX--;
				if (startNewX < startX)
					startX = startNewX;
				int endNewX = (targetBounds.X2 - tilePatternTX) / stepXi;
				if (targetBounds.X2 <= tilePatternTX)
					endNewX--;
				if (endNewX > endX)
					endX = endNewX;
				int startNewY = (targetBounds.Y1 - tilePatternTY) / stepYi;
				if (targetBounds.Y1 < tilePatternTY)
					startNewY--;
				if (startNewY < startY)
					startY = startNewY;
				int endNewY = (targetBounds.Y2 - tilePatternTY) / stepYi;
				if (targetBounds.Y2 <= tilePatternTY)
					endNewY--;
				if (endNewY > endY)
					endY = endNewY;
			}

			double tileTX = regBounds[0] - tileMatrix.TX;
			double tileTY = regBounds[1] - tileMatrix.TY;
			// The buffer is sized to the clip box, with its origin matching the box's X1, Y1. That
			// is why every tile position below subtracts those values.
			PdfRenderingSurface bufferSurface = this.queryInstance.CreateCompatibleSurface(0, 0, targetBounds.Width, targetBounds.Height);
			// The nested renderer draws into the buffer with this instance's settings and starts
			// with its own root scope, so the tiles are not clipped or masked by this instance's
			// scopes.
			MethodToken tileSurfaceRenderer = new MethodToken(bufferSurface, this.dataPosition, this.activeNode, this.optionsLength.dataPosition);
			// A non-zero ArgbFill is set on the tile surface itself, so the change stays on that
			// surface after this call.
			if (dataPosition.ArgbFill != 0)
				tileSurface.SetColorForOpaquePixels(dataPosition.ArgbFill);
			// If the first tile starts right of the buffer's left edge, one more column is added
			// on the left, and the same is done for rows.
			int pixelX = (int)(tileMatrix.TX + (startX * stepX) + 0.5) - targetBounds.X1;
			if (pixelX > 0)
				startX--;
			int pixelY = (int)(tileMatrix.TY + (startY * stepY) + 0.5) - targetBounds.Y1;
			if (pixelY > 0)
				startY--;
			IMaskRenderingSurface mask = dataCenter.activeNode.activeNode;
			if (is90RotatedTilePattern)
			{
				for (int x = startX; x <= endX; x++)
				{
					// Tile columns that lie wholly left of or right of the buffer are skipped.
					pixelX = (int)(tileMatrix.TX + (x * stepX) + 0.5) - targetBounds.X1;
					if (((pixelX + dataPosition.Tile.Bounds.Width) >= 0) && (pixelX < targetBounds.Width))
					{
						int tileSurfaceX, bufferSurfaceX, width;
						// Tile parts left of the buffer are cropped. For example, pixelX = -3 with
						// a tile 10 wide copies source columns 3 to 9 into buffer columns 0 to 6.
						// The same cropping is applied to rows and to the right and bottom edges.
						if (pixelX < 0)
						{
							tileSurfaceX = -pixelX;
							bufferSurfaceX = 0;
							width = dataPosition.Tile.Bounds.Width + pixelX;
						}
						else
						{
							tileSurfaceX = 0;
							bufferSurfaceX = pixelX;
							width = dataPosition.Tile.Bounds.Width;
						}

						if ((bufferSurfaceX + width) > targetBounds.Width)
							width = targetBounds.Width - bufferSurfaceX;
						for (int y = startY; y <= endY; y++)
						{
							pixelY = (int)(tileMatrix.TY + (y * stepY) + 0.5) - targetBounds.Y1;
							if (((pixelY + dataPosition.Tile.Bounds.Height) >= 0) && (pixelY < targetBounds.Height))
							{
								int tileSurfaceY, bufferSurfaceY, height;
								if (pixelY < 0)
								{
									tileSurfaceY = -pixelY;
									bufferSurfaceY = 0;
									height = dataPosition.Tile.Bounds.Height - tileSurfaceY;
								}
								else
								{
									tileSurfaceY = 0;
									bufferSurfaceY = pixelY;
									height = dataPosition.Tile.Bounds.Height;
								}

								if ((bufferSurfaceY + height) > targetBounds.Height)
									height = targetBounds.Height - bufferSurfaceY;
								// Copies are made with the nested renderer's plain copy and no
								// mask, so the scope mask is applied once to the whole buffer
								// rather than to each tile.
								tileSurfaceRenderer.DisableToolbar(tileSurface, tileSurfaceX, tileSurfaceY, width, height, bufferSurfaceX, bufferSurfaceY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				// General case: each tile origin x·XStep, y·YStep goes through the matrix, and
				// tileTX, tileTY add the offset of the transformed bbox corner.
				for (int x = startX; x <= endX; x++)
				{
					for (int y = startY; y <= endY; y++)
					{
						double userX = x * dataPosition.XStep;
						double userY = y * dataPosition.YStep;
						tileMatrix.TransformPoint(ref userX, ref userY);
						// Rounded to the nearest pixel and made relative to the buffer. Cropping
						// then works as in the branch above, but uses Tile.Width and Tile.Height
						// instead of Tile.Bounds.
						pixelX = (int)(userX + tileTX + 0.5) - targetBounds.X1;
						if (((pixelX + dataPosition.Tile.Width) >= 0) && (pixelX < targetBounds.Width))
						{
							int pixelY2 = (int)(userY + tileTY + 0.5) - targetBounds.Y1;
							if (((pixelY2 + dataPosition.Tile.Height) >= 0) && (pixelY2 < targetBounds.Height))
							{
								int tileSurfaceX, bufferSurfaceX;
								int tileSurfaceY, bufferSurfaceY;
								int width, height;
								if (pixelX < 0)
								{
									tileSurfaceX = -pixelX;
									bufferSurfaceX = 0;
									width = dataPosition.Tile.Width + pixelX;
								}
								else
								{
									tileSurfaceX = 0;
									bufferSurfaceX = pixelX;
									width = dataPosition.Tile.Width;
								}

								if ((bufferSurfaceX + width) > targetBounds.Width)
									width = targetBounds.Width - bufferSurfaceX;
								if (pixelY2 < 0)
								{
									tileSurfaceY = -pixelY2;
									bufferSurfaceY = 0;
									height = dataPosition.Tile.Height - tileSurfaceY;
								}
								else
								{
									tileSurfaceY = 0;
									bufferSurfaceY = pixelY2;
									height = dataPosition.Tile.Height;
								}

								if ((bufferSurfaceY + height) > targetBounds.Height)
									height = targetBounds.Height - bufferSurfaceY;
								tileSurfaceRenderer.DisableToolbar(tileSurface, tileSurfaceX, tileSurfaceY, width, height, bufferSurfaceX, bufferSurfaceY, null, 0);
							}
						}
					}
				}
			}

			// Adjust is called on the scope's own mask object, not on a copy, before the buffer is
			// composited.
			if (mask != null)
				mask.Adjust((byte)((255.0D * activeNode) + 0.5));
			// The whole buffer is composited at the clip box's top-left corner through the scope
			// mask.
			this.DisableToolbar(bufferSurface, 0, 0, bufferSurface.Width, bufferSurface.Height, targetBounds.X1, targetBounds.Y1, mask, 0);
		}

		/// <summary>
		/// Same tiling as SearchPlugin with two differences. The pattern-space search box runs from
		/// the device origin to the clip box's far corner. In the pixel-grid branch, tile positions
		/// are measured from the surface origin rather than from the clip box's X1, Y1; the general
		/// branch still subtracts them.
		/// </summary>
		internal void JoinRegistry(GraphicPattern dataPosition, double activeNode)
		{
			DockingPaneScope dataCenter = this.queryCache.Peek();
			if (dataCenter.activeNode.dataPosition.Width == 0 || dataCenter.activeNode.dataPosition.Height == 0)
				return;
			BoundingBox targetBounds = dataCenter.activeNode.dataPosition;
			PdfRenderingSurface tileSurface = dataPosition.Tile;
			PdfMatrix tileMatrix = new PdfMatrix(this.parentLock);
			tileMatrix.Multiply(dataPosition.Matrix);
			bool is90RotatedTilePattern = ((dataPosition.Bbox[0] == 0.0D) && (dataPosition.Bbox[1] == 0.0D) && (dataPosition.Bbox[2] == dataPosition.XStep) && (dataPosition.Bbox[3] == dataPosition.YStep)) && (tileMatrix.IsScaled() || tileMatrix.Is90Rotated());
			double[] regBounds = tileMatrix.TransformRectangle(dataPosition.Bbox[0], dataPosition.Bbox[1], dataPosition.Bbox[2], dataPosition.Bbox[3]);
			double stepX = regBounds[2] - regBounds[0];
			double stepY = regBounds[3] - regBounds[1];
			int stepXi = (int)stepX;
			int stepYi = (int)stepY;
			if (stepXi == 0)
				stepXi = 1;
			if (stepYi == 0)
				stepYi = 1;
			PdfMatrix matrix = new PdfMatrix(tileMatrix);
			matrix.Invert();
			// The search box starts at 0, 0, so tile indices cover the area from the surface
			// origin up to the clip box's far corner.
			double[] inverseBounds = matrix.TransformRectangle(0.0D, 0.0D, targetBounds.X2, targetBounds.Y2);
			int startX = (int)System.Math.Floor((inverseBounds[0] - dataPosition.Bbox[2]) / dataPosition.XStep);
			int endX = (int)System.Math.Ceiling((inverseBounds[2] - dataPosition.Bbox[0]) / dataPosition.XStep);
			int startY = (int)System.Math.Floor((inverseBounds[1] - dataPosition.Bbox[3]) / dataPosition.YStep);
			int endY = (int)System.Math.Ceiling((inverseBounds[3] - dataPosition.Bbox[1]) / dataPosition.YStep);
			if (is90RotatedTilePattern)
			{
				int tilePatternTX = (int)(tileMatrix.TX + 0.5);
				int tilePatternTY = (int)(tileMatrix.TY + 0.5);
				int startNewX = (targetBounds.X1 - tilePatternTX) / stepXi;
				if (targetBounds.X1 < tilePatternTX)
					startNewX--;
				if (startNewX < startX)
					startX = startNewX;
				int endNewX = (targetBounds.X2 - tilePatternTX) / stepXi;
				if (targetBounds.X2 <= tilePatternTX)
					endNewX--;
				if (endNewX > endX)
					endX = endNewX;
				int startNewY = (targetBounds.Y1 - tilePatternTY) / stepYi;
				if (targetBounds.Y1 < tilePatternTY)
					startNewY--;
				if (startNewY < startY)
					startY = startNewY;
				int endNewY = (targetBounds.Y2 - tilePatternTY) / stepYi;
				if (targetBounds.Y2 <= tilePatternTY)
					endNewY--;
				if (endNewY > endY)
					endY = endNewY;
			}

			double tileTX = regBounds[0] - tileMatrix.TX;
			double tileTY = regBounds[1] - tileMatrix.TY;
			PdfRenderingSurface bufferSurface = this.queryInstance.CreateCompatibleSurface(0, 0, targetBounds.Width, targetBounds.Height);
			MethodToken tileSurfaceRenderer = new MethodToken(bufferSurface, this.dataPosition, this.activeNode, this.optionsLength.dataPosition);
			if (dataPosition.ArgbFill != 0)
				tileSurface.SetColorForOpaquePixels(dataPosition.ArgbFill);
			// Unlike SearchPlugin, these start positions are not shifted by the clip box's X1, Y1.
			int pixelX = (int)((tileMatrix.TX + (startX * stepX)) - 0.0D + 0.5);
			if (pixelX > 0)
				startX--;
			int pixelY = (int)((tileMatrix.TY + (startY * stepY)) - 0.0D + 0.5);
			if (pixelY > 0)
				startY--;
			IMaskRenderingSurface mask = dataCenter.activeNode.activeNode;
			if (is90RotatedTilePattern)
			{
				for (int x = startX; x <= endX; x++)
				{
					// Tile columns are placed from the surface origin, with the same cropping
					// rules as in SearchPlugin.
					pixelX = (int)((tileMatrix.TX + (x * stepX)) - 0.0D + 0.5);
					if (((pixelX + dataPosition.Tile.Bounds.Width) >= 0) && (pixelX < targetBounds.Width))
					{
						int tileSurfaceX, bufferSurfaceX, width;
						if (pixelX < 0)
						{
							tileSurfaceX = -pixelX;
							bufferSurfaceX = 0;
							width = dataPosition.Tile.Bounds.Width + pixelX;
						}
						else
						{
							tileSurfaceX = 0;
							bufferSurfaceX = pixelX;
							width = dataPosition.Tile.Bounds.Width;
						}

						if ((bufferSurfaceX + width) > targetBounds.Width)
							width = targetBounds.Width - bufferSurfaceX;
						for (int y = startY; y <= endY; y++)
						{
							pixelY = (int)((tileMatrix.TY + (y * stepY)) - 0.0D + 0.5);
							if (((pixelY + dataPosition.Tile.Bounds.Height) >= 0) && (pixelY < targetBounds.Height))
							{
								int tileSurfaceY, bufferSurfaceY, height;
								if (pixelY < 0)
								{
									tileSurfaceY = -pixelY;
									bufferSurfaceY = 0;
									height = dataPosition.Tile.Bounds.Height - tileSurfaceY;
								}
								else
								{
									tileSurfaceY = 0;
									bufferSurfaceY = pixelY;
									height = dataPosition.Tile.Bounds.Height;
								}

								if ((bufferSurfaceY + height) > targetBounds.Height)
									height = targetBounds.Height - bufferSurfaceY;
								tileSurfaceRenderer.DisableToolbar(tileSurface, tileSurfaceX, tileSurfaceY, width, height, bufferSurfaceX, bufferSurfaceY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				for (int x = startX; x <= endX; x++)
				{
					for (int y = startY; y <= endY; y++)
					{
						double userX = x * dataPosition.XStep;
						double userY = y * dataPosition.YStep;
						tileMatrix.TransformPoint(ref userX, ref userY);
						pixelX = (int)(userX + tileTX + 0.5) - targetBounds.X1;
						if (((pixelX + dataPosition.Tile.Width) >= 0) && (pixelX < targetBounds.Width))
						{
							int pixelY2 = (int)(userY + tileTY + 0.5) - targetBounds.Y1;
							if (((pixelY2 + dataPosition.Tile.Height) >= 0) && (pixelY2 < targetBounds.Height))
							{
								int tileSurfaceX, bufferSurfaceX;
								int tileSurfaceY, bufferSurfaceY;
								int width, height;
								if (pixelX < 0)
								{
									tileSurfaceX = -pixelX;
									bufferSurfaceX = 0;
									width = dataPosition.Tile.Width + pixelX;
								}
								else
								{
									tileSurfaceX = 0;
									bufferSurfaceX = pixelX;
									width = dataPosition.Tile.Width;
								}

								if ((bufferSurfaceX + width) > targetBounds.Width)
									width = targetBounds.Width - bufferSurfaceX;
								if (pixelY2 < 0)
								{
									tileSurfaceY = -pixelY2;
									bufferSurfaceY = 0;
									height = dataPosition.Tile.Height - tileSurfaceY;
								}
								else
								{
									tileSurfaceY = 0;
									bufferSurfaceY = pixelY2;
									height = dataPosition.Tile.Height;
								}

								if ((bufferSurfaceY + height) > targetBounds.Height)
									height = targetBounds.Height - bufferSurfaceY;
								tileSurfaceRenderer.DisableToolbar(tileSurface, tileSurfaceX, tileSurfaceY, width, height, bufferSurfaceX, bufferSurfaceY, null, 0);
							}
						}
					}
				}
			}

			if (mask != null)
				mask.Adjust((byte)((255.0D * activeNode) + 0.5));
			this.DisableToolbar(bufferSurface, 0, 0, bufferSurface.Width, bufferSurface.Height, targetBounds.X1, targetBounds.Y1, mask, 0);
		}
	}
}
