/*
 * Drives drawing of one PdfPage. It builds a device matrix from the crop box (or an annotation
 * rectangle) and the page rotation, joins the page's content streams, and runs
 * PdfPageContentParser instances whose events it forwards to an IPdfGraphics target. Form
 * XObjects, annotation appearances, soft masks, tiling patterns and Type 3 glyphs are each drawn
 * by a nested parser on their own stream that is subscribed to the same handlers, so drawing
 * recurses through BeginFormXObject. All handlers share graphicsEditor, renderingMatrix and the
 * decoder and settings values captured in RenderPageContent or RenderAnnotationContent, so those
 * must run before any parser raises events. DisposeParsers sets a stop flag and stops the parsers
 * in parserList; the render loops check that flag between steps.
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
using MivaFen.Forms;
using MivaFen.Annotations;
using MivaFen.Imaging;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Renders the content and annotations of a single page through event handlers on content
	/// parsers; one instance keeps per-render state in its fields.
	/// </summary>
	internal class Client
	{
		/// <summary>
		/// Scratch path reused by EndText on every text run; its contents are only valid until the
		/// next EndText call, so Clip mode copies it.
		/// </summary>
		private ExtensibleGraphicPath path;
		/// <summary>
		/// Passed to every parser this instance creates; computed per render from the viewer
		/// context, thread count and graphics type.
		/// </summary>
		private bool forThreading;
		private int threadCount;
		/// <summary>
		/// Shared by every parser created by this instance, including nested form, pattern and
		/// glyph parsers.
		/// </summary>
		private byte[] clippingBuffer;
		private bool forNextGenRendering;
		private PdfPage page;
		/// <summary>
		/// Identifier passed to every parser and stamped on each PdfRenderingError this class
		/// records.
		/// </summary>
		private int owner;
		private List<PdfRenderingError> errorList;
		private PdfRenderingErrorHandling errorHandling;
		private PdfMatrix renderingMatrix;
		private IPdfGraphics graphicsEditor;
		/// <summary>
		/// Parsers that are running right now, so DisposeParsers can stop them; each is removed
		/// again once its parse returns.
		/// </summary>
		private List<PdfPageContentParser> parserList;
		private PdfImageDecoderContext imageContext;
		private PdfFontSubstitution fontSubstitution;
		private Dictionary<long, object> objectCache;
		private PdfLayerRenderTarget layerTarget;
		private PdfCosDictionary optionalContentProperties;
		/// <summary>
		/// Stop flag: DisposeParsers sets it and the render loops return early when they see it. No
		/// code in this class clears it, so once set, later RenderPage calls on this instance draw
		/// nothing.
		/// </summary>
		private bool renderToCached;

		/// <summary>
		/// Keeps the caller's error list reference, so errors added during rendering show up in the
		/// caller's list.
		/// </summary>
		internal Client (PdfPage page, int renderingOwner, List<PdfRenderingError> renderingErrorList)
		{
			this.page = page;
			parserList = new List<PdfPageContentParser> ();
			renderToCached = false;
			forNextGenRendering = false;
			owner = renderingOwner;
			errorList = renderingErrorList;
			// 1 << 20 gives a 1,048,576-byte buffer, allocated once per instance and handed to
			// each parser.
			clippingBuffer = new byte[1 << 20];
			path = new ExtensibleGraphicPath ();
		}

		internal int RenderingOwner {
			get {
				return owner;
			}
		}

		/// <summary>
		/// Sets up renderingMatrix for the page and then draws it. zoom and zoomY are passed on to
		/// RenderPageContent unchanged.
		/// </summary>
		internal void RenderPage (PdfTileRenderer tileRenderer, IPdfGraphics graphics, double zoom, double zoomY, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			// When the page has no crop box, the media box is used instead.
			PdfStandardRectangle cropBox = page.CropBox;

			if (cropBox == null) {
				cropBox = page.MediaBox;
			}

			// Round-trips the rectangle through BoundingBox, so the later steps use the
			// coordinates as BoundingBox reports them.
			Rendering.Core.BoundingBox bbox = new Rendering.Core.BoundingBox (cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY);
			cropBox = new PdfStandardRectangle (bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);

			renderingMatrix = new PdfMatrix ();

			double scaleX = 1;
			double scaleY = 1;

			// Combines a translation by the negated lower-left x and upper y, a scale that flips
			// y, and the page rotation into the device matrix that patterns, masks and
			// transparency groups use.
			renderingMatrix.Translate (-cropBox.LLX, -cropBox.URY);
			renderingMatrix.Multiply (PdfMatrix.ScaledMatrix (scaleX, -scaleY), true);
			renderingMatrix.Multiply (PdfMatrix.RotatedMatrix (page.Rotation), true);

			// Either of the two option keys turns on next-generation mode. RenderPageContent later
			// recomputes forNextGenRendering from the first key only.
			if (options.ContainsKey (Constants.GetString (3650)) || options.ContainsKey (Constants.GetString (30406))) {
				forNextGenRendering = true;

				if (settings.RenderingSurface != null) {
					// Moves the surface bounds to a (0, 0) origin and keeps their width and
					// height.
					settings.RenderingSurface.BaseSurface.Bounds = new Rendering.Core.BoundingBox (0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				if (tileRenderer != null) {
					// With a tile renderer, its own matrix for this crop box and rotation replaces
					// the one built above.
					renderingMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix (cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, page.Rotation);
				}
			}

			// Skipped once DisposeParsers has run. graphicsEditor must be set before parsing
			// starts, because every event handler draws through it.
			if (!renderToCached) {
				graphicsEditor = graphics;
				RenderPageContent (graphics, zoom, zoomY, settings, options);
			}
		}

		/// <summary>
		/// Draws a single annotation on its own. The device matrix is built from the annotation's
		/// Rect instead of the crop box. If the annotation has no Rect array, only graphicsEditor
		/// is updated and nothing is drawn.
		/// </summary>
		internal void RenderAnnotation (PdfAnnotation annotation, IPdfGraphics graphicsEditor, double zoom, double zoomY, PdfRendererSettings settings, Dictionary<string, string> options, int appearance)
		{
			this.graphicsEditor = graphicsEditor;
			// Rect is read as llx, lly, urx, ury; the first and fourth values set the translation.
			PdfCosArray rectArray = annotation.CosDictionary [PdfNames.Rect] as PdfCosArray;

			if (rectArray != null) {
				PdfStandardRectangle bbox = new PdfStandardRectangle (rectArray.GetElementAsNumber (0), rectArray.GetElementAsNumber (1), rectArray.GetElementAsNumber (2), rectArray.GetElementAsNumber (3));
				renderingMatrix = new PdfMatrix ();

				double scaleX = 1;
				double scaleY = 1;

				renderingMatrix.Translate (-bbox.LLX, -bbox.URY);
				renderingMatrix.Multiply (PdfMatrix.ScaledMatrix (scaleX, -scaleY), true);
				renderingMatrix.Multiply (PdfMatrix.RotatedMatrix (page.Rotation), true);

				if (options.ContainsKey (Constants.GetString (3650)) || options.ContainsKey (Constants.GetString (30406))) {
					forNextGenRendering = true;

					if (settings.RenderingSurface != null) {
						settings.RenderingSurface.BaseSurface.Bounds = new Rendering.Core.BoundingBox (0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}

				RenderAnnotationContent (annotation, graphicsEditor, zoom, zoomY, settings, options, appearance);
			}
		}

		/// <summary>
		/// Requests a stop. The flag makes the loops in RenderPageContent and
		/// RenderAnnotationContent return at their next check, and Stop is called on each parser
		/// currently in parserList, including nested form parsers.
		/// </summary>
		internal void DisposeParsers ()
		{
			renderToCached = true;

			for (int i = 0; i < parserList.Count; i++) {
				parserList [i].Stop ();
			}
		}

		/// <summary>
		/// Captures the settings into fields that the handlers use, assembles the page content into
		/// one stream, parses it with handlers subscribed, then draws the annotations. Errors are
		/// rethrown or recorded according to settings.ErrorHandling.
		/// </summary>
		private void RenderPageContent (IPdfGraphics graphics, double zoom, double zoomY, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			layerTarget = settings.LayerRenderTarget;
			optionalContentProperties = settings.OptionalContentProperties;
			fontSubstitution = settings.FontSubstitution;
			objectCache = settings.ObjectCache;
			// Overwrites the value RenderPage set, using only the first of its two keys.
			forNextGenRendering = options.ContainsKey (Constants.GetString (3650));
			errorHandling = settings.ErrorHandling;

			PdfStandardRectangle cropBox = page.CropBox;

			if (cropBox == null) {
				cropBox = page.MediaBox;
			}

			// A fresh decoder context per render. Each flag is on only when its option key is
			// present; the values of the options are not read.
			imageContext = new PdfImageDecoderContext ();
			imageContext.DecodeForRendering = options.ContainsKey (Constants.GetString (30431));
			imageContext.DecodeForNextGenEngine = options.ContainsKey (Constants.GetString (3650));
			imageContext.DecodeForNextGenNativeEngine = options.ContainsKey (Constants.GetString (30464));
			imageContext.DecodeToBgra = options.ContainsKey (Constants.GetString (30501));
			imageContext.AlignStrideTo4Bytes = options.ContainsKey (Constants.GetString (30526));
			imageContext.Force32BitImages = options.ContainsKey (Constants.GetString (30565));

			// Contents may be an array of streams or a single stream. If it is neither, stream
			// stays null: no page content is parsed, but annotations are still drawn.
			PdfCosArray streamArray = page.CosDictionary [PdfNames.Contents] as PdfCosArray;
			PdfStream stream = null;

			if (streamArray != null) {
				// The array parts are decoded into a new block stream, with fixed byte pairs
				// written before and after them and one byte written after each part. Elements
				// that are not streams are skipped.
				stream = new PdfBlockStream ();
				stream.WriteByte (113);
				stream.WriteByte (10);

				for (int i = 0; i < streamArray.Length; i++) {
					// Checked for each part, so a stop request aborts the assembly before parsing
					// starts.
					if (renderToCached)
						return;

					PdfCosStream cosStream = streamArray [i] as PdfCosStream;

					if (cosStream != null) {
						cosStream.DecodedStream.WriteTo (stream);
						stream.WriteByte (32);
					}
				}

				stream.WriteByte (81);
				stream.WriteByte (10);
				PdfPageRenderer.PrepareContent (stream, cropBox);
			} else {
				PdfCosStream streamObj = page.CosDictionary [PdfNames.Contents] as PdfCosStream;

				if (streamObj != null) {
					// The single-stream case writes its trailing byte straight into the object
					// returned by DecodedStream.
					stream = streamObj.DecodedStream;
					stream.WriteByte (10);
					PdfPageRenderer.PrepareContent (stream, cropBox);
				}
			}

			if (renderToCached)
				return;

			// Threaded parsing is used for viewer contexts, for an explicit thread count, or when
			// drawing to tile graphics. A thread count of 0 is then raised to 1.
			forThreading = settings.IsViewerContext || settings.RenderThreadCount > 0 || graphics is PdfTileGraphics;
			threadCount = settings.RenderThreadCount;

			if (threadCount == 0) {
				threadCount = 1;
			}

			try {
				PdfPageContentParser renderer = new PdfPageContentParser (objectCache, owner, errorList, clippingBuffer, settings.LayerRenderTarget, settings.OptionalContentProperties, forThreading, threadCount);

				if (stream != null) {
					// Rewinds the stream, because the writes above left its position at the end.
					stream.Position = 0;
					renderer.FontSubstitution = fontSubstitution;
					renderer.ImageDecoderContext = imageContext;
					renderer.Context = page;
					renderer.ErrorHandling = errorHandling;
					// The parser is registered and subscribed only for the length of the parse, so
					// its events reach the handlers and DisposeParsers can stop it.
					parserList.Add (renderer);
					Subscribe (renderer);
					renderer.ParseContent (stream, true, true);
					Unsubscribe (renderer);
					parserList.Remove (renderer);
				}

				// The caller's text, image and graphics switches are saved and then forced on, so
				// annotation appearances draw all their content. The finally block restores them
				// even on an exception or on the early return at the stop check.
				bool renderText = settings.RenderText;
				bool renderImages = settings.RenderImages;
				bool renderGraphics = settings.RenderGraphics;

				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;

				try {
				// Annotations are drawn only when settings.Data is null.
				if (settings.Data == null) {
					for (int i = 0; i < page.Annotations.Count; i++) {
						if (renderToCached)
							return;

						bool visible = true;

						// An annotation with an OC dictionary is shown only if the page parser
						// reports it visible for the layer target; one without OC counts as
						// visible.
						if (page.Annotations [i].CosDictionary [PdfNames.OC] is PdfCosDictionary)
							visible = renderer.IsVisible ((PdfCosDictionary)page.Annotations [i].CosDictionary [PdfNames.OC], settings.LayerRenderTarget);

						if (visible) {
							// Widgets are skipped when hidden or when form fields are turned off.
							// Other annotations are skipped when annotations are turned off or
							// when they are Hidden or Invisible.
							if (page.Annotations [i].Type == PdfAnnotationType.Widget) {
								if ((page.Annotations [i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden || !settings.RenderFormFields)
									continue;
							} else if (!settings.RenderAnnotations || page.Annotations [i].Hidden || page.Annotations [i].Invisible) {
								continue;
							}

							// -1 means that checkbox widgets use their current checked state.
							RenderAnnotation (page.Annotations [i], -1);
						}
					}
				}
				} finally {
					settings.RenderText = renderText;
					settings.RenderImages = renderImages;
					settings.RenderGraphics = renderGraphics;
				}

				graphics.DisposeParsers ();
			} catch (PdfInvalidPageContentException) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.TreatErrorsAsWarnings || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			} catch (PdfInvalidDataException) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			} catch (Exception ex) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				PdfRenderingError error = new PdfRenderingError (owner, PdfRenderingErrorType.GenericError, (ex.Message));
				errorList.Add (error);
			}
		}

		/// <summary>
		/// Captures the same settings fields as RenderPageContent, then draws one annotation's
		/// appearance through the private RenderAnnotation. It uses the same three-way exception
		/// policy.
		/// </summary>
		internal void RenderAnnotationContent (PdfAnnotation annotation, IPdfGraphics graphics, double zoom, double zoomY, PdfRendererSettings settings, Dictionary<string, string> options, int appearance)
		{
			layerTarget = settings.LayerRenderTarget;
			optionalContentProperties = settings.OptionalContentProperties;
			fontSubstitution = settings.FontSubstitution;
			objectCache = settings.ObjectCache;
			forNextGenRendering = options.ContainsKey (Constants.GetString (3650));
			errorHandling = settings.ErrorHandling;

			imageContext = new PdfImageDecoderContext ();
			imageContext.DecodeForRendering = options.ContainsKey (Constants.GetString (30431));
			imageContext.DecodeForNextGenEngine = options.ContainsKey (Constants.GetString (3650));
			imageContext.DecodeForNextGenNativeEngine = options.ContainsKey (Constants.GetString (30464));
			imageContext.DecodeToBgra = options.ContainsKey (Constants.GetString (30501));
			imageContext.AlignStrideTo4Bytes = options.ContainsKey (Constants.GetString (30526));
			imageContext.Force32BitImages = options.ContainsKey (Constants.GetString (30565));

			// Returns before drawing once DisposeParsers has set the stop flag.
			if (renderToCached)
				return;

			forThreading = settings.IsViewerContext || settings.RenderThreadCount > 0 || graphics is PdfTileGraphics;
			threadCount = settings.RenderThreadCount;

			if (threadCount == 0) {
				threadCount = 1;
			}

			try {
				new PdfPageContentParser (objectCache, owner, errorList, clippingBuffer, settings.LayerRenderTarget, settings.OptionalContentProperties, forThreading, threadCount);
				RenderAnnotation (annotation, appearance);
				graphics.DisposeParsers ();
			} catch (PdfInvalidPageContentException) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.TreatErrorsAsWarnings || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			} catch (PdfInvalidDataException) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			} catch (Exception ex) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				PdfRenderingError error = new PdfRenderingError (this.owner, PdfRenderingErrorType.GenericError, (ex.Message));
				errorList.Add (error);
			}
		}

		/// <summary>
		/// Picks an appearance stream and maps its form bounding box onto the annotation rectangle.
		/// For checkbox widgets, appearance -1 follows Checked, 1 selects the checked appearance,
		/// and any other value selects the unchecked one.
		/// </summary>
		private void RenderAnnotation (PdfAnnotation annotation, int appearance)
		{
			PdfCosStream appStream = null;
			PdfCheckWidget chkWidget = annotation as PdfCheckWidget;
			if (chkWidget != null) {
				PdfAnnotationAppearance chkApp = (appearance == -1 ? chkWidget.Checked : appearance == 1) ? chkWidget.CheckedStateNormalAppearance : chkWidget.UncheckedStateNormalAppearance;
				if (chkApp != null)
					appStream = chkApp.CosDictionary as PdfCosStream;
			} else if (annotation.NormalAppearance != null)
				appStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;

			// Only non-checkbox annotations without a stream get a generated appearance, and only
			// when their visual rectangle has positive width and height.
			if (appStream == null && chkWidget == null) {
				if (annotation.VisualRectangle != null) {
					PdfVisualRectangle visualRect = annotation.VisualRectangle;
					if (visualRect.Width > 0 && visualRect.Height > 0) {
						annotation.CreateAppearance (true);
						if (annotation.NormalAppearance != null)
							appStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
					}
				}
			}

			if (appStream != null) {
				PdfCosArray annotBBox = annotation.CosDictionary [PdfNames.Rect] as PdfCosArray;
				if (annotBBox != null) {
					double x1 = annotBBox.GetElementAsNumber (0);
					double y1 = annotBBox.GetElementAsNumber (1);
					double x2 = annotBBox.GetElementAsNumber (2);
					double y2 = annotBBox.GetElementAsNumber (3);

					// The Rect corners are normalized so that x1 <= x2 and y1 <= y2; for example
					// [300, 250, 100, 200] becomes 100, 200, 300, 250.
					if (x2 < x1) {
						double temp = x2;
						x2 = x1;
						x1 = temp;
					}
					if (y2 < y1) {
						double temp = y2;
						y2 = y1;
						y1 = temp;
					}

					double width = x2 - x1;
					double height = y2 - y1;

					PdfCosArray bboxArray = appStream [PdfNames.BBox] as PdfCosArray;

					// Appearances are skipped when the stream has no BBox or when the rectangle
					// has zero width or height or is 65535 units or more on a side.
					if (bboxArray != null && width != 0 && height != 0 && width < 65535 && height < 65535) {
						double[] formBBox = new double[] { bboxArray.GetElementAsNumber (0), bboxArray.GetElementAsNumber (1), bboxArray.GetElementAsNumber (2), bboxArray.GetElementAsNumber (3) };

						if (formBBox [2] < formBBox [0]) {
							double temp = formBBox [2];
							formBBox [2] = formBBox [0];
							formBBox [0] = temp;
						}
						if (formBBox [3] < formBBox [1]) {
							double temp = formBBox [3];
							formBBox [3] = formBBox [1];
							formBBox [1] = temp;
						}

						PdfCosArray matrixArray = appStream [PdfNames.Matrix] as PdfCosArray;

						// The form BBox is passed through the form's Matrix (identity if missing)
						// before the scale is worked out.
						MatrixUtils.TransformBBox (matrixArray != null ? MatrixUtils.GetMatrix (matrixArray) : new PdfMatrix (), formBBox);

						// The scale and translation map the transformed BBox onto the Rect.
						// Example: Rect [100, 200, 300, 250] with BBox [0, 0, 100, 25] gives scale
						// 2 by 2 and translation (100, 200), so the CTM is (2, 0, 0, 2, 100, 200).
						// A zero-size BBox axis gives a scale of 0.
						double scaleX = (formBBox [2] == formBBox [0]) ? (0) : (width / (formBBox [2] - formBBox [0]));
						double scaleY = (formBBox [3] == formBBox [1]) ? (0) : (height / (formBBox [3] - formBBox [1]));

						double translateX = x1 - formBBox [0] * scaleX;
						double translateY = y1 - formBBox [1] * scaleY;

						PdfRenderingGraphicsState state = new PdfRenderingGraphicsState ();
						state.CTM = new PdfMatrix (scaleX, 0, 0, scaleY, translateX, translateY);

						// BeginFormXObject combines this CTM with the form's own Matrix and parses
						// the appearance with a nested parser.
						BeginFormXObject (appStream, state, false);
					}
				}
			}
		}

		/// <summary>
		/// Connects every parser event to this instance's handlers. It must be paired with
		/// Unsubscribe, or the parser keeps references to this client.
		/// </summary>
		private void Subscribe (PdfPageContentParser contentParser)
		{
			contentParser.SaveState += SaveState;
			contentParser.RestoreState += RestoreState;
			contentParser.StateChanged += UpdateState;
			contentParser.StrokePath += StrokePath;
			contentParser.FillPath += FillPath;
			contentParser.FillAndStrokePath += FillAndStrokePath;
			contentParser.ClipPath += ClipPath;
			contentParser.FillShading += FillShading;
			contentParser.ExtGStateApplied += ApplyExtGState;
			contentParser.InlineImage += InlineImage;
			contentParser.NamedImage += NamedImage;
			contentParser.FormXObject += BeginFormXObject;
			contentParser.PatternSelected += SetPattern;
			contentParser.EndText += EndText;
		}

		private void Unsubscribe (PdfPageContentParser contentParser)
		{
			contentParser.SaveState -= SaveState;
			contentParser.RestoreState -= RestoreState;
			contentParser.StateChanged -= UpdateState;
			contentParser.StrokePath -= StrokePath;
			contentParser.FillPath -= FillPath;
			contentParser.FillAndStrokePath -= FillAndStrokePath;
			contentParser.ClipPath -= ClipPath;
			contentParser.FillShading -= FillShading;
			contentParser.ExtGStateApplied -= ApplyExtGState;
			contentParser.InlineImage -= InlineImage;
			contentParser.NamedImage -= NamedImage;
			contentParser.FormXObject -= BeginFormXObject;
			contentParser.PatternSelected -= SetPattern;
			contentParser.EndText -= EndText;
		}

		/// <summary>
		/// Forwards to graphicsEditor; BeginFormXObject also uses it to bracket form content.
		/// </summary>
		private void SaveState (PdfRenderingGraphicsState state)
		{
			graphicsEditor.BeginState (state);
		}

		private void RestoreState (PdfRenderingGraphicsState state)
		{
			graphicsEditor.RestoreState (state);
		}

		private void UpdateState (PdfRenderingGraphicsState state)
		{
			graphicsEditor.UpdateState (state);
		}

		/// <summary>
		/// Strokes a path. With a pattern color space and a set pattern, the path becomes a
		/// temporary clip and is filled with the shading or painted with the tiling pattern.
		/// Otherwise it is stroked plainly. Nothing is drawn when the stroke color space is null.
		/// </summary>
		private void StrokePath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool doFilling)
		{
			if (state.StrokeColorSpace != null) {
				if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern) {
					if (state.StrokePattern != null) {
						if (state.StrokePattern.Shading != null) {
							// The temporary clip is dropped again: ClipDepth is lowered by one and
							// the saved state is restored, so the pattern clip does not carry over
							// into later drawing.
							graphicsEditor.BeginState (state);
							graphicsEditor.ModifyClipToPath (path, state);
							graphicsEditor.MaskClipToShading (state.StrokePattern.Shading, state, false, true);
							state.ClipDepth--;
							graphicsEditor.RestoreState (state);
						} else {
							graphicsEditor.BeginState (state);
							graphicsEditor.ModifyClipToPath (path, state);
							graphicsEditor.PaintShapeWithPattern (path, state, renderingMatrix, true);
							state.ClipDepth--;
							graphicsEditor.RestoreState (state);
						}

						return;
					}
				}

				// Also reached for a pattern color space whose StrokePattern is null.
				graphicsEditor.PaintShape (path, state, doFilling);
			}
		}

		/// <summary>
		/// The fill counterpart of StrokePath. It uses the same pattern and shading paths, passes
		/// the winding rule through, and draws nothing when FillColorSpace is null.
		/// </summary>
		private void FillPath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode windingRule, bool doStroking)
		{
			if (state.FillColorSpace != null) {
				if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern) {
					if (state.FillPattern != null) {
						if (state.FillPattern.Shading != null) {
							graphicsEditor.BeginState (state);
							graphicsEditor.ModifyClipToPath (path, state, windingRule, doStroking);
							graphicsEditor.MaskClipToShading (state.FillPattern.Shading, state, doStroking, false);
							state.ClipDepth = state.ClipDepth - 1;
							graphicsEditor.RestoreState (state);
						} else {
							graphicsEditor.BeginState (state);
							graphicsEditor.ModifyClipToPath (path, state, windingRule, doStroking);
							graphicsEditor.PaintShapeWithPattern (path, state, renderingMatrix, doStroking);
							state.ClipDepth = state.ClipDepth - 1;
							graphicsEditor.RestoreState (state);
						}

						return;
					}
				}

				graphicsEditor.FillShape (path, state, windingRule, doStroking);
			}
		}

		/// <summary>
		/// Fills first and then strokes, so the stroke is drawn over the fill. The fourth argument
		/// is passed to both calls as their stroking or filling flag.
		/// </summary>
		private void FillAndStrokePath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode windingRule, bool useQuadratic)
		{
			FillPath (path, state, windingRule, useQuadratic);
			double currentMiterLimit = state.MiterLimit;
			// For a zero line width, the miter limit is set to 0 only during the stroke and
			// restored afterwards.
			if (state.LineWidth == 0)
				state.MiterLimit = 0;
			StrokePath (path, state, useQuadratic);
			if (state.LineWidth == 0)
				state.MiterLimit = currentMiterLimit;
		}

		private void ClipPath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode windingRule, bool useQuadratic)
		{
			// Closes the last figure of the given path object itself before clipping to it.
			path.CloseFigure ();
			graphicsEditor.ModifyClipToPath (path, state, windingRule, useQuadratic);
		}

		private void FillShading (GraphicShading shading, PdfRenderingGraphicsState state)
		{
			graphicsEditor.MaskClipToShading (shading, state, true, false);
		}

		private void InlineImage (GraphicImage image, PdfRenderingGraphicsState state)
		{
			graphicsEditor.DrawImage (image, state);
		}

		private void NamedImage (GraphicImage image, PdfRenderingGraphicsState state)
		{
			graphicsEditor.MaskClipToImage (image, state);
		}

		/// <summary>
		/// Draws a form XObject stream with a nested parser. The form CTM is the current CTM
		/// multiplied by the form's Matrix. Content is clipped to the form BBox and wrapped in a
		/// transparency group when the form defines one. Forms nested inside a form call back into
		/// this method through the subscribed FormXObject event.
		/// </summary>
		private void BeginFormXObject (PdfCosStream stream, PdfRenderingGraphicsState state, bool isGlyph)
		{
			PdfMatrix matrix = new PdfMatrix (state.CTM);
			PdfFormXObject formObj = new PdfFormXObject (stream);
			PdfMatrix contentMatrix = formObj.Matrix;
			if (contentMatrix != null)
				matrix.Multiply (contentMatrix, false);
			PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState (state);
			formState.IsFormXObject = true;
			formState.CTM = matrix;
			formState.IdString = Constants.GetString (30598);
			// A form without a BBox array is not drawn.
			PdfCosArray arrayBB = stream [PdfNames.BBox] as PdfCosArray;
			if (arrayBB != null) {
				double[] bbox = CosUtils.ToDoubleArray (arrayBB);

				// A BBox of exactly (32768, 32768, -32768, -32768) makes the method return without
				// drawing.
				if (bbox [0] == 32768 && bbox [1] == 32768 && bbox [2] == -32768 && bbox [3] == -32768) {
					return;
				} else {
					if (bbox.Length >= 4) {
						ExtensibleGraphicPath newPath = new RectanglePath (bbox);

						// Outside next-generation mode, the BBox is moved into form-space
						// coordinates via the form CTM. This happens when a blend mode or soft
						// mask is active, or when a transparency group is present; the two
						// conditions exclude each other, so the transform is applied at most once.
						if (state.BlendMode != PdfBlendMode.Normal || state.SoftMaskDictionary != null) {
							if (!forNextGenRendering)
								MatrixUtils.TransformBBox (matrix, bbox);
						}

						PdfTransparencyGroup tGroup = formObj.TransparencyGroup as PdfTransparencyGroup;

						if (tGroup != null) {
							if (state.BlendMode == PdfBlendMode.Normal && state.SoftMaskDictionary == null) {
								if (!forNextGenRendering)
									MatrixUtils.TransformBBox (matrix, bbox);
							}

							// The group is begun before the state save and ended after the state
							// restore, so it encloses the clip and all of the form content.
							BeginTransparencyGroup (bbox, formState, tGroup);
						}

						SaveState (formState);
						// Clips the form content to its BBox rectangle inside the saved state.
						ClipPath (newPath, formState, PdfFillMode.Winding, false);

						PdfPageContentParser formParser = new PdfPageContentParser (formState, objectCache, owner, errorList, clippingBuffer, layerTarget, optionalContentProperties, forThreading, threadCount);
						formParser.ErrorHandling = errorHandling;
						formParser.FontSubstitution = fontSubstitution;
						formParser.Context = new PdfFormXObject (stream);
						formParser.ImageDecoderContext = imageContext;
						// Registering the nested parser lets DisposeParsers stop a deep form as
						// well.
						parserList.Add (formParser);

						Subscribe (formParser);
						try {
							formParser.ParseContent (stream.DecodedStream, true, false);
						} catch (PdfInvalidPageContentException) {
							// Invalid content inside a form follows the same rethrow rule as page
							// content; otherwise that form's parse ends quietly and cleanup
							// continues.
							if (errorHandling == PdfRenderingErrorHandling.TreatErrorsAsWarnings || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
								throw;
						}

						// Cleanup runs in reverse order of setup: finish parsing, detach handlers,
						// unregister, restore the state, then close the group.
						formParser.HandleEndParsing ();
						Unsubscribe (formParser);
						parserList.Remove (formParser);
						RestoreState (formState);

						if (tGroup != null)
							ApplyTransparencyGroup (state, tGroup);
					}
				}
			}
		}

		/// <summary>
		/// Applies an ExtGState. When a soft mask is set, the mask area is mapped, the mask form is
		/// drawn in a plain state, and the mask is applied before the remaining ExtGState values.
		/// </summary>
		private void ApplyExtGState (PdfRenderingGraphicsState state)
		{
			if (state.SoftMaskDictionary != null) {
				double[] bBox = CosUtils.ToDoubleArray (state.SoftMaskDictionary.Mask.CosDictionary [PdfNames.BBox] as PdfCosArray);
				PdfMatrix groupMatrixTemp = new PdfMatrix (state.CTM);
				// Keeps the original CTM so it can be put back after MapMask.
				PdfMatrix maskMatrixTemp = state.CTM;

				if (state.SoftMaskDictionary.Mask.Matrix != null)
					groupMatrixTemp.Multiply (state.SoftMaskDictionary.Mask.Matrix, false);

				// Next-generation mode passes the group matrix through the CTM. Otherwise the BBox
				// is converted to device space by the group matrix and then renderingMatrix.
				if (forNextGenRendering) {
					state.CTM = groupMatrixTemp;
				} else {
					MatrixUtils.TransformBBox (groupMatrixTemp, bBox);
					MatrixUtils.TransformBBox (renderingMatrix, bBox);
				}

				graphicsEditor.MapMask (bBox, state);

				state.CTM = maskMatrixTemp;

				// The mask content is drawn with no soft mask, Normal blend and full alpha, so
				// drawing the mask does not apply a mask again or blend.
				PdfRenderingGraphicsState maskState = new PdfRenderingGraphicsState (state);
				maskState.SoftMaskDictionary = null;
				maskState.BlendMode = PdfBlendMode.Normal;
				maskState.FillAlpha = 1d;
				maskState.StrokeAlpha = 1d;

				// The mask's TransparencyGroup is cleared while the mask form is drawn and put
				// back afterwards.
				PdfGroupXObject maskTransparencyGroupTemp = state.SoftMaskDictionary.Mask.TransparencyGroup;
				state.SoftMaskDictionary.Mask.TransparencyGroup = null;
				BeginFormXObject (state.SoftMaskDictionary.Mask.CosDictionary as PdfCosStream, maskState, false);
				state.SoftMaskDictionary.Mask.TransparencyGroup = maskTransparencyGroupTemp;

				graphicsEditor.MaskGraphics (state);
			}

			graphicsEditor.ApplyExtGState (state);
		}

		private void BeginPattern (GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			graphicsEditor.BeginPattern (pattern, state);
		}

		private void EndPattern (GraphicPattern pattern)
		{
			graphicsEditor.EndPattern (pattern);
		}

		/// <summary>
		/// Handles only pattern type 1 (the default when the key is missing); other types leave the
		/// state unchanged. The pattern cell is parsed into graphicsEditor between BeginPattern and
		/// EndPattern, and the pattern is then stored as the stroke or fill pattern.
		/// </summary>
		private void SetPattern (PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke)
		{
			if ((int)patternDictionary.GetKeyValueAsNumber (PdfNames.PatternType, 1) == 1) {
				PdfTilingPattern tilingPattern = null;
				// PaintType defaults to 1, which selects a colored tiling pattern; any other value
				// selects an uncolored one.
				int paintType = (int)patternDictionary.GetKeyValueAsNumber (PdfNames.PaintType, 1);

				if (paintType == 1) {
					tilingPattern = new PdfColoredTilingPattern (1, 1);
				} else {
					tilingPattern = new PdfUncoloredTilingPattern (1, 1);
				}

				tilingPattern.PatternContainer = new PdfFormXObject (patternDictionary as PdfCosStream);

				GraphicPattern pattern = new GraphicPattern ();
				// XStep and YStep default to 0, and Matrix defaults to identity when missing.
				pattern.XStep = patternDictionary.GetKeyValueAsNumber (PdfNames.XStep, 0);
				pattern.YStep = patternDictionary.GetKeyValueAsNumber (PdfNames.YStep, 0);

				double[] matrixValues = new double[] { 1, 0, 0, 1, 0, 0 };
				PdfCosArray matrixArray = patternDictionary [PdfNames.Matrix] as PdfCosArray;

				if (matrixArray != null) {
					matrixValues = CosUtils.ToDoubleArray (matrixArray);
				}

				pattern.Matrix = new PdfMatrix (matrixValues [0], matrixValues [1], matrixValues [2], matrixValues [3], matrixValues [4], matrixValues [5]);

				PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState ();
				patternState.CTM = new PdfMatrix (pattern.Matrix);

				PdfCosArray bboxArray = patternDictionary [PdfNames.BBox] as PdfCosArray;

				if (bboxArray != null) {
					double[] bbox = CosUtils.ToDoubleArray (bboxArray);

					// The cell content is drawn only for a BBox of at least four numbers, but the
					// pattern is assigned to the state either way.
					if (bbox.Length >= 4) {
						pattern.Bbox = bbox;
						BeginPattern (pattern, patternState);

						// The cell is parsed with the AllContent layer target instead of the
						// configured one. This parser is not added to parserList.
						PdfPageContentParser patternParser = new PdfPageContentParser (patternState, objectCache, owner, errorList, clippingBuffer, PdfLayerRenderTarget.AllContent, optionalContentProperties, forThreading, threadCount);
						patternParser.Context = tilingPattern.PatternContainer;
						patternParser.ImageDecoderContext = imageContext;
						patternParser.ErrorHandling = errorHandling;

						Subscribe (patternParser);
						patternParser.ParseContent ((patternDictionary as PdfCosStream).DecodedStream, true, true);
						Unsubscribe (patternParser);

						EndPattern (pattern);
					}
				}

				double[] color;
				PdfPatternColorSpace patternColorSpace;

				if (isStroke) {
					color = state.StrokeColor;
					state.StrokePattern = pattern;
					patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
				} else {
					color = state.FillColor;
					state.FillPattern = pattern;
					patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
				}

				// For paint type 2, the second entry of the pattern color space array names the
				// base space: one of three names selects RGB, CMYK or gray. The current color is
				// converted to RGB for ArgbFill.
				if (paintType == 2) {
					PdfColorSpace baseColorSpace = null;
					PdfCosArray colorSpaceArray = patternColorSpace.CosObject as PdfCosArray;

					if (colorSpaceArray != null && colorSpaceArray.Length > 1 && colorSpaceArray [1] is PdfCosName) {
						string colorSpaceName = (colorSpaceArray [1] as PdfCosName).Value;

						if (colorSpaceName == Constants.GetString (3009)) {
							baseColorSpace = new PdfRgbColorSpace ();
						} else if (colorSpaceName == Constants.GetString (3030)) {
							baseColorSpace = new PdfCmykColorSpace ();
						} else if (colorSpaceName == Constants.GetString (3053)) {
							baseColorSpace = new PdfGrayColorSpace ();
						}

						if (baseColorSpace != null) {
							byte[] rgb = new byte[3];
							baseColorSpace.ConvertToRgb (color, 0, rgb, 0);
							// -16777216 sets only the top byte to 255; RGB (255, 128, 0) adds
							// 16711680 + 32768 + 0.
							pattern.ArgbFill = -16777216 + (rgb [0] << 16) + (rgb [1] << 8) + rgb [2];
						}
					}
				}
			}
		}

		/// <summary>
		/// Turns the glyphs collected for a text run into one path and draws it according to the
		/// text rendering mode. Type 3 fonts are drawn as glyph forms instead.
		/// </summary>
		private void EndText (PdfRenderingGraphicsState state)
		{
			if (state.TextFont.Program.BaseFont.FontType == FontTypes.Type3) {
				RenderType3Text (state);
				return;
			}

			PdfMatrix glyphMatrix = null;
			path.Reset ();
			int startIndex = 0;

			for (int i = 0; i < state.GlyphStack.Count; i++) {
				// Each glyph uses the text matrix with its translation replaced by the glyph
				// position.
				glyphMatrix = new PdfMatrix (state.TextMatrix);
				glyphMatrix.TX = state.GlyphStack [i].X;
				glyphMatrix.TY = state.GlyphStack [i].Y;

				if (state.GlyphStack [i].VectorGlyph != null) {
					for (int j = 0; j < state.GlyphStack [i].VectorGlyph.Paths.Count; j++) {
						// The move goes to the glyph origin before the start index is taken, so
						// Transform only touches the points added for this subpath.
						path.MoveTo (glyphMatrix.TX, glyphMatrix.TY);
						startIndex = path.PointsCount;
						path.AddPath (state.GlyphStack [i].VectorGlyph.Paths [j]);
						path.Transform (glyphMatrix, startIndex);
						path.CloseFigure ();
					}
				}
			}

			path.Complete ();

			// A clip gathered by earlier Clip-mode text is applied when a later text run uses any
			// other mode, and is then cleared.
			if (state.TextRenderingMode != PdfTextRenderingMode.Clip && state.TextClipPath != null) {
				ClipPath (state.TextClipPath, state, PdfFillMode.Winding, false);
				state.TextClipPath = null;
			}

			switch (state.TextRenderingMode) {
			case PdfTextRenderingMode.Fill:
				FillPath (path, state, PdfFillMode.Winding, true);
				break;
			case PdfTextRenderingMode.Stroke:
				StrokePath (path, state, true);
				break;
			case PdfTextRenderingMode.FillAndStroke:
				FillPath (path, state, PdfFillMode.Winding, true);
				StrokePath (path, state, true);
				break;
			case PdfTextRenderingMode.FillAndClip:
				FillPath (path, state, PdfFillMode.Winding, true);
				ClipPath (path, state, PdfFillMode.Winding, true);
				break;
			case PdfTextRenderingMode.StrokeAndClip:
				StrokePath (path, state, true);
				ClipPath (path, state, PdfFillMode.Winding, true);
				break;
			case PdfTextRenderingMode.FillStrokeAndClip:
				FillPath (path, state, PdfFillMode.Winding, true);
				StrokePath (path, state, true);
				ClipPath (path, state, PdfFillMode.Winding, true);
				break;
			// Clip mode draws nothing. It gathers glyph outlines in TextClipPath, copying the
			// shared path because the next EndText resets it.
			case PdfTextRenderingMode.Clip:
				if (state.TextClipPath != null) {
					state.TextClipPath.AddPath (path);
				} else {
					state.TextClipPath = new ExtensibleGraphicPath (path);
				}
				break;
			}
		}

		/// <summary>
		/// Draws each Type 3 glyph as a form XObject built from the glyph program. The form uses
		/// the font matrix and a square BBox, and the glyph's CTM is the text CTM times its
		/// position matrix.
		/// </summary>
		private void RenderType3Text (PdfRenderingGraphicsState state)
		{
			PdfMatrix glyphMatrix = null;
			Type3Font font = state.TextFont.Program.BaseFont as Type3Font;

			// A font dictionary without Resources gets the page's Resources written into it, so
			// glyph programs can resolve names.
			if (state.FontDictionary [PdfNames.Resources] == null) {
				state.FontDictionary [PdfNames.Resources] = page.CosDictionary [PdfNames.Resources];
			}

			PdfRenderingGraphicsState glyphState = new PdfRenderingGraphicsState (state);
			// Stroke color is taken from the fill color for glyph drawing.
			glyphState.StrokeColor = state.FillColor;
			glyphState.StrokeColorSpace = state.FillColorSpace;

			double[] glyphMetrics = new double[3];

			for (int i = 0; i < glyphState.GlyphStack.Count; i++) {
				glyphMatrix = new PdfMatrix (glyphState.TextMatrix);
				glyphMatrix.TX = glyphState.GlyphStack [i].X;
				glyphMatrix.TY = glyphState.GlyphStack [i].Y;
				glyphState.CTM.UpdateFrom (state.CTM);
				glyphState.CTM.Multiply (glyphMatrix);
				PdfMatrix fontMatrix = font.FontMatrix;
				PdfStream glyphStream = font.GetGlyphProgram (glyphState.GlyphStack [i].GlyphIndex);

				if (glyphStream != null) {
					glyphState.TextFont.GetGlyphMetrics (glyphState.GlyphStack [i].GlyphIndex, glyphMetrics);

					// A zero third metric becomes 10, giving a BBox of (-100, -100, 100, 100); a
					// metric of 0.5 gives (-5, -5, 5, 5).
					if (glyphMetrics [2] == 0)
						glyphMetrics [2] = 10;

					glyphStream.Position = 0;
					// The glyph program is copied into a new stream with BBox, Matrix and
					// Resources set, so BeginFormXObject can treat it like any form.
					byte[] glyphData = new byte [glyphStream.Length];
					glyphStream.Read (glyphData, 0, glyphData.Length);

					PdfCosStream gData = new PdfCosStream ();
					gData.Stream = glyphData;

					PdfCosArray bbox = new PdfCosArray ();
					bbox.Add (new PdfCosNumber (-glyphMetrics [2] * 10));
					bbox.Add (new PdfCosNumber (-glyphMetrics [2] * 10));
					bbox.Add (new PdfCosNumber (glyphMetrics [2] * 10));
					bbox.Add (new PdfCosNumber (glyphMetrics [2] * 10));
					gData [PdfNames.BBox] = bbox;
					PdfCosArray matrix = new PdfCosArray ();
					matrix.Add (new PdfCosNumber (fontMatrix.M11));
					matrix.Add (new PdfCosNumber (fontMatrix.M12));
					matrix.Add (new PdfCosNumber (fontMatrix.M21));
					matrix.Add (new PdfCosNumber (fontMatrix.M22));
					matrix.Add (new PdfCosNumber (fontMatrix.TX));
					matrix.Add (new PdfCosNumber (fontMatrix.TY));
					gData [PdfNames.Matrix] = matrix;
					gData [PdfNames.Resources] = glyphState.FontDictionary [PdfNames.Resources];

					BeginFormXObject (gData, glyphState, true);
				}
			}
		}

		/// <summary>
		/// Passes the group both its form-space BBox and a copy converted to device space by
		/// renderingMatrix; the caller's array is left unchanged.
		/// </summary>
		private void BeginTransparencyGroup (double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			double[] transformedBBox = new double[bbox.Length];
			Array.Copy (bbox, transformedBBox, bbox.Length);
			MatrixUtils.TransformBBox (renderingMatrix, transformedBBox);
			graphicsEditor.BeginTransparencyGroup (bbox, transformedBBox, state, group);
		}

		private void ApplyTransparencyGroup (PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			graphicsEditor.EndTransparencyGroup (state, group);
		}
	}
}
