/*
 * Keeps runs in a list where right-to-left runs go to the front and each streak of other runs
 * stays in arrival order. From that list it derives text, a trimmed index range and a summed
 * measure. Change must be called once per run, in order, because it tracks the previous run and
 * the insertion index firstUserData.
 */
using System.Text;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    class VectorSerializer : DeviceEditor
    {
        internal VectorSerializer()
            : base()
        {
        }

        public override string Text
        {
            get
            {
                StringBuilder result = new StringBuilder();

                // Walks the list from the end, so the string reverses the stored order.
                for (int i = activeNode.Count - 1; i >= 0; i--)
                {
                    result.Append(activeNode[i].OrderMenu);
                }

                return result.ToString();
            }
        }

        internal override bool AllocateAction
        {
            get
            {
                if (activeNode.Count > 0)
                {
                    return activeNode[0].AddRegistry == PartitionInvoker.activeNode;
                }

                return false;
            }
        }

        internal override int PrintToolbar
        {
            get
            {
                int result = 0;

                // Counts leading runs whose AddPackage is true. LoadMemory finds the last run
                // where it is false, or -1 if there is none, so DisablePackage sums only the span
                // between them, and an all-true list sums nothing.
                while (result < activeNode.Count && activeNode[result].AddPackage)
                {
                    result++;
                }

                return result;
            }
        }

        internal override int LoadMemory
        {
            get
            {
                int result = activeNode.Count - 1;

                while (result >= 0 && activeNode[result].AddPackage)
                {
                    result--;
                }

                return result;
            }
        }

        internal override DeviceEditor ListMenu()
        {
            return new VectorSerializer();
        }

        internal override double DisablePackage
        {
            get
            {
                double result = 0;

                for (int end = LoadMemory, i = PrintToolbar; i <= end; i++)
                {
                    result += activeNode[i].ListMenu(false);
                }

                return result;
            }
        }

        /// <summary>
        /// Example: A and B left-to-right, then C right-to-left, then D left-to-right. This gives
        /// [A, B] with firstUserData 2, then [C, A, B], then [D, C, A, B] with firstUserData reset
        /// to 1.
        /// </summary>
        internal override void Change(DockingPaneDictionary run)
        {
            if (run.BatchBuildProject == PdfTextDirection.RightToLeft)
            {
                activeNode.Insert(0, run);
            }
            else
            {
                if (previousVersion == null || previousVersion.BatchBuildProject == PdfTextDirection.RightToLeft)
                {
                    activeNode.Insert(0, run);

                    firstUserData = 1;
                }
                else
                {
                    activeNode.Insert(firstUserData, run);

                    firstUserData++;
                }
            }

            previousVersion = run;
        }
    }
}
