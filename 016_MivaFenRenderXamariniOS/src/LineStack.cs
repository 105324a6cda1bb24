/*
 * Renders one PDF page, or a single annotation, by parsing content streams with NodeEditor
 * instances and forwarding each drawing event to a BuilderInvoker. DisposeTextFile (whole page)
 * and DetachTemplate (one annotation) build pageMatrix and store the builder, then call RenderPage
 * or HideReference. Those two methods set the shared fields that every nested parser reuses: font
 * substitution, object cache, image decoder context, error handling, async flag and thread count.
 * Form XObjects, soft masks, tiling patterns and glyph procedure streams are handled recursively
 * through RenderFormXObject and SetPattern, each with its own parser. Errors are either rethrown
 * or added to the caller's renderingErrors list, depending on the error handling setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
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

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds the rendering state for one page index. Fields are only reassigned, never reset, so
	/// one instance carries its cancelled flag and last matrix across calls.
	/// </summary>
	internal class LineStack
	{
		/// <summary>
		/// Scratch path into which RenderText gathers glyph outlines, also handed to every nested
		/// form and pattern parser. It is taken from settings.InternalContext when one is supplied,
		/// otherwise created here.
		/// </summary>
		private ExtensibleGraphicPath parsingPath;
		/// <summary>
		/// True when the renderer runs in a viewer context, when RenderThreadCount is above zero,
		/// or when the builder is an AspectProvider; the value is passed to every NodeEditor.
		/// </summary>
		private bool asyncRendering;
		/// <summary>
		/// RenderThreadCount with 0 mapped to 1; negative values are kept as given.
		/// </summary>
		private int threadCount;
		/// <summary>
		/// Shared by every parser this instance creates, including nested form and pattern parsers.
		/// </summary>
		private byte[] workBuffer;
		/// <summary>
		/// When true, RenderFormXObject and ApplySoftMask skip the in-place bbox transforms done
		/// through TreeNodeStack.InsertBookmark, and ApplySoftMask passes the mask matrix through
		/// the CTM instead.
		/// </summary>
		private bool nextGenEngine;
		private PdfPage page;
		/// <summary>
		/// Tags every PdfRenderingError recorded here and is returned by FindQueue.
		/// </summary>
		private int pageIndex;
		/// <summary>
		/// List owned by the caller; this class only appends to it and passes it on to each parser.
		/// </summary>
		private List<PdfRenderingError> renderingErrors;
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Page-to-device transform built by DisposeTextFile or DetachTemplate. Tiling pattern
		/// drawing, soft masks and transparency groups depend on it, so one of those entry points
		/// must run before any parsing.
		/// </summary>
		private PdfMatrix pageMatrix;
		private BuilderInvoker builder;
		/// <summary>
		/// Parsers whose ParseContent is currently running for the page or for a form XObject, so
		/// that UpdateIcon can call Stop on them.
		/// </summary>
		private List<NodeEditor> activeParsers;
		private PdfImageDecoderContext imageDecoderContext;
		private PdfFontSubstitution fontSubstitution;
		private Dictionary<long, object> objectCache;
		private PdfLayerRenderTarget layerRenderTarget;
		private PdfCosDictionary layerDictionary;
		/// <summary>
		/// Set only by UpdateIcon. It is checked before each content stream, before each annotation
		/// and before parsing begins, and nothing here sets it back to false.
		/// </summary>
		private bool cancelled;

		/// <summary>
		/// Reuses the work buffer and parsing path from settings.InternalContext when they are
		/// present, so several pages can share them. The InternalContext itself is dereferenced
		/// without a check, so it must not be null.
		/// </summary>
		internal LineStack(PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> renderingErrors)
		{
			this.page = page;
			activeParsers = new List<NodeEditor>();
			cancelled = false;
			nextGenEngine = false;
			this.pageIndex = pageIndex;
			this.renderingErrors = renderingErrors;
			if (settings.InternalContext.RenderListWorkbuffer != null)
			{
				workBuffer = settings.InternalContext.RenderListWorkbuffer;
			}
			else
			{
				workBuffer = new byte[1048576]; //1M start buffer size
			}

			if (settings.InternalContext.ParsingGraphicPath != null)
			{
				parsingPath = settings.InternalContext.ParsingGraphicPath;
				parsingPath.SortDevice();
			}
			else
			{
				parsingPath = new ExtensibleGraphicPath();
			}
		}

		/// <summary>
		/// Returns the page index given to the constructor.
		/// </summary>
		internal int FindQueue
		{
			get
			{
				return pageIndex;
			}
		}

		/// <summary>
		/// Entry point for the whole page. The crop box is used, or the media box when there is
		/// none. Scale factors are fixed at 1, so the matrix only translates, flips y and rotates;
		/// width and height do not fit the page here. With the translation applied before the flip,
		/// on a 612x792 box the point (0,792) maps to (0,0) and (0,0) maps to (0,792), which puts
		/// the origin at the top left with y growing downward.
		/// </summary>
		internal void DisposeTextFile(PdfTileRenderer tileRenderer, BuilderInvoker builder, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			// apply media box
			PdfStandardRectangle pageBox = page.CropBox;

			if (pageBox == null)
			{
				pageBox = page.MediaBox;
			}

			BoundingBox bounds = new BoundingBox(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);
			pageBox = new PdfStandardRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			pageMatrix = new PdfMatrix();
			double scaleX = 1.0;
			double scaleY = 1.00;
			pageMatrix.Translate(-pageBox.LLX, -pageBox.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			pageMatrix.Multiply((PdfMatrix.RotatedMatrix(page.Rotation)), true);

			// Only the presence of either key matters; the values are never read. When a tile
			// renderer is passed, its GetRenderingMatrix fully replaces the matrix built above,
			// and the surface bounds keep their size but are moved to the origin.
			if (options.ContainsKey("EnableNextGenPathRenderEngine") || options.ContainsKey("DecodeForNextGenNativeEngine"))
			{
				nextGenEngine = true;
				// set origin at top left
				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0,
																				   0,
																				   settings.RenderingSurface.BaseSurface.Bounds.Width,
																				   settings.RenderingSurface.BaseSurface.Bounds.Height
																				   );
				}

				if (tileRenderer != null)
				{
					pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(pageBox.LLX,
																				 pageBox.LLY,
																				 pageBox.URX,
																				 pageBox.URY,
																				 page.Rotation
																				 );
				}
			}

			// If UpdateIcon was called before this point, nothing is rendered and the builder is
			// not stored.
			if (!cancelled)
			{
				// The event handlers draw through this field rather than through a parameter, so
				// it must be set before parsing begins.
				this.builder = builder;
				RenderPage(builder,
						   width,
						   height,
						   settings,
						   options
						  );
			}
		}

		/// <summary>
		/// Entry point for one annotation. Nothing happens at all when the annotation has no Rect
		/// array. Only the Rect height is used: it is the absolute difference of entries 3 and 1,
		/// for example [100 200 300 250] gives 50. With fewer than four entries the height is 0.
		/// The matrix moves down by that height and then flips y, with no x shift, so the
		/// appearance is placed relative to the annotation itself and not to the page.
		/// </summary>
		internal void DetachTemplate(PdfAnnotation annotation, BuilderInvoker builder, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int checkState)
		{
			this.builder = builder;
			// prepare tranform for annotation
			PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

			if (rect != null)
			{
				double rectHeight = 0;

				if (rect.Length > 3)
				{
					rectHeight = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
				}

				pageMatrix = new PdfMatrix();
				double scaleX = 1.0;
				double scaleY = 1.00;
				pageMatrix.Translate(0, -rectHeight);
				pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				pageMatrix.Multiply((PdfMatrix.RotatedMatrix(page.Rotation)), true);

				// check if new rendering is needed and activate
				if (options.ContainsKey("EnableNextGenPathRenderEngine") || options.ContainsKey("DecodeForNextGenNativeEngine"))
				{
					nextGenEngine = true;

					if (settings.RenderingSurface != null)
					{
						settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0,
																					   0,
																					   settings.RenderingSurface.BaseSurface.Bounds.Width,
																					   settings.RenderingSurface.BaseSurface.Bounds.Height
																					   );
					}
				}

				HideReference(annotation,
							  builder,
							  width,
							  height,
							  settings,
							  options,
							  checkState
							 );
			}
		}

		/// <summary>
		/// Cancels rendering. The flag stops the loops in RenderPage and HideReference at their
		/// next check, and Stop is sent to every parser that is running at that moment. Parsers
		/// started afterwards are not stopped by this call.
		/// </summary>
		internal void UpdateIcon()
		{
			cancelled = true;
			for (int i = 0; i < activeParsers.Count; i++)
			{
				activeParsers[i].Stop();
			}
		}

		/// <summary>
		/// Parses the page content with the drawing handlers attached, then draws the visible
		/// annotations, then calls builder.AttachStub to flush pending work. nextGenEngine is
		/// computed again here from EnableNextGenPathRenderEngine alone, and it replaces the value
		/// DisposeTextFile set.
		/// </summary>
		private void RenderPage(BuilderInvoker builder, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			// set renderer collection and options
			layerRenderTarget = settings.LayerRenderTarget;
			layerDictionary = settings.DetachDialog;
			fontSubstitution = settings.FontSubstitution;
			objectCache = settings.ResolveDirectory;
			nextGenEngine = options.ContainsKey("EnableNextGenPathRenderEngine");
			errorHandling = settings.ErrorHandling;

			// apply media box
			PdfStandardRectangle pageBox = page.CropBox;

			if (pageBox == null)
			{
				pageBox = page.MediaBox;
			}

			// init image decode context
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey("DecodeForRendering");
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey("EnableNextGenPathRenderEngine");
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey("DecodeForNextGenNativeEngine");
			imageDecoderContext.DecodeToBgra = options.ContainsKey("DecodeToBgra");
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey("AlignStrideTo4Bytes");
			imageDecoderContext.Force32BitImages = options.ContainsKey("Force32BitImages");

			// cos array or cos stream does not matter we need the final stream
			PdfCosArray contentArray = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream content = null;

			// For a Contents array, the decoded bytes of each stream are copied into one new
			// PdfBlockStream and wrapped in q ... Q. A space follows each stream so that the last
			// token of one stream cannot merge with the first token of the next. Entries that are
			// not streams are skipped.
			if (contentArray != null)
			{
				content = new PdfBlockStream();
				//push the graphics state for current stream
				content.WriteByte((byte)'q');
				content.WriteByte((byte)'\n');

				for (int i = 0; i < contentArray.Length; i++)
				{
					if (cancelled == true)
					{
						// Cancellation here returns before any parsing and before AttachStub is
						// called.
						return;
					}

					if (contentArray[i] is PdfCosStream contentStream)
					{
						contentStream.DecodedStream.WriteTo(content);
						content.WriteByte((byte)' ');
					}
				}

				content.WriteByte((byte)'Q');
				content.WriteByte((byte)'\n');
				PdfPageRenderer.DisableTemplate(content, pageBox);
			}
			else
			{
				// For a single stream, the object returned by DecodedStream is used directly, and
				// a newline is written to it so the last operator is terminated. If Contents is
				// missing or of another type, content stays null: the page content is not parsed,
				// but annotations are still drawn.
				PdfCosStream contentStream = page.CosDictionary[PdfNames.Contents] as PdfCosStream;

				if (contentStream != null)
				{
					content = contentStream.DecodedStream;
					content.WriteByte((byte)'\n');
					PdfPageRenderer.DisableTemplate(content, pageBox);
				}
			}

			if (cancelled == true)
			{
				return;
			}

			// Check if rendering will happen async (in separate thread)
			asyncRendering = (settings.IsViewerContext ||
							  settings.RenderThreadCount > 0 ||
							  builder is AspectProvider) ?
							  true :
							  false;

			threadCount = settings.RenderThreadCount;

			if (threadCount == 0)
			{
				threadCount = 1;
			}

			try
			{
				// parse page content
				NodeEditor parser = new NodeEditor(objectCache, pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.DetachDialog, asyncRendering, threadCount);

				if (content != null)
				{
					// The stream position is reset because the writes above leave it at the end.
					content.Position = 0;
					parser.nameHandle = fontSubstitution;
					parser.JoinWindow = imageDecoderContext;
					parser.Context = page;
					parser.PrintLine = errorHandling;
					// The parser is registered and its handlers attached only for the length of
					// this parse, so UpdateIcon can stop it and the handlers do not stay hooked to
					// it.
					activeParsers.Add(parser);
					AttachParserEvents(parser);
					parser.ParseContent(content, true, true);
					DetachParserEvents(parser);
					activeParsers.Remove(parser);
				}

				// annotations are always rendered with text, images and graphics enabled
				bool renderText = settings.RenderText;
				// Annotations and form fields are always drawn with text, images and graphics on,
				// whatever the page settings are. The original flags are put back on every exit
				// from the loop, an early return on cancellation or an exception included.
				bool renderImages = settings.RenderImages;
				bool renderGraphics = settings.RenderGraphics;

				// Annotations are drawn only when InternalContext.Data is null.
				if (settings.InternalContext.Data == null)
				{
					settings.RenderText = true;
					settings.RenderImages = true;
					settings.RenderGraphics = true;
					try
					{
					// Each annotation must pass several checks before it is drawn. Its optional
					// content, when present, must be visible. A widget is skipped when its
					// visibility is Hidden or when RenderFormFields is off. Any other annotation
					// is skipped when RenderAnnotations is off or when it is marked Hidden or
					// Invisible. A checkState of -1 lets check boxes use their own Checked value.
					for (int i = 0; i < page.Annotations.Count; i++)
					{
						if (cancelled == true)
						{
							settings.RenderText = renderText;
							settings.RenderImages = renderImages;
							settings.RenderGraphics = renderGraphics;
							return;
						}

						// check if the optional content of the annotation is visible
						bool isVisible = true;
						PdfCosDictionary optionalContent = page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;

						if (optionalContent != null)
						{
							isVisible = parser.BatchBuildPane(optionalContent, settings.LayerRenderTarget);
						}

						if (isVisible == true)
						{
							// check for form field widget annotation flags to see if annotation should be renderd
							if (page.Annotations[i].Type == PdfAnnotationType.Widget)
							{
								if ((page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden)
								{
									continue;
								}
								else if (!settings.RenderFormFields)
								{
									continue;
								}
							}
							else
							{
								if (!settings.RenderAnnotations || page.Annotations[i].Hidden || page.Annotations[i].Invisible)
								{
									continue;
								}
							}

							RenderAnnotation(page.Annotations[i], -1);
						}
					}

					}
					finally
					{
					// restore renderer draw options
					settings.RenderText = renderText;
					settings.RenderImages = renderImages;
					settings.RenderGraphics = renderGraphics;
					}
				}

				// execute any pending or unfinished rendering operations if any
				builder.AttachStub();
			}
			catch (PdfInvalidPageContentException)
			{
				// The three catches order the error rules. PdfInvalidPageContentException is
				// rethrown when the handling is the default value or ThrowExceptionForAnyErrors,
				// and is otherwise dropped without a record. PdfInvalidDataException is rethrown
				// only for ThrowExceptionForAnyErrors and is otherwise dropped. Because these two
				// are caught first, they never reach the generic catch and are never added to
				// renderingErrors.
				if (settings.ErrorHandling == default(PdfRenderingErrorHandling) || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				// not handled, only if error handling option is set to throw any error
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception ex)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					// throw any error no matter what
					throw;
				}

				// Only exceptions of other types are recorded, as GenericError with their message
				// and this page index.
				PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
				renderingErrors.Add(error);
			}
		}

		/// <summary>
		/// Renders one annotation using the same setup as RenderPage, but without page content,
		/// without the visibility and flag checks, and without forcing the text, image and graphics
		/// flags on. checkState is passed on to choose a check box appearance. The error rules are
		/// the same as in RenderPage.
		/// </summary>
		internal void HideReference(PdfAnnotation annotation, BuilderInvoker builder, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int checkState)
		{
			// set renderer collection and options
			layerRenderTarget = settings.LayerRenderTarget;
			layerDictionary = settings.DetachDialog;
			fontSubstitution = settings.FontSubstitution;
			objectCache = settings.ResolveDirectory;
			nextGenEngine = options.ContainsKey("EnableNextGenPathRenderEngine");
			errorHandling = settings.ErrorHandling;

			// init image decode context
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey("DecodeForRendering");
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey("EnableNextGenPathRenderEngine");
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey("DecodeForNextGenNativeEngine");
			imageDecoderContext.DecodeToBgra = options.ContainsKey("DecodeToBgra");
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey("AlignStrideTo4Bytes");
			imageDecoderContext.Force32BitImages = options.ContainsKey("Force32BitImages");

			// Cancellation is checked after the shared fields are set but before the annotation is
			// drawn.
			if (cancelled == true)
			{
				return;
			}

			// Check if rendering will happen async (in separate thread)
			asyncRendering = (settings.IsViewerContext ||
							  settings.RenderThreadCount > 0 ||
							  builder is AspectProvider) ?
							  true :
							  false;

			threadCount = settings.RenderThreadCount;

			if (threadCount == 0)
			{
				threadCount = 1;
			}

			try
			{
				new NodeEditor(objectCache, pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.DetachDialog, asyncRendering, threadCount);

				RenderAnnotation(annotation, checkState);
				// execute any pending or unfinished rendering operations if any
				builder.AttachStub();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == default(PdfRenderingErrorHandling) || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				// not handled, only if error handling option is set to throw any error
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception ex)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					// throw any error no matter what
					throw;
				}

				PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
				renderingErrors.Add(error);
			}
		}

		/// <summary>
		/// Chooses the appearance stream for the annotation. For check widgets, -1 follows the
		/// widget's Checked value, 1 forces the checked appearance, and any other value forces the
		/// unchecked one. Other annotations use NormalAppearance. When no stream is found for an
		/// annotation that is not a check box, an appearance is generated with
		/// CreateAppearance(true), but only if its visual rectangle has positive width and height.
		/// Check widgets never get a generated appearance.
		/// </summary>
		private void RenderAnnotation(PdfAnnotation annotation, int checkState)
		{
			PdfCosStream appearanceStream = null;
			PdfCheckWidget checkWidget = annotation as PdfCheckWidget;

			if (checkWidget != null)
			{
				switch (checkState)
				{
					case -1: //default value check
						if (checkWidget.Checked == true)
						{
							if (checkWidget.CheckedStateNormalAppearance != null)
							{
								appearanceStream = checkWidget.CheckedStateNormalAppearance.CosDictionary as PdfCosStream;
							}
						}
						else
						{
							if (checkWidget.UncheckedStateNormalAppearance != null)
							{
								appearanceStream = checkWidget.UncheckedStateNormalAppearance.CosDictionary as PdfCosStream;
							}
						}
						break;
					case 1: //checked check
						if (checkWidget.CheckedStateNormalAppearance != null)
						{
							appearanceStream = checkWidget.CheckedStateNormalAppearance.CosDictionary as PdfCosStream;
						}
						break;
					default: //default unchecked case
						if (checkWidget.UncheckedStateNormalAppearance != null)
						{
							appearanceStream = checkWidget.UncheckedStateNormalAppearance.CosDictionary as PdfCosStream;
						}
						break;
				}
			}
			else
			{
				if (annotation.NormalAppearance != null)
				{
					appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
				}
			}

			if (appearanceStream == null && checkWidget == null)
			{
				// create a normal appearance for annotations with a visible area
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

			// The appearance BBox is scaled to fill the Rect. Nothing is drawn when Rect or BBox
			// is missing, or when the Rect width or height is 0 or at least 65535.
			if (appearanceStream != null)
			{
				PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

				if (rect != null)
				{
					NormalizeRectangle(rect,
									   out double x1,
									   out double y1,
									   out double x2,
									   out double y2
									  );

					double rectWidth = x2 - x1;
					double rectHeight = y2 - y1;
					PdfCosArray bboxArray = appearanceStream[PdfNames.BBox] as PdfCosArray;

					if (bboxArray != null)
					{
						if (rectWidth != 0 && rectHeight != 0)
						{
							if (rectWidth < 65535 && rectHeight < 65535)
							{
								double[] bbox = new double[4];
								NormalizeRectangle(bboxArray,
												   out bbox[0],
												   out bbox[1],
												   out bbox[2],
												   out bbox[3]
												  );

								// get matrix
								PdfCosArray matrixArray = appearanceStream[PdfNames.Matrix] as PdfCosArray;

								// InsertBookmark updates bbox in place with the appearance Matrix,
								// or with an identity matrix when there is none, so the scaling
								// below uses the transformed box.
								TreeNodeStack.InsertBookmark(matrixArray != null ? TreeNodeStack.ReduceDialog(matrixArray) : new PdfMatrix(),
															 bbox
															);

								// transform matrix
								double scaleX = 0;

								// A box with zero width or height gives a scale of 0 on that axis,
								// which avoids a division by zero.
								if (bbox[2] != bbox[0])
								{
									scaleX = rectWidth / (bbox[2] - bbox[0]);
								}

								double scaleY = 0;

								if (bbox[3] != bbox[1])
								{
									scaleY = rectHeight / (bbox[3] - bbox[1]);
								}

								double offsetX = -(bbox[0] * scaleX);
								double offsetY = -(bbox[1] * scaleY);

								// Worked example: Rect [100 200 300 250] and BBox [0 0 100 25]
								// give scaleX 2 and scaleY 2. With checkState -1 the offset is
								// (100,200), which places the appearance at the Rect position. Any
								// other checkState keeps only -(bbox origin × scale), which puts
								// the box corner at the origin.
								if (checkState == -1)
								{
									offsetX = x1 - (bbox[0] * scaleX);
									offsetY = y1 - (bbox[1] * scaleY);
								}

								// The CTM is built fresh and is not combined with any page
								// graphics state.
								PdfRenderingGraphicsState state = new PdfRenderingGraphicsState();
								state.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, offsetX, offsetY);
								RenderFormXObject(appearanceStream, state, false);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads entries 0 to 3 and swaps them so that x1 &lt;= x2 and y1 &lt;= y2. For example,
		/// [300 250 100 200] gives (100,200,300,250).
		/// </summary>
		private void NormalizeRectangle(PdfCosArray rectangle, out double x1, out double y1, out double x2, out double y2)
		{
			x1 = rectangle.GetElementAsNumber(0);
			y1 = rectangle.GetElementAsNumber(1);
			x2 = rectangle.GetElementAsNumber(2);
			y2 = rectangle.GetElementAsNumber(3);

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

		/// <summary>
		/// Hooks the fourteen drawing handlers to one parser. DetachParserEvents must remove
		/// exactly the same set. An event added to one method but not the other would stay
		/// subscribed, or would fire twice if a parser were attached again.
		/// </summary>
		private void AttachParserEvents(NodeEditor parser)
		{
			parser.windowHeader += SaveGraphicsState;
			parser.queryMap += RestoreGraphicsState;
			parser.colorEnabled += UpdateGraphicsState;
			parser.sessionInitialized += StrokePath;
			parser.currentPropStore += FillPath;
			parser.managerInstance += FillStrokePath;
			parser.keywordsCount += ClipPath;
			parser.nodeMap += PaintShading;
			parser.parentColor += ApplySoftMask;
			parser.pathToken += DrawImage;
			parser.rootData += DrawImageMask;
			parser.timerInstance += RenderFormXObject;
			parser.valuesLength += SetPattern;
			parser.wrapperCollection += RenderText;
		}

		private void DetachParserEvents(NodeEditor parser)
		{
			parser.windowHeader -= SaveGraphicsState;
			parser.queryMap -= RestoreGraphicsState;
			parser.colorEnabled -= UpdateGraphicsState;
			parser.sessionInitialized -= StrokePath;
			parser.currentPropStore -= FillPath;
			parser.managerInstance -= FillStrokePath;
			parser.keywordsCount -= ClipPath;
			parser.nodeMap -= PaintShading;
			parser.parentColor -= ApplySoftMask;
			parser.pathToken -= DrawImage;
			parser.rootData -= DrawImageMask;
			parser.timerInstance -= RenderFormXObject;
			parser.valuesLength -= SetPattern;
			parser.wrapperCollection -= RenderText;
		}

		/// <summary>
		/// SaveGraphicsState and RestoreGraphicsState are also called directly by the pattern and
		/// form code below, so every builder.AddIcon must be matched by a builder.InsertMenu.
		/// </summary>
		private void SaveGraphicsState(PdfRenderingGraphicsState state)
		{
			builder.AddIcon(state);
		}

		private void RestoreGraphicsState(PdfRenderingGraphicsState state)
		{
			builder.InsertMenu(state);
		}

		private void UpdateGraphicsState(PdfRenderingGraphicsState state)
		{
			builder.ToggleToolbox(state);
		}

		/// <summary>
		/// Nothing is drawn when the stroke color space is null. A plain color, or a pattern space
		/// with no pattern set, is stroked directly. A shading pattern is bracketed by a save and a
		/// restore around PublishBitmap and SortDevice. A tiling pattern uses FindQueue with
		/// pageMatrix and always passes true as its last argument, whatever the value of isText.
		/// </summary>
		private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
		{
			if (state.StrokeColorSpace != null)
			{
				if (state.StrokeColorSpace.Type != PdfColorSpaceType.Pattern || state.StrokePattern == null)
				{
					builder.DisableTemplate(path,
											state,
											isText
										   );
				}
				else
				{
					// gradient color
					if (state.StrokePattern.Shading != null)
					{
						builder.AddIcon(state);
						builder.PublishBitmap(path, state);
						builder.SortDevice(state.StrokePattern.Shading,
										   state,
										   false,
										   true
										  );

						// restore clip depth to prev value
						state.ClipDepth -= 1;
						builder.InsertMenu(state);
					}
					// pattern color
					else
					{
						builder.AddIcon(state);
						builder.PublishBitmap(path, state);
						builder.FindQueue(path,
										  state,
										  pageMatrix,
										  true
										 );

						// restore clip depth to prev value
						state.ClipDepth -= 1;
						builder.InsertMenu(state);
					}
				}
			}
		}

		/// <summary>
		/// Mirrors StrokePath for fills, but uses CleanTemplate, the same builder call ClipPath
		/// makes, in place of PublishBitmap. It passes isText through to both SortDevice and
		/// FindQueue.
		/// </summary>
		private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			if (state.FillColorSpace != null)
			{
				if (state.FillColorSpace.Type != PdfColorSpaceType.Pattern || state.FillPattern == null)
				{
					builder.FreeDomain(path,
									   state,
									   fillMode,
									   isText
									  );
				}
				else
				{
					// gradient color
					if (state.FillPattern.Shading != null)
					{
						builder.AddIcon(state);
						builder.CleanTemplate(path,
											  state,
											  fillMode,
											  isText
											 );

						builder.SortDevice(state.FillPattern.Shading,
										   state,
										   isText,
										   false
										  );

						// restore clip depth to prev value
						state.ClipDepth -= 1;
						builder.InsertMenu(state);
					}
					// pattern color
					else
					{
						builder.AddIcon(state);
						builder.CleanTemplate(path,
											  state,
											  fillMode,
											  isText
											 );

						builder.FindQueue(path,
										  state,
										  pageMatrix,
										  isText
										 );

						// restore clip depth to prev value
						state.ClipDepth -= 1;
						builder.InsertMenu(state);
					}
				}
			}
		}

		/// <summary>
		/// Fills and then strokes the same path with the same state. For a zero line width, the
		/// miter limit is set to 0 only while the stroke runs and is then put back, so the state
		/// the caller holds is unchanged afterwards.
		/// </summary>
		private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			FillPath(path,
					 state,
					 fillMode,
					 isText
					);

			double miterLimit = state.MiterLimit;

			// set stroke miter limit to 0 to prevent line position distortion
			if (state.LineWidth == 0)
			{
				state.MiterLimit = 0;
			}

			StrokePath(path,
					   state,
					   isText
					  );

			// at the end restore the miter value
			if (state.LineWidth == 0)
			{
				state.MiterLimit = miterLimit;
			}
		}

		/// <summary>
		/// Calls AddIcon on the passed path itself before handing it to builder.CleanTemplate, so
		/// callers that reuse the path, such as RenderText, see that change.
		/// </summary>
		private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			path.AddIcon();

			builder.CleanTemplate(path,
								  state,
								  fillMode,
								  isText
								 );
		}

		/// <summary>
		/// Shadings drawn by their own operator pass true and false to SortDevice, whereas the
		/// pattern fill and stroke paths pass different flag pairs.
		/// </summary>
		private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			builder.SortDevice(shading,
							   state,
							   true,
							   false
							  );
		}

		private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			builder.FormatBookmark(image,
								   state
								  );
		}

		private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
			builder.ClearTextFile(image,
								  state
								 );
		}

		/// <summary>
		/// Draws a form XObject as a nested content stream. The caller's CTM is copied and
		/// multiplied by the form Matrix. A copy of the state carries the new CTM, so the caller's
		/// state is not changed. Nothing is drawn when the BBox is missing or has fewer than four
		/// values.
		/// </summary>
		private void RenderFormXObject(PdfCosStream formStream, PdfRenderingGraphicsState state, bool fromText)
		{
			PdfMatrix formMatrix = new PdfMatrix(state.CTM);
			PdfFormXObject form = new PdfFormXObject(formStream);
			PdfMatrix matrix = form.Matrix;

			if (matrix != null)
			{
				formMatrix.Multiply(matrix, false);
			}

			PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(state);
			formState.RebuildMemory = true;
			formState.CTM = formMatrix;
			// if page has content make sure the last operator
			// is a restore so the next traling operators are executed
			// in the right context
			formState.ReduceImage = "Q \n";

			// the bounding box of the form is applied as clipping rectangle
			PdfCosArray bboxArray = formStream[PdfNames.BBox] as PdfCosArray;

			if (bboxArray != null)
			{
				double[] bbox = PathFactory.FreeControl(bboxArray);

				// A box with exactly these inverted values is skipped without drawing anything.
				if (bbox.Length >= 4 &&
					bbox[0] == 32768 &&
					bbox[1] == 32768 &&
					bbox[2] == -32768 &&
					bbox[3] == -32768)
				{
					return;
				}

				if (bbox.Length >= 4)
				{
					ExtensibleGraphicPath clipPath = new SymbolStack(bbox);

					// With the old engine, the bbox is transformed in place by formMatrix exactly
					// once whenever a group is present. It happens here for a non-normal blend
					// mode or a set SearchDrive, and otherwise in the group branch below, since
					// the two conditions exclude each other.
					if (state.BlendMode != PdfBlendMode.Normal || state.SearchDrive != null)
					{
						if (!nextGenEngine)
						{
							TreeNodeStack.InsertBookmark(formMatrix, bbox);
						}
					}

					PdfTransparencyGroup group = form.TransparencyGroup as PdfTransparencyGroup;

					if (group != null)
					{
						// group blending needs clip to bbox in case no blend mode is set but group xobject is created
						if (state.BlendMode == PdfBlendMode.Normal && state.SearchDrive == null && !nextGenEngine)
						{
							TreeNodeStack.InsertBookmark(formMatrix, bbox);
						}

						// The group opens before the save and closes after the restore, so group
						// and state changes nest correctly.
						BeginTransparencyGroup(bbox, formState, group);
					}

					// The state is saved before the bbox clip is applied, so the matching
					// RestoreGraphicsState below removes the clip again.
					SaveGraphicsState(formState);
					formMatrix = formState.CTM;
					ClipPath(clipPath, formState, PdfFillMode.NotSet, false);

					// The nested parser starts from formState and shares the work buffer, parsing
					// path, error list and decoder context, so its events reach the same handlers
					// with the form's CTM.
					NodeEditor parser = new NodeEditor(formState, objectCache, pageIndex, renderingErrors, workBuffer, parsingPath, layerRenderTarget, layerDictionary, asyncRendering, threadCount);
					parser.PrintLine = errorHandling;
					parser.nameHandle = fontSubstitution;
					parser.Context = new PdfFormXObject(formStream);
					parser.JoinWindow = imageDecoderContext;
					// add to active parserCollection
					activeParsers.Add(parser);
					AttachParserEvents(parser);

					try
					{
						parser.ParseContent(formStream.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						// Invalid form content is dropped under the same rule RenderPage applies,
						// so the cleanup below still runs in that case.
						if (errorHandling == default(PdfRenderingErrorHandling) || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}

					parser.HandleEndParsing();

					DetachParserEvents(parser);
					// remove parserCollection from active collection
					activeParsers.Remove(parser);

					// restore context
					RestoreGraphicsState(formState);

					// if group is present render it on main surface
					if (group != null)
					{
						EndTransparencyGroup(state, group);
					}
				}
			}
		}

		/// <summary>
		/// Applies the soft mask when SearchDrive is set. With the old engine, the mask BBox is
		/// transformed in place by the CTM times the mask Matrix and then by pageMatrix. With the
		/// new engine, the bbox stays untransformed and the CTM is set to the mask matrix only for
		/// the builder.DisposeTextFile call, then restored. builder.UpdateIcon runs in every case,
		/// with or without a mask.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState state)
		{
			if (state.SearchDrive != null)
			{
				double[] bbox = PathFactory.FreeControl(state.SearchDrive.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

				// since the clip path is defined by the encapsulated mask
				// the clip matrix needs to be set with the mask matrix entry
				PdfMatrix maskMatrix = new PdfMatrix(state.CTM);
				PdfMatrix ctm = state.CTM;

				if (state.SearchDrive.Mask.Matrix != null)
				{
					maskMatrix.Multiply(state.SearchDrive.Mask.Matrix, false);
				}

				if (!nextGenEngine)
				{
					TreeNodeStack.InsertBookmark(maskMatrix, bbox);
					TreeNodeStack.InsertBookmark(pageMatrix, bbox);
				}
				else
				{
					state.CTM = maskMatrix;
				}

				builder.DisposeTextFile(bbox, state);
				state.CTM = ctm;

				// The mask content is drawn with no soft mask, a Normal blend mode and full
				// opacity, so only the mask's own content shapes the result.
				PdfRenderingGraphicsState maskState = new PdfRenderingGraphicsState(state);
				maskState.SearchDrive = null;
				maskState.BlendMode = PdfBlendMode.Normal;
				maskState.FillAlpha = 1;
				maskState.StrokeAlpha = 1;

				PdfGroupXObject maskGroup = state.SearchDrive.Mask.TransparencyGroup;
				// The mask's TransparencyGroup is set to null for the nested render and put back
				// afterwards.
				state.SearchDrive.Mask.TransparencyGroup = null;

				RenderFormXObject(state.SearchDrive.Mask.CosDictionary as PdfCosStream,
								  maskState,
								  false
								 );

				state.SearchDrive.Mask.TransparencyGroup = maskGroup;

				builder.DetachTemplate(state);
			}

			builder.UpdateIcon(state);
		}

		/// <summary>
		/// BeginPattern and EndPattern bracket the parsing of a tiling pattern's content.
		/// </summary>
		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			builder.DeployIcon(pattern,
							   state
							  );
		}

		private void EndPattern(GraphicPattern pattern)
		{
			builder.EnableXmlFile(pattern);
		}

		/// <summary>
		/// Handles only PatternType 1, which is also assumed when the entry is missing; any other
		/// type leaves the state untouched. PaintType 1, the default, creates a colored tiling
		/// pattern, and any other value an uncolored one. XStep and YStep default to 0, and the
		/// Matrix defaults to identity. The pattern content is parsed from a fresh state whose CTM
		/// is only the pattern matrix, not the current CTM.
		/// </summary>
		private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				// pattern dictionary - inside is a tiling pattern which needs to be parsed and rendered
				// as usual user space fill stroke pattern operator
				PdfTilingPattern tilingPattern = null;
				int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

				// paint type 1 is a colored tiling pattern
				if (paintType == 1)
				{
					tilingPattern = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					tilingPattern = new PdfUncoloredTilingPattern(1, 1);
				}

				tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
				GraphicPattern pattern = new GraphicPattern();
				pattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				pattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

				double[] matrixValues = new double[6] { 1, 0, 0, 1, 0, 0 };
				PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;

				if (matrixArray != null)
				{
					matrixValues = PathFactory.FreeControl(matrixArray);
				}

				pattern.Matrix = new PdfMatrix(matrixValues[0],
											   matrixValues[1],
											   matrixValues[2],
											   matrixValues[3],
											   matrixValues[4],
											   matrixValues[5]
											  );

				PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();
				patternState.CTM = new PdfMatrix(pattern.Matrix);

				PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;

				if (bboxArray != null)
				{
					double[] bbox = PathFactory.FreeControl(bboxArray);

					// When the BBox is missing or short, the content is not parsed, but the
					// pattern object is still assigned to the fill or stroke state below.
					if (bbox.Length >= 4)
					{
						pattern.Bbox = bbox;

						BeginPattern(pattern,
									 patternState
									);

						// parse pattern content and render
						NodeEditor parser = new NodeEditor(patternState, objectCache, pageIndex, renderingErrors, workBuffer, parsingPath, PdfLayerRenderTarget.AllContent, layerDictionary, asyncRendering, threadCount);
						parser.Context = tilingPattern.PatternContainer;
						parser.JoinWindow = imageDecoderContext;
						parser.PrintLine = errorHandling;
						AttachParserEvents(parser);
						parser.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
						DetachParserEvents(parser);

						EndPattern(pattern);
					}
				}

				double[] color;
				PdfPatternColorSpace patternColorSpace;
				// get the target color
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

				// apply target color if the type of the pattern is uncolored
				if (paintType == 2)
				{
					PdfColorSpace baseColorSpace = null;
					// the underlying device colorspace converts the target color
					if (patternColorSpace.CosObject is PdfCosArray array)
					{
						if (array.Length > 1)
						{
							if (array[1] is PdfCosName name)
							{
								string colorSpaceName = name.Value;
								if (colorSpaceName == "DeviceRGB")
								{
									baseColorSpace = new PdfRgbColorSpace();
								}
								else if (colorSpaceName == "DeviceCMYK")
								{
									baseColorSpace = new PdfCmykColorSpace();
								}
								else if (colorSpaceName == "DeviceGray")
								{
									baseColorSpace = new PdfGrayColorSpace();
								}

								if (baseColorSpace != null)
								{
									byte[] rgb = new byte[3];
									baseColorSpace.ConvertToRgb(color,
																0,
																rgb,
																0
															   );

									// Packs opaque ARGB; unchecked is needed because 0xff000000 is
									// larger than int.MaxValue. Example: rgb (255,128,0) gives
									// 0xFF000000 + 0xFF0000 + 0x8000 = 0xFFFF8000, stored as a
									// negative int.
									pattern.ArgbFill = unchecked((int)0xff000000) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
								}
							}
						}
					}
				}
			}
		}

		private void RenderText(PdfRenderingGraphicsState state)
		{
			// When the font check matches BitmapAttribute.propStoreHeader, glyphs are drawn as
			// content streams. Otherwise their vector outlines are gathered into parsingPath and
			// drawn according to the text rendering mode.
			if (state.SplitConfig.DetachDialog.ToggleToolbox.InsertTextFile == BitmapAttribute.propStoreHeader)
			{
				RenderGlyphStreams(state);
			}
			else
			{
				PdfMatrix glyphMatrix = null;
				parsingPath.PublishBitmap();
				int pointIndex = 0;

				for (int i = 0; i < state.SplitNode.Count; i++)
				{
					// Each glyph uses the text matrix with its translation replaced by the glyph
					// position. Glyphs without a VectorGlyph add nothing to the path.
					glyphMatrix = new PdfMatrix(state.UncheckMethod);
					glyphMatrix.TX = state.SplitNode[i].X;
					glyphMatrix.TY = state.SplitNode[i].Y;

					if (state.SplitNode[i].VectorGlyph != null)
					{
						for (int j = 0; j < state.SplitNode[i].VectorGlyph.FreeControl.Count; j++)
						{
							parsingPath.FindQueue(glyphMatrix.TX, glyphMatrix.TY);
							// The point count is recorded before the contour is added and passed
							// with the glyph matrix, which ties the transformation to this
							// contour's points and leaves earlier glyphs untouched.
							pointIndex = parsingPath.PointsCount;

							parsingPath.SortVector(state.SplitNode[i].VectorGlyph.FreeControl[j]);

							// apply transformation for glyph
							parsingPath.ToggleToolbox(glyphMatrix, pointIndex);
							parsingPath.AddIcon();
						}
					}
				}

				parsingPath.ClearTextFile();

				// A text clip gathered by earlier Clip-mode text is applied and cleared as soon as
				// text in any other mode arrives.
				if (state.TextRenderingMode != PdfTextRenderingMode.Clip && state.DisconnectView != null)
				{
					ClipPath(state.DisconnectView,
							 state,
							 PdfFillMode.NotSet,
							 false
							);

					state.DisconnectView = null;
				}

				// Fill, stroke and clip are applied in that order. ClipPath modifies parsingPath,
				// so it has to come last. Any mode not listed here draws nothing.
				switch (state.TextRenderingMode)
				{
					case PdfTextRenderingMode.Fill:
						FillPath(parsingPath, state, PdfFillMode.NotSet, true);
						break;
					case PdfTextRenderingMode.Stroke:
						StrokePath(parsingPath, state, true);
						break;
					case PdfTextRenderingMode.FillStroke:
						FillPath(parsingPath, state, PdfFillMode.NotSet, true);
						StrokePath(parsingPath, state, true);
						break;
					case PdfTextRenderingMode.FillClip:
						FillPath(parsingPath, state, PdfFillMode.NotSet, true);
						ClipPath(parsingPath, state, PdfFillMode.NotSet, true);
						break;
					case PdfTextRenderingMode.StrokeClip:
						StrokePath(parsingPath, state, true);
						ClipPath(parsingPath, state, PdfFillMode.NotSet, true);
						break;
					case PdfTextRenderingMode.FillStrokeClip:
						FillPath(parsingPath, state, PdfFillMode.NotSet, true);
						StrokePath(parsingPath, state, true);
						ClipPath(parsingPath, state, PdfFillMode.NotSet, true);
						break;
					case PdfTextRenderingMode.Clip:
						if (state.DisconnectView != null)
						{
							state.DisconnectView.SortVector(parsingPath);
						}
						else
						{
							// The path is copied because parsingPath is reused for the next text
							// run.
							state.DisconnectView = new ExtensibleGraphicPath(parsingPath);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Draws each glyph by rendering its procedure stream as a form XObject. When the font
		/// dictionary has no Resources, the page resources are written into it, and that change
		/// stays on the dictionary.
		/// </summary>
		private void RenderGlyphStreams(PdfRenderingGraphicsState state)
		{
			PdfMatrix glyphMatrix = null;
			TextFileConverter font = state.SplitConfig.DetachDialog.ToggleToolbox as TextFileConverter;

			// glyph procedures without own resources use the page resources
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];
			}

			PdfRenderingGraphicsState glyphState = new PdfRenderingGraphicsState(state);
			// apply fill color and colorspace to stroke
			glyphState.StrokeColor = state.FillColor;
			glyphState.StrokeColorSpace = state.FillColorSpace;

			double[] glyphMetrics = new double[3];

			for (int i = 0; i < glyphState.SplitNode.Count; i++)
			{
				glyphMatrix = new PdfMatrix(glyphState.UncheckMethod);
				glyphMatrix.TX = glyphState.SplitNode[i].X;
				glyphMatrix.TY = glyphState.SplitNode[i].Y;

				// combine ctm and text matrix
				glyphState.CTM.UpdateFrom(state.CTM);
				glyphState.CTM.Multiply(glyphMatrix);

				PdfMatrix fontMatrix = font.SelectStream;
				PdfStream glyphStream = font.RegisterDatabase(glyphState.SplitNode[i].GlyphIndex);

				if (glyphStream != null)
				{
					glyphState.SplitConfig.BuildDockingPane(glyphState.SplitNode[i].GlyphIndex, glyphMetrics);

					// A zero metric is replaced by 10. The bbox is then ±metric×10 on both axes,
					// for example 10 gives [-100 -100 100 100] and 50 gives ±500.
					if (glyphMetrics[2] == 0)
					{
						glyphMetrics[2] = 10;
					}

					glyphStream.Position = 0;
					byte[] glyphBytes = new byte[glyphStream.Length];
					glyphStream.Read(glyphBytes, 0, glyphBytes.Length);

					//create stream
					PdfCosStream formStream = new PdfCosStream();
					formStream.Stream = glyphBytes;

					//create bbox
					PdfCosArray bbox = new PdfCosArray();
					bbox.Add(new PdfCosNumber(-glyphMetrics[2] * 10));
					bbox.Add(new PdfCosNumber(-glyphMetrics[2] * 10));
					bbox.Add(new PdfCosNumber(glyphMetrics[2] * 10));
					bbox.Add(new PdfCosNumber(glyphMetrics[2] * 10));
					formStream[PdfNames.BBox] = bbox;

					//create matrix
					PdfCosArray matrix = new PdfCosArray();
					matrix.Add(new PdfCosNumber(fontMatrix.M11));
					matrix.Add(new PdfCosNumber(fontMatrix.M12));
					matrix.Add(new PdfCosNumber(fontMatrix.M21));
					matrix.Add(new PdfCosNumber(fontMatrix.M22));
					matrix.Add(new PdfCosNumber(fontMatrix.TX));
					matrix.Add(new PdfCosNumber(fontMatrix.TY));
					formStream[PdfNames.Matrix] = matrix;

					// apply resources from the font dictionary
					formStream[PdfNames.Resources] = glyphState.FontDictionary[PdfNames.Resources];
					// The font matrix becomes the form Matrix and the font resources become the
					// form Resources. RenderFormXObject then multiplies that matrix onto the glyph
					// CTM.
					RenderFormXObject(formStream, glyphState, true);
				}
			}
		}

		/// <summary>
		/// The bbox argument is left untouched here. A copy is transformed by pageMatrix, and
		/// builder.DeleteXmlFile receives both the original and the transformed box.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			// make a copy of the bbox before it is transformed
			double[] transformedBbox = new double[bbox.Length];
			Array.Copy(bbox, transformedBbox, bbox.Length);

			// perform tranform before getting bound box for shading clip region
			TreeNodeStack.InsertBookmark(pageMatrix,
										 transformedBbox
										);

			builder.DeleteXmlFile(bbox,
								  transformedBbox,
								  state,
								  group
								 );
		}

		/// <summary>
		/// Closes the group with the caller's outer state, not the form state; RenderFormXObject
		/// calls this once for each BeginTransparencyGroup.
		/// </summary>
		private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			builder.HideReference(state,
								  group
								 );
		}
	}
}
