/*
 * Scans a PackageSettings' entries with a temporary LineService. For each run the loader accepts,
 * it computes an amount from the EmulatorSet and writes it into the EmulatorEditor array. The bool
 * given to the constructor chooses whether the amount goes to the run's last editor or is split
 * between its first and last.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector {
    class PathScope {
        internal PathScope(EmulatorSet lineAvailable, bool managerInitialized) {
            this.lineAvailable = lineAvailable;
            this.managerInitialized = managerInitialized;
        }

        bool managerInitialized;

        internal void SaveLine(NetworkDictionary lineAvailable, PackageSettings managerInitialized, int activeMessage, bool lastPropStore) {
            managerInitialized.ProcessControl(PaneManagerContextEditor.SaveLine(1464522), PaneManagerContextEditor.SaveLine(1464526));
            // CloneMenuItem and ChangeDomain then prepare the service, so its CopyMethod loader is
            // primed before the loop.
            LineService service = new LineService(PaneManagerContextEditor.SaveLine(1464530), lineAvailable, managerInitialized, null);
            service.CloneMenuItem(activeMessage, PaneManagerContextEditor.SaveLine(1464534) != 0);
            service.ChangeDomain(PaneManagerContextEditor.SaveLine(1464538));
            DeploymentLoader loader = service.CopyMethod;
            bool enabled = PackageTable.ExitAssistant(managerInitialized.DetachVector.managerInitialized);
            int count = managerInitialized.ExitToolbar;
            VectorTree[] entries = managerInitialized.OrderComponent;
            EmulatorEditor[] editors = managerInitialized.RemoveGroup;
            int index = PaneManagerContextEditor.SaveLine(1464542);
            while (index < count) {
                // Entries whose ReplaceTextFile bits, masked by activeMessage, equal the read
                // value are stepped over without touching the loader.
                if ((entries[index].ReplaceTextFile & activeMessage) == PaneManagerContextEditor.SaveLine(1464546)) {
                    index += PaneManagerContextEditor.SaveLine(1464550);
                    continue;
                }
                loader.EditSymbol(index);
                int[] buffer = new int[PaneManagerContextEditor.SaveLine(1464554)];
                // When the loader rejects the position the scan steps on; otherwise
                // loader.EditConfig gives the end of the run that starts at index.
                if ((loader.ReplaceTextFile(buffer) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1464558)) {
                    index += PaneManagerContextEditor.SaveLine(1464562);
                    continue;
                }
                int start = index;
                int end = loader.EditConfig;
                short amount = this.lineAvailable.PublishDevice(entries[start].JoinEmulator, entries[end].JoinEmulator);
                // A negative amount converts to a uint of at least 2^31, so this check treats it
                // as large.
                if ((uint)amount > (uint)PaneManagerContextEditor.SaveLine(1464566)) {
                    if (enabled) {
                        if (lastPropStore) {
                            amount = (short)lineAvailable.TestSelection(amount);
                        }
                        if (this.managerInitialized) {
                            editors[end].EditSymbol = amount;
                            managerInitialized.categorySet |= PaneManagerContextEditor.SaveLine(1464570);
                        } else {
                            // half + rest equals amount whatever the shift: amount 7 with half 3
                            // leaves rest 4, and the end editor receives rest in two fields.
                            int half = amount >> PaneManagerContextEditor.SaveLine(1464574);
                            int rest = amount - half;
                            editors[start].RemoveProcess += half;
                            editors[end].RemoveProcess += rest;
                            editors[end].ExitAssistant += rest;
                        }
                    } else {
                        if (lastPropStore) {
                            amount = (short)lineAvailable.QuoteWindow(amount);
                        }
                        if (this.managerInitialized) {
                            editors[end].ExitAssistant = amount;
                            managerInitialized.categorySet |= PaneManagerContextEditor.SaveLine(1464578);
                        } else {
                            int half = amount >> PaneManagerContextEditor.SaveLine(1464582);
                            int rest = amount - half;
                            editors[start].DisposeMethod += half;
                            editors[end].DisposeMethod += rest;
                            editors[end].EditSymbol += rest;
                        }
                    }
                    // Marks the range from start to end, offset by a read value, on the settings
                    // once the amount has been written.
                    managerInitialized.AddMethod(start, end + PaneManagerContextEditor.SaveLine(1464586));
                }
                // The scan resumes at the run's end, not at index plus one.
                index = loader.EditConfig;
            }
        }
        private EmulatorSet lineAvailable;
    }
}
