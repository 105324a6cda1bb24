using System;
using System.Collections.Generic;
using System.IO;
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

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Renders the content of a PDF page or of a single annotation to a graphics context.
	/// </summary>
	internal class OptionsCollection
	{
		private ExtensibleGraphicPath _commands;
		private bool _pageRequireSynchronization;
		private int _pageRenderThreadCount;
		private byte[] _parserBuffer;
		private bool _nextGenEngine;
		private PdfPage _page;
		private int _pageNumber;
		private List<PdfRenderingError> _pageRenderingErrors;
		private PdfRenderingErrorHandling _errorHandling;
		private PdfMatrix _pageMatrix;
		private ConditionService _graphics;
		private List<ActionLayout> _threadPoolJobs;
		private PdfImageDecoderContext _imageDecoderContext;
		private PdfFontSubstitution _fontSubstitution;
		private Dictionary<long, object> _resourceCache;
		private PdfLayerRenderTarget _layerRenderTarget;
		private PdfCosDictionary _optionalContentDictionary;
		private bool _stopRendering;

		/// <summary>
		/// Initializes a new instance of the OptionsCollection class.
		/// </summary>
		/// <param name="page">
		/// A PDF page to render.
		/// </param>
		/// <param name="pageNumber">
		/// Page number. Used only to creates an instance of the PdfRenderingError class.
		/// </param>
		/// <param name="pageRenderingErrors">
		/// A list of errors that occurred during rendering. The caller should provide this list.
		/// </param>
		internal OptionsCollection(PdfPage page, int pageNumber, List<PdfRenderingError> pageRenderingErrors)
		{
			_page = page;
			_threadPoolJobs = new List<ActionLayout>();
			_stopRendering = false;
			_nextGenEngine = false;
			_pageNumber = pageNumber;
			_pageRenderingErrors = pageRenderingErrors;
			_parserBuffer = new byte[1048576];
			_commands = new ExtensibleGraphicPath();
		}

		/// <summary>
		/// Gets a page number.
		/// </summary>
		internal int UnregisterSymbol
		{
			get
			{
				return _pageNumber;
			}
		}

		/// <summary>
		/// Renders the page to a graphics context.
		/// </summary>
		/// <param name="renderer">
		/// A tile renderer, may be null.
		/// </param>
		/// <param name="graphics">
		/// A graphics context to draw on.
		/// </param>
		/// <param name="width">
		/// A width of the output.
		/// </param>
		/// <param name="height">
		/// A height of the output.
		/// </param>
		/// <param name="rendererSettings">
		/// A renderer settings.
		/// </param>
		/// <param name="converterSettings">
		/// A converter settings.
		/// </param>
		internal void SplitConfig(PdfTileRenderer renderer, ConditionService graphics, double width, double height,
			PdfRendererSettings rendererSettings, Dictionary<string, string> converterSettings)
		{
			PdfStandardRectangle pageBox = _page.CropBox;
			if (pageBox == null)
			{
				pageBox = _page.MediaBox;
			}

			BoundingBox pageBoundingBoxInDeviceSpace = new BoundingBox(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);

			pageBox = new PdfStandardRectangle((double)pageBoundingBoxInDeviceSpace.X1, (double)pageBoundingBoxInDeviceSpace.Y1,
				(double)pageBoundingBoxInDeviceSpace.X2, (double)pageBoundingBoxInDeviceSpace.Y2);

			_pageMatrix = new PdfMatrix();

			double scaleX = 1;
			double scaleY = 1;
			// Maps PDF user space (origin bottom-left, y up) to device space (origin top-left, y
			// down): shifting by (-LLX, -URY) and then flipping y puts the box's top-left corner
			// at 0,0. For a box of 0 0 612 792, the point (0, 792) maps to (0, 0) and (0, 0) maps
			// to (0, 792).
			_pageMatrix.Translate(-pageBox.LLX, -pageBox.URY);
			// The y scale is negative so that y grows downward. Both scales stay at 1, so one PDF
			// unit maps to one device unit before any tile renderer replaces the matrix.
			_pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			// Page rotation is applied last, after the flip, so it turns the already-flipped
			// device-space image.
			_pageMatrix.Multiply(PdfMatrix.RotatedMatrix(_page.Rotation), true);

			if (converterSettings.ContainsKey(DialogSet.HideCondition(3516))
				|| converterSettings.ContainsKey(DialogSet.HideCondition(30272)))
			{
				_nextGenEngine = true;
				if (rendererSettings.RenderingSurface != null)
				{
					// Resets the surface origin to 0,0 while keeping its width and height, so that
					// the rendering matrix from the tile renderer is the only source of offset.
					rendererSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0,
						rendererSettings.RenderingSurface.BaseSurface.Bounds.Width,
						rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (renderer != null)
				{
					// With a tile renderer present, its matrix replaces the matrix built above
					// entirely, including the rotation.
					_pageMatrix = renderer.GraphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY,
						pageBox.URX, pageBox.URY, _page.Rotation);
				}
			}

			// A stop requested before this point skips parsing altogether, so no drawing happens
			// at all.
			if (!_stopRendering)
			{
				_graphics = graphics;
				Parse(graphics, width, height, rendererSettings, converterSettings);
			}
		}

		/// <summary>
		/// Renders an annotation to a graphics context.
		/// </summary>
		/// <param name="annotation">
		/// A PDF Annotation.
		/// </param>
		/// <param name="graphics">
		/// A graphics context to draw on.
		/// </param>
		/// <param name="width">
		/// A width of the output.
		/// </param>
		/// <param name="height">
		/// A height of the output.
		/// </param>
		/// <param name="rendererSettings">
		/// A renderer settings.
		/// </param>
		/// <param name="converterSettings">
		/// A converter settings.
		/// </param>
		internal void AddPane(PdfAnnotation annotation, ConditionService graphics, double width, double height,
			PdfRendererSettings rendererSettings, Dictionary<string, string> converterSettings)
		{
			_graphics = graphics;
			// The graphics context is stored before rendering because every parser event handler
			// draws through _graphics rather than through the context argument.
			DisableAction(annotation, graphics, width, height, rendererSettings, converterSettings);
		}

		/// <summary>
		/// Stops threads execution.
		/// </summary>
		internal void BatchBuildPage()
		{
			// The flag is set before the jobs are stopped, so the loops in Parse that check it
			// return instead of starting new work.
			_stopRendering = true;
			for (int i = 0; i < _threadPoolJobs.Count; i++)
			{
				_threadPoolJobs[i].Stop();
			}
		}

		/// <summary>
		/// Parses the page content and the page annotations.
		/// </summary>
		/// <param name="context">
		/// A content rendering context.
		/// </param>
		/// <param name="width">
		/// A width of the output.
		/// </param>
		/// <param name="height">
		/// A height of the output.
		/// </param>
		/// <param name="rendererSettings">
		/// A renderer settings.
		/// </param>
		/// <param name="converterSettings">
		/// A converter settings.
		/// </param>
		private void Parse(ConditionService context, double width, double height, PdfRendererSettings rendererSettings,
			Dictionary<string, string> converterSettings)
		{
			_layerRenderTarget = rendererSettings.LayerRenderTarget;
			_optionalContentDictionary = rendererSettings.ConnectSymbol;
			_fontSubstitution = rendererSettings.FontSubstitution;
			_resourceCache = rendererSettings.DisableAction;
			// This overwrites the value SplitConfig set, so here only the first key turns the
			// engine on; the second key SplitConfig accepts does not keep it set.
			_nextGenEngine = converterSettings.ContainsKey(DialogSet.HideCondition(3516));
			_errorHandling = rendererSettings.ErrorHandling;

			PdfStandardRectangle pageBox = _page.CropBox;
			if (pageBox == null)
			{
				pageBox = _page.MediaBox;
			}

			_imageDecoderContext = new PdfImageDecoderContext();
			_imageDecoderContext.DecodeForRendering = converterSettings.ContainsKey(DialogSet.HideCondition(30297));
			_imageDecoderContext.DecodeForNextGenEngine =
				converterSettings.ContainsKey(DialogSet.HideCondition(3516));
			_imageDecoderContext.DecodeForNextGenNativeEngine =
				converterSettings.ContainsKey(DialogSet.HideCondition(30330));
			_imageDecoderContext.DecodeToBgra = converterSettings.ContainsKey(DialogSet.HideCondition(30367));
			_imageDecoderContext.AlignStrideTo4Bytes = converterSettings.ContainsKey(DialogSet.HideCondition(30392));
			_imageDecoderContext.Force32BitImages = converterSettings.ContainsKey(DialogSet.HideCondition(30431));

			// Contents may be a single stream or an array of streams; each case is handled
			// separately below.
			PdfCosArray contentsArray = _page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream concatenatedContentStream = null;
			if (contentsArray != null)
			{
				// The array streams are joined into one buffer wrapped in q ... Q, so a graphics
				// state left unbalanced by any one stream cannot leak past the page content.
				concatenatedContentStream = new PdfBlockStream();
				concatenatedContentStream.WriteByte(113); // push graphics state (q)
				concatenatedContentStream.WriteByte(10);
				for (int i = 0; i < contentsArray.Length; i++)
				{
					if (_stopRendering)
					{
						// Returning here leaves the partly built buffer unused and renders
						// nothing, not even annotations.
						return;
					}

					PdfCosStream contentStream = contentsArray[i] as PdfCosStream;
					if (contentStream != null)
					{
						// Streams that are not decodable streams are skipped silently, so an array
						// holding only invalid entries still yields just the q/Q wrapper.
						contentStream.DecodedStream.WriteTo(concatenatedContentStream);
						// The space separates streams, so that an operator or operand at the end
						// of one stream is not joined with the first token of the next.
						concatenatedContentStream.WriteByte(32); // add space between streams
					}
				}

				concatenatedContentStream.WriteByte(0x51); // pop graphics state (Q)
				concatenatedContentStream.WriteByte(10);

				PdfPageRenderer.CloseAspect(concatenatedContentStream, pageBox);
			}
			else
			{
				PdfCosStream contentStream = _page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (contentStream != null)
				{
					// This writes into the stream's own decoded buffer rather than into a copy, so
					// the trailing newline goes into that buffer.
					concatenatedContentStream = contentStream.DecodedStream;
					concatenatedContentStream.WriteByte(10);
					PdfPageRenderer.CloseAspect(concatenatedContentStream, pageBox);
				}
			}

			if (_stopRendering)
			{
				return;
			}

			// Synchronization is required whenever drawing may run on other threads or into an
			// ImageToken context.
			_pageRequireSynchronization = rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0
				|| context is ImageToken;
			_pageRenderThreadCount = rendererSettings.RenderThreadCount;
			// A thread count of 0 is treated as 1, so the parser always gets at least one worker.
			if (_pageRenderThreadCount == 0)
			{
				_pageRenderThreadCount = 1;
			}

			try
			{
				ActionLayout pageContentParser = new ActionLayout(_resourceCache, _pageNumber, _pageRenderingErrors,
					_parserBuffer, rendererSettings.LayerRenderTarget, rendererSettings.ConnectSymbol,
					_pageRequireSynchronization, _pageRenderThreadCount);

				if (concatenatedContentStream != null)
				{
					concatenatedContentStream.Position = 0;
					pageContentParser.sessionEnabled = _fontSubstitution;
					pageContentParser.DisposeEditor = _imageDecoderContext;
					pageContentParser.Context = _page;
					pageContentParser.EditActivity = _errorHandling;
					// The parser is registered while parsing so that BatchBuildPage can stop it,
					// and is removed once parsing ends. If parsing throws, it stays in the list
					// and its handlers stay attached.
					_threadPoolJobs.Add(pageContentParser);
					AttachParserHandlers(pageContentParser);
					pageContentParser.ParseContent(concatenatedContentStream, true, true);
					DetachParserHandlers(pageContentParser);
					_threadPoolJobs.Remove(pageContentParser);
				}

				bool renderText = rendererSettings.RenderText;
				bool renderImages = rendererSettings.RenderImages;
				bool renderGraphics = rendererSettings.RenderGraphics;

				//temporary save rendererSettings for all annotations enabled
				rendererSettings.RenderText = true;
				rendererSettings.RenderImages = true;
				rendererSettings.RenderGraphics = true;

				//convert annotations
				if (rendererSettings.Data == null)
				{
					bool renderAnnotation;
					for (int i = 0; i < _page.Annotations.Count; i++)
					{
						if (_stopRendering)
						{
							// An early return here skips restoring the caller's RenderText,
							// RenderImages and RenderGraphics values.
							return;
						}

						renderAnnotation = true;
						PdfCosDictionary annotationOCProperties =
							_page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (annotationOCProperties != null)
						{
							// The optional-content check uses the page parser even when the page
							// has no content stream, since that parser is always created.
							renderAnnotation = pageContentParser.EditEditor(annotationOCProperties,
								rendererSettings.LayerRenderTarget);
						}

						if (renderAnnotation)
						{
							if (_page.Annotations[i].Type == PdfAnnotationType.WidgetAnnotation)
							{
								// Widget annotations follow their own Visibility setting and
								// RenderFormFields; the Hidden and Invisible flags are checked
								// only for the other annotation types.
								if ((_page.Annotations[i] as PdfFieldWidget).Visibility ==
									PdfFieldWidgetVisibility.Hidden)
								{
									continue;
								}

								if (!rendererSettings.RenderFormFields)
								{
									continue;
								}
							}
							else
							{
								if (!rendererSettings.RenderAnnotations || _page.Annotations[i].Hidden
									|| _page.Annotations[i].Invisible)
								{
									continue;
								}
							}

							RenderAnnotation(_page.Annotations[i]);
						}
					}

					// reset RenderSettings - possible in other object will be used
					rendererSettings.RenderText = renderText;
					rendererSettings.RenderImages = renderImages;
					rendererSettings.RenderGraphics = renderGraphics;
				}

				// Wait for work thread to complete.
				context.ConnectSymbol();
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is swallowed only under the modes not listed here. Because
				// nothing is recorded in the error list, the rest of the page is silently dropped.
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.Ignore
					|| rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception ex)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				// add other common exceptions to errors
				PdfRenderingError renderingError = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.GenericError,
					ex.Message);
				_pageRenderingErrors.Add(renderingError);
			}
		}

		/// <summary>
		/// Renders a single annotation.
		/// </summary>
		/// <param name="annotation">
		/// A PDF annotation.
		/// </param>
		/// <param name="context">
		/// A content rendering context.
		/// </param>
		/// <param name="width">
		/// A width of the output.
		/// </param>
		/// <param name="height">
		/// A height of the output.
		/// </param>
		/// <param name="rendererSettings">
		/// A renderer settings.
		/// </param>
		/// <param name="converterSettings">
		/// A converter settings.
		/// </param>
		internal void DisableAction(PdfAnnotation annotation, ConditionService context, double width, double height,
			PdfRendererSettings rendererSettings, Dictionary<string, string> converterSettings)
		{
			_layerRenderTarget = rendererSettings.LayerRenderTarget;
			_optionalContentDictionary = rendererSettings.ConnectSymbol;
			_fontSubstitution = rendererSettings.FontSubstitution;
			_resourceCache = rendererSettings.DisableAction;
			_nextGenEngine = converterSettings.ContainsKey(DialogSet.HideCondition(3516));
			_errorHandling = rendererSettings.ErrorHandling;

			_imageDecoderContext = new PdfImageDecoderContext();
			_imageDecoderContext.DecodeForRendering = converterSettings.ContainsKey(DialogSet.HideCondition(30297));
			_imageDecoderContext.DecodeForNextGenEngine =
				converterSettings.ContainsKey(DialogSet.HideCondition(3516));
			_imageDecoderContext.DecodeForNextGenNativeEngine =
				converterSettings.ContainsKey(DialogSet.HideCondition(30330));
			_imageDecoderContext.DecodeToBgra = converterSettings.ContainsKey(DialogSet.HideCondition(30367));
			_imageDecoderContext.AlignStrideTo4Bytes = converterSettings.ContainsKey(DialogSet.HideCondition(30392));
			_imageDecoderContext.Force32BitImages = converterSettings.ContainsKey(DialogSet.HideCondition(30431));

			// Unlike Parse, the stop flag is checked only once, after the settings have been read.
			if (_stopRendering)
			{
				return;
			}

			_pageRequireSynchronization = rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0
				|| context is ImageToken;
			_pageRenderThreadCount = rendererSettings.RenderThreadCount;
			if (_pageRenderThreadCount == 0)
			{
				_pageRenderThreadCount = 1;
			}

			try
			{
				// This parser is never used to parse anything, and its handlers are never
				// attached. The annotation is drawn through ExecuteForm, which builds its own
				// parser.
				ActionLayout pageContentParser = new ActionLayout(_resourceCache, _pageNumber, _pageRenderingErrors,
					_parserBuffer, rendererSettings.LayerRenderTarget, rendererSettings.ConnectSymbol,
					_pageRequireSynchronization, _pageRenderThreadCount);

				RenderAnnotation(annotation);

				// Wait for work thread to complete.
				context.ConnectSymbol();
			}
			catch (PdfInvalidPageContentException)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.Ignore
					|| rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception ex)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				// add other common exceptions to errors
				PdfRenderingError renderingError = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.GenericError,
					ex.Message);
				_pageRenderingErrors.Add(renderingError);
			}
		}

		/// <summary>
		/// Renders the normal appearance of an annotation.
		/// </summary>
		/// <param name="annotation">
		/// A PDF annotation.
		/// </param>
		private void RenderAnnotation(PdfAnnotation annotation)
		{
			PdfCosStream appearance = null; // appearance to use 
			// Check boxes and radio buttons pick the appearance that matches their checked state.
			// If that appearance is missing, none is generated for them.
			PdfCheckWidget annotationAsWidget = annotation as PdfCheckWidget;
			if (annotationAsWidget != null)
			{
				PdfAnnotationAppearance pdfAnnotationAppearance = annotationAsWidget.Checked
					? annotationAsWidget.CheckedStateNormalAppearance
					: annotationAsWidget.UncheckedStateNormalAppearance;
				if (pdfAnnotationAppearance != null)
				{
					appearance = pdfAnnotationAppearance.CosDictionary as PdfCosStream;
				}
			}
			else
			{
				if (annotation.NormalAppearance != null)
				{
					appearance = annotation.NormalAppearance.CosDictionary as PdfCosStream;
				}
			}

			// Other annotations without an appearance get one generated, but only when the visual
			// rectangle has a positive width and height.
			if (appearance == null && annotationAsWidget == null)
			{
				if (annotation.VisualRectangle != null)
				{
					PdfVisualRectangle rectangle = annotation.VisualRectangle;
					if (rectangle.Width > 0)
					{
						if (rectangle.Height > 0)
						{
							// try to create appearance
							annotation.CreateAppearance(true);
							if (annotation.NormalAppearance != null)
							{
								appearance = annotation.NormalAppearance.CosDictionary as PdfCosStream;
							}
						}
					}
				}
			}

			if (appearance != null)
			{
				PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (rect != null)
				{
					double rectLLX = rect.GetElementAsNumber(0);
					double rectLLY = rect.GetElementAsNumber(1);
					double rectURX = rect.GetElementAsNumber(2);
					double rectURY = rect.GetElementAsNumber(3);
					// Rect corners may come in either order, so they are normalized so that LL is
					// the minimum and UR is the maximum.
					if (rectURX < rectLLX)
					{
						double tempURX = rectURX;
						rectURX = rectLLX;
						rectLLX = tempURX;
					}

					if (rectURY < rectLLY)
					{
						double tempURY = rectURY;
						rectURY = rectLLY;
						rectLLY = tempURY;
					}

					double W = rectURX - rectLLX;
					double H = rectURY - rectLLY;

					PdfCosArray bbox = appearance[PdfNames.BBox] as PdfCosArray;
					// Rectangles that are empty or 65535 units or larger in either dimension are
					// skipped, as is an appearance with no BBox.
					if (bbox != null && W != 0 && H != 0 && W < 65535 && H < 65535)
					{
						double[] B = new double[4];

						B[0] = bbox.GetElementAsNumber(0);
						B[1] = bbox.GetElementAsNumber(1);
						B[2] = bbox.GetElementAsNumber(2);
						B[3] = bbox.GetElementAsNumber(3);

						if (B[2] < B[0])
						{
							double temp = B[2];
							B[2] = B[0];
							B[0] = temp;
						}

						if (B[3] < B[1])
						{
							double temp = B[3];
							B[3] = B[1];
							B[1] = temp;
						}

						PdfCosArray matrixArray = appearance[PdfNames.Matrix] as PdfCosArray;
						PdfMatrix AAppearanceMatrix = matrixArray != null ? ActionFactory.DisconnectDomain(matrixArray) : new PdfMatrix();

						// Transforms the BBox by the appearance matrix. B then holds the
						// transformed box, which is used below to fit the appearance to Rect.
						ActionFactory.EnablePackage(AAppearanceMatrix, B);

						// The scale maps the transformed BBox onto Rect. For example, a Rect width
						// of 100 over a BBox width of 50 gives a scale of 2. A degenerate BBox
						// gives a scale of 0, which collapses the drawing.
						double AScaleX = B[2] == B[0] ? 0 : W / (B[2] - B[0]);
						double AScaleY = B[3] == B[1] ? 0 : H / (B[3] - B[1]);

						// The translation puts the BBox's lower-left corner on Rect's lower-left
						// corner. With rectLLX = 10, B[0] = 5 and a scale of 2, the result is 0.
						double ATranslateX = rectLLX - B[0] * AScaleX;
						double ATranslateY = rectLLY - B[1] * AScaleY;

						PdfRenderingGraphicsState topStackGS = new PdfRenderingGraphicsState();
						// The graphics state is new, so the appearance ignores the page state. The
						// CTM does not include the page matrix here.
						topStackGS.CTM = new PdfMatrix(AScaleX, 0, 0, AScaleY, ATranslateX, ATranslateY);

						ExecuteForm(appearance, topStackGS, false);
					}
				}
			}
		}

		/// <summary>
		/// Puts handlers for content parser events.
		/// </summary>
		/// <param name="parser">
		/// A PDF content parser.
		/// </param>
		private void AttachParserHandlers(ActionLayout parser)
		{
			// Every handler attached here must be detached with a matching handler in
			// DetachParserHandlers. Otherwise a shared parser keeps calling into this instance.
			parser.fontCount += new IconFactory(SaveGraphicsState);
			parser.previousFilter += new ResourceScope(RestoreGraphicsState);
			parser.versionPosition += new Database(ApplyTransform);
			parser.managerHandle += new MenuLoader(StrokePath);
			parser.firstKeywords += new QueueManager(FillPath);
			parser.rootCancel += new WindowLayout(FillStrokePath);
			parser.parentOutput += new LineContext(ClipPath);
			parser.syncObjectDisposed += new FormService(PaintShading);
			parser.containerCount += new BuilderConverter(ApplySoftMask);
			parser.previousCategory += new QueueSettings(DrawImage);
			parser.nextLine += new QueueSettings(DrawImageMask);
			parser.logHandle += new PartitionEditor(ExecuteForm);
			parser.variableInstance += new DriveToken(SetTilingPattern);
			parser.firstSession += new ProjectFactory(RenderText);
		}

		/// <summary>
		/// Removes handlers for content parser events.
		/// </summary>
		/// <param name="parser">
		/// A PDF content parser.
		/// </param>
		private void DetachParserHandlers(ActionLayout parser)
		{
			parser.fontCount -= new IconFactory(SaveGraphicsState);
			parser.previousFilter -= new ResourceScope(RestoreGraphicsState);
			parser.versionPosition -= new Database(ApplyTransform);
			parser.managerHandle -= new MenuLoader(StrokePath);
			parser.firstKeywords -= new QueueManager(FillPath);
			parser.rootCancel -= new WindowLayout(FillStrokePath);
			parser.parentOutput -= new LineContext(ClipPath);
			parser.syncObjectDisposed -= new FormService(PaintShading);
			parser.containerCount -= new BuilderConverter(ApplySoftMask);
			parser.previousCategory -= new QueueSettings(DrawImage);
			parser.nextLine -= new QueueSettings(DrawImageMask);
			parser.logHandle -= new PartitionEditor(ExecuteForm);
			parser.variableInstance -= new DriveToken(SetTilingPattern);
			parser.firstSession -= new ProjectFactory(RenderText);
		}

		/// <summary>
		/// Saves current graphics context.
		/// </summary>
		/// <param name="topStackGraphicsState">
		/// A top state of graphics state stack.
		/// </param>
		private void SaveGraphicsState(PdfRenderingGraphicsState topStackGraphicsState)
		{
			_graphics.ConnectStub(topStackGraphicsState);
		}

		/// <summary>
		/// Restores saved graphics context.
		/// </summary>
		/// <param name="topStackGraphicsState">
		/// A top state of graphics state stack.
		/// </param>
		private void RestoreGraphicsState(PdfRenderingGraphicsState topStackGraphicsState)
		{
			_graphics.DeleteDatabase(topStackGraphicsState);
		}

		/// <summary>
		/// Adjusts the transformation matrix.
		/// </summary>
		/// <param name="topStackGraphicsState">
		/// A graphics state.
		/// </param>
		private void ApplyTransform(PdfRenderingGraphicsState topStackGraphicsState)
		{
			_graphics.FreeAssistant(topStackGraphicsState);
		}

		/// <summary>
		/// Strokes a path.
		/// </summary>
		/// <param name="path">
		/// A path.
		/// </param>
		/// <param name="topStackGraphicsState">
		/// A graphics state.
		/// </param>
		/// <param name="stateChanged">
		/// A value indicating whether a render states stored in the renderer is equal
		/// to a actual render states.
		/// </param>
		private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState topStackGraphicsState,
			bool stateChanged)
		{
			// Check stroke settings
			if (topStackGraphicsState.StrokeColorSpace != null)
			{
				if (topStackGraphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern
					&& topStackGraphicsState.StrokePattern != null)
				{
					if (topStackGraphicsState.StrokePattern.Shading != null)
					{
						// A pattern stroke saves the state, clips to the stroked path, paints the
						// pattern, and then restores. ClipDepth is decremented before the restore
						// so that it stays balanced with the clip just added.
						_graphics.ConnectStub(topStackGraphicsState);
						_graphics.EnableGroup(path, topStackGraphicsState);
						_graphics.ClearWindow(topStackGraphicsState.StrokePattern.Shading, topStackGraphicsState,
							false, true);
						topStackGraphicsState.ClipDepth--;
						_graphics.DeleteDatabase(topStackGraphicsState);
					}
					else
					{
						// Tiling patterns are painted with the page matrix, because the pattern
						// cell was recorded in its own space.
						_graphics.ConnectStub(topStackGraphicsState);
						_graphics.EnableGroup(path, topStackGraphicsState);
						_graphics.UnregisterSymbol(path, topStackGraphicsState,
							_pageMatrix, true);
						topStackGraphicsState.ClipDepth--;
						_graphics.DeleteDatabase(topStackGraphicsState);
					}
				}
				else
				{
					_graphics.CloseAspect(path, topStackGraphicsState, stateChanged);
				}
			}
		}

		/// <summary>
		/// Fills a path.
		/// </summary>
		/// <param name="path">
		/// A path.
		/// </param>
		/// <param name="topStackGraphicsState">
		/// A graphics state.
		/// </param>
		/// <param name="fillMode">
		/// A specifies how to treat overlapping path components when filling a path.
		/// </param>
		/// <param name="stateChanged">
		/// A value indicating whether a render states stored in the renderer is equal
		/// to a actual render states.
		/// </param>
		private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState topStackGraphicsState,
			PdfFillMode fillMode, bool stateChanged)
		{
			// Check fill settings.
			if (topStackGraphicsState.FillColorSpace != null)
			{
				if (topStackGraphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern
					&& topStackGraphicsState.FillPattern != null)
				{
					if (topStackGraphicsState.FillPattern.Shading != null)
					{
						// This mirrors StrokePath. The fill path becomes the clip, the shading or
						// tile is painted into it, and then the state is restored.
						_graphics.ConnectStub(topStackGraphicsState);
						_graphics.DisposeGroup(path, topStackGraphicsState, fillMode, stateChanged);
						_graphics.ClearWindow(topStackGraphicsState.FillPattern.Shading,
							topStackGraphicsState, stateChanged, false);
						topStackGraphicsState.ClipDepth--;
						_graphics.DeleteDatabase(topStackGraphicsState);
					}
					else
					{
						_graphics.ConnectStub(topStackGraphicsState);
						_graphics.DisposeGroup(path, topStackGraphicsState, fillMode, stateChanged);
						_graphics.UnregisterSymbol(path, topStackGraphicsState, _pageMatrix,
							stateChanged);
						topStackGraphicsState.ClipDepth--;
						_graphics.DeleteDatabase(topStackGraphicsState);
					}
				}
				else
				{
					_graphics.ClonePartition(path, topStackGraphicsState, fillMode, stateChanged);
				}
			}
		}

		/// <summary>
		/// Performs a fill-then-stroke operation on the current path.
		/// </summary>
		/// <param name="path">
		/// A path.
		/// </param>
		/// <param name="topStackGraphicsState">
		/// A graphics state.
		/// </param>
		/// <param name="fillMode">
		/// A specifies how to treat overlapping path components when filling a path.
		/// </param>
		/// <param name="stateChanged">
		/// A value indicating whether a render states stored in the renderer is equal
		/// to a actual render states.
		/// </param>
		private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState topStackGraphicsState,
			PdfFillMode fillMode, bool stateChanged)
		{
			FillPath(path, topStackGraphicsState, fillMode, stateChanged);
			// With a line width of 0, the miter limit is set to 0 for the stroke only and put back
			// afterward, so the fill keeps the value the content stream set.
			double tempMiterLimit = topStackGraphicsState.MiterLimit;

			// in case of 0 line width disable miter limit
			if (topStackGraphicsState.LineWidth == 0)
			{
				topStackGraphicsState.MiterLimit = 0;
			}

			StrokePath(path, topStackGraphicsState, stateChanged);
			if (topStackGraphicsState.LineWidth == 0)
			{
				topStackGraphicsState.MiterLimit = tempMiterLimit;
			}
		}

		/// <summary>
		/// Closes a path and uses it as clipping path.
		/// </summary>
		/// <param name="path">
		/// A path.
		/// </param>
		/// <param name="topStackGraphicsState">
		/// A graphics state.
		/// </param>
		/// <param name="fillMode">
		/// A specifies how to treat overlapping path components when filling a path.
		/// </param>
		/// <param name="stateChanged">
		/// A value indicating whether a render states stored in the renderer is equal
		/// to a actual render states.
		/// </param>
		private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState topStackGraphicsState,
			PdfFillMode fillMode, bool stateChanged)
		{
			// The path is closed before it is used as a clip, so an open subpath still gives a
			// closed clip region.
			path.ConnectStub();
			_graphics.DisposeGroup(path, topStackGraphicsState, fillMode, stateChanged);
		}

		/// <summary>
		/// Paints the shading within the current clip path.
		/// </summary>
		/// <param name="shading">
		/// A shading.
		/// </param>
		/// <param name="topStackGraphicsState">
		/// A graphics state.
		/// </param>
		private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState topStackGraphicsState)
		{
			_graphics.ClearWindow(shading, topStackGraphicsState, true, false);
		}

		/// <summary>
		/// Draws an image.
		/// </summary>
		/// <param name="image">
		/// An image.
		/// </param>
		/// <param name="topStackGraphicsState">
		/// A graphics state.
		/// </param>
		private void DrawImage(GraphicImage image, PdfRenderingGraphicsState topStackGraphicsState)
		{
			_graphics.BatchBuildMenu(image, topStackGraphicsState);
		}

		/// <summary>
		/// Draws an image mask.
		/// </summary>
		/// <param name="imageMask">
		/// An image mask.
		/// </param>
		/// <param name="topStackGraphicsState">
		/// A graphics state.
		/// </param>
		private void DrawImageMask(GraphicImage imageMask, PdfRenderingGraphicsState topStackGraphicsState)
		{
			_graphics.ExtractStub(imageMask, topStackGraphicsState);
		}

		/// <summary>
		/// Executes a form XObject.
		/// </summary>
		/// <param name="formStream">
		/// A form XObject stream. A form XObject stream must be of type XObject and subtype Form.
		/// </param>
		/// <param name="graphicsState">
		/// A graphics state.
		/// </param>
		/// <param name="executeIsolatedClosedGroup">
		/// A value indicating whether to execute isolated closed group. This is necessary for tiling
		/// patterns.
		/// </param>
		private void ExecuteForm(PdfCosStream formStream, PdfRenderingGraphicsState graphicsState,
			bool executeIsolatedClosedGroup)
		{
			// The CTM is copied so that concatenating the form matrix does not change the caller's
			// state.
			PdfMatrix ctm = new PdfMatrix(graphicsState.CTM);

			PdfFormXObject form = new PdfFormXObject(formStream);

			PdfMatrix matrix = form.Matrix;
			if (matrix != null)
			{
				ctm.Multiply(matrix, false);
			}

			PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(graphicsState);
			formState.ProcessMemory = true;
			formState.CTM = ctm;
			formState.ViewView = DialogSet.HideCondition(30464);

			PdfCosArray bboxArray = formStream[PdfNames.BBox] as PdfCosArray;
			if (bboxArray != null)
			{
				double[] BBox = AddinProvider.HideCondition(bboxArray);
				// This exact inverted BBox (32768, 32768, -32768, -32768) marks an empty form. It
				// is skipped before any state is pushed.
				if (BBox[0] == 32768 && BBox[1] == 32768 && BBox[2] == -32768 && BBox[3] == -32768)
				{
					return;
				}

				if (BBox.Length >= 4)
				{
					// get areaRectangle
					ExtensibleGraphicPath areaRectangle = new LineService(BBox);

					// determine if transparency group extension should be applied
					if (graphicsState.BlendMode != PdfBlendMode.Normal || graphicsState.RemoveCondition != null)
					{
						// For the older engine, the CTM is mapped through the BBox when a blend
						// mode or soft mask is active. The next-gen engine leaves it unchanged.
						if (_nextGenEngine == false)
						{
							ActionFactory.EnablePackage(ctm, BBox);
						}
					}

					// execute transparency group
					PdfTransparencyGroup transparencyGroup = form.TransparencyGroup as PdfTransparencyGroup;
					if (transparencyGroup != null)
					{
						// With a transparency group under the Normal blend mode, the same
						// adjustment is applied. A non-Normal mode or a soft mask already had it
						// applied in the branch above.
						if (graphicsState.BlendMode == PdfBlendMode.Normal && graphicsState.RemoveCondition == null
							&& _nextGenEngine == false)
						{
							ActionFactory.EnablePackage(ctm, BBox);
						}

						BeginTransparencyGroup(BBox, formState, transparencyGroup);
					}

					// The state is saved before clipping to the BBox, so the restore below removes
					// the form's clip.
					_graphics.ConnectStub(formState);

					// clip area rectangle
					ctm = formState.CTM;
					ClipPath(areaRectangle, formState, PdfFillMode.NonzeroWindingRule, false);

					ActionLayout parser = new ActionLayout(formState, _resourceCache, _pageNumber,
						_pageRenderingErrors, _parserBuffer, _layerRenderTarget, _optionalContentDictionary,
						_pageRequireSynchronization, _pageRenderThreadCount);

					parser.EditActivity = _errorHandling;
					parser.sessionEnabled = _fontSubstitution;
					parser.Context = new PdfFormXObject(formStream);
					parser.DisposeEditor = _imageDecoderContext;
					_threadPoolJobs.Add(parser);
					AttachParserHandlers(parser);
					try
					{
						parser.ParseContent(formStream.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						// Here invalid content is rethrown under Ignore or
						// ThrowExceptionForAnyErrors. Otherwise parsing of this form stops
						// silently and the code below still runs.
						if (_errorHandling == PdfRenderingErrorHandling.Ignore ||
							_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}

					// The form parser is unhooked and unregistered before the state is restored,
					// so BatchBuildPage will not stop a parser that has finished.
					parser.HandleEndParsing();

					DetachParserHandlers(parser);
					_threadPoolJobs.Remove(parser);

					_graphics.DeleteDatabase(formState);

					// end transparency group
					if (transparencyGroup != null)
					{
						// The group ends with the caller's state, not with formState.
						EndTransparencyGroup(graphicsState, transparencyGroup);
					}
				}
			}
		}

		/// <summary>
		/// Applies the soft mask of a graphics state.
		/// </summary>
		/// <param name="graphicsState">
		/// A graphics state holding the soft mask settings.
		/// </param>
		private void ApplySoftMask(PdfRenderingGraphicsState graphicsState)
		{
			if (graphicsState.RemoveCondition != null)
			{
				double[] BBox = AddinProvider.HideCondition(
					graphicsState.RemoveCondition.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				// The CTM is copied before the mask matrix is applied, and the original reference
				// is kept, so the state's CTM can be put back after the mask surface is set up.
				PdfMatrix ctm = new PdfMatrix(graphicsState.CTM);
				PdfMatrix originalCTM = graphicsState.CTM;
				if (graphicsState.RemoveCondition.Mask.Matrix != null)
				{
					ctm.Multiply(graphicsState.RemoveCondition.Mask.Matrix, false);
				}

				if (_nextGenEngine == false)
				{
					ActionFactory.EnablePackage(ctm, BBox);
					// The older engine transforms the BBox into device space. Both calls change
					// BBox in place, one after the other.
					ActionFactory.EnablePackage(_pageMatrix, BBox);
				}
				else
				{
					graphicsState.CTM = ctm;
				}

				_graphics.SplitConfig(BBox, graphicsState);

				graphicsState.CTM = originalCTM;

				PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(graphicsState);
				// The mask content is drawn with no soft mask, Normal blending and full opacity,
				// so that its own luminosity or alpha defines the mask.
				formState.RemoveCondition = null;
				formState.BlendMode = PdfBlendMode.Normal;
				formState.FillAlpha = 1;
				formState.StrokeAlpha = 1;

				PdfGroupXObject tempGroup = graphicsState.RemoveCondition.Mask.TransparencyGroup;
				// The group is detached for the duration of ExecuteForm, so that the mask form is
				// not wrapped in a second transparency group, and is restored afterward.
				graphicsState.RemoveCondition.Mask.TransparencyGroup = null;
				ExecuteForm(graphicsState.RemoveCondition.Mask.CosDictionary as PdfCosStream, formState, false);
				graphicsState.RemoveCondition.Mask.TransparencyGroup = tempGroup;
				_graphics.AddPane(graphicsState);
			}

			// This runs even when there is no soft mask, so the context always gets its
			// notification.
			_graphics.BatchBuildPage(graphicsState);
		}

		/// <summary>
		/// Starts filling a pattern cell.
		/// </summary>
		/// <param name="pattern">
		/// A pattern.
		/// </param>
		/// <param name="topStackGraphicsState">
		/// A top state of the graphics state stack.
		/// </param>
		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState topStackGraphicsState)
		{
			_graphics.SelectMenuItem(pattern, topStackGraphicsState);
		}

		/// <summary>
		/// Ends filling a pattern cell.
		/// </summary>
		/// <param name="pattern">
		/// A Pattern.
		/// </param>
		private void EndPattern(GraphicPattern pattern)
		{
			_graphics.ProcessContext(pattern);
		}

		/// <summary>
		/// Applies a pattern.
		/// </summary>
		/// <param name="patternDict">
		/// A pattern dictionary object.
		/// </param>
		/// <param name="topStackGraphicsState">
		/// A top state of the graphics state stack.
		/// </param>
		/// <param name="isStrokePattern">
		/// A value indicating whether the pattern is used for stroking; otherwise it is used for filling.
		/// </param>
		private void SetTilingPattern(PdfCosDictionary patternDict, PdfRenderingGraphicsState topStackGraphicsState,
			bool isStrokePattern)
		{
			// Process tiling pattern only.
			if ((int)patternDict.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				PdfTilingPattern pdfPattern = null;

				// paint type 1 is colored, 2 is uncolored
				int paintType = (int)patternDict.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				if (paintType == 1)
				{
					// The pattern object is created only to hold the form container; its 1 by 1
					// size is not used here.
					pdfPattern = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					pdfPattern = new PdfUncoloredTilingPattern(1, 1);
				}

				pdfPattern.PatternContainer = new PdfFormXObject(patternDict as PdfCosStream);

				// Pattern Rendering object.
				GraphicPattern graphicPattern = new GraphicPattern();
				graphicPattern.XStep = patternDict.GetKeyValueAsNumber(PdfNames.XStep, 0);
				graphicPattern.YStep = patternDict.GetKeyValueAsNumber(PdfNames.YStep, 0);

				double[] m = new double[] { 1, 0, 0, 1, 0, 0 };
				PdfCosArray matrixArray = patternDict[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					m = AddinProvider.HideCondition(matrixArray);
				}

				graphicPattern.Matrix = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);

				// Create pattern's state.
				PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();
				patternState.CTM = new PdfMatrix(graphicPattern.Matrix);

				// set a pattern's bbox.
				PdfCosArray bboxArray = patternDict[PdfNames.BBox] as PdfCosArray;
				// Without a BBox of at least four numbers the cell content is never drawn, yet the
				// pattern is still assigned to the state below.
				if (bboxArray != null)
				{
					double[] BBox = AddinProvider.HideCondition(bboxArray);
					if (BBox.Length >= 4)
					{
						graphicPattern.Bbox = BBox;

						// fill up a pattern's bbox with pattern elements.
						BeginPattern(graphicPattern, patternState);

						// The cell is rendered with all optional content, whatever layer target
						// the page uses.
						ActionLayout parser = new ActionLayout(patternState, _resourceCache, _pageNumber,
							_pageRenderingErrors, _parserBuffer, PdfLayerRenderTarget.AllContent,
							_optionalContentDictionary, _pageRequireSynchronization, _pageRenderThreadCount);

						parser.Context = pdfPattern.PatternContainer;
						parser.DisposeEditor = _imageDecoderContext;
						parser.EditActivity = _errorHandling;
						AttachParserHandlers(parser);
						parser.ParseContent((patternDict as PdfCosStream).DecodedStream, true, true);
						DetachParserHandlers(parser);

						EndPattern(graphicPattern);
					}
				}

				// Check parent color space and set the pattern element.
				double[] colorComponents;
				PdfPatternColorSpace patternColorSpace;
				if (isStrokePattern == true)
				{
					colorComponents = topStackGraphicsState.StrokeColor;
					topStackGraphicsState.StrokePattern = graphicPattern;
					patternColorSpace = topStackGraphicsState.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					colorComponents = topStackGraphicsState.FillColor;
					topStackGraphicsState.FillPattern = graphicPattern;
					patternColorSpace = topStackGraphicsState.FillColorSpace as PdfPatternColorSpace;
				}

				// Process uncolored tiling pattern - check parent color space.
				if (paintType == 2)
				{
					PdfColorSpace underlyingColorSpace = null;
					// patternColorSpace is null when the state's color space is not a pattern
					// space, and this line would then fail.
					PdfCosArray csArray = patternColorSpace.CosObject as PdfCosArray;
					if (csArray != null)
					{
						if (csArray.Length > 1)
						{
							if (csArray[1] is PdfCosName)
							{
								string colorSpaceName = (csArray[1] as PdfCosName).Value;
								if (colorSpaceName == DialogSet.HideCondition(2875))
								{
									underlyingColorSpace = new PdfRgbColorSpace();
								}
								else if (colorSpaceName == DialogSet.HideCondition(2896))
								{
									underlyingColorSpace = new PdfCmykColorSpace();
								}
								else if (colorSpaceName == DialogSet.HideCondition(2919))
								{
									underlyingColorSpace = new PdfGrayColorSpace();
								}

								if (underlyingColorSpace != null)
								{
									byte[] rgbComponents = new byte[3];
									underlyingColorSpace.ConvertToRgb(colorComponents, 0, rgbComponents, 0);

									// Packs the color as opaque ARGB. For example, RGB (255, 0, 0)
									// gives 0xFFFF0000.
									graphicPattern.ArgbFill = unchecked((int)0xff000000 |
										(rgbComponents[0] << 16) | // R
										(rgbComponents[1] << 8) | // G
										rgbComponents[2]); // B
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Renders the text glyphs of a graphics state.
		/// </summary>
		/// <param name="topStackGraphicsState">
		/// A top state of the graphics state stack.
		/// </param>
		private void RenderText(PdfRenderingGraphicsState topStackGraphicsState)
		{
			int prevHighestCacheID = topStackGraphicsState.DisconnectActivity.HideConnection.FreeAssistant.CleanActivator;

			// Glyphs defined by content streams are executed as forms. All other glyphs are
			// collected as vector outlines in _commands.
			if (prevHighestCacheID == WindowSet.reasonMap)
			{
				RenderContentStreamGlyphs(topStackGraphicsState);
			}
			else
			{
				PdfMatrix ctm = null;
				// _commands is shared across calls and is reset here, so this method cannot be
				// reentered while a path is being built.
				_commands.EnableGroup();
				int pathLength = 0;

				for (int i = 0; i < topStackGraphicsState.ChangeAction.Count; i++)
				{
					ctm = new PdfMatrix(topStackGraphicsState.ConnectComponent);
					ctm.TX = topStackGraphicsState.ChangeAction[i].X;
					ctm.TY = topStackGraphicsState.ChangeAction[i].Y;
					if (topStackGraphicsState.ChangeAction[i].VectorGlyph != null)
					{
						for (int j = 0; j < topStackGraphicsState.ChangeAction[i].VectorGlyph.HideCondition.Count; j++)
						{
							_commands.UnregisterSymbol(ctm.TX, ctm.TY);
							// The current point count is recorded so that only the glyph just
							// added is transformed.
							pathLength = _commands.PointsCount;

							_commands.ProcessFile(topStackGraphicsState.ChangeAction[i].VectorGlyph.HideCondition[j]);
							_commands.FreeAssistant(ctm, pathLength);
							_commands.ConnectStub();
						}
					}
				}

				_commands.ExtractStub();

				if (topStackGraphicsState.TextRenderingMode != PdfTextRenderingMode.Clip)
				{
					// A clip gathered by earlier Clip-mode text is applied before drawing in any
					// other mode, and then it is cleared.
					if (topStackGraphicsState.CopyTemplate != null)
					{
						ClipPath(topStackGraphicsState.CopyTemplate, topStackGraphicsState,
							PdfFillMode.NonzeroWindingRule, false);

						topStackGraphicsState.CopyTemplate = null;
					}
				}

				switch (topStackGraphicsState.TextRenderingMode)
				{
					case PdfTextRenderingMode.Fill:
						FillPath(_commands, topStackGraphicsState, PdfFillMode.NonzeroWindingRule, true);
						break;
					case PdfTextRenderingMode.Stroke:
						StrokePath(_commands, topStackGraphicsState, true);
						break;
					case PdfTextRenderingMode.FillStroke:
						FillPath(_commands, topStackGraphicsState, PdfFillMode.NonzeroWindingRule, true);
						StrokePath(_commands, topStackGraphicsState, true);
						break;
					case PdfTextRenderingMode.FillClip:
						FillPath(_commands, topStackGraphicsState, PdfFillMode.NonzeroWindingRule, true);
						ClipPath(_commands, topStackGraphicsState, PdfFillMode.NonzeroWindingRule, true);
						break;
					case PdfTextRenderingMode.StrokeClip:
						StrokePath(_commands, topStackGraphicsState, true);
						ClipPath(_commands, topStackGraphicsState, PdfFillMode.NonzeroWindingRule, true);
						break;
					case PdfTextRenderingMode.FillStrokeClip:
						FillPath(_commands, topStackGraphicsState, PdfFillMode.NonzeroWindingRule, true);
						StrokePath(_commands, topStackGraphicsState, true);
						ClipPath(_commands, topStackGraphicsState, PdfFillMode.NonzeroWindingRule, true);
						break;
					case PdfTextRenderingMode.Clip:
						// In Clip mode, glyph outlines are added to the pending text clip instead
						// of being drawn. The clip is applied when text is next drawn in another
						// mode.
						if (topStackGraphicsState.CopyTemplate != null)
						{
							topStackGraphicsState.CopyTemplate.ProcessFile(_commands);
						}
						else
						{
							// A copy is needed because _commands is reset on the next call.
							topStackGraphicsState.CopyTemplate = new ExtensibleGraphicPath(_commands);
						}

						break;
				}
			}
		}

		/// <summary>
		/// Renders text glyphs that are described by content streams.
		/// </summary>
		/// <param name="topStackGraphicsState">
		/// A top state of the graphics state stack.
		/// </param>
		private void RenderContentStreamGlyphs(PdfRenderingGraphicsState topStackGraphicsState)
		{
			PdfMatrix ctm = null;

			BookmarkCollection uncolorPatternGlyphCache =
				topStackGraphicsState.DisconnectActivity.HideConnection
					.FreeAssistant as BookmarkCollection;

			if (topStackGraphicsState.FontDictionary[PdfNames.Resources] == null)
			{
				// A font without Resources borrows the page resources, and this writes into the
				// font dictionary itself.
				topStackGraphicsState.FontDictionary[PdfNames.Resources] = _page.CosDictionary[PdfNames.Resources];
			}

			PdfRenderingGraphicsState uncolorGlyphRenderingState =
				new PdfRenderingGraphicsState(topStackGraphicsState);
			// Glyph content is drawn with the fill color for both stroke and fill.
			uncolorGlyphRenderingState.StrokeColor = topStackGraphicsState.FillColor;
			uncolorGlyphRenderingState.StrokeColorSpace = topStackGraphicsState.FillColorSpace;

			double[] charBBox = new double[3];
			for (int i = 0; i < uncolorGlyphRenderingState.ChangeAction.Count; i++)
			{
				ctm = new PdfMatrix(uncolorGlyphRenderingState.ConnectComponent);
				ctm.TX = uncolorGlyphRenderingState.ChangeAction[i].X;
				ctm.TY = uncolorGlyphRenderingState.ChangeAction[i].Y;

				uncolorGlyphRenderingState.CTM.UpdateFrom(topStackGraphicsState.CTM);
				uncolorGlyphRenderingState.CTM.Multiply(ctm);

				PdfMatrix originalMatrix = uncolorPatternGlyphCache.SplitSelection;
				PdfStream glyphStream = uncolorPatternGlyphCache.DeleteClient(
					uncolorGlyphRenderingState.ChangeAction[i].GlyphIndex);

				if (glyphStream != null)
				{
					bool shapeGlyphAdded = uncolorGlyphRenderingState.DisconnectActivity.Enable(
						uncolorGlyphRenderingState.ChangeAction[i].GlyphIndex, charBBox);
					// A glyph width of 0 becomes 10, so the synthetic BBox is never empty. The
					// BBox is ±10 times the width, so a width of 10 gives -100 to 100.
					if (charBBox[2] == 0)
					{
						charBBox[2] = 10;
					}

					glyphStream.Position = 0;
					byte[] streamContent = new byte[glyphStream.Length];
					glyphStream.Read(streamContent, 0, streamContent.Length);
					PdfCosStream formStream = new PdfCosStream();
					formStream.Stream = streamContent;

					PdfCosArray bboxArray = new PdfCosArray();
					bboxArray.Add(new PdfCosNumber(-charBBox[2] * 10));
					bboxArray.Add(new PdfCosNumber(-charBBox[2] * 10));
					bboxArray.Add(new PdfCosNumber(charBBox[2] * 10));
					bboxArray.Add(new PdfCosNumber(charBBox[2] * 10));

					formStream[PdfNames.BBox] = bboxArray;

					PdfCosArray matrixArray = new PdfCosArray();
					matrixArray.Add(new PdfCosNumber(originalMatrix.M11));
					matrixArray.Add(new PdfCosNumber(originalMatrix.M12));
					matrixArray.Add(new PdfCosNumber(originalMatrix.M21));
					matrixArray.Add(new PdfCosNumber(originalMatrix.M22));
					matrixArray.Add(new PdfCosNumber(originalMatrix.TX));
					matrixArray.Add(new PdfCosNumber(originalMatrix.TY));

					formStream[PdfNames.Matrix] = matrixArray;

					formStream[PdfNames.Resources] = uncolorGlyphRenderingState.FontDictionary[PdfNames.Resources];

					// Each glyph runs as a temporary form with the font matrix and a BBox that
					// includes margin.
					ExecuteForm(formStream, uncolorGlyphRenderingState, true);
				}
			}
		}

		/// <summary>
		/// Starts a transparency group.
		/// </summary>
		/// <param name="bbox">
		/// A BBox to use.
		/// </param>
		/// <param name="graphicsState">
		/// A current graphics state.
		/// </param>
		/// <param name="transparencyGroup">
		/// A transparency group to start.
		/// </param>
		private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState graphicsState,
			PdfTransparencyGroup transparencyGroup)
		{
			// The BBox is copied so that the caller keeps the form-space box while the context
			// also gets its device-space version.
			double[] newBbox = new double[bbox.Length];
			Array.Copy(bbox, newBbox, bbox.Length);

			ActionFactory.EnablePackage(_pageMatrix, newBbox);
			_graphics.ShowServer(bbox, newBbox, graphicsState, transparencyGroup);
		}

		/// <summary>
		/// Applies a transparency group at the end.
		/// </summary>
		/// <param name="topStackGraphicsState">
		/// A current graphics state.
		/// </param>
		/// <param name="transparencyGroup">
		/// A transparency group to apply.
		/// </param>
		private void EndTransparencyGroup(PdfRenderingGraphicsState topStackGraphicsState,
			PdfTransparencyGroup transparencyGroup)
		{
			_graphics.DisableAction(topStackGraphicsState, transparencyGroup);
		}
	}
}
