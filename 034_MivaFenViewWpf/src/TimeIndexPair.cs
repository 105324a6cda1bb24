/*
 * Immutable pair of a time and an index with value equality. Equals compares both parts with the
 * default equality comparers, and GetHashCode combines their hashes, so equal pairs hash alike and
 * work as dictionary keys. Debugger attributes hide the fields and step over the members.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace MivaFen.View.Wpf
{
    internal sealed class TimeIndexPair<TTime, TIndex>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly TTime time;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly TIndex index;

        [DebuggerHidden]
        public TimeIndexPair(TTime time, TIndex index)
        {

            this.time = time;
            this.index = index;
        }

        public TTime Time { get { return time; } }

        public TIndex Index { get { return index; } }

        #region Equals and GetHashCode implementation
        [DebuggerHidden]
        public override bool Equals(object value)
        {
            // A null argument or one that is not a pair leaves other null, so Equals returns false
            // for it.
            TimeIndexPair<TTime, TIndex> other = value as TimeIndexPair<TTime, TIndex>;

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            return other != null &&
                EqualityComparer<TTime>.Default.Equals(this.time, other.time) &&
                EqualityComparer<TIndex>.Default.Equals(this.index, other.index);
        }

        [DebuggerHidden]
        public override int GetHashCode()
        {
            // The seed and multiplier fold the two hashes in order; the products can overflow and
            // wrap unless overflow checking is enabled for the build.
            int hashCode = 669825173;
            hashCode = hashCode * -1521134295 + EqualityComparer<TTime>.Default.GetHashCode(time);
            return hashCode * -1521134295 + EqualityComparer<TIndex>.Default.GetHashCode(index);
        }
        #endregion

        #region ToString override
        [DebuggerHidden]
        public override string ToString()
        {
            // The format string is hidden string 1, which receives time and index as its arguments;
            // its table is not shipped, so the stand-in throws.
            return String.Format(null, ConfigStub.GetParam(1), time, index);
        }
        #endregion
    }
}
