/*
 * Renders a PDF page, or one annotation alone, by turning content streams into calls on a
 * SymbolToken render target. DisposeStub builds the page matrix and then calls RenderPageContent.
 * That method joins the page's content streams and parses them with a TreeNodeEditor whose events
 * reach the drawing handlers below, then draws the visible annotations. ListAssistant and
 * IncreaseDockingPane do the same for a single annotation. Form XObjects, DrawType3Text glyphs,
 * soft masks and tiling patterns each start a nested parser wired to the same handlers, sharing
 * the fields that RenderPageContent or IncreaseDockingPane must fill first. JoinCommand stops work
 * by raising isStopped and stopping every parser in activeParsers.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core;
using MivaFen.Imaging;
using MivaFen.Annotations;
using MivaFen.Forms;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// One instance serves one page; its fields carry settings from the entry methods down to the
	/// event handlers.
	/// </summary>
	internal class LineCollection
	{
		/// <summary>
		/// Path handed to every nested form and pattern parser, and used by DrawText to collect
		/// glyph outlines.
		/// </summary>
		ExtensibleGraphicPath parsingPath;
		/// <summary>
		/// Returns the page index given to the constructor.
		/// </summary>
		internal int AttachMenu
		{
			get => pageIndex;
		}

		/// <summary>
		/// Set by RenderPageContent or IncreaseDockingPane and reused unchanged by every nested
		/// parser built later.
		/// </summary>
		bool useThreading;
		int threadCount;
		/// <summary>
		/// Scratch buffer given to every parser this instance creates: page, form and pattern
		/// parsers.
		/// </summary>
		byte[] workBuffer;
		/// <summary>
		/// When false, DrawFormXObject and ApplySoftMask pass bounding boxes through
		/// ToolbarEditor.DeployResource; when true they skip it.
		/// </summary>
		bool nextGenEngine;
		/// <summary>
		/// The errors list is shared with the caller and with every parser, and generic failures
		/// are appended to it. isStopped starts false so a fresh instance renders.
		/// </summary>
		internal LineCollection(PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> errors)
		{
			this.page = page;
			activeParsers = new List<TreeNodeEditor>();
			isStopped = false;
			nextGenEngine = false;
			this.pageIndex = pageIndex;
			this.errors = errors;
			// A work buffer supplied in the settings is reused; otherwise 1,048,576 bytes (1 MiB)
			// are allocated for this instance.
			if (settings.InternalContext.RenderListWorkbuffer != null)
			{
				workBuffer = settings.InternalContext.RenderListWorkbuffer;
			}
			else
			{
				workBuffer = new byte[1048576];
			}

			// A supplied parsing path is reused after RemoveReference is called on it; otherwise a
			// new empty path is created.
			if (settings.InternalContext.ParsingGraphicPath != null)
			{
				parsingPath = settings.InternalContext.ParsingGraphicPath;
				parsingPath.RemoveReference();
			}
			else
			{
				parsingPath = new ExtensibleGraphicPath();
			}
		}

		/// <summary>
		/// Full-page entry point. It takes the crop box, or the media box when no crop box is set,
		/// builds pageMatrix from it, and renders unless JoinCommand has already run.
		/// </summary>
		internal void DisposeStub(PdfTileRenderer tileRenderer, SymbolToken target, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			PdfStandardRectangle pageBox = page.CropBox;
			if (pageBox == null)
			{
				pageBox = page.MediaBox;
			}

			BoundingBox bounds = new BoundingBox(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);
			pageBox = new PdfStandardRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			pageMatrix = new PdfMatrix();
			double scaleX = 1;
			double scaleY = 1;
			// For a box of 0,0,612,792 the translation is (0, -792): the top-left corner moves to
			// the origin before the Y flip and the page rotation are combined in.
			pageMatrix.Translate(-pageBox.LLX, -pageBox.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);
			// Either of the two option keys selects the next-gen engine. The surface bounds are
			// then rebased to the origin with the same width and height, and a tile renderer, if
			// given, supplies the whole matrix instead.
			if (options.ContainsKey(PackageProvider.CheckConnection(3650)) || options.ContainsKey(PackageProvider.CheckConnection(30406)))
			{
				nextGenEngine = true;
				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}
				if (tileRenderer != null)
				{
					pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, page.Rotation);
				}
			}

			// renderTarget is assigned only when rendering starts; every handler below draws
			// through it.
			if (!isStopped)
			{
				renderTarget = target;
				RenderPageContent(target, width, height, settings, options);
			}
		}

		PdfMatrix pageMatrix;
		SymbolToken renderTarget;
		List<TreeNodeEditor> activeParsers;
		PdfImageDecoderContext imageDecoderContext;
		PdfFontSubstitution fontSubstitution;
		Dictionary<long, object> globalCache;
		PdfLayerRenderTarget layerRenderTarget;
		PdfCosDictionary layerConfiguration;
		PdfRenderingErrorHandling errorHandling;
		bool isStopped;
		/// <summary>
		/// Renders one annotation's appearance in its own space rather than on the page. The matrix
		/// shifts by the Rect height and flips Y, so a Rect of 10,20,60,100 gives a translation of
		/// (0, -80). A missing Rect draws nothing, and a Rect with three or fewer entries gives
		/// height 0.
		/// </summary>
		internal void ListAssistant(PdfAnnotation annotation, SymbolToken target, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int checkedState)
		{
			renderTarget = target;
			PdfCosArray rect = annotation.CosDictionary[MivaFen.Core.PdfNames.Rect] as PdfCosArray;
			if (rect != null)
			{
				double rectHeight = 0;
				if (rect.Length > 3)
				{
					rectHeight = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
				}

				pageMatrix = new PdfMatrix();

				double scaleX = 1;
				double scaleY = 1;
				pageMatrix.Translate(0, -rectHeight);
				pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);
				// Same engine selection as DisposeStub, but there is no tile renderer to replace
				// the matrix.
				if (options.ContainsKey(PackageProvider.CheckConnection(3650)) || options.ContainsKey(PackageProvider.CheckConnection(30406)))
				{
					nextGenEngine = true;
					if (settings.RenderingSurface != null)
					{
						settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}

				IncreaseDockingPane(annotation, target, width, height, settings, options, checkedState);
			}
		}

		/// <summary>
		/// Stops rendering on request. The flag ends the content and annotation loops at their next
		/// check, and Stop reaches each parser that is parsing at that moment, including the nested
		/// form parsers that DrawFormXObject registers.
		/// </summary>
		internal void JoinCommand()
		{
			isStopped = true;
			int index = 0;
			while (index < activeParsers.Count)
			{
				activeParsers[index].Stop();
				index++;
			}
		}

		/// <summary>
		/// Captures the settings that the handlers read later, so it has to run before any parsing.
		/// nextGenEngine is reset here from the first option key only.
		/// </summary>
		void RenderPageContent(SymbolToken target, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			layerConfiguration = settings.DisconnectMenuItem;
			fontSubstitution = settings.FontSubstitution;
			globalCache = settings.GlobalCache;
			nextGenEngine = options.ContainsKey(PackageProvider.CheckConnection(3650));
			errorHandling = settings.ErrorHandling;
			PdfStandardRectangle pageBox = page.CropBox;
			if (pageBox == null)
			{
				pageBox = page.MediaBox;
			}

			// Each decoder flag reflects only whether one option key is present; the values in the
			// options dictionary are never read.
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(PackageProvider.CheckConnection(30431));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(PackageProvider.CheckConnection(3650));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(PackageProvider.CheckConnection(30464));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(PackageProvider.CheckConnection(30501));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(PackageProvider.CheckConnection(30526));
			imageDecoderContext.Force32BitImages = options.ContainsKey(PackageProvider.CheckConnection(30565));
			// An array of content streams is copied into one buffer, wrapped in the PDF save and
			// restore operators q and Q. The space written after each stream keeps the last token
			// of one stream from merging with the first token of the next. Entries that are not
			// streams are skipped.
			PdfCosArray contentArray = page.CosDictionary[MivaFen.Core.PdfNames.Contents] as PdfCosArray;
			PdfStream content = null;
			if (contentArray != null)
			{
				content = new PdfBlockStream();
				content.WriteByte((Byte)('q'));
				content.WriteByte((Byte)('\n'));
				int index = 0;
				while (index < contentArray.Length)
				{
					// Returning here skips annotations and target.DisconnectMenuItem.
					if (isStopped)
					{
						return;
					}

					PdfCosStream contentStream = contentArray[index] as PdfCosStream;
					if (contentStream != null)
					{
						contentStream.DecodedStream.WriteTo(content);
						content.WriteByte((Byte)(' '));
					}

					index++;
				}

				content.WriteByte((Byte)('Q'));
				content.WriteByte((Byte)('\n'));
				PdfPageRenderer.FreePane(content, pageBox);
			}
			else
			{
				// A single stream is parsed as is, after a newline is appended. A page with
				// neither form of Contents leaves content null, so only annotations are drawn.
				PdfCosStream singleStream = page.CosDictionary[MivaFen.Core.PdfNames.Contents] as PdfCosStream;
				if (singleStream != null)
				{
					content = singleStream.DecodedStream;
					content.WriteByte((Byte)('\n'));
					PdfPageRenderer.FreePane(content, pageBox);
				}
			}

			if (isStopped)
			{
				return;
			}

			// Example: a viewer context with RenderThreadCount 0 gives useThreading true and
			// threadCount 1, because a count of 0 is raised to 1.
			useThreading = settings.IsViewerContext || settings.RenderThreadCount > 0 || target is ActivatorToken;
			threadCount = settings.RenderThreadCount;
			if (threadCount == 0)
			{
				threadCount = 1;
			}

			try
			{
				TreeNodeEditor parser = new TreeNodeEditor(globalCache, pageIndex, errors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.DisconnectMenuItem, useThreading, threadCount);
				if (content != null)
				{
					// The stream was just written to, so it is rewound before parsing.
					content.Position = 0;
					parser.dataToken = fontSubstitution;
					parser.SaveStore = imageDecoderContext;
					parser.Context = page;
					parser.FreeDatabase = errorHandling;
					// Registered only while ParseContent runs, so JoinCommand can stop it; it is
					// detached and removed once parsing returns.
					activeParsers.Add(parser);
					AttachParserEvents(parser);
					parser.ParseContent(content, true, true);
					DetachParserEvents(parser);
					activeParsers.Remove(parser);
				}

				// The three render flags are forced on while annotations draw and restored in
				// finally, so even a stop or an exception returns the caller's values.
				bool renderText = settings.RenderText;
				bool renderImages = settings.RenderImages;
				bool renderGraphics = settings.RenderGraphics;
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;
				try
				{
				// Annotations are drawn only when InternalContext.Data is null.
				if (settings.InternalContext.Data == null)
				{
					bool visible;
					int annotationIndex = 0;
					while (annotationIndex < page.Annotations.Count)
					{
						if (isStopped)
						{
							return;
						}

						visible = true;
						// An annotation with optional content is tested through the page parser
						// against the layer target. The parser exists even when the page had no
						// content.
						PdfCosDictionary optionalContent = page.Annotations[annotationIndex].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (optionalContent != null)
						{
							visible = parser.CheckPane(optionalContent, settings.LayerRenderTarget);
						}

						if (visible)
						{
							bool render;
							// Form-field widgets need RenderFormFields and a visibility other than
							// Hidden; every other annotation needs RenderAnnotations and neither
							// its Hidden nor its Invisible flag.
							if (page.Annotations[annotationIndex].Type == PdfAnnotationType.WidgetInteractiveFormField)
							{
								render = (page.Annotations[annotationIndex] as PdfFieldWidget).Visibility != PdfFieldWidgetVisibility.Hidden && settings.RenderFormFields;
							}
							else
							{
								render = settings.RenderAnnotations && !page.Annotations[annotationIndex].Hidden && !page.Annotations[annotationIndex].Invisible;
							}

							if (render)
							{
								// -1 makes check widgets use their own checked state and places
								// the appearance at the annotation's Rect.
								RenderAnnotationAppearance(page.Annotations[annotationIndex], -1);
							}
						}

						annotationIndex++;
					}

				}
				}
				finally
				{
					settings.RenderText = renderText;
					settings.RenderImages = renderImages;
					settings.RenderGraphics = renderGraphics;
				}

				// Called only when the page finishes without a stop or an exception.
				target.DisconnectMenuItem();
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is rethrown under IgnoreErrors or
				// ThrowExceptionForAnyErrors and dropped under any other mode. This clause comes
				// before the generic one, so the exception is never added to errors.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.IgnoreErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				// Invalid data is rethrown only under ThrowExceptionForAnyErrors; under other
				// modes it is dropped without a record.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception ex)
			{
				// Any other exception is rethrown under ThrowExceptionForAnyErrors. Otherwise it
				// is recorded as a GenericError for this page, and rendering of the page ends.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
				errors.Add(error);
			}
		}

		PdfPage page;
		int pageIndex;
		List<PdfRenderingError> errors;
		/// <summary>
		/// Single-annotation counterpart of RenderPageContent. It captures the same settings, skips
		/// page content and the optional-content test, and draws this annotation with the caller's
		/// checkedState under the same error policy.
		/// </summary>
		internal void IncreaseDockingPane(PdfAnnotation annotation, SymbolToken target, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int checkedState)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			layerConfiguration = settings.DisconnectMenuItem;
			fontSubstitution = settings.FontSubstitution;
			globalCache = settings.GlobalCache;
			nextGenEngine = options.ContainsKey(PackageProvider.CheckConnection(3650));
			errorHandling = settings.ErrorHandling;
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(PackageProvider.CheckConnection(30431));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(PackageProvider.CheckConnection(3650));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(PackageProvider.CheckConnection(30464));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(PackageProvider.CheckConnection(30501));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(PackageProvider.CheckConnection(30526));
			imageDecoderContext.Force32BitImages = options.ContainsKey(PackageProvider.CheckConnection(30565));
			if (isStopped)
			{
				return;
			}

			useThreading = settings.IsViewerContext || settings.RenderThreadCount > 0 || target is ActivatorToken;
			threadCount = settings.RenderThreadCount;
			if (threadCount == 0)
			{
				threadCount = 1;
			}

			try
			{
				new TreeNodeEditor(globalCache, pageIndex, errors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.DisconnectMenuItem, useThreading, threadCount);
				// checkedState passes through unchanged: -1 uses the widget's state, 1 forces
				// checked, and any other value forces unchecked.
				RenderAnnotationAppearance(annotation, checkedState);
				target.DisconnectMenuItem();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.IgnoreErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
			catch (Exception ex)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
				errors.Add(error);
			}
		}

		/// <summary>
		/// Picks an appearance stream and maps its BBox onto the annotation's Rect. For check
		/// widgets the stream comes from the checked or the unchecked normal appearance.
		/// </summary>
		void RenderAnnotationAppearance(PdfAnnotation annotation, int checkedState)
		{
			PdfCosStream appearanceStream = null;
			PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
			if (checkWidget != null)
			{
				var isChecked = checkedState == -1 ? checkWidget.Checked : checkedState == 1;
				PdfAnnotationAppearance appearance = isChecked ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
				if (appearance != null)
				{
					appearanceStream = appearance.CosDictionary as PdfCosStream;
				}
			}
			else
			{
				if (annotation.NormalAppearance != null)
				{
					appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
				}
			}

			// Only annotations that are not check widgets get a generated appearance, and only
			// when their visual rectangle has positive width and height.
			if (appearanceStream == null && checkWidget == null)
			{
				if (annotation.VisualRectangle != null)
				{
					PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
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

			// Nothing is drawn when Rect or BBox is missing, when the Rect has zero width or
			// height, or when either is 65535 or more.
			if (appearanceStream != null)
			{
				PdfCosArray rect = annotation.CosDictionary[MivaFen.Core.PdfNames.Rect] as PdfCosArray;
				if (rect != null)
				{
					double left;
					double bottom;
					double right;
					double top;
					NormalizeRectangle(rect, out left, out bottom, out right, out top);
					double width = right - left;
					double height = top - bottom;
					PdfCosArray bboxArray = appearanceStream[MivaFen.Core.PdfNames.BBox] as PdfCosArray;
					if (bboxArray != null)
					{
						if (width != 0 && height != 0)
						{
							if (width < 65535 && height < 65535)
							{
								double[] bbox = new double[4];
								NormalizeRectangle(bboxArray, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);
								PdfCosArray matrixArray = appearanceStream[PdfNames.Matrix] as PdfCosArray;
								ToolbarEditor.DeployResource(matrixArray != null ? ToolbarEditor.SavePartition(matrixArray) : new PdfMatrix(), bbox);
								// Example: a Rect of 100,200,150,220 (50 by 20) and a bbox that
								// DeployResource leaves as 0,0,100,40 give scale 0.5 on both axes.
								// A zero-width bbox gives scale 0 instead of dividing by zero.
								double scaleX = bbox[2] == bbox[0] ? 0 : width / (bbox[2] - bbox[0]);
								double scaleY = bbox[3] == bbox[1] ? 0 : height / (bbox[3] - bbox[1]);
								double offsetX = -(bbox[0] * scaleX);
								double offsetY = -(bbox[1] * scaleY);
								// With -1 the offsets add the Rect's lower-left corner (100,200 in
								// the example). Otherwise the appearance stays at the origin, as
								// ListAssistant expects.
								if (checkedState == -1)
								{
									offsetX = left - bbox[0] * scaleX;
									offsetY = bottom - bbox[1] * scaleY;
								}

								PdfRenderingGraphicsState state = new PdfRenderingGraphicsState();
								// The CTM holds only scale and translation; rotation of the page
								// matrix is not applied here.
								state.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, offsetX, offsetY);
								DrawFormXObject(appearanceStream, state, false);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the first four entries and swaps any reversed pair. Example: 10,50,0,20 gives left
		/// 0, bottom 20, right 10, top 50. The array needs at least four entries.
		/// </summary>
		void NormalizeRectangle(PdfCosArray array, out double left, out double bottom, out double right, out double top)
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
		/// Each Attach must be paired with DetachParserEvents, which removes the same fourteen
		/// handlers, so no handler stays on a finished parser.
		/// </summary>
		void AttachParserEvents(TreeNodeEditor parser)
		{
			parser.categoryInstance += OnSaveGraphicsState;
			parser.reasonCollection += OnRestoreGraphicsState;
			parser.dataCache += OnUpdateGraphicsState;
			parser.rootVersion += StrokePath;
			parser.activePath += FillPath;
			parser.lineToken += FillStrokePath;
			parser.lastManager += ClipPath;
			parser.reasonLength += DrawShading;
			parser.handlerInstance += ApplySoftMask;
			parser.namePosition += DrawImage;
			parser.rootId += DrawImageMask;
			parser.optionsHeader += DrawFormXObject;
			parser.messageSet += SetPattern;
			parser.activeId += DrawText;
		}

		void DetachParserEvents(TreeNodeEditor parser)
		{
			parser.categoryInstance -= OnSaveGraphicsState;
			parser.reasonCollection -= OnRestoreGraphicsState;
			parser.dataCache -= OnUpdateGraphicsState;
			parser.rootVersion -= StrokePath;
			parser.activePath -= FillPath;
			parser.lineToken -= FillStrokePath;
			parser.lastManager -= ClipPath;
			parser.reasonLength -= DrawShading;
			parser.handlerInstance -= ApplySoftMask;
			parser.namePosition -= DrawImage;
			parser.rootId -= DrawImageMask;
			parser.optionsHeader -= DrawFormXObject;
			parser.messageSet -= SetPattern;
			parser.activeId -= DrawText;
		}

		/// <summary>
		/// These three forward the save, restore and update of graphics state to the render target;
		/// the pattern and form handlers use the first two to bracket nested drawing.
		/// </summary>
		void OnSaveGraphicsState(PdfRenderingGraphicsState state)
		{
			renderTarget.CloneActivator(state);
		}

		void OnRestoreGraphicsState(PdfRenderingGraphicsState state)
		{
			renderTarget.NavigateAssembly(state);
		}

		void OnUpdateGraphicsState(PdfRenderingGraphicsState state)
		{
			renderTarget.SearchTreeNode(state);
		}

		/// <summary>
		/// Strokes with no stroke colour space draw nothing. A pattern colour space with a pattern
		/// set paints through save, path, paint and restore. Every other case, including a pattern
		/// space whose pattern is still null, strokes with FreePane.
		/// </summary>
		void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
		{
			if (state.StrokeColorSpace != null)
			{
				if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (state.StrokePattern != null)
					{
						if (state.StrokePattern.Shading != null)
						{
							renderTarget.CloneActivator(state);
							renderTarget.NavigateCommand(path, state);
							// A pattern with a shading paints that shading; otherwise the pattern
							// is painted with pageMatrix.
							renderTarget.RemoveReference(state.StrokePattern.Shading, state, false, true);
							// ClipDepth is lowered before the restore that closes this sequence.
							state.ClipDepth--;
							renderTarget.NavigateAssembly(state);
						}
						else
						{
							renderTarget.CloneActivator(state);
							renderTarget.NavigateCommand(path, state);
							renderTarget.DisposeStub(path, state, pageMatrix, true);
							state.ClipDepth--;
							renderTarget.NavigateAssembly(state);
						}

						return;
					}
				}

				renderTarget.FreePane(path, state, isText);
			}
		}

		/// <summary>
		/// Mirrors StrokePath for fills. RemovePlugin is also the call ClipPath makes, so the
		/// filled area bounds the pattern or shading paint.
		/// </summary>
		void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			if (state.FillColorSpace != null)
			{
				if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if (state.FillPattern != null)
					{
						if (state.FillPattern.Shading != null)
						{
							renderTarget.CloneActivator(state);
							renderTarget.RemovePlugin(path, state, fillMode, isText);
							renderTarget.RemoveReference(state.FillPattern.Shading, state, isText, false);
							state.ClipDepth = state.ClipDepth - 1;
							renderTarget.NavigateAssembly(state);
						}
						else
						{
							renderTarget.CloneActivator(state);
							renderTarget.RemovePlugin(path, state, fillMode, isText);
							renderTarget.DisposeStub(path, state, pageMatrix, isText);
							state.ClipDepth = state.ClipDepth - 1;
							renderTarget.NavigateAssembly(state);
						}

						return;
					}
				}

				renderTarget.ConnectPage(path, state, fillMode, isText);
			}
		}

		/// <summary>
		/// Fills first and strokes second. For a zero line width the miter limit is 0 only during
		/// the stroke and is restored afterwards; other widths leave it untouched.
		/// </summary>
		void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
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
		/// Calls CloneActivator on the path before handing it to RenderTarget.RemovePlugin.
		/// DrawFormXObject uses this for form bounding boxes and DrawText for the text clip modes.
		/// </summary>
		void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			path.CloneActivator();
			renderTarget.RemovePlugin(path, state, fillMode, isText);
		}

		void DrawShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			renderTarget.RemoveReference(shading, state, true, false);
		}

		void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			renderTarget.DisconnectFunction(image, state);
		}

		void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
			renderTarget.UpdatePartition(image, state);
		}

		/// <summary>
		/// Draws a form stream with its own parser. The state's CTM is combined with the form
		/// Matrix in a copy of the state, and the form is clipped to its BBox. The work runs inside
		/// save and restore, and inside a transparency group when the form has one. Forms without a
		/// BBox draw nothing.
		/// </summary>
		void DrawFormXObject(PdfCosStream formStream, PdfRenderingGraphicsState state, bool isGlyph)
		{
			PdfMatrix matrix = new PdfMatrix(state.CTM);
			PdfFormXObject form = new PdfFormXObject(formStream);
			PdfMatrix formMatrix = form.Matrix;
			if (formMatrix != null)
			{
				matrix.Multiply(formMatrix, false);
			}

			PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(state);
			formState.SortDirectory = true;
			formState.CTM = matrix;
			formState.DisconnectAssistant = PackageProvider.CheckConnection(30598);
			PdfCosArray bboxArray = formStream[MivaFen.Core.PdfNames.BBox] as PdfCosArray;
			if (bboxArray != null)
			{
				double[] bbox = ActionAttribute.CheckConnection(bboxArray);
				// The inverted box 32768,32768,-32768,-32768 ends the method before any state is
				// saved.
				if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
				{
					return;
				}

				if (bbox.Length >= 4)
				{
					ExtensibleGraphicPath clipPath = new EditorHelper(bbox);
					// A non-Normal blend mode or a soft mask on the legacy engine sends the bbox
					// through DeployResource with the form matrix.
					if (state.BlendMode != PdfBlendMode.Normal || state.GenerateGroup != null)
					{
						if (!nextGenEngine)
						{
							ToolbarEditor.DeployResource(matrix, bbox);
						}
					}

					PdfTransparencyGroup group = form.TransparencyGroup as PdfTransparencyGroup;
					if (group != null)
					{
						// A group form drawn with Normal blend and no soft mask gets the same
						// DeployResource step on the legacy engine. The group is opened before the
						// state save, so it wraps the clip and the contents.
						if (state.BlendMode == PdfBlendMode.Normal && state.GenerateGroup == null && !nextGenEngine)
						{
							ToolbarEditor.DeployResource(matrix, bbox);
						}

						BeginTransparencyGroup(bbox, formState, group);
					}

					// Order matters: save, clip to the bbox, parse, restore, then end the group,
					// so the clip does not outlast the form.
					OnSaveGraphicsState(formState);
					matrix = formState.CTM;
					ClipPath(clipPath, formState, PdfFillMode.NonZero, false);
					// The nested parser starts from formState and shares the work buffer, parsing
					// path, layer settings and threading choice captured earlier.
					TreeNodeEditor parser = new TreeNodeEditor(formState, globalCache, pageIndex, errors, workBuffer, parsingPath, layerRenderTarget, layerConfiguration, useThreading, threadCount);
					parser.FreeDatabase = errorHandling;
					parser.dataToken = fontSubstitution;
					parser.Context = new PdfFormXObject(formStream);
					parser.SaveStore = imageDecoderContext;
					// Registered so that JoinCommand reaches it while the form's content is being
					// parsed.
					activeParsers.Add(parser);
					AttachParserEvents(parser);
					try
					{
						parser.ParseContent(formStream.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						// Invalid content in the form follows the same rule as for the page. Under
						// other modes it is dropped, and cleanup continues with HandleEndParsing.
						if (errorHandling == PdfRenderingErrorHandling.IgnoreErrors || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}

					parser.HandleEndParsing();
					DetachParserEvents(parser);
					activeParsers.Remove(parser);
					OnRestoreGraphicsState(formState);
					if (group != null)
					{
						EndTransparencyGroup(state, group);
					}
				}
			}
		}

		/// <summary>
		/// With a soft mask, the mask area is prepared with ListAssistant and the mask form is
		/// drawn between that call and JoinCommand. OpenContext is called in every case.
		/// </summary>
		void ApplySoftMask(PdfRenderingGraphicsState state)
		{
			if (state.GenerateGroup != null)
			{
				double[] bbox = ActionAttribute.CheckConnection(state.GenerateGroup.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix maskMatrix = new PdfMatrix(state.CTM);
				// The original CTM is kept because the next-gen branch replaces state.CTM with the
				// mask matrix only for the ListAssistant call.
				PdfMatrix savedMatrix = state.CTM;
				if (state.GenerateGroup.Mask.Matrix != null)
				{
					maskMatrix.Multiply(state.GenerateGroup.Mask.Matrix, false);
				}

				if (!nextGenEngine)
				{
					// On the legacy engine the bbox goes through DeployResource with the mask
					// matrix and then with pageMatrix.
					ToolbarEditor.DeployResource(maskMatrix, bbox);
					ToolbarEditor.DeployResource(pageMatrix, bbox);
				}
				else
				{
					state.CTM = maskMatrix;
				}

				renderTarget.ListAssistant(bbox, state);
				state.CTM = savedMatrix;
				// The copy has no soft mask, a Normal blend and full alpha, so the mask content is
				// drawn without them.
				PdfRenderingGraphicsState maskState = new PdfRenderingGraphicsState(state);
				maskState.GenerateGroup = null;
				maskState.BlendMode = PdfBlendMode.Normal;
				maskState.FillAlpha = 1;
				maskState.StrokeAlpha = 1;
				// The mask's transparency group is cleared while it draws, so DrawFormXObject
				// opens no group for it, and is put back afterwards.
				PdfGroupXObject group = state.GenerateGroup.Mask.TransparencyGroup;
				state.GenerateGroup.Mask.TransparencyGroup = null;
				DrawFormXObject(state.GenerateGroup.Mask.CosDictionary as PdfCosStream, maskState, false);
				state.GenerateGroup.Mask.TransparencyGroup = group;
				renderTarget.JoinCommand(state);
			}

			renderTarget.OpenContext(state);
		}

		/// <summary>
		/// BeginPattern and EndPattern bracket the parsing of a tiling pattern's content on the
		/// render target.
		/// </summary>
		void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			renderTarget.InsertToolbox(pattern, state);
		}

		void EndPattern(GraphicPattern pattern)
		{
			renderTarget.AttachMenu(pattern);
		}

		/// <summary>
		/// Handles only PatternType 1 (tiling); a missing PatternType counts as 1. Other types
		/// leave the state unchanged. The pattern's content is parsed into a GraphicPattern, which
		/// becomes the stroke or the fill pattern.
		/// </summary>
		void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1d) == 1)
			{
				PdfTilingPattern tilingPattern = null;
				// PaintType 1, or a missing PaintType, gives a coloured tiling pattern; any other
				// value gives an uncoloured one.
				int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1d);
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
				pattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0d);
				pattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0d);
				// Identity matrix, used when the dictionary has no Matrix.
				double[] matrixValues = new double[] {1, 0, 0, 1, 0, 0};
				PdfCosArray matrixArray = patternDictionary[MivaFen.Core.PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					matrixValues = ActionAttribute.CheckConnection(matrixArray);
				}

				pattern.Matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
				PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();
				patternState.CTM = new PdfMatrix(pattern.Matrix);
				PdfCosArray bboxArray = patternDictionary[MivaFen.Core.PdfNames.BBox] as PdfCosArray;
				PdfPatternColorSpace patternColorSpace;
				double[] color;
				if (bboxArray != null)
				{
					double[] bbox = ActionAttribute.CheckConnection(bboxArray);
					if (bbox.Length >= 4)
					{
						pattern.Bbox = bbox;
						BeginPattern(pattern, patternState);
						// Pattern content is parsed with every layer shown, regardless of the
						// page's layer target.
						TreeNodeEditor parser = new TreeNodeEditor(patternState, globalCache, pageIndex, errors, workBuffer, parsingPath, PdfLayerRenderTarget.AllContent, layerConfiguration, useThreading, threadCount);
						parser.Context = tilingPattern.PatternContainer;
						parser.SaveStore = imageDecoderContext;
						parser.FreeDatabase = errorHandling;
						AttachParserEvents(parser);
						parser.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
						DetachParserEvents(parser);
						EndPattern(pattern);
					}
				}

				// The current colour of the chosen side is read here for use in the uncoloured
				// case below.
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

				// For PaintType 2, the base colour space named as the second entry of the pattern
				// colour space array is mapped to RGB, CMYK or gray. The current colour is
				// converted to RGB and stored. An unmatched name leaves ArgbFill unset.
				if (paintType == 2)
				{
					PdfColorSpace baseColorSpace = null;
					PdfCosArray colorSpaceArray = patternColorSpace.CosObject as PdfCosArray;
					if (colorSpaceArray != null)
					{
						if (colorSpaceArray.Length > 1)
						{
							if (colorSpaceArray[1] is PdfCosName)
							{
								string colorSpaceName = (colorSpaceArray[1] as PdfCosName).Value;
								if (colorSpaceName == PackageProvider.CheckConnection(3009))
								{
									baseColorSpace = new PdfRgbColorSpace();
								}
								else
								{
									if (colorSpaceName == PackageProvider.CheckConnection(3030))
									{
										baseColorSpace = new PdfCmykColorSpace();
									}
									else
									{
										if (colorSpaceName == PackageProvider.CheckConnection(3053))
										{
											baseColorSpace = new PdfGrayColorSpace();
										}
									}
								}

								if (baseColorSpace != null)
								{
									Byte[] rgb = new Byte[3];
									baseColorSpace.ConvertToRgb(color, 0, rgb, 0);
									// -16777216 is 0xFF000000 as an int, giving full alpha.
									// Example: RGB 255,0,0 gives -16777216 + 16711680 = -65536.
									pattern.ArgbFill = -16777216 + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws text by building one path from all glyph outlines and then applying the text
		/// rendering mode. Fonts matching BuilderProvider.addressMap go through DrawType3Text
		/// instead.
		/// </summary>
		void DrawText(PdfRenderingGraphicsState state)
		{
			if (state.Increase.JoinTemplate.SearchTreeNode.InsertTextFile == BuilderProvider.addressMap)
			{
				DrawType3Text(state);
			}
			else
			{
				PdfMatrix glyphMatrix = null;
				parsingPath.NavigateCommand();
				int pointsCount = 0;
				int glyphIndex = 0;
				while (glyphIndex < state.ReplaceCommand.Count)
				{
					// Each glyph's matrix copies DisconnectServer with the translation replaced by
					// the glyph's X and Y.
					glyphMatrix = new PdfMatrix(state.DisconnectServer);
					glyphMatrix.TX = state.ReplaceCommand[glyphIndex].X;
					glyphMatrix.TY = state.ReplaceCommand[glyphIndex].Y;
					if (state.ReplaceCommand[glyphIndex].VectorGlyph != null)
					{
						int pathIndex = 0;
						while (pathIndex < state.ReplaceCommand[glyphIndex].VectorGlyph.CheckConnection.Count)
						{
							// Each outline is appended at the glyph position and then transformed
							// from the point count recorded before it, so earlier glyphs are not
							// transformed again.
							parsingPath.DisposeStub(glyphMatrix.TX, glyphMatrix.TY);
							pointsCount = parsingPath.PointsCount;
							parsingPath.OpenStream(state.ReplaceCommand[glyphIndex].VectorGlyph.CheckConnection[pathIndex]);
							parsingPath.SearchTreeNode(glyphMatrix, pointsCount);
							parsingPath.CloneActivator();
							pathIndex++;
						}
					}

					glyphIndex++;
				}

				parsingPath.UpdatePartition();
				// A clip built by earlier Clip-mode text is applied, then cleared, before text in
				// any other mode draws.
				if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
				{
					if (state.OrderGroup != null)
					{
						ClipPath(state.OrderGroup, state, PdfFillMode.NonZero, false);
						state.OrderGroup = null;
					}
				}

				switch (state.TextRenderingMode)
				{
					case PdfTextRenderingMode.Fill : 
						FillPath(parsingPath, state, PdfFillMode.NonZero, true);

						break;
					case PdfTextRenderingMode.Stroke : 
						StrokePath(parsingPath, state, true);

						break;
					case PdfTextRenderingMode.FillStroke : 
						FillPath(parsingPath, state, PdfFillMode.NonZero, true);
						StrokePath(parsingPath, state, true);

						break;
					case PdfTextRenderingMode.FillClip : 
						FillPath(parsingPath, state, PdfFillMode.NonZero, true);
						ClipPath(parsingPath, state, PdfFillMode.NonZero, true);

						break;
					case PdfTextRenderingMode.StrokeClip : 
						StrokePath(parsingPath, state, true);
						ClipPath(parsingPath, state, PdfFillMode.NonZero, true);

						break;
					case PdfTextRenderingMode.FillStrokeClip : 
						FillPath(parsingPath, state, PdfFillMode.NonZero, true);
						StrokePath(parsingPath, state, true);
						ClipPath(parsingPath, state, PdfFillMode.NonZero, true);

						break;
					// Clip mode draws nothing. It adds the outlines to the pending clip in
					// OrderGroup, creating the clip on first use, and a later non-Clip text draw
					// applies it.
					case PdfTextRenderingMode.Clip : 
						if (state.OrderGroup != null)
						{
							state.OrderGroup.OpenStream(parsingPath);
						}
						else
						{
							state.OrderGroup = new ExtensibleGraphicPath((GraphicPath)parsingPath);
						}

						break;

				}
			}
		}

		/// <summary>
		/// Draws each glyph whose stream ExtractDialog returns as a form XObject, built from the
		/// glyph's stream with the font matrix and a square bounding box. Glyphs without a stream
		/// are skipped.
		/// </summary>
		void DrawType3Text(PdfRenderingGraphicsState state)
		{
			PdfMatrix glyphMatrix = null;
			DeploymentSet type3Font = state.Increase.JoinTemplate.SearchTreeNode as DeploymentSet;
			// A font dictionary without Resources gets the page's Resources written into it, and
			// each glyph form reuses them.
			if (state.FontDictionary[MivaFen.Core.PdfNames.Resources] == null)
			{
				state.FontDictionary[MivaFen.Core.PdfNames.Resources] = page.CosDictionary[MivaFen.Core.PdfNames.Resources];
			}

			PdfRenderingGraphicsState textState = new PdfRenderingGraphicsState(state);
			// Glyphs are drawn from a copy of the state whose stroke colour is the fill colour.
			textState.StrokeColor = state.FillColor;
			textState.StrokeColorSpace = state.FillColorSpace;
			double[] glyphMetrics = new double[3];
			int index = 0;
			while (index < textState.ReplaceCommand.Count)
			{
				glyphMatrix = new PdfMatrix(textState.DisconnectServer);
				glyphMatrix.TX = textState.ReplaceCommand[index].X;
				glyphMatrix.TY = textState.ReplaceCommand[index].Y;
				// The glyph CTM is rebuilt for each glyph from the state CTM and the glyph matrix,
				// so positions do not add up across glyphs.
				textState.CTM.UpdateFrom(state.CTM);
				textState.CTM.Multiply(glyphMatrix);
				PdfMatrix fontMatrix = type3Font.UnregisterToolbar;
				PdfStream glyphStream = type3Font.ExtractDialog(textState.ReplaceCommand[index].GlyphIndex);
				if (glyphStream != null)
				{
					textState.Increase.FreeMenuItem(textState.ReplaceCommand[index].GlyphIndex, glyphMetrics);
					// A third metric of 0 is replaced by 10, which gives a bounding box of
					// -100,-100,100,100.
					if (glyphMetrics[2] == 0)
					{
						glyphMetrics[2] = 10;
					}

					glyphStream.Position = 0;
					byte[] data = new byte[glyphStream.Length];
					glyphStream.Read(data, 0, data.Length);
					// The glyph bytes are read from position 0 into a new stream, so the form does
					// not share the font's stream.
					PdfCosStream glyphFormStream = new PdfCosStream();
					glyphFormStream.Stream = data;
					PdfCosArray bbox = new PdfCosArray();
					bbox.Add(new PdfCosNumber(-glyphMetrics[2] * 10));
					bbox.Add(new PdfCosNumber(-glyphMetrics[2] * 10));
					bbox.Add(new PdfCosNumber(glyphMetrics[2] * 10));
					bbox.Add(new PdfCosNumber(glyphMetrics[2] * 10));
					glyphFormStream[MivaFen.Core.PdfNames.BBox] = bbox;
					PdfCosArray matrixArray = new PdfCosArray();
					matrixArray.Add(new PdfCosNumber(fontMatrix.M11));
					matrixArray.Add(new PdfCosNumber(fontMatrix.M12));
					matrixArray.Add(new PdfCosNumber(fontMatrix.M21));
					matrixArray.Add(new PdfCosNumber(fontMatrix.M22));
					matrixArray.Add(new PdfCosNumber(fontMatrix.TX));
					matrixArray.Add(new PdfCosNumber(fontMatrix.TY));
					glyphFormStream[PdfNames.Matrix] = matrixArray;
					glyphFormStream[MivaFen.Core.PdfNames.Resources] = textState.FontDictionary[MivaFen.Core.PdfNames.Resources];
					DrawFormXObject(glyphFormStream, textState, true);
				}

				index++;
			}
		}

		/// <summary>
		/// The group gets both the bbox and a copy of it passed through DeployResource with
		/// pageMatrix; copying keeps any change DeployResource makes away from the caller's array.
		/// </summary>
		void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			double[] deviceBbox = new double[bbox.Length];
			Array.Copy(bbox, deviceBbox, bbox.Length);
			ToolbarEditor.DeployResource(pageMatrix, deviceBbox);
			renderTarget.IncreaseDockingPane(bbox, deviceBbox, state, group);
		}

		/// <summary>
		/// Closes the group that BeginTransparencyGroup opened for the same form.
		/// </summary>
		void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			renderTarget.RebuildMemory(state, group);
		}
	}
}
