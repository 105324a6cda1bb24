/*
 * Keeps an ordered list of items whose ShowWindow values, joined in list order, form Text. Items
 * with a nonzero RemoveSymbol are inserted so that each consecutive run of them appears in reverse
 * order.
 */
using System;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class StreamEditor: ClientSet
    {
        internal StreamEditor()
        {
        }

        public override string Text
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < nextContainer.Count; i++)
                {
                    builder.Append(nextContainer[i].ShowWindow);
                }
                return builder.ToString();
            }
        }

        internal override bool FreePane
        {
            get
            {
                if (nextContainer.Count <= 0)
                {
                    return false;
                }
                // True only when the last item's ProcessSelection equals
                // ConfigSettings.nextContainer. An empty list gives false.
                return nextContainer[nextContainer.Count - 1].ProcessSelection == ConfigSettings.nextContainer;
            }
        }

        internal override ClientSet SearchMenuItem()
        {
            return new StreamEditor();
        }

        internal override void QuoteIcon(ToolbarOptions item)
        {
            if (item.RemoveSymbol == 0)
            {
                nextContainer.Add(item);
            }
            else
            {
                // captionEnabled marks where the current run of nonzero items began, and it
                // changes only when a run starts. Each later member of the run is therefore
                // inserted before the previous one, so adding A(0), B(1), C(1), D(0) gives A, C,
                // B, D.
                if (valuesMap == null || valuesMap.RemoveSymbol == 0)
                {
                    nextContainer.Add(item);
                    captionEnabled = nextContainer.Count - 1;
                }
                else
                {
                    nextContainer.Insert(captionEnabled, item);
                }
            }
            // valuesMap always holds the last item added, which decides whether the next nonzero
            // item starts a new run.
            valuesMap = item;
        }

    }
}
