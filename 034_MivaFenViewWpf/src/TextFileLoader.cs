using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf;

/// <summary>
/// Immutable pair whose equality and hash cover both elements, so two instances with equal values
/// act as the same dictionary key.
/// </summary>
internal sealed class TextFileLoader<T1, T2>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T1 time;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T2 index;

    /// <summary>
    ///  Gets the value of the first tuple element.
    /// </summary>
    public T1 Time => time;

    /// <summary>
    ///  Gets the value of the second tuple element.
    /// </summary>
    public T2 Index => index;

    /// <summary>
    ///  Initializes a new instance of the <see cref="TextFileLoader{T1, T2}"/> class.
    /// </summary>
    [System.Diagnostics.DebuggerHidden]
    public TextFileLoader(T1 time, T2 index)
    {
        this.time = time;
        this.index = index;
    }

    [System.Diagnostics.DebuggerHidden]
    public override bool Equals(object value)
    {
        var other = value as TextFileLoader<T1, T2>;
        // A null or differently typed argument fails the cast and compares unequal; the same
        // reference always compares equal.
        return ReferenceEquals(this, other) || other is not null
            && EqualityComparer<T1>.Default.Equals(time, other.time)
            && EqualityComparer<T2>.Default.Equals(index, other.index);
    }

    [System.Diagnostics.DebuggerHidden]
    public override int GetHashCode()
    {
        // Each element's hash is folded in with a fixed seed and multiplier, so swapping the two
        // values normally changes the hash.
        int hash = 669825173;
        hash = hash * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(time);
        hash = hash * -1521134295 + EqualityComparer<T2>.Default.GetHashCode(index);
        return hash;
    }

    [System.Diagnostics.DebuggerHidden]
    public override string ToString()
    {
        // Null elements are passed as null and format as empty text.
        return String.Format(null, ReferenceList.ViewDomain(1), time?.ToString(), index?.ToString());
    }
}
