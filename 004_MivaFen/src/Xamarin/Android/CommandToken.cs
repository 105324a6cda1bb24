/*
 * Applies one rule table, the TeltanexLayout passed in, at the current position of a MemoryQueue.
 * ChangePage looks up the current item's DisconnectCommand in OpenStream, and the index found
 * picks an int sequence from RebuildDockingPane. The length of that sequence decides how the
 * context and its view line are updated. EditComponent only answers for a one-item collection,
 * testing its first entry against OpenStream.
 */
namespace MivaFen.Xamarin.Android
{
    internal class CommandToken: SelectionManager
    {
        private TeltanexLayout subtable;

        internal CommandToken(TeltanexLayout subtable)
        {
            this.subtable = subtable;
        }

        public override bool EditComponent(TextFileCollection glyphs)
        {
            // Only a collection whose FindCommand equals 1 can match; any other count returns
            // false without consulting the table.
            if (glyphs.FindCommand == 1)
            {
                return subtable.OpenStream.SplitDisk(glyphs.PrintDockingPane[0]);
            }

            return false;
        }

        public override bool ChangePage(MemoryQueue context)
        {
            // AllocateSolution returns -1 when the current item's DisconnectCommand is not found;
            // any other value indexes the matching sequence in RebuildDockingPane.
            int index = subtable.OpenStream.AllocateSolution(context.ViewLine.PublishFunction().DisconnectCommand);
            if (index == -1)
            {
                return false;
            }

            return ApplySequence(context, subtable.RebuildDockingPane[index]);
        }

        private bool ApplySequence(MemoryQueue context, int[] sequence)
        {
            int count = sequence.Length;
            // There are three cases by length: one value goes to ToggleAddin, zero values call
            // ToggleDialog on the view line, and two or more go through the loop below. Each case
            // reports success.
            if (count == 1)
            {
                context.ToggleAddin(sequence[0]);
                return true;
            }
            else
            {
                if (count == 0)
                {
                    context.ViewLine.ToggleDialog();
                    return true;
                }
            }

            // Both values are read once, before the loop, from the item that is current on entry.
            // glyphProperties is 2 when EnableVector is true and 0 otherwise, and it is passed
            // with every ReplaceAddin.
            int glyphProperties = context.ViewLine.PublishFunction().EnableVector() ? 2 : 0;
            int ligatureId = context.ViewLine.PublishFunction().ExtractCondition();
            for (int i = 0; i < count; i++)
            {
                // SaveSymbol(i) runs with the loop index only when ExtractCondition returned 0 on
                // entry.
                if (ligatureId == 0)
                {
                    context.ViewLine.PublishFunction().SaveSymbol(i);
                }

                context.ReplaceAddin(sequence[i], glyphProperties);
            }

            context.ViewLine.CloseSelection();
            return true;
        }
    }
}
