using System.IO;

namespace MivaFen.Inspector
{
  /// <summary>
  /// One ligature: the output glyph and the components that follow the first glyph.
  /// </summary>
  internal class Ligature : ViewCollection
  {
    private int rootWrapper;
    private int[] containerList;

    public Ligature()
    {
    }

    internal int FindTeltanex
    {
      get => this.rootWrapper;
      set => this.rootWrapper = value;
    }

    internal int[] JoinForm
    {
      get => this.containerList;
      set => this.containerList = value;
    }

    internal static Ligature QuotePackage(Stream lineAvailable)
    {
      Ligature conditionTree = new Ligature();
      conditionTree.rootWrapper = (int) ViewCollection.UpdateAddin(lineAvailable, ref conditionTree.uriToken);
      ushort num = ViewCollection.UpdateAddin(lineAvailable, ref conditionTree.uriToken);
      // The stored count includes the first glyph, which is not stored again; Math.Max keeps a
      // zero count from making a negative array length.
      conditionTree.containerList = new int[System.Math.Max((int) num - PaneManagerContextEditor.SaveLine(1631123), 0)];
      ViewCollection.ReplaceVector(lineAvailable, conditionTree.containerList, ref conditionTree.uriToken);
      return conditionTree;
    }
  }
}
