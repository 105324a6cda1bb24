/*
 * Groups an integer, a ReferenceToken and a flag behind read-write properties that do no checks.
 * Since the constructor sets nothing, a new instance holds 0, null and false until they are
 * assigned.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using System.Windows.Forms;
using MivaFen;

namespace MivaFen.Inspector
{
    internal class DriveSet
    {
        private int number;
        private ReferenceToken token;
        private bool flag;

        public DriveSet()
        {
        }


        internal int RebuildAddin
        {
            get { return number; }
            set { number = value; }
        }


        internal ReferenceToken ReplaceComponent
        {
            get { return token; }
            set { token = value; }
        }

        internal bool AttachDrive
        {
            get { return flag; }
            set { flag = value; }
        }
    }
}
