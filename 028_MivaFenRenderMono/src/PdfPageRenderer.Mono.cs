/*
 * Renders one PDF page, or the appearance of a single annotation, into a SymbolTree target. It
 * parses content streams with ViewHelper parsers and forwards each parser event to a matching call
 * on that target. CheckStore builds pageMatrix from the crop box (or the media box), a y flip and
 * the page rotation, then draws the page content and the visible annotations. HideResource instead
 * builds its matrix from the annotation's Rect height and draws only that annotation through
 * UncheckDisk. Form XObjects, soft masks, tiling patterns and Type 3 glyphs are each drawn by a
 * nested ViewHelper; it gets the same handlers and shares the work buffer, text path, error list
 * and decoder settings, and its handlers are detached when parsing ends. target must be stored
 * before parsing, since the handlers draw through it, and DeployTextFile cancels by setting a flag
 * and stopping the parsers listed in activeParsers.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Core.Cos;
using MivaFen.Core;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Imaging;
using MivaFen.Graphics.Text;
using System.IO;
using MivaFen.Core.Exceptions;
using MivaFen.Annotations;
using MivaFen.Forms;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Holds the rendering state for one PdfPage and page index; errors met while drawing are
	/// appended to the list the caller passes in.
	/// </summary>
	internal class AssemblySite
	{
		/// <summary>
		/// Glyph outline path reused by RenderText on every call and handed to nested form and
		/// pattern parsers; it comes from settings.InternalContext.ParsingGraphicPath when one is
		/// set.
		/// </summary>
		private ExtensibleGraphicPath textPath;

		private bool concurrentRendering;

		private int threadCount;

		/// <summary>
		/// Byte buffer passed to every ViewHelper created here; it is 1 MiB unless the caller
		/// supplies RenderListWorkbuffer.
		/// </summary>
		private byte[] workBuffer;

		/// <summary>
		/// When true, form and soft-mask bounding boxes skip the DiskSite.ViewPath calls made in
		/// the other mode, and a soft mask gets its matrix through state.CTM instead.
		/// </summary>
		private bool nextGenMode;

		private PdfPage page;

		private int pageIndex;

		private List<PdfRenderingError> renderingErrors;

		private PdfRenderingErrorHandling errorHandling;

		/// <summary>
		/// Transform built by CheckStore or HideResource; it is read when painting tiling patterns,
		/// soft masks and transparency groups.
		/// </summary>
		private PdfMatrix pageMatrix;

		/// <summary>
		/// Assigned by CheckStore and HideResource before any parsing; the event handlers draw
		/// through this field, not through a parameter.
		/// </summary>
		private SymbolTree target;

		/// <summary>
		/// Page and form parsers that are currently parsing. Each is added just before ParseContent
		/// and removed after it, so DeployTextFile can stop them.
		/// </summary>
		private List<ViewHelper> activeParsers;

		private PdfImageDecoderContext imageDecoderContext;

		private PdfFontSubstitution fontSubstitution;

		private Dictionary<long, Object> globalCache;

		private PdfLayerRenderTarget layerRenderTarget;

		private PdfCosDictionary copyPartition;

		/// <summary>
		/// Set only by DeployTextFile and never cleared; it is checked between the steps of page
		/// and annotation rendering.
		/// </summary>
		private bool cancelled;

		internal AssemblySite (PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> renderingErrors)
		{
			this.page = page;
			this.activeParsers = new List<ViewHelper> ();
			this.cancelled = false;
			this.nextGenMode = false;
			this.pageIndex = pageIndex;
			this.renderingErrors = renderingErrors;

			// Reuses the caller's render-list buffer when one is provided; otherwise allocates
			// 1024 * 1024 bytes for this page.
			if (settings.InternalContext.RenderListWorkbuffer != null)
				this.workBuffer = settings.InternalContext.RenderListWorkbuffer;
			else
				this.workBuffer = new byte[1024 * 1024];

			if (settings.InternalContext.ParsingGraphicPath != null) {
				this.textPath = settings.InternalContext.ParsingGraphicPath;
				// UnregisterPackage is called on a path taken from the caller before this renderer
				// uses it; a newly built path gets no such call.
				this.textPath.UnregisterPackage ();
			} else
				this.textPath = new ExtensibleGraphicPath ();
		}

		/// <summary>
		/// Exposes the page index this instance was created for.
		/// </summary>
		internal int SearchView {
			get { return this.pageIndex; }
		}

		/// <summary>
		/// Draws the whole page into target: builds pageMatrix, applies the option keys that switch
		/// on nextGenMode, then runs RenderPageContent unless DeployTextFile has already cancelled.
		/// </summary>
		internal void CheckStore (PdfTileRenderer tileRenderer, SymbolTree target, double width, double height, PdfRendererSettings settings,
			                       Dictionary<string, string> options)
		{
			// The crop box is preferred; the media box is used only when the page has no crop box.
			PdfStandardRectangle mediaBox = this.page.CropBox;
			if (mediaBox == null)
				mediaBox = this.page.MediaBox;
			
			var bounds = new BoundingBox (mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
			// Rebuilds the rectangle from a BoundingBox with the same corners, so later reads use
			// that box's X1, Y1, X2 and Y2.
			mediaBox = new PdfStandardRectangle (bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			
			pageMatrix = new PdfMatrix ();
			double scaleX = 1;
			double scaleY = 1;
			// The translation moves the upper-left corner (LLX, URY) to the origin, the y scale of
			// -1 flips the vertical axis, and the page rotation is multiplied in last.
			pageMatrix.Translate (-mediaBox.LLX, -mediaBox.URY);
			
			pageMatrix.Multiply (PdfMatrix.ScaledMatrix (scaleX, -scaleY), true);
			pageMatrix.Multiply (PdfMatrix.RotatedMatrix (this.page.Rotation), true);
			
			// Either of these two option keys switches on nextGenMode. The surface bounds are then
			// reset to start at (0, 0) with the same width and height, and a tile renderer, when
			// given, replaces pageMatrix with its own matrix for the same box and rotation.
			if (options.ContainsKey (FormContext.CleanServer (1828)) || options.ContainsKey (FormContext.CleanServer (28584))) {
				this.nextGenMode = true;
				if (settings.RenderingSurface != null)
				    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox (0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				if (tileRenderer != null)
				    pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix (mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, this.page.Rotation);
			}

			// target is stored first because the handlers attached in RenderPageContent draw
			// through this.target.
			if (!this.cancelled) {
				this.target = target;
				this.RenderPageContent (target, width, height, settings, options);
			}
		}

		/// <summary>
		/// Draws one annotation's appearance into target with a matrix built only from the height
		/// of its Rect, not from the page box. Nothing is drawn when Rect is missing or is not an
		/// array.
		/// </summary>
		internal void HideResource (PdfAnnotation annotation, SymbolTree target, double width, double height, PdfRendererSettings settings,
			                             Dictionary<string, string> options, int appearanceState){
			this.target = target;
			PdfCosArray rectArray = annotation.CosDictionary [PdfNames.Rect] as PdfCosArray;
			if (rectArray != null) {
				double rectHeight = 0;
				// The height is |y2 - y1| from Rect, so [10 700 110 750] gives 50 and the matrix
				// translates by (0, -50) before the y flip. With fewer than four entries the
				// height stays 0.
				if (rectArray.Length > 3)
					rectHeight = Math.Abs (rectArray.GetElementAsNumber (3) - rectArray.GetElementAsNumber (1));
				this.pageMatrix = new PdfMatrix ();
				double scaleX = 1;
				double scaleY = 1;
				this.pageMatrix.Translate (0, -rectHeight);
				this.pageMatrix.Multiply (PdfMatrix.ScaledMatrix (scaleX, -scaleY), true);
				this.pageMatrix.Multiply (PdfMatrix.RotatedMatrix (this.page.Rotation), true);
			
				// The same two option keys as in CheckStore switch on nextGenMode and reset the
				// surface bounds; no tile renderer matrix applies here.
				if (options.ContainsKey (FormContext.CleanServer (1828)) || options.ContainsKey (FormContext.CleanServer (28584))) {
					this.nextGenMode = true;
					if (settings.RenderingSurface != null)
				    	settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox (0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}	
				// appearanceState is passed through unchanged. A value of -1 means a check box
				// follows its own Checked value and the appearance is offset to the lower-left
				// corner of Rect.
				this.UncheckDisk (annotation, target, width, height, settings, options, appearanceState);
			}
		}

		/// <summary>
		/// Cancels rendering: sets the flag that is checked between content streams, before parsing
		/// and between annotations, and calls Stop on each parser listed in activeParsers at that
		/// moment.
		/// </summary>
		internal void DeployTextFile ()
		{
			this.cancelled = true;
			for (int i = 0; i < this.activeParsers.Count; i++)
				this.activeParsers [i].Stop ();
		}
		
		/// <summary>
		/// Copies the settings into fields and builds the image decoder context the same way
		/// RenderPageContent does. It then draws only the given annotation and calls
		/// target.UncheckDisk once that finishes.
		/// </summary>
		internal void UncheckDisk (PdfAnnotation annotation, SymbolTree target, double width, double height, PdfRendererSettings settings,
			                          Dictionary<string, string> options, int appearanceState)
		{
			this.layerRenderTarget = settings.LayerRenderTarget;
			this.copyPartition = settings.CopyPartition;
			this.fontSubstitution = settings.FontSubstitution;
			this.globalCache = settings.GlobalCache;
			this.nextGenMode = options.ContainsKey (FormContext.CleanServer (1828));
			this.errorHandling = settings.ErrorHandling;

			// Each decoder flag is on when its option key is present in options, whatever value
			// the key maps to.
			this.imageDecoderContext = new PdfImageDecoderContext ();
			this.imageDecoderContext.DecodeForRendering = options.ContainsKey (FormContext.CleanServer (28609));
			this.imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey (FormContext.CleanServer (1828));
			this.imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey (FormContext.CleanServer (28642));
			this.imageDecoderContext.DecodeToBgra = options.ContainsKey (FormContext.CleanServer (28679));
			this.imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey (FormContext.CleanServer (28704));
			this.imageDecoderContext.Force32BitImages = options.ContainsKey (FormContext.CleanServer (28743));

			// A cancel that arrived earlier skips drawing, but the fields above are still set.
			if (this.cancelled)
				return;
			
			// Concurrent rendering is used for viewer contexts, for a positive RenderThreadCount
			// or for a DirectoryToken target; a thread count of 0 is stored as 1.
			this.concurrentRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || target is DirectoryToken;
			this.threadCount = settings.RenderThreadCount;
			if (this.threadCount == 0)
				this.threadCount = 1;
			
			try {
				new ViewHelper (this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.CopyPartition, this.concurrentRendering, this.threadCount);
				
				this.RenderAnnotation (annotation, appearanceState);				
				target.UncheckDisk ();
			} catch (PdfInvalidPageContentException) {
				// Invalid page content is rethrown under the default error handling or
				// ThrowExceptionForAnyErrors; otherwise it is dropped without adding an error
				// entry.
				if (settings.ErrorHandling == default (PdfRenderingErrorHandling) || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			} catch (PdfInvalidDataException) {
				// Invalid data is rethrown only under ThrowExceptionForAnyErrors; otherwise it is
				// dropped without adding an error entry.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			} catch (Exception ex) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				// Any other exception becomes a GenericError entry for this page, carrying the
				// exception's message, unless ThrowExceptionForAnyErrors rethrew it.
				PdfRenderingError renderError = new PdfRenderingError (this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
				this.renderingErrors.Add (renderError);
			}
		}
		
		/// <summary>
		/// Chooses an appearance stream for the annotation, fits its BBox into the annotation's
		/// Rect, and draws it as a form XObject under a CTM built from that fit.
		/// </summary>
		private void RenderAnnotation (PdfAnnotation annotation, int appearanceState)
		{
			PdfCosStream pdfCosStream = null;
			PdfCheckWidget pdfCheckWidget = annotation as PdfCheckWidget;
			if (pdfCheckWidget != null) {
				// For a check widget, appearanceState -1 follows the widget's Checked value, 1
				// selects the checked appearance and any other value selects the unchecked one.
				PdfAnnotationAppearance annotationAppearance = (appearanceState == -1 ? pdfCheckWidget.Checked : (appearanceState == 1)) ? pdfCheckWidget.CheckedStateNormalAppearance : pdfCheckWidget.UncheckedStateNormalAppearance;
				if (annotationAppearance != null)
					pdfCosStream = annotationAppearance.CosDictionary as PdfCosStream;
			} else if (annotation.NormalAppearance != null)
				pdfCosStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;

			// An appearance is generated only for annotations that are not check widgets and only
			// when the visual rectangle has positive width and height. A check widget that has no
			// appearance for its state draws nothing.
			if (pdfCosStream == null && pdfCheckWidget == null) {
				if (annotation.VisualRectangle != null) {
					var visualRectangle = annotation.VisualRectangle;
					if (visualRectangle.Width > 0 && visualRectangle.Height > 0) {
						annotation.CreateAppearance (true);
						if (annotation.NormalAppearance != null)
							pdfCosStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
					}
				}
			}

			if (pdfCosStream != null) {
				PdfCosArray rect = annotation.CosDictionary [PdfNames.Rect] as PdfCosArray;
				if (rect != null) {
					double x1;
					double y1;
					double x2;
					double y2;
					// Rect is normalized so that x1 <= x2 and y1 <= y2, whatever corner order the
					// file uses.
					this.ReadNormalizedRectangle (rect, out x1, out y1, out x2, out y2);
					double width = x2 - x1;
					double height = y2 - y1;
					var bBox = pdfCosStream [PdfNames.BBox] as PdfCosArray;
					// Zero-sized rects are not drawn, and neither are rects 65535 units or more
					// across.
					if (bBox != null && width != 0 && height != 0 && width < 65535 && height < 65535) {
						double[] bounds = new double[4];
						this.ReadNormalizedRectangle (bBox, out bounds [0], out bounds [1], out bounds [2], out bounds [3]);
						var matrix = pdfCosStream [PdfNames.Matrix] as PdfCosArray;
						// The BBox numbers are passed to DiskSite.ViewPath together with the
						// appearance Matrix, or with the identity when the stream has none, before
						// the scale is computed from them.
						DiskSite.ViewPath ((matrix != null ? DiskSite.SortActivator (matrix) : new PdfMatrix ()), bounds);
						// The scale maps the bounds onto the Rect and is 0 when the bounds have no
						// extent. For example, Rect [300 400 500 500] with bounds [10 0 110 50]
						// gives scaleX 2 and scaleY 2.
						double scaleX = (bounds [2] == bounds [0]) ? 0 : width / (bounds [2] - bounds [0]);
						double scaleY = (bounds [3] == bounds [1]) ? 0 : height / (bounds [3] - bounds [1]);
						double offsetX = -(bounds [0] * scaleX);
						double offsetY = -(bounds [1] * scaleY);
						// With -1 the appearance sits at the lower-left of Rect: offsetX = 300 -
						// 10 * 2 = 280 and offsetY = 400 - 0 * 2 = 400 for the example above.
						// Otherwise the offsets are -20 and 0, which puts the start of the bounds
						// at (0, 0).
						if (appearanceState == -1) {
							offsetX = x1 - bounds [0] * scaleX;
							offsetY = y1 - bounds [1] * scaleY;
						}
						PdfRenderingGraphicsState graphicsState = new PdfRenderingGraphicsState ();
						graphicsState.CTM = new PdfMatrix (scaleX, 0, 0, scaleY, offsetX, offsetY);
						// A fresh visited set starts the form cycle check for this appearance.
						this.RenderFormXObject (pdfCosStream, graphicsState, false, new HashSet<PdfCosDictionary> ());
					}
				}
			}
		}

		/// <summary>
		/// Reads four numbers and swaps each pair so the first corner holds the smaller values;
		/// [100 200 50 20] gives x1 50, y1 20, x2 100 and y2 200.
		/// </summary>
		private void ReadNormalizedRectangle (PdfCosArray array, out double x1, out double y1, out double x2, out double y2)
		{
			x1 = array.GetElementAsNumber (0);
			y1 = array.GetElementAsNumber (1);
			x2 = array.GetElementAsNumber (2);
			y2 = array.GetElementAsNumber (3);
			if (x2 < x1) {
				double num = x2;
				x2 = x1;
				x1 = num;
			}

			if (y2 < y1) {
				double num2 = y2;
				y2 = y1;
				y1 = num2;
			}
		}

		/// <summary>
		/// Joins the page's content streams, parses them with a ViewHelper whose events draw into
		/// target, then draws the visible annotations and finally calls target.UncheckDisk.
		/// </summary>
		private void RenderPageContent (SymbolTree target, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			this.layerRenderTarget = settings.LayerRenderTarget;
			this.copyPartition = settings.CopyPartition;
			this.fontSubstitution = settings.FontSubstitution;
			this.globalCache = settings.GlobalCache;
			// nextGenMode is set again here from the first option key alone.
			this.nextGenMode = options.ContainsKey (FormContext.CleanServer (1828));
			this.errorHandling = settings.ErrorHandling;

			PdfStandardRectangle mediaBox = this.page.CropBox;
			if (mediaBox == null)
				mediaBox = this.page.MediaBox;

			this.imageDecoderContext = new PdfImageDecoderContext ();
			this.imageDecoderContext.DecodeForRendering = options.ContainsKey (FormContext.CleanServer (28609));
			this.imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey (FormContext.CleanServer (1828));
			this.imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey (FormContext.CleanServer (28642));
			this.imageDecoderContext.DecodeToBgra = options.ContainsKey (FormContext.CleanServer (28679));
			this.imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey (FormContext.CleanServer (28704));
			this.imageDecoderContext.Force32BitImages = options.ContainsKey (FormContext.CleanServer (28743));

			// Contents may be an array of streams or a single stream. Anything else leaves
			// contentStream null, and only annotations are drawn.
			var contentArray = this.page.CosDictionary [PdfNames.Contents] as PdfCosArray;
			PdfStream contentStream = null;
			if(contentArray != null) {
				// The decoded streams of the array are joined into one buffer wrapped in q ... Q,
				// so graphics state set by the content is restored when parsing reaches Q.
				contentStream = new PdfBlockStream ();
				contentStream.WriteByte ((byte)'q');
				contentStream.WriteByte ((byte)'\n');

				for (int f = 0; f < contentArray.Length; f++) {
					// Cancel is checked between streams, before parsing starts.
					if (this.cancelled)
						return;
					
					var cosStream = contentArray [f] as PdfCosStream;
					if(cosStream != null) {
						cosStream.DecodedStream.WriteTo (contentStream);
						// A space after each stream keeps the last token of one stream from
						// running into the first token of the next; "0 0 m" and "10 10 l" stay
						// separate.
						contentStream.WriteByte ((byte)' ');
					}
				}
				
				contentStream.WriteByte ((byte)'Q');
				contentStream.WriteByte ((byte)'\n');

				PdfPageRenderer.ResolveSymbol (contentStream, mediaBox);
			}
			else {
				var cosStream = this.page.CosDictionary [PdfNames.Contents] as PdfCosStream;
				if(cosStream != null) {
					// A single stream is parsed from its decoded stream directly, with a newline
					// appended and no q ... Q wrapper.
					contentStream = cosStream.DecodedStream;
					contentStream.WriteByte ((byte)'\n');

					PdfPageRenderer.ResolveSymbol (contentStream, mediaBox);
				}
			}

			if (this.cancelled)
				return;

			this.concurrentRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || target is DirectoryToken;
			this.threadCount = settings.RenderThreadCount;
			if (this.threadCount == 0)
				this.threadCount = 1;

			try {
				var parser = new ViewHelper (globalCache, pageIndex, this.renderingErrors, this.workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.CopyPartition, this.concurrentRendering, this.threadCount);

				if (contentStream != null) {
					// Rewinds the stream so parsing starts from the first byte after the writes
					// above.
					contentStream.Position = 0;
					parser.valuesSet = fontSubstitution;
					parser.IncreaseClient = this.imageDecoderContext;
					parser.Context = page;
					parser.InsertCommand = this.errorHandling;
					
					// The parser is listed in activeParsers while it parses so DeployTextFile can
					// stop it, and its handlers are attached only for the length of this parse.
					this.activeParsers.Add (parser);
					this.AttachHandlers (parser);
					
					parser.ParseContent (contentStream, true, true, new HashSet<PdfCosDictionary> ());
					this.DetachHandlers (parser);
					
					this.activeParsers.Remove (parser);
				}

				// Text, image and graphics rendering are forced on while annotations draw, and the
				// caller's three values are put back afterwards, including on the cancel return.
				var originalRenderText = settings.RenderText;
				var originalRenderImages = settings.RenderImages;
				var originalRenderGraphics = settings.RenderGraphics;
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;
				
				// Annotations are drawn only when InternalContext.Data is null.
				if (settings.InternalContext.Data == null) {
					for (int i = 0; i < page.Annotations.Count; i++) {
						if (this.cancelled) {
							settings.RenderText = originalRenderText;
							settings.RenderImages = originalRenderImages;
							settings.RenderGraphics = originalRenderGraphics;
							return;
						}
						
						bool renderAnnotation = true;
						// An annotation with an OC dictionary is drawn only if BatchBuildComponent
						// accepts it for the layer render target.
						var layerDictionary = page.Annotations [i].CosDictionary [PdfNames.OC] as PdfCosDictionary;
						if (layerDictionary != null)
							renderAnnotation = parser.BatchBuildComponent (layerDictionary, settings.LayerRenderTarget);
						
						if (renderAnnotation) {
							// Widgets are skipped when their visibility is HiddenButPrintable or
							// when RenderFormFields is off. Other annotations are skipped when
							// RenderAnnotations is off or when they are Hidden or Invisible.
							if (page.Annotations [i].Type == PdfAnnotationType.Widget) {
								if ((page.Annotations [i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.HiddenButPrintable || !settings.RenderFormFields)
									continue;
							} else if (!settings.RenderAnnotations || page.Annotations [i].Hidden || page.Annotations [i].Invisible)
								continue;

							// -1 makes a check widget use its own checked state and places the
							// appearance at its Rect in page space.
							this.RenderAnnotation (page.Annotations [i], -1);
						}
					}
					
				}
				
				settings.RenderText = originalRenderText;
				settings.RenderImages = originalRenderImages;
				settings.RenderGraphics = originalRenderGraphics;

				// Reached only when the content and the annotations finish without a cancel or an
				// exception.
				target.UncheckDisk ();
			} catch (PdfInvalidPageContentException) {
				if (settings.ErrorHandling == default (PdfRenderingErrorHandling) || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			} catch (PdfInvalidDataException) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			} catch (Exception ex) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				var renderError = new PdfRenderingError (this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
				this.renderingErrors.Add (renderError);
			}
		}

		/// <summary>
		/// Connects each parser event to the matching handler on this instance. Nested form and
		/// pattern parsers get the same set, so their events reach the same target.
		/// </summary>
		private void AttachHandlers (ViewHelper parser)
		{
			parser.nodePosition += this.OnSaveGraphicsState;
			parser.dataInstance += OnRestoreGraphicsState;
			parser.handlerDisposed += OnGraphicsStateChanged;
			parser.outputInstance += new PluginResolver (this.StrokePath);
			parser.wrapperDisposed += new ResourceTable (this.FillPath);
			parser.childWindow += this.FillStrokePath;
			parser.timerLength += this.ClipPath;
			parser.pathID += this.FillShading;
			parser.nextWindow += this.ApplySoftMask;
			parser.propStoreID += this.DrawImage;
			parser.userDataCache += this.DrawImageMask;
			parser.generatorInitialized += this.RenderFormXObject;
			parser.log += SetTilingPattern;
			parser.fontInitialized += this.RenderText;
		}

		/// <summary>
		/// Must mirror AttachHandlers. Removing a newly built PluginResolver or ResourceTable
		/// delegate still works, because delegates compare equal when their target and method
		/// match.
		/// </summary>
		private void DetachHandlers (ViewHelper parser)
		{
			parser.nodePosition -= this.OnSaveGraphicsState;
			parser.dataInstance -= OnRestoreGraphicsState;
			parser.handlerDisposed -= OnGraphicsStateChanged;
			parser.outputInstance -= new PluginResolver (this.StrokePath);
			parser.wrapperDisposed -= new ResourceTable (this.FillPath);
			parser.childWindow -= this.FillStrokePath;
			parser.timerLength -= this.ClipPath;
			parser.pathID -= this.FillShading;
			parser.nextWindow -= this.ApplySoftMask;
			parser.propStoreID -= this.DrawImage;
			parser.userDataCache -= this.DrawImageMask;
			parser.generatorInitialized -= this.RenderFormXObject;
			parser.log -= SetTilingPattern;
			parser.fontInitialized -= this.RenderText;
		}

		/// <summary>
		/// Forwards a graphics-state save to target; RenderFormXObject calls this handler directly
		/// as well.
		/// </summary>
		private void OnSaveGraphicsState (PdfRenderingGraphicsState state)
		{
			this.target.EnableXmlFile (state);
		}

		private void OnRestoreGraphicsState (PdfRenderingGraphicsState state)
		{
			this.target.IncreaseLine (state);
		}

		private void OnGraphicsStateChanged (PdfRenderingGraphicsState state)
		{
			this.target.UncheckQueue (state);
		}

		/// <summary>
		/// Strokes path into target; nothing is drawn when the stroke color space is null.
		/// </summary>
		private void StrokePath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
		{
			if (state.StrokeColorSpace != null) {
				// A pattern stroke that has a shading is drawn between a save and a restore:
				// FreeEmulator receives the path first, the shading is painted next, and ClipDepth
				// is decremented before the restore.
				if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern) {
					if (state.StrokePattern != null) {
						if (state.StrokePattern.Shading != null) {
							this.target.EnableXmlFile (state);
							this.target.FreeEmulator (path, state);
							this.target.UnregisterPackage (state.StrokePattern.Shading, state, false, true);

							state.ClipDepth = state.ClipDepth - 1;
							this.target.IncreaseLine (state);
						} else {
							this.target.EnableXmlFile (state);
							this.target.FreeEmulator (path, state);
							this.target.QuoteMethod (path, state, this.pageMatrix, true);
							state.ClipDepth = state.ClipDepth - 1;
							this.target.IncreaseLine (state);
						}
					} else
						this.target.ResolveSymbol (path, state, isText);
				} else
					this.target.ResolveSymbol (path, state, isText);
			}
		}

		/// <summary>
		/// Fills path into target the way StrokePath strokes it, except that FreeTemplate receives
		/// the path and fill mode before the pattern is painted. Solid colors go to JoinStub, and a
		/// null fill color space draws nothing.
		/// </summary>
		private void FillPath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			if (state.FillColorSpace != null) {
				if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern) {
					if (state.FillPattern != null) {
						if (state.FillPattern.Shading != null) {
							this.target.EnableXmlFile (state);
							this.target.FreeTemplate (path, state, fillMode, isText);
							this.target.UnregisterPackage (state.FillPattern.Shading, state, isText, false);
							
							state.ClipDepth = state.ClipDepth - 1;
							this.target.IncreaseLine (state);
						} else {
							this.target.EnableXmlFile (state);
							this.target.FreeTemplate (path, state, fillMode, isText);
							this.target.QuoteMethod (path, state, this.pageMatrix, isText);
							
							state.ClipDepth = state.ClipDepth - 1;
							this.target.IncreaseLine (state);
						}
					} else
						this.target.JoinStub (path, state, fillMode, isText);
				} else
					this.target.JoinStub (path, state, fillMode, isText);
			}
		}

		private void FillStrokePath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			// Fills first and then strokes the same path.
			this.FillPath (path, state, fillMode, isText);
			
			double miterLimit = state.MiterLimit;
			// With a line width of 0 the miter limit is 0 only during the stroke and is restored
			// afterwards, so a limit of 10 is still 10 for later operators.
			if (state.LineWidth == 0)
				state.MiterLimit = 0;
			
			this.StrokePath (path, state, isText);
			if (state.LineWidth == 0)
				state.MiterLimit = miterLimit;
		}

		private void ClipPath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			// EnableXmlFile is called on the path itself before target.FreeTemplate receives the
			// path with the fill mode.
			path.EnableXmlFile ();
			
			this.target.FreeTemplate (path, state, fillMode, isText);
		}

		private void FillShading (GraphicShading shading, PdfRenderingGraphicsState state)
		{
			this.target.UnregisterPackage (shading, state, true, false);
		}

		private void DrawImage (GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.target.CheckEditor (image, state);
		}

		private void DrawImageMask (GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.target.DetachActivator (image, state);
		}

		/// <summary>
		/// Draws a form stream under the given state, clipped to its BBox, using a nested parser;
		/// visitedForms stops a form that draws itself.
		/// </summary>
		private void RenderFormXObject (PdfCosStream formStream, PdfRenderingGraphicsState state, bool isGlyph, HashSet<PdfCosDictionary> visitedForms)
		{
			// A form already on the current drawing chain is skipped. It is removed again at the
			// end, so a form used twice side by side is drawn twice, while form A drawing A stops
			// at the second level.
			if (visitedForms.Contains (formStream))
				return;

			visitedForms.Add (formStream);
			
			// The form's Matrix is applied to a copy of the CTM, so the caller's state is left
			// unchanged.
			var formMatrix = new PdfMatrix (state.CTM);
			var formXObject = new PdfFormXObject (formStream);
			var matrix = formXObject.Matrix;
			
			if (matrix != null)
				formMatrix.Multiply (matrix, false);
			
			// The form draws with a copy of state; ToggleContext, CTM and SelectPath are set only
			// on that copy.
			var formState = new PdfRenderingGraphicsState (state);
			formState.ToggleContext = true;
			formState.CTM = formMatrix;
			formState.SelectPath = FormContext.CleanServer (28776);
			
			var bBox = formStream [PdfNames.BBox] as PdfCosArray;
			if (bBox != null) {
				var array = MemoryOptions.CleanServer (bBox);
				// A BBox of exactly [32768 32768 -32768 -32768] ends the call before any clipping
				// or parsing.
				if (array [0] == 32768 && array [1] == 32768 && array [2] == -32768 && array [3] == -32768)
					return;
				
				if (array.Length >= 4) {
					var graphicPath = new ActivityTree (array);
					// Outside nextGenMode, a non-Normal blend mode or a soft mask sends the BBox
					// through DiskSite.ViewPath with the form matrix.
					if (state.BlendMode != PdfBlendMode.Normal || state.RebuildVector != null) {
						if (!this.nextGenMode)
							DiskSite.ViewPath (formMatrix, array);
					}
					
					var transparencyGroup = formXObject.TransparencyGroup as PdfTransparencyGroup;
					if (transparencyGroup != null) {
						// With a transparency group, the same ViewPath call runs for Normal
						// blending without a soft mask, so outside nextGenMode the BBox goes
						// through it exactly once before the group begins.
						if (state.BlendMode == PdfBlendMode.Normal && state.RebuildVector == null && !this.nextGenMode)
							DiskSite.ViewPath (formMatrix, array);
						
						this.BeginTransparencyGroup (array, formState, transparencyGroup);
					}
					
					// The save, the BBox clip, the parse and the restore run in that order, so the
					// clip lies inside the saved state.
					this.OnSaveGraphicsState (formState);
					formMatrix = formState.CTM;
					
					this.ClipPath (graphicPath, formState, PdfFillMode.clip, false);
					
					// The nested parser starts from formState and shares the buffer, text path,
					// layer target and error list with the page parser.
					var parser = new ViewHelper (formState, globalCache, pageIndex, this.renderingErrors, this.workBuffer, this.textPath, this.layerRenderTarget, this.copyPartition, this.concurrentRendering, this.threadCount);
					parser.InsertCommand = this.errorHandling;
					parser.valuesSet = this.fontSubstitution;
					parser.Context = new PdfFormXObject (formStream);
					parser.IncreaseClient = this.imageDecoderContext;
					
					this.activeParsers.Add (parser);
					this.AttachHandlers (parser);
					
					// Only invalid page content is caught here; it is rethrown under the default
					// error handling or ThrowExceptionForAnyErrors, and other exceptions go to the
					// caller.
					try {
						parser.ParseContent (formStream.DecodedStream, true, false, visitedForms);
					} catch (PdfInvalidPageContentException) {
						if (this.errorHandling == default (PdfRenderingErrorHandling) || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							throw;
					}
					
					// HandleEndParsing also runs after a swallowed content error, before the
					// handlers are detached.
					parser.HandleEndParsing ();

					this.DetachHandlers (parser);
					this.activeParsers.Remove (parser);
					
					this.OnRestoreGraphicsState (formState);
					// The group is ended with the caller's state, not with formState.
					if (transparencyGroup != null)
						EndTransparencyGroup (state, transparencyGroup);
				}
			}
			
			visitedForms.Remove (formStream);
		}

		/// <summary>
		/// Draws the soft mask in state, if there is one, by rendering its mask form into target
		/// between SearchView and CheckStore. target.HideResource is called whether or not a mask
		/// is present.
		/// </summary>
		private void ApplySoftMask (PdfRenderingGraphicsState state)
		{
			if (state.RebuildVector != null) {
				// The mask BBox numbers come from the mask form's BBox array, and the mask's
				// Matrix is applied to a copy of the CTM.
				var maskBBox = MemoryOptions.CleanServer (state.RebuildVector.Mask.CosDictionary [PdfNames.BBox] as PdfCosArray);
				
				var maskMatrix = new PdfMatrix (state.CTM);
				var outerMatrix = state.CTM;
				
				if (state.RebuildVector.Mask.Matrix != null)
					maskMatrix.Multiply (state.RebuildVector.Mask.Matrix, false);
				
				// Outside nextGenMode the BBox goes through DiskSite.ViewPath with the mask matrix
				// and then with pageMatrix. In nextGenMode the mask matrix is placed in state.CTM
				// for the SearchView call instead, and the outer CTM is put back afterwards.
				if (!this.nextGenMode) {
					DiskSite.ViewPath (maskMatrix, maskBBox);
					DiskSite.ViewPath (this.pageMatrix, maskBBox);
				} else
					state.CTM = maskMatrix;
				
				this.target.SearchView (maskBBox, state);
				state.CTM = outerMatrix;
				
				// The mask form draws with no soft mask, Normal blending and full alpha, so the
				// settings of the masked state do not change how the mask itself is drawn.
				var maskState = new PdfRenderingGraphicsState (state);
				maskState.RebuildVector = null;
				maskState.BlendMode = PdfBlendMode.Normal;
				maskState.FillAlpha = 1;
				maskState.StrokeAlpha = 1;
				
				// The mask's TransparencyGroup is cleared during the draw and restored afterwards.
				var maskGroup = state.RebuildVector.Mask.TransparencyGroup;
				state.RebuildVector.Mask.TransparencyGroup = null;
				this.RenderFormXObject (state.RebuildVector.Mask.CosDictionary as PdfCosStream, maskState, false, new HashSet<PdfCosDictionary> ());
				state.RebuildVector.Mask.TransparencyGroup = maskGroup;
				
				this.target.CheckStore (state);
			}
			
			this.target.HideResource (state);
		}

		/// <summary>
		/// Opens a pattern cell in target; EndTilingPattern closes it once the cell content has
		/// been parsed.
		/// </summary>
		private void BeginTilingPattern (GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			this.target.OrderFunction (pattern, state);
		}

		private void EndTilingPattern (GraphicPattern pattern)
		{
			this.target.ProcessDrive (pattern);
		}

		/// <summary>
		/// Builds a GraphicPattern from a pattern dictionary, renders the cell content into target,
		/// and sets the pattern as the stroke or fill pattern. Only PatternType 1 is handled, which
		/// is also the value assumed when the key is missing.
		/// </summary>
		private void SetTilingPattern (PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke, HashSet<PdfCosDictionary> visitedForms)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber (PdfNames.PatternType, 1) == 1) {
				PdfTilingPattern tilingPattern = null;
				// PaintType 1 gives a colored pattern and any other value an uncolored one; a
				// missing key counts as 1.
				var paintType = (int)patternDictionary.GetKeyValueAsNumber (PdfNames.PaintType, 1);
				if (paintType == 1)
					tilingPattern = new PdfColoredTilingPattern (1, 1);
				else
					tilingPattern = new PdfUncoloredTilingPattern (1, 1);
				
				tilingPattern.PatternContainer = new PdfFormXObject (patternDictionary as PdfCosStream);
				var pattern = new GraphicPattern ();
				// A missing XStep or YStep becomes 0, and a missing Matrix becomes the identity [1
				// 0 0 1 0 0].
				pattern.XStep = patternDictionary.GetKeyValueAsNumber (PdfNames.XStep, 0);
				pattern.YStep = patternDictionary.GetKeyValueAsNumber (PdfNames.YStep, 0);

				double[] pMatrix = new double[] { 1, 0, 0, 1, 0, 0 };

				var matrixArray = patternDictionary [PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
					pMatrix = MemoryOptions.CleanServer (matrixArray);
					
				pattern.Matrix = new PdfMatrix (pMatrix [0], pMatrix [1], pMatrix [2], pMatrix [3], pMatrix [4], pMatrix [5]);

				var pdfTilingState = new PdfRenderingGraphicsState ();
				// The cell is parsed with the pattern matrix as its whole CTM, independent of the
				// current CTM.
				pdfTilingState.CTM = new PdfMatrix (pattern.Matrix);
				
				var pBbox = patternDictionary [PdfNames.BBox] as PdfCosArray;
				// The cell is rendered only when BBox has four or more numbers; otherwise the
				// pattern is still assigned to state.
				if (pBbox != null) {
					var bbox = MemoryOptions.CleanServer (pBbox);
					if (bbox.Length >= 4) {
						pattern.Bbox = bbox;
						this.BeginTilingPattern (pattern, pdfTilingState);
						
						// This parser uses PdfLayerRenderTarget.AllContent rather than the layer
						// target taken from settings.
						var patternParser = new ViewHelper (pdfTilingState, globalCache, pageIndex, this.renderingErrors, this.workBuffer, this.textPath, PdfLayerRenderTarget.AllContent, copyPartition, this.concurrentRendering, this.threadCount);
						patternParser.Context = tilingPattern.PatternContainer;
						patternParser.IncreaseClient = this.imageDecoderContext;
						patternParser.InsertCommand = this.errorHandling;

						this.AttachHandlers (patternParser);
						// The caller's visitedForms is passed on, so forms inside the cell still
						// see the current chain.
						patternParser.ParseContent ((patternDictionary as PdfCosStream).DecodedStream, true, true, visitedForms);
						this.DetachHandlers (patternParser);

						this.EndTilingPattern (pattern);
					}
				}
				
				double[] patternColor;
				PdfPatternColorSpace colorSpace;
				// The current color components are kept, because an uncolored pattern takes its
				// color from them below.
				if (isStroke) {
					patternColor = state.StrokeColor;
					
					state.StrokePattern = pattern;
					colorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
				} else {
					patternColor = state.FillColor;
					
					state.FillPattern = pattern;
					colorSpace = state.FillColorSpace as PdfPatternColorSpace;
				}

				// For PaintType 2, the base color space name in element 1 of the pattern color
				// space array picks the RGB, CMYK or gray converter. Other names, or a color space
				// that is not an array, leave ArgbFill unset.
				if (paintType == 2) {
					PdfColorSpace baseCsp = null;
					var array = colorSpace.CosObject as PdfCosArray;
					if (array != null) {
						if (array.Length > 1 && array [1] is PdfCosName) {
							string baseName = (array [1] as PdfCosName).Value;
							if (baseName == FormContext.CleanServer (811))
								baseCsp = new PdfRgbColorSpace ();
							else if (baseName == FormContext.CleanServer (832))
								baseCsp = new PdfCmykColorSpace ();
							else if (baseName == FormContext.CleanServer (855))
								baseCsp = new PdfGrayColorSpace ();

							if (baseCsp != null) {
								var baseCspFillColor = new byte[3];
								baseCsp.ConvertToRgb (patternColor, 0, baseCspFillColor, 0);
								// -16777216 is 0xFF000000, so alpha is 255 and the three RGB bytes
								// follow it; RGB (255, 128, 0) gives 0xFFFF8000.
								pattern.ArgbFill = -16777216 + (baseCspFillColor [0] << 16) + (baseCspFillColor [1] << 8) + baseCspFillColor [2];
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds one path from the glyph outlines of the current text run, then fills, strokes or
		/// clips with it according to the text rendering mode. Type 3 fonts go to RenderType3Text
		/// instead.
		/// </summary>
		private void RenderText (PdfRenderingGraphicsState state)
		{
			if (state.OpenBookmark.TestFile.ResolveSymbol.FormatTreeNode == BuilderService.syncObjectEnabled) {
				this.RenderType3Text (state);
			} else {
				PdfMatrix pMatrix = null;
				
				// FreeEmulator is called on the shared textPath before any glyph is added, and
				// DetachActivator after the last one.
				this.textPath.FreeEmulator ();

				int pointsCount = 0;

				for (int i = 0; i < state.ReduceComponent.Count; i++) {
					// Each glyph uses the text matrix from GenerateImage with its translation
					// replaced by the glyph's X and Y.
					pMatrix = new PdfMatrix (state.GenerateImage);
					
					pMatrix.TX = state.ReduceComponent [i].X;
					pMatrix.TY = state.ReduceComponent [i].Y;
					
					if (state.ReduceComponent [i].VectorGlyph != null) {
						for (int j = 0; j < state.ReduceComponent [i].VectorGlyph.CleanServer.Count; j++) {
							// For each outline piece, the point count taken before the piece is
							// appended is passed to UncheckQueue together with the glyph matrix.
							this.textPath.QuoteMethod (pMatrix.TX, pMatrix.TY);
							pointsCount = this.textPath.PointsCount;
							
							this.textPath.DisconnectConnection (state.ReduceComponent [i].VectorGlyph.CleanServer [j]);
							
							this.textPath.UncheckQueue (pMatrix, pointsCount);
							
							this.textPath.EnableXmlFile ();
						}
					}
				}
				
				this.textPath.DetachActivator ();
				
				// A clip collected by earlier Clip-mode text is applied, then cleared, before text
				// in any other mode is painted.
				if (state.TextRenderingMode != PdfTextRenderingMode.Clip && state.RemoveIcon != null) {
					this.ClipPath (state.RemoveIcon, state, PdfFillMode.clip, false);
					state.RemoveIcon = null;
				}
				
				switch (state.TextRenderingMode) {
					case PdfTextRenderingMode.Fill:
						this.FillPath (this.textPath, state, PdfFillMode.clip, true);
						break;
					case PdfTextRenderingMode.Stroke:
						this.StrokePath (this.textPath, state, true);
						break;
					case PdfTextRenderingMode.FillStroke:
						this.FillPath (this.textPath, state, PdfFillMode.clip, true);
						this.StrokePath (this.textPath, state, true);
						break;
					case PdfTextRenderingMode.Clip:
						// Clip mode only collects outlines. The first run starts RemoveIcon as a
						// new path built from textPath, because textPath is reused by the next
						// call, and later runs append to it.
						if (state.RemoveIcon != null)
							state.RemoveIcon.DisconnectConnection (this.textPath);
						else
							state.RemoveIcon = new ExtensibleGraphicPath (this.textPath);
						break;
					case PdfTextRenderingMode.FillClip:
						this.FillPath (this.textPath, state, PdfFillMode.clip, true);
						this.ClipPath (this.textPath, state, PdfFillMode.clip, true);
						break;
					case PdfTextRenderingMode.StrokeClip:
						this.StrokePath (this.textPath, state, true);
						this.ClipPath (this.textPath, state, PdfFillMode.clip, true);
						break;
					case PdfTextRenderingMode.FillStrokeClip:
						this.FillPath (this.textPath, state, PdfFillMode.clip, true);
						this.StrokePath (this.textPath, state, true);
						this.ClipPath (this.textPath, state, PdfFillMode.clip, true);
						break;
					case PdfTextRenderingMode.None:
						break;
				}
			}
		}

		/// <summary>
		/// Draws each Type 3 glyph by wrapping its glyph procedure in a temporary form stream and
		/// rendering that stream with RenderFormXObject, under a CTM equal to the current CTM times
		/// the glyph matrix.
		/// </summary>
		private void RenderType3Text (PdfRenderingGraphicsState state)
		{
			PdfMatrix glyphMatrix = null;
			var type3Font = state.OpenBookmark.TestFile.ResolveSymbol as FormInvoker;
			// A font with no Resources is given the page's Resources so glyph procedures can
			// resolve names; this writes into the font dictionary.
			if (state.FontDictionary [PdfNames.Resources] == null)
				state.FontDictionary [PdfNames.Resources] = this.page.CosDictionary [PdfNames.Resources];

			var newGraphicState = new PdfRenderingGraphicsState (state);
			// Strokes inside glyph procedures use the fill color and fill color space.
			newGraphicState.StrokeColor = state.FillColor;
			newGraphicState.StrokeColorSpace = state.FillColorSpace;
			
			double[] width = new double[3];
			
			for (int ind = 0; ind < newGraphicState.ReduceComponent.Count; ind++) {
				glyphMatrix = new PdfMatrix(newGraphicState.GenerateImage);
				
				glyphMatrix.TX = newGraphicState.ReduceComponent[ind].X;
				glyphMatrix.TY = newGraphicState.ReduceComponent[ind].Y;
				
				// The CTM is rebuilt from the outer CTM for every glyph, so the glyph translations
				// do not accumulate.
				newGraphicState.CTM.UpdateFrom(state.CTM); newGraphicState.CTM.Multiply(glyphMatrix);
				
				var fontMatrix = type3Font.ResolveEmulator;
				var charProc = type3Font.ToggleClient (newGraphicState.ReduceComponent [ind].GlyphIndex);
				if (charProc != null) {
					newGraphicState.OpenBookmark.SearchActivity (newGraphicState.ReduceComponent [ind].GlyphIndex, width);
					// A glyph width of 0 is treated as 10, which makes the BBox below [-100 -100
					// 100 100] rather than a single point.
					if (width [2] == 0)
						width [2] = 10;
					
					// The whole glyph procedure is read from position 0 into a new byte array,
					// which becomes the temporary stream's data.
					charProc.Position = 0;
					var glyphData = new byte[charProc.Length];
					var bytesRead = charProc.Read (glyphData, 0, glyphData.Length);
					
					var glyphStream = new PdfCosStream ();
					glyphStream.Stream = glyphData;
					
					var bboxArray = new PdfCosArray ();
					// The BBox is a square with half-side width[2] * 10 around the glyph origin.
					bboxArray.Add (new PdfCosNumber (-width [2] * 10));
					bboxArray.Add (new PdfCosNumber (-width [2] * 10));
					bboxArray.Add (new PdfCosNumber (width [2] * 10));
					bboxArray.Add (new PdfCosNumber (width [2] * 10));
					glyphStream [PdfNames.BBox] = bboxArray;
					
					var matrixArray = new PdfCosArray ();
					// Matrix carries the font matrix, which RenderFormXObject multiplies onto the
					// glyph CTM.
					matrixArray.Add (new PdfCosNumber (fontMatrix.M11));
					matrixArray.Add (new PdfCosNumber (fontMatrix.M12));
					matrixArray.Add (new PdfCosNumber (fontMatrix.M21));
					matrixArray.Add (new PdfCosNumber (fontMatrix.M22));
					matrixArray.Add (new PdfCosNumber (fontMatrix.TX));
					matrixArray.Add (new PdfCosNumber (fontMatrix.TY));
					glyphStream [PdfNames.Matrix] = matrixArray;
					glyphStream [PdfNames.Resources] = newGraphicState.FontDictionary [PdfNames.Resources];
					
					// isGlyph is true, and each glyph starts with its own visited set.
					this.RenderFormXObject (glyphStream, newGraphicState, true, new HashSet<PdfCosDictionary>());
				}
			}
		}

		private void BeginTransparencyGroup (double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			// DiskSite.ViewPath is applied to a copy made with pageMatrix, and target receives
			// both the unchanged bbox and that copy.
			double[] buffer = new double[bbox.Length];
			Array.Copy (bbox, buffer, bbox.Length);
			DiskSite.ViewPath (this.pageMatrix, buffer);
			this.target.DeployTextFile (bbox, buffer, state, group);
		}

		/// <summary>
		/// Closes the group opened by BeginTransparencyGroup, using the caller's state.
		/// </summary>
		private void EndTransparencyGroup (PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.target.DeleteContext (state, group);
		}
	}
}
