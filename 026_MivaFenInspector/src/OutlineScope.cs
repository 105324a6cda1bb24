/*
 * Keeps one item's settings as entries in the inherited BatchBuildQueue dictionary and in a nested
 * WindowType held in lastQuery, which is registered under SelectionLoader.urlCount. Each property
 * turns a typed value into a stored wrapper (DriveLoader, SolutionList, Component) and back. The
 * public constructor seeds default entries, while the internal one adopts an existing AddinHelper
 * and reuses or creates the nested WindowType. SelectMenu and DetachForm write the properties as
 * XML attributes plus a child element carrying the byte data. ResolveXmlFile reads them back by
 * assigning through the same setters, so the setters' checks also run while loading.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using DevExpress.XtraEditors;
using MivaFen.Core;

namespace MivaFen.Inspector
{
    public class OutlineScope : ToolbarTree
    {
        /// <summary>
        /// The nested WindowType that holds the template, counts, layout name and byte image. Both
        /// constructors leave it non-null and stored in BatchBuildQueue, so the properties use it
        /// without null checks.
        /// </summary>
        private WindowType lastQuery;

        public OutlineScope()
        {
            // Seed the default dictionary entries that a freshly built item starts with.
            BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.urlCount;
            BatchBuildQueue[SelectionLoader.variableList] = SelectionLoader.uriPosition;

            // The array's size, its two indices and their values all come from SaveLine and
            // AttachDrive. It is stored under activePropStore, which the CleanPackage setter may
            // replace later.
            double[] range = new double[PaneManagerContextEditor.SaveLine(2652247)];
            range[PaneManagerContextEditor.SaveLine(2652251)] = PaneManagerContextEditor.AttachDrive(2652255);
            range[PaneManagerContextEditor.SaveLine(2652263)] = PaneManagerContextEditor.AttachDrive(2652267);
            BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(range);

            // A new double array is zero-filled, so valuesSet starts with a list of zeros whose
            // length comes from SaveLine; AttachOptions decodes that list by its length.
            BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(new double[PaneManagerContextEditor.SaveLine(2652275)]);

            // Register the nested WindowType before setting its categoryHandle entry, so this
            // constructor leaves the same shape as the internal one.
            lastQuery = new WindowType();
            BatchBuildQueue[SelectionLoader.urlCount] = lastQuery;
            lastQuery[SelectionLoader.categoryHandle] = SelectionLoader.urlCount;

            // The flags come from SaveLine numbers, where any nonzero number means true.
            // SortRegistry has an empty body in this class, so the final call changes nothing
            // here.
            sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2652279);
            ProcessBookmark = PaneManagerContextEditor.SaveLine(2652283) != 0;
            AllocateConfig = PaneManagerContextEditor.SaveLine(2652287) != 0;
            Rebuild = PaneManagerContextEditor.SaveLine(2652291) != 0;
            SortRegistry(PaneManagerContextEditor.SaveLine(2652295) != 0);
        }

        /// <summary>
        /// Wraps a dictionary that already exists, such as one being loaded.
        /// </summary>
        internal OutlineScope(AddinHelper dictionary) : base(dictionary)
        {
            sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2652299);
            // If the urlCount entry is missing or is not a WindowType, the as-cast yields null and
            // a fresh WindowType replaces the entry, so lastQuery is never null after this
            // constructor.
            lastQuery = BatchBuildQueue[SelectionLoader.urlCount] as WindowType;
            if (lastQuery == null)
            {
                lastQuery = new WindowType();
                BatchBuildQueue[SelectionLoader.urlCount] = lastQuery;
            }
            // The categoryHandle entry is overwritten every time, whatever the adopted dictionary
            // held.
            lastQuery[SelectionLoader.categoryHandle] = SelectionLoader.urlCount;
        }

        public string ViewResource
        {
            get
            {
                // The default passed to CleanPackage is the same string the setter prepends, so a
                // missing entry goes through the same cut-and-unescape path as a stored one. The
                // Substring start comes from SaveLine, and a stored string shorter than that start
                // makes Substring throw.
                string name = BatchBuildQueue.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30570), IconConverterContextEditor.NavigateXmlFile(1671))
                    .Substring(PaneManagerContextEditor.SaveLine(2651831));
                return VectorAttribute.ToggleDatabase(name);
            }
            set
            {
                // Stored prefixed and escaped, the form the getter strips and unescapes.
                BatchBuildQueue[IconConverterContextEditor.NavigateXmlFile(30570)] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + VectorAttribute.AttachDrive(value));
            }
        }

        public MenuType AttachOptions
        {
            get
            {
                // Stays null when the valuesSet entry is absent or not a SolutionList, or when the
                // list length matches no branch.
                MenuType color = null;
                SolutionList components = BatchBuildQueue[SelectionLoader.valuesSet] as SolutionList;
                if (components != null)
                {
                    double[] values = components.SavePage();
                    // The list length, less a SaveLine offset, picks the type: offset+0 gives a
                    // single-value ReferenceFactory, offset+2 gives a three-byte
                    // PackageSerializer, and offset+3 gives a four-value SolutionDictionary. Any
                    // other length returns null. For example, a list of offset+1 values reads back
                    // as null.
                    switch (values.Length - PaneManagerContextEditor.SaveLine(2651843))
                    {
                        case 0:
                            color = new ReferenceFactory(values[PaneManagerContextEditor.SaveLine(2651847)]);
                            break;
                        case 2:
                            // Each byte is an AttachDrive factor times the stored value, plus an
                            // AttachDrive term, then cut to a byte by the cast.
                            color = new PackageSerializer(
                                (byte)(PaneManagerContextEditor.AttachDrive(2651851) * values[PaneManagerContextEditor.SaveLine(2651859)] + PaneManagerContextEditor.AttachDrive(2651863)),
                                (byte)(PaneManagerContextEditor.AttachDrive(2651871) * values[PaneManagerContextEditor.SaveLine(2651879)] + PaneManagerContextEditor.AttachDrive(2651883)),
                                (byte)(PaneManagerContextEditor.AttachDrive(2651891) * values[PaneManagerContextEditor.SaveLine(2651899)] + PaneManagerContextEditor.AttachDrive(2651903)));
                            break;
                        case 3:
                            color = new SolutionDictionary(
                                values[PaneManagerContextEditor.SaveLine(2651911)],
                                values[PaneManagerContextEditor.SaveLine(2651915)],
                                values[PaneManagerContextEditor.SaveLine(2651919)],
                                values[PaneManagerContextEditor.SaveLine(2651923)]);
                            break;
                    }
                }
                return color;
            }
            set
            {
                if (value != null)
                {
                    // The value's color space decides whether it can be stored. Two SaveLine
                    // spaces go straight to a SaveLine flag, and every other space goes through
                    // the comparison in the next branch.
                    int colorSpace = (int)value.EditBuilder.ResolveNetwork;
                    bool unsupported;
                    if (colorSpace != PaneManagerContextEditor.SaveLine(2651927) && colorSpace != PaneManagerContextEditor.SaveLine(2651931))
                    {
                        // Whether the space equals a third SaveLine space becomes 1 or 0. That
                        // result is then compared with a SaveLine number, and the outcome of that
                        // comparison decides rejection.
                        unsupported = (colorSpace == PaneManagerContextEditor.SaveLine(2651935) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2651939);
                    }
                    else
                    {
                        unsupported = PaneManagerContextEditor.SaveLine(2651943) != 0;
                    }
                    // The exception is thrown before any store, so a rejected value leaves the
                    // previous entry in place.
                    if (unsupported)
                    {
                        throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(654867), IconConverterContextEditor.NavigateXmlFile(654894));
                    }
                    // Only FreeView is kept. The getter rebuilds a new object from its length, so
                    // a FreeView whose length fits no branch reads back as null.
                    BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(value.FreeView);
                }
                else
                {
                    // Assigning null clears the stored list, so the getter returns null and
                    // SelectMenu omits the attribute.
                    BatchBuildQueue[SelectionLoader.valuesSet] = null;
                }
                SortRegistry(PaneManagerContextEditor.SaveLine(2651947) != 0);
            }
        }

        public MenuType SearchPage
        {
            get
            {
                // Starts from a fixed three-byte PackageSerializer, so unlike AttachOptions this
                // getter never returns null.
                MenuType color = new PackageSerializer(
                    (byte)PaneManagerContextEditor.SaveLine(2651951),
                    (byte)PaneManagerContextEditor.SaveLine(2651955),
                    (byte)PaneManagerContextEditor.SaveLine(2651959));
                // The list is kept under a string key rather than a SelectionLoader key. Neither
                // SelectMenu nor ResolveXmlFile reads or writes this property.
                SolutionList components = BatchBuildQueue[IconConverterContextEditor.NavigateXmlFile(655290)] as SolutionList;
                if (components != null)
                {
                    double[] values = components.SavePage();
                    switch (values.Length - PaneManagerContextEditor.SaveLine(2651963))
                    {
                        case 0:
                            color = new ReferenceFactory(values[PaneManagerContextEditor.SaveLine(2651967)]);
                            break;
                        case 2:
                            color = new PackageSerializer(
                                (byte)(PaneManagerContextEditor.AttachDrive(2651971) * values[PaneManagerContextEditor.SaveLine(2651979)] + PaneManagerContextEditor.AttachDrive(2651983)),
                                (byte)(PaneManagerContextEditor.AttachDrive(2651991) * values[PaneManagerContextEditor.SaveLine(2651999)] + PaneManagerContextEditor.AttachDrive(2652003)),
                                (byte)(PaneManagerContextEditor.AttachDrive(2652011) * values[PaneManagerContextEditor.SaveLine(2652019)] + PaneManagerContextEditor.AttachDrive(2652023)));
                            break;
                        case 3:
                            color = new SolutionDictionary(
                                values[PaneManagerContextEditor.SaveLine(2652031)],
                                values[PaneManagerContextEditor.SaveLine(2652035)],
                                values[PaneManagerContextEditor.SaveLine(2652039)],
                                values[PaneManagerContextEditor.SaveLine(2652043)]);
                            break;
                    }
                }
                return color;
            }
            set
            {
                // Unlike AttachOptions, null is refused here rather than clearing the entry.
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(19830));
                }
                int colorSpace = (int)value.EditBuilder.ResolveNetwork;
                bool unsupported;
                if (colorSpace != PaneManagerContextEditor.SaveLine(2652047) && colorSpace != PaneManagerContextEditor.SaveLine(2652051))
                {
                    unsupported = (colorSpace == PaneManagerContextEditor.SaveLine(2652055) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2652059);
                }
                else
                {
                    unsupported = PaneManagerContextEditor.SaveLine(2652063) != 0;
                }
                if (unsupported)
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(19830), IconConverterContextEditor.NavigateXmlFile(655309));
                }
                // The decode in the getter mirrors AttachOptions, with the same length offsets and
                // branch types.
                BatchBuildQueue[IconConverterContextEditor.NavigateXmlFile(655290)] = new SolutionList(value.FreeView);
                SortRegistry(PaneManagerContextEditor.SaveLine(2652067) != 0);
            }
        }

        public override ContextSettings CleanPackage
        {
            get
            {
                return managerHandle;
            }
            set
            {
                // The cast to object forces a reference comparison, bypassing any overloaded ==.
                // The match result, as 1 or 0, is compared with a SaveLine number to decide
                // whether the setter acts at all.
                if (((object)managerHandle == (object)value ? 1 : 0) == PaneManagerContextEditor.SaveLine(2652071))
                {
                    managerHandle = value;
                    if (managerHandle != null)
                    {
                        // A new AddinHelper carries the handle's ClearResource under
                        // parentSyncObject and replaces any earlier lastWindow entry.
                        AddinHelper resources = new AddinHelper();
                        resources[SelectionLoader.parentSyncObject] = managerHandle.ClearResource;
                        BatchBuildQueue[SelectionLoader.lastWindow] = resources;
                        reasonPosition = PaneManagerContextEditor.SaveLine(2652075) != 0;
                        // SearchControl can be null, in which case only the lastWindow entry and
                        // reasonPosition change.
                        NetworkScope scope = SearchControl;
                        if (scope != null)
                        {
                            scope.ToggleDatabase = managerHandle.QuoteComponent;
                            scope.EditConfig = managerHandle.ChangeDomain;
                            if (keywordsLength != null)
                            {
                                // The range stored under activePropStore is rebuilt only when both
                                // a scope and keywordsLength exist, replacing the array seeded by
                                // the constructor.
                                ResourceTree tree = OutlineSite.RebuildAddin(scope, keywordsLength);
                                BatchBuildQueue[SelectionLoader.activePropStore] = tree.NavigateXmlFile;
                            }
                        }
                    }
                    else
                    {
                        // A null handle clears the lastWindow entry rather than leaving the last
                        // one behind.
                        BatchBuildQueue[SelectionLoader.lastWindow] = null;
                    }
                }
            }
        }

        public double UpdateTemplate
        {
            get
            {
                // UnregisterWindow takes a default, so a missing entry reads as that AttachDrive
                // value.
                return lastQuery.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(14981), PaneManagerContextEditor.AttachDrive(2652079));
            }
            set
            {
                // Values under the AttachDrive bound are rejected. A NaN passes the check, because
                // any comparison with NaN is false.
                if (value < PaneManagerContextEditor.AttachDrive(2652087))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(665244), IconConverterContextEditor.NavigateXmlFile(665269));
                }
                // The double is wrapped in a Component before it goes into the nested WindowType.
                lastQuery[SelectionLoader.currentData] = new Component(value);
            }
        }

        public int RebuildAssembly
        {
            get
            {
                // Missing entries read as a SaveLine default through AttachConnection.
                return lastQuery.AttachConnection(IconConverterContextEditor.NavigateXmlFile(14654), PaneManagerContextEditor.SaveLine(2652095));
            }
            set
            {
                // Negative or small values under the SaveLine bound throw, and nothing is stored.
                if (value < PaneManagerContextEditor.SaveLine(2652099))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(665346), IconConverterContextEditor.NavigateXmlFile(665373));
                }
                // The int is widened to double for the Component wrapper.
                lastQuery[SelectionLoader.valuesSet] = new Component((double)value);
            }
        }

        public int DisposeBitmap
        {
            get
            {
                // Missing entries read as a SaveLine default through AttachConnection.
                return lastQuery.AttachConnection(IconConverterContextEditor.NavigateXmlFile(184426), PaneManagerContextEditor.SaveLine(2652103));
            }
            set
            {
                // Values under the SaveLine bound throw before storing.
                if (value < PaneManagerContextEditor.SaveLine(2652107))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(665446), IconConverterContextEditor.NavigateXmlFile(665473));
                }
                lastQuery[SelectionLoader.messageAvailable] = new Component((double)value);
            }
        }

        public ConditionLayout PrintNode
        {
            get
            {
                // Starts from a default layout, which is returned when the stored name is empty or
                // matches none of the four names.
                ConditionLayout layout = (ConditionLayout)PaneManagerContextEditor.SaveLine(2652111);
                string name = lastQuery.CleanPackage(IconConverterContextEditor.NavigateXmlFile(49154), "");
                if (name == IconConverterContextEditor.NavigateXmlFile(665546))
                {
                    layout = (ConditionLayout)PaneManagerContextEditor.SaveLine(2652115);
                }
                else if (name == IconConverterContextEditor.NavigateXmlFile(665555))
                {
                    layout = (ConditionLayout)PaneManagerContextEditor.SaveLine(2652119);
                }
                else if (name == IconConverterContextEditor.NavigateXmlFile(665570))
                {
                    layout = (ConditionLayout)PaneManagerContextEditor.SaveLine(2652123);
                }
                else if (name == IconConverterContextEditor.NavigateXmlFile(665583))
                {
                    layout = (ConditionLayout)PaneManagerContextEditor.SaveLine(2652127);
                }
                return layout;
            }
            set
            {
                // The same four names the getter recognises; this first one is written for any
                // value outside the three switch cases.
                string name = IconConverterContextEditor.NavigateXmlFile(665546);
                // The enum value, as an int less a SaveLine base, picks a name: 0, 1 and 2 give
                // three of the names, and any other difference keeps the first name.
                switch ((int)value - PaneManagerContextEditor.SaveLine(2652131))
                {
                    case 2:
                        name = IconConverterContextEditor.NavigateXmlFile(665583);
                        break;
                    case 0:
                        name = IconConverterContextEditor.NavigateXmlFile(665555);
                        break;
                    case 1:
                        name = IconConverterContextEditor.NavigateXmlFile(665570);
                        break;
                }
                lastQuery[SelectionLoader.addressCount] = new DriveLoader(name);
            }
        }

        public byte[] FreeDockingPane
        {
            get
            {
                // The getter needs SaveMenu to hold a DirectoryContext; for anything else the
                // as-cast gives null and the call throws.
                return (lastQuery.SaveMenu as DirectoryContext).DetachVector();
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(665594), IconConverterContextEditor.NavigateXmlFile(665619));
                }
                // The bytes go through StubService.DisposeMethod, and its result becomes
                // RemoveImage.
                MemoryStream stream = new MemoryStream(value);
                lastQuery.RemoveImage = StubService.DisposeMethod(stream);
                // Marks queryHandle with activeOutput, which DetachForm later turns into the
                // filter attribute.
                lastQuery[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
                // The stream is disposed as soon as DisposeMethod returns, so any reading of it
                // must happen inside that call.
                stream.Dispose();
            }
        }

        /// <summary>
        /// Empty body, so every SortRegistry call in this class has no effect.
        /// </summary>
        internal override void SortRegistry(bool changed)
        {
        }

        protected override bool CleanAssistant(XmlWriter writer)
        {
            // The start tag is opened here, and the return value comes from a SaveLine number.
            writer.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(654754));
            return PaneManagerContextEditor.SaveLine(2652135) != 0;
        }

        protected override void SelectMenu(XmlWriter writer)
        {
            // Base attributes come first, then this item's.
            base.SelectMenu(writer);
            // The attribute is skipped when AttachOptions is null. The getter runs twice and
            // decodes the list each time.
            if (AttachOptions != null)
            {
                writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655048), AttachOptions.ProcessMenu().IncreaseDrive());
            }
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655388), ViewResource);
            // Uses the invariant culture, which matches the parse in ResolveXmlFile.
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(665676), UpdateTemplate.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(665685), DisposeBitmap.ToString());
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(665694), RebuildAssembly.ToString());
            // Enum.ToString writes the member name, or the number if no member matches.
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655483), PrintNode.ToString());
        }

        protected override void DetachForm(XmlWriter writer, int level)
        {
            base.DetachForm(writer, level);
            // RemoveImage is read before any writing, and its length goes into an attribute ahead
            // of the content.
            byte[] data = lastQuery.RemoveImage.DetachVector();
            writer.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(1364));
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655474), IconConverterContextEditor.NavigateXmlFile(533546));
            // This encoding string is the one ResolveXmlFile parses in pairs of characters.
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655483), IconConverterContextEditor.NavigateXmlFile(655500));
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655507), data.Length.ToString());

            // The filter text stays empty when queryHandle holds neither a DriveLoader nor a
            // SolutionList.
            string filters = "";
            DriveLoader filterName = lastQuery[SelectionLoader.queryHandle] as DriveLoader;
            if (filterName != null)
            {
                // A single DriveLoader gives its AddMethod text, minus a leading cut whose length
                // comes from SaveLine.
                filters = filterName.AddMethod.Substring(PaneManagerContextEditor.SaveLine(2652139));
            }
            else
            {
                // For a list, only DriveLoader elements count; each adds its cut text followed by
                // a separator, so the result ends with a separator.
                SolutionList filterList = lastQuery[SelectionLoader.queryHandle] as SolutionList;
                if (filterList != null)
                {
                    for (int i = PaneManagerContextEditor.SaveLine(2652143); i < filterList.OpenQueue; i += PaneManagerContextEditor.SaveLine(2652151))
                    {
                        filterName = filterList[i] as DriveLoader;
                        if (filterName != null)
                        {
                            filters = string.Concat(filters, filterName.AddMethod.Substring(PaneManagerContextEditor.SaveLine(2652147)), IconConverterContextEditor.NavigateXmlFile(21356));
                        }
                    }
                }
            }
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655520), filters);

            // AssistantEditor.ToggleDatabase appends the encoded bytes to the builder, and that
            // text becomes the element content, written before the element is closed.
            StringBuilder hex = new StringBuilder();
            AssistantEditor.ToggleDatabase(data, PaneManagerContextEditor.SaveLine(2652155), data.Length, hex);
            writer.WriteString(hex.ToString());
            writer.WriteEndElement();
        }

        internal override void ResolveXmlFile(global::MivaFen.Core.Xml.XmlNode node, global::MivaFen.Core.Xml.XmlNameCache names)
        {
            // Base state loads first. Each attribute below is optional and assigned through its
            // property setter, so the setter checks can throw while loading.
            base.ResolveXmlFile(node, names);

            string colorText;
            // AttachOptions is set only if the attribute exists; otherwise it keeps its current
            // value.
            if (node.Attributes.TryGetValue(names.GetName(IconConverterContextEditor.NavigateXmlFile(655048)), out colorText))
            {
                AttachOptions = PackageSerializer.QuoteStore(colorText);
            }

            string resourceText;
            if (node.Attributes.TryGetValue(names.GetName(IconConverterContextEditor.NavigateXmlFile(655388)), out resourceText))
            {
                ViewResource = resourceText;
            }

            string templateText;
            if (node.Attributes.TryGetValue(names.GetName(IconConverterContextEditor.NavigateXmlFile(665676)), out templateText))
            {
                double template;
                // TryParse sets the result to 0 when parsing fails, so "abc" becomes 0. That 0
                // then goes to UpdateTemplate and is rejected if it is under the setter's bound.
                double.TryParse(templateText, (NumberStyles)PaneManagerContextEditor.SaveLine(2652159), CultureInfo.InvariantCulture, out template);
                UpdateTemplate = template;
            }

            string bitmapText;
            if (node.Attributes.TryGetValue(names.GetName(IconConverterContextEditor.NavigateXmlFile(665685)), out bitmapText))
            {
                int bitmap;
                // An unparseable value becomes 0 in the same way and then faces the DisposeBitmap
                // check.
                int.TryParse(bitmapText, (NumberStyles)PaneManagerContextEditor.SaveLine(2652163), CultureInfo.InvariantCulture, out bitmap);
                DisposeBitmap = bitmap;
            }

            string assemblyText;
            if (node.Attributes.TryGetValue(names.GetName(IconConverterContextEditor.NavigateXmlFile(665694)), out assemblyText))
            {
                int assembly;
                // An unparseable value becomes 0 and then faces the RebuildAssembly check.
                int.TryParse(assemblyText, (NumberStyles)PaneManagerContextEditor.SaveLine(2652167), CultureInfo.InvariantCulture, out assembly);
                RebuildAssembly = assembly;
            }

            string layoutText;
            // The TryGetValue result is ignored. A missing attribute leaves layoutText null, which
            // matches none of the names, so PrintNode keeps its value.
            node.Attributes.TryGetValue(names.GetName(IconConverterContextEditor.NavigateXmlFile(655483)), out layoutText);
            if (layoutText == IconConverterContextEditor.NavigateXmlFile(533546))
            {
                PrintNode = (ConditionLayout)PaneManagerContextEditor.SaveLine(2652171);
            }
            else if (layoutText == IconConverterContextEditor.NavigateXmlFile(665711))
            {
                PrintNode = (ConditionLayout)PaneManagerContextEditor.SaveLine(2652175);
            }
            else if (layoutText == IconConverterContextEditor.NavigateXmlFile(665720))
            {
                PrintNode = (ConditionLayout)PaneManagerContextEditor.SaveLine(2652179);
            }
            else if (layoutText == IconConverterContextEditor.NavigateXmlFile(665731))
            {
                PrintNode = (ConditionLayout)PaneManagerContextEditor.SaveLine(2652183);
            }

            string[] path = new string[PaneManagerContextEditor.SaveLine(2652187)];
            path[PaneManagerContextEditor.SaveLine(2652191)] = IconConverterContextEditor.NavigateXmlFile(1364);
            // Looks for the child element under the same name that DetachForm writes. Without that
            // child, RemoveImage and queryHandle stay untouched.
            global::MivaFen.Core.Xml.XmlNode streamNode = node.SelectSingleNode(path);
            if (streamNode != null)
            {
                string encoding;
                streamNode.Attributes.TryGetValue(names.GetName(IconConverterContextEditor.NavigateXmlFile(655483)), out encoding);
                string content = streamNode.Content;
                byte[] data = null;
                if (encoding == IconConverterContextEditor.NavigateXmlFile(655500))
                {
                    // Strip three kinds of characters before splitting the text into fixed-width
                    // pieces.
                    content = content.Replace(IconConverterContextEditor.NavigateXmlFile(31324), "");
                    content = content.Replace(IconConverterContextEditor.NavigateXmlFile(92707), "");
                    content = content.Replace(IconConverterContextEditor.NavigateXmlFile(1317), "");
                    // Integer division drops any leftover character; for example, with a divisor
                    // of 2, seven characters give three bytes.
                    data = new byte[content.Length / PaneManagerContextEditor.SaveLine(2652195)];
                    for (int i = PaneManagerContextEditor.SaveLine(2652199); i < data.Length; i += PaneManagerContextEditor.SaveLine(2652215))
                    {
                        // A piece that fails to parse leaves its byte as 0 rather than stopping
                        // the load.
                        byte.TryParse(
                            content.Substring(PaneManagerContextEditor.SaveLine(2652203) * i, PaneManagerContextEditor.SaveLine(2652207)),
                            (NumberStyles)PaneManagerContextEditor.SaveLine(2652211),
                            CultureInfo.InvariantCulture,
                            out data[i]);
                    }
                }
                else if (encoding == IconConverterContextEditor.NavigateXmlFile(655542))
                {
                    // The other known encoding decodes the whole content in one AssistantEditor
                    // call.
                    data = AssistantEditor.RebuildAddin(content);
                }

                // RemoveImage is replaced whenever the child element exists. An unknown encoding
                // leaves data null and the image empty.
                lastQuery.RemoveImage = new DirectoryContext();
                if (data != null)
                {
                    // The write position and start offset come from SaveLine before the bytes are
                    // copied in.
                    lastQuery.RemoveImage.Position = PaneManagerContextEditor.SaveLine(2652219);
                    lastQuery.RemoveImage.Write(data, PaneManagerContextEditor.SaveLine(2652223), data.Length);
                }

                string filterText;
                if (streamNode.Attributes.TryGetValue(names.GetName(IconConverterContextEditor.NavigateXmlFile(655520)), out filterText))
                {
                    // A new list replaces queryHandle, even when no name matches and it stays
                    // empty.
                    SolutionList filters = new SolutionList();
                    char[] separators = new char[PaneManagerContextEditor.SaveLine(2652227)];
                    separators[PaneManagerContextEditor.SaveLine(2652231)] = (char)PaneManagerContextEditor.SaveLine(2652235);
                    // The separator is a single character built from a SaveLine number.
                    string[] filterNames = filterText.Split(separators);
                    for (int i = PaneManagerContextEditor.SaveLine(2652239); i < filterNames.Length; i += PaneManagerContextEditor.SaveLine(2652243))
                    {
                        // Only names equal to one string add activeOutput; every other name is
                        // ignored.
                        if (filterNames[i] == IconConverterContextEditor.NavigateXmlFile(655553))
                        {
                            filters.ExtractOutline(SelectionLoader.activeOutput);
                        }
                    }
                    lastQuery[SelectionLoader.queryHandle] = filters;
                }
            }
        }
    }
}
