/*
 * Describes one node in a singly linked chain. The node records a span of a NetworkDesigner array
 * between a start and an end index, along with a code, an offset and two option values, all
 * exposed through properties. The constructor fixes both indices, takes state and both option
 * values from PaneManagerContextEditor.SaveLine, and leaves the link and the saved array null.
 * Callers chain nodes through EditSymbol and read the endpoint elements and the span size derived
 * from the indices.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using System.Windows.Forms;
using MivaFen;

namespace MivaFen.Inspector
{
    internal class CommandLayout
    {
        /// <summary>
        /// Link to the following node; null marks the end of the chain. ProjectTable entries also
        /// point at nodes of this type.
        /// </summary>
        private CommandLayout next;
        private NetworkDesigner[] items;
        private int startIndex;
        private int endIndex;
        private int length;
        private int code;
        private int state;
        private int offset;
        private DatabaseOptions startOptions;
        private DatabaseOptions endOptions;
        private NetworkDesigner[] savedItems;

        internal CommandLayout(int code, NetworkDesigner[] items, int startIndex, int endIndex,
                        int offset, int length)
        {
            this.code = code;
            this.items = items;
            this.startIndex = startIndex;
            this.endIndex = endIndex;
            this.offset = offset;
            this.length = length;
            this.state = PaneManagerContextEditor.SaveLine(1610292);
            this.startOptions = (DatabaseOptions)PaneManagerContextEditor.SaveLine(1610296);
            this.endOptions = (DatabaseOptions)PaneManagerContextEditor.SaveLine(1610300);
            this.savedItems = null;
            this.next = null;
        }

        internal CommandLayout EditSymbol
        {
            get { return next; }
            set { next = value; }
        }


        internal NetworkDesigner[] AttachNetwork
        {
            get { return items; }
            set { items = value; }
        }


        internal int ReduceDialog
        {
            get { return startIndex; }
        }

        internal NetworkDesigner JoinEmulator
        {
            // Returns null when no array is attached. Otherwise it indexes with the start index
            // from the constructor, so a shorter array swapped in through AttachNetwork throws
            // IndexOutOfRangeException here.
            get { return items != null ? items[startIndex] : null; }
        }

        internal int CopyLine
        {
            get { return endIndex; }
        }

        internal NetworkDesigner ReplaceTextFile
        {
            get { return items != null ? items[endIndex] : null; }
        }

        internal int HidePartition
        {
            // Recomputed on every read: with start 2 and end 5 the difference is 3, and that
            // SaveLine call's result is added to it.
            get { return (endIndex - startIndex + (PaneManagerContextEditor.SaveLine(1610288))); }
        }


        internal int DetachStore
        {
            get { return code; }
            set { code = value; }
        }

        internal int PublishReference
        {
            get { return state; }
            set { state = value; }
        }

        internal int ProcessMenu
        {
            get { return offset; }
            set { offset = value; }
        }

        internal DatabaseOptions SelectMenuItem
        {
            get { return startOptions; }
            set { startOptions = value; }
        }

        internal DatabaseOptions DisableAssistant
        {
            get { return endOptions; }
            set { endOptions = value; }
        }

        internal NetworkDesigner[] AddAssembly
        {
            get { return savedItems; }
            set { savedItems = value; }
        }
    }
}
