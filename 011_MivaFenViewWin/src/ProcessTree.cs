/*
 * Collects snapshots of ConditionList objects and writes them as a text block after the base
 * ClientScope output. TestEditor records one snapshot per call, and QuoteRegistry later prints
 * them in insertion order inside a ScopeRegionCollection block of tab-indented key lines.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class ProcessTree : ClientScope
    {
        List<SolutionService> _regions;
        internal ProcessTree(String fontCollection)
            : base(DialogEditor.fontCollection, fontCollection)
        {
            this._regions = new List<SolutionService>();
        }
        internal void TestEditor(ConditionList time)
        {
            this._regions.Add(new SolutionService(time));
        }
        internal override void QuoteRegistry(StreamWriter writer)
        {
            base.QuoteRegistry(writer);
            writer.WriteLine("\t\tScopeRegionCollection");
            writer.WriteLine("\t\t{");
            for (int i = 0; i < this._regions.Count; i++)
            {
                this._regions[i].UnregisterPartition(writer);
                // Writes the label between entries only, so three regions get two labels and none
                // follows the last; each region ends with Write rather than WriteLine, so the
                // label lands on the same line as the previous closing brace.
                if (i < this._regions.Count - 1) { writer.WriteLine("\t\tScopeRegionCollection"); }
            }
            writer.Write("\t\t}");
        }

        class SolutionService
        {
            internal int objectID;
            internal long exitContext;
            internal int generationID;
            internal int workerCount;
            internal int methodCount;
            internal SolutionService(ConditionList time)
            {
                // Values are copied at construction, so later changes to the ConditionList's
                // ExitContext or AllocatePartition do not alter what this snapshot prints.
                this.objectID = time.GetHashCode();
                this.exitContext = time.ExitContext;
                this.methodCount = time.AllocatePartition;
            }
            internal void UnregisterPartition(StreamWriter writer)
            {
                writer.WriteLine("\t\t\t{");
                writer.WriteLine(string.Format("\t\t\t\tObjectID: {0}", this.objectID));
                writer.WriteLine(string.Format("\t\t\t\tExitContext: {0}", this.exitContext));
                writer.WriteLine(string.Format("\t\t\t\tGenerationID: {0}", this.generationID));
                writer.WriteLine(string.Format("\t\t\t\tWorkerCount: {0}", this.workerCount));
                writer.WriteLine(string.Format("\t\t\t\tMethodCount: {0}", this.methodCount));
                writer.Write("\t\t\t}");
            }
        }
    }
}
