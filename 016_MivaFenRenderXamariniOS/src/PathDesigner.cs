/*
 * Renders one PDF page, or one annotation on its own, by parsing content streams with
 * XmlFileInvoker and forwarding each drawing event to a NetworkAttribute renderer.
 * BatchBuildReference (whole page) and EnableAction (single annotation) each build pageMatrix and
 * then call RenderPage or OpenView. Those methods copy per-render settings into fields, parse the
 * page content, and draw annotations from their appearance streams. Parser events are wired by
 * AttachParserEvents to private handlers. Form XObjects, tiling patterns, soft masks and
 * RenderType3Text glyphs create nested parsers that share workBuffer, graphicPath and a visited
 * set. EditVector can run at any time to set the cancel flag and stop every registered parser.
 */
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Core;
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Each instance is bound to one page and page index. The fields are per-render state that
	/// RenderPage or OpenView fill in before any parser event handler reads them.
	/// </summary>
	internal class PathDesigner
	{
		/// <summary>
		/// RenderText reuses this path for glyph outlines, and every nested form and pattern parser
		/// is handed this same instance.
		/// </summary>
		private ExtensibleGraphicPath graphicPath;
		private bool concurrentRendering;
		private int threadCount;
		/// <summary>
		/// Comes from settings.InternalContext when one is supplied; otherwise it is a new 1 MiB
		/// (1024 × 1024 bytes) array. Every parser this instance creates receives the same buffer.
		/// </summary>
		private byte[] workBuffer;
		private bool nextGenEngine;
		private PdfPage page;
		private int pageIndex;
		private System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> renderingErrors;
		private MivaFen.Rendering.PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Built by BatchBuildReference or EnableAction. StrokePath, FillPath, ApplySoftMask and
		/// BeginTransparencyGroup read it, so one of those entry points must run before any content
		/// is parsed.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix pageMatrix;
		private NetworkAttribute renderer;
		/// <summary>
		/// Page and form parsers are added here just before they parse and removed afterwards, so
		/// EditVector can stop whichever parsers are running.
		/// </summary>
		private System.Collections.Generic.List<XmlFileInvoker> activeParsers;
		private MivaFen.Imaging.PdfImageDecoderContext imageDecoderContext;
		private MivaFen.Rendering.PdfFontSubstitution fontSubstitution;
		private System.Collections.Generic.Dictionary<long, object> globalCache;
		private MivaFen.Rendering.PdfLayerRenderTarget layerRenderTarget;
		private PdfCosDictionary deviceDictionary;
		/// <summary>
		/// Only EditVector sets this flag, and nothing clears it. Once an instance is cancelled,
		/// later calls to BatchBuildReference, RenderPage and OpenView return early.
		/// </summary>
		private bool cancelled;
		/// <summary>
		/// The errors list is kept by reference, so generic rendering errors are appended to the
		/// caller's own list.
		/// </summary>
		internal PathDesigner(PdfPage page, int pageIndex, MivaFen.Rendering.PdfRendererSettings settings, System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> errors)
		{
			this.page = page;
			activeParsers = new System.Collections.Generic.List<XmlFileInvoker>();
			cancelled = false;
			nextGenEngine = false;
			this.pageIndex = pageIndex;
			renderingErrors = errors;
			// A work buffer supplied by the caller is reused as is; otherwise a fresh buffer is
			// allocated for this instance alone.
			if (settings.InternalContext.RenderListWorkbuffer != null)
			{
				this.workBuffer = settings.InternalContext.RenderListWorkbuffer;
			}
			else
			{
				this.workBuffer = new byte[1048576];
			}
			if (settings.InternalContext.ParsingGraphicPath != null)
			{
				this.graphicPath = settings.InternalContext.ParsingGraphicPath;
				// A path supplied by the caller gets a ReduceMenu call before reuse; a newly
				// created path is used without one.
				this.graphicPath.ReduceMenu();
			}
			else
			{
				this.graphicPath = new ExtensibleGraphicPath();
			}
		}

		/// <summary>
		/// Returns the page index given to the constructor, unchanged.
		/// </summary>
		internal int SplitLine
		{
			get
			{
				return pageIndex;
			}

		}

		/// <summary>
		/// Whole-page entry point. It uses CropBox, or MediaBox when the page has no CropBox. It
		/// builds pageMatrix from three steps in order: translate, flip the y axis, then rotate by
		/// the page's Rotation. Either of two option keys marks the next-gen engine. In that case
		/// the matrix may come from tileRenderer instead. RenderPage recomputes nextGenEngine from
		/// the first key only.
		/// </summary>
		internal void BatchBuildReference(MivaFen.Rendering.PdfTileRenderer tileRenderer, NetworkAttribute renderer, double width, double height, MivaFen.Rendering.PdfRendererSettings settings, System.Collections.Generic.Dictionary<string, string> options)
		{
			MivaFen.Graphics.PdfStandardRectangle box = this.page.CropBox;
			if (box == null)
			{
				box = this.page.MediaBox;
			}
			MivaFen.Rendering.Core.BoundingBox bounds = new MivaFen.Rendering.Core.BoundingBox(box.LLX, box.LLY, box.URX, box.URY);
			box = new MivaFen.Graphics.PdfStandardRectangle((double)bounds.X1, (double)bounds.Y1, (double)bounds.X2, (double)bounds.Y2);
			pageMatrix = new MivaFen.Graphics.PdfMatrix();
			double scaleX = 1;
			double scaleY = 1;
			// For a box of 0 0 612 792 the translation is (0, -792). The scale of (1, -1) that
			// follows flips y, so the box's top edge ends up on the origin line.
			pageMatrix.Translate(-box.LLX, -box.URY);
			pageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			pageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.RotatedMatrix((double)this.page.Rotation), true);
			if (options.ContainsKey(ConfigStream.SplitClient(3650)) || options.ContainsKey(ConfigStream.SplitClient(30406)))
			{
				this.nextGenEngine = true;
				// Keeps the surface's width and height but moves its bounds to start at (0, 0).
				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}
				if (tileRenderer != null)
				{
					// With a tile renderer present, its rendering matrix for this box and rotation
					// replaces the matrix built above.
					pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(box.LLX, box.LLY, box.URX, box.URY, this.page.Rotation);
				}
			}
			if (!cancelled)
			{
				// The renderer must be stored before RenderPage, because the event handlers draw
				// through this field and not through the parameter.
				this.renderer = renderer;
				RenderPage(renderer, width, height, settings, options);
			}
		}

		/// <summary>
		/// Renders a single annotation. The matrix uses only the height of the annotation's Rect,
		/// not the page box, so drawing is relative to the annotation. With no Rect array nothing
		/// is drawn. With fewer than four Rect entries the height stays 0. Example: Rect [100 200
		/// 150 220] gives a height of 20 and a translation of (0, -20).
		/// </summary>
		internal void EnableAction(MivaFen.Annotations.PdfAnnotation annotation, NetworkAttribute renderer, double width, double height, MivaFen.Rendering.PdfRendererSettings settings, System.Collections.Generic.Dictionary<string, string> options, int state)
		{
			this.renderer = renderer;
			PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if (rect != null)
			{
				double rectHeight = 0;
				if (rect.Length > 3)
				{
					rectHeight = System.Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
				}
				pageMatrix = new MivaFen.Graphics.PdfMatrix();
				double scaleX = 1;
				double scaleY = 1;
				pageMatrix.Translate(0, -rectHeight);
				pageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				pageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.RotatedMatrix((double)this.page.Rotation), true);
				if (options.ContainsKey(ConfigStream.SplitClient(3650)) || options.ContainsKey(ConfigStream.SplitClient(30406)))
				{
					this.nextGenEngine = true;
					if (settings.RenderingSurface != null)
					{
						settings.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}
				OpenView(annotation, renderer, width, height, settings, options, state);
			}
		}

		/// <summary>
		/// Cancels rendering from outside the render call. It sets the flag that the loops in
		/// RenderPage check, then calls Stop on each parser currently registered.
		/// </summary>
		internal void EditVector()
		{
			cancelled = true;
			int index = 0;
			while (index < activeParsers.Count)
			{
				activeParsers[index].Stop();
				index++;
			}
		}

		/// <summary>
		/// Fills the per-render fields from settings and options, then assembles and parses the
		/// page content. Next it draws the visible annotations and finally calls
		/// renderer.ViewDrive. Exceptions are handled according to settings.ErrorHandling, either
		/// rethrown or recorded in renderingErrors.
		/// </summary>
		private void RenderPage(NetworkAttribute renderer, double width, double height, MivaFen.Rendering.PdfRendererSettings settings, System.Collections.Generic.Dictionary<string, string> options)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			deviceDictionary = settings.EditDevice;
			fontSubstitution = settings.FontSubstitution;
			globalCache = settings.GlobalCache;
			// This replaces any value BatchBuildReference set; only the first option key counts
			// here.
			this.nextGenEngine = options.ContainsKey(ConfigStream.SplitClient(3650));
			errorHandling = settings.ErrorHandling;
			MivaFen.Graphics.PdfStandardRectangle box = page.CropBox;
			if (box == null)
			{
				box = page.MediaBox;
			}
			// A fresh decoder context per render. Each flag is on only when its option key is
			// present, whatever that key's value is.
			imageDecoderContext = new MivaFen.Imaging.PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(ConfigStream.SplitClient(30431));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(ConfigStream.SplitClient(3650));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(ConfigStream.SplitClient(30464));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(ConfigStream.SplitClient(30501));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(ConfigStream.SplitClient(30526));
			imageDecoderContext.Force32BitImages = options.ContainsKey(ConfigStream.SplitClient(30565));
			PdfCosArray contentArray = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream content = null;
			// With a Contents array, the decoded streams are concatenated into one block stream.
			// Each stream is followed by a separator byte, and the whole sequence gets two fixed
			// bytes before it and two after. Elements that are not streams are skipped.
			// Cancellation is checked before each element.
			if (contentArray != null)
			{
				content = new PdfBlockStream();
				content.WriteByte((byte)113);
				content.WriteByte((byte)10);
				int index = 0;
				while (index < contentArray.Length)
				{
					if (cancelled)
					{
						return;
					}
					PdfCosStream contentStream = contentArray[index] as PdfCosStream;
					if (contentStream != null)
					{
						contentStream.DecodedStream.WriteTo(content);
						content.WriteByte((byte)32);
					}
					index++;
				}
				content.WriteByte((byte)81);
				content.WriteByte((byte)10);
				MivaFen.Rendering.PdfPageRenderer.OpenAddin(content, box);
			}
			else
			{
				// With a single Contents stream, its decoded stream is used directly after one
				// trailing byte is written to it. With neither form, content stays null, and only
				// annotations are drawn.
				PdfCosStream singleStream = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (singleStream != null)
				{
					content = singleStream.DecodedStream;
					content.WriteByte((byte)10);
					MivaFen.Rendering.PdfPageRenderer.OpenAddin(content, box);
				}
			}
			if (cancelled)
			{
				return;
			}
			
			// Concurrency is on for a viewer context, a positive thread count, or an ActionTree
			// renderer. A thread count of 0 is stored as 1.
			this.concurrentRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is ActionTree;
			this.threadCount = settings.RenderThreadCount;
			if (this.threadCount == 0)
			{
				this.threadCount = 1;
			}
			try
			{
				// The parser is created even when there is no content, because the annotation loop
				// below calls its ProcessContext for optional-content checks.
				XmlFileInvoker parser = new XmlFileInvoker(globalCache, pageIndex, renderingErrors, this.workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.EditDevice, this.concurrentRendering, this.threadCount);
				if (content != null)
				{
					// Writing left the stream's position at its end, so it is rewound before
					// parsing.
					content.Position = 0;
					parser.activeQuery = fontSubstitution;
					parser.ProcessIcon = imageDecoderContext;
					parser.Context = page;
					parser.ConnectClient = errorHandling;
					// The parser is registered and its events attached before parsing, so
					// EditVector can stop it and the handlers receive its output. Both steps are
					// undone in reverse order afterwards.
					activeParsers.Add(parser);
					AttachParserEvents(parser);
					// The page starts with an empty visited set; nested forms add to it to detect
					// cycles.
					parser.ParseContent(content, true, true, new System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary>());
					DetachParserEvents(parser);
					activeParsers.Remove(parser);
				}
				bool renderText = settings.RenderText;
				bool renderImages = settings.RenderImages;
				bool renderGraphics = settings.RenderGraphics;
				// Text, image and graphics filters are forced on while annotations render, so
				// appearance streams draw in full even when page content was filtered. The saved
				// flags are put back on every exit from this step.
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;
				try
				{
				// Annotations are drawn only when InternalContext.Data is null. Cancellation is
				// checked before each annotation.
				if (settings.InternalContext.Data == null)
				{
					bool visible;
					int index = 0;
					while (index < page.Annotations.Count)
					{
						if (cancelled)
						{
							return;
						}
						visible = true;
						// An annotation with an OC dictionary is drawn only if the parser reports
						// it visible for the current layer target; without an OC dictionary it
						// counts as visible.
						PdfCosDictionary optionalContent = page.Annotations[index].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (optionalContent != null)
						{
							visible = parser.ProcessContext(optionalContent, settings.LayerRenderTarget);
						}
						if (visible)
						{
							bool render;
							// A widget is drawn when its visibility is not Hidden and
							// RenderFormFields is on. Any other annotation needs RenderAnnotations
							// on and must not be flagged Hidden or Invisible.
							if (page.Annotations[index].Type == MivaFen.Annotations.PdfAnnotationType.Widget)
							{
								render = (page.Annotations[index] as MivaFen.Forms.PdfFieldWidget).Visibility != MivaFen.Forms.PdfFieldWidgetVisibility.Hidden && settings.RenderFormFields;
							}
							else
							{
								render = settings.RenderAnnotations && !page.Annotations[index].Hidden && !page.Annotations[index].Invisible;
							}
							if (render)
							{
								// State -1 means "use the annotation's own state" and places the
								// appearance at its Rect on the page.
								RenderAnnotation(page.Annotations[index], -1);
							}
						}
						index++;
					}
				}
				}
				finally
				{
					settings.RenderText = renderText;
					settings.RenderImages = renderImages;
					settings.RenderGraphics = renderGraphics;
				}
				// Reached only when parsing and annotation drawing finish without an exception.
				renderer.ViewDrive();
			}
			catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.DoNotThrow || settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (MivaFen.Core.Exceptions.PdfInvalidDataException)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (System.Exception exception)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(pageIndex, MivaFen.Rendering.PdfRenderingErrorType.GenericError, exception.Message);
				renderingErrors.Add(error);
			}
		}

		/// <summary>
		/// Annotation-only path, reached from EnableAction. It sets up the same per-render fields
		/// as RenderPage, except that no page content is parsed. It draws the one annotation with
		/// the given state and then calls renderer.ViewDrive.
		/// </summary>
		internal void OpenView(MivaFen.Annotations.PdfAnnotation annotation, NetworkAttribute renderer, double width, double height, MivaFen.Rendering.PdfRendererSettings settings, System.Collections.Generic.Dictionary<string, string> options, int state)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			deviceDictionary = settings.EditDevice;
			fontSubstitution = settings.FontSubstitution;
			globalCache = settings.GlobalCache;
			this.nextGenEngine = options.ContainsKey(ConfigStream.SplitClient(3650));
			errorHandling = settings.ErrorHandling;
			imageDecoderContext = new MivaFen.Imaging.PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(ConfigStream.SplitClient(30431));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(ConfigStream.SplitClient(3650));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(ConfigStream.SplitClient(30464));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(ConfigStream.SplitClient(30501));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(ConfigStream.SplitClient(30526));
			imageDecoderContext.Force32BitImages = options.ContainsKey(ConfigStream.SplitClient(30565));
			// Cancellation is checked once, before anything is drawn.
			if (cancelled)
			{
				return;
			}
			this.concurrentRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is ActionTree;
			this.threadCount = settings.RenderThreadCount;
			if (this.threadCount == 0)
			{
				this.threadCount = 1;
			}
			try
			{
				new XmlFileInvoker(globalCache, this.pageIndex, renderingErrors, this.workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.EditDevice, this.concurrentRendering, this.threadCount);
				RenderAnnotation(annotation, state);
				renderer.ViewDrive();
			}
			catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.DoNotThrow || settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (MivaFen.Core.Exceptions.PdfInvalidDataException)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (System.Exception exception)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(this.pageIndex, MivaFen.Rendering.PdfRenderingErrorType.GenericError, exception.Message);
				renderingErrors.Add(error);
			}
		}

		/// <summary>
		/// Picks an appearance stream, generating one when needed, and fits its BBox onto the
		/// annotation's Rect. It then renders the stream as a form XObject with a fresh graphics
		/// state.
		/// </summary>
		private void RenderAnnotation(MivaFen.Annotations.PdfAnnotation annotation, int state)
		{
			PdfCosStream appearanceStream = null;
			MivaFen.Forms.PdfCheckWidget checkWidget = annotation as MivaFen.Forms.PdfCheckWidget;
			if (checkWidget != null)
			{
				// For a check widget, state -1 follows the widget's Checked property, and
				// otherwise only state 1 picks the checked look. So state 0, for example, picks
				// UncheckedStateNormalAppearance.
				MivaFen.Annotations.PdfAnnotationAppearance appearance = (state == -1 ? checkWidget.Checked : state == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
				if (appearance != null)
				{
					appearanceStream = appearance.CosDictionary as PdfCosStream;
				}
			}
			else if (annotation.NormalAppearance != null)
			{
				appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}
			// Only non-checkbox annotations with no normal appearance and a positive-size visual
			// rectangle get one created through CreateAppearance(true). Check widgets never get a
			// generated appearance here.
			if (appearanceStream == null && checkWidget == null)
			{
				if (annotation.VisualRectangle != null)
				{
					MivaFen.Graphics.PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
					if (visualRectangle.Width > 0 && visualRectangle.Height > 0)
					{
						annotation.CreateAppearance(true);
						if (annotation.NormalAppearance != null)
						{
							appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
						}
					}
				}
			}
			if (appearanceStream != null)
			{
				PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (rect != null)
				{
					double left;
					double bottom;
					double right;
					double top;
					// Rect and BBox are normalised first, so the width and height below are never
					// negative even when the stored corners are reversed.
					NormalizeRectangle(rect, out left, out bottom, out right, out top);
					double width = right - left;
					double height = top - bottom;
					PdfCosArray bboxArray = appearanceStream[PdfNames.BBox] as PdfCosArray;
					// Nothing is drawn for a zero-width or zero-height Rect, for one 65535 units
					// or more on a side, or when the appearance has no BBox.
					if (bboxArray != null && width != 0 && height != 0 && width < 65535 && height < 65535)
					{
						double[] bbox = new double[4];
						NormalizeRectangle(bboxArray, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);
						PdfCosArray matrixArray = appearanceStream[PdfNames.Matrix] as PdfCosArray;
						// The appearance's Matrix, or a default-constructed matrix when there is
						// none, is passed to EmulatorQueue.AttachServer together with bbox before
						// the scale is computed from bbox.
						EmulatorQueue.AttachServer(matrixArray != null ? EmulatorQueue.UncheckTemplate(matrixArray) : new MivaFen.Graphics.PdfMatrix(), bbox);
						// The scale maps the BBox size onto the Rect size, and a zero-width BBox
						// axis gives a scale of 0. Example: Rect 100 200 150 220 (50 × 20) and
						// BBox 0 0 25 10 give scaleX = 2 and scaleY = 2.
						double scaleX = bbox[2] == bbox[0] ? 0 : width / (bbox[2] - bbox[0]);
						double scaleY = bbox[3] == bbox[1] ? 0 : height / (bbox[3] - bbox[1]);
						double offsetX = -(bbox[0] * scaleX);
						double offsetY = -(bbox[1] * scaleY);
						// With state -1 the offset also moves the BBox origin to the Rect's
						// lower-left corner. In the example that is offsetX = 100 and offsetY =
						// 200. For other states the appearance is drawn at the origin, which
						// matches the Rect-relative matrix EnableAction builds.
						if (state == -1)
						{
							offsetX = left - bbox[0] * scaleX;
							offsetY = bottom - bbox[1] * scaleY;
						}
						MivaFen.Rendering.PdfRenderingGraphicsState formState = new MivaFen.Rendering.PdfRenderingGraphicsState();
						formState.CTM = new MivaFen.Graphics.PdfMatrix(scaleX, 0, 0, scaleY, offsetX, offsetY);
						// The state is created fresh rather than taken from page content, so
						// nothing set by the page's operators carries into the appearance.
						RenderFormXObject(appearanceStream, formState, false, new System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary>());
					}
				}
			}
		}

		/// <summary>
		/// Reads the first four numbers as left, bottom, right, top and swaps any reversed pair.
		/// Example: [150 220 100 200] becomes 100 200 150 220.
		/// </summary>
		private void NormalizeRectangle(PdfCosArray array, out double left, out double bottom, out double right, out double top)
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
				double temp = top;
				top = bottom;
				bottom = temp;
			}
		}

		/// <summary>
		/// Subscribes this instance's handlers to a parser's events. Every call must be matched by
		/// DetachParserEvents, or the parser keeps references to these handlers.
		/// </summary>
		private void AttachParserEvents(XmlFileInvoker parser)
		{
			parser.currentCancel += new ImageEditor(SaveGraphicsState);
			parser.idCount += new SymbolService(RestoreGraphicsState);
			parser.reasonToken += new FunctionSerializer(UpdateGraphicsState);
			parser.idPosition += new BitmapTree(StrokePath);
			parser.outputList += new OptionsAttribute(FillPath);
			parser.addressPosition += new ComponentInvoker(FillStrokePath);
			parser.cancelPosition += new ToolbarToken(ClipPath);
			parser.nameList += new PaneQueue(PaintShading);
			parser.captionPosition += new DiskTree(ApplySoftMask);
			parser.propStoreLength += new DialogSettings(DrawImage);
			parser.cancelLength += new DialogSettings(DrawImageMask);
			parser.windowToken += new FormSettings(RenderFormXObject);
			parser.optionsList += new DriveInfo(SetupPattern);
			parser.nextTimer += new StoreSerializer(RenderText);
		}

		/// <summary>
		/// Removing a newly created delegate works because C# delegates compare equal when they
		/// share a target and a method.
		/// </summary>
		private void DetachParserEvents(XmlFileInvoker parser)
		{
			parser.currentCancel -= new ImageEditor(SaveGraphicsState);
			parser.idCount -= new SymbolService(RestoreGraphicsState);
			parser.reasonToken -= new FunctionSerializer(UpdateGraphicsState);
			parser.idPosition -= new BitmapTree(StrokePath);
			parser.outputList -= new OptionsAttribute(FillPath);
			parser.addressPosition -= new ComponentInvoker(FillStrokePath);
			parser.cancelPosition -= new ToolbarToken(ClipPath);
			parser.nameList -= new PaneQueue(PaintShading);
			parser.captionPosition -= new DiskTree(ApplySoftMask);
			parser.propStoreLength -= new DialogSettings(DrawImage);
			parser.cancelLength -= new DialogSettings(DrawImageMask);
			parser.windowToken -= new FormSettings(RenderFormXObject);
			parser.optionsList -= new DriveInfo(SetupPattern);
			parser.nextTimer -= new StoreSerializer(RenderText);
		}

		/// <summary>
		/// The three state handlers forward straight to the renderer. StrokePath, FillPath and
		/// RenderFormXObject issue the same BatchBuildAction and LoadDialog pair around pattern
		/// drawing and nested forms.
		/// </summary>
		private void SaveGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderer.BatchBuildAction(state);
		}

		private void RestoreGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderer.LoadDialog(state);
		}

		private void UpdateGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderer.FindClient(state);
		}

		/// <summary>
		/// Nothing is drawn when there is no stroke colour space. A pattern colour space with a
		/// pattern set is drawn between BatchBuildAction and LoadDialog, through the shading or
		/// through SplitLine with pageMatrix. Every other case, including a pattern space with no
		/// pattern, falls to renderer.OpenAddin.
		/// </summary>
		private void StrokePath(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isText)
		{
			if (state.StrokeColorSpace != null)
			{
				if (state.StrokeColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
				{
					if (state.StrokePattern != null)
					{
						if (state.StrokePattern.Shading != null)
						{
							renderer.BatchBuildAction(state);
							renderer.CheckActivator(path, state);
							renderer.ReduceMenu(state.StrokePattern.Shading, state, false, true);
							// ClipDepth is lowered between the pattern draw and LoadDialog; moving
							// the decrement changes the depth LoadDialog sees.
							state.ClipDepth--;
							renderer.LoadDialog(state);
						}
						else
						{
							renderer.BatchBuildAction(state);
							renderer.CheckActivator(path, state);
							renderer.SplitLine(path, state, pageMatrix, true);
							state.ClipDepth--;
							renderer.LoadDialog(state);
						}
						return;
					}
				}
				renderer.OpenAddin(path, state, isText);
			}
		}

		/// <summary>
		/// Mirrors StrokePath for fills. A pattern fill with a shading goes to ReduceMenu, a tiling
		/// pattern goes to SplitLine with pageMatrix, and anything else goes to EnableForm. With no
		/// fill colour space, nothing is drawn.
		/// </summary>
		private void FillPath(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool isText)
		{
			if (state.FillColorSpace != null)
			{
				if (state.FillColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern && state.FillPattern != null)
				{
					if (state.FillPattern.Shading != null)
					{
						renderer.BatchBuildAction(state);
						renderer.NavigateNode(path, state, fillMode, isText);
						renderer.ReduceMenu(state.FillPattern.Shading, state, isText, false);
						state.ClipDepth = state.ClipDepth - 1;
						renderer.LoadDialog(state);
					}
					else
					{
						renderer.BatchBuildAction(state);
						renderer.NavigateNode(path, state, fillMode, isText);
						renderer.SplitLine(path, state, pageMatrix, isText);
						state.ClipDepth = state.ClipDepth - 1;
						renderer.LoadDialog(state);
					}
					return;
				}
				renderer.EnableForm(path, state, fillMode, isText);
			}
		}

		/// <summary>
		/// Fill runs before stroke, so the stroke is drawn over the fill. For a zero line width,
		/// MiterLimit is 0 only during the stroke and is restored afterwards, so the caller's state
		/// is unchanged.
		/// </summary>
		private void FillStrokePath(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool isText)
		{
			FillPath(path, state, fillMode, isText);
			double miterLimit = state.MiterLimit;
			if (state.LineWidth == 0)
			{
				state.MiterLimit = 0;
			}
			StrokePath(path, state, isText);
			if (state.LineWidth == 0)
			{
				state.MiterLimit = miterLimit;
			}
		}

		/// <summary>
		/// Calls the path's own BatchBuildAction before handing it to the renderer's NavigateNode.
		/// </summary>
		private void ClipPath(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool isText)
		{
			path.BatchBuildAction();
			renderer.NavigateNode(path, state, fillMode, isText);
		}

		/// <summary>
		/// The three handlers below hand shadings, images and image masks straight to the renderer.
		/// </summary>
		private void PaintShading(GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderer.ReduceMenu(shading, state, true, false);
		}

		private void DrawImage(GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderer.NavigateEditor(image, state);
		}

		private void DrawImageMask(GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderer.NavigateAction(image, state);
		}

		/// <summary>
		/// Renders a form stream as a nested content stream. The visited set stops a form from
		/// recursing into itself: a stream that is already being rendered further up the chain
		/// returns at once.
		/// </summary>
		private void RenderFormXObject(PdfCosStream stream, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isGlyph, System.Collections.Generic.HashSet<PdfCosDictionary> visited)
		{
			if (visited.Contains(stream))
			{
				return;
			}
			visited.Add(stream);
			// The CTM is copied so that multiplying in the form's Matrix leaves the caller's state
			// untouched.
			MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(state.CTM);
			MivaFen.Graphics.PdfFormXObject form = new MivaFen.Graphics.PdfFormXObject(stream);
			MivaFen.Graphics.PdfMatrix formMatrix = form.Matrix;
			if (formMatrix != null)
			{
				matrix.Multiply(formMatrix, false);
			}
			// The nested state is a copy of the caller's state, with ReplaceWindow set and the CTM
			// replaced.
			MivaFen.Rendering.PdfRenderingGraphicsState formState = new MivaFen.Rendering.PdfRenderingGraphicsState(state);
			formState.ReplaceWindow = true;
			formState.CTM = matrix;
			formState.RemoveNetwork = ConfigStream.SplitClient(30598);
			PdfCosArray bboxArray = stream[PdfNames.BBox] as PdfCosArray;
			if (bboxArray != null)
			{
				double[] bbox = PageHelper.SplitClient(bboxArray);
				// A BBox of exactly 32768 32768 -32768 -32768 ends the call without drawing
				// anything.
				if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
				{
					return;
				}
				if (bbox.Length >= 4)
				{
					ExtensibleGraphicPath clipPath = new GroupConverter(bbox);
					// Across these two checks, when the next-gen engine is off, bbox goes through
					// AttachServer at most once. That happens when the blend mode is not Normal,
					// when a soft mask is set, or when the form has a transparency group.
					if (state.BlendMode != MivaFen.Graphics.PdfBlendMode.Normal || state.ReplaceClient != null)
					{
						if (!nextGenEngine)
						{
							EmulatorQueue.AttachServer(matrix, bbox);
						}
					}
					MivaFen.Graphics.PdfTransparencyGroup group = form.TransparencyGroup as MivaFen.Graphics.PdfTransparencyGroup;
					if (group != null)
					{
						if (state.BlendMode == MivaFen.Graphics.PdfBlendMode.Normal && state.ReplaceClient == null)
						{
							if (!nextGenEngine)
							{
								EmulatorQueue.AttachServer(matrix, bbox);
							}
						}
						BeginTransparencyGroup(bbox, formState, group);
					}
					// The order matters: begin the group, save state, clip to the BBox, parse,
					// restore, end the group. The clip is undone by the restore, and the group
					// closes only after it.
					SaveGraphicsState(formState);
					matrix = formState.CTM;
					ClipPath(clipPath, formState, MivaFen.Graphics.PdfFillMode.Winding, false);
					// The nested parser starts from formState and shares graphicPath, workBuffer
					// and the error list with the page parser.
					XmlFileInvoker parser = new XmlFileInvoker(formState, globalCache, pageIndex, renderingErrors, this.workBuffer, this.graphicPath, layerRenderTarget, deviceDictionary, this.concurrentRendering, this.threadCount);
					parser.ConnectClient = errorHandling;
					parser.activeQuery = fontSubstitution;
					parser.Context = new MivaFen.Graphics.PdfFormXObject(stream);
					parser.ProcessIcon = imageDecoderContext;
					activeParsers.Add(parser);
					AttachParserEvents(parser);
					try
					{
						// The caller's visited set is passed down, so a cycle through deeper forms
						// is caught as well.
						parser.ParseContent(stream.DecodedStream, true, false, visited);
					}
					catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
					{
						if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.DoNotThrow || errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}
					parser.HandleEndParsing();
					DetachParserEvents(parser);
					activeParsers.Remove(parser);
					RestoreGraphicsState(formState);
					if (group != null)
					{
						// The group is ended with the caller's state, not the nested form's state.
						EndTransparencyGroup(state, group);
					}
				}
			}
			// The stream is removed again so that the same form can still be drawn by sibling
			// content later.
			visited.Remove(stream);
		}

		/// <summary>
		/// Draws the soft mask in state.ReplaceClient when one exists, then always calls
		/// renderer.EditVector. Without the next-gen engine, the mask BBox goes through
		/// AttachServer twice, first with the mask matrix and then with pageMatrix. With next-gen,
		/// the CTM is instead set to the mask matrix until BatchBuildReference returns.
		/// </summary>
		private void ApplySoftMask(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			if (state.ReplaceClient != null)
			{
				double[] bbox = PageHelper.SplitClient(state.ReplaceClient.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				MivaFen.Graphics.PdfMatrix maskMatrix = new MivaFen.Graphics.PdfMatrix(state.CTM);
				MivaFen.Graphics.PdfMatrix savedMatrix = state.CTM;
				if (state.ReplaceClient.Mask.Matrix != null)
				{
					maskMatrix.Multiply(state.ReplaceClient.Mask.Matrix, false);
				}
				if (!nextGenEngine)
				{
					EmulatorQueue.AttachServer(maskMatrix, bbox);
					EmulatorQueue.AttachServer(pageMatrix, bbox);
				}
				else
				{
					state.CTM = maskMatrix;
				}
				renderer.BatchBuildReference(bbox, state);
				state.CTM = savedMatrix;
				// The mask content is drawn without a soft mask, with Normal blending and full
				// alpha, so its own output is not masked or faded again.
				MivaFen.Rendering.PdfRenderingGraphicsState maskState = new MivaFen.Rendering.PdfRenderingGraphicsState(state);
				maskState.ReplaceClient = null;
				maskState.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
				maskState.FillAlpha = 1;
				maskState.StrokeAlpha = 1;
				// The mask's TransparencyGroup is cleared while the mask form renders and put back
				// afterwards.
				MivaFen.Graphics.PdfGroupXObject savedGroup = state.ReplaceClient.Mask.TransparencyGroup;
				state.ReplaceClient.Mask.TransparencyGroup = null;
				RenderFormXObject(state.ReplaceClient.Mask.CosDictionary as PdfCosStream, maskState, false, new System.Collections.Generic.HashSet<PdfCosDictionary>());
				state.ReplaceClient.Mask.TransparencyGroup = savedGroup;
				renderer.EnableAction(state);
			}
			renderer.EditVector(state);
		}

		/// <summary>
		/// BeginPattern and EndPattern bracket the drawing of one tiling-pattern cell in
		/// SetupPattern.
		/// </summary>
		private void BeginPattern(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			renderer.ResolveReference(pattern, state);
		}

		private void EndPattern(MivaFen.Rendering.Core.GraphicPattern pattern)
		{
			renderer.DetachQueue(pattern);
		}

		/// <summary>
		/// Handles only PatternType 1, which is assumed when the key is missing; other types do
		/// nothing. PaintType 1, also the default, builds a coloured tiling pattern, and any other
		/// value builds an uncoloured one. XStep and YStep default to 0, and Matrix defaults to
		/// identity. The finished pattern is stored in the stroke or fill slot of state.
		/// </summary>
		private void SetupPattern(PdfCosDictionary patternDictionary, MivaFen.Rendering.PdfRenderingGraphicsState state, bool stroke, System.Collections.Generic.HashSet<PdfCosDictionary> visited)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				MivaFen.Graphics.PdfTilingPattern tilingPattern = null;
				int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				if (paintType == 1)
				{
					tilingPattern = new MivaFen.Graphics.PdfColoredTilingPattern(1, 1);
				}
				else
				{
					tilingPattern = new MivaFen.Graphics.PdfUncoloredTilingPattern(1, 1);
				}
				tilingPattern.PatternContainer = new MivaFen.Graphics.PdfFormXObject(patternDictionary as PdfCosStream);
				MivaFen.Rendering.Core.GraphicPattern pattern = new MivaFen.Rendering.Core.GraphicPattern();
				pattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				pattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);
				double[] matrixValues = new double[] {1, 0, 0, 1, 0, 0};
				PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					matrixValues = PageHelper.SplitClient(matrixArray);
				}
				pattern.Matrix = new MivaFen.Graphics.PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
				MivaFen.Rendering.PdfRenderingGraphicsState patternState = new MivaFen.Rendering.PdfRenderingGraphicsState();
				patternState.CTM = new MivaFen.Graphics.PdfMatrix(pattern.Matrix);
				PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;
				MivaFen.Graphics.PdfPatternColorSpace colorSpace;
				double[] color;
				// The pattern cell is parsed only when a BBox with at least four numbers exists.
				// It is parsed with AllContent as the layer target, and the caller's visited set
				// is passed down.
				if (bboxArray != null)
				{
					double[] bbox = PageHelper.SplitClient(bboxArray);
					if (bbox.Length >= 4)
					{
						pattern.Bbox = bbox;
						BeginPattern(pattern, patternState);
						XmlFileInvoker parser = new XmlFileInvoker(patternState, globalCache, pageIndex, renderingErrors, this.workBuffer, this.graphicPath, MivaFen.Rendering.PdfLayerRenderTarget.AllContent, deviceDictionary, this.concurrentRendering, this.threadCount);
						parser.Context = tilingPattern.PatternContainer;
						parser.ProcessIcon = imageDecoderContext;
						parser.ConnectClient = errorHandling;
						AttachParserEvents(parser);
						parser.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true, visited);
						DetachParserEvents(parser);
						EndPattern(pattern);
					}
				}
				if (stroke)
				{
					color = state.StrokeColor;
					state.StrokePattern = pattern;
					colorSpace = state.StrokeColorSpace as MivaFen.Graphics.PdfPatternColorSpace;
				}
				else
				{
					color = state.FillColor;
					state.FillPattern = pattern;
					colorSpace = state.FillColorSpace as MivaFen.Graphics.PdfPatternColorSpace;
				}
				// For PaintType 2, the colour comes from the base colour space named in the second
				// element of the pattern space array. It is matched against three names and
				// converted to RGB. Any other base name leaves ArgbFill unset.
				if (paintType == 2)
				{
					MivaFen.Graphics.PdfColorSpace baseColorSpace = null;
					PdfCosArray colorSpaceArray = colorSpace.CosObject as PdfCosArray;
					if (colorSpaceArray != null && colorSpaceArray.Length > 1 && colorSpaceArray[1] is PdfCosName)
					{
						string baseName = (colorSpaceArray[1] as PdfCosName).Value;
						if (baseName == ConfigStream.SplitClient(3009))
						{
							baseColorSpace = MivaFen.Graphics.PdfRgbColorSpace.Instance;
						}
						else if (baseName == ConfigStream.SplitClient(3030))
						{
							baseColorSpace = MivaFen.Graphics.PdfCmykColorSpace.Instance;
						}
						else if (baseName == ConfigStream.SplitClient(3053))
						{
							baseColorSpace = MivaFen.Graphics.PdfGrayColorSpace.Instance;
						}
						if (baseColorSpace != null)
						{
							byte[] rgb = new byte[3];
							baseColorSpace.ConvertToRgb(color, 0, rgb, 0);
							// -16777216 is 0xFF000000, so the result has full alpha. Example: RGB
							// (255, 0, 0) gives -16777216 + 16711680 = -65536, which is
							// 0xFFFF0000.
							pattern.ArgbFill = -16777216 + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
						}
					}
				}
			}
		}

		/// <summary>
		/// Glyphs whose font matches NetworkInvoker.optionsCollection go to RenderType3Text. Other
		/// text is built as one outline path in graphicPath and then painted according to the text
		/// rendering mode.
		/// </summary>
		private void RenderText(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			if (state.SearchDialog.BuildSymbol.FindClient.ResolveContext == NetworkInvoker.optionsCollection)
			{
				RenderType3Text(state);
			}
			else
			{
				MivaFen.Graphics.PdfMatrix glyphMatrix = null;
				this.graphicPath.CheckActivator();
				int pointIndex = 0;
				int glyphIndex = 0;
				while (glyphIndex < state.RegisterToolbox.Count)
				{
					// Each glyph matrix copies state.SortDisk but puts the glyph's own X and Y in
					// place of its translation.
					glyphMatrix = new MivaFen.Graphics.PdfMatrix(state.SortDisk);
					glyphMatrix.TX = state.RegisterToolbox[glyphIndex].X;
					glyphMatrix.TY = state.RegisterToolbox[glyphIndex].Y;
					if (state.RegisterToolbox[glyphIndex].VectorGlyph != null)
					{
						int outlineIndex = 0;
						while (outlineIndex < state.RegisterToolbox[glyphIndex].VectorGlyph.SplitClient.Count)
						{
							this.graphicPath.SplitLine(glyphMatrix.TX, glyphMatrix.TY);
							// PointsCount is read before the outline is appended, and FindClient
							// receives that index together with the glyph matrix.
							pointIndex = this.graphicPath.PointsCount;
							this.graphicPath.DisposeDialog(state.RegisterToolbox[glyphIndex].VectorGlyph.SplitClient[outlineIndex]);
							this.graphicPath.FindClient(glyphMatrix, pointIndex);
							this.graphicPath.BatchBuildAction();
							outlineIndex++;
						}
					}
					glyphIndex++;
				}
				this.graphicPath.NavigateAction();
				// In any mode except Clip, outlines collected by earlier clip-mode text are
				// applied as a clip first and then cleared, before the new text is painted.
				if (state.TextRenderingMode != MivaFen.Graphics.Text.PdfTextRenderingMode.Clip)
				{
					if (state.UpdateOutline != null)
					{
						ClipPath(state.UpdateOutline, state, MivaFen.Graphics.PdfFillMode.Winding, false);
						state.UpdateOutline = null;
					}
				}
				switch (state.TextRenderingMode)
				{
					case MivaFen.Graphics.Text.PdfTextRenderingMode.Fill:
						FillPath(this.graphicPath, state, MivaFen.Graphics.PdfFillMode.Winding, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.Stroke:
						StrokePath(this.graphicPath, state, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.FillStroke:
						FillPath(this.graphicPath, state, MivaFen.Graphics.PdfFillMode.Winding, true);
						StrokePath(this.graphicPath, state, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.FillClip:
						FillPath(this.graphicPath, state, MivaFen.Graphics.PdfFillMode.Winding, true);
						ClipPath(this.graphicPath, state, MivaFen.Graphics.PdfFillMode.Winding, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.StrokeClip:
						StrokePath(this.graphicPath, state, true);
						ClipPath(this.graphicPath, state, MivaFen.Graphics.PdfFillMode.Winding, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.FillStrokeClip:
						FillPath(this.graphicPath, state, MivaFen.Graphics.PdfFillMode.Winding, true);
						StrokePath(this.graphicPath, state, true);
						ClipPath(this.graphicPath, state, MivaFen.Graphics.PdfFillMode.Winding, true);
						break;
					// Clip mode only collects outlines. It appends to the pending UpdateOutline,
					// or starts one as a separate copy, because graphicPath is reused on the next
					// call.
					case MivaFen.Graphics.Text.PdfTextRenderingMode.Clip:
						if (state.UpdateOutline != null)
						{
							state.UpdateOutline.DisposeDialog(this.graphicPath);
						}
						else
						{
							state.UpdateOutline = new ExtensibleGraphicPath(this.graphicPath);
						}
						break;
				}
			}
			
		}

		/// <summary>
		/// Draws each glyph as its own form XObject. When the font dictionary has no Resources, the
		/// page's Resources are stored into it. Stroke colour and colour space are set from the
		/// fill colour, so stroked glyph procedures use the fill colour.
		/// </summary>
		private void RenderType3Text(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			MivaFen.Graphics.PdfMatrix glyphMatrix = null;
			ConfigInfo font = state.SearchDialog.BuildSymbol.FindClient as ConfigInfo;
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];
			}
			MivaFen.Rendering.PdfRenderingGraphicsState glyphState = new MivaFen.Rendering.PdfRenderingGraphicsState(state);
			glyphState.StrokeColor = state.FillColor;
			glyphState.StrokeColorSpace = state.FillColorSpace;
			double[] glyphMetrics = new double[3];
			int index = 0;
			while (index < glyphState.RegisterToolbox.Count)
			{
				glyphMatrix = new MivaFen.Graphics.PdfMatrix(glyphState.SortDisk);
				glyphMatrix.TX = glyphState.RegisterToolbox[index].X;
				glyphMatrix.TY = glyphState.RegisterToolbox[index].Y;
				// The glyph CTM is rebuilt for each glyph from the text state's CTM, so
				// translations from earlier glyphs do not accumulate.
				glyphState.CTM.UpdateFrom(state.CTM);
				glyphState.CTM.Multiply(glyphMatrix);
				MivaFen.Graphics.PdfMatrix fontMatrix = font.UncheckAspect;
				PdfStream glyphStream = font.ProcessView(glyphState.RegisterToolbox[index].GlyphIndex);
				if (glyphStream != null)
				{
					glyphState.SearchDialog.DisconnectDialog(glyphState.RegisterToolbox[index].GlyphIndex, glyphMetrics);
					// A third metric of 0 becomes 10. The BBox is then ±10 times that value; for
					// example a metric of 0 gives a BBox of -100 -100 100 100.
					if (glyphMetrics[2] == 0)
					{
						glyphMetrics[2] = 10;
					}
					glyphStream.Position = 0;
					// The glyph bytes are copied into a new stream that carries its own BBox,
					// Matrix (the font matrix) and Resources, so RenderFormXObject can treat it
					// like any other form.
					byte[] data = new byte[glyphStream.Length];
					glyphStream.Read(data, 0, data.Length);
					PdfCosStream charProc = new PdfCosStream();
					charProc.Stream = data;
					MivaFen.Core.Cos.PdfCosArray bboxArray = new MivaFen.Core.Cos.PdfCosArray();
					bboxArray.Add(new MivaFen.Core.Cos.PdfCosNumber(-glyphMetrics[2] * 10));
					bboxArray.Add(new MivaFen.Core.Cos.PdfCosNumber(-glyphMetrics[2] * 10));
					bboxArray.Add(new MivaFen.Core.Cos.PdfCosNumber(glyphMetrics[2] * 10));
					bboxArray.Add(new MivaFen.Core.Cos.PdfCosNumber(glyphMetrics[2] * 10));
					charProc[PdfNames.BBox] = bboxArray;
					MivaFen.Core.Cos.PdfCosArray matrixArray = new MivaFen.Core.Cos.PdfCosArray();
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M11));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M12));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M21));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M22));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.TX));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.TY));
					charProc[PdfNames.Matrix] = matrixArray;
					charProc[PdfNames.Resources] = glyphState.FontDictionary[PdfNames.Resources];
					// Each glyph gets its own empty visited set.
					RenderFormXObject(charProc, glyphState, true, new System.Collections.Generic.HashSet<PdfCosDictionary>());
				}
				index++;
			}
		}

		/// <summary>
		/// bbox is copied so that AttachServer with pageMatrix acts only on the copy. The renderer
		/// then receives both the original bbox and the copy.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
			double[] deviceBox = new double[bbox.Length];
			System.Array.Copy((System.Array)bbox, (System.Array)deviceBox, bbox.Length);
			EmulatorQueue.AttachServer(pageMatrix, deviceBox);
			renderer.ShowBitmap(bbox, deviceBox, state, group);
		}

		/// <summary>
		/// Closes the group opened by BeginTransparencyGroup, using the state passed by
		/// RenderFormXObject.
		/// </summary>
		private void EndTransparencyGroup(MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
			renderer.OpenView(state, group);
		}
	}
}
