/*
 * Forms a singly linked list whose nodes each hold one CommandLayout. SaveLine reaches the next
 * node and RebuildAddin gives this node's layout, and both are null on a fresh node.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using System.Windows.Forms;
using MivaFen;

namespace MivaFen.Inspector
{
    internal class ProjectTable
    {
        private ProjectTable next;
        private CommandLayout layout;

        internal ProjectTable()
        {
            next = null;
            layout = null;
        }

        internal ProjectTable SaveLine
        {
            get { return next; }
            set { next = value; }
        }

        internal CommandLayout RebuildAddin
        {
            get { return layout; }
            set { layout = value; }
        }
    }
}
