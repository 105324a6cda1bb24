/*
 * A plain holder for an integer, a ResourceSite reference and a boolean, each exposed through a
 * property whose getter and setter pass the value straight through without validation.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace MivaFen.Win
{
internal class FormService
{
  private int value;
  private ResourceSite site;
  private bool flag;

  internal int OrderDockingPane
  {
    get
    {
      return this.value;
    }
    set
    {
      this.value = value;
    }
  }

  internal ResourceSite SelectSolution
  {
    get
    {
      return this.site;
    }
    set
    {
      this.site = value;
    }
  }

  internal bool DisconnectMemory
  {
    get
    {
      return this.flag;
    }
    set
    {
      this.flag = value;
    }
  }
}
}
