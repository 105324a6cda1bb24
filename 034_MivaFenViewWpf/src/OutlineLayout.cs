/*
 * Immutable pair of two values with value equality on both, a combined hash, and text built from a
 * format string taken from the shared string table.
 */
using System;
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Content;
using System.Collections.Concurrent;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
	internal sealed class OutlineLayout<T0, T1>
	{
		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		readonly T0 time;

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		readonly T1 index;

		[System.Diagnostics.DebuggerHidden]
		public OutlineLayout (T0 time, T1 index)
		{
			this.time = time;
			this.index = index;
		}

		public T0 Time {
			get { return time; }
		}

		public T1 Index {
			get { return index; }
		}

		[System.Diagnostics.DebuggerHidden]
		public override bool Equals (object value)
		{
			var other = value as OutlineLayout<T0, T1>;
			// Equal when it is the same reference, or when the other object is this same generic
			// type and both fields match under the default comparers. A null argument gives false.
			return this == other || (other != null && EqualityComparer<T0>.Default.Equals (time, other.time) && EqualityComparer<T1>.Default.Equals (index, other.index));
		}

		[System.Diagnostics.DebuggerHidden]
		public override int GetHashCode ()
		{
			// Mixes the two hashes with a seed and a multiplier, so swapping the values normally
			// changes the result.
			return (unchecked (669825173 * -1521134295) + EqualityComparer<T0>.Default.GetHashCode (time)) * -1521134295 + EqualityComparer<T1>.Default.GetHashCode (index);
		}

		[System.Diagnostics.DebuggerHidden]
		public override string ToString ()
		{
			// The format string comes from offset 1 of the DirectorySet table, and time and index
			// are the format arguments.
			return string.Format (null, DirectorySet.TestPartition (1), time, index);
		}
	}
}
