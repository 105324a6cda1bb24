/*
 * Holds the data for a single entry of the arrays that SolutionTable spans cover: an integer code,
 * two Resource values, two flags, an index, a ProcessLoader value and four more integers. Every
 * property is a plain pass-through with no checks. Only the constructor chooses non-default
 * starting values.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace MivaFen.Win
{
internal class ToolbarList
{
  private int code;
  private Resource firstResource;
  private Resource secondResource;
  private bool firstFlag;
  private bool secondFlag;
  private int index;
  private ProcessLoader loader;
  private int firstValue;
  private int secondValue;
  private int thirdValue;
  private int fourthValue;

  internal ToolbarList()
  {
    // The index starts at -1 rather than 0, a value that matches no valid array position, while
    // the other integers start at 0 and both flags start false.
    this.index = -1;
    // The loader starts at ProcessLoader.wrapperCount instead of its type's default, and the two
    // Resource fields keep their defaults.
    this.loader = ProcessLoader.wrapperCount;
  }

  internal int BatchBuildDatabase
  {
    get
    {
      return this.code;
    }
    set
    {
      this.code = value;
    }
  }

  internal Resource OpenRegistry
  {
    get
    {
      return this.firstResource;
    }
    set
    {
      this.firstResource = value;
    }
  }

  internal Resource DisconnectFile
  {
    get
    {
      return this.secondResource;
    }
    set
    {
      this.secondResource = value;
    }
  }

  internal bool AllocatePartition
  {
    get
    {
      return this.firstFlag;
    }
    set
    {
      this.firstFlag = value;
    }
  }

  internal bool OrderEditor
  {
    get
    {
      return this.secondFlag;
    }
    set
    {
      this.secondFlag = value;
    }
  }

  internal int IncreaseSelection
  {
    get
    {
      return this.index;
    }
    // Any value is accepted here, including negatives and -1, because no range check is made
    // against any array.
    set
    {
      this.index = value;
    }
  }

  internal ProcessLoader ConnectMemory
  {
    get
    {
      return this.loader;
    }
    set
    {
      this.loader = value;
    }
  }

  internal int ChangePlugin
  {
    get
    {
      return this.firstValue;
    }
    set
    {
      this.firstValue = value;
    }
  }

  internal int EditDatabase
  {
    get
    {
      return this.secondValue;
    }
    set
    {
      this.secondValue = value;
    }
  }

  internal int DisposeSymbol
  {
    get
    {
      return this.thirdValue;
    }
    set
    {
      this.thirdValue = value;
    }
  }

  internal int UpdateTemplate
  {
    get
    {
      return this.fourthValue;
    }
    set
    {
      this.fourthValue = value;
    }
  }
}
}
