/*
 * Draws one PDF page, or one annotation on its own, into a MethodLayout render target.
 * DisconnectDialog builds the page-to-device matrix, then RebuildContext joins the content streams
 * and parses them with a PathSerializer. The same RebuildContext pass then draws the visible
 * annotations. FindMenuItem and ExitOutline do the same for a single annotation appearance. During
 * parsing, a fixed set of event handlers is attached to each PathSerializer; they forward fills,
 * strokes, clips, images, shadings, patterns, forms and text to the render target. The handlers
 * share the matrix, the fields copied from the settings, and the colorHandle list of running
 * serializers, which DisposePane stops through the syncObject cancel flag.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Annotations;
using MivaFen.Forms;


namespace MivaFen.Render.Xamarin.iOS
{
	 class QueueConverter 
	{

/// <summary>
/// Path reused for text outlines in BuildFile and handed to every nested PathSerializer; it comes
/// from the settings' ParsingGraphicPath when one is given.
/// </summary>
private ExtensibleGraphicPath previousMessage;

/// <summary>
/// Computed in RebuildContext and ExitOutline, then passed to every PathSerializer: true for a
/// viewer context, for any thread count above zero, or for a DialogManager target.
/// </summary>
private bool firstColor;

/// <summary>
/// Thread count passed to the serializers, with 0 replaced by 1.
/// </summary>
private int generatorList;

/// <summary>
/// Work buffer shared by all serializers of this converter; it is the settings' buffer or a fresh
/// 1,048,576-byte (1 MiB) array.
/// </summary>
private byte[] queryInstance = null;

/// <summary>
/// When set, CheckBookmark and BatchBuildDeployment skip their DatabaseToken.ProcessAction
/// bounding-box transforms, and BatchBuildDeployment sets the CTM instead.
/// </summary>
private bool nextCategory;

/// <summary>
/// Page whose boxes, rotation, contents, resources and annotations are read.
/// </summary>
private PdfPage managerCollection;

/// <summary>
/// Page index, written into every recorded PdfRenderingError and passed to each serializer.
/// </summary>
private int cancelHandle;

/// <summary>
/// Error list owned by the caller; non-fatal exceptions are appended here.
/// </summary>
private List<PdfRenderingError> addressID;

/// <summary>
/// Error-handling mode copied from the settings; CheckBookmark uses it to decide whether to
/// rethrow.
/// </summary>
private PdfRenderingErrorHandling reasonList;

/// <summary>
/// Page-to-device matrix built in DisconnectDialog or FindMenuItem, used for tiling patterns,
/// soft-mask and group boxes.
/// </summary>
private PdfMatrix urlAvailable;

/// <summary>
/// Render target that receives every drawing call from the handlers below; it must be set before
/// any parsing starts.
/// </summary>
private MethodLayout syncObjectDisposed;

/// <summary>
/// Serializers currently parsing, kept so DisposePane can stop them; each is added before
/// ParseContent and removed after.
/// </summary>
private List<PathSerializer> colorHandle;

private PdfImageDecoderContext nextSyncObject;

private PdfFontSubstitution outputLength;

/// <summary>
/// Global cache from the settings, shared with every nested serializer.
/// </summary>
private Dictionary<long, object> logPosition;

private PdfLayerRenderTarget firstPropStore;

private PdfCosDictionary keywordsID;

/// <summary>
/// Cancel flag, set only by DisposePane and checked between content streams, between annotations
/// and before each parse.
/// </summary>
private bool syncObject;

/// <summary>
/// Stores the page and index, and prepares the work buffer and the reusable path; no matrix is
/// built until DisconnectDialog or FindMenuItem runs.
/// </summary>
internal  QueueConverter(PdfPage document, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> reasons)
		{
			this.managerCollection = document;

			this.colorHandle = new List<PathSerializer>();
			this.syncObject = false;
			this.nextCategory = false;
			this.cancelHandle = pageIndex;
			this.addressID = reasons;

			if (settings.InternalContext.RenderListWorkbuffer != null)
			{
			    this.queryInstance = settings.InternalContext.RenderListWorkbuffer;
			}
			else
			{
			    // Used when the settings carry no RenderListWorkbuffer.
			    this.queryInstance = new byte[1048576];
			}



			if (settings.InternalContext.ParsingGraphicPath != null)
			{
			    this.previousMessage = settings.InternalContext.ParsingGraphicPath;
                // A path taken from the settings is passed through EditMethod before it is reused.
                this.previousMessage.EditMethod(); 
			}
			else
			{
				this.previousMessage = new ExtensibleGraphicPath();
			}
		}


/// <summary>
/// Returns the page index given to the constructor.
/// </summary>
internal int RebuildSymbol
{
            get
            {
                return this.cancelHandle;
            }
        }





/// <summary>
/// Page entry point: builds urlAvailable from the page box and rotation, then renders the page
/// through RebuildContext unless DisposePane has already run.
/// </summary>
internal void DisconnectDialog(PdfTileRenderer tileRenderer, MethodLayout renderingTarget, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> hints)
		{

			// The crop box is preferred; the media box is used only when no crop box is set.
			PdfStandardRectangle crap_rect = (this.managerCollection.CropBox != null? this.managerCollection.CropBox : this.managerCollection.MediaBox);
			// Rebuilds the rectangle through BoundingBox, and the matrix below is built from that
			// copy.
			BoundingBox pageBoundingBox = new BoundingBox(crap_rect.LLX, crap_rect.LLY, crap_rect.URX, crap_rect.URY);
			crap_rect = new PdfStandardRectangle(pageBoundingBox.X1, pageBoundingBox.Y1, pageBoundingBox.X2, pageBoundingBox.Y2);

			this.urlAvailable = new PdfMatrix();
			double xScale = 1.0;
			double yScale = 1.0;


			// Moves the left edge and the top edge (URY) to zero before the y flip, e.g. a crop
			// box [0 0 612 792] gives a translation of (0, -792); xScale and yScale stay 1.0, so
			// only the sign flips.
			this.urlAvailable.Translate(-crap_rect.LLX, -crap_rect.URY);
			this.urlAvailable.Multiply(PdfMatrix.ScaledMatrix(xScale, -yScale), true);
			this.urlAvailable.Multiply(PdfMatrix.RotatedMatrix(this.managerCollection.Rotation), true);

			// Either hint key switches on nextCategory and re-bases the surface bounds at the
			// origin with the same width and height.
			if (hints.ContainsKey(CommandResolver.ShowVector(3650)) || hints.ContainsKey(CommandResolver.ShowVector(30406)))
			{
				this.nextCategory = true;

				if (settings.RenderingSurface != null)
				    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);

				// With a tile renderer, its own rendering matrix replaces the one built above.
				if (tileRenderer != null)
				    this.urlAvailable = tileRenderer.GraphicRenderer.GetRenderingMatrix(crap_rect.LLX, crap_rect.LLY, crap_rect.URX, crap_rect.URY, this.managerCollection.Rotation);
			}

			// Skipped after DisposePane, so a cancelled converter draws nothing.
			if (!this.syncObject)
			{
				this.syncObjectDisposed = renderingTarget;
				this.RebuildContext(renderingTarget, dpiX, dpiY, settings, hints);

			}
		}

 
/// <summary>
/// Entry point for one annotation: builds a matrix from the annotation's Rect height instead of the
/// page box, then draws through ExitOutline; nothing happens when Rect is missing or not an array.
/// </summary>
internal void FindMenuItem(PdfAnnotation annotation, MethodLayout renderingTarget, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> hints, int state)
		{
		    this.syncObjectDisposed = renderingTarget;

			PdfCosArray arect_ar = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
			if (arect_ar != null)
			{
				double heightScaleFactor = 0.0;
				// The height is |Rect[3] - Rect[1]|, e.g. Rect [10 20 110 60] gives 40; with fewer
				// than four entries it stays 0.
				if (arect_ar.Length > 3)
				    heightScaleFactor = Math.Abs(arect_ar.GetElementAsNumber(3) - arect_ar.GetElementAsNumber(1));

				this.urlAvailable = new PdfMatrix();
				double xScale = 1.0;
				double yScale = 1.0;
				// Translates by the negated height before the y flip and page rotation;
				// ExitOutline then draws the appearance without the Rect origin whenever state is
				// not -1.
				this.urlAvailable.Translate(0.0, -heightScaleFactor);
				this.urlAvailable.Multiply(PdfMatrix.ScaledMatrix(xScale, -yScale), true);
				this.urlAvailable.Multiply(PdfMatrix.RotatedMatrix(this.managerCollection.Rotation), true);

				if (hints.ContainsKey(CommandResolver.ShowVector(3650)) || hints.ContainsKey(CommandResolver.ShowVector(30406)))
				{
					this.nextCategory = true;

					if (settings.RenderingSurface != null)
					    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}

				// The matrix and nextCategory set here are the ones ExitOutline and its handlers
				// read.
				this.ExitOutline(annotation, renderingTarget, dpiX, dpiY, settings, hints, state);
			}
		}
	

/// <summary>
/// Cancels rendering: sets the flag that the loops check, then stops every serializer still
/// parsing.
/// </summary>
internal void DisposePane()
		{
			this.syncObject = true;
			for (int i = 0; i < this.colorHandle.Count; i++)
			    this.colorHandle[i].Stop();
		}



/// <summary>
/// Copies the settings into fields for the nested serializers, joins the page contents, parses
/// them, then draws annotations, with error handling that depends on the settings.
/// </summary>
private void RebuildContext(MethodLayout renderingTarget, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string,string> hints)
		{
			// These fields are read later by CheckBookmark and InsertDockingPane, so they must be
			// set before parsing.
			this.firstPropStore = settings.LayerRenderTarget;
			this.keywordsID = settings.DisposeTextFile;
			this.outputLength = settings.FontSubstitution;
			this.logPosition = settings.GlobalCache;
			// Overwrites nextCategory from the first hint key alone, replacing any value set in
			// DisconnectDialog.
			this.nextCategory = hints.ContainsKey(CommandResolver.ShowVector(3650));
			this.reasonList = settings.ErrorHandling;
		
			// The crop box is used when present, otherwise the media box, and is passed to
			// PrintCondition for either content form.
			PdfStandardRectangle cropBox = this.managerCollection.CropBox;

			if (cropBox == null)
			    cropBox = this.managerCollection.MediaBox;

			// collect page contents into single stream
			this.nextSyncObject = new PdfImageDecoderContext();
			// Each image decoder flag is on only when its hint key is present.
			this.nextSyncObject.DecodeForRendering = hints.ContainsKey(CommandResolver.ShowVector(30431));
			this.nextSyncObject.DecodeForNextGenEngine = hints.ContainsKey(CommandResolver.ShowVector(3650));
			this.nextSyncObject.DecodeForNextGenNativeEngine = hints.ContainsKey(CommandResolver.ShowVector(30464));
			this.nextSyncObject.DecodeToBgra = hints.ContainsKey(CommandResolver.ShowVector(30501));
			this.nextSyncObject.AlignStrideTo4Bytes = hints.ContainsKey(CommandResolver.ShowVector(30526));
			this.nextSyncObject.Force32BitImages = hints.ContainsKey(CommandResolver.ShowVector(30565));


			// A Contents array is joined into one block stream wrapped in "q\n" and "Q\n".
			PdfCosArray contentsArray = this.managerCollection.CosDictionary[PdfNames.Contents] as PdfCosArray;
			PdfStream cps = null;
			if (contentsArray != null)
            {
				cps = new PdfBlockStream();
				cps.WriteByte((byte)'q');
				cps.WriteByte((byte)'\n');
                for (int i = 0; i < contentsArray.Length; i++)
                {
                    // Cancellation between streams returns before anything is parsed.
                    if (this.syncObject)
                        return;

                    PdfCosStream stream = contentsArray[i] as PdfCosStream;
                    if (stream != null)
                    {
                        stream.DecodedStream.WriteTo(cps);
						// A space after each stream keeps the last token of one stream from
						// joining the first token of the next.
						cps.WriteByte(32);
                    }
                }

                cps.WriteByte((byte)'Q');
                cps.WriteByte((byte)'\n');

                // Contents that are neither an array nor a stream leave cps null, so no page
                // content is parsed, though annotations still are.
                PdfPageRenderer.PrintCondition(cps, cropBox);
            }
			else
            {
                PdfCosStream contentsStream = this.managerCollection.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (contentsStream != null)
                {
                    // A single stream is used directly, with a newline (byte 10) appended.
                    cps = contentsStream.DecodedStream;
					cps.WriteByte(10);
                    PdfPageRenderer.PrintCondition(cps, cropBox);
                }
            }

			if (this.syncObject)
				return;

			this.firstColor = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderingTarget is DialogManager;
			this.generatorList = settings.RenderThreadCount;
			// Only 0 is replaced: a count of 0 becomes 1, while 4 stays 4.
			if (this.generatorList == 0)
				this.generatorList = 1;


			try
			{
				// The page parse uses the settings' RenderingGraphicPath, not previousMessage.
				PathSerializer hm = new PathSerializer(this.logPosition, this.cancelHandle, addressID, this.queryInstance, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.DisposeTextFile, this.firstColor, this.generatorList);
				
				if (cps != null)
				{
					// Rewinds after the writes above so parsing starts at the first byte.
					cps.Position = 0;
					hm.parentWindow = this.outputLength;
					hm.AddResource = this.nextSyncObject;
					hm.Context = this.managerCollection;
					hm.UpdateTreeNode = this.reasonList;
                    colorHandle.Add(hm);


					// Handlers are attached only for this parse and detached right after it, so
					// they never stay on the serializer.
					this.DisposeTextFile(hm);

					hm.ParseContent(cps, true, true, new HashSet<PdfCosDictionary>());

					this.QuoteContext(hm);

					colorHandle.Remove(hm);
				}


				// render annotations
				bool gstf = settings.RenderText; bool gsti = settings.RenderImages; bool gstg = settings.RenderGraphics;
				// Text, image and graphics rendering are forced on for annotations so their
				// appearances draw in full. The caller's flags are put back once the block
				// is left.
				settings.RenderText = true; settings.RenderImages = true; settings.RenderGraphics = true;

				// The finally block restores the caller's three render flags even when a cancel
				// return or an exception leaves the loop.
				try
				{
				// Annotations are drawn only when InternalContext.Data is null.
				if (settings.InternalContext.Data == null)
				{
					for (int i = 0; i < this.managerCollection.Annotations.Count; i++)
					{
					    // Returning here skips renderingTarget.DisposeTextFile, but the finally
					    // block still restores the flags.
					    if (this.syncObject)
					        return;

						bool flag = true; 

						// An annotation with an OC dictionary is drawn only when ToggleNetwork
						// returns true for the layer target; without one it is always considered
						// visible.
						PdfCosDictionary dict = this.managerCollection.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
						if (dict != null)
							flag = hm.ToggleNetwork(dict, settings.LayerRenderTarget);


						if (flag)
						{
							// Widgets need RenderFormFields and a visibility other than Hidden;
							// other annotations need RenderAnnotations and neither Hidden nor
							// Invisible set. Passing -1 makes check widgets use their Checked
							// value and places the appearance at its Rect origin.
							if (this.managerCollection.Annotations[i].Type == PdfAnnotationType.Widget)
							{
							    if (((this.managerCollection.Annotations[i] as PdfFieldWidget).Visibility != PdfFieldWidgetVisibility.Hidden) && settings.RenderFormFields)
							        this.FindMenuItem(this.managerCollection.Annotations[i], -1);
							}
							else if (settings.RenderAnnotations && !this.managerCollection.Annotations[i].Hidden && !this.managerCollection.Annotations[i].Invisible)
							{
							    this.FindMenuItem(this.managerCollection.Annotations[i], -1);
							}
						}
					}

				}
				}
				finally
				{
					settings.RenderText = gstf; settings.RenderImages = gsti; settings.RenderGraphics = gstg;
				}
				// Runs only when page and annotation drawing finish without cancellation or
				// exception.
				renderingTarget.DisposeTextFile();
			}
			catch (PdfInvalidPageContentException)
			{
				// Invalid page content is rethrown in Default and ThrowExceptionForAnyErrors modes
				// and silently dropped otherwise.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.Default || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (PdfInvalidDataException)
			{
				// Invalid data is rethrown only in ThrowExceptionForAnyErrors mode and otherwise
				// dropped without a record.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (Exception exc)
			{
				// Any other exception is rethrown only in ThrowExceptionForAnyErrors mode;
				// otherwise it is recorded as a generic error for this page.
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				PdfRenderingError err = new PdfRenderingError(this.cancelHandle, PdfRenderingErrorType.GenericError, exc.Message);
				this.addressID.Add(err);
			}

		}

        /// <summary>
        /// Sets the same settings-derived fields as RebuildContext, then draws the annotation's
        /// appearance, using the same three-level error handling.
        /// </summary>
        internal void ExitOutline(PdfAnnotation annotation, MethodLayout renderingTarget, double dpiX, double dpiY, PdfRendererSettings settings, Dictionary<string, string> hints, int state)
        {
            this.firstPropStore = settings.LayerRenderTarget;
			this.keywordsID = settings.DisposeTextFile;
			this.outputLength = settings.FontSubstitution;
			this.logPosition = settings.GlobalCache;
			this.nextCategory = hints.ContainsKey(CommandResolver.ShowVector(3650));
			this.reasonList = settings.ErrorHandling;

			this.nextSyncObject = new PdfImageDecoderContext();
			this.nextSyncObject.DecodeForRendering = hints.ContainsKey(CommandResolver.ShowVector(30431));
			this.nextSyncObject.DecodeForNextGenEngine = hints.ContainsKey(CommandResolver.ShowVector(3650));
			this.nextSyncObject.DecodeForNextGenNativeEngine = hints.ContainsKey(CommandResolver.ShowVector(30464));
			this.nextSyncObject.DecodeToBgra = hints.ContainsKey(CommandResolver.ShowVector(30501));
			this.nextSyncObject.AlignStrideTo4Bytes = hints.ContainsKey(CommandResolver.ShowVector(30526));
			this.nextSyncObject.Force32BitImages = hints.ContainsKey(CommandResolver.ShowVector(30565));


			// A converter cancelled by DisposePane returns before anything is drawn.
			if (this.syncObject)
				return;

			this.firstColor = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderingTarget is DialogManager;
			this.generatorList = settings.RenderThreadCount;
			if (this.generatorList == 0)
				this.generatorList = 1;


			try
			{


				PathSerializer hm = new PathSerializer(this.logPosition, this.cancelHandle, addressID, this.queryInstance, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.DisposeTextFile, this.firstColor, this.generatorList);

				// Draws using the state passed by the caller; any value other than -1 leaves the
				// Rect origin out of the translation.
				this.FindMenuItem(annotation, state);

				
				renderingTarget.DisposeTextFile();
			}
			catch (PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.Default || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (PdfInvalidDataException)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;
			}
			catch (Exception exc)
			{
				if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw;

				PdfRenderingError err = new PdfRenderingError(this.cancelHandle, PdfRenderingErrorType.GenericError, exc.Message);
				this.addressID.Add(err);
			}
        }

        /// <summary>
        /// Picks the annotation's normal appearance stream, then maps its BBox onto the Rect and
        /// draws it as a form.
        /// </summary>
        private void FindMenuItem(PdfAnnotation annotation, int state)
        {
            PdfCosStream rap = null;
            PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
            if (checkWidget != null)
            {
                // For check widgets, state -1 follows the widget's Checked value; otherwise only
                // state 1 picks the checked appearance, e.g. 0 picks unchecked.
                PdfAnnotationAppearance appearance = (state == -1 ? checkWidget.Checked : state == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
                if (appearance != null)
                    rap = appearance.CosDictionary as PdfCosStream;
            }
            else if (annotation.NormalAppearance != null)
            {
                rap = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // Only non-check annotations without an appearance get one generated, and only when
            // the visual rectangle has positive width and height.
            if ((rap == null) && (checkWidget == null))
            {
                if (annotation.VisualRectangle != null)
                {
                    PdfVisualRectangle rect = (PdfVisualRectangle)annotation.VisualRectangle;
                    if (rect.Width > 0)
                    {
                        if (rect.Height > 0)
                        {
                            annotation.CreateAppearance(true);
                            if (annotation.NormalAppearance != null)
                                rap = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                        }
                    }
                }
            }

            if (rap != null)
            {
                PdfCosArray arect_ar = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (arect_ar != null)
                {
                    double ax, ay, bx, by;
                    // Normalizes Rect so ax <= bx and ay <= by.
                    this.TestIcon(arect_ar, out ax, out ay, out bx, out by);
                    double actual_width = bx - ax;
                    double actual_height = by - ay;

                    PdfCosArray bbox_ar = ((PdfCosDictionary)rap)[PdfNames.BBox] as PdfCosArray;
                    // Zero-size rectangles, sides of 65535 or more, and appearances without a BBox
                    // are not drawn.
                    if (bbox_ar != null && actual_width != 0 && actual_height != 0 && actual_width < 65535 && actual_height < 65535)
                    {
                        double[] bbox = new double[4];
                        TestIcon(bbox_ar, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);

                        PdfCosArray array = ((PdfCosDictionary)rap)[PdfNames.Matrix] as PdfCosArray;
                        // The BBox is transformed in place by the appearance Matrix, or an
                        // identity matrix when none is set, before scaling.
                        DatabaseToken.ProcessAction(array != null ? DatabaseToken.AttachNode(array) : new PdfMatrix(), bbox);

                        // The scale maps the transformed BBox onto the Rect, e.g. Rect [100 200
                        // 150 220] and BBox [0 0 25 10] give scaleX = 50/25 = 2 and scaleY = 20/10
                        // = 2; a degenerate BBox side gives 0.
                        double scaleX = (bbox[2] == bbox[0]) ? 0.0 : (actual_width / (bbox[2] - bbox[0]));
                        double scaleY = (bbox[3] == bbox[1]) ? 0.0 : (actual_height / (bbox[3] - bbox[1]));
                        double tx = -(bbox[0] * scaleX);
                        double ty = -(bbox[1] * scaleY);

                        // With -1 the Rect origin is added, so the example gives tx = 100 and ty =
                        // 200; otherwise tx = ty = 0 for a BBox at the origin.
                        if (state == -1)
                        {
                            tx = ax - (bbox[0] * scaleX);
                            ty = ay - (bbox[1] * scaleY);
                        }

						PdfRenderingGraphicsState rgs = new PdfRenderingGraphicsState();
                        rgs.CTM = new PdfMatrix(scaleX, 0.0, 0.0, scaleY, tx, ty);

                        // A fresh set is passed, so the appearance starts with no ancestors for
                        // recursion checks.
                        this.CheckBookmark(rap, rgs, false, new HashSet<PdfCosDictionary>());
                    }
                }
            }
        }

        /// <summary>
        /// Reads the first four numbers of a rectangle array and swaps each pair into ascending
        /// order, e.g. [100 200 50 20] gives x1=50, y1=20, x2=100, y2=200.
        /// </summary>
        private void TestIcon(PdfCosArray arr, out double x1, out double y1, out double x2, out double y2)
		{
			x1 = arr.GetElementAsNumber(0);
			y1 = arr.GetElementAsNumber(1);
			x2 = arr.GetElementAsNumber(2);
			y2 = arr.GetElementAsNumber(3);
			if (x2 < x1)
			{
				double t = x2;
				x2 = x1;
				x1 = t;
			}

			if (y2 < y1)
			{
				double t = y2;
				y2 = y1;
				y1 = t;
			}
		}
	
/// <summary>
/// Attaches the 14 drawing handlers to a serializer; it must be paired with QuoteContext on the
/// same serializer once parsing ends.
/// </summary>
private void DisposeTextFile(PathSerializer hm)
		{

				hm.nameToken += new ImageSettings(HideMethod);
				hm.parentPropStore += new ConditionManager(QuoteTextFile);
				hm.uriDisposed += new ToolboxProvider(RegisterWindow);
				hm.urlInitialized += new OptionsTable(RegisterToolbar);
				hm.keywordsHeader += new ActivatorFactory(DetachDomain);
				hm.syncObjectID += new TextFileResolver(RegisterToolbox);
				hm.childId += new ResourceDictionary(FreeResource);
				hm.currentTimer += new CommandEventArgs(FreeDeployment);
				hm.currentQuery += new MemorySerializer(BatchBuildDeployment);
				hm.uriHeader += new StoreConverter(ToggleView);
				hm.containerEnabled += new StoreConverter(AttachDevice);
				hm.versionHandle += new AssemblyResolver(CheckBookmark);
				hm.rootManager += new TreeNodeTable(InsertDockingPane);
				hm.childCaption += new ConnectionScope(BuildFile);
	

		}

		/// <summary>
		/// Detaches the same 14 handlers; removal works because delegates built from the same
		/// method and target compare equal.
		/// </summary>
		private void QuoteContext(PathSerializer hm)
		{
				hm.nameToken -= new ImageSettings(HideMethod);
				hm.parentPropStore -= new ConditionManager(QuoteTextFile);
				hm.uriDisposed -= new ToolboxProvider(RegisterWindow);
				hm.urlInitialized -= new OptionsTable(RegisterToolbar);
				hm.keywordsHeader -= new ActivatorFactory(DetachDomain);
				hm.syncObjectID -= new TextFileResolver(RegisterToolbox);
				hm.childId -= new ResourceDictionary(FreeResource);
				hm.currentTimer -= new CommandEventArgs(FreeDeployment);
				hm.currentQuery -= new MemorySerializer(BatchBuildDeployment);
				hm.uriHeader -= new StoreConverter(ToggleView);
				hm.containerEnabled -= new StoreConverter(AttachDevice);
				hm.versionHandle -= new AssemblyResolver(CheckBookmark);
				hm.rootManager -= new TreeNodeTable(InsertDockingPane);
				hm.childCaption -= new ConnectionScope(BuildFile);
	
		}

        private void HideMethod(PdfRenderingGraphicsState state)
        {
            this.syncObjectDisposed.SearchClient(state);
        }

        private void QuoteTextFile(PdfRenderingGraphicsState state)
        {
            this.syncObjectDisposed.SortQueue(state);
        }

        private void RegisterWindow(PdfRenderingGraphicsState state)
        {
            this.syncObjectDisposed.AddConnection(state);
        }

        /// <summary>
        /// Stroke handler: does nothing without a stroke color space. A pattern with a shading and
        /// a pattern without one each go through SearchClient, AddDatabase, a draw call, a
        /// ClipDepth decrement and SortQueue; any other stroke goes straight to PrintCondition.
        /// </summary>
        private void RegisterToolbar(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool stroke)
        {
            if (state.StrokeColorSpace != null)
            {
                // A Pattern color space whose StrokePattern is null falls through to the plain
                // PrintCondition call.
                if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && state.StrokePattern != null)
                {
                    if (state.StrokePattern.Shading != null)
                    {
                        this.syncObjectDisposed.SearchClient(state);

                        this.syncObjectDisposed.AddDatabase(path, state);
                        this.syncObjectDisposed.EditMethod(state.StrokePattern.Shading, state, false, true);
						// ClipDepth is decremented on the state before SortQueue receives it.
						state.ClipDepth = state.ClipDepth - 1;
                        this.syncObjectDisposed.SortQueue(state);
                    }
                    else
                    {
                        this.syncObjectDisposed.SearchClient(state);

                        this.syncObjectDisposed.AddDatabase(path, state);
                        this.syncObjectDisposed.DisconnectDialog(path, state, this.urlAvailable, true);
						state.ClipDepth = state.ClipDepth - 1;
                        this.syncObjectDisposed.SortQueue(state);
                    }
                }
                else
                {
                    this.syncObjectDisposed.PrintCondition(path, state, stroke);
                }
            }
        }

        /// <summary>
        /// Fill handler with the same structure as RegisterToolbar, using the fill color space and
        /// pattern, UncheckPlugin for the path, and FindView for plain fills.
        /// </summary>
        private void DetachDomain(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
        {
            if (state.FillColorSpace != null)
            {
                if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern && state.FillPattern != null)
                {
                    if (state.FillPattern.Shading != null)
                    {
                        this.syncObjectDisposed.SearchClient(state);

                        this.syncObjectDisposed.UncheckPlugin(path, state, fillMode, stroke);
                        this.syncObjectDisposed.EditMethod(state.FillPattern.Shading, state, stroke, false);
                        state.ClipDepth = state.ClipDepth - 1;
                        this.syncObjectDisposed.SortQueue(state);
                    }
                    else
                    {
                        this.syncObjectDisposed.SearchClient(state);

                        this.syncObjectDisposed.UncheckPlugin(path, state, fillMode, stroke);
                        this.syncObjectDisposed.DisconnectDialog(path, state, this.urlAvailable, stroke);
                        state.ClipDepth = state.ClipDepth - 1;
                        this.syncObjectDisposed.SortQueue(state);
                    }
                }
                else
                {
                    this.syncObjectDisposed.FindView(path, state, fillMode, stroke);
                }
            }
        }

        /// <summary>
        /// Fill-then-stroke handler; a zero line width sets the miter limit to 0 for the stroke and
        /// restores the previous value afterwards.
        /// </summary>
        private void RegisterToolbox(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
        {
            this.DetachDomain(path, state, fillMode, stroke);

            double origmiterlimit = state.MiterLimit;
            if (state.LineWidth == 0)
                state.MiterLimit = 0;

            this.RegisterToolbar(path, state, stroke);

            if (state.LineWidth == 0)
                state.MiterLimit = origmiterlimit;
        }

        /// <summary>
        /// Used for the clip steps: text clip modes, a form BBox and a pending text clip; the path
        /// is passed through SearchClient before UncheckPlugin.
        /// </summary>
        private void FreeResource(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
        {
            path.SearchClient();
            this.syncObjectDisposed.UncheckPlugin(path, state, fillMode, stroke);
        }

        private void FreeDeployment(GraphicShading shading, PdfRenderingGraphicsState state)
        {
            this.syncObjectDisposed.EditMethod(shading, state, true, false);
        }

        /// <summary>
        /// ToggleView and AttachDevice serve two different image events of the same delegate type
        /// and forward to different target methods.
        /// </summary>
        private void ToggleView(GraphicImage intImage, PdfRenderingGraphicsState state)
        {
            this.syncObjectDisposed.SaveAspect(intImage, state);
        }

        private void AttachDevice(GraphicImage intImage, PdfRenderingGraphicsState state)
        {
            this.syncObjectDisposed.AddMethod(intImage, state);
        }

        /// <summary>
        /// Draws a form XObject stream with the given state: sets the form matrix and BBox clip,
        /// handles transparency groups, and parses the form content with a nested serializer.
        /// </summary>
        private void CheckBookmark(PdfCosStream st, PdfRenderingGraphicsState state, bool stroke, HashSet<PdfCosDictionary> appears_on_page)
        {
            // A stream already in the set is skipped, so a form that reaches itself through nested
            // content is not drawn again inside itself.
            if (appears_on_page.Contains(st))
                return;
            bool useless = appears_on_page.Add(st);

            // The form matrix is combined with a copy of the CTM, so the caller's state keeps its
            // matrix.
            PdfMatrix matrix = new PdfMatrix(state.CTM);
            PdfFormXObject xobj = new PdfFormXObject(st);
            PdfMatrix formMatrix = xobj.Matrix;
            if (formMatrix != null)
            {
                matrix.Multiply(formMatrix, false);
            }

            PdfRenderingGraphicsState rgs = new PdfRenderingGraphicsState(state);

            rgs.ClearFunction = true; rgs.CTM = matrix; rgs.HideStore = CommandResolver.ShowVector(30598);

            PdfCosArray bbox_ar = ((PdfCosDictionary)st)[PdfNames.BBox] as PdfCosArray;
            if (bbox_ar != null)
            {
                double[] bbox = ProcessDesigner.ShowVector(bbox_ar);
                // A BBox of exactly [32768 32768 -32768 -32768] ends drawing here; this return
                // also leaves the stream in the set.
                if (bbox[0] == 32768.0 && bbox[1] == 32768.0 && bbox[2] == -32768.0 && bbox[3] == -32768.0)
                    return;

                if (bbox.Length >= 4)
                {
                    ExtensibleGraphicPath rectpath = new BookmarkFactory(bbox);

                    // With a non-Normal blend mode or a ToggleGroup, the BBox is transformed in
                    // place by the form matrix unless nextCategory is set.
                    if (state.BlendMode != PdfBlendMode.Normal || state.ToggleGroup != null)
                    {
                        if (!this.nextCategory)
                            DatabaseToken.ProcessAction(matrix, bbox);
                    }


                    // For a transparency group, the same transform is done in the plain case
                    // instead, so the BBox is transformed at most once; FreeToolbar then opens the
                    // group before the content is drawn.
                    PdfTransparencyGroup nscsGroup = xobj.TransparencyGroup as PdfTransparencyGroup;
                    if (nscsGroup != null)
                    {
                        if (state.BlendMode == PdfBlendMode.Normal && state.ToggleGroup == null && !this.nextCategory)
                            DatabaseToken.ProcessAction(matrix, bbox);

                        this.FreeToolbar(bbox, rgs, nscsGroup);
                    }

                    // Order matters: SearchClient on rgs, the BBox clip, the content parse, then
                    // SortQueue on rgs through QuoteTextFile after the parse.
                    this.HideMethod(rgs);
                    matrix = rgs.CTM;
                    this.FreeResource(rectpath, rgs, PdfFillMode.EvenOdd, false);


                    // The nested serializer reuses the shared path, work buffer, cache, layer
                    // target and error mode stored by RebuildContext or ExitOutline.
                    PathSerializer hm = new PathSerializer(rgs, this.logPosition, this.cancelHandle, addressID, this.queryInstance, this.previousMessage, this.firstPropStore, this.keywordsID, this.firstColor, this.generatorList);
					hm.UpdateTreeNode = this.reasonList;
					hm.parentWindow = this.outputLength;
					hm.Context = (object)new PdfFormXObject(st);
					hm.AddResource = this.nextSyncObject;
                    // Registered so DisposePane can stop it during a long form parse.
                    this.colorHandle.Add(hm);

                    this.DisposeTextFile(hm);

                    try
                    {

                        hm.ParseContent(((PdfCosStream)st).DecodedStream, true, false, appears_on_page);

                    }
					catch (PdfInvalidPageContentException)
					{
						// Invalid form content follows the same rule as the page: rethrown in
						// Default and ThrowExceptionForAnyErrors modes, otherwise skipped so
						// HandleEndParsing still runs.
						if (this.reasonList == PdfRenderingErrorHandling.Default || this.reasonList == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							throw;
					}

					hm.HandleEndParsing();

					this.QuoteContext(hm);

                    this.colorHandle.Remove(hm);

                    this.QuoteTextFile(rgs);

                    // A group opened before the content is closed with the caller's original
                    // state.
                    if (nscsGroup != null)
                    {
                        this.CloseFile(state, nscsGroup);
                    }
                }
            }

            // Removing the stream after drawing lets a sibling use the same form again; only
            // nesting inside itself is blocked.
            bool blah = appears_on_page.Remove(st);
        }

        /// <summary>
        /// With a ToggleGroup, draws its mask form into the target between FindMenuItem and
        /// DisposePane; RebuildContext on the target is always called.
        /// </summary>
        private void BatchBuildDeployment(PdfRenderingGraphicsState state)
        {

                    if (state.ToggleGroup != null)
                    {
                        // The mask rectangle comes from the mask's BBox.
                        double[] maskRect = ProcessDesigner.ShowVector(state.ToggleGroup.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

                        PdfMatrix matrix = new PdfMatrix(state.CTM);
                        PdfMatrix oldMatrix = state.CTM;
                        if (state.ToggleGroup.Mask.Matrix != null)
                        {
                            matrix.Multiply(state.ToggleGroup.Mask.Matrix, false);
                        }

                        // Without nextCategory, the rectangle is moved in place by the CTM
                        // combined with the mask matrix and then by the page matrix. With it, the
                        // combined matrix is set as the CTM instead and restored below.
                        if (!this.nextCategory)
                        {
                            DatabaseToken.ProcessAction(matrix, maskRect);
                            DatabaseToken.ProcessAction(this.urlAvailable, maskRect);
                        }
                        else
                        {
                            state.CTM = matrix;
                        }

                        this.syncObjectDisposed.FindMenuItem(maskRect, state);

                        state.CTM = oldMatrix;

                        // The mask form is drawn with no ToggleGroup, Normal blending and full
                        // alpha, so these settings do not apply to the mask's own content.
                        PdfRenderingGraphicsState rgs = new PdfRenderingGraphicsState(state);
                        rgs.ToggleGroup = null; rgs.BlendMode = PdfBlendMode.Normal;
                        rgs.FillAlpha = 1; rgs.StrokeAlpha = 1;

                        // The mask's TransparencyGroup is cleared during the draw so CheckBookmark
                        // does not open a group for it, then put back.
                        PdfGroupXObject schnickschnack = state.ToggleGroup.Mask.TransparencyGroup;
                        state.ToggleGroup.Mask.TransparencyGroup = null;
                        this.CheckBookmark(state.ToggleGroup.Mask.CosDictionary as PdfCosStream, rgs, false, new HashSet<PdfCosDictionary>());
                        state.ToggleGroup.Mask.TransparencyGroup = schnickschnack;

                        this.syncObjectDisposed.DisposePane(state);

                    }

                    this.syncObjectDisposed.RebuildContext(state);
        }

        /// <summary>
        /// EditDevice and FreeTemplate are called directly by InsertDockingPane, not attached as
        /// events.
        /// </summary>
        private void EditDevice(GraphicPattern ptn, PdfRenderingGraphicsState state)
        {
            this.syncObjectDisposed.CleanQueue(ptn, state);
        }

        private void FreeTemplate(GraphicPattern ptn)
        {
            this.syncObjectDisposed.RebuildSymbol(ptn);
        }

        /// <summary>
        /// Pattern handler: for PatternType 1 (the default when absent), it renders the tile
        /// content into the target, then installs the pattern as the stroke or fill pattern; other
        /// pattern types are ignored.
        /// </summary>
        private void InsertDockingPane(PdfCosDictionary st, PdfRenderingGraphicsState state, bool stroke, HashSet<PdfCosDictionary> appears_on_page)
        {

            int patternType = (int)st.GetKeyValueAsNumber(PdfNames.PatternType, 1);

            if (patternType == 1)
            {
                PdfTilingPattern pattern = null;

                // PaintType 1, or no PaintType, makes a colored tiling pattern; any other value
                // makes an uncolored one.
                int paintType = (int)st.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 1)
                    pattern = new PdfColoredTilingPattern(1, 1);
                else
                    pattern = new PdfUncoloredTilingPattern(1, 1);

                pattern.PatternContainer = new MivaFen.Graphics.PdfFormXObject(st as PdfCosStream);

                GraphicPattern ptn = new GraphicPattern();
                // Missing XStep or YStep give 0.
                ptn.XStep = st.GetKeyValueAsNumber(PdfNames.XStep, 0);
                ptn.YStep = st.GetKeyValueAsNumber(PdfNames.YStep, 0);

                // Identity is used when the pattern has no Matrix.
                double[] mtx = new double[] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray checkMtx = st[PdfNames.Matrix] as PdfCosArray;
                if (checkMtx != null)
                    mtx = ProcessDesigner.ShowVector(checkMtx);

                ptn.Matrix = new PdfMatrix(mtx[0], mtx[1], mtx[2], mtx[3], mtx[4], mtx[5]);


                // The tile is parsed with the pattern matrix as its CTM, not the current page CTM.
                PdfRenderingGraphicsState rgs = new PdfRenderingGraphicsState();
                rgs.CTM = new PdfMatrix(ptn.Matrix);
                PdfCosArray bbox_ar = st[PdfNames.BBox] as PdfCosArray;
                if (bbox_ar != null)
                {
                    double[] bbox = ProcessDesigner.ShowVector(bbox_ar);
                    if (bbox.Length >= 4)
                    {
                        // The tile is drawn only when a BBox with at least four numbers exists;
                        // the pattern is still installed on the state either way.
                        ptn.Bbox = bbox;

                        // The tile is drawn between CleanQueue (through EditDevice) and
                        // RebuildSymbol (through FreeTemplate) on the target.
                        this.EditDevice(ptn, rgs);

						// The tile parse always uses AllContent instead of the stored layer
						// target.
						PathSerializer hm = new PathSerializer(rgs, this.logPosition, this.cancelHandle, addressID, this.queryInstance, this.previousMessage, PdfLayerRenderTarget.AllContent, this.keywordsID, this.firstColor, this.generatorList);
						hm.Context = (object)pattern.PatternContainer;
						hm.AddResource = this.nextSyncObject;
						hm.UpdateTreeNode = this.reasonList;
						this.DisposeTextFile(hm);

                        hm.ParseContent((st as PdfCosStream).DecodedStream, true, true, appears_on_page);
						this.QuoteContext(hm);

                        
                        this.FreeTemplate(ptn);

                    }
                }

                // The original color is kept because an uncolored pattern takes its color from the
                // current color components.
                double[] origFill = null;
                MivaFen.Graphics.PdfPatternColorSpace patternColorSpace = null;
                if (stroke)
                {
                    origFill = state.StrokeColor;
                    state.StrokePattern = ptn;
                    patternColorSpace = state.StrokeColorSpace as MivaFen.Graphics.PdfPatternColorSpace;
                }
                else
                {
                    origFill = state.FillColor;
                    state.FillPattern = ptn;
                    patternColorSpace = state.FillColorSpace as MivaFen.Graphics.PdfPatternColorSpace;
                }

                // Only an uncolored pattern (PaintType 2) gets ArgbFill; the base color space
                // comes from the second entry of the pattern color space array.
                if (paintType == 2)
                {
                    PdfColorSpace origColorSpace = null;
                    PdfCosArray csArr = patternColorSpace.CosObject as PdfCosArray;
                    if (csArr != null && csArr.Length > 1 && csArr[1] is PdfCosName)
                    {
                        // The name is compared with three strings from CommandResolver, which
                        // select the RGB, CMYK or gray instance; any other name leaves ArgbFill
                        // unset.
                        string colorSpaceName = (csArr[1] as PdfCosName).Value;
                        if (colorSpaceName == CommandResolver.ShowVector(3009)) origColorSpace = PdfRgbColorSpace.Instance;
                        else if (colorSpaceName == CommandResolver.ShowVector(3030)) origColorSpace = PdfCmykColorSpace.Instance;
                        else if (colorSpaceName == CommandResolver.ShowVector(3053)) origColorSpace = PdfGrayColorSpace.Instance;
                    
                        if (origColorSpace != null)
                        {
                            byte[] origRgb = new byte[3];
                            origColorSpace.ConvertToRgb(origFill, 0, origRgb, 0);
                            // Packs opaque ARGB: -16777216 supplies alpha 255, e.g. RGB (255, 128,
                            // 0) gives -16777216 + 16711680 + 32768 = -32768, which is 0xFFFF8000.
                            ptn.ArgbFill = -16777216 + (origRgb[0] << 16) + (origRgb[1] << 8) + origRgb[2];
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Text handler: builds every glyph outline into the shared path and applies the text
        /// rendering mode; when the condition below matches AspectEventArgs.nextCategory, the
        /// glyphs are drawn as streams by LoadToolbox instead.
        /// </summary>
        private void BuildFile(PdfRenderingGraphicsState state)
        {


            if (state.SortPartition.QuoteContext.AddConnection.RemoveSolution != AspectEventArgs.nextCategory)
            {
                PdfMatrix textMatrix = null;
                
					// Clears the shared path before outlines are added.
					this.previousMessage.AddDatabase();

                int i;
                int actualPoints = 0;

                for (int k = 0; k < state.RegisterPane.Count; k++)
                {
                    // Each glyph uses a copy of PublishProject with its translation replaced by
                    // the glyph position.
                    textMatrix = new PdfMatrix(state.PublishProject);
                    textMatrix.TX = state.RegisterPane[k].X;
                    textMatrix.TY = state.RegisterPane[k].Y;

                    if (state.RegisterPane[k].VectorGlyph != null)
                    {
                        for (i = 0; i < state.RegisterPane[k].VectorGlyph.ShowVector.Count; i++)
                        {
							// The point count is read after DisconnectDialog and before the
							// element is appended; AddConnection receives it together with the
							// glyph matrix.
							this.previousMessage.DisconnectDialog(textMatrix.TX, textMatrix.TY);
                            actualPoints = this.previousMessage.PointsCount;

							this.previousMessage.ProcessAction(state.RegisterPane[k].VectorGlyph.ShowVector[i]);
							this.previousMessage.AddConnection(textMatrix, actualPoints);
							this.previousMessage.SearchClient();
                        }
                    }
                }
				this.previousMessage.AddMethod();

				// A clip path saved by earlier Clip-mode text is applied and cleared as soon as
				// any non-Clip text is drawn.
				if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
				{
					if (state.SplitBookmark != null)
					{
					    this.FreeResource(state.SplitBookmark, state, PdfFillMode.EvenOdd, false);

					    state.SplitBookmark = null;
					}
				}

				// Modes not listed, such as invisible text, draw nothing; the clip modes fill or
				// stroke first and clip afterwards.
				switch (state.TextRenderingMode)
				{
					default:
                        break;
					case PdfTextRenderingMode.Fill:
					    this.DetachDomain(this.previousMessage, state, PdfFillMode.EvenOdd, true);
						break;
					case PdfTextRenderingMode.Stroke:
					    this.RegisterToolbar(this.previousMessage, state, true);
						break;
					case PdfTextRenderingMode.FillStroke:
					    this.DetachDomain(this.previousMessage, state, PdfFillMode.EvenOdd, true);
						this.RegisterToolbar(this.previousMessage, state, true);
						break;
					case PdfTextRenderingMode.FillClip:
					    this.DetachDomain(this.previousMessage, state, PdfFillMode.EvenOdd, true);
						this.FreeResource(this.previousMessage, state, PdfFillMode.EvenOdd, true);
						break;
					case PdfTextRenderingMode.StrokeClip:
					    this.RegisterToolbar(this.previousMessage, state, true);
						this.FreeResource(this.previousMessage, state, PdfFillMode.EvenOdd, true);
						break;
					case PdfTextRenderingMode.FillStrokeClip:
					    this.DetachDomain(this.previousMessage, state, PdfFillMode.EvenOdd, true);
						this.RegisterToolbar(this.previousMessage, state, true);
						this.FreeResource(this.previousMessage, state, PdfFillMode.EvenOdd, true);
						break;
					// Clip mode only gathers the outlines, appending them to the saved clip path
					// or starting a new copy, so several text operations can add to one clip.
					case PdfTextRenderingMode.Clip:
						if (state.SplitBookmark != null)
						    state.SplitBookmark.ProcessAction(this.previousMessage);
						else
							state.SplitBookmark = new ExtensibleGraphicPath(this.previousMessage);
						break;
				}
			}
			else LoadToolbox(state);
		}

        /// <summary>
        /// Draws each glyph of the text from a stream supplied by the font object, as a form whose
        /// CTM is the text CTM combined with the glyph position.
        /// </summary>
        private void LoadToolbox(PdfRenderingGraphicsState state)
        {
            PdfMatrix textMatrix = null;
            MemoryEditor docCache = state.SortPartition.QuoteContext.AddConnection as MemoryEditor;

			// A font dictionary without Resources borrows the page's Resources for its glyph
			// streams.
			if (state.FontDictionary[PdfNames.Resources] == null)
				state.FontDictionary[PdfNames.Resources] = this.managerCollection.CosDictionary[PdfNames.Resources];


            // The stroke color and space are copied from the fill, so stroked glyph content uses
            // the fill color.
            PdfRenderingGraphicsState rgs = new PdfRenderingGraphicsState(state);
            rgs.StrokeColor = state.FillColor;
            rgs.StrokeColorSpace = state.FillColorSpace;

            double[] crap = new double[3];
            for (int k = 0; k < rgs.RegisterPane.Count; k++)
            {
                textMatrix = new PdfMatrix(rgs.PublishProject);
                textMatrix.TX = rgs.RegisterPane[k].X;
                textMatrix.TY = rgs.RegisterPane[k].Y;
                // The CTM is reset from the caller's CTM for each glyph before the glyph matrix is
                // applied, so positions do not add up.
                rgs.CTM.UpdateFrom(state.CTM);
                rgs.CTM.Multiply(textMatrix);

                PdfMatrix chatMtx = docCache.UncheckBitmap;
                // Glyph indexes that produce no stream are skipped.
                PdfStream fortsetzung = docCache.CheckSelection(rgs.RegisterPane[k].GlyphIndex);

                if (fortsetzung != null)
                {
                    bool var = rgs.SortPartition.BatchBuildDeployment(rgs.RegisterPane[k].GlyphIndex, crap);
                    // A zero value in the third slot becomes 10, so a missing size still gives a
                    // nonzero BBox.
                    if (crap[2] == 0)
                        crap[2] = 10;

                    // Rewinds and copies the whole stream into a new stream object that the form
                    // drawing can use.
                    fortsetzung.Position = 0;
                    byte[] arf = new byte[fortsetzung.Length];
                    int oh = fortsetzung.Read(arf, 0, arf.Length);

                    PdfCosStream teststream = new PdfCosStream();
                    teststream.Stream = arf;

                    // The BBox is a square of ±10 times that value, e.g. 10 gives [-100 -100 100
                    // 100].
                    PdfCosArray bboxArr = new PdfCosArray(); bboxArr.Add(new PdfCosNumber(-crap[2] * 10)); bboxArr.Add(new PdfCosNumber(-crap[2] * 10));
                    bboxArr.Add(new PdfCosNumber(crap[2] * 10)); bboxArr.Add(new PdfCosNumber(crap[2] * 10));
                    teststream[PdfNames.BBox] = bboxArr;

                    // The font's matrix becomes the form Matrix, which CheckBookmark combines with
                    // the glyph CTM.
                    PdfCosArray matrixArr = new PdfCosArray(); matrixArr.Add(new PdfCosNumber(chatMtx.M11)); matrixArr.Add(new PdfCosNumber(chatMtx.M12));
                    matrixArr.Add(new PdfCosNumber(chatMtx.M21)); matrixArr.Add(new PdfCosNumber(chatMtx.M22));
                    matrixArr.Add(new PdfCosNumber(chatMtx.TX)); matrixArr.Add(new PdfCosNumber(chatMtx.TY));
                    teststream[PdfNames.Matrix] = matrixArr;

                    teststream[PdfNames.Resources] = rgs.FontDictionary[PdfNames.Resources];


                    // stroke is true and a fresh set is passed, so each glyph starts with its own
                    // recursion check.
                    this.CheckBookmark(teststream, rgs, true, new HashSet<PdfCosDictionary>());

                }
            }
        }

        /// <summary>
        /// Opens a transparency group with both the form-space box and a copy moved by the page
        /// matrix; the caller's array is not changed.
        /// </summary>
        private void FreeToolbar(double[] glyphBbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            double[] transBbox = new double[glyphBbox.Length];
            Array.Copy(glyphBbox, transBbox, glyphBbox.Length);
            DatabaseToken.ProcessAction(this.urlAvailable, transBbox);

            this.syncObjectDisposed.ExitOutline(glyphBbox, transBbox, state, group);
        }

        /// <summary>
        /// Closes a group opened by FreeToolbar, using the state from before the form was drawn.
        /// </summary>
        private void CloseFile(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.syncObjectDisposed.TestIcon(state, group);
        }
    }
}
