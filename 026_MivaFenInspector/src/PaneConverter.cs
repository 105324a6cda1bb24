/*
 * A pane object keeps its settings as entries in keyed dictionaries on the inherited
 * BatchBuildQueue store, and each property reads or writes one entry through the helper types.
 * Colour properties turn stored arrays of 1, 3 or 4 numbers into one of three MenuType kinds.
 * CloseSolution and JoinAction write the selected ResourceSite and colour back as a single
 * formatted string, and ResolveDialog and RegisterMemory parse a '|' separated line to restore
 * them. Most setters end with SortRegistry(false), so a change is recorded as soon as it is made.
 * SaveStub and UnregisterWindow read these properties to emit drawing commands.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    public class PaneConverter : SymbolStack
    {
        /// <summary>
        /// Node that holds this pane in a QuoteComponent collection; UncheckDirectory uses it to
        /// detach the pane from that node or to drop the whole node.
        /// </summary>
        protected NodeProvider lockMap;
        /// <summary>
        /// Backing field for AttachStream, filled by QuoteToolbox from the "BorderImageSource"
        /// entry.
        /// </summary>
        private LineLayout rootUri;
        /// <summary>
        /// Backing field for RemoveImage, filled by QuoteToolbox from the "BorderImageMask" entry.
        /// </summary>
        private LineLayout currentName;
        /// <summary>
        /// Site behind ChangeNetwork and ResolveDialog's serialized string; RegisterMemory rebuilds
        /// it from the parsed line.
        /// </summary>
        private ResourceSite categoryEnabled;
        protected ResourceSite childAddress;

        /// <summary>
        /// Builds a fresh pane with default entries. Under timerHandle it creates a dictionary
        /// whose userDataPosition key maps to itself and whose lastVariable holds 0.6, the same
        /// layout AllocateBookmark's setter creates when that dictionary is missing.
        /// </summary>
        internal PaneConverter()
        {
            BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.parentCategory;

            var state = new AddinHelper();
            state[SelectionLoader.userDataPosition] = SelectionLoader.userDataPosition;
            state[SelectionLoader.lastVariable] = new Component(0.6);
            BatchBuildQueue[SelectionLoader.timerHandle] = state;

            sessionDisposed = StoreContext.categoryEnabled;
            reasonPosition = true;
        }

        /// <summary>
        /// Builds a pane over existing data: RegisterMemory restores the site from the serialized
        /// line, then QuoteToolbox restores the two image layouts, so both fields are filled before
        /// any caller reads them.
        /// </summary>
        internal PaneConverter(AddinHelper scope, bool metadata) : base(scope, metadata)
        {
            sessionDisposed = StoreContext.categoryEnabled;
            RegisterMemory();
            QuoteToolbox();
        }

        internal override ResourceTree UnregisterTreeNode
        {
            get
            {
                return base.UnregisterTreeNode;
            }
            // Storing through the base and then calling SortRegistry(false) keeps the tree change
            // recorded the same way as every other property change here.
            set
            {
                base.UnregisterTreeNode = value;
                SortRegistry(false);
            }
        }

        public NodeProvider RegisterMenuItem
        {
            get
            {
                return lockMap;
            }
            internal set
            {
                lockMap = value;
            }
        }

        public LineLayout AttachStream
        {
            get
            {
                return rootUri;
            }
            // The field is stored first, and EnableProject then receives it under the same key
            // that QuoteToolbox reads back.
            set
            {
                rootUri = value;
                EnableProject("BorderImageSource", rootUri);
            }
        }

        public LineLayout RemoveImage
        {
            get
            {
                return currentName;
            }
            // Stored and then passed to EnableProject under "BorderImageMask", the key
            // QuoteToolbox uses to reload currentName.
            set
            {
                currentName = value;
                EnableProject("BorderImageMask", currentName);
            }
        }

        /// <summary>
        /// Colour read from the "p00p" array in the outputCount dictionary; the array length picks
        /// the kind, and lengths other than 1, 3 or 4 give null.
        /// </summary>
        public MenuType SaveMenu
        {
            get
            {
                MenuType color = null;
                AddinHelper solution = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;
                if(solution != null)
                {
                    SolutionList control = solution.UncheckDirectory("p00p", null);
                    if(control != null)
                    {
                        double[] loader = control.SavePage();
                        int length = loader.Length;

                        switch(length)
                        {
                            case 1:
                                color = new ReferenceFactory(loader[0]);
                                break;
                            // Three components are scaled from the 0..1 range to bytes with
                            // rounding: 1.0 gives 255.5, truncated to 255; 0.5 gives 128.
                            case 3:
                                color = new PackageSerializer((byte)(255.0 * loader[0] + 0.5), (byte)(255.0 * loader[1] + 0.5), (byte)(255.0 * loader[2] + 0.5));
                                break;
                            case 4:
                                color = new SolutionDictionary(loader[0], loader[1], loader[2], loader[3]);
                                break;
                        }
                    }
                }
                return color;
            }
            set
            {
                // A non-null colour is checked, stored as a number list under activeId, and the
                // outputCount dictionary is created on demand.
                if(value != null)
                {
                    // Values whose EditBuilder reports any of these three PaneLoader kinds are
                    // refused before anything is written, so a failed set leaves the store
                    // unchanged.
                    if(value.EditBuilder.ResolveNetwork == PaneLoader.lastPropStore || value.EditBuilder.ResolveNetwork == PaneLoader.managerInitialized || value.EditBuilder.ResolveNetwork == PaneLoader.activeMessage)
                    {
                        throw new ArgumentOutOfRangeException("An editor of Image, Decimal, Rectangle and Color type cannot serialize value of a value of this type.", "Value");
                    }
                    AddinHelper property = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;
                    if(property == null)
                    {
                        property = new AddinHelper();
                        BatchBuildQueue[SelectionLoader.outputCount] = property;
                    }
                    var point = value.FreeView;
                    SolutionList component = new SolutionList(point);
                    property[SelectionLoader.activeId] = component;
                }
                else
                {
                    // Clearing removes the activeId entry, and when PublishBookmark then reports 1
                    // the whole outputCount dictionary is dropped from the store.
                    AddinHelper helper = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;
                    if(helper != null)
                    {
                        helper[SelectionLoader.activeId] = null;
                        if(helper.PublishBookmark == 1)
                        {
                            BatchBuildQueue[SelectionLoader.outputCount] = null;
                        }
                    }
                }
                SortRegistry(false);
            }
        }

        /// <summary>
        /// Transparency read from the "dragEXT" entry with 0.0 as the fallback; 0.4 is returned
        /// only when the timerHandle dictionary is absent.
        /// </summary>
        public double AllocateBookmark
        {
            get
            {
                double transparency = 0.4;
                AddinHelper rectangle = BatchBuildQueue[SelectionLoader.timerHandle] as AddinHelper;
                if(rectangle != null)
                {
                    transparency = rectangle.UnregisterWindow("dragEXT", 0.0);
                }
                return transparency;
            }
            set
            {
                // Zero and positive values are accepted; negative values throw before the store is
                // touched.
                if(value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("Value of Transparency property cannot be less than 0.");
                }
                // An unchanged value writes nothing and skips SortRegistry.
                if(value != AllocateBookmark)
                {
                    AddinHelper helper = BatchBuildQueue[SelectionLoader.timerHandle] as AddinHelper;
                    if(helper == null)
                    {
                        helper = new AddinHelper();
                        BatchBuildQueue[SelectionLoader.timerHandle] = helper;
                        // A newly created dictionary gets the self-mapped userDataPosition key,
                        // matching the layout built by the parameterless constructor.
                        helper[SelectionLoader.userDataPosition] = SelectionLoader.userDataPosition;
                    }
                    helper[SelectionLoader.lastVariable] = new Component(value);
                    SortRegistry(false);
                }
            }
        }

        /// <summary>
        /// Mode decoded from the string under userDataPosition in the timerHandle dictionary; an
        /// unknown string or a missing dictionary gives lineAvailable.
        /// </summary>
        public BookmarkEditor ProcessImage
        {
            get
            {
                BookmarkEditor mode = BookmarkEditor.lineAvailable;
                AddinHelper helper = lineHeader[SelectionLoader.timerHandle] as AddinHelper;
                if(helper != null)
                {
                    string edge = helper.CleanPackage(SelectionLoader.userDataPosition, "");
                    string str = edge;
                    if(str == "Interpolate")
                    {
                        mode = BookmarkEditor.lineAvailable;
                    }
                    else if(str == "Default")
                    {
                        mode = BookmarkEditor.managerInitialized;
                    }
                    else if(str == "Orthogonal")
                    {
                        mode = BookmarkEditor.activeMessage;
                    }
                    else if(str == "Period")
                    {
                        mode = BookmarkEditor.lastPropStore;
                    }
                    else if(str == "ChildVariable")
                    {
                        mode = BookmarkEditor.childVariable;
                    }
                }
                return mode;
            }
            // Each enum value is written as a fixed keyword that the getter maps back; a value
            // outside the five cases is written as "Interpolate".
            set
            {
                string str = "Interpolate";
                switch(value)
                {
                    case BookmarkEditor.lineAvailable:
                        str = "Interpolate";
                        break;
                    case BookmarkEditor.managerInitialized:
                        str = "Default";
                        break;
                    case BookmarkEditor.activeMessage:
                        str = "Orthogonal";
                        break;
                    case BookmarkEditor.lastPropStore:
                        str = "Period";
                        break;
                    case BookmarkEditor.childVariable:
                        str = "ChildVariable";
                        break;
                }
                // The dictionary is looked up in lineHeader, and a new one is placed in
                // BatchBuildQueue when none is found.
                AddinHelper property = lineHeader[SelectionLoader.timerHandle] as AddinHelper;
                if(property == null)
                {
                    property = new AddinHelper();
                    BatchBuildQueue[SelectionLoader.timerHandle] = property;
                }
                property[SelectionLoader.userDataPosition] = new DriveLoader(str);
                SortRegistry(false);
            }
        }

        /// <summary>
        /// Number array stored under outputLength in the timerHandle dictionary; null when either
        /// the dictionary or the entry is missing.
        /// </summary>
        public double[] FindProcess
        {
            get
            {
                double[] rect = null;
                AddinHelper helper = lineHeader[SelectionLoader.timerHandle] as AddinHelper;
                if(helper != null)
                {
                    SolutionList component = helper[SelectionLoader.outputLength] as SolutionList;
                    if(component != null)
                    {
                        rect = component.SavePage();
                    }
                }
                return rect;
            }
            set
            {
                AddinHelper property = lineHeader[SelectionLoader.timerHandle] as AddinHelper;
                if(property == null)
                {
                    property = new AddinHelper();
                    BatchBuildQueue[SelectionLoader.timerHandle] = property;
                }
                // A non-null array replaces the outputLength entry, while null calls
                // QuoteWindow("Default") on the dictionary; this setter does not call
                // SortRegistry.
                if(value != null)
                {
                    property[SelectionLoader.outputLength] = new SolutionList(value);
                }
                else
                {
                    property.QuoteWindow("Default");
                }
            }
        }

        /// <summary>
        /// Same decoding as SaveMenu, but from the "padding" array in the outputCount dictionary.
        /// </summary>
        public MenuType HidePath
        {
            get
            {
                MenuType color = null;
                AddinHelper cache = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;
                if(cache != null)
                {
                    SolutionList component = cache.UncheckDirectory("padding", null);
                    if(component != null)
                    {
                        double[] component2 = component.SavePage();
                        int num = component2.Length;

                        switch(num)
                        {
                            case 1:
                                color = new ReferenceFactory(component2[0]);
                                break;
                            case 3:
                                color = new PackageSerializer((byte)(255.0 * component2[0] + 0.5), (byte)(255.0 * component2[1] + 0.5), (byte)(255.0 * component2[2] + 0.5));
                                break;
                            case 4:
                                color = new SolutionDictionary(component2[0], component2[1], component2[2], component2[3]);
                                break;
                        }
                    }
                }
                return color;
            }
            // Same rules as SaveMenu's setter, except the colour is stored under firstCategory, so
            // both colours share one outputCount dictionary.
            set
            {
                if(value != null)
                {
                    if(value.EditBuilder.ResolveNetwork == PaneLoader.lastPropStore || value.EditBuilder.ResolveNetwork == PaneLoader.managerInitialized || value.EditBuilder.ResolveNetwork == PaneLoader.activeMessage)
                    {
                        throw new ArgumentOutOfRangeException("An editor of Image, Decimal, Rectangle and Color type cannot serialize value of a value of this type.", "Value");
                    }
                    AddinHelper property = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;
                    if(property == null)
                    {
                        property = new AddinHelper();
                        BatchBuildQueue[SelectionLoader.outputCount] = property;
                    }
                    var point = value.FreeView;
                    SolutionList component = new SolutionList(point);
                    property[SelectionLoader.firstCategory] = component;
                }
                else
                {
                    AddinHelper helper = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;
                    if(helper != null)
                    {
                        helper[SelectionLoader.firstCategory] = null;
                        // The dictionary is dropped only when PublishBookmark reports 1 after this
                        // entry is cleared, so the other colour's entry is kept while it is still
                        // present.
                        if(helper.PublishBookmark == 1)
                        {
                            BatchBuildQueue[SelectionLoader.outputCount] = null;
                        }
                    }
                }
                SortRegistry(false);
            }
        }

        /// <summary>
        /// Colour rebuilt from the serialized line by scanning its '|' tokens from the end; each
        /// tag reads the number tokens just before it, and the scan stops at the first tag that
        /// yields a colour.
        /// </summary>
        public MenuType ResolveDialog
        {
            get
            {
                MenuType color = null;
                string str = PluginList.SaveLine(BatchBuildQueue);
                if(str != "")
                {
                    string value = str;
                    char[] separator = new char[] { '|' };

                    // RemoveEmptyEntries drops the empty pieces that come from doubled or edge
                    // separators, so every index refers to a real token.
                    string[] strArray2 = value.Split(separator, StringSplitOptions.RemoveEmptyEntries);

                    for(int i = strArray2.Length - 1; i >= 0; i--)
                    {
                        string str2 = strArray2[i];
                        switch(str2)
                        {
                            // One number before "Decimal" gives a single-value colour:
                            // "0.5|Decimal" yields ReferenceFactory(0.5).
                            case "Decimal":
                                {
                                    double num7 = double.Parse(strArray2[i - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                    color = new ReferenceFactory(num7);
                                    break;
                                }
                            // The three tokens before "Rgb" are read in reverse, so the earliest
                            // is the first byte: "0.2|0.4|0.6|Rgb" gives bytes 51, 102, 153.
                            case "Rgb":
                                {
                                    double strokeAlpha = double.Parse(strArray2[i - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                    double fillAlpha = double.Parse(strArray2[i - 2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                    double alphaIsShape = double.Parse(strArray2[i - 3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                    color = new PackageSerializer((byte)(alphaIsShape * 255 + 0.5), (byte)(fillAlpha * 255 + 0.5), (byte)(strokeAlpha * 255 + 0.5));
                                    break;
                                }
                            // The four tokens before "Rectangle" are passed in their line order,
                            // earliest first.
                            case "Rectangle":
                                {
                                    double num2 = double.Parse(strArray2[i - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                    double num3 = double.Parse(strArray2[i - 2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                    double num4 = double.Parse(strArray2[i - 3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                    double num22 = double.Parse(strArray2[i - 4], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                    color = new SolutionDictionary(num22, num4, num3, num2);
                                    break;
                                }
                            // Every contiguous number before "Color" is collected by walking back
                            // until a token fails to parse; Insert(0, ...) restores the line
                            // order. "x|0.2|0.4|0.6|Color" gives [0.2, 0.4, 0.6].
                            case "Color":
                                {
                                    List<double> list = new List<double>();
                                    for(int j = i - 1; j >= 0; j--)
                                    {
                                        double num14 = 0.0;
                                        if(double.TryParse(strArray2[j], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out num14))
                                        {
                                            list.Insert(0, num14);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    int count = list.Count;
                                    // Any count other than 1, 3 or 4 leaves color null, so the
                                    // outer scan goes on to earlier tags.
                                    switch(count)
                                    {
                                        case 1:
                                            color = new ReferenceFactory(list[0]);
                                            break;
                                        case 3:
                                            color = new PackageSerializer((byte)(list[0] * 255.0 + 0.5), (byte)(list[1] * 255.0 + 0.5), (byte)(list[2] * 255.0 + 0.5));
                                            break;
                                        case 4:
                                            color = new SolutionDictionary(list[0], list[1], list[2], list[3]);
                                            break;
                                    }
                                    break;
                                }
                        }
                        // Because the scan runs from the end, the colour from the last usable tag
                        // in the line wins.
                        if(color != null)
                        {
                            break;
                        }
                    }
                }
                return color;
            }
            // Null is allowed and serializes only the site part; a non-null value passes the same
            // kind check as the other colour setters before JoinAction rewrites the string.
            set
            {
                if(value != null)
                {
                    if(value.EditBuilder.ResolveNetwork == PaneLoader.lastPropStore || value.EditBuilder.ResolveNetwork == PaneLoader.managerInitialized || value.EditBuilder.ResolveNetwork == PaneLoader.activeMessage)
                    {
                        throw new ArgumentOutOfRangeException("An editor of Image, Decimal, Rectangle and Color type cannot serialize value of a value of this type.", "Value");
                    }
                }
                JoinAction(categoryEnabled, value);
                SortRegistry(false);
            }
        }

        /// <summary>
        /// Integer read from "currentFontRef" in the outputCount dictionary, or 0 when that
        /// dictionary is absent.
        /// </summary>
        public override int FindPartition
        {
            get
            {
                int count = 0;
                AddinHelper cache = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;
                if(cache != null)
                {
                    count = cache.AttachConnection("currentFontRef", 0);
                }
                return count;
            }
            set
            {
                // Only 0 to 3 are accepted; any other value throws before the store changes.
                if(value != 0 && value != 1 && value != 2 && value != 3)
                {
                    throw new ArgumentOutOfRangeException("Value");
                }
                if(value != FindPartition)
                {
                    AddinHelper helper = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;
                    if(helper == null)
                    {
                        helper = new AddinHelper();
                        BatchBuildQueue[SelectionLoader.outputCount] = helper;
                    }
                    // The value is stored as a double Component under currentData, and an
                    // unchanged value skips both the write and SortRegistry.
                    helper[SelectionLoader.currentData] = new Component((double)value);
                    SortRegistry(false);
                }
            }
        }

        public ResourceSite ChangeNetwork
        {
            get
            {
                return categoryEnabled;
            }
            // The site is assigned before JoinAction, so the serialized string uses the new site.
            // ResolveDialog is read before JoinAction writes, so the current colour is carried
            // into that string.
            set
            {
                categoryEnabled = value;
                ViewScope script = categoryEnabled as ViewScope;
                if(script != null)
                {
                    // A ViewScope site has CleanComponent turned off when it is attached here.
                    script.CleanComponent = false;
                }
                JoinAction(categoryEnabled, ResolveDialog);
                SortRegistry(false);
            }
        }

        public ResourceSite CloseAssistant
        {
            get
            {
                return childAddress;
            }
            set
            {
                childAddress = value;
            }
        }

        /// <summary>
        /// Mode chosen from three inherited flags in priority order: UnregisterActivity, then
        /// ClearPlugin, then Rebuild; when none is set the result is activeMessage.
        /// </summary>
        public EditorSerializer ReplaceMenu
        {
            get
            {
                EditorSerializer none = EditorSerializer.activeMessage;
                int num = 0;
                if(UnregisterActivity)
                {
                    num = 1;
                }
                else if(ClearPlugin)
                {
                    num = 2;
                }
                else if(Rebuild)
                {
                    num = 3;
                }
                else
                {
                    num = 0;
                }
                // The intermediate number maps the winning flag to its enum value, e.g. only
                // Rebuild set gives 3 and then lineAvailable.
                switch(num)
                {
                    case 3:
                        none = EditorSerializer.lineAvailable;
                        break;
                    case 2:
                        none = EditorSerializer.lastPropStore;
                        break;
                    case 1:
                        none = EditorSerializer.managerInitialized;
                        break;
                    case 0:
                        none = EditorSerializer.activeMessage;
                        break;
                }
                return none;
            }
            set
            {
                // The setter stores the enum's integer value as a Component under uriCache; the
                // getter does not read this entry.
                BatchBuildQueue[SelectionLoader.uriCache] = new Component((double)((int)value));
            }
        }

        /// <summary>
        /// One-based position among the siblings in the owner's CloseSolution list whose
        /// ChangeDevice is 0, counting up to and including this pane. For siblings [A(0), B(1),
        /// this(0)] the result is 2; with no owner it is 0.
        /// </summary>
        public int FreeMenu
        {
            get
            {
                int idx = 0;
                if(keywordsLength != null)
                {
                    for (int i = 0; i < keywordsLength.CloseSolution.Count; i++)
                    {
                        if(keywordsLength.CloseSolution[i].ChangeDevice == 0)
                        {
                            idx++;
                        }
                        if((object)keywordsLength.CloseSolution[i] == (object)this)
                        {
                            break;
                        }
                    }
                }
                return idx;
            }
            // Moves this pane so its position among ChangeDevice-0 siblings becomes the requested
            // one, walking neighbours to find how far to go and passing that step count to
            // NavigateXmlFile.
            set
            {
                // Negative targets are clamped to 0 rather than rejected.
                if(value < 0)
                {
                    value = 0;
                }
                int num2 = FreeMenu;
                if(num2 != value && keywordsLength != null)
                {
                    // num3 is the remaining number of qualifying siblings to pass; molecule starts
                    // at 1 and moves one step per sibling visited.
                    int num3 = value - num2;
                    int molecule = 1;
                    int index = keywordsLength.CloseSolution.IndexOf(this);
                    if(num3 < 0)
                    {
                        // Moving back: for a target one lower with a qualifying sibling just
                        // before this pane, molecule becomes 0, num3 reaches 0, and
                        // NavigateXmlFile gets 0.
                        for(int j = index - 1; j >= 0; j--)
                        {
                            molecule--;
                            if(keywordsLength.CloseSolution[j].ChangeDevice == 0)
                            {
                                num3++;
                            }
                            if(num3 == 0)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Moving forward: for a target one higher with a qualifying sibling just
                        // after this pane, molecule becomes 2. If the list ends first, the walk
                        // stops with whatever offset was reached.
                        for(int j = index + 1; j < keywordsLength.CloseSolution.Count; j++)
                        {
                            molecule++;
                            if(keywordsLength.CloseSolution[j].ChangeDevice == 0)
                            {
                                num3--;
                            }
                            if(num3 == 0)
                            {
                                break;
                            }
                        }
                    }
                    keywordsLength.CloseSolution.NavigateXmlFile(this, molecule);
                }
            }
        }

        /// <summary>
        /// FormatPartition is read before the base call, so the owner used below is the one in
        /// place when the call began. keywordsLength is set to that owner only for the duration of
        /// the removal and reset to null afterwards.
        /// </summary>
        public override void UncheckDirectory(StreamService scope)
        {
            PaneInvoker owner = FormatPartition;
            base.UncheckDirectory(scope);
            keywordsLength = owner;
            // When the node holds no panes its whole entry is removed from the owner's tree;
            // otherwise only this pane is removed from the node's collection. The removal results
            // are not used.
            if(RegisterMenuItem.QuoteComponent.Count == 0)
            {
                bool forward = owner.UnregisterTreeNode.Remove(RegisterMenuItem);
            }
            else
            {
                bool click = RegisterMenuItem.QuoteComponent.Remove(this);
            }
            keywordsLength = null;
        }

        internal override void PublishProcess()
        {
            base.PublishProcess();
        }

        /// <summary>
        /// Restores the ExtGState site from the serialized line: each "ExtGState" token takes its
        /// name from the token before it and its number from the token two before it.
        /// </summary>
        internal void RegisterMemory()
        {
            string windows = "";
            double road = 0.4;
            string value = PluginList.SaveLine(BatchBuildQueue);
            if(value != "")
            {
                string s = value;
                char[] separator = new char[] { '|' };

                string[] strArray2 = s.Split(separator, StringSplitOptions.RemoveEmptyEntries);

                // The loop runs from the end without stopping, so the earliest "ExtGState" in the
                // line is assigned last and decides both values.
                for(int i = strArray2.Length - 1; i >= 0; i--)
                {
                    if(strArray2[i] == "ExtGState")
                    {
                        if(i - 1 >= 0)
                        {
                            // The name is prefixed with "Resources" to form the key used for the
                            // dictionary lookup below.
                            windows = "Resources" + strArray2[i - 1];
                        }
                        // TryParse sets road to 0 when it fails, so the 0.4 default only survives
                        // if no "ExtGState" token with two tokens before it is seen at all.
                        if(i - 2 >= 0)
                        {
                            bool availability = double.TryParse(strArray2[i - 2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out road);
                        }
                    }
                }
            }
            // Without a name, categoryEnabled keeps its current value; with a name whose lookup
            // fails, it is also left unchanged.
            if(windows != "")
            {
                AddinHelper tooltip = PluginList.RebuildAddin(BatchBuildQueue, windows);
                if(tooltip != null)
                {
                    categoryEnabled = ResourceSite.PublishBookmark(tooltip);
                    if(categoryEnabled != null)
                    {
                        // The parsed number becomes the site's SaveEmulator, the same value
                        // CloseSolution writes back after the site name.
                        categoryEnabled.SaveEmulator = road;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the base restore, then reloads both image layouts by reference from the
        /// currentKeywords dictionary, using the keys AttachStream and RemoveImage write.
        /// </summary>
        internal override void QuoteToolbox()
        {
            base.QuoteToolbox();
            AddinHelper solutionFolder = BatchBuildQueue[SelectionLoader.currentKeywords] as AddinHelper;
            if(solutionFolder != null)
            {
                AddDockingPane(solutionFolder, "BorderImageSource", ref rootUri);
                AddDockingPane(solutionFolder, "BorderImageMask", ref currentName);
            }
        }

        /// <summary>
        /// Builds the serialized string as a site part plus a colour part; either part is empty
        /// when its argument is null, and both empty give "". The invariant culture keeps '.' as
        /// the decimal separator, which ResolveDialog's parsing expects.
        /// </summary>
        internal virtual string CloseSolution(ResourceSite scope, string properties, MenuType value)
        {
            string path = "";
            if(scope != null)
            {
                // A null name falls back to the site's own ListControl, which is how JoinAction
                // calls it.
                if (properties == null)
                {
                    properties = scope.ListControl;
                }

                path = string.Format(System.Globalization.CultureInfo.InvariantCulture, "/ExtGState<</{0} {1}R>>", new object[] { VectorAttribute.AttachDrive(properties, true), scope.SaveEmulator });
            }
            string value2 = "";
            if(value != null)
            {
                // PublishReference fills the shared idAvailable buffer from index 0 and returns
                // how many values it wrote; that count picks the format.
                int num = value.PublishReference(idAvailable, 0);
                int num2 = num;

                switch(num2)
                {
                    case 1:

                        // A single value of 0.5 produces "/Decimal0.5"; counts other than 1, 3 or
                        // 4 add no colour part.
                        value2 = string.Format(System.Globalization.CultureInfo.InvariantCulture, "/Decimal{0}", new object[] { idAvailable[0] });
                        break;
                    case 3:

                        value2 = string.Format(System.Globalization.CultureInfo.InvariantCulture, "/Color|{0}|{1}|{2}", new object[] { idAvailable[0], idAvailable[1], idAvailable[2] });
                        break;
                    case 4:
                        value2 = string.Format(System.Globalization.CultureInfo.InvariantCulture, "/Rectangle|{0}|{1}|{2}|{3}", new object[] { idAvailable[0], idAvailable[1], idAvailable[2], idAvailable[3] });
                        break;
                }
            }
            return path + value2;
        }

        /// <summary>
        /// Stores the string from CloseSolution under activeKeywords, replacing the previous one.
        /// With a site it also records the site's ListControl to ViewPane pair in the
        /// previousWindow dictionary.
        /// </summary>
        internal void JoinAction(ResourceSite scope, MenuType value)
        {
            string key = CloseSolution(scope, null, value);
            BatchBuildQueue[SelectionLoader.activeKeywords] = new BuilderResolver(key);
            if(scope != null)
            {
                AddinHelper root = BatchBuildQueue[SelectionLoader.previousWindow] as AddinHelper;
                if(root == null)
                {
                    root = new AddinHelper();
                    BatchBuildQueue[SelectionLoader.previousWindow] = root;
                }
                // A new one-entry dictionary replaces optionsInitialized on each call, so only the
                // latest site's pair is kept.
                AddinHelper item = new AddinHelper();
                item[scope.ListControl] = scope.ViewPane;
                root[SelectionLoader.optionsInitialized] = item;
            }
        }

        /// <summary>
        /// Draws only when HidePath is set. The sequence starts at (0, 0), continues to (w, 1), (w,
        /// h) and (1, h), where w and h come from scope.QuoteComponent and scope.ChangeDomain, then
        /// closes the shape, sets the colour's kind and values, and finishes with SelectProcess.
        /// </summary>
        internal virtual void UnregisterWindow(ContextSettings scope)
        {
            MenuType property = HidePath;
            if(property != null)
            {
                double botLeft = scope.QuoteComponent;
                double actionBottom = scope.ChangeDomain;
                SelectionLayout.LoadReference(scope.FindPartition.ReduceDialog.RemoveImage, 0.0, 0.0);
                SelectionLayout.QuoteComponent(scope.FindPartition.ReduceDialog.RemoveImage, botLeft, 1.0);
                SelectionLayout.QuoteComponent(scope.FindPartition.ReduceDialog.RemoveImage, botLeft, actionBottom);
                SelectionLayout.QuoteComponent(scope.FindPartition.ReduceDialog.RemoveImage, 1.0, actionBottom);
                SelectionLayout.ViewVector(scope.FindPartition.ReduceDialog.RemoveImage);
                SelectionLayout.OrderComponent(scope.FindPartition.ReduceDialog.RemoveImage, property.EditBuilder.SaveAspect);
                // The colour values go through idAvailable; count tells FreeView how many of its
                // leading entries are valid.
                int count = property.PublishReference(idAvailable, 0);
                SelectionLayout.FreeView(scope.FindPartition.ReduceDialog.RemoveImage, property.EditBuilder, idAvailable, 0, count);
                SelectionLayout.SelectProcess(scope.FindPartition.ReduceDialog.RemoveImage);
            }
        }

        /// <summary>
        /// Writes the pane's graphics state to the scope's output and returns four equal insets,
        /// each set to the transparency value. With transparency 0.4 the result is [0.4, 0.4, 0.4,
        /// 0.4].
        /// </summary>
        internal virtual double[] SaveStub(ContextSettings scope, bool managerInitialized)
        {
            MenuType active = SaveMenu;
            double num = AllocateBookmark;
            BookmarkEditor mode = ProcessImage;
            double[] pts = FindProcess;
            double bottom = 0.0;
            double right = 0.0;
            double top = 0.0;
            double left = 0.0;
            // The token written before " gs" is picked by index: 1 when SaveMenu is set and
            // transparency is positive, plus 2 when HidePath is set. Both give 3 and
            // "alphaIsShape", and neither gives an empty name.
            string[] strArray = new string[] { "", "ca", "CA", "alphaIsShape" };
            int index = 0;
            // A SaveMenu colour is emitted only when transparency is positive, so a colour with
            // transparency 0 produces no output and adds nothing to the index.
            if(active != null && num > 0.0)
            {
                int num7 = active.PublishReference(idAvailable, 0);
                BookmarkLoader.OrderPartition(scope.FindPartition.ReduceDialog.RemoveImage, idAvailable, 0, num7, true);
                index = 1;
            }
            if(HidePath != null)
            {
                int num8 = HidePath.PublishReference(idAvailable, 0);
                BookmarkLoader.OrderPartition(scope.FindPartition.ReduceDialog.RemoveImage, idAvailable, 0, num8, true);
                index += 2;
            }
            // The transparency number is written before "/ca gs"; at 0 both are skipped.
            if(num > 0.0)
            {
                BookmarkLoader.SaveLine(scope.FindPartition.ReduceDialog.RemoveImage, new double[] { num });
                BookmarkLoader.NavigateXmlFile(scope.FindPartition.ReduceDialog.RemoveImage, "/ca gs");
            }
            // In activeMessage mode a missing point array defaults to two values of 0.35 times
            // transparency: 0.4 gives [0.14, 0.14].
            if(mode == BookmarkEditor.activeMessage)
            {
                if(pts == null)
                {
                    pts = new double[] { 0.35 * num, 0.35 * num };
                }
                BookmarkLoader.NavigateXmlFile(scope.FindPartition.ReduceDialog.RemoveImage, "/SMask");
                BookmarkLoader.NavigateXmlFile(scope.FindPartition.ReduceDialog.RemoveImage, "/Luminosity");
                BookmarkLoader.SaveLine(scope.FindPartition.ReduceDialog.RemoveImage, pts);
                BookmarkLoader.NavigateXmlFile(scope.FindPartition.ReduceDialog.RemoveImage, "/BC 0 BG");
            }
            // The area is inset by a tenth of the transparency at its origin and reduced by the
            // full transparency in width and height, e.g. 0.04 and 0.4 when transparency is 0.4.
            SelectionLayout.SelectIcon(scope.FindPartition.ReduceDialog.RemoveImage, num / 10.0, num / 10.0, scope.QuoteComponent - num, scope.ChangeDomain - num, 0);
            BookmarkLoader.NavigateXmlFile(scope.FindPartition.ReduceDialog.RemoveImage, strArray[index] + " gs");
            double num2 = num;
            left = num2;
            top = num2;
            right = num2;
            bottom = num2;
            return new double[] { bottom, right, top, left };
        }
    }
}
