/*
 * Holds a record covering an inclusive index range of an EmulatorProvider array, along with
 * integer and AddinSettings values. Records chain to one another through Next to form a singly
 * linked list. The range accessors read the shared array directly, so the array and both indices
 * must stay consistent with each other, and nothing here checks them.
 */
namespace MivaFen.Win
{
    internal class ConditionAttribute
    {
        /// <summary>
        /// Successor in the chain exposed as Next; null marks the last record.
        /// </summary>
        private ConditionAttribute _leaf;
        private EmulatorProvider[] _enclosure;
        private int _start;
        private int _level;
        private int _styles;
        private int _decrease;
        private int _relationship;
        private int _mode;
        private AddinSettings _activation;
        private AddinSettings _ports;
        private EmulatorProvider[] _layers;

        /// <summary>
        /// Arguments are not stored in the order of their names: position becomes CodePosition,
        /// styles becomes KeyPosition, and decrease goes into _styles, which no property here
        /// exposes.
        /// </summary>
        internal ConditionAttribute(int position, EmulatorProvider[] discard, int start, int level, int styles, int decrease)
        {
            _decrease = position;
            _enclosure = discard;
            _start = start;
            _level = level;
            _mode = styles;
            _styles = decrease;
            // Parity starts at zero and both AddinSettings values start at FORM; there is no
            // second array and no successor until they are set.
            _relationship = 0;
            _activation = AddinSettings.FORM;
            _ports = AddinSettings.FORM;
            _layers = null;
            _leaf = null;
        }

        internal ConditionAttribute Next
        {
            get
            {
                return _leaf;
            }
            set
            {
                _leaf = value;
            }
        }

        internal EmulatorProvider[] Leaves
        {
            get
            {
                return _enclosure;
            }
            set
            {
                _enclosure = value;
            }
        }

        internal int StartIndex
        {
            get
            {
                return _start;
            }
        }

        internal EmulatorProvider StartLeaf
        {
            get
            {
                // A null array yields null; otherwise StartIndex must be a valid index into
                // Leaves, or the array access throws.
                if (_enclosure == null)
                {
                    return null;
                }
                else
                {
                    return _enclosure[_start];
                }
            }
        }

        internal int EndIndex
        {
            get
            {
                return _level;
            }
        }

        internal EmulatorProvider EndLeaf
        {
            get
            {
                // Same null rule as StartLeaf, but indexing with EndIndex.
                if (_enclosure == null)
                {
                    return null;
                }
                else
                {
                    return _enclosure[_level];
                }
            }
        }

        /// <summary>
        /// Counts both ends inclusively, so StartIndex 2 and EndIndex 5 give 4. If EndIndex is
        /// below StartIndex the result is zero or negative; for example, 2 and 0 give -1.
        /// </summary>
        internal int LeafsCount
        {
            get
            {
                return _level - _start + 1;
            }
        }

        internal int CodePosition
        {
            get
            {
                return _decrease;
            }
            set
            {
                _decrease = value;
            }
        }

        internal int Parity
        {
            get
            {
                return _relationship;
            }
            set
            {
                _relationship = value;
            }
        }

        internal int KeyPosition
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
            }
        }

        internal AddinSettings TypeRecord
        {
            get
            {
                return _activation;
            }
            set
            {
                _activation = value;
            }
        }

        internal AddinSettings TypeLeaf
        {
            get
            {
                return _ports;
            }
            set
            {
                _ports = value;
            }
        }

        internal EmulatorProvider[] LeavesSent
        {
            get
            {
                return _layers;
            }
            set
            {
                _layers = value;
            }
        }
    }
}
