/*
 * Drives the drawing of one PDF page, or of a single annotation, by feeding parsed page content
 * into an AspectCollection renderer. OrderContext and CleanBuilder are the entry points: each
 * builds pageMatrix, stores the renderer, and then runs RenderPageContent or UncheckEditor. Those
 * methods gather per-call settings into fields and run a MethoselneNoer content parser whose
 * events are wired to private handlers. The handlers forward drawing operations to the renderer
 * and recurse into form XObjects, tiling patterns, soft masks and Type 3 glyph streams, each
 * through a nested parser that shares workBuffer, glyphPath and the error list. BuildResource can
 * cancel work by setting a flag that the loops check and by stopping every parser still in
 * activeRenderers.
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

namespace SeldaZo
{
	/// <summary>
	/// Per-page rendering state shared by every nested parse of one page; an entry point must run
	/// first so that renderer and pageMatrix are set before any handler fires.
	/// </summary>
	internal class DeviceToken
	{
		/// <summary>
		/// Reused for every text run; RenderText refills it on each call, so anything that must
		/// outlive a call has to be copied out of it.
		/// </summary>
		private ExtensibleGraphicPath glyphPath;
		private bool concurrentRendering;
		private int renderThreadCount;
		/// <summary>
		/// Handed to every MethoselneNoer this instance creates, so all nested parsers of the page
		/// work in the same buffer.
		/// </summary>
		private byte[] workBuffer;
		/// <summary>
		/// Set to true by OrderContext or CleanBuilder when either of two option keys is present,
		/// then reassigned by RenderPageContent and UncheckEditor from the first key alone.
		/// </summary>
		private bool useNextGenEngine;
		private PdfPage page;
		private int pageIndex;
		private List<PdfRenderingError> renderingErrors;
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Built by OrderContext or CleanBuilder; pattern fills, the soft mask box and transparency
		/// group boxes are mapped through it.
		/// </summary>
		private PdfMatrix pageMatrix;
		private AspectCollection renderer;
		/// <summary>
		/// Parsers currently running; BuildResource calls Stop on each entry, so a parser must be
		/// added before it parses and removed afterwards.
		/// </summary>
		private List<MethoselneNoer> activeRenderers;
		private PdfImageDecoderContext imageDecoderContext;
		private PdfFontSubstitution fontSubstitution;
		private Dictionary<long, object> globalCache;
		private PdfLayerRenderTarget layerRenderTarget;
		private PdfCosDictionary layerConfiguration;
		/// <summary>
		/// Set only by BuildResource; the content and annotation loops test it and return early.
		/// </summary>
		private bool cancelled;

		/// <summary>
		/// The caller's error list is stored by reference, so errors recorded during rendering
		/// appear in that same list.
		/// </summary>
		internal DeviceToken(PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> renderingErrors)
		{
			this.page = page;
			this.activeRenderers = new List<MethoselneNoer>();
			this.cancelled = false;
			this.useNextGenEngine = false;
			this.pageIndex = pageIndex;
			this.renderingErrors = renderingErrors;

			// A work buffer supplied through the settings is reused; otherwise a new
			// 1,048,576-byte buffer is allocated for this page.
			if (settings.InternalContext.RenderListWorkbuffer != null)
			{
				this.workBuffer = settings.InternalContext.RenderListWorkbuffer;
			}
			else
			{
				this.workBuffer = new byte[1048576];
			}

			// A shared path from the settings has RegisterMemory called on it before use; a new
			// path gets no such call.
			if (settings.InternalContext.ParsingGraphicPath != null)
			{
				this.glyphPath = settings.InternalContext.ParsingGraphicPath;
				this.glyphPath.RegisterMemory();
			}
			else
			{
				this.glyphPath = new ExtensibleGraphicPath();
			}
		}

		/// <summary>
		/// Returns the page index given to the constructor.
		/// </summary>
		internal int CleanContext
		{
			get
			{
				return this.pageIndex;
			}
		}

		/// <summary>
		/// Full-page entry point: builds pageMatrix from the crop box, optionally swaps in the tile
		/// renderer's matrix, and renders unless already cancelled; dpiX and dpiY are passed on
		/// unchanged.
		/// </summary>
		internal void OrderContext(PdfTileRenderer tileRenderer, AspectCollection renderer, double dpiX,
								  double dpiY, PdfRendererSettings settings,
								  Dictionary<string, string> options)
		{
			PdfStandardRectangle cropBox = this.page.CropBox;

			// A page without a CropBox falls back to its MediaBox.
			if (cropBox == null)
			{
				cropBox = this.page.MediaBox;
			}

			// The crop box is rebuilt from the corners of a BoundingBox, and all later steps use
			// the rebuilt rectangle.
			BoundingBox cropBoxBounds = new BoundingBox(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY);

			cropBox = new PdfStandardRectangle(cropBoxBounds.X1, cropBoxBounds.Y1, cropBoxBounds.X2, cropBoxBounds.Y2);

			pageMatrix = new PdfMatrix();

			// scaleX and scaleY are both 1, so the scale step only flips the sign of y; a crop box
			// of (10, 20, 600, 800) gives a translation of (-10, -800) before that flip and the
			// page rotation.
			double scaleX = 1;
			double scaleY = 1;

			pageMatrix.Translate(-cropBox.LLX, -cropBox.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

			// Either of two option keys selects the next-gen path: the rendering surface bounds
			// are moved to the origin with width and height kept, and a tile renderer, when given,
			// supplies the whole matrix instead.
			if (options.ContainsKey(DomainResolver.SearchEditor(3650)) || options.ContainsKey(DomainResolver.SearchEditor(30406)))
			{
				this.useNextGenEngine = true;

				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (tileRenderer != null)
				{
					pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, this.page.Rotation);
				}
			}

			// BuildResource may already have run, in which case no renderer is stored and nothing
			// is drawn.
			if (!cancelled)
			{
				this.renderer = renderer;

				RenderPageContent(renderer, dpiX, dpiY, settings, options);
			}
		}

		/// <summary>
		/// Single-annotation entry point: builds a matrix sized to the annotation's Rect and
		/// renders only that annotation; if Rect is missing or not an array, nothing happens.
		/// checkState is passed through to choose a check box appearance.
		/// </summary>
		internal void CleanBuilder(PdfAnnotation annotation, AspectCollection renderer, double dpiX,
								  double dpiY, PdfRendererSettings settings,
								  Dictionary<string, string> options, int checkState)
		{
			this.renderer = renderer;

			PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

			if (rect != null)
			{
				double pageHeight = 0;

				// Height is the absolute difference of Rect elements 3 and 1; for Rect [10, 20,
				// 110, 70] it is 50, and with fewer than four elements it stays 0.
				if (rect.Length > 3)
				{
					pageHeight = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
				}

				pageMatrix = new PdfMatrix();

				double scaleX = 1;
				double scaleY = 1;

				// Only y is translated, by the annotation height, so the annotation box is not
				// offset by its position on the page.
				pageMatrix.Translate(0, -pageHeight);
				pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);
				
				// The same option keys as in OrderContext; here no tile renderer can replace the
				// matrix.
				if (options.ContainsKey(DomainResolver.SearchEditor(3650)) || options.ContainsKey(DomainResolver.SearchEditor(30406)))
				{
					this.useNextGenEngine = true;

					if (settings.RenderingSurface != null)
					{
						settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}

				UncheckEditor(annotation, renderer, dpiX, dpiY, settings, options, checkState);
			}
		}

		/// <summary>
		/// Cancels rendering: the flag stops the stream and annotation loops at their next check,
		/// and Stop is called on each parser still listed as active.
		/// </summary>
		internal void BuildResource()
		{
			this.cancelled = true;

			for (int i = 0; i < this.activeRenderers.Count; i++)
			{
				this.activeRenderers[i].Stop();
			}
		}

		/// <summary>
		/// Copies per-call settings into fields, joins the page content streams into one stream,
		/// parses it with handlers attached, then draws visible annotations and calls ChangeVector.
		/// Errors are rethrown or recorded according to ErrorHandling.
		/// </summary>
		private void RenderPageContent(AspectCollection renderer, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			this.layerRenderTarget = settings.LayerRenderTarget;
			this.layerConfiguration = settings.ReduceMenuItem;
			this.fontSubstitution = settings.FontSubstitution;
			this.globalCache = settings.GlobalCache;
			this.useNextGenEngine = options.ContainsKey(DomainResolver.SearchEditor(3650));
			this.errorHandling = settings.ErrorHandling;

			PdfStandardRectangle cropBox = this.page.CropBox;

			if (cropBox == null)
			{
				cropBox = this.page.MediaBox;
			}

			this.imageDecoderContext = new PdfImageDecoderContext();
			// Each decoder flag is true when its option key is present; the option values are
			// never read.
			this.imageDecoderContext.DecodeForRendering = options.ContainsKey(DomainResolver.SearchEditor(30431));
			this.imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(DomainResolver.SearchEditor(3650));
			this.imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(DomainResolver.SearchEditor(30464));
			this.imageDecoderContext.DecodeToBgra = options.ContainsKey(DomainResolver.SearchEditor(30501));
			this.imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(DomainResolver.SearchEditor(30526));
			this.imageDecoderContext.Force32BitImages = options.ContainsKey(DomainResolver.SearchEditor(30565));

			// Contents may be an array of streams or a single stream; the two cases are handled
			// separately below.
			PdfCosArray contents = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;

			PdfStream combinedStream = null;

			if (contents != null)
			{
				// Array case: the decoded streams are concatenated into one block stream, with
				// fixed bytes written before the first and after the last and a separator byte
				// after each.
				combinedStream = new PdfBlockStream();

				combinedStream.WriteByte(113);
				combinedStream.WriteByte(10);

				for (int i = 0; i < contents.Length; i++)
				{
					// Cancellation is checked before each stream; returning here skips parsing,
					// annotations and ChangeVector.
					if (this.cancelled)
					{
						return;
					}

					PdfCosStream contentStream = contents[i] as PdfCosStream;

					// Array entries that are not streams are skipped without error.
					if (contentStream != null)
					{
						contentStream.DecodedStream.WriteTo(combinedStream);

						combinedStream.WriteByte(32);
					}
				}

				combinedStream.WriteByte(81);
				combinedStream.WriteByte(10);

				PdfPageRenderer.SelectControl(combinedStream, cropBox);
			}
			else
			{
				PdfCosStream contentStream = this.page.CosDictionary[PdfNames.Contents] as PdfCosStream;

				if (contentStream != null)
				{
					// Single-stream case: the decoded stream is used directly and one byte is
					// appended to it before it is handed to SelectControl.
					combinedStream = contentStream.DecodedStream;
					combinedStream.WriteByte(10);

					PdfPageRenderer.SelectControl(combinedStream, cropBox);
				}
			}

			if (this.cancelled)
			{
				return;
			}

			// Concurrent rendering is on for a viewer context, a positive thread count or a
			// FileProvider renderer; a thread count of 0 becomes 1, so viewer rendering with 0
			// threads runs concurrently on one thread.
			this.concurrentRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is FileProvider;
			this.renderThreadCount = settings.RenderThreadCount;

			if (this.renderThreadCount == 0)
			{
				this.renderThreadCount = 1;
			}

			try
			{
				// The parser is created even when there is no content, because the annotation loop
				// uses it to test optional content entries.
				MethoselneNoer contentRenderer = new MethoselneNoer(this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.ReduceMenuItem, this.concurrentRendering, this.renderThreadCount);

				if (combinedStream != null)
				{
					// Writing left the stream position at its end, so it is rewound before
					// parsing.
					combinedStream.Position = 0;
					contentRenderer.messageEnabled = this.fontSubstitution;
					contentRenderer.QuoteProject = this.imageDecoderContext;
					contentRenderer.Context = this.page;
					contentRenderer.JoinStream = this.errorHandling;
					// Registered as active for the duration of the parse so that BuildResource can
					// stop it; the handlers are attached only for this parse.
					this.activeRenderers.Add(contentRenderer);

					AttachContentHandlers(contentRenderer);

					// The top-level parse starts with an empty set of visited forms.
					contentRenderer.ParseContent(combinedStream, true, true, new HashSet<PdfCosDictionary>());

					DetachContentHandlers(contentRenderer);

					this.activeRenderers.Remove(contentRenderer);
				}

				// The text, image and graphics flags are saved and all forced on while annotations
				// are drawn, then restored after the annotation loop.
				bool textRendering = settings.RenderText;
				bool imageRendering = settings.RenderImages;
				bool graphicsRendering = settings.RenderGraphics;

				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;

				// Annotations are drawn only when InternalContext.Data is null.
				if (settings.InternalContext.Data == null)
				{
					for (int i = 0; i < this.page.Annotations.Count; i++)
					{
						if (this.cancelled)
						{
							return;
						}

						bool proceed = true;

						// An annotation with an OC dictionary is drawn only if DetachReference
						// accepts it for the current LayerRenderTarget.
						PdfCosDictionary ocDictionary = this.page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;

						if (ocDictionary != null)
						{
							proceed = contentRenderer.DetachReference(ocDictionary, settings.LayerRenderTarget);
						}

						if (proceed)
						{
							// Widgets are skipped when their visibility is Hidden or form fields
							// are off; any other annotation is skipped when annotations are off or
							// it is flagged Hidden or Invisible.
							if (this.page.Annotations[i].Type == PdfAnnotationType.Widget)
							{
								var w = this.page.Annotations[i] as PdfFieldWidget;

								if (w.Visibility == PdfFieldWidgetVisibility.Hidden)
								{
									continue;
								}

								if (!settings.RenderFormFields)
								{
									continue;
								}
							}
							else if (!settings.RenderAnnotations || this.page.Annotations[i].Hidden || this.page.Annotations[i].Invisible)
							{
								continue;
							}

							// -1 makes a check box use its own Checked state when choosing an
							// appearance.
							RenderAnnotationAppearance(this.page.Annotations[i], -1);
						}
					}

					settings.RenderText = textRendering;
					settings.RenderImages = imageRendering;
					settings.RenderGraphics = graphicsRendering;
				}

				renderer.ChangeVector();
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is rethrown when ErrorHandling is the enum default or
				// ThrowExceptionForAnyErrors; otherwise it is dropped without being recorded.
				if (settings.ErrorHandling == default(PdfRenderingErrorHandling) || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				// Invalid data is rethrown only under ThrowExceptionForAnyErrors and is otherwise
				// dropped without being recorded.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception exc)
			{
				// Any other exception is rethrown only under ThrowExceptionForAnyErrors; otherwise
				// it is recorded as a GenericError carrying its message, and rendering of this
				// page ends.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, exc.Message);

				this.renderingErrors.Add(renderingError);
			}
		}

		/// <summary>
		/// Draws one annotation's appearance with the same field setup and error rules as
		/// RenderPageContent but without page content and without the visibility filters of the
		/// annotation loop.
		/// </summary>
		internal void UncheckEditor(PdfAnnotation annotation, AspectCollection renderer, double dpiX,
								   double dpiY, PdfRendererSettings settings,
								   Dictionary<string, string> options, int checkState)
		{
			this.layerRenderTarget = settings.LayerRenderTarget;
			this.layerConfiguration = settings.ReduceMenuItem;
			this.fontSubstitution = settings.FontSubstitution;
			this.globalCache = settings.GlobalCache;
			this.useNextGenEngine = options.ContainsKey(DomainResolver.SearchEditor(3650));
			this.errorHandling = settings.ErrorHandling;

			this.imageDecoderContext = new PdfImageDecoderContext();
			this.imageDecoderContext.DecodeForRendering = options.ContainsKey(DomainResolver.SearchEditor(30431));
			this.imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(DomainResolver.SearchEditor(3650));
			this.imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(DomainResolver.SearchEditor(30464));
			this.imageDecoderContext.DecodeToBgra = options.ContainsKey(DomainResolver.SearchEditor(30501));
			this.imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(DomainResolver.SearchEditor(30526));
			this.imageDecoderContext.Force32BitImages = options.ContainsKey(DomainResolver.SearchEditor(30565));

			// Cancellation is checked only after the decoder context is built.
			if (this.cancelled)
			{
				return;
			}

			this.concurrentRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is FileProvider;
			this.renderThreadCount = settings.RenderThreadCount;

			if (this.renderThreadCount == 0)
			{
				this.renderThreadCount = 1;
			}

			try
			{
				MethoselneNoer annotationRenderer = new MethoselneNoer(this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.ReduceMenuItem, this.concurrentRendering, this.renderThreadCount);

				// checkState picks the check box appearance: -1 uses the widget's Checked state, 1
				// the checked appearance and any other value the unchecked one.
				RenderAnnotationAppearance(annotation, checkState);

				renderer.ChangeVector();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == default(PdfRenderingErrorHandling) || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
			catch (Exception exc)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, exc.Message);

				this.renderingErrors.Add(renderingError);
			}
		}

		/// <summary>
		/// Picks an appearance stream, generating one when a non-check annotation has none, then
		/// draws it as a form XObject scaled so its BBox fills the annotation Rect.
		/// </summary>
		private void RenderAnnotationAppearance(PdfAnnotation annotation, int checkState)
		{
			PdfCosStream apStream = null;

			PdfCheckWidget cb = annotation as PdfCheckWidget;

			if (cb != null)
			{
				// For checkState -1 the widget's Checked property chooses; 1 forces the checked
				// appearance and any other value, such as 0, the unchecked one.
				PdfAnnotationAppearance apNormal = checkState == -1 ? cb.Checked ? cb.CheckedStateNormalAppearance : cb.UncheckedStateNormalAppearance : checkState == 1 ? cb.CheckedStateNormalAppearance : cb.UncheckedStateNormalAppearance;

				if (apNormal != null)
				{
					apStream = apNormal.CosDictionary as PdfCosStream;
				}
			}
			else
			{
				if (annotation.NormalAppearance != null)
				{
					apStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
				}
			}

			// Only non-check annotations with no appearance get one generated, and only when the
			// visual rectangle has positive width and height; check widgets without an appearance
			// draw nothing.
			if (apStream == null && cb == null)
			{
				if (annotation.VisualRectangle != null)
				{
					PdfVisualRectangle visualRectangle = annotation.VisualRectangle;

					if (visualRectangle.Width > 0 && visualRectangle.Height > 0)
					{
						annotation.CreateAppearance(true);

						if (annotation.NormalAppearance != null)
						{
							apStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
						}
					}
				}
			}

			if (apStream != null)
			{
				PdfCosArray rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

				if (rectArray != null)
				{
					double left, top, right, bottom;

					// Normalized so that left ≤ right and top ≤ bottom, which keeps width and
					// height non-negative.
					NormalizeRectangle(rectArray, out left, out top, out right, out bottom);

					double width = right - left;
					double height = bottom - top;

					PdfCosArray bboxArray = apStream[PdfNames.BBox] as PdfCosArray;

					// Skips drawing when the Rect has zero width or height, when either is 65535
					// or more, or when the appearance has no BBox array.
					if (bboxArray != null && width != 0d && height != 0d && width < 65535 && height < 65535)
					{
						double[] bbox = new double[4];

						NormalizeRectangle(bboxArray, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);

						PdfCosArray matrixArray = apStream[PdfNames.Matrix] as PdfCosArray;

						// The appearance Matrix, or the identity when it is absent, is applied to
						// the BBox through SymbolToken.CopyAddin before scaling.
						PdfMatrix apBBoxMatrix = matrixArray != null ? SymbolToken.SortAddin(matrixArray) : new PdfMatrix();

						SymbolToken.CopyAddin(apBBoxMatrix, bbox);

						// Scale maps the BBox size onto the Rect size: Rect [100, 200, 300, 250]
						// and BBox [0, 0, 100, 25] give width 200, height 50 and scales of 2 and
						// 2; a BBox of zero width or height gives a scale of 0.
						double scaleX = bbox[2] == bbox[0] ? 0d : width / (bbox[2] - bbox[0]);
						double scaleY = bbox[3] == bbox[1] ? 0d : height / (bbox[3] - bbox[1]);

						double tx = -(bbox[0] * scaleX);
						double ty = -(bbox[1] * scaleY);

						// Only with checkState -1 is the Rect corner added; in the example above
						// tx becomes 100 and ty 200, while an explicit check state places the
						// appearance from the origin.
						if (checkState == -1)
						{
							tx = left - (bbox[0] * scaleX);
							ty = top - (bbox[1] * scaleY);
						}

						PdfRenderingGraphicsState renderingGraphicsState = new PdfRenderingGraphicsState();

						renderingGraphicsState.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, tx, ty);

						// A fresh graphics state and visited set are used, so nothing from the
						// current page state carries into the appearance.
						RenderFormXObject(apStream, renderingGraphicsState, false, new HashSet<PdfCosDictionary>());
					}
				}
			}
		}

		/// <summary>
		/// Reads the first four numbers and swaps each pair into ascending order; [50, 80, 10, 20]
		/// yields x1 10, y1 20, x2 50, y2 80.
		/// </summary>
		private void NormalizeRectangle(PdfCosArray array, out double x1, out double y1,
							   out double x2, out double y2)
		{
			x1 = array.GetElementAsNumber(0);
			y1 = array.GetElementAsNumber(1);
			x2 = array.GetElementAsNumber(2);
			y2 = array.GetElementAsNumber(3);

			if (x2 < x1)
			{
				double tmp = x2;
				x2 = x1;
				x1 = tmp;
			}

			if (y2 < y1)
			{
				double tmp = y2;
				y2 = y1;
				y1 = tmp;
			}
		}

		/// <summary>
		/// Subscribes the fourteen handlers of this class to a parser's events; DrawImage and
		/// DrawInlineImage share the FileSerializer delegate type.
		/// </summary>
		private void AttachContentHandlers(MethoselneNoer contentRenderer)
		{
			contentRenderer.currentNode += new MemoryToken(SaveGraphicsState);
			contentRenderer.versionEnabled += new PartitionSite(RestoreGraphicsState);
			contentRenderer.variableCache += new ComponentSite(UpdateGraphicsState);
			contentRenderer.handlerPosition += new MethodLayout(StrokePath);
			contentRenderer.syncObjectList += new OptionsSet(FillPath);
			contentRenderer.firstId += new MemorySet(FillStrokePath);
			contentRenderer.nameMap += new ConditionHelper(ClipPath);
			contentRenderer.variableSet += new ToolboxStack(PaintShading);
			contentRenderer.activeCaption += new EditorConverter(ApplySoftMask);
			contentRenderer.namesLength += new FileSerializer(DrawImage);
			contentRenderer.queryEnabled += new FileSerializer(DrawInlineImage);
			contentRenderer.outputHandle += new MethodSerializer(RenderFormXObject);
			contentRenderer.nextLog += new ConnectionProvider(SetPattern);
			contentRenderer.reasonToken += new ServerScope(RenderText);
		}

		/// <summary>
		/// Removal with new delegate instances works because C# delegate removal matches on target
		/// and method, so this must mirror AttachContentHandlers exactly.
		/// </summary>
		private void DetachContentHandlers(MethoselneNoer contentRenderer)
		{
			contentRenderer.currentNode -= new MemoryToken(SaveGraphicsState);
			contentRenderer.versionEnabled -= new PartitionSite(RestoreGraphicsState);
			contentRenderer.variableCache -= new ComponentSite(UpdateGraphicsState);
			contentRenderer.handlerPosition -= new MethodLayout(StrokePath);
			contentRenderer.syncObjectList -= new OptionsSet(FillPath);
			contentRenderer.firstId -= new MemorySet(FillStrokePath);
			contentRenderer.nameMap -= new ConditionHelper(ClipPath);
			contentRenderer.variableSet -= new ToolboxStack(PaintShading);
			contentRenderer.activeCaption -= new EditorConverter(ApplySoftMask);
			contentRenderer.namesLength -= new FileSerializer(DrawImage);
			contentRenderer.queryEnabled -= new FileSerializer(DrawInlineImage);
			contentRenderer.outputHandle -= new MethodSerializer(RenderFormXObject);
			contentRenderer.nextLog -= new ConnectionProvider(SetPattern);
			contentRenderer.reasonToken -= new ServerScope(RenderText);
		}

		/// <summary>
		/// The three graphics state handlers forward the state unchanged to the renderer.
		/// </summary>
		private void SaveGraphicsState(PdfRenderingGraphicsState state)
		{
			renderer.CleanBuilder(state);
		}

		private void RestoreGraphicsState(PdfRenderingGraphicsState state)
		{
			renderer.BuildResource(state);
		}

		private void UpdateGraphicsState(PdfRenderingGraphicsState state)
		{
			renderer.FindPage(state);
		}

		/// <summary>
		/// Draws nothing when there is no stroke color space. A pattern color space with a pattern
		/// object draws through a save, PrintDrive, the shading or ResolveSelection with
		/// pageMatrix, a ClipDepth decrement and a restore; a pattern space without a pattern falls
		/// through to a plain stroke.
		/// </summary>
		private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
		{
			if (state.StrokeColorSpace != null)
			{
				if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (state.StrokePattern != null)
					{
						if (state.StrokePattern.Shading != null)
						{
							this.renderer.CleanBuilder(state);
							this.renderer.PrintDrive(path, state);
							this.renderer.ViewXmlFile(state.StrokePattern.Shading, state, false, true);
							state.ClipDepth -= 1;
							this.renderer.BuildResource(state);
						}
						else
						{
							this.renderer.CleanBuilder(state);
							this.renderer.PrintDrive(path, state);
							this.renderer.ResolveSelection(path, state, pageMatrix, true);
							state.ClipDepth -= 1;
							this.renderer.BuildResource(state);
						}

						return;
					}
				}

				renderer.UncheckEditor(path, state, isText);
			}
		}

		/// <summary>
		/// Mirrors StrokePath for fills: a pattern fill sets up the path with ReduceMenuItem and
		/// then paints the shading or the tiling pattern; otherwise ReduceNode fills directly.
		/// </summary>
		private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			if (state.FillColorSpace != null)
			{
				if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (state.FillPattern != null)
					{
						if (state.FillPattern.Shading != null)
						{
							this.renderer.CleanBuilder(state);
							this.renderer.ReduceMenuItem(path, state, fillMode, isText);
							this.renderer.ViewXmlFile(state.FillPattern.Shading, state, isText, false);
							state.ClipDepth--;
							this.renderer.BuildResource(state);
						}
						else
						{
							this.renderer.CleanBuilder(state);
							this.renderer.ReduceMenuItem(path, state, fillMode, isText);
							this.renderer.ResolveSelection(path, state, pageMatrix, isText);
							state.ClipDepth--;
							this.renderer.BuildResource(state);
						}

						return;
					}
				}

				this.renderer.ReduceNode(path, state, fillMode, isText);
			}
		}

		/// <summary>
		/// Fills first and then strokes; for a zero line width, MiterLimit is set to 0 during the
		/// stroke and the saved value is put back afterwards.
		/// </summary>
		private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			FillPath(path, state, fillMode, isText);

			double miterLimit = state.MiterLimit;

			if (state.LineWidth == 0)
			{
				state.MiterLimit = 0;
			}

			StrokePath(path, state, isText);

			if (state.LineWidth == 0)
			{
				state.MiterLimit = miterLimit;
			}
		}

		/// <summary>
		/// ProcessAssistant is called on the caller's path object itself before it is passed to
		/// ReduceMenuItem.
		/// </summary>
		private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			path.ProcessAssistant();

			renderer.ReduceMenuItem(path, state, fillMode, isText);
		}

		private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			renderer.ViewXmlFile(shading, state, true, false);
		}

		private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			renderer.ViewAspect(image, state);
		}

		private void DrawInlineImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			renderer.FindSymbol(image, state);
		}

		/// <summary>
		/// Draws a form stream through a nested parser with its own state, clipped to its BBox and
		/// wrapped in a transparency group when it has one. visitedForms holds the chain of forms
		/// being drawn, so a form that reaches itself again through nested forms returns at once.
		/// </summary>
		private void RenderFormXObject(PdfCosStream formStream, PdfRenderingGraphicsState state, bool isGlyph, HashSet<PdfCosDictionary> visitedForms)
		{
			if (visitedForms.Contains(formStream))
			{
				return;
			}

			// Added here and removed at the end, so a form drawn twice in sequence, such as A
			// drawing B twice, is allowed, while B inside B is refused.
			bool added = visitedForms.Add(formStream);

			// Copied so that the caller's state.CTM is not changed by the form matrix.
			PdfMatrix ctm = new PdfMatrix(state.CTM);

			PdfFormXObject formXObject = new PdfFormXObject(formStream);
			PdfMatrix subCTM = formXObject.Matrix;

			if (subCTM != null)
			{
				ctm.Multiply(subCTM, false);
			}

			// The form state inherits from the caller's state but gets the combined CTM and
			// ListStream set.
			PdfRenderingGraphicsState formRenderingGraphicsState = new PdfRenderingGraphicsState(state);

			formRenderingGraphicsState.ListStream = true;
			formRenderingGraphicsState.CTM = ctm;
			formRenderingGraphicsState.DisposeResource = DomainResolver.SearchEditor(30598);

			PdfCosArray bboxArray = formStream[PdfNames.BBox] as PdfCosArray;

			if (bboxArray != null)
			{
				double[] bbox = BitmapCollection.SearchEditor(bboxArray);

				// A BBox of exactly (32768, 32768, -32768, -32768) ends the call before anything
				// is drawn.
				if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
				{
					return;
				}

				if (bbox.Length >= 4)
				{
					ExtensibleGraphicPath graphicPath = new StubSet(bbox);

					// With a non-Normal blend mode or a soft mask, the old engine transforms the
					// BBox by the combined CTM.
					if (state.BlendMode != PdfBlendMode.Normal || state.SavePlugin != null)
					{
						if (!this.useNextGenEngine)
						{
							SymbolToken.CopyAddin(ctm, bbox);
						}
					}

					PdfTransparencyGroup transparencyGroup = formXObject.TransparencyGroup as PdfTransparencyGroup;

					// A form with a transparency group has its BBox transformed under Normal
					// blending in the old engine, then the group is begun with the form state.
					if (transparencyGroup != null)
					{
						if (state.BlendMode == PdfBlendMode.Normal && !this.useNextGenEngine)
						{
							SymbolToken.CopyAddin(ctm, bbox);
						}

						BeginTransparencyGroup(bbox, formRenderingGraphicsState, transparencyGroup);
					}

					// Save, clip to the BBox path and nested parse are later undone in reverse
					// order: end parsing, detach, remove, restore, end group.
					SaveGraphicsState(formRenderingGraphicsState);

					ctm = formRenderingGraphicsState.CTM;

					ClipPath(graphicPath, formRenderingGraphicsState, PdfFillMode.None, false);

					// The nested parser shares workBuffer, glyphPath, the error list and
					// visitedForms with this page.
					MethoselneNoer formRenderer = new MethoselneNoer(formRenderingGraphicsState, this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, this.glyphPath, this.layerRenderTarget, this.layerConfiguration, this.concurrentRendering, this.renderThreadCount);

					formRenderer.JoinStream = this.errorHandling;
					formRenderer.messageEnabled = this.fontSubstitution;
					formRenderer.Context = new PdfFormXObject(formStream);
					formRenderer.QuoteProject = this.imageDecoderContext;
					this.activeRenderers.Add(formRenderer);

					AttachContentHandlers(formRenderer);

					// Only invalid page content is handled here, with the same rethrow rule as the
					// page; any other exception passes to the catch blocks of RenderPageContent or
					// UncheckEditor.
					try
					{
						formRenderer.ParseContent(formStream.DecodedStream, true, false, visitedForms);
					}
					catch (PdfInvalidPageContentException)
					{
						if (this.errorHandling == default(PdfRenderingErrorHandling) || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}

					formRenderer.HandleEndParsing();

					DetachContentHandlers(formRenderer);

					bool removed = this.activeRenderers.Remove(formRenderer);

					RestoreGraphicsState(formRenderingGraphicsState);

					if (transparencyGroup != null)
					{
						EndTransparencyGroup(state, transparencyGroup);
					}
				}
			}

			bool removeAdded = visitedForms.Remove(formStream);
		}

		/// <summary>
		/// With a soft mask, applies the mask box through UncheckMethod, draws the mask form under
		/// a neutral state and calls ToggleToolbar; RebuildTeltanex is called whether or not a mask
		/// is present.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState state)
		{
			if (state.SavePlugin != null)
			{
				double[] mask = BitmapCollection.SearchEditor(state.SavePlugin.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

				// groupCTM is the state CTM times the mask Matrix; the old engine maps the mask
				// box through it and then pageMatrix, while the next-gen engine sets it on the
				// state just for UncheckMethod.
				PdfMatrix groupCTM = new PdfMatrix(state.CTM);
				PdfMatrix currentCTM = state.CTM;

				if (state.SavePlugin.Mask.Matrix != null)
				{
					groupCTM.Multiply(state.SavePlugin.Mask.Matrix, false);
				}

				if (!this.useNextGenEngine)
				{
					SymbolToken.CopyAddin(groupCTM, mask);
					SymbolToken.CopyAddin(pageMatrix, mask);
				}
				else
				{
					state.CTM = groupCTM;
				}

				renderer.UncheckMethod(mask, state);

				// The original CTM is put back before the mask state is copied from the state.
				state.CTM = currentCTM;

				PdfRenderingGraphicsState maskRenderingGraphicsState = new PdfRenderingGraphicsState(state);

				// With SavePlugin cleared on the copy, nested calls using this state skip the mask
				// branch here and the soft mask test in RenderFormXObject; blend and alphas are
				// reset to Normal and 1.
				maskRenderingGraphicsState.SavePlugin = null;
				maskRenderingGraphicsState.BlendMode = PdfBlendMode.Normal;
				maskRenderingGraphicsState.FillAlpha = 1;
				maskRenderingGraphicsState.StrokeAlpha = 1;

				PdfGroupXObject maskTransGroup = state.SavePlugin.Mask.TransparencyGroup;

				// The mask's TransparencyGroup is set to null while the mask form is drawn and
				// then put back.
				state.SavePlugin.Mask.TransparencyGroup = null;

				RenderFormXObject(state.SavePlugin.Mask.CosDictionary as PdfCosStream, maskRenderingGraphicsState, false, new HashSet<PdfCosDictionary>());

				state.SavePlugin.Mask.TransparencyGroup = maskTransGroup;

				renderer.ToggleToolbar(state);
			}

			renderer.RebuildTeltanex(state);
		}

		/// <summary>
		/// The tiling pattern begin and end calls forward to the renderer with the pattern built in
		/// SetPattern.
		/// </summary>
		private void BeginTilingPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			renderer.DetachOutline(pattern, state);
		}

		private void EndTilingPattern(GraphicPattern pattern)
		{
			renderer.DisablePackage(pattern);
		}

		/// <summary>
		/// Handles only PatternType 1, the default when the key is missing; other pattern types
		/// change nothing here. It renders the pattern cell into the renderer and assigns the
		/// pattern to the stroke or fill side of the state.
		/// </summary>
		private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke, HashSet<PdfCosDictionary> visitedForms)
		{
			int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1);

			if (patternType == 1)
			{
				PdfTilingPattern form = null;

				int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

				// PaintType 1, also the default, builds a colored pattern; any other value builds
				// an uncolored one.
				if (paintType == 1)
				{
					form = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					form = new PdfUncoloredTilingPattern(1, 1);
				}

				form.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

				GraphicPattern graphicPattern = new GraphicPattern();

				// XStep and YStep default to 0 when missing.
				graphicPattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				graphicPattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

				double[] bbox;

				PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;

				if (matrixArray != null)
				{
					// This array first holds the six pattern Matrix values and is later reused for
					// the BBox; without a Matrix entry the identity values are used.
					bbox = BitmapCollection.SearchEditor(matrixArray);
				}
				else
				{
					bbox = new double[] { 1, 0, 0, 1, 0, 0 };
				}

				graphicPattern.Matrix = new PdfMatrix(bbox[0], bbox[1], bbox[2], bbox[3], bbox[4], bbox[5]);

				PdfRenderingGraphicsState tilingPatternRenderingGraphicsState = new PdfRenderingGraphicsState();
				// The cell is drawn from a fresh state whose CTM is only the pattern matrix, not
				// the page CTM.
				tilingPatternRenderingGraphicsState.CTM = new PdfMatrix(graphicPattern.Matrix);

				PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;

				if (bboxArray != null)
				{
					bbox = BitmapCollection.SearchEditor(bboxArray);

					// The cell content is parsed only with a BBox of at least four numbers;
					// otherwise the pattern is still assigned, with no cell drawn.
					if (bbox.Length >= 4)
					{
						graphicPattern.Bbox = bbox;

						BeginTilingPattern(graphicPattern, tilingPatternRenderingGraphicsState);

						// This parser always uses AllContent as its layer target and is not added
						// to activeRenderers, so BuildResource does not stop it.
						MethoselneNoer tilingPatternRenderer = new MethoselneNoer(tilingPatternRenderingGraphicsState, this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, this.glyphPath, PdfLayerRenderTarget.AllContent, this.layerConfiguration, this.concurrentRendering, this.renderThreadCount);

						tilingPatternRenderer.Context = form.PatternContainer;
						tilingPatternRenderer.QuoteProject = this.imageDecoderContext;
						tilingPatternRenderer.JoinStream = this.errorHandling;

						AttachContentHandlers(tilingPatternRenderer);

						// The caller's visitedForms set is passed on, so forms already being drawn
						// are refused inside the pattern too.
						tilingPatternRenderer.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true, visitedForms);

						DetachContentHandlers(tilingPatternRenderer);

						EndTilingPattern(graphicPattern);
					}
				}

				double[] color;

				PdfPatternColorSpace patternColorSpace;

				if (isStroke)
				{
					color = state.StrokeColor;

					state.StrokePattern = graphicPattern;

					patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					color = state.FillColor;

					state.FillPattern = graphicPattern;

					patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
				}

				// For PaintType 2 the current stroke or fill color is converted to RGB, using the
				// base color space named as the second element of the pattern color space array.
				if (paintType == 2)
				{
					PdfColorSpace tilingPatternColorSpace = null;

					PdfCosArray patternColorSpaceCosArray = patternColorSpace.CosObject as PdfCosArray;

					if (patternColorSpaceCosArray != null)
					{
						if (patternColorSpaceCosArray.Length > 1)
						{
							if (patternColorSpaceCosArray[1] is PdfCosName)
							{
								string colorSpaceName = (patternColorSpaceCosArray[1] as PdfCosName).Value;

								// The name is compared with three strings from DomainResolver,
								// selecting the RGB, CMYK or gray singleton; any other name leaves
								// ArgbFill unset.
								if (colorSpaceName == DomainResolver.SearchEditor(3009))
								{
									tilingPatternColorSpace = PdfRgbColorSpace.Instance;
								}
								else if (colorSpaceName == DomainResolver.SearchEditor(3030))
								{
									tilingPatternColorSpace = PdfCmykColorSpace.Instance;
								}
								else if (colorSpaceName == DomainResolver.SearchEditor(3053))
								{
									tilingPatternColorSpace = PdfGrayColorSpace.Instance;
								}

								if (tilingPatternColorSpace != null)
								{
									byte[] rgb = new byte[3];

									tilingPatternColorSpace.ConvertToRgb(color, 0, rgb, 0);

									// Packs an opaque ARGB value; rgb (255, 128, 0) gives
									// -16777216 + 16711680 + 32768 + 0, which is 0xFFFF8000, and
									// unchecked allows the 0xFF000000 constant as an int.
									graphicPattern.ArgbFill = unchecked((int)0xFF000000) + (rgb[0] << 16) + (rgb[1] << 8) + (rgb[2]);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the outlines of all glyphs in the text run into glyphPath and draws them per text
		/// rendering mode; fonts whose DeployMenuItem equals DriveEditor.lockMap go through
		/// RenderType3Text.
		/// </summary>
		private void RenderText(PdfRenderingGraphicsState state)
		{
			if (state.EnableTextFile.PrintDrive.BatchBuildPage.DeployMenuItem == DriveEditor.lockMap)
			{
				RenderType3Text(state);
			}
			else
			{
				PdfMatrix glyphMatrix = null;
				this.glyphPath.TestAssembly();

				int lastPathSegmentIndex = 0;

				for (int j = 0; j < state.QuoteCommand.Count; j++)
				{
					// Each glyph matrix keeps the DeployBuilder matrix but replaces its
					// translation with the glyph's X and Y position.
					glyphMatrix = new PdfMatrix(state.DeployBuilder);
					glyphMatrix.TX = state.QuoteCommand[j].X;
					glyphMatrix.TY = state.QuoteCommand[j].Y;

					if (state.QuoteCommand[j].VectorGlyph != null)
					{
						for (int i = 0; i < state.QuoteCommand[j].VectorGlyph.SearchEditor.Count; i++)
						{
							this.glyphPath.CleanContext(glyphMatrix.TX, glyphMatrix.TY);

							// The point count taken before the glyph is added marks where this
							// glyph's points begin, and it is passed to BatchBuildPage with the
							// glyph matrix.
							lastPathSegmentIndex = this.glyphPath.PointsCount;

							this.glyphPath.ShowCondition(state.QuoteCommand[j].VectorGlyph.SearchEditor[i]);

							this.glyphPath.BatchBuildPage(glyphMatrix, lastPathSegmentIndex);

							this.glyphPath.ProcessAssistant();
						}
					}
				}

				this.glyphPath.ClearDisk();

				// A clip path gathered by earlier Clip-mode text is applied and cleared before the
				// next text that is not in Clip mode.
				if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
				{
					if (state.SplitSelection != null)
					{
						ClipPath(state.SplitSelection, state, PdfFillMode.None, false);

						state.SplitSelection = null;
					}
				}

				// A run with no outline points, such as one with no vector glyphs, draws nothing.
				if (this.glyphPath.PointsCount > 0)
				{
					switch (state.TextRenderingMode)
					{
						case PdfTextRenderingMode.Fill:
							FillPath(this.glyphPath, state, PdfFillMode.None, true);
							break;
						case PdfTextRenderingMode.Stroke:
							StrokePath(this.glyphPath, state, true);
							break;
						case PdfTextRenderingMode.FillStroke:
							FillPath(this.glyphPath, state, PdfFillMode.None, true);
							StrokePath(this.glyphPath, state, true);
							break;
						case PdfTextRenderingMode.FillClip:
							FillPath(this.glyphPath, state, PdfFillMode.None, true);
							ClipPath(this.glyphPath, state, PdfFillMode.None, true);
							break;
						case PdfTextRenderingMode.StrokeClip:
							StrokePath(this.glyphPath, state, true);
							ClipPath(this.glyphPath, state, PdfFillMode.None, true);
							break;
						case PdfTextRenderingMode.FillStrokeClip:
							FillPath(this.glyphPath, state, PdfFillMode.None, true);
							StrokePath(this.glyphPath, state, true);
							ClipPath(this.glyphPath, state, PdfFillMode.None, true);
							break;
						case PdfTextRenderingMode.Clip:
							// Clip mode only gathers outlines; they are added to the pending clip
							// path, or copied into a new one because glyphPath is refilled on the
							// next call.
							if (state.SplitSelection != null)
							{
								state.SplitSelection.ShowCondition(this.glyphPath);
							}
							else
							{
								state.SplitSelection = new ExtensibleGraphicPath(this.glyphPath);
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Draws each glyph of the run by wrapping its glyph stream in a temporary form XObject and
		/// rendering that through RenderFormXObject with the glyph placed by the CTM.
		/// </summary>
		private void RenderType3Text(PdfRenderingGraphicsState state)
		{
			PdfMatrix glyphMatrix = null;

			DockingPaneDesigner glyphRenderer = state.EnableTextFile.PrintDrive.BatchBuildPage as DockingPaneDesigner;

			// Missing font Resources are filled from the page Resources, and this write stays in
			// the font dictionary for later calls.
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
			}

			PdfRenderingGraphicsState glyphRenderingGraphicsState = new PdfRenderingGraphicsState(state);
			// Strokes inside the glyph use the text fill color and color space.
			glyphRenderingGraphicsState.StrokeColor = state.FillColor;
			glyphRenderingGraphicsState.StrokeColorSpace = state.FillColorSpace;

			double[] advanceWidth = new double[3];

			for (int i = 0; i < glyphRenderingGraphicsState.QuoteCommand.Count; i++)
			{
				glyphMatrix = new PdfMatrix(glyphRenderingGraphicsState.DeployBuilder);
				glyphMatrix.TX = glyphRenderingGraphicsState.QuoteCommand[i].X;
				glyphMatrix.TY = glyphRenderingGraphicsState.QuoteCommand[i].Y;

				// The copied state's CTM is reset to the text CTM and multiplied by the glyph
				// matrix for each glyph.
				glyphRenderingGraphicsState.CTM.UpdateFrom(state.CTM);
				glyphRenderingGraphicsState.CTM.Multiply(glyphMatrix);

				PdfMatrix formMatrix = glyphRenderer.DisablePane;

				PdfStream glyphStream = glyphRenderer.DisconnectAction(glyphRenderingGraphicsState.QuoteCommand[i].GlyphIndex);

				if (glyphStream != null)
				{
					glyphRenderingGraphicsState.EnableTextFile.AttachBitmap(glyphRenderingGraphicsState.QuoteCommand[i].GlyphIndex, advanceWidth);

					// A zero third advance value becomes 10, which gives a square BBox of ±100; a
					// value of 0.5 gives [-5, -5, 5, 5].
					if (advanceWidth[2] == 0)
					{
						advanceWidth[2] = 10;
					}

					glyphStream.Position = 0;

					// The whole glyph stream is read from position 0 into the body of the
					// temporary form.
					byte[] contentBytes = new byte[glyphStream.Length];

					int read = glyphStream.Read(contentBytes, 0, contentBytes.Length);

					PdfCosStream formXObjectCosStream = new PdfCosStream();

					formXObjectCosStream.Stream = contentBytes;

					PdfCosArray bboxArray = new PdfCosArray();

					bboxArray.Add(new PdfCosNumber(-advanceWidth[2] * 10));
					bboxArray.Add(new PdfCosNumber(-advanceWidth[2] * 10));
					bboxArray.Add(new PdfCosNumber(advanceWidth[2] * 10));
					bboxArray.Add(new PdfCosNumber(advanceWidth[2] * 10));

					formXObjectCosStream[PdfNames.BBox] = bboxArray;

					PdfCosArray matrixArray = new PdfCosArray();

					// The form Matrix is taken from the DisablePane matrix of the font object.
					matrixArray.Add(new PdfCosNumber(formMatrix.M11));
					matrixArray.Add(new PdfCosNumber(formMatrix.M12));
					matrixArray.Add(new PdfCosNumber(formMatrix.M21));
					matrixArray.Add(new PdfCosNumber(formMatrix.M22));
					matrixArray.Add(new PdfCosNumber(formMatrix.TX));
					matrixArray.Add(new PdfCosNumber(formMatrix.TY));

					formXObjectCosStream[PdfNames.Matrix] = matrixArray;

					formXObjectCosStream[PdfNames.Resources] = glyphRenderingGraphicsState.FontDictionary[PdfNames.Resources];

					// isGlyph is true and each glyph gets an empty visited set.
					RenderFormXObject(formXObjectCosStream, glyphRenderingGraphicsState, true, new HashSet<PdfCosDictionary>());
				}
			}
		}
		
		/// <summary>
		/// The BBox is copied so the original stays in form space while the copy is mapped through
		/// pageMatrix; both are passed to HideAddin.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			double[] abbox = new double[bbox.Length];

			Array.Copy(bbox, abbox, bbox.Length);

			SymbolToken.CopyAddin(pageMatrix, abbox);

			renderer.HideAddin(bbox, abbox, state, transparencyGroup);
		}

		/// <summary>
		/// Ends the group begun in BeginTransparencyGroup and receives the caller's state rather
		/// than the form state.
		/// </summary>
		private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			renderer.CheckPath(state, transparencyGroup);
		}
	}
}
