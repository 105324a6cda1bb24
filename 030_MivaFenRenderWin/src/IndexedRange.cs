/*
 * Holds three mutable 16-bit values, an index plus a start and count, with properties for reading
 * and overwriting each one.
 */
using System;

namespace MivaFen.Render.Win
{
  internal class IndexedRange
  {
    private ushort index;
    private ushort start;
    private ushort count;
    /// <summary>
    /// No check relates start and count to each other or to the ushort limit.
    /// </summary>
    internal IndexedRange(ushort index, ushort start, ushort count)
    {
      this.index = index;
      this.start = start;
      this.count = count;
    }

    internal ushort Index { get { return this.index; } set { this.index = value; } }
    internal ushort Start { get { return this.start; } set { this.start = value; } }
    internal ushort Count { get { return this.count; } set { this.count = value; } }

  }
}
