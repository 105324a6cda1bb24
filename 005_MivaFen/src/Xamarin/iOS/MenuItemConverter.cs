/*
 * Static helpers that act on a MemoryEditor's items in SortOptions (ToolboxFactory entries) and on
 * ViewActivator (BookmarkProvider entries), which share an index from 0 to ProcessFile - 1. Most
 * methods first check bits of editor.childLog or editor.dataLength and return early when a
 * required bit is clear. Several walk the items in runs whose end positions come from
 * editor.DeleteLine. SortDevice runs SelectDevice, TemplateAttribute.ListNetwork, FormatSolution
 * (which runs ReduceDeployment), optionally ServerStream.UnregisterClient, and finally
 * ListNetwork. ClearProject runs SelectSolution, ClearToolbar and HideGroup in that order.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal partial class MenuItemConverter
    {
        /// <summary>
        /// Passes the LoadToolbox value of the context's RegisterOptions straight to the editor's
        /// FindDomain.
        /// </summary>
        internal static void OrderServer(ComponentProvider context)
        {
            BitmapInvoker options = context.ReduceActivity.RegisterOptions;
            MemoryEditor editor = context.ReduceDeployment;
            int value = options.LoadToolbox;
            editor.FindDomain(value);
        }

        /// <summary>
        /// Visits each item once, calls NavigateXmlFile on it, then decides from its CloneForm
        /// category and its ResolvePane whether to call GenerateDisk on it. The inner branch can
        /// also advance the loop by one to handle the following item.
        /// </summary>
        internal static void UnregisterClient(MemoryEditor editor)
        {
            for (int index = 0; index < editor.ProcessFile; ++index)
            {
                editor.SortOptions[index].NavigateXmlFile(editor);

                int category = editor.SortOptions[index].CloneForm();

                // && binds tighter than ||, so this reads as ReduceActivity(category) == 0 OR all
                // five SelectDevice calls returning 0.
                if (FunctionStream.ReduceActivity(category) == 0 || FunctionStream.SelectDevice(5) == 0 && FunctionStream.SelectDevice(9) == 0 && FunctionStream.SelectDevice(8) == 0 && FunctionStream.SelectDevice(7) == 0 && FunctionStream.SelectDevice(29) == 0)
                {

                    if (category == 24)
                    {
                        if (FunctionStream.RebuildSolution(editor.SortOptions[index].ResolvePane, 127995, 127999))
                        {
                            editor.SortOptions[index].GenerateDisk();
                            // An item of category 24 whose ResolvePane passes this RebuildSolution
                            // check is marked and skips every other test.
                            continue;
                        }
                    }

                    if (index != 0)
                    {
                        // When index > 0 and SortDevice accepts the current pane, this branch
                        // always ends with continue, so UpdateDomain is never tried for that item.
                        // GenerateDisk runs only if the previous pane also passes SortDevice and
                        // the previous item's PublishDevice() is false.
                        if (FunctionStream.SortDevice(editor.SortOptions[index].ResolvePane))
                        {
                            if (!FunctionStream.SortDevice(editor.SortOptions[index - 1].ResolvePane) || editor.SortOptions[index - 1].PublishDevice())
                            {
                                continue;
                            }

                            editor.SortOptions[index].GenerateDisk();
                            continue;
                        }
                    }

                    if (editor.SortOptions[index].UpdateDomain())
                    {
                        editor.SortOptions[index].GenerateDisk();

                        // The bounds check keeps index + 1 inside the ProcessFile items before the
                        // next entry is read.
                        if (index + 1 < editor.ProcessFile)
                        {
                            if (ViewList.ReduceActivity(editor.SortOptions[index + 1].ResolvePane))
                            {
                                // Advancing index here means the loop's own ++index skips that
                                // item, so it gets NavigateXmlFile and GenerateDisk only once,
                                // here.
                                ++index;
                                editor.SortOptions[index].NavigateXmlFile(editor);
                                editor.SortOptions[index].GenerateDisk();
                            }
                        }
                    }
                    else if (FunctionStream.RebuildSolution(editor.SortOptions[index].ResolvePane, 65438, 65439, 917536, 917631))
                    {
                        editor.SortOptions[index].GenerateDisk();
                    }
                }
            }
        }

        /// <summary>
        /// Inserts one extra item with ResolvePane 9676 ahead of the current items. It returns
        /// without change when dataLength bit 16 is set, bit 1 is clear, FindEmulator[0] is
        /// nonzero, or the first item's ProcessDisk() is false.
        /// </summary>
        internal static void ViewStream(MemoryEditor editor, OtfFont font)
        {
            if ((editor.dataLength & 16) != 0)
            {
                return;
            }

            if ((editor.dataLength & 1) == 0 || editor.FindEmulator[0] != 0 || !editor.SortOptions[0].ProcessDisk())
            {
                return;
            }

            // JoinStub returning -1 ends the method before the editor is touched, so no item is
            // added.
            if (font.JoinStub(9676, null) == -1)
            {
                return;
            }

            ToolboxFactory template = new ToolboxFactory() { ResolvePane = 9676 };
            // The template is passed to NavigateXmlFile before the inserted copy is built from it.
            template.NavigateXmlFile(editor);

            editor.JoinEditor();
            editor.BuildBuilder = 0;

            ToolboxFactory inserted = new ToolboxFactory(template);
            // LoadDirectory and RegisterAction are read from ToggleImage(0) after JoinEditor has
            // run and BuildBuilder has been reset to 0.
            inserted.LoadDirectory = editor.ToggleImage(0).LoadDirectory;
            inserted.RegisterAction = editor.ToggleImage(0).RegisterAction;

            editor.SplitPane(inserted);

            editor.DeployOutline();
        }

        /// <summary>
        /// Requires childLog bit 1. It splits the items into consecutive runs [start, end) and
        /// hands each run to EnablePath when ProcessDisk is 0, otherwise to QuoteXmlFile.
        /// </summary>
        internal static void RebuildSolution(MemoryEditor editor)
        {
            if ((editor.childLog & 1) == 0)
            {
                return;
            }

            ToolboxFactory.ActivatorContext activator = new ToolboxFactory.ActivatorContext();

            int count;
            int start;
            int end;
            if (editor.ProcessDisk == 0)
            {
                count = editor.ProcessFile;
                start = 0;
                // With zero items, end is 0 and the loop below never runs. DeleteLine is never
                // called with a start that equals count.
                end = count != 0 ? editor.DeleteLine(0, activator) : 0;

                // The loop only advances if DeleteLine returns a value greater than start whenever
                // start < count.
                while (start < count)
                {
                    editor.EnablePath(start, end);
                    start = end;
                    end = editor.DeleteLine(start, activator);
                }
            }
            else
            {
                // This branch walks the runs exactly as the first one does. Only the call made for
                // each run differs.
                int total = editor.ProcessFile;
                int first = 0;
                int last = total != 0 ? editor.DeleteLine(0, activator) : 0;
                while (first < total)
                {
                    editor.QuoteXmlFile(first, last);
                    first = last;
                    last = editor.DeleteLine(first, activator);
                }
            }
        }

        /// <summary>
        /// Compares the editor's current scope (CloneForm.uriCache) with one derived from
        /// CloneForm.ReduceActivity. When the test below holds, it calls ShowDockingPane and
        /// replaces the stored scope with AllocateEditor's result.
        /// </summary>
        internal static void ReduceActivity(MemoryEditor editor)
        {
            WindowScope currentScope = editor.CloneForm.uriCache;
            WindowScope resolvedScope = FunctionStream.ClearProject(editor.CloneForm.ReduceActivity);

            if (resolvedScope == WindowScope.handlerInitialized)
            {
                if (currentScope == WindowScope.uriCache)
                {
                    bool hasMarks = false;
                    bool hasBreaking = false;
                    bool hasMatching = false;

                    ToolboxFactory[] items = editor.SortOptions;
                    // The scan stops at the first item whose category passes
                    // StubCollection.BuildBuilder. Marks found earlier stay set, but hasBreaking
                    // then blocks the change below.
                    for (int count = editor.ProcessFile, index = 0; index < count; ++index)
                    {
                        int category = items[index].CloneForm();
                        if (category == 13)
                        {
                            hasMarks = true;
                        }
                        else if (StubCollection.BuildBuilder(category))
                        {
                            hasBreaking = true;
                            break;
                        }
                        else if (FunctionStream.SortDevice(items[index].ResolvePane))
                        {
                            hasMatching = true;
                        }
                    }

                    // Example: current is uriCache, the derived scope is handlerInitialized, and
                    // the items include a category-13 item but none that passes BuildBuilder. The
                    // derived scope becomes uriCache, equal to current, so the first half of the
                    // next test fails.
                    if (hasMarks | hasMatching)
                    {
                        if (!hasBreaking)
                        {
                            resolvedScope = WindowScope.uriCache;
                        }
                    }
                }
            }

            // Read as (LoadToolbox(current) && current differs from a nonzero resolved scope) OR
            // (UpdatePath(current) && current is not cancelPosition).
            if (FunctionStream.LoadToolbox(currentScope) && (currentScope != resolvedScope && resolvedScope != 0) || FunctionStream.UpdatePath(currentScope) && currentScope != WindowScope.cancelPosition)
            {
                editor.ShowDockingPane(new ToolboxFactory.ActivatorContext(), editor.ProcessDisk == 1);
                editor.CloneForm.uriCache = FunctionStream.AllocateEditor(editor.CloneForm.uriCache);
            }
        }

        /// <summary>
        /// Replaces item panes with alternatives from ControlContext.ClearProject and
        /// FunctionStream.ResolvePane. A replacement is kept only when
        /// context.SelectDevice.SplitPane accepts it.
        /// </summary>
        internal static void SelectDevice(ComponentProvider context)
        {
            MemoryEditor editor = context.ReduceDeployment;

            int count = editor.ProcessFile;
            ToolboxFactory[] items = editor.SortOptions;

            if (context.FormatSolution == WindowScope.handlerInitialized || context.FormatSolution == WindowScope.idCache)
            {
                int mask = context.ReduceActivity.NavigateXmlFile;

                for (int index = 0; index < count; ++index)
                {
                    int replacement = ControlContext.ClearProject(items[index].ResolvePane);

                    if (replacement != items[index].ResolvePane)
                    {
                        if (context.SelectDevice.SplitPane(replacement))
                        {
                            items[index].ResolvePane = replacement;
                            continue;
                        }
                    }

                    // Only items that kept their pane, because no different replacement existed or
                    // SplitPane rejected it, have the NavigateXmlFile mask ORed into
                    // RegisterAction.
                    items[index].RegisterAction |= mask;
                }
            }

            if (FunctionStream.UpdatePath(context.FormatSolution))
            {
                // This second pass runs only when UpdatePath holds for FormatSolution and
                // ReduceActivity.SearchToolbar is false. It sets no mask bits.
                if (!context.ReduceActivity.SearchToolbar)
                {
                    for (int index = 0; index < count; ++index)
                    {
                        int mirrored = FunctionStream.ResolvePane(items[index].ResolvePane);

                        if (mirrored != items[index].ResolvePane)
                        {
                            if (context.SelectDevice.SplitPane(mirrored))
                            {
                                items[index].ResolvePane = mirrored;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Requires childLog bit 1 and ReduceActivity.ProcessDisk. Around each item whose
        /// ResolvePane is 8260, it finds the run of adjacent category-13 items on both sides. It
        /// then either toggles that single item or quotes the whole run and ORs masks into
        /// RegisterAction.
        /// </summary>
        internal static void ReduceDeployment(ComponentProvider context)
        {
            if ((context.ReduceDeployment.childLog & 1) == 0)
            {
                return;
            }

            if (context.ReduceActivity.ProcessDisk)
            {
                MemoryEditor editor = context.ReduceDeployment;

                int beforeMask;
                int afterMask;
                // For scope uriCache or cancelPosition, the ViewActivator bit goes to the items
                // before the 8260 item and the BuildBuilder bit to those after. Any other scope
                // swaps the two sides.
                if (editor.CloneForm.uriCache == WindowScope.uriCache || editor.CloneForm.uriCache == WindowScope.cancelPosition)
                {
                    beforeMask = context.ReduceActivity.ViewActivator | context.ReduceActivity.DetachConnection;
                    afterMask = context.ReduceActivity.DetachConnection | context.ReduceActivity.BuildBuilder;
                }
                else
                {
                    beforeMask = context.ReduceActivity.DetachConnection | context.ReduceActivity.BuildBuilder;
                    afterMask = context.ReduceActivity.ViewActivator | context.ReduceActivity.DetachConnection;
                }

                int count = editor.ProcessFile;
                ToolboxFactory[] items = editor.SortOptions;

                for (int index = 0; index < count; ++index)
                {
                    if (items[index].ResolvePane == 8260)
                    {
                        int start = index;
                        int end = index + 1;

                        // start moves left and end moves right over category-13 items, so [start,
                        // end) spans the whole run including the item at index.
                        while (start != 0 && items[start - 1].CloneForm() == 13)
                        {
                            --start;
                        }

                        while (end < count && items[end].CloneForm() == 13)
                        {
                            ++end;
                        }

                        // In this branch, both ToggleTreeNode calls cover the one-item range
                        // [index, index + 1). When neither side has category-13 items, that range
                        // is toggled twice.
                        if (start == index || end == index + 1)
                        {
                            if (start == index)
                            {
                                editor.ToggleTreeNode(start, start + 1);
                            }

                            if (end == index + 1)
                            {
                                editor.ToggleTreeNode(end - 1, end);
                            }
                        }
                        else
                        {
                            // Example: categories 13, 13, the 8260 item, 13 at indices 0 to 3 give
                            // start 0 and end 4. Items 0 and 1 get beforeMask, item 2 gets
                            // DetachConnection, and item 3 gets afterMask.
                            editor.QuoteXmlFile(start, end);

                            for (int before = start; before < index; ++before)
                            {
                                items[before].RegisterAction |= beforeMask;
                            }

                            items[index].RegisterAction |= context.ReduceActivity.DetachConnection;

                            for (int after = index + 1; after < end; ++after)
                            {
                                items[after].RegisterAction |= afterMask;
                            }

                            // Setting index to end - 1 lets the loop's ++index resume right after
                            // the run, so its items are not examined again.
                            index = end - 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always runs ReduceDeployment first. It then calls AttachContext on
        /// ReduceActivity.ProcessFile only when its CheckActivity is set.
        /// </summary>
        internal static void FormatSolution(ComponentProvider context)
        {
            MemoryEditor editor = context.ReduceDeployment;

            ReduceDeployment(context);

            if (context.ReduceActivity.ProcessFile.CheckActivity)
            {
                context.ReduceActivity.ProcessFile.AttachContext(context.ReduceActivity, editor, context.SelectDevice);
            }
        }

        /// <summary>
        /// Overwrites every item's ResolvePane with its ViewActivator value, then sets the editor's
        /// SearchToolbar to ClientLayout.handlerInitialized.
        /// </summary>
        internal static void ListNetwork(MemoryEditor editor)
        {
            int count = editor.ProcessFile;
            ToolboxFactory[] items = editor.SortOptions;
            for (int index = 0; index < count; ++index)
            {
                items[index].ResolvePane = items[index].ViewActivator;
            }
            editor.SearchToolbar = ClientLayout.handlerInitialized;
        }

        /// <summary>
        /// The order matters: pane substitution in SelectDevice comes before
        /// TemplateAttribute.ListNetwork and FormatSolution. ServerStream.UnregisterClient runs
        /// only when ReduceActivity.GenerateDisk is set. The closing ListNetwork call replaces
        /// every ResolvePane with ViewActivator, so panes set by earlier steps do not survive.
        /// </summary>
        internal static void SortDevice(ComponentProvider context)
        {
            MemoryEditor editor = context.ReduceDeployment;

            SelectDevice(context);

            TemplateAttribute.ListNetwork(context.ReduceActivity, editor, context.SelectDevice);
            FormatSolution(context);

            if (context.ReduceActivity.GenerateDisk)
            {
                ServerStream.UnregisterClient(context.ReduceActivity, context.SelectDevice, editor);
            }

            ListNetwork(editor);
        }

        internal static void LoadToolbox(MemoryEditor editor)
        {
            int count = editor.ProcessFile;
            ToolboxFactory[] items = editor.SortOptions;

            for (int index = 0; index < count; ++index)
            {
                // Items of category 12 whose ExitEmulator() is false get EditGroup 8. Every other
                // item gets 2.
                int glyphClass = items[index].CloneForm() == 12 && !items[index].ExitEmulator() ? 8 : 2;
                items[index].EditGroup = (short)glyphClass;
            }
        }

        /// <summary>
        /// The scope test reads CloneForm.uriCache after ClearToolbar and HideGroup have run, so it
        /// sees any change they made.
        /// </summary>
        internal static void ClearProject(ComponentProvider context)
        {
            context.ReduceDeployment.SelectSolution();
            ClearToolbar(context);
            HideGroup(context);

            if (context.ReduceDeployment.CloneForm.uriCache == WindowScope.handlerInitialized || context.ReduceDeployment.CloneForm.uriCache == WindowScope.idCache)
            {
                context.ReduceDeployment.OpenPath();
            }
        }

        /// <summary>
        /// Requires childLog bit 32. For each DeleteLine run, it merges the low three
        /// RegisterAction bits of its items and writes the merged value back to every item in the
        /// run.
        /// </summary>
        internal static void ConnectBookmark(MemoryEditor editor)
        {
            if ((editor.childLog & 32) == 0)
            {
                return;
            }

            bool adjustFlags = (editor.dataLength & 128) != 0;
            bool clearSecond = (editor.dataLength & 64) == 0;

            ToolboxFactory[] items = editor.SortOptions;
            ToolboxFactory.BuilderInvoker builder = new ToolboxFactory.BuilderInvoker();

            int count = editor.ProcessFile;
            int start = 0;
            int end = count != 0 ? editor.DeleteLine(0, builder) : 0;

            while (start < count)
            {
                int flags = 0;

                for (int index = start; index < end; ++index)
                {
                    // Only bits 1, 2 and 4 are gathered. Bits above 7 are ignored here.
                    flags |= items[index].RegisterAction & 7;
                }

                // Bit 1 clears bit 4 first, so bits 1 | 2 are added only when bit 1 was absent.
                // Examples: 4 becomes 7, 5 becomes 1, 6 becomes 7.
                if (adjustFlags)
                {
                    if ((flags & 1) != 0)
                    {
                        flags &= ~4;
                    }

                    if ((flags & 4) != 0)
                    {
                        flags |= 3;
                    }
                }

                // When dataLength bit 64 is clear, bit 2 is removed last, so for example 7 becomes
                // 5.
                if (clearSecond)
                {
                    flags &= ~2;
                }

                for (int index = start; index < end; ++index)
                {
                    // This assigns the whole RegisterAction value, so any bits above the low three
                    // that an item had are dropped.
                    items[index].RegisterAction = flags;
                }

                start = end;
                end = editor.DeleteLine(start, builder);
            }
        }

        /// <summary>
        /// Subtracts the provider's ListNetwork from LoadToolbox and its SortDevice from
        /// UpdatePath.
        /// </summary>
        internal static void RegisterAction(BookmarkProvider provider)
        {
            provider.LoadToolbox -= provider.ListNetwork;
            provider.UpdatePath -= provider.SortDevice;
        }

        /// <summary>
        /// Zeroes the two values that RegisterAction subtracts.
        /// </summary>
        internal static void LoadDirectory(BookmarkProvider provider)
        {
            provider.ListNetwork = 0;
            provider.SortDevice = 0;
        }

        /// <summary>
        /// For each item whose SearchToolbar() is true, it works on the BookmarkProvider at the
        /// same index. Subtraction has to come before zeroing, because zeroing first would make the
        /// subtraction subtract nothing.
        /// </summary>
        internal static void EditGroup(MemoryEditor editor, bool unregister)
        {
            int count = editor.ProcessFile;
            ToolboxFactory[] items = editor.SortOptions;
            for (int index = 0; index < count; ++index)
            {
                if (items[index].SearchToolbar())
                {
                    if (unregister)
                    {
                        RegisterAction(editor.ViewActivator[index]);
                    }
                    LoadDirectory(editor.ViewActivator[index]);
                }
            }
        }

        /// <summary>
        /// Requires childLog bit 2 and dataLength bits 4 and 8 clear. It zeroes four provider
        /// values for every item whose ExitEmulator() is true.
        /// </summary>
        internal static void DisposeAspect(MemoryEditor editor)
        {
            if ((editor.childLog & 2) == 0 || (editor.dataLength & 4) != 0 || (editor.dataLength & 8) != 0)
            {
                return;
            }

            int count = editor.ProcessFile;
            ToolboxFactory[] items = editor.SortOptions;
            BookmarkProvider[] providers = editor.ViewActivator;
            int index = 0;

            for (; index < count; ++index)
            {
                if (items[index].ExitEmulator())
                {
                    providers[index].ListNetwork = 0;
                    providers[index].SortDevice = 0;

                    providers[index].LoadToolbox = 0;
                    providers[index].UpdatePath = 0;
                }
            }
        }

        /// <summary>
        /// Copies the item panes into a scratch array, hands it to context.SelectDevice, and stores
        /// the array's contents afterwards into the providers. It also updates each provider's
        /// LoadToolbox and UpdatePath pair through ref calls.
        /// </summary>
        internal static void ClearToolbar(ComponentProvider context)
        {
            WindowScope scope = context.ReduceDeployment.CloneForm.uriCache;

            int count = context.ReduceDeployment.ProcessFile;
            ToolboxFactory[] items = context.ReduceDeployment.SortOptions;
            BookmarkProvider[] providers = context.ReduceDeployment.ViewActivator;

            int[] values = new int[count];

            if (scope == WindowScope.uriCache || scope == WindowScope.handlerInitialized)
            {
                for (int index = 0; index < count; ++index)
                {
                    values[index] = items[index].ResolvePane;
                }

                // values is read back after this call, so whatever the call leaves in the array is
                // what the providers receive.
                context.SelectDevice.SearchToolbar(values);

                for (int index = 0; index < count; ++index)
                {
                    providers[index].FormatSolution = values[index];
                    providers[index].ListNetwork = values[index];
                }

                if (context.SelectDevice.CloseStore)
                {
                    int first;
                    int second;

                    for (int index = 0; index < count; ++index)
                    {
                        first = providers[index].LoadToolbox;
                        second = providers[index].UpdatePath;

                        // FindEmulator is given the item's ResolvePane, not the entry from values.
                        // It updates LoadToolbox and UpdatePath through ref, and the two results
                        // are stored back.
                        context.SelectDevice.FindEmulator(items[index].ResolvePane, ref first, ref second);

                        providers[index].LoadToolbox = first;
                        providers[index].UpdatePath = second;
                    }
                }
            }
            else
            {
                int first;
                int second;

                for (int index = 0; index < count; ++index)
                {
                    values[index] = items[index].ResolvePane;
                }

                // In this branch, the results go only to SortDevice. The LoadToolbox and
                // UpdatePath pair is always updated through PublishDevice, with no CloseStore
                // check.
                context.SelectDevice.SaveConnection(values);

                for (int index = 0; index < count; ++index)
                {
                    providers[index].SortDevice = values[index];
                }

                for (int index = 0; index < count; ++index)
                {
                    first = providers[index].LoadToolbox;
                    second = providers[index].UpdatePath;

                    context.SelectDevice.PublishDevice(items[index].ResolvePane, ref first, ref second);

                    providers[index].LoadToolbox = first;
                    providers[index].UpdatePath = second;
                }
            }

            // When childLog bit 4 is set, ServerStream.ViewStream runs after the provider values
            // have been written.
            if ((context.ReduceDeployment.childLog & 4) != 0)
            {
                ServerStream.ViewStream(context.ReduceActivity, context.SelectDevice, context.ReduceDeployment);
            }
        }

        /// <summary>
        /// Requires childLog bit 2 and dataLength bit 4 clear. It either sets the pane of every
        /// item whose ExitEmulator() is true to one shared value, or falls back to QuoteReference.
        /// </summary>
        internal static void OrderVector(MemoryEditor editor, OtfFont font)
        {
            if ((editor.childLog & 2) == 0 || (editor.dataLength & 4) != 0)
            {
                return;
            }

            int count = editor.ProcessFile;
            ToolboxFactory[] items = editor.SortOptions;

            // A nonzero SaveConnection is used as is. Only when it is 0 is the font looked up for
            // the space character, and a result of -1 is turned into 0.
            int spaceGlyph = editor.SaveConnection;

            if (spaceGlyph == 0)
            {
                spaceGlyph = font.SelectToolbox(' ', null);
                if (spaceGlyph == -1)
                {
                    spaceGlyph = 0;
                }
            }

            // The direct substitution returns early. QuoteReference runs only when dataLength bit
            // 8 is set or no nonzero value was found.
            if ((editor.dataLength & 8) == 0 && spaceGlyph != 0)
            {
                for (int index = 0; index < count; ++index)
                {
                    if (items[index].ExitEmulator())
                    {
                        items[index].ResolvePane = spaceGlyph;
                    }
                }
                return;
            }

            editor.QuoteReference(new ToolboxFactory.MenuItemContext());
        }
    }
}
