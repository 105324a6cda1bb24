/*
 * Holds the settings of one print job in a keyed QueueType store (activityQueue) and exposes them
 * as typed properties, some of them backed by side fields that are mirrored into that store. Jobs
 * are built in one of two ways: CleanBitmap wraps an existing store and picks a subclass from its
 * pathID text, and DisableOutline picks a subclass from an XML element name and then runs
 * Unregister, JoinRegistry and PublishDisk in that order. CloneCommand writes the job out as
 * attributes and child elements in the form JoinRegistry reads back. The ten flag properties from
 * DeployAction to DisableTemplate share one integer bitmask, kept in a ConnectionLayout under the
 * uri key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
    public partial class ContextSite
    {
        protected double[] eventMap;
        protected bool queueService;
        /// <summary>
        /// Set to (EmulatorList)1 by both constructors and exposed read-only through
        /// ExitConnection.
        /// </summary>
        protected EmulatorList eventSet;
        /// <summary>
        /// A fresh Guid per instance. The parameterless constructor also stores its "N" text under
        /// categoryID, which is the entry RebuildDirectory reads, so a new job reports that text
        /// until RebuildDirectory is set.
        /// </summary>
        private Guid bindingMap;
        /// <summary>
        /// Backing store for most job settings. Properties read keyed entries with a default for a
        /// missing key, and assigning null to a key is how an entry is cleared.
        /// </summary>
        protected QueueType activityQueue;
        /// <summary>
        /// True after either constructor runs. The PrintResource setter sets it again when a
        /// non-null value is assigned. SearchDialog returns it.
        /// </summary>
        protected bool routerService;
        /// <summary>
        /// The eight OutlineOptions fields cache the header, footer, subheader and footnote values.
        /// Each property setter mirrors its field into the keywords sub-store through
        /// RebuildProject, and CloneMethod reads the fields back from that sub-store.
        /// </summary>
        OutlineOptions configFunction;
        OutlineOptions cacheManager;
        OutlineOptions securityDispatcher;
        OutlineOptions envVariable;
        OutlineOptions exportType;
        OutlineOptions bindingMessage;
        OutlineOptions storeUrl;
        OutlineOptions commandSet;
        /// <summary>
        /// Drawable area of the job. Assigning it through DisposeCondition converts setInfo into
        /// the page area stored under timerHandle.
        /// </summary>
        protected XmlFileInvoker debugCondition;
        /// <summary>
        /// Printer settings owned by this job. The LoadOptions setter calls CheckAssembly on the
        /// previous value before replacing it.
        /// </summary>
        ComponentLayout ejectMethod;
        /// <summary>
        /// Cached page settings. InsertContext recomputes them from the page area whenever
        /// debugCondition is set, and JoinRegistry clears them after it loads an area.
        /// </summary>
        protected PackageStack setInfo;
        /// <summary>
        /// Store options. GenerateImage pushes each accepted unit value into this object, and
        /// SelectProcess can rebuild it from the store.
        /// </summary>
        protected StoreOptions activeWrapper;

        /// <summary>
        /// Builds a new job with its own store and seeds the default entries that the properties
        /// read.
        /// </summary>
        protected ContextSite()
        {
            eventMap = new double[2];
            bindingMap = Guid.NewGuid();
            activityQueue = new ActivityAttribute();
            // Seeds the childContainer entry with SolutionEventArgs.uriLength.
            activityQueue[SolutionEventArgs.childContainer] = SolutionEventArgs.uriLength;
            // The flag properties read their bits from the ConnectionLayout under the uri key, so
            // this entry holds their starting bitmask.
            activityQueue[SolutionEventArgs.uri] = new ConnectionLayout(1900);
            // Stores the creation time as text produced by TemplateTable.DetachControl.
            activityQueue[SolutionEventArgs.handlerDisposed] = new ControlConverter(TemplateTable.DetachControl(DateTime.Now));
            // The Guid text becomes the starting value of RebuildDirectory.
            activityQueue[SolutionEventArgs.categoryID] = new ControlConverter(bindingMap.ToString("N", CultureInfo.InvariantCulture));
            // The default page-area record {Portrait, 595}. This is the same pair FreeResource
            // falls back to, and the DeleteXmlFile getter wraps whatever QueueOptions sits under
            // timerHandle.
            activityQueue[SolutionEventArgs.timerHandle] = new QueueOptions(new double[] { (double)PageOrientation.Portrait, 595 });
            // Default page settings taken from PageSize and PageMargins. With debugCondition still
            // null, nothing converts them into the page area yet.
            setInfo = new PackageStack(PageSize.Width, PageSize.Height, PageMargins.Left,
                PageMargins.Top);
            eventSet = (EmulatorList)1;
            // Goes through the DisconnectStream setter, which stores the formatted time only when
            // it differs from the value the getter returns.
            DisconnectStream = DateTime.Now;
            routerService = true;
        }

        /// <summary>
        /// Wraps an existing store instead of seeding defaults, so every setting comes from what
        /// firstContainer already holds. setInfo stays null here, so a later DisposeCondition
        /// assignment skips the OrderPackage conversion until InsertContext is set.
        /// </summary>
        internal ContextSite(QueueType firstContainer, bool activeAddress)
        {
            bindingMap = Guid.NewGuid();
            activityQueue = firstContainer;
            eventSet = (EmulatorList)1;
            eventMap = new double[2];
            routerService = true;

            // When activeAddress is true, SelectProcess rebuilds activeWrapper from the
            // urlCollection entry before the outline fields are restored.
            if (activeAddress)
            {
                SelectProcess();
            }

            // Restores the eight OutlineOptions fields from the keywords sub-store, plus the
            // generatorAvailable override of envVariable.
            CloneMethod();
        }

        /// <summary>Specifies runtime behavior of the print job.</summary>
        public EmulatorList ExitConnection
        {
            get { return eventSet; }
        }

        /// <summary>Gets the print job unique ID.</summary>
        /// <value>The print job ID.</value>
        public Guid UpdateCondition
        {
            get { return bindingMap; }
        }

        internal QueueType ViewOptions
        {
            get { return activityQueue; }
            set { activityQueue = value; }
        }
        /// <summary>
        /// Gets a value indicating whether print settings are loaded.
        /// </summary>
        public bool SearchDialog
        {
            get { return routerService; }
        }
        /// <summary>
        /// Gets contents to be printed.
        /// </summary>
        public QueueType DeployFile
        {
            get { return activityQueue; }
        }

        /// <summary>Gets or sets a header displayed at the top of document (report). </summary>
        /// <value>The <see cref="OutlineOptions"/> that represents a header displayed at the top of document (report). </value>
        public OutlineOptions UnregisterNode
        {
            get
            {
                return configFunction;
            }
            set
            {
                configFunction = value;
                // A null value removes the FirstSync key. If that leaves the keywords sub-store
                // empty, RebuildProject drops the sub-store as well.
                RebuildProject(ConstantCache.FirstSync, configFunction);
            }
        }
        /// <summary>Gets or sets a footer displayed at the bottom of document (report). </summary>
        /// <value>A <see cref="OutlineOptions"/> that represents a footer displayed at the bottom of document (report). </value>
        public OutlineOptions EnableStore
        {
            get
            {
                return cacheManager;
            }
            set
            {
                cacheManager = value;
                RebuildProject(ConstantCache.CheckNode, cacheManager);
            }
        }
        /// <summary>Gets or sets a subheader displayed at the top of every page. </summary>
        /// <value>The <see cref="OutlineOptions"/> that represents a subheader displayed at the top of every page. </value>
        public OutlineOptions SortAction
        {
            get
            {
                return securityDispatcher;
            }
            set
            {
                securityDispatcher = value;
                RebuildProject(ConstantCache.SecondSync, securityDispatcher);
            }
        }
        /// <summary>Gets or sets a footnote displayed at the bottom of every page. </summary>
        /// <value>A <see cref="OutlineOptions"/> that represents a footnote displayed at the bottom of every page. </value>
        public OutlineOptions OpenTemplate
        {
            get
            {
                return envVariable;
            }
            set
            {
                envVariable = value;
                RebuildProject(ConstantCache.FirstSync13, envVariable);
                // CloneMethod lets a generatorAvailable entry override envVariable after the
                // keywords entry is read. Clearing that entry here keeps a newly set value from
                // being replaced when the job is reloaded from its store.
                activityQueue[SolutionEventArgs.generatorAvailable] = null;
            }
        }
        /// <summary>Gets or sets a pageFrom header displayed at the top of document (report). For example, pageFrom header can be "Booking management module" or "Collection management module".</summary>
        /// <value>The <see cref="OutlineOptions"/> that represents a pageFrom header displayed at the top of document (report). For example, pageFrom header can be "Booking management module" or "Collection management module"</value>
        public OutlineOptions LoadDomain
        {
            get
            {
                return exportType;
            }
            set
            {
                exportType = value;
                RebuildProject(ConstantCache.FirstSync1, exportType);
            }
        }
        /// <summary>Gets or sets a pageFrom footer displayed at the bottom of document (report). For example, pageFrom footer can be "Test printout" or "Not for sale".</summary>
        /// <value>The <see cref="OutlineOptions"/> that represents a pageFrom footer displayed at the bottom of document (report). For example, pageFrom footer can be "Test printout" or "Not for sale".</value>
        public OutlineOptions DisposeControl
        {
            get
            {
                return bindingMessage;
            }
            set
            {
                bindingMessage = value;
                RebuildProject(ConstantCache.CheckNode1, bindingMessage);
            }
        }
        /// <summary>Gets or sets a pageFrom subheader displayed at the top of every page. For instance, pageFrom subheader can be name of document (report). </summary>
        /// <value>Gets or sets a pageFrom subheader displayed at the top of every page. For example, pageFrom subheader can be name of document (report). </value>
        public OutlineOptions CheckNode
        {
            get
            {
                return storeUrl;
            }
            set
            {
                storeUrl = value;
                RebuildProject(ConstantCache.SecondSync1, storeUrl);
            }
        }
        /// <summary>Gets or sets a pageFrom footnote displayed at the bottom of every page. </summary>
        /// <value>The <see cref="OutlineOptions"/> that represents a pageFrom footnote displayed at the bottom of every page. </value>
        public OutlineOptions DeleteTemplate
        {
            get
            {
                return commandSet;
            }
            set
            {
                commandSet = value;
                RebuildProject(ConstantCache.FirstSync2, commandSet);
            }
        }
        /// <summary>Gets or sets the print job document drawable area. </summary>
        /// <value>The <see cref="XmlFileInvoker" /> that specifies the measurement units, page orientation and size of a print job document drawable area.</value>
        public XmlFileInvoker DisposeCondition
        {
            get { return debugCondition; }
            // Only this assembly can set the drawable area. A null value clears the field and
            // changes nothing else.
            internal set
            {
                debugCondition = value;
                if (debugCondition != null)
                {
                    // Converts the cached page settings into the page area for the new drawable
                    // area. The DeleteXmlFile setter then orders the bounds and stores them under
                    // timerHandle.
                    if (setInfo != null)
                    {
                        DeleteXmlFile = StreamDesigner.OrderPackage(setInfo, debugCondition);
                    }
                    // The area's JoinFile becomes the unit only when no unit is set yet
                    // (GenerateImage is 0), the area supplies a non-zero one, and the NuGet key is
                    // empty. A JoinFile other than 254 or 2540 makes the GenerateImage setter
                    // throw.
                    if (GenerateImage == 0 && debugCondition.JoinFile !=
                        0 && activityQueue[ConstantCache.NuGet] == null)
                    {
                        GenerateImage = debugCondition.JoinFile;
                    }
                    // Hook for subclasses; the base ProcessImage does nothing.
                    ProcessImage(debugCondition);
                }
            }
        }
        /// <summary>Gets or sets the printer settings. </summary>
        /// <value>A PrinterSettings that represents printer settings.</value>
        public ComponentLayout LoadOptions
        {
            get { return ejectMethod; }
            // The outgoing settings get CheckAssembly even when the same instance is assigned
            // again. That instance is then registered once more.
            set
            {
                if (ejectMethod != null)
                {
                    ejectMethod.CheckAssembly();
                }
                ejectMethod = value;
                if (ejectMethod == null)
                {
                    // Clearing the printer settings also removes their store from previousUri, so
                    // the serialized job no longer refers to them.
                    ViewOptions[SolutionEventArgs.previousUri] = null;
                }
                else
                {
                    // Links the printer settings' own store under previousUri, then SearchTemplate
                    // receives this job as their owner.
                    ViewOptions[SolutionEventArgs.previousUri] = ejectMethod.ViewOptions;
                    ejectMethod.SearchTemplate(this);
                }
            }
        }
        /// <summary>
        /// Gets or sets the unit_of_measure.
        /// </summary>
        public virtual int GenerateImage
        {
            get
            {
                // The store returns 2 when the entry is missing. A negative stored value has 100
                // added, so a stored -96 is reported as 4.
                int j = activityQueue.DeleteXmlFile(ConstantCache.GeneratedTemplate, 2);
                if (j < 0)
                    j = 100 + j;
                return j;
            }
            set
            {
                // Only 0, 254 and 2540 are accepted. Any other value, such as 100, throws
                // ArgumentOutOfRangeException before anything is stored.
                if (value != 0 && value != 254 && value != 2540)
                    throw
                        new ArgumentOutOfRangeException(
                            Messages.EditorAvailable);
                activityQueue[SolutionEventArgs.previousWrapper] = new ConnectionLayout(value);
                // Keeps the store options' unit in step with the job when store options are
                // attached.
                if (activeWrapper != null)
                {
                    activeWrapper.JoinFile = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the PrinterQueue name to use.
        /// </summary>
        public string RebuildDirectory
        {
            // Returns an empty string when no name is stored.
            get { return activityQueue.PrintResource(SolutionEventArgs.categoryID, ""); }
            set
            {
                if (value != null)
                {
                    activityQueue[SolutionEventArgs.categoryID] = new ControlConverter(value);
                }
                else
                {
                    // A null name removes the entry, and the getter then reports an empty string.
                    activityQueue[SolutionEventArgs.categoryID] = null;
                }
            }
        }

        /// <summary>Specifies which page(s) to print of the collection of document pages to be printed from the Pages to Print document pages collection page selector.</summary>
        /// <value>The string that represents Specifies which page(s) to print of the collection of document pages to be printed from the Pages to Print document pages collection page selector. Valid values are the following page range types: AllPages, CurrentPage, OddPages or EvenPages. Range of continuous pages defined by the First page and Last page. Non-continuous page range defined by comma separated pages.</value>
        public virtual string DetachDisk
        {
            // Returns an empty string when the entry is missing.
            get { return activityQueue.PrintResource(ConstantCache.FourthSync, ""); }
            set
            {
                // Writes only when the text differs from what the getter currently returns, so
                // assigning the same text leaves the store untouched.
                if (value != DetachDisk)
                {
                    activityQueue[SolutionEventArgs.wrapperCount] = new ControlConverter(value);
                }
            }
        }
        /// <summary>Specifies the time at which the start of the print job. </summary>
        /// <value>A System.DateTime that specifies the time at which the start of the print job.</value>
        public DateTime DisconnectStream
        {
            get
            {
                // The time is kept as text and parsed back by TemplateTable.FormatPackage on every
                // read.
                string t = activityQueue.PrintResource(ConstantCache.SecondSync2, "");
                return TemplateTable.FormatPackage(t);
            }
            set
            {
                // Formats the time with TemplateTable.DetachControl and stores it only when it
                // differs from the current value. QuoteLine later skips the attribute while the
                // value is DateTime.MinValue.
                if (value != DisconnectStream)
                {
                    activityQueue[SolutionEventArgs.idToken] = new ControlConverter(TemplateTable.DetachControl(value));
                }
            }
        }

        /// <summary>Specifies the time at which the end of the print job. </summary>
        /// <value>A System.DateTime that specifies the time at which the end of the print job.</value>
        public DateTime DetachConnection
        {
            get
            {
                // Parsed from stored text on every read, the same way as DisconnectStream.
                string t = activityQueue.PrintResource(ConstantCache.CheckNode2, "");
                return TemplateTable.FormatPackage(t);
            }
            set
            {
                // Writes the formatted time only on a change. JoinRegistry sets this property from
                // the FirstSync5 attribute.
                if (value != DetachConnection)
                {
                    activityQueue[SolutionEventArgs.parentSyncObject] =
                        new ControlConverter(TemplateTable.DetachControl(value));
                }
            }
        }

        /// <summary>Specifies whether the print job document is printed to a paper. </summary>
        /// <value>true if the print job document is printed to a paper; otherwise, false.</value>
        public bool DeployAction
        {
            // Each flag owns one distinct bit (1, 2, 4 … 512) of the shared mask, so setting one
            // flag never changes another. QuoteLine writes this bit as the "color" token.
            get { return IncreaseTextFile(1); }
            set { ViewBitmap(1, value); }
        }
        /// <summary>Specifies whether the print job document is sent to a printer.</summary>
        /// <value>true if the print job document is sent to a printer; otherwise, false.</value>
        public bool PrintLine
        {
            // Bit 2 of the shared mask, written by QuoteLine as "collate".
            get { return IncreaseTextFile(2); }
            set { ViewBitmap(2, value); }
        }
        /// <summary>Specifies whether all pages of a print job document follow one another when printed, or whether they are all printed discretely.</summary>
        /// <value>true if all pages of a print job document follow one another when printed; otherwise, false.</value>
        public bool FindProject
        {
            // Bit 4 of the shared mask, written by QuoteLine as "duplex".
            get { return IncreaseTextFile(4); }
            set { ViewBitmap(4, value); }
        }
        /// <summary>Specifies whether the print job document is printed to a file. </summary>
        /// <value>true if the print job document is printed to a file; otherwise, false.</value>
        public bool DetachCondition
        {
            // Bit 8 of the shared mask, written by QuoteLine as "file".
            get { return IncreaseTextFile(8); }
            set { ViewBitmap(8, value); }
        }

        /// <summary>Specifies whether the print job document has been printed.</summary>
        /// <value>true if the print job document has been printed; otherwise, false.</value>
        public bool PublishContext
        {
            // Bit 16 of the shared mask, written by QuoteLine as "print".
            get { return IncreaseTextFile(16); }
            set { ViewBitmap(16, value); }
        }
        /// <summary>
        /// Specifies whether the print job document is printed in store files..
        /// </summary>
        public bool ShowBitmap
        {
            // Bit 32 of the shared mask, written by QuoteLine as "store".
            get { return IncreaseTextFile(32); }
            set { ViewBitmap(32, value); }
        }

        /// <summary>Specifies whether to apply ClearType during alpha blending. </summary>
        /// <value>true if ClearType is applied; otherwise, false.</value>
        public bool AllocateSolution
        {
            // Bit 64 of the shared mask, written by QuoteLine as "cleartype".
            get { return IncreaseTextFile(64); }
            set { ViewBitmap(64, value); }
        }
        /// <summary>
        /// Specifies whether the print job document is printed single sided or on the both sides.
        /// </summary>
        public bool LoadAspect
        {
            // Bit 128 of the shared mask, written by QuoteLine as "single".
            get { return IncreaseTextFile(128); }
            set { ViewBitmap(128, value); }
        }
        /// <summary>
        /// Specifies whether the print job document color printing is on or off.
        /// </summary>
        public bool LoadContext
        {
            // Bit 256 of the shared mask, written by QuoteLine as "orthogonal".
            get { return IncreaseTextFile(256); }
            set { ViewBitmap(256, value); }
        }
        /// <summary>
        /// Specifies whether the print job document is printed as fit to native size.
        /// </summary>
        public bool DisableTemplate
        {
            // Bit 512 of the shared mask, written by QuoteLine as "no_native".
            get { return IncreaseTextFile(512); }
            set { ViewBitmap(512, value); }
        }


        /// <summary>
        /// Page area kept as a QueueOptions under timerHandle. Each read builds a new
        /// DialogDictionary, so changing the returned object has no effect until it is assigned
        /// back. JoinRegistry reads, edits and assigns it for that reason.
        /// </summary>
        internal virtual DialogDictionary DeleteXmlFile
        {
            get
            {
                DialogDictionary p = null;

                if (activityQueue[SolutionEventArgs.timerHandle] is QueueOptions se)
                {
                    // Wraps the stored record. Without one, an empty DialogDictionary is returned.
                    p = new DialogDictionary(se);
                }
                else
                {
                    p = new DialogDictionary();
                }
                return p;
            }
            set
            {
                if (value == null)
                {
                    // A null page area is rejected with ArgumentNullException.
                    throw new ArgumentNullException("PlacePage", Messages.ReferenceCharacter);
                }

                // Swaps each bound pair so that the first value is never larger than the second.
                // For example, HideSolution 500 and ReduceAspect 20 become 20 and 500. The swap
                // changes the object the caller passed in.
                if (value.HideSolution > value.ReduceAspect)
                {
                    var t = value.HideSolution;
                    value.HideSolution = value.ReduceAspect;
                    value.ReduceAspect = t;
                }
                if (value.OrderPackage > value.SplitBookmark)
                {
                    var t = value.OrderPackage;
                    value.OrderPackage = value.SplitBookmark;
                    value.SplitBookmark = t;
                }
                // Only the record produced by BuildDomain is kept; the DialogDictionary itself is
                // not stored.
                activityQueue[SolutionEventArgs.timerHandle] = value.BuildDomain;
            }
        }

        /// <summary>
        /// Gets or sets PageProcessSettings for the print job.
        /// </summary>
        public virtual PackageStack InsertContext
        {
            get
            {
                // With a drawable area set, the cached page settings are rebuilt from the current
                // page area on every read, replacing whatever setInfo held. Without one, the
                // cached value is returned as is and may be null after the internal constructor.
                if (debugCondition != null)
                {
                    setInfo = StreamDesigner.HideSolution(DeleteXmlFile, DisposeCondition);
                }
                return setInfo;
            }
            set
            {
                if (value == null)
                {
                    // Null page settings are rejected with ArgumentNullException.
                    throw new ArgumentNullException("PageProcessSettings", Messages.ReferenceCharacter);
                }

                setInfo = value;
                if (debugCondition != null)
                {
                    // With a drawable area set, the new settings are converted into the page area
                    // at once, so the settings and the area stay consistent.
                    DeleteXmlFile = StreamDesigner.OrderPackage(value, debugCondition);
                }
            }
        }

        /// <summary>
        /// Gets or sets the  StoreOptions to use.
        /// </summary>
        public virtual StoreOptions PrintResource
        {
            get
            {
                return activeWrapper;
            }
            set
            {
                // Acts only when != reports a change, so assigning the current value again has no
                // effect.
                if (activeWrapper != value)
                {
                    activeWrapper = value;

                    if (activeWrapper != null)
                    {
                        // Wraps SaveActivator in a new sub-store under urlCollection.
                        // SelectProcess reads it back from that same path, and SortLine and
                        // UpdateTeltanex look for this entry.
                        QueueType n = new QueueType();
                        n[SolutionEventArgs.firstVariable] = activeWrapper.SaveActivator;
                        activityQueue[SolutionEventArgs.urlCollection] = n;
                        routerService = true;
                    }
                    else
                    {
                        // Removing the store options removes the urlCollection entry. SortLine
                        // then calls DisableProject even when it is not forced.
                        activityQueue[SolutionEventArgs.urlCollection] = null;
                    }
                }
            }
        }

        public void OrderProject()
        {
            OrderProject(null);
        }

        /// <summary>
        /// Calls DisableProject(true) when no urlCollection sub-store exists or when firstContainer
        /// forces it. Otherwise it does nothing.
        /// </summary>
        public void SortLine(bool firstContainer)
        {
            bool r = activityQueue[SolutionEventArgs.urlCollection] is QueueType;
            if (!r || firstContainer)
            {
                DisableProject(true);
            }
        }

        /// <summary>
        /// Sets queueService. DisableOutline calls this before JoinRegistry loads the XML.
        /// </summary>
        public void Unregister()
        {
            queueService = true;
        }

        /// <summary>
        /// Sets queueService and calls DisableProject(true). DisableOutline calls this after
        /// JoinRegistry has loaded the XML.
        /// </summary>
        public void PublishDisk()
        {
            queueService = true;
            DisableProject(true);
        }

        /// <summary>
        /// Chooses the subclass from the store's pathID text and hands it the store. Text that
        /// matches no ConstantCache value gives a plain ContextSite built with activeAddress true,
        /// so its store options are restored. Four different keys all give ImageLayout. A null
        /// store throws when pathID is read.
        /// </summary>
        internal static ContextSite CleanBitmap(QueueType firstContainer)
        {
            ContextSite p = null;
            string u = firstContainer.PrintResource(SolutionEventArgs.pathID, "");
            if (u == ConstantCache.SecondSyncObject)
            {
                p = new FunctionLoader(firstContainer);
            }
            else if (u == ConstantCache.FourthSync1)
            {
                p = new SymbolStack(firstContainer);
            }
            else if (u == ConstantCache.FirstSync3)
            {
                p = new ViewAttribute(firstContainer);
            }
            else if (u == ConstantCache.ThirdSyncObject)
            {
                p = new AssemblyHelper(firstContainer);
            }
            else if (u == ConstantCache.SecondSyncObject1)
            {
                // For this kind, the messageDisposed text of the namesInstance sub-store picks
                // between two subclasses. A missing sub-store leaves the format empty, which
                // selects TemplateService.
                string format = "";
                if (firstContainer[SolutionEventArgs.namesInstance] is QueueType pqType)
                {
                    format = pqType.PrintResource(SolutionEventArgs.messageDisposed, "");
                }

                if (format == ConstantCache.EightSync)
                {
                    p = new SelectionDesigner(firstContainer);
                }
                else
                {
                    p = new TemplateService(firstContainer);
                }
            }
            else if (u == ConstantCache.FourthSync2)
            {
                // LineDesigner also needs SplitConnection called after it is built, which the
                // other kinds do not.
                p = new LineDesigner(firstContainer);
                ((LineDesigner)p).SplitConnection();
            }
            else if (u == ConstantCache.ThirdSyncObject1)
            {
                p = new PageQueue(firstContainer);
            }
            else if (u == ConstantCache.SecondSync4)
            {
                p = new ContextResolver(firstContainer);
            }
            else if (u == ConstantCache.SeventhSync)
            {
                p = new ImageLayout(firstContainer);
            }
            else if (u == ConstantCache.SixthSync)
            {
                p = new ImageLayout(firstContainer);
            }
            else if (u == ConstantCache.EighthSync)
            {
                p = new ImageLayout(firstContainer);
            }
            else if (u == ConstantCache.SeventhSync1)
            {
                p = new ImageLayout(firstContainer);
            }
            else if (u == ConstantCache.ThirdSyncObject2)
            {
                p = new ComponentQueue(firstContainer);
            }
            else if (u == ConstantCache.FourthSync3)
            {
                p = new DeviceFactory(firstContainer);
            }
            else if (u == ConstantCache.ThirdSync4)
            {
                p = new BookmarkLoader(firstContainer);
            }
            else if (u == ConstantCache.CheckNode3)
            {
                p = new ConditionStack(firstContainer);
            }
            else if (u == ConstantCache.FirstSync4)
            {
                // Same format test as the SecondSyncObject1 branch: an EightSync format gives
                // OptionsEventArgs, and anything else gives ConfigInfo.
                string format = "";
                if (firstContainer[SolutionEventArgs.namesInstance] is QueueType pqType)
                {
                    format = pqType.PrintResource(SolutionEventArgs.messageDisposed, "");
                }

                if (format == ConstantCache.EightSync)
                {
                    p = new OptionsEventArgs(firstContainer);
                }
                else
                {
                    p = new ConfigInfo(firstContainer);
                }
            }
            else if (u == ConstantCache.CheckNode4)
            {
                p = new XmlFileSettings(firstContainer);
            }
            else if (u == ConstantCache.NinthSync)
            {
                p = new FunctionFactory(firstContainer);
            }
            else if (u == ConstantCache.EighthSync1)
            {
                p = new NetworkCollection(firstContainer);
            }
            else if (u == ConstantCache.ThirdSync)
            {
                p = new ComponentLayout(firstContainer);
            }
            else
            {
                p = new ContextSite(firstContainer, true);
            }

            return p;
        }

        /// <summary>
        /// Hook that the DisposeCondition setter runs after the drawable area is applied; the base
        /// version does nothing.
        /// </summary>
        protected virtual void ProcessImage(XmlFileInvoker firstContainer)
        {
        }

        /// <summary>
        /// Stores the attributes of a resolver under syncObjectInitialized, or clears that entry
        /// when the resolver is null. DisableProject(true) runs in both cases.
        /// </summary>
        internal virtual void DisposeAspect(PluginResolver firstContainer)
        {
            if (firstContainer != null)
            {
                var orientation = firstContainer.ChangeNetwork.SortDisk;
                // Only Portrait, ReversePortrait and ReverseLandscape pass this check. Any other
                // orientation throws, and nothing is stored.
                if (orientation != PageOrientation.Portrait && orientation != PageOrientation.ReversePortrait &&
                    orientation != PageOrientation.ReverseLandscape)
                {
                    throw new ArgumentOutOfRangeException("InitializeOrientation", Messages.ReferenceLine);
                }
                var attrs = firstContainer.DisconnectXmlFile;
                ViewOptions[SolutionEventArgs.syncObjectInitialized] = new QueueOptions(attrs);
            }
            else
            {
                ViewOptions[SolutionEventArgs.syncObjectInitialized] = null;
            }
            DisableProject(true);
        }

        /// <summary>
        /// Rebuilds a resolver from the array stored by DisposeAspect. The array length decides the
        /// type: one value gives AddinEditor, three give OptionsOptions, and four give Activator.
        /// An empty or two-value array, a longer array, or a missing entry returns null.
        /// </summary>
        internal virtual PluginResolver SearchMethod()
        {
            PluginResolver p = null;

            if (ViewOptions[SolutionEventArgs.syncObjectInitialized] is QueueOptions qd)
            {
                var h = qd.UpdatePage();

                switch (h.Length - 1)
                {
                    case 0:
                        p = new AddinEditor(h[0]);
                        break;
                    case 2:
                        // Scales each component from 0..1 to a byte, rounding by adding 0.5 before
                        // the cast. For example, 0.5 becomes 128 and 1.0 becomes 255.
                        p = new OptionsOptions((byte)(h[0] * 255 + .5),
                            (byte)(h[1] * 255 + .5),
                            (byte)(h[2] * 255 + .5));
                        break;
                    case 3:
                        p = new Activator(h[0], h[1],
                            h[2], h[3]);
                        break;
                }
            }

            return p;
        }

        internal virtual ImageCollection ListReference()
        {
            // Delegates to LineCollection.DetachControl with this job and its store, passing true.
            return LineCollection.DetachControl(this, activityQueue, true);
        }

        /// <summary>
        /// Hook called by SortLine, PublishDisk and DisposeAspect; the base version does nothing.
        /// </summary>
        internal virtual void DisableProject(bool firstContainer)
        {
        }

        internal virtual void SelectProcess()
        {
            // Restores store options only when the urlCollection sub-store holds an
            // ImageCollection under firstVariable that has an address entry. Otherwise
            // activeWrapper is left unchanged.
            if (activityQueue[SolutionEventArgs.urlCollection] is QueueType pyQueue)
            {
                var y = pyQueue[SolutionEventArgs.firstVariable] as ImageCollection;
                if (y != null && y[SolutionEventArgs.address] != null)
                {
                    activeWrapper = new StoreOptions(y);
                    // After the wrapper is built, the collection's ShowBookmark is turned off.
                    y.ShowBookmark = false;
                }
            }
        }

        /// <summary>
        /// The reverse of the outline property setters. For each of the eight keys that the setters
        /// write through RebuildProject, a present entry replaces the matching field, and a missing
        /// entry leaves the field as it was.
        /// </summary>
        internal virtual void CloneMethod()
        {
            if (activityQueue[SolutionEventArgs.keywords] is QueueType pdType)
            {
                UnregisterToolbar(pdType, ConstantCache.FirstSync, ref configFunction);
                UnregisterToolbar(pdType, ConstantCache.CheckNode, ref cacheManager);
                UnregisterToolbar(pdType, ConstantCache.SecondSync, ref securityDispatcher);
                UnregisterToolbar(pdType, ConstantCache.FirstSync13, ref envVariable);
                UnregisterToolbar(pdType, ConstantCache.FirstSync1, ref exportType);
                UnregisterToolbar(pdType, ConstantCache.CheckNode1, ref bindingMessage);
                UnregisterToolbar(pdType, ConstantCache.SecondSync1, ref storeUrl);
                UnregisterToolbar(pdType, ConstantCache.FirstSync2, ref commandSet);
            }

            // Read after the keywords entries, so a generatorAvailable entry overrides the
            // footnote loaded under FirstSync13.
            if (activityQueue[SolutionEventArgs.generatorAvailable] is QueueType ppQueue)
            {
                envVariable = OutlineOptions.CleanEditor(ppQueue);
            }
        }

        /// <summary>
        /// Through the ref parameter, the target field is replaced only when the store holds a
        /// QueueType under the given key. A missing or differently typed entry leaves it untouched.
        /// </summary>
        protected void UnregisterToolbar(QueueType firstContainer, string activeAddress, ref OutlineOptions userDataDisposed)
        {
            if (firstContainer[activeAddress] is QueueType x)
            {
                userDataDisposed = OutlineOptions.CleanEditor(x);
            }
        }

        /// <summary>
        /// Writes one outline value into the keywords sub-store. The sub-store is created the first
        /// time a non-null value arrives.
        /// </summary>
        internal void RebuildProject(string firstContainer, OutlineOptions activeAddress)
        {
            if (activeAddress != null)
            {
                QueueType s = activityQueue[SolutionEventArgs.keywords] as QueueType;

                if (s == null)
                {
                    s = new QueueType();
                    activityQueue[SolutionEventArgs.keywords] = s;
                }

                s[firstContainer] = activeAddress.DetachControl;
            }
            else
            {
                if (activityQueue[SolutionEventArgs.keywords] is QueueType qs)
                {
                    // A null value removes the key, and a sub-store whose RemoveAction is 0
                    // afterwards is dropped so that no empty keywords entry is left behind.
                    qs[firstContainer] = null;

                    if (qs.RemoveAction == 0)
                    {
                        activityQueue[SolutionEventArgs.keywords] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Delegates writing this job and its store to the stream through
        /// LineCollection.CleanEditor, passing both boolean options along.
        /// </summary>
        internal void SaveToolbar(System.IO.Stream firstContainer, bool activeAddress, bool userDataDisposed)
        {
            LineCollection.CleanEditor(this, activityQueue, firstContainer, activeAddress, userDataDisposed);
        }

        /// <summary>
        /// Goes through every key of the urlCollection sub-store and converts each one with
        /// SolutionEventArgs.PublishMethod. Entries that are sub-stores are handed to UpdateAddin
        /// with the given number. Nothing happens when there is no urlCollection sub-store.
        /// </summary>
        internal void UpdateTeltanex(int firstContainer)
        {
            if (activityQueue[SolutionEventArgs.urlCollection] is QueueType pdType)
            {
                string[] changed = pdType.SelectProcess;

                for (int j = 0; j < changed.Length; j += 1)
                {
                    ImageList r = SolutionEventArgs.PublishMethod(changed[j]);

                    if (pdType[r] is QueueType typeAspect)
                    {
                        UpdateAddin(typeAspect, firstContainer);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the output record from the unit reported by GenerateImage. Each case group
        /// matches a unit of 0, 254 or 2540 plus 100, 2 or 4. For example, 256 is 254 + 2 and gives
        /// {Portrait, 595, ToggleResource, ReplaceConnection}. Any other value keeps the default
        /// {Portrait, 595}.
        /// </summary>
        internal QueueOptions FreeResource()
        {
            QueueOptions p = new QueueOptions(new double[] { (double)PageOrientation.Portrait, 595 });

            switch (GenerateImage)
            {
                case 100:
                case 254 + 100:
                case 2540 + 100:
                    p = new QueueOptions(new double[] { (double)PageOrientation.Portrait, 595, DeleteXmlFile.ToggleResource });
                    break;
                case 2:
                case 254 + 2:
                case 2540 + 2:
                    p = new QueueOptions(new double[] { (double)PageOrientation.Portrait, 595, DeleteXmlFile.ToggleResource, DeleteXmlFile.ReplaceConnection });
                    break;
                case 4:
                case 254 + 4:
                case 2540 + 4:
                    p = new QueueOptions(new double[] { (double)PageOrientation.Portrait, 595, DeleteXmlFile.ReplaceConnection });
                    break;
            }

            return p;
        }

        /// <summary>
        /// One dictionary is shared by every StreamDesigner.Publish call in a single run and is
        /// created fresh for each call to this method.
        /// </summary>
        private void UpdateAddin(QueueType firstContainer, int activeAddress)
        {
            var str = new Dictionary<QueueType, QueueType>();

            string p = firstContainer.PrintResource(SolutionEventArgs.pathID, "");

            // A store whose pathID equals NinthSync4 is published from its own dataDisposed entry.
            // Any other store is published through the dataDisposed entry of each child sub-store.
            if (p == ConstantCache.NinthSync4)
            {
                QueueType i = firstContainer[SolutionEventArgs.dataDisposed] as QueueType;
                if (i != null)
                {
                    StreamDesigner.Publish(i, str, activeAddress);
                }
            }
            else
            {
                string[] p2 = firstContainer.SelectProcess;
                ImageList pRun = null;

                for (int j = 0; j < p2.Length; j += 1)
                {
                    pRun = SolutionEventArgs.PublishMethod(p2[j]);

                    if (firstContainer[pRun] is QueueType typeAspect)
                    {
                        if (typeAspect[SolutionEventArgs.dataDisposed] is QueueType valueHandler)
                        {
                            StreamDesigner.Publish(valueHandler, str, activeAddress);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the shared mask, treating a missing entry as 0 (every flag false). The result is
        /// true only when all bits of the argument are set. For example, with a mask of 5, bit 4
        /// gives true and bit 2 gives false.
        /// </summary>
        private bool IncreaseTextFile(int firstContainer)
        {
            int i = 0;
            if (activityQueue[SolutionEventArgs.uri] is ConnectionLayout po)
            {
                i = (int)po.DisconnectToolbar;
            }

            return (i & firstContainer) == firstContainer;
        }

        internal void ViewBitmap(int firstContainer, bool activeAddress)
        {
            // Creates the mask holder on first use so that setting a flag on a store without one
            // does not fail.
            if (!(activityQueue[SolutionEventArgs.uri] is ConnectionLayout sb))
            {
                sb = new ConnectionLayout();
                activityQueue[SolutionEventArgs.uri] = sb;
            }

            int i = (int)sb.DisconnectToolbar;

            // Sets or clears just the given bit. For example, a mask of 5 with bit 4 cleared
            // becomes 5 & ~4 = 1.
            if (activeAddress)
            {
                i |= firstContainer;
            }
            else
            {
                i &= ~firstContainer;
            }

            sb.DisconnectToolbar = i;
        }

        /// <summary>
        /// Writes the job when InsertActivator allows it. The order is the Reduce attribute, then
        /// QuoteLine's attributes, then FormatMenu's child elements, then the end of the element.
        /// XmlWriter accepts attributes only before child content, so QuoteLine must run before
        /// FormatMenu.
        /// </summary>
        internal void CloneCommand(XmlWriter firstContainer, int activeAddress)
        {
            if (InsertActivator(firstContainer))
            {
                firstContainer.WriteAttributeString(ConstantCache.Reduce, activeAddress.ToString());

                QuoteLine(firstContainer);
                FormatMenu(firstContainer, activeAddress);
                DeleteOptions(firstContainer);
            }
        }

        /// <summary>
        /// Gate for CloneCommand; the base version always allows writing.
        /// </summary>
        protected virtual bool InsertActivator(XmlWriter firstContainer)
        {
            return true;
        }

        protected virtual void QuoteLine(XmlWriter firstContainer)
        {
            // Builds a list of tokens, each with a leading space. For example, DeployAction and
            // FindProject give " color duplex". The attribute is left out when no flag is set.
            string str = string.Empty;
            if (DeployAction)
            {
                str = " color";
            }

            if (PrintLine)
            {
                str += " collate";
            }

            if (FindProject)
            {
                str += " duplex";
            }

            if (DetachCondition)
            {
                str += " file";
            }

            if (PublishContext)
            {
                str += " print";
            }

            if (ShowBitmap)
            {
                str += " store";
            }

            if (AllocateSolution)
            {
                str += " cleartype";
            }

            if (LoadAspect)
            {
                str += " single";
            }

            if (DisableTemplate)
            {
                str += " no_native";
            }

            if (LoadContext)
            {
                str += " orthogonal";
            }

            if (str != string.Empty)
            {
                firstContainer.WriteAttributeString(ConstantCache.ThirdSync1, str);
            }

            // The printer name is always written and is empty when none is stored.
            firstContainer.WriteAttributeString(ConstantCache.SecondSync3, RebuildDirectory);
            DialogDictionary ap = DeleteXmlFile;
            // Writes the four page-area bounds with the invariant culture, separated by ';', for
            // example "10;20;200;280". JoinRegistry reads them back in that order.
            firstContainer.WriteAttributeString(
                ConstantCache.CheckNode5,
                string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3}", ap.HideSolution, ap.OrderPackage,
                    ap.ReduceAspect, ap.SplitBookmark));

            // Times still at DateTime.MinValue are left out, so a job without an end time writes
            // no FirstSync5 attribute.
            if (DetachConnection != DateTime.MinValue)
            {
                firstContainer.WriteAttributeString(ConstantCache.FirstSync5,
                    TemplateTable.DetachControl(DetachConnection));
            }

            if (DisconnectStream != DateTime.MinValue)
            {
                firstContainer.WriteAttributeString(ConstantCache.FirstSync6,
                    TemplateTable.DetachControl(DisconnectStream));
            }
        }

        /// <summary>
        /// Writes the page selection text as a child element. The printer settings, which are
        /// themselves a ContextSite, then write their own element inside it through CloneCommand.
        /// </summary>
        protected virtual void FormatMenu(XmlWriter firstContainer, int activeAddress)
        {
            // DetachDisk
            firstContainer.WriteStartElement(ConstantCache.FirstSync7);
            firstContainer.WriteString(DetachDisk);
            firstContainer.WriteEndElement();

            // LoadOptions
            if (LoadOptions != null)
            {
                LoadOptions.CloneCommand(firstContainer, activeAddress);
            }
        }

        /// <summary>
        /// Closes the element that is open on the writer. Neither this method nor CloneCommand
        /// writes its start, so it must be open before CloneCommand is called.
        /// </summary>
        protected void DeleteOptions(XmlWriter firstContainer)
        {
            firstContainer.WriteEndElement();
        }

        internal virtual void JoinRegistry(XmlNode firstContainer, XmlNameCache activeAddress)
        {
            string i;
            int p;

            // Attribute names are resolved through XmlNameCache. Each attribute is applied only
            // when it is present, so absent attributes leave the current settings as they are.
            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ConstantCache.Reduce), out i))
            {
                p = 2;

                // A Reduce value that is not an integer is ignored, and nextSyncObject stays as it
                // was.
                if (int.TryParse(i, out p))
                {
                    ViewOptions[SolutionEventArgs.nextSyncObject] = new ConnectionLayout(p);
                }
            }

            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ConstantCache.FirstSync5), out string tStartDateTime))
            {
                DetachConnection = TemplateTable.FormatPackage(tStartDateTime);
            }

            // Each flag is set from whether its token occurs in the text. A present attribute
            // therefore clears every flag whose token is missing, while an absent attribute leaves
            // all flags unchanged.
            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ConstantCache.ThirdSync1), out string s))
            {
                DeployAction = s.Contains("color");
                PrintLine = s.Contains("collate");
                FindProject = s.Contains("duplex");
                DetachCondition = s.Contains("file");
                PublishContext = s.Contains("print");
                ShowBitmap = s.Contains("store");
                AllocateSolution = s.Contains("cleartype");
                LoadAspect = s.Contains("single");
                DisableTemplate = s.Contains("no_native");
                LoadContext = s.Contains("orthogonal");
            }

            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ConstantCache.SecondSync3), out string printerName))
            {
                RebuildDirectory = printerName;
            }

            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ConstantCache.CheckNode5), out string pdExpr))
            {
                // Needs at least four non-empty parts separated by ';'. Fewer parts leave the page
                // area unchanged.
                string[] comps = pdExpr.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                if (comps.Length > 3)
                {
                    DialogDictionary pdInfo = DeleteXmlFile;

                    // A part that does not parse comes through as 0 from TryParse. The
                    // DeleteXmlFile assignment below then orders each pair of bounds.
                    bool m = double.TryParse(comps[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double l);
                    pdInfo.HideSolution = l;
                    double.TryParse(comps[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double t);
                    pdInfo.OrderPackage = t;
                    m = double.TryParse(comps[2], NumberStyles.Float, CultureInfo.InvariantCulture, out double u);
                    pdInfo.ReduceAspect = u;
                    m = double.TryParse(comps[3], NumberStyles.Float, CultureInfo.InvariantCulture, out l);
                    pdInfo.SplitBookmark = l;
                    DeleteXmlFile = pdInfo;

                    // Drops the cached page settings so they no longer disagree with the area that
                    // was just loaded. InsertContext rebuilds them only while a drawable area is
                    // set.
                    setInfo = null;
                }
            }

            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ConstantCache.FirstSync6), out string v))
            {
                DisconnectStream = TemplateTable.FormatPackage(v);
            }

            // DetachDisk
            XmlNode n = firstContainer.SelectSingleNode(ConstantCache.FirstSync7);
            if (n != null)
            {
                // The text content of the FirstSync7 child becomes the page selection, through the
                // DetachDisk setter that writes only on a change.
                DetachDisk = n.Content;
            }

            // LoadOptions
            XmlNode t1 = firstContainer.SelectSingleNode(ConstantCache.FirstSync8);
            if (t1 != null)
            {
                // Creates new printer settings, attaching them to this job through the LoadOptions
                // setter, then loads them from the FirstSync8 child element.
                LoadOptions = new ComponentLayout();
                LoadOptions.JoinRegistry(t1, activeAddress);
            }
        }

        /// <summary>
        /// Picks the subclass from the element name and fills it from that element. An unrecognised
        /// name returns null, and no loading is done.
        /// </summary>
        internal static ContextSite DisableOutline(XmlNode firstContainer, XmlNameCache activeAddress)
        {
            ContextSite p = null;
            string n = firstContainer.Name.Value;

            switch (n)
            {
                    case ConstantCache.SeventhSyncObject:
                        p = new FunctionLoader();
                        break;
                    case ConstantCache.FourthSync5:
                        p = new ComponentQueue();
                        break;
                    case ConstantCache.FirstSync9:
                        p = new PageQueue();
                        break;
                    case ConstantCache.ThirdSync2:
                        string format;
                        bool exists = firstContainer.Attributes.TryGetValue(
                            activeAddress.GetName(ConstantCache.ThirdSync3),
                            out format);

                        // When the ThirdSync3 attribute is missing, format stays null and
                        // TemplateService is chosen.
                        if (format == ConstantCache.EightSync1)
                        {
                            p = new SelectionDesigner();
                        }
                        else
                        {
                            p = new TemplateService();
                        }
                        break;
                    case ConstantCache.SixthSync2:
                        p = new AssemblyHelper();
                        break;
                    case ConstantCache.SixthSync1:
                        string format2;
                        bool exists2 = firstContainer.Attributes.TryGetValue(
                            activeAddress.GetName(ConstantCache.ThirdSync3),
                            out format2);

                        if (format2 == ConstantCache.EightSync1)
                        {
                            p = new OptionsEventArgs();
                        }
                        else
                        {
                            p = new ConfigInfo();
                        }
                        break;
                    case ConstantCache.FourthSync6:
                        p = new XmlFileSettings();
                        break;
                    case ConstantCache.ThirdSync5:
                        // The four image element names differ only in the CheckDomain value the
                        // ImageLayout starts with.
                        p = new ImageLayout
                        {
                            CheckDomain = ProjectDictionary.BlackAndWhite
                        };
                        break;
                    case ConstantCache.FirstSync10:
                        p = new ImageLayout { CheckDomain = ProjectDictionary.LineArt };
                        break;
                    case ConstantCache.FirstSync11:
                        p = new ImageLayout { CheckDomain = ProjectDictionary.Grayscale };
                        break;
                    case ConstantCache.NinthSync1:
                        p = new ImageLayout { CheckDomain = ProjectDictionary.Color };
                        break;
                    case ConstantCache.NinthSync2:
                        p = new SymbolStack();
                        break;
                    case ConstantCache.NinthSync3:
                        p = new LineDesigner();
                        break;
                    case ConstantCache.FirstSync8:
                        p = new ComponentLayout();
                        break;
                    case ConstantCache.FourthSync7:
                        p = new ViewAttribute();
                        break;
                    case ConstantCache.FourthSync8:
                        p = new BookmarkLoader();
                        break;
                    case ConstantCache.FirstSync12:
                        p = new ContextResolver();
                        break;
                    case ConstantCache.SeventhSync2:
                        p = new NetworkCollection();
                        break;
            }

            if (p != null)
            {
                // Unregister runs before the XML is read and PublishDisk after it, so
                // DisableProject runs only once every attribute has been applied.
                p.Unregister();
                p.JoinRegistry(firstContainer, activeAddress);
                p.PublishDisk();
            }

            return p;
        }
    }
}
