using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Holds a pair of values.
    /// </summary>
    /// <typeparam name="T0">The first argument type.</typeparam>
    /// <typeparam name="T1">The second argument type.</typeparam>
    internal sealed class ReferenceOptions<T0, T1>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T0 time;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T1 index;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReferenceOptions&lt;T0, T1&gt;"/> class.
        /// </summary>
        /// <param name="time">The instance of the first value.</param>
        /// <param name="index">The instance of the second value.</param>
        [System.Diagnostics.DebuggerHidden]
        public ReferenceOptions(T0 time, T1 index)
        {
            this.time = time;
            this.index = index;
        }

        /// <summary>
        /// Gets the instance of the first value.
        /// </summary>
        public T0 Time
        {
            get { return time; }
        }

        /// <summary>
        /// Gets the instance of the second value.
        /// </summary>
        public T1 Index
        {
            get { return index; }
        }

        /// <summary>
        /// Gets a value indicating whether an instance of the object is equal to the specified object.
        /// </summary>
        /// <param name="value">A value to test for equality.</param>
        /// <returns>true if an instance of the object is equal to the specified object; otherwise, false.</returns>
        [System.Diagnostics.DebuggerHidden()]
        public override bool Equals(object value)
        {
            // The cast yields null for any other type, including a pair with different type
            // arguments, so such values never compare equal.
            var other = value as ReferenceOptions<T0, T1>;
            
            // Reference equality is tested first so a pair always equals itself; otherwise both
            // members must match under their default comparers.
            return ((this == other) || ((other != null) && System.Collections.Generic.EqualityComparer<T0>.Default.Equals(time, other.time)
                                    && System.Collections.Generic.EqualityComparer<T1>.Default.Equals(index, other.index)));
        }

        /// <summary>
        /// Gets the hash code of an instance of the object.
        /// </summary>
        /// <returns>A hash code.</returns>
        [System.Diagnostics.DebuggerHidden()]
        public override int GetHashCode()
        {
            // Each member hash is folded in by multiplying the running value by a fixed odd
            // constant, so swapping the two values usually changes the result.
            return (((unchecked(669825173 * -1521134295) + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(time))
                     * -1521134295) + System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(index));
        }

        /// <summary>
        /// Returns the string representation of the object.
        /// </summary>
        /// <returns>The string representation of the object.</returns>
        [System.Diagnostics.DebuggerHidden()]
        public override string ToString()
        {
            // Null members are passed as null rather than calling ToString on them, so formatting
            // a pair with a null member does not throw.
            return String.Format(null, StubList.CloseTeltanex(1), time != null ? time.ToString() : null, index != null ? index.ToString() : null);
        }
    }
}
