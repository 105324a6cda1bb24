/*
 * Runs the main window of a PDF inspector. SaveEmulator loads a path through ListControl, which
 * parses it into the shared ContextConverter in activeMessage and refills the status caption and
 * three docked panels: the Object Tree, the Documents tree and the Cross-Reference grid. Both
 * trees start from one root and fill lazily on BeforeExpand. Focus changes open or refresh tabs
 * whose BaseDocument fields UncheckAction clears when they close. Context-menu commands edit the
 * parsed data through dialog forms and patch the affected nodes in place, and Save or Save As
 * write it back through the root's DialogProvider before refreshing captions and the grid.
 */
namespace MivaFen.Inspector
{
    using DevExpress.Utils.Menu;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Docking;
    using DevExpress.XtraBars.Docking2010.Views;
    using DevExpress.XtraBars.Docking2010.Views.Tabbed;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Menu;
    using DevExpress.XtraTreeList.Nodes;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Security.Cryptography;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using MivaFen;

    public partial class ConnectionEventArgs : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Documents-tree node under the most recent context menu. RebuildConnection stores it and
        /// ShowServer reads its object[] tag when "Show the server…" is clicked, because the click
        /// handler receives no node of its own.
        /// </summary>
        DevExpress.XtraTreeList.Nodes.TreeListNode lineAvailable = null;

        /// <summary>
        /// Parse result of the file currently loaded. ListControl replaces it on each successful
        /// load, and the tree, grid, document and menu handlers read its ChangeDomain,
        /// NavigateAssembly and LoadCommand members, so a file has to be loaded before they run.
        /// </summary>
        ContextConverter activeMessage = null;
        /// <summary>
        /// Tab hosting the RegistryInfo detail view. AttachConnection and ListXmlFile create it on
        /// first use, and UncheckAction sets it back to null when its tab closes so the next focus
        /// change creates a fresh one. The Save commands and BeforeFocusNode call CopyLine on it
        /// while it exists.
        /// </summary>
        DevExpress.XtraBars.Docking2010.Views.BaseDocument lastPropStore = null;
        /// <summary>
        /// Tab hosting the ReferenceStack. CleanOptions creates it on the first Clear Value command
        /// and reuses it afterwards, changing only its caption and data.
        /// </summary>
        DevExpress.XtraBars.Docking2010.Views.BaseDocument childVariable = null;
        /// <summary>
        /// Tab hosting the SelectionScope for the focused Documents-tree entry. ClearWindow creates
        /// or reuses it, ListControl disposes it before another file is parsed, and SortRegistry
        /// calls into it when the form closes.
        /// </summary>
        DevExpress.XtraBars.Docking2010.Views.BaseDocument messageCollection = null;
        /// <summary>
        /// Most recently opened ViewSettings tab from EditStream; UncheckAction clears it when that
        /// tab closes.
        /// </summary>
        DevExpress.XtraBars.Docking2010.Views.BaseDocument activeManager = null;
        /// <summary>
        /// NodeCaptionUpdater objects that PublishPane registers for nodes showing a value after a
        /// colon. SaveEmulator disposes and empties the list before each load, so updaters tied to
        /// the old tree do not outlive it.
        /// </summary>
        List<NodeCaptionUpdater> addressAvailable = null;
        /// <summary>
        /// Path of the file being inspected. The constructor, SaveEmulator and Save As set it. Save
        /// writes to it, the Shown handler loads it, and the Collection dialogs receive it through
        /// ResolveImage. Several parameters and locals below reuse this name and shadow the field.
        /// </summary>
        string managerInitialized = "";

        /// <summary>
        /// Designer container for the non-visual components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraBars.BarAndDockingController rootUri = null;

        /// <summary>
        /// Bar manager owning the Tools bar, the main menu, the status bar and the bar items listed
        /// in InitializeComponent.
        /// </summary>
        private DevExpress.XtraBars.BarManager currentName = null;
        private DevExpress.XtraBars.Bar categoryEnabled = null;

        private DevExpress.XtraBars.Bar childAddress = null;

        private DevExpress.XtraBars.Bar logHeader = null;
        private DevExpress.XtraBars.BarDockControl sessionEnabled = null;

        private DevExpress.XtraBars.BarDockControl dataHeader = null;

        private DevExpress.XtraBars.BarDockControl categorySet = null;

        private DevExpress.XtraBars.BarDockControl nextWrapper = null;
        /// <summary>
        /// Shared image list used by the bars, the docking, both trees and the context menus. State
        /// images and menu icons refer to it by position, so the order set in InitializeComponent
        /// has to be kept when images are added or removed.
        /// </summary>
        private DevExpress.Utils.SharedImageCollection managerEnabled = null;
        private DevExpress.XtraBars.BarButtonItem idAvailable = null;

        private DevExpress.XtraBars.BarButtonItem rootWindow = null;

        private DevExpress.XtraBars.BarSubItem sessionDisposed = null;
        private DevExpress.XtraBars.BarButtonItem firstPath = null;

        private DevExpress.XtraBars.BarButtonItem lineHeader = null;

        private DevExpress.XtraBars.BarSubItem reasonPosition = null;
        private DevExpress.XtraBars.BarButtonItem nameCount = null;

        private DevExpress.XtraEditors.StyleController currentCategory = null;
        private DevExpress.LookAndFeel.DefaultLookAndFeel currentSyncObject = null;
        /// <summary>
        /// Dock manager whose single root panel, timerDisposed, holds the three tool panels as
        /// tabs.
        /// </summary>
        private DevExpress.XtraBars.Docking.DockManager pathCount = null;

        /// <summary>
        /// Object Tree panel. ListControl and ViewPane call Show on it, and the View menu's Object
        /// Tree check item toggles it.
        /// </summary>
        private DevExpress.XtraBars.Docking.DockPanel windowSet = null;
        private DevExpress.XtraBars.Docking.ControlContainer captionCache = null;
        /// <summary>
        /// Object Tree. Its root carries the loaded DialogProvider as tag, and lower nodes carry an
        /// ObjectNodeTag or a subclass whose Data is the value shown.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList lastUrl = null;
        /// <summary>
        /// Only column of the Object Tree; the caption-prefix lookups in AddStub, DetachClient and
        /// QuoteWindow read node text through it.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn childContainer = null;
        private DevExpress.XtraBars.BarSubItem keywordsLength = null;

        /// <summary>
        /// Dialog shown by the Open command; the chosen name is passed to SaveEmulator.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog generatorSet = null;

        private DevExpress.XtraBars.Docking2010.DocumentManager nextVariable = null;
        /// <summary>
        /// Tabbed view of the document manager hosting the detail, object, value and document tabs;
        /// its DocumentClosed event goes to UncheckAction.
        /// </summary>
        private DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView managerHandle = null;

        /// <summary>
        /// Status-bar text that ListControl builds from the file key, the file size and the
        /// document count.
        /// </summary>
        private DevExpress.XtraBars.BarStaticItem lastSyncObject = null;
        private DevExpress.XtraBars.BarButtonItem variableAvailable = null;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit currentUrl = null;

        private DevExpress.XtraBars.BarCheckItem variableCollection = null;

        /// <summary>
        /// Save As dialog. CleanPackage assigns a new dialog to this field, and later Save As
        /// commands show that one.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog fontInitialized = null;

        /// <summary>
        /// Documents panel holding containerToken; toggled by the View menu's Documents item.
        /// </summary>
        private DevExpress.XtraBars.Docking.DockPanel currentLine = null;
        private DevExpress.XtraBars.Docking.ControlContainer containerCache = null;

        private DevExpress.XtraBars.BarCheckItem caption = null;

        /// <summary>
        /// Documents tree. It has one root per loaded file, tagged with the DialogProvider. On
        /// expansion that root gets one child per document, each with an object[] tag of { index,
        /// record }.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList containerToken = null;
        /// <summary>
        /// Left-docked parent panel. It is tabbed, so the Object Tree, Documents and
        /// Cross-Reference panels share its space.
        /// </summary>
        private DevExpress.XtraBars.Docking.DockPanel timerDisposed = null;
        private DevExpress.XtraTreeList.Columns.TreeListColumn firstCancel = null;
        /// <summary>
        /// Wait form that EditStream shows while a document view is prepared on a worker task;
        /// internal so it is also reachable through InspectorProgram.MainForm.
        /// </summary>
        internal DevExpress.XtraSplashScreen.SplashScreenManager generatorInitialized;
        private DevExpress.Utils.SvgImageCollection generatorMap;

        private DevExpress.XtraBars.BarCheckItem propStoreEnabled = null;

        /// <summary>
        /// Cross-Reference panel holding the grid; toggled by the View menu's Cross-Reference Table
        /// item.
        /// </summary>
        private DevExpress.XtraBars.Docking.DockPanel lastNames = null;
        private DevExpress.XtraBars.Docking.ControlContainer syncObject = null;
        /// <summary>
        /// Cross-Reference grid. TestSelection binds it to LoadReference after a load, and
        /// PublishBookmark rebinds it to LoadCommand after a save. Its columns are unbound and
        /// filled by AttachSelection.
        /// </summary>
        private DevExpress.XtraGrid.GridControl managerSet = null;
        private DevExpress.XtraGrid.Views.Grid.GridView nextVersion = null;
        /// <summary>
        /// Unbound Object column: the row's position in the bound list.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn activeWindow = null;
        /// <summary>
        /// Unbound Offset column, filled from each entry's ReplaceComponent.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn cancelSet = null;
        /// <summary>
        /// Unbound Type column, filled from each entry's ToggleDatabase as text.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn keywordsCollection = null;

        /// <summary>
        /// Builds the window and remembers the path to open. The file itself is loaded later, when
        /// the Shown event reaches PublishProcess, so the window is on screen before parsing
        /// starts.
        /// </summary>
        public ConnectionEventArgs(string lineAvailable)
        {

            InitializeComponent();

            InitializeComponent1();

            this.addressAvailable = new List<NodeCaptionUpdater>();

            this.managerInitialized = lineAvailable;
        }

        /// <summary>
        /// Gives other forms the shared image list so they can use the same icon positions.
        /// </summary>
        internal DevExpress.Utils.SharedImageCollection TestOutline
        {
            get { return this.managerEnabled; }
        }

        /// <summary>
        /// Gives other code direct access to the Object Tree.
        /// </summary>
        internal DevExpress.XtraTreeList.TreeList ExtractOutline
        {
            get { return this.lastUrl; }
        }

        private void InitializeComponent1()
        {

        }

        /// <summary>
        /// Resets the Object Tree to a single root that carries the DialogProvider as tag and the
        /// path as text. HasChildren shows an expand button although no children exist yet;
        /// QuoteToolbox creates them on the first expansion. FindIcon later reads this root's tag
        /// to write the file.
        /// </summary>
        private void AddAspect(DialogProvider lineAvailable, string managerInitialized)
        {
            this.lastUrl.Nodes.Clear();

            TreeListNode a = this.lastUrl.AppendNode(new object[] { managerInitialized }, null, lineAvailable);
            a.StateImageIndex = 0;
            a.HasChildren = true;
        }

        /// <summary>
        /// Resets the Documents tree to one root for the file. The caption is the file name plus
        /// CleanComponent in parentheses: for C:\in\report.pdf with CleanComponent 2 it reads
        /// "report.pdf (2) - Disposed", and with 0 just "report.pdf (0)". ShowProject adds the
        /// document children on the first expansion.
        /// </summary>
        private void DeployNode(DialogProvider lineAvailable, string managerInitialized)
        {
            this.containerToken.Nodes.Clear();

            managerInitialized = Path.GetFileName(managerInitialized) + @" (" + lineAvailable.CleanComponent.ToString() + @")";

            if (lineAvailable.CleanComponent > 0)
            {
                managerInitialized += " - Disposed";
            }

            TreeListNode a = this.containerToken.AppendNode(new object[] { managerInitialized }, null, lineAvailable);
            a.StateImageIndex = 5;
            a.HasChildren = true;
        }

        /// <summary>
        /// Binds the Cross-Reference grid to the parsed entry list; AttachSelection then fills its
        /// unbound columns row by row.
        /// </summary>
        private void TestSelection(DialogProvider lineAvailable, string managerInitialized)
        {
            this.managerSet.DataSource = lineAvailable.LoadReference;
        }

        /// <summary>
        /// Fills an expanding Object Tree node from its ObjectNodeTag. When the data is an
        /// AspectStack, a "N.G Part" child is inserted first and the entries are attached under it.
        /// This is why other lookups step into Nodes[0] when Owner is null.
        /// </summary>
        private void QuoteWindow(TreeListNode lineAvailable)
        {
            // The tag's Type decides the layout below. 'r' and 'c' list either indexed elements or
            // named entries, and any other type adds no children.
            ObjectNodeTag a = (lineAvailable.Tag as ObjectNodeTag);
            AspectStack b = a.Data as AspectStack;

            if (b != null)
            {
                string caption = string.Format("{0}.{1} Part", b.DetachForm, b.CleanAssistant);
                // From here on lineAvailable refers to the inserted Part node, so every child
                // appended below goes under it instead of under the node being expanded. For
                // DetachForm 12 and CleanAssistant 0 the caption reads "12.0 Part".
                lineAvailable = lineAvailable.TreeList.AppendNode(new object[] { caption }, lineAvailable, new NamedNodeTag(null, b, null));
                lineAvailable.HasChildren = true;
                lineAvailable.StateImageIndex = 1;
            }

            switch (a.Type)
            {
                case 'r':
                {
                    NamedNodeTag service = (NamedNodeTag)a;
                    // A list value (ShowServer childVariable) yields one child per element, named
                    // by position. Any other value is read as an AddinHelper and yields one child
                    // per key in PublishProcess.
                    if (a.Data.ShowServer == ProcessDesigner.childVariable)
                    {
                        string key = service.Key.ToString();

                        SolutionList list = a.Data as SolutionList;
                        // Array elements get captions such as "Kids[0]:" and "Kids[1]:". Each
                        // element is wrapped in an IndexedNodeTag that carries its index, which
                        // the relocate and remove actions read later.
                        for (int i = 0; i < list.OpenQueue; i = i + 1)
                        {
                            string caption = key + "[" + i.ToString() + "]:";
                            this.AttachBitmap(lineAvailable, caption, new IndexedNodeTag(list, list[i], i));
                        }
                    }
                    else
                    {
                        AddinHelper collection = a.Data as AddinHelper;
                        string[] activity = collection.PublishProcess;

                        foreach (string lineEditor in activity)
                        {
                            // Each named entry gets a NamedNodeTag holding the collection as
                            // Owner, the entry's value, and the key converted by
                            // SelectionLoader.CheckClient. SelectMenu and SaveComponent later use
                            // that Owner and Key to change the entry.
                            this.AttachBitmap(lineAvailable, lineEditor, new NamedNodeTag(collection, collection[lineEditor], SelectionLoader.CheckClient(lineEditor)));
                        }
                    }
                }
                    break;

                case 'c':
                {
                    if (a.Data.ShowServer == ProcessDesigner.childVariable)
                    {
                        // For 'c' tags the element prefix is taken from the node's displayed text
                        // ahead of its " - " separator rather than from a key.
                        string source = lineAvailable.GetDisplayText(childContainer);
                        int index = source.IndexOf(" - ");
                        source = source.Substring(0, index - 1);

                        SolutionList list = a.Data as SolutionList;
                        for (int i = 0; i < list.OpenQueue; i = i + 1)
                        {
                            string caption = source + "[" + i.ToString() + "]";
                            // Unlike the 'r' case, these captions have no trailing colon.
                            this.AttachBitmap(lineAvailable, caption, new IndexedNodeTag(list, list[i], i));
                        }
                    }
                    else
                    {
                        AddinHelper collection = a.Data as AddinHelper;
                        string[] activity = collection.PublishProcess;

                        foreach (string lineEditor in activity)
                        {
                            this.AttachBitmap(lineAvailable, lineEditor, new NamedNodeTag(collection, collection[lineEditor], SelectionLoader.CheckClient(lineEditor)));
                        }
                    }
                }
                    break;

                default:
                    break;
            }

            if (b != null)
            {
                // The Part node already has its children, so it is left collapsed. When the user
                // opens it, QuoteToolbox finds a non-empty Nodes list and returns without filling
                // it again.
                lineAvailable.Expanded = false;
            }
        }

        private void AttachBitmap(TreeListNode lineAvailable, string managerInitialized, ObjectNodeTag activeMessage)
        {
            // Position -1 means no move: the new node stays last among its siblings.
            this.AttachBitmap(lineAvailable, managerInitialized, activeMessage, -1);
        }

        /// <summary>
        /// The label is stored on the ObjectNodeTag before the node is created, and PublishPane
        /// later builds the visible text from it. A non-negative position moves the new node to
        /// that index among its siblings.
        /// </summary>
        private void AttachBitmap(TreeListNode lineAvailable, string managerInitialized, ObjectNodeTag activeMessage, int lastPropStore)
        {
            if (activeMessage != null)
            {
                activeMessage.Label = managerInitialized;
            }

            TreeListNode node = lineAvailable.TreeList.AppendNode(new object[] { managerInitialized }, lineAvailable, activeMessage);

            if (lastPropStore != -1)
            {
                // Reorders through the Object Tree. Every caller passes a parent from that tree,
                // because only that tree's expand and menu handlers lead here.
                this.lastUrl.SetNodeIndex(node, lastPropStore);
            }

            // Replaces the plain label that AppendNode just set with the decorated caption, and
            // picks the icon and expand button.
            this.PublishPane(node, managerInitialized, activeMessage);
        }

        /// <summary>
        /// Decorates a node's caption and icon from the kind of value in its tag (ShowServer).
        /// Unlisted kinds keep the bare label, icon 1 and an expand button. Lists, records and
        /// abstract entries lose the expand button, and value kinds append ":" and the value's
        /// text. Example: a list labeled Kids with 3 elements reads "Kids (3)" with icon 3.
        /// </summary>
        private void PublishPane(TreeListNode lineAvailable, string managerInitialized, ObjectNodeTag activeMessage)
        {
            bool hasChildren = true;
            int imageIndex = 1;

            ProcessDesigner d = activeMessage.Data.ShowServer;
            switch (d)
            {
                case ProcessDesigner.childVariable:
                {
                    // index holds the element count OpenQueue, which is what appears in
                    // parentheses; BatchBuildNetwork strips and rebuilds this suffix after
                    // inserts.
                    int index = (activeMessage.Data as SolutionList).OpenQueue;
                    managerInitialized = managerInitialized + " (" + index.ToString() + ")";
                    hasChildren = false;
                    imageIndex = 3;
                }
                    break;

                case ProcessDesigner.managerInitialized:
                {
                    AspectStack message = activeMessage.Data as AspectStack;
                    // Records show their numbers: label Parent with DetachForm 12 and
                    // CleanAssistant 0 reads "Parent (12.0)".
                    managerInitialized = managerInitialized + " (" + message.DetachForm.ToString() + "." + message.CleanAssistant + ")";
                    hasChildren = false;
                    imageIndex = 4;
                }
                    break;

                case ProcessDesigner.activeMessage:
                {
                    managerInitialized = managerInitialized + " (Abstract)";
                    hasChildren = false;
                    imageIndex = 3;
                }
                    break;

                case ProcessDesigner.messageCollection:
                {
                    // This kind, activeManager, addressAvailable and lockMap register a
                    // NodeCaptionUpdater with the node and the bare label before ":" and the value
                    // text are appended. rootUri values get the same caption form without one.
                    // Example: label Count with value 5 reads "Count:5".
                    this.addressAvailable.Add(new NodeCaptionUpdater(activeMessage.Data, lineAvailable, managerInitialized));
                    managerInitialized = managerInitialized + ":" + activeMessage.Data.ToString();
                    imageIndex = 3;
                }
                    break;

                case ProcessDesigner.activeManager:
                {
                    this.addressAvailable.Add(new NodeCaptionUpdater(activeMessage.Data, lineAvailable, managerInitialized));
                    managerInitialized = managerInitialized + ":" + activeMessage.Data.ToString();
                    imageIndex = 4;
                }
                    break;

                case ProcessDesigner.rootUri:
                {
                    managerInitialized = managerInitialized + ":" + activeMessage.Data.ToString();
                    imageIndex = 5;
                }
                    break;

                case ProcessDesigner.addressAvailable:
                {
                    this.addressAvailable.Add(new NodeCaptionUpdater(activeMessage.Data, lineAvailable, managerInitialized));
                    managerInitialized = managerInitialized + ":" + activeMessage.Data.ToString();
                    imageIndex = 6;
                }
                    break;

                case ProcessDesigner.lockMap:
                {
                    this.addressAvailable.Add(new NodeCaptionUpdater(activeMessage.Data, lineAvailable, managerInitialized));
                    // Same as the other registered kinds, with " (OPEN)" added after the value
                    // text.
                    managerInitialized = managerInitialized + ":" + activeMessage.Data.ToString() + " (OPEN)";

                    imageIndex = 7;
                }
                    break;

                default:
                    break;
            }

            // Column 0 is the only tree column, so this replaces the visible caption.
            lineAvailable.SetValue(0, managerInitialized);
            lineAvailable.StateImageIndex = imageIndex;

            lineAvailable.HasChildren = hasChildren;
        }

        /// <summary>
        /// Renumbers a list node after an insert. The caption is cut at its first " (" and gets the
        /// current count, so "Kids (3)" becomes "Kids (4)". Each child is then recaptioned by
        /// position through PublishPane as Kids[0], Kids[1] and so on. Child order therefore has to
        /// match list order, which the SetNodeIndex call in AttachBitmap maintains.
        /// </summary>
        private void BatchBuildNetwork(TreeListNode lineAvailable)
        {
            string caption = lineAvailable.GetDisplayText(0);
            int index = caption.IndexOf(@" (");
            if (index != -1)
            {
                caption = caption.Substring(0, index);
            }

            SolutionList list = (lineAvailable.Tag as ObjectNodeTag).Data as SolutionList;
            lineAvailable.SetValue(0, caption + " (" + list.OpenQueue + ")");

            for (int i = 0; i < lineAvailable.Nodes.Count; i = i + 1)
            {
                this.PublishPane(lineAvailable.Nodes[i], caption + @"[" + i + "]", lineAvailable.Nodes[i].Tag as ObjectNodeTag);
            }
        }

        /// <summary>
        /// Walks down the Object Tree from a start node by caption prefixes: first the "eOwner: "
        /// child, then a child starting with managerInitialized, then one starting with
        /// activeMessage. Each level is expanded before its children are scanned so that
        /// QuoteToolbox has created them. It returns the deepest node reached; without an "eOwner:
        /// " child the result is the start node, or its only child.
        /// </summary>
        internal DevExpress.XtraTreeList.Nodes.TreeListNode AddStub(DevExpress.XtraTreeList.Nodes.TreeListNode lineAvailable, string managerInitialized, string activeMessage)
        {
            lineAvailable.Expanded = true;
            // A single child is taken as the Part wrapper that QuoteWindow inserts, and the search
            // continues inside it.
            if (lineAvailable.Nodes.Count == 1)
            {
                lineAvailable = lineAvailable.Nodes[0];
                lineAvailable.Expanded = true;
            }

            TreeListNode result = lineAvailable;
            TreeListNode c = null;
            for (int i = 0; i < lineAvailable.Nodes.Count; i++)
            {
                if (lineAvailable.Nodes[i].GetDisplayText(childContainer).StartsWith("eOwner: "))
                {
                    c = lineAvailable.Nodes[i];
                    break;
                }
            }

            if (c != null)
            {
                c.Expanded = true;
                if ((c.Tag as ObjectNodeTag).Owner == null)
                {
                    c = c.Nodes[0];
                }

                result = c;
                bool flag = false;
                for (int i2 = 0; i2 < c.Nodes.Count; i2++)
                {
                    if (c.Nodes[i2].GetDisplayText(childContainer).StartsWith(managerInitialized))
                    {
                        c = c.Nodes[i2];
                        flag = true;
                        break;
                    }
                }

                // If nothing matches the second prefix, the result stays at the "eOwner: " level.
                if (flag)
                {
                    c.Expanded = true;
                    if ((c.Tag as ObjectNodeTag).Owner == null)
                    {
                        c = c.Nodes[0];
                    }

                    for (int i2 = 0; i2 < c.Nodes.Count; i2++)
                    {
                        if (c.Nodes[i2].GetDisplayText(childContainer).StartsWith(activeMessage))
                        {
                            c = c.Nodes[i2];
                            if ((c.Tag as ObjectNodeTag).Owner == null)
                            {
                                c.Expanded = true;
                                c = c.Nodes[0];
                            }

                            break;
                        }
                    }

                    // If nothing matches the third prefix, c is still the second-level node (or
                    // its first child), and that node is returned.
                    result = c;
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the Object Tree node for a record by rebuilding its chain of parents. Following
        /// the urlSet entry upward from C to B to A gives the list [A, B, C], root first. The
        /// search then starts at the root child whose Data is ChangeDomain.BuildBitmap and looks
        /// among the children of that node's first child.
        /// </summary>
        internal DevExpress.XtraTreeList.Nodes.TreeListNode DetachClient(AspectStack lineAvailable)
        {
            List<AspectStack> list = new List<AspectStack>();
            list.Add(lineAvailable);
            AspectStack activity = lineAvailable[SelectionLoader.urlSet] as AspectStack;
            while (activity != null)
            {
                list.Insert(0, activity);
                activity = activity[SelectionLoader.urlSet] as AspectStack;
            }

            DevExpress.XtraTreeList.Nodes.TreeListNode lineEditor = this.lastUrl.Nodes[0];
            lineEditor.Expanded = true;
            DevExpress.XtraTreeList.Nodes.TreeListNode result = null;
            for (int i = 0; i < lineEditor.Nodes.Count; i++)
            {
                ObjectNodeTag c = lineEditor.Nodes[i].Tag as ObjectNodeTag;
                // Compared by reference, matching the Registered node that QuoteToolbox built for
                // BuildBitmap.
                if (c.Data == this.activeMessage.ChangeDomain.BuildBitmap as object)
                {
                    result = lineEditor.Nodes[i];
                    break;
                }
            }

            DevExpress.XtraTreeList.Nodes.TreeListNode d = null;
            if (result != null)
            {
                result.Expanded = true;
                TreeListNodes nodes = result.Nodes[0].Nodes;
                // Every chain member is looked up among the same set of children, matched by
                // DetachForm. Only after the last member matches does the code step into that
                // node's first child and expand the child whose text starts with "fms: ". A member
                // without a match stops the loop and leaves d null.
                for (int i = 0; i < list.Count; i++)
                {
                    d = null;
                    for (int i2 = 0; i2 < nodes.Count; i2++)
                    {
                        ObjectNodeTag service = nodes[i2].Tag as ObjectNodeTag;
                        if (service != null)
                        {
                            AspectStack stack = service.Data as AspectStack;
                            if ((stack != null) && (stack.DetachForm == list[i].DetachForm))
                            {
                                d = nodes[i2];
                                break;
                            }
                        }
                    }

                    if (d != null)
                    {
                        if (i == (list.Count - 1))
                        {
                            d.Expanded = true;
                            nodes = d.Nodes[0].Nodes;
                            for (int i3 = 0; i3 < nodes.Count; i3++)
                            {
                                string caption = nodes[i3].GetDisplayText(childContainer);
                                if (caption.StartsWith("fms: "))
                                {
                                    nodes[i3].Expanded = true;
                                    nodes = nodes[i3].Nodes;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Returns the node matched for the last chain member (not the "fms: " child), or null
            // when the Registered node or any chain member was not found.
            return d;
        }

        /// <summary>
        /// Focusing raises FocusedNodeChanged, so AttachConnection updates the detail tab, and Show
        /// brings the Object Tree panel forward.
        /// </summary>
        internal void ViewPane(DevExpress.XtraTreeList.Nodes.TreeListNode lineAvailable)
        {
            this.lastUrl.FocusedNode = lineAvailable;
            this.windowSet.Show();
        }

        private void ListControl(string lineAvailable, string managerInitialized)
        {
            // The object view of the previously loaded file is closed before a new file is parsed.
            // Its SelectionScope refers to the old ContextConverter.
            if (this.messageCollection != null)
            {
                this.managerHandle.RemoveDocument(this.messageCollection.Control);
                this.messageCollection.Dispose();

                this.messageCollection = null;
            }

            // Counts down because each pass can remove a tab from Documents. ViewSettings tabs
            // from EditStream belong to the old file and are disposed with it.
            for (int i = this.managerHandle.Documents.Count - 1; i >= 0; i--)
            {
                ViewSettings lineEditor = this.managerHandle.Documents[i].Control as ViewSettings;
                if (lineEditor != null)
                {
                    this.managerHandle.Documents[i].Dispose();
                    this.managerHandle.RemoveDocument(lineEditor);
                }
            }

            // File size for the status caption, read while the stream is open.
            long activeManager = 0;
            using (var inputStream = File.OpenRead(lineAvailable))
            {
                activeManager = inputStream.Length;

                // managerInitialized is the parameter here, not the field. It is empty on the
                // first attempt; after a GroupSettings failure it holds the text SaveEmulator
                // obtained from ConnectionDictionary.
                this.activeMessage = new ContextConverter(inputStream, managerInitialized);

                // Runs inside the using block, so the stream is still open while the lists are
                // touched.
                this.ExtractSelection(this.activeMessage);
            }

            string key = this.SavePage(this.activeMessage.ChangeDomain);
            int childVariable = this.AddMethod(this.activeMessage.ChangeDomain);

            // Example: key "Sample", 20480 bytes and 1 document give "Sample - 20480 bytes (Valid,
            // 1 Document)"; with 3 documents the word takes an s.
            string caption = String.Format("{0} - {1} bytes (Valid, {2} Document{3})", key, activeManager, childVariable, (childVariable == 1) ? "" : "s");

            this.lastSyncObject.Caption = caption;

            this.lastNames.Show();
            this.currentLine.Show();
            this.windowSet.Show();

            // Clears the detail tab so it no longer shows a record from the previous file.
            if (this.lastPropStore != null)
            {
                RegistryInfo a = this.lastPropStore.Control as RegistryInfo;
                a.JoinEmulator(null, null);
            }

            // Rebuilds the grid, the Documents tree and the Object Tree from the new ChangeDomain;
            // each method clears its control first.
            this.TestSelection(this.activeMessage.ChangeDomain, lineAvailable);
            this.DeployNode(this.activeMessage.ChangeDomain, lineAvailable);
            this.AddAspect(this.activeMessage.ChangeDomain, lineAvailable);
        }

        /// <summary>
        /// For each NavigateAssembly entry, reads the list stored under pathPosition and calls
        /// TestSelection on its first and last positions, 0 and OpenQueue - 1. For a list of 5
        /// those are positions 0 and 4.
        /// </summary>
        private void ExtractSelection(ContextConverter lineAvailable)
        {
            for (int i = 0; i < lineAvailable.NavigateAssembly.Count; i++)
            {
                SolutionList b = lineAvailable.NavigateAssembly[i].ClearResource[SelectionLoader.pathPosition] as SolutionList;
                b.TestSelection(0);
                b.TestSelection(b.OpenQueue - 1);
            }
        }

        /// <summary>
        /// Builds the name shown in the status caption. The CleanPackage value for containerMap,
        /// with "Activity" passed as fallback, loses a leading "AC", so "ACdemo" becomes "demo". If
        /// the propStoreLength then userData chain has a filterHandle entry, ": " and that value
        /// are appended.
        /// </summary>
        private string SavePage(DialogProvider lineAvailable)
        {
            string result = lineAvailable.BuildBitmap.CleanPackage(SelectionLoader.containerMap, "Activity");
            if (result.StartsWith("AC"))
            {
                result = result.Substring(2);
            }

            AddinHelper function = lineAvailable.BuildBitmap[SelectionLoader.propStoreLength] as AddinHelper;
            if (function != null)
            {
                AddinHelper property = function[SelectionLoader.userData] as AddinHelper;

                if (property != null && property[SelectionLoader.filterHandle] != null)
                {
                    result = result + ": " + property[SelectionLoader.filterHandle].ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the document count from the windowHandle collection's generatorPosition entry,
        /// passing -1 as the fallback. Without that collection the count is 0.
        /// </summary>
        private int AddMethod(DialogProvider lineAvailable)
        {
            int result = 0;

            AddinHelper a = lineAvailable.BuildBitmap[SelectionLoader.windowHandle] as AddinHelper;

            if (a != null)
            {
                result = (int)a.SaveStub(SelectionLoader.generatorPosition, -1);
            }

            return result;
        }

        /// <summary>
        /// Loads a file. Old caption updaters are disposed first, and the path is stored before
        /// parsing, so it changes even if loading fails. A GroupSettings exception opens
        /// ConnectionDictionary; on OK the load is retried with the text entered, for as long as
        /// the user keeps confirming, and Cancel ends the loop. Any other exception shows a message
        /// and ends it.
        /// </summary>
        internal void SaveEmulator(string lineAvailable)
        {
            foreach (NodeCaptionUpdater assistantContext in this.addressAvailable)
            {
                assistantContext.Dispose();
            }
            this.addressAvailable.Clear();

            this.managerInitialized = lineAvailable;

            // Extra text handed to ListControl; empty until the dialog supplies one.
            string managerInitialized = "";

            while (true)
            {
                try
                {
                    ListControl(lineAvailable, managerInitialized);
                    break;
                }
                catch (GroupSettings)
                {
                    ConnectionDictionary dialog = new ConnectionDictionary();
                    DialogResult result = dialog.ShowDialog();
                    dialog.Dispose();
                    if (result == DialogResult.OK)
                    {
                        managerInitialized = dialog.ToggleDatabase;
                    }
                    else
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    XtraMessageBox.Show("does not appear to be a valid PDF", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                }
            }
        }

        /// <summary>
        /// Writes the current document to the given path through the root node's DialogProvider.
        /// FileMode.Create truncates an existing file, and FileShare.Read lets other readers open
        /// it meanwhile. After the write, column 1 of the root holds the path. Any exception is
        /// caught and reported in a message box titled with the main form's text; the returned flag
        /// is set only in that catch.
        /// </summary>
        private bool FindIcon(string lineAvailable)
        {
            bool result = false;
            try
            {
                var random = new Random();
                // Sixteen bytes (128 bits) come from the cryptographic generator. The same array
                // is passed for both key arguments of AttachCommand, and Random supplies one more
                // integer argument.
                byte[] encryptKey = new byte[128 / 8];

                using (var generator = RandomNumberGenerator.Create())
                {
                    generator.GetBytes(encryptKey);
                }

                using (var outputStream = new FileStream(lineAvailable, FileMode.Create, FileAccess.Write, FileShare.Read))
                {
                    // The root's tag is the DialogProvider set by AddAspect.
                    var nodeNewPassword = this.lastUrl.Nodes[0].Tag as DialogProvider;
                    nodeNewPassword.AttachCommand(
                        outputStream,
                        encryptKey,
                        encryptKey,
                        null,
                        true,
                        random.Next(),
                        true);
                }

                this.lastUrl.Nodes[0].SetValue(1, lineAvailable);
            }
            catch (Exception a)
            {
                result = true;

                XtraMessageBox.Show(@"The selected file could not be created or locked." + Environment.NewLine +
                               a.Message,
                               InspectorProgram.MainForm.Text);
            }

            return result;
        }

        /// <summary>
        /// Refreshes the captions of every node below the Object Tree root after a save.
        /// </summary>
        private void ProcessControl()
        {
            TreeListNode lineAvailable = this.lastUrl.Nodes[0];
            for (int i = 0; i < lineAvailable.Nodes.Count; i = i + 1)
            {
                this.EditView(lineAvailable.Nodes[i]);
            }
        }

        /// <summary>
        /// Recursive, so all descendants are visited. Nodes whose tag data is an AspectStack get
        /// their stored Label plus the record's numbers: Label Parent with SaveComponent 12 and
        /// CleanAssistant 0 gives "Parent (12.0)". Other nodes keep their caption, and a missing
        /// Label counts as empty.
        /// </summary>
        private void EditView(TreeListNode lineAvailable)
        {
            ObjectNodeTag a = lineAvailable.Tag as ObjectNodeTag;
            if (a != null)
            {
                string source = (a.Label != null) ? a.Label : "";

                AspectStack a2 = a.Data as AspectStack;
                if (a2 != null)
                {
                    source = source + string.Format(" ({0}.{1})", a2.SaveComponent, a2.CleanAssistant);

                    lineAvailable.SetValue(0, source);
                }
            }

            for (int i = 0; i < lineAvailable.Nodes.Count; i = i + 1)
            {
                this.EditView(lineAvailable.Nodes[i]);
            }
        }

        /// <summary>
        /// Post-save refresh: captions first, then the grid moves from the loaded entry list to
        /// LoadCommand.
        /// </summary>
        private void PublishBookmark()
        {
            this.ProcessControl();

            this.managerSet.DataSource = this.activeMessage.LoadCommand;
        }

        /// <summary>
        /// Shown handler: opens the path given to the constructor once the window is visible.
        /// </summary>
        private void PublishProcess(object lineAvailable, EventArgs managerInitialized)
        {
            if (this.managerInitialized != null)
            {
                this.SaveEmulator(this.managerInitialized);
            }
        }

        /// <summary>
        /// FormClosing handler; it reaches the SelectionScope only when that tab exists.
        /// </summary>
        private void SortRegistry(object lineAvailable, FormClosingEventArgs managerInitialized)
        {
            if (this.messageCollection != null)
            {
                (this.messageCollection.Control as SelectionScope).AttachBitmap();
            }
        }

        /// <summary>
        /// Open command: a confirmed dialog loads the chosen file through SaveEmulator.
        /// </summary>
        private void CloseSolution(object lineAvailable, ItemClickEventArgs managerInitialized)
        {
            if (this.generatorSet.ShowDialog() == DialogResult.OK)
            {
                this.SaveEmulator(this.generatorSet.FileName);
            }
        }

        /// <summary>
        /// Save command. The detail tab's CopyLine runs first, as it does before focus moves, and
        /// then the file is written to the current path.
        /// </summary>
        private void UnregisterTreeNode(object lineAvailable, ItemClickEventArgs managerInitialized)
        {
            if (this.lastPropStore != null)
            {
                RegistryInfo a = this.lastPropStore.Control as RegistryInfo;
                a.CopyLine();
            }

            if (this.FindIcon(this.managerInitialized))
            {
                this.PublishBookmark();
            }
        }

        /// <summary>
        /// Save As command. After CopyLine, the chosen name becomes the current path before the
        /// write starts, so later Save commands target it.
        /// </summary>
        private void FindPartition(object lineAvailable, ItemClickEventArgs managerInitialized)
        {
            if (this.lastPropStore != null)
            {
                RegistryInfo a = this.lastPropStore.Control as RegistryInfo;
                a.CopyLine();
            }

            if (this.fontInitialized.ShowDialog() == DialogResult.OK)
            {
                this.managerInitialized = this.fontInitialized.FileName;
                if (this.FindIcon(this.managerInitialized))
                {
                    this.PublishBookmark();
                }
            }
        }

        /// <summary>
        /// About command; the using block disposes the dialog after it closes.
        /// </summary>
        private void UncheckDirectory(object lineAvailable, ItemClickEventArgs managerInitialized)
        {
            using (var s = new FormSet())
            {
                var result = s.ShowDialog();
            }
        }

        /// <summary>
        /// Lazy fill for the Object Tree. A node that already has children returns at once, so each
        /// node is filled a single time, and a keyed collection with PublishBookmark 0 adds
        /// nothing. The root gets up to three children, Registered, Fields and Collections, with
        /// icons 1, 2 and 3; every other node is filled by QuoteWindow. BeginUnboundLoad and
        /// EndUnboundLoad bracket the appends as one batch.
        /// </summary>
        private void QuoteToolbox(object lineAvailable, BeforeExpandEventArgs managerInitialized)
        {
            if (managerInitialized.Node.Nodes.Count > 0)
            {
                return;
            }

            NamedNodeTag service = managerInitialized.Node.Tag as NamedNodeTag;
            if ((service != null) && (service.Owner == null))
            {
                AddinHelper collection = service.Data as AddinHelper;

                if (collection.PublishBookmark == 0)
                {
                    return;
                }
            }

            this.lastUrl.BeginUnboundLoad();

            DialogProvider profile = managerInitialized.Node.Tag as DialogProvider;
            if (profile != null)
            {
                if (profile.BuildBitmap != null)
                {
                    // Example caption: "12.0 - Registered". The Label is set directly here rather
                    // than through AttachBitmap, and EditView may later rebuild the caption from
                    // it.
                    string caption = string.Format("{0}.{1} - Registered", profile.BuildBitmap.DetachForm, profile.BuildBitmap.CleanAssistant);
                    service = new NamedNodeTag(null, profile.BuildBitmap, null);
                    service.Label = string.Format("Connections");

                    TreeListNode test = this.lastUrl.AppendNode(new object[] { caption }, managerInitialized.Node, service);
                    test.StateImageIndex = 1;

                    test.HasChildren = true;
                }

                if (profile.CloneMenuItem != null)
                {
                    string caption = string.Format("{0}.{1} - Fields", profile.CloneMenuItem.DetachForm, profile.CloneMenuItem.CleanAssistant);
                    service = new NamedNodeTag(null, profile.CloneMenuItem, null);
                    service.Label = string.Format("Fields");

                    TreeListNode article = this.lastUrl.AppendNode(new object[] { caption }, managerInitialized.Node, service);
                    article.StateImageIndex = 2;

                    article.HasChildren = true;
                }

                if (profile.DetachRegistry != null)
                {
                    service = new NamedNodeTag(null, profile.DetachRegistry, null);
                    service.Label = string.Format("Collections");

                    // Collections has a fixed caption without numbers.
                    TreeListNode node = this.lastUrl.AppendNode(new object[] { "Collections" }, managerInitialized.Node, service);
                    node.StateImageIndex = 3;

                    node.HasChildren = true;
                }
            }
            else
            {
                this.QuoteWindow(managerInitialized.Node);
            }

            this.lastUrl.EndUnboundLoad();
        }

        /// <summary>
        /// After any expansion, widens the column to fit the visible nodes.
        /// </summary>
        private void UnregisterWindow(object lineAvailable, DevExpress.XtraTreeList.NodeEventArgs managerInitialized)
        {
            this.lastUrl.BestFitColumns();
        }

        /// <summary>
        /// Before focus leaves a node, the detail tab runs CopyLine, ahead of JoinEmulator giving
        /// it another record.
        /// </summary>
        private void SaveStub(object lineAvailable, BeforeFocusNodeEventArgs managerInitialized)
        {
            if (this.lastPropStore != null)
            {
                RegistryInfo a = this.lastPropStore.Control as RegistryInfo;
                a.CopyLine();
            }
        }

        /// <summary>
        /// Shows the focused Object Tree node in the detail tab, creating the tab if needed. The
        /// root gets a synthetic AspectStack holding BuildBitmap under currentTimer and
        /// CloneMenuItem under wrapperInstance, captioned "Server Info". A node whose data is a
        /// record shows that record. Other nodes show the record of the nearest ancestor whose tag
        /// has no Owner, when the old node shared their parent or held a record itself; otherwise
        /// the tab keeps its content.
        /// </summary>
        private void AttachConnection(object lineAvailable, FocusedNodeChangedEventArgs managerInitialized)
        {
            RegistryInfo a = null;
            if (managerInitialized.Node == null)
            {
                return;
            }

            if (this.lastPropStore == null)
            {
                a = new RegistryInfo();
                this.lastPropStore = this.managerHandle.AddDocument(a);
                this.lastPropStore.ImageIndex = 1;
            }
            a = this.lastPropStore.Control as RegistryInfo;

            DialogProvider profile = managerInitialized.Node.Tag as DialogProvider;
            if (profile != null)
            {
                AspectStack message = new AspectStack();
                message[SelectionLoader.currentTimer] = profile.BuildBitmap;
                message[SelectionLoader.wrapperInstance] = profile.CloneMenuItem;

                a.JoinEmulator(message, managerInitialized.Node);

                this.lastPropStore.Caption = "Server Info";
            }
            else
            {
                ObjectNodeTag service = managerInitialized.Node.Tag as ObjectNodeTag;

                AspectStack message = service.Data as AspectStack;
                if (message != null)
                {
                    a.JoinEmulator(message, managerInitialized.Node);

                    this.lastPropStore.Caption = string.Format("{0}.{1} - Record", message.DetachForm, message.CleanAssistant);
                }
                else
                {
                    if (managerInitialized.Node.ParentNode == managerInitialized.OldNode.ParentNode)
                    {
                        TreeListNode d = managerInitialized.Node;
                        // Climbs until a tag without Owner is found; for "Count:5" inside a Part
                        // node, the Part's record is shown.
                        while (service.Owner != null)
                        {
                            d = d.ParentNode;

                            service = d.Tag as ObjectNodeTag;
                        }

                        message = service.Data as AspectStack;
                        a.JoinEmulator(message, managerInitialized.Node);

                        this.lastPropStore.Caption = string.Format("{0}.{1} - Record", message.DetachForm, message.CleanAssistant);
                    }
                    else
                    {
                        message = (managerInitialized.Node.Tag as ObjectNodeTag).Data as AspectStack;
                        if (message != null)
                        {
                            a.JoinEmulator(message, managerInitialized.Node);

                            this.lastPropStore.Caption = string.Format("{0}.{1} - Record", message.DetachForm, message.CleanAssistant);
                        }
                        else if (managerInitialized.OldNode != null && (managerInitialized.OldNode.Tag as ObjectNodeTag).Data is AspectStack)
                        {
                            TreeListNode d = managerInitialized.Node;
                            while (service.Owner != null)
                            {
                                d = d.ParentNode;

                                service = d.Tag as ObjectNodeTag;
                            }

                            message = service.Data as AspectStack;
                            a.JoinEmulator(message, managerInitialized.Node);

                            this.lastPropStore.Caption = string.Format("{0}.{1} - Record", message.DetachForm, message.CleanAssistant);
                        }
                    }
                }
            }

            // Activation is repeated only when the detail tab is already in front, so another
            // active tab is left where it is.
            if (this.managerHandle.ActiveDocument == this.lastPropStore)
            {
                this.managerHandle.ActivateDocument(a);
            }
        }

        /// <summary>
        /// Builds the context menu for an Object Tree node. The root (no parent) and nodes without
        /// an ObjectNodeTag get no extra items.
        /// </summary>
        private void SearchControl(object lineAvailable, DevExpress.XtraTreeList.PopupMenuShowingEventArgs managerInitialized)
        {
            TreeListNodeMenu service = managerInitialized.Menu as TreeListNodeMenu;
            if ((service != null) && (service.Node.ParentNode != null))
            {
                ObjectNodeTag a = service.Node.Tag as ObjectNodeTag;
                if (a != null)
                {
                    // Each flag below enables one menu part: bookmarkBit Save to file,
                    // bookmarkCount Save to Folder, bookmarkDate Clear Value, forms Add, long2
                    // Insert, forms2 Remove by key, num5 Relocate, object2 the list-insert
                    // submenu, and index Remove by position.
                    bool bookmarkBit = false;
                    bool bookmarkLength = false;
                    bool bookmarkCount = false;
                    bool bookmarkDate = false;

                    // forms starts true for tags without Owner.
                    bool forms = a.Owner == null;
                    bool forms2 = false;

                    bool long2 = a.Data.ShowServer == ProcessDesigner.childVariable;
                    string bytes = "";

                    bool index = false;

                    bool object2 = a.Data.ShowServer == ProcessDesigner.activeMessage;

                    bool num5 = false;
                    bookmarkBit = a.Data is WindowType;

                    AddinHelper renderer = null;

                    NamedNodeTag service2 = a as NamedNodeTag;
                    if (service2 != null)
                    {
                        forms = true;
                        forms2 = (service2.Key != null);
                        bytes = (service2.Key != null) ? service2.Key.ToString() : "";

                        // The save and clear flags are evaluated only for the entry keyed
                        // pathPosition. Its Owner's categoryHandle entry decides:
                        // containerInitialized allows Save to Folder when the value is a list, and
                        // fontLength allows Clear Value. Equals is called on the constant, so a
                        // null Key is simply no match.
                        if (SelectionLoader.pathPosition.Equals(service2.Key))
                        {
                            renderer = service2.Owner as AddinHelper;

                            bookmarkLength = SelectionLoader.containerInitialized.Equals(renderer[SelectionLoader.categoryHandle]);
                            bookmarkCount = (bookmarkLength ? service2.Data.ShowServer == ProcessDesigner.childVariable : false);
                            bookmarkDate = SelectionLoader.fontLength.Equals(renderer[SelectionLoader.categoryHandle]);
                        }
                    }

                    if (bookmarkBit)
                    {
                        // Plain items carry the node as Tag; the submenu items below carry { kind,
                        // node } instead, and the kind string picks the dialog in the handler.
                        DevExpress.Utils.Menu.DXMenuItem item = new DevExpress.Utils.Menu.DXMenuItem("Save to file", this.CleanPackage);
                        item.ImageOptions.Image = this.managerEnabled.ImageSource.Images[22];
                        item.Tag = service.Node;
                        service.Items.Add(item);
                    }

                    if (bookmarkCount)
                    {
                        DevExpress.Utils.Menu.DXMenuItem item = new DevExpress.Utils.Menu.DXMenuItem("Save to Folder", this.SaveMemory);
                        item.ImageOptions.Image = this.managerEnabled.ImageSource.Images[23];
                        item.Tag = service.Node;
                        int navigate = service.Items.Add(item);
                    }

                    if (bookmarkDate)
                    {
                        DevExpress.Utils.Menu.DXMenuItem item = new DevExpress.Utils.Menu.DXMenuItem("Clear Value", this.CleanOptions);
                        item.ImageOptions.Image = this.managerEnabled.ImageSource.Images[24];
                        item.Tag = service.Node;
                        int compareFormat = service.Items.Add(item);
                    }

                    num5 = a is IndexedNodeTag;
                    index = a is IndexedNodeTag;
                    // Add applies to dictionary-like nodes. Every NamedNodeTag is treated as one,
                    // whatever its Owner.
                    if (forms)
                    {
                        DevExpress.Utils.Menu.DXSubMenuItem pushXml = new DevExpress.Utils.Menu.DXSubMenuItem("Add");

                        // Each Add entry routes to SaveComponent; its kind string, File, Folder,
                        // Component, Variable or Collection, picks the dialog.
                        DevExpress.Utils.Menu.DXMenuItem SaveXmlFile = new DevExpress.Utils.Menu.DXMenuItem("Register File…", this.SaveComponent);
                        SaveXmlFile.Tag = new object[] { "File", service.Node };
                        SaveXmlFile.ImageOptions.Image = this.managerEnabled.ImageSource.Images[5];
                        int navigate = pushXml.Items.Add(SaveXmlFile);

                        DevExpress.Utils.Menu.DXMenuItem SetXmlFile = new DevExpress.Utils.Menu.DXMenuItem("Register Folder…", this.SaveComponent);
                        SetXmlFile.Tag = new object[] { "Folder", service.Node };
                        SetXmlFile.ImageOptions.Image = this.managerEnabled.ImageSource.Images[6];
                        int compareFormat = pushXml.Items.Add(SetXmlFile);


                        DevExpress.Utils.Menu.DXMenuItem UseXmlFile = new DevExpress.Utils.Menu.DXMenuItem("Register Component…", this.SaveComponent);
                        UseXmlFile.Tag = new object[] { "Component", service.Node };
                        UseXmlFile.ImageOptions.Image = this.managerEnabled.ImageSource.Images[7];
                        int QueryXmlFile = pushXml.Items.Add(UseXmlFile);


                        DevExpress.Utils.Menu.DXMenuItem XmlFileName = new DevExpress.Utils.Menu.DXMenuItem("Define Variable…", this.SaveComponent);
                        XmlFileName.Tag = new object[] { "Variable", service.Node };
                        XmlFileName.ImageOptions.Image = this.managerEnabled.ImageSource.Images[8];
                        int isNullOrEmpty = pushXml.Items.Add(XmlFileName);

                        DevExpress.Utils.Menu.DXMenuItem XmlFileWrite = new DevExpress.Utils.Menu.DXMenuItem("Import Source…", this.SaveComponent);
                        XmlFileWrite.Tag = new object[] { "Collection", service.Node };
                        XmlFileWrite.ImageOptions.Image = this.managerEnabled.ImageSource.Images[20];
                        int initialDecode = pushXml.Items.Add(XmlFileWrite);

                        int navigate11 = service.Items.Add(pushXml);
                    }

                    if (long2)
                    {
                        // Example: a list keyed Kids gives the submenu "Insert Kids[i]."; its
                        // entries route to CleanAssistant.
                        DevExpress.Utils.Menu.DXSubMenuItem pushXml = new DevExpress.Utils.Menu.DXSubMenuItem("Insert " + bytes + "[i].");

                        DevExpress.Utils.Menu.DXMenuItem SaveXmlFile = new DevExpress.Utils.Menu.DXMenuItem("Register File…", this.CleanAssistant);
                        SaveXmlFile.Tag = new object[] { "File", service.Node };
                        SaveXmlFile.ImageOptions.Image = this.managerEnabled.ImageSource.Images[5];
                        int navigate = pushXml.Items.Add(SaveXmlFile);

                        DevExpress.Utils.Menu.DXMenuItem SetXmlFile = new DevExpress.Utils.Menu.DXMenuItem("Register Folder…", this.CleanAssistant);
                        SetXmlFile.Tag = new object[] { "Folder", service.Node };
                        SetXmlFile.ImageOptions.Image = this.managerEnabled.ImageSource.Images[6];
                        int compareFormat = pushXml.Items.Add(SetXmlFile);


                        DevExpress.Utils.Menu.DXMenuItem UseXmlFile = new DevExpress.Utils.Menu.DXMenuItem("Register Component…", this.CleanAssistant);
                        UseXmlFile.Tag = new object[] { "Component", service.Node };
                        UseXmlFile.ImageOptions.Image = this.managerEnabled.ImageSource.Images[7];
                        int QueryXmlFile = pushXml.Items.Add(UseXmlFile);


                        DevExpress.Utils.Menu.DXMenuItem XmlFileName = new DevExpress.Utils.Menu.DXMenuItem("Define Variable…", this.CleanAssistant);
                        XmlFileName.Tag = new object[] { "Variable", service.Node };
                        XmlFileName.ImageOptions.Image = this.managerEnabled.ImageSource.Images[8];
                        int isNullOrEmpty = pushXml.Items.Add(XmlFileName);

                        DevExpress.Utils.Menu.DXMenuItem XmlFileWrite = new DevExpress.Utils.Menu.DXMenuItem("Import Source…", this.CleanAssistant);
                        XmlFileWrite.Tag = new object[] { "Collection", service.Node };
                        XmlFileWrite.ImageOptions.Image = this.managerEnabled.ImageSource.Images[20];
                        int initialDecode = pushXml.Items.Add(XmlFileWrite);

                        int navigate11 = service.Items.Add(pushXml);
                    }

                    if (forms2)
                    {
                        // Removal by key; SelectMenu sets the entry to null in the parent's
                        // collection.
                        DevExpress.Utils.Menu.DXMenuItem item = new DevExpress.Utils.Menu.DXMenuItem(string.Format("Remove {0}[i]…", service2.Key.ToString()), this.SelectMenu);
                        item.ImageOptions.Image = this.managerEnabled.ImageSource.Images[10];
                        item.Tag = service.Node;
                        service.Items.Add(item);
                    }

                    if (num5)
                    {
                        // Relocate entries route to DetachForm, which inserts right after this
                        // element.
                        DevExpress.Utils.Menu.DXSubMenuItem pushXml = new DevExpress.Utils.Menu.DXSubMenuItem("Relocate");

                        DevExpress.Utils.Menu.DXMenuItem SaveXmlFile = new DevExpress.Utils.Menu.DXMenuItem("Register File…", this.DetachForm);
                        SaveXmlFile.Tag = new object[] { "File", service.Node };
                        SaveXmlFile.ImageOptions.Image = this.managerEnabled.ImageSource.Images[5];
                        int navigate = pushXml.Items.Add(SaveXmlFile);

                        DevExpress.Utils.Menu.DXMenuItem SetXmlFile = new DevExpress.Utils.Menu.DXMenuItem("Register Folder…", this.DetachForm);
                        SetXmlFile.Tag = new object[] { "Folder", service.Node };
                        SetXmlFile.ImageOptions.Image = this.managerEnabled.ImageSource.Images[6];
                        int compareFormat = pushXml.Items.Add(SetXmlFile);


                        DevExpress.Utils.Menu.DXMenuItem UseXmlFile = new DevExpress.Utils.Menu.DXMenuItem("Register Component…", this.DetachForm);
                        UseXmlFile.Tag = new object[] { "Component", service.Node };
                        UseXmlFile.ImageOptions.Image = this.managerEnabled.ImageSource.Images[7];
                        int QueryXmlFile = pushXml.Items.Add(UseXmlFile);


                        DevExpress.Utils.Menu.DXMenuItem XmlFileName = new DevExpress.Utils.Menu.DXMenuItem("Define Variable…", this.DetachForm);
                        XmlFileName.Tag = new object[] { "Variable", service.Node };
                        XmlFileName.ImageOptions.Image = this.managerEnabled.ImageSource.Images[8];
                        int isNullOrEmpty = pushXml.Items.Add(XmlFileName);

                        DevExpress.Utils.Menu.DXMenuItem XmlFileWrite = new DevExpress.Utils.Menu.DXMenuItem("Import Source…", this.DetachForm);
                        XmlFileWrite.Tag = new object[] { "Collection", service.Node };
                        XmlFileWrite.ImageOptions.Image = this.managerEnabled.ImageSource.Images[20];
                        int initialDecode = pushXml.Items.Add(XmlFileWrite);

                        int GetXmlFile = service.Items.Add(pushXml);
                    }

                    if (object2)
                    {
                        // The prefix is the caption text before " (", so "Items (3)" yields Items.
                        // These entries route to ResolveXmlFile, which inserts at position 0.
                        string key = service.Node.GetDisplayText(0);
                        int index2 = key.IndexOf(" (");
                        if (index2 != -1)
                        {
                            key = key.Substring(0, index2);
                        }

                        DevExpress.Utils.Menu.DXSubMenuItem pushXml = new DevExpress.Utils.Menu.DXSubMenuItem("Last re" + key + "[i].");

                        DevExpress.Utils.Menu.DXMenuItem SaveXmlFile = new DevExpress.Utils.Menu.DXMenuItem("Register File…", this.ResolveXmlFile);
                        SaveXmlFile.Tag = new object[] { "File", service.Node };
                        SaveXmlFile.ImageOptions.Image = this.managerEnabled.ImageSource.Images[5];
                        int navigate = pushXml.Items.Add(SaveXmlFile);

                        DevExpress.Utils.Menu.DXMenuItem SetXmlFile = new DevExpress.Utils.Menu.DXMenuItem("Register Folder…", this.ResolveXmlFile);
                        SetXmlFile.Tag = new object[] { "Folder", service.Node };
                        SetXmlFile.ImageOptions.Image = this.managerEnabled.ImageSource.Images[6];
                        int compareFormat = pushXml.Items.Add(SetXmlFile);


                        DevExpress.Utils.Menu.DXMenuItem UseXmlFile = new DevExpress.Utils.Menu.DXMenuItem("Register Component…", this.ResolveXmlFile);
                        UseXmlFile.Tag = new object[] { "Component", service.Node };
                        UseXmlFile.ImageOptions.Image = this.managerEnabled.ImageSource.Images[7];
                        int QueryXmlFile = pushXml.Items.Add(UseXmlFile);


                        DevExpress.Utils.Menu.DXMenuItem XmlFileName = new DevExpress.Utils.Menu.DXMenuItem("Define Variable…", this.ResolveXmlFile);
                        XmlFileName.Tag = new object[] { "Variable", service.Node };
                        XmlFileName.ImageOptions.Image = this.managerEnabled.ImageSource.Images[8];
                        int isNullOrEmpty = pushXml.Items.Add(XmlFileName);

                        DevExpress.Utils.Menu.DXMenuItem XmlFileWrite = new DevExpress.Utils.Menu.DXMenuItem("Import Source…", this.ResolveXmlFile);
                        XmlFileWrite.Tag = new object[] { "Collection", service.Node };
                        XmlFileWrite.ImageOptions.Image = this.managerEnabled.ImageSource.Images[20];
                        int initialDecode = pushXml.Items.Add(XmlFileWrite);

                        int num18 = service.Items.Add(pushXml);
                    }

                    if (index)
                    {
                        string key = service.Node.GetDisplayText(0);
                        int index2 = key.IndexOf(" (");
                        if (index2 != -1)
                        {
                            key = key.Substring(0, index2);
                        }

                        // Example: caption "Kids[2] (12.0)" gives the item "Remove Kids[2]…";
                        // CleanSolution parses the index back out of that text.
                        DevExpress.Utils.Menu.DXMenuItem item = new DevExpress.Utils.Menu.DXMenuItem("Remove " + key + "…", this.CleanSolution);
                        item.ImageOptions.Image = this.managerEnabled.ImageSource.Images[10];
                        item.Tag = service.Node;
                        int removePosition = service.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Save to file: writes the WindowType's RemoveImage stream to the chosen file.
        /// Stream.CopyTo copies from the stream's current position to its end.
        /// </summary>
        private void CleanPackage(object lineAvailable, EventArgs managerInitialized)
        {
            // A new dialog is made on every call and stored in the field that the Save As command
            // also shows.
            this.fontInitialized = new System.Windows.Forms.SaveFileDialog();
            this.fontInitialized.Title = "Expand Directory";
            this.fontInitialized.Filter = "Portable Document Format (*.PDF)|*.pdf";

            if (this.fontInitialized.ShowDialog() == DialogResult.OK)
            {
                DevExpress.Utils.Menu.DXMenuItem item = lineAvailable as DevExpress.Utils.Menu.DXMenuItem;
                TreeListNode node = item.Tag as TreeListNode;
                ObjectNodeTag a = node.Tag as ObjectNodeTag;
                WindowType service = a.Data as WindowType;

                using (var fileStream = File.Create(this.fontInitialized.FileName))
                {
                    service.RemoveImage.CopyTo(fileStream);
                    fileStream.Flush();
                }
            }
        }

        /// <summary>
        /// Save to Folder: merges a list of stream objects into one. Each WindowType element's
        /// SaveMenu is written followed by a 0x0A byte, and other elements are skipped, so three
        /// elements give three newline-terminated parts. StubService.DisposeMethod turns the joined
        /// bytes into the new object's RemoveImage, and the length entry records that stream's
        /// final size.
        /// </summary>
        private void SaveMemory(object lineAvailable, EventArgs managerInitialized)
        {
            DevExpress.Utils.Menu.DXMenuItem item = lineAvailable as DevExpress.Utils.Menu.DXMenuItem;
            TreeListNode lineEditor = item.Tag as TreeListNode;
            TreeListNode activity = lineEditor.ParentNode;

            AddinHelper service = (activity.Tag as ObjectNodeTag).Data as AddinHelper;
            SolutionList a = (lineEditor.Tag as ObjectNodeTag).Data as SolutionList;

            DirectoryContext a2 = new DirectoryContext();
            for (int i = 0; i < a.OpenQueue; i = i + 1)
            {
                WindowType service2 = a[i] as WindowType;
                if (service2 != null)
                {
                    service2.SaveMenu.WriteTo(a2);
                    a2.WriteByte(0x0A);
                }
            }

            WindowType service3 = new WindowType();
            service3.RemoveImage = new DirectoryContext();
            StubService.DisposeMethod(a2, service3.RemoveImage);

            service3[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
            service3[SelectionLoader.activeAddress] = new Component(service3.RemoveImage.Length);

            // The owner's pathPosition entry now refers to the single merged object instead of the
            // list.
            service[SelectionLoader.pathPosition] = service3;

            // The node is reset to an empty, collapsed "Document" node with a fresh tag, so its
            // next expansion fills it from the new object.
            lineEditor.Nodes.Clear();
            lineEditor.SetValue(0, "Document");
            lineEditor.StateImageIndex = 2;

            lineEditor.Tag = new NamedNodeTag(service, service3, SelectionLoader.pathPosition);
            lineEditor.Collapse(false);
            lineEditor.HasChildren = true;
        }

        private void AttachSymbol(object lineAvailable, EventArgs managerInitialized)
        {

        }

        /// <summary>
        /// Clear Value: shows the entry's FindProcess data in a ReferenceStack tab captioned from
        /// the parent record, for example "12.0 - New Value". The tab is created once and then
        /// reused.
        /// </summary>
        private void CleanOptions(object lineAvailable, EventArgs managerInitialized)
        {
            DevExpress.Utils.Menu.DXMenuItem item = lineAvailable as DevExpress.Utils.Menu.DXMenuItem;
            TreeListNode node = item.Tag as TreeListNode;

            BuilderResolver a2 = (node.Tag as ObjectNodeTag).Data as BuilderResolver;
            TreeListNode node2 = node.ParentNode;
            AspectStack service = (node2.Tag as ObjectNodeTag).Data as AspectStack;

            if (childVariable == null)
            {
                ReferenceStack query = new ReferenceStack();
                childVariable = this.managerHandle.AddDocument(query);
                childVariable.ImageIndex = 10;
            }

            childVariable.Caption = string.Format("{0}.{1} - New Value", service.DetachForm, service.CleanAssistant);

            ReferenceStack query2 = childVariable.Control as ReferenceStack;
            query2.SetData(a2.FindProcess);

            // As in AttachConnection, it is re-activated only when already in front.
            if (this.managerHandle.ActiveDocument == childVariable)
            {
                this.managerHandle.ActivateDocument(query2);
            }
        }

        /// <summary>
        /// Add command. The menu Tag { kind, node } selects one of five dialogs, each given a
        /// one-letter code and the shared images; Collection also receives the current ChangeDomain
        /// and path. On OK, QuoteComponent returns the key at [0], the value to store at [1] and
        /// the value for the new node at [2].
        /// </summary>
        private void SaveComponent(object lineAvailable, EventArgs managerInitialized)
        {
            object[] message = (lineAvailable as DevExpress.Utils.Menu.DXMenuItem).Tag as object[];
            string text = (string)message[0];
            TreeListNode node = (TreeListNode)message[1];

            ReferenceEventArgs secondary = null;
            XtraForm editSetProp = null;

            switch (text)
            {
                case "File":
                {
                    ComponentStack form = new ComponentStack();
                    form.Initialize("Name", "Value", 'w', this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                case "Folder":
                {
                    EditorScope form = new EditorScope();
                    form.ChangeDomain("Name", "Value", 'd', this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                case "Component":
                {
                    ActivityInvoker form = new ActivityInvoker();
                    form.ChangeDomain("Name", "Value", 'l', this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                case "Variable":
                {
                    BitmapList form = new BitmapList();
                    form.ChangeDomain("Name", "Value", 's', this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                case "Collection":
                {
                    ControlTable form = new ControlTable();
                    form.ChangeDomain("Name", "Value", 'e', this.managerEnabled);
                    form.ResolveImage(this.activeMessage.ChangeDomain, this.managerInitialized, this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                default:
                    break;
            }

            if (editSetProp.ShowDialog() == DialogResult.OK)
            {
                OptionsConverter[] test = secondary.QuoteComponent();
                NamedNodeTag service3 = node.Tag as NamedNodeTag;
                // A node without Owner is itself the collection, so the entry and its node go
                // under it. Otherwise the node is an entry: the new one is added to its Owner and
                // shown as a sibling.
                if (service3.Owner == null)
                {
                    AddinHelper part = service3.Data as AddinHelper;
                    DriveLoader bit = (DriveLoader)test[0];
                    part[bit] = test[1];

                    // The key's text becomes the new node's label, and PublishPane decorates it
                    // from the value at [2].
                    this.AttachBitmap(node, bit.ToString(), new NamedNodeTag(part, test[2], bit));
                }
                else
                {
                    AddinHelper part = service3.Owner as AddinHelper;
                    DriveLoader bit = (DriveLoader)test[0];
                    part[bit] = test[1];

                    this.AttachBitmap(node.ParentNode, bit.ToString(), new NamedNodeTag(part, test[2], bit));
                }
            }
        }

        /// <summary>
        /// Insert command, with the same dialogs and result layout as SaveComponent. On OK the
        /// entry is stored in the node's own data, but a child node is added only when the node is
        /// expanded or already filled. A collapsed, empty node shows the entry on its first
        /// expansion instead, so it is not listed twice.
        /// </summary>
        private void CleanAssistant(object lineAvailable, EventArgs managerInitialized)
        {
            object[] message = (lineAvailable as DevExpress.Utils.Menu.DXMenuItem).Tag as object[];
            string text = (string)message[0];
            TreeListNode node = (TreeListNode)message[1];

            ReferenceEventArgs form2 = null;
            XtraForm editSetProp = null;

            switch (text)
            {
                case "File":
                {
                    ComponentStack form = new ComponentStack();
                    form.Initialize("Name", "Value", 'w', this.managerEnabled);
                    editSetProp = form;
                    form2 = form;
                }
                break;

                case "Folder":
                {
                    EditorScope form = new EditorScope();
                    form.ChangeDomain("Name", "Value", 'd', this.managerEnabled);
                    editSetProp = form;
                    form2 = form;
                }
                break;

                case "Component":
                {
                    ActivityInvoker form = new ActivityInvoker();
                    form.ChangeDomain("Name", "Value", 'l', this.managerEnabled);
                    editSetProp = form;
                    form2 = form;
                }
                break;

                case "Variable":
                {
                    BitmapList form = new BitmapList();
                    form.ChangeDomain("Name", "Value", 's', this.managerEnabled);
                    editSetProp = form;
                    form2 = form;
                }
                break;

                case "Collection":
                {
                    ControlTable form = new ControlTable();
                    form.ChangeDomain("Name", "Value", 'e', this.managerEnabled);
                    form.ResolveImage(this.activeMessage.ChangeDomain, this.managerInitialized, this.managerEnabled);
                    editSetProp = form;
                    form2 = form;
                }
                break;

                default:
                    break;
            }

            if (editSetProp.ShowDialog() == DialogResult.OK)
            {
                OptionsConverter[] test = form2.QuoteComponent();

                NamedNodeTag service3 = node.Tag as NamedNodeTag;
                AddinHelper part = service3.Data as AddinHelper;
                DriveLoader bit = (DriveLoader)test[0];
                part[bit] = test[1];
                if (node.Expanded || (node.Nodes.Count > 0))
                {
                    this.AttachBitmap(node, bit.ToString(), new NamedNodeTag(part, test[2], bit));
                }
            }
        }

        /// <summary>
        /// Remove by key: confirms with the caption up to " (", then sets the key's entry to null
        /// in the parent node's collection and drops the node.
        /// </summary>
        private void SelectMenu(object lineAvailable, EventArgs managerInitialized)
        {
            DevExpress.Utils.Menu.DXMenuItem item = lineAvailable as DevExpress.Utils.Menu.DXMenuItem;
            TreeListNode node = item.Tag as TreeListNode;
            string private2 = node.GetDisplayText(0);
            int index = private2.IndexOf(" (");

            if (index != -1)
            {
                private2 = private2.Substring(0, index);
            }

            TreeListNode lineEditor = node.ParentNode;
            AddinHelper activity = (lineEditor.Tag as ObjectNodeTag).Data as AddinHelper;
            NamedNodeTag service = node.Tag as NamedNodeTag;
            DialogResult lineAvailablY = XtraMessageBox.Show(
                "Are you sure you want to remove " + private2 + "?",
                "Confirm Delete",
                MessageBoxButtons.YesNo);

            if (lineAvailablY == DialogResult.Yes)
            {
                activity[service.Key] = null;

                node.Remove();
            }
        }

        /// <summary>
        /// Relocate: the dialogs ask for Index and Value, and the result is inserted just after the
        /// chosen element. For element 1 of a three-element list, the value goes in at position 2
        /// and the new node is placed at sibling index 2. BatchBuildNetwork then renames all four
        /// children and updates the count.
        /// </summary>
        private void DetachForm(object lineAvailable, EventArgs managerInitialized)
        {
            object[] message = (lineAvailable as DevExpress.Utils.Menu.DXMenuItem).Tag as object[];
            string text = (string)message[0];
            TreeListNode node = (TreeListNode)message[1];

            ReferenceEventArgs secondary = null;
            XtraForm editSetProp = null;

            switch (text)
            {
                case "File":
                {
                    ComponentStack form = new ComponentStack();
                    form.Initialize("Index", "Value", 'w', this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                case "Folder":
                {
                    EditorScope form = new EditorScope();
                    form.ChangeDomain("Index", "Value", 'd', this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                case "Component":
                {
                    ActivityInvoker form = new ActivityInvoker();
                    form.ChangeDomain("Index", "Value", 'l', this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                case "Variable":
                {
                    BitmapList form = new BitmapList();
                    form.ChangeDomain("Index", "Value", 's', this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                case "Collection":
                {
                    ControlTable form = new ControlTable();
                    form.ChangeDomain("Index", "Value", 'e', this.managerEnabled);
                    form.ResolveImage(this.activeMessage.ChangeDomain, this.managerInitialized, this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                default:
                    break;
            }

            if (editSetProp.ShowDialog() == DialogResult.OK)
            {
                OptionsConverter[] test = secondary.QuoteComponent();
                IndexedNodeTag service3 = node.Tag as IndexedNodeTag;
                SolutionList list = service3.Owner as SolutionList;

                // The insert position is one past the chosen element's Index, read from its
                // IndexedNodeTag.
                list.AddAspect(service3.Index + 1, test[0]);

                this.AttachBitmap(node.ParentNode, "[" + (service3.Index + 1) + "]", new IndexedNodeTag(list, test[1], (service3.Index + 1)), (service3.Index + 1));

                this.BatchBuildNetwork(node.ParentNode);
            }
        }

        /// <summary>
        /// List insert at the front: the value goes in at position 0. A "NEW" node is placed first
        /// among the children only if the list node is already filled or expanded.
        /// BatchBuildNetwork then gives every child its positional name and the caption its new
        /// count.
        /// </summary>
        private void ResolveXmlFile(object lineAvailable, EventArgs managerInitialized)
        {
            object[] message = (lineAvailable as DevExpress.Utils.Menu.DXMenuItem).Tag as object[];
            string text = (string)message[0];
            TreeListNode node = (TreeListNode)message[1];

            ReferenceEventArgs secondary = null;
            XtraForm editSetProp = null;

            switch (text)
            {
                case "File":
                {
                    ComponentStack form = new ComponentStack();
                    form.Initialize("Index", "Value", 'w', this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                case "Folder":
                {
                    EditorScope form = new EditorScope();
                    form.ChangeDomain("Index", "Value", 'd', this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                case "Component":
                {
                    ActivityInvoker form = new ActivityInvoker();
                    form.ChangeDomain("Index", "Value", 'l', this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                case "Variable":
                {
                    BitmapList form = new BitmapList();
                    form.ChangeDomain("Index", "Value", 's', this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                case "Collection":
                {
                    ControlTable form = new ControlTable();
                    form.ChangeDomain("Index", "Value", 'e', this.managerEnabled);
                    form.ResolveImage(this.activeMessage.ChangeDomain, this.managerInitialized, this.managerEnabled);
                    editSetProp = form;
                    secondary = form;
                }
                break;

                default:
                    break;
            }

            if (editSetProp.ShowDialog() == DialogResult.OK)
            {
                OptionsConverter[] test = secondary.QuoteComponent();
                ObjectNodeTag service3 = node.Tag as ObjectNodeTag;
                SolutionList list = service3.Data as SolutionList;

                list.AddAspect(0, test[0]);
                if (node.Expanded || (node.Nodes.Count > 0))
                {
                    this.AttachBitmap(node, "NEW", new IndexedNodeTag(list, test[1], 0), 0);
                }

                this.BatchBuildNetwork(node);
            }
        }
        /// <summary>
        /// Remove by position. The index is parsed with the invariant culture from the caption
        /// between '[' and ']', so "Kids[2] (12.0)" gives 2, and it is passed to the list's
        /// TestSelection before the node is dropped.
        /// </summary>
        private void CleanSolution(object lineAvailable, EventArgs managerInitialized)
        {
            DevExpress.Utils.Menu.DXMenuItem item = lineAvailable as DevExpress.Utils.Menu.DXMenuItem;
            TreeListNode node = item.Tag as TreeListNode;

            string key = node.GetDisplayText(0);
            int index = key.IndexOf(" (");
            if (index != -1)
            {
                key = key.Substring(0, index);
            }

            TreeListNode lineEditor = node.ParentNode;
            SolutionList activity = (lineEditor.Tag as ObjectNodeTag).Data as SolutionList;
            ObjectNodeTag service = node.Tag as ObjectNodeTag;
            DialogResult lineAvailablY = XtraMessageBox.Show(
                "Are you sure you want to remove " + key + "?",
                "Confirm Delete",
                MessageBoxButtons.YesNo);

            if (lineAvailablY == DialogResult.Yes)
            {
                int num3 = key.IndexOf("[");
                int navigate = key.IndexOf("]");
                string num5 = key.Substring(num3 + 1, navigate - num3 - 1);
                int length = int.Parse(num5, CultureInfo.InvariantCulture);
                activity.TestSelection(length);

                node.Remove();

                NamedNodeTag service2 = lineEditor.Tag as NamedNodeTag;
                // The parent caption becomes the key plus the list's current count, for example
                // "Kids (2)".
                lineEditor.SetValue(0, service2.Key.ToString() + string.Format(" ({0})", activity.OpenQueue));

                // Remaining children are recaptioned by position, reading list element i for child
                // i. Records read "Kids[0] (12.0) - Record" and other values "Kids[1] (value) -
                // Abstract".
                for (int i = 0; i < lineEditor.Nodes.Count; i = i + 1)
                {
                    if (activity[i].ShowServer == ProcessDesigner.managerInitialized)
                    {
                        AspectStack message = activity[i] as AspectStack;
                        lineEditor.Nodes[i].SetValue(0, string.Format("{0}[{1}] ({2}.{3}) - Record", service2.Key, i, message.DetachForm, message.CleanAssistant));
                    }
                    else
                    {
                        lineEditor.Nodes[i].SetValue(0, string.Format("{0}[{1}] ({2}) - Abstract", service2.Key, i, activity[i]));
                    }
                }
            }
        }

        /// <summary>
        /// Lazy fill for the Documents tree: one child per FreeActivator record, numbered from 1,
        /// for example "Document 1: 12.0". The tag is object[] { index, record }; ClearWindow reads
        /// the index, and RebuildConnection offers its menu item only for such tags.
        /// </summary>
        private void ShowProject(object lineAvailable, BeforeExpandEventArgs managerInitialized)
        {
            if (managerInitialized.Node.Nodes.Count > 0)
            {
                return;
            }

            this.containerToken.BeginUnboundLoad();

            DialogProvider profile = managerInitialized.Node.Tag as DialogProvider;
            if (profile != null)
            {
                int count = profile.ViewVector.FreeActivator.Count;
                for (int i = 0; i < count; i = i + 1)
                {
                    AspectStack message = profile.ViewVector.FreeActivator[i];
                    object[] userData = new object[2];
                    userData[0] = i;
                    userData[1] = message;

                    string caption = string.Format("Document {0}: {1}.{2}", i + 1, message.DetachForm, message.CleanAssistant);
                    TreeListNode test = this.containerToken.AppendNode(new object[] { caption }, managerInitialized.Node, userData);
                    test.StateImageIndex = 1;

                    test.HasChildren = true;
                }
            }

            this.containerToken.EndUnboundLoad();
        }

        /// <summary>
        /// Opens or reuses the object tab for the focused document node. A hidden tree, no node and
        /// non-array tags (the root) are ignored. Index 0 gives the caption "Object 1".
        /// </summary>
        private void ClearWindow(object lineAvailable, FocusedNodeChangedEventArgs managerInitialized)
        {
            if (this.containerToken.Visible == false)
            {
                return;
            }

            SelectionScope a = null;
            if (managerInitialized.Node == null)
            {
                return;
            }

            object[] property = managerInitialized.Node.Tag as object[];
            if (property == null)
            {
                return;
            }

            // A tab whose control is gone is replaced, as is a missing tab.
            if (this.messageCollection == null || this.messageCollection.Control == null)
            {
                a = new SelectionScope();
                this.messageCollection = this.managerHandle.AddDocument(a);
                this.messageCollection.ImageIndex = 2;
            }
            a = this.messageCollection.Control as SelectionScope;

            int index = (int)property[0];
            a.AddAspect(this.activeMessage, index);

            this.messageCollection.Caption = string.Format("Object {0}", index + 1);

            this.managerHandle.ActivateDocument(a);
        }

        /// <summary>
        /// When a tab closes, the matching field is cleared so the next use creates a new tab.
        /// </summary>
        private void UncheckAction(object lineAvailable, DevExpress.XtraBars.Docking2010.Views.DocumentEventArgs managerInitialized)
        {
            if (managerInitialized.Document == this.lastPropStore)
            {
                this.lastPropStore = null;
            }

            if (managerInitialized.Document == this.activeManager)
            {
                this.activeManager = null;
            }
        }

        /// <summary>
        /// Before the View menu opens, each check mark is set from its panel's current visibility,
        /// so the marks match panels that were closed or shown elsewhere.
        /// </summary>
        private void GenerateBuilder(object lineAvailable, EventArgs managerInitialized)
        {
            this.variableCollection.Checked = (this.windowSet.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible);
            this.caption.Checked = (this.currentLine.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible);
            this.propStoreEnabled.Checked = (this.lastNames.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible);
        }

        /// <summary>
        /// Shows or hides the Object Tree panel to match its check mark.
        /// </summary>
        private void ReduceOptions(object lineAvailable, ItemClickEventArgs managerInitialized)
        {
            if (variableCollection.Checked)
            {
                this.windowSet.Show();
            }
            else
            {
                this.windowSet.Hide();
            }
        }

        /// <summary>
        /// Shows or hides the Documents panel to match its check mark.
        /// </summary>
        private void NavigateActivity(object lineAvailable, ItemClickEventArgs managerInitialized)
        {
            if (this.caption.Checked)
            {
                this.currentLine.Show();
            }
            else
            {
                this.currentLine.Hide();
            }
        }

        /// <summary>
        /// Shows or hides the Cross-Reference panel to match its check mark.
        /// </summary>
        private void PublishNode(object lineAvailable, ItemClickEventArgs managerInitialized)
        {
            if (this.propStoreEnabled.Checked)
            {
                this.lastNames.Show();
            }
            else
            {
                this.lastNames.Hide();
            }
        }

        private void RegisterProcess(object lineAvailable, ItemClickEventArgs managerInitialized)
        {
            // Hands the website address to the shell, which opens it in the default browser.
            Process.Start("https://www.inspector-samples.example/samples/pdf/inspector/"); /* open browser */
        }

        /// <summary>
        /// Exit command; closing raises FormClosing and so reaches SortRegistry.
        /// </summary>
        private void DisableToolbar(object lineAvailable, ItemClickEventArgs managerInitialized)
        {
            this.Close();
        }

        /// <summary>
        /// Show the server…: resolves the PaneInvoker for the document node from the last context
        /// menu and caches it in slot 0 of the tag array. It then finds the record's Object Tree
        /// node through DetachClient, expands it and focuses its first child.
        /// </summary>
        private void ShowServer(object lineAvailable, EventArgs managerInitialized)
        {
            object[] oldNode = this.lineAvailable.Tag as object[];
            PaneInvoker test = oldNode[0] as PaneInvoker;
            if (test == null)
            {
                test = this.activeMessage.NavigateAssembly[(int)oldNode[1]];
                oldNode[0] = test;
            }

            TreeListNode message = this.DetachClient(test.PublishBookmark as AspectStack);
            if (message != null)
            {
                message.Expanded = true;
                this.ViewPane(message.Nodes[0]);
            }
        }

        /// <summary>
        /// Opens a document view. If slot 0 of the Tag holds a record, it is wrapped in a new
        /// PaneInvoker; otherwise the PaneInvoker in slot 1 supplies the record. An open
        /// ViewSettings for the same record is activated instead of a second one being built.
        /// </summary>
        private void EditStream(object lineAvailable, EventArgs managerInitialized)
        {
            object[] message = (lineAvailable as DevExpress.Utils.Menu.DXMenuItem).Tag as object[];
            PaneInvoker test = null;
            AspectStack activity = message[0] as AspectStack;
            if (activity == null)
            {
                test = message[1] as PaneInvoker;

                if (test != null)
                {
                    activity = test.PublishBookmark as AspectStack;
                }
            }
            else
            {
                test = new PaneInvoker(activity, 0, true, false);
            }

            if (activity != null)
            {
                // The position in FreeActivator is used only for captions; a record not in the
                // list gives -1 and so "Document 0".
                int index = this.activeMessage.ChangeDomain.ViewVector.FreeActivator.IndexOf(activity);

                ViewSettings view = null;
                for (int i = 0; i < this.managerHandle.Documents.Count; i = i + 1)
                {
                    view = this.managerHandle.Documents[i].Control as ViewSettings;

                    // Compared by reference against each open view's record.
                    if (view != null && view.SelectProcess == activity)
                    {
                        this.managerHandle.ActivateDocument(view);
                        break;
                    }
                    else
                    {
                        view = null;
                    }
                }

                if (view == null)
                {
                    // The view is built on a worker task. The wait form shows meanwhile, and the
                    // main form is disabled so it takes no input until the continuation re-enables
                    // it.
                    this.generatorInitialized.ShowWaitForm();
                    InspectorProgram.MainForm.generatorInitialized.SetWaitFormDescription(string.Format("Opening document ({0}), please wait...", index + 1));

                    InspectorProgram.MainForm.Enabled = false;

                    EmulatorToken properties = null;
                    var possibleException = Task.Factory.StartNew(() =>
                    {
                        properties = new EmulatorToken() { SortRegistry = false };
                        var output = new Selection(test);
                        output.NavigateXmlFile(properties);
                    })
                    .ContinueWith((task) =>
                    {
                        // Runs through the scheduler captured from the UI thread's synchronization
                        // context, so closing the wait form and adding the tab happen on the
                        // thread that owns the controls.
                        this.generatorInitialized.CloseWaitForm();
                        InspectorProgram.MainForm.Enabled = true;

                        view = new ViewSettings();
                        view.SelectProcess = activity;
                        // properties was filled by NavigateXmlFile on the worker; its
                        // FindPartition result becomes the view's content.
                        view.DetachVector(properties.FindPartition);

                        this.activeManager = this.managerHandle.AddDocument(view);
                        this.activeManager.ImageIndex = 3;
                        this.activeManager.Caption = String.Format("Document {0}", index + 1);
                        this.managerHandle.ActivateDocument(view);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }

        /// <summary>
        /// Remembers the node under the Documents-tree context menu for ShowServer. Only document
        /// nodes, whose tag is an object[], get the extra item.
        /// </summary>
        private void RebuildConnection(object lineAvailable, DevExpress.XtraTreeList.PopupMenuShowingEventArgs managerInitialized)
        {
            if (managerInitialized.Menu is TreeListNodeMenu)
            {
                this.lineAvailable = (managerInitialized.Menu as TreeListNodeMenu).Node;
                if (this.lineAvailable.Tag is object[])
                {
                    int yearMonth = managerInitialized.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Show the server…", this.ShowServer));
                }
            }
        }

        /// <summary>
        /// Shows the focused cross-reference entry in the detail tab and always brings that tab to
        /// the front, unlike AttachConnection. A record entry is shown with its own number. Any
        /// other EditConfig value is wrapped in a new AspectStack under "Protocol" and numbered by
        /// the entry's position in ViewVector.NavigateAssembly. Rows without data clear the view
        /// and set the caption "X-REF Table".
        /// </summary>
        private void ListXmlFile(object lineAvailable, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs managerInitialized)
        {
            RegistryInfo a = null;
            if (this.lastPropStore == null)
            {
                a = new RegistryInfo();
                this.lastPropStore = this.managerHandle.AddDocument(a);
                this.lastPropStore.ImageIndex = 1;
            }
            a = this.lastPropStore.Control as RegistryInfo;

            GridView service = lineAvailable as GridView;

            DeviceLoader bit = service.FocusedRowObject as DeviceLoader;

            AspectStack message = null;
            long length = 0;
            if ((bit != null) && (bit.EditConfig != null))
            {
                message = bit.EditConfig as AspectStack;
                if (message == null)
                {
                    message = new AspectStack();
                    // Array.IndexOf gives -1 when the entry is not in NavigateAssembly.
                    length = Array.IndexOf(this.activeMessage.ChangeDomain.ViewVector.NavigateAssembly, bit);
                    message["Protocol"] = bit.EditConfig;
                }
                else
                {
                    length = message.DetachForm;
                }
            }

            if (message != null)
            {
                a.JoinEmulator(message, null);

                // Example: number 7 and CleanAssistant 0 give "7.0 - Record".
                this.lastPropStore.Caption = string.Format("{0}.{1} - Record", length, message.CleanAssistant);
            }
            else
            {
                a.JoinEmulator(null, null);
                this.lastPropStore.Caption = "X-REF Table";
            }

            this.managerHandle.ActivateDocument(a);
        }

        /// <summary>
        /// Fills the Cross-Reference Table's unbound columns from the row's entry: its object
        /// number (the row's place in the table), its offset and its one-letter type.
        /// </summary>
        private void AttachSelection(object lineAvailable, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs managerInitialized)
        {
            DeviceLoader entry = managerInitialized.Row as DeviceLoader;
            // Only reads are answered, since the grid is not editable; rows of other types are
            // left blank.
            if (!managerInitialized.IsGetData || entry == null)
            {
                return;
            }

            if (managerInitialized.Column == this.activeWindow)
            {
                // ListSourceRowIndex is the position in the bound list, so the number stays the
                // same when the view is sorted.
                managerInitialized.Value = managerInitialized.ListSourceRowIndex;
            }
            else if (managerInitialized.Column == this.cancelSet)
            {
                managerInitialized.Value = entry.ReplaceComponent;
            }
            else if (managerInitialized.Column == this.keywordsCollection)
            {
                managerInitialized.Value = entry.ToggleDatabase.ToString();
            }
        }

        /// <summary>
        /// Releases the designer container, then the form itself through the base call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated setup. Besides layout, it wires the handlers: Open, Save, Save As,
        /// Exit and About to their commands; the View popup and check items to the panel toggles;
        /// the expand, focus and menu events of both trees; the grid's focused-row and unbound-data
        /// events; DocumentClosed; and the form's FormClosing and Shown events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionEventArgs));
            this.rootUri = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.currentName = new DevExpress.XtraBars.BarManager(this.components);
            this.categoryEnabled = new DevExpress.XtraBars.Bar();
            this.idAvailable = new DevExpress.XtraBars.BarButtonItem();
            this.rootWindow = new DevExpress.XtraBars.BarButtonItem();
            this.childAddress = new DevExpress.XtraBars.Bar();
            this.sessionDisposed = new DevExpress.XtraBars.BarSubItem();
            this.firstPath = new DevExpress.XtraBars.BarButtonItem();
            this.lineHeader = new DevExpress.XtraBars.BarButtonItem();
            this.keywordsLength = new DevExpress.XtraBars.BarSubItem();
            this.variableCollection = new DevExpress.XtraBars.BarCheckItem();
            this.caption = new DevExpress.XtraBars.BarCheckItem();
            this.propStoreEnabled = new DevExpress.XtraBars.BarCheckItem();
            this.reasonPosition = new DevExpress.XtraBars.BarSubItem();
            this.nameCount = new DevExpress.XtraBars.BarButtonItem();
            this.logHeader = new DevExpress.XtraBars.Bar();
            this.lastSyncObject = new DevExpress.XtraBars.BarStaticItem();
            this.variableAvailable = new DevExpress.XtraBars.BarButtonItem();
            this.sessionEnabled = new DevExpress.XtraBars.BarDockControl();
            this.dataHeader = new DevExpress.XtraBars.BarDockControl();
            this.categorySet = new DevExpress.XtraBars.BarDockControl();
            this.nextWrapper = new DevExpress.XtraBars.BarDockControl();
            this.managerEnabled = new DevExpress.Utils.SharedImageCollection(this.components);
            this.currentUrl = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.pathCount = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.timerDisposed = new DevExpress.XtraBars.Docking.DockPanel();
            this.windowSet = new DevExpress.XtraBars.Docking.DockPanel();
            this.captionCache = new DevExpress.XtraBars.Docking.ControlContainer();
            this.lastUrl = new DevExpress.XtraTreeList.TreeList();
            this.childContainer = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.currentLine = new DevExpress.XtraBars.Docking.DockPanel();
            this.containerCache = new DevExpress.XtraBars.Docking.ControlContainer();
            this.containerToken = new DevExpress.XtraTreeList.TreeList();
            this.firstCancel = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.lastNames = new DevExpress.XtraBars.Docking.DockPanel();
            this.syncObject = new DevExpress.XtraBars.Docking.ControlContainer();
            this.managerSet = new DevExpress.XtraGrid.GridControl();
            this.nextVersion = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.activeWindow = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cancelSet = new DevExpress.XtraGrid.Columns.GridColumn();
            this.keywordsCollection = new DevExpress.XtraGrid.Columns.GridColumn();
            this.currentCategory = new DevExpress.XtraEditors.StyleController(this.components);
            this.currentSyncObject = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.generatorSet = new System.Windows.Forms.OpenFileDialog();
            this.nextVariable = new DevExpress.XtraBars.Docking2010.DocumentManager(this.components);
            this.managerHandle = new DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView(this.components);
            this.fontInitialized = new System.Windows.Forms.SaveFileDialog();
            this.generatorInitialized = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(ConditionManager), true, true);
            this.generatorMap = new DevExpress.Utils.SvgImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.rootUri)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.managerEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.managerEnabled.ImageSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pathCount)).BeginInit();
            this.timerDisposed.SuspendLayout();
            this.windowSet.SuspendLayout();
            this.captionCache.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lastUrl)).BeginInit();
            this.currentLine.SuspendLayout();
            this.containerCache.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.containerToken)).BeginInit();
            this.lastNames.SuspendLayout();
            this.syncObject.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.managerSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentCategory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextVariable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.managerHandle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.generatorMap)).BeginInit();
            this.SuspendLayout();
            // 
            // rootUri
            // 
            this.rootUri.PaintStyleName = "Skin";
            this.rootUri.PropertiesBar.AllowLinkLighting = false;
            // 
            // currentName
            // 
            this.currentName.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.categoryEnabled,
            this.childAddress,
            this.logHeader});
            this.currentName.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            new DevExpress.XtraBars.BarManagerCategory("File", new System.Guid("3f2a9c1e-6b7d-4e8a-9f01-2c3d4e5f6a71")),
            new DevExpress.XtraBars.BarManagerCategory("View", new System.Guid("8c41d2b7-0a3e-4f5c-b6d9-71e2f3a4b5c6")),
            new DevExpress.XtraBars.BarManagerCategory("Help", new System.Guid("d5e6f7a8-1b2c-4d3e-8f9a-0b1c2d3e4f50"))});
            this.currentName.Controller = this.rootUri;
            this.currentName.DockControls.Add(this.sessionEnabled);
            this.currentName.DockControls.Add(this.dataHeader);
            this.currentName.DockControls.Add(this.categorySet);
            this.currentName.DockControls.Add(this.nextWrapper);
            this.currentName.DockWindowTabFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.currentName.Form = this;
            this.currentName.Images = this.managerEnabled;
            this.currentName.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.idAvailable,
            this.rootWindow,
            this.sessionDisposed,
            this.firstPath,
            this.lineHeader,
            this.reasonPosition,
            this.nameCount,
            this.keywordsLength,
            this.lastSyncObject,
            this.variableAvailable,
            this.variableCollection,
            this.caption,
            this.propStoreEnabled});
            this.currentName.MainMenu = this.childAddress;
            this.currentName.MaxItemId = 20;
            this.currentName.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.currentUrl});
            this.currentName.StatusBar = this.logHeader;
            // 
            // categoryEnabled
            // 
            this.categoryEnabled.BarName = "Tools";
            this.categoryEnabled.DockCol = 0;
            this.categoryEnabled.DockRow = 1;
            this.categoryEnabled.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.categoryEnabled.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.idAvailable),
            new DevExpress.XtraBars.LinkPersistInfo(this.rootWindow)});
            this.categoryEnabled.OptionsBar.AllowQuickCustomization = false;
            this.categoryEnabled.Text = "Tools";
            // 
            // idAvailable
            // 
            this.idAvailable.Caption = "&Open...";
            this.idAvailable.CategoryGuid = new System.Guid("3f2a9c1e-6b7d-4e8a-9f01-2c3d4e5f6a71");
            this.idAvailable.Id = 0;
            this.idAvailable.ImageOptions.ImageIndex = 0;
            this.idAvailable.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("idAvailable.ImageOptions.SvgImage")));
            this.idAvailable.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O));
            this.idAvailable.Name = "idAvailable";
            this.idAvailable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CloseSolution);
            // 
            // rootWindow
            // 
            this.rootWindow.Caption = "&Save";
            this.rootWindow.CategoryGuid = new System.Guid("3f2a9c1e-6b7d-4e8a-9f01-2c3d4e5f6a71");
            this.rootWindow.Id = 1;
            this.rootWindow.ImageOptions.ImageIndex = 1;
            this.rootWindow.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("rootWindow.ImageOptions.SvgImage")));
            this.rootWindow.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S));
            this.rootWindow.Name = "rootWindow";
            this.rootWindow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.UnregisterTreeNode);
            // 
            // childAddress
            // 
            this.childAddress.BarName = "Main menu";
            this.childAddress.DockCol = 0;
            this.childAddress.DockRow = 0;
            this.childAddress.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.childAddress.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.sessionDisposed),
            new DevExpress.XtraBars.LinkPersistInfo(this.keywordsLength),
            new DevExpress.XtraBars.LinkPersistInfo(this.reasonPosition)});
            this.childAddress.OptionsBar.AllowQuickCustomization = false;
            this.childAddress.OptionsBar.MultiLine = true;
            this.childAddress.OptionsBar.UseWholeRow = true;
            this.childAddress.Text = "Main menu";
            // 
            // sessionDisposed
            // 
            this.sessionDisposed.Caption = "&File";
            this.sessionDisposed.CategoryGuid = new System.Guid("3f2a9c1e-6b7d-4e8a-9f01-2c3d4e5f6a71");
            this.sessionDisposed.Id = 2;
            this.sessionDisposed.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.idAvailable),
            new DevExpress.XtraBars.LinkPersistInfo(this.rootWindow),
            new DevExpress.XtraBars.LinkPersistInfo(this.firstPath),
            new DevExpress.XtraBars.LinkPersistInfo(this.lineHeader, true)});
            this.sessionDisposed.Name = "sessionDisposed";
            // 
            // firstPath
            // 
            this.firstPath.Caption = "Save &As...";
            this.firstPath.CategoryGuid = new System.Guid("3f2a9c1e-6b7d-4e8a-9f01-2c3d4e5f6a71");
            this.firstPath.Id = 3;
            this.firstPath.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.S));
            this.firstPath.Name = "firstPath";
            this.firstPath.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FindPartition);
            // 
            // lineHeader
            // 
            this.lineHeader.Caption = "E&xit";
            this.lineHeader.CategoryGuid = new System.Guid("3f2a9c1e-6b7d-4e8a-9f01-2c3d4e5f6a71");
            this.lineHeader.Id = 4;
            this.lineHeader.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4));
            this.lineHeader.Name = "lineHeader";
            this.lineHeader.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DisableToolbar);
            // 
            // keywordsLength
            // 
            this.keywordsLength.Caption = "&View";
            this.keywordsLength.CategoryGuid = new System.Guid("8c41d2b7-0a3e-4f5c-b6d9-71e2f3a4b5c6");
            this.keywordsLength.Id = 5;
            this.keywordsLength.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.variableCollection),
            new DevExpress.XtraBars.LinkPersistInfo(this.caption),
            new DevExpress.XtraBars.LinkPersistInfo(this.propStoreEnabled)});
            this.keywordsLength.Name = "keywordsLength";
            this.keywordsLength.Popup += new System.EventHandler(this.GenerateBuilder);
            // 
            // variableCollection
            // 
            this.variableCollection.Caption = "Object Tree";
            this.variableCollection.Id = 6;
            this.variableCollection.ImageOptions.ImageIndex = 11;
            this.variableCollection.Name = "variableCollection";
            this.variableCollection.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.ReduceOptions);
            // 
            // caption
            // 
            this.caption.Caption = "Documents";
            this.caption.Id = 7;
            this.caption.ImageOptions.ImageIndex = 12;
            this.caption.Name = "caption";
            this.caption.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.NavigateActivity);
            // 
            // propStoreEnabled
            // 
            this.propStoreEnabled.Caption = "Cross-Reference Table";
            this.propStoreEnabled.Id = 8;
            this.propStoreEnabled.ImageOptions.ImageIndex = 13;
            this.propStoreEnabled.Name = "propStoreEnabled";
            this.propStoreEnabled.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.PublishNode);
            // 
            // reasonPosition
            // 
            this.reasonPosition.Caption = "&Help";
            this.reasonPosition.CategoryGuid = new System.Guid("d5e6f7a8-1b2c-4d3e-8f9a-0b1c2d3e4f50");
            this.reasonPosition.Id = 9;
            this.reasonPosition.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.nameCount)});
            this.reasonPosition.Name = "reasonPosition";
            // 
            // nameCount
            // 
            this.nameCount.Caption = "&About...";
            this.nameCount.CategoryGuid = new System.Guid("d5e6f7a8-1b2c-4d3e-8f9a-0b1c2d3e4f50");
            this.nameCount.Id = 10;
            this.nameCount.ImageOptions.ImageIndex = 14;
            this.nameCount.Name = "nameCount";
            this.nameCount.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.UncheckDirectory);
            // 
            // logHeader
            // 
            this.logHeader.BarName = "Status bar";
            this.logHeader.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.logHeader.DockCol = 0;
            this.logHeader.DockRow = 0;
            this.logHeader.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.logHeader.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.lastSyncObject),
            new DevExpress.XtraBars.LinkPersistInfo(this.variableAvailable)});
            this.logHeader.OptionsBar.AllowQuickCustomization = false;
            this.logHeader.OptionsBar.DrawDragBorder = false;
            this.logHeader.OptionsBar.UseWholeRow = true;
            this.logHeader.Text = "Status bar";
            // 
            // lastSyncObject
            // 
            this.lastSyncObject.Id = 11;
            this.lastSyncObject.Name = "lastSyncObject";
            // 
            // variableAvailable
            // 
            this.variableAvailable.Caption = "Visit the samples website";
            this.variableAvailable.Id = 12;
            this.variableAvailable.Name = "variableAvailable";
            this.variableAvailable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RegisterProcess);
            // 
            // sessionEnabled
            // 
            this.sessionEnabled.CausesValidation = false;
            this.sessionEnabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.sessionEnabled.Location = new System.Drawing.Point(0, 0);
            this.sessionEnabled.Manager = this.currentName;
            this.sessionEnabled.Size = new System.Drawing.Size(1200, 53);
            // 
            // dataHeader
            // 
            this.dataHeader.CausesValidation = false;
            this.dataHeader.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dataHeader.Location = new System.Drawing.Point(0, 774);
            this.dataHeader.Manager = this.currentName;
            this.dataHeader.Size = new System.Drawing.Size(1200, 26);
            // 
            // categorySet
            // 
            this.categorySet.CausesValidation = false;
            this.categorySet.Dock = System.Windows.Forms.DockStyle.Left;
            this.categorySet.Location = new System.Drawing.Point(0, 53);
            this.categorySet.Manager = this.currentName;
            this.categorySet.Size = new System.Drawing.Size(0, 721);
            // 
            // nextWrapper
            // 
            this.nextWrapper.CausesValidation = false;
            this.nextWrapper.Dock = System.Windows.Forms.DockStyle.Right;
            this.nextWrapper.Location = new System.Drawing.Point(1200, 53);
            this.nextWrapper.Manager = this.currentName;
            this.nextWrapper.Size = new System.Drawing.Size(0, 721);
            // 
            // managerEnabled
            // 
            this.managerEnabled.ImageSource.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("managerEnabled.ImageSource.ImageStream")));
            this.managerEnabled.ImageSource.Images.SetKeyName(0, "icon00.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(1, "icon01.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(2, "icon02.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(3, "icon03.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(4, "icon04.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(5, "icon05.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(6, "icon06.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(7, "icon07.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(8, "icon08.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(9, "icon09.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(10, "icon10.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(11, "icon11.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(12, "icon12.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(13, "icon13.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(14, "icon14.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(15, "icon15.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(16, "icon16.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(17, "icon17.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(18, "icon18.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(19, "icon19.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(20, "icon20.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(21, "icon21.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(22, "icon22.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(23, "icon23.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(24, "icon24.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(25, "icon25.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(26, "icon26.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(27, "icon27.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(28, "icon28.png");
            this.managerEnabled.ImageSource.Images.SetKeyName(29, "icon29.png");
            this.managerEnabled.ParentControl = this;
            // 
            // currentUrl
            // 
            this.currentUrl.AutoHeight = false;
            this.currentUrl.Name = "currentUrl";
            // 
            // pathCount
            // 
            this.pathCount.Controller = this.rootUri;
            this.pathCount.Form = this;
            this.pathCount.Images = this.managerEnabled;
            this.pathCount.MenuManager = this.currentName;
            this.pathCount.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.timerDisposed});
            this.pathCount.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // timerDisposed
            // 
            this.timerDisposed.ActiveChild = this.windowSet;
            this.timerDisposed.Controls.Add(this.windowSet);
            this.timerDisposed.Controls.Add(this.currentLine);
            this.timerDisposed.Controls.Add(this.lastNames);
            this.timerDisposed.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.timerDisposed.FloatVertical = true;
            this.timerDisposed.ID = new System.Guid("9a8b7c6d-5e4f-4a3b-2c1d-0e9f8a7b6c5d");
            this.timerDisposed.ImageOptions.ImageIndex = 11;
            this.timerDisposed.Location = new System.Drawing.Point(0, 53);
            this.timerDisposed.Name = "timerDisposed";
            this.timerDisposed.OriginalSize = new System.Drawing.Size(350, 200);
            this.timerDisposed.Size = new System.Drawing.Size(350, 721);
            this.timerDisposed.Tabbed = true;
            this.timerDisposed.Text = "timerDisposed";
            // 
            // windowSet
            // 
            this.windowSet.Controls.Add(this.captionCache);
            this.windowSet.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.windowSet.FloatVertical = true;
            this.windowSet.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowSet.ID = new System.Guid("1e2d3c4b-5a69-4788-96a5-b4c3d2e1f0a9");
            this.windowSet.ImageOptions.ImageIndex = 11;
            this.windowSet.Location = new System.Drawing.Point(4, 26);
            this.windowSet.Name = "windowSet";
            this.windowSet.OriginalSize = new System.Drawing.Size(341, 664);
            this.windowSet.Size = new System.Drawing.Size(341, 664);
            this.windowSet.Text = "Object Tree";
            // 
            // captionCache
            // 
            this.captionCache.Controls.Add(this.lastUrl);
            this.captionCache.Location = new System.Drawing.Point(0, 0);
            this.captionCache.Name = "captionCache";
            this.captionCache.Size = new System.Drawing.Size(341, 664);
            this.captionCache.TabIndex = 0;
            // 
            // lastUrl
            // 
            this.lastUrl.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.Highlight;
            this.lastUrl.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.lastUrl.Appearance.FocusedRow.Options.UseBackColor = true;
            this.lastUrl.Appearance.FocusedRow.Options.UseForeColor = true;
            this.lastUrl.Appearance.SelectedRow.BackColor = System.Drawing.SystemColors.Highlight;
            this.lastUrl.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.lastUrl.Appearance.SelectedRow.Options.UseBackColor = true;
            this.lastUrl.Appearance.SelectedRow.Options.UseForeColor = true;
            this.lastUrl.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.childContainer});
            this.lastUrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lastUrl.Location = new System.Drawing.Point(0, 0);
            this.lastUrl.MenuManager = this.currentName;
            this.lastUrl.Name = "lastUrl";
            this.lastUrl.OptionsMenu.ShowExpandCollapseItems = false;
            this.lastUrl.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.lastUrl.OptionsView.AutoWidth = false;
            this.lastUrl.OptionsView.BestFitNodes = DevExpress.XtraTreeList.TreeListBestFitNodes.Visible;
            this.lastUrl.OptionsView.ShowColumns = false;
            this.lastUrl.Size = new System.Drawing.Size(341, 664);
            this.lastUrl.StateImageList = this.managerEnabled;
            this.lastUrl.TabIndex = 0;
            this.lastUrl.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.QuoteToolbox);
            this.lastUrl.BeforeFocusNode += new DevExpress.XtraTreeList.BeforeFocusNodeEventHandler(this.SaveStub);
            this.lastUrl.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this.UnregisterWindow);
            this.lastUrl.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.AttachConnection);
            this.lastUrl.PopupMenuShowing += new DevExpress.XtraTreeList.PopupMenuShowingEventHandler(this.SearchControl);
            // 
            // childContainer
            // 
            this.childContainer.Caption = "Object";
            this.childContainer.FieldName = "childContainer";
            this.childContainer.MinWidth = 34;
            this.childContainer.Name = "childContainer";
            this.childContainer.OptionsColumn.AllowEdit = false;
            this.childContainer.OptionsColumn.AllowMove = false;
            this.childContainer.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.childContainer.OptionsColumn.AllowSort = false;
            this.childContainer.OptionsColumn.ReadOnly = true;
            this.childContainer.OptionsColumn.ShowInCustomizationForm = false;
            this.childContainer.Visible = true;
            this.childContainer.VisibleIndex = 0;
            this.childContainer.Width = 320;
            // 
            // currentLine
            // 
            this.currentLine.Controls.Add(this.containerCache);
            this.currentLine.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.currentLine.ID = new System.Guid("2b3c4d5e-6f70-4819-a2b3-c4d5e6f7a8b9");
            this.currentLine.ImageOptions.ImageIndex = 12;
            this.currentLine.Location = new System.Drawing.Point(4, 26);
            this.currentLine.Name = "currentLine";
            this.currentLine.OriginalSize = new System.Drawing.Size(341, 664);
            this.currentLine.Size = new System.Drawing.Size(341, 664);
            this.currentLine.Text = "Documents";
            // 
            // containerCache
            // 
            this.containerCache.Controls.Add(this.containerToken);
            this.containerCache.Location = new System.Drawing.Point(0, 0);
            this.containerCache.Name = "containerCache";
            this.containerCache.Size = new System.Drawing.Size(341, 664);
            this.containerCache.TabIndex = 0;
            // 
            // containerToken
            // 
            this.containerToken.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.firstCancel});
            this.containerToken.Dock = System.Windows.Forms.DockStyle.Fill;
            this.containerToken.Location = new System.Drawing.Point(0, 0);
            this.containerToken.MenuManager = this.currentName;
            this.containerToken.Name = "containerToken";
            this.containerToken.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.containerToken.OptionsView.ShowColumns = false;
            this.containerToken.Size = new System.Drawing.Size(341, 664);
            this.containerToken.StateImageList = this.managerEnabled;
            this.containerToken.TabIndex = 0;
            this.containerToken.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.ShowProject);
            this.containerToken.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.ClearWindow);
            this.containerToken.PopupMenuShowing += new DevExpress.XtraTreeList.PopupMenuShowingEventHandler(this.RebuildConnection);
            // 
            // firstCancel
            // 
            this.firstCancel.Caption = "Document";
            this.firstCancel.FieldName = "firstCancel";
            this.firstCancel.MinWidth = 34;
            this.firstCancel.Name = "firstCancel";
            this.firstCancel.OptionsColumn.AllowEdit = false;
            this.firstCancel.OptionsColumn.AllowMove = false;
            this.firstCancel.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.firstCancel.OptionsColumn.AllowSort = false;
            this.firstCancel.Visible = true;
            this.firstCancel.VisibleIndex = 0;
            this.firstCancel.Width = 320;
            // 
            // lastNames
            // 
            this.lastNames.Controls.Add(this.syncObject);
            this.lastNames.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.lastNames.ID = new System.Guid("4c5d6e7f-8091-4a2b-b3c4-d5e6f7a8b9c0");
            this.lastNames.ImageOptions.ImageIndex = 13;
            this.lastNames.Location = new System.Drawing.Point(4, 26);
            this.lastNames.Name = "lastNames";
            this.lastNames.OriginalSize = new System.Drawing.Size(341, 664);
            this.lastNames.Size = new System.Drawing.Size(341, 664);
            this.lastNames.Text = "Cross-Reference Table";
            // 
            // syncObject
            // 
            this.syncObject.Controls.Add(this.managerSet);
            this.syncObject.Location = new System.Drawing.Point(0, 0);
            this.syncObject.Name = "syncObject";
            this.syncObject.Size = new System.Drawing.Size(341, 664);
            this.syncObject.TabIndex = 0;
            // 
            // managerSet
            // 
            this.managerSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.managerSet.Location = new System.Drawing.Point(0, 0);
            this.managerSet.MainView = this.nextVersion;
            this.managerSet.MenuManager = this.currentName;
            this.managerSet.Name = "managerSet";
            this.managerSet.Size = new System.Drawing.Size(341, 664);
            this.managerSet.TabIndex = 0;
            this.managerSet.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.nextVersion});
            // 
            // nextVersion
            // 
            this.nextVersion.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.activeWindow,
            this.cancelSet,
            this.keywordsCollection});
            this.nextVersion.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.nextVersion.GridControl = this.managerSet;
            this.nextVersion.Name = "nextVersion";
            this.nextVersion.OptionsBehavior.Editable = false;
            this.nextVersion.OptionsCustomization.AllowFilter = false;
            this.nextVersion.OptionsCustomization.AllowGroup = false;
            this.nextVersion.OptionsMenu.EnableColumnMenu = false;
            this.nextVersion.OptionsMenu.EnableFooterMenu = false;
            this.nextVersion.OptionsMenu.EnableGroupPanelMenu = false;
            this.nextVersion.OptionsView.ShowGroupPanel = false;
            this.nextVersion.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.ListXmlFile);
            this.nextVersion.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.AttachSelection);
            // 
            // activeWindow
            // 
            this.activeWindow.Caption = "Object";
            this.activeWindow.FieldName = "activeWindow";
            this.activeWindow.Name = "activeWindow";
            this.activeWindow.UnboundDataType = typeof(int);
            this.activeWindow.Visible = true;
            this.activeWindow.VisibleIndex = 0;
            // 
            // cancelSet
            // 
            this.cancelSet.Caption = "Offset";
            this.cancelSet.FieldName = "cancelSet";
            this.cancelSet.Name = "cancelSet";
            this.cancelSet.UnboundDataType = typeof(long);
            this.cancelSet.Visible = true;
            this.cancelSet.VisibleIndex = 1;
            // 
            // keywordsCollection
            // 
            this.keywordsCollection.Caption = "Type";
            this.keywordsCollection.FieldName = "keywordsCollection";
            this.keywordsCollection.Name = "keywordsCollection";
            this.keywordsCollection.UnboundDataType = typeof(string);
            this.keywordsCollection.Visible = true;
            this.keywordsCollection.VisibleIndex = 2;
            // 
            // currentSyncObject
            // 
            this.currentSyncObject.LookAndFeel.SkinName = "Office 2019 Colorful";
            // 
            // generatorSet
            // 
            this.generatorSet.DefaultExt = "pdf";
            this.generatorSet.Filter = "PDF files (*.pdf)|*.pdf|All files (*.*)|*.*";
            // 
            // nextVariable
            // 
            this.nextVariable.BarAndDockingController = this.rootUri;
            this.nextVariable.Images = this.managerEnabled;
            this.nextVariable.MdiParent = this;
            this.nextVariable.MenuManager = this.currentName;
            this.nextVariable.View = this.managerHandle;
            this.nextVariable.ViewCollection.AddRange(new DevExpress.XtraBars.Docking2010.Views.BaseView[] {
            this.managerHandle});
            // 
            // managerHandle
            // 
            this.managerHandle.DocumentClosed += new DevExpress.XtraBars.Docking2010.Views.DocumentEventHandler(this.UncheckAction);
            // 
            // fontInitialized
            // 
            this.fontInitialized.DefaultExt = "pdf";
            this.fontInitialized.Filter = "PDF files (*.pdf)|*.pdf|All files (*.*)|*.*";
            // 
            // generatorInitialized
            // 
            this.generatorInitialized.ClosingDelay = 500;
            // 
            // ConnectionEventArgs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 800);
            this.Controls.Add(this.timerDisposed);
            this.Controls.Add(this.categorySet);
            this.Controls.Add(this.nextWrapper);
            this.Controls.Add(this.dataHeader);
            this.Controls.Add(this.sessionEnabled);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.IconOptions.Icon")));
            this.IsMdiContainer = true;
            this.Name = "ConnectionEventArgs";
            this.Text = "PDF Inspector";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SortRegistry);
            this.Shown += new System.EventHandler(this.PublishProcess);
            ((System.ComponentModel.ISupportInitialize)(this.rootUri)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.managerEnabled.ImageSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.managerEnabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pathCount)).EndInit();
            this.timerDisposed.ResumeLayout(false);
            this.windowSet.ResumeLayout(false);
            this.captionCache.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lastUrl)).EndInit();
            this.currentLine.ResumeLayout(false);
            this.containerCache.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.containerToken)).EndInit();
            this.lastNames.ResumeLayout(false);
            this.syncObject.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.managerSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentCategory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextVariable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.managerHandle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.generatorMap)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
