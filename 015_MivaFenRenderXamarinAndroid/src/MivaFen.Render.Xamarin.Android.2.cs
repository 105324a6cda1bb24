/*
 * Renders one PDF page, or a single annotation, by building a flipped and rotated page matrix,
 * gathering the page content into one stream and handing it to an EmulatorInfo parser whose events
 * are wired to the ViewEditor driver. The rd_ handlers forward save, restore, path painting,
 * shading, image, pattern, soft-mask and text callbacks to the driver. Form XObjects, soft masks,
 * annotation appearances and glyphs drawn from content streams all recurse through the XObject
 * RenderContentStream overload, each with a fresh child parser. Parse or the public
 * RenderAnnotation must run first, because they set _renderingDriver and _renderingMatrix, which
 * the handlers read. Abort sets a flag that is checked between steps and stops the parsers listed
 * in _graphicRenders. Failures are rethrown or added to the shared error list, depending on
 * PdfRenderingErrorHandling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Fields are overwritten on each Parse, RenderAnnotation, RenderContentStream and
    /// RenderAnnotationContent call, so the event handlers act on whatever the most recent call
    /// set.
    /// </summary>
    internal class PageAttribute
    {
        
		/// <summary>
		/// Shared path buffer that rd_RenderText rebuilds for every text run; form XObject and
		/// pattern parsers also receive it. It comes from
		/// settings.InternalContext.ParsingGraphicPath when that is set.
		/// </summary>
		private ExtensibleGraphicPath _graphicPath;

        
        /// <summary>
        /// True when the driver is a FunctionManager, the settings mark a viewer context, or a
        /// render thread count above zero is given. It is passed unchanged to every EmulatorInfo
        /// created here.
        /// </summary>
        private bool _isRootContainer;

        /// <summary>
        /// Copy of settings.RenderThreadCount with 0 mapped to 1, so each parser gets at least one
        /// thread.
        /// </summary>
        private int _renderThreadCount;

        /// <summary>
        /// One work buffer handed to every parser this instance creates, including nested form and
        /// pattern parsers.
        /// </summary>
        private byte[] _renderListWorkbuffer;

        
		/// <summary>
		/// Set when either of two appReg keys is present. When true, form and soft-mask bounding
		/// boxes are not run through OrderMenuItem; the soft-mask CTM is swapped instead.
		/// </summary>
		private bool _outputList;
		
		private readonly PdfPage _page;
	
		private readonly int _number;

		/// <summary>
		/// Caller-owned list; errors that are not rethrown are appended here with _number as the
		/// page.
		/// </summary>
		private List<PdfRenderingError> _errors;

		private PdfRenderingErrorHandling _errorHandling;

		/// <summary>
		/// Page-to-output matrix from Parse or RenderAnnotation, read by pattern path painting,
		/// soft-mask bounds and transparency-group bounds.
		/// </summary>
		private PdfMatrix _renderingMatrix;

		/// <summary>
		/// Driver every rd_ handler forwards to; it stays null until Parse (when not aborted) or
		/// RenderAnnotation assigns it.
		/// </summary>
		private ViewEditor _renderingDriver;

		
		/// <summary>
		/// Parsers that are running right now. Each is added before ParseContent and removed after
		/// it, so Abort can stop nested form parsers as well as the page parser.
		/// </summary>
		private List<EmulatorInfo> _graphicRenders;

		private PdfImageDecoderContext _imageDecoderContext;

		private PdfFontSubstitution _glyphFactory;

		private Dictionary<long, object> _applicationContext;

		private PdfLayerRenderTarget _layerRenderTarget;

		private PdfCosDictionary _spaceManager;

		/// <summary>
		/// Set only by Abort and never cleared here, so one abort ends all later work on this
		/// instance.
		/// </summary>
		private bool _isAborted;
	
		/// <summary>
		/// Reuses the caller's work buffer and parsing path from settings.InternalContext when
		/// given; otherwise it allocates a 1,048,576-byte buffer and a new path.
		/// </summary>
		internal PageAttribute(PdfPage page, int number, PdfRendererSettings settings, List<PdfRenderingError> errors)
		{
			_page = page;
		    
		    _graphicRenders = new List<EmulatorInfo>();

		    _isAborted = false;
		    _outputList = false;
		    
		    _number = number;
		    _errors = errors;

		    if (settings.InternalContext.RenderListWorkbuffer != null)
		    {
		        _renderListWorkbuffer = settings.InternalContext.RenderListWorkbuffer;
		    }
		    else
		    {
		        _renderListWorkbuffer = new byte[1048576]; // 1 mb
		    }

		    if (settings.InternalContext.ParsingGraphicPath != null)
		    {
		        _graphicPath = settings.InternalContext.ParsingGraphicPath;
		        // A caller-supplied path gets OpenTreeNode called on it before this page uses it;
		        // a newly built path does not.
		        _graphicPath.OpenTreeNode();
		    }
		    else
		    {
		        _graphicPath = new ExtensibleGraphicPath();
		    }
		}

		
		/// <summary>
		/// Returns the page number given to the constructor, the same value stamped on recorded
		/// errors.
		/// </summary>
		internal int ObjectNumber => _number;

        
		/// <summary>
		/// Builds _renderingMatrix from a translation by (-LLX, -URY), a y flip and the page
		/// rotation. For a crop box of 0 0 612 792 the translation is (0, -792). scale and dpi are
		/// only passed on to RenderContentStream.
		/// </summary>
		internal void Parse(PdfTileRenderer tileRenderer, ViewEditor activityLoader, double scale, double dpi, PdfRendererSettings settings, Dictionary<string, string> appReg)
		{
			// Falls back to MediaBox when the page has no CropBox.
			var cropBox = _page.CropBox ?? _page.MediaBox;
			var localCropBox = new BoundingBox(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY);
			var tmpCropBox = new PdfStandardRectangle(localCropBox.X1, localCropBox.Y1, localCropBox.X2, localCropBox.Y2);

			_renderingMatrix = new PdfMatrix();

			// Both factors are 1, so ScaledMatrix(1, -1) only flips the y axis.
			var xScale = 1.0;
			var yScale = 1.0;

			_renderingMatrix.Translate(-tmpCropBox.LLX, -tmpCropBox.URY);
			_renderingMatrix.Multiply(PdfMatrix.ScaledMatrix(xScale, -yScale), true);
			_renderingMatrix.Multiply(PdfMatrix.RotatedMatrix(_page.Rotation), true);


			// In output-list mode the surface bounds move to the origin with the same size. For
			// example, bounds at (50, 80) sized 400 by 300 become (0, 0) sized 400 by 300. A tile
			// renderer then supplies its own matrix in place of the one built above.
			if (appReg.ContainsKey(TemplateDesigner.OpenNode(2199)) || appReg.ContainsKey(TemplateDesigner.OpenNode(2224)))
            {
                _outputList = true;

                if (settings.RenderingSurface != null)
                {
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (tileRenderer != null)
                {
                    _renderingMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(tmpCropBox.LLX, tmpCropBox.LLY, tmpCropBox.URX, tmpCropBox.URY, _page.Rotation);
                }
            }

			// The driver is assigned here, just before rendering, because the handlers dereference
			// it during parsing.
			if (!_isAborted)
			{
				_renderingDriver = activityLoader;
				RenderContentStream(activityLoader, scale, dpi, settings, appReg);
			}
		}

		
		/// <summary>
		/// Like Parse, but the translation uses the annotation height taken from Rect instead of
		/// the crop box. Rect [100 200 300 250] gives a height of 50 and a translation of (0, -50).
		/// With no Rect array it returns after setting only the driver; with fewer than four
		/// entries the height stays 0.
		/// </summary>
		internal void RenderAnnotation(PdfAnnotation annotation, ViewEditor rd, double scale, double dpi, PdfRendererSettings settings, Dictionary<string, string> appReg, int appearanceSelector)
		{
			_renderingDriver = rd;

		    var cropBox = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

		    if (cropBox == null)
		    {
		        return;
		    }

		    double annotHeight = 0.0;

		    if (cropBox.Length > 3)
		    {
		        annotHeight = Math.Abs(cropBox.GetElementAsNumber(3) - cropBox.GetElementAsNumber(1));
		    }
			_renderingMatrix = new PdfMatrix();

			var xScale = 1.0;
			var yScale = 1.0;

			_renderingMatrix.Translate(0, -annotHeight);
			_renderingMatrix.Multiply(PdfMatrix.ScaledMatrix(xScale, -yScale), true);
			_renderingMatrix.Multiply(PdfMatrix.RotatedMatrix(_page.Rotation), true);

			if (appReg.ContainsKey(TemplateDesigner.OpenNode(2199)) || appReg.ContainsKey(TemplateDesigner.OpenNode(2224)))
            {
                _outputList = true;

                if (settings.RenderingSurface != null)
                {
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }
            }

			// appearanceSelector is passed through to pick the check-box state, with -1 meaning
			// the widget's own state.
			RenderAnnotationContent(annotation, rd, scale, dpi, settings, appReg, appearanceSelector);
		}

        
		/// <summary>
		/// Sets the flag before stopping the parsers, so loops that check _isAborted also end after
		/// the current parser stops.
		/// </summary>
		internal void Abort()
		{
			_isAborted = true;

			for (var i = 0; i < _graphicRenders.Count; i++)
			{
				_graphicRenders[i].Stop();
			}
		}

		
		/// <summary>
		/// Copies the settings into fields, merges the page content into one stream, parses it with
		/// handlers attached, then draws annotations with all content types enabled.
		/// PdfInvalidPageContentException, PdfInvalidDataException and other exceptions are each
		/// rethrown or absorbed according to ErrorHandling.
		/// </summary>
		private void RenderContentStream(ViewEditor rd, double scale, double dpi, PdfRendererSettings settings, Dictionary<string, string> appReg)
		{
			_layerRenderTarget = settings.LayerRenderTarget;
			_spaceManager = settings.AllocateDevice;
			_glyphFactory = settings.FontSubstitution;
			_applicationContext = settings.GlobalCache;
            // Recomputed here so that it holds even when Parse skipped the output-list branch.
            _outputList = appReg.ContainsKey(TemplateDesigner.OpenNode(2199)) || appReg.ContainsKey(TemplateDesigner.OpenNode(2224));
			_errorHandling = settings.ErrorHandling;

			var rect = _page.CropBox ?? _page.MediaBox;

			// Each image-decoding flag is switched on by the presence of its own appReg key; the
			// values of the keys are never read.
			_imageDecoderContext = new PdfImageDecoderContext();
		    _imageDecoderContext.DecodeForRendering = appReg.ContainsKey(TemplateDesigner.OpenNode(2249));
            _imageDecoderContext.DecodeForNextGenEngine = appReg.ContainsKey(TemplateDesigner.OpenNode(2199));
            _imageDecoderContext.DecodeForNextGenNativeEngine = appReg.ContainsKey(TemplateDesigner.OpenNode(2282));
            _imageDecoderContext.DecodeToBgra = appReg.ContainsKey(TemplateDesigner.OpenNode(2319));
            _imageDecoderContext.AlignStrideTo4Bytes = appReg.ContainsKey(TemplateDesigner.OpenNode(2344));
		    _imageDecoderContext.Force32BitImages = appReg.ContainsKey(TemplateDesigner.OpenNode(2383));

			// Contents is either an array of streams or one stream; the array case is handled
			// first.
			var contents = _page.CosDictionary[PdfNames.Contents] as PdfCosArray;

			PdfStream stream = null;

			if (contents != null)
			{
				// The array's streams are joined inside q ... Q, so state changes in the page stay
				// contained. A space after each stream stops the last token of one stream from
				// running into the first token of the next.
				stream = new PdfBlockStream();

				stream.WriteByte((byte)'q');
				stream.WriteByte((byte)'\n');

				for (var i = 0; i < contents.Length; i++)
				{
					if (_isAborted)
					{
						return;
					}

					// Entries that are not streams are skipped without an error.
					if (contents[i] is PdfCosStream contentStream)
					{
						contentStream.DecodedStream.WriteTo(stream);
						stream.WriteByte((byte) ' ');
					}
				}

				stream.WriteByte((byte)'Q');
				stream.WriteByte((byte)'\n');

				PdfPageRenderer.RemoveStream(stream, rect);
			}
			else
			{
				var s = _page.CosDictionary[PdfNames.Contents] as PdfCosStream;

				if (s != null)
				{
					// A single stream is used as its DecodedStream, with a newline appended and no
					// q/Q wrapper.
					stream =  s.DecodedStream;
					stream.WriteByte((byte)'\n');

					PdfPageRenderer.RemoveStream(stream, rect);
				}
			}
			
			// An abort during concatenation, or before parsing starts, ends the page without
			// drawing anything.
			if (_isAborted)
			{
				return;
			}

			_isRootContainer = rd is FunctionManager || settings.IsViewerContext || settings.RenderThreadCount >0;

		    _renderThreadCount = settings.RenderThreadCount;

		    // A thread count of 0 is mapped to 1; other values pass through unchanged.
		    if (_renderThreadCount == 0)
		    {
		        _renderThreadCount = 1;
		    }

            try
			{
                // Created even when there is no content stream, because the annotation loop below
                // uses it to test optional-content visibility.
                var graphicsEngine = new EmulatorInfo(_applicationContext, _number, _errors, _renderListWorkbuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.AllocateDevice, _isRootContainer, _renderThreadCount);

				if (stream != null)
				{
					// Rewinds the stream, since the concatenation above left its position at the
					// end.
					stream.Position = 0;

					graphicsEngine.generatorEnabled = _glyphFactory;
					graphicsEngine.RebuildTemplate = _imageDecoderContext;
					graphicsEngine.Context = _page;
					graphicsEngine.ConnectPartition = _errorHandling;
					// Registered in _graphicRenders and wired to the handlers only while
					// ParseContent runs; both are undone straight after it.
					_graphicRenders.Add(graphicsEngine);

		            RegisterEvents(graphicsEngine);

					// The empty set records the form XObjects on the current nesting path, so a
					// form that draws itself is not parsed again.
					graphicsEngine.ParseContent(stream, true, true, new HashSet<PdfCosDictionary>());
					UnregisterEvents(graphicsEngine);

					var removed = _graphicRenders.Remove(graphicsEngine);
				}

				var renderText = settings.RenderText;
				var renderImages = settings.RenderImages;
				var renderGraphics = settings.RenderGraphics;

				// Annotations are drawn with text, images and graphics all enabled. The caller's
				// values are put back in the finally below, also on an abort or an exception.
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;

                try
                {
                // Annotations are drawn only when InternalContext.Data is null.
                if (settings.InternalContext.Data == null)
                {
                    for (var i = 0; i < _page.Annotations.Count; ++i)
                    {
                        if (_isAborted)
                        {
                            return;
                        }

                        var visibilityControl = true;

                        // An annotation with an OC dictionary is shown only if InsertOutline
                        // accepts it for the layer target; one without OC counts as visible.
                        var ocProps = _page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;

                        if (ocProps != null)
                        {
                            visibilityControl = graphicsEngine.InsertOutline(ocProps, settings.LayerRenderTarget);
                        }

                        if (visibilityControl)
                        {
                            // Widgets are skipped when hidden or when RenderFormFields is off.
                            // Other annotations are skipped when RenderAnnotations is off or they
                            // carry the Hidden or Invisible flag.
                            if (_page.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                var widget = _page.Annotations[i] as PdfFieldWidget;

                                if (widget.Visibility == PdfFieldWidgetVisibility.Hidden)
                                {
                                    continue;
                                }
                                if (!settings.RenderFormFields)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if (!settings.RenderAnnotations)
                                {
                                    continue;
                                }

                                if (_page.Annotations[i].Hidden || _page.Annotations[i].Invisible)
                                {
                                    continue;
                                }
                            }

                            // -1 makes a check widget use its own Checked state instead of a
                            // forced state.
                            RenderAnnotation(_page.Annotations[i], -1);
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

                // FreeConfig on the driver runs only after both the page content and the
                // annotations finish without an exception.
                rd.FreeConfig();
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is rethrown for None and ThrowExceptionForAnyErrors.
				// Invalid data is rethrown only for ThrowExceptionForAnyErrors. Both are otherwise
				// absorbed without an entry in _errors.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.None || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
			catch (Exception exception)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				// Any other exception that is not rethrown becomes a GenericError entry carrying
				// the page number and the exception's message.
				var e = new PdfRenderingError(_number, PdfRenderingErrorType.GenericError, exception.Message);
				_errors.Add(e);
			}
		}

		
		/// <summary>
		/// Repeats the page setup from RenderContentStream and then draws one annotation's
		/// appearance. It uses the same rethrow-or-record policy, and FreeConfig runs only on
		/// success.
		/// </summary>
		internal void RenderAnnotationContent(PdfAnnotation annotation, ViewEditor rd, double scale, double dpi, PdfRendererSettings settings, Dictionary<string, string> appReg, int appearanceSelector)
		{
			_layerRenderTarget = settings.LayerRenderTarget;
			_spaceManager = settings.AllocateDevice;
			_glyphFactory = settings.FontSubstitution;
			_applicationContext = settings.GlobalCache;
			_outputList = appReg.ContainsKey(TemplateDesigner.OpenNode(2199)) || appReg.ContainsKey(TemplateDesigner.OpenNode(2224));
			_errorHandling = settings.ErrorHandling;
			_imageDecoderContext = new PdfImageDecoderContext();
            _imageDecoderContext.DecodeForRendering = appReg.ContainsKey(TemplateDesigner.OpenNode(2249));
            _imageDecoderContext.DecodeForNextGenEngine = appReg.ContainsKey(TemplateDesigner.OpenNode(2199));
            _imageDecoderContext.DecodeForNextGenNativeEngine = appReg.ContainsKey(TemplateDesigner.OpenNode(2282));
            _imageDecoderContext.DecodeToBgra = appReg.ContainsKey(TemplateDesigner.OpenNode(2319));
            _imageDecoderContext.AlignStrideTo4Bytes = appReg.ContainsKey(TemplateDesigner.OpenNode(2344));
            _imageDecoderContext.Force32BitImages = appReg.ContainsKey(TemplateDesigner.OpenNode(2383));

            // The abort check comes after the fields are copied, so an aborted instance still
            // holds the new settings.
            if (_isAborted)
			{
				return;
			}

			_isRootContainer = rd is FunctionManager || settings.IsViewerContext || settings.RenderThreadCount > 0;

		    _renderThreadCount = settings.RenderThreadCount;

		    if (_renderThreadCount == 0)
		    {
		        _renderThreadCount = 1;
		    }

            try
            {
                var graphicsengine = new EmulatorInfo(_applicationContext, _number, _errors, _renderListWorkbuffer,
                    settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.AllocateDevice,
                    _isRootContainer, _renderThreadCount);

                RenderAnnotation(annotation, appearanceSelector);
                rd.FreeConfig();
            }
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.None || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
			catch (Exception exception)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				var error = new PdfRenderingError(_number, PdfRenderingErrorType.GenericError, exception.Message);
				_errors.Add(error);
			}
		}

		
		/// <summary>
		/// Picks the appearance stream, generating one if needed, and maps its BBox onto the
		/// annotation Rect with a scale-and-translate CTM. The result is drawn through the XObject
		/// RenderContentStream overload.
		/// </summary>
		private void RenderAnnotation(PdfAnnotation annotation, int appearanceSelector)
		{
			PdfCosStream contentStream = null;

			if (annotation is PdfCheckWidget field)
			{
			    bool state;

				// -1 uses the widget's Checked property, 1 forces the checked appearance, and any
				// other value forces the unchecked one.
				if (appearanceSelector == -1)
				{
					state = field.Checked;
				}
				else
				{
					state = appearanceSelector == 1 ? true : false;
				}

				var appearance = state ? field.CheckedStateNormalAppearance : field.UncheckedStateNormalAppearance;

				if (appearance != null)
				{
					contentStream = appearance.CosDictionary as PdfCosStream;
				}
			}
			else
			{
				if (annotation.NormalAppearance != null)
				{
					contentStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
				}
			}

			// Only annotations other than check widgets get an appearance generated, and only when
			// their visual rectangle has a positive width and height.
			if (contentStream == null && !(annotation is PdfCheckWidget))
			{
				if (annotation.VisualRectangle != null)
				{
					var visualRectangle = annotation.VisualRectangle;

					if (visualRectangle.Width > 0)
					{
						if (visualRectangle.Height > 0)
						{
							annotation.CreateAppearance(true);

							if (annotation.NormalAppearance != null)
							{
								contentStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
							}
						}
					}
				}
			}

			if (contentStream != null)
			{
				var rectangle = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

				if (rectangle != null)
				{
					double x1, y1, x2, y2;
					GetNormalizedRectangle(rectangle, out x1, out y1, out x2, out y2);

					// These are the Rect width and height after normalizing, not scale factors
					// yet.
					var scaleX = (x2 - x1);
					var scaleY = (y2 - y1);

					var bBoxArray = (contentStream as PdfCosDictionary)[PdfNames.BBox] as PdfCosArray;

					// Nothing is drawn when BBox is missing, when the Rect has zero width or
					// height, or when either size reaches 65535.
					if (bBoxArray != null && scaleX != 0 && scaleY != 0)
					{
						if (scaleX < 65535 && scaleY < 65535)
						{
							var bBox = new double[4];
							GetNormalizedRectangle(bBoxArray, out bBox[0], out bBox[1], out bBox[2], out bBox[3]);

							var matrixArray = (contentStream as PdfCosDictionary)[PdfNames.Matrix] as PdfCosArray;

							var matrix = matrixArray != null ? DirectoryOptions.NavigateMenuItem(matrixArray) : new PdfMatrix();

							// bBox is passed together with the appearance Matrix to
							// DirectoryOptions.OrderMenuItem before the scale is derived from it.
							DirectoryOptions.OrderMenuItem(matrix, bBox);

							// Rect [100 200 300 250] with BBox [0 0 100 25] gives xMark = 200 /
							// 100 = 2 and yMark = 50 / 25 = 2. A zero-width or zero-height BBox
							// gives a scale of 0.
							var xMark = (bBox[2] == bBox[0]) ? 0 : (scaleX / (bBox[2] - bBox[0]));
							var yMark = (bBox[3] == bBox[1]) ? 0 : (scaleY / (bBox[3] - bBox[1]));

							var x = -(bBox[0] * xMark);
							var y = -(bBox[1] * yMark);

							// With -1 the form lands at the Rect origin: the example gives CTM [2
							// 0 0 2 100 200]. Any other selector places it at the origin, which
							// matches the height-only translation in the public RenderAnnotation.
							if (appearanceSelector == -1)
							{
								x = (x1 - bBox[0] * xMark);
								y = (y1 - bBox[1] * yMark);
							}

							var graphicsState = new PdfRenderingGraphicsState();
							graphicsState.CTM = new PdfMatrix(xMark, 0, 0, yMark, x, y);

							RenderContentStream(contentStream, graphicsState, false, new HashSet<PdfCosDictionary>());
						}
					}
				}
			}
		}

		
		/// <summary>
		/// Reads entries 0 to 3 and swaps any reversed pair; for example, [300 250 100 200] becomes
		/// x1 = 100, y1 = 200, x2 = 300, y2 = 250.
		/// </summary>
		private void GetNormalizedRectangle(PdfCosArray array, out double x1, out double y1, out double x2, out double y2)
		{
			// Normalize the rectangle’s coordinates so that they specify the lower-left and upper-right corner of the rectangle.
			x1 = array.GetElementAsNumber(0);
			y1 = array.GetElementAsNumber(1);
			x2 = array.GetElementAsNumber(2);
			y2 = array.GetElementAsNumber(3);

			if (x2 < x1)
			{
				var temp = x2;
				x2 = x1;
				x1 = temp;
			}

			if (y2 < y1)
			{
				var temp = y2;
				y2 = y1;
				y1 = temp;
			}
		}

		
		/// <summary>
		/// Attaches the 14 handlers to a parser. colorID goes to the XObject RenderContentStream
		/// overload, so forms the parser meets recurse back into this class. Every call needs a
		/// matching UnregisterEvents on the same engine.
		/// </summary>
		private void RegisterEvents(EmulatorInfo engine)
		{
			engine.fontCache += rd_SaveState;
			engine.containerInitialized += rd_RestoreState;
			engine.propStoreEnabled += rd_UpdateState;
			engine.namePosition += rd_StrokePath;
			engine.childSession += rd_FillPath;
			engine.optionsDisposed += rd_FillAndStrokePath;
			engine.optionsHandle += rd_ClipPath;
			engine.dataInstance += rd_RenderShading;
			engine.timerHeader += rd_ProcessSoftMask;
			engine.cancelLength += rd_RenderImage;
			engine.urlDisposed += rd_RenderImageMask;
			engine.colorID += RenderContentStream;
			engine.parentWrapper += rd_RenderPattern;
			engine.firstFont += rd_RenderText;
		}
		
		
		/// <summary>
		/// Must detach the same handlers RegisterEvents attached; otherwise a reused engine would
		/// call into this instance twice.
		/// </summary>
		private void UnregisterEvents(EmulatorInfo engine)
		{
			engine.fontCache -= rd_SaveState;
			engine.containerInitialized -= rd_RestoreState;
			engine.propStoreEnabled -= rd_UpdateState;
			engine.namePosition -= rd_StrokePath;
			engine.childSession -= rd_FillPath;
			engine.optionsDisposed -= rd_FillAndStrokePath;
			engine.optionsHandle -= rd_ClipPath;
			engine.dataInstance -= rd_RenderShading;
			engine.timerHeader -= rd_ProcessSoftMask;
			engine.cancelLength -= rd_RenderImage;
			engine.urlDisposed -= rd_RenderImageMask;
			engine.colorID -= RenderContentStream;
			engine.parentWrapper -= rd_RenderPattern;
			engine.firstFont -= rd_RenderText;
		}

		
		/// <summary>
		/// The three state handlers pass the graphics state straight to the driver's EnableMenu,
		/// RebuildToolbar and NavigateRegistry.
		/// </summary>
		private void rd_SaveState(PdfRenderingGraphicsState renderingGraphicsState)
		{
			_renderingDriver.EnableMenu(renderingGraphicsState);
		}

		private void rd_RestoreState(PdfRenderingGraphicsState renderingGraphicsState)
		{
			_renderingDriver.RebuildToolbar(renderingGraphicsState);
		}

		private void rd_UpdateState(PdfRenderingGraphicsState renderingGraphicsState)
		{
			_renderingDriver.NavigateRegistry(renderingGraphicsState);
		}

        /// <summary>
        /// Nothing is drawn without a stroke color space. A pattern stroke is bracketed by a driver
        /// save and restore, with ClipDepth decremented just before the restore. A shading pattern
        /// goes to OpenTreeNode and a tiling pattern to SplitTeltanex with _renderingMatrix. Plain
        /// strokes go to RemoveStream.
        /// </summary>
        private void rd_StrokePath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState renderingGraphicsState, bool clipPath)
        {
            if (renderingGraphicsState.StrokeColorSpace != null)
            {
                if (renderingGraphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern
                    && renderingGraphicsState.StrokePattern != null)
                {
                    if (renderingGraphicsState.StrokePattern.Shading != null)
                    {
                        _renderingDriver.EnableMenu(renderingGraphicsState);
                        _renderingDriver.ExtractMethod(graphicPath, renderingGraphicsState);
                        _renderingDriver.OpenTreeNode(renderingGraphicsState.StrokePattern.Shading, renderingGraphicsState, false, true);

                        renderingGraphicsState.ClipDepth--;
                        _renderingDriver.RebuildToolbar(renderingGraphicsState);
                    }
                    else
                    {
                        _renderingDriver.EnableMenu(renderingGraphicsState);
                        _renderingDriver.ExtractMethod(graphicPath, renderingGraphicsState);
                        _renderingDriver.SplitTeltanex(graphicPath, renderingGraphicsState, _renderingMatrix, true);

                        renderingGraphicsState.ClipDepth--;
                        _renderingDriver.RebuildToolbar(renderingGraphicsState);
                    }
                    return;
                }

                _renderingDriver.RemoveStream(graphicPath, renderingGraphicsState, clipPath);
            }
        }
		
		/// <summary>
		/// Mirrors rd_StrokePath for fills: AttachDatabase sets the path with the fill mode, and
		/// the pattern or shading is then painted inside it. Plain fills go to SplitTextFile.
		/// </summary>
		private void rd_FillPath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState renderingGraphicsState, PdfFillMode pathPaintingOperation, bool clipPath)
		{
			if (renderingGraphicsState.FillColorSpace != null)
			{
				if (renderingGraphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern
					&& renderingGraphicsState.FillPattern != null)
				{
					if (renderingGraphicsState.FillPattern.Shading != null)
					{
						_renderingDriver.EnableMenu(renderingGraphicsState);
						_renderingDriver.AttachDatabase(graphicPath, renderingGraphicsState, pathPaintingOperation, clipPath);
						_renderingDriver.OpenTreeNode(renderingGraphicsState.FillPattern.Shading, renderingGraphicsState, clipPath, false);
						renderingGraphicsState.ClipDepth--;
						_renderingDriver.RebuildToolbar(renderingGraphicsState);
					}
					else
					{
						_renderingDriver.EnableMenu(renderingGraphicsState);
						_renderingDriver.AttachDatabase(graphicPath, renderingGraphicsState, pathPaintingOperation, clipPath);
						_renderingDriver.SplitTeltanex(graphicPath, renderingGraphicsState, _renderingMatrix, clipPath);
						renderingGraphicsState.ClipDepth--;
						_renderingDriver.RebuildToolbar(renderingGraphicsState);
					}

					return;
				}
			
				_renderingDriver.SplitTextFile(graphicPath, renderingGraphicsState, pathPaintingOperation, clipPath);
			}
		}
		
		/// <summary>
		/// Fills first and then strokes. When LineWidth is 0, MiterLimit is set to 0 for the stroke
		/// only; a limit of 10 becomes 0 during the stroke and 10 afterwards.
		/// </summary>
		private void rd_FillAndStrokePath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState renderingGraphicsState, PdfFillMode pathPaintingOperation, bool clipPath)
		{
			rd_FillPath(graphicPath, renderingGraphicsState, pathPaintingOperation, clipPath);
			double miterLimit = renderingGraphicsState.MiterLimit;

			if (renderingGraphicsState.LineWidth == 0)
			{
				renderingGraphicsState.MiterLimit = 0;
			}

			rd_StrokePath(graphicPath, renderingGraphicsState, clipPath);

			if (renderingGraphicsState.LineWidth == 0)
			{
				renderingGraphicsState.MiterLimit = miterLimit;
			}
		}
		
		/// <summary>
		/// Calls EnableMenu on the path before handing it to AttachDatabase, so the path is changed
		/// in place.
		/// </summary>
		private void rd_ClipPath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState renderingGraphicsState, PdfFillMode pathPaintingOperation, bool clipPath)
		{
			graphicPath.EnableMenu();
			_renderingDriver.AttachDatabase(graphicPath, renderingGraphicsState, pathPaintingOperation, clipPath);
		}
		
		private void rd_RenderShading(GraphicShading shading, PdfRenderingGraphicsState renderingGraphicsState)
		{
			_renderingDriver.OpenTreeNode(shading, renderingGraphicsState, true, false);
		}

		
		private void rd_RenderImage(GraphicImage image, PdfRenderingGraphicsState renderingGraphicsState)
		{
			_renderingDriver.OpenReference(image, renderingGraphicsState);
		}

		private void rd_RenderImageMask(GraphicImage image, PdfRenderingGraphicsState renderingGraphicsState)
		{
			_renderingDriver.SortContext(image, renderingGraphicsState);
		}

		
		/// <summary>
		/// Renders a form-like stream under the given state. The stream is added to
		/// processedFormXObjects on entry and removed on exit, so a form can appear again at
		/// sibling positions but not nested inside itself.
		/// </summary>
		private void RenderContentStream(PdfCosStream contentStream, PdfRenderingGraphicsState graphicsState, bool isTransparencyGroup, HashSet<PdfCosDictionary> processedFormXObjects)
		{
			if (processedFormXObjects.Contains(contentStream))
			{
				return;
			}

			var added = processedFormXObjects.Add(contentStream);

			// The form's CTM is the caller's CTM multiplied by the form Matrix, when one is
			// present.
			var matrix = new PdfMatrix(graphicsState.CTM);
			var form = new PdfFormXObject(contentStream);
			var formMatrix = form.Matrix;

			if (formMatrix != null)
			{
				matrix.Multiply(formMatrix, false);
			}

			// A copy of the state, so changes made by the form do not reach the caller's state.
			var xObjectsGraphicsState = new PdfRenderingGraphicsState(graphicsState);
			xObjectsGraphicsState.DeleteLine = true;
			xObjectsGraphicsState.CTM = matrix;
			xObjectsGraphicsState.ReplacePath = TemplateDesigner.OpenNode(2416);

			var boundingBoxArray = contentStream[PdfNames.BBox] as PdfCosArray;

			if (boundingBoxArray != null)
			{
				var boundingBox = MethodType.OpenNode(boundingBoxArray);

				// A BBox exactly equal to [32768 32768 -32768 -32768] makes the form be skipped.
				if (boundingBox[0] == 32768 && boundingBox[1] == 32768 && boundingBox[2] == -32768 && boundingBox[3] == -32768)
				{
					return;
				}

				if (boundingBox.Length >= 4)
				{
					var box = new AddinQueue(boundingBox);

					// Without output-list mode, the bounding box goes through OrderMenuItem when
					// the blend mode is not Normal, when a soft mask is set, or when the form has
					// a transparency group.
					if (graphicsState.BlendMode != PdfBlendMode.Normal || graphicsState.ListEditor != null)
					{
						if (!_outputList)
						{
							DirectoryOptions.OrderMenuItem(matrix, boundingBox);
						}
					}

					var transparencyGroup = form.TransparencyGroup as PdfTransparencyGroup;

					if (transparencyGroup != null)
					{
						if (graphicsState.BlendMode == PdfBlendMode.Normal && graphicsState.ListEditor == null)
						{
							if (!_outputList)
							{
								DirectoryOptions.OrderMenuItem(matrix, boundingBox);
							}
						}

						// The group is registered before the save so the driver can set it up
						// ahead of the form's content.
						RegisterTransparencyGroup(boundingBox, xObjectsGraphicsState, transparencyGroup);
					}

					// Save, then clip to the BBox rectangle with the winding rule, then parse in a
					// child parser that shares this instance's buffers and is listed for Abort.
					rd_SaveState(xObjectsGraphicsState);

				    matrix = xObjectsGraphicsState.CTM;

                    rd_ClipPath(box, xObjectsGraphicsState, PdfFillMode.Winding, false);

					var xObjectsRenderer = new EmulatorInfo(xObjectsGraphicsState, _applicationContext, _number, _errors, _renderListWorkbuffer, _graphicPath, _layerRenderTarget, _spaceManager, _isRootContainer, _renderThreadCount);
					xObjectsRenderer.ConnectPartition = _errorHandling;
					xObjectsRenderer.generatorEnabled = _glyphFactory;
					xObjectsRenderer.Context = new PdfFormXObject(contentStream);
					xObjectsRenderer.RebuildTemplate = _imageDecoderContext;
					_graphicRenders.Add(xObjectsRenderer);
					RegisterEvents(xObjectsRenderer);

					try
					{
						xObjectsRenderer.ParseContent(contentStream.DecodedStream, true, false, processedFormXObjects);
					}
					catch (PdfInvalidPageContentException)
					{
						// Invalid content inside the form follows the page policy; other
						// exceptions propagate to the caller's handler.
						if (_errorHandling == PdfRenderingErrorHandling.None || _errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}

					xObjectsRenderer.HandleEndParsing();

					UnregisterEvents(xObjectsRenderer);

					var removed = _graphicRenders.Remove(xObjectsRenderer);
					// The restore comes after HandleEndParsing and after the handlers are
					// detached, so the driver sees the form's final drawing before its state is
					// popped.
					rd_RestoreState(xObjectsGraphicsState);

					if (transparencyGroup != null)
					{
						// The group is composited with the caller's state, not the form's copy.
						RenderTransparencyGroup(graphicsState, transparencyGroup);
					}
				}
			}

			var removed2 = processedFormXObjects.Remove(contentStream);
		}

	
		/// <summary>
		/// When a soft mask is present, the mask bounds are set up with PrintCommand. The mask form
		/// is then drawn with a cleaned state, and SortCommand closes it. EditFunction runs in
		/// every case.
		/// </summary>
		private void rd_ProcessSoftMask(PdfRenderingGraphicsState renderingGraphicsState)
		{
			if (renderingGraphicsState.ListEditor != null)
			{
				var bbox = renderingGraphicsState.ListEditor.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray;
				var boundingBox = MethodType.OpenNode(bbox);

				var matrix = new PdfMatrix(renderingGraphicsState.CTM);
				var saveCtm = renderingGraphicsState.CTM;

				if (renderingGraphicsState.ListEditor.Mask.Matrix != null)
				{
					matrix.Multiply(renderingGraphicsState.ListEditor.Mask.Matrix, false);
				}

				// Without output-list mode the bounds go through the mask matrix and then
				// _renderingMatrix. In output-list mode the CTM is swapped for the mask matrix
				// only during PrintCommand.
				if (!_outputList)
				{
					DirectoryOptions.OrderMenuItem(matrix, boundingBox);
					
					DirectoryOptions.OrderMenuItem(_renderingMatrix, boundingBox);
				}
				else
				{
					renderingGraphicsState.CTM = matrix;
				}

				_renderingDriver.PrintCommand(boundingBox, renderingGraphicsState);

				renderingGraphicsState.CTM = saveCtm;
				// The mask is drawn with no soft mask, Normal blend and alpha 1, so the mask is
				// not masked or faded by the state it defines.
				var initialGraphicsState = new PdfRenderingGraphicsState(renderingGraphicsState);
				initialGraphicsState.ListEditor = null;
				initialGraphicsState.BlendMode = PdfBlendMode.Normal;
				initialGraphicsState.FillAlpha = 1;
				initialGraphicsState.StrokeAlpha = 1;

				var transparencyGroup = renderingGraphicsState.ListEditor.Mask.TransparencyGroup;
				// TransparencyGroup is cleared while the mask renders, so RenderContentStream does
				// not register a group for it. It is then put back.
				renderingGraphicsState.ListEditor.Mask.TransparencyGroup = null;
				RenderContentStream(renderingGraphicsState.ListEditor.Mask.CosDictionary as PdfCosStream, initialGraphicsState, false, new HashSet<PdfCosDictionary>());
				renderingGraphicsState.ListEditor.Mask.TransparencyGroup = transparencyGroup;

				_renderingDriver.SortCommand(renderingGraphicsState);
			}

			_renderingDriver.EditFunction(renderingGraphicsState);
		}

		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState renderingGraphicsState)
		{
			_renderingDriver.SearchView(pattern, renderingGraphicsState);
		}

		private void EndPattern(GraphicPattern pattern)
		{
			_renderingDriver.AttachAspect(pattern);
		}

		/// <summary>
		/// Handles only PatternType 1 (the default when the key is missing); other types leave the
		/// state unchanged. PaintType 1 gives a colored tiling pattern and any other value an
		/// uncolored one. XStep and YStep default to 0 and Matrix defaults to identity.
		/// </summary>
		private void rd_RenderPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState renderingGraphicsState, bool isStroking, HashSet<PdfCosDictionary> processedFormXObjects)
		{
			var patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1);

			if (patternType == 1)
			{
				PdfTilingPattern tilingPattern = null;
				var paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

				if (paintType == 1)
				{
					tilingPattern = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					tilingPattern = new PdfUncoloredTilingPattern(1, 1);
				}

				tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

				var graphicPattern = new GraphicPattern();
				graphicPattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				graphicPattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

				var matrixValues = new double[] { 1, 0, 0, 1, 0, 0 };
				var matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;

				if (matrixArray != null)
				{
					matrixValues = MethodType.OpenNode(matrixArray);
				}

				graphicPattern.Matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);

				var patternGraphicsState = new PdfRenderingGraphicsState();
				patternGraphicsState.CTM = new PdfMatrix(graphicPattern.Matrix);

				var boundingBoxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;

				PdfPatternColorSpace patternColorSpace;
				double[] color;

				// The pattern cell is parsed only when BBox has four or more entries. It uses its
				// own state with CTM equal to the pattern matrix and the AllContent layer target,
				// between BeginPattern and EndPattern.
				if (boundingBoxArray != null)
				{
					var boundingBox = MethodType.OpenNode(boundingBoxArray);

					if (boundingBox.Length >= 4)
					{
						graphicPattern.Bbox = boundingBox;
						BeginPattern(graphicPattern, patternGraphicsState);

						var patternRenderer = new EmulatorInfo(patternGraphicsState, _applicationContext, _number, _errors, _renderListWorkbuffer, _graphicPath, PdfLayerRenderTarget.AllContent, _spaceManager, _isRootContainer, _renderThreadCount);
						patternRenderer.Context = tilingPattern.PatternContainer;
						patternRenderer.RebuildTemplate = _imageDecoderContext;
						patternRenderer.ConnectPartition = _errorHandling;
						RegisterEvents(patternRenderer);
						patternRenderer.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true, processedFormXObjects);
						UnregisterEvents(patternRenderer);

						EndPattern(graphicPattern);
					}
				}

				// The pattern is stored as the stroke or fill pattern, and the matching color and
				// color space are picked for the uncolored case.
				if (isStroking)
				{
					color = renderingGraphicsState.StrokeColor;
					renderingGraphicsState.StrokePattern = graphicPattern;
					patternColorSpace = renderingGraphicsState.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					color = renderingGraphicsState.FillColor;
					renderingGraphicsState.FillPattern = graphicPattern;
					patternColorSpace = renderingGraphicsState.FillColorSpace as PdfPatternColorSpace;
				}

				// For an uncolored pattern, the second entry of the pattern color space array,
				// matched against three looked-up names, selects RGB, CMYK or gray as the base.
				// Any other name leaves ArgbFill unset.
				if (paintType == 2)
				{
					PdfColorSpace baseColorSpace = null;
					var colorSpaceArray = patternColorSpace.CosObject as PdfCosArray;

					if (colorSpaceArray != null && colorSpaceArray.Length > 1)
					{
						if (colorSpaceArray[1] is PdfCosName)
						{
							var colorSpaceName = (colorSpaceArray[1] as PdfCosName).Value;

							if (colorSpaceName == TemplateDesigner.OpenNode(2443))
							{
								baseColorSpace = PdfRgbColorSpace.Instance;
							}
							else if (colorSpaceName == TemplateDesigner.OpenNode(2464))
							{
								baseColorSpace = PdfCmykColorSpace.Instance;
							}
							else if (colorSpaceName == TemplateDesigner.OpenNode(2487))
							{
								baseColorSpace = PdfGrayColorSpace.Instance;
							}

							if (baseColorSpace != null)
							{
								var rgb = new byte[3];
								baseColorSpace.ConvertToRgb(color, 0, rgb, 0);
								// -16777216 is 0xFF000000, an opaque alpha; for example rgb (255,
								// 128, 0) gives 0xFFFF8000, which is -32768 as an int.
								graphicPattern.ArgbFill = -16777216 + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
							}
						}
					}
				}
			}
		}

		
		/// <summary>
		/// Builds one path for the whole text run and paints it according to the text rendering
		/// mode. Runs whose font matches DriveHelper.outputList are drawn from glyph content
		/// streams instead.
		/// </summary>
		private void rd_RenderText(PdfRenderingGraphicsState renderingGraphicsState)
		{
			if (renderingGraphicsState.InsertBookmark.DisableOptions.NavigateRegistry.JoinCondition == DriveHelper.outputList)
			{
				RenderGlyphProcedures(renderingGraphicsState);
				return;
			}

			PdfMatrix glyphMatrix = null;
			_graphicPath.ExtractMethod();
			var pointsCount = 0;

			for (var i = 0; i < renderingGraphicsState.ReplaceTreeNode.Count; i++)
			{
				// Each glyph reuses AttachTemplate with its translation replaced by the glyph
				// position; [10 0 0 10 0 0] with a glyph at (72, 700) gives [10 0 0 10 72 700].
				glyphMatrix = new PdfMatrix(renderingGraphicsState.AttachTemplate);
				glyphMatrix.TX = renderingGraphicsState.ReplaceTreeNode[i].X;
				glyphMatrix.TY = renderingGraphicsState.ReplaceTreeNode[i].Y;

				if (renderingGraphicsState.ReplaceTreeNode[i].VectorGlyph != null)
				{
					for (var j = 0; j < renderingGraphicsState.ReplaceTreeNode[i].VectorGlyph.OpenNode.Count; j++)
					{
						_graphicPath.SplitTeltanex(glyphMatrix.TX, glyphMatrix.TY);
						// The point count before the outline is appended marks where the new
						// points begin, so NavigateRegistry transforms only this glyph's points.
						pointsCount = _graphicPath.PointsCount;
						_graphicPath.ExtractDisk(renderingGraphicsState.ReplaceTreeNode[i].VectorGlyph.OpenNode[j]);
						_graphicPath.NavigateRegistry(glyphMatrix, pointsCount);
						_graphicPath.EnableMenu();
					}
				}
			}

			_graphicPath.SortContext();

			// A clip path gathered by earlier Clip-mode runs is applied and cleared once a run
			// uses any other mode.
			if (renderingGraphicsState.TextRenderingMode != PdfTextRenderingMode.Clip)
			{
				if (renderingGraphicsState.FormatForm != null)
				{
					rd_ClipPath(renderingGraphicsState.FormatForm, renderingGraphicsState, PdfFillMode.Winding, false);
					renderingGraphicsState.FormatForm = null;
				}
			}

			if (_graphicPath.PointsCount > 0)
			{
				switch (renderingGraphicsState.TextRenderingMode)
				{
					case PdfTextRenderingMode.Fill:
						rd_FillPath(_graphicPath, renderingGraphicsState, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.Stroke:
						rd_StrokePath(_graphicPath, renderingGraphicsState, true);
						break;
					case PdfTextRenderingMode.FillStroke:
						rd_FillPath(_graphicPath, renderingGraphicsState, PdfFillMode.Winding, true);
						rd_StrokePath(_graphicPath, renderingGraphicsState, true);
						break;
					case PdfTextRenderingMode.FillClip:
						rd_FillPath(_graphicPath, renderingGraphicsState, PdfFillMode.Winding, true);
						rd_ClipPath(_graphicPath, renderingGraphicsState, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.StrokeClip:
						rd_StrokePath(_graphicPath, renderingGraphicsState, true);
						rd_ClipPath(_graphicPath, renderingGraphicsState, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.FillStrokeClip:
						rd_FillPath(_graphicPath, renderingGraphicsState, PdfFillMode.Winding, true);
						rd_StrokePath(_graphicPath, renderingGraphicsState, true);
						rd_ClipPath(_graphicPath, renderingGraphicsState, PdfFillMode.Winding, true);
						break;
					// Clip mode only gathers the path into FormatForm, appending to an existing
					// one or copying the current path, and draws nothing.
					case PdfTextRenderingMode.Clip:
						if (renderingGraphicsState.FormatForm != null)
						{
							renderingGraphicsState.FormatForm.ExtractDisk(_graphicPath);
						}
						else
						{
							renderingGraphicsState.FormatForm = new ExtensibleGraphicPath((GraphicPath)_graphicPath);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Draws each glyph by wrapping its content stream as a form XObject with the font matrix
		/// and a BBox sized from the glyph metrics. Glyphs without a stream are skipped.
		/// </summary>
		private void RenderGlyphProcedures(PdfRenderingGraphicsState renderingGraphicsState)
		{
			PdfMatrix glyphMatrix = null;
			var font = renderingGraphicsState.InsertBookmark.DisableOptions.NavigateRegistry as DiskManager;

			// A font without Resources is given the page's Resources, which changes the font
			// dictionary itself.
			if (renderingGraphicsState.FontDictionary[PdfNames.Resources] == null)
			{
				renderingGraphicsState.FontDictionary[PdfNames.Resources] = _page.CosDictionary[PdfNames.Resources];
			}

			var glyphGraphicsState = new PdfRenderingGraphicsState(renderingGraphicsState);
			// Stroke color and color space are set to the fill values, so strokes inside glyph
			// content use the text fill color.
			glyphGraphicsState.StrokeColor = renderingGraphicsState.FillColor;
			glyphGraphicsState.StrokeColorSpace = renderingGraphicsState.FillColorSpace;

			var glyphMetrics = new double[3];

			for (var i = 0; i < glyphGraphicsState.ReplaceTreeNode.Count; i++)
			{
				glyphMatrix = new PdfMatrix(glyphGraphicsState.AttachTemplate);
				glyphMatrix.TX = glyphGraphicsState.ReplaceTreeNode[i].X;
				glyphMatrix.TY = glyphGraphicsState.ReplaceTreeNode[i].Y;
				// The copy's CTM is reset from the run's CTM for each glyph and then multiplied by
				// the glyph matrix, so glyph offsets do not add up from one glyph to the next.
				glyphGraphicsState.CTM.UpdateFrom(renderingGraphicsState.CTM);
				glyphGraphicsState.CTM.Multiply(glyphMatrix);

				var fontMatrix = font.JoinServer;
				var glyphStream = font.EnablePlugin(glyphGraphicsState.ReplaceTreeNode[i].GlyphIndex);

				if (glyphStream != null)
				{
					var found = glyphGraphicsState.InsertBookmark.TestActivity(glyphGraphicsState.ReplaceTreeNode[i].GlyphIndex, glyphMetrics);

					// A metric of 0 becomes 10. The BBox spans ±10 times the metric, so 50 gives
					// [-500 -500 500 500] and 0 gives [-100 -100 100 100].
					if (glyphMetrics[2] == 0)
					{
						glyphMetrics[2] = 10;
					}

					glyphStream.Position = 0;
					var data = new byte[glyphStream.Length];
					var read = glyphStream.Read(data, 0, data.Length);

					var contentStream = new PdfCosStream();
					contentStream.Stream = data;

					var boundingBox = new PdfCosArray();
					boundingBox.Add(new PdfCosNumber(-glyphMetrics[2] * 10));
					boundingBox.Add(new PdfCosNumber(-glyphMetrics[2] * 10));
					boundingBox.Add(new PdfCosNumber(glyphMetrics[2] * 10));
					boundingBox.Add(new PdfCosNumber(glyphMetrics[2] * 10));
					contentStream[PdfNames.BBox] = boundingBox;

					var matrixArray = new PdfCosArray();
					matrixArray.Add(new PdfCosNumber(fontMatrix.M11));
					matrixArray.Add(new PdfCosNumber(fontMatrix.M12));
					matrixArray.Add(new PdfCosNumber(fontMatrix.M21));
					matrixArray.Add(new PdfCosNumber(fontMatrix.M22));
					matrixArray.Add(new PdfCosNumber(fontMatrix.TX));
					matrixArray.Add(new PdfCosNumber(fontMatrix.TY));
					contentStream[PdfNames.Matrix] = matrixArray;

					contentStream[PdfNames.Resources] = glyphGraphicsState.FontDictionary[PdfNames.Resources];

					// Each glyph gets its own empty form set, so the same glyph stream can be
					// drawn again later in the run.
					RenderContentStream(contentStream, glyphGraphicsState, true, new HashSet<PdfCosDictionary>());
				}
			}
		}

		/// <summary>
		/// Transforms a copy of the bounds by _renderingMatrix and gives the driver both the
		/// original and the transformed box; the caller's array is left unchanged.
		/// </summary>
		private void RegisterTransparencyGroup(double[] boundingBox, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
		{
			var transparencyBbox = new double[boundingBox.Length];
			Array.Copy(boundingBox, transparencyBbox, boundingBox.Length);

			DirectoryOptions.OrderMenuItem(_renderingMatrix, transparencyBbox);
			_renderingDriver.RegisterTreeNode(boundingBox, transparencyBbox, graphicsState, transparencyGroup);
		}

		/// <summary>
		/// Completes a group registered earlier by RegisterTransparencyGroup, once the form content
		/// has been drawn.
		/// </summary>
		private void RenderTransparencyGroup(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
		{
			_renderingDriver.NavigateDrive(graphicsState, transparencyGroup);
		}
	}
}
