/*
 * Assigns a numeric level to every entry of a VectorProvider's CopyDevice array, then reorders
 * positions by those levels; the entry point is LoadDisk, or AttachEmulator, which first sets the
 * level ceiling. LoadDisk runs fixed phases on the shared provider. The phases pick a base level,
 * assign levels from opener and closer entry types tracked on a ConditionAttribute stack, and mark
 * some entries removed with level -1. They then split the array into same-level runs, chain runs
 * into sequences, and retype entries in each sequence through a table of rule methods. Finally
 * they adjust levels by parity and reverse stretches of high-level positions. Each phase clears
 * and raises the provider's OpenDevice change flag and stores a step marker in DeletePath.
 * GenerateIcon turns the finished levels into direction runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Holds only static state and static methods, so no instance data is shared between calls.
    /// Every phase reads and writes the VectorProvider it is given, and later phases rely on fields
    /// that earlier phases filled in.
    /// </summary>
    internal class ConfigCollection
    {
        public ConfigCollection()
        {
        }

        /// <summary>
        /// Rule table used by ConnectPath, which indexes it by casting a StubOptions value to int,
        /// so the position of each entry must match that enum's ordinal. Each MethodQueue pairs a
        /// rule method, which takes an EditorManager and returns 1 when it changed something, with
        /// three values built by MemoryInfo.BatchBuildMethod.
        /// </summary>
        static MethodQueue[] handlerHeader = new MethodQueue[]
                {
                    new MethodQueue(ChangeEditor, MemoryInfo.BatchBuildMethod(82806), MemoryInfo.BatchBuildMethod(82849), MemoryInfo.BatchBuildMethod(82854)),
                    new MethodQueue(ToggleSelection, MemoryInfo.BatchBuildMethod(82905), MemoryInfo.BatchBuildMethod(82950), MemoryInfo.BatchBuildMethod(82955)),
                    new MethodQueue(ReduceDisk, MemoryInfo.BatchBuildMethod(83008), MemoryInfo.BatchBuildMethod(83027), MemoryInfo.BatchBuildMethod(83032)),
                    new MethodQueue(ResolveSolution, MemoryInfo.BatchBuildMethod(83057), MemoryInfo.BatchBuildMethod(83092), MemoryInfo.BatchBuildMethod(83097)),
                    new MethodQueue(UnregisterTreeNode, MemoryInfo.BatchBuildMethod(83138), MemoryInfo.BatchBuildMethod(83175), MemoryInfo.BatchBuildMethod(83180)),
                    new MethodQueue(SelectFunction, MemoryInfo.BatchBuildMethod(83223), MemoryInfo.BatchBuildMethod(83250), MemoryInfo.BatchBuildMethod(83255)),
                    new MethodQueue(SelectStore, MemoryInfo.BatchBuildMethod(83296), MemoryInfo.BatchBuildMethod(83315), MemoryInfo.BatchBuildMethod(83320)),
                    new MethodQueue(OpenDevice, MemoryInfo.BatchBuildMethod(83345), MemoryInfo.BatchBuildMethod(83388), MemoryInfo.BatchBuildMethod(83393)),
                    new MethodQueue(OpenToolbar, MemoryInfo.BatchBuildMethod(83444), MemoryInfo.BatchBuildMethod(83493), MemoryInfo.BatchBuildMethod(83498)),
                    new MethodQueue(SaveQueue, MemoryInfo.BatchBuildMethod(83557), MemoryInfo.BatchBuildMethod(83602), MemoryInfo.BatchBuildMethod(83607)),
                    new MethodQueue(ToggleAspect, MemoryInfo.BatchBuildMethod(83662), MemoryInfo.BatchBuildMethod(83673), MemoryInfo.BatchBuildMethod(83678)) };

        /// <summary>
        /// Returns true as soon as any of the given values maps to one of three entry types, and
        /// false for an empty array or when none match. Despite the parameter name, this is a plain
        /// int array, not the rule table field.
        /// </summary>
        internal static bool BatchBuildMethod(int[] handlerHeader)
        {
            for (int i = 0; i < handlerHeader.Length; i++)
            {
                // Only the low five bits of the value returned by ClientLayout.SaveQueue are used
                // as the PackageLoader type. For example, a returned value of 0x25 is read as type
                // 5.
                PackageLoader state = (PackageLoader)(ClientLayout.SaveQueue(handlerHeader[i]) & 0x1F);

                if (state == PackageLoader.currentLine || state == PackageLoader.messageToken || state == PackageLoader.urlHeader)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Groups the resolved entries into LineHelper runs of equal level and gives each run a
        /// direction from the parity of its level. Removed entries (level -1) are skipped, so the
        /// run boundaries depend only on the kept entries. For levels [0,0,1,-1,1,2] this yields
        /// three runs: level 0 with 2 values starting at 0, level 1 with 2 values starting at 2,
        /// and level 2 with 1 value starting at 4.
        /// </summary>
        internal static List<LineHelper> GenerateIcon(VectorProvider handlerHeader, PdfTextDirection timerID)
        {
            // Sized for the whole array but filled densely. currPrice counts only kept entries, so
            // the tail stays unused when some entries are removed.
            int[] prices = new int[handlerHeader.CopyDevice.Length];
            LineHelper currPhase = null;
            List<LineHelper> activeAspects = new List<LineHelper>();

            int currPrice = 0;
            int lastLevel = -1;

            for (var i = 0; i < handlerHeader.CopyDevice.Length; i++)
            {
                // Entries removed by EditToolbar carry -1. Skipping them lets the entries on
                // either side join the same run when their levels match.
                if (handlerHeader.CopyDevice[i].ToggleAspect != -1)
                {
                    // A new run starts whenever the level differs from the last kept entry's
                    // level. Levels [0,1,0] therefore give three runs, not two, because runs are
                    // never merged across a different level.
                    if (lastLevel != handlerHeader.CopyDevice[i].ToggleAspect)
                    {
                        currPhase = new LineHelper();
                        activeAspects.Add(currPhase);
                        // handlerHeader records where this run's values start inside prices, and
                        // timerID counts them. The copy loop below uses both.
                        currPhase.handlerHeader = currPrice;
                        currPhase.timerID = 1;
                        // Even levels map to left-to-right and odd levels to right-to-left.
                        currPhase.uriMap = handlerHeader.CopyDevice[i].ToggleAspect % 2 == 0 ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
                        lastLevel = handlerHeader.CopyDevice[i].ToggleAspect;
                    }
                    else
                    {
                        currPhase.timerID++;
                    }

                    // Stores the kept entry's ShowDockingPane value at its compacted position,
                    // which is what each run's start offset refers to.
                    prices[currPrice] = handlerHeader.CopyDevice[i].ShowDockingPane;
                    currPrice++;
                }
            }

            int g = 0;
            while (g < activeAspects.Count)
            {
                activeAspects[g].reasonHeader = new int[activeAspects[g].timerID];
                // Buffer.BlockCopy measures offsets and lengths in bytes, hence the factor 4 for
                // int elements. A run starting at index 2 with 3 values copies bytes 8 through 19
                // of prices.
                Buffer.BlockCopy(prices, 4 * activeAspects[g].handlerHeader, activeAspects[g].reasonHeader, 0, 4 * activeAspects[g].timerID);
                g++;
            }

            // Only the order of the run list is reversed; the values inside each run keep their
            // logical order.
            if (timerID == PdfTextDirection.RightToLeft)
                activeAspects.Reverse();

            return activeAspects;
        }

        /// <summary>
        /// Sets the level ceiling that TestDisk and AttachAssembly check, then runs the full
        /// pipeline. LoadDisk called directly uses whatever ToggleSelection the provider already
        /// holds.
        /// </summary>
        internal static int AttachEmulator(VectorProvider handlerHeader)
        {
            handlerHeader.ToggleSelection = 125;
            return LoadDisk(handlerHeader);
        }

        /// <summary>
        /// Runs the phases in a fixed order on the shared provider and returns 1, or -4 at the
        /// first phase that does not return 1. Later phases skip nothing on their own, so a phase
        /// that stops early leaves the provider partly processed.
        /// </summary>
        internal static int LoadDisk(VectorProvider handlerHeader)
        {
            // Must come first: it sets the base level (ToggleAspect) that GenerateMenuItem pushes
            // as the bottom of its stack and that later phases fall back to.
            if (CheckBuilder(handlerHeader) != 1)
                return -4;

            if (GenerateMenuItem(handlerHeader) != 1)
                return -4;

            // EditToolbar has to run before ToggleQueue, because RebuildOptions treats entries
            // already marked -1 as removed and folds them into neighbouring runs.
            if (EditToolbar(handlerHeader) != 1)
                return -4;

            // Builds the run list (ToggleQueue/CloneDevice on the provider) and each run's
            // boundary types. CloneDevice then groups these runs into the sequence list that every
            // ConnectPath call walks.
            if (ToggleQueue(handlerHeader) != 1)
                return -4;

            if (CloneDevice(handlerHeader) != 1)
                return -4;

            // SelectActivator applies the first seven rule table entries. The next three
            // ConnectPath calls apply the last three, so all ten rules run once per sequence, in
            // table-option order.
            if (SelectActivator(handlerHeader) != 1)
                return -4;

            if (ConnectPath(handlerHeader, StubOptions.variableInstance) != 1)
                return -4;

            if (ConnectPath(handlerHeader, StubOptions.currentLine) != 1)
                return -4;

            if (ConnectPath(handlerHeader, StubOptions.rootLog) != 1)
                return -4;

            // Level adjustment by final type must follow all the rule passes, since it reads the
            // types they settled on.
            if (HideDialog(handlerHeader) != 1)
                return -4;

            // Runs after HideDialog so that the base level it writes back into some entries is not
            // raised again.
            if (BuildAssembly(handlerHeader) != 1)
                return -4;

            // Reordering is last because it uses the final levels of all entries.
            if (SavePackage(handlerHeader) != 1)
                return -4;

            return 1;
        }

        /// <summary>
        /// Applies one rule from the table to every sequence in the provider's list and records the
        /// matching step marker. Returns 0 only if the last rule call returned -1; a call returning
        /// 0 leaves the result at 1 for this method.
        /// </summary>
        private static int ConnectPath(VectorProvider handlerHeader, StubOptions timerID)
        {
            // One EditorManager is reused for all sequences. Each iteration overwrites all five
            // fields it sets, so nothing from the previous sequence leaks into the rule call.
            EditorManager state = new EditorManager();

            MethodQueue pass_result = ConfigCollection.handlerHeader[(int)timerID];

            handlerHeader.OpenDevice = 0;
            int result = 1;
            // The sequence list is built by CloneDevice, so this loop does nothing and the method
            // returns 1 if that phase has not run or found no sequences.
            for (AssistantSettings theClause = handlerHeader.BuildPartition; theClause != null; theClause = theClause.SelectAssistant)
            {
                // Passes the sequence's flattened entries, their count, one more value, and the
                // types assumed before the first and after the last entry. The neighbour-scanning
                // rules fall back to these boundary types when they run off either end.
                state.ConnectPath = theClause.SaveQueue;
                state.SelectActivator = theClause.GenerateMenuItem;
                state.CheckBuilder = theClause.DeletePath;
                state.CloseConnection = theClause.OpenDevice;
                state.SelectAssistant = theClause.OpenToolbar;

                // A rule result of 1 raises the provider's change flag, -1 stops the walk over the
                // remaining sequences, and any other value moves on to the next sequence.
                result = pass_result.LoadDisk(state);

                if (result == 1)
                    handlerHeader.OpenDevice = 1;
                else if (result == -1)
                    break;
            }

            // Marks which rule ran last on the provider. An option that matches no case leaves
            // DeletePath unchanged.
            switch (timerID)
            {
                case StubOptions.handlerHeader:
                    handlerHeader.DeletePath = IconConverter.variableInstance;
                    break;

                case StubOptions.timerID:
                    handlerHeader.DeletePath = IconConverter.currentLine;
                    break;

                case StubOptions.uriMap:
                    handlerHeader.DeletePath = IconConverter.rootLog;
                    break;

                case StubOptions.reasonHeader:
                    handlerHeader.DeletePath = IconConverter.lastOutput;
                    break;

                case StubOptions.messageToken:
                    handlerHeader.DeletePath = IconConverter.rootUserData;
                    break;

                case StubOptions.firstVersion:
                    handlerHeader.DeletePath = IconConverter.urlList;
                    break;

                case StubOptions.outputInstance:
                    handlerHeader.DeletePath = IconConverter.urlHeader;
                    break;

                case StubOptions.variableInstance:
                    handlerHeader.DeletePath = IconConverter.uriHeader;
                    break;

                case StubOptions.currentLine:
                    handlerHeader.DeletePath = IconConverter.rootGenerator;
                    break;

                case StubOptions.rootLog:
                    handlerHeader.DeletePath = IconConverter.firstPath;
                    break;
            }

            return result != -1 ? 1 : 0;
        }

        /// <summary>
        /// Runs the first seven table rules across all sequences in this order. Several of them
        /// depend on types produced by earlier ones, so they are not interchangeable.
        /// </summary>
        private static int SelectActivator(VectorProvider handlerHeader)
        {
            if (ConnectPath(handlerHeader, StubOptions.handlerHeader) != 1)
                return -4;

            if (ConnectPath(handlerHeader, StubOptions.timerID) != 1)
                return -4;

            if (ConnectPath(handlerHeader, StubOptions.uriMap) != 1)
                return -4;

            if (ConnectPath(handlerHeader, StubOptions.reasonHeader) != 1)
                return -4;

            if (ConnectPath(handlerHeader, StubOptions.messageToken) != 1)
                return -4;

            if (ConnectPath(handlerHeader, StubOptions.firstVersion) != 1)
                return -4;

            if (ConnectPath(handlerHeader, StubOptions.outputInstance) != 1)
                return -4;


            return 1;
        }

        /// <summary>
        /// Chooses the base level from the provider's SaveQueue mode. One mode forces level 1.
        /// Another scans for the first deciding entry type and sets 1 for two of them. Any other
        /// mode, or a scan that finds uriMap or nothing, keeps the existing ToggleAspect.
        /// </summary>
        private static int CheckBuilder(VectorProvider handlerHeader)
        {
            if (handlerHeader.SaveQueue == AspectEditor.timerID)
            {
                handlerHeader.ToggleAspect = 1;
            }
            else if (handlerHeader.SaveQueue == AspectEditor.uriMap)
            {
                int i = 0;
                // The scan stops at the first deciding type, so later entries never affect the
                // base level.
                while (i < handlerHeader.CopyDevice.Length)
                {
                    PackageLoader type = handlerHeader.CopyDevice[i].GenerateMenuItem;

                    if (type == PackageLoader.uriMap)
                        break;

                    if (type == PackageLoader.messageToken || type == PackageLoader.urlHeader)
                    {
                        handlerHeader.ToggleAspect = 1;
                        break;
                    }

                    // Flagged entries open a nested range. The scan jumps past the matching closer
                    // found by SelectAssistant, so nested content cannot decide the base level. If
                    // no closer exists, the search stops and the level stays unchanged.
                    if (handlerHeader.CopyDevice[i].OpenDevice)
                    {
                        int j_i;
                        if (!SelectAssistant(i, handlerHeader.CopyDevice, out j_i))
                            break;
                        else
                            i = j_i + 1;
                    }
                    else
                    {
                        i++;
                    }
                }
            }

            handlerHeader.OpenDevice = 1;
            handlerHeader.DeletePath = IconConverter.uriMap;
            
            return 1;
        }

        /// <summary>
        /// Same base level choice as CheckBuilder, but the scan covers only the first HideDialog
        /// entries and does not skip nested ranges.
        /// </summary>
        private static int CloseConnection(VectorProvider handlerHeader)
        {
            if (handlerHeader.SaveQueue == AspectEditor.timerID)
            {
                handlerHeader.ToggleAspect = 1;
            }
            else if (handlerHeader.SaveQueue == AspectEditor.uriMap)
            {
                int i = 0;
                TextFileScope[] directories = handlerHeader.CopyDevice;
                int count = handlerHeader.HideDialog;
                while (i < count)
                {
                    PackageLoader type = directories[i].GenerateMenuItem;

                    if (type == PackageLoader.uriMap)
                        break;

                    if (type == PackageLoader.messageToken || type == PackageLoader.urlHeader)
                    {
                        handlerHeader.ToggleAspect = 1;
                        break;
                    }

                    i++;
                }
            }

            handlerHeader.OpenDevice = 1;
            handlerHeader.DeletePath = IconConverter.uriMap;

            return 1;
        }
        /// <summary>
        /// Finds the index of the closer matching the opener at handlerHeader, counting depth.
        /// Flagged entries add one and currentKeywords entries subtract one. For flagged entries at
        /// 0 and 2 and closers at 3 and 5, starting from 0 the depth goes 1, 2, 1, 0 and uriMap
        /// receives 5. Returns false with uriMap -1 when the array ends first.
        /// </summary>
        private static bool SelectAssistant(int handlerHeader, TextFileScope[] timerID, out int uriMap)
        {
            uriMap = -1;

            int count = 1;
            handlerHeader = handlerHeader + 1;
            while (handlerHeader < timerID.Length)
            {
                // The closer test comes first, so an entry that is both of type currentKeywords
                // and flagged only lowers the depth.
                if (timerID[handlerHeader].GenerateMenuItem == PackageLoader.currentKeywords)
                {
                    count--;
                    if (count == 0)
                    {
                        uriMap = handlerHeader;
                        return true;
                    }
                }
                else if (timerID[handlerHeader].OpenDevice)
                {
                    count++;
                }

                handlerHeader++;
            }

            return false;
        }
        /// <summary>
        /// Walks backward from just before timerID down to uriMap, counting firstPath entries up
        /// and four opener types down. Returns true when an opener is reached with no unmatched
        /// firstPath between, meaning the firstPath at timerID has something to close. Starting at
        /// depth 1, the sequence opener, firstPath, firstPath-at-pivot gives 2 and then 1, so it
        /// returns false.
        /// </summary>
        private static bool ReplaceFile(TextFileScope[] handlerHeader, int timerID, int uriMap)
        {
            int state = 1;
            int i = timerID;

            while (i > uriMap)
            {
                i--;

                PackageLoader Food_Price = handlerHeader[i].GenerateMenuItem;
                switch (Food_Price)
                {
                    case PackageLoader.namesMap:
                    case PackageLoader.logCollection:
                    case PackageLoader.sessionDisposed:
                    case PackageLoader.userDataHeader:
                         {
                            if (--state == 0)
                                return true;
                         }
                        break;

                    case PackageLoader.firstPath:
                        {
                            state++;
                        }
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Alternative level assignment pass built on the same ConditionAttribute stack as
        /// GenerateMenuItem, but without counters for failed pushes. Opener types push the current
        /// level and override and move to a higher level. A matched firstPath pops back. Other
        /// entries receive the current level and, under an override, a forced type.
        /// </summary>
        private static int ShowDockingPane(VectorProvider handlerHeader)
        {
            handlerHeader.OpenDevice = 0;

            // anInt is the current level and anEnum the current override, starting at the base
            // level with no override.
            int anInt = handlerHeader.ToggleAspect;
            PaneSet anEnum = PaneSet.handlerHeader;

            ConditionAttribute cond = new ConditionAttribute();

            for (int i = 0; i < handlerHeader.CopyDevice.Length; i++)
            {
                TextFileScope directory = handlerHeader.CopyDevice[i];

                switch (directory.GenerateMenuItem)
                {
                    case PackageLoader.logCollection:
                        {
                            // Opener types of this kind move to the next odd level above the
                            // current one, the others to the next even level. When the ceiling
                            // would be exceeded, the opener is ignored and the level stays
                            // unchanged.
                            int anInt1 = TestDisk(handlerHeader, anInt);
                            if (anInt1 != -1)
                            {
                                // The previous level and override are saved before switching, so a
                                // later matching firstPath can restore them.
                                ResourceProvider result = cond.GenerateIcon(anInt, anEnum);
                                cond.LoadDisk(handlerHeader, result);
                                anInt = anInt1;
                                anEnum = PaneSet.handlerHeader;
                            }
                        }
                        break;

                    case PackageLoader.namesMap:
                        {
                            int anInt1 = AttachAssembly(handlerHeader, anInt);
                            if (anInt1 != -1)
                            {
                                ResourceProvider result = cond.GenerateIcon(anInt, anEnum);
                                cond.LoadDisk(handlerHeader, result);
                                anInt = anInt1;
                                anEnum = PaneSet.handlerHeader;
                            }
                        }
                        break;

                    case PackageLoader.userDataHeader:
                        {
                            int anInt1 = TestDisk(handlerHeader, anInt);
                            if (anInt1 != -1)
                            {
                                ResourceProvider result = cond.GenerateIcon(anInt, anEnum);
                                cond.LoadDisk(handlerHeader, result);
                                anInt = anInt1;
                                // Under this override, later default entries become messageToken,
                                // the type used for odd levels. The sessionDisposed case below
                                // forces uriMap instead.
                                anEnum = PaneSet.uriMap;
                            }
                        }
                        break;

                    case PackageLoader.sessionDisposed:
                        {
                            int anInt1 = AttachAssembly(handlerHeader, anInt);
                            if (anInt1 != -1)
                            {
                                ResourceProvider result = cond.GenerateIcon(anInt, anEnum);
                                cond.LoadDisk(handlerHeader, result);
                                anInt = anInt1;
                                anEnum = PaneSet.timerID;
                            }
                        }
                        break;

                    case PackageLoader.firstPath:
                        {
                            // Pops only when ReplaceFile finds an unmatched opener before this
                            // position. An unmatched firstPath leaves the state as is, which keeps
                            // the stack from emptying below the base.
                            if (ReplaceFile(handlerHeader.CopyDevice, i, 0))
                            {
                                ResourceProvider result = cond.ConnectPath();
                                anInt = result.AttachEmulator;
                                anEnum = result.LoadDisk;
                            }
                        }
                        break;

                    case PackageLoader.lastOutput:
                        {
                            // lastOutput entries go back to the base level, whatever stack state
                            // is current.
                            directory.ToggleAspect = handlerHeader.ToggleAspect;
                            handlerHeader.OpenDevice = 1;
                        }
                        break;

                    case PackageLoader.rootGenerator:
                        {
                        }
                        break;

                    default:
                        {
                            directory.ToggleAspect = anInt;

                            // An active override rewrites the entry's type and clears its
                            // DeletePath flag, so the rule passes later see it as already decided.
                            if (anEnum == PaneSet.uriMap)
                            {
                                directory.GenerateMenuItem = PackageLoader.messageToken;
                                directory.DeletePath = false;
                            }
                            else if (anEnum == PaneSet.timerID)
                            {
                                directory.GenerateMenuItem = PackageLoader.uriMap;
                                directory.DeletePath = false;
                            }

                            handlerHeader.OpenDevice = 1;
                        }
                        break;
                }
            }

            handlerHeader.DeletePath = IconConverter.reasonHeader;

            return 1;
        }

        /// <summary>
        /// Main level assignment pass. It walks the entries with a ConditionAttribute stack of
        /// (level, override, flag) records, starting from the base level. Four opener types change
        /// level without being levelled themselves. Three flagged opener types and their
        /// currentKeywords closers are levelled and nest. firstPath closes the unflagged openers.
        /// Every other entry takes the level and override on top of the stack.
        /// </summary>
        private static int GenerateMenuItem(VectorProvider handlerHeader)
        {
            handlerHeader.OpenDevice = 0;

            ConditionAttribute cond = new ConditionAttribute();
            // The base level forms the bottom record, pushed with no override and with the flag
            // false. The firstPath case never pops below two records, so this record stays.
            ResourceProvider pair = cond.AttachEmulator(handlerHeader.ToggleAspect, PaneSet.handlerHeader, false);
            cond.LoadDisk(handlerHeader, pair);

            // j counts flagged openers that could not push, curlyLevel counts unflagged openers
            // that could not push, and quoteLevel counts flagged records that were pushed. Their
            // closers consume these counters first, so an opener that failed to push does not pop
            // a record that belongs to someone else.
            int j = 0;
            int curlyLevel = 0;
            int quoteLevel = 0;

            for (int i = 0; i < handlerHeader.CopyDevice.Length; i++)
            {
                switch (handlerHeader.CopyDevice[i].GenerateMenuItem)
                {
                    // Computes the next odd level above the top record. It pushes only when the
                    // level fits under the ceiling and no failed push is pending; otherwise it
                    // counts a failure, unless a failed flagged push is already pending.
                    case PackageLoader.logCollection:
                        {
                            pair = cond.SelectActivator();
                            int anInt1 = TestDisk(handlerHeader, pair.AttachEmulator);
                            if (anInt1 != -1 && j == 0 && curlyLevel == 0)
                            {
                                pair = cond.AttachEmulator(anInt1, PaneSet.handlerHeader, false);
                                cond.LoadDisk(handlerHeader, pair);
                            }
                            else if (j == 0)
                            {
                                curlyLevel++;
                            }
                        }
                        break;

                    case PackageLoader.namesMap:
                        {
                            pair = cond.SelectActivator();
                            int anInt1 = AttachAssembly(handlerHeader, pair.AttachEmulator);
                            if (anInt1 != -1 && j == 0 && curlyLevel == 0)
                            {
                                pair = cond.AttachEmulator(anInt1, PaneSet.handlerHeader, false);
                                cond.LoadDisk(handlerHeader, pair);
                            }
                            else if (j == 0)
                            {
                                curlyLevel++;
                            }
                        }
                        break;

                    case PackageLoader.userDataHeader:
                        {
                            pair = cond.SelectActivator();
                            int anInt1 = TestDisk(handlerHeader, pair.AttachEmulator);
                            if (anInt1 != -1 && j == 0 && curlyLevel == 0)
                            {
                                pair = cond.AttachEmulator(anInt1, PaneSet.uriMap, false);
                                cond.LoadDisk(handlerHeader, pair);
                            }
                            else if (j == 0)
                            {
                                curlyLevel++;
                            }
                        }
                        break;

                    case PackageLoader.sessionDisposed:
                        {
                            pair = cond.SelectActivator();
                            int anInt1 = AttachAssembly(handlerHeader, pair.AttachEmulator);
                            if (anInt1 != -1 && j == 0 && curlyLevel == 0)
                            {
                                pair = cond.AttachEmulator(anInt1, PaneSet.timerID, false);
                                cond.LoadDisk(handlerHeader, pair);
                            }
                            else if (j == 0)
                            {
                                curlyLevel++;
                            }
                        }
                        break;

                    // A flagged opener is itself levelled at the enclosing level and takes the
                    // enclosing override before the new level is pushed. This is why its level
                    // comes from the top record read here, not from the new one.
                    case PackageLoader.childLock:
                        {
                            pair = cond.SelectActivator();

                            handlerHeader.CopyDevice[i].ToggleAspect = pair.AttachEmulator;

                            if (pair.LoadDisk != PaneSet.handlerHeader)
                            {
                                handlerHeader.CopyDevice[i].GenerateMenuItem = pair.LoadDisk == PaneSet.timerID ? PackageLoader.uriMap : PackageLoader.messageToken;
                            }

                            handlerHeader.OpenDevice = 1;

                            // Pushes with flag true, which is what the currentKeywords case
                            // searches for when it unwinds. A push that is not possible counts in
                            // j, so the matching currentKeywords is absorbed later.
                            int anInt1 = TestDisk(handlerHeader, pair.AttachEmulator);
                            if (anInt1 != -1 && j == 0 && curlyLevel == 0)
                            {
                                quoteLevel++;
                                pair = cond.AttachEmulator(anInt1, PaneSet.handlerHeader, true);
                                cond.LoadDisk(handlerHeader, pair);
                            }
                            else
                            {
                                j++;
                            }
                        }
                        break;

                    case PackageLoader.childHandler:
                        {
                            pair = cond.SelectActivator();

                            handlerHeader.CopyDevice[i].ToggleAspect = pair.AttachEmulator;

                            if (pair.LoadDisk != PaneSet.handlerHeader)
                            {
                                handlerHeader.CopyDevice[i].GenerateMenuItem = pair.LoadDisk == PaneSet.timerID ? PackageLoader.uriMap : PackageLoader.messageToken;
                            }

                            handlerHeader.OpenDevice = 1;

                            int anInt1 = AttachAssembly(handlerHeader, pair.AttachEmulator);
                            if (anInt1 != -1 && j == 0 && curlyLevel == 0)
                            {
                                quoteLevel++;
                                pair = cond.AttachEmulator(anInt1, PaneSet.handlerHeader, true);
                                cond.LoadDisk(handlerHeader, pair);
                            }
                            else
                            {
                                j++;
                            }
                        }
                        break;

                    // Chooses the next level by looking ahead between this opener and its matching
                    // closer, or to the end of the array if none exists. JoinStore returning 1
                    // selects the next odd level, and 0 selects the next even one.
                    case PackageLoader.windowHandle:
                        {
                            int end;
                            int r;
                            if (SelectAssistant(i, handlerHeader.CopyDevice, out end))
                            {
                                r = JoinStore(handlerHeader.CopyDevice, i + 1, end);
                            }
                            else
                            {
                                r = JoinStore(handlerHeader.CopyDevice, i + 1, handlerHeader.CopyDevice.Length);
                            }

                            // The entry itself is levelled before the push, as in the other
                            // flagged openers.
                            pair = cond.SelectActivator();

                            handlerHeader.CopyDevice[i].ToggleAspect = pair.AttachEmulator;

                            if (pair.LoadDisk != PaneSet.handlerHeader)
                            {
                                handlerHeader.CopyDevice[i].GenerateMenuItem = pair.LoadDisk == PaneSet.timerID ? PackageLoader.uriMap : PackageLoader.messageToken;
                            }

                            handlerHeader.OpenDevice = 1;

                            int anInt1;
                            if (r == 1)
                            {
                                anInt1 = TestDisk(handlerHeader, pair.AttachEmulator);
                            }
                            else
                            {
                                anInt1 = AttachAssembly(handlerHeader, pair.AttachEmulator);
                            }

                            if (anInt1 != -1 && j == 0 && curlyLevel == 0)
                            {
                                quoteLevel++;
                                pair = cond.AttachEmulator(anInt1, PaneSet.handlerHeader, true);
                                cond.LoadDisk(handlerHeader, pair);
                            }
                            else
                            {
                                j++;
                            }
                        }
                        break;

                    // A pending failed flagged push is cancelled first. Otherwise, if any flagged
                    // record exists, the unflagged records above it are discarded, curlyLevel is
                    // reset, and the flagged record is popped too. After that the closer takes the
                    // level of the now-current top record, the same level as its opener.
                    case PackageLoader.currentKeywords:
                        {
                            if (j > 0)
                            {
                                j--;
                            }
                            else
                            {
                                if (quoteLevel != 0)
                                {
                                    curlyLevel = 0;
                                    bool loop;
                                    // Pops records until the top one carries flag true. This
                                    // relies on quoteLevel being non-zero, which guarantees such a
                                    // record is still on the stack.
                                    do
                                    {
                                        pair = cond.SelectActivator();
                                        if (!pair.ConnectPath)
                                        {
                                            pair = cond.ConnectPath();
                                            loop = true;
                                        }
                                        else
                                            loop = false;
                                    } while (loop);

                                    // Removes the flagged record found by the loop, so the stack
                                    // returns to its state before the matching opener.
                                    pair = cond.ConnectPath();
                                    quoteLevel--;
                                }
                            }

                            pair = cond.SelectActivator();

                            handlerHeader.CopyDevice[i].ToggleAspect = pair.AttachEmulator;

                            if (pair.LoadDisk != PaneSet.handlerHeader)
                            {
                                handlerHeader.CopyDevice[i].GenerateMenuItem = pair.LoadDisk == PaneSet.timerID ? PackageLoader.uriMap : PackageLoader.messageToken;
                            }

                            handlerHeader.OpenDevice = 1;
                        }
                        break;

                    // Closes unflagged openers only. It is ignored while a failed flagged push is
                    // pending, it first uses up failed unflagged pushes, it never pops a flagged
                    // record, and it never pops the base record (the count check).
                    case PackageLoader.firstPath:
                        {
                            // continue here moves to the next entry of the for loop, which has the
                            // same effect as break from the switch.
                            if (j > 0)
                                continue;

                            if (curlyLevel > 0)
                            {
                                --curlyLevel;
                                continue;
                            }

                            pair = cond.SelectActivator();
                            if (pair.ConnectPath)
                                continue;

                            if (cond.BatchBuildMethod >= 2)
                            {
                                pair = cond.ConnectPath();
                            }
                        }
                        break;

                    // Entries of this type are levelled only when they hold one of the two listed
                    // values. They then copy the previous entry's level; the first entry and all
                    // other values stay unlevelled, and EditToolbar removes them.
                    case PackageLoader.rootGenerator:
                        {
                            if (i <= 0)
                                break;

                            if (handlerHeader.CopyDevice[i].ShowDockingPane != 0x200C && handlerHeader.CopyDevice[i].ShowDockingPane != 0x200D)
                                break;

                            handlerHeader.CopyDevice[i].ToggleAspect = handlerHeader.CopyDevice[i - 1].ToggleAspect;
                        }
                        break;

                    // Reset to the base level regardless of the stack.
                    case PackageLoader.lastOutput:
                        {
                            handlerHeader.CopyDevice[i].ToggleAspect = handlerHeader.ToggleAspect;
                            handlerHeader.OpenDevice = 1;
                        }
                        break;

                    // Ordinary entries take the top record's level. An active override rewrites
                    // their type and clears DeletePath, the same as in ShowDockingPane.
                    default:
                        {
                            pair = cond.SelectActivator();

                            handlerHeader.CopyDevice[i].ToggleAspect = pair.AttachEmulator;

                            if (pair.LoadDisk == PaneSet.uriMap)
                            {
                                handlerHeader.CopyDevice[i].GenerateMenuItem = PackageLoader.messageToken;
                                handlerHeader.CopyDevice[i].DeletePath = false;
                            }
                            else if (pair.LoadDisk == PaneSet.timerID)
                            {
                                handlerHeader.CopyDevice[i].GenerateMenuItem = PackageLoader.uriMap;
                                handlerHeader.CopyDevice[i].DeletePath = false;
                            }

                            handlerHeader.OpenDevice = 1;
                        }
                        break;
                }
            }

            handlerHeader.DeletePath = IconConverter.reasonHeader;

            return 1;
        }

        /// <summary>
        /// Marks entries as removed by setting their level to -1. This covers the four opener
        /// types, firstPath, and every rootGenerator entry except those with the two listed values.
        /// Removed entries also get CopyDevice and ToggleQueue set to -1, and later phases treat -1
        /// as a skip marker.
        /// </summary>
        private static int EditToolbar(VectorProvider handlerHeader)
        {
            handlerHeader.OpenDevice = 0;

            for (int i = 0; i < handlerHeader.CopyDevice.Length; i++)
            {
                PackageLoader Food_Price = handlerHeader.CopyDevice[i].GenerateMenuItem;

                switch (Food_Price)
                {
                    case PackageLoader.rootGenerator:
                        {
                            if (handlerHeader.CopyDevice[i].ShowDockingPane == 0x200C || handlerHeader.CopyDevice[i].ShowDockingPane == 0x200D)
                                break;

                            handlerHeader.CopyDevice[i].ToggleAspect = -1;
                            handlerHeader.OpenDevice = 1;
                        }
                        break;

                    case PackageLoader.logCollection:
                    case PackageLoader.namesMap:
                    case PackageLoader.userDataHeader:
                    case PackageLoader.sessionDisposed:
                    case PackageLoader.firstPath:
                        {
                            handlerHeader.CopyDevice[i].ToggleAspect = -1;
                            handlerHeader.OpenDevice = 1;
                        }
                        break;
                }

                // The check runs for every entry, so an entry that already had level -1 before
                // this phase is cleared in the same way.
                if (handlerHeader.CopyDevice[i].ToggleAspect == -1)
                {
                    handlerHeader.CopyDevice[i].CopyDevice = -1;
                    handlerHeader.CopyDevice[i].ToggleQueue = -1;
                }
            }

            handlerHeader.DeletePath = IconConverter.messageToken;

            return 1;
        }

        /// <summary>
        /// Looks for the stored opener that matches the value cmd, probing store slots 1 to 63 in
        /// order. The two listed values are treated as equal in both directions. On a match it
        /// hands the handler a WindowInfo pairing the stored value with info, calls
        /// store.AttachEmulator on that slot and returns 1. It returns 0 when a slot cannot be read
        /// or none of the 63 match.
        /// </summary>
        private static int DeletePath(ProjectProvider store, NodeConverter handler, int cmd, int info)
        {
            DockingPaneProvider key = null;
            int keyId;
            for (keyId = 1; keyId <= 63; keyId++)
            {
                if (store.LoadDisk(ref key, keyId) == 0)
                {
                    return 0;
                }

                // A slot matches on an exact value or on the listed cross pair, so an opener
                // stored with one of those two values accepts a closer with the other.
                bool found = key.GenerateIcon == cmd
                    || (key.GenerateIcon == 0x232A && cmd == 0x3009)
                    || (key.GenerateIcon == 0x3009 && cmd == 0x232A);

                if (!found)
                    continue;

                WindowInfo nh = new WindowInfo(key.AttachEmulator, info);

                handler.BatchBuildMethod(nh);
                store.AttachEmulator(keyId);

                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Rule that pairs opener and closer entries within a sequence. Entries of type
        /// reasonHeader are either pushed into a ProjectProvider with their position or, as
        /// closers, matched through DeletePath. The collected pairs in NodeConverter are then
        /// processed against the sequence. Returns 0 when a push fails or the converter's
        /// AttachEmulator flag is set.
        /// </summary>
        private static int OpenDevice(EditorManager handlerHeader)
        {
            ProjectProvider store = new ProjectProvider();
            NodeConverter tp = new NodeConverter();
            TextFileScope[] directories = handlerHeader.ConnectPath;

            int start = 0;
            int end = handlerHeader.SelectActivator - 1;

            int i = start;
            int emitted = 0;

            while (i <= end)
            {
                // Only reasonHeader entries whose SaveQueue is not SymbolLayout.uriMap take part.
                // SymbolLayout.handlerHeader marks the entries that are pushed; the others are
                // treated as closers.
                if (directories[i].SaveQueue != SymbolLayout.uriMap && directories[i].GenerateMenuItem == PackageLoader.reasonHeader)
                {
                    if (directories[i].SaveQueue == SymbolLayout.handlerHeader)
                    {
                        if (store.GenerateIcon(directories[i].OpenToolbar, emitted) == 0)
                            return 0;
                    }
                    else
                    {
                        // The closer's result is ignored: an unmatched closer is simply skipped.
                        DeletePath(store, tp, directories[i].ShowDockingPane, emitted);
                    }
                }

                // i and emitted advance together from 0, so the position stored with each pair
                // equals the entry index in the sequence.
                i++;
                emitted++;
            }

            if (tp.AttachEmulator)
                return 0;

            // The converter steps run in this order after all entries have been scanned, so they
            // see every pair found.
            tp.LoadDisk();
            tp.ConnectPath(handlerHeader);
            tp.GenerateIcon();

            return 1;
        }

        /// <summary>
        /// For each entry whose type is in the BuildPartition set, it looks for the nearest
        /// deciding neighbour on each side. If both sides resolve to uriMap the entry becomes
        /// uriMap; failing that, if both sides resolve to messageToken, or carry DeletePath, it
        /// becomes messageToken. Returns 1 if any entry changed.
        /// </summary>
        private static int OpenToolbar(EditorManager handlerHeader)
        {
            int result = 0;
            TextFileScope[] directories = handlerHeader.ConnectPath;

            int start = 0;
            int end = handlerHeader.SelectActivator - 1;

            for (int i = start; i <= end; i++)
            {
                if (BuildPartition(directories[i].GenerateMenuItem) == false)
                    continue;

                // The uriMap test is tried first, so an entry that qualifies for both types
                // becomes uriMap.
                if (UncheckDirectory(directories, start, i, handlerHeader.CloseConnection))
                {
                    if (DisconnectNetwork(directories, end, i, handlerHeader.SelectAssistant))
                    {
                        directories[i].GenerateMenuItem = PackageLoader.uriMap;
                        result = 1;
                        continue;
                    }
                }

                if (SortCommand(directories, start, i, handlerHeader.CloseConnection))
                {
                    if (DetachDeployment(directories, end, i, handlerHeader.SelectAssistant))
                    {
                        directories[i].GenerateMenuItem = PackageLoader.messageToken;
                        result = 1;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Final typing rule: every entry in the BuildPartition set that is still present takes its
        /// type from the parity of its level. Returns 1 if any entry was retyped.
        /// </summary>
        private static int SaveQueue(EditorManager handlerHeader)
        {
            int result = 0;
            TextFileScope[] directories = handlerHeader.ConnectPath;

            int start = 0;
            int end = handlerHeader.SelectActivator - 1;

            for (int i = start; i <= end; i++)
            {
                if (BuildPartition(directories[i].GenerateMenuItem) == false)
                    continue;

                // Even levels give uriMap and odd levels messageToken. A level-2 entry becomes
                // uriMap, and a level-3 entry becomes messageToken.
                if (directories[i].ToggleAspect % 2 == 0)
                {
                    directories[i].GenerateMenuItem = PackageLoader.uriMap;
                }
                else
                {
                    directories[i].GenerateMenuItem = PackageLoader.messageToken;
                }

                result = 1;
            }

            return result;
        }

        /// <summary>
        /// Rule that changes nothing and reports 1, which raises the change flag in ConnectPath for
        /// every sequence it is applied to.
        /// </summary>
        private static int ToggleAspect(EditorManager handlerHeader)
        {
            return 1;
        }

        /// <summary>
        /// Raises levels from the final types: an odd level with uriMap or DeletePath goes up by 1;
        /// an even level with messageToken goes up by 1, or by 2 when only DeletePath is set. For
        /// example, 1 with uriMap becomes 2, 2 with messageToken becomes 3, and 2 with only
        /// DeletePath becomes 4. Removed entries are left at -1.
        /// </summary>
        private static int HideDialog(VectorProvider handlerHeader)
        {
            handlerHeader.OpenDevice = 0;

            for (int i = 0; i < handlerHeader.CopyDevice.Length; i++)
            {
                if (handlerHeader.CopyDevice[i].ToggleAspect == -1)
                    continue;

                if (handlerHeader.CopyDevice[i].ToggleAspect % 2 == 1)
                {
                    if (handlerHeader.CopyDevice[i].GenerateMenuItem == PackageLoader.uriMap || handlerHeader.CopyDevice[i].DeletePath)
                    {
                        handlerHeader.CopyDevice[i].ToggleAspect = handlerHeader.CopyDevice[i].ToggleAspect + 1;
                        handlerHeader.OpenDevice = 1;
                    }
                }
                else
                {
                    if (handlerHeader.CopyDevice[i].GenerateMenuItem == PackageLoader.messageToken)
                    {
                        handlerHeader.CopyDevice[i].ToggleAspect = handlerHeader.CopyDevice[i].ToggleAspect + 1;
                        handlerHeader.OpenDevice = 1;
                    }
                    else if (handlerHeader.CopyDevice[i].DeletePath)
                    {
                        handlerHeader.CopyDevice[i].ToggleAspect = handlerHeader.CopyDevice[i].ToggleAspect + 2;
                        handlerHeader.OpenDevice = 1;
                    }
                }
            }

            handlerHeader.DeletePath = IconConverter.namesMap;

            return 1;
        }

        /// <summary>
        /// For each sequence, it concatenates the entry ranges of its runs into one array stored in
        /// SaveQueue and stores the total count in GenerateMenuItem. Returns 1 for an empty list,
        /// and 0 as soon as a sequence totals zero, leaving the later sequences unflattened.
        /// </summary>
        private static int CopyDevice(AssistantSettings handlerHeader)
        {
            if (handlerHeader == null)
                return 1;

            for (AssistantSettings pr = handlerHeader; pr != null; pr = pr.SelectAssistant)
            {
                int count = 0;
                // The total is the sum of each run's SaveQueue, so each run's SaveQueue must be at
                // least the span EditToolbar..OpenDevice copied below, or the index overflows
                // entries.
                for (AddinTable node = pr.ReplaceFile; node != null; node = node.GenerateIcon)
                    count += node.AttachEmulator.SaveQueue;

                pr.GenerateMenuItem = count;

                if (count == 0)
                    return 0;

                TextFileScope[] entries = new TextFileScope[count];

                int index = 0;
                for (AddinTable node = pr.ReplaceFile; node != null; node = node.GenerateIcon)
                {
                    DirectoryLoader nd = node.AttachEmulator;

                    // EditToolbar and OpenDevice are inclusive bounds into the run's source array.
                    for (int i = nd.EditToolbar; i <= nd.OpenDevice; i++)
                    {
                        entries[index] = nd.GenerateMenuItem[i];
                        index++;
                    }
                }

                pr.SaveQueue = entries;
            }

            return 1;
        }

        /// <summary>
        /// Splits the level-annotated array into runs with RebuildOptions, appends a
        /// DirectoryLoader for each run that holds a real level, gives each run its own copy of its
        /// entries, and sets each run's boundary types. For levels [0,0,1,1,-1,0] the runs are 0..1
        /// at level 0, 2..4 at level 1 (the removed entry is absorbed), and 5..5 at level 0.
        /// </summary>
        private static int ToggleQueue(VectorProvider handlerHeader)
        {
            handlerHeader.OpenDevice = 0;

            // This is a chunk counter passed to ChangeServer, not an entry level. It grows by one
            // at every chunk boundary, including chunks dropped because all their entries were
            // removed.
            int level = 1;
            bool lastR;
            int start = 0;
            int end;
            do
            {
                int anInt1;
                int plotCount;
                lastR = RebuildOptions(handlerHeader.CopyDevice, start, handlerHeader.CopyDevice.Length - 1, out end, out anInt1, out plotCount);

                // A chunk made only of removed entries reports level -1 and gets no run.
                if (anInt1 != -1)
                {
                    DirectoryLoader result;
                    // The last chunk reaches the end of the array. Otherwise end is the first
                    // index of the next chunk, so the range stops one before it.
                    if (lastR)
                    {
                        result = ChangeServer(level, handlerHeader.CopyDevice, start, handlerHeader.CopyDevice.Length - 1, anInt1, plotCount);
                    }
                    else
                    {
                        result = ChangeServer(level, handlerHeader.CopyDevice, start, end - 1, anInt1, plotCount);
                    }

                    if (result == null)
                    {
                        return 0;
                    }

                    // Appends in array order, so the run list follows entry positions.
                    SortConnection(handlerHeader, result);
                }

                if (!lastR)
                {
                    start = end;
                    level++;
                }
            } while (!lastR);

            // Runs after all runs exist, since it walks the finished list.
            int res = BatchBuildDomain(handlerHeader.ToggleQueue);
            if (res != 1)
                return res;

            // Boundary types depend on each run's neighbours, which are only known once the list
            // is complete.
            ConnectClient(handlerHeader);

            handlerHeader.OpenDevice = 1;
            handlerHeader.DeletePath = IconConverter.firstVersion;

            return 1;
        }

        /// <summary>
        /// Groups runs into sequences. Each run not yet assigned starts a new sequence. If its last
        /// entry is flagged, later unassigned runs at the same level whose first present entry is a
        /// currentKeywords closer are appended to it, until an appended run ends without the flag.
        /// The runs are then flattened and the sequence boundary types are set.
        /// </summary>
        private static int CloneDevice(VectorProvider handlerHeader)
        {
            handlerHeader.OpenDevice = 0;

            int index = 0;
            DirectoryLoader nd;
            for (nd = handlerHeader.ToggleQueue; nd != null; nd = nd.ShowDockingPane)
            {
                // HideDialog 0 means the run is not in a sequence yet. Once assigned, it holds the
                // 1-based sequence number, so runs already chained into an earlier sequence are
                // skipped here.
                if (nd.HideDialog == 0)
                {
                    index++;
                    AssistantSettings pr = new AssistantSettings(index, nd);
                    if (pr == null)
                        return 0;

                    ListActivator(handlerHeader, pr);

                    nd.HideDialog = index;
                    if (nd.OpenToolbar.OpenDevice)
                    {
                        DirectoryLoader water = nd;
                        int point = nd.CopyDevice;
                        while (water.ShowDockingPane != null)
                        {
                            water = water.ShowDockingPane;
                            // Only unassigned runs at exactly the same level continue a sequence;
                            // runs at other levels in between are stepped over.
                            if (water.HideDialog == 0 && water.CopyDevice == point)
                            {
                                if (FindNetwork(water) == PackageLoader.currentKeywords)
                                {
                                    AddinTable pl = new AddinTable();
                                    if (pl == null)
                                        return 0;

                                    water.HideDialog = index;
                                    pl.AttachEmulator = water;

                                    CopyEmulator(pr, pl);

                                    // The chain ends at the first appended run whose last entry is
                                    // unflagged. An appended run that ends flagged keeps the
                                    // search going for a further continuation.
                                    if (!water.OpenToolbar.OpenDevice)
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            int w = CopyDevice(handlerHeader.BuildPartition);

            // Sets each sequence's start type from its first run and its end type from its last
            // run, which is where ConnectPath reads them.
            ViewTeltanex(handlerHeader);

            handlerHeader.OpenDevice = 1;
            handlerHeader.DeletePath = IconConverter.outputInstance;

            return 1;
        }

        /// <summary>
        /// Returns true for the entry types that the typing rules treat as undecided: four listed
        /// types plus the four opener and closer types in BuildRegistry.
        /// </summary>
        private static bool BuildPartition(PackageLoader handlerHeader)
        {
            if (handlerHeader == PackageLoader.reasonHeader ||
                handlerHeader == PackageLoader.urlList ||
                handlerHeader == PackageLoader.rootUserData ||
                handlerHeader == PackageLoader.lastOutput)
                return true;

            if (BuildRegistry(handlerHeader))
                return true;

            return false;
        }

        /// <summary>
        /// Checks whether the nearest entry before pivot, stepping over removed ones, has the given
        /// type. It returns false at the sequence start and does not use a sequence boundary type.
        /// </summary>
        private static bool EnableContext(TextFileScope[] directories, int start, int pivot, PackageLoader type)
        {
            if (pivot == start)
                return false;

            for (int i = pivot - 1; i >= start; i--)
            {
                if (directories[i].GenerateMenuItem == type)
                    return true;

                if (directories[i].ToggleAspect == -1)
                    continue;

                break;
            }

            return false;
        }

        /// <summary>
        /// Mirror of EnableContext looking forward to end: it steps over removed entries, returns
        /// false at the end, and does not use a boundary type.
        /// </summary>
        private static bool BatchBuildXmlFile(TextFileScope[] directories, int end, int pivot, PackageLoader type)
        {
            if (pivot == end)
                return false;

            for (int i = pivot + 1; i <= end; i++)
            {
                if (directories[i].GenerateMenuItem == type)
                    return true;

                if (directories[i].ToggleAspect == -1)
                    continue;

                break;
            }

            return false;
        }

        /// <summary>
        /// Entries of type uriHeader take the type of the closest present entry before them,
        /// starting from the sequence's start type. When that type is currentLine or firstVersion,
        /// DeletePath is set as well. Removed entries never update the carried type.
        /// </summary>
        private static int ChangeEditor(EditorManager handlerHeader)
        {
            int result = 0;
            PackageLoader type = handlerHeader.CloseConnection;
            TextFileScope[] directories = handlerHeader.ConnectPath;

            for (int i = 0, count = handlerHeader.SelectActivator; i < count; i++)
            {
                if (directories[i].GenerateMenuItem == PackageLoader.uriHeader)
                {
                    directories[i].GenerateMenuItem = type;

                    if (type == PackageLoader.currentLine || type == PackageLoader.firstVersion)
                    {
                        directories[i].DeletePath = true;
                    }

                    result = 1;
                }
                else if (directories[i].ToggleAspect != -1)
                {
                    // A retyped entry already holds the carried type, so a run of uriHeader
                    // entries gets the same type throughout.
                    type = directories[i].GenerateMenuItem;
                }
            }

            return result;
        }

        /// <summary>
        /// Scans right to left. Each firstVersion entry becomes currentLine when the closest
        /// earlier entry among three types is urlHeader, or when no such entry exists and the
        /// sequence starts with urlHeader. Returns 1 if any entry changed.
        /// </summary>
        private static int ToggleSelection(EditorManager handlerHeader)
        {
            int result = 0;
            TextFileScope[] directories = handlerHeader.ConnectPath;

            for (int i = handlerHeader.SelectActivator - 1; i >= 0; i--)
            {
                if (directories[i].GenerateMenuItem != PackageLoader.firstVersion)
                    continue;

                // The sequence start type is the fallback, used for position 0 and whenever the
                // backward search finds none of the three types.
                PackageLoader start = handlerHeader.CloseConnection;

                if (i > 0)
                {
                    for (int j = i - 1; j >= 0; j--)
                    {
                        if (directories[j].GenerateMenuItem == PackageLoader.uriMap ||
                            directories[j].GenerateMenuItem == PackageLoader.messageToken ||
                            directories[j].GenerateMenuItem == PackageLoader.urlHeader)
                        {
                            start = directories[j].GenerateMenuItem;
                            break;
                        }
                    }
                }

                if (start == PackageLoader.urlHeader)
                {
                    directories[i].GenerateMenuItem = PackageLoader.currentLine;
                    result = 1;
                }
            }

            return result;
        }

        /// <summary>
        /// Turns urlHeader entries into messageToken. rootGenerator entries after the first
        /// position that hold one of the two listed values copy the previous entry's type, which
        /// may itself have just been rewritten in this pass. Returns 1 if any entry changed.
        /// </summary>
        private static int ReduceDisk(EditorManager handlerHeader)
        {
            int result = 0;
            TextFileScope[] directories = handlerHeader.ConnectPath;

            for (int i = 0, end = handlerHeader.SelectActivator - 1; i <= end; i++)
            {
                if (directories[i].GenerateMenuItem == PackageLoader.urlHeader)
                {
                    directories[i].GenerateMenuItem = PackageLoader.messageToken;
                    result = 1;
                }
                else if (directories[i].GenerateMenuItem == PackageLoader.rootGenerator && i > 0)
                {
                    if (directories[i].ShowDockingPane != 0x200C && directories[i].ShowDockingPane != 0x200D)
                        continue;

                    directories[i].GenerateMenuItem = directories[i - 1].GenerateMenuItem;
                    result = 1;
                }
            }

            return result;
        }

        /// <summary>
        /// A single outputInstance between two firstVersion neighbours becomes firstVersion. A
        /// rootLog between two firstVersion or two currentLine neighbours takes that type.
        /// Neighbours are the nearest present entries, and DeletePath is set on every change.
        /// Returns 1 if any changed.
        /// </summary>
        private static int ResolveSolution(EditorManager handlerHeader)
        {
            int result = 0;
            TextFileScope[] directories = handlerHeader.ConnectPath;

            int start = 0;
            int end = handlerHeader.SelectActivator - 1;

            for (int i = start; i <= end; i++)
            {
                if (directories[i].GenerateMenuItem == PackageLoader.outputInstance)
                {
                    // Both neighbours must match. An entry at either end of the sequence never
                    // changes, because the neighbour checks return false there.
                    if (EnableContext(directories, start, i, PackageLoader.firstVersion))
                    {
                        if (BatchBuildXmlFile(directories, end, i, PackageLoader.firstVersion))
                        {
                            directories[i].GenerateMenuItem = PackageLoader.firstVersion;
                            directories[i].DeletePath = true;
                            result = 1;
                        }
                    }
                }
                else if (directories[i].GenerateMenuItem == PackageLoader.rootLog)
                {
                    if (EnableContext(directories, start, i, PackageLoader.firstVersion) && BatchBuildXmlFile(directories, end, i, PackageLoader.firstVersion))
                    {
                        directories[i].GenerateMenuItem = PackageLoader.firstVersion;
                        directories[i].DeletePath = true;
                        result = 1;
                    }
                    else if (EnableContext(directories, start, i, PackageLoader.currentLine))
                    {
                        if (BatchBuildXmlFile(directories, end, i, PackageLoader.currentLine))
                        {
                            directories[i].GenerateMenuItem = PackageLoader.currentLine;
                            directories[i].DeletePath = true;
                            result = 1;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Around each firstVersion entry, turns every adjacent variableInstance into firstVersion,
        /// stepping over removed entries and stopping at any other present entry. For
        /// [variableInstance, firstVersion, variableInstance, variableInstance, X], entries 0, 2
        /// and 3 change, and the scan then resumes at X. Returns 1 if any entry changed.
        /// </summary>
        private static int UnregisterTreeNode(EditorManager handlerHeader)
        {
            int result = 0;
            TextFileScope[] directories = handlerHeader.ConnectPath;

            int start = 0;
            int end = handlerHeader.SelectActivator - 1;

            int i = start;
            while (i <= end)
            {
                if (directories[i].GenerateMenuItem != PackageLoader.firstVersion)
                {
                    i++;
                    continue;
                }

                int j;

                if (i > 0)
                {
                    j = i - 1;
                    while (j >= start)
                    {
                        if (directories[j].GenerateMenuItem == PackageLoader.variableInstance)
                        {
                            directories[j].GenerateMenuItem = PackageLoader.firstVersion;
                            directories[j].DeletePath = true;
                            result = 1;
                        }
                        else if (directories[j].ToggleAspect != -1)
                        {
                            break;
                        }

                        j--;
                    }
                }

                if (i < end)
                {
                    j = i + 1;
                    while (j <= end)
                    {
                        if (directories[j].GenerateMenuItem == PackageLoader.variableInstance)
                        {
                            directories[j].GenerateMenuItem = PackageLoader.firstVersion;
                            directories[j].DeletePath = true;
                            result = 1;
                        }
                        else if (directories[j].ToggleAspect != -1)
                        {
                            break;
                        }

                        j++;
                    }

                    // Jumps past the forward stretch just rewritten so it is not scanned again;
                    // the entry that stopped the stretch is examined next.
                    i = j;
                    continue;
                }

                i++;
            }

            return result;
        }

        /// <summary>
        /// Turns every remaining entry of three listed types into reasonHeader, the type that
        /// OpenDevice and the undecided-type set handle. Returns 1 if any entry changed.
        /// </summary>
        private static int SelectFunction(EditorManager handlerHeader)
        {
            int result = 0;
            TextFileScope[] directories = handlerHeader.ConnectPath;

            int start = 0;
            int end = handlerHeader.SelectActivator - 1;

            for (int i = start; i <= end; i++)
            {
                if (directories[i].GenerateMenuItem != PackageLoader.outputInstance &&
                    directories[i].GenerateMenuItem != PackageLoader.rootLog &&
                    directories[i].GenerateMenuItem != PackageLoader.variableInstance)
                    continue;

                directories[i].GenerateMenuItem = PackageLoader.reasonHeader;
                result = 1;
            }

            return result;
        }

        /// <summary>
        /// Scans right to left. Each firstVersion entry becomes uriMap, with DeletePath cleared,
        /// when the closest earlier uriMap or messageToken entry is uriMap. When no such entry
        /// precedes it, the sequence start type decides. Returns 1 if any entry changed.
        /// </summary>
        private static int SelectStore(EditorManager handlerHeader)
        {
            int result = 0;
            TextFileScope[] directories = handlerHeader.ConnectPath;

            int start = 0;
            int end = handlerHeader.SelectActivator - 1;

            for (int i = end; i >= start; i -= 1)
            {
                if (directories[i].GenerateMenuItem != PackageLoader.firstVersion)
                    continue;

                PackageLoader start_1 = PackageLoader.handlerHeader;

                if (i == start)
                {
                    start_1 = handlerHeader.CloseConnection;
                }
                else
                {
                    for (int j = i - 1; j >= start; j--)
                    {
                        start_1 = directories[j].GenerateMenuItem;

                        if (start_1 == PackageLoader.uriMap || start_1 == PackageLoader.messageToken)
                            break;

                        // The first entry is tested as a possible match before the fallback
                        // replaces it, so a sequence beginning with uriMap is still found.
                        if (j == start)
                        {
                            start_1 = handlerHeader.CloseConnection;
                            break;
                        }
                    }
                }

                if (start_1 == PackageLoader.uriMap)
                {
                    directories[i].GenerateMenuItem = PackageLoader.uriMap;
                    directories[i].DeletePath = false;
                    result = 1;
                }
            }

            return result;
        }

        /// <summary>
        /// Reports whether the nearest deciding entry before pivot is uriMap. The scan steps over
        /// removed and undecided entries and returns false at the first other present type. Running
        /// past start, or a pivot at start, falls back to comparing the boundary type given in
        /// type.
        /// </summary>
        internal static bool UncheckDirectory(TextFileScope[] directories, int start, int pivot, PackageLoader type)
        {
            if (pivot == start)
                return type == PackageLoader.uriMap;

            for (int i = pivot - 1; i >= start; --i)
            {
                if (directories[i].GenerateMenuItem == PackageLoader.uriMap)
                    return true;

                if (directories[i].ToggleAspect == -1)
                    continue;

                if (!BuildPartition(directories[i].GenerateMenuItem))
                    return false;
            }

            return type == PackageLoader.uriMap;
        }

        /// <summary>
        /// Forward mirror of UncheckDirectory, ending at end and using the same fallback to the
        /// boundary type.
        /// </summary>
        private static bool DisconnectNetwork(TextFileScope[] directories, int end, int pivot, PackageLoader type)
        {
            if (pivot == end)
                return type == PackageLoader.uriMap;

            for (int i = pivot + 1; i <= end; i++)
            {
                if (directories[i].GenerateMenuItem == PackageLoader.uriMap)
                    return true;

                if (directories[i].ToggleAspect == -1)
                    continue;

                if (!BuildPartition(directories[i].GenerateMenuItem))
                    return false;
            }

            return type == PackageLoader.uriMap;
        }

        /// <summary>
        /// Same backward scan as UncheckDirectory, but looking for messageToken.
        /// </summary>
        private static bool EditCommand(TextFileScope[] directories, int start, int pivot, PackageLoader type)
        {
            if (pivot == start)
                return type == PackageLoader.messageToken;

            for (int i = pivot - 1; i >= start; i--)
            {
                if (directories[i].GenerateMenuItem == PackageLoader.messageToken)
                    return true;

                if (directories[i].ToggleAspect == -1)
                    continue;

                if (!BuildPartition(directories[i].GenerateMenuItem))
                    return false;
            }

            return type == PackageLoader.messageToken;
        }

        /// <summary>
        /// Forward scan for messageToken, the mirror of EditCommand.
        /// </summary>
        private static bool AddBookmark(TextFileScope[] directories, int end, int pivot, PackageLoader type)
        {
            if (pivot == end)
                return type == PackageLoader.messageToken;

            for (int i = pivot + 1; i <= end; i++)
            {
                if (directories[i].GenerateMenuItem == PackageLoader.messageToken)
                    return true;

                if (directories[i].ToggleAspect == -1)
                    continue;

                if (!BuildPartition(directories[i].GenerateMenuItem))
                    return false;
            }

            return type == PackageLoader.messageToken;
        }

        /// <summary>
        /// Like EditCommand, but an entry with DeletePath set also counts as a match, whatever its
        /// type.
        /// </summary>
        internal static bool SortCommand(TextFileScope[] directories, int start, int pivot, PackageLoader type)
        {
            if (pivot == start)
                return type == PackageLoader.messageToken;

            for (int i = pivot - 1; i >= start; i--)
            {
                if (directories[i].GenerateMenuItem == PackageLoader.messageToken || directories[i].DeletePath)
                    return true;

                if (directories[i].ToggleAspect == -1)
                    continue;

                if (!BuildPartition(directories[i].GenerateMenuItem))
                    return false;
            }

            return type == PackageLoader.messageToken;
        }

        /// <summary>
        /// Forward mirror of SortCommand, also accepting DeletePath entries.
        /// </summary>
        private static bool DetachDeployment(TextFileScope[] directories, int end, int pivot, PackageLoader type)
        {
            if (pivot == end)
                return type == PackageLoader.messageToken;

            for (int i = pivot + 1; i <= end; i++)
            {
                if (directories[i].GenerateMenuItem == PackageLoader.messageToken || directories[i].DeletePath)
                    return true;

                if (directories[i].ToggleAspect == -1)
                    continue;

                if (!BuildPartition(directories[i].GenerateMenuItem))
                    return false;
            }

            return type == PackageLoader.messageToken;
        }

        /// <summary>
        /// Appends to the provider's run list, whose head is ToggleQueue and tail CloneDevice,
        /// linking through ShowDockingPane. The tail must change together with the head, or the
        /// next append would link from a stale node.
        /// </summary>
        private static void SortConnection(VectorProvider handlerHeader, DirectoryLoader node)
        {
            if (handlerHeader.ToggleQueue == null)
            {
                handlerHeader.ToggleQueue = node;
            }
            else
            {
                handlerHeader.CloneDevice.ShowDockingPane = node;
            }

            handlerHeader.CloneDevice = node;
        }

        /// <summary>
        /// Appends to the sequence list, whose head is BuildPartition and tail EnableContext,
        /// linking through SelectAssistant.
        /// </summary>
        private static void ListActivator(VectorProvider handlerHeader, AssistantSettings node)
        {
            if (handlerHeader.BuildPartition == null)
            {
                handlerHeader.BuildPartition = node;
            }
            else
            {
                handlerHeader.EnableContext.SelectAssistant = node;
            }

            handlerHeader.EnableContext = node;
        }

        /// <summary>
        /// Appends to a sequence's run chain, whose head is ReplaceFile and tail ShowDockingPane,
        /// linking through GenerateIcon.
        /// </summary>
        private static void CopyEmulator(AssistantSettings row, AddinTable item)
        {
            if (row.ReplaceFile == null)
            {
                row.ReplaceFile = item;
            }
            else
            {
                row.ShowDockingPane.GenerateIcon = item;
            }

            row.ShowDockingPane = item;
        }

        /// <summary>
        /// Scans one chunk starting at start. Removed entries are absorbed, the first present entry
        /// fixes the level, and the scan stops before a present entry with a different level or
        /// just after a flagged entry. Outputs the level (-1 if none was present), the chunk
        /// length, and the next start, or -1 with a true return when the array end is reached.
        /// </summary>
        private static bool RebuildOptions(TextFileScope[] directories, int start, int end, out int lastR, out int anInt, out int plotCount)
        {
            int i = start;

            int lastColor = -1;
            while (i <= end)
            {
                int color = directories[i].ToggleAspect;
                bool done = false;

                if (color != -1)
                {
                    // A flagged entry ends its chunk right after itself, so a nested range starts
                    // a new run even at the same level.
                    if (directories[i].OpenDevice)
                    {
                        done = true;
                    }

                    if (lastColor == -1)
                    {
                        lastColor = color;
                    }
                    else if (color != lastColor)
                    {
                        // Breaking without advancing leaves i on the different-level entry, so it
                        // becomes the first entry of the next chunk.
                        break;
                    }
                }

                i++;

                if (done)
                {
                    break;
                }
            }

            anInt = lastColor;
            // The length includes absorbed removed entries. For the chunk 2..4 in levels
            // [0,0,1,1,-1,0] the length is 3.
            plotCount = i - start;

            if (i > end)
            {
                lastR = -1;
                return true;
            }

            lastR = i;
            return false;
        }

        /// <summary>
        /// Sets each run's start and end types from the larger of its own level and its neighbour's
        /// level: odd gives messageToken and even gives uriMap. The base level stands in before the
        /// first run and after the last. With base 0 and run levels 0, 1, 0, the types are
        /// uriMap/messageToken, then messageToken/messageToken, then messageToken/uriMap.
        /// </summary>
        private static void ConnectClient(VectorProvider handlerHeader)
        {
            DirectoryLoader node = handlerHeader.ToggleQueue;

            if (node == null)
                return;

            int lastLevel = handlerHeader.ToggleAspect;

            while (node != null)
            {
                int nextLevel;

                if (node.ShowDockingPane == null)
                {
                    nextLevel = handlerHeader.ToggleAspect;
                }
                else
                {
                    nextLevel = node.ShowDockingPane.CopyDevice;
                }

                int x = lastLevel > node.CopyDevice ? lastLevel : node.CopyDevice;
                node.ToggleQueue = (x % 2 == 1) ? PackageLoader.messageToken : PackageLoader.uriMap;

                x = nextLevel > node.CopyDevice ? nextLevel : node.CopyDevice;
                node.CloneDevice = (x % 2 == 1) ? PackageLoader.messageToken : PackageLoader.uriMap;
                lastLevel = node.CopyDevice;

                node = node.ShowDockingPane;
            }
        }

        /// <summary>
        /// Copies each sequence's start type from its first run and end type from its last run. If
        /// that last run ends on a flagged entry, the end type is recomputed against the base level
        /// rather than the next run. Every sequence needs a non-empty run chain, because both ends
        /// are dereferenced.
        /// </summary>
        private static void ViewTeltanex(VectorProvider handlerHeader)
        {
            for (AssistantSettings pr = handlerHeader.BuildPartition; pr != null; pr = pr.SelectAssistant)
            {
                pr.OpenDevice = pr.ReplaceFile.AttachEmulator.ToggleQueue;
                pr.OpenToolbar = pr.ShowDockingPane.AttachEmulator.CloneDevice;

                if (pr.ShowDockingPane.AttachEmulator.OpenToolbar.OpenDevice)
                {
                    int lastLevel = handlerHeader.ToggleAspect;
                    // Takes the larger of the base level and the sequence's DeletePath value. For
                    // example, base 0 and 3 give 3, which is odd, so messageToken.
                    int x = lastLevel > pr.DeletePath ? lastLevel : pr.DeletePath;
                    pr.OpenToolbar = (x % 2 == 1) ? PackageLoader.messageToken : PackageLoader.uriMap;
                }
            }
        }

        private static DirectoryLoader ChangeServer(int anInt, TextFileScope[] dirs, int start, int end, int aspect, int count)
        {
            return new DirectoryLoader(anInt, dirs, start, end, aspect, count);
        }

        /// <summary>
        /// Matches the four opener and closer types that GenerateMenuItem handles with the flag and
        /// j counters.
        /// </summary>
        private static bool BuildRegistry(PackageLoader type)
        {
            if (type == PackageLoader.childHandler || type == PackageLoader.childLock || type == PackageLoader.windowHandle || type == PackageLoader.currentKeywords)
                return true;

            return false;
        }

        /// <summary>
        /// Returns the type of the first present entry in the run's inclusive range, or
        /// PackageLoader.handlerHeader when every entry in it is removed.
        /// </summary>
        internal static PackageLoader FindNetwork(DirectoryLoader root)
        {
            for (int i = root.EditToolbar; i <= root.OpenDevice; i++)
            {
                if (root.GenerateMenuItem[i].ToggleAspect != -1)
                    return root.GenerateMenuItem[i].GenerateMenuItem;
            }

            return PackageLoader.handlerHeader;
        }

        /// <summary>
        /// Returns the smallest odd level above anInt (0 gives 1, 1 gives 3, 2 gives 3), or -1 when
        /// that exceeds ToggleSelection. With the ceiling of 125 from AttachEmulator, 124 gives 125
        /// but 125 gives -1.
        /// </summary>
        private static int TestDisk(VectorProvider handlerHeader, int anInt)
        {
            int i;
            if (anInt % 2 == 1)
            {
                i = anInt + 2;
            }
            else
            {
                i = anInt + 1;
            }

            if (i <= handlerHeader.ToggleSelection)
                return i;

            return -1;
        }

        /// <summary>
        /// Returns the smallest even level above anInt (0 gives 2, 1 gives 2, 2 gives 4), or -1
        /// when that exceeds ToggleSelection - 1. With a ceiling of 125, levels up to 124 are
        /// allowed.
        /// </summary>
        private static int AttachAssembly(VectorProvider handlerHeader, int anInt)
        {
            int i;
            if (anInt % 2 == 0)
            {
                i = anInt + 2;
            }
            else
            {
                i = anInt + 1;
            }

            if (i <= handlerHeader.ToggleSelection - 1)
                return i;

            return -1;
        }

        /// <summary>
        /// Looks from start up to, but not including, end for the first deciding type. It returns 1
        /// for messageToken or urlHeader, and 0 for uriMap, for an unclosed nested range, or when
        /// nothing decides. Nested ranges are skipped whole, using SelectAssistant.
        /// </summary>
        private static int JoinStore(TextFileScope[] dirs, int start, int end)
        {
            int i = start;

            while (i < end)
            {
                PackageLoader type = dirs[i].GenerateMenuItem;
                if (type == PackageLoader.uriMap)
                    return 0;

                if (type == PackageLoader.messageToken || type == PackageLoader.urlHeader)
                    return 1;

                if (dirs[i].OpenDevice == true)
                {
                    int pp;
                    if (SelectAssistant(i, dirs, out pp))
                    {
                        i = pp + 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    i++;
                }
            }

            return 0;
        }

        /// <summary>
        /// Gives each run its own copy of its entries, re-based to index 0. The array length comes
        /// from SaveQueue, which must cover EditToolbar..OpenDevice.
        /// </summary>
        private static int BatchBuildDomain(DirectoryLoader root)
        {
            while (root != null)
            {
                root.BuildPartition = new TextFileScope[root.SaveQueue];

                for (int i = root.EditToolbar; i <= root.OpenDevice; i++)
                {
                    root.BuildPartition[i - root.EditToolbar] = root.GenerateMenuItem[i];
                }

                root = root.ShowDockingPane;
            }

            return 1;
        }

        /// <summary>
        /// Resets the level of entries whose EditToolbar type is rootUserData or lastOutput to the
        /// base level, along with the urlList and opener/closer entries just before them. At the
        /// last position, it also resets such entries trailing back from the end. Only the first
        /// HideDialog entries are considered.
        /// </summary>
        private static int BuildAssembly(VectorProvider handlerHeader)
        {
            handlerHeader.OpenDevice = 0;
            TextFileScope[] directories = handlerHeader.CopyDevice;

            int i = 0;
            int end = handlerHeader.HideDialog;
            while (i < end)
            {
                if (directories[i].EditToolbar == PackageLoader.rootUserData ||
                    directories[i].EditToolbar == PackageLoader.lastOutput)
                {
                    if (directories[i].ToggleAspect != handlerHeader.ToggleAspect)
                    {
                        directories[i].ToggleAspect = handlerHeader.ToggleAspect;
                        handlerHeader.OpenDevice = 1;
                    }

                    if (i > 0)
                    {
                        int j = i - 1;
                        // The backward walk stops at the first entry that is none of these types
                        // and has a HideDialog other than -1; entries with HideDialog -1 are
                        // passed over unchanged.
                        while (j >= 0)
                        {
                            if (directories[j].EditToolbar == PackageLoader.urlList)
                            {
                                directories[j].ToggleAspect = handlerHeader.ToggleAspect;
                            }
                            else if (BuildRegistry(directories[j].EditToolbar))
                            {
                                directories[j].ToggleAspect = handlerHeader.ToggleAspect;
                            }
                            else if (directories[j].HideDialog != -1)
                            {
                                break;
                            }

                            j--;
                        }
                    }
                }

                // Handles the tail once, on the final iteration. It starts at the last entry
                // itself and steps over removed ones until a present entry of another type is
                // found.
                if (i == end - 1)
                {
                    int j = i;
                    while (j >= 0)
                    {
                        if (directories[j].EditToolbar == PackageLoader.urlList)
                        {
                            directories[j].ToggleAspect = handlerHeader.ToggleAspect;
                            handlerHeader.OpenDevice = 1;
                        }
                        else if (BuildRegistry(directories[j].EditToolbar))
                        {
                            directories[j].ToggleAspect = handlerHeader.ToggleAspect;
                            handlerHeader.OpenDevice = 1;
                        }
                        else if (directories[j].ToggleAspect != -1)
                        {
                            break;
                        }

                        j--;
                    }
                }

                i++;
            }

            handlerHeader.DeletePath = IconConverter.sessionDisposed;

            return 1;
        }

        /// <summary>
        /// Reverses the CopyDevice values of positions i1..i2, using ToggleQueue as scratch, which
        /// is overwritten for the whole range. For values [a,b,c] at 2..4, the result is [c,b,a].
        /// </summary>
        private static void OrderTeltanex(VectorProvider handlerHeader, int i1, int i2)
        {
            int j = i1, k = i2;
            while (j <= i2)
            {
                handlerHeader.CopyDevice[j].ToggleQueue = handlerHeader.CopyDevice[k].CopyDevice;
                j++;
                k--;
            }

            for (j = i1; j <= i2; j++)
            {
                handlerHeader.CopyDevice[j].CopyDevice = handlerHeader.CopyDevice[j].ToggleQueue;
            }
        }

        /// <summary>
        /// Reverses stretches of positions by level. It takes the highest level and the lowest odd
        /// level, then for each level from highest down to that odd level reverses every stretch of
        /// at least two entries whose level is not below it. Removed entries inside or after a
        /// stretch extend it. Only the first HideDialog entries count.
        /// </summary>
        private static int SavePackage(VectorProvider handlerHeader)
        {
            handlerHeader.OpenDevice = 0;
            TextFileScope[] directories = handlerHeader.CopyDevice;

            int i = 0;
            int count = handlerHeader.HideDialog;

            int lastLevel = 0;
            // 126 is above any level allowed by a ceiling of 125. If no odd level is found it
            // stays there, and the loop below never runs.
            int nextLevel = 126;

            bool finish = true;

            while (i < count)
            {
                if (directories[i].ToggleAspect != -1)
                {
                    finish = false;

                    if (directories[i].ToggleAspect > lastLevel)
                        lastLevel = directories[i].ToggleAspect;

                    if (directories[i].ToggleAspect % 2 == 1)
                    {
                        if (directories[i].ToggleAspect < nextLevel)
                            nextLevel = directories[i].ToggleAspect;
                    }
                }

                i++;
            }

            // Every entry is removed, so there is nothing to reorder.
            if (finish)
            {
                handlerHeader.DeletePath = IconConverter.logCollection;
                return 1;
            }

            // For levels [0,1,1,2,0]: at level 2 the lone entry 3 is not reversed, and at level 1
            // positions 1..3 are reversed. Lower levels are processed after higher ones, so inner
            // stretches flip twice when nested.
            for (int level = lastLevel; level >= nextLevel; level--)
            {
                int j = 0;
                directories = handlerHeader.CopyDevice;
                i = 0;

                bool verso = false;
                bool jump = false;

                int startIndex = -1;
                int lastIndex = -1;

                while (j < handlerHeader.HideDialog)
                {
                    // jump records that a second entry at or above the level was seen. A single
                    // entry with only removed entries after it widens lastIndex but is still not
                    // reversed.
                    if (directories[i].ToggleAspect >= level)
                    {
                        if (verso == false)
                        {
                            verso = true;
                            startIndex = j;
                        }
                        else
                        {
                            jump = true;
                            lastIndex = j;
                        }
                    }
                    else if (directories[i].ToggleAspect == -1)
                    {
                        // Removed entries are added to an open stretch but never start one.
                        if (verso == true)
                            lastIndex = j;
                    }
                    else
                    {
                        // A present entry below the level closes the stretch, so the stretch is
                        // reversed before its markers are reset.
                        verso = false;

                        if (lastIndex > startIndex && jump == true)
                        {
                            OrderTeltanex(handlerHeader, startIndex, lastIndex);
                            handlerHeader.OpenDevice = 1;
                        }

                        startIndex = -1;
                        lastIndex = -1;
                    }

                    j++;
                    i++;
                }

                // A stretch still open at the end of the array is reversed here, because no lower
                // entry followed to close it.
                if (verso && lastIndex > startIndex && jump == true)
                {
                    OrderTeltanex(handlerHeader, startIndex, lastIndex);
                    handlerHeader.OpenDevice = 1;
                }
            }

            handlerHeader.DeletePath = IconConverter.logCollection;

            return 1;
        }
    }
}
