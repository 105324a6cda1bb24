/*
 * Mirrors a collection of StreamAttribute items into a SolutionList under
 * SelectionLoader.generatorCount. The list keeps two slots per item: a BuilderResolver of the
 * item's SaveLine at 2*i and the item's stored object at 2*i+1. Item 1, for example, occupies
 * slots 2 and 3.
 */
using System.Collections.ObjectModel;
namespace MivaFen.Inspector
{
  public class TextFileSettings : Collection<StreamAttribute>
  {
    internal TextFileSettings()
    {
      lineAvailable = new AspectStack();
     

      lineAvailable[SelectionLoader.generatorCount] = new SolutionList();
    }

    internal TextFileSettings(AddinHelper lineAvailable)
    {
      this.lineAvailable = lineAvailable;
      var s = lineAvailable[SelectionLoader.generatorCount] as SolutionList;
      if (s == null)
      {
        s = new SolutionList();
        lineAvailable[SelectionLoader.generatorCount] = s;
      }
      var insertIndex = 0;
      // Reads whole pairs only: with 5 slots, the loop runs for i = 0 and 1 and slot 4 is ignored.
      // A pair with a wrongly typed slot is skipped, and insertIndex does not advance.
      for (int i = 0; i < s.OpenQueue / 2; i++)
      {
        var s1 = s[2 * i] as BuilderResolver;
        if (s1 != null)
        {
          var s2 = s[2 * i + 1] as AddinHelper;
          if (s2 != null)
          {

            var newItem = new StreamAttribute(s1.AddMethod, s2);

            var t = insertIndex;
            insertIndex++;
            // Calls base.InsertItem so that the loaded pair is not written back into the list.
            base.InsertItem(t, newItem);

          }
        }

      }
    }

    internal AddinHelper NavigateXmlFile
    {
      get
      {
        return lineAvailable;
      }
    }
    protected override void InsertItem(int index, StreamAttribute newItem)
    {
      var s = lineAvailable[SelectionLoader.generatorCount] as SolutionList;
      // The item is added only when AttachBitmap returns -1 for its stored object; otherwise the
      // call does nothing.
      if (s.AttachBitmap(newItem.NavigateXmlFile.SaveLine) == -1)
      {
        s.AddAspect(2 * index, new BuilderResolver(newItem.SaveLine));
        s.AddAspect(2 * index + 1, newItem.NavigateXmlFile.SaveLine );
        base.InsertItem(index, newItem);
      }
    }

    protected override void SetItem(int index, StreamAttribute newItem)
    {
      var s = lineAvailable[SelectionLoader.generatorCount] as SolutionList;

      if (s.AttachBitmap(newItem.NavigateXmlFile.SaveLine) == -1)
      {
        s[2 * index] = new BuilderResolver(newItem.SaveLine);
        s[2 * index + 1] = newItem.NavigateXmlFile.SaveLine;
         base.SetItem(index, newItem);
      }
    }

    protected override void RemoveItem(int index)
    {
      base.RemoveItem(index);
      var s = lineAvailable[SelectionLoader.generatorCount] as SolutionList;
      // The odd slot is handled before the even one, so the even slot's position is still valid if
      // the first call shifts later slots.
      s.TestSelection(2 * index + 1);
      s.TestSelection(2 * index);
    }

    protected override void ClearItems()
    {
      var s = lineAvailable[SelectionLoader.generatorCount] as SolutionList;
      s.DeployNode();
      
      base.ClearItems();
    }


    private AddinHelper lineAvailable;
  }
}
