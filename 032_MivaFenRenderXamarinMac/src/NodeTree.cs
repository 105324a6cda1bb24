/*
 * Renders one PDF page, or a single annotation, by feeding content streams to ConditionSerializer
 * parsers and turning each parser event into calls on the ResourceTree held in
 * _opearionResourceLocator. DisableActivator and AddFunction first set up _renderMatrix and that
 * ResourceTree. RenderPage or ProcessOutline then copy the renderer settings into fields that
 * every later child parser reuses. AttachHandlers wires each parser back to this same object, so
 * forms, patterns, soft masks and glyphs met during parsing re-enter RenderForm and SetPattern
 * recursively with new child parsers. SaveToolbox sets a cancel flag and stops the parsers
 * currently registered in _ongoingRenderers, and errors are rethrown or appended to the shared
 * error list according to the ErrorHandling mode.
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
	/// <summary>
	/// Represents page renderer.
	/// </summary>
	class NodeTree
	{
		/// <summary>
		/// Initializes a new instance of the NodeTree class.
		/// </summary>
		internal NodeTree(PdfPage parentPdfPage, int index, List<PdfRenderingError> renderErrors)
		{
			// The page and the error list are kept by reference, so errors found later are
			// appended to the list the caller passed in.
			_parentPdfPage = parentPdfPage;

			// Parsers are registered here only while they run, so that SaveToolbox can reach and
			// stop them.
			_ongoingRenderers = new List<ConditionSerializer>();
			// Only the constructor clears this flag. Once SaveToolbox sets it, this instance skips
			// all further rendering.
			_renderCancelled = false;

			_nextGenEngine = false;

			_index = index;

			_renderErrors = renderErrors;

			// One 1 MB buffer is allocated per instance and passed to every ConditionSerializer
			// this class creates, for pages, annotations, forms and pattern cells alike.
			_pathBufferRenderer = new byte[1024*1024/*1 MB*/];

			// Glyph outlines for RenderText are built in this single path, which is reused for
			// every text run instead of being allocated each time.
			_glyphPath = new ExtensibleGraphicPath();
		}

		/// <summary>
		/// Gets the index of the rendered page.
		/// </summary>
		internal int SaveFile
		{
			get
			{
				// Returns the page index given to the constructor, the same value stamped on each
				// PdfRenderingError this instance records.
				return _index;
			}
		}

		/// <summary>
		/// Renders content of PdfPage object.
		/// </summary>
		/// <param name="renderer">Tile renderer.</param>
		/// <param name="pageInfo">Page Information</param>
		/// <param name="tileWidth">Tile width.</param>
		/// <param name="tileHeight">Tile height.</param>
		/// <param name="rendererSettings">Renderer settings.</param>
		/// <param name="optionalContentStates">Optional content states.</param>
		internal void DisableActivator(PdfTileRenderer renderer, ResourceTree pageInfo,
			double tileWidth, double tileHeight, PdfRendererSettings rendererSettings,
			Dictionary<string, string> optionalContentStates)
		{
			BoundingBox pageBBox;
			// The crop box is used when present; a page without one falls back to its media box.
			PdfStandardRectangle pageCropBox = _parentPdfPage.CropBox;

			if (pageCropBox == null)
			{
				pageCropBox = _parentPdfPage.MediaBox;
			}

			// The rectangle is rebuilt from the BoundingBox's X1, Y1, X2 and Y2, so the matrix and
			// the tile renderer below read the crop box through those coordinates.
			pageBBox = new BoundingBox(pageCropBox.LLX, pageCropBox.LLY, pageCropBox.URX, pageCropBox.URY);
			pageCropBox = new PdfStandardRectangle((double)pageBBox.X1, (double)pageBBox.Y1, (double)pageBBox.X2, (double)pageBBox.Y2);

			_renderMatrix = new PdfMatrix();
			
			// Both offsets are 1, so the scaled matrix below only negates y while keeping unit
			// size. The translation uses the crop box's lower-left x and upper y.
			double uOffset = 1;
			double vOffset = 1;
			
			_renderMatrix.Translate(-pageCropBox.LLX, -pageCropBox.URY);
			_renderMatrix.Multiply(PdfMatrix.ScaledMatrix(uOffset, -vOffset), true);
			_renderMatrix.Multiply(PdfMatrix.RotatedMatrix(_parentPdfPage.Rotation), true);

			// optionalContentStates works as a set of switches: only the presence of keys returned
			// by AssemblyDesigner.QuoteXmlFile is tested, never their values. Either of these two
			// keys selects the next-gen path.
			if (optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(3650)) ||
				optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(30406)))
			{
				_nextGenEngine = true;

				if (rendererSettings.RenderingSurface != null)
				{
					// The surface keeps its width and height, but its origin is moved to (0, 0).
					rendererSettings.RenderingSurface.BaseSurface.Bounds
						= new BoundingBox(0, 0,
							rendererSettings.RenderingSurface.BaseSurface.Bounds.Width,
							rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (renderer != null)
				{
					// When a tile renderer is given, its GraphicRenderer supplies the matrix for
					// the crop box and rotation and replaces the one built above. Without one, the
					// default matrix stays.
					_renderMatrix = renderer.GraphicRenderer.GetRenderingMatrix(pageCropBox.LLX, pageCropBox.LLY,
						pageCropBox.URX, pageCropBox.URY, _parentPdfPage.Rotation);
				}
			}

			// If a cancel arrived before this call, nothing is rendered and the ResourceTree is
			// not stored.
			if (!_renderCancelled)
			{
				// The ResourceTree must be stored before RenderPage runs, because every graphics
				// handler forwards to this field.
				_opearionResourceLocator = pageInfo;

				RenderPage(pageInfo, tileWidth, tileHeight, rendererSettings, optionalContentStates);
			}
		}

		/// <summary>
		/// Renders annotation in specified device with specified options.
		/// </summary>
		/// <param name="annotation">The annotation that will be rendered in device.</param>
		/// <param name="pageInfo">Page Information</param>
		/// <param name="width">The width of output device.</param>
		/// <param name="height">The height of output device.</param>
		/// <param name="rendererSettings">The options to control the renderer.</param>
		/// <param name="optionalContentStates">The collection of optional content group states.</param>
		/// <param name="pageIndex">The check state selector for check widgets (-1 uses the widget state).</param>
		internal void AddFunction(PdfAnnotation annotation, ResourceTree pageInfo,
			double width, double height, PdfRendererSettings rendererSettings,
			Dictionary<string, string> optionalContentStates, int pageIndex)
		{
			// Stored first because the handlers reached through ProcessOutline draw into this
			// field. An annotation without a Rect array still leaves it set but renders nothing.
			_opearionResourceLocator = pageInfo;

			PdfCosArray extentsArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

			if (extentsArray != null)
			{
				PdfStandardRectangle extents = new PdfStandardRectangle(extentsArray.GetElementAsNumber(0), extentsArray.GetElementAsNumber(1), extentsArray.GetElementAsNumber(2), extentsArray.GetElementAsNumber(3));

				_renderMatrix = new PdfMatrix();

				double uOffset = 1;
				double vOffset = 1;

				// Uses the same matrix recipe as for a page, but anchored on the annotation's Rect
				// instead of the crop box. Unlike the page path, no tile renderer is consulted, so
				// this matrix is kept even on the next-gen path.
				_renderMatrix.Translate(-extents.LLX, -extents.URY);
				_renderMatrix.Multiply(PdfMatrix.ScaledMatrix(uOffset, -vOffset), true);
				_renderMatrix.Multiply(PdfMatrix.RotatedMatrix(_parentPdfPage.Rotation), true);

				if (optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(3650)) ||
					optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(30406)))
				{
					_nextGenEngine = true;

					if (rendererSettings.RenderingSurface != null)
					{
						rendererSettings.RenderingSurface.BaseSurface.Bounds
							= new BoundingBox(0, 0,
								rendererSettings.RenderingSurface.BaseSurface.Bounds.Width,
								rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}

				// pageIndex passes through unchanged and later selects the check-widget state.
				ProcessOutline(annotation, pageInfo, width, height, rendererSettings, optionalContentStates, pageIndex);
			}
		}

		/// <summary>
		/// Stops current rendering operation.
		/// </summary>
		internal void SaveToolbox()
		{
			// The flag is set first so that the checks in DisableActivator, RenderPage and
			// ProcessOutline bail out at their next test, while the loop below stops parsers
			// already running.
			_renderCancelled = true;

			// Only parsers registered by RenderPage and RenderForm are in this list. The child
			// parser that SetPattern creates is never added.
			for (int i = 0; i < _ongoingRenderers.Count; i++)
			{
				_ongoingRenderers[i].Stop();
			}
		}

		/// <summary>
		/// Renders the appearance of an annotation.
		/// </summary>
		internal void ProcessOutline(PdfAnnotation annotation, ResourceTree renderer, double width, double height,
			PdfRendererSettings rendererSettings, Dictionary<string, string> optionalContentStates, int pageIndex)
		{
			// These settings are copied into fields because RenderForm and SetPattern build their
			// child parsers from the fields, not from rendererSettings. They must therefore be set
			// before RenderAnnotationAppearance runs.
			_activeTileRenderer = rendererSettings.LayerRenderTarget;
			_layerRenderMode = rendererSettings.EditAspect;
			_fontSubstitution = rendererSettings.FontSubstitution;
			_deleteOperationRegistry = rendererSettings.DeleteRegistry;
			_nextGenEngine = optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(3650));
			_errorHandling = rendererSettings.ErrorHandling;

			// A fresh decoder context is made per call. Each option is on exactly when its key is
			// present in optionalContentStates, and the same object is then shared by every parser
			// this call leads to.
			_imageDecoderContext = new PdfImageDecoderContext();

			_imageDecoderContext.DecodeForRendering = optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(30431));
			_imageDecoderContext.DecodeForNextGenEngine = optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(3650));
			_imageDecoderContext.DecodeForNextGenNativeEngine = optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(30464));
			_imageDecoderContext.DecodeToBgra = optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(30501));
			_imageDecoderContext.AlignStrideTo4Bytes = optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(30526));
			_imageDecoderContext.Force32BitImages = optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(30565));

			// The fields above are set even when cancelled, but nothing is drawn and no error is
			// recorded.
			if (_renderCancelled)
			{
				return;
			}

			// Path processing is isolated for a viewer context, for any positive thread count, or
			// when the ResourceTree is a StreamSite.
			_processPathIsolated = rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0 || renderer is StreamSite;
			_threadCount = rendererSettings.RenderThreadCount;

			// A thread count of 0 becomes 1; other values pass through unchanged.
			if (_threadCount == 0)
			{
				_threadCount = 1;
			}

			try
			{
				ConditionSerializer parser =
					new ConditionSerializer(
						_deleteOperationRegistry,
						this._index,
						this._renderErrors,
						this._pathBufferRenderer,
						rendererSettings.LayerRenderTarget,
						rendererSettings.EditAspect,
						_processPathIsolated,
						_threadCount);

				// Drawing goes to _opearionResourceLocator, which AddFunction must have set. The
				// renderer argument is only tested for StreamSite and has DeleteRegistry called on
				// it after success.
				this.RenderAnnotationAppearance(annotation, pageIndex);

				// DeleteRegistry runs only when rendering completes without an exception.
				renderer.DeleteRegistry();
			}
			catch (PdfInvalidPageContentException)
			{
				// Page-content errors are rethrown under RenderOnly and
				// ThrowExceptionForAnyErrors; under other modes they are dropped without an entry
				// in the error list. The two specific catches must stay ahead of the general one,
				// which would otherwise take them.
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.RenderOnly || rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				// Invalid data is rethrown only under ThrowExceptionForAnyErrors and is otherwise
				// dropped silently.
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception e)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				// Any other failure is recorded as a GenericError against this page index with the
				// exception's message, and this call ends.
				PdfRenderingError renderError = new PdfRenderingError(this._index, PdfRenderingErrorType.GenericError, e.Message);
				_renderErrors.Add(renderError);
			}
		}

		#region Private Methods

		/// <summary>
		/// Builds one content stream from the page's Contents and parses it with handlers attached,
		/// then draws the qualifying annotations through RenderAnnotationAppearance. It expects
		/// _opearionResourceLocator to be set already, as DisableActivator does before calling it.
		/// </summary>
		private void RenderPage(ResourceTree renderer, double width, double height, PdfRendererSettings rendererSettings,
			Dictionary<string, string> optionalContentStates)
		{
			_activeTileRenderer = rendererSettings.LayerRenderTarget;
			_layerRenderMode = rendererSettings.EditAspect;
			_fontSubstitution = rendererSettings.FontSubstitution;
			_deleteOperationRegistry = rendererSettings.DeleteRegistry;
			_nextGenEngine = optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(3650));
			_errorHandling = rendererSettings.ErrorHandling;

			// The crop box, or the media box when there is none, is handed to ReplaceTemplate
			// together with the stream.
			PdfStandardRectangle pageCropBox = _parentPdfPage.CropBox;

			if (pageCropBox == null)
			{
				pageCropBox = _parentPdfPage.MediaBox;
			}

			_imageDecoderContext = new PdfImageDecoderContext();

			_imageDecoderContext.DecodeForRendering = optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(30431));
			_imageDecoderContext.DecodeForNextGenEngine = optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(3650));
			_imageDecoderContext.DecodeForNextGenNativeEngine = optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(30464));
			_imageDecoderContext.DecodeToBgra = optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(30501));
			_imageDecoderContext.AlignStrideTo4Bytes = optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(30526));
			_imageDecoderContext.Force32BitImages = optionalContentStates.ContainsKey(AssemblyDesigner.QuoteXmlFile(30565));

			// Contents may be an array of streams or a single stream. Anything else leaves
			// contentStream null, so no page content is parsed, but annotations are still drawn.
			PdfCosArray contents = this._parentPdfPage.CosDictionary[PdfNames.Contents] as PdfCosArray;

			PdfStream contentStream = null;

			if (contents != null)
			{
				// Merging multiple streams into one.
				contentStream = new PdfBlockStream();

				// Using q to ensure that all contents are initially saved.
				contentStream.WriteByte(0x71); contentStream.WriteByte(0x0A); 
				// Each decoded stream is appended in order, and entries that are not streams are
				// skipped. The space after each stream keeps the last token of one stream from
				// joining the first token of the next.
				for (int i = 0; i < contents.Length; i++)
				{
					// A cancel during merging returns before anything is parsed.
					if (_renderCancelled)
					{
						return;
					}

					PdfCosStream stream = contents[i] as PdfCosStream;

					if (stream != null)
					{
						stream.DecodedStream.WriteTo(contentStream);
						contentStream.WriteByte(0x20);
					}
				}
				// These closing bytes end the block opened by the bytes written before the loop.
				contentStream.WriteByte(0x51); contentStream.WriteByte(0x0A);

				PdfPageRenderer.ReplaceTemplate(contentStream, pageCropBox);
			}
			else
			{
				PdfCosStream contentCosStream = this._parentPdfPage.CosDictionary[PdfNames.Contents] as PdfCosStream;

				if (contentCosStream != null)
				{
					// A single stream is used as decoded, with only a trailing newline appended
					// and no opening or closing bytes around it.
					contentStream = (PdfStream)contentCosStream.DecodedStream;
					contentStream.WriteByte(0x0A);

					PdfPageRenderer.ReplaceTemplate(contentStream, pageCropBox);
				}
			}

			// A cancel during merging or ReplaceTemplate stops here, before any parser is created.
			if (_renderCancelled)
			{
				return;
			}

			_processPathIsolated = rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0 || renderer is StreamSite;
			_threadCount = rendererSettings.RenderThreadCount;

			if (_threadCount == 0)
			{
				_threadCount = 1;
			}

			try
			{

				// The parser is created even without a content stream, because the annotation loop
				// below uses its DisposeFunction.
				ConditionSerializer parser =
					new ConditionSerializer(
						_deleteOperationRegistry,
						_index,
						_renderErrors,
						this._pathBufferRenderer,
						rendererSettings.LayerRenderTarget,
						rendererSettings.EditAspect,
						_processPathIsolated,
						_threadCount);

				if (contentStream != null)
				{
					// Writing left the position at the end, so the stream is rewound before
					// parsing.
					contentStream.Position = 0;
					// Font substitution, decoder context, page and error mode are set before
					// ParseContent. RenderForm copies the same fields into its own child parsers.
					parser.childVariable = _fontSubstitution;
					parser.CheckMenuItem = _imageDecoderContext;
					parser.Context = _parentPdfPage;
					parser.EditDirectory = _errorHandling;

					// Registered only for the length of the parse, so SaveToolbox can stop it.
					_ongoingRenderers.Add(parser);

					this.AttachHandlers(parser);

					parser.ParseContent(contentStream, true, true);

					this.DetachHandlers(parser);

					bool res = _ongoingRenderers.Remove(parser);
				}

				bool renderText = rendererSettings.RenderText;
				bool renderImages = rendererSettings.RenderImages;
				bool renderGraphics = rendererSettings.RenderGraphics;

				// Annotation appearances are drawn with text, images and graphics all on, whatever
				// the caller asked for. The caller's flags are put back once the annotation
				// section ends, whether it finishes, returns early on cancel, or throws.
				rendererSettings.RenderText = true;
				rendererSettings.RenderImages = true;
				rendererSettings.RenderGraphics = true;

				try
				{
				// Annotations are drawn only when rendererSettings.Data is null.
				if (rendererSettings.Data == null)
				{
					// Render Annotations
					for (int i = 0; i < this._parentPdfPage.Annotations.Count; i++)
					{
						// Cancelling between annotations returns through the finally below, so the
						// caller's flags are still restored, but DeleteRegistry is not called.
						if (_renderCancelled)
						{
							return;
						}

						// An annotation with no OC dictionary always passes. Otherwise the
						// parser's DisposeFunction decides, using the layer render target.
						bool optionalContent = true;

						PdfCosDictionary ocDictionary = this._parentPdfPage.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (ocDictionary != null)
						{
							optionalContent = parser.DisposeFunction(ocDictionary, rendererSettings.LayerRenderTarget);
						}

						if (optionalContent)
						{
							// Widgets follow their own rules: NoView visibility or
							// RenderFormFields off skips them, while RenderAnnotations, Hidden and
							// Invisible are tested only for other annotation types.
							if (this._parentPdfPage.Annotations[i].Type == PdfAnnotationType.Widget)
							{
								if ((this._parentPdfPage.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.NoView)
								{
									continue;
								}

								if (!rendererSettings.RenderFormFields)
								{
									continue;
								}
							}
							else if (!rendererSettings.RenderAnnotations || this._parentPdfPage.Annotations[i].Hidden || this._parentPdfPage.Annotations[i].Invisible)
							{
								continue;
							}

							// Passing -1 makes check widgets use their own Checked state.
							this.RenderAnnotationAppearance(this._parentPdfPage.Annotations[i], -1);
						}
					}
				}
				}
				finally
				{
					rendererSettings.RenderText = renderText;
					rendererSettings.RenderImages = renderImages;
					rendererSettings.RenderGraphics = renderGraphics;
				}

				// Reached only after the annotation section ends without a cancel or an exception.
				renderer.DeleteRegistry();
			}
			catch (PdfInvalidPageContentException)
			{
				// Uses the same error policy as ProcessOutline: page-content errors are rethrown
				// under RenderOnly or ThrowExceptionForAnyErrors and dropped otherwise.
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.RenderOnly || rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
			catch (Exception e)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				// Recorded with the page index. Whatever remained of the page content and its
				// annotations is skipped.
				PdfRenderingError renderError = new PdfRenderingError(_index, PdfRenderingErrorType.GenericError, e.Message);
				_renderErrors.Add(renderError);
			}
		}

		/// <summary>
		/// Picks the appearance stream of an annotation, creating one when needed, and draws it as
		/// a form whose BBox is stretched onto the annotation's Rect.
		/// </summary>
		private void RenderAnnotationAppearance(PdfAnnotation annotation, int pageIndex)
		{
			PdfCosStream stream = null;

			PdfCheckWidget checkWidget = annotation as PdfCheckWidget;

			if (checkWidget != null)
			{
				PdfAnnotationAppearance appereance;

				// A pageIndex of -1 follows the widget's Checked property. A value of 1 forces the
				// checked appearance, and any other value the unchecked one.
				if (pageIndex == -1)
				{
					appereance = checkWidget.Checked ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
				}
				else
				{
					appereance = pageIndex == 1 ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
				}

				if (appereance != null)
				{
					stream = appereance.CosDictionary as PdfCosStream;
				}
			}
			else if (annotation.NormalAppearance != null)
			{
				stream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}

			// Only annotations other than check widgets get an appearance generated, and only when
			// their visual rectangle has positive width and height. A check widget lacking the
			// chosen appearance draws nothing.
			if (stream == null && checkWidget == null)
			{
				if (annotation.VisualRectangle != null)
				{
					PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
					if (visualRectangle.Width > 0)
					{
						if (visualRectangle.Height > 0)
						{
							annotation.CreateAppearance(true);
							if (annotation.NormalAppearance != null)
							{
								stream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
							}
						}
					}
				}
			}

			if (stream != null)
			{
				// Without a Rect array nothing is drawn.
				PdfCosArray extentsArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

				if (extentsArray != null)
				{
					double xMin = extentsArray.GetElementAsNumber(0);
					double yMin = extentsArray.GetElementAsNumber(1);
					double xMax = extentsArray.GetElementAsNumber(2);
					double yMax = extentsArray.GetElementAsNumber(3);

					// Rect corners may come in either order, and swapping yields the min and max.
					// For example, 300 250 100 200 becomes xMin 100, yMin 200, xMax 300, yMax 250.
					if (xMax < xMin)
					{
						double t = xMax;
						xMax = xMin;
						xMin = t;
					}

					if (yMax < yMin)
					{
						double t = yMax;
						yMax = yMin;
						yMin = t;
					}

					double width = xMax - xMin;
					double height = yMax - yMin;

					PdfCosArray bbox = stream[PdfNames.BBox] as PdfCosArray;

					// Drawing is skipped when BBox is missing, when the Rect has zero width or
					// height, or when either size reaches 65535.
					if (bbox != null && width != 0 && height != 0 && width < 65535 && height < 65535)
					{
						double[] bboxVals = new double[] 
						{ 
							bbox.GetElementAsNumber(0), 
							bbox.GetElementAsNumber(1), 
							bbox.GetElementAsNumber(2), 
							bbox.GetElementAsNumber(3) 
						};

						// The BBox corners are put in min/max order the same way as the Rect.
						if (bboxVals[2] < bboxVals[0])
						{
							double t = bboxVals[2];
							bboxVals[2] = bboxVals[0];
							bboxVals[0] = t;
						}

						if (bboxVals[3] < bboxVals[1])
						{
							double t = bboxVals[3];
							bboxVals[3] = bboxVals[1];
							bboxVals[1] = t;
						}

						PdfCosArray matrix = stream[PdfNames.Matrix] as PdfCosArray;

						// The BBox values go, together with the stream's Matrix or a new PdfMatrix
						// when the stream has none, to DatabaseList.ReduceResource before the
						// scale is taken from them.
						DatabaseList.ReduceResource(matrix != null ? DatabaseList.RemoveMethod(matrix) : new PdfMatrix(), bboxVals);

						// A BBox with no width or height yields a scale of 0 instead of a division
						// by zero. For example, Rect 100 200 300 250 with bboxVals 0 0 400 100
						// gives sX = 200/400 = 0.5, sY = 50/100 = 0.5, dX = 100 and dY = 200, so
						// the BBox's lower-left corner lands on the Rect's.
						double sX = (bboxVals[2] == bboxVals[0]) ? 0 : width / (bboxVals[2] - bboxVals[0]);
						double sY = (bboxVals[3] == bboxVals[1]) ? 0 : height / (bboxVals[3] - bboxVals[1]);
						double dX = xMin - bboxVals[0] * sX;
						double dY = yMin - bboxVals[1] * sY;

						PdfMatrix renderMatrix = new PdfMatrix();

						renderMatrix.M11 = sX;
						renderMatrix.M12 = 0;
						renderMatrix.M21 = 0;
						renderMatrix.M22 = sY;
						renderMatrix.TX = dX;
						renderMatrix.TY = dY;

						// A fresh graphics state carries only this matrix, so the appearance
						// starts from default state rather than from whatever the page content
						// last set.
						PdfRenderingGraphicsState graphicsState = new PdfRenderingGraphicsState();

						graphicsState.CTM = renderMatrix;
						RenderForm(stream, graphicsState, false);
					}
				}
			}
		}

		/// <summary>
		/// Subscribes each of the fourteen parser events to the matching method of this instance.
		/// Every parser this class creates goes through here, so nested content re-enters these
		/// same methods.
		/// </summary>
		private void AttachHandlers(ConditionSerializer parser)
		{
			parser.nextFilter += new TextFileSerializer(SaveGraphicsState);
			parser.idCache += new AssistantEditor(RestoreGraphicsState);
			parser.categoryPosition += new VectorContext(UpdateGraphicsState);
			parser.@lock += new DiskDictionary(StrokePath);
			parser.nextLock += new DeviceScope(FillPath);
			parser.urlToken += new DeploymentSet(FillStrokePath);
			parser.handlerID += new ToolboxDesigner(ClipPath);
			parser.containerList += new AspectLayout(PaintShading);
			parser.lineLength += new WindowToken(ApplySoftMask);
			parser.lockAvailable += new PathScope(DrawImage);
			parser.generatorInitialized += new PathScope(DrawInlineImage);
			parser.timerHandle += new DockingPaneEventArgs(RenderForm);
			parser.captionDisposed += new AssistantHelper(SetPattern);
			parser.wrapperCount += new ToolbarInfo(RenderText);
		}

		/// <summary>
		/// Removal works with new delegate instances because delegates compare equal when their
		/// target and method match. Any handler added in AttachHandlers needs its removal here too,
		/// or the parser keeps calling into this instance.
		/// </summary>
		private void DetachHandlers(ConditionSerializer parser)
		{
			parser.nextFilter -= new TextFileSerializer(SaveGraphicsState);
			parser.idCache -= new AssistantEditor(RestoreGraphicsState);
			parser.categoryPosition -= new VectorContext(UpdateGraphicsState);
			parser.@lock -= new DiskDictionary(StrokePath);
			parser.nextLock -= new DeviceScope(FillPath);
			parser.urlToken -= new DeploymentSet(FillStrokePath);
			parser.handlerID -= new ToolboxDesigner(ClipPath);
			parser.containerList -= new AspectLayout(PaintShading);
			parser.lineLength -= new WindowToken(ApplySoftMask);
			parser.lockAvailable -= new PathScope(DrawImage);
			parser.generatorInitialized -= new PathScope(DrawInlineImage);
			parser.timerHandle -= new DockingPaneEventArgs(RenderForm);
			parser.captionDisposed -= new AssistantHelper(SetPattern);
			parser.wrapperCount -= new ToolbarInfo(RenderText);

		}

		/// <summary>
		/// The three state handlers pass the parser's graphics state to the ResourceTree as is.
		/// They need _opearionResourceLocator set before parsing starts.
		/// </summary>
		private void SaveGraphicsState(PdfRenderingGraphicsState q)
		{
			this._opearionResourceLocator.ClearImage(q);
		}

		private void RestoreGraphicsState(PdfRenderingGraphicsState q)
		{
			this._opearionResourceLocator.TestActivator(q);
		}

		private void UpdateGraphicsState(PdfRenderingGraphicsState q)
		{
			this._opearionResourceLocator.ResolveProcess(q);
		}

		/// <summary>
		/// With no stroke color space nothing is drawn. A pattern color space with a pattern set is
		/// painted between ClearImage and TestActivator, the same calls SaveGraphicsState and
		/// RestoreGraphicsState make, with ClipDepth lowered by one just before the restore.
		/// Everything else, including a pattern color space with no pattern, is stroked directly
		/// through ReplaceTemplate.
		/// </summary>
		private void StrokePath(ExtensibleGraphicPath pl, PdfRenderingGraphicsState q, bool textRenderingMode)
		{
			if (q.StrokeColorSpace != null)
			{
				if (q.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && q.StrokePattern != null)
				{
					// Pattern color space
					if (q.StrokePattern.Shading != null)
					{
						// Shading patterns go through SearchRegistry, and tiling patterns through
						// DisableActivator with _renderMatrix.
						this._opearionResourceLocator.ClearImage(q);
						this._opearionResourceLocator.BuildProject(pl, q);
						this._opearionResourceLocator.SearchRegistry(q.StrokePattern.Shading, q, false, true);
						q.ClipDepth = q.ClipDepth - 1;
						this._opearionResourceLocator.TestActivator(q);
					}
					else
					{
						this._opearionResourceLocator.ClearImage(q);
						this._opearionResourceLocator.BuildProject(pl, q);
						this._opearionResourceLocator.DisableActivator(pl, q, _renderMatrix, true);
						q.ClipDepth = q.ClipDepth - 1;
						this._opearionResourceLocator.TestActivator(q);
					}
				}
				else
				{
					// Non-Pattern color space
					this._opearionResourceLocator.ReplaceTemplate(pl, q, textRenderingMode);
				}
			}
		}
		/// <summary>
		/// Mirrors StrokePath for fills. No fill color space draws nothing; a pattern with a
		/// shading or a tiling cell is painted inside a ClearImage and TestActivator bracket; any
		/// other fill, including a pattern color space without a pattern, goes to FormatLine with
		/// the fill mode.
		/// </summary>
		private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState q, PdfFillMode fillMode, bool textRenderingMode)
		{
			if (q.FillColorSpace != null)
			{
				if (q.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					// Pattern color space
					if (q.FillPattern != null)
					{
						if (q.FillPattern.Shading != null)
						{
							this._opearionResourceLocator.ClearImage(q);
							this._opearionResourceLocator.ShowFile(path, q, fillMode, textRenderingMode);
							// Unlike StrokePath, the text flag is passed through to SearchRegistry
							// here.
							this._opearionResourceLocator.SearchRegistry(q.FillPattern.Shading, q, textRenderingMode, false);
							q.ClipDepth = q.ClipDepth - 1;
							this._opearionResourceLocator.TestActivator(q);
						}
						else
						{
							this._opearionResourceLocator.ClearImage(q);
							this._opearionResourceLocator.ShowFile(path, q, fillMode, textRenderingMode);
							this._opearionResourceLocator.DisableActivator(path, q, _renderMatrix, textRenderingMode);
							q.ClipDepth = q.ClipDepth - 1;
							this._opearionResourceLocator.TestActivator(q);
						}
					}
					else
						this._opearionResourceLocator.FormatLine(path, q, fillMode, textRenderingMode);
				}
				else // Non-Pattern color space
					this._opearionResourceLocator.FormatLine(path, q, fillMode, textRenderingMode);
			}
		}

		/// <summary>
		/// Fills first, then strokes over the fill. For a zero line width, the miter limit is set
		/// to 0 only for the stroke and then put back.
		/// </summary>
		private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState q, PdfFillMode fillMode, bool textRenderingMode)
		{
			this.FillPath(path, q, fillMode, textRenderingMode);

			double workMiterLimit = q.MiterLimit;

			if (q.LineWidth == 0)
			{
				q.MiterLimit = 0;
			}

			this.StrokePath(path, q, textRenderingMode);

			if (q.LineWidth == 0)
			{
				q.MiterLimit = workMiterLimit;
			}
		}

		/// <summary>
		/// ClearImage is called on the given path before it is passed to ShowFile. For that reason
		/// RenderText paints with the glyph path first and clips with it last in every clip mode.
		/// </summary>
		private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState q, PdfFillMode fillMode, bool textRenderingMode)
		{
			path.ClearImage();

			this._opearionResourceLocator.ShowFile(path, q, fillMode, textRenderingMode);
		}

		private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState q)
		{
			// The flags passed here, true then false, differ from those used by the pattern
			// branches of FillPath and StrokePath.
			this._opearionResourceLocator.SearchRegistry(shading, q, true, false);
		}

		private void DrawImage(GraphicImage image, PdfRenderingGraphicsState q)
		{
			// Images and inline images arrive through handlers of the same delegate type but go to
			// different ResourceTree methods.
			this._opearionResourceLocator.CheckDevice(image, q);
		}

		private void DrawInlineImage(GraphicImage image, PdfRenderingGraphicsState q)
		{
			this._opearionResourceLocator.FreeStub(image, q);
		}

		/// <summary>
		/// Draws a form stream. The form's Matrix is multiplied onto a matrix built from the
		/// current CTM, a child state qsub is derived, the BBox is clipped, and a new child parser
		/// runs the form's content between a save and a restore of qsub.
		/// </summary>
		private void RenderForm(PdfCosStream form, PdfRenderingGraphicsState q, bool description)
		{
			PdfMatrix matrix = new PdfMatrix(q.CTM);
			PdfFormXObject formXObject = new PdfFormXObject(form);
			PdfMatrix objMatrix = formXObject.Matrix;
			if (objMatrix != null)
			{
				matrix.Multiply(objMatrix, false);
			}

			// The form's content runs with qsub, while EndTransparencyGroup receives the caller's
			// q.
			PdfRenderingGraphicsState qsub = new PdfRenderingGraphicsState(q);

			qsub.AllocateTextFile = true;
			qsub.CTM = matrix;
			qsub.SplitMemory = AssemblyDesigner.QuoteXmlFile(30598);
			PdfCosArray extentsArray = form[PdfNames.BBox] as PdfCosArray;

			if (extentsArray != null)
			{
				double[] extents = StubSite.QuoteXmlFile(extentsArray);

				// A BBox of exactly 32768 32768 -32768 -32768, whose lower corner lies above and
				// to the right of the upper one, returns before anything is drawn.
				if (extents[0] == 32768 && extents[1] == 32768 && extents[2] == -32768 && extents[3] == -32768)
				{
					return;
				}
				if (extents.Length >= 4)
				{
					// The clip path is built from the extents before the ReduceResource calls
					// below receive them.
					ExtensibleGraphicPath path = new DialogEventArgs(extents);

					// With a non-Normal blend or a soft mask, and outside the next-gen path, the
					// extents go through ReduceResource with the form's full matrix.
					if (q.BlendMode != PdfBlendMode.Normal || q.DetachDomain != null)
					{
						if (!_nextGenEngine)
						{
							DatabaseList.ReduceResource(matrix, extents);
						}
					}

					PdfTransparencyGroup transparencyGroup = formXObject.TransparencyGroup as PdfTransparencyGroup;
					if (transparencyGroup != null)
					{
						// With a transparency group under a Normal blend and no soft mask, the
						// extents are transformed here. A non-Normal blend or a soft mask already
						// transformed them above.
						// This keeps the extents from being mapped twice on the same path.
						if (q.BlendMode == PdfBlendMode.Normal && q.DetachDomain == null && !_nextGenEngine)
						{
							DatabaseList.ReduceResource(matrix, extents);
						}
						// The group is opened with qsub here and closed with the caller's q after
						// the restore.
						this.BeginTransparencyGroup(extents, qsub, transparencyGroup);
					}

					// The matching RestoreGraphicsState follows the parse, and both use qsub.
					this.SaveGraphicsState(qsub);

					matrix = qsub.CTM;

					this.ClipPath(path, qsub, PdfFillMode.None, false);

					// The child parser starts from qsub and takes every other setting from fields
					// set by RenderPage or ProcessOutline, so RenderForm can only run after one of
					// them.
					ConditionSerializer parser = new ConditionSerializer(qsub, _deleteOperationRegistry, _index, _renderErrors, _pathBufferRenderer, _activeTileRenderer, _layerRenderMode, _processPathIsolated, _threadCount);

					parser.EditDirectory = _errorHandling;
					parser.childVariable = _fontSubstitution;
					parser.Context = new PdfFormXObject(form);
					parser.CheckMenuItem = _imageDecoderContext;

					// Registered so SaveToolbox can stop nested form parsing as well.
					_ongoingRenderers.Add(parser);

					this.AttachHandlers(parser);

					// Only page-content errors are caught here, under the same rule as RenderPage.
					// Other exceptions go on to the catch blocks of RenderPage or ProcessOutline.
					try
					{
						parser.ParseContent(form.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						if (_errorHandling == PdfRenderingErrorHandling.RenderOnly || _errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}

					parser.HandleEndParsing();

					this.DetachHandlers(parser);

					bool res = _ongoingRenderers.Remove(parser);

					this.RestoreGraphicsState(qsub);

					if (transparencyGroup != null)
					{
						this.EndTransparencyGroup(q, transparencyGroup);
					}
				}
			}
		}

		/// <summary>
		/// When the state has a soft mask, maps the mask's BBox and renders the mask form into the
		/// ResourceTree between AddFunction and SaveToolbox. LoadTextFile is called in either case,
		/// with or without a mask.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState q)
		{
			if (q.DetachDomain != null)
			{
				double[] softMaskBox = StubSite.QuoteXmlFile(q.DetachDomain.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix softMaskMatrix = new PdfMatrix(q.CTM);
				PdfMatrix origMatrix = q.CTM;

				if (q.DetachDomain.Mask.Matrix != null)
				{
					softMaskMatrix.Multiply(q.DetachDomain.Mask.Matrix, false);
				}

				// Outside the next-gen path the box is mapped by the mask matrix and then by
				// _renderMatrix, and q.CTM is left alone. On the next-gen path the box stays
				// unmapped and q.CTM holds the combined matrix until after AddFunction.
				if (!_nextGenEngine)
				{
					DatabaseList.ReduceResource(softMaskMatrix, softMaskBox);
					DatabaseList.ReduceResource(_renderMatrix, softMaskBox);
				}
				else
				{
					q.CTM = softMaskMatrix;
				}

				this._opearionResourceLocator.AddFunction(softMaskBox, q);

				q.CTM = origMatrix;

				// The mask is drawn with a state that has no soft mask, a Normal blend and full
				// alpha, so the mask content is neither masked again nor faded.
				PdfRenderingGraphicsState sq = new PdfRenderingGraphicsState(q);

				sq.DetachDomain = null;
				sq.BlendMode = PdfBlendMode.Normal;
				sq.FillAlpha = 1;
				sq.StrokeAlpha = 1;

				// The mask's transparency group is detached for the RenderForm call and put back
				// right after it.
				PdfGroupXObject group = q.DetachDomain.Mask.TransparencyGroup;

				q.DetachDomain.Mask.TransparencyGroup = null;

				this.RenderForm(q.DetachDomain.Mask.CosDictionary as PdfCosStream, sq, false);

				q.DetachDomain.Mask.TransparencyGroup = group;

				this._opearionResourceLocator.SaveToolbox(q);
			}

			this._opearionResourceLocator.LoadTextFile(q);
		}

		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState q)
		{
			this._opearionResourceLocator.NavigateAssembly(pattern, q);
		}

		private void EndPattern(GraphicPattern pattern)
		{
			this._opearionResourceLocator.SaveFile(pattern);
		}

		/// <summary>
		/// Only patterns whose PatternType is 1 or missing are handled; other types leave q
		/// unchanged. The tiling cell is rendered once through BeginPattern, a child parser and
		/// EndPattern, and the resulting GraphicPattern becomes the stroke or fill pattern of q.
		/// </summary>
		private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState q, bool stroking)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				// Tiling Pattern
				PdfTilingPattern tilingPattern;
				// A PaintType of 1, or a missing one, gives a colored pattern. Every other value
				// builds an uncolored one, but only exactly 2 takes the base-color step below.
				int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				if (paintType == 1)
				{
					tilingPattern = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					tilingPattern = new PdfUncoloredTilingPattern(1, 1);
				}
				tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

				GraphicPattern rendererPattern = new GraphicPattern();
				// Missing steps default to 0, and a missing Matrix leaves the identity values
				// below.
				rendererPattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				rendererPattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

				double[] matrix = new double[] { 1, 0, 0, 1, 0, 0 };
				PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
				if(matrixArray != null)
				{
					matrix = StubSite.QuoteXmlFile(matrixArray);
				}

				rendererPattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

				// The cell is parsed in a fresh state whose CTM is the pattern matrix alone, not
				// the caller's CTM.
				PdfRenderingGraphicsState sq = new PdfRenderingGraphicsState();
				sq.CTM = new PdfMatrix(rendererPattern.Matrix);

				PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;
				// Without a BBox of at least four numbers the cell is not rendered, but the
				// pattern is still assigned to q below.
				if(bboxArray != null)
				{
					double[] bbox = StubSite.QuoteXmlFile(bboxArray);
					if (bbox.Length >= 4)
					{
						rendererPattern.Bbox = bbox;
						this.BeginPattern(rendererPattern, sq);

						// AllContent is passed in place of the layer target, so all cell content
						// is parsed. This parser is not registered in _ongoingRenderers.
						ConditionSerializer rendererChild = new ConditionSerializer(sq, _deleteOperationRegistry, _index, _renderErrors, _pathBufferRenderer, MivaFen.Rendering.PdfLayerRenderTarget.AllContent, _layerRenderMode, _processPathIsolated, _threadCount);
						rendererChild.Context = tilingPattern.PatternContainer;
						rendererChild.CheckMenuItem = _imageDecoderContext;
						rendererChild.EditDirectory = _errorHandling;

						this.AttachHandlers(rendererChild);
						rendererChild.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);

						this.DetachHandlers(rendererChild);

						this.EndPattern(rendererPattern);
					}
				}
				double[] ce;
				PdfPatternColorSpace pcs;

				if (stroking)
				{
					ce = q.StrokeColor;
					q.StrokePattern = rendererPattern;
					pcs = q.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					ce = q.FillColor;
					q.FillPattern = rendererPattern;
					pcs = q.FillColorSpace as PdfPatternColorSpace;
				}

				if (paintType == 2)
				{
					// Uncolored Tiling Pattern
					PdfColorSpace csnc = null;

					PdfCosArray arr = ((PdfColorSpace)pcs).CosObject as PdfCosArray;
					if (arr != null)
					{
						if (arr.Length > 1)
						{
							if (arr[1] is PdfCosName)
							{
								switch ((arr[1] as PdfCosName).Value)
								{
									case "DeviceRGB":
										csnc = new PdfRgbColorSpace();
										break;
									case "DeviceCMYK":
										csnc = new PdfCmykColorSpace();
										break;
									case "DeviceGray":
										csnc = new PdfGrayColorSpace();
										break;
								}

								if (csnc != null)
								{
									// Only DeviceRGB, DeviceCMYK and DeviceGray base names are
									// handled; any other base leaves ArgbFill as it was. For
									// example, rgb 255, 128, 0 gives 0xFF000000 + 0xFF0000 +
									// 0x8000 + 0 = 0xFFFF8000.
									byte[] rgb = new byte[3];
									csnc.ConvertToRgb(ce, 0, rgb, 0);
									// unchecked keeps the alpha constant as a negative int. The
									// three bytes fill the low 24 bits, so the additions never
									// carry into the alpha byte.
									rendererPattern.ArgbFill = unchecked((int)0xFF000000) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
								}
							}
						}
					}
				}
			}
		}

		private void RenderText(PdfRenderingGraphicsState q)
		{
			// When the font's TestActivator.InsertNode equals ClientQueue.idInstance, the glyphs
			// are drawn as forms by RenderType3Text. Otherwise their outlines are collected into
			// _glyphPath and painted according to the text rendering mode.
			if (!(q.QuoteIcon.EditAspect.TestActivator.InsertNode == ClientQueue.idInstance))
			{
				MivaFen.Graphics.PdfMatrix cMatrix = null;
				this._glyphPath.BuildProject();
				int startPointN = 0;
				for (int j = 0; j < q.ProcessDialog.Count; j++)
				{
					// Each glyph uses the matrix from AllocateCondition with its translation
					// replaced by the glyph's X and Y.
					cMatrix = new PdfMatrix(q.AllocateCondition);
					cMatrix.TX = q.ProcessDialog[j].X;
					cMatrix.TY = q.ProcessDialog[j].Y;
					if (q.ProcessDialog[j].VectorGlyph != null)
					{
						for (int v = 0; v < q.ProcessDialog[j].VectorGlyph.QuoteXmlFile.Count; v++)
						{
							this._glyphPath.DisableActivator(cMatrix.TX, cMatrix.TY);
							// Only the points added after startPointN are passed to ResolveProcess
							// with this glyph's matrix, so earlier glyphs are not transformed
							// again.
							startPointN = this._glyphPath.PointsCount;
							this._glyphPath.OrderDevice(q.ProcessDialog[j].VectorGlyph.QuoteXmlFile[v]);
							this._glyphPath.ResolveProcess(cMatrix, startPointN);
							this._glyphPath.ClearImage();
						}
					}
				}

				this._glyphPath.FreeStub();

				// A text clip left by an earlier Clip-mode run is applied once text is drawn in
				// any other mode, and then cleared.
				if (q.TextRenderingMode != PdfTextRenderingMode.Clip)
				{
					if (q.EditView != null)
					{
						this.ClipPath(q.EditView, q, PdfFillMode.None, false);
						q.EditView = null;
					}
				}

				// Modes not listed here draw nothing, though any pending clip has already been
				// applied above.
				switch (q.TextRenderingMode)
				{
					case PdfTextRenderingMode.Fill:
						this.FillPath(this._glyphPath, q, PdfFillMode.None, true);
						break;

					case PdfTextRenderingMode.Stroke:
						this.StrokePath(this._glyphPath, q, true);
						break;

					case PdfTextRenderingMode.FillStroke:
						this.FillPath(this._glyphPath, q, PdfFillMode.None, true);
						this.StrokePath(this._glyphPath, q, true);
						break;

					case PdfTextRenderingMode.FillClip:
						this.FillPath(this._glyphPath, q, PdfFillMode.None, true);
						this.ClipPath(this._glyphPath, q, PdfFillMode.None, true);
						break;

					case PdfTextRenderingMode.StrokeClip:
						this.StrokePath(this._glyphPath, q, true);
						this.ClipPath(this._glyphPath, q, PdfFillMode.None, true);
						break;

					case PdfTextRenderingMode.FillStrokeClip:
						this.FillPath(this._glyphPath, q, PdfFillMode.None, true);
						this.StrokePath(this._glyphPath, q, true);
						this.ClipPath(this._glyphPath, q, PdfFillMode.None, true);
						break;

					case PdfTextRenderingMode.Clip:
						// Clip mode draws nothing. It adds the glyph outlines to q.EditView, or
						// builds a new path from _glyphPath when none is pending, so several text
						// runs can build one clip.
						if (q.EditView != null)
						{
							q.EditView.OrderDevice(this._glyphPath);
						}
						else
						{
							q.EditView = new ExtensibleGraphicPath(this._glyphPath);
						}

						break;
				}
			}
			else
			{
				this.RenderType3Text(q);
			}
		}

		/// <summary>
		/// Draws each glyph as a small form built from the stream that CopyDrive returns for its
		/// glyph index, using the cache's ExtractLine matrix as the form Matrix.
		/// </summary>
		private void RenderType3Text(PdfRenderingGraphicsState q)
		{
			MivaFen.Graphics.PdfMatrix cMatrix = null;
			QueueFactory shapeGlyphCache = q.QuoteIcon.EditAspect.TestActivator as QueueFactory;

			// A font without its own Resources borrows the page's. The entry is written into the
			// font dictionary itself, so it stays there after this call.
			if (q.FontDictionary[PdfNames.Resources] == null)
			{
				q.FontDictionary[PdfNames.Resources] = this._parentPdfPage.CosDictionary[PdfNames.Resources];
			}

			PdfRenderingGraphicsState sq = new PdfRenderingGraphicsState(q);

			// Glyph forms are stroked with the fill color, so their strokes and fills paint alike.
			sq.StrokeColor = q.FillColor;
			sq.StrokeColorSpace = q.FillColorSpace;

			double[] parameters = new double[3];

			for (int j = 0; j < sq.ProcessDialog.Count; j++)
			{
				cMatrix = new PdfMatrix(sq.AllocateCondition);
				cMatrix.TX = sq.ProcessDialog[j].X;
				cMatrix.TY = sq.ProcessDialog[j].Y;

				// The CTM is reset from q.CTM before each glyph, so glyph offsets do not build up
				// across the run.
				sq.CTM.UpdateFrom(q.CTM);
				sq.CTM.Multiply(cMatrix);

				PdfMatrix glyphRenderMatrix = shapeGlyphCache.ExtractLine;

				PdfStream shape = shapeGlyphCache.CopyDrive(sq.ProcessDialog[j].GlyphIndex);

				if (shape != null)
				{
					bool isNotdef = sq.QuoteIcon.GenerateLine(sq.ProcessDialog[j].GlyphIndex,
						parameters);

					// A zero from GenerateLine becomes 10, so the BBox below is never empty. For
					// example, 0 becomes 10 and gives a BBox of -100 -100 100 100, while 50 gives
					// -500 -500 500 500.
					if (parameters[2] == 0)
					{
						parameters[2] = 10;
					}

					// The shape is rewound and read into a new array, and the glyph form gets its
					// own stream, BBox, Matrix and Resources.
					shape.Position = 0;
					byte[] streamContent = new byte[shape.Length];
					int len = shape.Read(streamContent, 0, streamContent.Length);

					PdfCosStream typeD3glyphStream = new PdfCosStream();
					typeD3glyphStream.Stream = streamContent;

					PdfCosArray bbox = new PdfCosArray();
					bbox.Add(new PdfCosNumber(-parameters[2] * 10));
					bbox.Add(new PdfCosNumber(-parameters[2] * 10));
					bbox.Add(new PdfCosNumber(parameters[2] * 10));
					bbox.Add(new PdfCosNumber(parameters[2] * 10));
					typeD3glyphStream[PdfNames.BBox] = bbox;

					PdfCosArray matrix = new PdfCosArray();
					matrix.Add(new PdfCosNumber(glyphRenderMatrix.M11));
					matrix.Add(new PdfCosNumber(glyphRenderMatrix.M12));
					matrix.Add(new PdfCosNumber(glyphRenderMatrix.M21));
					matrix.Add(new PdfCosNumber(glyphRenderMatrix.M22));
					matrix.Add(new PdfCosNumber(glyphRenderMatrix.TX));
					matrix.Add(new PdfCosNumber(glyphRenderMatrix.TY));

					typeD3glyphStream[PdfNames.Matrix] = matrix;

					typeD3glyphStream[PdfNames.Resources] = sq.FontDictionary[PdfNames.Resources];

					this.RenderForm(typeD3glyphStream, sq, true);
				}
			}
		}

		/// <summary>
		/// Copies the group bounds before mapping them by _renderMatrix, so the caller's extents
		/// stay unmapped and the ResourceTree receives both versions.
		/// </summary>
		private void BeginTransparencyGroup(double[] group, PdfRenderingGraphicsState q, PdfTransparencyGroup transparencyGroup)
		{
			double[] groupRenderBbox = new double[group.Length];
			Array.Copy(group, groupRenderBbox, group.Length);

			DatabaseList.ReduceResource(_renderMatrix, groupRenderBbox);

			this._opearionResourceLocator.ProcessOutline(group, groupRenderBbox, q, transparencyGroup);
		}

		private void EndTransparencyGroup(PdfRenderingGraphicsState parentQ, PdfTransparencyGroup transparencyGroup)
		{
			// The group is closed with the caller's state, not with the child state used inside
			// the form.
			this._opearionResourceLocator.CleanXmlFile(parentQ, transparencyGroup);
		}

		#endregion Private Methods

		#region Fields

		private ExtensibleGraphicPath _glyphPath;
		/// <summary>
		/// Set only by SaveToolbox, and read before and during each render step.
		/// </summary>
		private bool _renderCancelled;
		private PdfRenderingErrorHandling _errorHandling;

		/// <summary>
		/// Holds the page and form parsers currently parsing, so that SaveToolbox can stop them.
		/// </summary>
		private List<ConditionSerializer> _ongoingRenderers;

		private PdfPage _parentPdfPage;
		private int _index;
		private List<PdfRenderingError> _renderErrors;
		/// <summary>
		/// Set per page or per annotation by DisableActivator and AddFunction. Tiling-pattern
		/// paints, soft masks and transparency groups also use it.
		/// </summary>
		private PdfMatrix _renderMatrix;

		//for Renderer
		private bool _nextGenEngine;
		/// <summary>
		/// Copied from the settings with 0 raised to 1, then passed to every child parser.
		/// </summary>
		private int _threadCount;
		private bool _processPathIsolated;
		PdfFontSubstitution _fontSubstitution;

		/// <summary>
		/// Target of every drawing call, so it must be set before any parse starts.
		/// </summary>
		private ResourceTree _opearionResourceLocator;

		/// <summary>
		/// Taken from the settings and passed to every parser this instance creates.
		/// </summary>
		private Dictionary<long, object> _deleteOperationRegistry;
		private PdfLayerRenderTarget _activeTileRenderer;
		private PdfCosDictionary _layerRenderMode;

		//for Renderer
		private byte[] _pathBufferRenderer;
		/// <summary>
		/// Built per render call and shared by the page, form and pattern parsers of that call.
		/// </summary>
		private PdfImageDecoderContext _imageDecoderContext;

		#endregion
	}
}
