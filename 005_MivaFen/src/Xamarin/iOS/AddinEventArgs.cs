/*
 * Holds seven numeric values behind read-write properties, with a reset and a formatted text form.
 * SolutionSite keeps arrays of these and sums their ReplaceFile values to get a run total.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class AddinEventArgs
    {
        private int             _id;

        private int             _advance;

        private int             _stubInfo;

        private int             _selectedIndex;

        private int             _offset;

        private short           _flags;

        private byte            _kind;

        internal int SplitBookmark
        {
            get { return _id; }
            set { _id = value; }
        }

        internal int ReplaceFile
        {
            get { return _advance; }
            set { _advance = value; }
        }

        internal int BatchBuildTreeNode
        {
            get { return _stubInfo; }
            set { _stubInfo = value; }
        }

        internal int UpdateOptions
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        internal int DisableDrive
        {
            get { return _offset; }
            set { _offset = value; }
        }

        internal short DisconnectPartition
        {
            get { return _flags; }
            set { _flags = value; }
        }

        internal byte CloseMenuItem
        {
            get { return _kind; }
            set { _kind = value; }
        }

        /// <summary>
        /// Zeroes every field except _id, so the value behind SplitBookmark survives a reset while
        /// the rest start again from zero.
        /// </summary>
        internal void BuildFile ()
        {
            _advance = 0;
            _stubInfo = 0;
            _selectedIndex = 0;
            _offset = 0;
            _flags = 0;
            _kind = 0;
        }

        public override string ToString ()
        {
            // The format string is fetched from SelectionResolver by key, and its arguments 0 to 3
            // are _selectedIndex, _offset, _advance and _stubInfo, in that order.
            return string.Format (SelectionResolver.NavigateProcess (82490), _selectedIndex, _offset, _advance, _stubInfo);
        }
    }
}
