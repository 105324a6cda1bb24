/*
 * Renders one PDF page, or a single annotation, by turning content streams into calls on a
 * MemoryCollection render target. SelectNode builds the page-to-device matrix and calls
 * RenderPage, which joins the page's content, runs a ConfigCollection parser over it with this
 * class's handlers attached, then draws the visible annotations and form fields. SelectForm does
 * the same for one annotation through OpenContext. Parser events land in the handler methods,
 * which forward to the shared target, and form XObjects, soft masks, tiling patterns and Type 3
 * glyphs each start a nested parser wired to the same handlers. NavigateClient sets a stop flag
 * and stops every parser then held in the parsers list.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Imaging;

namespace MivaFen.Render.Xamarin.Android {
	class MenuTree {
		
		/// <summary>
		/// Path that DrawText rebuilds for each text run; it is also handed to every nested parser,
		/// so all parsers of one render share this single object.
		/// </summary>
		ExtensibleGraphicPath textPath;
		bool useRenderList;
		int threadCount;
		
		/// <summary>
		/// Scratch buffer given to every parser this instance creates, reused from the settings'
		/// internal context when one is supplied.
		/// </summary>
		byte[] workBuffer;
		bool noDeviceScale;
		PdfPage page;
		int pageIndex;
		
		/// <summary>
		/// The caller's list, filled in place: generic failures are appended here with pageIndex
		/// rather than thrown, unless error handling says otherwise.
		/// </summary>
		List<PdfRenderingError> errors;
		
		PdfRenderingErrorHandling errorHandling;
		
		/// <summary>
		/// Page-to-device matrix built in SelectNode or SelectForm; tiling patterns, soft-mask
		/// bounding boxes and transparency group bounds are mapped through it.
		/// </summary>
		PdfMatrix renderingMatrix;
		/// <summary>
		/// Render target that every handler method writes to; it must be set by SelectNode or
		/// SelectForm before parsing starts.
		/// </summary>
		MemoryCollection target;
		/// <summary>
		/// Parsers that are running right now; each is added just before it parses and removed
		/// after, so NavigateClient reaches only live ones.
		/// </summary>
		List<ConfigCollection> parsers;
		PdfImageDecoderContext imageDecoderContext;
		
		PdfFontSubstitution fontSubstitution;
		Dictionary<long, object> globalCache;
		PdfLayerRenderTarget layerRenderTarget;

		PdfCosDictionary orderDictionary;
		
		/// <summary>
		/// Set by NavigateClient; RenderPage and OpenContext check it between steps and return
		/// early once it is true.
		/// </summary>
		bool stopped;

		internal MenuTree(PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> errors) {
			this.page = page;

			parsers = new List<ConfigCollection>();

			stopped = false;

			noDeviceScale = false;

			this.pageIndex = pageIndex;

			this.errors = errors;

			// A buffer and path supplied through the internal context are reused; otherwise fresh
			// ones are made, the buffer being 0x100000 bytes.
			if (settings.InternalContext.RenderListWorkbuffer != null) {
				workBuffer = settings.InternalContext.RenderListWorkbuffer;
			}
			else {
				workBuffer = new byte[0x100000];
			}

			if (settings.InternalContext.ParsingGraphicPath != null) {
				textPath = settings.InternalContext.ParsingGraphicPath;
				// A reused path has TestDisk called on it before use; a freshly built one does
				// not.
				textPath.TestDisk();
			}
			else {
				textPath = new ExtensibleGraphicPath();
			}
		}

		internal int ToggleDisk {
			get { return pageIndex; }
		}

		/// <summary>
		/// Entry point for whole-page rendering. The crop box, or the media box when it is absent,
		/// sets the origin: the matrix combines a translation by (-LLX, -URY), a y-flip and the
		/// page rotation, so for a 0 0 612 792 box the translation is (0, -792) and the top edge
		/// lands on y = 0.
		/// </summary>
		internal void SelectNode(PdfTileRenderer tileRenderer, MemoryCollection renderTarget, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options) {

			var cropboxRect = page.CropBox;

			if (cropboxRect == null) {
				cropboxRect = page.MediaBox;
			}

			var cropbox = new BoundingBox(cropboxRect.LLX, cropboxRect.LLY, cropboxRect.URX, cropboxRect.URY);
			cropboxRect = new PdfStandardRectangle(cropbox.X1, cropbox.Y1, cropbox.X2, cropbox.Y2);
			renderingMatrix = new PdfMatrix();
			double sx = 1;
			double sy = 1;
			renderingMatrix.Translate(-cropboxRect.LLX, -cropboxRect.URY);
			renderingMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, -sy), true);
			renderingMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

			// Either option key turns off device scaling: the surface bounds move to the origin
			// keeping their width and height, and a tile renderer, when given, replaces the matrix
			// just built with its own.
			if (options.ContainsKey("XFNODEVSCALE") || options.ContainsKey("XFNODEV")) {
				noDeviceScale = true;
				if (settings.RenderingSurface != null) {
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (tileRenderer != null) {
					renderingMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(cropboxRect.LLX, cropboxRect.LLY, cropboxRect.URX, cropboxRect.URY, page.Rotation);
				}
			}

			// A stop requested before this point skips rendering; target is assigned only when
			// rendering goes ahead.
			if (!stopped) {
				target = renderTarget;

				RenderPage(renderTarget, width, height, settings, options);
			}
		}

		/// <summary>
		/// Renders a single annotation at the origin rather than at its page position. Nothing
		/// happens when the annotation has no Rect array.
		/// </summary>
		internal void SelectForm(PdfAnnotation annotation, MemoryCollection renderTarget, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int checkState) {
			target = renderTarget;

			var rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

			if (rectArray != null) {
				var w = 0d;

				// w is the Rect height, |element 3 - element 1|; for Rect [100 200 300 250] it is
				// 50, so the translation is (0, -50). With fewer than four elements w stays 0.
				if (rectArray.Length > 3) {
					w = Math.Abs(rectArray.GetElementAsNumber(3) - rectArray.GetElementAsNumber(1));
				}

				renderingMatrix = new PdfMatrix();

				double sx = 1;
				double sy = 1;
				renderingMatrix.Translate(0, -w);
				renderingMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, -sy), true);
				renderingMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

				if (options.ContainsKey("XFNODEVSCALE") || options.ContainsKey("XFNODEV")) {
					noDeviceScale = true;
					if (settings.RenderingSurface != null) {
						settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}

				// checkState is passed through to RenderAnnotation; any value other than -1 also
				// makes it place the appearance at the origin instead of at the Rect corner.
				OpenContext(annotation, renderTarget, width, height, settings, options, checkState);
			}
		}

		/// <summary>
		/// Can be called while parsing runs: besides setting the flag, every parser in the list,
		/// nested form parsers included, is told to stop.
		/// </summary>
		internal void NavigateClient() {
			stopped = true;

			int i = 0;

			while (i < parsers.Count) {
				parsers[i].Stop();
				i++;
			}
		}

		/// <summary>
		/// Sets up the shared fields from settings and options, parses the page content into
		/// renderTarget, then draws annotations; how each failure is handled depends on
		/// settings.ErrorHandling.
		/// </summary>
		void RenderPage(MemoryCollection renderTarget, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options) {
			layerRenderTarget = settings.LayerRenderTarget;

			orderDictionary = settings.OrderQueue;

			fontSubstitution = settings.FontSubstitution;

			globalCache = settings.GlobalCache;

			noDeviceScale = options.ContainsKey("XFNODEVSCALE") || options.ContainsKey("XFNODEV");

			errorHandling = settings.ErrorHandling;

			var cropboxRect = page.CropBox;

			if (cropboxRect == null) {
				cropboxRect = page.MediaBox;
			}

			imageDecoderContext = new PdfImageDecoderContext();

			// Each decoder flag follows the presence of one option key; the values under those
			// keys are never read.
			imageDecoderContext.DecodeForRendering = options.ContainsKey("XFDECODEFORRENDERING");
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey("XFNODEVSCALE");
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey("XFUSENATIVE");
			imageDecoderContext.DecodeToBgra = options.ContainsKey("XFDECODETOBGRA");

			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey("XFSTRIDE4");
			imageDecoderContext.Force32BitImages = options.ContainsKey("XFFORCE32");

			var contentsArray = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream contentStream = null;

			// A Contents array is joined into one stream wrapped in q and Q, with a space after
			// each part so tokens at a boundary don't run together; entries that are not streams
			// are skipped.
			if (contentsArray != null) {
				contentStream = new PdfBlockStream();
				contentStream.WriteByte((byte)'q');
				contentStream.WriteByte((byte)'\n');

				var i = 0;
				while (i < contentsArray.Length) {
					// A stop during joining returns before any parsing or annotation drawing.
					if (stopped) { return; }

					var stream = contentsArray[i] as PdfCosStream;

					if (stream != null) {
						stream.DecodedStream.WriteTo(contentStream);
						contentStream.WriteByte((byte)' ');
					}
					i++;
				}

				contentStream.WriteByte((byte)'Q');
				contentStream.WriteByte((byte)'\n');

				PdfPageRenderer.ReduceSymbol(contentStream, cropboxRect);
			}
			else {
				var cosStream = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (cosStream != null) {
					// A single Contents stream is parsed in place: the newline is written into its
					// decoded stream, not into a copy built here.
					contentStream = cosStream.DecodedStream;
					contentStream.WriteByte((byte)'\n');
					PdfPageRenderer.ReduceSymbol(contentStream, cropboxRect);
				}
			}

			if (stopped) { return; }

			// A render list is used for viewer contexts, for multithreaded rendering, or when the
			// target is a MemoryStream; a thread count of 0 is stored as 1.
			useRenderList = settings.IsViewerContext ||
					settings.RenderThreadCount > 0 ||
					renderTarget is MemoryStream;

			this.threadCount = settings.RenderThreadCount;

			if (this.threadCount == 0) {
				this.threadCount = 1;
			}

			try {
				var parser = new ConfigCollection(globalCache, pageIndex,  errors,  workBuffer,  settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.OrderQueue, useRenderList, this.threadCount);

				if (contentStream != null) {
					// Writing left the position at the end of the stream, so it is rewound before
					// parsing.
					contentStream.Position = 0;
					
					parsers.Add(parser);
					// Handlers are attached only for the duration of ParseContent and detached
					// right after, so the parser raises nothing into this instance later.
					AttachHandlers(parser);
					
					parser.timerAvailable = fontSubstitution;
					parser.AddDomain = imageDecoderContext;
					parser.Context = page;
					parser.BatchBuildMenu = errorHandling;

					parser.ParseContent(contentStream, true, true, new HashSet<PdfCosDictionary>());
					DetachHandlers(parser);
					var removed = parsers.Remove(parser);
				}

				var renderText = settings.RenderText;
				var renderImages = settings.RenderImages;
				var renderGraphics = settings.RenderGraphics;

				// Annotations and fields are drawn with text, images and graphics all switched on.
				// The caller's flags are put back in the finally below, also on a stop or an
				// exception.
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;

				try {
				// Annotations are drawn only when the internal context carries no Data; the loop
				// runs even when the page had no content stream.
				if (settings.InternalContext.Data == null) {
					var i = 0;
					bool isVisible = false;
					PdfFieldWidget fieldWidget = null;

					while (i < page.Annotations.Count) {
						// A stop returns from inside the loop, which also skips
						// renderTarget.OrderQueue below.
						if (stopped) { return; }

						isVisible = true;

						var ocDictionary = page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (ocDictionary != null) {
							// An annotation with an OC entry is drawn only if the page parser
							// reports that optional content as visible for the chosen layer
							// target.
							isVisible = parser.UnregisterView(ocDictionary, settings.LayerRenderTarget);
						}
						if (isVisible) {
							var render = true;

							if (page.Annotations[i].Type == PdfAnnotationType.Widget) {
								fieldWidget = page.Annotations[i] as PdfFieldWidget;

								// Widgets are skipped when marked hidden or when form fields are
								// off; any other annotation is skipped when annotations are off or
								// it is flagged Hidden or Invisible.
								if (fieldWidget.Visibility == PdfFieldWidgetVisibility.Hidden || !settings.RenderFormFields) {
									render = false;
								}
							}
							else if (!settings.RenderAnnotations || page.Annotations[i].Hidden || page.Annotations[i].Invisible) {
								render = false;
							}

							if (render) {
								// -1 makes RenderAnnotation use a check box's own checked state.
								RenderAnnotation(page.Annotations[i], -1);
							}
						}
						i++;
					}
				}
				}
				finally {
					settings.RenderText = renderText;
					settings.RenderImages = renderImages;
					settings.RenderGraphics = renderGraphics;
				}

				// Reached only when parsing and annotation drawing finished without a stop or an
				// exception.
				renderTarget.OrderQueue();
			}
			catch (PdfInvalidPageContentException) {
				// Invalid page content is rethrown under both ThrowException and
				// ThrowExceptionForAnyErrors. Under other modes it is swallowed without being
				// added to errors.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowException || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
					throw;
				}
			}
			catch (PdfInvalidDataException) {
				// Under any mode other than ThrowExceptionForAnyErrors, invalid data is dropped
				// without an entry in errors.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
					throw;
				}
			}
			catch (Exception exception) {
				// Any other exception is rethrown only under ThrowExceptionForAnyErrors; otherwise
				// it becomes a GenericError entry carrying the page index and the exception
				// message.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
					throw;
				}

				var renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, exception.Message);

				errors.Add(renderingError);
			}
		}

		/// <summary>
		/// Same setup as RenderPage, but it draws only the given annotation and never parses page
		/// content; checkState picks the check box appearance.
		/// </summary>
		internal void OpenContext(PdfAnnotation annotation, MemoryCollection renderTarget, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int checkState) {
			layerRenderTarget = settings.LayerRenderTarget;

			orderDictionary = settings.OrderQueue;

			fontSubstitution = settings.FontSubstitution;

			globalCache = settings.GlobalCache;

			noDeviceScale = options.ContainsKey("XFNODEVSCALE") || options.ContainsKey("XFNODEV");

			errorHandling = settings.ErrorHandling;

			imageDecoderContext = new PdfImageDecoderContext();

			imageDecoderContext.DecodeForRendering = options.ContainsKey("XFDECODEFORRENDERING");
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey("XFNODEVSCALE");
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey("XFUSENATIVE");
			imageDecoderContext.DecodeToBgra = options.ContainsKey("XFDECODETOBGRA");

			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey("XFSTRIDE4");
			imageDecoderContext.Force32BitImages = options.ContainsKey("XFFORCE32");

			// The stop check comes after the shared fields are set, so they hold this call's
			// settings even when nothing is drawn.
			if (stopped) { return; }

			useRenderList = settings.IsViewerContext ||
					settings.RenderThreadCount > 0 ||
					renderTarget is MemoryStream;

			this.threadCount = settings.RenderThreadCount;

			if (this.threadCount == 0) {
				this.threadCount = 1;
			}

			try {
				var parser = new ConfigCollection(globalCache, pageIndex, errors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.OrderQueue, useRenderList, this.threadCount);
				RenderAnnotation(annotation, checkState);

				renderTarget.OrderQueue();
			}
			catch (PdfInvalidPageContentException) {
				// Error handling mirrors RenderPage: page content errors are thrown under both
				// throwing modes, data errors only under ThrowExceptionForAnyErrors, and anything
				// else is recorded in errors unless that mode is set.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowException || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
					throw;
				}
			}
			catch (PdfInvalidDataException) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
					throw;
				}
			}
			catch (Exception exception) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
					throw;
				}

				var renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, exception.Message);

				errors.Add(renderingError);
			}
		}

		/// <summary>
		/// Picks an appearance stream, then draws it as a form scaled from its bounding box onto
		/// the annotation's Rect. For a check box, checkState -1 uses the widget's Checked value, 1
		/// means checked and any other value unchecked.
		/// </summary>
		void RenderAnnotation(PdfAnnotation annotation, int checkState) {
			PdfCosStream apDict = null;

			var widget = annotation as PdfCheckWidget;
			if (widget != null) {
				var chk = checkState == -1 ? widget.Checked : checkState == 1;

				var normal = chk ? widget.CheckedStateNormalAppearance : widget.UncheckedStateNormalAppearance;
				if (normal != null) {
					apDict = normal.CosDictionary as PdfCosStream;
				}
			}
			else if (annotation.NormalAppearance != null) {
				apDict = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}

			// Only annotations that aren't check boxes get a generated appearance, and only when
			// their visual rectangle has positive width and height.
			if (apDict == null && widget == null) {
				if (annotation.VisualRectangle != null) {
					var assemblyRect = annotation.VisualRectangle;
					if (assemblyRect.Width > 0) {
						if (assemblyRect.Height > 0) {
							annotation.CreateAppearance(true);
							if (annotation.NormalAppearance != null) {
								apDict = annotation.NormalAppearance.CosDictionary as PdfCosStream;
							}
						}
					}
				}
			}

			if (apDict != null) {
				var rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (rectArray != null) {
					double rect_LLX;
					double rect_LLY;
					double rect_URX;
					double rect_URY;

					ReadRectangle(rectArray, out rect_LLX, out rect_LLY, out rect_URX, out rect_URY);

					var rectW = rect_URX - rect_LLX;
					var rectH = rect_URY - rect_LLY;

					var bbox = apDict[PdfNames.BBox] as PdfCosArray;
					// Drawing needs a BBox and a Rect whose width and height are nonzero and below
					// UInt16.MaxValue (65535); otherwise nothing is drawn.
					if (bbox != null && rectW != 0 && rectH != 0 && rectW < UInt16.MaxValue && rectH < UInt16.MaxValue) {
						var bboxRect = new double[4];

						ReadRectangle(bbox, out bboxRect[0], out bboxRect[1], out bboxRect[2], out bboxRect[3]);
						var apMatrixArray = apDict[PdfNames.Matrix] as PdfCosArray;
						var apMatrix = apMatrixArray != null ? Client.ResolvePage(apMatrixArray) : new PdfMatrix();

						// The bounding box is passed through Client.ViewConnection with the
						// appearance matrix first, so the scale below is taken from the array as
						// that call leaves it.
						Client.ViewConnection(apMatrix, bboxRect);

						// Scale is Rect size over BBox size, 0 for a zero-width or zero-height
						// box. For Rect [100 200 300 250] and BBox [0 0 100 25]: 200 / 100 = 2 and
						// 50 / 25 = 2.
						var apBBoxW = bboxRect[2] == bboxRect[0] ? 0 : rectW / (bboxRect[2] - bboxRect[0]);
						var apBBoxH = bboxRect[3] == bboxRect[1] ? 0 : rectH / (bboxRect[3] - bboxRect[1]);

						var e = -(bboxRect[0] * apBBoxW);
						var f = -(bboxRect[1] * apBBoxH);

						// With checkState -1 the box corner is moved to the Rect corner, here e =
						// 100 - 0 * 2 = 100 and f = 200; otherwise it lands at the origin,
						// matching SelectForm's matrix.
						if (checkState == -1) {
							e = rect_LLX - bboxRect[0] * apBBoxW;
							f = rect_LLY - bboxRect[1] * apBBoxH;
						}

						var state = new PdfRenderingGraphicsState();

						state.CTM = new PdfMatrix(apBBoxW, 0, 0, apBBoxH, e, f);

						DrawFormXObject(apDict, state, false, new HashSet<PdfCosDictionary>());
					}
				}
			}
		}

		/// <summary>
		/// Reads the four numbers of a PDF rectangle and orders each pair, so [300 250 100 200]
		/// gives llx 100, lly 200, urx 300, ury 250.
		/// </summary>
		void ReadRectangle(PdfCosArray array, out double llx, out double lly, out double urx, out double ury) {
			llx = array.GetElementAsNumber(0);
			lly = array.GetElementAsNumber(1);
			urx = array.GetElementAsNumber(2);
			ury = array.GetElementAsNumber(3);

			if (urx < llx) {
				var tmp = urx;
				urx = llx;
				llx = tmp;
			}

			if (ury < lly) {
				var tmp = ury;
				ury = lly;
				lly = tmp;
			}
		}

		/// <summary>
		/// Subscribes each parser event to the matching handler here; DetachHandlers must remove
		/// exactly the same set, or a parser would keep calling into this instance.
		/// </summary>
		void AttachHandlers(ConfigCollection parser) {
			parser.nodeCache += SaveState;
			parser.logMap += RestoreState;
			parser.previousFont += UpdateState;
			parser.handlerList += StrokePath;
			parser.sessionCache += FillPath;
			parser.cancelCollection += FillStrokePath;
			parser.previousMessage += ClipPath;
			parser.syncObjectAvailable += PaintShading;
			parser.uriPosition += ApplySoftMask;
			parser.logLength += DrawImage;
			parser.lockCollection += DrawImageMask;
			parser.queryAvailable += DrawFormXObject;
			parser.wrapper += SetPattern;
			parser.messageList += DrawText;
		}

		void DetachHandlers(ConfigCollection parser) {
			parser.nodeCache -= SaveState;
			parser.logMap -= RestoreState;
			parser.previousFont -= UpdateState;
			parser.handlerList -= StrokePath;
			parser.sessionCache -= FillPath;
			parser.cancelCollection -= FillStrokePath;
			parser.previousMessage -= ClipPath;
			parser.syncObjectAvailable -= PaintShading;
			parser.uriPosition -= ApplySoftMask;
			parser.logLength -= DrawImage;
			parser.lockCollection -= DrawImageMask;
			parser.queryAvailable -= DrawFormXObject;
			parser.wrapper -= SetPattern;
			parser.messageList -= DrawText;
		}

		/// <summary>
		/// The three state handlers forward straight to the target, so saves and restores reach it
		/// in the order the parser reports them.
		/// </summary>
		void SaveState(PdfRenderingGraphicsState state) {
			target.ConnectStub(state);
		}
		
		void RestoreState(PdfRenderingGraphicsState state) {
			target.ToggleView(state);
		}

		void UpdateState(PdfRenderingGraphicsState state) {
			target.CloneLine(state);
		}

		/// <summary>
		/// Nothing is stroked when the stroke color space is null. A pattern color space with a
		/// pattern set paints inside a save: the path is clipped, then the shading or the tiling
		/// pattern (through renderingMatrix) is painted, ClipDepth is decremented and the state
		/// restored; without a pattern it falls back to a plain stroke.
		/// </summary>
		void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isTextPath) {
			if (state.StrokeColorSpace != null) {
				if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern) {
					if (state.StrokePattern != null) {
						if (state.StrokePattern.Shading != null) {
							target.ConnectStub(state);
							target.ToggleStore(path, state);
							target.TestDisk(state.StrokePattern.Shading, state, false, true);
							state.ClipDepth--;
							target.ToggleView(state);
						}
						else {
							target.ConnectStub(state);
							target.ToggleStore(path, state);
							target.SelectNode(path, state, renderingMatrix, true);
							state.ClipDepth--;
							target.ToggleView(state);
						}
						return;
					}
				}

				target.ReduceSymbol(path, state, isTextPath);
			}
		}

		/// <summary>
		/// Same flow as StrokePath for fills, with the clip made by SplitDomain using the fill
		/// mode; isTextPath is passed through to the pattern painting too.
		/// </summary>
		void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isTextPath) {
			if (state.FillColorSpace != null) {
				if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern) {
					if (state.FillPattern != null) {
						if (state.FillPattern.Shading != null) {
							target.ConnectStub(state);
							target.SplitDomain(path, state, fillMode, isTextPath);
							target.TestDisk(state.FillPattern.Shading, state, isTextPath, false);
							state.ClipDepth--;
							target.ToggleView(state);
						}
						else {
							target.ConnectStub(state);
							target.SplitDomain(path, state, fillMode, isTextPath);
							target.SelectNode(path, state, renderingMatrix, isTextPath);
							state.ClipDepth--;
							target.ToggleView(state);
						}
						return;
					}
				}

				target.HideDockingPane(path, state, fillMode, isTextPath);
			}
		}

		/// <summary>
		/// Fill runs before stroke so the stroke is drawn over the fill.
		/// </summary>
		void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isTextPath) {
			FillPath(path, state, fillMode, isTextPath);

			var miterLimit = state.MiterLimit;

			// For a zero line width the miter limit is set to 0 only while stroking and then given
			// back its saved value.
			if (state.LineWidth == 0) {
				state.MiterLimit = 0;
			}

			StrokePath(path, state, isTextPath);

			if (state.LineWidth == 0) {
				state.MiterLimit = miterLimit;
			}
		}

		/// <summary>
		/// ConnectStub is called on the path passed in, so callers such as DrawText must clip only
		/// after they have finished filling and stroking that path.
		/// </summary>
		void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isTextPath) {
			path.ConnectStub();
			target.SplitDomain(path, state, fillMode, isTextPath);
		}

		void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state) {
			target.TestDisk(shading, state, true, false);
		}

		void DrawImage(GraphicImage image, PdfRenderingGraphicsState state) {
			target.NavigateTextFile(image, state);
		}

		void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState state) {
			target.JoinFile(image, state);
		}

		/// <summary>
		/// Draws a form stream with its own child parser. The visited set holds forms on the
		/// current nesting chain: if A draws B and B draws A again, the inner A returns at once,
		/// and removal at the end lets the same form be drawn again as a sibling.
		/// </summary>
		void DrawFormXObject(PdfCosStream formStream, PdfRenderingGraphicsState parentState, bool isGlyph, HashSet<PdfCosDictionary> visited) {
			if (visited.Contains(formStream)) { return; }
			var added = visited.Add(formStream);

			// The form's CTM is the parent CTM multiplied by the form's Matrix, put on a new state
			// copied from the parent so the parent's CTM is left as it was.
			var ctm = new PdfMatrix(parentState.CTM);
			var form = new PdfFormXObject(formStream);
			var matrix = form.Matrix;
			if (matrix != null) {
				ctm.Multiply(matrix, false);
			}

			var state = new PdfRenderingGraphicsState(parentState);
			state.AllocateVector = true;
			state.CTM = ctm;
			state.DisableSelection = "XFDISABLESTROKEADJUSTMENT";

			var bboxArray = formStream[PdfNames.BBox] as PdfCosArray;
			if (bboxArray != null) {
				var bbox = SolutionManager.SelectSymbol(bboxArray);

				// A bounding box of exactly (32768, 32768, -32768, -32768) makes the form draw
				// nothing.
				if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768) { return; }

				if (bbox.Length >= 4) {
					var bbox_path = new MenuSerializer(bbox);

					// The two conditions below can't both hold for one parent state, so the
					// bounding box goes through ViewConnection at most once, and never when device
					// scaling is off.
					if (parentState.BlendMode != PdfBlendMode.Normal || parentState.SelectQueue != null) {
						if (!noDeviceScale) {
							Client.ViewConnection(ctm, bbox);
						}
					}

					var transparencyGroup = form.TransparencyGroup as PdfTransparencyGroup;
					if (transparencyGroup != null) {
						if (parentState.BlendMode == PdfBlendMode.Normal && parentState.SelectQueue == null && !noDeviceScale) {
							Client.ViewConnection(ctm, bbox);
						}

						BeginTransparencyGroup(bbox, state, transparencyGroup);
					}

					// The form runs inside a save/restore pair and is clipped to its bounding box
					// before its content is parsed.
					SaveState(state);

					ctm = state.CTM;

					ClipPath(bbox_path, state, PdfFillMode.Nonzero, false);

					// The child parser shares this instance's text path, buffer, errors, layer
					// target and cache, and joins the parsers list so NavigateClient can stop it.
					var fr = new ConfigCollection(state, globalCache,  pageIndex,  errors,  workBuffer, textPath,  layerRenderTarget,  orderDictionary, useRenderList, threadCount);

					fr.BatchBuildMenu = errorHandling;
					fr.timerAvailable = fontSubstitution;
					fr.Context = new PdfFormXObject(formStream);
					fr.AddDomain = imageDecoderContext;

					parsers.Add(fr);
					AttachHandlers(fr);

					try { fr.ParseContent(formStream.DecodedStream, true, false, visited); }
					catch (PdfInvalidPageContentException) {
						// Only page content errors are caught here, under the same rule as
						// RenderPage; any other exception leaves this method before the handlers
						// are detached and the state restored.
						if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) { throw; }
					}

					fr.HandleEndParsing();

					DetachHandlers(fr);
					var removed = parsers.Remove(fr);

					RestoreState(state);

					if (transparencyGroup != null) {
						// The group is closed with the parent's state, not the form's own copy.
						EndTransparencyGroup(parentState, transparencyGroup);
					}
				}
			}

			var removed2 = visited.Remove(formStream);
		}

		/// <summary>
		/// With a soft mask set, its bounding box is mapped through the CTM times the mask matrix
		/// and then the page matrix; with device scaling off the CTM is swapped for that product
		/// instead and put back after target.SelectForm.
		/// </summary>
		void ApplySoftMask(PdfRenderingGraphicsState state) {
			if (state.SelectQueue != null) {
				var bboxArray = state.SelectQueue.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray;
				var bbox = SolutionManager.SelectSymbol(bboxArray);

				var matrix = new PdfMatrix(state.CTM);
				var current_ctm = state.CTM;

				if (state.SelectQueue.Mask.Matrix != null) {
					matrix.Multiply(state.SelectQueue.Mask.Matrix, false);
				}

				if (!noDeviceScale) {
					Client.ViewConnection(matrix, bbox);
					Client.ViewConnection(renderingMatrix, bbox);
				}
				else {
					state.CTM = matrix;
				}

				target.SelectForm(bbox, state);

				state.CTM = current_ctm;

				// The mask form is drawn with no mask, normal blending and full alpha, so its
				// content is not masked or blended by the state that owns it.
				var toolState = new PdfRenderingGraphicsState(state);

				toolState.SelectQueue = null;
				toolState.BlendMode = PdfBlendMode.Normal;
				toolState.FillAlpha = 1;
				toolState.StrokeAlpha = 1;

				var transparencyGroup = state.SelectQueue.Mask.TransparencyGroup;
				state.SelectQueue.Mask.TransparencyGroup = null; // prevents double blending
				DrawFormXObject(state.SelectQueue.Mask.CosDictionary as PdfCosStream, toolState, false, new HashSet<PdfCosDictionary>());
				state.SelectQueue.Mask.TransparencyGroup = transparencyGroup;

				target.NavigateClient(state);
			}

			// Called whether or not a soft mask was present.
			target.SaveSelection(state);
		}

		void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state) {
			target.ProcessXmlFile(pattern, state);
		}

		void EndPattern(GraphicPattern pattern) {
			target.ToggleDisk(pattern);
		}

		/// <summary>
		/// Handles only PatternType 1, which is also assumed when the key is missing. PaintType 1
		/// builds a colored tiling pattern and any other value an uncolored one; XStep and YStep
		/// default to 0 and the matrix to identity.
		/// </summary>
		void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState graphicsState, bool isStroke, HashSet<PdfCosDictionary> visited) {
			var patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1);
			if (patternType == 1) {
				PdfTilingPattern p = null;

				var paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				if (paintType == 1) {
					p = new PdfColoredTilingPattern(1, 1);
				}
				else {
					p = new PdfUncoloredTilingPattern(1, 1);
				}

				p.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

				var patternData = new GraphicPattern();

				patternData.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				patternData.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

				var matrix = new double[] { 1, 0, 0, 1, 0, 0 };

				var matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null) {
					matrix = SolutionManager.SelectSymbol(matrixArray);
				}

				patternData.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

				// The cell is parsed with a fresh state whose CTM is the pattern matrix alone,
				// between BeginPattern and EndPattern, with all layers shown.
				var state = new PdfRenderingGraphicsState();
				state.CTM = new PdfMatrix(patternData.Matrix);

				var bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;

				if (bboxArray != null) {
					var bbox = SolutionManager.SelectSymbol(bboxArray);

					if (bbox.Length >= 4) {
						patternData.Bbox = bbox;

						BeginPattern(patternData, state);

						// This parser is not added to the parsers list, so NavigateClient does not
						// stop it.
						var fr = new ConfigCollection(state, globalCache,  pageIndex,  errors,  workBuffer,  textPath,  PdfLayerRenderTarget.AllContent,  orderDictionary, useRenderList, threadCount);
						fr.Context = p.PatternContainer;
						fr.AddDomain = imageDecoderContext;
						fr.BatchBuildMenu = errorHandling;

						AttachHandlers(fr);
						fr.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true, visited);
						DetachHandlers(fr);

						EndPattern(patternData);
					}
				}

				double[] color;
				PdfPatternColorSpace colorSpace;

				// The pattern is stored on the stroke or the fill side of the caller's state, and
				// the current color on that side is kept for uncolored patterns.
				if (isStroke) {
					color = graphicsState.StrokeColor;
					graphicsState.StrokePattern = patternData;
					colorSpace = graphicsState.StrokeColorSpace as PdfPatternColorSpace;
				}
				else {
					color = graphicsState.FillColor;
					graphicsState.FillPattern = patternData;
					colorSpace = graphicsState.FillColorSpace as PdfPatternColorSpace;
				}

				// For an uncolored pattern whose base space is named DeviceRGB, DeviceCMYK or
				// DeviceGray, the color is converted to RGB and packed as opaque ARGB: bytes 255,
				// 128, 0 give 0xFFFF8000. Any other base space leaves ArgbFill unset.
				if (paintType == 2) {
					PdfColorSpace bcs = null;
					var csa = colorSpace.CosObject as PdfCosArray;
					if (csa != null) {
						if (csa.Length > 1) {
							if (csa[1] is PdfCosName) {
								switch ((csa[1] as PdfCosName).Value) {
								case "DeviceRGB":
									bcs = PdfRgbColorSpace.Instance;
									break;
								case "DeviceCMYK":
									bcs = PdfCmykColorSpace.Instance;
									break;
								case "DeviceGray":
									bcs = PdfGrayColorSpace.Instance;
									break;
								}

								if (bcs != null) {
									byte[] bc = new byte[3];
									bcs.ConvertToRgb(color, 0, bc, 0);
									patternData.ArgbFill = unchecked((int)0xff000000) + (bc[0] << 16) + (bc[1] << 8) + bc[2];
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Type 3 fonts are drawn through their glyph procedures; all others are drawn as outlines
		/// collected into textPath.
		/// </summary>
		void DrawText(PdfRenderingGraphicsState state) {
			if (state.RegisterFunction.SearchFile.CloneLine.ExitCommand == DiskSet.colorSet) {
				DrawType3Text(state);
				return;
			}

			PdfMatrix matrix = null;

			textPath.ToggleStore();

			var pointsCount = 0;

			var i = 0;
			while (i < state.DeleteSelection.Count) {
				// Each glyph uses the text matrix with its translation replaced by that glyph's
				// position.
				matrix = new PdfMatrix(state.QuoteOutline);
				matrix.TX = state.DeleteSelection[i].X;
				matrix.TY = state.DeleteSelection[i].Y;

				if (state.DeleteSelection[i].VectorGlyph != null) {
					var j = 0;
					while (j < state.DeleteSelection[i].VectorGlyph.SelectSymbol.Count) {
						textPath.SelectNode(matrix.TX, matrix.TY);
						// The point count is read before each outline is added and passed with the
						// matrix to CloneLine.
						pointsCount = textPath.PointsCount;

						textPath.ViewQueue(state.DeleteSelection[i].VectorGlyph.SelectSymbol[j]);
						textPath.CloneLine(matrix, pointsCount);
						textPath.ConnectStub();
						j++;
					}
				}
				i++;
			}

			textPath.JoinFile();

			// A clip collected by earlier Clip-mode text is applied, and cleared, as soon as text
			// in any other mode is drawn.
			if (state.TextRenderingMode != PdfTextRenderingMode.Clip) {
				if (state.JoinAssembly != null) {
					ClipPath(state.JoinAssembly, state, PdfFillMode.Nonzero, false);
					state.JoinAssembly = null;
				}
			}

			switch (state.TextRenderingMode) {
				case PdfTextRenderingMode.Fill:
					FillPath(textPath, state, PdfFillMode.Nonzero, true);
					break;
				case PdfTextRenderingMode.Stroke:
					StrokePath(textPath, state, true);
					break;
				case PdfTextRenderingMode.FillStroke:
					FillPath(textPath, state, PdfFillMode.Nonzero, true);
					StrokePath(textPath, state, true);
					break;
				case PdfTextRenderingMode.Invisible:
					break;
				case PdfTextRenderingMode.FillClip:
					FillPath(textPath, state, PdfFillMode.Nonzero, true);
					ClipPath(textPath, state, PdfFillMode.Nonzero, true);
					break;
				case PdfTextRenderingMode.StrokeClip:
					StrokePath(textPath, state, true);
					ClipPath(textPath, state, PdfFillMode.Nonzero, true);
					break;
				case PdfTextRenderingMode.FillStrokeClip:
					FillPath(textPath, state, PdfFillMode.Nonzero, true);
					StrokePath(textPath, state, true);
					ClipPath(textPath, state, PdfFillMode.Nonzero, true);
					break;
				// Clip mode draws nothing; it collects the outlines into JoinAssembly, starting a
				// new path built from textPath rather than holding textPath itself, which the next
				// DrawText resets.
				case PdfTextRenderingMode.Clip:
					if (state.JoinAssembly != null) {
						state.JoinAssembly.ViewQueue(textPath);
					}
					else {
						state.JoinAssembly = new ExtensibleGraphicPath(textPath);
					}
					break;
			}
		}

		/// <summary>
		/// Draws each glyph's procedure as a form. A font without Resources is given the page's
		/// Resources, written into the font dictionary itself.
		/// </summary>
		void DrawType3Text(PdfRenderingGraphicsState textState) {
			PdfMatrix matrix = null;

			var type3Font = textState.RegisterFunction.SearchFile.CloneLine as TreeNodeCollection;

			if (textState.FontDictionary[PdfNames.Resources] == null) {
				textState.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];
			}

			var state = new PdfRenderingGraphicsState(textState);
			// The stroke color and space are set to the fill ones, so glyph procedures that stroke
			// use the text's fill color.
			state.StrokeColor = textState.FillColor;
			state.StrokeColorSpace = textState.FillColorSpace;

			double[] palleteIndex = new double[3];

			var i = 0;
			while (i < state.DeleteSelection.Count) {
				matrix = new PdfMatrix(state.QuoteOutline);
				matrix.TX = state.DeleteSelection[i].X;
				matrix.TY = state.DeleteSelection[i].Y;

				// The glyph CTM is rebuilt for each glyph from the text CTM times the glyph
				// matrix.
				state.CTM.UpdateFrom(textState.CTM);
				state.CTM.Multiply(matrix);

				var plug = type3Font.DeletePlugin;

				var stream = type3Font.NavigateIcon(state.DeleteSelection[i].GlyphIndex);

				if (stream != null) {
					var isWidthAndHeightSet = state.RegisterFunction.UnregisterImage(state.DeleteSelection[i].GlyphIndex, palleteIndex);

					// A zero third value from UnregisterImage is replaced by 10, which makes the
					// bounding box below [-100 -100 100 100].
					if (palleteIndex[2] == 0) {
						palleteIndex[2] = 10;
					}

					// The procedure bytes are copied into a new stream that carries the bounding
					// box, the font's glyph matrix and the Resources, so DrawFormXObject can draw
					// it like any form.
					stream.Position = 0;
					byte[] buf = new byte[stream.Length];
					var r = stream.Read(buf, 0, buf.Length);

					var new_stream = new PdfCosStream();
					new_stream.Stream = buf;

					var bbox = new PdfCosArray();
					bbox.Add(new PdfCosNumber(-palleteIndex[2]*10));
					bbox.Add(new PdfCosNumber(-palleteIndex[2]*10));
					bbox.Add(new PdfCosNumber(palleteIndex[2]*10));
					bbox.Add(new PdfCosNumber(palleteIndex[2]*10));

					new_stream[PdfNames.BBox] = bbox;

					var tmp_matrix = new PdfCosArray();
					tmp_matrix.Add(new PdfCosNumber(plug.M11));
					tmp_matrix.Add(new PdfCosNumber(plug.M12));
					tmp_matrix.Add(new PdfCosNumber(plug.M21));
					tmp_matrix.Add(new PdfCosNumber(plug.M22));
					tmp_matrix.Add(new PdfCosNumber(plug.TX));
					tmp_matrix.Add(new PdfCosNumber(plug.TY));

					new_stream[PdfNames.Matrix] = tmp_matrix;

					new_stream[PdfNames.Resources] = state.FontDictionary[PdfNames.Resources];

					DrawFormXObject(new_stream, state, true, new HashSet<PdfCosDictionary>());
				}
				i++;
			}
		}

		/// <summary>
		/// The bounding box is copied so the target gets both the user-space box and the same box
		/// mapped through the page matrix.
		/// </summary>
		void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
			var clone = new double[bbox.Length];
			Array.Copy(bbox, clone, bbox.Length);

			Client.ViewConnection(renderingMatrix, clone);

			target.OpenContext(bbox, clone, state, group);
		}

		/// <summary>
		/// Closes the group opened by BeginTransparencyGroup; DrawFormXObject calls it after the
		/// form's state has been restored.
		/// </summary>
		void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
			target.ListPartition(state, group);
		}
	}
}
