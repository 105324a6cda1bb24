/*
 * Renders one PDF page, or a single annotation, by running content-stream parsers and passing
 * every drawing event they raise to an AspectLoader output renderer. CleanEditor (for a page) or
 * FindVector (for an annotation) first builds pageMatrix. It then calls RenderPageContent or
 * LoadAssembly, which set up image decoding, font substitution and the error policy before parsing
 * starts. Each parser that parses content is wired to this object's handlers through
 * AttachHandlers. Form XObjects, tiling patterns, soft masks and glyph programs are drawn by
 * nested parsers that share the work buffer, caches and layer settings. TestPath cancels a render
 * by stopping the parsers listed in contentParsers, and errors are either recorded or rethrown
 * according to PdfRenderingErrorHandling.
 */
using System;
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Forms;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// One instance holds the state of one render for one page index; the entry methods reassign
	/// most fields from the settings they receive.
	/// </summary>
	internal class TreeNodeTree
	{
		/// <summary>
		/// Scratch path that OnShowText rebuilds for each text show and that form and pattern
		/// parsers also receive; because it is reused, Clip-mode text copies it rather than keeping
		/// a reference.
		/// </summary>
		private ExtensibleGraphicPath parsingPath;
		private bool useThreadSafeRendering;
		private int renderThreadCount;
		private byte[] workBuffer;
		/// <summary>
		/// When true, OnDrawForm and OnApplySoftMask skip their DomainContext.DisposeAssistant
		/// bounding-box calls, and OnApplySoftMask swaps the CTM instead.
		/// </summary>
		private bool nextGenEngine;
		private PdfPage page;
		private int pageIndex;
		private List<PdfRenderingError> renderingErrors;
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Built by CleanEditor or FindVector; later passed to tiling-pattern painting, soft-mask
		/// bounding boxes and transparency-group bounding boxes, so those entry methods must run
		/// before any parsing.
		/// </summary>
		private PdfMatrix pageMatrix;
		private AspectLoader outputRenderer;
		/// <summary>
		/// Parsers that are parsing right now: each one is added just before ParseContent and
		/// removed after it, so that TestPath can stop them.
		/// </summary>
		private List<MethodCollection> contentParsers;
		private PdfImageDecoderContext imageDecoderContext;
		private PdfFontSubstitution fontSubstitution;
		private Dictionary<long, object> globalCache;
		private PdfLayerRenderTarget layerRenderTarget;
		private PdfCosDictionary clonePage;
		/// <summary>
		/// Only TestPath sets this flag and nothing clears it, so once an instance is cancelled it
		/// stays cancelled.
		/// </summary>
		private bool cancelled;

		internal TreeNodeTree(PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> renderingErrors)
		{
			this.page = page;
			contentParsers = new List<MethodCollection>();
			cancelled = false;
			nextGenEngine = false;
			this.pageIndex = pageIndex;
			this.renderingErrors = renderingErrors;
			// A work buffer supplied through the settings' internal context is reused; otherwise a
			// new 1,048,576-byte (1024 * 1024) buffer is allocated for this instance.
			if(settings.InternalContext.RenderListWorkbuffer != null)
				workBuffer = settings.InternalContext.RenderListWorkbuffer;
			else
				workBuffer = new byte[1024 * 1024];
			// A parsing path supplied through the internal context is reused after ExitDomain is
			// called on it; otherwise this instance creates its own path.
			if(settings.InternalContext.ParsingGraphicPath != null)
			{
				parsingPath = settings.InternalContext.ParsingGraphicPath;
				parsingPath.ExitDomain();
			}
			else
				parsingPath = new ExtensibleGraphicPath();
		}

		/// <summary>
		/// Returns the page index passed to the constructor, unchanged.
		/// </summary>
		internal int CleanOptions
		{
			get{return pageIndex;}
		}

		/// <summary>
		/// Page entry point: it builds pageMatrix from the crop box and the rotation, may switch to
		/// the tile renderer's matrix, and then renders the page content. renderWidth and
		/// renderHeight are only passed through to RenderPageContent.
		/// </summary>
		internal void CleanEditor(PdfTileRenderer tileRenderer, AspectLoader renderer, double renderWidth, double renderHeight, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			PdfStandardRectangle pageCropBox = page.CropBox;
			// The media box is used when the page has no crop box, and RenderPageContent applies
			// the same fallback.
			if(pageCropBox == null)
				pageCropBox = page.MediaBox;

			BoundingBox region = new BoundingBox(pageCropBox.LLX, pageCropBox.LLY, pageCropBox.URX, pageCropBox.URY);
			// From here on the method works with the rectangle rebuilt from the BoundingBox
			// corners, not with the page's own CropBox object.
			pageCropBox  = new PdfStandardRectangle(region.X1, region.Y1, region.X2, region.Y2);

			pageMatrix = new PdfMatrix();

			double scaleX = 1;
			double scaleY = 1;
			// The page matrix is composed of a translation by the crop box's lower-left x and
			// upper y, a vertical flip with unit scale, and the page rotation.
			pageMatrix.Translate(-pageCropBox.LLX, -pageCropBox.URY);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

			// The presence of either of these two option keys turns on nextGenEngine here;
			// RenderPageContent later sets the flag again from the first key alone.
			if(options.ContainsKey(SolutionLayout.ReplaceView(3650)) || options.ContainsKey(SolutionLayout.ReplaceView(30406)))
			{
				this.nextGenEngine = true;
				if(settings.RenderingSurface != null)
				{
					// The rendering surface bounds are reset to start at (0, 0) while keeping
					// their current width and height.
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}
				// When a tile renderer is present, its rendering matrix for the crop box and
				// rotation replaces the matrix built above.
				if(tileRenderer != null)
					pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(pageCropBox.LLX, pageCropBox.LLY, pageCropBox.URX, pageCropBox.URY, page.Rotation);
			}

			// If TestPath already ran, nothing is rendered and outputRenderer is not assigned.
			if(!cancelled)
			{
				outputRenderer = renderer;
				RenderPageContent(renderer, renderWidth, renderHeight, settings, options);
			}
		}

		/// <summary>
		/// Annotation entry point: it sizes pageMatrix to the annotation's own Rect rather than to
		/// the page, then draws through LoadAssembly. If Rect is not an array, nothing is drawn at
		/// all.
		/// </summary>
		internal void FindVector(PdfAnnotation annotation, AspectLoader renderer, double renderWidth, double renderHeight, PdfRendererSettings settings, Dictionary<string, string> options, int checkState)
		{
			outputRenderer = renderer;
			PdfCosArray annotBBox = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if(annotBBox != null)
			{
				double cropBoxHeight = 0;
				// The height is taken only when Rect has at least four entries; for example, Rect
				// [50 100 150 130] gives |130 - 100| = 30, and a shorter array leaves the height
				// at 0.
				if(annotBBox.Length > 3)
				{
					cropBoxHeight = System.Math.Abs(annotBBox.GetElementAsNumber(3) - annotBBox.GetElementAsNumber(1));
				}

				pageMatrix = new PdfMatrix();
				double scaleX = 1;
				double scaleY = 1;

				// The translation is by the annotation height instead of the crop box, so the
				// appearance is placed relative to its own rectangle.
				pageMatrix.Translate(0, -cropBoxHeight);
				pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

				if(options.ContainsKey(SolutionLayout.ReplaceView(3650)) || options.ContainsKey(SolutionLayout.ReplaceView(30406)))
				{
					this.nextGenEngine = true;
					if(settings.RenderingSurface != null)
					{
						settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}
				// checkState passes through unchanged and selects the check-box appearance state
				// in RenderAnnotationAppearance.
				LoadAssembly(annotation, renderer, renderWidth, renderHeight, settings, options, checkState);
			}
		}

		/// <summary>
		/// Cancels the render: the flag is checked between content streams and between annotations,
		/// and Stop is called on every parser that is parsing right now.
		/// </summary>
		internal void TestPath()
		{
			cancelled = true;
			for(int i = 0; i < contentParsers.Count; ++i)
				contentParsers[i].Stop();
		}

		/// <summary>
		/// Sets up the shared rendering context and parses the page content. It then draws the
		/// annotations, unless the internal context carries Data, and finally calls ClearDatabase
		/// on the renderer. All of this runs under the configured error policy.
		/// </summary>
		private void RenderPageContent(AspectLoader renderer, double renderWidth, double renderHeight, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			clonePage = settings.ClonePage;
			fontSubstitution = settings.FontSubstitution;
			globalCache = settings.GlobalCache;
			// The flag is recomputed from the first option key alone, replacing the value
			// CleanEditor set.
			nextGenEngine = options.ContainsKey(SolutionLayout.ReplaceView(3650));
			errorHandling = settings.ErrorHandling;

			PdfStandardRectangle pageCropBox = page.CropBox;
			if(pageCropBox == null)
				pageCropBox = page.MediaBox;

			// A new decoder context is built for each call, and each image-decoding flag is on
			// only when its option key is present.
			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(SolutionLayout.ReplaceView(30431));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(SolutionLayout.ReplaceView(3650));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(SolutionLayout.ReplaceView(30464));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(SolutionLayout.ReplaceView(30501));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(SolutionLayout.ReplaceView(30526));
			imageDecoderContext.Force32BitImages = options.ContainsKey(SolutionLayout.ReplaceView(30565));

			// Contents can be an array of streams or a single stream; each case is handled below.
			PdfCosArray pageContents = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
		
			PdfStream contents = null;
			if(pageContents != null)
			{
				// The streams in the array are joined into one buffer wrapped in q ... Q, so
				// graphics-state changes made by the page content cannot leak past it.
				contents = new PdfBlockStream();//"q\n"
				contents.WriteByte(113);
				contents.WriteByte(10);
				for(int i = 0; i < pageContents.Length; ++i)
				{
					// Cancellation is checked before each stream is appended; returning here skips
					// parsing and annotations completely.
					if(this.cancelled)
						return;

					PdfCosStream pageContentsStream = pageContents[i] as PdfCosStream;
					if(pageContentsStream != null)
					{
						pageContentsStream.DecodedStream.WriteTo(contents);
						// A space is written after each stream so that the last token of one
						// stream cannot run into the first token of the next.
						contents.WriteByte(32);
					}
				}

				// Bytes 81 and 10 write Q and a newline, which closes the q written at the start.
				contents.WriteByte(81);
				contents.WriteByte(10);

				PdfPageRenderer.UnregisterView(contents, pageCropBox);
			}
			else
			{
				// A single stream is used as it comes from DecodedStream, with a newline appended,
				// and is not wrapped in q ... Q.
				PdfCosStream pageContentsStream = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if(pageContentsStream != null)
				{
					contents = pageContentsStream.DecodedStream;
					contents.WriteByte(10);
					PdfPageRenderer.UnregisterView(contents, pageCropBox);
				}
			}

			if(this.cancelled)
				return;

			// Thread-safe rendering is on for a viewer context, when a render thread count is set,
			// or when the renderer is a DatabaseToken. A thread count of 0 is treated as 1.
			this.useThreadSafeRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is DatabaseToken;
			this.renderThreadCount = settings.RenderThreadCount;
			if(this.renderThreadCount == 0)
				this.renderThreadCount = 1;
			try
			{
				// This parser uses the RenderingGraphicPath from the internal context; form and
				// pattern parsers use parsingPath instead.
				MethodCollection mgr = new MethodCollection(globalCache, pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.ClonePage, this.useThreadSafeRendering, this.renderThreadCount);
				if(contents != null)
				{
					// The writes above left the stream position at the end, so it is rewound
					// before parsing.
					contents.Position = 0;
					mgr.containerSet = fontSubstitution;
					mgr.ListFile = imageDecoderContext;
					mgr.Context = page;
					mgr.LoadCommand = errorHandling;
					// The parser is listed before its handlers are attached and parsing starts, so
					// TestPath can stop it in the middle of the content, and it is detached and
					// removed afterwards.
					contentParsers.Add(mgr);
					AttachHandlers(mgr);
					mgr.ParseContent(contents, true, true, new HashSet<PdfCosDictionary>());
					DetachHandlers(mgr);
					bool res = contentParsers.Remove(mgr);
				}

				bool textEnabled = settings.RenderText;
				bool renderImages = settings.RenderImages;
				bool renderGraphics = settings.RenderGraphics;

				// Text, image and graphics rendering are all forced on while annotations are
				// drawn, so the page-level switches do not hide parts of an appearance. The saved
				// values are restored once the annotation loop finishes.
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics  = true;
				// Annotations are drawn only when the internal context has no Data.
				if(settings.InternalContext.Data == null)
				{
					for(int i = 0; i < page.Annotations.Count; ++i)
					{
						if(this.cancelled)
							return;

						bool shouldRender = true;

						// If an annotation has an OC dictionary, the page parser's ClearDrive
						// decides whether it is drawn for the current layer target.
						PdfCosDictionary optionalContentGroups = page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if(optionalContentGroups != null)
							shouldRender = mgr.ClearDrive(optionalContentGroups, settings.LayerRenderTarget);

						if(shouldRender)
						{
							// Widgets are skipped when they are hidden or when form-field
							// rendering is off. Other annotations are skipped when annotation
							// rendering is off or when they carry the Hidden or Invisible flag.
							if(page.Annotations[i].Type == PdfAnnotationType.Widget)
							{
								if((page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden)
									continue;

								if(!settings.RenderFormFields)
									continue;
							}
							else
							{
								if(!settings.RenderAnnotations)
									continue;

								if(page.Annotations[i].Hidden || page.Annotations[i].Invisible)
									continue;
							}

							// -1 tells RenderAnnotationAppearance to use the widget's own checked
							// state and to place the appearance at the annotation's position on
							// the page.
							RenderAnnotationAppearance(page.Annotations[i], -1);
						}
					}
				
					settings.RenderText = textEnabled;
					settings.RenderImages = renderImages;
					settings.RenderGraphics = renderGraphics;
				}

				renderer.ClearDatabase();
			}
			catch(PdfInvalidPageContentException)
			{
				// PdfInvalidPageContentException is rethrown under either throwing policy.
				// PdfInvalidDataException is rethrown only under ThrowExceptionForAnyErrors and is
				// otherwise dropped without being recorded.
				if(settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionOnlyForInvalidPageContentErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch(PdfInvalidDataException)
			{
				if(settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch(Exception exc)
			{
				// Under every policy except ThrowExceptionForAnyErrors, other exceptions become a
				// GenericError entry for this page in the shared renderingErrors list, and
				// rendering stops without an exception.
				if(settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, exc.Message);
				renderingErrors.Add(renderingError);
			}
		}

		/// <summary>
		/// Renders one annotation with the same context setup and error policy as
		/// RenderPageContent, but without any page content. checkState chooses the check-box state:
		/// -1 means the widget's own state, 1 means checked, and any other value means unchecked.
		/// </summary>
		internal void LoadAssembly(PdfAnnotation annotation, AspectLoader renderer, double renderWidth, double renderHeight, PdfRendererSettings settings, Dictionary<string, string> options, int checkState)
		{
			layerRenderTarget = settings.LayerRenderTarget;
			clonePage = settings.ClonePage;
			fontSubstitution = settings.FontSubstitution;
			globalCache = settings.GlobalCache;
			nextGenEngine = options.ContainsKey(SolutionLayout.ReplaceView(3650));
			errorHandling = settings.ErrorHandling;

			imageDecoderContext = new PdfImageDecoderContext();
			imageDecoderContext.DecodeForRendering = options.ContainsKey(SolutionLayout.ReplaceView(30431));
			imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(SolutionLayout.ReplaceView(3650));
			imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(SolutionLayout.ReplaceView(30464));
			imageDecoderContext.DecodeToBgra = options.ContainsKey(SolutionLayout.ReplaceView(30501));
			imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(SolutionLayout.ReplaceView(30526));
			imageDecoderContext.Force32BitImages = options.ContainsKey(SolutionLayout.ReplaceView(30565));

			// Cancellation is checked only once, after the decoder setup and before drawing.
			if(this.cancelled)
				return;

			this.useThreadSafeRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is DatabaseToken;
			this.renderThreadCount = settings.RenderThreadCount;
			if(this.renderThreadCount == 0)
				this.renderThreadCount = 1;
			try
			{
				new MethodCollection(globalCache, this.pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.ClonePage, this.useThreadSafeRendering, this.renderThreadCount);

				// The appearance is drawn through OnDrawForm, which builds its own parsers and
				// attaches handlers to them.
				RenderAnnotationAppearance(annotation, checkState);

				renderer.ClearDatabase();
			}
			catch(PdfInvalidPageContentException)
			{
				if(settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionOnlyForInvalidPageContentErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch(PdfInvalidDataException)
			{
				if(settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch(Exception exc)
			{
				if(settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, exc.Message);
				renderingErrors.Add(renderingError);
			}
		}

		/// <summary>
		/// Picks the annotation's normal appearance stream, generating one if needed, then maps the
		/// stream's BBox onto the annotation Rect and draws it as a form.
		/// </summary>
		private void RenderAnnotationAppearance(PdfAnnotation annotation, int checkState)
		{
			PdfCosStream appearance = null;
			PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
			if(checkWidget != null)
			{
				// With checkState -1 the widget's Checked property chooses the appearance;
				// otherwise only a value of 1 chooses the checked appearance.
				PdfAnnotationAppearance normalAppearance = (checkState == -1 ? checkWidget.Checked : checkState == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
				if(normalAppearance != null)
					appearance = normalAppearance.CosDictionary as PdfCosStream;
			}
			else
			{
				if(annotation.NormalAppearance != null)
					appearance = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}

			// An appearance is generated only for annotations that are not check widgets and whose
			// visual rectangle has positive width and height. CreateAppearance changes the
			// annotation itself.
			if(appearance == null && checkWidget == null)
			{
				if(annotation.VisualRectangle != null)
				{
					PdfVisualRectangle visualRect = annotation.VisualRectangle;
					if(visualRect.Width > 0 && visualRect.Height > 0)
					{
						annotation.CreateAppearance(true);
						if(annotation.NormalAppearance != null)
							appearance = annotation.NormalAppearance.CosDictionary as PdfCosStream;
					}
				}
			}

			if(appearance != null)
			{
				PdfCosArray annotBBox = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if(annotBBox != null)
				{
					double annotLLX, annotLLY, annotURX, annotURY;
					// Rect corners are normalised, so the width and height below are never
					// negative.
					GetBoundingBoxPoints(annotBBox, out annotLLX, out annotLLY, out annotURX, out annotURY);

					double annotWidth = annotURX - annotLLX;
					double annotHeight = annotURY - annotLLY;

					PdfCosArray resourcesBBox = appearance[PdfNames.BBox] as PdfCosArray;
					// Nothing is drawn when the Rect has zero width or height, when either side is
					// 65535 or more, or when the appearance has no BBox.
					if(resourcesBBox != null && annotWidth != 0 && annotHeight != 0 && annotWidth < UInt16.MaxValue && annotHeight < UInt16.MaxValue)
					{
						double[] apBBox  = new double[4]; 
						GetBoundingBoxPoints(resourcesBBox, out apBBox[0], out apBBox[1], out apBBox[2], out apBBox[3]);

						PdfCosArray appearanceMatrix = appearance[PdfNames.Matrix] as PdfCosArray;

						// The appearance Matrix, or an identity matrix when there is none, is
						// passed to DomainContext.DisposeAssistant with the BBox, and the scale
						// below is derived from apBBox as it stands after that call.
						DomainContext.DisposeAssistant(appearanceMatrix != null ? DomainContext.SplitAddin(appearanceMatrix) : new PdfMatrix(), apBBox);

						// The scale maps the BBox span onto the Rect span and becomes 0 for a
						// degenerate BBox. For example, Rect [100 200 300 250] with BBox [0 0 100
						// 25] gives scaleX = 200/100 = 2 and scaleY = 50/25 = 2.
						double scaleX = apBBox[2] == apBBox[0] ? 0 : annotWidth / (apBBox[2] - apBBox[0]);
						double scaleY = apBBox[3] == apBBox[1] ? 0 : annotHeight / (apBBox[3] - apBBox[1]);
						double x = -(apBBox[0] * scaleX);
						double y = -(apBBox[1] * scaleY);

						// For page rendering the offset also moves the appearance to the Rect
						// corner; in the example above, x = 100 - 0*2 = 100 and y = 200. Otherwise
						// only the BBox origin is cancelled, because FindVector's matrix is
						// already relative to the annotation.
						if(checkState == -1)
						{
							x = annotLLX - apBBox[0] * scaleX;
							y = annotLLY - apBBox[1] * scaleY;
						}

						PdfRenderingGraphicsState gState = new PdfRenderingGraphicsState();
						gState.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, x, y);

						// A fresh visited set is used, because the appearance is the root of its
						// own form tree.
						OnDrawForm(appearance, gState, false, new HashSet<PdfCosDictionary>());
					}
				}
			}
		}

		/// <summary>
		/// Reads the first four numbers of a rectangle array and swaps them where needed so that ll
		/// is at most ur on each axis; for example, [300 250 100 200] yields 100, 200, 300, 250.
		/// </summary>
		private void GetBoundingBoxPoints(PdfCosArray rectangle, out double llx, out double lly, out double urx, out double ury)
		{
			llx = rectangle.GetElementAsNumber(0);
			lly = rectangle.GetElementAsNumber(1);
			urx = rectangle.GetElementAsNumber(2);
			ury = rectangle.GetElementAsNumber(3);

			if(urx < llx)
			{
				double temp = urx;
				urx = llx;
				llx = temp;
			}

			if(ury < lly)
			{
				double temp = ury;
				ury = lly;
				lly = temp;
			}
		}

		/// <summary>
		/// Subscribes every parser event to the matching handler on this instance. Each parser that
		/// is attached must be detached after it parses, as the callers here do.
		/// </summary>
		private void AttachHandlers(MethodCollection sender)
		{
			//PDF content operators:
			sender.currentHandler += new IconResolver(OnSaveGraphicsState);
			sender.timerList += new DatabaseOptions(OnRestoreGraphicsState);
			sender.nodeList += new ActivityQueue(OnUpdateGraphicsState);
			sender.valuesEnabled += new ControlList(OnStrokePath);
			sender.namesToken += new ConditionInvoker(OnFillPath);
			sender.containerPosition += new Directory(OnFillStrokePath);
			sender.lineMap += new DirectorySite(OnClipPath);
			sender.fontList += new DockingPaneInfo(OnPaintShading);
			sender.variableLength += new ProcessEventArgs(OnApplySoftMask);
			sender.nextKeywords += new ComponentStack(OnDrawImage);
			sender.nextId += new ComponentStack(OnDrawImageMask);
			sender.firstFont += new ComponentTable(OnDrawForm);
			sender.uriHeader += new ReferenceEventArgs(OnSetPattern);
			sender.lastVersion += new ConditionStream(OnShowText);
		}

		/// <summary>
		/// Removal works with new delegate instances because C# delegate removal matches on target
		/// and method, not on the instance.
		/// </summary>
		private void DetachHandlers(MethodCollection parser)
		{
			parser.currentHandler -= new IconResolver(OnSaveGraphicsState);
			parser.timerList -= new DatabaseOptions(OnRestoreGraphicsState);
			parser.nodeList -= new ActivityQueue(OnUpdateGraphicsState);
			parser.valuesEnabled -= new ControlList(OnStrokePath);
			parser.namesToken -= new ConditionInvoker(OnFillPath);
			parser.containerPosition -= new Directory(OnFillStrokePath);
			parser.lineMap -= new DirectorySite(OnClipPath);
			parser.fontList -= new DockingPaneInfo(OnPaintShading);
			parser.variableLength -= new ProcessEventArgs(OnApplySoftMask);
			parser.nextKeywords -= new ComponentStack(OnDrawImage);
			parser.nextId -= new ComponentStack(OnDrawImageMask);
			parser.firstFont -= new ComponentTable(OnDrawForm);
			parser.uriHeader -= new ReferenceEventArgs(OnSetPattern);
			parser.lastVersion -= new ConditionStream(OnShowText);
		}

		/// <summary>
		/// These three handlers pass the save, restore and update events straight to the output
		/// renderer; ShowDisk and DeleteView are the same save and restore pair that the pattern
		/// branches below use for bracketing.
		/// </summary>
		private void OnSaveGraphicsState(PdfRenderingGraphicsState state)
		{
			outputRenderer.ShowDisk(state);
		}

		private void OnRestoreGraphicsState(PdfRenderingGraphicsState state)
		{
			outputRenderer.DeleteView(state);
		}

		private void OnUpdateGraphicsState(PdfRenderingGraphicsState state)
		{
			outputRenderer.UncheckPartition(state);
		}

		/// <summary>
		/// Nothing is stroked when the state has no stroke colour space. A Pattern colour space
		/// with no pattern set falls back to a plain stroke.
		/// </summary>
		private void OnStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
		{
			if(state.StrokeColorSpace != null)
			{
				if(state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if(state.StrokePattern != null)
					{
						if(state.StrokePattern.Shading != null)
						{
							// Pattern strokes are bracketed by a save and restore, and ClipDepth
							// is lowered by one before the restore. Shading patterns go to
							// ExitDomain, while tiling patterns go to CleanOptions with
							// pageMatrix.
							outputRenderer.ShowDisk(state);
							outputRenderer.SelectComponent(path, state);

							outputRenderer.ExitDomain(state.StrokePattern.Shading, state, false, true);
									
							state.ClipDepth = state.ClipDepth - 1;
							outputRenderer.DeleteView(state);
						}
						else
						{
							outputRenderer.ShowDisk(state);
							outputRenderer.SelectComponent(path, state);

							outputRenderer.CleanOptions(path, state, pageMatrix, true);

							state.ClipDepth = state.ClipDepth - 1;
							outputRenderer.DeleteView(state);
						}

						return;
					}
				}

				// The plain stroke path for every non-pattern colour space.
				outputRenderer.UnregisterView(path, state, isText);
			}
		}

		/// <summary>
		/// Follows the same structure as OnStrokePath, but uses the fill colour space and fill
		/// pattern and passes fillMode and isText through.
		/// </summary>
		private void OnFillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			if(state.FillColorSpace != null)
			{
				if(state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					if(state.FillPattern != null)
					{
						if(state.FillPattern.Shading != null)
						{
							outputRenderer.ShowDisk(state);
							outputRenderer.BatchBuildTemplate(path, state, fillMode, isText);

							outputRenderer.ExitDomain(state.FillPattern.Shading, state, isText, false);

							state.ClipDepth = state.ClipDepth - 1;
							outputRenderer.DeleteView(state);
						}
						else
						{
							outputRenderer.ShowDisk(state);
							outputRenderer.BatchBuildTemplate(path, state, fillMode, isText);

							outputRenderer.CleanOptions(path, state, pageMatrix, isText);

							state.ClipDepth = state.ClipDepth - 1;
							outputRenderer.DeleteView(state);
						}

						return;
					}
				}

				outputRenderer.ConnectRegistry(path, state, fillMode, isText);
			}
		}

		private void OnFillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			OnFillPath(path, state, fillMode, isText);

			// When LineWidth is 0, MiterLimit is zeroed just for the stroke and then restored, so
			// the fill above and any later use see the original value.
			double savedMiterLimit = state.MiterLimit;
			if(state.LineWidth == 0)
				state.MiterLimit = 0;

			OnStrokePath(path, state, isText);

			if(state.LineWidth == 0)
				state.MiterLimit = savedMiterLimit;
		}

		/// <summary>
		/// ShowDisk is called on the path before it is handed to BatchBuildTemplate, the same call
		/// the pattern fill branch uses.
		/// </summary>
		private void OnClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			path.ShowDisk();
			outputRenderer.BatchBuildTemplate(path, state, fillMode, isText);
		}

		private void OnPaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			outputRenderer.ExitDomain(shading, state, true, false);
		}

		private void OnDrawImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			outputRenderer.PublishBookmark(image, state);
		}

		private void OnDrawImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
			outputRenderer.ViewTreeNode(image, state);
		}

		/// <summary>
		/// Draws a form stream under state. Its Matrix is concatenated onto the CTM, the form is
		/// clipped to its BBox, it is optionally wrapped in a transparency group, and its content
		/// is parsed with a nested parser.
		/// </summary>
		private void OnDrawForm(PdfCosStream formStream, PdfRenderingGraphicsState state, bool isGlyphProgram, HashSet<PdfCosDictionary> visitedForms)
		{
			// visitedForms holds the chain of forms currently being drawn and is passed to the
			// nested parser, so a form that invokes itself directly or indirectly stops here.
			if(visitedForms.Contains(formStream))//To avoid recursion
				return;

			visitedForms.Add(formStream);

			// The CTM is copied so that multiplying by the form Matrix does not change the
			// caller's state.
			PdfMatrix newCTM = new PdfMatrix(state.CTM);
			PdfFormXObject form = new PdfFormXObject(formStream);

			PdfMatrix transform = form.Matrix;
			if(transform != null)
				newCTM.Multiply(transform, false);

			// The nested content runs on a copy of the state, so changes made inside the form do
			// not reach the caller.
			PdfRenderingGraphicsState xObjectGState = new PdfRenderingGraphicsState(state);
			xObjectGState.ExitDialog = true;
			xObjectGState.CTM = newCTM;
			xObjectGState.FreeNetwork = SolutionLayout.ReplaceView(30598);

			PdfCosArray formBBox = formStream[PdfNames.BBox] as PdfCosArray;

			if(formBBox != null)
			{
				double[] bbox = XmlFileSerializer.ReplaceView(formBBox);
				// A BBox of exactly (32768, 32768, -32768, -32768) makes the method return without
				// drawing the form.
				if(bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
					return;
				if(bbox.Length >= 4)
				{
					// The BBox becomes a path that is clipped below, after the save, so the clip
					// ends at the matching restore.
					ExtensibleGraphicPath boundingBox = new Assistant(bbox);

					// With a non-Normal blend mode or a soft mask, the BBox is passed to
					// DisposeAssistant with the new CTM, unless nextGenEngine is set.
					if(state.BlendMode != PdfBlendMode.Normal || state.CloneClient != null)
					{//BBox for xobjects with alpha should be calculated independently of clip and added into clip
						if(!nextGenEngine)
							DomainContext.DisposeAssistant(newCTM, bbox);
					}

					PdfTransparencyGroup group = form.TransparencyGroup as PdfTransparencyGroup;
					if(group != null)
					{
						//The CTM applies to the coordinate system within the transparency group. However, the initial coordinate system within the group (that is, the CTM at the beginning of the group) maps the unit square in the group's coordinate system to the bounding box of the transparency group, as determined by its BBox entry.     (3.2.3 Local States - Page 84 - PDF Reference 1.7)
						if(state.BlendMode == PdfBlendMode.Normal && !nextGenEngine)
							DomainContext.DisposeAssistant(newCTM, bbox);

						// The group is opened before the save and closed after the restore, so it
						// encloses the clip and the whole form content.
						BeginTransparencyGroup(bbox, xObjectGState, group);
					}

					OnSaveGraphicsState(xObjectGState);
					newCTM = xObjectGState.CTM;

					OnClipPath(boundingBox, xObjectGState, PdfFillMode.Winding, false);

					//Reference: PDF Specification 1.7. 
					//The operations that constitute the form are represented by a content stream 
					//associated with this dictionary.
					MethodCollection collection = new MethodCollection(xObjectGState, globalCache, pageIndex, renderingErrors, workBuffer, parsingPath, layerRenderTarget, clonePage, this.useThreadSafeRendering, this.renderThreadCount);
					collection.LoadCommand = errorHandling;
					collection.containerSet = fontSubstitution;
					collection.Context = new PdfFormXObject(formStream);
					collection.ListFile = imageDecoderContext;

					// The nested parser is listed so that TestPath can stop it, and it is removed
					// once parsing and HandleEndParsing are done.
					contentParsers.Add(collection);

					AttachHandlers(collection);

					// Only PdfInvalidPageContentException is handled here, and it is rethrown
					// under either throwing policy. Any other exception leaves this method and
					// reaches the catch in RenderPageContent or LoadAssembly.
					try
					{
						collection.ParseContent(formStream.DecodedStream, true, false, visitedForms);
					}
					catch(PdfInvalidPageContentException)
					{
						if(this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionOnlyForInvalidPageContentErrors || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							throw;
					}

					collection.HandleEndParsing();

					DetachHandlers(collection);

					bool res = contentParsers.Remove(collection);

					// Restores the save made above, which also ends the BBox clip.
					OnRestoreGraphicsState(xObjectGState);

					// The group is closed with the caller's state, not with the form's state copy.
					if(group != null)
						EndTransparencyGroup(state, group);
				}
			}

			// The form leaves the visited set once it is finished, so the same form can still be
			// drawn again by sibling content; only cycles are blocked.
			bool res1 = visitedForms.Remove(formStream);
		}

		/// <summary>
		/// When the state has a soft mask, the mask form is drawn between CleanEditor and
		/// FindVector on the renderer. TestPath is called on the renderer in every case.
		/// </summary>
		private void OnApplySoftMask(PdfRenderingGraphicsState state)
		{
			if(state.CloneClient != null)
			{
				PdfCosArray gsBBoxPdfCosArray = state.CloneClient.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray;

				double[] gsBBoxArray = XmlFileSerializer.ReplaceView(gsBBoxPdfCosArray);

				PdfMatrix newCTM = new PdfMatrix(state.CTM);
				PdfMatrix gsCTM = state.CTM;

				if(state.CloneClient.Mask.Matrix != null)
				{
					newCTM.Multiply(state.CloneClient.Mask.Matrix, false);
				}

				// Without nextGenEngine, the mask BBox is passed through DisposeAssistant with the
				// mask CTM and then with pageMatrix. With nextGenEngine, the CTM is swapped
				// instead and restored right after CleanEditor.
				if(!nextGenEngine)
				{
					DomainContext.DisposeAssistant(newCTM, gsBBoxArray);
					DomainContext.DisposeAssistant(pageMatrix, gsBBoxArray);
				}
				else
					state.CTM = newCTM;

				outputRenderer.CleanEditor(gsBBoxArray, state);

				state.CTM = gsCTM;
				
				// The mask content is drawn without a soft mask, with a Normal blend and full
				// alpha, so the mask is not masked or blended by the state it defines.
				PdfRenderingGraphicsState maskState = new PdfRenderingGraphicsState(state);

				maskState.CloneClient = null;
				maskState.BlendMode = PdfBlendMode.Normal;
				maskState.FillAlpha = 1.0;
				maskState.StrokeAlpha = 1.0;

				// The mask's TransparencyGroup is cleared while its form is drawn and put back
				// afterwards.
				PdfGroupXObject tmpGroup = state.CloneClient.Mask.TransparencyGroup;
				state.CloneClient.Mask.TransparencyGroup = null;

				OnDrawForm(state.CloneClient.Mask.CosDictionary as PdfCosStream, maskState, false, new HashSet<PdfCosDictionary>());

				state.CloneClient.Mask.TransparencyGroup = tmpGroup;

				outputRenderer.FindVector(state);
			}

			outputRenderer.TestPath(state);
		}

		/// <summary>
		/// BeginPattern and EndPattern bracket the parsing of a tiling pattern's cell content in
		/// OnSetPattern.
		/// </summary>
		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			outputRenderer.OpenDisk(pattern, state);
		}

		private void EndPattern(GraphicPattern pattern)
		{
			outputRenderer.DisableNetwork(pattern);
		}

		/// <summary>
		/// Builds a tiling pattern from its dictionary, renders its cell content into the renderer,
		/// and installs the pattern as the stroke or fill pattern of the state. For uncoloured
		/// patterns it also sets an opaque ARGB colour.
		/// </summary>
		private void OnSetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke, HashSet<PdfCosDictionary> visitedForms)
		{
			if((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)//Shading patterns are processed separately. So we need to process only tiling patterns here.
			{
				PdfTilingPattern pdfTilingPattern = null;
				// PaintType 1, or a missing PaintType, gives a coloured pattern; any other value
				// gives an uncoloured one.
				int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				if(paintType == 1)
					pdfTilingPattern = new PdfColoredTilingPattern(1, 1);
				else
					pdfTilingPattern = new PdfUncoloredTilingPattern(1, 1);

				pdfTilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

				GraphicPattern pattern = new GraphicPattern();
				// A missing XStep or YStep becomes 0, and a missing Matrix leaves the identity [1
				// 0 0 1 0 0].
				pattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
				pattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

				double[] matrix = new double[6] {1, 0, 0, 1, 0, 0};
				PdfCosArray patternMatrix = patternDictionary[PdfNames.Matrix] as PdfCosArray;
				if(patternMatrix != null)
				{
					matrix = XmlFileSerializer.ReplaceView(patternMatrix);
				}
				pattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

				// The cell is drawn in a fresh state whose CTM is only the pattern matrix,
				// independent of the current page state.
				PdfRenderingGraphicsState gs = new PdfRenderingGraphicsState();
				gs.CTM = new PdfMatrix(pattern.Matrix);

				PdfCosArray bBox = patternDictionary[PdfNames.BBox] as PdfCosArray;
				if(bBox != null)
				{
					double[] patternBBox = XmlFileSerializer.ReplaceView(bBox);
					// The cell is rendered only when the BBox has at least four entries. It uses
					// the AllContent layer target and shares the caller's visitedForms.
					if(patternBBox.Length >= 4)
					{
						pattern.Bbox = patternBBox;
						BeginPattern(pattern, gs);

						MethodCollection mgr = new MethodCollection(gs, globalCache, pageIndex, renderingErrors, workBuffer, parsingPath, PdfLayerRenderTarget.AllContent, clonePage, useThreadSafeRendering, renderThreadCount);
						mgr.Context = pdfTilingPattern.PatternContainer;
						mgr.ListFile = imageDecoderContext;
						mgr.LoadCommand = errorHandling;
						AttachHandlers(mgr);
						mgr.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true, visitedForms);
						DetachHandlers(mgr);
						EndPattern(pattern);
					}
				}

				double[] components;
				PdfPatternColorSpace patternColorSpace;
				// The pattern is installed on the stroke or fill side even when the BBox is
				// missing and no cell was rendered.
				if(isStroke)
				{
					components = state.StrokeColor;
					state.StrokePattern = pattern;
					patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					components = state.FillColor;
					state.FillPattern = pattern;
					patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
				}

				// For an uncoloured pattern the tint comes from the current colour components,
				// read in the base colour space named by the second element of the pattern colour
				// space array.
				if(paintType == 2)
				{//uncolored tiling pattern
					PdfColorSpace colorSpace = null;
					PdfCosArray csArray = patternColorSpace.CosObject as PdfCosArray; // colorSpace that is defined in 1 args of PdfCosArray (colorSpace PdfComponents)

					if(csArray != null && csArray.Length > 1 && csArray[1] is PdfCosName)
					{
						string baseName = (csArray[1] as PdfCosName).Value;
						// Only three base names are recognised, mapping to the RGB, CMYK or gray
						// instance; with any other name ArgbFill keeps its previous value.
						if(baseName == SolutionLayout.ReplaceView(3009))
							colorSpace = PdfRgbColorSpace.Instance;
						else if(baseName == SolutionLayout.ReplaceView(3030))
							colorSpace = PdfCmykColorSpace.Instance;
						else if(baseName == SolutionLayout.ReplaceView(3053))
							colorSpace = PdfGrayColorSpace.Instance;

						if(colorSpace!=null)
						{
							byte[] rgb = new byte[3];
							colorSpace.ConvertToRgb(components, 0, rgb, 0);
							// Opaque alpha is packed with the RGB bytes; for example, rgb (255,
							// 128, 0) gives 0xFF000000 + 0xFF0000 + 0x8000 + 0x00 = 0xFFFF8000.
							pattern.ArgbFill = (unchecked((int) 0xFF000000)) + (rgb[0] << 16) + (rgb[1] << 8)  + rgb[2];
						}
					}
				}
			}
		}

		/// <summary>
		/// Turns a text show into one combined glyph path in parsingPath and then fills, strokes
		/// and/or clips it according to the text rendering mode.
		/// </summary>
		private void OnShowText(PdfRenderingGraphicsState state)
		{
			// When this font comparison holds, the glyphs are drawn as glyph programs through
			// ShowType3Text and no outline path is built.
			if(state.PrintImage.SplitOptions.UncheckPartition.SelectPage == PartitionTree.dataList)
			{
				ShowType3Text(state);
			}
			else
			{
				PdfMatrix textCTM = null;
				this.parsingPath.SelectComponent();
				int pointCount = 0;
				for(int i = 0; i < state.ReduceNetwork.Count; ++i)
				{
					// Each glyph keeps the IncreasePane matrix with its translation replaced by
					// that glyph's X and Y position.
					textCTM = new PdfMatrix(state.IncreasePane);
					textCTM.TX = state.ReduceNetwork[i].X;
					textCTM.TY = state.ReduceNetwork[i].Y;

					if(state.ReduceNetwork[i].VectorGlyph != null)
					{
						for(int gcIndex = 0; gcIndex < state.ReduceNetwork[i].VectorGlyph.ReplaceView.Count; ++gcIndex)
						{//Reference: PDF Reference 1.7 - Text rendering mode - 5.2.5 - Page 402

							parsingPath.CleanOptions(textCTM.TX, textCTM.TY);
							// PointsCount is taken before the segment is appended, so
							// UncheckPartition receives textCTM and the index where this segment's
							// points begin.
							pointCount = this.parsingPath.PointsCount;
							this.parsingPath.QuoteDisk(state.ReduceNetwork[i].VectorGlyph.ReplaceView[gcIndex]);
							this.parsingPath.UncheckPartition(textCTM, pointCount);
							this.parsingPath.ShowDisk();
						}
					}
				}

				this.parsingPath.ViewTreeNode();

				// A clip gathered by earlier Clip-mode text is applied, and then cleared, before
				// any other mode paints, including Invisible.
				if(state.TextRenderingMode != PdfTextRenderingMode.Clip)
				{
					if(state.ChangeFunction != null)
					{
						OnClipPath(state.ChangeFunction, state, PdfFillMode.Winding, false);
						state.ChangeFunction = null;
					}
				}

				switch(state.TextRenderingMode)
				{
					case PdfTextRenderingMode.Fill:
						OnFillPath(parsingPath, state, PdfFillMode.Winding, true);
						break;

					case PdfTextRenderingMode.Stroke:
						OnStrokePath(parsingPath, state, true);
						break;

					case PdfTextRenderingMode.FillStroke:
						OnFillPath(parsingPath, state, PdfFillMode.Winding, true);
						OnStrokePath(parsingPath, state, true);
						break;

					case PdfTextRenderingMode.Invisible:
						break;

					case PdfTextRenderingMode.ClipFill:
						OnFillPath(parsingPath, state, PdfFillMode.Winding, true);
						OnClipPath(parsingPath, state, PdfFillMode.Winding, true);
						break;

					case PdfTextRenderingMode.ClipStroke:
						OnStrokePath(parsingPath, state, true);
						OnClipPath(parsingPath, state, PdfFillMode.Winding, true);
						break;

					case PdfTextRenderingMode.ClipFillStroke:
						OnFillPath(parsingPath, state, PdfFillMode.Winding, true);
						OnStrokePath(parsingPath, state, true);
						OnClipPath(parsingPath, state, PdfFillMode.Winding, true);
						break;

					// Clip mode only gathers: the glyph path is appended to the pending clip, or
					// copied into a new path because parsingPath is reused by the next text show.
					case PdfTextRenderingMode.Clip:
						if(state.ChangeFunction != null)
							state.ChangeFunction.QuoteDisk(parsingPath);
						else
							state.ChangeFunction = new ExtensibleGraphicPath(parsingPath);
						break;
				}
			}
		}

		/// <summary>
		/// Draws each glyph of the text as a form built from the font's glyph program, with the
		/// font's Matrix and Resources and a synthetic square BBox.
		/// </summary>
		private void ShowType3Text(PdfRenderingGraphicsState textState)
		{
			PdfMatrix textCTM = null;
			ClientContext type3Font = textState.PrintImage.SplitOptions.UncheckPartition as ClientContext;
			// If the font has no Resources, the page Resources are stored into the font dictionary
			// itself.
			if(textState.FontDictionary[PdfNames.Resources] == null)
				textState.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];

			// On a copy of the text state, the stroke colour is set to the fill colour, so
			// stroking operators inside glyph programs paint in the text fill colour.
			PdfRenderingGraphicsState state = new PdfRenderingGraphicsState(textState);
			state.StrokeColor = textState.FillColor;
			state.StrokeColorSpace = textState.FillColorSpace;

			double[] bBox = new double[3];
			for(int i = 0; i < state.ReduceNetwork.Count; ++i)
			{
				textCTM = new PdfMatrix(state.IncreasePane);
				textCTM.TX = state.ReduceNetwork[i].X;
				textCTM.TY = state.ReduceNetwork[i].Y;

				// The CTM is reset from the text state for each glyph before the glyph matrix is
				// multiplied in, so glyph offsets do not build up from one glyph to the next.
				state.CTM.UpdateFrom(textState.CTM);
				state.CTM.Multiply(textCTM);

				PdfMatrix matrix = type3Font.ClonePane;
				PdfStream glyphProgram = type3Font.AllocatePane(state.ReduceNetwork[i].GlyphIndex);

				if(glyphProgram != null)
				{
					bool res = state.PrintImage.FindDockingPane(state.ReduceNetwork[i].GlyphIndex, bBox);
					// FindDockingPane fills bBox, and its third value is used as the glyph width;
					// a width of 0 becomes 10.
					if(bBox[2] == 0)
						bBox[2] = 10;

					glyphProgram.Position = 0;

					// The glyph program bytes are copied into a new stream object, so the BBox,
					// Matrix and Resources can be attached without changing the font's own stream.
					byte[] cstemp = new byte[glyphProgram.Length];
					int bytestemp = glyphProgram.Read(cstemp, 0, cstemp.Length);

					PdfCosStream pdfCosStream = new PdfCosStream();
					pdfCosStream.Stream = cstemp;

					//BBox is specified in character space.
					//First value as Glyph width instead of 0
					//The bounding box width must not be zero.

					PdfCosArray bboxArr = new PdfCosArray();
					// The BBox is a square of ten times the width around the origin; for example,
					// a width of 10 gives [-100 -100 100 100].
					bboxArr.Add(new PdfCosNumber(-bBox[2] * 10));
					bboxArr.Add(new PdfCosNumber(-bBox[2] * 10));
					bboxArr.Add(new PdfCosNumber(bBox[2] * 10));
					bboxArr.Add(new PdfCosNumber(bBox[2] * 10));

					pdfCosStream[PdfNames.BBox] = bboxArr;

					PdfCosArray matrixArr = new PdfCosArray();
					matrixArr.Add(new PdfCosNumber(matrix.M11));
					matrixArr.Add(new PdfCosNumber(matrix.M12));
					matrixArr.Add(new PdfCosNumber(matrix.M21));
					matrixArr.Add(new PdfCosNumber(matrix.M22));
					matrixArr.Add(new PdfCosNumber(matrix.TX));
					matrixArr.Add(new PdfCosNumber(matrix.TY));

					pdfCosStream[PdfNames.Matrix] = matrixArr;

					pdfCosStream[PdfNames.Resources] = state.FontDictionary[PdfNames.Resources];

					// true marks the form as a glyph program, and each glyph starts with a fresh
					// visited set.
					OnDrawForm(pdfCosStream, state, true, new HashSet<PdfCosDictionary>());
				}
			}
		}

		/// <summary>
		/// The BBox is copied so that only the copy is passed to DisposeAssistant with pageMatrix;
		/// the renderer's EditStub receives both the original and the copy.
		/// </summary>
		private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group) 
		{
			double[] tempBBOx = new double[bbox.Length];
			Array.Copy(bbox, tempBBOx, bbox.Length);

			DomainContext.DisposeAssistant(pageMatrix, tempBBOx);
			outputRenderer.EditStub(bbox, tempBBOx, state, group);
		}

		/// <summary>
		/// Closes the group opened by BeginTransparencyGroup; OnDrawForm calls it after the form's
		/// state has been restored.
		/// </summary>
		private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			outputRenderer.LoadAssembly(state, group);
		}
	}
}
