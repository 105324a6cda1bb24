/*
 * Base type whose two virtual hooks do nothing by default; the one that returns a value always
 * returns 0.
 */
namespace SeldaZo
{
  internal class DockingPaneToken
  {
    public DockingPaneToken()
    {
    }

    internal virtual int FormatTreeNode(ref double fontToken, ref double nextNode)
    {
      return 0;
    }

    internal virtual void DeleteAssembly(int fontToken)
    {
    }
  }
}
