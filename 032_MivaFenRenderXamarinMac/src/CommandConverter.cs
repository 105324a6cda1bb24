/*
 * Turns one PDF page, or one of its annotations, into a sequence of calls on a MenuInfo render
 * target. ReplaceActivator builds a base transform from the crop box and the page rotation, then
 * Convert joins the page content streams and hands them to a ToolbarFactory parser. AttachHandlers
 * routes each parser event to a handler here, and every handler forwards to _renderTarget. Form
 * XObjects, soft masks, tiling pattern cells and glyphs that come as content streams are each
 * parsed by a nested parser that shares the cache, parse buffer, error list and decoder context.
 * SplitDialog sets _cancelled and stops each registered parser; the entry points check that flag
 * between streams and between annotations.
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

namespace MivaFen.Render.Xamarin.Mac
{
	internal class CommandConverter
	{
		#region "Private fields declaration"
		private PdfPage _page;
		/// <summary>
		/// Returned by PublishWindow, passed to every parser created here, and stamped on each
		/// generic rendering error this class records.
		/// </summary>
		private int _lineLength;
		/// <summary>
		/// Reused by every RenderText call; it is reset at the start of each call, so it holds only
		/// the glyphs of the current text run.
		/// </summary>
		private ExtensibleGraphicPath _glyphPath;
		/// <summary>
		/// When true, several bounding-box transforms in RenderForm and ApplySoftMask are skipped,
		/// and ApplySoftMask swaps the state's CTM instead.
		/// </summary>
		private bool _decodeImages;
		private int _threadCount;
		private bool _singleThreaded;
		/// <summary>
		/// A 1 MiB buffer created once and handed to every parser this instance creates, nested
		/// ones included.
		/// </summary>
		private byte[] _parseBuffer;

		/// <summary>
		/// Owned by the caller; errors are appended to it and it is never cleared here.
		/// </summary>
		private List<PdfRenderingError> _renderingErrors;
		private PdfRenderingErrorHandling renderingErrorhandling;

		/// <summary>
		/// Built in ReplaceActivator. It is used when painting tiling patterns, when mapping
		/// soft-mask boxes, and for transparency-group bounds.
		/// </summary>
		private PdfMatrix _baseTransform;

		/// <summary>
		/// Set by each entry point before any parsing starts, because every event handler forwards
		/// to it.
		/// </summary>
		private MenuInfo _renderTarget;

		/// <summary>
		/// Holds the parsers that are currently running, so that SplitDialog can stop them. A
		/// parser is added before it parses and removed after it has been detached.
		/// </summary>
		private List<ToolbarFactory> _activeParsers;

		/// <summary>
		/// Rebuilt on each entry call from the render option keys and shared with every nested form
		/// and pattern parser.
		/// </summary>
		private PdfImageDecoderContext _imageDecoderContext;

		private PdfFontSubstitution _fontReplacementMethod;

		private Dictionary<long, object> _objectCache;

		/// <summary>
		/// Copied from the settings and passed to nested form parsers; pattern parsers use
		/// AllContent instead.
		/// </summary>
		private PdfLayerRenderTarget _renderLayers;

		private PdfCosDictionary _optionalContentConfig;

		/// <summary>
		/// Set only by SplitDialog and never reset, so a cancelled instance renders nothing
		/// further.
		/// </summary>
		private bool _cancelled;
		#endregion

		#region "Internal constructors"
		/// <summary>
		/// The error list is the caller's own list. The base transform and render target are not
		/// set until ReplaceActivator or FormatActivity runs.
		/// </summary>
		internal CommandConverter(PdfPage page, int lineLength, List<PdfRenderingError> renderingErrors)
		{
			this._page = page;
			_activeParsers = new List<ToolbarFactory>();
			_cancelled = false;
			this._decodeImages = false;
			this._lineLength = lineLength;
			_renderingErrors = renderingErrors;
			_glyphPath = new ExtensibleGraphicPath();
			this._parseBuffer = new byte[1048576];
		}

		#endregion

		#region "Internal properties"
		internal int PublishWindow
		{
			get
			{
				return _lineLength;
			}
		}

		#endregion

		#region "Internal methods"
		internal void ReplaceActivator(PdfTileRenderer tileRenderer, MenuInfo renderTarget, double resolutionX, double resolutionY, PdfRendererSettings options, Dictionary<string, string> renderOptions)
		{
			// A page without a crop box falls back to its media box.
			var cropBox = _page.CropBox;
			if (cropBox == null)
			{
				cropBox = _page.MediaBox;
			}

			var location = new BoundingBox(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY);
			cropBox = new PdfStandardRectangle(location.X1, location.Y1, location.X2, location.Y2);

			// With a unit scale the result stays in PDF units. The translate moves the crop box's
			// upper-left corner to the origin and the negative y scale flips the axis. For
			// example, with crop box (0,0,612,792) the point (0,792) lands at (0,0) and the point
			// (0,0) lands at (0,792). Page rotation is applied last.
			_baseTransform = new PdfMatrix();
			double desiredWidth = 1.0, desiredHeight = 1.0;
			_baseTransform.Translate(-cropBox.LLX, -cropBox.URY);
			_baseTransform.Multiply(PdfMatrix.ScaledMatrix(desiredWidth, -desiredHeight), true);
			_baseTransform.Multiply(PdfMatrix.RotatedMatrix(_page.Rotation), true);

			// Either key turns image decoding on, resets the surface bounds to the origin with the
			// same size, and lets a tile renderer replace the base transform. Convert later
			// reassigns _decodeImages from the first key alone.
			if (renderOptions.ContainsKey(TemplateLoader.FreePage(3650))
				|| renderOptions.ContainsKey(TemplateLoader.FreePage(30406)))
			{
				_decodeImages = true;
				if (options.RenderingSurface != null)
				{
					options.RenderingSurface.BaseSurface.Bounds = new BoundingBox(
						0,
						0,
						options.RenderingSurface.BaseSurface.Bounds.Width,
						options.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (tileRenderer != null)
				{
					_baseTransform = tileRenderer.GraphicRenderer.GetRenderingMatrix(
						cropBox.LLX,
						cropBox.LLY,
						cropBox.URX,
						cropBox.URY,
						_page.Rotation);
				}
			}

			// A cancel that arrives before this point skips the whole conversion.
			if (!_cancelled)
			{
				_renderTarget = renderTarget;
				Convert(renderTarget, resolutionX, resolutionY, options, renderOptions);
			}
		}

		/// <summary>
		/// Renders a single annotation without the page content. appearanceState is handed to
		/// RenderAnnotation: -1 keeps a check box's own state, 1 forces checked, and any other
		/// value forces unchecked.
		/// </summary>
		internal void FormatActivity(PdfAnnotation annotation, MenuInfo renderTarget, double resolutionX, double resolutionY, PdfRendererSettings options, Dictionary<string, string> renderOptions, int appearanceState)
		{
			_renderTarget = renderTarget;
			PublishCommand(annotation, renderTarget, resolutionX, resolutionY, options, renderOptions, appearanceState);
		}

		/// <summary>
		/// Can be called while parsing is in progress. Parsers stop through Stop, and Convert sees
		/// _cancelled at its next check.
		/// </summary>
		internal void SplitDialog()
		{
			_cancelled = true;
			// stop all active parsers
			for (int i = 0; i < _activeParsers.Count; i++)
			{
				_activeParsers[i].Stop();
			}
		}
		#endregion

		#region "Private methods"
		/// <summary>
		/// Copies the settings into fields, because the event handlers and nested parsers read them
		/// later. It then parses the page content and draws the annotations. Failures are either
		/// rethrown or recorded, depending on ErrorHandling.
		/// </summary>
		private void Convert(MenuInfo renderTarget, double resolutionX, double resolutionY, PdfRendererSettings setup, Dictionary<string, string> renderOptions)
		{
			_renderLayers = setup.LayerRenderTarget;
			_optionalContentConfig = setup.UnregisterIcon;
			_fontReplacementMethod = setup.FontSubstitution;
			_objectCache = setup.ResolveSolution;
			_decodeImages = renderOptions.ContainsKey(TemplateLoader.FreePage(3650));
			renderingErrorhandling = setup.ErrorHandling;

			var cropBox = _page.CropBox;
			if (cropBox == null)
			{
				cropBox = _page.MediaBox;
			}

			// The same flags are also set in PublishCommand; any key that is absent leaves its
			// flag false.
			_imageDecoderContext = new PdfImageDecoderContext();
			_imageDecoderContext.DecodeForRendering = renderOptions.ContainsKey(TemplateLoader.FreePage(30431));
			_imageDecoderContext.DecodeForNextGenEngine = renderOptions.ContainsKey(TemplateLoader.FreePage(3650));
			_imageDecoderContext.DecodeForNextGenNativeEngine = renderOptions.ContainsKey(TemplateLoader.FreePage(30464));
			_imageDecoderContext.DecodeToBgra = renderOptions.ContainsKey(TemplateLoader.FreePage(30501));
			_imageDecoderContext.AlignStrideTo4Bytes = renderOptions.ContainsKey(TemplateLoader.FreePage(30526));
			_imageDecoderContext.Force32BitImages = renderOptions.ContainsKey(TemplateLoader.FreePage(30565));

			// Contents may be an array of streams or a single stream; any other value leaves
			// pageContentsStream null, and then only the annotations are drawn.
			var content = _page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream pageContentsStream = null;
			if (content != null)
			{
				// if page has contents array
				pageContentsStream = new PdfBlockStream();
				// The joined streams are wrapped in q…Q so that any state left open by the page is
				// popped at the end. For example, the streams "0 0 m" and "10 10 l S" become "q\n0
				// 0 m 10 10 l S Q\n".
				pageContentsStream.WriteByte((byte)'q');
				pageContentsStream.WriteByte((byte)'\n');
				for (int i = 0; i < content.Length; i++)
				{
					// Cancellation is checked before each stream is copied; returning here skips
					// parsing and annotations.
					if (_cancelled)
					{
						return;
					}

					// Array entries that are not streams are skipped without an error.
					var stream = content[i] as PdfCosStream;
					if (stream != null)
					{
						stream.DecodedStream.WriteTo(pageContentsStream);
						// The separating space keeps the last token of one stream from merging
						// with the first token of the next.
						pageContentsStream.WriteByte((byte)' ');
					}
				}

				pageContentsStream.WriteByte((byte)'Q');
				pageContentsStream.WriteByte((byte)'\n');
				PdfPageRenderer.DisposeComponent(pageContentsStream, cropBox);
			}
			else
			{
				// if page contents stream
				var stream = _page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (stream != null)
				{
					// Here the stream's own decoded stream is used directly, so the trailing
					// newline is written into that object.
					pageContentsStream = stream.DecodedStream;
					pageContentsStream.WriteByte((byte)'\n');
					PdfPageRenderer.DisposeComponent(pageContentsStream, cropBox);
				}
			}

			if (_cancelled)
			{
				return;
			}

			// Example: RenderThreadCount 4 gives single-threaded true and a thread count of 4; a
			// count of 0 on a non-viewer target gives false and 1.
			_singleThreaded = setup.IsViewerContext || setup.RenderThreadCount > 0 || renderTarget is TextFileScope;
			_threadCount = setup.RenderThreadCount;
			if (_threadCount == 0)
				_threadCount = 1;
			
			try
			{
				// The parser is created even when there is no content, because the annotation loop
				// needs its DetachConfig for optional-content checks.
				var parser = new ToolbarFactory(_objectCache, _lineLength, _renderingErrors, _parseBuffer, setup.LayerRenderTarget, setup.UnregisterIcon, _singleThreaded, _threadCount);
				if (pageContentsStream != null)
				{
					// Writing left the position at the end, so the stream is rewound before it is
					// parsed.
					pageContentsStream.Position = 0;
					parser.categoryEnabled = _fontReplacementMethod;
					parser.InsertConfig = _imageDecoderContext;
					parser.Context = _page;
					parser.JoinGroup = renderingErrorhandling;
					// Registering the parser first lets SplitDialog stop it during ParseContent;
					// the detach and the removal mirror these two steps.
					_activeParsers.Add(parser);
					AttachHandlers(parser);
					parser.ParseContent(pageContentsStream, true, true);
					DetachHandlers(parser);
					_activeParsers.Remove(parser);
				}

				// The three switches are saved, forced on for the annotations, and restored by the
				// finally block, including on the early return after a cancel.
				var oldRenderText = setup.RenderText;
				var oldRenderImages = setup.RenderImages;
				var oldRenderGraphics = setup.RenderGraphics;

				// annotations have to be always rendered
				setup.RenderText = true;
				setup.RenderImages = true;
				setup.RenderGraphics = true;

				// Annotations are drawn only when setup.Data is null; the saved switches are
				// restored in the finally block below on every path.
				try
				{
				if (setup.Data == null)
				{
					// Annotations are drawn in list order, so later ones paint over earlier ones.
					for (var i = 0; i < _page.Annotations.Count; i++)
					{
						if(_cancelled)
						{
							return;
						}
						var renderAnnotation = true;
						var annotation = _page.Annotations[i];

						// An annotation with an OC dictionary is drawn only if the parser judges
						// that layer visible for the requested layer target.
						var ocProperties = annotation.CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (ocProperties != null)
						{
							renderAnnotation = parser.DetachConfig(ocProperties, setup.LayerRenderTarget);
						}

						if (!renderAnnotation)
						{
							continue;
						}

						// Widgets are governed by their widget visibility and RenderFormFields.
						// Every other type needs RenderAnnotations and must not be flagged Hidden
						// or Invisible.
						if (annotation.Type == PdfAnnotationType.Widget)
						{
							if ((annotation as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden)
							{
								continue;
							}

							if (!setup.RenderFormFields)
							{
								continue;
							}
						}
						else if (!setup.RenderAnnotations || annotation.Hidden || annotation.Invisible)
						{
							// render all other annotation types visible by default
							continue;
						}

						// -1 makes check boxes use their own Checked state.
						RenderAnnotation(annotation, -1);
					}
				}
				}
				finally
				{
					setup.RenderText = oldRenderText;
					setup.RenderImages = oldRenderImages;
					setup.RenderGraphics = oldRenderGraphics;
				}

				// Runs only after a pass without exceptions; a cancel returns before it.
				renderTarget.CopyAspect();
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is rethrown for both throwing policies; otherwise it is
				// dropped silently and the partial page is kept.
				if (setup.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForCriticalErrors
					|| setup.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					// ... but throw if the user wants it
					throw;
				}
			}
			catch (PdfInvalidDataException) // occurs when data inconsistency is encountered
			{
				// Data errors are rethrown only under ThrowExceptionForAnyErrors and are not
				// recorded otherwise.
				if (setup.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					// ... but throw if the user wants it
					throw;
				}
			}
			catch (Exception ex) // we must catch any exception to render as much as possible
			{
				// ignore and leave the partially rendered page
				if (setup.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				// Unlike the two catches above, any other exception is kept as a GenericError that
				// carries the exception message.
				var renderingError = new PdfRenderingError(_lineLength, PdfRenderingErrorType.GenericError, ex.Message);
				_renderingErrors.Add(renderingError);
			}
		}

		/// <summary>
		/// Performs the same setup as Convert, but for one annotation. It skips the
		/// optional-content, hidden-flag and form-field checks, and leaves the RenderText,
		/// RenderImages and RenderGraphics switches untouched. It follows the same error policy.
		/// </summary>
		internal void PublishCommand(PdfAnnotation annotation, MenuInfo renderTarget, double resolutionX, double resolutionY, PdfRendererSettings setup, Dictionary<string, string> renderOptions, int appearanceState)
		{
			this._renderLayers = setup.LayerRenderTarget;
			_optionalContentConfig = setup.UnregisterIcon;
			_fontReplacementMethod = setup.FontSubstitution;
			_objectCache = setup.ResolveSolution;
			_decodeImages = renderOptions.ContainsKey(TemplateLoader.FreePage(3650));
			renderingErrorhandling = setup.ErrorHandling;

			_imageDecoderContext = new PdfImageDecoderContext();
			_imageDecoderContext.DecodeForRendering = renderOptions.ContainsKey(TemplateLoader.FreePage(30431));
			_imageDecoderContext.DecodeForNextGenEngine = renderOptions.ContainsKey(TemplateLoader.FreePage(3650));
			_imageDecoderContext.DecodeForNextGenNativeEngine = renderOptions.ContainsKey(TemplateLoader.FreePage(30464));
			_imageDecoderContext.DecodeToBgra = renderOptions.ContainsKey(TemplateLoader.FreePage(30501));
			_imageDecoderContext.AlignStrideTo4Bytes = renderOptions.ContainsKey(TemplateLoader.FreePage(30526));
			_imageDecoderContext.Force32BitImages = renderOptions.ContainsKey(TemplateLoader.FreePage(30565));

			if (_cancelled)
			{
				return;
			}

			_singleThreaded = setup.IsViewerContext || setup.RenderThreadCount > 0 || renderTarget is TextFileScope;
			_threadCount = setup.RenderThreadCount;
			if (_threadCount == 0)
				_threadCount = 1;
			
			try
			{
				new ToolbarFactory(_objectCache, this._lineLength, _renderingErrors, _parseBuffer, setup.LayerRenderTarget, setup.UnregisterIcon, _singleThreaded, _threadCount);
				// appearanceState reaches RenderAnnotation unchanged.
				RenderAnnotation(annotation, appearanceState);
				renderTarget.CopyAspect();
			}
			catch (PdfInvalidPageContentException)
			{
				if (setup.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForCriticalErrors
					|| setup.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					// ... but throw if the user wants it
					throw;
				}
			}
			catch (PdfInvalidDataException) // occurs when data inconsistency is encountered
			{
				if (setup.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					// ... but throw if the user wants it
					throw;
				}
			}
			catch (Exception ex) // we must catch any exception to render as much as possible
			{
				// ignore and leave the partially rendered page
				if (setup.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				var renderingError = new PdfRenderingError(this._lineLength, PdfRenderingErrorType.GenericError, ex.Message);
				_renderingErrors.Add(renderingError);
			}
		}

		/// <summary>
		/// Chooses an appearance stream, then draws it fitted to the annotation's Rect.
		/// checkedState applies only to check boxes.
		/// </summary>
		private void RenderAnnotation(PdfAnnotation annotation, int checkedState)
		{
			PdfCosStream activeStream = null;

			var widget = annotation as PdfCheckWidget;
			if (widget != null)
			{
				// Example: checkedState 0 makes visibilityState false, so the unchecked appearance
				// is used even if the box is checked.
				var visibilityState = checkedState == -1 ? widget.Checked : checkedState == 1;

				var tokenAppearance = visibilityState ? widget.CheckedStateNormalAppearance : widget.UncheckedStateNormalAppearance;
				if (tokenAppearance != null)
					activeStream = tokenAppearance.CosDictionary as PdfCosStream;
			}
			else
			{
				if (annotation.NormalAppearance != null)
					activeStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}

			// Only annotations that are not check boxes get a generated appearance, and only when
			// their visual rectangle has a positive size. A check box without the chosen
			// appearance draws nothing.
			if (activeStream == null && widget == null)
			{
				if (annotation.VisualRectangle != null)
				{
					var visualRectangle = annotation.VisualRectangle;
					if (visualRectangle.Width > 0 && visualRectangle.Height > 0)
					{
						annotation.CreateAppearance(true);
						if (annotation.NormalAppearance != null)
							activeStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
					}
				}
			}

			if (activeStream != null)
			{
				var rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (rect != null)
				{
					var rectLLX = rect.GetElementAsNumber(0);
					var rectLLY = rect.GetElementAsNumber(1);
					var rectURX = rect.GetElementAsNumber(2);
					var rectURY = rect.GetElementAsNumber(3);

					// Rect corners may come in any order. For example, [100 200 50 150] becomes
					// LLX 50, LLY 150, URX 100, URY 200, which gives a width of 50 and a height of
					// 50.
					if (rectURX < rectLLX)
					{
						var temp = rectURX; rectURX = rectLLX; rectLLX = temp;
					}

					if (rectURY < rectLLY)
					{
						var temp = rectURY; rectURY = rectLLY; rectLLY = temp;
					}

					var rectWidth = rectURX - rectLLX;
					var rectHeight = rectURY - rectLLY;

					var bbox = activeStream[PdfNames.BBox] as PdfCosArray;
					// Zero-sized rectangles, and rectangles 65535 or more in either dimension, are
					// not drawn; a missing BBox also skips drawing.
					if (bbox != null && rectWidth != 0.0 && rectHeight != 0.0 && rectWidth < 65535.0 && rectHeight < 65535.0)
					{
						// get original Bounding box
						var bboxValues = new double[] { bbox.GetElementAsNumber(0), bbox.GetElementAsNumber(1), bbox.GetElementAsNumber(2), bbox.GetElementAsNumber(3) };

						// normalize bbox:
						if (bboxValues[2] < bboxValues[0])
						{
							var temp = bboxValues[2]; bboxValues[2] = bboxValues[0]; bboxValues[0] = temp;
						}

						if (bboxValues[3] < bboxValues[1])
						{
							var temp = bboxValues[3]; bboxValues[3] = bboxValues[1]; bboxValues[1] = temp;
						}

						// apply FormMatrix if there is any
						var formMatrix = activeStream[PdfNames.Matrix] as PdfCosArray;
						// bboxValues is transformed in place by the form Matrix, or by the
						// identity when there is none, so the fit below uses the box as the matrix
						// maps it.
						LineTable.OpenDomain(formMatrix != null ? LineTable.UncheckAction(formMatrix) : new PdfMatrix(), bboxValues);

						// compute annotation matrix:
						// resize new bbox to rect size
						var scaleX = bboxValues[2] == bboxValues[0] ? 0.0 : rectWidth / (bboxValues[2] - bboxValues[0]);
						var scaleY = bboxValues[3] == bboxValues[1] ? 0.0 : rectHeight / (bboxValues[3] - bboxValues[1]);

						// translate scaled bbox to new X/Y offset
						var moveX = rectLLX - (bboxValues[0] * scaleX);
						var moveY = rectLLY - (bboxValues[1] * scaleY);

						// prepare render state with new matrix
						var activeState = new PdfRenderingGraphicsState();
						// A fresh state carries only this fitting CTM; RenderForm multiplies the
						// form's own Matrix in, so the content is mapped by the Matrix and then by
						// this fit.
						activeState.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, moveX, moveY);

						RenderForm(activeStream, activeState, false);
					}
				}

			}
		}

		/// <summary>
		/// Every handler added here must be removed by DetachHandlers, or the parser would keep
		/// calling into this instance.
		/// </summary>
		private void AttachHandlers(ToolbarFactory parser)
		{
			parser.currentNode += SaveState;
			parser.lastWrapper += new AssistantSettings(RestoreState);
			parser.sessionSet += new SelectionInfo(UpdateState);
			parser.activeColor += new BuilderLoader(StrokePath);
			parser.firstContainer += PdfRenderMethod_Fill;
			parser.windowMap += new SelectionOptions(FillStrokePath);
			parser.messageLength += new StoreService(ClipPath);
			parser.firstPath += new ComponentProvider(PaintShading);
			parser.managerCount += new ResourceLoader(ApplySoftMask);
			parser.messageEnabled += RenderManager_RenderGlyph;
			parser.pathID += RenderManager_RenderImage;
			parser.nextUserData += RenderForm;
			parser.variableList += new DialogTree(SetPattern);
			parser.currentWrapper += new DriveSerializer(RenderText);
		}

		private void DetachHandlers(ToolbarFactory parser)
		{
			// Removing a newly created delegate works because C# delegate equality compares the
			// target and the method, not the instance.
			parser.currentNode -= SaveState;
			parser.lastWrapper -= new AssistantSettings(RestoreState);
			parser.sessionSet -= new SelectionInfo(UpdateState);
			parser.activeColor -= new BuilderLoader(StrokePath);
			parser.firstContainer -= PdfRenderMethod_Fill;
			parser.windowMap -= new SelectionOptions(FillStrokePath);
			parser.messageLength -= new StoreService(ClipPath);
			parser.firstPath -= new ComponentProvider(PaintShading);
			parser.managerCount -= new ResourceLoader(ApplySoftMask);
			parser.messageEnabled -= RenderManager_RenderGlyph;
			parser.pathID -= RenderManager_RenderImage;
			parser.nextUserData -= RenderForm;
			parser.variableList -= new DialogTree(SetPattern);
			parser.currentWrapper -= new DriveSerializer(RenderText);
		}

		/// <summary>
		/// Besides the parser event, it is called directly by RenderForm and the pattern branches
		/// of StrokePath and PdfRenderMethod_Fill.
		/// </summary>
		private void SaveState(PdfRenderingGraphicsState state)
		{
			_renderTarget.DisconnectPage(state);
		}

		private void RestoreState(PdfRenderingGraphicsState state)
		{
			_renderTarget.DisconnectView(state);
		}

		private void UpdateState(PdfRenderingGraphicsState state)
		{
			_renderTarget.InsertActivator(state);
		}

		/// <summary>
		/// Nothing is drawn when the stroke colour space is null. A pattern colour space with no
		/// pattern set falls back to a plain stroke.
		/// </summary>
		private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool simplify)
		{
			if (state.StrokeColorSpace != null)
			{
				if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (state.StrokePattern != null)
					{
						if (state.StrokePattern.Shading != null)
						{
							// Shading patterns are painted between a save and a restore, after the
							// path call; ClipDepth is lowered by one before the restore.
							_renderTarget.DisconnectPage(state);
							_renderTarget.DisconnectActivator(path, state);
							_renderTarget.DisconnectContext(state.StrokePattern.Shading, state, false, true);
							state.ClipDepth--;
							_renderTarget.DisconnectView(state);
						}
						else
						{
							_renderTarget.DisconnectPage(state);
							_renderTarget.DisconnectActivator(path, state);
							// Tiling patterns are painted with the base transform and with
							// simplification forced on, whatever the caller passed.
							_renderTarget.PublishWindow(path, state, _baseTransform, true);
							state.ClipDepth--;
							_renderTarget.DisconnectView(state);
						}
					}
					else
					{
						_renderTarget.DisposeComponent(path, state, simplify);
					}
				}
				else
				{
					_renderTarget.DisposeComponent(path, state, simplify);
				}
			}
		}

		/// <summary>
		/// This has the same shape as StrokePath, but it uses the fill colour space, the fill
		/// pattern and the fill mode, and it passes the caller's simplify flag on.
		/// </summary>
		private void PdfRenderMethod_Fill(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool simplify)
		{
			if (state.FillColorSpace != null)
			{
				if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (state.FillPattern != null)
					{
						if (state.FillPattern.Shading != null)
						{
							_renderTarget.DisconnectPage(state);
							_renderTarget.BatchBuildMethod(path, state, fillMode, simplify);
							_renderTarget.DisconnectContext(state.FillPattern.Shading, state, simplify, false);
							state.ClipDepth--;
							_renderTarget.DisconnectView(state);
						}
						else
						{
							_renderTarget.DisconnectPage(state);
							_renderTarget.BatchBuildMethod(path, state, fillMode, simplify);
							_renderTarget.PublishWindow(path, state, _baseTransform, simplify);
							state.ClipDepth--;
							_renderTarget.DisconnectView(state);
						}
					}
					else
					{
						_renderTarget.SplitStream(path, state, fillMode, simplify);
					}
				}
				else
				{
					_renderTarget.SplitStream(path, state, fillMode, simplify);
				}
			}
		}

		private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool simplify)
		{
			// The fill comes first, so the stroke is drawn on top of it.
			this.PdfRenderMethod_Fill(path, state, fillMode, simplify);

			var miterLimit_save = state.MiterLimit;
			// For a zero line width the miter limit is zeroed for the stroke alone and restored
			// afterwards, so the state the parser keeps is unchanged.
			if (state.LineWidth == 0)
				state.MiterLimit = 0;

			this.StrokePath(path, state, simplify);

			if (state.LineWidth == 0)
				state.MiterLimit = miterLimit_save;
		}

		private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool simplify)
		{
			// Also used directly for form bounding boxes and text clipping, not only for clip
			// operators.
			path.DisconnectPage();
			_renderTarget.BatchBuildMethod(path, state, fillMode, simplify);
		}

		private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			// The two flags are the reverse of the pair StrokePath passes for stroke shadings.
			_renderTarget.DisconnectContext(shading, state, true, false);
		}

		private void RenderManager_RenderGlyph(GraphicImage imageInfo, PdfRenderingGraphicsState state)
		{
			_renderTarget.NavigatePage(imageInfo, state);
		}

		private void RenderManager_RenderImage(GraphicImage imageInfo, PdfRenderingGraphicsState state)
		{
			_renderTarget.ResolveVector(imageInfo, state);
		}

		/// <summary>
		/// Draws a form XObject under a copied state. Its CTM is the caller's CTM combined with the
		/// form Matrix, and the content is clipped to the form BBox.
		/// </summary>
		private void RenderForm(PdfCosStream formStream, PdfRenderingGraphicsState state, bool simplify)
		{
			var formMatrix = new PdfMatrix(state.CTM);

			var form = new PdfFormXObject(formStream);
			var matrix = form.Matrix;
			if (matrix != null)
				formMatrix.Multiply(matrix, false);

			var newState = new PdfRenderingGraphicsState(state);
			newState.EnableCommand = true;
			newState.CTM = formMatrix;
			newState.SortConfig = TemplateLoader.FreePage(30598);

			var bboxArray = formStream[PdfNames.BBox] as PdfCosArray;
			if (bboxArray != null)
			{
				var bbox = DatabaseToken.FreePage(bboxArray);

				// This exact sentinel box marks the form as invalid, and the form is skipped.
				if(bbox[0] == 32768.0 && bbox[1] == 32768.0 && 
				   bbox[2] == -32768.0 && bbox[3] == -32768.0)
				{
					// invalid bbox
					return;
				}

				if (bbox.Length >= 4)
				{
					// The clip path is built from the untransformed box; the copy of the state,
					// with the form matrix as its CTM, places it.
					ExtensibleGraphicPath activePath = new FunctionContext(bbox);

					// apply form matrix to bbox
					if (state.BlendMode != PdfBlendMode.Normal || state.RebuildReference != null)
					{
						if (!_decodeImages)
						{
							LineTable.OpenDomain(formMatrix, bbox);
						}
					}

					var transparencyGroup = form.TransparencyGroup as PdfTransparencyGroup;
					if (transparencyGroup != null)
					{
						if (state.BlendMode == PdfBlendMode.Normal && !_decodeImages)
						{
							LineTable.OpenDomain(formMatrix, bbox);
						}

						// The group is opened before the save and is closed after the matching
						// restore, so it encloses the clip and the form content.
						BeginTransparencyGroup(bbox, newState, transparencyGroup);						
					}

					// clip to xobject form BBox
					this.SaveState(newState);

					// The save at 700 and the restore at 731 bracket this clip, so it does not
					// leak out of the form.
					ClipPath(activePath, newState, PdfFillMode.Winding, false);

					ToolbarFactory parser = new ToolbarFactory(newState, _objectCache, _lineLength, _renderingErrors, _parseBuffer, _renderLayers, _optionalContentConfig, _singleThreaded, _threadCount);
					parser.JoinGroup = renderingErrorhandling;
					parser.categoryEnabled = _fontReplacementMethod;
					parser.Context = new PdfFormXObject(formStream);
					parser.InsertConfig = _imageDecoderContext;

					_activeParsers.Add(parser);
					AttachHandlers(parser);

					try
					{
						// Page-content errors follow the policy; when they are swallowed,
						// end-of-parse handling, detaching and the restore still run.
						parser.ParseContent(formStream.DecodedStream, true, false);
					}
					catch(PdfInvalidPageContentException)
					{
						if (renderingErrorhandling == PdfRenderingErrorHandling.ThrowExceptionForCriticalErrors
							|| renderingErrorhandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}

					parser.HandleEndParsing();

					DetachHandlers(parser);

					_activeParsers.Remove(parser);

					this.RestoreState(newState);

					// The group is closed with the caller's state rather than the form's copy.
					if (transparencyGroup != null)
						EndTransparencyGroup(state, transparencyGroup);
				}
			}
		}

		/// <summary>
		/// When the state carries a soft mask, this sets up the mask area, renders the mask form
		/// and finishes the mask on the target. SplitDialog on the target runs in every case.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState state)
		{
			if (state.RebuildReference != null)
			{
				// build matrix for softmask form
				var bbox = DatabaseToken.FreePage(state.RebuildReference.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

				var formMatrix = new PdfMatrix(state.CTM);
				var savedCTM = state.CTM;
				if (state.RebuildReference.Mask.Matrix != null)
					formMatrix.Multiply(state.RebuildReference.Mask.Matrix, false);

				// Without image decoding, the box is mapped through the form matrix and then the
				// base transform. With it, the box stays in form space and the state's CTM is
				// swapped to the form matrix until the call returns.
				if (!_decodeImages)
				{
					LineTable.OpenDomain(formMatrix, bbox);
					LineTable.OpenDomain(_baseTransform, bbox);
				}
				else state.CTM = formMatrix;

				_renderTarget.ReplaceActivator(bbox, state);

				state.CTM = savedCTM;

				// build softmask
				var newState = new PdfRenderingGraphicsState(state);
				// The mask content is drawn unmasked, with normal blending and full opacity, so
				// the mask values come only from its own drawing.
				newState.RebuildReference = null;
				newState.BlendMode = PdfBlendMode.Normal;
				newState.FillAlpha = 1.0;
				newState.StrokeAlpha = 1.0;

				var rebuildReferenceTransparencyGroup = state.RebuildReference.Mask.TransparencyGroup;
				// The mask's group is detached for the duration of RenderForm, so no transparency
				// group is opened for the mask. It is put back afterwards.
				state.RebuildReference.Mask.TransparencyGroup = null;
				RenderForm(state.RebuildReference.Mask.CosDictionary as PdfCosStream, newState, false);
				state.RebuildReference.Mask.TransparencyGroup = rebuildReferenceTransparencyGroup;

				_renderTarget.FormatActivity(state);
			}

			_renderTarget.SplitDialog(state);
		}

		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			_renderTarget.Delete(pattern, state);
		}

		private void EndPattern(GraphicPattern pattern)
		{
			_renderTarget.UnregisterXmlFile(pattern);
		}

		/// <summary>
		/// Only PatternType 1 is handled, with 1 as the default when the key is absent; other
		/// pattern types change nothing here.
		/// </summary>
		private void SetPattern(PdfCosDictionary pattern, PdfRenderingGraphicsState state, bool strokingPath)
		{
			var type = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 1);
			if (type == 1)
			{
				// tiling pattern
				PdfTilingPattern tilingPattern = null;
				// A PaintType of 1 or a missing key gives a coloured pattern; any other value
				// gives an uncoloured one.
				var paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				if (paintType == 1)
				{
					tilingPattern = new PdfColoredTilingPattern(1.0, 1.0);
				}
				else
				{
					// uncolored tiling pattern
					tilingPattern = new PdfUncoloredTilingPattern(1.0, 1.0);
				}

				tilingPattern.PatternContainer = new PdfFormXObject(pattern as PdfCosStream);

				var pat = new GraphicPattern();
				pat.XStep = pattern.GetKeyValueAsNumber(PdfNames.XStep, 0);
				pat.YStep = pattern.GetKeyValueAsNumber(PdfNames.YStep, 0);

				// Identity is the default; the CTM of the cell state comes from the pattern matrix
				// alone, not from the current CTM.
				double[] matrix = new double[] { 1.0, 0, 0, 1.0, 0.0, 0 };
				var matrixArray = pattern[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
					matrix = DatabaseToken.FreePage(matrixArray);

				pat.Matrix = new PdfMatrix(matrix[ 0 ], matrix[ 1 ], matrix[ 2 ], matrix[ 3 ], matrix[ 4 ], matrix[ 5 ] );

				var patternState = new PdfRenderingGraphicsState();
				patternState.CTM = new PdfMatrix(pat.Matrix);

				var bboxArray = pattern[PdfNames.BBox] as PdfCosArray;
				if (bboxArray != null)
				{
					double[] bbox = DatabaseToken.FreePage(bboxArray);
					// The cell is rendered only when a BBox of at least four numbers is present;
					// the pattern is assigned to the state either way.
					if (bbox.Length >= 4)
					{
						pat.Bbox = bbox;

						BeginPattern(pat, patternState);

						// Layer filtering is turned off inside pattern cells by using AllContent.
						var patternParser = new ToolbarFactory(patternState, _objectCache, _lineLength, _renderingErrors, _parseBuffer, PdfLayerRenderTarget.AllContent, _optionalContentConfig, _singleThreaded, _threadCount);
						patternParser.Context = tilingPattern.PatternContainer;
						patternParser.InsertConfig = _imageDecoderContext;
						patternParser.JoinGroup = renderingErrorhandling;

						AttachHandlers(patternParser);
						patternParser.ParseContent((pattern as PdfCosStream).DecodedStream, true, true);
						DetachHandlers(patternParser);

						EndPattern(pat);
					}
				}

				double[] colorComponents = null;
				PdfPatternColorSpace colorSpace;
				// strokingPath picks whether the pattern, and the colour used below, come from the
				// stroke side or the fill side.
				if (strokingPath)
				{
					colorComponents = state.StrokeColor;
					state.StrokePattern = pat;
					colorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					colorComponents = state.FillColor;
					state.FillPattern = pat;
					colorSpace = state.FillColorSpace as PdfPatternColorSpace;
				}

				// For uncoloured patterns the current colour components are turned into an opaque
				// ARGB fill by using the base colour space named in the pattern colour space
				// array.
				if (paintType == 2)
				{
					// uncolored tiling pattern
					// convert underlying color space to rgba:
					PdfColorSpace c = null;
					var array = colorSpace.CosObject as PdfCosArray;
					if (array != null)
					{
						if(array.Length > 1)
						{
							var csName = array[ 1 ] as PdfCosName;
							
							if(csName != null)
							{
								var name = csName.Value;

								// Each of the three names maps to the RGB, CMYK or gray colour
								// space it creates; any other name leaves ArgbFill unset.
								if (name == TemplateLoader.FreePage(3009))
								{
									c = new PdfRgbColorSpace();
								}
								else if (name == TemplateLoader.FreePage(3030))
								{
									c = new PdfCmykColorSpace();
								}
								else if (name == TemplateLoader.FreePage(3053))
								{
									c = new PdfGrayColorSpace();
								}
							}

							if (c != null)
							{
								var rgba = new byte[ 3 ];
								c.ConvertToRgb(colorComponents, 0, rgba, 0);
								// Example: RGB bytes {255,128,0} give 0xFF000000 + 0xFF0000 +
								// 0x8000, which is 0xFFFF8000 with alpha fully set.
								pat.ArgbFill = unchecked((int)0xFF000000) + (rgba[ 0 ] << 16) + (rgba[ 1 ] << 8) + rgba[ 2 ];
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Text whose font matches AddinProvider.colorEnabled is drawn glyph by glyph as forms. All
		/// other text is collected into one outline path and then painted, clipped or both,
		/// according to the text rendering mode.
		/// </summary>
		private void RenderText(PdfRenderingGraphicsState state)
		{
			if (state.ReplaceTeltanex.UnregisterIcon.InsertActivator.SaveSymbol == AddinProvider.colorEnabled)
			{
				RenderFormGlyphs(state);
			}
			else
			{
				PdfMatrix gmat = null; // glyph Tm mat
				this._glyphPath.DisconnectActivator();
				int pointsCount = 0;
				for(int i = 0; i < state.SortCommand.Count; i++)
				{
					// Each glyph reuses TestPackage with its translation replaced by the glyph's
					// own X and Y.
					gmat = new PdfMatrix(state.TestPackage);
					gmat.TX = state.SortCommand[ i ].X;
					gmat.TY = state.SortCommand[ i ].Y;

					// Glyphs without VectorGlyph add nothing to the path.
					if(state.SortCommand[ i ].VectorGlyph != null)
					{
						for (int j = 0; j < state.SortCommand[i].VectorGlyph.FreePage.Count; j++)
						{
							_glyphPath.PublishWindow(gmat.TX, gmat.TY);
							// The point count is read before the outline is appended and is passed
							// with gmat to the call that follows.
							pointsCount = _glyphPath.PointsCount;
							_glyphPath.DisableMemory(state.SortCommand[ i ].VectorGlyph.FreePage[ j ]);
							_glyphPath.InsertActivator(gmat, pointsCount);
							_glyphPath.DisconnectPage();
						}
					}
				}

				_glyphPath.ResolveVector();

				// Outlines saved by earlier clip-only text are applied as a clip, and cleared, as
				// soon as text in any other mode arrives.
				if(state.TextRenderingMode != PdfTextRenderingMode.AddTextToClipingPath && state.DeleteAction != null)
				{
					ClipPath(state.DeleteAction, state, PdfFillMode.Winding, false);
					state.DeleteAction = null;
				}

				// Modes that are not listed here draw nothing and add nothing to the clip.
				switch(state.TextRenderingMode)
				{
					case PdfTextRenderingMode.Fill:
						PdfRenderMethod_Fill(_glyphPath, state, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.Stroke:
						StrokePath(_glyphPath, state, true);
						break;
					case PdfTextRenderingMode.StrokeFill:
						PdfRenderMethod_Fill(_glyphPath, state, PdfFillMode.Winding, true);
						StrokePath(_glyphPath, state, true);
						break;
					case PdfTextRenderingMode.FillAddTextToClipingPath:
						PdfRenderMethod_Fill(_glyphPath, state, PdfFillMode.Winding, true);
						ClipPath(_glyphPath, state, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.StrokeAddTextToClipingPath:
						StrokePath(_glyphPath, state, true);
						ClipPath(_glyphPath, state, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.StrokeFillAddTextToClipingPath:
						PdfRenderMethod_Fill(_glyphPath, state, PdfFillMode.Winding, true);
						StrokePath(_glyphPath, state, true);
						ClipPath(_glyphPath, state, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.AddTextToClipingPath:
						// Clip-only text is not drawn; its outlines build up in DeleteAction until
						// a later text run applies them.
						if (state.DeleteAction != null)
						{
							state.DeleteAction.DisableMemory(_glyphPath);
						}
						else
						{
							// add points and create path
							state.DeleteAction = new ExtensibleGraphicPath(_glyphPath);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Draws each glyph whose outline is a content stream by wrapping that stream in a new
		/// form, then drawing it through RenderForm.
		/// </summary>
		private void RenderFormGlyphs(PdfRenderingGraphicsState state)
		{
			PdfMatrix gmat = null; // glyph Tm mat
			
			TreeNodeService cachedFont = state.ReplaceTeltanex.UnregisterIcon.InsertActivator as TreeNodeService;
			// A font dictionary with no Resources is given the page's Resources, and that change
			// stays on the dictionary.
			if(state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[ PdfNames.Resources ] = _page.CosDictionary[ PdfNames.Resources ];
			}

			// copy graphics state and set stroke color to fill color
			var glyphState = new PdfRenderingGraphicsState(state);
			// Stroking inside the glyph procedures uses the fill colour of the text.
			glyphState.StrokeColor = state.FillColor;
			glyphState.StrokeColorSpace = state.FillColorSpace;
			double[] dummy = new double[ 3 ];

			for(int i = 0; i < glyphState.SortCommand.Count; i++)
			{
				gmat = new PdfMatrix(glyphState.TestPackage);
				gmat.TX = glyphState.SortCommand[ i ].X;
				gmat.TY = glyphState.SortCommand[ i ].Y;

				// apply Tm matrix to current ctm
				glyphState.CTM.UpdateFrom(state.CTM);
				glyphState.CTM.Multiply(gmat);

				var glyphCTM = cachedFont.DisconnectGroup;

				var glyph = cachedFont.TestImage(glyphState.SortCommand[ i ].GlyphIndex);
				if (glyph != null)
				{
					glyphState.ReplaceTeltanex.ClearReference(glyphState.SortCommand[ i ].GlyphIndex, dummy);
					// A zero size from ClearReference falls back to 10.
					if(dummy[ 2 ] == 0)
					{
						// clip box not determined, use a default size
						dummy[ 2 ] = 10;
					}

					glyph.Position = 0;
					var bytes = new byte[ glyph.Length ];
					glyph.Read(bytes, 0, bytes.Length);

					// store glyph in PdfCosStream
					var cosStream = new PdfCosStream();
					cosStream.Stream = bytes;

					// set clipping box
					var bbox = new PdfCosArray();
					// The box spans ±10 times that size. For example, a size of 10 gives [-100
					// -100 100 100].
					bbox.Add(new PdfCosNumber(-dummy[ 2 ] * 10));
					bbox.Add(new PdfCosNumber(-dummy[ 2 ] * 10));
					bbox.Add(new PdfCosNumber(dummy[ 2 ] * 10));
					bbox.Add(new PdfCosNumber(dummy[ 2 ] * 10));
					cosStream[ PdfNames.BBox ] = bbox;

					// set special transformation matrix
					var mat = new PdfCosArray();
					// The font's matrix from DisconnectGroup becomes the form Matrix, and
					// RenderForm combines it with the glyph CTM.
					mat.Add(new PdfCosNumber(glyphCTM.M11));
					mat.Add(new PdfCosNumber(glyphCTM.M12));
					mat.Add(new PdfCosNumber(glyphCTM.M21));
					mat.Add(new PdfCosNumber(glyphCTM.M22));
					mat.Add(new PdfCosNumber(glyphCTM.TX));
					mat.Add(new PdfCosNumber(glyphCTM.TY));
					cosStream[ PdfNames.Matrix ] = mat;

					cosStream[ PdfNames.Resources ] = glyphState.FontDictionary[ PdfNames.Resources ];
					// Simplification is passed as true for glyph forms.
					RenderForm(cosStream, glyphState, true);
				}
			}
		}

		private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			// copy bbox, because math functions modifies array
			var newBBox = new double[ bbox.Length ];
			Array.Copy(bbox, newBBox, bbox.Length);

			// transform bbox by the base render matrix
			LineTable.OpenDomain(_baseTransform, newBBox);
			
			// The target receives both the untouched box and its copy mapped by the base
			// transform.
			_renderTarget.ResolveView(bbox, newBBox, state, group);
		}

		private void EndTransparencyGroup(PdfRenderingGraphicsState blendState, PdfTransparencyGroup group)
		{
			// Pairs with BeginTransparencyGroup; RenderForm calls it after restoring its saved
			// state.
			_renderTarget.PublishCommand(blendState, group);
		}
		#endregion
	}
}
