using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	// This is the graphics rendering context that renders paths, images and
	// patterns onto a rendering surface.
	internal class ReferenceScope
	{
		private int currentWindow;

		private int managerLength;

		private object currentMessage;

		// The current transformation matrix used while rendering.
		private PdfMatrix caption;

		// The current transformation matrix to device space used during setting clipping path.
		private PdfMatrix colorSet;

		// The matrix used for rendering tiling patterns.
		private PdfMatrix generatorCount;

		// The stack of bitmaps to render in. The rendering activity and bounding box is tracked too.
		private Stack<ReferenceEventArgs> keywords;

		// The array of blend mode implementations indexed by blend mode value.
		private DriveOptions[] idCollection;

		private AspectStack versionCount;

		// The clipping state. This gets conbstantly updated by
		// the clipping activity.
		private QueueProvider rootSyncObject;

		// This is the list of grahpics path that are building
		// at any given time.
		private NetworkTable activeValues;

		// This is the current active path to updated by
		// any paint opertaor.
		private ViewToken categoryCollection;

		private DeploymentType urlInstance;

		private GroupDictionary generatorMap;

		// The temporary area fro path rasterizing.
		private ToolboxLoader lastSyncObject;

		// This is the stand layer where the graphics actviity is
		// processed.
		private FileStream valuesCollection;

		// This is the rasterizer event handler used to
		// resterize paths.
		private AssemblyService logToken;

		// This determines secondary rendering surfaces.
		private ProcessResolver optionsAvailable;

		// This is the host rendering surface hat rendering context
		// was created from.
		private PdfRenderingSurface timerAvailable;

		/// <summary>
		/// Graphics rendering context constructor.
		/// </summary>
		/// <param name="currentWindow">Host rendering surface.</param>
		internal ReferenceScope(PdfRenderingSurface currentWindow, int managerLength, int currentMessage, int[] caption)
		{
			// The host surface stays the base of the layer stack; every drawing call reads bounds
			// and mask from the top entry of that stack.
			timerAvailable = currentWindow;
			this.currentWindow = managerLength;
			this.managerLength = currentMessage;
			this.caption = new PdfMatrix();
			colorSet = new PdfMatrix();
			generatorCount = new PdfMatrix();
			versionCount = new AspectStack();
			activeValues = new NetworkTable();
			categoryCollection = new ViewToken(activeValues);
			urlInstance = new DeploymentType();
			generatorMap = new GroupDictionary();
			lastSyncObject = new ToolboxLoader(1.0, urlInstance);
			valuesCollection = new FileStream(categoryCollection);
			logToken = new AssemblyService(caption);
			rootSyncObject = new QueueProvider();
			optionsAvailable = new ProcessResolver();
			keywords = new Stack<ReferenceEventArgs>();
			// The surface is configured before the base layer entry is built from its bounds, so
			// both clip boxes start equal to the whole surface.
			currentWindow.ToggleStore(currentMessage);
			DirectoryToken dirTok = new DirectoryToken();
			dirTok.caption = new BoundingBox(currentWindow.Bounds);
			dirTok.currentWindow = new BoundingBox(currentWindow.Bounds);
			ReferenceEventArgs argTok = new ReferenceEventArgs();
			argTok.managerLength = dirTok;
			// The stack always keeps this base entry, so Peek never fails and
			// BatchBuildDockingPane never pops below it.
			keywords.Push(argTok);
			// The table is indexed by the blend mode value cast to int, so it must have a slot for
			// every value that can be stored on a layer; indexes 0, 13, 14 and 15 share the same
			// implementation type.
			idCollection = new DriveOptions[16];
			idCollection[0] = new TreeNodeTree();
			idCollection[1] = new AssistantHelper();
			idCollection[2] = new DeviceAttribute();
			idCollection[3] = new PartitionEditor();
			idCollection[4] = new ActivityHelper();
			idCollection[5] = new ActivityService();
			idCollection[6] = new ViewLayout();
			idCollection[7] = new DialogResolver();
			idCollection[8] = new LineToken();
			idCollection[9] = new ServerEventArgs();
			idCollection[10] = new PaneInvoker();
			idCollection[11] = new CommandToken();
			idCollection[12] = new StoreService();
			idCollection[13] = new TreeNodeTree();
			idCollection[14] = new TreeNodeTree();
			idCollection[15] = new TreeNodeTree();
		}

		internal object SelectNode { get { return currentMessage;} set { currentMessage = value; } }

		// This is the current sapce to device space mmatrix.
		internal PdfMatrix SelectForm { get { return colorSet; } }

		// This is the host rendering surface used to update the surface directly.
		internal PdfRenderingSurface NavigateClient { get { return timerAvailable; } }


		// This is the current clipping mask' rendering surface to update when during a path rendering operation.
		internal IMaskRenderingSurface SaveSelection()
		{
			ReferenceEventArgs argTok = keywords.Peek();
			// This returns null when the top layer has no clipping mask, and callers use that to
			// skip mask clipping.
			return argTok.managerLength.managerLength;
		}

		// This updates the space to user space matrix as graphics state specifies.
		internal void OpenContext(PdfMatrix currentWindow)
		{
			// The matrix is rebuilt from the device matrix on each call, so repeated calls replace
			// the previous user matrix instead of stacking onto it.
			caption.UpdateFrom(colorSet);
			caption.Multiply(currentWindow);
		}

		// This updates the user space to device space matrix as graphics state specifies.
		internal void ListPartition(PdfMatrix currentWindow)
		{
			// A copy is stored, so later changes to the caller's matrix do not change the device
			// matrix.
			colorSet = new PdfMatrix(currentWindow);
		}

		// This updates the tiling pattern matrix as graphics state specifies.
		internal void OrderQueue(PdfMatrix currentWindow)
		{
			generatorCount = new PdfMatrix(currentWindow);
		}

		// This returns a clipping bounds in surface space pixel coordinates.
		internal void SearchFile(ref int currentWindow, ref int managerLength, ref int currentMessage, ref int caption)
		{
			ReferenceEventArgs argTok = keywords.Peek();
			// The four values are the left, top, width and height of the top layer's clip box in
			// surface pixels.
			currentWindow = argTok.managerLength.currentWindow.X1;
			managerLength = argTok.managerLength.currentWindow.Y1;
			currentMessage = argTok.managerLength.currentWindow.Width;
			caption = argTok.managerLength.currentWindow.Height;
		}

		// This is a fast clear method.
		internal void ChangeDomain(byte currentWindow, byte managerLength, byte currentMessage, byte caption)
		{
			timerAvailable.Clear(currentWindow, managerLength, currentMessage, caption);
		}

		// This ads a new rendering surface into the stack id needed.
		internal void DeleteMenu(string currentWindow)
		{
			// The new entry copies the current top, so it inherits its bounds, mask and blend mode
			// until they are changed.
			ReferenceEventArgs argTok = new ReferenceEventArgs(keywords.Peek());
			argTok.currentWindow = currentWindow;
			keywords.Push(argTok);
		}

		// This sets a new blend mode enum as graphics state indicates.
		internal void LoadPackage(PdfBlendMode currentWindow)
		{
			ReferenceEventArgs argTok = keywords.Peek();
			// This changes only the top layer, so the blend mode goes back to the earlier one when
			// the layer is popped.
			argTok.currentMessage = currentWindow;
		}

		// This gets the current blend mode from extended graphic state. This is used when rendering
		// a transparenncy group.
		internal PdfBlendMode CleanPage()
		{
			ReferenceEventArgs argTok = keywords.Peek();
			return argTok.currentMessage;
		}

		// This removes a top rendering surface and merges it onto surface it is based on. This gets
		// used when exiting a group context or exiting begin opacity generation.
		internal void BatchBuildDockingPane(string currentWindow)
		{
			// We never remove the baseline rendering surface..
			if (keywords.Count > 1)
			{
				ReferenceEventArgs argTok;
				if (currentWindow != null)
				{
					// With a name given, entries are popped until one with that name is found; if
					// none matches, popping stops at the base entry.
					argTok = keywords.Pop();
					while (argTok.currentWindow != currentWindow && keywords.Count > 1)
					{
						argTok = keywords.Pop();
					}
				}
				else
				{
					argTok = keywords.Pop();
				}
				// The popped layer's surface is cleared and handed back only when the layer below
				// does not share it, because clearing a shared surface would erase content that is
				// still in use.
				if (argTok.managerLength.currentMessage != null)
				{
					if (keywords.Count == 1 || argTok.managerLength.currentMessage != keywords.Peek().managerLength.currentMessage)
					{
						((argTok.managerLength.currentMessage as PdfRenderingSurface)).Clear(0);
						optionsAvailable.ResolvePage(argTok.managerLength.currentMessage);
					}
				}
			}
		}

		// This is the generic graphics path stroke activity.
		internal void DisableMenu(GraphicPath currentWindow, StrokeContext managerLength, bool currentMessage, byte[] caption)
		{
			// The three path builders are reset before each operation because they are shared
			// fields reused by every call.
			activeValues.ViewConnection();
			urlInstance.ViewConnection();
			generatorMap.ViewConnection();
			
			valuesCollection.NavigateClient();
			double z;
			// The stroke expansion is clamped to at least 1.0, so a scale that shrinks the path
			// never makes the rasterizer area smaller than one unit per pixel.
			z = this.caption.Expansion;
			if (z < 1.0)
			{
				z = 1.0;
			}
			lastSyncObject.ProcessXmlFile(z);
			lastSyncObject.ListPartition(currentWindow, false, generatorMap);
			ReferenceEventArgs argTok = keywords.Peek();
			// Rasterizing is limited to the current clip box, so nothing outside the top layer's
			// bounds is produced.
			valuesCollection.SaveSelection(argTok.managerLength.currentWindow.X1, argTok.managerLength.currentWindow.Y1, argTok.managerLength.currentWindow.X2, argTok.managerLength.currentWindow.Y2);

			double alpha = valuesCollection.UnregisterImage(lastSyncObject, managerLength, this.caption, 1.0, false, currentMessage);
			// The colour bytes are given in R, G, B, A order and packed as ARGB; for example {255,
			// 0, 0, 128} becomes 0x80FF0000. The caller's array needs at least four entries.
			int co= ((caption[3]<<24) + (caption[0]<<16) + (caption[1]<<8) + caption[2]);
			TreeNodeDictionary renderer = timerAvailable.DisableMenu(this.currentWindow);
			versionCount.categoryCollection = renderer.ReduceSymbol(co);
			// The blend mode of the top layer picks the renderer's compositing implementation, so
			// each drawing call uses the mode active at the moment of that call.
			renderer.generatorCount = idCollection[(int)argTok.currentMessage];
			if (argTok.managerLength.managerLength != null)
			{
				// The mask is fitted to the clip box before it is attached, so the mask's
				// coordinates line up with the rasterized area.
				rootSyncObject.ToggleView(argTok.managerLength.managerLength, argTok.managerLength.currentWindow.X1, argTok.managerLength.currentWindow.Y1, argTok.managerLength.currentWindow.Width, argTok.managerLength.currentWindow.Height);
				versionCount.versionCount = rootSyncObject;
			}
			else
			{
				versionCount.versionCount = null;
			}
			logToken.SelectSymbol(valuesCollection, versionCount, renderer, false, alpha);
		}

		// This is the generic graphics path fille activity.
		internal void CleanTeltanex(GraphicPath currentWindow, PdfFillMode managerLength, bool currentMessage, byte[] caption)
		{
			activeValues.ViewConnection();
			urlInstance.ViewConnection();
			generatorMap.ViewConnection();

			valuesCollection.NavigateClient();
			lastSyncObject.ProcessXmlFile(1.0);
			lastSyncObject.OpenContext(currentWindow, this.caption, true, generatorMap);
			ReferenceEventArgs argTok = keywords.Peek();
			valuesCollection.SaveSelection(argTok.managerLength.currentWindow.X1, argTok.managerLength.currentWindow.Y1, argTok.managerLength.currentWindow.X2, argTok.managerLength.currentWindow.Y2);
			valuesCollection.CleanPage(lastSyncObject, 0);
			valuesCollection.SelectForm = managerLength;
			int co= ((caption[3]<<24) + (caption[0]<<16) + (caption[1]<<8) + caption[2]);
			TreeNodeDictionary renderer = timerAvailable.DisableMenu(this.currentWindow);
			versionCount.categoryCollection = renderer.ReduceSymbol(co);
			// The flag is set only for this one render and cleared again afterwards, so it does
			// not carry over into later fills or strokes on the shared state.
			versionCount.idCollection = currentMessage;
			renderer.generatorCount = idCollection[(int)argTok.currentMessage];
			if (argTok.managerLength.managerLength != null)
			{
				rootSyncObject.ToggleView(argTok.managerLength.managerLength, argTok.managerLength.currentWindow.X1, argTok.managerLength.currentWindow.Y1, argTok.managerLength.currentWindow.Width, argTok.managerLength.currentWindow.Height);
				versionCount.versionCount = rootSyncObject;
			}
			else
			{
				versionCount.versionCount = null;
			}
			logToken.SelectSymbol(valuesCollection, versionCount, renderer, false, 1.0);
			versionCount.idCollection = false;
		}

		// This performs the complex and tricky operation od ending a transparency group or begin opacity.
		internal void ExitBookmark(GraphicPath currentWindow, StrokeContext managerLength, PdfFillMode currentMessage, bool caption)
		{
			activeValues.ViewConnection();
			urlInstance.ViewConnection();
			generatorMap.ViewConnection();

			valuesCollection.NavigateClient();
			lastSyncObject.ProcessXmlFile(1.0);
			if (managerLength != null)
			{
				// For a stroked outline the path is built with an identity matrix, and the current
				// matrix is passed to the stroker instead; a fill uses the current matrix
				// directly.
				lastSyncObject.OpenContext(currentWindow, new PdfMatrix(), false, generatorMap);
			}
			else
			{
				lastSyncObject.OpenContext(currentWindow, this.caption, true, generatorMap);
			}
			ReferenceEventArgs argTok = keywords.Peek();
			// When the top layer is merging and the caller asks for that, the raster bounds are
			// effectively unlimited, so the mask covers the whole shape instead of just the clip
			// box.
			if ((argTok.managerLength.generatorCount) && (caption))
			{
				valuesCollection.SaveSelection(-999999, -999999, 999999, 999999);
			}
			else
			{
				valuesCollection.SaveSelection(argTok.managerLength.currentWindow.X1, argTok.managerLength.currentWindow.Y1, argTok.managerLength.currentWindow.X2, argTok.managerLength.currentWindow.Y2);
			}
			double alpha = 1.0;
			if (managerLength != null)
			{
				// The stroke scale comes from M11; when M11 is almost zero, as with a 90 degree
				// rotation, M12 carries the scale instead.
				double def = this.caption.M11;
				if (def < 0.0001)
				{
					def = this.caption.M12;
				}
				alpha = valuesCollection.UnregisterImage(lastSyncObject, managerLength, this.caption, def, false, false);
			}
			else
			{
				valuesCollection.CleanPage(lastSyncObject, 0);
				valuesCollection.SelectForm = currentMessage;
			}
			IMaskRenderingSurface difan = null;
			BoundingBox vol;
			// The filled span bounds are inclusive pixel indexes, so 1 is added to get an
			// exclusive right and bottom edge; an empty raster yields an empty box.
			vol = valuesCollection.handlerList.ToggleStore ? new BoundingBox(valuesCollection.handlerList.colorSet, valuesCollection.handlerList.generatorCount, valuesCollection.handlerList.keywords + 1, valuesCollection.handlerList.idCollection + 1) : new BoundingBox();

			// Only the right and bottom edges are clamped here.
			if (!argTok.managerLength.generatorCount || !caption)
			{
				// If we are not merging, the bounds are limited to the current clipping box.
				if (vol.X2 > argTok.managerLength.currentWindow.X2)
				{
					vol.X2 = argTok.managerLength.currentWindow.X2;
				}

				if (vol.Y2 > argTok.managerLength.currentWindow.Y2)
				{
					vol.Y2 = argTok.managerLength.currentWindow.Y2;
				}
			}

			// An empty or inverted box creates no mask surface, and a null mask is still passed to
			// ConnectStub below.
			if (vol.X2 > vol.X1 && vol.Y2 > vol.Y1)
			{
				// A pooled mask surface of the right size is reused when one is available;
				// otherwise a new surface is created from the host and configured like the host.
				difan = optionsAvailable.SelectSymbol(vol.Width, vol.Height);
				if (difan == null)
				{
					difan = timerAvailable.SearchFile(vol.X1, vol.Y1, vol.Width, vol.Height);
					(difan as PdfRenderingSurface).ToggleStore(this.managerLength);
				}
				else
				{
					difan.MaskBounds.X1 = vol.X1;
					difan.MaskBounds.Y1 = vol.Y1;
					difan.MaskBounds.X2 = vol.X2;
					difan.MaskBounds.Y2 = vol.Y2;
				}

				TreeNodeDictionary renderer = difan.GetMaskRenderer() as TreeNodeDictionary;

				if (argTok.managerLength.managerLength != null)
				{
					if (!argTok.managerLength.generatorCount || !caption)
					{
						rootSyncObject.ToggleView(argTok.managerLength.managerLength, argTok.managerLength.currentWindow.X1, argTok.managerLength.currentWindow.Y1, argTok.managerLength.currentWindow.Width, argTok.managerLength.currentWindow.Height);
						versionCount.versionCount = rootSyncObject;

					}
					else
					{
						versionCount.versionCount = null;
					}
				}
				else
				{
					versionCount.versionCount = null;
				}
				logToken.SelectSymbol(valuesCollection, versionCount, renderer, false, alpha);

			}
			// This records the mask surface and its box on the top layer whether or not a mask was
			// drawn.
			argTok.managerLength.ConnectStub(difan, vol, caption);
		}

		// This replaces rendering surface contents by copying the source area into target area. This is like an imaging operator normal
		// transfer mode. This is not actually an off screen rendering or off graphics state transformation, but
		// it needed because rendring surfaces are don not support all needed methods directly.
		internal void GenerateRegistry(int currentWindow, int managerLength, int currentMessage, int caption)
		{
			ReferenceEventArgs argTok = keywords.Peek();
			// The box is given as origin plus size and converted to corner form; for example (10,
			// 20, 30, 40) becomes X1=10, Y1=20, X2=40, Y2=60.
			BoundingBox dim = new BoundingBox(currentWindow, managerLength, currentWindow + currentMessage, managerLength + caption);

			// Only the part inside the top layer's clip box is extracted.
			dim = BoundingBox.Intersect(dim, argTok.managerLength.currentWindow);

			IMaskRenderingSurface source = null;

			if (argTok.managerLength.currentMessage != null)
			{
				source = argTok.managerLength.currentMessage.Extract(dim);
			}

			argTok.managerLength.ConnectStub(source, dim, false);
		}

		// This applies a mask to the current rendering state.
		internal void ResolveConnection(IMaskRenderingSurface currentWindow)
		{
			ReferenceEventArgs argTok = keywords.Peek();
			argTok.managerLength.ToggleView(currentWindow);
		}

		// This renders an image.
		internal void CopyToolbar(MemoryStack currentWindow, MemoryStack managerLength, bool currentMessage)
		{
			PdfMatrix mf_i = new PdfMatrix(caption);
			// The image spans the unit square in user space, so scaling by 1/width and 1/height
			// first maps pixel coordinates into that square; the inverse then maps device pixels
			// back to image pixels.
			mf_i.Multiply(PdfMatrix.ScaledMatrix(1.0 / currentWindow.ResolveConnection.Width, 1.0 / currentWindow.ResolveConnection.Height));
			mf_i.Invert();
			currentWindow.GenerateRegistry = new ReferenceCollection(mf_i);

			if (managerLength != null)
			{
				PdfMatrix mf_s = new PdfMatrix(caption);
				mf_s.Multiply(PdfMatrix.ScaledMatrix(1.0 / managerLength.ResolveConnection.Width, 1.0 / managerLength.ResolveConnection.Height));
				mf_s.Invert();
				managerLength.GenerateRegistry = new ReferenceCollection(mf_s);
				// The soft mask gets its own inverse matrix because its pixel size can differ from
				// the image's size.
				managerLength.ExitBookmark();
			}

			activeValues.ViewConnection();
			urlInstance.ViewConnection();
			generatorMap.ViewConnection();

			valuesCollection.NavigateClient();
			lastSyncObject.ProcessXmlFile(1.0);
			// The unit square covers the whole image after the current matrix is applied, so
			// rasterizing it marks every device pixel the image lands on.
			GraphicPath path = new MenuSerializer(new double[] {0.0, 0.0, 1.0, 1.0});
			lastSyncObject.OpenContext(path, caption, false, generatorMap);
			ReferenceEventArgs argTok = keywords.Peek();
			valuesCollection.SaveSelection(argTok.managerLength.currentWindow.X1, argTok.managerLength.currentWindow.Y1, argTok.managerLength.currentWindow.X2, argTok.managerLength.currentWindow.Y2);
			valuesCollection.CleanPage(lastSyncObject, 0);
			TreeNodeDictionary renderer = timerAvailable.DisableMenu(this.currentWindow);
			// Image pixels supply their own colour, so the solid colour is set to 0.
			versionCount.categoryCollection = renderer.ReduceSymbol(0);
			renderer.generatorCount = idCollection[(int)argTok.currentMessage];
			if (argTok.managerLength.managerLength != null)
			{
				rootSyncObject.ToggleView(argTok.managerLength.managerLength, argTok.managerLength.currentWindow.X1, argTok.managerLength.currentWindow.Y1, argTok.managerLength.currentWindow.Width, argTok.managerLength.currentWindow.Height);
				versionCount.versionCount = rootSyncObject;
			}
			else
			{
				versionCount.versionCount = null;
			}
			// On a 1x1 surface a bilinear RGB image is replaced by its average colour, so the
			// single pixel shows the mean colour and not one sampled pixel. The first strip is
			// changed in place.
			if (timerAvailable.Width == 1)
			{
				if (timerAvailable.Height == 1 && currentWindow is IconType)
				{
					PdfVisualImage vol = currentWindow.ResolveConnection;
					byte[] strip = (vol.ImageStream as PdfImageStream).Strips[0];
					int red = 0;
					int green = 0;
					int blue = 0;
					for (int i = 0; i < strip.Length; i += 3)
					{
						red += strip[i];
						green += strip[i + 1];
						blue += strip[i + 2];
					}
					// The sums are divided by the pixel count; for example a strip of six bytes
					// holding two pixels divides each sum by 2.
					red /= strip.Length / 3;
					green /= strip.Length / 3;
					blue /= strip.Length / 3;
					for (int i = 0; i < strip.Length; i += 3)
					{
						strip[i] = (byte)red;
						strip[i + 1] = (byte)green;
						strip[i + 2] = (byte)blue;
					}
				}
			}
			versionCount.idCollection = currentMessage;
			logToken.ResolvePage(valuesCollection, versionCount, renderer, currentWindow);
			// This clears the same flag that was set before the render, so it does not affect
			// later calls.
			versionCount.idCollection = false;
		}

		// This calculates ceiled distances in pixels using current rendering transfromatuib space.
		private void UnregisterImage(out int currentWindow, out int managerLength)
		{
			double tx, ty;
			caption.TransformPoint(0.0, 0.0, out tx, out ty);
			double tax, tay;
			caption.TransformPoint(1.0, 0.0, out tax, out tay);
			double tbx, tby;
			caption.TransformPoint(1.0, 1.0, out tbx, out tby);
			// The result is the device-pixel length of the image's unit edges, rounded to nearest;
			// for example a scale of 199.6 gives 200.
			currentWindow = (int)(Math.Sqrt((tax - tx) * (tax - tx) + (tay - ty) * (tay - ty)) + 0.5);
			// The height is measured from (1,0) to (1,1), which is the image's vertical edge.
			managerLength = (int)(Math.Sqrt((tbx - tax) * (tbx - tax) + (tby - tay) * (tby - tay)) + 0.5);
		}

		// This renders an image.
		internal void ClearAssembly(PdfVisualImage currentWindow, double managerLength, bool currentMessage, PdfRendererImageOptions caption)
		{
			int width;
			int height;
			UnregisterImage(out width, out height);
			MemoryStack vis = null;
			PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;
			// The image is downscaled when its device size is no larger than its source size in
			// both directions; otherwise the upscaling option decides.
			if (width <= currentWindow.Width && height <= currentWindow.Height)
			{
				mode = caption.OpaqueImageDownscalingMode;
			}
			else
			{
				mode = caption.OpaqueImageUpscalingMode;
			}

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				// The opacity is converted from 0..1 to a byte rounded to nearest; for example 0.5
				// becomes 128. Values outside 0..1 wrap when cast to byte.
				vis = new OptionsService(currentWindow, null, (byte)(managerLength * 255 + 0.5));
				break;
				case PdfRendererImageScalingMode.Bilinear:
				vis = new IconType(currentWindow, null, (byte)(managerLength * 255 + 0.5));
				break;
				case PdfRendererImageScalingMode.Bicubic:
				XmlFileType uo = new XmlFileType();
				uo.NavigateTextFile(new DomainEditor(), true);
				vis = new DeploymentCollection(currentWindow, null, uo, (byte)(managerLength * 255 + 0.5));
				break;
			}
			CopyToolbar(vis, null, currentMessage);
		}

		// This renders a transparent image.
		internal void AttachAssistant(PdfVisualImage currentWindow, double managerLength, bool currentMessage, PdfRendererImageOptions caption)
		{
			int width;
			int height;
			UnregisterImage(out width, out height);
			MemoryStack vis = null;
			MemoryStack mask = null;
			byte[] ind;

			if (currentWindow.Mask != null)
			{
				int bpc = currentWindow.Mask.BitsPerComponent;
				// Only 1-bit and 8-bit soft masks get a sampler; any other depth leaves the mask
				// null, and the image is drawn unmasked.
				switch (bpc)
				{
					case 1:
					ind = new byte[] { 0x00,0x00,0x00,0xff,0xff,0xff,0xff,0xff} ;

					// Smooth sampling is used when the mask is shrunk or when it asks for
					// interpolation.
					if ((width <= currentWindow.Mask.Width && height <= currentWindow.Mask.Height) || currentWindow.Mask.Interpolate)
					{
						XmlFileType uo = new XmlFileType();
						uo.NavigateTextFile(new DomainEditor(), true);
						mask = new ReferenceAttribute(currentWindow.Mask, null, uo, ind, (byte)(managerLength * 255 + 0.5));

					}
					else
					{
						mask = new AddinEventArgs(currentWindow.Mask, null, ind, (byte)(managerLength * 255 + 0.5));
					}
					break;

					case 8:
					if ((width <= currentWindow.Mask.Width && height <= currentWindow.Mask.Height) || currentWindow.Mask.Interpolate)
					{
						XmlFileType uo = new XmlFileType();
						uo.NavigateTextFile(new DomainEditor(), true);
						mask = new ActionStack(currentWindow.Mask, null, uo, (byte)(managerLength * 255 + 0.5));
					}
					else
					{
						mask = new ImageSite(currentWindow.Mask, null, (byte)(managerLength * 255 + 0.5));
					}
					break;
				}
			}
			PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;
			if (width <= currentWindow.Width && height <= currentWindow.Height)
			{
				mode = caption.TransparentImageDownscalingMode;
			}
			else
			{
				mode = caption.TransparentImageUpscalingMode;
			}

			// The mask sampler is created before the image sampler because the bilinear and
			// bicubic image samplers take it as an argument.
			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				vis = new ToolbarQueue(currentWindow, null, (byte)(managerLength * 255 + 0.5));
				break;
				case PdfRendererImageScalingMode.Bilinear:
				vis = new ComponentType(currentWindow, null, (byte)(managerLength * 255 + 0.5), mask);
				break;
				case PdfRendererImageScalingMode.Bicubic:
				XmlFileType uo = new XmlFileType();
				uo.NavigateTextFile(new DomainEditor(), true);
				vis = new TemplateSet(currentWindow, null, uo, (byte)(managerLength * 255 + 0.5), mask);
				break;
			}
			CopyToolbar(vis, mask, currentMessage);
		}

		// This renders an image.
		internal void DisposeMenuItem(PdfVisualImage currentWindow, double managerLength, bool currentMessage, PdfRendererImageOptions caption)
		{
			int width;
			int height;
			UnregisterImage(out width, out height);
			MemoryStack vis = null;
			PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;
			if (width <= currentWindow.Width && height <= currentWindow.Height)
			{
				mode = caption.IndexedImageDownscalingMode;
			}
			else
			{
				mode = caption.IndexedImageUpscalingMode;
			}

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				vis = new ImageSite(currentWindow, null, (byte)(managerLength * 255 + 0.5));
				break;

				case PdfRendererImageScalingMode.Bilinear:
				vis = new WindowLayout(currentWindow, null, (byte)(managerLength * 255 + 0.5));
				break;

				case PdfRendererImageScalingMode.Bicubic:
				XmlFileType uo = new XmlFileType();
				uo.NavigateTextFile(new DomainEditor(), true);
				vis = new ActionStack(currentWindow, null, uo, (byte)(managerLength * 255 + 0.5));
				break;
			}
			CopyToolbar(vis, null, currentMessage);
		}

		// This renders an image.
		internal void CleanDrive(PdfVisualImage currentWindow, byte[] managerLength, double currentMessage, bool caption, PdfRendererImageOptions colorSet)
		{
			int width;
			int height;
			UnregisterImage(out width, out height);
			MemoryStack vis = null;
			PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;
			if (width <= currentWindow.Width && height <= currentWindow.Height)
			{
				mode = colorSet.IndexedImageDownscalingMode;
			}
			else
			{
				mode = colorSet.IndexedImageUpscalingMode;
			}

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				vis = new AddinEventArgs(currentWindow, null, managerLength, (byte)(currentMessage * 255 + 0.5));
				break;

				case PdfRendererImageScalingMode.Bilinear:
				vis = new XmlFileManager(currentWindow, null, managerLength, (byte)(currentMessage * 255 + 0.5));
				break;

				case PdfRendererImageScalingMode.Bicubic:
				XmlFileType uo = new XmlFileType();
				uo.NavigateTextFile(new DomainEditor(), true);
				vis = new ReferenceAttribute(currentWindow, null, uo, managerLength, (byte)(currentMessage * 255 + 0.5));
				break;
			}
			CopyToolbar(vis, null, caption);
		}

		// This renders an image.
		internal void DetachDisk(PdfVisualImage currentWindow, byte[] managerLength, double currentMessage, bool caption, PdfRendererImageOptions colorSet)
		{
			int width;
			int height;
			UnregisterImage(out width, out height);
			MemoryStack vis = null;
			PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;
			if (width <= currentWindow.Width && height <= currentWindow.Height)
			{
				mode = colorSet.BlackWhiteImageDownscalingMode;
			}
			else
			{
				mode = colorSet.BlackWhiteImageUpscalingMode;
			}

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				vis = new AddinEventArgs(currentWindow, null, managerLength, (byte)(currentMessage * 255 + 0.5));
				break;

				case PdfRendererImageScalingMode.Bilinear:
				vis = new XmlFileManager(currentWindow, null, managerLength, (byte)(currentMessage * 255 + 0.5));
				break;

				case PdfRendererImageScalingMode.Bicubic:
				XmlFileType uo = new XmlFileType();
				uo.NavigateTextFile(new DomainEditor(), true);
				vis = new CommandInvoker(currentWindow, null, uo, managerLength, (byte)(currentMessage * 255 + 0.5));
				break;
			}
			CopyToolbar(vis, null, caption);
		}

		// This copies a rendering surface onto the host rendering surface.
		internal void AllocateActivator(PdfRenderingSurface currentWindow, int managerLength, int currentMessage)
		{
			// This copies the whole source surface to the given target position.
			AllocateActivator(currentWindow, currentWindow.Bounds.X1, currentWindow.Bounds.Y1, currentWindow.Width, currentWindow.Height, managerLength, currentMessage, null, 0);
		}

		// This copies a rendering surface area onto the host rendering surface.
		internal void AllocateActivator(PdfRenderingSurface currentWindow, int managerLength, int currentMessage, int caption, int colorSet, int generatorCount, int keywords, IMaskRenderingSurface idCollection, int versionCount)
		{
			TreeNodeDictionary renderer = timerAvailable.DisableMenu(this.currentWindow);
			ReferenceEventArgs argTok = this.keywords.Peek();
			// The copy is blended with the top layer's current blend mode.
			renderer.generatorCount = this.idCollection[(int)argTok.currentMessage];
			renderer.CloneLine(currentWindow, managerLength, currentMessage, caption, colorSet, generatorCount, keywords, idCollection, versionCount);
		}

		// This fills the clipping area with a tiling pattern.
		internal void UpdatePackage(GraphicPattern currentWindow, double managerLength)
		{
			ReferenceEventArgs argTok = keywords.Peek();
			// An empty clip box means nothing can be visible, so the function returns before
			// allocating any surfaces.
			if (argTok.managerLength.currentWindow.Width == 0 || argTok.managerLength.currentWindow.Height == 0)
			{
				return;
			}

			BoundingBox viewport = argTok.managerLength.currentWindow;

			PdfRenderingSurface tiling = currentWindow.Tile;

			// This computes tiling pattern total matrix and device coordinate cell bounding box.
			PdfMatrix mf = new PdfMatrix(generatorCount);
			mf.Multiply(currentWindow.Matrix);

			// if the tiling pattern space mapped rectangle is diagonal and has same width and height as on tiling space,
			// then we can use simple scaling instead of a generic rectangle filling that must be used with other matrices.
			bool optimize = currentWindow.Bbox[0] == 0.0 && currentWindow.Bbox[1] == 0.0 && currentWindow.Bbox[2] == currentWindow.XStep && currentWindow.Bbox[3] == currentWindow.YStep && (mf.IsScaled() || mf.Is90Rotated());

			double[] bbox = mf.TransformRectangle(currentWindow.Bbox[0], currentWindow.Bbox[1], currentWindow.Bbox[2], currentWindow.Bbox[3]);

			double width = bbox[2] - bbox[0];
			double height = bbox[3] - bbox[1];
			int iwidth = (int)width;
			int iheight = (int)height;
			// The pixel size is kept at least 1, so the integer divisions below never divide by
			// zero when a cell maps to less than a pixel.
			if (iwidth == 0)
			{
				iwidth = 1;
			}
			if (iheight == 0)
			{
				iheight = 1;
			}

			// This computes the pattern to device space tiling counts in both
			// x and y directions using current rendering state's clipping bounding box.
			PdfMatrix inverseMf = new PdfMatrix(mf);
			inverseMf.Invert();
			double[] clipbox = inverseMf.TransformRectangle(viewport.X1, viewport.Y1, viewport.X2, viewport.Y2);
			// The range is widened by one cell's bounding box on each side, so cells that begin
			// outside the clip box but reach into it are still drawn.
			int lxcount = (int)Math.Floor((clipbox[0] - currentWindow.Bbox[2]) / currentWindow.XStep);
			int uxcount = (int)Math.Ceiling((clipbox[2] - currentWindow.Bbox[0]) / currentWindow.XStep);
			int lycount = (int)Math.Floor((clipbox[1] - currentWindow.Bbox[3]) / currentWindow.YStep);
			int uycount = (int)Math.Ceiling((clipbox[3] - currentWindow.Bbox[1]) / currentWindow.YStep);

			if (optimize)
			{
				// If we are using the optimized path, we need to calculate the right counts too.
				int lx = (int)(mf.TX + 0.5);
				int ly = (int)(mf.TY + 0.5);
				// Integer division rounds toward zero, so one is taken off for positions left of
				// the origin to get floor; for example -5 / 10 gives 0, and the step makes it -1.
				int tx = (viewport.X1 - lx) / iwidth;
				if (viewport.X1 < lx)
				{
					tx--;
				}

				if (tx < lxcount)
				{
					lxcount = tx;
				}

				tx = (viewport.X2 - lx) / iwidth;
				if (viewport.X2 <= lx)
				{
					tx--;
				}

				if (tx > uxcount)
				{
					uxcount = tx;
				}

				tx = (viewport.Y1 - ly) / iheight;
				if (viewport.Y1 < ly)
				{
					tx--;
				}

				if (tx < lycount)
				{
					lycount = tx;
				}

				tx = (viewport.Y2 - ly) / iheight;
				if (viewport.Y2 <= ly)
				{
					tx--;
				}

				if (tx > uycount)
				{
					uycount = tx;
				}
			}

			// These offsets are needed for the generic filling.
			double dx = bbox[0] - mf.TX;
			double dy = bbox[1] - mf.TY;

			PdfRenderingSurface tile = timerAvailable.CreateCompatibleSurface(0, 0, viewport.Width, viewport.Height);

			// This is the tiling pattern cell off screen context.
			ReferenceScope cell = new ReferenceScope(tile, this.currentWindow, this.managerLength, logToken.currentWindow);

			// A zero ArgbFill leaves the tile's colours unchanged; this handles uncoloured
			// patterns that take the fill colour.
			if (currentWindow.ArgbFill != 0)
			{
				tiling.SetColorForOpaquePixels(currentWindow.ArgbFill);
			}

			// this computes the needed transforamation from device sgpace origin to cell space origin..
			int transformx = (int)(mf.TX + lxcount * width + 0.5) - (viewport.X1);

			// Step one cell left so that the left edge is covered too.
			if (transformx > 0)
			{
				lxcount--;
			}

			int transformy = (int)(mf.TY + lycount * height + 0.5) - (viewport.Y1);

			// Step one cell lower so that the lower edge is covered too.
			if (transformy > 0)
			{
				lycount--;
			}

			IMaskRenderingSurface argMask = argTok.managerLength.managerLength;

			if (optimize)
			{
				// This is left to right tiling loop.
				for (int row = lxcount; row <= uxcount; row++)
				{
					// Transform to cell space coordinate x offset.
					transformx = (int)(mf.TX + row * width + 0.5) - (viewport.X1);
					if (transformx + currentWindow.Tile.Bounds.Width >= 0 && transformx < viewport.Width)
					{
						// This is bottom to top tiling loop.
						int cof;
						int cox;
						int count;
						// Cells that start left of the viewport are copied from their clipped
						// offset, and the copy width is cut to what stays visible.
						if (transformx < 0)
						{
							cox = -transformx;
							cof = 0;
							count = currentWindow.Tile.Bounds.Width + transformx;
						}
						else
						{
							cox = 0;
							cof = transformx;
							count = currentWindow.Tile.Bounds.Width;
						}
						if (cof + count > viewport.Width)
						{
							count = viewport.Width - cof;
						}
						for (int col = lycount; col <= uycount; col++)
						{
							// Transform to cell space coordinate y offset.
							transformy = (int)(mf.TY + col * height + 0.5) - (viewport.Y1);
							if (transformy + currentWindow.Tile.Bounds.Height >= 0)
							{
								if (transformy < viewport.Height)
								{
									int ccox;
									int ccof;
									int ccount;
									if (transformy < 0)
									{
										ccox = -transformy;
										ccof = 0;
										ccount = currentWindow.Tile.Bounds.Height - ccox;
									}
									else
									{
										ccox = 0;
										ccof = transformy;
										ccount = currentWindow.Tile.Bounds.Height;
									}
									if (ccof + ccount > viewport.Height)
									{
										ccount = viewport.Height - ccof;
									}
									cell.AllocateActivator(tiling, cox, ccox, count, ccount, cof, ccof, null, 0);
								}
							}
						}
					}
				}
			}
			else
			{
				// This is left to right tiling loop.
				for (int row = lxcount; row <= uxcount; row++)
				{
					// This is bottom to top tiling loop.
					for (int col = lycount; col <= uycount; col++)
					{
						// This transfroms pattern space coordinate to tile space x and y offset.
						double cellCellX = row * currentWindow.XStep;
						double cellCellY = col * currentWindow.YStep;
						mf.TransformPoint(ref cellCellX, ref cellCellY);

						// This transforms tile space coordinate to viewport x offset.
						transformx = (int)(cellCellX + dx + 0.5) - (viewport.X1);

						// is cell horizontally visible.
						if (transformx + currentWindow.Tile.Width >= 0 && transformx < viewport.Width)
						{
							transformy = (int)(cellCellY + dy + 0.5) - (viewport.Y1);
							if (transformy + currentWindow.Tile.Height >= 0)
							{
								if (transformy < viewport.Height)
								{
									int cox;
									int cof;
									int count;
									if (transformx < 0)
									{
										cox = -transformx;
										cof = 0;
										count = currentWindow.Tile.Width + transformx;
									}
									else
									{
										cox = 0;
										cof = transformx;
										count = currentWindow.Tile.Width;
									}
									if (cof + count > viewport.Width)
									{
										count = viewport.Width - cof;
									}
									int ccox;
									int ccof;
									int ccount;
									if (transformy < 0)
									{
										ccox = -transformy;
										ccof = 0;
										ccount = currentWindow.Tile.Height - ccox;
									}
									else
									{
										ccox = 0;
										ccof = transformy;
										ccount = currentWindow.Tile.Height;
									}
									if (ccof + ccount > viewport.Height)
									{
										ccount = viewport.Height - ccof;
									}
									cell.AllocateActivator(tiling, cox, ccox, count, ccount, cof, ccof, null, 0);
								}
							}
						}
					}
				}
			}
			// The pattern opacity is applied to the layer's mask before the copy; without a mask
			// the opacity has no effect here.
			if (argMask != null)
			{
				argMask.Adjust((byte)(255 * managerLength + 0.5));
			}
			// The filled scratch surface is composited at the viewport origin through the current
			// mask and blend mode.
			AllocateActivator(tile, 0, 0, tile.Width, tile.Height, viewport.X1, viewport.Y1, argMask, 0);
		}

		// This fills the area from the device origin with a tiling pattern.
		internal void ToggleTreeNode(GraphicPattern currentWindow, double managerLength)
		{
			ReferenceEventArgs argTok = keywords.Peek();
			if (argTok.managerLength.currentWindow.Width == 0 || argTok.managerLength.currentWindow.Height == 0)
			{
				return;
			}

			BoundingBox viewport = argTok.managerLength.currentWindow;

			PdfRenderingSurface tiling = currentWindow.Tile;

			// This computes tiling pattern total matrix and device coordinate cell bounding box.
			PdfMatrix mf = new PdfMatrix(generatorCount);
			mf.Multiply(currentWindow.Matrix);

			// if the tiling pattern space mapped rectangle is diagonal and has same width and height as on tiling space,
			// then we can use simple scaling instead of a generic graphic stateactivity.
			bool optimize = currentWindow.Bbox[0] == 0.0 && currentWindow.Bbox[1] == 0.0 && currentWindow.Bbox[2] == currentWindow.XStep && currentWindow.Bbox[3] == currentWindow.YStep && (mf.IsScaled() || mf.Is90Rotated());

			double[] bbox = mf.TransformRectangle(currentWindow.Bbox[0], currentWindow.Bbox[1], currentWindow.Bbox[2], currentWindow.Bbox[3]);

			double width = bbox[2] - bbox[0];
			double height = bbox[3] - bbox[1];
			int iwidth = (int)width;
			int iheight = (int)height;
			if (iwidth == 0)
			{
				iwidth = 1;
			}
			if (iheight == 0)
			{
				iheight = 1;
			}

			// This computes the pattern to device space tiling counts in both
			// x and y directions using current rendering state's clipping bounding box.
			PdfMatrix inverseMf = new PdfMatrix(mf);
			inverseMf.Invert();
			// The counts start from the device origin and not the viewport's left and top edges,
			// so tiling is anchored at device space origin.
			double[] clipbox = inverseMf.TransformRectangle(0, 0, viewport.X2, viewport.Y2);
			int lxcount = (int)Math.Floor((clipbox[0] - currentWindow.Bbox[2]) / currentWindow.XStep);
			int uxcount = (int)Math.Ceiling((clipbox[2] - currentWindow.Bbox[0]) / currentWindow.XStep);
			int lycount = (int)Math.Floor((clipbox[1] - currentWindow.Bbox[3]) / currentWindow.YStep);
			int uycount = (int)Math.Ceiling((clipbox[3] - currentWindow.Bbox[1]) / currentWindow.YStep);

			if (optimize)
			{
				// If the simple scaling is used, then we need to calculate the right counts too.
				int lx = (int)(mf.TX + 0.5);
				int ly = (int)(mf.TY + 0.5);
				int tx = (viewport.X1 - lx) / iwidth;
				if (viewport.X1 < lx)
				{
					tx--;
				}

				if (tx < lxcount)
				{
					lxcount = tx;
				}

				tx = (viewport.X2 - lx) / iwidth;
				if (viewport.X2 <= lx)
				{
					tx--;
				}

				if (tx > uxcount)
				{
					uxcount = tx;
				}

				tx = (viewport.Y1 - ly) / iheight;
				if (viewport.Y1 < ly)
				{
					tx--;
				}

				if (tx < lycount)
				{
					lycount = tx;
				}

				tx = (viewport.Y2 - ly) / iheight;
				if (viewport.Y2 <= ly)
				{
					tx--;
				}

				if (tx > uycount)
				{
					uycount = tx;
				}
			}

			// These offsets are needed for the generic filling.
			double dx = bbox[0] - mf.TX;
			double dy = bbox[1] - mf.TY;

			// This creates the surface where the tiling cells are rendered.
			PdfRenderingSurface tile = timerAvailable.CreateCompatibleSurface(0, 0, viewport.Width, viewport.Height);

			// This is the tiling pattern cell off screen context.
			ReferenceScope cell = new ReferenceScope(tile, this.currentWindow, this.managerLength, logToken.currentWindow);

			if (currentWindow.ArgbFill != 0)
			{
				tiling.SetColorForOpaquePixels(currentWindow.ArgbFill);
			}

			// this computes the needed transforamation from device sgpace origin to cell space origin..
			int transformx = (int)(mf.TX + lxcount * width - 0.0 + 0.5) - (viewport.X1);

			// Step one cell left so that the left edge is covered too.
			if (transformx > 0)
			{
				lxcount--;
			}

			int transformy = (int)(mf.TY + lycount * height - 0.0 + 0.5) - (viewport.Y1);

			// Step one cell lower so that the lower edge is covered too.
			if (transformy > 0)
			{
				lycount--;
			}

			IMaskRenderingSurface argMask = argTok.managerLength.managerLength;

			if (optimize)
			{
				// This is left to right tiling loop.
				for (int row = lxcount; row <= uxcount; row++)
				{
					// Transform to cell space coordinate x offset.
					transformx = (int)(mf.TX + row * width - 0.0 + 0.5);
					if (transformx + currentWindow.Tile.Bounds.Width >= 0)
					{
						if (transformx < viewport.Width)
						{
							// This is bottom to top tiling loop.
							int cox;
							int cof;
							int count;
							if (transformx < 0)
							{
								cox = -transformx;
								cof = 0;
								count = currentWindow.Tile.Bounds.Width + transformx;
							}
							else
							{
								cox = 0;
								cof = transformx;
								count = currentWindow.Tile.Bounds.Width;
							}
							if (cof + count > viewport.Width)
							{
								count = viewport.Width - cof;
							}
							for (int col = lycount; col <= uycount; col++)
							{
								// Transform to cell space coordinate y offset.
								transformy = (int)(mf.TY + col * height - 0.0 + 0.5);
								if (transformy + currentWindow.Tile.Bounds.Height >= 0)
								{
									if (transformy < viewport.Height)
									{
										int ccox;
										int ccof;
										int ccount;
										if (transformy < 0)
										{
											ccox = -transformy;
											ccof = 0;
											ccount = currentWindow.Tile.Bounds.Height - ccox;
										}
										else
										{
											ccox = 0;
											ccof = transformy;
											ccount = currentWindow.Tile.Bounds.Height;
										}
										if (ccof + ccount > viewport.Height)
										{
											ccount = viewport.Height - ccof;
										}
										cell.AllocateActivator(tiling, cox, ccox, count, ccount, cof, ccof, null, 0);
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// This is left to right tiling loop.
				for (int row = lxcount; row <= uxcount; row++)
				{
					// This is bottom to top tiling loop.
					for (int col = lycount; col <= uycount; col++)
					{
						// This transfroms pattern space coordinate to tile space x and y offset.
						double cellCellX = row * currentWindow.XStep;
						double cellCellY = col * currentWindow.YStep;
						mf.TransformPoint(ref cellCellX, ref cellCellY);

						// This transforms tile space coordinate to viewport x offset.
						transformx = (int)(cellCellX + dx + 0.5) - (viewport.X1);

						// is cell horizontally visible..
						if (transformx + currentWindow.Tile.Width >= 0)
						{
							if (transformx < viewport.Width)
							{
								transformy = (int)(cellCellY + dy + 0.5) - (viewport.Y1);

								// is cell vertically visible.
								if (transformy + currentWindow.Tile.Height >= 0 && transformy < viewport.Height)
								{
									// determine copy offset and count on x axis.
									int cox;
									int cof;
									int count;
									if (transformx < 0)
									{
										cox = -transformx;
										cof = 0;
										count = currentWindow.Tile.Width + transformx;
									}
									else
									{
										cox = 0;
										cof = transformx;
										count = currentWindow.Tile.Width;
									}
									if (cof + count > viewport.Width)
									{
										count = viewport.Width - cof;
									}
									// determine copy offset and count on y axis.
									int ccox;
									int ccof;
									int ccount;
									if (transformy < 0)
									{
										ccox = -transformy;
										ccof = 0;
										ccount = currentWindow.Tile.Height - ccox;
									}
									else
									{
										ccox = 0;
										ccof = transformy;
										ccount = currentWindow.Tile.Height;
									}
									if (ccof + ccount > viewport.Height)
									{
										ccount = viewport.Height - ccof;
									}
									cell.AllocateActivator(tiling, cox, ccox, count, ccount, cof, ccof, null, 0);
								}
							}
						}
					}
				}
			}
			if (argMask != null)
			{
				argMask.Adjust((byte)(255 * managerLength + 0.5));
			}
			AllocateActivator(tile, 0, 0, tile.Width, tile.Height, viewport.X1, viewport.Y1, argMask, 0);
		}
	}
}
