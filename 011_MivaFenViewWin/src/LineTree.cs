/*
 * Drag-to-pan handler. A left press starts tracking, each move while tracking passes the pointer's
 * offset from its previous position to the view's ReduceFunction, and a release of any button
 * stops tracking.
 */
namespace MivaFen.View.Win
{
    using System.Drawing;
    using System.Windows.Forms;

    internal class LineTree : ActivatorOptions
    {
        private bool dataSet;
        private Point messageLength;

        internal LineTree(PdfDocumentView dataSet)
            : base(dataSet)
        {
            this.dataSet = false;
        }

        internal override bool ReduceTextFile(Point dataSet, MouseButtons keywordsList)
        {
            return true;
        }

        internal override void ReplaceBuilder(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
            if (lineList == MouseButtons.Left)
            {
                this.dataSet = true;
                this.messageLength = keywordsList;
            }
        }

        internal override void AllocateTreeNode(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
            if (this.dataSet)
            {
                // Deltas are incremental because the anchor moves each step. A press at (100,100)
                // then a move to (110,95) passes (10,-5); a further move to (112,95) passes (2,0).
                int x = keywordsList.X - this.messageLength.X;
                int y = keywordsList.Y - this.messageLength.Y;
                this.lastOptions.ReduceFunction(x, y);
                this.messageLength = keywordsList;
            }
        }

        internal override void DisconnectPane(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
            this.dataSet = false;
        }
    }
}
