/*
 * Draws one PDF page, or one annotation from it, onto an OutlineProvider device by running
 * content-stream parsers and forwarding their events to device calls. PublishCommand and the
 * public RemoveServer are the entry points. Each builds _initialMatrix from a page or annotation
 * rectangle, stores the device, and hands off to RenderPage or ViewIcon, which copy rendering
 * settings into fields that nested parsers reuse. FreeConfig wires each parser to this class's
 * handlers before ParseContent, and ReplaceGroup unwires it afterward. Forms, tiling patterns,
 * soft masks and glyph procedures recurse through ReplaceDisk with fresh parsers, and CloneBuilder
 * sets _isDisposing so the rendering paths return early.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Forms;            
using MivaFen.Imaging;       
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace SeldaZo
{
    /// <summary>
    /// An instance is bound to one page and its index. The fields that an entry point sets stay in
    /// place for the handlers the parser calls back, so overlapping entry calls would share
    /// _renderDevice, _initialMatrix and the copied settings.
    /// </summary>
    internal class DeploymentEditor
    {
        #region Constructors

        /// <summary>
        /// renderingErrors is the caller's list: this class appends GenericError entries to it and
        /// hands it to every parser it creates. The 1 MiB buffer is allocated once here and lent to
        /// each of those parsers.
        /// </summary>
        internal DeploymentEditor(PdfPage page, int pageIndex, List<PdfRenderingError> renderingErrors)
        {
            _page = page;
            _parsers = new List<TreeNodeConverter>();
            _isDisposing = false;
            _hasInlineUserSpaceUnitSet = false;
            _pageIndex = pageIndex;
            _renderingErrors = renderingErrors;
            _buffer = new byte[1048576];
            _cachedPathBuilder = new ExtensibleGraphicPath();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the page index given to the constructor, which is also stamped on every recorded
        /// error and passed to each parser.
        /// </summary>
        internal int ReduceControl
        {
            get
            {
                return _pageIndex;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Entry point for a whole page; x and y are not read here. The crop box is used when
        /// present, otherwise the media box.
        /// </summary>
        internal void PublishCommand(PdfTileRenderer extensibleRenderingSurface, OutlineProvider device, double x, double y, PdfRendererSettings renderSettings, Dictionary<string, string> options)
        {
            PdfStandardRectangle mediaBox = _page.CropBox;
            if (mediaBox == null)
                mediaBox = _page.MediaBox;
            // Copies the box into a new rectangle through a BoundingBox with the same corners, so
            // the matrix work below never touches the page's own box object.
            BoundingBox pageBox = new BoundingBox(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
            mediaBox = new PdfStandardRectangle(pageBox.X1, pageBox.Y1, pageBox.X2, pageBox.Y2);

            _initialMatrix = new PdfMatrix();

            // Both factors stay at 1, so the scale step below is only a vertical flip, with y
            // multiplied by -1.
            double sx = 1.0, sy = 1.0;

            // The matrix combines a shift that puts the box's left and top edges at zero, the
            // vertical flip and the page rotation; for a box of 0 0 612 792 the shift is 0
            // horizontally and -792 vertically.
            _initialMatrix.Translate(-mediaBox.LLX, -mediaBox.URY);
            _initialMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, -sy), true);
            _initialMatrix.Multiply(PdfMatrix.RotatedMatrix(_page.Rotation), true);

            // Either of two option keys sets _hasInlineUserSpaceUnitSet, but RenderPage later
            // recomputes that flag from the first key alone. In this mode the base surface bounds
            // move to the origin with width and height kept, and a tile renderer, when given,
            // supplies the whole matrix through GetRenderingMatrix in place of the one built
            // above.
            if (options.ContainsKey(VectorAttribute.SearchPackage(3650)) || options.ContainsKey(VectorAttribute.SearchPackage(30406)))
            {
                _hasInlineUserSpaceUnitSet = true;

                if (renderSettings.RenderingSurface != null)
                    renderSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, renderSettings.RenderingSurface.BaseSurface.Bounds.Width, renderSettings.RenderingSurface.BaseSurface.Bounds.Height);
             
                if (extensibleRenderingSurface != null)
                    _initialMatrix = extensibleRenderingSurface.GraphicRenderer.GetRenderingMatrix(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, _page.Rotation);
            }


            // After CloneBuilder has run, the matrix is still rebuilt, but nothing is drawn and
            // the device is not stored.
            if (_isDisposing == false)
            {
                // Every parser handler forwards to _renderDevice, so it has to be set before
                // RenderPage starts parsing.
                _renderDevice = device;

                this.RenderPage(device, renderSettings, options);
            }
        }

        /// <summary>
        /// Entry point for one annotation drawn on its own. The matrix comes from the annotation's
        /// Rect, read in order as left, bottom, right and top, with the same shift, flip and
        /// rotation as PublishCommand, but no tile renderer matrix is consulted. When Rect is
        /// missing or not an array, nothing is drawn, although the device is still stored.
        /// checkState passes through to choose a check widget's appearance.
        /// </summary>
        internal void RemoveServer(PdfAnnotation annotation, OutlineProvider device, double x, double y, PdfRendererSettings renderSettings, Dictionary<string, string> options, int checkState)
        {
            _renderDevice = device;

            PdfCosArray annotationRectangle = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

            if (annotationRectangle != null)
            {
                PdfStandardRectangle cropBox = new PdfStandardRectangle(annotationRectangle.GetElementAsNumber(0), annotationRectangle.GetElementAsNumber(1), annotationRectangle.GetElementAsNumber(2), annotationRectangle.GetElementAsNumber(3));

                _initialMatrix = new PdfMatrix();

                double sx = 1.0, sy = 1.0;

                _initialMatrix.Translate(-cropBox.LLX, -cropBox.URY);
                _initialMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, -sy), true);
                _initialMatrix.Multiply(PdfMatrix.RotatedMatrix(_page.Rotation), true);

                // The same two option keys as in PublishCommand; here they change only the flag
                // and the surface bounds.
                if (options.ContainsKey(VectorAttribute.SearchPackage(3650)) || options.ContainsKey(VectorAttribute.SearchPackage(30406)))
                {
                    _hasInlineUserSpaceUnitSet = true;

                    if (renderSettings.RenderingSurface != null)
                        renderSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, renderSettings.RenderingSurface.BaseSurface.Bounds.Width, renderSettings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                this.ViewIcon(annotation, device, x, y, renderSettings, options, checkState);
            }
        }
        /// <summary>
        /// Stops rendering. It sets _isDisposing, which the page and annotation paths poll, and
        /// calls Stop on every parser currently listed in _parsers. Tiling-pattern parsers are
        /// never added to that list, so Stop does not reach them. Only this method sets the flag to
        /// true and nothing resets it, so the instance stays stopped.
        /// </summary>
        internal void CloneBuilder()
        {
            _isDisposing = true;

            for (int i = 0; i < _parsers.Count; i++)
                _parsers[i].Stop();
        }

        /// <summary>
        /// Parses the page content and then draws the annotations. Settings are copied into fields
        /// first because the handlers that ReplaceDisk, CheckDevice and TestStream use receive no
        /// settings of their own and build nested parsers from these fields.
        /// </summary>
        void RenderPage(OutlineProvider visualTarget, PdfRendererSettings renderSettings, Dictionary<string, string> options)
        {
            _layerRenderTarget = renderSettings.LayerRenderTarget;
            _layerConfiguration = renderSettings.ReplaceGroup;
            _fontSubstitution = renderSettings.FontSubstitution;
            _objectCache = renderSettings.FreeConfig;
            // Overwrites the value that PublishCommand set from either of two keys; from here on
            // only the first key counts.
            _hasInlineUserSpaceUnitSet = options.ContainsKey(VectorAttribute.SearchPackage(3650));
            _errorHandling = renderSettings.ErrorHandling;

            var mediaBox = _page.CropBox;
            if (mediaBox == null)
                mediaBox = _page.MediaBox;

            // A new decoder context is made on each call, with its flags read from option keys,
            // and this parser and every nested one share it.
            _imageDecoderContext = new PdfImageDecoderContext();
            _imageDecoderContext.DecodeForRendering = options.ContainsKey(VectorAttribute.SearchPackage(30431));
            _imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(VectorAttribute.SearchPackage(3650));
            _imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(VectorAttribute.SearchPackage(30464));
            _imageDecoderContext.DecodeToBgra = options.ContainsKey(VectorAttribute.SearchPackage(30501));
            _imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(VectorAttribute.SearchPackage(30526));
            _imageDecoderContext.Force32BitImages = options.ContainsKey(VectorAttribute.SearchPackage(30565));


            // Contents may be an array of streams or a single stream. Any other value leaves
            // contentsStream null, so no content is parsed, but annotations are still drawn.
            PdfCosArray contents = _page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream contentsStream = null;

            if (contents != null)
            {

                // The array's decoded streams are copied into one new stream, with a fixed byte
                // and a newline before them and another fixed byte and a newline after them. A
                // space byte follows each part so the end of one part stays apart from the start
                // of the next; array entries that are not streams are skipped.
                contentsStream = new PdfBlockStream();

                contentsStream.WriteByte(0x71);
                contentsStream.WriteByte(0x0A);

                for (int i = 0; i < contents.Length; i++)
                {
                    // Checked for each stream, so a stop request during a long concatenation
                    // returns before parsing begins.
                    if (_isDisposing)
                        return;

                    PdfCosStream sc = contents[i] as PdfCosStream;

                    if (sc != null)
                    {
                        sc.DecodedStream.WriteTo(contentsStream);
                        contentsStream.WriteByte(0x20);
                    }
                }

                contentsStream.WriteByte(0x51);
                contentsStream.WriteByte(0x0A);

                PdfPageRenderer.DisableDevice(contentsStream, mediaBox);
            }
            else
            {
                // A single stream is used directly: a newline byte is written into its decoded
                // stream, and Position is reset to 0 before parsing below.
                PdfCosStream cs = _page.CosDictionary[PdfNames.Contents] as PdfCosStream;

                if (cs != null)
                {
                    contentsStream = cs.DecodedStream;

                    contentsStream.WriteByte(0x0A);

                    PdfPageRenderer.DisableDevice(contentsStream, mediaBox);
                }
            }


            if (_isDisposing)
                return;

            // Concurrent mode is on for a viewer context, any positive thread count or a
            // ProjectSet device. A thread count of 0 is passed to parsers as 1, so with no threads
            // requested, no viewer and another device type, the parser gets false and 1.
            _isConcurrentRendering = renderSettings.IsViewerContext || renderSettings.RenderThreadCount > 0 || visualTarget is ProjectSet;
            _renderThreadCount = renderSettings.RenderThreadCount;

            if (_renderThreadCount == 0)
                _renderThreadCount = 1;

            try
            {
                // The parser is created even when there is no content, because the annotation loop
                // below uses its BatchBuildDialog for optional-content checks.
                var parser = new TreeNodeConverter(_objectCache, _pageIndex, _renderingErrors, _buffer, renderSettings.LayerRenderTarget, renderSettings.ReplaceGroup, _isConcurrentRendering, _renderThreadCount);

                if (contentsStream != null)
                {
                    contentsStream.Position = 0;

                    parser.session = _fontSubstitution;
                    parser.ConnectView = _imageDecoderContext;
                    parser.Context = _page;
                    parser.SelectToolbar = _errorHandling;

                    // Listing the parser lets CloneBuilder stop it mid-parse. The handlers are
                    // wired just before ParseContent and removed right after, so the parser no
                    // longer calls back into this editor.
                    _parsers.Add(parser);
                    FreeConfig(parser);
                    parser.ParseContent(contentsStream, true, true);
                    ReplaceGroup(parser);

                    _parsers.Remove(parser);
                }


                // Text, image and graphics drawing are forced on while annotations are drawn. The
                // finally block restores the caller's values, including when an annotation throws
                // or the stop flag causes a return.
                bool oRenderText = renderSettings.RenderText;
                bool oRenderImages = renderSettings.RenderImages;
                bool oRenderGraphics = renderSettings.RenderGraphics;

                renderSettings.RenderText = true;
                renderSettings.RenderImages = true;

                renderSettings.RenderGraphics = true;

                try
                {
                // Annotations are drawn only when renderSettings.Data is null.
                if (renderSettings.Data == null)
                {
                    bool renderAnnotation;
                    for (int i = 0; i < _page.Annotations.Count; i++)
                    {
                        if (_isDisposing == true)
                            return;

                        renderAnnotation = true;

                        // An annotation with an OC dictionary is drawn only when BatchBuildDialog
                        // accepts it for the layer target; an annotation without one passes this
                        // check.
                        PdfCosDictionary oc = _page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (oc != null)
                        {
                            renderAnnotation = parser.BatchBuildDialog(oc, renderSettings.LayerRenderTarget);
                        }

                        if (renderAnnotation)
                        {
                            // Widgets are filtered by their print visibility and the form-field
                            // switch; every other type is filtered by the annotation switch and
                            // its Hidden and Invisible flags.
                            if (_page.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                if ((_page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.NoPrint)
                                    continue;

                                if (renderSettings.RenderFormFields == false)
                                    continue;
                            }
                            else
                            {
                                if (renderSettings.RenderAnnotations == false || _page.Annotations[i].Hidden || _page.Annotations[i].Invisible)
                                    continue;
                            }

                            // -1 makes a check widget use its current checked state. This path
                            // reuses the page's _initialMatrix and does not build one from the
                            // annotation.
                            this.RemoveServer(_page.Annotations[i], -1);
                        }
                    }
                }
                }
                finally
                {
                    renderSettings.RenderText = oRenderText;
                    renderSettings.RenderImages = oRenderImages;

                    renderSettings.RenderGraphics = oRenderGraphics;
                }

                // Reached only when parsing and the annotation loop finish; an early return on the
                // stop flag skips it.
                visualTarget.IncreaseConfig();
            }
            catch (PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown under IgnoreErrors and
                // ThrowExceptionForAnyErrors. Under any other mode it is dropped, and no error is
                // recorded.
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.IgnoreErrors || renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                // Invalid data is rethrown only under ThrowExceptionForAnyErrors; otherwise it is
                // dropped without being recorded.
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception ex)
            {
                // Any other exception is rethrown under ThrowExceptionForAnyErrors. Otherwise its
                // message is recorded as a GenericError for this page and the method returns
                // normally.
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                _renderingErrors.Add(error);
            }
        }

        /// <summary>
        /// Draws one annotation after the public RemoveServer has set the matrix. It copies the
        /// same settings and decoder flags as RenderPage, then calls the private RemoveServer and
        /// IncreaseConfig on the device, and applies the same exception rules as RenderPage. x and
        /// y are not read.
        /// </summary>
        internal void ViewIcon(PdfAnnotation annotation, OutlineProvider device, double x, double y, PdfRendererSettings renderSettings, Dictionary<string, string> options, int checkState)
        {
            _layerRenderTarget = renderSettings.LayerRenderTarget;
            _layerConfiguration = renderSettings.ReplaceGroup;
            _fontSubstitution = renderSettings.FontSubstitution;
            _objectCache = renderSettings.FreeConfig;
            _hasInlineUserSpaceUnitSet = options.ContainsKey(VectorAttribute.SearchPackage(3650));
            _errorHandling = renderSettings.ErrorHandling;


            _imageDecoderContext = new PdfImageDecoderContext();
            _imageDecoderContext.DecodeForRendering = options.ContainsKey(VectorAttribute.SearchPackage(30431));
            _imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(VectorAttribute.SearchPackage(3650));
            _imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(VectorAttribute.SearchPackage(30464));
            _imageDecoderContext.DecodeToBgra = options.ContainsKey(VectorAttribute.SearchPackage(30501));
            _imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(VectorAttribute.SearchPackage(30526));
            _imageDecoderContext.Force32BitImages = options.ContainsKey(VectorAttribute.SearchPackage(30565));



            if (_isDisposing == true)
                return;

            _isConcurrentRendering = renderSettings.IsViewerContext || renderSettings.RenderThreadCount > 0 || device is ProjectSet;
            _renderThreadCount = renderSettings.RenderThreadCount;

            if (_renderThreadCount == 0)
                _renderThreadCount = 1;

            try
            {
                new TreeNodeConverter(_objectCache, this._pageIndex, _renderingErrors, _buffer, renderSettings.LayerRenderTarget, renderSettings.ReplaceGroup, _isConcurrentRendering, _renderThreadCount);

                this.RemoveServer(annotation, checkState);
                device.IncreaseConfig();
            }
            catch (PdfInvalidPageContentException)
            {
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.IgnoreErrors || renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception ex)
            {
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                _renderingErrors.Add(error);
            }
        }


        /// <summary>
        /// Finds the annotation's appearance stream and draws it as a form fitted into the
        /// annotation's Rect. For a check widget, checkState picks the appearance: -1 follows the
        /// widget's Checked value, 1 takes the checked appearance and any other value the unchecked
        /// one. Other annotations use their normal appearance.
        /// </summary>
        void RemoveServer(PdfAnnotation annotation, int checkState)
        {
            PdfCosStream contentsStream = null;

            PdfCheckWidget cb = annotation as PdfCheckWidget;
            if (cb != null)
            {
                PdfAnnotationAppearance ap = null;
                switch (checkState)
                {
                    case -1: ap = cb.Checked ? cb.CheckedStateNormalAppearance : cb.UncheckedStateNormalAppearance; break;
                    case 1: ap = cb.CheckedStateNormalAppearance; break;
                    default: ap = cb.UncheckedStateNormalAppearance; break;
                }

                if (ap != null)
                    contentsStream = ap.CosDictionary as PdfCosStream;
            }
            else if (annotation.NormalAppearance != null)
                contentsStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;

            // An annotation other than a check widget that has no appearance gets one from
            // CreateAppearance, but only when its visual rectangle has positive width and height.
            // A check widget is never given a generated appearance and draws nothing if the chosen
            // state has none.
            if (contentsStream == null && cb == null)
            {
                PdfVisualRectangle annotRect = annotation.VisualRectangle;

                if (annotRect != null)
                {
                    if (annotRect.Width > 0 && annotRect.Height > 0)
                    {
                        annotation.CreateAppearance(true);
                        if (annotation.NormalAppearance != null)
                            contentsStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                    }
                }
            }

            if (contentsStream != null)
            {
                PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

                if (rect != null)
                {
                    double x1, y1, x2, y2;

                    x1 = rect.GetElementAsNumber(0);
                    y1 = rect.GetElementAsNumber(1);
                    x2 = rect.GetElementAsNumber(2);
                    y2 = rect.GetElementAsNumber(3);

                    // Rect corners may come in either order, and swapping makes x1, y1 the
                    // lower-left corner; for example, Rect 150 220 100 200 becomes 100 200 150
                    // 220.
                    if (x2 < x1)
                    {
                        var tv9 = x2;
                        x2 = x1;
                        x1 = tv9;
                    }

                    if (y2 < y1)
                    {
                        var tv10 = y2;
                        y2 = y1;
                        y1 = tv10;
                    }

                    double rectWidth = x2 - x1;
                    double rectHeight = y2 - y1;

                    PdfCosArray bbox = ((PdfCosDictionary)contentsStream)[PdfNames.BBox] as PdfCosArray;

                    // Drawing needs a BBox, a nonzero Rect size and both sides under 65535;
                    // otherwise the annotation is left out.
                    if (bbox != null && (rectWidth != 0 && rectHeight != 0) && rectWidth < 65535 && rectHeight < 65535)
                    {
                        var bBoxElements = new double[4] { bbox.GetElementAsNumber(0), bbox.GetElementAsNumber(1), bbox.GetElementAsNumber(2), bbox.GetElementAsNumber(3) };

                        // BBox corners are put in order the same way as Rect.
                        if (bBoxElements[2] < bBoxElements[0])
                        {
                            var tv = bBoxElements[2];
                            bBoxElements[2] = bBoxElements[0];
                            bBoxElements[0] = tv;
                        }

                        if (bBoxElements[3] < bBoxElements[1])
                        {
                            var tv2 = bBoxElements[3];
                            bBoxElements[3] = bBoxElements[1];
                            bBoxElements[1] = tv2;
                        }

                        var matrix = ((PdfCosDictionary)contentsStream)[PdfNames.Matrix] as PdfCosArray;

                        // OpenPackage receives the form's Matrix, or the identity when it is
                        // absent, together with the bbox array, and the scale below reads that
                        // same array afterward.
                        RegistryQueue.OpenPackage(matrix != null ? RegistryQueue.OrderActivity(matrix) : new PdfMatrix(), bBoxElements);

                        // The CTM maps the box onto Rect: the scale is Rect size over box size, or
                        // 0 when the box is flat, and the shift lines up the box's lower-left
                        // corner with Rect's. For Rect 100 200 150 220 and box 0 0 25 10, the
                        // scales are 2 and 2 and the shift is 100 and 200, so box corner 25,10
                        // lands at 150,220.
                        double uplaneX = bBoxElements[2] == bBoxElements[0] ? 0 : rectWidth / (bBoxElements[2] - bBoxElements[0]);
                        double uplaneY = bBoxElements[3] == bBoxElements[1] ? 0 : rectHeight / (bBoxElements[3] - bBoxElements[1]);
                        double transX = x1 - bBoxElements[0] * uplaneX;
                        double transY = y1 - bBoxElements[1] * uplaneY;

                        var renderingState = new PdfRenderingGraphicsState();
                        renderingState.CTM = new PdfMatrix(uplaneX, 0, 0, uplaneY, transX, transY);

                        // A fresh graphics state carries only this CTM, and ReplaceDisk then
                        // combines it with the Matrix read through PdfFormXObject.
                        this.ReplaceDisk(contentsStream, renderingState, false);

                    }
                }
            }
        }

        #region Method Call
        /// <summary>
        /// Subscribes this editor's fourteen handlers to the parser's events, so each drawing event
        /// reaches _renderDevice. ReplaceGroup has to remove exactly the same set, so the two lists
        /// must change together.
        /// </summary>
        private void FreeConfig(TreeNodeConverter parser)
        {
            parser.uriList += new ToolbarDictionary(this.DeleteDirectory);
            parser.syncObjectAvailable += new EditorSite(this.DetachOutline);
            parser.logList += new ContextEditor(this.DeleteClient);
            parser.parentMessage += new ConfigCollection(this.DeleteNode);
            parser.currentLine += new MemoryConverter(this.HideDomain);
            parser.windowLength += new PartitionProvider(this.PublishComponent);
            parser.windowSet += new SolutionDictionary(UncheckStore);
            parser.reasonDisposed += new GroupSet(this.SortAddin);
            parser.currentWrapper += new CommandInvoker(this.DisposeImage);
            parser.childHandler += new ImageSerializer(this.TestStore);
            parser.variableList += new ImageSerializer(this.TestConnection);
            parser.lockSet += new ActionService(this.ReplaceDisk);
            parser.currentOutput += new DriveLayout(this.CheckDevice);
            parser.firstTimer += new NetworkDesigner(this.TestStream);
        }

        /// <summary>
        /// Removal with new delegate instances works because C# delegate equality compares target
        /// object and method. A handler left subscribed would keep the parser holding a reference
        /// to this editor.
        /// </summary>
        private void ReplaceGroup(TreeNodeConverter parser)
        {
            parser.uriList -= new ToolbarDictionary(this.DeleteDirectory);
            parser.syncObjectAvailable -= new EditorSite(this.DetachOutline);
            parser.logList -= new ContextEditor(this.DeleteClient);
            parser.parentMessage -= new ConfigCollection(this.DeleteNode);
            parser.currentLine -= new MemoryConverter(this.HideDomain);
            parser.windowLength -= new PartitionProvider(this.PublishComponent);
            parser.windowSet -= new SolutionDictionary(this.UncheckStore);
            parser.reasonDisposed -= new GroupSet(this.SortAddin);
            parser.currentWrapper -= new CommandInvoker(this.DisposeImage);
            parser.childHandler -= new ImageSerializer(this.TestStore);
            parser.variableList -= new ImageSerializer(this.TestConnection);
            parser.lockSet -= new ActionService(this.ReplaceDisk);
            parser.currentOutput -= new DriveLayout(this.CheckDevice);
            parser.firstTimer -= new NetworkDesigner(this.TestStream);
        }

        /// <summary>
        /// DeleteDirectory and DetachOutline pass the state to the device's PublishCommand and
        /// RemoveServer. ReplaceDisk calls them directly around a form's drawing, and the pattern
        /// branches below make the same pair of device calls.
        /// </summary>
        private void DeleteDirectory(PdfRenderingGraphicsState state)
        {
            _renderDevice.PublishCommand(state);
        }

        private void DetachOutline(PdfRenderingGraphicsState state)
        {
            _renderDevice.RemoveServer(state);
        }

        private void DeleteClient(PdfRenderingGraphicsState state)
        {
            _renderDevice.CloneBuilder(state);
        }

        /// <summary>
        /// Strokes a path; with no stroke color space nothing is drawn. With a pattern color space
        /// and a pattern set, the drawing sits inside a PublishCommand/RemoveServer pair: the path
        /// goes to the device's ReplaceGroup, then the pattern's shading or its tile through
        /// PublishComponent with _initialMatrix, and ClipDepth is lowered by one before the closing
        /// call. A pattern color space without a pattern falls through to a plain ReduceTreeNode
        /// stroke.
        /// </summary>
        private void DeleteNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool override_stroke)
        {
            if (state.StrokeColorSpace == null)
                return;

            if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                if (state.StrokePattern != null)
                {
                    if (state.StrokePattern.Shading != null)
                    {
                        _renderDevice.PublishCommand(state);
                        _renderDevice.ReplaceGroup(path, state);
                        _renderDevice.DeleteDirectory(state.StrokePattern.Shading, state, false, true);
                        state.ClipDepth -= 1;
                        _renderDevice.RemoveServer(state);
                    }
                    else
                    {
                        _renderDevice.PublishCommand(state);
                        _renderDevice.ReplaceGroup(path, state);
                        // The tile branch passes true as the last argument whatever
                        // override_stroke is.
                        _renderDevice.PublishComponent(path, state, _initialMatrix, true);
                        state.ClipDepth -= 1;
                        _renderDevice.RemoveServer(state);
                    }
                    return;
                }
            }

            _renderDevice.ReduceTreeNode(path, state, override_stroke);
        }

        /// <summary>
        /// Fill counterpart of DeleteNode. It uses the fill color space and pattern and the
        /// device's FreeConfig with the fill mode, and it passes override_fill on to the shading
        /// and tile calls. Without a pattern, the path goes to the device's ViewIcon.
        /// </summary>
        private void HideDomain(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode mode, bool override_fill)
        {
            if (state.FillColorSpace == null)
                return;

            if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                if (state.FillPattern != null)
                {
                    if (state.FillPattern.Shading != null)
                    {
                        _renderDevice.PublishCommand(state);
                        _renderDevice.FreeConfig(path, state, mode, override_fill);
                        _renderDevice.DeleteDirectory(state.FillPattern.Shading, state, override_fill, false);
                        state.ClipDepth -= 1;
                        _renderDevice.RemoveServer(state);
                    }
                    else
                    {
                        _renderDevice.PublishCommand(state);
                        _renderDevice.FreeConfig(path, state, mode, override_fill);
                        _renderDevice.PublishComponent(path, state, _initialMatrix, override_fill);
                        state.ClipDepth -= 1;
                        _renderDevice.RemoveServer(state);
                    }

                    return;
                }
            }

            _renderDevice.ViewIcon(path, state, mode, override_fill);
        }

        /// <summary>
        /// Fills and then strokes the same path. With LineWidth 0 the miter limit is set to 0 for
        /// the stroke and put back afterward, so MiterLimit 10 strokes with 0 and reads 10 again on
        /// return. override_fill is also passed as the stroke override.
        /// </summary>
        private void PublishComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode mode, bool override_fill)
        {
            this.HideDomain(path, state, mode, override_fill);

            double miterLimit = state.MiterLimit;

            if (state.LineWidth == 0)
                state.MiterLimit = 0;

            this.DeleteNode(path, state, override_fill);

            if (state.LineWidth == 0)
                state.MiterLimit = miterLimit;
        }

        /// <summary>
        /// Clips to the path: FreeConnection is called on the path before it goes to the device,
        /// the same call TestStream makes after each glyph part.
        /// </summary>
        private void UncheckStore(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode mode, bool override_clip)
        {
            path.FreeConnection();
            _renderDevice.FreeConfig(path, state, mode, override_clip);
        }

        /// <summary>
        /// Passes true and false for the two flags, whereas the fill branch of HideDomain passes
        /// override_fill and false.
        /// </summary>
        private void SortAddin(GraphicShading shading, PdfRenderingGraphicsState state)
        {
            _renderDevice.DeleteDirectory(shading, state, true, false);
        }

        /// <summary>
        /// Images arrive on two separate parser events, childHandler and variableList, and reach
        /// the device through DetachOutline and DeleteClient respectively.
        /// </summary>
        private void TestStore(GraphicImage graphicsImage, PdfRenderingGraphicsState state)
        {
            _renderDevice.DetachOutline(graphicsImage, state);
        }

        private void TestConnection(GraphicImage graphicsImage, PdfRenderingGraphicsState state)
        {
            _renderDevice.DeleteClient(graphicsImage, state);
        }

        /// <summary>
        /// Draws a form stream, a path shared by appearance streams, glyph procedures and soft
        /// masks. It combines the CTM with the form's Matrix into a copy, clips to the form's BBox
        /// and renders the content with a child parser on a copied state, between DeleteDirectory
        /// and DetachOutline. When BBox is missing or has fewer than four numbers, nothing is
        /// drawn.
        /// </summary>
        private void ReplaceDisk(PdfCosStream formStream, PdfRenderingGraphicsState state, bool override_image_mask)
        {
            PdfMatrix mtrx;

            mtrx = new PdfMatrix(state.CTM);

            PdfFormXObject formXObject = new PdfFormXObject(formStream);

            PdfMatrix mtrxForm = formXObject.Matrix;
            if (mtrxForm != null)
                mtrx.Multiply(mtrxForm, false);

            var new_state = new PdfRenderingGraphicsState(state);
            new_state.ExtractSolution = true;
            new_state.CTM = mtrx;
            new_state.IncreaseTextFile = VectorAttribute.SearchPackage(30598);

            PdfCosArray ar = ((PdfCosDictionary)formStream)[PdfNames.BBox] as PdfCosArray;
            if (ar != null)
            {
                double[] bbox = ToolbarHelper.SearchPackage(ar);

                // A BBox of exactly 32768 32768 -32768 -32768 returns before any device call.
                if (bbox.Length >= 4 && bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
                    return;

                if (bbox.Length >= 4)
                {
                    ExtensibleGraphicPath path = new ContextScope(bbox);

                    // With a non-Normal blend mode or a soft mask, OpenPackage receives mtrx and
                    // the bbox array, unless _hasInlineUserSpaceUnitSet is on.
                    if (state.BlendMode != PdfBlendMode.Normal || state.ChangeAddin != null)
                    {
                        if (!_hasInlineUserSpaceUnitSet)
                            RegistryQueue.OpenPackage(mtrx, bbox);
                    }

                    // A transparency group is announced to the device through HideMenu before
                    // drawing and closed through ReducePane after the parse, the latter with the
                    // original state and not new_state.
                    PdfTransparencyGroup tg = formXObject.TransparencyGroup as PdfTransparencyGroup;

                    if (tg != null)
                    {
                        // A transparency group with a Normal blend mode still needs its bounds
                        // mapped, and this mapping is skipped when the earlier one ran, so the bbox
                        // is transformed exactly once.
                        if (state.BlendMode == PdfBlendMode.Normal && state.ChangeAddin == null && !_hasInlineUserSpaceUnitSet)
                            RegistryQueue.OpenPackage(mtrx, bbox);

                        HideMenu(bbox, new_state, tg);
                    }

                    // The order is fixed: first the device call from DeleteDirectory, then the
                    // BBox clip through UncheckStore on new_state, then the content, then
                    // DetachOutline, so the BBox clip sits between the two outer calls.
                    DeleteDirectory(new_state);

                    mtrx = new_state.CTM;

                    UncheckStore(path, new_state, PdfFillMode.NonZero, false);

                    // The child parser inherits the stored settings and decoder context, but its
                    // Context is a new PdfFormXObject for this stream and not the page.
                    var parser = new TreeNodeConverter(new_state, _objectCache, this._pageIndex, _renderingErrors, _buffer, _layerRenderTarget, _layerConfiguration, _isConcurrentRendering, _renderThreadCount);
                    parser.SelectToolbar = _errorHandling;
                    parser.session = _fontSubstitution;
                    parser.Context = new PdfFormXObject(formStream);
                    parser.ConnectView = _imageDecoderContext;

                    // Listed in _parsers so CloneBuilder can also stop nested drawing.
                    _parsers.Add(parser);
                    FreeConfig(parser);
                    try
                    {
                        // Invalid content inside the form follows RenderPage's rule. Under other
                        // modes it is swallowed here, so HandleEndParsing, the unwiring and the
                        // closing device calls still run; any other exception leaves this method
                        // without them.
                        parser.ParseContent(formStream.DecodedStream, true, false);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        if (_errorHandling == PdfRenderingErrorHandling.IgnoreErrors || _errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                            throw;
                    }

                    parser.HandleEndParsing();
                    ReplaceGroup(parser);
                    _parsers.Remove(parser);

                    DetachOutline(new_state);

                    if (tg != null)
                        ReducePane(state, tg);
                }
            }
        }

        /// <summary>
        /// Handles the soft-mask event. When a mask is present, its BBox is mapped by the CTM
        /// combined with the mask's Matrix and then by _initialMatrix. With
        /// _hasInlineUserSpaceUnitSet on, the box is left as is, and the state's CTM is replaced by
        /// that product for the device's UncheckStore call and restored right after. The mask form
        /// is then drawn through ReplaceDisk, between UncheckStore and SortAddin. TestStore on the
        /// device runs whether or not a mask exists.
        /// </summary>
        private void DisposeImage(PdfRenderingGraphicsState state)
        {
            if (state.ChangeAddin != null)
            {
                double[] bbox = ToolbarHelper.SearchPackage(state.ChangeAddin.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

                PdfMatrix mtrx = new PdfMatrix(state.CTM);
                PdfMatrix saved_ctm = state.CTM;
                if (state.ChangeAddin.Mask.Matrix != null)
                    mtrx.Multiply(state.ChangeAddin.Mask.Matrix, false);

                if (!_hasInlineUserSpaceUnitSet)
                {
                    RegistryQueue.OpenPackage(mtrx, bbox);
                    RegistryQueue.OpenPackage(_initialMatrix, bbox);
                }
                else
                    state.CTM = mtrx;

                _renderDevice.UncheckStore(bbox, state);

                state.CTM = saved_ctm;

                // The mask content is drawn with no soft mask, Normal blend and full fill and
                // stroke alpha, so the state it masks does not mask, blend or fade the mask's own
                // drawing.
                var new_state = new PdfRenderingGraphicsState(state);

                new_state.ChangeAddin = null;
                new_state.BlendMode = PdfBlendMode.Normal;
                new_state.FillAlpha = 1.0;
                new_state.StrokeAlpha = 1.0;

                // The mask's TransparencyGroup is set to null while ReplaceDisk draws the mask and
                // is put back afterward.
                PdfGroupXObject saved_tg = state.ChangeAddin.Mask.TransparencyGroup;
                state.ChangeAddin.Mask.TransparencyGroup = null;

                ReplaceDisk(state.ChangeAddin.Mask.CosDictionary as PdfCosStream, new_state, false);

                state.ChangeAddin.Mask.TransparencyGroup = saved_tg;

                _renderDevice.SortAddin(state);
            }

            _renderDevice.TestStore(state);
        }
        /// <summary>
        /// IncreaseConfig and DeployStub hand a tiling pattern to the device before and after its
        /// cell is parsed, through the device's DeleteNode with the cell state and then its
        /// HideDomain.
        /// </summary>
        private void IncreaseConfig(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            _renderDevice.DeleteNode(pattern, state);
        }

        private void DeployStub(GraphicPattern pattern)
        {
            _renderDevice.HideDomain(pattern);
        }

        /// <summary>
        /// Handles the pattern event. Only PatternType 1, a tiling pattern and the default when the
        /// key is missing, is handled; other types leave the state unchanged. The cell content is
        /// parsed once by its own parser into the device, between IncreaseConfig and DeployStub,
        /// and the GraphicPattern becomes the stroke or fill pattern depending on bStroke.
        /// </summary>
        private void CheckDevice(PdfCosDictionary dict, PdfRenderingGraphicsState state, bool bStroke)
        {
            int pattern_type = (int)dict.GetKeyValueAsNumber(PdfNames.PatternType, 1.0);

            if (pattern_type == 1)
            {
                PdfTilingPattern p = null;

                // PaintType 1, also the default, builds a colored pattern; any other value builds
                // an uncolored one.
                int paint_type = (int)dict.GetKeyValueAsNumber(PdfNames.PaintType, 1.0);
                if (paint_type == 1)
                    p = new PdfColoredTilingPattern(1, 1);
                else
                    p = new PdfUncoloredTilingPattern(1, 1);

                p.PatternContainer = new PdfFormXObject(dict as PdfCosStream);

                GraphicPattern gp = new GraphicPattern();
                // A missing XStep or YStep becomes 0, and a missing Matrix stays the identity 1 0
                // 0 1 0 0.
                gp.XStep = dict.GetKeyValueAsNumber(PdfNames.XStep, 0.0);
                gp.YStep = dict.GetKeyValueAsNumber(PdfNames.YStep, 0.0);

                double[] clip_matrix = { 1, 0, 0, 1, 0, 0 };
                PdfCosArray arr = dict[PdfNames.Matrix] as PdfCosArray;
                if (arr != null)
                    clip_matrix = ToolbarHelper.SearchPackage(arr);

                gp.Matrix = new PdfMatrix(clip_matrix[0], clip_matrix[1], clip_matrix[2], clip_matrix[3], clip_matrix[4], clip_matrix[5]);

                // The cell's state starts fresh, with only the pattern matrix as its CTM and not
                // the CTM in effect where the pattern is used.
                var new_state = new PdfRenderingGraphicsState();
                new_state.CTM = new PdfMatrix(gp.Matrix);
                PdfCosArray ar = dict[PdfNames.BBox] as PdfCosArray;
                if (ar != null)
                {
                    double[] bbox = ToolbarHelper.SearchPackage(ar);

                    // Without a BBox of at least four numbers, the cell is not parsed, but gp is
                    // still attached to the state below, without a Bbox.
                    if (bbox.Length >= 4)
                    {
                        gp.Bbox = bbox;

                        IncreaseConfig(gp, new_state);

                        // The cell parser draws all layers through AllContent, whatever target the
                        // page uses. It is not added to _parsers and gets no font substitution.
                        var parser = new TreeNodeConverter(new_state, _objectCache, this._pageIndex, _renderingErrors, _buffer, PdfLayerRenderTarget.AllContent, this._layerConfiguration, this._isConcurrentRendering, this._renderThreadCount);

                        parser.Context = p.PatternContainer;
                        parser.ConnectView = this._imageDecoderContext;
                        parser.SelectToolbar = this._errorHandling;

                        FreeConfig(parser);
                        parser.ParseContent((dict as PdfCosStream).DecodedStream, true, true);
                        ReplaceGroup(parser);

                        DeployStub(gp);
                    }
                }

                double[] color;
                PdfPatternColorSpace cpat;

                if (bStroke)
                {
                    color = state.StrokeColor;
                    state.StrokePattern = gp;
                    cpat = state.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    color = state.FillColor;
                    state.FillPattern = gp;
                    cpat = state.FillColorSpace as PdfPatternColorSpace;
                }

                // For PaintType 2, the color comes from the current color values converted through
                // the base color space named second in the pattern color space array. Only three
                // names, looked up through VectorAttribute.SearchPackage, are recognized, and any
                // other name leaves ArgbFill unset. PaintType values other than 1 and 2 build an
                // uncolored pattern but skip this step.
                if (paint_type == 2)
                {
                    PdfColorSpace corr_cs = null;

                    PdfCosArray base_cs = cpat.CosObject as PdfCosArray;
                    if (base_cs != null && base_cs.Length > 1)
                    {
                        if (base_cs[1] is PdfCosName)
                        {
                            string baseName = (base_cs[1] as PdfCosName).Value;

                            if (baseName == VectorAttribute.SearchPackage(3009))
                                corr_cs = new PdfRgbColorSpace();
                            else if (baseName == VectorAttribute.SearchPackage(3030))
                                corr_cs = new PdfCmykColorSpace();
                            else if (baseName == VectorAttribute.SearchPackage(3053))
                                corr_cs = new PdfGrayColorSpace();

                            if (corr_cs != null)
                            {
                                byte[] rgb = new byte[3];

                                corr_cs.ConvertToRgb(color, 0, rgb, 0);

                                // Packs the RGB bytes with full alpha in the top byte: rgb 255 128
                                // 0 gives 0xFFFF8000, which is negative as an int because the top
                                // bit is set.
                                gp.ArgbFill = (int)(0xFF000000 + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2]);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Handles the text event. Glyphs of a font whose type matches keywordsInstance are drawn
        /// as content streams by RemoveActivator. All other glyphs become outlines: each glyph's
        /// matrix is InsertXmlFile with its translation set to the glyph's X and Y. Each vector
        /// part is appended to the shared _cachedPathBuilder, which is then filled, stroked or
        /// clipped according to the text rendering mode.
        /// </summary>
        private void TestStream(PdfRenderingGraphicsState state)
        {
            if (state.ReduceFunction.ReplaceGroup.FormatStub.UncheckPane == AssemblySerializer.keywordsInstance)
            {
                RemoveActivator(state);
                return;
            }

            PdfMatrix mtrx = null;
            // ShowReference is called on the shared builder before any glyph is added, and
            // PrintProcess is called once after all of them.
            _cachedPathBuilder.ShowReference();

            int saved_cached_stats_version = 0;

            int i;
            for (i = 0; i < state.DisableForm.Count; i++)
            {
                mtrx = new PdfMatrix(state.InsertXmlFile);
                mtrx.TX = state.DisableForm[i].X;
                mtrx.TY = state.DisableForm[i].Y;

                if (state.DisableForm[i].VectorGlyph != null)
                {
                    for (int q = 0; q < state.DisableForm[i].VectorGlyph.SearchPackage.Count; q++)
                    {
                        // For each part, the builder moves to the glyph origin, the point count is
                        // taken and the part is appended. FormatStub then gets the glyph matrix
                        // with the earlier count, which tells it where this part's points begin.
                        _cachedPathBuilder.PublishCommand(mtrx.TX, mtrx.TY);
                        saved_cached_stats_version = _cachedPathBuilder.PointsCount;

                        _cachedPathBuilder.CleanResource(state.DisableForm[i].VectorGlyph.SearchPackage[q]);

                        _cachedPathBuilder.FormatStub(mtrx, saved_cached_stats_version);

                        _cachedPathBuilder.FreeConnection();
                    }
                }
            }

            _cachedPathBuilder.PrintProcess();

            // A clip path gathered by earlier ClipText calls is applied and cleared by the next
            // text call in any other mode.
            if (state.TextRenderingMode != PdfTextRenderingMode.ClipText)
            {
                if (state.UnregisterXmlFile != null)
                {
                    this.UncheckStore(state.UnregisterXmlFile, state, PdfFillMode.NonZero, false);
                    state.UnregisterXmlFile = null;
                }
            }

            switch (state.TextRenderingMode)
            {
                case PdfTextRenderingMode.Fill:
                    // Every fill here uses the NonZero rule, and each call passes true as its
                    // override flag.
                    this.HideDomain(this._cachedPathBuilder, state, PdfFillMode.NonZero, true);
                    break;
                case PdfTextRenderingMode.Stroke:
                    this.DeleteNode(this._cachedPathBuilder, state, true);
                    break;
                case PdfTextRenderingMode.FillStroke:
                    this.HideDomain(this._cachedPathBuilder, state, PdfFillMode.NonZero, true);
                    this.DeleteNode(this._cachedPathBuilder, state, true);
                    break;
                case PdfTextRenderingMode.FillClip:
                    this.HideDomain(this._cachedPathBuilder, state, PdfFillMode.NonZero, true);
                    this.UncheckStore(this._cachedPathBuilder, state, PdfFillMode.NonZero, true);
                    break;
                case PdfTextRenderingMode.StrokeClip:
                    this.DeleteNode(this._cachedPathBuilder, state, true);
                    this.UncheckStore(this._cachedPathBuilder, state, PdfFillMode.NonZero, true);
                    break;
                case PdfTextRenderingMode.FillStrokeClip:
                    this.HideDomain(this._cachedPathBuilder, state, PdfFillMode.NonZero, true);
                    this.DeleteNode(this._cachedPathBuilder, state, true);
                    this.UncheckStore(this._cachedPathBuilder, state, PdfFillMode.NonZero, true);
                    break;
                // ClipText collects the outline instead of drawing it. The outline is appended to
                // the pending clip path or copied into a new path, because the next call reuses
                // _cachedPathBuilder.
                case PdfTextRenderingMode.ClipText:
                    if (state.UnregisterXmlFile != null)
                        state.UnregisterXmlFile.CleanResource(this._cachedPathBuilder);
                    else
                        state.UnregisterXmlFile = new ExtensibleGraphicPath(this._cachedPathBuilder);
                    break;
            }
        }

        /// <summary>
        /// Draws glyphs whose shapes are content streams. Each glyph stream is copied into a new
        /// stream with a square BBox, the font's matrix RebuildStream and the font's resources.
        /// ReplaceDisk then draws it on a cloned state whose CTM is the current CTM times the
        /// glyph's text matrix. The clone's stroke color and color space are taken from the fill
        /// ones, so stroking inside a glyph uses the text fill color.
        /// </summary>
        private void RemoveActivator(PdfRenderingGraphicsState state)
        {
            PdfMatrix mtrx = null;

            DockingPaneStack type3fc = state.ReduceFunction.ReplaceGroup.FormatStub as DockingPaneStack;

            // A font without Resources takes the page's Resources, and this assignment changes the
            // font dictionary itself.
            if (state.FontDictionary[PdfNames.Resources] == null)
                state.FontDictionary[PdfNames.Resources] = _page.CosDictionary[PdfNames.Resources];

            var state_clone = new PdfRenderingGraphicsState(state);
            state_clone.StrokeColor = state.FillColor;
            state_clone.StrokeColorSpace = state.FillColorSpace;

            double[] charbb = new double[3];

            for (int i = 0; i < state_clone.DisableForm.Count; i++)
            {
                mtrx = new PdfMatrix(state_clone.InsertXmlFile);

                mtrx.TX = state_clone.DisableForm[i].X;
                mtrx.TY = state_clone.DisableForm[i].Y;

                // The clone's CTM is reset from the original for each glyph before the glyph
                // matrix is applied, so glyph offsets do not accumulate.
                state_clone.CTM.UpdateFrom(state.CTM);
                state_clone.CTM.Multiply(mtrx);

                var matrix = type3fc.RebuildStream;

                // Glyphs without a stream are skipped.
                var char_stream = type3fc.EnableForm(state_clone.DisableForm[i].GlyphIndex);

                if (char_stream != null)
                {
                    // Only charbb[2] is read, and a value of 0 becomes 10.
                    state_clone.ReduceFunction.DisposeImage(state_clone.DisableForm[i].GlyphIndex, charbb);

                    if (charbb[2] == 0)
                        charbb[2] = 10;

                    char_stream.Position = 0;
                    byte[] bytes = new byte[char_stream.Length];
                    char_stream.Read(bytes, 0, bytes.Length);

                    PdfCosStream result = new PdfCosStream();

                    result.Stream = bytes;

                    PdfCosArray b_box = new PdfCosArray();
                    // The box spans -10 to 10 times charbb[2] on both axes: a charbb[2] of 0,
                    // raised to 10, gives -100 -100 100 100, and 500 gives -5000 to 5000.
                    b_box.Add(new PdfCosNumber(-charbb[2] * 10));
                    b_box.Add(new PdfCosNumber(-charbb[2] * 10));
                    b_box.Add(new PdfCosNumber(charbb[2] * 10));
                    b_box.Add(new PdfCosNumber(charbb[2] * 10));

                    ((PdfCosDictionary)result)[PdfNames.BBox] = b_box;

                    var m = new PdfCosArray();

                    m.Add(new PdfCosNumber(matrix.M11));
                    m.Add(new PdfCosNumber(matrix.M12));
                    m.Add(new PdfCosNumber(matrix.M21));
                    m.Add(new PdfCosNumber(matrix.M22));
                    m.Add(new PdfCosNumber(matrix.TX));
                    m.Add(new PdfCosNumber(matrix.TY));

                    ((PdfCosDictionary)result)[PdfNames.Matrix] = m;

                    ((PdfCosDictionary)result)[PdfNames.Resources] = state_clone.FontDictionary[PdfNames.Resources];

                    ReplaceDisk(result, state_clone, true);
                }
            }
        }

        /// <summary>
        /// Tells the device that a transparency group starts, giving it the bbox both as passed in
        /// and as mapped by _initialMatrix. OpenPackage works on a copy, so the caller's array is
        /// not handed to it.
        /// </summary>
        private void HideMenu(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            double[] bb = new double[bbox.Length];
            Array.Copy(bbox, bb, bbox.Length);


            RegistryQueue.OpenPackage(_initialMatrix, bb);


            _renderDevice.TestConnection(bbox, bb, state, transparencyGroup);
        }

        /// <summary>
        /// Closes the group that HideMenu opened; ReplaceDisk calls it with the state from before
        /// the form's copy.
        /// </summary>
        void ReducePane(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            _renderDevice.ReplaceDisk(state, transparencyGroup);
        }


        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Reused by every TestStream call; ClipText copies it and does not keep it.
        /// </summary>
        ExtensibleGraphicPath _cachedPathBuilder;

        bool _isConcurrentRendering;

        int _renderThreadCount;

        /// <summary>
        /// 1048576 bytes allocated in the constructor and shared by every parser this instance
        /// creates, nested ones included.
        /// </summary>
        byte[] _buffer;

        /// <summary>
        /// When on, ReplaceDisk and DisposeImage skip mapping boxes through OpenPackage. The entry
        /// points set it from option keys, and RenderPage and ViewIcon recompute it from the first
        /// key.
        /// </summary>
        bool _hasInlineUserSpaceUnitSet;

        PdfPage _page;

        int _pageIndex;

        List<PdfRenderingError> _renderingErrors;

        PdfRenderingErrorHandling _errorHandling;

        /// <summary>
        /// Built by each entry point and read by DisposeImage, HideMenu and the pattern tile calls.
        /// </summary>
        PdfMatrix _initialMatrix;

        /// <summary>
        /// Null until an entry point runs; every handler forwards to it.
        /// </summary>
        OutlineProvider _renderDevice;

        /// <summary>
        /// Holds the page and form parsers that are currently parsing, for CloneBuilder;
        /// tiling-pattern parsers are not listed.
        /// </summary>
        List<TreeNodeConverter> _parsers;

        PdfImageDecoderContext _imageDecoderContext;

        PdfFontSubstitution _fontSubstitution;

        /// <summary>
        /// Taken from renderSettings.FreeConfig and handed to each parser.
        /// </summary>
        Dictionary<long, object> _objectCache;

        PdfLayerRenderTarget _layerRenderTarget;

        PdfCosDictionary _layerConfiguration;

        /// <summary>
        /// Only CloneBuilder sets this to true, and nothing resets it.
        /// </summary>
        bool _isDisposing;

        #endregion
    }
}
