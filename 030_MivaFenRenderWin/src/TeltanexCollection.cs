/*
 * Renders one PDF page by turning its content streams and annotation appearances into drawing
 * calls on a TeltanexOptions renderer. QuoteTemplate builds the page matrix and records the
 * renderer, then RenderPage joins the content streams, parses them with a ContextContext wired to
 * this class's handlers, and draws each visible annotation through DrawAnnotation and DrawForm.
 * Form XObjects, soft masks, tiling pattern cells and DrawType3Text glyphs are each parsed by a
 * nested ContextContext that shares the same handlers, buffer, error list and image decoder
 * context. The activeForms set stops a form or pattern from re-entering itself. AddView sets the
 * stopped flag and stops the parsers listed in activeParsers, so a render can end between content
 * streams or between annotations.
 */
using System;
using System.Collections.Generic;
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

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Renders one page: it parses the page content stream, then the annotations, and forwards
	/// every drawing event to the TeltanexOptions renderer. It holds per-page state, so one instance
	/// serves one page.
	/// </summary>
	internal class TeltanexCollection
	{
		/// <summary>
		/// The error list is shared with the caller, and errors caught during rendering are
		/// appended to it. The 1048576-byte (1024 × 1024) buffer is passed to every ContextContext
		/// this instance creates, so all of them share one scratch area.
		/// </summary>
		internal TeltanexCollection(PdfPage page, int pageIndex, List<PdfRenderingError> errors)
		{
			this.page = page;
			this.activeParsers = new List<ContextContext>();
			this.stopped = false;
			this.nextGenEngine = false;
			this.pageIndex = pageIndex;
			this.errors = errors;
			buffer = new byte[1048576];
			this.activeForms = new HashSet<object>();
		}

		/// <summary>
		/// Returns the page index given to the constructor; RenderPage also uses it when it logs
		/// errors.
		/// </summary>
		internal int AddStub
		{
			get
			{
				return pageIndex;
			}
		}

		/// <summary>
		/// Must run before anything else on the instance, because it sets pageMatrix and the
		/// renderer field that every handler uses. The crop box is used when present, and the media
		/// box otherwise. num and num2 are fixed at 1, so the scale step only flips the sign of Y
		/// before the page rotation is combined in.
		/// </summary>
		internal void QuoteTemplate(global::MivaFen.Rendering.PdfTileRenderer tileRenderer, TeltanexOptions renderer, double resolutionX, double resolutionY, global::MivaFen.Rendering.PdfRendererSettings settings, Dictionary<string, string> options)
		{
			PdfStandardRectangle pdfStandardRectangle = this.page.CropBox;
			if (pdfStandardRectangle == null)
			{
				pdfStandardRectangle = this.page.MediaBox;
			}
			BoundingBox boundingBox = new BoundingBox(pdfStandardRectangle.LLX, pdfStandardRectangle.LLY, pdfStandardRectangle.URX, pdfStandardRectangle.URY);
			pdfStandardRectangle = new PdfStandardRectangle(boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);
			pageMatrix = new PdfMatrix();
			double num = 1.0;
			double num2 = 1.0;
			pageMatrix.Translate(-pdfStandardRectangle.LLX, -pdfStandardRectangle.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(num, -num2), true);
			pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);
			// Either of the two option keys switches on nextGenEngine. Only key presence counts,
			// never the value. In that mode the surface bounds are moved to the origin with their
			// width and height kept, and a tile renderer, if given, replaces the matrix built
			// above with its own.
			if (options.ContainsKey(TeltanexResolver.IncreaseFunction(27211)) || options.ContainsKey(TeltanexResolver.IncreaseFunction(27352)))
			{
				this.nextGenEngine = true;
				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}
				if (tileRenderer != null)
				{
					pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(pdfStandardRectangle.LLX, pdfStandardRectangle.LLY, pdfStandardRectangle.URX, pdfStandardRectangle.URY, this.page.Rotation);
				}
			}
			// If AddView ran before this call, nothing is rendered and the renderer field stays
			// unset.
			if (!stopped)
			{
				this.renderer = renderer;
				RenderPage(renderer, resolutionX, resolutionY, settings, options);
			}
		}

		/// <summary>
		/// Cancels rendering. RenderPage checks the flag between content streams and between
		/// annotations. Every parser still in activeParsers, including nested form parsers, is told
		/// to stop as well.
		/// </summary>
		internal void AddView()
		{
			stopped = true;
			for (int i = 0; i < activeParsers.Count; i++)
			{
				activeParsers[i].Stop();
			}
		}

		/// <summary>
		/// Copies the settings into fields because DrawForm and SetPattern build nested parsers
		/// outside this method and need the same configuration.
		/// </summary>
		private void RenderPage(TeltanexOptions renderer, double resolutionX, double resolutionY, global::MivaFen.Rendering.PdfRendererSettings settings, Dictionary<string, string> options)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			layerConfiguration = settings.RegisterForm;
			fontSubstitution = settings.FontSubstitution;
			resourceCache = settings.ProcessCondition;
			// nextGenEngine is set again here from the first option key alone, and this is the
			// value DrawForm and ApplySoftMask later read.
			nextGenEngine = options.ContainsKey(TeltanexResolver.IncreaseFunction(27211));
			errorHandling = settings.ErrorHandling;
			PdfStandardRectangle pdfStandardRectangle = this.page.CropBox;
			if (pdfStandardRectangle == null)
			{
				pdfStandardRectangle = this.page.MediaBox;
			}
			// Each decoder flag is true when its option key is present. The one context object is
			// handed to every parser, nested ones included.
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(TeltanexResolver.IncreaseFunction(27377));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(TeltanexResolver.IncreaseFunction(27211));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(TeltanexResolver.IncreaseFunction(27410));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(TeltanexResolver.IncreaseFunction(27447));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(TeltanexResolver.IncreaseFunction(27472));
			imageDecoderContext.Force32BitImages = options.ContainsKey(TeltanexResolver.IncreaseFunction(27511));
			// Contents may be an array of streams or a single stream. An array is joined into one
			// stream so the page parses as one unit, with an opening and a closing byte pair
			// around the whole content.
			PdfCosArray pdfCosArray = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream pdfStream = null;
			if (pdfCosArray != null)
			{
				pdfStream = new PdfBlockStream();
				pdfStream.WriteByte(113);
				pdfStream.WriteByte(10);
				for (int i = 0; i < pdfCosArray.Length; i++)
				{
					// A stop request during joining returns before any parsing starts, so the page
					// draws nothing.
					if (stopped)
					{
						return;
					}
					// Array elements that are not streams are skipped without error. Byte 32 after
					// each stream keeps the last token of one stream from running into the first
					// token of the next.
					PdfCosStream pdfCosStream = pdfCosArray[i] as PdfCosStream;
					if (pdfCosStream != null)
					{
						pdfCosStream.DecodedStream.WriteTo(pdfStream);
						pdfStream.WriteByte(32);
					}
				}
				pdfStream.WriteByte(81);
				pdfStream.WriteByte(10);
				PdfPageRenderer.RegisterDisk(pdfStream, pdfStandardRectangle);
			}
			else
			{
				// A single stream is parsed from its decoded data directly, with byte 10 appended
				// after it.
				PdfCosStream pdfStream2 = this.page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (pdfStream2 != null)
				{
					pdfStream = pdfStream2.DecodedStream;
					pdfStream.WriteByte(10);
					PdfPageRenderer.RegisterDisk(pdfStream, pdfStandardRectangle);
				}
			}
			if (stopped)
			{
				return;
			}
			// Viewer mode is on when the settings ask for it, when any positive thread count is
			// set, or when the renderer is a DatabaseTree.
			viewerContext = (settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is DatabaseTree);
			renderThreadCount = settings.RenderThreadCount;
			// A thread count of 0 becomes 1 for the parsers. Other values pass through unchanged.
			if (renderThreadCount == 0)
			{
				renderThreadCount = 1;
			}
			// These are the caller's flags, captured before the annotation loop overrides them;
			// the finally block puts them back.
			bool renderText = settings.RenderText;
			bool renderImages = settings.RenderImages;
			bool renderGraphics = settings.RenderGraphics;
			try
			{
				// The parser is created even when the page has no content, because the annotation
				// loop below uses it to evaluate optional-content dictionaries.
				ContextContext contextContext = new ContextContext(resourceCache, pageIndex, errors, buffer, settings.LayerRenderTarget, settings.RegisterForm, viewerContext, renderThreadCount);
				if (pdfStream != null)
				{
					// The writes above left the position at the end of the stream, so it is
					// rewound before parsing.
					pdfStream.Position = 0L;
					contextContext.nextNode = fontSubstitution;
					contextContext.UncheckView = imageDecoderContext;
					contextContext.Context = this.page;
					contextContext.OpenConfig = errorHandling;
					// While the parser is in activeParsers, AddView can stop it. The handlers are
					// detached after parsing so this parser stops calling into the instance.
					activeParsers.Add(contextContext);
					AttachHandlers(contextContext);
					contextContext.ParseContent(pdfStream, true, true);
					DetachHandlers(contextContext);
					activeParsers.Remove(contextContext);
				}
				// Annotation appearances are drawn with text, images and graphics all enabled,
				// whatever the caller chose for the page content. The caller's flags are restored
				// when rendering ends.
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;
				// A stop request is honoured before each annotation. Returning here still runs the
				// finally block, so the caller's flags are restored.
				for (int j = 0; j < this.page.Annotations.Count; j++)
				{
					if (stopped)
					{
						return;
					}
					bool flag = true;
					// An annotation with an optional-content dictionary is drawn only if
					// NavigateDisk accepts it for the layer render target. Without one, the
					// annotation counts as visible.
					PdfCosDictionary innerOptional = this.page.Annotations[j].CosDictionary[PdfNames.OC] as PdfCosDictionary;
					if (innerOptional != null)
					{
						flag = contextContext.NavigateDisk(innerOptional, settings.LayerRenderTarget);
					}
					// Widgets need a visibility other than Hidden and RenderFormFields set. Every
					// other annotation needs RenderAnnotations set and neither the Hidden nor the
					// Invisible flag. For example, a hidden widget is skipped even when
					// RenderFormFields is true.
					if (flag && ((this.page.Annotations[j].Type == PdfAnnotationType.Widget) ? ((this.page.Annotations[j] as PdfFieldWidget).Visibility != PdfFieldWidgetVisibility.Hidden && settings.RenderFormFields) : (settings.RenderAnnotations && !this.page.Annotations[j].Hidden && !this.page.Annotations[j].Invisible)))
					{
						DrawAnnotation(this.page.Annotations[j]);
					}
				}
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is rethrown under Default and ThrowExceptionForAnyErrors.
				// Invalid data is rethrown only under ThrowExceptionForAnyErrors. In all other
				// cases both exceptions end rendering without adding to the error list.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.Default || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
			catch (Exception ex)
			{
				// Any other exception is rethrown only under ThrowExceptionForAnyErrors. Otherwise
				// it is recorded as a GenericError for this page, and rendering of the page ends.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				PdfRenderingError item = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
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
		/// Chooses the appearance stream to draw. A PdfCheckWidget uses its checked or unchecked
		/// normal appearance. Any other annotation uses its normal appearance, or generates one
		/// with CreateAppearance(true) when it has none and its visual rectangle has positive width
		/// and height. Check widgets without an appearance for their current state are never
		/// generated, so they draw nothing.
		/// </summary>
		private void DrawAnnotation(PdfAnnotation annotation)
		{
			PdfCosStream pdfCosStream = null;
			PdfCheckWidget pdfCheckWidget = annotation as PdfCheckWidget;
			if (pdfCheckWidget != null)
			{
				PdfAnnotationAppearance pdfAnnotationAppearance = pdfCheckWidget.Checked ? pdfCheckWidget.CheckedStateNormalAppearance : pdfCheckWidget.UncheckedStateNormalAppearance;
				if (pdfAnnotationAppearance != null)
				{
					pdfCosStream = (pdfAnnotationAppearance.CosDictionary as PdfCosStream);
				}
			}
			else if (annotation.NormalAppearance != null)
			{
				pdfCosStream = (annotation.NormalAppearance.CosDictionary as PdfCosStream);
			}
			if (pdfCosStream == null && pdfCheckWidget == null && annotation.VisualRectangle != null)
			{
				PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
				if (visualRectangle.Width > 0.0 && visualRectangle.Height > 0.0)
				{
					annotation.CreateAppearance(true);
					if (annotation.NormalAppearance != null)
					{
						pdfCosStream = (annotation.NormalAppearance.CosDictionary as PdfCosStream);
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
			// The annotation Rect is normalised so the first corner holds the smaller X and Y. For
			// example, [300 250 100 200] becomes [100 200 300 250].
			double elementAsNumber = pdfCosArray.GetElementAsNumber(0);
			double elementAsNumber2 = pdfCosArray.GetElementAsNumber(1);
			double elementAsNumber3 = pdfCosArray.GetElementAsNumber(2);
			double elementAsNumber4 = pdfCosArray.GetElementAsNumber(3);
			if (elementAsNumber3 < elementAsNumber)
			{
				double num = elementAsNumber3;
				elementAsNumber3 = elementAsNumber;
				elementAsNumber = num;
			}
			if (elementAsNumber4 < elementAsNumber2)
			{
				double num2 = elementAsNumber4;
				elementAsNumber4 = elementAsNumber2;
				elementAsNumber2 = num2;
			}
			double num3 = elementAsNumber3 - elementAsNumber;
			double num4 = elementAsNumber4 - elementAsNumber2;
			PdfCosArray pdfCosArray2 = pdfCosStream[PdfNames.BBox] as PdfCosArray;
			// Nothing is drawn without a BBox or when the rectangle has zero width or height.
			// Widths or heights of 65535 or more are also skipped.
			if (pdfCosArray2 == null || num3 == 0.0 || num4 == 0.0)
			{
				return;
			}
			if (num3 >= 65535.0 || num4 >= 65535.0)
			{
				return;
			}
			double[] array = new double[]
			{
				pdfCosArray2.GetElementAsNumber(0),
				pdfCosArray2.GetElementAsNumber(1),
				pdfCosArray2.GetElementAsNumber(2),
				pdfCosArray2.GetElementAsNumber(3)
			};
			// The appearance BBox is normalised the same way as the Rect. After that,
			// RegistryOptions.DeployMethod is applied to it with the appearance Matrix, or a
			// default PdfMatrix when there is none, before the scale is computed.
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
			PdfMatrix bboxMatrix = (pdfCosArray3 != null) ? RegistryOptions.DeployDatabase(pdfCosArray3) : new PdfMatrix();
			RegistryOptions.DeployMethod(bboxMatrix, array);
			// The scale maps the BBox onto the Rect, and a degenerate BBox side gives scale 0.
			// Example: Rect 100,200 to 300,250 (200 × 50) and BBox 0,0 to 100,25 give sx = 2, sy =
			// 2, tx = 100 − 0·2 = 100 and ty = 200, so the BBox origin lands on the Rect corner.
			double num7 = (array[2] == array[0]) ? 0.0 : (num3 / (array[2] - array[0]));
			double num8 = (array[3] == array[1]) ? 0.0 : (num4 / (array[3] - array[1]));
			double num9 = elementAsNumber - array[0] * num7;
			double num10 = elementAsNumber2 - array[1] * num8;
			// The appearance starts from a fresh graphics state holding only this CTM, not from
			// any state left by the page content.
			PdfRenderingGraphicsState pdfRenderingGraphicsState = new PdfRenderingGraphicsState();
			pdfRenderingGraphicsState.CTM = new PdfMatrix(num7, 0.0, 0.0, num8, num9, num10);
			DrawForm(pdfCosStream, pdfRenderingGraphicsState, false);
		}

		/// <summary>
		/// Every parser, page or nested, gets the same handler set. DetachHandlers must list
		/// exactly the same pairs, or handlers stay subscribed to finished parsers.
		/// </summary>
		private void AttachHandlers(ContextContext parser)
		{
			parser.reasonInstance += SaveState;
			parser.lineID += RestoreState;
			parser.childNode += UpdateState;
			parser.captionHandle += StrokePath;
			parser.lastSyncObject += FillPath;
			parser.rootWrapper += FillStrokePath;
			parser.messageLength += ClipPath;
			parser.lastLine += DrawShading;
			parser.nodeSet += ApplySoftMask;
			parser.nextUri += DrawImage;
			parser.pathEnabled += DrawImageMask;
			parser.parentUrl += DrawForm;
			parser.reasonPosition += SetPattern;
			parser.nextWrapper += DrawText;
		}

		private void DetachHandlers(ContextContext parser)
		{
			parser.reasonInstance -= SaveState;
			parser.lineID -= RestoreState;
			parser.childNode -= UpdateState;
			parser.captionHandle -= StrokePath;
			parser.lastSyncObject -= FillPath;
			parser.rootWrapper -= FillStrokePath;
			parser.messageLength -= ClipPath;
			parser.lastLine -= DrawShading;
			parser.nodeSet -= ApplySoftMask;
			parser.nextUri -= DrawImage;
			parser.pathEnabled -= DrawImageMask;
			parser.parentUrl -= DrawForm;
			parser.reasonPosition -= SetPattern;
			parser.nextWrapper -= DrawText;
		}

		/// <summary>
		/// SaveState, RestoreState and UpdateState forward graphics-state save, restore and update
		/// events to the renderer. DrawForm also calls the first two directly around each form.
		/// </summary>
		private void SaveState(PdfRenderingGraphicsState state)
		{
			renderer.AddStub(state);
		}

		private void RestoreState(PdfRenderingGraphicsState state)
		{
			renderer.QuoteTemplate(state);
		}

		private void UpdateState(PdfRenderingGraphicsState state)
		{
			renderer.AddView(state);
		}

		/// <summary>
		/// Nothing is stroked when the state has no stroke colour space. With a pattern colour
		/// space and a pattern set, the stroke is painted by saving state, clipping with
		/// ProcessCondition, painting the shading or the tiling pattern under pageMatrix, and then
		/// restoring. Any other case is a plain stroke.
		/// </summary>
		private void StrokePath(GraphicPath path, PdfRenderingGraphicsState state, bool isText)
		{
			if (state.StrokeColorSpace == null)
			{
				return;
			}
			if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && state.StrokePattern != null)
			{
				if (state.StrokePattern.Shading != null)
				{
					renderer.AddStub(state);
					renderer.ProcessCondition(path, state);
					renderer.RegisterForm(state.StrokePattern.Shading, state, false, true);
					// pdfRenderingGraphicsState and state are the same object, so this lowers
					// state.ClipDepth by one before the restore, as the tiling branch below does.
					PdfRenderingGraphicsState pdfRenderingGraphicsState = state;
					int clipDepth = state.ClipDepth;
					pdfRenderingGraphicsState.ClipDepth = clipDepth - 1;
					renderer.QuoteTemplate(state);
					return;
				}
				renderer.AddStub(state);
				renderer.ProcessCondition(path, state);
				renderer.EditImage(path, state, pageMatrix, true);
				state.ClipDepth--;
				renderer.QuoteTemplate(state);
				return;
			}
			renderer.OrderAction(path, state, isText);
		}

		/// <summary>
		/// Mirrors StrokePath for fills. SearchOptions is the same call ClipPath uses, so a pattern
		/// fill first clips to the path, then paints the shading or tiling pattern, lowers
		/// ClipDepth and restores.
		/// </summary>
		private void FillPath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			if (state.FillColorSpace == null)
			{
				return;
			}
			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern && state.FillPattern != null)
			{
				if (state.FillPattern.Shading != null)
				{
					renderer.AddStub(state);
					renderer.SearchOptions(path, state, fillMode, isText);
					renderer.RegisterForm(state.FillPattern.Shading, state, isText, false);
					state.ClipDepth--;
					renderer.QuoteTemplate(state);
					return;
				}
				renderer.AddStub(state);
				renderer.SearchOptions(path, state, fillMode, isText);
				renderer.EditImage(path, state, pageMatrix, isText);
				state.ClipDepth--;
				renderer.QuoteTemplate(state);
				return;
			}
			renderer.CloseMethod(path, state, fillMode, isText);
		}

		/// <summary>
		/// Fill runs before stroke on the same state. When LineWidth is 0, MiterLimit is set to 0
		/// only for the stroke and then put back. The restore check is safe to repeat because
		/// nothing between the two checks changes LineWidth.
		/// </summary>
		private void FillStrokePath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			FillPath(path, state, fillMode, isText);
			double miterLimit = state.MiterLimit;
			if (state.LineWidth == 0.0)
			{
				state.MiterLimit = 0.0;
			}
			StrokePath(path, state, isText);
			if (state.LineWidth == 0.0)
			{
				state.MiterLimit = miterLimit;
			}
		}

		/// <summary>
		/// Clipping is delegated to SearchOptions after path.UpdateForm has run on the path.
		/// </summary>
		private void ClipPath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			path.UpdateForm();
			renderer.SearchOptions(path, state, fillMode, isText);
		}

		private void DrawShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			renderer.RegisterForm(shading, state, true, false);
		}

		private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			renderer.SplitWindow(image, state);
		}

		private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
			renderer.UpdateClient(image, state);
		}

		/// <summary>
		/// A stream already in activeForms is being parsed further up the call chain, so drawing it
		/// again here is skipped; that stops a form that draws itself from recursing.
		/// </summary>
		private void DrawForm(PdfCosStream formStream, PdfRenderingGraphicsState state, bool isGlyph)
		{
			if (formStream != null && activeForms.Contains(formStream))
			{
				return;
			}
			PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
			PdfFormXObject pdfFormXObject = new PdfFormXObject(formStream);
			PdfMatrix matrix = pdfFormXObject.Matrix;
			if (matrix != null)
			{
				pdfMatrix.Multiply(matrix, false);
			}
			PdfRenderingGraphicsState pdfRenderingGraphicsState = new PdfRenderingGraphicsState(state);
			pdfRenderingGraphicsState.LoadBitmap = true;
			pdfRenderingGraphicsState.CTM = pdfMatrix;
			pdfRenderingGraphicsState.RebuildReference = TeltanexResolver.IncreaseFunction(27544);
			// A form without a BBox draws nothing. The same holds for a box with both lower values
			// at 32768 and both upper values at −32768, and for a box with fewer than four
			// numbers.
			PdfCosArray pdfCosArray = formStream[PdfNames.BBox] as PdfCosArray;
			if (pdfCosArray == null)
			{
				return;
			}
			double[] array = GroupInvoker.IncreaseFunction(pdfCosArray);
			if (array.Length >= 4 && array[0] == 32768.0 && array[1] == 32768.0 && array[2] == -32768.0 && array[3] == -32768.0)
			{
				return;
			}
			if (array.Length < 4)
			{
				return;
			}
			// The clip rectangle is built from the BBox values before any DeployMethod call below,
			// and CreateRectanglePath copies them into new arrays.
			GraphicPath graphicPath = CreateRectanglePath(array);
			// DeployMethod is applied to the box at most once: here for a non-normal blend mode or
			// a soft mask, or in the group branch for a normal blend with no mask. Neither runs in
			// the next-gen engine.
			if ((state.BlendMode != PdfBlendMode.Normal || state.FormatSymbol != null) && !nextGenEngine)
			{
				RegistryOptions.DeployMethod(pdfMatrix, array);
			}
			PdfTransparencyGroup pdfTransparencyGroup = pdfFormXObject.TransparencyGroup as PdfTransparencyGroup;
			if (pdfTransparencyGroup != null)
			{
				if (state.BlendMode == PdfBlendMode.Normal && state.FormatSymbol == null && !nextGenEngine)
				{
					RegistryOptions.DeployMethod(pdfMatrix, array);
				}
				BeginTransparencyGroup(array, pdfRenderingGraphicsState, pdfTransparencyGroup);
			}
			// The form runs inside its own saved state, clipped to its BBox, with a child parser
			// that AddView can stop. The stream is in activeForms only while it is being parsed;
			// the finally block removes it even when parsing throws.
			SaveState(pdfRenderingGraphicsState);
			ClipPath(graphicPath, pdfRenderingGraphicsState, PdfFillMode.Clip, false);
			ContextContext contextContext = new ContextContext(pdfRenderingGraphicsState, resourceCache, pageIndex, errors, buffer, layerRenderTarget, layerConfiguration, viewerContext, renderThreadCount);
			contextContext.OpenConfig = errorHandling;
			contextContext.nextNode = fontSubstitution;
			contextContext.Context = new PdfFormXObject(formStream);
			contextContext.UncheckView = imageDecoderContext;
			activeParsers.Add(contextContext);
			AttachHandlers(contextContext);
			activeForms.Add(formStream);
			try
			{
				contextContext.ParseContent(formStream.DecodedStream, true, false);
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid form content is rethrown under Default and ThrowExceptionForAnyErrors.
				// Otherwise the form ends early and drawing continues with the steps below.
				if (errorHandling == PdfRenderingErrorHandling.Default || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			finally
			{
				activeForms.Remove(formStream);
			}
			contextContext.HandleEndParsing();
			DetachHandlers(contextContext);
			activeParsers.Remove(contextContext);
			// The state is restored before the transparency group is closed, so the group is ended
			// with the caller's original state.
			RestoreState(pdfRenderingGraphicsState);
			if (pdfTransparencyGroup != null)
			{
				EndTransparencyGroup(state, pdfTransparencyGroup);
			}
		}

		/// <summary>
		/// With a soft mask present, the mask BBox is passed to ResolveMethod. Outside the next-gen
		/// engine the box goes through the mask CTM and then pageMatrix; in the next-gen engine the
		/// state CTM is set to the mask CTM instead and put back afterwards. OpenServer is called
		/// whether or not there is a mask.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState state)
		{
			if (state.FormatSymbol != null)
			{
				double[] array = GroupInvoker.IncreaseFunction(state.FormatSymbol.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
				PdfMatrix cTM = state.CTM;
				if (state.FormatSymbol.Mask.Matrix != null)
				{
					pdfMatrix.Multiply(state.FormatSymbol.Mask.Matrix, false);
				}
				if (!nextGenEngine)
				{
					RegistryOptions.DeployMethod(pdfMatrix, array);
					RegistryOptions.DeployMethod(pageMatrix, array);
				}
				else
				{
					state.CTM = pdfMatrix;
				}
				renderer.ResolveMethod(array, state);
				state.CTM = cTM;
				// The mask form is drawn with no mask, normal blend and full alpha, so it is not
				// itself masked or faded. Its transparency group is detached during the draw so
				// DrawForm opens no group, and it is reattached afterwards.
				PdfRenderingGraphicsState pdfRenderingGraphicsState = new PdfRenderingGraphicsState(state);
				pdfRenderingGraphicsState.FormatSymbol = null;
				pdfRenderingGraphicsState.BlendMode = PdfBlendMode.Normal;
				pdfRenderingGraphicsState.FillAlpha = 1.0;
				pdfRenderingGraphicsState.StrokeAlpha = 1.0;
				PdfGroupXObject transparencyGroup = state.FormatSymbol.Mask.TransparencyGroup;
				state.FormatSymbol.Mask.TransparencyGroup = null;
				DrawForm(state.FormatSymbol.Mask.CosDictionary as PdfCosStream, pdfRenderingGraphicsState, false);
				state.FormatSymbol.Mask.TransparencyGroup = transparencyGroup;
				renderer.UnregisterAddin(state);
			}
			renderer.OpenServer(state);
		}

		/// <summary>
		/// Builds a closed rectangle from [x1, y1, x2, y2]: one item at (x1, y1), three more at
		/// (x2, y1), (x2, y2) and (x1, y2), and a final item with no points. For bbox [0 0 10 20]
		/// the corners are (0,0), (10,0), (10,20) and (0,20).
		/// </summary>
		private GraphicPath CreateRectanglePath(double[] bbox)
		{
			GraphicPathItem item = new GraphicPathItem
			{
				ItemCommand = 1,
				Points = new double[]
				{
					bbox[0],
					bbox[1]
				}
			};
			GraphicPath graphicPath = new GraphicPath(item);
			GraphicPathItem item2 = new GraphicPathItem
			{
				ItemCommand = 2,
				Points = new double[]
				{
					bbox[2],
					bbox[1]
				}
			};
			graphicPath.PrintPath(item2);
			GraphicPathItem item3 = new GraphicPathItem
			{
				ItemCommand = 2,
				Points = new double[]
				{
					bbox[2],
					bbox[3]
				}
			};
			graphicPath.PrintPath(item3);
			GraphicPathItem item4 = new GraphicPathItem
			{
				ItemCommand = 2,
				Points = new double[]
				{
					bbox[0],
					bbox[3]
				}
			};
			graphicPath.PrintPath(item4);
			GraphicPathItem item5 = new GraphicPathItem
			{
				ItemCommand = 6,
				Points = new double[0]
			};
			graphicPath.PrintPath(item5);
			return graphicPath;
		}

		/// <summary>
		/// BeginPattern and EndPattern bracket the parsing of a tiling pattern cell so the renderer
		/// can collect what the cell draws.
		/// </summary>
		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			renderer.JoinTreeNode(pattern, state);
		}

		private void EndPattern(GraphicPattern pattern)
		{
			renderer.ProcessPackage(pattern);
		}

		/// <summary>
		/// Only pattern type 1, or a pattern with no type (the default is 1), is handled; any other
		/// pattern type leaves the state untouched. A PaintType of 1 or no PaintType gives a
		/// coloured pattern, and any other value gives an uncoloured one. XStep and YStep default
		/// to 0, and the matrix defaults to identity.
		/// </summary>
		private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool stroke)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1.0) == 1)
			{
				PdfTilingPattern pdfTilingPattern = null;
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
				double[] array = new double[]
				{
					1.0,
					0.0,
					0.0,
					1.0,
					0.0,
					0.0
				};
				PdfCosArray pdfCosArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
				if (pdfCosArray != null)
				{
					array = GroupInvoker.IncreaseFunction(pdfCosArray);
				}
				graphicPattern.Matrix = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
				// The cell is parsed with a state whose CTM is the pattern matrix alone, not the
				// current CTM, and with every layer included (AllContent). The pattern is marked
				// active in activeForms so a cell that uses its own pattern is not parsed again.
				// This parser is not added to activeParsers.
				PdfRenderingGraphicsState pdfRenderingGraphicsState = new PdfRenderingGraphicsState();
				pdfRenderingGraphicsState.CTM = new PdfMatrix(graphicPattern.Matrix);
				PdfCosArray pdfCosArray2 = patternDictionary[PdfNames.BBox] as PdfCosArray;
				if (pdfCosArray2 != null)
				{
					double[] array2 = GroupInvoker.IncreaseFunction(pdfCosArray2);
					if (array2.Length >= 4 && !activeForms.Contains(patternDictionary))
					{
						graphicPattern.Bbox = array2;
						BeginPattern(graphicPattern, pdfRenderingGraphicsState);
						ContextContext contextContext = new ContextContext(pdfRenderingGraphicsState, resourceCache, pageIndex, errors, buffer, PdfLayerRenderTarget.AllContent, layerConfiguration, viewerContext, renderThreadCount);
						contextContext.Context = pdfTilingPattern.PatternContainer;
						contextContext.UncheckView = imageDecoderContext;
						contextContext.OpenConfig = errorHandling;
						AttachHandlers(contextContext);
						activeForms.Add(patternDictionary);
						try
						{
							contextContext.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
						}
						finally
						{
							activeForms.Remove(patternDictionary);
						}
						DetachHandlers(contextContext);
						EndPattern(graphicPattern);
					}
				}
				// The pattern is stored as the stroke or the fill pattern. Its cell is parsed even
				// when it has no usable BBox, in which case it is never drawn.
				double[] array3;
				PdfPatternColorSpace pdfPatternColorSpace;
				if (stroke)
				{
					array3 = state.StrokeColor;
					state.StrokePattern = graphicPattern;
					pdfPatternColorSpace = (state.StrokeColorSpace as PdfPatternColorSpace);
				}
				else
				{
					array3 = state.FillColor;
					state.FillPattern = graphicPattern;
					pdfPatternColorSpace = (state.FillColorSpace as PdfPatternColorSpace);
				}
				// An uncoloured pattern takes its colour from the current components, read through
				// the base colour-space name in the second element of the pattern colour-space
				// array. Only three names are recognised; any other name leaves ArgbFill unset.
				if (num == 2)
				{
					PdfColorSpace pdfColorSpace = null;
					PdfCosArray pdfCosArray3 = pdfPatternColorSpace.CosObject as PdfCosArray;
					if (pdfCosArray3 != null && pdfCosArray3.Length > 1 && pdfCosArray3[1] is PdfCosName)
					{
						string value = (pdfCosArray3[1] as PdfCosName).Value;
						if (!(value == TeltanexResolver.IncreaseFunction(27571)))
						{
							if (!(value == TeltanexResolver.IncreaseFunction(27592)))
							{
								if (value == TeltanexResolver.IncreaseFunction(27615))
								{
									pdfColorSpace = new PdfGrayColorSpace();
								}
							}
							else
							{
								pdfColorSpace = new PdfCmykColorSpace();
							}
						}
						else
						{
							pdfColorSpace = new PdfRgbColorSpace();
						}
						if (pdfColorSpace != null)
						{
							byte[] array4 = new byte[3];
							pdfColorSpace.ConvertToRgb(array3, 0, array4, 0);
							// 4278190080 is 0xFF000000, an opaque alpha byte, with the red, green
							// and blue bytes added below it. For example, RGB 255, 128, 0 gives
							// 0xFFFF8000.
							graphicPattern.ArgbFill = (int)(4278190080u + ((uint)array4[0] << 16) + ((uint)array4[1] << 8) + (uint)array4[2]);
						}
					}
				}
			}
		}

		/// <summary>
		/// When the font check on the state matches PageType.lastMessage, the glyphs are drawn as
		/// forms by DrawType3Text instead of as outlines.
		/// </summary>
		private void DrawText(PdfRenderingGraphicsState state)
		{
			if (state.GenerateDockingPane.UpdateClient.ClearBitmap.ReduceFile == PageType.lastMessage)
			{
				DrawType3Text(state);
				return;
			}
			PdfMatrix pdfMatrix = null;
			GraphicPath graphicPath = new GraphicPath();
			// Each glyph's outlines are placed at its X, Y position using a copy of SplitDirectory
			// and merged into one path, so the whole text run is painted in a single call. Glyphs
			// without a VectorGlyph add nothing.
			for (int i = 0; i < state.UnregisterIcon.Count; i++)
			{
				pdfMatrix = new PdfMatrix(state.SplitDirectory);
				pdfMatrix.TX = state.UnregisterIcon[i].X;
				pdfMatrix.TY = state.UnregisterIcon[i].Y;
				if (state.UnregisterIcon[i].VectorGlyph != null)
				{
					for (int j = 0; j < state.UnregisterIcon[i].VectorGlyph.IncreaseFunction.Count; j++)
					{
						GraphicPath graphicPath2 = new GraphicPath(state.UnregisterIcon[i].VectorGlyph.IncreaseFunction[j]);
						graphicPath2.RegisterForm(pdfMatrix);
						graphicPath2.CopyStream(pdfMatrix.TX, pdfMatrix.TY);
						graphicPath2.UpdateForm();
						graphicPath.PrintPlugin(graphicPath2);
					}
				}
			}
			graphicPath.DetachRegistry();
			// A clip path built up by earlier text in Clip mode is applied and cleared before text
			// in any other mode is painted.
			if (state.TextRenderingMode != PdfTextRenderingMode.Clip && state.ShowDisk != null)
			{
				ClipPath(state.ShowDisk, state, PdfFillMode.Clip, false);
				state.ShowDisk = null;
			}
			switch (state.TextRenderingMode)
			{
				case PdfTextRenderingMode.Fill:
					FillPath(graphicPath, state, PdfFillMode.Clip, true);
					break;
				case PdfTextRenderingMode.Stroke:
					StrokePath(graphicPath, state, true);
					break;
				case PdfTextRenderingMode.FillAndStroke:
					FillPath(graphicPath, state, PdfFillMode.Clip, true);
					StrokePath(graphicPath, state, true);
					break;
				case PdfTextRenderingMode.FillAndClip:
					FillPath(graphicPath, state, PdfFillMode.Clip, true);
					ClipPath(graphicPath, state, PdfFillMode.Clip, true);
					break;
				case PdfTextRenderingMode.StrokeAndClip:
					StrokePath(graphicPath, state, true);
					ClipPath(graphicPath, state, PdfFillMode.Clip, true);
					break;
				case PdfTextRenderingMode.FillStrokeAndClip:
					FillPath(graphicPath, state, PdfFillMode.Clip, true);
					StrokePath(graphicPath, state, true);
					ClipPath(graphicPath, state, PdfFillMode.Clip, true);
					break;
				// In Clip mode nothing is painted. The outlines are added to the pending clip
				// path, to be applied by a later non-Clip call. Any mode not listed here paints
				// nothing.
				case PdfTextRenderingMode.Clip:
					if (state.ShowDisk != null)
					{
						state.ShowDisk.PrintPlugin(graphicPath);
					}
					else
					{
						state.ShowDisk = graphicPath;
					}
					break;
			}
		}

		/// <summary>
		/// When the font has no Resources, the page Resources are written into the font dictionary
		/// itself, so each later glyph stream resolves names through the page.
		/// </summary>
		private void DrawType3Text(PdfRenderingGraphicsState state)
		{
			PdfMatrix pdfMatrix = null;
			WindowInfo windowInfo = state.GenerateDockingPane.UpdateClient.ClearBitmap as WindowInfo;
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
			}
			// The copied state strokes with the fill colour, so a glyph that strokes draws in the
			// text fill colour.
			PdfRenderingGraphicsState pdfRenderingGraphicsState = new PdfRenderingGraphicsState(state);
			pdfRenderingGraphicsState.StrokeColor = state.FillColor;
			pdfRenderingGraphicsState.StrokeColorSpace = state.FillColorSpace;
			double[] array = new double[3];
			for (int i = 0; i < pdfRenderingGraphicsState.UnregisterIcon.Count; i++)
			{
				pdfMatrix = new PdfMatrix(pdfRenderingGraphicsState.SplitDirectory);
				pdfMatrix.TX = pdfRenderingGraphicsState.UnregisterIcon[i].X;
				pdfMatrix.TY = pdfRenderingGraphicsState.UnregisterIcon[i].Y;
				// Each glyph CTM is the text CTM multiplied by a matrix holding the glyph
				// position.
				pdfRenderingGraphicsState.CTM.UpdateFrom(state.CTM);
				pdfRenderingGraphicsState.CTM.Multiply(pdfMatrix);
				PdfMatrix editStub = windowInfo.EditStub;
				// A glyph without a stream is skipped.
				PdfStream pdfStream = windowInfo.UpdateDomain(pdfRenderingGraphicsState.UnregisterIcon[i].GlyphIndex);
				if (pdfStream != null)
				{
					pdfRenderingGraphicsState.GenerateDockingPane.ConnectToolbar(pdfRenderingGraphicsState.UnregisterIcon[i].GlyphIndex, array);
					// array[2] sets the glyph BBox half-size in tens. A zero becomes 10, which
					// gives a BBox from −100 to 100 on both axes.
					if (array[2] == 0.0)
					{
						array[2] = 10.0;
					}
					pdfStream.Position = 0L;
					byte[] array2 = new byte[pdfStream.Length];
					pdfStream.Read(array2, 0, array2.Length);
					// Each glyph gets a new stream object, so the activeForms check in DrawForm
					// never skips a glyph just because it was drawn earlier. The EditStub matrix
					// becomes the form Matrix.
					PdfCosStream pdfCosStream = new PdfCosStream();
					pdfCosStream.Stream = array2;
					PdfCosArray pdfCosArray = new PdfCosArray();
					pdfCosArray.Add(new PdfCosNumber(-array[2] * 10.0));
					pdfCosArray.Add(new PdfCosNumber(-array[2] * 10.0));
					pdfCosArray.Add(new PdfCosNumber(array[2] * 10.0));
					pdfCosArray.Add(new PdfCosNumber(array[2] * 10.0));
					pdfCosStream[PdfNames.BBox] = pdfCosArray;
					PdfCosArray pdfCosArray2 = new PdfCosArray();
					pdfCosArray2.Add(new PdfCosNumber(editStub.M11));
					pdfCosArray2.Add(new PdfCosNumber(editStub.M12));
					pdfCosArray2.Add(new PdfCosNumber(editStub.M21));
					pdfCosArray2.Add(new PdfCosNumber(editStub.M22));
					pdfCosArray2.Add(new PdfCosNumber(editStub.TX));
					pdfCosArray2.Add(new PdfCosNumber(editStub.TY));
					pdfCosStream[PdfNames.Matrix] = pdfCosArray2;
					pdfCosStream[PdfNames.Resources] = pdfRenderingGraphicsState.FontDictionary[PdfNames.Resources];
					DrawForm(pdfCosStream, pdfRenderingGraphicsState, true);
				}
			}
		}

		/// <summary>
		/// The BBox is copied so the caller's array keeps its values. The renderer receives the
		/// group box both before and after pageMatrix is applied.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			double[] array = new double[bbox.Length];
			Array.Copy(bbox, array, bbox.Length);
			RegistryOptions.DeployMethod(pageMatrix, array);
			renderer.ListActivator(bbox, array, state, group);
		}

		private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			renderer.ChangeNetwork(state, group);
		}

		/// <summary>
		/// Passed to every nested parser. It is true in viewer mode, with a positive thread count,
		/// or for a DatabaseTree renderer.
		/// </summary>
		private bool viewerContext;

		private int renderThreadCount;

		private byte[] buffer;

		/// <summary>
		/// Chooses between the two matrix paths in DrawForm and ApplySoftMask.
		/// </summary>
		private bool nextGenEngine;

		private PdfPage page;

		private int pageIndex;

		private List<PdfRenderingError> errors;

		private PdfRenderingErrorHandling errorHandling;

		/// <summary>
		/// Set by QuoteTemplate. Tiling patterns, soft masks and transparency groups use it to map
		/// boxes to output space.
		/// </summary>
		private PdfMatrix pageMatrix;

		/// <summary>
		/// Assigned only in QuoteTemplate, and only when rendering was not stopped first.
		/// </summary>
		private TeltanexOptions renderer;

		/// <summary>
		/// Holds the page parser and each form parser while they run, so AddView can stop them.
		/// </summary>
		private List<ContextContext> activeParsers;

		/// <summary>
		/// Holds the form streams and pattern dictionaries now being parsed; used as the recursion
		/// guard.
		/// </summary>
		private HashSet<object> activeForms;

		private PdfImageDecoderContext imageDecoderContext;

		private PdfFontSubstitution fontSubstitution;

		private Dictionary<long, object> resourceCache;

		private PdfLayerRenderTarget layerRenderTarget;

		private PdfCosDictionary layerConfiguration;

		/// <summary>
		/// Set by AddView and never cleared, so a stopped instance renders nothing more.
		/// </summary>
		private bool stopped;
	}
}
