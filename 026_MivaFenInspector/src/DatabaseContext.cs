/*
 * Resolves the entries of a PackageSettings sequence against a NetworkDictionary and writes each
 * result into the entry's FreeView. RemoveProcess is the entry point. It builds a MethodSettings
 * context from the helper's options, resets the ShowConnection cursor and walks OrderComponent up
 * to ExitToolbar in segments. Each segment is looked up in one batch through DetachClient, or
 * entry by entry through AttachDrive, or through EditConfig. AttachDrive falls back to the
 * recursive ReplaceComponent, which writes results through NavigateXmlFile; AttachDrive itself
 * writes through SaveLine. After the walk, RemoveProcess runs up to three passes over the whole
 * sequence, steered by the pending flag, the mode and the categorySet bits that AttachDrive sets.
 */
namespace MivaFen.Inspector
{
    internal partial class DatabaseContext
    {
        /// <summary>
        /// Looks up the item's JoinEmulator key and stores the result in its FreeView, passing null
        /// as the second argument like every other AddStub call here.
        /// </summary>
        internal static void OrderPartition(VectorTree item, NetworkDictionary dictionary)
        {
            item.FreeView = dictionary.AddStub(item.JoinEmulator, null);
        }

        /// <summary>
        /// Writes the value onto the current command before calling OpenQueue(index), then hands
        /// settings to ShowConnection on the object returned by IncreaseDockingPane.
        /// </summary>
        internal static void NavigateXmlFile(PackageSettings settings, int index, int value)
        {
            var command = settings.LoadCommand();

            command.FreeView = value;

            settings.OpenQueue(index);

            settings.IncreaseDockingPane().ShowConnection(settings);
        }
        
        /// <summary>
        /// Records the value on the current command, then calls AttachBitmap. AttachDrive uses this
        /// on each of its plain exits.
        /// </summary>
        internal static void SaveLine(PackageSettings settings, int value)
        {
            settings.LoadCommand().FreeView = value;

            var attached = settings.AttachBitmap();
        }

        /// <summary>
        /// Called by AttachDrive when ReplaceComponent reports success, in place of writing a
        /// single value.
        /// </summary>
        internal static void RebuildAddin(PackageSettings settings)
        {
            settings.CheckAddin();
        }

        /// <summary>
        /// Recursively splits an entry's key with context.ExitAssistant into a first and a second
        /// part and resolves both parts in the dictionary. If the parts can be written, it writes
        /// them through NavigateXmlFile and returns a code; otherwise it recurses on the first
        /// part. Callers compare the result unsigned against a looked-up threshold to decide
        /// whether the entry was handled.
        /// </summary>
        internal static int ReplaceComponent(MethodSettings context, bool strict, int index)
        {
            // ExitAssistant overwrites first and second through its out parameters before they are
            // read, so only firstValue and secondValue keep these starting values.
            var first = PaneManagerContextEditor.SaveLine(1466722);

            var second = PaneManagerContextEditor.SaveLine(1466726);

            var firstValue = PaneManagerContextEditor.SaveLine(1466730);

            var secondValue = PaneManagerContextEditor.SaveLine(1466734);

            var settings = context.EditConfig;

            var dictionary = context.RemoveProcess;

            // The early return depends on the split. If ExitAssistant fails, only a looked-up
            // constant decides. If second is 0, another constant decides. Otherwise second is
            // resolved, which also stores secondValue for the later writes, and the result is
            // compared with a constant.
            if (!context.ExitAssistant(index, out first, out second)
                    ? PaneManagerContextEditor.SaveLine(1466746) != 0
                    : second == 0
                          ? PaneManagerContextEditor.SaveLine(1466742) != 0
                          : (secondValue = dictionary.AddStub(second, null)) == PaneManagerContextEditor.SaveLine(1466738))
            {
                return PaneManagerContextEditor.SaveLine(1466750);
            }

            // The first part is resolved only after the early-exit test has passed.
            firstValue = dictionary.AddStub(first, null);

            // If not strict, a constant decides this branch. If strict, the branch depends on
            // whether firstValue equals a looked-up value.
            if (!strict
                    ? PaneManagerContextEditor.SaveLine(1466762) != 0
                    : (firstValue == PaneManagerContextEditor.SaveLine(1466754) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1466758))
            {
                NavigateXmlFile(settings, first, firstValue);

                // The cast to uint makes a negative second compare as very large, so it passes
                // this threshold test.
                if ((uint) second > (uint) PaneManagerContextEditor.SaveLine(1466766))
                {
                    NavigateXmlFile(settings, second, secondValue);

                    return PaneManagerContextEditor.SaveLine(1466770);
                }

                return PaneManagerContextEditor.SaveLine(1466774);
            }

            // Recurses on the first part alone. The depth depends on how far ExitAssistant keeps
            // splitting.
            var nested = ReplaceComponent(context, strict, first);

            if ((uint) nested > (uint) PaneManagerContextEditor.SaveLine(1466778))
            {
                if ((uint) second > (uint) PaneManagerContextEditor.SaveLine(1466782))
                {
                    NavigateXmlFile(settings, second, secondValue);

                    // The second part is written only after the nested call succeeds, and the
                    // returned code is the nested code plus a looked-up offset.
                    return nested + PaneManagerContextEditor.SaveLine(1466786);
                }

                return nested;
            }

            // The recursion failed, so the same firstValue test as the strict branch is tried
            // again before giving up.
            if ((firstValue == PaneManagerContextEditor.SaveLine(1466790) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1466794))
            {
                NavigateXmlFile(settings, first, firstValue);

                if ((uint) second > (uint) PaneManagerContextEditor.SaveLine(1466798))
                {
                    NavigateXmlFile(settings, second, secondValue);

                    return PaneManagerContextEditor.SaveLine(1466802);
                }

                return PaneManagerContextEditor.SaveLine(1466806);
            }

            return PaneManagerContextEditor.SaveLine(1466810);
        }

        /// <summary>
        /// Resolves the entry at the cursor (LoadCommand) and finishes it with exactly one write.
        /// Tries, in order: a direct lookup; the recursive ReplaceComponent; a second lookup; a
        /// resolver from ServerConverter.DetachStore; a fixed fallback key for one particular
        /// index. If none applies, it saves the last looked-up value.
        /// </summary>
        internal static void AttachDrive(MethodSettings context, bool strict)
        {
            var settings = context.EditConfig;

            var index = settings.LoadCommand().JoinEmulator;

            var value = context.RemoveProcess.AddStub(index, null);

            // missing comes from two comparisons with looked-up values. The next test then may
            // swap value for context.DisposeMethod.
            var missing = (value == PaneManagerContextEditor.SaveLine(1466814) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1466818);

            if ((missing ? 1 : 0) == PaneManagerContextEditor.SaveLine(1466822))
            {
                value = context.DisposeMethod;
            }

            // Both operands are already bools, so the non-short-circuit & evaluates nothing extra.
            if (strict & missing)
            {
                SaveLine(settings, value);

                return;
            }

            // Rather than a plain value, a successful split is handed to RebuildAddin.
            if ((uint) ReplaceComponent(context, strict, index) > (uint) PaneManagerContextEditor.SaveLine(1466826))
            {
                RebuildAddin(settings);

                return;
            }

            // The lookup is repeated after ReplaceComponent has run, and missing is recomputed
            // from the new result.
            value = context.RemoveProcess.AddStub(index, null);

            missing = (value == PaneManagerContextEditor.SaveLine(1466830) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1466834);

            if ((missing ? 1 : 0) == PaneManagerContextEditor.SaveLine(1466838))
            {
                value = context.DisposeMethod;
            }

            // This check compares strict with a looked-up value instead of testing it directly, so
            // its strictness condition can differ from the earlier check.
            if ((strict ? 1 : 0) == PaneManagerContextEditor.SaveLine(1466842) & missing)
            {
                SaveLine(settings, value);

                return;
            }

            if (settings.LoadCommand().ViewVector())
            {
                var resolver = ServerConverter.DetachStore(index);

                int replacement;

                int found;

                // The || short-circuits, so the dictionary is queried only when resolver is
                // nonzero. Either branch leaves replacement assigned before it is used.
                if (resolver == 0 ||
                    (replacement = context.RemoveProcess.AddStub(PaneManagerContextEditor.SaveLine(1466846), null)) ==
                    PaneManagerContextEditor.SaveLine(1466850))
                {
                    found = (uint) (replacement = settings.QuoteComponent) > (uint) PaneManagerContextEditor.SaveLine(1466854) ? 1 : 0;
                }
                else
                {
                    found = PaneManagerContextEditor.SaveLine(1466858);
                }

                if (found != 0)
                {
                    settings.LoadCommand().QuoteComponent(resolver);

                    SaveLine(settings, replacement);

                    // These bits in categorySet are what later enables the ExitImage pass in
                    // RemoveProcess.
                    settings.categorySet |= PaneManagerContextEditor.SaveLine(1466862);

                    return;
                }
            }

            // For one specific index, a fixed key is looked up as a last alternative before the
            // plain value is saved.
            if (index == PaneManagerContextEditor.SaveLine(1466866))
            {
                var fallback = context.RemoveProcess.AddStub(PaneManagerContextEditor.SaveLine(1466870), null);

                if ((fallback == PaneManagerContextEditor.SaveLine(1466874) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1466878))
                {
                    SaveLine(settings, fallback);

                    return;
                }
            }

            SaveLine(settings, value);
        }

        /// <summary>
        /// First scans the range from the cursor to end. If any entry's key satisfies
        /// ServerConverter.PublishReference, the whole range goes to ToggleDatabase. Otherwise each
        /// entry is resolved with AttachDrive.
        /// </summary>
        internal static void EditConfig(MethodSettings context, int end, bool strict)
        {
            var settings = context.EditConfig;

            for (var i = settings.ShowConnection; i < end; i += PaneManagerContextEditor.SaveLine(1466922))
            {
                if (
                    ServerConverter.PublishReference(
                        settings.OrderComponent[i].JoinEmulator))
                {
                    ToggleDatabase(context, end, strict);

                    return;
                }
            }

            // The loop ends only because each AttachDrive call moves ShowConnection forward.
            while (settings.ShowConnection < end)
            {
                AttachDrive(context, strict);
            }
        }

        /// <summary>
        /// Drives the whole resolution of settings against the dictionary, then runs the range,
        /// ExitImage and merge passes.
        /// </summary>
        internal static void RemoveProcess(MethodHelper helper, PackageSettings settings,
                                           NetworkDictionary dictionary)
        {
            // Nothing is done when the entry count equals this looked-up value.
            if (settings.ExitToolbar == PaneManagerContextEditor.SaveLine(1466926))
            {
                return;
            }

            var mode = helper.ExitToolbar.AddStub;

            // A mode equal to the looked-up value is replaced by one of two modes, chosen by
            // helper.LoadReference.
            if ((int) mode == PaneManagerContextEditor.SaveLine(1466930))
            {
                mode = helper.LoadReference
                        ? (ClientResolver) PaneManagerContextEditor.SaveLine(1466934)
                        : (ClientResolver) PaneManagerContextEditor.SaveLine(1466938);
            }

            MethodSettings.SolutionSite site = null;

            // The site and toolbox variants are picked from the SaveEmulator and FindIcon option
            // flags and passed into the shared context.
            if (helper.ExitToolbar.SaveEmulator)
            {
                site = new MethodSettings.ProcessCollection(helper.ExitToolbar);
            }
            else
            {
                site = new MethodSettings.SelectionStream();
            }

            MethodSettings.ToolboxSet toolbox = null;

            if (helper.ExitToolbar.FindIcon)
            {
                toolbox = new MethodSettings.PaneAttribute(helper.ExitToolbar);
            }
            else
            {
                toolbox = new MethodSettings.ConditionHelper();
            }

            var context = new MethodSettings(helper, settings, dictionary,
                                       settings.ChangeDomain, site, toolbox);

            var isFirstMode = (int) mode == PaneManagerContextEditor.SaveLine(1466942);

            // The nested ternaries reduce to a bool: the first mode selects one constant, the next
            // mode another, and any other mode depends on comparing the mode with a third value.
            var batch = (isFirstMode
                             ? PaneManagerContextEditor.SaveLine(1466962)
                             : (int) mode == PaneManagerContextEditor.SaveLine(1466946)
                                   ? PaneManagerContextEditor.SaveLine(1466958)
                                   : ((int) mode == PaneManagerContextEditor.SaveLine(1466950) ? 1 : 0) ==
                                     PaneManagerContextEditor.SaveLine(1466954)
                                         ? 1
                                         : 0) != 0;

            var pending = PaneManagerContextEditor.SaveLine(1466966) != 0;

            // DetachClient is called before the cursor is reset to the start.
            settings.DetachClient();

            var count = settings.ExitToolbar;

            settings.ShowConnection = PaneManagerContextEditor.SaveLine(1466970);

            do
            {
                // The segment end is found by scanning forward to the first entry whose
                // DetachRegistry is true, then stepping back when the scan stopped before count.
                var end = settings.ShowConnection + PaneManagerContextEditor.SaveLine(1466974);

                for (; end < count; end += PaneManagerContextEditor.SaveLine(1466978))
                {
                    if (settings.OrderComponent[end].DetachRegistry())
                    {
                        break;
                    }
                }

                if (end < count)
                {
                    end -= PaneManagerContextEditor.SaveLine(1466982);
                }

                if (batch)
                {
                    // Every key of the segment is gathered into one array so the dictionary
                    // resolves them in a single DetachClient call. If end equals the cursor, the
                    // array is empty.
                    var keys = new int[end - settings.ShowConnection];

                    for (var i = PaneManagerContextEditor.SaveLine(1466986); i < keys.Length; i += PaneManagerContextEditor.SaveLine(1466990))
                    {
                        keys[i] = settings.OrderComponent[settings.ShowConnection + i].JoinEmulator;
                    }

                    var values = dictionary.DetachClient(keys, null);

                    // Only values.Length results are written back, so a shorter reply leaves later
                    // entries for AttachDrive.
                    for (var i = PaneManagerContextEditor.SaveLine(1466994); i < values.Length; i += PaneManagerContextEditor.SaveLine(1466998))
                    {
                        settings.OrderComponent[settings.ShowConnection + i].FreeView = values[i];
                    }

                    // When PublishPane rejects the batch, the whole do-loop ends and the remaining
                    // entries are skipped before the post passes.
                    if ((settings.PublishPane(values.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1467002))
                    {
                        break;
                    }
                }

                while (settings.ShowConnection < end)
                {
                    // batch is passed as the strict flag, so batched segments take AttachDrive's
                    // strict shortcuts.
                    AttachDrive(context, batch);
                }

                if (settings.ShowConnection == count)
                {
                    break;
                }

                // pending is reassigned here, so the range pass below depends on whether any
                // iteration reached this point.
                pending = PaneManagerContextEditor.SaveLine(1467006) != 0;

                end = settings.ShowConnection + PaneManagerContextEditor.SaveLine(1467010);

                // This scan finds the next segment end, where the DetachRegistry result matches a
                // looked-up value. EditConfig then resolves up to that end, with isFirstMode as
                // its strict flag.
                for (; end < count; end += PaneManagerContextEditor.SaveLine(1467018))
                {
                    if ((settings.OrderComponent[end].DetachRegistry() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1467014))
                    {
                        break;
                    }
                }

                EditConfig(context, end, isFirstMode);
            } while (settings.ShowConnection < count);

            // DeployNode follows the main loop, as DetachClient preceded it.
            var deployed = settings.DeployNode();

            if ((pending ? 1 : 0) == PaneManagerContextEditor.SaveLine(1467022))
            {
                count = settings.ExitToolbar;

                var items = settings.OrderComponent;

                var start = PaneManagerContextEditor.SaveLine(1467026);

                // Finds runs of consecutive items whose BuildBitmap differs from a looked-up
                // value. Runs no longer than a limit get QuoteToolbox with a fresh
                // EditorDictionary, plus TestSelection when ProcessControl is set.
                while (start < count)
                {
                    if (items[start].BuildBitmap() != PaneManagerContextEditor.SaveLine(1467030))
                    {
                        var stop = start + PaneManagerContextEditor.SaveLine(1467034);

                        for (; stop < count; stop += PaneManagerContextEditor.SaveLine(1467042))
                        {
                            if (items[stop].BuildBitmap() == PaneManagerContextEditor.SaveLine(1467038))
                            {
                                break;
                            }
                        }

                        if (stop - start <= PaneManagerContextEditor.SaveLine(1467046))
                        {
                            settings.QuoteToolbox(start, stop, new VectorTree.EditorDictionary());

                            if (helper.ExitToolbar.ProcessControl)
                            {
                                helper.ExitToolbar.TestSelection(helper, settings, start, stop);
                            }
                        }

                        // start jumps to the end of the run, so no item is examined twice.
                        start = stop;
                    }

                    start += PaneManagerContextEditor.SaveLine(1467050);
                }
            }

            // This runs only when AttachDrive has set the flag bits in categorySet. An item is
            // flagged with ExitImage when its key matches and the BuildBitmap values of its
            // neighbours compare as required.
            if ((uint) (settings.categorySet & PaneManagerContextEditor.SaveLine(1467054)) > (uint) PaneManagerContextEditor.SaveLine(1467058))
            {
                count = settings.ExitToolbar;

                var items = settings.OrderComponent;

                for (var i = PaneManagerContextEditor.SaveLine(1467062); i + PaneManagerContextEditor.SaveLine(1467098) < count;
                     i += PaneManagerContextEditor.SaveLine(1467094))
                {
                    if ((items[i].JoinEmulator != PaneManagerContextEditor.SaveLine(1467066)
                             ? PaneManagerContextEditor.SaveLine(1467090)
                             : items[i + PaneManagerContextEditor.SaveLine(1467070)].BuildBitmap() == 0
                                   ? PaneManagerContextEditor.SaveLine(1467086)
                                   : (items[i - PaneManagerContextEditor.SaveLine(1467074)].BuildBitmap() >
                                      items[i + PaneManagerContextEditor.SaveLine(1467078)].BuildBitmap()
                                          ? 1
                                          : 0) == PaneManagerContextEditor.SaveLine(1467082)
                                         ? 1
                                         : 0) != 0)
                    {
                        items[i].ExitImage();
                    }
                }
            }

            // The merge pass re-walks the sequence with DetachClient. When an anchor entry and the
            // current entry combine through context.EditSymbol into a key the dictionary resolves,
            // the anchor is rewritten in place rather than a new entry being pushed.
            if ((pending
                     ? PaneManagerContextEditor.SaveLine(1467114)
                     : (int) mode == PaneManagerContextEditor.SaveLine(1467102)
                           ? PaneManagerContextEditor.SaveLine(1467110)
                           : (int) mode == PaneManagerContextEditor.SaveLine(1467106)
                                 ? 1
                                 : 0) != 0)
            {
                settings.DetachClient();

                count = settings.ExitToolbar;

                var anchor = PaneManagerContextEditor.SaveLine(1467118);

                var attached = settings.AttachBitmap();

                while (settings.ShowConnection < count)
                {
                    var key = PaneManagerContextEditor.SaveLine(1467122);

                    var value = PaneManagerContextEditor.SaveLine(1467126);

                    if (settings.LoadCommand().DetachRegistry())
                    {
                        int merge;

                        // Because of short-circuiting, EditSymbol is called only when the anchor
                        // is the last built entry or the last entry's BuildBitmap is below the
                        // current one.
                        if ((anchor == settings.EditBuilder - PaneManagerContextEditor.SaveLine(1467130) ||
                             settings.IncreaseDockingPane().BuildBitmap() <
                             settings.LoadCommand().BuildBitmap()) && context.EditSymbol(
                                 settings.FreeView[anchor].JoinEmulator,
                                 settings.LoadCommand().JoinEmulator,
                                 out key))
                        {
                            merge = ((value = dictionary.AddStub(key, null)) == PaneManagerContextEditor.SaveLine(1467134) ? 1 : 0) ==
                                    PaneManagerContextEditor.SaveLine(1467138)
                                        ? 1
                                        : 0;
                        }
                        else
                        {
                            merge = PaneManagerContextEditor.SaveLine(1467142);
                        }

                        if (merge != 0)
                        {
                            // AttachBitmap is checked before any merge state is written, so a
                            // break leaves the anchor untouched.
                            if ((settings.AttachBitmap() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1467146))
                            {
                                break;
                            }

                            // SavePage and the EditBuilder decrement run before the anchor is
                            // overwritten with the merged key and value.
                            settings.SavePage(anchor, settings.EditBuilder);

                            settings.EditBuilder -= PaneManagerContextEditor.SaveLine(1467150);

                            settings.FreeView[anchor].JoinEmulator = key;

                            settings.FreeView[anchor].FreeView = value;

                            settings.FreeView[anchor].ShowConnection(settings);

                            // continue skips the anchor update below, so later entries can merge
                            // into the same anchor.
                            continue;
                        }
                    }

                    if ((settings.AttachBitmap() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1467154))
                    {
                        break;
                    }

                    if (settings.IncreaseDockingPane().BuildBitmap() == PaneManagerContextEditor.SaveLine(1467158))
                    {
                        // The anchor moves to the last built entry only when that entry's
                        // BuildBitmap equals a looked-up value.
                        anchor = settings.EditBuilder - PaneManagerContextEditor.SaveLine(1467162);
                    }
                }

                settings.DeployNode();
            }
        }
    }
}
