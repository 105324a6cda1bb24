/*
 * Renders one PDF page, or a single annotation, by parsing content streams with ViewScope parsers
 * and forwarding each drawing event to a VectorConverter held in _queue. The public
 * RenderPageContent builds the page-to-device matrix _tile, and the private overload merges the
 * page's content streams, parses them, and then draws annotation appearances as form XObjects.
 * DrawFormXObject, SetTilingPattern and DrawGlyphProcedures open nested ViewScopes and attach the
 * same handlers, so nested forms, pattern cells and glyph procedures reach the same converter.
 * Cancel sets _printing and stops the scopes listed in _scopes; the loops and entry points test
 * that flag and return early. Settings are copied into fields at the start of each render call and
 * read by every handler, so they must be assigned before any scope is parsed.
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

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds the per-page rendering state and the event handlers shared by every ViewScope it
    /// creates; one instance serves one page, identified by the number given to the constructor.
    /// </summary>
    internal class PluginQueue
    {
        /// <summary>
        /// The errors list is kept by reference, so errors recorded later land in the caller's
        /// list. The work buffer and parsing path come from settings.InternalContext when present
        /// so they can be reused across calls; otherwise a 1048576-byte buffer and a new path are
        /// allocated here.
        /// </summary>
        internal PluginQueue(PdfPage page, int pageNumber, PdfRendererSettings settings, List<PdfRenderingError> errors)
        {
            _page = page;
            _scopes = new List<ViewScope>();
            _printing = false;
            _transparent = false;

            // _scale holds the page number as given; it is passed to each ViewScope and stamped on
            // each PdfRenderingError this class records.
            _scale = pageNumber;
            _errors = errors;

            if (settings.InternalContext.RenderListWorkbuffer != null)
            {
                _workBuffer = settings.InternalContext.RenderListWorkbuffer;
            }
            else
            {
                _workBuffer = new byte[1048576];
            }

            if (settings.InternalContext.ParsingGraphicPath != null)
            {
                _parsingPath = settings.InternalContext.ParsingGraphicPath;
                // A reused path has CopyEmulator called on it before this queue uses it; a freshly
                // built path does not.
                _parsingPath.CopyEmulator();
            }
            else
            {
                _parsingPath = new ExtensibleGraphicPath();
            }
        }

        /// <summary>
        /// Returns the constructor's pageNumber argument unchanged.
        /// </summary>
        internal int PageNumber
        {
            get
            {
                return _scale;
            }
        }

        /// <summary>
        /// Builds _tile and, unless Cancel was already called, sets _queue and runs the private
        /// overload. The renderer argument is read only in the transparent branch below, so passing
        /// null keeps the matrix built here.
        /// </summary>
        internal void RenderPageContent(PdfTileRenderer renderer, VectorConverter graphics, double xOffset, double yOffset, PdfRendererSettings settings, Dictionary<string, string> metadata)
        {
            PdfStandardRectangle cropBox = _page.CropBox;

            // Pages without a CropBox are mapped using their MediaBox.
            if (cropBox == null)
            {
                cropBox = _page.MediaBox;
            }

            // The crop box is rebuilt from a BoundingBox made from its corners, and the
            // translation below reads LLX and URY from that rebuilt rectangle.
            var tileBounds = new BoundingBox(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY);
            cropBox = new PdfStandardRectangle(tileBounds.X1, tileBounds.Y1, tileBounds.X2, tileBounds.Y2);

            _tile = new PdfMatrix();
            double scaleX = 1.0;
            double scaleY = 1.0;

            // _tile combines a translation by (-LLX, -URY), a y flip (scale 1, -1) and the page
            // rotation, in that order of calls. For a crop box (0, 0, 612, 792) the translation is
            // (0, -792).
            _tile.Translate(-cropBox.LLX, -cropBox.URY);
            _tile.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
            _tile.Multiply(PdfMatrix.RotatedMatrix(_page.Rotation), true);

            // Either of the two metadata keys switches to transparent mode: the surface bounds are
            // reset to start at (0, 0) with the same width and height, and a supplied renderer's
            // GraphicRenderer provides the matrix in place of the one just built. The private
            // overload later overwrites _transparent from the first key alone.
            if (metadata.ContainsKey(StreamSet.ExitXmlFile(1828)) || metadata.ContainsKey(StreamSet.ExitXmlFile(28584)))
            {
                _transparent = true;

                if (settings.RenderingSurface != null)
                {
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (renderer != null)
                {
                    _tile = renderer.GraphicRenderer.GetRenderingMatrix(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, _page.Rotation);
                }
            }

            // When Cancel has already run, nothing is parsed and _queue keeps its previous value.
            if (!_printing)
            {
                _queue = graphics;
                RenderPageContent(graphics, xOffset, yOffset, settings, metadata);
            }
        }

        /// <summary>
        /// Renders a single annotation outside a page pass. _tile is built from the annotation's
        /// own Rect height instead of the crop box, so the appearance is drawn relative to the
        /// annotation. Example: Rect [10 20 110 70] gives height |70 - 20| = 50 and a translation
        /// of (0, -50). A Rect with fewer than four entries leaves the height at 0, and a missing
        /// Rect renders nothing.
        /// </summary>
        internal void RenderAnnotation(PdfAnnotation annotation, VectorConverter graphics, double xOffset, double yOffset, PdfRendererSettings settings, Dictionary<string, string> metadata, int checkState)
        {
            _queue = graphics;

            var rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

            if (rect != null)
            {
                double height = 0;

                if (rect.Length > 3)
                {
                    height = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
                }

                _tile = new PdfMatrix();
                double scaleX = 1.0;
                double scaleY = 1.0;

                _tile.Translate(0, -height);
                _tile.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
                _tile.Multiply(PdfMatrix.RotatedMatrix(_page.Rotation), true);

                // The same key test as the page path, except that no renderer matrix replaces
                // _tile here.
                if (metadata.ContainsKey(StreamSet.ExitXmlFile(1828)) || metadata.ContainsKey(StreamSet.ExitXmlFile(28584)))
                {
                    _transparent = true;

                    if (settings.RenderingSurface != null)
                    {
                        settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                // checkState is forwarded as given; the page path passes -1 instead.
                CreateAnnotation(annotation, graphics, xOffset, yOffset, settings, metadata, checkState);
            }
        }

        /// <summary>
        /// Setting _printing makes every loop and entry point that tests it return, and Stop is
        /// called on each scope currently registered in _scopes, which includes the page scope and
        /// any nested form scopes still being parsed.
        /// </summary>
        internal void Cancel()
        {
            _printing = true;

            for (int i = 0; i < _scopes.Count; i++)
            {
                _scopes[i].Stop();
            }
        }

        /// <summary>
        /// Copies settings into the fields read by the handlers and nested scopes, builds the image
        /// decoder context from metadata keys, merges and parses the page content, and then draws
        /// annotation appearances with the render flags temporarily forced on.
        /// </summary>
        private void RenderPageContent(VectorConverter graphics, double xOffset, double yOffset, PdfRendererSettings settings, Dictionary<string, string> metadata)
        {
            _layerRenderTarget = settings.LayerRenderTarget;
            _metadata = settings.PublishServer;
            _propStore = settings.FontSubstitution;
            _images = settings.InsertClient;
            // Recomputed from the first key only, which replaces the value the public overload may
            // have set from either key.
            _transparent = metadata.ContainsKey(StreamSet.ExitXmlFile(1828));
            _errorHandling = settings.ErrorHandling;

            PdfStandardRectangle cropBox = _page.CropBox;

            if (cropBox == null)
            {
                cropBox = _page.MediaBox;
            }

            // Each decoder flag is true exactly when its metadata key is present; the values
            // stored under those keys are never read.
            _context = new PdfImageDecoderContext();
            _context.DecodeForRendering = metadata.ContainsKey(StreamSet.ExitXmlFile(28609));
            _context.DecodeForNextGenEngine = metadata.ContainsKey(StreamSet.ExitXmlFile(1828));
            _context.DecodeForNextGenNativeEngine = metadata.ContainsKey(StreamSet.ExitXmlFile(28642));
            _context.DecodeToBgra = metadata.ContainsKey(StreamSet.ExitXmlFile(28679));
            _context.AlignStrideTo4Bytes = metadata.ContainsKey(StreamSet.ExitXmlFile(28704));
            _context.Force32BitImages = metadata.ContainsKey(StreamSet.ExitXmlFile(28743));

            // Contents may be an array of streams or a single stream; any other value leaves
            // contents null, which skips content parsing but still lets annotations render.
            var contentArray = _page.CosDictionary[PdfNames.Contents] as PdfCosArray; //getting a content properties from dictionary page
            PdfStream contents = null; //creating a PdfStream variable

            if (contentArray != null)
            {
                // The decoded parts are copied into one new stream wrapped in "q\n" and "Q\n",
                // with a space after each part so tokens at a part boundary stay separate.
                // Example: parts "0 0 m" and "10 10 l S" become "q\n0 0 m 10 10 l S Q\n". Array
                // elements that are not PdfCosStream are skipped.
                contents = new PdfBlockStream();

                contents.WriteByte((byte)'q');
                contents.WriteByte((byte)'\n');

                for (int i = 0; i < contentArray.Length; i++)
                {
                    // Cancel is checked between parts; returning here leaves no scope created and
                    // nothing parsed.
                    if (_printing)
                    {
                        return;
                    }

                    var stream = contentArray[i] as PdfCosStream;
                    if (stream != null)
                    {
                        stream.DecodedStream.WriteTo(contents);
                        contents.WriteByte((byte)' ');
                    }
                }

                contents.WriteByte((byte)'Q');
                contents.WriteByte((byte)'\n');
                PdfPageRenderer.SelectPage(contents, cropBox);
            }
            else
            {
                // A single stream is used as its DecodedStream, and a newline byte is written to
                // it before SelectPage.
                var stream = _page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (stream != null)
                {
                    contents = stream.DecodedStream;
                    contents.WriteByte((byte)'\n');
                    PdfPageRenderer.SelectPage(contents, cropBox);
                }
            }

            if (_printing)
            {
                return;
            }

            // _simulated and _threadCount are computed once here and passed to every ViewScope
            // this pass creates, including nested ones.
            _simulated = settings.IsViewerContext || settings.RenderThreadCount > 0 || graphics is OptionsInvoker;
            _threadCount = settings.RenderThreadCount;

            // Only zero is replaced: 0 becomes 1, while 4 stays 4.
            if (_threadCount == 0)
            {
                _threadCount = 1;
            }

            try
            {
                // The page scope is created even when contents is null, because the annotation
                // loop resolves optional-content dictionaries through pageScope.ResolveDisk.
                ViewScope pageScope = new ViewScope(_images, _scale, _errors, _workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.PublishServer, _simulated, _threadCount);

                if (contents != null)
                {
                    // The merged stream was just written, so it is rewound before parsing.
                    contents.Position = 0;

                    pageScope.propStoreHeader = _propStore;
                    pageScope.ChangeStore = _context;
                    pageScope.Context = _page;

                    pageScope.DisposeDatabase = _errorHandling;
                    // Registering the scope in _scopes lets Cancel stop it mid-parse; the handlers
                    // are attached only for the duration of ParseContent and detached before the
                    // scope is removed.
                    _scopes.Add(pageScope);
                    AttachScopeEvents(pageScope);

                    pageScope.ParseContent(contents, true, true);
                    DetachScopeEvents(pageScope);
                    _scopes.Remove(pageScope);
                }

                // color, image and path record the caller's RenderText, RenderImages and
                // RenderGraphics values. Each flag is then forced to true so annotation
                // appearances draw all content, and the saved values are written back after the
                // loop or on cancellation.
                bool color = false;
                bool image = false;
                bool path = false;

                if (settings.RenderText == true)
                {
                    color = true;
                }
                else
                {
                    settings.RenderText = true;
                }

                if (settings.RenderImages == true)
                {
                    image = true;
                }
                else
                {
                    settings.RenderImages = true;
                }

                if (settings.RenderGraphics == true)
                {
                    path = true;
                }
                else
                {
                    settings.RenderGraphics = true;
                }

                // When InternalContext.Data is set, annotations are skipped; the flags forced on
                // above are restored in either case.
                if (settings.InternalContext.Data == null)
                {
                    bool render;
                    // An annotation with an OC dictionary is drawn only when ResolveDisk accepts
                    // it for the layer target. Widgets need a Visibility other than Unknown plus
                    // RenderFormFields; other annotations need RenderAnnotations and must be
                    // neither Hidden nor Invisible. Passing -1 makes check widgets use their own
                    // Checked state.
                    for (int i = 0; i < _page.Annotations.Count; i++)
                    {
                        if (_printing)
                        {
                            // Cancelling inside the annotation loop still restores the caller's
                            // three render flags before returning.
                            settings.RenderText = color;
                            settings.RenderImages = image;
                            settings.RenderGraphics = path;
                            return;
                        }

                        render = true;

                        var oc = _page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (oc != null)
                        {
                            render = pageScope.ResolveDisk(oc, settings.LayerRenderTarget);
                        }

                        if (render)
                        {
                            if (_page.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                // Every annotation of type Widget is cast to PdfFieldWidget to
                                // read Visibility.
                                if (((PdfFieldWidget)_page.Annotations[i]).Visibility != PdfFieldWidgetVisibility.Unknown)
                                {
                                    if (settings.RenderFormFields)
                                    {
                                        RenderAnnotationAppearance(_page.Annotations[i], -1);
                                    }
                                }
                            }
                            else if (settings.RenderAnnotations && !_page.Annotations[i].Hidden && !_page.Annotations[i].Invisible)
                            {
                                RenderAnnotationAppearance(_page.Annotations[i], -1);
                            }
                        }
                    }
                }

                settings.RenderText = color;
                settings.RenderImages = image;
                settings.RenderGraphics = path;

                // Runs after the page content and the annotations; the cancellation returns above
                // skip it.
                graphics.InsertXmlFile();
            }
            catch (PdfInvalidPageContentException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.Skip || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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

                var error = new PdfRenderingError(_scale, PdfRenderingErrorType.GenericError, ex.Message);
                _errors.Add(error);
            }
        }

        /// <summary>
        /// Annotation-only counterpart of the private page pass: it sets the same fields and
        /// decoder context, then renders one appearance using the caller's checkState and applies
        /// the same error policy. When cancelled it returns after the fields are set.
        /// </summary>
        internal void CreateAnnotation(PdfAnnotation annotation, VectorConverter graphics, double xOffset, double yOffset, PdfRendererSettings settings, Dictionary<string, string> metadata, int checkState)
        {
            _layerRenderTarget = settings.LayerRenderTarget;
            _metadata = settings.PublishServer;
            _propStore = settings.FontSubstitution;
            _images = settings.InsertClient;

            _transparent = metadata.ContainsKey(StreamSet.ExitXmlFile(1828));
            _errorHandling = settings.ErrorHandling;

            _context = new PdfImageDecoderContext();
            _context.DecodeForRendering = metadata.ContainsKey(StreamSet.ExitXmlFile(28609));
            _context.DecodeForNextGenEngine = metadata.ContainsKey(StreamSet.ExitXmlFile(1828));
            _context.DecodeForNextGenNativeEngine = metadata.ContainsKey(StreamSet.ExitXmlFile(28642));
            _context.DecodeToBgra = metadata.ContainsKey(StreamSet.ExitXmlFile(28679));
            _context.AlignStrideTo4Bytes = metadata.ContainsKey(StreamSet.ExitXmlFile(28704));
            _context.Force32BitImages = metadata.ContainsKey(StreamSet.ExitXmlFile(28743));

            if (_printing)
            {
                return;
            }

            _simulated = settings.IsViewerContext || settings.RenderThreadCount > 0 || graphics is OptionsInvoker;

            _threadCount = settings.RenderThreadCount;

            if (_threadCount == 0)
            {
                _threadCount = 1;
            }

            try
            {
                new ViewScope(_images, _scale, _errors, _workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.PublishServer, _simulated, _threadCount);

                // A checkState other than -1 selects the check-widget state directly (1 checked,
                // anything else unchecked) and places the appearance at the origin rather than at
                // the Rect corner.
                RenderAnnotationAppearance(annotation, checkState);

                graphics.InsertXmlFile();
            }
            catch (PdfInvalidPageContentException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.Skip || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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

                var error = new PdfRenderingError(_scale, PdfRenderingErrorType.GenericError, ex.Message);
                _errors.Add(error);
            }
        }

        /// <summary>
        /// Chooses an appearance stream and draws it as a form XObject whose BBox is scaled onto
        /// the annotation Rect. Check widgets take the checked or unchecked normal appearance;
        /// other annotations take NormalAppearance and, when it is missing and the visual rectangle
        /// has positive width and height, get one generated by CreateAppearance(true).
        /// </summary>
        private void RenderAnnotationAppearance(PdfAnnotation annotation, int checkState)
        {
            PdfCosStream normalAppearance = null;

            var checkWidget = annotation as PdfCheckWidget;
            if (checkWidget != null)
            {
                // With checkState -1 the widget's Checked property decides; otherwise only 1
                // selects the checked appearance. Example: 0 gives the unchecked appearance, and 1
                // gives the checked one.
                var formXObject = (checkState == -1 ? checkWidget.Checked : checkState == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
                if (formXObject != null)
                {
                    normalAppearance = formXObject.CosDictionary as PdfCosStream;
                }
            }
            else
            {
                normalAppearance = annotation.NormalAppearance != null ? annotation.NormalAppearance.CosDictionary as PdfCosStream : null;
            }

            // Check widgets never get a generated appearance, so a check widget without the chosen
            // state's appearance draws nothing.
            if (normalAppearance == null && checkWidget == null)
            {
                if (annotation.VisualRectangle != null)
                {
                    PdfVisualRectangle rect = annotation.VisualRectangle;

                    if (rect.Width > 0)
                    {
                        if (rect.Height > 0)
                        {
                            annotation.CreateAppearance(true);

                            if (annotation.NormalAppearance != null)
                            {
                                normalAppearance = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                            }
                        }
                    }
                }
            }

            if (normalAppearance != null)
            {
                var rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

                if (rect != null)
                {
                    double a1, a2, b1, b2;
                    // After normalising, a1 <= b1 and a2 <= b2, so width and height are never
                    // negative.
                    NormalizeRectangle(rect, out a1, out a2, out b1, out b2);
                    double width = b1 - a1;
                    double height = b2 - a2;

                    var bBox = normalAppearance[PdfNames.BBox] as PdfCosArray;

                    // Rendering is skipped when the appearance has no BBox, or when the Rect width
                    // or height is 0 or at least 65535.
                    if (bBox != null && width != 0 && height != 0 && width < 65535 && height < 65535)
                    {
                        double[] elements = new double[4];
                        NormalizeRectangle(bBox, out elements[0], out elements[1], out elements[2], out elements[3]);

                        var matrix = normalAppearance[PdfNames.Matrix] as PdfCosArray;

                        // The BBox copy in elements is passed to PluginFactory.ReduceSelection
                        // together with the appearance's Matrix, or an identity PdfMatrix when
                        // there is none, before the scale is computed from it.
                        PluginFactory.ReduceSelection(matrix != null ? PluginFactory.ShowEditor(matrix) : new PdfMatrix(), elements);

                        // The scale maps the BBox extent onto the Rect extent, and a degenerate
                        // BBox side gives a scale of 0. Example: Rect [100 200 300 250] has width
                        // 200 and height 50; BBox [0 0 100 25] gives scaleX 2 and scaleY 2.
                        double scaleX = elements[2] == elements[0] ? 0 : width / (elements[2] - elements[0]);
                        double scaleY = elements[3] == elements[1] ? 0 : height / (elements[3] - elements[1]);

                        double translateX = -(elements[0] * scaleX);
                        double translateY = -(elements[1] * scaleY);

                        // Only the page path passes -1, and there the box is also moved to the
                        // Rect's lower-left corner. Continuing the example, the translation
                        // becomes (100, 200), so the CTM is (2, 0, 0, 2, 100, 200); with any other
                        // checkState it stays (0, 0).
                        if (checkState == -1)
                        {
                            translateX = a1 - (elements[0] * scaleX);
                            translateY = a2 - (elements[1] * scaleY);
                        }

                        // A fresh graphics state is used, so state left over from the page content
                        // does not affect the appearance.
                        var rs = new PdfRenderingGraphicsState();
                        rs.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, translateX, translateY);

                        DrawFormXObject(normalAppearance, rs, false);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the first four numbers of the array and swaps within each pair so the first pair
        /// is the lower-left corner. Example: [300 250 100 200] gives a = 100, b = 200, c = 300, d
        /// = 250. The array must hold at least four numbers.
        /// </summary>
        private void NormalizeRectangle(PdfCosArray array, out double a, out double b, out double c, out double d)
        {
            a = array.GetElementAsNumber(0);
            b = array.GetElementAsNumber(1);
            c = array.GetElementAsNumber(2);
            d = array.GetElementAsNumber(3);

            if (c < a)
            {
                var l = c;
                c = a;
                a = l;
            }

            if (d < b)
            {
                var l = d;
                d = b;
                b = l;
            }
        }

        /// <summary>
        /// Subscribes the fourteen handlers of this class to a scope's events. Every scope, nested
        /// or not, gets the same set, so form XObjects, patterns and text found at any depth reach
        /// _queue, and a nested form re-enters DrawFormXObject.
        /// </summary>
        private void AttachScopeEvents(ViewScope renderer)
        {
            renderer.variableEnabled += new GroupToken(SaveGraphicsState);
            renderer.dataList += new AspectInvoker(RestoreGraphicsState);
            renderer.outputPosition += new MemoryEditor(UpdateGraphicsState);
            renderer.namesID += new DeviceSettings(StrokePath);
            renderer.captionInstance += new ProjectDictionary(FillPath);
            renderer.rootCategory += new ReferenceType(FillAndStrokePath);
            renderer.queryHandle += new ComponentManager(ClipPath);
            renderer.containerHandle += new ConfigResolver(PaintShading);
            renderer.valuesLength += new OutlineOptions(ApplySoftMask);
            renderer.dataEnabled += new ServerManager(DrawImage);
            renderer.idCount += new ServerManager(DrawImageMask);
            renderer.pathPosition += new DatabaseStack(DrawFormXObject);
            renderer.optionsHandle += new XmlFileOptions(SetTilingPattern);
            renderer.previousFont += new StreamManager(DrawText);
        }

        /// <summary>
        /// Removal works with newly built delegates because delegates with the same target and
        /// method compare equal. This list must mirror AttachScopeEvents exactly, or handlers stay
        /// subscribed.
        /// </summary>
        private void DetachScopeEvents(ViewScope renderer)
        {
            renderer.variableEnabled -= new GroupToken(SaveGraphicsState);
            renderer.dataList -= new AspectInvoker(RestoreGraphicsState);
            renderer.outputPosition -= new MemoryEditor(UpdateGraphicsState);
            renderer.namesID -= new DeviceSettings(StrokePath);
            renderer.captionInstance -= new ProjectDictionary(FillPath);
            renderer.rootCategory -= new ReferenceType(FillAndStrokePath);
            renderer.queryHandle -= new ComponentManager(ClipPath);
            renderer.containerHandle -= new ConfigResolver(PaintShading);
            renderer.valuesLength -= new OutlineOptions(ApplySoftMask);
            renderer.dataEnabled -= new ServerManager(DrawImage);
            renderer.idCount -= new ServerManager(DrawImageMask);
            renderer.pathPosition -= new DatabaseStack(DrawFormXObject);
            renderer.optionsHandle -= new XmlFileOptions(SetTilingPattern);
            renderer.previousFont -= new StreamManager(DrawText);
        }

        /// <summary>
        /// Save and restore calls on _queue must pair; the pattern, form and soft-mask code below
        /// rely on each FindDevice being matched by a TestActivator.
        /// </summary>
        private void SaveGraphicsState(PdfRenderingGraphicsState rs)
        {
            _queue.FindDevice(rs);
        }

        private void RestoreGraphicsState(PdfRenderingGraphicsState rs)
        {
            _queue.TestActivator(rs);
        }

        private void UpdateGraphicsState(PdfRenderingGraphicsState rs)
        {
            _queue.ToggleContext(rs);
        }

        /// <summary>
        /// Nothing is drawn without a stroke color space. A pattern with a shading is drawn by
        /// saving, passing the path to SelectMenu, painting the shading, lowering ClipDepth by one
        /// and restoring. A pattern without one uses ToggleDomain with _tile, and everything else,
        /// including a Pattern space whose StrokePattern is null, is stroked directly through
        /// SelectPage.
        /// </summary>
        private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState rs, bool stroke)
        {
            if (rs.StrokeColorSpace != null)
            {
                if (rs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && rs.StrokePattern != null)
                {
                    if (rs.StrokePattern.Shading != null)
                    {
                        _queue.FindDevice(rs);
                        _queue.SelectMenu(path, rs);
                        _queue.CopyEmulator(rs.StrokePattern.Shading, rs, false, true);
                        rs.ClipDepth--;
                        _queue.TestActivator(rs);
                    }
                    else
                    {
                        _queue.FindDevice(rs);
                        _queue.SelectMenu(path, rs);
                        _queue.ToggleDomain(path, rs, _tile, true);
                        rs.ClipDepth--;
                        _queue.TestActivator(rs);
                    }
                }
                else
                {
                    _queue.SelectPage(path, rs, stroke);
                }
            }
        }

        /// <summary>
        /// Mirrors StrokePath for filling, with Find taking the place of SelectMenu and QuoteMenu
        /// doing a plain fill; fillRule and drawText are passed through unchanged.
        /// </summary>
        private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState rs, PdfFillMode fillRule, bool drawText)
        {
            if (rs.FillColorSpace != null)
            {
                if (rs.FillColorSpace.Type == PdfColorSpaceType.Pattern && rs.FillPattern != null)
                {
                    if (rs.FillPattern.Shading != null)
                    {
                        _queue.FindDevice(rs);
                        _queue.Find(path, rs, fillRule, drawText);
                        _queue.CopyEmulator(rs.FillPattern.Shading, rs, drawText, false);
                        rs.ClipDepth = rs.ClipDepth - 1;
                        _queue.TestActivator(rs);
                    }
                    else
                    {
                        _queue.FindDevice(rs);
                        _queue.Find(path, rs, fillRule, drawText);
                        _queue.ToggleDomain(path, rs, _tile, drawText);
                        rs.ClipDepth = rs.ClipDepth - 1;
                        _queue.TestActivator(rs);
                    }
                }
                else
                {
                    _queue.QuoteMenu(path, rs, fillRule, drawText);
                }
            }
        }

        /// <summary>
        /// Fills first and strokes second, so the stroke is drawn over the fill. For a zero line
        /// width the miter limit is set to 0 only for the stroke and then restored, leaving rs as
        /// it was when the call returns.
        /// </summary>
        private void FillAndStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState rs, PdfFillMode fillRule, bool drawText)
        {
            FillPath(path, rs, fillRule, drawText);

            double miterLimit = rs.MiterLimit;
            if (rs.LineWidth == 0)
            {
                rs.MiterLimit = 0;
            }

            StrokePath(path, rs, drawText);

            if (rs.LineWidth == 0)
            {
                rs.MiterLimit = miterLimit;
            }
        }

        /// <summary>
        /// Serves content clipping, the form BBox clip in DrawFormXObject and the clip text modes
        /// in DrawText; FindDevice is called on the path before it reaches _queue.Find.
        /// </summary>
        private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState rs, PdfFillMode fillRule, bool drawText)
        {
            path.FindDevice();
            _queue.Find(path, rs, fillRule, drawText);
        }

        private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState rs)
        {
            _queue.CopyEmulator(shading, rs, true, false);
        }

        private void DrawImage(GraphicImage image, PdfRenderingGraphicsState rs)
        {
            _queue.PrintAssistant(image, rs);
        }

        private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState rs)
        {
            _queue.RegisterFile(image, rs);
        }

        /// <summary>
        /// Draws a form as a nested scope. The CTM is combined with the form Matrix into a new
        /// PdfMatrix, so rs.CTM itself stays unchanged. The copied state gets ProcessDevice and
        /// FormatOptions set, the BBox becomes a clip between a save and its restore, and a
        /// transparency group, when present, wraps the whole sequence.
        /// </summary>
        private void DrawFormXObject(PdfCosStream formXObject, PdfRenderingGraphicsState rs, bool showText)
        {
            var matrix = new PdfMatrix(rs.CTM);
            var formXobj = new PdfFormXObject(formXObject);

            var formXObjMatrix = formXobj.Matrix;

            if (formXObjMatrix != null)
            {
                matrix.Multiply(formXObjMatrix, false);
            }

            var rsf = new PdfRenderingGraphicsState(rs);
            rsf.ProcessDevice = true;
            rsf.CTM = matrix;
            rsf.FormatOptions = StreamSet.ExitXmlFile(28776);

            var bBoxArray = formXObject[PdfNames.BBox] as PdfCosArray;
            if (bBoxArray != null)
            {
                var ed = FileResolver.ExitXmlFile(bBoxArray);

                // A BBox of exactly (32768, 32768, -32768, -32768) makes the form draw nothing.
                if (ed[0] == 32768d && ed[1] == 32768d && ed[2] == -32768d && ed[3] == -32768d)
                {
                    return;
                }

                if (ed.Length >= 4)
                {
                    // The clip path is built from ed before ed is handed to ReduceSelection below.
                    ExtensibleGraphicPath path = new ToolboxLayout(ed);

                    // This branch and the one for transparency groups below cannot both run: here
                    // the blend mode is not Normal or a soft mask is present, and below it is
                    // Normal with no mask. ed is therefore passed to ReduceSelection at most once,
                    // and never in transparent mode.
                    if (rs.BlendMode != PdfBlendMode.Normal || rs.ProcessMethod != null)
                    {
                        if (!_transparent)
                        {
                            PluginFactory.ReduceSelection(matrix, ed);
                        }
                    }

                    var transparencyGroup = formXobj.TransparencyGroup as PdfTransparencyGroup;
                    if (transparencyGroup != null)
                    {
                        // For a transparency group with a normal blend and no soft mask the BBox
                        // is transformed here, so BeginTransparencyGroup receives page-space bounds.
                        if (rs.BlendMode == PdfBlendMode.Normal && rs.ProcessMethod == null && !_transparent)
                        {
                            PluginFactory.ReduceSelection(matrix, ed);
                        }

                        // The group begins with the copied state rsf, but EndTransparencyGroup
                        // later receives the caller's rs.
                        BeginTransparencyGroup(ed, rsf, transparencyGroup);
                    }

                    // The save comes before the BBox clip so that the RestoreGraphicsState after
                    // parsing removes the clip; matrix is re-read from rsf.CTM after the save.
                    SaveGraphicsState(rsf);
                    matrix = rsf.CTM;

                    ClipPath(path, rsf, PdfFillMode.Winding, false);

                    // The nested scope starts from rsf and shares the work buffer, _parsingPath
                    // and the settings fields of this pass.
                    ViewScope formScope = new ViewScope(rsf, _images, _scale, _errors, _workBuffer, _parsingPath, _layerRenderTarget, _metadata, _simulated, _threadCount);

                    formScope.DisposeDatabase = _errorHandling;
                    formScope.propStoreHeader = _propStore;
                    formScope.Context = new PdfFormXObject(formXObject);
                    formScope.ChangeStore = _context;

                    _scopes.Add(formScope);
                    AttachScopeEvents(formScope);

                    // Only invalid page content is handled here, using the same Skip and
                    // ThrowExceptionForAnyErrors rule as the page pass; other exceptions propagate
                    // to the handlers of the render call that started the parse.
                    try
                    {
                        formScope.ParseContent(formXObject.DecodedStream, true, false);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        if (_errorHandling == PdfRenderingErrorHandling.Skip || _errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }

                    // The teardown order matters: finish parsing, detach handlers, unregister from
                    // _scopes, restore the state saved before the clip, and only then end the
                    // transparency group.
                    formScope.HandleEndParsing();
                    DetachScopeEvents(formScope);
                    _scopes.Remove(formScope);
                    RestoreGraphicsState(rsf);

                    if (transparencyGroup != null)
                    {
                        EndTransparencyGroup(rs, transparencyGroup);
                    }
                }
            }
        }

        /// <summary>
        /// With a soft mask, the mask BBox is mapped to device space (by the mask layer matrix and
        /// then _tile) outside transparent mode, or the CTM is temporarily set to the layer matrix
        /// in transparent mode. FreeClient then receives the area, and the mask form is drawn with
        /// a neutral copy of the state before SortPartition. NavigateStub is called whether or not
        /// there is a mask.
        /// </summary>
        private void ApplySoftMask(PdfRenderingGraphicsState rs)
        {
            if (rs.ProcessMethod != null)
            {
                double[] area = FileResolver.ExitXmlFile(rs.ProcessMethod.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                var layerMatrix = new PdfMatrix(rs.CTM);
                var maskCTM = rs.CTM;

                if (rs.ProcessMethod.Mask.Matrix != null)
                {
                    layerMatrix.Multiply(rs.ProcessMethod.Mask.Matrix, false);
                }

                if (!_transparent)
                {
                    PluginFactory.ReduceSelection(layerMatrix, area);
                    PluginFactory.ReduceSelection(_tile, area);
                }
                else
                {
                    rs.CTM = layerMatrix;
                }

                _queue.FreeClient(area, rs);

                // The CTM is put back here in both modes, so the mask form is drawn with the
                // caller's CTM.
                rs.CTM = maskCTM;

                // The mask is drawn without a soft mask, with Normal blending and full alpha, so
                // drawing it does not reach this method's mask branch again.
                PdfRenderingGraphicsState maskRs = new PdfRenderingGraphicsState(rs);
                maskRs.ProcessMethod = null;
                maskRs.BlendMode = PdfBlendMode.Normal;
                maskRs.FillAlpha = 1d;
                maskRs.StrokeAlpha = 1d;

                var maskedGroup = rs.ProcessMethod.Mask.TransparencyGroup;
                // The mask's TransparencyGroup is set to null for the duration of the
                // DrawFormXObject call and put back afterwards.
                rs.ProcessMethod.Mask.TransparencyGroup = null;
                DrawFormXObject(rs.ProcessMethod.Mask.CosDictionary as PdfCosStream, maskRs, false);

                rs.ProcessMethod.Mask.TransparencyGroup = maskedGroup;

                _queue.SortPartition(rs);
            }
            _queue.NavigateStub(rs);
        }

        /// <summary>
        /// BeginPattern and EndPattern bracket the drawing of a tiling-pattern cell on _queue and
        /// must be called in pairs.
        /// </summary>
        private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState rs)
        {
            _queue.ReduceAspect(pattern, rs);
        }

        private void EndPattern(GraphicPattern pattern)
        {
            _queue.JoinSelection(pattern);
        }

        /// <summary>
        /// Only tiling patterns are handled: a PatternType missing or equal to 1 counts as tiling.
        /// The cell is drawn into _queue between BeginPattern and EndPattern, and the resulting
        /// GraphicPattern becomes the stroke or fill pattern of rs. XStep and YStep default to 0
        /// and Matrix to identity.
        /// </summary>
        private void SetTilingPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState rs, bool stroke)
        {
            if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) != 1) //not a tiling pattern?
            {
                return;
            }

            PdfTilingPattern tilingPattern = null;
            int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

            // A PaintType of 1 gives a colored pattern, and any other value an uncolored one; only
            // 2 triggers the color conversion at the end.
            if (paintType == 1)
            {
                tilingPattern = new PdfColoredTilingPattern(1, 1);
            }
            else
            {
                tilingPattern = new PdfUncoloredTilingPattern(1, 1);
            }

            tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

            GraphicPattern pat = new GraphicPattern();

            pat.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
            pat.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);
            double[] matrix = new double[] { 1, 0, 0, 1, 0, 0 };

            var matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                matrix = FileResolver.ExitXmlFile(matrixArray);
            }

            // The Matrix array needs at least six numbers, and urs starts from this pattern
            // matrix.
            pat.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

            PdfRenderingGraphicsState urs = new PdfRenderingGraphicsState();
            urs.CTM = new PdfMatrix(pat.Matrix);

            var bBoxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;
            PdfPatternColorSpace cs;
            double[] colorComponents;
            if (bBoxArray != null)
            {
                var bBox = FileResolver.ExitXmlFile(bBoxArray);

                // When the BBox is missing or holds fewer than four numbers, no cell is drawn, but
                // the pattern is still assigned to rs below.
                if (bBox.Length >= 4)
                {
                    pat.Bbox = bBox;
                    BeginPattern(pat, urs);

                    // The cell is parsed with PdfLayerRenderTarget.AllContent rather than the
                    // layer target of the pass, and the scope is not registered in _scopes.
                    ViewScope formScope = new ViewScope(urs, _images, _scale, _errors, _workBuffer, _parsingPath, PdfLayerRenderTarget.AllContent, _metadata, _simulated, _threadCount);
                    formScope.Context = tilingPattern.PatternContainer;
                    formScope.ChangeStore = _context;

                    formScope.DisposeDatabase = _errorHandling;
                    AttachScopeEvents(formScope);

                    formScope.ParseContent(((PdfCosStream)patternDictionary).DecodedStream, true, true);
                    DetachScopeEvents(formScope);

                    EndPattern(pat);
                }
            }

            if (stroke)
            {
                colorComponents = rs.StrokeColor;
                rs.StrokePattern = pat;
                cs = rs.StrokeColorSpace as PdfPatternColorSpace;
            }
            else
            {
                colorComponents = rs.FillColor;
                rs.FillPattern = pat;
                cs = rs.FillColorSpace as PdfPatternColorSpace;
            }

            // For uncolored patterns, the second entry of the pattern color-space array names the
            // base space; each of three names maps to an RGB, CMYK or gray color space, and the
            // current color is converted to an opaque ARGB fill. Example: RGB bytes (255, 128, 0)
            // give 0xFF000000 + 0xFF0000 + 0x8000 + 0 = 0xFFFF8000.
            if (paintType == 2)
            {
                PdfColorSpace colorSpace = null;

                var csArray = cs.CosObject as PdfCosArray;

                if (csArray != null)
                {
                    if (csArray.Length > 1 && csArray[1] is PdfCosName)
                    {
                        string name = ((PdfCosName)csArray[1]).Value;

                        if (name == StreamSet.ExitXmlFile(811))
                        {
                            colorSpace = new PdfRgbColorSpace();
                        }
                        else if (name == StreamSet.ExitXmlFile(832))
                        {
                            colorSpace = new PdfCmykColorSpace();
                        }
                        else if (name == StreamSet.ExitXmlFile(855))
                        {
                            colorSpace = new PdfGrayColorSpace();
                        }

                        if (colorSpace != null)
                        {
                            byte[] rgb = new byte[3];
                            colorSpace.ConvertToRgb(colorComponents, 0, rgb, 0);
                            pat.ArgbFill = unchecked((int)0xff000000) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unless the font engine's ConnectAssistant equals ToolboxAttribute.colorSet, glyph
        /// outlines are gathered into _parsingPath and painted according to TextRenderingMode;
        /// otherwise the glyphs are drawn as procedures.
        /// </summary>
        private void DrawText(PdfRenderingGraphicsState rs)
        {
            if (rs.DetachRegistry.PublishServer.ToggleContext.ConnectAssistant != ToolboxAttribute.colorSet)
            {
                PdfMatrix point = null;

                _parsingPath.SelectMenu();
                int pos = 0;
                // Each glyph is positioned by copying TestToolbar and setting its translation to
                // the glyph's X and Y. For every piece of a vector glyph, pos records the point
                // count before the piece is appended, and ToggleContext then receives the glyph
                // matrix together with that index.
                for (int i = 0; i < rs.ConnectForm.Count; i++)
                {
                    point = new PdfMatrix(rs.TestToolbar);
                    point.TX = rs.ConnectForm[i].X;
                    point.TY = rs.ConnectForm[i].Y;

                    if (rs.ConnectForm[i].VectorGlyph != null)
                    {
                        int j = 0;
                        while (j < rs.ConnectForm[i].VectorGlyph.ExitXmlFile.Count)
                        {
                            _parsingPath.ToggleDomain(point.TX, point.TY);
                            pos = _parsingPath.PointsCount;
                            _parsingPath.GenerateMenuItem(rs.ConnectForm[i].VectorGlyph.ExitXmlFile[j]);
                            _parsingPath.ToggleContext(point, pos);
                            _parsingPath.FindDevice();
                            j++;
                        }
                    }
                }
                _parsingPath.RegisterFile();

                // A clip path collected from earlier Clip-mode text is applied before the next
                // text drawn in any other mode, then cleared.
                if (rs.TextRenderingMode != PdfTextRenderingMode.Clip)
                {
                    if (rs.RemoveConfig != null)
                    {
                        ClipPath(rs.RemoveConfig, rs, PdfFillMode.Winding, false);
                        rs.RemoveConfig = null; //reset rendering mode path
                    }
                }

                switch (rs.TextRenderingMode)
                {
                    case PdfTextRenderingMode.Fill:
                        FillPath(_parsingPath, rs, PdfFillMode.Winding, true);
                        break;

                    case PdfTextRenderingMode.Stroke:
                        StrokePath(_parsingPath, rs, true);
                        break;

                    case PdfTextRenderingMode.FillAndStroke:
                        FillPath(_parsingPath, rs, PdfFillMode.Winding, true);
                        StrokePath(_parsingPath, rs, true);
                        break;

                    case PdfTextRenderingMode.FillAndClip:
                        FillPath(_parsingPath, rs, PdfFillMode.Winding, true);
                        ClipPath(_parsingPath, rs, PdfFillMode.Winding, true);
                        break;

                    case PdfTextRenderingMode.StrokeAndClip:
                        StrokePath(_parsingPath, rs, true);
                        ClipPath(_parsingPath, rs, PdfFillMode.Winding, true);
                        break;

                    case PdfTextRenderingMode.FillStrokeAndClip:
                        FillPath(_parsingPath, rs, PdfFillMode.Winding, true);
                        StrokePath(_parsingPath, rs, true);
                        ClipPath(_parsingPath, rs, PdfFillMode.Winding, true);
                        break;

                    // Clip-mode text draws nothing; its outlines are appended to rs.RemoveConfig,
                    // or copied into a new path when none is pending, so consecutive clip runs
                    // combine into one clip.
                    case PdfTextRenderingMode.Clip:
                        {
                            if (rs.RemoveConfig != null)
                            {
                                rs.RemoveConfig.GenerateMenuItem(_parsingPath);
                            }
                            else
                            {
                                rs.RemoveConfig = new ExtensibleGraphicPath((GraphicPath)_parsingPath);
                            }
                            break;
                        }
                    // Modes not listed above draw nothing and return.
                    default:
                        return;
                }
            }
            else
            {
                DrawGlyphProcedures(rs);
            }
        }

        /// <summary>
        /// Each glyph procedure is drawn as a form XObject built on the fly. A copy of the state
        /// strokes with the fill color, the CTM is the text CTM combined with the glyph position,
        /// the form Matrix comes from the engine's UnregisterSolution, and the Resources come from
        /// the font dictionary.
        /// </summary>
        private void DrawGlyphProcedures(PdfRenderingGraphicsState rs)
        {
            PdfMatrix point = null;
            FileContext vectorEngine = rs.DetachRegistry.PublishServer.ToggleContext as FileContext;

            // When the font dictionary has no Resources, the page's Resources are written into it,
            // and the change stays on the font dictionary for later text.
            if (rs.FontDictionary[PdfNames.Resources] == null)
            {
                rs.FontDictionary[PdfNames.Resources] = _page.CosDictionary[PdfNames.Resources];
            }

            var rsIsr = new PdfRenderingGraphicsState(rs);
            rsIsr.StrokeColor = rs.FillColor;
            rsIsr.StrokeColorSpace = rs.FillColorSpace;

            double[] lineProperties = new double[3];
            for (int i = 0; i < rsIsr.ConnectForm.Count; i++)
            {
                point = new PdfMatrix(rsIsr.TestToolbar);
                point.TX = rsIsr.ConnectForm[i].X;
                point.TY = rsIsr.ConnectForm[i].Y;

                // The CTM is reset from rs.CTM for each glyph so glyph offsets do not accumulate.
                rsIsr.CTM.UpdateFrom(rs.CTM);
                rsIsr.CTM.Multiply(point);
                PdfMatrix deviceMatrix = vectorEngine.UnregisterSolution;
                var formXObject = vectorEngine.InsertBuilder(rsIsr.ConnectForm[i].GlyphIndex);

                if (formXObject != null)
                {
                    rsIsr.DetachRegistry.DisableAspect(rsIsr.ConnectForm[i].GlyphIndex, lineProperties);
                    // The BBox is a square of half-size 10 times lineProperties[2], with 0
                    // replaced by 10. Example: 0 becomes 10, giving [-100 -100 100 100]; 25 gives
                    // [-250 -250 250 250].
                    if (lineProperties[2] == 0)
                    {
                        lineProperties[2] = 10;
                    }

                    // The procedure stream is rewound before its full length is read into data.
                    formXObject.Position = 0;

                    byte[] data = new byte[formXObject.Length];
                    formXObject.Read(data, 0, data.Length);

                    PdfCosStream stream = new PdfCosStream();
                    stream.Stream = data;

                    PdfCosArray bBox = new PdfCosArray();
                    bBox.Add(new PdfCosNumber(-lineProperties[2] * 10));
                    bBox.Add(new PdfCosNumber(-lineProperties[2] * 10));
                    bBox.Add(new PdfCosNumber(lineProperties[2] * 10));
                    bBox.Add(new PdfCosNumber(lineProperties[2] * 10));
                    stream[PdfNames.BBox] = bBox;

                    PdfCosArray matrix = new PdfCosArray();
                    matrix.Add(new PdfCosNumber(deviceMatrix.M11));
                    matrix.Add(new PdfCosNumber(deviceMatrix.M12));
                    matrix.Add(new PdfCosNumber(deviceMatrix.M21));
                    matrix.Add(new PdfCosNumber(deviceMatrix.M22));
                    matrix.Add(new PdfCosNumber(deviceMatrix.TX));
                    matrix.Add(new PdfCosNumber(deviceMatrix.TY));
                    stream[PdfNames.Matrix] = matrix;

                    stream[PdfNames.Resources] = rsIsr.FontDictionary[PdfNames.Resources];
                    DrawFormXObject(stream, rsIsr, true);
                }
            }
        }

        /// <summary>
        /// Copies the BBox, maps the copy through _tile, and passes both the original and the
        /// mapped bounds to ProcessView; the caller's array is not modified.
        /// </summary>
        private void BeginTransparencyGroup(double[] masked, PdfRenderingGraphicsState rs, PdfTransparencyGroup group)
        {
            double[] area = new double[masked.Length];
            Array.Copy(masked, area, masked.Length);

            PluginFactory.ReduceSelection(_tile, area);

            _queue.ProcessView(masked, area, rs, group);
        }

        /// <summary>
        /// Closes the group that BeginTransparencyGroup opened; DrawFormXObject calls the two in
        /// pairs.
        /// </summary>
        private void EndTransparencyGroup(PdfRenderingGraphicsState rs, PdfTransparencyGroup group)
        {
            _queue.AddClient(rs, group);
        }

        /// <summary>
        /// Converter that receives every drawing call; it is set by each entry point before any
        /// scope is parsed.
        /// </summary>
        private VectorConverter _queue;
        private PdfPage _page;
        private int _scale;
        private bool _simulated;
        private int _threadCount;
        /// <summary>
        /// Stop flag set by Cancel and checked throughout rendering.
        /// </summary>
        private bool _printing;
        private PdfLayerRenderTarget _layerRenderTarget;
        /// <summary>
        /// Holds settings.PublishServer, which is passed to each nested ViewScope.
        /// </summary>
        private PdfCosDictionary _metadata;
        private PdfImageDecoderContext _context;
        private List<PdfRenderingError> _errors;
        private PdfRenderingErrorHandling _errorHandling;
        /// <summary>
        /// Page-to-device matrix built by the entry points and used for tiling-pattern drawing,
        /// soft-mask bounds and group bounds.
        /// </summary>
        private PdfMatrix _tile;
        /// <summary>
        /// Shared path object that nested scopes receive and that DrawText rebuilds for each text
        /// run.
        /// </summary>
        private ExtensibleGraphicPath _parsingPath;
        private PdfFontSubstitution _propStore;
        private Dictionary<long, object> _images;
        /// <summary>
        /// Transparent mode, which skips the device-space mapping of form, group and mask bounds.
        /// </summary>
        private bool _transparent;
        /// <summary>
        /// Scopes currently parsing, so that Cancel can stop them.
        /// </summary>
        private List<ViewScope> _scopes;
        private byte[] _workBuffer;
    }
}
