/*
 * Holds ToolboxType lines in order; AttachEditor adds up each line's DisconnectView, which is the
 * largest PublishDatabase value among that line's blocks.
 */
namespace MivaFen.Win
{
    using System.Collections.ObjectModel;
    class ActivityTable : Collection<ToolboxType>
    {
        internal ActivityTable()
        {
        }

        internal double AttachEditor
        {
            get
            {
                // An empty table gives 0.
                double total = 0;
                int index;
                for (index = 0; index < Count; index++)
                {
                    total += this[index].DisconnectView;
                }
                return total;
            }
        }
    }
}
