/*
 * Gives each element in a range a DisposeGroup rank based on its CopyMethod and the elements
 * around it. It then orders the range by that rank and passes sub-spans to CloseSolution.
 * NavigateXmlFile walks the BatchBuildNetwork ranges as DatabaseConverter does. ProcessObject
 * keeps ranges whose first ProcessMenu value, set by ConditionSite, is small enough, and
 * RebuildAddin does the ranking. The static class mask lets ReplaceComponent find the element that
 * splits the leading part of a range from the rest.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal class NodeConverter : BuilderEventArgs
    {
        /// <summary>
        /// ORs six class bits from PackageTable.AttachDrive into one mask. Parameters named
        /// lineAvailable hide this field, so ReplaceComponent reaches it as
        /// NodeConverter.lineAvailable.
        /// </summary>
        private static int lineAvailable = PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1475119)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1475123)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1475127)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1475131)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1475135)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1475139));

        public bool NavigateXmlFile(MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage)
        {
            bool hasCaptions = PaneManagerContextEditor.SaveLine(1474855) != 0;

            if (EditorDesigner.OrderPartition(managerInitialized, activeMessage, PaneManagerContextEditor.SaveLine(1474859), PaneManagerContextEditor.SaveLine(1474863), PaneManagerContextEditor.SaveLine(1474867), PaneManagerContextEditor.SaveLine(1474871)))
            {
                hasCaptions = PaneManagerContextEditor.SaveLine(1474875) != 0;
            }

            int end = activeMessage.ExitToolbar;
            for (int begin = PaneManagerContextEditor.SaveLine(1474879), next = (end != 0) ? activeMessage.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1474887)) : PaneManagerContextEditor.SaveLine(1474883); begin < end; begin = next, next = activeMessage.BatchBuildNetwork(begin))
            {
                ProcessObject(lineAvailable, managerInitialized, activeMessage, begin, next);
            }

            return hasCaptions;
        }

        private void ProcessObject(MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage, int lastPropStore, int childVariable)
        {
            int checkedProcesses = activeMessage.OrderComponent[lastPropStore].ProcessMenu & PaneManagerContextEditor.SaveLine(1474891);

            if (checkedProcesses <= PaneManagerContextEditor.SaveLine(1474895))
            {
                RebuildAddin(activeMessage, lastPropStore, childVariable);
            }
        }

        /// <summary>
        /// Works on indices from managerInitialized up to, but not including, activeMessage.
        /// constant ends up as the index that splits the leading elements from the rest.
        /// </summary>
        private void RebuildAddin(PackageSettings lineAvailable, int managerInitialized, int activeMessage)
        {
            VectorTree[] prv = lineAvailable.OrderComponent;

            int constant = activeMessage;

            bool hasWatermark = PaneManagerContextEditor.SaveLine(1474903) != 0;

            int val = managerInitialized;

            // A range long enough that starts with three elements whose CopyMethod values match
            // given values counts as a marked prefix. The search then starts past the prefix and
            // hasWatermark is set.
            if ((val + PaneManagerContextEditor.SaveLine(1474907)) <= activeMessage && prv[val].CopyMethod == PaneManagerContextEditor.SaveLine(1474911) && prv[val + PaneManagerContextEditor.SaveLine(1474915)].CopyMethod == PaneManagerContextEditor.SaveLine(1474919) && prv[val + PaneManagerContextEditor.SaveLine(1474923)].CopyMethod == PaneManagerContextEditor.SaveLine(1474927))
            {
                val = val + PaneManagerContextEditor.SaveLine(1474935);

                constant = managerInitialized;

                hasWatermark = PaneManagerContextEditor.SaveLine(1474939) != 0;
            }

            if (!hasWatermark)
            {
                constant = val;
            }

            int p;
            // Takes the first element from val on that ReplaceComponent accepts as the split
            // point. If none matches, constant keeps its earlier value.
            for (p = val; p < activeMessage; p = p + PaneManagerContextEditor.SaveLine(1474947))
            {
                if (ReplaceComponent(prv[p]))
                {
                    constant = p;
                    break;
                }
            }

            // The first elements of the range get one rank. How many depends on hasWatermark.
            // Elements up to the split get a second rank, and the split element, if it lies inside
            // the range, gets a third.
            for (p = managerInitialized; p < managerInitialized + (hasWatermark ? PaneManagerContextEditor.SaveLine(1474963) : PaneManagerContextEditor.SaveLine(1474959)); p = p + PaneManagerContextEditor.SaveLine(1474955))
            {
                prv[p].DisposeGroup = (byte)PaneManagerContextEditor.SaveLine(1474951);
            }

            for (; p < constant; p = p + PaneManagerContextEditor.SaveLine(1474971))
            {
                prv[p].DisposeGroup = (byte)PaneManagerContextEditor.SaveLine(1474967);
            }

            if (p < activeMessage)
            {
                prv[p].DisposeGroup = (byte)PaneManagerContextEditor.SaveLine(1474975);
                p = p + PaneManagerContextEditor.SaveLine(1474979);
            }

            // value carries the current rank forward. Some branches change it, and the change
            // holds for the elements that follow.
            int value = PaneManagerContextEditor.SaveLine(1474983);

            for (; p < activeMessage; p = p + PaneManagerContextEditor.SaveLine(1475075))
            {
                if (prv[p].CopyMethod == PaneManagerContextEditor.SaveLine(1474987))
                {
                    prv[p].DisposeGroup = (byte)PaneManagerContextEditor.SaveLine(1474991);
                }
                else if (prv[p].CopyMethod == PaneManagerContextEditor.SaveLine(1474995))
                {
                    prv[p].DisposeGroup = (byte)PaneManagerContextEditor.SaveLine(1474999);
                }
                else if (prv[p].CopyMethod == PaneManagerContextEditor.SaveLine(1475003))
                {
                    // Copies the rank of an earlier element. This works because that element has
                    // already been ranked in this same pass.
                    prv[p].DisposeGroup = prv[p - PaneManagerContextEditor.SaveLine(1475007)].DisposeGroup;
                }
                else if (value == PaneManagerContextEditor.SaveLine(1475011) && (prv[p].CopyMethod == PaneManagerContextEditor.SaveLine(1475015)))
                {
                    value = PaneManagerContextEditor.SaveLine(1475023);

                    prv[p].DisposeGroup = (byte)value;
                }
                else if (value == PaneManagerContextEditor.SaveLine(1475027) && prv[p].CopyMethod == PaneManagerContextEditor.SaveLine(1475031))
                {
                    prv[p].DisposeGroup = (byte)PaneManagerContextEditor.SaveLine(1475039);
                }
                else if (value == PaneManagerContextEditor.SaveLine(1475043) && prv[p].CopyMethod == PaneManagerContextEditor.SaveLine(1475047))
                {
                    prv[p].DisposeGroup = (byte)value;
                }
                else if (value == PaneManagerContextEditor.SaveLine(1475055) && (prv[p].CopyMethod != PaneManagerContextEditor.SaveLine(1475059)))
                {
                    value = PaneManagerContextEditor.SaveLine(1475071);
                    prv[p].DisposeGroup = (byte)value;
                }
                else
                {
                    prv[p].DisposeGroup = (byte)value;
                }
            }

            // Hands the range to QuoteToolbox with a ProjectInfo comparer, which orders elements
            // by DisposeGroup.
            lineAvailable.QuoteToolbox(managerInitialized, activeMessage, new ProjectInfo());

            // Both indices start at the range end, which means no element with that rank has been
            // found yet.
            int endMask = activeMessage;
            int batchSkinVersion = activeMessage;

            for (p = managerInitialized; p < activeMessage; p = p + PaneManagerContextEditor.SaveLine(1475083))
            {
                if (prv[p].DisposeGroup == PaneManagerContextEditor.SaveLine(1475079))
                {
                    if (endMask == activeMessage)
                    {
                        endMask = p;
                    }

                    batchSkinVersion = p;
                }
            }

            // Runs only when at least two elements have the rank, the first before the last.
            // CloseSolution gets the whole span from the first to past the last, then each
            // sub-span ending at an element with the given CopyMethod.
            if (endMask < batchSkinVersion)
            {
                lineAvailable.CloseSolution(endMask, batchSkinVersion + PaneManagerContextEditor.SaveLine(1475087));

                p = endMask;

                for (int upperPrefix = p; upperPrefix <= batchSkinVersion; upperPrefix = upperPrefix + PaneManagerContextEditor.SaveLine(1475103))
                {
                    if (prv[upperPrefix].CopyMethod == PaneManagerContextEditor.SaveLine(1475091))
                    {
                        lineAvailable.CloseSolution(p, upperPrefix + PaneManagerContextEditor.SaveLine(1475095));
                        p = upperPrefix + PaneManagerContextEditor.SaveLine(1475099);
                    }
                }
            }
        }

        private bool ReplaceComponent(VectorTree lineAvailable)
        {
            return AttachDrive(lineAvailable, NodeConverter.lineAvailable);
        }

        /// <summary>
        /// Elements for which FormatTeltanex is true get a fixed answer. Other elements are
        /// accepted when their PackageTable class bits share a bit with the mask.
        /// </summary>
        private bool AttachDrive(VectorTree lineAvailable, int managerInitialized)
        {
            if (lineAvailable.FormatTeltanex())
            {
                return PaneManagerContextEditor.SaveLine(1475111) != 0;
            }

            return (PackageTable.ReplaceComponent(lineAvailable.CopyMethod) & managerInitialized) != PaneManagerContextEditor.SaveLine(1475115);
        }

        private class ProjectInfo : IComparer<VectorTree>
        {
            /// <summary>
            /// For the byte-cast ranks this file stores, the difference lies between -255 and 255
            /// and cannot overflow. A negative result puts a first.
            /// </summary>
            public int Compare(VectorTree a, VectorTree b)
            {
                return a.DisposeGroup - b.DisposeGroup;
            }
        }
    }
}
