/*
 * Draws one PDF page, or a single annotation, by parsing content streams with DialogSet parsers
 * and forwarding each drawing callback to a DiskEventArgs sink. GenerateComponent builds the
 * page-to-output matrix from the crop or media box, stores the sink and calls RenderPage, which
 * parses the page content and then each visible annotation. ExitClient renders one annotation
 * alone through ListIcon. Forms, tiling patterns, soft masks and Type 3 glyphs are parsed by
 * nested DialogSets that share this instance's fields (the sink, matrix, work buffer and graphic
 * path) and the same handler set. CleanToolbox sets an abort flag and stops every parser listed in
 * m_tasks.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Forms;
using MivaFen.Annotations;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Represents, renders the specified page.
	/// </summary>
	/// <exclude/>
	internal class ClientService
	{
		/// <summary>
		/// Shared path that RenderText rebuilds for each text show and that nested form and pattern
		/// parsers receive; it comes from the settings' InternalContext when one is supplied,
		/// otherwise the constructor creates it.
		/// </summary>
		private ExtensibleGraphicPath m_nextGenGraphicPath;
		/// <summary>
		/// Set in RenderPage and ListIcon and passed unchanged to every nested DialogSet that
		/// RenderForm and SetPattern create.
		/// </summary>
		private bool m_runBackground;
		private int m_renderThreadCount;
		/// <summary>
		/// Handed to every DialogSet this instance creates; reused from the settings when present,
		/// otherwise the constructor allocates 1048576 bytes (1024 × 1024).
		/// </summary>
		private byte[] m_workbuffer;
		/// <summary>
		/// When true, RenderForm and ApplySoftMask skip the PluginFactory.UpdateDomain calls on
		/// bounds, and ApplySoftMask puts the mask CTM into the state instead.
		/// </summary>
		private bool m_processGraphicPath;
		private PdfPage m_page;
		private int m_pageIndex;
		private List<PdfRenderingError> m_renderingErrors;
		private PdfRenderingErrorHandling m_renderingErrorHandling;
		/// <summary>
		/// Page-to-output matrix built by GenerateComponent or ExitClient; tiling-pattern painting,
		/// soft-mask bounds and transparency-group bounds all depend on it.
		/// </summary>
		private PdfMatrix m_renderingMatrix;
		/// <summary>
		/// Sink that receives every drawing callback; GenerateComponent and ExitClient assign it
		/// before any parsing, because every handler dereferences it.
		/// </summary>
		private DiskEventArgs m_renderBackgroundWorkerCore;
		/// <summary>
		/// Parsers that are currently running; tasks are added before parsing and removed after it,
		/// so CleanToolbox can reach any parser that is still active.
		/// </summary>
		private List<DialogSet> m_tasks;
		private PdfImageDecoderContext m_imageDecoderContext;
		private PdfFontSubstitution m_fontSubstitution;
		private Dictionary<long, object> m_onRenderingProgress;
		private PdfLayerRenderTarget m_renderGraphicsDefinitions;
		private PdfCosDictionary m_processingChain;
		/// <summary>
		/// Set only by CleanToolbox and never cleared, so once it is set this instance starts no
		/// further rendering.
		/// </summary>
		private bool m_abortRendering;

		/// <summary>
		/// The page, page index and caller-owned error list are kept for the life of the instance;
		/// errors from every parser go into that list.
		/// </summary>
		internal ClientService(PdfPage page, int pageNumber, PdfRendererSettings rendererSettings, List<PdfRenderingError> renderingErrors)
		{
			m_page = page;
			m_tasks = new List <DialogSet>();
			m_abortRendering = false;
			m_processGraphicPath = false;
			m_pageIndex = pageNumber;
			m_renderingErrors = renderingErrors;

			if (rendererSettings.InternalContext.RenderListWorkbuffer != null)
				m_workbuffer = rendererSettings.InternalContext.RenderListWorkbuffer ;
			else
				m_workbuffer = new byte[1048576];

			// A path supplied by the settings has RegisterToolbar called on it and is then shared,
			// not copied.
			if (rendererSettings.InternalContext.ParsingGraphicPath != null)
			{
				m_nextGenGraphicPath = rendererSettings.InternalContext.ParsingGraphicPath;
				m_nextGenGraphicPath.RegisterToolbar();
			}
			else
				m_nextGenGraphicPath = new ExtensibleGraphicPath();
		}

		/// <summary>
		/// Returns the page index passed to the constructor.
		/// </summary>
		internal int RemoveOutline
		{
			get { return m_pageIndex; }
		}

		/// <summary>
		/// Renders the whole page into data. The matrix is set up first, so RenderPage's handlers
		/// can use it together with the sink stored just before RenderPage runs.
		/// </summary>
		internal void GenerateComponent(PdfTileRenderer context, DiskEventArgs data, double pageX, double pageY, PdfRendererSettings rendererSettings, Dictionary<string, string> pageProcessingItems)
		{
			// The CropBox wins; the MediaBox is used only when the crop box is null.
			PdfStandardRectangle r = m_page.CropBox;

			if (r == null)
				r = m_page.MediaBox;

			BoundingBox box = new BoundingBox(r.LLX, r.LLY, r.URX, r.URY);

			r = new PdfStandardRectangle(box.X1, box.Y1, box.X2, box.Y2);

			// The matrix is composed from a translation by (-LLX, -URY), a (1, -1) scale that
			// mirrors the y axis, and then the page rotation; sx and sy stay at 1, so the scale
			// step only flips.
			m_renderingMatrix = new PdfMatrix();
			double sx = 1;
			double sy = 1;

			m_renderingMatrix.Translate(-r.LLX, -r.URY);
			m_renderingMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, -sy), true);
			m_renderingMatrix.Multiply(PdfMatrix.RotatedMatrix(m_page.Rotation), true);

			// Either processing key turns on graphic-path mode. The surface bounds are reset to
			// run from (0,0) to the current width and height, and when a tile renderer is given,
			// the matrix built above is replaced by the one it computes for the same box and
			// rotation. RenderPage later recomputes the flag from the first key only.
			if (pageProcessingItems.ContainsKey(DomainSettings.ListControl(3650)) == true || pageProcessingItems.ContainsKey(DomainSettings.ListControl(30406)) == true)
			{
				m_processGraphicPath = true;
				if (rendererSettings.RenderingSurface != null)
				{
					rendererSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, rendererSettings.RenderingSurface.BaseSurface.Bounds.Width, rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (context != null)
					m_renderingMatrix = context.GraphicRenderer.GetRenderingMatrix(r.LLX, r.LLY, r.URX, r.URY, m_page.Rotation);
			}

			// After CleanToolbox this call does nothing.
			if (m_abortRendering == false)
			{
				m_renderBackgroundWorkerCore = data;
				RenderPage(data, pageX, pageY, rendererSettings, pageProcessingItems);
			}
		}

		/// <summary>
		/// Renders one annotation by itself. The matrix is only shifted by the annotation height,
		/// since RenderAnnotation places the form at the origin when signatureValueIndex is not -1.
		/// </summary>
		internal void ExitClient(PdfAnnotation annotation, DiskEventArgs data, double pageX, double pageY, PdfRendererSettings rendererSettings, Dictionary <string, string> pageProcessingItems, int signatureValueIndex)
		{
			m_renderBackgroundWorkerCore = data;

			PdfCosArray rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if (rectArray != null)
			{
				// The height is |Rect[3] − Rect[1]|. For example, Rect [10 20 110 70] gives 50 and
				// a translation of (0, −50). A Rect with fewer than four entries leaves the height
				// at 0, and no Rect array means nothing is rendered.
				double height2 = 0;
				if (rectArray.Length > 3)
					height2 = Math.Abs(rectArray.GetElementAsNumber(3) - rectArray.GetElementAsNumber(1));

				m_renderingMatrix = new PdfMatrix();
				double sx = 1;
				double sy = 1;

				m_renderingMatrix.Translate(0, -height2);
				m_renderingMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, -sy), true);
				m_renderingMatrix.Multiply(PdfMatrix.RotatedMatrix(m_page.Rotation), true);

				if (pageProcessingItems.ContainsKey(DomainSettings.ListControl(3650)) == true || pageProcessingItems.ContainsKey(DomainSettings.ListControl(30406)) == true)
				{
					m_processGraphicPath = true;
					if (rendererSettings.RenderingSurface != null)
					{
						rendererSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, rendererSettings.RenderingSurface.BaseSurface.Bounds.Width, rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}

				ListIcon(annotation, data, pageX, pageY, rendererSettings, pageProcessingItems, signatureValueIndex);
			}
		}

		/// <summary>
		/// Stops rendering. RenderPage checks the flag between content streams, after building
		/// content and before each annotation; stopping the listed tasks ends any parse already in
		/// progress.
		/// </summary>
		internal void CleanToolbox()
		{
			m_abortRendering = true;
			int i = 0;
			while (i < m_tasks.Count)
			{
				m_tasks[i].Stop();
				i++;
			}
		}

		/// <summary>
		/// Copies the per-call settings into fields for the handlers, builds the page content,
		/// parses it, then draws annotations. DisposeClient on data is reached only when no
		/// exception was caught and no abort return happened.
		/// </summary>
		private void RenderPage(DiskEventArgs data, double pageX, double pageY, PdfRendererSettings rendererSettings, Dictionary<string, string> pageProcessingItems)
		{
			m_renderGraphicsDefinitions = rendererSettings.LayerRenderTarget;
			m_processingChain  = rendererSettings.RebuildProject;
			m_fontSubstitution = rendererSettings.FontSubstitution;
			m_onRenderingProgress = rendererSettings.ClearActivator;
			m_processGraphicPath = pageProcessingItems.ContainsKey(DomainSettings.ListControl(3650));
			m_renderingErrorHandling = rendererSettings.ErrorHandling;

			PdfStandardRectangle r = m_page.CropBox;

			if (r == null)
				r = m_page.MediaBox;

			// Each decoder flag is on exactly when its key is present in pageProcessingItems; the
			// values stored under the keys are not read.
			m_imageDecoderContext = new PdfImageDecoderContext();
			m_imageDecoderContext.DecodeForRendering = pageProcessingItems.ContainsKey(DomainSettings.ListControl(30431));
			m_imageDecoderContext.DecodeForNextGenEngine = pageProcessingItems.ContainsKey(DomainSettings.ListControl(3650));
			m_imageDecoderContext.DecodeForNextGenNativeEngine = pageProcessingItems.ContainsKey(DomainSettings.ListControl(30464));
			m_imageDecoderContext.DecodeToBgra = pageProcessingItems.ContainsKey(DomainSettings.ListControl(30501));
			m_imageDecoderContext.AlignStrideTo4Bytes = pageProcessingItems.ContainsKey(DomainSettings.ListControl(30526));
			m_imageDecoderContext.Force32BitImages = pageProcessingItems.ContainsKey(DomainSettings.ListControl(30565));

			// With an array of content streams, the decoded streams are joined into one buffer. It
			// starts with 'q' and a newline and ends with 'Q', which brackets the whole page's
			// state changes, and a space follows each stream so that the last token of one stream
			// and the first token of the next stay separate.
			PdfCosArray contentArray = m_page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream content = null;
			if (contentArray != null)
			{
				content = new PdfBlockStream();

				content.WriteByte((byte)'q');
				content.WriteByte((byte)'\n');

				for (int i = 0; i < contentArray.Length; i++)
				{
					if (m_abortRendering) return;
					PdfCosStream stream = contentArray[i] as PdfCosStream;
					if (stream != null)
					{
						stream.DecodedStream.WriteTo(content);
						content.WriteByte((byte)' ');
					}
				}
				content.WriteByte((byte)'Q');
				content.WriteByte((byte)'\n');
				PdfPageRenderer.AllocateToolbox(content, r);
			}
			else
			{
				// A single content stream is used directly as its decoded stream, with a newline
				// written to it; if Contents is neither an array nor a stream, content stays null
				// and only annotations are drawn.
				PdfCosStream contentStream = (m_page.CosDictionary[PdfNames.Contents] as PdfCosStream);
				if (contentStream != null)
				{
					content = contentStream.DecodedStream;
					content.WriteByte((byte)'\n');
					PdfPageRenderer.AllocateToolbox(content, r);
				}
			}

			if (m_abortRendering) return;

			// Background mode is on for a viewer context, for any positive thread count, or when
			// the sink is a StubList.
			m_runBackground = rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0 || data is StubList;
			m_renderThreadCount = rendererSettings.RenderThreadCount;
			// A thread count of zero becomes 1; any other value is kept as given.
			if (m_renderThreadCount == 0)
				m_renderThreadCount = 1;

			try
			{
				// The task is created even when there is no content, because the annotation loop
				// below uses it for optional-content checks.
				DialogSet task = new DialogSet(m_onRenderingProgress, m_pageIndex, m_renderingErrors, m_workbuffer, rendererSettings.InternalContext.RenderingGraphicPath, rendererSettings.LayerRenderTarget, rendererSettings.RebuildProject, m_runBackground, m_renderThreadCount);
				if (content != null)
				{
					// The stream is rewound, because the writes above leave its position at the
					// end.
					content.Position = 0;

					task.nodeID = m_fontSubstitution;
					task.ResolveView = m_imageDecoderContext;
					task.Context = m_page;
					task.CheckBitmap = m_renderingErrorHandling;
					m_tasks.Add(task);

					// Handlers are attached only for the duration of this parse.
					AttachTaskHandlers(task);
					task.ParseContent(content, true, true);
					DetachTaskHandlers(task);

					bool removeTask = m_tasks.Remove(task);
				}

				// The caller's content switches are saved here so the finally block can put them
				// back.
				bool renderText = rendererSettings.RenderText;
				bool renderImages = rendererSettings.RenderImages;
				bool renderGraphics = rendererSettings.RenderGraphics;

				// All three content switches are forced on while annotations draw, so appearance
				// streams render in full. They are restored after the loop, also on an abort return
				// or an exception.
				rendererSettings.RenderText = true;
				rendererSettings.RenderImages = true;
				rendererSettings.RenderGraphics = true;

				try
				{
				// Annotations are drawn only when InternalContext.Data is null.
				if (rendererSettings.InternalContext.Data == null)
				{
					int i;
					PdfCosDictionary ocDict;
					bool viewInclude;
					for (i = 0; i < m_page.Annotations.Count; i++)
					{
						if (m_abortRendering)
							return;

						viewInclude = true;
						// An annotation with an OC dictionary is drawn only when the task's
						// CloseFunction accepts it for the current layer target; annotations
						// without one are always candidates.
						ocDict = m_page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (ocDict != null)
							viewInclude = task.CloseFunction(ocDict, rendererSettings.LayerRenderTarget);

						if (viewInclude == true)
						{
							// Widgets are skipped when their visibility is NoView or when form
							// fields are switched off; other annotations are skipped when
							// annotations are off or when they are flagged hidden or invisible.
							if (m_page.Annotations[i].Type == PdfAnnotationType.Widget)
							{
								if ((m_page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.NoView)
									continue;
								else if (rendererSettings.RenderFormFields == false)
									continue;
							}
							else
							{
								if (rendererSettings.RenderAnnotations == false)
									continue;
								if (m_page.Annotations[i].Hidden == true || m_page.Annotations[i].Invisible == true)
									continue;
							}

							// An index of −1 makes RenderAnnotation use the widget's own checked
							// state and place the form at its Rect in page space.
							RenderAnnotation(m_page.Annotations[i], -1);
						}
					}
				}
				}
				finally
				{
					rendererSettings.RenderText = renderText;
					rendererSettings.RenderImages = renderImages;
					rendererSettings.RenderGraphics = renderGraphics;
				}
				data.DisposeClient();
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is rethrown under either throwing policy, invalid data only
				// under ThrowExceptionForAnyErrors, and any other exception only under that policy
				// too. In other cases, only the generic branch records an error; the first two
				// branches add nothing to m_renderingErrors.
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ||
					rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForDataError)
					throw;
			}
			catch (PdfInvalidDataException)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (Exception e)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				PdfRenderingError rendreringError = new PdfRenderingError(m_pageIndex, PdfRenderingErrorType.GenericError, e.Message);
				m_renderingErrors.Add(rendreringError);

			}

			return;
		}

		/// <summary>
		/// Single-annotation counterpart of RenderPage. It performs the same settings copy and uses
		/// the same error policy, but draws only the given annotation, with signatureValueIndex
		/// choosing the check-widget state.
		/// </summary>
		internal void ListIcon(PdfAnnotation annotation, DiskEventArgs data, double pageX, double pageY, PdfRendererSettings rendererSettings, Dictionary<string, string> pageProcessingItems, int signatureValueIndex)
		{
			m_renderGraphicsDefinitions = rendererSettings.LayerRenderTarget;
			m_processingChain = rendererSettings.RebuildProject;
			m_fontSubstitution = rendererSettings.FontSubstitution;
			m_onRenderingProgress = rendererSettings.ClearActivator;
			m_processGraphicPath = pageProcessingItems.ContainsKey(DomainSettings.ListControl(3650));
			m_renderingErrorHandling = rendererSettings.ErrorHandling;

			m_imageDecoderContext = new PdfImageDecoderContext();
			m_imageDecoderContext.DecodeForRendering = pageProcessingItems.ContainsKey(DomainSettings.ListControl(30431));
			m_imageDecoderContext.DecodeForNextGenEngine = pageProcessingItems.ContainsKey(DomainSettings.ListControl(3650));
			m_imageDecoderContext.DecodeForNextGenNativeEngine = pageProcessingItems.ContainsKey(DomainSettings.ListControl(30464));
			m_imageDecoderContext.DecodeToBgra = pageProcessingItems.ContainsKey(DomainSettings.ListControl(30501));
			m_imageDecoderContext.AlignStrideTo4Bytes = pageProcessingItems.ContainsKey(DomainSettings.ListControl(30526));
			m_imageDecoderContext.Force32BitImages = pageProcessingItems.ContainsKey(DomainSettings.ListControl(30565));

			// The abort check comes after the fields are refreshed, so an aborted instance still
			// updates them but draws nothing.
			if (m_abortRendering) return;

			m_runBackground = rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0 || data is StubList;
			m_renderThreadCount = rendererSettings.RenderThreadCount;
			if (m_renderThreadCount == 0)
				m_renderThreadCount = 1;

			try
			{
				DialogSet task = new DialogSet(m_onRenderingProgress, m_pageIndex, m_renderingErrors, m_workbuffer, rendererSettings.InternalContext.RenderingGraphicPath, rendererSettings.LayerRenderTarget, rendererSettings.RebuildProject, m_runBackground, m_renderThreadCount);
				RenderAnnotation(annotation, signatureValueIndex);
				data.DisposeClient();
			}
			catch (PdfInvalidPageContentException)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ||
					rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForDataError)
					throw;
			}
			catch (PdfInvalidDataException)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (Exception e)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				PdfRenderingError rendreringError = new PdfRenderingError(m_pageIndex, PdfRenderingErrorType.GenericError, e.Message);
				m_renderingErrors.Add(rendreringError);

			}

			return;
		}

		/// <summary>
		/// Chooses the normal appearance stream and maps its BBox onto the annotation Rect through
		/// a CTM, then draws it with RenderForm.
		/// </summary>
		private void RenderAnnotation(PdfAnnotation annotation, int signatureValueIndex)
		{
			PdfCosStream annotationStream = null;

			PdfCheckWidget signatureValue = annotation as PdfCheckWidget;

			if (signatureValue != null)
			{
				// For a check widget, −1 uses the widget's Checked property, 1 selects the checked
				// appearance, and any other value selects the unchecked appearance.
				PdfAnnotationAppearance normalAppearance = (signatureValueIndex == -1 ? signatureValue.Checked : signatureValueIndex == 1) == true? signatureValue.CheckedStateNormalAppearance : signatureValue.UncheckedStateNormalAppearance;
				if (normalAppearance != null)
					annotationStream = normalAppearance.CosDictionary as PdfCosStream;
			}
			else
			{
				if (annotation.NormalAppearance != null)
					annotationStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}

			// Only annotations that are not check widgets get an appearance generated, and only
			// when their visual rectangle has positive width and height.
			if (annotationStream == null && signatureValue == null)
			{
				if (annotation.VisualRectangle != null)
				{
					PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
					if (visualRectangle.Width > 0)
					{
						if (visualRectangle.Height > 0)
						{
							annotation.CreateAppearance(true);
							if (annotation.NormalAppearance != null)
								annotationStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
						}
					}
				}
			}

			if (annotationStream != null)
			{
				PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

				if (rect != null)
				{
					double x1;
					double x2;
					double y1;
					double y2;
					GetValues(rect, out x1, out y1, out x2, out y2);

					double widthX = x2 - x1;
					double widthY = y2 - y1;

					PdfCosArray bBox = annotationStream[PdfNames.BBox] as PdfCosArray;

					if (bBox != null)
					{
						// A zero size, or a size of 65535 or more on either axis, draws nothing.
						if (widthX != 0 && widthY != 0 && widthX < 65535 && widthY < 65535)
						{
							double[] range = new double[4];
							// The BBox is normalized and then passed to PluginFactory.UpdateDomain
							// together with the stream's Matrix, or an identity matrix when the
							// stream has none.
							GetValues(bBox, out range[0], out range[1], out range[2], out range[3]);

							PdfCosArray mC = annotationStream[PdfNames.Matrix] as PdfCosArray;
							PdfMatrix matrix = mC != null ? PluginFactory.RemoveCondition(mC) : new PdfMatrix();

							PluginFactory.UpdateDomain(matrix, range);

							// Scale is Rect size divided by range size. For example, Rect [100 200
							// 300 250] with a range of [0 0 100 25] gives widthX 200 and widthY
							// 50, so resultX = 2 and resultY = 2; a zero-width range gives a scale
							// of 0.
							double resultX = range[2] == range[0] ? 0 : widthX / (range[2] - range[0]);
							double resultY = range[3] == range[1] ? 0 : widthY / (range[3] - range[1]);

							double tx1 = -((range[0]) * resultX);
							double ty1 = -((range[1]) * resultY);

							// With −1 the form is moved to the Rect corner: in the example, tx1 =
							// 100 − 0·2 = 100 and ty1 = 200. Otherwise only the range origin is
							// cancelled, which leaves the form at (0,0) for ExitClient's matrix.
							if (signatureValueIndex == -1)
							{
								tx1 = x1 - range[0]*resultX;
								ty1 = y1 - range[1]*resultY;
							}

							PdfRenderingGraphicsState tmpGS = new PdfRenderingGraphicsState();
							tmpGS.CTM = new PdfMatrix(resultX, 0, 0, resultY, tx1, ty1);
							RenderForm (annotationStream, tmpGS, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the first four numbers and swaps each pair into ascending order; for example, [300
		/// 250 100 200] yields x1 100, y1 200, x2 300, y2 250.
		/// </summary>
		private void GetValues(PdfCosArray rectArray, out double x1, out double y1, out double x2, out double y2)
		{
			x1 = rectArray.GetElementAsNumber(0);
			y1 = rectArray.GetElementAsNumber(1);

			x2 = rectArray.GetElementAsNumber(2);
			y2 = rectArray.GetElementAsNumber(3);

			if (x2 < x1)
			{
				double x = x2;
				x2 = x1;
				x1 = x;
			}

			if (y2 < y1)
			{
				double y = y2;
				y2 = y1;
				y1 = y;
			}
		}

		/// <summary>
		/// Routes the task's fourteen events to the handlers below; RenderImage and RenderImageMask
		/// share the ControlInvoker delegate type.
		/// </summary>
		private void AttachTaskHandlers(DialogSet task)
		{
			task.cancelToken += new ServerEventArgs(SaveGraphicsState);
			task.lastWrapper += new PluginCollection(RestoreGraphicsState);
			task.cancelID += new MenuSettings(ApplyGraphicsState);
			task.nameInstance += new OutlineEventArgs(StrokePath);
			task.activeValues += new DriveSet(FillPath);
			task.reasonCache += new BookmarkTree(FillStrokePath);
			task.rootKeywords += new TeltanexProvider(ClipPath);
			task.uriCache += new IconTable(PaintShading);
			task.syncObjectInstance += new DialogTree(ApplySoftMask);
			task.parentWrapper += new ControlInvoker(RenderImage);
			task.userDataMap += new ControlInvoker(RenderImageMask);
			task.captionDisposed += new AssemblyProvider(RenderForm);
			task.parentOptions += new SolutionProvider(SetPattern);
			task.nextUri += new OutlineQueue(RenderText);
		}

		/// <summary>
		/// Removal with new delegate instances works because C# delegates compare equal by target
		/// and method; this list has to match AttachTaskHandlers exactly, or handlers stay
		/// subscribed.
		/// </summary>
		private void DetachTaskHandlers(DialogSet task)
		{
			task.cancelToken -= new ServerEventArgs(SaveGraphicsState);
			task.lastWrapper -= new PluginCollection(RestoreGraphicsState);
			task.cancelID -= new MenuSettings(ApplyGraphicsState);
			task.nameInstance -= new OutlineEventArgs(StrokePath);
			task.activeValues -= new DriveSet(FillPath);
			task.reasonCache -= new BookmarkTree(FillStrokePath);
			task.rootKeywords -= new TeltanexProvider(ClipPath);
			task.uriCache -= new IconTable(PaintShading);
			task.syncObjectInstance -= new DialogTree(ApplySoftMask);
			task.parentWrapper -= new ControlInvoker(RenderImage);
			task.userDataMap -= new ControlInvoker(RenderImageMask);
			task.captionDisposed -= new AssemblyProvider(RenderForm);
			task.parentOptions -= new SolutionProvider(SetPattern);
			task.nextUri -= new OutlineQueue(RenderText);
		}

		/// <summary>
		/// These three forward save, restore and apply of the graphics state to the sink unchanged.
		/// </summary>
		private void SaveGraphicsState(PdfRenderingGraphicsState gs)
		{
			m_renderBackgroundWorkerCore.DisconnectForm(gs);
		}

		private void RestoreGraphicsState(PdfRenderingGraphicsState gs)
		{
			m_renderBackgroundWorkerCore.BuildPlugin(gs);
		}

		private void ApplyGraphicsState(PdfRenderingGraphicsState gs)
		{
			m_renderBackgroundWorkerCore.OpenVector(gs);
		}

		/// <summary>
		/// With no stroke color space nothing is drawn. A pattern space that has a pattern is
		/// painted between a state save and a restore, with ClipDepth lowered before the restore; a
		/// pattern space without a pattern, and every other space, goes to the plain stroke call.
		/// </summary>
		private void StrokePath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState gs, bool hideStrokeColor)
		{
			if (gs.StrokeColorSpace != null)
			{
				if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && gs.StrokePattern != null)
				{
					if (gs.StrokePattern.Shading != null)
					{
						m_renderBackgroundWorkerCore.DisconnectForm(gs);
						m_renderBackgroundWorkerCore.UnregisterStub(graphicPath, gs);
						m_renderBackgroundWorkerCore.RegisterToolbar(gs.StrokePattern.Shading, gs, false, true);
						gs.ClipDepth--;
						m_renderBackgroundWorkerCore.BuildPlugin(gs);
					}
					else
					{
						m_renderBackgroundWorkerCore.DisconnectForm(gs);
						m_renderBackgroundWorkerCore.UnregisterStub(graphicPath, gs);
						m_renderBackgroundWorkerCore.RemoveOutline(graphicPath, gs, m_renderingMatrix, true);
						gs.ClipDepth--;
						m_renderBackgroundWorkerCore.BuildPlugin(gs);
					}
				}
				else
				{
					// hideStrokeColor is passed through to the sink as given.
					m_renderBackgroundWorkerCore.AllocateToolbox(graphicPath, gs, hideStrokeColor);
				}
			}
		}

		/// <summary>
		/// A pattern fill goes through DisableMethod, the same sink call ClipPath uses, and then
		/// paints either the shading or the tiling cell. A pattern space with no pattern falls
		/// through to the plain fill, as every other color space does.
		/// </summary>
		private void FillPath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool stroke)
		{
			if (gs.FillColorSpace != null)
			{
				if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (gs.FillPattern != null)
					{
						if (gs.FillPattern.Shading != null)
						{
							m_renderBackgroundWorkerCore.DisconnectForm(gs);
							m_renderBackgroundWorkerCore.DisableMethod(graphicPath, gs, fillMode, stroke);
							m_renderBackgroundWorkerCore.RegisterToolbar(gs.FillPattern.Shading, gs, stroke, false);
							gs.ClipDepth = gs.ClipDepth - 1;
							m_renderBackgroundWorkerCore.BuildPlugin(gs);
						}
						else
						{
							m_renderBackgroundWorkerCore.DisconnectForm(gs);
							m_renderBackgroundWorkerCore.DisableMethod(graphicPath, gs, fillMode, stroke);
							m_renderBackgroundWorkerCore.RemoveOutline(graphicPath, gs, m_renderingMatrix, stroke);
							gs.ClipDepth = gs.ClipDepth - 1;
							m_renderBackgroundWorkerCore.BuildPlugin(gs);
						}
						return;
					}
				}
				m_renderBackgroundWorkerCore.ProcessMemory(graphicPath, gs, fillMode, stroke);
			}
		}

		/// <summary>
		/// Fill first, then stroke. With a zero line width the miter limit is set to 0 for the
		/// stroke and restored afterwards.
		/// </summary>
		private void FillStrokePath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool stroke)
		{
			FillPath(graphicPath, gs, fillMode, stroke);

			double oldMiterLimit = gs.MiterLimit;
			if (gs.LineWidth == 0)
				gs.MiterLimit = 0;
			StrokePath(graphicPath, gs, stroke);
			if (gs.LineWidth == 0)
				gs.MiterLimit = oldMiterLimit;
		}

		/// <summary>
		/// DisconnectForm is called on the path itself before the sink receives it as a clip.
		/// </summary>
		private void ClipPath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool stroke)
		{
			graphicPath.DisconnectForm();
			m_renderBackgroundWorkerCore.DisableMethod(graphicPath, gs, fillMode, stroke);
		}

		private void PaintShading(GraphicShading gs, PdfRenderingGraphicsState parentGS)
		{
			m_renderBackgroundWorkerCore.RegisterToolbar(gs, parentGS, true, false);
		}

		private void RenderImage(GraphicImage gs, PdfRenderingGraphicsState parentGS)
		{
			m_renderBackgroundWorkerCore.DisposeMenu(gs, parentGS);
		}


		private void RenderImageMask(GraphicImage gs, PdfRenderingGraphicsState parentGS)
		{
			m_renderBackgroundWorkerCore.RegisterActivator(gs, parentGS);
		}

		/// <summary>
		/// Draws a form XObject: the parent CTM times the form Matrix, clipped to the BBox, and
		/// parsed by a nested task between a save and a restore, wrapped in a transparency group
		/// when the form has one. isPrinterMethod is not read here.
		/// </summary>
		private void RenderForm(PdfCosStream annotation, PdfRenderingGraphicsState parentGS, bool isPrinterMethod)
		{
			PdfMatrix matrix = new PdfMatrix(parentGS.CTM);
			PdfFormXObject form = new PdfFormXObject(annotation);

			PdfMatrix annotationMatrix = form.Matrix;

			if (annotationMatrix != null)
				matrix.Multiply(annotationMatrix, false);

			PdfRenderingGraphicsState renderingGS = new PdfRenderingGraphicsState(parentGS);
			renderingGS.TestView = true;
			renderingGS.CTM = matrix;
			renderingGS.GenerateToolbar = DomainSettings.ListControl(30598);

			PdfCosArray boundArray = annotation[PdfNames.BBox] as PdfCosArray;

			if (boundArray != null)
			{
				double[] bound = DriveEditor.ListControl(boundArray);

				// A BBox with lower-left (32768, 32768) and upper-right (−32768, −32768) is
				// inverted, and the form is skipped entirely; a BBox shorter than four numbers is
				// skipped too.
				if (bound.Length >= 4 && bound[0] == 32768 && bound[1] == 32768 && bound[2] == -32768 && bound[3] == -32768)
					return;

				if (bound.Length >= 4)
				{
					ExtensibleGraphicPath path = new SymbolTree(bound);
					// The condition here and the one inside the transparency-group branch are
					// complementary, so bound goes through UpdateDomain at most once; with
					// graphic-path mode on, it is never transformed.
					if (parentGS.BlendMode != PdfBlendMode.Normal || parentGS.ClosePlugin != null)
					{
						if (m_processGraphicPath != true)
							PluginFactory.UpdateDomain(matrix, bound);
					}

					PdfTransparencyGroup transparencyGroup = form.TransparencyGroup as PdfTransparencyGroup;
					if (transparencyGroup != null)
					{
						if (parentGS.BlendMode == PdfBlendMode.Normal && parentGS.ClosePlugin == null && m_processGraphicPath != true)
							PluginFactory.UpdateDomain(matrix, bound);

						BeginTransparencyGroup(bound, renderingGS, transparencyGroup);
					}

					// The save happens before the clip so that RestoreGraphicsState at the end
					// removes the BBox clip again.
					SaveGraphicsState(renderingGS);

					ClipPath(path, renderingGS, PdfFillMode.NonZero, false);

					// The nested task is added to m_tasks so that CleanToolbox can stop it while
					// it is parsing.
					DialogSet task = new DialogSet(renderingGS, m_onRenderingProgress, m_pageIndex, m_renderingErrors, m_workbuffer, m_nextGenGraphicPath, m_renderGraphicsDefinitions, m_processingChain, m_runBackground, m_renderThreadCount);
					task.CheckBitmap = m_renderingErrorHandling;
					task.nodeID = m_fontSubstitution;
					task.Context = new PdfFormXObject(annotation);
					task.ResolveView = m_imageDecoderContext;
					m_tasks.Add(task);

					AttachTaskHandlers(task);
					try
					{
						// Only invalid page content is caught here, under the same policy as in
						// RenderPage; other exceptions propagate out of RenderForm.
						task.ParseContent(annotation.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						if (m_renderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ||
							m_renderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForDataError)
							throw;
					}
					// Teardown runs in reverse of setup: end the parse, detach, unregister,
					// restore the state, then close the group with the parent state.
					task.HandleEndParsing();
					DetachTaskHandlers(task);
					bool removeTask = m_tasks.Remove(task);
					RestoreGraphicsState(renderingGS);

					if (transparencyGroup != null)
						EndTransparencyGroup(parentGS, transparencyGroup);
				}
			}
		}

		/// <summary>
		/// With a soft mask, the mask bounds are set up on the sink, the mask form is drawn, and
		/// the mask is closed; CleanToolbox on the sink runs whether or not a mask is present.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState gs)
		{
			if (gs.ClosePlugin != null)
			{
				double[] matteBackground = DriveEditor.ListControl(gs.ClosePlugin.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix containerCTM = new PdfMatrix(gs.CTM);
				PdfMatrix parentGSCTM = gs.CTM;

				if (gs.ClosePlugin.Mask.Matrix != null)
					containerCTM.Multiply(gs.ClosePlugin.Mask.Matrix, false);

				// Without graphic-path mode, the mask BBox is passed through UpdateDomain with the
				// mask CTM and then with the page matrix. With the mode on, the CTM is swapped in
				// instead and put back after GenerateComponent.
				if (m_processGraphicPath != true)
				{
					PluginFactory.UpdateDomain(containerCTM, matteBackground);
					PluginFactory.UpdateDomain(m_renderingMatrix, matteBackground);
				}
				else
					gs.CTM = containerCTM;

				m_renderBackgroundWorkerCore.GenerateComponent(matteBackground, gs);
						
				gs.CTM = parentGSCTM;

				// The mask content is drawn with no mask, Normal blend and full alpha, so
				// RenderForm neither masks nor blends it again.
				PdfRenderingGraphicsState renderingGS = new PdfRenderingGraphicsState(gs);
				renderingGS.ClosePlugin = null;
				renderingGS.BlendMode = PdfBlendMode.Normal;
				renderingGS.FillAlpha = 1;
				renderingGS.StrokeAlpha = 1;

				// The mask's transparency group is cleared only while the mask is drawn and is
				// restored right after.
				PdfGroupXObject save = gs.ClosePlugin.Mask.TransparencyGroup;
				gs.ClosePlugin.Mask.TransparencyGroup = null;
				RenderForm(gs.ClosePlugin.Mask.CosDictionary as PdfCosStream, renderingGS, false);
				gs.ClosePlugin.Mask.TransparencyGroup = save;

				m_renderBackgroundWorkerCore.ExitClient(gs);
			}

			m_renderBackgroundWorkerCore.CleanToolbox(gs);
		}

		/// <summary>
		/// Paired with EndTilingPattern around the parse of a pattern cell in SetPattern.
		/// </summary>
		private void BeginTilingPattern(GraphicPattern tilePattern, PdfRenderingGraphicsState parentGS)
		{
		  m_renderBackgroundWorkerCore.ResolveImage(tilePattern, parentGS);
		}

		private void EndTilingPattern(GraphicPattern tilePattern)
		{
			m_renderBackgroundWorkerCore.UpdateCommand(tilePattern);
		}

		/// <summary>
		/// Handles only PatternType 1, which is also the default when the key is absent; any other
		/// type leaves the graphics state untouched. A missing PaintType counts as 1.
		/// </summary>
		private void SetPattern(PdfCosDictionary dictionary, PdfRenderingGraphicsState gs, bool stroke)
		{
			if ((int)dictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				PdfTilingPattern tilingPattern = null;
				int paintType = (int)dictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

				if (paintType == 1) // PdfPatternPaintType.Colored
				{
					tilingPattern = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					tilingPattern = new PdfUncoloredTilingPattern(1, 1);
				}

				tilingPattern.PatternContainer = new PdfFormXObject(dictionary as PdfCosStream);

				GraphicPattern pattern = new GraphicPattern();

				// Missing XStep or YStep becomes 0; a missing Matrix gives the identity values.
				pattern.XStep = dictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				pattern.YStep = dictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

				double[] mtx = { 1, 0, 0, 1, 0, 0 };

				PdfCosArray arr = dictionary[PdfNames.Matrix] as PdfCosArray;

				if (arr != null)
				{
					mtx = DriveEditor.ListControl(arr);
				}

				pattern.Matrix = new PdfMatrix(mtx[0], mtx[1], mtx[2], mtx[3], mtx[4], mtx[5]);

				PdfRenderingGraphicsState tmpState = new PdfRenderingGraphicsState();
				tmpState.CTM = new PdfMatrix(pattern.Matrix);

				arr = dictionary[PdfNames.BBox] as PdfCosArray;

				PdfPatternColorSpace csp;
				double[] c;

				// Without a BBox of at least four numbers, the cell is not parsed, but the pattern
				// is still assigned to the state below.
				if (arr != null)
				{
					double[] bb = DriveEditor.ListControl(arr);
					if (bb.Length >= 4)
					{
						pattern.Bbox = bb;

						BeginTilingPattern(pattern, tmpState);

						// The cell's parser uses AllContent as its layer target, so layer
						// filtering does not apply inside the pattern cell.
						DialogSet task = new DialogSet(tmpState, m_onRenderingProgress, m_pageIndex, m_renderingErrors, m_workbuffer, m_nextGenGraphicPath, PdfLayerRenderTarget.AllContent, m_processingChain, m_runBackground, m_renderThreadCount);
						task.Context = tilingPattern.PatternContainer;
						task.ResolveView = m_imageDecoderContext;
						task.CheckBitmap = m_renderingErrorHandling;
						AttachTaskHandlers(task);

						task.ParseContent((dictionary as PdfCosStream).DecodedStream, true, true);
						DetachTaskHandlers(task);

						EndTilingPattern(pattern);
					}
				}

				// The stroke flag selects which side of the state gets the pattern and supplies
				// the current color and pattern color space.
				if (stroke == true)
				{
					c = gs.StrokeColor;
					gs.StrokePattern = pattern;
					csp = gs.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					c = gs.FillColor;                
					gs.FillPattern = pattern;
					csp = gs.FillColorSpace as PdfPatternColorSpace;
				}

				// For PaintType 2, the base color space named at index 1 of the color-space array
				// picks an RGB, CMYK or gray converter; an unmatched or missing name leaves
				// ArgbFill unset.
				if (paintType == 2)
				{
					PdfColorSpace uncoloredCS = null;
					PdfCosArray colorSpaceArray = csp.CosObject as PdfCosArray;
					if (colorSpaceArray != null)
					{
						if (colorSpaceArray.Length > 1)
						{
							PdfCosName csName = colorSpaceArray[1] as PdfCosName;
							if (csName != null)
							{
								string name = csName.Value;
								if (name == DomainSettings.ListControl(3009))
									uncoloredCS = new PdfRgbColorSpace();
								else if (name == DomainSettings.ListControl(3030))
									uncoloredCS = new PdfCmykColorSpace();
								else if (name == DomainSettings.ListControl(3053))
									uncoloredCS = new PdfGrayColorSpace();
							}
						}
					}

					if (uncoloredCS != null)
					{
						byte[] buffer = new byte[3];
						uncoloredCS.ConvertToRgb(c, 0, buffer, 0);
						// Alpha is forced opaque; for example, RGB bytes 255, 128, 0 give
						// 0xFF000000 + 0xFF0000 + 0x8000 + 0 = 0xFFFF8000.
						pattern.ArgbFill = (unchecked((int)0xFF000000)) + (buffer[0] << 16) + (buffer[1] << 8) + buffer[2];
					}
				}
			}
		}

		/// <summary>
		/// When the font check against QueueDesigner.urlCount matches, the glyphs are drawn as
		/// forms by RenderType3Text. Otherwise, all glyph outlines are collected into the shared
		/// path and painted once according to the text rendering mode.
		/// </summary>
		private void RenderText(PdfRenderingGraphicsState gs)
		{
			if (gs.TestDevice.RebuildProject.OpenVector.ReplaceBuilder == QueueDesigner.urlCount)
			{
				RenderType3Text(gs);
			}
			else
			{
				PdfMatrix matrix = null;
				// The shared path is reset first, because it keeps the previous text show's
				// outlines.
				m_nextGenGraphicPath.UnregisterStub();
				int startIndex = 0;

				for (int i = 0; i < gs.SelectOptions.Count; i++)
				{
					// Each glyph's matrix is gs.SortServer with its translation replaced by the
					// glyph position.
					matrix = new PdfMatrix(gs.SortServer);
					matrix.TX = gs.SelectOptions[i].X;
					matrix.TY = gs.SelectOptions[i].Y;

					if (gs.SelectOptions[i].VectorGlyph != null)
					{
						for (int j = 0; j < gs.SelectOptions[i].VectorGlyph.ListControl.Count; j++)
						{
							m_nextGenGraphicPath.RemoveOutline(matrix.TX, matrix.TY);
							// startIndex records the point count before the glyph is appended, and
							// OpenVector receives it together with the glyph matrix.
							startIndex = m_nextGenGraphicPath.PointsCount;

							m_nextGenGraphicPath.UpdateSymbol(gs.SelectOptions[i].VectorGlyph.ListControl[j]);
							m_nextGenGraphicPath.OpenVector(matrix, startIndex);
							m_nextGenGraphicPath.DisconnectForm();
						}
					}
				}

				m_nextGenGraphicPath.RegisterActivator();

				// Any clip collected by earlier Clip-mode text is applied before painting in any
				// other mode, and then cleared.
				if (gs.TextRenderingMode != PdfTextRenderingMode.Clip)
				{
					if (gs.DisableEditor != null)
					{
						ClipPath(gs.DisableEditor, gs, PdfFillMode.NonZero, false);
						gs.DisableEditor = null;
					}
				}

				switch (gs.TextRenderingMode)
				{
					case PdfTextRenderingMode.FillText:
						FillPath(m_nextGenGraphicPath, gs, PdfFillMode.NonZero, true);
						break;
					case PdfTextRenderingMode.StrokeText:
						StrokePath(m_nextGenGraphicPath, gs, true);
						break;
					case PdfTextRenderingMode.FillStrokeText:
						FillPath(m_nextGenGraphicPath, gs, PdfFillMode.NonZero, true);
						StrokePath(m_nextGenGraphicPath, gs, true);
						break;
					case PdfTextRenderingMode.FillClipText:
						FillPath(m_nextGenGraphicPath, gs, PdfFillMode.NonZero, true);
						ClipPath(m_nextGenGraphicPath, gs, PdfFillMode.NonZero, true);
						break;
					case PdfTextRenderingMode.StrokeClipText:
						StrokePath(m_nextGenGraphicPath, gs, true);
						ClipPath(m_nextGenGraphicPath, gs, PdfFillMode.NonZero, true);
						break;
					case PdfTextRenderingMode.FillStrokeClipText:
						FillPath(m_nextGenGraphicPath, gs, PdfFillMode.NonZero, true);
						StrokePath(m_nextGenGraphicPath, gs, true);
						ClipPath(m_nextGenGraphicPath, gs, PdfFillMode.NonZero, true);
						break;
					// Clip-mode text paints nothing; its outlines are appended to
					// gs.DisableEditor, or copied into a new path, and applied by the next text
					// show that uses another mode.
					case PdfTextRenderingMode.Clip:

						if (gs.DisableEditor != null)
						{
							gs.DisableEditor.UpdateSymbol(m_nextGenGraphicPath);
						}
						else
						{
							gs.DisableEditor = new ExtensibleGraphicPath(m_nextGenGraphicPath);
						}
						break;
					case PdfTextRenderingMode.NoView:
						// Do Nothing
						break;
				}
			}
		}

		/// <summary>
		/// Draws each glyph of a Type 3-style font as a form XObject built on the fly from the
		/// glyph stream, the font's matrix and its resources.
		/// </summary>
		private void RenderType3Text(PdfRenderingGraphicsState gs)
		{
			PdfMatrix matrix = null;
			ToolbarOptions clipPath = gs.TestDevice.RebuildProject.OpenVector as ToolbarOptions;

			// A font dictionary without Resources takes the page's, and this change is written
			// into the font dictionary itself.
			if (gs.FontDictionary[PdfNames.Resources] == null)
				gs.FontDictionary[PdfNames.Resources] = m_page.CosDictionary[PdfNames.Resources];

			PdfRenderingGraphicsState glyphGS = new PdfRenderingGraphicsState(gs);
			// Glyph strokes use the text fill color and color space.
			glyphGS.StrokeColor = gs.FillColor;
			glyphGS.StrokeColorSpace = gs.FillColorSpace;

			double[] ff = new double[3];

			for (int i = 0; i < glyphGS.SelectOptions.Count; i++)
			{
				matrix = new PdfMatrix(glyphGS.SortServer);
				matrix.TX = glyphGS.SelectOptions[i].X;
				matrix.TY = glyphGS.SelectOptions[i].Y;

				// Each glyph CTM is recomputed from the original gs.CTM, so glyph offsets do not
				// accumulate across the loop.
				glyphGS.CTM.UpdateFrom(gs.CTM);
				glyphGS.CTM.Multiply(matrix);

				PdfMatrix cropBoxMatrix = clipPath.EditMethod;
				PdfStream stream = clipPath.TestClient(glyphGS.SelectOptions[i].GlyphIndex);
				if (stream != null)
				{
					glyphGS.TestDevice.PrintConnection(glyphGS.SelectOptions[i].GlyphIndex, ff);
					// The BBox is a square of ±10·ff[2], with 0 replaced by 10; for example, ff[2]
					// = 0 gives [−100 −100 100 100], and ff[2] = 500 gives [−5000 −5000 5000
					// 5000].
					if (ff[2] == 0)
						ff[2] = 10;
					stream.Position = 0;
					byte[] buffer = new byte[stream.Length];
					stream.Read(buffer, 0, buffer.Length);

					PdfCosStream annotationStream = new PdfCosStream();
					annotationStream.Stream = buffer;

					PdfCosArray boundArray = new PdfCosArray();
					boundArray.Add(new PdfCosNumber(-ff[2] * 10));
					boundArray.Add(new PdfCosNumber(-ff[2] * 10));
					boundArray.Add(new PdfCosNumber(ff[2] * 10));
					boundArray.Add(new PdfCosNumber(ff[2] * 10));

					annotationStream[PdfNames.BBox] = boundArray;



					// The font's EditMethod matrix becomes the form Matrix, so RenderForm
					// multiplies it into the glyph CTM.
					PdfCosArray matrixArray = new PdfCosArray();
					matrixArray.Add(new PdfCosNumber(cropBoxMatrix.M11));
					matrixArray.Add(new PdfCosNumber(cropBoxMatrix.M12));
					matrixArray.Add(new PdfCosNumber(cropBoxMatrix.M21));
					matrixArray.Add(new PdfCosNumber(cropBoxMatrix.M22));
					matrixArray.Add(new PdfCosNumber(cropBoxMatrix.TX));
					matrixArray.Add(new PdfCosNumber(cropBoxMatrix.TY));

					annotationStream[PdfNames.Matrix] = matrixArray;



					annotationStream[PdfNames.Resources] = glyphGS.FontDictionary[PdfNames.Resources];
					RenderForm(annotationStream, glyphGS, true);
				}
			}
		}

		/// <summary>
		/// The bounds are copied so that only the copy is passed through UpdateDomain with the page
		/// matrix; the sink receives both the original and the transformed bounds.
		/// </summary>
		private void BeginTransparencyGroup(double[] rect, PdfRenderingGraphicsState gs, PdfTransparencyGroup transparencyGroup)
		{
			double[] verticesofClip = new double[rect.Length];
			Array.Copy(rect, verticesofClip, rect.Length);
			PluginFactory.UpdateDomain(m_renderingMatrix, verticesofClip);
			m_renderBackgroundWorkerCore.ReduceWindow(rect, verticesofClip, gs, transparencyGroup);
		}

		/// <summary>
		/// Closes the group opened by BeginTransparencyGroup, using the parent state rather than
		/// the form's state.
		/// </summary>
		private void EndTransparencyGroup(PdfRenderingGraphicsState parentGS, PdfTransparencyGroup gs)
		{
            m_renderBackgroundWorkerCore.ListIcon(parentGS, gs);
		}
	}
}
