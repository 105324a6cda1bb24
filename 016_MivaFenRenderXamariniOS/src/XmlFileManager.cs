/*
 * Renders one PDF page, or a single annotation, by feeding decoded content streams into
 * DockingPaneProvider parsers and forwarding each drawing event to a LineEventArgs target.
 * ExitDockingPane (whole page) or ToggleAssembly (one annotation) must be called first: they build
 * pageMatrix and set the renderer field that every event handler uses, then hand off to RenderPage
 * or SortWindow. Nested content goes through further parsers that share the work buffer, the
 * parsing path and the same handler set, so drawing recurses through DrawForm. This nested content
 * is form XObjects, annotation appearances, soft masks, tiling patterns and glyphs drawn by
 * DrawType3Text. ClearPath cancels by setting a flag that is checked between steps and by stopping
 * every parser in the active list.
 */
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Forms;
using MivaFen.Imaging;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using System;
using System.Collections.Generic;

using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class XmlFileManager
	{
		/// <summary>
		/// Glyph outlines for text are built in this path. It is also handed to every form and
		/// pattern parser, so all nesting levels share one instance.
		/// </summary>
		private ExtensibleGraphicPath parsingPath;

		private bool threadSafeRendering;

		private int threadCount;

		/// <summary>
		/// Scratch buffer passed to every DockingPaneProvider created here, both the page parser
		/// and the nested ones.
		/// </summary>
		private byte[] workBuffer;

		/// <summary>
		/// Decides whether DrawForm and HandleSoftMask transform bounding boxes themselves. When it
		/// is false, they pass the boxes through ProjectType.SplitPlugin. When it is true, they
		/// leave that step out.
		/// </summary>
		private bool nextGenEngine;

		private PdfPage page;

		/// <summary>
		/// Zero-based or not, this value is only passed through: it is given to each parser and
		/// stored in recorded errors.
		/// </summary>
		private int pageIndex;

		/// <summary>
		/// Caller-owned list. GenericError entries are appended here when page or annotation
		/// rendering fails and the error-handling mode does not rethrow.
		/// </summary>
		private List<MivaFen.Rendering.PdfRenderingError> renderingErrors;

		private MivaFen.Rendering.PdfRenderingErrorHandling errorHandling;

		/// <summary>
		/// Built by ExitDockingPane or ToggleAssembly. Pattern painting, soft-mask bounds and
		/// transparency-group clips all read it, so it must exist before any parser runs.
		/// </summary>
		private PdfMatrix pageMatrix;

		/// <summary>
		/// Target of every forwarded drawing call. It is null until ExitDockingPane or
		/// ToggleAssembly assigns it.
		/// </summary>
		private LineEventArgs renderer;

		/// <summary>
		/// Parsers that are running right now. Each one is added just before ParseContent and
		/// removed after it, so ClearPath can stop nested form parsers as well as the page parser.
		/// </summary>
		private List<DockingPaneProvider> activeParsers;

		private MivaFen.Imaging.PdfImageDecoderContext imageDecoderContext;

		private MivaFen.Rendering.PdfFontSubstitution fontSubstitution;

		private Dictionary<long, object> globalCache;

		private MivaFen.Rendering.PdfLayerRenderTarget layerRenderTarget;

		private PdfCosDictionary layerConfiguration;

		/// <summary>
		/// Set only by ClearPath. Nothing in this class sets it back to false, so a cancelled
		/// instance stays cancelled.
		/// </summary>
		private bool cancelled;

		/// <summary>
		/// Exposes the page index given to the constructor.
		/// </summary>
		internal int UpdateView
		{
			get
			{
				return pageIndex;
			}
		}

		/// <summary>
		/// The work buffer and parsing path come from settings.InternalContext when it holds them.
		/// When it does not, a 1,048,576-byte buffer and a fresh path are made. A reused path has
		/// EditCommand called on it before use.
		/// </summary>
		internal XmlFileManager(PdfPage page, int pageIndex, MivaFen.Rendering.PdfRendererSettings settings, List<MivaFen.Rendering.PdfRenderingError> renderingErrors)
		{
			this.page = page;
			activeParsers = new List<DockingPaneProvider>();
			cancelled = false;
			nextGenEngine = false;
			this.pageIndex = pageIndex;
			this.renderingErrors = renderingErrors;
			if (settings.InternalContext.RenderListWorkbuffer != null)
			{
				workBuffer = settings.InternalContext.RenderListWorkbuffer;
			}
			else
			{
				workBuffer = new byte[1048576];
			}
			if (settings.InternalContext.ParsingGraphicPath != null)
			{
				parsingPath = settings.InternalContext.ParsingGraphicPath;
				parsingPath.EditCommand();
			}
			else
			{
				parsingPath = new ExtensibleGraphicPath();
			}
		}

		/// <summary>
		/// The crop box is used, or the media box when there is no crop box. Example: a crop box of
		/// [0 0 612 792] gives a translation of (0, -792), then a y scale of -1, then the page
		/// rotation.
		/// </summary>
		internal void ExitDockingPane(MivaFen.Rendering.PdfTileRenderer tileRenderer, LineEventArgs targetRenderer, double width, double height, MivaFen.Rendering.PdfRendererSettings settings, Dictionary<string, string> options)
		{
			PdfStandardRectangle mediaBox = page.CropBox;
			if (mediaBox == null)
			{
				mediaBox = page.MediaBox;
			}
			MivaFen.Rendering.Core.BoundingBox viewClip = new MivaFen.Rendering.Core.BoundingBox(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
			mediaBox = new PdfStandardRectangle(viewClip.X1, viewClip.Y1, viewClip.X2, viewClip.Y2);
			pageMatrix = new PdfMatrix();
			double scaleX = 1.0;
			double scaleY = 1.0;
			pageMatrix.Translate(-mediaBox.LLX, 0.0 - mediaBox.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, 0.0 - scaleY), true);
			pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);
			// If either option key is present, the surface bounds are reset to start at (0, 0)
			// and, when there is a tile renderer, its own rendering matrix replaces the one built
			// above. RenderPage later recomputes nextGenEngine from the first key only.
			if (options.ContainsKey(ToolbarConverter.UncheckBookmark(3650)) || options.ContainsKey(ToolbarConverter.UncheckBookmark(30406)))
			{
				nextGenEngine = true;
				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}
				if (tileRenderer != null)
				{
					pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, page.Rotation);
				}
			}
			if (!cancelled)
			{
				renderer = targetRenderer;
				RenderPage(targetRenderer, width, height, settings, options);
			}
		}

		/// <summary>
		/// The annotation is rendered on its own, so the matrix is built from the height of the
		/// annotation's Rect, not from the page box. Example: Rect [100 200 300 250] gives a height
		/// of 50 and a translation of (0, -50). With no Rect array, nothing is drawn. With fewer
		/// than four entries, the height stays 0.
		/// </summary>
		internal void ToggleAssembly(PdfAnnotation annotation, LineEventArgs targetRenderer, double width, double height, MivaFen.Rendering.PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
		{
			renderer = targetRenderer;
			PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if (rect != null)
			{
				double rectHeight = 0.0;
				if (rect.Length > 3)
				{
					rectHeight = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
				}
				pageMatrix = new PdfMatrix();
				double scaleX = 1.0;
				double scaleY = 1.0;
				pageMatrix.Translate(0.0, 0.0 - rectHeight);
				pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, 0.0 - scaleY), true);
				pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);
				if (options.ContainsKey(ToolbarConverter.UncheckBookmark(3650)) || options.ContainsKey(ToolbarConverter.UncheckBookmark(30406)))
				{
					nextGenEngine = true;
					if (settings.RenderingSurface != null)
					{
						settings.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}
				// An appearanceState other than -1 makes DrawAnnotation place the appearance at
				// the origin instead of at the Rect corner, which matches the height-based matrix
				// above.
				SortWindow(annotation, targetRenderer, width, height, settings, options, appearanceState);
			}
		}

		/// <summary>
		/// Stops only the parsers listed in activeParsers at this moment. The flag it sets makes
		/// RenderPage and SortWindow return at their next check.
		/// </summary>
		internal void ClearPath()
		{
			cancelled = true;
			for (int i = 0; i < activeParsers.Count; i++)
			{
				activeParsers[i].Stop();
			}
		}

		private void RenderPage(LineEventArgs targetRenderer, double width, double height, MivaFen.Rendering.PdfRendererSettings settings, Dictionary<string, string> options)
		{
			// These settings are copied into fields because the event handlers and the nested
			// parsers built in DrawForm and SetTilingPattern read them later.
			layerRenderTarget = settings.LayerRenderTarget;
			layerConfiguration = settings.UncheckControl;
			fontSubstitution = settings.FontSubstitution;
			globalCache = settings.GlobalCache;
			nextGenEngine = options.ContainsKey(ToolbarConverter.UncheckBookmark(3650));
			errorHandling = settings.ErrorHandling;
			PdfStandardRectangle mediaBox = page.CropBox;
			if (mediaBox == null)
			{
				mediaBox = page.MediaBox;
			}
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(ToolbarConverter.UncheckBookmark(30431));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(ToolbarConverter.UncheckBookmark(3650));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(ToolbarConverter.UncheckBookmark(30464));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(ToolbarConverter.UncheckBookmark(30501));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(ToolbarConverter.UncheckBookmark(30526));
			imageDecoderContext.Force32BitImages = options.ContainsKey(ToolbarConverter.UncheckBookmark(30565));
			// Contents may be an array of streams or a single stream. Any other form leaves stream
			// null, and then only annotations are drawn.
			PdfCosArray contentsArray = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream stream = null;
			if (contentsArray != null)
			{
				// The decoded array streams are joined into one buffer, with one separator byte
				// written after each stream. One byte pair is written in front of the joined
				// content and another pair after it. Array elements that are not streams are
				// skipped.
				stream = new PdfBlockStream();
				stream.WriteByte(113);
				stream.WriteByte(10);
				for (int k = 0; k < contentsArray.Length; k++)
				{
					// Cancellation is checked once per content stream, so a long array can be
					// abandoned part-way through.
					if (cancelled)
					{
						return;
					}
					if (contentsArray[k] is PdfCosStream str)
					{
						str.DecodedStream.WriteTo(stream);
						stream.WriteByte(32);
					}
				}
				stream.WriteByte(81);
				stream.WriteByte(10);
				Rendering.PdfPageRenderer.ProcessSymbol(stream, mediaBox);
			}
			else
			{
				PdfCosStream contentsStream = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (contentsStream != null)
				{
					// In the single-stream case the decoded stream itself is used, and one byte is
					// appended to it.
					stream = contentsStream.DecodedStream;
					stream.WriteByte(10);
					Rendering.PdfPageRenderer.ProcessSymbol(stream, mediaBox);
				}
			}
			if (cancelled)
			{
				return;
			}
			// Thread-safe parsing is switched on for viewer contexts, for any explicit thread
			// count and for DomainEditor targets. A thread count of 0 becomes 1 parser thread.
			threadSafeRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || targetRenderer is DomainEditor;
			threadCount = settings.RenderThreadCount;
			if (threadCount == 0)
			{
				threadCount = 1;
			}
			try
			{
				DockingPaneProvider pageRenderer = new DockingPaneProvider(globalCache, pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.UncheckControl, threadSafeRendering, threadCount);
				if (stream != null)
				{
					// The stream is rewound because the writes above left its position at the end.
					stream.Position = 0L;
					pageRenderer.messageMap = fontSubstitution;
					pageRenderer.OpenMethod = imageDecoderContext;
					pageRenderer.Context = page;
					pageRenderer.FreeSolution = errorHandling;
					activeParsers.Add(pageRenderer);
					// Handlers are attached only for the length of ParseContent and detached
					// afterwards. This keeps the parser from holding this instance once parsing is
					// done.
					AttachParserEvents(pageRenderer);
					pageRenderer.ParseContent(stream, true, true, new HashSet<PdfCosDictionary>());
					DetachParserEvents(pageRenderer);
					activeParsers.Remove(pageRenderer);
				}
				bool text = settings.RenderText;
				bool images = settings.RenderImages;
				bool graphics = settings.RenderGraphics;
				// Annotation appearances are drawn with text, images and graphics forced on,
				// whatever the page filters say. The saved values are put back once the annotation
				// block is left.
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;
				try
				{
				// Annotations are drawn only when InternalContext.Data is null.
				if (settings.InternalContext.Data == null)
				{
					for (int i = 0; i < page.Annotations.Count; i++)
					{
						if (cancelled)
						{
							return;
						}
						bool visibility = true;
						// An annotation with an optional-content group is checked against the
						// layer render target through the page parser. A hidden layer skips the
						// annotation whatever its own flags say.
						if (page.Annotations[i].CosDictionary[PdfNames.OC] is PdfCosDictionary group)
						{
							visibility = pageRenderer.ExtractView(group, settings.LayerRenderTarget);
						}
						// Widgets need a visibility other than NoView and RenderFormFields turned
						// on. All other annotations need RenderAnnotations and must be neither
						// Hidden nor Invisible.
						if (visibility && ((page.Annotations[i].Type == PdfAnnotationType.WidgetAnnotation) ? ((page.Annotations[i] as PdfFieldWidget).Visibility != PdfFieldWidgetVisibility.NoView && settings.RenderFormFields) : (settings.RenderAnnotations && !page.Annotations[i].Hidden && !page.Annotations[i].Invisible)))
						{
							// -1 makes DrawAnnotation use the widget's own checked state and place
							// the appearance at the annotation's Rect.
							DrawAnnotation(page.Annotations[i], -1);
						}
					}
				}
				}
				finally
				{
					settings.RenderText = text;
					settings.RenderImages = images;
					settings.RenderGraphics = graphics;
				}
				targetRenderer.SortWindow();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForPageErrors || settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception ex)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(pageIndex, MivaFen.Rendering.PdfRenderingErrorType.GenericError, ex.Message);
				renderingErrors.Add(error);
			}
		}

		/// <summary>
		/// This is the single-annotation counterpart of RenderPage. It takes the same settings and
		/// options and uses the same exception policy, but it parses no page content. It does not
		/// apply the visibility, hidden or optional-content checks, and it does not force text,
		/// image or graphics rendering on.
		/// </summary>
		internal void SortWindow(PdfAnnotation annotation, LineEventArgs targetRenderer, double width, double height, MivaFen.Rendering.PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			layerConfiguration = settings.UncheckControl;
			fontSubstitution = settings.FontSubstitution;
			globalCache = settings.GlobalCache;
			nextGenEngine = options.ContainsKey(ToolbarConverter.UncheckBookmark(3650));
			errorHandling = settings.ErrorHandling;
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(ToolbarConverter.UncheckBookmark(30431));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(ToolbarConverter.UncheckBookmark(3650));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(ToolbarConverter.UncheckBookmark(30464));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(ToolbarConverter.UncheckBookmark(30501));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(ToolbarConverter.UncheckBookmark(30526));
			imageDecoderContext.Force32BitImages = options.ContainsKey(ToolbarConverter.UncheckBookmark(30565));
			if (cancelled)
			{
				return;
			}
			threadSafeRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || targetRenderer is DomainEditor;
			threadCount = settings.RenderThreadCount;
			if (threadCount == 0)
			{
				threadCount = 1;
			}
			try
			{
				new DockingPaneProvider(globalCache, pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.UncheckControl, threadSafeRendering, threadCount);
				DrawAnnotation(annotation, appearanceState);
				targetRenderer.SortWindow();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForPageErrors || settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception ex)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(pageIndex, MivaFen.Rendering.PdfRenderingErrorType.GenericError, ex.Message);
				renderingErrors.Add(error);
			}
		}

		/// <summary>
		/// The appearance is chosen in this order: for check widgets, the checked or unchecked
		/// normal appearance; otherwise the normal appearance; otherwise, for an annotation with a
		/// positive-size visual rectangle, one made by CreateAppearance(true). Check widgets never
		/// get a made-up appearance.
		/// </summary>
		private void DrawAnnotation(PdfAnnotation annotation, int appearanceState)
		{
			PdfCosStream normalAppearanceStream = null;
			PdfCheckWidget check = annotation as PdfCheckWidget;
			if (check != null)
			{
				// An appearanceState of 1 selects the checked appearance and any other value
				// except -1 selects the unchecked one. -1 falls back to check.Checked.
				PdfAnnotationAppearance widgetAppearance = (((appearanceState != -1) ? (appearanceState == 1) : check.Checked) ? check.CheckedStateNormalAppearance : check.UncheckedStateNormalAppearance);
				if (widgetAppearance != null)
				{
					normalAppearanceStream = widgetAppearance.CosDictionary as PdfCosStream;
				}
			}
			else if (annotation.NormalAppearance != null)
			{
				normalAppearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}
			if (normalAppearanceStream == null && check == null && annotation.VisualRectangle != null)
			{
				PdfVisualRectangle rect = annotation.VisualRectangle;
				if (rect.Width > 0.0 && rect.Height > 0.0)
				{
					annotation.CreateAppearance(true);
					if (annotation.NormalAppearance != null)
					{
						normalAppearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
					}
				}
			}
			if (normalAppearanceStream != null && annotation.CosDictionary[PdfNames.Rect] is PdfCosArray rect2)
			{
				double left, bottom, right, top;
				GetNormalizedRectangle(rect2, out left, out bottom, out right, out top);
				double visibleWidth = right - left;
				double visibleHeight = top - bottom;
				// The appearance is drawn only when the stream has a BBox and the Rect has a
				// non-zero width and height, each below 65535.
				if (((PdfCosDictionary)normalAppearanceStream)[PdfNames.BBox] is PdfCosArray bbox && visibleWidth != 0.0 && visibleHeight != 0.0 && visibleWidth < 65535.0 && visibleHeight < 65535.0)
				{
					double[] appearanceBox = new double[4];
					GetNormalizedRectangle(bbox, out appearanceBox[0], out appearanceBox[1], out appearanceBox[2], out appearanceBox[3]);
					PdfCosArray matrixArray = ((PdfCosDictionary)normalAppearanceStream)[PdfNames.Matrix] as PdfCosArray;
					// The appearance BBox goes through ProjectType.SplitPlugin with the stream's
					// Matrix, or with an identity matrix when there is none. The scale below is
					// computed from the resulting box.
					ProjectType.SplitPlugin((matrixArray != null) ? ProjectType.RegisterDeployment(matrixArray) : new PdfMatrix(), appearanceBox);
					// A degenerate box edge gives a scale of 0 on that axis instead of a division
					// by zero. Example: Rect [100 200 300 250] and box [0 0 100 25] give scaleX =
					// 200/100 = 2 and scaleY = 50/25 = 2.
					double scaleX = (appearanceBox[2] == appearanceBox[0]) ? 0.0 : (visibleWidth / (appearanceBox[2] - appearanceBox[0]));
					double scaleY = (appearanceBox[3] == appearanceBox[1]) ? 0.0 : (visibleHeight / (appearanceBox[3] - appearanceBox[1]));
					double translateX = 0.0 - appearanceBox[0] * scaleX;
					double translateY = 0.0 - appearanceBox[1] * scaleY;
					// In page rendering the box corner is moved onto the Rect corner. Continuing
					// the example, this gives translateX = 100 - 0*2 = 100 and translateY = 200.
					// For a single annotation the translation stays at -box*scale, because the
					// page matrix already targets the Rect.
					if (appearanceState == -1)
					{
						translateX = left - appearanceBox[0] * scaleX;
						translateY = bottom - appearanceBox[1] * scaleY;
					}
					MivaFen.Rendering.PdfRenderingGraphicsState appearanceGraphicsState = new MivaFen.Rendering.PdfRenderingGraphicsState();
					appearanceGraphicsState.CTM = new PdfMatrix(scaleX, 0.0, 0.0, scaleY, translateX, translateY);
					// A fresh visited set is used, so cycle detection starts again for each
					// annotation.
					DrawForm(normalAppearanceStream, appearanceGraphicsState, false, new HashSet<PdfCosDictionary>());
				}
			}
		}

		/// <summary>
		/// Reads the first four numbers and swaps them so that left &lt;= right and bottom &lt;=
		/// top. Example: [300 250 100 200] becomes left 100, bottom 200, right 300, top 250.
		/// </summary>
		private void GetNormalizedRectangle(PdfCosArray array, out double left, out double bottom, out double right, out double top)
		{
			left = array.GetElementAsNumber(0);
			bottom = array.GetElementAsNumber(1);
			right = array.GetElementAsNumber(2);
			top = array.GetElementAsNumber(3);
			if (right < left)
			{
				double temp = right;
				right = left;
				left = temp;
			}
			if (top < bottom)
			{
				double temp2 = top;
				top = bottom;
				bottom = temp2;
			}
		}

		/// <summary>
		/// Connects all fourteen parser events to this instance. DetachParserEvents must remove
		/// exactly the same set, or handlers will stay attached after parsing.
		/// </summary>
		private void AttachParserEvents(DockingPaneProvider parser)
		{
			parser.namesToken += SaveGraphicsState;
			parser.parentLock += RestoreGraphicsState;
			parser.nameMap += UpdateGraphicsState;
			parser.previousTimer += StrokePath;
			parser.dataList += FillPath;
			parser.rootReason += FillAndStrokePath;
			parser.propStorePosition += ClipPath;
			parser.lastPath += PaintShading;
			parser.namesCache += HandleSoftMask;
			parser.userDataDisposed += DrawImage;
			parser.queryMap += DrawImageMask;
			parser.pathToken += DrawForm;
			parser.containerInitialized += SetTilingPattern;
			parser.lockAvailable += DrawText;
		}

		private void DetachParserEvents(DockingPaneProvider parser)
		{
			parser.namesToken -= SaveGraphicsState;
			parser.parentLock -= RestoreGraphicsState;
			parser.nameMap -= UpdateGraphicsState;
			parser.previousTimer -= StrokePath;
			parser.dataList -= FillPath;
			parser.rootReason -= FillAndStrokePath;
			parser.propStorePosition -= ClipPath;
			parser.lastPath -= PaintShading;
			parser.namesCache -= HandleSoftMask;
			parser.userDataDisposed -= DrawImage;
			parser.queryMap -= DrawImageMask;
			parser.pathToken -= DrawForm;
			parser.containerInitialized -= SetTilingPattern;
			parser.lockAvailable -= DrawText;
		}

		/// <summary>
		/// This call and RestoreGraphicsState forward to the same DetachVector/CheckEmulator pair
		/// that brackets pattern painting in StrokePath and FillPath. That is how DrawForm pushes
		/// and pops state around a form.
		/// </summary>
		private void SaveGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderer.DetachVector(state);
		}

		private void RestoreGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderer.CheckEmulator(state);
		}

		private void UpdateGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderer.LoadConfig(state);
		}

		/// <summary>
		/// A null stroke color space draws nothing. Pattern strokes are drawn in three steps: the
		/// renderer state is pushed, the path is given to ViewPath, and then either the shading is
		/// painted or CloseContext paints using pageMatrix. ClipDepth is lowered by one before the
		/// state is popped.
		/// </summary>
		private void StrokePath(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isText)
		{
			if (state.StrokeColorSpace == null)
			{
				return;
			}
			if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && state.StrokePattern != null)
			{
				if (state.StrokePattern.Shading != null)
				{
					renderer.DetachVector(state);
					renderer.ViewPath(path, state);
					renderer.EditCommand(state.StrokePattern.Shading, state, false, true);
					state.ClipDepth--;
					renderer.CheckEmulator(state);
				}
				else
				{
					renderer.DetachVector(state);
					renderer.ViewPath(path, state);
					renderer.CloseContext(path, state, pageMatrix, true);
					state.ClipDepth--;
					renderer.CheckEmulator(state);
				}
			}
			else
			{
				renderer.ProcessSymbol(path, state, isText);
			}
		}

		/// <summary>
		/// This mirrors StrokePath for fills. Pattern fills clip with BatchBuildToolbox, the same
		/// call ClipPath makes, and then paint the shading or tiling pattern. Plain fills go
		/// straight to ShowTeltanex.
		/// </summary>
		private void FillPath(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			if (state.FillColorSpace == null)
			{
				return;
			}
			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern && state.FillPattern != null)
			{
				if (state.FillPattern.Shading != null)
				{
					renderer.DetachVector(state);
					renderer.BatchBuildToolbox(path, state, fillMode, isText);
					renderer.EditCommand(state.FillPattern.Shading, state, isText, false);
					state.ClipDepth--;
					renderer.CheckEmulator(state);
				}
				else
				{
					renderer.DetachVector(state);
					renderer.BatchBuildToolbox(path, state, fillMode, isText);
					renderer.CloseContext(path, state, pageMatrix, isText);
					state.ClipDepth--;
					renderer.CheckEmulator(state);
				}
			}
			else
			{
				renderer.ShowTeltanex(path, state, fillMode, isText);
			}
		}

		/// <summary>
		/// The fill runs first, so the stroke is drawn on top. For a line width of 0, MiterLimit is
		/// set to 0 for the stroke only and put back afterwards. Other widths leave it untouched.
		/// </summary>
		private void FillAndStrokePath(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			FillPath(path, state, fillMode, isText);
			double temp = state.MiterLimit;
			if (state.LineWidth == 0.0)
			{
				state.MiterLimit = 0.0;
			}
			StrokePath(path, state, isText);
			if (state.LineWidth == 0.0)
			{
				state.MiterLimit = temp;
			}
		}

		private void ClipPath(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			path.DetachVector();
			renderer.BatchBuildToolbox(path, state, fillMode, isText);
		}

		private void PaintShading(GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderer.EditCommand(shading, state, true, false);
		}

		private void DrawImage(GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderer.DisposeXmlFile(image, state);
		}

		private void DrawImageMask(GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderer.QuoteDirectory(image, state);
		}

		/// <summary>
		/// visitedForms blocks a form from drawing itself through its own content. The entry is
		/// removed at the end, so the same form can still appear again elsewhere.
		/// </summary>
		private void DrawForm(PdfCosStream formStream, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isAnnotationAppearance, HashSet<PdfCosDictionary> visitedForms)
		{
			if (visitedForms.Contains(formStream))
			{
				return;
			}
			visitedForms.Add(formStream);
			// The form Matrix is multiplied onto a copy of the caller's CTM, so the caller's state
			// keeps its own matrix.
			PdfMatrix formMatrix = new PdfMatrix(state.CTM);
			PdfFormXObject form = new PdfFormXObject(formStream);
			PdfMatrix matrix = form.Matrix;
			if (matrix != null)
			{
				formMatrix.Multiply(matrix, false);
			}
			MivaFen.Rendering.PdfRenderingGraphicsState formGraphicsState = new MivaFen.Rendering.PdfRenderingGraphicsState(state);
			formGraphicsState.BuildResource = true;
			formGraphicsState.CTM = formMatrix;
			formGraphicsState.SelectMemory = ToolbarConverter.UncheckBookmark(30598);
			if (((PdfCosDictionary)formStream)[PdfNames.BBox] is PdfCosArray bboxArray)
			{
				double[] bbox = ConditionResolver.UncheckBookmark(bboxArray);
				// When the box equals this exact combination of values, the form is dropped
				// without drawing.
				if (bbox[0] == 32768.0 && bbox[1] == 32768.0 && bbox[2] == -32768.0 && bbox[3] == -32768.0)
				{
					return;
				}
				if (bbox.Length >= 4)
				{
					ExtensibleGraphicPath formPath = new EditorType(bbox);
					// A non-normal blend mode or a soft mask sends the box through
					// ProjectType.SplitPlugin with the form matrix, except under nextGenEngine.
					if (state.BlendMode != PdfBlendMode.Normal || state.ReduceDrive != null)
					{
						if (!nextGenEngine)
						{
							ProjectType.SplitPlugin(formMatrix, bbox);
						}
					}
					PdfTransparencyGroup group = form.TransparencyGroup as PdfTransparencyGroup;
					if (group != null)
					{
						// For a transparency group with normal blending and no soft mask the same transform is
						// applied here instead. It is never applied twice, because the branch
						// above only runs when the blend mode is not normal or a soft mask is set.
						if (state.BlendMode == PdfBlendMode.Normal && state.ReduceDrive == null && !nextGenEngine)
						{
							ProjectType.SplitPlugin(formMatrix, bbox);
						}
						BeginTransparencyGroup(bbox, formGraphicsState, group);
					}
					// The box path becomes a non-zero clip inside a pushed state. The pop after
					// parsing removes both the clip and the state.
					SaveGraphicsState(formGraphicsState);
					ClipPath(formPath, formGraphicsState, PdfFillMode.NonZero, false);
					// The nested parser shares the work buffer, the parsing path, the layer
					// settings and the cache with the page parser, and its events come back to
					// these same handlers. Nested forms therefore recurse through DrawForm with
					// the same visited set.
					DockingPaneProvider formRenderer = new DockingPaneProvider(formGraphicsState, globalCache, pageIndex, renderingErrors, workBuffer, parsingPath, layerRenderTarget, layerConfiguration, threadSafeRendering, threadCount)
					{
						FreeSolution = errorHandling,
						messageMap = fontSubstitution,
						Context = new PdfFormXObject(formStream),
						OpenMethod = imageDecoderContext
					};
					activeParsers.Add(formRenderer);
					AttachParserEvents(formRenderer);
					try
					{
						formRenderer.ParseContent(formStream.DecodedStream, true, false, visitedForms);
					}
					catch (PdfInvalidPageContentException)
					{
						if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForPageErrors || errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}
					formRenderer.HandleEndParsing();
					DetachParserEvents(formRenderer);
					activeParsers.Remove(formRenderer);
					RestoreGraphicsState(formGraphicsState);
					if (group != null)
					{
						EndTransparencyGroup(state, group);
					}
				}
			}
			visitedForms.Remove(formStream);
		}

		/// <summary>
		/// A soft mask has its bounds handed to UpdateView. Without nextGenEngine the mask BBox is
		/// passed through ProjectType.SplitPlugin with the mask matrix and then with pageMatrix.
		/// With nextGenEngine, the CTM is swapped for the mask matrix during the call.
		/// ToggleAssembly runs whether or not a mask is present.
		/// </summary>
		private void HandleSoftMask(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			if (state.ReduceDrive != null)
			{
				double[] maskBBox = ConditionResolver.UncheckBookmark(state.ReduceDrive.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				// The mask matrix is a new matrix built from the CTM, so multiplying in the mask's
				// Matrix leaves the state's own CTM unchanged when it is restored.
				PdfMatrix maskMatrix = new PdfMatrix(state.CTM);
				PdfMatrix originalMatrix = state.CTM;
				if (state.ReduceDrive.Mask.Matrix != null)
				{
					maskMatrix.Multiply(state.ReduceDrive.Mask.Matrix, false);
				}
				if (!nextGenEngine)
				{
					ProjectType.SplitPlugin(maskMatrix, maskBBox);
					ProjectType.SplitPlugin(pageMatrix, maskBBox);
				}
				else
				{
					state.CTM = maskMatrix;
				}
				renderer.UpdateView(maskBBox, state);
				state.CTM = originalMatrix;
				// The mask content is drawn with no soft mask, normal blending and full alpha, so
				// the current masking and transparency do not change it.
				MivaFen.Rendering.PdfRenderingGraphicsState maskGraphicsState = new MivaFen.Rendering.PdfRenderingGraphicsState(state);
				maskGraphicsState.ReduceDrive = null;
				maskGraphicsState.BlendMode = PdfBlendMode.Normal;
				maskGraphicsState.FillAlpha = 1.0;
				maskGraphicsState.StrokeAlpha = 1.0;
				// Clearing the mask's transparency group stops DrawForm from opening a group for
				// it. The group is put back right after.
				PdfGroupXObject tempTransGroup = state.ReduceDrive.Mask.TransparencyGroup;
				state.ReduceDrive.Mask.TransparencyGroup = null;
				DrawForm(state.ReduceDrive.Mask.CosDictionary as PdfCosStream, maskGraphicsState, false, new HashSet<PdfCosDictionary>());
				state.ReduceDrive.Mask.TransparencyGroup = tempTransGroup;
				renderer.ExitDockingPane(state);
			}
			renderer.ToggleAssembly(state);
		}

		private void BeginPattern(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderer.ExitQueue(pattern, state);
		}

		private void EndPattern(MivaFen.Rendering.Core.GraphicPattern pattern)
		{
			renderer.InsertServer(pattern);
		}

		/// <summary>
		/// Only PatternType 1 is handled, and 1 is the default when the key is missing. PaintType 1
		/// builds a colored pattern, and every other value builds an uncolored one. XStep and YStep
		/// default to 0, and Matrix defaults to identity.
		/// </summary>
		private void SetTilingPattern(PdfCosDictionary patternDictionary, MivaFen.Rendering.PdfRenderingGraphicsState state, bool stroke, HashSet<PdfCosDictionary> visitedForms)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1.0) != 1)
			{
				return;
			}
			PdfTilingPattern pattern = null;
			int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1.0);
			pattern = ((paintType != 1) ? ((PdfTilingPattern)new PdfUncoloredTilingPattern(1.0, 1.0)) : ((PdfTilingPattern)new PdfColoredTilingPattern(1.0, 1.0)));
			pattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
			MivaFen.Rendering.Core.GraphicPattern tilingPattern = new MivaFen.Rendering.Core.GraphicPattern();
			tilingPattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0.0);
			tilingPattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0.0);
			double[] patMatrix = new double[6]
			{
				1.0,
				0.0,
				0.0,
				1.0,
				0.0,
				0.0
			};
			if (patternDictionary[PdfNames.Matrix] is PdfCosArray matrixArray)
			{
				patMatrix = ConditionResolver.UncheckBookmark(matrixArray);
			}
			tilingPattern.Matrix = new PdfMatrix(patMatrix[0], patMatrix[1], patMatrix[2], patMatrix[3], patMatrix[4], patMatrix[5]);
			MivaFen.Rendering.PdfRenderingGraphicsState appearanceGraphicsState = new MivaFen.Rendering.PdfRenderingGraphicsState();
			appearanceGraphicsState.CTM = new PdfMatrix(tilingPattern.Matrix);
			// The pattern cell is parsed between BeginPattern and EndPattern only when BBox has at
			// least four values. Without them, the pattern is still set on the state below but has
			// no drawn content.
			if (patternDictionary[PdfNames.BBox] is PdfCosArray bboxArray)
			{
				double[] bbox = ConditionResolver.UncheckBookmark(bboxArray);
				if (bbox.Length >= 4)
				{
					tilingPattern.Bbox = bbox;
					BeginPattern(tilingPattern, appearanceGraphicsState);
					// AllContent is used here, so the layer render target does not filter out
					// content inside the pattern cell.
					DockingPaneProvider patternRenderer = new DockingPaneProvider(appearanceGraphicsState, globalCache, pageIndex, renderingErrors, workBuffer, parsingPath, MivaFen.Rendering.PdfLayerRenderTarget.AllContent, layerConfiguration, threadSafeRendering, threadCount)
					{
						Context = pattern.PatternContainer,
						OpenMethod = imageDecoderContext,
						FreeSolution = errorHandling
					};
					AttachParserEvents(patternRenderer);
					patternRenderer.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true, visitedForms);
					DetachParserEvents(patternRenderer);
					EndPattern(tilingPattern);
				}
			}
			double[] initialColor;
			PdfPatternColorSpace baseColorSpace;
			if (stroke)
			{
				initialColor = state.StrokeColor;
				state.StrokePattern = tilingPattern;
				baseColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
			}
			else
			{
				initialColor = state.FillColor;
				state.FillPattern = tilingPattern;
				baseColorSpace = state.FillColorSpace as PdfPatternColorSpace;
			}
			// Only PaintType 2 takes its color from the current stroke or fill color. Other types
			// return after the pattern is assigned.
			if (paintType != 2)
			{
				return;
			}
			PdfColorSpace underlyingColorSpace = null;
			// The underlying color space name is the second element of the pattern color-space
			// array. Three looked-up names select the RGB, CMYK or gray color space, and any other
			// name leaves ArgbFill unset.
			if (((PdfColorSpace)baseColorSpace).CosObject is PdfCosArray csArray && csArray.Length > 1 && csArray[1] is PdfCosName name)
			{
				string colorSpaceName = name.Value;
				if (colorSpaceName == ToolbarConverter.UncheckBookmark(3009))
				{
					underlyingColorSpace = PdfRgbColorSpace.Instance;
				}
				else if (colorSpaceName == ToolbarConverter.UncheckBookmark(3030))
				{
					underlyingColorSpace = PdfCmykColorSpace.Instance;
				}
				else if (colorSpaceName == ToolbarConverter.UncheckBookmark(3053))
				{
					underlyingColorSpace = PdfGrayColorSpace.Instance;
				}
				if (underlyingColorSpace != null)
				{
					byte[] rgb = new byte[3];
					underlyingColorSpace.ConvertToRgb(initialColor, 0, rgb, 0);
					// The alpha byte is set to all ones above the RGB bytes. Example: rgb (255,
					// 128, 0) gives -16777216 + 16711680 + 32768 + 0 = -32768.
					tilingPattern.ArgbFill = -16777216 + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
				}
			}
		}

		private void DrawText(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// Fonts whose QuoteOutline equals NetworkResolver.previousKeywords are drawn as forms
			// by DrawType3Text instead of as outlines.
			if (state.FreeGroup.DetachDeployment.LoadConfig.QuoteOutline == NetworkResolver.previousKeywords)
			{
				DrawType3Text(state);
				return;
			}
			PdfMatrix glyphMatrix = null;
			parsingPath.ViewPath();
			int glyphStartPoint = 0;
			// Each glyph matrix copies FreeToolbar and replaces its translation with the glyph
			// position. Glyphs without VectorGlyph add nothing to the path.
			for (int k = 0; k < state.AddProcess.Count; k++)
			{
				glyphMatrix = new PdfMatrix(state.FreeToolbar);
				glyphMatrix.TX = state.AddProcess[k].X;
				glyphMatrix.TY = state.AddProcess[k].Y;
				if (state.AddProcess[k].VectorGlyph != null)
				{
					for (int j = 0; j < state.AddProcess[k].VectorGlyph.UncheckBookmark.Count; j++)
					{
						parsingPath.CloseContext(glyphMatrix.TX, glyphMatrix.TY);
						// Recording the point count before each contour is added lets LoadConfig
						// transform only the new points. Earlier glyphs are not transformed a
						// second time.
						glyphStartPoint = parsingPath.PointsCount;
						parsingPath.ChangeBitmap(state.AddProcess[k].VectorGlyph.UncheckBookmark[j]);
						parsingPath.LoadConfig(glyphMatrix, glyphStartPoint);
						parsingPath.DetachVector();
					}
				}
			}
			parsingPath.QuoteDirectory();
			// A clip path collected by earlier text in Clip mode is applied and cleared as soon as
			// text in any other mode arrives. This happens before the empty-path check, so it
			// applies even when no glyph outline was produced.
			if (state.TextRenderingMode != PdfTextRenderingMode.Clip && state.ReplaceAction != null)
			{
				ClipPath(state.ReplaceAction, state, PdfFillMode.NonZero, false);
				state.ReplaceAction = null;
			}
			if (parsingPath.PointsCount <= 0)
			{
				return;
			}
			switch (state.TextRenderingMode)
			{
			case PdfTextRenderingMode.Fill:
				FillPath(parsingPath, state, PdfFillMode.NonZero, true);
				break;
			case PdfTextRenderingMode.Stroke:
				StrokePath(parsingPath, state, true);
				break;
			case PdfTextRenderingMode.FillThenStroke:
				FillPath(parsingPath, state, PdfFillMode.NonZero, true);
				StrokePath(parsingPath, state, true);
				break;
			// In Clip mode nothing is painted. The outlines are added to the pending ReplaceAction
			// path, which is applied by a later text call in another mode. Modes not listed in
			// this switch draw nothing.
			case PdfTextRenderingMode.Clip:
				if (state.ReplaceAction != null)
				{
					state.ReplaceAction.ChangeBitmap(parsingPath);
				}
				else
				{
					state.ReplaceAction = new ExtensibleGraphicPath((GraphicPath)parsingPath);
				}
				break;
			case PdfTextRenderingMode.FillAndClip:
				FillPath(parsingPath, state, PdfFillMode.NonZero, true);
				ClipPath(parsingPath, state, PdfFillMode.NonZero, true);
				break;
			case PdfTextRenderingMode.StrokeAndClip:
				StrokePath(parsingPath, state, true);
				ClipPath(parsingPath, state, PdfFillMode.NonZero, true);
				break;
			case PdfTextRenderingMode.FillThenStrikeAndClip:
				FillPath(parsingPath, state, PdfFillMode.NonZero, true);
				StrokePath(parsingPath, state, true);
				ClipPath(parsingPath, state, PdfFillMode.NonZero, true);
				break;
			}
		}

		/// <summary>
		/// A font without Resources gets the page's Resources written into its dictionary. The
		/// stroke color is set to the fill color, so strokes inside glyph procedures use the text
		/// fill color.
		/// </summary>
		private void DrawType3Text(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			PdfMatrix glyphMatrix = null;
			BookmarkList type3Font = state.FreeGroup.DetachDeployment.LoadConfig as BookmarkList;
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];
			}
			MivaFen.Rendering.PdfRenderingGraphicsState appearanceGraphicsState = new MivaFen.Rendering.PdfRenderingGraphicsState(state);
			appearanceGraphicsState.StrokeColor = state.FillColor;
			appearanceGraphicsState.StrokeColorSpace = state.FillColorSpace;
			double[] glyphAppearanceBox = new double[3];
			for (int k = 0; k < appearanceGraphicsState.AddProcess.Count; k++)
			{
				glyphMatrix = new PdfMatrix(appearanceGraphicsState.FreeToolbar);
				glyphMatrix.TX = appearanceGraphicsState.AddProcess[k].X;
				glyphMatrix.TY = appearanceGraphicsState.AddProcess[k].Y;
				// One state object is reused for every glyph. Its CTM is reset from state.CTM and
				// multiplied by the glyph matrix on each pass, so glyph positions do not build up.
				appearanceGraphicsState.CTM.UpdateFrom(state.CTM);
				appearanceGraphicsState.CTM.Multiply(glyphMatrix);
				PdfMatrix glyphOffsetMatrix = type3Font.ChangeTemplate;
				PdfStream appearanceStream = type3Font.ChangeEmulator(appearanceGraphicsState.AddProcess[k].GlyphIndex);
				if (appearanceStream == null)
				{
					continue;
				}
				appearanceGraphicsState.FreeGroup.SelectReference(appearanceGraphicsState.AddProcess[k].GlyphIndex, glyphAppearanceBox);
				// A zero size from SelectReference is replaced by 10. The square box is that size
				// times 10 on each side of the origin; for example, 10 gives [-100 -100 100 100].
				if (glyphAppearanceBox[2] == 0.0)
				{
					glyphAppearanceBox[2] = 10.0;
				}
				appearanceStream.Position = 0L;
				byte[] contentStreamData = new byte[appearanceStream.Length];
				appearanceStream.Read(contentStreamData, 0, contentStreamData.Length);
				// The glyph procedure bytes are wrapped in a new stream with BBox, Matrix and
				// Resources set, so DrawForm can draw it like any form XObject.
				PdfCosStream glyphAppearance = new PdfCosStream();
				glyphAppearance.Stream = contentStreamData;
				PdfCosArray bBoxArray = new PdfCosArray();
				bBoxArray.Add(new PdfCosNumber(0.0 - glyphAppearanceBox[2] * 10.0));
				bBoxArray.Add(new PdfCosNumber(0.0 - glyphAppearanceBox[2] * 10.0));
				bBoxArray.Add(new PdfCosNumber(glyphAppearanceBox[2] * 10.0));
				bBoxArray.Add(new PdfCosNumber(glyphAppearanceBox[2] * 10.0));
				((PdfCosDictionary)glyphAppearance)[PdfNames.BBox] = bBoxArray;
				PdfCosArray matrixArray = new PdfCosArray();
				matrixArray.Add(new PdfCosNumber(glyphOffsetMatrix.M11));
				matrixArray.Add(new PdfCosNumber(glyphOffsetMatrix.M12));
				matrixArray.Add(new PdfCosNumber(glyphOffsetMatrix.M21));
				matrixArray.Add(new PdfCosNumber(glyphOffsetMatrix.M22));
				matrixArray.Add(new PdfCosNumber(glyphOffsetMatrix.TX));
				matrixArray.Add(new PdfCosNumber(glyphOffsetMatrix.TY));
				((PdfCosDictionary)glyphAppearance)[PdfNames.Matrix] = matrixArray;
				((PdfCosDictionary)glyphAppearance)[PdfNames.Resources] = appearanceGraphicsState.FontDictionary[PdfNames.Resources];
				DrawForm(glyphAppearance, appearanceGraphicsState, true, new HashSet<PdfCosDictionary>());
			}
		}

		/// <summary>
		/// The box is copied before the page-matrix step, so the renderer receives both the
		/// original box and the transformed copy, and the caller's array stays unchanged.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, MivaFen.Rendering.PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			double[] clipTransformed = new double[bbox.Length];
			Array.Copy(bbox, clipTransformed, bbox.Length);
			ProjectType.SplitPlugin(pageMatrix, clipTransformed);
			renderer.ClearPath(bbox, clipTransformed, state, group);
		}

		/// <summary>
		/// Closes the group opened by BeginTransparencyGroup. DrawForm calls it only after the
		/// form's state has been popped.
		/// </summary>
		private void EndTransparencyGroup(MivaFen.Rendering.PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			renderer.SortBuilder(state, group);
		}
	}
}
