/*
 * Holds a point with two double coordinates that can measure its straight-line distance to another
 * point; the subclass adds an integer and a reference to another DialogOptions.
 */
using System;

using MivaFen.Content;
namespace SeldaZo
{
  internal class MenuItemEditor
  {
    internal double nextNode, currentData;
    internal double parentId;

    internal const double fontToken = 9.9999998245167E-15;

    /// <summary>
    /// The first argument is stored in nextNode and the second in currentData.
    /// </summary>
    internal MenuItemEditor(double fontToken, double nextNode)
    {
      this.nextNode = fontToken;
      this.currentData = nextNode;
      this.parentId = 0;
    }

    // Pythagorean theorem to compute the distance.
    internal bool ConnectNode(MenuItemEditor instancePane)
    {
      double dX = instancePane.nextNode - nextNode;
      double dY = instancePane.currentData - currentData;

      this.parentId = Math.Sqrt(dX * dX + dY * dY);

      // The distance stays in parentId; identical points give 0 and return false, as does any gap
      // up to fontToken.
      return this.parentId > fontToken;
    }
  }

  internal class DialogOptions : MenuItemEditor
  {
    internal int syncObjectCache;

    internal DialogOptions propStoreInstance;

    internal DialogOptions(double fontToken, double nextNode, int currentData) : base(fontToken, nextNode)
    {
      this.syncObjectCache = currentData;
    }
  }
}
