/*
 * Pans the view by dragging: a left press stores the point, each move passes the change since the
 * last point to the view's SearchDatabase, and any release ends the drag.
 */
using System.Windows;
using System.Windows.Input;
using MivaFen.Graphics;
namespace MivaFen.View.Wpf {
  internal class StubContext : ComponentToken {
    bool                colorHeader;
    Point propStoreAvailable;
    internal StubContext(PdfDocumentView urlList) : base(urlList) {
      colorHeader=false;
    }
    internal override bool RegisterOptions(Point urlList,MouseButton colorHeader) {return true;}
    internal override void FindTreeNode(EditorSite urlList,Point colorHeader,Point propStoreAvailable,MouseButton nodeCount) {
      if(nodeCount==MouseButton.Left) {
        this.colorHeader=true;
        this.propStoreAvailable=colorHeader;
      }
    }
    internal override void IncreaseDatabase(EditorSite urlList,Point colorHeader,Point propStoreAvailable,MouseButton nodeCount) {
      if(this.colorHeader) {
        // Example: last point (100, 100) and a move to (110, 95) give offsets 10 and -5. The
        // stored point then becomes (110, 95), so offsets do not add up.
        double offsetAvailable=colorHeader.X-this.propStoreAvailable.X;
        double dataAvailable=colorHeader.Y-this.propStoreAvailable.Y;
        activePath.SearchDatabase(offsetAvailable,dataAvailable);
        this.propStoreAvailable=colorHeader;
      }
    }
    internal override void AttachTemplate(EditorSite urlList,Point colorHeader,Point propStoreAvailable,MouseButton nodeCount) {
      this.colorHeader=false;
    }
  }
}
