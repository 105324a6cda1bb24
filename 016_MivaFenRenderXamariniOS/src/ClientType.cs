/*
 * Renders one PDF page, or a single annotation, by running content-stream parsers and forwarding
 * their drawing events to a DiskTree renderer. SaveSymbol is the page entry point. It builds
 * pageMatrix and stores the renderer, then RenderPage joins the page content, parses it and draws
 * annotations and form fields. SplitTextFile draws one annotation through RegisterActivator.
 * AttachParser hooks each parser's events onto handlers here, and form XObjects, patterns, soft
 * masks and glyph streams start nested parsers that share this instance's buffer, resource cache,
 * error list and the settings copied into fields at the start of a run. SelectMethod cancels by
 * setting a flag that is checked between steps, and by stopping every parser listed in
 * activeParsers.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Imaging;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Resources;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Tied to the page given at construction. Handlers such as StrokePath read renderer and
	/// pageMatrix, so SaveSymbol or SplitTextFile must set these before any parser event arrives.
	/// </summary>
	class ClientType
	{
		/// <summary>
		/// Set by SaveSymbol or SplitTextFile before parsing starts. Every drawing handler forwards
		/// to it, so it must be set before any parser is attached.
		/// </summary>
		private DiskTree renderer;
		private PdfPage page;
		/// <summary>
		/// Parsers running for the page and its forms, which SelectMethod stops. Entries are added
		/// before ParseContent and removed after it returns normally.
		/// </summary>
		private List<NodeProvider> activeParsers;
		/// <summary>
		/// Only SelectMethod sets this to true, and nothing clears it afterwards. SaveSymbol,
		/// RenderPage and RegisterActivator check it between steps, so a cancelled instance starts
		/// no further page or annotation work.
		/// </summary>
		private bool cancelled;
		private int pageIndex;
		private int threadCount;
		/// <summary>
		/// A 1 MiB scratch array created once per instance and handed to every NodeProvider it
		/// creates, including nested form and pattern parsers.
		/// </summary>
		private byte[] buffer;
		private List<PdfRenderingError> errors;
		private PdfRenderingErrorHandling errorHandling;
		private PdfFontSubstitution fontSubstitution;
		private PdfLayerRenderTarget layerRenderTarget;
		/// <summary>
		/// Taken from settings.UncheckQueue and passed to every parser this instance creates.
		/// </summary>
		private Dictionary<long, object> resourceCache;
		private PdfCosDictionary layerSettings;
		private PdfImageDecoderContext imageDecoderContext;
		/// <summary>
		/// Page-to-output transform built in SaveSymbol. The tiling-pattern branches of StrokePath
		/// and FillPath, soft mask boxes and transparency group boxes all read it.
		/// </summary>
		private PdfMatrix pageMatrix;
		/// <summary>
		/// One path reused for every text run RenderText draws.
		/// </summary>
		private ExtensibleGraphicPath textPath;
		/// <summary>
		/// When true, RenderForm and ApplySoftMask skip OptionsInvoker.EditAction on their boxes.
		/// ApplySoftMask then puts the mask matrix into the CTM instead.
		/// </summary>
		private bool nativeTransform;
		private bool asyncMode;
		/// <summary>
		/// Form streams whose content is being parsed right now. RenderForm skips a form already in
		/// the set, which stops a form that draws itself, directly or through other forms, from
		/// recursing without end.
		/// </summary>
		private HashSet<PdfCosStream> activeForms;

		/// <summary>
		/// errors is stored by reference, so every rendering error recorded here lands in the
		/// caller's list.
		/// </summary>
		internal ClientType(PdfPage page, int pageIndex, List<PdfRenderingError> errors)
		{
			this.page = page;

			this.activeParsers = new List<NodeProvider>();

			this.cancelled = false;

			this.nativeTransform = false;

			this.pageIndex = pageIndex;

			this.errors = errors;

			this.buffer = new byte[1048576];

			this.textPath = new ExtensibleGraphicPath();

			this.activeForms = new HashSet<PdfCosStream>();
		}

		/// <summary>
		/// Returns the page index given at construction.
		/// </summary>
		internal int DeleteStream
		{
			get { return this.pageIndex; }
		}

		/// <summary>
		/// Page entry point. It takes the crop box, or the media box when there is none, builds
		/// pageMatrix from it, optionally lets the tile renderer replace that matrix, and then
		/// renders unless already cancelled.
		/// </summary>
		internal void SaveSymbol(PdfTileRenderer tileRenderer, DiskTree renderer, double scaleX, double scaleY, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			PdfStandardRectangle pageBox = this.page.CropBox;

			if (pageBox == null)
			{
				pageBox = this.page.MediaBox;
			}

			// pageBox is rebuilt from BoundingBox's corners, and every later use in this method
			// reads the rebuilt rectangle.
			BoundingBox bounds = new BoundingBox(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);

			pageBox = new PdfStandardRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);

			this.pageMatrix = new PdfMatrix();

			double horizontalScale = 1.0;

			double verticalScale = 1.0;

			// With the steps applied in this order and rotation 0, a point maps to (x - LLX, URY -
			// y). For a box [0 0 612 792], the top-left corner (0,792) lands on (0,0) and
			// (100,692) on (100,100).
			this.pageMatrix.Translate(-pageBox.LLX, -pageBox.URY);

			this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(horizontalScale, -verticalScale), true);

			this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix((double)this.page.Rotation), true);

			// Either of these two option keys switches this instance to native transforms.
			if (options.ContainsKey(QueueResolver.AttachNetwork(3516)) || options.ContainsKey(QueueResolver.AttachNetwork(30272)))
			{
				this.nativeTransform = true;

				if (settings.RenderingSurface != null)
				{
					// The surface keeps its width and height, but its origin moves to (0,0). For
					// example, bounds at (50,20) of size 600x800 become (0,0)-(600,800).
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (tileRenderer != null)
				{
					// The tile renderer's matrix replaces the one built above entirely, rotation
					// included.
					this.pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, this.page.Rotation);
				}
			}

			// RenderPage sets nativeTransform again from only the first of the two keys. When only
			// the second key is present, it affects just the surface and matrix steps above.
			if (!cancelled)
			{
				this.renderer = renderer;
				this.RenderPage(renderer, scaleX, scaleY, settings, options);
			}
		}

		/// <summary>
		/// Entry point for drawing one annotation. It builds no pageMatrix, so pattern, soft mask
		/// and transparency group handlers read pageMatrix as an earlier SaveSymbol call on this
		/// instance left it.
		/// </summary>
		internal void SplitTextFile(Annotations.PdfAnnotation annotation, DiskTree renderer, double scaleX, double scaleY, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			this.renderer = renderer;
			this.RegisterActivator(annotation, renderer, scaleX, scaleY, settings, options);
		}

		/// <summary>
		/// The flag is set before the parsers are stopped, so RenderPage's checks end the page or
		/// annotation loop once the current parser returns.
		/// </summary>
		internal void SelectMethod()
		{
			this.cancelled = true;

			for (int index = 0; index < this.activeParsers.Count; index++)
			{
				this.activeParsers[index].Stop();
			}
		}

		/// <summary>
		/// Copies the settings it needs into fields, because nested form and pattern parsers are
		/// created later from handlers and reuse them. It then builds one content stream, parses it
		/// with the handlers attached, and draws the annotations.
		/// </summary>
		private void RenderPage(DiskTree renderer, double scaleX, double scaleY, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			this.layerRenderTarget = settings.LayerRenderTarget;

			this.layerSettings = settings.RemoveDisk;

			this.fontSubstitution = settings.FontSubstitution;

			this.resourceCache = settings.UncheckQueue;

			this.nativeTransform = options.ContainsKey(QueueResolver.AttachNetwork(3516));

			this.errorHandling = settings.ErrorHandling;

			PdfStandardRectangle pageBox = this.page.CropBox;

			if (pageBox == null)
			{
				pageBox = this.page.MediaBox;
			}

			// A fresh decoder context is made for each run. Each flag is true exactly when its
			// option key is present, whatever value the key holds.
			this.imageDecoderContext = new PdfImageDecoderContext();

			this.imageDecoderContext.DecodeForRendering = options.ContainsKey(QueueResolver.AttachNetwork(30297));

			this.imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(QueueResolver.AttachNetwork(3516));

			this.imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(QueueResolver.AttachNetwork(30330));

			this.imageDecoderContext.DecodeToBgra = options.ContainsKey(QueueResolver.AttachNetwork(30367));

			this.imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(QueueResolver.AttachNetwork(30392));

			this.imageDecoderContext.Force32BitImages = options.ContainsKey(QueueResolver.AttachNetwork(30431));

			// Contents may be an array of streams or a single stream. If it is neither,
			// contentStream stays null and only annotations are drawn.
			PdfCosArray contentsArray = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;

			PdfStream contentStream = null;

			if (contentsArray != null)
			{
				// Array parts are joined into one new stream wrapped in the PDF save and restore
				// operators q and Q, so state pushes and pops balance around the whole page
				// content.
				contentStream = new PdfBlockStream();

				contentStream.WriteByte((byte)'q');

				contentStream.WriteByte((byte)'\n');

				for (int index = 0; index < contentsArray.Length; index++)
				{
					// Cancelling here returns before the try block, so renderer.RegisterActivator
					// is not reached on this path.
					if (this.cancelled)
						return;

					// Array entries that are not streams are skipped. The space written after each
					// part keeps the last token of one part from running into the first token of
					// the next.
					PdfCosStream contentPart = contentsArray[index] as PdfCosStream;

					if (contentPart != null)
					{
						contentPart.DecodedStream.WriteTo(contentStream);

						contentStream.WriteByte((byte)' ');
					}
				}

				contentStream.WriteByte((byte)'Q');

				contentStream.WriteByte((byte)'\n');

				PdfPageRenderer.AllocateDrive(contentStream, pageBox);
			}
			else
			{
				PdfCosStream singleContent = this.page.CosDictionary[PdfNames.Contents] as PdfCosStream;

				if (singleContent != null)
				{
					// The single stream is used as it is, with a trailing newline written to it.
					contentStream = singleContent.DecodedStream;

					contentStream.WriteByte((byte)'\n');

					PdfPageRenderer.AllocateDrive(contentStream, pageBox);
				}
			}

			if (this.cancelled)
				return;

			// True in a viewer context or with a positive RenderThreadCount; otherwise true only
			// if renderer is an IconTree. For example, IsViewerContext false, RenderThreadCount 0
			// and any other renderer give false.
			this.asyncMode = !settings.IsViewerContext && settings.RenderThreadCount <= 0 ? renderer is IconTree : true;

			this.threadCount = settings.RenderThreadCount;

			// Only zero is replaced: 0 becomes 1, while a negative count is passed on unchanged.
			if (this.threadCount == 0)
				this.threadCount = 1;

			// The three filters are saved because the annotation pass below overwrites them on the
			// shared settings object.
			bool renderText = settings.RenderText;

			bool renderImages = settings.RenderImages;

			bool renderGraphics = settings.RenderGraphics;

			try
			{
				// This parser also serves the annotation pass, whose optional-content checks call
				// UnregisterOutline on it even when the page has no content stream.
				NodeProvider parser = new NodeProvider(this.resourceCache, this.pageIndex, this.errors, this.buffer, settings.LayerRenderTarget, settings.RemoveDisk, this.asyncMode, this.threadCount);

				if (contentStream != null)
				{
					// Rewinds the stream, whose position is left at the end after writing.
					contentStream.Position = 0;

					parser.lastPath = this.fontSubstitution;

					parser.ExtractToolbar = this.imageDecoderContext;

					parser.Context = this.page;

					parser.DisposePackage = this.errorHandling;

					// Added before parsing so that SelectMethod can stop it while ParseContent
					// runs.
					this.activeParsers.Add(parser);

					// Attaching must come before ParseContent, or the drawing events raised while
					// parsing would reach no handler.
					this.AttachParser(parser);

					parser.ParseContent(contentStream, true, true);

					this.DetachParser(parser);

					this.activeParsers.Remove(parser);
				}

				// Annotations and form fields are always drawn in full, whatever the text, image
				// and graphics filters are. The filters are restored, and the end of parsing is
				// reported, when this method leaves.
				settings.RenderText = true;

				settings.RenderImages = true;

				settings.RenderGraphics = true;

				// Annotations and form fields are drawn only when settings.Data is null.
				if (settings.Data == null)
				{
					for (int annotationIndex = 0; annotationIndex < this.page.Annotations.Count; annotationIndex++)
					{
						if (cancelled)
							return;

						bool visible = true;

						// An annotation with an OC dictionary is drawn only if the parser reports
						// that optional content as visible for the layer target.
						PdfCosDictionary optionalContent = this.page.Annotations[annotationIndex].CosDictionary[PdfNames.OC] as PdfCosDictionary;

						if (optionalContent != null)
						{
							visible = parser.UnregisterOutline(optionalContent, settings.LayerRenderTarget);
						}

						if (visible == true)
						{
							// A widget is drawn unless its visibility is NotDisplay or form field
							// rendering is off. Its Hidden and Invisible flags are not consulted.
							if (this.page.Annotations[annotationIndex].Type == PdfAnnotationType.Widget)
							{
								if ((this.page.Annotations[annotationIndex] as Forms.PdfFieldWidget).Visibility == Forms.PdfFieldWidgetVisibility.NotDisplay)
								{
									continue;
								}
								else if (!settings.RenderFormFields)
								{
									continue;
								}
								else
								{
									this.RenderAnnotation(this.page.Annotations[annotationIndex]);
								}
							}
							else
							{
								// Any other annotation is drawn only if annotation rendering is on
								// and it is neither Hidden nor Invisible.
								if (!settings.RenderAnnotations || this.page.Annotations[annotationIndex].Hidden || this.page.Annotations[annotationIndex].Invisible)
								{
									continue;
								}
								else
								{
									this.RenderAnnotation(this.page.Annotations[annotationIndex]);
								}
							}
						}
					}

				}
			}
			catch (PdfInvalidPageContentException)
			{
				// PdfInvalidPageContentException is rethrown under Default and
				// ThrowExceptionForAnyErrors. In any other mode it is dropped without an entry in
				// errors.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.Default || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (PdfInvalidDataException)
			{
				// PdfInvalidDataException is rethrown only under ThrowExceptionForAnyErrors. In
				// every other mode, Default included, it is dropped without an entry in errors.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (Exception ex)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				// Any other exception becomes a GenericError tagged with this page index and its
				// message, added to the shared errors list.
				PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);

				this.errors.Add(error);
			}
			finally
			{
				settings.RenderText = renderText;

				settings.RenderImages = renderImages;

				settings.RenderGraphics = renderGraphics;

				renderer.RegisterActivator();
			}
		}

		/// <summary>
		/// Draws one annotation with no page content, after the same settings copy as RenderPage.
		/// renderer.RegisterActivator is called only when RenderAnnotation completes, not after an
		/// exception that is swallowed below.
		/// </summary>
		internal void RegisterActivator(Annotations.PdfAnnotation annotation, DiskTree renderer, double scaleX, double scaleY, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			this.layerRenderTarget = settings.LayerRenderTarget;

			this.layerSettings = settings.RemoveDisk;

			this.fontSubstitution = settings.FontSubstitution;

			this.resourceCache = settings.UncheckQueue;

			this.nativeTransform = options.ContainsKey(QueueResolver.AttachNetwork(3516));

			this.errorHandling = settings.ErrorHandling;

			this.imageDecoderContext = new PdfImageDecoderContext();

			this.imageDecoderContext.DecodeForRendering = options.ContainsKey(QueueResolver.AttachNetwork(30297));

			this.imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(QueueResolver.AttachNetwork(3516));

			this.imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(QueueResolver.AttachNetwork(30330));

			this.imageDecoderContext.DecodeToBgra = options.ContainsKey(QueueResolver.AttachNetwork(30367));

			this.imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(QueueResolver.AttachNetwork(30392));

			this.imageDecoderContext.Force32BitImages = options.ContainsKey(QueueResolver.AttachNetwork(30431));

			if (this.cancelled)
				return;

			// Gives the same result as the expression in RenderPage: true in a viewer context or
			// with a positive thread count, otherwise true only for an IconTree renderer.
			this.asyncMode = !settings.IsViewerContext ? settings.RenderThreadCount <= 0 ? renderer is IconTree : true : true;

			this.threadCount = settings.RenderThreadCount;

			if (this.threadCount == 0)
				this.threadCount = 1;

			try
			{
				new NodeProvider(this.resourceCache, this.pageIndex, this.errors, this.buffer, settings.LayerRenderTarget, settings.RemoveDisk, this.asyncMode, this.threadCount);

				this.RenderAnnotation(annotation);

				renderer.RegisterActivator();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.Default || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (PdfInvalidDataException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (Exception ex)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);

				this.errors.Add(error);
			}
		}

		/// <summary>
		/// Finds or generates an appearance stream, computes a CTM that maps the stream's BBox onto
		/// the annotation's Rect, and draws the stream through RenderForm from a fresh graphics
		/// state.
		/// </summary>
		private void RenderAnnotation(Annotations.PdfAnnotation annotation)
		{
			PdfCosStream appearanceStream = null;

			Forms.PdfCheckWidget checkWidget = annotation as Forms.PdfCheckWidget;

			if (checkWidget != null)
			{
				// Check widgets draw the normal appearance for their current state. If that state
				// has none, nothing is drawn and no appearance is generated.
				PdfAnnotationAppearance appearance = checkWidget.Checked ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;

				if (appearance != null)
				{
					appearanceStream = appearance.CosDictionary as PdfCosStream;
				}
			}
			else if (annotation.NormalAppearance != null)
			{
				appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}

			// For other annotations without an appearance stream, CreateAppearance(true) generates
			// one, but only when the visual rectangle has positive width and height.
			if (appearanceStream == null && checkWidget == null)
			{
				if (annotation.VisualRectangle != null)
				{
					Graphics.PdfVisualRectangle visualRectangle = annotation.VisualRectangle;

					if (visualRectangle.Width > 0)
					{
						if (visualRectangle.Height > 0)
						{
							annotation.CreateAppearance(true);

							if (annotation.NormalAppearance != null)
							{
								appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
							}
						}
					}
				}
			}

			if (appearanceStream != null)
			{
				// Rect gives the target area. It is reordered so that llx <= urx and lly <= ury;
				// for example, [300 250 100 200] becomes [100 200 300 250].
				PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

				if (rect != null)
				{
					double llx = rect.GetElementAsNumber(0);

					double lly = rect.GetElementAsNumber(1);

					double urx = rect.GetElementAsNumber(2);

					double ury = rect.GetElementAsNumber(3);

					if (urx < llx)
					{
						double swapX = urx;

						urx = llx;

						llx = swapX;
					}

					if (ury < lly)
					{
						double swapY = ury;

						ury = lly;

						lly = swapY;
					}

					double width = urx - llx;

					double height = ury - lly;

					PdfCosArray bboxArray = ((PdfCosDictionary)appearanceStream)[PdfNames.BBox] as PdfCosArray;

					if (bboxArray != null)
					{
						// Rects of zero size, and Rects 65535 units or more wide or high, are not
						// drawn. Neither is an appearance stream without a BBox.
						if (width != 0 && height != 0)
						{
							if (width < 65535 && height < 65535)
							{
								double[] bbox = new double[] { bboxArray.GetElementAsNumber(0), bboxArray.GetElementAsNumber(1), bboxArray.GetElementAsNumber(2), bboxArray.GetElementAsNumber(3) };

								// The BBox is reordered the same way as Rect so that its widths
								// come out positive.
								if (bbox[2] < bbox[0])
								{
									double swapLeft = bbox[2];

									bbox[2] = bbox[0];

									bbox[0] = swapLeft;
								}

								if (bbox[3] < bbox[1])
								{
									double swapBottom = bbox[3];

									bbox[3] = bbox[1];

									bbox[1] = swapBottom;
								}

								PdfCosArray matrixArray = ((PdfCosDictionary)appearanceStream)[PdfNames.Matrix] as PdfCosArray;

								// The BBox is passed to OptionsInvoker.EditAction together with
								// the appearance Matrix, or identity when there is none, before
								// the scales are computed.
								OptionsInvoker.EditAction(matrixArray != null ? OptionsInvoker.ExtractPlugin(matrixArray) : new PdfMatrix(), bbox);

								// For example, Rect [100 200 300 250] and a box of [0 0 100 25]
								// give width 200, height 50, scaleX 2, scaleY 2, offsetX 100 and
								// offsetY 200, so box corner (0,0) lands on (100,200). A box of
								// zero width or height gives scale 0 instead of a division by
								// zero.
								double scaleX = bbox[2] == bbox[0] ? 0 : width / (bbox[2] - bbox[0]);

								double scaleY = bbox[3] == bbox[1] ? 0 : height / (bbox[3] - bbox[1]);

								double offsetX = llx - (bbox[0] * scaleX);

								double offsetY = lly - (bbox[1] * scaleY);

								// A fresh state is used, so nothing from the page content's
								// graphics state carries into the appearance.
								PdfRenderingGraphicsState state = new PdfRenderingGraphicsState();

								state.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, offsetX, offsetY);

								this.RenderForm(appearanceStream, state, false);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Subscribes every drawing handler to the parser's events. DetachParser removes exactly
		/// the same list, so a handler added here must also be removed there, or it stays
		/// subscribed. firstNode routes nested form XObjects back into RenderForm, which is how
		/// forms recurse.
		/// </summary>
		void AttachParser(NodeProvider parser)
		{
			parser.childPath += this.SaveGraphicsState;
			parser.activeSession += this.RestoreGraphicsState;
			parser.categoryID += this.UpdateGraphicsState;
			parser.valuesSet += this.StrokePath;
			parser.currentUri += this.FillPath;
			parser.optionsDisposed += this.FillStrokePath;
			parser.versionCollection += this.ClipPath;
			parser.outputSet += this.PaintShading;
			parser.lastOutput += this.ApplySoftMask;
			parser.categorySet += this.DrawImage;
			parser.containerToken += this.DrawInlineImage;
			parser.firstNode += this.RenderForm;
			parser.uriMap += this.SetPattern;
			parser.activeReason += this.RenderText;
		}

		/// <summary>
		/// Mirror of AttachParser, called once ParseContent has returned.
		/// </summary>
		void DetachParser(NodeProvider parser)
		{
			parser.childPath -= this.SaveGraphicsState;
			parser.activeSession -= this.RestoreGraphicsState;
			parser.categoryID -= this.UpdateGraphicsState;
			parser.valuesSet -= this.StrokePath;
			parser.currentUri -= this.FillPath;
			parser.optionsDisposed -= this.FillStrokePath;
			parser.versionCollection -= this.ClipPath;
			parser.outputSet -= this.PaintShading;
			parser.lastOutput -= this.ApplySoftMask;
			parser.categorySet -= this.DrawImage;
			parser.containerToken -= this.DrawInlineImage;
			parser.firstNode -= this.RenderForm;
			parser.uriMap -= this.SetPattern;
			parser.activeReason -= this.RenderText;
		}

		/// <summary>
		/// SaveGraphicsState and RestoreGraphicsState forward to PrintActivity and CleanStore. The
		/// pattern branches of StrokePath and FillPath use the same pair around their drawing.
		/// </summary>
		private void SaveGraphicsState(PdfRenderingGraphicsState state)
		{
			this.renderer.PrintActivity(state);
		}

		private void RestoreGraphicsState(PdfRenderingGraphicsState state)
		{
			this.renderer.CleanStore(state);
		}

		private void UpdateGraphicsState(PdfRenderingGraphicsState state)
		{
			this.renderer.InsertNode(state);
		}

		/// <summary>
		/// Nothing is drawn when the stroke colour space is null. A pattern colour space with a
		/// pattern set is painted between PrintActivity and CleanStore after the path goes to
		/// FormatMemory. A pattern space with no pattern set, or any other space, falls through to
		/// AllocateDrive.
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
							this.renderer.PrintActivity(state);

							this.renderer.FormatMemory(path, state);

							// A shading pattern goes to SortNetwork with third argument false and
							// fourth true, while FillPath passes isText and false.
							this.renderer.SortNetwork(state.StrokePattern.Shading, state, false, true);

							state.ClipDepth = state.ClipDepth - 1;

							this.renderer.CleanStore(state);
						}
						else
						{
							this.renderer.PrintActivity(state);

							this.renderer.FormatMemory(path, state);

							// A tiling pattern goes to ShowNode with pageMatrix. Here the last
							// argument is always true, where FillPath passes isText.
							this.renderer.ShowNode(path, state, this.pageMatrix, true);

							state.ClipDepth = state.ClipDepth - 1;

							this.renderer.CleanStore(state);
						}

						return;
					}
				}

				this.renderer.AllocateDrive(path, state, isText);
			}
		}
		/// <summary>
		/// Fill counterpart of StrokePath. For patterns, the path and fill mode go first to
		/// TestWindow, the same call ClipPath makes. Fills that are not patterns go to
		/// ReduceComponent.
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
							this.renderer.PrintActivity(state);

							this.renderer.TestWindow(path, state, fillMode, isText);

							this.renderer.SortNetwork(state.FillPattern.Shading, state, isText, false);

							state.ClipDepth = state.ClipDepth - 1;

							this.renderer.CleanStore(state);
						}
						else
						{
							this.renderer.PrintActivity(state);

							this.renderer.TestWindow(path, state, fillMode, isText);

							this.renderer.ShowNode(path, state, this.pageMatrix, isText);

							state.ClipDepth = state.ClipDepth - 1;

							this.renderer.CleanStore(state);
						}

						return;
					}
				}

				this.renderer.ReduceComponent(path, state, fillMode, isText);
			}

		}

		/// <summary>
		/// Fills first and then strokes, so the stroke lies over the fill. For a zero line width,
		/// the miter limit is set to 0 just for the stroke; for example, 10 becomes 0 during
		/// StrokePath and 10 again after. Other widths leave it untouched.
		/// </summary>
		private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			this.FillPath(path, state, fillMode, isText);

			double miterLimit = state.MiterLimit;

			if (state.LineWidth == 0)
			{
				state.MiterLimit = 0;
			}

			this.StrokePath(path, state, isText);

			if (state.LineWidth == 0)
			{
				state.MiterLimit = miterLimit;
			}
		}

		/// <summary>
		/// Also used by RenderForm to clip to a form BBox and by RenderText to apply queued text
		/// clips. PrintActivity is called on the path itself before it reaches TestWindow.
		/// </summary>
		private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			path.PrintActivity();

			this.renderer.TestWindow(path, state, fillMode, isText);
		}

		/// <summary>
		/// Shadings painted directly by content go to SortNetwork with third argument true and
		/// fourth false, unlike the pattern shadings in StrokePath and FillPath.
		/// </summary>
		private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			this.renderer.SortNetwork(shading, state, true, false);
		}

		/// <summary>
		/// Images drawn from XObjects and inline images go to different renderer calls:
		/// SelectTextFile and ChangeStore.
		/// </summary>
		private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.renderer.SelectTextFile(image, state);
		}

		private void DrawInlineImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.renderer.ChangeStore(image, state);
		}

		/// <summary>
		/// Builds a child state whose CTM combines the caller's CTM with the form Matrix, clips to
		/// the form BBox, and parses the form content with a new parser attached to the same
		/// handlers. A form without a BBox, or with fewer than four BBox numbers, draws nothing.
		/// </summary>
		private void RenderForm(PdfCosStream formStream, PdfRenderingGraphicsState state, bool isType3Glyph)
		{
			// The CTM is copied so that combining it with the form Matrix leaves the caller's
			// state unchanged.
			PdfMatrix matrix = new PdfMatrix(state.CTM);

			PdfFormXObject form = new PdfFormXObject(formStream);

			PdfMatrix formMatrix = form.Matrix;

			if (formMatrix != null)
			{
				matrix.Multiply(formMatrix, false);
			}

			PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(state);

			formState.DeleteXmlFile = true;

			formState.CTM = matrix;

			formState.EditWindow = QueueResolver.AttachNetwork(30464);

			PdfCosArray bboxArray = ((PdfCosDictionary)formStream)[PdfNames.BBox] as PdfCosArray;

			if (bboxArray != null)
			{
				double[] bbox = ServerEventArgs.AttachNetwork(bboxArray);

				if (bbox.Length >= 4)
				{
					// A BBox of exactly [32768 32768 -32768 -32768] draws nothing.
					if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
					{
						return;
					}

					// This check runs before any state is saved, so a skipped form leaves renderer
					// state and activeParsers unchanged.
					if (this.activeForms.Contains(formStream))
					{
						return;
					}

					// The clip path is built from the BBox as read, before the EditAction calls
					// below.
					ExtensibleGraphicPath clipPath = new DeviceSerializer(bbox);

					// Outside native transform mode, EditAction with matrix is applied to the BBox
					// at most once: here when a blend mode or soft mask is active, or below when
					// only a transparency group applies.
					if (state.BlendMode != PdfBlendMode.Normal || state.BuildSymbol != null)
					{
						if (!this.nativeTransform)
						{
							OptionsInvoker.EditAction(matrix, bbox);
						}
					}

					PdfTransparencyGroup group = form.TransparencyGroup as PdfTransparencyGroup;

					if (group != null)
					{
						if (state.BlendMode == PdfBlendMode.Normal && state.BuildSymbol == null && !this.nativeTransform)
						{
							OptionsInvoker.EditAction(matrix, bbox);
						}

						// The group is opened before SaveGraphicsState and closed after
						// RestoreGraphicsState, so it encloses the saved state and the clip.
						this.BeginTransparencyGroup(bbox, formState, group);
					}

					this.SaveGraphicsState(formState);

					matrix = formState.CTM;

					this.ClipPath(clipPath, formState, PdfFillMode.Both, false);

					// The nested parser starts from formState and reuses this instance's buffer,
					// cache, error list and the settings captured at the start of the run.
					NodeProvider parser = new NodeProvider(formState, this.resourceCache, this.pageIndex, this.errors, this.buffer, this.layerRenderTarget, this.layerSettings, this.asyncMode, this.threadCount);

					parser.DisposePackage = this.errorHandling;

					parser.lastPath = this.fontSubstitution;

					parser.Context = new PdfFormXObject(formStream);

					parser.ExtractToolbar = this.imageDecoderContext;

					this.activeParsers.Add(parser);

					this.AttachParser(parser);

					// Added just before parsing and removed in finally, so the form leaves the set
					// even if parsing throws, and a later use of the same stream that is not
					// nested is still drawn.
					this.activeForms.Add(formStream);

					try
					{
						parser.ParseContent(formStream.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						// Only PdfInvalidPageContentException is handled here, with the same
						// rethrow rule as RenderPage. Other exceptions propagate to the caller.
						if (this.errorHandling == PdfRenderingErrorHandling.Default || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							throw;
					}
					finally
					{
						this.activeForms.Remove(formStream);
					}

					parser.HandleEndParsing();

					this.DetachParser(parser);

					bool removed = this.activeParsers.Remove(parser);

					this.RestoreGraphicsState(formState);

					// The group is closed with the caller's state, not formState.
					if (group != null)
					{
						this.EndTransparencyGroup(state, group);
					}
				}
			}
		}

		/// <summary>
		/// When the state has a soft mask, this sends the mask box to the renderer, draws the
		/// mask's form content, and then calls SaveSymbol. SplitTextFile runs for every state, with
		/// or without a mask.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState state)
		{
			if (state.BuildSymbol != null)
			{
				PdfCosArray maskBoxArray = state.BuildSymbol.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray;

				double[] maskBox = ServerEventArgs.AttachNetwork(maskBoxArray);

				PdfMatrix maskMatrix = new PdfMatrix(state.CTM);

				// savedCtm keeps the caller's CTM so that the temporary swap in the native branch
				// can be undone after DeleteStream.
				PdfMatrix savedCtm = state.CTM;

				if (state.BuildSymbol.Mask.Matrix != null)
				{
					maskMatrix.Multiply(state.BuildSymbol.Mask.Matrix, false);
				}

				// Without native transforms, the mask BBox is mapped through the mask matrix and
				// then pageMatrix before it reaches DeleteStream. With them, the box stays in mask
				// space and the CTM carries the mask matrix instead.
				if (!this.nativeTransform)
				{
					OptionsInvoker.EditAction(maskMatrix, maskBox);

					OptionsInvoker.EditAction(this.pageMatrix, maskBox);
				}
				else
				{
					state.CTM = maskMatrix;
				}

				this.renderer.DeleteStream(maskBox, state);

				state.CTM = savedCtm;

				// The mask content is drawn with no soft mask, Normal blend and full alpha, so
				// RenderForm's blend and mask branch does not apply to it.
				PdfRenderingGraphicsState maskState = new PdfRenderingGraphicsState(state);

				maskState.BuildSymbol = null;

				maskState.BlendMode = PdfBlendMode.Normal;

				maskState.FillAlpha = 1;

				maskState.StrokeAlpha = 1;

				// The mask's TransparencyGroup is cleared for the RenderForm call and put back
				// afterwards.
				PdfGroupXObject savedGroup = state.BuildSymbol.Mask.TransparencyGroup;

				state.BuildSymbol.Mask.TransparencyGroup = null;

				this.RenderForm(state.BuildSymbol.Mask.CosDictionary as PdfCosStream, maskState, false);

				state.BuildSymbol.Mask.TransparencyGroup = savedGroup;

				this.renderer.SaveSymbol(state);
			}

			this.renderer.SplitTextFile(state);
		}

		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			this.renderer.SelectTeltanex(pattern, state);
		}

		private void EndPattern(GraphicPattern pattern)
		{
			this.renderer.SortGroup(pattern);
		}

		/// <summary>
		/// Builds a GraphicPattern from a pattern dictionary, renders its content between
		/// BeginPattern and EndPattern, and stores it as the stroke or fill pattern of state.
		/// </summary>
		private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke)
		{
			// Only PatternType 1 is handled, with a missing PatternType counting as 1. Any other
			// type leaves the state's patterns unchanged.
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				PdfTilingPattern tilingPattern = null;

				int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				// PaintType 1, the default, builds a coloured tiling pattern. Any other value
				// builds an uncoloured one.
				if (paintType == 1)
				{
					tilingPattern = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					tilingPattern = new PdfUncoloredTilingPattern(1, 1);
				}

				tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

				GraphicPattern pattern = new GraphicPattern();

				// A missing XStep or YStep becomes 0.
				pattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);

				pattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

				// The pattern matrix defaults to identity and is replaced only by an array of at
				// least six numbers, of which only the first six are used.
				double[] matrixValues = new double[] { 1, 0, 0, 1, 0, 0 };

				PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;

				if (matrixArray != null)
				{
					double[] values = ServerEventArgs.AttachNetwork(matrixArray);

					if (values.Length >= 6)
					{
						matrixValues = values;
					}
				}

				pattern.Matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);

				PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();

				patternState.CTM = new PdfMatrix(pattern.Matrix);

				PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;

				// Without a usable BBox, the pattern is still assigned to the state below, but no
				// content is parsed into it.
				if (bboxArray != null)
				{
					double[] bbox = ServerEventArgs.AttachNetwork(bboxArray);

					if (bbox.Length >= 4)
					{
						pattern.Bbox = bbox;

						this.BeginPattern(pattern, patternState);

						// The pattern content is always parsed with AllContent as the layer
						// target, whatever the page settings say.
						NodeProvider parser = new NodeProvider(patternState, this.resourceCache, this.pageIndex, this.errors, this.buffer, PdfLayerRenderTarget.AllContent, this.layerSettings, this.asyncMode, this.threadCount);

						parser.Context = tilingPattern.PatternContainer;

						parser.ExtractToolbar = imageDecoderContext;

						parser.DisposePackage = errorHandling;

						this.AttachParser(parser);

						parser.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);

						this.DetachParser(parser);

						this.EndPattern(pattern);
					}
				}

				double[] color;

				PdfPatternColorSpace patternColorSpace;

				if (isStroke == true)
				{
					color = state.StrokeColor;

					state.StrokePattern = pattern;

					patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					color = state.FillColor;

					state.FillPattern = pattern;

					patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
				}

				// For PaintType 2, the pattern gets a fixed colour from the current colour values,
				// read through the base colour space named second in the pattern colour space
				// array. Names other than the three checked leave ArgbFill unset.
				if (paintType == 2)
				{
					PdfColorSpace baseColorSpace = null;

					PdfCosArray colorSpaceArray = patternColorSpace.CosObject as PdfCosArray;

					if (colorSpaceArray != null)
					{
						if (colorSpaceArray.Length > 1)
						{
							if (colorSpaceArray[1] is PdfCosName)
							{
								string colorSpaceName = (colorSpaceArray[1] as PdfCosName).Value;

								if (colorSpaceName == QueueResolver.AttachNetwork(2875))
								{
									baseColorSpace = new PdfRgbColorSpace();
								}
								else if (colorSpaceName == QueueResolver.AttachNetwork(2896))
								{
									baseColorSpace = new PdfCmykColorSpace();
								}
								else if (colorSpaceName == QueueResolver.AttachNetwork(2919))
								{
									baseColorSpace = new PdfGrayColorSpace();
								}

								if (baseColorSpace != null)
								{
									byte[] rgb = new byte[3];

									baseColorSpace.ConvertToRgb(color, 0, rgb, 0);

									// Packs an opaque ARGB value: -16777216 is 0xFF000000, so rgb
									// (255, 128, 0) gives 0xFFFF8000.
									pattern.ArgbFill = ((-16777216) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2]);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Text whose font matches DriveDesigner.previousUri goes to RenderType3Text. Other text is
		/// built into textPath from each glyph's outlines, then drawn, clipped or queued as a clip
		/// according to TextRenderingMode.
		/// </summary>
		private void RenderText(PdfRenderingGraphicsState state)
		{
			if (state.LoadDevice.RemoveDisk.InsertNode.DeleteBuilder == DriveDesigner.previousUri)
			{
				RenderType3Text(state);
			}
			else
			{
				PdfMatrix glyphMatrix = null;

				// textPath is shared across calls, and FormatMemory is called on it before any
				// glyph is added.
				this.textPath.FormatMemory();

				int pointIndex = 0;

				for (int glyphIndex = 0; glyphIndex < state.ChangeTeltanex.Count; glyphIndex++)
				{
					// Each glyph gets a copy of state.Unregister whose translation is replaced by
					// the glyph's X and Y.
					glyphMatrix = new PdfMatrix(state.Unregister);

					glyphMatrix.TX = state.ChangeTeltanex[glyphIndex].X;

					glyphMatrix.TY = state.ChangeTeltanex[glyphIndex].Y;

					// Glyphs with no VectorGlyph add nothing to the path.
					if (state.ChangeTeltanex[glyphIndex].VectorGlyph != null)
					{
						for (int pathIndex = 0; pathIndex < state.ChangeTeltanex[glyphIndex].VectorGlyph.AttachNetwork.Count; pathIndex++)
						{
							this.textPath.ShowNode(glyphMatrix.TX, glyphMatrix.TY);

							// pointIndex holds the point count from before the outline is
							// appended, and InsertNode receives it together with glyphMatrix.
							pointIndex = this.textPath.PointsCount;

							this.textPath.LoadGroup(state.ChangeTeltanex[glyphIndex].VectorGlyph.AttachNetwork[pathIndex]);

							this.textPath.InsertNode(glyphMatrix, pointIndex);

							this.textPath.PrintActivity();
						}
					}
				}

				this.textPath.ChangeStore();

				// A clip queued in UpdateQueue by earlier ShowClip text is applied before the next
				// text drawn in any other mode, and then cleared.
				if (state.TextRenderingMode != PdfTextRenderingMode.ShowClip)
				{
					if (state.UpdateQueue != null)
					{
						this.ClipPath(state.UpdateQueue, state, PdfFillMode.Both, false);

						state.UpdateQueue = null;
					}
				}

				// Modes not listed here draw nothing. The clip modes draw first and then add the
				// same path as a clip.
				switch (state.TextRenderingMode)
				{
					case PdfTextRenderingMode.Fill:
						this.FillPath(this.textPath, state, PdfFillMode.Both, true);
						break;
					case PdfTextRenderingMode.Stroke:
						this.StrokePath(this.textPath, state, true);
						break;
					case PdfTextRenderingMode.FillStroke:
						this.FillPath(this.textPath, state, PdfFillMode.Both, true);
						this.StrokePath(this.textPath, state, true);
						break;
					case PdfTextRenderingMode.FillClip:
						this.FillPath(this.textPath, state, PdfFillMode.Both, true);
						this.ClipPath(this.textPath, state, PdfFillMode.Both, true);
						break;
					case PdfTextRenderingMode.StrokeClip:
						this.StrokePath(this.textPath, state, true);
						this.ClipPath(this.textPath, state, PdfFillMode.Both, true);
						break;
					case PdfTextRenderingMode.FillStrokeClip:
						this.FillPath(this.textPath, state, PdfFillMode.Both, true);
						this.StrokePath(this.textPath, state, true);
						this.ClipPath(this.textPath, state, PdfFillMode.Both, true);
						break;
					// ShowClip draws nothing. It adds the outline to the queued clip, starting a
					// new queued path from textPath when none is queued.
					case PdfTextRenderingMode.ShowClip:
						{
							if (state.UpdateQueue != null)
							{
								state.UpdateQueue.LoadGroup(this.textPath);
							}
							else
							{
								state.UpdateQueue = new ExtensibleGraphicPath(this.textPath);
							}

							break;
						}
				}
			}
		}

		/// <summary>
		/// Draws each glyph by running the font's glyph stream as a form. The CTM for each glyph is
		/// the text CTM combined with the glyph matrix, and the form Matrix is the font matrix from
		/// SortDialog.
		/// </summary>
		private void RenderType3Text(PdfRenderingGraphicsState state)
		{
			PdfMatrix glyphMatrix = null;

			LineAttribute font = state.LoadDevice.RemoveDisk.InsertNode as LineAttribute;

			// A font dictionary with no Resources entry gets the page's Resources written into it,
			// and that entry stays on the font for later calls.
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
			}

			PdfRenderingGraphicsState textState = new PdfRenderingGraphicsState(state);

			// Strokes in glyph content use the fill colour and fill colour space.
			textState.StrokeColor = state.FillColor;

			textState.StrokeColorSpace = state.FillColorSpace;

			double[] glyphMetrics = new double[3];

			for (int index = 0; index < textState.ChangeTeltanex.Count; index++)
			{
				glyphMatrix = new PdfMatrix(textState.Unregister);

				glyphMatrix.TX = textState.ChangeTeltanex[index].X;

				glyphMatrix.TY = textState.ChangeTeltanex[index].Y;

				// UpdateFrom resets textState's CTM to the text CTM for each glyph, so glyph
				// matrices do not accumulate from one glyph to the next.
				textState.CTM.UpdateFrom(state.CTM);

				textState.CTM.Multiply(glyphMatrix);

				PdfMatrix fontMatrix = font.SortDialog;

				PdfStream glyphStream = font.CloneImage(textState.ChangeTeltanex[index].GlyphIndex);

				if (glyphStream != null)
				{
					textState.LoadDevice.ReduceMenuItem(textState.ChangeTeltanex[index].GlyphIndex, glyphMetrics);

					// A zero third metric becomes 10, giving a BBox of [-100 -100 100 100]. The
					// BBox is always a square 20 times that metric wide; for example, 50 gives
					// [-500 -500 500 500].
					if (glyphMetrics[2] == 0)
						glyphMetrics[2] = 10;

					// The glyph stream is rewound and copied into a new PdfCosStream for each
					// glyph, so RenderForm's activeForms check never matches it.
					glyphStream.Position = 0;

					byte[] data = new byte[glyphStream.Length];

					int bytesRead = glyphStream.Read(data, 0, data.Length);

					PdfCosStream glyphForm = new PdfCosStream();

					glyphForm.Stream = data;

					PdfCosArray bboxArray = new PdfCosArray();

					bboxArray.Add(new PdfCosNumber(-glyphMetrics[2] * 10));

					bboxArray.Add(new PdfCosNumber(-glyphMetrics[2] * 10));

					bboxArray.Add(new PdfCosNumber(glyphMetrics[2] * 10));

					bboxArray.Add(new PdfCosNumber(glyphMetrics[2] * 10));

					glyphForm[PdfNames.BBox] = bboxArray;

					PdfCosArray matrixArray = new PdfCosArray();

					matrixArray.Add(new PdfCosNumber(fontMatrix.M11));

					matrixArray.Add(new PdfCosNumber(fontMatrix.M12));

					matrixArray.Add(new PdfCosNumber(fontMatrix.M21));

					matrixArray.Add(new PdfCosNumber(fontMatrix.M22));

					matrixArray.Add(new PdfCosNumber(fontMatrix.TX));

					matrixArray.Add(new PdfCosNumber(fontMatrix.TY));

					glyphForm[PdfNames.Matrix] = matrixArray;

					glyphForm[PdfNames.Resources] = textState.FontDictionary[PdfNames.Resources];

					this.RenderForm(glyphForm, textState, true);
				}
			}
		}

		/// <summary>
		/// The group box is passed twice: once as given, and once as a copy mapped through
		/// pageMatrix, so the caller's array is not changed.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			double[] deviceBox = new double[bbox.Length];

			Array.Copy(bbox, deviceBox, bbox.Length);

			OptionsInvoker.EditAction(this.pageMatrix, deviceBox);

			this.renderer.SelectMethod(bbox, deviceBox, state, group);
		}

		private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.renderer.DeployActivity(state, group);
		}
	}
}
