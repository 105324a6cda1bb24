/*
 * A singly linked list node in which each ToolbarHelper holds one SolutionTable and a link to the
 * next node; both are null after construction and change only through the properties.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace MivaFen.Win
{
internal class ToolbarHelper
{
  private ToolbarHelper next;
  private SolutionTable table;

  internal ToolbarHelper()
  {
    this.next = (ToolbarHelper) null;
    this.table = (SolutionTable) null;
  }

  internal ToolbarHelper RegisterClient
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

  internal SolutionTable OrderDockingPane
  {
    get
    {
      return this.table;
    }
    set
    {
      this.table = value;
    }
  }
}
}
