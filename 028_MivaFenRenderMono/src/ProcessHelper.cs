/*
 * Stores two long values and one long array behind internal read-write properties, with no checks
 * or other logic; callers set and read them directly.
 */
namespace MivaFen.Render.Mono
{
    internal class ProcessHelper
    {
        private long _tempfont_TreeNodeIdx_int;
        private long _tempfont_TreeNodeSizeList_int;
        private long[] _tempfont_syncObjectID;

        public ProcessHelper() : base() 
        {
        }

        internal long RebuildTreeNode
        {
            get { return _tempfont_TreeNodeIdx_int; }
            set { _tempfont_TreeNodeIdx_int = value; }
        }

        internal long EnableView
        {
            get { return _tempfont_TreeNodeSizeList_int; }
            set { _tempfont_TreeNodeSizeList_int = value; }
        }

        /// <summary>
        /// The getter returns the stored array reference itself, so changes made through it show up
        /// in this object.
        /// </summary>
        internal long[] EnableTreeNode
        {
            get { return this._tempfont_syncObjectID; }
            set { this._tempfont_syncObjectID = value; }
        }
    }
}
