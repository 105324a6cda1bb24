/*
 * Sets up one processing stage: the constructor loads nine on/off flags and two enum settings from
 * values returned by PaneManagerContextEditor.SaveLine. ExtractTemplate hands
 * lineAvailable.ExitAssistant a fixed series of steps, some built from a ConditionSite or a
 * NodeConverter object. QuoteWindow fills the CopyMethod byte of every VectorTree in a
 * PackageSettings by passing its JoinEmulator through ImageAttribute.EditView. ConditionSite and
 * NodeConverter read these same CopyMethod values.
 */
namespace MivaFen.Inspector
{
    internal class AspectAttribute : PluginManager
    {
        internal AspectAttribute()
        {
            // Each of the nine flags is true exactly when SaveLine returns a nonzero value for its
            // key. Any nonzero value counts, not only one.
            this.childVariable = PaneManagerContextEditor.SaveLine(1475563) != 0;

            this.messageCollection = PaneManagerContextEditor.SaveLine(1475567) != 0;

            this.activeManager = PaneManagerContextEditor.SaveLine(1475571) != 0;

            this.addressAvailable = PaneManagerContextEditor.SaveLine(1475575) != 0;

            this.lockMap = PaneManagerContextEditor.SaveLine(1475579) != 0;

            this.rootUri = PaneManagerContextEditor.SaveLine(1475583) != 0;

            this.currentName = PaneManagerContextEditor.SaveLine(1475587) != 0;

            this.childAddress = PaneManagerContextEditor.SaveLine(1475591) != 0;

            this.categoryEnabled = PaneManagerContextEditor.SaveLine(1475595) != 0;

            // The last two fields take the raw SaveLine result cast to ClientResolver and
            // DiskSettings. C# enum casts do no range check, so an int that matches no named
            // member is stored as it is.
            this.activeMessage = (ClientResolver)PaneManagerContextEditor.SaveLine(1475599);

            this.managerInitialized = (DiskSettings)PaneManagerContextEditor.SaveLine(1475603);
        }

        /// <summary>
        /// Makes seven HidePartition calls and ten CopyLine calls on ExitAssistant, in the order
        /// written, so moving a line changes the order ExitAssistant receives. Each CopyLine reads
        /// six SaveLine keys four apart: four go into StubLayout.AttachDrive and two are cast to
        /// TeltanexInvoker and uint. The keys continue from one CopyLine to the next.
        /// </summary>
        internal override void ExtractTemplate(StubLoader lineAvailable)
        {
            // The ConditionSite object is handed over before any CopyLine call.
            lineAvailable.ExitAssistant.HidePartition(new ConditionSite());

            lineAvailable.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1475311), (uint)PaneManagerContextEditor.SaveLine(1475315), (uint)PaneManagerContextEditor.SaveLine(1475319), (uint)PaneManagerContextEditor.SaveLine(1475323)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1475327), (uint)PaneManagerContextEditor.SaveLine(1475331));

            lineAvailable.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1475335), (uint)PaneManagerContextEditor.SaveLine(1475339), (uint)PaneManagerContextEditor.SaveLine(1475343), (uint)PaneManagerContextEditor.SaveLine(1475347)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1475351), (uint)PaneManagerContextEditor.SaveLine(1475355));

            // The NodeConverter object comes after two CopyLine calls. Later HidePartition calls
            // pass null.
            lineAvailable.ExitAssistant.HidePartition(new NodeConverter());

            lineAvailable.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1475359), (uint)PaneManagerContextEditor.SaveLine(1475363), (uint)PaneManagerContextEditor.SaveLine(1475367), (uint)PaneManagerContextEditor.SaveLine(1475371)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1475375), (uint)PaneManagerContextEditor.SaveLine(1475379));

            lineAvailable.ExitAssistant.HidePartition(null);

            lineAvailable.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1475383), (uint)PaneManagerContextEditor.SaveLine(1475387), (uint)PaneManagerContextEditor.SaveLine(1475391), (uint)PaneManagerContextEditor.SaveLine(1475395)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1475399), (uint)PaneManagerContextEditor.SaveLine(1475403));

            lineAvailable.ExitAssistant.HidePartition(null);

            lineAvailable.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1475407), (uint)PaneManagerContextEditor.SaveLine(1475411), (uint)PaneManagerContextEditor.SaveLine(1475415), (uint)PaneManagerContextEditor.SaveLine(1475419)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1475423), (uint)PaneManagerContextEditor.SaveLine(1475427));

            lineAvailable.ExitAssistant.HidePartition(null);

            lineAvailable.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1475431), (uint)PaneManagerContextEditor.SaveLine(1475435), (uint)PaneManagerContextEditor.SaveLine(1475439), (uint)PaneManagerContextEditor.SaveLine(1475443)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1475447), (uint)PaneManagerContextEditor.SaveLine(1475451));

            lineAvailable.ExitAssistant.HidePartition(null);

            // Two null HidePartition calls come one after the other with no CopyLine between them.
            // The last four CopyLine calls follow with no HidePartition between them.
            lineAvailable.ExitAssistant.HidePartition(null);

            lineAvailable.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1475455), (uint)PaneManagerContextEditor.SaveLine(1475459), (uint)PaneManagerContextEditor.SaveLine(1475463), (uint)PaneManagerContextEditor.SaveLine(1475467)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1475471), (uint)PaneManagerContextEditor.SaveLine(1475475));

            lineAvailable.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1475479), (uint)PaneManagerContextEditor.SaveLine(1475483), (uint)PaneManagerContextEditor.SaveLine(1475487), (uint)PaneManagerContextEditor.SaveLine(1475491)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1475495), (uint)PaneManagerContextEditor.SaveLine(1475499));

            lineAvailable.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1475503), (uint)PaneManagerContextEditor.SaveLine(1475507), (uint)PaneManagerContextEditor.SaveLine(1475511), (uint)PaneManagerContextEditor.SaveLine(1475515)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1475519), (uint)PaneManagerContextEditor.SaveLine(1475523));

            lineAvailable.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1475527), (uint)PaneManagerContextEditor.SaveLine(1475531), (uint)PaneManagerContextEditor.SaveLine(1475535), (uint)PaneManagerContextEditor.SaveLine(1475539)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1475543), (uint)PaneManagerContextEditor.SaveLine(1475547));
        }

        internal override void QuoteWindow(MethodHelper lineAvailable, PackageSettings managerInitialized, NetworkDictionary activeMessage)
        {
            // Reads ExitToolbar and OrderComponent once before the loop, so OrderComponent must
            // hold at least ExitToolbar entries.
            int end = managerInitialized.ExitToolbar;
            VectorTree[] prv = managerInitialized.OrderComponent;
            // The start index and the step both come from SaveLine.
            for (int i = PaneManagerContextEditor.SaveLine(1475551); i < end; i = i + PaneManagerContextEditor.SaveLine(1475555))
            {
                AttachConnection(prv[i]);
            }
        }

        /// <summary>
        /// Writes the CopyMethod byte of one element from its JoinEmulator value. This is the
        /// CopyMethod that ConditionSite and NodeConverter read.
        /// </summary>
        private void AttachConnection(VectorTree lineAvailable)
        {
            int state = lineAvailable.JoinEmulator;

            int newState = ImageAttribute.EditView(state);

            // The value is masked and then cast to byte, which keeps only the low eight bits. For
            // example, if EditView returns 0x1234, the byte stored is 0x34 masked by the SaveLine
            // value.
            lineAvailable.CopyMethod = (byte)(newState & PaneManagerContextEditor.SaveLine(1475559));
        }
    }
}
