/*
 * Renders one PDF page by running content-stream parsers and turning their drawing events into
 * calls on a WindowResolver. TestControl builds the page matrix from the crop box, or the media
 * box when there is no crop box. It stores the WindowResolver and calls RenderContent, which joins
 * the page content, parses it with an ImageResolver whose events go to the On* handlers, and then
 * draws the appearance streams of the annotations that pass the filters. Forms, soft masks, tiling
 * patterns and the glyph streams drawn by DrawType3Text each start a nested ImageResolver that
 * shares the same handlers, object cache, error list and work buffer. CopyControl stops work by
 * setting a flag that is checked between steps and by stopping each resolver still parsing.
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

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Holds the state for one page render. The handlers depend on renderer and pageMatrix, which
	/// TestControl sets, and on the settings that RenderContent copies in. A new instance is needed
	/// for each page.
	/// </summary>
	internal class MemoryLoader
	{
		/// <summary>
		/// True when options ask for a viewer context or worker threads, or when the WindowResolver
		/// is a RegistrySet. It is handed to every nested ImageResolver.
		/// </summary>
		private Boolean concurrentRendering;
		/// <summary>
		/// RenderThreadCount from the options, raised to 1 when it is 0. It is passed to every
		/// ImageResolver.
		/// </summary>
		private Int32 threadCount;
		/// <summary>
		/// One 1 MiB (1048576-byte) buffer that is shared by the page resolver and every nested
		/// form, pattern and glyph resolver.
		/// </summary>
		private Byte[] workBuffer;
		/// <summary>
		/// When true, form, group and soft-mask bounds are not run through
		/// ControlManager.RebuildNode with the form or mask matrix.
		/// </summary>
		private Boolean deviceSpaceTransforms;
		private PdfPage page;
		private Int32 pageIndex;
		private List<PdfRenderingError> errors;
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Page-to-output matrix built in TestControl. It is used for tiling-pattern painting,
		/// soft-mask bounds and transparency-group bounds.
		/// </summary>
		private PdfMatrix pageMatrix;
		private WindowResolver renderer;
		/// <summary>
		/// Resolvers that are parsing right now, in nesting order (page, then forms or patterns
		/// inside it). CopyControl walks this list so that a stop also reaches nested parsers.
		/// </summary>
		private List<ImageResolver> activeResolvers;
		private PdfImageDecoderContext decoderContext;
		private PdfFontSubstitution fontSubstitution;
		/// <summary>
		/// Object cache taken from options.SaveAspect and shared by every resolver created here.
		/// </summary>
		private Dictionary<Int64, Object> objectCache;
		private PdfLayerRenderTarget layerRenderTarget;
		private PdfCosDictionary layerProperties;
		/// <summary>
		/// Form and pattern streams whose content is being parsed right now. A form that draws itself again,
		/// directly or through other forms, is skipped instead of recursing without end.
		/// </summary>
		private HashSet<PdfCosStream> formsInProgress;
		/// <summary>
		/// Set only by CopyControl. It is never cleared, so a stopped instance will not render
		/// again.
		/// </summary>
		private Boolean stopped;
		/// <summary>
		/// The errors list is owned by the caller. Generic failures and every resolver created here
		/// add to it.
		/// </summary>
		internal MemoryLoader(PdfPage page, Int32 pageIndex, List<PdfRenderingError> errors)
		{
			this.page = page;
			this.activeResolvers = new List<ImageResolver>();
			this.formsInProgress = new HashSet<PdfCosStream>();
			this.stopped = false;
			this.deviceSpaceTransforms = false;
			this.pageIndex = pageIndex;
			this.errors = errors;
			// The buffer is allocated once per instance and then reused by every nested parse.
			this.workBuffer = new Byte[1048576];
		}
		/// <summary>
		/// Exposes the page index that was given to the constructor.
		/// </summary>
		internal Int32 BuildActivity
		{
			get
			{
				return this.pageIndex;
			}
		}
		/// <summary>
		/// Entry point for rendering. It computes pageMatrix, stores factory as the WindowResolver
		/// used by every handler, and then calls RenderContent. The resolver argument is only used
		/// to replace the page matrix in device-space mode.
		/// </summary>
		internal void TestControl(PdfTileRenderer resolver, WindowResolver factory, Double scale, Double target, PdfRendererSettings options, Dictionary<String, String> transforms)
		{
			PdfStandardRectangle rectangle = this.page.CropBox;
			if (rectangle == null)
			{
				rectangle = this.page.MediaBox;
			}
			// The rectangle is rebuilt from a BoundingBox built from its corners, so the later
			// steps read LLX, LLY, URX and URY from that rebuilt rectangle.
			BoundingBox bounds = new BoundingBox(rectangle.LLX, rectangle.LLY, rectangle.URX, rectangle.URY);
			rectangle = new PdfStandardRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			this.pageMatrix = new PdfMatrix();
			Double scaleX = 1.0;
			Double scaleY = 1.0;
			// Moves the box's left edge and top edge to the origin, then applies a (1, −1) scale
			// and the page rotation. For a crop box of [0 0 612 792] the translation is (0, −792).
			this.pageMatrix.Translate(-rectangle.LLX, -rectangle.URY);
			this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);
			// Either of these two transform keys switches to device-space mode. In that mode the
			// surface bounds are reset to start at (0, 0) and the page matrix comes from the tile
			// renderer instead.
			if (transforms.ContainsKey(DiskLoader.JoinPackage(1775)) || transforms.ContainsKey(DiskLoader.JoinPackage(28531)))
			{
				this.deviceSpaceTransforms = true;
				if (options.RenderingSurface != null)
				{
					options.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, options.RenderingSurface.BaseSurface.Bounds.Width, options.RenderingSurface.BaseSurface.Bounds.Height);
				}
				if (resolver != null)
				{
					this.pageMatrix = resolver.GraphicRenderer.GetRenderingMatrix(rectangle.LLX, rectangle.LLY, rectangle.URX, rectangle.URY, this.page.Rotation);
				}
			}
			// A stop that arrived before this point skips rendering entirely, and renderer stays
			// unset.
			if (!this.stopped)
			{
				this.renderer = factory;
				this.RenderContent(factory, scale, target, options, transforms);
			}
		}
		/// <summary>
		/// Stops rendering. It can be called while TestControl is running: it flags the stop and
		/// calls Stop on each resolver still in activeResolvers, including nested ones.
		/// </summary>
		internal void CopyControl()
		{
			this.stopped = true;
			Int32 i = 0;
			while (i < this.activeResolvers.Count)
			{
				this.activeResolvers[i].Stop();
				i++;
			}
		}
		/// <summary>
		/// Copies per-render settings into fields for the handlers to use. It builds the page
		/// content stream, parses it, draws the annotations, and applies the options'
		/// error-handling mode to any failure.
		/// </summary>
		private void RenderContent(WindowResolver lifeTimeManager, Double scaleX, Double scaleY, PdfRendererSettings options, Dictionary<String, String> transforms)
		{
			this.layerRenderTarget = options.LayerRenderTarget;
			this.layerProperties = options.ProcessToolbar;
			this.fontSubstitution = options.FontSubstitution;
			this.objectCache = options.SaveAspect;
			// Recomputed from the JoinPackage(1775) key alone, so this value replaces the one set
			// in TestControl for the rest of the render.
			this.deviceSpaceTransforms = transforms.ContainsKey(DiskLoader.JoinPackage(1775));
			this.errorHandling = options.ErrorHandling;
			PdfStandardRectangle rectangle = this.page.CropBox;
			if (rectangle == null)
			{
				rectangle = this.page.MediaBox;
			}
			this.decoderContext = new PdfImageDecoderContext();
			// Each decoder flag is set from whether its key is present in transforms. The values
			// of those keys are never read.
			this.decoderContext.DecodeForRendering = transforms.ContainsKey(DiskLoader.JoinPackage(28556));
			this.decoderContext.DecodeForNextGenEngine = transforms.ContainsKey(DiskLoader.JoinPackage(1775));
			this.decoderContext.DecodeForNextGenNativeEngine = transforms.ContainsKey(DiskLoader.JoinPackage(28589));
			this.decoderContext.DecodeToBgra = transforms.ContainsKey(DiskLoader.JoinPackage(28626));
			this.decoderContext.AlignStrideTo4Bytes = transforms.ContainsKey(DiskLoader.JoinPackage(28651));
			this.decoderContext.Force32BitImages = transforms.ContainsKey(DiskLoader.JoinPackage(28690));
			PdfCosArray contents = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream contentStream = null;
			// With several content streams, their decoded bytes are copied one after another into
			// a new PdfBlockStream. A fixed byte pair comes before them, one separator byte
			// follows each stream, and another byte pair ends the block. Array entries that are
			// not streams are skipped.
			if (contents != null)
			{
				contentStream = new PdfBlockStream();
				contentStream.WriteByte(113);
				contentStream.WriteByte(10);
				Int32 i = 0;
				while (i < contents.Length)
				{
					// A stop while joining the streams returns before anything is parsed.
					if (this.stopped)
					{
						return;
					}
					PdfCosStream stream = contents[i] as PdfCosStream;
					if (stream != null)
					{
						stream.DecodedStream.WriteTo(contentStream);
						contentStream.WriteByte(32);
					}
					i = i + 1;
				}
				contentStream.WriteByte(81);
				contentStream.WriteByte(10);
				PdfPageRenderer.PublishTemplate(contentStream, rectangle);
			}
			else
			{
				// A single content stream is used directly from its DecodedStream, with one byte
				// appended. When Contents is neither an array nor a stream, contentStream stays
				// null and only annotations are drawn.
				PdfCosStream cosStream = this.page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (cosStream != null)
				{
					contentStream = cosStream.DecodedStream;
					contentStream.WriteByte(10);
					PdfPageRenderer.PublishTemplate(contentStream, rectangle);
				}
			}
			if (this.stopped)
			{
				return;
			}
			// This value and threadCount are stored in fields so that OnDrawForm and OnSetPattern
			// can give the same values to the resolvers they create.
			this.concurrentRendering = options.IsViewerContext || options.RenderThreadCount > 0 || lifeTimeManager is RegistrySet;
			this.threadCount = options.RenderThreadCount;
			if (this.threadCount == 0)
			{
				this.threadCount = 1;
			}
			try
			{
				// The engine is created even when there is no content, because the annotation loop
				// uses it to test optional-content membership.
				ImageResolver engine = new ImageResolver(this.objectCache, this.pageIndex, this.errors, this.workBuffer, options.LayerRenderTarget, options.ProcessToolbar, this.concurrentRendering, this.threadCount);
				if (contentStream != null)
				{
					// Writing the stream left its position at the end, so it is rewound before
					// parsing.
					contentStream.Position = 0;
					engine.previousLog = this.fontSubstitution;
					engine.SplitView = this.decoderContext;
					engine.Context = this.page;
					engine.ResolveCondition = this.errorHandling;
					// The engine is registered before parsing so that CopyControl can stop it, and
					// subscribed so that its events reach the handlers. Both steps are undone in
					// reverse order once parsing returns.
					this.activeResolvers.Add(engine);
					this.Subscribe(engine);
					engine.ParseContent(contentStream, true, true);
					this.Unsubscribe(engine);
					Boolean removed = this.activeResolvers.Remove(engine);
				}
				Boolean renderText = options.RenderText;
				Boolean renderImages = options.RenderImages;
				Boolean renderGraphics = options.RenderGraphics;
				// Text, image and graphics rendering are forced on while annotations are drawn, so
				// the page options do not suppress appearance streams. The saved values are
				// restored after the loop.
				options.RenderText = true;
				options.RenderImages = true;
				options.RenderGraphics = true;
				for (Int32 j = 0; j < this.page.Annotations.Count; j++)
				{
					if (this.stopped)
					{
						return;
					}
					Boolean draw = true;
					// An annotation with an OC dictionary is drawn only when engine.CloneDatabase
					// returns true for it against the layer target.
					PdfCosDictionary ocd = this.page.Annotations[j].CosDictionary[PdfNames.OC] as PdfCosDictionary;
					if (ocd != null)
					{
						draw = engine.CloneDatabase(ocd, options.LayerRenderTarget);
					}
					if (draw)
					{
						// Widgets are skipped when their visibility is Hidden or when form-field
						// rendering is off. Other annotations are skipped when annotation
						// rendering is off or when they are Hidden or Invisible.
						if (this.page.Annotations[j].Type == PdfAnnotationType.Widget)
						{
							if ((this.page.Annotations[j] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden)
							{
								continue;
							}
							if (!options.RenderFormFields)
							{
								continue;
							}
						}
						else
						{
							if (!options.RenderAnnotations)
							{
								continue;
							}
							if (this.page.Annotations[j].Hidden)
							{
								continue;
							}
							if (this.page.Annotations[j].Invisible)
							{
								continue;
							}
						}
						this.DrawAnnotation(this.page.Annotations[j]);
					}
				}
				options.RenderText = renderText;
				options.RenderImages = renderImages;
				options.RenderGraphics = renderGraphics;
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is rethrown under the default mode and under
				// ThrowExceptionForAnyErrors, and swallowed silently in other modes.
				if (options.ErrorHandling == default(PdfRenderingErrorHandling) || options.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (PdfInvalidDataException)
			{
				// Invalid data is rethrown only under ThrowExceptionForAnyErrors. Otherwise it is
				// dropped without an error record.
				if (options.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (Exception ex)
			{
				// Any other exception is rethrown under ThrowExceptionForAnyErrors. Otherwise it
				// is recorded as a GenericError for this page and rendering ends.
				if (options.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
				PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
				this.errors.Add(error);
			}
		}
		/// <summary>
		/// Picks an annotation's appearance stream and draws it as a form, scaled so that its BBox
		/// fills the annotation's Rect.
		/// </summary>
		private void DrawAnnotation(PdfAnnotation annot)
		{
			PdfCosStream appStream = null;
			PdfCheckWidget cw = annot as PdfCheckWidget;
			if (cw != null)
			{
				// Check widgets use the appearance for their current checked state. They never
				// fall back to a generated appearance.
				PdfAnnotationAppearance app = cw.Checked ? cw.CheckedStateNormalAppearance : cw.UncheckedStateNormalAppearance;
				if (app != null)
				{
					appStream = app.CosDictionary as PdfCosStream;
				}
			}
			else if (annot.NormalAppearance != null)
			{
				appStream = annot.NormalAppearance.CosDictionary as PdfCosStream;
			}
			// When a non-check annotation has no appearance, one is created only if its visual
			// rectangle has positive width and height. The new NormalAppearance is then read back.
			if (appStream == null && cw == null)
			{
				if (annot.VisualRectangle != null)
				{
					PdfVisualRectangle visual = annot.VisualRectangle;
					if (visual.Width > 0)
					{
						if (visual.Height > 0)
						{
							annot.CreateAppearance(true);
							if (annot.NormalAppearance != null)
							{
								appStream = annot.NormalAppearance.CosDictionary as PdfCosStream;
							}
						}
					}
				}
			}
			if (appStream != null)
			{
				PdfCosArray rect = annot.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (rect != null)
				{
					Double left = rect.GetElementAsNumber(0);
					Double bottom = rect.GetElementAsNumber(1);
					Double right = rect.GetElementAsNumber(2);
					Double top = rect.GetElementAsNumber(3);
					// Rect corners may appear in any order, so they are swapped until left ≤ right
					// and bottom ≤ top. For example, [100 200 50 260] becomes left 50, right 100,
					// width 50, height 60.
					if (right < left)
					{
						Double switchValue = right;
						right = left;
						left = switchValue;
					}
					if (top < bottom)
					{
						Double switchValue = top;
						top = bottom;
						bottom = switchValue;
					}
					Double width = right - left;
					Double height = top - bottom;
					PdfCosArray bBox = appStream[PdfNames.BBox] as PdfCosArray;
					if (bBox != null)
					{
						// Nothing is drawn when the width or height is 0, or when either is 65535
						// or more. Since the values were swapped, both are then between 0 and
						// 65535.
						if (width != 0)
						{
							if (height != 0)
							{
								if (width < 65535)
								{
									if (height < 65535)
									{
										Double[] appBbox = new Double[] { bBox.GetElementAsNumber(0), bBox.GetElementAsNumber(1), bBox.GetElementAsNumber(2), bBox.GetElementAsNumber(3) };
										if (appBbox[2] < appBbox[0])
										{
											Double switchValue = appBbox[2];
											appBbox[2] = appBbox[0];
											appBbox[0] = switchValue;
										}
										if (appBbox[3] < appBbox[1])
										{
											Double switchValue = appBbox[3];
											appBbox[3] = appBbox[1];
											appBbox[1] = switchValue;
										}
										PdfCosArray matrix = appStream[PdfNames.Matrix] as PdfCosArray;
										// The BBox, with its corners ordered, is passed through
										// ControlManager.RebuildNode with the appearance Matrix,
										// or with a new PdfMatrix when there is no Matrix. The
										// scale and offsets below are computed from the result.
										ControlManager.RebuildNode(matrix != null ? ControlManager.ListLine(matrix) : new PdfMatrix(), appBbox);
										// A zero-width or zero-height box gives a scale of 0
										// instead of dividing by zero. For example, a box of [0 0
										// 25 30] inside the 50 by 60 rect above gives scales of 2
										// and 2 and offsets of (50, 200).
										Double scaleOffsetX = appBbox[2] == appBbox[0] ? 0 : width / (appBbox[2] - appBbox[0]);
										Double scaleOffsetY = appBbox[3] == appBbox[1] ? 0 : height / (appBbox[3] - appBbox[1]);
										Double offsetX = left - appBbox[0] * scaleOffsetX;
										Double offsetY = bottom - appBbox[1] * scaleOffsetY;
										// The form starts from a fresh graphics state whose CTM is
										// only the rect mapping, without the page's current state.
										PdfRenderingGraphicsState gs = new PdfRenderingGraphicsState();
										gs.CTM = new PdfMatrix(scaleOffsetX, 0, 0, scaleOffsetY, offsetX, offsetY);
										this.OnDrawForm(appStream, gs, false);
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Connects each resolver event to its handler. Every Subscribe is paired with an
		/// Unsubscribe after ParseContent returns, so a finished resolver no longer calls into this
		/// instance.
		/// </summary>
		private void Subscribe(ImageResolver resolver)
		{
			resolver.fontInstance += this.OnSaveState;
			resolver.childFilter += this.OnRestoreState;
			resolver.nodeCache += this.OnUpdateState;
			resolver.previousReason += this.OnStrokePath;
			resolver.messageHeader += this.OnFillPath;
			resolver.parentReason += this.OnFillAndStrokePath;
			resolver.keywordsCache += this.OnClipPath;
			resolver.timerSet += this.OnDrawShading;
			resolver.firstSession += this.OnApplySoftMask;
			resolver.versionInitialized += this.OnDrawImage;
			resolver.activeVariable += this.OnDrawImageMask;
			resolver.cancelDisposed += this.OnDrawForm;
			resolver.containerList += this.OnSetPattern;
			resolver.valuesLength += this.OnDrawText;
		}
		private void Unsubscribe(ImageResolver resolver)
		{
			resolver.fontInstance -= this.OnSaveState;
			resolver.childFilter -= this.OnRestoreState;
			resolver.nodeCache -= this.OnUpdateState;
			resolver.previousReason -= this.OnStrokePath;
			resolver.messageHeader -= this.OnFillPath;
			resolver.parentReason -= this.OnFillAndStrokePath;
			resolver.keywordsCache -= this.OnClipPath;
			resolver.timerSet -= this.OnDrawShading;
			resolver.firstSession -= this.OnApplySoftMask;
			resolver.versionInitialized -= this.OnDrawImage;
			resolver.activeVariable -= this.OnDrawImageMask;
			resolver.cancelDisposed -= this.OnDrawForm;
			resolver.containerList -= this.OnSetPattern;
			resolver.valuesLength -= this.OnDrawText;
		}
		/// <summary>
		/// The three state handlers pass save, restore and update straight to the WindowResolver.
		/// </summary>
		private void OnSaveState(PdfRenderingGraphicsState state)
		{
			this.renderer.SearchLine(state);
		}
		private void OnRestoreState(PdfRenderingGraphicsState state)
		{
			this.renderer.DisconnectProcess(state);
		}
		private void OnUpdateState(PdfRenderingGraphicsState state)
		{
			this.renderer.CopyPage(state);
		}
		/// <summary>
		/// Strokes a path. Nothing is drawn when there is no stroke color space. A pattern color
		/// space with a pattern set is painted inside a saved state, and a pattern color space with
		/// no pattern falls back to a plain stroke.
		/// </summary>
		private void OnStrokePath(GraphicPath path, PdfRenderingGraphicsState state, Boolean pattern)
		{
			if (state.StrokeColorSpace == null)
			{
				return;
			}
			if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				if (state.StrokePattern != null)
				{
					// A shading pattern is handled by saving the state, passing the path to
					// CopyStore and painting the shading with JoinMenuItem. ClipDepth is lowered
					// by one before the matching restore.
					if (state.StrokePattern.Shading != null)
					{
						this.renderer.SearchLine(state);
						this.renderer.CopyStore(path, state);
						this.renderer.JoinMenuItem(state.StrokePattern.Shading, state, false, true);
						state.ClipDepth--;
						this.renderer.DisconnectProcess(state);
						return;
					}
					this.renderer.SearchLine(state);
					this.renderer.CopyStore(path, state);
					// A tiling pattern is painted with TestControl using pageMatrix.
					this.renderer.TestControl(path, state, this.pageMatrix, true);
					state.ClipDepth = state.ClipDepth - 1;
					this.renderer.DisconnectProcess(state);
					return;
				}
			}
			this.renderer.PublishTemplate(path, state, pattern);
		}
		/// <summary>
		/// Fills a path in the same way as OnStrokePath. For patterns, the path goes to
		/// DeleteDrive, the call that OnClipPath uses, before the shading or tiling is painted.
		/// </summary>
		private void OnFillPath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean antiAlias)
		{
			if (state.FillColorSpace == null)
			{
				return;
			}
			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				if (state.FillPattern != null)
				{
					if (state.FillPattern.Shading != null)
					{
						this.renderer.SearchLine(state);
						this.renderer.DeleteDrive(path, state, fillMode, antiAlias);
						this.renderer.JoinMenuItem(state.FillPattern.Shading, state, antiAlias, false);
						state.ClipDepth = state.ClipDepth - 1;
						this.renderer.DisconnectProcess(state);
						return;
					}
					this.renderer.SearchLine(state);
					this.renderer.DeleteDrive(path, state, fillMode, antiAlias);
					this.renderer.TestControl(path, state, this.pageMatrix, antiAlias);
					state.ClipDepth = state.ClipDepth - 1;
					this.renderer.DisconnectProcess(state);
					return;
				}
			}
			this.renderer.QuoteSymbol(path, state, fillMode, antiAlias);
		}
		/// <summary>
		/// Fills first and then strokes the same path. For a zero line width, MiterLimit is set to
		/// 0 only during the stroke and then restored.
		/// </summary>
		private void OnFillAndStrokePath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean antiAlias)
		{
			this.OnFillPath(path, state, fillMode, antiAlias);
			Double miterLimit = state.MiterLimit;
			if (state.LineWidth == 0)
			{
				state.MiterLimit = 0;
			}
			this.OnStrokePath(path, state, antiAlias);
			if (state.LineWidth == 0)
			{
				state.MiterLimit = miterLimit;
			}
		}
		/// <summary>
		/// DeployStub is called on the path before it is handed to DeleteDrive.
		/// </summary>
		private void OnClipPath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean antiAlias)
		{
			path.DeployStub();
			this.renderer.DeleteDrive(path, state, fillMode, antiAlias);
		}
		private void OnDrawShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			this.renderer.JoinMenuItem(shading, state, true, false);
		}
		private void OnDrawImage(GraphicImage imageSource, PdfRenderingGraphicsState state)
		{
			this.renderer.DeployStub(imageSource, state);
		}
		private void OnDrawImageMask(GraphicImage imageSource, PdfRenderingGraphicsState state)
		{
			this.renderer.ResolveTextFile(imageSource, state);
		}
		/// <summary>
		/// Draws a form stream by parsing its content with a nested ImageResolver. The CTM is the
		/// current CTM multiplied by the form Matrix, and drawing is clipped to the form BBox. The
		/// updateCTM argument is not read.
		/// </summary>
		private void OnDrawForm(PdfCosStream formStream, PdfRenderingGraphicsState state, Boolean updateCTM)
		{
			PdfMatrix matrix = new PdfMatrix(state.CTM);
			PdfFormXObject form = new PdfFormXObject(formStream);
			PdfMatrix formMatrix = form.Matrix;
			if (formMatrix != null)
			{
				matrix.Multiply(formMatrix, false);
			}
			// The form is parsed in a copy of the caller's state, so changes made inside the form
			// do not reach the caller's state.
			PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(state);
			formState.LoadReference = true;
			formState.CTM = matrix;
			formState.ListQueue = DiskLoader.JoinPackage(28723);
			// A form without a BBox, or with fewer than four BBox numbers, draws nothing.
			PdfCosArray bbox = formStream[PdfNames.BBox] as PdfCosArray;
			if (bbox != null)
			{
				Double[] bounds = OptionsManager.JoinPackage(bbox);
				if (bounds.Length >= 4)
				{
					// A BBox of exactly (32768, 32768, −32768, −32768), whose minimum corner is
					// above its maximum, is skipped.
					if (bounds[0] == 32768 && bounds[1] == 32768 && bounds[2] == -32768 && bounds[3] == -32768)
					{
						return;
					}
					// A form already on the parse stack is skipped, so a form that draws itself
					// ends the recursion here.
					if (this.formsInProgress.Contains(formStream))
					{
						return;
					}
					// The clip rectangle is built from the bounds before they are transformed
					// below, so the clip uses the BBox untransformed while the group receives the
					// transformed bounds.
					GraphicPath formRect = this.CreateRectanglePath(bounds);
					if (state.BlendMode != PdfBlendMode.None || state.ListMethod != null)
					{
						// For blending, soft masks or transparency groups, the bounds are moved
						// into device space by the form matrix, except when drawing already
						// happens in device space. They are transformed at most once.
						if (!this.deviceSpaceTransforms)
						{
							ControlManager.RebuildNode(matrix, bounds);
						}
					}
					PdfTransparencyGroup trans = form.TransparencyGroup as PdfTransparencyGroup;
					if (trans != null)
					{
						if (state.BlendMode == PdfBlendMode.None && state.ListMethod == null)
						{
							if (!this.deviceSpaceTransforms)
							{
								ControlManager.RebuildNode(matrix, bounds);
							}
						}
						this.BeginTransparencyGroup(bounds, formState, trans);
					}
					// The order matters: save, clip, parse, restore, then end the group. This
					// keeps the clip inside the saved state and the group around all of it.
					this.OnSaveState(formState);
					this.OnClipPath(formRect, formState, PdfFillMode.Alternative, false);
					ImageResolver formResolver = new ImageResolver(formState, this.objectCache, this.pageIndex, this.errors, this.workBuffer, this.layerRenderTarget, this.layerProperties, this.concurrentRendering, this.threadCount);
					formResolver.ResolveCondition = this.errorHandling;
					formResolver.previousLog = this.fontSubstitution;
					formResolver.Context = new PdfFormXObject(formStream);
					formResolver.SplitView = this.decoderContext;
					this.activeResolvers.Add(formResolver);
					this.Subscribe(formResolver);
					// The form is removed from formsInProgress in finally, so the guard is cleared
					// even when parsing throws.
					this.formsInProgress.Add(formStream);
					try
					{
						formResolver.ParseContent(formStream.DecodedStream, true, false);
					}
					catch (PdfInvalidPageContentException)
					{
						// Errors in page content from a form follow the same rethrow rule as in
						// RenderContent. Other exceptions pass up to RenderContent's handlers
						// without the cleanup below.
						if (this.errorHandling == default(PdfRenderingErrorHandling) || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}
					finally
					{
						this.formsInProgress.Remove(formStream);
					}
					formResolver.HandleEndParsing();
					this.Unsubscribe(formResolver);
					Boolean removed = this.activeResolvers.Remove(formResolver);
					this.OnRestoreState(formState);
					if (trans != null)
					{
						this.EndTransparencyGroup(state, trans);
					}
				}
			}
		}
		/// <summary>
		/// When the state has a soft mask, it draws the mask's form into a mask area set up by
		/// renderer.CopyControl, then calls ClearPackage. RegisterDomain is called in every case.
		/// </summary>
		private void OnApplySoftMask(PdfRenderingGraphicsState state)
		{
			if (state.ListMethod != null)
			{
				Double[] bounds = OptionsManager.JoinPackage(state.ListMethod.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix ctmMatrix = new PdfMatrix(state.CTM);
				PdfMatrix oldCtm = state.CTM;
				if (state.ListMethod.Mask.Matrix != null)
				{
					ctmMatrix.Multiply(state.ListMethod.Mask.Matrix, false);
				}
				// Without device-space mode, the mask bounds go through RebuildNode with the mask
				// CTM and then with pageMatrix. In device-space mode the combined CTM is placed in
				// the state only for the CopyControl call.
				if (!this.deviceSpaceTransforms)
				{
					ControlManager.RebuildNode(ctmMatrix, bounds);
					ControlManager.RebuildNode(this.pageMatrix, bounds);
				}
				else
				{
					state.CTM = ctmMatrix;
				}
				this.renderer.CopyControl(bounds, state);
				state.CTM = oldCtm;
				// The mask content is drawn with no soft mask, normal blending and full alpha.
				// Clearing ListMethod also stops OnDrawForm from taking its blending branch for
				// the mask.
				PdfRenderingGraphicsState mask = new PdfRenderingGraphicsState(state);
				mask.ListMethod = null;
				mask.BlendMode = PdfBlendMode.None;
				mask.FillAlpha = 1;
				mask.StrokeAlpha = 1;
				PdfGroupXObject group = state.ListMethod.Mask.TransparencyGroup;
				// The mask's TransparencyGroup is cleared while the mask is drawn and put back
				// afterwards.
				state.ListMethod.Mask.TransparencyGroup = null;
				this.OnDrawForm(state.ListMethod.Mask.CosDictionary as PdfCosStream, mask, false);
				state.ListMethod.Mask.TransparencyGroup = group;
				this.renderer.ClearPackage(state);
			}
			this.renderer.RegisterDomain(state);
		}
		/// <summary>
		/// Builds a closed rectangle path from bounds[0..3]. The corners are visited as (x0,y0),
		/// (x1,y0), (x1,y1), (x0,y1), and the path ends with a closing item that has no points. The
		/// bounds must hold at least four numbers.
		/// </summary>
		private GraphicPath CreateRectanglePath(Double[] bounds)
		{
			GraphicPathItem m1i = new GraphicPathItem();
			m1i.ItemCommand = 1;
			m1i.Points = new Double[]{bounds[0], bounds[1]};
			GraphicPath path = new GraphicPath(m1i);
			GraphicPathItem l2i = new GraphicPathItem();
			l2i.ItemCommand = 2;
			l2i.Points = new Double[]{bounds[2], bounds[1]};
			path.DeleteDrive(l2i);
			GraphicPathItem l3i = new GraphicPathItem();
			l3i.ItemCommand = 2;
			l3i.Points = new Double[]{bounds[2], bounds[3]};
			path.DeleteDrive(l3i);
			GraphicPathItem l4i = new GraphicPathItem();
			l4i.ItemCommand = 2;
			l4i.Points = new Double[]{bounds[0], bounds[3]};
			path.DeleteDrive(l4i);
			GraphicPathItem c5i = new GraphicPathItem();
			c5i.ItemCommand = 6;
			c5i.Points = new Double[0];
			path.DeleteDrive(c5i);
			return path;
		}
		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			this.renderer.DeployMethod(pattern, state);
		}
		private void EndPattern(GraphicPattern pattern)
		{
			this.renderer.BuildActivity(pattern);
		}
		/// <summary>
		/// Turns a pattern dictionary into a GraphicPattern, renders its content once through
		/// BeginPattern and EndPattern, and stores it as the stroke or fill pattern. Only
		/// PatternType 1 is handled (1 is also the default when the key is absent); any other type
		/// leaves the state unchanged.
		/// </summary>
		private void OnSetPattern(PdfCosDictionary pattern, PdfRenderingGraphicsState state, Boolean isStrokePattern)
		{
			Int32 t = (Int32)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 1);
			if (t == 1)
			{
				// Uses the same recursion guard as forms, so a pattern that paints with itself is
				// ignored.
				if (this.formsInProgress.Contains(pattern as PdfCosStream))
				{
					return;
				}
				PdfTilingPattern tiling = null;
				Int32 paintType = (Int32)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
				// A PaintType of 1 or a missing PaintType gives a colored tiling pattern. Any
				// other value gives an uncolored one.
				if (paintType == 1)
				{
					tiling = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					tiling = new PdfUncoloredTilingPattern(1, 1);
				}
				tiling.PatternContainer = new PdfFormXObject(pattern as PdfCosStream);
				GraphicPattern graphicPattern = new GraphicPattern();
				graphicPattern.XStep = pattern.GetKeyValueAsNumber(PdfNames.XStep, 0);
				graphicPattern.YStep = pattern.GetKeyValueAsNumber(PdfNames.YStep, 0);
				// The identity elements are used unless the Matrix has at least six numbers.
				Double[] matrixElements = new Double[]{1, 0, 0, 1, 0, 0};
				PdfCosArray matrix = pattern[PdfNames.Matrix] as PdfCosArray;
				if (matrix != null)
				{
					Double[] elements = OptionsManager.JoinPackage(matrix);
					if (elements.Length >= 6)
					{
						matrixElements = elements;
					}
				}
				graphicPattern.Matrix = new PdfMatrix(matrixElements[0], matrixElements[1], matrixElements[2], matrixElements[3], matrixElements[4], matrixElements[5]);
				PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();
				patternState.CTM = new PdfMatrix(graphicPattern.Matrix);
				PdfCosArray bBox = pattern[PdfNames.BBox] as PdfCosArray;
				// Pattern content is parsed only when the BBox has at least four numbers.
				// Otherwise the pattern is still stored in the state but has no content or Bbox.
				if (bBox != null)
				{
					Double[] bounds = OptionsManager.JoinPackage(bBox);
					if (bounds.Length >= 4)
					{
						graphicPattern.Bbox = bounds;
						this.BeginPattern(graphicPattern, patternState);
						// Pattern content is parsed with AllContent as the layer target and
						// without the font substitution setting, unlike forms.
						ImageResolver engine = new ImageResolver(patternState, this.objectCache, this.pageIndex, this.errors, this.workBuffer, PdfLayerRenderTarget.AllContent, this.layerProperties, this.concurrentRendering, this.threadCount);
						engine.Context = tiling.PatternContainer;
						engine.SplitView = this.decoderContext;
						engine.ResolveCondition = this.errorHandling;
						this.activeResolvers.Add(engine);
						this.Subscribe(engine);
						this.formsInProgress.Add(pattern as PdfCosStream);
						try
						{
							engine.ParseContent((pattern as PdfCosStream).DecodedStream, true, true);
						}
						finally
						{
							this.formsInProgress.Remove(pattern as PdfCosStream);
						}
						this.Unsubscribe(engine);
						this.activeResolvers.Remove(engine);
						this.EndPattern(graphicPattern);
					}
				}
				Double[] color;
				PdfPatternColorSpace uncoloredColorSpace;
				if (isStrokePattern)
				{
					color = state.StrokeColor;
					state.StrokePattern = graphicPattern;
					uncoloredColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
				}
				else
				{
					color = state.FillColor;
					state.FillPattern = graphicPattern;
					uncoloredColorSpace = state.FillColorSpace as PdfPatternColorSpace;
				}
				// For PaintType 2, the pattern color space array's second entry names one of three
				// base spaces. The current color is converted to RGB in that space and packed into
				// ArgbFill.
				if (paintType == 2)
				{
					PdfColorSpace colorSpace = null;
					PdfCosArray underlyingColorSpaceArray = uncoloredColorSpace.CosObject as PdfCosArray;
					if (underlyingColorSpaceArray != null)
					{
						if (underlyingColorSpaceArray.Length > 1)
						{
							if (underlyingColorSpaceArray[1] is PdfCosName)
							{
								String colorSpaceName = (underlyingColorSpaceArray[1] as PdfCosName).Value;
								if (colorSpaceName == DiskLoader.JoinPackage(811))
								{
									colorSpace = new PdfRgbColorSpace();
								}
								else if (colorSpaceName == DiskLoader.JoinPackage(832))
								{
									colorSpace = new PdfCmykColorSpace();
								}
								else if (colorSpaceName == DiskLoader.JoinPackage(855))
								{
									colorSpace = new PdfGrayColorSpace();
								}
								if (colorSpace != null)
								{
									Byte[] argb = new Byte[3];
									colorSpace.ConvertToRgb(color, 0, argb, 0);
									// The top byte is all ones and the RGB bytes fill the lower
									// three bytes. For example, {255, 0, 0} gives −16777216 +
									// 16711680 = −65536.
									graphicPattern.ArgbFill = -16777216 + (argb[0] << 16) + (argb[1] << 8) + argb[2];
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Draws one text run. Fonts matching XmlFileFactory.propStoreInitialized are drawn with
		/// DrawType3Text. Other fonts have their glyph outlines joined into one path, which is then
		/// filled, stroked or clipped according to the rendering mode.
		/// </summary>
		private void OnDrawText(PdfRenderingGraphicsState state)
		{
			if (state.DeleteServer.SelectTreeNode.CopyPage.ListSelection == XmlFileFactory.propStoreInitialized)
			{
				this.DrawType3Text(state);
				return;
			}
			PdfMatrix offsetMatrix = null;
			GraphicPath drawPath = new GraphicPath();
			Int32 countIndex = 0;
			while (countIndex < state.DeployCommand.Count)
			{
				// Each glyph uses TestToolbar with the translation replaced by that glyph's X and
				// Y position.
				offsetMatrix = new PdfMatrix(state.TestToolbar);
				offsetMatrix.TX = state.DeployCommand[countIndex].X;
				offsetMatrix.TY = state.DeployCommand[countIndex].Y;
				if (state.DeployCommand[countIndex].VectorGlyph != null)
				{
					Int32 itemIndex = 0;
					while (itemIndex < state.DeployCommand[countIndex].VectorGlyph.JoinPackage.Count)
					{
						// Each outline item of the glyph is copied and passed through
						// RemoveSelection, JoinMenuItem and DeployStub before being appended to
						// the run's path.
						GraphicPath currentGlyphPath = new GraphicPath(state.DeployCommand[countIndex].VectorGlyph.JoinPackage[itemIndex]);
						currentGlyphPath.RemoveSelection(offsetMatrix);
						currentGlyphPath.JoinMenuItem(offsetMatrix.TX, offsetMatrix.TY);
						currentGlyphPath.DeployStub();
						drawPath.QuoteSymbol(currentGlyphPath);
						itemIndex++;
					}
				}
				countIndex++;
			}
			drawPath.CopyStore();
			// A clip path built up by earlier runs in Clip mode is applied and cleared before the
			// next run in any other mode draws.
			if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
			{
				if (state.BuildNode != null)
				{
					this.OnClipPath(state.BuildNode, state, PdfFillMode.Alternative, false);
					state.BuildNode = null;
				}
			}
			// The modes that include clipping apply this run's path as a clip at once. Any mode
			// not listed here draws nothing.
			switch (state.TextRenderingMode)
			{
				case PdfTextRenderingMode.Fill:
					this.OnFillPath(drawPath, state, PdfFillMode.Alternative, true);
					break;
				case PdfTextRenderingMode.Stroke:
					this.OnStrokePath(drawPath, state, true);
					break;
				case PdfTextRenderingMode.FillAndStroke:
					this.OnFillPath(drawPath, state, PdfFillMode.Alternative, true);
					this.OnStrokePath(drawPath, state, true);
					break;
				case PdfTextRenderingMode.FillAndClip:
					this.OnFillPath(drawPath, state, PdfFillMode.Alternative, true);
					this.OnClipPath(drawPath, state, PdfFillMode.Alternative, true);
					break;
				case PdfTextRenderingMode.StrokeAndClip:
					this.OnStrokePath(drawPath, state, true);
					this.OnClipPath(drawPath, state, PdfFillMode.Alternative, true);
					break;
				case PdfTextRenderingMode.FillStrokeAndClip:
					this.OnFillPath(drawPath, state, PdfFillMode.Alternative, true);
					this.OnStrokePath(drawPath, state, true);
					this.OnClipPath(drawPath, state, PdfFillMode.Alternative, true);
					break;
				case PdfTextRenderingMode.Clip:
					// In Clip mode the run is only added to the pending clip path in BuildNode.
					// That clip is applied later by a run in any other mode.
					if (state.BuildNode != null)
					{
						state.BuildNode.QuoteSymbol(drawPath);
					}
					else
					{
						state.BuildNode = drawPath;
					}
					break;
			}
		}
		/// <summary>
		/// Draws each glyph of the run as a form built from the glyph's content stream. The form
		/// gets a synthesized square BBox, the font matrix from InsertNode, and the font's
		/// resources.
		/// </summary>
		private void DrawType3Text(PdfRenderingGraphicsState state)
		{
			PdfMatrix offsetMatrix = null;
			ConnectionService defaultPatternLayout = state.DeleteServer.SelectTreeNode.CopyPage as ConnectionService;
			// A font with no Resources is given the page's Resources. This changes the font
			// dictionary itself.
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
			}
			PdfRenderingGraphicsState imageCurrentState = new PdfRenderingGraphicsState(state);
			// The glyph forms use a copy of the state whose stroke color and color space match the
			// fill ones.
			imageCurrentState.StrokeColor = state.FillColor;
			imageCurrentState.StrokeColorSpace = state.FillColorSpace;
			Double[] glyphMetrics = new Double[3];
			Int32 countIndex = 0;
			while (countIndex < imageCurrentState.DeployCommand.Count)
			{
				offsetMatrix = new PdfMatrix(imageCurrentState.TestToolbar);
				offsetMatrix.TX = imageCurrentState.DeployCommand[countIndex].X;
				offsetMatrix.TY = imageCurrentState.DeployCommand[countIndex].Y;
				// Each glyph's CTM is rebuilt as the text state CTM multiplied by that glyph's
				// offset matrix.
				imageCurrentState.CTM.UpdateFrom(state.CTM);
				imageCurrentState.CTM.Multiply(offsetMatrix);
				PdfMatrix glyphMatrix = defaultPatternLayout.InsertNode;
				PdfStream glyphStream = defaultPatternLayout.CopyActivity(imageCurrentState.DeployCommand[countIndex].GlyphIndex);
				// Glyphs without a stream are skipped.
				if (glyphStream != null)
				{
					Boolean isSuccessful = imageCurrentState.DeleteServer.GenerateControl(imageCurrentState.DeployCommand[countIndex].GlyphIndex, glyphMetrics);
					// When GenerateControl leaves a third metric of 0, 10 is used instead. The
					// BBox is then ±10 times that value; a metric of 0 gives [−100 −100 100 100].
					if (glyphMetrics[2] == 0)
					{
						glyphMetrics[2] = 10;
					}
					glyphStream.Position = 0;
					Byte[] dataBuffer = new Byte[glyphStream.Length];
					glyphStream.Read(dataBuffer, 0, dataBuffer.Length);
					PdfCosStream cosStream = new PdfCosStream();
					cosStream.Stream = dataBuffer;
					PdfCosArray bbox = new PdfCosArray();
					bbox.Add(new PdfCosNumber(-glyphMetrics[2] * 10));
					bbox.Add(new PdfCosNumber(-glyphMetrics[2] * 10));
					bbox.Add(new PdfCosNumber(glyphMetrics[2] * 10));
					bbox.Add(new PdfCosNumber(glyphMetrics[2] * 10));
					cosStream[PdfNames.BBox] = bbox;
					PdfCosArray matrix = new PdfCosArray();
					matrix.Add(new PdfCosNumber(glyphMatrix.M11));
					matrix.Add(new PdfCosNumber(glyphMatrix.M12));
					matrix.Add(new PdfCosNumber(glyphMatrix.M21));
					matrix.Add(new PdfCosNumber(glyphMatrix.M22));
					matrix.Add(new PdfCosNumber(glyphMatrix.TX));
					matrix.Add(new PdfCosNumber(glyphMatrix.TY));
					cosStream[PdfNames.Matrix] = matrix;
					cosStream[PdfNames.Resources] = imageCurrentState.FontDictionary[PdfNames.Resources];
					this.OnDrawForm(cosStream, imageCurrentState, true);
				}
				countIndex++;
			}
		}
		/// <summary>
		/// The original bounds and a copy transformed by pageMatrix are both passed to SaveAspect.
		/// The caller's array is left unchanged.
		/// </summary>
		private void BeginTransparencyGroup(Double[] bounds, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			Double[] formBounds = new Double[bounds.Length];
			Array.Copy(bounds, formBounds, bounds.Length);
			ControlManager.RebuildNode(this.pageMatrix, formBounds);
			this.renderer.SaveAspect(bounds, formBounds, state, group);
		}
		/// <summary>
		/// Closes the group that BeginTransparencyGroup opened. OnDrawForm calls it only after
		/// restoring the form state.
		/// </summary>
		private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.renderer.ProcessToolbar(state, group);
		}
	}
}
