/*
 * Renders one PDF page by parsing its content and its annotation appearances, and passes each
 * drawing event the parser raises on to a PageResolver. ConnectCommand builds the page-to-device
 * matrix and, unless ReduceView has already cancelled, calls StartAsyncParsing. StartAsyncParsing
 * merges the page content into one stream wrapped in q/Q, parses it with an ImageTable, then draws
 * the visible annotations. Nested content such as form XObjects, soft masks, tiling pattern cells
 * and glyph procedures is parsed by new ImageTable instances. These share this object's scratch
 * buffer, decoder context, error list and handlers through RegisterEvents. _oPageParsers is the
 * shared list that lets ReduceView stop parsers while they run.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Imaging;
using MivaFen.Forms;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Holds per-page state reused by every nested parser: the page, its index, the caller's error
	/// list, a scratch buffer, the page-to-device matrix and the settings copied in
	/// StartAsyncParsing. The cancel flag is set only by ReduceView and is never reset, so once
	/// cancelled an instance stays cancelled.
	/// </summary>
	internal class AssemblySerializer
	{
		/// <summary>
		/// Passed to every ImageTable constructor. StartAsyncParsing sets it true for a viewer
		/// context, when render threads are requested, or when the resolver is a ResourceTable.
		/// </summary>
		private bool _bStencilMode;
		/// <summary>
		/// Holds settings.RenderThreadCount, with 0 replaced by 1, and is passed to every
		/// ImageTable.
		/// </summary>
		private int _nColorsPerComponent;
		/// <summary>
		/// A single 1 MiB buffer made in the constructor and handed to every parser this instance
		/// creates, nested ones included.
		/// </summary>
		private byte[] _oTempBuffer;
		/// <summary>
		/// When true, form, soft-mask and transparency boxes are not passed through
		/// SelectionProvider.LoadBitmap, and the soft-mask CTM is swapped instead.
		/// </summary>
		private bool _bShowMarkupAnnotations;
		private PdfPage _oPdfPage;
		private int _nPdfPageIndex;
		/// <summary>
		/// Belongs to the caller and is shared with every parser; StartAsyncParsing appends a
		/// GenericError here when an exception is not rethrown.
		/// </summary>
		private List<PdfRenderingError> _oRenderingErrorList;
		private PdfRenderingErrorHandling _eRenderingErrorHandling;
		/// <summary>
		/// Built in ConnectCommand and used for tiling pattern painting, soft-mask boxes and
		/// transparency group boxes.
		/// </summary>
		private PdfMatrix _oPageToDevice;
		private PageResolver _oPageResolver;
		/// <summary>
		/// Parsers currently inside ParseContent. Each is added just before parsing and removed
		/// after it, so ReduceView can call Stop on whichever are active.
		/// </summary>
		private List<ImageTable> _oPageParsers;
		private PdfImageDecoderContext _oImageDecoderContext;
		private PdfFontSubstitution _oFontSubstitution;
		private Dictionary<long, object> _oRenderContext;
		private PdfLayerRenderTarget _nLayerRenderTarget;
		private PdfCosDictionary _oSearchContext;
		/// <summary>
		/// Checked before parsing starts, between page content streams and between annotations.
		/// </summary>
		private bool _bStartCancelled;

		/// <summary>
		/// Only stores state and allocates the buffer; nothing is parsed until ConnectCommand.
		/// </summary>
		internal AssemblySerializer(PdfPage page, int pageIndex, List<PdfRenderingError> renderingErrorCollection)
		{
			this._oPdfPage = page;
			this._oPageParsers = new List<ImageTable>();
			this._bStartCancelled = false;
			this._bShowMarkupAnnotations = false;
			this._nPdfPageIndex = pageIndex;
			this._oRenderingErrorList = renderingErrorCollection;
			this._oTempBuffer = new byte[1024 * 1024];
		}

		/// <summary>
		/// Returns the page index passed to the constructor.
		/// </summary>
		internal int ConnectWindow
		{
			get
			{
				return _nPdfPageIndex;
			}
		}

		/// <summary>
		/// Entry point for rendering the page. It computes _oPageToDevice, stores the resolver
		/// every handler forwards to, and starts parsing unless already cancelled. The DPI values
		/// and flags are forwarded unchanged.
		/// </summary>
		internal void ConnectCommand(PdfTileRenderer tileRenderer, PageResolver resolver, double dDpiX, double dDpiY, PdfRendererSettings settings, Dictionary<string, string> processFlags)
		{
			// The crop box is used when present, otherwise the media box.
			var dRect = _oPdfPage.CropBox == null ? this._oPdfPage.MediaBox : this._oPdfPage.CropBox;
			BoundingBox oBoundingBox = new BoundingBox(dRect.LLX, dRect.LLY, dRect.URX, dRect.URY);
			PdfStandardRectangle oPageRectangle = new PdfStandardRectangle(oBoundingBox.X1, oBoundingBox.Y1, oBoundingBox.X2, oBoundingBox.Y2);

			// Translates the box's left and top edges to the origin, flips Y, then applies the
			// page rotation. Example with scale 1 and box 0 0 612 792: page point (100,692)
			// becomes (100,-100) after the translation and (100,100) after the flip, before any
			// rotation.
			_oPageToDevice = new PdfMatrix();
			double dXScale = 1;
			double dYScale = 1;

			_oPageToDevice.Translate(-oPageRectangle.LLX, -oPageRectangle.URY);
			_oPageToDevice.Multiply(PdfMatrix.ScaledMatrix(dXScale, -dYScale), true);
			_oPageToDevice.Multiply(PdfMatrix.RotatedMatrix(this._oPdfPage.Rotation), true);

			// The text extraction flags also move the rendering surface origin to 0,0 and let a
			// tile renderer supply its own matrix. StartAsyncParsing later sets
			// _bShowMarkupAnnotations again from EXTRACT_TEXT alone.
			if ((processFlags.ContainsKey("EXTRACT_TEXT") == true) ||
				(processFlags.ContainsKey("EXTRACT_TEXT_AND_GRAPHICS") == true))
			{
				_bShowMarkupAnnotations = true;

				if (settings.RenderingSurface != null)
				{
					// Keeps the surface width and height and resets only its origin.
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (tileRenderer != null)
				{
					// For these modes the tile renderer's matrix replaces the one built above.
					_oPageToDevice = tileRenderer.GraphicRenderer.GetRenderingMatrix(oPageRectangle.LLX, oPageRectangle.LLY, oPageRectangle.URX, oPageRectangle.URY, this._oPdfPage.Rotation);
				}
			}

			if (_bStartCancelled == false)
			{
				// Stored before parsing because every event handler calls into this resolver.
				_oPageResolver = resolver;
				this.StartAsyncParsing(resolver, dDpiX, dDpiY, settings, processFlags);
			}
		}

		/// <summary>
		/// Sets the cancel flag and calls Stop on each parser now in _oPageParsers. The loops in
		/// StartAsyncParsing see the flag at their next check and return or break.
		/// </summary>
		internal void ReduceView()
		{
			this._bStartCancelled = true;

			for (int i = 0; i < this._oPageParsers.Count; i++)
			{
				this._oPageParsers[i].Stop();
			}
		}

		/// <summary>
		/// Copies the settings into fields, merges the page content, parses it with a page-level
		/// parser, then draws the annotation appearances. Exceptions are rethrown or recorded
		/// according to the error-handling setting.
		/// </summary>
		private void StartAsyncParsing(PageResolver resolver, double dDpiX, double dDpiY, PdfRendererSettings settings, Dictionary<string, string> processFlags)
		{
			// These fields let RenderFormXObject and CreateTilingPattern build nested parsers with
			// the same configuration.
			this._nLayerRenderTarget = settings.LayerRenderTarget;
			this._oSearchContext = settings.SearchConnection;
			this._oFontSubstitution = settings.FontSubstitution;
			this._oRenderContext = settings.CheckStream;
			// Replaces the value ConnectCommand may have set: only EXTRACT_TEXT leaves it true.
			this._bShowMarkupAnnotations = processFlags.ContainsKey("EXTRACT_TEXT");
			this._eRenderingErrorHandling = settings.ErrorHandling;

			var dRect = _oPdfPage.CropBox == null ? this._oPdfPage.MediaBox : this._oPdfPage.CropBox;

			// Each processing flag switches one image decoding option. The same context object is
			// given to every nested parser.
			_oImageDecoderContext = new PdfImageDecoderContext();
			_oImageDecoderContext.DecodeForRendering = processFlags.ContainsKey("PREPARE_FOR_RENDERING");
			_oImageDecoderContext.DecodeForNextGenEngine = processFlags.ContainsKey("EXTRACT_TEXT");
			_oImageDecoderContext.DecodeForNextGenNativeEngine = processFlags.ContainsKey("PREPARE_FOR_NEXT_GEN_NATIVE_ENGINE");
			_oImageDecoderContext.DecodeToBgra = processFlags.ContainsKey("PREPARE_SKIA_IMAGE");
			this._oImageDecoderContext.AlignStrideTo4Bytes = processFlags.ContainsKey("PREPARE_4_BYTE_STRIDE_ALIGNED_SKIA_IMAGE");
			_oImageDecoderContext.Force32BitImages = processFlags.ContainsKey("PREPARE_32BIT_SKIA_IMAGE");

			// /Contents may be an array of streams or a single stream. An array is concatenated
			// into a new block stream.
			PdfCosArray oPageContents = this._oPdfPage.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream oMergedStreams = null;

			if (oPageContents != null)
			{
				// Wraps the concatenation in q ... Q so any graphics state the content leaves
				// saved is restored at the end. A space after each part keeps tokens at stream
				// boundaries from running together.
				oMergedStreams = new PdfBlockStream();
				oMergedStreams.WriteByte((byte)'q');
				oMergedStreams.WriteByte((byte)'\n');

				int i = 0;

				while (i < oPageContents.Length)
				{
					// Cancelling between streams returns before any parser is created.
					if (this._bStartCancelled == true)
					{
						return;
					}

					// Array entries that are not streams are skipped.
					PdfCosStream oStream = oPageContents[i] as PdfCosStream;

					if (oStream != null)
					{
						oStream.DecodedStream.WriteTo(oMergedStreams);
						oMergedStreams.WriteByte((byte)' ');
					}

					i++;
				}

				oMergedStreams.WriteByte((byte)'Q');
				oMergedStreams.WriteByte((byte)'\n');
				PdfPageRenderer.DisableDisk(oMergedStreams, dRect);
			}
			else
			{
				// In the single-stream case, the decoded stream is used directly with a newline
				// appended. A page without /Contents leaves oMergedStreams null.
				PdfCosStream oContent = this._oPdfPage.CosDictionary[PdfNames.Contents] as PdfCosStream;

				if (oContent != null)
				{
					oMergedStreams = oContent.DecodedStream;
					oMergedStreams.WriteByte((byte)'\n');
					PdfPageRenderer.DisableDisk(oMergedStreams, dRect);
				}
			}

			if (this._bStartCancelled == true)
			{
				return;
			}

			this._bStencilMode = false;

			// Any one of these three conditions turns stencil mode on.
			if (settings.IsViewerContext == true ||
				settings.RenderThreadCount > 0 ||
				resolver is ResourceTable)
			{
				this._bStencilMode = true;
			}

			// Example: RenderThreadCount 0 gives 1, and 4 stays 4.
			this._nColorsPerComponent = settings.RenderThreadCount;

			if (this._nColorsPerComponent == 0)
			{
				this._nColorsPerComponent = 1;
			}

			try
			{
				// Created even when there is no content, because the annotation loop calls its
				// ListConnection to test optional-content visibility.
				ImageTable pageParser = new ImageTable(this._oRenderContext, this._nPdfPageIndex, this._oRenderingErrorList,
					this._oTempBuffer, settings.LayerRenderTarget, settings.SearchConnection, this._bStencilMode, this._nColorsPerComponent);

				if (oMergedStreams != null)
				{
					// The stream was just written, so it is rewound to make parsing start at its
					// first byte.
					oMergedStreams.Position = 0;
					pageParser.colorCollection = _oFontSubstitution;
					pageParser.AllocatePane = this._oImageDecoderContext;
					pageParser.Context = this._oPdfPage;
					pageParser.UpdateToolbar = this._eRenderingErrorHandling;
					// Listed only for the duration of ParseContent, and its events are wired only
					// for that span.
					this._oPageParsers.Add(pageParser);

					this.RegisterEvents(pageParser);
					pageParser.ParseContent(oMergedStreams, true, true);
					this.UnregisterEvents(pageParser);
					var removed = this._oPageParsers.Remove(pageParser);
				}

				// The caller's text, image and graphics switches are saved, forced on for
				// annotation appearances, and put back after the loop.
				bool bScreenMask = settings.RenderText;
				bool bScreenImageMask = settings.RenderImages;
				bool bScreenShadingMask = settings.RenderGraphics;

				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;

				for (int i = 0; i < this._oPdfPage.Annotations.Count; i++)
				{
					if (this._bStartCancelled == true)
					{
						break;
					}

					bool bIsVisible = true;

					// An annotation with an /OC dictionary is drawn only if the parser reports it
					// visible for the requested layer target.
					PdfCosDictionary oOc = this._oPdfPage.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;

					if (oOc != null)
					{
						bIsVisible = pageParser.ListConnection(oOc, settings.LayerRenderTarget);
					}

					if (bIsVisible == true)
					{
						// Widgets are skipped when hidden or when form field rendering is off.
						// Other annotations are skipped when annotation rendering is off or their
						// Hidden or Invisible flag is set.
						if (this._oPdfPage.Annotations[i].Type == PdfAnnotationType.Widget)
						{
							var oWidget = this._oPdfPage.Annotations[i] as PdfFieldWidget;

							if (oWidget.Visibility == PdfFieldWidgetVisibility.Hidden)
							{
								continue;
							}

							if (settings.RenderFormFields == false)
							{
								// do not parse form fields normal appearance visual stream.
								continue;
							}
						}
						else if (settings.RenderAnnotations == false ||
								 this._oPdfPage.Annotations[i].Hidden == true ||
								 this._oPdfPage.Annotations[i].Invisible == true)
						{
							// do not parse annotation normal appearance visual stream.
							continue;
						}

						this.RenderAnnotation(this._oPdfPage.Annotations[i]);
					}
				}

				settings.RenderText = bScreenMask;
				settings.RenderImages = bScreenImageMask;
				settings.RenderGraphics = bScreenShadingMask;
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is rethrown when error handling is the enum default or
				// ThrowExceptionForAnyErrors. Otherwise it ends processing without adding an entry
				// to the error list.
				if (this._eRenderingErrorHandling == default(PdfRenderingErrorHandling) ||
					this._eRenderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				// Invalid data is rethrown only under ThrowExceptionForAnyErrors and is otherwise
				// dropped without an error entry.
				if (this._eRenderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception oException)
			{
				// Any other exception is rethrown under ThrowExceptionForAnyErrors.
				if (this._eRenderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				// In the other modes it is recorded as a GenericError for this page, carrying the
				// exception message.
				PdfRenderingError oError = new PdfRenderingError(this._nPdfPageIndex,
						PdfRenderingErrorType.GenericError, oException.Message);

				this._oRenderingErrorList.Add(oError);
			}
		}

		/// <summary>
		/// Chooses the annotation's appearance stream, generating one when it is missing, and draws
		/// it as a form XObject with a matrix that maps the appearance box onto the annotation's
		/// /Rect.
		/// </summary>
		private void RenderAnnotation(PdfAnnotation annotation)
		{
			PdfCosStream oAppearanceStream = null;
			PdfCheckWidget oCheckWidget = annotation as PdfCheckWidget;

			if (oCheckWidget != null)
			{
				// Check widgets use the appearance for their current checked state, not
				// NormalAppearance.
				PdfAnnotationAppearance oAppearance = oCheckWidget.Checked == true ? oCheckWidget.CheckedStateNormalAppearance : oCheckWidget.UncheckedStateNormalAppearance;

				if (oAppearance != null)
				{
					oAppearanceStream = oAppearance.CosDictionary as PdfCosStream;
				}
			}
			else if (annotation.NormalAppearance != null)
			{
				oAppearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}

			// Only annotations that are not check widgets and have a positive-size visual
			// rectangle get an appearance generated. Anything else without a stream is not drawn.
			if (oAppearanceStream == null &&
				oCheckWidget == null &&
				annotation.VisualRectangle != null)
			{
				PdfVisualRectangle oRect = annotation.VisualRectangle;

				if (oRect.Width > 0 && oRect.Height > 0)
				{
					annotation.CreateAppearance(true);

					if (annotation.NormalAppearance != null)
					{
						oAppearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
					}
				}
			}

			if (oAppearanceStream != null)
			{
				PdfCosArray oRect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

				if (oRect != null)
				{
					Double dX1 = oRect.GetElementAsNumber(0);
					Double dY1 = oRect.GetElementAsNumber(1);
					Double dX2 = oRect.GetElementAsNumber(2);
					Double dY2 = oRect.GetElementAsNumber(3);

					// Normalises the rectangle so that x1 <= x2 and y1 <= y2. For /Rect [200 50
					// 100 10] this gives x 100..200, y 10..50, width 100 and height 40.
					if (dX2 < dX1)
					{
						double temp = dX2;
						dX2 = dX1;
						dX1 = temp;
					}

					if (dY2 < dY1)
					{
						double temp = dY2;
						dY2 = dY1;
						dY1 = temp;
					}

					Double dWidth = dX2 - dX1;
					Double dHeight = dY2 - dY1;

					PdfCosArray bbox = oAppearanceStream[PdfNames.BBox] as PdfCosArray;

					if (bbox != null)
					{
						// Zero-size rectangles, and any side of 65535 or more, are not drawn. The
						// check runs after normalisation, so width and height are never negative
						// here.
						if (dWidth != 0 &&
							dHeight != 0 &&
							dWidth < 65535 &&
							dHeight < 65535)
						{
							Double[] dAppearanceBBox = new double[] { bbox.GetElementAsNumber(0),
																	  bbox.GetElementAsNumber(1),
																	  bbox.GetElementAsNumber(2),
																	  bbox.GetElementAsNumber(3) };

							if (dAppearanceBBox[2] < dAppearanceBBox[0])
							{
								double temp = dAppearanceBBox[2];
								dAppearanceBBox[2] = dAppearanceBBox[0];
								dAppearanceBBox[0] = temp;
							}

							if (dAppearanceBBox[3] < dAppearanceBBox[1])
							{
								double temp = dAppearanceBBox[3];
								dAppearanceBBox[3] = dAppearanceBBox[1];
								dAppearanceBBox[1] = temp;
							}

							PdfCosArray oMatrix = oAppearanceStream[PdfNames.Matrix] as PdfCosArray;
							// The appearance /Matrix, or identity when it is absent, is given to
							// LoadBitmap together with the box array before the box's width and
							// height are read. Any change that call makes to the array therefore
							// feeds the scale.
							PdfMatrix oBBoxMatrix = oMatrix != null ? SelectionProvider.UpdateSolution(oMatrix) : new PdfMatrix();

							SelectionProvider.LoadBitmap(oBBoxMatrix, dAppearanceBBox);

							Double dRectWidth = dAppearanceBBox[2] - dAppearanceBBox[0];
							Double dRectHeight = dAppearanceBBox[3] - dAppearanceBBox[1];

							// A zero-size box gives scale 0. Example: box 0 0 50 20 into rect 100
							// 10 200 50 gives scale 2 and 2 and offsets 100 and 10, so box corner
							// (50,20) lands on (200,50).
							Double dScaleX = dRectWidth == 0 ? 0 : dWidth / dRectWidth;
							Double dScaleY = dRectHeight == 0 ? 0 : dHeight / dRectHeight;

							Double dOffsetX = dX1 - dAppearanceBBox[0] * dScaleX;
							Double dOffsetY = dY1 - dAppearanceBBox[1] * dScaleY;

							// A fresh state carries only this placement matrix. RenderFormXObject
							// then combines it with the appearance's own /Matrix.
							PdfRenderingGraphicsState oStateStack = new PdfRenderingGraphicsState();
							oStateStack.CTM = new PdfMatrix(dScaleX, 0, 0, dScaleY, dOffsetX, dOffsetY);
							RenderFormXObject(oAppearanceStream, oStateStack, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Subscribes this object's handlers to all fourteen parser events. Nested parsers are
		/// wired the same way, which is how form, pattern and text events from inner content reach
		/// RenderFormXObject, CreateTilingPattern and HandleText.
		/// </summary>
		private void RegisterEvents(ImageTable parser)
		{
			parser.line += new SolutionToken(this.HandleSaveGraphicState);
			parser.namesLength += new OutlineDesigner(this.HandleRestoreGraphicState);
			parser.lastUserData += new AddinLayout(this.HandleGraphicStateChanged);
			parser.outputList += new ProcessType(this.HandleStrokePath);
			parser.firstColor += new ImageInvoker(this.HandleFillPath);
			parser.addressDisposed += new SelectionSite(this.HandleFillStrokePath);
			parser.uriEnabled += new TreeNodeEditor(this.HandleClipPath);
			parser.containerHandle += new FormManager(this.HandleShading);
			parser.rootUrl += new ProjectLoader(this.HandleSoftMask);
			parser.syncObjectInstance += new EditorType(this.HandleImage);
			parser.parentColor += new EditorType(this.HandleInlineImage);
			parser.idToken += new VectorTree(this.RenderFormXObject);
			parser.colorSet += new SolutionFactory(this.CreateTilingPattern);
			parser.firstNames += new TemplateContext(this.HandleText);
		}

		/// <summary>
		/// Removes the same fourteen handlers. Removing with a new delegate instance works because
		/// C# delegate equality compares the target and the method.
		/// </summary>
		private void UnregisterEvents(ImageTable parser)
		{
			parser.line -= new SolutionToken(this.HandleSaveGraphicState);
			parser.namesLength -= new OutlineDesigner(this.HandleRestoreGraphicState);
			parser.lastUserData -= new AddinLayout(this.HandleGraphicStateChanged);
			parser.outputList -= new ProcessType(this.HandleStrokePath);
			parser.firstColor -= new ImageInvoker(this.HandleFillPath);
			parser.addressDisposed -= new SelectionSite(this.HandleFillStrokePath);
			parser.uriEnabled -= new TreeNodeEditor(this.HandleClipPath);
			parser.containerHandle -= new FormManager(this.HandleShading);
			parser.rootUrl -= new ProjectLoader(this.HandleSoftMask);
			parser.syncObjectInstance -= new EditorType(this.HandleImage);
			parser.parentColor -= new EditorType(this.HandleInlineImage);
			parser.idToken -= new VectorTree(this.RenderFormXObject);
			parser.colorSet -= new SolutionFactory(this.CreateTilingPattern);
			parser.firstNames -= new TemplateContext(this.HandleText);
		}

		/// <summary>
		/// Save, restore and state-change events go straight to the resolver. The fill and stroke
		/// handlers also call these to bracket pattern painting.
		/// </summary>
		private void HandleSaveGraphicState(PdfRenderingGraphicsState context)
		{
			this._oPageResolver.TestFile(context);
		}

		private void HandleRestoreGraphicState(PdfRenderingGraphicsState context)
		{
			this._oPageResolver.SaveCommand(context);
		}

		private void HandleGraphicStateChanged(PdfRenderingGraphicsState context)
		{
			this._oPageResolver.AllocateTeltanex(context);
		}

		/// <summary>
		/// A pattern fill with a pattern object is painted inside a save/restore pair. The path is
		/// first passed to NavigateBuilder, the same call HandleClipPath uses, then the shading or
		/// tiling pattern is painted. Any other fill, including a Pattern space with no pattern
		/// object, goes to ListImage, and a null fill colour space draws nothing.
		/// </summary>
		private void HandleFillPath(GraphicPath path, PdfRenderingGraphicsState context, PdfFillMode fillMode, bool bIsText)
		{
			if (context.FillColorSpace != null)
			{
				if (context.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (context.FillPattern != null)
					{
						if (context.FillPattern.Shading != null)
						{
							this.HandleSaveGraphicState(context);
							this._oPageResolver.NavigateBuilder(path, context, fillMode, bIsText);
							this._oPageResolver.DeployConfig(context.FillPattern.Shading, context, bIsText, false);
							// ClipDepth is lowered by one before the restore event.
							context.ClipDepth = context.ClipDepth - 1;
							this.HandleRestoreGraphicState(context);
						}
						else
						{
							this.HandleSaveGraphicState(context);
							this._oPageResolver.NavigateBuilder(path, context, fillMode, bIsText);
							// Tiling patterns are painted with the page-to-device matrix.
							this._oPageResolver.ConnectCommand(path, context, this._oPageToDevice, bIsText);
							context.ClipDepth = context.ClipDepth - 1;
							this.HandleRestoreGraphicState(context);
						}

						return;
					}
				}

				this._oPageResolver.ListImage(path, context, fillMode, bIsText);
			}
		}

		/// <summary>
		/// Follows the same scheme as HandleFillPath, with FindForm taking the path first. A
		/// Pattern space without a pattern object, and any other colour space, goes to DisableDisk.
		/// A null stroke colour space draws nothing.
		/// </summary>
		private void HandleStrokePath(GraphicPath path, PdfRenderingGraphicsState context, bool bIsText)
		{
			if (context.StrokeColorSpace != null)
			{
				if (context.StrokeColorSpace.Type == PdfColorSpaceType.Pattern &&
					context.StrokePattern != null)
				{
					if (context.StrokePattern.Shading != null)
					{
						this.HandleSaveGraphicState(context);
						this._oPageResolver.FindForm(path, context);
						this._oPageResolver.DeployConfig(context.StrokePattern.Shading, context, false, true);
						context.ClipDepth = context.ClipDepth - 1;
						this.HandleRestoreGraphicState(context);
					}
					else
					{
						this.HandleSaveGraphicState(context);
						this._oPageResolver.FindForm(path, context);
						this._oPageResolver.ConnectCommand(path, context, this._oPageToDevice, true);
						context.ClipDepth = context.ClipDepth - 1;
						this.HandleRestoreGraphicState(context);
					}
				}
				else
				{
					this._oPageResolver.DisableDisk(path, context, bIsText);
				}
			}
		}

		/// <summary>
		/// Fills, then strokes. With a zero line width the miter limit is 0 only during the stroke
		/// and is restored afterwards, so the context leaves unchanged.
		/// </summary>
		private void HandleFillStrokePath(GraphicPath path, PdfRenderingGraphicsState context, PdfFillMode fillMode, bool bIsText)
		{
			this.HandleFillPath(path, context, fillMode, bIsText);

			double dMiterLimit = context.MiterLimit;

			if (context.LineWidth == 0)
			{
				context.MiterLimit = 0;
			}

			this.HandleStrokePath(path, context, bIsText);

			if (context.LineWidth == 0)
			{
				context.MiterLimit = dMiterLimit;
			}
		}

		/// <summary>
		/// EnableAspect runs on the path before the resolver's clip call. Text clips and form boxes
		/// also come through here.
		/// </summary>
		private void HandleClipPath(GraphicPath path, PdfRenderingGraphicsState context, PdfFillMode fillMode, bool bIsText)
		{
			path.EnableAspect();
			this._oPageResolver.NavigateBuilder(path, context, fillMode, bIsText);
		}

		private void HandleShading(GraphicShading shading, PdfRenderingGraphicsState context)
		{
			this._oPageResolver.DeployConfig(shading, context, true, false);
		}

		private void HandleImage(GraphicImage image, PdfRenderingGraphicsState context)
		{
			this._oPageResolver.EnableAspect(image, context);
		}

		private void HandleInlineImage(GraphicImage image, PdfRenderingGraphicsState context)
		{
			this._oPageResolver.FormatClient(image, context);
		}

		/// <summary>
		/// Draws a form XObject on a copy of the state. It combines the caller's CTM with the form
		/// /Matrix, clips to the /BBox, opens a transparency group if the form has one, and parses
		/// the content with a wired nested parser. Annotation appearances, soft-mask forms and
		/// glyph procedures all use it.
		/// </summary>
		private void RenderFormXObject(PdfCosStream stream, PdfRenderingGraphicsState context, bool bIsGlyph)
		{
			PdfMatrix oMatrix = new PdfMatrix(context.CTM);
			PdfFormXObject oFormXObject = new PdfFormXObject(stream);
			PdfMatrix oFormMatrix = oFormXObject.Matrix;

			if (oFormMatrix != null)
			{
				oMatrix.Multiply(oFormMatrix, false);
			}

			// Changes go to a copy, so the caller's context keeps its CTM.
			PdfRenderingGraphicsState oState = new PdfRenderingGraphicsState(context);
			oState.CloseSolution = true;
			oState.CTM = oMatrix;
			oState.ResolveDeployment = TreeNodeEventArgs.SaveOptions(30411);

			PdfCosArray oBBox = stream[PdfNames.BBox] as PdfCosArray;

			// Without a /BBox nothing is drawn.
			if (oBBox != null)
			{
				double[] dBBox = ContextResolver.SaveOptions(oBBox);

				// This exact inverted box is treated as nothing to draw.
				if (dBBox[0] == 32768 && dBBox[1] == 32768 && dBBox[2] == -32768 && dBBox[3] == -32768)
				{
					return;
				}

				if (dBBox.Length >= 4)
				{
					GraphicPath oClipPath = CreateRectanglePath(dBBox);

					// The two LoadBitmap branches are mutually exclusive, because one needs a
					// non-Normal blend or a soft mask and the other needs neither. So the box is
					// passed through LoadBitmap at most once here, and never when
					// _bShowMarkupAnnotations is set.
					if (context.BlendMode != PdfBlendMode.Normal || context.PublishStream != null)
					{
						if (this._bShowMarkupAnnotations == false)
						{
							SelectionProvider.LoadBitmap(oMatrix, dBBox);
						}
					}

					PdfTransparencyGroup oTransparencyGroup = oFormXObject.TransparencyGroup as PdfTransparencyGroup;

					if (oTransparencyGroup != null)
					{
						if (context.BlendMode == PdfBlendMode.Normal && context.PublishStream == null && this._bShowMarkupAnnotations == false)
						{
							SelectionProvider.LoadBitmap(oMatrix, dBBox);
						}

						// The group is opened with the state copy and closed after parsing with
						// the original context.
						this.HandleTransparencyGroup(dBBox, oState, oTransparencyGroup);
					}

					// Save, clip to the box, parse, restore: the final restore drops the clip
					// again.
					this.HandleSaveGraphicState(oState);
					this.HandleClipPath(oClipPath, oState, PdfFillMode.Winding, false);

					ImageTable oParser = new ImageTable(oState, this._oRenderContext, this._nPdfPageIndex, this._oRenderingErrorList,
						this._oTempBuffer, this._nLayerRenderTarget, this._oSearchContext, this._bStencilMode, this._nColorsPerComponent);

					oParser.UpdateToolbar = this._eRenderingErrorHandling;
					oParser.colorCollection = this._oFontSubstitution;
					oParser.Context = new PdfFormXObject(stream);
					oParser.AllocatePane = this._oImageDecoderContext;
					// Listed so that ReduceView can stop a form partway through.
					this._oPageParsers.Add(oParser);
					this.RegisterEvents(oParser);

					try
					{
						oParser.ParseContent(stream.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						// Only invalid-content errors are filtered here. Other exceptions
						// propagate to the caller's handler. When this error is swallowed,
						// HandleEndParsing and the cleanup below still run.
						if (this._eRenderingErrorHandling == default(PdfRenderingErrorHandling) ||
							this._eRenderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}

					oParser.HandleEndParsing();
					this.UnregisterEvents(oParser);
					this._oPageParsers.Remove(oParser);
					this.HandleRestoreGraphicState(oState);

					if (oTransparencyGroup != null)
					{
						this.HandleTransparencyGroupEnd(context, oTransparencyGroup);
					}
				}
			}
		}

		/// <summary>
		/// When a soft mask is set, the mask's /BBox and a copy of the CTM combined with the mask
		/// /Matrix go to the resolver's ReduceView. The mask form is then rendered and
		/// ReplaceDevice follows. FindImage runs whether or not a mask is present.
		/// </summary>
		private void HandleSoftMask(PdfRenderingGraphicsState context)
		{
			if (context.PublishStream != null)
			{
				double[] dBBox = ContextResolver.SaveOptions(context.PublishStream.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix oMaskMatrix = new PdfMatrix(context.CTM);
				PdfMatrix oCTM = context.CTM;

				if (context.PublishStream.Mask.Matrix != null)
				{
					oMaskMatrix.Multiply(context.PublishStream.Mask.Matrix, false);
				}

				// In the default mode the box goes through LoadBitmap with the mask matrix and
				// then with the page-to-device matrix. In extraction mode the CTM is instead
				// swapped for the mask matrix during ReduceView and restored right after.
				if (this._bShowMarkupAnnotations == false)
				{
					SelectionProvider.LoadBitmap(oMaskMatrix, dBBox);
					SelectionProvider.LoadBitmap(this._oPageToDevice, dBBox);
				}
				else
				{
					context.CTM = oMaskMatrix;
				}

				this._oPageResolver.ReduceView(dBBox, context);
				context.CTM = oCTM;

				// The mask content is drawn with no mask, Normal blending and full alpha, so the
				// masked object's settings do not apply to the mask itself.
				PdfRenderingGraphicsState oMaskState = new PdfRenderingGraphicsState(context);
				oMaskState.PublishStream = null;
				oMaskState.BlendMode = PdfBlendMode.Normal;
				oMaskState.FillAlpha = 1;
				oMaskState.StrokeAlpha = 1;

				PdfGroupXObject oGroup = context.PublishStream.Mask.TransparencyGroup;
				// The mask's group is detached while the mask form is rendered and is reattached
				// afterwards.
				context.PublishStream.Mask.TransparencyGroup = null;
				this.RenderFormXObject(context.PublishStream.Mask.CosDictionary as PdfCosStream, oMaskState, false);
				context.PublishStream.Mask.TransparencyGroup = oGroup;

				this._oPageResolver.ReplaceDevice(context);
			}

			this._oPageResolver.FindImage(context);
		}

		/// <summary>
		/// Builds a closed rectangle from a [x1 y1 x2 y2] box. For box 0 0 10 5 the points visited
		/// are (0,0), (10,0), (10,5) and (0,5), followed by the close item.
		/// </summary>
		private GraphicPath CreateRectanglePath(double[] bBox)
		{
			GraphicPathItem oMoveTo = new GraphicPathItem();
			oMoveTo.ItemCommand = 1;
			oMoveTo.Points = new double[] { bBox[0], bBox[1] };
			GraphicPath oPath = new GraphicPath(oMoveTo);

			GraphicPathItem oLineTo1 = new GraphicPathItem();
			oLineTo1.ItemCommand = 2;
			oLineTo1.Points = new double[] { bBox[2], bBox[1] };
			oPath.NavigateBuilder(oLineTo1);

			GraphicPathItem oLineTo2 = new GraphicPathItem();
			oLineTo2.ItemCommand = 2;
			oLineTo2.Points = new double[] { bBox[2], bBox[3] };
			oPath.NavigateBuilder(oLineTo2);

			GraphicPathItem oLineTo3 = new GraphicPathItem();
			oLineTo3.ItemCommand = 2;
			oLineTo3.Points = new double[] { bBox[0], bBox[3] };
			oPath.NavigateBuilder(oLineTo3);

			GraphicPathItem oClose = new GraphicPathItem();
			oClose.ItemCommand = 6;
			oClose.Points = new double[0];
			oPath.NavigateBuilder(oClose);

			return oPath;
		}

		/// <summary>
		/// Forwards to the resolver before a tiling cell is parsed; RestoreTilingPatternContext
		/// forwards after it.
		/// </summary>
		private void SetTilingPatternContext(GraphicPattern pattern, PdfRenderingGraphicsState context)
		{
			this._oPageResolver.ResolveNetwork(pattern, context);
		}

		private void RestoreTilingPatternContext(GraphicPattern pattern)
		{
			this._oPageResolver.ConnectWindow(pattern);
		}

		/// <summary>
		/// Handles only PatternType 1, which is also the default when the key is absent. It builds
		/// a GraphicPattern from XStep, YStep, /Matrix and /BBox and parses the cell between the
		/// two tiling-context calls. It then sets the pattern as the context's stroke or fill
		/// pattern.
		/// </summary>
		private void CreateTilingPattern(PdfCosDictionary cosDictionary, PdfRenderingGraphicsState context, bool bStroke)
		{
			if ((int)cosDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				PdfTilingPattern oTilingPattern = null;

				// PaintType 1 gives a coloured pattern. Any other value, 2 included, gives an
				// uncoloured one.
				int nPaintType = (int)cosDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

				if (nPaintType == 1)
				{
					oTilingPattern = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					oTilingPattern = new PdfUncoloredTilingPattern(1, 1);
				}

				oTilingPattern.PatternContainer = new PdfFormXObject(cosDictionary as PdfCosStream);

				GraphicPattern oPattern = new GraphicPattern();
				// Missing steps default to 0.
				oPattern.XStep = cosDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				oPattern.YStep = cosDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

				// The matrix is identity unless the dictionary has /Matrix.
				double[] dMatrix = new double[] { 1, 0, 0, 1, 0, 0 };

				PdfCosArray oMatrix = cosDictionary[PdfNames.Matrix] as PdfCosArray;

				if (oMatrix != null)
				{
					dMatrix = ContextResolver.SaveOptions(oMatrix);
				}

				oPattern.Matrix = new PdfMatrix(dMatrix[0], dMatrix[1], dMatrix[2], dMatrix[3], dMatrix[4], dMatrix[5]);

				// The cell content starts from the pattern matrix alone, not from the page CTM.
				PdfRenderingGraphicsState oStateStack = new PdfRenderingGraphicsState();
				oStateStack.CTM = new PdfMatrix(oPattern.Matrix);

				PdfCosArray oBBox = cosDictionary[PdfNames.BBox] as PdfCosArray;

				if (oBBox != null)
				{
					double[] dBBox = ContextResolver.SaveOptions(oBBox);

					if (dBBox.Length >= 4)
					{
						oPattern.Bbox = dBBox;
						this.SetTilingPatternContext(oPattern, oStateStack);

						// This parser uses AllContent as its layer target rather than the
						// configured one.
						ImageTable oParser = new ImageTable(oStateStack, this._oRenderContext, this._nPdfPageIndex, this._oRenderingErrorList,
							this._oTempBuffer, PdfLayerRenderTarget.AllContent, this._oSearchContext, this._bStencilMode, this._nColorsPerComponent);

						oParser.Context = oTilingPattern.PatternContainer;
						oParser.AllocatePane = this._oImageDecoderContext;
						oParser.UpdateToolbar = this._eRenderingErrorHandling;
						this.RegisterEvents(oParser);
						oParser.ParseContent((cosDictionary as PdfCosStream).DecodedStream, true, true);
						this.UnregisterEvents(oParser);
						this.RestoreTilingPatternContext(oPattern);
					}
				}

				Double[] dFillColor;
				PdfPatternColorSpace oPatternColorSpace;

				if (bStroke == true)
				{
					dFillColor = context.StrokeColor;
					context.StrokePattern = oPattern;
					oPatternColorSpace = context.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					dFillColor = context.FillColor;
					context.FillPattern = oPattern;
					oPatternColorSpace = context.FillColorSpace as PdfPatternColorSpace;
				}

				// An uncoloured pattern takes its colour from the current colour components,
				// converted through the device space named as the second element of the pattern
				// colour space array. Any other space leaves ArgbFill unset.
				if (nPaintType == 2)
				{
					PdfColorSpace oUnderlyingCS = null;
					PdfCosArray oCsArray = oPatternColorSpace.CosObject as PdfCosArray;

					if (oCsArray != null)
					{
						if (oCsArray.Length > 1)
						{
							if (oCsArray[1] is PdfCosName)
							{
								switch ((oCsArray[1] as PdfCosName).Value)
								{
									case "DeviceRGB":
										{
											oUnderlyingCS = new PdfRgbColorSpace();
											break;
										}
									case "DeviceCMYK":
										{
											oUnderlyingCS = new PdfCmykColorSpace();
											break;
										}
									case "DeviceGray":
										{
											oUnderlyingCS = new PdfGrayColorSpace();
											break;
										}
									default:
										{
											break;
										}
								}

								if (oUnderlyingCS != null)
								{
									byte[] arrRGB = new byte[3];
									oUnderlyingCS.ConvertToRgb(dFillColor, 0, arrRGB, 0);

									// Packs the colour as opaque ARGB. For RGB bytes 255, 128 and
									// 0 the result is 0xFF000000 + 0xFF0000 + 0x8000 + 0 =
									// 0xFFFF8000.
									oPattern.ArgbFill = unchecked((int)0xff000000) + (arrRGB[0] << 16) + (arrRGB[1] << 8) + arrRGB[2];
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// When the font provider's TestEmulator equals MemoryScope.uriCount, the text is drawn
		/// through glyph procedures. Otherwise each glyph's vector outline is placed at its
		/// position and merged into one path, painted according to the text rendering mode.
		/// </summary>
		private void HandleText(PdfRenderingGraphicsState context)
		{
			if (context.PrintOutline.PrintMenu.AllocateTeltanex.TestEmulator == MemoryScope.uriCount)
			{
				this.RenderGlyphProcedures(context);
			}
			else
			{
				PdfMatrix _oTempMatrix = null;
				GraphicPath oTempPath = new GraphicPath();

				for (int i = 0; i < context.ResolveDirectory.Count; i++)
				{
					// Copies context.SortToolbar for each glyph and replaces its translation with
					// the glyph's X and Y.
					_oTempMatrix = new PdfMatrix(context.SortToolbar);
					_oTempMatrix.TX = context.ResolveDirectory[i].X;
					_oTempMatrix.TY = context.ResolveDirectory[i].Y;

					if (context.ResolveDirectory[i].VectorGlyph != null)
					{
						for (int j = 0; j < context.ResolveDirectory[i].VectorGlyph.SaveOptions.Count; j++)
						{
							GraphicPath oPath = new GraphicPath(context.ResolveDirectory[i].VectorGlyph.SaveOptions[j]);
							oPath.SearchConnection(_oTempMatrix);
							oPath.DeployConfig(_oTempMatrix.TX, _oTempMatrix.TY);
							oPath.EnableAspect();
							oTempPath.ListImage(oPath);
						}
					}
				}

				oTempPath.FindForm();

				// A pending clip from earlier Clip-mode text is applied before the next non-Clip
				// text is painted, and is then cleared.
				if (context.TextRenderingMode != PdfTextRenderingMode.Clip)
				{
					if (context.FindQueue != null)
					{
						this.HandleClipPath(context.FindQueue, context, PdfFillMode.Winding, false);
						context.FindQueue = null;
					}
				}

				switch (context.TextRenderingMode)
				{
					case PdfTextRenderingMode.Fill:
						this.HandleFillPath(oTempPath, context, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.Stroke:
						this.HandleStrokePath(oTempPath, context, true);
						break;
					case PdfTextRenderingMode.FillStroke:
						this.HandleFillPath(oTempPath, context, PdfFillMode.Winding, true);
						this.HandleStrokePath(oTempPath, context, true);
						break;
					case PdfTextRenderingMode.FillClip:
						this.HandleFillPath(oTempPath, context, PdfFillMode.Winding, true);
						this.HandleClipPath(oTempPath, context, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.StrokeClip:
						this.HandleStrokePath(oTempPath, context, true);
						this.HandleClipPath(oTempPath, context, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.FillStrokeClip:
						this.HandleFillPath(oTempPath, context, PdfFillMode.Winding, true);
						this.HandleStrokePath(oTempPath, context, true);
						this.HandleClipPath(oTempPath, context, PdfFillMode.Winding, true);
						break;
					// Clip mode only collects the outline into FindQueue, appending to any earlier
					// one, so consecutive clip-only text builds one clip.
					case PdfTextRenderingMode.Clip:

						if (context.FindQueue != null)
						{
							context.FindQueue.ListImage(oTempPath);
						}
						else
						{
							context.FindQueue = oTempPath;
						}

						break;
				}
			}
		}

		/// <summary>
		/// Draws each glyph from its description stream as a form XObject. The stream bytes are
		/// copied into a new COS stream with a built-in box, the provider's glyph matrix and the
		/// font's resources, then passed to RenderFormXObject with bIsGlyph true.
		/// </summary>
		private void RenderGlyphProcedures(PdfRenderingGraphicsState context)
		{
			PdfMatrix _oTempMatrix = null;
			OptionsSerializer oGlyphProvider = context.PrintOutline.PrintMenu.AllocateTeltanex as OptionsSerializer;

			// A font without /Resources gets the page's, so glyph content can still resolve named
			// resources.
			if (context.FontDictionary[PdfNames.Resources] == null)
			{
				context.FontDictionary[PdfNames.Resources] = this._oPdfPage.CosDictionary[PdfNames.Resources];
			}

			PdfRenderingGraphicsState oState = new PdfRenderingGraphicsState(context);
			// Sets the stroke colour to the fill colour, so stroking glyph content draws in the
			// text fill colour.
			oState.StrokeColor = context.FillColor;
			oState.StrokeColorSpace = context.FillColorSpace;

			double[] dCoords = new double[3];

			for (int i = 0; i < oState.ResolveDirectory.Count; i++)
			{
				_oTempMatrix = new PdfMatrix(oState.SortToolbar);
				_oTempMatrix.TX = oState.ResolveDirectory[i].X;
				_oTempMatrix.TY = oState.ResolveDirectory[i].Y;
				// The CTM is rebuilt from the original context for every glyph, so glyph offsets
				// do not accumulate.
				oState.CTM.UpdateFrom(context.CTM);
				oState.CTM.Multiply(_oTempMatrix);

				PdfMatrix oGlyphMatrix = oGlyphProvider.SortDockingPane;
				PdfStream oGlyphDescription = oGlyphProvider.DeployRegistry(oState.ResolveDirectory[i].GlyphIndex);

				if (oGlyphDescription != null)
				{
					bool bSuccess = oState.PrintOutline.DisconnectDomain(oState.ResolveDirectory[i].GlyphIndex, dCoords);

					// A zero third coordinate becomes 10, and the box spans plus and minus ten
					// times that value: 10 gives -100..100 and 25 gives -250..250.
					if (dCoords[2] == 0)
					{
						dCoords[2] = 10;
					}

					oGlyphDescription.Position = 0;
					byte[] arrBuffer = new byte[oGlyphDescription.Length];

					int nOffset = oGlyphDescription.Read(arrBuffer, 0, arrBuffer.Length);

					PdfCosStream oContentStream = new PdfCosStream();
					oContentStream.Stream = arrBuffer;

					PdfCosArray oRect = new PdfCosArray();
					oRect.Add(new PdfCosNumber(-dCoords[2] * 10));
					oRect.Add(new PdfCosNumber(-dCoords[2] * 10));
					oRect.Add(new PdfCosNumber(dCoords[2] * 10));
					oRect.Add(new PdfCosNumber(dCoords[2] * 10));
					oContentStream[PdfNames.BBox] = oRect;

					PdfCosArray oMatrix = new PdfCosArray();
					oMatrix.Add(new PdfCosNumber(oGlyphMatrix.M11));
					oMatrix.Add(new PdfCosNumber(oGlyphMatrix.M12));
					oMatrix.Add(new PdfCosNumber(oGlyphMatrix.M21));
					oMatrix.Add(new PdfCosNumber(oGlyphMatrix.M22));
					oMatrix.Add(new PdfCosNumber(oGlyphMatrix.TX));
					oMatrix.Add(new PdfCosNumber(oGlyphMatrix.TY));
					oContentStream[PdfNames.Matrix] = oMatrix;

					oContentStream[PdfNames.Resources] = oState.FontDictionary[PdfNames.Resources];

					this.RenderFormXObject(oContentStream, oState, true);
				}
			}
		}

		/// <summary>
		/// Works on a copy, so the resolver receives both the untouched box and the one passed
		/// through LoadBitmap with the page-to-device matrix.
		/// </summary>
		private void HandleTransparencyGroup(double[] bBox, PdfRenderingGraphicsState context, PdfTransparencyGroup transparencyGroup)
		{
			Double[] dBBox = new Double[bBox.Length];
			System.Array.Copy(bBox, dBBox, bBox.Length);

			SelectionProvider.LoadBitmap(_oPageToDevice, dBBox);
			this._oPageResolver.FormatProcess(bBox, dBBox, context, transparencyGroup);
		}

		/// <summary>
		/// Closes the group that HandleTransparencyGroup opened for the same form.
		/// </summary>
		private void HandleTransparencyGroupEnd(PdfRenderingGraphicsState context, PdfTransparencyGroup transparencyGroup)
		{
			this._oPageResolver.CheckStream(context, transparencyGroup);
		}
	}
}
