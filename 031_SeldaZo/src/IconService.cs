/*
 * Renders one PDF page, or a single annotation, by running content-stream parsers
 * (ActivatorProvider) and forwarding their drawing events to a BuilderResolver. ExtractPath builds
 * the page matrix and calls RenderPageContent, which merges the page content streams, parses them
 * with handlers attached and then draws the annotation appearances. SortBuilder does the same for
 * one widget through TestCommand and RenderAppearance. Form XObjects, soft masks, tiling patterns
 * and Type3 glyphs start nested parsers from inside the handlers, reusing the work buffer, parsing
 * path, cache, decoder context and error mode that the render methods copy into fields. ShowLine
 * sets a cancel flag and stops the parsers in flight, and the render loops check that flag between
 * steps; the builder field must be set before any event arrives, because every handler forwards to
 * it.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Imaging;
using System.IO;
using MivaFen.Forms;
using MivaFen.Annotations;

namespace SeldaZo
{
	/// <summary>
	/// Holds the settings and state for one page so that event handlers, which receive only
	/// graphics states and paths, can create nested parsers configured like the top-level one.
	/// </summary>
	internal class IconService
	{
		/// <summary>
		/// Reused for every text run in OnDrawText and handed to nested form and pattern parsers,
		/// so its contents are only valid until the next text event.
		/// </summary>
		ExtensibleGraphicPath parsingPath;
		bool useThreading;
		int threadCount;
		/// <summary>
		/// Shared by every parser created here; the constructor allocates 1048576 bytes when the
		/// settings supply none.
		/// </summary>
		byte[] workBuffer;
		/// <summary>
		/// When true, OnDrawFormXObject and OnApplySoftMask skip the DirectoryProvider.ExtractIcon
		/// bbox transforms, and the soft mask is drawn under a modified CTM instead.
		/// </summary>
		bool nextGenEngine;
		PdfPage page;
		int pageIndex;
		List<PdfRenderingError> errors;
		PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Page-to-device matrix built by ExtractPath or SortBuilder; used for tiling pattern
		/// fills, soft mask bounds and transparency group coordinates.
		/// </summary>
		PdfMatrix pageMatrix;
		BuilderResolver builder;
		/// <summary>
		/// Parsers currently parsing; each is added before ParseContent and removed afterwards so
		/// that ShowLine can stop it while it runs.
		/// </summary>
		List<ActivatorProvider> parsers;
		PdfImageDecoderContext decoderContext;
		PdfFontSubstitution fontSubstitution;
		Dictionary<long, object> globalCache;
		PdfLayerRenderTarget layerRenderTarget;
		PdfCosDictionary freeMemory;
		/// <summary>
		/// Set only by ShowLine and never cleared, so a cancelled instance renders nothing more.
		/// </summary>
		bool cancelled;

		#region IconService
		
		/// <summary>
		/// The errors list is kept by reference, so rendering errors are appended to the caller's
		/// list. A path supplied through the settings has OrderTreeNode called on it before reuse;
		/// otherwise a new path is created.
		/// </summary>
		internal IconService(PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> errors)
		{
			this.page = page;
			parsers = new List<ActivatorProvider>();
			cancelled = false;
			nextGenEngine = false;
			this.pageIndex = pageIndex;
			this.errors = errors;

			if (settings.InternalContext.RenderListWorkbuffer != null)
				workBuffer = settings.InternalContext.RenderListWorkbuffer;
			else
				workBuffer = new byte[1048576];

			if (settings.InternalContext.ParsingGraphicPath != null)
			{
				parsingPath = settings.InternalContext.ParsingGraphicPath;
				parsingPath.OrderTreeNode();
			}
			else
				parsingPath = new ExtensibleGraphicPath();
		}

		/// <summary>
		/// Returns the page index passed to the constructor.
		/// </summary>
		internal int ExitLine
		{
			get { return pageIndex; }
		}
		
		#endregion
		
		#region ExtractPath
		
		/// <summary>
		/// Full-page entry point: it builds pageMatrix from the crop box, falling back to the media
		/// box, and then renders the content unless ShowLine has already been called. pageWidth and
		/// pageHeight are only passed through.
		/// </summary>
		internal void ExtractPath(PdfTileRenderer rc, BuilderResolver resolver, double pageWidth, double pageHeight, PdfRendererSettings settings, Dictionary<string, string> props)
		{
			PdfStandardRectangle rect = page.CropBox;
			if (rect == null)
				rect = page.MediaBox;

			BoundingBox box = new BoundingBox(rect.LLX, rect.LLY, rect.URX, rect.URY);
			rect = new PdfStandardRectangle(box.X1, box.Y1, box.X2, box.Y2);
			pageMatrix = new PdfMatrix();

			double scaleX = 1;
			double scaleY = 1;

			// The translation brings the corner (LLX, URY) to the origin and the negative y scale
			// flips the axis, followed by the page rotation. With a crop box 0 0 612 792 and the
			// steps applied in the order written, (0,792) maps to (0,0) and (0,0) maps to (0,792).
			pageMatrix.Translate(-rect.LLX, -rect.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

			// With either key present, the surface bounds are moved to origin 0,0 at the same
			// width and height, and the renderer's own matrix replaces the one just built when rc
			// is given. RenderPageContent later recomputes nextGenEngine from the ViewDomain(3650)
			// key alone.
			if (props.ContainsKey(FormInvoker.ViewDomain(3650)) || props.ContainsKey(FormInvoker.ViewDomain(30406)))
			{
				nextGenEngine = true;

				if (settings.RenderingSurface != null)
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);

				if (rc != null)
					pageMatrix = rc.GraphicRenderer.GetRenderingMatrix(rect.LLX, rect.LLY, rect.URX, rect.URY, page.Rotation);
			}

			if (!cancelled)
			{
				// Must be set before RenderPageContent, because every event handler calls builder.
				builder = resolver;
				RenderPageContent(resolver, pageWidth, pageHeight, settings, props);
			}
		}
		
		#endregion
		
		#region SortBuilder
		
		/// <summary>
		/// Single-annotation entry point. The matrix uses only the widget's height, so drawing is
		/// relative to the widget rather than the page; without a Rect array nothing is rendered.
		/// </summary>
		internal void SortBuilder(PdfAnnotation widget, BuilderResolver resolver, double pageWidth, double pageHeight, PdfRendererSettings settings, Dictionary<string, string> props, int mode)
		{
			builder = resolver;
			PdfCosArray arrRect = widget.CosDictionary[PdfNames.Rect] as PdfCosArray;

			if (arrRect != null)
			{
				double height = 0;

				// The height is |Rect[3] − Rect[1]| and stays 0 when Rect has fewer than four
				// entries; for Rect [100 200 300 250] it is 50, and the translation by −50
				// followed by the y flip puts the widget's top edge at the origin.
				if (arrRect.Length > 3)
					height = Math.Abs(arrRect.GetElementAsNumber(3) - arrRect.GetElementAsNumber(1));

				pageMatrix = new PdfMatrix();

				double scaleX = 1;
				double scaleY = 1;

				pageMatrix.Translate(0, -height);
				pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

				if (props.ContainsKey(FormInvoker.ViewDomain(3650)) || props.ContainsKey(FormInvoker.ViewDomain(30406)))
				{
					nextGenEngine = true;

					if (settings.RenderingSurface != null)
						settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);

				}

				// mode is passed through as the appearance state, so values other than −1 place
				// the appearance at the origin instead of at the widget's page position.
				TestCommand(widget, resolver, pageWidth, pageHeight, settings, props, mode);
			}
		}
		
		#endregion
		
		#region ShowLine
		
		/// <summary>
		/// Cancels rendering: the flag stops the loops in this class and Stop is sent to every
		/// parser still in the list.
		/// </summary>
		internal void ShowLine()
		{
			cancelled = true;

			for (int i = 0; i < parsers.Count; i++)
				parsers[i].Stop();
		}
		
		#endregion
		
		#region RenderPageContent
		
		/// <summary>
		/// Copies the settings into fields so that handlers for nested forms, masks and patterns
		/// can build parsers configured the same way. It parses the page content, then draws the
		/// annotations, then calls resolver.UpdateReference.
		/// </summary>
		void RenderPageContent(BuilderResolver resolver, double pageWidth, double pageHeight, PdfRendererSettings settings, Dictionary<string, string> props)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			freeMemory = settings.FreeMemory;
			fontSubstitution = settings.FontSubstitution;
			globalCache = settings.GlobalCache;
			nextGenEngine = props.ContainsKey(FormInvoker.ViewDomain(3650));
			errorHandling = settings.ErrorHandling;
			PdfStandardRectangle rect = page.CropBox;

			if (rect == null)
				rect = page.MediaBox;

			// extract page content
			decoderContext = new PdfImageDecoderContext();
			// Each decoder option is switched on only by the presence of its key in props; the
			// key's value is never read.
			decoderContext.DecodeForRendering = props.ContainsKey(FormInvoker.ViewDomain(30431));
			decoderContext.DecodeForNextGenEngine = props.ContainsKey(FormInvoker.ViewDomain(3650));
			decoderContext.DecodeForNextGenNativeEngine = props.ContainsKey(FormInvoker.ViewDomain(30464));
			decoderContext.DecodeToBgra = props.ContainsKey(FormInvoker.ViewDomain(30501));
			decoderContext.AlignStrideTo4Bytes = props.ContainsKey(FormInvoker.ViewDomain(30526));
			decoderContext.Force32BitImages = props.ContainsKey(FormInvoker.ViewDomain(30565));

			// Contents can be an array of streams or a single stream; the array case is
			// concatenated into one stream so the parser sees a single operator sequence.
			PdfCosArray array = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream contentStream = null;

			if (array != null)
			{
				contentStream = new PdfBlockStream(); // array requires merge of content streams
				// The merged content is wrapped in q…Q so that state changes left by the page do
				// not carry over to the annotations drawn afterwards.
				contentStream.WriteByte((byte)'q'); // save graphics state
				contentStream.WriteByte((byte)'\n');

				for (int i = 0; i < array.Length; i++)
				{
					// Cancelling during the merge returns before anything is parsed or drawn.
					if (cancelled)
						return;

					PdfCosStream s = array[i] as PdfCosStream;

					if (s != null)
					{
						// Array entries that are not streams are skipped. The space written after
						// each stream keeps the last token of one stream from joining the first
						// token of the next.
						s.DecodedStream.WriteTo(contentStream);
						contentStream.WriteByte((byte)(' '));
					}
				}

				contentStream.WriteByte((byte)'Q'); // restore graphics state
				contentStream.WriteByte((byte)'\n');
				PdfPageRenderer.Build(contentStream, rect);
			}
			else
			{
				PdfCosStream pageContents = page.CosDictionary[PdfNames.Contents] as PdfCosStream;

				if (pageContents != null)
				{
					// A single stream is used directly, with a newline appended so that its final
					// operator is terminated.
					contentStream = pageContents.DecodedStream;
					contentStream.WriteByte((byte)('\n'));
					PdfPageRenderer.Build(contentStream, rect);
				}
			}

			if (cancelled)
				return;

			// Threading is on in a viewer context or with a positive thread count; otherwise only
			// when the resolver is an AssemblyEventArgs. A thread count of 0 becomes 1.
			if (settings.IsViewerContext || settings.RenderThreadCount > 0)
				useThreading = true;
			else
				useThreading = resolver is AssemblyEventArgs;

			threadCount = settings.RenderThreadCount;

			if (this.threadCount == 0)
				this.threadCount = 1;

			try
			{
				ActivatorProvider p = new ActivatorProvider(globalCache, pageIndex, errors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.FreeMemory, this.useThreading, this.threadCount);

				if (contentStream != null)
				{
					// Writing left the position at the end, so the stream is rewound before
					// parsing.
					contentStream.Position = 0;
					p.optionsLength = fontSubstitution;
					p.IncreaseView = decoderContext;
					p.Context = page;
					p.GenerateEmulator = errorHandling;
					// Handlers are attached only for the duration of the parse and then detached
					// and removed from the list, so the parser holds no reference to this instance
					// afterwards.
					parsers.Add(p);

					AttachHandlers(p);

					// A new empty set starts the form-recursion tracking for the page.
					p.ParseContent(contentStream, true, true, new HashSet<PdfCosDictionary>());

					DetachHandlers(p);
					parsers.Remove(p);
				}

				// The caller's text, image and graphics flags are saved and forced on while
				// annotation appearances are drawn, then restored after the loop.
				bool renderText = settings.RenderText;
				bool renderImages = settings.RenderImages;
				bool renderGraphics = settings.RenderGraphics;

				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;

				// Annotations are drawn only when InternalContext.Data is null.
				if (settings.InternalContext.Data == null)
				{
					bool render;

					// render form fields and annotations
					for (int i = 0; i < page.Annotations.Count; i++)
					{
						if (cancelled)
							return;

						render = true;

						PdfCosDictionary dic = page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;

						// An annotation with an OC dictionary is drawn only if the parser's
						// ProcessCondition accepts it for the current layer render target.
						if (dic != null)
							render = p.ProcessCondition(dic, settings.LayerRenderTarget);

						if (!render)
							continue;

						if (page.Annotations[i].Type == PdfAnnotationType.Widget)
						{
							// Widgets are skipped when invisible or when form-field rendering is
							// off; other annotations are skipped when annotation rendering is off
							// or they are hidden or invisible.
							PdfFieldWidget widget = page.Annotations[i] as PdfFieldWidget;

							if (widget.Visibility == PdfFieldWidgetVisibility.Invisible)
								continue;

							if (!settings.RenderFormFields)
								continue;
						}
						else if (!settings.RenderAnnotations || page.Annotations[i].Hidden || page.Annotations[i].Invisible)
							continue;

						// State −1 tells RenderAppearance to use the widget's own checked state
						// and its page position.
						RenderAppearance(page.Annotations[i], -1);
					}

					settings.RenderText = renderText;
					settings.RenderImages = renderImages;
					settings.RenderGraphics = renderGraphics;
				}

				resolver.UpdateReference();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.RenderEverything || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (PdfInvalidDataException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (Exception x)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, x.Message);
				errors.Add(error);
			}
		}
		
		#endregion
		
		#region TestCommand
		
		/// <summary>
		/// Prepares the same fields as RenderPageContent but parses no page content, then draws one
		/// annotation with mode as its state. Exceptions are handled in the same way as in
		/// RenderPageContent.
		/// </summary>
		internal void TestCommand(PdfAnnotation widget, BuilderResolver resolver, double pageWidth, double pageHeight, PdfRendererSettings settings, Dictionary<string, string> props, int mode)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			freeMemory = settings.FreeMemory;
			fontSubstitution = settings.FontSubstitution;
			globalCache = settings.GlobalCache;
			nextGenEngine = props.ContainsKey(FormInvoker.ViewDomain(3650));
			errorHandling = settings.ErrorHandling;

			decoderContext = new PdfImageDecoderContext();
			decoderContext.DecodeForRendering = props.ContainsKey(FormInvoker.ViewDomain(30431));
			decoderContext.DecodeForNextGenEngine = props.ContainsKey(FormInvoker.ViewDomain(3650));
			decoderContext.DecodeForNextGenNativeEngine = props.ContainsKey(FormInvoker.ViewDomain(30464));
			decoderContext.DecodeToBgra = props.ContainsKey(FormInvoker.ViewDomain(30501));
			decoderContext.AlignStrideTo4Bytes = props.ContainsKey(FormInvoker.ViewDomain(30526));
			decoderContext.Force32BitImages = props.ContainsKey(FormInvoker.ViewDomain(30565));

			if (cancelled)
				return;

			if (settings.IsViewerContext || settings.RenderThreadCount > 0)
				useThreading = true;
			else
				useThreading = resolver is AssemblyEventArgs;

			threadCount = settings.RenderThreadCount;

			if (this.threadCount == 0)
				this.threadCount = 1;

			try
			{
				ActivatorProvider p = new ActivatorProvider(globalCache, this.pageIndex, errors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.FreeMemory, this.useThreading, this.threadCount);
				RenderAppearance(widget, mode);
				resolver.UpdateReference();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.RenderEverything || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (PdfInvalidDataException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (Exception x)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, x.Message);
				errors.Add(error);
			}
		}
		
		#endregion
		
		#region RenderAppearance
		
		/// <summary>
		/// Draws an annotation's normal appearance stream as a form XObject scaled into the
		/// annotation's Rect.
		/// </summary>
		void RenderAppearance(PdfAnnotation widget, int state)
		{
			PdfCosStream appStream = null;
			PdfCheckWidget checkWidget = widget as PdfCheckWidget;

			if (checkWidget != null)
			{
				// For check widgets, state −1 follows Checked, state 1 forces the checked
				// appearance and any other value selects the unchecked one; for example, state 0
				// on a checked box draws the unchecked appearance.
				PdfAnnotationAppearance app = ((state == -1 && checkWidget.Checked) || state == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;

				if (app != null)
					appStream = app.CosDictionary as PdfCosStream;
			}
			else if (widget.NormalAppearance != null)
				appStream = widget.NormalAppearance.CosDictionary as PdfCosStream;

			// When a non-check annotation has no appearance but a positive visual size, an
			// appearance is generated with CreateAppearance(true) and read again; check widgets
			// never get a generated one.
			if (appStream == null && checkWidget == null)
			{
				if (widget.VisualRectangle != null)
				{
					PdfVisualRectangle vr = widget.VisualRectangle;

					if (vr.Width > 0 && vr.Height > 0)
					{
						widget.CreateAppearance(true);

						if (widget.NormalAppearance != null)
							appStream = widget.NormalAppearance.CosDictionary as PdfCosStream;
					}
				}
			}

			if (appStream != null)
			{
				PdfCosArray rectArray = widget.CosDictionary[PdfNames.Rect] as PdfCosArray;

				if (rectArray != null)
				{
					double x1, y1, x2, y2;
					GetRect(rectArray, out x1, out y1, out x2, out y2);
					double widgetWidth = x2 - x1;
					double widgetHeight = y2 - y1;

					PdfCosArray bboxArray = appStream[PdfNames.BBox] as PdfCosArray;

					// Drawing needs a BBox and a widget size that is non-zero and below 65535 on
					// both axes.
					if (bboxArray != null && widgetWidth != 0 && widgetHeight != 0 && widgetWidth < 65535 && widgetHeight < 65535)
					{
						double[] appBbox = new double[4];
						GetRect(bboxArray, out appBbox[0], out appBbox[1], out appBbox[2], out appBbox[3]);
						PdfCosArray matrixArray = appStream[PdfNames.Matrix] as PdfCosArray;
						// The appearance Matrix defaults to identity and is applied to the BBox
						// through ExtractIcon before the scale is measured.
						PdfMatrix appMatrix = matrixArray != null ? DirectoryProvider.SearchTextFile(matrixArray) : new PdfMatrix();
						DirectoryProvider.ExtractIcon(appMatrix, appBbox);
						// The scale maps the BBox span onto the widget span, or 0 for an empty
						// BBox. For Rect [100 200 300 250] and BBox [0 0 100 25] both scales are
						// 2; with state −1 the offsets become tx = 100 and ty = 200, otherwise 0
						// and 0.
						double scaleX = appBbox[2] == appBbox[0] ? 0 : widgetWidth / (appBbox[2] - appBbox[0]);
						double scaleY = appBbox[3] == appBbox[1] ? 0 : widgetHeight / (appBbox[3] - appBbox[1]);
						double tx = -(appBbox[0] * scaleX);
						double ty = -(appBbox[1] * scaleY);

						if (state == -1)
						{
							tx = x1 - appBbox[0] * scaleX;
							ty = y1 - appBbox[1] * scaleY;
						}

						PdfRenderingGraphicsState rs = new PdfRenderingGraphicsState();
						rs.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, tx, ty);

						// Each appearance starts its own resource set, so form-recursion tracking
						// from the page does not apply to it.
						OnDrawFormXObject(appStream, rs, false, new HashSet<PdfCosDictionary>());
					}
				}
			}
		}

		/// <summary>
		/// Reads four numbers and swaps them so that x1 ≤ x2 and y1 ≤ y2; for example, [300 250 100
		/// 200] yields 100, 200, 300, 250.
		/// </summary>
		void GetRect(PdfCosArray array, out double x1, out double y1, out double x2, out double y2)
		{
			x1 = array.GetElementAsNumber(0);
			y1 = array.GetElementAsNumber(1);
			x2 = array.GetElementAsNumber(2);
			y2 = array.GetElementAsNumber(3);

			if (x2 < x1)
			{
				double temp = x2;
				x2 = x1;
				x1 = temp;
			}

			if (y2 < y1)
			{
				double temp = y2;
				y2 = y1;
				y1 = temp;
			}
		}
		
		#endregion
		
		#region Events
		
		/// <summary>
		/// Subscribes fourteen handlers, one per drawing event; DetachHandlers must remove the same
		/// set after every parse.
		/// </summary>
		void AttachHandlers(ActivatorProvider p)
		{
			p.dataCount += new ProjectSerializer(OnBeginGroup);
			p.reasonInstance += new LineManager(OnEndGroup);
			p.reasonHandle += new ToolbarSite(OnUpdateState);
			p.logSet += new SolutionList(OnStrokePath);
			p.childCategory += new ControlStream(OnFillPath);
			p.outputHeader += new ServerQueue(OnFillStrokePath);
			p.parentSession += new PathQueue(OnClipPath);
			p.parentCancel += new SymbolConverter(OnShading);
			p.generatorCache += new DirectoryToken(OnApplySoftMask);
			p.nextUrl += new PathDictionary(OnDrawImage);
			p.nextUserData += new PathDictionary(OnDrawInlineImage);
			p.currentVersion += new AssemblyScope(OnDrawFormXObject);
			p.valuesAvailable += new ProcessCollection(OnTilingPattern);
			p.childSyncObject += new EmulatorAttribute(OnDrawText);
		}
		void DetachHandlers(ActivatorProvider p)
		{
			// Removal works with new delegate instances because delegates compare equal when their
			// target and method are the same.
			p.dataCount -= new ProjectSerializer(OnBeginGroup);
			p.reasonInstance -= new LineManager(OnEndGroup);
			p.reasonHandle -= new ToolbarSite(OnUpdateState);
			p.logSet -= new SolutionList(OnStrokePath);
			p.childCategory -= new ControlStream(OnFillPath);
			p.outputHeader -= new ServerQueue(OnFillStrokePath);
			p.parentSession -= new PathQueue(OnClipPath);
			p.parentCancel -= new SymbolConverter(OnShading);
			p.generatorCache -= new DirectoryToken(OnApplySoftMask);
			p.nextUrl -= new PathDictionary(OnDrawImage);
			p.nextUserData -= new PathDictionary(OnDrawInlineImage);
			p.currentVersion -= new AssemblyScope(OnDrawFormXObject);
			p.valuesAvailable -= new ProcessCollection(OnTilingPattern);
			p.childSyncObject -= new EmulatorAttribute(OnDrawText);
		}
		/// <summary>
		/// The group, state, image and shading handlers below pass their arguments straight to the
		/// builder.
		/// </summary>
		void OnBeginGroup(PdfRenderingGraphicsState rs)
		{
			builder.SortBuilder(rs);
		}
		void OnEndGroup(PdfRenderingGraphicsState rs)
		{
			builder.ShowLine(rs);
		}
		void OnUpdateState(PdfRenderingGraphicsState rs)
		{
			builder.ReplaceProcess(rs);
		}
		/// <summary>
		/// A pattern stroke with a shading opens a group, passes the path, draws the shading and
		/// closes the group; a tiling pattern draws through ClearConnection with pageMatrix
		/// instead. Both branches lower ClipDepth by one before ShowLine. Anything else is a plain
		/// stroke, and nothing is drawn without a stroke color space.
		/// </summary>
		void OnStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState rs, bool isStroke)
		{
			if (rs.StrokeColorSpace != null)
			{
				if (rs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && rs.StrokePattern != null)
				{
					if (rs.StrokePattern.Shading != null)
					{
						builder.SortBuilder(rs);
						builder.ListDevice(path, rs);
						builder.ShowDomain(rs.StrokePattern.Shading, rs, false, true);
						rs.ClipDepth--;
						builder.ShowLine(rs);
						return;
					}

					builder.SortBuilder(rs);
					builder.ListDevice(path, rs);
					builder.ClearConnection(path, rs, pageMatrix, true);
					rs.ClipDepth--;
					builder.ShowLine(rs);
					return;
				}

				builder.TestCommand(path, rs, isStroke);
			}
		}
		/// <summary>
		/// Works like OnStrokePath for fills. A Pattern color space whose FillPattern is null falls
		/// through to the plain FreeMemory fill, and nothing is drawn without a fill color space.
		/// </summary>
		void OnFillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState rs, PdfFillMode fillMode, bool isStroke)
		{
			if (rs.FillColorSpace != null)
			{
				if (rs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (rs.FillPattern != null)
					{
						if (rs.FillPattern.Shading != null)
						{
							builder.SortBuilder(rs);
							builder.ShowComponent(path, rs, fillMode, isStroke);
							builder.ShowDomain(rs.FillPattern.Shading, rs, isStroke, false);
							rs.ClipDepth = rs.ClipDepth - 1;
							builder.ShowLine(rs);
							return;
						}

						builder.SortBuilder(rs);
						builder.ShowComponent(path, rs, fillMode, isStroke);
						builder.ClearConnection(path, rs, pageMatrix, isStroke);
						rs.ClipDepth = rs.ClipDepth - 1;
						builder.ShowLine(rs);
						return;
					}
				}

				builder.FreeMemory(path, rs, fillMode, isStroke);
			}
		}
		/// <summary>
		/// Fill, then stroke. With LineWidth 0 the miter limit is set to 0 only for the stroke and
		/// restored afterwards; for example, a limit of 10 is seen as 0 by the stroke and is 10
		/// again afterwards.
		/// </summary>
		void OnFillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState rs, PdfFillMode fillMode, bool isStroke)
		{
			OnFillPath(path, rs, fillMode, isStroke);
			double miterLimit = rs.MiterLimit;

			if (rs.LineWidth == 0)
				rs.MiterLimit = 0;

			OnStrokePath(path, rs, isStroke);

			if (rs.LineWidth == 0)
				rs.MiterLimit = miterLimit;
		}
		/// <summary>
		/// Calls CloneXmlFile on the path before passing it to ShowComponent, which OnDrawText also
		/// does after each glyph outline.
		/// </summary>
		void OnClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState rs, PdfFillMode fillMode, bool isStroke)
		{
			path.CloneXmlFile();
			builder.ShowComponent(path, rs, fillMode, isStroke);
		}
		void OnShading(GraphicShading sh, PdfRenderingGraphicsState rs)
		{
			builder.ShowDomain(sh, rs, true, false);
		}
		void OnDrawImage(GraphicImage image, PdfRenderingGraphicsState rs)
		{
			builder.JoinToolbox(image, rs);
		}
		void OnDrawInlineImage(GraphicImage image, PdfRenderingGraphicsState rs)
		{
			builder.ExitProject(image, rs);
		}
		/// <summary>
		/// Draws a form under the CTM combined with the form Matrix, clipped to its BBox and
		/// wrapped in a group, with a nested parser. The set holds the forms currently being drawn:
		/// a form already in it is skipped to stop self-reference loops, and it is removed at the
		/// end so that sibling uses are still drawn.
		/// </summary>
		void OnDrawFormXObject(PdfCosStream stream, PdfRenderingGraphicsState rs, bool isSoftMask, HashSet<PdfCosDictionary> alreadyReadResources)
		{
			if (alreadyReadResources.Contains(stream))
				return;

			bool trackResources = alreadyReadResources.Add(stream);

			PdfMatrix m = new PdfMatrix(rs.CTM);
			PdfFormXObject form = new PdfFormXObject(stream);
			PdfMatrix form_m = form.Matrix;

			if (form_m != null)
				m.Multiply(form_m, false);

			// A child state is used so that changes made inside the form do not reach the caller's
			// state.
			PdfRenderingGraphicsState nrs = new PdfRenderingGraphicsState(rs);
			nrs.ResolveStream = true;
			nrs.CTM = m;
			nrs.ChangeResource = FormInvoker.ViewDomain(30598);

			PdfCosArray bboxArray = stream[PdfNames.BBox] as PdfCosArray;

			if (bboxArray != null)
			{
				double[] bbox = OptionsProvider.ViewDomain(bboxArray);

				// A BBox of exactly 32768, 32768, −32768, −32768 leaves without drawing anything.
				if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
					return;

				if (bbox.Length >= 4)
				{
					ExtensibleGraphicPath clip_path = new BookmarkDictionary(bbox);

					// Without the next-gen engine, the BBox is transformed by the form CTM when a
					// blend mode or soft mask is active, or when a transparency group has normal
					// blending.
					if (rs.BlendMode != PdfBlendMode.Normal || rs.SelectStub != null)
					{
						if (!nextGenEngine)
							DirectoryProvider.ExtractIcon(m, bbox);
					}

					PdfTransparencyGroup tg = form.TransparencyGroup as PdfTransparencyGroup;

					if (tg != null)
					{
						if (rs.BlendMode == PdfBlendMode.Normal && !nextGenEngine)
							DirectoryProvider.ExtractIcon(m, bbox);

						// The calls must nest: transparency group start, group start, clip, parse,
						// group end, transparency group end.
						BeginTransparencyGroup(bbox, nrs, tg);
					}

					OnBeginGroup(nrs);
					m = nrs.CTM;

					OnClipPath(clip_path, nrs, PdfFillMode.Nonzero, false);

					ActivatorProvider p = new ActivatorProvider(nrs, globalCache, pageIndex, errors, workBuffer, parsingPath, layerRenderTarget, freeMemory, useThreading, threadCount);
					p.GenerateEmulator = errorHandling;
					p.optionsLength = fontSubstitution;
					p.Context = new PdfFormXObject(stream);
					p.IncreaseView = decoderContext;
					parsers.Add(p);
					AttachHandlers(p);

					try
					{
						// The set of forms in progress is passed down so that nested forms see it.
						// Invalid content is swallowed unless the error mode demands a throw;
						// other exceptions propagate to the render method's catch.
						p.ParseContent(stream.DecodedStream, true, false, alreadyReadResources);
					}
					catch (PdfInvalidPageContentException)
					{
						if (errorHandling == PdfRenderingErrorHandling.RenderEverything || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							throw;
					}

					p.HandleEndParsing();

					DetachHandlers(p);
					parsers.Remove(p);

					OnEndGroup(nrs);

					if (tg != null)
						EndTransparencyGroup(rs, tg);
				}
			}

			if (trackResources)
				alreadyReadResources.Remove(stream);
		}
		/// <summary>
		/// Renders the soft mask's form into a mask region, then calls EditRegistry. SearchTemplate
		/// runs on every call, even when there is no soft mask.
		/// </summary>
		void OnApplySoftMask(PdfRenderingGraphicsState rs)
		{
			if (rs.SelectStub != null)
			{
				double[] bbox = OptionsProvider.ViewDomain(rs.SelectStub.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

				PdfMatrix m = new PdfMatrix(rs.CTM);
				PdfMatrix ctm = rs.CTM;

				if (rs.SelectStub.Mask.Matrix != null)
					m.Multiply(rs.SelectStub.Mask.Matrix, false);

				// Without the next-gen engine the mask BBox is transformed by the mask CTM and
				// then by pageMatrix; with it, rs.CTM is temporarily switched to the mask CTM and
				// restored after AddToolbar.
				if (!nextGenEngine)
				{
					DirectoryProvider.ExtractIcon(m, bbox);
					DirectoryProvider.ExtractIcon(pageMatrix, bbox);
				}
				else
					rs.CTM = m;

				builder.AddToolbar(bbox, rs);

				rs.CTM = ctm;
				// The mask content is drawn with a copy of the state that has no soft mask, normal
				// blending and full alpha, so that the mask is not masked or faded by the state
				// that uses it.
				PdfRenderingGraphicsState rs4 = new PdfRenderingGraphicsState(rs);
				rs4.SelectStub = null;
				rs4.BlendMode = PdfBlendMode.Normal;
				rs4.FillAlpha = 1;
				rs4.StrokeAlpha = 1;
				PdfGroupXObject old_stg = rs.SelectStub.Mask.TransparencyGroup;
				// The mask's transparency group is cleared only while its form is drawn and then
				// restored.
				rs.SelectStub.Mask.TransparencyGroup = null;
				OnDrawFormXObject(rs.SelectStub.Mask.CosDictionary as PdfCosStream, rs4, false, new HashSet<PdfCosDictionary>());

				rs.SelectStub.Mask.TransparencyGroup = old_stg;
				builder.EditRegistry(rs);
			}

			builder.SearchTemplate(rs);
		}
		void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState rs)
		{
			builder.PrintNode(pattern, rs);
		}
		void EndPattern(GraphicPattern pattern)
		{
			builder.TestProcess(pattern);
		}
		/// <summary>
		/// Handles only PatternType 1, which is also the default. The pattern cell is parsed into a
		/// GraphicPattern between BeginPattern and EndPattern and attached to the stroke or fill
		/// state.
		/// </summary>
		void OnTilingPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState rs, bool isStroke, HashSet<PdfCosDictionary> alreadyReadResources)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				PdfTilingPattern tilingPattern = null;
				// PaintType 1, or an absent entry, gives a coloured pattern; any other value gives
				// an uncoloured one. XStep and YStep default to 0 and Matrix defaults to identity.
				int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

				if (paintType == 1)
					tilingPattern = new PdfColoredTilingPattern(1, 1);
				else
					tilingPattern = new PdfUncoloredTilingPattern(1, 1);

				tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
				GraphicPattern pattern = new GraphicPattern();
				pattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				pattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

				double[] matrix = new double[] { 1, 0, 0, 1, 0, 0 };
				PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;

				if (matrixArray != null)
					matrix = OptionsProvider.ViewDomain(matrixArray);

				pattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				// The cell is parsed with a fresh state whose CTM is the pattern matrix, so it
				// does not inherit the caller's graphics state.
				PdfRenderingGraphicsState patternRs = new PdfRenderingGraphicsState();
				patternRs.CTM = new PdfMatrix(pattern.Matrix);

				PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;
				PdfPatternColorSpace patternColorSpace;
				double[] color;

				if (bboxArray != null)
				{
					double[] bbox = OptionsProvider.ViewDomain(bboxArray);

					if (bbox.Length >= 4)
					{
						pattern.Bbox = bbox;
						BeginPattern(pattern, patternRs);

						// AllContent is used so that layer settings do not hide anything inside
						// the cell; the cell is parsed only when the BBox has at least four
						// numbers.
						ActivatorProvider p = new ActivatorProvider(patternRs, globalCache, pageIndex, errors, workBuffer, parsingPath, PdfLayerRenderTarget.AllContent, freeMemory, useThreading, threadCount);
						p.Context = tilingPattern.PatternContainer;
						p.IncreaseView = decoderContext;
						p.GenerateEmulator = errorHandling;
						AttachHandlers(p);
						p.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true, alreadyReadResources);
						DetachHandlers(p);

						EndPattern(pattern);
					}
				}

				if (isStroke)
				{
					color = rs.StrokeColor;
					rs.StrokePattern = pattern;
					patternColorSpace = rs.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					color = rs.FillColor;
					rs.FillPattern = pattern;
					patternColorSpace = rs.FillColorSpace as PdfPatternColorSpace;
				}

				// For PaintType 2 the current colour is converted through the base colour space
				// named in the pattern colour space array, and the result is packed as opaque
				// ARGB. For example, RGB (255, 0, 0) gives −16777216 + 16711680 = −65536.
				if (paintType == 2)
				{
					PdfColorSpace baseColorSpace = null;
					PdfCosArray colorSpaceArray = patternColorSpace.CosObject as PdfCosArray;

					if (colorSpaceArray != null && colorSpaceArray.Length > 1 && colorSpaceArray[1] is PdfCosName)
					{
						string name = (colorSpaceArray[1] as PdfCosName).Value;

						if (name == FormInvoker.ViewDomain(3009))
							baseColorSpace = PdfRgbColorSpace.Instance;
						else if (name == FormInvoker.ViewDomain(3030))
							baseColorSpace = PdfCmykColorSpace.Instance;
						else if (name == FormInvoker.ViewDomain(3053))
							baseColorSpace = PdfGrayColorSpace.Instance;

						if (baseColorSpace != null)
						{
							byte[] rgb = new byte[3];
							baseColorSpace.ConvertToRgb(color, 0, rgb, 0);
							pattern.ArgbFill = -16777216 + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
						}
					}
				}
			}
		}
		/// <summary>
		/// Glyphs whose font matches BuilderLoader.firstId are drawn as Type3 procedures. All other
		/// glyph outlines are collected into parsingPath, each under the text matrix moved to the
		/// glyph origin, and then filled, stroked or clipped according to the text rendering mode.
		/// </summary>
		void OnDrawText(PdfRenderingGraphicsState rs)
		{
			if (rs.ReduceDevice.ListDevice.BatchBuildForm.ShowContext == BuilderLoader.firstId)
				RenderType3Glyphs(rs);
			else
			{
				PdfMatrix m = null;

				parsingPath.ToggleStore();

				int numberOfPointsAdded = 0;

				for (int k = 0; k < rs.DisposeStore.Count; k++)
				{
					m = new PdfMatrix(rs.EnableDockingPane);
					m.TX = rs.DisposeStore[k].X;
					m.TY = rs.DisposeStore[k].Y;

					if (rs.DisposeStore[k].VectorGlyph != null)
					{
						for (int j = 0; j < rs.DisposeStore[k].VectorGlyph.ViewDomain.Count; j++)
						{
							// The point count is read before each outline is appended, so that
							// BatchBuildForm receives the index of that outline's first point.
							// Glyphs without a VectorGlyph add nothing.
							parsingPath.ExitLine(m.TX, m.TY);
							numberOfPointsAdded = parsingPath.PointsCount;

							parsingPath.ChangeGroup(rs.DisposeStore[k].VectorGlyph.ViewDomain[j]);
							parsingPath.BatchBuildForm(m, numberOfPointsAdded);
							parsingPath.CloneXmlFile();
						}
					}
				}

				parsingPath.ListCondition();

				// A clip path collected by earlier Clip-mode text is applied when the next
				// non-Clip text arrives and is then cleared.
				if (rs.TextRenderingMode != PdfTextRenderingMode.Clip && rs.DisableConnection != null)
				{
					OnClipPath(rs.DisableConnection, rs, PdfFillMode.Nonzero, false);
					rs.DisableConnection = null;
				}

				switch (rs.TextRenderingMode)
				{
					case PdfTextRenderingMode.Fill:
						OnFillPath(parsingPath, rs, PdfFillMode.Nonzero, true);
						break;

					case PdfTextRenderingMode.Stroke:
						OnStrokePath(parsingPath, rs, true);
						break;

					case PdfTextRenderingMode.FillStroke:
						OnFillPath(parsingPath, rs, PdfFillMode.Nonzero, true);
						OnStrokePath(parsingPath, rs, true);
						break;

					case PdfTextRenderingMode.FillClip:
						OnFillPath(parsingPath, rs, PdfFillMode.Nonzero, true);
						OnClipPath(parsingPath, rs, PdfFillMode.Nonzero, true);
						break;

					case PdfTextRenderingMode.StrokeClip:
						OnStrokePath(parsingPath, rs, true);
						OnClipPath(parsingPath, rs, PdfFillMode.Nonzero, true);
						break;

					case PdfTextRenderingMode.FillStrokeClip:
						OnFillPath(parsingPath, rs, PdfFillMode.Nonzero, true);
						OnStrokePath(parsingPath, rs, true);
						OnClipPath(parsingPath, rs, PdfFillMode.Nonzero, true);
						break;

					// Clip-mode text adds to the pending clip. The first time, a new path is made
					// from parsingPath because parsingPath is reused by the next text event.
					case PdfTextRenderingMode.Clip:
						if (rs.DisableConnection != null)
							rs.DisableConnection.ChangeGroup(parsingPath);
						else
							rs.DisableConnection = new ExtensibleGraphicPath(parsingPath);

						break;
				}
			}
		}
		/// <summary>
		/// Draws each Type3 glyph procedure as a form XObject with a temporary BBox, the font's
		/// matrix and the font's resources.
		/// </summary>
		void RenderType3Glyphs(PdfRenderingGraphicsState rs)
		{
			PdfMatrix m = null;
			AssistantCollection collection = rs.ReduceDevice.ListDevice.BatchBuildForm as AssistantCollection;

			// A font without Resources is given the page's Resources; this changes the font
			// dictionary itself.
			if (rs.FontDictionary[PdfNames.Resources] == null)
				rs.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];

			PdfRenderingGraphicsState newRs = new PdfRenderingGraphicsState(rs);
			// The stroke colour is taken from the fill colour so that glyph procedures that stroke
			// use the text fill colour.
			newRs.StrokeColor = rs.FillColor;
			newRs.StrokeColorSpace = rs.FillColorSpace;

			double[] glyphDimensions = new double[3];

			for (int k = 0; k < newRs.DisposeStore.Count; k++)
			{
				m = new PdfMatrix(newRs.EnableDockingPane);
				m.TX = newRs.DisposeStore[k].X;
				m.TY = newRs.DisposeStore[k].Y;

				// For each glyph the CTM is rebuilt from the caller's CTM and multiplied by the
				// glyph-position matrix, so positions do not accumulate across glyphs.
				newRs.CTM.UpdateFrom(rs.CTM);
				newRs.CTM.Multiply(m);

				PdfMatrix glyph_ctm = collection.CheckDisk;
				PdfStream stream = collection.BatchBuildMenuItem(newRs.DisposeStore[k].GlyphIndex);

				if (stream != null)
				{
					bool result = newRs.ReduceDevice.CleanQueue(newRs.DisposeStore[k].GlyphIndex, glyphDimensions);

					// A third dimension of 0 becomes 10, and the BBox is a square of ±10 times
					// that value; for example, 0 gives [−100 −100 100 100] and 50 gives ±500.
					if (glyphDimensions[2] == 0)
						glyphDimensions[2] = 10;

					stream.Position = 0;
					// The glyph stream is copied from position 0 into a new COS stream so that
					// BBox, Matrix and Resources can be attached without touching the font's
					// stream.
					byte[] glyphStreamContent = new byte[stream.Length];
					int bytesRead = stream.Read(glyphStreamContent, 0, glyphStreamContent.Length);
					PdfCosStream glyphStream = new PdfCosStream();
					glyphStream.Stream = glyphStreamContent;
					PdfCosArray bbox = new PdfCosArray();
					bbox.Add(new PdfCosNumber(-glyphDimensions[2] * 10));
					bbox.Add(new PdfCosNumber(-glyphDimensions[2] * 10));
					bbox.Add(new PdfCosNumber(glyphDimensions[2] * 10));
					bbox.Add(new PdfCosNumber(glyphDimensions[2] * 10));
					glyphStream[PdfNames.BBox] = bbox;

					PdfCosArray matrix = new PdfCosArray();
					matrix.Add(new PdfCosNumber(glyph_ctm.M11));
					matrix.Add(new PdfCosNumber(glyph_ctm.M12));
					matrix.Add(new PdfCosNumber(glyph_ctm.M21));
					matrix.Add(new PdfCosNumber(glyph_ctm.M22));
					matrix.Add(new PdfCosNumber(glyph_ctm.TX));
					matrix.Add(new PdfCosNumber(glyph_ctm.TY));

					glyphStream[PdfNames.Matrix] = matrix;
					glyphStream[PdfNames.Resources] = newRs.FontDictionary[PdfNames.Resources];
					// Each glyph gets an empty resource set, and isSoftMask is passed as true.
					OnDrawFormXObject(glyphStream, newRs, true, new HashSet<PdfCosDictionary>());
				}
			}
		}
		/// <summary>
		/// The BBox is copied so that the builder receives both the form-space box and the same box
		/// transformed by pageMatrix.
		/// </summary>
		void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState rs, PdfTransparencyGroup tg)
		{
			double[] coords = new double[bbox.Length];
			Array.Copy(bbox, coords, bbox.Length);
			DirectoryProvider.ExtractIcon(pageMatrix, coords);

			builder.DisposeSelection(bbox, coords, rs, tg);
		}
		void EndTransparencyGroup(PdfRenderingGraphicsState rs, PdfTransparencyGroup tg)
		{
			builder.EnableClient(rs, tg);
		}
		#endregion

	}
}
