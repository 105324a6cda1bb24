/*
 * Renders one PDF page, or a single annotation, by parsing content streams with Database parsers
 * and passing the drawing events they raise to a PathDesigner. PrintToolbar and SortAction build
 * pageMatrix and store the designer first. They then hand off to RenderPage or SortPackage, which
 * copy settings into fields that the event handlers and nested parsers read. Each parser has the
 * handler set attached only while it parses. Form XObjects, soft masks, tiling patterns and Type 3
 * glyphs start nested parsers from inside those handlers. ReplaceBuilder may be called while
 * rendering runs: it sets isClosed and stops the parsers listed in parsers.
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

namespace SeldaZo
{
	internal class StreamStream
	{
		/// <summary>
		/// Scratch path that RenderText refills for each text event and that nested form and
		/// pattern parsers are given. It may be the settings' shared ParsingGraphicPath.
		/// </summary>
		ExtensibleGraphicPath graphicPath;
		bool useThreads;
		int threadCount;
		/// <summary>
		/// Passed to every Database this class creates. It is taken from the settings when they
		/// supply one; otherwise each instance allocates its own.
		/// </summary>
		byte[] workBuffer;
		/// <summary>
		/// Set by ReplaceBuilder. RenderPage and SortPackage check it between steps and return
		/// early, and PrintToolbar skips rendering when it is already set.
		/// </summary>
		bool isClosed;
		PdfPage pdfPage;
		int pageIndex;
		List<PdfRenderingError> renderingErrors;
		PdfFontSubstitution fontSubstitution;
		/// <summary>
		/// Maps page space to output space. It is built by PrintToolbar or SortAction and read by
		/// tiling pattern fills, soft masks and transparency groups, so it must be set before any
		/// parse starts.
		/// </summary>
		PdfMatrix pageMatrix;
		/// <summary>
		/// Output target for every handler. It must be set by PrintToolbar or SortAction before a
		/// parser raises its first event.
		/// </summary>
		PathDesigner designer;
		/// <summary>
		/// Parsers currently running, so ReplaceBuilder can stop them; each one is removed again
		/// when its parse returns normally.
		/// </summary>
		List<Database> parsers;
		PdfImageDecoderContext decoderContext;
		Dictionary<long, object> globalCache;
		PdfLayerRenderTarget layerTarget;
		PdfCosDictionary buildDictionary;
		/// <summary>
		/// When true, the bounding boxes of forms and soft masks stay in their own space instead of
		/// being transformed with FormDictionary.SortOutline.
		/// </summary>
		bool isNextGenEngine;
		PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// renderingErrors is kept by reference. Generic failures are appended to it here, and it
		/// is handed to every parser this class creates.
		/// </summary>
		internal StreamStream(PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> renderingErrors)
		{
			pdfPage = page;
			parsers = new List<Database>();
			isClosed = false;
			isNextGenEngine = false;
			this.pageIndex = pageIndex;
			this.renderingErrors = renderingErrors;

			// Reuses the work buffer from the internal context when present; otherwise 1,048,576
			// bytes (1 MiB) are allocated for this instance.
			if (settings.InternalContext.RenderListWorkbuffer != null)
			{
				workBuffer = settings.InternalContext.RenderListWorkbuffer;
			}
			else
			{
				workBuffer = new byte[1048576];
			}

			// A shared parsing path is reused after UncheckStore is called on it; otherwise a
			// fresh path is created.
			if (settings.InternalContext.ParsingGraphicPath != null)
			{
				graphicPath = settings.InternalContext.ParsingGraphicPath;
				graphicPath.UncheckStore();
			}
			else
			{
				graphicPath = new ExtensibleGraphicPath();
			}
		}

		internal int TestContext
		{
			get { return pageIndex; }
		}

		/// <summary>
		/// Entry point for whole-page rendering. It builds pageMatrix from the page box, applies
		/// the engine-specific surface and matrix settings, then renders unless ReplaceBuilder has
		/// already run. width and height are only passed through.
		/// </summary>
		internal void PrintToolbar(PdfTileRenderer renderer, PathDesigner dc, double width, double height, PdfRendererSettings settings, Dictionary<string, string> hints)
		{
			// The crop box is preferred; the media box is the fallback when the page has none.
			PdfStandardRectangle box = pdfPage.CropBox;
			if (box == null) box = pdfPage.MediaBox;

			BoundingBox bbox = new BoundingBox(box.LLX, box.LLY, box.URX, box.URY);
			box = new PdfStandardRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);
			pageMatrix = new PdfMatrix();

			double sx = 1.0;
			double sy = 1.0;

			// Combines a translation by (-LLX, -URY), a y flip and the page rotation, giving
			// top-left-origin coordinates with y growing downward. For a 0 0 612 792 box with no
			// rotation, (0, 792) maps to (0, 0) and (0, 0) maps to (0, 792).
			pageMatrix.Translate(-box.LLX, -box.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, -sy), true);
			pageMatrix.Multiply(PdfMatrix.RotatedMatrix(pdfPage.Rotation), true);

			// Either hint key selects the next-gen path. The base surface bounds are reset to
			// start at 0,0 with unchanged size, and a non-null renderer supplies its own matrix in
			// place of the one built above. RenderPage later recomputes isNextGenEngine from the
			// first key alone.
			if (hints.ContainsKey(EditorTable.CloneMenu(3650)) || hints.ContainsKey(EditorTable.CloneMenu(30406)))
			{
				isNextGenEngine = true;
				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (renderer != null)
				{
					pageMatrix = renderer.GraphicRenderer.GetRenderingMatrix(box.LLX, box.LLY, box.URX, box.URY, pdfPage.Rotation);
				}
			}

			// designer must be set before RenderPage, because the parser event handlers draw into
			// it.
			if (!isClosed)
			{
				designer = dc;
				RenderPage(dc, width, height, settings, hints);
			}
		}

		/// <summary>
		/// Renders one annotation in its own local space: pageMatrix only shifts by the Rect height
		/// and flips y, with no page offset. appearanceState is passed on to RenderAnnotation to
		/// pick a check widget's look. Nothing is drawn when the annotation has no Rect array.
		/// </summary>
		internal void SortAction(PdfAnnotation pdfAnnotation, PathDesigner dc, double width, double height, PdfRendererSettings settings, Dictionary<string, string> hints, int appearanceState)
		{
			designer = dc;
			PdfCosArray apRect = pdfAnnotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

			if (apRect != null)
			{
				// The height is |Rect[3] - Rect[1]|, so Rect [100 200 300 250] gives 50. With
				// fewer than four elements it stays 0.
				double apRectHeight = 0;
				if (apRect.Length > 3)
				{
					apRectHeight = Math.Abs(apRect.GetElementAsNumber(3) - apRect.GetElementAsNumber(1));
				}

				pageMatrix = new PdfMatrix();

				double sx = 1.0;
				double sy = 1.0;

				pageMatrix.Translate(0, -apRectHeight);
				pageMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, -sy), true);
				pageMatrix.Multiply(PdfMatrix.RotatedMatrix(pdfPage.Rotation), true);

				// Same hint test as PrintToolbar, but no renderer matrix is applied here.
				if (hints.ContainsKey(EditorTable.CloneMenu(3650)) || hints.ContainsKey(EditorTable.CloneMenu(30406)))
				{
					isNextGenEngine = true;
					if (settings.RenderingSurface != null) settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				SortPackage(pdfAnnotation, dc, width, height, settings, hints, appearanceState);
			}
		}

		/// <summary>
		/// Cancels rendering. The flag makes the page and annotation loops return at their next
		/// check, and Stop is called on each listed parser. The flag is never cleared in this
		/// class, so later PrintToolbar and SortPackage calls draw nothing.
		/// </summary>
		internal void ReplaceBuilder()
		{
			isClosed = true;
			for (int i = 0; i < parsers.Count; i++)
			{
				parsers[i].Stop();
			}
		}

		/// <summary>
		/// Parses the page content, then draws the visible annotations and form fields, then calls
		/// dc.OrderEmulator. The fields copied first are read by the handlers and nested parsers.
		/// Each decoder flag mirrors whether one hint key is present.
		/// </summary>
		private void RenderPage(PathDesigner dc, double width, double height, PdfRendererSettings settings, Dictionary<string, string> hints)
		{
			layerTarget = settings.LayerRenderTarget;
			buildDictionary = settings.BuildBuilder;
			fontSubstitution = settings.FontSubstitution;
			globalCache = settings.GlobalCache;

			isNextGenEngine = hints.ContainsKey(EditorTable.CloneMenu(3650));
			errorHandling = settings.ErrorHandling;
			PdfStandardRectangle box = pdfPage.CropBox;
			if (box == null) box = pdfPage.MediaBox;

			decoderContext = new PdfImageDecoderContext();
			decoderContext.DecodeForRendering = hints.ContainsKey(EditorTable.CloneMenu(30431));
			decoderContext.DecodeForNextGenEngine = hints.ContainsKey(EditorTable.CloneMenu(3650));
			decoderContext.DecodeForNextGenNativeEngine = hints.ContainsKey(EditorTable.CloneMenu(30464));
			decoderContext.DecodeToBgra = hints.ContainsKey(EditorTable.CloneMenu(30501));
			decoderContext.AlignStrideTo4Bytes = hints.ContainsKey(EditorTable.CloneMenu(30526));
			decoderContext.Force32BitImages = hints.ContainsKey(EditorTable.CloneMenu(30565));

			// Contents may be an array of streams or a single stream. Any other value leaves
			// cntStm null, so only annotations are drawn.
			PdfCosArray contentArray = pdfPage.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream cntStm = null;

			// if content is array merge streams
			//
			if (contentArray != null)
			{
				// The merged stream is wrapped in q ... Q, so state changes made by the page end
				// with it. A space after each part keeps the last token of one stream from running
				// into the next. Entries that are not streams are skipped, and cancellation is
				// checked before each one.
				cntStm = new PdfBlockStream();

				//heading graphics state
				cntStm.WriteByte(113);//q
				cntStm.WriteByte(10);
				for (int b = 0; b < contentArray.Length; b++)
				{
					if (isClosed) return;
					PdfCosStream ccs = contentArray[b] as PdfCosStream;
					if (ccs != null)
					{
						ccs.DecodedStream.WriteTo(cntStm);
						cntStm.WriteByte(32);//space
					}
				}

				//tailing graphics state
				cntStm.WriteByte(81);//Q
				cntStm.WriteByte(10);

				PdfPageRenderer.ProcessBuilder(cntStm, box);
			}
			else
			{
				PdfCosStream cs = pdfPage.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (cs != null)
				{
					// The single stream is used directly: a line feed is written to it, and
					// Position is reset to 0 before parsing.
					cntStm = cs.DecodedStream;
					cntStm.WriteByte(10);

					PdfPageRenderer.ProcessBuilder(cntStm, box);
				}
			}
			//No additional parsing, if cancellation was requested.
			if (isClosed) return;

			// Threads are used in viewer context, when a thread count is set, or for a LineSite
			// designer. A thread count of 0 is passed on as 1.
			useThreads = settings.IsViewerContext || settings.RenderThreadCount > 0 || dc is LineSite;

			threadCount = settings.RenderThreadCount;
			if (threadCount == 0)
			{
				threadCount = 1;
			}

			// The page filters are saved here because they are overwritten for annotations below
			// and restored in finally.
			bool printText = settings.RenderText;
			bool printImages = settings.RenderImages;
			bool printGraphics = settings.RenderGraphics;
			try
			{
				// The parser is created even without a content stream, because the annotation loop
				// uses its DisposeConfig for optional-content visibility. It stays in parsers
				// during ParseContent so ReplaceBuilder can stop it.
				Database streamInvoker = new Database(globalCache, pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.BuildBuilder, useThreads, threadCount);
				if (cntStm != null)
				{
					cntStm.Position = 0L;
					streamInvoker.outputToken = fontSubstitution;
					streamInvoker.PublishStub = decoderContext;
					streamInvoker.Context = pdfPage;
					streamInvoker.DeleteOutline = errorHandling;
					parsers.Add(streamInvoker);
					AttachHandlers(streamInvoker);
					streamInvoker.ParseContent(cntStm, true, true);

					DetachHandlers(streamInvoker);
					parsers.Remove(streamInvoker);
				}

				// Annotations are always drawn with text, images and graphics enabled, whatever
				// the page filters are. The filters are put back when rendering ends, on every
				// path.
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;

				// Annotations are drawn only when InternalContext.Data is null. An annotation with
				// an /OC dictionary is drawn only if DisposeConfig allows it for the current layer
				// target.
				if (settings.InternalContext.Data == null)
				{
					bool isVisible;
					for (int i = 0; i < pdfPage.Annotations.Count; i++)
					{
						// Returning here still runs finally, so the filters are put back on
						// cancellation.
						if (isClosed) return;
						isVisible = true;
						PdfCosDictionary elementsDict = pdfPage.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (elementsDict != null)
						{
							isVisible = streamInvoker.DisposeConfig(elementsDict, settings.LayerRenderTarget);
						}

						if (isVisible)
						{
							// Widgets are skipped when hidden from view or when form fields are
							// off. Other annotations need RenderAnnotations on and must be neither
							// Hidden nor Invisible. -1 makes RenderAnnotation use the widget's own
							// checked state.
							if (pdfPage.Annotations[i].Type == PdfAnnotationType.WidgetAnnotation)
							{
								//Hidden form fields shouldn't be rendered
								if ((pdfPage.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.NoViewHidden)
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
								if (!settings.RenderAnnotations || pdfPage.Annotations[i].Hidden || pdfPage.Annotations[i].Invisible)
								{
									continue;
								}
							}

							RenderAnnotation(pdfPage.Annotations[i], -1);
						}
					}

					settings.RenderText = printText;
					settings.RenderImages = printImages;
					settings.RenderGraphics = printGraphics;
				}

				// Reached only when the page and its annotations finished without an exception and
				// without cancellation.
				dc.OrderEmulator();
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is rethrown under either throwing mode; otherwise it is
				// dropped without an entry in renderingErrors.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForCriticalErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (PdfInvalidDataException)
			{
				// Invalid data is rethrown only under ThrowExceptionForAnyErrors; otherwise it is
				// dropped without an entry.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (Exception e)
			{
				// Any other exception is rethrown under ThrowExceptionForAnyErrors. Otherwise its
				// message is recorded as a GenericError for this page and rendering stops.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				PdfRenderingError err = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, e.Message);
				renderingErrors.Add(err);
			}
			finally
			{
				settings.RenderText = printText;
				settings.RenderImages = printImages;
				settings.RenderGraphics = printGraphics;
			}
		}

		/// <summary>
		/// Annotation counterpart of RenderPage. It copies the same settings into fields and builds
		/// the decoder context, then draws only the given annotation and finishes with
		/// dc.OrderEmulator. The text, image and graphics filters are left untouched, and errors
		/// follow the same three-way policy.
		/// </summary>
		internal void SortPackage(PdfAnnotation pdfAnnotation, PathDesigner dc, double width, double height, PdfRendererSettings settings, Dictionary<string, string> hints, int appearanceState)
		{
			layerTarget = settings.LayerRenderTarget;
			buildDictionary = settings.BuildBuilder;
			fontSubstitution = settings.FontSubstitution;
			globalCache = settings.GlobalCache;
			isNextGenEngine = hints.ContainsKey(EditorTable.CloneMenu(3650));
			errorHandling = settings.ErrorHandling;
			decoderContext = new PdfImageDecoderContext();
			decoderContext.DecodeForRendering = hints.ContainsKey(EditorTable.CloneMenu(30431));
			decoderContext.DecodeForNextGenEngine = hints.ContainsKey(EditorTable.CloneMenu(3650));
			decoderContext.DecodeForNextGenNativeEngine = hints.ContainsKey(EditorTable.CloneMenu(30464));
			decoderContext.DecodeToBgra = hints.ContainsKey(EditorTable.CloneMenu(30501));
			decoderContext.AlignStrideTo4Bytes = hints.ContainsKey(EditorTable.CloneMenu(30526));
			decoderContext.Force32BitImages = hints.ContainsKey(EditorTable.CloneMenu(30565));

			//No additional parsing, if cancellation was requested.
			if (isClosed) return;
			useThreads = settings.IsViewerContext || settings.RenderThreadCount > 0 || dc is LineSite;

			threadCount = settings.RenderThreadCount;
			if (threadCount == 0)
			{
				threadCount = 1;
			}

			try
			{
				Database streamInvoker = new Database(globalCache, pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.BuildBuilder, useThreads, threadCount);
				RenderAnnotation(pdfAnnotation, appearanceState);
				dc.OrderEmulator();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForCriticalErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (PdfInvalidDataException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (Exception e)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				PdfRenderingError err = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, e.Message);
				renderingErrors.Add(err);
			}
		}

		/// <summary>
		/// Finds the annotation's normal appearance stream and draws it as a form scaled into the
		/// Rect. With type -1 (page rendering), a check widget uses its Checked value and the form
		/// is placed at the Rect position. With any other type, 1 selects the checked look, other
		/// values the unchecked one, and the form sits at the origin.
		/// </summary>
		private void RenderAnnotation(PdfAnnotation annotation, int type)
		{
			PdfCosStream annotationAppearance = null;
			PdfCheckWidget check = annotation as PdfCheckWidget;
			if (check != null)
			{
				PdfAnnotationAppearance ap = (type == -1 ? check.Checked : (type == 1)) ? check.CheckedStateNormalAppearance : check.UncheckedStateNormalAppearance;
				if (ap != null)
				{
					annotationAppearance = ap.CosDictionary as PdfCosStream;
				}
			}
			else
			{
				if (annotation.NormalAppearance != null)
				{
					annotationAppearance = annotation.NormalAppearance.CosDictionary as PdfCosStream;
				}
			}

			// Only annotations that are not check widgets get a generated appearance, and only
			// when their visual rectangle has positive width and height. A check widget without
			// the chosen appearance draws nothing.
			if ((annotationAppearance == null) && (check == null))
			{
				if (annotation.VisualRectangle != null)
				{
					PdfVisualRectangle vr = annotation.VisualRectangle;
					if (vr.Width > 0)
					{
						if (vr.Height > 0)
						{
							annotation.CreateAppearance(true);
							if (annotation.NormalAppearance != null)
							{
								annotationAppearance = annotation.NormalAppearance.CosDictionary as PdfCosStream;
							}
						}
					}
				}
			}
			if (annotationAppearance != null)
			{
				//Determine annotation boundary
				PdfCosArray annotationRect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (annotationRect != null)
				{
					double annotationX;
					double annotationY;
					double annotationX2;
					double annotationY2;
					GetBoundingBox(annotationRect, out annotationX, out annotationY, out annotationX2, out annotationY2);
					double annotationWidth = annotationX2 - annotationX;
					double annotationHeight = annotationY2 - annotationY;
					PdfCosArray rectArray = annotationAppearance[PdfNames.BBox] as PdfCosArray;
					// Skipped for a zero-size Rect, for a side of 65535 or more, or when the
					// appearance has no BBox array.
					if (rectArray != null && annotationWidth != 0 && annotationHeight != 0 && annotationWidth < 65535 && annotationHeight < 65535)
					{
						double[] bbox = new double[4];
						GetBoundingBox(rectArray, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);
						PdfCosArray matrix = annotationAppearance[PdfNames.Matrix] as PdfCosArray;
						// The BBox is transformed in place by the appearance Matrix (identity when
						// there is none) and then mapped onto the Rect; a zero-width BBox side
						// gives scale 0. Rect [100 200 300 250] and BBox [0 0 100 25] give scale
						// 2, 2. For page rendering the translation is (100 - 0*2, 200 - 0*2) =
						// (100, 200); otherwise it is (0, 0).
						FormDictionary.SortOutline((matrix != null) ? FormDictionary.BatchBuild(matrix) : new PdfMatrix(), bbox);
						double scaleX = bbox[2] == bbox[0] ? 0.0 : annotationWidth / (bbox[2] - bbox[0]);
						double scaleY = bbox[3] == bbox[1] ? 0.0 : annotationHeight / (bbox[3] - bbox[1]);

						double translateX = -bbox[0] * scaleX;
						double translateY = -bbox[1] * scaleY;

						if (type == -1)
						{
							translateX = annotationX - bbox[0] * scaleX;
							translateY = annotationY - bbox[1] * scaleY;
						}

						PdfRenderingGraphicsState graphicsState = new PdfRenderingGraphicsState();
						graphicsState.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, translateX, translateY);

						ProcessContentStream(annotationAppearance, graphicsState, false);
					}
				}
			}
		}

		/// <summary>
		/// Reads the first four numbers and orders them so that x &lt;= x2 and y &lt;= y2; [300 250
		/// 100 200] becomes 100, 200, 300, 250.
		/// </summary>
		private void GetBoundingBox(PdfCosArray arrayRect, out double x, out double y, out double x2, out double y2)
		{
			x = arrayRect.GetElementAsNumber(0);
			y = arrayRect.GetElementAsNumber(1);
			x2 = arrayRect.GetElementAsNumber(2);
			y2 = arrayRect.GetElementAsNumber(3);
			if (x2 < x)
			{
				double temp = x2;
				x2 = x;
				x = temp;
			}
			if (y2 < y)
			{
				double temp = y2;
				y2 = y;
				y = temp;
			}
		}

		/// <summary>
		/// Subscribes the fourteen drawing handlers. Each call must be matched by DetachHandlers on
		/// the same parser, because attaching twice makes each handler run twice per event.
		/// </summary>
		private void AttachHandlers(Database batch)
		{
			batch.wrapperLength += SaveGraphicsState;
			batch.lockCount += RestoreGraphicsState;
			batch.nodeList += UpdateGraphicsState;
			batch.previousVersion += StrokePath;
			batch.parentWrapper += FillPath;
			batch.addressMap += FillAndStrokePath;
			batch.windowHeader += ClipPath;
			batch.previousWrapper += PaintShading;
			batch.nodePosition += ApplySoftMask;
			batch.lineSet += DrawImage;
			batch.syncObjectCount += PaintImage;
			batch.previousData += ProcessContentStream;
			batch.lockCollection += ProcessTilingPattern;
			batch.uriHandle += RenderText;
		}

		/// <summary>
		/// Removes exactly the handlers that AttachHandlers added, so the parser stops calling into
		/// this object.
		/// </summary>
		private void DetachHandlers(Database par)
		{
			par.wrapperLength -= SaveGraphicsState;
			par.lockCount -= RestoreGraphicsState;
			par.nodeList -= UpdateGraphicsState;
			par.previousVersion -= StrokePath;
			par.parentWrapper -= FillPath;
			par.addressMap -= FillAndStrokePath;
			par.windowHeader -= ClipPath;
			par.previousWrapper -= PaintShading;
			par.nodePosition -= ApplySoftMask;
			par.lineSet -= DrawImage;
			par.syncObjectCount -= PaintImage;
			par.previousData -= ProcessContentStream;
			par.lockCollection -= ProcessTilingPattern;
			par.uriHandle -= RenderText;
		}

		/// <summary>
		/// Save, restore and update are forwarded to the designer. StrokePath and FillPath use the
		/// same SortAction/ReplaceBuilder pair to bracket pattern painting.
		/// </summary>
		private void SaveGraphicsState(PdfRenderingGraphicsState gstate)
		{
			designer.SortAction(gstate);
		}

		private void RestoreGraphicsState(PdfRenderingGraphicsState gstate)
		{
			designer.ReplaceBuilder(gstate);
		}

		private void UpdateGraphicsState(PdfRenderingGraphicsState gstate)
		{
			designer.FormatQueue(gstate);
		}

		/// <summary>
		/// Nothing is drawn without a stroke colour space. With a pattern colour space and a set
		/// pattern, the path goes to InsertAction, then the shading or tiled cells (through
		/// pageMatrix) are painted inside a designer save/restore, with ClipDepth lowered by one
		/// before the restore. All other strokes go to designer.SortPackage.
		/// </summary>
		private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gstate, bool isText)
		{
			if (gstate.StrokeColorSpace != null)
			{
				if (gstate.StrokeColorSpace.Type == PdfColorSpaceType.PatternColorSpaceType && gstate.StrokePattern != null)
				{
					if (gstate.StrokePattern.Shading != null)
					{
						designer.SortAction(gstate);
						designer.InsertAction(path, gstate);
						designer.CloneNetwork(gstate.StrokePattern.Shading, gstate, false, true);
						gstate.ClipDepth = gstate.ClipDepth - 1;
						designer.ReplaceBuilder(gstate);
					}
					else
					{
						designer.SortAction(gstate);
						designer.InsertAction(path, gstate);
						designer.UncheckAddin(path, gstate, pageMatrix, true);
						gstate.ClipDepth--;
						designer.ReplaceBuilder(gstate);
					}
				}
				else
				{
					designer.SortPackage(path, gstate, isText);
				}
			}
		}

		/// <summary>
		/// Same structure as StrokePath. In the pattern branches the path first goes to
		/// designer.BuildBuilder, the call ClipPath also uses, so the pattern is painted within it.
		/// FillPattern is set by ProcessTilingPattern.
		/// </summary>
		private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gstate, PdfFillMode fillMode, bool isText)
		{
			if (gstate.FillColorSpace != null)
			{
				if (gstate.FillColorSpace.Type == PdfColorSpaceType.PatternColorSpaceType && gstate.FillPattern != null)
				{
					if (gstate.FillPattern.Shading != null)
					{
						designer.SortAction(gstate);
						designer.BuildBuilder(path, gstate, fillMode, isText);
						designer.CloneNetwork(gstate.FillPattern.Shading, gstate, isText, false);
						gstate.ClipDepth = gstate.ClipDepth - 1;
						designer.ReplaceBuilder(gstate);
					}
					else
					{
						designer.SortAction(gstate);
						designer.BuildBuilder(path, gstate, fillMode, isText);
						designer.UncheckAddin(path, gstate, pageMatrix, isText);
						gstate.ClipDepth = gstate.ClipDepth - 1;
						designer.ReplaceBuilder(gstate);
					}
				}
				else
				{
					designer.IncreaseFunction(path, gstate, fillMode, isText);
				}
			}
		}

		/// <summary>
		/// Fills, then strokes with the same state. For a zero line width, MiterLimit is 0 only
		/// during the stroke and is restored afterwards, so the parser's state ends unchanged.
		/// </summary>
		private void FillAndStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gstate, PdfFillMode fillMode, bool isText)
		{
			FillPath(path, gstate, fillMode, isText);
			double miterLimit = gstate.MiterLimit;
			if (gstate.LineWidth == 0)
			{
				gstate.MiterLimit = 0;
			}
			StrokePath(path, gstate, isText);
			if (gstate.LineWidth == 0)
			{
				gstate.MiterLimit = miterLimit;
			}
		}

		private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gstate, PdfFillMode fillMode, bool isText)
		{
			path.TestAssembly();
			designer.BuildBuilder(path, gstate, fillMode, isText);
		}

		private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState gstate)
		{
			designer.CloneNetwork(shading, gstate, true, false);
		}

		private void DrawImage(GraphicImage image, PdfRenderingGraphicsState gstate)
		{
			designer.SortTextFile(image, gstate);
		}

		private void PaintImage(GraphicImage image, PdfRenderingGraphicsState gstate)
		{
			designer.TestPackage(image, gstate);
		}

		/// <summary>
		/// Draws a form-like stream (form XObject, appearance, soft mask or Type 3 glyph) with a
		/// nested parser. The form matrix is combined with the CTM in a copied state, so gstate
		/// itself is not written. The BBox becomes a clip inside a designer save/restore pair,
		/// optionally wrapped in a transparency group; without a BBox array nothing is drawn.
		/// Nested forms recurse through the previousData event.
		/// </summary>
		private void ProcessContentStream(PdfCosStream stream, PdfRenderingGraphicsState gstate, bool isType3Glyph)
		{
			PdfMatrix anMatrix = new PdfMatrix(gstate.CTM);
			PdfFormXObject frm = new PdfFormXObject(stream);
			PdfMatrix matrix = frm.Matrix;
			if (matrix != null)
			{
				anMatrix.Multiply(matrix, false);
			}
			PdfRenderingGraphicsState copyGstate = new PdfRenderingGraphicsState(gstate);
			copyGstate.SelectToolbox = true;
			copyGstate.CTM = anMatrix;
			copyGstate.TestMemory = EditorTable.CloneMenu(30598);

			PdfCosArray bboxArray = stream[PdfNames.BBox] as PdfCosArray;
			if (bboxArray != null)
			{
				double[] bbox = DeploymentOptions.CloneMenu(bboxArray);
				// A BBox of exactly [32768 32768 -32768 -32768] draws nothing.
				if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
				{
					return;
				}

				if (bbox.Length >= 4)
				{
					ExtensibleGraphicPath path = new NetworkResolver(bbox);
					// On the old engine, a form with a transparency group has its BBox transformed
					// exactly once: here for a non-Normal blend or a soft mask, below otherwise.
					// Without a group, only the blend or soft-mask case is transformed.
					if (gstate.BlendMode != PdfBlendMode.Normal || gstate.GenerateRegistry != null)
					{
						if (!isNextGenEngine)
						{
							FormDictionary.SortOutline(anMatrix, bbox);
						}
					}

					PdfTransparencyGroup tg = frm.TransparencyGroup as PdfTransparencyGroup;
					if (tg != null)
					{
						if (gstate.BlendMode == PdfBlendMode.Normal && gstate.GenerateRegistry == null && !isNextGenEngine)
						{
							FormDictionary.SortOutline(anMatrix, bbox);
						}
						// The group begins before the save and ends after the restore, so it wraps
						// the whole form including its clip.
						BeginTransparencyGroup(bbox, copyGstate, tg);
					}

					SaveGraphicsState(copyGstate);
					anMatrix = copyGstate.CTM;

					ClipPath(path, copyGstate, PdfFillMode.Nonzero, false);

					// The nested parser starts from the copied state and shares the scratch path,
					// work buffer and the settings captured by RenderPage or SortPackage.
					Database cStreamer = new Database(copyGstate, globalCache, pageIndex, renderingErrors, workBuffer, this.graphicPath, layerTarget, buildDictionary, useThreads, threadCount);
					cStreamer.DeleteOutline = errorHandling;
					cStreamer.outputToken = fontSubstitution;
					cStreamer.Context = new PdfFormXObject(stream);
					cStreamer.PublishStub = decoderContext;

					parsers.Add(cStreamer);
					AttachHandlers(cStreamer);
					// Only invalid page content is caught here, by the same rule as RenderPage.
					// Other exceptions leave this method and reach the caller's catch blocks.
					try
					{
						cStreamer.ParseContent(stream.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForCriticalErrors || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							throw;
					}
					cStreamer.HandleEndParsing();

					DetachHandlers(cStreamer);
					parsers.Remove(cStreamer);

					RestoreGraphicsState(copyGstate);
					if (tg != null)
					{
						// The group is ended with the caller's original state, not the copy.
						EndTransparencyGroup(gstate, tg);
					}
				}
			}
		}

		/// <summary>
		/// With a soft mask, its BBox is opened as a mask region, the mask form is drawn into it,
		/// and HideServer closes the region. designer.ChangeFunction runs whether or not there is a
		/// mask.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState gstate)
		{
			if (gstate.GenerateRegistry != null)
			{
				double[] bbox = DeploymentOptions.CloneMenu(gstate.GenerateRegistry.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix softMaskMatrix = new PdfMatrix(gstate.CTM);
				PdfMatrix saveCtm = gstate.CTM;

				if (gstate.GenerateRegistry.Mask.Matrix != null)
				{
					softMaskMatrix.Multiply(gstate.GenerateRegistry.Mask.Matrix, false);
				}

				// On the old engine the BBox goes through the mask matrix, then pageMatrix, ending
				// in output space. On the next-gen engine the BBox stays as is, and the CTM is
				// swapped for the combined matrix only during OpenMenu.
				if (!isNextGenEngine)
				{
					//Apply soft mask matrix to bbox for rendering correction
					FormDictionary.SortOutline(softMaskMatrix, bbox);
					FormDictionary.SortOutline(pageMatrix, bbox);
				}
				else
				{
					gstate.CTM = softMaskMatrix;
				}

				designer.OpenMenu(bbox, gstate);
				gstate.CTM = saveCtm;
				// The mask content is drawn with no soft mask, Normal blend and full opacity. This
				// keeps it from being masked, blended or dimmed by the state of the object it
				// masks.
				PdfRenderingGraphicsState localGState = new PdfRenderingGraphicsState(gstate);
				localGState.GenerateRegistry = null;
				localGState.BlendMode = PdfBlendMode.Normal;
				localGState.FillAlpha = 1;
				localGState.StrokeAlpha = 1;
				// The mask's transparency group is cleared only for this call and put back
				// afterwards.
				PdfGroupXObject savedGroup = gstate.GenerateRegistry.Mask.TransparencyGroup;
				gstate.GenerateRegistry.Mask.TransparencyGroup = null;
				ProcessContentStream(gstate.GenerateRegistry.Mask.CosDictionary as PdfCosStream, localGState, false);
				gstate.GenerateRegistry.Mask.TransparencyGroup = savedGroup;

				designer.HideServer(gstate);
			}

			designer.ChangeFunction(gstate);
		}

		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState gstate)
		{
			designer.DeployTreeNode(pattern, gstate);
		}

		private void EndPattern(GraphicPattern pattern)
		{
			designer.RebuildPartition(pattern);
		}

		/// <summary>
		/// For PatternType 1, also assumed when the key is missing, the pattern cell is parsed
		/// between BeginPattern and EndPattern. The GraphicPattern is then stored as StrokePattern
		/// or FillPattern on gstate, where StrokePath and FillPath pick it up. Other pattern types
		/// are ignored.
		/// </summary>
		private void ProcessTilingPattern(PdfCosDictionary tile, PdfRenderingGraphicsState gstate, bool isStroke)
		{
			if ((int)tile.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				PdfTilingPattern tilingPattern = null;
				// PaintType defaults to 1 (coloured); any value other than 1 is treated as
				// uncoloured.
				int paintType = (int)tile.GetKeyValueAsNumber(PdfNames.PaintType, 1);

				if (paintType == 1)
				{
					//Colored (Paint Type = 1)
					tilingPattern = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					//UnColored (Paint Type = 2)
					tilingPattern = new PdfUncoloredTilingPattern(1, 1);
				}

				tilingPattern.PatternContainer = new PdfFormXObject(tile as PdfCosStream);
				GraphicPattern gp = new GraphicPattern();
				// A missing XStep or YStep becomes 0, and a missing Matrix becomes identity.
				gp.XStep = tile.GetKeyValueAsNumber(PdfNames.XStep, 0);
				gp.YStep = tile.GetKeyValueAsNumber(PdfNames.YStep, 0);

				double[] mtx = new double[] { 1, 0, 0, 1, 0, 0 };
				PdfCosArray matrixArray = tile[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					mtx = DeploymentOptions.CloneMenu(matrixArray);
				}
				gp.Matrix = new PdfMatrix(mtx[0], mtx[1], mtx[2], mtx[3], mtx[4], mtx[5]);

				// The cell is parsed in a fresh state whose CTM is only the pattern matrix, not
				// the page CTM. PdfLayerRenderTarget.AllContent replaces the page's layer target.
				PdfRenderingGraphicsState localGState = new PdfRenderingGraphicsState();
				localGState.CTM = new PdfMatrix(gp.Matrix);

				PdfCosArray bboxArray = tile[PdfNames.BBox] as PdfCosArray;
				if (bboxArray != null)
				{
					double[] bbox = DeploymentOptions.CloneMenu(bboxArray);

					// A BBox with fewer than four numbers skips the cell, but the pattern is still
					// stored on gstate below.
					if (bbox.Length >= 4)
					{
						gp.Bbox = bbox;

						BeginPattern(gp, localGState);
						Database cStreamer = new Database(localGState, globalCache, pageIndex, renderingErrors, workBuffer, this.graphicPath, PdfLayerRenderTarget.AllContent, buildDictionary, useThreads, threadCount);
						cStreamer.Context = tilingPattern.PatternContainer;
						cStreamer.PublishStub = decoderContext;
						cStreamer.DeleteOutline = errorHandling;

						AttachHandlers(cStreamer);

						cStreamer.ParseContent((tile as PdfCosStream).DecodedStream, true, true);
						DetachHandlers(cStreamer);
						EndPattern(gp);
					}
				}

				double[] clr;
				PdfPatternColorSpace colorSpace;

				if (isStroke)
				{
					clr = gstate.StrokeColor;
					gstate.StrokePattern = gp;
					colorSpace = gstate.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					clr = gstate.FillColor;
					gstate.FillPattern = gp;
					colorSpace = gstate.FillColorSpace as PdfPatternColorSpace;
				}

				// For uncoloured patterns the current colour is converted through the base space
				// named in element 1 of the pattern colour space array. Only the names mapped to
				// RGB, CMYK or gray are handled; others leave ArgbFill unset. The result is
				// opaque: RGB (255, 128, 0) gives 0xFF000000 + 0xFF0000 + 0x8000 + 0 = 0xFFFF8000.
				if (paintType == 2)
				{
					PdfColorSpace cs = null;
					PdfCosArray csArray = colorSpace.CosObject as PdfCosArray;
					if (csArray != null && csArray.Length > 1)
					{
						if (csArray[1] is PdfCosName)
						{
							string csName = (csArray[1] as PdfCosName).Value;
							if (csName == EditorTable.CloneMenu(3009))
							{
								cs = new PdfRgbColorSpace();
							}
							else if (csName == EditorTable.CloneMenu(3030))
							{
								cs = new PdfCmykColorSpace();
							}
							else if (csName == EditorTable.CloneMenu(3053))
							{
								cs = new PdfGrayColorSpace();
							}

							if (cs != null)
							{
								byte[] rgb = new byte[3];
								cs.ConvertToRgb(clr, 0, rgb, 0);
								gp.ArgbFill = unchecked((int)0xFF000000) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds a text run's outlines into graphicPath and draws them by text rendering mode. The
		/// font kind tested first is drawn by RenderType3Text instead. Each glyph uses the
		/// UncheckToolbar matrix with its translation replaced by the glyph's X, Y.
		/// </summary>
		private void RenderText(PdfRenderingGraphicsState gstate)
		{
			if (gstate.EnableGroup.InsertAction.RegisterQueue.InsertDockingPane == TeltanexProvider.timerDisposed)
			{
				RenderType3Text(gstate);
				return;
			}

			PdfMatrix textMatrix = null;
			graphicPath.EnableMethod();
			int pointIndex = 0;
			// Glyphs without VectorGlyph add nothing. pointIndex is the point count just before a
			// piece is appended; it is passed with that glyph's matrix to RegisterQueue.
			for (int i = 0; i < gstate.ClearQueue.Count; i++)
			{
				textMatrix = new PdfMatrix(gstate.UncheckToolbar);
				textMatrix.TX = gstate.ClearQueue[i].X;
				textMatrix.TY = gstate.ClearQueue[i].Y;
				if (gstate.ClearQueue[i].VectorGlyph != null)
				{
					for (int j = 0; j < gstate.ClearQueue[i].VectorGlyph.CloneMenu.Count; j++)
					{
						graphicPath.PrintPage(textMatrix.TX, textMatrix.TY);
						pointIndex = graphicPath.PointsCount;
						graphicPath.EnableNetwork(gstate.ClearQueue[i].VectorGlyph.CloneMenu[j]);
						graphicPath.RegisterQueue(textMatrix, pointIndex);
						graphicPath.TestAssembly();
					}
				}
			}
			graphicPath.InsertForm();

			// A clip collected from earlier clip-only text is applied before the first text that
			// is not clip-only, and then cleared.
			if (gstate.TextRenderingMode != PdfTextRenderingMode.Clip && gstate.DetachReference != null)
			{
				ClipPath(gstate.DetachReference, gstate, PdfFillMode.Nonzero, false);
				gstate.DetachReference = null;
			}

			// A mode with no case below draws nothing.
			switch (gstate.TextRenderingMode)
			{
				case PdfTextRenderingMode.Fill:
					FillPath(graphicPath, gstate, PdfFillMode.Nonzero, true);
					break;
				case PdfTextRenderingMode.Stroke:
					StrokePath(graphicPath, gstate, true);
					break;
				case PdfTextRenderingMode.FillAndStroke:
					FillPath(graphicPath, gstate, PdfFillMode.Nonzero, true);
					StrokePath(graphicPath, gstate, true);
					break;
				case PdfTextRenderingMode.FillAndClip:
					FillPath(graphicPath, gstate, PdfFillMode.Nonzero, true);
					ClipPath(graphicPath, gstate, PdfFillMode.Nonzero, true);
					break;
				case PdfTextRenderingMode.StrokeAndClip:
					StrokePath(graphicPath, gstate, true);
					ClipPath(graphicPath, gstate, PdfFillMode.Nonzero, true);
					break;
				case PdfTextRenderingMode.FillStrokeAndClip:
					FillPath(graphicPath, gstate, PdfFillMode.Nonzero, true);
					StrokePath(graphicPath, gstate, true);
					ClipPath(graphicPath, gstate, PdfFillMode.Nonzero, true);
					break;
				// Clip-only text is collected into DetachReference instead of drawn. The first
				// time, a new path is built from graphicPath, because graphicPath is reused by the
				// next RenderText call.
				case PdfTextRenderingMode.Clip:
					if (gstate.DetachReference != null)
					{
						gstate.DetachReference.EnableNetwork(graphicPath);
					}
					else
					{
						gstate.DetachReference = new ExtensibleGraphicPath(graphicPath);
					}
					break;
			}
		}

		/// <summary>
		/// Draws each glyph by running its glyph procedure as a form through ProcessContentStream,
		/// with the font matrix as the form Matrix.
		/// </summary>
		private void RenderType3Text(PdfRenderingGraphicsState gstate)
		{
			PdfMatrix textMatrix = null;
			ContextInvoker gf = gstate.EnableGroup.InsertAction.RegisterQueue as ContextInvoker;

			// A font without Resources gets the page Resources written into its dictionary, and
			// every glyph form then uses them.
			if (gstate.FontDictionary[PdfNames.Resources] == null)
			{
				gstate.FontDictionary[PdfNames.Resources] = pdfPage.CosDictionary[PdfNames.Resources];
			}

			// The stroke colour and colour space are set from the fill ones, so glyph strokes use
			// the text fill colour.
			PdfRenderingGraphicsState localGState = new PdfRenderingGraphicsState(gstate);
			localGState.StrokeColor = gstate.FillColor;
			localGState.StrokeColorSpace = gstate.FillColorSpace;
			double[] bboxMod = new double[3];

			for (int i = 0; i < localGState.ClearQueue.Count; i++)
			{
				textMatrix = new PdfMatrix(localGState.UncheckToolbar);
				textMatrix.TX = localGState.ClearQueue[i].X;
				textMatrix.TY = localGState.ClearQueue[i].Y;

				// The CTM is rebuilt for each glyph as the caller's CTM combined with that glyph's
				// text matrix.
				localGState.CTM.UpdateFrom(gstate.CTM);
				localGState.CTM.Multiply(textMatrix);

				PdfMatrix m = gf.IncreaseEditor;
				PdfStream cs = gf.DeleteDirectory(localGState.ClearQueue[i].GlyphIndex);
				if (cs != null)
				{
					localGState.EnableGroup.DeleteBookmark(localGState.ClearQueue[i].GlyphIndex, bboxMod);
					// A zero size from DeleteBookmark becomes 10. The form's BBox is then a square
					// of ±bboxMod[2]*10, so 10 gives [-100 -100 100 100].
					if (bboxMod[2] == 0)
					{
						bboxMod[2] = 10;
					}
					// The glyph bytes are read from position 0 into a new PdfCosStream, which also
					// carries the BBox, Matrix and Resources entries.
					cs.Position = 0L;
					byte[] csdata = new byte[cs.Length];
					cs.Read(csdata, 0, csdata.Length);
					PdfCosStream ncs = new PdfCosStream();
					ncs.Stream = csdata;
					PdfCosArray bbox = new PdfCosArray();

					bbox.Add(new PdfCosNumber(-bboxMod[2] * 10));
					bbox.Add(new PdfCosNumber(-bboxMod[2] * 10));
					bbox.Add(new PdfCosNumber(bboxMod[2] * 10));
					bbox.Add(new PdfCosNumber(bboxMod[2] * 10));

					ncs[PdfNames.BBox] = bbox;

					PdfCosArray fontMatrix = new PdfCosArray();
					fontMatrix.Add(new PdfCosNumber(m.M11));
					fontMatrix.Add(new PdfCosNumber(m.M12));
					fontMatrix.Add(new PdfCosNumber(m.M21));
					fontMatrix.Add(new PdfCosNumber(m.M22));
					fontMatrix.Add(new PdfCosNumber(m.TX));
					fontMatrix.Add(new PdfCosNumber(m.TY));
					ncs[PdfNames.Matrix] = fontMatrix;
					ncs[PdfNames.Resources] = localGState.FontDictionary[PdfNames.Resources];

					ProcessContentStream(ncs, localGState, true);
				}
			}
		}

		/// <summary>
		/// The group receives the BBox as given plus a copy taken through pageMatrix. Copying first
		/// keeps the caller's array unchanged by the in-place transform.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState gstate, PdfTransparencyGroup tg)
		{
			double[] nBbox = new double[bbox.Length];
			Array.Copy(bbox, nBbox, bbox.Length);
			FormDictionary.SortOutline(pageMatrix, nBbox);
			designer.UncheckSymbol(bbox, nBbox, gstate, tg);
		}

		private void EndTransparencyGroup(PdfRenderingGraphicsState gstate, PdfTransparencyGroup tg)
		{
			designer.GenerateComponent(gstate, tg);
		}
	}
}
