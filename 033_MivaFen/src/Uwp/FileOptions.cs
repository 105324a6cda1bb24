/*
 * Mutable per-item record that serves as the element type of DirectoryLayout's item arrays. It
 * carries an integer value, two optional ActionSet values, two flags, a link index, a
 * ContextInvoker kind and four position integers. All of these are freely settable, and only the
 * link index and the kind get non-default starting values.
 */
using System;

namespace MivaFen.Uwp
{
    internal class FileOptions
    {
        private int _value;

        /// <summary>
        /// Both types start null, so callers must check HasValue before reading them.
        /// </summary>
        private ActionSet? _originalType;
        private ActionSet? _currentType;
        private bool _firstFlag;
        private bool _secondFlag;
        /// <summary>
        /// Starts at -1, which can never be a valid array index, so it stays distinct from every
        /// real position until set.
        /// </summary>
        private int _linkedIndex;
        private ContextInvoker _kind;
        private int _index;
        private int _length;
        private int _start;
        private int _end;

        internal FileOptions()
        {
            _linkedIndex = -1;
            // Kind starts as manager instead of the enum's default member.
            _kind = ContextInvoker.manager;
        }

        internal int Value
        {
            get => _value;
            set => _value = value;
        }

        internal ActionSet? OriginalType
        {
            get => _originalType;
            set => _originalType = value;
        }

        internal ActionSet? CurrentType
        {
            get => _currentType;
            set => _currentType = value;
        }

        internal bool FirstFlag
        {
            get => _firstFlag;
            set => _firstFlag = value;
        }

        internal bool SecondFlag
        {
            get => _secondFlag;
            set => _secondFlag = value;
        }

        internal int LinkedIndex
        {
            get => _linkedIndex;
            set => _linkedIndex = value;
        }

        internal ContextInvoker Kind
        {
            get => _kind;
            set => _kind = value;
        }

        internal int Index
        {
            get => _index;
            set => _index = value;
        }

        internal int Length
        {
            get => _length;
            set => _length = value;
        }

        internal int Start
        {
            get => _start;
            set => _start = value;
        }

        internal int End
        {
            get => _end;
            set => _end = value;
        }
    }
}
