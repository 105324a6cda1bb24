/*
 * Specialises the field wrapper for check widgets with two ConditionProvider caches; RebuildDomain
 * returns 1 when checked and 0 otherwise, matching the two cache slots.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
    internal class ToolboxOptions : RegistrySerializer
    {
        internal ToolboxOptions(PdfVisualCheckWidget widget, PathTable layer)
            : base(widget, layer)
        {

        }

        internal override int DeleteRegistry
        {
            get { return 2; }
        }

        protected override void JoinWindow()
        {
            // A new array holds only nulls, so each slot gets its own empty dictionary.
            keywordsCache = new System.Collections.Generic.Dictionary<long, ConditionProvider>[this.DeleteRegistry];

            for (int i = 0; i < keywordsCache.Length; i++)
            {
                keywordsCache[i] = new System.Collections.Generic.Dictionary<long, ConditionProvider>();
            }
        }

        internal override int RebuildDomain()
        {
            return (pathPosition as PdfVisualCheckWidget).Checked ? 1 : 0;
        }
    }
}
