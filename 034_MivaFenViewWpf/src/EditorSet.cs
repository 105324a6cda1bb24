/*
 * Models one annotation placed on a page view. UncheckAddin sizes it in pixels from the page's
 * image box at a scale factor and offsets it by converted page coordinates. Those offset bounds
 * drive the hit tests, the visibility checks and the 512-pixel tiling in OpenMenu, which hands
 * visible tiles to the tile manager and queryInstance. SetVisualBounds goes the other way, writing
 * edited pixel bounds back into the annotation's rectangle. The static Add picks a subclass by
 * annotation type, and by field type for widgets.
 */
using System.Windows.Controls;
using System.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.View.Forms;
using MivaFen.Forms;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf {
    internal class EditorSet : MethodToken {
        protected NodeFactory config;
        protected PdfVisualAnnotation visualAnnotation;
        /// <summary>
        /// Width over height of the annotation's visual rectangle, computed once in the constructor
        /// and not updated afterwards.
        /// </summary>
        private double pageAspectRatio;
        /// <summary>
        /// Pixel size at the last baseline; SetPrevRatio divides the current size by it, and
        /// UncheckAddin resets it to the new size.
        /// </summary>
        private int prevWidth;
        private int prevHeight;
        private double zoomRatioX;
        private double zoomRatioY;
        private object manipulatorContext;

        protected EditorSet(PdfVisualAnnotation annotation, NodeFactory config) {
            this.config = config;
            visualAnnotation = annotation;
            zoomRatioX = zoomRatioY = 1d;
            pageAspectRatio = annotation.VisualRectangle.Width / annotation.VisualRectangle.Height;
        }

        internal NodeFactory Configuration {
            get {
                return config;
            }
            set {
                config = value;
            }
        }

        internal PdfVisualAnnotation Annotation {
            get {
                return visualAnnotation;
            }
            set {
                visualAnnotation = value;
            }
        }

        internal double PageAspectRatio {
            get {
                return pageAspectRatio;
            }
        }

        /// <summary>
        /// Pixel x of the left edge: the annotation offset plus config.DeleteMethod, the same sum
        /// used for hit testing and visibility.
        /// </summary>
        internal int Left {
            get {
                return optionsCount + config.DeleteMethod;
            }
        }

        internal int Top {
            get {
                return namesID + config.UncheckFile;
            }
        }

        /// <summary>
        /// Rebases the annotation's standard rectangle at the origin so only its size remains; LLX
        /// 100, LLY 200, URX 300, URY 260 becomes (0, 0, 200, 60).
        /// </summary>
        internal override PdfStandardRectangle TestPackage {
            get {
                PdfStandardRectangle standardRect = visualAnnotation.Annotation.Page.ConvertVisualRectangleToStandardRectangle(visualAnnotation.Annotation.VisualRectangle);
                standardRect = new PdfStandardRectangle(0, 0, standardRect.URX - standardRect.LLX, standardRect.URY - standardRect.LLY);
                return standardRect;
            }
        }

        internal override int DeployTreeNode {
            get {
                return visualAnnotation.Annotation.Page.Rotation;
            }
        }

        internal object ManipulatorContext {
            get {
                return manipulatorContext;
            }
            set {
                manipulatorContext = value;
            }
        }

        /// <summary>
        /// Needs UncheckAddin to have set prevWidth and prevHeight. A width of 300 against a
        /// previous 200 gives a zoomRatioX of 1.5. When render is true, the current size becomes
        /// the new baseline, so an unchanged size yields 1 on the next call.
        /// </summary>
        internal void SetPrevRatio(bool render) {
            zoomRatioX = (double)activeName / (double)prevWidth;
            zoomRatioY = (double)categoryLength / (double)prevHeight;
            if (render) {
                prevWidth = activeName;
                prevHeight = categoryLength;
            }
        }

        internal virtual ComponentDesigner CreateDesigner() {
            return new ComponentDesigner(this);
        }

        /// <summary>
        /// Tests the whole offset bounds against a viewport rectangle placed at the origin.
        /// </summary>
        internal override bool GenerateComponent(int viewPortWidth, int viewPortHeight) {
            return GenerateComponent(config.DeleteMethod + optionsCount, config.UncheckFile + namesID, activeName,
                categoryLength, 0, 0, viewPortWidth, viewPortHeight);
        }

        /// <summary>
        /// Updates namesCache first through ChangeFunction when storeInCache is set. It continues
        /// only when wrapperSet is true and queryInstance reports the same zoom; with no
        /// queryInstance the reported zoom is 0. With a configuration, the nodes are prepared and
        /// passed to queryInstance; without one, they are disposed.
        /// </summary>
        internal override void RebuildPartition(System.Collections.Generic.IEnumerable<ConfigEventArgs> nodes, bool storeInCache, int zoom, object state) {
            if (storeInCache) {
                ChangeFunction(nodes, true, zoom);
            }

            int activeViewZoom = (queryInstance != null ? queryInstance.SortAction() : 0);
            if ((!wrapperSet || (activeViewZoom != zoom))) {
                return;
            }
            if (config != null) {
                foreach (var node in nodes) {
                    node.TestPackage();
                }

                PrepareForRender(nodes);

                if (queryInstance != null) {
                    queryInstance.BuildBuilder(nodes);
                }
            } else {
                foreach (var node in nodes) {
                    node.Dispose();
                }
            }
        }

        /// <summary>
        /// Hook for subclasses to adjust nodes just before they reach queryInstance; empty here.
        /// </summary>
        protected virtual void PrepareForRender(System.Collections.Generic.IEnumerable<ConfigEventArgs> nodes) {
        }

        /// <summary>
        /// Recomputes pixel geometry for a new zoom, using UserUnit * hScaleFactor on both axes. An
        /// image box of [10, 20, 210, 80] gives width 200 and height 60, with 10 and 20 kept as its
        /// origin. The previous sizes and ratios restart from the new size, and the page offset
        /// comes from config.ExitVector truncated to int.
        /// </summary>
        internal override void UncheckAddin(int nextZoom, double hScaleFactor) {
            parentWrapper++;
            syncObjectID = nextZoom;
            PdfPage page = visualAnnotation.Annotation.Page;
            PdfVisualRectangle visualRect = visualAnnotation.Annotation.VisualRectangle;
            int[] rect = PdfPageRenderer.GetImageBoxForVisual(page.ConvertVisualRectangleToStandardRectangle(visualRect), page.Rotation, page.UserUnit * hScaleFactor, page.UserUnit * hScaleFactor);
            activeName = rect[2] - rect[0];
            prevWidth = activeName;
            categoryLength = rect[3] - rect[1];
            prevHeight = categoryLength;
            outputToken = rect[0];
            previousVersion = rect[1];
            Point p = config.ExitVector(visualRect.Left, visualRect.Top);
            optionsCount = (int)p.X;
            namesID = (int)p.Y;
            zoomRatioX = zoomRatioY = 1d;
        }

        /// <summary>
        /// Half-open hit test: with an x offset of 100 and width 50, x = 100 hits and x = 150
        /// misses; y works the same way against categoryLength.
        /// </summary>
        internal override bool OrderEmulator(int x, int y) {
            return (((x >= (config.DeleteMethod + optionsCount)) && (x < ((config.DeleteMethod + optionsCount) + activeName))) &&
                    ((y >= (config.UncheckFile + namesID)) && (y < ((config.UncheckFile + namesID) + categoryLength))));
        }

        internal virtual bool Contains(Rect rect) {
            return GenerateComponent((int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height, config.DeleteMethod + optionsCount, config.UncheckFile + namesID, activeName, categoryLength);
        }

        /// <summary>
        /// Cuts the pixel bounds into 512-pixel tiles, rounding the count up: width 1100 and height
        /// 300 give 3 columns and 1 row, the last column 76 pixels wide. Only tiles visible in the
        /// viewport are kept, keyed by tile.HideServer, and Dictionary.Add throws on a repeated
        /// key. A zero size yields no tiles, so both counts compared below are 0 and SortTextFile
        /// still runs.
        /// </summary>
        internal override void OpenMenu(int zoom, int viewZoom, int viewPortWidth, int viewPortHeight) {
            PdfDocumentView view = config.ChangeToolbar;

            Dictionary<long, ConfigEventArgs> tilesToRender = new Dictionary<long, ConfigEventArgs>();
            int vTiles = (categoryLength + 512 - 1) / 512;
            int hTiles = (activeName + 512 - 1) / 512;
            for (int ny = 0; ny < vTiles; ny++) {
                for (int nx = 0; nx < hTiles; nx++) {
                    var left = nx * 512;
                    var top = ny * 512;
                    var w = Math.Min(activeName - left, 512);
                    var h = Math.Min(categoryLength - top, 512);
                    if (GenerateComponent(config.DeleteMethod + optionsCount + left, config.UncheckFile + namesID + top, w, h, 0, 0, viewPortWidth, viewPortHeight)) {
                        ConfigEventArgs tile = new ConfigEventArgs(this, zoom, viewZoom, ny, nx, w, h);

                        tilesToRender.Add(tile.HideServer, tile);
                    }
                }
            }

            if ((queryInstance != null) && (queryInstance.SortAction() == zoom)) {
                queryInstance.InsertAction(tilesToRender);
                queryInstance.DeployTreeNode(tilesToRender);
            }

            // Pixels per PDF point: zoom 150 at 96 dpi gives 1.5 * 96 / 72 = 2; the vertical
            // factor uses the same formula.
            double hScaleFactor = (view.Zoom / 100d * view.ActiveDpi / 72d);
            double vScaleFactor = (view.Zoom / 100d * view.ActiveDpi / 72d);
            Dictionary<long, ConfigEventArgs> nodesToRender = view.TileManager.ProcessBuilder(tilesToRender, namesCache, zoom, hScaleFactor, vScaleFactor);
            List<ConfigEventArgs> lst = new List<ConfigEventArgs>();
            // Only nodes whose EditSolution is false go to queryInstance; if every requested tile
            // came back that way, SortTextFile is called.
            foreach (var n in nodesToRender) {
                if (!n.Value.EditSolution) {
                    lst.Add(n.Value);
                }
            }

            if (queryInstance != null) {
                queryInstance.BuildBuilder(lst);
                if ((lst.Count == tilesToRender.Count)) {
                    queryInstance.SortTextFile();
                }
            }
        }

        internal override void HideServer(int zoom) {
            namesCache.EnableNetwork(zoom);
        }

        /// <summary>
        /// Tile visibility test: the tile's position inside the annotation plus the annotation's
        /// offsets, checked against the viewport at the origin.
        /// </summary>
        internal override bool DeleteBookmark(ConfigEventArgs node, int viewPortWidth, int viewPortHeight) {
            return GenerateComponent(node.QuoteBitmap + optionsCount + config.DeleteMethod,
                node.LoadView + namesID + config.UncheckFile,
                node.CloseBuilder, node.OrderMenu, 0, 0, viewPortWidth, viewPortHeight);
        }

        /// <summary>
        /// With cached entries the nodes go to namesCache.FindView; with an empty cache
        /// queryInstance is asked to SortTextFile instead.
        /// </summary>
        protected override void ChangeFunction(IEnumerable<ConfigEventArgs> nodesToRender, bool forceRatiosUpdate, int zoom) {
            if (namesCache.CloneMenu > 0) {
                namesCache.FindView(nodesToRender);
            }

            if ((namesCache.CloneMenu == 0) && (queryInstance != null)) {
                queryInstance.SortTextFile();
            }
        }

        internal void ResetTransformations() {
        }

        internal void IncreaseHighResImages() {
        }

        /// <summary>
        /// At zoom 0, PublishStub is counted up first. The current size then becomes the ratio
        /// baseline, and the tile manager is given the annotation's ReplaceBuilder. Tiles are then
        /// requested for the view's zoom and its client size truncated to int.
        /// </summary>
        internal void BeginPageUpdateHighResImages(int zoom) {
            if (zoom == 0) {
                PublishStub++;
            }
            SetPrevRatio(true);
            variableInstance.TileManager.UncheckStore(visualAnnotation.ReplaceBuilder);

            OpenMenu(zoom, variableInstance.Zoom, (int)variableInstance.AvailableClientSize.Width, (int)variableInstance.AvailableClientSize.Height);
        }

        /// <summary>
        /// Converts the local top-left and queryInstance's actual size through config.ShowAssistant
        /// into a visual rectangle, and sets the pixel fields from the same values through
        /// CheckSolution.
        /// </summary>
        internal virtual void SetVisualBounds(double localLeft, double localTop) {
            Point upperLeftVisual = config.ShowAssistant.SortPackage(localLeft, localTop);
            Point lowerRightVisual = config.ShowAssistant.SortPackage(queryInstance.ActualWidth, queryInstance.ActualHeight);
            PdfVisualRectangle visualRect = new PdfVisualRectangle(upperLeftVisual.X, upperLeftVisual.Y, lowerRightVisual.X, lowerRightVisual.Y);
            visualAnnotation.FormatQueue = true;
            optionsCount = variableInstance.CheckSolution(localLeft);
            namesID = variableInstance.CheckSolution(localTop);
            activeName = variableInstance.CheckSolution(queryInstance.ActualWidth);
            categoryLength = variableInstance.CheckSolution(queryInstance.ActualHeight);
            // An annotation with a standard appearance and SortPackage set takes the new visual
            // rectangle directly; any other gets the rectangle written into its Rect entry as
            // [LLX, LLY, URX, URY] in standard page coordinates.
            if (visualAnnotation.Annotation.HasStandardAppearance) {
                if (visualAnnotation.SortPackage) {
                    visualAnnotation.Annotation.VisualRectangle = visualRect;
                    return;
                }
            }
            PdfStandardRectangle standardRect = visualAnnotation.Annotation.Page.ConvertVisualRectangleToStandardRectangle(visualRect);
            visualAnnotation.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { standardRect.LLX,
                standardRect.LLY, standardRect.URX, standardRect.URY });
        }

        /// <summary>
        /// Defaults that subclasses override: no zoom, the userDataAvailable site and no editor.
        /// </summary>
        internal virtual int Zoom() {
            return 0;
        }

        internal virtual FileSite GetHitSite(int x, int y, Rect bounds) {
            return FileSite.userDataAvailable;
        }

        internal virtual PackageTable CreateEditor(object context) {
            return null;
        }

        /// <summary>
        /// Builds the resize handle class for the view's handle style, passing queryInstance as a
        /// ComponentDesigner; any other style returns null.
        /// </summary>
        internal virtual IconFactory SetProperty(int width, bool webFarm) {
            IconFactory result = null;
            switch (variableInstance.ResizeHandleStyle) {
            case ResizeHandleStyle.Round:
                result = new NodeList(queryInstance as ComponentDesigner, width, webFarm);
                break;

            case ResizeHandleStyle.Square:
                result = new ToolboxEditor(queryInstance as ComponentDesigner, width, webFarm);
                break;

            case ResizeHandleStyle.Diamond:
                result = new ConfigSettings(queryInstance as ComponentDesigner, width, webFarm);
                break;
            }
            return result;
        }

        /// <summary>
        /// Chooses the subclass by annotation type: Square and Rectangle share DomainList, and
        /// Polyline, Polygon and Caret share TeltanexHelper. Widgets split by field type, with
        /// check boxes and radio buttons going to StubHelper and other fields to PartitionFactory.
        /// A widget that is not a PdfVisualFieldWidget, and any unlisted type, gets a plain
        /// EditorSet.
        /// </summary>
        internal static EditorSet Add(PdfVisualAnnotation annotation, NodeFactory config) {
            EditorSet entry = null;
            switch (annotation.Annotation.Type) {
            case PdfAnnotationType.Text:
                entry = new DirectoryLoader(annotation as PdfVisualTextAnnotation, config);
                break;

            case PdfAnnotationType.FileAttachment:
                entry = new NodeConverter(annotation as PdfVisualFileAttachmentAnnotation, config);
                break;

            case PdfAnnotationType.Circle:
                entry = new MethodScope(annotation as PdfVisualCircleAnnotation, config);
                break;

            case PdfAnnotationType.Square:
            case PdfAnnotationType.Rectangle:
                entry = new DomainList(annotation as PdfVisualSquareAnnotation, config);
                break;

            case PdfAnnotationType.Link:
                entry = new ActivityList(annotation as PdfVisualLinkAnnotation, config);
                break;

            case PdfAnnotationType.Stamp:
                entry = new DiskLayout(annotation as PdfVisualRubberStampAnnotation, config);
                break;

            case PdfAnnotationType.Line:
                entry = new DeviceSerializer(annotation as PdfVisualLineAnnotation, config);
                break;

            case PdfAnnotationType.Ink:
                entry = new ConfigTable(annotation as PdfVisualInkAnnotation, config);
                break;

            case PdfAnnotationType.Polyline:
            case PdfAnnotationType.Polygon:
            case PdfAnnotationType.Caret:
                entry = new TeltanexHelper(annotation as PdfVisualPolylineAnnotation, config);
                break;

            case PdfAnnotationType.TextMarkup:
                entry = new ContextEditor(annotation as PdfVisualTextMarkupAnnotation, config);
                break;

            case PdfAnnotationType.FreeText:
                entry = new SelectionQueue(annotation as PdfVisualFreeTextAnnotation, config);
                break;

            case PdfAnnotationType.Widget:
                PdfVisualFieldWidget fieldWidgetVisual = annotation as PdfVisualFieldWidget;
                if (fieldWidgetVisual != null) {
                    PdfFieldType fieldType = fieldWidgetVisual.Widget.Field.Type;
                    switch (fieldType) {
                    case PdfFieldType.CheckBox:
                    case PdfFieldType.RadioButton:
                        entry = new StubHelper(fieldWidgetVisual as PdfVisualCheckWidget, config);
                        break;

                    default:
                        entry = new PartitionFactory(fieldWidgetVisual, config);
                        break;
                    }
                } else {
                    entry = new EditorSet(annotation, config);
                }
                break;

            default:
                entry = new EditorSet(annotation, config);
                break;
            }
            return entry;
        }
    }
}
