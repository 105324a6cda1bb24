using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Helper class that is used by Editor to handle annotation positioning, sizing and navigation.
    /// </summary>
    internal class PathManager : ActionCollection
    {
        /// <summary>
        /// Size of a rendering tile in pixels.
        /// </summary>
        private const int TileSize = 512;

        /// <summary>
        /// The main view instance.
        /// </summary>
        protected ConnectionEditor versionEnabled;

        /// <summary>
        /// Editor's attached object.
        /// </summary>
        protected PdfVisualAnnotation variableSet;

        /// <summary>
        /// Original ratio between annotation width and height.
        /// </summary>
        private double aspectRatio;

        /// <summary>
        /// Cached value of the annotation item width. 
        /// Used to restore the size modification requested by unchange transaction.
        /// </summary>
        private int cachedWidth;

        /// <summary>
        /// Cached value of the annotation item height. 
        /// Used to restore the size modification requested by unchange transaction.
        /// </summary>
        private int cachedHeight;

        /// <summary>
        /// Ratio between the current and the cached width of the Editor.
        /// </summary>
        private double widthScale;

        /// <summary>
        /// Ratio between the current and the cached height of the Editor.
        /// </summary>
        private double heightScale;

        /// <summary>
        /// Additional information attached to this Editor.
        /// </summary>
        private object tag;

        /// <summary>
        /// Called by inheritants.
        /// </summary>
        /// <param name="annotation">Annotation being edited.</param>
        /// <param name="editor">View instance.</param>
        protected PathManager(PdfVisualAnnotation annotation, ConnectionEditor editor)
        {
            versionEnabled = editor;
            variableSet = annotation;
            widthScale = heightScale = 1;
            // The aspect ratio is fixed at construction and later resizes do not change it. A
            // zero-height visual rectangle gives infinity or NaN.
            aspectRatio = annotation.VisualRectangle.Width / annotation.VisualRectangle.Height;
        }

        /// <summary>
        /// Gets/sets the main view instance.
        /// </summary>
        internal ConnectionEditor BatchBuild
        {
            get { return versionEnabled; }
            set { versionEnabled = value; }
        }

        /// <summary>
        /// Gets/sets the Editor instance attached to the annotation.
        /// </summary>
        internal PdfVisualAnnotation ExtractDisk
        {
            get { return variableSet; }
            set { variableSet = value; }
        }

        /// <summary>
        /// Gets original ratio between annotation width and height returned as double number.
        /// </summary>
        internal double DetachReference
        {
            get { return this.aspectRatio; }
        }

        /// <summary>
        /// Gets left edge of the annotation Editor in relation to the main
        /// view rendering surface X-coordinate.
        /// The position is returned in device-dependent pxels.
        /// </summary>
        internal int SaveTemplate
        {
            get { return uriHeader + versionEnabled.RegisterDrive; }
        }

        /// <summary>
        /// Gets top edge of the annotation Editor in relation to the main
        /// view rendering surface Y-coordinate.
        /// The position is returned in device-dependent pxels.
        /// </summary>
        internal int JoinFunction
        {
            get { return messageEnabled + versionEnabled.PrintToolbox; }
        }

        /// <summary>
        /// Gets a rectangle occupied by this Editor that is 
        /// framed by smart element proxy.
        /// Units are units of measure in default user space.
        /// </summary>
        internal override PdfStandardRectangle UncheckMethod
        {
            get
            {
                PdfStandardRectangle rect = variableSet.Annotation.Page.ConvertVisualRectangleToStandardRectangle(variableSet.Annotation.VisualRectangle);
                // The rectangle is moved to the origin, so only its width and height in user space
                // are kept.
                rect = new PdfStandardRectangle(0, 0, rect.URX - rect.LLX, rect.URY - rect.LLY);
                return rect;
            }
        }

        /// <summary>
        /// Gets a page's rotation value.
        /// The value may be equal to 0, 90, 180 or 270.
        /// </summary>
        internal override int ToggleToolbar { get { return variableSet.Annotation.Page.Rotation; } }

        /// <summary>
        /// Gets/sets additional information attached to this Editor.
        /// </summary>
        internal object CopyTextFile { get => tag; set => tag = value; }

        /// <summary>
        /// Caches current size of the annotation Editor in pixels.
        /// This method is used to restore the size modified by
        /// unchange and undoable transactions. 
        /// Use KeepPreviousDimensions=false when calling this method consequently 
        /// to update size spans.
        /// </summary>
        internal void HideDisk(bool updateCache)
        {
            // The scales compare the current pixel size with the cached size, so a width of 300
            // against a cached 200 gives 1.5. A zero cached size divides by zero and yields
            // infinity or NaN rather than throwing, because the division is done in double.
            widthScale = (double)handlerPosition / cachedWidth;
            heightScale = (double)syncObjectList / cachedHeight;

            // Without updateCache the old size stays the reference, so repeated calls keep
            // measuring against the same baseline.
            if (updateCache)
            {
                cachedWidth = handlerPosition;
                cachedHeight = syncObjectList;
            }
        }

        /// <summary>
        /// Called to create a helper for editing annotation's content or appearance using touch and pen.
        /// </summary>
        /// <returns></returns>
        internal virtual CommandSite ListStream()
        {
            return new CommandSite(this);
        }

        /// <summary>
        /// Called to determine whether this Editor is visible within the
        /// specified rendering surface size.
        /// </summary>
        /// <param name="viewWidth">Width of the rendering surface.</param>
        /// <param name="viewHeight">Height of the rendering surface.</param>
        internal override bool SelectSolution(int viewWidth, int viewHeight) { return
                SelectSolution(versionEnabled.RegisterDrive + uriHeader, versionEnabled.PrintToolbox + messageEnabled, handlerPosition, syncObjectList, 0, 0, viewWidth, viewHeight); }

        /// <summary>
        /// Called to pass low-level measurements from UpdateLayout() method
        /// of page that contains this Editor.
        /// </summary>
        internal override void RebuildTeltanex(IEnumerable<ActivatorContext> tiles, bool invalidate, int index, object state)
        {
            if (invalidate)
            {
                ChangeVector(tiles, true, index);
            }

            // With no helper attached, the selected page is taken as page 0.
            int selectedPageIndex = pathHandle != null ? pathHandle.FindSymbol() : 0;

            // Tiles are only processed when the helper is active and this layout is for the
            // selected page.
            if (!valuesDisposed || selectedPageIndex != index)
            {
                return;
            }

            // Once the view is gone the tiles cannot be shown, so they are disposed instead of
            // being refreshed.
            if (versionEnabled != null)
            {
                foreach (ActivatorContext ee in tiles)
                {
                    ee.FindSymbol();
                }

                ToggleDevice(tiles);

                if (pathHandle != null)
                {
                    pathHandle.ToggleToolbar(tiles);
                }
            }
            else
            {
                foreach (ActivatorContext ee in tiles)
                {
                    ee.Dispose();
                }
            }
        }

        /// <summary>
        /// Called to adjust the rendered tiles of the annotation according 
        /// to the current status of annotation appearance as well as
        /// its content.
        /// </summary>
        protected virtual void ToggleDevice(IEnumerable<ActivatorContext> tiles)
        {
        }

        /// <summary>
        /// Called to recompute the size and position of the annotation Editor
        /// for the specified zoom.
        /// </summary>
        internal override void HideAddin(int index, double zoom)
        {
            // Bumping the counter marks earlier layout results as stale before the new
            // measurements are stored.
            currentNode++;
            currentNames = index;

            PdfPage page = variableSet.Annotation.Page;
            PdfVisualRectangle vRect = variableSet.Annotation.VisualRectangle;
            // The same zoom is used on both axes, scaled by the page's UserUnit, so rotation and
            // unit size are applied when the device box is computed.
            int[] imageCoords = PdfPageRenderer.GetImageBoxForVisual(page.ConvertVisualRectangleToStandardRectangle(vRect),
                                                                     page.Rotation, page.UserUnit * zoom,
                                                                     page.UserUnit * zoom);

            // The image box holds left, top, right and bottom; the width and height are the
            // differences, for example 410 - 110 = 300.
            handlerPosition = imageCoords[2] - imageCoords[0];
            // The cache is reset together with the size, so the next HideDisk call measures
            // against this layout.
            cachedWidth = handlerPosition;
            syncObjectList = imageCoords[3] - imageCoords[1];
            cachedHeight = syncObjectList;
            firstId = imageCoords[0];
            nameMap = imageCoords[1];

            // The on-page offset comes from the visual top-left corner and is truncated to whole
            // pixels.
            Point location = versionEnabled.FormatDrive(vRect.Left, vRect.Top);
            uriHeader = (int)location.X;
            messageEnabled = (int)location.Y;

            // Reset cache.
            widthScale = heightScale = 1;
        }

        /// <summary>
        /// Called to determine whether this Editor occupies the
        /// specified rendering surface point.
        /// </summary>
        internal override bool NavigateReference(int x, int y)
        {
            // Hit testing includes the left and top edges and excludes the right and bottom edges,
            // so a 300-pixel-wide editor at 0 covers x from 0 to 299.
            if ((x >= versionEnabled.RegisterDrive + uriHeader &&
                x < versionEnabled.RegisterDrive + uriHeader + handlerPosition) &&
                (y >= versionEnabled.PrintToolbox + messageEnabled &&
                 y < versionEnabled.PrintToolbox + messageEnabled + syncObjectList))
                return true;
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Called to determine whether this Editor is occurs the
        /// intersect area of not less then 1 pixel width 
        ///  or height or not.
        /// </summary>
        internal virtual bool ProcessRegistry(Rect area)
        {
            // The area comes first and the editor box second, the reverse of the order used by the
            // visibility test.
            return SelectSolution((int)area.Left, (int)area.Top, (int)area.Width, (int)area.Height,
                                  versionEnabled.RegisterDrive + uriHeader, versionEnabled.PrintToolbox + messageEnabled, handlerPosition, syncObjectList);
        }

        /// <summary>
        /// Called to pass low-level measurements from UpdateRenderLayout() method
        /// of page that contains this Editor.
        /// </summary>
        internal override void CheckPath(int index, int zoom, int viewWidth, int viewHeight)
        {
            GroupFactory factory = versionEnabled.ListMenu;
            Dictionary<long, ActivatorContext> requestMap = new Dictionary<long, ActivatorContext>();

            // The grid is ceil(height / TileSize) by ceil(width / TileSize); with height 1100 and
            // TileSize 512 this gives (1100 + 511) / 512 = 3 rows, the last one 76 pixels tall.
            // The names colCount and rowCount are swapped against their use: colCount counts rows
            // and rowCount counts columns.
            int colCount = (syncObjectList + TileSize - 1) / TileSize;
            int rowCount = (handlerPosition + TileSize - 1) / TileSize;

            for (int row = 0; row < colCount; row++)
            {
                for (int col = 0; col < rowCount; col++)
                {
                    int tileLeft = col * TileSize;
                    int tileTop = row * TileSize;
                    // Edge tiles are clipped to the remaining size, so a width of 1100 gives tiles
                    // of 512, 512 and 76 pixels.
                    int tileWidth = Math.Min(handlerPosition - tileLeft, TileSize);
                    int tileHeight = Math.Min(syncObjectList - tileTop, TileSize);

                    // Only tiles that intersect the visible rendering surface are requested; tiles
                    // scrolled out of view are not added to the request map.
                    if (SelectSolution(versionEnabled.RegisterDrive + uriHeader + tileLeft,
                        versionEnabled.PrintToolbox + messageEnabled + tileTop, tileWidth, tileHeight, 0, 0, viewWidth, viewHeight))
                    {
                        ActivatorContext tileKey = new ActivatorContext(this, index, zoom, row, col,
                                                           tileWidth, tileHeight);

                        // Tile keys must be unique per tile, because Dictionary.Add throws on a
                        // duplicate key.
                        requestMap.Add(tileKey.ToggleToolbar, tileKey);

                    }
                }
            }

            if (pathHandle != null)
            {
                // The helper only refreshes its tiles when it is bound to the page index being
                // laid out.
                if (pathHandle.FindSymbol() == index)
                {
                    pathHandle.RebuildTeltanex(requestMap);
                    pathHandle.ChangeVector(requestMap);
                }
            }

            // The zoom factor is a percentage scaled by the screen DPI over 72 points per inch; at
            // 150 percent and 96 DPI it is 1.5 * 96 / 72 = 2.0. Both axes use the same factor.
            double zoom1 = (factory.ScaledZoom / 100.0) * factory.ActiveDpi / 72.0;
            double zoom2 = (factory.ScaledZoom / 100.0) * factory.ActiveDpi / 72.0;

            Dictionary<long, ActivatorContext> requestMap2 =
                ((ServerFactory)factory.TileManager).SelectControl(this, requestMap, lineSet, index, zoom1,
                                zoom2);

            List<ActivatorContext> widgetMap = new List<ActivatorContext>();

            foreach (var pair in requestMap2)
            {
                // Tiles flagged by ProcessRegistry are left out, so only the remaining tiles are
                // passed to the helper.
                if (!pair.Value.ProcessRegistry)
                {
                    widgetMap.Add(pair.Value);
                }
            }

            if (pathHandle != null)
            {
                pathHandle.ToggleToolbar(widgetMap);

                // We have painted all the tiles.
                if (widgetMap.Count == requestMap.Count)
                {
                    pathHandle.CheckPath();
                }
            }
        }

        /// <summary>
        /// Called to normalize and cache zoom images of view.
        /// </summary>
        internal override void AttachBitmap(int index)
        {
            lineSet.ShowCondition(index);
        }

        /// <summary>
        /// Called to determine whether the specified tile of this Editor
        /// is visible within the rendering surface.
        /// </summary>
        /// <param name="tile">The tile being tested.</param>
        /// <param name="viewWidth">Width of the rendering surface.</param>
        /// <param name="viewHeight">Height of the rendering surface.</param>
        internal override bool ToggleActivator(ActivatorContext tile, int viewWidth, int viewHeight)
        {
            return SelectSolution(tile.SelectSolution + uriHeader + versionEnabled.RegisterDrive, 
                tile.ToggleActivator + messageEnabled + versionEnabled.PrintToolbox, 
                tile.NavigateReference, tile.RebuildOptions, 0, 0, viewWidth, viewHeight);
        }

        /// <summary>
        /// Called to smooth viewer image appearance and invalidate
        /// visual object.
        /// </summary>
        protected override void ChangeVector(IEnumerable<ActivatorContext> tiles, bool invalidate, int index)
        {
            // While the counter is positive the tiles are processed; at zero the helper is
            // finished instead.
            if (lineSet.SearchEditor > 0)
            {
                lineSet.ProcessSelection(tiles);
            }

            if (lineSet.SearchEditor == 0 && pathHandle != null)
            {
                pathHandle.CheckPath();
            }
        }

        /// <summary>
        /// Called to process mouse left button down processing by annotation
        /// Editor.
        /// </summary>
        internal void DeploySelection()
        {

        }

        /// <summary>
        /// Called to process mouse left button up processing by annotation
        /// Editor.
        /// </summary>
        internal void LoadNetwork()
        {

        }

        /// <summary>
        /// Called to invalidate the annotation with respect to current view state.
        /// </summary>
        internal void SaveIcon(int index)
        {
            // Invalidate cache.
            if (index == 0)
            {
                // Only index 0 bumps the counter.
                DisconnectDrive++;
            }

            // The current size becomes the new cache before the tiles are requested again.
            HideDisk(true);

            ((ServerFactory)caption.TileManager).RegisterMemory(variableSet.BuildResource);

            // The view size is truncated to whole pixels before tiles are chosen.
            CheckPath(index, caption.ScaledZoom, (int)caption.AvailableClientSize.Width,
               (int)caption.AvailableClientSize.Height);
        }

        /// <summary>
        /// Called to convert screen coordinates of the Editor position, actual width
        /// and height into device-independent units and assign them to the 
        /// annotation as its visual rectangle.
        /// </summary>
        /// <param name="left">Left position of Editor on the rendering surface 
        /// measured in device-dependent pixels.</param>
        /// <param name="top">Top position of Editor on the rendering surface 
        /// measured in device-dependent pixels.</param>
        internal virtual void ExitFunction(double left, double top)
        {
            Point pdfPoint1 = versionEnabled.QuoteProject.ResolveSelection(left, top);
            // Width and height are converted with the same point conversion as the corner, so they
            // are treated as a point rather than a size.
            Point pdfPoint2 = versionEnabled.QuoteProject.ResolveSelection(pathHandle.ActualWidth, pathHandle.ActualHeight);

            PdfVisualRectangle vRect = new PdfVisualRectangle(pdfPoint1.X, pdfPoint1.Y,
                                                              pdfPoint2.X,
                                                              pdfPoint2.Y);
            variableSet.FindPage = true;
            // The pixel fields are refreshed from the helper's new DPI-adjusted geometry before
            // the annotation is written.
            uriHeader = caption.AdjustSizeWithScreenDpi(left);
            messageEnabled = caption.AdjustSizeWithScreenDpi(top);
            handlerPosition = caption.AdjustSizeWithScreenDpi(pathHandle.ActualWidth);
            syncObjectList = caption.AdjustSizeWithScreenDpi(pathHandle.ActualHeight);

            // When the annotation has a standard appearance and the editor flag is set, the visual
            // rectangle is assigned directly and the method returns early.
            var disableVisualRectangleRestore = variableSet.Annotation.HasStandardAppearance && variableSet.UncheckEditor;

            if (disableVisualRectangleRestore)
            {
                variableSet.Annotation.VisualRectangle = vRect;

                return;
            }

            // Always change standard /Rect to preserver other properties like custom appearance and etc.

            PdfStandardRectangle stdRect = variableSet.Annotation.Page.ConvertVisualRectangleToStandardRectangle(vRect);
            // Otherwise only the /Rect entry of the dictionary is replaced, with LLX, LLY, URX,
            // URY in standard user space.
            variableSet.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { stdRect.LLX, stdRect.LLY, stdRect.URX, stdRect.URY });
        }

        /// <summary>
        /// Gets a value indicating what part of the
        /// annotation can be modified using mouse.
        /// </summary>
        /// <returns></returns>
        internal virtual int RebuildOptions()
        {
            return 0;
        }

        /// <summary>
        /// Called to change the Editor selection state.
        /// </summary>
        internal virtual DatabaseLoader IncreaseToolbar(int x, int y, Rect area)
        {
            // By default the editor reports the same result as "no front end hit".
            return DatabaseLoader.logPosition;
        }

        /// <summary>
        /// Called to create the helper that restores the annotation to its original placement
        /// and size.
        /// </summary>
        internal virtual ClientToken DisposeResource(object state)
        {
            return null;
        }

        /// <summary>
        /// Called to create a resize editor matching the resize handle style of the view.
        /// </summary>
        internal virtual DeviceEditor SavePlugin(int handle, bool modifier)
        {
            DeviceEditor resultEditor = null;
            // Views that are not PdfDocumentView, or that use an unlisted handle style, get null.
            PdfDocumentView view = caption as PdfDocumentView;

            if (view != null)
            {
                switch (view.ResizeHandleStyle)
                {
                    case ResizeHandleStyle.Round:
                        resultEditor = new ProcessSet(pathHandle as CommandSite, handle, modifier);
                        break;

                    case ResizeHandleStyle.Square:
                        resultEditor = new ViewHelper(pathHandle as CommandSite, handle, modifier);
                        break;

                    case ResizeHandleStyle.Diamond:
                        resultEditor = new ToolbarOptions(pathHandle as CommandSite, handle, modifier);
                        break;
                }
            }

            return resultEditor;
        }

        /// <summary>
        /// Static factory method that provides an Editor object for specific annotation type.
        /// </summary>
        /// <param name="annotation">Annotation being a subject of this helper.</param>
        /// <param name="editor">Owner view instance.</param>
        /// <returns>Instance of PdfAnnotationEditor helper class.</returns>
        internal static PathManager ReduceServer(PdfVisualAnnotation annotation, ConnectionEditor editor)
        {
            PathManager manager;

            // Each annotation type gets its own editor. Unknown types, and widgets that are not
            // field widgets, fall back to the base class.
            switch (annotation.Annotation.Type)
            {
                case PdfAnnotationType.Text:
                    manager = new ToolboxProvider(annotation as PdfVisualTextAnnotation, editor);
                    break;

                case PdfAnnotationType.FileAttachment:
                    manager = new OutlineInfo(annotation as PdfVisualFileAttachmentAnnotation, editor);
                    break;
                case PdfAnnotationType.Circle:
                    manager = new MenuCollection(annotation as PdfVisualCircleAnnotation, editor);
                    break;
                case PdfAnnotationType.Square:
                case PdfAnnotationType.InkSquare:
                    manager = new TemplateEventArgs(annotation as PdfVisualSquareAnnotation, editor);
                    break;

                case PdfAnnotationType.Link:
                    manager = new ProjectSet(annotation as PdfVisualLinkAnnotation, editor);
                    break;

                case PdfAnnotationType.RubberStamp:
                    manager = new SolutionTree(annotation as PdfVisualRubberStampAnnotation, editor);
                    break;

                case PdfAnnotationType.Line:
                    manager = new ImageToken(annotation as PdfVisualLineAnnotation, editor);
                    break;

                case PdfAnnotationType.Ink:
                    manager = new Drive(annotation as PdfVisualInkAnnotation, editor);
                    break;

                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.PolyLine:
                case PdfAnnotationType.DistanceMeasurement:
                    manager = new ServerSettings(annotation as PdfVisualPolylineAnnotation, editor);
                    break;

                case PdfAnnotationType.TextMarkup:
                    manager = new EditorStream(annotation as PdfVisualTextMarkupAnnotation, editor);
                    break;

                case PdfAnnotationType.FreeText:
                    manager = new DockingPaneEditor(annotation as PdfVisualFreeTextAnnotation, editor);
                    break;

                case PdfAnnotationType.Widget:
                    // A checkbox or radio button field gets its own editor; every other field type
                    // uses the generic field-widget editor.
                    if (annotation is PdfVisualFieldWidget)
                    {
                        switch (((PdfVisualFieldWidget)annotation).Widget.Field.Type)
                        {
                            case PdfFieldType.CheckBox:
                            case PdfFieldType.RadioButton:
                                manager = new FunctionManager(annotation as PdfVisualCheckWidget, editor);
                                break;

                            default:
                                manager = new ProcessAttribute(annotation as PdfVisualFieldWidget, editor);
                                break;
                        }
                    }
                    else
                    {
                        manager = new PathManager(annotation, editor);
                    }
                    break;

                default:
                    manager = new PathManager(annotation, editor);
                    break;
            }

            return manager;
        }
    }

    /// <summary>
    /// Converter class that converts a boolean to visibility property.
    /// </summary>
    internal class TreeNodeStack : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts the specified boolean Value to visibility.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-boolean value throws on this cast.
            bool boolValue = (bool)value;

            // A null parameter throws here, and matching ignores case because of ToLower. Under a
            // culture with special casing rules, such as Turkish I, the result can differ from an
            // invariant comparison.
            string convertRule = (parameter as string).ToLower();

            Visibility result = Visibility.Collapsed;

            switch (convertRule)
            {
                // The name "falsetocollapsed" does the opposite of what it says: true gives
                // Collapsed and false gives Visible.
                case "falsetocollapsed":
                    result = boolValue ? Visibility.Collapsed : Visibility.Visible;
                    break;

                case "true":
                    result = boolValue ? Visibility.Visible : Visibility.Collapsed;
                    break;

                default:
                    // Any rule other than the two listed ones throws, so a binding must always
                    // pass a parameter.
                    throw new ArgumentException("Unsupported rule for BooleanToVisibilityInverter");
            }

            return result;
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converter class that converts a style name to a dash pattern.
    /// </summary>
    internal class PartitionConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts the specified style name to a dash pattern.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unknown or missing style gives an empty collection, which WPF draws as a solid
            // line.
            double[] ban = new double[0];

            string convertRule = parameter as string;

            switch (convertRule)
            {
                case "arrow":
                    // Dash arrays alternate dash and gap lengths in stroke-width units; { 3, 3 }
                    // draws 3 on and 3 off.
                    ban = new[] { 3.0, 3.0 };
                    break;

                case "rectangle":
                    ban = new[] { 3.0, 1.0, 1.0, 1.0 };
                    break;

                case "ellipse":
                    ban = new[] { 3.0, 1.0, 1.0, 1.0, 1.0, 1.0 };
                    break;

                case "dot":
                    ban = new[] { 1.0, 1.0 };
                    break;
            }

            return new DoubleCollection(ban);
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Editor for Square annotations.
    /// </summary>
    internal class TemplateEventArgs : PathManager
    {
        /// <summary>
        /// Creates Editor for Square annotations.
        /// </summary>
        /// <param name="annotation">Annotation object.</param>
        /// <param name="editor">View instance.</param>
        internal TemplateEventArgs(PdfVisualSquareAnnotation annotation, ConnectionEditor editor)
            : base(annotation, editor)
        {
        }

        /// <summary>
        /// Gets a value indicating what part of the
        /// annotation can be modified using mouse.
        /// </summary>
        /// <returns></returns>
        internal override int RebuildOptions()
        {
            // Check locked state.
            if (variableSet.Annotation.Locked)
            {
                return 0;
            }

            // 255 enables every editable part; a locked annotation returns 0.
            return 255;
        }

    }

    /// <summary>
    /// Editor for Text annotation.
    /// </summary>
    internal class ToolboxProvider : PathManager
    {
        /// <summary>
        /// Creates Editor for Text annotation.
        /// </summary>
        /// <param name="annotation">Annotation object.</param>
        /// <param name="editor">View instance.</param>
        internal ToolboxProvider(PdfVisualTextAnnotation annotation, ConnectionEditor editor)
            : base(annotation, editor)
        {
        }

        /// <summary>
        /// Gets a value indicating what part of the
        /// annotation can be modified using mouse.
        /// </summary>
        /// <returns></returns>
        internal override int RebuildOptions()
        {
            return 0;
        }
    }

    /// <summary>
    /// Editor for text markup annotations.
    /// </summary>
    internal class EditorStream : PathManager
    {
        /// <summary>
        /// Creates Editor for text markup annotations.
        /// </summary>
        /// <param name="annotation">Annotation object.</param>
        /// <param name="editor">View instance.</param>
        internal EditorStream(PdfVisualTextMarkupAnnotation annotation, ConnectionEditor editor)
            : base(annotation, editor)
        {
        }

        /// <summary>
        /// Gets a value indicating what part of the
        /// annotation can be modified using mouse.
        /// </summary>
        /// <returns></returns>
        internal override int RebuildOptions()
        {
            return 0;
        }

        protected override void ToggleDevice(IEnumerable<ActivatorContext> tiles)
        {
            // Only strikeout markup is changed; other markup types keep their tiles as rendered.
            if (((PdfTextMarkupAnnotation)variableSet.Annotation).TextMarkupType == PdfTextMarkupAnnotationType.Strikeout)
            {
                foreach (ActivatorContext tile in tiles)
                {
                    var data = tile.ReduceMenuItem.ShowCondition;

                    for (int i = 0; i < data.Length; i++)
                    {
                        // Each pixel value is masked with 0x40FF00FF, which clears the bits of the
                        // second and fourth bytes and keeps only 0x40 of the top byte. This works
                        // in place on the tile buffer.
                        data[i] &= 0x40FF00FF;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Editor for polyline, polygon, distance measurement annotations.
    /// </summary>
    internal class ServerSettings : PathManager
    {
        /// <summary>
        /// Creates Editor for Polyline/Polygon/DistanceMeasurement annotations.
        /// </summary>
        /// <param name="annotation">Annotation object.</param>
        /// <param name="editor">View instance.</param>
        internal ServerSettings(PdfVisualPolylineAnnotation annotation, ConnectionEditor editor)
            : base(annotation, editor)
        {
        }

        /// <summary>
        /// Gets a value indicating what part of the
        /// annotation can be modified using mouse.
        /// </summary>
        /// <returns></returns>
        internal override int RebuildOptions()
        {
            return 0;
        }
    }

    /// <summary>
    /// Editor for line annotation.
    /// </summary>
    internal class ImageToken : PathManager
    {
        /// <summary>
        /// Creates Editor for Line annotation.
        /// </summary>
        /// <param name="annotation">Annotation object.</param>
        /// <param name="editor">View instance.</param>
        internal ImageToken(PdfVisualLineAnnotation annotation, ConnectionEditor editor)
            : base(annotation, editor)
        {
        }

        /// <summary>
        /// Gets a value indicating what part of the
        /// annotation can be modified using mouse.
        /// </summary>
        /// <returns></returns>
        internal override int RebuildOptions()
        {
            // Check locked state.
            if (variableSet.Annotation.Locked)
            {
                return 0;
            }

            return 255;
        }

        /// <summary>
        /// Determines whether the annotation visual
        /// rectangle at least partially falls into
        /// specified mouse area.
        /// </summary>
        /// <param name="area">Mouse area on the rendering surface.</param>
        /// <returns></returns>
        internal override bool ProcessRegistry(Rect area)
        {
            // Hit testing is done in visual page coordinates, so the mouse area is converted
            // first.
            PdfVisualRectangle cropRect = versionEnabled.FindDeployment(area);

            double areaLeft = cropRect.Left;
            double areaTop = cropRect.Top;
            double areaRight = cropRect.Left + cropRect.Width;
            double areaBottom = cropRect.Top + cropRect.Height;

            PdfPoint pdfPoint1 = ((PdfVisualLineAnnotation)variableSet).StartPoint;
            PdfPoint pdfPoint2 = ((PdfVisualLineAnnotation)variableSet).EndPoint;

            // If both end points lie on the same outer side of the area, the line cannot cross it.
            if ((pdfPoint1.X <= areaLeft && pdfPoint2.X <= areaLeft) ||
                 (pdfPoint1.Y <= areaTop && pdfPoint2.Y <= areaTop) ||
                 (pdfPoint1.X >= areaRight && pdfPoint2.X >= areaRight) ||
                 (pdfPoint1.Y >= areaBottom && pdfPoint2.Y >= areaBottom))
            {
                return false;
            }

            // A nearly vertical line would divide by almost zero, so it counts as a hit once it
            // has passed the bounding test.
            if (Math.Abs(pdfPoint2.X - pdfPoint1.X) > 0.00001)
            {
                // Line ratio
                double tg = (pdfPoint2.Y - pdfPoint1.Y) / (pdfPoint2.X - pdfPoint1.X);
                // Half the stroke width is widened by about sqrt(2) (1.41) to allow for a diagonal
                // stroke; a width of 4 gives a 2.82 margin.
                double correctLineWidth = ((PdfVisualLineAnnotation)variableSet).Line.Width / 2 * 1.41;

                // The line is tested where it meets each of the four edges of the area. A hit on
                // any edge counts.
                double projectionY = tg * (areaLeft - pdfPoint1.X) + pdfPoint1.Y;

                if (projectionY > areaTop - correctLineWidth && projectionY < areaBottom + correctLineWidth)
                {
                    return true;
                }

                projectionY = tg * (areaRight - pdfPoint1.X) + pdfPoint1.Y;

                if (projectionY > areaTop - correctLineWidth && projectionY < areaBottom + correctLineWidth)
                {
                    return true;
                }

                // Dividing by tg assumes a non-zero slope. A horizontal line gives infinity here,
                // which fails both comparisons.
                double projectionX = (areaTop - pdfPoint1.Y) / tg + pdfPoint1.X;

                if (projectionX > areaLeft - correctLineWidth && projectionX < areaRight + correctLineWidth)
                {
                    return true;
                }

                projectionX = (areaBottom - pdfPoint1.Y) / tg + pdfPoint1.X;

                if (projectionX > areaLeft - correctLineWidth && projectionX < areaRight + correctLineWidth)
                {
                    return true;
                }

                return false;

            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Called to determine whether this Editor occupies the specified rendering surface point.
        /// </summary>
        internal override bool NavigateReference(int x, int y)
        {
            bool result = base.NavigateReference(x, y);

            if (result)
            {
                PdfPoint point = versionEnabled.RebuildTextFile(x, y);                // Check segment.

                PdfPoint start = ((PdfVisualLineAnnotation)variableSet).StartPoint;
                PdfPoint end = ((PdfVisualLineAnnotation)variableSet).EndPoint;
                double width = ((PdfVisualLineAnnotation)variableSet).Line.Width;

                // Left point must be always stored in start
                if (start.X > end.X)
                {
                    double temp = start.X;
                    start.X = end.X;
                    end.X = temp;

                    temp = start.Y;
                    start.Y = end.Y;
                    end.Y = temp;
                }

                // A line is treated as horizontal or vertical when its ends differ by less than
                // one unit on that axis.
                bool isSameY = Math.Abs(start.Y - end.Y) < 1;
                bool isSameX = Math.Abs(start.X - end.X) < 1;

                // The point must lie in the segment's bounding range before its distance to the
                // line is checked.
                if ((isSameY && (point.X >= start.X && point.X <= end.X)) ||
                    (isSameX && (point.Y >= Math.Min(start.Y, end.Y) && point.Y <= Math.Max(start.Y, end.Y))) ||
                    (point.X >= start.X && point.X <= end.X && point.Y >= Math.Min(start.Y, end.Y) && point.Y <= Math.Max(start.Y, end.Y)))
                {
                    if (Math.Abs(end.X - start.X) > 0.00001)
                    {
                        double k = (start.Y - end.Y) / (double)(start.X - end.X);
                        double b = start.Y - k * start.X;

                        // This is the distance from a point to y = kx + b, |kx - y + b| / sqrt(k^2
                        // + 1). A hit needs a distance of at most the width plus 2; for k = 0 and
                        // b = 10, the point (5, 13) is 3 away.
                        result = Math.Abs(k * point.X - point.Y + b) / Math.Sqrt(k * k + 1) <= width + 2;
                    }
                    else
                    {
                        // A vertical segment only compares the horizontal distance.
                        result = Math.Abs(point.X - start.X) <= width + 2;
                    }

                }
                else
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether specified point is inside of the 12x12 square which decribes 
        /// front-end of the Editor in specific rendering surface position.
        /// </summary>
        /// <param name="x">Horizontal rendering surface position of the point being tested.</param>
        /// <param name="y">Vertical rendering surface position of the point being tested.</param>
        /// <param name="anchor">Center of the 12x12 square to be used as the front-end of the Editor.</param>
        /// <returns>True if the point is inside of the 12x12 square.</returns>
        private bool ClonePartition(double x, double y, PdfPoint anchor)
        {
            Point location = versionEnabled.FormatDrive(anchor.X, anchor.Y);
            // The handle is a 12 by 12 square centred on the anchor, reaching 6 pixels each way on
            // the surface.
            Rect frontEndRect = new Rect(versionEnabled.RegisterDrive + location.X - 6,
                                         versionEnabled.PrintToolbox + location.Y - 6, 12, 12);


            return frontEndRect.Contains(x, y);
        }

        /// <summary>
        /// Called to convert the end points of the line Editor into
        /// page coordinates and assign them to the annotation.
        /// </summary>
        /// <param name="left">Left position of Editor on the rendering surface.</param>
        /// <param name="top">Top position of Editor on the rendering surface.</param>
        internal override void ExitFunction(double left, double top)
        {
            OptionsQueue lineHelper = pathHandle as OptionsQueue;
            // Both end points are taken from the line helper and converted, then written as the
            // annotation's new points after the pixel fields are refreshed.
            Point pdfPoint1 = versionEnabled.QuoteProject.ResolveSelection(lineHelper.RebuildOptions.X, lineHelper.RebuildOptions.Y);
            Point pdfPoint2 = versionEnabled.QuoteProject.ResolveSelection(lineHelper.ProcessRegistry.X, lineHelper.ProcessRegistry.Y);

            variableSet.FindPage = true;
            uriHeader = caption.AdjustSizeWithScreenDpi(left);
            messageEnabled = caption.AdjustSizeWithScreenDpi(top);
            handlerPosition = caption.AdjustSizeWithScreenDpi(pathHandle.ActualWidth);
            syncObjectList = caption.AdjustSizeWithScreenDpi(pathHandle.ActualHeight);
            ((PdfLineAnnotation)(variableSet.Annotation)).SetPoints(new PdfPoint(pdfPoint1.X, pdfPoint1.Y), new PdfPoint(pdfPoint2.X, pdfPoint2.Y));
        }

        /// <summary>
        /// Determines whether the annotation Editor front-ends are
        /// selected at the specified mouse position.
        /// </summary>
        /// <param name="x">Horizontal mouse position.</param>
        /// <param name="y">Vertical mouse position.</param>
        /// <param name="area">Mouse area.</param>
        /// <returns></returns>
        internal override DatabaseLoader IncreaseToolbar(int x, int y, Rect area)
        {
            // A hit on either end handle selects the end point; anywhere else gives the default
            // result.
            return ClonePartition(x, y, ((PdfVisualLineAnnotation)variableSet).StartPoint) ||
                ClonePartition(x, y, ((PdfVisualLineAnnotation)variableSet).EndPoint) ?
               DatabaseLoader.pathHeader : DatabaseLoader.logPosition;
        }

        /// <summary>
        /// Provides abilities to undo annotation position and 
        /// size change.
        /// </summary>
        internal override ClientToken DisposeResource(object state)
        {
            Point start = (Point)state;
            // isEnd is 1 unless the press started on the start handle, so a press away from both
            // handles is treated as moving the end.
            int isEnd = !ClonePartition(start.X, start.Y, ((PdfVisualLineAnnotation)variableSet).StartPoint) ? 1 : 0;

            DiskResolver resolver = new DiskResolver(caption as PdfDocumentView, this);
            PdfPoint startPoint = ((PdfVisualLineAnnotation)variableSet).StartPoint;
            PdfPoint endPoint = ((PdfVisualLineAnnotation)variableSet).EndPoint;
            Point startLocation = versionEnabled.FormatDrive(startPoint.X, startPoint.Y);
            Point endLocation = versionEnabled.FormatDrive(endPoint.X, endPoint.Y);

            // The resolver gets the chosen end and both end points in surface coordinates as they
            // are before the change.
            resolver.FindDeployment(new object[] { isEnd, new Point[] { startLocation, endLocation } });

            return resolver;
        }

        /// <summary>
        /// Provides a resize editor matching the resize handle style of the view.
        /// </summary>
        internal override DeviceEditor SavePlugin(int handle, bool modifier)
        {
            (pathHandle as OptionsQueue).IncreaseToolbar();

            DeviceEditor resultEditor = null;
            PdfDocumentView view = caption as PdfDocumentView;

            if (view != null)
            {
                switch (view.ResizeHandleStyle)
                {
                    case ResizeHandleStyle.Round:
                        resultEditor = new TextFileList(pathHandle as CommandSite, handle, modifier);
                        break;

                    case ResizeHandleStyle.Square:
                        resultEditor = new PageDictionary(pathHandle as CommandSite, handle, modifier);
                        break;

                    case ResizeHandleStyle.Diamond:
                        resultEditor = new SolutionDesigner(pathHandle as CommandSite, handle, modifier);
                        break;
                }
            }

            return resultEditor;
        }

        /// <summary>
        /// Provides an annotation Editor helper for calling viewer object and
        /// allowing touch input.
        /// </summary>
        /// <returns></returns>
        internal override CommandSite ListStream()
        {
            return new OptionsQueue(this);
        }
    }

    /// <summary>
    /// Editor for rubber stamp annotation.
    /// </summary>
    internal class SolutionTree : PathManager
    {
        /// <summary>
        /// Creates Editor for rubber stamp annotation.
        /// </summary>
        /// <param name="annotation">Annotation object.</param>
        /// <param name="editor">View instance.</param>
        internal SolutionTree(PdfVisualRubberStampAnnotation annotation, ConnectionEditor editor)
            : base(annotation, editor)
        {
        }

        /// <summary>
        /// Gets a value indicating what part of the
        /// annotation can be modified using mouse.
        /// </summary>
        /// <returns></returns>
        internal override int RebuildOptions()
        {
            var options = 255;

            if (variableSet.ReduceNode == true)
            {
                // Without the lock, a set ReduceNode flag limits the options to 170 instead of
                // 255. The lock check still wins.
                options = 170;
            }

            // Check locked state.
            if (variableSet.Annotation.Locked)
            {
                return 0;
            }

            return options;
        }
    }

    /// <summary>
    /// Editor class for Link annotation.
    /// </summary>
    internal class ProjectSet : PathManager
    {
        /// <summary>
        /// Initializes a new annotation Editor for Link annotation.
        /// </summary>
        /// <param name="annotation">Link annotation to be managed.</param>
        /// <param name="editor">View instance.</param>
        internal ProjectSet(PdfVisualLinkAnnotation annotation, ConnectionEditor editor)
            : base(annotation, editor)
        {
        }

        /// <summary>
        /// Gets a value indicating what part of the
        /// annotation can be modified using mouse.
        /// </summary>
        /// <returns></returns>
        internal override int RebuildOptions()
        {
            // Check locked state.
            if (variableSet.Annotation.Locked)
            {
                return 0;
            }

            return 255;
        }

        /// <summary>
        /// Provides an annotation editor helper for the link annotation.
        /// </summary>
        /// <returns></returns>
        internal override CommandSite ListStream()
        {
            return new ToolboxEventArgs(this);
        }
    }
}
