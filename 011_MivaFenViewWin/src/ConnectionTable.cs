/*
 * Drag handler: a left-button press starts tracking, each later move hands the view's CloseMenu
 * the pixel offset since the last seen point, and a release of any button stops tracking.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
  internal class ConnectionTable:FormInfo
  {
    private bool isPanning;
    private Point lastPoint;

    internal ConnectionTable(PdfDocumentView view):base(view)
    {
      this.isPanning = false;
    }

    internal override bool SortSymbol(Point point, MouseButtons button)
    {
      return true;
    }

    internal override void AddCondition(PartitionSerializer page, Point point, MouseButtons button)
    {
      // Only the left button starts a drag; other buttons leave the state unchanged.
      if (button == MouseButtons.Left)
      {
        this.isPanning = true;
        this.lastPoint = point;
      }
    }

    internal override void FormatDeployment(PartitionSerializer page, Point point, MouseButtons button)
    {
      if (this.isPanning)
      {
        // Example: last point (100,50) and new point (90,65) give offsets -10 and 15.
        int tmp_hOffset = point.X - this.lastPoint.X;
        int tmp_vOffset = point.Y - this.lastPoint.Y;


        this.idCache.CloseMenu(tmp_hOffset, tmp_vOffset);

        // Moving the reference point means each move reports only its own step, not the total
        // since the press.
        this.lastPoint = point;
      }
    }

    internal override void HideStream(PartitionSerializer page, Point point, MouseButtons button)
    {
      this.isPanning = false;
    }

  }
}
