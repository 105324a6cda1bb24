/*
 * Pans the view with the mouse: a left-button start call arms the tool, each move passes the step
 * since the previous point to the view's RemoveTemplate, and the finish call disarms it.
 */
using MivaFen.Graphics;
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class MenuConverter : SolutionDesigner
    {
        /// <summary>
        /// True between a left-button start call and the finish call.
        /// </summary>
        private bool valuesCount;
        /// <summary>
        /// Last point seen; each move's step is measured from it.
        /// </summary>
        private Point syncObjectSet;
        internal MenuConverter(PdfDocumentView valuesCount)
            : base(valuesCount)
        {
            this.valuesCount = false;
        }
        internal override bool DeletePackage(Point valuesCount, MouseButtons handlerCollection)
        {
            return true;
        }
        internal override void CleanConnection(ProcessTree valuesCount, Point handlerCollection, MouseButtons userDataLength)
        {
            if (userDataLength == MouseButtons.Left)
            {
                this.valuesCount = true;
                this.syncObjectSet = handlerCollection;
            }
        }
        internal override void UnregisterActivity(ProcessTree valuesCount, Point handlerCollection, MouseButtons userDataLength)
        {
            if (this.valuesCount != false)
            {
                // Steps are incremental: start (100,100) then a move to (110,95) gives (10,-5),
                // and the next move is measured from (110,95).
                int batchSize = handlerCollection.X - this.syncObjectSet.X;
                int branch = handlerCollection.Y - this.syncObjectSet.Y;
                this.optionsEnabled.RemoveTemplate(batchSize, branch);
                this.syncObjectSet = handlerCollection;
            }
        }
        internal override void ShowActivator(ProcessTree valuesCount, Point handlerCollection, MouseButtons userDataLength)
        {
            this.valuesCount = false;
        }
    }
}
