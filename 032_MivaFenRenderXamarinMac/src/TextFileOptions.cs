/*
 * Renders one PDF page, or a single annotation, onto a SolutionFactory target. It builds a page
 * matrix, runs ConnectionLoader parsers over content streams and forwards their drawing events to
 * the target. UpdatePath and ChangeDrive set pageMatrix first, then call RenderPageContent or
 * GeneratePlugin. Those two copy settings into fields that nested parsers later reuse. Every
 * parser gets the same handlers through AttachHandlers, and form XObjects, soft masks, tiling
 * patterns and Type 3 glyphs start further parsers from inside those handlers, each bracketed by
 * save and restore calls on the target. ResolveMenu sets a stop flag and stops every parser listed
 * in activeParsers.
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
	internal class TextFileOptions
	{

		/// <summary>
		/// Path that OnText rebuilds for each text event and hands to the fill, stroke and clip
		/// handlers; nested form and pattern parsers are also given this same instance.
		/// </summary>
		private readonly MivaFen.Rendering.Core.ExtensibleGraphicPath textPath;

		/// <summary>
		/// Set before parsing from the viewer context, the render thread count or the target type,
		/// and passed to every ConnectionLoader created later, including nested ones.
		/// </summary>
		private bool threadSafeParsing;

		/// <summary>
		/// Never left at 0 once a render method has run: a configured count of 0 becomes 1.
		/// </summary>
		private int renderThreadCount;

		/// <summary>
		/// Scratch buffer shared by every parser this instance creates; it comes from the settings
		/// when present, otherwise a 1 MiB (1024 * 1024 bytes) array is allocated once here.
		/// </summary>
		private readonly byte[] workBuffer;

		/// <summary>
		/// When true, the bounding-box transforms in OnFormXObject and OnSoftMask are skipped; in
		/// the soft mask case the CTM is swapped instead.
		/// </summary>
		private bool nativeContext;

		private readonly PdfPage page;

		private readonly int pageIndex;

		/// <summary>
		/// List owned by the caller; non-rethrown generic exceptions are appended here with this
		/// page index.
		/// </summary>
		private readonly List<MivaFen.Rendering.PdfRenderingError> renderingErrors;

		private PdfRenderingErrorHandling errorHandling;

		/// <summary>
		/// Built by UpdatePath or ChangeDrive; read by the pattern handlers, OnSoftMask and
		/// BeginTransparencyGroup, so one of those must run first.
		/// </summary>
		private PdfMatrix pageMatrix;

		/// <summary>
		/// Every handler forwards to this target, so it has to be set before any parser raises an
		/// event.
		/// </summary>
		private SolutionFactory renderTarget;

		/// <summary>
		/// Parsers currently running, tracked only so that ResolveMenu can stop them; each is
		/// removed again once its parse returns normally.
		/// </summary>
		private readonly List<ConnectionLoader> activeParsers;

		private PdfImageDecoderContext imageDecoderContext;

		private PdfFontSubstitution fontSubstitution;

		private Dictionary<long, Object> globalCache;

		private PdfLayerRenderTarget layerRenderTarget;

		private PdfCosDictionary layerConfiguration;

		/// <summary>
		/// Set only by ResolveMenu and checked between content parts, between annotations and
		/// before parsing begins.
		/// </summary>
		private bool stopRequested;

		/// <summary>
		/// Only stores references and picks shared buffers; no parsing happens until UpdatePath or
		/// ChangeDrive is called.
		/// </summary>
		internal TextFileOptions(PdfPage page, int pageIndex, PdfRendererSettings settings, List<MivaFen.Rendering.PdfRenderingError> errors) 
		{
			this.page = page;
			this.activeParsers = new List<ConnectionLoader>();
			this.stopRequested = false;
			this.nativeContext = false;
			this.pageIndex = pageIndex;
			this.renderingErrors = errors;

			if (settings.InternalContext.RenderListWorkbuffer != null)
			{
				workBuffer = settings.InternalContext.RenderListWorkbuffer;
			}

			else
			{
				workBuffer = new byte[1048576];
			}

			// A graphic path supplied by the settings is reused and has PublishIcon called on it;
			// otherwise a fresh path is created.
			if (settings.InternalContext.ParsingGraphicPath != null)
			{
				textPath = settings.InternalContext.ParsingGraphicPath;
				textPath.PublishIcon();
			}

			else
			{
				textPath = new MivaFen.Rendering.Core.ExtensibleGraphicPath();
			}
		}

		/// <summary>
		/// Exposes the page index this instance was created for.
		/// </summary>
		internal int ResolveConnection
		{
			get { return pageIndex; }
		}

		/// <summary>
		/// Renders the whole page: builds pageMatrix from the crop box and then renders content and
		/// annotations unless a stop was already requested.
		/// </summary>
		internal void UpdatePath(PdfTileRenderer tileRenderer, SolutionFactory target, double horizontalScale, double verticalScale, PdfRendererSettings settings, Dictionary<string, string> options) 
		{
			var pageBox = page.CropBox;

			// A missing crop box falls back to the media box.
			if (pageBox == null)
			{
				pageBox = page.MediaBox;
			}

			// The box is rebuilt from its four values before use in the matrix.
			var bounds = new MivaFen.Rendering.Core.BoundingBox(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);

			pageBox = new MivaFen.Graphics.PdfStandardRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);

			pageMatrix = new MivaFen.Graphics.PdfMatrix();

			double scaleX = 1;
			double scaleY = 1;

			// The matrix combines a translation by the negated lower-left x and upper y (for a 0 0
			// 612 792 box that is (0, -792)), a scale of (1, -1) and the page rotation; scaleX and
			// scaleY are fixed at 1.
			pageMatrix.Translate(-pageBox.LLX, -pageBox.URY);
			pageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			pageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.RotatedMatrix(page.Rotation), true);

			// Either key switches to the native context path; only the presence of the key counts,
			// not its value.
			if (options.ContainsKey("pdf.ios.draw.to.cgcontext") || options.ContainsKey("pdf.ios.draw.to.graphics.api"))
			{
				nativeContext = true;

				// The surface bounds are reset to start at the origin while keeping their width
				// and height.
				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				// With a tile renderer, its own rendering matrix replaces the one just built.
				if (tileRenderer != null)
				{
					pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, page.Rotation);
				}
			}

			if (!stopRequested)
			{
				renderTarget = target;

				RenderPageContent(target, horizontalScale, verticalScale, settings, options);
			}
		}

		/// <summary>
		/// Renders one annotation on its own: pageMatrix is built from the annotation Rect height
		/// instead of a page box, then GeneratePlugin draws it with the given appearance state.
		/// </summary>
		internal void ChangeDrive(PdfAnnotation annotation, SolutionFactory target, double horizontalScale, double verticalScale, PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState) 
		{
			renderTarget = target;

			var rectangle = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

			// Without a Rect array nothing is drawn and pageMatrix is left as it was.
			if (rectangle != null)
			{
				double height = 0;

				// Height is |Rect[3] - Rect[1]|, for example 30 for [10 20 60 50]; a Rect with
				// fewer than four entries leaves height at 0.
				if (rectangle.Length > 3)
				{
					height = System.Math.Abs(rectangle.GetElementAsNumber(3) - rectangle.GetElementAsNumber(1));
				}

				pageMatrix = new MivaFen.Graphics.PdfMatrix();

				double scaleX = 1;
				double scaleY = 1;

				// The translation moves by the annotation height only, so the annotation is placed
				// relative to its own box and not to the page.
				pageMatrix.Translate(0, -height);
				pageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				pageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.RotatedMatrix(page.Rotation), true);

				if (options.ContainsKey("pdf.ios.draw.to.cgcontext") || options.ContainsKey("pdf.ios.draw.to.graphics.api"))
				{
					nativeContext = true;

					if (settings.RenderingSurface != null)
					{
						settings.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}

				GeneratePlugin(annotation, target, horizontalScale, verticalScale, settings, options, appearanceState);
			}
		}

		/// <summary>
		/// Stops rendering: the flag makes the render loops return at their next check, and each
		/// tracked parser is told to stop.
		/// </summary>
		internal void ResolveMenu()
		{
			stopRequested = true;
			for (var i = 0; i < activeParsers.Count; i++)
			{
				activeParsers[i].Stop();
			}
		}

		/// <summary>
		/// Concatenates the page content, parses it with all handlers attached, then draws visible
		/// annotations and finally calls AllocateConfig on the target.
		/// </summary>
		private void RenderPageContent(SolutionFactory target, double horizontalScale, double verticalScale, PdfRendererSettings settings, Dictionary<string, string> options) 
		{
			// These fields are copied so that parsers created later from inside the handlers
			// (forms, patterns, masks) inherit the same settings.
			layerRenderTarget = settings.LayerRenderTarget;
			layerConfiguration = settings.SelectBookmark;
			fontSubstitution = settings.FontSubstitution;
			globalCache = settings.GlobalCache;
			nativeContext = options.ContainsKey("pdf.ios.draw.to.cgcontext");
			errorHandling = settings.ErrorHandling;

			var pageBox = page.CropBox;

			if (pageBox == null)
			{
				pageBox = page.MediaBox;
			}

			imageDecoderContext = new PdfImageDecoderContext();

			// Each decoder flag is true exactly when its option key is present.
			imageDecoderContext.DecodeForRendering = options.ContainsKey("pdf.ios.draw.to.graphics.map");
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey("pdf.ios.draw.to.cgcontext");
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey("pdf.ios.draw.to.caagcoreCanvas");
			imageDecoderContext.DecodeToBgra = options.ContainsKey("pdf.ios.draw.to.graphics.main");
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey("pdf.ios.draw.to.graphics.paginated");
			imageDecoderContext.Force32BitImages = options.ContainsKey("pdf.ios.draw.to.graphics.background");

			// Contents may be an array of streams or a single stream; the two branches below
			// handle each case.
			var contents = page.CosDictionary[PdfNames.Contents] as PdfCosArray;

			var contentStream = (PdfStream)null;

			if (contents != null)
			{
				// Array parts are copied one after another into one new stream, with fixed marker
				// bytes before and after and one byte written after each part so that adjacent
				// parts stay apart.
				contentStream = new PdfBlockStream();

				contentStream.WriteByte((byte)0x71);
				contentStream.WriteByte((byte)0x0A);

				for (var i = 0; i < contents.Length; i++)
				{
					// A stop request during concatenation returns before anything is parsed.
					if (stopRequested)
					{
						return;
					}

					var contentPart = contents[i] as MivaFen.Core.Cos.PdfCosStream;

					// Array entries that are not streams are skipped.
					if (contentPart != null)
					{
						contentPart.DecodedStream.WriteTo(contentStream);
						contentStream.WriteByte((byte)0x20);
					}
				}

				contentStream.WriteByte((byte)0x51);
				contentStream.WriteByte((byte)0x0A);

				MivaFen.Rendering.PdfPageRenderer.ClonePackage(contentStream, pageBox);
			}

			else
			{
				var singleContent = page.CosDictionary[PdfNames.Contents] as PdfCosStream;

				if (singleContent != null)
				{
					// A single stream's decoded stream is used as is, with one byte appended to
					// it.
					contentStream = singleContent.DecodedStream;

					contentStream.WriteByte((byte)0x0A);

					MivaFen.Rendering.PdfPageRenderer.ClonePackage(contentStream, pageBox);
				}
			}

			if (stopRequested)
			{
				return;
			}

			// Parsing is made thread safe in a viewer context, when render threads are configured,
			// or when the target is an EmulatorStream.
			this.threadSafeParsing = settings.IsViewerContext || settings.RenderThreadCount > 0 || target is EmulatorStream;

			this.renderThreadCount = settings.RenderThreadCount;

			if (this.renderThreadCount == 0)
			{
				this.renderThreadCount = 1;
			}

			try
			{
				// The top-level parser uses the rendering graphic path from the settings rather
				// than textPath.
				var parser = new ConnectionLoader(globalCache, pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.SelectBookmark, this.threadSafeParsing, this.renderThreadCount);

				if (contentStream != null)
				{
					// The stream was just written to, so it is rewound before parsing.
					contentStream.Position = 0;

					parser.nextCaption = fontSubstitution;
					parser.PrintAssistant = imageDecoderContext;

					parser.Context = page;
					parser.CloseClient = errorHandling;

					// Registered before parsing so ResolveMenu can stop it, and unregistered
					// afterwards.
					activeParsers.Add(parser);

					AttachHandlers(parser);

					// A new empty visited set starts form-recursion tracking for this page.
					parser.ParseContent(contentStream, true, true, new HashSet<PdfCosDictionary>());

					DetachHandlers(parser);

					activeParsers.Remove(parser);
				}

				var savedRenderText = settings.RenderText;
				var savedRenderImages = settings.RenderImages;
				var savedRenderGraphics = settings.RenderGraphics;

				// Text, images and graphics are forced on while annotation appearances are drawn.
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;

				if (settings.InternalContext.Data == null)
				{
					// Annotations are drawn only when the internal context has no Data.
					for (int i = 0; i < page.Annotations.Count; i++)
					{
						if (stopRequested)
						{
							return;
						}

						var isVisible = true;

						var optionalContent = page.Annotations[i].CosDictionary[PdfNames.OC] as MivaFen.Core.Cos.PdfCosDictionary;

						// An OC entry is resolved against the layer render target; an annotation
						// it marks as not visible is skipped.
						if (optionalContent != null)
						{
							isVisible = parser.ResolveClient(optionalContent, settings.LayerRenderTarget);
						}

						if (isVisible)
						{
							// Widgets are skipped when their visibility is Hidden or when form
							// fields are turned off; other annotations are skipped when
							// annotations are turned off or they are flagged Hidden or Invisible.
							if (page.Annotations[i].Type == MivaFen.Annotations.PdfAnnotationType.Widget)
							{
								if ((page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden)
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

								if (page.Annotations[i].Hidden || page.Annotations[i].Invisible)
								{
									continue;
								}
							}

							// -1 makes the appearance follow the annotation's own state and places
							// it at its Rect position.
							RenderAnnotationAppearance(page.Annotations[i], -1);
						}
					}

					settings.RenderText = savedRenderText;
					settings.RenderImages = savedRenderImages;
					settings.RenderGraphics = savedRenderGraphics;
				}

				// Called only after content and annotations have been drawn without an exception
				// escaping.
				target.AllocateConfig();
			}

			catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
			{
				// Invalid page content is rethrown for both throwing modes; invalid data only for
				// ThrowExceptionForAnyErrors. In every other mode these two exception types are
				// swallowed without an entry in renderingErrors.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForCriticalErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}

			catch (MivaFen.Core.Exceptions.PdfInvalidDataException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}

			catch (System.Exception e)
			{
				// Any other exception is rethrown only in ThrowExceptionForAnyErrors mode;
				// otherwise it is recorded as a GenericError for this page.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				var error = new MivaFen.Rendering.PdfRenderingError(pageIndex, MivaFen.Rendering.PdfRenderingErrorType.GenericError, e.Message);
				renderingErrors.Add(error);
			}
		}

		/// <summary>
		/// Single-annotation counterpart of RenderPageContent: same settings copy, decoder flags
		/// and error policy, but it draws only the given annotation with the given appearance
		/// state.
		/// </summary>
		internal void GeneratePlugin(MivaFen.Annotations.PdfAnnotation annotation, SolutionFactory target, double horizontalScale, double verticalScale, PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			layerConfiguration = settings.SelectBookmark;
			fontSubstitution = settings.FontSubstitution;
			globalCache = settings.GlobalCache;

			nativeContext = options.ContainsKey("pdf.ios.draw.to.cgcontext");

			errorHandling = settings.ErrorHandling;

			imageDecoderContext = new PdfImageDecoderContext();

			imageDecoderContext.DecodeForRendering = options.ContainsKey("pdf.ios.draw.to.graphics.map");
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey("pdf.ios.draw.to.cgcontext");
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey("pdf.ios.draw.to.caagcoreCanvas");
			imageDecoderContext.DecodeToBgra = options.ContainsKey("pdf.ios.draw.to.graphics.main");
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey("pdf.ios.draw.to.graphics.paginated");
			imageDecoderContext.Force32BitImages = options.ContainsKey("pdf.ios.draw.to.graphics.background");

			// Unlike the page path, no content stream is parsed here; the check only prevents
			// starting once a stop was requested.
			if (stopRequested)
			{
				return;
			}

			threadSafeParsing = settings.IsViewerContext || settings.RenderThreadCount > 0 || target is EmulatorStream;

			renderThreadCount = settings.RenderThreadCount;

			if (renderThreadCount == 0)
			{
				renderThreadCount = 1;
			}

			try
			{
				new ConnectionLoader(globalCache, this.pageIndex, renderingErrors, this.workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.SelectBookmark, threadSafeParsing, renderThreadCount);

				RenderAnnotationAppearance(annotation, appearanceState);

				target.AllocateConfig();
			}

			catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForCriticalErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}

			catch (MivaFen.Core.Exceptions.PdfInvalidDataException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}

			catch (System.Exception e)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				var error = new MivaFen.Rendering.PdfRenderingError(this.pageIndex, MivaFen.Rendering.PdfRenderingErrorType.GenericError, e.Message);
				renderingErrors.Add(error);
			}
		}

		/// <summary>
		/// Picks the annotation's appearance stream and draws it as a form XObject scaled from its
		/// BBox onto its Rect. A state of -1 follows the widget's current state and places the
		/// result at the Rect position; otherwise the placement is relative to the Rect.
		/// </summary>
		private void RenderAnnotationAppearance(MivaFen.Annotations.PdfAnnotation annotation, int appearanceState)
		{
			var appearanceStream = (MivaFen.Core.Cos.PdfCosStream)null;

			var checkWidget = annotation as PdfCheckWidget;

			if (checkWidget != null)
			{
				// For check widgets, -1 uses Checked; any other value selects the checked
				// appearance only when it equals 1.
				MivaFen.Annotations.PdfAnnotationAppearance appearance = (appearanceState == -1 ? checkWidget.Checked : appearanceState == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;

				if (appearance != null)
				{
					appearanceStream = appearance.CosDictionary as PdfCosStream;
				}
			}

			else if (annotation.NormalAppearance != null)
			{
				appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}

			// Non-check annotations without an appearance get one generated, but only when their
			// visual rectangle has positive width and height.
			if (appearanceStream == null && checkWidget == null)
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
								appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
							}
						}
					}
				}
			}

			if (appearanceStream != null)
			{
				// Nothing is drawn without a Rect array.
				var rectangle = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

				if (rectangle != null)
				{
					double left;
					double bottom;
					double right;
					double top;
					ReadNormalizedRectangle(rectangle, out left, out bottom, out right, out top);

					var width = right - left;
					var height = top - bottom;

					var bbox = appearanceStream[PdfNames.BBox] as PdfCosArray;

					// The BBox must be present, and the Rect's width and height must both be
					// non-zero and below 65535.
					if (bbox != null)
					{
						if (width != 0)
						{
							if (height != 0)
							{
								if (width < 65535)
								{
									if (height < 65535)
									{
										var box = new double[4];

										ReadNormalizedRectangle(bbox, out box[0], out box[1], out box[2], out box[3]);

										var matrixArray = appearanceStream[PdfNames.Matrix] as PdfCosArray;

										// The BBox is mapped through the form Matrix (identity
										// when absent) before the scale is derived.
										var formMatrix = matrixArray != null ? Partition.IncreaseTreeNode(matrixArray) : new PdfMatrix();

										Partition.UnregisterConfig(formMatrix, box);

										// Scale maps the transformed BBox onto the Rect: Rect 10
										// 20 110 70 (100 by 50) and BBox 0 0 50 25 give scaleX 2
										// and scaleY 2; a BBox that is zero wide or high gives a
										// scale of 0.
										var scaleX = (box[2] - box[0]) == 0 ? 0 : width / (box[2] - box[0]);
										var scaleY = (box[3] - box[1]) == 0 ? 0 : height / (box[3] - box[1]);

										var offsetX = -(box[0] * scaleX);
										var offsetY = -(box[1] * scaleY);

										// With -1 the offset also adds the Rect's lower-left
										// corner, so the example above gets offsets (10, 20)
										// instead of (0, 0).
										if (appearanceState == -1) 
										{
											offsetX = left - box[0] * scaleX;
											offsetY = bottom - box[1] * scaleY;
										}

										var rs = new MivaFen.Rendering.PdfRenderingGraphicsState();
										rs.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, offsetX, offsetY);

										// A fresh visited set is used because this form is drawn
										// outside the page content's recursion tracking.
										OnFormXObject(appearanceStream, rs, false, new HashSet<PdfCosDictionary>());
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads four numbers and swaps them where needed so that left &lt;= right and bottom &lt;=
		/// top; for example 100 50 20 10 becomes left 20, bottom 10, right 100, top 50.
		/// </summary>
		private void ReadNormalizedRectangle(PdfCosArray values, out double left, out double bottom, out double right, out double top) 
		{
			left = values.GetElementAsNumber(0);
			bottom = values.GetElementAsNumber(1);
			right = values.GetElementAsNumber(2);
			top = values.GetElementAsNumber(3);

			if (right < left)
			{
				var temp = right;

				right = left;
				left = temp;
			}

			if (top < bottom)
			{
				var temp = top;

				top = bottom;
				bottom = temp;
			}
		}

		/// <summary>
		/// Connects all 14 parser events to this instance's handlers; every call is paired with
		/// DetachHandlers on the same parser after parsing.
		/// </summary>
		private void AttachHandlers(ConnectionLoader parser)
		{
			parser.firstSession += OnSaveState;
			parser.nameLength += OnRestoreState;
			parser.nodeDisposed += OnStateChanged;
			parser.containerAvailable += OnStrokePath;
			parser.previousOptions += OnFillPath;
			parser.handlerInstance += OnFillStrokePath;
			parser.logMap += OnClipPath;
			parser.outputLength += OnShading;
			parser.variablePosition += OnSoftMask;
			parser.lockCount += OnImage;
			parser.colorDisposed += OnImageMask;
			parser.pathID += OnFormXObject;
			parser.colorHeader += OnPattern;
			parser.caption += OnText;
		}

		/// <summary>
		/// Removes exactly the handlers AttachHandlers added, so a reused or later parser does not
		/// call this instance twice.
		/// </summary>
		private void DetachHandlers(ConnectionLoader parser) {
			parser.firstSession -= OnSaveState;
			parser.nameLength -= OnRestoreState;
			parser.nodeDisposed -= OnStateChanged;
			parser.containerAvailable -= OnStrokePath;
			parser.previousOptions -= OnFillPath;
			parser.handlerInstance -= OnFillStrokePath;
			parser.logMap -= OnClipPath;
			parser.outputLength -= OnShading;
			parser.variablePosition -= OnSoftMask;
			parser.lockCount -= OnImage;
			parser.colorDisposed -= OnImageMask;
			parser.pathID -= OnFormXObject;
			parser.colorHeader -= OnPattern;
			parser.caption -= OnText;
		}

		private void OnSaveState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderTarget.ToggleBuilder(state);
		}

		private void OnRestoreState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderTarget.InsertNetwork(state);
		}

		private void OnStateChanged(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderTarget.SearchDeployment(state);
		}

		/// <summary>
		/// Strokes a path on the target. With a pattern stroke colour space and a pattern set, the
		/// drawing is bracketed by the same target calls OnSaveState and OnRestoreState use, with
		/// ClipDepth lowered by one before the restore; without a stroke colour space nothing is
		/// drawn.
		/// </summary>
		private void OnStrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isText)
		{
			if (state.StrokeColorSpace != null)
			{
				if (state.StrokeColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
				{
					if (state.StrokePattern != null)
					{
						// A pattern carrying a shading is drawn as that shading; otherwise it is
						// drawn as a tiling pattern through pageMatrix.
						if (state.StrokePattern.Shading != null)
						{
							renderTarget.ToggleBuilder(state);
							renderTarget.ProcessBookmark(path, state);
							renderTarget.PublishIcon(state.StrokePattern.Shading, state, false, true);
							state.ClipDepth--;
							renderTarget.InsertNetwork(state);
						}

						else
						{
							renderTarget.ToggleBuilder(state);
							renderTarget.ProcessBookmark(path, state);
							renderTarget.ResolveConnection(path, state, pageMatrix, true);
							state.ClipDepth--;
							renderTarget.InsertNetwork(state);
						}

						return;
					}
				}

				renderTarget.ClonePackage(path, state, isText);
			}
		}

		/// <summary>
		/// Fill counterpart of OnStrokePath with the same pattern bracketing; it passes isText
		/// through to the pattern calls and does nothing without a fill colour space.
		/// </summary>
		private void OnFillPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool isText)
		{
			if (state.FillColorSpace != null)
			{
				if (state.FillColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
				{
					if (state.FillPattern != null)
					{
						if (state.FillPattern.Shading != null)
						{
							renderTarget.ToggleBuilder(state);
							renderTarget.DisposeMenuItem(path, state, fillMode, isText);
							renderTarget.PublishIcon(state.FillPattern.Shading, state, isText, false);
							state.ClipDepth--;
							renderTarget.InsertNetwork(state);
						}

						else
						{
							renderTarget.ToggleBuilder(state);
							renderTarget.DisposeMenuItem(path, state, fillMode, isText);
							renderTarget.ResolveConnection(path, state, pageMatrix, isText);
							state.ClipDepth--;
							renderTarget.InsertNetwork(state);
						}

						return;
					}
				}

				renderTarget.DisconnectPartition(path, state, fillMode, isText);
			}
		}

		/// <summary>
		/// Fills first and then strokes the same path.
		/// </summary>
		private void OnFillStrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool isText)
		{
			OnFillPath(path, state, fillMode, isText);

			var miterLimit = state.MiterLimit;

			// For a zero line width the miter limit is set to 0 only for the stroke and then put
			// back, so the state leaves this method unchanged.
			if (state.LineWidth == 0)
			{
				state.MiterLimit = 0;
			}

			OnStrokePath(path, state, isText);

			if (state.LineWidth == 0)
			{
				state.MiterLimit = miterLimit;
			}
		}

		/// <summary>
		/// ToggleBuilder is called on the path itself before it is handed to the target.
		/// </summary>
		private void OnClipPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool isText)
		{
			path.ToggleBuilder();
			renderTarget.DisposeMenuItem(path, state, fillMode, isText);
		}

		private void OnShading(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderTarget.PublishIcon(shading, state, true, false);
		}

		private void OnImage(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderTarget.InsertResource(image, state);
		}

		private void OnImageMask(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderTarget.SplitVector(image, state);
		}

		/// <summary>
		/// Draws a form XObject by parsing its stream with a nested parser under the form's matrix,
		/// a clip to its BBox and, if present, its transparency group. The visited set stops a form
		/// from drawing itself recursively; it is removed again at the end so sibling uses can draw
		/// it.
		/// </summary>
		private void OnFormXObject(MivaFen.Core.Cos.PdfCosStream formStream, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isGlyph, HashSet<MivaFen.Core.Cos.PdfCosDictionary> visited) 
		{	
			if (visited.Contains(formStream))
			{
				return;
			}

			visited.Add(formStream);

			// The CTM is copied so that multiplying in the form matrix does not change the
			// caller's state.
			var formMatrix = new PdfMatrix(state.CTM);

			var form = new PdfFormXObject(formStream);

			var matrix = form.Matrix;

			if (matrix != null)
			{
				formMatrix.Multiply(matrix, false);
			}

			// The nested parser works on a copy of the state, so changes inside the form do not
			// leak back to the caller.
			var rs = new MivaFen.Rendering.PdfRenderingGraphicsState(state);
			rs.ViewForm = true;
			rs.CTM = formMatrix;

			rs.ShowToolbox = "pdf.ios.transparency.group.render.to.ios.default";

			var bbox = formStream[PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;

			if (bbox != null)
			{
				var coords = MethodOptions.AttachToolbar(bbox);

				// A BBox of exactly 32768 32768 -32768 -32768 ends the method before anything is
				// drawn.
				if (coords[0] == 32768 && coords[1] == 32768 && coords[2] == -32768 && coords[3] == -32768)
				{
					return;
				}

				if (coords.Length >= 4)
				{
					// The clip path is built from the coordinates before any of the in-place
					// transforms below run.
					MivaFen.Rendering.Core.ExtensibleGraphicPath clipPath = new MenuItemLayout(coords);

					// The two conditions exclude each other, so the BBox is mapped through
					// formMatrix at most once, and never in native context.
					if (state.BlendMode != MivaFen.Graphics.PdfBlendMode.Normal || state.ConnectCommand != null)
					{
						if (!nativeContext)
						{
							Partition.UnregisterConfig(formMatrix, coords);
						}
					}

					var group = form.TransparencyGroup as PdfTransparencyGroup;

					if (group != null)
					{
						if (state.BlendMode == MivaFen.Graphics.PdfBlendMode.Normal && state.ConnectCommand == null)
						{
							if (!nativeContext)
							{
								Partition.UnregisterConfig(formMatrix, coords);
							}
						}

						// The group is opened before the save, clip and parse, and
						// EndTransparencyGroup runs after the restore, so the calls nest.
						BeginTransparencyGroup(coords, rs, group);
					}

					OnSaveState(rs);

					OnClipPath(clipPath, rs, PdfFillMode.NonZeroWindingNumber, false);

					// The nested parser receives the copied state, the shared buffer and textPath,
					// and the same visited set so that recursion is detected across levels.
					var context = new ConnectionLoader(rs, globalCache, pageIndex, renderingErrors, this.workBuffer, this.textPath, layerRenderTarget, layerConfiguration, threadSafeParsing, renderThreadCount);

					context.CloseClient = errorHandling;

					context.nextCaption = fontSubstitution;
					context.Context = new PdfFormXObject(formStream);
					context.PrintAssistant = imageDecoderContext;

					activeParsers.Add(context);

					AttachHandlers(context);

					try
					{
						context.ParseContent(formStream.DecodedStream, true, false, visited);
					}

					catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
					{
						// Only invalid page content is caught here, following the same error
						// policy as the page render.
						if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForCriticalErrors || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}

					context.HandleEndParsing();

					DetachHandlers(context);

					activeParsers.Remove(context);

					OnRestoreState(rs);

					if (group != null)
					{
						EndTransparencyGroup(state, group);
					}
				}
			}

			visited.Remove(formStream);
		}

		/// <summary>
		/// Draws a soft mask: the mask BBox is passed to the target, the mask form is drawn with a
		/// neutral state, then the target gets ChangeDrive; ResolveMenu on the target runs whether
		/// or not a mask is present.
		/// </summary>
		private void OnSoftMask(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			if (state.ConnectCommand != null)
			{
				var bbox = MethodOptions.AttachToolbar(state.ConnectCommand.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

				var maskMatrix = new PdfMatrix(state.CTM);
				var savedMatrix = state.CTM;

				if (state.ConnectCommand.Mask.Matrix != null)
				{
					maskMatrix.Multiply(state.ConnectCommand.Mask.Matrix, false);
				}

				// Outside native context the BBox is mapped through the mask matrix and then
				// pageMatrix; in native context the CTM is swapped for the mask matrix instead and
				// restored after the target call.
				if (!nativeContext)
				{
					Partition.UnregisterConfig(maskMatrix, bbox);
					Partition.UnregisterConfig(pageMatrix, bbox);
				}

				else
				{
					state.CTM = maskMatrix;
				}

				renderTarget.UpdatePath(bbox, state);

				state.CTM = savedMatrix;

				var maskState = new MivaFen.Rendering.PdfRenderingGraphicsState(state);

				// The mask is drawn with no soft mask, Normal blend and full fill and stroke
				// alpha, so the mask content keeps its own values.
				maskState.ConnectCommand = null;
				maskState.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
				maskState.FillAlpha = 1d;
				maskState.StrokeAlpha = 1d;

				var group = state.ConnectCommand.Mask.TransparencyGroup;

				// The group is cleared during the call so OnFormXObject does not open a
				// transparency group for the mask, and set back afterwards.
				state.ConnectCommand.Mask.TransparencyGroup = null;

				OnFormXObject(state.ConnectCommand.Mask.CosDictionary as MivaFen.Core.Cos.PdfCosStream, maskState, false, new HashSet<PdfCosDictionary>());

				state.ConnectCommand.Mask.TransparencyGroup = group;

				renderTarget.ChangeDrive(state);
			}

			renderTarget.ResolveMenu(state);
		}

		private void BeginPattern(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderTarget.OrderBuilder(pattern, state);
		}

		private void EndPattern(MivaFen.Rendering.Core.GraphicPattern pattern)
		{
			renderTarget.OrderServer(pattern);
		}

		/// <summary>
		/// Handles tiling patterns only (PatternType 1, the default when the key is missing): the
		/// pattern cell is parsed into a GraphicPattern between BeginPattern and EndPattern, then
		/// stored as the stroke or fill pattern on the state.
		/// </summary>
		private void OnPattern(MivaFen.Core.Cos.PdfCosDictionary patternDictionary, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isStroke, HashSet<MivaFen.Core.Cos.PdfCosDictionary> visited) 
		{
			var patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1);

			if (patternType == 1)
			{
				PdfTilingPattern tilingPattern = null;

				var paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

				// PaintType 1 gives a coloured tiling pattern; any other value gives an uncoloured
				// one.
				if (paintType == 1)
				{
					tilingPattern = new PdfColoredTilingPattern(1, 1);
				}

				else
				{
					tilingPattern = new PdfUncoloredTilingPattern(1, 1);
				}

				tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as MivaFen.Core.Cos.PdfCosStream);

				var pattern = new MivaFen.Rendering.Core.GraphicPattern();

				// Missing XStep or YStep default to 0, and a missing Matrix to identity.
				pattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				pattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

				var matrixValues = new double[] { 1, 0, 0, 1, 0, 0 };

				var matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;

				if (matrixArray != null)
				{
					matrixValues = MethodOptions.AttachToolbar(matrixArray);
				}

				pattern.Matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);

				var patternState = new MivaFen.Rendering.PdfRenderingGraphicsState();
				patternState.CTM = new PdfMatrix(pattern.Matrix);

				var bbox = patternDictionary[PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
				PdfPatternColorSpace patternColorSpace;
				double[] color;

				// The cell is parsed only when the BBox has at least four numbers; the pattern is
				// assigned to the state either way.
				if (bbox != null)
				{
					var coords = MethodOptions.AttachToolbar(bbox);

					if (coords.Length >= 4)
					{
						pattern.Bbox = coords;

						BeginPattern(pattern, patternState);

						// Pattern content is parsed with all layers enabled, regardless of the
						// page's layer target.
						var parser = new ConnectionLoader(patternState, globalCache, pageIndex, renderingErrors, this.workBuffer, this.textPath, MivaFen.Rendering.PdfLayerRenderTarget.AllContent, layerConfiguration, threadSafeParsing, renderThreadCount);

						parser.Context = tilingPattern.PatternContainer;
						parser.PrintAssistant = imageDecoderContext;

						parser.CloseClient = errorHandling;

						AttachHandlers(parser);

						parser.ParseContent((patternDictionary as MivaFen.Core.Cos.PdfCosStream).DecodedStream, true, true, visited);

						DetachHandlers(parser);

						EndPattern(pattern);
					}
				}

				if (isStroke)
				{
					color = state.StrokeColor;

					state.StrokePattern = pattern;

					patternColorSpace = state.StrokeColorSpace as MivaFen.Graphics.PdfPatternColorSpace;
				}

				else
				{
					color = state.FillColor;

					state.FillPattern = pattern;

					patternColorSpace = state.FillColorSpace as MivaFen.Graphics.PdfPatternColorSpace;
				}

				// For PaintType 2 the current colour, read through the base colour space named by
				// the second entry of the colour space array, sets the pattern's fill; unknown
				// names leave ArgbFill untouched.
				if (paintType == 2)
				{
					var baseColorSpace = (PdfColorSpace)null;

					var colorSpaceArray = patternColorSpace.CosObject as PdfCosArray;

					if (colorSpaceArray != null)
					{
						if (colorSpaceArray.Length > 1)
						{
							var baseName = colorSpaceArray[1] as PdfCosName;

							if (baseName != null)
							{
								switch (baseName.Value)
								{
									case "pdf.ios.draw.to.uigraphicscontext":
										baseColorSpace = PdfRgbColorSpace.Instance;
										break;
									case "pdf.ios.draw.to.quartcore":
										baseColorSpace = PdfCmykColorSpace.Instance;
										break;
									case "pdf.ios.draw.to.windowsProxy":
										baseColorSpace = PdfGrayColorSpace.Instance;
										break;
								}

								if (baseColorSpace != null)
								{
									var rgb = new byte[3];

									baseColorSpace.ConvertToRgb(color, 0, rgb, 0);

									// Packs opaque ARGB: RGB (255, 0, 0) gives -16777216 +
									// 16711680 = -65536, which is 0xFFFF0000.
									pattern.ArgbFill = -0x01000000 + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Turns a text run into textPath and sends it to fill, stroke and clip by rendering mode;
		/// Type 3 fonts go to RenderType3Text instead. Text in ClipText mode is collected in
		/// BatchBuildRegistry and applied as one clip at the next text event that is not ClipText.
		/// </summary>
		private void OnText(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			if (state.OrderComponent.OrderSymbol.SearchDeployment.BatchBuildConfig == MethodCollection.childManager)
			{
				RenderType3Text(state);
				return;
			}

			PdfMatrix glyphMatrix = null;

			// textPath is shared, so it is reset before each run.
			textPath.ProcessBookmark();

			var pointsCount = 0;

			// Each glyph uses the text matrix with its translation replaced by the glyph position;
			// glyphs with no vector outline add nothing.
			for (var glyph = 0; glyph < state.DeployStore.Count; glyph++)
			{
				glyphMatrix = new PdfMatrix(state.RemoveTextFile);
				glyphMatrix.TX = state.DeployStore[glyph].X;
				glyphMatrix.TY = state.DeployStore[glyph].Y;

				if (state.DeployStore[glyph].VectorGlyph != null)
				{
					for (var contour = 0; contour < state.DeployStore[glyph].VectorGlyph.AttachToolbar.Count; contour++)
					{
						textPath.ResolveConnection(glyphMatrix.TX, glyphMatrix.TY);

						// The point count taken before adding the contour is passed with the glyph
						// matrix.
						pointsCount = textPath.PointsCount;

						textPath.DeleteNetwork(state.DeployStore[glyph].VectorGlyph.AttachToolbar[contour]);

						textPath.SearchDeployment(glyphMatrix, pointsCount);

						textPath.ToggleBuilder();
					}
				}
			}

			textPath.SplitVector();

			if (state.TextRenderingMode != MivaFen.Graphics.Text.PdfTextRenderingMode.ClipText)
			{
				// Collected clip text is applied and cleared before this run is drawn.
				if (state.BatchBuildRegistry != null)
				{
					OnClipPath(state.BatchBuildRegistry, state, PdfFillMode.NonZeroWindingNumber, false);
					state.BatchBuildRegistry = null;
				}
			}

			switch (state.TextRenderingMode)
			{
				case MivaFen.Graphics.Text.PdfTextRenderingMode.Fill:
					OnFillPath(textPath, state, PdfFillMode.NonZeroWindingNumber, true);
					break;

				case MivaFen.Graphics.Text.PdfTextRenderingMode.Stroke:
					OnStrokePath(textPath, state, true);
					break;

				case MivaFen.Graphics.Text.PdfTextRenderingMode.FillStroke:
					OnFillPath(textPath, state, PdfFillMode.NonZeroWindingNumber, true);
					OnStrokePath(textPath, state, true);
					break;

				case MivaFen.Graphics.Text.PdfTextRenderingMode.FillClip:
					OnFillPath(textPath, state, PdfFillMode.NonZeroWindingNumber, true);
					OnClipPath(textPath, state, PdfFillMode.NonZeroWindingNumber, true);
					break;

				case MivaFen.Graphics.Text.PdfTextRenderingMode.StrokeClip:
					OnStrokePath(textPath, state, true);
					OnClipPath(textPath, state, PdfFillMode.NonZeroWindingNumber, true);
					break;

				case MivaFen.Graphics.Text.PdfTextRenderingMode.FillStrokeClip:
					OnFillPath(textPath, state, PdfFillMode.NonZeroWindingNumber, true);
					OnStrokePath(textPath, state, true);
					OnClipPath(textPath, state, PdfFillMode.NonZeroWindingNumber, true);
					break;
					
				// ClipText appends to an existing collection or starts one with a new path built
				// from textPath, since textPath is reset by the next text event.
				case MivaFen.Graphics.Text.PdfTextRenderingMode.ClipText:
					if (state.BatchBuildRegistry != null)
					{
						state.BatchBuildRegistry.DeleteNetwork(textPath);
					}

					else
					{
						state.BatchBuildRegistry = new MivaFen.Rendering.Core.ExtensibleGraphicPath(textPath);
					}

					break;
			}
		}

		/// <summary>
		/// Draws Type 3 glyphs by wrapping each glyph procedure in a temporary form stream and
		/// passing it to OnFormXObject under CTM times glyph matrix.
		/// </summary>
		private void RenderType3Text(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			PdfMatrix glyphMatrix = null;

			var type3Font = state.OrderComponent.OrderSymbol.SearchDeployment as DirectoryOptions;

			// A font without Resources gets the page's Resources written into its dictionary.
			if (state.FontDictionary[PdfNames.Resources] == null) 
			{
				state.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];
			}

			var rs = new MivaFen.Rendering.PdfRenderingGraphicsState(state);
			// Stroke colour is set from fill colour for the glyph drawing.
			rs.StrokeColor = state.FillColor;
			rs.StrokeColorSpace = state.FillColorSpace;

			var glyphMetrics = new double[3];

			for (var glyph = 0; glyph < rs.DeployStore.Count; glyph++)
			{
				glyphMatrix = new PdfMatrix(rs.RemoveTextFile);
				glyphMatrix.TX = rs.DeployStore[glyph].X;
				glyphMatrix.TY = rs.DeployStore[glyph].Y;

				// The CTM is reset from the original state for every glyph, so glyph translations
				// do not accumulate.
				rs.CTM.UpdateFrom(state.CTM);
				rs.CTM.Multiply(glyphMatrix);

				var fontMatrix = type3Font.SelectIcon;

				var glyphStream = type3Font.QuoteStream(rs.DeployStore[glyph].GlyphIndex);

				if (glyphStream != null)
				{
					rs.OrderComponent.DisableTreeNode(rs.DeployStore[glyph].GlyphIndex, glyphMetrics);

					// A zero third metric is replaced by 10, so the synthetic BBox is never empty:
					// 10 gives -100 -100 100 100.
					if (glyphMetrics[2] == 0)
					{
						glyphMetrics[2] = 10;
					}

					glyphStream.Position = 0;

					var glyphData = new byte[glyphStream.Length];

					glyphStream.Read(glyphData, 0, glyphData.Length);

					var glyphProcedure = new MivaFen.Core.Cos.PdfCosStream();
					glyphProcedure.Stream = glyphData;

					var bbox = new MivaFen.Core.Cos.PdfCosArray();

					bbox.Add(new MivaFen.Core.Cos.PdfCosNumber(-glyphMetrics[2] * 10));
					bbox.Add(new MivaFen.Core.Cos.PdfCosNumber(-glyphMetrics[2] * 10));
					bbox.Add(new MivaFen.Core.Cos.PdfCosNumber(glyphMetrics[2] * 10));
					bbox.Add(new MivaFen.Core.Cos.PdfCosNumber(glyphMetrics[2] * 10));

					glyphProcedure[PdfNames.BBox] = bbox;

					var matrixArray = new MivaFen.Core.Cos.PdfCosArray();

					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M11));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M12));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M21));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M22));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.TX));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.TY));

					glyphProcedure[PdfNames.Matrix] = matrixArray;

					glyphProcedure[PdfNames.Resources] = rs.FontDictionary[PdfNames.Resources];

					OnFormXObject(glyphProcedure, rs, true, new HashSet<PdfCosDictionary>());
				}
			}
		}

		/// <summary>
		/// Opens a transparency group on the target with both the BBox as given and a copy mapped
		/// through pageMatrix; the copy keeps the caller's array unchanged.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
			var deviceBox = new double[bbox.Length];

			Array.Copy(bbox, deviceBox, bbox.Length);

			Partition.UnregisterConfig(pageMatrix, deviceBox);

			renderTarget.ChangeMenu(bbox, deviceBox, state, group);
		}

		/// <summary>
		/// Closes the group opened by BeginTransparencyGroup; OnFormXObject calls it after the
		/// matching restore.
		/// </summary>
		private void EndTransparencyGroup(MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
			renderTarget.GeneratePlugin(state, group);
		}
	}
}
