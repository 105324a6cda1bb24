/*
 * Renders PDF drawing operations onto one PdfRenderingSurface and keeps a stack of graphics
 * states, each holding a clip box, optional mask surfaces, a blend mode and an optional tag.
 * Callers set transforms first: CheckTeltanex sets the base, SaveMenu composes the current
 * transform from it, and TogglePartition sets the pattern base. Every path, image or pattern draw
 * then reads these transforms and the top stack entry. A path draw runs the same helper calls in
 * order, builds the path into nameHandle, clips it through fontHeader, and passes it with a packed
 * color, a blend object and an optional mask to fontHandle. An image draw picks a sampling helper
 * by comparing the device size of the unit square with the image's pixel size. A tiling pattern is
 * drawn tile by tile into an intermediate surface by a second StubSet, which is then composited
 * once.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using MivaFen.Core;
using MivaFen.Shaping;
using MivaFen.Graphics;
using MivaFen.Helpers;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Functions;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Owns one rendering target and its per-target helpers. The state stack always keeps its first
	/// entry, because DeleteDrive stops popping at one entry.
	/// </summary>
	internal class StubSet
	{
		/// <summary>
		/// Holds an arbitrary object for callers; no other member of this class reads or writes the
		/// backing field.
		/// </summary>
		internal object ShowDevice
		{
			get
			{
				return parentCaption;
			}
			set
			{
				parentCaption = value;
			}
		}

		/// <summary>
		/// Returns the base matrix field itself, as last replaced by CheckTeltanex. SaveMenu
		/// rebuilds the current transform from it.
		/// </summary>
		internal PdfMatrix ViewView
		{
			get
			{
				return urlInitialized;
			}
		}

		/// <summary>
		/// The surface this instance draws into, fixed at construction.
		/// </summary>
		internal PdfRenderingSurface DisconnectOutline
		{
			get
			{
				return generatorHeader;
			}
		}

		/// <summary>
		/// Returns the mask surface of the top graphics state, or null when that state has none.
		/// The constructor's initial push keeps Peek from running on an empty stack.
		/// </summary>
		internal IMaskRenderingSurface DeployTeltanex()
		{
			return dataInitialized.Peek().generator.generator;
		}

#pragma warning disable 168
		/// <summary>
		/// The int generator becomes the key passed to generatorHeader.RebuildFile. The int
		/// parentCaption is both the value the target is cleared with and the value later mask
		/// surfaces are cleared with. The int array goes to fontHandle, and FindWindow passes it on
		/// to nested instances.
		/// </summary>
		internal StubSet(PdfRenderingSurface versionAvailable, int generator, int parentCaption, int []  handlerEnabled)
		{
			generatorHeader = versionAvailable;
			this.versionAvailable = generator;
			this.generator = parentCaption;
			this.handlerEnabled = new PdfMatrix();
			urlInitialized = new PdfMatrix();
			colorDisposed = new PdfMatrix();
			urlPosition = new DockingPaneStream();
			pathPosition = new QueueFactory();
			urlToken = new DirectoryDictionary(pathPosition);
			childId = new FileAttribute();
			lastHandler = new QueueTable();
			nameHandle = new ReferenceQueue(1.0, childId);
			fontHeader = new ConnectionTable(urlToken);
			fontHandle = new BookmarkAttribute(handlerEnabled);
			nameCollection = new EmulatorLayout();
			currentVariable = new DockingPaneSite();
			dataInitialized = new Stack<DeploymentOptions>();

			// The target is cleared before the first state is built, with the same value
			// ResolveProject later uses for new mask surfaces.
			versionAvailable.ClearEditor(parentCaption);

			CommandToken graphicsState = new CommandToken();

			// Both boxes of the base state start as the full surface bounds, so the first draws
			// are clipped only to the surface.
			graphicsState.handlerEnabled = new BoundingBox(versionAvailable.Bounds);
			graphicsState.versionAvailable = new BoundingBox(versionAvailable.Bounds);

			DeploymentOptions graphicsStateObject = new DeploymentOptions();
			graphicsStateObject.generator = graphicsState;
			// This is the base entry: DeleteDrive never pops below it, and every Peek in this
			// class relies on it.
			dataInitialized.Push(graphicsStateObject);

			// Blend objects are indexed by (int)PdfBlendMode of the top state. Slots 0, 13, 14 and
			// 15 are all of type MethodTable, each a separate instance. A mode whose integer value
			// is above 15 would index past the array.
			firstAddress = new TemplateScope[16];
			firstAddress[0] = new MethodTable();
			firstAddress[1] = new ControlResolver();
			firstAddress[2] = new NodeQueue();
			firstAddress[3] = new StubEventArgs();
			firstAddress[4] = new SelectionAttribute();
			firstAddress[5] = new FormAttribute();
			firstAddress[6] = new AddinCollection();
			firstAddress[7] = new FormDictionary();
			firstAddress[8] = new Component();
			firstAddress[9] = new ConditionOptions();
			firstAddress[10] = new ActivatorEventArgs();
			firstAddress[11] = new SelectionManager();
			firstAddress[12] = new ConnectionEditor();
			firstAddress[13] = new MethodTable();
			firstAddress[14] = new MethodTable();
			firstAddress[15] = new MethodTable();
		}

#pragma warning restore 168

		/// <summary>
		/// Sets the current transform to a copy of the base, then multiplies it by the given
		/// matrix. Because each call starts again from the base, repeated calls do not compound:
		/// calling twice with the same matrix gives the same result.
		/// </summary>
		internal void SaveMenu(PdfMatrix versionAvailable)
		{
			handlerEnabled.UpdateFrom(urlInitialized);

			handlerEnabled.Multiply(versionAvailable);
		}

		/// <summary>
		/// Stores a copy, so later changes to the caller's matrix do not reach this instance. It
		/// takes effect on the next SaveMenu call.
		/// </summary>
		internal void CheckTeltanex(PdfMatrix versionAvailable)
		{
			urlInitialized = new PdfMatrix(versionAvailable);
		}

		/// <summary>
		/// Copy of the matrix that FindWindow and ToggleTemplate multiply by each pattern's own
		/// matrix.
		/// </summary>
		internal void TogglePartition(PdfMatrix versionAvailable)
		{
			colorDisposed = new PdfMatrix(versionAvailable);
		}

#pragma warning disable 169
		/// <summary>
		/// Reports the top state's clip box as origin plus size through the ref arguments.
		/// </summary>
		internal void FormatConfig(ref int versionAvailable, ref int generator, ref int parentCaption, ref int handlerEnabled)
		{
			DeploymentOptions graphicsStateObject = dataInitialized.Peek();

			versionAvailable = graphicsStateObject.generator.versionAvailable.X1;
			generator = graphicsStateObject.generator.versionAvailable.Y1;
			parentCaption = graphicsStateObject.generator.versionAvailable.Width;
			handlerEnabled = graphicsStateObject.generator.versionAvailable.Height;
		}
#pragma warning restore 169

		/// <summary>
		/// Clears the whole target with the four byte components passed straight through.
		/// </summary>
		internal void InsertControl(byte versionAvailable, byte generator, byte parentCaption, byte handlerEnabled)
		{
			generatorHeader.Clear(versionAvailable, generator, parentCaption, handlerEnabled);
		}

		/// <summary>
		/// Pushes a copy of the top state labelled with the tag, so DeleteDrive can later unwind
		/// back to it. Changes made after this call go to the copy, not to the state below.
		/// </summary>
		internal void SearchXmlFile(string versionAvailable)
		{
			DeploymentOptions graphicsStateObject = new DeploymentOptions(dataInitialized.Peek());

			graphicsStateObject.versionAvailable = versionAvailable;
			dataInitialized.Push(graphicsStateObject);
		}

		/// <summary>
		/// Changes the blend mode of the top state in place without pushing. Popping later restores
		/// whatever mode the entry below holds.
		/// </summary>
		internal void ListServer(PdfBlendMode versionAvailable)
		{
			DeploymentOptions graphicsStateObject = dataInitialized.Peek();

			graphicsStateObject.parentCaption = versionAvailable;
		}

		internal PdfBlendMode RebuildFile()
		{
			DeploymentOptions graphicsStateObject = dataInitialized.Peek();

			return graphicsStateObject.parentCaption;
		}

		/// <summary>
		/// Pops graphics states but never the base entry. With a tag, it pops until it has removed
		/// the entry carrying that tag, or until only the base is left. Example: stack base, A
		/// tagged x, B untagged; DeleteDrive("x") pops B, then A, and stops with one entry. A null
		/// tag pops exactly one entry.
		/// </summary>
		internal void DeleteDrive(string versionAvailable)
		{
			if (dataInitialized.Count > 1)
			{
				DeploymentOptions graphicsStateObject;

				if (versionAvailable != null)
				{
					graphicsStateObject = dataInitialized.Pop();

					// The loop condition compares by string equality. If no entry matches, the
					// last state popped is the one just above the base.
					while (graphicsStateObject.versionAvailable != versionAvailable && dataInitialized.Count > 1)
					{
						graphicsStateObject = dataInitialized.Pop();
					}
				}
				else
				{
					graphicsStateObject = dataInitialized.Pop();
				}

				// The reference check keeps a surface that the new top still holds from being
				// cleared and handed away.
				if (graphicsStateObject.generator.parentCaption != null)
				{
					if (graphicsStateObject.generator.parentCaption != dataInitialized.Peek().generator.parentCaption)
					{
						((PdfRenderingSurface)graphicsStateObject.generator.parentCaption).Clear(0);

						// The popped surface is cleared to 0 and given to currentVariable, the
						// same object ResolveProject asks for surfaces of a given size.
						currentVariable.SplitDockingPane(graphicsStateObject.generator.parentCaption);
					}
				}
			}
		}

#pragma warning disable 169
		/// <summary>
		/// Strokes a path. The order matters: helpers are reset, the path goes into nameHandle,
		/// fontHeader is bounded by the top clip box, and HideIcon returns the width fontHandle
		/// uses when drawing. The color, blend object and mask are set up in between.
		/// </summary>
		internal void CleanBuilder(GraphicPath versionAvailable, StrokeContext generator, bool parentCaption, byte[] handlerEnabled)
		{
			// Every draw method begins with these same four calls before building its path.
			pathPosition.IncreaseXmlFile();
			childId.IncreaseXmlFile();
			lastHandler.IncreaseXmlFile();

			fontHeader.DisconnectOutline();

			// Takes the Expansion of the current transform, raised to at least 1. For example,
			// 0.25 becomes 1.0 and 3.0 stays 3.0.
			double width = this.handlerEnabled.Expansion;

			if (width < 1)
			{
				width = 1.0;
			}

			nameHandle.OrderView(width);

			// The path is passed with false and without a matrix here. The transform reaches the
			// stroke through HideIcon below.
			nameHandle.DeployTeltanex(versionAvailable, false, lastHandler);

			DeploymentOptions graphicsStateObject = dataInitialized.Peek();

			// fontHeader is bounded by the clip box corners X1, Y1, X2, Y2 of the top state.
			fontHeader.DeployTeltanex(graphicsStateObject.generator.versionAvailable.X1, graphicsStateObject.generator.versionAvailable.Y1, graphicsStateObject.generator.versionAvailable.X2, graphicsStateObject.generator.versionAvailable.Y2);

			double width1 = fontHeader.HideIcon(nameHandle, generator, this.handlerEnabled, 1.0, false, parentCaption);
#pragma warning restore 169

			// Packs the four bytes with index 3 in the top byte, then indexes 0, 1 and 2. For
			// example, 30, 60, 90, 255 gives 0xFF1E3C5A, which is a negative int because the top
			// byte sets the sign bit.
			int clipMask = (handlerEnabled[3] << 24) + (handlerEnabled[0] << 16) + (handlerEnabled[1] << 8) + handlerEnabled[2];

			TemplateScope graphicsStateScript = firstAddress[0];

            // Gets the target's editor, selected by the int key set at construction.
            ToolboxEditor graphicsStateSetBackdrop = generatorHeader.RebuildFile(this.versionAvailable);

			urlPosition.urlToken = graphicsStateSetBackdrop.SaveNode(clipMask);

			// Applies the blend object for the top state's mode.
			graphicsStateSetBackdrop.colorDisposed = firstAddress[(int)graphicsStateObject.parentCaption];

			// With a mask, nameCollection is bound to it and the clip box and passed on. Otherwise
			// the slot is set to null, so a mask from an earlier draw is not reused.
			if (graphicsStateObject.generator.generator != null)
			{
				nameCollection.HideBuilder(graphicsStateObject.generator.generator, graphicsStateObject.generator.versionAvailable.X1, graphicsStateObject.generator.versionAvailable.Y1, graphicsStateObject.generator.versionAvailable.Width, graphicsStateObject.generator.versionAvailable.Height);

				urlPosition.urlPosition = nameCollection;
			}
			else
			{
				urlPosition.urlPosition = null;
			}

			fontHandle.DeployAspect(fontHeader, urlPosition, graphicsStateSetBackdrop, false, width1);
		}

		/// <summary>
		/// Fills a path using the given fill mode. The path is transformed by the current matrix,
		/// bounded by the clip box, and drawn at unit width. The bool reaches fontHandle through
		/// urlPosition.firstAddress for this call only.
		/// </summary>
		internal void PrintPage(GraphicPath versionAvailable, PdfFillMode generator, bool parentCaption, byte[]  handlerEnabled)
		{
			pathPosition.IncreaseXmlFile();
			childId.IncreaseXmlFile();
			lastHandler.IncreaseXmlFile();

			fontHeader.DisconnectOutline();

			nameHandle.OrderView(1.0);

			// Passes the current transform with true. ResolveProject instead passes an identity
			// matrix with false for stroked clips.
			nameHandle.DisconnectOutline(versionAvailable, this.handlerEnabled, true, lastHandler);

			DeploymentOptions graphicsStateObject = dataInitialized.Peek();

			fontHeader.DeployTeltanex(graphicsStateObject.generator.versionAvailable.X1, graphicsStateObject.generator.versionAvailable.Y1, graphicsStateObject.generator.versionAvailable.X2, graphicsStateObject.generator.versionAvailable.Y2);

			fontHeader.RebuildFile(nameHandle, 0);
			// Fill mode for this path.
			fontHeader.ViewView = generator;

			int clipMask;

			TemplateScope graphicsStateScript = firstAddress[0];

			// Same byte packing as in CleanBuilder: index 3 is the top byte, then indexes 0, 1 and
			// 2.
			clipMask = (handlerEnabled[3] << 24) + (handlerEnabled[0] << 16) + (handlerEnabled[1] << 8) + handlerEnabled[2];

			ToolboxEditor graphicsStateSetBackdrop = generatorHeader.RebuildFile(this.versionAvailable);

			urlPosition.urlToken = graphicsStateSetBackdrop.SaveNode(clipMask);
			urlPosition.firstAddress = parentCaption;

			graphicsStateSetBackdrop.colorDisposed = firstAddress[(int)graphicsStateObject.parentCaption];

			if (graphicsStateObject.generator.generator != null)
			{
				nameCollection.HideBuilder(graphicsStateObject.generator.generator, graphicsStateObject.generator.versionAvailable.X1, graphicsStateObject.generator.versionAvailable.Y1, graphicsStateObject.generator.versionAvailable.Width, graphicsStateObject.generator.versionAvailable.Height);

				urlPosition.urlPosition = nameCollection;
			}
			else
			{
				urlPosition.urlPosition = null;
			}

			fontHandle.DeployAspect(fontHeader, urlPosition, graphicsStateSetBackdrop, false, 1.0);

			// Resets the flag, so CleanBuilder, which never sets it, does not inherit this call's
			// value.
			urlPosition.firstAddress = false;
		}

		/// <summary>
		/// Intersects the top state with a path. The path is built stroked when a StrokeContext is
		/// given and filled otherwise. It is rasterised into a mask surface covering the path's
		/// extent, and that surface and box go to the top state's HideBuilder. The final bool,
		/// together with the state's colorDisposed flag, selects a mode that ignores the clip box.
		/// </summary>
		internal void ResolveProject(GraphicPath versionAvailable, StrokeContext generator, 			PdfFillMode parentCaption, bool handlerEnabled)
		{
			pathPosition.IncreaseXmlFile();
			childId.IncreaseXmlFile();
			lastHandler.IncreaseXmlFile();

			fontHeader.DisconnectOutline();

			nameHandle.OrderView(1.0);

			// For stroked clips the path keeps its own coordinates under an identity matrix; the
			// current transform is applied through HideIcon instead.
			if (generator != null)
			{
				nameHandle.DisconnectOutline(versionAvailable, new PdfMatrix(), false, lastHandler);
			}
			else
			{
				nameHandle.DisconnectOutline(versionAvailable, this.handlerEnabled, true, lastHandler);
			}

			DeploymentOptions graphicsStateObject = dataInitialized.Peek();

			// In this mode fontHeader gets a ±999999 box instead of the clip box.
			if (graphicsStateObject.generator.colorDisposed && handlerEnabled)
			{
				fontHeader.DeployTeltanex(-999999.0, -999999.0, 999999.0, 999999.0);
			}
			else
			{
				fontHeader.DeployTeltanex(graphicsStateObject.generator.versionAvailable.X1, graphicsStateObject.generator.versionAvailable.Y1, graphicsStateObject.generator.versionAvailable.X2, graphicsStateObject.generator.versionAvailable.Y2);
			}

			double width = 1.0;

			if (generator != null)
			{
				// Chooses the stroke scale: |M11|, or |M12| when M11 is near zero, as under a
				// 90-degree rotation. Example: M11 = 0 and M12 = -2 gives a scale of 2.
				double scale = Math.Abs(this.handlerEnabled.M11);

				if (scale < 0.0001)
				{
					scale = Math.Abs(this.handlerEnabled.M12);
				}

				width = fontHeader.HideIcon(nameHandle, generator, this.handlerEnabled, scale, false, false);
			}
			else
			{
				fontHeader.RebuildFile(nameHandle, 0);
				fontHeader.ViewView = parentCaption;
			}

			IMaskRenderingSurface render = null;

				// Uses the pixel extent of the built path when fontHeader.pathLength reports one,
				// adding 1 to the far edges. Otherwise it uses an empty box, which skips rendering
				// below.
				BoundingBox layerBox = fontHeader.pathLength.BuildTextFile ? new BoundingBox(fontHeader.pathLength.urlInitialized, fontHeader.pathLength.colorDisposed, fontHeader.pathLength.dataInitialized + 1, fontHeader.pathLength.firstAddress + 1) : new BoundingBox();

			// Outside the unbounded mode, only the far edges X2 and Y2 are pulled in to the clip
			// box.
			if (!(graphicsStateObject.generator.colorDisposed && handlerEnabled))
			{
				if (layerBox.X2 > graphicsStateObject.generator.versionAvailable.X2)
				{
					layerBox.X2 = graphicsStateObject.generator.versionAvailable.X2;
				}

				if (layerBox.Y2 > graphicsStateObject.generator.versionAvailable.Y2)
				{
					layerBox.Y2 = graphicsStateObject.generator.versionAvailable.Y2;
				}
			}

			// An empty or inverted box renders nothing, but HideBuilder below still receives a
			// null surface and the box.
			if (layerBox.X2 > layerBox.X1 && layerBox.Y2 > layerBox.Y1)
			{
				// Asks currentVariable for a surface of this size first. A new surface is made
				// from the target only when none is returned, and it is cleared with the
				// constructor's value. A reused surface instead has its MaskBounds moved to the
				// layer box.
				render = currentVariable.DeployAspect(layerBox.Width, layerBox.Height);

				if (render == null)
				{
					render = generatorHeader.CheckTeltanex(layerBox.X1, layerBox.Y1, layerBox.Width, layerBox.Height);

					((PdfRenderingSurface)render).ClearEditor(this.generator);
				}
				else
				{
					render.MaskBounds.X1 = layerBox.X1;
					render.MaskBounds.Y1 = layerBox.Y1;
					render.MaskBounds.X2 = layerBox.X2;
					render.MaskBounds.Y2 = layerBox.Y2;
				}

                // The path is drawn into the mask surface's own renderer rather than into the
                // target.
                ToolboxEditor graphicsStateSetBackdrop = render.GetMaskRenderer() as ToolboxEditor;

				// The state's existing mask applies here only outside the unbounded mode.
				if (graphicsStateObject.generator.generator != null && (!graphicsStateObject.generator.colorDisposed || !handlerEnabled))
				{
					nameCollection.HideBuilder(graphicsStateObject.generator.generator, graphicsStateObject.generator.versionAvailable.X1, graphicsStateObject.generator.versionAvailable.Y1, graphicsStateObject.generator.versionAvailable.Width, graphicsStateObject.generator.versionAvailable.Height);

					urlPosition.urlPosition = nameCollection;
				}
				else
				{
					urlPosition.urlPosition = null;
				}

				fontHandle.DeployAspect(fontHeader, urlPosition, graphicsStateSetBackdrop, false, width);
			}

			// Runs whether or not a surface was made.
			graphicsStateObject.generator.HideBuilder(render, layerBox, handlerEnabled);
		}

		/// <summary>
		/// Intersects the top state with an integer rectangle given as x, y, width, height. For
		/// example, 10, 20, 30, 40 becomes the box 10,20 to 40,60 before it is intersected with the
		/// clip box. The region is extracted from the state's second mask when one exists;
		/// otherwise null is passed.
		/// </summary>
		internal void UnregisterConnection(int versionAvailable, int generator, int parentCaption, int handlerEnabled)
		{
			DeploymentOptions graphicsStateObject = dataInitialized.Peek();

			BoundingBox layerBox = new BoundingBox(versionAvailable, generator, versionAvailable + parentCaption, generator + handlerEnabled);

			layerBox = BoundingBox.Intersect(layerBox, graphicsStateObject.generator.versionAvailable);

			IMaskRenderingSurface render = null;

			if (graphicsStateObject.generator.parentCaption != null)
			{
				render = graphicsStateObject.generator.parentCaption.Extract(layerBox);
			}

			graphicsStateObject.generator.HideBuilder(render, layerBox, false);
		}

		/// <summary>
		/// Passes a mask surface to the top state's ListProject.
		/// </summary>
		internal void ViewMethod(IMaskRenderingSurface versionAvailable)
		{
			DeploymentOptions graphicsStateObject = dataInitialized.Peek();

			graphicsStateObject.generator.ListProject(versionAvailable);
		}

		/// <summary>
		/// Draws an image through a sampling helper. The helper gets the inverse of the current
		/// transform combined with a scale of 1/width and 1/height of its ResolveProject size. Then
		/// the unit square is transformed by the current matrix and filled, so the image covers the
		/// unit square in user space. A soft-mask helper, when given, gets the same matrix for its
		/// own size and has CleanBuilder called.
		/// </summary>
		internal void UpdateAspect(DeviceFactory versionAvailable, DeviceFactory generator, bool parentCaption)
		{
			PdfMatrix matrix = new PdfMatrix(this.handlerEnabled);

			// Example: a 200 by 100 image gives scale factors 0.005 and 0.01 before the inversion.
			matrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / versionAvailable.ResolveProject.Width, 1.0 / versionAvailable.ResolveProject.Height));

			matrix.Invert();

			versionAvailable.PrintPage = new IconEventArgs(matrix);

			if (generator != null)
			{
				PdfMatrix softMaskMatrix = new PdfMatrix(this.handlerEnabled);

				softMaskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / generator.ResolveProject.Width, 1.0 / generator.ResolveProject.Height));

				softMaskMatrix.Invert();

				generator.PrintPage = new IconEventArgs(softMaskMatrix);

				generator.CleanBuilder();
			}

			pathPosition.IncreaseXmlFile();
			childId.IncreaseXmlFile();
			lastHandler.IncreaseXmlFile();

			fontHeader.DisconnectOutline();

			nameHandle.OrderView(1.0);


			// The filled path is the unit square 0,0 to 1,1.
			GraphicPath path = new AssemblyDictionary(new double []  {0, 0, 1, 1});


			nameHandle.DisconnectOutline(path, handlerEnabled, false, lastHandler);

			DeploymentOptions graphicsStateObject = dataInitialized.Peek();

			fontHeader.DeployTeltanex(graphicsStateObject.generator.versionAvailable.X1, graphicsStateObject.generator.versionAvailable.Y1, graphicsStateObject.generator.versionAvailable.X2, graphicsStateObject.generator.versionAvailable.Y2);

			fontHeader.RebuildFile(nameHandle, 0);

			ToolboxEditor graphicsStateSetBackdrop = generatorHeader.RebuildFile(this.versionAvailable);

			// Color value 0 goes to SaveNode for image draws.
			urlPosition.urlToken = graphicsStateSetBackdrop.SaveNode(0);
			graphicsStateSetBackdrop.colorDisposed = firstAddress[(int)graphicsStateObject.parentCaption];

			if (graphicsStateObject.generator.generator != null)
			{
				nameCollection.HideBuilder(graphicsStateObject.generator.generator, graphicsStateObject.generator.versionAvailable.X1, graphicsStateObject.generator.versionAvailable.Y1, graphicsStateObject.generator.versionAvailable.Width, graphicsStateObject.generator.versionAvailable.Height);

				urlPosition.urlPosition = nameCollection;
			}
			else
			{
				urlPosition.urlPosition = null;
			}

			// For a one-pixel target with a ConfigInfo helper, every pixel of the first strip is
			// replaced by the strip's average color. Each channel is averaged separately with
			// integer division. Example: pixels 10,20,30 and 31,40,50 give 20,30,40. The array
			// returned by Strips[0] is written in place.
			if (generatorHeader.Width == 1)
			{
				if (generatorHeader.Height == 1)
				{
					if (versionAvailable is ConfigInfo)
					{
						byte[] colors = (versionAvailable.ResolveProject.ImageStream as PdfImageStream).Strips[0];

						int sumR = 0;
						int sumG = 0;
						int sumB = 0;

						// Steps three bytes per pixel, as red, green and blue.
						for (int p = 0; p < colors.Length; p += 3)
						{
							sumR += colors[p + 0];
							sumG += colors[p + 1];
							sumB += colors[p + 2];
						}

						// Divides each channel sum by the pixel count to get its mean.
						sumR /= colors.Length / 3;
						sumG /= colors.Length / 3;
						sumB /= colors.Length / 3;

						for (int p = 0; p < colors.Length; p += 3)
						{
							colors[p + 0] = (byte)sumR;
							colors[p + 1] = (byte)sumG;
							colors[p + 2] = (byte)sumB;
						}
					}
				}
			}

			// Same flag handling as in PrintPage, reset again after the draw.
			urlPosition.firstAddress = parentCaption;

			fontHandle.SplitDockingPane(fontHeader, urlPosition, graphicsStateSetBackdrop, versionAvailable);

			urlPosition.firstAddress = false;
		}

		/// <summary>
		/// Computes the device size of the unit square. It transforms the corners 0,0, 1,0 and 1,1
		/// and rounds the lengths of the two edges. Example: a matrix scaling by 200 and 100 yields
		/// 200 and 100; a 90-degree rotation gives the same lengths because only distances are
		/// measured.
		/// </summary>
		private void HideIcon(out int versionAvailable, out int generator)
		{
			double x0;
			double y0;

			handlerEnabled.TransformPoint(0, 0, out x0, out y0);

			double x1;
			double y1;

			handlerEnabled.TransformPoint(1, 0, out x1, out y1);

			double x2;
			double y2;

			handlerEnabled.TransformPoint(1, 1, out x2, out y2);

			versionAvailable = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			generator = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. The downscaling option applies when the device size fits within
		/// the image's pixel size in both directions, and the upscaling option otherwise. For
		/// example, a 100 by 50 image shown at 80 by 50 uses OpaqueImageDownscalingMode. The double
		/// becomes an opacity byte by rounding: 0.5 gives 128 and 1.0 gives 255.
		/// </summary>
		internal void QuoteStore(PdfVisualImage versionAvailable, double generator, bool parentCaption, PdfRendererImageOptions handlerEnabled)
		{
			int imageWidth;
			int imageHeight;

			HideIcon(out imageWidth, out imageHeight);

			DeviceFactory imageHelper = null;

			// Bicubic is only the initial value; both branches below overwrite it.
			PdfRendererImageScalingMode opaqueImageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= versionAvailable.Width && imageHeight <= versionAvailable.Height)
			{
				opaqueImageScalingMode = handlerEnabled.OpaqueImageDownscalingMode;
			}
			else
			{
				opaqueImageScalingMode = handlerEnabled.OpaqueImageUpscalingMode;
			}

			switch (opaqueImageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:

					imageHelper = new EditorLayout(versionAvailable, null, (byte)(generator * 255 + 0.5));

					break;
				case PdfRendererImageScalingMode.Bilinear:

					imageHelper = new ConfigInfo(versionAvailable, null, (byte)(generator * 255 + 0.5));

					break;
				case PdfRendererImageScalingMode.Bicubic:
					
					// The bicubic helper needs a ControlCollection prepared with BuildTextFile
					// before it is constructed.
					ControlCollection colorSpaceControl = new ControlCollection();

                    colorSpaceControl.BuildTextFile(new StoreToken(), true);

					imageHelper = new TeltanexTable(versionAvailable, null, colorSpaceControl, (byte)(generator * 255 + 0.5));
					break;
			}

			// The bool becomes the urlPosition flag for the final draw.
			UpdateAspect(imageHelper, null, parentCaption);
		}

		/// <summary>
		/// Draws an image that has a mask image. The mask helper depends on the mask's bits per
		/// component, 1 or 8; any other depth leaves it null. The interpolating variant is used
		/// when the device size fits in the mask's pixel size or the mask sets Interpolate. The
		/// image helper then follows the transparent-image options, and UpdateAspect receives the
		/// mask helper in every case.
		/// </summary>
		internal void ResolveStub(PdfVisualImage versionAvailable, double generator, bool parentCaption, PdfRendererImageOptions handlerEnabled)
		{
			int imageWidth;
			int imageHeight;

			HideIcon(out imageWidth, out imageHeight);

			DeviceFactory imageHelper = null;
			DeviceFactory maskHelper = null;

			if (versionAvailable.Mask != null)
			{
                switch (versionAvailable.Mask.BitsPerComponent)
				{
                    case 1:
						// A fixed map, handed unchanged to both 1-bit mask helpers.
						byte[] maskColorMap = { 0x00, 0x00, 0x00, 0xff, 0xff, 0xff, 0xff, 0xff };

						if ((imageWidth <= versionAvailable.Mask.Width && imageHeight <= versionAvailable.Mask.Height) || versionAvailable.Mask.Interpolate)
						{
							ControlCollection colorSpaceControl = new ControlCollection();

                            colorSpaceControl.BuildTextFile(new StoreToken(), true);

							maskHelper = new ActivitySettings(versionAvailable.Mask, null, colorSpaceControl, maskColorMap, (byte)(generator * 255 + 0.5));
						}
						else
						{
							maskHelper = new StoreFactory(versionAvailable.Mask, null, maskColorMap, (byte)(generator * 255 + 0.5));
						}
						
						break;
					case 8:
						if ((imageWidth <= versionAvailable.Mask.Width && imageHeight <= versionAvailable.Mask.Height) || versionAvailable.Mask.Interpolate)
						{
							ControlCollection colorSpaceControl = new ControlCollection();

                            colorSpaceControl.BuildTextFile(new StoreToken(), true);

							maskHelper = new PathConverter(versionAvailable.Mask, null, colorSpaceControl, (byte)(generator * 255 + 0.5));
						}
						else
						{
							maskHelper = new SymbolTree(versionAvailable.Mask, null, (byte)(generator * 255 + 0.5));
						}
						
						break;
				}
			}

			// The same size comparison as for the mask, but against the image's own pixel size.
			PdfRendererImageScalingMode transparentImageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= versionAvailable.Width && imageHeight <= versionAvailable.Height)
			{
				transparentImageScalingMode = handlerEnabled.TransparentImageDownscalingMode;
			}
			else
			{
				transparentImageScalingMode = handlerEnabled.TransparentImageUpscalingMode;
			}

			switch (transparentImageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:

					imageHelper = new FileLayout(versionAvailable, null, (byte)(generator * 255 + 0.5));

					break;
				case PdfRendererImageScalingMode.Bilinear:

					// Only the bilinear and bicubic image helpers take the mask helper at
					// construction.
					imageHelper = new BuilderSite(versionAvailable, null, (byte)(generator * 255 + 0.5), maskHelper);

					break;
				case PdfRendererImageScalingMode.Bicubic:
					
					ControlCollection colorSpaceControl = new ControlCollection();

                    colorSpaceControl.BuildTextFile(new StoreToken(), true);

					imageHelper = new Activator(versionAvailable, null, colorSpaceControl, (byte)(generator * 255 + 0.5), maskHelper);
					break;
			}

			UpdateAspect(imageHelper, maskHelper, parentCaption);
		}

		/// <summary>
		/// Same selection as QuoteStore, but it uses the indexed-image options and different helper
		/// types.
		/// </summary>
		internal void AddControl(PdfVisualImage versionAvailable, double generator, bool parentCaption, PdfRendererImageOptions handlerEnabled)
		{
			int imageWidth;
			int imageHeight;

			HideIcon(out imageWidth, out imageHeight);

			DeviceFactory imageHelper = null;

			PdfRendererImageScalingMode indexedImageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= versionAvailable.Width && imageHeight <= versionAvailable.Height)
			{
				indexedImageScalingMode = handlerEnabled.IndexedImageDownscalingMode;
			}
			else
			{
				indexedImageScalingMode = handlerEnabled.IndexedImageUpscalingMode;
			}

			switch (indexedImageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:

					imageHelper = new SymbolTree(versionAvailable, null, (byte)(generator * 255 + 0.5));

					break;
				case PdfRendererImageScalingMode.Bilinear:

					imageHelper = new FormEditor(versionAvailable, null, (byte)(generator * 255 + 0.5));

					break;
				case PdfRendererImageScalingMode.Bicubic:
					
					ControlCollection colorSpaceControl = new ControlCollection();

                    colorSpaceControl.BuildTextFile(new StoreToken(), true);

					imageHelper = new PathConverter(versionAvailable, null, colorSpaceControl, (byte)(generator * 255 + 0.5));
					break;
			}

			UpdateAspect(imageHelper, null, parentCaption);
		}

		/// <summary>
		/// Like AddControl, but each helper also receives the byte array. The opacity is the third
		/// argument and the flag for UpdateAspect is the fourth.
		/// </summary>
		internal void SelectView(PdfVisualImage versionAvailable, byte []  generator, double parentCaption, bool handlerEnabled, PdfRendererImageOptions urlInitialized)
		{
			int imageWidth;
			int imageHeight;

			HideIcon(out imageWidth, out imageHeight);

			DeviceFactory imageHelper = null;

			PdfRendererImageScalingMode indexedImageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= versionAvailable.Width && imageHeight <= versionAvailable.Height)
			{
				indexedImageScalingMode = urlInitialized.IndexedImageDownscalingMode;
			}
			else
			{
				indexedImageScalingMode = urlInitialized.IndexedImageUpscalingMode;
			}

			switch (indexedImageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:

					imageHelper = new StoreFactory(versionAvailable, null, generator, (byte)(parentCaption * 255 + 0.5));

					break;
				case PdfRendererImageScalingMode.Bilinear:

					imageHelper = new AssistantScope(versionAvailable, null, generator, (byte)(parentCaption * 255 + 0.5));

					break;
				case PdfRendererImageScalingMode.Bicubic:
					
					ControlCollection colorSpaceControl = new ControlCollection();

                    colorSpaceControl.BuildTextFile(new StoreToken(), true);

					imageHelper = new ActivitySettings(versionAvailable, null, colorSpaceControl, generator, (byte)(parentCaption * 255 + 0.5));
					break;
			}

			UpdateAspect(imageHelper, null, handlerEnabled);
		}

		/// <summary>
		/// Uses the black-and-white options. The nearest-neighbour and bilinear helpers match
		/// SelectView; the bicubic case uses ComponentStream.
		/// </summary>
		internal void SelectBuilder(PdfVisualImage versionAvailable, byte []  generator, double parentCaption, bool handlerEnabled, PdfRendererImageOptions urlInitialized)
		{
			int imageWidth;
			int imageHeight;

			HideIcon(out imageWidth, out imageHeight);

			DeviceFactory imageHelper = null;

			PdfRendererImageScalingMode blackWhiteImageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= versionAvailable.Width && imageHeight <= versionAvailable.Height)
			{
				blackWhiteImageScalingMode = urlInitialized.BlackWhiteImageDownscalingMode;
			}
			else
			{
				blackWhiteImageScalingMode = urlInitialized.BlackWhiteImageUpscalingMode;
			}

			switch (blackWhiteImageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:

					imageHelper = new StoreFactory(versionAvailable, null, generator, (byte)(parentCaption * 255 + 0.5));

					break;
				case PdfRendererImageScalingMode.Bilinear:

					imageHelper = new AssistantScope(versionAvailable, null, generator, (byte)(parentCaption * 255 + 0.5));

					break;
				case PdfRendererImageScalingMode.Bicubic:
					
					ControlCollection colorSpaceControl = new ControlCollection();

                    colorSpaceControl.BuildTextFile(new StoreToken(), true);

					imageHelper = new ComponentStream(versionAvailable, null, colorSpaceControl, generator, (byte)(parentCaption * 255 + 0.5));
					break;
			}

			UpdateAspect(imageHelper, null, handlerEnabled);
		}

		/// <summary>
		/// Copies a whole surface: its bounds origin and full size form the source rectangle, which
		/// is placed at the given position with no mask.
		/// </summary>
		internal void OrderTemplate(PdfRenderingSurface versionAvailable, int generator, int parentCaption)
		{
			OrderTemplate(versionAvailable, versionAvailable.Bounds.X1, versionAvailable.Bounds.Y1, versionAvailable.Width, versionAvailable.Height, generator, parentCaption, null, 0);
		}

		/// <summary>
		/// Composites a source rectangle (origin, then size) onto the target at a destination
		/// position. It goes through the editor with the top state's blend object. The mask and
		/// trailing int pass straight through to FormatBookmark.
		/// </summary>
		internal void OrderTemplate(PdfRenderingSurface versionAvailable, int generator, int parentCaption, int handlerEnabled, int urlInitialized, int colorDisposed, int dataInitialized, IMaskRenderingSurface firstAddress, int urlPosition)
		{
			ToolboxEditor graphicsStateSetBackdrop = generatorHeader.RebuildFile(this.versionAvailable);

			DeploymentOptions graphicsStateObject = this.dataInitialized.Peek();

			graphicsStateSetBackdrop.colorDisposed = this.firstAddress[(int)graphicsStateObject.parentCaption];

            graphicsStateSetBackdrop.FormatBookmark(versionAvailable, generator, parentCaption, handlerEnabled, urlInitialized, colorDisposed, dataInitialized, firstAddress, urlPosition);
		}

		/// <summary>
		/// Paints a tiling pattern over the top state's clip box. Tiles go into a viewport-sized
		/// intermediate surface through a second StubSet, which starts with its own base state, so
		/// no clip or mask applies per tile. The intermediate is then composited once at the
		/// viewport origin with the state's mask. Nothing is drawn when the clip box has zero width
		/// or height.
		/// </summary>
		internal void FindWindow(GraphicPattern versionAvailable, double generator)
		{
			DeploymentOptions graphicsStateObject = dataInitialized.Peek();

			if (graphicsStateObject.generator.versionAvailable.Width == 0 || graphicsStateObject.generator.versionAvailable.Height == 0)
			{
				return;
			}

			BoundingBox viewport = graphicsStateObject.generator.versionAvailable;

			PdfRenderingSurface tile = versionAvailable.Tile;

			PdfMatrix matrix = new PdfMatrix(colorDisposed);

			matrix.Multiply(versionAvailable.Matrix);

			// The aligned case applies when the Bbox starts at 0,0, spans exactly one step, and
			// the combined matrix only scales or rotates by 90 degrees. Tiles are then placed at
			// integer device offsets computed from the tile size.
			bool checkBoundary = versionAvailable.Bbox[0] == 0 && versionAvailable.Bbox[1] == 0 && versionAvailable.Bbox[2] == versionAvailable.XStep && versionAvailable.Bbox[3] == versionAvailable.YStep && (matrix.IsScaled() || matrix.Is90Rotated());

			double[] boxPoints = matrix.TransformRectangle(versionAvailable.Bbox[0], versionAvailable.Bbox[1], versionAvailable.Bbox[2], versionAvailable.Bbox[3]);

			// Device size of one tile. The integer copies are forced to at least 1 because they
			// are used as divisors below.
			double width = boxPoints[2] - boxPoints[0];
			double height = boxPoints[3] - boxPoints[1];

			int intWidth = (int)width;
			int intHeight = (int)height;

			if (intWidth == 0)
			{
				intWidth = 1;
			}

			if (intHeight == 0)
			{
				intHeight = 1;
			}

			PdfMatrix matrixInverted = new PdfMatrix(matrix);

			matrixInverted.Invert();

			double[] viewportPoints = matrixInverted.TransformRectangle(viewport.X1, viewport.Y1, viewport.X2, viewport.Y2);

			// Finds the tile index range whose Bbox can touch the viewport in pattern space.
			// Example: viewport x from 0 to 100, Bbox 0 to 10 and XStep 10 give fromX =
			// floor(-10/10) = -1 and toX = ceil(100/10) = 10.
			int fromX = (int)Math.Floor((viewportPoints[0] - versionAvailable.Bbox[2]) / versionAvailable.XStep);
			int toX = (int)Math.Ceiling((viewportPoints[2] - versionAvailable.Bbox[0]) / versionAvailable.XStep);

			int fromY = (int)Math.Floor((viewportPoints[1] - versionAvailable.Bbox[3]) / versionAvailable.YStep);
			int toY = (int)Math.Ceiling((viewportPoints[3] - versionAvailable.Bbox[1]) / versionAvailable.YStep);

			// The aligned case only widens the range, using whole device-pixel tile counts.
			if (checkBoundary)
			{
				int tileOriginX = (int)(matrix.TX + 0.5);
				int tileOriginY = (int)(matrix.TY + 0.5);

				// Integer division truncates toward zero, so an edge left of the tile origin is
				// stepped down by one. Example: X1 = -5, origin 0, width 10: -5/10 is 0, corrected
				// to -1.
				int xFirst = (viewport.X1 - tileOriginX) / intWidth;

				if (viewport.X1 < tileOriginX)
				{
					xFirst--;
				}

				if (xFirst < fromX)
				{
					fromX = xFirst;
				}

				int xsLast = (viewport.X2 - tileOriginX) / intWidth;

				if (viewport.X2 <= tileOriginX)
				{
					xsLast--;
				}

				if (xsLast > toX)
				{
					toX = xsLast;
				}

				int yFirst = (viewport.Y1 - tileOriginY) / intHeight;

				if (viewport.Y1 < tileOriginY)
				{
					yFirst--;
				}

				if (yFirst < fromY)
				{
					fromY = yFirst;
				}

				int ysLast = (viewport.Y2 - tileOriginY) / intHeight;

				if (viewport.Y2 <= tileOriginY)
				{
					ysLast--;
				}

				if (ysLast > toY)
				{
					toY = ysLast;
				}
			}

			// Offset of the transformed Bbox corner from the pattern origin; the general case adds
			// it to each tile position.
			double startX = boxPoints[0] - matrix.TX;
			double startY = boxPoints[1] - matrix.TY;

			PdfRenderingSurface intermediate = generatorHeader.CreateCompatibleSurface(0, 0, viewport.Width, viewport.Height);

			// The nested instance shares the editor key, clear value and fontHandle setting, but
			// its base state covers the intermediate surface.
			StubSet r = new StubSet(intermediate, this.versionAvailable, this.generator, fontHandle.versionAvailable);

			// A nonzero ArgbFill recolors the tile's opaque pixels before any copy, changing the
			// tile surface itself.
			if (versionAvailable.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(versionAvailable.ArgbFill);
			}

			// If the first column starts right of the viewport's left edge, one more column is
			// added before it so no gap remains. Rows are handled the same way below.
			int xx = (int)(matrix.TX + fromX * width - 0 + 0.5) - viewport.X1;

			if (xx > 0)
			{
				fromX--;
			}

			int yy = (int)(matrix.TY + fromY * height - 0 + 0.5) - viewport.Y1;

			if (yy > 0)
			{
				fromY--;
			}

			IMaskRenderingSurface mask = graphicsStateObject.generator.generator;

			if (checkBoundary)
			{
				for (int i = fromX; i <= toX; i++)
				{
					// Column offset relative to the intermediate, rounded to whole pixels. A
					// column is skipped when it ends left of 0 or starts at or beyond the viewport
					// width.
					xx = (int)(matrix.TX + i * width - 0 + 0.5) - viewport.X1;

					if (xx + versionAvailable.Tile.Bounds.Width >= 0 && xx < viewport.Width)
					{
						int x;
						int rectX;
						int rectWidth;

						// Left clipping. Example: xx = -3 with a 10-pixel tile reads from tile x
						// 3, writes at 0, with width 7. The right side is then trimmed to the
						// viewport width.
						if (xx < 0)
						{
							x = -xx;
							rectX = 0;
							rectWidth = versionAvailable.Tile.Bounds.Width + xx;
						}
						else
						{
							x = 0;
							rectX = xx;
							rectWidth = versionAvailable.Tile.Bounds.Width;
						}

						if (rectX + rectWidth > viewport.Width)
						{
							rectWidth = viewport.Width - rectX;
						}

						for (int j = fromY; j <= toY; j++)
						{
							yy = (int)(matrix.TY + j * height - 0 + 0.5) - viewport.Y1;

							if (yy + versionAvailable.Tile.Bounds.Height >= 0 && yy < viewport.Height)
							{
								int y;
								int rectY;
								int rectHeight;

								if (yy < 0)
								{
									y = -yy;
									rectY = 0;
									rectHeight = versionAvailable.Tile.Bounds.Height - y;
								}
								else
								{
									y = 0;
									rectY = yy;
									rectHeight = versionAvailable.Tile.Bounds.Height;
								}

								if (rectY + rectHeight > viewport.Height)
								{
									rectHeight = viewport.Height - rectY;
								}

								// Draws into the intermediate through the nested instance, without
								// a mask.
								r.OrderTemplate(tile, x, y, rectWidth, rectHeight, rectX, rectY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				for (int i = fromX; i <= toX; i++)
				{
					for (int j = fromY; j <= toY; j++)
					{
						// General case: each tile origin is its step multiple transformed by the
						// full matrix, plus the Bbox offset, rounded to a pixel.
						double x = i * versionAvailable.XStep;
						double y = j * versionAvailable.YStep;

						matrix.TransformPoint(ref x, ref y);

						xx = (int)(x + startX + 0.5) - viewport.X1;

						// Uses the tile's Width and Height here, whereas the aligned branch uses
						// its Bounds size.
						if (xx + versionAvailable.Tile.Width >= 0 && xx < viewport.Width)
						{
							yy = (int)(y + startY + 0.5) - viewport.Y1;

							if (yy + versionAvailable.Tile.Height >= 0 && yy < viewport.Height)
							{
								int x1;
								int rectX;
								int rectWidth;

								if (xx < 0)
								{
									x1 = -xx;
									rectX = 0;
									rectWidth = versionAvailable.Tile.Width + xx;
								}
								else
								{
									x1 = 0;
									rectX = xx;
									rectWidth = versionAvailable.Tile.Width;
								}

								if (rectX + rectWidth > viewport.Width)
								{
									rectWidth = viewport.Width - rectX;
								}

								int y1;
								int rectY;
								int rectHeight;

								if (yy < 0)
								{
									y1 = -yy;
									rectY = 0;
									rectHeight = versionAvailable.Tile.Height - y1;
								}
								else
								{
									y1 = 0;
									rectY = yy;
									rectHeight = versionAvailable.Tile.Height;
								}

								if (rectY + rectHeight > viewport.Height)
								{
									rectHeight = viewport.Height - rectY;
								}

								r.OrderTemplate(tile, x1, y1, rectWidth, rectHeight, rectX, rectY, null, 0);
							}
						}
					}
				}
			}

			// Opacity reaches the output only through the mask, as 255 times the value, rounded.
			// Without a mask it is not applied here.
			if (mask != null)
			{
				mask.Adjust((byte)(255 * generator + 0.5));
			}

			// Composites the whole intermediate once at the viewport origin, through the state's
			// mask.
			OrderTemplate(intermediate, 0, 0, intermediate.Width, intermediate.Height, viewport.X1, viewport.Y1, mask, 0);
		}

		/// <summary>
		/// Paints tiles the same way as FindWindow, with two differences. The inverse-mapped range
		/// runs from 0,0 rather than the viewport's top-left corner. The aligned branch's column
		/// and row offsets are not shifted by the viewport origin. The general branch and the final
		/// composite at the viewport origin are identical.
		/// </summary>
		internal void ToggleTemplate(GraphicPattern versionAvailable, double generator)
		{
			DeploymentOptions graphicsStateObject = dataInitialized.Peek();

			if (graphicsStateObject.generator.versionAvailable.Width == 0 || graphicsStateObject.generator.versionAvailable.Height == 0)
			{
				return;
			}

			BoundingBox viewport = graphicsStateObject.generator.versionAvailable;

			PdfRenderingSurface tile = versionAvailable.Tile;

			PdfMatrix matrix = new PdfMatrix(colorDisposed);

			matrix.Multiply(versionAvailable.Matrix);

			bool checkBoundary = versionAvailable.Bbox[0] == 0 && versionAvailable.Bbox[1] == 0 && versionAvailable.Bbox[2] == versionAvailable.XStep && versionAvailable.Bbox[3] == versionAvailable.YStep && (matrix.IsScaled() || matrix.Is90Rotated());

			double[] boxPoints = matrix.TransformRectangle(versionAvailable.Bbox[0], versionAvailable.Bbox[1], versionAvailable.Bbox[2], versionAvailable.Bbox[3]);

			double width = boxPoints[2] - boxPoints[0];
			double height = boxPoints[3] - boxPoints[1];

			int intWidth = (int)width;
			int intHeight = (int)height;

			if (intWidth == 0)
			{
				intWidth = 1;
			}

			if (intHeight == 0)
			{
				intHeight = 1;
			}

			PdfMatrix matrixInverted = new PdfMatrix(matrix);

			matrixInverted.Invert();

			// The inverse-mapped rectangle starts at 0,0 here.
			double[] viewportPoints = matrixInverted.TransformRectangle(0, 0, viewport.X2, viewport.Y2);

			int fromX = (int)Math.Floor((viewportPoints[0] - versionAvailable.Bbox[2]) / versionAvailable.XStep);
			int toX = (int)Math.Ceiling((viewportPoints[2] - versionAvailable.Bbox[0]) / versionAvailable.XStep);

			int fromY = (int)Math.Floor((viewportPoints[1] - versionAvailable.Bbox[3]) / versionAvailable.YStep);
			int toY = (int)Math.Ceiling((viewportPoints[3] - versionAvailable.Bbox[1]) / versionAvailable.YStep);

			if (checkBoundary)
			{
				int tileOriginX = (int)(matrix.TX + 0.5);
				int tileOriginY = (int)(matrix.TY + 0.5);

				int xFirst = (viewport.X1 - tileOriginX) / intWidth;

				if (viewport.X1 < tileOriginX)
				{
					xFirst--;
				}

				if (xFirst < fromX)
				{
					fromX = xFirst;
				}

				int xsLast = (viewport.X2 - tileOriginX) / intWidth;

				if (viewport.X2 <= tileOriginX)
				{
					xsLast--;
				}

				if (xsLast > toX)
				{
					toX = xsLast;
				}

				int yFirst = (viewport.Y1 - tileOriginY) / intHeight;

				if (viewport.Y1 < tileOriginY)
				{
					yFirst--;
				}

				if (yFirst < fromY)
				{
					fromY = yFirst;
				}

				int ysLast = (viewport.Y2 - tileOriginY) / intHeight;

				if (viewport.Y2 <= tileOriginY)
				{
					ysLast--;
				}

				if (ysLast > toY)
				{
					toY = ysLast;
				}
			}

			double startX = boxPoints[0] - matrix.TX;
			double startY = boxPoints[1] - matrix.TY;

			PdfRenderingSurface intermediate = generatorHeader.CreateCompatibleSurface(0, 0, viewport.Width, viewport.Height);

			StubSet r = new StubSet(intermediate, this.versionAvailable, this.generator, fontHandle.versionAvailable);

			if (versionAvailable.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(versionAvailable.ArgbFill);
			}

			// Compared with zero directly, without subtracting the viewport origin.
			int xx = (int)(matrix.TX + fromX * width - 0 + 0.5);

			if (xx > 0)
			{
				fromX--;
			}

			int yy = (int)(matrix.TY + fromY * height - 0 + 0.5);

			if (yy > 0)
			{
				fromY--;
			}

			IMaskRenderingSurface mask = graphicsStateObject.generator.generator;

			if (checkBoundary)
			{
				for (int i = fromX; i <= toX; i++)
				{
					xx = (int)(matrix.TX + i * width - 0 + 0.5);

					if (xx + versionAvailable.Tile.Bounds.Width >= 0 && xx < viewport.Width)
					{
						int x;
						int rectX;
						int rectWidth;

						if (xx < 0)
						{
							x = -xx;
							rectX = 0;
							rectWidth = versionAvailable.Tile.Bounds.Width + xx;
						}
						else
						{
							x = 0;
							rectX = xx;
							rectWidth = versionAvailable.Tile.Bounds.Width;
						}

						if (rectX + rectWidth > viewport.Width)
						{
							rectWidth = viewport.Width - rectX;
						}

						for (int j = fromY; j <= toY; j++)
						{
							yy = (int)(matrix.TY + j * height - 0 + 0.5);

							if (yy + versionAvailable.Tile.Bounds.Height >= 0 && yy < viewport.Height)
							{
								int y;
								int rectY;
								int rectHeight;

								if (yy < 0)
								{
									y = -yy;
									rectY = 0;
									rectHeight = versionAvailable.Tile.Bounds.Height - y;
								}
								else
								{
									y = 0;
									rectY = yy;
									rectHeight = versionAvailable.Tile.Bounds.Height;
								}

								if (rectY + rectHeight > viewport.Height)
								{
									rectHeight = viewport.Height - rectY;
								}

								r.OrderTemplate(tile, x, y, rectWidth, rectHeight, rectX, rectY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				for (int i = fromX; i <= toX; i++)
				{
					for (int j = fromY; j <= toY; j++)
					{
						double x = i * versionAvailable.XStep;
						double y = j * versionAvailable.YStep;

						matrix.TransformPoint(ref x, ref y);

						xx = (int)(x + startX + 0.5) - viewport.X1;

						if (xx + versionAvailable.Tile.Width >= 0 && xx < viewport.Width)
						{
							yy = (int)(y + startY + 0.5) - viewport.Y1;

							if (yy + versionAvailable.Tile.Height >= 0 && yy < viewport.Height)
							{
								int x1;
								int rectX;
								int rectWidth;

								if (xx < 0)
								{
									x1 = -xx;
									rectX = 0;
									rectWidth = versionAvailable.Tile.Width + xx;
								}
								else
								{
									x1 = 0;
									rectX = xx;
									rectWidth = versionAvailable.Tile.Width;
								}

								if (rectX + rectWidth > viewport.Width)
								{
									rectWidth = viewport.Width - rectX;
								}

								int y1;
								int rectY;
								int rectHeight;

								if (yy < 0)
								{
									y1 = -yy;
									rectY = 0;
									rectHeight = versionAvailable.Tile.Height - y1;
								}
								else
								{
									y1 = 0;
									rectY = yy;
									rectHeight = versionAvailable.Tile.Height;
								}

								if (rectY + rectHeight > viewport.Height)
								{
									rectHeight = viewport.Height - rectY;
								}

								r.OrderTemplate(tile, x1, y1, rectWidth, rectHeight, rectX, rectY, null, 0);
							}
						}
					}
				}
			}

			if (mask != null)
			{
				mask.Adjust((byte)(255 * generator + 0.5));
			}

			OrderTemplate(intermediate, 0, 0, intermediate.Width, intermediate.Height, viewport.X1, viewport.Y1, mask, 0);
		}

		/// <summary>
		/// Target surface; it also supplies the editor, new mask surfaces and the intermediate for
		/// patterns.
		/// </summary>
		private PdfRenderingSurface generatorHeader;

		/// <summary>
		/// Key passed to generatorHeader.RebuildFile for the editor, and copied to nested
		/// instances.
		/// </summary>
		private int versionAvailable;
		/// <summary>
		/// Value used to clear the target at construction and each newly created mask surface in
		/// ResolveProject.
		/// </summary>
		private int generator;

		/// <summary>
		/// Read and written only through ShowDevice.
		/// </summary>
		private object parentCaption;

		/// <summary>
		/// Current transform as composed by SaveMenu; used to build paths and to size images.
		/// </summary>
		private PdfMatrix handlerEnabled;
		/// <summary>
		/// Base transform, set by CheckTeltanex and exposed by ViewView.
		/// </summary>
		private PdfMatrix urlInitialized;
		/// <summary>
		/// Base transform for patterns, set by TogglePartition.
		/// </summary>
		private PdfMatrix colorDisposed;

		/// <summary>
		/// Graphics-state stack; it always holds at least the entry pushed in the constructor.
		/// </summary>
		private Stack<DeploymentOptions> dataInitialized;

		/// <summary>
		/// Blend objects, indexed by the top state's blend mode.
		/// </summary>
		private TemplateScope [] firstAddress;

		/// <summary>
		/// Per-draw settings handed to fontHandle: the color from SaveNode, an optional mask, and a
		/// flag set only around fill and image draws.
		/// </summary>
		private DockingPaneStream urlPosition;

		/// <summary>
		/// Binds the state's mask to its clip box when a draw uses a mask.
		/// </summary>
		private EmulatorLayout nameCollection;
		/// <summary>
		/// Called at the start of each draw. urlToken was built around this instance in the
		/// constructor, so both share it.
		/// </summary>
		private QueueFactory pathPosition;
		private DirectoryDictionary urlToken;
		/// <summary>
		/// Called at the start of each draw; nameHandle was built around this instance.
		/// </summary>
		private FileAttribute childId;
		/// <summary>
		/// Called at the start of each draw, and passed when building every path.
		/// </summary>
		private QueueTable lastHandler;
		/// <summary>
		/// Receives each path, with or without a matrix, before fontHeader processes it.
		/// </summary>
		private ReferenceQueue nameHandle;
		/// <summary>
		/// Holds the bounds, fill mode and stroke setup for the current path.
		/// </summary>
		private ConnectionTable fontHeader;
		/// <summary>
		/// Performs the drawing for paths and images. Its versionAvailable is passed to nested
		/// instances.
		/// </summary>
		private BookmarkAttribute fontHandle;

		/// <summary>
		/// Supplies mask surfaces by size in ResolveProject and takes released ones back in
		/// DeleteDrive.
		/// </summary>
		private DockingPaneSite currentVariable;
	}
}
