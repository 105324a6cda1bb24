/*
 * Renders one PDF page, or a single annotation, onto a PaneSettings surface by running
 * StoreInvoker parsers over content streams and turning their events into surface calls.
 * RenderPage and RenderAnnotation build pageMatrix, then pass control to RenderPageContent or
 * RenderAnnotationContent, which copy settings into fields, set up a PdfImageDecoderContext and
 * start parsing. Each parser is wired to the same fourteen handlers through AttachEvents. Form
 * XObjects, soft masks, tiling patterns and glyph procedures each start a nested parser that
 * shares those handlers, the byte buffer, the error list and the resource cache. Stop sets a flag
 * that is checked between steps and forwards the stop to the parsers listed in activeParsers.
 */
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Holds per-render state in fields, so one instance serves one render at a time. The fields
	/// set by RenderPageContent or RenderAnnotationContent are read later by the nested-parser
	/// handlers.
	/// </summary>
	internal class PdfWinRenderingSurfaceRenderer
	{
		/// <summary>
		/// Set from the option keys. When it is true, the form, soft-mask and transparency-group
		/// paths skip transforming bounds with StubHelper.OrderProject, and the soft-mask path
		/// swaps the CTM instead.
		/// </summary>
		private bool alternateEngine;

		/// <summary>
		/// A single glyph path reused by every OnDrawText call. Its contents from one text
		/// operation are replaced at the start of the next.
		/// </summary>
		private MivaFen.Rendering.Core.ExtensibleGraphicPath textPath;

		private PdfPage page;

		private int pageIndex;

		/// <summary>
		/// Only the constructor and Stop assign this flag, so once Stop has run, this instance does
		/// not render again.
		/// </summary>
		private bool stopRequested;

		/// <summary>
		/// A 1 MiB buffer created once and passed to every StoreInvoker this instance builds,
		/// whether for the page, a form or a pattern.
		/// </summary>
		private byte[] sharedBuffer;

		private PaneSettings surface;

		private List<PdfRenderingError> errors;

		/// <summary>
		/// Parsers registered here are the ones Stop can reach. Page and form parsers are added
		/// before parsing and removed after it, but pattern parsers are never added.
		/// </summary>
		private List<StoreInvoker> activeParsers;

		private PdfLayerRenderTarget layerRenderTarget;

		private PdfRenderingErrorHandling errorHandling;

		private PdfFontSubstitution fontSubstitution;

		private PdfImageDecoderContext imageDecoderContext;

		/// <summary>
		/// Maps page space to surface space. OnSetPattern passes it to EditPlugin, and the
		/// soft-mask and transparency-group paths use it to transform bounds.
		/// </summary>
		private PdfMatrix pageMatrix;

		private int renderThreadCount;

		private bool multiThreaded;

		private PdfCosDictionary layerConfiguration;

		private Dictionary<long, object> resourceCache;

		/// <summary>
		/// The form streams currently being drawn. It stops a form that reaches itself again,
		/// directly or through nested forms, from recursing without end.
		/// </summary>
		private HashSet<PdfCosStream> formsInProgress;

		/// <summary>
		/// The errors list belongs to the caller. Recoverable failures are appended to it as
		/// PdfRenderingError entries tagged with pageIndex.
		/// </summary>
		internal PdfWinRenderingSurfaceRenderer(PdfPage page, int pageIndex, List<PdfRenderingError> errors)
		{
			this.page = page;
			activeParsers = new List<StoreInvoker>();
			stopRequested = false;
			alternateEngine = false;
			this.pageIndex = pageIndex;
			this.errors = errors;
			sharedBuffer = new byte[1048576];
			textPath = new MivaFen.Rendering.Core.ExtensibleGraphicPath();
			formsInProgress = new HashSet<PdfCosStream>();
		}

		internal int PageIndex
		{
			get
			{
				return pageIndex;
			}
		}

		/// <summary>
		/// Builds pageMatrix from the crop box, using the media box when there is no crop box. It
		/// then applies the engine options and renders, unless Stop has already been called.
		/// </summary>
		internal void RenderPage(PdfTileRenderer tileRenderer, PaneSettings renderSurface, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			PdfStandardRectangle pdfStandardRectangle = page.CropBox;
			if (pdfStandardRectangle == null)
			{
				pdfStandardRectangle = page.MediaBox;
			}
			BoundingBox boundingBox = new BoundingBox(pdfStandardRectangle.LLX, pdfStandardRectangle.LLY, pdfStandardRectangle.URX, pdfStandardRectangle.URY);
			pdfStandardRectangle = new PdfStandardRectangle(boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);
			pageMatrix = new PdfMatrix();
			double scaleX = 1.0;
			double scaleY = 1.0;
			// Translates by (-LLX, -URY), flips y and applies the page rotation. For a crop box of
			// [0 0 612 792], the translation is (0, -792).
			pageMatrix.Translate(0.0 - pdfStandardRectangle.LLX, 0.0 - pdfStandardRectangle.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, 0.0 - scaleY), true);
			pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);
			// Either of the two option keys selects the alternate engine. The base surface bounds
			// are moved to the origin and keep their width and height. A tile renderer, if given,
			// replaces pageMatrix with its own rendering matrix.
			if (options.ContainsKey(ClientEditor.ConnectStream(27264)) || options.ContainsKey(ClientEditor.ConnectStream(27405)))
			{
				alternateEngine = true;
				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}
				if (tileRenderer != null)
				{
					pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(pdfStandardRectangle.LLX, pdfStandardRectangle.LLY, pdfStandardRectangle.URX, pdfStandardRectangle.URY, page.Rotation);
				}
			}
			// surface must be set before parsing starts, because every event handler draws through
			// this field.
			if (!stopRequested)
			{
				surface = renderSurface;
				RenderPageContent(renderSurface, width, height, settings, options);
			}
		}

		/// <summary>
		/// Like RenderPage, but pageMatrix comes from the annotation's Rect instead of the crop
		/// box. An annotation without a Rect array is skipped after surface is set.
		/// </summary>
		internal void RenderAnnotation(PdfAnnotation annotation, PaneSettings renderSurface, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
		{
			surface = renderSurface;
			PdfCosArray pdfCosArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if (pdfCosArray == null)
			{
				return;
			}
			PdfStandardRectangle pdfStandardRectangle = new PdfStandardRectangle(pdfCosArray.GetElementAsNumber(0), pdfCosArray.GetElementAsNumber(1), pdfCosArray.GetElementAsNumber(2), pdfCosArray.GetElementAsNumber(3));
			pageMatrix = new PdfMatrix();
			double scaleX = 1.0;
			double scaleY = 1.0;
			pageMatrix.Translate(0.0 - pdfStandardRectangle.LLX, 0.0 - pdfStandardRectangle.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, 0.0 - scaleY), true);
			pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);
			if (options.ContainsKey(ClientEditor.ConnectStream(27264)) || options.ContainsKey(ClientEditor.ConnectStream(27405)))
			{
				alternateEngine = true;
				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}
			}
			RenderAnnotationContent(annotation, renderSurface, width, height, settings, options, appearanceState);
		}

		/// <summary>
		/// Can be called while rendering runs. Besides setting the flag, it forwards the stop to
		/// each parser now in activeParsers.
		/// </summary>
		internal void Stop()
		{
			stopRequested = true;
			for (int i = 0; i < activeParsers.Count; i++)
			{
				activeParsers[i].Stop();
			}
		}

		/// <summary>
		/// Copies the renderer settings into fields, joins the page content into one stream and
		/// parses it with the handlers attached. It then draws the visible annotations and finishes
		/// with SortIcon.
		/// </summary>
		private void RenderPageContent(PaneSettings renderSurface, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			layerConfiguration = settings.ListCondition;
			fontSubstitution = settings.FontSubstitution;
			resourceCache = settings.ResolveToolbox;
			// Only the first of the two engine keys is checked here. This overwrites the value
			// that RenderPage set when only the second key was present.
			alternateEngine = options.ContainsKey(ClientEditor.ConnectStream(27264));
			errorHandling = settings.ErrorHandling;
			PdfStandardRectangle pdfStandardRectangle = page.CropBox;
			if (pdfStandardRectangle == null)
			{
				pdfStandardRectangle = page.MediaBox;
			}
			// Each image-decoding flag is on exactly when its option key is present. The same
			// context object is shared with every nested form and pattern parser.
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(ClientEditor.ConnectStream(27430));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(ClientEditor.ConnectStream(27264));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(ClientEditor.ConnectStream(27463));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(ClientEditor.ConnectStream(27500));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(ClientEditor.ConnectStream(27525));
			imageDecoderContext.Force32BitImages = options.ContainsKey(ClientEditor.ConnectStream(27564));
			// When Contents is an array, its streams are joined into one new stream. Entries that
			// are not streams are skipped.
			PdfCosArray pdfCosArray = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream pdfStream = null;
			if (pdfCosArray != null)
			{
				// The joined data is wrapped in the q and Q operator bytes, each followed by a
				// newline, so graphics-state changes left open in one part end with the page. A
				// space is written after each stream so that tokens at the boundary of two streams
				// do not run together.
				pdfStream = new PdfBlockStream();
				pdfStream.WriteByte(113);
				pdfStream.WriteByte(10);
				for (int i = 0; i < pdfCosArray.Length; i++)
				{
					if (stopRequested)
					{
						return;
					}
					PdfCosStream pdfCosStream = pdfCosArray[i] as PdfCosStream;
					if (pdfCosStream != null)
					{
						pdfCosStream.DecodedStream.WriteTo(pdfStream);
						pdfStream.WriteByte(32);
					}
				}
				pdfStream.WriteByte(81);
				pdfStream.WriteByte(10);
				PdfPageRenderer.BuildPage(pdfStream, pdfStandardRectangle);
			}
			else
			{
				// A single Contents stream is used as it is, with a newline appended. A page with
				// neither form keeps pdfStream null, so only annotations are drawn.
				PdfCosStream pdfCosStream2 = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (pdfCosStream2 != null)
				{
					pdfStream = pdfCosStream2.DecodedStream;
					pdfStream.WriteByte(10);
					PdfPageRenderer.BuildPage(pdfStream, pdfStandardRectangle);
				}
			}
			// A stop during stream joining returns before any parser exists. A stop inside the
			// loop also returns without a final check of the flag.
			if (stopRequested)
			{
				return;
			}
			// Parsing is threaded when the render is in viewer context, asks for threads, or
			// targets a TemplateDictionary surface. A thread count of 0 becomes 1, and a negative
			// count is passed through unchanged.
			multiThreaded = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderSurface is TemplateDictionary;
			renderThreadCount = settings.RenderThreadCount;
			if (renderThreadCount == 0)
			{
				renderThreadCount = 1;
			}
			bool renderText = settings.RenderText;
			bool renderImages = settings.RenderImages;
			bool renderGraphics = settings.RenderGraphics;
			try
			{
				// This parser is created even when there is no content stream. The annotation loop
				// below still needs it for DisconnectActivator.
				StoreInvoker contentParser = new StoreInvoker(resourceCache, pageIndex, errors, sharedBuffer, settings.LayerRenderTarget, settings.ListCondition, multiThreaded, renderThreadCount);
				if (pdfStream != null)
				{
					pdfStream.Position = 0L;
					contentParser.filterCollection = fontSubstitution;
					contentParser.JoinPage = imageDecoderContext;
					contentParser.Context = page;
					contentParser.AllocateVector = errorHandling;
					// The parser is registered before parsing so that Stop can reach it while
					// ParseContent runs. It is deregistered afterward.
					activeParsers.Add(contentParser);
					AttachEvents(contentParser);
					contentParser.ParseContent(pdfStream, true, true);
					DetachEvents(contentParser);
					activeParsers.Remove(contentParser);
				}
				// Annotation appearances are always drawn with text, images and graphics enabled,
				// whatever the caller chose for page content. The caller's values are put back
				// when rendering ends.
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;
				// Annotations are drawn only when settings.Data is null. An early return on Stop
				// inside the loop still passes through finally, so the caller's render flags are
				// restored.
				if (settings.Data == null)
				{
					for (int j = 0; j < page.Annotations.Count; j++)
					{
						if (stopRequested)
						{
							return;
						}
						bool flag = true;
						// An annotation with an OC dictionary is drawn only if DisconnectActivator
						// returns true for it against the layer target. An annotation without one
						// is assumed visible.
						PdfCosDictionary pdfCosDictionary = page.Annotations[j].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (pdfCosDictionary != null)
						{
							flag = contentParser.DisconnectActivator(pdfCosDictionary, settings.LayerRenderTarget);
						}
						// Widgets need a visibility other than Hidden and RenderFormFields set.
						// Other annotations need RenderAnnotations set and must be neither Hidden
						// nor Invisible. The -1 state makes a check box use its current checked
						// value.
						if (flag && ((page.Annotations[j].Type != PdfAnnotationType.Widget) ? (settings.RenderAnnotations && !page.Annotations[j].Hidden && !page.Annotations[j].Invisible) : ((page.Annotations[j] as PdfFieldWidget).Visibility != PdfFieldWidgetVisibility.Hidden && settings.RenderFormFields)))
						{
							DrawAnnotationAppearance(page.Annotations[j], -1);
						}
					}
				}
				renderSurface.SortIcon();
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is rethrown under Undefined or ThrowExceptionForAnyErrors.
				// Under any other mode it is dropped without adding an error.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.Undefined || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				// Invalid data is rethrown only under ThrowExceptionForAnyErrors. Otherwise it is
				// dropped without adding an error.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception ex3)
			{
				// Any other exception is rethrown only under ThrowExceptionForAnyErrors. Otherwise
				// it is recorded as a GenericError with the exception message, and rendering ends
				// early.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				PdfRenderingError item = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, ex3.Message);
				errors.Add(item);
			}
			finally
			{
				settings.RenderText = renderText;
				settings.RenderImages = renderImages;
				settings.RenderGraphics = renderGraphics;
			}
		}

		/// <summary>
		/// Sets up the same fields as RenderPageContent, but draws only the given annotation in the
		/// given appearance state. It uses the same three-level exception policy.
		/// </summary>
		internal void RenderAnnotationContent(PdfAnnotation annotation, PaneSettings renderSurface, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			layerConfiguration = settings.ListCondition;
			fontSubstitution = settings.FontSubstitution;
			resourceCache = settings.ResolveToolbox;
			alternateEngine = options.ContainsKey(ClientEditor.ConnectStream(27264));
			errorHandling = settings.ErrorHandling;
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(ClientEditor.ConnectStream(27430));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(ClientEditor.ConnectStream(27264));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(ClientEditor.ConnectStream(27463));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(ClientEditor.ConnectStream(27500));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(ClientEditor.ConnectStream(27525));
			imageDecoderContext.Force32BitImages = options.ContainsKey(ClientEditor.ConnectStream(27564));
			if (!stopRequested)
			{
				multiThreaded = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderSurface is TemplateDictionary;
				renderThreadCount = settings.RenderThreadCount;
				if (renderThreadCount == 0)
				{
					renderThreadCount = 1;
				}
				try
				{
					new StoreInvoker(resourceCache, pageIndex, errors, sharedBuffer, settings.LayerRenderTarget, settings.ListCondition, multiThreaded, renderThreadCount);
					// The annotation is drawn through the form path, whose nested parser uses the
					// fields set above.
					DrawAnnotationAppearance(annotation, appearanceState);
					renderSurface.SortIcon();
				}
				catch (PdfInvalidPageContentException)
				{
					if (settings.ErrorHandling == PdfRenderingErrorHandling.Undefined || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw;
					}
				}
				catch (PdfInvalidDataException)
				{
					if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw;
					}
				}
				catch (Exception ex3)
				{
					if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw;
					}
					PdfRenderingError item = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, ex3.Message);
					errors.Add(item);
				}
			}
		}

		/// <summary>
		/// Picks an appearance stream, creating one when needed. It fits the stream's transformed
		/// BBox onto the annotation Rect and draws it as a form XObject.
		/// </summary>
		private void DrawAnnotationAppearance(PdfAnnotation annotation, int appearanceState)
		{
			PdfCosStream pdfCosStream = null;
			PdfCheckWidget pdfCheckWidget = annotation as PdfCheckWidget;
			if (pdfCheckWidget != null)
			{
				// For check boxes, -1 uses the Checked property, 1 uses the checked appearance and
				// any other value uses the unchecked one.
				PdfAnnotationAppearance pdfAnnotationAppearance = ((appearanceState == -1) ? (pdfCheckWidget.Checked ? pdfCheckWidget.CheckedStateNormalAppearance : pdfCheckWidget.UncheckedStateNormalAppearance) : ((appearanceState != 1) ? pdfCheckWidget.UncheckedStateNormalAppearance : pdfCheckWidget.CheckedStateNormalAppearance));
				if (pdfAnnotationAppearance != null)
				{
					pdfCosStream = pdfAnnotationAppearance.CosDictionary as PdfCosStream;
				}
			}
			else if (annotation.NormalAppearance != null)
			{
				pdfCosStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}
			// Only an annotation that is not a check box, has no appearance stream and has a
			// positive-size visual rectangle gets a generated appearance. Check boxes without the
			// chosen appearance draw nothing.
			if (pdfCosStream == null && pdfCheckWidget == null && annotation.VisualRectangle != null)
			{
				PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
				if (visualRectangle.Width > 0.0 && visualRectangle.Height > 0.0)
				{
					annotation.CreateAppearance(true);
					if (annotation.NormalAppearance != null)
					{
						pdfCosStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
					}
				}
			}
			if (pdfCosStream == null)
			{
				return;
			}
			PdfCosArray pdfCosArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if (pdfCosArray == null)
			{
				return;
			}
			double left = pdfCosArray.GetElementAsNumber(0);
			double bottom = pdfCosArray.GetElementAsNumber(1);
			double right = pdfCosArray.GetElementAsNumber(2);
			double top = pdfCosArray.GetElementAsNumber(3);
			// The Rect corners are sorted so that width and height are never negative, whichever
			// corner order the file used.
			if (right < left)
			{
				double num = right;
				right = left;
				left = num;
			}
			if (top < bottom)
			{
				double num2 = top;
				top = bottom;
				bottom = num2;
			}
			// A zero-size Rect, a missing BBox, or a width or height of 65535 or more ends drawing
			// here.
			double num3 = right - left;
			double num4 = top - bottom;
			PdfCosArray pdfCosArray2 = pdfCosStream[PdfNames.BBox] as PdfCosArray;
			if (pdfCosArray2 == null || num3 == 0.0 || num4 == 0.0 || num3 >= 65535.0 || num4 >= 65535.0)
			{
				return;
			}
			double[] array = new double[4]
			{
				pdfCosArray2.GetElementAsNumber(0),
				pdfCosArray2.GetElementAsNumber(1),
				pdfCosArray2.GetElementAsNumber(2),
				pdfCosArray2.GetElementAsNumber(3)
			};
			// The BBox corners are sorted the same way before the form Matrix is applied to them.
			if (array[2] < array[0])
			{
				double num5 = array[2];
				array[2] = array[0];
				array[0] = num5;
			}
			if (array[3] < array[1])
			{
				double num6 = array[3];
				array[3] = array[1];
				array[1] = num6;
			}
			PdfCosArray pdfCosArray3 = pdfCosStream[PdfNames.Matrix] as PdfCosArray;
			StubHelper.OrderProject((pdfCosArray3 != null) ? StubHelper.BuildMenu(pdfCosArray3) : new PdfMatrix(), array);
			// The scale maps the BBox span onto the Rect span. A zero-width BBox gives a scale of
			// 0 rather than dividing by zero.
			double num7 = ((array[2] == array[0]) ? 0.0 : (num3 / (array[2] - array[0])));
			double num8 = ((array[3] == array[1]) ? 0.0 : (num4 / (array[3] - array[1])));
			// For example, a Rect of [100 200 300 250] and a transformed BBox of [0 0 100 25] give
			// scales of 2 and 2, with dx = 100 and dy = 200. The CTM becomes (2 0 0 2 100 200).
			double dx = left - array[0] * num7;
			double dy = bottom - array[1] * num8;
			MivaFen.Rendering.PdfRenderingGraphicsState pdfRenderingGraphicsState = new MivaFen.Rendering.PdfRenderingGraphicsState();
			pdfRenderingGraphicsState.CTM = new PdfMatrix(num7, 0.0, 0.0, num8, dx, dy);
			OnDrawFormXObject(pdfCosStream, pdfRenderingGraphicsState, false);
		}

		/// <summary>
		/// Subscribes the fourteen handlers. DetachEvents must remove the same set, or handlers
		/// stay attached to a finished parser.
		/// </summary>
		private void AttachEvents(StoreInvoker parser)
		{
			parser.syncObjectDisposed += OnSaveGraphicsState;
			parser.captionID += OnRestoreGraphicsState;
			parser.queryInstance += OnGraphicsStateChanged;
			parser.keywordsEnabled += OnStrokePath;
			parser.filterCount += OnFillPath;
			parser.pathMap += OnFillStrokePath;
			parser.rootPath += OnClipPath;
			parser.lastCancel += OnFillShading;
			parser.rootUrl += OnApplySoftMask;
			parser.versionCollection += OnDrawImage;
			parser.firstGenerator += OnDrawInlineImage;
			parser.currentCaption += OnDrawFormXObject;
			parser.timerDisposed += OnSetPattern;
			parser.lockAvailable += OnDrawText;
		}

		/// <summary>
		/// Keep this list the same as AttachEvents, handler for handler.
		/// </summary>
		private void DetachEvents(StoreInvoker parser)
		{
			parser.syncObjectDisposed -= OnSaveGraphicsState;
			parser.captionID -= OnRestoreGraphicsState;
			parser.queryInstance -= OnGraphicsStateChanged;
			parser.keywordsEnabled -= OnStrokePath;
			parser.filterCount -= OnFillPath;
			parser.pathMap -= OnFillStrokePath;
			parser.rootPath -= OnClipPath;
			parser.lastCancel -= OnFillShading;
			parser.rootUrl -= OnApplySoftMask;
			parser.versionCollection -= OnDrawImage;
			parser.firstGenerator -= OnDrawInlineImage;
			parser.currentCaption -= OnDrawFormXObject;
			parser.timerDisposed -= OnSetPattern;
			parser.lockAvailable -= OnDrawText;
		}

		/// <summary>
		/// The save, restore and state-change handlers pass the state straight to the surface. They
		/// are also called directly to bracket forms and pattern paints.
		/// </summary>
		private void OnSaveGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			surface.ListReference(state);
		}

		private void OnRestoreGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			surface.SearchIcon(state);
		}

		private void OnGraphicsStateChanged(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			surface.QuotePage(state);
		}

		/// <summary>
		/// Nothing is drawn without a stroke color space.
		/// </summary>
		private void OnStrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isText)
		{
			if (state.StrokeColorSpace == null)
			{
				return;
			}
			// Pattern strokes run between ListReference and SearchIcon, the same calls the save
			// and restore handlers make. ClipDepth on the shared state is lowered before the
			// restore. A shading pattern paints through RegisterLine, and a tiling pattern paints
			// through EditPlugin with pageMatrix.
			if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && state.StrokePattern != null)
			{
				if (state.StrokePattern.Shading != null)
				{
					surface.ListReference(state);
					surface.PrintMenu(path, state);
					surface.RegisterLine(state.StrokePattern.Shading, state, false, true);
					state.ClipDepth--;
					surface.SearchIcon(state);
				}
				else
				{
					surface.ListReference(state);
					surface.PrintMenu(path, state);
					surface.EditPlugin(path, state, pageMatrix, true);
					state.ClipDepth--;
					surface.SearchIcon(state);
				}
			}
			else
			{
				surface.ExtractAction(path, state, isText);
			}
		}

		/// <summary>
		/// Nothing is filled without a fill color space.
		/// </summary>
		private void OnFillPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			if (state.FillColorSpace == null)
			{
				return;
			}
			// Pattern fills first pass the path to SortAssistant, the same call OnClipPath makes.
			// They then paint the shading or tiling pattern and restore the state. Plain fills go
			// to HideActivator.
			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern && state.FillPattern != null)
			{
				if (state.FillPattern.Shading != null)
				{
					surface.ListReference(state);
					surface.SortAssistant(path, state, fillMode, isText);
					surface.RegisterLine(state.FillPattern.Shading, state, isText, false);
					state.ClipDepth--;
					surface.SearchIcon(state);
				}
				else
				{
					surface.ListReference(state);
					surface.SortAssistant(path, state, fillMode, isText);
					surface.EditPlugin(path, state, pageMatrix, isText);
					state.ClipDepth--;
					surface.SearchIcon(state);
				}
			}
			else
			{
				surface.HideActivator(path, state, fillMode, isText);
			}
		}

		/// <summary>
		/// Fills, then strokes the same path.
		/// </summary>
		private void OnFillStrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			OnFillPath(path, state, fillMode, isText);
			// When LineWidth is 0, MiterLimit is set to 0 for the stroke only. The saved value is
			// put back afterward.
			double miterLimit = state.MiterLimit;
			if (state.LineWidth == 0.0)
			{
				state.MiterLimit = 0.0;
			}
			OnStrokePath(path, state, isText);
			if (state.LineWidth == 0.0)
			{
				state.MiterLimit = miterLimit;
			}
		}

		/// <summary>
		/// BuildPage is called on the path before it reaches SortAssistant. Text clipping and form
		/// BBox clipping both come through here.
		/// </summary>
		private void OnClipPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			path.BuildPage();
			surface.SortAssistant(path, state, fillMode, isText);
		}

		private void OnFillShading(GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			surface.RegisterLine(shading, state, true, false);
		}

		private void OnDrawImage(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			surface.ResolveToolbox(image, state);
		}

		private void OnDrawInlineImage(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			surface.ListCondition(image, state);
		}

		/// <summary>
		/// Draws a form stream under state.CTM combined with the form's own Matrix. It clips to the
		/// form's BBox, brackets the drawing with a transparency group when the form has one, and
		/// parses the form with a nested parser.
		/// </summary>
		private void OnDrawFormXObject(PdfCosStream formStream, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isText)
		{
			PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
			PdfFormXObject pdfFormXObject = new PdfFormXObject(formStream);
			PdfMatrix matrix = pdfFormXObject.Matrix;
			if (matrix != null)
			{
				pdfMatrix.Multiply(matrix, false);
			}
			// The form draws on a copy of the caller's state, so changes made inside the form do
			// not leak into the caller's state object.
			MivaFen.Rendering.PdfRenderingGraphicsState pdfRenderingGraphicsState = new MivaFen.Rendering.PdfRenderingGraphicsState(state);
			pdfRenderingGraphicsState.OrderActivator = true;
			pdfRenderingGraphicsState.CTM = pdfMatrix;
			pdfRenderingGraphicsState.ExtractXmlFile = ClientEditor.ConnectStream(27597);
			// A form without a BBox of at least four numbers draws nothing.
			PdfCosArray pdfCosArray = formStream[PdfNames.BBox] as PdfCosArray;
			if (pdfCosArray == null)
			{
				return;
			}
			double[] array = TextFileInvoker.ConnectStream(pdfCosArray);
			if (array == null || array.Length < 4)
			{
				return;
			}
			// A BBox of exactly (32768, 32768, -32768, -32768) is an inverted box, and such a form
			// is skipped.
			if (array[0] == 32768.0 && array[1] == 32768.0 && array[2] == -32768.0 && array[3] == -32768.0)
			{
				return;
			}
			// Add returns false when this stream is already being drawn further up the call chain.
			// The nested draw is then skipped. The finally block below removes the entry so a
			// later draw that is not nested still works.
			if (!formsInProgress.Add(formStream))
			{
				return;
			}
			try
			{
				// The clip path is built from the BBox values at this point, before the code below
				// may transform the array.
				MivaFen.Rendering.Core.ExtensibleGraphicPath extensibleGraphicPath = new FileConverter(array);
				// Without the alternate engine, the bounds are transformed exactly once when a
				// group is present. A non-Normal blend or soft mask transforms them here.
				// Otherwise the group branch below does it, because its condition excludes the
				// first case.
				if (state.BlendMode != PdfBlendMode.Normal || state.ViewConnection != null)
				{
					if (!alternateEngine)
					{
						StubHelper.OrderProject(pdfMatrix, array);
					}
				}
				PdfTransparencyGroup pdfTransparencyGroup = pdfFormXObject.TransparencyGroup as PdfTransparencyGroup;
				if (pdfTransparencyGroup != null)
				{
					if (state.BlendMode == PdfBlendMode.Normal && state.ViewConnection == null && !alternateEngine)
					{
						StubHelper.OrderProject(pdfMatrix, array);
					}
					BeginTransparencyGroup(array, pdfRenderingGraphicsState, pdfTransparencyGroup);
				}
				// The order is group begin, save, clip, parse, restore, group end. Changing it
				// would apply the clip or restore outside the group.
				OnSaveGraphicsState(pdfRenderingGraphicsState);
				OnClipPath(extensibleGraphicPath, pdfRenderingGraphicsState, PdfFillMode.NonZeroWindingRule, false);
				StoreInvoker formParser = new StoreInvoker(pdfRenderingGraphicsState, resourceCache, pageIndex, errors, sharedBuffer, layerRenderTarget, layerConfiguration, multiThreaded, renderThreadCount);
				formParser.AllocateVector = errorHandling;
				formParser.filterCollection = fontSubstitution;
				formParser.Context = new PdfFormXObject(formStream);
				formParser.JoinPage = imageDecoderContext;
				activeParsers.Add(formParser);
				AttachEvents(formParser);
				try
				{
					// The third ParseContent argument is false here, while the page and pattern
					// parsers pass true.
					formParser.ParseContent(formStream.DecodedStream, true, false);
				}
				catch (PdfInvalidPageContentException)
				{
					if (errorHandling == PdfRenderingErrorHandling.Undefined || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw;
					}
				}
				// Invalid content inside a form is rethrown under Undefined or
				// ThrowExceptionForAnyErrors. Otherwise parsing ends and cleanup runs.
				formParser.HandleEndParsing();
				DetachEvents(formParser);
				activeParsers.Remove(formParser);
				OnRestoreGraphicsState(pdfRenderingGraphicsState);
				if (pdfTransparencyGroup != null)
				{
					// The group is ended with the caller's state, while it was begun with the
					// form's copy.
					EndTransparencyGroup(state, pdfTransparencyGroup);
				}
			}
			finally
			{
				formsInProgress.Remove(formStream);
			}
		}

		/// <summary>
		/// When a soft mask is set, the surface is prepared with the mask's BBox and the mask form
		/// is drawn. The mask is then published, and ViewOutline runs in every case.
		/// </summary>
		private void OnApplySoftMask(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			if (state.ViewConnection != null)
			{
				// Without the alternate engine, the mask BBox is transformed by CTM times the mask
				// Matrix and then by pageMatrix. With it, the combined matrix replaces state.CTM
				// only during the ViewDevice call.
				double[] array = TextFileInvoker.ConnectStream(state.ViewConnection.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
				PdfMatrix cTM = state.CTM;
				if (state.ViewConnection.Mask.Matrix != null)
				{
					pdfMatrix.Multiply(state.ViewConnection.Mask.Matrix, false);
				}
				if (!alternateEngine)
				{
					StubHelper.OrderProject(pdfMatrix, array);
					StubHelper.OrderProject(pageMatrix, array);
				}
				else
				{
					state.CTM = pdfMatrix;
				}
				surface.ViewDevice(array, state);
				state.CTM = cTM;
				// The mask is drawn with no mask, Normal blend and full alpha, so it does not
				// invoke itself or get blended while it is built.
				MivaFen.Rendering.PdfRenderingGraphicsState pdfRenderingGraphicsState = new MivaFen.Rendering.PdfRenderingGraphicsState(state);
				pdfRenderingGraphicsState.ViewConnection = null;
				pdfRenderingGraphicsState.BlendMode = PdfBlendMode.Normal;
				pdfRenderingGraphicsState.FillAlpha = 1.0;
				pdfRenderingGraphicsState.StrokeAlpha = 1.0;
				// The mask's TransparencyGroup is cleared while the mask form is drawn and put
				// back afterward.
				PdfGroupXObject transparencyGroup = state.ViewConnection.Mask.TransparencyGroup;
				state.ViewConnection.Mask.TransparencyGroup = null;
				OnDrawFormXObject(state.ViewConnection.Mask.CosDictionary as PdfCosStream, pdfRenderingGraphicsState, false);
				state.ViewConnection.Mask.TransparencyGroup = transparencyGroup;
				surface.PublishPlugin(state);
			}
			surface.ViewOutline(state);
		}

		private void BeginPattern(GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			surface.IncreaseGroup(pattern, state);
		}

		private void EndPattern(GraphicPattern pattern)
		{
			surface.Enable(pattern);
		}

		/// <summary>
		/// Handles tiling patterns only: a PatternType other than 1 returns, and a missing
		/// PatternType counts as 1. Each call renders the pattern cell into a new GraphicPattern
		/// and attaches it to the stroke or fill side of the state.
		/// </summary>
		private void OnSetPattern(PdfCosDictionary patternDictionary, MivaFen.Rendering.PdfRenderingGraphicsState state, bool forStroke)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1.0) != 1)
			{
				return;
			}
			PdfTilingPattern pdfTilingPattern = null;
			// PaintType 1 gives a colored pattern. Any other value, including 2, gives an
			// uncolored one.
			int num = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1.0);
			if (num == 1)
			{
				pdfTilingPattern = new PdfColoredTilingPattern(1.0, 1.0);
			}
			else
			{
				pdfTilingPattern = new PdfUncoloredTilingPattern(1.0, 1.0);
			}
			pdfTilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
			GraphicPattern graphicPattern = new GraphicPattern();
			graphicPattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0.0);
			graphicPattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0.0);
			// The identity matrix is used unless the pattern's Matrix has at least six numbers.
			double[] array = new double[6] { 1.0, 0.0, 0.0, 1.0, 0.0, 0.0 };
			PdfCosArray pdfCosArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
			if (pdfCosArray != null)
			{
				double[] matrixValues = TextFileInvoker.ConnectStream(pdfCosArray);
				if (matrixValues != null && matrixValues.Length >= 6)
				{
					array = matrixValues;
				}
			}
			graphicPattern.Matrix = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
			MivaFen.Rendering.PdfRenderingGraphicsState pdfRenderingGraphicsState = new MivaFen.Rendering.PdfRenderingGraphicsState();
			pdfRenderingGraphicsState.CTM = new PdfMatrix(graphicPattern.Matrix);
			// The cell is rendered only when the BBox has at least four numbers. Without one, the
			// pattern is still attached to the state but has no cell content.
			PdfCosArray pdfCosArray2 = patternDictionary[PdfNames.BBox] as PdfCosArray;
			if (pdfCosArray2 != null)
			{
				double[] array2 = TextFileInvoker.ConnectStream(pdfCosArray2);
				if (array2 != null && array2.Length >= 4)
				{
					graphicPattern.Bbox = array2;
					BeginPattern(graphicPattern, pdfRenderingGraphicsState);
					// The pattern parser uses AllContent as its layer target, whatever the
					// settings say. It is not added to activeParsers, so Stop does not reach it.
					StoreInvoker patternParser = new StoreInvoker(pdfRenderingGraphicsState, resourceCache, pageIndex, errors, sharedBuffer, PdfLayerRenderTarget.AllContent, layerConfiguration, multiThreaded, renderThreadCount);
					patternParser.Context = pdfTilingPattern.PatternContainer;
					patternParser.JoinPage = imageDecoderContext;
					patternParser.AllocateVector = errorHandling;
					AttachEvents(patternParser);
					patternParser.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
					DetachEvents(patternParser);
					EndPattern(graphicPattern);
				}
			}
			double[] array3;
			PdfPatternColorSpace pdfPatternColorSpace;
			if (forStroke)
			{
				array3 = state.StrokeColor;
				state.StrokePattern = graphicPattern;
				pdfPatternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
			}
			else
			{
				array3 = state.FillColor;
				state.FillPattern = graphicPattern;
				pdfPatternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
			}
			// Only PaintType 2 goes on to take its color from the current color values.
			if (num != 2)
			{
				return;
			}
			PdfColorSpace pdfColorSpace = null;
			// The base color space name is read from the second entry of the Pattern color space
			// array. A shorter array or a non-name entry leaves ArgbFill unset.
			PdfCosArray pdfCosArray3 = pdfPatternColorSpace.CosObject as PdfCosArray;
			if (pdfCosArray3 == null || pdfCosArray3.Length <= 1)
			{
				return;
			}
			PdfCosName pdfCosName = pdfCosArray3[1] as PdfCosName;
			if (pdfCosName == null)
			{
				return;
			}
			string colorSpaceName = pdfCosName.Value;
			if (colorSpaceName == ClientEditor.ConnectStream(27624))
			{
				pdfColorSpace = new PdfRgbColorSpace();
			}
			else if (colorSpaceName == ClientEditor.ConnectStream(27645))
			{
				pdfColorSpace = new PdfCmykColorSpace();
			}
			else if (colorSpaceName == ClientEditor.ConnectStream(27668))
			{
				pdfColorSpace = new PdfGrayColorSpace();
			}
			if (pdfColorSpace != null)
			{
				byte[] array4 = new byte[3];
				pdfColorSpace.ConvertToRgb(array3, 0, array4, 0);
				// The RGB bytes are packed under an opaque alpha byte. For example, (255, 128, 0)
				// gives -16777216 + 0xFF0000 + 0x8000 + 0, which is 0xFFFF8000.
				graphicPattern.ArgbFill = -16777216 + (array4[0] << 16) + (array4[1] << 8) + array4[2];
			}
		}

		/// <summary>
		/// Builds one path for all glyphs in the text run and then paints, clips or accumulates it
		/// according to the text rendering mode. Fonts whose ViewIcon equals
		/// ReferenceLayout.parentVersion go through DrawType3Text instead.
		/// </summary>
		private void OnDrawText(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			if (state.ReduceAspect.ListCondition.ShowReference.ViewIcon == ReferenceLayout.parentVersion)
			{
				DrawType3Text(state);
				return;
			}
			PdfMatrix pdfMatrix = null;
			textPath.AddBuilder();
			int num = 0;
			for (int i = 0; i < state.NavigateOutline.Count; i++)
			{
				// Each glyph uses AttachForm with its translation replaced by the glyph's X and Y.
				pdfMatrix = new PdfMatrix(state.AttachForm);
				pdfMatrix.TX = state.NavigateOutline[i].X;
				pdfMatrix.TY = state.NavigateOutline[i].Y;
				if (state.NavigateOutline[i].VectorGlyph != null)
				{
					for (int j = 0; j < state.NavigateOutline[i].VectorGlyph.ConnectStream.Count; j++)
					{
						textPath.SearchIcon(pdfMatrix.TX, pdfMatrix.TY);
						// The point count taken before the outline is appended is passed with the
						// glyph matrix to ShowReference.
						num = textPath.PointsCount;
						textPath.AttachOutline(state.NavigateOutline[i].VectorGlyph.ConnectStream[j]);
						textPath.ShowReference(pdfMatrix, num);
						textPath.BuildPage();
					}
				}
			}
			textPath.RebuildNetwork();
			// A clip path gathered by earlier Clip-mode text is applied and cleared as soon as
			// text is drawn in any other mode.
			if (state.TextRenderingMode != PdfTextRenderingMode.Clip && state.ResolveTextFile != null)
			{
				OnClipPath(state.ResolveTextFile, state, PdfFillMode.NonZeroWindingRule, false);
				state.ResolveTextFile = null;
			}
			switch (state.TextRenderingMode)
			{
			case PdfTextRenderingMode.Fill:
				OnFillPath(textPath, state, PdfFillMode.NonZeroWindingRule, true);
				break;
			case PdfTextRenderingMode.Stroke:
				OnStrokePath(textPath, state, true);
				break;
			case PdfTextRenderingMode.FillThenStroke:
				OnFillPath(textPath, state, PdfFillMode.NonZeroWindingRule, true);
				OnStrokePath(textPath, state, true);
				break;
			case PdfTextRenderingMode.PushTextToClip:
				OnFillPath(textPath, state, PdfFillMode.NonZeroWindingRule, true);
				OnClipPath(textPath, state, PdfFillMode.NonZeroWindingRule, true);
				break;
			case PdfTextRenderingMode.PushTextToStrokingForClip:
				OnStrokePath(textPath, state, true);
				OnClipPath(textPath, state, PdfFillMode.NonZeroWindingRule, true);
				break;
			case PdfTextRenderingMode.FillThenStrokePushToClip:
				OnFillPath(textPath, state, PdfFillMode.NonZeroWindingRule, true);
				OnStrokePath(textPath, state, true);
				OnClipPath(textPath, state, PdfFillMode.NonZeroWindingRule, true);
				break;
			// Clip mode draws nothing. It adds the glyph path to ResolveTextFile so that
			// successive clip-only text runs combine into one pending clip. Modes not listed here,
			// other than Clip, draw nothing either.
			default:
				if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
				{
					break;
				}
				if (state.ResolveTextFile != null)
				{
					state.ResolveTextFile.AttachOutline(textPath);
				}
				else
				{
					state.ResolveTextFile = new MivaFen.Rendering.Core.ExtensibleGraphicPath(textPath);
				}
				break;
			}
		}

		/// <summary>
		/// Draws each glyph of the run as a separate form XObject built from the glyph's content
		/// stream. Each form gets a square BBox from the glyph metrics and the font's CleanDrive
		/// matrix.
		/// </summary>
		private void DrawType3Text(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			PdfMatrix pdfMatrix = null;
			TreeNodeQueue glyphDevice = state.ReduceAspect.ListCondition.ShowReference as TreeNodeQueue;
			// A font dictionary without Resources gets the page's Resources written into it. This
			// change stays in the font dictionary.
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];
			}
			// Glyphs are drawn on a state copy whose stroke color and color space equal the fill
			// ones.
			MivaFen.Rendering.PdfRenderingGraphicsState pdfRenderingGraphicsState = new MivaFen.Rendering.PdfRenderingGraphicsState(state);
			pdfRenderingGraphicsState.StrokeColor = state.FillColor;
			pdfRenderingGraphicsState.StrokeColorSpace = state.FillColorSpace;
			double[] glyphMetrics = new double[3];
			for (int i = 0; i < pdfRenderingGraphicsState.NavigateOutline.Count; i++)
			{
				pdfMatrix = new PdfMatrix(pdfRenderingGraphicsState.AttachForm);
				pdfMatrix.TX = pdfRenderingGraphicsState.NavigateOutline[i].X;
				pdfMatrix.TY = pdfRenderingGraphicsState.NavigateOutline[i].Y;
				// Per glyph, the CTM is reset to the caller's CTM and then multiplied by the
				// glyph's position matrix.
				pdfRenderingGraphicsState.CTM.UpdateFrom(state.CTM);
				pdfRenderingGraphicsState.CTM.Multiply(pdfMatrix);
				PdfMatrix pdfMatrix2 = glyphDevice.CleanDrive;
				PdfStream pdfStream = glyphDevice.DisableEmulator(pdfRenderingGraphicsState.NavigateOutline[i].GlyphIndex);
				if (pdfStream != null)
				{
					pdfRenderingGraphicsState.ReduceAspect.PublishPath(pdfRenderingGraphicsState.NavigateOutline[i].GlyphIndex, glyphMetrics);
					// A metric of 0 becomes 10. The BBox then spans ±100; a metric of 50 would
					// give ±500.
					if (glyphMetrics[2] == 0.0)
					{
						glyphMetrics[2] = 10.0;
					}
					pdfStream.Position = 0L;
					byte[] array = new byte[pdfStream.Length];
					pdfStream.Read(array, 0, array.Length);
					PdfCosStream pdfCosStream = new PdfCosStream();
					pdfCosStream.Stream = array;
					PdfCosArray pdfCosArray = new PdfCosArray();
					pdfCosArray.Add(new PdfCosNumber(0.0 - glyphMetrics[2] * 10.0));
					pdfCosArray.Add(new PdfCosNumber(0.0 - glyphMetrics[2] * 10.0));
					pdfCosArray.Add(new PdfCosNumber(glyphMetrics[2] * 10.0));
					pdfCosArray.Add(new PdfCosNumber(glyphMetrics[2] * 10.0));
					pdfCosStream[PdfNames.BBox] = pdfCosArray;
					// The font's CleanDrive matrix becomes the form Matrix. OnDrawFormXObject
					// combines it with the glyph CTM.
					PdfCosArray pdfCosArray2 = new PdfCosArray();
					pdfCosArray2.Add(new PdfCosNumber(pdfMatrix2.M11));
					pdfCosArray2.Add(new PdfCosNumber(pdfMatrix2.M12));
					pdfCosArray2.Add(new PdfCosNumber(pdfMatrix2.M21));
					pdfCosArray2.Add(new PdfCosNumber(pdfMatrix2.M22));
					pdfCosArray2.Add(new PdfCosNumber(pdfMatrix2.TX));
					pdfCosArray2.Add(new PdfCosNumber(pdfMatrix2.TY));
					pdfCosStream[PdfNames.Matrix] = pdfCosArray2;
					pdfCosStream[PdfNames.Resources] = pdfRenderingGraphicsState.FontDictionary[PdfNames.Resources];
					// Each glyph gets a new stream object, so the recursion guard in
					// OnDrawFormXObject never treats two glyphs as the same form.
					OnDrawFormXObject(pdfCosStream, pdfRenderingGraphicsState, true);
				}
			}
		}

		/// <summary>
		/// Passes the surface both the given bounds and a copy transformed by pageMatrix. The copy
		/// keeps the caller's array unchanged.
		/// </summary>
		private void BeginTransparencyGroup(double[] bounds, MivaFen.Rendering.PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			double[] array = new double[bounds.Length];
			Array.Copy(bounds, array, bounds.Length);
			StubHelper.OrderProject(pageMatrix, array);
			surface.LoadConnection(bounds, array, state, group);
		}

		/// <summary>
		/// Must follow the matching BeginTransparencyGroup. OnDrawFormXObject calls it only after
		/// the form's state has been restored.
		/// </summary>
		private void EndTransparencyGroup(MivaFen.Rendering.PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			surface.SaveDomain(state, group);
		}
	}
}
