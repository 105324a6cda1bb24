/*
 * Keeps an ordered list of DomainHelper entries that callers append to, overwrite near its end, or
 * trim from the end. Each change compares neighbouring entries through DomainHelper.ToggleDatabase
 * and drops or moves entries by the result. Every threshold, offset and fixed index comes from
 * PaneManagerContextEditor.SaveLine.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Inspector {
    internal class ActivatorSettings {
        /// <summary>
        /// All three methods index this list from its end, counting back from Count.
        /// </summary>
        internal List<DomainHelper> lineAvailable;
        internal ActivatorSettings()
            : base() {
            lineAvailable = new List<DomainHelper>();
        }
        /// <summary>
        /// The parameter has the same name as the field, so the list is always reached through
        /// this.
        /// </summary>
        internal void NavigateXmlFile(DomainHelper lineAvailable) {
            Int32 a = this.lineAvailable.Count;
            // The neighbour comparison runs only while the list is longer than the threshold,
            // which keeps indexing back from Count inside the list. The new entry is appended
            // whether or not an entry was removed.
            if (a > PaneManagerContextEditor.SaveLine(53809)) {
                if ((this.lineAvailable[a - PaneManagerContextEditor.SaveLine(53813)].ToggleDatabase(this.lineAvailable[a -
                    PaneManagerContextEditor.SaveLine(53817)]) ? 1 : 0) == PaneManagerContextEditor.SaveLine(53821)) {
                    this.lineAvailable.RemoveAt(a - PaneManagerContextEditor.SaveLine(53825));
                }
            }
            this.lineAvailable.Add(lineAvailable);
        } // NavigateXmlFile
        /// <summary>
        /// Overwrites the entry counted back from Count when the list is long enough, and appends
        /// otherwise. Past the threshold, the list does not grow through this method.
        /// </summary>
        internal void SaveLine(DomainHelper lineAvailable) {
            if (this.lineAvailable.Count > PaneManagerContextEditor.SaveLine(53829)) {
                this.lineAvailable[this.lineAvailable.Count - PaneManagerContextEditor.SaveLine(53833)] = lineAvailable;
            } else {
                this.lineAvailable.Add(lineAvailable);
            }
        } // SaveLine
        internal void RebuildAddin(Boolean lineAvailable) {
            Int32 a = this.lineAvailable.Count;
            // Each pass that gets false from ToggleDatabase does three things: it saves one entry,
            // removes one, and writes the saved entry into a slot counted back from the new Count.
            // The list shrinks by one per pass. The loop ends at the first true comparison or when
            // Count falls to the threshold, and a is refreshed after every removal so it matches
            // Count.
            while (a > PaneManagerContextEditor.SaveLine(53857)) {
                if (this.lineAvailable[a - PaneManagerContextEditor.SaveLine(53837)].ToggleDatabase(this.lineAvailable[a - PaneManagerContextEditor.SaveLine(53841)])) {
                    break;
                }
                DomainHelper e = this.lineAvailable[a - PaneManagerContextEditor.SaveLine(53845)];
                this.lineAvailable.RemoveAt(a - PaneManagerContextEditor.SaveLine(53849));
                a = this.lineAvailable.Count;
                this.lineAvailable[a - PaneManagerContextEditor.SaveLine(53853)] = e;
            }
            // With the flag set, a second loop starts from the Count the first loop left. It
            // removes entries from the end until one compares true against the entry at a fixed
            // index.
            if (lineAvailable) {
                while (a > PaneManagerContextEditor.SaveLine(53873)) {
                    if (this.lineAvailable[a - PaneManagerContextEditor.SaveLine(53861)].ToggleDatabase(this.lineAvailable[PaneManagerContextEditor.SaveLine(53865)])) {
                        break;
                    }
                    this.lineAvailable.RemoveAt(a - PaneManagerContextEditor.SaveLine(53869));
                    a = this.lineAvailable.Count;
                }
            }
        } // RebuildAddin
    }
}
