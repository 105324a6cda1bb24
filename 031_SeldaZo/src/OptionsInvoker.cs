/*
 * Renders one PDF page, or a single annotation, onto a SelectionProvider device by running
 * content-stream parsers whose events are routed into that device. GenerateXmlFile and JoinPage
 * build pageMatrix from the page box or the annotation Rect, store the device, and then hand over
 * to RenderPage or FreeTemplate. Those two copy the settings into fields and start parsing.
 * AttachParser wires each parser to this object's handlers, and nested forms, soft masks, tiling
 * patterns and stream-based glyphs start further parsers that share the same buffer, object cache,
 * error list and fields. ListPane sets the stopped flag and stops the parsers held in the parsers
 * list, and rendering checks that flag between steps.
 */
using System;
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Forms;

namespace SeldaZo
{
	/// <summary>
	/// The event handlers read fields that RenderPage or FreeTemplate fill, and the device field
	/// that GenerateXmlFile or JoinPage sets, so a parser must not raise events before those calls
	/// have run.
	/// </summary>
	internal class OptionsInvoker
	{
		/// <summary>
		/// One path reused by every non-form DrawText call; each call builds the outlines of its
		/// text run in it before filling, stroking or clipping.
		/// </summary>
		private ExtensibleGraphicPath textPath;
		private bool concurrentRendering;
		private int threadCount;
		/// <summary>
		/// 1 &lt;&lt; 20 = 1,048,576 bytes, allocated once in the constructor and passed to every
		/// parser this instance creates, including the nested form, mask and pattern parsers.
		/// </summary>
		private byte[] buffer;
		/// <summary>
		/// True when either of two option keys is present. It decides whether DrawForm and
		/// ApplySoftMask map boxes through ControlFactory.LoadImage themselves or leave that
		/// mapping to the device.
		/// </summary>
		private bool nextGenEngine;
		private PdfPage page;
		private int pageIndex;
		private List<PdfRenderingError> errors;
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Built by GenerateXmlFile or JoinPage. Tiling patterns, soft-mask boxes and
		/// transparency-group boxes are mapped with it.
		/// </summary>
		private PdfMatrix pageMatrix;
		private SelectionProvider device;
		/// <summary>
		/// Parsers that are running now. ListPane calls Stop only on the parsers in this list, so a
		/// parser is added before it parses and removed after.
		/// </summary>
		private List<AssemblyCollection> parsers;
		private PdfImageDecoderContext imageDecoderContext;
		private PdfFontSubstitution fontSubstitution;
		private Dictionary<long, object> objectCache;
		private PdfLayerRenderTarget layerRenderTarget;
		private PdfCosDictionary optionalContent;
		/// <summary>
		/// Set only by ListPane and never cleared, so once it is set this instance starts no
		/// further drawing.
		/// </summary>
		private bool stopped;

		internal OptionsInvoker(PdfPage page, int pageIndex, List<PdfRenderingError> errors)
		{
			this.page = page;
			parsers = new List<AssemblyCollection>();
			stopped = false;
			nextGenEngine = false;
			this.pageIndex = pageIndex;
			this.errors = errors;
			buffer = new byte[1 << 20];
            textPath = new ExtensibleGraphicPath();
		}

		internal int DeletePlugin
		{
			get
			{
				return pageIndex;
			}
		}

		/// <summary>
		/// Entry point for a full page. It builds pageMatrix from the page box, applies the
		/// next-gen option handling and then calls RenderPage. The width and height arguments are
		/// passed on unread.
		/// </summary>
		internal void GenerateXmlFile(PdfTileRenderer tileRenderer, SelectionProvider device, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			// CropBox is preferred, and MediaBox is used only when the page has no CropBox.
			PdfStandardRectangle pageRect = page.CropBox;
			if (pageRect == null)
			{
				pageRect = page.MediaBox;
			}
			BoundingBox pageBox = new BoundingBox(pageRect.LLX, pageRect.LLY, pageRect.URX, pageRect.URY);
			pageRect = new PdfStandardRectangle((double)pageBox.X1, (double)pageBox.Y1, (double)pageBox.X2, (double)pageBox.Y2);
			pageMatrix = new PdfMatrix();
			double scaleX = 1.0;
			double scaleY = 1.0;
			// The steps are a translation by (-LLX, -URY), a scale of (1, -1) and a rotation by
			// page.Rotation, combined through Multiply with its true flag. For a CropBox of [0 0
			// 612 792] the translation is (0, -792).
			pageMatrix.Translate(-pageRect.LLX, -pageRect.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			pageMatrix.Multiply(PdfMatrix.RotatedMatrix((double)page.Rotation), true);
			// Only the presence of a key matters here; its value is never read.
			if (options.ContainsKey(ProjectAttribute.EnableMenuItem(3650)) || options.ContainsKey(ProjectAttribute.EnableMenuItem(30406)))
			{
				nextGenEngine = true;
				if (settings.RenderingSurface != null)
				{
					// Keeps the surface's width and height but moves its bounds origin to (0, 0).
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}
				if (tileRenderer != null)
				{
					// With a tile renderer, the matrix built above is replaced entirely by the
					// renderer's own matrix for the same box and rotation.
					pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(pageRect.LLX, pageRect.LLY, pageRect.URX, pageRect.URY, page.Rotation);
				}
			}
			// If ListPane has already run, the device is not even stored and nothing is drawn.
			if (!stopped)
			{
				this.device = device;
				RenderPage(device, width, height, settings, options);
			}
		}

		/// <summary>
		/// Entry point for drawing one annotation alone. The transform is built from the
		/// annotation's Rect instead of the page box, and the tile-renderer override used for pages
		/// does not apply here.
		/// </summary>
		internal void JoinPage(PdfAnnotation annotation, SelectionProvider device, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
		{
			this.device = device;
			// If Rect is missing or is not an array, the method returns without drawing or calling
			// FreeTemplate.
			PdfCosArray rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if (rectArray != null)
			{
				PdfStandardRectangle rect = new PdfStandardRectangle(rectArray.GetElementAsNumber(0), rectArray.GetElementAsNumber(1), rectArray.GetElementAsNumber(2), rectArray.GetElementAsNumber(3));
				pageMatrix = new PdfMatrix();
				double scaleX = 1.0;
				double scaleY = 1.0;
				pageMatrix.Translate(-rect.LLX, -rect.URY);
				pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				pageMatrix.Multiply(PdfMatrix.RotatedMatrix((double)page.Rotation), true);
				if (options.ContainsKey(ProjectAttribute.EnableMenuItem(3650)) || options.ContainsKey(ProjectAttribute.EnableMenuItem(30406)))
				{
					nextGenEngine = true;
					if (settings.RenderingSurface != null)
					{
						settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}
				FreeTemplate(annotation, device, width, height, settings, options, appearanceState);
			}
		}

		/// <summary>
		/// Can be called from outside a running render. The flag makes the loops in RenderPage and
		/// FreeTemplate return at their next check, and Stop is forwarded to each listed parser,
		/// including nested form parsers.
		/// </summary>
		internal void ListPane()
		{
			stopped = true;
			for (int i = 0; i < parsers.Count; i++)
			{
				parsers[i].Stop();
			}
		}

		/// <summary>
		/// Parses the page content first and then draws the annotations, each through its
		/// appearance stream, before calling ViewDevice. Failures are thrown on or recorded
		/// according to settings.ErrorHandling.
		/// </summary>
		private void RenderPage(SelectionProvider device, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			optionalContent = settings.ChangeNode;
			fontSubstitution = settings.FontSubstitution;
			objectCache = settings.UncheckVector;
			// Recomputed from the same two keys, so this value overrides the one GenerateXmlFile
			// may have set.
			nextGenEngine = options.ContainsKey(ProjectAttribute.EnableMenuItem(3650)) || options.ContainsKey(ProjectAttribute.EnableMenuItem(30406));
			errorHandling = settings.ErrorHandling;
			PdfStandardRectangle pageRect = page.CropBox;
			if (pageRect == null)
			{
				pageRect = page.MediaBox;
			}
			// Each of the six decoder flags is true only when its key is present in options.
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(ProjectAttribute.EnableMenuItem(30431));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(ProjectAttribute.EnableMenuItem(3650));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(ProjectAttribute.EnableMenuItem(30464));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(ProjectAttribute.EnableMenuItem(30501));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(ProjectAttribute.EnableMenuItem(30526));
			imageDecoderContext.Force32BitImages = options.ContainsKey(ProjectAttribute.EnableMenuItem(30565));
			// Contents may be an array of streams or a single stream. An array is joined into one
			// new stream, while a single stream's own decoded stream is used directly.
			PdfCosArray contentsArray = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream contentStream = null;
			if (contentsArray != null)
			{
				// A fixed two-byte prefix is written, then each part's decoded bytes followed by
				// one extra byte, then a fixed two-byte suffix. Array entries that are not streams
				// are skipped.
				contentStream = new PdfBlockStream();
				contentStream.WriteByte(113);
				contentStream.WriteByte(10);
				for (int i = 0; i < contentsArray.Length; i++)
				{
					// Returning here skips the annotations and ViewDevice as well.
					if (stopped)
					{
						return;
					}
					PdfCosStream contentPart = contentsArray[i] as PdfCosStream;
					if (contentPart != null)
					{
						contentPart.DecodedStream.WriteTo(contentStream);
						contentStream.WriteByte(32);
					}
				}
				contentStream.WriteByte(81);
				contentStream.WriteByte(10);
				PdfPageRenderer.FormatAssistant(contentStream, pageRect);
			}
			else
			{
				// Here contentStream is the part's DecodedStream itself, so the extra byte is
				// written to that stream rather than to a copy made here.
				PdfCosStream singleContent = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (singleContent != null)
				{
					contentStream = singleContent.DecodedStream;
					contentStream.WriteByte(10);
					PdfPageRenderer.FormatAssistant(contentStream, pageRect);
				}
			}
			if (stopped)
			{
				return;
			}
			// Parsing is concurrent in a viewer context, when a thread count is set, or when the
			// device is a StreamInfo. For example, RenderThreadCount 0 with a StreamInfo device
			// gives concurrent parsing with threadCount 1.
			concurrentRendering = (settings.IsViewerContext || settings.RenderThreadCount > 0 || device is StreamInfo);
			threadCount = settings.RenderThreadCount;
			if (threadCount == 0)
			{
				threadCount = 1;
			}
			try
			{
				// The parser is created even when there is no content, because the annotation loop
				// below uses it to evaluate optional-content dictionaries.
				AssemblyCollection parser = new AssemblyCollection(objectCache, pageIndex, errors, buffer, settings.LayerRenderTarget, settings.ChangeNode, concurrentRendering, threadCount);
				if (contentStream != null)
				{
					// The position is rewound to 0 because writing the stream left it at the end.
					contentStream.Position = 0L;
					parser.fontEnabled = fontSubstitution;
					parser.CheckProject = imageDecoderContext;
					parser.Context = page;
					parser.RebuildEmulator = errorHandling;
					// The parser is listed before parsing so that ListPane can stop it mid-page,
					// and it is removed again once parsing returns.
					parsers.Add(parser);
					AttachParser(parser);
					parser.ParseContent(contentStream, true, true);
					DetachParser(parser);
					parsers.Remove(parser);
				}
				// Annotations are always drawn with text, images and graphics on. The caller's
				// flags are saved and restored afterwards, however the annotation loop ends.
				bool renderText = settings.RenderText;
				bool renderImages = settings.RenderImages;
				bool renderGraphics = settings.RenderGraphics;
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;
				try
				{
				// Annotations are drawn only when settings.Data is null.
				if (settings.Data == null)
				{
					for (int j = 0; j < page.Annotations.Count; j++)
					{
						if (stopped)
						{
							// Returning inside the try still runs the finally block, so the
							// caller's flags are restored, but ViewDevice is not called.
							return;
						}
						bool render = true;
						PdfCosDictionary ocDictionary = page.Annotations[j].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (ocDictionary != null)
						{
							// An OC dictionary lets the parser decide visibility against the layer
							// target. An annotation without one is treated as visible.
							render = parser.ChangePane(ocDictionary, settings.LayerRenderTarget);
						}
						// A visible annotation is skipped in any of these cases: it is a hidden
						// form-field widget, it is a form field while form fields are off, it is a
						// non-field while annotations are off, or it is a non-field marked Hidden
						// or Invisible.
						if (render && page.Annotations[j].Type == PdfAnnotationType.FormField && page.Annotations[j] is PdfFieldWidget && (page.Annotations[j] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden)
						{
							continue;
						}
						if (render && page.Annotations[j].Type == PdfAnnotationType.FormField && !settings.RenderFormFields)
						{
							continue;
						}
						if (render && page.Annotations[j].Type != PdfAnnotationType.FormField && !settings.RenderAnnotations)
						{
							continue;
						}
						if (render && page.Annotations[j].Type != PdfAnnotationType.FormField && page.Annotations[j].Hidden)
						{
							continue;
						}
						if (render && page.Annotations[j].Type != PdfAnnotationType.FormField && page.Annotations[j].Invisible)
						{
							continue;
						}
						if (render)
						{
							// Passing -1 means that check widgets choose their appearance from
							// their own Checked value.
							RenderAnnotation(page.Annotations[j], -1);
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
				device.ViewDevice();
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is thrown on under both ContinueWithErrors and
				// ThrowExceptionForAnyErrors, and is dropped silently under any other policy.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ContinueWithErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				// Invalid data is thrown on only under ThrowExceptionForAnyErrors and is otherwise
				// dropped without being recorded.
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
				// Under any other policy, an unexpected exception is kept as a GenericError entry
				// in the shared errors list, and rendering of this page ends.
				PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
				errors.Add(error);
			}
		}

		/// <summary>
		/// Same settings capture and error policy as RenderPage, but it draws only the given
		/// annotation with the chosen appearance state. No page content is parsed, and the stopped
		/// flag is checked only once.
		/// </summary>
		internal void FreeTemplate(PdfAnnotation annotation, SelectionProvider device, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			optionalContent = settings.ChangeNode;
			fontSubstitution = settings.FontSubstitution;
			objectCache = settings.UncheckVector;
			nextGenEngine = options.ContainsKey(ProjectAttribute.EnableMenuItem(3650)) || options.ContainsKey(ProjectAttribute.EnableMenuItem(30406));
			errorHandling = settings.ErrorHandling;
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(ProjectAttribute.EnableMenuItem(30431));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(ProjectAttribute.EnableMenuItem(3650));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(ProjectAttribute.EnableMenuItem(30464));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(ProjectAttribute.EnableMenuItem(30501));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(ProjectAttribute.EnableMenuItem(30526));
			imageDecoderContext.Force32BitImages = options.ContainsKey(ProjectAttribute.EnableMenuItem(30565));
			if (stopped)
			{
				return;
			}
			concurrentRendering = (settings.IsViewerContext || settings.RenderThreadCount > 0 || device is StreamInfo);
			threadCount = settings.RenderThreadCount;
			if (threadCount == 0)
			{
				threadCount = 1;
			}
			try
			{
				new AssemblyCollection(objectCache, pageIndex, errors, buffer, settings.LayerRenderTarget, settings.ChangeNode, concurrentRendering, threadCount);
				// The appearance is drawn through DrawForm, which starts its own parser for the
				// stream.
				RenderAnnotation(annotation, appearanceState);
				device.ViewDevice();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ContinueWithErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
				PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
				errors.Add(error);
			}
		}

		/// <summary>
		/// Picks an appearance stream, maps its box onto the annotation Rect, and draws it as a
		/// form. It returns without drawing when there is no stream, no Rect or no BBox, or when
		/// the Rect is empty or too large.
		/// </summary>
		private void RenderAnnotation(PdfAnnotation annotation, int appearanceState)
		{
			PdfCosStream appearanceStream = null;
			PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
			if (checkWidget != null)
			{
				// -1 follows the widget: Checked gives the checked appearance and unchecked gives
				// the unchecked one. 1 forces the checked appearance. Any other value, such as 0
				// or 2, forces the unchecked appearance.
				PdfAnnotationAppearance appearance = (appearanceState == -1 || appearanceState == 1) ? ((appearanceState != -1) ? checkWidget.CheckedStateNormalAppearance : ((!checkWidget.Checked) ? checkWidget.UncheckedStateNormalAppearance : checkWidget.CheckedStateNormalAppearance)) : checkWidget.UncheckedStateNormalAppearance;
				if (appearance != null)
				{
					appearanceStream = (appearance.CosDictionary as PdfCosStream);
				}
			}
			else if (annotation.NormalAppearance != null)
			{
				appearanceStream = (annotation.NormalAppearance.CosDictionary as PdfCosStream);
			}
			// An appearance is generated only for annotations that are not check widgets, lack an
			// appearance and have a visual rectangle with positive width and height.
			if (appearanceStream == null && checkWidget == null && annotation.VisualRectangle != null)
			{
				PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
				if (visualRectangle.Width > 0.0 && visualRectangle.Height > 0.0)
				{
					annotation.CreateAppearance(true);
					if (annotation.NormalAppearance != null)
					{
						appearanceStream = (annotation.NormalAppearance.CosDictionary as PdfCosStream);
					}
				}
			}
			if (appearanceStream == null)
			{
				return;
			}
			PdfCosArray rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if (rectArray == null)
			{
				return;
			}
			double left = rectArray.GetElementAsNumber(0);
			double bottom = rectArray.GetElementAsNumber(1);
			double right = rectArray.GetElementAsNumber(2);
			double top = rectArray.GetElementAsNumber(3);
			// Corners are reordered so that left <= right and bottom <= top. For example, Rect
			// [300 250 100 200] becomes 100, 200, 300, 250.
			if (right < left)
			{
				double swapX = right;
				right = left;
				left = swapX;
			}
			if (top < bottom)
			{
				double swapY = top;
				top = bottom;
				bottom = swapY;
			}
			double rectWidth = right - left;
			double rectHeight = top - bottom;
			PdfCosArray bboxArray = appearanceStream[PdfNames.BBox] as PdfCosArray;
			// A width or height of 0, or of 65535 or more, stops the drawing. For example, Rect [0
			// 0 70000 10] gives a width of 70000 and is skipped.
			if (bboxArray == null || rectWidth == 0.0 || rectHeight == 0.0 || rectWidth >= 65535.0 || rectHeight >= 65535.0)
			{
				return;
			}
			double bboxLeft = bboxArray.GetElementAsNumber(0);
			double bboxBottom = bboxArray.GetElementAsNumber(1);
			double bboxRight = bboxArray.GetElementAsNumber(2);
			double bboxTop = bboxArray.GetElementAsNumber(3);
			if (bboxRight < bboxLeft)
			{
				double value = bboxRight;
				bboxRight = bboxLeft;
				bboxLeft = value;
			}
			if (bboxTop < bboxBottom)
			{
				double value2 = bboxTop;
				bboxTop = bboxBottom;
				bboxBottom = value2;
			}
			double[] bbox = new double[4]
			{
				bboxLeft,
				bboxBottom,
				bboxRight,
				bboxTop
			};
			PdfCosArray matrixArray = appearanceStream[PdfNames.Matrix] as PdfCosArray;
			// Receives the appearance Matrix, or a new PdfMatrix when the stream has none,
			// together with the bbox array. The values read from bbox afterwards are whatever that
			// call leaves in the array.
			ControlFactory.LoadImage((matrixArray != null) ? ControlFactory.CloseAssistant(matrixArray) : new PdfMatrix(), bbox);
			// The box is scaled to fill the Rect. For example, Rect [100 200 300 250] and bbox [0
			// 0 100 25] give scales 2 and 2 and an offset of (100, 200), so bbox (0, 0) lands at
			// (100, 200) and (100, 25) lands at (300, 250). A zero-width box gives a scale of 0.
			double scaleX = (bbox[2] != bbox[0]) ? (rectWidth / (bbox[2] - bbox[0])) : 0.0;
			double scaleY = (bbox[3] != bbox[1]) ? (rectHeight / (bbox[3] - bbox[1])) : 0.0;
			double tx = left - bbox[0] * scaleX;
			double ty = bottom - bbox[1] * scaleY;
			PdfRenderingGraphicsState state = new PdfRenderingGraphicsState();
			state.CTM = new PdfMatrix(scaleX, 0.0, 0.0, scaleY, tx, ty);
			DrawForm(appearanceStream, state, false);
		}

		/// <summary>
		/// Subscribes exactly fourteen handlers. DetachParser must remove the same set, or a
		/// finished parser keeps references to this instance.
		/// </summary>
		private void AttachParser(AssemblyCollection parser)
		{
			parser.childManager += OnSaveState;
			parser.filterDisposed += OnRestoreState;
			parser.versionInstance += OnUpdateState;
			parser.previousLock += StrokePath;
			parser.cancelInitialized += FillPath;
			parser.firstAddress += FillStrokePath;
			parser.lastFont += ClipPath;
			parser.previousOptions += PaintShading;
			parser.parentSyncObject += ApplySoftMask;
			parser.optionsLength += DrawImage;
			parser.lineToken += DrawImageMask;
			parser.optionsList += DrawForm;
			parser.childSyncObject += SetPattern;
			parser.caption += DrawText;
		}

		private void DetachParser(AssemblyCollection parser)
		{
			parser.childManager -= OnSaveState;
			parser.filterDisposed -= OnRestoreState;
			parser.versionInstance -= OnUpdateState;
			parser.previousLock -= StrokePath;
			parser.cancelInitialized -= FillPath;
			parser.firstAddress -= FillStrokePath;
			parser.lastFont -= ClipPath;
			parser.previousOptions -= PaintShading;
			parser.parentSyncObject -= ApplySoftMask;
			parser.optionsLength -= DrawImage;
			parser.lineToken -= DrawImageMask;
			parser.optionsList -= DrawForm;
			parser.childSyncObject -= SetPattern;
			parser.caption -= DrawText;
		}

		/// <summary>
		/// The save, restore and update events forward straight to the device held in the device
		/// field.
		/// </summary>
		private void OnSaveState(PdfRenderingGraphicsState state)
		{
			device.JoinPage(state);
		}

		private void OnRestoreState(PdfRenderingGraphicsState state)
		{
			device.ListPane(state);
		}

		private void OnUpdateState(PdfRenderingGraphicsState state)
		{
			device.ExtractForm(state);
		}

		/// <summary>
		/// With no stroke color space nothing is stroked. A pattern stroke is bracketed by a device
		/// save and restore, clipped to the path, then painted with the shading or with the tiling
		/// pattern mapped through pageMatrix.
		/// </summary>
		private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool antialias)
		{
			if (state.StrokeColorSpace != null)
			{
				if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && state.StrokePattern != null)
				{
					if (state.StrokePattern.Shading != null)
					{
						device.JoinPage(state);
						device.DisconnectBookmark(path, state);
						device.ResolvePath(state.StrokePattern.Shading, state, false, true);
						// ClipDepth is lowered before the device restore, so the state's depth
						// matches the level it had before the bracket began.
						state.ClipDepth--;
						device.ListPane(state);
					}
					else
					{
						device.JoinPage(state);
						device.DisconnectBookmark(path, state);
						device.DisconnectProject(path, state, pageMatrix, true);
						state.ClipDepth--;
						device.ListPane(state);
					}
				}
				else
				{
					device.FreeTemplate(path, state, antialias);
				}
			}
		}

		/// <summary>
		/// With no fill color space nothing is filled. A pattern fill uses the same save, clip,
		/// paint and restore bracket as StrokePath, with the fill rule and antialias flag passed to
		/// the clip.
		/// </summary>
		private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool antialias)
		{
			if (state.FillColorSpace == null)
			{
				return;
			}
			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern && state.FillPattern != null)
			{
				if (state.FillPattern.Shading != null)
				{
					device.JoinPage(state);
					device.ChangeNode(path, state, fillMode, antialias);
					device.ResolvePath(state.FillPattern.Shading, state, antialias, false);
					state.ClipDepth--;
					device.ListPane(state);
				}
				else
				{
					device.JoinPage(state);
					device.ChangeNode(path, state, fillMode, antialias);
					device.DisconnectProject(path, state, pageMatrix, antialias);
					state.ClipDepth--;
					device.ListPane(state);
				}
			}
			else
			{
				// Fills that do not use a pattern go straight to the device in a single call.
				device.UncheckVector(path, state, fillMode, antialias);
			}
		}

		/// <summary>
		/// The fill runs first so that the stroke is painted on top of it.
		/// </summary>
		private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool antialias)
		{
			FillPath(path, state, fillMode, antialias);
			double miterLimit = state.MiterLimit;
			// For a zero line width, MiterLimit is set to 0 during the stroke and then restored.
			// The caller's state is unchanged afterwards unless StrokePath itself changes the line
			// width.
			if (state.LineWidth == 0.0)
			{
				state.MiterLimit = 0.0;
			}
			StrokePath(path, state, antialias);
			if (state.LineWidth == 0.0)
			{
				state.MiterLimit = miterLimit;
			}
		}

		private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool antialias)
		{
			// ExtractReference is called on the path before it is handed to the device as a clip.
			path.ExtractReference();
			device.ChangeNode(path, state, fillMode, antialias);
		}

		private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			// Shading fills from the parser are always sent with the antialias flag true and the
			// stroke flag false.
			device.ResolvePath(shading, state, true, false);
		}

		private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			device.RemoveSolution(image, state);
		}

		private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
			device.AttachPartition(image, state);
		}

		/// <summary>
		/// Draws a form stream with its own parser under a copied state whose CTM is the caller's
		/// CTM multiplied by the form Matrix. The caller's state is not modified.
		/// </summary>
		private void DrawForm(PdfCosStream form, PdfRenderingGraphicsState state, bool isGlyph)
		{
			PdfMatrix formMatrix = new PdfMatrix(state.CTM);
			PdfFormXObject formXObject = new PdfFormXObject(form);
			PdfMatrix matrix = formXObject.Matrix;
			if (matrix != null)
			{
				formMatrix.Multiply(matrix, false);
			}
			PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(state);
			formState.FreeReference = true;
			formState.CTM = formMatrix;
			formState.InsertProcess = ProjectAttribute.EnableMenuItem(30598);
			PdfCosArray bboxArray = form[PdfNames.BBox] as PdfCosArray;
			// A form without a BBox array draws nothing.
			if (bboxArray == null)
			{
				return;
			}
			double[] bbox = PageHelper.EnableMenuItem(bboxArray);
			// A box of exactly (32768, 32768, -32768, -32768) makes the form draw nothing, while
			// any other box goes ahead.
			if (!(bbox[0] == 32768.0) || !(bbox[1] == 32768.0) || !(bbox[2] == -32768.0) || !(bbox[3] == -32768.0))
			{
				if (bbox.Length < 4)
				{
					return;
				}
				ExtensibleGraphicPath clipPath = new ControlSerializer(bbox);
				// A non-Compatible blend mode or a soft mask causes the bbox to be passed to
				// ControlFactory.LoadImage with the form matrix, but only outside the next-gen
				// engine.
				if (state.BlendMode != PdfBlendMode.Compatible || state.DisableRegistry != null)
				{
					if (!nextGenEngine)
					{
						ControlFactory.LoadImage(formMatrix, bbox);
					}
				}
				PdfTransparencyGroup transparencyGroup = formXObject.TransparencyGroup as PdfTransparencyGroup;
				if (transparencyGroup != null)
				{
					if (state.BlendMode == PdfBlendMode.Compatible && !nextGenEngine)
					{
						ControlFactory.LoadImage(formMatrix, bbox);
					}
					// A transparency group is opened before the save and clip, and it is closed
					// after the restore further down, so the group encloses the whole form.
					BeginTransparencyGroup(bbox, formState, transparencyGroup);
				}
				OnSaveState(formState);
				ClipPath(clipPath, formState, PdfFillMode.NonZero, false);
				// The nested parser starts from formState. It is listed so that ListPane can stop
				// it, and content events from the form re-enter these handlers, so nested forms
				// recurse.
				AssemblyCollection parser = new AssemblyCollection(formState, objectCache, pageIndex, errors, buffer, layerRenderTarget, optionalContent, concurrentRendering, threadCount);
				parser.RebuildEmulator = errorHandling;
				parser.fontEnabled = fontSubstitution;
				parser.Context = new PdfFormXObject(form);
				parser.CheckProject = imageDecoderContext;
				parsers.Add(parser);
				AttachParser(parser);
				try
				{
					parser.ParseContent(form.DecodedStream, true, false);
				}
				catch (PdfInvalidPageContentException)
				{
					// Invalid content in the form is thrown on only under ContinueWithErrors or
					// ThrowExceptionForAnyErrors. Under other policies the method goes on to end
					// parsing, detach and restore as normal.
					if (errorHandling == PdfRenderingErrorHandling.ContinueWithErrors || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw;
					}
				}
				parser.HandleEndParsing();
				DetachParser(parser);
				parsers.Remove(parser);
				OnRestoreState(formState);
				if (transparencyGroup != null)
				{
					EndTransparencyGroup(state, transparencyGroup);
				}
			}
		}

		/// <summary>
		/// If a soft mask is present, the device receives its box, the mask form is drawn into it,
		/// and the mask is closed. CheckFunction is called on the state whether or not a mask
		/// exists.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState state)
		{
			if (state.DisableRegistry != null)
			{
				// The mask box comes from the BBox entry of the mask stream, and the mask matrix
				// is the CTM multiplied by the mask's own Matrix.
				double[] bbox = PageHelper.EnableMenuItem(state.DisableRegistry.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix maskMatrix = new PdfMatrix(state.CTM);
				PdfMatrix ctm = state.CTM;
				if (state.DisableRegistry.Mask.Matrix != null)
				{
					maskMatrix.Multiply(state.DisableRegistry.Mask.Matrix, false);
				}
				// Outside next-gen the box is passed through the mask matrix and then pageMatrix.
				// In next-gen mode the box is left as is, and the CTM is set to the mask matrix
				// only for the RebuildMemory call.
				if (!nextGenEngine)
				{
					ControlFactory.LoadImage(maskMatrix, bbox);
					ControlFactory.LoadImage(pageMatrix, bbox);
				}
				else
				{
					state.CTM = maskMatrix;
				}
				device.RebuildMemory(bbox, state);
				state.CTM = ctm;
				// The mask is drawn with no mask of its own, with Compatible blending and with
				// full fill and stroke alpha, so that the current transparency does not affect it.
				PdfRenderingGraphicsState maskState = new PdfRenderingGraphicsState(state);
				maskState.DisableRegistry = null;
				maskState.BlendMode = PdfBlendMode.Compatible;
				maskState.FillAlpha = 1.0;
				maskState.StrokeAlpha = 1.0;
				PdfGroupXObject transparencyGroup = state.DisableRegistry.Mask.TransparencyGroup;
				// The mask's TransparencyGroup is cleared while its form is drawn and put back
				// afterwards.
				state.DisableRegistry.Mask.TransparencyGroup = null;
				DrawForm(state.DisableRegistry.Mask.CosDictionary as PdfCosStream, maskState, false);
				state.DisableRegistry.Mask.TransparencyGroup = transparencyGroup;
				device.SortEmulator(state);
			}
			device.CheckFunction(state);
		}

		/// <summary>
		/// BeginPattern and EndPattern bracket the parsing of a tiling pattern cell in SetPattern.
		/// </summary>
		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			device.SelectMethod(pattern, state);
		}

		private void EndPattern(GraphicPattern pattern)
		{
			device.ClonePane(pattern);
		}

		/// <summary>
		/// Only PatternType 1 is handled, and a missing entry counts as 1. Other types return
		/// before any pattern is set on the state.
		/// </summary>
		private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool stroke)
		{
			PdfTilingPattern tilingPattern = null;
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1.0) != 1)
			{
				return;
			}
			int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1.0);
			// PaintType 1, which is also the default, gives a colored tiling pattern. Any other
			// value gives an uncolored one.
			tilingPattern = ((paintType != 1) ? ((PdfTilingPattern)new PdfUncoloredTilingPattern(1.0, 1.0)) : ((PdfTilingPattern)new PdfColoredTilingPattern(1.0, 1.0)));
			tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
			GraphicPattern graphicPattern = new GraphicPattern();
			// A missing XStep or YStep is 0, and a missing Matrix is the identity.
			graphicPattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0.0);
			graphicPattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0.0);
			double[] matrix = new double[6]
			{
				1.0,
				0.0,
				0.0,
				1.0,
				0.0,
				0.0
			};
			PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				matrix = PageHelper.EnableMenuItem(matrixArray);
			}
			graphicPattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
			PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();
			patternState.CTM = new PdfMatrix(graphicPattern.Matrix);
			if (patternDictionary[PdfNames.BBox] is PdfCosArray bboxArray)
			{
				double[] bbox = PageHelper.EnableMenuItem(bboxArray);
				// The cell content is parsed only when BBox has at least four entries. That parser
				// uses AllContent as its layer target and is not added to the parsers list.
				if (bbox.Length >= 4)
				{
					graphicPattern.Bbox = bbox;
					BeginPattern(graphicPattern, patternState);
					AssemblyCollection parser = new AssemblyCollection(patternState, objectCache, pageIndex, errors, buffer, PdfLayerRenderTarget.AllContent, optionalContent, concurrentRendering, threadCount);
					parser.Context = tilingPattern.PatternContainer;
					parser.CheckProject = imageDecoderContext;
					parser.RebuildEmulator = errorHandling;
					AttachParser(parser);
					parser.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
					DetachParser(parser);
					EndPattern(graphicPattern);
				}
			}
			// The pattern is stored on the stroke or fill side even when no cell was parsed.
			PdfPatternColorSpace patternColorSpace;
			double[] color;
			if (stroke)
			{
				color = state.StrokeColor;
				state.StrokePattern = graphicPattern;
				patternColorSpace = (state.StrokeColorSpace as PdfPatternColorSpace);
			}
			else
			{
				color = state.FillColor;
				state.FillPattern = graphicPattern;
				patternColorSpace = (state.FillColorSpace as PdfPatternColorSpace);
			}
			// The base-color step runs only for PaintType 2 when the pattern color space is an
			// array with an entry after index 0.
			if (paintType != 2 || !(patternColorSpace.CosObject is PdfCosArray colorSpaceArray) || colorSpaceArray.Length <= 1)
			{
				return;
			}
			PdfColorSpace baseColorSpace = null;
			if (colorSpaceArray[1] is PdfCosName)
			{
				string colorSpaceName = (colorSpaceArray[1] as PdfCosName).Value;
				// The base space is chosen by matching the name at index 1 against three lookup
				// names for RGB, CMYK and gray. Any other name leaves ArgbFill unset.
				if (colorSpaceName == ProjectAttribute.EnableMenuItem(3009))
				{
					baseColorSpace = new PdfRgbColorSpace();
				}
				else if (colorSpaceName == ProjectAttribute.EnableMenuItem(3030))
				{
					baseColorSpace = new PdfCmykColorSpace();
				}
				else if (colorSpaceName == ProjectAttribute.EnableMenuItem(3053))
				{
					baseColorSpace = new PdfGrayColorSpace();
				}
				if (baseColorSpace != null)
				{
					byte[] rgb = new byte[3];
					baseColorSpace.ConvertToRgb(color, 0, rgb, 0);
					// The result is packed as opaque ARGB. For example, RGB (255, 0, 0) gives
					// -16777216 + 16711680 = -65536, which is 0xFFFF0000.
					graphicPattern.ArgbFill = -16777216 + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
				}
			}
		}

		/// <summary>
		/// Fonts of the type that matches handlerCollection are drawn glyph by glyph as forms. All
		/// other text is built into textPath from vector glyph outlines and then painted according
		/// to the text rendering mode.
		/// </summary>
		private void DrawText(PdfRenderingGraphicsState state)
		{
			if (state.ConnectSelection.DisconnectBookmark.EnableQueue.InsertTemplate == ViewList.handlerCollection)
			{
				DrawType3Text(state);
				return;
			}
			PdfMatrix glyphMatrix = null;
			textPath.IncreaseMenu();
			int pointIndex = 0;
			for (int i = 0; i < state.UncheckComponent.Count; i++)
			{
				// Each glyph uses ListTemplate with its translation replaced by the glyph's X and
				// Y. Glyphs with no VectorGlyph add nothing.
				glyphMatrix = new PdfMatrix(state.ListTemplate);
				glyphMatrix.TX = state.UncheckComponent[i].X;
				glyphMatrix.TY = state.UncheckComponent[i].Y;
				if (state.UncheckComponent[i].VectorGlyph == null)
				{
					continue;
				}
				for (int j = 0; j < state.UncheckComponent[i].VectorGlyph.EnableMenuItem.Count; j++)
				{
					textPath.DeletePlugin(glyphMatrix.TX, glyphMatrix.TY);
					// The point count taken before appending tells EnableQueue where this
					// outline's points begin in textPath.
					pointIndex = textPath.PointsCount;
					textPath.RebuildStore(state.UncheckComponent[i].VectorGlyph.EnableMenuItem[j]);
					textPath.EnableQueue(glyphMatrix, pointIndex);
					textPath.ExtractReference();
				}
			}
			textPath.CloneOptions();
			// A clip built up from earlier Clip-mode text is applied and cleared before any
			// visible text mode paints. In Clip mode it keeps growing.
			if (state.TextRenderingMode != PdfTextRenderingMode.Clip && state.FindWindow != null)
			{
				ClipPath(state.FindWindow, state, PdfFillMode.NonZero, false);
				state.FindWindow = null;
			}
			switch (state.TextRenderingMode)
			{
			case PdfTextRenderingMode.Fill:
				FillPath(textPath, state, PdfFillMode.NonZero, true);
				break;
			case PdfTextRenderingMode.Stroke:
				StrokePath(textPath, state, true);
				break;
			case PdfTextRenderingMode.FillStroke:
				FillPath(textPath, state, PdfFillMode.NonZero, true);
				StrokePath(textPath, state, true);
				break;
			case PdfTextRenderingMode.FillClip:
				FillPath(textPath, state, PdfFillMode.NonZero, true);
				ClipPath(textPath, state, PdfFillMode.NonZero, true);
				break;
			case PdfTextRenderingMode.StrokeClip:
				StrokePath(textPath, state, true);
				ClipPath(textPath, state, PdfFillMode.NonZero, true);
				break;
			case PdfTextRenderingMode.FillStrokeClip:
				FillPath(textPath, state, PdfFillMode.NonZero, true);
				StrokePath(textPath, state, true);
				ClipPath(textPath, state, PdfFillMode.NonZero, true);
				break;
			case PdfTextRenderingMode.Clip:
				// Clip mode paints nothing. It adds the text outline to FindWindow, or starts
				// FindWindow from textPath when there is none.
				if (state.FindWindow != null)
				{
					state.FindWindow.RebuildStore(textPath);
				}
				else
				{
					state.FindWindow = new ExtensibleGraphicPath(textPath);
				}
				break;
			}
		}

		/// <summary>
		/// Each glyph's content stream is wrapped in a new form stream and drawn through DrawForm
		/// with isGlyph set to true.
		/// </summary>
		private void DrawType3Text(PdfRenderingGraphicsState state)
		{
			PdfMatrix glyphMatrix = null;
			ConfigLoader type3Font = (state.ConnectSelection.DisconnectBookmark.EnableQueue as ConfigLoader);
			// When the font dictionary has no Resources, the page's Resources are written into it,
			// and that change remains after this call.
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];
			}
			// The copied state takes its stroke color and stroke color space from the fill, so
			// glyph procedures are stroked in the fill color.
			PdfRenderingGraphicsState glyphState = new PdfRenderingGraphicsState(state);
			glyphState.StrokeColor = state.FillColor;
			glyphState.StrokeColorSpace = state.FillColorSpace;
			double[] glyphMetrics = new double[3];
			for (int i = 0; i < glyphState.UncheckComponent.Count; i++)
			{
				glyphMatrix = new PdfMatrix(glyphState.ListTemplate);
				glyphMatrix.TX = glyphState.UncheckComponent[i].X;
				glyphMatrix.TY = glyphState.UncheckComponent[i].Y;
				// The glyph CTM is rebuilt from the caller's CTM for each glyph and then
				// multiplied by that glyph's matrix.
				glyphState.CTM.UpdateFrom(state.CTM);
				glyphState.CTM.Multiply(glyphMatrix);
				PdfMatrix fontMatrix = type3Font.CloseServer;
				PdfStream glyphStream = type3Font.FreeAssistant(glyphState.UncheckComponent[i].GlyphIndex);
				if (glyphStream == null)
				{
					continue;
				}
				glyphState.ConnectSelection.RegisterControl(glyphState.UncheckComponent[i].GlyphIndex, glyphMetrics);
				// A zero metric is replaced by 10 before the box is sized.
				if (glyphMetrics[2] == 0.0)
				{
					glyphMetrics[2] = 10.0;
				}
				glyphStream.Position = 0L;
				byte[] glyphData = new byte[glyphStream.Length];
				glyphStream.Read(glyphData, 0, glyphData.Length);
				PdfCosStream glyphForm = new PdfCosStream();
				glyphForm.Stream = glyphData;
				PdfCosArray bboxArray = new PdfCosArray();
				// The box is a square of side 20 times the metric, centred on the origin. For
				// example, a metric of 10 gives [-100 -100 100 100].
				bboxArray.Add(new PdfCosNumber(-glyphMetrics[2] * 10.0));
				bboxArray.Add(new PdfCosNumber(-glyphMetrics[2] * 10.0));
				bboxArray.Add(new PdfCosNumber(glyphMetrics[2] * 10.0));
				bboxArray.Add(new PdfCosNumber(glyphMetrics[2] * 10.0));
				glyphForm[PdfNames.BBox] = bboxArray;
				PdfCosArray matrixArray = new PdfCosArray();
				// The font matrix becomes the form Matrix, so DrawForm multiplies it onto the
				// glyph CTM.
				matrixArray.Add(new PdfCosNumber(fontMatrix.M11));
				matrixArray.Add(new PdfCosNumber(fontMatrix.M12));
				matrixArray.Add(new PdfCosNumber(fontMatrix.M21));
				matrixArray.Add(new PdfCosNumber(fontMatrix.M22));
				matrixArray.Add(new PdfCosNumber(fontMatrix.TX));
				matrixArray.Add(new PdfCosNumber(fontMatrix.TY));
				glyphForm[PdfNames.Matrix] = matrixArray;
				glyphForm[PdfNames.Resources] = glyphState.FontDictionary[PdfNames.Resources];
				DrawForm(glyphForm, glyphState, true);
			}
		}

		/// <summary>
		/// The bbox array is copied so that the device receives both the form-space box and the
		/// same box mapped through pageMatrix.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			double[] deviceBox = new double[bbox.Length];
			Array.Copy(bbox, deviceBox, bbox.Length);
			ControlFactory.LoadImage(pageMatrix, deviceBox);
			device.UncheckDisk(bbox, deviceBox, state, transparencyGroup);
		}

		/// <summary>
		/// Closes the group opened by BeginTransparencyGroup, using the caller's state rather than
		/// the form's state.
		/// </summary>
		private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			device.Increase(state, transparencyGroup);
		}
	}
}
