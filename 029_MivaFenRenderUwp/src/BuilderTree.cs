/*
 * Turns one PDF page, or one annotation, into drawing calls on a StreamSet. RenderPage or
 * RenderAnnotation first builds m_pageCTM and stores the StreamSet in m_pixelData. Init or
 * InitAnnotation then caches the settings in fields and runs a FunctionStream parser whose events
 * are wired to the private handlers here. Those handlers forward paths, images, shadings and state
 * pushes and pops to m_pixelData. Form XObjects, Type 3 glyphs, tiling patterns and soft masks
 * recurse through DrawForm and DrawPattern, each with a nested FunctionStream that uses the same
 * handlers and the same cached fields. StopRendering may be called at any point: it raises m_stop
 * and stops every parser listed in m_currentFunctionStreams.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Imaging;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Holds the rendering state for one page. The handlers read fields that
	/// RenderPage/RenderAnnotation and Init/InitAnnotation set, so a handler must not run before
	/// those calls.
	/// </summary>
	internal class BuilderTree
	{
		/// <summary>
		/// Path object reused for every text run in SetTextState and handed to each nested
		/// FunctionStream. It comes from the caller's settings when present, so one instance can be
		/// shared across renders.
		/// </summary>
		private ExtensibleGraphicPath m_parser_graphic_path;
		/// <summary>
		/// Computed in Init/InitAnnotation and passed unchanged into every FunctionStream this
		/// class creates, including nested ones for forms and patterns.
		/// </summary>
		private bool m_threadedRendering;
		/// <summary>
		/// Thread count from settings, with 0 mapped to 1; negative values pass through unchanged.
		/// </summary>
		private int m_user_max_thread_count;
		/// <summary>
		/// Scratch buffer handed to every FunctionStream; either supplied by the caller or
		/// allocated as 1024 * 1024 = 1,048,576 bytes.
		/// </summary>
		private Byte[] m_workBufferStorage;
		/// <summary>
		/// When true, DrawForm and ApplySoftMask skip the BuilderTable.CheckLine bounding-box
		/// transforms, and ApplySoftMask swaps the CTM instead.
		/// </summary>
		private bool m_uwpColors;
		private PdfPage m_page;
		private int m_page_number;
		/// <summary>
		/// Caller-owned list; parse failures are appended to it as GenericError entries carrying
		/// the page number.
		/// </summary>
		private List<PdfRenderingError> m_renderErrors;
		/// <summary>
		/// Despite its name, holds settings.ErrorHandling; DrawForm uses it to decide whether a
		/// PdfInvalidPageContentException is rethrown or ignored.
		/// </summary>
		private PdfRenderingErrorHandling m_layer_control;
		/// <summary>
		/// Page-to-output matrix; CopyDevice pattern drawing, soft-mask bounds and
		/// transparency-group bounds all use it.
		/// </summary>
		private PdfMatrix m_pageCTM;
		/// <summary>
		/// Target of every drawing handler; it must be assigned before any FunctionStream raises
		/// events.
		/// </summary>
		private StreamSet m_pixelData;
		/// <summary>
		/// Parsers that are currently running, kept so StopRendering can reach them; each is added
		/// before parsing and removed after.
		/// </summary>
		private List<FunctionStream> m_currentFunctionStreams;
		private PdfImageDecoderContext m_imageDecoderContext;
		private PdfFontSubstitution m_user_token_substitution_manager;
		/// <summary>
		/// Cache object taken from settings.GlobalCache and passed to every FunctionStream.
		/// </summary>
		private Dictionary<long, object> m_glyphCache;
		private PdfLayerRenderTarget m_layerRenderTarget;
		private PdfCosDictionary m_resources;
		/// <summary>
		/// Set by StopRendering and never cleared here, so a stopped instance keeps skipping work
		/// on any later call.
		/// </summary>
		private bool m_stop;

		/// <summary>
		/// Stores the page, page number and caller's error list, and picks a work buffer and a
		/// parser path. Settings that can vary per call are read later, in Init/InitAnnotation.
		/// </summary>
		internal BuilderTree(PdfPage page, int page_number, PdfRendererSettings renderSettings, List<PdfRenderingError> renderErrors)
		{
			m_page = page;
			m_currentFunctionStreams = new List<FunctionStream>();
			m_stop = false;
			m_uwpColors = false;
			m_page_number = page_number;
			m_renderErrors = renderErrors;

			// A caller-supplied buffer is reused as is; otherwise a fresh 1 MiB buffer is
			// allocated for this instance alone.
			if (renderSettings.InternalContext.RenderListWorkbuffer != null)
				m_workBufferStorage = renderSettings.InternalContext.RenderListWorkbuffer;
			else
				m_workBufferStorage = new Byte[1024 * 1024];

			// A shared path from the internal context gets EditOptions called on it before reuse;
			// otherwise a new path is created.
			if (renderSettings.InternalContext.ParsingGraphicPath != null)
			{
				m_parser_graphic_path = renderSettings.InternalContext.ParsingGraphicPath;
				m_parser_graphic_path.EditOptions();
			}
			else
				m_parser_graphic_path = new ExtensibleGraphicPath();
		}

		#region Internal members

		internal int PageNumber
		{
			get { return m_page_number; }
		}

		/// <summary>
		/// Builds m_pageCTM from the crop box (or the media box when there is none) and the page
		/// rotation, then parses the page unless a stop was already requested.
		/// </summary>
		internal void RenderPage(PdfTileRenderer tileRenderer, StreamSet streamSet, Double zoom, double rotation, PdfRendererSettings settings, Dictionary<String, String> elements)
		{
			var cropBox = m_page.CropBox;
			if (cropBox == null)
				cropBox = m_page.MediaBox;

			var gbox = new BoundingBox(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY);

			// The crop box is rebuilt from the BoundingBox corners, and this local rectangle, not
			// the page's own box, feeds the matrix below.
			cropBox = new PdfStandardRectangle(gbox.X1, gbox.Y1, gbox.X2, gbox.Y2);

			m_pageCTM = new PdfMatrix();

			// Both factors are 1, so the scale step only flips the Y axis; combined with the
			// translation by the negated left edge and top edge, page coordinates move toward a
			// top-left origin before rotation.
			var rx = 1.0; var ry = 1.0;
			m_pageCTM.Translate(-cropBox.LLX, -cropBox.URY);
			m_pageCTM.Multiply(PdfMatrix.ScaledMatrix(rx, -ry), true);
			m_pageCTM.Multiply(PdfMatrix.RotatedMatrix(m_page.Rotation), true);

			// These keys turn on m_uwpColors and reset the surface bounds to start at 0,0 while
			// keeping width and height. With a tile renderer, its own matrix replaces the one just
			// built.
			if (elements.ContainsKey("Quadrifoglio") || elements.ContainsKey("Experimental")) // a bit of code duplication here
			{
				m_uwpColors = true;
				if (settings.RenderingSurface != null)
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				if (tileRenderer != null)
					m_pageCTM = tileRenderer.GraphicRenderer.GetRenderingMatrix(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, m_page.Rotation);
			}

			// A stop requested before this point means neither m_pixelData nor the parse is
			// touched.
			if (!m_stop)
			{
				m_pixelData = streamSet;
				// Parse page content stream
				Init(streamSet, zoom, rotation, settings, elements);
			}
		}

		/// <summary>
		/// Renders a single annotation. When the annotation has no Rect array nothing is drawn, and
		/// m_pageCTM keeps whatever value it had.
		/// </summary>
		internal void RenderAnnotation(PdfAnnotation annotation, StreamSet streamSet, double zoom, double rotation, PdfRendererSettings settings, Dictionary<String, String> elements, Int32 mode)
		{
			m_pixelData = streamSet;

			// Get annotation rectangle
			var rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if (rect != null)
			{
				// annotation height
				var h = 0.0;
				// Height is the absolute difference of Rect entries 3 and 1, e.g. Rect [100 200
				// 300 250] gives 50; with fewer than four entries it stays 0.
				if (rect.Length > 3)
					h = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));

				// Calculate annotation rectangle CTM
				m_pageCTM = new PdfMatrix();
				// The matrix moves the annotation's own space up by its height and flips Y.
				// RenderAnnotationAppearance then places the form at the origin when mode is not
				// -1.
				var rx = 1.0; var ry = 1.0;
				m_pageCTM.Translate(0, -h);
				m_pageCTM.Multiply(PdfMatrix.ScaledMatrix(rx, -ry), true);
				m_pageCTM.Multiply(PdfMatrix.RotatedMatrix(m_page.Rotation), true);

				// Same flag handling as in RenderPage, except that no tile-renderer matrix is
				// applied here.
				if (elements.ContainsKey("Quadrifoglio") || elements.ContainsKey("Experimental")) // a bit of code duplication here
				{
					m_uwpColors = true;
					if (settings.RenderingSurface != null)
						settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				// InitAnnotation recomputes m_uwpColors from the "Quadrifoglio" key alone,
				// overwriting the value set just above.
				InitAnnotation(annotation, streamSet, zoom, rotation, settings, elements, mode);
			}
		}

		/// <summary>
		/// Parsers already running are stopped directly. Work not yet started sees m_stop at the
		/// checks in RenderPage, Init and InitAnnotation.
		/// </summary>
		internal void StopRendering()
		{
			m_stop = true;
			for (var i = 0; i < m_currentFunctionStreams.Count; i++)
				m_currentFunctionStreams[i].Stop();
		}

		#endregion

		#region Private members

		/// <summary>
		/// Copies settings into fields, builds the page content stream, parses it with the handlers
		/// attached, then renders visible annotations. Errors are handled according to
		/// settings.ErrorHandling.
		/// </summary>
		private void Init(StreamSet streamSet, double zoom, double rotation, PdfRendererSettings settings, Dictionary<String, String> elements)
		{
			m_layerRenderTarget = settings.LayerRenderTarget;
			m_resources = settings.JoinRegistry;
			m_user_token_substitution_manager = settings.FontSubstitution;
			m_glyphCache = settings.GlobalCache;
			// Only "Quadrifoglio" counts here, so a run with just "Experimental" that RenderPage
			// marked true ends up with m_uwpColors false.
			m_uwpColors = elements.ContainsKey("Quadrifoglio");
			m_layer_control = settings.ErrorHandling;

			// Calculate page trim bitmap rectangle
			var cropBox = m_page.CropBox;
			if (cropBox == null)
				cropBox = m_page.MediaBox;

			// Each decoder flag depends only on whether its key is present; the dictionary values
			// are ignored.
			m_imageDecoderContext = new PdfImageDecoderContext();
			m_imageDecoderContext.DecodeForRendering = elements.ContainsKey("FastJpegHandling");
			m_imageDecoderContext.DecodeForNextGenEngine = elements.ContainsKey("Quadrifoglio");
			m_imageDecoderContext.DecodeForNextGenNativeEngine = elements.ContainsKey("NativeQuadrifoglio");
			m_imageDecoderContext.DecodeToBgra = elements.ContainsKey("DecodeToBgra");
			m_imageDecoderContext.AlignStrideTo4Bytes = elements.ContainsKey("AlignStrideTo4Bytes");
			m_imageDecoderContext.Force32BitImages = elements.ContainsKey("Force32BitImages");

			// Get content stream
			var pageContents = m_page.CosDictionary[PdfNames.Contents] as PdfCosArray;

			PdfStream parseDataStore = null;
			if (pageContents != null)
			{
				// build the page content stream
				parseDataStore = new PdfBlockStream();

				// The whole content is wrapped in q ... Q (save and restore of the graphics
				// state), so state left unbalanced by the page does not leak into the annotations
				// drawn afterwards.
				parseDataStore.WriteByte((Byte)'q');
				parseDataStore.WriteByte(10);

				for (int i = 0; i < pageContents.Length; i++)
				{
					// Returning here skips both the page parse and the annotations.
					if (m_stop) // rendering stop requested
						return;

					var contentStream = pageContents[i] as PdfCosStream;
					if (contentStream != null)
					{
						contentStream.DecodedStream.WriteTo(parseDataStore);
						// A space after each stream keeps the last token of one stream from
						// merging with the first token of the next.
						parseDataStore.WriteByte((Byte)' ');
					}
				}

				parseDataStore.WriteByte((Byte)'Q');
				parseDataStore.WriteByte((Byte)10);

				PdfPageRenderer.ViewSelection(parseDataStore, cropBox);
			}
			else
			{
				// A single stream is used directly, without the q/Q wrapper, after a newline byte
				// is written to it. When Contents is neither an array nor a stream, parseDataStore
				// stays null: no page content is parsed, but annotations are still processed.
				var content_stream = m_page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (content_stream != null)
				{
					parseDataStore = content_stream.DecodedStream;
					parseDataStore.WriteByte((Byte)'\n');
					PdfPageRenderer.ViewSelection(parseDataStore, cropBox);
				}
			}

			if (m_stop) // rendering stop requested
				return;

			// Threaded mode is chosen for a viewer context, for an explicit positive thread count,
			// or when the target is a SelectionInfo.
			m_threadedRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || streamSet is SelectionInfo;

			try
			{
				m_user_max_thread_count = settings.RenderThreadCount;

				if (m_user_max_thread_count == 0)
					m_user_max_thread_count = 1;

				// The top-level parser gets the internal context's RenderingGraphicPath, while
				// nested parsers in DrawForm and DrawPattern get m_parser_graphic_path. It is
				// created even with no content because the annotation loop uses its ViewConfig.
				FunctionStream functionStream = new FunctionStream(m_glyphCache, m_page_number, m_renderErrors, m_workBufferStorage, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.JoinRegistry, m_threadedRendering, m_user_max_thread_count);

				if (parseDataStore != null)
				{
					// Writing left the stream positioned at its end, so it is rewound before
					// parsing.
					parseDataStore.Position = 0;
					functionStream.userDataCache = m_user_token_substitution_manager;
					functionStream.ProcessDrive = m_imageDecoderContext;
					functionStream.Context = m_page;
					functionStream.RemoveSelection = m_layer_control;
					// Registration happens before parsing so StopRendering can stop this parser.
					// Init/Release attach and detach the handlers around ParseContent.
					m_currentFunctionStreams.Add(functionStream);
					Init(functionStream);
					functionStream.ParseContent(parseDataStore, true, true, new HashSet<PdfCosDictionary>());
					Release(functionStream);
					m_currentFunctionStreams.Remove(functionStream);
				}

				// bit messy but should work with current architecture
				var old_render_texts = settings.RenderText;
				var old_render_images = settings.RenderImages;
				var old_render_graphics = settings.RenderGraphics;
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;
				try
				{

				// Annotations are drawn only when the internal context carries no Data.
				if (settings.InternalContext.Data == null)
				{
					var page_annots = m_page.Annotations;

					for (var i = 0; i < page_annots.Count; i++)
					{
						if (m_stop)
							return;

						var include = true;
						// An annotation with an OC entry is drawn only if the parser's ViewConfig
						// accepts it for the current layer target.
						var optionalContentElement = page_annots[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (optionalContentElement != null)
								include = functionStream.ViewConfig(optionalContentElement, settings.LayerRenderTarget);
						
						if (include)
						{
							// Widgets are skipped when hidden or when form-field rendering is off.
							// Other annotations are skipped when Hidden, Invisible, or when
							// annotation rendering is off. Mode -1 tells
							// RenderAnnotationAppearance to use the widget's own checked state and
							// its page position.
							if (page_annots[i].Type == PdfAnnotationType.Widget)
							{
								var w = page_annots[i] as PdfFieldWidget;
								if (w.Visibility == PdfFieldWidgetVisibility.Hidden || (!settings.RenderFormFields))
									continue;
							}
							else if (page_annots[i].Hidden || page_annots[i].Invisible || (!settings.RenderAnnotations))
								continue;

							// Parse annotation to page content stream
							RenderAnnotationAppearance(page_annots[i], -1);
						}
					}

				}
				}
				finally
				{
					settings.RenderText = old_render_texts;
					settings.RenderImages = old_render_images;
					settings.RenderGraphics = old_render_graphics;
				}

				// free up memory
				streamSet.ClearBitmap();
			}
			catch (PdfInvalidPageContentException)
			{
				// The catch order matters because all three share Exception. Invalid page content
				// is rethrown under Default or ThrowExceptionForAnyErrors, invalid data only under
				// ThrowExceptionForAnyErrors, and under any other mode both are dropped without a
				// record.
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
				// Any other exception is rethrown only under ThrowExceptionForAnyErrors; otherwise
				// its message is recorded and rendering of this page ends quietly.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				// Add rendering error
				var re = new PdfRenderingError(m_page_number, PdfRenderingErrorType.GenericError, ex.Message);
				m_renderErrors.Add(re);
			}
		}

		/// <summary>
		/// Same field and decoder setup as Init, but with no page content: only the given
		/// annotation's appearance is drawn, with the caller's mode. Errors follow the same
		/// three-way handling as Init.
		/// </summary>
		internal void InitAnnotation(PdfAnnotation annotation, StreamSet streamSet, double zoom, double rotation, PdfRendererSettings settings, Dictionary<String, String> elements, Int32 mode)
		{
			m_layerRenderTarget = settings.LayerRenderTarget;
			m_resources = settings.JoinRegistry;
			m_user_token_substitution_manager = settings.FontSubstitution;
			m_glyphCache = settings.GlobalCache;
			m_uwpColors = elements.ContainsKey("Quadrifoglio");
			m_layer_control = settings.ErrorHandling;

			m_imageDecoderContext = new PdfImageDecoderContext();
			m_imageDecoderContext.DecodeForRendering = elements.ContainsKey("FastJpegHandling");
			m_imageDecoderContext.DecodeForNextGenEngine = elements.ContainsKey("Quadrifoglio");
			m_imageDecoderContext.DecodeForNextGenNativeEngine = elements.ContainsKey("NativeQuadrifoglio");
			m_imageDecoderContext.DecodeToBgra = elements.ContainsKey("DecodeToBgra");
			m_imageDecoderContext.AlignStrideTo4Bytes = elements.ContainsKey("AlignStrideTo4Bytes");
			m_imageDecoderContext.Force32BitImages = elements.ContainsKey("Force32BitImages");

			if (m_stop) // rendering stop requested
				return;

			m_threadedRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || streamSet is SelectionInfo;

			try
			{
				m_user_max_thread_count = settings.RenderThreadCount;

				if (m_user_max_thread_count == 0)
					m_user_max_thread_count = 1;
				
				new FunctionStream(m_glyphCache, m_page_number, m_renderErrors, m_workBufferStorage, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.JoinRegistry, m_threadedRendering, m_user_max_thread_count);

				// The caller's mode is passed through, so a value other than -1 draws at the
				// origin built by RenderAnnotation rather than at the Rect position.
				RenderAnnotationAppearance(annotation, mode);
				streamSet.ClearBitmap();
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

				// Add rendering error
				var re = new PdfRenderingError(m_page_number, PdfRenderingErrorType.GenericError, ex.Message);
				m_renderErrors.Add(re);
			}
		}

		/// <summary>
		/// Picks a normal appearance stream and maps its BBox onto the annotation Rect. For a
		/// non-widget annotation with no appearance, it asks the annotation to create one first.
		/// </summary>
		private void RenderAnnotationAppearance(PdfAnnotation annotation, Int32 mode)
		{
			PdfCosStream ap = null;
			var field_w = annotation as PdfCheckWidget;
			if (field_w == null)
			{
				if (annotation.NormalAppearance != null)
					ap = ((PdfFormXObject)annotation.NormalAppearance).CosDictionary as PdfCosStream;
			}
			else
			{
				// For check widgets, mode -1 uses the widget's Checked value, mode 1 forces the
				// checked appearance, and any other value (e.g. 0) picks the unchecked one.
				var al_ap = (mode == -1 ? field_w.Checked : mode == 1) ? field_w.CheckedStateNormalAppearance : field_w.UncheckedStateNormalAppearance;
				if (al_ap != null)
					ap = ((PdfFormXObject)al_ap).CosDictionary as PdfCosStream;
			}

			if (ap == null && field_w == null) // Taken from older code where it appears annotations only created for non-Widget annotation types
				if (annotation.VisualRectangle != null)
				{
					var ar = annotation.VisualRectangle;
					// A new appearance is generated only for a visual rectangle with positive
					// width and height.
					if (ar.Width > 0)
					{
						if (ar.Height > 0)
						{
							annotation.CreateAppearance(true);
							if (annotation.NormalAppearance != null)
								ap = ((PdfFormXObject)annotation.NormalAppearance).CosDictionary as PdfCosStream;
						}
					}
				}

			if (ap != null)
			{
				var rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (rect != null)
				{
					double ax1; double ay1; double ax2; double ay2;
					GetNormalizedRectangle(rect, out ax1, out ay1, out ax2, out ay2);
					var rw = ax2 - ax1;
					var rh = ay2 - ay1;

					var bbox = ap[PdfNames.BBox] as PdfCosArray;
					// Nothing is drawn when the Rect has zero width or height, or when either size
					// reaches 65535.
					if (bbox != null && rw != 0 && rh != 0 && rw < 65535 && rh < 65535)
					{
						double[] boundingBox = new double[4];
						GetNormalizedRectangle(bbox, out boundingBox[0], out boundingBox[1], out boundingBox[2], out boundingBox[3]);

						var mtx = ap[PdfNames.Matrix] as PdfCosArray;
						// The bounding box goes to BuilderTable.CheckLine together with the form
						// Matrix, or an identity matrix when there is none, before the scale below
						// reads it.
						BuilderTable.CheckLine((mtx != null ? BuilderTable.ResolveSymbol(mtx) : new PdfMatrix()), boundingBox);
						// The scale is Rect size over BBox size, e.g. a 100-wide Rect over a
						// 50-wide BBox gives 2; a zero-width BBox gives scale 0 instead of a
						// division by zero.
						var sizeWidth = boundingBox[2] == boundingBox[0] ? 0 : rw / (boundingBox[2] - boundingBox[0]);
						var sizeHeight = boundingBox[3] == boundingBox[1] ? 0 : rh / (boundingBox[3] - boundingBox[1]);
						var xScaledTranslation = -(boundingBox[0] * sizeWidth);
						var yScaledTranslation = -(boundingBox[1] * sizeHeight);

						// Mode -1 places the form at the Rect's lower-left corner in page space,
						// e.g. ax1 = 100, BBox x0 = 0, scale 2 gives tx = 100. Other modes only
						// cancel the BBox offset.
						if (mode == -1)
						{
							xScaledTranslation = ax1 - boundingBox[0] * sizeWidth;
							yScaledTranslation = ay1 - boundingBox[1] * sizeHeight;
						}

						// The form starts from a fresh state whose only setting is this CTM, with
						// an empty set of visited forms.
						var rootBase = new PdfRenderingGraphicsState();
						rootBase.CTM = new PdfMatrix(sizeWidth, 0, 0, sizeHeight, xScaledTranslation, yScaledTranslation);

						DrawForm(ap, rootBase, false, new HashSet<PdfCosDictionary>());
					}
				}
			}
		}

		/// <summary>
		/// Reads the first four numbers of a rectangle array and swaps them so x1 &lt;= x2 and y1
		/// &lt;= y2, e.g. [300 250 100 200] becomes 100, 200, 300, 250.
		/// </summary>
		private void GetNormalizedRectangle(PdfCosArray matrix, out double symbolX1, out double symbolY1, out double symbolX2, out double symbolY2)
		{
			symbolX1 = matrix.GetElementAsNumber(0);
			symbolY1 = matrix.GetElementAsNumber(1);
			symbolX2 = matrix.GetElementAsNumber(2);
			symbolY2 = matrix.GetElementAsNumber(3);

			if (symbolX2 < symbolX1)
			{
				var t = symbolX2;
				symbolX2 = symbolX1;
				symbolX1 = t;
			}

			if (symbolY2 < symbolY1)
			{
				var t = symbolY2;
				symbolY2 = symbolY1;
				symbolY1 = t;
			}
		}

		/// <summary>
		/// Subscribes the fourteen drawing handlers to the parser's events. The event names do not
		/// match the handler names, so this list is the only record of which event drives which
		/// handler, and Release must mirror it exactly.
		/// </summary>
		private void Init(FunctionStream functionStream)
		{
			functionStream.containerMap += SetStateFillColor;
			functionStream.colorSet += RestoreState;
			functionStream.firstName += SetStateStrokeColor;
			functionStream.valuesHandle += Colorize;
			functionStream.captionCount += FillPath;
			functionStream.pathHeader += FillStrokePath;
			functionStream.childPropStore += ClipPath;
			functionStream.addressCache += FillShading;
			functionStream.keywordsID += ApplySoftMask;
			functionStream.pathInstance += FillInlineImage;
			functionStream.lastWrapper += FillImage;
			functionStream.lineInstance += DrawForm;
			functionStream.reason += DrawPattern;
			functionStream.previousValues += SetTextState;
		}

		/// <summary>
		/// Detaches exactly the handlers Init attached; an unmatched pair would leave this instance
		/// receiving events from a parser that is no longer in use.
		/// </summary>
		private void Release(FunctionStream functionStream)
		{
			functionStream.containerMap -= SetStateFillColor;
			functionStream.colorSet -= RestoreState;
			functionStream.firstName -= SetStateStrokeColor;
			functionStream.valuesHandle -= Colorize;
			functionStream.captionCount -= FillPath;
			functionStream.pathHeader -= FillStrokePath;
			functionStream.childPropStore -= ClipPath;
			functionStream.addressCache -= FillShading;
			functionStream.keywordsID -= ApplySoftMask;
			functionStream.pathInstance -= FillInlineImage;
			functionStream.lastWrapper -= FillImage;
			functionStream.lineInstance -= DrawForm;
			functionStream.reason -= DrawPattern;
			functionStream.previousValues -= SetTextState;
		}

		/// <summary>
		/// Push RenderingState into stack
		/// </summary>
		private void SetStateFillColor(PdfRenderingGraphicsState renderingState)
		{
			m_pixelData.PublishFile(renderingState);
		}

		/// <summary>
		/// Wired to colorSet; ShowCommand is the call that closes each PublishFile bracket in this
		/// class.
		/// </summary>
		private void RestoreState(PdfRenderingGraphicsState renderingState)
		{
			m_pixelData.ShowCommand(renderingState);
		}

		/// <summary>
		/// Wired to firstName and forwards the state to PrintActivity.
		/// </summary>
		private void SetStateStrokeColor(PdfRenderingGraphicsState renderingState)
		{
			m_pixelData.PrintActivity(renderingState);
		}

		/// <summary>
		/// Stroke path
		/// </summary>
		private void Colorize(ExtensibleGraphicPath path, PdfRenderingGraphicsState renderingState, bool clipToPath)
		{
			if (renderingState.StrokeColorSpace != null)
			{
				if (renderingState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && renderingState.StrokePattern != null)
				{
					if (renderingState.StrokePattern.Shading != null)
					{
						// push rendering state
						m_pixelData.PublishFile(renderingState);

						// clip path before rendering shading
						m_pixelData.FormatBitmap(path, renderingState);

						// draw shading pattern
						m_pixelData.EditOptions(renderingState.StrokePattern.Shading, renderingState, false, true);

						// ClipDepth is lowered by one before the matching ShowCommand, in both
						// pattern branches.
						--renderingState.ClipDepth;

						// pop rendering state
						m_pixelData.ShowCommand(renderingState);
					}
					else
					{
						// push rendering state
						m_pixelData.PublishFile(renderingState);

						// clip path before rendering pattern
						m_pixelData.FormatBitmap(path, renderingState);
						// Non-shading patterns are painted through m_pageCTM, with the clip flag
						// always true for strokes.
						m_pixelData.CopyDevice(path, renderingState, m_pageCTM, true);

						--renderingState.ClipDepth;

						// pop rendering state
						m_pixelData.ShowCommand(renderingState);
					}
				}
				else
					m_pixelData.ViewSelection(path, renderingState, clipToPath);
			}
		}

		/// <summary>
		/// fill path
		/// </summary>
		private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState renderingState, PdfFillMode fillMode, bool clipPath)
		{
			// Mirrors Colorize for fills. Here the caller's clipPath flag reaches both the clip
			// step and the shading call, while strokes pass fixed flags.
			if (renderingState.FillColorSpace != null)
			{
				if (renderingState.FillColorSpace.Type == PdfColorSpaceType.Pattern && renderingState.FillPattern != null)
				{
					if (renderingState.FillPattern.Shading != null)
					{
						// push rendering state
						m_pixelData.PublishFile(renderingState);

						// clip path before rendering shading
						m_pixelData.ProcessCondition(path, renderingState, fillMode, clipPath);

						// draw shading pattern
						m_pixelData.EditOptions(renderingState.FillPattern.Shading, renderingState, clipPath, false);

						--renderingState.ClipDepth;

						// pop rendering state
						m_pixelData.ShowCommand(renderingState);
					}
					else
					{
						// push rendering state
						m_pixelData.PublishFile(renderingState);

						// clip path before rendering pattern
						m_pixelData.ProcessCondition(path, renderingState, fillMode, clipPath);
						m_pixelData.CopyDevice(path, renderingState, m_pageCTM, clipPath);

						--renderingState.ClipDepth;

						// pop rendering state
						m_pixelData.ShowCommand(renderingState);
					}
				}
				else
					m_pixelData.CopyAction(path, renderingState, fillMode, clipPath);
			}
		}

		/// <summary>
		/// fill and stroke path
		/// </summary>
		private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState renderingState, PdfFillMode fillMode, bool clipPath)
		{
			// Fills first and then strokes the same path, so the stroke is painted over the fill.
			FillPath(path, renderingState, fillMode, clipPath);

			// save miter limit
			var mlimit = renderingState.MiterLimit;

			// if linewidth is zero, avoid adding miter joins
			if (renderingState.LineWidth == 0)
				renderingState.MiterLimit = 0;

			Colorize(path, renderingState, clipPath);

			// restore miter limit
			if (renderingState.LineWidth == 0)
				renderingState.MiterLimit = mlimit;
		}

		/// <summary>
		/// before we clip path, end current path with n
		/// </summary>
		private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState renderingState, PdfFillMode fillMode, bool clipPath)
		{
			// Also called by DrawForm with the form's bounding rectangle and by SetTextState for
			// text clipping.
			path.PublishFile();
			m_pixelData.ProcessCondition(path, renderingState, fillMode, clipPath);
		}

		private void FillShading(GraphicShading shading, PdfRenderingGraphicsState renderingState)
		{
			// Shading painted directly, as opposed to through a pattern, is passed with the clip
			// flag true and the stroke flag false.
			m_pixelData.EditOptions(shading, renderingState, true, false);
		}

		/// <summary>
		/// Inline images and image XObjects go to separate StreamSet calls.
		/// </summary>
		private void FillInlineImage(GraphicImage image, PdfRenderingGraphicsState renderingState)
		{
			m_pixelData.DeleteGroup(image, renderingState);
		}

		private void FillImage(GraphicImage image, PdfRenderingGraphicsState renderingState)
		{
			m_pixelData.RegisterOutline(image, renderingState);
		}

		/// <summary>
		/// Renders a form XObject under a new state derived from the parent. processedObjects holds
		/// forms on the current nesting chain, so a form that contains itself is drawn only once
		/// per chain.
		/// </summary>
		private void DrawForm(PdfCosStream xobject, PdfRenderingGraphicsState parentRenderingState, bool clipToBBox, HashSet<PdfCosDictionary> processedObjects)
		{
			// Avoid circular references
			if (processedObjects.Contains(xobject))
				return;

			// The form is removed from the set at the end, so the same form can still be drawn
			// again by a sibling.
			processedObjects.Add(xobject);

			// The form's CTM starts as a copy of the parent's, so multiplying by the form Matrix
			// leaves the parent state untouched.
			var xobjectCTM = new PdfMatrix(parentRenderingState.CTM);

			// Calculate form xobject matrix
			var formMatrix = new PdfFormXObject(xobject);
			var matrix = formMatrix.Matrix;
			if (matrix != null)
				xobjectCTM.Multiply(matrix, false);

			// Init form xobject rendering state
			var renderingState = new PdfRenderingGraphicsState(parentRenderingState);
			renderingState.ViewAddin = true;
			renderingState.CTM = xobjectCTM;
			renderingState.ConnectPage = "FormXObjectGS";

			// Calculate form xobject bounding box
			var bbox = xobject[PdfNames.BBox] as PdfCosArray;
			if (bbox != null)
			{
				var d_bbox = OutlineDesigner.Disable(bbox);
				// These sentinel values mark an empty box; such a form is not drawn at all.
				if (d_bbox[0] == 32768 && d_bbox[1] == 32768 && d_bbox[2] == -32768 && d_bbox[3] == -32768) // empty bbox rect
					return;

				if (d_bbox.Length >= 4)
				{
					var clipRect = new SolutionProvider(d_bbox);

					// Together with the check inside the group branch, CheckLine runs at most once
					// per form, and only when m_uwpColors is false. It runs for a non-normal blend
					// or a soft mask, or for a transparency group under normal blending with no
					// mask.
					if (renderingState.BlendMode != PdfBlendMode.Normal || renderingState.SortProject != null)
						if (!m_uwpColors)
							BuilderTable.CheckLine(xobjectCTM, d_bbox);

					// Calculate form xobject transparency matrix
					var xobjectTransGroup = formMatrix.TransparencyGroup as PdfTransparencyGroup;
					if (xobjectTransGroup != null)
					{
						if (renderingState.BlendMode == PdfBlendMode.Normal && renderingState.SortProject == null && !m_uwpColors)
							BuilderTable.CheckLine(xobjectCTM, d_bbox);

						// The group is set up before the state push and composited by
						// DrawTransparencyGroup with the parent state after the pop.
						RenderTransparencyGroup(d_bbox, renderingState, xobjectTransGroup);
					}

					m_pixelData.PublishFile(renderingState);

					xobjectCTM = renderingState.CTM;
					// The form's content is clipped to its bounding box inside the pushed state.
					ClipPath(clipRect, renderingState, PdfFillMode.NoFill, false);

					// The nested parser starts from the form's state and shares the cached fields,
					// so handlers it triggers draw into the same m_pixelData.
					var functionStream = new FunctionStream(renderingState, m_glyphCache, m_page_number, m_renderErrors, m_workBufferStorage, m_parser_graphic_path, m_layerRenderTarget, m_resources, m_threadedRendering, m_user_max_thread_count);
					functionStream.RemoveSelection = m_layer_control;
					functionStream.userDataCache = m_user_token_substitution_manager;
					functionStream.Context = new PdfFormXObject(xobject);
					functionStream.ProcessDrive = m_imageDecoderContext;
					m_currentFunctionStreams.Add(functionStream);

					Init(functionStream);

					// Only invalid page content is caught here; when it is dropped,
					// HandleEndParsing, Release and the pop still run. Other exceptions propagate
					// to the handlers in Init or InitAnnotation.
					try
					{
						functionStream.ParseContent(xobject.DecodedStream, true, false, processedObjects);
					}
					catch (PdfInvalidPageContentException)
					{
						if (m_layer_control == PdfRenderingErrorHandling.Default || m_layer_control == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							throw;
					}

					functionStream.HandleEndParsing();

					Release(functionStream);
					m_currentFunctionStreams.Remove(functionStream);

					m_pixelData.ShowCommand(renderingState);

					// if we rendered transparency group to bitmap, draw it to parent rendering surface
					if (xobjectTransGroup != null)
						DrawTransparencyGroup(parentRenderingState, xobjectTransGroup);
				}
			}

			processedObjects.Remove(xobject);
		}

		/// <summary>
		/// Draws the soft-mask form into a mask area when the state has a soft mask, then always
		/// calls ResolveControl.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState renderingState)
		{
			// If we have soft mask shape in page level we need to render it correctly
			if (renderingState.SortProject != null)
			{
				var d_bbox = OutlineDesigner.Disable(renderingState.SortProject.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

				var xobjectCTM = new PdfMatrix(renderingState.CTM);
				var originalPageCTM = renderingState.CTM;

				// The mask CTM is the current CTM followed by the mask form's own Matrix, when it
				// has one.
				if (renderingState.SortProject.Mask.Matrix != null)
					xobjectCTM.Multiply(renderingState.SortProject.Mask.Matrix, false);

				// Without m_uwpColors the mask bounds are mapped through both matrices; with it,
				// the state temporarily carries the mask CTM instead and is restored right after
				// FormatMemory.
				if (!m_uwpColors)
				{
					BuilderTable.CheckLine(xobjectCTM, d_bbox);
					BuilderTable.CheckLine(m_pageCTM, d_bbox);
				}
				else
					renderingState.CTM = xobjectCTM;

				m_pixelData.FormatMemory(d_bbox, renderingState);

				renderingState.CTM = originalPageCTM;

				// The mask is drawn with a copy that has no soft mask, Normal blending and full
				// opacity, so the mask content itself is not masked or faded.
				var lmSMask = new PdfRenderingGraphicsState(renderingState);
				lmSMask.SortProject = null; // so that we don't loop endlessly
				lmSMask.BlendMode = PdfBlendMode.Normal;
				lmSMask.FillAlpha = 1;
				lmSMask.StrokeAlpha = 1;

				var smask_ts = renderingState.SortProject.Mask.TransparencyGroup;
				// The mask's transparency group is cleared for the DrawForm call and put back
				// afterwards.
				renderingState.SortProject.Mask.TransparencyGroup = null;

				DrawForm(renderingState.SortProject.Mask.CosDictionary as PdfCosStream, lmSMask, false, new HashSet<PdfCosDictionary>());
				renderingState.SortProject.Mask.TransparencyGroup = smask_ts;

				m_pixelData.EnableControl(renderingState);
			}

			m_pixelData.ResolveControl(renderingState);
		}

		/// <summary>
		/// Opens a tiling-pattern cell on the StreamSet; DrawPattern calls it directly, not through
		/// a parser event.
		/// </summary>
		private void BeginTilingPattern(GraphicPattern patternInfo, PdfRenderingGraphicsState parentRenderingState)
		{
			m_pixelData.IncreaseXmlFile(patternInfo, parentRenderingState);
		}

		/// <summary>
		/// Closes the cell opened by BeginTilingPattern; both calls bracket the nested parse in
		/// DrawPattern.
		/// </summary>
		private void EndTilingPattern(GraphicPattern patternInfo)
		{
			m_pixelData.InsertActivity(patternInfo);
		}

		/// <summary>
		/// Only tiling patterns are handled: a missing PatternType counts as 1, and any other type
		/// does nothing here. The parsed cell and any uncolored-pattern color end up on the state's
		/// stroke or fill pattern.
		/// </summary>
		private void DrawPattern(PdfCosDictionary pattern, PdfRenderingGraphicsState renderingState, bool strokePattern, HashSet<PdfCosDictionary> processedObjects)
		{
			if ((Int32)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				PdfTilingPattern tilingPattern = null;
				var paintType = ( Int32)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				// PaintType 1 is colored; every other value is treated as uncolored.
				if (paintType == 1)
					tilingPattern = new PdfColoredTilingPattern(1, 1);
				else // paintType = 2
					tilingPattern = new PdfUncoloredTilingPattern(1, 1);
				tilingPattern.PatternContainer = new PdfFormXObject(pattern as PdfCosStream);

				var patternInfo = new GraphicPattern();
				// Missing XStep and YStep default to 0, and a missing Matrix to identity.
				patternInfo.XStep = pattern.GetKeyValueAsNumber(PdfNames.XStep, 0);
				patternInfo.YStep = pattern.GetKeyValueAsNumber(PdfNames.YStep, 0);

				var d_mtx = new double[] { 1, 0, 0, 1, 0, 0 };
				var mtx = pattern[PdfNames.Matrix] as PdfCosArray;
				if (mtx != null)
					d_mtx = OutlineDesigner.Disable(mtx);
				patternInfo.Matrix = new PdfMatrix(d_mtx[0], d_mtx[1], d_mtx[2], d_mtx[3], d_mtx[4], d_mtx[5]);

				// The cell is parsed from a fresh state whose CTM is the pattern matrix alone, not
				// the parent CTM.
				var patternState = new PdfRenderingGraphicsState();
				patternState.CTM = new PdfMatrix(patternInfo.Matrix);
				var bbox = pattern[PdfNames.BBox] as PdfCosArray;

				PdfColorSpace colorSpace = null;
				double[] colorValues = null;
				if (bbox != null)
				{
					double[] d_bbox = OutlineDesigner.Disable(bbox);
					// The cell content is parsed only when BBox has at least four numbers.
					// patternInfo is still attached below without it.
					if (d_bbox.Length >= 4)
					{
						patternInfo.Bbox = d_bbox;

						BeginTilingPattern(patternInfo, patternState);

						// The nested parser draws all content regardless of the page's layer
						// target.
						var functionStream = new FunctionStream(patternState, m_glyphCache, m_page_number, m_renderErrors, m_workBufferStorage, m_parser_graphic_path, PdfLayerRenderTarget.AllContent, m_resources, m_threadedRendering, m_user_max_thread_count);
						functionStream.Context = tilingPattern.PatternContainer;
						functionStream.ProcessDrive = m_imageDecoderContext;
						functionStream.RemoveSelection = m_layer_control;
						Init(functionStream);
						functionStream.ParseContent((pattern as PdfCosStream).DecodedStream, true, true, processedObjects);
						Release(functionStream);

						EndTilingPattern(patternInfo);
					}
				}

				if (strokePattern)
				{
					colorValues = renderingState.StrokeColor;
					renderingState.StrokePattern = patternInfo;
					colorSpace = renderingState.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					colorValues = renderingState.FillColor;
					renderingState.FillPattern = patternInfo;
					colorSpace = renderingState.FillColorSpace as PdfPatternColorSpace;
				}

				// resolve tiling pattern argb fill
				if (paintType == 2)
				{
					PdfColorSpace cs = null;

					var colorspac_arr = colorSpace.CosObject as PdfCosArray;
					if (colorspac_arr != null)
					{
						if (colorspac_arr.Length > 1)
						{
							if (colorspac_arr[1] is PdfCosName)
							{
								var csname = (colorspac_arr[1] as PdfCosName).Value;

								switch (csname)
								{
									case "/DeviceRGB":
										{
											cs = PdfRgbColorSpace.Instance;
											break;
										}
									case "/DeviceCMYK":
										{
											cs = PdfCmykColorSpace.Instance;
											break;
										}
									case "/DeviceGray":
										{
											cs = PdfGrayColorSpace.Instance;
											break;
										}
								}

								if (cs != null)
								{
									var rgb = new Byte[3];
									cs.ConvertToRgb(colorValues, 0, rgb, 0);
									// Packs opaque ARGB; the cast is unchecked because 0xFF000000
									// exceeds int.MaxValue. For example, RGB 255,128,0 gives
									// 0xFFFF8000.
									patternInfo.ArgbFill = unchecked((int)0xFF000000) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds one path from every glyph outline in the current text run, then paints and/or
		/// clips it according to the text rendering mode. Fonts matching nodeMap go to
		/// RenderType3Text instead.
		/// </summary>
		private void SetTextState(PdfRenderingGraphicsState renderingState)
		{
			var currentFont = renderingState.CloseGroup.CheckNode;
			if (currentFont.PrintActivity.CloseDeployment == TeltanexToken.nodeMap)
			{
				RenderType3Text(renderingState);
				return;
			}

			PdfMatrix cmx = null;
			m_parser_graphic_path.FormatBitmap();

			var mark_points = 0;
			for (int i = 0; i < renderingState.JoinFile.Count; i++)
			{
				// Each glyph's matrix is the text matrix with its translation replaced by the
				// glyph position. Glyphs without a VectorGlyph add nothing to the path.
				cmx = new PdfMatrix(renderingState.ViewView);
				cmx.TX = renderingState.JoinFile[i].X;
				cmx.TY = renderingState.JoinFile[i].Y;

				if (renderingState.JoinFile[i].VectorGlyph != null)
				{
					for (int j = 0; j < renderingState.JoinFile[i].VectorGlyph.Disable.Count; j++)
					{
						m_parser_graphic_path.CopyDevice(cmx.TX, cmx.TY);
						// The point count before each outline is appended goes to PrintActivity
						// with the glyph matrix, together with the outline's points.
						mark_points = m_parser_graphic_path.PointsCount;
						m_parser_graphic_path.ExitAssembly(renderingState.JoinFile[i].VectorGlyph.Disable[j]);
						m_parser_graphic_path.PrintActivity(cmx, mark_points);
						m_parser_graphic_path.PublishFile();
					}
				}
			}

			m_parser_graphic_path.RegisterOutline();

			// A clip path collected by earlier Clip-mode text is applied and cleared once text in
			// any other mode arrives.
			if (renderingState.TextRenderingMode != PdfTextRenderingMode.Clip)
			{
				if (renderingState.FreeProject != null)
				{
					ClipPath(renderingState.FreeProject, renderingState, PdfFillMode.NoFill, false);
					renderingState.FreeProject = null;
				}
			}

			// Modes ending in Clip paint first and then clip to the same path. Any mode not listed
			// draws nothing.
			switch (renderingState.TextRenderingMode)
			{
				case PdfTextRenderingMode.Fill:
					{
						FillPath(m_parser_graphic_path, renderingState, PdfFillMode.NoFill, true);
						break;
					}
				case PdfTextRenderingMode.Stroke:
					{
						Colorize(m_parser_graphic_path, renderingState, true);
						break;
					}
				case PdfTextRenderingMode.FillStroke:
					{
						FillPath(m_parser_graphic_path, renderingState, PdfFillMode.NoFill, true);
						Colorize(m_parser_graphic_path, renderingState, true);
						break;
					}
				case PdfTextRenderingMode.FillClip:
					{
						FillPath(m_parser_graphic_path, renderingState, PdfFillMode.NoFill, true);
						ClipPath(m_parser_graphic_path, renderingState, PdfFillMode.NoFill, true);
						break;
					}
				case PdfTextRenderingMode.StrokeClip:
					{
						Colorize(m_parser_graphic_path, renderingState, true);
						ClipPath(m_parser_graphic_path, renderingState, PdfFillMode.NoFill, true);
						break;
					}
				case PdfTextRenderingMode.FillStrokeClip:
					{
						FillPath(m_parser_graphic_path, renderingState, PdfFillMode.NoFill, true);
						Colorize(m_parser_graphic_path, renderingState, true);
						ClipPath(m_parser_graphic_path, renderingState, PdfFillMode.NoFill, true);
						break;
					}
				case PdfTextRenderingMode.Clip:
					{
						// Clip-only text adds to the pending clip path. On first use it makes a
						// copy, because m_parser_graphic_path is rebuilt on the next call.
						if (renderingState.FreeProject != null)
							renderingState.FreeProject.ExitAssembly(m_parser_graphic_path);
						else
							renderingState.FreeProject = new ExtensibleGraphicPath((GraphicPath)m_parser_graphic_path);

						break;
					}
			}
		}

		/// <summary>
		/// Draws each glyph as a small form XObject built from the glyph stream, using the fill
		/// color for strokes as well.
		/// </summary>
		private void RenderType3Text(PdfRenderingGraphicsState renderingState)
		{
			PdfMatrix cmx = null;
			var emulator = renderingState.CloseGroup.CheckNode.PrintActivity as EmulatorDesigner;

			// A font without Resources borrows the page's; the entry is written to the font
			// dictionary and stays there for later calls.
			if (renderingState.FontDictionary[PdfNames.Resources] == null)
				renderingState.FontDictionary[PdfNames.Resources] = m_page.CosDictionary[PdfNames.Resources];

			var renderingState2 = new PdfRenderingGraphicsState(renderingState);
			renderingState2.StrokeColor = renderingState.FillColor;
			renderingState2.StrokeColorSpace = renderingState.FillColorSpace;

			var d_stema = new double[3];

			for (int i = 0; i < renderingState2.JoinFile.Count; i++)
			{
				cmx = new PdfMatrix(renderingState2.ViewView);
				cmx.TX = renderingState2.JoinFile[i].X;
				cmx.TY = renderingState2.JoinFile[i].Y;

				// The glyph CTM is reset from the text CTM on every iteration, so glyph matrices
				// do not accumulate across the loop.
				renderingState2.CTM.UpdateFrom(renderingState.CTM);
				renderingState2.CTM.Multiply(cmx);

				var mt = emulator.SaveProject;

				PdfStream ms = emulator.ReplaceSolution(renderingState2.JoinFile[i].GlyphIndex);

				if (ms != null)
				{
					renderingState2.CloseGroup.InsertStub(renderingState2.JoinFile[i].GlyphIndex, d_stema);

					// A zero value becomes 10 and sizes a square box of plus or minus ten times
					// it, e.g. 10 gives [-100 -100 100 100].
					if (d_stema[2] == 0)
						d_stema[2] = 10;

					ms.Position = 0;
					var data = new byte[ms.Length];
					int l2 = ms.Read(data, 0, data.Length);

					var type3Font = new PdfCosStream();
					type3Font.Stream = data;

					var bbox = new PdfCosArray();
					bbox.Add(new PdfCosNumber(-d_stema[2] * 10));
					bbox.Add(new PdfCosNumber(-d_stema[2] * 10));
					bbox.Add(new PdfCosNumber(d_stema[2] * 10));
					bbox.Add(new PdfCosNumber(d_stema[2] * 10));
					type3Font[PdfNames.BBox] = bbox;

					// The form Matrix is the font's glyph matrix, read from SaveProject.
					var matrix = new PdfCosArray();
					matrix.Add(new PdfCosNumber(mt.M11));
					matrix.Add(new PdfCosNumber(mt.M12));
					matrix.Add(new PdfCosNumber(mt.M21));
					matrix.Add(new PdfCosNumber(mt.M22));
					matrix.Add(new PdfCosNumber(mt.TX));
					matrix.Add(new PdfCosNumber(mt.TY));

					type3Font[PdfNames.Matrix] = matrix;
					type3Font[PdfNames.Resources] = renderingState2.FontDictionary[PdfNames.Resources];

					// Glyph forms are drawn with clipToBBox true and a fresh visited set.
					DrawForm(type3Font, renderingState2, true, new HashSet<PdfCosDictionary>());
				}
			}
		}

		/// <summary>
		/// Render transparency group xobject to bitmap
		/// </summary>
		private void RenderTransparencyGroup(double[] bbox, PdfRenderingGraphicsState parentRenderingState, PdfTransparencyGroup xobject)
		{
			var d_bbox = new double[bbox.Length];
			Array.Copy(bbox, d_bbox, bbox.Length);
			BuilderTable.CheckLine(m_pageCTM, d_bbox);
			m_pixelData.ConnectOptions(bbox, d_bbox, parentRenderingState, xobject);
		}

		/// <summary>
		/// Composites the group set up by RenderTransparencyGroup, using the parent state DrawForm
		/// passes after its pop.
		/// </summary>
		private void DrawTransparencyGroup(PdfRenderingGraphicsState renderingState, PdfTransparencyGroup pdfTransparencyGroup)
		{
			m_pixelData.QuoteMemory(renderingState, pdfTransparencyGroup);
		}

		#endregion
	}
}
