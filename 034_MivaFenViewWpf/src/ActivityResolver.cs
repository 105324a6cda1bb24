/*
 * Keeps the working state for resizing one PDF annotation on screen: its pixel size, where its
 * background area sits relative to the view, the size it had before, and how much that size has
 * changed. RebuildMemory measures the annotation's image box at the current scale and resets the
 * change ratios to 1. EnableAssembly applies a new position and size and writes the new bounds
 * back into the annotation. RebuildNode then records the change, clears cached tiles and calls
 * SortEmulator, which cuts the area into 512-pixel tiles and passes them to the view's tile
 * manager. The static DisableDatabase factory picks a subclass based on the annotation type, and
 * each subclass can override the virtual members.
 */
namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents a resizing adorner.
    /// </summary>
    internal class ActivityResolver : LineDictionary
    {
        /// <summary>
        /// Reference to a PDF view.
        /// </summary>
        protected DeploymentProvider firstAddress;
        /// <summary>
        /// Annotation view.
        /// </summary>
        protected global::MivaFen.View.Annotations.PdfVisualAnnotation lastFont;
        /// <summary>
        /// Aspect ratio.
        /// </summary>
        private double childManager;
        /// <summary>
        /// Previous annotation width.
        /// </summary>
        private int filterDisposed;
        /// <summary>
        /// Previous annotation height.
        /// </summary>
        private int previousOptions;
        /// <summary>
        /// Percentage annotation width change.
        /// </summary>
        private double parentSyncObject;
        /// <summary>
        /// Percentage annotation height change.
        /// </summary>
        private double versionInstance;
        /// <summary>
        /// Resize is in progress.
        /// </summary>
        private bool optionsLength;
        /// <summary>
        /// Initializes a new instance of the ActivityResolver class.
        /// </summary>
        protected ActivityResolver(global::MivaFen.View.Annotations.PdfVisualAnnotation lastFont, DeploymentProvider keywordsDisposed)
        {
            // The view reference may later be set to null through HideOutline; DisconnectProject
            // treats a null view as meaning the builder is closed and disposes its tiles.
            this.firstAddress = keywordsDisposed;
            this.lastFont = lastFont;
            // Both change ratios start at 1, meaning the size has not changed, so a redraw before
            // any resize applies no scaling.
            this.versionInstance = this.parentSyncObject = 1;
            // The aspect ratio is fixed once, from the visual rectangle at construction, and is
            // only read afterwards through EditTextFile; later resizes do not update it.
            this.childManager = lastFont.VisualRectangle.Width / lastFont.VisualRectangle.Height;
        }
        /// <summary>
        /// Reference to a PDF view.
        /// </summary>
        internal DeploymentProvider HideOutline
        {
            get
            {
                return this.firstAddress;
            }
            set
            {
                this.firstAddress = value;
            }
        }
        /// <summary>
        /// Annotation view.
        /// </summary>
        internal global::MivaFen.View.Annotations.PdfVisualAnnotation HideDrive
        {
            get
            {
                return this.lastFont;
            }
            set
            {
                this.lastFont = value;
            }
        }
        /// <summary>
        /// Annotation aspect ratio.
        /// </summary>
        internal double EditTextFile
        {
            get
            {
                return this.childManager;
            }
        }
        /// <summary>
        /// Gets the current left.
        /// </summary>
        internal int IncreaseImage
        {
            get
            {
                // Adds the view's UpdateConfig offset to the stored left of the background area,
                // giving the same left edge that BuildMethod and RegisterControl compute inline.
                return this.previousPath + this.firstAddress.UpdateConfig;
            }
        }
        /// <summary>
        /// Gets the current top.
        /// </summary>
        internal int IncreaseReference
        {
            get
            {
                return this.currentCategory + this.firstAddress.BuildDomain;
            }
        }
        /// <summary>
        /// Gets the current background area.
        /// </summary>
        internal override global::MivaFen.Graphics.PdfStandardRectangle SelectMethod
        {
            get
            {
                // Converts the annotation's visual rectangle to page (standard) coordinates, so
                // the result follows the page's coordinate system and not the screen's.
                global::MivaFen.Graphics.PdfStandardRectangle lineString = this.lastFont.Annotation.Page.ConvertVisualRectangleToStandardRectangle(this.lastFont.Annotation.VisualRectangle);
                // Moves the rectangle to the origin and keeps only its size; for example LLX 100,
                // URX 250, LLY 40, URY 90 becomes (0, 0, 150, 50).
                lineString = new global::MivaFen.Graphics.PdfStandardRectangle(0, 0, lineString.URX - lineString.LLX, lineString.URY - lineString.LLY);
                return lineString;
            }
        }
        /// <summary>
        /// Gets the current rotation.
        /// </summary>
        internal override int ClonePane
        {
            get
            {
                return this.lastFont.Annotation.Page.Rotation;
            }
        }
        /// <summary>
        /// Resize is in progress.
        /// </summary>
        internal bool RebuildActivator
        {
            get
            {
                return this.optionsLength;
            }
            set
            {
                this.optionsLength = value;
            }
        }
        internal bool AddReference { get; set; }
        internal object ResolvePackage { get; set; }
        /// <summary>
        /// Saves previous size and calculates percentage change.
        /// </summary>
        /// <param name="resizes">Indicates whether resize is in progress.</param>
        internal void ChangePane(bool resizes)
        {
            // Each ratio is the current size divided by the stored previous size; for example
            // width 300 against a previous 200 gives 1.5. The cast makes this a double division,
            // so a previous size of 0 gives infinity or NaN instead of an exception.
            this.parentSyncObject = (double)this.lockInitialized / this.filterDisposed;
            this.versionInstance = (double)this.firstSession / this.previousOptions;
            // Only when resizes is true does the current size become the new baseline, so the next
            // call measures change from here; with false the baseline stays put and repeated calls
            // return the same ratios.
            if (resizes)
            {
                this.filterDisposed = this.lockInitialized;
                this.previousOptions = this.firstSession;
            }
        }
        internal virtual PartitionStack DisableRegistry()
        {
            // The new PartitionStack receives this resolver as its owner.
            return new PartitionStack(this);
        }
        internal override bool RegisterControl(int currentLeft, int currentTop)
        {
            // Passes the background area's rectangle in view coordinates with its current width
            // and height, plus a zero-size rectangle at the given point, to the eight-argument
            // overload.
            return this.RegisterControl(this.firstAddress.UpdateConfig + this.previousPath, this.firstAddress.BuildDomain + this.currentCategory, this.lockInitialized, this.firstSession, 0, 0, currentLeft, currentTop);
        }
        internal override void DisconnectProject(System.Collections.Generic.IEnumerable<TreeNodeScope> tileColumn, bool debug, int sync)
        {
            if (debug == true)
            {
                // With debug set, UncheckDisk runs first, and the method then goes on to the
                // tiling checks below.
                this.UncheckDisk(tileColumn, true, sync);
            }

            // Annotation tiling was started but it not finished yet.
            int wildcard = this.nameSet != null ? this.nameSet.GenerateXmlFile() : 0;
            // Exits unless tiling has been flagged through timerSet and the adorner's current
            // GenerateXmlFile value matches sync; when nameSet is null that value is 0, so only a
            // sync of 0 can pass.
            if (this.timerSet == false || wildcard != sync)
            {
                return;
            }

            // Repaint active tiles.
            if (this.firstAddress != null)
            {
                foreach (TreeNodeScope tileInfo in tileColumn)
                {
                    tileInfo.RemoveSolution();
                }

                // The FreeReference hook runs after every tile's RemoveSolution call and before
                // the adorner receives the tiles through UncheckVector.
                this.FreeReference(tileColumn);
                if (this.nameSet != null)
                {
                    this.nameSet.UncheckVector(tileColumn);
                }
            }

            // Destroy tiles if annotation builder is closed.
            else
            {
                foreach (TreeNodeScope tileInfo in tileColumn)
                {
                    tileInfo.Dispose();
                }
            }
        }
        /// <summary>
        /// Called from DisconnectProject with the tiles being repainted; the base version does
        /// nothing.
        /// </summary>
        protected virtual void FreeReference(System.Collections.Generic.IEnumerable<TreeNodeScope> tileColumn)
        {
            // Hook for derived classes.
        }
        internal override void RebuildMemory(int column, double remainingW)
        {
            // Bumps the counter and stores the column before any size is measured; both come from
            // the base class.
            this.cancelInitialized++;

            this.address = column;

            // Calculates annotation maximum bounding box.
            PdfPage attrPage = this.lastFont.Annotation.Page;
            global::MivaFen.Graphics.PdfVisualRectangle attrRect = this.lastFont.Annotation.VisualRectangle;
            // Asks the renderer for the pixel box of the annotation's page-space rectangle at the
            // page rotation, scaling both axes by the page UserUnit times remainingW. Entries 0
            // and 1 are the left and top, and entries 2 and 3 are the right and bottom.
            int[] param = global::MivaFen.Rendering.PdfPageRenderer.GetImageBoxForVisual(attrPage.ConvertVisualRectangleToStandardRectangle(attrRect), attrPage.Rotation, attrPage.UserUnit * remainingW, attrPage.UserUnit * remainingW);

            // Width and height are the box's right minus left and bottom minus top. The previous
            // size is set to the same values so that a ChangePane call right after this returns
            // ratios of 1.
            this.lockInitialized = param[2] - param[0];
            this.filterDisposed = this.lockInitialized;
            this.firstSession = param[3] - param[1];
            this.previousOptions = this.firstSession;

            // Calculates annotation location.
            this.fontEnabled = param[0];
            this.previousLock = param[1];

            // Save current background area location, width and height.
            System.Windows.Point lname = this.firstAddress.HideStore(attrRect.Left, attrRect.Top);
            // The view-space position is truncated to int; every later hit test and tile position
            // adds the view's offsets to these two values.
            this.previousPath = (int)lname.X;
            this.currentCategory = (int)lname.Y;

            // Reset aspect ratio related variables to prepare new resizing.
            this.parentSyncObject = this.versionInstance = 1;
        }
        internal override bool BuildMethod(int column, int bagColumn)
        {
            // Hit test with half-open bounds: the left and top edges are inside, the right and
            // bottom edges are not. With a view left of 10 and a width of 20, x from 10 to 29 hits
            // and 30 does not.
            if (column >= this.firstAddress.UpdateConfig + this.previousPath)
            {
                if (column < this.firstAddress.UpdateConfig + this.previousPath + this.lockInitialized)
                {
                    if (bagColumn >= this.firstAddress.BuildDomain + this.currentCategory)
                    {
                        return bagColumn < this.firstAddress.BuildDomain + this.currentCategory + this.firstSession;
                    }
                }
            }

            return false;
        }
        internal virtual bool CopyForm(System.Windows.Rect keyTable)
        {
            // The casts truncate the Rect's values to int before comparing it with the background
            // area's view-space rectangle.
            return this.RegisterControl((int)keyTable.Left, (int)keyTable.Top, (int)keyTable.Width, (int)keyTable.Height, this.firstAddress.UpdateConfig + this.previousPath, this.firstAddress.BuildDomain + this.currentCategory, this.lockInitialized, this.firstSession);
        }
        internal override void SortEmulator(int column, int bagColumn, int sync, int bag)
        {
            PdfDocumentView renderer = this.firstAddress.ExitDomain;

            // Build annotation tiling range.
            global::System.Collections.Generic.Dictionary<long, TreeNodeScope> tiles = new global::System.Collections.Generic.Dictionary<long, TreeNodeScope>();
            // Ceiling division into 512-pixel tiles; a height of 1100 gives (1100 + 511) / 512 = 3
            // rows, and the last row is min(1100 - 1024, 512) = 76 pixels high. A width or height
            // of 0 produces no tiles.
            int numRows = (this.firstSession + 512 - 1) / 512;
            int numColumns = (this.lockInitialized + 512 - 1) / 512;
            for (int row = 0; row < numRows; row++)
            {
                for (int col = 0; col < numColumns; col++)
                {
                    // Calculate annotation tile corners.
                    int xPos = col * 512;
                    int yPos = row * 512;
                    int width = global::System.Math.Min(this.lockInitialized - xPos, 512);
                    int height = global::System.Math.Min(this.firstSession - yPos, 512);

                    // Add tile to the processing tiles range.
                    if (this.RegisterControl(this.firstAddress.UpdateConfig + this.previousPath + xPos, this.firstAddress.BuildDomain + this.currentCategory + yPos, width, height, 0, 0, sync, bag) == true)
                    {
                        TreeNodeScope tileInfo = new TreeNodeScope(this, column, bagColumn, row, col, width, height);
                        // Tiles are keyed by their RebuildMemory value; Dictionary.Add throws if
                        // two tiles share a key.
                        tiles.Add(tileInfo.RebuildMemory, tileInfo);
                    }
                }
            }

            // Attach tiles to the current annotation tiling metadata.
            if (this.nameSet != null)
            {
                // Tiles are given to the adorner only when its current GenerateXmlFile value
                // equals the column being drawn.
                if (this.nameSet.GenerateXmlFile() == column)
                {
                    this.nameSet.ChangeNode(tiles);
                    this.nameSet.AttachPartition(tiles);
                }
            }

            // Calculate annotation tile scale with regard to PDF document scale.
            double docScaleX = renderer.Zoom / 100d * renderer.ActiveDpi / 72d;
            double docScaleY = renderer.Zoom / 100d * renderer.ActiveDpi / 72d;
            global::System.Collections.Generic.Dictionary<long, TreeNodeScope> lines = renderer.TileManager.FormatAssistant(tiles, userDataID, column, docScaleX, docScaleY);

            // Process unlocked tiles when repainting completed partially.
            global::System.Collections.Generic.List<TreeNodeScope> unlockedTiles = new global::System.Collections.Generic.List<TreeNodeScope>();
            foreach (global::System.Collections.Generic.KeyValuePair<long, TreeNodeScope> entry in lines)
            {
                // Only tiles whose DetachLine flag is false in the tile manager's result are
                // handed on to the adorner.
                if (entry.Value.DetachLine == false)
                {
                    unlockedTiles.Add(entry.Value);
                }
            }

            // Process unlocked tiles once repainting has been completed.
            if (this.nameSet != null)
            {
                this.nameSet.UncheckVector(unlockedTiles);
                // When the count of unlocked tiles equals the count of tiles built, ResolvePath
                // runs; with no tiles at all, both counts are 0 and it still runs.
                if (unlockedTiles.Count == tiles.Count)
                {
                    this.nameSet.ResolvePath();
                }
            }
        }
        internal override void CheckFunction(int column)
        {
            this.userDataID.ProcessReference(column);
        }
        internal override bool ViewDevice(TreeNodeScope tileInfo, int x, int y)
        {
            return this.RegisterControl(tileInfo.BuildMethod + this.previousPath + this.firstAddress.UpdateConfig, tileInfo.ViewMemory + this.currentCategory + this.firstAddress.BuildDomain, tileInfo.CopyForm, tileInfo.EnableAssembly, 0, 0, x, y);
        }
        protected override void UncheckDisk(System.Collections.Generic.IEnumerable<TreeNodeScope> tileColumn, bool debug, int sync)
        {
            // The EnableMenuItem count is read again for the second check, so if ResolveNode
            // brings it to 0, ResolvePath also runs in the same call.
            if (this.userDataID.EnableMenuItem > 0)
            {
                this.userDataID.ResolveNode(tileColumn);
            }

            if (this.userDataID.EnableMenuItem == 0 && this.nameSet != null)
            {
                this.nameSet.ResolvePath();
            }
        }

        internal void AttachConfig()
        {
        }

        internal void ResolveView()
        {
        }
        internal void RebuildNode(int column)
        {
            // The RegisterAssistant counter goes up only for column 0.
            if (column == 0)
            {
                this.RegisterAssistant++;
            }

            // Save current size and calculate percentage change.
            this.ChangePane(true);

            // Clear annotation tiles cache.
            this.queryCollection.TileManager.CleanSymbol(this.lastFont.JoinPage);

            // Draw adorned tiles at the new scale.
            this.SortEmulator(column, this.queryCollection.Zoom, (int)this.queryCollection.AvailableClientSize.Width, (int)this.queryCollection.AvailableClientSize.Height);
        }
        /// <summary>
        /// Resizes annotation view.
        /// </summary>
        /// <param name="badgeCaption">Difference to resize by X.</param>
        /// <param name="badgeRect">Difference to resize by Y.</param>
        internal virtual void EnableAssembly(double badgeCaption, double badgeRect)
        {
            // ExtractForm converts both the new origin and the adorner's current actual size; the
            // resulting rectangle is built from that origin and size.
            System.Windows.Point lname = this.firstAddress.SortBitmap.ExtractForm(badgeCaption, badgeRect);
            System.Windows.Point key = this.firstAddress.SortBitmap.ExtractForm(this.nameSet.ActualWidth, this.nameSet.ActualHeight);
            global::MivaFen.Graphics.PdfVisualRectangle annotationRect = new global::MivaFen.Graphics.PdfVisualRectangle(lname.X, lname.Y, key.X, key.Y);

            // Sets ListPane on the annotation view before its bounds change.
            this.lastFont.ListPane = true;

            // Calculate annotation new bounding origin, width and height.
            this.previousPath = this.queryCollection.InsertEmulator(badgeCaption);
            this.currentCategory = this.queryCollection.InsertEmulator(badgeRect);
            this.lockInitialized = this.queryCollection.InsertEmulator(this.nameSet.ActualWidth);
            this.firstSession = this.queryCollection.InsertEmulator(this.nameSet.ActualHeight);

            // Only an annotation with a standard appearance and ExtractForm set gets its
            // VisualRectangle property assigned. Any other annotation has its Rect entry written
            // straight into the COS dictionary as [LLX, LLY, URX, URY] in page coordinates.
            if (this.lastFont.Annotation.HasStandardAppearance == true && this.lastFont.ExtractForm == true)
            {
                this.lastFont.Annotation.VisualRectangle = annotationRect;
            }
            else
            {
                global::MivaFen.Graphics.PdfStandardRectangle iteratorRectStandard = this.lastFont.Annotation.Page.ConvertVisualRectangleToStandardRectangle(annotationRect);
                this.lastFont.Annotation.CosDictionary[global::MivaFen.Core.PdfNames.Rect] = new global::MivaFen.Core.Cos.PdfCosArray(new double[] { iteratorRectStandard.LLX, iteratorRectStandard.LLY, iteratorRectStandard.URX, iteratorRectStandard.URY });
            }
        }
        /// <summary>
        /// Process mouse down event.
        /// </summary>
        /// <returns>Returns adorner field type.</returns>
        internal virtual int ViewMemory()
        {
            // The base version reports field type 0; derived resolvers override it.
            return 0;
        }
        /// <summary>
        /// Process mouse move event.
        /// </summary>
        /// <param name="mouseDown">Starting mouse pointer position.</param>
        /// <param name="mousePos">Current mouse pointer position.</param>
        /// <param name="background">Adorned canvas area.</param>
        internal virtual AspectTree DetachLine(int mouseDown, int mousePos, System.Windows.Rect background)
        {
            // The base version returns AspectTree.activeName whatever the mouse positions are.
            return AspectTree.activeName;
        }
        internal virtual MenuContext EnableAddin(object tabContainer)
        {
            return null;
        }

        /// <summary>
        /// Creates factory that creates resizing adorners.
        /// </summary>
        internal virtual ImageType InsertProcess(int column, bool keywords)
        {
            ImageType clone = null;
            // Handle style selects the adorner class. A style not listed leaves the result null,
            // and if nameSet is not a PartitionStack, the adorner receives null.
            switch (this.queryCollection.ResizeHandleStyle)
            {
                case ResizeHandleStyle.Round:
                    clone = new AddinManager(this.nameSet as PartitionStack, column, keywords);
                    break;
                case ResizeHandleStyle.Square:
                    clone = new DeviceType(this.nameSet as PartitionStack, column, keywords);
                    break;
                case ResizeHandleStyle.Diamond:
                    clone = new MemoryStream(this.nameSet as PartitionStack, column, keywords);
                    break;
            }

            return clone;
        }

        /// <summary>
        /// Factory method.
        /// </summary>
        /// <param name="emulator">Annotation to create resize adorner for.</param>
        /// <param name="keywords">Reference to a PDF view.</param>
        /// <returns>Returns line dictionary.</returns>
        internal static ActivityResolver DisableDatabase(global::MivaFen.View.Annotations.PdfVisualAnnotation emulator, DeploymentProvider keywords)
        {
            ActivityResolver clone = null;

            // Each case narrows the visual annotation with as; if the object is not of the
            // expected visual type, the subclass constructor receives null.
            switch (emulator.Annotation.Type)
            {
                // Annotations without resizing.
                case global::MivaFen.Annotations.PdfAnnotationType.Text:
                    clone = new FunctionOptions(emulator as global::MivaFen.View.Annotations.PdfVisualTextAnnotation, keywords);
                    break;
                case global::MivaFen.Annotations.PdfAnnotationType.FileAttachment:
                    clone = new ClientCollection(emulator as global::MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation, keywords);
                    break;

                // Annotations with resizing constrained by bounding area.
                case global::MivaFen.Annotations.PdfAnnotationType.Circle:
                    clone = new AddinLayout(emulator as global::MivaFen.View.Annotations.PdfVisualCircleAnnotation, keywords);
                    break;

                // Markup annotations with resizing constrained by 4 corners.
                case global::MivaFen.Annotations.PdfAnnotationType.Highlight:
                // Highlight and Square annotations share one resolver class, and so do Polygon,
                // Polyline and Popup further down.
                case global::MivaFen.Annotations.PdfAnnotationType.Square:
                    clone = new SolutionFactory(emulator as global::MivaFen.View.Annotations.PdfVisualSquareAnnotation, keywords);
                    break;

                // Fixed aspect ratio annotations with resizing constrained by end points.
                case global::MivaFen.Annotations.PdfAnnotationType.Link:
                    clone = new ContextResolver(emulator as global::MivaFen.View.Annotations.PdfVisualLinkAnnotation, keywords);
                    break;
                case global::MivaFen.Annotations.PdfAnnotationType.RubberStamp:
                    clone = new FormDictionary(emulator as global::MivaFen.View.Annotations.PdfVisualRubberStampAnnotation, keywords);
                    break;
                case global::MivaFen.Annotations.PdfAnnotationType.Line:
                    clone = new StreamSerializer(emulator as global::MivaFen.View.Annotations.PdfVisualLineAnnotation, keywords);
                    break;
                case global::MivaFen.Annotations.PdfAnnotationType.Ink:
                    clone = new RegistryAttribute(emulator as global::MivaFen.View.Annotations.PdfVisualInkAnnotation, keywords);
                    break;
                case global::MivaFen.Annotations.PdfAnnotationType.Polygon:
                case global::MivaFen.Annotations.PdfAnnotationType.Polyline:
                case global::MivaFen.Annotations.PdfAnnotationType.Popup:
                    clone = new BuilderQueue(emulator as global::MivaFen.View.Annotations.PdfVisualPolylineAnnotation, keywords);
                    break;

                // Markup annotations with resizing constrained by annotation bounding area.
                case global::MivaFen.Annotations.PdfAnnotationType.TextMarkup:
                    clone = new DialogToken(emulator as global::MivaFen.View.Annotations.PdfVisualTextMarkupAnnotation, keywords);
                    break;

                // Free text annotation.
                case global::MivaFen.Annotations.PdfAnnotationType.FreeText:
                    clone = new MemoryService(emulator as global::MivaFen.View.Annotations.PdfVisualFreeTextAnnotation, keywords);
                    break;

                // Widget annotations.
                case global::MivaFen.Annotations.PdfAnnotationType.Widget:
                    global::MivaFen.View.Forms.PdfVisualFieldWidget field = emulator as global::MivaFen.View.Forms.PdfVisualFieldWidget;
                    // Widgets branch a second time on their form field type: radio buttons and
                    // check boxes get one resolver, and every other field type gets another.
                    switch (field.Widget.Field.Type)
                    {
                        // Widget annotations with fixed sizes.
                        case global::MivaFen.Forms.PdfFieldType.RadioButton:
                        case global::MivaFen.Forms.PdfFieldType.CheckBox:
                            clone = new ResourceOptions(field as global::MivaFen.View.Forms.PdfVisualCheckWidget, keywords);
                            break;

                        // Widget annotations with resizing.
                        default:
                            clone = new ContextDesigner(field, keywords);
                            break;
                    }
                    break;

                default:
                    // Any type not listed falls back to this base class, whose constructor is
                    // protected and so is reached only here or from subclasses.
                    clone = new ActivityResolver(emulator, keywords);
                    break;
            }

            return clone;
        }
    }
}
