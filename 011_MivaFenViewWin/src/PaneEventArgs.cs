/*
 * Drags the view: a left press starts tracking, and each later move passes the pointer delta since
 * the previous move to the owner's DisconnectDeployment.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class PaneEventArgs : ResourceLayout
    {
        /// <summary>
        /// True between a left press and any button release. While it is true, moves scroll the
        /// view.
        /// </summary>
        private bool isFrozen;
        private System.Drawing.Point startPoint;

        internal PaneEventArgs(PdfDocumentView owner)
            : base(owner)
        {
            this.isFrozen = false;
        }

        internal override bool OnMouseDown(Point p, MouseButtons buttons)
        {
            return true;
        }

        internal override void OnPageMouseDown(ConditionHelper shiftOffset, Point p, MouseButtons buttons)
        {
            if (buttons == MouseButtons.Left)
            {
                this.isFrozen = true;
                this.startPoint = p;
            }
        }

        internal override void OnPageMouseMove(ConditionHelper shiftOffset, Point p, MouseButtons buttons)
        {
            if (this.isFrozen)
            {
                // Moving from (100, 100) to (110, 95) gives dx 10 and dy -5. The start point is
                // then reset, so each call passes only the latest step.
                int dx = p.X - this.startPoint.X;
                int dy = p.Y - this.startPoint.Y;
                this.Owner.DisconnectDeployment(dx, dy);
                startPoint = p;
            }
        }

        internal override void OnPageMouseUp(ConditionHelper shiftOffset, Point p, MouseButtons buttons)
        {
            // Any button release ends the drag, not only the left one.
            this.isFrozen = false;
        }
    }
}
