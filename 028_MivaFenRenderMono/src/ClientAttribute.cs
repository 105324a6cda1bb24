/*
 * Renders one PDF page, or a single annotation, into a ResourceStream target by running
 * content-stream parsers and turning their callbacks into drawing calls on that target.
 * UncheckDrive builds pageMatrix from the crop or media box. RenderPage then joins the page's
 * content streams, parses them with a DriveService whose events SaveSymbol has wired to this
 * class's handlers, and afterwards draws the visible annotations and form fields through
 * DrawAnnotation. Form XObjects, soft masks, tiling patterns and Type 3 glyphs each start a nested
 * DriveService with the same handlers, so renderTarget, pageMatrix and the settings copied into
 * fields must be set before parsing begins. DeleteNetwork raises a stop flag that the loops poll
 * and stops each parser held in parsers.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core.Exceptions;

namespace MivaFen.Render.Mono
{
	internal class ClientAttribute
	{
		/// <summary>
		/// Shared path that DrawText rebuilds for each text run from the glyph outlines; its
		/// contents are only meaningful until the next DrawText call.
		/// </summary>
		private ExtensibleGraphicPath glyphPath;
		/// <summary>
		/// Set from the settings in RenderPage or DisableMenu and passed unchanged to every
		/// DriveService, nested ones included.
		/// </summary>
		private bool concurrentRendering;
		private int threadCount;
		/// <summary>
		/// One scratch buffer of 1024 * 1024 = 1,048,576 bytes, allocated per instance and handed
		/// to every DriveService it creates, nested form and pattern parsers included.
		/// </summary>
		private byte[] buffer;
		/// <summary>
		/// When false, DrawForm, ApplySoftMask and BeginTransparencyGroup transform bounding boxes
		/// into device space here; when true, they pass boxes in form space and leave the transform
		/// to the CTM.
		/// </summary>
		private bool nextGenMode;
		private PdfPage page;
		private int pageIndex;

		/// <summary>
		/// List supplied by the caller; recoverable errors are appended to it rather than thrown,
		/// depending on errorHandling.
		/// </summary>
		private List<PdfRenderingError> errors;

		private PdfRenderingErrorHandling errorHandling;

		/// <summary>
		/// Maps page space to device space with the y axis flipped. It is built only in
		/// UncheckDrive and is read by the tiling-pattern paths, ApplySoftMask and
		/// BeginTransparencyGroup.
		/// </summary>
		private PdfMatrix pageMatrix;
		/// <summary>
		/// Every callback draws into this target, so it must be assigned before any parser runs.
		/// </summary>
		private ResourceStream renderTarget;

		/// <summary>
		/// Parsers that are running right now; page and form parsers are added just before parsing
		/// and removed after it, so DeleteNetwork can reach them. Pattern-cell parsers are never
		/// added.
		/// </summary>
		private List<DriveService> parsers;

		private PdfImageDecoderContext imageDecoderContext;

		private PdfFontSubstitution fontSubstitution;

		private Dictionary<long, object> replaceStreams;

		private PdfLayerRenderTarget layerRenderTarget;

		private PdfCosDictionary testView;
		/// <summary>
		/// Set only by DeleteNetwork and never cleared in this class; it is checked between content
		/// streams, between annotations and before rendering starts.
		/// </summary>
		private bool stopped;

		internal ClientAttribute(PdfPage page, int pageIndex, List<PdfRenderingError> errors)
		{
			this.page = page;
			parsers = new List<DriveService>();
			stopped = false;
			nextGenMode = false;
			this.pageIndex = pageIndex;
			this.errors = errors;
			// The buffer is allocated once here and reused across page renders and annotation
			// renders on this instance.
			buffer = new byte[1024 * 1024];
			glyphPath = new ExtensibleGraphicPath();
		}

		/// <summary>
		/// Returns the page index given to the constructor, which is also stamped on every
		/// PdfRenderingError recorded here.
		/// </summary>
		internal int CleanPartition
		{
			get { return pageIndex; }
		}

		/// <summary>
		/// Entry point for rendering a whole page. It sets pageMatrix and the mode flags first,
		/// then hands off to RenderPage unless rendering was already stopped.
		/// </summary>
		internal void UncheckDrive(PdfTileRenderer tileRenderer, ResourceStream target, double resolutionX, double resolutionY, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			// CropBox wins when present; MediaBox is the fallback.
			PdfStandardRectangle pdfStandardRectangle = page.CropBox;
			if (pdfStandardRectangle == null)
			{
				pdfStandardRectangle = page.MediaBox;
			}
			BoundingBox boundingBox = new BoundingBox(pdfStandardRectangle.LLX, pdfStandardRectangle.LLY, pdfStandardRectangle.URX, pdfStandardRectangle.URY);
			pdfStandardRectangle = new PdfStandardRectangle(boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);
			// The page matrix translates by the negated left and top edges, then flips y, then
			// applies the page rotation. Assuming they apply in that order, a 0 0 612 792 box with
			// rotation 0 sends point (100, 700) to (100, -92) and then to (100, 92), that is 92
			// units below the top edge.
			pageMatrix = new PdfMatrix();
			double xScale = 1;
			double yScale = -1;
			pageMatrix.Translate(-pdfStandardRectangle.LLX, -pdfStandardRectangle.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(xScale, yScale), true);
			pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

			// Either of two option keys switches on next-gen mode here. RenderPage recomputes
			// nextGenMode from the first key alone, so the second key only affects the surface
			// bounds and tile matrix set in this block.
			if (options.ContainsKey(TreeNodeList.DisposeToolbox(1828)) || options.ContainsKey(TreeNodeList.DisposeToolbox(28584)))
			{
				nextGenMode = true;

				if (settings.RenderingSurface != null)
				{
					// Moves the surface bounds to the origin while keeping their width and height.
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (tileRenderer != null)
				{
					// With a tile renderer, its own rendering matrix replaces the page matrix
					// built above.
					pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(pdfStandardRectangle.LLX, pdfStandardRectangle.LLY, pdfStandardRectangle.URX, pdfStandardRectangle.URY, page.Rotation);
				}
			}

			// If DeleteNetwork ran before this point, nothing is drawn and renderTarget keeps its
			// earlier value.
			if (!stopped)
			{
				// Assigned before RenderPage because every parser callback draws through
				// renderTarget.
				renderTarget = target;
				RenderPage(target, resolutionX, resolutionY, settings, options);
			}
		}

		/// <summary>
		/// Renders one annotation instead of a page. For check widgets, checkState -1 uses the
		/// widget's stored state, 1 forces checked and any other value forces unchecked. This path
		/// does not set pageMatrix, so pattern fills, soft masks and transparency groups use
		/// whatever value the field already holds.
		/// </summary>
		internal void SelectPane(PdfAnnotation annotation, ResourceStream target, double resolutionX, double resolutionY, PdfRendererSettings settings, Dictionary<string, string> options, int checkState)
		{
			renderTarget = target;
			DisableMenu(annotation, target, resolutionX, resolutionY, settings, options, checkState);
		}

		/// <summary>
		/// Sets the flag first so loops exit at their next check, then stops each parser in
		/// parsers. Pattern-cell parsers are not in the list and are not stopped here.
		/// </summary>
		internal void DeleteNetwork()
		{
			stopped = true;

			for (int i = 0; i < parsers.Count; i++)
			{
				parsers[i].Stop();
			}
		}

		/// <summary>
		/// Draws the page content, then the annotations, inside one try block whose catch clauses
		/// apply settings.ErrorHandling.
		/// </summary>
		private void RenderPage(ResourceStream target, double resolutionX, double resolutionY, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			// These settings are copied into fields because DrawForm and SetPattern build nested
			// parsers from them during parsing.
			layerRenderTarget = settings.LayerRenderTarget;
			testView = settings.TestView;
			fontSubstitution = settings.FontSubstitution;
			replaceStreams = settings.ReplaceStream;

			// This overrides the value set in UncheckDrive and considers only the first next-gen
			// key.
			nextGenMode = options.ContainsKey(TreeNodeList.DisposeToolbox(1828));

			errorHandling = settings.ErrorHandling;

			PdfStandardRectangle pdfStandardRectangle = page.CropBox;
			if (pdfStandardRectangle == null)
			{
				pdfStandardRectangle = page.MediaBox;
			}

			// Each decoder flag depends only on whether its option key exists; the option values
			// are never read.
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(TreeNodeList.DisposeToolbox(28609));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(TreeNodeList.DisposeToolbox(1828));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(TreeNodeList.DisposeToolbox(28642));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(TreeNodeList.DisposeToolbox(28679));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(TreeNodeList.DisposeToolbox(28704));
			imageDecoderContext.Force32BitImages = options.ContainsKey(TreeNodeList.DisposeToolbox(28743));

			// Contents can be an array of streams or a single stream; the two branches below
			// handle each form.
			PdfCosArray pdfCosArray = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream pdfStream = null;
			if (pdfCosArray != null)
			{
				// Array contents are copied into one new stream, with fixed bytes written before
				// and after the copied data.
				pdfStream = new PdfBlockStream();
				pdfStream.WriteByte(113);
				pdfStream.WriteByte(10);
				for (int i = 0; i < pdfCosArray.Length; i++)
				{
					// A stop request here returns before the parser is created, so nothing from
					// this page is drawn.
					if (stopped)
					{
						return;
					}

					// Array entries that are not streams are skipped silently.
					PdfCosStream pdfCosStream = pdfCosArray[i] as PdfCosStream;
					if (pdfCosStream != null)
					{
						pdfCosStream.DecodedStream.WriteTo(pdfStream);
						// Byte 32 after each stream keeps the last token of one stream from
						// joining the first token of the next.
						pdfStream.WriteByte(32);
					}
				}
				pdfStream.WriteByte(81);
				pdfStream.WriteByte(10);
				PdfPageRenderer.PublishMenuItem(pdfStream, pdfStandardRectangle);
			}
			else
			{
				PdfCosStream pdfCosStream = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (pdfCosStream != null)
				{
					// A single stream is parsed from its DecodedStream directly, and byte 10 is
					// appended to that stream itself.
					pdfStream = pdfCosStream.DecodedStream;
					pdfStream.WriteByte(10);
					PdfPageRenderer.PublishMenuItem(pdfStream, pdfStandardRectangle);
				}
			}

			if (stopped)
			{
				return;
			}

			// Concurrent rendering is on for viewer contexts, for any positive thread count, or
			// when the target is a FormTable.
			concurrentRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || target is FormTable;
			threadCount = settings.RenderThreadCount;
			// A thread count of 0 becomes 1. Other values, negative ones included, pass through
			// unchanged.
			if (threadCount == 0)
			{
				threadCount = 1;
			}
			try
			{
				// Created even when there is no content stream, because the annotation loop below
				// uses it to evaluate optional-content dictionaries.
				DriveService drive = new DriveService(replaceStreams, pageIndex, errors, buffer, settings.LayerRenderTarget, settings.TestView, concurrentRendering, threadCount);

				if (pdfStream != null)
				{
					// Rewinds to the start, since the writes above left the position at the end.
					pdfStream.Position = 0;
					drive.lastUrl = fontSubstitution;
					drive.QuoteMethod = imageDecoderContext;
					drive.Context = page;
					drive.HideActivity = errorHandling;
					// Registering first lets DeleteNetwork stop this parse. If ParseContent
					// throws, JoinBookmark and Remove are skipped and the exception goes to the
					// catch clauses below.
					parsers.Add(drive);
					SaveSymbol(drive);
					drive.ParseContent(pdfStream, true, true);
					JoinBookmark(drive);
					parsers.Remove(drive);
				}
				
				// The three render flags are saved and forced to true while annotations are drawn,
				// then restored after the loop.
				bool renderText = settings.RenderText;
				bool renderImages = settings.RenderImages;
				bool renderGraphics = settings.RenderGraphics;

				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;

				// Annotations and form fields are drawn only when settings.Data is null.
				if (settings.Data == null)
				{
					for (int i = 0; i < page.Annotations.Count; i++)
					{
						if (stopped)
						{
							return;
						}

						bool b = true;

						// An annotation with an OC dictionary is drawn only if the parser judges
						// that layer visible for the requested layer target.
						PdfCosDictionary pdfCosDictionary = page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (pdfCosDictionary != null)
						{
							b = drive.UnregisterDockingPane(pdfCosDictionary, settings.LayerRenderTarget);
						}

						if (b)
						{
							// Widgets are skipped when marked DontShow or when form-field
							// rendering is off. Other annotations need RenderAnnotations and must
							// be neither Hidden nor Invisible.
							if (page.Annotations[i].Type == PdfAnnotationType.TypeWidget)
							{
								if (((PdfFieldWidget)page.Annotations[i]).Visibility == PdfFieldWidgetVisibility.DontShow)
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
								if (!settings.RenderAnnotations || page.Annotations[i].Hidden || page.Annotations[i].Invisible)
								{
									continue;
								}
							}
							// Passing -1 makes check widgets use their stored checked state.
							DrawAnnotation(page.Annotations[i], -1);
						}
					}
				}
				settings.RenderText = renderText;
				settings.RenderImages = renderImages;
				settings.RenderGraphics = renderGraphics;

				// Called once, after both the page content and the annotations have been drawn.
				target.SaveSymbol();
			}
			catch (PdfInvalidPageContentException)
			{
				// Content errors are rethrown under the two strictest modes; otherwise they are
				// dropped without being recorded.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionDataCorruption)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				// Invalid-data errors are rethrown only for ThrowExceptionForAnyErrors; otherwise
				// they are dropped silently.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception e)
			{
				// This catch must stay last so the two specific exception types above reach their
				// own clauses. Other failures are rethrown only in the strictest mode and are
				// otherwise recorded as GenericError with the exception message.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				PdfRenderingError pdfRenderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, e.Message);
				errors.Add(pdfRenderingError);
			}
		}

		/// <summary>
		/// Does the same field setup as RenderPage but draws only the given annotation, with no
		/// page content. The stop check comes after the setup.
		/// </summary>
		internal void DisableMenu(PdfAnnotation annotation, ResourceStream target, double resolutionX, double resolutionY, PdfRendererSettings settings, Dictionary<string, string> options, int checkState)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			testView = settings.TestView;
			fontSubstitution = settings.FontSubstitution;
			replaceStreams = settings.ReplaceStream;

			nextGenMode = options.ContainsKey(TreeNodeList.DisposeToolbox(1828));

			errorHandling = settings.ErrorHandling;

			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(TreeNodeList.DisposeToolbox(28609));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(TreeNodeList.DisposeToolbox(1828));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(TreeNodeList.DisposeToolbox(28642));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(TreeNodeList.DisposeToolbox(28679));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(TreeNodeList.DisposeToolbox(28704));
			imageDecoderContext.Force32BitImages = options.ContainsKey(TreeNodeList.DisposeToolbox(28743));

			if (stopped)
			{
				return;
			}

			concurrentRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || target is FormTable;
			threadCount = settings.RenderThreadCount;
			if (threadCount == 0)
			{
				threadCount = 1;
			}

			try
			{
				new DriveService(replaceStreams, pageIndex, errors, buffer, settings.LayerRenderTarget, settings.TestView, concurrentRendering, threadCount);

				// checkState is passed through unchanged, so SelectPane's value decides which
				// appearance a check widget uses.
				DrawAnnotation(annotation, checkState);
				target.SaveSymbol();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionDataCorruption)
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
			catch (Exception e)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				PdfRenderingError pdfRenderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, e.Message);
				errors.Add(pdfRenderingError);
			}
		}

		/// <summary>
		/// Chooses an appearance stream, generates one if needed, and draws it as a form whose BBox
		/// is scaled onto the annotation's Rect.
		/// </summary>
		private void DrawAnnotation(PdfAnnotation annotation, int checkState)
		{
			PdfCosStream pdfCosStream = null;
			PdfCheckWidget pdfCheckWidget = annotation as PdfCheckWidget;
			if (pdfCheckWidget != null)
			{
				// -1 means use the widget's own Checked value; otherwise only 1 counts as checked.
				bool isChecked = (checkState == -1) ? pdfCheckWidget.Checked : (checkState == 1);
				PdfAnnotationAppearance pdfAnnotationAppearance = isChecked ? pdfCheckWidget.CheckedStateNormalAppearance : pdfCheckWidget.UncheckedStateNormalAppearance;
				if (pdfAnnotationAppearance != null)
				{
					pdfCosStream = pdfAnnotationAppearance.CosDictionary as PdfCosStream;
				}
			}
			else
			{
				if (annotation.NormalAppearance != null)
				{
					pdfCosStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
				}
			}

			// An appearance is generated only for annotations that are not check widgets, have no
			// stream and have a Rect of positive width and height.
			if (pdfCosStream == null && pdfCheckWidget == null && annotation.VisualRectangle != null)
			{
				PdfVisualRectangle pdfVisualRectangle = annotation.VisualRectangle;

				if (pdfVisualRectangle.Width > 0 && pdfVisualRectangle.Height > 0)
				{
					annotation.CreateAppearance(true);

					if (annotation.NormalAppearance != null)
					{
						pdfCosStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
					}
				}
			}

			if (pdfCosStream != null)
			{
				// Rect corners may arrive in any order, so they are swapped until left <= right
				// and bottom <= top.
				PdfCosArray pdfCosArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (pdfCosArray != null)
				{
					double left = pdfCosArray.GetElementAsNumber(0);
					double bottom = pdfCosArray.GetElementAsNumber(1);
					double right = pdfCosArray.GetElementAsNumber(2);
					double top = pdfCosArray.GetElementAsNumber(3);
					if (right < left)
					{
						double swap = right;
						right = left;
						left = swap;
					}
					if (top < bottom)
					{
						double swap = top;
						top = bottom;
						bottom = swap;
					}
					double rectWidth = right - left;
					double rectHeight = top - bottom;
					PdfCosArray bboxArray = ((PdfCosDictionary)pdfCosStream)[PdfNames.BBox] as PdfCosArray;
					// Nothing is drawn for a zero-width or zero-height Rect, a missing BBox, or a
					// Rect 65535 units or more in either direction.
					if (bboxArray != null && rectWidth != 0 && rectHeight != 0)
					{
						if (rectWidth < 65535 && rectHeight < 65535)
						{
							double[] bbox = new double[4] { bboxArray.GetElementAsNumber(0), bboxArray.GetElementAsNumber(1), bboxArray.GetElementAsNumber(2), bboxArray.GetElementAsNumber(3) };
							if (bbox[2] < bbox[0])
							{
								double swap = bbox[2];
								bbox[2] = bbox[0];
								bbox[0] = swap;
							}
							if (bbox[3] < bbox[1])
							{
								double swap = bbox[3];
								bbox[3] = bbox[1];
								bbox[1] = swap;
							}
							PdfCosArray matrixArray = ((PdfCosDictionary)pdfCosStream)[PdfNames.Matrix] as PdfCosArray;
							// The BBox is transformed by the appearance's Matrix, identity if
							// absent, before the scales are computed, so the scaling fits the
							// transformed box.
							PdfMatrix matrix = matrixArray != null ? DiskProvider.UpdateConfig(matrixArray) : new PdfMatrix();
							DiskProvider.SelectEmulator(matrix, bbox);
							// Scale and offset map the box onto the Rect. Example: Rect 100 200
							// 300 250 with BBox 0 0 100 25 gives scaleX = 200 / 100 = 2, scaleY =
							// 50 / 25 = 2, tX = 100 - 0 * 2 = 100 and tY = 200. A box of zero
							// width or height leaves that scale at 0.
							double scaleX = 0d;
							if (bbox[2] != bbox[0])
							{
								scaleX = rectWidth / (bbox[2] - bbox[0]);
							}
							double scaleY = 0d;
							if (bbox[3] != bbox[1])
							{
								scaleY = rectHeight / (bbox[3] - bbox[1]);
							}
							double tX = left - bbox[0] * scaleX;
							double tY = bottom - bbox[1] * scaleY;
							PdfRenderingGraphicsState gs = new PdfRenderingGraphicsState();
							gs.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, tX, tY);
							// The new state's CTM holds only this Rect mapping; DrawForm then
							// multiplies in the form's own Matrix.
							DrawForm(pdfCosStream, gs, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Subscribes the fourteen drawing handlers to the parser's events. JoinBookmark must
		/// remove exactly the same set, so a handler added here needs a matching removal there.
		/// </summary>
		private void SaveSymbol(DriveService parser)
		{
			parser.parentGenerator += SaveState;
			parser.lastWrapper += RestoreState;
			parser.rootNames += UpdateState;
			parser.queryLength += StrokePath;
			parser.categoryList += FillPath;
			parser.nextQuery += FillStrokePath;
			parser.windowPosition += ClipPath;
			parser.variableSet += PaintShading;
			parser.nameInitialized += ApplySoftMask;
			parser.queryCache += DrawImage;
			parser.rootName += DrawInlineImage;
			parser.syncObjectSet += DrawForm;
			parser.rootPath += SetPattern;
			parser.activeVersion += DrawText;
		}

		private void JoinBookmark(DriveService parser)
		{
			parser.parentGenerator -= SaveState;
			parser.lastWrapper -= RestoreState;
			parser.rootNames -= UpdateState;
			parser.queryLength -= StrokePath;
			parser.categoryList -= FillPath;
			parser.nextQuery -= FillStrokePath;
			parser.windowPosition -= ClipPath;
			parser.variableSet -= PaintShading;
			parser.nameInitialized -= ApplySoftMask;
			parser.queryCache -= DrawImage;
			parser.rootName -= DrawInlineImage;
			parser.syncObjectSet -= DrawForm;
			parser.rootPath -= SetPattern;
			parser.activeVersion -= DrawText;
		}

		/// <summary>
		/// SaveState, RestoreState and UpdateState forward directly to the target. They must stay
		/// paired around nested drawing, as DrawForm does.
		/// </summary>
		private void SaveState(PdfRenderingGraphicsState state)
		{
			renderTarget.DeployIcon(state);
		}

		private void RestoreState(PdfRenderingGraphicsState state)
		{
			renderTarget.InsertStore(state);
		}

		private void UpdateState(PdfRenderingGraphicsState state)
		{
			renderTarget.ResolveAddin(state);
		}

		/// <summary>
		/// A null stroke colour space draws nothing. A pattern colour space without a pattern, or
		/// any other colour space, strokes normally.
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
							// Shading pattern: save, clip to the path, paint the shading, lower
							// ClipDepth, then restore, so the shading covers only the stroked
							// path.
							renderTarget.DeployIcon(state);
							renderTarget.PrintAction(path, state);
							renderTarget.ResolveAssembly(state.StrokePattern.Shading, state, false, true);
							state.ClipDepth--;
							renderTarget.InsertStore(state);
						}
						else
						{
							// Tiling pattern: same bracket as above, but the cell is painted by
							// CleanPartition using pageMatrix.
							renderTarget.DeployIcon(state);
							renderTarget.PrintAction(path, state);
							renderTarget.CleanPartition(path, state, pageMatrix, true);
							state.ClipDepth--;
							renderTarget.InsertStore(state);
						}
					}
					else
					{
						renderTarget.PublishMenuItem(path, state, isText);
					}
				}
				else
				{
					renderTarget.PublishMenuItem(path, state, isText);
				}
			}
		}

		/// <summary>
		/// Mirrors StrokePath for fills, forwarding fillMode and isText to the clip and the paint
		/// calls.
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
							renderTarget.DeployIcon(state);
							renderTarget.OrderConnection(path, state, fillMode, isText);
							renderTarget.ResolveAssembly(state.FillPattern.Shading, state, isText, false);
							state.ClipDepth--;
							renderTarget.InsertStore(state);
						}
						else
						{
							renderTarget.DeployIcon(state);
							renderTarget.OrderConnection(path, state, fillMode, isText);
							renderTarget.CleanPartition(path, state, pageMatrix, isText);
							state.ClipDepth--;
							renderTarget.InsertStore(state);
						}
					}
					else
					{
						renderTarget.AllocateTextFile(path, state, fillMode, isText);
					}
				}
				else
				{
					renderTarget.AllocateTextFile(path, state, fillMode, isText);
				}
			}
		}

		/// <summary>
		/// The fill runs first so the stroke lands on top. For a zero line width, the miter limit
		/// is set to 0 during the stroke only; a miter limit of 10 becomes 0 and is then restored
		/// to 10.
		/// </summary>
		private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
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
		/// Uses the same OrderConnection call that the pattern branches use to clip before
		/// painting.
		/// </summary>
		private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			path.DeployIcon();
			renderTarget.OrderConnection(path, state, fillMode, isText);
		}

		private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			renderTarget.ResolveAssembly(shading, state, true, false);
		}

		private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			renderTarget.FindControl(image, state);
		}

		private void DrawInlineImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			renderTarget.UnregisterSolution(image, state);
		}

		/// <summary>
		/// Draws a form XObject. It composes the form Matrix onto a copy of the CTM, clips to the
		/// BBox, optionally wraps the drawing in a transparency group, and parses the form with a
		/// nested parser. A form with no BBox draws nothing.
		/// </summary>
		private void DrawForm(PdfCosStream formStream, PdfRenderingGraphicsState state, bool isGlyph)
		{
			PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
			PdfFormXObject pdfFormXObject = new PdfFormXObject(formStream);
			PdfMatrix matrix = pdfFormXObject.Matrix;
			if (matrix != null)
			{
				pdfMatrix.Multiply(matrix, false);
			}
			// A copy is used so the caller's state, and its CTM, are left unchanged by the form's
			// drawing.
			PdfRenderingGraphicsState pdfRenderingGraphicsState = new PdfRenderingGraphicsState(state);
			pdfRenderingGraphicsState.DisposePackage = true;
			pdfRenderingGraphicsState.CTM = pdfMatrix;

			pdfRenderingGraphicsState.RebuildAspect = TreeNodeList.DisposeToolbox(28776);

			PdfCosArray pdfCosArray = ((PdfCosDictionary)formStream)[PdfNames.BBox] as PdfCosArray;
			if (pdfCosArray != null)
			{
				double[] array = XmlFileEditor.DisposeToolbox(pdfCosArray);
				// A BBox of exactly 32768 32768 -32768 -32768 makes the form draw nothing at all.
				if (array.Length >= 4 && array[0] == 32768.0 && array[1] == 32768.0 && array[2] == -32768.0 && array[3] == -32768.0)
				{
					return;
				}
				if (array.Length >= 4)
				{
					// The clip path is built from the form-space box before any transform is
					// applied to the array below.
					ExtensibleGraphicPath boundsPath = new DockingPaneProvider(array);

					if (state.BlendMode != PdfBlendMode.Normal || state.DeleteClient != null)
					{
						if (!nextGenMode)
						{
							// Outside next-gen mode, array is transformed into device space in
							// place by the form CTM whenever blending or a soft mask is active. It
							// is not transformed again below for a Normal-blend group. boundsPath
							// was already built from the untransformed values.
							DiskProvider.SelectEmulator(pdfMatrix, array);
						}
					}
					PdfTransparencyGroup pdfTransparencyGroup = pdfFormXObject.TransparencyGroup as PdfTransparencyGroup;
					if (pdfTransparencyGroup != null)
					{
						// Together with the earlier block, this means that outside next-gen mode
						// the array is transformed exactly once before a group begins, whatever
						// the blend mode. In next-gen mode it is never transformed here.
						if (state.BlendMode == PdfBlendMode.Normal && state.DeleteClient == null && !nextGenMode)
						{
							DiskProvider.SelectEmulator(pdfMatrix, array);
						}
						// The group starts before SaveState and ends after RestoreState, so it
						// encloses the saved state, the clip and all of the form's content.
						BeginTransparencyGroup(array, pdfRenderingGraphicsState, pdfTransparencyGroup);
					}
					SaveState(pdfRenderingGraphicsState);
					ClipPath(boundsPath, pdfRenderingGraphicsState, PdfFillMode.Nonzero, false);
					DriveService drive = new DriveService(pdfRenderingGraphicsState, replaceStreams, pageIndex, errors, buffer, layerRenderTarget, testView, concurrentRendering, threadCount);
					drive.HideActivity = errorHandling;
					drive.lastUrl = fontSubstitution;
					drive.Context = new PdfFormXObject(formStream);
					drive.QuoteMethod = imageDecoderContext;
					parsers.Add(drive);
					SaveSymbol(drive);
					// Only PdfInvalidPageContentException is caught here. Any other exception
					// leaves DrawForm before HandleEndParsing and the cleanup below, and reaches
					// the caller's catch.
					try
					{
						drive.ParseContent(formStream.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || errorHandling == PdfRenderingErrorHandling.ThrowExceptionDataCorruption)
						{
							throw;
						}
					}
					drive.HandleEndParsing();
					JoinBookmark(drive);
					parsers.Remove(drive);
					RestoreState(pdfRenderingGraphicsState);
					if (pdfTransparencyGroup != null)
					{
						EndTransparencyGroup(state, pdfTransparencyGroup);
					}
				}
			}
		}

		/// <summary>
		/// With a soft mask present, this opens a mask region on the target, draws the mask's form
		/// into it and closes it. DeleteNetwork on the target is called in every case, with or
		/// without a mask.
		/// </summary>
		private void ApplySoftMask(PdfRenderingGraphicsState state)
		{
			if (state.DeleteClient != null)
			{
				double[] bbox = XmlFileEditor.DisposeToolbox(state.DeleteClient.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
				PdfMatrix cTM = state.CTM;
				if (state.DeleteClient.Mask.Matrix != null)
				{
					pdfMatrix.Multiply(state.DeleteClient.Mask.Matrix, false);
				}
				// Outside next-gen mode, the mask BBox is taken through the mask matrix and CTM
				// and then through pageMatrix. In next-gen mode, the composed matrix is placed in
				// the CTM for the target call instead.
				if (!nextGenMode)
				{
					DiskProvider.SelectEmulator(pdfMatrix, bbox);
					DiskProvider.SelectEmulator(pageMatrix, bbox);
				}
				else
				{
					state.CTM = pdfMatrix;
				}
				renderTarget.UncheckDrive(bbox, state);
				// Puts the original CTM back so the mask form and later drawing are not affected
				// by the composed matrix.
				state.CTM = cTM;
				// The mask content is drawn with no soft mask, Normal blend and full alpha, so the
				// nested DrawForm cannot apply this mask again or fade its own content.
				PdfRenderingGraphicsState pdfRenderingGraphicsState = new PdfRenderingGraphicsState(state);
				pdfRenderingGraphicsState.DeleteClient = null;
				pdfRenderingGraphicsState.BlendMode = PdfBlendMode.Normal;
				pdfRenderingGraphicsState.FillAlpha = 1;
				pdfRenderingGraphicsState.StrokeAlpha = 1;
				PdfGroupXObject transparencyGroup = state.DeleteClient.Mask.TransparencyGroup;
				// The mask's transparency group is detached while its content is drawn and
				// reattached afterwards.
				state.DeleteClient.Mask.TransparencyGroup = null;
				DrawForm(state.DeleteClient.Mask.CosDictionary as PdfCosStream, pdfRenderingGraphicsState, false);
				state.DeleteClient.Mask.TransparencyGroup = transparencyGroup;
				renderTarget.SelectPane(state);
			}
			renderTarget.DeleteNetwork(state);
		}

		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			renderTarget.LoadAspect(pattern, state);
		}

		private void EndPattern(GraphicPattern pattern)
		{
			renderTarget.ExitBookmark(pattern);
		}

		/// <summary>
		/// Handles only tiling patterns; a missing PatternType counts as 1, and other types leave
		/// the state untouched. The pattern is assigned to the state even when its cell cannot be
		/// drawn.
		/// </summary>
		private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
			{
				PdfTilingPattern tile = null;
				// PaintType 1 makes a coloured pattern; any other value makes an uncoloured one.
				int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				if (paintType == 1)
				{
					tile = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					tile = new PdfUncoloredTilingPattern(1, 1);
				}
				tile.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

				GraphicPattern graphicPattern = new GraphicPattern();
				graphicPattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				graphicPattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);
				// Identity is used when Matrix is missing or has fewer than six numbers.
				double[] array = new double[6] { 1, 0, 0, 1, 0, 0 };
				PdfCosArray pdfCosArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
				if (pdfCosArray != null)
				{
					double[] matrixValues = XmlFileEditor.DisposeToolbox(pdfCosArray);
					if (matrixValues != null && matrixValues.Length >= 6)
					{
						array = matrixValues;
					}
				}
				graphicPattern.Matrix = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
				PdfRenderingGraphicsState gs = new PdfRenderingGraphicsState();
				// The cell's state starts from the pattern matrix alone, not from the current CTM.
				gs.CTM = new PdfMatrix(graphicPattern.Matrix);

				PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;
				if (bboxArray != null)
				{
					double[] bbox = XmlFileEditor.DisposeToolbox(bboxArray);
					if (bbox.Length >= 4)
					{
						graphicPattern.Bbox = bbox;
						BeginPattern(graphicPattern, gs);
						// The cell parser uses AllContent as its layer target and is not added to
						// parsers, so a stop request does not reach it.
						DriveService drive = new DriveService(gs, replaceStreams, pageIndex, errors, buffer, PdfLayerRenderTarget.AllContent, testView, concurrentRendering, threadCount);
						drive.Context = tile.PatternContainer;
						drive.QuoteMethod = imageDecoderContext;
						drive.HideActivity = errorHandling;
						SaveSymbol(drive);
						drive.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
						JoinBookmark(drive);
						EndPattern(graphicPattern);
					}
				}

				double[] color;
				PdfPatternColorSpace colorSpace;

				if (isStroke)
				{
					color = state.StrokeColor;
					state.StrokePattern = graphicPattern;
					colorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					color = state.FillColor;
					state.FillPattern = graphicPattern;
					colorSpace = state.FillColorSpace as PdfPatternColorSpace;
				}

				// For an uncoloured pattern, the base colour space is read from the second entry
				// of the pattern space array and matched against three names; if none matches,
				// ArgbFill is left unset.
				if (paintType == 2)
				{
					PdfColorSpace pdfColorSpace = null;
					PdfCosArray colorSpaceArray = colorSpace.CosObject as PdfCosArray;
					if (colorSpaceArray != null)
					{
						if (colorSpaceArray.Length > 1)
						{
							if (colorSpaceArray[1] is PdfCosName)
							{
								string baseColorSpace = (colorSpaceArray[1] as PdfCosName).Value;
								if (baseColorSpace == TreeNodeList.DisposeToolbox(811))
								{
									pdfColorSpace = new PdfRgbColorSpace();
								}
								else if (baseColorSpace == TreeNodeList.DisposeToolbox(832))
								{
									pdfColorSpace = new PdfCmykColorSpace();
								}
								else if (baseColorSpace == TreeNodeList.DisposeToolbox(855))
								{
									pdfColorSpace = new PdfGrayColorSpace();
								}
								if (pdfColorSpace != null)
								{
									byte[] rgb = new byte[3];
									pdfColorSpace.ConvertToRgb(color, 0, rgb, 0);
									// Builds an opaque ARGB value; RGB 255 128 0 gives 0xFF000000
									// + 0xFF0000 + 0x8000 + 0 = 0xFFFF8000, and unchecked turns it
									// into a negative int.
									graphicPattern.ArgbFill = unchecked((int)(0xff000000 + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2]));
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Fonts that match PartitionTable.optionsAvailable are drawn glyph by glyph as forms. All
		/// other fonts are drawn by joining their vector outlines into glyphPath and painting it
		/// according to the text rendering mode.
		/// </summary>
		private void DrawText(PdfRenderingGraphicsState state)
		{
			if (state.ProcessPartition.ReplaceStream.ResolveAddin.Navigate == PartitionTable.optionsAvailable)
			{
				DrawType3Text(state);
			}
			else
			{
				PdfMatrix tm = null;
				glyphPath.PrintAction();
				int pointsCount = 0;
				for (int i = 0; i < state.HideDevice.Count; i++)
				{
					// Each glyph reuses the text matrix with its translation replaced by that
					// glyph's position.
					tm = new PdfMatrix(state.DisposeResource);
					tm.TX = state.HideDevice[i].X;
					tm.TY = state.HideDevice[i].Y;
					if (state.HideDevice[i].VectorGlyph != null)
					{
						for (int j = 0; j < state.HideDevice[i].VectorGlyph.DisposeToolbox.Count; j++)
						{
							glyphPath.CleanPartition(tm.TX, tm.TY);
							// The point count taken before BuildComponent tells ResolveAddin where
							// this outline's points begin. Glyphs without a VectorGlyph add
							// nothing.
							pointsCount = glyphPath.PointsCount;
							glyphPath.BuildComponent(state.HideDevice[i].VectorGlyph.DisposeToolbox[j]);
							glyphPath.ResolveAddin(tm, pointsCount);
							glyphPath.DeployIcon();
						}
					}
				}

				glyphPath.UnregisterSolution();

				// Text gathered by earlier clip-only runs is applied as a clip, then cleared, as
				// soon as a run with any other mode arrives.
				if (state.TextRenderingMode != PdfTextRenderingMode.Addtoclippingpath)
				{
					if (state.IncreaseOptions != null)
					{
						ClipPath(state.IncreaseOptions, state, PdfFillMode.Nonzero, false);
						state.IncreaseOptions = null;
					}
				}

				// Painting comes before clipping in the combined modes, so the current text is
				// drawn before its own clip takes effect. Modes not listed draw nothing.
				switch (state.TextRenderingMode)
				{
					case PdfTextRenderingMode.Fill:
						{
							FillPath(glyphPath, state, PdfFillMode.Nonzero, true);
							break;
						}
					case PdfTextRenderingMode.Stroke:
						{
							StrokePath(glyphPath, state, true);
							break;
						}
					case PdfTextRenderingMode.FillStroke:
						{
							FillPath(glyphPath, state, PdfFillMode.Nonzero, true);
							StrokePath(glyphPath, state, true);
							break;
						}
					case PdfTextRenderingMode.FillAndAddtoclippingpath:
						{
							FillPath(glyphPath, state, PdfFillMode.Nonzero, true);
							ClipPath(glyphPath, state, PdfFillMode.Nonzero, true);
							break;
						}
					case PdfTextRenderingMode.Strokeandaddtoclippingpath:
						{
							StrokePath(glyphPath, state, true);
							ClipPath(glyphPath, state, PdfFillMode.Nonzero, true);
							break;
						}
					case PdfTextRenderingMode.FillStrokeAndAddtoclippingpath:
						{
							FillPath(glyphPath, state, PdfFillMode.Nonzero, true);
							StrokePath(glyphPath, state, true);
							ClipPath(glyphPath, state, PdfFillMode.Nonzero, true);
							break;
						}
					case PdfTextRenderingMode.Addtoclippingpath:
						{
							if (state.IncreaseOptions != null)
							{
								state.IncreaseOptions.BuildComponent(glyphPath);
							}
							else
							{
								// A copy is stored because glyphPath is rebuilt by the next
								// DrawText call.
								state.IncreaseOptions = new ExtensibleGraphicPath((GraphicPath)glyphPath);
							}
							break;
						}
				}
			}
		}

		/// <summary>
		/// Draws each glyph of this font by wrapping its glyph stream in a temporary form and
		/// passing that form to DrawForm.
		/// </summary>
		private void DrawType3Text(PdfRenderingGraphicsState state)
		{
			PdfMatrix trm = null;
			RegistryScope type3Font = state.ProcessPartition.ReplaceStream.ResolveAddin as RegistryScope;
			// A font without Resources gets the page's Resources written into its dictionary, so
			// the change lasts beyond this call.
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];
			}
			PdfRenderingGraphicsState gs = new PdfRenderingGraphicsState(state);
			// Stroke colour and colour space are set to the fill values, so glyph procedures that
			// stroke paint in the fill colour.
			gs.StrokeColor = state.FillColor;
			gs.StrokeColorSpace = state.FillColorSpace;
			double[] bbox = new double[3];
			for (int i = 0; i < gs.HideDevice.Count; i++)
			{
				trm = new PdfMatrix(gs.DisposeResource);
				trm.TX = gs.HideDevice[i].X;
				trm.TY = gs.HideDevice[i].Y;
				// The glyph CTM is the current CTM combined with the glyph's text matrix,
				// recomputed for each glyph.
				gs.CTM.UpdateFrom(state.CTM);
				gs.CTM.Multiply(trm);
				PdfMatrix matrix = type3Font.SelectReference;
				PdfStream s = type3Font.EnablePackage(gs.HideDevice[i].GlyphIndex);
				// Glyphs with no stream are skipped.
				if (s != null)
				{
					gs.ProcessPartition.QuoteTeltanex(gs.HideDevice[i].GlyphIndex, bbox);
					// A zero width from QuoteTeltanex is replaced with 10, so the square BBox of
					// ±10 times the width never collapses. Example: width 10 gives a BBox of -100
					// to 100.
					if (bbox[2] == 0)
					{
						bbox[2] = 10;
					}
					s.Position = 0;
					// The glyph bytes are copied into a new stream that DrawForm can treat like
					// any form XObject.
					byte[] stream = new byte[s.Length];
					s.Read(stream, 0, stream.Length);
					PdfCosStream pdfCosStream = new PdfCosStream();
					pdfCosStream.Stream = stream;

					PdfCosArray pdfCosArray = new PdfCosArray();
					pdfCosArray.Add(new PdfCosNumber(-bbox[2] * 10));
					pdfCosArray.Add(new PdfCosNumber(-bbox[2] * 10));
					pdfCosArray.Add(new PdfCosNumber(bbox[2] * 10));
					pdfCosArray.Add(new PdfCosNumber(bbox[2] * 10));
					(pdfCosStream)[PdfNames.BBox] = pdfCosArray;

					// The font matrix from SelectReference becomes the form's Matrix, so DrawForm
					// applies it on top of the glyph CTM.
					PdfCosArray pdfCosArray1 = new PdfCosArray();
					pdfCosArray1.Add(new PdfCosNumber(matrix.M11));
					pdfCosArray1.Add(new PdfCosNumber(matrix.M12));
					pdfCosArray1.Add(new PdfCosNumber(matrix.M21));
					pdfCosArray1.Add(new PdfCosNumber(matrix.M22));
					pdfCosArray1.Add(new PdfCosNumber(matrix.TX));
					pdfCosArray1.Add(new PdfCosNumber(matrix.TY));
					(pdfCosStream)[PdfNames.Matrix] = pdfCosArray1;

					(pdfCosStream)[PdfNames.Resources] = gs.FontDictionary[PdfNames.Resources];
					DrawForm(pdfCosStream, gs, true);
				}
			}
		}

		/// <summary>
		/// Passes the target both the box as given and a copy mapped by pageMatrix; the caller's
		/// array is not modified.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			double[] clone = new double[bbox.Length];
			Array.Copy(bbox, clone, bbox.Length);
			DiskProvider.SelectEmulator(pageMatrix, clone);
			renderTarget.Uncheck(bbox, clone, state, group);
		}

		/// <summary>
		/// Receives the caller's outer state, not the state copy the form was drawn with.
		/// </summary>
		private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			renderTarget.DisableMenu(state, group);
		}
	}
}
