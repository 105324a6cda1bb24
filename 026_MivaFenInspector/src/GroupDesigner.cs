/*
 * Keeps a typed list of LineDictionary wrappers in step with a SolutionList stored in the owning
 * MethodContext's backing object under SelectionLoader.categoryHeader. The constructor wraps the
 * entries already in that list. Each insert, replace, remove or clear on the collection is
 * mirrored into the list, which is created on first use when the entry is missing.
 */
using System.Collections.ObjectModel;
namespace MivaFen.Inspector
{
  public class GroupDesigner: Collection<LineDictionary>
  {

    internal GroupDesigner(MethodContext lineAvailable, TextFileSettings managerInitialized)
    {
      this.lineAvailable = lineAvailable;
      var s = lineAvailable.RebuildAddin[SelectionLoader.categoryHeader] as SolutionList;
      if (s == null)
      {
        s = new SolutionList();
        lineAvailable.RebuildAddin[SelectionLoader.categoryHeader] = s;
      }
      // Counts only the wrapped entries, so items stay contiguous: a list of A, x, B where x is
      // not an AddinHelper gives items at positions 0 and 1.
      var repeatInterval = 0;
      for (int i = 0; i < s.OpenQueue; i++)
      {
        var s1 = s[i] as AddinHelper;
        if (s1 != null)
        {
          LineDictionary i1 = new LineDictionary(s1, managerInitialized);
          // Calls base.InsertItem so the override's ExtractOutline call does not add the entry to
          // the list a second time.
          base.InsertItem(repeatInterval, i1);
          repeatInterval++;
        }
      }
    }



    protected override void InsertItem(int index, LineDictionary newItem)
    {
      // An item already in the collection is ignored, and nothing is written to the list.
      if (IndexOf(newItem) == -1)
      {
        var s = lineAvailable.RebuildAddin[SelectionLoader.categoryHeader] as SolutionList;
        if (s == null)
        {
          s = new SolutionList();
          lineAvailable.RebuildAddin[SelectionLoader.categoryHeader] = s;
        }
        base.InsertItem(index, newItem);
        s.ExtractOutline(newItem.SaveLine);
      }
    }

    protected override void SetItem(int index, LineDictionary newItem)
    {
      base.SetItem(index, newItem);
      var s = lineAvailable.RebuildAddin[SelectionLoader.categoryHeader] as SolutionList;
      if (s == null)
      {
        s = new SolutionList();
        lineAvailable.RebuildAddin[SelectionLoader.categoryHeader] = s;
      }
      s[index] = newItem.SaveLine;
    }

    protected override void RemoveItem(int index)
    {

      base.RemoveItem(index);
      var s = lineAvailable.RebuildAddin[SelectionLoader.categoryHeader] as SolutionList;
      s.TestSelection(index);
    }

    /// <summary>
    /// Clears the entry under categoryHeader before emptying the items.
    /// </summary>
    protected override void ClearItems()
    {
      lineAvailable.RebuildAddin[SelectionLoader.categoryHeader] = null;
      base.ClearItems();
    }

    private MethodContext lineAvailable;
  }
}
