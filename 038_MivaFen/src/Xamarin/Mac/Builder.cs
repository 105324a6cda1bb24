/*
 * Applies a lookup whose table maps a covered value to a sequence of replacement values.
 * PrintDockingPane finds the coverage index of the current item and passes the matching sequence
 * to ApplySequence. ApplySequence then replaces, removes or expands the current item according to
 * the sequence length.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class Builder : FileStack
    {
        private FormConverter lookupTable;
        internal Builder(FormConverter table)
        {
            lookupTable = table;
        }
        public override bool ChangeNode(FunctionOptions context)
        {
            // Only a context whose ProcessLine is 1 is checked, and only against its first
            // PrintServer entry; any other value returns false.
            if (context.ProcessLine == 1)
            {
                return lookupTable.ShowFile.AllocateStore(context.PrintServer[0]);
            }
            return false;
        }
        public override bool PrintDockingPane(PageCollection buffer)
        {
            int coverageIndex = lookupTable.ShowFile.SortLine(buffer.NavigateConnection.ShowAspect().TestStub);
            // -1 means the current value is not covered, so nothing is applied.
            if (coverageIndex == -1)
            {
                return false;
            }
            return ApplySequence(buffer, lookupTable.CheckNetwork[coverageIndex]);
        }
        private bool ApplySequence(PageCollection buffer, int[] glyphs)
        {
            int count = glyphs.Length;
            // A one-element sequence is a plain replacement of the current item.
            if (count == 1)
            {
                buffer.DeleteXmlFile(glyphs[0]);
                return true;
            }
            if (count == 0)
            {
                // An empty sequence removes the current item through ResolveDirectory instead of
                // writing anything.
                buffer.NavigateConnection.ResolveDirectory();
                return true;
            }
            // Flags and component are read once from the original item before the loop, so every
            // output gets the same flags. For example, three glyphs give three FormatConfig calls,
            // and when component is 0 each one is preceded by IncreaseFile with 0, 1 and 2.
            int flags = buffer.NavigateConnection.ShowAspect().LoadToolbox() ? 2 : 0;
            int component = buffer.NavigateConnection.ShowAspect().DeployConnection();
            for (int i = 0; i < count; i++)
            {
                if (component == 0)
                {
                    buffer.NavigateConnection.ShowAspect().IncreaseFile(i);
                }
                buffer.FormatConfig(glyphs[i], flags);
            }
            buffer.NavigateConnection.DisconnectSymbol();
            return true;
        }
    }
}
