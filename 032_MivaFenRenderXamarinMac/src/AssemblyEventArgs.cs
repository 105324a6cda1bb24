/*
 * Draws one PDF page, or a single annotation, onto a WindowContext render target. ShowTreeNode and
 * TestView first build pageMatrix, which maps PDF user space to device space, then call
 * RenderPageContent or ReplaceRegistry. Those copy settings into fields, and parsing is driven by
 * MemoryLoader objects. Through AttachHandlers, each parser's events are routed to private
 * callbacks, and those forward paths, images, shadings, soft masks and transparency groups to
 * renderTarget. Form XObjects, tiling patterns and Type 3 glyphs start nested parsers that share
 * the same fields, work buffer and graphic path. SaveTemplate can halt all of this from outside by
 * setting stopped and stopping every parser in activeParsers.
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
	/// <summary>
	/// Holds the state of one page render. It is not reentrant: pageMatrix, renderTarget,
	/// graphicPath and the settings-derived fields are overwritten by each top-level call and read
	/// by every nested parse.
	/// </summary>
	internal class AssemblyEventArgs
	{
		/// <summary>
		/// Shared scratch path. DrawText rebuilds glyph outlines into it on every text event, and
		/// it is handed to nested form and pattern parsers.
		/// </summary>
		private ExtensibleGraphicPath graphicPath;
		private bool threadedRendering;
		private int renderThreadCount;
		/// <summary>
		/// Byte buffer passed to every MemoryLoader this instance creates, including nested ones.
		/// </summary>
		private byte[] workBuffer;
		/// <summary>
		/// Checked by DrawFormXObject and ApplySoftMask. When it is true, boxes are not passed
		/// through PaneTree.TestCommand on this side.
		/// </summary>
		private bool useRendererMatrix;
		private PdfPage page;
		private int pageIndex;
		private List<PdfRenderingError> renderingErrors;
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Maps PDF user space to device space for the current render. Pattern painting, soft-mask
		/// boxes and transparency-group boxes depend on it.
		/// </summary>
		private PdfMatrix pageMatrix;
		private WindowContext renderTarget;
		/// <summary>
		/// Holds the parsers currently running, whether for the page or for nested forms, so that
		/// SaveTemplate can stop them all.
		/// </summary>
		private List<MemoryLoader> activeParsers;
		private PdfImageDecoderContext imageDecoderContext;
		private PdfFontSubstitution fontSubstitution;
		private Dictionary<long, object> globalCache;
		private PdfLayerRenderTarget layerRenderTarget;
		private PdfCosDictionary renderingDictionary;
		/// <summary>
		/// Set only by SaveTemplate. RenderPageContent and ReplaceRegistry check it between steps
		/// and return early.
		/// </summary>
		private bool stopped;

		/// <summary>
		/// Reuses the work buffer and parsing path from settings.InternalContext when they are
		/// present. Otherwise it allocates a 1048576-byte (1 MiB) buffer and a new path.
		/// </summary>
		internal AssemblyEventArgs(PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> renderingErrors)
		{
			this.page = page;
			this.activeParsers = new List<MemoryLoader>();
			this.stopped = false;
			this.useRendererMatrix = false;
			this.pageIndex = pageIndex;
			this.renderingErrors = renderingErrors;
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
				// The reused path is passed through FreeComponent before use, and the early return
				// skips allocating a fresh path.
				this.graphicPath.FreeComponent();
				return;
			}
			this.graphicPath = new ExtensibleGraphicPath();
		}

		/// <summary>
		/// Returns the page index given to the constructor. The same index is stamped on every
		/// rendering error this instance records.
		/// </summary>
		internal int RegisterControl
		{
			get
			{
				return this.pageIndex;
			}
		}

		/// <summary>
		/// Renders a whole page. The crop box is used, or the media box when no crop box exists.
		/// Translating by (-LLX, -URY) and scaling y by -1 moves the box's upper-left corner to the
		/// origin and makes y grow downward. For a [0 0 612 792] box, (0,792) lands at (0,0) and
		/// (0,0) lands at (0,792), before page rotation is applied.
		/// </summary>
		internal void ShowTreeNode(PdfTileRenderer tileRenderer, WindowContext target, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			PdfStandardRectangle pageBox = this.page.CropBox;
			if (pageBox == null)
			{
				pageBox = this.page.MediaBox;
			}
			BoundingBox bounds = new BoundingBox(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);
			pageBox = new PdfStandardRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			this.pageMatrix = new PdfMatrix();
			double scaleX = 1.0;
			double scaleY = 1.0;
			this.pageMatrix.Translate(-pageBox.LLX, -pageBox.URY);
			this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);
			// Either of these two option keys switches to renderer-driven matrices. The surface
			// bounds are reset to origin (0,0) while keeping their size. When a tile renderer
			// exists, its own rendering matrix replaces the page matrix just built.
			if (options.ContainsKey(MethodInvoker.ExtractTreeNode(3650)) || options.ContainsKey(MethodInvoker.ExtractTreeNode(30406)))
			{
				this.useRendererMatrix = true;
				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}
				if (tileRenderer != null)
				{
					this.pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, this.page.Rotation);
				}
			}
			// The content is not drawn if SaveTemplate already ran. renderTarget must be set
			// before parsing starts, because every callback writes to it.
			if (!this.stopped)
			{
				this.renderTarget = target;
				this.RenderPageContent(target, dpiX, dpiY, settings, options);
			}
		}

		/// <summary>
		/// Renders one annotation on its own. The height is |y3 − y1| from /Rect, or 0 when /Rect
		/// has four or fewer entries. The translation by −height combined with the y-flip puts the
		/// annotation's own box at the device origin. For a /Rect of [100 200 300 250], height is
		/// 50. Without a /Rect, nothing is drawn.
		/// </summary>
		internal void TestView(PdfAnnotation annotation, WindowContext target, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> options, int checkState)
		{
			this.renderTarget = target;
			PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if (rect != null)
			{
				double height = 0.0;
				if (rect.Length > 3)
				{
					height = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
				}
				this.pageMatrix = new PdfMatrix();
				double scaleX = 1.0;
				double scaleY = 1.0;
				this.pageMatrix.Translate(0.0, -height);
				this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);
				if (options.ContainsKey(MethodInvoker.ExtractTreeNode(3650)) || options.ContainsKey(MethodInvoker.ExtractTreeNode(30406)))
				{
					this.useRendererMatrix = true;
					if (settings.RenderingSurface != null)
					{
						settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}
				// checkState is passed through: −1 uses the widget's own checked state, 1 forces
				// the checked appearance, and any other value forces the unchecked one.
				this.ReplaceRegistry(annotation, target, dpiX, dpiY, settings, options, checkState);
			}
		}

		/// <summary>
		/// Can be called from outside while a render is running. The flag stops the loops in
		/// RenderPageContent, and Stop is sent to every page and form parser now listed.
		/// </summary>
		internal void SaveTemplate()
		{
			this.stopped = true;
			for (int i = 0; i < this.activeParsers.Count; i++)
			{
				this.activeParsers[i].Stop();
			}
		}

		/// <summary>
		/// Renders the page content and then its annotations. Each image-decoder flag is simply
		/// whether its option key is present in options.
		/// </summary>
		private void RenderPageContent(WindowContext target, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			this.layerRenderTarget = settings.LayerRenderTarget;
			this.renderingDictionary = settings.InsertLine;
			this.fontSubstitution = settings.FontSubstitution;
			this.globalCache = settings.GlobalCache;
			this.useRendererMatrix = options.ContainsKey(MethodInvoker.ExtractTreeNode(3650));
			this.errorHandling = settings.ErrorHandling;
			PdfStandardRectangle pageBox = this.page.CropBox;
			if (pageBox == null)
			{
				pageBox = this.page.MediaBox;
			}
			this.imageDecoderContext = new PdfImageDecoderContext();
			this.imageDecoderContext.DecodeForRendering = options.ContainsKey(MethodInvoker.ExtractTreeNode(30431));
			this.imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(MethodInvoker.ExtractTreeNode(3650));
			this.imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(MethodInvoker.ExtractTreeNode(30464));
			this.imageDecoderContext.DecodeToBgra = options.ContainsKey(MethodInvoker.ExtractTreeNode(30501));
			this.imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(MethodInvoker.ExtractTreeNode(30526));
			this.imageDecoderContext.Force32BitImages = options.ContainsKey(MethodInvoker.ExtractTreeNode(30565));
			// When /Contents is an array, each decoded stream is copied into one block stream.
			// Fixed bytes are written before the streams, between them and after them, so one
			// parser sees a single contiguous content stream. Array entries that are not streams
			// are skipped.
			PdfCosArray contents = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream content = null;
			if (contents != null)
			{
				content = new PdfBlockStream();
				content.WriteByte(113);
				content.WriteByte(10);
				int i = 0;
				while (i < contents.Length)
				{
					// Checked once per content stream, so a long array can be abandoned part way
					// through.
					if (this.stopped)
					{
						return;
					}
					PdfCosStream contentStream = contents[i] as PdfCosStream;
					if (contentStream != null)
					{
						contentStream.DecodedStream.WriteTo(content);
						content.WriteByte(32);
					}
					i++;
				}
				content.WriteByte(81);
				content.WriteByte(10);
				PdfPageRenderer.DisposeResource(content, pageBox);
			}
			else
			{
				// A single /Contents stream is used directly as its decoded stream, with one
				// trailing byte appended to that stream.
				PdfCosStream singleContent = this.page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (singleContent != null)
				{
					content = singleContent.DecodedStream;
					content.WriteByte(10);
					PdfPageRenderer.DisposeResource(content, pageBox);
				}
			}
			if (this.stopped)
			{
				return;
			}
			// Threaded mode is chosen for a viewer context, an explicit thread count, or a
			// ConditionQueue target. A thread count of 0 is passed to the parser as 1.
			this.threadedRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || target is ConditionQueue;
			this.renderThreadCount = settings.RenderThreadCount;
			if (this.renderThreadCount == 0)
			{
				this.renderThreadCount = 1;
			}
			try
			{
				MemoryLoader parser = new MemoryLoader(this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.InsertLine, this.threadedRendering, this.renderThreadCount);
				if (content != null)
				{
					// Rewinds the stream, because the writes above left its position at the end.
					content.Position = 0L;
					parser.activeVariable = this.fontSubstitution;
					parser.DeployMenuItem = this.imageDecoderContext;
					parser.Context = this.page;
					parser.DeleteLine = this.errorHandling;
					// The parser is listed in activeParsers while it runs so that SaveTemplate can
					// reach it, and it is removed once parsing returns.
					this.activeParsers.Add(parser);
					this.AttachHandlers(parser);
					parser.ParseContent(content, true, true);
					this.DetachHandlers(parser);
					this.activeParsers.Remove(parser);
				}
				bool renderText = settings.RenderText;
				bool renderImages = settings.RenderImages;
				bool renderGraphics = settings.RenderGraphics;
				// Text, image and graphics rendering are forced on while annotations draw, so
				// appearance streams render in full. The caller's three values are put back after
				// the loop.
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;
				// Annotations are drawn only when InternalContext.Data is null.
				if (settings.InternalContext.Data == null)
				{
					for (int j = 0; j < this.page.Annotations.Count; j++)
					{
						if (this.stopped)
						{
							return;
						}
						bool visible = true;
						PdfCosDictionary optionalContent = this.page.Annotations[j].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (optionalContent != null)
						{
							// Optional-content membership (/OC) is evaluated by the page parser
							// against the layer target. Annotations that are not visible are
							// skipped.
							visible = parser.EditAspect(optionalContent, settings.LayerRenderTarget);
						}
						if (visible)
						{
							bool draw;
							// Widgets follow their field visibility and RenderFormFields. Other
							// annotations need RenderAnnotations and must be neither Hidden nor
							// Invisible.
							if (this.page.Annotations[j].Type == PdfAnnotationType.Widget)
							{
								draw = (this.page.Annotations[j] as PdfFieldWidget).Visibility != PdfFieldWidgetVisibility.Hidden && settings.RenderFormFields;
							}
							else
							{
								draw = settings.RenderAnnotations && !this.page.Annotations[j].Hidden && !this.page.Annotations[j].Invisible;
							}
							if (draw)
							{
								this.DrawAnnotationAppearance(this.page.Annotations[j], -1);
							}
						}
					}
					settings.RenderText = renderText;
					settings.RenderImages = renderImages;
					settings.RenderGraphics = renderGraphics;
				}
				target.InsertLine();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.SkipOperator || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
			catch (Exception exception)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, exception.Message);
				this.renderingErrors.Add(renderingError);
			}
		}

		/// <summary>
		/// Same setup as RenderPageContent, but the body draws only the given annotation, with the
		/// given checkState, and then calls InsertLine on the target. It uses the same
		/// rethrow-or-record rules.
		/// </summary>
		internal void ReplaceRegistry(PdfAnnotation annotation, WindowContext target, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> options, int checkState)
		{
			this.layerRenderTarget = settings.LayerRenderTarget;
			this.renderingDictionary = settings.InsertLine;
			this.fontSubstitution = settings.FontSubstitution;
			this.globalCache = settings.GlobalCache;
			this.useRendererMatrix = options.ContainsKey(MethodInvoker.ExtractTreeNode(3650));
			this.errorHandling = settings.ErrorHandling;
			this.imageDecoderContext = new PdfImageDecoderContext();
			this.imageDecoderContext.DecodeForRendering = options.ContainsKey(MethodInvoker.ExtractTreeNode(30431));
			this.imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(MethodInvoker.ExtractTreeNode(3650));
			this.imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(MethodInvoker.ExtractTreeNode(30464));
			this.imageDecoderContext.DecodeToBgra = options.ContainsKey(MethodInvoker.ExtractTreeNode(30501));
			this.imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(MethodInvoker.ExtractTreeNode(30526));
			this.imageDecoderContext.Force32BitImages = options.ContainsKey(MethodInvoker.ExtractTreeNode(30565));
			if (this.stopped)
			{
				return;
			}
			this.threadedRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || target is ConditionQueue;
			this.renderThreadCount = settings.RenderThreadCount;
			if (this.renderThreadCount == 0)
			{
				this.renderThreadCount = 1;
			}
			try
			{
				new MemoryLoader(this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.InsertLine, this.threadedRendering, this.renderThreadCount);
				this.DrawAnnotationAppearance(annotation, checkState);
				target.InsertLine();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.SkipOperator || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
			catch (Exception exception)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, exception.Message);
				this.renderingErrors.Add(renderingError);
			}
		}

		/// <summary>
		/// Picks an appearance stream and maps its /BBox onto the annotation's /Rect. Check widgets
		/// choose between their checked and unchecked normal appearances. Other annotations use
		/// NormalAppearance.
		/// </summary>
		private void DrawAnnotationAppearance(PdfAnnotation annotation, int checkState)
		{
			PdfCosStream appearanceStream = null;
			PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
			if (checkWidget != null)
			{
				PdfAnnotationAppearance appearance = (checkState == -1 ? checkWidget.Checked : checkState == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
				if (appearance != null)
				{
					appearanceStream = appearance.CosDictionary as PdfCosStream;
				}
			}
			else if (annotation.NormalAppearance != null)
			{
				appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}
			// Only non-check annotations without an appearance get one generated, and only when
			// their visual rectangle has a positive width and height. Check widgets are never
			// generated here.
			if (appearanceStream == null && checkWidget == null)
			{
				if (annotation.VisualRectangle != null)
				{
					PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
					if (visualRectangle.Width > 0.0)
					{
						if (visualRectangle.Height > 0.0)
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
				PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (rect != null)
				{
					double llx, lly, urx, ury;
					this.ReadRectangle(rect, out llx, out lly, out urx, out ury);
					double width = urx - llx;
					double height = ury - lly;
					PdfCosArray bbox = appearanceStream[PdfNames.BBox] as PdfCosArray;
					// The appearance is skipped when the rect width or height is 0, or is 65535 or
					// more.
					if (bbox != null && width != 0.0 && height != 0.0 && width < 65535.0 && height < 65535.0)
					{
						double[] box = new double[4];
						this.ReadRectangle(bbox, out box[0], out box[1], out box[2], out box[3]);
						PdfCosArray matrix = appearanceStream[PdfNames.Matrix] as PdfCosArray;
						// The BBox is passed to PaneTree.TestCommand with the appearance /Matrix,
						// or with an identity matrix when /Matrix is absent, before the scales are
						// derived from it.
						PaneTree.TestCommand(matrix != null ? PaneTree.RemoveXmlFile(matrix) : new PdfMatrix(), box);
						// The scale fits the box to the rect. For a rect of [100 200 300 250] and
						// a box of [0 0 100 25], both scales are 2. A zero-width or zero-height
						// box gives a scale of 0 on that axis instead of a division by zero.
						double scaleX = (box[2] == box[0]) ? 0.0 : width / (box[2] - box[0]);
						double scaleY = (box[3] == box[1]) ? 0.0 : height / (box[3] - box[1]);
						double translateX = -(box[0] * scaleX);
						double translateY = -(box[1] * scaleY);
						// In page rendering (checkState −1), the offset moves the box to the
						// rect's lower-left corner, giving (100, 200) in the example. When one
						// annotation is rendered alone, only the box origin is cancelled, so it
						// draws at the origin that TestView's page matrix expects.
						if (checkState == -1)
						{
							translateX = llx - box[0] * scaleX;
							translateY = lly - box[1] * scaleY;
						}
						PdfRenderingGraphicsState graphicsState = new PdfRenderingGraphicsState();
						graphicsState.CTM = new PdfMatrix(scaleX, 0.0, 0.0, scaleY, translateX, translateY);
						this.DrawFormXObject(appearanceStream, graphicsState, false);
					}
				}
			}
		}

		/// <summary>
		/// Reads four numbers and swaps the corners where needed so that llx ≤ urx and lly ≤ ury.
		/// For example, [300 250 100 200] becomes 100 200 300 250.
		/// </summary>
		private void ReadRectangle(PdfCosArray array, out double llx, out double lly, out double urx, out double ury)
		{
			llx = array.GetElementAsNumber(0);
			lly = array.GetElementAsNumber(1);
			urx = array.GetElementAsNumber(2);
			ury = array.GetElementAsNumber(3);
			if (urx < llx)
			{
				double swap = urx;
				urx = llx;
				llx = swap;
			}
			if (ury < lly)
			{
				double swap = ury;
				ury = lly;
				lly = swap;
			}
		}

		/// <summary>
		/// Subscribes this instance's callbacks to every drawing event of a parser. DetachHandlers
		/// must be called with the same parser afterwards, or the parser keeps references to these
		/// callbacks.
		/// </summary>
		private void AttachHandlers(MemoryLoader parser)
		{
			parser.captionSet += new ControlSite(this.SaveGraphicsState);
			parser.childAddress += new DialogList(this.RestoreGraphicsState);
			parser.timerAvailable += new LineSet(this.UpdateGraphicsState);
			parser.logInstance += new ComponentLayout(this.StrokePath);
			parser.activeSession += new AssemblyToken(this.FillPath);
			parser.activeQuery += new CommandStack(this.FillStrokePath);
			parser.activePropStore += new ViewContext(this.ClipPath);
			parser.addressSet += new ViewLoader(this.PaintShading);
			parser.lastUrl += new FormStream(this.ApplySoftMask);
			parser.userDataMap += new SelectionTree(this.DrawImage);
			parser.managerInstance += new SelectionTree(this.DrawImageMask);
			parser.urlInstance += new ProjectList(this.DrawFormXObject);
			parser.keywordsCollection += new ContextScope(this.SetPattern);
			parser.logEnabled += new IconService(this.DrawText);
		}

		private void DetachHandlers(MemoryLoader parser)
		{
			// Removing a newly created delegate works because delegate equality compares the
			// target and the method, not the delegate instance.
			parser.captionSet -= new ControlSite(this.SaveGraphicsState);
			parser.childAddress -= new DialogList(this.RestoreGraphicsState);
			parser.timerAvailable -= new LineSet(this.UpdateGraphicsState);
			parser.logInstance -= new ComponentLayout(this.StrokePath);
			parser.activeSession -= new AssemblyToken(this.FillPath);
			parser.activeQuery -= new CommandStack(this.FillStrokePath);
			parser.activePropStore -= new ViewContext(this.ClipPath);
			parser.addressSet -= new ViewLoader(this.PaintShading);
			parser.lastUrl -= new FormStream(this.ApplySoftMask);
			parser.userDataMap -= new SelectionTree(this.DrawImage);
			parser.managerInstance -= new SelectionTree(this.DrawImageMask);
			parser.urlInstance -= new ProjectList(this.DrawFormXObject);
			parser.keywordsCollection -= new ContextScope(this.SetPattern);
			parser.logEnabled -= new IconService(this.DrawText);
		}

		private void SaveGraphicsState(PdfRenderingGraphicsState state)
		{
			this.renderTarget.ToggleDockingPane(state);
		}

		private void RestoreGraphicsState(PdfRenderingGraphicsState state)
		{
			this.renderTarget.CleanNode(state);
		}

		private void UpdateGraphicsState(PdfRenderingGraphicsState state)
		{
			this.renderTarget.ProcessTemplate(state);
		}

		/// <summary>
		/// Strokes with the current stroke color space. When no stroke color space is set, nothing
		/// is drawn. A pattern color space with a pattern is handled inside a save/restore pair on
		/// the target. The path is passed to LoadGroup first, then the shading or tiling pattern is
		/// painted. ClipDepth is decremented before the restore so the depth matches again. A
		/// pattern color space without a pattern falls through to the plain stroke.
		/// </summary>
		private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
		{
			if (state.StrokeColorSpace != null)
			{
				if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (state.StrokePattern != null)
					{
						if (state.StrokePattern.Shading != null)
						{
							this.renderTarget.ToggleDockingPane(state);
							this.renderTarget.LoadGroup(path, state);
							this.renderTarget.FreeComponent(state.StrokePattern.Shading, state, false, true);
							state.ClipDepth--;
							this.renderTarget.CleanNode(state);
							return;
						}
						this.renderTarget.ToggleDockingPane(state);
						this.renderTarget.LoadGroup(path, state);
						this.renderTarget.ShowTreeNode(path, state, this.pageMatrix, true);
						state.ClipDepth--;
						this.renderTarget.CleanNode(state);
						return;
					}
				}
				this.renderTarget.DisposeResource(path, state, isText);
			}
		}

		/// <summary>
		/// Fills the path and mirrors StrokePath. A shading pattern or tiling pattern is painted
		/// inside a save/restore pair after SelectBookmark with the fill mode. A plain fill goes to
		/// CloneVector.
		/// </summary>
		private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			if (state.FillColorSpace != null)
			{
				if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (state.FillPattern != null)
					{
						if (state.FillPattern.Shading != null)
						{
							this.renderTarget.ToggleDockingPane(state);
							this.renderTarget.SelectBookmark(path, state, fillMode, isText);
							this.renderTarget.FreeComponent(state.FillPattern.Shading, state, isText, false);
							state.ClipDepth = state.ClipDepth - 1;
							this.renderTarget.CleanNode(state);
							return;
						}
						this.renderTarget.ToggleDockingPane(state);
						this.renderTarget.SelectBookmark(path, state, fillMode, isText);
						this.renderTarget.ShowTreeNode(path, state, this.pageMatrix, isText);
						state.ClipDepth = state.ClipDepth - 1;
						this.renderTarget.CleanNode(state);
						return;
					}
				}
				this.renderTarget.CloneVector(path, state, fillMode, isText);
			}
		}

		/// <summary>
		/// The fill runs before the stroke so the outline is painted on top. For a zero line width,
		/// MiterLimit is set to 0 only while the stroke runs, and the saved value is put back
		/// afterwards.
		/// </summary>
		private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			this.FillPath(path, state, fillMode, isText);
			double miterLimit = state.MiterLimit;
			if (state.LineWidth == 0.0)
			{
				state.MiterLimit = 0.0;
			}
			this.StrokePath(path, state, isText);
			if (state.LineWidth == 0.0)
			{
				state.MiterLimit = miterLimit;
			}
		}

		private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			// Calls ToggleDockingPane on the path before handing it to the target's
			// SelectBookmark. DrawFormXObject and DrawText route their clips through this same
			// method.
			path.ToggleDockingPane();
			this.renderTarget.SelectBookmark(path, state, fillMode, isText);
		}

		private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			this.renderTarget.FreeComponent(shading, state, true, false);
		}

		private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.renderTarget.SortBookmark(image, state);
		}

		private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.renderTarget.DeployNetwork(image, state);
		}

		/// <summary>
		/// Renders a form XObject as a nested parse. The form state copies the caller's state, and
		/// its CTM is the caller's CTM combined with the form /Matrix. A /BBox with fewer than four
		/// numbers, or no /BBox at all, draws nothing.
		/// </summary>
		private void DrawFormXObject(PdfCosStream formStream, PdfRenderingGraphicsState state, bool isGlyph)
		{
			PdfMatrix formMatrix = new PdfMatrix(state.CTM);
			PdfFormXObject form = new PdfFormXObject(formStream);
			PdfMatrix matrix = form.Matrix;
			if (matrix != null)
			{
				formMatrix.Multiply(matrix, false);
			}
			PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(state);
			formState.RebuildSymbol = true;
			formState.CTM = formMatrix;
			formState.AddSymbol = MethodInvoker.ExtractTreeNode(30598);
			PdfCosArray bbox = formStream[PdfNames.BBox] as PdfCosArray;
			if (bbox != null)
			{
				double[] box = QueueCollection.ExtractTreeNode(bbox);
				// A box of exactly [32768 32768 −32768 −32768] is returned without drawing.
				if (box.Length >= 4 && box[0] == 32768.0 && box[1] == 32768.0 && box[2] == -32768.0 && box[3] == -32768.0)
				{
					return;
				}
				if (box.Length >= 4)
				{
					ExtensibleGraphicPath clipPath = new BookmarkScope(box);
					// With a non-normal blend mode or a soft mask, and without renderer matrices,
					// formMatrix is passed to PaneTree.TestCommand together with the box.
					if (state.BlendMode != PdfBlendMode.Normal || state.IncreaseVector != null)
					{
						if (!this.useRendererMatrix)
						{
							PaneTree.TestCommand(formMatrix, box);
						}
					}
					// A transparency group is opened before the state save and closed after the
					// matching restore. The group calls therefore enclose the clip and the nested
					// content.
					PdfTransparencyGroup group = form.TransparencyGroup as PdfTransparencyGroup;
					if (group != null)
					{
						if (state.BlendMode == PdfBlendMode.Normal && !this.useRendererMatrix)
						{
							PaneTree.TestCommand(formMatrix, box);
						}
						this.BeginTransparencyGroup(box, formState, group);
					}
					this.SaveGraphicsState(formState);
					formMatrix = formState.CTM;
					this.ClipPath(clipPath, formState, PdfFillMode.Winding, false);
					// The nested parser starts from formState and shares the work buffer and the
					// graphic path. It is listed in activeParsers so that SaveTemplate can stop
					// it.
					MemoryLoader parser = new MemoryLoader(formState, this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, this.graphicPath, this.layerRenderTarget, this.renderingDictionary, this.threadedRendering, this.renderThreadCount);
					parser.DeleteLine = this.errorHandling;
					parser.activeVariable = this.fontSubstitution;
					parser.Context = new PdfFormXObject(formStream);
					parser.DeployMenuItem = this.imageDecoderContext;
					this.activeParsers.Add(parser);
					this.AttachHandlers(parser);
					try
					{
						// Only page-content errors are handled here, and they are rethrown under
						// SkipOperator or ThrowExceptionForAnyErrors. Other exceptions pass on to
						// the caller's catch blocks.
						parser.ParseContent(formStream.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						if (this.errorHandling == PdfRenderingErrorHandling.SkipOperator || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}
					parser.HandleEndParsing();
					this.DetachHandlers(parser);
					this.activeParsers.Remove(parser);
					this.RestoreGraphicsState(formState);
					if (group != null)
					{
						this.EndTransparencyGroup(state, group);
					}
				}
			}
		}

		/// <summary>
		/// When a soft mask is present, its /BBox is prepared and sent to the target's TestView.
		/// Without renderer matrices, the box goes through PaneTree.TestCommand with the mask
		/// matrix and then with pageMatrix. With renderer matrices, the CTM is swapped for the mask
		/// matrix only during TestView and then put back. SortStream is called in every case.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState state)
		{
			if (state.IncreaseVector != null)
			{
				double[] box = QueueCollection.ExtractTreeNode(state.IncreaseVector.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix maskMatrix = new PdfMatrix(state.CTM);
				PdfMatrix savedMatrix = state.CTM;
				if (state.IncreaseVector.Mask.Matrix != null)
				{
					maskMatrix.Multiply(state.IncreaseVector.Mask.Matrix, false);
				}
				if (!this.useRendererMatrix)
				{
					PaneTree.TestCommand(maskMatrix, box);
					PaneTree.TestCommand(this.pageMatrix, box);
				}
				else
				{
					state.CTM = maskMatrix;
				}
				this.renderTarget.TestView(box, state);
				state.CTM = savedMatrix;
				// The mask form is drawn with no soft mask, Normal blending and full opacity, so
				// the mask content is not blended or masked by the state it defines.
				PdfRenderingGraphicsState maskState = new PdfRenderingGraphicsState(state);
				maskState.IncreaseVector = null;
				maskState.BlendMode = PdfBlendMode.Normal;
				maskState.FillAlpha = 1.0;
				maskState.StrokeAlpha = 1.0;
				PdfGroupXObject transparencyGroup = state.IncreaseVector.Mask.TransparencyGroup;
				// The mask's own transparency group is removed while the mask is drawn and
				// restored afterwards. This stops DrawFormXObject from opening a group for it.
				state.IncreaseVector.Mask.TransparencyGroup = null;
				this.DrawFormXObject(state.IncreaseVector.Mask.CosDictionary as PdfCosStream, maskState, false);
				state.IncreaseVector.Mask.TransparencyGroup = transparencyGroup;
				this.renderTarget.SaveTemplate(state);
			}
			this.renderTarget.SortStream(state);
		}

		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			this.renderTarget.SaveNetwork(pattern, state);
		}

		private void EndPattern(GraphicPattern pattern)
		{
			this.renderTarget.RegisterControl(pattern);
		}

		/// <summary>
		/// Handles only pattern dictionaries whose /PatternType is 1 (the default when missing).
		/// PaintType 1 builds a colored tiling pattern, and any other value builds an uncolored
		/// one. XStep and YStep default to 0, and Matrix defaults to identity. The pattern cell is
		/// parsed into the target between BeginPattern and EndPattern, using a fresh state whose
		/// CTM is the pattern matrix and the AllContent layer target.
		/// </summary>
		private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1.0) == 1)
			{
				PdfTilingPattern tilingPattern = null;
				int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1.0);
				if (paintType == 1)
				{
					tilingPattern = new PdfColoredTilingPattern(1.0, 1.0);
				}
				else
				{
					tilingPattern = new PdfUncoloredTilingPattern(1.0, 1.0);
				}
				tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
				GraphicPattern pattern = new GraphicPattern();
				pattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0.0);
				pattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0.0);
				double[] matrixValues = new double[] { 1.0, 0.0, 0.0, 1.0, 0.0, 0.0 };
				PdfCosArray matrix = patternDictionary[PdfNames.Matrix] as PdfCosArray;
				if (matrix != null)
				{
					matrixValues = QueueCollection.ExtractTreeNode(matrix);
				}
				pattern.Matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
				PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();
				patternState.CTM = new PdfMatrix(pattern.Matrix);
				PdfCosArray bbox = patternDictionary[PdfNames.BBox] as PdfCosArray;
				PdfPatternColorSpace patternColorSpace;
				double[] color;
				if (bbox != null)
				{
					double[] box = QueueCollection.ExtractTreeNode(bbox);
					// Without a /BBox of at least four numbers, the cell is not rendered, but the
					// pattern is still assigned to the state below.
					if (box.Length >= 4)
					{
						pattern.Bbox = box;
						this.BeginPattern(pattern, patternState);
						MemoryLoader parser = new MemoryLoader(patternState, this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, this.graphicPath, PdfLayerRenderTarget.AllContent, this.renderingDictionary, this.threadedRendering, this.renderThreadCount);
						parser.Context = tilingPattern.PatternContainer;
						parser.DeployMenuItem = this.imageDecoderContext;
						parser.DeleteLine = this.errorHandling;
						this.AttachHandlers(parser);
						parser.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
						this.DetachHandlers(parser);
						this.EndPattern(pattern);
					}
				}
				if (isStroke)
				{
					color = state.StrokeColor;
					state.StrokePattern = pattern;
					patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					color = state.FillColor;
					state.FillPattern = pattern;
					patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
				}
				// An uncolored pattern takes its color from the current color. That color is
				// converted from the base color space named at index 1 of the pattern color-space
				// array, and only the three names listed map to RGB, CMYK or gray.
				if (paintType == 2)
				{
					PdfColorSpace baseColorSpace = null;
					PdfCosArray colorSpaceArray = patternColorSpace.CosObject as PdfCosArray;
					if (colorSpaceArray != null && colorSpaceArray.Length > 1 && colorSpaceArray[1] is PdfCosName)
					{
						string colorSpaceName = (colorSpaceArray[1] as PdfCosName).Value;
						if (colorSpaceName == MethodInvoker.ExtractTreeNode(3009))
						{
							baseColorSpace = new PdfRgbColorSpace();
						}
						else if (colorSpaceName == MethodInvoker.ExtractTreeNode(3030))
						{
							baseColorSpace = new PdfCmykColorSpace();
						}
						else if (colorSpaceName == MethodInvoker.ExtractTreeNode(3053))
						{
							baseColorSpace = new PdfGrayColorSpace();
						}
						if (baseColorSpace != null)
						{
							byte[] rgb = new byte[3];
							baseColorSpace.ConvertToRgb(color, 0, rgb, 0);
							// Packs the RGB bytes into an ARGB int with alpha 0xFF. For example,
							// rgb (255, 0, 0) gives −16777216 + 16711680 = −65536, which is
							// 0xFFFF0000.
							pattern.ArgbFill = -16777216 + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the outlines of the current text run into the shared graphicPath and paints them
		/// in the text rendering mode. Each glyph matrix is the text matrix from BuildServer with
		/// its translation replaced by the glyph's X and Y.
		/// </summary>
		private void DrawText(PdfRenderingGraphicsState state)
		{
			if (state.QuoteBitmap.ExitStream.ProcessTemplate.UncheckTemplate == SolutionConverter.activeUrl)
			{
				this.DrawType3Text(state);
				return;
			}
			PdfMatrix glyphMatrix = null;
			this.graphicPath.LoadGroup();
			int pointIndex = 0;
			int glyph = 0;
			while (glyph < state.RegisterAspect.Count)
			{
				glyphMatrix = new PdfMatrix(state.BuildServer);
				glyphMatrix.TX = state.RegisterAspect[glyph].X;
				glyphMatrix.TY = state.RegisterAspect[glyph].Y;
				if (state.RegisterAspect[glyph].VectorGlyph != null)
				{
					for (int contour = 0; contour < state.RegisterAspect[glyph].VectorGlyph.ExtractTreeNode.Count; contour++)
					{
						this.graphicPath.ShowTreeNode(glyphMatrix.TX, glyphMatrix.TY);
						// The point count is recorded before the contour is added, so
						// ProcessTemplate transforms only the points just appended and leaves
						// earlier glyphs untouched.
						pointIndex = this.graphicPath.PointsCount;
						this.graphicPath.SearchImage(state.RegisterAspect[glyph].VectorGlyph.ExtractTreeNode[contour]);
						this.graphicPath.ProcessTemplate(glyphMatrix, pointIndex);
						this.graphicPath.ToggleDockingPane();
					}
				}
				glyph++;
			}
			this.graphicPath.DeployNetwork();
			// A clip collected by earlier clip-mode text is applied before the next visible text
			// run is drawn, and then cleared.
			if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
			{
				if (state.UpdateDomain != null)
				{
					this.ClipPath(state.UpdateDomain, state, PdfFillMode.Winding, false);
					state.UpdateDomain = null;
				}
			}
			switch (state.TextRenderingMode)
			{
			case PdfTextRenderingMode.Fill:
				this.FillPath(this.graphicPath, state, PdfFillMode.Winding, true);
				return;
			case PdfTextRenderingMode.Stroke:
				this.StrokePath(this.graphicPath, state, true);
				return;
			case PdfTextRenderingMode.FillStroke:
				this.FillPath(this.graphicPath, state, PdfFillMode.Winding, true);
				this.StrokePath(this.graphicPath, state, true);
				return;
			case PdfTextRenderingMode.FillClip:
				this.FillPath(this.graphicPath, state, PdfFillMode.Winding, true);
				this.ClipPath(this.graphicPath, state, PdfFillMode.Winding, true);
				return;
			case PdfTextRenderingMode.StrokeClip:
				this.StrokePath(this.graphicPath, state, true);
				this.ClipPath(this.graphicPath, state, PdfFillMode.Winding, true);
				return;
			case PdfTextRenderingMode.FillStrokeClip:
				this.FillPath(this.graphicPath, state, PdfFillMode.Winding, true);
				this.StrokePath(this.graphicPath, state, true);
				this.ClipPath(this.graphicPath, state, PdfFillMode.Winding, true);
				return;
			// Clip mode paints nothing. It only collects the outline into UpdateDomain. Modes not
			// listed return without drawing.
			case PdfTextRenderingMode.Clip:
				break;
			default:
				return;
			}
			if (state.UpdateDomain != null)
			{
				state.UpdateDomain.SearchImage(this.graphicPath);
			}
			else
			{
				// A new path copied from graphicPath is stored, because graphicPath is rebuilt on
				// the next text event.
				state.UpdateDomain = new ExtensibleGraphicPath((GraphicPath)this.graphicPath);
			}
		}

		/// <summary>
		/// Draws Type 3 glyphs by turning each glyph's content stream into a form XObject. A font
		/// without /Resources gets the page's /Resources written into its font dictionary. The
		/// glyph state strokes with the fill color. For each glyph, the CTM becomes the caller's
		/// CTM combined with the glyph matrix. Glyphs with no stream are skipped.
		/// </summary>
		private void DrawType3Text(PdfRenderingGraphicsState state)
		{
			PdfMatrix glyphMatrix = null;
			ActivitySerializer font = state.QuoteBitmap.ExitStream.ProcessTemplate as ActivitySerializer;
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
			}
			PdfRenderingGraphicsState glyphState = new PdfRenderingGraphicsState(state);
			glyphState.StrokeColor = state.FillColor;
			glyphState.StrokeColorSpace = state.FillColorSpace;
			double[] glyphMetrics = new double[3];
			for (int glyph = 0; glyph < glyphState.RegisterAspect.Count; glyph++)
			{
				glyphMatrix = new PdfMatrix(glyphState.BuildServer);
				glyphMatrix.TX = glyphState.RegisterAspect[glyph].X;
				glyphMatrix.TY = glyphState.RegisterAspect[glyph].Y;
				glyphState.CTM.UpdateFrom(state.CTM);
				glyphState.CTM.Multiply(glyphMatrix);
				PdfMatrix fontMatrix = font.GenerateContext;
				PdfStream glyphStream = font.RegisterDomain(glyphState.RegisterAspect[glyph].GlyphIndex);
				if (glyphStream != null)
				{
					glyphState.QuoteBitmap.RebuildImage(glyphState.RegisterAspect[glyph].GlyphIndex, glyphMetrics);
					// The glyph metric buffer is reused for every glyph. A zero third value is
					// replaced with 10, so the square /BBox [−m·10 −m·10 m·10 m·10] becomes [−100
					// −100 100 100] rather than being degenerate.
					if (glyphMetrics[2] == 0.0)
					{
						glyphMetrics[2] = 10.0;
					}
					glyphStream.Position = 0L;
					byte[] glyphData = new byte[glyphStream.Length];
					glyphStream.Read(glyphData, 0, glyphData.Length);
					PdfCosStream glyphForm = new PdfCosStream();
					glyphForm.Stream = glyphData;
					PdfCosArray bbox = new PdfCosArray();
					bbox.Add(new PdfCosNumber(-glyphMetrics[2] * 10.0));
					bbox.Add(new PdfCosNumber(-glyphMetrics[2] * 10.0));
					bbox.Add(new PdfCosNumber(glyphMetrics[2] * 10.0));
					bbox.Add(new PdfCosNumber(glyphMetrics[2] * 10.0));
					glyphForm[PdfNames.BBox] = bbox;
					PdfCosArray matrix = new PdfCosArray();
					matrix.Add(new PdfCosNumber(fontMatrix.M11));
					matrix.Add(new PdfCosNumber(fontMatrix.M12));
					matrix.Add(new PdfCosNumber(fontMatrix.M21));
					matrix.Add(new PdfCosNumber(fontMatrix.M22));
					matrix.Add(new PdfCosNumber(fontMatrix.TX));
					matrix.Add(new PdfCosNumber(fontMatrix.TY));
					// The font matrix becomes the form /Matrix, so DrawFormXObject maps glyph
					// space into text space.
					glyphForm[PdfNames.Matrix] = matrix;
					glyphForm[PdfNames.Resources] = glyphState.FontDictionary[PdfNames.Resources];
					this.DrawFormXObject(glyphForm, glyphState, true);
				}
			}
		}

		/// <summary>
		/// The device-space box is made from a copy that is passed through PaneTree.TestCommand
		/// with pageMatrix. The target receives both the original box and the copy.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			double[] deviceBox = new double[bbox.Length];
			Array.Copy(bbox, deviceBox, bbox.Length);
			PaneTree.TestCommand(this.pageMatrix, deviceBox);
			this.renderTarget.ReplaceRegistry(bbox, deviceBox, state, group);
		}

		private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.renderTarget.BuildControl(state, group);
		}
	}
}
