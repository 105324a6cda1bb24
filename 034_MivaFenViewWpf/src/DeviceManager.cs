/*
 * Immutable generic pair with value equality. Equals and GetHashCode combine both components
 * through their default comparers, and ToString fills a format string taken from the string table
 * at offset 1.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
    internal sealed class DeviceManager<T1, T2>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T1 time;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T2 index;

        [System.Diagnostics.DebuggerHidden]
        public DeviceManager(T1 time, T2 index)
        {
            this.time = time;
            this.index = index;
        }

        public T1 Time
        {
            get
            {
                return this.time;
            }
        }

        public T2 Index
        {
            get
            {
                return this.index;
            }
        }

        [System.Diagnostics.DebuggerHidden]
        public override bool Equals(object value)
        {
            DeviceManager<T1, T2> deviceManager = value as DeviceManager<T1, T2>;
            // True for the same instance, or for another pair of the same generic type whose two
            // components are equal under the default comparers.
            return (object)this == (object)deviceManager || deviceManager != null && EqualityComparer<T1>.Default.Equals(this.time, deviceManager.time) && EqualityComparer<T2>.Default.Equals(this.index, deviceManager.index);
        }

        [System.Diagnostics.DebuggerHidden]
        public override int GetHashCode()
        {
            // Combines the two component hashes by multiply-and-add with wrapping arithmetic; the
            // default comparer hashes a null component as 0.
            return unchecked ((669825173 * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(this.time)) * -1521134295 + EqualityComparer<T2>.Default.GetHashCode(this.index));
        }

        [System.Diagnostics.DebuggerHidden]
        public override string ToString()
        {
            // Null components are passed to the format as null instead of being converted with
            // ToString.
            return String.Format((IFormatProvider)null, ConditionQueue.RebuildConfig(1), new object[2]
            {
                (object)this.time != null ? this.time.ToString() : null,
                (object)this.index != null ? this.index.ToString() : null
            });
        }
    }
}
