/*
 * Specialises the form widget wrapper for check boxes: it reports two partitions, builds one cache
 * dictionary per partition, and selects partition 1 when the box is checked and 0 otherwise.
 */
namespace MivaFen.View.Win
{
    using System.Collections.Generic;
    using MivaFen.View.Forms;

    internal class PathSet : Disk
    {
        internal PathSet(PdfVisualCheckWidget visualAnnotation, ToolboxAttribute viewWin)
            : base(visualAnnotation, viewWin)
        {
        }

        #region Overrides

        internal override int ProcessRegistry
        {
            get { return 2; }
        }

        protected override void PublishComponent()
        {
            // Sized from ProcessRegistry so that each index RebuildPartition can return, 0 or 1,
            // has its own dictionary.
            uriLength = new Dictionary<long, ConditionList>[ProcessRegistry];

            for (int a = 0; a < uriLength.Length; a++)
            {
                uriLength[a] = new Dictionary<long, ConditionList>();
            }
        }

        internal override int RebuildPartition()
        {
            PdfVisualCheckWidget visualCheck = previousContainer as PdfVisualCheckWidget;

            return visualCheck.Checked ? 1 : 0;
        }

        #endregion
    }
}
