/*
 * Immutable pair of two generic values with value equality. Equals and GetHashCode both compare
 * the components through their default equality comparers, so pairs can serve as dictionary keys.
 * ToString formats both values with a format string taken from the string table.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
    internal sealed class DockingPaneEditor<T0, T1>
    {
        #region Fields (2) 

        private readonly T0 _time;
        private readonly T1 _index;

        #endregion Fields 

        #region Constructors (1) 

        public DockingPaneEditor(T0 time, T1 index)
        {
            _time = time;
            _index = index;
        }

        #endregion Constructors 

        #region Properties (2) 

        public T0 Time
        {
            get
            {
                return _time;
            }
        }

        public T1 Index
        {
            get
            {
                return _index;
            }
        }

        #endregion Properties 

        #region Methods (3) 

        // Public Methods (3) 

        public override bool Equals(Object value)
        {
            // as yields null for any other type, including a pair with different type arguments,
            // so such values compare unequal; reference identity short-circuits the component
            // checks.
            var other = value as DockingPaneEditor<T0, T1>;
            return ((object)this) == ((object)other) || (other != null
                && EqualityComparer<T0>.Default.Equals(_time, other._time) && EqualityComparer<T1>.Default.Equals(_index, other._index));
        }

        public override int GetHashCode()
        {
            var hash = 669825173;
            // Seeded multiply-and-add hash whose multiplications wrap in the default unchecked
            // context. Equal pairs always hash alike, because both parts use the same comparers as
            // Equals.
            hash = (hash * -1521134295) + EqualityComparer<T0>.Default.GetHashCode(_time);
            return (hash * -1521134295) + EqualityComparer<T1>.Default.GetHashCode(_index);
        }

        public override string ToString()
        {
            return string.Format(PaneStream.EnableMenuItem(1), _time == null ? null : (object)_time.ToString(), _index == null ? null : (object)_index.ToString());
        }

        #endregion Methods 
    }
}
