/*
 * Takes the points of one path as a FunctionEditor and cuts the path by a repeating list of
 * segment lengths held in firstCancel. PrintLine collects points into currentFilter, SortCommand
 * closes and trims that list, and each CleanMenu call then returns the next cut point. Each cut
 * point is tagged 1 or 2 by whether the pattern index that just ended is odd or even. The pattern
 * index activeName and the distance windowInstance already used within that entry carry the phase
 * along the whole path, across line ends.
 */
#nullable disable
namespace MivaFen.Render.Uwp
{
    internal class TemplateStack : FunctionEditor
    {
        private enum NodeSerializer
        {
            lockInstance,
            firstCancel,
            childSession,
            versionList
        }

        private const int lockInstance = 32;

        /// <summary>
        /// Holds up to 32 pattern lengths, entered two at a time; versionList counts them and
        /// childSession sums them.
        /// </summary>
        private double[] firstCancel;

        private double childSession;

        private uint versionList;

        private double parentColor;

        private double childFilter;

        private double windowInstance;

        private uint activeName;

        private double currentQuery;

        private MethodToken childName;

        private MethodToken urlMap;

        private MenuItemProvider currentFilter;

        private int parentName;

        /// <summary>
        /// Drives CleanMenu: lockInstance while collecting, firstCancel once the list is closed,
        /// childSession while cutting, and versionList when the path is used up.
        /// </summary>
        private NodeSerializer categoryCollection;

        private int activeNames;

        internal TemplateStack()
        {
            firstCancel = new double[lockInstance];
            currentFilter = new MenuItemProvider();
            categoryCollection = NodeSerializer.lockInstance;
            childFilter = 0.0;
        }

        internal void ShowStub()
        {
            childSession = 0.0;
            versionList = 0u;
            windowInstance = 0.0;
            activeName = 0u;
        }

        /// <summary>
        /// A pair is only added while fewer than 32 entries are used; with an even count this
        /// leaves room for both.
        /// </summary>
        internal void AddPartition(double lockInstance, double firstCancel)
        {
            if (versionList < TemplateStack.lockInstance)
            {
                childSession += lockInstance + firstCancel;
                this.firstCancel[versionList++] = lockInstance;
                this.firstCancel[versionList++] = firstCancel;
            }
        }

        /// <summary>
        /// The signed offset is kept for CleanMenu, while the search starts from its absolute
        /// value.
        /// </summary>
        internal void PublishProject(double lockInstance)
        {
            parentColor = lockInstance;
            SearchContext(System.Math.Abs(lockInstance));
        }

        /// <summary>
        /// Walks the pattern from entry 0 with wrap-around: lengths 3 and 2 with offset 4 end in
        /// entry 1 with 1 used. An offset equal to an entry's length stays in that entry, fully
        /// used.
        /// </summary>
        internal void SearchContext(double lockInstance)
        {
            activeName = 0u;
            windowInstance = 0.0;
            while (lockInstance > 0.0)
            {
                if (lockInstance > firstCancel[activeName])
                {
                    lockInstance -= firstCancel[activeName];
                    activeName++;
                    windowInstance = 0.0;
                    if (activeName >= versionList)
                    {
                        activeName = 0u;
                    }
                }
                else
                {
                    windowInstance = lockInstance;
                    lockInstance = 0.0;
                }
            }
        }

        internal override void FindPartition()
        {
            categoryCollection = NodeSerializer.lockInstance;
            currentFilter.lockInstance.Clear();
            parentName = 0;
        }

        /// <summary>
        /// DisposeContext is tested before EnableStub, so a command passing both goes to
        /// ToggleAction. Any other command only sets parentName, which later makes JoinBookmark get
        /// true and lets CleanMenu wrap back to the first point.
        /// </summary>
        internal override void PrintLine(double lockInstance, double firstCancel, int childSession)
        {
            categoryCollection = NodeSerializer.lockInstance;
            if (ContextInfo.DisposeContext(childSession))
            {
                currentFilter.ToggleAction(new MethodToken(lockInstance, firstCancel));
            }
            else if (ContextInfo.EnableStub(childSession))
            {
                currentFilter.ShowSymbol(new MethodToken(lockInstance, firstCancel));
            }
            else
            {
                parentName = ContextInfo.PrintLine(childSession);
            }
        }

        /// <summary>
        /// The state check keeps the list from being closed and trimmed twice when CleanMenu calls
        /// this itself.
        /// </summary>
        internal override void SortCommand(int lockInstance)
        {
            if (categoryCollection == NodeSerializer.lockInstance)
            {
                currentFilter.JoinBookmark(parentName != 0);
                AllocateEmulator(currentFilter, childFilter, parentName);
            }

            categoryCollection = NodeSerializer.firstCancel;
            activeNames = 0;
        }

        /// <summary>
        /// Shortens the polyline by firstCancel from its end; each MethodToken's versionList is the
        /// length to the next point. Whole last segments no longer than what is left are removed,
        /// then the new last point is moved back along the remaining segment.
        /// </summary>
        internal void AllocateEmulator(MenuItemProvider lockInstance, double firstCancel, int childSession = 0)
        {
            if (!(firstCancel > 0.0) || lockInstance.lockInstance.Count <= 1)
            {
                return;
            }

            int index = lockInstance.lockInstance.Count - 2;
            double distance;
            // Index 0 is never tested here, so the first segment can only be shortened, not
            // removed.
            for (; index > 0; index--)
            {
                distance = lockInstance.lockInstance[index].versionList;
                if (distance > firstCancel)
                {
                    break;
                }

                lockInstance.lockInstance.RemoveAt(lockInstance.lockInstance.Count - 1);
                firstCancel -= distance;
            }

            if (lockInstance.lockInstance.Count < 2)
            {
                lockInstance.lockInstance.Clear();
                return;
            }

            index = lockInstance.lockInstance.Count - 1;
            MethodToken previous = lockInstance.lockInstance[index - 1];
            MethodToken last = lockInstance.lockInstance[index];
            // Example: previous (0,0) with length 10, last (10,0) and 4 left give ratio 0.6, so
            // last becomes (6,0).
            double ratio = (previous.versionList - firstCancel) / previous.versionList;
            double x = previous.firstCancel + (last.firstCancel - previous.firstCancel) * ratio;
            double y = previous.childSession + (last.childSession - previous.childSession) * ratio;
            last.firstCancel = x;
            last.childSession = y;
            // The moved point is dropped when previous.JoinDomain(last) returns false.
            if (!previous.JoinDomain(last))
            {
                lockInstance.lockInstance.RemoveAt(lockInstance.lockInstance.Count - 1);
            }

            lockInstance.JoinBookmark(childSession != 0);
        }

        internal override int CleanMenu(ref double lockInstance, ref double firstCancel)
        {
            int result = 1;
            // The loop only repeats to move from a finished state to result 0; every other case
            // returns from inside.
            while (!ContextInfo.RemoveDockingPane(result))
            {
                switch (categoryCollection)
                {
                    case NodeSerializer.lockInstance:
                    case NodeSerializer.firstCancel:
                        {
                            if (categoryCollection == NodeSerializer.lockInstance)
                            {
                                SortCommand(0);
                            }

                            // Fewer than two pattern entries or fewer than two points yields 0 at
                            // once, so nothing is cut.
                            if (versionList < 2 || currentFilter.lockInstance.Count < 2)
                            {
                                result = 0;
                                break;
                            }

                            categoryCollection = NodeSerializer.childSession;
                            activeNames = 1;
                            childName = currentFilter.lockInstance[0];
                            urlMap = currentFilter.lockInstance[1];
                            currentQuery = childName.versionList;
                            lockInstance = childName.firstCancel;
                            firstCancel = childName.childSession;
                            // A negative offset skips this search, so the phase carries on from
                            // where the previous path left it.
                            if (parentColor >= 0.0)
                            {
                                SearchContext(parentColor);
                            }

                            // The first point is returned as command 1.
                            return 1;
                        }
                    case NodeSerializer.childSession:
                        {
                            double remaining = this.firstCancel[activeName] - windowInstance;
                            // The tag comes from the entry being finished, before the index
                            // advances.
                            int command = (((activeName & 1) != 0) ? 1 : 2);
                            if (currentQuery > remaining)
                            {
                                currentQuery -= remaining;
                                activeName++;
                                if (activeName >= versionList)
                                {
                                    activeName = 0u;
                                }

                                windowInstance = 0.0;
                                // The cut point lies currentQuery before urlMap: the line
                                // (0,0)-(10,0) with pattern 3, 2 gives cuts at x 3 and then 5,
                                // tagged 2 and then 1.
                                lockInstance = urlMap.firstCancel - (urlMap.firstCancel - childName.firstCancel) * currentQuery / childName.versionList;
                                firstCancel = urlMap.childSession - (urlMap.childSession - childName.childSession) * currentQuery / childName.versionList;
                                return command;
                            }

                            // The line ends inside this entry, so its length is added to the used
                            // part and the line's end point is returned.
                            windowInstance += currentQuery;
                            lockInstance = urlMap.firstCancel;
                            firstCancel = urlMap.childSession;
                            activeNames++;
                            childName = urlMap;
                            currentQuery = childName.versionList;
                            // With parentName set, the walk goes on through the line back to the
                            // first point and stops after Count lines; otherwise it stops after
                            // Count - 1 lines.
                            if (parentName != 0)
                            {
                                if (activeNames > currentFilter.lockInstance.Count)
                                {
                                    categoryCollection = NodeSerializer.versionList;
                                    return command;
                                }

                                urlMap = currentFilter.lockInstance[(activeNames >= currentFilter.lockInstance.Count) ? 0 : activeNames];
                            }
                            else if (activeNames >= currentFilter.lockInstance.Count)
                            {
                                categoryCollection = NodeSerializer.versionList;
                                return command;
                            }
                            else
                            {
                                urlMap = currentFilter.lockInstance[activeNames];
                            }

                            return command;
                        }
                    case NodeSerializer.versionList:
                        result = 0;
                        break;
                }
            }

            return 0;
        }

    }
}
