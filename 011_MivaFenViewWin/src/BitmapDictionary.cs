/*
 * Groups check-box field entries into two dictionaries keyed by long, one for each checked state.
 * SortIcon builds the dictionaries, and SortPartition picks which one a widget belongs to.
 */
using System.Collections.Generic;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
    internal class BitmapDictionary : PartitionInfo
    {
        internal BitmapDictionary(PdfVisualCheckWidget activeManager, PluginSerializer dataPosition)
            : base(activeManager, dataPosition)
        {
        }

        /// <summary>
        /// Two partitions: index 0 holds unchecked boxes and index 1 holds checked ones. SortIcon
        /// sizes its array from this count.
        /// </summary>
        internal override int ChangeDeployment
        {
            get
            {
                return 2;
            }
        }

        protected override void SortIcon()
        {
            // The array takes its size from ChangeDeployment, so either index SortPartition
            // returns (0 or 1) stays in range.
            this.parentVersion = new Dictionary<long, GroupInfo>[this.ChangeDeployment];

            for (int i = 0; i < this.parentVersion.Length; i++)
            {
                this.parentVersion[i] = new Dictionary<long, GroupInfo>();
            }
        }

        internal override int SortPartition()
        {
            // The cast expects lastCancel to be a check widget. For example, a checked box maps to
            // dictionary 1.
            return (this.lastCancel as PdfVisualCheckWidget).Checked ? 1 : 0;
        }
    }
}
