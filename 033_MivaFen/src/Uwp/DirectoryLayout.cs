/*
 * Describes a contiguous slice of a FileOptions array, from StartIndex to EndIndex, together with
 * several integer values, a state and two ActionSet markers. Instances chain through Next into a
 * singly linked list.
 */
namespace MivaFen.Uwp
{
    internal class DirectoryLayout
    {
        /// <summary>
        /// Link to the following layout in the chain; null marks the last node.
        /// </summary>
        private DirectoryLayout? _next;
        private FileOptions[]? _items;
        private int _startIndex;
        private int _endIndex;
        private int _extraValue;
        private int _primaryValue;
        private int _state;
        private int _secondaryValue;
        private ActionSet _startType;
        private ActionSet _endType;
        private FileOptions[]? _auxiliaryItems;

        /// <summary>
        /// State starts at 0, both ActionSet markers start at nextLine, and the auxiliary array and
        /// Next start null, so only the slice bounds and the three integers come from the caller.
        /// </summary>
        internal DirectoryLayout(int primaryValue, FileOptions[]? items, int startIndex, int endIndex, int secondaryValue, int extraValue)
        {
            _primaryValue = primaryValue;
            _items = items;
            _startIndex = startIndex;
            _endIndex = endIndex;
            _secondaryValue = secondaryValue;
            _extraValue = extraValue;
            _state = 0;
            _startType = ActionSet.nextLine;
            _endType = ActionSet.nextLine;
            _auxiliaryItems = null;
            _next = null;
        }

        internal DirectoryLayout? Next
        {
            get => _next;
            set => _next = value;
        }

        /// <summary>
        /// The array can be replaced after construction while StartIndex and EndIndex stay fixed,
        /// so the bounds are not rechecked against a new array.
        /// </summary>
        internal FileOptions[]? Items
        {
            get => _items;
            set => _items = value;
        }

        internal int StartIndex
        {
            get => _startIndex;
        }

        /// <summary>
        /// Returns null only when there is no array; an index outside the array still throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal FileOptions? StartItem
        {
            get
            {
                if (_items == null)
                {
                    return null;
                }
                return _items[_startIndex];
            }
        }

        internal int EndIndex
        {
            get => _endIndex;
        }

        internal FileOptions? EndItem
        {
            get
            {
                if (_items == null)
                {
                    return null;
                }
                return _items[_endIndex];
            }
        }

        /// <summary>
        /// Counts both ends inclusively without consulting the array, so start 2 and end 5 give 4,
        /// and end equal to start minus one gives 0.
        /// </summary>
        internal int Count
        {
            get
            {
                return _endIndex - _startIndex + 1;
            }
        }

        internal int PrimaryValue
        {
            get => _primaryValue;
            set => _primaryValue = value;
        }

        internal int State
        {
            get => _state;
            set => _state = value;
        }

        internal int SecondaryValue
        {
            get => _secondaryValue;
            set => _secondaryValue = value;
        }

        internal ActionSet StartType
        {
            get => _startType;
            set => _startType = value;
        }

        internal ActionSet EndType
        {
            get => _endType;
            set => _endType = value;
        }

        internal FileOptions[]? AuxiliaryItems
        {
            get => _auxiliaryItems;
            set => _auxiliaryItems = value;
        }
    }
}
