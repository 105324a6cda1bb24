/*
 * Renders one PDF page, or a single annotation, by running content-stream parsers and turning
 * their events into calls on a render target. CopyPartition builds pageMatrix and starts
 * RenderPageContent, which joins the page's content streams, parses them, then draws the visible
 * annotations. The parser event handlers send paths, images, shadings and text to renderTarget,
 * and start nested parsers for forms, tiling patterns, soft masks and the glyphs of fonts that
 * take the DrawType3Text branch. The cached settings, the 1 MiB workBuffer and the thread settings
 * are shared by every nested parser. LoadBookmark can stop all registered parsers from outside.
 * pageMatrix is built only in CopyPartition, so DetachDirectory sees whatever an earlier
 * CopyPartition left there.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;

using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Imaging;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;

using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds the per-page render state. Each handler reads its fields, so a render call must assign
    /// them before any parser runs.
    /// </summary>
    internal class BitmapSite
    {
		/// <summary>
		/// One path object reused for every OnDrawText call. It is reset at the start of each call,
		/// so nothing may keep a reference to it between calls; the AddClip branch copies it for
		/// this reason.
		/// </summary>
		private ExtensibleGraphicPath glyphPath;
        /// <summary>
        /// True when the settings ask for a viewer context, a thread count above zero, or when the
        /// target is a FileList. It is recomputed on each render call and passed to every nested
        /// parser.
        /// </summary>
        private bool concurrentRendering;
        private int threadCount;
        /// <summary>
        /// One 1 MiB buffer (1024 × 1024 bytes) handed to every SelectionQueue this instance
        /// creates, including the nested form and pattern parsers.
        /// </summary>
        private byte[] workBuffer;
        /// <summary>
        /// Selects how bounding boxes are handled: when false, form, group and soft-mask boxes are
        /// transformed on the CPU through DirectoryOptions.ListResource; when true, those
        /// transforms are skipped or passed through the CTM instead.
        /// </summary>
        private bool useNextGenEngine;

        private PdfPage page;
        private int pageIndex;

		private List<PdfRenderingError> renderingErrors;
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Built from a translation by (-LLX, -URY), a (1, -1) scale and the page rotation, or
		/// taken from the tile renderer. It is used for pattern paints, soft-mask boxes and
		/// transparency-group boxes.
		/// </summary>
		private PdfMatrix pageMatrix;
		/// <summary>
		/// The only draw target. Every event handler writes to it, so it must be set before parsing
		/// starts.
		/// </summary>
		private TreeNodeAttribute renderTarget;
		/// <summary>
		/// Parsers that are running now, so LoadBookmark can stop them. Only the page parser and
		/// form parsers are added; pattern parsers are not.
		/// </summary>
		private List<SelectionQueue> activeParsers;
		private PdfImageDecoderContext imageDecoderContext;
		private PdfFontSubstitution fontSubstitution;
		private Dictionary<long, object> objectCache;
		private PdfLayerRenderTarget layerRenderTarget;
		private PdfCosDictionary settingsDictionary;

        /// <summary>
        /// Once set by LoadBookmark, nothing in this class clears it. After a stop, this instance
        /// skips all later rendering.
        /// </summary>
        private bool stopRequested;

        internal BitmapSite(PdfPage page, int pageIndex, List<PdfRenderingError> renderingErrors)
        {
			this.page = page;
			activeParsers = new List<SelectionQueue>();
            stopRequested = false;
            useNextGenEngine = false;
            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
			// The 1 MiB shared scratch buffer; see the workBuffer field.
			workBuffer = new byte[1048576];
			glyphPath = new ExtensibleGraphicPath();
        }

        /// <summary>
        /// Returns the page index given to the constructor.
        /// </summary>
        internal int RebuildEmulator {
			get { return pageIndex; }
		}

		/// <summary>
		/// Entry point for rendering the whole page. The crop box falls back to the media box and
		/// is rebuilt through BoundingBox before pageMatrix is made from it.
		/// </summary>
		internal void CopyPartition(PdfTileRenderer tileRenderer, TreeNodeAttribute target, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			PdfStandardRectangle cropBox = page.CropBox;
			if (cropBox == null)
				cropBox = page.MediaBox;
			BoundingBox bbox = new BoundingBox(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY);
			cropBox = new PdfStandardRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);

			pageMatrix = new PdfMatrix();
			double x = 1;
			double y = 1;
			pageMatrix.Translate(-cropBox.LLX, -cropBox.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(x, -y), true);
			pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

			// Either of two option keys turns on the next-gen path. It resets the surface bounds
			// to start at 0,0 and, if there is a tile renderer, replaces pageMatrix with that
			// renderer's matrix. RenderPageContent reassigns useNextGenEngine from the first key
			// only.
			if (options.ContainsKey(ServerInfo.FreeNetwork(1828)) || options.ContainsKey(ServerInfo.FreeNetwork(28584)))
			{
				useNextGenEngine = true;
				if (settings.RenderingSurface != null)
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0,0,settings.RenderingSurface.BaseSurface.Bounds.Width,settings.RenderingSurface.BaseSurface.Bounds.Height);
				if (tileRenderer != null)
					pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, page.Rotation);
			}

			// A stop that arrives before this point skips rendering entirely, and renderTarget is
			// not updated.
			if (!stopRequested)
			{
				renderTarget = target;
				RenderPageContent(target, dpiX, dpiY, settings, options);
			}
        }

        /// <summary>
        /// Entry point for rendering a single annotation. checkState is passed through to
        /// RenderAnnotation, where -1 means the widget's own checked state is used.
        /// </summary>
        internal void DetachDirectory(PdfAnnotation annotation, TreeNodeAttribute target, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> options, int checkState)
        {
            renderTarget = target;
            DisableBuilder(annotation, target, dpiX, dpiY, settings, options, checkState);
        }

        /// <summary>
        /// Requests a stop. It stops each running parser and makes the loops and checks in the
        /// render methods return early.
        /// </summary>
        internal void LoadBookmark()
        {
			stopRequested = true;
			for (int i = 0; i < activeParsers.Count; i++)
				activeParsers[i].Stop();
        }

        /// <summary>
        /// Copies settings into fields so nested parsers built later in event handlers reuse them.
        /// Assembles the content stream, parses it, draws annotations and finally calls
        /// target.ChangeQueue on success.
        /// </summary>
        private void RenderPageContent(TreeNodeAttribute target, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> options)
        {
			layerRenderTarget = settings.LayerRenderTarget;
			settingsDictionary = settings.ClearServer;
			fontSubstitution = settings.FontSubstitution;
			objectCache = settings.ChangeQueue;
			useNextGenEngine = options.ContainsKey(ServerInfo.FreeNetwork(1828));
			errorHandling = settings.ErrorHandling;

			PdfStandardRectangle cropBox = page.CropBox;
			if (cropBox == null)
				cropBox = page.MediaBox;

			// Each flag on the image decoder context is set by the presence of an option key; the
			// values in the dictionary are never read.
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(ServerInfo.FreeNetwork(28609));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(ServerInfo.FreeNetwork(1828));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(ServerInfo.FreeNetwork(28642));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(ServerInfo.FreeNetwork(28679));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(ServerInfo.FreeNetwork(28704));
			imageDecoderContext.Force32BitImages = options.ContainsKey(ServerInfo.FreeNetwork(28743));

			// Contents can be an array of streams or a single stream. Any other value leaves
			// contents null, so nothing is parsed, but annotations are still drawn.
			PdfCosArray pageContentsArray = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream contents = null;

			if (pageContentsArray != null)
			{
				// The streams are joined into one new block stream, with fixed bytes written
				// before and after the joined data.
				contents = new PdfBlockStream();
				contents.WriteByte(113);
				contents.WriteByte(10);

				for (int i = 0; i < pageContentsArray.Length; i++)
				{
					// Checked between streams so a stop during a long join returns before parsing
					// starts.
					if (stopRequested)
						return;

					PdfCosStream pageContents = pageContentsArray[i] as PdfCosStream;
					if (pageContents != null)
					{
						// A separator byte follows each piece so the last token of one stream and
						// the first token of the next do not run together. Array entries that are
						// not streams are skipped.
						pageContents.DecodedStream.WriteTo(contents);
						contents.WriteByte(32);
					}
				}
				contents.WriteByte(81);
				contents.WriteByte(10);
				PdfPageRenderer.CopyClient(contents, cropBox);
			}
			else
			{
				// For a single stream, one byte is appended to its decoded stream itself rather
				// than to a copy made here.
				PdfCosStream pageContentsStream = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (pageContentsStream != null)
				{
					contents = pageContentsStream.DecodedStream;
					contents.WriteByte(10);
					PdfPageRenderer.CopyClient(contents, cropBox);
				}
			}

			if (stopRequested)
				return;

            // Example: RenderThreadCount 0, not a viewer context and a non-FileList target gives
            // concurrentRendering false and threadCount 1.
            concurrentRendering = settings.IsViewerContext || (settings.RenderThreadCount > 0 || target is FileList);
            threadCount = settings.RenderThreadCount;
            if (threadCount == 0)
                threadCount = 1;

            try
            {
				// This parser is built even when contents is null, because the annotation loop
				// below uses its CheckDeployment for optional content.
				SelectionQueue renderer = new SelectionQueue(objectCache, pageIndex, renderingErrors, workBuffer, settings.LayerRenderTarget, settings.ClearServer, concurrentRendering, threadCount);
                
                if (contents != null)
                {
                    // The stream was just written to, so it is rewound before parsing.
                    contents.Position = 0;

					renderer.activeCaption = fontSubstitution;
					renderer.ReplacePath = imageDecoderContext;
					renderer.Context = page;
					renderer.LoadPlugin = errorHandling;

					// Registered before parsing and removed after it, so LoadBookmark can stop it
					// while it runs.
					activeParsers.Add(renderer);
					AttachParserEvents(renderer);
					renderer.ParseContent(contents, true, true);
					// Detaching with new delegate instances works because C# delegate equality
					// compares the target object and the method.
					DetachParserEvents(renderer);
					bool removed = activeParsers.Remove(renderer);
                }

				// Annotation appearances are drawn with text, images and graphics all turned on,
				// whatever the page settings say. The previous values are restored when the
				// annotation pass ends, however it ends.
				bool prevFormText = settings.RenderText;
				bool prevFormImages = settings.RenderImages;
				bool prevFormGraphics = settings.RenderGraphics;

				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;

				try
				{
				// Annotations are drawn only when settings.Data is null.
				if (settings.Data == null)
				{
					bool optionalContentVisible;
					// A stop inside this loop returns through the finally, so the three render
					// flags are still restored; target.ChangeQueue is skipped.
					for (int i = 0; i < page.Annotations.Count; i++)
					{
						if (stopRequested)
							return;

						optionalContentVisible = true;
						// An annotation with an OC dictionary is drawn only if the parser finds it
						// visible for the current layer target; one without OC is always a
						// candidate.
						PdfCosDictionary ocDict = page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (ocDict != null)
						{
							optionalContentVisible = renderer.CheckDeployment(ocDict, settings.LayerRenderTarget);
						}

						if (optionalContentVisible)
						{
							// Widgets are gated by their Visibility and RenderFormFields. Every
							// other type is gated by RenderAnnotations and its Hidden and
							// Invisible flags.
							if (page.Annotations[i].Type == PdfAnnotationType.Widget)
							{
								if ((page.Annotations[i] as PdfFieldWidget).Visibility != PdfFieldWidgetVisibility.Hidden)
								{
									if (settings.RenderFormFields)
										RenderAnnotation(page.Annotations[i], -1);
								}
							}
							else
							{
								if (settings.RenderAnnotations)
								{
									if (!page.Annotations[i].Hidden && !page.Annotations[i].Invisible)
										RenderAnnotation(page.Annotations[i], -1);
								}
							}
						}
					}
				}
				}
				finally
				{
					settings.RenderText = prevFormText;
					settings.RenderImages = prevFormImages;
					settings.RenderGraphics = prevFormGraphics;
				}

				// Reached only when parsing and the annotation pass finish without an exception or
				// a stop.
				target.ChangeQueue();
            }
            catch (PdfInvalidPageContentException)
            {
                // Content errors are rethrown under IgnoreErrors or ThrowExceptionForAnyErrors and
                // swallowed silently under any other mode. The catch order matters: the two
                // specific types must come before Exception.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.IgnoreErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                // Data errors are rethrown only under ThrowExceptionForAnyErrors; otherwise they
                // are dropped without being recorded.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception err)
            {
                // Any other exception is either rethrown or recorded as a GenericError with this
                // page index, and rendering of the page ends there.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

				PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, err.Message);
				renderingErrors.Add(renderingError);
            }
        }

		/// <summary>
		/// Sets up the same cached fields and image flags as RenderPageContent for a single
		/// annotation, then draws it. Error handling follows the same three rules.
		/// </summary>
		internal void DisableBuilder(PdfAnnotation annotation, TreeNodeAttribute target, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> options, int checkState)
        {
            layerRenderTarget = settings.LayerRenderTarget;
			settingsDictionary = settings.ClearServer;
			fontSubstitution = settings.FontSubstitution;
			objectCache = settings.ChangeQueue;
            useNextGenEngine = options.ContainsKey(ServerInfo.FreeNetwork(1828));
			errorHandling = settings.ErrorHandling;

			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(ServerInfo.FreeNetwork(28609));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(ServerInfo.FreeNetwork(1828));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(ServerInfo.FreeNetwork(28642));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(ServerInfo.FreeNetwork(28679));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(ServerInfo.FreeNetwork(28704));
			imageDecoderContext.Force32BitImages = options.ContainsKey(ServerInfo.FreeNetwork(28743));

			if (stopRequested)
				return;

            concurrentRendering = settings.IsViewerContext || (settings.RenderThreadCount > 0 || target is FileList);
            threadCount = settings.RenderThreadCount;
            if (threadCount == 0)
                threadCount = 1;

            try
            {
				SelectionQueue renderer = new SelectionQueue(objectCache, pageIndex, renderingErrors, workBuffer, settings.LayerRenderTarget, settings.ClearServer, concurrentRendering, threadCount);
				// The annotation is drawn through OnDrawForm, which reads the fields set above and
				// renderTarget.
				RenderAnnotation(annotation, checkState);
				target.ChangeQueue();
            }
            catch (PdfInvalidPageContentException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.IgnoreErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception err)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, err.Message);
				renderingErrors.Add(renderingError);
            }
        }

        /// <summary>
        /// Chooses the appearance stream, builds one if the annotation has none, and maps its BBox
        /// onto the annotation's Rect before drawing it as a form.
        /// </summary>
        private void RenderAnnotation(PdfAnnotation annotation, int checkState)
        {
            PdfCosStream visualStream = null;
            PdfCheckWidget widget = annotation as PdfCheckWidget;
            if (widget != null)
            {
                // checkState -1 uses widget.Checked, 1 forces the checked appearance, and any
                // other value, such as 0, uses the unchecked appearance.
                PdfAnnotationAppearance appearance = (checkState == -1 ? widget.Checked : checkState == 1) ? widget.CheckedStateNormalAppearance : widget.UncheckedStateNormalAppearance;
                if (appearance != null)
                    visualStream = appearance.CosDictionary as PdfCosStream;
            }
            else if (annotation.NormalAppearance != null)
				visualStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;

            // An appearance is generated only for non-check widgets with a positive-sized visual
            // rectangle. A check widget with no appearance is never drawn.
            if (visualStream == null && widget == null)
            {
                if (annotation.VisualRectangle != null)
                {
                    PdfVisualRectangle visualRectg = annotation.VisualRectangle;
                    if (visualRectg.Width > 0)
                    {
                        if (visualRectg.Height > 0)
                        {
                            annotation.CreateAppearance(true);
                            if (annotation.NormalAppearance != null)
                                visualStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                        }
                    }
                }
            }

            if (visualStream != null)
            {
                PdfCosArray rectCooldArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rectCooldArray != null)
                {
                    double rectArrayValueX1 = rectCooldArray.GetElementAsNumber(0);
                    double rectArrayValueY1 = rectCooldArray.GetElementAsNumber(1);
                    double rectArrayValueX2 = rectCooldArray.GetElementAsNumber(2);
                    double rectArrayValueY2 = rectCooldArray.GetElementAsNumber(3);

                    // Rect corners may come in any order, so each axis is sorted. Example: [100,
                    // 200, 50, 150] becomes x 50..100 and y 150..200, giving 50 × 50.
                    if (rectArrayValueX2 < rectArrayValueX1)
                    {
                        double temp = rectArrayValueX2;
                        rectArrayValueX2 = rectArrayValueX1;
                        rectArrayValueX1 = temp;
                    }
                    if (rectArrayValueY2 < rectArrayValueY1)
                    {
                        double temp = rectArrayValueY2;
                        rectArrayValueY2 = rectArrayValueY1;
                        rectArrayValueY1 = temp;
                    }

                    double widthRect = rectArrayValueX2 - rectArrayValueX1;
                    double heightRect = rectArrayValueY2 - rectArrayValueY1;

                    PdfCosArray visualBBoxArray = visualStream[PdfNames.BBox] as PdfCosArray;
                    // A zero-sized rect, a rect 65535 or more wide or tall, or a missing BBox
                    // leaves the annotation undrawn.
                    if (visualBBoxArray != null && widthRect != 0 && heightRect != 0 && widthRect < 65535 && heightRect < 65535)
                    {
                        double[] visualBBox = new double[4]{visualBBoxArray.GetElementAsNumber(0), visualBBoxArray.GetElementAsNumber(1), 
                                                      visualBBoxArray.GetElementAsNumber(2), visualBBoxArray.GetElementAsNumber(3)};
                        // BBox corners are sorted the same way as the Rect corners.
                        if (visualBBox[2] < visualBBox[0])
                        {
                            double temp = visualBBox[2];
                            visualBBox[2] = visualBBox[0];
                            visualBBox[0] = temp;
                        }
                        if (visualBBox[3] < visualBBox[1])
                        {
                            double temp = visualBBox[3];
                            visualBBox[3] = visualBBox[1];
                            visualBBox[1] = temp;
                        }


                        PdfCosArray visualMatrixArray = visualStream[PdfNames.Matrix] as PdfCosArray;
                        // Without a Matrix entry, a new PdfMatrix is used.
                        PdfMatrix visualMatrix = (visualMatrixArray != null) ? DirectoryOptions.DisablePage(visualMatrixArray) : new PdfMatrix();

                        // visualBBox is handed to DirectoryOptions.ListResource with the
                        // appearance matrix, and whatever the array holds afterward sets the scale
                        // below.
                        DirectoryOptions.ListResource(visualMatrix, visualBBox);

                        // A zero-width box gives a scale of 0 instead of dividing by zero.
                        // Example: rect width 50 over box 0..100 gives scaleX 0.5.
                        double scaleX = visualBBox[2] == visualBBox[0] ? 0 : widthRect / (visualBBox[2] - visualBBox[0]);
                        double scaleY = visualBBox[3] == visualBBox[1] ? 0 : heightRect / (visualBBox[3] - visualBBox[1]);

                        // Moves the box's lower-left corner onto the rect's. Continuing the
                        // example, rect x1 50 and box x 0 give translateX = 50 - 0 × 0.5 = 50.
                        double translateX = rectArrayValueX1 - visualBBox[0] * scaleX;
                        double translateY = rectArrayValueY1 - visualBBox[1] * scaleY;

                        PdfRenderingGraphicsState newState = new PdfRenderingGraphicsState();
                        // The new state starts fresh rather than from any page state, so the
                        // annotation is placed only by this scale and offset.
                        newState.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, translateX, translateY);

						OnDrawForm(visualStream, newState, false);
                    }
                }
            }
        }

        /// <summary>
        /// Routes each parser event to its handler. Every parser gets the same handlers, which is
        /// how nested forms and patterns draw into the same target.
        /// </summary>
        private void AttachParserEvents(SelectionQueue parser)
        {
            parser.pathCollection += new ActivatorCollection(OnSaveGraphicsState);
            parser.propStoreDisposed += new XmlFileContext(OnRestoreGraphicsState);

            parser.rootNames += new StreamContext(OnGraphicsStateChanged);

            parser.lastFont += new WindowType(OnStrokePath);
            parser.parentUserData += new PluginEventArgs(OnFillPath);
            parser.queryInitialized += new PaneScope(OnFillStrokePath);
            parser.pathPosition += new AssistantList(OnClipPath);
            parser.lockHeader += new DatabaseCollection(OnPaintShading);
            parser.idAvailable += new EmulatorCollection(OnApplySoftMask);
			parser.cancelPosition += new OutlineCollection(OnDrawImage);
			parser.cancelLength += new OutlineCollection(OnDrawInlineImage);
			parser.address += new ActivatorStream(OnDrawForm);

			parser.syncObjectCount += new File(OnSetPattern);
			parser.firstFont += new DiskService(OnDrawText);

        }

		/// <summary>
		/// Must remove exactly the handlers that AttachParserEvents added, or a finished parser
		/// would keep references to this instance.
		/// </summary>
		private void DetachParserEvents(SelectionQueue parser)
        {
            parser.pathCollection -= new ActivatorCollection(OnSaveGraphicsState);
            parser.propStoreDisposed -= new XmlFileContext(OnRestoreGraphicsState);

            parser.rootNames -= new StreamContext(OnGraphicsStateChanged);

            parser.lastFont -= new WindowType(OnStrokePath);
            parser.parentUserData -= new PluginEventArgs(OnFillPath);
            parser.queryInitialized -= new PaneScope(OnFillStrokePath);
            parser.pathPosition -= new AssistantList(OnClipPath);
            parser.lockHeader -= new DatabaseCollection(OnPaintShading);
            parser.idAvailable -= new EmulatorCollection(OnApplySoftMask);
			parser.cancelPosition -= new OutlineCollection(OnDrawImage);
			parser.cancelLength -= new OutlineCollection(OnDrawInlineImage);
			parser.address -= new ActivatorStream(OnDrawForm);

			parser.syncObjectCount -= new File(OnSetPattern);
			parser.firstFont -= new DiskService(OnDrawText);
        }

        /// <summary>
        /// The three state handlers forward save, restore and state-change events to the render
        /// target unchanged.
        /// </summary>
        private void OnSaveGraphicsState(PdfRenderingGraphicsState state)
        {
            renderTarget.ConnectConnection(state);
        }

        private void OnRestoreGraphicsState(PdfRenderingGraphicsState state)
        {
            renderTarget.HideStream(state);
        }

        private void OnGraphicsStateChanged(PdfRenderingGraphicsState state)
        {
            renderTarget.PublishOptions(state);
        }

        private void OnStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
        {
            // With no stroke colour space, nothing is drawn. Pattern strokes are drawn only when a
            // pattern is set; otherwise they are handed to CopyClient with the flag.
            if (state.StrokeColorSpace != null)
            {
                // A pattern stroke is bracketed by a save and restore, with ClipDepth lowered by
                // one just before the restore. It paints the pattern's shading if it has one, and
                // otherwise the tile through pageMatrix.
                if (state.StrokeColorSpace.Type == PdfColorSpaceType.PdfPatternColorSpaceType && state.StrokePattern != null)
                {
                    if (state.StrokePattern.Shading != null)
                    {
                        renderTarget.ConnectConnection(state);
                        renderTarget.DeployForm(path, state);
						renderTarget.OrderActivity(state.StrokePattern.Shading, state, false, true);
						state.ClipDepth = state.ClipDepth - 1;
                        renderTarget.HideStream(state);
                    }
                    else
                    {
                        renderTarget.ConnectConnection(state);
                        renderTarget.DeployForm(path, state);
                        renderTarget.CopyPartition(path, state, pageMatrix, true);
						state.ClipDepth = state.ClipDepth - 1;
                        renderTarget.HideStream(state);
                    }
                }
                else
                    renderTarget.CopyClient(path, state, flag);
            }
        }

		/// <summary>
		/// Mirrors OnStrokePath for fills, using CloneVector with the fill mode. The flag is passed
		/// on both to the pattern paint and to ExtractAssembly.
		/// </summary>
		private void OnFillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
            if (state.FillColorSpace != null)
            {
                if (state.FillColorSpace.Type == PdfColorSpaceType.PdfPatternColorSpaceType && state.FillPattern != null)
                {
                    if (state.FillPattern.Shading != null)
                    {
                        renderTarget.ConnectConnection(state);
                        renderTarget.CloneVector(path, state, fillMode, flag);
						renderTarget.OrderActivity(state.FillPattern.Shading, state, flag, false);
						state.ClipDepth = state.ClipDepth - 1;
                        renderTarget.HideStream(state);
                    }
                    else
                    {
                        renderTarget.ConnectConnection(state);
                        renderTarget.CloneVector(path, state, fillMode, flag);
                        renderTarget.CopyPartition(path, state, pageMatrix, flag);
						state.ClipDepth = state.ClipDepth - 1;
                        renderTarget.HideStream(state);
                    }
                }
                else
                    renderTarget.ExtractAssembly(path, state, fillMode, flag);
            }
        }

        /// <summary>
        /// Fills first and then strokes, so the stroke is drawn over the fill.
        /// </summary>
        private void OnFillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
            OnFillPath(path, state, fillMode, flag);

            // A zero line width sets the miter limit to 0 only for the stroke. The old value is
            // restored afterward so later operators see the state unchanged.
            double prevMiterLimit = state.MiterLimit;
            if (state.LineWidth == 0)
                state.MiterLimit = 0;
            OnStrokePath(path, state, flag);
            if (state.LineWidth == 0)
                state.MiterLimit = prevMiterLimit;
        }

        /// <summary>
        /// The path gets ConnectConnection before it is passed as a clip, and that call changes the
        /// caller's path object.
        /// </summary>
        private void OnClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
			path.ConnectConnection();
			renderTarget.CloneVector(path, state, fillMode, flag);
        }

		/// <summary>
		/// Standalone shading paints pass true and false, where the pattern paths pass the fill
		/// flag or false and true.
		/// </summary>
		private void OnPaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
        {
			renderTarget.OrderActivity(shading, state, true, false);
        }

        private void OnDrawImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            renderTarget.SortPath(image, state);
        }

        private void OnDrawInlineImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            renderTarget.ExtractPath(image, state);
        }

        /// <summary>
        /// Draws a form XObject: combines its Matrix with the current CTM, clips to its BBox,
        /// parses its content with a nested parser on a copied state, and wraps it in a
        /// transparency group if it has one. Forms without a BBox are not drawn.
        /// </summary>
        private void OnDrawForm(PdfCosStream formStream, PdfRenderingGraphicsState state, bool flag)
        {
            // A copy of the CTM, so the caller's matrix is not changed when the form matrix is
            // multiplied in.
            PdfMatrix tempMtx = new PdfMatrix(state.CTM);

			PdfFormXObject xObject = new PdfFormXObject(formStream);
            PdfMatrix formMatrix = xObject.Matrix;
            if (formMatrix != null)
                tempMtx.Multiply(formMatrix, false);

			// The form runs on a copy of the caller's state. Changes made inside the form do not
			// flow back, except through the render target.
			PdfRenderingGraphicsState newState = new PdfRenderingGraphicsState(state);

			newState.ExtractMemory = true;
            newState.CTM = tempMtx;
            newState.EditEmulator = ServerInfo.FreeNetwork(28776);

			PdfCosArray bbox = formStream[PdfNames.BBox] as PdfCosArray;
            if (bbox != null)
            {
                double[] bbArr = MenuItemQueue.FreeNetwork(bbox);
                // A BBox of exactly [32768, 32768, -32768, -32768] makes the form return without
                // drawing.
                if (bbArr.Length >= 4 && bbArr[0] == 32768 && bbArr[1] == 32768 && bbArr[2] == -32768 && bbArr[3] == -32768)
                    return;

                if (bbArr.Length >= 4)
                {
					ExtensibleGraphicPath bboxPath = new ActionTable(bbArr);
                    // On the non-next-gen path, the box is transformed by the form CTM when a
                    // blend mode or soft mask is active, or when a Normal-blend form has a group.
                    if (state.BlendMode != PdfBlendMode.Normal || state.RebuildDirectory != null)
                    {
                        if (!useNextGenEngine)
							DirectoryOptions.ListResource(tempMtx, bbArr);
                    }
					PdfTransparencyGroup transparencyGroup = xObject.TransparencyGroup as PdfTransparencyGroup;
					if (transparencyGroup != null)
					{
						if (state.BlendMode == PdfBlendMode.Normal && !useNextGenEngine)
							DirectoryOptions.ListResource(tempMtx, bbArr);

						// Starts the group on the new state. The matching EndTransparencyGroup
						// below receives the caller's state.
						BeginTransparencyGroup(bbArr, newState, transparencyGroup);
					}

                    // Save, clip, parse, restore: the BBox clip applies only to this form's
                    // content.
                    OnSaveGraphicsState(newState);
                    tempMtx = newState.CTM;
    
                    OnClipPath(bboxPath, newState, PdfFillMode.Nonzero, false);

					// This nested parser inherits the copied state and all cached settings, so
					// resources and error handling match the outer parser.
					SelectionQueue renderer = new SelectionQueue(newState, objectCache, pageIndex, renderingErrors, workBuffer, layerRenderTarget, settingsDictionary, concurrentRendering, threadCount);

					renderer.LoadPlugin = errorHandling;
					renderer.activeCaption = fontSubstitution;

					renderer.Context = new PdfFormXObject(formStream);
					renderer.ReplacePath = imageDecoderContext;

					// Registered while it runs so LoadBookmark can stop it.
					activeParsers.Add(renderer);
					AttachParserEvents(renderer);
					// Only content errors are handled here, under the same rule as the page. Any
					// other exception leaves this method and reaches the outer render method's
					// handler.
					try
					{
						renderer.ParseContent(formStream.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						if (errorHandling == PdfRenderingErrorHandling.IgnoreErrors || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							throw;
					}
					// Called after parsing even when a content error was swallowed, so the parser
					// can close anything left open.
					renderer.HandleEndParsing();
					DetachParserEvents(renderer);
					bool removed = activeParsers.Remove(renderer);
					OnRestoreGraphicsState(newState);

					if (transparencyGroup != null)
						EndTransparencyGroup(state, transparencyGroup);
                }
            }
        }

		/// <summary>
		/// Applies the soft mask if there is one: declares the mask area, draws the mask form on a
		/// neutral state, and finishes the mask. InsertContext is called whether or not there is a
		/// mask.
		/// </summary>
		private void OnApplySoftMask(PdfRenderingGraphicsState state)
        {
			if (state.RebuildDirectory != null)
			{
				double[] bbArr = MenuItemQueue.FreeNetwork(state.RebuildDirectory.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				// The mask matrix is the CTM combined with the mask form's own Matrix. curMtx
				// keeps the CTM so it can be put back after DetachDirectory.
				PdfMatrix maskMatrix = new PdfMatrix(state.CTM);
				PdfMatrix curMtx = state.CTM;

                if (state.RebuildDirectory.Mask.Matrix != null)
                    maskMatrix.Multiply(state.RebuildDirectory.Mask.Matrix, false);

                // Without the next-gen engine, the mask box is transformed to device space on the
                // CPU by the mask matrix and then pageMatrix. With it, the CTM is temporarily
                // swapped for the mask matrix instead.
                if (!useNextGenEngine)
                {
                    DirectoryOptions.ListResource(maskMatrix, bbArr);
                    DirectoryOptions.ListResource(pageMatrix, bbArr);
                }
                else
                    state.CTM = maskMatrix;

                renderTarget.DetachDirectory(bbArr, state);
                state.CTM = curMtx;

				// The mask content is drawn with no mask, Normal blend and full alpha, so it does
				// not apply itself again and is not faded by the outer state.
				PdfRenderingGraphicsState orgState = new PdfRenderingGraphicsState(state);
                orgState.RebuildDirectory = null;
                orgState.BlendMode = PdfBlendMode.Normal;
                orgState.FillAlpha = 1;
                orgState.StrokeAlpha = 1;

				// The mask's TransparencyGroup is cleared only for the OnDrawForm call and put
				// back right after it.
				PdfGroupXObject origGroup = state.RebuildDirectory.Mask.TransparencyGroup;
				state.RebuildDirectory.Mask.TransparencyGroup = null;

				OnDrawForm(state.RebuildDirectory.Mask.CosDictionary as PdfCosStream, orgState, false);
				state.RebuildDirectory.Mask.TransparencyGroup = origGroup;

				renderTarget.LoadBookmark(state);
			}
            renderTarget.InsertContext(state);
        }

		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            renderTarget.IncreaseConnection(pattern, state);
        }

		private void EndPattern(GraphicPattern pattern)
        {
            renderTarget.RebuildEmulator(pattern);
        }

        /// <summary>
        /// Handles only tiling patterns, where PatternType is 1 or absent. Any other type returns
        /// without changing the state. It renders the tile content between BeginPattern and
        /// EndPattern and stores the pattern as the stroke or fill pattern.
        /// </summary>
        private void OnSetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				PdfTilingPattern tilingPattern = null;
				// A PaintType of 1, or none, makes a coloured tiling pattern. Any other value
				// makes an uncoloured one.
				int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

				if (paintType == 1)
					tilingPattern = new PdfColoredTilingPattern(1, 1);
				else
					tilingPattern = new PdfUncoloredTilingPattern(1, 1);

                tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

				GraphicPattern gp = new GraphicPattern();
                // A missing XStep or YStep becomes 0.
                gp.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                gp.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

                // Identity by default. A Matrix array replaces it, and its first six values build
                // the pattern matrix.
                double[] matrix = new double[] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray tempArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
                if (tempArray != null)
                    matrix = MenuItemQueue.FreeNetwork(tempArray);

                gp.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

				PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();
				patternState.CTM = new PdfMatrix(gp.Matrix);


                PdfCosArray pbboxArr = patternDictionary[PdfNames.BBox] as PdfCosArray;
				PdfPatternColorSpace cs;
				double[] color;

                // Tile content is parsed only when BBox has at least four values. The pattern is
                // still assigned to the state below without it.
                if (pbboxArr != null)
                {
                    double[] pbb = MenuItemQueue.FreeNetwork(pbboxArr);
                    if (pbb.Length >= 4)
                    {
                        gp.Bbox = pbb;
                        BeginPattern(gp, patternState);

						// Uses AllContent regardless of the page's layer target, and is not added
						// to activeParsers, so LoadBookmark does not stop it directly.
						SelectionQueue renderer = new SelectionQueue(patternState, objectCache, pageIndex, renderingErrors, workBuffer, PdfLayerRenderTarget.AllContent, settingsDictionary, concurrentRendering, threadCount);

                        renderer.Context = tilingPattern.PatternContainer;
						renderer.ReplacePath = imageDecoderContext;
						renderer.LoadPlugin = errorHandling;

						AttachParserEvents(renderer);
						renderer.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
						DetachParserEvents(renderer);
                        
                        EndPattern(gp);
                    }
                }

                // set the color
                if (isStroke)
                {
                    color = state.StrokeColor;
                    state.StrokePattern = gp;
                    cs = state.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    color = state.FillColor;
                    state.FillPattern = gp;
                    cs = state.FillColorSpace as PdfPatternColorSpace;
                }
                
                // For PaintType 2, the current colour components are converted to RGB through the
                // base colour space named as the second entry of the pattern colour space array.
                // Only three names are matched; anything else leaves ArgbFill unset.
                if (paintType == 2)
                {
					PdfColorSpace undercs = null;
					PdfCosArray array = cs.CosObject as PdfCosArray;
					if (array != null && array.Length > 1)
					{
						if (array[1] is PdfCosName)
						{
							string colorSpaceName = (array[1] as PdfCosName).Value;
							if (colorSpaceName == ServerInfo.FreeNetwork(811))
								undercs = new PdfRgbColorSpace();
							else if (colorSpaceName == ServerInfo.FreeNetwork(832))
								undercs = new PdfCmykColorSpace();
							else if (colorSpaceName == ServerInfo.FreeNetwork(855))
								undercs = new PdfGrayColorSpace();
							if (undercs != null)
							{
								byte[] rgb = new byte[3];
								undercs.ConvertToRgb(color, 0, rgb, 0);
								// Packs opaque ARGB: -16777216 fills the top byte. Example: RGB
								// (10, 20, 30) gives -16777216 + 655360 + 5120 + 30 = -16116706.
								gp.ArgbFill = (-16777216) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
							}
						}
					}
                }
            }
        }

        /// <summary>
        /// Builds one path from the vector outlines of every glyph in the shown run, then fills,
        /// strokes or clips it according to the text rendering mode. One font case is routed to
        /// DrawType3Text instead.
        /// </summary>
        private void OnDrawText(PdfRenderingGraphicsState state)
        {
            if (state.DeployDialog.ClearServer.PublishOptions.LoadGroup == ContextAttribute.valuesList)
                DrawType3Text(state);
            else
            {
                PdfMatrix mtx = null;
            
                // glyphPath is shared, so it is reset first.
                glyphPath.DeployForm();

				int indx = 0;
                for (int i = 0; i < state.ShowContext.Count; i++)
                {
                    // Each glyph gets the base text matrix with its translation replaced by the
                    // glyph's own position.
                    mtx = new PdfMatrix(state.FreeDialog);
                    mtx.TX = state.ShowContext[i].X;
                    mtx.TY = state.ShowContext[i].Y;

                    if (state.ShowContext[i].VectorGlyph != null)
                    {
                        for (int j = 0; j < state.ShowContext[i].VectorGlyph.FreeNetwork.Count; j++)
                        {
                            glyphPath.CopyPartition(mtx.TX, mtx.TY);

							// The point count is read before each piece is appended, and that
							// value goes to PublishOptions with the glyph matrix.
							indx = glyphPath.PointsCount;
                            glyphPath.QuoteClient(state.ShowContext[i].VectorGlyph.FreeNetwork[j]);
                            glyphPath.PublishOptions(mtx, indx);
                            glyphPath.ConnectConnection();
                        }
                    }
                }
    
                // Runs once after all glyphs are added, before the path is drawn or clipped.
                glyphPath.ExtractPath();

                // The AddClip mode only collects outlines into state.ExtractDatabase. The next
                // text call in any other mode first applies that collected clip and clears it.
                if (state.TextRenderingMode != PdfTextRenderingMode.AddClip)
                {
                    if (state.ExtractDatabase != null)
                    {
                        OnClipPath(state.ExtractDatabase, state, PdfFillMode.Nonzero, false);
                        state.ExtractDatabase = null;
                    }
                }
                switch (state.TextRenderingMode)
                {
                    case PdfTextRenderingMode.Fill:
                        OnFillPath(glyphPath, state, PdfFillMode.Nonzero, true);
                        break;
                    case PdfTextRenderingMode.Stroke:
                        OnStrokePath(glyphPath, state, true);
                        break;
                    case PdfTextRenderingMode.FillStroke:
                        OnFillPath(glyphPath, state, PdfFillMode.Nonzero, true);
                        OnStrokePath(glyphPath, state, true);
                        break;
                    case PdfTextRenderingMode.FillAddClip:
                        OnFillPath(glyphPath, state, PdfFillMode.Nonzero, true);
                        OnClipPath(glyphPath, state, PdfFillMode.Nonzero, true);
                        break;
                    case PdfTextRenderingMode.StrokeAddClip:
                        OnStrokePath(glyphPath, state, true);
                        OnClipPath(glyphPath, state, PdfFillMode.Nonzero, true);
                        break;
                    case PdfTextRenderingMode.FillStrokeAddClip:
                        OnFillPath(glyphPath, state, PdfFillMode.Nonzero, true);
                        OnStrokePath(glyphPath, state, true);
                        OnClipPath(glyphPath, state, PdfFillMode.Nonzero, true);
                        break;
                    // The collected clip is built as a copy, because glyphPath is reset on the
                    // next call. Mode values with no case here draw nothing.
                    case PdfTextRenderingMode.AddClip:
						if (state.ExtractDatabase != null)
							state.ExtractDatabase.QuoteClient(glyphPath);
                        else
                            state.ExtractDatabase = new ExtensibleGraphicPath((GraphicPath)glyphPath);
                        break;
                }
            }
        }

        /// <summary>
        /// Draws each glyph whose stream the font returns as a small form XObject through
        /// OnDrawForm, placed by the glyph's position and the font's matrix.
        /// </summary>
        private void DrawType3Text(PdfRenderingGraphicsState state)
        {
            PdfMatrix mtx = null;
            EmulatorService dal = (state.DeployDialog.ClearServer.PublishOptions as EmulatorService);

            // A font without Resources gets the page's Resources written into its own dictionary,
            // and that change stays after this call.
            if (state.FontDictionary[PdfNames.Resources] == null)
                state.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];

            PdfRenderingGraphicsState newState = new PdfRenderingGraphicsState(state);

            // Glyph content is stroked in the fill colour, so strokes inside the glyph match the
            // fill.
            newState.StrokeColor = state.FillColor;
            newState.StrokeColorSpace = state.FillColorSpace;

            double[] metrics = new double[3];

			int i = 0;
			while (i < newState.ShowContext.Count)
            {
                mtx = new PdfMatrix(newState.FreeDialog);
                mtx.TX = newState.ShowContext[i].X;
                mtx.TY = newState.ShowContext[i].Y;
                // The CTM is rebuilt from the outer CTM for each glyph. Without that, the glyph
                // offsets would build up across the loop.
                newState.CTM.UpdateFrom(state.CTM);
                newState.CTM.Multiply(mtx);

				PdfMatrix ctm = dal.UnregisterControl;
				PdfStream glyph = dal.UpdateDockingPane(newState.ShowContext[i].GlyphIndex);

				// Glyphs with no stream are skipped, but i still advances.
				if (glyph != null)
				{
					newState.DeployDialog.DisposeStream(newState.ShowContext[i].GlyphIndex, metrics);
					// A zero metric is replaced with 10. The BBox is then ±10 times the metric, so
					// 0 becomes 10 and gives [-100, -100, 100, 100].
					if (metrics[2] == 0)
						metrics[2] = 10;

					glyph.Position = 0;
					byte[] glyphBuffer = new byte[glyph.Length];
					int bytesRead = glyph.Read(glyphBuffer, 0, glyphBuffer.Length);

					PdfCosStream cosStreamGlyph = new PdfCosStream();
					cosStreamGlyph.Stream = glyphBuffer;
					PdfCosArray bbarr = new PdfCosArray();
					bbarr.Add(new PdfCosNumber(-metrics[2] * 10));
					bbarr.Add(new PdfCosNumber(-metrics[2] * 10));
					bbarr.Add(new PdfCosNumber(metrics[2] * 10));
					bbarr.Add(new PdfCosNumber(metrics[2] * 10));

					cosStreamGlyph[PdfNames.BBox] = bbarr;
					PdfCosArray matrix = new PdfCosArray();
					matrix.Add(new PdfCosNumber(ctm.M11));
					matrix.Add(new PdfCosNumber(ctm.M12));
					matrix.Add(new PdfCosNumber(ctm.M21));
					matrix.Add(new PdfCosNumber(ctm.M22));
					matrix.Add(new PdfCosNumber(ctm.TX));
					matrix.Add(new PdfCosNumber(ctm.TY));

					cosStreamGlyph[PdfNames.Matrix] = matrix;
					cosStreamGlyph[PdfNames.Resources] = newState.FontDictionary[PdfNames.Resources];
					// The built stream carries the font matrix as its Matrix, so OnDrawForm
					// multiplies it into the per-glyph CTM.
					OnDrawForm(cosStreamGlyph, newState, true);
				}
				i++;
            }
        }

        /// <summary>
        /// Copies the box so the form-space box and a copy transformed by pageMatrix can both be
        /// given to the target.
        /// </summary>
        private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
			double[] transformedBbox = new double[bbox.Length];
			Array.Copy(bbox, transformedBbox, bbox.Length);

			DirectoryOptions.ListResource(pageMatrix, transformedBbox);
			renderTarget.DisableBuilder(bbox, transformedBbox, state, group);
        }

		/// <summary>
		/// Receives the state from outside the form, not the form's own copied state.
		/// </summary>
		private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            renderTarget.PublishBitmap(state, group);
        }
    }
}
