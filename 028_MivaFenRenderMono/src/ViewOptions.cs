/*
 * Renders one PDF page, or a single annotation, onto a TemplateSet target. DeployPage or the
 * public DetachToolbox first builds the base matrix pdfCTM. Control then goes to
 * StartPageRendering or JoinForm, which copy settings and hints into fields and run a
 * SymbolFactory over the content. The parser reports drawing events back to the private handlers
 * wired by UpdateQueue, and those handlers forward to graphicsStateStack. Form XObjects, soft
 * masks, tiling patterns and glyph procedures each start a nested SymbolFactory through EditVector
 * or ExtractAssistant. These nested parsers share renderList and parsingGraphicsPath, and
 * ExtractDeployment stops every parser currently listed in clipStateStack.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
	/// This internal class provides services for rendering the PDF content.
	/// </summary>
	internal class ViewOptions
		{
		/// <summary>
		/// Path object shared by every nested form and pattern parser and filled by RemoveStore
		/// with text outlines; it is taken from the settings' internal context when one is
		/// supplied.
		/// </summary>
		private ExtensibleGraphicPath parsingGraphicsPath;
		/// <summary>
		/// Flag handed to every SymbolFactory; true in a viewer context, with a positive
		/// RenderThreadCount, or when the target is an AssistantSite.
		/// </summary>
		private bool shouldShowCurrentMenu;
		/// <summary>
		/// Thread count handed to every SymbolFactory; a RenderThreadCount of 0 is stored as 1.
		/// </summary>
		private int memoryPosition;
		/// <summary>
		/// Work buffer passed to every parser created here.
		/// </summary>
		private byte[] renderList;
		/// <summary>
		/// Set from rendering hints; when true, EditVector and SavePane skip their RebuildTreeNode
		/// calls, and SavePane swaps the CTM on the state instead.
		/// </summary>
		private bool withFormEventsSet;
		private PdfPage page;
		/// <summary>
		/// Token identifying this render; it is passed to each parser and stamped on recorded
		/// errors.
		/// </summary>
		private int renderingSurfaceInfo;
		private List<PdfRenderingError> renderingErrors;
		/// <summary>
		/// Error-handling mode copied from the settings; EditVector uses it to decide whether a
		/// content error from a nested form is rethrown.
		/// </summary>
		private PdfRenderingErrorHandling staticItems;
		/// <summary>
		/// Base page or annotation matrix built by DeployPage or DetachToolbox; pattern painting
		/// and the clip boxes computed for masks and groups use it.
		/// </summary>
		private PdfMatrix pdfCTM;
		/// <summary>
		/// The target graphics that every event handler draws on; it must be assigned before any
		/// parser runs.
		/// </summary>
		private TemplateSet graphicsStateStack;
		/// <summary>
		/// Parsers that are running at the moment; ExtractDeployment calls Stop on each of them.
		/// </summary>
		private List<SymbolFactory> clipStateStack;
		private PdfImageDecoderContext imageDecoderContext;
		private PdfFontSubstitution pdfFontSubstitution;
		private Dictionary<long, object> pdfMessageQueue;
		private PdfLayerRenderTarget pdfLayerRenderTarget;
		private PdfCosDictionary pdfDecorator;
		/// <summary>
		/// Cancellation flag set by ExtractDeployment and checked between rendering steps.
		/// </summary>
		private bool shouldExitParse;

		/// <summary>
		/// Creates a rendering context instance.
		/// </summary>
		/// <param name="page">Source PDF document page.</param>
		/// <param name="renderingSurfaceInfo">Renderer token.</param>
		/// <param name="settings">Pdf renderer settings.</param>
		/// <param name="renderingErrors">Rendering errors.</param>
		internal ViewOptions (
			PdfPage page, int renderingSurfaceInfo, PdfRendererSettings settings,
			List<PdfRenderingError> renderingErrors
			)
			{
			// Keeps the caller's error list, so errors recorded here show up in that list.
			this.page = page; this.renderingSurfaceInfo = renderingSurfaceInfo;
			this.renderingErrors = renderingErrors;
			// Both flags start false, so a fresh instance renders unless ExtractDeployment is
			// called first.
			clipStateStack = new List<SymbolFactory>(); shouldExitParse = this.withFormEventsSet = false;

			// Reuses the caller's work buffer when there is one; otherwise it allocates 1,048,576
			// bytes (1 MiB).
			if (settings.InternalContext.RenderListWorkbuffer != null) this.renderList = settings.InternalContext.RenderListWorkbuffer;
			else this.renderList = new byte[1048576];
			if (settings.InternalContext.ParsingGraphicPath != null)
				{ 
				parsingGraphicsPath = 
					settings.InternalContext.ParsingGraphicPath;
				// A reused path has UnregisterAddin called on it before this instance starts
				// drawing into it.
				parsingGraphicsPath.UnregisterAddin ();
				}
			else parsingGraphicsPath = new ExtensibleGraphicPath ();
			}

		/// <summary>
		/// Gets the renderer token value.
		/// </summary>
		internal int AttachActivator
			{
			// Returns the token given to the constructor unchanged.
			get { return renderingSurfaceInfo; }
			}

		/// <summary>
		/// Renders the specified PDF page.
		/// </summary>
		/// <param name="pdfTileRenderer">Page renderer.</param>
		/// <param name="graphics">Target graphics.</param>
		/// <param name="yTranslate">Y-translation</param>
		/// <param name="yOffset">Origin center Y-offset caused by cropping.</param>
		/// <param name="settings">Rendering settings.</param>
		/// <param name="renderingHints">Rendering hints.</param>
		internal void DeployPage (
			PdfTileRenderer pdfTileRenderer, TemplateSet graphics,
			double yTranslate, double yOffset, PdfRendererSettings settings,
			Dictionary<string, string> renderingHints
			)
			{
			// A missing CropBox falls back to MediaBox.
			PdfStandardRectangle cropBox = page.CropBox;
			if (cropBox == null) cropBox = page.MediaBox;
			BoundingBox pageBoundingBox = new BoundingBox (
				cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY
				);

			// From here on, cropBox holds the values read back from the BoundingBox rather than
			// the page's own rectangle object.
			cropBox = new PdfStandardRectangle (
				pageBoundingBox.X1, pageBoundingBox.Y1,
				pageBoundingBox.X2, pageBoundingBox.Y2
				);

			// xScale and yScale stay at 1, so only the y flip and the page rotation change the
			// scale.
			pdfCTM = new PdfMatrix ();
			double yScale = 1;
			double xScale = 1;

			// Moves the crop box's upper-left corner (LLX, URY) to the origin. With a crop box of
			// [0 0 612 792], the translation is (0, -792).
			pdfCTM.Translate (-cropBox.LLX, -cropBox.URY);

			pdfCTM.Multiply (PdfMatrix.ScaledMatrix (xScale, -yScale), true);
			pdfCTM.Multiply (PdfMatrix.RotatedMatrix(page.Rotation), true);

			// If either of these two hints is present, the surface bounds are re-anchored at 0,0
			// and keep their width and height. If a tile renderer is also given, pdfCTM is
			// replaced by the renderer's own matrix for the crop box and rotation.
			if (renderingHints.ContainsKey (IconManager.UpdateDrive (1828)) ||
			    renderingHints.ContainsKey (IconManager.UpdateDrive (28584)))
				{
				this.withFormEventsSet = true;
				if (settings.RenderingSurface != null)
					settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox (
						0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width,
						settings.RenderingSurface.BaseSurface.Bounds.Height);
				if (pdfTileRenderer != null)
					pdfCTM = pdfTileRenderer.GraphicRenderer.GetRenderingMatrix (
						cropBox.LLX, cropBox.LLY,
						cropBox.URX, cropBox.URY,
						page.Rotation
						);
				}

			// A stop requested before this call skips rendering entirely, and graphicsStateStack
			// is then left unassigned.
			if (!shouldExitParse)
				{
				graphicsStateStack = graphics;
				StartPageRendering (graphics, yTranslate, yOffset, settings, renderingHints);
				}
			}


		/// <summary>
		/// Renders the specified PDF annotation.
		/// </summary>
		/// <param name="annotation">Annotation.</param>
		/// <param name="graphics">Target graphics.</param>
		/// <param name="yScale">Y-scaling</param>
		/// <param name="yOffset">Page center Y-offset caused by cropping.</param>
		/// <param name="settings">Rendering settings.</param>
		/// <param name="renderingHints">Rendering hints.</param>
		/// <param name="appearanceIndex">Normal annotation appearance stream index.</param>
		internal void DetachToolbox (PdfAnnotation annotation, TemplateSet graphics,
			double yScale, double yOffset, PdfRendererSettings settings, Dictionary<string, string> renderingHints,
			int appearanceIndex
			)
			{
			graphicsStateStack = graphics;
			// Without a Rect array nothing is drawn and pdfCTM keeps its previous value.
			PdfCosArray rect = annotation.CosDictionary [PdfNames.Rect] as PdfCosArray;
			if (rect != null)
				{
				double hOffset = 0;
				// hOffset is the annotation height. Rect [100 200 300 250] gives |250 - 200| = 50,
				// so the translation is (0, -50) before the y flip.
				if (rect.Length > 3)
					hOffset = Math.Abs (rect.GetElementAsNumber (3) - rect.GetElementAsNumber (1));

				pdfCTM = new PdfMatrix ();
				double xScale = 1;
				double yScale1 = 1;

				pdfCTM.Translate (0, -hOffset);
				pdfCTM.Multiply (PdfMatrix.ScaledMatrix (xScale, -yScale1), true);
				pdfCTM.Multiply (PdfMatrix.RotatedMatrix(page.Rotation), true);

				// Same hint test as in DeployPage, but no tile-renderer matrix is applied here.
				if (renderingHints.ContainsKey (IconManager.UpdateDrive (1828)) ||
				    renderingHints.ContainsKey (IconManager.UpdateDrive (28584)))
					{
					this.withFormEventsSet = true;
					if (
						settings.RenderingSurface != null
						)
						settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox (
							0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width,
							settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				// appearanceIndex is passed on unchanged. A value of -1 picks the checkbox state
				// from Checked and positions by the Rect's lower-left corner; other values draw at
				// the origin.
				JoinForm (annotation, graphics, yScale, yOffset, settings, renderingHints, appearanceIndex);
				}
			}

		/// <summary>
		/// Terminates rendering.
		/// </summary>
		internal void ExtractDeployment ()
			{
			// Each parser in clipStateStack is stopped, and the loops in StartPageRendering and
			// JoinForm see the flag at their next check.
			shouldExitParse = true;
			for (int i = 0; i < clipStateStack.Count; i++)
				clipStateStack[i].Stop ();
			}

		/// <summary>
		/// Start rendering the page.
		/// </summary>
		/// <param name="graphics">Target graphics.</param>
		/// <param name="yTranslate">Y-translation</param>
		/// <param name="yOffset">Page center Y-offset caused by cropping.</param>
		/// <param name="settings1">Rendering settings.</param>
		/// <param name="renderingHints">Rendering hints.</param>
		private void StartPageRendering (TemplateSet graphics,
			double yTranslate, double yOffset, PdfRendererSettings settings1,
			Dictionary<string, string> renderingHints)
			{
			// These fields feed the nested parsers that EditVector and ExtractAssistant create
			// later from event handlers.
			pdfLayerRenderTarget = settings1.LayerRenderTarget;
			pdfDecorator = settings1.BatchBuildCommand;
			pdfFontSubstitution = settings1.FontSubstitution;
			pdfMessageQueue = settings1.UpdateQueue;
			// This overwrites the value DeployPage may have set, using only the first of its two
			// hints.
			this.withFormEventsSet = renderingHints.ContainsKey (IconManager.UpdateDrive (1828));
			staticItems = settings1.ErrorHandling;

			PdfStandardRectangle cropBox = page.CropBox;
			if (cropBox == null) cropBox = page.MediaBox;

			// Each decoder flag is true exactly when its hint key is present; the values of the
			// hints are not read.
			imageDecoderContext = new PdfImageDecoderContext ();
			imageDecoderContext.DecodeForRendering =
				renderingHints.ContainsKey (IconManager.UpdateDrive (28609));
			imageDecoderContext.DecodeForNextGenEngine =
				renderingHints.ContainsKey (IconManager.UpdateDrive (1828));
			imageDecoderContext.DecodeForNextGenNativeEngine =
				renderingHints.ContainsKey (IconManager.UpdateDrive (28642));
			imageDecoderContext.DecodeToBgra =
				renderingHints.ContainsKey (IconManager.UpdateDrive (28679));
			imageDecoderContext.AlignStrideTo4Bytes =
				renderingHints.ContainsKey (IconManager.UpdateDrive (28704));
			imageDecoderContext.Force32BitImages =
				renderingHints.ContainsKey (IconManager.UpdateDrive (28743));

			// When Contents is an array, the decoded parts are copied into one new block stream.
			// Two bytes go before the parts, one separator byte after each part, and two bytes at
			// the end. Elements that are not streams are skipped.
			PdfCosArray contentsArray = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream strm = null;

			if (contentsArray != null)
				{
				strm = new PdfBlockStream ();
				strm.WriteByte ((byte)113);
				strm.WriteByte ((byte)10);
				for (int i = 0; i < contentsArray.Length; i++)
					{
					// Stopping mid-copy returns before any parsing, annotations or error handling.
					if (shouldExitParse)
						{
						return;
						}
					PdfCosStream cosStream = contentsArray[i] as PdfCosStream;
					if (cosStream != null)
						{
						cosStream.DecodedStream.WriteTo (strm);
						strm.WriteByte ((byte)32);
						}
					}
				strm.WriteByte ((byte)81);
				strm.WriteByte ((byte)10);

				// Both branches give the assembled stream and the crop box to
				// PdfPageRenderer.SplitWindow before parsing.
				PdfPageRenderer.SplitWindow (strm, cropBox);
				}
			else
				{
				// A single content stream is used in place; the byte is appended to its decoded
				// stream object rather than to a copy.
				PdfCosStream stream = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
				if (stream != null)
					{
					strm = stream.DecodedStream;
					strm.WriteByte ((byte)10);

					PdfPageRenderer.SplitWindow (strm, cropBox);
					}
				}

			// A stop requested during the copy returns before the parser is built.
			if (shouldExitParse) return;
			shouldShowCurrentMenu = settings1.IsViewerContext ||
			                        settings1.RenderThreadCount > 0 || graphics is AssistantSite;
			memoryPosition = settings1.RenderThreadCount;
			if (memoryPosition == 0) memoryPosition = 1;
			try
				{

				// The parser is created even when there is no content stream, because the
				// annotation loop below uses it for AddProject.
				SymbolFactory parser = new SymbolFactory (pdfMessageQueue, renderingSurfaceInfo, renderingErrors,
					renderList,
					settings1.InternalContext.RenderingGraphicPath, settings1.LayerRenderTarget,
					settings1.BatchBuildCommand, shouldShowCurrentMenu, memoryPosition
					);

				if (strm != null)
					{
					// The writes above leave the position at the end, so the stream is rewound
					// before parsing.
					strm.Position = 0;
					parser.sessionToken = pdfFontSubstitution;
					parser.GeneratePane = imageDecoderContext;
					parser.Context = page;
					parser.SelectCondition = staticItems;
					// The parser is listed and subscribed only while it parses, and is removed and
					// unsubscribed right after. If ParseContent throws, the code jumps to the
					// catch blocks with the parser still listed.
					clipStateStack.Add (parser);
					UpdateQueue (parser);
					parser.ParseContent (strm, true, true);
					BatchBuildCommand (parser);
					bool result = clipStateStack.Remove (parser);
					Debug.Assert (result);
					}

				bool renderTextOrig = settings1.RenderText;
				bool renderImagesOrig = settings1.RenderImages;
				bool renderGraphicsOrig = settings1.RenderGraphics;
				// Text, image and graphics rendering are forced on while annotations are drawn, so
				// appearance streams render in full whatever the page-content settings are. The
				// original values are restored afterward on every path.
				settings1.RenderText = true;
				settings1.RenderImages = true;
				settings1.RenderGraphics = true;

				try
					{
				// Annotations are drawn only when InternalContext.Data is null.
				if (settings1.InternalContext.Data == null)
					{
					bool conversionMode;
					for (int i = 0; i < page.Annotations.Count; i++)
						{
						// Returning here runs the finally block but skips graphics.RemoveCondition
						// below.
						if (shouldExitParse) return;

						conversionMode = true;

						// An annotation with an OC dictionary is drawn only if the page parser's
						// AddProject returns true for it under the current layer target.
						PdfCosDictionary oc =
							page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (oc != null) conversionMode = parser.AddProject (oc, settings1.LayerRenderTarget);
						if (conversionMode)
							{
							bool shouldRender;
							// A widget is drawn when RenderFormFields is on and its visibility is
							// not HiddenButPrintable. Any other annotation needs RenderAnnotations
							// on and must be neither Hidden nor Invisible.
							if (page.Annotations[i].Type == PdfAnnotationType.Widget)
								shouldRender = (page.Annotations[i] as PdfFieldWidget).Visibility !=
								               PdfFieldWidgetVisibility.HiddenButPrintable && settings1.RenderFormFields;
							else
								shouldRender = settings1.RenderAnnotations && !page.Annotations[i].Hidden &&
								               !page.Annotations[i].Invisible;

							// Index -1 makes checkboxes follow their Checked state and places the
							// appearance at the annotation Rect.
							if (shouldRender)
								DetachToolbox (page.Annotations[i], -1);
							}
						}

					}
					}
				finally
					{
					settings1.RenderText = renderTextOrig;
					settings1.RenderImages = renderImagesOrig;
					settings1.RenderGraphics = renderGraphicsOrig;
					}

				// Runs only after the content and every annotation finish without an exception or
				// early return.
				graphics.RemoveCondition();
				}
			catch (PdfInvalidPageContentException)
				{
				// A page-content error is rethrown under Ignore or ThrowExceptionForAnyErrors.
				// Under any other mode it is dropped without being recorded.
				if (settings1.ErrorHandling ==
				    PdfRenderingErrorHandling.Ignore ||
				    settings1.ErrorHandling ==
				    PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
					throw;
					}
				}
			catch (PdfInvalidDataException)
				{
				// A data error is rethrown only under ThrowExceptionForAnyErrors; otherwise it is
				// dropped without being recorded.
				if (settings1.ErrorHandling ==
				    PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
					throw;
					}
				}
			catch (Exception exception)
				{
				// Any other exception is rethrown under ThrowExceptionForAnyErrors. Otherwise it
				// is recorded as a GenericError, tagged with this instance's token, in the shared
				// error list.
				if (settings1.ErrorHandling ==
				    PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
					throw;
					}

				PdfRenderingError renderingError =
					new PdfRenderingError (renderingSurfaceInfo, PdfRenderingErrorType.GenericError,
						exception.Message);

				renderingErrors.Add (renderingError);
				}
			}

		/// <summary>
		/// Start rendering the annotation.
		/// </summary>
		/// <param name="annotation">Annotation.</param>
		/// <param name="graphics">Target graphics.</param>
		/// <param name="yScale">Y-scaling</param>
		/// <param name="yOffset">Page center Y-offset caused by cropping.</param>
		/// <param name="settings">Rendering settings.</param>
		/// <param name="renderingHints">Rendering hints.</param>
		/// <param name="appearanceIndex">Normal annotation appearance stream index.</param>
		internal void JoinForm (PdfAnnotation annotation, TemplateSet graphics, double yScale,
		                      double yOffset, PdfRendererSettings settings,
		                      Dictionary<string, string> renderingHints, int appearanceIndex)
			{
			// Same field setup as StartPageRendering. Without it, the nested parsers created by
			// EditVector would see stale or null settings.
			pdfLayerRenderTarget = settings.LayerRenderTarget;
			pdfDecorator = settings.BatchBuildCommand;
			pdfFontSubstitution = settings.FontSubstitution;
			pdfMessageQueue = settings.UpdateQueue;
			this.withFormEventsSet = renderingHints.ContainsKey (IconManager.UpdateDrive (1828));
			staticItems = settings.ErrorHandling;

			imageDecoderContext = new PdfImageDecoderContext ();
			imageDecoderContext.DecodeForRendering =
				renderingHints.ContainsKey (IconManager.UpdateDrive (28609));
			imageDecoderContext.DecodeForNextGenEngine =
				renderingHints.ContainsKey (IconManager.UpdateDrive (1828));
			imageDecoderContext.DecodeForNextGenNativeEngine =
				renderingHints.ContainsKey (IconManager.UpdateDrive (28642));
			imageDecoderContext.DecodeToBgra =
				renderingHints.ContainsKey (IconManager.UpdateDrive (28679));
			imageDecoderContext.AlignStrideTo4Bytes =
				renderingHints.ContainsKey (IconManager.UpdateDrive (28704));
			imageDecoderContext.Force32BitImages =
				renderingHints.ContainsKey (IconManager.UpdateDrive (28743));

			// The check comes after the field setup, so a stopped instance still refreshes its
			// fields but draws nothing.
			if (shouldExitParse) return;

			shouldShowCurrentMenu = settings.IsViewerContext ||
			                        settings.RenderThreadCount > 0 || graphics is AssistantSite;
			memoryPosition = settings.RenderThreadCount;
			if (memoryPosition == 0) memoryPosition = 1;
			try
				{
				new SymbolFactory (pdfMessageQueue, this.renderingSurfaceInfo, renderingErrors, renderList,
					settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget,
					settings.BatchBuildCommand, shouldShowCurrentMenu, memoryPosition
					);
				// The appearance stream is drawn through EditVector, whose nested parser uses the
				// fields set above.
				DetachToolbox (annotation, appearanceIndex);

				// Error handling below matches StartPageRendering, mode by mode.
				graphics.RemoveCondition();
				}
			catch (PdfInvalidPageContentException)
				{
				if (settings.ErrorHandling ==
				    PdfRenderingErrorHandling.Ignore ||
				    settings.ErrorHandling ==
				    PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
					throw;
					}
				}
			catch (PdfInvalidDataException)
				{
				if (settings.ErrorHandling ==
				    PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
					throw;
					}
				}
			catch (Exception exception)
				{
				if (settings.ErrorHandling ==
				    PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
					throw;
					}

				PdfRenderingError renderingError =
					new PdfRenderingError (renderingSurfaceInfo, PdfRenderingErrorType.GenericError,
						exception.Message);

				renderingErrors.Add (renderingError);
				}
			}

		/// <summary>
		/// Picks the annotation's normal appearance stream and draws it through EditVector, scaled
		/// from the stream's BBox to the annotation Rect. For checkbox widgets, appearanceIndex -1
		/// follows Checked, 1 picks the checked appearance and any other value the unchecked one.
		/// Other annotations use NormalAppearance. If that is missing and the Rect has positive
		/// size, the appearance is regenerated with CreateAppearance(true) and read again.
		/// Checkboxes are never regenerated.
		/// </summary>
		private void DetachToolbox (PdfAnnotation annotation, int appearanceIndex)
			{
			PdfCosStream stream = null;
			PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
			if (checkWidget != null)
				{
				PdfAnnotationAppearance normalAppearance =
					appearanceIndex == -1 ?
						checkWidget.Checked
							? checkWidget.CheckedStateNormalAppearance
							: checkWidget.UncheckedStateNormalAppearance
						: appearanceIndex == 1
							? checkWidget.CheckedStateNormalAppearance
							: checkWidget.UncheckedStateNormalAppearance;

				if (normalAppearance != null)
					stream = normalAppearance.CosDictionary as PdfCosStream;
				}
			else
				{
				if (annotation.NormalAppearance != null)
					stream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
				}

			if (stream == null && checkWidget == null) //Regenerate widget appearance
				{
				if (annotation.VisualRectangle != null)
					{
					PdfVisualRectangle rect = annotation.VisualRectangle;
					if (rect.Width > 0 && rect.Height > 0)
						{
						annotation.CreateAppearance (true);
						if (annotation.NormalAppearance != null)
							stream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
						}
					}
				}

			if (stream != null)
				{
				PdfCosArray annotRect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (annotRect != null)
					{
					double llx1, lly1, urx1, ury1;
					// The Rect is normalized first, so reversed corners still give positive
					// widths.
					RemoveCondition (annotRect, out llx1, out lly1, out urx1, out ury1);

					double width1 = urx1 - llx1;
					double height1 = ury1 - lly1;

					PdfCosArray bboxArray = ((PdfCosDictionary)stream)[PdfNames.BBox] as PdfCosArray;
					// A zero width or height, or one of 65535 (UInt16.MaxValue) or more, draws
					// nothing.
					if (bboxArray != null && width1 != 0 && height1 != 0 &&
					    width1 < UInt16.MaxValue && height1 < UInt16.MaxValue)
						{
						double[] bbox = new double[4];
						RemoveCondition (bboxArray, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);

						PdfCosArray matrixArray = ((PdfCosDictionary)stream)[PdfNames.Matrix] as PdfCosArray;
						PdfMatrix matrix = matrixArray != null
							                   ? MenuItemResolver.DetachPage (matrixArray)
							                   : new PdfMatrix ();
						// The stream's Matrix, or the identity when it has none, is passed to
						// RebuildTreeNode together with the bbox before the scales are read.
						MenuItemResolver.RebuildTreeNode (matrix, bbox);

						// Scale maps the bbox onto the Rect; a degenerate bbox side gives scale 0
						// rather than a division by zero. With Rect [100 200 300 250] and bbox [0
						// 0 100 25], scaleX = 200 / 100 = 2 and scaleY = 50 / 25 = 2.
						double scaleX = bbox[2] == bbox[0] ? 0 : width1/(bbox[2] - bbox[0]);
						double scaleY = bbox[3] == bbox[1] ? 0 : height1/(bbox[3] - bbox[1]);

						double translateX = -(bbox[0]*scaleX);
						double translateY = -(bbox[1]*scaleY);

						// For -1 the translation also adds the Rect's lower-left corner. In the
						// example above that gives (100, 200); any other index keeps (0, 0).
						if (appearanceIndex == -1)
							{
							translateX = llx1 - bbox[0]*scaleX;
							translateY = lly1 - bbox[1]*scaleY;
							}

						PdfRenderingGraphicsState gStateSave = new PdfRenderingGraphicsState ();
						// A fresh state carries only this CTM, so the appearance does not inherit
						// a graphics state from the page.
						gStateSave.CTM = new PdfMatrix (scaleX, 0, 0, scaleY, translateX, translateY);
						EditVector (stream, gStateSave, false);
						}
					}
				}
			}

		/// <summary>
		/// Reads the first four numbers of the array and swaps each pair that is out of order. For
		/// example, [300 250 100 200] gives llx 100, lly 200, urx 300, ury 250.
		/// </summary>
		private void RemoveCondition (PdfCosArray cosArray, out double llx, out double lly, out double urx,
		                              out double ury)
			{
			llx = cosArray.GetElementAsNumber (0);
			lly = cosArray.GetElementAsNumber (1);
			urx = cosArray.GetElementAsNumber (2);
			ury = cosArray.GetElementAsNumber (3);

			if (urx < llx)
				{
				double temp = urx;
				urx = llx;
				llx = temp;
				}

			if (ury < lly)
				{
				double temp = ury;
				ury = lly;
				lly = temp;
				}
			}

		/// <summary>
		/// Connects fourteen parser events to the handlers below. BatchBuildCommand removes the
		/// same fourteen, so the two lists must be edited together, or a parser will keep calling
		/// into this instance.
		/// </summary>
		private void UpdateQueue (SymbolFactory parser)
			{
			parser.previousMessage +=
				DetachStore;
			parser.managerPosition +=
				QuoteMenuItem;
			parser.captionHeader +=
				LoadDeployment;
			parser.nameSet +=
				DisconnectXmlFile;
			parser.uri +=
				CleanDeployment;
			parser.versionInstance +=
				UnregisterView;
			parser.urlCount += DisableAddin;
			parser.firstCategory += EditMemory;
			parser.activePath += SavePane;
			parser.propStoreDisposed += CopyVector;
			parser.windowCollection += ChangeDatabase;
			parser.nextHandler += EditVector;
			parser.previousVariable +=
				ExtractAssistant;
			parser.idList += RemoveStore;
			}

		/// <summary>
		/// Exact mirror of UpdateQueue; it must run after each parse so the handlers do not stay
		/// attached.
		/// </summary>
		private void BatchBuildCommand (SymbolFactory parser)
			{
			parser.previousMessage -=
				DetachStore;
			parser.managerPosition -=
				QuoteMenuItem;
			parser.captionHeader -=
				LoadDeployment;
			parser.nameSet -=
				DisconnectXmlFile;
			parser.uri -=
				CleanDeployment;
			parser.versionInstance -=
				UnregisterView;
			parser.urlCount -= DisableAddin;
			parser.firstCategory -= EditMemory;
			parser.activePath -= SavePane;
			parser.propStoreDisposed -= CopyVector;
			parser.windowCollection -= ChangeDatabase;
			parser.nextHandler -= EditVector;
			parser.previousVariable -=
				ExtractAssistant;
			parser.idList -= RemoveStore;
			}


		/// <summary>
		/// Bound to previousMessage. EditVector also calls it directly before form content, paired
		/// with QuoteMenuItem afterward.
		/// </summary>
		void DetachStore (PdfRenderingGraphicsState gStateSave)
			{
			graphicsStateStack.QuoteAspect (gStateSave);
			}

		/// <summary>
		/// Bound to managerPosition, and called directly by EditVector after form content to close
		/// the DetachStore call.
		/// </summary>
		void QuoteMenuItem (PdfRenderingGraphicsState gStateSave)
			{
			graphicsStateStack.ExitBookmark (gStateSave);
			}

		void LoadDeployment (PdfRenderingGraphicsState gStateSave)
			{
			graphicsStateStack.ProcessGroup (gStateSave);
			}

		/// <summary>
		/// Strokes a path. Pattern color spaces with a pattern set are drawn between QuoteAspect
		/// and ExitBookmark, using either the pattern's shading or pdfCTM for a tiling pattern.
		/// Other color spaces go to SplitWindow. A null stroke color space draws nothing.
		/// </summary>
		void DisconnectXmlFile (ExtensibleGraphicPath path,
		                     PdfRenderingGraphicsState gStateSave, bool save)
			{
			if (gStateSave.StrokeColorSpace != null)
				{
				if (gStateSave.StrokeColorSpace.Type == PdfColorSpaceType.Pattern &&
				    gStateSave.StrokePattern != null)
					{
					if (gStateSave.StrokePattern.Shading != null)
						{
						graphicsStateStack.QuoteAspect (gStateSave);
						graphicsStateStack.OrderClient (path, gStateSave);
						graphicsStateStack.UnregisterAddin (gStateSave.StrokePattern.Shading, gStateSave,
							false, true);
						// ClipDepth is lowered by one before ExitBookmark in both pattern
						// branches; the fill handler does the same.
						gStateSave.ClipDepth--;
						graphicsStateStack.ExitBookmark (gStateSave);
						}
					else
						{
						graphicsStateStack.QuoteAspect (gStateSave);
						graphicsStateStack.OrderClient (path, gStateSave);
						graphicsStateStack.AttachActivator (
							path, gStateSave, pdfCTM, true);
						gStateSave.ClipDepth--;
						graphicsStateStack.ExitBookmark (gStateSave);
						}
					}
				else
					{
					// Only this branch passes the caller's save flag through; the tiling branch
					// above always passes true.
					graphicsStateStack.SplitWindow (path,
						gStateSave, save);
					}
				}
			}

		/// <summary>
		/// Fill counterpart of DisconnectXmlFile, with the same pattern branches and fillMode
		/// passed to each call. A null fill color space draws nothing.
		/// </summary>
		void CleanDeployment (ExtensibleGraphicPath path,
		                    PdfRenderingGraphicsState gStateSave, PdfFillMode fillMode,
		                    bool save)
			{
			if (gStateSave.FillColorSpace != null)
				{
				if (gStateSave.FillColorSpace.Type == PdfColorSpaceType.Pattern &&
				    gStateSave.FillPattern != null)
					{
					if (gStateSave.FillPattern.Shading != null)
						{
						graphicsStateStack.QuoteAspect (gStateSave);
						graphicsStateStack.IncreaseDockingPane (path, gStateSave, fillMode, save);
						graphicsStateStack.UnregisterAddin (
							gStateSave.FillPattern.Shading, gStateSave, save, false);
						gStateSave.ClipDepth--;
						graphicsStateStack.ExitBookmark (gStateSave);
						}
					else
						{
						graphicsStateStack.QuoteAspect (gStateSave);
						graphicsStateStack.IncreaseDockingPane (path, gStateSave, fillMode, save);
						graphicsStateStack.
						AttachActivator (path, gStateSave, pdfCTM, save);
						gStateSave.ClipDepth--;
						graphicsStateStack.ExitBookmark (gStateSave);
						}
					}
				else
					{
					// Plain, non-pattern fills are drawn by a single ConnectControl call.
					graphicsStateStack.ConnectControl (path, gStateSave, fillMode, save);
					}
				}
			}

		/// <summary>
		/// Fill-then-stroke handler: it fills first and then strokes the same path.
		/// </summary>
		void UnregisterView (ExtensibleGraphicPath path,
		                   PdfRenderingGraphicsState gStateSave, PdfFillMode fillMode,
		                   bool save)
			{
			CleanDeployment (path, gStateSave, fillMode, save);
			// With a zero line width the miter limit is zeroed only for the stroke. A state with
			// LineWidth 0 and MiterLimit 10 strokes with 0 and is back at 10 afterward.
			double miterLimitSave = gStateSave.MiterLimit;
			if (gStateSave.LineWidth == 0)
				gStateSave.MiterLimit = 0;

			DisconnectXmlFile (path, gStateSave, save);

			//Restore old miter limit value
			if (gStateSave.LineWidth == 0)
				gStateSave.MiterLimit = miterLimitSave;
			}


		/// <summary>
		/// Calls QuoteAspect on the path itself before handing it to IncreaseDockingPane. The text
		/// clip modes and EditVector's bbox path use this handler.
		/// </summary>
		private void DisableAddin (ExtensibleGraphicPath path,
		                         PdfRenderingGraphicsState gStateSave, PdfFillMode fillMode,
		                         bool save)
			{
			path.QuoteAspect ();
			graphicsStateStack.IncreaseDockingPane (path, gStateSave, fillMode, save);
			}


		/// <summary>
		/// Draws a standalone shading with fixed flags true and false, unlike the pattern branches,
		/// which pass false and true or save and false.
		/// </summary>
		private void EditMemory (GraphicShading shading, PdfRenderingGraphicsState gStateSave)
			{
			graphicsStateStack.UnregisterAddin (shading, gStateSave, true, false);
			}

		private void CopyVector (GraphicImage image,
		                      PdfRenderingGraphicsState gStateSave)
			{
			graphicsStateStack.UncheckDatabase (image, gStateSave);
			}

		private void ChangeDatabase (GraphicImage image, PdfRenderingGraphicsState gStateSave)
			{
			graphicsStateStack.InsertTemplate (image, gStateSave);
			}

		/// <summary>
		/// Draws a form XObject, which may be an appearance stream, a soft-mask form or a glyph
		/// procedure. It works on a copy of the state whose CTM is the caller's CTM combined with
		/// the form Matrix. It clips to the form BBox, runs a nested parser over the decoded
		/// stream, and brackets everything with DetachStore and QuoteMenuItem. A transparency group
		/// adds an outer DeployEmulator and JoinTeltanex pair. Without a BBox array nothing is
		/// drawn.
		/// </summary>
		private void EditVector (PdfCosStream xObject, PdfRenderingGraphicsState gStateSave,
		                       bool shouldRenderBlendMode)
			{
			// A copy is taken so the caller's CTM is not changed by the multiply.
			PdfMatrix ctm = new PdfMatrix (gStateSave.CTM);
			PdfFormXObject form = new PdfFormXObject (xObject);
			PdfMatrix formMatrix = form.Matrix;

			if (formMatrix != null)
				ctm.Multiply (formMatrix, false);

			// The form is drawn on its own copy of the state, so the parser's changes stay inside
			// the form; the caller's gStateSave is used again only to close the group.
			PdfRenderingGraphicsState gsXobjectState = new PdfRenderingGraphicsState (gStateSave);
			gsXobjectState.AttachImage = true;
			gsXobjectState.CTM = ctm;
			// EnableDialog is set from a fixed string returned by IconManager.UpdateDrive.
			gsXobjectState.EnableDialog = IconManager.UpdateDrive (28776);

			PdfCosArray bboxArray = ((PdfCosDictionary)xObject)[PdfNames.BBox] as PdfCosArray;
			if (bboxArray != null)
				{
				double[] bbox = RegistryConverter.UpdateDrive (bboxArray);
				if (bbox[0] == 32768 && bbox[1] == 32768 && //If bbox is invalid just return
				    bbox[2] == -32768 && bbox[3] == -32768)
					return;

				if (bbox.Length >= 4)
					{
					ExtensibleGraphicPath xObjectPath = new DatabaseType (bbox);

					// A non-normal blend mode or a soft mask passes ctm and bbox to
					// RebuildTreeNode, unless withFormEventsSet is true.
					if (gStateSave.BlendMode != PdfBlendMode.Normal ||
					    gStateSave.ReplaceAssistant != null)
						{
						if (!withFormEventsSet) MenuItemResolver.RebuildTreeNode (ctm, bbox);
						}
					PdfTransparencyGroup transparencyGroup =
						form.TransparencyGroup as PdfTransparencyGroup;
					// A group with normal blending gets the same RebuildTreeNode call. When the
					// blend-mode test above already ran, the call can happen twice on the same
					// bbox.
					if (transparencyGroup != null)
						{
						if (gStateSave.BlendMode == PdfBlendMode.Normal && !withFormEventsSet)
							{
							MenuItemResolver.RebuildTreeNode (ctm, bbox);
							}

						// A transparency group is opened before the form content is drawn and
						// closed with JoinTeltanex afterward. The two calls have to stay paired.
						DeployEmulator (bbox, gsXobjectState, transparencyGroup);
						}

					DetachStore (gsXobjectState);
					ctm = gsXobjectState.CTM;

					// Applies the BBox path as a clip with the winding rule before the content is
					// parsed.
					DisableAddin (xObjectPath, gsXobjectState, PdfFillMode.Winding,
						false);

					// The nested parser starts from gsXobjectState and reuses the shared
					// renderList and parsingGraphicsPath.
					SymbolFactory parser = new SymbolFactory (gsXobjectState, pdfMessageQueue,
						renderingSurfaceInfo, renderingErrors,
						renderList,
						this.parsingGraphicsPath,
						pdfLayerRenderTarget, pdfDecorator, shouldShowCurrentMenu,
						memoryPosition);
					parser.SelectCondition = staticItems;
					parser.sessionToken = pdfFontSubstitution;
					parser.Context = new PdfFormXObject (xObject);
					parser.GeneratePane = imageDecoderContext;
					// Listing the parser lets ExtractDeployment stop a long form while it is still
					// parsing.
					clipStateStack.Add (parser);
					UpdateQueue (parser);
					try
						{
						// Only a page-content error is handled here, and only under Ignore or
						// ThrowExceptionForAnyErrors is it rethrown. Under other modes parsing
						// stops and the cleanup below still runs; other exception types leave the
						// method directly.
						parser.ParseContent (xObject.DecodedStream, true, false);
						}
					catch (PdfInvalidPageContentException)
						{
						if (staticItems ==
						    PdfRenderingErrorHandling.Ignore ||
						    staticItems ==
						    PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							{
							throw;
							}
						}

					// HandleEndParsing, unsubscribing and delisting must all run before the state
					// is closed with QuoteMenuItem.
					parser.HandleEndParsing();
					BatchBuildCommand (parser);
					clipStateStack.Remove (parser);
					QuoteMenuItem (gsXobjectState);

					// The group is closed with the caller's gStateSave rather than the form state.
					if (transparencyGroup != null)
						JoinTeltanex (gStateSave, transparencyGroup);
					}
				}
			}

		/// <summary>
		/// Handles a soft mask on the state, then always calls ExtractDeployment on the target,
		/// even without a mask. The mask's BBox is mapped as a region, and the mask form is drawn
		/// through EditVector on an unmasked copy of the state. The mask is then closed with
		/// DetachToolbox on the target.
		/// </summary>
		private void SavePane (PdfRenderingGraphicsState gStateSave)
			{
			if (gStateSave.ReplaceAssistant != null)
				{
				double[] bbox = RegistryConverter.UpdateDrive (
					((PdfCosDictionary)gStateSave.ReplaceAssistant.Mask.CosDictionary)[PdfNames.BBox] as PdfCosArray);

				// ctmSave combines the CTM with the mask's Matrix, while ctm keeps a reference to
				// the original so it can be put back.
				PdfMatrix ctmSave = new PdfMatrix (gStateSave.CTM);
				PdfMatrix ctm = gStateSave.CTM;

				if (gStateSave.ReplaceAssistant.Mask.Matrix != null)
					ctmSave.Multiply (gStateSave.ReplaceAssistant.Mask.Matrix, false);

				// Normally the bbox is passed to RebuildTreeNode with ctmSave and then with
				// pdfCTM. With withFormEventsSet true it is left alone, and the state temporarily
				// carries ctmSave instead.
				if (!withFormEventsSet)
					{
					MenuItemResolver.RebuildTreeNode (ctmSave, bbox);
					MenuItemResolver.RebuildTreeNode (pdfCTM, bbox);
					}
				else
					{
					gStateSave.CTM = ctmSave;
					}

				graphicsStateStack.DeployPage (bbox, gStateSave);
				// Puts the original CTM back before the mask form is drawn.
				gStateSave.CTM = ctm;

				// The mask is drawn on a copy with no mask, normal blending and full fill and
				// stroke alpha, so EditVector treats it as a plain form.
				PdfRenderingGraphicsState maskGState = new PdfRenderingGraphicsState (gStateSave);
				maskGState.ReplaceAssistant = null;
				maskGState.BlendMode = PdfBlendMode.Normal;
				maskGState.FillAlpha = 1;
				maskGState.StrokeAlpha = 1;

				// The mask's transparency group is set to null only while EditVector runs and is
				// restored right after.
				PdfGroupXObject transparencyGroup = gStateSave.ReplaceAssistant.Mask.TransparencyGroup;
				gStateSave.ReplaceAssistant.Mask.TransparencyGroup = null;
				EditVector (
					gStateSave.ReplaceAssistant.Mask.CosDictionary as PdfCosStream, maskGState, false);
				gStateSave.ReplaceAssistant.Mask.TransparencyGroup = transparencyGroup;

				graphicsStateStack.DetachToolbox (gStateSave);
				}

			graphicsStateStack.ExtractDeployment (gStateSave);
			}

		/// <summary>
		/// Opens tiling-pattern cell drawing on the target; ShowMenu closes it after the pattern
		/// content is parsed.
		/// </summary>
		private void IncreaseAddin (GraphicPattern pattern,
		                           PdfRenderingGraphicsState gStateSave)
			{
			graphicsStateStack.IncreasePartition (pattern, gStateSave);
			}

		private void ShowMenu (GraphicPattern pattern)
			{
			graphicsStateStack.SavePartition (pattern);
			}

		/// <summary>
		/// Builds a GraphicPattern for a tiling pattern and stores it as the stroke or fill
		/// pattern, according to sholudStroke. The pattern cell content is parsed into the target
		/// between IncreaseAddin and ShowMenu. Any PatternType other than 1 leaves the state
		/// unchanged.
		/// </summary>
		private void ExtractAssistant (PdfCosDictionary patternCosDictionary,
		                               PdfRenderingGraphicsState gStateSave, bool sholudStroke)
			{
			// A missing PatternType counts as 1.
			if ((int)patternCosDictionary.GetKeyValueAsNumber (PdfNames.PatternType, 1.0) == 1)
				{
				PdfTilingPattern pdfTilingPattern = null;
				// PaintType 1, or a missing value, builds a colored pattern; any other value
				// builds an uncolored one.
				int paintType = (int)patternCosDictionary.GetKeyValueAsNumber (PdfNames.PaintType, 1.0);
				if (paintType == 1)
					{
					pdfTilingPattern = new PdfColoredTilingPattern (1.0, 1.0);
					}
				else
					{
					pdfTilingPattern = new PdfUncoloredTilingPattern (1.0, 1.0);
					}

				pdfTilingPattern.PatternContainer = new PdfFormXObject (patternCosDictionary as PdfCosStream);

				GraphicPattern gsForPatternSpace = new GraphicPattern ();
				// XStep and YStep default to 0 when absent.
				gsForPatternSpace.XStep = patternCosDictionary.GetKeyValueAsNumber (PdfNames.XStep, 0.0);
				gsForPatternSpace.YStep = patternCosDictionary.GetKeyValueAsNumber (PdfNames.YStep, 0.0);

				// Identity matrix used when the dictionary has no Matrix.
				double[] patternMatrix = new double[6] {1, 0, 0, 1, 0, 0};

				PdfCosArray patternMatrixArray = patternCosDictionary[PdfNames.Matrix] as PdfCosArray;
				if (patternMatrixArray != null)
					{
					patternMatrix = RegistryConverter.UpdateDrive (patternMatrixArray);
					}

				gsForPatternSpace.Matrix = new PdfMatrix (
					patternMatrix[0], patternMatrix[1], patternMatrix[2], patternMatrix[3], patternMatrix[4],
					patternMatrix[5]
					);

				// The cell is parsed on a new state whose CTM is the pattern matrix alone, not the
				// page CTM.
				PdfRenderingGraphicsState gsTilingState = new PdfRenderingGraphicsState ();
				gsTilingState.CTM = new PdfMatrix (gsForPatternSpace.Matrix);

				PdfCosArray bboxArray = patternCosDictionary[PdfNames.BBox] as PdfCosArray;
				if (bboxArray != null)
					{
					double[] bboxSrc = RegistryConverter.UpdateDrive (bboxArray);
					if (bboxSrc.Length >= 4)
						{
						gsForPatternSpace.Bbox = bboxSrc;

						// Without a BBox of at least four numbers, no cell content is parsed, but
						// the pattern is still attached to the state below.
						IncreaseAddin (gsForPatternSpace, gsTilingState);

						// This parser renders every layer and is not listed in clipStateStack, so
						// ExtractDeployment does not stop it.
						SymbolFactory symbolParser = new SymbolFactory (gsTilingState,
							pdfMessageQueue,
							renderingSurfaceInfo, renderingErrors,
							renderList,
							this.parsingGraphicsPath, PdfLayerRenderTarget.AllContent,
							pdfDecorator, shouldShowCurrentMenu,
							memoryPosition);
						symbolParser.Context = pdfTilingPattern.PatternContainer;
						symbolParser.GeneratePane = imageDecoderContext;
						symbolParser.SelectCondition = staticItems;
						UpdateQueue (symbolParser);
						symbolParser.ParseContent ((patternCosDictionary as PdfCosStream).DecodedStream, true, true);
						BatchBuildCommand (symbolParser);
						ShowMenu (gsForPatternSpace);
						}
					}

				double[] fillColor;
				PdfPatternColorSpace patternColorSpace;

				// The current stroke or fill color is kept for the uncolored case below.
				if (sholudStroke)
					{
					fillColor = gStateSave.StrokeColor;
					gStateSave.StrokePattern = gsForPatternSpace;
					patternColorSpace = gStateSave.StrokeColorSpace as PdfPatternColorSpace;
					}
				else
					{
					fillColor = gStateSave.FillColor;
					gStateSave.FillPattern = gsForPatternSpace;
					patternColorSpace = gStateSave.FillColorSpace as PdfPatternColorSpace;
					}

				// For PaintType 2, the base color space name in element 1 of the pattern
				// color-space array is matched against three names. The constructed types are RGB,
				// CMYK and gray; an unmatched name leaves ArgbFill unset.
				if (paintType == 2)
					{
					PdfColorSpace baseColorSpace = null;
					PdfCosArray patternColorSpaceCosObject = patternColorSpace.CosObject as PdfCosArray;
					if (patternColorSpaceCosObject != null && patternColorSpaceCosObject.Length > 1 &&
					    patternColorSpaceCosObject[1] is PdfCosName)
						{
						string baseColorSpaceName = (patternColorSpaceCosObject[1] as PdfCosName).Value;
						if (baseColorSpaceName == IconManager.UpdateDrive (811))
							baseColorSpace = new PdfRgbColorSpace ();
						else if (baseColorSpaceName == IconManager.UpdateDrive (832))
							baseColorSpace = new PdfCmykColorSpace ();
						else if (baseColorSpaceName == IconManager.UpdateDrive (855))
							baseColorSpace = new PdfGrayColorSpace ();

						if (baseColorSpace != null)
							{
							byte[] convertedColor = new byte[3];
							baseColorSpace.ConvertToRgb (fillColor, 0, convertedColor, 0);
							// Packs an opaque alpha byte with the converted R, G and B. For
							// example, RGB bytes 255, 128, 0 give 0xFFFF8000.
							gsForPatternSpace.ArgbFill = unchecked((int)0xff000000) +
							                             (convertedColor[0] << 16) +
							                             (convertedColor[1] << 8) + convertedColor[2];
							}
						}
					}
				}
			}

		/// <summary>
		/// Draws a run of text glyphs. When the font's ReduceFile equals ToolbarOptions.firstTimer,
		/// glyphs go through CheckRegistry as glyph procedures. Otherwise each glyph's outlines are
		/// placed at its position in parsingGraphicsPath, and the combined path is filled, stroked
		/// and/or clipped according to TextRenderingMode.
		/// </summary>
		private void RemoveStore (PdfRenderingGraphicsState drawingState)
			{
			if (drawingState.ViewControl.BatchBuildCommand.ProcessGroup.ReduceFile ==
			    ToolbarOptions.firstTimer)
				{
				CheckRegistry (drawingState);
				}
			else
				{
				PdfMatrix matrix = null;
				// Called on the shared path before each run of glyphs is built.
				parsingGraphicsPath.OrderClient ();
				int begIndex = 0;
				// Each glyph gets the text matrix from ResolveConfig, with its translation
				// replaced by the glyph's X and Y.
				for (int i = 0; i < drawingState.DetachDevice.Count; i++)
					{
					matrix = new PdfMatrix (drawingState.ResolveConfig);
					matrix.TX = drawingState.DetachDevice[i].X;
					matrix.TY = drawingState.DetachDevice[i].Y;

					if (drawingState.DetachDevice[i].VectorGlyph != null)
						{
						for (int j = 0; j < drawingState.DetachDevice[i].VectorGlyph.UpdateDrive.Count; j++)
							{
							parsingGraphicsPath.AttachActivator (matrix.TX, matrix.TY);
							// begIndex records the point count just before this outline is
							// appended, marking where its points start for ProcessGroup.
							begIndex = parsingGraphicsPath.PointsCount;
							parsingGraphicsPath.SearchReference (
								drawingState.DetachDevice[i].VectorGlyph.UpdateDrive[j]);

							parsingGraphicsPath.ProcessGroup (matrix, begIndex);

							parsingGraphicsPath.QuoteAspect ();
							}
						}
					}

				// Called once, after all glyph outlines have been added.
				parsingGraphicsPath.InsertTemplate ();

				// Any clip built up by earlier Clip-mode text is applied and cleared as soon as a
				// non-Clip mode is drawn.
				if (drawingState.TextRenderingMode != PdfTextRenderingMode.Clip)
					{
					if (drawingState.GenerateTemplate != null)
						{
						DisableAddin (drawingState.GenerateTemplate, drawingState, PdfFillMode.Winding, false);
						drawingState.GenerateTemplate = null;
						}
					}

				// Modes that include clipping apply the text path as a clip after painting it;
				// fill and stroke use save=true here.
				switch (drawingState.TextRenderingMode)
					{
					case PdfTextRenderingMode.Fill:
						CleanDeployment (parsingGraphicsPath, drawingState, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.Stroke:
						DisconnectXmlFile (parsingGraphicsPath, drawingState, true);
						break;
					case PdfTextRenderingMode.FillStroke:
						CleanDeployment (parsingGraphicsPath, drawingState, PdfFillMode.Winding, true);
						DisconnectXmlFile (parsingGraphicsPath, drawingState, true);
						break;
					case PdfTextRenderingMode.FillClip:
						CleanDeployment (parsingGraphicsPath, drawingState, PdfFillMode.Winding, true);
						DisableAddin (parsingGraphicsPath, drawingState, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.StrokeClip:
						DisconnectXmlFile (parsingGraphicsPath, drawingState, true);
						DisableAddin (parsingGraphicsPath, drawingState, PdfFillMode.Winding, true);
						break;
					case PdfTextRenderingMode.FillStrokeClip:
						CleanDeployment (parsingGraphicsPath, drawingState, PdfFillMode.Winding, true);
						DisconnectXmlFile (parsingGraphicsPath, drawingState, true);
						DisableAddin (parsingGraphicsPath, drawingState, PdfFillMode.Winding, true);
						break;
					// Clip-only text draws nothing and only adds to GenerateTemplate.
					// parsingGraphicsPath is reused by every text call and form parser, so the
					// accumulated clip is held in a separate ExtensibleGraphicPath object on the
					// state.
					case PdfTextRenderingMode.Clip:
						{
						if (drawingState.GenerateTemplate != null)
							{
							drawingState.GenerateTemplate.SearchReference (parsingGraphicsPath);
							}
						else
							{
							drawingState.GenerateTemplate =
								new ExtensibleGraphicPath (parsingGraphicsPath);
							}
						}
						break;
					}
				}
			}

		/// <summary>
		/// Draws glyph-procedure glyphs. Each glyph stream from the ControlProvider becomes a new
		/// form stream with a square BBox, the font matrix and the font's resources, and is then
		/// drawn through EditVector at the glyph position.
		/// </summary>
		private void CheckRegistry (PdfRenderingGraphicsState drawingState)
			{
			PdfMatrix matrix = null;
			// Fonts without their own Resources borrow the page's Resources, so names in the glyph
			// streams can still be resolved.
			if (drawingState.FontDictionary[PdfNames.Resources] == null)
				drawingState.FontDictionary[PdfNames.Resources] =
					page.CosDictionary[PdfNames.Resources];

			ControlProvider glyphGenerator = drawingState.ViewControl.BatchBuildCommand.ProcessGroup as
			                                       ControlProvider;
			// The copy strokes with the fill color and fill color space.
			PdfRenderingGraphicsState gsStroke = new PdfRenderingGraphicsState (drawingState);
			gsStroke.StrokeColor = drawingState.FillColor;
			gsStroke.StrokeColorSpace = drawingState.FillColorSpace;
			double[] metric = new double[3];

			for (int i = 0; i < gsStroke.DetachDevice.Count; i++)
				{
				matrix = new PdfMatrix (gsStroke.ResolveConfig);

				matrix.TX = gsStroke.DetachDevice[i].X;
				matrix.TY = gsStroke.DetachDevice[i].Y;

				// The CTM is reset from drawingState on every glyph before the glyph matrix is
				// applied, so glyph offsets do not add up.
				gsStroke.CTM.UpdateFrom (drawingState.CTM);
				gsStroke.CTM.Multiply (matrix);

				PdfMatrix glyphMatrix = glyphGenerator.RegisterOutline;
				PdfStream glyphStream = glyphGenerator.Clean (gsStroke.DetachDevice[i].GlyphIndex);
				if (glyphStream != null)
					{
					bool result = gsStroke.ViewControl.SavePane (gsStroke.DetachDevice[i].GlyphIndex, metric);

					// A zero metric falls back to 10.
					if (metric[2] == 0)
						metric[2] = 10;

					glyphStream.Position = 0;

					// Reads the whole glyph stream from position 0 into a byte array that becomes
					// the new stream's data.
					byte[] streamPlainTextBuffer = new byte[glyphStream.Length];
					glyphStream.Read (streamPlainTextBuffer, 0, streamPlainTextBuffer.Length);

					PdfCosStream glysphCosStream =
						new PdfCosStream ();
					glysphCosStream.Stream = streamPlainTextBuffer;

					// The BBox is a square of ±metric[2]*10 around the origin. A metric of 10
					// gives [-100 -100 100 100].
					PdfCosArray glyphBBox = new PdfCosArray ();
					glyphBBox.Add (
						new PdfCosNumber (-metric[2]*10));
					glyphBBox.Add (
						new PdfCosNumber (-metric[2]*10));
					glyphBBox.Add (
						new PdfCosNumber (metric[2]*10));
					glyphBBox.Add (
						new PdfCosNumber (metric[2]*10));
					glysphCosStream[PdfNames.BBox] = glyphBBox;

					// The font's RegisterOutline matrix is written as the form Matrix, so
					// EditVector combines it with the glyph CTM.
					PdfCosArray glyphMatrixArray = new PdfCosArray ();
					glyphMatrixArray.Add (new PdfCosNumber (glyphMatrix.M11));
					glyphMatrixArray.Add (new PdfCosNumber (glyphMatrix.M12));
					glyphMatrixArray.Add (new PdfCosNumber (glyphMatrix.M21));
					glyphMatrixArray.Add (new PdfCosNumber (glyphMatrix.M22));
					glyphMatrixArray.Add (new PdfCosNumber (glyphMatrix.TX));
					glyphMatrixArray.Add (new PdfCosNumber (glyphMatrix.TY));
					glysphCosStream[PdfNames.Matrix] = glyphMatrixArray;
					glysphCosStream[PdfNames.Resources] =
						gsStroke.FontDictionary[PdfNames.Resources];
					EditVector (glysphCosStream, gsStroke, true);
					}
				}
			}

		/// <summary>
		/// Opens a transparency group on the target for the form BBox. bbox is copied so that
		/// RebuildTreeNode with pdfCTM works on its own array, and CheckPath receives both the
		/// original and the copy.
		/// </summary>
		private void DeployEmulator (double[] bbox, PdfRenderingGraphicsState gStateSave,
		                             PdfTransparencyGroup transparencyGroup)
			{
			double[] clipBBox = new double[bbox.Length];
			Array.Copy (bbox, clipBBox, bbox.Length);
			MenuItemResolver.RebuildTreeNode (pdfCTM, clipBBox);
			graphicsStateStack.CheckPath (bbox, clipBBox, gStateSave, transparencyGroup);
			}

		/// <summary>
		/// Closes the group opened by DeployEmulator; EditVector calls it only when it also called
		/// DeployEmulator.
		/// </summary>
		private void JoinTeltanex (PdfRenderingGraphicsState gStateSave,
											PdfTransparencyGroup transparencyGroup)
			{
				graphicsStateStack.JoinForm (gStateSave, transparencyGroup);
			}
		}
	}
