/*
 * Renders one PDF page, or one annotation, by parsing content streams with ViewInvoker parsers.
 * Every drawing event the parsers raise is forwarded to the DiskInvoker client held in renderer.
 * BatchBuildTemplate or NavigateConnection must run first, because they build nextTile, the
 * page-to-device matrix that later handlers read. They then reach RenderPage or BuildConnection,
 * which copy settings into fields shared by every nested parser. Forms, annotation appearances,
 * soft masks, tiling patterns and synthetic glyphs recurse through RenderForm or new parsers.
 * Running parsers are listed in tileRenderers so CloseResource can stop them.
 */
using System;
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	class DomainStream {
		/// <summary>
		/// Glyph outline accumulator used by OnShowText. It comes from settings when supplied and
		/// is handed to every form and pattern parser, so it is shared across calls.
		/// </summary>
		MivaFen.Rendering.Core.ExtensibleGraphicPath textPath;
		/// <summary>
		/// Computed in RenderPage or BuildConnection and passed unchanged to every ViewInvoker this
		/// instance builds, together with container_index.
		/// </summary>
		bool container_apply_transforms;
		int container_index;
		/// <summary>
		/// Work buffer shared by all parsers created by this instance; see the constructor for
		/// where it comes from.
		/// </summary>
		byte[] Buffer;
		/// <summary>
		/// When true, RenderForm and OnApplySoftMask skip passing bounds through
		/// DatabaseScope.JoinPlugin, and OnApplySoftMask swaps the CTM instead.
		/// </summary>
		bool container_restore_clip;
		PdfPage container;
		int pageIndex;
		List<PdfRenderingError> errors;
		PdfRenderingErrorHandling error_handling;
		/// <summary>
		/// Built by BatchBuildTemplate or NavigateConnection. Tiling pattern paints, soft mask
		/// bounds and transparency group bounds use it, so it stays null until one of those entry
		/// points has run.
		/// </summary>
		PdfMatrix nextTile;
		DiskInvoker renderer;
		/// <summary>
		/// Parsers that are parsing right now, so CloseResource can stop them; each is added just
		/// before parsing and removed after.
		/// </summary>
		List<ViewInvoker> tileRenderers;
		PdfImageDecoderContext imageDecoderContext;
		PdfFontSubstitution handlingFonts;
		Dictionary<long, object> pdf_object_cache;
		PdfLayerRenderTarget layerTarget;
		PdfCosDictionary settingsDictionary;
		/// <summary>
		/// Only the constructor clears this and only CloseResource sets it, so once an instance is
		/// cancelled it never renders again.
		/// </summary>
		bool renderThreadCanceled;

		/// <summary>
		/// The errors list belongs to the caller; rendering errors for this page are appended to
		/// it.
		/// </summary>
		internal DomainStream (PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> errors)
		{
			this.container = page;
			this.tileRenderers	= new List<ViewInvoker> ();
			this.renderThreadCanceled	= false;
			this.container_restore_clip	= false;
			this.pageIndex	= pageIndex;
			this.errors	= errors;
			// The work buffer from settings is reused when present; otherwise 1,048,576 bytes
			// (1024 * 1024) are allocated.
			if (settings.InternalContext.RenderListWorkbuffer != null)
				this.Buffer	= settings.InternalContext.RenderListWorkbuffer;
			else
				this.Buffer	= new byte [1048576];
			// A shared path from settings gets PrintActivity called on it before this instance
			// uses it.
			if (settings.InternalContext.ParsingGraphicPath != null) {
				this.textPath	= settings.InternalContext.ParsingGraphicPath;
				this.textPath.PrintActivity ();
			} else
				this.textPath	= new MivaFen.Rendering.Core.ExtensibleGraphicPath ();
		}

		/// <summary>
		/// Exposes the page index given to the constructor.
		/// </summary>
		internal int EnableMemory {
			get {
				return pageIndex;
			}
		}

		/// <summary>
		/// Page entry point. Builds nextTile from the crop box (media box when there is none) and
		/// the page rotation, may replace it with the tile renderer's matrix, then calls RenderPage
		/// unless CloseResource has already run.
		/// </summary>
		internal void BatchBuildTemplate (MivaFen.Rendering.PdfTileRenderer tileRenderer, DiskInvoker client, double scaleX, double scaleY, MivaFen.Rendering.PdfRendererSettings settings, Dictionary<string, string> attributes)
		{
			PdfStandardRectangle source = this.container.CropBox;
			if (source == null)
				source	= this.container.MediaBox;
			BoundingBox sourceBbox	= new BoundingBox (source.LLX, source.LLY, source.URX, source.URY);
			source	= new PdfStandardRectangle (sourceBbox.X1, sourceBbox.Y1, sourceBbox.X2, sourceBbox.Y2);
			this.nextTile	= new PdfMatrix ();
			double sourceScaleX	= 1;
			double sourceScaleY	= 1;
			// Translate, y-flip, then rotate. For a 612x792 box at the origin with no rotation,
			// the top-left corner (0,792) becomes (0,0) and the bottom-left corner (0,0) becomes
			// (0,792), giving a y-down space.
			this.nextTile.Translate (- source.LLX, - source.URY);
			this.nextTile.Multiply (PdfMatrix.ScaledMatrix (sourceScaleX, - sourceScaleY), true);
			this.nextTile.Multiply (PdfMatrix.RotatedMatrix (this.container.Rotation), true);
			// Either attribute key sets container_restore_clip and resets the surface bounds to
			// start at 0,0 with the same width and height. With a tile renderer, its matrix
			// replaces the one just built. RenderPage later recomputes container_restore_clip from
			// the first key alone.
			if (attributes.ContainsKey (Assistant.DetachQueue (3650)) || attributes.ContainsKey (Assistant.DetachQueue (30406))) {
				this.container_restore_clip	= true;
				if (settings.RenderingSurface != null)
					settings.RenderingSurface.BaseSurface.Bounds	= new MivaFen.Rendering.Core.BoundingBox (0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				if (tileRenderer != null)
					this.nextTile	= tileRenderer.GraphicRenderer.GetRenderingMatrix (source.LLX, source.LLY, source.URX, source.URY, this.container.Rotation);
			}
			// renderer is assigned only here, so after a cancel no handler has a client to call.
			if (! this.renderThreadCanceled) {
				this.renderer	= client;
				this.RenderPage (client, scaleX, scaleY, settings, attributes);
			}
		}

		/// <summary>
		/// Renders one annotation by itself. nextTile is built from the annotation's Rect instead
		/// of the page box, then BuildConnection draws it. Without a Rect array nothing is drawn.
		/// </summary>
		internal void NavigateConnection (MivaFen.Annotations.PdfAnnotation annotation, DiskInvoker client, double scaleX, double scaleY, MivaFen.Rendering.PdfRendererSettings settings, Dictionary<string, string> attributes, int checkState)
		{
			this.renderer	= client;
			PdfCosArray array	= annotation.CosDictionary [PdfNames.Rect] as PdfCosArray;
			if (array != null) {
				double width	= 0;
				// Rect elements 1 and 3 are y coordinates, so width holds the vertical extent. It
				// stays 0 when the array has fewer than four elements.
				if (array.Length > 3)
					width	= Math.Abs (array.GetElementAsNumber (3) - array.GetElementAsNumber (1));
				this.nextTile	= new PdfMatrix ();
				double sourceScaleX	= 1;
				double sourceScaleY	= 1;
				// For Rect [100 200 150 220] width is 20. After the translate and flip, y 20 maps
				// to 0 and y 0 maps to 20. This fits RenderAnnotation, which places the appearance
				// at the origin when checkState is not -1.
				this.nextTile.Translate (0, - width);
				this.nextTile.Multiply (PdfMatrix.ScaledMatrix (sourceScaleX, - sourceScaleY), true);
				this.nextTile.Multiply (PdfMatrix.RotatedMatrix (this.container.Rotation), true);
				if (attributes.ContainsKey (Assistant.DetachQueue (3650)) || attributes.ContainsKey (Assistant.DetachQueue (30406))) {
					this.container_restore_clip	= true;
					if (settings.RenderingSurface != null)
						settings.RenderingSurface.BaseSurface.Bounds	= new MivaFen.Rendering.Core.BoundingBox (0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}
				this.BuildConnection (annotation, client, scaleX, scaleY, settings, attributes, checkState);
			}
		}

		/// <summary>
		/// Sets the cancel flag, which RenderPage checks between content streams, before parsing
		/// and between annotations. Each listed parser is also told to Stop.
		/// </summary>
		internal void CloseResource ()
		{
			this.renderThreadCanceled	= true;
			for (int index = 0; index < this.tileRenderers.Count; index ++)
				this.tileRenderers [index].Stop ();
		}

		/// <summary>
		/// Draws the page content and then the annotations through one parser whose events feed the
		/// client. Every cancel check returns early without calling client.ReduceMenu, which runs
		/// only after a full pass.
		/// </summary>
		void RenderPage (DiskInvoker client, double scaleX, double scaleY, MivaFen.Rendering.PdfRendererSettings settings, Dictionary<string, string> attributes)
		{
			this.layerTarget	= settings.LayerRenderTarget;
			this.settingsDictionary	= settings.ReplaceMenuItem;
			this.handlingFonts	= settings.FontSubstitution;
			this.pdf_object_cache	= settings.GlobalCache;
			// Overrides the value BatchBuildTemplate may have set, using the first attribute key
			// only.
			this.container_restore_clip	= attributes.ContainsKey (Assistant.DetachQueue (3650));
			this.error_handling	= settings.ErrorHandling;
			PdfStandardRectangle sourceBox	= this.container.CropBox;
			if (sourceBox == null)
				sourceBox	= this.container.MediaBox;
			// A fresh decoder context per call; each flag is on only when its attribute key is
			// present.
			this.imageDecoderContext	= new PdfImageDecoderContext ();
			this.imageDecoderContext.DecodeForRendering	= attributes.ContainsKey (Assistant.DetachQueue (30431));
			this.imageDecoderContext.DecodeForNextGenEngine	= attributes.ContainsKey (Assistant.DetachQueue (3650));
			this.imageDecoderContext.DecodeForNextGenNativeEngine	= attributes.ContainsKey (Assistant.DetachQueue (30464));
			this.imageDecoderContext.DecodeToBgra	= attributes.ContainsKey (Assistant.DetachQueue (30501));
			this.imageDecoderContext.AlignStrideTo4Bytes	= attributes.ContainsKey (Assistant.DetachQueue (30526));
			this.imageDecoderContext.Force32BitImages	= attributes.ContainsKey (Assistant.DetachQueue (30565));
			// With a Contents array, the streams are copied into one block stream before parsing.
			PdfCosArray pageContents	= this.container.CosDictionary [PdfNames.Contents] as PdfCosArray;
			PdfStream contents	= null;
			if (pageContents != null) {
				contents	= new PdfBlockStream ();
				// The ASCII bytes 'q' and 'Q' are the PDF save and restore operators, so the whole
				// page content sits inside one save/restore pair.
				contents.WriteByte ((byte) 0x71);
				contents.WriteByte ((byte) 0x0A);
				for (int i = 0; i < pageContents.Length; i ++) {
					if (this.renderThreadCanceled)
						return;
					// Array entries that are not PdfCosStream are skipped.
					PdfCosStream currentStream	= pageContents [i] as PdfCosStream;
					if (currentStream != null) {
						currentStream.DecodedStream.WriteTo (contents);
						// The space keeps the last token of one stream from running into the first
						// token of the next.
						contents.WriteByte ((byte) 0x20);
					}
				}
				contents.WriteByte ((byte) 0x51);
				contents.WriteByte ((byte) 0x0A);
				MivaFen.Rendering.PdfPageRenderer.BuildActivity (contents, sourceBox);
			} else {
				// A single Contents stream is used directly, after a newline is appended to its
				// decoded stream. With no Contents at all, contents stays null and only
				// annotations are drawn.
				PdfCosStream stream	= this.container.CosDictionary [PdfNames.Contents] as PdfCosStream;
				if (stream != null) {
					contents	= stream.DecodedStream;
					contents.WriteByte ((byte) 0x0A);
					MivaFen.Rendering.PdfPageRenderer.BuildActivity (contents, sourceBox);
				}
			}
			if (this.renderThreadCanceled)
				return;
			this.container_apply_transforms	= settings.IsViewerContext || settings.RenderThreadCount > 0 || client is AddinTable;
			this.container_index	= settings.RenderThreadCount;
			// A thread count of 0 becomes 1; any other value, negative included, passes through
			// unchanged.
			if (this.container_index == 0)
				this.container_index	= 1;
			try {
				// Built even when contents is null, because the annotation loop uses it for
				// optional content tests.
				ViewInvoker contentsPageRenderer	= new ViewInvoker (this.pdf_object_cache, this.pageIndex, this.errors, this.Buffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.ReplaceMenuItem, this.container_apply_transforms, this.container_index);
				if (contents != null) {
					// The writes above leave the position at the end, so parsing must rewind
					// first.
					contents.Position	= 0;
					contentsPageRenderer.sessionPosition	= this.handlingFonts;
					contentsPageRenderer.ResolveResource	= this.imageDecoderContext;
					contentsPageRenderer.Context	= this.container;
					contentsPageRenderer.ListAddin	= this.error_handling;
					// Handlers and the tileRenderers entry exist only for the duration of the
					// synchronous parse.
					this.tileRenderers.Add (contentsPageRenderer);
					this.AttachHandlers (contentsPageRenderer);
					contentsPageRenderer.ParseContent (contents, true, true, new HashSet<PdfCosDictionary> ());
					this.DetachHandlers (contentsPageRenderer);
					this.tileRenderers.Remove (contentsPageRenderer);
				}
				bool tempRenderText	= settings.RenderText;
				bool tempRenderImages	= settings.RenderImages;
				bool tempRenderGraphics	= settings.RenderGraphics;
				// Annotation appearances are always drawn with text, images and graphics switched
				// on, whatever the page settings say. The caller's values are put back after the
				// loop, also when it stops early or throws.
				settings.RenderText	= true;
				settings.RenderImages	= true;
				settings.RenderGraphics	= true;
				try {
				// Annotations are drawn only when InternalContext.Data is null.
				if (settings.InternalContext.Data == null) {
					for (int i = 0; i < this.container.Annotations.Count; i ++) {
						if (this.renderThreadCanceled)
							return;
						bool visible	= true;
						// An OC entry makes visibility depend on the parser's optional content
						// test against the layer target; annotations without one count as visible.
						PdfCosDictionary ocgProperty	= this.container.Annotations [i].CosDictionary [PdfNames.OC] as PdfCosDictionary;
						if (ocgProperty != null)
							visible	= contentsPageRenderer.DeleteAssembly (ocgProperty, settings.LayerRenderTarget);
						if (visible) {
							// Widgets are filtered only by HiddenBoth visibility and
							// RenderFormFields. The Hidden and Invisible flags and
							// RenderAnnotations apply only to other annotation types.
							if (this.container.Annotations [i].Type == PdfAnnotationType.Widget) {
								if ((this.container.Annotations [i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.HiddenBoth)
									continue;
								if (! settings.RenderFormFields)
									continue;
							} else if (! settings.RenderAnnotations || this.container.Annotations [i].Hidden || this.container.Annotations [i].Invisible)
								continue;
							// -1 makes RenderAnnotation use each checkbox's own Checked state and
							// place the appearance at the annotation's Rect on the page.
							this.RenderAnnotation (this.container.Annotations [i], -1);
						}
					}
				}
				} finally {
					settings.RenderText	= tempRenderText;
					settings.RenderImages	= tempRenderImages;
					settings.RenderGraphics	= tempRenderGraphics;
				}
				client.ReduceMenu ();
			} catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException) {
				if (settings.ErrorHandling == default (PdfRenderingErrorHandling) || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			} catch (MivaFen.Core.Exceptions.PdfInvalidDataException) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			} catch (Exception exception) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
				PdfRenderingError error	= new PdfRenderingError (this.pageIndex, PdfRenderingErrorType.GenericError, exception.Message);
				this.errors.Add (error);
			}
		}

		/// <summary>
		/// Annotation-only counterpart of RenderPage. It sets up the same shared fields and decoder
		/// flags, draws one annotation with the given checkState and applies the same error policy,
		/// but leaves the RenderText, RenderImages and RenderGraphics settings as they are.
		/// </summary>
		internal void BuildConnection (MivaFen.Annotations.PdfAnnotation annotation, DiskInvoker client, double scaleX, double scaleY, MivaFen.Rendering.PdfRendererSettings settings, Dictionary<string, string> attributes, int checkState)
		{
			this.layerTarget	= settings.LayerRenderTarget;
			this.settingsDictionary	= settings.ReplaceMenuItem;
			this.handlingFonts	= settings.FontSubstitution;
			this.pdf_object_cache	= settings.GlobalCache;
			this.container_restore_clip	= attributes.ContainsKey (Assistant.DetachQueue (3650));
			this.error_handling	= settings.ErrorHandling;
			this.imageDecoderContext	= new PdfImageDecoderContext ();
			this.imageDecoderContext.DecodeForRendering	= attributes.ContainsKey (Assistant.DetachQueue (30431));
			this.imageDecoderContext.DecodeForNextGenEngine	= attributes.ContainsKey (Assistant.DetachQueue (3650));
			this.imageDecoderContext.DecodeForNextGenNativeEngine	= attributes.ContainsKey (Assistant.DetachQueue (30464));
			this.imageDecoderContext.DecodeToBgra	= attributes.ContainsKey (Assistant.DetachQueue (30501));
			this.imageDecoderContext.AlignStrideTo4Bytes	= attributes.ContainsKey (Assistant.DetachQueue (30526));
			this.imageDecoderContext.Force32BitImages	= attributes.ContainsKey (Assistant.DetachQueue (30565));
			if (this.renderThreadCanceled)
				return;
			this.container_apply_transforms	= settings.IsViewerContext || settings.RenderThreadCount > 0 || client is AddinTable;
			this.container_index	= settings.RenderThreadCount;
			if (this.container_index == 0)
				this.container_index	= 1;
			try {
				ViewInvoker contentsPageRenderer	= new ViewInvoker (this.pdf_object_cache, this.pageIndex, this.errors, this.Buffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.ReplaceMenuItem, this.container_apply_transforms, this.container_index);
				// The check state chooses which checkbox appearance is drawn; any value other than
				// -1 also leaves the appearance at the origin for NavigateConnection's nextTile.
				this.RenderAnnotation (annotation, checkState);
				client.ReduceMenu ();
			} catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException) {
				if (settings.ErrorHandling == default (PdfRenderingErrorHandling) || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			} catch (MivaFen.Core.Exceptions.PdfInvalidDataException) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			} catch (Exception exception) {
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
				PdfRenderingError error	= new PdfRenderingError (this.pageIndex, PdfRenderingErrorType.GenericError, exception.Message);
				this.errors.Add (error);
			}
		}

		/// <summary>
		/// Finds the annotation's normal appearance stream and draws it as a form whose CTM maps
		/// the appearance BBox onto the annotation Rect.
		/// </summary>
		void RenderAnnotation (MivaFen.Annotations.PdfAnnotation annotation, int checkState)
		{
			PdfCosStream resultingStream	= null;
			PdfCheckWidget checkWidget	= annotation as PdfCheckWidget;
			if (checkWidget != null) {
				// At -1 the widget's Checked property picks the appearance; otherwise only 1
				// counts as checked, so 0 or 2 both select the unchecked normal appearance.
				PdfAnnotationAppearance normalAppearance	= (checkState == -1 ? checkWidget.Checked : checkState == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
				if (normalAppearance != null)
					resultingStream	= normalAppearance.CosDictionary as PdfCosStream;
			} else if (annotation.NormalAppearance != null)
				resultingStream	= annotation.NormalAppearance.CosDictionary as PdfCosStream;
			// Only a non-checkbox annotation with no appearance stream and a positive visual
			// rectangle gets one from CreateAppearance(true). A checkbox missing the chosen
			// appearance draws nothing.
			if (resultingStream == null && checkWidget == null && annotation.VisualRectangle != null) {
				PdfVisualRectangle visual	= annotation.VisualRectangle;
				if (visual.Width > 0 && visual.Height > 0) {
					annotation.CreateAppearance (true);
					if (annotation.NormalAppearance != null)
						resultingStream	= annotation.NormalAppearance.CosDictionary as PdfCosStream;
				}
			}
			if (resultingStream != null) {
				PdfCosArray rect	= annotation.CosDictionary [PdfNames.Rect] as PdfCosArray;
				if (rect != null) {
					double lowerLeftX, lowerLeftY, upperRightX, upperRightY;
					this.NormalizeRectangle (rect, out lowerLeftX, out lowerLeftY, out upperRightX, out upperRightY);
					double rectWidth	= upperRightX - lowerLeftX;
					double rectHeight	= upperRightY - lowerLeftY;
					PdfCosArray bBox	= resultingStream [PdfNames.BBox] as PdfCosArray;
					// A missing BBox, a zero width or height, or a size of 65535 or more skips
					// drawing.
					if (bBox != null && rectWidth != 0 && rectHeight != 0 && rectWidth < 65535 && rectHeight < 65535) {
						double [] bbox	= new double [4];
						this.NormalizeRectangle (bBox, out bbox [0], out bbox [1], out bbox [2], out bbox [3]);
						PdfCosArray matrix	= resultingStream [PdfNames.Matrix] as PdfCosArray;
						// The BBox is passed to DatabaseScope.JoinPlugin with the stream's Matrix,
						// or a default PdfMatrix when there is none, before the scales are taken
						// from it.
						DatabaseScope.JoinPlugin (matrix != null ? DatabaseScope.ExtractWindow (matrix) : new PdfMatrix (), bbox);
						// A BBox of zero width or height gives a scale of 0. Example: Rect [100
						// 200 150 220] with bbox holding 0 0 25 10 gives scaleX 50/25 = 2 and
						// scaleY 20/10 = 2.
						double scaleX	= (bbox [2] == bbox [0] ? 0 : rectWidth / (bbox [2] - bbox [0]));
						double scaleY	= (bbox [3] == bbox [1] ? 0 : rectHeight / (bbox [3] - bbox [1]));
						double translateX	= - (bbox [0] * scaleX);
						double translateY	= - (bbox [1] * scaleY);
						// For page rendering the form is moved to the Rect's lower-left corner:
						// 100 - 0*2 = 100 and 200 - 0*2 = 200 in the example. Otherwise only the
						// BBox origin is cancelled.
						if (checkState == -1) {
							translateX	= lowerLeftX - bbox [0] * scaleX;
							translateY	= lowerLeftY - bbox [1] * scaleY;
						}
						MivaFen.Rendering.PdfRenderingGraphicsState state	= new MivaFen.Rendering.PdfRenderingGraphicsState ();
						state.CTM	= new PdfMatrix (scaleX, 0, 0, scaleY, translateX, translateY);
						// A new processed set per annotation, since appearance streams are
						// top-level forms here.
						this.RenderForm (resultingStream, state, false, new HashSet<PdfCosDictionary> ());
					}
				}
			}
		}

		/// <summary>
		/// Reads four numbers and swaps each pair so the lower value comes first; [50 80 10 20]
		/// gives 10, 20, 50, 80. The array must have at least four elements.
		/// </summary>
		void NormalizeRectangle (PdfCosArray rect, out double lowerLeftX, out double lowerLeftY, out double upperRightX, out double upperRightY)
		{
			lowerLeftX	= rect.GetElementAsNumber (0);
			lowerLeftY	= rect.GetElementAsNumber (1);
			upperRightX	= rect.GetElementAsNumber (2);
			upperRightY	= rect.GetElementAsNumber (3);
			if (upperRightX < lowerLeftX) {
				double temp	= upperRightX;
				upperRightX	= lowerLeftX;
				lowerLeftX	= temp;
			}
			if (upperRightY < lowerLeftY) {
				double temp	= upperRightY;
				upperRightY	= lowerLeftY;
				lowerLeftY	= temp;
			}
		}

		/// <summary>
		/// Subscribes this instance to the fourteen events of a parser. DetachHandlers must remove
		/// the same set, or handlers stay registered. RenderForm is subscribed directly, which is
		/// how nested forms recurse.
		/// </summary>
		void AttachHandlers (ViewInvoker contentRenderer)
		{
			contentRenderer.currentPropStore	+= this.OnSaveState;
			contentRenderer.currentQuery	+= this.OnRestoreState;
			contentRenderer.nodeCache	+= this.OnStateChanged;
			contentRenderer.nodeToken	+= this.OnStrokePath;
			contentRenderer.windowLength	+= this.OnFillPath;
			contentRenderer.lockInitialized	+= this.OnFillStrokePath;
			contentRenderer.idPosition	+= this.OnClipPath;
			contentRenderer.firstLine	+= this.OnPaintShading;
			contentRenderer.childTimer	+= this.OnApplySoftMask;
			contentRenderer.versionDisposed	+= this.OnDrawImage;
			contentRenderer.rootFont	+= this.OnDrawImageMask;
			contentRenderer.lineSet	+= this.RenderForm;
			contentRenderer.logInitialized	+= this.OnSetPattern;
			contentRenderer.rootCategory	+= this.OnShowText;
		}

		void DetachHandlers (ViewInvoker contentRenderer)
		{
			contentRenderer.currentPropStore	-= this.OnSaveState;
			contentRenderer.currentQuery	-= this.OnRestoreState;
			contentRenderer.nodeCache	-= this.OnStateChanged;
			contentRenderer.nodeToken	-= this.OnStrokePath;
			contentRenderer.windowLength	-= this.OnFillPath;
			contentRenderer.lockInitialized	-= this.OnFillStrokePath;
			contentRenderer.idPosition	-= this.OnClipPath;
			contentRenderer.firstLine	-= this.OnPaintShading;
			contentRenderer.childTimer	-= this.OnApplySoftMask;
			contentRenderer.versionDisposed	-= this.OnDrawImage;
			contentRenderer.rootFont	-= this.OnDrawImageMask;
			contentRenderer.lineSet	-= this.RenderForm;
			contentRenderer.logInitialized	-= this.OnSetPattern;
			contentRenderer.rootCategory	-= this.OnShowText;
		}

		/// <summary>
		/// These three handlers forward state events straight to renderer, which BatchBuildTemplate
		/// or NavigateConnection set.
		/// </summary>
		void OnSaveState (MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.renderer.PrintServer (state);
		}

		void OnRestoreState (MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.renderer.ConnectActivity (state);
		}

		void OnStateChanged (MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.renderer.ProcessLine (state);
		}

		/// <summary>
		/// With no stroke color space nothing is drawn. A pattern stroke that has a pattern object
		/// is painted between PrintServer and ConnectActivity after ListDatabase, either as the
		/// pattern's shading or as a tiling fill using nextTile. Every other stroke goes to
		/// BuildActivity.
		/// </summary>
		void OnStrokePath (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool strokePath)
		{
			if (state.StrokeColorSpace != null) {
				if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && state.StrokePattern != null) {
					if (state.StrokePattern.Shading != null) {
						this.renderer.PrintServer (state);
						this.renderer.ListDatabase (path, state);
						this.renderer.PrintActivity (state.StrokePattern.Shading, state, false, true);
						state.ClipDepth	-= 1;
						this.renderer.ConnectActivity (state);
					} else {
						this.renderer.PrintServer (state);
						this.renderer.ListDatabase (path, state);
						this.renderer.EnableMemory (path, state, this.nextTile, true);
						state.ClipDepth	-= 1;
						this.renderer.ConnectActivity (state);
					}
				} else
					this.renderer.BuildActivity (path, state, strokePath);
			}
		}

		/// <summary>
		/// Same structure as OnStrokePath for fills. DisconnectPlugin receives the path before the
		/// pattern paint, and the save/restore pair around it scopes whatever that sets.
		/// </summary>
		void OnFillPath (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool fillPath)
		{
			if (state.FillColorSpace != null) {
				if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern) {
					if (state.FillPattern != null) {
						if (state.FillPattern.Shading != null) {
							this.renderer.PrintServer (state);
							this.renderer.DisconnectPlugin (path, state, fillMode, fillPath);
							this.renderer.PrintActivity (state.FillPattern.Shading, state, fillPath, false);
							state.ClipDepth	-= 1;
							this.renderer.ConnectActivity (state);
						} else {
							this.renderer.PrintServer (state);
							this.renderer.DisconnectPlugin (path, state, fillMode, fillPath);
							this.renderer.EnableMemory (path, state, this.nextTile, fillPath);
							state.ClipDepth	-= 1;
							this.renderer.ConnectActivity (state);
						}
						// This return skips the plain fill. A pattern color space with no
						// FillPattern falls through to DisconnectCommand like an ordinary color.
						return;
					}
				}
				this.renderer.DisconnectCommand (path, state, fillMode, fillPath);
			}
		}

		/// <summary>
		/// The same flag is passed as fillPath to the fill and as strokePath to the stroke; the
		/// fill is done first so the stroke paints on top.
		/// </summary>
		void OnFillStrokePath (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool strokePath)
		{
			this.OnFillPath (path, state, fillMode, strokePath);
			double miterLimit	= state.MiterLimit;
			// A zero line width sets the miter limit to 0 for this stroke only. The saved value is
			// put back afterwards, so the state is left as it came.
			if (state.LineWidth == 0)
				state.MiterLimit	= 0;
			this.OnStrokePath (path, state, strokePath);
			if (state.LineWidth == 0)
				state.MiterLimit	= miterLimit;
		}

		/// <summary>
		/// Also used by RenderForm for the BBox clip and by OnShowText for text clips. PrintServer
		/// is called on the path itself before the renderer receives it.
		/// </summary>
		void OnClipPath (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool fillPath)
		{
			path.PrintServer ();
			this.renderer.DisconnectPlugin (path, state, fillMode, fillPath);
		}

		/// <summary>
		/// Shading operators use the same PrintActivity call as pattern fills, with the two flags
		/// fixed at true and false.
		/// </summary>
		void OnPaintShading (MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.renderer.PrintActivity (shading, state, true, false);
		}

		void OnDrawImage (MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.renderer.TestStub (image, state);
		}

		void OnDrawImageMask (MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.renderer.ToggleForm (image, state);
		}

		/// <summary>
		/// Draws a form XObject stream. Its Matrix is composed onto the current CTM, drawing is
		/// clipped to its BBox, and the content is parsed by a child parser whose events return to
		/// this class.
		/// </summary>
		void RenderForm (PdfCosStream formResource, MivaFen.Rendering.PdfRenderingGraphicsState state, bool clipOnly, HashSet<PdfCosDictionary> processedObjects)
		{
			// Prevent endless recursion if form XObject is references by itself.
			if (processedObjects.Contains (formResource))
				return;
			// processedObjects holds only the forms on the current nesting chain, because the form
			// is removed again at the end. The same form can therefore appear in sibling
			// positions; only a cycle is cut off.
			bool added	= processedObjects.Add (formResource);
			// Multiply works on a matrix built from state.CTM, not on state.CTM itself.
			PdfMatrix matrix	= new PdfMatrix (state.CTM);
			PdfFormXObject form	= new PdfFormXObject (formResource);
			PdfMatrix resourceMatrix = form.Matrix;
			if (resourceMatrix != null)
				matrix.Multiply (resourceMatrix, false);
			// The child state is derived from the caller's state, with FormatConfig set and the
			// composed matrix as its CTM.
			MivaFen.Rendering.PdfRenderingGraphicsState formState	= new MivaFen.Rendering.PdfRenderingGraphicsState (state);
			formState.FormatConfig	= true;
			formState.CTM	= matrix;
			formState.TestAssistant = Assistant.DetachQueue (30598);
			PdfCosArray rectangle	= formResource [PdfNames.BBox] as PdfCosArray;
			if (rectangle != null) {
				double[] bounds	= PaneAttribute.DetachQueue (rectangle);
				// Do not draw empty bounding box.
				if (bounds [0] == 32768 && bounds [1] == 32768 && bounds [2] == -32768 && bounds [3] == -32768)
					return;
				if (bounds.Length >= 4) {
					MivaFen.Rendering.Core.ExtensibleGraphicPath formPath = new FormQueue (bounds);
					// With a non-normal blend mode or a soft mask, the bounds go through
					// JoinPlugin with the form matrix, unless container_restore_clip is set.
					if (state.BlendMode != PdfBlendMode.Normal || state.ResolveControl != null) {
						if (! this.container_restore_clip)
							DatabaseScope.JoinPlugin (matrix, bounds);
					}
					MivaFen.Graphics.PdfTransparencyGroup transparencyGroup	= form.TransparencyGroup as MivaFen.Graphics.PdfTransparencyGroup;
					// For a transparency group with normal blend mode, the bounds also go through
					// JoinPlugin before the group is opened. The group is closed only after the
					// restore below.
					if (transparencyGroup != null) {
						if (state.BlendMode == PdfBlendMode.Normal && ! this.container_restore_clip)
							DatabaseScope.JoinPlugin (matrix, bounds);
						this.BeginTransparencyGroup (bounds, formState, transparencyGroup);
					}
					// The save comes before the BBox clip and the restore after parsing, so the
					// clip affects only the form's content.
					this.OnSaveState (formState);
					matrix	= formState.CTM;
					this.OnClipPath (formPath, formState, PdfFillMode.Nonzero, false);
					// The child parser shares this instance's buffer, text path, cache, layer
					// target and thread settings. Listing it in tileRenderers lets CloseResource
					// stop it.
					ViewInvoker formRenderer	= new ViewInvoker (formState, this.pdf_object_cache, this.pageIndex, this.errors, this.Buffer, this.textPath, this.layerTarget, this.settingsDictionary, this.container_apply_transforms, this.container_index);
					formRenderer.ListAddin	= this.error_handling;
					formRenderer.sessionPosition	= this.handlingFonts;
					formRenderer.Context	= new PdfFormXObject (formResource);
					formRenderer.ResolveResource	= this.imageDecoderContext;
					this.tileRenderers.Add (formRenderer);
					this.AttachHandlers (formRenderer);
					// Only invalid-content errors are caught here; they are rethrown under the
					// default or throw-all policies. Under other policies the form is closed
					// normally.
					try {
						formRenderer.ParseContent (formResource.DecodedStream, true, false, processedObjects);
					} catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException) {
						if (this.error_handling == default (PdfRenderingErrorHandling) || this.error_handling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
							throw;
						}
					}
					// HandleEndParsing runs before the handlers are detached, so any events it
					// raises still reach this class.
					formRenderer.HandleEndParsing ();
					this.DetachHandlers (formRenderer);
					bool removed	= this.tileRenderers.Remove (formRenderer);
					this.OnRestoreState (formState);
					if (transparencyGroup != null)
						this.EndTransparencyGroup (state, transparencyGroup);
				}
			}
			bool removedFromProcessed	= processedObjects.Remove (formResource);
		}

		/// <summary>
		/// Handler for the parser's childTimer event. With a soft mask, the mask form is drawn
		/// between renderer.BatchBuildTemplate and NavigateConnection. CloseResource on the
		/// renderer is called with or without a mask.
		/// </summary>
		void OnApplySoftMask (MivaFen.Rendering.PdfRenderingGraphicsState rendGstate)
		{
			// Draws soft mask.
			if (rendGstate.ResolveControl != null) {
				double [] bbox	= PaneAttribute.DetachQueue (rendGstate.ResolveControl.Mask.CosDictionary [PdfNames.BBox] as PdfCosArray);
				PdfMatrix mask	= new PdfMatrix (rendGstate.CTM);
				PdfMatrix backup	= rendGstate.CTM;
				if (rendGstate.ResolveControl.Mask.Matrix != null)
					mask.Multiply (rendGstate.ResolveControl.Mask.Matrix, false);
				// Without container_restore_clip, the mask bbox goes through JoinPlugin with the
				// mask matrix and then with nextTile. With it, the CTM is swapped for the mask
				// matrix and restored from backup right after the call.
				if (! this.container_restore_clip) {
					DatabaseScope.JoinPlugin (mask, bbox);
					DatabaseScope.JoinPlugin (this.nextTile, bbox);
				} else
					rendGstate.CTM	= mask;
				this.renderer.BatchBuildTemplate (bbox, rendGstate);
				rendGstate.CTM	= backup;
				// The mask is drawn from a copy of the state with no soft mask of its own, so this
				// handler does not recurse for the mask.
				MivaFen.Rendering.PdfRenderingGraphicsState maskState	= new MivaFen.Rendering.PdfRenderingGraphicsState (rendGstate);
				maskState.ResolveControl = null;
				// Alpha will be handled in parent graphics state.
				maskState.BlendMode = PdfBlendMode.Normal;
				maskState.FillAlpha = 1;
				maskState.StrokeAlpha = 1;
				// The mask's transparency group is detached while the mask renders, so RenderForm
				// opens no group for it. It is then reattached, leaving the mask object as it was.
				MivaFen.Graphics.PdfGroupXObject transparencyGroup	= rendGstate.ResolveControl.Mask.TransparencyGroup;
				rendGstate.ResolveControl.Mask.TransparencyGroup = null;
				this.RenderForm (rendGstate.ResolveControl.Mask.CosDictionary as PdfCosStream, maskState, false, new HashSet<PdfCosDictionary> ());
				rendGstate.ResolveControl.Mask.TransparencyGroup = transparencyGroup;
				this.renderer.NavigateConnection (rendGstate);
			}
			this.renderer.CloseResource (rendGstate);
		}

		void BeginPattern (MivaFen.Rendering.Core.GraphicPattern graphicsPattern, MivaFen.Rendering.PdfRenderingGraphicsState renderingGraphicsState)
		{
			this.renderer.AllocateResource (graphicsPattern, renderingGraphicsState);
		}

		void EndPattern (MivaFen.Rendering.Core.GraphicPattern pattern)
		{
			this.renderer.AllocateReference (pattern);
		}

		/// <summary>
		/// Handler for setting a pattern color. PatternType defaults to 1, so a dictionary without
		/// it is treated as tiling; other pattern types get no handling here.
		/// </summary>
		void OnSetPattern (PdfCosDictionary resource, MivaFen.Rendering.PdfRenderingGraphicsState state, bool stroke, HashSet<PdfCosDictionary> processedObjects)
		{
			// Check if it is a tiling pattern or a shading pattern.
			if ((int) resource.GetKeyValueAsNumber (PdfNames.PatternType, 1) == 1) {
				MivaFen.Graphics.PdfTilingPattern tilingPattern	= null;
				// PaintType defaults to 1, which builds a colored pattern; any other value builds
				// an uncolored one.
				int patternPaintType	= (int) resource.GetKeyValueAsNumber (PdfNames.PaintType, 1);
				if (patternPaintType == 1)
					tilingPattern	= new MivaFen.Graphics.PdfColoredTilingPattern (1, 1);
				else
					tilingPattern	= new MivaFen.Graphics.PdfUncoloredTilingPattern (1, 1);
				tilingPattern.PatternContainer	= new MivaFen.Graphics.PdfFormXObject (resource as PdfCosStream);
				MivaFen.Rendering.Core.GraphicPattern graphicsPattern	= new MivaFen.Rendering.Core.GraphicPattern ();
				// A missing XStep or YStep becomes 0.
				graphicsPattern.XStep	= resource.GetKeyValueAsNumber (PdfNames.XStep, 0);
				graphicsPattern.YStep	= resource.GetKeyValueAsNumber (PdfNames.YStep, 0);
				// The identity matrix is used when the pattern has no Matrix.
				double [] tileMatrix	= new double [] {1, 0, 0, 1, 0, 0};
				PdfCosArray resourceMatrix	= resource [PdfNames.Matrix] as PdfCosArray;
				if (resourceMatrix != null)
					tileMatrix	= PaneAttribute.DetachQueue (resourceMatrix);
				graphicsPattern.Matrix = new PdfMatrix (tileMatrix [0], tileMatrix [1], tileMatrix [2], tileMatrix [3], tileMatrix [4], tileMatrix [5]);
				MivaFen.Rendering.PdfRenderingGraphicsState patternState	= new MivaFen.Rendering.PdfRenderingGraphicsState ();
				patternState.CTM	= new PdfMatrix (graphicsPattern.Matrix);
				PdfCosArray bbox	= resource [PdfNames.BBox] as PdfCosArray;
				if (bbox != null) {
					double [] bboxRect	= PaneAttribute.DetachQueue (bbox);
					if (bboxRect.Length >= 4) {
						graphicsPattern.Bbox	= bboxRect;
						this.BeginPattern (graphicsPattern, patternState);
						// The pattern content is rendered into the pattern between BeginPattern
						// and EndPattern. It uses AllContent as the layer target instead of the
						// caller's, and this parser is not listed in tileRenderers.
						ViewInvoker patternRenderer	= new ViewInvoker (patternState, this.pdf_object_cache, this.pageIndex, this.errors, this.Buffer, this.textPath, PdfLayerRenderTarget.AllContent, this.settingsDictionary, this.container_apply_transforms, this.container_index);
						patternRenderer.Context	= tilingPattern.PatternContainer;
						patternRenderer.ResolveResource	= this.imageDecoderContext;
						patternRenderer.ListAddin	= this.error_handling;
						this.AttachHandlers (patternRenderer);
						patternRenderer.ParseContent ((resource as PdfCosStream).DecodedStream, true, true, processedObjects);
						this.DetachHandlers (patternRenderer);
						this.EndPattern (graphicsPattern);
					}
				}
				// The pattern is stored on the stroke or fill state even when the BBox is missing
				// and nothing was rendered into it.
				double [] color;
				PdfPatternColorSpace patternColorSpace;
				if (stroke) {
					color	= state.StrokeColor;
					state.StrokePattern	= graphicsPattern;
					patternColorSpace	= state.StrokeColorSpace as PdfPatternColorSpace;
				} else {
					color	= state.FillColor;
					state.FillPattern	= graphicsPattern;
					patternColorSpace	= state.FillColorSpace as PdfPatternColorSpace;
				}
				// An uncolored pattern takes its color from the current color operands. The name
				// at element 1 of the pattern color space array selects the RGB, CMYK or gray
				// instance; any other name or a non-name entry leaves ArgbFill unset.
				if (patternPaintType == 2) {
					PdfColorSpace colorSpace	= null;
					PdfCosArray baseColorSpace	= patternColorSpace.CosObject as PdfCosArray;
					if (baseColorSpace != null && baseColorSpace.Length > 1) {
						if (baseColorSpace [1] is PdfCosName) {
							string colorSpaceName	= (baseColorSpace [1] as PdfCosName).Value;
							if (colorSpaceName == Assistant.DetachQueue (3009))
								colorSpace	= MivaFen.Graphics.PdfRgbColorSpace.Instance;
							else if (colorSpaceName == Assistant.DetachQueue (3030))
								colorSpace	= MivaFen.Graphics.PdfCmykColorSpace.Instance;
							else if (colorSpaceName == Assistant.DetachQueue (3053))
								colorSpace	= MivaFen.Graphics.PdfGrayColorSpace.Instance;
							if (colorSpace != null) {
								byte [] rgb	= new byte [3];
								colorSpace.ConvertToRgb (color, 0, rgb, 0);
								// -16777216 is 0xFF000000 as a signed int, so the alpha byte is
								// 255. For rgb 255,0,0 the result is -16777216 + 16711680 =
								// -65536, which is 0xFFFF0000.
								graphicsPattern.ArgbFill	= -16777216 + (rgb [0] << 16) + (rgb [1] << 8) + rgb [2];
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the whole text run into the shared textPath, then paints it according to the text
		/// rendering mode. Fonts matching ClientSet.lockHeader are drawn as glyph forms instead.
		/// </summary>
		void OnShowText (MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			if (state.ShowAspect.LoadImage.ProcessLine.OpenCommand == ClientSet.lockHeader) {
				this.RenderSyntheticText (state);
				return;
			}
			// In one loop add glyph path to text path.
			PdfMatrix matrix	= null;
			// textPath is reused across calls and nested parsers; ListDatabase is called on it
			// before any glyph of this run is added.
			this.textPath.ListDatabase ();
			int controlPointsCount	= 0;
			for (int i = 0; i < state.Allocate.Count; i ++) {
				// Each glyph uses the text matrix from AttachTreeNode with its translation
				// replaced by the glyph's X and Y position.
				matrix	= new PdfMatrix (state.AttachTreeNode);
				matrix.TX	= state.Allocate [i].X;
				matrix.TY	= state.Allocate [i].Y;
				if (state.Allocate [i].VectorGlyph != null) {
					for (int j = 0; j < state.Allocate [i].VectorGlyph.DetachQueue.Count; j ++) {
						this.textPath.EnableMemory (matrix.TX, matrix.TY);
						// The point count from before the append goes to ProcessLine along with
						// the matrix, so the call can address just the points this outline added.
						controlPointsCount	= this.textPath.PointsCount;
						this.textPath.ChangeNode (state.Allocate [i].VectorGlyph.DetachQueue [j]);
						this.textPath.ProcessLine (matrix, controlPointsCount);
						this.textPath.PrintServer ();
					}
				}
			}
			this.textPath.ToggleForm ();
			// A clip collected by earlier ClippingText runs in DisconnectSymbol is applied by the
			// next run in any other mode, then cleared.
			if (state.TextRenderingMode != MivaFen.Graphics.Text.PdfTextRenderingMode.ClippingText) {
				if (state.DisconnectSymbol != null) {
					this.OnClipPath (state.DisconnectSymbol, state, PdfFillMode.Nonzero, false);
					state.DisconnectSymbol	= null;
				}
			}
			// An empty outline paints nothing, and so do modes not listed below.
			if (this.textPath.PointsCount > 0) {
				switch (state.TextRenderingMode) {
					case MivaFen.Graphics.Text.PdfTextRenderingMode.Fill:
						this.OnFillPath (this.textPath, state, PdfFillMode.Nonzero, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.Stroke:
						this.OnStrokePath (this.textPath, state, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.FillStroke:
						this.OnFillPath (this.textPath, state, PdfFillMode.Nonzero, true);
						this.OnStrokePath (this.textPath, state, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.FillClip:
						this.OnFillPath (this.textPath, state, PdfFillMode.Nonzero, true);
						this.OnClipPath (this.textPath, state, PdfFillMode.Nonzero, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.StrokeClip:
						this.OnStrokePath (this.textPath, state, true);
						this.OnClipPath (this.textPath, state, PdfFillMode.Nonzero, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.FillStrokeClip:
						this.OnFillPath (this.textPath, state, PdfFillMode.Nonzero, true);
						this.OnStrokePath (this.textPath, state, true);
						this.OnClipPath (this.textPath, state, PdfFillMode.Nonzero, true);
						break;
					// ClippingText only collects: the outlines are merged into DisconnectSymbol,
					// or copied into a new path, and nothing is painted.
					case MivaFen.Graphics.Text.PdfTextRenderingMode.ClippingText:
						if (state.DisconnectSymbol != null)
							state.DisconnectSymbol.ChangeNode (this.textPath);
						else
							state.DisconnectSymbol	= new MivaFen.Rendering.Core.ExtensibleGraphicPath (this.textPath);
						break;
				}
			}
		}

		/// <summary>
		/// Draws each glyph of a synthetic font by wrapping its glyph stream in a temporary form
		/// XObject and passing it through RenderForm with a per-glyph CTM.
		/// </summary>
		void RenderSyntheticText (MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			PdfMatrix matrix	= null;
			TreeNodeDictionary syntheticFonts	= state.ShowAspect.LoadImage.ProcessLine as TreeNodeDictionary;
			// Without a Resources entry, the page's Resources are written into the font dictionary
			// so glyph forms can resolve named resources. This changes the dictionary for later
			// calls too.
			if (state.FontDictionary [PdfNames.Resources] == null)
				state.FontDictionary [PdfNames.Resources]	= this.container.CosDictionary [PdfNames.Resources];
			MivaFen.Rendering.PdfRenderingGraphicsState formState	= new MivaFen.Rendering.PdfRenderingGraphicsState (state);
			// Strokes inside glyph content use the fill color and color space.
			formState.StrokeColor = state.FillColor;
			formState.StrokeColorSpace	= state.FillColorSpace;
			double [] boundingBox	= new double [3];
			for (int i = 0; i < formState.Allocate.Count; i ++) {
				matrix	= new PdfMatrix (formState.AttachTreeNode);
				matrix.TX	= formState.Allocate [i].X;
				matrix.TY	= formState.Allocate [i].Y;
				// The CTM is reset from state.CTM before each glyph matrix is multiplied in, so
				// glyph offsets do not accumulate.
				formState.CTM.UpdateFrom (state.CTM);
				formState.CTM.Multiply (matrix);
				PdfMatrix syntheticTransform	= syntheticFonts.ExitVector;
				PdfStream controlGlyph	= syntheticFonts.ClearTextFile (formState.Allocate [i].GlyphIndex);
				if (controlGlyph != null) {
					bool validGlyphBbox	= formState.ShowAspect.EnablePartition (formState.Allocate [i].GlyphIndex, boundingBox);
					// Only element 2 of the box is read. A value of 0 becomes 10, giving BBox
					// [-100 -100 100 100]; 50 would give [-500 -500 500 500].
					if (boundingBox [2] == 0)
						boundingBox [2]	= 10;
					controlGlyph.Position	= 0;
					byte [] glyphContent	= new byte [controlGlyph.Length];
					int readBytes	= controlGlyph.Read (glyphContent, 0, glyphContent.Length);

					// Build new form XObject.
					PdfCosStream newFormXObject	= new PdfCosStream ();
					newFormXObject.Stream	= glyphContent;
					PdfCosArray formBbox	= new PdfCosArray ();
					formBbox.Add (new PdfCosNumber (- boundingBox [2] * 10));
					formBbox.Add (new PdfCosNumber (- boundingBox [2] * 10));
					formBbox.Add (new PdfCosNumber (boundingBox [2] * 10));
					formBbox.Add (new PdfCosNumber (boundingBox [2] * 10));
					newFormXObject [PdfNames.BBox]	= formBbox;
					PdfCosArray formMatrix	= new PdfCosArray ();
					formMatrix.Add (new PdfCosNumber (syntheticTransform.M11));
					formMatrix.Add (new PdfCosNumber (syntheticTransform.M12));
					formMatrix.Add (new PdfCosNumber (syntheticTransform.M21));
					formMatrix.Add (new PdfCosNumber (syntheticTransform.M22));
					formMatrix.Add (new PdfCosNumber (syntheticTransform.TX));
					formMatrix.Add (new PdfCosNumber (syntheticTransform.TY));
					newFormXObject [PdfNames.Matrix]	= formMatrix;
					// The glyph form shares the font's resources, set up above.
					newFormXObject [PdfNames.Resources]	= formState.FontDictionary [PdfNames.Resources];
					// A new processed set per glyph, since each synthetic form is a new object.
					this.RenderForm (newFormXObject, formState, true, new HashSet<PdfCosDictionary> ());
				}
			}
		}

		/// <summary>
		/// The renderer receives both the original bounds and a copy passed through JoinPlugin with
		/// nextTile. The copy keeps any change JoinPlugin makes out of the caller's bounds array.
		/// </summary>
		void BeginTransparencyGroup (double [] bounds, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
			double [] groupBounds	= new double [bounds.Length];
			Array.Copy (bounds, groupBounds, bounds.Length);
			DatabaseScope.JoinPlugin (nextTile, groupBounds);
			this.renderer.ProcessMenu (bounds, groupBounds, state, group);
		}

		/// <summary>
		/// Closes the group opened by BeginTransparencyGroup. RenderForm calls this with the
		/// caller's state, not the form state.
		/// </summary>
		void EndTransparencyGroup (MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
			this.renderer.BuildConnection (state, group);
		}

	}
}
