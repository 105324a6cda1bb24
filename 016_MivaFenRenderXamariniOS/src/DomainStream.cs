/*
 * Draws one PDF page, or one annotation on it, by feeding content streams to SymbolInvoker parsers
 * and forwarding each parser event to the PathSet renderer stored in m_renderer. The page path is
 * CloseMenuItem, then RenderContents, which parses the joined page contents and then each visible
 * annotation. The single-annotation path is the public RegisterActivity, then SelectDevice. Form
 * XObjects, soft masks, tiling patterns and glyph procedures each start a nested SymbolInvoker
 * that shares the work buffer, the error list and the event handlers. m_activeContent blocks
 * re-entering content that is already being parsed, and DisconnectClient stops the parsers listed
 * in m_operators.
 */
using System;
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds the per-page state shared by every nested parser: the initial device matrix, the
	/// decoder context, the error policy, the work buffer and the shared graphic path. The
	/// constructor must run first, then CloseMenuItem or the public RegisterActivity, because every
	/// event handler calls through m_renderer and that field is null until one of them sets it.
	/// </summary>
	internal class DomainStream
	{
		/// <summary>
		/// renderingErrors is kept by reference, not copied, so errors added here are visible to
		/// the caller's list.
		/// </summary>
		internal DomainStream(PdfPage pdfPage, int pageNumber, PdfRendererSettings settings, List<PdfRenderingError> renderingErrors)
		{
			m_mediaBoxPage = pdfPage;
			m_operators = new List<SymbolInvoker>();
			m_isCancelled = false;
			m_isNextGenEngine = false;
			m_pageNumber = pageNumber;
			m_renderingErrors = renderingErrors;
			
			// A work buffer supplied through settings.InternalContext is reused. Otherwise a new
			// one of 16 * 4096 * 16 = 1,048,576 bytes is allocated for this instance.
			if (settings.InternalContext.RenderListWorkbuffer != null)
			{
				m_workBuffer = settings.InternalContext.RenderListWorkbuffer;
			}
			else
			{
				m_workBuffer = new byte[16 * 4096 * 16];
			}

			// A graphic path supplied by the context is reused after FormatPackage is called on
			// it. Otherwise a fresh ExtensibleGraphicPath is created. Either way this one object
			// becomes m_graphicPath, which is shared by form, pattern and text rendering.
			if (settings.InternalContext.ParsingGraphicPath != null)
			{
				m_graphicPath = settings.InternalContext.ParsingGraphicPath;
				m_graphicPath.FormatPackage();
			}
			else
			{
				m_graphicPath = new ExtensibleGraphicPath();
			}
		}

		/// <summary>
		/// Returns the page number given to the constructor. It is the same number that tags every
		/// PdfRenderingError recorded here.
		/// </summary>
		internal int PublishTemplate
		{
			get { return m_pageNumber; }
		}

		/// <summary>
		/// Builds m_initialMatrix from the crop box, or from the media box when the crop box is
		/// null, and then renders the page. If DisconnectClient has already run, nothing is drawn
		/// and m_renderer stays unset.
		/// </summary>
		internal void CloseMenuItem(PdfTileRenderer pdfRenderer, PathSet renderer, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> currentPages)
		{
			PdfStandardRectangle page = m_mediaBoxPage.CropBox;

			if (page == null)
			{
				page = m_mediaBoxPage.MediaBox;
			}

			// The page rectangle is rebuilt from the corners of a BoundingBox. The matrix is then
			// composed from a translation by (-LLX, -URY), a scale of (1, -1) that flips y, and
			// the page rotation. For a 612 x 792 box at the origin, the translation is (0, -792).
			BoundingBox bbox = new BoundingBox(page.LLX, page.LLY, page.URX, page.URY);
			page = new PdfStandardRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);
			m_initialMatrix = new PdfMatrix();
			double scaleX = 1;
			double scaleY = 1;
			m_initialMatrix.Translate(-page.LLX, -page.URY);
			m_initialMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			m_initialMatrix.Multiply(PdfMatrix.RotatedMatrix(m_mediaBoxPage.Rotation), true);

			// Two keys produced by ActionScope.CheckClient switch on the next-gen path. Either key
			// resets the rendering surface bounds to start at (0, 0) with the same width and
			// height. When pdfRenderer is not null, the matrix built above is replaced by the
			// renderer's own rendering matrix.
			if (currentPages.ContainsKey(ActionScope.CheckClient(3650)) || currentPages.ContainsKey(ActionScope.CheckClient(30406)))
			{
				m_isNextGenEngine = true;

				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (pdfRenderer != null)
				{
					m_initialMatrix = pdfRenderer.GraphicRenderer.GetRenderingMatrix(page.LLX, page.LLY, page.URX, page.URY, m_mediaBoxPage.Rotation);
				}
			}

			if (!m_isCancelled)
			{
				m_renderer = renderer;
				RenderContents(renderer, dpiX, dpiY, settings, currentPages);
			}
		}

		/// <summary>
		/// Renders a single annotation in its own coordinate space. The translation uses only the
		/// annotation height, so the rectangle's upper edge lands at y = 0 after the flip. If the
		/// annotation has no Rect array, nothing is drawn and m_initialMatrix is left unchanged.
		/// </summary>
		internal void RegisterActivity(PdfAnnotation pdfAnnotation, PathSet renderer, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> currentPages, int topMostSelectedAnnotationID)
		{
			m_renderer = renderer;

			PdfCosArray rectArray = pdfAnnotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

			if (rectArray != null)
			{
				// The height is |Rect[3] - Rect[1]|. For example, Rect [100 200 300 250] gives 50,
				// and so a translation of (0, -50). With fewer than four entries the height stays
				// 0.
				double height = 0;

				if (rectArray.Length > 3)
				{
					height = Math.Abs(rectArray.GetElementAsNumber(3) - (rectArray.GetElementAsNumber(1)));
				}
				m_initialMatrix = new PdfMatrix();
				double scaleX = 1;
				double scaleY = 1;
				m_initialMatrix.Translate(0, -height);
				m_initialMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				m_initialMatrix.Multiply(PdfMatrix.RotatedMatrix(m_mediaBoxPage.Rotation), true);

				if (currentPages.ContainsKey(ActionScope.CheckClient(3650)) || currentPages.ContainsKey(ActionScope.CheckClient(30406)))
				{
					m_isNextGenEngine = true;

					if (settings.RenderingSurface != null)
					{
						settings.RenderingSurface.BaseSurface.Bounds = new Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}

				// The caller's topMostSelectedAnnotationID is passed on as the check-state index.
				// Any value other than -1 places the appearance at its BBox origin instead of at
				// the annotation's Rect.
				SelectDevice(pdfAnnotation, renderer, dpiX, dpiY, settings, currentPages, topMostSelectedAnnotationID);
			}
		}

		/// <summary>
		/// Sets the cancel flag that the page and annotation loops test, then calls Stop on every
		/// parser currently listed in m_operators. A parser is listed only while its ParseContent
		/// call is running.
		/// </summary>
		internal void DisconnectClient()
		{
			m_isCancelled = true;
			for (int i = 0; i < m_operators.Count; i++)
			{
				m_operators[i].Stop();
			}
		}

		/// <summary>
		/// Copies the rendering settings into fields so that nested parsers can reach them. It then
		/// builds one content stream, parses it, draws the eligible annotations and ends the page
		/// with SortPane. Errors are thrown or recorded according to settings.ErrorHandling.
		/// </summary>
		private void RenderContents(PathSet renderer, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> initialPageProps)
		{
			m_currentLayerRenderTarget = settings.LayerRenderTarget;
			m_nextFont = settings.ChangeView;
			m_fontSubstitution = settings.FontSubstitution;
			m_globalCache = settings.GlobalCache;
			// This reassignment uses only the first next-gen key. The broader check in
			// CloseMenuItem therefore holds only until this point.
			m_isNextGenEngine = initialPageProps.ContainsKey(ActionScope.CheckClient(3650));
			m_renderingErrorHandling = settings.ErrorHandling;

			PdfStandardRectangle cropBox = m_mediaBoxPage.CropBox;

			if (cropBox == null)
			{
				cropBox = m_mediaBoxPage.MediaBox;
			}

			// Each decoder flag is true when initialPageProps contains the matching key from
			// ActionScope.CheckClient. One context object is then shared by the page parser and
			// every nested one.
			m_imageDecoderContext = new PdfImageDecoderContext();
			m_imageDecoderContext.DecodeForRendering = initialPageProps.ContainsKey(ActionScope.CheckClient(30431));
			m_imageDecoderContext.DecodeForNextGenEngine = initialPageProps.ContainsKey(ActionScope.CheckClient(3650));
			m_imageDecoderContext.DecodeForNextGenNativeEngine = initialPageProps.ContainsKey(ActionScope.CheckClient(30464));
			m_imageDecoderContext.DecodeToBgra = initialPageProps.ContainsKey(ActionScope.CheckClient(30501));
			m_imageDecoderContext.AlignStrideTo4Bytes = initialPageProps.ContainsKey(ActionScope.CheckClient(30526));
			m_imageDecoderContext.Force32BitImages = initialPageProps.ContainsKey(ActionScope.CheckClient(30565));

			PdfCosArray pageArray = m_mediaBoxPage.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream stream = null;

			// A Contents array is joined into one new stream wrapped in q ... Q. That keeps
			// graphics state changes from the page contents out of the annotations drawn
			// afterwards.
			if (pageArray != null)
			{
				stream = new PdfBlockStream();
				stream.WriteByte(SaveGraphicsState);
				stream.WriteByte(Newline);
				for (int i = 0; i < pageArray.Length; i++)
				{
					// Cancelling while the streams are being joined returns before anything is
					// parsed or drawn.
					if (m_isCancelled)
					{
						return;
					}
					PdfCosStream contentStream = pageArray[i] as PdfCosStream;
					if (contentStream != null)
					{
						contentStream.DecodedStream.WriteTo(stream);
						// A space follows each part so that a token at the end of one stream
						// cannot run into the first token of the next. For example, "ET" followed
						// by "BT" would otherwise read as "ETBT".
						stream.WriteByte(Space);
					}
				}

				stream.WriteByte(RestoreGraphicsState);
				stream.WriteByte(Newline);
				PdfPageRenderer.ClearDockingPane(stream, cropBox); // clip to page's media box or crop box if present
			}
			else
			{
				// A single Contents stream is used as it is, with a newline appended before the
				// clip. Contents that is neither an array nor a stream leaves stream null, so only
				// annotations are drawn.
				PdfCosStream pageStream = m_mediaBoxPage.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (pageStream != null)
				{
					stream = pageStream.DecodedStream;
					stream.WriteByte(Newline);
					PdfPageRenderer.ClearDockingPane(stream, cropBox); // clip to page's media box or crop box if present
				}
			}

			if (m_isCancelled)
			{
				return;
			}

			// Viewer mode is on when the settings request it, when a thread count is set, or when
			// the renderer is a ProjectSerializer. A thread count of 0 is raised to 1 for every
			// SymbolInvoker.
			m_isViewerContext = (settings.IsViewerContext || settings.RenderThreadCount > 0) || renderer is ProjectSerializer;
			m_renderThreadCount = settings.RenderThreadCount;
			if (m_renderThreadCount == 0)
			{
				m_renderThreadCount = 1;
			}

			try
			{
				// This parser is created even when stream is null, because the annotation loop
				// below uses its LoadCommand to evaluate optional-content dictionaries.
				SymbolInvoker contentsRenderer = new SymbolInvoker(m_globalCache, m_pageNumber, m_renderingErrors, m_workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.ChangeView, m_isViewerContext, m_renderThreadCount);
				if (stream != null)
				{
					// The position is reset to 0 because the WriteByte and clip writes above leave
					// it at the end of the stream.
					stream.Position = 0;
					contentsRenderer.timerMap = m_fontSubstitution;
					contentsRenderer.ShowDatabase = m_imageDecoderContext;
					contentsRenderer.Context = m_mediaBoxPage;
					contentsRenderer.ViewReference = m_renderingErrorHandling;
					// The parser is listed in m_operators and subscribed to the events only while
					// ParseContent runs. That lets DisconnectClient stop it, and the handlers are
					// detached again before the annotations are drawn.
					m_operators.Add(contentsRenderer);
					HandleRendererEvents(contentsRenderer);
					contentsRenderer.ParseContent(stream, true, true);
					UnregisterRendererEvents(contentsRenderer);
					bool removed = m_operators.Remove(contentsRenderer);
				}

				{
					bool renderText = settings.RenderText;
					bool renderImages = settings.RenderImages;
					bool renderGraphics = settings.RenderGraphics;

					// Annotations render with text, images and graphics all on, whatever the page
					// settings say. The caller's values are restored afterwards on every path out.
					settings.RenderText = true;
					settings.RenderImages = true;
					settings.RenderGraphics = true;

					try
					{
					// Annotations are drawn only when settings.InternalContext.Data is null. The
					// cancel flag is checked before each annotation, and returning from here still
					// passes through the finally block below.
					if (settings.InternalContext.Data == null)
					{
						bool annotRendered;
						for (int i = 0; i < m_mediaBoxPage.Annotations.Count; i++)
						{
							if (m_isCancelled)
							{
								return;
							}

							annotRendered = true;
							// An annotation that has an /OC dictionary is drawn only when
							// LoadCommand accepts that dictionary for the current layer target.
							// Annotations without one are always eligible.
							PdfCosDictionary ocg = m_mediaBoxPage.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
							if (ocg != null)
							{
								annotRendered = contentsRenderer.LoadCommand(ocg, settings.LayerRenderTarget);
							}

							if (annotRendered)
							{
								// Widgets need a visibility other than Hidden and RenderFormFields
								// set. Every other annotation needs RenderAnnotations set and must
								// be neither Hidden nor Invisible.
								if (m_mediaBoxPage.Annotations[i].Type == PdfAnnotationType.Widget ?
									((m_mediaBoxPage.Annotations[i] as PdfFieldWidget).Visibility != PdfFieldWidgetVisibility.Hidden && settings.RenderFormFields) :
									(settings.RenderAnnotations && !m_mediaBoxPage.Annotations[i].Hidden && !m_mediaBoxPage.Annotations[i].Invisible))
								{

									RegisterActivity(m_mediaBoxPage.Annotations[i], -1);
								}
							}
						}
					}
					}
					finally
					{
						settings.RenderText = renderText;
						settings.RenderImages = renderImages;
						settings.RenderGraphics = renderGraphics;
					}
				}

				// SortPane runs only after the contents and all annotations succeed. Any exception
				// skips it.
				renderer.SortPane(); //END PAGE
			}
			catch (PdfInvalidPageContentException)
			{
				// The catch order matters. Invalid page content rethrows under AbortRendering or
				// ThrowExceptionForAnyErrors. Invalid data rethrows only under
				// ThrowExceptionForAnyErrors and is otherwise dropped without a record. Any other
				// exception becomes a GenericError entry for this page unless every error must
				// throw.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.AbortRendering || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				PdfRenderingError error = new PdfRenderingError(m_pageNumber, PdfRenderingErrorType.GenericError, ex.Message);
				m_renderingErrors.Add(error);
			}
		}

		/// <summary>
		/// Draws one annotation with the same setup as RenderContents but without page contents. It
		/// returns before drawing if cancelled, and it uses the same three-tier exception policy.
		/// </summary>
		internal void SelectDevice(PdfAnnotation pdfAnnotation, PathSet renderer, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> initialPageProps, int topMostSelectedAnnotationID)
		{
			m_currentLayerRenderTarget = settings.LayerRenderTarget;
			m_nextFont = settings.ChangeView;
			m_fontSubstitution = settings.FontSubstitution;
			m_globalCache = settings.GlobalCache;
			m_isNextGenEngine = initialPageProps.ContainsKey(ActionScope.CheckClient(3650));
			m_renderingErrorHandling = settings.ErrorHandling;

			m_imageDecoderContext = new PdfImageDecoderContext();
			m_imageDecoderContext.DecodeForRendering = initialPageProps.ContainsKey(ActionScope.CheckClient(30431));
			m_imageDecoderContext.DecodeForNextGenEngine = initialPageProps.ContainsKey(ActionScope.CheckClient(3650));
			m_imageDecoderContext.DecodeForNextGenNativeEngine = initialPageProps.ContainsKey(ActionScope.CheckClient(30464));
			m_imageDecoderContext.DecodeToBgra = initialPageProps.ContainsKey(ActionScope.CheckClient(30501));
			m_imageDecoderContext.AlignStrideTo4Bytes = initialPageProps.ContainsKey(ActionScope.CheckClient(30526));
			m_imageDecoderContext.Force32BitImages = initialPageProps.ContainsKey(ActionScope.CheckClient(30565));

			if (m_isCancelled)
			{
				return;
			}

			m_isViewerContext = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is ProjectSerializer;
			m_renderThreadCount = settings.RenderThreadCount;
			if (m_renderThreadCount == 0)
			{
				m_renderThreadCount = 1;
			}

			try
			{
				new SymbolInvoker(m_globalCache, m_pageNumber, m_renderingErrors, m_workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.ChangeView, m_isViewerContext, m_renderThreadCount);
				// The index is passed through unchanged: -1 draws the annotation's own check state
				// at its Rect, 1 selects the checked appearance, and any other value selects the
				// unchecked one.
				RegisterActivity(pdfAnnotation, topMostSelectedAnnotationID);
				renderer.SortPane(); //END PAGE
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.AbortRendering || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				PdfRenderingError error = new PdfRenderingError(m_pageNumber, PdfRenderingErrorType.GenericError, ex.Message);
				m_renderingErrors.Add(error);
			}
		}

		#region private methods

		/// <summary>
		/// Renders annotation's normal appearance stream if present, otherwise generates it.
		/// </summary>
		/// <param name="annotation">Annotation.</param>
		/// <param name="selectedAnnotationContentIndex">Check state to render, or -1 for the annotation's own state and position.</param>
		private void RegisterActivity(PdfAnnotation annotation, int selectedAnnotationContentIndex)
		{
			PdfCosStream apStream = null; // normal appearance stream

			PdfCheckWidget checkBox = annotation as PdfCheckWidget;
			if (checkBox != null)
			{
				// For a check box the appearance is chosen by the index. -1 follows
				// checkBox.Checked, 1 forces the checked appearance, and any other value, such as
				// 0, forces the unchecked one. A missing state appearance leaves apStream null,
				// and check boxes never get a generated appearance.
				PdfAnnotationAppearance checkState = (selectedAnnotationContentIndex == -1 ? checkBox.Checked : selectedAnnotationContentIndex == 1) ? checkBox.CheckedStateNormalAppearance : checkBox.UncheckedStateNormalAppearance;

				if (checkState != null)
				{
					apStream = checkState.CosDictionary as PdfCosStream;
				}
			}
			else if (annotation.NormalAppearance != null)
			{
				apStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}

			// An appearance is generated only for annotations that are not check boxes, have no
			// normal appearance stream and have a visual rectangle with positive width and height.
			if (apStream == null && (annotation.VisualRectangle != null) && (checkBox == null))
			{
				PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
				if ((visualRectangle.Width > 0) && (visualRectangle.Height > 0))
				{
					// force creation of normal appearance stream
					annotation.CreateAppearance(true);

					if (annotation.NormalAppearance != null)
					{
						apStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
					}
				}
			}

			if (apStream != null)
			{
				PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (rect != null)
				{
					double left;
					double bottom;
					double right;
					double top;

					GetRectVariables(rect, out left, out bottom, out right, out top);

					double apRectWidth = right - left;
					double apRectHeight = top - bottom;

					PdfCosArray bboxArray = apStream[PdfNames.BBox] as PdfCosArray;

					// The appearance is drawn only when it has a BBox and the normalized Rect
					// width and height are each nonzero and below UInt16.MaxValue (65535).
					// Otherwise nothing is drawn.
					if ((bboxArray != null) && (apRectWidth != 0) && (apRectHeight != 0) && (apRectWidth < UInt16.MaxValue) && (apRectHeight < UInt16.MaxValue))
					{
						double[] bbox = new double[4];
						GetRectVariables(bboxArray, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);

						PdfCosArray matrixArray = apStream[PdfNames.Matrix] as PdfCosArray;

						PdfMatrix matrix = matrixArray != null ? MenuItemLoader.LoadConfig(matrixArray) : new PdfMatrix(); // transformation matrix 

						// The BBox is passed through MenuItemLoader.OrderPage with the appearance
						// Matrix, which is the identity when absent, before its size is measured.
						// A BBox of zero width or height gives a scale of 0 on that axis.
						MenuItemLoader.OrderPage(matrix, bbox);

						double scaleX = bbox[2] - bbox[0] == 0 ? 0 : apRectWidth / (bbox[2] - bbox[0]);
						double scaleY = bbox[3] - bbox[1] == 0 ? 0 : apRectHeight / (bbox[3] - bbox[1]);

						// The scale fits the BBox to the Rect. For example, Rect [100 200 300 250]
						// with BBox [0 0 100 25] gives scale 2 on both axes. With index -1 the
						// translation becomes (100 - 0*2, 200 - 0*2) = (100, 200). Otherwise it is
						// (0, 0), so the appearance sits at the origin.
						double translateX = -(bbox[0] * scaleX);
						double translateY = -(bbox[1] * scaleY);

						if (selectedAnnotationContentIndex == -1)
						{
							translateX = left - (bbox[0] * scaleX);
							translateY = bottom - (bbox[1] * scaleY);
						}

						PdfRenderingGraphicsState graphicsState = new PdfRenderingGraphicsState();
						graphicsState.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, translateX, translateY);

						// A new graphics state carries only this CTM, and the appearance is drawn
						// as a form through ReduceDevice without text knockout.
						ReduceDevice(apStream, graphicsState, false);
					}
				}
			}
		}

		/// <summary>
		/// Reads entries 0 to 3 and swaps them where needed, so that left &lt;= right and bottom
		/// &lt;= top. For example, [300 250 100 200] yields left 100, bottom 200, right 300 and top
		/// 250.
		/// </summary>
		private void GetRectVariables(PdfCosArray rect, out double left, out double bottom, out double right, out double top)
		{
			left = rect.GetElementAsNumber(0);
			bottom = rect.GetElementAsNumber(1);
			right = rect.GetElementAsNumber(2);
			top = rect.GetElementAsNumber(3);
			if (right < left)
			{
				double temp = right;
				right = left;
				left = temp;
			}
			if (top < bottom)
			{
				double temp = top;
				top = bottom;
				bottom = temp;
			}
		}

		/// <summary>
		/// Subscribes fourteen handlers to a parser's events, so that nested parsers send their
		/// output to the same PathSet. Each call must be paired with UnregisterRendererEvents.
		/// Removing a freshly built delegate works because delegates compare equal when their
		/// target and method match.
		/// </summary>
		private void HandleRendererEvents(SymbolInvoker renderer)
		{
			renderer.lineHandle += new DeviceList(EnableDatabase);
			renderer.nextReason += new ProcessDesigner(CopyForm);
			renderer.variableInstance += new BookmarkStack(OpenAssistant);
			renderer.lastWrapper += new MethodManager(ReplaceVector);
			renderer.containerHandle += new DockingPaneSerializer(AddMenuItem);
			renderer.lineAvailable += new DeploymentDictionary(SaveSelection);
			renderer.idCount += new EditorToken(CleanActivity);
			renderer.colorMap += new EditorHelper(ViewSelection);
			renderer.activeReason += new CommandTable(HideDatabase);
			renderer.firstUserData += new NetworkSet(UncheckMethod);
			renderer.nameDisposed += new NetworkSet(ReplaceProject);
			renderer.handlerPosition += new BookmarkScope(ReduceDevice);
			renderer.valuesHandle += new VectorLoader(DeployRegistry);
			renderer.logEnabled += new ConditionHelper(RebuildResource);
		}

		private void UnregisterRendererEvents(SymbolInvoker renderer)
		{
			renderer.lineHandle -= new DeviceList(EnableDatabase);
			renderer.nextReason -= new ProcessDesigner(CopyForm);
			renderer.variableInstance -= new BookmarkStack(OpenAssistant);
			renderer.lastWrapper -= new MethodManager(ReplaceVector);
			renderer.containerHandle -= new DockingPaneSerializer(AddMenuItem);
			renderer.lineAvailable -= new DeploymentDictionary(SaveSelection);
			renderer.idCount -= new EditorToken(CleanActivity);
			renderer.colorMap -= new EditorHelper(ViewSelection);
			renderer.activeReason -= new CommandTable(HideDatabase);
			renderer.firstUserData -= new NetworkSet(UncheckMethod);
			renderer.nameDisposed -= new NetworkSet(ReplaceProject);
			renderer.handlerPosition -= new BookmarkScope(ReduceDevice);
			renderer.valuesHandle -= new VectorLoader(DeployRegistry);
			renderer.logEnabled -= new ConditionHelper(RebuildResource);
		}
		#endregion

		#region Contents renderer event handlers

		/// <summary>
		/// EnableDatabase and CopyForm forward to TestPage and JoinMenu. ReduceDevice and the
		/// pattern branches below call the two as a bracket around nested drawing.
		/// </summary>
		private void EnableDatabase(PdfRenderingGraphicsState state)
		{
			m_renderer.TestPage(state);
		}

		private void CopyForm(PdfRenderingGraphicsState state)
		{
			m_renderer.JoinMenu(state);
		}

		private void OpenAssistant(PdfRenderingGraphicsState state)
		{
			m_renderer.AddMemory(state);
		}

		/// <summary>
		/// Strokes a path. A null stroke colour space draws nothing. Both pattern branches return
		/// early, so ClearDockingPane runs only for colour spaces that are not patterns, or for a
		/// pattern space whose StrokePattern is null.
		/// </summary>
		private void ReplaceVector(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool evenOdd)
		{
			if (state.StrokeColorSpace != null)
			{
				if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (state.StrokePattern != null)
					{
						if (state.StrokePattern.Shading != null) // shading pattern
						{
							m_renderer.TestPage(state);
							m_renderer.JoinToolbar(path, state);
							m_renderer.FormatPackage(state.StrokePattern.Shading, state, false, true);
							state.ClipDepth--;
							m_renderer.JoinMenu(state);
							return;
						}
						else // tiling pattern
						{
							m_renderer.TestPage(state);
							m_renderer.JoinToolbar(path, state);
							// A tiling pattern is painted with m_initialMatrix, which is why that
							// matrix must be set before any content is parsed.
							m_renderer.PublishTemplate(path, state, m_initialMatrix, true);
							state.ClipDepth--;
							m_renderer.JoinMenu(state);
							return;
						}
					}
				}

				m_renderer.ClearDockingPane(path, state, evenOdd);
			}
		}

		/// <summary>
		/// Fills a path. It follows the same pattern rules as ReplaceVector but uses SplitControl
		/// with the fill mode, and falls back to ExtractTreeNode for colour spaces that are not
		/// patterns. A null fill colour space draws nothing.
		/// </summary>
		private void AddMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillingMode, bool evenOdd)
		{
			if (state.FillColorSpace != null)
			{
				if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (state.FillPattern != null)
					{
						if (state.FillPattern.Shading != null) // shading pattern
						{
							m_renderer.TestPage(state);
							m_renderer.SplitControl(path, state, fillingMode, evenOdd);
							m_renderer.FormatPackage(state.FillPattern.Shading, state, evenOdd, false);
							state.ClipDepth--;
							m_renderer.JoinMenu(state);
							return;
						}
						else // tiling pattern
						{
							m_renderer.TestPage(state);
							m_renderer.SplitControl(path, state, fillingMode, evenOdd);
							m_renderer.PublishTemplate(path, state, m_initialMatrix, evenOdd);
							state.ClipDepth--;
							m_renderer.JoinMenu(state);
							return;
						}
					}
				}

				m_renderer.ExtractTreeNode(path, state, fillingMode, evenOdd);
			}
		}

		/// <summary>
		/// Fills and then strokes. When LineWidth is 0, MiterLimit is set to 0 for the stroke and
		/// restored afterwards. For example, a limit of 10 strokes with 0 and is back to 10 on
		/// return.
		/// </summary>
		private void SaveSelection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillingMode, bool evenOdd)
		{
			AddMenuItem(path, state, fillingMode, evenOdd);

			double miterLimit = state.MiterLimit;
			if (state.LineWidth == 0)
			{
				state.MiterLimit = 0;
			}

			ReplaceVector(path, state, evenOdd);

			if (state.LineWidth == 0)
			{
				state.MiterLimit = miterLimit;
			}
		}

		/// <summary>
		/// Calls TestPage on the path itself before handing it to SplitControl with the given fill
		/// mode.
		/// </summary>
		private void CleanActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillingMode, bool evenOdd)
		{
			path.TestPage();
			m_renderer.SplitControl(path, state, fillingMode, evenOdd);
		}

		private void ViewSelection(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			m_renderer.FormatPackage(shading, state, true, false);
		}

		private void UncheckMethod(GraphicImage img, PdfRenderingGraphicsState state)
		{
			m_renderer.BatchBuildVector(img, state);
		}

		private void ReplaceProject(GraphicImage img, PdfRenderingGraphicsState state)
		{
			m_renderer.ClearClient(img, state);
		}

		/// <summary>
		/// Draws a form stream, such as an XObject, an annotation appearance, a soft mask or a
		/// glyph procedure. A null stream, or one already in m_activeContent, returns at once,
		/// which stops self-referencing forms from recursing. All changes go into tmpState, so the
		/// caller's state keeps its CTM.
		/// </summary>
		private void ReduceDevice(PdfCosStream formStream, PdfRenderingGraphicsState state, bool textKnockout)
		{
			if (formStream == null || m_activeContent.Contains(formStream))
			{
				return;
			}

			PdfMatrix matrix = new PdfMatrix(state.CTM);

			PdfFormXObject formXObject = new PdfFormXObject(formStream);

			PdfMatrix m = formXObject.Matrix;

			if (m != null)
			{
				// The form's Matrix is combined with the caller's CTM before anything is drawn.
				matrix.Multiply(m, false);
			}

			PdfRenderingGraphicsState tmpState = new PdfRenderingGraphicsState(state);
			tmpState.FreeTreeNode = true;
			tmpState.CTM = matrix;
			// EnableEmulator is set to a string taken from ActionScope.CheckClient, for every form
			// drawn through this method.
			tmpState.EnableEmulator = ActionScope.CheckClient(30598);
			PdfCosArray bboxArray = formStream[PdfNames.BBox] as PdfCosArray;

			if (bboxArray != null)
			{
				double[] bbox = EditorContext.AttachDevice(bboxArray);

				// A BBox whose first four values are exactly 32768, 32768, -32768 and -32768
				// causes the whole form to be skipped. A BBox with fewer than four values also
				// draws nothing.
				if ((bbox.Length >= 4) && (bbox[0] == 32768) && (bbox[1] == 32768) && (bbox[2] == -32768) && (bbox[3] == -32768))
				{
					return;
				}

				if (bbox.Length >= 4)
				{
					ExtensibleGraphicPath bboxPath = new BuilderDesigner(bbox);
					// When the next-gen engine is off, the BBox is passed through OrderPage with
					// the form matrix. This happens for a non-normal blend mode or a soft mask,
					// and for a transparency group under a normal blend with no mask.
					if (state.BlendMode != PdfBlendMode.Normal || state.ClearRegistry != null)
					{
						if (m_isNextGenEngine == false)
						{
							MenuItemLoader.OrderPage(matrix, bbox);
						}
					}
					PdfTransparencyGroup transparencyGroup = formXObject.TransparencyGroup as PdfTransparencyGroup;
					if (transparencyGroup != null)
					{
						if (state.BlendMode == PdfBlendMode.Normal && state.ClearRegistry == null && m_isNextGenEngine == false)
						{
							MenuItemLoader.OrderPage(matrix, bbox);
						}
						// A transparency group is opened before the clip is saved, and it is
						// closed by ShowPartition after the matching CopyForm. The bracket order
						// is therefore TestControl, TestPage, JoinMenu, SelectDevice.
						TestControl(bbox, tmpState, transparencyGroup);
					}
					EnableDatabase(tmpState);
					matrix = tmpState.CTM;
					// Clips to the BBox with the nonzero rule before the form's contents are
					// parsed under tmpState.
					CleanActivity(bboxPath, tmpState, PdfFillMode.NonZero, false);
					SymbolInvoker xobjContentsRenderer = new SymbolInvoker(tmpState, m_globalCache, m_pageNumber, m_renderingErrors, m_workBuffer, m_graphicPath, m_currentLayerRenderTarget, m_nextFont, m_isViewerContext, m_renderThreadCount);
					xobjContentsRenderer.ViewReference = m_renderingErrorHandling;
					xobjContentsRenderer.timerMap = m_fontSubstitution;
					xobjContentsRenderer.Context = new PdfFormXObject(formStream);
					xobjContentsRenderer.ShowDatabase = m_imageDecoderContext;
					m_operators.Add(xobjContentsRenderer);
					HandleRendererEvents(xobjContentsRenderer);

					// The stream is marked active only while it is parsed, and the finally block
					// clears the mark even if parsing throws. Invalid content throws on only under
					// AbortRendering or ThrowExceptionForAnyErrors. Every other exception passes
					// up to the caller's handler.
					m_activeContent.Add(formStream);
					try
					{
						xobjContentsRenderer.ParseContent(formStream.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						if (m_renderingErrorHandling == PdfRenderingErrorHandling.AbortRendering || m_renderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}
					finally
					{
						m_activeContent.Remove(formStream);
					}

					xobjContentsRenderer.HandleEndParsing();

					UnregisterRendererEvents(xobjContentsRenderer);
					bool done = m_operators.Remove(xobjContentsRenderer);
					CopyForm(tmpState);
					if (transparencyGroup != null)
					{
						ShowPartition(state, transparencyGroup);
					}
				}
			}
		}

		/// <summary>
		/// Handles the end of a soft mask. If the state has a soft mask, the mask BBox is computed
		/// in device space and passed to CloseMenuItem. The mask form is then drawn with a neutral
		/// state and the mask is completed with RegisterActivity. DisconnectClient on the renderer
		/// runs in every case.
		/// </summary>
		private void HideDatabase(PdfRenderingGraphicsState state)
		{
			if (state.ClearRegistry != null)
			{
				double[] bbox = EditorContext.AttachDevice(state.ClearRegistry.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix coordsTransformMatrix = new PdfMatrix(state.CTM);
				PdfMatrix initialMatrix = state.CTM;
				if (state.ClearRegistry.Mask.Matrix != null)
				{
					coordsTransformMatrix.Multiply(state.ClearRegistry.Mask.Matrix, false);
				}
				// Without the next-gen engine, the mask BBox passes through OrderPage with CTM
				// times the mask Matrix and then with m_initialMatrix. With the next-gen engine,
				// the BBox stays in mask space and the combined matrix is set as the CTM instead.
				// The CTM is restored right after CloseMenuItem.
				if (m_isNextGenEngine == false)
				{
					MenuItemLoader.OrderPage(coordsTransformMatrix, bbox);
					MenuItemLoader.OrderPage(m_initialMatrix, bbox);
				}
				else
				{
					state.CTM = coordsTransformMatrix;
				}

				m_renderer.CloseMenuItem(bbox, state);
				state.CTM = initialMatrix;

				// The mask form is drawn with no soft mask, a normal blend and full opacity, so
				// the mask contents are not themselves masked or faded. The mask's
				// TransparencyGroup is set aside during the draw and put back afterwards.
				PdfRenderingGraphicsState softMaskGS = new PdfRenderingGraphicsState(state);
				softMaskGS.ClearRegistry = null;
				softMaskGS.BlendMode = PdfBlendMode.Normal;
				softMaskGS.FillAlpha = 1.0;
				softMaskGS.StrokeAlpha = 1.0;
				PdfGroupXObject tmpTransparencyGroup = state.ClearRegistry.Mask.TransparencyGroup;
				state.ClearRegistry.Mask.TransparencyGroup = null;
				ReduceDevice(state.ClearRegistry.Mask.CosDictionary as PdfCosStream, softMaskGS, false);
				state.ClearRegistry.Mask.TransparencyGroup = tmpTransparencyGroup;

				m_renderer.RegisterActivity(state);
			}
			m_renderer.DisconnectClient(state);
		}

		private void ViewDrive(GraphicPattern gPattern, PdfRenderingGraphicsState state)
		{
			m_renderer.DeployToolbar(gPattern, state);
		}

		private void ToggleAssistant(GraphicPattern gPattern)
		{
			m_renderer.PublishProject(gPattern);
		}

		/// <summary>
		/// Handles only tiling patterns, meaning PatternType 1 or a missing PatternType. Other
		/// pattern types fall through and change nothing. PaintType 1, or missing, builds a
		/// coloured tiling pattern, and any other value builds an uncoloured one.
		/// </summary>
		private void DeployRegistry(PdfCosDictionary pattern, PdfRenderingGraphicsState state, bool isStroke)
		{
			if ((int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1) // tiling patterns
			{
				PdfTilingPattern tilingPattern = null;
				int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				if (paintType == 1) // coloured tiling pattern
				{
					tilingPattern = new PdfColoredTilingPattern(1, 1);
				}
				else // uncoloured tiling pattern
				{
					tilingPattern = new PdfUncoloredTilingPattern(1, 1);
				}

				tilingPattern.PatternContainer = new PdfFormXObject(pattern as PdfCosStream);

				GraphicPattern gPattern = new GraphicPattern();
				// XStep and YStep default to 0, and the Matrix defaults to the identity [1 0 0 1 0
				// 0]. The pattern cell is parsed in a state whose CTM is only the pattern Matrix,
				// independent of the current CTM.
				gPattern.XStep = pattern.GetKeyValueAsNumber(PdfNames.XStep, 0);
				gPattern.YStep = pattern.GetKeyValueAsNumber(PdfNames.YStep, 0);

				double[] matrixElements = new double[] { 1, 0, 0, 1, 0, 0 };
				PdfCosArray matrixArray = pattern[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					matrixElements = EditorContext.AttachDevice(matrixArray);
				}
				gPattern.Matrix = new PdfMatrix(matrixElements[0], matrixElements[1], matrixElements[2], matrixElements[3], matrixElements[4], matrixElements[5]);

				PdfRenderingGraphicsState gPatternState = new PdfRenderingGraphicsState();
				gPatternState.CTM = new PdfMatrix(gPattern.Matrix);

				PdfCosArray bboxArray = pattern[PdfNames.BBox] as PdfCosArray;

				PdfPatternColorSpace patternColorSpace;

				double[] patternColor = null;

				if (bboxArray != null)
				{
					double[] bbox = EditorContext.AttachDevice(bboxArray);
					// The cell is rendered only when the BBox has at least four values and the
					// pattern is not already being parsed. It is bracketed by DeployToolbar and
					// PublishProject and always uses the AllContent layer target. Without a BBox,
					// the pattern is still assigned below but has no cell contents.
					if (bbox.Length >= 4 && !m_activeContent.Contains(pattern))
					{
						gPattern.Bbox = bbox;
						ViewDrive(gPattern, gPatternState);

						SymbolInvoker gPatternRenderer = new SymbolInvoker(gPatternState, m_globalCache, m_pageNumber, m_renderingErrors, m_workBuffer, m_graphicPath, PdfLayerRenderTarget.AllContent, m_nextFont, m_isViewerContext, m_renderThreadCount);
						gPatternRenderer.Context = tilingPattern.PatternContainer;
						gPatternRenderer.ShowDatabase = m_imageDecoderContext;
						gPatternRenderer.ViewReference = m_renderingErrorHandling;
						HandleRendererEvents(gPatternRenderer);
						m_activeContent.Add(pattern);
						try
						{
							gPatternRenderer.ParseContent((pattern as PdfCosStream).DecodedStream, true, true);
						}
						finally
						{
							m_activeContent.Remove(pattern);
						}
						UnregisterRendererEvents(gPatternRenderer);

						ToggleAssistant(gPattern);
					}
				}

				// The pattern is attached to the stroke or the fill side of the caller's state.
				// The current colour on that side is kept as the tint for an uncoloured pattern.
				if (isStroke)
				{
					patternColor = state.StrokeColor;
					state.StrokePattern = gPattern;
					patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					patternColor = state.FillColor;
					state.FillPattern = gPattern;
					patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
				}

				// For PaintType 2, the colour space name at index 1 of the pattern colour space
				// array is compared with three names from ActionScope.CheckClient, which select
				// RGB, CMYK or gray conversion. A name that matches none leaves ArgbFill unset.
				if (paintType == 2)
				{
					PdfColorSpace colorSpace = null;
					PdfCosArray patternColorSpaceArray = patternColorSpace.CosObject as PdfCosArray;
					if (patternColorSpaceArray != null)
					{
						if (patternColorSpaceArray.Length > 1 && patternColorSpaceArray[1] is PdfCosName)
						{
							// uncoloured tiling pattern
							// set fill pattern rendering color
							string colorSpaceName = ((PdfCosName)patternColorSpaceArray[1]).Value;
							if (colorSpaceName == ActionScope.CheckClient(3009))
							{
								colorSpace = new PdfRgbColorSpace();
							}
							else if (colorSpaceName == ActionScope.CheckClient(3030))
							{
								colorSpace = new PdfCmykColorSpace();
							}
							else if (colorSpaceName == ActionScope.CheckClient(3053))
							{
								colorSpace = new PdfGrayColorSpace();
							}

							if (colorSpace != null)
							{
								byte[] argb = new byte[3];
								colorSpace.ConvertToRgb(patternColor, 0, argb, 0);
								// The colour is packed as opaque ARGB. For example, RGB (255, 128,
								// 0) gives 0xFF000000 + 0xFF0000 + 0x8000 = 0xFFFF8000. unchecked
								// is required because the sum is larger than int.MaxValue.
								gPattern.ArgbFill = unchecked((int)(0xFF000000u) + (argb[0] << 16) + (argb[1] << 8) + argb[2]);
							}
						}
					}
				}

			}
		}

		/// <summary>
		/// Turns a text run into paths. When the font check matches QueueEditor.address, the run
		/// goes to SortView. Otherwise each glyph's outlines are placed into the shared
		/// m_graphicPath, using UnregisterProcess moved to the glyph's X and Y, and the result is
		/// painted according to the text rendering mode.
		/// </summary>
		private void RebuildResource(PdfRenderingGraphicsState state)
		{
			if (state.BatchBuildOptions.ListEditor.AddMemory.ResolvePage == QueueEditor.address)
			{
				SortView(state);
			}
			else
			{
				PdfMatrix characterMatrix = null;
				m_graphicPath.JoinToolbar();
				int graphicsStateStackDepth = 0;
				for (int i = 0; i < state.ShowNetwork.Count; i++)
				{
					characterMatrix = new PdfMatrix(state.UnregisterProcess);
					characterMatrix.TX = state.ShowNetwork[i].X;
					characterMatrix.TY = state.ShowNetwork[i].Y;

					if (state.ShowNetwork[i].VectorGlyph != null)
					{
						for (int j = 0; j < state.ShowNetwork[i].VectorGlyph.CheckClient.Count; j++)
						{
							m_graphicPath.PublishTemplate(characterMatrix.TX, characterMatrix.TY);
							graphicsStateStackDepth = m_graphicPath.PointsCount;
							m_graphicPath.OrderPage(state.ShowNetwork[i].VectorGlyph.CheckClient[j]);
							m_graphicPath.AddMemory(characterMatrix, graphicsStateStackDepth);
							m_graphicPath.TestPage();
						}
					}
				}
				m_graphicPath.ClearClient();
				// A clip path saved by earlier Clip-mode runs is applied, and then cleared, before
				// the next run whose mode is not Clip is painted.
				if (state.TextRenderingMode != Pdf.Graphics.Text.PdfTextRenderingMode.Clip)
				{
					if (state.DeployDialog != null)
					{
						CleanActivity(state.DeployDialog, state, PdfFillMode.NonZero, false);
						state.DeployDialog = null;
					}
				}
				// Every text fill and clip uses the nonzero mode with evenOdd set to true. A
				// rendering mode that has no case here draws nothing.
				switch (state.TextRenderingMode)
				{
					case Pdf.Graphics.Text.PdfTextRenderingMode.Fill:
						AddMenuItem(m_graphicPath, state, PdfFillMode.NonZero, true);
						break;
					case Pdf.Graphics.Text.PdfTextRenderingMode.Stroke:
						ReplaceVector(m_graphicPath, state, true);
						break;
					case Pdf.Graphics.Text.PdfTextRenderingMode.FillStroke:
						AddMenuItem(m_graphicPath, state, PdfFillMode.NonZero, true);
						ReplaceVector(m_graphicPath, state, true);
						break;
					case Pdf.Graphics.Text.PdfTextRenderingMode.FillClip:
						AddMenuItem(m_graphicPath, state, PdfFillMode.NonZero, true);
						CleanActivity(m_graphicPath, state, PdfFillMode.NonZero, true);
						break;
					case Pdf.Graphics.Text.PdfTextRenderingMode.StrokeClip:
						ReplaceVector(m_graphicPath, state, true);
						CleanActivity(m_graphicPath, state, PdfFillMode.NonZero, true);
						break;
					case Pdf.Graphics.Text.PdfTextRenderingMode.FillStrokeClip:
						AddMenuItem(m_graphicPath, state, PdfFillMode.NonZero, true);
						ReplaceVector(m_graphicPath, state, true);
						CleanActivity(m_graphicPath, state, PdfFillMode.NonZero, true);
						break;
					// Clip mode draws nothing now. It merges the glyph outlines into the saved
					// clip path, or starts a new ExtensibleGraphicPath from m_graphicPath when
					// none is saved.
					case Pdf.Graphics.Text.PdfTextRenderingMode.Clip:
						if (state.DeployDialog != null)
						{
							state.DeployDialog.OrderPage(m_graphicPath);
						}
						else
						{
							state.DeployDialog = new ExtensibleGraphicPath(m_graphicPath);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Draws each glyph as a form built from the glyph's own content stream. The font's
		/// Resources fall back to the page's, and the stroke colour is set to the fill colour. Each
		/// glyph's CTM is the text CTM times its character matrix, moved to the glyph position.
		/// </summary>
		private void SortView(PdfRenderingGraphicsState state)
		{
			PdfMatrix characterMatrix = null;
			DomainCollection type3Font = state.BatchBuildOptions.ListEditor.AddMemory as DomainCollection;
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = m_mediaBoxPage.CosDictionary[PdfNames.Resources];
			}
			PdfRenderingGraphicsState type3GS = new PdfRenderingGraphicsState(state);
			type3GS.StrokeColor = state.FillColor;
			type3GS.StrokeColorSpace = state.FillColorSpace;
			double[] widths = new double[3];

			for (int i = 0; i < type3GS.ShowNetwork.Count; i++)
			{
				characterMatrix = new PdfMatrix(type3GS.UnregisterProcess);
				characterMatrix.TX = type3GS.ShowNetwork[i].X;
				characterMatrix.TY = type3GS.ShowNetwork[i].Y;

				type3GS.CTM.UpdateFrom(state.CTM);
				type3GS.CTM.Multiply(characterMatrix);

				PdfMatrix fontMatrix = type3Font.DisableLine;
				PdfStream charContentsStream = type3Font.NavigateQueue(type3GS.ShowNetwork[i].GlyphIndex);
				// The recursion key pairs the font dictionary with the glyph index. Tuple equality
				// compares both items, so only the same glyph of the same font is blocked while it
				// is already being drawn.
				object glyphKey = Tuple.Create<object, object>(type3GS.FontDictionary, type3GS.ShowNetwork[i].GlyphIndex);

				if (charContentsStream != null && !m_activeContent.Contains(glyphKey))
				{
					bool cached = type3GS.BatchBuildOptions.HideDatabase(type3GS.ShowNetwork[i].GlyphIndex, widths);

					// A third width entry of 0 is replaced with 10, so that the form BBox is not
					// empty.
					if (widths[2] == 0)
					{
						widths[2] = 10; // unspecified d1 operator, continue rendering
					}

					charContentsStream.Position = 0;
					byte[] fontContent = new byte[charContentsStream.Length];
					int bytesRead = charContentsStream.Read(fontContent, 0, fontContent.Length);

					// create form xobject for font program glyph rendering
					PdfCosStream formCosStream = new PdfCosStream();
					formCosStream.Stream = fontContent;
					// The glyph BBox is a square of plus or minus widths[2] * 10 around the
					// origin. For example, 10 gives [-100 -100 100 100]. The matrix array copies
					// the font's DisableLine, and the glyph stream is drawn through ReduceDevice
					// with textKnockout set to true.
					PdfCosArray bbox = new PdfCosArray();
					bbox.Add(new PdfCosNumber(-widths[2] * 10));
					bbox.Add(new PdfCosNumber(-widths[2] * 10));
					bbox.Add(new PdfCosNumber(widths[2] * 10));
					bbox.Add(new PdfCosNumber(widths[2] * 10));
					formCosStream[PdfNames.BBox] = bbox;
					PdfCosArray matrix = new PdfCosArray();
					matrix.Add(new PdfCosNumber(fontMatrix.M11));
					matrix.Add(new PdfCosNumber(fontMatrix.M12));
					matrix.Add(new PdfCosNumber(fontMatrix.M21));
					matrix.Add(new PdfCosNumber(fontMatrix.M22));
					matrix.Add(new PdfCosNumber(fontMatrix.TX));
					matrix.Add(new PdfCosNumber(fontMatrix.TY));
					formCosStream[PdfNames.Matrix] = matrix;
					formCosStream[PdfNames.Resources] = type3GS.FontDictionary[PdfNames.Resources];
					m_activeContent.Add(glyphKey);
					try
					{
						ReduceDevice(formCosStream, type3GS, true);
					}
					finally
					{
						m_activeContent.Remove(glyphKey);
					}
				}
			}
		}

		/// <summary>
		/// Opens a transparency group. The BBox is copied so that the caller's form-space box stays
		/// unchanged, and only the copy passes through m_initialMatrix. Both boxes then go to
		/// SplitQueue.
		/// </summary>
		private void TestControl(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			double[] deviceBBox = new double[bbox.Length];

			Array.Copy(bbox, deviceBBox, bbox.Length);

			MenuItemLoader.OrderPage(m_initialMatrix, deviceBBox);

			m_renderer.SplitQueue(bbox, deviceBBox, state, transparencyGroup);
		}

		/// <summary>
		/// Closes the group opened by TestControl, using the caller's original state.
		/// </summary>
		private void ShowPartition(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			m_renderer.SelectDevice(state, transparencyGroup);
		}
		#endregion

		#region private variables

		/// <summary>
		/// These bytes wrap joined page contents as "q\n ... Q\n" and separate the parts with
		/// spaces.
		/// </summary>
		private const byte Space = 32;
		private const byte Newline = 10;
		private const byte RestoreGraphicsState = (byte)'Q';
		private const byte SaveGraphicsState = (byte)'q';
		/// <summary>
		/// The page whose crop box, rotation, contents, annotations and resources are read
		/// throughout the drawing.
		/// </summary>
		private PdfPage m_mediaBoxPage;
		private bool m_isViewerContext;
		/// <summary>
		/// At least 1 once a drawing method has passed its setup, and passed to every SymbolInvoker
		/// created after that.
		/// </summary>
		private int m_renderThreadCount;
		private ExtensibleGraphicPath m_graphicPath; // contains current path - operand of path drawing and clipping operator
		/// <summary>
		/// Set only by DisconnectClient. It is never cleared, so a cancelled instance draws nothing
		/// more.
		/// </summary>
		private bool m_isCancelled;
		private int m_pageNumber;
		/// <summary>
		/// Shared by every SymbolInvoker created here, including the nested ones.
		/// </summary>
		private byte[] m_workBuffer = null; // initial work buffer
		private List<PdfRenderingError> m_renderingErrors; //container for rendering errors
		/// <summary>
		/// The target of every event handler. It is null until CloseMenuItem or the public
		/// RegisterActivity assigns it.
		/// </summary>
		private PathSet m_renderer;
		private PdfRenderingErrorHandling m_renderingErrorHandling;
		/// <summary>
		/// Set by CloseMenuItem or by the public RegisterActivity. Tiling patterns, soft mask
		/// bounds and transparency group bounds all depend on it.
		/// </summary>
		private PdfMatrix m_initialMatrix;

		/// <summary>
		/// List of content renderers executing currently
		/// </summary>
		private List<SymbolInvoker> m_operators;

		/// <summary>
		/// Forms, patterns and glyphs whose content is being rendered currently
		/// </summary>
		private HashSet<object> m_activeContent = new HashSet<object>();

		private PdfImageDecoderContext m_imageDecoderContext;

		private PdfFontSubstitution m_fontSubstitution;

		/// <summary>
		/// Taken from settings.GlobalCache and passed to every SymbolInvoker.
		/// </summary>
		private Dictionary<long, object> m_globalCache;

		private PdfLayerRenderTarget m_currentLayerRenderTarget;

		private PdfCosDictionary m_nextFont;

		/// <summary>
		/// When true, several BBox transforms through OrderPage in ReduceDevice and HideDatabase
		/// are skipped.
		/// </summary>
		private bool m_isNextGenEngine;
		#endregion

	}
}
