/*
 * Keeps an entry's values in the inherited BatchBuildQueue, keyed by SelectionLoader fields, and
 * mirrors three of them as typed objects exposed through RegisterToolbar, SortForm and
 * CloseControl, whose setters write back to the queue. RegisterToolbar and SortForm exclude each
 * other: a non-null value set through one clears the other's field and queue entry. SortRegistry
 * turns the current rectangle, rotation and CloseControl values into a WindowType form with
 * drawing commands and stores it under lastWindow. The XmlWriter overrides write these values as
 * attributes and nested elements, and ResolveXmlFile with BuildAssembly and BatchBuildForm reads
 * the same names back.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Builds on SymbolStack, using its BatchBuildQueue, sessionDisposed, rootWindow, managerHandle
    /// and XML hooks; the three fields below are typed views of queue entries, kept in step with
    /// the queue by the property setters.
    /// </summary>
    public class PathLoader : SymbolStack
    {
        /// <summary>
        /// Typed view of the namePosition queue entry; null when no action is set or after SortForm
        /// stored a non-null destination.
        /// </summary>
        private LineLayout syncObject;

        /// <summary>
        /// Wrapper around the rootWrapper queue entry, built by WrapDestination or assigned through
        /// SortForm.
        /// </summary>
        private DockingPaneAttribute managerSet;

        /// <summary>
        /// Object tied to the timerHandle entry; when present it supplies the width, style and
        /// pattern that SortRegistry and SelectMenu use.
        /// </summary>
        private ResourceDictionary lastSyncObject;

        /// <summary>
        /// Seeds a new entry with default queue values: two fixed SelectionLoader pairs and a
        /// SolutionList built from bounds, whose size and filled slots come from SaveLine and
        /// AttachDrive values. The typed fields stay null.
        /// </summary>
        public PathLoader()
        {
            BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.logLength;
            BatchBuildQueue[SelectionLoader.childWrapper] = SelectionLoader.parentKeywords;
            double[] bounds = new double[PaneManagerContextEditor.SaveLine(2649003)];
            bounds[PaneManagerContextEditor.SaveLine(2649007)] = PaneManagerContextEditor.AttachDrive(2649011);
            bounds[PaneManagerContextEditor.SaveLine(2649019)] = PaneManagerContextEditor.AttachDrive(2649023);
            BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(bounds);
            this.sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2649031);
        }

        /// <summary>
        /// Takes existing entry data through the base constructor, then rebuilds the typed fields
        /// from what the queue already holds.
        /// </summary>
        internal PathLoader(AddinHelper lineAvailable)
            : base(lineAvailable, PaneManagerContextEditor.SaveLine(2649035) != 0)
        {
            // An AddinHelper under namePosition becomes the action through
            // LineLayout.AttachNetwork; any other type, or no entry, leaves syncObject null.
            AddinHelper actionDictionary = BatchBuildQueue[SelectionLoader.namePosition] as AddinHelper;
            if (actionDictionary != null)
            {
                this.syncObject = LineLayout.AttachNetwork(actionDictionary);
            }

            // WrapDestination reads only rootWrapper, so action and destination are rebuilt
            // independently here and both may be non-null after loading, unlike what the setters
            // leave.
            this.WrapDestination();

            // The new ResourceDictionary is pointed back at this loader through ReplaceComponent,
            // the same link the CloseControl setter makes.
            AddinHelper borderDictionary = BatchBuildQueue[SelectionLoader.timerHandle] as AddinHelper;
            if (borderDictionary != null)
            {
                this.lastSyncObject = new ResourceDictionary(borderDictionary);
                this.lastSyncObject.ReplaceComponent = this;
            }

            this.sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2649043);
        }

        /// <summary>
        /// Wraps the stored destination entry in the destination field, or clears the field when
        /// no destination of a known kind is stored.
        /// </summary>
        private void WrapDestination()
        {
            // Cleared first so that a rootWrapper entry of an unknown type, or none at all, leaves
            // no stale wrapper behind.
            this.managerSet = null;

            // rootWrapper is tested as a SolutionList, then a BuilderResolver, then a DriveLoader;
            // the first type that matches decides the wrapper.
            SolutionList targetArray = BatchBuildQueue[SelectionLoader.rootWrapper] as SolutionList;
            if (targetArray != null)
            {
                // The list element at the SaveLine index decides the wrapper: a Component there
                // gives a MethodConverter, anything else a TreeNodeDesigner; both receive the
                // whole list.
                if (targetArray[PaneManagerContextEditor.SaveLine(2649039)] is Component)
                {
                    this.managerSet = new MethodConverter(targetArray);
                }
                else
                {
                    this.managerSet = new TreeNodeDesigner(targetArray);
                }
            }
            else
            {
                // Both named target kinds share ComponentEditor, which keeps the raw object in
                // ExitAssistant so the SortForm setter can put that object back into the queue.
                BuilderResolver namedTarget = BatchBuildQueue[SelectionLoader.rootWrapper] as BuilderResolver;
                if (namedTarget != null)
                {
                    this.managerSet = new ComponentEditor();
                    (this.managerSet as ComponentEditor).ExitAssistant = namedTarget;
                }
                else
                {
                    DriveLoader targetName = BatchBuildQueue[SelectionLoader.rootWrapper] as DriveLoader;
                    if (targetName != null)
                    {
                        this.managerSet = new ComponentEditor();
                        (this.managerSet as ComponentEditor).ExitAssistant = targetName;
                    }
                }
            }
        }

        /// <summary>
        /// The getter returns the cached field and does not reread the queue.
        /// </summary>
        public LineLayout RegisterToolbar
        {
            get
            {
                return this.syncObject;
            }

            set
            {
                // The body runs only when the ReferenceEquals result, as 1 or 0, equals the
                // SaveLine value; otherwise the assignment is dropped and the queue is untouched.
                if ((ReferenceEquals(this.syncObject, value) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2648391))
                {
                    this.syncObject = value;
                    if (this.syncObject != null)
                    {
                        // Storing a non-null action drops any destination: rootWrapper and
                        // managerSet are both cleared, so SortForm then reads null.
                        BatchBuildQueue[SelectionLoader.namePosition] = this.syncObject.ExitAssistant;
                        BatchBuildQueue[SelectionLoader.rootWrapper] = null;
                        this.managerSet = null;
                    }
                    else
                    {
                        // Setting null removes only the action entry; any destination stays in
                        // place.
                        BatchBuildQueue[SelectionLoader.namePosition] = null;
                    }
                }
            }
        }

        public DockingPaneAttribute SortForm
        {
            get
            {
                return this.managerSet;
            }

            set
            {
                // Same reference check as in RegisterToolbar, with its own SaveLine value.
                if ((ReferenceEquals(this.managerSet, value) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2648395))
                {
                    this.managerSet = value;
                    // Clearing the destination clears only rootWrapper; the action, if any, stays.
                    if (this.managerSet == null)
                    {
                        BatchBuildQueue[SelectionLoader.rootWrapper] = null;
                    }
                    else
                    {
                        // When RemoveProcess, as an int, matches the SaveLine value, the wrapper
                        // is taken as a ComponentEditor and its raw ExitAssistant object goes into
                        // the queue; other wrappers store their EditConfig.
                        if ((int)this.managerSet.RemoveProcess == PaneManagerContextEditor.SaveLine(2648399))
                        {
                            BatchBuildQueue[SelectionLoader.rootWrapper] = (this.managerSet as ComponentEditor).ExitAssistant;
                        }
                        else
                        {
                            BatchBuildQueue[SelectionLoader.rootWrapper] = this.managerSet.EditConfig;
                        }

                        // Mirror of RegisterToolbar: a non-null destination removes the action
                        // from both the queue and the field.
                        BatchBuildQueue[SelectionLoader.namePosition] = null;
                        this.syncObject = null;
                    }
                }
            }
        }

        /// <summary>
        /// Recomputed on every read from a string in the queue, never cached: three known strings
        /// each map to their own VectorInvoker value and any other string yields the value set
        /// first.
        /// </summary>
        public VectorInvoker SearchDockingPane
        {
            get
            {
                VectorInvoker mode = (VectorInvoker)PaneManagerContextEditor.SaveLine(2648403);
                string modeName = BatchBuildQueue.CleanPackage(IconConverterContextEditor.NavigateXmlFile(49316), string.Empty);
                if (modeName == IconConverterContextEditor.NavigateXmlFile(56162))
                {
                    mode = (VectorInvoker)PaneManagerContextEditor.SaveLine(2648407);
                }
                else if (modeName == IconConverterContextEditor.NavigateXmlFile(14649))
                {
                    mode = (VectorInvoker)PaneManagerContextEditor.SaveLine(2648411);
                }
                else if (modeName == IconConverterContextEditor.NavigateXmlFile(2455))
                {
                    mode = (VectorInvoker)PaneManagerContextEditor.SaveLine(2648415);
                }

                return mode;
            }

            // Stores a new DriveLoader under childWrapper, built from a fixed prefix plus a slice
            // of the enum value's name; Substring throws ArgumentOutOfRangeException when the name
            // is shorter than the requested slice.
            set
            {
                BatchBuildQueue[SelectionLoader.childWrapper] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString().Substring(PaneManagerContextEditor.SaveLine(2648419), PaneManagerContextEditor.SaveLine(2648423)));
            }
        }

        public ResourceDictionary CloseControl
        {
            get
            {
                return this.lastSyncObject;
            }

            set
            {
                // A non-null value has its RebuildAddin stored under timerHandle, is linked back
                // through ReplaceComponent, and triggers SortRegistry, which reads lastSyncObject,
                // so the form is rebuilt from the new values.
                this.lastSyncObject = value;
                if (this.lastSyncObject != null)
                {
                    BatchBuildQueue[SelectionLoader.timerHandle] = this.lastSyncObject.RebuildAddin;
                    this.lastSyncObject.ReplaceComponent = this;
                    this.SortRegistry(PaneManagerContextEditor.SaveLine(2648427) != 0);
                }
                else
                {
                    // Null is passed to BatchBuildQueue.QuoteWindow with a key string instead of
                    // storing null, and SortRegistry is not rerun.
                    BatchBuildQueue.QuoteWindow(IconConverterContextEditor.NavigateXmlFile(30631));
                }
            }
        }

        /// <summary>
        /// Overridden so that every new rectangle also rebuilds the form, since SortRegistry takes
        /// its size from this property.
        /// </summary>
        internal override ResourceTree UnregisterTreeNode
        {
            get
            {
                return base.UnregisterTreeNode;
            }

            set
            {
                base.UnregisterTreeNode = value;
                this.SortRegistry(PaneManagerContextEditor.SaveLine(2648431) != 0);
            }
        }

        /// <summary>
        /// Rebuilds the appearance form from scratch on each call and replaces both the lastWindow
        /// queue entry and managerHandle.
        /// </summary>
        internal override void SortRegistry(bool lineAvailable)
        {
            // Returns before any work when rootWindow is set, leaving the previous form and
            // managerHandle as they were.
            if (this.rootWindow)
            {
                return;
            }

            // Fixed form entries, plus a resources dictionary whose previousVariable entry is a
            // SolutionList filled by ExtractOutline from filterInstance.
            WindowType form = new WindowType();
            form[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;
            form[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;
            form[SelectionLoader.nameInstance] = new Component(PaneManagerContextEditor.AttachDrive(2648435));
            SolutionList procSet = new SolutionList();
            procSet.ExtractOutline(SelectionLoader.filterInstance);
            AddinHelper resources = new AddinHelper();
            resources[SelectionLoader.previousVariable] = procSet;
            form[SelectionLoader.previousKeywords] = resources;
            ResourceTree rectangle = this.UnregisterTreeNode;
            // Width and height start as RemoveProcess and DisposeMethod and are swapped for
            // rotations that pass the test, so a 200 by 100 rectangle gives a {100, 200} bounding
            // box under such a rotation.
            double width = rectangle.RemoveProcess;
            double height = rectangle.DisposeMethod;
            int rotation = this.FindPartition;
            if ((rotation == PaneManagerContextEditor.SaveLine(2648443) || rotation == PaneManagerContextEditor.SaveLine(2648447) || rotation == PaneManagerContextEditor.SaveLine(2648451)
                ? PaneManagerContextEditor.SaveLine(2648459)
                : (rotation == PaneManagerContextEditor.SaveLine(2648455) ? 1 : 0)) != 0)
            {
                width = rectangle.DisposeMethod;
                height = rectangle.RemoveProcess;
            }

            double[] boundingBox = new double[] { width, height };
            form[SelectionLoader.namesCache] = new SolutionList(boundingBox);
            // The matrix is computed from the possibly swapped size and the rotation, so it has to
            // come after the swap above.
            double[] matrix = SelectionLayout.SaveLine(boundingBox, rotation);
            form[SelectionLoader.cancelEnabled] = new SolutionList(matrix);
            // A fresh DirectoryContext collects the drawing commands that the BookmarkLoader calls
            // below append.
            form.RemoveImage = new DirectoryContext();
            // Defaults used when no CloseControl is set; dashPattern stays null unless
            // CloseControl supplies one or the dashed style builds one.
            double borderWidth = PaneManagerContextEditor.AttachDrive(2648475);
            BookmarkEditor borderStyle = (BookmarkEditor)PaneManagerContextEditor.SaveLine(2648483);
            double[] dashPattern = null;
            // A CloseControl object takes priority over the fontDisposed array; the array can
            // change only the width, never the style or pattern.
            if (this.lastSyncObject != null)
            {
                borderWidth = this.lastSyncObject.EditConfig;
                borderStyle = this.lastSyncObject.AttachDrive;
                dashPattern = this.lastSyncObject.ToggleDatabase;
            }
            else
            {
                SolutionList borderArray;
                borderArray = BatchBuildQueue[SelectionLoader.fontDisposed] as SolutionList;
                // A missing array makes the test a SaveLine value; otherwise the test compares
                // whether OpenQueue is below a bound against another SaveLine value, and on
                // success one element of the array becomes the width.
                if ((borderArray == null
                    ? PaneManagerContextEditor.SaveLine(2648495)
                    : ((borderArray.OpenQueue < PaneManagerContextEditor.SaveLine(2648487) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2648491) ? 1 : 0)) != 0)
                {
                    borderWidth = borderArray.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2648499));
                }
            }

            // Drawing happens only when this test passes; with a null colorSpace the test takes a
            // SaveLine value in place of the width comparison.
            MenuType colorSpace = this.CleanOptions();
            if ((colorSpace == null ? PaneManagerContextEditor.SaveLine(2648511) : (borderWidth > PaneManagerContextEditor.AttachDrive(2648503) ? 1 : 0)) != 0)
            {
                // Registers the color space under idAvailable to get resourceIndex, selects it
                // through OrderPartition, then sets the line width before any shape is emitted.
                int resourceIndex = colorSpace.PublishReference(this.idAvailable, PaneManagerContextEditor.SaveLine(2648515));
                BookmarkLoader.OrderPartition(form.RemoveImage, this.idAvailable, PaneManagerContextEditor.SaveLine(2648519), resourceIndex, PaneManagerContextEditor.SaveLine(2648523) != 0);
                BookmarkLoader.SaveLine(form.RemoveImage, borderWidth);
                BookmarkLoader.NavigateXmlFile(form.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31227));
                if ((int)borderStyle == PaneManagerContextEditor.SaveLine(2648535))
                {
                    // One style emits a single line: a width derived from borderWidth by division,
                    // then a call taking the full width and a scaled borderWidth, each followed by
                    // a fixed command string.
                    BookmarkLoader.SaveLine(form.RemoveImage, borderWidth / PaneManagerContextEditor.AttachDrive(2648547));
                    BookmarkLoader.NavigateXmlFile(form.RemoveImage, IconConverterContextEditor.NavigateXmlFile(663646));
                    BookmarkLoader.SaveLine(form.RemoveImage, width, borderWidth / PaneManagerContextEditor.AttachDrive(2648567));
                    BookmarkLoader.NavigateXmlFile(form.RemoveImage, IconConverterContextEditor.NavigateXmlFile(663653));
                }
                else
                {
                    // The dashed style falls back to a two-entry pattern proportional to
                    // borderWidth and writes the pattern between two fixed commands; a pattern
                    // from CloseControl is used unchanged.
                    if ((int)borderStyle == PaneManagerContextEditor.SaveLine(2648575))
                    {
                        if (dashPattern == null)
                        {
                            dashPattern = new double[] { PaneManagerContextEditor.AttachDrive(2648587) * borderWidth, PaneManagerContextEditor.AttachDrive(2648599) * borderWidth };
                        }

                        BookmarkLoader.NavigateXmlFile(form.RemoveImage, IconConverterContextEditor.NavigateXmlFile(184893));
                        BookmarkLoader.NavigateXmlFile(form.RemoveImage, IconConverterContextEditor.NavigateXmlFile(21407));
                        BookmarkLoader.SaveLine(form.RemoveImage, dashPattern);
                        BookmarkLoader.NavigateXmlFile(form.RemoveImage, IconConverterContextEditor.NavigateXmlFile(184902));
                    }

                    // All styles except the single-line one outline the rectangle inset by the
                    // border: with width 200, height 100 and borderWidth 4 the size passed is 196
                    // by 96, and the origin is borderWidth divided by a constant.
                    BookmarkLoader.SaveLine(form.RemoveImage, borderWidth / PaneManagerContextEditor.AttachDrive(2648615), borderWidth / PaneManagerContextEditor.AttachDrive(2648627), width - borderWidth, height - borderWidth);
                    BookmarkLoader.NavigateXmlFile(form.RemoveImage, IconConverterContextEditor.NavigateXmlFile(663664));
                }
            }

            // The collected commands go through StubService.DisposeMethod and the result replaces
            // RemoveImage, also when nothing was drawn.
            form.RemoveImage = StubService.DisposeMethod(form.RemoveImage);
            form[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
            AddinHelper appearance = new AddinHelper();
            appearance[SelectionLoader.parentSyncObject] = form;
            // The form is published twice: wrapped in an AddinHelper under lastWindow, and as a
            // new ContextSettings in managerHandle.
            BatchBuildQueue[SelectionLoader.lastWindow] = appearance;
            this.managerHandle = new ContextSettings(form);
        }

        /// <summary>
        /// Writes only the start tag. XmlWriter needs attributes before child content, so
        /// SelectMenu's attributes must be written inside this element before DetachForm adds child
        /// elements.
        /// </summary>
        protected override bool CleanAssistant(System.Xml.XmlWriter lineAvailable)
        {
            lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(654765));
            return PaneManagerContextEditor.SaveLine(2648643) != 0;
        }

        /// <summary>
        /// Writes CloseControl values only when one is set, formatting numbers with
        /// InvariantCulture, the culture ResolveXmlFile parses with, so the same numbers read back.
        /// </summary>
        protected override void SelectMenu(System.Xml.XmlWriter lineAvailable)
        {
            base.SelectMenu(lineAvailable);
            if (this.lastSyncObject != null)
            {
                MenuType color = this.lastSyncObject.RemoveProcess;
                if (color != null)
                {
                    // The color attribute is skipped when RemoveProcess is null; ResolveXmlFile
                    // then leaves the color unset.
                    lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655048), color.ProcessMenu().IncreaseDrive());
                }

                lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(98321), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(655059), this.lastSyncObject.EditConfig));
                double[] dashPattern = this.lastSyncObject.ToggleDatabase;
                if (dashPattern != null)
                {
                    System.Text.StringBuilder builder = new System.Text.StringBuilder();
                    // Entries at the indices the loop visits are formatted with one format string
                    // and concatenated; ResolveXmlFile reads the text back by splitting on one
                    // character and parsing each part.
                    for (int i = PaneManagerContextEditor.SaveLine(2648655); i < dashPattern.Length; i += PaneManagerContextEditor.SaveLine(2648667))
                    {
                        builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(655080), dashPattern[i]);
                    }

                    lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655109), builder.ToString());
                }

                // The style is written as its lowercased enum name; ResolveXmlFile compares it
                // against five fixed strings and keeps the default for anything else.
                lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(533535), this.lastSyncObject.AttachDrive.ToString().ToLower());
            }

            // Written even when no CloseControl is set, from the derived SearchDockingPane value.
            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663677), this.SearchDockingPane.ToString());
        }

        /// <summary>
        /// After the base content, writes the destination element and then the action element, each
        /// only when set; ResolveXmlFile matches its children by these same two element names.
        /// </summary>
        protected override void DetachForm(System.Xml.XmlWriter lineAvailable, int managerInitialized)
        {
            base.DetachForm(lineAvailable, managerInitialized);
            if (this.SortForm != null)
            {
                lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663696));
                this.UpdateProcess(lineAvailable, this.SortForm);
                lineAvailable.WriteEndElement();
            }

            if (this.RegisterToolbar != null)
            {
                lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663705));
                this.OrderDevice(lineAvailable, this.RegisterToolbar);
                lineAvailable.WriteEndElement();
            }
        }

        /// <summary>
        /// Serializes a destination: DriveLoader and BuilderResolver targets become the same named
        /// element carrying their AddMethod, while page wrappers become an element named after
        /// their ReduceDialog kind, holding a page index and the coordinates that kind uses.
        /// </summary>
        private void UpdateProcess(System.Xml.XmlWriter lineAvailable, DockingPaneAttribute managerInitialized)
        {
            OptionsConverter target = managerInitialized.EditConfig;
            DriveLoader targetName = target as DriveLoader;
            if (targetName != null)
            {
                lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663730));
                lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(2036), targetName.AddMethod);
                lineAvailable.WriteEndElement();
            }
            else
            {
                BuilderResolver namedTarget = target as BuilderResolver;
                if (namedTarget != null)
                {
                    lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663730));
                    lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(2036), namedTarget.AddMethod);
                    lineAvailable.WriteEndElement();
                }
                else
                {
                    // pageIndex comes from the MethodConverter when there is one; for a
                    // TreeNodeDesigner it is the position of its PaneInvoker in the owner's
                    // NavigateAssembly list.
                    int pageIndex = PaneManagerContextEditor.SaveLine(2648671);
                    TreeNodeDesigner designer = null;
                    PaneInvoker page = null;
                    MethodConverter converter = managerInitialized as MethodConverter;
                    if (converter != null)
                    {
                        pageIndex = converter.ProcessMenu;
                    }
                    else
                    {
                        designer = managerInitialized as TreeNodeDesigner;
                        if (designer.PublishReference != null)
                        {
                            page = designer.PublishReference;
                            pageIndex = page.PublishProcess.NavigateAssembly.IndexOf(page);
                            // The designer's PublishReference is cleared while the element is
                            // written; it is restored, and FreeActivator set on its EditConfig,
                            // only after the end tag.
                            designer.PublishReference = null;
                        }
                    }

                    ProcessTable table = managerInitialized as ProcessTable;
                    // The element name is the enum name, which BuildAssembly turns back into a
                    // DeviceAttribute with Enum.TryParse.
                    lineAvailable.WriteStartElement(table.ReduceDialog.ToString());
                    lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663741), pageIndex.ToString());
                    // Each kind writes only its own subset of JoinEmulator, ToggleDatabase,
                    // HidePartition, CopyLine and ReplaceTextFile, all formatted with
                    // InvariantCulture; a kind not listed writes just the page index.
                    switch (table.ReduceDialog)
                    {
                        case DeviceAttribute.lineAvailable:
                            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663750), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(33497), table.JoinEmulator));
                            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663759), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(33497), table.ToggleDatabase));
                            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663766), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(33497), table.HidePartition));
                            break;
                        case DeviceAttribute.activeMessage:
                            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663759), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(33497), table.ToggleDatabase));
                            break;
                        case DeviceAttribute.lastPropStore:
                            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663750), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(33497), table.JoinEmulator));
                            break;
                        case DeviceAttribute.childVariable:
                            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663750), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(33497), table.JoinEmulator));
                            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663775), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(33497), table.CopyLine));
                            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663788), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(33497), table.ReplaceTextFile));
                            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663759), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(33497), table.ToggleDatabase));
                            break;
                        case DeviceAttribute.activeManager:
                            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663759), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(33497), table.ToggleDatabase));
                            break;
                        case DeviceAttribute.addressAvailable:
                            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663750), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(33497), table.JoinEmulator));
                            break;
                    }

                    lineAvailable.WriteEndElement();
                    if (designer != null)
                    {
                        designer.PublishReference = page;
                        designer.EditConfig.FreeActivator = PaneManagerContextEditor.SaveLine(2648763) != 0;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the action in one element and picks the inner layout from the action-type string
        /// in ExitAssistant; a type matching none of the five strings leaves the wrapper empty.
        /// </summary>
        private void OrderDevice(System.Xml.XmlWriter lineAvailable, LineLayout managerInitialized)
        {
            lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663799));
            string actionType = managerInitialized.ExitAssistant.CleanPackage(IconConverterContextEditor.NavigateXmlFile(2131), string.Empty);
            if (actionType == IconConverterContextEditor.NavigateXmlFile(501419))
            {
                lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663812));
                lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663696));
                // Outline actions nest the destination two levels deep; BatchBuildForm reads it
                // back from the first child of the inner element.
                OutlineDictionary outline = managerInitialized as OutlineDictionary;
                if (outline.HidePartition != null)
                {
                    this.UpdateProcess(lineAvailable, outline.HidePartition);
                }

                lineAvailable.WriteEndElement();
                lineAvailable.WriteEndElement();
            }
            else if (actionType == IconConverterContextEditor.NavigateXmlFile(501443))
            {
                ActivityService activity = managerInitialized as ActivityService;
                lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663821));
                // The flag is one of two fixed strings; BatchBuildForm treats only the first of
                // them as true.
                lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663832), activity.AddAssembly ? IconConverterContextEditor.NavigateXmlFile(663851) : IconConverterContextEditor.NavigateXmlFile(550328));
                lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663696));
                if (activity.HidePartition != null)
                {
                    this.UpdateProcess(lineAvailable, activity.HidePartition);
                }

                lineAvailable.WriteEndElement();
                // The file element carries SelectMenuItem in a single attribute, the same layout
                // the text-file branch writes.
                lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663858));
                lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663867), activity.SelectMenuItem);
                lineAvailable.WriteEndElement();
                lineAvailable.WriteEndElement();
            }
            else if (actionType == IconConverterContextEditor.NavigateXmlFile(29755))
            {
                TextFileInvoker textFile = managerInitialized as TextFileInvoker;
                lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663892));
                lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663858));
                lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663867), textFile.SelectMenuItem);
                lineAvailable.WriteEndElement();
                lineAvailable.WriteEndElement();
            }
            else if (actionType == IconConverterContextEditor.NavigateXmlFile(505095))
            {
                AspectTable aspect = managerInitialized as AspectTable;
                lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(13405));
                lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(2036), aspect.ClearResource);
                lineAvailable.WriteEndElement();
            }
            else if (actionType == IconConverterContextEditor.NavigateXmlFile(502468))
            {
                ClientSerializer client = managerInitialized as ClientSerializer;
                lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663730));
                // CopyMethod is written by enum name; BatchBuildForm maps five fixed strings back
                // and keeps the default for any other.
                lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(2036), client.CopyMethod.ToString());
                lineAvailable.WriteEndElement();
            }

            lineAvailable.WriteEndElement();
        }

        /// <summary>
        /// Reads back what SelectMenu and DetachForm wrote, after the base has read its own part of
        /// the node.
        /// </summary>
        internal override void ResolveXmlFile(global::MivaFen.Core.Xml.XmlNode lineAvailable, global::MivaFen.Core.Xml.XmlNameCache managerInitialized)
        {
            base.ResolveXmlFile(lineAvailable, managerInitialized);
            // A fresh ResourceDictionary replaces any existing one even when the node has none of
            // its attributes; the CloseControl setter stores it under timerHandle and runs
            // SortRegistry before the values below are filled in.
            this.CloseControl = new ResourceDictionary();
            string colorText;
            if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655048)), out colorText))
            {
                this.CloseControl.RemoveProcess = PackageSerializer.QuoteStore(colorText);
            }

            string widthText;
            if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(98321)), out widthText))
            {
                // double.TryParse yields 0 on failure, so unparsable text sets the width to 0
                // rather than keeping the previous value.
                double.TryParse(widthText, (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(2648767), System.Globalization.CultureInfo.InvariantCulture, out double width);
                this.CloseControl.EditConfig = width;
            }

            string dashText;
            if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655109)), out dashText))
            {
                // The array gets one slot per split part and a part that fails to parse stays 0
                // instead of being dropped, so parts "4", "x" and "2" give {4, 0, 2}.
                string[] parts = dashText.Split(new[] { (char)PaneManagerContextEditor.SaveLine(2648779) }, (System.StringSplitOptions)PaneManagerContextEditor.SaveLine(2648783));
                double[] dashPattern = new double[parts.Length];
                for (int i = PaneManagerContextEditor.SaveLine(2648787); i < parts.Length; i += PaneManagerContextEditor.SaveLine(2648795))
                {
                    double.TryParse(parts[i], (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(2648791), System.Globalization.CultureInfo.InvariantCulture, out dashPattern[i]);
                }

                this.CloseControl.ToggleDatabase = dashPattern;
            }

            // A missing attribute leaves styleText null, which matches none of the five strings,
            // so the style the new ResourceDictionary started with is kept.
            lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(533535)), out string styleText);
            if (styleText == IconConverterContextEditor.NavigateXmlFile(655122))
            {
                this.CloseControl.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(2648799);
            }
            else if (styleText == IconConverterContextEditor.NavigateXmlFile(655133))
            {
                this.CloseControl.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(2648803);
            }
            else if (styleText == IconConverterContextEditor.NavigateXmlFile(655146))
            {
                this.CloseControl.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(2648807);
            }
            else if (styleText == IconConverterContextEditor.NavigateXmlFile(655161))
            {
                this.CloseControl.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(2648811);
            }
            else if (styleText == IconConverterContextEditor.NavigateXmlFile(655172))
            {
                this.CloseControl.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(2648815);
            }

            // Mode text is mapped the same way; unmatched or missing text skips the setter, so the
            // childWrapper entry is left as it was.
            lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(663677)), out string modeText);
            if (modeText == IconConverterContextEditor.NavigateXmlFile(663905))
            {
                this.SearchDockingPane = (VectorInvoker)PaneManagerContextEditor.SaveLine(2648819);
            }
            else if (modeText == IconConverterContextEditor.NavigateXmlFile(663914))
            {
                this.SearchDockingPane = (VectorInvoker)PaneManagerContextEditor.SaveLine(2648823);
            }
            else if (modeText == IconConverterContextEditor.NavigateXmlFile(663927))
            {
                this.SearchDockingPane = (VectorInvoker)PaneManagerContextEditor.SaveLine(2648827);
            }
            else if (modeText == IconConverterContextEditor.NavigateXmlFile(663942))
            {
                this.SearchDockingPane = (VectorInvoker)PaneManagerContextEditor.SaveLine(2648831);
            }

            // A destination child goes straight into rootWrapper and through WrapDestination,
            // bypassing the SortForm setter, so an action already loaded is not cleared.
            for (int i = PaneManagerContextEditor.SaveLine(2648835); i < lineAvailable.ChildNodes.Count; i += PaneManagerContextEditor.SaveLine(2648863))
            {
                if ((lineAvailable.ChildNodes[i].Name.Value == IconConverterContextEditor.NavigateXmlFile(663696)
                    ? (lineAvailable.ChildNodes[i].ChildNodes.Count > PaneManagerContextEditor.SaveLine(2648839) ? 1 : 0)
                    : PaneManagerContextEditor.SaveLine(2648843)) != 0)
                {
                    OptionsConverter target = this.BuildAssembly(lineAvailable.ChildNodes[i].ChildNodes[PaneManagerContextEditor.SaveLine(2648847)], managerInitialized);
                    BatchBuildQueue[SelectionLoader.rootWrapper] = target;
                    this.WrapDestination();
                }

                // An action child goes through RegisterToolbar, so when its check passes a
                // non-null action clears any destination loaded from an earlier child.
                if ((lineAvailable.ChildNodes[i].Name.Value == IconConverterContextEditor.NavigateXmlFile(663705)
                    ? (lineAvailable.ChildNodes[i].ChildNodes.Count > PaneManagerContextEditor.SaveLine(2648851) ? 1 : 0)
                    : PaneManagerContextEditor.SaveLine(2648855)) != 0)
                {
                    LineLayout action = this.BatchBuildForm(lineAvailable.ChildNodes[i].ChildNodes[PaneManagerContextEditor.SaveLine(2648859)], managerInitialized);
                    this.RegisterToolbar = action;
                }
            }
        }

        /// <summary>
        /// Turns one destination element into its target: a named element yields a shared
        /// SelectionLoader object or a new BuilderResolver, a page element yields the EditConfig of
        /// a MethodConverter filled from its attributes, and any other name yields null.
        /// </summary>
        private OptionsConverter BuildAssembly(global::MivaFen.Core.Xml.XmlNode lineAvailable, global::MivaFen.Core.Xml.XmlNameCache managerInitialized)
        {
            OptionsConverter result = null;
            MethodConverter converter = new MethodConverter();
            string name = lineAvailable.Name.Value;
            if (name == IconConverterContextEditor.NavigateXmlFile(663730))
            {
                lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(2036)), out string targetName);
                // The name lookup runs only when the IsNullOrEmpty result, as 1 or 0, equals the
                // SaveLine value; otherwise result stays null.
                if ((string.IsNullOrEmpty(targetName) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2648915))
                {
                    // Four reserved names map to shared SelectionLoader objects, so every load of
                    // those names returns the same instances; any other name becomes a new
                    // BuilderResolver.
                    if (targetName == IconConverterContextEditor.NavigateXmlFile(664023))
                    {
                        result = SelectionLoader.captionList;
                    }
                    else if (targetName == IconConverterContextEditor.NavigateXmlFile(664042))
                    {
                        result = SelectionLoader.activeWrapper;
                    }
                    else if (targetName == IconConverterContextEditor.NavigateXmlFile(664059))
                    {
                        result = SelectionLoader.previousColor;
                    }
                    else if (targetName == IconConverterContextEditor.NavigateXmlFile(664076))
                    {
                        result = SelectionLoader.nodeToken;
                    }
                    else
                    {
                        result = new BuilderResolver(targetName);
                    }
                }
            }
            else if (name == IconConverterContextEditor.NavigateXmlFile(663951)
                || name == IconConverterContextEditor.NavigateXmlFile(663958)
                || name == IconConverterContextEditor.NavigateXmlFile(663965)
                || name == IconConverterContextEditor.NavigateXmlFile(663974)
                || name == IconConverterContextEditor.NavigateXmlFile(663983)
                || name == IconConverterContextEditor.NavigateXmlFile(663992)
                || name == IconConverterContextEditor.NavigateXmlFile(664001)
                || name == IconConverterContextEditor.NavigateXmlFile(664012))
            {
                // Reached for the eight accepted page element names; the same name is parsed as a
                // DeviceAttribute below, so it also sets the page kind.
                if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(15819)), out string indexText))
                {
                    // int.TryParse yields 0 on failure, so bad index text sets ProcessMenu to 0.
                    int.TryParse(indexText, (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(2648919), System.Globalization.CultureInfo.InvariantCulture, out int pageIndex);
                    converter.ProcessMenu = pageIndex;
                }

                DeviceAttribute kind = (DeviceAttribute)PaneManagerContextEditor.SaveLine(2648923);
                // Parsing restores the kind UpdateProcess wrote as the element name; if parsing
                // fails, ReduceDialog keeps the converter's default.
                if (System.Enum.TryParse(lineAvailable.Name.Value, PaneManagerContextEditor.SaveLine(2648927) != 0, out kind))
                {
                    converter.ReduceDialog = kind;
                }

                // Each coordinate attribute is optional: a missing one keeps the converter's
                // default, an unparsable one sets 0.
                if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(663750)), out string leftText))
                {
                    double.TryParse(leftText, (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(2648931), System.Globalization.CultureInfo.InvariantCulture, out double left);
                    converter.JoinEmulator = left;
                }

                if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(663775)), out string bottomText))
                {
                    double.TryParse(bottomText, (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(2648935), System.Globalization.CultureInfo.InvariantCulture, out double bottom);
                    converter.CopyLine = bottom;
                }

                if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(663788)), out string rightText))
                {
                    double.TryParse(rightText, (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(2648939), System.Globalization.CultureInfo.InvariantCulture, out double right);
                    converter.ReplaceTextFile = right;
                }

                if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(663759)), out string topText))
                {
                    double.TryParse(topText, (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(2648943), System.Globalization.CultureInfo.InvariantCulture, out double top);
                    converter.ToggleDatabase = top;
                }

                // Only EditConfig is returned, not the converter; in ResolveXmlFile it goes into
                // rootWrapper and WrapDestination wraps it again by its type.
                result = converter.EditConfig;
            }

            return result;
        }

        /// <summary>
        /// Builds an action from the wrapper element OrderDevice writes, choosing the LineLayout
        /// subtype from the name of one child; returns null when the wrapper has too few children
        /// or the name matches none of the five.
        /// </summary>
        private LineLayout BatchBuildForm(global::MivaFen.Core.Xml.XmlNode lineAvailable, global::MivaFen.Core.Xml.XmlNameCache managerInitialized)
        {
            LineLayout result = null;
            if (lineAvailable.ChildNodes.Count > PaneManagerContextEditor.SaveLine(2648947))
            {
                global::MivaFen.Core.Xml.XmlNode child = lineAvailable.ChildNodes[PaneManagerContextEditor.SaveLine(2648951)];
                string name = child.Name.Value;
                if (name == IconConverterContextEditor.NavigateXmlFile(663812))
                {
                    // Only the first child of the destination holder is read, and the target lands
                    // in the new action's ExitAssistant under rootWrapper, not in this loader's
                    // queue.
                    result = new OutlineDictionary();
                    if (child.ChildNodes.Count > PaneManagerContextEditor.SaveLine(2648955))
                    {
                        global::MivaFen.Core.Xml.XmlNode targetNode = child.ChildNodes[PaneManagerContextEditor.SaveLine(2648959)];
                        if (targetNode.ChildNodes.Count > 0)
                        {
                            OptionsConverter target = this.BuildAssembly(targetNode.ChildNodes[0], managerInitialized);
                            result.ExitAssistant[SelectionLoader.rootWrapper] = target;
                        }
                    }
                }
                else if (name == IconConverterContextEditor.NavigateXmlFile(663821))
                {
                    result = new ActivityService();
                    // A missing flag gives null, which never equals the true string, so
                    // AddAssembly becomes false.
                    child.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(663832)), out string flagText);
                    (result as ActivityService).AddAssembly = flagText == IconConverterContextEditor.NavigateXmlFile(663851);
                    // Children are matched by name, so their order is free; if several destination
                    // or file children are visited, the last one wins.
                    for (int i = PaneManagerContextEditor.SaveLine(2648963); i < child.ChildNodes.Count; i += PaneManagerContextEditor.SaveLine(2648967))
                    {
                        if (child.ChildNodes[i].Name.Value == IconConverterContextEditor.NavigateXmlFile(663696) && child.ChildNodes[i].ChildNodes.Count > 0)
                        {
                            OptionsConverter target = this.BuildAssembly(child.ChildNodes[i].ChildNodes[0], managerInitialized);
                            result.ExitAssistant[SelectionLoader.rootWrapper] = target;
                        }

                        if (child.ChildNodes[i].Name.Value == IconConverterContextEditor.NavigateXmlFile(663858))
                        {
                            if (child.ChildNodes[i].Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(663867)), out string fileText))
                            {
                                (result as ActivityService).SelectMenuItem = fileText;
                            }
                        }
                    }
                }
                else if (name == IconConverterContextEditor.NavigateXmlFile(663892))
                {
                    result = new TextFileInvoker();
                    for (int i = PaneManagerContextEditor.SaveLine(2648971); i < child.ChildNodes.Count; i += PaneManagerContextEditor.SaveLine(2648975))
                    {
                        if (child.ChildNodes[i].Name.Value == IconConverterContextEditor.NavigateXmlFile(663858))
                        {
                            if (child.ChildNodes[i].Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(663867)), out string fileText))
                            {
                                (result as TextFileInvoker).SelectMenuItem = fileText;
                            }
                        }
                    }
                }
                else if (name == IconConverterContextEditor.NavigateXmlFile(13405))
                {
                    result = new AspectTable();
                    // ClearResource is set only when the attribute exists; otherwise the new
                    // AspectTable keeps its default.
                    if (child.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(2036)), out string resourceText))
                    {
                        (result as AspectTable).ClearResource = resourceText;
                    }
                }
                else if (name == IconConverterContextEditor.NavigateXmlFile(663730))
                {
                    result = new ClientSerializer();
                    child.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(2036)), out string methodText);
                    // Same IsNullOrEmpty gate as in BuildAssembly; names outside the five mapped
                    // strings leave CopyMethod at its default.
                    if ((string.IsNullOrEmpty(methodText) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2648979))
                    {
                        if (methodText == IconConverterContextEditor.NavigateXmlFile(664023))
                        {
                            (result as ClientSerializer).CopyMethod = (BuilderLayout)PaneManagerContextEditor.SaveLine(2648983);
                        }
                        else if (methodText == IconConverterContextEditor.NavigateXmlFile(664042))
                        {
                            (result as ClientSerializer).CopyMethod = (BuilderLayout)PaneManagerContextEditor.SaveLine(2648987);
                        }
                        else if (methodText == IconConverterContextEditor.NavigateXmlFile(664059))
                        {
                            (result as ClientSerializer).CopyMethod = (BuilderLayout)PaneManagerContextEditor.SaveLine(2648991);
                        }
                        else if (methodText == IconConverterContextEditor.NavigateXmlFile(664076))
                        {
                            (result as ClientSerializer).CopyMethod = (BuilderLayout)PaneManagerContextEditor.SaveLine(2648995);
                        }
                        else if (methodText == IconConverterContextEditor.NavigateXmlFile(664093))
                        {
                            (result as ClientSerializer).CopyMethod = (BuilderLayout)PaneManagerContextEditor.SaveLine(2648999);
                        }
                    }
                }
            }

            return result;
        }
    }
}
