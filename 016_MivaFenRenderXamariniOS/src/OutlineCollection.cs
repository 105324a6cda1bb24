/*
 * Renders one PDF page's content and its annotations onto a VectorStream. InsertPackage builds a
 * base transform from the crop box, or the media box, and the page rotation, then ParsePage joins
 * the page's content streams and runs them through a TreeNodeLoader. The loader's events go to the
 * On* handlers, which pass paths, images, shadings and patterns to the shared output. Form
 * streams, annotation appearances, soft masks, tiling patterns and glyph programs each start a
 * nested TreeNodeLoader that is wired to the same handlers. The handlers rely on the output,
 * transform, caches and settings stored by InsertPackage and ParsePage, so those calls must come
 * first; CheckStore can stop the loaders that are registered in parsers.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Collections.Concurrent;
	using System.Linq;
	using MivaFen;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Exceptions;
	using MivaFen.Annotations;
	using MivaFen.Forms;
	using MivaFen.Rendering;
	using MivaFen.Imaging;
	using MivaFen.Rendering.Core;

	/// <summary>
	/// Renders page content and annotations to a vector output
	/// </summary>
	internal class OutlineCollection
	{
		/// <summary>
		/// Set in ParsePage: true for a viewer context or a positive RenderThreadCount, otherwise
		/// true only when the output is a PageToken; passed to every nested loader.
		/// </summary>
		bool parallelParsing;
		/// <summary>
		/// Copied from RenderThreadCount with 0 raised to 1; a negative count is kept as it is.
		/// </summary>
		int parserThreadCount;
		/// <summary>
		/// One 1 MiB buffer, allocated in the constructor and handed to every TreeNodeLoader this
		/// instance creates, including nested form and pattern loaders.
		/// </summary>
		byte[] parserBuffer;
		/// <summary>
		/// InsertPackage sets this when either of two tags is present, but ParsePage then
		/// overwrites it using only the first tag. It selects between the two transform paths in
		/// OnFormStream and OnSoftMask.
		/// </summary>
		bool nextGenEngine;
		PdfPage page;
		int sliceCount;
		List<PdfRenderingError> renderingErrors;
		PdfRenderingErrorHandling errorHandling;
		PdfMatrix baseTransform;
		VectorStream output;
		/// <summary>
		/// Loaders that are currently parsing. Each is added before ParseContent and removed after
		/// it, so CheckStore can reach nested form loaders while they run.
		/// </summary>
		List<TreeNodeLoader> parsers;
		PdfImageDecoderContext imageDecoderContext;
		PdfFontSubstitution fontSubstitution;
		/// <summary>
		/// Copied from the settings' SplitContext and shared by the page loader and all nested
		/// loaders.
		/// </summary>
		Dictionary<long, object> resourceCache;
		PdfLayerRenderTarget layerRenderTarget;
		PdfCosDictionary contentOrder;
		/// <summary>
		/// Set only by CheckStore; the content-stream loop, the annotation loop and InsertPackage
		/// check it so they return early.
		/// </summary>
		bool isStopped;

		/// <summary>
		/// Constructor
		/// </summary>
		internal OutlineCollection(PdfPage page, int sliceCount, List<PdfRenderingError> renderingErrors)
		{
			this.page = page;
			this.parsers = new List<TreeNodeLoader>();
			this.isStopped = false;
			this.nextGenEngine = false;
			this.sliceCount = sliceCount;
			this.renderingErrors = renderingErrors;
			// Allocated once per instance, so every page and nested parse reuses the same buffer.
			this.parserBuffer = new byte[1048576];
		}

		/// <summary>
		/// Slice count
		/// </summary>
		internal int DeleteOutline { get { return this.sliceCount; } }

		/// <summary>
		/// Draw page
		/// </summary>
		internal void InsertPackage(PdfTileRenderer parentRenderer, VectorStream graphics, double dpi, double renderDpi, PdfRendererSettings renderSettings, Dictionary<string, string> renderPageTags)
		{
			// A null crop box falls back to the media box; the same fallback is repeated in
			// ParsePage.
			PdfStandardRectangle visibleArea = this.page.CropBox;

			if (visibleArea == null)
				visibleArea = this.page.MediaBox;

			// The rectangle goes through a BoundingBox and is rebuilt from its X1..Y2 corners, so
			// the transform below uses those values.
			BoundingBox devicePageRectangle = new BoundingBox(visibleArea.LLX, visibleArea.LLY, visibleArea.URX, visibleArea.URY);

			visibleArea = new PdfStandardRectangle(devicePageRectangle.X1, devicePageRectangle.Y1, devicePageRectangle.X2, devicePageRectangle.Y2);

			// Setup base transform from pdf user space to device space
			this.baseTransform = new PdfMatrix();

			// Both scales stay at 1, so the base transform applies no resolution scaling; dpi and
			// renderDpi are only forwarded to ParsePage.
			double xScale = 1d;
			double yScale = 1d;

			// The translation moves the crop box's upper-left corner to the origin. For a box
			// (0,0,612,792) it is (0,-792); the y scale of -1 and the page rotation are then
			// combined into the same matrix.
			this.baseTransform.Translate(-visibleArea.LLX, -visibleArea.URY);
			this.baseTransform.Multiply(PdfMatrix.ScaledMatrix(xScale, -yScale), true);
			this.baseTransform.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

			// Either tag turns on the next-gen path; the tag values are looked up through
			// DriveStack.CloseMemory.
			if (renderPageTags.ContainsKey(DriveStack.CloseMemory(3463)) || renderPageTags.ContainsKey(DriveStack.CloseMemory(30219)))
			{
				this.nextGenEngine = true;

				if (renderSettings.RenderingSurface != null)
				{
					// Keeps the surface width and height but moves its origin to (0,0).
					renderSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0,
																						 0,
																						 renderSettings.RenderingSurface.BaseSurface.Bounds.Width,
																						 renderSettings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				// With a parent renderer, its matrix replaces the base transform built above in
				// full.
				if (parentRenderer != null)
					this.baseTransform = parentRenderer.GraphicRenderer.GetRenderingMatrix(visibleArea.LLX, visibleArea.LLY, visibleArea.URX, visibleArea.URY, this.page.Rotation);
			}

			// A stop that arrives before drawing skips parsing. Output is assigned only here, so
			// no handler may fire before this point.
			if (!this.isStopped)
			{
				this.output = graphics;
				this.ParsePage(graphics, dpi, renderDpi, renderSettings, renderPageTags);
			}
		}

		/// <summary>
		/// Terminate rendering
		/// </summary>
		internal void CheckStore()
		{
			// The flag is raised before the loaders are stopped, so the loops in ParsePage exit at
			// their next check.
			this.isStopped = true;

			int i = 0;

			while (i < this.parsers.Count)
			{
				this.parsers[i].Stop();
				++i;
			}
		}
		#region Setup and cleanup
		/// <summary>
		/// Parse page content and draw annotations
		/// </summary>
		private void ParsePage(VectorStream output, double dpi, double resolution, PdfRendererSettings renderSettings, Dictionary<string, string> renderPageTags)
		{
			// Setup caches
			this.layerRenderTarget = renderSettings.LayerRenderTarget;
			// These settings are kept in fields because OnFormStream and OnPattern build nested
			// loaders from them.
			this.contentOrder = renderSettings.OrderProcess;
			this.fontSubstitution = renderSettings.FontSubstitution;
			this.resourceCache = renderSettings.SplitContext;

			// Overwrites the value from InsertPackage, so the second tag alone no longer enables
			// the next-gen path here.
			this.nextGenEngine = renderPageTags.ContainsKey(DriveStack.CloseMemory(3463));
			this.errorHandling = renderSettings.ErrorHandling;

			// Unlike InsertPackage, this rectangle is used as it is, without the BoundingBox
			// rebuild.
			PdfStandardRectangle visibleArea = this.page.CropBox;

			if (visibleArea == null)
				visibleArea = this.page.MediaBox;

			// Each decoder flag is true only when its tag is present in renderPageTags.
			this.imageDecoderContext = new PdfImageDecoderContext();
			this.imageDecoderContext.DecodeForRendering = renderPageTags.ContainsKey(DriveStack.CloseMemory(30244));
			this.imageDecoderContext.DecodeForNextGenEngine = renderPageTags.ContainsKey(DriveStack.CloseMemory(3463));
			this.imageDecoderContext.DecodeForNextGenNativeEngine = renderPageTags.ContainsKey(DriveStack.CloseMemory(30277));
			this.imageDecoderContext.DecodeToBgra = renderPageTags.ContainsKey(DriveStack.CloseMemory(30314));
			this.imageDecoderContext.AlignStrideTo4Bytes = renderPageTags.ContainsKey(DriveStack.CloseMemory(30339));
			this.imageDecoderContext.Force32BitImages = renderPageTags.ContainsKey(DriveStack.CloseMemory(30378));

			// Render page content
			PdfCosArray contents = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			// Stays null when Contents is neither an array nor a stream, so page content is
			// skipped but annotations are still drawn.
			PdfStream decodedStream = null;

			if (contents != null)
			{
				// An array of content streams is joined into one buffer wrapped in q ... Q, with a
				// space after each stream so the tokens of adjacent streams stay apart.
				decodedStream = new PdfBlockStream();
				decodedStream.WriteByte((byte)113); // 'q' operator with EOL
				decodedStream.WriteByte(10); // EOL

				int i = 0;

				while (i < contents.Length)
				{
					// A stop is honoured between streams; returning here skips annotations as
					// well.
					if (this.isStopped)
						return;

					// Array entries that are not streams are skipped silently.
					PdfCosStream contentStream = contents[i] as PdfCosStream;

					if (contentStream != null)
					{
						contentStream.DecodedStream.WriteTo(decodedStream);
						decodedStream.WriteByte(32); // space
					}

					++i;
				}

				decodedStream.WriteByte((byte)81); // 'Q' operator with EOL
				decodedStream.WriteByte(10); // EOL

				PdfPageRenderer.CloneDatabase(decodedStream, visibleArea);
			}
			else
			{
				// A single content stream is used directly, with no q/Q wrapping and only an EOL
				// appended.
				PdfCosStream decodedStream2 = this.page.CosDictionary[PdfNames.Contents] as PdfCosStream;

				if (decodedStream2 != null)
				{
					decodedStream = decodedStream2.DecodedStream;
					decodedStream.WriteByte(10); // system EOL
					PdfPageRenderer.CloneDatabase(decodedStream, visibleArea);
				}
			}

			if (this.isStopped)
				return;

			// Example: outside a viewer with RenderThreadCount 0 and an output that is not a
			// PageToken, parsing is sequential and the thread count below becomes 1.
			if (!renderSettings.IsViewerContext && renderSettings.RenderThreadCount <= 0)
				this.parallelParsing = output is PageToken;
			else
				this.parallelParsing = true;

			this.parserThreadCount = renderSettings.RenderThreadCount;

			if (this.parserThreadCount == 0)
				this.parserThreadCount = 1;

			try
			{
				// The loader is created even when there is no content, because the annotation loop
				// uses it for optional-content checks.
				TreeNodeLoader cacheBuilder = new TreeNodeLoader(this.resourceCache, this.sliceCount, this.renderingErrors, this.parserBuffer, renderSettings.LayerRenderTarget, renderSettings.OrderProcess, this.parallelParsing, this.parserThreadCount);

				if (decodedStream != null)
				{
					// Reset position
					decodedStream.Position = 0;

					cacheBuilder.syncObjectCache = this.fontSubstitution;

					cacheBuilder.ChangeMenu = this.imageDecoderContext;
					cacheBuilder.Context = this.page;

					cacheBuilder.SortMemory = this.errorHandling;

					// Registered before subscribing and parsing so CheckStore can stop it; it is
					// unsubscribed and removed once parsing returns.
					this.parsers.Add(cacheBuilder);
					this.SubscribeEvents(cacheBuilder);

					cacheBuilder.ParseContent(decodedStream, true, true);
					this.UnsubscribeEvents(cacheBuilder);

					this.parsers.Remove(cacheBuilder);
				}

				// Force rendering of all annotations and form fields
				bool renderText = renderSettings.RenderText;
				bool renderImages = renderSettings.RenderImages;
				bool renderGraphics = renderSettings.RenderGraphics;

				renderSettings.RenderText = true;
				renderSettings.RenderImages = true;
				renderSettings.RenderGraphics = true;

				int annotationIndex = 0;

				try
				{
				while (annotationIndex < this.page.Annotations.Count)
				{
					if (this.isStopped)
						return;

					bool renderAnnotation = true;

					// An annotation with an OC dictionary is drawn only if the loader reports that
					// optional content as visible for the layer target.
					PdfCosDictionary annotOC = this.page.Annotations[annotationIndex].CosDictionary[PdfNames.OC] as PdfCosDictionary;

					// Skip Annotation if it's OC content is OFF.
					if (annotOC != null)
						renderAnnotation = cacheBuilder.PublishEmulator(annotOC, renderSettings.LayerRenderTarget);

					if (renderAnnotation)
					{
						bool drawAnnotation;

						// Widgets depend on their own visibility and RenderFormFields; other
						// annotations depend on RenderAnnotations and their Hidden and Invisible
						// flags.
						if (this.page.Annotations[annotationIndex].Type == PdfAnnotationType.Widget)
						{
							drawAnnotation = (this.page.Annotations[annotationIndex] as PdfFieldWidget).Visibility != PdfFieldWidgetVisibility.Hidden && renderSettings.RenderFormFields;
						}
						else
						{
							drawAnnotation = renderSettings.RenderAnnotations && !this.page.Annotations[annotationIndex].Hidden && !this.page.Annotations[annotationIndex].Invisible;
						}

						if (drawAnnotation)
							this.DrawAnnotation(this.page.Annotations[annotationIndex]);
					}

					++annotationIndex;
				}
				}
				finally
				{
				renderSettings.RenderText = renderText;
				renderSettings.RenderImages = renderImages;
				renderSettings.RenderGraphics = renderGraphics;
				}
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is rethrown only in these two modes; otherwise it is
				// swallowed without being recorded. The specific catches must stay above the
				// general one.
				if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.IgnoreUnsupportedPageContent || renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (PdfInvalidDataException)
			{
				// Invalid data is rethrown only when every error must throw; otherwise it is
				// dropped without a record.
				if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (Exception ex)
			{
				// Any other exception is rethrown in throw-all mode; otherwise it is added to
				// renderingErrors as a GenericError that carries the page tags.
				if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				PdfRenderingError error = new PdfRenderingError(renderPageTags, PdfRenderingErrorType.GenericError, ex.Message);

				this.renderingErrors.Add(error);
			}
		}

		/// <summary>
		/// Draw annotation visual
		/// </summary>
		private void DrawAnnotation(PdfAnnotation annotation)
		{
			// Check for embedded appearance stream
			PdfCosStream appearance = null;

			// A check box takes its checked or unchecked normal appearance from its current state.
			PdfCheckWidget checkBox = annotation as PdfCheckWidget;

			if (checkBox != null)
			{
				PdfAnnotationAppearance currentAppearance = checkBox.Checked ? checkBox.CheckedStateNormalAppearance : checkBox.UncheckedStateNormalAppearance;

				if (currentAppearance != null)
					appearance = currentAppearance.CosDictionary as PdfCosStream;
			}
			else
			{
				if (annotation.NormalAppearance != null)
					appearance = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}

			// Only annotations that are not check boxes get a generated appearance, and only when
			// their visual rectangle has a positive width and height.
			if (appearance == null && checkBox == null)
			{
				if (annotation.VisualRectangle != null)
				{
					PdfVisualRectangle visualRect = annotation.VisualRectangle;

					if (visualRect.Width > 0 && visualRect.Height > 0)
					{
						annotation.CreateAppearance(true);

						if (annotation.NormalAppearance != null)
							appearance = annotation.NormalAppearance.CosDictionary as PdfCosStream;
					}
				}
			}

			if (appearance != null)
			{
				// Without a Rect array the annotation is not drawn.
				PdfCosArray aabb = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

				if (aabb != null)
				{
					double aabbLLX = aabb.GetElementAsNumber(0);
					double aabbLLY = aabb.GetElementAsNumber(1);
					double aabbURX = aabb.GetElementAsNumber(2);
					double aabbURY = aabb.GetElementAsNumber(3);

					// The Rect corners are sorted, so (300,250,100,200) becomes (100,200,300,250).
					if (aabbURX < aabbLLX)
					{
						double temp = aabbURX;
						aabbURX = aabbLLX;
						aabbLLX = temp;
					}

					if (aabbURY < aabbLLY)
					{
						double temp = aabbURY;
						aabbURY = aabbLLY;
						aabbLLY = temp;
					}

					double aabbWidth = aabbURX - aabbLLX;
					double aabbHeight = aabbURY - aabbLLY;

					PdfCosArray bbox = appearance[PdfNames.BBox] as PdfCosArray;

					// Nothing is drawn for a missing BBox, a zero-size Rect, or a Rect whose side
					// is 65535 or more.
					if (bbox != null && aabbWidth != 0 && aabbHeight != 0 && aabbWidth < 65535 && aabbHeight < 65535)
					{
						// The BBox corners are sorted the same way as the Rect.
						double[] bboxArray = new double[] { bbox.GetElementAsNumber(0), bbox.GetElementAsNumber(1), bbox.GetElementAsNumber(2), bbox.GetElementAsNumber(3) };

						if (bboxArray[2] < bboxArray[0])
						{
							double temp = bboxArray[2];
							bboxArray[2] = bboxArray[0];
							bboxArray[0] = temp;
						}

						if (bboxArray[3] < bboxArray[1])
						{
							double temp = bboxArray[3];
							bboxArray[3] = bboxArray[1];
							bboxArray[1] = temp;
						}

						PdfCosArray matrixArray = appearance[PdfNames.Matrix] as PdfCosArray;
						// Without a Matrix entry the identity matrix is used.
						PdfMatrix matrix = matrixArray != null ? FormEventArgs.RegisterAssistant(matrixArray) : new PdfMatrix();

						FormEventArgs.NavigateFile(matrix, bboxArray);

						// The scales map the BBox onto the Rect, using the BBox values as they
						// stand after NavigateFile. Example: Rect (100,200,300,250) and BBox
						// (10,5,110,30) give scaleX 200/100=2, scaleY 50/25=2, tx 100-20=80 and ty
						// 200-10=190. A zero-width BBox gives scale 0, which avoids a division by
						// zero.
						double scaleX = bboxArray[2] == bboxArray[0] ? 0 : aabbWidth / (bboxArray[2] - bboxArray[0]);
						double scaleY = bboxArray[3] == bboxArray[1] ? 0 : aabbHeight / (bboxArray[3] - bboxArray[1]);
						double tx = aabbLLX - bboxArray[0] * scaleX;
						double ty = aabbLLY - bboxArray[1] * scaleY;

						PdfRenderingGraphicsState state = new PdfRenderingGraphicsState();

						// A fresh state holds only this CTM, so the appearance does not inherit
						// the page's graphics state.
						state.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, tx, ty);

						this.OnFormStream(appearance, state, false);
					}
				}
			}
		}
		#endregion

		#region Event subscribe
		/// <summary>
		/// Subsctibe renderer events
		/// </summary>
		private void SubscribeEvents(TreeNodeLoader renderer)
		{
			// Every event is mapped to a handler on this instance; UnsubscribeEvents must mirror
			// this list exactly, or the handlers stay attached to the loader.
			renderer.sessionHandle += this.OnBegin;
			renderer.syncObjectDisposed += this.OnEnd;
			renderer.lastId += this.OnSaveState;
			renderer.outputSet += this.OnStroke;
			renderer.namesHeader += this.OnFill;
			renderer.fontInitialized += this.OnFillStroke;
			renderer.parentKeywords += this.OnEndPath;
			renderer.cancelMap += this.OnPaintShading;
			renderer.lastWindow += this.OnSoftMask;
			renderer.propStoreHeader += this.OnImage;
			renderer.namesHandle += this.OnImageMask;
			renderer.propStoreCache += this.OnFormStream;
			renderer.activeOutput += this.OnPattern;
			renderer.windowEnabled += this.OnText;
		}

		/// <summary>
		/// Unsubscribe renderer events
		/// </summary>
		private void UnsubscribeEvents(TreeNodeLoader renderer)
		{
			renderer.sessionHandle -= this.OnBegin;
			renderer.syncObjectDisposed -= this.OnEnd;
			renderer.lastId -= this.OnSaveState;
			renderer.outputSet -= this.OnStroke;
			renderer.namesHeader -= this.OnFill;
			renderer.fontInitialized -= this.OnFillStroke;
			renderer.parentKeywords -= this.OnEndPath;
			renderer.cancelMap -= this.OnPaintShading;
			renderer.lastWindow -= this.OnSoftMask;
			renderer.propStoreHeader -= this.OnImage;
			renderer.namesHandle -= this.OnImageMask;
			renderer.propStoreCache -= this.OnFormStream;
			renderer.activeOutput -= this.OnPattern;
			renderer.windowEnabled -= this.OnText;
		}
		#endregion

		#region Draw page handlers

		/// <summary>
		/// Graphics renderer begin event
		/// </summary>
		private void OnBegin(PdfRenderingGraphicsState state)
		{
			// Paired with OnEnd; OnFormStream calls both around each form's content.
			this.output.ReplaceProcess(state);
		}

		/// <summary>
		/// Graphics renderer end event
		/// </summary>
		private void OnEnd(PdfRenderingGraphicsState state)
		{
			this.output.DisableReference(state);
		}

		/// <summary>
		/// Graphics renderer save state event
		/// </summary>
		private void OnSaveState(PdfRenderingGraphicsState state)
		{
			this.output.AllocateSymbol(state);
		}

		/// <summary>
		/// Graphics renderer stroke event
		/// </summary>
		private void OnStroke(GraphicPath path, PdfRenderingGraphicsState state, bool stroke)
		{
			// Handle pattern color space stroking here
			if (state.StrokeColorSpace != null)
			{
				// A pattern stroke is bracketed by ReplaceProcess and DisableReference, and
				// ClipDepth is lowered by one before the bracket closes. A null stroke colour
				// space draws nothing.
				if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (state.StrokePattern != null)
					{
						if (state.StrokePattern.Shading != null)
						{
							// Shading pattern
							this.output.ReplaceProcess(state);
							// Shading patterns go to JoinControl; tiling patterns go to
							// InsertPackage together with the base transform.
							this.output.DisposeSelection(path, state);
							this.output.JoinControl(state.StrokePattern.Shading, state, false, true);
							state.ClipDepth--;
							this.output.DisableReference(state);
						}
						else
						{
							// Tiled pattern
							this.output.ReplaceProcess(state);
							this.output.DisposeSelection(path, state);
							this.output.InsertPackage(path, state, this.baseTransform, true);
							state.ClipDepth--;
							this.output.DisableReference(state);
						}

						return;
					}
				}

				// A pattern colour space without a pattern object falls through to an ordinary
				// stroke.
				this.output.CloneDatabase(path, state, stroke);
			}
		}

		/// <summary>
		/// Graphics renderer fill event
		/// </summary>
		private void OnFill(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isEvenOdd)
		{
			// Handle pattern color space filling here
			if (state.FillColorSpace != null)
			{
				// Follows the same bracket as OnStroke, but uses RegisterView with the fill mode,
				// and a tiling pattern receives isEvenOdd instead of true.
				if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (state.FillPattern != null)
					{
						if (state.FillPattern.Shading != null)
						{
							// Shading pattern
							this.output.ReplaceProcess(state);
							this.output.RegisterView(path, state, fillMode, isEvenOdd);
							this.output.JoinControl(state.FillPattern.Shading, state, isEvenOdd, false);
							state.ClipDepth--;
							this.output.DisableReference(state);
						}
						else
						{
							// Tiled pattern
							this.output.ReplaceProcess(state);
							this.output.RegisterView(path, state, fillMode, isEvenOdd);
							this.output.InsertPackage(path, state, this.baseTransform, isEvenOdd);
							state.ClipDepth--;
							this.output.DisableReference(state);
						}

						return;
					}
				}

				// A null fill colour space draws nothing.
				this.output.AllocateActivity(path, state, fillMode, isEvenOdd);
			}
		}

		/// <summary>
		/// Graphics renderer fill and stroke event
		/// </summary>
		private void OnFillStroke(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isEvenOdd)
		{
			// The fill runs first, so the stroke is painted on top of it.
			this.OnFill(path, state, fillMode, isEvenOdd);

			// Avoid strike-thru on chars rendering using Fill/Stroke operator
			double currentMiterLimit = state.MiterLimit;

			// A zero line width sets MiterLimit to 0 only for the stroke; the saved value is
			// restored afterwards.
			if (state.LineWidth == 0)
				state.MiterLimit = 0;

			this.OnStroke(path, state, isEvenOdd);

			if (state.LineWidth == 0)
				state.MiterLimit = currentMiterLimit;
		}

		/// <summary>
		/// Graphics renderer end path event
		/// </summary>
		private void OnEndPath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isEvenOdd)
		{
			// OnFormStream uses this to register a form's BBox clip, and OnText uses it for text
			// clip paths.
			path.ClearSolution();
			this.output.RegisterView(path, state, fillMode, isEvenOdd);
		}

		/// <summary>
		/// Graphics renderer paint shading event
		/// </summary>
		private void OnPaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			this.output.JoinControl(shading, state, true, false);
		}

		/// <summary>
		/// Graphics renderer image event
		/// </summary>
		private void OnImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.output.ClearSolution(image, state);
		}

		/// <summary>
		/// Graphics renderer image mask event
		/// </summary>
		private void OnImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.output.DisableClient(image, state);
		}

		/// <summary>
		/// Graphics renderer stream event
		/// </summary>
		private void OnFormStream(PdfCosStream streamObject, PdfRenderingGraphicsState state, bool isText)
		{
			// A copy is taken so multiplying in the form matrix does not change the caller's CTM.
			PdfMatrix transform = new PdfMatrix(state.CTM);

			PdfFormXObject form = new PdfFormXObject(streamObject);

			PdfMatrix m = form.Matrix;

			if (m != null)
				transform.Multiply(m, false);

			// The form gets its own copy of the state, so changes made while parsing the form stay
			// out of the caller's state.
			PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(state);

			formState.ConnectDirectory = true;
			formState.CTM = transform;

			formState.ReduceAssembly = DriveStack.CloseMemory(30411);

			PdfCosArray bboxArray = streamObject[PdfNames.BBox] as PdfCosArray;

			if (bboxArray != null)
			{
				double[] bbox = AssemblyDictionary.CloseMemory(bboxArray);

				// This exact inverted box makes the form draw nothing; a shorter array would fail
				// on these reads before the length check.
				if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
				{
					return;
				}
				else if (bbox.Length >= 4)
				{
					// The clip rectangle is built from the BBox in form space and is registered
					// after OnBegin.
					GraphicPath clip = CreateBoxPath(bbox);

					// Flush before applying form matrix and save current matrix
					if (state.BlendMode != PdfBlendMode.Normal || state.QuoteContext != null)
						if (!this.nextGenEngine)
							FormEventArgs.NavigateFile(transform, bbox);

					PdfTransparencyGroup transparencyGroup = form.TransparencyGroup as PdfTransparencyGroup;

					if (transparencyGroup != null)
					{
						if (state.BlendMode == PdfBlendMode.Normal && state.QuoteContext == null && !this.nextGenEngine)
							FormEventArgs.NavigateFile(transform, bbox);

						// The group starts before OnBegin and ends after OnEnd, so it encloses the
						// whole form bracket.
						this.OnTransparencyGroupStart(bbox, formState, transparencyGroup);
					}

					this.OnBegin(formState);

					// Save new transform
					transform = formState.CTM;

					// Handle clip
					this.OnEndPath(clip, formState, PdfFillMode.Winding, false);

					// Render form content stream
					TreeNodeLoader formRenderer = new TreeNodeLoader(formState, this.resourceCache, this.sliceCount, this.renderingErrors, this.parserBuffer, this.layerRenderTarget, this.contentOrder, this.parallelParsing, this.parserThreadCount);

					formRenderer.SortMemory = this.errorHandling;
					formRenderer.syncObjectCache = this.fontSubstitution;

					formRenderer.Context = new PdfFormXObject(streamObject);
					formRenderer.ChangeMenu = this.imageDecoderContext;

					this.parsers.Add(formRenderer);
					this.SubscribeEvents(formRenderer);

					try
					{
						// Only invalid page content is caught here; any other exception leaves
						// this method and reaches ParsePage's catch blocks.
						formRenderer.ParseContent(streamObject.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						if (this.errorHandling == PdfRenderingErrorHandling.IgnoreUnsupportedPageContent || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							throw;
					}

					// Must call it here!
					formRenderer.HandleEndParsing();

					this.UnsubscribeEvents(formRenderer);

					this.parsers.Remove(formRenderer);

					// Restore state
					this.OnEnd(formState);

					// The group ends with the caller's state, not the form's copy.
					if (transparencyGroup != null)
						this.OnTransparencyGroupEnd(state, transparencyGroup);
				}
			}
		}

		/// <summary>
		/// Graphics renderer soft mask event
		/// </summary>
		private void OnSoftMask(PdfRenderingGraphicsState state)
		{
			// Without a soft mask only BatchBuildFile runs.
			if (state.QuoteContext != null)
			{
				// Get mask bounding box
				double[] maskBbox = AssemblyDictionary.CloseMemory(state.QuoteContext.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

				// Calculate soft mask group transform
				PdfMatrix maskTransform = new PdfMatrix(state.CTM);
				// The original CTM is kept so it can be restored after the next-gen branch
				// replaces it.
				PdfMatrix savedCTM = state.CTM;

				if (state.QuoteContext.Mask.Matrix != null)
					maskTransform.Multiply(state.QuoteContext.Mask.Matrix, false);

				// Flush before applying mask matrix
				if (!this.nextGenEngine)
				{
					// The classic engine passes the mask BBox through the mask transform and then
					// the base transform; the next-gen engine sets the CTM instead.
					FormEventArgs.NavigateFile(maskTransform, maskBbox);
					FormEventArgs.NavigateFile(this.baseTransform, maskBbox);
				}
				else
				{
					state.CTM = maskTransform;
				}

				// Draw mask transparency group content
				this.output.CheckStore(maskBbox, state);

				// Restore state
				state.CTM = savedCTM;

				// The mask is drawn from a copy without a soft mask, with Normal blending and full
				// alpha, so its own content is not masked or faded.
				PdfRenderingGraphicsState maskState = new PdfRenderingGraphicsState(state);

				maskState.QuoteContext = null;

				// Reset alpha channels and blend mode to draw mask
				maskState.BlendMode = PdfBlendMode.Normal;
				maskState.FillAlpha = 1;
				maskState.StrokeAlpha = 1;

				// Store transparency group and forcedly draw it as classic form to get current alpha mask for next sohw command
				PdfGroupXObject maskGroup = state.QuoteContext.Mask.TransparencyGroup;

				// Clearing the group makes OnFormStream skip the transparency-group calls; the
				// group is put back right after.
				state.QuoteContext.Mask.TransparencyGroup = null;

				this.OnFormStream(state.QuoteContext.Mask.CosDictionary as PdfCosStream, maskState, false);

				state.QuoteContext.Mask.TransparencyGroup = maskGroup;

				// Send painted content to next soft mask repository
				this.output.OpenQueue(state);
			}

			// Flush before showing content
			this.output.BatchBuildFile(state);
		}

		/// <summary>
		/// Builds a five-item path from bbox[0..3]: command 1 at (x1,y1), three command-2 items at
		/// (x2,y1), (x2,y2) and (x1,y2), then a command-6 item with no points. For [0,0,10,20] the
		/// corners are (0,0), (10,0), (10,20) and (0,20).
		/// </summary>
		private GraphicPath CreateBoxPath(double[] bbox)
		{
			GraphicPathItem i0 = new GraphicPathItem();

			i0.ItemCommand = 1;
			i0.Points = new double[] { bbox[0], bbox[1] };

			GraphicPath clipPath = new GraphicPath(i0);

			GraphicPathItem i1 = new GraphicPathItem();

			i1.ItemCommand = 2;
			i1.Points = new double[] { bbox[2], bbox[1] };

			clipPath.RegisterView(i1);

			GraphicPathItem i2 = new GraphicPathItem();

			i2.ItemCommand = 2;
			i2.Points = new double[] { bbox[2], bbox[3] };

			clipPath.RegisterView(i2);

			GraphicPathItem i3 = new GraphicPathItem();

			i3.ItemCommand = 2;
			i3.Points = new double[] { bbox[0], bbox[3] };

			clipPath.RegisterView(i3);

			GraphicPathItem i4 = new GraphicPathItem();

			i4.ItemCommand = 6;
			i4.Points = new double[] { };

			clipPath.RegisterView(i4);

			return clipPath;
		}

		/// <summary>
		/// Graphics renderer tiling color start event
		/// </summary>
		private void OnTilingColorStart(GraphicPattern graphicPattern, PdfRenderingGraphicsState state)
		{
			// Paired with OnTilingColorEnd around the pattern's content parse in OnPattern.
			this.output.AttachLine(graphicPattern, state);
		}

		/// <summary>
		/// Graphics renderer tiling color end event
		/// </summary>
		private void OnTilingColorEnd(GraphicPattern graphicPattern)
		{
			this.output.DeleteOutline(graphicPattern);
		}

		/// <summary>
		/// Graphics renderer pattern event
		/// </summary>
		private void OnPattern(PdfCosDictionary pattern, PdfRenderingGraphicsState state, bool isText)
		{
			// Tiling pattern
			if ((int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				// Only PatternType 1, or a missing type, is handled; every other type leaves the
				// state unchanged.
				PdfTilingPattern tilingPattern = null;

				// PaintType 1 or missing gives a coloured pattern; any other value gives an
				// uncoloured one.
				int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);

				if (paintType == 1)
					tilingPattern = new PdfColoredTilingPattern(1, 1);
				else
					tilingPattern = new PdfUncoloredTilingPattern(1, 1);

				tilingPattern.PatternContainer = new PdfFormXObject(pattern as PdfCosStream);

				GraphicPattern graphicPattern = new GraphicPattern();

				// Pattern spacing (PDF 1.2.)
				graphicPattern.XStep = pattern.GetKeyValueAsNumber(PdfNames.XStep, 0);
				graphicPattern.YStep = pattern.GetKeyValueAsNumber(PdfNames.YStep, 0);

				// Save matrix
				double[] matrixArray = new double[] { 1, 0, 0, 1, 0, 0 };

				// Without a Matrix entry the identity is used.
				PdfCosArray matrix = pattern[PdfNames.Matrix] as PdfCosArray;

				if (matrix != null)
					matrixArray = AssemblyDictionary.CloseMemory(matrix);

				graphicPattern.Matrix = new PdfMatrix(matrixArray[0], matrixArray[1], matrixArray[2], matrixArray[3], matrixArray[4], matrixArray[5]);

				// Save current graphics state
				PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();

				// The pattern state starts from the pattern matrix alone, not from the current
				// CTM.
				patternState.CTM = new PdfMatrix(graphicPattern.Matrix);

				PdfCosArray bboxArray = pattern[PdfNames.BBox] as PdfCosArray;

				if (bboxArray != null)
				{
					// Get pattern visible area
					double[] bbox = AssemblyDictionary.CloseMemory(bboxArray);

					if (bbox.Length >= 4)
					{
						// Pattern visible area
						graphicPattern.Bbox = bbox;

						this.OnTilingColorStart(graphicPattern, patternState);

						// Render pattern content
						TreeNodeLoader patternRenderer = new TreeNodeLoader(patternState, this.resourceCache, this.sliceCount, this.renderingErrors, this.parserBuffer, PdfLayerRenderTarget.AllContent, this.contentOrder, this.parallelParsing, this.parserThreadCount);

						patternRenderer.Context = tilingPattern.PatternContainer;
						patternRenderer.ChangeMenu = this.imageDecoderContext;

						patternRenderer.SortMemory = this.errorHandling;
						this.SubscribeEvents(patternRenderer);

						patternRenderer.ParseContent((pattern as PdfCosStream).DecodedStream, true, true);
						this.UnsubscribeEvents(patternRenderer);

						this.OnTilingColorEnd(graphicPattern);
					}
				}

				double[] colorComponents;

				PdfPatternColorSpace patternColorSpace;

				// Text patterns are stored in the stroke slot and other patterns in the fill slot;
				// this happens even when the BBox is missing and no content was parsed.
				if (isText)
				{
					colorComponents = state.StrokeColor;
					state.StrokePattern = graphicPattern;
					patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					colorComponents = state.FillColor;
					state.FillPattern = graphicPattern;
					patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
				}

				// 1.2 Set up base color values for uncolored pattern. 
				if (paintType == 2)
				{
					PdfColorSpace colorSpace = null;

					PdfCosArray csCosArray = patternColorSpace.CosObject as PdfCosArray;

					if (csCosArray != null)
						if (csCosArray.Length > 1)
							if (csCosArray[1] is PdfCosName)
							{
								string colorSpaceName = (csCosArray[1] as PdfCosName).Value;

								if (colorSpaceName == DriveStack.CloseMemory(2875))
									colorSpace = new PdfRgbColorSpace();
								else if (colorSpaceName == DriveStack.CloseMemory(2896))
									colorSpace = new PdfCmykColorSpace();
								else if (colorSpaceName == DriveStack.CloseMemory(2919))
									colorSpace = new PdfGrayColorSpace();
							}

					if (colorSpace != null)
					{
						byte[] colorsRgbBytes = new byte[3];

						colorSpace.ConvertToRgb(colorComponents, 0, colorsRgbBytes, 0);

						// unchecked is needed because 0xFF000000 exceeds int. Example: RGB bytes
						// (255,128,0) give 0xFF000000+0xFF0000+0x8000+0 = 0xFFFF8000, which is
						// opaque.
						graphicPattern.ArgbFill = unchecked((int)0xFF000000 + ((int)colorsRgbBytes[0] << 16) + ((int)colorsRgbBytes[1] << 8) + (int)colorsRgbBytes[2]);
					}
				}
			}

		}

		/// <summary>
		/// Graphics renderer text event.
		/// </summary>
		private void OnText(PdfRenderingGraphicsState state)
		{
			// Glyphs whose font matches IconFactory.rootCaption are drawn as glyph programs; all
			// others are merged into one path.
			if (state.ResolveNetwork.DetachActivity.AllocateSymbol.QuoteDevice == IconFactory.rootCaption)
			{
				this.DrawFontProgramGlyphs(state);
			}
			else
			{
				// Calculate glyphs matrix and render them into path
				PdfMatrix glyphMatrix = null;
				GraphicPath glyphPath = new GraphicPath();

				for (int i = 0; i < state.DetachIcon.Count; i++)
				{
					// Each glyph uses the text matrix with its translation replaced by the glyph's
					// own position.
					glyphMatrix = new PdfMatrix(state.ReplaceEmulator);

					glyphMatrix.TX = state.DetachIcon[i].X;
					glyphMatrix.TY = state.DetachIcon[i].Y;

					if (state.DetachIcon[i].VectorGlyph != null)
					{
						for (int g = 0; g < state.DetachIcon[i].VectorGlyph.CloseMemory.Count; g++)
						{
							GraphicPath renderedGlyph = new GraphicPath(state.DetachIcon[i].VectorGlyph.CloseMemory[g]);
							renderedGlyph.ProcessProject(glyphMatrix);
							renderedGlyph.JoinControl(glyphMatrix.TX, glyphMatrix.TY);
							renderedGlyph.ClearSolution();

							glyphPath.AllocateActivity(renderedGlyph);
						}
					}
				}

				glyphPath.DisposeSelection();

				// A clip path gathered by earlier clip-mode text is applied and cleared before any
				// text in a non-clip mode is drawn.
				if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
				{
					if (state.ViewFile != null)
					{
						this.OnEndPath(state.ViewFile, state, PdfFillMode.Winding, false);
						state.ViewFile = null;
					}
				}

				// Any mode not listed draws nothing, but the pending clip path is still flushed
				// above.
				switch (state.TextRenderingMode)
				{
					case PdfTextRenderingMode.Fill:
						this.OnFill(glyphPath, state, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.Stroke:
						this.OnStroke(glyphPath, state, true);
						break;
					case PdfTextRenderingMode.FillStroke:
						this.OnFill(glyphPath, state, PdfFillMode.Winding, true);
						this.OnStroke(glyphPath, state, true);
						break;
					case PdfTextRenderingMode.FillClip:
						this.OnFill(glyphPath, state, PdfFillMode.Winding, true);
						this.OnEndPath(glyphPath, state, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.StrokeClip:
						this.OnStroke(glyphPath, state, true);
						this.OnEndPath(glyphPath, state, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.FillStrokeClip:
						this.OnFill(glyphPath, state, PdfFillMode.Winding, true);
						this.OnStroke(glyphPath, state, true);
						this.OnEndPath(glyphPath, state, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.Clip:
						// Clip mode only adds to the pending clip path; it is applied at the next
						// text that is not in clip mode.
						if (state.ViewFile != null)
							state.ViewFile.AllocateActivity(glyphPath);
						else
							state.ViewFile = glyphPath;

						break;
				}
			}
		}

		/// <summary>
		/// Draw glyphs using the font program
		/// </summary>
		private void DrawFontProgramGlyphs(PdfRenderingGraphicsState state)
		{
			// Calculate glyphs matrix and render them into path
			PdfMatrix glyphMatrix = null;

			FileToken fontProgram = state.ResolveNetwork.DetachActivity.AllocateSymbol as FileToken;

			// A font dictionary without Resources takes the page's Resources, and this change is
			// written into the font dictionary itself.
			if (state.FontDictionary[PdfNames.Resources] == null)
				state.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];

			// Font program glyphs are drawn using non stroking color space and color
			PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(state);

			// Glyph programs are drawn with the fill colour and colour space in both slots.
			formState.StrokeColor = state.FillColor;
			formState.StrokeColorSpace = state.FillColorSpace;

			// This array is shared by all glyphs, so a value written for one glyph stays until
			// CleanFile overwrites it.
			double[] arrays = new double[3];

			for (int c = 0; c < formState.DetachIcon.Count; c++)
			{
				glyphMatrix = new PdfMatrix(formState.ReplaceEmulator);

				glyphMatrix.TX = formState.DetachIcon[c].X;
				glyphMatrix.TY = formState.DetachIcon[c].Y;

				// Save transform
				formState.CTM.UpdateFrom(state.CTM);
				formState.CTM.Multiply(glyphMatrix);

				// Render glyph program
				PdfMatrix fontMatrix = fontProgram.SaveStub;

				PdfStream glyphProgram = fontProgram.FormatNode(formState.DetachIcon[c].GlyphIndex);

				if (glyphProgram != null)
				{
					bool ok = formState.ResolveNetwork.CleanFile(formState.DetachIcon[c].GlyphIndex, arrays);

					// A zero value becomes 10, which gives a BBox of (-100,-100,100,100).
					if (arrays[2] == 0)
						arrays[2] = 10;

					glyphProgram.Position = 0;

					byte[] glyphProgramBytes = new byte[glyphProgram.Length];

					int read = glyphProgram.Read(glyphProgramBytes, 0, glyphProgramBytes.Length);

					PdfCosStream glyphStream = new PdfCosStream();

					// Each glyph program's bytes become a standalone form stream with a square
					// BBox, the font matrix and the font Resources.
					glyphStream.Stream = glyphProgramBytes;

					PdfCosArray bbox = new PdfCosArray();

					bbox.Add(new PdfCosNumber(-arrays[2] * 10));
					bbox.Add(new PdfCosNumber(-arrays[2] * 10));
					bbox.Add(new PdfCosNumber(arrays[2] * 10));
					bbox.Add(new PdfCosNumber(arrays[2] * 10));

					glyphStream[PdfNames.BBox] = bbox;

					PdfCosArray matrix = new PdfCosArray();

					matrix.Add(new PdfCosNumber(fontMatrix.M11));
					matrix.Add(new PdfCosNumber(fontMatrix.M12));
					matrix.Add(new PdfCosNumber(fontMatrix.M21));
					matrix.Add(new PdfCosNumber(fontMatrix.M22));
					matrix.Add(new PdfCosNumber(fontMatrix.TX));
					matrix.Add(new PdfCosNumber(fontMatrix.TY));

					glyphStream[PdfNames.Matrix] = matrix;
					glyphStream[PdfNames.Resources] = formState.FontDictionary[PdfNames.Resources];

					// isText is true here, so a pattern met inside the glyph goes to the stroke
					// slot, which now holds the fill colour.
					this.OnFormStream(glyphStream, formState, true);
				}
			}
		}

		/// <summary>
		/// Graphics renderer transparency group event
		/// </summary>
		private void OnTransparencyGroupStart(double[] _bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			// Flush before applying transparency group matrix
			double[] bbox = new double[_bbox.Length];

			// A copy is passed to NavigateFile with the base transform, so the caller's array
			// reaches SplitContext unchanged, next to the copy.
			Array.Copy(_bbox, bbox, _bbox.Length);

			FormEventArgs.NavigateFile(this.baseTransform, bbox);

			this.output.SplitContext(_bbox, bbox, state, transparencyGroup);
		}

		/// <summary>
		/// Graphics renderer transparency group event
		/// </summary>
		private void OnTransparencyGroupEnd(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			// Send transparency group to next soft mask repository
			this.output.OrderProcess(state, transparencyGroup);
		}
		#endregion
	}
}
