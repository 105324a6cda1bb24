/*
 * Reads a document stream into a ConfigResolver and writes documents back out in several layouts.
 * The constructors and ResolveImage create the resolver and run its load steps in a fixed order.
 * They then copy three of its objects into the fields that the rest of the class reads, while the
 * static probes parse a stream on a throwaway resolver and rewind it. Read-side members hand out
 * wrappers over numbered entries and swap stored object numbers for stream positions obtained from
 * SavePage. Each write path numbers objects through a DeviceStream, writes them, records their
 * positions in its EditSymbol array, then writes that array as a text or binary table and finishes
 * with CheckAddin's closing section.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace MivaFen.Inspector
{
    public partial class DialogProvider
    {
        /// <summary>
        /// Random source seeded by ClearResource at the end of each construction path;
        /// TestSelection draws from it for the first argument of its scratch DeviceStream.
        /// </summary>
        private Random AttachDrive;
        /// <summary>
        /// Signed value returned by ExtractStub when a ProjectTree is given; its sign records the
        /// resolver's AttachCommand flag. ExtractTemplate, OpenQueue and TestOutline compare it
        /// with a fixed value to decide how the offset table is written, and ExtractTemplate and
        /// OpenQueue pass it to CheckAddin.
        /// </summary>
        private long managerInitialized;
        /// <summary>
        /// Root CommandSite; each write path enumerates its GenerateBuilder keys to number and emit
        /// objects, and CheckAddin stores it under currentTimer in the closing object.
        /// </summary>
        private CommandSite __activeMessageField;
        /// <summary>
        /// Optional AspectStack taken from the resolver's CheckAddin; each writer numbers and
        /// writes it first when present and null-checks it every time.
        /// </summary>
        private AspectStack __lastPropStoreField;
        /// <summary>
        /// AspectStack pulled from a QueueDictionary by DetachRegistry while writing; LoadCommand
        /// and ExtractTemplate write it with a fresh OutlineProvider swapped in as the stream's
        /// scope.
        /// </summary>
        private AspectStack messageCollection;
        /// <summary>
        /// QueueDictionary from the resolver's SelectIcon, exposed read-only through
        /// ResolveNetwork.
        /// </summary>
        private QueueDictionary __messageCollectionField;
        /// <summary>
        /// Resolver that parsed the input; created by SaveDevice or ExtractStub, replaceable
        /// through ViewVector, and read by most members.
        /// </summary>
        private ConfigResolver activeMessage;
        /// <summary>
        /// Per-slot DeviceLoader table rebuilt at the end of LoadCommand when its last flag is set;
        /// LoadReference returns it in preference to the resolver's own table.
        /// </summary>
        private DeviceLoader[] activeManager;
        /// <summary>
        /// Raw bytes that CheckAddin copies between two fixed strings of the closing section when
        /// non-null; set through ChangeDomain.
        /// </summary>
        private byte[] lineAvailable;
        /// <summary>
        /// Raw bytes that FormatTeltanex writes straight after the version header when non-null;
        /// set through QuoteComponent.
        /// </summary>
        private byte[] lockMap;

        /// <summary>
        /// Delegates with a null string, so the resolver's TestOutline check runs without one.
        /// </summary>
        public DialogProvider(Stream activeMessage) : this(activeMessage, null)
        {
        }

        /// <summary>
        /// Loads through SaveDevice and then caches three of the resolver's objects. Unlike the
        /// ResolveImage path there is no empty-stream check and no exception wrapping, and the
        /// copies are taken whether or not SaveDevice's check passed.
        /// </summary>
        public DialogProvider(Stream activeMessage, string managerInitialized)
        {
            SaveDevice(activeMessage, managerInitialized);
            __activeMessageField = this.activeMessage.FormatTeltanex;
            __lastPropStoreField = this.activeMessage.CheckAddin;
            __messageCollectionField = this.activeMessage.SelectIcon;
            AttachDrive = ClearResource();
        }

        /// <summary>
        /// Builds a minimal in-memory structure without reading any stream: an AspectStack stored
        /// under the root's windowHandle key and a containerMap string. NavigateAssembly later
        /// reads that windowHandle entry back as the AspectStack tree to number, and FormatTeltanex
        /// cuts the containerMap string to form the header.
        /// </summary>
        internal DialogProvider()
        {
            var rootNode = new AspectStack();
            rootNode[SelectionLoader.categoryHandle] = SelectionLoader.windowHandle;
            rootNode[SelectionLoader.generatorPosition] = new Component(PaneManagerContextEditor.AttachDrive(1668929));
            __activeMessageField = new CommandSite();
            __activeMessageField[SelectionLoader.categoryHandle] = SelectionLoader.previousNames;
            __activeMessageField[SelectionLoader.containerMap] =
                new DriveLoader(IconConverterContextEditor.NavigateXmlFile(3147));
            __activeMessageField[SelectionLoader.windowHandle] = rootNode;
            AttachDrive = ClearResource();
        }

        /// <summary>
        /// Routes through ResolveImage, which rejects a null or empty stream, wraps unexpected
        /// exceptions and picks the full or selective load by whether lastPropStore is null.
        /// </summary>
        internal DialogProvider(Stream activeMessage, string managerInitialized, ProjectTree lastPropStore)
        {
            ResolveImage(activeMessage, managerInitialized, lastPropStore);
        }

        /// <summary>
        /// Classifies a stream on a throwaway resolver: TestOutline runs with no string, FindIcon
        /// retries from the saved position when the first result matches a fixed value, and
        /// PublishReference runs with an empty string if either succeeded. The result is picked by
        /// the runtime type of the parsed SelectIcon object, and for two of those types the out
        /// value is replaced by the object's EditBuilder.
        /// </summary>
        public static TeltanexFactory EditSymbol(Stream activeMessage, out int managerInitialized)
        {
            // Default result, also kept when SelectIcon is null or is an OutlineProvider.
            var selection = TeltanexFactory.lineAvailable;
            // The out value starts from a fixed value and changes only for a DeploymentManager or
            // ContextSet.
            managerInitialized = PaneManagerContextEditor.SaveLine(1667677);
            var lineAvailable = activeMessage.Position;
            var defaultDevice = new ConfigResolver(activeMessage);
            var found =
                defaultDevice.TestOutline(null,
                    PaneManagerContextEditor.SaveLine(1667681) != 0);
            if ((found ? 1 : 0) == PaneManagerContextEditor.SaveLine(1667685))
                found = defaultDevice.FindIcon(lineAvailable);
            if (found)
                defaultDevice.PublishReference(string.Empty,
                    PaneManagerContextEditor.SaveLine(1667689));
            // Rewinds to the starting position so the caller can read the stream again; this
            // happens before the type checks, whatever the probe found.
            activeMessage.Position = lineAvailable;
            if (defaultDevice.SelectIcon != null)
            {
                if (defaultDevice.SelectIcon is OutlineProvider)
                    selection = TeltanexFactory.lineAvailable;
                else if (defaultDevice.SelectIcon is DeploymentManager)
                {
                    selection = TeltanexFactory.managerInitialized;
                    managerInitialized =
                        ((DeploymentManager)defaultDevice.SelectIcon).EditBuilder;
                }
                else if (defaultDevice.SelectIcon is ContextSet)
                {
                    selection = TeltanexFactory.activeMessage;
                    managerInitialized =
                        ((ContextSet)defaultDevice.SelectIcon).EditBuilder;
                }
                else
                    selection = TeltanexFactory.lastPropStore;
            }

            return selection;
        }

        /// <summary>
        /// Runs the EditSymbol probe and compares its result, cast to uint, with a fixed value, so
        /// a negative enum value counts as very large. The value assigned to type is overwritten by
        /// the out argument and then ignored.
        /// </summary>
        public static bool AttachNetwork(Stream activeMessage)
        {
            var type = PaneManagerContextEditor.SaveLine(1667709);
            return (uint)(int)EditSymbol(activeMessage, out type) > (uint)PaneManagerContextEditor.SaveLine(1667713);
        }

        /// <summary>
        /// Thin wrapper over CopyLine; it and JoinEmulator differ only in the fixed value handed on
        /// to PublishReference.
        /// </summary>
        public static bool ReduceDialog(Stream activeMessage, string managerInitialized)
        {
            return CopyLine(activeMessage, managerInitialized,
                PaneManagerContextEditor.SaveLine(1667717));
        }

        public static bool JoinEmulator(Stream activeMessage, string managerInitialized)
        {
            return CopyLine(activeMessage, managerInitialized,
                PaneManagerContextEditor.SaveLine(1667721));
        }

        /// <summary>
        /// Shared probe: parses on a throwaway resolver, checks the caller's string with
        /// TestOutline, and falls back to FindIcon from the saved position. It returns
        /// PublishReference's answer only when one of them succeeded, otherwise the fixed initial
        /// value, and restores the stream position in both cases.
        /// </summary>
        private static bool CopyLine(Stream activeMessage, string managerInitialized,
            int lastPropStore)
        {
            var assemble = PaneManagerContextEditor.SaveLine(1667725) != 0;
            var lineAvailable = activeMessage.Position;
            var defaultDevice = new ConfigResolver(activeMessage);
            var found =
                defaultDevice.TestOutline(managerInitialized,
                    PaneManagerContextEditor.SaveLine(1667729) != 0);
            if ((found ? 1 : 0) == PaneManagerContextEditor.SaveLine(1667733))
                found = defaultDevice.FindIcon(lineAvailable);
            if (found)
                assemble = defaultDevice.PublishReference(managerInitialized,
                    lastPropStore);
            activeMessage.Position = lineAvailable;
            return assemble;
        }

        /// <summary>
        /// Counts the entries in the resolver's NavigateAssembly table.
        /// </summary>
        public int ReplaceTextFile()
        {
            return activeMessage.NavigateAssembly.Length;
        }

        /// <summary>
        /// Returns null when the resolver had no CheckAddin object; otherwise wraps it in a new
        /// OptionsService on each call.
        /// </summary>
        public OptionsService DetachStore()
        {
            OptionsService textFileHelper = null;
            if (__lastPropStoreField != null)
                textFileHelper = new OptionsService(__lastPropStoreField);
            return textFileHelper;
        }

        /// <summary>
        /// Reads the root's valuesHandle entry either as an inline WindowType or as a NodeTable
        /// number resolved through HidePartition, then decodes the bytes of its DirectoryContext as
        /// UTF-8. Returns null when the entry is missing or resolves to something other than a
        /// WindowType.
        /// </summary>
        public string PublishReference()
        {
            string output = null;
            WindowType currentLevel = activeMessage.FormatTeltanex[SelectionLoader.valuesHandle] as WindowType;
            if (currentLevel == null)
            {
                NodeTable config = activeMessage.FormatTeltanex[SelectionLoader.valuesHandle] as NodeTable;
                if (config != null)
                    currentLevel =
                        HidePartition((uint)config.SaveComponent,
                            PaneManagerContextEditor.SaveLine(1667745) != 0) as
                            WindowType;
            }

            if (currentLevel != null)
            {
                var currentContentVector = (currentLevel.SaveMenu as DirectoryContext).DetachVector();
                output = Encoding.UTF8.GetString(currentContentVector,
                    PaneManagerContextEditor.SaveLine(1667749), currentContentVector.Length);
            }

            return output;
        }

        /// <summary>
        /// Convenience overload with no NetworkScope, so the box under urlCollection is left as
        /// stored.
        /// </summary>
        public OutlineTable ProcessMenu(int activeMessage, bool managerInitialized = false,
            bool lastPropStore = false)
        {
            return ProcessMenu(activeMessage, null, managerInitialized, lastPropStore);
        }

        /// <summary>
        /// Builds an OutlineTable for one entry of the resolver's dictionary. It can rewrite the
        /// entry's box from a NetworkScope and fold selected AddinHelper items from timerPosition
        /// into drawn content under pathPosition. Changes go into the dictionary that ClearResource
        /// returns: urlCollection may be replaced, pathPosition may receive a fresh list, and
        /// timerPosition is always cleared.
        /// </summary>
        public OutlineTable ProcessMenu(int activeMessage,
            NetworkScope managerInitialized,
            bool lastPropStore = false, bool messageCollection = false)
        {
            var outputFactory = this.activeMessage.ClearResource(activeMessage);
            SolutionList linkedList;
            if (managerInitialized != null)
            {
                // urlCollection is preferred; timer is the fallback when urlCollection is not a
                // SolutionList.
                linkedList = outputFactory[SelectionLoader.urlCollection] as SolutionList;
                if (linkedList == null)
                    linkedList = outputFactory[SelectionLoader.timer] as SolutionList;
                // Four values are read from the list at fixed indices and passed unchanged to both
                // mapping calls, together with the cancelPosition number read next.
                var xOffset = linkedList.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1667753));
                var yOffset = linkedList.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1667757));
                var width = linkedList.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1667761));
                var height = linkedList.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1667765));
                var backendManager = outputFactory.AttachConnection(SelectionLoader.cancelPosition,
                    PaneManagerContextEditor.SaveLine(1667769));
                // Two points are mapped with the same values: the scope's origin
                // (ReplaceComponent, AttachDrive) and that origin shifted by ToggleDatabase and
                // EditConfig. For example, origin (10, 20) with extents (100, 50) maps the points
                // (10, 20) and (110, 70). Their coordinates form a ResourceTree whose
                // NavigateXmlFile value overwrites urlCollection.
                var initialClip = OutlineSite.NavigateXmlFile(
                    new ActionList(managerInitialized.ReplaceComponent,
                        managerInitialized.AttachDrive), xOffset, yOffset, width, height,
                    backendManager);
                var transformedClip = OutlineSite.NavigateXmlFile(
                    new ActionList(
                        managerInitialized.ReplaceComponent +
                        managerInitialized.ToggleDatabase,
                        managerInitialized.AttachDrive + managerInitialized.EditConfig), xOffset,
                    yOffset, width, height, backendManager);
                var toClipRectangle = new ResourceTree(initialClip.SaveLine,
                    initialClip.RebuildAddin, transformedClip.SaveLine,
                    transformedClip.RebuildAddin);
                outputFactory[SelectionLoader.urlCollection] = toClipRectangle.NavigateXmlFile;
            }

            if (lastPropStore || messageCollection)
            {
                WindowType textLines = null;
                // pathPosition is turned into a list owned by this call: a single stored value is
                // wrapped in a new SolutionList, and an existing list is copied into a new one
                // that replaces it, so inserting header and footer does not touch the list object
                // stored before.
                linkedList = outputFactory[SelectionLoader.pathPosition] as SolutionList;
                if (linkedList == null)
                {
                    linkedList = new SolutionList();
                    if (outputFactory[SelectionLoader.pathPosition] != null)
                        linkedList.ExtractOutline(outputFactory[SelectionLoader.pathPosition]);
                }
                else
                {
                    var inject = new SolutionList();
                    inject.ExitImage(linkedList);
                    outputFactory[SelectionLoader.pathPosition] = inject;
                    linkedList = inject;
                }

                // textLines is still null here, so a fresh WindowType with an empty
                // DirectoryContext always collects the drawn output.
                if (textLines == null)
                {
                    textLines = new WindowType();
                    textLines[ViewTree.activeMessage] = ViewTree.activeManager;
                    textLines.RemoveImage = new DirectoryContext();
                }

                // linesAdded is reassigned whenever an item is drawn and later decides whether
                // header, footer and collected lines are added.
                var linesAdded = PaneManagerContextEditor.SaveLine(1667773) != 0;
                var count = PaneManagerContextEditor.SaveLine(1667777);
                // When timerPosition holds no SolutionList, a fixed value decides whether the
                // passes run; otherwise they run when the list is longer than a fixed count.
                var aspectQueue = outputFactory[SelectionLoader.timerPosition] as SolutionList;
                if ((aspectQueue == null
                        ? PaneManagerContextEditor.SaveLine(1667785)
                        : aspectQueue.OpenQueue > PaneManagerContextEditor.SaveLine(1667781) ? 1 : 0) != 0)
                {
                    // First pass selects items by comparing their messageID name with a fixed
                    // string and by bit tests on their uriCache number. A selected item gets an
                    // addressDisposed back-link to the entry dictionary, is rendered by
                    // PluginList.AttachNetwork into textLines' buffer, and is passed to
                    // QuoteWindow. The index is not advanced after a match, so progress depends on
                    // QuoteWindow removing the item from aspectQueue.
                    if (lastPropStore)
                    {
                        while (count < aspectQueue.OpenQueue)
                        {
                            if (aspectQueue[count] is AddinHelper subtable)
                            {
                                var subtableConnection = subtable.AttachConnection(SelectionLoader.uriCache,
                                    PaneManagerContextEditor.SaveLine(1667789));
                                var name = subtable.CleanPackage(SelectionLoader.messageID, 
                                    string.Empty);
                                if ((!(name != IconConverterContextEditor.NavigateXmlFile(14634) &&
                                       (subtableConnection & PaneManagerContextEditor.SaveLine(1667793)) !=
                                       PaneManagerContextEditor.SaveLine(1667797))
                                        ? PaneManagerContextEditor.SaveLine(1667813)
                                        : ((subtableConnection & PaneManagerContextEditor.SaveLine(1667801)) ==
                                           PaneManagerContextEditor.SaveLine(1667805) ? 1 : 0) ==
                                          PaneManagerContextEditor.SaveLine(1667809) ? 1 : 0) != 0)
                                {
                                    subtable[SelectionLoader.addressDisposed] = outputFactory;
                                    PluginList.AttachNetwork(null, subtable,
                                        textLines.RemoveImage, PaneManagerContextEditor.SaveLine(1667817) != 0,
                                        PaneManagerContextEditor.SaveLine(1667821) != 0);
                                    linesAdded = PaneManagerContextEditor.SaveLine(1667825) != 0;
                                    aspectQueue.QuoteWindow(subtable);
                                }
                                else
                                    count += PaneManagerContextEditor.SaveLine(1667829);
                            }
                            else
                                count += PaneManagerContextEditor.SaveLine(1667833);
                        }
                    }

                    // Second pass restarts the index and repeats the same steps with the name
                    // comparison reversed, so items are drawn in two groups, in that order.
                    if (messageCollection)
                    {
                        count = PaneManagerContextEditor.SaveLine(1667837);
                        while (count < aspectQueue.OpenQueue)
                        {
                            if (aspectQueue[count] is AddinHelper subtable)
                            {
                                var subtableConnection = subtable.AttachConnection(SelectionLoader.uriCache,
                                    PaneManagerContextEditor.SaveLine(1667841));
                                var name = subtable.CleanPackage(SelectionLoader.messageID, 
                                    string.Empty);
                                if ((!(name == IconConverterContextEditor.NavigateXmlFile(14634) &&
                                       (subtableConnection & PaneManagerContextEditor.SaveLine(1667845)) !=
                                       PaneManagerContextEditor.SaveLine(1667849))
                                        ? PaneManagerContextEditor.SaveLine(1667865)
                                        : ((subtableConnection & PaneManagerContextEditor.SaveLine(1667853)) ==
                                           PaneManagerContextEditor.SaveLine(1667857) ? 1 : 0) ==
                                          PaneManagerContextEditor.SaveLine(1667861) ? 1 : 0) != 0)
                                {
                                    subtable[SelectionLoader.addressDisposed] = outputFactory;
                                    PluginList.AttachNetwork(null, subtable,
                                        textLines.RemoveImage, PaneManagerContextEditor.SaveLine(1667869) != 0,
                                        PaneManagerContextEditor.SaveLine(1667873) != 0);
                                    linesAdded = PaneManagerContextEditor.SaveLine(1667877) != 0;
                                    aspectQueue.QuoteWindow(subtable);
                                }
                                else
                                    count += PaneManagerContextEditor.SaveLine(1667881);
                            }
                            else
                                count += PaneManagerContextEditor.SaveLine(1667885);
                        }
                    }
                }

                // When anything was drawn, a header buffer with one fixed string is inserted at a
                // fixed index and a footer buffer with another is appended, followed by textLines,
                // so the drawn lines sit after the footer in the list.
                if (linesAdded)
                {
                    var header = new WindowType();
                    header.RemoveImage = new DirectoryContext();
                    BookmarkLoader.NavigateXmlFile(header.RemoveImage, IconConverterContextEditor.NavigateXmlFile(496480));
                    linkedList.AddAspect(PaneManagerContextEditor.SaveLine(1667889), header);
                    var footer = new WindowType();
                    footer.RemoveImage = new DirectoryContext();
                    BookmarkLoader.NavigateXmlFile(footer.RemoveImage, IconConverterContextEditor.NavigateXmlFile(496487));
                    linkedList.ExtractOutline(footer);
                    linkedList.ExtractOutline(textLines);
                }

                // The list is written back only when it holds more than a fixed count; otherwise
                // pathPosition keeps whatever was stored before.
                if (linkedList.OpenQueue > PaneManagerContextEditor.SaveLine(1667893))
                    outputFactory[SelectionLoader.pathPosition] = linkedList;
            }

            // timerPosition is cleared whether or not anything was drawn, so the OutlineTable
            // never receives that list.
            outputFactory[SelectionLoader.timerPosition] = null;
            var computeProcess = new OutlineTable(outputFactory);
            // When the entry carries an AddinHelper under a fixed key, an ActionSite tied to it
            // and to the resolver is attached.
            if (outputFactory[IconConverterContextEditor.NavigateXmlFile(496496)] is AddinHelper subtableAsOutlineTable)
                computeProcess.ChangeMemory = new ActionSite(subtableAsOutlineTable, this.activeMessage);
            return computeProcess;
        }

        /// <summary>
        /// Builds one OutlineTable per index visited, moving from the first argument toward the
        /// second with a fixed step and end test. No NetworkScope is passed, so boxes are not
        /// rewritten on this path.
        /// </summary>
        public OutlineTable[] ProcessMenu(int activeMessage, int managerInitialized,
            bool lastPropStore = false, bool messageCollection = false)
        {
            var productQueue = new List<OutlineTable>();
            for (var index = activeMessage;
                 (index > managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(1667901);
                 index += PaneManagerContextEditor.SaveLine(1667897))
            {
                var guideIndex = ProcessMenu(index, lastPropStore, messageCollection);
                productQueue.Add(guideIndex);
            }

            return productQueue.ToArray();
        }

        /// <summary>
        /// Collects child names: the entry's previousKeywords dictionary is read, its childTimer
        /// dictionary is scanned in PublishProcess order, and each AddinHelper child whose
        /// categoryHandle equals a fixed string adds its variableList name, an empty string when
        /// absent. It throws for an index outside the ExtractTemplate count and returns null
        /// instead of a short array.
        /// </summary>
        public string[] SelectMenuItem(int activeMessage)
        {
            if (activeMessage < PaneManagerContextEditor.SaveLine(1667905) || activeMessage >= this.activeMessage.ExtractTemplate)
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(19528));
            var outputFactoryVector = this.activeMessage.ViewVector(new[] { activeMessage }, PaneManagerContextEditor.SaveLine(1667925) != 0, PaneManagerContextEditor.SaveLine(1667929) != 0);
            var previousLine = new List<string>();
            if (outputFactoryVector[PaneManagerContextEditor.SaveLine(1667933)][
                    SelectionLoader.previousKeywords] is AddinHelper previousSubtable)
            {
                var nextSubtable = previousSubtable[SelectionLoader.childTimer] as AddinHelper;
                if (nextSubtable != null)
                {
                    var nextNodes = nextSubtable.PublishProcess;
                    foreach (var key in nextNodes)
                        if (nextSubtable[key] is AddinHelper nextNode)
                        {
                            var nextNodeType = nextNode.CleanPackage(SelectionLoader.categoryHandle, string.Empty);
                            if (nextNodeType == IconConverterContextEditor.NavigateXmlFile(14339))
                            {
                                var name = nextNode.CleanPackage(SelectionLoader.variableList, string.Empty);
                                previousLine.Add(name);
                            }
                        }
                }
            }

            if (previousLine.Count > PaneManagerContextEditor.SaveLine(1667945))
                return previousLine.ToArray();

            return null;
        }

        /// <summary>
        /// Renders the entry's pathPosition content through a MenuItemFactory and returns a new
        /// AddinHelper that holds the rendered result in place of the original content and copies
        /// timer, urlCollection and cancelPosition. The source dictionary is left unchanged.
        /// Returns null when there is no content or when the factory's output is not longer than a
        /// fixed length.
        /// </summary>
        public StoreStack DisableAssistant(int activeMessage,
            string managerInitialized)
        {
            StoreStack textFileStack = null;
            var content = this.activeMessage.ClearResource(activeMessage);
            var info = content[SelectionLoader.pathPosition] as SolutionList;
            if (info == null)
            {
                // A single WindowType is wrapped in a new list; any other value leaves info null,
                // and the method then returns null.
                var tempInfo = content[SelectionLoader.pathPosition] as WindowType;
                if (tempInfo != null)
                {
                    info = new SolutionList();
                    info.ExtractOutline(tempInfo);
                }
            }

            if (info != null)
            {
                var helper = new MenuItemFactory(null, null);
                helper.ChangeMemory = managerInitialized;
                helper.SaveMenu = content;
                // Only WindowType members are fed to the factory; other members are skipped.
                for (var index = PaneManagerContextEditor.SaveLine(1667949); index < info.OpenQueue;
                     index += PaneManagerContextEditor.SaveLine(1667961))
                    if (info[index] is WindowType metadata)
                        helper.AllocateBookmark(metadata.SaveMenu,
                            PaneManagerContextEditor.SaveLine(1667953) != 0,
                            PaneManagerContextEditor.SaveLine(1667957) != 0);
                helper.UncheckDirectory();
                if (helper.RegisterMenuItem.Length > PaneManagerContextEditor.SaveLine(1667965))
                {
                    helper.RegisterMenuItem.Position = PaneManagerContextEditor.SaveLine(1667969);
                    var selection = new WindowType();
                    selection.RemoveImage = StubService.DisposeMethod(helper.RegisterMenuItem);
                    selection[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
                    var outputFactory = new AddinHelper();
                    outputFactory[SelectionLoader.pathPosition] = selection;
                    outputFactory[SelectionLoader.previousKeywords] = helper.AttachStream;
                    outputFactory[SelectionLoader.timer] = content[SelectionLoader.timer];
                    outputFactory[SelectionLoader.urlCollection] =
                        content[SelectionLoader.urlCollection];
                    outputFactory[SelectionLoader.cancelPosition] = content[SelectionLoader.cancelPosition];
                    textFileStack = new StoreStack(outputFactory);
                }
            }

            return textFileStack;
        }

        /// <summary>
        /// Validates the index, then calls the array overload with a one-element array and returns
        /// the element at a fixed index of the result.
        /// </summary>
        public PaneInvoker AddAssembly(int activeMessage)
        {
            if (activeMessage < PaneManagerContextEditor.SaveLine(1667973) || activeMessage >= this.activeMessage.ExtractTemplate)
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(19528));

            return AddAssembly(new[] { activeMessage }, PaneManagerContextEditor.SaveLine(1667993) != 0)[PaneManagerContextEditor.SaveLine(1667997)];
        }

        /// <summary>
        /// Accepts the two bounds in either order: each is validated, they are swapped so the
        /// smaller comes first, and consecutive indices are generated. With bounds 7 and 4 the
        /// values become 4 and 7 and slot i holds 4 + i, the array length being their difference
        /// plus a fixed value.
        /// </summary>
        public PaneInvoker[] CopyMethod(int activeMessage, int managerInitialized)
        {
            if (activeMessage < PaneManagerContextEditor.SaveLine(1668001) || activeMessage >= this.activeMessage.ExtractTemplate)
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(496527));
            if (managerInitialized < PaneManagerContextEditor.SaveLine(1668013) || managerInitialized >= this.activeMessage.ExtractTemplate)
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(496544));
            if (activeMessage > managerInitialized)
            {
                var temp = activeMessage;
                activeMessage = managerInitialized;
                managerInitialized = temp;
            }

            var indices = new int[managerInitialized - activeMessage + PaneManagerContextEditor.SaveLine(1668025)];
            for (var index = PaneManagerContextEditor.SaveLine(1668029); index < indices.Length;
                 index += PaneManagerContextEditor.SaveLine(1668033))
                indices[index] = activeMessage + index;
            return AddAssembly(indices, PaneManagerContextEditor.SaveLine(1668037) != 0);
        }

        /// <summary>
        /// Wraps the entry from ViewVector in a BookmarkSet and, when the entry carries an
        /// AddinHelper under the same fixed key ProcessMenu checks, attaches an ActionSite bound to
        /// the resolver.
        /// </summary>
        public BookmarkSet DisposeGroup(int activeMessage)
        {
            if (activeMessage < PaneManagerContextEditor.SaveLine(1668041) || activeMessage >= this.activeMessage.ExtractTemplate)
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(19528));
            var outputFactoryVector = this.activeMessage.ViewVector(new[] { activeMessage }, 
                PaneManagerContextEditor.SaveLine(1668061) != 0, 
                PaneManagerContextEditor.SaveLine(1668065) != 0);
            var index = new BookmarkSet(outputFactoryVector[PaneManagerContextEditor.SaveLine(1668069)]);
            if (outputFactoryVector[PaneManagerContextEditor.SaveLine(1668073)][
                    IconConverterContextEditor.NavigateXmlFile(496496)] is AddinHelper guide)
                index.CopyLine = new ActionSite(guide, this.activeMessage);
            return index;
        }

        /// <summary>
        /// Builds one PaneInvoker per requested index from a single batch ViewVector call. A
        /// missing urlCollection is filled from timer and a missing cancelPosition from a fixed
        /// Component, directly in the returned dictionaries. Each invoker is then set up in order:
        /// ListControl, SaveAspect, SaveEmulator, OrderComponent and finally AddStub.
        /// </summary>
        public PaneInvoker[] AddAssembly(int[] activeMessage, bool managerInitialized)
        {
            var outputFactoryVector =
                this.activeMessage.ViewVector(activeMessage, PaneManagerContextEditor.SaveLine(1668077) != 0,
                    managerInitialized);

            AddinHelper output = null;
            // Results keep the order of the requested indices.
            var output1 = new PaneInvoker[activeMessage.Length];
            for (var index = PaneManagerContextEditor.SaveLine(1668081); index < output1.Length;
                 index += PaneManagerContextEditor.SaveLine(1668105))
            {
                output = outputFactoryVector[index];
                if (output[SelectionLoader.urlCollection] == null)
                    output[SelectionLoader.urlCollection] = output[SelectionLoader.timer];
                if (output[SelectionLoader.cancelPosition] == null)
                    output[SelectionLoader.cancelPosition] = new Component(PaneManagerContextEditor.AttachDrive(1668085));
                var subtable = new PaneInvoker(output as AspectStack, PaneManagerContextEditor.SaveLine(1668093),
                    PaneManagerContextEditor.SaveLine(1668097) != 0,
                    PaneManagerContextEditor.SaveLine(1668101) != 0);
                subtable.ListControl(this.activeMessage);
                SaveAspect(subtable);
                subtable.SaveEmulator(this.activeMessage.IncreaseDockingPane);
                OrderComponent(subtable);
                subtable.AddStub(this.activeMessage.LoadCommand);
                output1[index] = subtable;
            }

            return output1;
        }

        /// <summary>
        /// For each CloseSolution item whose ChangeDevice value matches a fixed value, finds a
        /// TreeNodeDesigner in the PathLoader's SortForm or inside a dictionary in RegisterToolbar.
        /// Its object number comes from a NodeTable's SaveComponent or an AspectStack's DetachForm.
        /// When SavePage maps that number to an accepted position, the slot gets the position and
        /// SortForm is replaced by a MethodConverter over the same EditConfig, even in the
        /// dictionary case.
        /// </summary>
        private void SaveAspect(PaneInvoker activeMessage)
        {
            for (var index1 = PaneManagerContextEditor.SaveLine(1668109);
                 index1 < activeMessage.CloseSolution.Count;
                 index1 += PaneManagerContextEditor.SaveLine(1668149))
                if ((int) activeMessage.CloseSolution[index1].ChangeDevice ==
                    PaneManagerContextEditor.SaveLine(1668113))
                {
                    var navigationInfo = activeMessage.CloseSolution[index1] as PathLoader;
                    var config = navigationInfo.SortForm as TreeNodeDesigner;
                    if (config == null)
                    {
                        var dictionary = navigationInfo.RegisterToolbar as OutlineDictionary;
                        if (dictionary != null)
                            config = dictionary.HidePartition as TreeNodeDesigner;
                    }

                    if (config != null)
                    {
                        long line = PaneManagerContextEditor.SaveLine(1668117);
                        if (config.EditConfig[PaneManagerContextEditor.SaveLine(1668121)] is NodeTable configType)
                            line = configType.SaveComponent;
                        else
                        {
                            if (config.EditConfig[PaneManagerContextEditor.SaveLine(1668125)] is AspectStack stack)
                                line = stack.DetachForm;
                        }

                        if ((line == PaneManagerContextEditor.SaveLine(1668129) ? 1 : 0) ==
                            PaneManagerContextEditor.SaveLine(1668133))
                        {
                            var position = this.activeMessage.SavePage(line);
                            if ((position < PaneManagerContextEditor.SaveLine(1668137) ? 1 : 0) ==
                                PaneManagerContextEditor.SaveLine(1668141))
                            {
                                config.EditConfig[PaneManagerContextEditor.SaveLine(1668145)] =
                                    new Component(position);
                                var addressComponent = new MethodConverter(config.EditConfig);
                                navigationInfo.SortForm = addressComponent;
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Visits every pair in every UnregisterTreeNode group and hands all eight slots to
        /// ExitToolbar; slots that are not an OutlineDictionary become null and are skipped there.
        /// </summary>
        private void OrderComponent(PaneInvoker activeMessage)
        {
            for (var index1 = PaneManagerContextEditor.SaveLine(1668153);
                 index1 < activeMessage.UnregisterTreeNode.Count;
                 index1 += PaneManagerContextEditor.SaveLine(1668165))
            for (var index2 = PaneManagerContextEditor.SaveLine(1668157);
                 index2 < activeMessage.UnregisterTreeNode[index1].QuoteComponent.Count;
                 index2 += PaneManagerContextEditor.SaveLine(1668161))
            {
                var pair = activeMessage.UnregisterTreeNode[index1].QuoteComponent[index2];
                ExitToolbar(pair.CopyResource as OutlineDictionary);
                ExitToolbar(pair.InsertReference as OutlineDictionary);
                ExitToolbar(pair.SaveResource as OutlineDictionary);
                ExitToolbar(pair.SaveToolbox as OutlineDictionary);
                ExitToolbar(pair.SaveActivity as OutlineDictionary);
                ExitToolbar(pair.DisablePlugin as OutlineDictionary);
                ExitToolbar(pair.LoadDrive as OutlineDictionary);
                ExitToolbar(pair.BuildProcess as OutlineDictionary);
            }
        }

        /// <summary>
        /// Same number-to-position swap as SaveAspect, but the MethodConverter replaces the
        /// dictionary's own HidePartition. A number that fails the check, or a position SavePage
        /// does not accept, leaves the dictionary unchanged.
        /// </summary>
        private void ExitToolbar(OutlineDictionary activeMessage)
        {
            if (activeMessage != null)
            {
                if (activeMessage.HidePartition is TreeNodeDesigner config)
                {
                    long offset = PaneManagerContextEditor.SaveLine(1668169);
                    if (config.EditConfig[PaneManagerContextEditor.SaveLine(1668173)] is NodeTable tagType)
                        offset = tagType.SaveComponent;
                    else if (config.EditConfig[PaneManagerContextEditor.SaveLine(1668177)] is AspectStack stack)
                        offset = stack.DetachForm;

                    if ((offset == PaneManagerContextEditor.SaveLine(1668181) ? 1 : 0) ==
                        PaneManagerContextEditor.SaveLine(1668185))
                    {
                        var position = this.activeMessage.SavePage(offset);
                        if ((position < PaneManagerContextEditor.SaveLine(1668189) ? 1 : 0) ==
                            PaneManagerContextEditor.SaveLine(1668193))
                        {
                            config.EditConfig[PaneManagerContextEditor.SaveLine(1668197)] =
                                new Component(position);
                            var content = new MethodConverter(config.EditConfig);
                            activeMessage.HidePartition = content;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls the resolver's BuildBitmap first, then wraps the cached root CommandSite.
        /// </summary>
        public ProjectOptions EditBuilder()
        {
            activeMessage.BuildBitmap();
            var output = new ProjectOptions(__activeMessageField);
            return output;
        }

        /// <summary>
        /// Passes a fixed flag to the one-argument overload.
        /// </summary>
        public NodeResolver FreeView()
        {
            return FreeView(PaneManagerContextEditor.SaveLine(1668201) != 0);
        }

        /// <summary>
        /// After the resolver's DetachRegistry, walks the NodeResolver entries and swaps each
        /// TreeNodeDesigner whose slot holds a NodeTable number for a MethodConverter holding the
        /// SavePage position. Unlike SaveAspect, an AspectStack in that slot is not considered.
        /// </summary>
        public NodeResolver FreeView(bool activeMessage)
        {
            this.activeMessage.DetachRegistry();
            var numerator = new NodeResolver(__activeMessageField, activeMessage);
            for (var index = PaneManagerContextEditor.SaveLine(1668205); index < numerator.Count;
                 index += PaneManagerContextEditor.SaveLine(1668225))
                if (numerator[index].AttachNetwork is TreeNodeDesigner config)
                    if (config.EditConfig[PaneManagerContextEditor.SaveLine(1668209)] is NodeTable tag)
                    {
                        var content = this.activeMessage.SavePage(tag.SaveComponent);
                        if ((content < PaneManagerContextEditor.SaveLine(1668213) ? 1 : 0) ==
                            PaneManagerContextEditor.SaveLine(1668217))
                        {
                            config.EditConfig[PaneManagerContextEditor.SaveLine(1668221)] =
                                new Component(content);
                            var output1 = new MethodConverter(config.EditConfig);
                            numerator[index].AttachNetwork = output1;
                            config = null;
                        }
                    }

            return numerator;
        }

        /// <summary>
        /// Calls the resolver's CloneMenuItem with a fixed flag, then wraps the root.
        /// </summary>
        public ServerDesigner RemoveGroup()
        {
            this.activeMessage.CloneMenuItem(PaneManagerContextEditor.SaveLine(1668229) != 0);
            var output = new ServerDesigner(__activeMessageField);
            return output;
        }

        /// <summary>
        /// Starts at the parentLine child of the resolver's DetachVector result and fills the
        /// ContextConverter's FreeActivator through SelectProcess. When DetachVector gives null,
        /// the token is returned without any nodes. ReplaceComponent is cleared on the token before
        /// it is returned.
        /// </summary>
        public CommandToken ShowConnection()
        {
            var settingCategory = new ContextConverter();
            var system = this.activeMessage.DetachVector();
            if (system != null)
            {
                var device = system[SelectionLoader.parentLine] as AddinHelper;
                SelectProcess(device, settingCategory.FreeActivator);
            }

            var output = settingCategory.FreeActivator;
            output.ReplaceComponent = null;
            settingCategory = null;
            return output;
        }

        /// <summary>
        /// Walks a linked tree: nodeID links siblings and is followed by the loop, while parentLine
        /// links the first child and is followed by recursion into the new PathSettings'
        /// DisposeMethod collection. Each node becomes a PathSettings added to the token, and its
        /// number is converted to a position either in ReduceDialog directly or in the
        /// HidePartition of a dictionary held in AttachNetwork. Recursion depth grows with nesting,
        /// while sibling chains stay iterative.
        /// </summary>
        private void SelectProcess(AddinHelper activeMessage, CommandToken managerInitialized)
        {
            AddinHelper output;
            while (activeMessage != null)
            {
                // The next sibling is read before the current node is processed.
                output = activeMessage[SelectionLoader.nodeID] as AddinHelper;
                var solution = new PathSettings(activeMessage);
                managerInitialized.Add(solution);
                if (solution.ReduceDialog is TreeNodeDesigner networkProcess)
                {
                    if (networkProcess.EditConfig[PaneManagerContextEditor.SaveLine(1668233)] is NodeTable networkConfig)
                    {
                        var networkOffset = this.activeMessage.SavePage(networkConfig.SaveComponent);
                        if ((networkOffset < PaneManagerContextEditor.SaveLine(1668237) ? 1 : 0) ==
                            PaneManagerContextEditor.SaveLine(1668241))
                        {
                            networkProcess.EditConfig[PaneManagerContextEditor.SaveLine(1668245)] =
                                new Component(networkOffset);
                            var addressComponent = new MethodConverter(networkProcess.EditConfig);
                            solution.ReduceDialog = addressComponent;
                        }
                    }
                }
                else
                {
                    if (solution.AttachNetwork is OutlineDictionary targetDictionary)
                    {
                        networkProcess = targetDictionary.HidePartition as TreeNodeDesigner;
                        if (networkProcess != null)
                        {
                            if (networkProcess.EditConfig[PaneManagerContextEditor.SaveLine(1668249)] is
                                NodeTable targetTag)
                            {
                                var targetOffset =
                                    this.activeMessage.SavePage(targetTag.SaveComponent);
                                if ((targetOffset < PaneManagerContextEditor.SaveLine(1668253) ? 1 : 0) ==
                                    PaneManagerContextEditor.SaveLine(1668257))
                                {
                                    networkProcess.EditConfig[PaneManagerContextEditor.SaveLine(1668261)] =
                                        new Component(targetOffset);
                                    var targetComponent = new MethodConverter(networkProcess.EditConfig);
                                    targetDictionary.HidePartition = targetComponent;
                                    networkProcess = null;
                                }
                            }
                        }
                    }
                }

                SelectProcess(activeMessage[SelectionLoader.parentLine] as AddinHelper,
                    solution.DisposeMethod);
                activeMessage = output;
            }
        }

        /// <summary>
        /// Static entry point for the full load without a ProjectTree.
        /// </summary>
        public static DialogProvider DetachVector(Stream activeMessage, string managerInitialized)
        {
            var output = new DialogProvider(activeMessage, managerInitialized, null);
            return output;
        }

        internal CommandSite BuildBitmap => __activeMessageField;
        internal AspectStack CloneMenuItem
        {
            get => __lastPropStoreField;
            set => __lastPropStoreField = value;
        }

        internal AspectStack DetachRegistry
        {
            get => messageCollection;
            set => messageCollection = value;
        }

        public QueueDictionary ResolveNetwork => __messageCollectionField;

        internal ConfigResolver ViewVector
        {
            get => activeMessage;
            set => activeMessage = value;
        }

        /// <summary>
        /// Falls back to the resolver's table until LoadCommand has built one with its keep flag
        /// set.
        /// </summary>
        internal DeviceLoader[] LoadReference =>
            activeManager ?? activeMessage.NavigateAssembly;

        internal byte[] QuoteComponent
        {
            get => lockMap;
            set => lockMap = value;
        }

        internal byte[] ChangeDomain
        {
            get => lineAvailable;
            set => lineAvailable = value;
        }

        /// <summary>
        /// Entry count used as the exclusive upper bound by the index checks.
        /// </summary>
        public int CleanComponent => activeMessage.ExtractTemplate;

        /// <summary>
        /// Produces a Random whose seed mixes a fresh GUID with the current tick count. The ticks
        /// are multiplied by each GUID byte above a fixed threshold, wrapping silently in the
        /// default unchecked context, and the low 32 bits are then added to a masked, shifted part.
        /// The seed therefore differs between calls and cannot be reproduced.
        /// </summary>
        internal Random ClearResource()
        {
            var bytes = Guid.NewGuid().ToByteArray();
            var tickCount = DateTime.Now.Ticks;
            for (var index = PaneManagerContextEditor.SaveLine(1668265); index < bytes.Length;
                 index += PaneManagerContextEditor.SaveLine(1668273))
                if (bytes[index] > PaneManagerContextEditor.SaveLine(1668269))
                    tickCount *= bytes[index];

            var seed1 = (int)tickCount;
            var seed2 = (int)((tickCount >> PaneManagerContextEditor.SaveLine(1668277)) & (uint)PaneManagerContextEditor.SaveLine(1668281));
            var result = new Random(seed1 + seed2);
            return result;
        }

        /// <summary>
        /// Chooses the selective load when a ProjectTree is given and the full load otherwise, then
        /// caches the resolver's three objects and reseeds AttachDrive. Three exception types pass
        /// through unchanged with their stack trace, while any other failure is wrapped in a
        /// PartitionCollection with a fixed message and the original as inner exception.
        /// </summary>
        internal void ResolveImage(Stream activeMessage, string managerInitialized,
            ProjectTree lastPropStore)
        {
            // Length is read outside the try block, so a stream that cannot report its length
            // throws its own exception unwrapped; a Length equal to a fixed value is also
            // rejected.
            if (activeMessage == null || activeMessage.Length == PaneManagerContextEditor.SaveLine(1668285))
                throw new PartitionCollection(IconConverterContextEditor.NavigateXmlFile(496557));
            try
            {
                if (lastPropStore != null)
                    this.managerInitialized = ExtractStub(activeMessage, managerInitialized, lastPropStore);
                else
                    SelectIcon(activeMessage, managerInitialized);
            }
            catch (GroupSettings)
            {
                throw;
            }
            catch (ClientStream)
            {
                throw;
            }
            catch (PathDictionary)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new PartitionCollection(IconConverterContextEditor.NavigateXmlFile(496638), e);
            }

            __activeMessageField = this.activeMessage.FormatTeltanex;
            __lastPropStoreField = this.activeMessage.CheckAddin;
            __messageCollectionField = this.activeMessage.SelectIcon;
            AttachDrive = ClearResource();
        }

        /// <summary>
        /// Full load: SaveDevice's steps, which run only when its check passes, followed by
        /// CopyMethod, FreeView and ViewPane, which run in any case.
        /// </summary>
        private void SelectIcon(Stream activeMessage, string managerInitialized)
        {
            SaveDevice(activeMessage, managerInitialized);
            this.activeMessage.CopyMethod();
            this.activeMessage.FreeView();
            this.activeMessage.ViewPane();
        }

        /// <summary>
        /// Creates the resolver, tests the string with TestOutline, and retries with FindIcon from
        /// the saved position when that result matches a fixed value. Only when one succeeds do the
        /// load steps run, in this order. Unlike the static probes, the stream is not rewound.
        /// </summary>
        private void SaveDevice(Stream activeMessage, string managerInitialized)
        {
            var lineAvailable = activeMessage.Position;
            this.activeMessage = new ConfigResolver(activeMessage);
            var found =
                this.activeMessage.TestOutline(managerInitialized,
                    PaneManagerContextEditor.SaveLine(1668293) != 0);
            if ((found ? 1 : 0) == PaneManagerContextEditor.SaveLine(1668297))
                found = this.activeMessage.FindIcon(lineAvailable);
            if (found)
            {
                this.activeMessage.DetachStore(managerInitialized);
                this.activeMessage.ProcessMenu();
                this.activeMessage.AddAssembly();
                this.activeMessage.DisableAssistant();
                this.activeMessage.SelectMenuItem();
                var textSettings = this.activeMessage.DisposeGroup();
                this.activeMessage.ExitToolbar();
            }
        }

        /// <summary>
        /// Selective load driven by ProjectTree flags. After the same check as SaveDevice it
        /// returns the resolver's ExtractStub value, negated when AttachCommand is set, so the sign
        /// records that flag. When the check fails, the fixed initial value is returned and none of
        /// the steps run.
        /// </summary>
        private long ExtractStub(Stream activeMessage, string managerInitialized,
            ProjectTree lastPropStore)
        {
            var lineAvailable = activeMessage.Position;
            this.activeMessage = new ConfigResolver(activeMessage);
            long firstNodeOffset = PaneManagerContextEditor.SaveLine(1668301);
            var found = this.activeMessage.TestOutline(managerInitialized,
                PaneManagerContextEditor.SaveLine(1668305) != 0);
            if ((found ? 1 : 0) == PaneManagerContextEditor.SaveLine(1668309))
                found = this.activeMessage.FindIcon(lineAvailable);
            if (found)
            {
                firstNodeOffset = this.activeMessage.ExtractStub;
                if (this.activeMessage.AttachCommand) firstNodeOffset = -firstNodeOffset;
                this.activeMessage.DetachStore(managerInitialized);
                this.activeMessage.ProcessMenu();
                this.activeMessage.AddAssembly();
                if (lastPropStore.EditSymbol)
                {
                    var networks = this.activeMessage.DisposeGroup();
                    this.activeMessage.CopyMethod();
                }

                // Each root key is loaded through SelectProcess unless it is one of five fixed
                // keys, which load only under their own flags. One of those five never loads
                // itself; instead it loads up to four other fixed keys, each under a separate
                // flag.
                foreach (var key in this.activeMessage.FormatTeltanex.PublishProcess)
                {
                    if (key == IconConverterContextEditor.NavigateXmlFile(496392))
                    {
                        if (lastPropStore.EditSymbol)
                            this.activeMessage.SelectProcess(key);
                    }
                    else if (key == IconConverterContextEditor.NavigateXmlFile(496681))
                    {
                        if (lastPropStore.JoinEmulator)
                            this.activeMessage.SelectProcess(IconConverterContextEditor.NavigateXmlFile(496681));
                    }
                    else if (key == IconConverterContextEditor.NavigateXmlFile(496700))
                    {
                        if (lastPropStore.CopyLine)
                            this.activeMessage.SelectProcess(IconConverterContextEditor.NavigateXmlFile(496700));
                    }
                    else if (key == IconConverterContextEditor.NavigateXmlFile(496719))
                    {
                        if (lastPropStore.ReplaceTextFile)
                            this.activeMessage.SelectProcess(IconConverterContextEditor.NavigateXmlFile(29840));
                        if (lastPropStore.HidePartition)
                            this.activeMessage.SelectProcess(IconConverterContextEditor.NavigateXmlFile(496763));
                        if (lastPropStore.DetachStore)
                            this.activeMessage.SelectProcess(IconConverterContextEditor.NavigateXmlFile(496792));
                        if (lastPropStore.PublishReference)
                            this.activeMessage.SelectProcess(IconConverterContextEditor.NavigateXmlFile(496805));
                    }
                    else if (key == IconConverterContextEditor.NavigateXmlFile(496732))
                    {
                        if (lastPropStore.ProcessMenu)
                            this.activeMessage.SelectProcess(IconConverterContextEditor.NavigateXmlFile(496732));
                    }
                    else
                        this.activeMessage.SelectProcess(key);
                }

                // With EditSymbol set, every entry index is passed once to ResolveNetwork with two
                // more flags; the results are not kept here.
                if (lastPropStore.EditSymbol)
                    for (var index = PaneManagerContextEditor.SaveLine(1668321);
                         index < this.activeMessage.ExtractTemplate;
                         index += PaneManagerContextEditor.SaveLine(1668325))
                    {
                        var output = this.activeMessage.ResolveNetwork(index, lastPropStore.ReduceDialog,
                            lastPropStore.AttachNetwork);
                    }

                // Once the selection is done, FreeActivator on the root is set to a fixed flag.
                this.activeMessage.FormatTeltanex.FreeActivator =
                    PaneManagerContextEditor.SaveLine(1668329) != 0;
            }

            return firstNodeOffset;
        }

        /// <summary>
        /// Passes a fixed value as the last flag, which in LoadCommand controls whether object
        /// numbers are kept and a DeviceLoader table is rebuilt.
        /// </summary>
        internal void AttachCommand(Stream activeMessage, byte[] managerInitialized,
            byte[] lastPropStore, QueueDictionary messageCollection, bool activeManager,
            int lineAvailable)
        {
            AttachCommand(activeMessage, managerInitialized, lastPropStore, messageCollection, activeManager,
                lineAvailable, PaneManagerContextEditor.SaveLine(1668333) != 0);
        }

        /// <summary>
        /// Writes a complete output: header and raw prefix bytes, every object through LoadCommand,
        /// then the text offset table when activeManager equals a fixed value, and finally the
        /// closing section through CheckAddin. lengthOffset keeps a fixed value when no text table
        /// is written, and CheckAddin records whatever is passed. The two byte arrays become the
        /// two items of CheckAddin's data list.
        /// </summary>
        internal void AttachCommand(Stream activeMessage, byte[] managerInitialized,
            byte[] lastPropStore, QueueDictionary messageCollection, bool activeManager,
            int lineAvailable, bool lockMap)
        {
            FormatTeltanex(activeMessage);
            var deviceStream = LoadCommand(activeMessage, messageCollection, activeManager, lineAvailable, lockMap);
            long lengthOffset = PaneManagerContextEditor.SaveLine(1668337);
            if ((activeManager ? 1 : 0) == PaneManagerContextEditor.SaveLine(1668341))
                lengthOffset = IncreaseDockingPane(deviceStream);
            CheckAddin(deviceStream, lengthOffset, PaneManagerContextEditor.SaveLine(1668345),
                managerInitialized, lastPropStore, activeManager);
        }

        /// <summary>
        /// Takes the root's containerMap string, or a fixed default, drops a fixed-length prefix
        /// with Substring and writes the rest as the header; a string shorter than that prefix
        /// makes Substring throw. Raw lockMap bytes follow when set.
        /// </summary>
        private void FormatTeltanex(Stream activeMessage)
        {
            var version = __activeMessageField.CleanPackage(SelectionLoader.containerMap,
                IconConverterContextEditor.NavigateXmlFile(3147));
            version = version.Substring(PaneManagerContextEditor.SaveLine(1668349));
            BookmarkLoader.ReplaceComponent(activeMessage, version);
            if (lockMap != null)
                activeMessage.Write(lockMap, PaneManagerContextEditor.SaveLine(1668353), lockMap.Length);
        }

        /// <summary>
        /// Numbers and writes every object. Here lineAvailable is the output stream,
        /// managerInitialized the scope dictionary, activeMessage selects the grouped layout,
        /// lastPropStore is the stream id and messageCollection the keep flag. Numbering starts at
        /// a fixed value stored in AttachNetwork and runs through the optional stack, the extracted
        /// stack and then each root key, each call returning the next free number.
        /// </summary>
        private DeviceStream LoadCommand(Stream lineAvailable, QueueDictionary managerInitialized,
            bool activeMessage, int lastPropStore, bool messageCollection)
        {
            var currentScope = managerInitialized ?? new OutlineProvider();
            var sourceStream = new DeviceStream(lastPropStore, lineAvailable, currentScope,
                PaneManagerContextEditor.SaveLine(1668357) != 0);

            long start = PaneManagerContextEditor.SaveLine(1668361);
            sourceStream.AttachNetwork = start;
            if (__lastPropStoreField != null) start = __lastPropStoreField.NavigateAssembly(sourceStream, start);
            if (managerInitialized != null)
            {
                this.messageCollection = managerInitialized.DetachRegistry();
                start = this.messageCollection.NavigateAssembly(sourceStream, start);
            }

            var cursor = __activeMessageField.GenerateBuilder().Keys;
            foreach (var item in cursor) start = item.SaveDevice(sourceStream, start);
            // The offset table is sized from the span of numbers used, e.g. a start of 5 and a
            // next free number of 45 give 40 slots plus a fixed extra.
            sourceStream.EditSymbol = new long[start - sourceStream.AttachNetwork + PaneManagerContextEditor.SaveLine(1668365)];
            if (__lastPropStoreField != null)
            {
                // Both stacks are written before the root keys; with the keep flag, their numbers
                // are copied into DetachForm.
                __lastPropStoreField.FormatTeltanex(sourceStream, __lastPropStoreField.SaveComponent);
                if (messageCollection)
                    __lastPropStoreField.DetachForm = __lastPropStoreField.SaveComponent;
            }

            if (this.messageCollection != null)
            {
                // The stream's scope is swapped for a fresh OutlineProvider only while the
                // extracted stack is written and then restored, so only that object is written
                // without the caller's scope.
                currentScope = sourceStream.ExitAssistant;
                sourceStream.ExitAssistant = new OutlineProvider();
                this.messageCollection.FormatTeltanex(sourceStream, this.messageCollection.SaveComponent);
                sourceStream.ExitAssistant = currentScope;
                if (messageCollection)
                    this.messageCollection.DetachForm = this.messageCollection.SaveComponent;
            }

            // Grouped layout: WindowType keys and the root stay standalone, and the rest are
            // packed by TestSelection into container objects whose numbers continue from start.
            // JoinEmulator is told the new next number and AttachNetwork moves up to it before the
            // standalone objects and the containers are written.
            if (activeMessage)
            {
                var plainCollection = new List<StubSerializer>();
                var styleCollection = new List<StubSerializer>();
                foreach (var jump in cursor)
                    if (jump is WindowType style)
                        styleCollection.Add(style);
                    else if (ReferenceEquals(jump, __activeMessageField))
                        styleCollection.Add(jump);
                    else
                        plainCollection.Add(jump);
                var stylePeriod = TestSelection(sourceStream, plainCollection, ref start);
                sourceStream.JoinEmulator(start);
                sourceStream.AttachNetwork = start;
                for (var index = PaneManagerContextEditor.SaveLine(1668369); index < styleCollection.Count;
                     index += PaneManagerContextEditor.SaveLine(1668373))
                    styleCollection[index].AttachCommand(sourceStream, styleCollection[index].ClearResource);
                for (var index = PaneManagerContextEditor.SaveLine(1668377); index < stylePeriod.Count;
                     index += PaneManagerContextEditor.SaveLine(1668381))
                    stylePeriod[index].AttachCommand(sourceStream, stylePeriod[index].ClearResource);
            }
            else
            {
                foreach (var item in cursor)
                    item.AttachCommand(sourceStream, item.ClearResource);
            }

            if (messageCollection)
            {
                // Keep flag: one DeviceLoader per table slot with its recorded position, a fixed
                // number and a fixed char.
                this.activeManager = new DeviceLoader[sourceStream.EditSymbol.Length];
                for (var index = PaneManagerContextEditor.SaveLine(1668385); index < activeManager.Length;
                     index += PaneManagerContextEditor.SaveLine(1668397))
                    activeManager[index] = new DeviceLoader(sourceStream.EditSymbol[index],
                        PaneManagerContextEditor.SaveLine(1668389),
                        (char) PaneManagerContextEditor.SaveLine(1668393));
                // The two optional stacks are attached at fixed slots rather than at their own
                // numbers.
                if (__lastPropStoreField != null)
                    activeManager[PaneManagerContextEditor.SaveLine(1668401)].EditConfig = __lastPropStoreField;
                if (this.messageCollection != null)
                    activeManager[PaneManagerContextEditor.SaveLine(1668405)].EditConfig = this.messageCollection;
                // Each root key is cast to AspectStack here; its number is copied into DetachForm
                // and it is attached to the slot of that number.
                foreach (var item in cursor)
                {
                    var output = (AspectStack) item;
                    output.DetachForm = output.SaveComponent;
                    activeManager[output.SaveComponent].EditConfig = output;
                }
            }

            return sourceStream;
        }

        /// <summary>
        /// Writes the plain-text offset table: a header line formatted with the slot count, a fixed
        /// line, then one formatted line per slot in slot order. Returns the position where the
        /// table began, which CheckAddin writes into the footer.
        /// </summary>
        private long IncreaseDockingPane(DeviceStream activeMessage)
        {
            var lineAvailable = activeMessage.DisposeMethod.Position;
            var output = string.Format(CultureInfo.InvariantCulture,
                IconConverterContextEditor.NavigateXmlFile(496822), activeMessage.EditSymbol.Length);
            BookmarkLoader.NavigateXmlFile(activeMessage.DisposeMethod, output);
            BookmarkLoader.NavigateXmlFile(activeMessage.DisposeMethod,
                IconConverterContextEditor.NavigateXmlFile(496849));
            for (var index = PaneManagerContextEditor.SaveLine(1668417); index < activeMessage.EditSymbol.Length;
                 index += PaneManagerContextEditor.SaveLine(1668429))
            {
                var currentNode = string.Format(CultureInfo.InvariantCulture,
                    IconConverterContextEditor.NavigateXmlFile(496890),
                    activeMessage.EditSymbol[index]);
                BookmarkLoader.NavigateXmlFile(activeMessage.DisposeMethod, currentNode);
            }

            return lineAvailable;
        }

        /// <summary>
        /// Writes the closing section. One branch writes a fixed marker and a standalone
        /// AddinHelper; the other builds a table object through AddAspect or DeployNode, so the
        /// closing keys travel inside it. Both store the slot count, the root and the data list,
        /// plus the magnitude of lastPropStore when it passes the unsigned test. Then the footer
        /// writes raw lineAvailable bytes and the managerInitialized position between fixed
        /// strings.
        /// </summary>
        private void CheckAddin(DeviceStream activeMessage, long managerInitialized,
            long lastPropStore, byte[] messageCollection, byte[] activeManager, bool lineAvailable)
        {
            var dataNode = new SolutionList();
            // Each byte array becomes a PartitionSet through AssistantEditor.AttachDrive with the
            // same fixed bounds, in parameter order.
            dataNode.ExtractOutline(new PartitionSet(AssistantEditor.AttachDrive(messageCollection,
                PaneManagerContextEditor.SaveLine(1668433), PaneManagerContextEditor.SaveLine(1668437))));
            dataNode.ExtractOutline(new PartitionSet(AssistantEditor.AttachDrive(activeManager,
                PaneManagerContextEditor.SaveLine(1668441), PaneManagerContextEditor.SaveLine(1668445))));
            // The branch is chosen from lastPropStore's comparison with a fixed value, and when
            // that does not decide it, from the lineAvailable flag.
            if ((lastPropStore < PaneManagerContextEditor.SaveLine(1668449)
                    ? PaneManagerContextEditor.SaveLine(1668457)
                    : (lineAvailable ? 1 : 0) == PaneManagerContextEditor.SaveLine(1668453) ? 1 : 0) != 0)
            {
                BookmarkLoader.NavigateXmlFile(activeMessage.DisposeMethod,
                    IconConverterContextEditor.NavigateXmlFile(496939));
                var output = new AddinHelper();
                output[SelectionLoader.firstWindow] = new Component(activeMessage.EditSymbol.Length);
                output[SelectionLoader.currentTimer] = __activeMessageField;
                if (__lastPropStoreField != null)
                    output[SelectionLoader.wrapperInstance] = __lastPropStoreField;
                if (this.messageCollection != null)
                    output[SelectionLoader.rootCategory] = this.messageCollection;
                // The unsigned comparison treats a negative lastPropStore, which ExtractStub
                // produces when AttachCommand is set, as a huge number, and Math.Abs then stores
                // its magnitude: -300 is stored as 300.
                if ((ulong)lastPropStore > (ulong)(long)PaneManagerContextEditor.SaveLine(1668461))
                    output[SelectionLoader.versionPosition] =
                        new Component(Math.Abs(lastPropStore));
                output[SelectionLoader.dataEnabled] = dataNode;
                output.FormatTeltanex(activeMessage, PaneManagerContextEditor.SaveLine(1668465));
            }
            else
            {
                WindowType output = null;
                // In the binary case the table's own position is read just before it is written
                // and replaces managerInitialized, so the footer points at the table object.
                if (lineAvailable)
                {
                    managerInitialized = activeMessage.DisposeMethod.Position;
                    output = AddAspect(activeMessage, managerInitialized);
                    if (this.messageCollection != null)
                        output[SelectionLoader.rootCategory] = this.messageCollection;
                }
                else
                    output = DeployNode(activeMessage);

                output[SelectionLoader.currentTimer] = __activeMessageField;
                output[SelectionLoader.firstWindow] = new Component(activeMessage.EditSymbol.Length);
                if ((ulong)lastPropStore > (ulong)(long)PaneManagerContextEditor.SaveLine(1668469))
                    output[SelectionLoader.versionPosition] =
                        new Component(Math.Abs(lastPropStore));
                output[SelectionLoader.dataEnabled] = dataNode;
                // The table object is written with a fresh OutlineProvider as scope, unlike the
                // standalone AddinHelper in the other branch.
                activeMessage.ExitAssistant = new OutlineProvider();
                output.FormatTeltanex(activeMessage, PaneManagerContextEditor.SaveLine(1668473));
            }

            BookmarkLoader.NavigateXmlFile(activeMessage.DisposeMethod,
                IconConverterContextEditor.NavigateXmlFile(19640));
            if (this.lineAvailable != null)
                activeMessage.DisposeMethod.Write(this.lineAvailable, PaneManagerContextEditor.SaveLine(1668477), this.lineAvailable.Length);
            BookmarkLoader.NavigateXmlFile(activeMessage.DisposeMethod,
                IconConverterContextEditor.NavigateXmlFile(496958));
            BookmarkLoader.RebuildAddin(activeMessage.DisposeMethod,
                new[] { managerInitialized });
            BookmarkLoader.NavigateXmlFile(activeMessage.DisposeMethod,
                IconConverterContextEditor.NavigateXmlFile(496981));
        }

        /// <summary>
        /// Starts the output pass that ExtractTemplate completes. It writes the header and flips
        /// the stream flag only when lastPropStore equals a fixed value. It then creates the
        /// DeviceStream with the int messageCollection as its first argument and numbers the
        /// AspectStack tree under the root's windowHandle key, leaving AttachNetwork at the next
        /// free number.
        /// </summary>
        internal DeviceStream NavigateAssembly(Stream activeMessage, QueueDictionary managerInitialized,
            long lastPropStore, int messageCollection)
        {
            var lineAvailable = PaneManagerContextEditor.SaveLine(1668489) != 0;
            if (lastPropStore == PaneManagerContextEditor.SaveLine(1668493))
            {
                FormatTeltanex(activeMessage);
                lineAvailable = PaneManagerContextEditor.SaveLine(1668497) != 0;
            }

            // The int parameter messageCollection hides the field of the same name, so the field
            // is reached through this.
            if (managerInitialized != null)
                this.messageCollection = managerInitialized.DetachRegistry();

            var random = new Random();
            managerInitialized = managerInitialized ?? new OutlineProvider();
            var activeManager = new DeviceStream(messageCollection, activeMessage, managerInitialized, lineAvailable);
            var output = __activeMessageField[SelectionLoader.windowHandle] as AspectStack;
            lastPropStore = FreeActivator(output, activeManager, lastPropStore);
            activeManager.AttachNetwork = lastPropStore;

            return activeManager;
        }

        /// <summary>
        /// Numbers a tree in pre-order: the node first, then each AspectStack in its
        /// currentGenerator list, each subtree finished before the next sibling. For a node with
        /// children A and B, where A has child C, the order is node, A, C, B. List members that are
        /// not AspectStack are skipped.
        /// </summary>
        private long FreeActivator(AspectStack activeMessage, DeviceStream managerInitialized,
            long lastPropStore)
        {
            lastPropStore = activeMessage.NavigateAssembly(managerInitialized, lastPropStore);
            var guide = activeMessage[SelectionLoader.currentGenerator] as SolutionList;
            if (guide != null)
                for (var index = PaneManagerContextEditor.SaveLine(1668501); index < guide.OpenQueue;
                     index += PaneManagerContextEditor.SaveLine(1668505))
                    if (guide[index] is AspectStack subtable)
                        lastPropStore = FreeActivator(subtable, managerInitialized, lastPropStore);
            return lastPropStore;
        }

        /// <summary>
        /// Completes the pass begun by NavigateAssembly: numbers both stacks and the root keys
        /// through SelectIcon, writes both stacks and then the keys through ExtractStub, writes one
        /// of two offset tables and closes with CheckAddin. ReduceDialog on the stream selects
        /// ExtractOutline, which writes nothing when this.managerInitialized is below a fixed
        /// value; otherwise the plain-text table is written.
        /// </summary>
        internal void ExtractTemplate(DeviceStream activeMessage, byte[] managerInitialized,
            byte[] lastPropStore)
        {
            var lineAvailable = activeMessage.AttachNetwork;
            if (__lastPropStoreField != null)
                lineAvailable = __lastPropStoreField.NavigateAssembly(activeMessage, lineAvailable);
            if (messageCollection != null)
                lineAvailable = messageCollection.NavigateAssembly(activeMessage, lineAvailable);

            var cursor = __activeMessageField.GenerateBuilder();
            foreach (var item in cursor) lineAvailable = item.Key.SelectIcon(activeMessage, lineAvailable);
            // Hands the stream the next free number minus a fixed amount, after all numbering is
            // done.
            activeMessage.JoinEmulator(lineAvailable - PaneManagerContextEditor.SaveLine(1668509));
            if (__lastPropStoreField != null)
                __lastPropStoreField.FormatTeltanex(activeMessage, __lastPropStoreField.SaveComponent);
            QueueDictionary source;
            if (messageCollection != null)
            {
                source = activeMessage.ExitAssistant;
                activeMessage.ExitAssistant = new OutlineProvider();
                messageCollection.FormatTeltanex(activeMessage, messageCollection.SaveComponent);
                activeMessage.ExitAssistant = source;
            }

            foreach (var item in cursor)
                item.Key.ExtractStub(activeMessage, item.Key.ClearResource);
            long lengthOffset = PaneManagerContextEditor.SaveLine(1668513);
            if (activeMessage.ReduceDialog)
                lengthOffset = ExtractOutline(activeMessage, this.managerInitialized < PaneManagerContextEditor.SaveLine(1668517));
            else
                lengthOffset = IncreaseDockingPane(activeMessage);
            CheckAddin(activeMessage, lengthOffset, 
                this.managerInitialized, managerInitialized, lastPropStore, 
                PaneManagerContextEditor.SaveLine(1668521) != 0);
        }

        /// <summary>
        /// Appends output to an existing stream: moves it with a fixed Seek, writes one fixed byte,
        /// numbers and writes objects from activeManager onward through TestOutline, writes
        /// ExtractOutline's run-based table and closes with CheckAddin.
        /// </summary>
        internal void OpenQueue(Stream activeMessage, byte[] managerInitialized,
            byte[] lastPropStore, QueueDictionary messageCollection, long activeManager)
        {
            var lineAvailable = activeMessage.Seek((long)PaneManagerContextEditor.SaveLine(1668525),
                (SeekOrigin)PaneManagerContextEditor.SaveLine(1668529));
            activeMessage.WriteByte((byte)PaneManagerContextEditor.SaveLine(1668533));
            var deviceStream = TestOutline(activeMessage, messageCollection, activeManager);
            var lengthOffset = ExtractOutline(deviceStream, this.managerInitialized < PaneManagerContextEditor.SaveLine(1668537));
            CheckAddin(deviceStream, lengthOffset, 
                this.managerInitialized, managerInitialized, lastPropStore, 
                PaneManagerContextEditor.SaveLine(1668541) != 0);
        }

        /// <summary>
        /// Numbers from lastPropStore through the optional stack and the root keys; the extracted
        /// stack takes no part on this path. The table is sized to the next free number itself
        /// rather than to the span, plus a fixed extra when this.managerInitialized is below a
        /// fixed value: if five objects took numbers 40 to 44, the table has 45 slots before that
        /// extra. The DeviceStream id comes from a new Random, not from AttachDrive.
        /// </summary>
        private DeviceStream TestOutline(Stream activeMessage, QueueDictionary managerInitialized, long lastPropStore)
        {
            var attachNetwork = new Random();
            var currentScope = managerInitialized ?? new OutlineProvider();
            var lineAvailable = new DeviceStream(attachNetwork.Next(), activeMessage, currentScope, 
                PaneManagerContextEditor.SaveLine(1668545) != 0) { AttachNetwork = lastPropStore };
            if (__lastPropStoreField != null)
                lastPropStore = __lastPropStoreField.NavigateAssembly(lineAvailable, lastPropStore);
            var cursor = __activeMessageField.GenerateBuilder();
            foreach (var item in cursor) lastPropStore = item.Key.SelectIcon(lineAvailable, lastPropStore);
            lineAvailable.AttachNetwork = lastPropStore;
            if (this.managerInitialized < PaneManagerContextEditor.SaveLine(1668549))
                lastPropStore += PaneManagerContextEditor.SaveLine(1668553);
            lineAvailable.EditSymbol = new long[lastPropStore];
            if (__lastPropStoreField != null)
                __lastPropStoreField.FormatTeltanex(lineAvailable, __lastPropStoreField.SaveComponent);
            foreach (var item in cursor)
                item.Key.ExtractStub(lineAvailable, item.Key.ClearResource);

            return lineAvailable;
        }

        /// <summary>
        /// Writes the run-based offset table: a fixed opening line, then, for each run of
        /// consecutive slots that pass an unsigned test, a header with the run's start index and
        /// length followed by one line per slot. Returns the position where the table began; when
        /// managerInitialized is true it returns that position without writing anything.
        /// </summary>
        private long ExtractOutline(DeviceStream activeMessage, bool managerInitialized)
        {
            var lineAvailable = activeMessage.DisposeMethod.Position;
            if (managerInitialized)
                return lineAvailable;
            BookmarkLoader.NavigateXmlFile(activeMessage.DisposeMethod,
                IconConverterContextEditor.NavigateXmlFile(497000));
            for (var index1 = PaneManagerContextEditor.SaveLine(1668557);
                 index1 < activeMessage.EditSymbol.Length;
                 index1 += PaneManagerContextEditor.SaveLine(1668609))
            {
                if ((ulong)activeMessage.EditSymbol[index1] <= (ulong)(long)PaneManagerContextEditor.SaveLine(1668561)) continue;
                var count = PaneManagerContextEditor.SaveLine(1668565);
                var index2 = index1;
                while (index2 < activeMessage.EditSymbol.Length &&
                       (ulong)activeMessage.EditSymbol[index2] > (ulong)(long)PaneManagerContextEditor.SaveLine(1668577))
                {
                    count += PaneManagerContextEditor.SaveLine(1668569);
                    index2 += PaneManagerContextEditor.SaveLine(1668573);
                }

                var jumpContent = string.Format(CultureInfo.InvariantCulture,
                    IconConverterContextEditor.NavigateXmlFile(497011),
                    index1, count);
                BookmarkLoader.NavigateXmlFile(activeMessage.DisposeMethod, jumpContent);
                for (index2 = index1; index2 < index1 + count;
                     index2 += PaneManagerContextEditor.SaveLine(1668605))
                {
                    var content = string.Format(CultureInfo.InvariantCulture,
                        IconConverterContextEditor.NavigateXmlFile(496890),
                        activeMessage.EditSymbol[index2]);
                    BookmarkLoader.NavigateXmlFile(activeMessage.DisposeMethod, content);
                }

                // index1 moves past the run before the loop's own step is added.
                index1 += count;
            }

            // A trailing fixed string is added only when the stream moved more than a fixed
            // distance past the table's start.
            if ((activeMessage.DisposeMethod.Position - lineAvailable > PaneManagerContextEditor.SaveLine(1668613) ? 1 : 0) ==
                PaneManagerContextEditor.SaveLine(1668617))
                BookmarkLoader.NavigateXmlFile(activeMessage.DisposeMethod,
                    IconConverterContextEditor.NavigateXmlFile(497028));

            return lineAvailable;
        }

        /// <summary>
        /// Fills the byte array from its end backwards: each step stores the masked low part of the
        /// value at the next slot from the end and shifts the value right, so the most significant
        /// part lands first. Parts that do not fit in the array are dropped.
        /// </summary>
        private void ExitImage(long activeMessage, byte[] managerInitialized)
        {
            var output = (byte)PaneManagerContextEditor.SaveLine(1668621);
            for (var index = PaneManagerContextEditor.SaveLine(1668625); index < managerInitialized.Length;
                 index += PaneManagerContextEditor.SaveLine(1668641))
            {
                output = (byte)(activeMessage & PaneManagerContextEditor.SaveLine(1668629));
                managerInitialized[managerInitialized.Length - index - PaneManagerContextEditor.SaveLine(1668633)] = output;
                activeMessage = activeMessage >> PaneManagerContextEditor.SaveLine(1668637);
            }
        }

        /// <summary>
        /// Builds the binary offset table object. It first stores the table's own position in a
        /// slot near the end, then counts the width hSize from a slot near the end by shifting
        /// until the value falls to a fixed limit. Each record is a type byte, an hSize-byte value
        /// and a trailing byte, starting with one record built from fixed values.
        /// </summary>
        private WindowType AddAspect(DeviceStream activeMessage, long managerInitialized)
        {
            activeMessage.EditSymbol[activeMessage.EditSymbol.Length - PaneManagerContextEditor.SaveLine(1668645)] =
                managerInitialized;
            var maxValue = activeMessage.EditSymbol[activeMessage.EditSymbol.Length - PaneManagerContextEditor.SaveLine(1668649)];
            var hSize = PaneManagerContextEditor.SaveLine(1668653);
            while (maxValue > PaneManagerContextEditor.SaveLine(1668665))
            {
                hSize += PaneManagerContextEditor.SaveLine(1668657);
                maxValue = maxValue >> PaneManagerContextEditor.SaveLine(1668661);
            }

            var index = new byte[hSize];

            var bookmarkMemory = new DirectoryContext();

            bookmarkMemory.WriteByte((byte)PaneManagerContextEditor.SaveLine(1668669));
            ExitImage(PaneManagerContextEditor.SaveLine(1668673), index);
            bookmarkMemory.Write(index, PaneManagerContextEditor.SaveLine(1668677), hSize);
            bookmarkMemory.WriteByte((byte)PaneManagerContextEditor.SaveLine(1668681));
            var type = (byte)PaneManagerContextEditor.SaveLine(1668685);
            var offset = (byte)PaneManagerContextEditor.SaveLine(1668689);
            for (var index1 = PaneManagerContextEditor.SaveLine(1668693);
                 index1 < activeMessage.EditSymbol.Length; index1 += PaneManagerContextEditor.SaveLine(1668725))
            {
                type = (byte)PaneManagerContextEditor.SaveLine(1668697);
                offset = (byte)PaneManagerContextEditor.SaveLine(1668701);
                var position = activeMessage.EditSymbol[index1];
                // Negative entries are the codes TestSelection stores for packed objects; negating
                // and splitting one yields the index within the group as the trailing byte and the
                // group number as the value, under a different type byte.
                if (position < PaneManagerContextEditor.SaveLine(1668705))
                {
                    position = -position;
                    offset = (byte)(position & PaneManagerContextEditor.SaveLine(1668709));
                    position = position >> PaneManagerContextEditor.SaveLine(1668713);
                    type = (byte)PaneManagerContextEditor.SaveLine(1668717);
                }

                bookmarkMemory.WriteByte(type);
                ExitImage(position, index);
                bookmarkMemory.Write(index, PaneManagerContextEditor.SaveLine(1668721), hSize);
                bookmarkMemory.WriteByte(offset);
            }

            var output = new WindowType();
            // Numbers the table object itself and moves AttachNetwork past it once all records are
            // buffered.
            activeMessage.AttachNetwork = output.NavigateAssembly(activeMessage, activeMessage.AttachNetwork);
            output.RemoveImage = StubService.DisposeMethod(bookmarkMemory);
            output[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
            output[SelectionLoader.categoryHandle] = SelectionLoader.messageHeader;
            // Three field widths, the middle one being hSize and the outer two fixed values.
            var fieldWidths = new double[PaneManagerContextEditor.SaveLine(1668729)];
            fieldWidths[PaneManagerContextEditor.SaveLine(1668733)] = PaneManagerContextEditor.AttachDrive(1668737);
            fieldWidths[PaneManagerContextEditor.SaveLine(1668745)] = hSize;
            fieldWidths[PaneManagerContextEditor.SaveLine(1668749)] = PaneManagerContextEditor.AttachDrive(1668753);
            output[SelectionLoader.lastVariable] = new SolutionList(fieldWidths);
            // Two-number list: a fixed first value and the slot count.
            var metaInfo = new SolutionList();
            metaInfo.ExtractOutline(new Component(PaneManagerContextEditor.AttachDrive(1668761)));
            metaInfo.ExtractOutline(new Component(activeMessage.EditSymbol.Length));
            output[SelectionLoader.parentWrapper] = metaInfo;

            if (__lastPropStoreField != null)
                output[SelectionLoader.wrapperInstance] = __lastPropStoreField;
            return output;
        }

        /// <summary>
        /// Builds the binary table without a self entry, writing records only for runs of slots
        /// that pass an unsigned test. Each run's start index and length go into typeCollection,
        /// and each slot becomes a fixed type byte, an hSize-byte value and a fixed trailing byte.
        /// The width search compares signed values, so negative entries do not widen it.
        /// </summary>
        private WindowType DeployNode(DeviceStream activeMessage)
        {
            // The width comes from the largest entry. This version does not store its own
            // position in the last slot first.
            var maxValue = activeMessage.EditSymbol[activeMessage.EditSymbol.Length - PaneManagerContextEditor.SaveLine(1668769)];
            foreach (var entry in activeMessage.EditSymbol)
                if (entry > maxValue)
                    maxValue = entry;
            var hSize = PaneManagerContextEditor.SaveLine(1668773);
            while (maxValue > PaneManagerContextEditor.SaveLine(1668785))
            {
                hSize += PaneManagerContextEditor.SaveLine(1668777);
                maxValue = maxValue >> PaneManagerContextEditor.SaveLine(1668781);
            }

            var index = new byte[hSize];
            var typeCollection = new SolutionList();
            var bookmarkMemory = new DirectoryContext();
            for (var index1 = PaneManagerContextEditor.SaveLine(1668789);
                 index1 < activeMessage.EditSymbol.Length;
                 index1 += PaneManagerContextEditor.SaveLine(1668833))
            {
                if (!((ulong)activeMessage.EditSymbol[index1] > (ulong)(long)PaneManagerContextEditor.SaveLine(1668793)))
                    continue;
                var count = PaneManagerContextEditor.SaveLine(1668797);
                var index2 = index1;
                while (index2 < activeMessage.EditSymbol.Length &&
                       (ulong)activeMessage.EditSymbol[index2] > (ulong)(long)PaneManagerContextEditor.SaveLine(1668809))
                {
                    count += PaneManagerContextEditor.SaveLine(1668801);
                    index2 += PaneManagerContextEditor.SaveLine(1668805);
                }

                // Runs are recorded as start and length pairs, in run order.
                typeCollection.ExtractOutline(new Component(index1));
                typeCollection.ExtractOutline(new Component(count));
                index2 = index1;
                for (; index2 < index1 + count;
                     index2 += PaneManagerContextEditor.SaveLine(1668829))
                {
                    bookmarkMemory.WriteByte((byte)PaneManagerContextEditor.SaveLine(1668817));
                    var currentValue = activeMessage.EditSymbol[index2];
                    ExitImage(currentValue, index);
                    bookmarkMemory.Write(index, PaneManagerContextEditor.SaveLine(1668821), hSize);
                    bookmarkMemory.WriteByte((byte)PaneManagerContextEditor.SaveLine(1668825));
                }

                index1 += count;
            }

            var output = new WindowType();
            activeMessage.AttachNetwork = output.NavigateAssembly(activeMessage, activeMessage.AttachNetwork);
            output.RemoveImage = StubService.DisposeMethod(bookmarkMemory);
            output[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
            output[SelectionLoader.categoryHandle] = SelectionLoader.messageHeader;
            var fieldWidths = new double[PaneManagerContextEditor.SaveLine(1668837)];
            fieldWidths[PaneManagerContextEditor.SaveLine(1668841)] = PaneManagerContextEditor.AttachDrive(1668845);
            fieldWidths[PaneManagerContextEditor.SaveLine(1668853)] = hSize;
            fieldWidths[PaneManagerContextEditor.SaveLine(1668857)] = PaneManagerContextEditor.AttachDrive(1668861);
            output[SelectionLoader.lastVariable] = new SolutionList(fieldWidths);
            output[SelectionLoader.parentWrapper] = typeCollection;
            if (__lastPropStoreField != null)
                output[SelectionLoader.wrapperInstance] = __lastPropStoreField;
            return output;
        }

        /// <summary>
        /// Packs objects into group containers. Each object is serialized into a shared buffer and
        /// listed in a report line with its number and offset there, and its table slot gets a
        /// negative code built from the current group number and its index within the group. A
        /// group closes when the index passes a fixed limit or at the last object; the container
        /// then holds the report followed by the buffer, the object count under parentSyncObject
        /// and the report length under parentLine.
        /// </summary>
        private List<WindowType> TestSelection(DeviceStream activeMessage,
            List<StubSerializer> managerInitialized, ref long lastPropStore)
        {
            var output = new List<WindowType>();
            var offset = PaneManagerContextEditor.SaveLine(1668869);
            var context = new DirectoryContext();
            var stream = new DeviceStream(AttachDrive.Next(), context, new OutlineProvider(),
                PaneManagerContextEditor.SaveLine(1668873) != 0);
            var reportContent = new StringBuilder();
            for (var index = PaneManagerContextEditor.SaveLine(1668877); index < managerInitialized.Count;
                 index += PaneManagerContextEditor.SaveLine(1668925))
            {
                reportContent.AppendFormat(IconConverterContextEditor.NavigateXmlFile(497037),
                    managerInitialized[index].ClearResource, context.Position);
                var terminal = managerInitialized[index] as AspectStack;
                terminal.SortRegistry(stream, PaneManagerContextEditor.SaveLine(1668881));
                // The group number in this code is the number the container itself takes when the
                // group closes, and the negation is what lets AddAspect tell packed objects from
                // plain positions.
                activeMessage.EditSymbol[managerInitialized[index].ClearResource] 
                    = -((lastPropStore << PaneManagerContextEditor.SaveLine(1668885)) + offset);
                offset += PaneManagerContextEditor.SaveLine(1668889);
                if ((offset > PaneManagerContextEditor.SaveLine(1668893)
                        ? PaneManagerContextEditor.SaveLine(1668901)
                        : index == managerInitialized.Count - PaneManagerContextEditor.SaveLine(1668897) ? 1 : 0) == 0)
                    continue;
                var segmentOutput = new WindowType();
                var textBuffer = TreeNodeQueue.AddAssembly.DetachStore(reportContent.ToString());
                var output2 = new DirectoryContext();
                var converter = new BookmarkEventArgs(output2);
                // The report bytes are written first, then the buffer, after its position is set
                // to a fixed value.
                converter.RebuildAddin(new MemoryStream(textBuffer));
                context.Position = PaneManagerContextEditor.SaveLine(1668905);
                converter.RebuildAddin(context);
                converter.ReplaceComponent();
                segmentOutput.RemoveImage = output2;
                segmentOutput[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
                segmentOutput[SelectionLoader.categoryHandle] = SelectionLoader.logToken;
                segmentOutput[SelectionLoader.parentSyncObject] = new Component(offset);
                segmentOutput[SelectionLoader.parentLine] = new Component(reportContent.Length);
                var newValue = segmentOutput.SelectIcon(stream, lastPropStore);
                output.Add(segmentOutput);
                // The buffer length, the index, the group number and the report text are reset or
                // advanced here so the next group starts separately; through the ref parameter the
                // caller's next free number moves on by a fixed step per group.
                context.SetLength(PaneManagerContextEditor.SaveLine(1668909));
                offset = PaneManagerContextEditor.SaveLine(1668913);
                lastPropStore += PaneManagerContextEditor.SaveLine(1668917);
                var cleanNote = reportContent.Remove(PaneManagerContextEditor.SaveLine(1668921), reportContent.Length);
            }

            return output;
        }
    }
}
