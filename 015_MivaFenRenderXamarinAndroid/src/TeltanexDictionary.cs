/*
 * Draws one PDF page, or a single annotation, onto a PaneStack target. It runs Plugin
 * content-stream processors and turns the events they raise into device calls. CleanPackage builds
 * a page matrix from the crop box and hands off to RenderPageContent. RenderPageContent parses the
 * page contents and then draws each visible annotation. RegisterResource builds a matrix relative
 * to the annotation and goes through HideProcess instead. Each nested form, soft mask, tiling
 * pattern and Type 3 glyph gets its own Plugin, which shares the work buffer, object cache, error
 * list, glyph path and handler set. TestIcon sets a stop flag that the loops check, and stops the
 * processors currently registered.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using MivaFen.Core;
using MivaFen.Imaging;
using System.IO;
using MivaFen.Core.Exceptions;
using MivaFen.Annotations;
using MivaFen.Forms;

namespace MivaFen.Render.Xamarin.Android
{
	internal class TeltanexDictionary
	{
		/// <summary>
		/// Reused path that collects glyph outlines for each text-showing event; OnShowText refills
		/// it each time, so any outline kept past one call must be copied.
		/// </summary>
		private ExtensibleGraphicPath glyphPath;
		/// <summary>
		/// True when the settings are a viewer context, ask for more than zero render threads, or
		/// the target is a TreeNodeResolver; every Plugin built here receives it.
		/// </summary>
		private bool concurrentRendering;
		/// <summary>
		/// Never left at 0 once an entry method has run, because 0 is mapped to 1.
		/// </summary>
		private int renderThreadCount;
		/// <summary>
		/// One buffer passed to every processor this object creates, nested ones included.
		/// </summary>
		private byte[] workBuffer;
		/// <summary>
		/// When false, RenderFormXObject and OnApplySoftMask transform bounding boxes with their
		/// matrices themselves. When true, boxes stay in form space, and the soft mask path sets
		/// the CTM instead.
		/// </summary>
		private bool nextGenEngine;
		private PdfPage page;
		/// <summary>
		/// Stamped on every GenericError record and passed to each processor; ClearPlugin exposes
		/// it.
		/// </summary>
		private int pageIndex;
		/// <summary>
		/// List owned by the caller; errors are appended here and never cleared.
		/// </summary>
		private List<PdfRenderingError> renderingErrors;
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Maps page space to device space; tiling-pattern painting, soft-mask boxes and
		/// transparency-group boxes all depend on it, so an entry method must set it before parsing
		/// starts.
		/// </summary>
		private PdfMatrix pageMatrix;
		/// <summary>
		/// Assigned by the entry methods; every handler dereferences it, so it must be set before
		/// any processor fires events.
		/// </summary>
		private PaneStack device;
		/// <summary>
		/// Processors that are currently parsing, so TestIcon can stop them mid-stream.
		/// Tiling-pattern processors are not added here.
		/// </summary>
		private List<Plugin> activeProcessors;
		private PdfImageDecoderContext imageDecoderContext;
		private PdfFontSubstitution fontSubstitution;
		private Dictionary<long, object> objectCache;
		private PdfLayerRenderTarget layerRenderTarget;
		private PdfCosDictionary settingsDictionary;
		/// <summary>
		/// Set only by TestIcon and never reset, so once it is stopped this object renders nothing
		/// more.
		/// </summary>
		private bool stopped;

		/// <summary>
		/// Stores the page, index and error list, and takes the shared buffer and parsing path from
		/// the settings' internal context when that context supplies them.
		/// </summary>
		internal TeltanexDictionary(PdfPage pdfPage, int index, PdfRendererSettings settings, List<PdfRenderingError> errors)
		{
			page = pdfPage;
			activeProcessors = new List<Plugin>();
			stopped = false;
			nextGenEngine = false;
			pageIndex = index;
			renderingErrors = errors;
			// A buffer supplied by the settings is reused; otherwise 2 << 19 allocates 1,048,576
			// bytes.
			if (settings.InternalContext.RenderListWorkbuffer != null)
				workBuffer = settings.InternalContext.RenderListWorkbuffer;
			else
				workBuffer = new byte[2 << 19];
			// A supplied path has SortDevice called on it before any glyph is drawn; otherwise a
			// fresh path is used.
			if (settings.InternalContext.ParsingGraphicPath != null)
			{
				glyphPath = settings.InternalContext.ParsingGraphicPath;
				glyphPath.SortDevice();
			}
			else
				glyphPath = new ExtensibleGraphicPath();
		}

		/// <summary>
		/// Returns the index that was given to the constructor, unchanged.
		/// </summary>
		internal int ClearPlugin
		{
			get
			{
				return pageIndex;
			}
		}

		/// <summary>
		/// Renders the whole page. The page box is the CropBox, or the MediaBox when there is none.
		/// The matrix translates by (-LLX, -URY), flips y with a scale of (1, -1) and applies the
		/// page rotation, all combined through Multiply with its second argument true.
		/// </summary>
		internal void CleanPackage(PdfTileRenderer tileRenderer, PaneStack targetDevice, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			PdfStandardRectangle pageSize = page.CropBox;
			if (pageSize == null)
				pageSize = page.MediaBox;
			BoundingBox pageRectangle = new BoundingBox(pageSize.LLX, pageSize.LLY, pageSize.URX, pageSize.URY);
			pageSize = new PdfStandardRectangle(pageRectangle.X1, pageRectangle.Y1, pageRectangle.X2, pageRectangle.Y2);
			pageMatrix = new PdfMatrix();
			double scaleX = 1.0;
			double scaleY = 1.0;
			pageMatrix.Translate(-pageSize.LLX, -pageSize.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

			// Either option key turns on nextGenEngine and resets the rendering surface bounds to
			// start at 0,0 with the same size. With a tile renderer present, the page matrix is
			// replaced entirely by that renderer's matrix. RenderPageContent later sets
			// nextGenEngine again from the first key alone.
			if (options.ContainsKey(OutlineStack.UpdateCondition(2199)) || options.ContainsKey(OutlineStack.UpdateCondition(2224)))
			{
				nextGenEngine = true;
				if (settings.RenderingSurface != null)
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				if (tileRenderer != null)
				{
					pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(pageSize.LLX, pageSize.LLY, pageSize.URX, pageSize.URY, page.Rotation);
				}
			}
			// If TestIcon ran first, the method returns here before device is assigned and before
			// anything is parsed.
			if (stopped)
				return;
			device = targetDevice;
			RenderPageContent(targetDevice, width, height, settings, options);
		}

		/// <summary>
		/// Renders a single annotation with its own matrix. If Rect is missing or is not an array,
		/// nothing happens.
		/// </summary>
		internal void RegisterResource(PdfAnnotation annotation, PaneStack targetDevice, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
		{
			device = targetDevice;
			PdfCosArray rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if (rectArray != null)
			{
				// The height comes from Rect's y values, so [100 200 300 250] gives 50. A Rect
				// with three or fewer entries gives 0, so the translation does nothing.
				double annotationSizeY = 0.0;
				if (rectArray.Length > 3)
					annotationSizeY = Math.Abs(rectArray.GetElementAsNumber(3) - rectArray.GetElementAsNumber(1));
				pageMatrix = new PdfMatrix();
				double scaleX = 1.0;
				double scaleY = 1.0;
				// The matrix translates by the annotation height rather than by a page corner,
				// then flips y and rotates as CleanPackage does.
				pageMatrix.Translate(0, -annotationSizeY);
				pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

				// There is no tile-renderer branch here, so the matrix built above always stays in
				// use.
				if (options.ContainsKey(OutlineStack.UpdateCondition(2199)) || options.ContainsKey(OutlineStack.UpdateCondition(2224)))
				{
					nextGenEngine = true;
					if (settings.RenderingSurface != null)
						settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				// appearanceState is passed through unchanged; -1 means the annotation's own
				// checked state is used.
				HideProcess(annotation, targetDevice, width, height, settings, options, appearanceState);
			}
		}

		/// <summary>
		/// Sets the flag that the content, annotation and page loops check, then stops each
		/// processor that is currently parsing, including nested form processors.
		/// </summary>
		internal void TestIcon()
		{
			stopped = true;
			for (int i = 0; i < activeProcessors.Count; ++i)
				activeProcessors[i].Stop();
		}

		/// <summary>
		/// Copies the settings into fields so that nested processors created later in the handlers
		/// see the same cache, layer target, fonts and error policy.
		/// </summary>
		private void RenderPageContent(PaneStack targetDevice, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			settingsDictionary = settings.ListStream;
			fontSubstitution = settings.FontSubstitution;
			objectCache = settings.OpenMenuItem;
			// nextGenEngine is overwritten here from the first option key only.
			nextGenEngine = options.ContainsKey(OutlineStack.UpdateCondition(2199));
			errorHandling = settings.ErrorHandling;
			PdfStandardRectangle pageSize = page.CropBox;
			if (pageSize == null)
				pageSize = page.MediaBox;

			// A new decoder context is built for each call, and each of its flags is set by
			// whether the matching option key is present.
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(OutlineStack.UpdateCondition(2249));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(OutlineStack.UpdateCondition(2199));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(OutlineStack.UpdateCondition(2282));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(OutlineStack.UpdateCondition(2319));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(OutlineStack.UpdateCondition(2344));
			imageDecoderContext.Force32BitImages = options.ContainsKey(OutlineStack.UpdateCondition(2383));
			// When Contents is an array, the decoded streams are concatenated into one stream and
			// wrapped in q ... Q. Entries that are not streams are skipped. A stop during the loop
			// returns before anything is parsed.
			PdfCosArray array = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream stream = null;
			if (array != null)
			{
				stream = new PdfBlockStream();
				// The q/Q wrap makes graphics-state changes inside the contents balance out before
				// the annotations are drawn.
				stream.WriteByte((byte)'q');
				stream.WriteByte((byte)'\n');
				for (int i = 0; i < array.Length; ++i)
				{
					if (stopped)
						return;
					var tempStream = array[i] as PdfCosStream;
					if (tempStream != null)
					{
						tempStream.DecodedStream.WriteTo(stream);
						// The space keeps the last token of one stream from running into the first
						// token of the next stream.
						stream.WriteByte((byte)' ');
					}
				}
				stream.WriteByte((byte)'Q');
				stream.WriteByte((byte)'\n');
				PdfPageRenderer.EditPartition(stream, pageSize);
			}
			else
			{
				// For a single stream, its decoded stream is used directly with a newline written
				// to it. If Contents is missing or has any other type, stream stays null, but
				// annotations are still drawn.
				var tempStream = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (tempStream != null)
				{
					stream = tempStream.DecodedStream;
					stream.WriteByte((byte)'\n');
					PdfPageRenderer.EditPartition(stream, pageSize);
				}
			}
			if (stopped)
				return;
			// Same rule as in HideProcess: a viewer context, a positive thread count or a
			// TreeNodeResolver target all turn on concurrent rendering. Negative thread counts
			// stay as they are.
			concurrentRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || targetDevice is TreeNodeResolver;
			renderThreadCount = settings.RenderThreadCount;
			if (renderThreadCount == 0)
				renderThreadCount = 1;
			try
			{
				// The processor is created even when there is no content, because the annotation
				// loop below calls its ClearQueue to test optional content.
				Plugin content_stream_processor = new Plugin(objectCache, pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.ListStream, concurrentRendering, renderThreadCount);
				if (stream != null)
				{
					// Writing the stream left its position at the end, so it is rewound before
					// parsing.
					stream.Position = 0;
					content_stream_processor.sessionCount = fontSubstitution;
					content_stream_processor.AllocatePackage = imageDecoderContext;
					content_stream_processor.Context = page;
					content_stream_processor.FindContext = errorHandling;
					// Registered before parsing so TestIcon can reach it. The handlers are
					// attached only while this stream is parsed, and the processor is removed
					// afterwards.
					activeProcessors.Add(content_stream_processor);
					AttachHandlers(content_stream_processor);
					content_stream_processor.ParseContent(stream, true, true);
					DetachHandlers(content_stream_processor);
					var removeResult = activeProcessors.Remove(content_stream_processor);
				}
				// The three render flags are saved and forced to true while annotations draw. They
				// are restored only when the loop completes, so an early return or an exception
				// leaves them set to true.
				bool renderText = settings.RenderText;
				bool renderImages = settings.RenderImages;
				bool renderGraphics = settings.RenderGraphics;
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;
				// Annotations are drawn only when the internal context carries no Data.
				if (settings.InternalContext.Data == null)
				{
					for (int i = 0; i < page.Annotations.Count; ++i)
					{
						if (stopped)
							return;
						bool visible = true;
						// An annotation with an OC dictionary is drawn only when ClearQueue
						// reports it visible for the current layer target; without OC it counts as
						// visible.
						PdfCosDictionary ocDictionary = page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (ocDictionary != null)
							visible = content_stream_processor.ClearQueue(ocDictionary, settings.LayerRenderTarget);
						if (visible)
						{
							// The continue statements inside the switch skip to the next
							// annotation. Widgets are skipped when their visibility is NoView or
							// form fields are off. Other types are skipped when annotations are
							// off or they are Hidden or Invisible.
							switch (page.Annotations[i].Type)
							{
								case PdfAnnotationType.Widget:
									{
										PdfFieldWidget widget = page.Annotations[i] as PdfFieldWidget;
										if (widget.Visibility == PdfFieldWidgetVisibility.NoView || !settings.RenderFormFields)
											continue;
									}
									break;
								default:
									{
										if (!settings.RenderAnnotations || page.Annotations[i].Hidden || page.Annotations[i].Invisible)
											continue;
									}
									break;
							}
							RenderAnnotationAppearance(page.Annotations[i], -1);
						}
					}
					settings.RenderText = renderText;
					settings.RenderImages = renderImages;
					settings.RenderGraphics = renderGraphics;
				}
				// Called once, after content and annotations. An early return on stop skips it.
				targetDevice.OpenMenuItem();
			}
			catch (PdfInvalidPageContentException)
			{
				// Page-content errors are rethrown when ErrorHandling is 0 or
				// ThrowExceptionForAnyErrors. Data errors are rethrown only for
				// ThrowExceptionForAnyErrors. When these two are not rethrown, they leave no error
				// record.
				if (settings.ErrorHandling == 0 || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
				// Any other exception that is not rethrown becomes a GenericError carrying the
				// page index and the exception message.
				PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
				renderingErrors.Add(error);
			}
		}

		/// <summary>
		/// Renders one annotation appearance using the same settings setup as RenderPageContent,
		/// but without page contents. The caller must already have set device and pageMatrix, as
		/// RegisterResource does.
		/// </summary>
		internal void HideProcess(PdfAnnotation annotation, PaneStack targetDevice, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			settingsDictionary = settings.ListStream;
			fontSubstitution = settings.FontSubstitution;
			objectCache = settings.OpenMenuItem;
			nextGenEngine = options.ContainsKey(OutlineStack.UpdateCondition(2199));
			errorHandling = settings.ErrorHandling;
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(OutlineStack.UpdateCondition(2249));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(OutlineStack.UpdateCondition(2199));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(OutlineStack.UpdateCondition(2282));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(OutlineStack.UpdateCondition(2319));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(OutlineStack.UpdateCondition(2344));
			imageDecoderContext.Force32BitImages = options.ContainsKey(OutlineStack.UpdateCondition(2383));
			if (stopped)
				return;
			// 0 threads becomes 1, so a single thread is used, as in RenderPageContent.
			concurrentRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || targetDevice is TreeNodeResolver;
			renderThreadCount = settings.RenderThreadCount;
			if (renderThreadCount == 0)
				renderThreadCount = 1;
			try
			{
				Plugin content_stream_processor = new Plugin(objectCache, pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.ListStream, concurrentRendering, renderThreadCount);
				// The error policy below is the same as RenderPageContent's, applied to the
				// appearance stream.
				RenderAnnotationAppearance(annotation, appearanceState);
				targetDevice.OpenMenuItem();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == 0 || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
				PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
				renderingErrors.Add(error);
			}
		}

		/// <summary>
		/// Picks the appearance stream, generates one when needed, and draws it as a form XObject
		/// scaled onto the annotation's Rect.
		/// </summary>
		private void RenderAnnotationAppearance(PdfAnnotation annotation, int appearanceState)
		{
			PdfCosStream annotationCosStream = null;
			var widget = annotation as PdfCheckWidget;
			if (widget != null)
			{
				// -1 takes the widget's own Checked value; 1 forces the checked appearance; any
				// other value, such as 0, uses the unchecked appearance.
				bool isCheckedState = appearanceState == -1 ? widget.Checked : appearanceState == 1;
				PdfAnnotationAppearance appearance = isCheckedState ? widget.CheckedStateNormalAppearance : widget.UncheckedStateNormalAppearance;
				if (appearance != null)
					annotationCosStream = appearance.CosDictionary as PdfCosStream;
			}
			else if (annotation.NormalAppearance != null)
				annotationCosStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			// Only annotations that are not checkboxes get a generated appearance, and only when
			// their visual rectangle has a positive width and height.
			if (annotationCosStream == null && widget == null)
			{
				if (annotation.VisualRectangle != null)
				{
					var optionalContentRectangle = annotation.VisualRectangle;
					if (optionalContentRectangle.Width > 0.0 && optionalContentRectangle.Height > 0)
					{
						annotation.CreateAppearance(true);
						if (annotation.NormalAppearance != null)
							annotationCosStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
					}
				}
			}

			if (annotationCosStream != null)
			{
				PdfCosArray rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (rectArray != null)
				{
					double annotationX, annotationY, annotationW, annotationH;
					// Normalizing makes both sizes non-negative whatever corner order Rect uses.
					GetNormalizedRectangle(rectArray, out annotationX, out annotationY, out annotationW, out annotationH);
					double annotationSizeX = annotationW - annotationX;
					double annotationSizeY = annotationH - annotationY;
					var appearanceBBoxArray = annotationCosStream[PdfNames.BBox] as PdfCosArray;
					// Drawing is skipped when either size is 0 or reaches 65535, or when the
					// stream has no BBox.
					if (appearanceBBoxArray != null && annotationSizeX != 0 && annotationSizeY != 0 && annotationSizeX < ushort.MaxValue && annotationSizeY < ushort.MaxValue)
					{
						double[] transformedAppBBox = new double[4];
						// The BBox is normalized and then transformed by the appearance Matrix, or
						// by an identity matrix, through PathDictionary.SelectQueue before
						// scaling.
						GetNormalizedRectangle(appearanceBBoxArray, out transformedAppBBox[0], out transformedAppBBox[1], out transformedAppBBox[2], out transformedAppBBox[3]);
						var appearanceMatrixArray = annotationCosStream[PdfNames.Matrix] as PdfCosArray;
						var invAppearanceMatrix = appearanceMatrixArray != null ? PathDictionary.TestDialog(appearanceMatrixArray) : new PdfMatrix();
						PathDictionary.SelectQueue(invAppearanceMatrix, transformedAppBBox);
						// Scales map the transformed BBox onto Rect. For Rect [100 200 300 250]
						// and BBox [0 0 100 25], the sizes are 200 by 50 and both scales are 2. A
						// zero-width box gives a scale of 0.
						double scaleX = (transformedAppBBox[2] - transformedAppBBox[0]) == 0 ? 0 : annotationSizeX / (transformedAppBBox[2] - transformedAppBBox[0]);
						double scaleY = (transformedAppBBox[3] - transformedAppBBox[1]) == 0 ? 0 : annotationSizeY / (transformedAppBBox[3] - transformedAppBBox[1]);
						double tX = -(transformedAppBBox[0] * scaleX);
						double tY = -(transformedAppBBox[1] * scaleY);
						// With -1 the box is placed at the Rect corner, so the example gives tX
						// 100 and tY 200. Otherwise tX and tY are 0, which matches
						// RegisterResource's matrix, already relative to the annotation.
						if (appearanceState == -1)
						{
							tX = annotationX - transformedAppBBox[0] * scaleX;
							tY = annotationY - transformedAppBBox[1] * scaleY;
						}
						PdfRenderingGraphicsState initialGraphicsState = new PdfRenderingGraphicsState();
						// Starts from a fresh graphics state; RenderFormXObject then multiplies in
						// the form Matrix.
						initialGraphicsState.CTM = new PdfMatrix(scaleX, 0.0, 0.0, scaleY, tX, tY);
						RenderFormXObject(annotationCosStream, initialGraphicsState, false);
					}
				}
			}
		}

		/// <summary>
		/// Reads four numbers and swaps pairs so that x1 &lt;= x2 and y1 &lt;= y2. For example,
		/// [300 250 100 200] gives 100, 200, 300, 250.
		/// </summary>
		private void GetNormalizedRectangle(PdfCosArray rectangle, out double x1, out double y1, out double x2, out double y2)
		{
			x1 = rectangle.GetElementAsNumber(0);
			y1 = rectangle.GetElementAsNumber(1);
			x2 = rectangle.GetElementAsNumber(2);
			y2 = rectangle.GetElementAsNumber(3);
			if (x2 < x1)
			{
				var tempValue = x2;
				x2 = x1;
				x1 = tempValue;
			}
			if (y2 < y1)
			{
				var tempValue = y2;
				y2 = y1;
				y1 = tempValue;
			}
		}

		/// <summary>
		/// Subscribes the same fourteen handlers to each processor, and every call is paired with
		/// DetachHandlers. Form events route back into RenderFormXObject, so nested forms recurse
		/// with a new processor.
		/// </summary>
		private void AttachHandlers(Plugin processor)
		{
			processor.lastHandler += OnSaveGraphicsState;
			processor.previousWrapper += OnRestoreGraphicsState;
			processor.valuesAvailable += OnUpdateGraphicsState;
			processor.lastUri += OnStrokePath;
			processor.propStoreDisposed += OnFillPath;
			processor.sessionSet += OnFillAndStrokePath;
			processor.urlInstance += OnClipPath;
			processor.optionsAvailable += OnPaintShading;
			processor.firstKeywords += OnApplySoftMask;
			processor.sessionCollection += OnDrawImage;
			processor.timerToken += OnPaintImage;
			processor.keywordsInstance += RenderFormXObject;
			processor.activeVersion += OnSetPattern;
			processor.firstPropStore += OnShowText;
		}

		private void DetachHandlers(Plugin processor)
		{
			processor.lastHandler -= OnSaveGraphicsState;
			processor.previousWrapper -= OnRestoreGraphicsState;
			processor.valuesAvailable -= OnUpdateGraphicsState;
			processor.lastUri -= OnStrokePath;
			processor.propStoreDisposed -= OnFillPath;
			processor.sessionSet -= OnFillAndStrokePath;
			processor.urlInstance -= OnClipPath;
			processor.optionsAvailable -= OnPaintShading;
			processor.firstKeywords -= OnApplySoftMask;
			processor.sessionCollection -= OnDrawImage;
			processor.timerToken -= OnPaintImage;
			processor.keywordsInstance -= RenderFormXObject;
			processor.activeVersion -= OnSetPattern;
			processor.firstPropStore -= OnShowText;
		}

		/// <summary>
		/// Save, restore and update map one-to-one onto device calls; the pattern and form code
		/// below use the same save/restore pair to bracket their drawing.
		/// </summary>
		private void OnSaveGraphicsState(PdfRenderingGraphicsState state)
		{
			device.BuildDomain(state);
		}

		private void OnRestoreGraphicsState(PdfRenderingGraphicsState state)
		{
			device.ListMenuItem(state);
		}

		private void OnUpdateGraphicsState(PdfRenderingGraphicsState state)
		{
			device.BuildAspect(state);
		}

		/// <summary>
		/// Nothing is drawn when there is no stroke colour space. A pattern colour space with a
		/// pattern draws the shading or tiling pattern between a save and a restore, and decrements
		/// ClipDepth before restoring. With a null pattern, the path is stroked plainly.
		/// </summary>
		private void OnStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool textPath)
		{
			if (state.StrokeColorSpace != null)
			{
				if (state.StrokeColorSpace.Type == PdfColorSpaceType.PatternColorSpace)
				{
					if (state.StrokePattern != null)
					{
						if (state.StrokePattern.Shading != null)
						{
							device.BuildDomain(state);
							device.SaveReference(path, state);
							device.SortDevice(state.StrokePattern.Shading, state, false, true);
							state.ClipDepth--;
							device.ListMenuItem(state);
						}
						else
						{
							device.BuildDomain(state);
							device.SaveReference(path, state);
							// A tiling pattern is painted through pageMatrix, and this stroke
							// branch always passes true as the last argument.
							device.ClearPlugin(path, state, pageMatrix, true);
							state.ClipDepth--;
							device.ListMenuItem(state);
						}
						return;
					}
				}
				device.EditPartition(path, state, textPath);
			}
		}

		/// <summary>
		/// This mirrors OnStrokePath, except that the path is handed to UnregisterMethod (the
		/// device call OnClipPath uses) with the fill mode before the pattern or shading is
		/// painted.
		/// </summary>
		private void OnFillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool textPath)
		{
			if (state.FillColorSpace != null)
			{
				if (state.FillColorSpace.Type == PdfColorSpaceType.PatternColorSpace)
				{
					if (state.FillPattern != null)
					{
						if (state.FillPattern.Shading != null)
						{
							device.BuildDomain(state);
							device.UnregisterMethod(path, state, fillMode, textPath);
							device.SortDevice(state.FillPattern.Shading, state, textPath, false);
							state.ClipDepth--;
							device.ListMenuItem(state);
						}
						else
						{
							device.BuildDomain(state);
							device.UnregisterMethod(path, state, fillMode, textPath);
							device.ClearPlugin(path, state, pageMatrix, textPath);
							state.ClipDepth--;
							device.ListMenuItem(state);
						}
						return;
					}
				}
				device.SplitMenu(path, state, fillMode, textPath);
			}
		}

		/// <summary>
		/// Fills first and then strokes. A zero line width sets MiterLimit to 0 only for the stroke
		/// and then restores the saved value.
		/// </summary>
		private void OnFillAndStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool textPath)
		{
			OnFillPath(path, state, fillMode, textPath);
			double miterLimit = state.MiterLimit;
			if (state.LineWidth == 0.0)
				state.MiterLimit = 0.0;
			OnStrokePath(path, state, textPath);
			if (state.LineWidth == 0.0)
				state.MiterLimit = miterLimit;
		}

		/// <summary>
		/// BuildDomain is called on the path object itself before it reaches the device, so
		/// callers' paths are modified.
		/// </summary>
		private void OnClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool textPath)
		{
			path.BuildDomain();
			device.UnregisterMethod(path, state, fillMode, textPath);
		}

		/// <summary>
		/// The two flags passed here are true and false. OnFillPath passes textPath and false, and
		/// OnStrokePath passes false and true.
		/// </summary>
		private void OnPaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			device.SortDevice(shading, state, true, false);
		}

		private void OnDrawImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			device.OpenContext(image, state);
		}

		private void OnPaintImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			device.SaveProject(image, state);
		}

		/// <summary>
		/// Draws a form stream with a new processor. The CTM is copied and multiplied by the form
		/// Matrix, and the form is then drawn under a save, a clip to its BBox, and an optional
		/// transparency group.
		/// </summary>
		private void RenderFormXObject(PdfCosStream formStream, PdfRenderingGraphicsState state, bool isGlyph)
		{
			PdfMatrix transform = new PdfMatrix(state.CTM);
			PdfFormXObject xObject = new PdfFormXObject(formStream);
			PdfMatrix matrix = xObject.Matrix;
			if (matrix != null)
				transform.Multiply(matrix, false);

			// A copy of the caller's state is used, so changes made inside the form do not reach
			// the caller's state.
			var initialState = new PdfRenderingGraphicsState(state);
			initialState.ShowRegistry = true;
			initialState.CTM = transform;
			initialState.SortTreeNode = OutlineStack.UpdateCondition(2416);

			var bbox = formStream[PdfNames.BBox] as PdfCosArray;
			if (bbox != null)
			{
				var boundingBox = FormInfo.UpdateCondition(bbox);
				if (boundingBox[0] == 32768 && boundingBox[1] == 32768 && boundingBox[2] == -32768 && boundingBox[3] == -32768)
					return; // empty bound box
				if (boundingBox.Length >= 4)
				{
					// The clip path is built from the box in form space, before any transformation
					// below changes the box.
					ExtensibleGraphicPath xObjectGraphicPath = new WindowManager(boundingBox);
					// A non-normal blend mode or a soft mask makes the older engine transform the
					// box to device space here.
					if (state.BlendMode != PdfBlendMode.NormalCompatible || state.ConnectStub != null)
					{
						if (!nextGenEngine)
							PathDictionary.SelectQueue(transform, boundingBox);
					}

					PdfTransparencyGroup transparencyGroup = xObject.TransparencyGroup as PdfTransparencyGroup;
					if (transparencyGroup != null)
					{
						// A group with the normal blend mode and no soft mask was not transformed
						// above, so the older engine transforms it here instead. This keeps the
						// box from being transformed twice.
						if (state.BlendMode == PdfBlendMode.NormalCompatible && state.ConnectStub == null && !nextGenEngine)
							PathDictionary.SelectQueue(transform, boundingBox);
						BeginTransparencyGroup(boundingBox, initialState, transparencyGroup);
					}

					// The save, clip and processor all use initialState, so the clip is applied
					// with the combined transform.
					OnSaveGraphicsState(initialState);

					transform = initialState.CTM;
					OnClipPath(xObjectGraphicPath, initialState, PdfFillMode.Nonzero, false);

					// The nested processor shares the cache, buffer, glyph path, layer target and
					// error list with its parent. It is registered so that TestIcon can stop it.
					Plugin content_stream_processor = new Plugin(initialState, objectCache, pageIndex, renderingErrors, workBuffer, glyphPath, layerRenderTarget, settingsDictionary, concurrentRendering, renderThreadCount);
					content_stream_processor.FindContext = errorHandling;
					content_stream_processor.sessionCount = fontSubstitution;
					content_stream_processor.Context = new PdfFormXObject(formStream);
					content_stream_processor.AllocatePackage = imageDecoderContext;
					activeProcessors.Add(content_stream_processor);

					AttachHandlers(content_stream_processor);
					// Only page-content errors are caught here, and they are rethrown when
					// errorHandling is 0 or ThrowExceptionForAnyErrors. Any other exception skips
					// the detach, removal, restore and group end below.
					try
					{
						content_stream_processor.ParseContent(formStream.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						if (errorHandling == 0 || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							throw;
					}
					// Runs after every parse that returns or is swallowed, before the handlers are
					// removed.
					content_stream_processor.HandleEndParsing();
					DetachHandlers(content_stream_processor);
					var removeResult = activeProcessors.Remove(content_stream_processor);

					// Pairs with the save above. The group is closed afterwards using the caller's
					// state rather than initialState.
					OnRestoreGraphicsState(initialState);

					if (transparencyGroup != null)
						EndTransparencyGroup(state, transparencyGroup);
				}
			}
		}

		/// <summary>
		/// Without a soft mask, only device.TestIcon runs. With one, the mask box is given to
		/// device.CleanPackage, the mask form is drawn, and device.RegisterResource is called
		/// before TestIcon.
		/// </summary>
		private void OnApplySoftMask(PdfRenderingGraphicsState state)
		{
			if (state.ConnectStub != null)
			{
				PdfCosArray maskBBoxArray = state.ConnectStub.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray;
				var mask_bbox = FormInfo.UpdateCondition(maskBBoxArray);
				PdfMatrix transformationMatrix = new PdfMatrix(state.CTM);
				var actual_ctm = state.CTM;
				if (state.ConnectStub.Mask.Matrix != null)
					transformationMatrix.Multiply(state.ConnectStub.Mask.Matrix, false);

				// The older engine maps the box through the CTM times the mask Matrix and then
				// through pageMatrix. The new engine instead sets the CTM for the CleanPackage
				// call, and the CTM is restored right after.
				if (!nextGenEngine)
				{
					PathDictionary.SelectQueue(transformationMatrix, mask_bbox);
					PathDictionary.SelectQueue(pageMatrix, mask_bbox);
				}
				else
					state.CTM = transformationMatrix;
				device.CleanPackage(mask_bbox, state);

				state.CTM = actual_ctm;
				PdfRenderingGraphicsState initial_state = new PdfRenderingGraphicsState(state);
				// The mask is drawn from a state with no soft mask, normal blend and full alpha,
				// so the mask's own drawing is not masked or blended again.
				initial_state.ConnectStub = null;
				initial_state.BlendMode = PdfBlendMode.NormalCompatible;
				initial_state.FillAlpha = 1.0;
				initial_state.StrokeAlpha = 1.0;
				PdfGroupXObject form_xobject_transparency_group = state.ConnectStub.Mask.TransparencyGroup;
				state.ConnectStub.Mask.TransparencyGroup = null;
				// the mask form is rendered without its transparency group, which is restored afterwards
				RenderFormXObject(state.ConnectStub.Mask.CosDictionary as PdfCosStream, initial_state, false);
				state.ConnectStub.Mask.TransparencyGroup = form_xobject_transparency_group;
				device.RegisterResource(state);
			}
			device.TestIcon(state);
		}

		/// <summary>
		/// BeginTilingPattern and EndTilingPattern bracket the parse of a single pattern cell.
		/// </summary>
		private void BeginTilingPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			device.IncreaseGroup(pattern, state);
		}

		private void EndTilingPattern(GraphicPattern pattern)
		{
			device.IncreaseConfig(pattern);
		}

		/// <summary>
		/// Only PatternType 1 is handled; a missing PatternType counts as 1, and any other type
		/// leaves the state unchanged. PaintType defaults to 1 for coloured; any other value builds
		/// an uncoloured pattern.
		/// </summary>
		private void OnSetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool stroking)
		{
			int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1);
			if (patternType == 1) // tiling
			{
				PdfTilingPattern pdfTilingPattern = null;
				int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				if (paintType == 1)
					pdfTilingPattern = new PdfColoredTilingPattern(1, 1);
				else
					pdfTilingPattern = new PdfUncoloredTilingPattern(1, 1);
				pdfTilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
				GraphicPattern renderingGraphicTilingPattern = new GraphicPattern();
				// Missing XStep or YStep values become 0, and a missing Matrix becomes the
				// identity.
				renderingGraphicTilingPattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				renderingGraphicTilingPattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);
				double[] matrix = {1.0, 0.0, 0.0, 1.0, 0.0, 0.0};
				var patternMatrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
				if (patternMatrixArray != null)
					matrix = FormInfo.UpdateCondition(patternMatrixArray);
				renderingGraphicTilingPattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				PdfRenderingGraphicsState initialState = new PdfRenderingGraphicsState();
				// The cell is parsed with the pattern Matrix alone as its CTM, not with the
				// current CTM.
				initialState.CTM = new PdfMatrix(renderingGraphicTilingPattern.Matrix);
				var patternBBoxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;
				// The cell content is parsed only when a BBox with at least four numbers exists.
				// Without one, the pattern is still assigned to the state but has no content.
				if (patternBBoxArray != null)
				{
					var bBox = FormInfo.UpdateCondition(patternBBoxArray);
					if (bBox.Length >= 4)
					{
						renderingGraphicTilingPattern.Bbox = bBox;
						BeginTilingPattern(renderingGraphicTilingPattern, initialState);
						// The cell processor uses the AllContent layer target and is not
						// registered in activeProcessors.
						Plugin content_stream_processor = new Plugin(initialState, objectCache, pageIndex, renderingErrors, workBuffer, glyphPath, PdfLayerRenderTarget.AllContent, settingsDictionary, concurrentRendering, renderThreadCount);
						content_stream_processor.Context = pdfTilingPattern.PatternContainer;
						content_stream_processor.AllocatePackage = imageDecoderContext;
						content_stream_processor.FindContext = errorHandling;
						AttachHandlers(content_stream_processor);
						content_stream_processor.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
						DetachHandlers(content_stream_processor);
						EndTilingPattern(renderingGraphicTilingPattern);
					}
				}
				double[] pattern_color;
				PdfPatternColorSpace patternColorSpace;
				// The pattern replaces StrokePattern or FillPattern depending on stroking, and the
				// current colour of that side is kept for uncoloured patterns.
				if (stroking)
				{
					pattern_color = state.StrokeColor;
					state.StrokePattern = renderingGraphicTilingPattern;
					patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					pattern_color = state.FillColor;
					state.FillPattern = renderingGraphicTilingPattern;
					patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
				}
				// For PaintType 2, the colour comes from the second entry of the pattern colour
				// space array. Only names that map to the RGB, CMYK or gray classes are converted;
				// any other entry leaves ArgbFill unset.
				if (paintType == 2)
				{
					PdfColorSpace underlyingColorSpace = null;
					var underlyingColorSpaceCosObject = patternColorSpace.CosObject as PdfCosArray;
					if (underlyingColorSpaceCosObject != null)
					{
						if (underlyingColorSpaceCosObject.Length > 1)
						{
							if (underlyingColorSpaceCosObject[1] is PdfCosName)
							{
								string colorSpaceName = (underlyingColorSpaceCosObject[1] as PdfCosName).Value;
								if (colorSpaceName == OutlineStack.UpdateCondition(2443))
									underlyingColorSpace = new PdfRgbColorSpace();
								else if (colorSpaceName == OutlineStack.UpdateCondition(2464))
									underlyingColorSpace = new PdfCmykColorSpace();
								else if (colorSpaceName == OutlineStack.UpdateCondition(2487))
									underlyingColorSpace = new PdfGrayColorSpace();
								if (underlyingColorSpace != null)
								{
									byte[] rgb_color = new byte[3];
									underlyingColorSpace.ConvertToRgb(pattern_color, 0, rgb_color, 0);
									// Packed with full alpha, so RGB bytes (255, 128, 0) give
									// 0xFFFF8000.
									renderingGraphicTilingPattern.ArgbFill = (byte)255 << 24 | (rgb_color[0] << 16) | (rgb_color[1] << 8) | (rgb_color[2]);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Text is either drawn glyph by glyph as form XObjects, or turned into outlines in
		/// glyphPath that are then filled, stroked or clipped according to the text rendering mode.
		/// </summary>
		private void OnShowText(PdfRenderingGraphicsState state)
		{
			if (state.EnableEditor.ListStream.BuildAspect.LoadContext == ProcessCollection.lineHeader)
			{
				RenderGlyphsAsForms(state);
			}
			else
			{
				PdfMatrix glyphTransformation = null;
				glyphPath.SaveReference();
				int startIndex = 0;
				// Each glyph reuses the text matrix with its translation replaced by the glyph's X
				// and Y. Glyphs without VectorGlyph add nothing.
				for (int i = 0; i < state.DisableImage.Count; ++i)
				{
					glyphTransformation = new PdfMatrix(state.DetachSolution);
					glyphTransformation.TX = state.DisableImage[i].X;
					glyphTransformation.TY = state.DisableImage[i].Y;
					if (state.DisableImage[i].VectorGlyph != null)
					{
						for (int j = 0; j < state.DisableImage[i].VectorGlyph.UpdateCondition.Count; ++j)
						{
							glyphPath.ClearPlugin(glyphTransformation.TX, glyphTransformation.TY);
							// Recording startIndex before each append means BuildAspect transforms
							// only the points that were just added.
							startIndex = glyphPath.PointsCount;
							glyphPath.IncreaseRegistry(state.DisableImage[i].VectorGlyph.UpdateCondition[j]);
							glyphPath.BuildAspect(glyphTransformation, startIndex);
							glyphPath.BuildDomain();
						}
					}
				}
				glyphPath.SaveProject();
				// A clip collected from earlier clip-only text is applied and cleared before any
				// mode that paints.
				if (state.TextRenderingMode != PdfTextRenderingMode.ClippingOnly && state.AttachDatabase != null)
				{
					OnClipPath(state.AttachDatabase, state, PdfFillMode.Nonzero, false);
					state.AttachDatabase = null;
				}
				// Any mode not listed here builds the outline but draws and clips nothing.
				switch (state.TextRenderingMode)
				{
					case PdfTextRenderingMode.Fill:
						OnFillPath(glyphPath, state, PdfFillMode.Nonzero, true);
						break;
					case PdfTextRenderingMode.Stroke:
						OnStrokePath(glyphPath, state, true);
						break;
					case PdfTextRenderingMode.FillThenStroke:
						OnFillPath(glyphPath, state, PdfFillMode.Nonzero, true);
						OnStrokePath(glyphPath, state, true);
						break;
					case PdfTextRenderingMode.FillThenClip:
						OnFillPath(glyphPath, state, PdfFillMode.Nonzero, true);
						OnClipPath(glyphPath, state, PdfFillMode.Nonzero, true);
						break;
					case PdfTextRenderingMode.StrokeThenClip:
						OnStrokePath(glyphPath, state, true);
						OnClipPath(glyphPath, state, PdfFillMode.Nonzero, true);
						break;
					case PdfTextRenderingMode.FillThenStrokeThenClip:
						OnFillPath(glyphPath, state, PdfFillMode.Nonzero, true);
						OnStrokePath(glyphPath, state, true);
						OnClipPath(glyphPath, state, PdfFillMode.Nonzero, true);
						break;
					// glyphPath is reused by the next text event, so the first clip-only run
					// copies it and later runs append to that copy.
					case PdfTextRenderingMode.ClippingOnly:
						if (state.AttachDatabase != null)
							state.AttachDatabase.IncreaseRegistry(glyphPath);
						else
							state.AttachDatabase = new ExtensibleGraphicPath(glyphPath);
						break;
				}
			}
		}

		/// <summary>
		/// For each glyph, the cached glyph content is wrapped in a new form stream with a
		/// synthetic BBox and Matrix, and drawn through RenderFormXObject with isGlyph true.
		/// </summary>
		private void RenderGlyphsAsForms(PdfRenderingGraphicsState state)
		{
			PdfMatrix glyphTransformation = null;
			SymbolStack textShowingOperator = state.EnableEditor.ListStream.BuildAspect as SymbolStack;
			// When the font dictionary has no Resources, the page's Resources are written into the
			// font dictionary itself.
			if (state.FontDictionary[MivaFen.Core.PdfNames.Resources] == null)
				state.FontDictionary[MivaFen.Core.PdfNames.Resources] = page.CosDictionary[MivaFen.Core.PdfNames.Resources];
			// Stroke colour and colour space are copied from the fill side, so stroked glyph
			// content is drawn in the fill colour.
			PdfRenderingGraphicsState glyph_graphics_state = new PdfRenderingGraphicsState(state);
			glyph_graphics_state.StrokeColor = state.FillColor;
			glyph_graphics_state.StrokeColorSpace = state.FillColorSpace;
			double[] glyph_type3_font_bbox = new double[3];
			for (int i = 0; i < glyph_graphics_state.DisableImage.Count; ++i)
			{
				glyphTransformation = new PdfMatrix(glyph_graphics_state.DetachSolution);
				glyphTransformation.TX = glyph_graphics_state.DisableImage[i].X;
				glyphTransformation.TY = glyph_graphics_state.DisableImage[i].Y;
				// The CTM is reset from the caller's CTM for each glyph before the glyph transform
				// is multiplied in, so transforms do not pile up across glyphs.
				glyph_graphics_state.CTM.UpdateFrom(state.CTM);
				glyph_graphics_state.CTM.Multiply(glyphTransformation);
				double[] glyph_matrix_array = { textShowingOperator.OpenDisk.M11, textShowingOperator.OpenDisk.M12, textShowingOperator.OpenDisk.M21, textShowingOperator.OpenDisk.M22, textShowingOperator.OpenDisk.TX, textShowingOperator.OpenDisk.TY };
				// Glyphs without a cached stream are skipped.
				var cached_glyph_stream = textShowingOperator.HideLine(glyph_graphics_state.DisableImage[i].GlyphIndex);
				if (cached_glyph_stream != null)
				{
					bool cached_type3_glyph_stream = glyph_graphics_state.EnableEditor.QuoteLine(glyph_graphics_state.DisableImage[i].GlyphIndex, glyph_type3_font_bbox);
					// A value of 0 at index 2 is replaced by 10, which gives a BBox of [-100 -100
					// 100 100]. The array is reused across glyphs, so the value carries over
					// unless QuoteLine overwrites it.
					if (glyph_type3_font_bbox[2] == 0)
					{
						glyph_type3_font_bbox[2] = 10.0;
					}
					// The cached stream is rewound and read in full so that its bytes become the
					// body of the new form stream.
					cached_glyph_stream.Position = 0;
					byte[] cached_glyph_stream_data = new byte[cached_glyph_stream.Length];
					cached_glyph_stream.Read(cached_glyph_stream_data, 0, cached_glyph_stream_data.Length);
					PdfCosStream form_xobject_stream = new PdfCosStream();
					form_xobject_stream.Stream = cached_glyph_stream_data;
					PdfCosArray glyphBBoxArray = new PdfCosArray();
					glyphBBoxArray.Add(new PdfCosNumber(-glyph_type3_font_bbox[2] * 10.0));
					glyphBBoxArray.Add(new PdfCosNumber(-glyph_type3_font_bbox[2] * 10.0));
					glyphBBoxArray.Add(new PdfCosNumber(glyph_type3_font_bbox[2] * 10.0));
					glyphBBoxArray.Add(new PdfCosNumber(glyph_type3_font_bbox[2] * 10.0));
					form_xobject_stream[PdfNames.BBox] = glyphBBoxArray;
					PdfCosArray glyphMatrixArray = new PdfCosArray();
					glyphMatrixArray.Add(new PdfCosNumber(glyph_matrix_array[0]));
					glyphMatrixArray.Add(new PdfCosNumber(glyph_matrix_array[1]));
					glyphMatrixArray.Add(new PdfCosNumber(glyph_matrix_array[2]));
					glyphMatrixArray.Add(new PdfCosNumber(glyph_matrix_array[3]));
					glyphMatrixArray.Add(new PdfCosNumber(glyph_matrix_array[4]));
					glyphMatrixArray.Add(new PdfCosNumber(glyph_matrix_array[5]));
					form_xobject_stream[PdfNames.Matrix] = glyphMatrixArray;
					form_xobject_stream[PdfNames.Resources] = glyph_graphics_state.FontDictionary[PdfNames.Resources];
					RenderFormXObject(form_xobject_stream, glyph_graphics_state, true);
				}
			}
		}

		/// <summary>
		/// The box is copied before the copy is mapped through pageMatrix, so the device receives
		/// both the untouched box and the transformed one. In the older engine the box may already
		/// have been transformed by the form matrix.
		/// </summary>
		private void BeginTransparencyGroup(double[] boundingBox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			double[] transformed_bbox = new double[boundingBox.Length];
			System.Array.Copy(boundingBox, transformed_bbox, boundingBox.Length);
			PathDictionary.SelectQueue(pageMatrix, transformed_bbox);
			device.RebuildOutline(boundingBox, transformed_bbox, state, transparencyGroup);
		}

		/// <summary>
		/// Closes the group opened by BeginTransparencyGroup, after the form's restore.
		/// </summary>
		private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			device.HideProcess(state, transparencyGroup);
		}
	}
}
