/*
 * Renders one PDF page, or one annotation on its own, by turning parsed drawing events into calls
 * on a FileTree output. ReduceIcon and ViewLine build the page or annotation matrix and then call
 * RenderPageContent or RebuildToolbox. For a page, the content streams are merged into one buffer
 * and parsed by a PackageSerializer, and the annotation appearances are drawn after that. Every
 * serializer's events go through AttachHandlers to private handlers that forward to
 * imageCodecCore. Form XObjects, soft masks, tiling patterns and glyph streams each start a nested
 * serializer with the same handlers and the same shared buffers. SortClient may be called at any
 * time to set a stop flag and stop every serializer currently parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Forms;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Bound to one page and page number for its whole life. The errors list is the caller's own
	/// list, and recoverable failures are appended to it.
	/// </summary>
	internal class SymbolInfo
	{
		private PdfPage pdfPage = null;
		/// <summary>
		/// Set by ReduceIcon and ViewLine when either of two flag keys is present, then assigned
		/// again in RenderPageContent and RebuildToolbox from the first key alone. When true,
		/// RenderFormXObject and ApplySoftMask skip the ReduceOutline calls on their bbox.
		/// </summary>
		private bool buildingMentalImage = false;
		/// <summary>
		/// Glyph outline path that RenderText rebuilds for each text run. It is also handed to
		/// every nested serializer.
		/// </summary>
		private ExtensibleGraphicPath _path = null;
		/// <summary>
		/// RenderThreadCount from the settings, with 0 replaced by 1 before any serializer is
		/// built.
		/// </summary>
		private int threadCount = 0;
		/// <summary>
		/// Output target for every handler. It must be assigned before any parsing starts, because
		/// the handlers dereference it without a check.
		/// </summary>
		private FileTree imageCodecCore = null;
		/// <summary>
		/// Work buffer shared by every serializer this instance creates, nested ones included.
		/// </summary>
		private byte[] pathData = null;
		private int pageNumber = -1;
		/// <summary>
		/// Acts as a stop flag. SortClient sets it, and the content and annotation loops test it
		/// between items and return early.
		/// </summary>
		private bool catchExceptions = false;
		private List<PdfRenderingError> errors = null;
		/// <summary>
		/// True in a viewer context, with any render threads, or when the output is a
		/// ResourceHelper. It is passed to every serializer.
		/// </summary>
		private bool doNotCache = false;
		/// <summary>
		/// Page-to-output matrix. Tiling pattern paints use it, and soft-mask and
		/// transparency-group bboxes are passed through ReduceOutline with it.
		/// </summary>
		private PdfMatrix currentMatrix = null;
		/// <summary>
		/// Serializers that are parsing right now, kept so that SortClient can call Stop on each of
		/// them.
		/// </summary>
		private List<PackageSerializer> subThread = new List<PackageSerializer>();
		private PdfImageDecoderContext decoderContext = null;
		private PdfFontSubstitution fontSubstitution;
		private Dictionary<long, Object> globalCache = null;
		private PdfRenderingErrorHandling errorHandling;
		private PdfLayerRenderTarget layerRenderTarget;
		private PdfCosDictionary decodeInfo = null;

		/// <summary>
		/// Reuses the work buffer and the parsing path from InternalContext when the settings
		/// supply them, so that repeated pages share these allocations. A reused path has
		/// RebuildIcon called on it first, while a new path is built otherwise.
		/// </summary>
		internal SymbolInfo(PdfPage pdfPage, int pageNumber, PdfRendererSettings rendererSettings, List<PdfRenderingError> errors)
		{
			this.pdfPage = pdfPage;
			this.catchExceptions = false;
			this.buildingMentalImage = false;
			this.pageNumber = pageNumber;
			this.errors = errors;
			if (rendererSettings.InternalContext.RenderListWorkbuffer != null)
			{
				this.pathData = rendererSettings.InternalContext.RenderListWorkbuffer;
			}
			else
			{
				// Fallback buffer of 1048576 bytes, which is 1024 × 1024.
				this.pathData = new byte[1048576];
			}
			if (rendererSettings.InternalContext.ParsingGraphicPath != null)
			{
				this._path = rendererSettings.InternalContext.ParsingGraphicPath;
				this._path.RebuildIcon();
			}
			else
			{
				this._path = new ExtensibleGraphicPath();
			}
		}

		/// <summary>
		/// Returns the page number given to the constructor.
		/// </summary>
		internal int CleanMethod
		{
			get { return this.pageNumber; }
		}

		/// <summary>
		/// Entry point for rendering a whole page. It falls back to the MediaBox when there is no
		/// CropBox, and then builds currentMatrix from a translation, a vertical flip and the page
		/// rotation.
		/// </summary>
		internal void ReduceIcon(PdfTileRenderer ecuContext, FileTree graphicProvider, double translateX, double translateY, PdfRendererSettings rendererSettings, Dictionary<string, string> flags)
		{
			PdfStandardRectangle cropBox = this.pdfPage.CropBox;
			if (cropBox == null)
			{
				cropBox = this.pdfPage.MediaBox;
			}

			BoundingBox boundingBox = new BoundingBox(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY);
			// The crop box goes through BoundingBox and back as a new rectangle, so the code below
			// never reads the page's own CropBox object again.
			cropBox = new PdfStandardRectangle((double)boundingBox.X1, (double)boundingBox.Y1, (double)boundingBox.X2, (double)boundingBox.Y2);

			this.currentMatrix = new PdfMatrix();
			double scaleX = 1;
			double scaleY = 1;
			// For a crop box of 10 20 600 800, the translation is (-10, -800), which takes the
			// top-left corner of the crop box to the origin before the flip.
			this.currentMatrix.Translate(-cropBox.LLX, -cropBox.URY);
			this.currentMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			this.currentMatrix.Multiply(PdfMatrix.RotatedMatrix(this.pdfPage.Rotation), true);

			// If either flag key is present, the surface bounds move to the origin but keep their
			// size. When a tile renderer is given, its GetRenderingMatrix also replaces the matrix
			// built above.
			if (flags.ContainsKey(MenuItemOptions.ShowDomain(2199)) == true || flags.ContainsKey(MenuItemOptions.ShowDomain(2224)) == true)
			{
				this.buildingMentalImage = true;
				if (rendererSettings.RenderingSurface != null)
				{
					rendererSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, rendererSettings.RenderingSurface.BaseSurface.Bounds.Width, rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (ecuContext != null)
				{
					this.currentMatrix = ecuContext.GraphicRenderer.GetRenderingMatrix(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, this.pdfPage.Rotation);
				}
			}

			// Nothing is drawn if SortClient has already run. imageCodecCore is set before
			// RenderPageContent because the event handlers forward to it.
			if (this.catchExceptions == false)
			{
				this.imageCodecCore = graphicProvider;
				this.RenderPageContent(graphicProvider, translateX, translateY, rendererSettings, flags);
			}
		}

		/// <summary>
		/// Entry point for rendering one annotation on its own. The matrix translates by the height
		/// of the Rect instead of by the crop box, so the annotation lands at the origin. If Rect
		/// is missing or is not an array, nothing is drawn.
		/// </summary>
		internal void ViewLine(PdfAnnotation pdfAnnotation, FileTree graphicProvider, double translateX, double translateY, PdfRendererSettings rendererSettings, Dictionary<string, string> flags, int mode)
		{
			this.imageCodecCore = graphicProvider;

			PdfCosArray pdfCosArray = pdfAnnotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if (pdfCosArray != null)
			{
				double translateToY = 0;
				if (pdfCosArray.Length > 3)
				{
					// For Rect [100 200 300 250] the height is |250 − 200| = 50. A Rect with fewer
					// than four entries gives 0.
					translateToY = Math.Abs(pdfCosArray.GetElementAsNumber(3) - pdfCosArray.GetElementAsNumber(1));
				}

				this.currentMatrix = new PdfMatrix();
				double scaleX = 1;
				double scaleY = 1;
				this.currentMatrix.Translate(0, -translateToY);
				this.currentMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				this.currentMatrix.Multiply(PdfMatrix.RotatedMatrix(this.pdfPage.Rotation), true);

				if (flags.ContainsKey(MenuItemOptions.ShowDomain(2199)) == true || flags.ContainsKey(MenuItemOptions.ShowDomain(2224)) == true)
				{
					this.buildingMentalImage = true;
					if (rendererSettings.RenderingSurface != null)
					{
						rendererSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, rendererSettings.RenderingSurface.BaseSurface.Bounds.Width, rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}

				this.RebuildToolbox(pdfAnnotation, graphicProvider, translateX, translateY, rendererSettings, flags, mode);
			}
		}

		/// <summary>
		/// Sets the stop flag first, so loops that have not reached a serializer yet also return.
		/// It then stops each serializer that is parsing at that moment.
		/// </summary>
		internal void SortClient()
		{
			this.catchExceptions = true;
			for (int i = 0; i < this.subThread.Count; i++)
			{
				this.subThread[i].Stop();
			}
		}

		/// <summary>
		/// Copies the settings that nested serializers need into fields, sets up image decoding,
		/// merges the page content, and parses it. It then draws the annotations and finishes with
		/// PrintTreeNode, applying the error policy described at the catch blocks.
		/// </summary>
		private void RenderPageContent(FileTree graphicProvider, double translateX, double translateY, PdfRendererSettings rendererSettings, Dictionary<string, string> flags)
		{
			this.layerRenderTarget = rendererSettings.LayerRenderTarget;
			this.decodeInfo = rendererSettings.PublishActivity;
			this.fontSubstitution = rendererSettings.FontSubstitution;
			this.globalCache = rendererSettings.GlobalCache;

			this.buildingMentalImage = flags.ContainsKey(MenuItemOptions.ShowDomain(2199));

			this.errorHandling = rendererSettings.ErrorHandling;

			PdfStandardRectangle cropBox = this.pdfPage.CropBox;
			if (cropBox == null)
			{
				cropBox = this.pdfPage.MediaBox;
			}

			// Each decoder option depends only on whether its flag key is present. The flag values
			// are never read.
			this.decoderContext = new PdfImageDecoderContext();
			this.decoderContext.DecodeForRendering = flags.ContainsKey(MenuItemOptions.ShowDomain(2249));
			this.decoderContext.DecodeForNextGenEngine = flags.ContainsKey(MenuItemOptions.ShowDomain(2199));
			this.decoderContext.DecodeForNextGenNativeEngine = flags.ContainsKey(MenuItemOptions.ShowDomain(2282));
			this.decoderContext.DecodeToBgra = flags.ContainsKey(MenuItemOptions.ShowDomain(2319));
			this.decoderContext.AlignStrideTo4Bytes = flags.ContainsKey(MenuItemOptions.ShowDomain(2344));
			this.decoderContext.Force32BitImages = flags.ContainsKey(MenuItemOptions.ShowDomain(2383));
			// When Contents is an array, its streams are concatenated in order into one block
			// stream, and entries that are not streams are skipped. If the stop flag is seen here,
			// the method returns before anything is parsed.
			PdfCosArray pdfCosArray = this.pdfPage.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream pdfStream = null;

			if (pdfCosArray != null)
			{
				pdfStream = new PdfBlockStream();
				// Brackets the merged content in a q … Q save/restore pair.
				pdfStream.WriteByte((byte)'q');
				pdfStream.WriteByte((byte)'\n');
				int i = 0;
				while (i < pdfCosArray.Length)
				{
					if (this.catchExceptions == true)
					{
						return;
					}

					PdfCosStream pdfCosStream = pdfCosArray[i] as PdfCosStream;
					if (pdfCosStream != null)
					{
						pdfCosStream.DecodedStream.WriteTo(pdfStream);
						// The separator keeps the last token of one stream from joining the first
						// token of the next, because PDF lets page content be split at any token
						// boundary.
						pdfStream.WriteByte((byte)' ');
					}

					i++;
				}

				pdfStream.WriteByte((byte)'Q');
				pdfStream.WriteByte((byte)'\n');

				PdfPageRenderer.PrintImage(pdfStream, cropBox);
			}
			else
			{
				// When Contents is a single stream, its decoded stream is used directly after a
				// newline is written to it. When Contents is neither an array nor a stream,
				// pdfStream stays null, parsing is skipped, and annotations are still drawn.
				PdfCosStream pdfCosStream = this.pdfPage.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (pdfCosStream != null)
				{
					pdfStream = pdfCosStream.DecodedStream;
					pdfStream.WriteByte((byte)'\n');

					PdfPageRenderer.PrintImage(pdfStream, cropBox);
				}
			}

			if (this.catchExceptions == true)
			{
				return;
			}

			// Caching is turned off for viewer contexts, threaded rendering and ResourceHelper
			// outputs.
			this.doNotCache = rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0 || graphicProvider is ResourceHelper;

			this.threadCount = rendererSettings.RenderThreadCount;
			if (this.threadCount == 0)
			{
				this.threadCount = 1;
			}

			try
			{
				// The serializer is built even when there is no content, because the annotation
				// loop calls its PrintPage to test optional-content dictionaries.
				PackageSerializer graphicsStateCore = new PackageSerializer(this.globalCache, this.pageNumber, this.errors, this.pathData, rendererSettings.InternalContext.RenderingGraphicPath, rendererSettings.LayerRenderTarget, rendererSettings.PublishActivity, this.doNotCache, this.threadCount);
				if (pdfStream != null)
				{
					// The writes above left the position at the end, so it is rewound to 0 before
					// parsing.
					pdfStream.Position = 0;
					graphicsStateCore.optionsDisposed = this.fontSubstitution;
					graphicsStateCore.ToggleToolbox = this.decoderContext;
					graphicsStateCore.Context = this.pdfPage;
					graphicsStateCore.ToggleDialog = this.errorHandling;

					// The serializer stays in subThread, with its handlers attached, only while
					// ParseContent runs. If ParseContent throws, control goes to the catch blocks
					// below, and the Remove and DetachHandlers steps are not reached.
					this.subThread.Add(graphicsStateCore);
					AttachHandlers(graphicsStateCore);
					graphicsStateCore.ParseContent(pdfStream, true, true, new HashSet<PdfCosDictionary>());
					DetachHandlers(graphicsStateCore);
					bool removed = this.subThread.Remove(graphicsStateCore);
				}

				// The text, image and graphics switches are saved and forced on while annotations
				// are drawn. They are restored at the end of the annotation loop. An early return
				// on stop, an exception, or a non-null InternalContext.Data leaves them set to
				// true.
				bool renderText = rendererSettings.RenderText;
				bool renderImages = rendererSettings.RenderImages;
				bool renderGraphics = rendererSettings.RenderGraphics;
				rendererSettings.RenderText = true;
				rendererSettings.RenderImages = true;
				rendererSettings.RenderGraphics = true;

				// Annotations are drawn only when InternalContext.Data is null.
				if (rendererSettings.InternalContext.Data == null)
				{
					bool doNotRenderAnnotation;
					int i = 0;
					while (i < this.pdfPage.Annotations.Count)
					{
						if (this.catchExceptions == true)
						{
							return;
						}

						// Despite its name, true here means the annotation goes on to be drawn. It
						// starts as true and, when there is an /OC dictionary, takes PrintPage's
						// answer instead.
						doNotRenderAnnotation = true;
						PdfCosDictionary dictionaryVisiting = this.pdfPage.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (dictionaryVisiting != null)
						{
							doNotRenderAnnotation = graphicsStateCore.PrintPage(dictionaryVisiting, rendererSettings.LayerRenderTarget);
						}

						if (doNotRenderAnnotation == true)
						{
							// Widgets are filtered only by their field Visibility and by
							// RenderFormFields. Any other annotation is filtered by
							// RenderAnnotations and by its Hidden and Invisible flags.
							if (this.pdfPage.Annotations[i].Type == PdfAnnotationType.Widget)
							{
								PdfFieldWidget widgetAnnotation = this.pdfPage.Annotations[i] as PdfFieldWidget;
								if (widgetAnnotation.Visibility == PdfFieldWidgetVisibility.Hidden)
								{
									i++;
									continue;
								}
								if (rendererSettings.RenderFormFields == false)
								{
									i++;
									continue;
								}
							}
							else if (rendererSettings.RenderAnnotations == false || this.pdfPage.Annotations[i].Hidden == true || this.pdfPage.Annotations[i].Invisible == true)
							{
								i++;
								continue;
							}
							//render fields only if RenderFormFields true
							this.RenderAnnotationAppearance(this.pdfPage.Annotations[i], -1);
						}

						i++;
					}

					rendererSettings.RenderText = renderText;
					rendererSettings.RenderImages = renderImages;
					rendererSettings.RenderGraphics = renderGraphics;
				}

				// Reached only when content and annotations finish without an exception.
				graphicProvider.PrintTreeNode();
			}
			catch (PdfInvalidPageContentException)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForPageErrors || rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception ex)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.GenericError, ex.Message);
				this.errors.Add(error);
			}
		}

		/// <summary>
		/// Annotation-only counterpart of RenderPageContent, called by ViewLine. It does the same
		/// settings and decoder setup and uses the same error policy, but draws only the one
		/// appearance, and it passes mode through unchanged.
		/// </summary>
		internal void RebuildToolbox(PdfAnnotation pdfAnnotation, FileTree graphicProvider, double translateX, double translateY, PdfRendererSettings rendererSettings, Dictionary<string, string> flags, int mode)
		{
			this.layerRenderTarget = rendererSettings.LayerRenderTarget;
			this.decodeInfo = rendererSettings.PublishActivity;
			this.fontSubstitution = rendererSettings.FontSubstitution;
			this.globalCache = rendererSettings.GlobalCache;

			this.buildingMentalImage = flags.ContainsKey(MenuItemOptions.ShowDomain(2199));

			this.errorHandling = rendererSettings.ErrorHandling;

			this.decoderContext = new PdfImageDecoderContext();
			this.decoderContext.DecodeForRendering = flags.ContainsKey(MenuItemOptions.ShowDomain(2249));
			this.decoderContext.DecodeForNextGenEngine = flags.ContainsKey(MenuItemOptions.ShowDomain(2199));
			this.decoderContext.DecodeForNextGenNativeEngine = flags.ContainsKey(MenuItemOptions.ShowDomain(2282));
			this.decoderContext.DecodeToBgra = flags.ContainsKey(MenuItemOptions.ShowDomain(2319));
			this.decoderContext.AlignStrideTo4Bytes = flags.ContainsKey(MenuItemOptions.ShowDomain(2344));
			this.decoderContext.Force32BitImages = flags.ContainsKey(MenuItemOptions.ShowDomain(2383));

			// The stop test comes after the decoder setup, so a stopped render still leaves the
			// fields updated.
			if (this.catchExceptions == true)
			{
				return;
			}

			this.doNotCache = rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0 || graphicProvider is ResourceHelper;

			this.threadCount = rendererSettings.RenderThreadCount;
			if (this.threadCount == 0)
			{
				this.threadCount = 1;
			}

			try
			{
				PackageSerializer graphicsStateCore = new PackageSerializer(this.globalCache, this.pageNumber, this.errors, this.pathData, rendererSettings.InternalContext.RenderingGraphicPath, rendererSettings.LayerRenderTarget, rendererSettings.PublishActivity, this.doNotCache, this.threadCount);
				this.RenderAnnotationAppearance(pdfAnnotation, mode);
				graphicProvider.PrintTreeNode();
			}
			catch (PdfInvalidPageContentException)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForPageErrors || rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception ex)
			{
				if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.GenericError, ex.Message);
				this.errors.Add(error);
			}
		}

		/// <summary>
		/// Chooses an appearance stream and maps its BBox onto the annotation Rect. For a check
		/// widget, mode -1 uses the widget's Checked value, mode 1 forces the checked appearance,
		/// and any other mode uses the unchecked one.
		/// </summary>
		private void RenderAnnotationAppearance(PdfAnnotation pdfAnnotation, int mode)
		{
			PdfCosStream appearance = null;
			PdfCheckWidget checkField = pdfAnnotation as PdfCheckWidget;
			if (checkField != null)
			{
				bool isChecked = mode == -1 ? checkField.Checked : mode == 1;
				PdfAnnotationAppearance pdfAnnotationAppearance = isChecked ? checkField.CheckedStateNormalAppearance : checkField.UncheckedStateNormalAppearance;

				if (pdfAnnotationAppearance != null)
				{
					appearance = pdfAnnotationAppearance.CosDictionary as PdfCosStream;
				}
			}
			else if (pdfAnnotation.NormalAppearance != null)
			{
				appearance = pdfAnnotation.NormalAppearance.CosDictionary as PdfCosStream;
			}

			// When a non-check annotation has no normal appearance but has a visual rectangle of
			// positive size, one is generated with CreateAppearance(true) and then read. Check
			// widgets never get a generated appearance.
			if (appearance == null && checkField == null && pdfAnnotation.VisualRectangle != null)
			{
				PdfVisualRectangle visualRectangle = pdfAnnotation.VisualRectangle;
				if (visualRectangle.Width > 0 && visualRectangle.Height > 0)
				{
					pdfAnnotation.CreateAppearance(true);
					if (pdfAnnotation.NormalAppearance != null)
					{
						appearance = pdfAnnotation.NormalAppearance.CosDictionary as PdfCosStream;
					}
				}
			}

			if (appearance != null)
			{
				// The Rect and the appearance BBox must both be arrays. Drawing is skipped when
				// the Rect width or height is 0 or reaches 65535.
				PdfCosArray rectArray = pdfAnnotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (rectArray != null)
				{
					double rectLLX;
					double rectLLY;
					double rectURX;
					double rectURY;
					this.ReadRectangle(rectArray, out rectLLX, out rectLLY, out rectURX, out rectURY);

					double rectWidth = rectURX - rectLLX;
					double rectHeigth = rectURY - rectLLY;

					PdfCosArray BBoxArray = appearance[PdfNames.BBox] as PdfCosArray;
					if (BBoxArray != null)
					{
						if (rectWidth != 0 && rectHeigth != 0)
						{
							if (rectWidth < 65535 && rectHeigth < 65535)
							{
								double[] BBox = new double[4];
								this.ReadRectangle(BBoxArray, out BBox[0], out BBox[1], out BBox[2], out BBox[3]);

								PdfCosArray matrixArray = appearance[PdfNames.Matrix] as PdfCosArray;
								PdfMatrix matrix;
								if (matrixArray != null)
								{
									matrix = ConfigScope.JoinImage(matrixArray);
								}
								else
								{
									matrix = new PdfMatrix();
								}

								// The BBox is passed through ReduceOutline together with the
								// appearance Matrix, or with a new PdfMatrix when /Matrix is
								// missing, before the scale is derived from it.
								ConfigScope.ReduceOutline(matrix, BBox);

								// Scale is Rect size divided by BBox size, and 0 when the BBox is
								// flat on that axis. With Rect 100 200 300 250 and BBox read back
								// as 0 0 100 25, both scales are 2.
								double scaleX = BBox[2] == BBox[0] ? 0 : rectWidth / (BBox[2] - BBox[0]);
								double scaleY = BBox[3] == BBox[1] ? 0 : rectHeigth / (BBox[3] - BBox[1]);
								double translateX = -BBox[0] * scaleX;
								double translateY = -BBox[1] * scaleY;

								// With mode -1 the translation is Rect origin − BBox origin ×
								// scale, which gives (100, 200) in the example, so the appearance
								// sits at its page position. Any other mode keeps −BBox origin ×
								// scale, which gives (0, 0) and lines up with the origin that
								// ViewLine's matrix uses.
								if (mode == -1)
								{
									translateX = rectLLX - BBox[0] * scaleX;
									translateY = rectLLY - BBox[1] * scaleY;
								}

								PdfRenderingGraphicsState graphicsState = new PdfRenderingGraphicsState();
								graphicsState.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, translateX, translateY);

								this.RenderFormXObject(appearance, graphicsState, false, new HashSet<PdfCosDictionary>());
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads four numbers and swaps each pair so that llx ≤ urx and lly ≤ ury. For example,
		/// [300 250 100 200] comes out as 100 200 300 250.
		/// </summary>
		private void ReadRectangle(PdfCosArray arr, out double llx, out double lly, out double urx, out double ury)
		{
			llx = arr.GetElementAsNumber(0);
			lly = arr.GetElementAsNumber(1);
			urx = arr.GetElementAsNumber(2);
			ury = arr.GetElementAsNumber(3);

			if (urx < llx)
			{
				double swapper = urx;
				urx = llx;
				llx = swapper;
			}

			if (ury < lly)
			{
				double swapper = ury;
				ury = lly;
				lly = swapper;
			}
		}

		/// <summary>
		/// Subscribes this instance to all 14 serializer events. DrawImage and DrawImageMask share
		/// the DiskQueue delegate type but are attached to different events.
		/// </summary>
		private void AttachHandlers(PackageSerializer gs)
		{
			gs.childOutput += new ControlContext(this.HandleSaveGraphicsState);
			gs.categoryCache += new ActionToken(this.HandleRestoreGraphicsState);
			gs.logLength += new PackageProvider(this.HandleGraphicsStateChanged);
			gs.pathToken += new OutlineCollection(this.StrokePath);
			gs.userDataDisposed += new DeviceResolver(this.FillPath);
			gs.parentFont += new StubProvider(this.FillAndStrokePath);
			gs.lockLength += new DialogConverter(this.ClipPath);
			gs.uriSet += new SymbolConverter(this.PaintShading);
			gs.previousValues += new EmulatorOptions(this.ApplySoftMask);
			gs.captionSet += new DiskQueue(this.DrawImage);
			gs.managerPosition += new DiskQueue(this.DrawImageMask);
			gs.propStoreCollection += new PathFactory(this.RenderFormXObject);
			gs.lastPropStore += new AssemblyLayout(this.SetPattern);
			gs.categoryID += new ToolboxInvoker(this.RenderText);
		}

		/// <summary>
		/// Must mirror AttachHandlers exactly. Removal with newly created delegates works because
		/// delegates compare equal when their target and method match.
		/// </summary>
		private void DetachHandlers(PackageSerializer gs)
		{
			gs.childOutput -= new ControlContext(this.HandleSaveGraphicsState);
			gs.categoryCache -= new ActionToken(this.HandleRestoreGraphicsState);
			gs.logLength -= new PackageProvider(this.HandleGraphicsStateChanged);
			gs.pathToken -= new OutlineCollection(this.StrokePath);
			gs.userDataDisposed -= new DeviceResolver(this.FillPath);
			gs.parentFont -= new StubProvider(this.FillAndStrokePath);
			gs.lockLength -= new DialogConverter(this.ClipPath);
			gs.uriSet -= new SymbolConverter(this.PaintShading);
			gs.previousValues -= new EmulatorOptions(this.ApplySoftMask);
			gs.captionSet -= new DiskQueue(this.DrawImage);
			gs.managerPosition -= new DiskQueue(this.DrawImageMask);
			gs.propStoreCollection -= new PathFactory(this.RenderFormXObject);
			gs.lastPropStore -= new AssemblyLayout(this.SetPattern);
			gs.categoryID -= new ToolboxInvoker(this.RenderText);
		}

		/// <summary>
		/// Save and restore go to PrintDockingPane and UpdateQueue. The pattern paths below call
		/// the same pair to bracket their own work.
		/// </summary>
		private void HandleSaveGraphicsState(PdfRenderingGraphicsState graphicsState)
		{
			this.imageCodecCore.PrintDockingPane(graphicsState);
		}

		private void HandleRestoreGraphicsState(PdfRenderingGraphicsState graphicsState)
		{
			this.imageCodecCore.UpdateQueue(graphicsState);
		}

		private void HandleGraphicsStateChanged(PdfRenderingGraphicsState graphicsState)
		{
			this.imageCodecCore.FindCommand(graphicsState);
		}

		/// <summary>
		/// Draws nothing when there is no stroke color space. A pattern stroke is done between a
		/// save and a restore: a shading pattern is painted with RebuildIcon, and a tiling pattern
		/// with UncheckPane using currentMatrix. ClipDepth is lowered by one before the restore.
		/// Any other stroke goes straight to PrintImage.
		/// </summary>
		private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, bool stroke)
		{
			if (graphicsState.StrokeColorSpace != null)
			{
				if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && graphicsState.StrokePattern != null)
				{
					if (graphicsState.StrokePattern.Shading != null)
					{
						this.imageCodecCore.PrintDockingPane(graphicsState);
						this.imageCodecCore.OpenPackage(path, graphicsState);
						this.imageCodecCore.RebuildIcon(graphicsState.StrokePattern.Shading, graphicsState, false, true);
						graphicsState.ClipDepth = graphicsState.ClipDepth - 1;
						this.imageCodecCore.UpdateQueue(graphicsState);
					}
					else
					{
						this.imageCodecCore.PrintDockingPane(graphicsState);
						this.imageCodecCore.OpenPackage(path, graphicsState);
						this.imageCodecCore.UncheckPane(path, graphicsState, this.currentMatrix, true);
						graphicsState.ClipDepth = graphicsState.ClipDepth - 1;
						this.imageCodecCore.UpdateQueue(graphicsState);
					}
				}
				else
				{
					this.imageCodecCore.PrintImage(path, graphicsState, stroke);
				}
			}
		}

		/// <summary>
		/// Same structure as StrokePath, with FindDisk as the path step. FindDisk is the same call
		/// ClipPath makes. Fills that do not use a pattern go to TestAction.
		/// </summary>
		private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode mode, bool stroke)
		{
			if (graphicsState.FillColorSpace != null)
			{
				if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern && graphicsState.FillPattern != null)
				{
					if (graphicsState.FillPattern.Shading != null)
					{
						this.imageCodecCore.PrintDockingPane(graphicsState);
						this.imageCodecCore.FindDisk(path, graphicsState, mode, stroke);
						this.imageCodecCore.RebuildIcon(graphicsState.FillPattern.Shading, graphicsState, stroke, false);
						graphicsState.ClipDepth = graphicsState.ClipDepth - 1;
						this.imageCodecCore.UpdateQueue(graphicsState);
					}
					else
					{
						this.imageCodecCore.PrintDockingPane(graphicsState);
						this.imageCodecCore.FindDisk(path, graphicsState, mode, stroke);
						this.imageCodecCore.UncheckPane(path, graphicsState, this.currentMatrix, stroke);
						graphicsState.ClipDepth = graphicsState.ClipDepth - 1;
						this.imageCodecCore.UpdateQueue(graphicsState);
					}
				}
				else
				{
					this.imageCodecCore.TestAction(path, graphicsState, mode, stroke);
				}
			}
		}

		/// <summary>
		/// Fills and then strokes the same path. When LineWidth is 0, MiterLimit is set to 0 for
		/// the stroke and put back afterwards.
		/// </summary>
		private void FillAndStrokePath(ExtensibleGraphicPath pa, PdfRenderingGraphicsState graphicsState, PdfFillMode m, bool st)
		{
			this.FillPath(pa, graphicsState, m, st);
			double oldMiterLength = graphicsState.MiterLimit;
			if (graphicsState.LineWidth == 0)
			{
				graphicsState.MiterLimit = 0;
			}
			this.StrokePath(pa, graphicsState, st);
			if (graphicsState.LineWidth == 0)
			{
				graphicsState.MiterLimit = oldMiterLength;
			}
		}

		/// <summary>
		/// PrintDockingPane is called on the path itself, and the path then goes to the output
		/// through FindDisk.
		/// </summary>
		private void ClipPath(ExtensibleGraphicPath pa, PdfRenderingGraphicsState graphicsState, PdfFillMode m, bool st)
		{
			pa.PrintDockingPane();
			this.imageCodecCore.FindDisk(pa, graphicsState, m, st);
		}

		private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState graphicsState)
		{
			this.imageCodecCore.RebuildIcon(shading, graphicsState, true, false);
		}

		private void DrawImage(GraphicImage image, PdfRenderingGraphicsState graphicsState)
		{
			this.imageCodecCore.DisconnectCommand(image, graphicsState);
		}

		private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState graphicsState)
		{
			this.imageCodecCore.RemoveServer(image, graphicsState);
		}

		/// <summary>
		/// The visited set is keyed by stream. It blocks a form that draws itself, directly or
		/// through a chain of forms. The stream is added on entry and removed at the end, so the
		/// same form can still appear again in separate places.
		/// </summary>
		private void RenderFormXObject(PdfCosStream appearanceStream, PdfRenderingGraphicsState graphicsState, bool renderText, HashSet<PdfCosDictionary> visitedFormResourceDictionaries)
		{
			if (visitedFormResourceDictionaries.Contains(appearanceStream) == true)
			{
				return;
			}

			bool added = visitedFormResourceDictionaries.Add(appearanceStream);

			// The form matrix is combined with a copy of the caller's CTM, so the caller's own
			// matrix is left alone.
			PdfMatrix matrix = new PdfMatrix(graphicsState.CTM);

			PdfFormXObject formXObject = new PdfFormXObject(appearanceStream);
			PdfMatrix formMatrix = formXObject.Matrix;

			if (formMatrix != null)
			{
				matrix.Multiply(formMatrix, false);
			}

			PdfRenderingGraphicsState childGraphicsState = new PdfRenderingGraphicsState(graphicsState);

			childGraphicsState.DeployToolbar = true;
			childGraphicsState.CTM = matrix;
			childGraphicsState.ReplaceAddin = MenuItemOptions.ShowDomain(2416);

			PdfCosArray bboxArray = appearanceStream[PdfNames.BBox] as PdfCosArray;
			if (bboxArray != null)
			{
				// The bbox has to be read before the sentinel test. The clip path at 697 is built
				// from it before any ReduceOutline call changes it.
				double[] bbox = OptionsQueue.ShowDomain(bboxArray);

				// invalid BBox
				if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
				{
					return;
				}

				if (bbox.Length >= 4)
				{
					ExtensibleGraphicPath path = new QueueService(bbox);
					// With a non-normal blend mode or a soft mask, the bbox is passed through
					// ReduceOutline with the combined matrix, unless buildingMentalImage is set.
					if (graphicsState.BlendMode != PdfBlendMode.Normal || graphicsState.SplitTreeNode != null)
					{
						if (this.buildingMentalImage == false)
						{
							ConfigScope.ReduceOutline(matrix, bbox);
						}
					}

					//transparency group
					PdfTransparencyGroup group = formXObject.TransparencyGroup as PdfTransparencyGroup;
					if (group != null)
					{
						// With a group, normal blending and no soft mask the bbox is mapped here;
						// the earlier branch already mapped it for non-normal blend or a soft mask,
						// so each case maps it once.
						if (graphicsState.BlendMode == PdfBlendMode.Normal && graphicsState.SplitTreeNode == null && this.buildingMentalImage == false)
						{
							ConfigScope.ReduceOutline(matrix, bbox);
						}

						this.BeginTransparencyGroup(bbox, childGraphicsState, group);
					}

					// A save is made for the child state before the clip, so the clip at 725 is
					// undone by the restore at 752.
					this.HandleSaveGraphicsState(childGraphicsState);

					matrix = childGraphicsState.CTM;

					this.ClipPath(path, childGraphicsState, PdfFillMode.NonzeroWinding, false);

					// The nested serializer starts from the child state and shares the page's
					// buffers, path, cache, decoder and error settings. Its context is the form
					// itself, so names are looked up in the form's resources.
					PackageSerializer graphicsStateCore2 = new PackageSerializer(childGraphicsState, this.globalCache, this.pageNumber, this.errors, this.pathData, this._path, this.layerRenderTarget, this.decodeInfo, this.doNotCache, this.threadCount);
					graphicsStateCore2.ToggleDialog = this.errorHandling;
					graphicsStateCore2.optionsDisposed = this.fontSubstitution;
					graphicsStateCore2.Context = new PdfFormXObject(appearanceStream);
					graphicsStateCore2.ToggleToolbox = this.decoderContext;

					this.subThread.Add(graphicsStateCore2);
					this.AttachHandlers(graphicsStateCore2);
					PdfStream stream = appearanceStream.DecodedStream;
					try
					{
						// Only page-content errors are handled here, and they are dropped unless
						// the error policy rethrows them. Any other exception leaves the method
						// before HandleEndParsing, the detach and the restore.
						graphicsStateCore2.ParseContent(stream, true, false, visitedFormResourceDictionaries);
					}
					catch (PdfInvalidPageContentException)
					{
						if (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForPageErrors || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}

					// Teardown runs in reverse order of setup: end parsing, detach, leave
					// subThread, restore, and then close the transparency group if one was opened.
					graphicsStateCore2.HandleEndParsing();

					this.DetachHandlers(graphicsStateCore2);
					bool removed = this.subThread.Remove(graphicsStateCore2);
					this.HandleRestoreGraphicsState(childGraphicsState);

					if (group != null)
					{
						this.EndTransparencyGroup(graphicsState, group);
					}
				}
			}

			bool removed2 = visitedFormResourceDictionaries.Remove(appearanceStream);
		}

		/// <summary>
		/// Applies the current soft mask, if any, and then always calls ReduceIcon. The mask bbox
		/// is mapped through the CTM × mask Matrix and then through currentMatrix. When
		/// buildingMentalImage is set, the CTM is swapped for that product while SortResource runs.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState graphicsState)
		{
			if (graphicsState.SplitTreeNode != null)
			{
				PdfCosArray bboxArray = graphicsState.SplitTreeNode.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray;
				double[] bbox = OptionsQueue.ShowDomain(bboxArray);

				PdfMatrix matrix = new PdfMatrix(graphicsState.CTM);
				PdfMatrix savedMatrix = graphicsState.CTM;
				if (graphicsState.SplitTreeNode.Mask.Matrix != null)
				{
					matrix.Multiply(graphicsState.SplitTreeNode.Mask.Matrix, false);
				}

				if (this.buildingMentalImage == false)
				{
					ConfigScope.ReduceOutline(matrix, bbox);
					ConfigScope.ReduceOutline(this.currentMatrix, bbox);
				}
				else
				{
					graphicsState.CTM = matrix;
				}

				this.imageCodecCore.SortResource(bbox, graphicsState);
				graphicsState.CTM = savedMatrix;

				// The mask form is drawn with a state that has no soft mask, Normal blending and
				// full alpha, so the mask content is not masked or faded by itself.
				PdfRenderingGraphicsState childGraphicsState = new PdfRenderingGraphicsState(graphicsState);
				childGraphicsState.SplitTreeNode = null;
				childGraphicsState.BlendMode = PdfBlendMode.Normal;
				childGraphicsState.FillAlpha = 1;
				childGraphicsState.StrokeAlpha = 1;

				// The mask's TransparencyGroup is set to null while the mask form renders and is
				// put back right after.
				PdfGroupXObject group = graphicsState.SplitTreeNode.Mask.TransparencyGroup;
				graphicsState.SplitTreeNode.Mask.TransparencyGroup = null;

				this.RenderFormXObject(graphicsState.SplitTreeNode.Mask.CosDictionary as PdfCosStream, childGraphicsState, false, new HashSet<PdfCosDictionary>());

				graphicsState.SplitTreeNode.Mask.TransparencyGroup = group;

				this.imageCodecCore.CleanMethod(graphicsState);
			}

			this.imageCodecCore.ReduceIcon(graphicsState);
		}

		private void BeginPattern(GraphicPattern patternTexture, PdfRenderingGraphicsState graphicsState)
		{
			this.imageCodecCore.CloneDomain(patternTexture, graphicsState);
		}

		private void EndPattern(GraphicPattern patternTexture)
		{
			this.imageCodecCore.SplitXmlFile(patternTexture);
		}

		/// <summary>
		/// Only PatternType 1, which is tiling and is the default when the key is absent, is
		/// handled. Other types leave the graphics state unchanged. PaintType 1 builds a colored
		/// tiling pattern, and any other value builds an uncolored one.
		/// </summary>
		private void SetPattern(PdfCosDictionary shadingDictionary, PdfRenderingGraphicsState graphicsState, bool stroke, HashSet<PdfCosDictionary> visitedFormResourceDictionaries)
		{
			int patternType = (int)shadingDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1);

			if (patternType == 1)
			{
				PdfTilingPattern textureBrush = null;
				int paintType = (int)shadingDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				if (paintType == 1)
				{
					textureBrush = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					textureBrush = new PdfUncoloredTilingPattern(1, 1);
				}

				textureBrush.PatternContainer = new PdfFormXObject(shadingDictionary as PdfCosStream);

				GraphicPattern pattern = new GraphicPattern();
				pattern.XStep = shadingDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				pattern.YStep = shadingDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

				// The pattern matrix defaults to identity. The tile is parsed in a fresh state
				// whose CTM is that matrix alone, not the page CTM.
				double[] matrix = new double[] { 1, 0, 0, 1, 0, 0 };
				PdfCosArray matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					matrix = OptionsQueue.ShowDomain(matrixArray);
				}

				pattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

				PdfRenderingGraphicsState childGraphicsState = new PdfRenderingGraphicsState();
				childGraphicsState.CTM = new PdfMatrix(pattern.Matrix);

				PdfCosArray bbox = shadingDictionary[PdfNames.BBox] as PdfCosArray;
				if (bbox != null)
				{
					double[] bb = OptionsQueue.ShowDomain(bbox);
					// The tile content is parsed only when BBox has at least four numbers, and it
					// is bracketed by BeginPattern and EndPattern. Its serializer draws all layers
					// and is not added to subThread.
					if (bb.Length >= 4)
					{
						pattern.Bbox = bb;
						this.BeginPattern(pattern, childGraphicsState);

						PackageSerializer graphicsStateCore2 = new PackageSerializer(childGraphicsState, this.globalCache, this.pageNumber, this.errors, this.pathData, this._path, PdfLayerRenderTarget.AllContent, this.decodeInfo, this.doNotCache, this.threadCount);
						graphicsStateCore2.Context = textureBrush.PatternContainer;
						graphicsStateCore2.ToggleToolbox = this.decoderContext;
						graphicsStateCore2.ToggleDialog = this.errorHandling;
						this.AttachHandlers(graphicsStateCore2);
						graphicsStateCore2.ParseContent((shadingDictionary as PdfCosStream).DecodedStream, true, true, visitedFormResourceDictionaries);
						this.DetachHandlers(graphicsStateCore2);
						this.EndPattern(pattern);
					}
				}

				double[] colorArray;
				PdfPatternColorSpace patternColorSpace;

				// The pattern is stored as the stroke or fill pattern in every case, even when no
				// tile was drawn.
				if (stroke == true)
				{
					colorArray = graphicsState.StrokeColor;
					graphicsState.StrokePattern = pattern;
					patternColorSpace = graphicsState.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					colorArray = graphicsState.FillColor;
					graphicsState.FillPattern = pattern;
					patternColorSpace = graphicsState.FillColorSpace as PdfPatternColorSpace;
				}

				// For an uncolored pattern, the second element of the pattern color space array is
				// compared with three names from MenuItemOptions.ShowDomain, which select RGB,
				// CMYK or gray. The current color is then converted to RGB bytes.
				if (paintType == 2)
				{

					PdfColorSpace cs = null;
					PdfCosArray csArray = patternColorSpace.CosObject as PdfCosArray;
					if (csArray != null)
					{
						if (csArray.Length > 1)
						{
							PdfCosName csName = csArray[1] as PdfCosName;
							if (csName != null)
							{
								string csNameValue = (csArray[1] as PdfCosName).Value;
								if (csNameValue == MenuItemOptions.ShowDomain(2443))
								{
									cs = PdfRgbColorSpace.Instance;
								}
								else if (csNameValue == MenuItemOptions.ShowDomain(2464))
								{
									cs = PdfCmykColorSpace.Instance;
								}
								else if (csNameValue == MenuItemOptions.ShowDomain(2487))
								{
									cs = PdfGrayColorSpace.Instance;
								}
							}
						}
					}

					if (cs != null)
					{
						byte[] tempBuf = new byte[3];
						cs.ConvertToRgb(colorArray, 0, tempBuf, 0);
						// Packs the bytes as opaque ARGB. For example, 255, 128, 0 gives
						// 0xFF000000 + 0xFF0000 + 0x8000 + 0 = 0xFFFF8000.
						pattern.ArgbFill = unchecked((int)0xFF000000) + (tempBuf[0] << 16) + (tempBuf[1] << 8) + tempBuf[2];
					}
				}
			}
		}

		/// <summary>
		/// When the font engine's DeleteServer equals ProjectEventArgs.sessionSet, the glyphs are
		/// drawn as content streams by RenderGlyphStreams. Otherwise all glyph outlines in the run
		/// are collected into _path and painted according to the text rendering mode.
		/// </summary>
		private void RenderText(PdfRenderingGraphicsState graphicsState)
		{
			if (graphicsState.EditDirectory.PublishActivity.FindCommand.DeleteServer == ProjectEventArgs.sessionSet)
			{
				this.RenderGlyphStreams(graphicsState);
				return;
			}

			PdfMatrix glyphMatrix = null;

			this._path.OpenPackage();
			int pointCountOld = 0;

			for (int i = 0; i < graphicsState.CloseSelection.Count; i++)
			{
				// Each glyph matrix is FindSolution with its translation replaced by the glyph
				// position. FindCommand is given the point count from before the append.
				glyphMatrix = new PdfMatrix(graphicsState.FindSolution);
				glyphMatrix.TX = graphicsState.CloseSelection[i].X;
				glyphMatrix.TY = graphicsState.CloseSelection[i].Y;

				if (graphicsState.CloseSelection[i].VectorGlyph != null)
				{
					for (int p = 0; p < graphicsState.CloseSelection[i].VectorGlyph.ShowDomain.Count; p++)
					{
						this._path.UncheckPane(glyphMatrix.TX, glyphMatrix.TY);
						pointCountOld = this._path.PointsCount;
						this._path.EditComponent(graphicsState.CloseSelection[i].VectorGlyph.ShowDomain[p]);
						this._path.FindCommand(glyphMatrix, pointCountOld);
						this._path.PrintDockingPane();
					}
				}
			}

			this._path.RemoveServer();

			// Text clipping collects outlines in BuildWindow while the mode is ClipText. The next
			// text drawn in any other mode applies that collected clip and clears it.
			if (graphicsState.TextRenderingMode != PdfTextRenderingMode.ClipText)
			{
				if (graphicsState.BuildWindow != null)
				{
					this.ClipPath(graphicsState.BuildWindow, graphicsState, PdfFillMode.NonzeroWinding, false);
					graphicsState.BuildWindow = null;
				}
			}

			switch (graphicsState.TextRenderingMode)
			{
				case PdfTextRenderingMode.FillText:
					{
						this.FillPath(this._path, graphicsState, PdfFillMode.NonzeroWinding, true);
						break;
					}
				case PdfTextRenderingMode.StrokeText:
					{
						this.StrokePath(this._path, graphicsState, true);
						break;
					}
				case PdfTextRenderingMode.FillThenStrokeText:
					{
						this.FillPath(this._path, graphicsState, PdfFillMode.NonzeroWinding, true);
						this.StrokePath(this._path, graphicsState, true);
						break;
					}
				case PdfTextRenderingMode.AddTextToClip:
					{
						this.FillPath(this._path, graphicsState, PdfFillMode.NonzeroWinding, true);
						this.ClipPath(this._path, graphicsState, PdfFillMode.NonzeroWinding, true);
						break;
					}
				case PdfTextRenderingMode.StrokeTextAndAddToClip:
					{
						this.StrokePath(this._path, graphicsState, true);
						this.ClipPath(this._path, graphicsState, PdfFillMode.NonzeroWinding, true);
						break;
					}
				case PdfTextRenderingMode.FillStrokeTextAndAddToClip:
					{
						this.FillPath(this._path, graphicsState, PdfFillMode.NonzeroWinding, true);
						this.StrokePath(this._path, graphicsState, true);
						this.ClipPath(this._path, graphicsState, PdfFillMode.NonzeroWinding, true);
						break;
					}
				case PdfTextRenderingMode.ClipText:
					{
						if (graphicsState.BuildWindow != null)
						{
							graphicsState.BuildWindow.EditComponent(this._path);
						}
						else
						{
							graphicsState.BuildWindow = new ExtensibleGraphicPath(this._path);
						}
						break;
					}
				case PdfTextRenderingMode.NoText:
					{
						break;
					}
			}
		}

		/// <summary>
		/// Draws each glyph by wrapping its stream as a form XObject. Missing font Resources are
		/// filled in from the page Resources. Stroke color is set to the fill color, so glyph
		/// content that strokes uses the fill color.
		/// </summary>
		private void RenderGlyphStreams(PdfRenderingGraphicsState graphicsState)
		{
			PdfMatrix glyphMatrix = null;
			ResourceStack fontEngine = graphicsState.EditDirectory.PublishActivity.FindCommand as ResourceStack;
			if (graphicsState.FontDictionary[PdfNames.Resources] == null)
			{
				graphicsState.FontDictionary[PdfNames.Resources] = this.pdfPage.CosDictionary[PdfNames.Resources];
			}

			PdfRenderingGraphicsState childGraphicsState = new PdfRenderingGraphicsState(graphicsState);
			childGraphicsState.StrokeColor = graphicsState.FillColor;
			childGraphicsState.StrokeColorSpace = graphicsState.FillColorSpace;

			double[] decodedValues = new double[3];
			for (int i = 0; i < childGraphicsState.CloseSelection.Count; i++)
			{
				glyphMatrix = new PdfMatrix(childGraphicsState.FindSolution);
				glyphMatrix.TX = childGraphicsState.CloseSelection[i].X;
				glyphMatrix.TY = childGraphicsState.CloseSelection[i].Y;
				// The CTM is rebuilt from the parent CTM for each glyph, so one glyph's position
				// never carries into the next.
				childGraphicsState.CTM.UpdateFrom(graphicsState.CTM);
				childGraphicsState.CTM.Multiply(glyphMatrix);
				PdfMatrix tm = fontEngine.CloseLine;
				PdfStream viewStream = fontEngine.ConnectView(childGraphicsState.CloseSelection[i].GlyphIndex);
				if (viewStream != null)
				{
					bool isBitMask = childGraphicsState.EditDirectory.FindToolbar(childGraphicsState.CloseSelection[i].GlyphIndex, decodedValues);

					// A size of 0 falls back to 10, which gives a BBox of [-100 -100 100 100]. In
					// general the BBox is ±10 × size on both axes.
					if (decodedValues[2] == 0)
					{
						decodedValues[2] = 10;
					}

					//convert to pdf stream and attach element resources
					viewStream.Position = 0;
					byte[] oBuffer = new byte[viewStream.Length];
					viewStream.Read(oBuffer, 0, oBuffer.Length);

					PdfCosStream oCosStream = new PdfCosStream();
					oCosStream.Stream = oBuffer;

					PdfCosArray bboxArray = new PdfCosArray();
					bboxArray.Add(new PdfCosNumber(-decodedValues[2] * 10));
					bboxArray.Add(new PdfCosNumber(-decodedValues[2] * 10));
					bboxArray.Add(new PdfCosNumber(decodedValues[2] * 10));
					bboxArray.Add(new PdfCosNumber(decodedValues[2] * 10));
					oCosStream[PdfNames.BBox] = bboxArray;

					PdfCosArray matrixArray = new PdfCosArray();
					matrixArray.Add(new PdfCosNumber(tm.M11));
					matrixArray.Add(new PdfCosNumber(tm.M12));
					matrixArray.Add(new PdfCosNumber(tm.M21));
					matrixArray.Add(new PdfCosNumber(tm.M22));
					matrixArray.Add(new PdfCosNumber(tm.TX));
					matrixArray.Add(new PdfCosNumber(tm.TY));
					oCosStream[PdfNames.Matrix] = matrixArray;

					oCosStream[PdfNames.Resources] = childGraphicsState.FontDictionary[PdfNames.Resources];

					this.RenderFormXObject(oCosStream, childGraphicsState, true, new HashSet<PdfCosDictionary>());
				}
			}
		}

		/// <summary>
		/// Works on a copy, so the caller's bbox keeps its own coordinates for ViewLine. Only the
		/// copy is passed through ReduceOutline with currentMatrix.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
		{
			double[] bboxCopy = new double[bbox.Length];
			Array.Copy(bbox, bboxCopy, bbox.Length);

			ConfigScope.ReduceOutline(this.currentMatrix, bboxCopy);
			this.imageCodecCore.ViewLine(bbox, bboxCopy, graphicsState, group);
		}

		/// <summary>
		/// RenderFormXObject passes the parent state here, not the child state used when the group
		/// was begun.
		/// </summary>
		private void EndTransparencyGroup(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
		{
			this.imageCodecCore.SortClient(graphicsState, group);
		}
	}
}
