/*
 * Carries the data for one element of the arrays that CommandLayout spans: a number, two option
 * values, two flags, a kind, a memory context and four page and position integers. Each is
 * readable and writable through a property that does no checks. Only kind and context get starting
 * values, both from PaneManagerContextEditor.SaveLine; the rest begin at 0, false or null.
 */
using MivaFen;

namespace MivaFen.Inspector
{
    internal class NetworkDesigner
    {
        private int number;
        private DatabaseOptions firstOptions;
        private DatabaseOptions secondOptions;
        private bool firstFlag;
        private bool secondFlag;
        private int kind;
        private MemoryContext context;
        /// <summary>
        /// pageKey, pageNumber, contentStreamIndex and parsingPosition change only through their
        /// properties and start at 0.
        /// </summary>
        private int pageKey;
        private int pageNumber;
        private int contentStreamIndex;
        private int parsingPosition;

        internal NetworkDesigner()
        {
            this.kind = PaneManagerContextEditor.SaveLine(1610304);
            this.context = (MemoryContext)PaneManagerContextEditor.SaveLine(1610308);
        }

        /// <summary>
        /// Property names here repeat those on CommandLayout but map to unrelated fields and types;
        /// for example, EditSymbol is an int here and a node link there.
        /// </summary>
        internal int EditSymbol
        {
            get { return number; }
            set { number = value; }
        }

        internal DatabaseOptions AttachNetwork
        {
            get { return firstOptions; }
            set { firstOptions = value; }
        }

        internal DatabaseOptions ReduceDialog
        {
            get { return secondOptions; }
            set { secondOptions = value; }
        }

        internal bool JoinEmulator
        {
            get { return firstFlag; }
            set { firstFlag = value; }
        }

        internal bool CopyLine
        {
            get { return secondFlag; }
            set { secondFlag = value; }
        }

        internal int ReplaceTextFile
        {
            get { return kind; }
            set { kind = value; }
        }


        internal MemoryContext HidePartition
        {
            get { return context; }
            set { context = value; }
        }

        internal int DetachStore
        {
            get { return pageKey; }
            set { pageKey = value; }
        }

        internal int PublishReference
        {
            get { return pageNumber; }
            set { pageNumber = value; }
        }

        internal int ProcessMenu
        {
            get { return contentStreamIndex; }
            set { contentStreamIndex = value; }
        }

        internal int SelectMenuItem
        {
            get { return parsingPosition; }
            set { parsingPosition = value; }
        }
    }
}
