/*
 * Reorders elements inside ranges of a PackageSettings array and marks them with bits taken from
 * the TextFileCollection held in MethodHelper.EditBuilder. NavigateXmlFile walks the [begin, next)
 * ranges returned by BatchBuildNetwork. ProcessObject keeps only ranges whose first element has a
 * small enough ProcessMenu value, the byte ConditionSite.EditConfig writes. RemoveProcess ORs
 * marker bits into ReplaceTextFile and moves elements with certain AddAssembly values to the front
 * of the range, shifting the elements before them up.
 */
namespace MivaFen.Inspector
{
    internal class DatabaseConverter : BuilderEventArgs
    {
        public bool NavigateXmlFile(MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage)
        {
            bool hasCaptions = PaneManagerContextEditor.SaveLine(1477024) != 0;

            // The return flag changes only when EditorDesigner.OrderPartition reports true. The
            // range walk below runs either way.
            if (EditorDesigner.OrderPartition(managerInitialized, activeMessage, PaneManagerContextEditor.SaveLine(1477028), PaneManagerContextEditor.SaveLine(1477032), PaneManagerContextEditor.SaveLine(1477036), PaneManagerContextEditor.SaveLine(1477040)))
            {
                hasCaptions = PaneManagerContextEditor.SaveLine(1477044) != 0;
            }

            int end = activeMessage.ExitToolbar;


            // Uses the same range walk as ConditionSite: when there are no elements, next takes a
            // SaveLine value instead of a BatchBuildNetwork result.
            for (int begin = PaneManagerContextEditor.SaveLine(1477048), next = (end != 0) ? activeMessage.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1477056)) : PaneManagerContextEditor.SaveLine(1477052); begin < end; begin = next, next = activeMessage.BatchBuildNetwork(begin))
            {
                ProcessObject(lineAvailable, managerInitialized, activeMessage, begin, next);
            }

            return hasCaptions;
        }

        private void ProcessObject(MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage, int lastPropStore, int childVariable)
        {
            // Masks the ProcessMenu byte of the range's first element and compares it with a
            // SaveLine limit.
            int checkedProcesses = activeMessage.OrderComponent[lastPropStore].ProcessMenu & PaneManagerContextEditor.SaveLine(1477060);

            if (checkedProcesses <= PaneManagerContextEditor.SaveLine(1477064))
            {
                RemoveProcess(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable);
            }
        }

        private void RemoveProcess(MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage, int lastPropStore, int childVariable)
        {
            // The cast throws InvalidCastException if EditBuilder is not a TextFileCollection.
            TextFileCollection data = (TextFileCollection)lineAvailable.EditBuilder;

            VectorTree[] prv = activeMessage.OrderComponent;

            // The common marker is the OR of three entries of the collection's NavigateXmlFile
            // table.
            int expectedMark = data.NavigateXmlFile[PaneManagerContextEditor.SaveLine(1477072)] | data.NavigateXmlFile[PaneManagerContextEditor.SaveLine(1477076)] | data.NavigateXmlFile[PaneManagerContextEditor.SaveLine(1477080)];

            // Starts one key past the range start, so the first element or elements keep their
            // bits.
            for (int i = lastPropStore + PaneManagerContextEditor.SaveLine(1477084); i < childVariable; i += PaneManagerContextEditor.SaveLine(1477088))
            {
                prv[i].ReplaceTextFile = prv[i].ReplaceTextFile | expectedMark;
            }

            // pressIndex counts matches and caps how many pairs are tried. Before the element at j
            // plus a key is read, the test checks that j plus another key is below the range end.
            for (int pressIndex = PaneManagerContextEditor.SaveLine(1477092), j = lastPropStore + PaneManagerContextEditor.SaveLine(1477096); j < childVariable; j += PaneManagerContextEditor.SaveLine(1477228))
            {
                if ((prv[j].AddAssembly == PaneManagerContextEditor.SaveLine(1477100) && (pressIndex <= PaneManagerContextEditor.SaveLine(1477104))) && ((j + PaneManagerContextEditor.SaveLine(1477108)) < childVariable))
                {
                    pressIndex += PaneManagerContextEditor.SaveLine(1477116);

                    // When the following element also matches, the pair gets extra marker bits and
                    // ListControl is told about the range up to the pair. The pair then moves to
                    // the front of the range.
                    if (prv[j + PaneManagerContextEditor.SaveLine(1477120)].AddAssembly == PaneManagerContextEditor.SaveLine(1477124))
                    {
                        for (int n = PaneManagerContextEditor.SaveLine(1477128); n < PaneManagerContextEditor.SaveLine(1477140); n += PaneManagerContextEditor.SaveLine(1477136))
                        {
                            prv[j + n].ReplaceTextFile = prv[j + n].ReplaceTextFile | data.NavigateXmlFile[PaneManagerContextEditor.SaveLine(1477132)];
                        }

                        activeMessage.ListControl(lastPropStore, j + PaneManagerContextEditor.SaveLine(1477144));

                        // Both pair elements are read before the shift, because the shift
                        // overwrites their slots.
                        var value = prv[j];

                        VectorTree arg = prv[j + PaneManagerContextEditor.SaveLine(1477148)];

                        // The shift copies from the highest index down, so each element is moved
                        // before its slot is overwritten.
                        for (int index = j - lastPropStore - PaneManagerContextEditor.SaveLine(1477152); index >= PaneManagerContextEditor.SaveLine(1477164); index -= PaneManagerContextEditor.SaveLine(1477160))
                        {
                            prv[index + lastPropStore + PaneManagerContextEditor.SaveLine(1477156)] = prv[index + lastPropStore];
                        }

                        prv[lastPropStore] = value;

                        prv[lastPropStore + PaneManagerContextEditor.SaveLine(1477172)] = arg;

                        // Later elements get one more marker only when that table entry differs
                        // from a SaveLine value.
                        if (data.NavigateXmlFile[PaneManagerContextEditor.SaveLine(1477176)] != PaneManagerContextEditor.SaveLine(1477180))
                        {
                            for (int limit = j + PaneManagerContextEditor.SaveLine(1477184); limit < childVariable; limit += PaneManagerContextEditor.SaveLine(1477192))
                            {
                                prv[limit].ReplaceTextFile = prv[limit].ReplaceTextFile | data.NavigateXmlFile[PaneManagerContextEditor.SaveLine(1477188)];
                            }
                        }

                        pressIndex = PaneManagerContextEditor.SaveLine(1477196);
                    }
                }
                else if (prv[j].AddAssembly == PaneManagerContextEditor.SaveLine(1477200))
                {
                    activeMessage.ListControl(lastPropStore, j + PaneManagerContextEditor.SaveLine(1477204));

                    var value = prv[j];

                    for (int x = j - lastPropStore - PaneManagerContextEditor.SaveLine(1477208); x >= PaneManagerContextEditor.SaveLine(1477220); x -= PaneManagerContextEditor.SaveLine(1477216))
                    {
                        prv[x + lastPropStore + PaneManagerContextEditor.SaveLine(1477212)] = prv[x + lastPropStore];
                    }

                    prv[lastPropStore] = value;
                }
            }
        }
    }
}
