/*
 * Describes a span of 16-bit positions given by a start and count, paired with a MemoryInfo and a
 * 16-bit value. It derives an end from the span and provides a comparer that orders ranges by
 * start.
 */
using System;

namespace MivaFen.Render.Win
{
  internal class MemoryRange
  {
    private ushort start;
    private ushort count;
    private MemoryInfo memory;
    private ushort value;

    internal MemoryRange() { }

    internal MemoryRange(ushort start, ushort count, MemoryInfo memory, ushort value)
    {
      this.start = start;
      this.count = count;
      this.memory = memory;
      this.value = value;
    }

    internal ushort Start { get { return this.start; } set { this.start = value; } }
    internal ushort Count { get { return this.count; } set { this.count = value; } }
    /// <summary>
    /// The end is start plus count, so a start of 10 with a count of 5 gives 15.
    /// </summary>
    internal ushort End { get { return (ushort)(this.start + this.count); } }
    internal MemoryInfo Memory { get { return this.memory; } set { this.memory = value; } }

    internal ushort Value { get { return this.value; } set { this.value = value; } }

    /// <summary>
    /// Fits Comparison&lt;MemoryRange&gt;, for example in List.Sort; ushort operands promote to
    /// int, so the difference cannot overflow.
    /// </summary>
    internal static int Compare(MemoryRange first, MemoryRange second)
    {
      return first.Start - second.Start;
    }
  }
}
