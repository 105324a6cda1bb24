/*
 * Builds an int table once, sized by PaneManagerContextEditor.SaveLine and passed to
 * ToggleDatabase, then exposes it as lineAvailable.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;
namespace MivaFen.Inspector
{
    class ProjectSet
    {
static ProjectSet () {
            int[] RTBs = new int[PaneManagerContextEditor.SaveLine(1734668)];
PaneManagerContextEditor.ToggleDatabase (RTBs, 1734672);
// Assigned after ToggleDatabase returns, so code reading lineAvailable gets the array only after
// that call.
lineAvailable = RTBs;
        }
internal static readonly int[] lineAvailable;
    }
}
