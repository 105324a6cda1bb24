/*
 * Renders one PDF page, or one annotation, into a DriveType target. It builds a page-to-target
 * matrix, merges the page content streams, runs a ServerAttribute content parser over them, and
 * sends that parser's drawing events through handlers here to the target. SaveAssistant (page) and
 * the public ReducePackage (annotation) are the entry points: each sets the matrix in previousFont
 * and then hands over to SplitAction or ResolvePartition. Form XObjects, soft masks, tiling
 * patterns and glyph-program text are drawn by recursion through SearchAction, each with a child
 * parser that shares the error list, buffer and settings held in fields. CopyOptions cancels the
 * work by setting firstData, which the loops check, and by stopping every parser in the renderers
 * list.
 */
using System;
using System.Collections.Generic;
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
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds the per-render state for one page. A new instance starts uncancelled, with an empty
    /// renderer list, and every parser it creates shares the one byte buffer.
    /// </summary>
    internal class StreamType
    {
        /// <summary>
        /// The integer and the error list are kept as given and passed to each ServerAttribute and
        /// PdfRenderingError created later. Every error recorded here lands in the caller's list.
        /// </summary>
        internal StreamType(PdfPage activeVersion, int synchronousInvoker, List<PdfRenderingError> batchTimeout)
        {
            page = activeVersion;
            renderers = new List<ServerAttribute>();
            firstData = false;
            outputID = false;
            syncObjectInitialized = synchronousInvoker;
            renderingErrors = batchTimeout;
            // This 1,048,576-byte buffer is allocated once per instance and passed to every parser
            // this instance builds, nested ones included.
            activeKeywords = new byte[1048576];
            // Reused scratch path: FormatDisk resets it and rebuilds the glyph outlines for each
            // text-show event.
            input = new ExtensibleGraphicPath();
        }

        /// <summary>
        /// Scratch outline for text. It is only valid during one FormatDisk call, unless it is
        /// copied into a pending text clip.
        /// </summary>
        private ExtensibleGraphicPath input;

        /// <summary>
        /// True when the settings ask for a viewer context or a positive thread count, or when the
        /// target is a Package. It is passed to every parser created here.
        /// </summary>
        private bool containerEnabled;

        /// <summary>
        /// Thread count given to the parsers; a setting of 0 is stored as 1.
        /// </summary>
        private int versionHeader;

        private byte[] activeKeywords;

        /// <summary>
        /// When true, bounding boxes for blend, group and soft-mask work are left untransformed;
        /// soft masks then swap the CTM instead. SplitAction and ResolvePartition set it from the
        /// Quadrifoglio key.
        /// </summary>
        private bool outputID;

        private PdfPage page;

        private int syncObjectInitialized;

        private List<PdfRenderingError> renderingErrors;

        private PdfRenderingErrorHandling idList;

        /// <summary>
        /// The page-to-target matrix built by the entry points. It is used to transform bounding
        /// boxes and is passed to the target for tiling-pattern painting.
        /// </summary>
        private PdfMatrix previousFont;

        /// <summary>
        /// The drawing target. Every handler below forwards to it, so the entry points store it
        /// before any parsing starts.
        /// </summary>
        private DriveType parentFont;

        /// <summary>
        /// Parsers that are currently running. CopyOptions stops each one, so an entry has to be
        /// added before ParseContent and removed afterwards.
        /// </summary>
        private List<ServerAttribute> renderers;

        private PdfImageDecoderContext lastHandler;

        private PdfFontSubstitution childNames;

        private Dictionary<long, object> nextNode;

        private PdfLayerRenderTarget addressCache;

        private PdfCosDictionary generator;

        /// <summary>
        /// Cancel flag. Once CopyOptions sets it, the stream loop, the annotation loop and
        /// ResolvePartition return early, and nothing resets it.
        /// </summary>
        private bool firstData;

        internal int UnregisterTextFile
        {
            get
            {
                // Returns the integer given to the constructor unchanged.
                return syncObjectInitialized;
            }
        }

        /// <summary>
        /// Page entry point. It prefers CropBox over MediaBox, builds previousFont, and renders
        /// unless the instance is already cancelled. The option dictionary is only tested for the
        /// presence of keys; its values are never read.
        /// </summary>
        internal void SaveAssistant(PdfTileRenderer activeVersion, DriveType synchronousInvoker, double batchTimeout, double activeEncoding, PdfRendererSettings outputID, Dictionary<string, string> batchNumber)
        {
            var pageBox = page.CropBox;
            if (pageBox == null)
            {
                pageBox = page.MediaBox;
            }

            // The box is rebuilt from BoundingBox's X1..Y2, so the rest of this method reads those
            // values and not the page's own rectangle object.
            var bounds = new BoundingBox(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);
            pageBox = new PdfStandardRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
            previousFont = new PdfMatrix();
            var x = 1.0;
            var y = 1.0;
            // Translate, y-flip and page rotation are combined in this order. For a CropBox of [0
            // 0 612 792] with rotation 0, the translation is (0, -792), which takes the top-left
            // corner (0, 792) to the origin before y is flipped.
            previousFont.Translate(-pageBox.LLX, -pageBox.URY);
            previousFont.Multiply(PdfMatrix.ScaledMatrix(x, -y), true);
            previousFont.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);
            // Either key switches the surface and matrix handling. SplitAction then recomputes
            // outputID from Quadrifoglio alone, so with only Experimental present the flag is
            // false again by the time anything is drawn.
            if (batchNumber.ContainsKey("Quadrifoglio") || batchNumber.ContainsKey("Experimental"))
            {
                this.outputID = true;
                if (outputID.RenderingSurface != null)
                {
                    // The surface keeps its width and height but is moved so that it starts at (0,
                    // 0).
                    outputID.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, outputID.RenderingSurface.BaseSurface.Bounds.Width, outputID.RenderingSurface.BaseSurface.Bounds.Height);
                }
                if (activeVersion != null)
                {
                    // When a tile renderer is given, its own rendering matrix replaces the one
                    // built above; without one, the built matrix stays.
                    previousFont = activeVersion.GraphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, page.Rotation);
                }
            }

            if (!firstData)
            {
                // The target is stored before SplitAction, because every handler reads parentFont.
                // A cancelled instance does neither.
                parentFont = synchronousInvoker;
                SplitAction(synchronousInvoker, batchTimeout, activeEncoding, outputID, batchNumber);
            }
        }

        /// <summary>
        /// Annotation entry point. The matrix is built from the annotation's Rect rather than from
        /// the page box, while the page's rotation is still applied. The last argument chooses the
        /// check-box state that is drawn.
        /// </summary>
        internal void ReducePackage(PdfAnnotation activeVersion, DriveType synchronousInvoker, double batchTimeout, double activeEncoding, PdfRendererSettings outputID, Dictionary<string, string> batchNumber, int synchronousBatchExecute)
        {
            // The target is stored even when the method returns early for a missing Rect.
            parentFont = synchronousInvoker;
            var rectArray = activeVersion.CosDictionary[PdfNames.Rect] as PdfCosArray;
            if (rectArray == null)
            {
                // Without a Rect array nothing is rendered and previousFont keeps its old value.
                return;
            }

            var annotationRect = new PdfStandardRectangle(rectArray.GetElementAsNumber(0), rectArray.GetElementAsNumber(1), rectArray.GetElementAsNumber(2), rectArray.GetElementAsNumber(3));
            previousFont = new PdfMatrix();
            var x = 1.0;
            var y = 1.0;
            previousFont.Translate(-annotationRect.LLX, -annotationRect.URY);
            previousFont.Multiply(PdfMatrix.ScaledMatrix(x, -y), true);
            previousFont.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);
            if (batchNumber.ContainsKey("Quadrifoglio") || batchNumber.ContainsKey("Experimental"))
            {
                this.outputID = true;
                if (outputID.RenderingSurface != null)
                {
                    outputID.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, outputID.RenderingSurface.BaseSurface.Bounds.Width, outputID.RenderingSurface.BaseSurface.Bounds.Height);
                }
            }

            // ResolvePartition does its own cancel check, so none is done here.
            ResolvePartition(activeVersion, synchronousInvoker, batchTimeout, activeEncoding, outputID, batchNumber, synchronousBatchExecute);
        }

        /// <summary>
        /// Can be called while rendering is in progress. The flag stops the loops at their next
        /// check, and Stop is sent to each parser currently listed. Pattern-cell parsers from
        /// CleanLine are never added to the list, so they are not stopped here.
        /// </summary>
        internal void CopyOptions()
        {
            firstData = true;
            int i = 0;
            while (i < renderers.Count)
            {
                renderers[i].Stop();
                i++;
            }
        }

        /// <summary>
        /// Reads the settings into fields, builds the image decoder context from option keys,
        /// merges the page content, parses it, then draws the visible annotations and asks the
        /// target to finish with SortConfig. Errors are rethrown or recorded as the ErrorHandling
        /// setting decides.
        /// </summary>
        private void SplitAction(DriveType activeVersion, double synchronousInvoker, double batchTimeout, PdfRendererSettings activeEncoding, Dictionary<string, string> outputID)
        {
            addressCache = activeEncoding.LayerRenderTarget;
            generator = activeEncoding.BatchBuildAssistant;
            childNames = activeEncoding.FontSubstitution;
            nextNode = activeEncoding.BuildImage;
            this.outputID = outputID.ContainsKey("Quadrifoglio");
            idList = activeEncoding.ErrorHandling;
            var cropBox = page.CropBox;
            if (cropBox == null)
            {
                cropBox = page.MediaBox;
            }

            lastHandler = new PdfImageDecoderContext();
            // Each decoder switch is on only when its key exists in the options; the key's value
            // is ignored.
            lastHandler.DecodeForRendering = outputID.ContainsKey("FastJpegHandling");
            lastHandler.DecodeForNextGenEngine = outputID.ContainsKey("Quadrifoglio");
            lastHandler.DecodeForNextGenNativeEngine = outputID.ContainsKey("NativeQuadrifoglio");
            lastHandler.DecodeToBgra = outputID.ContainsKey("DecodeToBgra");
            lastHandler.AlignStrideTo4Bytes = outputID.ContainsKey("AlignStrideTo4Bytes");
            lastHandler.Force32BitImages = outputID.ContainsKey("Force32BitImages");
            PdfStream pageContent = null;
            // A Contents array is merged into one stream, so state can run from one part into the
            // next as one content stream.
            var contents = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            if (contents != null)
            {
                pageContent = new PdfBlockStream();
                // Bytes 113 and 10 are ASCII 'q' and a newline. Together with the 'Q' written
                // after the loop, they put the merged content inside one save/restore pair of the
                // PDF content syntax.
                pageContent.WriteByte(113);
                pageContent.WriteByte(10);
                int i = 0;
                while (i < contents.Length)
                {
                    if (firstData)
                    {
                        // A cancel in the middle of the loop returns before the merged stream is
                        // parsed.
                        return;
                    }

                    var contentStream = contents[i] as PdfCosStream;
                    if (contentStream != null)
                    {
                        contentStream.DecodedStream.WriteTo(pageContent);
                        // A space after each part stops the last token of one stream from running
                        // into the first token of the next.
                        pageContent.WriteByte(32);
                    }
                    i++;
                }

                pageContent.WriteByte(81);
                pageContent.WriteByte(10);
                PdfPageRenderer.PrintDeployment(pageContent, cropBox);
            }
            else
            {
                // A single stream is used through its DecodedStream directly, with only a trailing
                // newline appended and no save/restore pair.
                var contentStream = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (contentStream != null)
                {
                    pageContent = contentStream.DecodedStream;
                    pageContent.WriteByte(10);
                    PdfPageRenderer.PrintDeployment(pageContent, cropBox);
                }
            }

            // Catches a cancel that arrived during PrintDeployment or after a single stream was
            // loaded.
            if (firstData)
            {
                return;
            }

            containerEnabled = activeEncoding.IsViewerContext || activeEncoding.RenderThreadCount > 0 || activeVersion is Package;
            versionHeader = activeEncoding.RenderThreadCount;
            // A RenderThreadCount of 0 is stored as 1; any other value, negative included, is kept
            // as it is.
            if (versionHeader == 0)
            {
                versionHeader = 1;
            }

            try
            {
                var assistant = new ServerAttribute(nextNode, syncObjectInitialized, renderingErrors, activeKeywords, activeEncoding.LayerRenderTarget, activeEncoding.BatchBuildAssistant, containerEnabled, versionHeader);
                if (pageContent != null)
                {
                    // The position is reset because the writes above left it at the end of the
                    // stream.
                    pageContent.Position = 0;
                    assistant.urlID = childNames;
                    assistant.ClearDomain = lastHandler;
                    assistant.Context = page;
                    assistant.IncreaseNode = idList;
                    // The parser is listed and hooked before parsing so CopyOptions can stop it;
                    // it is unhooked and removed only after ParseContent and BuildImage.
                    renderers.Add(assistant);
                    SortConfig(assistant);
                    assistant.ParseContent(pageContent, true, true);
                    BuildImage(assistant);
                    bool ignored = renderers.Remove(assistant);
                }

                // The text, image and graphics switches are forced on while annotation appearances
                // are drawn, so those switches filter only page content. They are restored when
                // the block is left.
                bool renderText = activeEncoding.RenderText;
                bool renderImages = activeEncoding.RenderImages;
                bool renderGraphics = activeEncoding.RenderGraphics;
                activeEncoding.RenderText = true;
                activeEncoding.RenderImages = true;
                activeEncoding.RenderGraphics = true;
                try
                {
                // Annotations are drawn only when the settings carry no Data object.
                if (activeEncoding.Data == null)
                {
                    int i = 0;
                    while (i < page.Annotations.Count)
                    {
                        // Returning here on cancel skips the final flush of the target; the
                        // three render switches are still restored below.
                        if (firstData)
                        {
                            return;
                        }

                        bool render = true;
                        var ocDictionary = page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (ocDictionary != null)
                        {
                            // An annotation with an optional-content dictionary is drawn only if
                            // the parser's AddContext accepts it for the current layer target.
                            render = assistant.AddContext(ocDictionary, activeEncoding.LayerRenderTarget);
                        }

                        // Widgets are drawn when they are not Hidden and RenderFormFields is on.
                        // Any other annotation needs RenderAnnotations and must be neither Hidden
                        // nor Invisible.
                        if (render && (page.Annotations[i].Type == PdfAnnotationType.Widget
                            ? (page.Annotations[i] as PdfFieldWidget).Visibility != PdfFieldWidgetVisibility.Hidden && activeEncoding.RenderFormFields
                            : activeEncoding.RenderAnnotations && !page.Annotations[i].Hidden && !page.Annotations[i].Invisible))
                        {
                            // Passing -1 makes check widgets use their own Checked state.
                            ReducePackage(page.Annotations[i], -1);
                        }

                        i++;
                    }

                }
                }
                finally
                {
                    activeEncoding.RenderText = renderText;
                    activeEncoding.RenderImages = renderImages;
                    activeEncoding.RenderGraphics = renderGraphics;
                }

                // The target's SortConfig runs only after the page and annotations have all been
                // drawn without an exception escaping.
                activeVersion.SortConfig();
            }
            catch (PdfInvalidPageContentException)
            {
                // Content errors are rethrown under IgnoreAnyErrors or ThrowExceptionForAnyErrors.
                // Under any other setting they are dropped without adding to the error list.
                if (activeEncoding.ErrorHandling == PdfRenderingErrorHandling.IgnoreAnyErrors || activeEncoding.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                // Data errors are rethrown only under ThrowExceptionForAnyErrors and are otherwise
                // dropped without being recorded.
                if (activeEncoding.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                if (activeEncoding.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                // Any other exception becomes a GenericError that carries the instance's integer
                // and the message, and rendering of this page ends there.
                var renderingError = new PdfRenderingError(syncObjectInitialized, PdfRenderingErrorType.GenericError, ex.Message);
                renderingErrors.Add(renderingError);
            }
        }

        /// <summary>
        /// Annotation-only counterpart of SplitAction. It captures the same settings and decoder
        /// switches, then draws the one annotation through the private ReducePackage. It uses the
        /// same three-level error rule as SplitAction.
        /// </summary>
        internal void ResolvePartition(PdfAnnotation activeVersion, DriveType synchronousInvoker, double batchTimeout, double activeEncoding, PdfRendererSettings outputID, Dictionary<string, string> batchNumber, int synchronousBatchExecute)
        {
            addressCache = outputID.LayerRenderTarget;
            generator = outputID.BatchBuildAssistant;
            childNames = outputID.FontSubstitution;
            nextNode = outputID.BuildImage;
            this.outputID = batchNumber.ContainsKey("Quadrifoglio");
            idList = outputID.ErrorHandling;
            lastHandler = new PdfImageDecoderContext();
            lastHandler.DecodeForRendering = batchNumber.ContainsKey("FastJpegHandling");
            lastHandler.DecodeForNextGenEngine = batchNumber.ContainsKey("Quadrifoglio");
            lastHandler.DecodeForNextGenNativeEngine = batchNumber.ContainsKey("NativeQuadrifoglio");
            lastHandler.DecodeToBgra = batchNumber.ContainsKey("DecodeToBgra");
            lastHandler.AlignStrideTo4Bytes = batchNumber.ContainsKey("AlignStrideTo4Bytes");
            lastHandler.Force32BitImages = batchNumber.ContainsKey("Force32BitImages");
            // The cancel check comes after the fields are set, so a cancelled call still refreshes
            // them but draws nothing.
            if (firstData)
            {
                return;
            }

            containerEnabled = outputID.IsViewerContext || outputID.RenderThreadCount > 0 || synchronousInvoker is Package;
            versionHeader = outputID.RenderThreadCount;
            if (versionHeader == 0)
            {
                versionHeader = 1;
            }

            try
            {
                var assistant = new ServerAttribute(nextNode, syncObjectInitialized, renderingErrors, activeKeywords, outputID.LayerRenderTarget, outputID.BatchBuildAssistant, containerEnabled, versionHeader);
                // The annotation is drawn through SearchAction, which builds its own parser for
                // the appearance stream.
                ReducePackage(activeVersion, synchronousBatchExecute);
                // The target's SortConfig runs only when drawing returned normally.
                synchronousInvoker.SortConfig();
            }
            catch (PdfInvalidPageContentException)
            {
                if (outputID.ErrorHandling == PdfRenderingErrorHandling.IgnoreAnyErrors || outputID.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                if (outputID.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                if (outputID.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                var renderingError = new PdfRenderingError(syncObjectInitialized, PdfRenderingErrorType.GenericError, ex.Message);
                renderingErrors.Add(renderingError);
            }
        }

        /// <summary>
        /// Finds the annotation's normal appearance stream and draws it as a form XObject, scaled
        /// so its bounding box fills the annotation's Rect. The int selects the check-box state: -1
        /// uses the widget's Checked property, 1 means checked, and any other value means
        /// unchecked.
        /// </summary>
        private void ReducePackage(PdfAnnotation activeVersion, int synchronousInvoker)
        {
            PdfCosStream normalAppearanceStream = null;
            var checkWidget = activeVersion as PdfCheckWidget;
            if (checkWidget != null)
            {
                // For example, a value of 0 draws UncheckedStateNormalAppearance even when the
                // widget is checked.
                var appearance = synchronousInvoker == -1 ? checkWidget.Checked : synchronousInvoker == 1;
                var checkAppearance = appearance ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
                if (checkAppearance != null)
                {
                    normalAppearanceStream = checkAppearance.CosDictionary as PdfCosStream;
                }
            }
            else
            {
                if (activeVersion.NormalAppearance != null)
                {
                    normalAppearanceStream = activeVersion.NormalAppearance.CosDictionary as PdfCosStream;
                }
            }

            // Only non-check annotations with no appearance, and with a visual rectangle of
            // positive size, get one generated through CreateAppearance. A check widget with a
            // missing state appearance draws nothing.
            if (normalAppearanceStream == null && checkWidget == null)
            {
                if (activeVersion.VisualRectangle != null)
                {
                    var visualRectangle = activeVersion.VisualRectangle;
                    if (visualRectangle.Width > 0 && visualRectangle.Height > 0)
                    {
                        activeVersion.CreateAppearance(true);
                        if (activeVersion.NormalAppearance != null)
                        {
                            normalAppearanceStream = activeVersion.NormalAppearance.CosDictionary as PdfCosStream;
                        }
                    }
                }
            }

            if (normalAppearanceStream == null)
            {
                return;
            }

            var rectArray = activeVersion.CosDictionary[PdfNames.Rect] as PdfCosArray;
            if (rectArray == null)
            {
                return;
            }

            double x1 = rectArray.GetElementAsNumber(0);
            double y = rectArray.GetElementAsNumber(1);
            double x2 = rectArray.GetElementAsNumber(2);
            double y2 = rectArray.GetElementAsNumber(3);
            // Corners are swapped so that x1 <= x2 and y <= y2. A Rect of [300 250 100 200]
            // becomes x1=100, y=200, x2=300, y2=250.
            if (x2 < x1)
            {
                double temp_double = x2;
                x2 = x1;
                x1 = temp_double;
            }

            if (y2 < y)
            {
                double temp_double = y2;
                y2 = y;
                y = temp_double;
            }

            double width = x2 - x1;
            double height = y2 - y;
            var bboxArray = normalAppearanceStream[PdfNames.BBox] as PdfCosArray;
            // Drawing is skipped when BBox is missing, when width or height is zero, or when
            // either reaches 65535.
            if (bboxArray == null || width == 0 || height == 0 || width >= 65535 || height >= 65535)
            {
                return;
            }

            var bbox = new double[] { bboxArray.GetElementAsNumber(0), bboxArray.GetElementAsNumber(1), bboxArray.GetElementAsNumber(2), bboxArray.GetElementAsNumber(3) };
            // The appearance BBox is normalised the same way as the Rect.
            if (bbox[2] < bbox[0])
            {
                double temp_double = bbox[2];
                bbox[2] = bbox[0];
                bbox[0] = temp_double;
            }

            if (bbox[3] < bbox[1])
            {
                double temp_double = bbox[3];
                bbox[3] = bbox[1];
                bbox[1] = temp_double;
            }

            var matrixValue = normalAppearanceStream[PdfNames.Matrix] as PdfCosArray;
            var matrix = matrixValue != null ? ComponentDesigner.UnregisterView(matrixValue) : new PdfMatrix();
            // The BBox goes to ComponentDesigner.ExitDeployment with the appearance Matrix, or
            // with identity when no Matrix is present, so the scale below uses the box as that
            // call leaves it.
            ComponentDesigner.ExitDeployment(matrix, bbox);
            // Scale maps the box onto the Rect, and a zero-width box gives a scale of 0. For a
            // Rect of 100..300 by 200..250 and a box of 0..200 by 0..50, both scales are 1 and the
            // origin is (100, 200).
            double scaleBoundingBoxWidth = bbox[2] == bbox[0] ? 0 : width / (bbox[2] - bbox[0]);
            double scaleBoundingBoxHeight = bbox[3] == bbox[1] ? 0 : height / (bbox[3] - bbox[1]);
            double targetX = x1 - bbox[0] * scaleBoundingBoxWidth;
            double targetY = y - bbox[1] * scaleBoundingBoxHeight;
            var state = new PdfRenderingGraphicsState();

            // The state starts fresh, so the CTM holds only this box-to-Rect mapping; SearchAction
            // then multiplies in the form's own Matrix.
            state.CTM = new PdfMatrix(scaleBoundingBoxWidth, 0, 0, scaleBoundingBoxHeight, targetX, targetY);
            // Passing false marks this as a plain form draw; glyph programs pass true.
            SearchAction(normalAppearanceStream, state, false);
        }

        /// <summary>
        /// Subscribes fourteen handlers to the parser's events. Every call must be matched by
        /// BuildImage on the same parser, otherwise the parser keeps references to this instance.
        /// </summary>
        private void SortConfig(ServerAttribute activeVersion)
        {
            activeVersion.pathSet += BatchBuildAssistant;
            activeVersion.activeVersion += BuildDatabase;
            activeVersion.generatorCache += OrderEmulator;
            activeVersion.captionInitialized += ConnectDeployment;
            activeVersion.fontCount += BatchBuildTemplate;
            activeVersion.outputCount += CloseSelection;
            activeVersion.pathCount += UpdateXmlFile;
            activeVersion.userDataAvailable += FindDockingPane;
            activeVersion.lineEnabled += ViewControl;
            activeVersion.cancelSet += PrintTextFile;
            activeVersion.queryEnabled += ProcessDomain;
            activeVersion.filterInstance += SearchAction;
            activeVersion.currentFont += CleanLine;
            activeVersion.valuesPosition += FormatDisk;
        }

        /// <summary>
        /// Removes exactly the handlers that SortConfig added.
        /// </summary>
        private void BuildImage(ServerAttribute activeVersion)
        {
            activeVersion.pathSet -= BatchBuildAssistant;
            activeVersion.activeVersion -= BuildDatabase;
            activeVersion.generatorCache -= OrderEmulator;
            activeVersion.captionInitialized -= ConnectDeployment;
            activeVersion.fontCount -= BatchBuildTemplate;
            activeVersion.outputCount -= CloseSelection;
            activeVersion.pathCount -= UpdateXmlFile;
            activeVersion.userDataAvailable -= FindDockingPane;
            activeVersion.lineEnabled -= ViewControl;
            activeVersion.cancelSet -= PrintTextFile;
            activeVersion.queryEnabled -= ProcessDomain;
            activeVersion.filterInstance -= SearchAction;
            activeVersion.currentFont -= CleanLine;
            activeVersion.valuesPosition -= FormatDisk;
        }

        /// <summary>
        /// Forwards the parser's state event to the target's CheckServer. SearchAction calls it
        /// directly before drawing a form, paired with BuildDatabase afterwards.
        /// </summary>
        private void BatchBuildAssistant(PdfRenderingGraphicsState renderingState)
        {
            parentFont.CheckServer(renderingState);
        }

        /// <summary>
        /// Forwards to the target's ListMemory. It is the closing partner of BatchBuildAssistant in
        /// SearchAction and DetachDomain's form draws.
        /// </summary>
        private void BuildDatabase(PdfRenderingGraphicsState renderingState)
        {
            parentFont.ListMemory(renderingState);
        }

        private void OrderEmulator(PdfRenderingGraphicsState renderingState)
        {
            parentFont.GenerateTreeNode(renderingState);
        }

        /// <summary>
        /// Stroke handler. With no stroke colour space nothing is drawn. Pattern strokes go to the
        /// target in steps around a ClipDepth change; any other colour space is stroked directly.
        /// </summary>
        private void ConnectDeployment(ExtensibleGraphicPath activeVersion, PdfRenderingGraphicsState synchronousInvoker, bool batchTimeout)
        {
            var strokeColorSpace = synchronousInvoker.StrokeColorSpace;
            if (strokeColorSpace != null)
            {
                if (strokeColorSpace.Type == PdfColorSpaceType.Pattern && synchronousInvoker.StrokePattern != null)
                {
                    if (synchronousInvoker.StrokePattern.Shading != null)
                    {
                        // Shading pattern: CheckServer, ReduceAspect with the path, then the
                        // shading, with ClipDepth lowered by one before the closing ListMemory.
                        parentFont.CheckServer(synchronousInvoker);
                        parentFont.ReduceAspect(activeVersion, synchronousInvoker);
                        parentFont.RegisterTemplate(synchronousInvoker.StrokePattern.Shading, synchronousInvoker, false, true);
                        synchronousInvoker.ClipDepth--;
                        parentFont.ListMemory(synchronousInvoker);
                    }
                    else
                    {
                        parentFont.CheckServer(synchronousInvoker);
                        parentFont.ReduceAspect(activeVersion, synchronousInvoker);
                        // Tiling pattern: it is painted by UnregisterTextFile with previousFont,
                        // so the pattern is placed with the page-to-target matrix.
                        parentFont.UnregisterTextFile(activeVersion, synchronousInvoker, previousFont, true);
                        synchronousInvoker.ClipDepth--;
                        parentFont.ListMemory(synchronousInvoker);
                    }
                }
                else
                {
                    // A pattern colour space whose StrokePattern is null also ends up here as an
                    // ordinary stroke.
                    parentFont.PrintDeployment(activeVersion, synchronousInvoker, batchTimeout);
                }
            }
        }

        /// <summary>
        /// Fill handler, with the same structure as ConnectDeployment. It uses InsertMenuItem with
        /// the fill mode as the region step, and a pattern colour space without a pattern falls
        /// back to a plain fill.
        /// </summary>
        private void BatchBuildTemplate(ExtensibleGraphicPath activeVersion, PdfRenderingGraphicsState synchronousInvoker, PdfFillMode batchTimeout, bool activeEncoding)
        {
            var fillColorSpace = synchronousInvoker.FillColorSpace;
            if (fillColorSpace != null)
            {
                if (fillColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (synchronousInvoker.FillPattern != null)
                    {
                        if (synchronousInvoker.FillPattern.Shading != null)
                        {
                            parentFont.CheckServer(synchronousInvoker);
                            parentFont.InsertMenuItem(activeVersion, synchronousInvoker, batchTimeout, activeEncoding);
                            parentFont.RegisterTemplate(synchronousInvoker.FillPattern.Shading, synchronousInvoker, activeEncoding, false);
                            // This decrement balances the region step taken before the shading is
                            // drawn.
                            synchronousInvoker.ClipDepth = synchronousInvoker.ClipDepth - 1;
                            parentFont.ListMemory(synchronousInvoker);
                        }
                        else
                        {
                            parentFont.CheckServer(synchronousInvoker);
                            parentFont.InsertMenuItem(activeVersion, synchronousInvoker, batchTimeout, activeEncoding);
                            parentFont.UnregisterTextFile(activeVersion, synchronousInvoker, previousFont, activeEncoding);
                            synchronousInvoker.ClipDepth = synchronousInvoker.ClipDepth - 1;
                            parentFont.ListMemory(synchronousInvoker);
                        }
                    }
                    else
                    {
                        parentFont.UncheckOptions(activeVersion, synchronousInvoker, batchTimeout, activeEncoding);
                    }
                }
                else
                {
                    parentFont.UncheckOptions(activeVersion, synchronousInvoker, batchTimeout, activeEncoding);
                }
            }
        }

        /// <summary>
        /// Fill-then-stroke handler. It fills first, then strokes.
        /// </summary>
        private void CloseSelection(ExtensibleGraphicPath activeVersion, PdfRenderingGraphicsState synchronousInvoker, PdfFillMode batchTimeout, bool activeEncoding)
        {
            BatchBuildTemplate(activeVersion, synchronousInvoker, batchTimeout, activeEncoding);
            double miterLimit = synchronousInvoker.MiterLimit;
            // A zero line width sets the miter limit to 0 for this stroke only. For example, a
            // limit of 10 becomes 0 while ConnectDeployment runs and is then set back to 10.
            if (synchronousInvoker.LineWidth == 0)
            {
                synchronousInvoker.MiterLimit = 0;
            }

            ConnectDeployment(activeVersion, synchronousInvoker, activeEncoding);
            if (synchronousInvoker.LineWidth == 0)
            {
                synchronousInvoker.MiterLimit = miterLimit;
            }
        }

        /// <summary>
        /// Clip handler. CheckServer is called on the path before it goes to the target's
        /// InsertMenuItem. SearchAction and FormatDisk also use it directly, for a form's box and
        /// for text clips.
        /// </summary>
        private void UpdateXmlFile(ExtensibleGraphicPath activeVersion, PdfRenderingGraphicsState synchronousInvoker, PdfFillMode batchTimeout, bool activeEncoding)
        {
            activeVersion.CheckServer();
            parentFont.InsertMenuItem(activeVersion, synchronousInvoker, batchTimeout, activeEncoding);
        }

        /// <summary>
        /// Shading fill events go straight to RegisterTemplate with the flags true and false;
        /// pattern fills call RegisterTemplate with other flags.
        /// </summary>
        private void FindDockingPane(GraphicShading activeVersion, PdfRenderingGraphicsState synchronousInvoker)
        {
            parentFont.RegisterTemplate(activeVersion, synchronousInvoker, true, false);
        }

        private void PrintTextFile(GraphicImage activeVersion, PdfRenderingGraphicsState synchronousInvoker)
        {
            parentFont.IncreaseLine(activeVersion, synchronousInvoker);
        }

        private void ProcessDomain(GraphicImage activeVersion, PdfRenderingGraphicsState synchronousInvoker)
        {
            parentFont.SearchEditor(activeVersion, synchronousInvoker);
        }

        /// <summary>
        /// Draws a form XObject with a child parser. The CTM is the caller's CTM with the form
        /// Matrix applied, the form BBox clips the drawing, and a transparency group is opened
        /// around it when present. Glyph programs, annotation appearances, soft masks and form
        /// operators in content all come through here. A missing or short BBox draws nothing.
        /// </summary>
        private void SearchAction(PdfCosStream activeVersion, PdfRenderingGraphicsState synchronousInvoker, bool batchTimeout)
        {
            var inferiorCTM = new PdfMatrix(synchronousInvoker.CTM);
            var form = new PdfFormXObject(activeVersion);
            var localMatrix = form.Matrix;
            if (localMatrix != null)
            {
                inferiorCTM.Multiply(localMatrix, false);
            }

            // The child state is a copy of the caller's state; the caller's CTM is left as it was,
            // because the product was built in a new matrix.
            var newState = new PdfRenderingGraphicsState(synchronousInvoker);
            newState.GenerateWindow = true;
            newState.CTM = inferiorCTM;
            newState.ClearCondition = "FormXObjectGS";
            var bboxArray = activeVersion[PdfNames.BBox] as PdfCosArray;
            if (bboxArray != null)
            {
                var bbox = ComponentType.CloneCondition(bboxArray);
                // A BBox of exactly [32768 32768 -32768 -32768] makes the method return before any
                // drawing.
                if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
                {
                    return;
                }

                if (bbox.Length >= 4)
                {
                    var clip = new FunctionQueue(bbox);
                    // Without outputID, a non-Normal blend mode or a soft mask transforms the box
                    // by the combined CTM. The group branch below does the same only for Normal
                    // with no mask, so the box is transformed at most once.
                    if (synchronousInvoker.BlendMode != PdfBlendMode.Normal || synchronousInvoker.AddProject != null)
                    {
                        if (!outputID)
                        {
                            ComponentDesigner.ExitDeployment(inferiorCTM, bbox);
                        }
                    }

                    var transGroup = form.TransparencyGroup as PdfTransparencyGroup;
                    if (transGroup != null)
                    {
                        if (synchronousInvoker.BlendMode == PdfBlendMode.Normal && synchronousInvoker.AddProject == null && outputID == false)
                        {
                            ComponentDesigner.ExitDeployment(inferiorCTM, bbox);
                        }

                        // AllocateFunction opens the group with both the box and a copy
                        // transformed by previousFont; ExitPackage closes it after the content.
                        AllocateFunction(bbox, newState, transGroup);
                    }

                    // Push, clip to the box, parse, then pop. The clip therefore ends at
                    // BuildDatabase together with the form's own state changes.
                    BatchBuildAssistant(newState);
                    inferiorCTM = newState.CTM;
                    UpdateXmlFile(clip, newState, PdfFillMode.NonZeroWindingRule, false);
                    // The child parser receives the field values captured by the entry point,
                    // including the current layer target, and is listed so that CopyOptions can
                    // stop it.
                    var renderer = new ServerAttribute(newState, nextNode, syncObjectInitialized, renderingErrors, activeKeywords, addressCache, generator, containerEnabled, versionHeader);
                    renderer.IncreaseNode = idList;
                    renderer.urlID = childNames;
                    renderer.Context = new PdfFormXObject(activeVersion);
                    renderer.ClearDomain = lastHandler;
                    renderers.Add(renderer);
                    SortConfig(renderer);
                    try
                    {
                        renderer.ParseContent(activeVersion.DecodedStream, true, false);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        // Only content errors are handled here, under the same rule as the entry
                        // points. Other exceptions leave before HandleEndParsing and the cleanup
                        // and reach the entry point's catch blocks.
                        if (idList == PdfRenderingErrorHandling.IgnoreAnyErrors || idList == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }

                    // HandleEndParsing runs before the handlers are removed, so events it raises
                    // still reach this instance.
                    renderer.HandleEndParsing();
                    BuildImage(renderer);
                    renderers.Remove(renderer);
                    BuildDatabase(newState);
                    if (transGroup != null)
                    {
                        ExitPackage(synchronousInvoker, transGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Graphics-state handler. A soft mask, if present, is drawn into the target before
        /// CopyOptions is called on the target; CopyOptions on the target always runs, mask or not.
        /// </summary>
        private void ViewControl(PdfRenderingGraphicsState activeVersion)
        {
            if (activeVersion.AddProject != null)
            {
                double[] s_mask_bbox = ComponentType.CloneCondition(activeVersion.AddProject.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                PdfMatrix s_mask_local_matrix = new PdfMatrix(activeVersion.CTM);
                PdfMatrix old_CTM = activeVersion.CTM;
                // The mask's local matrix is the current CTM followed by the mask form's Matrix.
                if (activeVersion.AddProject.Mask.Matrix != null)
                {
                    s_mask_local_matrix.Multiply(activeVersion.AddProject.Mask.Matrix, false);
                }

                // Without outputID, the mask box is transformed by the local matrix and then by
                // previousFont, and the CTM is left alone. With outputID, the box is left
                // untransformed and the CTM is swapped for the local matrix.
                if (!outputID)
                {
                    ComponentDesigner.ExitDeployment(s_mask_local_matrix, s_mask_bbox);
                    ComponentDesigner.ExitDeployment(previousFont, s_mask_bbox);
                }
                else
                {
                    activeVersion.CTM = s_mask_local_matrix;
                }

                parentFont.SaveAssistant(s_mask_bbox, activeVersion);
                // The CTM is restored as soon as the target has received the mask box, before the
                // mask content is drawn.
                activeVersion.CTM = old_CTM;
                // The mask is drawn with no mask, Normal blending and full opacity, so none of
                // these settings from the masked object change the mask itself.
                var state = new PdfRenderingGraphicsState(activeVersion);
                state.AddProject = null;
                state.BlendMode = PdfBlendMode.Normal;
                state.FillAlpha = 1.0;
                state.StrokeAlpha = 1.0;
                var old_Group = activeVersion.AddProject.Mask.TransparencyGroup;
                // The mask's group is detached during the draw so SearchAction opens no group for
                // it, and then put back.
                activeVersion.AddProject.Mask.TransparencyGroup = null;
                SearchAction(activeVersion.AddProject.Mask.CosDictionary as PdfCosStream, state, false);
                activeVersion.AddProject.Mask.TransparencyGroup = old_Group;
                // ReducePackage on the target follows the mask content and closes what
                // SaveAssistant started.
                parentFont.ReducePackage(activeVersion);
            }

            parentFont.CopyOptions(activeVersion);
        }

        /// <summary>
        /// Announces a pattern cell to the target before its content is parsed.
        /// </summary>
        private void SearchGroup(GraphicPattern activeVersion, PdfRenderingGraphicsState synchronousInvoker)
        {
            parentFont.QuoteRegistry(activeVersion, synchronousInvoker);
        }

        /// <summary>
        /// Tells the target that the pattern cell is finished. It is called after the cell's parser
        /// is unhooked.
        /// </summary>
        private void SearchWindow(GraphicPattern activeVersion)
        {
            parentFont.RegisterMenu(activeVersion);
        }

        /// <summary>
        /// Pattern-setting handler. Only PatternType 1, which is also the default, is handled; any
        /// other type leaves the state unchanged. The pattern's cell is parsed into the target, and
        /// the resulting GraphicPattern becomes the stroke pattern when the flag is true and the
        /// fill pattern otherwise.
        /// </summary>
        private void CleanLine(PdfCosDictionary activeVersion, PdfRenderingGraphicsState synchronousInvoker, bool batchTimeout)
        {
            if ((int)activeVersion.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
            {
                PdfTilingPattern pattern = null;
                // PaintType defaults to 1, which gives a coloured pattern; every other value gives
                // an uncoloured one.
                int paintType = (int)activeVersion.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 1)
                {
                    pattern = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    pattern = new PdfUncoloredTilingPattern(1, 1);
                }

                pattern.PatternContainer = new PdfFormXObject(activeVersion as PdfCosStream);
                var algorithm = new GraphicPattern();
                // Steps default to 0 when XStep or YStep is missing.
                algorithm.XStep = activeVersion.GetKeyValueAsNumber(PdfNames.XStep, 0);
                algorithm.YStep = activeVersion.GetKeyValueAsNumber(PdfNames.YStep, 0);
                double[] deviceMatrix = new double[] { 1, 0, 0, 1, 0, 0 };
                var matrix = activeVersion[PdfNames.Matrix] as PdfCosArray;
                if (matrix != null)
                {
                    deviceMatrix = ComponentType.CloneCondition(matrix);
                }

                algorithm.Matrix = new PdfMatrix(deviceMatrix[0], deviceMatrix[1], deviceMatrix[2], deviceMatrix[3], deviceMatrix[4], deviceMatrix[5]);
                var newState = new PdfRenderingGraphicsState();
                // The cell state starts from the pattern Matrix alone, not from the current CTM.
                newState.CTM = new PdfMatrix(algorithm.Matrix);
                var bbox = activeVersion[PdfNames.BBox] as PdfCosArray;
                if (bbox != null)
                {
                    var alignment = ComponentType.CloneCondition(bbox);
                    if (alignment.Length >= 4)
                    {
                        algorithm.Bbox = alignment;
                        SearchGroup(algorithm, newState);
                        // The cell is parsed with the AllContent layer target whatever the page
                        // setting is. This parser is never added to renderers, so CopyOptions does
                        // not stop it.
                        var assistant = new ServerAttribute(newState, nextNode, syncObjectInitialized, renderingErrors, activeKeywords, PdfLayerRenderTarget.AllContent, generator, containerEnabled, versionHeader);
                        assistant.Context = pattern.PatternContainer;
                        assistant.ClearDomain = lastHandler;
                        assistant.IncreaseNode = idList;
                        SortConfig(assistant);
                        assistant.ParseContent((activeVersion as PdfCosStream).DecodedStream, true, true);
                        BuildImage(assistant);
                        SearchWindow(algorithm);
                    }
                }

                double[] componentList;
                PdfPatternColorSpace patternColorSpace;
                if (batchTimeout)
                {
                    componentList = synchronousInvoker.StrokeColor;
                    synchronousInvoker.StrokePattern = algorithm;
                    patternColorSpace = synchronousInvoker.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    componentList = synchronousInvoker.FillColor;
                    synchronousInvoker.FillPattern = algorithm;
                    patternColorSpace = synchronousInvoker.FillColorSpace as PdfPatternColorSpace;
                }

                // Only PaintType 2 takes its colour from the current components; other uncoloured
                // types keep no ArgbFill.
                if (paintType == 2)
                {
                    PdfColorSpace baseColorSpace = null;
                    var underlyingCS = (patternColorSpace as PdfColorSpace).CosObject as PdfCosArray;
                    if (underlyingCS != null)
                    {
                        if (underlyingCS.Length > 1 && underlyingCS[1] is PdfCosName)
                        {
                            string uc_name = (underlyingCS[1] as PdfCosName).Value;
                            // Names are compared with their leading slash. A base colour space
                            // that is not one of these three device spaces leaves ArgbFill unset.
                            switch (uc_name)
                            {
                                case "/DeviceRGB":
                                    {
                                        baseColorSpace = new PdfRgbColorSpace();
                                        break;
                                    }

                                case "/DeviceCMYK":
                                    {
                                        baseColorSpace = new PdfCmykColorSpace();
                                        break;
                                    }

                                case "/DeviceGray":
                                    {
                                        baseColorSpace = new PdfGrayColorSpace();
                                        break;
                                    }
                            }

                            if (baseColorSpace != null)
                            {
                                byte[] clrRgb = new byte[3];
                                baseColorSpace.ConvertToRgb(componentList, 0, clrRgb, 0);
                                // Alpha is always 0xFF and the three bytes are packed as R, G, B.
                                // For example, RGB (255, 128, 0) gives 0xFFFF8000.
                                algorithm.ArgbFill = unchecked((int)0xFF000000L) + (clrRgb[0] << 16) + (clrRgb[1] << 8) + clrRgb[2];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Text-show handler. Fonts that pass the first test are drawn glyph by glyph through
        /// DetachDomain. All other fonts are turned into outlines in the shared input path, which
        /// is then filled, stroked or clipped according to the text rendering mode.
        /// </summary>
        private void FormatDisk(PdfRenderingGraphicsState activeVersion)
        {
            if (activeVersion.SearchBitmap.BatchBuildAssistant.GenerateTreeNode.RebuildPane == PageInfo.outputID)
            {
                DetachDomain(activeVersion);
            }
            else
            {
                PdfMatrix Trm = null;
                // The path is reset first because the same object is reused for every text-show
                // event.
                input.ReduceAspect();
                int start_index = 0;
                for (int i = 0; i < activeVersion.GenerateProcess.Count; i++)
                {
                    // Each glyph uses the text matrix with its translation replaced by that
                    // glyph's position.
                    Trm = new PdfMatrix(activeVersion.SearchSolution);
                    Trm.TX = activeVersion.GenerateProcess[i].X;
                    Trm.TY = activeVersion.GenerateProcess[i].Y;
                    if (activeVersion.GenerateProcess[i].VectorGlyph != null)
                    {
                        for (int j = 0; j < activeVersion.GenerateProcess[i].VectorGlyph.CloneCondition.Count; j++)
                        {
                            input.UnregisterTextFile(Trm.TX, Trm.TY);
                            // start_index records how many points existed before this contour is
                            // added. It is passed with Trm to GenerateTreeNode so the call knows
                            // where this contour's points begin.
                            start_index = input.PointsCount;
                            input.CloneDirectory(activeVersion.GenerateProcess[i].VectorGlyph.CloneCondition[j]);
                            input.GenerateTreeNode(Trm, start_index);
                            input.CheckServer();
                        }
                    }
                }

                input.SearchEditor();
                // A text clip left pending from earlier ClipText shows is applied before this text
                // is painted, then cleared. A ClipText show keeps adding to it instead.
                if (activeVersion.TextRenderingMode != PdfTextRenderingMode.ClipText)
                {
                    if (activeVersion.QuoteDialog != null)
                    {
                        UpdateXmlFile(activeVersion.QuoteDialog, activeVersion, PdfFillMode.NonZeroWindingRule, false);
                        activeVersion.QuoteDialog = null;
                    }
                }

                // Modes not listed here draw nothing. The clip modes paint first and clip
                // afterwards.
                switch (activeVersion.TextRenderingMode)
                {
                    case PdfTextRenderingMode.Fill:
                        {
                            BatchBuildTemplate(input, activeVersion, PdfFillMode.NonZeroWindingRule, true);
                            break;
                        }

                    case PdfTextRenderingMode.Stroke:
                        {
                            ConnectDeployment(input, activeVersion, true);
                            break;
                        }

                    case PdfTextRenderingMode.FillThenStroke:
                        {
                            BatchBuildTemplate(input, activeVersion, PdfFillMode.NonZeroWindingRule, true);
                            ConnectDeployment(input, activeVersion, true);
                            break;
                        }

                    case PdfTextRenderingMode.FillAndClip:
                        {
                            BatchBuildTemplate(input, activeVersion, PdfFillMode.NonZeroWindingRule, true);
                            UpdateXmlFile(input, activeVersion, PdfFillMode.NonZeroWindingRule, true);
                            break;
                        }

                    case PdfTextRenderingMode.StrokeAndClip:
                        {
                            ConnectDeployment(input, activeVersion, true);
                            UpdateXmlFile(input, activeVersion, PdfFillMode.NonZeroWindingRule, true);
                            break;
                        }

                    case PdfTextRenderingMode.FillThenStrokeAndClip:
                        {
                            BatchBuildTemplate(input, activeVersion, PdfFillMode.NonZeroWindingRule, true);
                            ConnectDeployment(input, activeVersion, true);
                            UpdateXmlFile(input, activeVersion, PdfFillMode.NonZeroWindingRule, true);
                            break;
                        }

                    case PdfTextRenderingMode.ClipText:
                        {
                            if (activeVersion.QuoteDialog != null)
                            {
                                // Clip-only text is added to the pending text clip, or starts a
                                // new one as a copy of the outline, because the shared path is
                                // reset on the next show.
                                activeVersion.QuoteDialog.CloneDirectory(input);
                            }
                            else
                            {
                                activeVersion.QuoteDialog = new ExtensibleGraphicPath(input);
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Draws each glyph of a font that supplies glyph programs. Each program is wrapped in a
        /// new form stream with a square BBox, the font matrix and the font's resources, and passed
        /// to SearchAction under CTM times the glyph's Trm. The stroke colour is set to the fill
        /// colour so stroked glyph paths use the text colour.
        /// </summary>
        private void DetachDomain(PdfRenderingGraphicsState activeVersion)
        {
            PdfMatrix Trm = null;
            var p_font = activeVersion.SearchBitmap.BatchBuildAssistant.GenerateTreeNode as ComponentManager;
            if (activeVersion.FontDictionary[PdfNames.Resources] == null)
            {
                // A font without Resources gets the page's Resources, and these are copied into
                // every glyph form below.
                activeVersion.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];
            }

            var newState = new PdfRenderingGraphicsState(activeVersion);
            newState.StrokeColor = activeVersion.FillColor;
            newState.StrokeColorSpace = activeVersion.FillColorSpace;
            double[] glyph_bbox = new double[3];
            for (int i = 0; i < newState.GenerateProcess.Count; i++)
            {
                Trm = new PdfMatrix(newState.SearchSolution);
                Trm.TX = newState.GenerateProcess[i].X;
                Trm.TY = newState.GenerateProcess[i].Y;
                newState.CTM.UpdateFrom(activeVersion.CTM);
                // Each glyph's CTM is rebuilt from the state's CTM and then multiplied by that
                // glyph's Trm.
                newState.CTM.Multiply(Trm);
                PdfMatrix glyphMatrix = p_font.ConnectPane;
                PdfStream glyph_program = p_font.JoinResource(newState.GenerateProcess[i].GlyphIndex);
                if (glyph_program != null)
                {
                    bool found = newState.SearchBitmap.SearchGroup(newState.GenerateProcess[i].GlyphIndex, glyph_bbox);
                    // Only element 2 of glyph_bbox is read. When it is 0 it becomes 10, so the
                    // form BBox is [-100 -100 100 100]; a value of 0.5 gives [-5 -5 5 5].
                    if (glyph_bbox[2] == 0)
                    {
                        glyph_bbox[2] = 10;
                    }

                    glyph_program.Position = 0;
                    // The program is copied into a new byte array from position 0, so the form
                    // stream has its own buffer.
                    byte[] glyph_program_buff = new byte[glyph_program.Length];
                    int rd_count = glyph_program.Read(glyph_program_buff, 0, glyph_program_buff.Length);
                    var glyph_program_stream = new PdfCosStream();
                    glyph_program_stream.Stream = glyph_program_buff;
                    var bbox_array = new PdfCosArray();
                    bbox_array.Add(new PdfCosNumber(-glyph_bbox[2] * 10));
                    bbox_array.Add(new PdfCosNumber(-glyph_bbox[2] * 10));
                    bbox_array.Add(new PdfCosNumber(glyph_bbox[2] * 10));
                    bbox_array.Add(new PdfCosNumber(glyph_bbox[2] * 10));
                    glyph_program_stream[PdfNames.BBox] = bbox_array;
                    var matrix_array = new PdfCosArray();
                    matrix_array.Add(new PdfCosNumber(glyphMatrix.M11));
                    matrix_array.Add(new PdfCosNumber(glyphMatrix.M12));
                    matrix_array.Add(new PdfCosNumber(glyphMatrix.M21));
                    matrix_array.Add(new PdfCosNumber(glyphMatrix.M22));
                    matrix_array.Add(new PdfCosNumber(glyphMatrix.TX));
                    matrix_array.Add(new PdfCosNumber(glyphMatrix.TY));
                    glyph_program_stream[PdfNames.Matrix] = matrix_array;
                    glyph_program_stream[PdfNames.Resources] = newState.FontDictionary[PdfNames.Resources];
                    // Passing true marks the call as a glyph draw; the value is passed on to
                    // SearchAction.
                    SearchAction(glyph_program_stream, newState, true);
                }
            }
        }

        /// <summary>
        /// Opens a transparency group on the target. It passes the box as given, a copy transformed
        /// by previousFont, the state and the group; the original array is left untouched.
        /// </summary>
        private void AllocateFunction(double[] activeVersion, PdfRenderingGraphicsState synchronousInvoker, PdfTransparencyGroup batchTimeout)
        {
            double[] transformedBox = new double[activeVersion.Length];
            Array.Copy(activeVersion, transformedBox, activeVersion.Length);
            ComponentDesigner.ExitDeployment(previousFont, transformedBox);
            parentFont.SplitAction(activeVersion, transformedBox, synchronousInvoker, batchTimeout);
        }

        /// <summary>
        /// Closes the group that AllocateFunction opened. It receives the caller's state rather
        /// than the form's inner state.
        /// </summary>
        private void ExitPackage(PdfRenderingGraphicsState activeVersion, PdfTransparencyGroup synchronousInvoker)
        {
            parentFont.ResolvePartition(activeVersion, synchronousInvoker);
        }
    }
}
