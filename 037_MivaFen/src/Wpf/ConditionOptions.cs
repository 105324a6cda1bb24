/*
 * Keeps a list of text runs ordered for right-to-left display and derives text, boundary indexes
 * and a summed value from it. AllocateProject inserts each run at a position chosen from the
 * direction of the run added before it, which it remembers in propStoreAvailable together with the
 * insertion slot in nodeCount. Text, ChangeDialog, EditRegistry and DisconnectPage read the list
 * as it stands.
 */
using System.Text;

using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    class ConditionOptions : StubCollection
    {
        internal ConditionOptions() 
        { 
        }

        public override string Text
        {
            get
            {
                StringBuilder result = new StringBuilder();
                // Walks the list from last to first, so the text comes out in the reverse of list
                // order.
                for (int i = colorHeader.Count - 1; i >= 0; i--)
                    result.Append(colorHeader[i].NavigateActivity);
                return result.ToString();
            }
        }

        /// <summary>
        /// An empty list gives false rather than reading index 0.
        /// </summary>
        internal override bool AllocateStub => colorHeader.Count > 0 ? colorHeader[0].FormatRegistry == GroupLoader.colorHeader : false;

        internal override int ChangeDialog
        {
            get
            {
                int result = 0;
                while (result < colorHeader.Count && colorHeader[result].EnablePath)
                    result++;
                return result;
            }
        }

        internal override int EditRegistry 
        {
            get
            {
                // Scans back from the end past runs whose EnablePath is true. It returns -1 when
                // every run qualifies or the list is empty, which makes DisconnectPage's loop run
                // zero times.
                int result = colorHeader.Count - 1;
                while (result >= 0 && colorHeader[result].EnablePath)
                    result--;
                return result;
            }
        }

        /// <summary>
        /// Creates a new empty collection of the same kind.
        /// </summary>
        /// <returns>A new empty collection.</returns>
        internal override StubCollection QuoteMethod()
        {
            return new ConditionOptions();
        }

        internal override double DisconnectPage
        {
            get
            {
                double result = 0;
                int end = EditRegistry;
                // Sums only the runs from the first to the last one whose EnablePath is false,
                // inclusive.
                for (int i = ChangeDialog; i <= end; i++)
                    result += colorHeader[i].QuoteMethod(false);
                return result;
            }
        }

        /// <summary>
        /// Adds a run to the collection, keeping the right-to-left order of the runs.
        /// </summary>
        /// <param name="run">The run to be added to the collection.</param>
        internal override void AllocateProject(SymbolTable run)
        {
            // Example: adding A and B left-to-right and then C right-to-left gives [A] with
            // nodeCount 1, then [A, B] with nodeCount 2, then [C, A, B]. Consecutive left-to-right
            // runs keep their own order, starting at the slot nodeCount marks.
            if (run.CloseActivity == PdfTextDirection.RightToLeft)
                colorHeader.Insert(0, run);
            else if (propStoreAvailable == null || propStoreAvailable.CloseActivity == PdfTextDirection.RightToLeft)
            {
                colorHeader.Insert(0, run);
                nodeCount = 1;
            }
            else
            {
                colorHeader.Insert(nodeCount, run);
                nodeCount++;
            }
            propStoreAvailable = run;
        }
    }
}
