/*
 * Renders a PDF page, or one annotation's appearance, onto an AddinSite surface. It builds a page
 * matrix, joins the page's content streams into one stream and passes it to an ActivityTable
 * parser whose drawing events are wired back to the handlers here. Each handler forwards its
 * operation to the surface in renderSurface, so that field, pageMatrix and the settings fields
 * copied in RenderPageContent or CleanIcon must be set before parsing starts. Form XObjects,
 * tiling patterns, soft masks and glyph procedures recurse through new ActivityTable instances
 * that share this instance's work buffer, cache and error list. Page and form parsers are listed
 * in activeParsers so FormatSymbol can stop them, annotations are drawn after the page content,
 * and failures are either rethrown or recorded according to the error-handling mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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

namespace MivaFen.Render.Mono
{
    // This class draws a page's content to the rendering_surface.
    internal class SelectionSite
    {
        /// <summary>
        /// Scratch path for the whole instance. It is reused from the settings' internal context
        /// when one is supplied. DrawText collects glyph outlines in it, and it is the graphic path
        /// handed to every nested form and pattern parser.
        /// </summary>
        private ExtensibleGraphicPath parsingPath;
        /// <summary>
        /// Tells each parser whether tilings render beyond the visible clip. It is recomputed
        /// before every parse from the viewer context, the thread count and the surface type.
        /// </summary>
        private bool renderTilingsOutsideClip;
        /// <summary>
        /// Thread count handed to each parser. A setting of 0 is raised to 1 before use.
        /// </summary>
        private int renderThreadCount;
        /// <summary>
        /// Work buffer lent to every parser created here. It comes from the settings' internal
        /// context when present, otherwise from a private array.
        /// </summary>
        private byte[] workBuffer;
        /// <summary>
        /// Selects between two coordinate paths. When false, soft-mask and transparency-group
        /// bounds are mapped into device space here with NetworkInfo.ProcessDrive. When true, the
        /// bounds stay untransformed and the composed CTM is handed to the surface instead.
        /// </summary>
        private bool nextGenEngine;
        /// <summary>
        /// Page given to the constructor. Its crop or media box, rotation, contents, annotations
        /// and resources feed every render.
        /// </summary>
        private PdfPage currentPage;
        /// <summary>
        /// Value passed as priority to the constructor. It is given to every parser, stamped on
        /// every recorded error and returned by UpdateNetwork.
        /// </summary>
        private int pageNumber;
        /// <summary>
        /// Caller's list, held by reference, so errors appended during rendering are visible to the
        /// caller.
        /// </summary>
        private List<PdfRenderingError> errors;
        private PdfRenderingErrorHandling errorHandling;
        /// <summary>
        /// Matrix from PDF user space with y flipped and page rotation applied. InsertTeltanex or
        /// DeleteConfig rebuild it. Pattern painting, soft masks and transparency groups read it.
        /// </summary>
        private PdfMatrix pageMatrix;
        /// <summary>
        /// Surface that every painter handler draws to. It must be assigned before any parse,
        /// because the handlers dereference it without checks.
        /// </summary>
        private AddinSite renderSurface;
        /// <summary>
        /// Parsers currently parsing page content or a form XObject. Entries are added before
        /// ParseContent and removed afterwards, so FormatSymbol can reach them.
        /// </summary>
        private List<ActivityTable> activeParsers;
        /// <summary>
        /// Image decoding flags, rebuilt from the context keys at the start of every page or
        /// annotation render and shared with all nested parsers.
        /// </summary>
        private PdfImageDecoderContext imageDecoderContext;
        private PdfFontSubstitution fontSubstitution;
        private Dictionary<long, object> globalCache;
        private PdfLayerRenderTarget layerRenderTarget;
        private PdfCosDictionary settingsDictionary;
        /// <summary>
        /// Set only by FormatSymbol and never reset after construction. Once set, every later
        /// render on this instance returns early.
        /// </summary>
        private bool cancelled;

        /// <summary>
        /// Stores the page, its number and the caller's error list. The work buffer and parsing
        /// path are borrowed from the settings' internal context when present, so repeated renders
        /// can reuse them.
        /// </summary>
        internal SelectionSite(PdfPage page, int priority, PdfRendererSettings rendererSettings, List<PdfRenderingError> errorList)
        {
            // Set up the initial rendering_surface & path.
            currentPage = page;
            activeParsers = new List<ActivityTable>();
            nextGenEngine = false;
            cancelled = false;
            pageNumber = priority;
            // The same list object is kept, not a new one, so errors land in the caller's
            // collection.
            errors = errorList;

            if (rendererSettings.InternalContext.RenderListWorkbuffer != null)
            {
                workBuffer = rendererSettings.InternalContext.RenderListWorkbuffer;
            }
            else
            {
                // No shared buffer is available, so this instance gets its own 0x100000-byte (1
                // MiB) array.
                workBuffer = new byte[0x100000];
            }

            if (rendererSettings.InternalContext.ParsingGraphicPath != null)
            {
                parsingPath = rendererSettings.InternalContext.ParsingGraphicPath;
                // A borrowed path is prepared with EnableDirectory before use. A newly created
                // path skips this call.
                parsingPath.EnableDirectory();
            }
            else
            {
                parsingPath = new ExtensibleGraphicPath();
            }

        }

        /// <summary>
        /// Returns the number given as priority to the constructor.
        /// </summary>
        internal int UpdateNetwork
        {
            get { return pageNumber; }
        }

        /// <summary>
        /// Renders the full page. It builds pageMatrix from the crop box, or from the media box
        /// when no crop box exists. When a next-generation key is present, it re-bases the surface
        /// bounds and may take the native renderer's matrix instead. It then draws content and
        /// annotations unless cancellation has already happened. offsetX and offsetY are only
        /// passed along.
        /// </summary>
        internal void InsertTeltanex(PdfTileRenderer nativeRenderer, AddinSite surface, double offsetX, double offsetY, PdfRendererSettings renderSettings, Dictionary<string,string> context)
        {
            
            PdfStandardRectangle annotBounds = currentPage.CropBox ?? currentPage.MediaBox;
            var bbox = new BoundingBox(annotBounds.LLX, annotBounds.LLY, annotBounds.URX, annotBounds.URY);
            var pageBBox = new PdfStandardRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);

            pageMatrix = new PdfMatrix();

            // Flip the page.
            double horRatio = 1;
            // Both ratios are 1, so the scale step below flips the y axis without resizing the
            // page.
            double verRatio = 1;

            // Flip the page
            pageMatrix.Translate(-pageBBox.LLX, -pageBBox.URY);
            pageMatrix.Multiply(PdfMatrix.ScaledMatrix(horRatio, -verRatio), true);

            // Rotate the page
            pageMatrix.Multiply(PdfMatrix.RotatedMatrix(currentPage.Rotation), true);

            // Either context key selects the next-generation path. The surface bounds are moved to
            // start at 0,0 while keeping their width and height.
            if (context.ContainsKey(PartitionStream.FindBuilder(1828)) || context.ContainsKey(PartitionStream.FindBuilder(28584)))
            {
                nextGenEngine = true;
                if (renderSettings.RenderingSurface != null)
                {
                    renderSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, renderSettings.RenderingSurface.BaseSurface.Bounds.Width, renderSettings.RenderingSurface.BaseSurface.Bounds.Height);
                }
                // Force 0, 0
                if (nativeRenderer != null)
                {
                    // With a native renderer, its rendering matrix for the same box and rotation
                    // replaces the translated, flipped and rotated matrix built above.
                    pageMatrix = nativeRenderer.GraphicRenderer.GetRenderingMatrix(pageBBox.LLX, pageBBox.LLY, pageBBox.URX, pageBBox.URY, currentPage.Rotation);
                }
            }

            // Render page content.
            if (!cancelled)
            {
                // Stored before rendering, because every painter event handler draws through
                // renderSurface.
                renderSurface = surface;
                RenderPageContent(surface, offsetX, offsetY, renderSettings, context);
            }

        }

        /// <summary>
        /// Renders one annotation's appearance on its own. The matrix flips y about the
        /// annotation's height instead of the page's, applies page rotation, and then CleanIcon
        /// draws the appearance. Nothing at all happens when the annotation has no Rect array,
        /// including the assignment of a new matrix.
        /// </summary>
        internal void DeleteConfig(PdfAnnotation annotation, AddinSite rend, double offsetX,double offsetY,PdfRendererSettings renderSettings,Dictionary<string,string> context, int appearanceState)
        {
            renderSurface = rend;
            var annotRect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
            if (annotRect != null)
            {
                double annotHeight = 0;
		        // The height needs entries 1 and 3. With fewer than four entries it stays 0, and
		        // the flip does not translate. Example: Rect [100 200 300 250] gives |250 - 200| =
		        // 50, so y is shifted by -50 and then negated.
		        if (annotRect.Length > 3)
		        {
		            annotHeight = Math.Abs(annotRect.GetElementAsNumber(3) - annotRect.GetElementAsNumber(1));
		        }

                pageMatrix = new PdfMatrix();

                // Flip the annotation's appearance.
                double horRatio = 1;
                double verRatio = 1;

                pageMatrix.Translate(0, -annotHeight);
                pageMatrix.Multiply(PdfMatrix.ScaledMatrix(horRatio, -verRatio), true);

                // Rotate annotation's appearance according to page rotation.

                // Annotations do not have individual rotation, they are rotated with a page.
                pageMatrix.Multiply(PdfMatrix.RotatedMatrix(currentPage.Rotation), true);

                // Same next-generation detection and surface re-basing as for a page, but no
                // native renderer matrix is taken here.
                if (context.ContainsKey(PartitionStream.FindBuilder(1828)) || context.ContainsKey(PartitionStream.FindBuilder(28584)))
                {
                    nextGenEngine = true;
                    if (renderSettings.RenderingSurface != null)
                    {
                        renderSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0,renderSettings.RenderingSurface.BaseSurface.Bounds.Width,renderSettings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }
                // appearanceState is passed on unchanged. Values other than -1 make
                // RenderAnnotationAppearance place the appearance relative to the origin instead
                // of at its page position.
                CleanIcon(annotation, rend, offsetX, offsetY, renderSettings, context, appearanceState);
                
            }
        }

        /// <summary>
        /// Cancels rendering. It sets the flag that the render paths check between stages, then
        /// calls Stop on each parser currently in activeParsers.
        /// </summary>
        internal void FormatSymbol()
        {
            cancelled = true;
            for (int i = 0; i < activeParsers.Count; i++)
            {
                activeParsers[i].Stop();
            }
		}

        /// <summary>
        /// Copies per-render settings into fields that nested parsers reuse and sets image decoding
        /// flags from context keys. It then joins the page's content streams and parses them with
        /// events wired to this class. Afterwards it draws visible annotations and shows the
        /// surface, filtering failures by the error-handling mode.
        /// </summary>
        private void RenderPageContent(AddinSite rend,double offsetX, double offsetY,PdfRendererSettings renderSettings,  Dictionary<string,string> context)
        {
            layerRenderTarget = renderSettings.LayerRenderTarget;
            settingsDictionary = renderSettings.IncreaseToolbox;
            fontSubstitution = renderSettings.FontSubstitution;
            globalCache = renderSettings.GlobalCache;
            // This overwrites the flag set in InsertTeltanex and checks only the first key, so the
            // second key alone does not select the next-generation path for content.
            nextGenEngine = context.ContainsKey(PartitionStream.FindBuilder(1828));
            errorHandling = renderSettings.ErrorHandling;

            PdfStandardRectangle pageBounds = currentPage.CropBox ?? currentPage.MediaBox;

            // Each decoder flag is true exactly when its key is present in context. The dictionary
            // values are never read.
            imageDecoderContext = new PdfImageDecoderContext();
            imageDecoderContext.DecodeForRendering = context.ContainsKey(PartitionStream.FindBuilder(28609));
            imageDecoderContext.DecodeForNextGenEngine = context.ContainsKey(PartitionStream.FindBuilder(1828));
            imageDecoderContext.DecodeForNextGenNativeEngine = context.ContainsKey(PartitionStream.FindBuilder(28642));
            imageDecoderContext.DecodeToBgra = context.ContainsKey(PartitionStream.FindBuilder(28679));
            imageDecoderContext.AlignStrideTo4Bytes = context.ContainsKey(PartitionStream.FindBuilder(28704));
            imageDecoderContext.Force32BitImages = context.ContainsKey(PartitionStream.FindBuilder(28743));

            // Get page content.
            var contentsArray = currentPage.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream pageContentStream = null;
            // A Contents array is merged into one block stream wrapped in q and Q, the PDF save
            // and restore operators. A state left open by any single stream therefore ends with
            // the page content. A space after each stream keeps a token at the end of one stream
            // from joining the first token of the next.
            if (contentsArray != null)
            {
                pageContentStream = new PdfBlockStream();
                pageContentStream.WriteByte((byte)'q');
                pageContentStream.WriteByte((byte)'\n');
                for (int i = 0; i < contentsArray.Length; i++)
                {
                    // Checked before each stream. Returning here skips parsing, annotations and
                    // PrintQueue altogether.
                    if (cancelled)
                    {
                        return;
                    }
                    // Array entries that are not streams are skipped without any error.
                    var str = contentsArray[i] as PdfCosStream;
                    if (str != null)
                    {
                        str.DecodedStream.WriteTo(pageContentStream);
                        pageContentStream.WriteByte((byte)' ');
                    }
                }
                pageContentStream.WriteByte((byte)'Q');
                pageContentStream.WriteByte((byte)'\n');

                PdfPageRenderer.AllocateProject(pageContentStream,pageBounds);

            }
            else
            {
                // A single Contents stream is used through its decoded stream with only a newline
                // appended and no q/Q wrapper. When Contents is neither an array nor a stream,
                // pageContentStream stays null: parsing is skipped, but annotations are still
                // drawn.
                var pageContent = currentPage.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (pageContent != null)
                {
                    pageContentStream = (PdfStream)pageContent.DecodedStream;
                    pageContentStream.WriteByte((byte)'\n');
                    PdfPageRenderer.AllocateProject(pageContentStream, pageBounds);
                }

            }

            // If rendering cancelled stop the trhead.
            if (cancelled)
            {
                return;
            }

            // Set a flag that forces tilings to render outside of visible clip
            renderTilingsOutsideClip = renderSettings.IsViewerContext || renderSettings.RenderThreadCount > 0 || rend is ProjectFactory;
            renderThreadCount = renderSettings.RenderThreadCount;
            // A thread count of 0 is treated as 1. Other values pass through unchanged.
            if (renderThreadCount == 0) renderThreadCount = 1;


            // page content error handling
            try
            {
                // The parser is created even when there is no content stream, because the
                // annotation loop below calls its ListOptions to test optional content.
                var pageContentParser = new ActivityTable(globalCache, pageNumber, errors, workBuffer, renderSettings.InternalContext.RenderingGraphicPath, renderSettings.LayerRenderTarget, renderSettings.IncreaseToolbox, renderTilingsOutsideClip, renderThreadCount);

                // Parse page content & render.
                if (pageContentStream != null)
                {
                    // Page contents stream decoded, ready for parsing.
                    pageContentStream.Position = 0;

                    pageContentParser.dataAvailable = fontSubstitution;
                    pageContentParser.ReduceTemplate = imageDecoderContext;
                    pageContentParser.Context = currentPage;
                    pageContentParser.BuildProject = errorHandling;

                    // Listed before parsing so FormatSymbol can stop it mid-parse. Removed again
                    // once parsing returns.
                    activeParsers.Add(pageContentParser);
                    AttachEvents(pageContentParser);

                    // The empty set starts the recursion guard that DrawFormXObject uses to skip a
                    // form already being drawn further up the chain.
                    pageContentParser.ParseContent(pageContentStream, true, true, new HashSet<PdfCosDictionary>());
                    DetachEvents(pageContentParser);

                    activeParsers.Remove(pageContentParser);
                }


                // The text, image and graphics switches are saved and then forced on, so
                // annotations are drawn in full whatever was enabled for page content. The saved
                // values are written back after the annotation loop.
                var isRenderAnnotTextSafe = renderSettings.RenderText;
                var isRenderAnnotImagesSafe = renderSettings.RenderImages;
                var isRenderAnnotGraphicsSafe = renderSettings.RenderGraphics;

                renderSettings.RenderText = true;
                renderSettings.RenderImages = true;
                renderSettings.RenderGraphics = true;

                // Annotations are drawn only when the internal context carries no Data.
                if (renderSettings.InternalContext.Data == null)
                {
                    // Render the page annotations after the content of the page.
                    for (int i = 0; i < currentPage.Annotations.Count; i++)
                    {

                        // check if stopped
                        if (cancelled)
                        {
                            return;
                        }

                        // An annotation without an OC dictionary is visible. Otherwise the parser
                        // decides from that dictionary and the layer render target.
                        var annotationVisible = true;

                        var annotationOC = currentPage.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (annotationOC != null)
                        {
                            annotationVisible = pageContentParser.ListOptions(annotationOC, renderSettings.LayerRenderTarget);
                        }
                        if (annotationVisible)
                        {

                            // Render the annotation's appearance to the page.
                            if (currentPage.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                PdfFieldWidget fieldWidget = currentPage.Annotations[i] as PdfFieldWidget;
                                if (fieldWidget.Visibility == PdfFieldWidgetVisibility.Hidden || (!renderSettings.RenderFormFields))
                                {
                                    continue;
                                }
                            }
                            else if (!renderSettings.RenderAnnotations || currentPage.Annotations[i].Hidden || currentPage.Annotations[i].Invisible)
                            {
                                continue;
                            }
                            // -1 means the annotation's own state is used and the appearance is
                            // placed at its Rect position on the page.
                            RenderAnnotationAppearance(currentPage.Annotations[i],-1);
                        }
                    }
                    renderSettings.RenderText = isRenderAnnotTextSafe;
                    renderSettings.RenderImages = isRenderAnnotImagesSafe;
                    renderSettings.RenderGraphics = isRenderAnnotGraphicsSafe;
                }
                
                // Reached only when content and annotations complete without an exception leaving
                // the try block.
                rend.PrintQueue(); // Show render surface
            }
            catch (PdfInvalidPageContentException) // Unvalid page content.
            {
                // Invalid page content is rethrown under IgnoreNoThrow and
                // ThrowExceptionForAnyErrors. Under any other mode it is swallowed without an
                // error entry, and PrintQueue does not run.
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.IgnoreNoThrow || renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException) // Unvalid page content.
            {
                // Invalid data is rethrown only under ThrowExceptionForAnyErrors. Otherwise it is
                // dropped without adding an error entry.
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception e)
            {
                // Any other exception is rethrown only under ThrowExceptionForAnyErrors. The two
                // specific catches must stay above this one, because C# rejects a more general
                // catch placed before a derived one.
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
                // The swallowed failure is recorded as a GenericError with the page number and the
                // exception message.
                var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.GenericError, e.Message);
                errors.Add(error);
            }
        }

        /// <summary>
        /// Annotation counterpart of RenderPageContent. It refreshes the same settings fields and
        /// decoder flags, draws one annotation's appearance in the given state and shows the
        /// surface, with the same error filtering. It applies no Hidden, Invisible,
        /// RenderAnnotations or optional-content checks of its own.
        /// </summary>
        internal void CleanIcon(PdfAnnotation annotation, AddinSite rend, double offsetX, double offsetY, PdfRendererSettings renderSettings, Dictionary<string,string> context, int appearanceState)
        {
            layerRenderTarget = renderSettings.LayerRenderTarget;
            settingsDictionary = renderSettings.IncreaseToolbox;
            fontSubstitution = renderSettings.FontSubstitution;
            globalCache = renderSettings.GlobalCache;
            // As in RenderPageContent, only the first of the two keys tested in InsertTeltanex and
            // DeleteConfig sets the flag here.
            nextGenEngine = context.ContainsKey(PartitionStream.FindBuilder(1828));
            errorHandling = renderSettings.ErrorHandling;

            imageDecoderContext = new PdfImageDecoderContext();
            imageDecoderContext.DecodeForRendering = context.ContainsKey(PartitionStream.FindBuilder(28609));
            imageDecoderContext.DecodeForNextGenEngine = context.ContainsKey(PartitionStream.FindBuilder(1828));
            imageDecoderContext.DecodeForNextGenNativeEngine = context.ContainsKey(PartitionStream.FindBuilder(28642));
            imageDecoderContext.DecodeToBgra = context.ContainsKey(PartitionStream.FindBuilder(28679));
            imageDecoderContext.AlignStrideTo4Bytes = context.ContainsKey(PartitionStream.FindBuilder(28704));
            imageDecoderContext.Force32BitImages = context.ContainsKey(PartitionStream.FindBuilder(28743));

            // If rendering cancelled stop the trhead.
            if (cancelled)
            {
                return;
            }

            // Set a flag that forces tilings to render outside of visible clip
            renderTilingsOutsideClip = renderSettings.IsViewerContext || renderSettings.RenderThreadCount > 0 || rend is ProjectFactory;
            renderThreadCount = renderSettings.RenderThreadCount;
            if (renderThreadCount == 0) renderThreadCount = 1;

            // page content error handling
            try
            {
                // Parse page content & render.
                var pageContentParser = new ActivityTable(globalCache, pageNumber, errors, workBuffer, renderSettings.InternalContext.RenderingGraphicPath, renderSettings.LayerRenderTarget, renderSettings.IncreaseToolbox, renderTilingsOutsideClip, renderThreadCount);

               
                // Render the annotation's appearance to the page.
                RenderAnnotationAppearance(annotation, appearanceState);

                rend.PrintQueue(); // Show render surface
            }
            catch (PdfInvalidPageContentException) // Unvalid page content.
            {
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.IgnoreNoThrow || renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException) // Unvalid page content.
            {
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception e)
            {
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
                var error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.GenericError, e.Message);
                errors.Add(error);
            }
        }

        /// <summary>
        /// Chooses the normal appearance stream, generating one when a non-check annotation lacks
        /// it. It then scales and translates the appearance so its matrix-transformed BBox fills
        /// the annotation's Rect, and draws it as a form XObject. Without a Rect array, a usable
        /// BBox or an appearance stream, nothing is drawn.
        /// </summary>
        private void RenderAnnotationAppearance(PdfAnnotation annotation, int appearanceState)
        {
            PdfCosStream normAppre = null;

            var wAnnot = annotation as PdfCheckWidget;
            if (wAnnot != null)
            {
                // For a check widget, -1 follows the widget's Checked property, 1 forces the
                // checked appearance, and any other value selects the unchecked one.
                var appre = (appearanceState == -1 ? wAnnot.Checked : appearanceState == 1) ? wAnnot.CheckedStateNormalAppearance : wAnnot.UncheckedStateNormalAppearance;
                if (appre != null)
	            {
	                normAppre = appre.CosDictionary as PdfCosStream;
	            }
            }
            else if (annotation.NormalAppearance != null)
            {
                normAppre = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // Only annotations that are not check widgets and have a visual rectangle of positive
            // width and height get an appearance generated by CreateAppearance(true). A check
            // widget without a stored appearance draws nothing.
            if (normAppre == null && wAnnot == null && annotation.VisualRectangle != null)
            {
                var rect = annotation.VisualRectangle;
                if (rect.Width > 0 && rect.Height > 0)
            {
                    annotation.CreateAppearance(true);
                    if (annotation.NormalAppearance != null)
            {
                        normAppre = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                    }
                }
            }

            if (normAppre != null)
            {
                var annotRect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (annotRect != null)
                {
                    double annotLLX;
                    double annotLLY;
                    double annotURX;
                    double annotURY;

                    // ReadRectangle orders the corners, so the width and height computed next are
                    // never negative.
                    ReadRectangle(annotRect, out annotLLX, out annotLLY, out annotURX, out annotURY);

                    double annotWidth = annotURX - annotLLX;
                    double annotHeight = annotURY - annotLLY;

		            var apBBoxInDictionary = normAppre[PdfNames.BBox] as PdfCosArray;
		            // Skipped when the appearance has no BBox, when either Rect side is zero, or
		            // when either side is 65535 or more.
		            if (apBBoxInDictionary != null && annotHeight != 0 && annotWidth != 0
		                    // apBBox cannot be too big, or else it will be clipped outside of page.
		                    && annotWidth < 65535
		                    && annotHeight < 65535)
                    {
			            var apBBox = new double[4];
			            ReadRectangle(apBBoxInDictionary, out apBBox[0], out apBBox[1], out apBBox[2], out apBBox[3]);

			            // Scale the appearance to the annotation's margins, if any.
			            var normAppreMatrix = normAppre[PdfNames.Matrix] as PdfCosArray;
			            // The appearance's own Matrix, or identity when it is missing, is applied
			            // to a copy of the BBox. The fit is therefore measured on the box as it
			            // will actually be drawn.
			            var matrix = normAppreMatrix != null ? NetworkInfo.FindCommand(normAppreMatrix) : new PdfMatrix();
                        var apBBoxCemented = new double[4];
                        apBBoxCemented[0] = apBBox[0];
                        apBBoxCemented[1] = apBBox[1];
                        apBBoxCemented[2] = apBBox[2];
                        apBBoxCemented[3] = apBBox[3];

                        NetworkInfo.ProcessDrive(matrix, apBBoxCemented);

                        double apBBoxCementedWidth = apBBoxCemented[2] - apBBoxCemented[0];
			            double apBBoxCementedHeight = apBBoxCemented[3] - apBBoxCemented[1];
			            // The ratios map the transformed BBox onto the Rect, and a zero box side
			            // gives a ratio of 0 instead of a division by zero. Example: Rect [100 200
			            // 300 250] and BBox [0 0 100 25] give horRatio 2 and verRatio 2. With
			            // state -1 the translation is (100 - 0*2, 200 - 0*2) = (100, 200).
			            double horRatio = apBBoxCementedWidth == 0 ? 0 : annotWidth / apBBoxCementedWidth;
			            double verRatio = apBBoxCementedHeight == 0 ? 0 : annotHeight / apBBoxCementedHeight;
			            double annotTRX = -apBBoxCemented[0] * horRatio;
			            double annotTRY = -apBBoxCemented[1] * verRatio;
                        // Only the -1 state adds the Rect's lower-left corner. Other states keep
                        // the appearance at the origin, which matches the translate-only matrix
                        // DeleteConfig builds for a standalone annotation.
                        if (appearanceState == -1)
			            {
                            annotTRX = annotLLX - apBBoxCemented[0] * horRatio;
                            annotTRY = annotLLY - apBBoxCemented[1] * verRatio;
			            }

			            var currentGs = new PdfRenderingGraphicsState();
			            // Scale and offset form the whole starting CTM. DrawFormXObject then
			            // multiplies the appearance's own Matrix onto it.
			            currentGs.CTM = new PdfMatrix(horRatio, 0, 0, verRatio, annotTRX , annotTRY);

			            DrawFormXObject(normAppre,currentGs,false,new HashSet<PdfCosDictionary>());
		            }
		        }
	        }
        }

        /// <summary>
        /// Reads the first four numbers of a rectangle array and swaps coordinates so X1 &lt;= X2
        /// and Y1 &lt;= Y2. Example: [300 250 100 200] yields X1 100, Y1 200, X2 300, Y2 250.
        /// </summary>
        private void ReadRectangle(PdfCosArray annotRectInDictionary, out double X1, out double Y1, out double X2, out double Y2)
        {
            X1 = annotRectInDictionary.GetElementAsNumber(0);
            Y1 = annotRectInDictionary.GetElementAsNumber(1);
            X2 = annotRectInDictionary.GetElementAsNumber(2);
            Y2 = annotRectInDictionary.GetElementAsNumber(3);
            if (X2 < X1)
            {
                var tmp = X2;
                X2 = X1;
                X1 = tmp;
            }
            if (Y2 < Y1)
            {
                var tmp = Y2;
                Y2 = Y1;
                Y1 = tmp;
            }
        }

        # region Painter events impl.
        /// <summary>
        /// Subscribes fourteen handlers of this instance to the parser's events, so parsed
        /// operators reach renderSurface. DetachEvents removes the same fourteen and must be kept
        /// in step with this list, or a parser would keep calling into this instance.
        /// </summary>
        private void AttachEvents(ActivityTable tableParser)
        {
            tableParser.wrapperToken += SaveState;
            tableParser.windowEnabled += RestoreState;
            tableParser.addressLength += UpdateState;
            tableParser.firstVariable += StrokePath;
            tableParser.variableHandle += FillPath;
            tableParser.querySet += FillStrokePath;
            tableParser.valuesPosition += ClipPath;
            tableParser.propStoreHeader += DoShading;
            tableParser.currentFont += ApplyGraphicsState;
            tableParser.activeAddress += DrawImage;
            tableParser.idCache += DoImageMask;
            tableParser.handlerToken += DrawFormXObject;
            tableParser.childOutput += SetPattern;
            tableParser.windowHeader += DrawText;
        }

        private void DetachEvents(ActivityTable tableParser)
        {
            tableParser.wrapperToken -= SaveState;
            tableParser.windowEnabled -= RestoreState;
            tableParser.addressLength -= UpdateState;
            tableParser.firstVariable -= StrokePath;
            tableParser.variableHandle -= FillPath;
            tableParser.querySet -= FillStrokePath;
            tableParser.valuesPosition -= ClipPath;
            tableParser.propStoreHeader -= DoShading;
            tableParser.currentFont -= ApplyGraphicsState;
            tableParser.activeAddress -= DrawImage;
            tableParser.idCache -= DoImageMask;
            tableParser.handlerToken -= DrawFormXObject;
            tableParser.childOutput -= SetPattern;
            tableParser.windowHeader -= DrawText;
        }

        /// <summary>
        /// A parser save event becomes CloneView on the surface. StrokePath, FillPath and
        /// DrawFormXObject also open their own brackets with CloneView and close them with
        /// NavigateImage.
        /// </summary>
        private void SaveState(PdfRenderingGraphicsState gs)
        {
            this.renderSurface.CloneView(gs);
        }

        private void RestoreState(PdfRenderingGraphicsState gs)
        {
            this.renderSurface.NavigateImage(gs);
        }

        /// <summary>
        /// Graphics-state updates from the parser are forwarded unchanged to the surface's
        /// SearchBitmap.
        /// </summary>
        private void UpdateState(PdfRenderingGraphicsState gs)
        {
            this.renderSurface.SearchBitmap(gs);
        }

        /// <summary>
        /// Strokes with the current stroke colour space. In a Pattern space with a pattern set, the
        /// path is used as a clip inside a CloneView/NavigateImage bracket and the shading or
        /// tiling is painted inside it. Every other space strokes directly. Nothing is drawn
        /// without a stroke colour space.
        /// </summary>
        private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool autoClose)
        {
            if (gs.StrokeColorSpace != null)
            {
                if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (gs.StrokePattern != null)
                    {
                        if (gs.StrokePattern.Shading != null)
                        {
                            this.renderSurface.CloneView(gs);
                            this.renderSurface.ShowBuilder(path, gs);
                            this.renderSurface.EnableDirectory(gs.StrokePattern.Shading, gs, false, true);
                            // ClipDepth is lowered by one before NavigateImage closes the bracket
                            // opened by CloneView.
                            gs.ClipDepth--;
                            this.renderSurface.NavigateImage(gs);
                        }
                        else
                        {
                            this.renderSurface.CloneView(gs);
                            this.renderSurface.ShowBuilder(path, gs);
                            // A tiling pattern without shading is painted through UpdateNetwork
                            // with pageMatrix.
                            this.renderSurface.UpdateNetwork(path, gs, pageMatrix, true);
                            gs.ClipDepth--;
                            this.renderSurface.NavigateImage(gs);
                        }
                        // A Pattern colour space with no pattern set falls out of this branch and
                        // is stroked like any other colour.
                        return;
                    }
                }

                this.renderSurface.AllocateProject(path, gs, autoClose);
            }
        }

        /// <summary>
        /// Fill counterpart of StrokePath. The pattern bracket uses ConnectDrive with the fill rule
        /// as the clip, and plain fills go to ReplacePane. Nothing is drawn without a fill colour
        /// space.
        /// </summary>
        private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool autoClose)
        {
            if (gs.FillColorSpace != null)
            {
                // Both conditions are tested together, so a Pattern space with no pattern set
                // reaches ReplacePane like any other fill.
                if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern && gs.FillPattern != null)
                {
                    if (gs.FillPattern.Shading != null)
                    {
                        this.renderSurface.CloneView(gs);
                        this.renderSurface.ConnectDrive(path, gs, fillMode, autoClose);
                        this.renderSurface.EnableDirectory(gs.FillPattern.Shading, gs, autoClose,false);
                        gs.ClipDepth--;
                        this.renderSurface.NavigateImage(gs);
                    }
                    else
                    {
                        this.renderSurface.CloneView(gs);
                        this.renderSurface.ConnectDrive(path, gs, fillMode, autoClose);
                        this.renderSurface.UpdateNetwork(path, gs, pageMatrix, autoClose);
                        gs.ClipDepth--;
                        this.renderSurface.NavigateImage(gs);
                    }
                    return;
                }

                this.renderSurface.ReplacePane(path,gs,fillMode,autoClose);
            }
        }

        /// <summary>
        /// Fills and then strokes the same path with the same state.
        /// </summary>
        private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool autoClose)
        {
            // Fill+stroke

            // First fill
            FillPath(path, gs, fillMode, autoClose);

            // Now stroke
            var miterLimit = gs.MiterLimit;
            // With a zero line width, the miter limit is set to 0 for the stroke only. The saved
            // value is written back afterwards, so the state the parser holds ends unchanged.
            if (gs.LineWidth == 0)
            {
                gs.MiterLimit = 0;
            }

            StrokePath(path, gs, autoClose);

            if (gs.LineWidth == 0) // Restore
            {
                gs.MiterLimit = miterLimit;
            }
        }

        /// <summary>
        /// CloneView is called on the path itself, then ConnectDrive applies it to the surface with
        /// the chosen fill rule. FillPath also uses ConnectDrive to clip pattern fills.
        /// </summary>
        private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool autoClose)
        {
            path.CloneView();

            this.renderSurface.ConnectDrive(path, gs, fillMode, autoClose);
        }

        /// <summary>
        /// A shading operator paints over the current clip. Here the flags are true and false,
        /// where StrokePath passes false and true.
        /// </summary>
        private void DoShading(GraphicShading shading, PdfRenderingGraphicsState gs)
        {
            this.renderSurface.EnableDirectory(shading, gs, true, false);
        }

        private void DrawImage(GraphicImage image, PdfRenderingGraphicsState gs)
        {
            this.renderSurface.ViewOutline(image, gs);
        }

        private void DoImageMask(GraphicImage image, PdfRenderingGraphicsState gs)
        {
            this.renderSurface.DeleteActivator(image, gs);
        }

        /// <summary>
        /// Draws a form XObject. The form's Matrix is composed onto the current CTM, and the form
        /// is clipped to its BBox inside a save/restore pair, with an optional transparency group
        /// around it. Its content is parsed by a nested parser wired to the same handlers.
        /// usedResources holds the forms currently being drawn, so a form reached again inside
        /// itself is skipped, and the stream is removed after drawing so later sibling uses still
        /// draw.
        /// </summary>
        private void DrawFormXObject(PdfCosStream stream,PdfRenderingGraphicsState currentGs,bool isAnnotationAppearance, HashSet<PdfCosDictionary> usedResources)
        {
            if (usedResources.Contains(stream))
	        {
				return;
	        }

	        usedResources.Add(stream);

            // Calculate cumulative formMatrix
            var cummulativeCtm = new PdfMatrix(currentGs.CTM);
            var xObjectForm = new PdfFormXObject(stream);
            var formMatrix = xObjectForm.Matrix;
            if (formMatrix != null)
            {
                cummulativeCtm.Multiply(formMatrix, false);
            }

            // The form gets its own state built from the caller's, with CloseResource set, the
            // composed CTM and a DisconnectEditor value taken from PartitionStream.
            var xObjectGs = new PdfRenderingGraphicsState(currentGs);
            xObjectGs.CloseResource = true;
            xObjectGs.CTM = cummulativeCtm;
            xObjectGs.DisconnectEditor = PartitionStream.FindBuilder(28776);

            var bbox = stream[PdfNames.BBox] as PdfCosArray;
            if (bbox != null)
            {
                var bboxArray = EditorToken.FindBuilder(bbox);

                if (bboxArray[0] == 32768 && bboxArray[1] == 32768 && bboxArray[2] == -32768 && bboxArray[3] == -32768)
                {
                    return;
					// This is nonsense, means nothing is supposed to be seen, inside of it.
				}
				var array = bboxArray as double[];
                // With fewer than four BBox numbers, the form is neither clipped nor parsed.
                if (array != null && array.Length >= 4)
            {
                    // Clip region, bbox
                    var shadeClip = new SymbolDesigner(array);

                    // Apply soft mask.
                    // Soft mask if any applies to entire Backdrop including other Blend & SoftMasked objects until now.
                    if (currentGs.BlendMode != PdfBlendMode.Normal || currentGs.ReduceAspect != null)
                    {
                        if (!nextGenEngine)
                        {
                        NetworkInfo.ProcessDrive(cummulativeCtm, array);
                    }
                    }

                    // For a transparency group on the older engine, the array is transformed here
                    // only in the Normal, unmasked case. Together with the branch above, it is
                    // transformed exactly once whenever a group is present.
                    var transparencyGroup = xObjectForm.TransparencyGroup as PdfTransparencyGroup;
                    if (transparencyGroup != null)
                        {
                            if (currentGs.BlendMode == PdfBlendMode.Normal && currentGs.ReduceAspect == null && !nextGenEngine)
                            {
                            NetworkInfo.ProcessDrive(cummulativeCtm, array);
                        }
                        // PrepareTransparencyGroup also maps a copy of the array through
                        // pageMatrix.
                        PrepareTransparencyGroup(array, xObjectGs, transparencyGroup);
                    }
                    SaveState(xObjectGs);
                    cummulativeCtm = xObjectGs.CTM;

                    // Clip to the bbox area.
                    ClipPath(shadeClip, xObjectGs, PdfFillMode.Winding, false);
                    // The nested parser starts from xObjectGs and uses the shared parsingPath,
                    // cache, buffer and error list. Its Context is a new PdfFormXObject over the
                    // same stream.
                    var renderer = new ActivityTable(xObjectGs, globalCache, pageNumber, errors, workBuffer, parsingPath, layerRenderTarget, settingsDictionary, renderTilingsOutsideClip, renderThreadCount);
                    renderer.BuildProject = errorHandling;
                    renderer.dataAvailable = fontSubstitution;
                    renderer.Context = new PdfFormXObject(stream);
                    renderer.ReduceTemplate = imageDecoderContext;
                    // Listed so that FormatSymbol also reaches parsers of nested forms.
                    activeParsers.Add(renderer);
                    AttachEvents(renderer);
                    // Render it
                    try
                    {
                        // usedResources is passed down, so a form that invokes itself, directly or
                        // through other forms, is skipped at the repeated level.
                        renderer.ParseContent(stream.DecodedStream, true, false, usedResources);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        // Only invalid content is caught here, under the same rule as at page
                        // level. Any other exception leaves this method and is handled by the
                        // enclosing render's catch blocks.
                        if (errorHandling == PdfRenderingErrorHandling.IgnoreNoThrow || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }
                    
                    // Runs after a normal parse and also after invalid content has been swallowed.
                    renderer.HandleEndParsing();
                    DetachEvents(renderer);

                    var isRemoved1 = activeParsers.Remove(renderer);

                    // Closes the bracket from SaveState and so drops the BBox clip. Only after
                    // that is the transparency group ended.
                    RestoreState(xObjectGs);

                    if (transparencyGroup != null)
                    {
                        EndTransparencyGroup(currentGs, transparencyGroup);
                    }
                }
            }
            var isRemoved = usedResources.Remove(stream);
        }

        /// <summary>
        /// Applies a graphics-state change. When a soft mask is set, InsertTeltanex on the surface
        /// prepares a backdrop over the mask bounds. The mask form is then drawn with blend mode
        /// Normal, full alpha and no mask, and DeleteConfig restores the backdrop. FormatSymbol on
        /// the surface is called in every case.
        /// </summary>
        private void ApplyGraphicsState(PdfRenderingGraphicsState gs)
        {
            if (gs.ReduceAspect != null)
            {
                // The mask bounds come from the BBox of the mask's form.
                var maskBounds = EditorToken.FindBuilder(gs.ReduceAspect.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                // New CTM - for mask matrix and soft mask luminosity calculation.
                var nextGenCTM = new PdfMatrix(gs.CTM);
                var backdropCTM = gs.CTM;
                // The mask form's own Matrix, when present, is composed onto the CTM used for the
                // mask.
                if (gs.ReduceAspect.Mask.Matrix != null)
                {
                    nextGenCTM.Multiply(gs.ReduceAspect.Mask.Matrix, false);
                }

                // The older engine maps the bounds through the mask CTM and then pageMatrix into
                // device space. The next-generation engine keeps the bounds untransformed and
                // hands the composed CTM to the surface through gs for this one call.
                if (!nextGenEngine)
                {
                    NetworkInfo.ProcessDrive(nextGenCTM, maskBounds);
                    NetworkInfo.ProcessDrive(pageMatrix, maskBounds);
                }
                else {
                    gs.CTM = nextGenCTM;
                }
                
                this.renderSurface.InsertTeltanex(maskBounds, gs);
                // The caller's CTM is put back as soon as the surface call returns.
                gs.CTM = backdropCTM;

                var xObjectGs = new PdfRenderingGraphicsState(gs);
                xObjectGs.ReduceAspect = null;
                xObjectGs.BlendMode = PdfBlendMode.Normal;
                xObjectGs.FillAlpha = 1;
                xObjectGs.StrokeAlpha = 1;

                var maskTransparencyGroup = gs.ReduceAspect.Mask.TransparencyGroup;
                gs.ReduceAspect.Mask.TransparencyGroup = null; // Prevent mask inheriting itself.

                this.DrawFormXObject(gs.ReduceAspect.Mask.CosDictionary as PdfCosStream, xObjectGs, false, new HashSet<PdfCosDictionary>());
                // The group is restored after drawing, so the mask object ends as it was found.
                gs.ReduceAspect.Mask.TransparencyGroup = maskTransparencyGroup;

                // Restore backdrop
                this.renderSurface.DeleteConfig(gs);
            }

            this.renderSurface.FormatSymbol(gs);
        }

        /// <summary>
        /// Opens a pattern cell on the surface. SetPattern draws the cell's content between this
        /// call and EndPattern.
        /// </summary>
        private void BeginPattern(GraphicPattern newPattern, PdfRenderingGraphicsState gs)
        {
            this.renderSurface.ReduceReference(newPattern, gs);
        }

        /// <summary>
        /// Ends the pattern cell begun by BeginPattern.
        /// </summary>
        private void EndPattern(GraphicPattern newPattern)
        {
            this.renderSurface.PrintFile(newPattern);
        }

        /// <summary>
        /// Handles tiling patterns only: PatternType 1, which is also the default when the key is
        /// missing. It builds a GraphicPattern with steps, matrix and BBox, and renders the cell
        /// through a nested parser between BeginPattern and EndPattern. It then attaches the
        /// pattern to the stroke or fill side of the state. Any other pattern type leaves the state
        /// unchanged.
        /// </summary>
        private void SetPattern(PdfCosDictionary pattern, PdfRenderingGraphicsState currentGs,bool isStrokeOperator, HashSet<PdfCosDictionary> usedResources)
        {
            if ((int) pattern.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
            {
                PdfTilingPattern pdfTilingPattern = null;
                var paintType = (int) pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                // Under PDF rules, PaintType 1 is a coloured tiling and 2 is uncoloured. Every
                // value other than 1 gets the uncoloured container here.
                if (paintType == 1)
                {
                    pdfTilingPattern = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    pdfTilingPattern = new PdfUncoloredTilingPattern(1, 1);
                }

                pdfTilingPattern.PatternContainer = new PdfFormXObject(pattern as PdfCosStream);

                var newPattern = new GraphicPattern();
                // A missing XStep or YStep defaults to 0.
                newPattern.XStep = pattern.GetKeyValueAsNumber(PdfNames.XStep, 0);
                newPattern.YStep = pattern.GetKeyValueAsNumber(PdfNames.YStep, 0);

                double[] mVal = {1, 0, 0, 1, 0, 0};
                var matrix = pattern[PdfNames.Matrix] as PdfCosArray;
                if (matrix != null)
                {
                    mVal = EditorToken.FindBuilder(matrix);
                }

                newPattern.Matrix = new PdfMatrix(mVal[0], mVal[1], mVal[2], mVal[3], mVal[4], mVal[5]);

                var patternGs = new PdfRenderingGraphicsState();
                // The cell is drawn from a new graphics state whose whole CTM is the pattern
                // matrix. It does not start from the current state.
                patternGs.CTM = new PdfMatrix(newPattern.Matrix);

                var bboxInDictionary = pattern[PdfNames.BBox] as PdfCosArray;
                if (bboxInDictionary != null)
                {
                    var bboxArray = EditorToken.FindBuilder(bboxInDictionary);
                    // The cell is rendered only with a BBox of four or more numbers. Otherwise the
                    // pattern is still assigned below, but with no drawn cell.
                    if (bboxArray.Length >= 4)
                    {
                        newPattern.Bbox = bboxArray;

                        BeginPattern(newPattern, patternGs);

                        // The nested parser renders all layers (AllContent), whatever the page's
                        // layer target.
                        var renderer = new ActivityTable(patternGs, globalCache, pageNumber, errors, workBuffer, parsingPath, PdfLayerRenderTarget.AllContent, settingsDictionary, renderTilingsOutsideClip, renderThreadCount);

                        renderer.Context = pdfTilingPattern.PatternContainer;
                        renderer.ReduceTemplate = imageDecoderContext;
                        renderer.BuildProject = errorHandling;
                        AttachEvents(renderer);
                        // The caller's usedResources is shared, so forms already being drawn stay
                        // guarded while the cell content is parsed.
                        renderer.ParseContent((pattern as PdfCosStream).DecodedStream, true, true, usedResources);
                        DetachEvents(renderer);

                        // Pattern will be created using temporary rendering surface.
                        EndPattern(newPattern);
                    }
                }

                double[] components;
                PdfPatternColorSpace patternColorSpaceInfo;

                // The operator type decides which side of the state receives the pattern and whose
                // colour operands are read.
                if (isStrokeOperator)
                {
                    components = currentGs.StrokeColor;
                    currentGs.StrokePattern = newPattern;
                    patternColorSpaceInfo = currentGs.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    components = currentGs.FillColor;
                    currentGs.FillPattern = newPattern;
                    patternColorSpaceInfo = currentGs.FillColorSpace as PdfPatternColorSpace;
                }

                // For an uncoloured pattern, the base colour space is the second entry of the
                // Pattern colour-space array. Only names matching the three compared values
                // convert, to RGB, CMYK or gray. Any other base leaves ArgbFill unset.
                if (paintType == 2)
                {
                    PdfColorSpace patternColorSpace = null;
                    var cs = patternColorSpaceInfo.CosObject as PdfCosArray;
                    if (cs != null && cs.Length > 1)
                    {
                        var csType = cs[1] as PdfCosName;
                        if (csType != null)
                        {
                            var csName = csType.Value;
                            if (csName == PartitionStream.FindBuilder(811))
                            {
                                patternColorSpace = PdfRgbColorSpace.Instance;
                            }
                            else if (csName == PartitionStream.FindBuilder(832))
                            {
                                patternColorSpace = PdfCmykColorSpace.Instance;
                            }
                            else if (csName == PartitionStream.FindBuilder(855))
                            {
                                patternColorSpace = PdfGrayColorSpace.Instance;
                            }

                            if (patternColorSpace != null)
                            {
                                var rgbComponents = new byte[3];
                                patternColorSpace.ConvertToRgb(components, 0, rgbComponents, 0);
                                // Packs an opaque ARGB value: 0xFF in the top byte, then red,
                                // green and blue. Example: RGB (255, 128, 0) gives 0xFF000000 +
                                // 0xFF0000 + 0x8000 + 0 = 0xFFFF8000.
                                newPattern.ArgbFill = unchecked((int) 0xff000000) +
                                                      (rgbComponents[0] << 16) +
                                                      (rgbComponents[1] << 8) +
                                                      (rgbComponents[2]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the glyphs of one text run into a single path in parsingPath and paints it
        /// according to the text rendering mode. Clip modes keep a pending text clip in
        /// gs.InsertToolbar, which accumulates across runs until a later painting mode applies it.
        /// </summary>
        private void DrawText(PdfRenderingGraphicsState gs)
        {         
            // Fonts matching this check are drawn glyph by glyph as forms in DrawType3Text. All
            // other fonts are drawn as outlines here.
            if (gs.UpdateAddin.ProcessSymbol.SearchBitmap.NavigateAssistant == DockingPaneLayout.nextWrapper)
	        {
				this.DrawType3Text(gs);
				return;
	        }

            PdfMatrix tempGraphX = null;

            this.parsingPath.ShowBuilder();

            int pointCount = 0;

            // Each glyph gets a matrix from UpdateStub with its translation replaced by the glyph
            // position. Glyphs without a VectorGlyph add nothing to the path.
            for (int i = 0; i < gs.ExitPage.Count; i++)
            {
                tempGraphX = new PdfMatrix(gs.UpdateStub);

                tempGraphX.TX = gs.ExitPage[i].X;
                tempGraphX.TY = gs.ExitPage[i].Y;

                if (gs.ExitPage[i].VectorGlyph != null)
                {
                    for (int j = 0; j < gs.ExitPage[i].VectorGlyph.FindBuilder.Count; j++)
                    {
                        this.parsingPath.UpdateNetwork(tempGraphX.TX, tempGraphX.TY);
                        // pointCount is taken before the contour is appended and passed with the
                        // glyph matrix to SearchBitmap, marking where this contour's points start
                        // in the shared path.
                        pointCount = this.parsingPath.PointsCount;
                        this.parsingPath.CheckTemplate(gs.ExitPage[i].VectorGlyph.FindBuilder[j]);
                        this.parsingPath.SearchBitmap(tempGraphX, pointCount);
                        this.parsingPath.CloneView();
                    }

                }
            }

            this.parsingPath.DeleteActivator();

            // Before any non-clip mode paints, a pending text clip from earlier clip-mode text is
            // applied and cleared.
            if (gs.TextRenderingMode != PdfTextRenderingMode.ClippingPath)
            {
                if (gs.InsertToolbar != null)
                {
                    this.ClipPath(gs.InsertToolbar, gs, PdfFillMode.Winding, false);
                    gs.InsertToolbar = null;
                }
            }
            // The clip variants paint first and then clip with the same outline. ClippingPath only
            // accumulates: it creates a new path from parsingPath on first use and appends with
            // CheckTemplate afterwards.
            switch (gs.TextRenderingMode)
            {
                case PdfTextRenderingMode.Fill:
                    this.FillPath(this.parsingPath, gs, PdfFillMode.Winding, true);
                    break;
                case PdfTextRenderingMode.Stroke:
                    this.StrokePath(this.parsingPath, gs, true);
                    break;
                case PdfTextRenderingMode.FillStroke:
                    this.FillPath(this.parsingPath, gs, PdfFillMode.Winding, true);
                    this.StrokePath(this.parsingPath, gs, true);
                    break;
                case PdfTextRenderingMode.FillWithClip:
                    this.FillPath(this.parsingPath, gs, PdfFillMode.Winding, true);
                    this.ClipPath(this.parsingPath, gs, PdfFillMode.Winding, true);
                    break;
                case PdfTextRenderingMode.StrokeWithClip:
                    this.StrokePath(this.parsingPath, gs, true);
                    this.ClipPath(this.parsingPath, gs, PdfFillMode.Winding, true);
                    break;
                case PdfTextRenderingMode.FillStrokeWithClip:
                    this.FillPath(this.parsingPath, gs, PdfFillMode.Winding, true);
                    this.StrokePath(this.parsingPath, gs, true);
                    this.ClipPath(this.parsingPath, gs, PdfFillMode.Winding, true);
                    break;
                case PdfTextRenderingMode.ClippingPath:
                    if (gs.InsertToolbar != null)
                    {
                        gs.InsertToolbar.CheckTemplate(this.parsingPath);
                    }
                    else
                    {
                        gs.InsertToolbar = new ExtensibleGraphicPath(this.parsingPath);
                    }
                    break;
                case PdfTextRenderingMode.Skip:
                    break;
                // An unlisted mode draws nothing.
                default:
                    return;
            }
        }

        /// <summary>
        /// Draws glyph procedures. For each glyph it fetches the glyph stream from the resolver and
        /// wraps it in a new form stream with a square BBox, the resolver's matrix and the font's
        /// resources. The form is drawn through DrawFormXObject with a CTM that places the glyph.
        /// Glyphs without a stream are skipped.
        /// </summary>
        private void DrawType3Text(PdfRenderingGraphicsState gs)
        {

            PdfMatrix tempGraphX = null;

            var resolve = gs.UpdateAddin.ProcessSymbol.SearchBitmap as RegistryResolver;

            // A font without its own Resources borrows the page's. The value is written into the
            // font dictionary itself, so later glyphs and runs find it there.
            if (gs.FontDictionary[PdfNames.Resources] == null)
            {
                gs.FontDictionary[PdfNames.Resources] = this.currentPage.CosDictionary[PdfNames.Resources];
            }

            var newGs = new PdfRenderingGraphicsState(gs);
            // The stroke colour and space are set to the fill values, so a glyph procedure that
            // strokes uses the text's fill colour.
            newGs.StrokeColor = gs.FillColor;
            newGs.StrokeColorSpace = gs.FillColorSpace;

            var widths = new double[3];

            for (int i = 0; i < newGs.ExitPage.Count; i++)
            {
                tempGraphX = new PdfMatrix(newGs.UpdateStub);

                tempGraphX.TX = newGs.ExitPage[i].X;
                tempGraphX.TY = newGs.ExitPage[i].Y;

                // Text rendering matrix is calculated on base of cumulative (image space/page) CTM.
                newGs.CTM.UpdateFrom(gs.CTM);
                newGs.CTM.Multiply(tempGraphX);

                PdfMatrix matrix = resolve.HidePlugin;

                PdfStream stream = resolve.PrintTextFile(newGs.ExitPage[i].GlyphIndex);

                if (stream != null)
                {
                    var hasWidths = newGs.UpdateAddin.CopySymbol(newGs.ExitPage[i].GlyphIndex, widths);
                    // A zero third width entry becomes 10, and the BBox is a square of plus or
                    // minus ten times that value. Example: widths[2] of 0 becomes 10, giving BBox
                    // [-100 -100 100 100].
                    if (widths[2] == 0) widths[2] = 10;
                    stream.Position = 0;
                    // The glyph bytes are read from the start of the stream into a new buffer that
                    // becomes the form's content.
                    var buff = new byte[stream.Length];
                    stream.Read(buff, 0, buff.Length);

                    var streamObject = new PdfCosStream();
                    streamObject.Stream = buff;

                    var bboxArray = new PdfCosArray();
                    bboxArray.Add(new PdfCosNumber(-widths[2] * 10));
                    bboxArray.Add(new PdfCosNumber(-widths[2] * 10));
                    bboxArray.Add(new PdfCosNumber(widths[2] * 10));
                    bboxArray.Add(new PdfCosNumber(widths[2] * 10));
                    streamObject[PdfNames.BBox] = bboxArray;

                    var matrixArray = new PdfCosArray();
                    matrixArray.Add(new PdfCosNumber(matrix.M11));
                    matrixArray.Add(new PdfCosNumber(matrix.M12));
                    matrixArray.Add(new PdfCosNumber(matrix.M21));
                    matrixArray.Add(new PdfCosNumber(matrix.M22));
                    matrixArray.Add(new PdfCosNumber(matrix.TX));
                    matrixArray.Add(new PdfCosNumber(matrix.TY));
                    streamObject[PdfNames.Matrix] = matrixArray;

                    streamObject[PdfNames.Resources] = newGs.FontDictionary[PdfNames.Resources];

                    // A new set per glyph, so the recursion guard starts empty for every glyph
                    // form.
                    this.DrawFormXObject(streamObject, newGs, true, new HashSet<PdfCosDictionary>());
                }
            }
        }

        /// <summary>
        /// Opens a transparency group on the surface with the BBox in two forms: the array as given
        /// and a copy mapped through pageMatrix. On the older engine, DrawFormXObject has already
        /// transformed the array by the composed CTM.
        /// </summary>
        private void PrepareTransparencyGroup(double[] bboxArray, PdfRenderingGraphicsState currentGs, PdfTransparencyGroup transparencyGroup)
        {
            // Bounding box transformed to the page space.
            var pageBBox = new double[bboxArray.Length];
            Array.Copy(bboxArray, pageBBox, bboxArray.Length);
            NetworkInfo.ProcessDrive(pageMatrix, pageBBox);

            this.renderSurface.DisposeNetwork(bboxArray, pageBBox, currentGs, transparencyGroup);
        }

        /// <summary>
        /// Closes the group opened by PrepareTransparencyGroup. DrawFormXObject calls it after
        /// RestoreState, passing the caller's state.
        /// </summary>
        private void EndTransparencyGroup(PdfRenderingGraphicsState gs, PdfTransparencyGroup transparencyGroup)
        {
            this.renderSurface.CleanIcon(gs, transparencyGroup);
        }
#endregion
    }
}
