/*
 * Adapts a check widget to ReferenceManager using two states. ReduceBookmark creates one
 * OutlineInfo dictionary per state. DisableImage picks slot 1 when the widget is checked and slot
 * 0 when it is not.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
    internal class PaneDesigner : ReferenceManager
    {
        internal PaneDesigner(PdfVisualCheckWidget dataSet, OutlineSet keywordsList)
            : base(dataSet, keywordsList)
        {
        }

        internal override int SelectFunction
        {
            get
            {
                return 2;
            }
        }

        protected override void ReduceBookmark()
        {
            // The array size comes from SelectFunction, so it stays in step with the slot indices
            // that DisableImage returns.
            managerCache = new Dictionary<long, OutlineInfo>[SelectFunction];
            for (int i = 0; i < managerCache.Length; i++)
            {
                managerCache[i] = new Dictionary<long, OutlineInfo>();
            }
        }

        internal override int DisableImage()
        {
            return (this.childUri as PdfVisualCheckWidget).Checked ? 1 : 0;
        }
    }
}
