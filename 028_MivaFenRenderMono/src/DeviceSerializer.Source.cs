/*
 * Turns one PDF page, or one annotation, into drawing calls on a ToolbarToken target.
 * HideDockingPane or the public BuildEditor first builds _renderTransform from the page box or
 * annotation Rect and the page rotation. Setup or CheckResource then copies settings into fields
 * and parses content with TreeNodeSet parsers, whose events Associate wires to the private
 * handlers. Those handlers forward path, image, shading, soft mask, pattern and text work to
 * _layerRenderTarget. Nested form streams, Type 3 glyphs and tiling patterns are parsed by further
 * TreeNodeSet instances wired to the same handlers, so every level shares these fields.
 * BuildDatabase sets _isEngineFinished and stops every parser held in _pluginOptions, and the
 * loops check that flag to end early.
 */
using System;
using System.Collections.Generic;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Holds per-render state for one page. An entry point (HideDockingPane or the public
	/// BuildEditor) must run before any event handler fires, because the handlers dereference
	/// _layerRenderTarget and _renderTransform.
	/// </summary>
	internal class DeviceSerializer
	{
		/// <summary>
		/// Size in bytes of the work buffer allocated when the settings supply none.
		/// </summary>
		private const int WorkBufferSize = 1048576;

		/// <summary>
		/// A single path object is shared by RenderText, which rebuilds glyph outlines in it on
		/// each text call, and by every nested parser created in RenderPdfCosStream and SetPattern.
		/// </summary>
		private ExtensibleGraphicPath _parsingGraphicPath;
		/// <summary>
		/// Computed in Setup or CheckResource and handed to every TreeNodeSet created afterwards.
		/// </summary>
		private bool _isMono;
		private int _numThreads;
		/// <summary>
		/// The same array is passed to every TreeNodeSet this instance creates, so all nesting
		/// levels work in one buffer.
		/// </summary>
		private byte[] _renderListWorkBuffer;
		/// <summary>
		/// Decides whether bounding boxes go through ToolbarSet.DisposeOptions in
		/// RenderPdfCosStream and ApplySoftMask, or whether ApplySoftMask sets the CTM instead.
		/// </summary>
		private bool _textEnabled;
		private PdfPage _page;
		/// <summary>
		/// Echoed by FindStub and written into every PdfRenderingError this class records.
		/// </summary>
		private int _resultPixelFormat;
		/// <summary>
		/// Shared with the caller. Handlers and nested parsers append to it, and nothing here
		/// clears it.
		/// </summary>
		private List<PdfRenderingError> _errors;
		private PdfRenderingErrorHandling _templateProvider;
		private PdfMatrix _renderTransform;
		private ToolbarToken _layerRenderTarget;
		/// <summary>
		/// Parsers that are currently running, so BuildDatabase can stop them. Each one is added
		/// just before ParseContent and removed after it.
		/// </summary>
		private List<TreeNodeSet> _pluginOptions;
		private PdfImageDecoderContext _decoderContext;
		private PdfFontSubstitution _callback;
		private Dictionary<long, object> _renderingThreadSettings;
		private PdfLayerRenderTarget _viewTarget;
		private PdfCosDictionary _viewState;
		/// <summary>
		/// Starts false and is set to true only by BuildDatabase. Nothing resets it, so once
		/// rendering is cancelled the instance draws nothing more.
		/// </summary>
		private bool _isEngineFinished;

		/// <summary>
		/// Reuses the work buffer and parsing path from settings.InternalContext when they are
		/// present, and otherwise allocates new ones.
		/// </summary>
		internal DeviceSerializer(PdfPage page, int pixelFormat, PdfRendererSettings settings, List<PdfRenderingError> errors)
		{
			_page = page;
			_pluginOptions = new List<TreeNodeSet>();
			_isEngineFinished = false;
			_textEnabled = false;
			_resultPixelFormat = pixelFormat;
			_errors = errors;
			
			if (settings.InternalContext.RenderListWorkbuffer != null)
			{
				_renderListWorkBuffer = settings.InternalContext.RenderListWorkbuffer;
			}
			else
			{
				_renderListWorkBuffer = new byte[WorkBufferSize];
			}

			if (settings.InternalContext.ParsingGraphicPath != null)
			{
				_parsingGraphicPath = settings.InternalContext.ParsingGraphicPath;
				// A reused path has CheckMenu called on it before this instance works with it. A
				// new path does not.
				_parsingGraphicPath.CheckMenu();
			}
			else
			{
				_parsingGraphicPath = new ExtensibleGraphicPath();
			}
		}

		/// <summary>
		/// Returns the pixel format passed to the constructor, unchanged.
		/// </summary>
		internal int FindStub
		{
			get { return _resultPixelFormat; }
		}

		/// <summary>
		/// Page entry point. It computes _renderTransform from the crop box (or the media box when
		/// there is none) and the page rotation, then runs Setup unless rendering was already
		/// cancelled.
		/// </summary>
		internal void HideDockingPane(PdfTileRenderer target, ToolbarToken layerRenderTarget, double width, double height, PdfRendererSettings settings, Dictionary<string, string> a2pSettings)
		{
			PdfStandardRectangle bounds = _page.CropBox;
			if (bounds == null)
			{
				bounds = _page.MediaBox;
			}

			BoundingBox baseBounds = new BoundingBox(bounds.LLX, bounds.LLY, bounds.URX, bounds.URY);
			// Rebuilding the rectangle gives a new instance, so the later steps do not work on the
			// page's own CropBox or MediaBox object.
			bounds = new PdfStandardRectangle(baseBounds.X1, baseBounds.Y1, baseBounds.X2, baseBounds.Y2);
			
			_renderTransform = new PdfMatrix();
			double scaleX = 1;
			double scaleY = 1;
			// The translation moves the box corner (LLX, URY) to the origin, and the (1, -1) scale
			// flips y. For box 0 0 612 792, read with the translation first, (0, 792) maps to (0,
			// 0) and (0, 0) maps to (0, 792), so y grows downward from the top edge. Rotation is
			// applied last.
			_renderTransform.Translate(-bounds.LLX, -bounds.URY);
			_renderTransform.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			_renderTransform.Multiply(PdfMatrix.RotatedMatrix(_page.Rotation), true);

			// If either key is present, the surface bounds are moved to the origin with their
			// width and height kept. When a tile renderer is given, its GetRenderingMatrix result
			// replaces the matrix just built.
			if (a2pSettings.ContainsKey(StubType.CleanVector(1828)) || a2pSettings.ContainsKey(StubType.CleanVector(28584)))
			{
				_textEnabled = true;

				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}
				
				if (target != null)
				{
					_renderTransform = target.GraphicRenderer.GetRenderingMatrix(bounds.LLX, bounds.LLY, bounds.URX, bounds.URY, _page.Rotation);
				}
			}

			if (!_isEngineFinished)
			{
				_layerRenderTarget = layerRenderTarget;

				// Setup sets _textEnabled again from the first key only. A flag set here through
				// the second key therefore only affects the transform choice and the surface
				// bounds.
				Setup(layerRenderTarget, width, height, settings, a2pSettings);
			}
		}

		/// <summary>
		/// Annotation entry point. It builds _renderTransform from the annotation Rect and then
		/// draws through CheckResource. Without a Rect array nothing is drawn.
		/// </summary>
		internal void BuildEditor(PdfAnnotation annotation, ToolbarToken layerRenderTarget, double width, double height, PdfRendererSettings settings, Dictionary<string, string> showOnly, int imagePosition)
		{
			_layerRenderTarget = layerRenderTarget;
			
			PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if (rect != null)
			{
				double annotWidth = 0;
				// annotWidth is the vertical extent |rect[3] - rect[1]|. For Rect [10 20 110 70]
				// it is 50. With fewer than four elements it stays 0.
				if (rect.Length > 3)
				{
					annotWidth = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
				}

				_renderTransform = new PdfMatrix();
				double scaleX = 1;
				double scaleY = 1;
				_renderTransform.Translate(0, -annotWidth);
				_renderTransform.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				_renderTransform.Multiply(PdfMatrix.RotatedMatrix(_page.Rotation), true);

				// Same key test and surface reset as in HideDockingPane, but no tile renderer
				// matrix is used here.
				if (showOnly.ContainsKey(StubType.CleanVector(1828)) || showOnly.ContainsKey(StubType.CleanVector(28584)))
				{
					_textEnabled = true;

					if (settings.RenderingSurface != null)
					{
						settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}

				CheckResource(annotation, layerRenderTarget, width, height, settings, showOnly, imagePosition);
			}
		}

		/// <summary>
		/// Cancels rendering. The flag makes the loops in Setup, and the checks in HideDockingPane
		/// and CheckResource, return early. Stop is sent to each parser that is parsing at this
		/// moment.
		/// </summary>
		internal void BuildDatabase()
		{
			_isEngineFinished = true;

			for (int i = 0; i < _pluginOptions.Count; i++)
			{
				_pluginOptions[i].Stop();
			}
		}

		/// <summary>
		/// Parses the page content, then draws the visible annotations. It finishes with
		/// target.QuoteEditor and applies the ErrorHandling policy to any failure.
		/// </summary>
		private void Setup(ToolbarToken target, double width, double height, PdfRendererSettings settings, Dictionary<string, string> a2pSettings)
		{
			_viewTarget = settings.LayerRenderTarget;
			_viewState = settings.SplitView;
			_callback = settings.FontSubstitution;
			_renderingThreadSettings = settings.GlobalCache;

			// Only the presence of a key matters; its value is never read.
			_textEnabled = a2pSettings.ContainsKey(StubType.CleanVector(1828));

			_templateProvider = settings.ErrorHandling;

			PdfStandardRectangle bounds = _page.CropBox;
			if (bounds == null)
			{
				bounds = _page.MediaBox;
			}
			
			// Each decoder flag is true exactly when its key is present in a2pSettings. The
			// context is shared by the page parser and by every nested parser.
			_decoderContext = new PdfImageDecoderContext();
			_decoderContext.DecodeForRendering = a2pSettings.ContainsKey(StubType.CleanVector(28609));
			_decoderContext.DecodeForNextGenEngine = a2pSettings.ContainsKey(StubType.CleanVector(1828));
			_decoderContext.DecodeForNextGenNativeEngine = a2pSettings.ContainsKey(StubType.CleanVector(28642));
			_decoderContext.DecodeToBgra = a2pSettings.ContainsKey(StubType.CleanVector(28679));
			_decoderContext.AlignStrideTo4Bytes = a2pSettings.ContainsKey(StubType.CleanVector(28704));
			_decoderContext.Force32BitImages = a2pSettings.ContainsKey(StubType.CleanVector(28743));

			// When Contents is an array, the decoded streams are copied one after another into a
			// single new stream, so the page is parsed in one pass. Elements that are not
			// PdfCosStream are skipped.
			PdfCosArray pdfContent = _page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream compositePageStream = null;
			
			if (pdfContent != null)
			{
				compositePageStream = new PdfBlockStream();
				compositePageStream.WriteByte(113);

				compositePageStream.WriteByte(0x0A);

				for (int i = 0; i < pdfContent.Length; i++)
				{
					// Checked for each element, so a cancellation made while the streams are being
					// joined returns before anything is parsed.
					if (_isEngineFinished)
					{
						return;
					}

					PdfCosStream pdfStream = pdfContent[i] as PdfCosStream;
					if (pdfStream != null)
					{
						pdfStream.DecodedStream.WriteTo(compositePageStream);
						compositePageStream.WriteByte(32);
					}
				}

				compositePageStream.WriteByte(81);

				compositePageStream.WriteByte(0x0A);
				
				PdfPageRenderer.NavigateControl(compositePageStream, bounds);
			}
			else
			{
				// When Contents is a single stream, its DecodedStream is used directly and gets a
				// byte appended. When Contents is missing or of another type, no page content is
				// parsed, but annotations are still drawn.
				PdfCosStream singlePageStream = _page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (singlePageStream != null)
				{
					compositePageStream = singlePageStream.DecodedStream;
					compositePageStream.WriteByte(0x0A);

					PdfPageRenderer.NavigateControl(compositePageStream, bounds);
				}
			}

			if (_isEngineFinished)
			{
				return;
			}

			// Mono mode is on for a viewer context, for any non-zero thread count, or when the
			// target is a TreeNodeProvider.
			_isMono = settings.IsViewerContext || settings.RenderThreadCount > 0 || target is TreeNodeProvider;
			_numThreads = settings.RenderThreadCount;
			// A count of 0 becomes 1. The resulting value goes to every TreeNodeSet created later.
			if (_numThreads == 0)
			{
				_numThreads = 1;
			}

			try
			{
				TreeNodeSet backgroundRenderer = new TreeNodeSet(_renderingThreadSettings, _resultPixelFormat, _errors, _renderListWorkBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.SplitView, _isMono, _numThreads);

				if (compositePageStream != null)
				{
					// The stream was just written to, so its position has to return to the start
					// before parsing.
					compositePageStream.Position = 0;

					backgroundRenderer.rootOptions = _callback;
					backgroundRenderer.RemoveXmlFile = _decoderContext;
					backgroundRenderer.Context = _page;
					backgroundRenderer.Enable = _templateProvider;

					// Registering the parser lets BuildDatabase stop it while ParseContent runs.
					// The handlers are attached only for the duration of this parse.
					_pluginOptions.Add(backgroundRenderer);
						
					Associate(backgroundRenderer);
					backgroundRenderer.ParseContent(compositePageStream, true, true);
					Deassociate(backgroundRenderer);
						
					_pluginOptions.Remove(backgroundRenderer);
				}

				// The caller's three render flags are saved, forced to true while annotations are
				// drawn, and restored in the finally block, even after the early return on
				// cancellation or after an exception.
				bool renderText = settings.RenderText;
				bool renderImages = settings.RenderImages;
				bool renderGraphics = settings.RenderGraphics;

				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;

				try
				{
				// Annotations are drawn only when InternalContext.Data is null.
				if (settings.InternalContext.Data == null)
				{
					for (int k = 0; k < _page.Annotations.Count; k++)
					{
						if (_isEngineFinished)
						{
							return;
						}

						bool show = true;
						// An annotation with an OC dictionary is shown only if the page parser's
						// SearchTextFile accepts it for the current layer target. An annotation
						// without one is always shown.
						PdfCosDictionary ocDictionary = _page.Annotations[k].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (ocDictionary != null)
						{
							show = backgroundRenderer.SearchTextFile(ocDictionary, settings.LayerRenderTarget);
						}

						if (show)
						{
							// Widgets are skipped when their visibility is ViewOnly or when form
							// fields are turned off. Other annotations are skipped when
							// annotations are turned off or when they are flagged hidden or
							// invisible.
							if (_page.Annotations[k].Type == PdfAnnotationType.Widget)
							{
								if ((_page.Annotations[k] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.ViewOnly)
								{
									continue;
								}

								if (!(settings.RenderFormFields))
								{
									continue;
								}
							}
							else
							{
								if (!(settings.RenderAnnotations))
								{
									continue;
								}

								if ((_page.Annotations[k].Hidden) ||
									(_page.Annotations[k].Invisible))
								{
									continue;
								}
							}

							// Passing -1 makes a check box use its own Checked state, and places
							// the appearance at the Rect corner.
							BuildEditor(_page.Annotations[k], -1);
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

				// Called only after the page content and all annotations have been handled without
				// an exception escaping.
				target.QuoteEditor();
			}
			catch (PdfInvalidPageContentException)
			{
				// A page content error is rethrown under both IgnoreAnyErrors and
				// ThrowExceptionForAnyErrors. Under any other policy it is swallowed and nothing
				// is recorded.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.IgnoreAnyErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				// A data error is rethrown only under ThrowExceptionForAnyErrors. Otherwise it is
				// dropped without being recorded.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception ex)
			{
				// Any other exception is rethrown under ThrowExceptionForAnyErrors. Otherwise it
				// is recorded as a GenericError carrying the pixel format and the exception
				// message, and rendering of this page ends there.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				PdfRenderingError error = new PdfRenderingError(_resultPixelFormat, PdfRenderingErrorType.GenericError, ex.Message);
				_errors.Add(error);
			}
		}

		/// <summary>
		/// Annotation counterpart of Setup. It copies the same settings into fields but parses no
		/// page content, then draws the single annotation with the caller's imagePosition. It
		/// applies the same error policy as Setup.
		/// </summary>
		internal void CheckResource(PdfAnnotation pdfAnnotation, ToolbarToken target, double width, double height, PdfRendererSettings settings, Dictionary<string, string> a2pSettings, int imagePosition)
        {
            _viewTarget = settings.LayerRenderTarget;
            _viewState = settings.SplitView;
            _callback = settings.FontSubstitution;
            _renderingThreadSettings = settings.GlobalCache;

            _textEnabled = a2pSettings.ContainsKey(StubType.CleanVector(1828));

            _templateProvider = settings.ErrorHandling;

            _decoderContext = new PdfImageDecoderContext();
            _decoderContext.DecodeForRendering = a2pSettings.ContainsKey(StubType.CleanVector(28609));
            _decoderContext.DecodeForNextGenEngine = a2pSettings.ContainsKey(StubType.CleanVector(1828));
            _decoderContext.DecodeForNextGenNativeEngine = a2pSettings.ContainsKey(StubType.CleanVector(28642));
            _decoderContext.DecodeToBgra = a2pSettings.ContainsKey(StubType.CleanVector(28679));
            _decoderContext.AlignStrideTo4Bytes = a2pSettings.ContainsKey(StubType.CleanVector(28704));
            _decoderContext.Force32BitImages = a2pSettings.ContainsKey(StubType.CleanVector(28743));

            if (_isEngineFinished)
            {
                return;
            }
			
			_isMono = settings.IsViewerContext || settings.RenderThreadCount > 0 || target is TreeNodeProvider;
            _numThreads = settings.RenderThreadCount;
            if (_numThreads == 0)
            {
                _numThreads = 1;
            }

            try
            {
                new TreeNodeSet(_renderingThreadSettings, _resultPixelFormat, _errors, _renderListWorkBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.SplitView, _isMono, _numThreads);

                // Uses the imagePosition passed in, not -1. For a check box, 1 selects the checked
                // appearance and any other value except -1 selects the unchecked one. The CTM
                // translation also differs from the -1 case.
                BuildEditor(pdfAnnotation, imagePosition);
                
                target.QuoteEditor();
            }
            catch (PdfInvalidPageContentException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.IgnoreAnyErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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

                PdfRenderingError error = new PdfRenderingError(_resultPixelFormat, PdfRenderingErrorType.GenericError, ex.Message);
                _errors.Add(error);
            }
        }

		/// <summary>
		/// Picks the annotation's normal appearance stream, then maps its BBox onto the annotation
		/// Rect and renders it as a form.
		/// </summary>
		private void BuildEditor(PdfAnnotation pdfAnnotation, int imagePosition)
		{
			PdfCosStream streamToRender = null;

			PdfCheckWidget checkWidget = pdfAnnotation as PdfCheckWidget;
			if (checkWidget != null)
			{
				// With -1 the widget's Checked state decides. Otherwise only 1 means checked. For
				// example, 0 selects UncheckedStateNormalAppearance.
				PdfAnnotationAppearance appearance = (imagePosition == -1 ? checkWidget.Checked : imagePosition == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
				if (appearance != null)
				{
					streamToRender = appearance.CosDictionary as PdfCosStream;
				}
			}
			else
			{
                if (pdfAnnotation.NormalAppearance != null)
                {
                    streamToRender = pdfAnnotation.NormalAppearance.CosDictionary as PdfCosStream;
                }
			}
			
			// Only annotations that are not check boxes get an appearance generated, and only when
			// their visual rectangle has a positive width and height. A check box with no matching
			// appearance draws nothing.
			if (streamToRender == null && !(checkWidget != null))
			{
				if (pdfAnnotation.VisualRectangle != null)
				{
					PdfVisualRectangle visualRectangle = pdfAnnotation.VisualRectangle;
					if (visualRectangle.Width > 0 && visualRectangle.Height > 0)
					{
						pdfAnnotation.CreateAppearance(true);
						if (pdfAnnotation.NormalAppearance != null)
						{
							streamToRender = pdfAnnotation.NormalAppearance.CosDictionary as PdfCosStream;
						}
					}
				}
			}

			if (streamToRender != null)
			{
				PdfCosArray rect = pdfAnnotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (rect != null)
				{
                    double llx;
                    double lly;
                    double urx;
                    double ury;
                    // ReadBox orders the corners, so rectWidth and rectHeight are never negative.
                    ReadBox(rect, out llx, out lly, out urx, out ury);

					double rectWidth = urx - llx;
					double rectHeight = ury - lly;

					PdfCosArray bbox = streamToRender[PdfNames.BBox] as PdfCosArray;
					// Rendering is skipped when the appearance has no BBox, or when the Rect has
					// zero width or height, or when either size is 65535 or more.
					if (bbox != null && rectWidth != 0 && rectHeight != 0 && rectWidth < 65535 && rectHeight < 65535)
					{
						double[] box = new double[4];
						ReadBox(bbox, out box[0], out box[1], out box[2], out box[3]);

						PdfCosArray matrix = streamToRender[PdfNames.Matrix] as PdfCosArray;
						// The box is passed to ToolbarSet.DisposeOptions with the appearance
						// Matrix, or with a new PdfMatrix when there is none, before the scale
						// factors are taken from it.
						ToolbarSet.DisposeOptions(matrix != null ? ToolbarSet.ExitAssembly(matrix) : new PdfMatrix(), box);

						// The scale maps the box onto the Rect. For Rect 100 200 300 250 (200 by
						// 50) and box 0 0 100 25, mult and sY are both 2. A box of zero width or
						// height gives a scale of 0 instead of a division by zero.
						double mult = box[2] == box[0] ? 0 : rectWidth / (box[2] - box[0]);
						double sY = box[3] == box[1] ? 0 : rectHeight / (box[3] - box[1]);

						double transX = -(box[0] * mult);
						double transY = -(box[1] * sY);

						// With -1 the box origin lands on the Rect's lower-left corner. In the
						// example above transX is 100 - 0*2 = 100 and transY is 200. Otherwise
						// only the box's own offset is cancelled, giving 0 and 0.
						if (imagePosition == -1)
						{
							transX = llx - box[0]*mult;
							transY = lly - box[1]*sY;
						}

						PdfRenderingGraphicsState graphicState = new PdfRenderingGraphicsState();
						graphicState.CTM = new PdfMatrix(mult, 0, 0, sY, transX, transY);

						RenderPdfCosStream(streamToRender, graphicState, false);
					}
				}
			}
		}

		/// <summary>
		/// Reads the first four numbers of a box array and swaps them as needed so that leftX &lt;=
		/// rightX and bottomY &lt;= topY. For example, [300 250 100 200] yields 100, 200, 300, 250.
		/// </summary>
		private void ReadBox(PdfCosArray pdfArray, out double leftX, out double bottomY, out double rightX, out double topY)
        {
            leftX = pdfArray.GetElementAsNumber(0);
            bottomY = pdfArray.GetElementAsNumber(1);
            rightX = pdfArray.GetElementAsNumber(2);
            topY = pdfArray.GetElementAsNumber(3);

            if (rightX < leftX)
            {
                double tmp = rightX;
                rightX = leftX;
                leftX = tmp;
            }

            if (topY < bottomY)
            {
                double tmp = topY;
                topY = bottomY;
                bottomY = tmp;
            }
        }


		/// <summary>
		/// Subscribes the 14 handlers of this class to a parser's events. Deassociate has to remove
		/// the same 14, and calling Associate twice on one parser would make each handler run
		/// twice.
		/// </summary>
		private void Associate(TreeNodeSet backgroundRenderer)
		{
			backgroundRenderer.sessionMap += SaveState;
			backgroundRenderer.filterMap += RestoreState;
			backgroundRenderer.outputPosition += ConcatMatrix;
			backgroundRenderer.firstFilter += StrokePath;
			backgroundRenderer.nextNode += FillPath;
			backgroundRenderer.cancelDisposed += FillStrokePath;
			backgroundRenderer.generatorAvailable += ClipPath;
			backgroundRenderer.propStoreID += RenderGraphicShading;
			backgroundRenderer.previousPath += ApplySoftMask;
			backgroundRenderer.containerInstance += RenderGraphicImage;
			backgroundRenderer.lineLength += HandleGraphicImage;
			backgroundRenderer.firstKeywords += RenderPdfCosStream;
			backgroundRenderer.nodeToken += SetPattern;
			backgroundRenderer.addressAvailable += RenderText;
		}

		private void Deassociate(TreeNodeSet backgroundRenderer)
		{
			backgroundRenderer.sessionMap -= SaveState;
			backgroundRenderer.filterMap -= RestoreState;
			backgroundRenderer.outputPosition -= ConcatMatrix;
			backgroundRenderer.firstFilter -= StrokePath;
			backgroundRenderer.nextNode -= FillPath;
			backgroundRenderer.cancelDisposed -= FillStrokePath;
			backgroundRenderer.generatorAvailable -= ClipPath;
			backgroundRenderer.propStoreID -= RenderGraphicShading;
			backgroundRenderer.previousPath -= ApplySoftMask;
			backgroundRenderer.containerInstance -= RenderGraphicImage;
			backgroundRenderer.lineLength -= HandleGraphicImage;
			backgroundRenderer.firstKeywords -= RenderPdfCosStream;
			backgroundRenderer.nodeToken -= SetPattern;
			backgroundRenderer.addressAvailable -= RenderText;
		}

		/// <summary>
		/// Forwards to the target's CheckSymbol. StrokePath and FillPath use the same call to open
		/// a state level around pattern drawing.
		/// </summary>
		private void SaveState(PdfRenderingGraphicsState state)
		{
			_layerRenderTarget.CheckSymbol(state);
		}

		/// <summary>
		/// Forwards to the target's SelectClient, which pairs with the CheckSymbol call in
		/// SaveState.
		/// </summary>
		private void RestoreState(PdfRenderingGraphicsState state)
		{
			_layerRenderTarget.SelectClient(state);
		}

		private void ConcatMatrix(PdfRenderingGraphicsState state)
		{
			_layerRenderTarget.NavigateControl(state);
		}
		
		/// <summary>
		/// Draws nothing when there is no stroke color space. A pattern with a shading is drawn
		/// through the target's CheckMenu. A pattern without one is drawn through HideDockingPane
		/// with _renderTransform. Both are bracketed by CheckSymbol and SelectClient, with
		/// ClipDepth lowered by one before the restore. A pattern color space whose StrokePattern
		/// is null falls through to a plain stroke with ClearNetwork.
		/// </summary>
		private void StrokePath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState graphicState, bool close)
		{
			if (graphicState.StrokeColorSpace != null)
			{
				if (graphicState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (graphicState.StrokePattern != null)
					{
						if (graphicState.StrokePattern.Shading != null)
						{
							_layerRenderTarget.CheckSymbol(graphicState);
							_layerRenderTarget.RegisterQueue(graphicPath, graphicState);
							_layerRenderTarget.CheckMenu(graphicState.StrokePattern.Shading, graphicState, false, true);
							graphicState.ClipDepth--;
							_layerRenderTarget.SelectClient(graphicState);
							return;
						}

						_layerRenderTarget.CheckSymbol(graphicState);
						_layerRenderTarget.RegisterQueue(graphicPath, graphicState);
						_layerRenderTarget.HideDockingPane(graphicPath, graphicState, _renderTransform, true);
						graphicState.ClipDepth--;
						_layerRenderTarget.SelectClient(graphicState);
						return;
					}
				}

				_layerRenderTarget.ClearNetwork(graphicPath, graphicState, close);
			}
		}
		
		/// <summary>
		/// Same scheme as StrokePath, with one difference: a pattern color space whose FillPattern
		/// is null goes to the plain fill (DeployToolbox). The shading branch passes close and
		/// false to CheckMenu, where StrokePath passes false and true.
		/// </summary>
		private void FillPath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState graphicState, PdfFillMode rule, bool close)
		{
			if (graphicState.FillColorSpace != null)
			{
				if (graphicState.FillColorSpace.Type == PdfColorSpaceType.Pattern && graphicState.FillPattern != null)
				{
					if (graphicState.FillPattern.Shading != null)
					{
						_layerRenderTarget.CheckSymbol(graphicState);
						_layerRenderTarget.ShowEmulator(graphicPath, graphicState, rule, close);
						_layerRenderTarget.CheckMenu(graphicState.FillPattern.Shading, graphicState, close, false);
						graphicState.ClipDepth--;
						_layerRenderTarget.SelectClient(graphicState);
					}
					else
					{
						_layerRenderTarget.CheckSymbol(graphicState);
						_layerRenderTarget.ShowEmulator(graphicPath, graphicState, rule, close);
						_layerRenderTarget.HideDockingPane(graphicPath, graphicState, _renderTransform, close);
						graphicState.ClipDepth--;
						_layerRenderTarget.SelectClient(graphicState);
					}
				}
				else
				{
					_layerRenderTarget.DeployToolbox(graphicPath, graphicState, rule, close);
				}
			}
		}

		/// <summary>
		/// Fills, then strokes, with the same path. Each call can skip on its own when its color
		/// space is null.
		/// </summary>
		private void FillStrokePath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState graphicState, PdfFillMode rule, bool close)
		{
			FillPath(graphicPath, graphicState, rule, close);
			double oldMiterLimit = graphicState.MiterLimit;
			// When the line width is 0, the miter limit is set to 0 for the stroke only and
			// restored afterwards, so the state the parser keeps is unchanged.
			if (graphicState.LineWidth == 0)
			{
				graphicState.MiterLimit = 0;
			}
			StrokePath(graphicPath, graphicState, close);
			if (graphicState.LineWidth == 0)
			{
				graphicState.MiterLimit = oldMiterLimit;
			}
		}

		/// <summary>
		/// CheckSymbol is called on the path itself before it is handed to ShowEmulator. This
		/// method serves the parser's clip event and is also called directly for form boxes and
		/// text clips.
		/// </summary>
		private void ClipPath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState graphicState, PdfFillMode rule, bool close)
		{
			graphicPath.CheckSymbol();
			_layerRenderTarget.ShowEmulator(graphicPath, graphicState, rule, close);
		}

		private void RenderGraphicShading(GraphicShading callback, PdfRenderingGraphicsState graphicState)
		{
			_layerRenderTarget.CheckMenu(callback, graphicState, true, false);
		}

		private void RenderGraphicImage(GraphicImage image, PdfRenderingGraphicsState graphicState)
		{
			_layerRenderTarget.HideClient(image, graphicState);
		}
		
		private void HandleGraphicImage(GraphicImage image, PdfRenderingGraphicsState graphicState)
		{
			_layerRenderTarget.OrderContext(image, graphicState);
		}

		/// <summary>
		/// Renders a form-like stream inside a clip to its BBox. It is called for form XObjects
		/// through the parser event, and directly for annotation appearances, Type 3 glyphs and
		/// soft masks. Nested forms re-enter it through the new parser's events.
		/// </summary>
		private void RenderPdfCosStream(PdfCosStream stream, PdfRenderingGraphicsState graphicState, bool runLevel)
		{
			// The effective matrix is the incoming CTM combined with the form's own Matrix. The
			// caller's state is copied into tempGraphicState, so its CTM is left as it was.
			PdfMatrix matrix = new PdfMatrix(graphicState.CTM);
			PdfFormXObject formXObject = new PdfFormXObject(stream);

			PdfMatrix streamMatrix = formXObject.Matrix;
			if (streamMatrix != null)
			{
				matrix.Multiply(streamMatrix, false);
			}

			PdfRenderingGraphicsState tempGraphicState = new PdfRenderingGraphicsState(graphicState);
			tempGraphicState.HideTextFile = true;
			tempGraphicState.CTM = matrix;
			tempGraphicState.PrintBookmark = StubType.CleanVector(28776);
			
			PdfCosArray bboxArray = stream[PdfNames.BBox] as PdfCosArray;
			if (bboxArray != null)
			{
				double[] bbox = Plugin.CleanVector(bboxArray);
				
				// A BBox of exactly [32768 32768 -32768 -32768] makes this method return with
				// nothing drawn. A BBox with fewer than four numbers also draws nothing.
				if (bbox.Length >= 4 && bbox[0]==32768 && bbox[1]==32768 && bbox[2]==-32768 && bbox[3]==-32768)
				{
					return;
				}

				if (bbox.Length >= 4)
				{
					ExtensibleGraphicPath clipPath = new ImageSite(bbox); 

					// With a non-default blend mode or a soft mask, and text mode off, the bbox
					// goes through ToolbarSet.DisposeOptions with the form matrix. That happens
					// before the transparency group code below sees it.
					if (graphicState.BlendMode != PdfBlendMode.Default || graphicState.ViewTextFile != null)
					{
						if (!_textEnabled)
						{
							ToolbarSet.DisposeOptions(matrix, bbox);
						}
					}
					
					PdfTransparencyGroup transparencyGroup = formXObject.TransparencyGroup as PdfTransparencyGroup;
					if (transparencyGroup != null)
					{
						if (graphicState.BlendMode == PdfBlendMode.Default && !(_textEnabled))
						{
							ToolbarSet.DisposeOptions(matrix, bbox);
						}

						// The group opens before the state save and clip and closes after the
						// restore, so group begin and end wrap the whole clipped form.
						BeginTransparencyGroup(bbox, tempGraphicState, transparencyGroup);
					}
					
					SaveState(tempGraphicState);
					ClipPath(clipPath, tempGraphicState, PdfFillMode.NonZeroWindingNumber, false);
					TreeNodeSet backgroundRenderer = new TreeNodeSet(tempGraphicState, _renderingThreadSettings, _resultPixelFormat, _errors, _renderListWorkBuffer, _parsingGraphicPath, _viewTarget, _viewState, _isMono, _numThreads);
					backgroundRenderer.Enable = _templateProvider;
					backgroundRenderer.rootOptions = _callback;
					backgroundRenderer.Context = new PdfFormXObject(stream);
					backgroundRenderer.RemoveXmlFile = _decoderContext;
					// Registered so BuildDatabase can stop this nested parse.
					_pluginOptions.Add(backgroundRenderer);

					Associate(backgroundRenderer);
					try
					{
						backgroundRenderer.ParseContent(stream.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						// Only page content errors are caught here, and they are rethrown under
						// the same two policies as in Setup. Any other exception leaves this
						// method before HandleEndParsing, Deassociate and RestoreState run.
						if (_templateProvider == PdfRenderingErrorHandling.IgnoreAnyErrors || _templateProvider == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}
					// Reached after a successful parse or a swallowed content error.
					backgroundRenderer.HandleEndParsing();
					Deassociate(backgroundRenderer);
					
					_pluginOptions.Remove(backgroundRenderer);
					RestoreState(tempGraphicState);
					
					if (transparencyGroup != null)
					{
						EndTransparencyGroup(graphicState, transparencyGroup);
					}
				}

			}
		}

		/// <summary>
		/// When the state carries a soft mask, the mask's BBox is passed to the target's
		/// BuildEditor and the mask stream is rendered between that call and BuildDatabase.
		/// AttachDirectory is called in every case.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState graphicState)
		{
			if (graphicState.ViewTextFile != null)
			{
				double[] bbox = Plugin.CleanVector(graphicState.ViewTextFile.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix multMatrix = new PdfMatrix(graphicState.CTM);
				PdfMatrix oldCTM = graphicState.CTM;
			
				if (graphicState.ViewTextFile.Mask.Matrix != null)
				{
					multMatrix.Multiply(graphicState.ViewTextFile.Mask.Matrix, false);
				}
				
				// With text mode off, the mask bbox goes through ToolbarSet.DisposeOptions with
				// the mask matrix and then with _renderTransform. With text mode on, the bbox
				// stays as it is and the CTM is switched to the combined matrix for the
				// BuildEditor call only.
				if (!_textEnabled)
				{
					ToolbarSet.DisposeOptions(multMatrix, bbox);
					ToolbarSet.DisposeOptions(_renderTransform, bbox);
				}
				else
				{
					graphicState.CTM = multMatrix;
				}

				_layerRenderTarget.BuildEditor(bbox, graphicState);
				
				graphicState.CTM = oldCTM;

				// The mask content is drawn with a copy that has no soft mask, the default blend
				// mode and full alpha. The current transparency settings therefore do not apply to
				// the mask, and the mask does not re-enter this method.
				PdfRenderingGraphicsState graphicStateCopy = new PdfRenderingGraphicsState(graphicState);
				graphicStateCopy.ViewTextFile = null;
				graphicStateCopy.BlendMode = PdfBlendMode.Default;
				graphicStateCopy.FillAlpha = 1;
				graphicStateCopy.StrokeAlpha = 1;

				PdfGroupXObject savedGroup = graphicState.ViewTextFile.Mask.TransparencyGroup;
				// The mask's TransparencyGroup is cleared while its stream is rendered and put
				// back afterwards. The saved value is restored only if rendering returns normally.
				graphicState.ViewTextFile.Mask.TransparencyGroup = null;

				RenderPdfCosStream(graphicState.ViewTextFile.Mask.CosDictionary as PdfCosStream, graphicStateCopy, false);
				
				graphicState.ViewTextFile.Mask.TransparencyGroup = savedGroup;

				_layerRenderTarget.BuildDatabase(graphicState);
			}

			_layerRenderTarget.AttachDirectory(graphicState);
		}

		/// <summary>
		/// Opens a pattern on the target. EndPattern has to follow once the pattern content has
		/// been parsed.
		/// </summary>
		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState graphicState)
		{
			_layerRenderTarget.RemoveSymbol(pattern, graphicState);
		}

		private void EndPattern(GraphicPattern callback)
		{
			_layerRenderTarget.FindStub(callback);
		}

		/// <summary>
		/// Handles tiling patterns only: a PatternType of 1, which is also the default when the key
		/// is absent. Any other type changes nothing. The pattern content is parsed into a
		/// GraphicPattern, which is then stored as the stroke or fill pattern of the state.
		/// </summary>
		private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool stroke)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				PdfTilingPattern pattern = null;

				// PaintType defaults to 1, which makes a colored pattern. Any other value makes an
				// uncolored one, but only 2 gets a base color below.
				int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				if (paintType == 1)
				{
					pattern = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					pattern = new PdfUncoloredTilingPattern(1, 1);
				}

				pattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
				GraphicPattern graphicPattern = new GraphicPattern();
				
				// Missing XStep or YStep values become 0.
				graphicPattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				graphicPattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

				double[] matrix = new double[] { 1, 0, 0, 1, 0, 0 };
				
				PdfCosArray m = patternDictionary[PdfNames.Matrix] as PdfCosArray;
				if (m != null)
				{
					// A Matrix array with fewer than six numbers is ignored, and the identity
					// matrix is kept.
					double[] values = Plugin.CleanVector(m);
					if (values != null && values.Length >= 6)
					{
						matrix = values;
					}
				}

				graphicPattern.Matrix = new PdfMatrix(matrix[0],matrix[1],matrix[2],matrix[3],matrix[4],matrix[5]);
				
				// The pattern is parsed in a fresh state whose CTM is the pattern matrix only, so
				// the CTM of the current page is not applied.
				PdfRenderingGraphicsState currentState = new PdfRenderingGraphicsState();
				currentState.CTM = new PdfMatrix(graphicPattern.Matrix);

				PdfCosArray b = patternDictionary[PdfNames.BBox] as PdfCosArray;
				if (b != null)
				{
					double[] bbox = Plugin.CleanVector(b); 

					if (bbox.Length >= 4)
					{
						graphicPattern.Bbox = bbox;

						BeginPattern(graphicPattern, currentState);

						// The nested parser renders all layers because it gets AllContent. It is
						// not added to _pluginOptions.
						TreeNodeSet backgroundRenderer = new TreeNodeSet(currentState, _renderingThreadSettings, _resultPixelFormat, _errors, _renderListWorkBuffer, _parsingGraphicPath, PdfLayerRenderTarget.AllContent, _viewState, _isMono, _numThreads);
						backgroundRenderer.Context = pattern.PatternContainer;
						backgroundRenderer.RemoveXmlFile = _decoderContext;
						backgroundRenderer.Enable = _templateProvider;

						Associate(backgroundRenderer);
						backgroundRenderer.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
						Deassociate(backgroundRenderer);

						EndPattern(graphicPattern);
					}
				}
				
				double[] colors;
				PdfPatternColorSpace colorSpace;
				// The pattern is assigned even when its BBox is missing or too short, and in that
				// case its content has not been parsed.
				if (stroke)
				{
					colors = state.StrokeColor;
					state.StrokePattern = graphicPattern;
					colorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					colors = state.FillColor;
					state.FillPattern = graphicPattern;
					colorSpace = state.FillColorSpace as PdfPatternColorSpace;
				}

				if (paintType == 2)
				{
					PdfColorSpace baseSpace = null;

					// For an uncolored pattern, the base color space is read from the second
					// element of the pattern color space array. Only three base names are
					// recognised, and any other leaves ArgbFill unset.
					PdfCosArray cosObject = colorSpace.CosObject as PdfCosArray;
					if (cosObject != null)
					{
						if (cosObject.Length > 1)
						{
							if (cosObject[1] is PdfCosName)
							{
								string baseName = ((PdfCosName)cosObject[1]).Value;
								if (baseName == StubType.CleanVector(811))
								{
									baseSpace = new PdfRgbColorSpace();
								}
								else if (baseName == StubType.CleanVector(832))
								{
									baseSpace = new PdfCmykColorSpace();
								}
								else if (baseName == StubType.CleanVector(855))
								{
									baseSpace = new PdfGrayColorSpace();
								}

								if (baseSpace != null)
								{
									byte[] rgb = new byte[3];
									baseSpace.ConvertToRgb(colors, 0, rgb, 0);

									// Packs opaque ARGB. For RGB bytes (255, 128, 0) the result is
									// 0xFF000000 + 0xFF0000 + 0x8000 + 0 = 0xFFFF8000.
									graphicPattern.ArgbFill = unchecked((int) 0xFF000000) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Type 3 fonts go to RenderType3Text. For other fonts the glyph outlines of the whole text
		/// run are built into _parsingGraphicPath and then filled, stroked or clipped according to
		/// the text rendering mode.
		/// </summary>
		private void RenderText(PdfRenderingGraphicsState state)
		{
			if (state.BuildDisk.SplitView.SelectClient.InsertProject == PartitionType.reasonCache)
			{
				RenderType3Text(state);
			}
			else
			{
				PdfMatrix text = null;
				_parsingGraphicPath.RegisterQueue();

				int begin = 0;

				for (int i = 0; i < state.RegisterProject.Count; i++)
				{
					// Each glyph uses the text matrix from ReduceBitmap with its translation
					// replaced by the glyph position.
					text = new PdfMatrix(state.ReduceBitmap);

					text.TX = state.RegisterProject[i].X;
					text.TY = state.RegisterProject[i].Y;

					if (state.RegisterProject[i].VectorGlyph != null)
					{
						for (int j = 0; j < state.RegisterProject[i].VectorGlyph.CleanVector.Count; j++)
						{
							_parsingGraphicPath.HideDockingPane(text.TX, text.TY);
							// begin holds the point count before the piece is added, so
							// NavigateControl receives the index where the points of this piece
							// start.
							begin = _parsingGraphicPath.PointsCount;

							_parsingGraphicPath.ShowActivator(state.RegisterProject[i].VectorGlyph.CleanVector[j]);

							_parsingGraphicPath.NavigateControl(text, begin);
							_parsingGraphicPath.CheckSymbol();
						}
					}
				}

				_parsingGraphicPath.OrderContext();

				// For any mode other than ClipText, a clip saved from earlier ClipText runs is
				// applied first and then cleared.
				if (state.TextRenderingMode != PdfTextRenderingMode.ClipText)
				{
					if (state.DeployStream != null)
					{
						ClipPath(state.DeployStream, state, PdfFillMode.NonZeroWindingNumber, false);
						state.DeployStream = null;
					}
				}

				// Modes that are not listed here draw nothing, although the outlines were built.
				switch (state.TextRenderingMode)
				{
					case PdfTextRenderingMode.FillText:
						FillPath(_parsingGraphicPath, state, PdfFillMode.NonZeroWindingNumber, true);
						break;

					case PdfTextRenderingMode.StrokeText:
						StrokePath(_parsingGraphicPath, state, true);
						break;

					case PdfTextRenderingMode.FillStrokeText:

						FillPath(_parsingGraphicPath, state, PdfFillMode.NonZeroWindingNumber, true);
						StrokePath(_parsingGraphicPath, state, true);
						break;

					case PdfTextRenderingMode.FillAndClipText:

						FillPath(_parsingGraphicPath, state, PdfFillMode.NonZeroWindingNumber, true);
						ClipPath(_parsingGraphicPath, state, PdfFillMode.NonZeroWindingNumber, true);

						break;

					case PdfTextRenderingMode.StrokeAndClipText:

						StrokePath(_parsingGraphicPath, state, true);
						ClipPath(_parsingGraphicPath, state, PdfFillMode.NonZeroWindingNumber, true);

						break;

					case PdfTextRenderingMode.FillStrokeAndClipText:

						FillPath(_parsingGraphicPath, state, PdfFillMode.NonZeroWindingNumber, true);
						StrokePath(_parsingGraphicPath, state, true);
						ClipPath(_parsingGraphicPath, state, PdfFillMode.NonZeroWindingNumber, true);

						break;

					case PdfTextRenderingMode.ClipText:
						// ClipText draws nothing. The outlines are added to the clip pending in
						// DeployStream, or start a new path built from _parsingGraphicPath when
						// none is pending, and the clip is applied by the next text call in a
						// drawing mode.
						if (state.DeployStream != null)
						{
							state.DeployStream.ShowActivator(_parsingGraphicPath);
						}
						else
						{
							state.DeployStream = new ExtensibleGraphicPath(_parsingGraphicPath);
						}

						break;

				}

			}
		}

		/// <summary>
		/// Draws each Type 3 glyph by wrapping its glyph procedure in a synthetic form stream and
		/// rendering it through RenderPdfCosStream.
		/// </summary>
		private void RenderType3Text(PdfRenderingGraphicsState state)
		{
			PdfMatrix matrix = null;

			StoreSite pendingRenderItem = state.BuildDisk.SplitView.SelectClient as StoreSite;

			// A font dictionary without Resources gets the page Resources written into it, so
			// glyph procedures can resolve names. This changes the font dictionary itself.
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = _page.CosDictionary[PdfNames.Resources];
			}

			PdfRenderingGraphicsState glyphState = new PdfRenderingGraphicsState(state);
			// Glyph strokes use the fill color and fill color space.
			glyphState.StrokeColor = state.FillColor;
			glyphState.StrokeColorSpace = state.FillColorSpace;

			double[] bbox = new double[3];

			for (int i = 0; i < glyphState.RegisterProject.Count; i++)
			{
				matrix = new PdfMatrix(glyphState.ReduceBitmap);

				matrix.TX = glyphState.RegisterProject[i].X;
				matrix.TY = glyphState.RegisterProject[i].Y;

				// For each glyph, the CTM is reset from the text state's CTM and then combined
				// with the glyph matrix placed at the glyph position.
				glyphState.CTM.UpdateFrom(state.CTM);
				glyphState.CTM.Multiply(matrix);
				
				PdfMatrix tempMatrix = pendingRenderItem.OrderClient;

				PdfStream stream = pendingRenderItem.EditBuilder(glyphState.RegisterProject[i].GlyphIndex);

				if (stream != null)
				{
					glyphState.BuildDisk.InsertIcon(glyphState.RegisterProject[i].GlyphIndex, bbox);

					// bbox[2] is the only value used for the glyph size, and 0 becomes 10.
					if (bbox[2] == 0)
					{
						bbox[2] = 10;
					}

					stream.Position = 0;
					byte[] streamData = new byte[stream.Length];

					stream.Read(streamData, 0, streamData.Length);

					PdfCosStream cosStream = new PdfCosStream();
					cosStream.Stream = streamData;
					
					PdfCosArray bboxArray = new PdfCosArray();
					// The form BBox is a square of side 20 times bbox[2], centred on the origin.
					// For bbox[2] = 10 it is [-100 -100 100 100].
					bboxArray.Add(new PdfCosNumber(-(bbox[2] * 10)));
					bboxArray.Add(new PdfCosNumber(-(bbox[2] * 10)));
					bboxArray.Add(new PdfCosNumber(bbox[2] * 10));
					bboxArray.Add(new PdfCosNumber(bbox[2] * 10));

					cosStream[PdfNames.BBox] = bboxArray;

					// The form Matrix is copied from OrderClient, so RenderPdfCosStream combines
					// it with the glyph CTM.
					PdfCosArray matrixArray = new PdfCosArray();
					matrixArray.Add(new PdfCosNumber(tempMatrix.M11));
					matrixArray.Add(new PdfCosNumber(tempMatrix.M12));
					matrixArray.Add(new PdfCosNumber(tempMatrix.M21));
					matrixArray.Add(new PdfCosNumber(tempMatrix.M22));
					matrixArray.Add(new PdfCosNumber(tempMatrix.TX));
					matrixArray.Add(new PdfCosNumber(tempMatrix.TY));

					cosStream[PdfNames.Matrix] = matrixArray;
					cosStream[PdfNames.Resources] = glyphState.FontDictionary[PdfNames.Resources];
					RenderPdfCosStream(cosStream, glyphState, true);
				}
			}

		}

		/// <summary>
		/// The caller's bbox is copied, and only the copy goes through ToolbarSet.DisposeOptions
		/// with _renderTransform. Both the untouched bbox and the copy reach the target's
		/// CheckResource.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			double[] newBBox = new double[bbox.Length];
			Array.Copy(bbox, newBBox, bbox.Length);
			ToolbarSet.DisposeOptions(_renderTransform, newBBox);
			_layerRenderTarget.CheckResource(bbox, newBBox, state, transparencyGroup);
		}

		/// <summary>
		/// Closes the group opened by BeginTransparencyGroup, and must be called once for each call
		/// to it.
		/// </summary>
		private void EndTransparencyGroup(PdfRenderingGraphicsState graphicState, PdfTransparencyGroup transparencyGroup)
		{
			_layerRenderTarget.AttachDisk(graphicState, transparencyGroup);
		}
	}
}
