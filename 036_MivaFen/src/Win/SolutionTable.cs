/*
 * Describes an inclusive span of a ToolbarList array, from startIndex to endIndex, together with a
 * level, kind, extra value, state, two Resource values and an optional second array. The next
 * reference lets tables be chained into a singly linked list, which ToolbarHelper nodes can also
 * point into. The constructor sets the span and resets everything else, and the read-only
 * accessors expose the span's ends, the items at those ends and the span's length.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace MivaFen.Win
{
internal class SolutionTable
{
  private SolutionTable next;
  private ToolbarList[] items;
  private int startIndex;
  private int endIndex;
  private int extra;
  private int level;
  private int state;
  private int kind;
  private Resource startResource;
  private Resource endResource;
  private ToolbarList[] subItems;

  internal SolutionTable(int level, ToolbarList[] items, int startIndex, int endIndex, int kind, int extra)
  {
    this.level = level;
    this.items = items;
    this.startIndex = startIndex;
    this.endIndex = endIndex;
    this.kind = kind;
    this.extra = extra;
    // Every table starts with state 0, both Resource values at Resource.lastPath, no second array
    // and no successor, so a new table is always unlinked.
    state = 0;
    startResource = Resource.lastPath;
    endResource = Resource.lastPath;
    subItems = (ToolbarList[]) null;
    this.next = (SolutionTable) null;
  }

  internal SolutionTable BatchBuildDatabase
  {
    get
    {
      return this.next;
    }
    set
    {
      this.next = value;
    }
  }

  internal ToolbarList[] OpenRegistry
  {
    get
    {
      return this.items;
    }
    set
    {
      this.items = value;
    }
  }

  internal int DisconnectFile
  {
    get
    {
      return this.startIndex;
    }
  }

  internal ToolbarList AllocatePartition
  {
    get
    {
      // Returns null when no array is set; otherwise it indexes directly, so a startIndex outside
      // the array throws IndexOutOfRangeException.
      return this.items == null ? (ToolbarList) null : this.items[this.startIndex];
    }
  }

  internal int OrderEditor
  {
    get
    {
      return this.endIndex;
    }
  }

  internal ToolbarList IncreaseSelection
  {
    get
    {
      // Same rule as the start item but uses endIndex, which can also fall outside the array.
      return this.items == null ? (ToolbarList) null : this.items[this.endIndex];
    }
  }

  internal int ConnectMemory
  {
    get
    {
      // This is an inclusive count: startIndex 2 and endIndex 5 give 4, equal indices give 1, and
      // an endIndex below startIndex gives zero or less.
      return this.endIndex - this.startIndex + 1;
    }
  }

  internal int ChangePlugin
  {
    get
    {
      return this.level;
    }
    set
    {
      this.level = value;
    }
  }

  internal int EditDatabase
  {
    get
    {
      return this.state;
    }
    set
    {
      this.state = value;
    }
  }

  internal int DisposeSymbol
  {
    get
    {
      return this.kind;
    }
    set
    {
      this.kind = value;
    }
  }

  internal Resource UpdateTemplate
  {
    get
    {
      return this.startResource;
    }
    set
    {
      this.startResource = value;
    }
  }

  internal Resource FindSolution
  {
    get
    {
      return this.endResource;
    }
    set
    {
      this.endResource = value;
    }
  }

  internal ToolbarList[] RemoveAssistant
  {
    get
    {
      return this.subItems;
    }
    set
    {
      this.subItems = value;
    }
  }
}
}
