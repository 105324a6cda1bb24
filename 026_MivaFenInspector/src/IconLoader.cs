/*
 * Classifies each item of a PackageSettings run with a table-driven state machine and emits a
 * fixed script of calls to a StubLoader. SelectMenu turns an item into a class,
 * ResourceSettings.lineAvailable maps the current state and that class to a transition, and each
 * transition sets the current item's OrderComponent and can rewrite the previous one. The static
 * QuoteWindow runs ResolveXmlFile, then optionally CleanSolution, then uses the final
 * OrderComponent values as indices, so those steps must stay in that order. The static constructor
 * builds nextVersion and activeWindow once; ExtractTemplate and DetachForm read them.
 */
namespace MivaFen.Inspector
{
    internal partial class IconLoader : PluginManager
    {
        /// <summary>
        /// Written at seven looked-up positions by the static constructor; ExtractTemplate indexes
        /// it with its loop counter, so the loop bounds must stay within its length.
        /// </summary>
        private static uint[] nextVersion;
        /// <summary>
        /// Searched by DetachForm with Array.IndexOf, which yields -1 when the value is absent.
        /// </summary>
        private static int[] activeWindow;
        /// <summary>
        /// Each flag is true exactly when its looked-up value is nonzero; the last two fields take
        /// the looked-up integer cast to their enum types, and such a cast does not check the
        /// value, so an undefined value is stored as is.
        /// </summary>
        internal IconLoader()
        {
            childVariable = PaneManagerContextEditor.SaveLine(1498284) != 0;
            messageCollection = PaneManagerContextEditor.SaveLine(1498288) != 0;
            activeManager = PaneManagerContextEditor.SaveLine(1498292) != 0;
            addressAvailable = PaneManagerContextEditor.SaveLine(1498296) != 0;
            lockMap = PaneManagerContextEditor.SaveLine(1498300) != 0;
            rootUri = PaneManagerContextEditor.SaveLine(1498304) != 0;
            currentName = PaneManagerContextEditor.SaveLine(1498308) != 0;
            childAddress = PaneManagerContextEditor.SaveLine(1498312) != 0;
            categoryEnabled = PaneManagerContextEditor.SaveLine(1498316) != 0;
            activeMessage = (ClientResolver)PaneManagerContextEditor.SaveLine(1498320);
            managerInitialized = (DiskSettings)PaneManagerContextEditor.SaveLine(1498324);
        }
        /// <summary>
        /// Both the array length and every write position come from lookups, so a position outside
        /// the length throws here, during type initialization, and any later use of the type then
        /// fails with TypeInitializationException.
        /// </summary>
        static IconLoader()
        {
            uint[] name = new uint[PaneManagerContextEditor.SaveLine(1498328)];
            name[PaneManagerContextEditor.SaveLine(1498332)] = StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1498336), (uint)PaneManagerContextEditor.SaveLine(1498340), (uint)PaneManagerContextEditor.SaveLine(1498344), (uint)PaneManagerContextEditor.SaveLine(1498348));
            name[PaneManagerContextEditor.SaveLine(1498352)] = StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1498356), (uint)PaneManagerContextEditor.SaveLine(1498360), (uint)PaneManagerContextEditor.SaveLine(1498364), (uint)PaneManagerContextEditor.SaveLine(1498368));
            name[PaneManagerContextEditor.SaveLine(1498372)] = StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1498376), (uint)PaneManagerContextEditor.SaveLine(1498380), (uint)PaneManagerContextEditor.SaveLine(1498384), (uint)PaneManagerContextEditor.SaveLine(1498388));
            name[PaneManagerContextEditor.SaveLine(1498392)] = StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1498396), (uint)PaneManagerContextEditor.SaveLine(1498400), (uint)PaneManagerContextEditor.SaveLine(1498404), (uint)PaneManagerContextEditor.SaveLine(1498408));
            name[PaneManagerContextEditor.SaveLine(1498412)] = StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1498416), (uint)PaneManagerContextEditor.SaveLine(1498420), (uint)PaneManagerContextEditor.SaveLine(1498424), (uint)PaneManagerContextEditor.SaveLine(1498428));
            name[PaneManagerContextEditor.SaveLine(1498432)] = StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1498436), (uint)PaneManagerContextEditor.SaveLine(1498440), (uint)PaneManagerContextEditor.SaveLine(1498444), (uint)PaneManagerContextEditor.SaveLine(1498448));
            name[PaneManagerContextEditor.SaveLine(1498452)] = StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1498456), (uint)PaneManagerContextEditor.SaveLine(1498460), (uint)PaneManagerContextEditor.SaveLine(1498464), (uint)PaneManagerContextEditor.SaveLine(1498468));
            nextVersion = name;
            int[] codes = new int[PaneManagerContextEditor.SaveLine(1498472)];
            // The new array goes to ToggleDatabase with a key before it is published to
            // activeWindow.
            PaneManagerContextEditor.ToggleDatabase(codes, 1498476);
            activeWindow = codes;
        }
        /// <summary>
        /// Masks the argument with a looked-up value and lets PackageTable.RebuildAddin judge the
        /// result against two more looked-up values; the uint-to-int cast keeps the bit pattern.
        /// </summary>
        private bool CleanAssistant(uint connectionMain)
        {
            return PackageTable.RebuildAddin((int)connectionMain & PaneManagerContextEditor.SaveLine(1497272), PaneManagerContextEditor.SaveLine(1497276), PaneManagerContextEditor.SaveLine(1497280));
        }
        /// <summary>
        /// Returns the VectorResolver class of the first argument when the test on it gives the
        /// expected 0 or 1; otherwise the second argument matters only for whether its
        /// PackageTable.ReplaceComponent bits overlap any of three AttachDrive masks, which chooses
        /// between two fixed results.
        /// </summary>
        private static int SelectMenu(int connectionMain, int managerInitialized)
        {
            int parameter = VectorResolver.SelectMenuItem(connectionMain);
            // The comparison becomes 0 or 1 and is matched against a looked-up value, so the
            // looked-up value decides whether this branch is taken on equality or on inequality.
            if ((parameter == PaneManagerContextEditor.SaveLine(1497284) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1497288))
                return parameter;
            return (PackageTable.ReplaceComponent(managerInitialized) & (PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1497292)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1497296)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1497300)))) != 0 ? PaneManagerContextEditor.SaveLine(1497308) : PaneManagerContextEditor.SaveLine(1497304);
        }
        /// <summary>
        /// Finds the item's JoinEmulator in activeWindow and compares the first match position, or
        /// -1, with a looked-up bound, then matches that boolean against an expected 0 or 1.
        /// </summary>
        private bool DetachForm(VectorTree connectionMain)
        {
            return (System.Array.IndexOf<int>(activeWindow, connectionMain.JoinEmulator) < PaneManagerContextEditor.SaveLine(1497312) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1497316);
        }
        /// <summary>
        /// Drives connectionMain.ExitAssistant through a fixed script of packed CopyLine entries,
        /// HidePartition calls that pass a new GroupLayout, an IconSettings or null, and one
        /// JoinEmulator call per nextVersion entry; only DisposeMethod.ReplaceComponent and the
        /// ReduceDialog result change the sequence.
        /// </summary>
        internal override void ExtractTemplate(StubLoader connectionMain)
        {
            connectionMain.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1497320), (uint)PaneManagerContextEditor.SaveLine(1497324), (uint)PaneManagerContextEditor.SaveLine(1497328), (uint)PaneManagerContextEditor.SaveLine(1497332)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1497336), (uint)PaneManagerContextEditor.SaveLine(1497340));
            connectionMain.ExitAssistant.HidePartition(new GroupLayout());
            connectionMain.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1497344), (uint)PaneManagerContextEditor.SaveLine(1497348), (uint)PaneManagerContextEditor.SaveLine(1497352), (uint)PaneManagerContextEditor.SaveLine(1497356)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1497360), (uint)PaneManagerContextEditor.SaveLine(1497364));
            connectionMain.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1497368), (uint)PaneManagerContextEditor.SaveLine(1497372), (uint)PaneManagerContextEditor.SaveLine(1497376), (uint)PaneManagerContextEditor.SaveLine(1497380)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1497384), (uint)PaneManagerContextEditor.SaveLine(1497388));
            connectionMain.ExitAssistant.HidePartition(null);
            // Start, end and step all come from lookups; the end must not exceed the length of
            // nextVersion, and the step must be positive for the loop to finish.
            for (int connectionMessage = PaneManagerContextEditor.SaveLine(1497392); connectionMessage < PaneManagerContextEditor.SaveLine(1497428); connectionMessage += PaneManagerContextEditor.SaveLine(1497424))
            {
                // The ternaries group to the right: when ReplaceComponent differs from the
                // looked-up value, the flag is whether the low byte of another looked-up value is
                // nonzero, and CleanAssistant is not called; otherwise the flag is whether
                // CleanAssistant's result matches the expected 0 or 1.
                bool exclusiveFlag = (byte)((int)connectionMain.DisposeMethod.ReplaceComponent != PaneManagerContextEditor.SaveLine(1497396) ? PaneManagerContextEditor.SaveLine(1497404) : (CleanAssistant(nextVersion[connectionMessage]) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1497400) ? 1 : 0) != 0;
                // The flag picks which of two looked-up bits is ORed into the base value before
                // the cast to TeltanexInvoker.
                connectionMain.ExitAssistant.JoinEmulator(nextVersion[connectionMessage], (TeltanexInvoker)(PaneManagerContextEditor.SaveLine(1497408) | (exclusiveFlag ? PaneManagerContextEditor.SaveLine(1497416) : PaneManagerContextEditor.SaveLine(1497412))), (uint)PaneManagerContextEditor.SaveLine(1497420));
                connectionMain.ExitAssistant.HidePartition(null);
            }
            connectionMain.ExitAssistant.HidePartition(null);
            connectionMain.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1497432), (uint)PaneManagerContextEditor.SaveLine(1497436), (uint)PaneManagerContextEditor.SaveLine(1497440), (uint)PaneManagerContextEditor.SaveLine(1497444)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1497448), (uint)PaneManagerContextEditor.SaveLine(1497452));
            // The IconSettings entry is emitted only for this one ReplaceComponent value.
            if ((int)connectionMain.DisposeMethod.ReplaceComponent == PaneManagerContextEditor.SaveLine(1497456))
            {
                connectionMain.ExitAssistant.HidePartition(new IconSettings());
            }
            connectionMain.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1497460), (uint)PaneManagerContextEditor.SaveLine(1497464), (uint)PaneManagerContextEditor.SaveLine(1497468), (uint)PaneManagerContextEditor.SaveLine(1497472)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1497476), (uint)PaneManagerContextEditor.SaveLine(1497480));
            // The extra HidePartition(null) and CopyLine pair is inserted only when the
            // ReduceDialog answer matches the expected 0 or 1; the three CopyLine calls after it
            // always run.
            if ((connectionMain.ExitAssistant.ReduceDialog(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1497484), (uint)PaneManagerContextEditor.SaveLine(1497488), (uint)PaneManagerContextEditor.SaveLine(1497492), (uint)PaneManagerContextEditor.SaveLine(1497496))) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1497500))
            {
                connectionMain.ExitAssistant.HidePartition(null);
                connectionMain.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1497504), (uint)PaneManagerContextEditor.SaveLine(1497508), (uint)PaneManagerContextEditor.SaveLine(1497512), (uint)PaneManagerContextEditor.SaveLine(1497516)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1497520), (uint)PaneManagerContextEditor.SaveLine(1497524));
            }
            connectionMain.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1497528), (uint)PaneManagerContextEditor.SaveLine(1497532), (uint)PaneManagerContextEditor.SaveLine(1497536), (uint)PaneManagerContextEditor.SaveLine(1497540)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1497544), (uint)PaneManagerContextEditor.SaveLine(1497548));
            connectionMain.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1497552), (uint)PaneManagerContextEditor.SaveLine(1497556), (uint)PaneManagerContextEditor.SaveLine(1497560), (uint)PaneManagerContextEditor.SaveLine(1497564)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1497568), (uint)PaneManagerContextEditor.SaveLine(1497572));
            connectionMain.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1497576), (uint)PaneManagerContextEditor.SaveLine(1497580), (uint)PaneManagerContextEditor.SaveLine(1497584), (uint)PaneManagerContextEditor.SaveLine(1497588)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1497592), (uint)PaneManagerContextEditor.SaveLine(1497596));
        }
        internal override void ExitImage(MethodHelper connectionMain, PackageSettings managerInitialized, NetworkDictionary activeMessage)
        {
            // Passes all three arguments unchanged to ShowProject.
            ShowProject(connectionMain, managerInitialized, activeMessage);
        }
        /// <summary>
        /// The explicit cast throws InvalidCastException unless EditBuilder holds an
        /// OptionsDesigner; activeMessage is ignored, and the third argument comes from
        /// OrderComponent instead.
        /// </summary>
        internal override void QuoteWindow(MethodHelper connectionMain, PackageSettings managerInitialized, NetworkDictionary activeMessage)
        {
            OptionsDesigner designer = (OptionsDesigner)connectionMain.EditBuilder;
            QuoteWindow(designer, managerInitialized, connectionMain.OrderComponent.ReplaceComponent);
        }
        /// <summary>
        /// Only the first ExitToolbar items are processed, even if OrderComponent is longer.
        /// </summary>
        internal static void QuoteWindow(OptionsDesigner connectionMain, PackageSettings managerInitialized, TemplateToken activeMessage)
        {
            ResolveXmlFile(managerInitialized);
            if ((int)activeMessage == PaneManagerContextEditor.SaveLine(1497644))
            {
                CleanSolution(managerInitialized);
            }
            int count = managerInitialized.ExitToolbar;
            VectorTree[] items = managerInitialized.OrderComponent;
            for (int m = PaneManagerContextEditor.SaveLine(1497648); m < count; m += PaneManagerContextEditor.SaveLine(1497652))
            {
                // OrderComponent is a byte, so EditConfig needs an entry for every value that
                // ResolveXmlFile or CleanSolution can assign; |= keeps bits already set on the
                // item.
                items[m].ReplaceTextFile |= connectionMain.EditConfig[(int)items[m].OrderComponent];
            }
        }
        /// <summary>
        /// Works in three passes: a lead-in over one CleanComponent sequence that sets the starting
        /// state, a main pass over the items, and a trailing pass over another sequence that can
        /// close the last open item. previous holds the index of the last non-sentinel item and
        /// motion the state, and both carry over from pass to pass.
        /// </summary>
        private static void ResolveXmlFile(PackageSettings connectionMain)
        {
            int count = connectionMain.ExitToolbar;
            VectorTree[] travel = connectionMain.OrderComponent;
            int previous = PaneManagerContextEditor.SaveLine(1497656), motion = PaneManagerContextEditor.SaveLine(1497660), queued = PaneManagerContextEditor.SaveLine(1497664);
            // Sentinel entries are skipped; the first non-sentinel class advances motion by one
            // transition and ends the pass.
            while (queued < connectionMain.ClearResource[PaneManagerContextEditor.SaveLine(1497684)])
            {
                int group = SelectMenu(connectionMain.CleanComponent[PaneManagerContextEditor.SaveLine(1497668)][queued], ServerConverter.DisposeMethod(connectionMain.CleanComponent[PaneManagerContextEditor.SaveLine(1497672)][queued]));
                if (group == PaneManagerContextEditor.SaveLine(1497676))
                {
                }
                else
                {
                    // lineAvailable is indexed by state, then by class, so motion must be a valid
                    // row and every non-sentinel class a valid column.
                    ResourceSettings.ControlInfo entry = ResourceSettings.lineAvailable[motion][group];
                    motion = entry.AttachDrive;
                    break;
                }
                queued += PaneManagerContextEditor.SaveLine(1497680);
            }
            int position = PaneManagerContextEditor.SaveLine(1497688);
            while (position < count)
            {
                int marker = SelectMenu(travel[position].JoinEmulator, travel[position].SelectProcess());
                // A sentinel-class item gets a fixed OrderComponent and leaves previous and motion
                // unchanged, so the next item is still judged against the last non-sentinel one.
                if (marker == PaneManagerContextEditor.SaveLine(1497692))
                {
                    travel[position].OrderComponent = (byte)PaneManagerContextEditor.SaveLine(1497696);
                }
                else
                {
                    ResourceSettings.ControlInfo tokens = ResourceSettings.lineAvailable[motion][marker];
                    // When the transition's RebuildAddin value differs from the looked-up one and
                    // previous passes its check, that value rewrites the earlier item's
                    // OrderComponent, and FindIcon covers the span from previous to the current
                    // position plus a looked-up amount.
                    if ((byte)(tokens.RebuildAddin == PaneManagerContextEditor.SaveLine(1497700) ? PaneManagerContextEditor.SaveLine(1497712) : (previous == PaneManagerContextEditor.SaveLine(1497704) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1497708) ? 1 : 0) != 0)
                    {
                        travel[previous].OrderComponent = tokens.RebuildAddin;
                        connectionMain.FindIcon(previous, position + PaneManagerContextEditor.SaveLine(1497716));
                    }
                    else
                    {
                        // When previous still equals the looked-up value, EditView may be called
                        // instead, depending on how marker compares with a bound.
                        if (previous == PaneManagerContextEditor.SaveLine(1497720))
                        {
                            if ((marker < PaneManagerContextEditor.SaveLine(1497724) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1497728))
                            {
                                connectionMain.EditView(PaneManagerContextEditor.SaveLine(1497732), position + PaneManagerContextEditor.SaveLine(1497736));
                            }
                        }
                        else
                        {
                            // Otherwise ProcessControl covers the span from previous, subject to
                            // tests on marker and on motion.
                            if ((byte)(marker >= PaneManagerContextEditor.SaveLine(1497740) ? PaneManagerContextEditor.SaveLine(1497760) : PaneManagerContextEditor.SaveLine(1497744) > motion ? PaneManagerContextEditor.SaveLine(1497756) : (motion > PaneManagerContextEditor.SaveLine(1497748) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1497752) ? 1 : 0) != 0)
                            {
                                connectionMain.ProcessControl(previous, position + PaneManagerContextEditor.SaveLine(1497764));
                            }
                        }
                    }
                    // These three updates run for every non-sentinel item, whichever branch ran
                    // above, and must come after it because those branches read the old previous
                    // and motion.
                    travel[position].OrderComponent = tokens.ReplaceComponent;
                    previous = position;
                    motion = tokens.AttachDrive;
                }
                position += PaneManagerContextEditor.SaveLine(1497768);
            }
            int firstLine = PaneManagerContextEditor.SaveLine(1497772);
            // The first non-sentinel entry can close the item at previous with a span ending at
            // ExitToolbar, and the method then returns; if every entry is the sentinel, the loop
            // simply runs out.
            while (firstLine < connectionMain.ClearResource[PaneManagerContextEditor.SaveLine(1497824)])
            {
                int conditions = SelectMenu(connectionMain.CleanComponent[PaneManagerContextEditor.SaveLine(1497776)][firstLine], ServerConverter.DisposeMethod(connectionMain.CleanComponent[PaneManagerContextEditor.SaveLine(1497780)][firstLine]));
                if (conditions == PaneManagerContextEditor.SaveLine(1497784))
                {
                }
                else
                {
                    ResourceSettings.ControlInfo selector = ResourceSettings.lineAvailable[motion][conditions];
                    if ((byte)(selector.RebuildAddin == PaneManagerContextEditor.SaveLine(1497788) ? PaneManagerContextEditor.SaveLine(1497800) : (previous == PaneManagerContextEditor.SaveLine(1497792) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1497796) ? 1 : 0) != 0)
                    {
                        travel[previous].OrderComponent = selector.RebuildAddin;
                        connectionMain.FindIcon(previous, connectionMain.ExitToolbar);
                    }
                    else if ((byte)(PaneManagerContextEditor.SaveLine(1497804) > motion ? PaneManagerContextEditor.SaveLine(1497816) : (motion > PaneManagerContextEditor.SaveLine(1497808) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1497812) ? 1 : 0) != 0)
                    {
                        connectionMain.ProcessControl(previous, connectionMain.ExitToolbar);
                    }
                    return;
                }
                firstLine += PaneManagerContextEditor.SaveLine(1497820);
            }
        }
        /// <summary>
        /// For each item whose JoinEmulator passes PackageTable.RebuildAddin against four looked-up
        /// values, copies OrderComponent from the item a fixed distance earlier, so that index must
        /// exist for any matching item. Because the loop runs forward, a value that was copied can
        /// be copied again into a later matching item.
        /// </summary>
        private static void CleanSolution(PackageSettings connectionMain)
        {
            int checksum = connectionMain.ExitToolbar;
            VectorTree[] items = connectionMain.OrderComponent;
            for (int sphere = PaneManagerContextEditor.SaveLine(1497828); sphere < checksum; sphere += PaneManagerContextEditor.SaveLine(1497852))
            {
                if (PackageTable.RebuildAddin(items[sphere].JoinEmulator, PaneManagerContextEditor.SaveLine(1497832), PaneManagerContextEditor.SaveLine(1497836), PaneManagerContextEditor.SaveLine(1497840), PaneManagerContextEditor.SaveLine(1497844)))
                {
                    items[sphere].OrderComponent = items[sphere - PaneManagerContextEditor.SaveLine(1497848)].OrderComponent;
                }
            }
        }
        /// <summary>
        /// Keeps the bits of PackageTable.ReplaceComponent that fall inside the union of fourteen
        /// AttachDrive masks and compares the result as unsigned, so a result with the top bit set
        /// counts as large rather than negative.
        /// </summary>
        private bool ClearWindow(int connectionMain)
        {
            return (uint)(PackageTable.ReplaceComponent(connectionMain) & (PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1498224)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1498228)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1498232)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1498236)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1498240)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1498244)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1498248)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1498252)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1498256)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1498260)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1498264)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1498268)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1498272)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1498276)))) > (uint)PaneManagerContextEditor.SaveLine(1498280);
        }
    }
}
