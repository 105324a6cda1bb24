/*
 * Keeps the state last written for two kinds of input objects, and writes to a Stream through
 * SelectionLayout calls the parts that the SelectMenu overloads pick out. Each SelectMenu compares
 * fields of the incoming object with cached fields, updates the cache, then emits the matching
 * record, so the cache tracks what has gone to the stream it is given. ExtractStub sets the
 * defaults and runs from the constructor. AttachCommand and TestSelection copy the whole state
 * from another instance. DetachForm derives a trimmed string from childContainer.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Graphics;

namespace MivaFen.Inspector
{
    /// <summary>
    /// EditorBrowsable hides the class from editor completion lists. It holds one cached copy of
    /// each value the SelectMenu overloads last wrote, plus settings exposed through the properties
    /// below.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DatabaseProvider
    {
        private DialogLayout childAddress;
        private string logHeader;
        /// <summary>
        /// Array last written by the DockingPaneStack overload of SelectMenu and compared through
        /// EditConfig.RemoveGroup; it starts as the shared static categoryEnabled array.
        /// </summary>
        private double[] sessionEnabled;
        /// <summary>
        /// Builder paired with sessionEnabled; the DockingPaneStack overload compares the incoming
        /// EditBuilder with it to decide whether to call SelectionLayout.SaveAspect.
        /// </summary>
        private SolutionOptions dataHeader;
        private string categorySet;
        private string nextWrapper;
        /// <summary>
        /// Counterpart of sessionEnabled for the FormFactory overload of SelectMenu; it also starts
        /// as categoryEnabled.
        /// </summary>
        private double[] managerEnabled;
        /// <summary>
        /// Counterpart of dataHeader for the FormFactory overload, compared before OrderComponent
        /// is written.
        /// </summary>
        private SolutionOptions idAvailable;
        private string rootWindow;
        private string sessionDisposed;
        /// <summary>
        /// Last DisposeMethod value written through CopyLine; SelectMenu compares the incoming
        /// value with it.
        /// </summary>
        private double firstPath;
        private double lineHeader;
        /// <summary>
        /// Last EditSymbol written through HidePartition, which receives it cast to int.
        /// </summary>
        private FunctionSettings reasonPosition;
        /// <summary>
        /// Last ExitAssistant written through DetachStore, also cast to int when written.
        /// </summary>
        private DomainCollection nameCount;
        private PdfBlendMode currentCategory;
        private double currentSyncObject;
        private double pathCount;
        /// <summary>
        /// windowSet and captionCache are written together by PublishReference; captionCache holds
        /// a cloned array, or null.
        /// </summary>
        private double windowSet;
        private double[] captionCache;
        private ActionEventArgs lastUrl;
        /// <summary>
        /// Source of the string returned by DetachForm. ExtractStub does not set it, so on a new
        /// instance it is null until CloseSolution is assigned.
        /// </summary>
        private AddinHelper childContainer;
        private double keywordsLength;
        private string generatorSet;
        private ActionEventArgs nextVariable;
        private ActionEventArgs managerHandle;
        private double lastSyncObject;
        private double variableAvailable;
        private double currentUrl;
        private double variableCollection;
        private FileTable fontInitialized;
        private double currentLine;
        private int containerCache;
        private bool caption;
        private bool containerToken;
        private int timerDisposed;

        /// <summary>
        /// Calls the virtual ExtractStub, so an override in a derived class runs before that
        /// class's constructor body.
        /// </summary>
        public DatabaseProvider()
        {
            ExtractStub();
        }

        internal DialogLayout QuoteWindow
        {
            get { return childAddress; }
            set { childAddress = value; }
        }

        internal string AttachBitmap
        {
            get { return logHeader; }
            set { logHeader = value; }
        }

        /// <summary>
        /// Virtual, so an override can return an array other than the cached sessionEnabled;
        /// SelectMenu reads the field directly, while AttachCommand reads through this property.
        /// </summary>
        public virtual double[] FormatTeltanex
        {
            get { return sessionEnabled; }
            set { sessionEnabled = value; }
        }

        public SolutionOptions PublishPane
        {
            get { return dataHeader; }
            set { dataHeader = value; }
        }

        public string BatchBuildNetwork
        {
            get { return categorySet; }
            set { categorySet = value; }
        }

        public string AddStub
        {
            get { return nextWrapper; }
            set { nextWrapper = value; }
        }

        /// <summary>
        /// Virtual like FormatTeltanex; backs the array cached by the FormFactory overload of
        /// SelectMenu.
        /// </summary>
        public virtual double[] LoadCommand
        {
            get { return managerEnabled; }
            set { managerEnabled = value; }
        }

        public SolutionOptions DetachClient
        {
            get { return idAvailable; }
            set { idAvailable = value; }
        }

        public string ViewPane
        {
            get { return rootWindow; }
            set { rootWindow = value; }
        }

        public string ListControl
        {
            get { return sessionDisposed; }
            set { sessionDisposed = value; }
        }

        public double ExtractSelection
        {
            get { return firstPath; }
            set { firstPath = value; }
        }

        public double SavePage
        {
            get { return lineHeader; }
            set { lineHeader = value; }
        }

        public FunctionSettings AddMethod
        {
            get { return reasonPosition; }
            set { reasonPosition = value; }
        }

        public DomainCollection SaveEmulator
        {
            get { return nameCount; }
            set { nameCount = value; }
        }

        public PdfBlendMode FindIcon
        {
            get { return currentCategory; }
            set { currentCategory = value; }
        }

        public double ProcessControl
        {
            get { return currentSyncObject; }
            set { currentSyncObject = value; }
        }

        public double EditView
        {
            get { return pathCount; }
            set { pathCount = value; }
        }

        public double PublishBookmark
        {
            get { return windowSet; }
            set { windowSet = value; }
        }

        /// <summary>
        /// Returns the cached array itself, which SelectMenu filled with a clone; changes made
        /// through this reference alter the array the next comparison uses.
        /// </summary>
        public double[] PublishProcess
        {
            get { return captionCache; }
            set { captionCache = value; }
        }

        /// <summary>
        /// Replaces the object by reference, whereas AttachCommand copies into the existing object
        /// with DetachVector.
        /// </summary>
        public ActionEventArgs SortRegistry
        {
            get { return lastUrl; }
            set { lastUrl = value; }
        }

        public AddinHelper CloseSolution
        {
            get { return childContainer; }
            set { childContainer = value; }
        }

        public double UnregisterTreeNode
        {
            get { return keywordsLength; }
            set { keywordsLength = value; }
        }

        public string FindPartition
        {
            get { return generatorSet; }
            set { generatorSet = value; }
        }

        public ActionEventArgs UncheckDirectory
        {
            get { return nextVariable; }
            set { nextVariable = value; }
        }

        public ActionEventArgs QuoteToolbox
        {
            get { return managerHandle; }
            set { managerHandle = value; }
        }

        public double UnregisterWindow
        {
            get { return lastSyncObject; }
            set { lastSyncObject = value; }
        }

        public double SaveStub
        {
            get { return variableAvailable; }
            set { variableAvailable = value; }
        }

        public double AttachConnection
        {
            get { return currentUrl; }
            set { currentUrl = value; }
        }

        public double SearchControl
        {
            get { return variableCollection; }
            set { variableCollection = value; }
        }

        public FileTable CleanPackage
        {
            get { return fontInitialized; }
            set { fontInitialized = value; }
        }

        public double SaveMemory
        {
            get { return currentLine; }
            set { currentLine = value; }
        }

        public int AttachSymbol
        {
            get { return containerCache; }
            set { containerCache = value; }
        }

        public bool CleanOptions
        {
            get { return caption; }
            set { caption = value; }
        }

        public bool SaveComponent
        {
            get { return containerToken; }
            set { containerToken = value; }
        }

        public int CleanAssistant
        {
            get { return timerDisposed; }
            set { timerDisposed = value; }
        }

        /// <summary>
        /// Writes to lineAvailable records for parts of managerInitialized, in a fixed order: the
        /// EditConfig block, then DisposeMethod, EditSymbol, ExitAssistant, and finally
        /// AttachNetwork with ReduceDialog. A null managerInitialized writes nothing, and a null
        /// EditConfig skips only the first block. activeMessage turns builders and menu items into
        /// the strings that are written.
        /// </summary>
        internal void SelectMenu(Stream lineAvailable, DockingPaneStack managerInitialized, TextFileStack activeMessage)
        {
            if (managerInitialized == null)
                return;

            if (managerInitialized.EditConfig != null)
            {
                // documentFactory stays empty when the builder passes the first test but has no
                // outline item. identifier and selected stay null unless a menu item is found, and
                // together they choose which SelectionLayout write is used below.
                string documentFactory = "";
                string identifier = null;
                double[] selected = null;

                // The int value of ResolveNetwork is compared with a
                // PaneManagerContextEditor.SaveLine value. On a match the builder is expected to
                // be an EditorProvider, since the result of the as-cast is dereferenced at once.
                if ((int)managerInitialized.EditConfig.EditBuilder.ResolveNetwork == PaneManagerContextEditor.SaveLine(1397198))
                {
                    MenuItemTree menuItem = (managerInitialized.EditConfig.EditBuilder as EditorProvider).ExtractOutline;

                    if (menuItem != null)
                    {
                        // An EditorLayout item needs the second builder held in RemoveProcess: its
                        // name becomes parentId and goes into the current builder's TestOutline,
                        // and its FreeView array becomes selected.
                        if (menuItem is EditorLayout)
                        {
                            // managerInitialized is used as a RegistryAttribute here, so this
                            // branch expects the input to be of that type.
                            RegistryAttribute subDialog = managerInitialized as RegistryAttribute;

                            // A missing RemoveProcess is rejected with an ArgumentException before
                            // anything is written for this block.
                            if (subDialog.RemoveProcess == null)
                                throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(98987));

                            selected = subDialog.RemoveProcess.FreeView;
                            string parentId = activeMessage.ExtractStub(subDialog.RemoveProcess.EditBuilder);
                            documentFactory = activeMessage.ExtractStub(managerInitialized.EditConfig.EditBuilder);
                            EditorProvider activeHolder = managerInitialized.EditConfig.EditBuilder as EditorProvider;
                            // Changes the incoming builder: the TestOutline entry under the
                            // SaveLine key is replaced with a DriveLoader that names the parent,
                            // before the builder may be written below.
                            activeHolder.TestOutline[PaneManagerContextEditor.SaveLine(1397202)] = new DriveLoader(parentId);
                        }
                        else
                        {
                            // Any other menu item type uses a fixed string from NavigateXmlFile in
                            // place of a builder name.
                            documentFactory = IconConverterContextEditor.NavigateXmlFile(21855);
                        }

                        // Set for each non-null menu item, so a non-null identifier means the
                        // outline branch was taken.
                        identifier = activeMessage.LoadCommand(menuItem);
                    }
                }
                else
                {
                    // Builders that fail the ResolveNetwork test are named directly and never
                    // carry an identifier.
                    documentFactory = activeMessage.ExtractStub(managerInitialized.EditConfig.EditBuilder);
                }

                // RemoveGroup receives the cached array, and its bool result, as 0 or 1, is
                // matched against a SaveLine value. That match decides whether this block writes
                // anything or changes the cache.
                if ((managerInitialized.EditConfig.RemoveGroup(sessionEnabled) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1397206))
                {
                    // This test must run before dataHeader is overwritten a few lines below, or it
                    // would compare the builder with itself.
                    if ((managerInitialized.EditConfig.EditBuilder.Equals(dataHeader) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1397210))
                        SelectionLayout.SaveAspect(lineAvailable, documentFactory);

                    // The cache takes the FreeView reference without copying, unlike captionCache
                    // further down.
                    sessionEnabled = managerInitialized.EditConfig.FreeView;
                    dataHeader = managerInitialized.EditConfig.EditBuilder;

                    if (identifier == null)
                    {
                        // Without a menu item, the full cached array is written, with its length
                        // as the count.
                        SelectionLayout.ExitToolbar(lineAvailable, dataHeader, sessionEnabled, PaneManagerContextEditor.SaveLine(1397214), sessionEnabled.Length);
                    }
                    else
                    {
                        if (selected == null)
                        {
                            // With a menu item but no selected array, a null array is written and
                            // both remaining arguments come from SaveLine.
                            SelectionLayout.EditBuilder(lineAvailable, dataHeader, identifier, null, PaneManagerContextEditor.SaveLine(1397218), PaneManagerContextEditor.SaveLine(1397222));
                        }
                        else
                        {
                            // With both, the parent's selected array and its length are written.
                            SelectionLayout.EditBuilder(lineAvailable, dataHeader, identifier, selected, PaneManagerContextEditor.SaveLine(1397226), selected.Length);
                        }
                    }
                }
            }

            // Each scalar section below follows the same pattern: the equality result, as 0 or 1,
            // is matched against a SaveLine value. On a match the cache is updated first, so the
            // value written and the value cached are the same.
            if ((managerInitialized.DisposeMethod == firstPath ? 1 : 0) == PaneManagerContextEditor.SaveLine(1397230))
            {
                firstPath = managerInitialized.DisposeMethod;
                SelectionLayout.CopyLine(lineAvailable, firstPath);
            }

            if ((managerInitialized.EditSymbol == reasonPosition ? 1 : 0) == PaneManagerContextEditor.SaveLine(1397234))
            {
                reasonPosition = managerInitialized.EditSymbol;
                SelectionLayout.HidePartition(lineAvailable, (int)reasonPosition);
            }

            if ((managerInitialized.ExitAssistant == nameCount ? 1 : 0) == PaneManagerContextEditor.SaveLine(1397238))
            {
                nameCount = managerInitialized.ExitAssistant;
                SelectionLayout.DetachStore(lineAvailable, (int)nameCount);
            }

            // The test depends on AttachNetwork. When it differs from windowSet, the outcome rests
            // only on SaveLine(1397246) being non-zero. When it is equal, the reference equality
            // of ReduceDialog and captionCache is matched against another SaveLine value.
            if (managerInitialized.AttachNetwork != windowSet
                ? PaneManagerContextEditor.SaveLine(1397246) != 0
                : (managerInitialized.ReduceDialog == captionCache ? 1 : 0) == PaneManagerContextEditor.SaveLine(1397242))
            {
                windowSet = managerInitialized.AttachNetwork;
                // A clone is cached so that later changes to the caller's ReduceDialog array don't
                // alter captionCache; a null array stays null and is passed on as null.
                captionCache = managerInitialized.ReduceDialog != null ? (double[])managerInitialized.ReduceDialog.Clone() : null;
                SelectionLayout.PublishReference(lineAvailable, captionCache, windowSet);
            }
        }

        /// <summary>
        /// Same flow as the DockingPaneStack overload, limited to the builder block. It reads the
        /// SaveLine property of a FormFactory, caches into managerEnabled and idAvailable, and
        /// writes through OrderComponent, FreeView and RemoveGroup instead.
        /// </summary>
        internal void SelectMenu(Stream lineAvailable, FormFactory managerInitialized, TextFileStack activeMessage)
        {
            // A null input returns only when SaveLine(1397250) is non-zero; a non-null input
            // returns when its SaveLine property is null.
            if (managerInitialized == null ? PaneManagerContextEditor.SaveLine(1397250) != 0 : managerInitialized.SaveLine == null)
                return;

            string builderFactory = "";
            string value = null;
            double[] selected = null;

            if ((int)managerInitialized.SaveLine.EditBuilder.ResolveNetwork == PaneManagerContextEditor.SaveLine(1397254))
            {
                MenuItemTree menuItem = (managerInitialized.SaveLine.EditBuilder as EditorProvider).ExtractOutline;

                if (menuItem != null)
                {
                    if (menuItem is EditorLayout)
                    {
                        // The input is treated as a BuilderFactory, whose RebuildAddin plays the
                        // part that RemoveProcess plays in the other overload.
                        BuilderFactory subDialog = managerInitialized as BuilderFactory;

                        if (subDialog.RebuildAddin == null)
                            throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(99187));

                        selected = subDialog.RebuildAddin.FreeView;
                        string parentId = activeMessage.ExtractStub(subDialog.RebuildAddin.EditBuilder);
                        builderFactory = activeMessage.ExtractStub(managerInitialized.SaveLine.EditBuilder);
                        EditorProvider activeHolder = managerInitialized.SaveLine.EditBuilder as EditorProvider;
                        activeHolder.TestOutline[PaneManagerContextEditor.SaveLine(1397258)] = new DriveLoader(parentId);
                    }
                    else
                    {
                        builderFactory = IconConverterContextEditor.NavigateXmlFile(21855);
                    }

                    value = activeMessage.LoadCommand(menuItem);
                }
            }
            else
            {
                builderFactory = activeMessage.ExtractStub(managerInitialized.SaveLine.EditBuilder);
            }

            // Mirrors the block in the other overload; the Equals check must come before the
            // idAvailable update a few lines below.
            if ((managerInitialized.SaveLine.RemoveGroup(managerEnabled) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1397262))
            {
                if ((managerInitialized.SaveLine.EditBuilder.Equals(idAvailable) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1397266))
                    SelectionLayout.OrderComponent(lineAvailable, builderFactory);

                managerEnabled = managerInitialized.SaveLine.FreeView;
                idAvailable = managerInitialized.SaveLine.EditBuilder;

                if (value == null)
                {
                    // With no menu item, the whole cached array is written with its length.
                    SelectionLayout.FreeView(lineAvailable, idAvailable, managerEnabled, PaneManagerContextEditor.SaveLine(1397270), managerEnabled.Length);
                }
                else
                {
                    // When present, the selected array supplies both the data and the count;
                    // otherwise null and two SaveLine values are written.
                    if (selected == null)
                    {
                        SelectionLayout.RemoveGroup(lineAvailable, idAvailable, value, null, PaneManagerContextEditor.SaveLine(1397274), PaneManagerContextEditor.SaveLine(1397278));
                    }
                    else
                    {
                        SelectionLayout.RemoveGroup(lineAvailable, idAvailable, value, selected, PaneManagerContextEditor.SaveLine(1397282), selected.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text from childContainer.CleanPackage, cut after a marker when the position
        /// test passes, or otherwise with a known prefix stripped. Returns an empty string when
        /// childContainer is null.
        /// </summary>
        internal string DetachForm()
        {
            string script = "";

            if (childContainer != null)
            {
                script = childContainer.CleanPackage(IconConverterContextEditor.NavigateXmlFile(92642), "");
                // IndexOf gives -1 when the marker is absent, and the next test compares that
                // position against a SaveLine bound.
                int accountId = script.IndexOf(IconConverterContextEditor.NavigateXmlFile(31656));

                if ((accountId < PaneManagerContextEditor.SaveLine(1397286) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1397290))
                {
                    // Skips past the marker: with the marker at index 10 and an offset of 4 from
                    // SaveLine, the result starts at index 14. Substring throws if that start lies
                    // beyond the end of script.
                    script = script.Substring(accountId + PaneManagerContextEditor.SaveLine(1397294));
                }
                else
                {
                    // Tried only when the marker test fails; the number of characters removed
                    // comes from SaveLine, not from the length of the prefix string.
                    if (script.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)))
                        script = script.Substring(PaneManagerContextEditor.SaveLine(1397298));
                }
            }
            return script;
        }

        /// <summary>
        /// Resets each cached value to its default, so the next SelectMenu compares against the
        /// defaults. keywordsLength, generatorSet and childContainer are not touched and keep what
        /// they hold, which is 0 or null on a new instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ExtractStub()
        {
            dataHeader = new DialogDictionary();
            nextWrapper = IconConverterContextEditor.NavigateXmlFile(21788);
            categorySet = "";
            // Both arrays start as the same static categoryEnabled instance, shared across
            // instances until SelectMenu replaces them.
            sessionEnabled = categoryEnabled;
            idAvailable = new DialogDictionary();
            sessionDisposed = IconConverterContextEditor.NavigateXmlFile(21788);
            rootWindow = "";
            managerEnabled = categoryEnabled;
            currentSyncObject = PaneManagerContextEditor.AttachDrive(1397086);
            pathCount = PaneManagerContextEditor.AttachDrive(1397094);
            firstPath = PaneManagerContextEditor.AttachDrive(1397102);
            reasonPosition = (FunctionSettings)PaneManagerContextEditor.SaveLine(1397110);
            nameCount = (DomainCollection)PaneManagerContextEditor.SaveLine(1397114);
            windowSet = PaneManagerContextEditor.AttachDrive(1397118);
            captionCache = null;
            lineHeader = PaneManagerContextEditor.AttachDrive(1397126);
            // Fresh ActionEventArgs objects are needed because AttachCommand copies into these
            // existing objects instead of replacing them.
            lastUrl = new ActionEventArgs();
            nextVariable = new ActionEventArgs();
            managerHandle = new ActionEventArgs();
            lastSyncObject = PaneManagerContextEditor.AttachDrive(1397134);
            variableAvailable = PaneManagerContextEditor.AttachDrive(1397142);
            currentUrl = PaneManagerContextEditor.AttachDrive(1397150);
            variableCollection = PaneManagerContextEditor.AttachDrive(1397158);
            fontInitialized = (FileTable)PaneManagerContextEditor.SaveLine(1397166);
            currentLine = PaneManagerContextEditor.AttachDrive(1397170);
            containerCache = PaneManagerContextEditor.SaveLine(1397178);
            currentCategory = (PdfBlendMode)PaneManagerContextEditor.SaveLine(1397182);
            logHeader = "";
            childAddress = null;
            caption = PaneManagerContextEditor.SaveLine(1397186) != 0;
            containerToken = PaneManagerContextEditor.SaveLine(1397190) != 0;
            timerDisposed = PaneManagerContextEditor.SaveLine(1397194);
        }

        /// <summary>
        /// Copies every value from lineAvailable, including the fields ExtractStub skips. Arrays
        /// and other reference values are shared with the source rather than cloned. The three
        /// ActionEventArgs fields keep their own objects and take the source's contents through
        /// DetachVector, so they must be non-null here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void AttachCommand(DatabaseProvider lineAvailable)
        {
            dataHeader = lineAvailable.PublishPane;
            nextWrapper = lineAvailable.AddStub;
            categorySet = lineAvailable.BatchBuildNetwork;
            sessionEnabled = lineAvailable.FormatTeltanex;
            idAvailable = lineAvailable.DetachClient;
            sessionDisposed = lineAvailable.ListControl;
            rootWindow = lineAvailable.ViewPane;
            managerEnabled = lineAvailable.LoadCommand;
            currentSyncObject = lineAvailable.ProcessControl;
            pathCount = lineAvailable.EditView;
            firstPath = lineAvailable.ExtractSelection;
            reasonPosition = lineAvailable.AddMethod;
            nameCount = lineAvailable.SaveEmulator;
            windowSet = lineAvailable.PublishBookmark;
            captionCache = lineAvailable.PublishProcess;
            lineHeader = lineAvailable.SavePage;
            lastUrl.DetachVector(lineAvailable.SortRegistry);
            nextVariable.DetachVector(lineAvailable.UncheckDirectory);
            managerHandle.DetachVector(lineAvailable.QuoteToolbox);
            lastSyncObject = lineAvailable.UnregisterWindow;
            variableAvailable = lineAvailable.SaveStub;
            currentUrl = lineAvailable.AttachConnection;
            variableCollection = lineAvailable.SearchControl;
            fontInitialized = lineAvailable.CleanPackage;
            currentLine = lineAvailable.SaveMemory;
            keywordsLength = lineAvailable.UnregisterTreeNode;
            generatorSet = lineAvailable.FindPartition;
            childContainer = lineAvailable.CloseSolution;
            containerCache = lineAvailable.AttachSymbol;
            currentCategory = lineAvailable.FindIcon;
            logHeader = lineAvailable.AttachBitmap;
            childAddress = lineAvailable.QuoteWindow;
            caption = lineAvailable.CleanOptions;
            containerToken = lineAvailable.SaveComponent;
            timerDisposed = lineAvailable.CleanAssistant;
        }

        /// <summary>
        /// The constructor first applies the ExtractStub defaults and creates the ActionEventArgs
        /// objects, which AttachCommand then fills from lineAvailable.
        /// </summary>
        public static DatabaseProvider TestSelection(DatabaseProvider lineAvailable)
        {
            DatabaseProvider instance = new DatabaseProvider();
            instance.AttachCommand(lineAvailable);
            return instance;
        }

        /// <summary>
        /// Zero-filled default array whose length comes from SaveLine; as a static initializer it
        /// is set before any constructor assigns it to instance fields.
        /// </summary>
        private static double[] categoryEnabled = new double[PaneManagerContextEditor.SaveLine(1397302)];
    }
}
