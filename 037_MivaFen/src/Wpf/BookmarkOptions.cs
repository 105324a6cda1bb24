/*
 * Attaches the current glyph to another glyph found by a ClientDictionary iterator. The current
 * glyph's ShowOptions must be in ConnectNetwork coverage. The iterator then searches with a masked
 * copy of the lookup flags, and the glyph it finds must pass ListPackage and a ligature/component
 * test and be in DisableImage coverage. The anchor for that coverage row and the mark's class goes
 * to StoreStack.ReplacePlugin; each failure after the iterator starts records a span ending just
 * past the current glyph through EnableForm and returns false.
 */
namespace MivaFen.Wpf
{
  internal class BookmarkOptions : IconConverter
  {
    private MenuType previousName;

    internal BookmarkOptions(MenuType previousName) : base(ActivatorDictionary.CopyFunction(81899))
    {
      this.previousName = previousName;
    }

    public override bool ViewIcon(SolutionEventArgs previousName)
    {
      TextFileLayout layout = previousName.AllocateBitmap;
      int markIndex = this.previousName.ConnectNetwork.ProcessWindow(layout.ExtractConnection().ShowOptions);
      if (markIndex == -1)
      {
        return false;
      }
      ClientDictionary iterator = previousName.EditStore;
      iterator.ReplacePlugin(layout.UncheckTeltanex);
      // -15 equals ~14, so the bits worth 2, 4 and 8 in PublishAssembly are cleared before the
      // flags reach the iterator.
      iterator.LoadEditor(previousName.PublishAssembly & -15);
      // The single-slot array receives the position where ChangePage stopped, which becomes the
      // EnableForm start when it fails.
      int[] skipped = new int[1];
      if (!iterator.ChangePage(skipped))
      {
        layout.EnableForm(skipped[0], layout.UncheckTeltanex + 1);
        return false;
      }
      if (!layout.BuildProject[iterator.PublishConnection].ListPackage())
      {
        layout.EnableForm(iterator.PublishConnection, layout.UncheckTeltanex + 1);
        return false;
      }
      int baseIndex = iterator.PublishConnection;
      int markLigature = layout.ExtractConnection().EditPage();
      int baseLigature = layout.BuildProject[baseIndex].EditPage();
      int markComponent = layout.ExtractConnection().IncreaseStore();
      int baseComponent = layout.BuildProject[baseIndex].IncreaseStore();
      bool canAttach = false;
      // Example: ligature ids 0 and 0 attach; ids 4 and 4 attach only when the component numbers
      // match; ids 4 and 0 attach only if the mark's component is 0.
      if (markLigature == baseLigature)
      {
        if (markLigature == 0)
        {
          canAttach = true;
        }
        else if (markComponent == baseComponent)
        {
          canAttach = true;
        }
      }
      else if ((markLigature > 0 && markComponent == 0) || (baseLigature > 0 && baseComponent == 0))
      {
        canAttach = true;
      }
      if (!canAttach)
      {
        layout.EnableForm(iterator.PublishConnection, layout.UncheckTeltanex + 1);
        return false;
      }
      int baseCoverageIndex = this.previousName.DisableImage.ProcessWindow(layout.BuildProject[baseIndex].ShowOptions);
      if (baseCoverageIndex == -1)
      {
        layout.EnableForm(iterator.PublishConnection, layout.UncheckTeltanex + 1);
        return false;
      }
      // The mark record supplies the mark class, and JoinMethod picks the anchor at the base
      // coverage row for that class.
      TeltanexEventArgs markRecord = this.previousName.FindCondition[markIndex];
      int markClass = markRecord.SearchComponent;
      DialogResolver anchor = this.previousName.JoinMethod(baseCoverageIndex, markClass);
      // CleanDialog[0].Length is passed as the class count together with the base glyph's index.
      return StoreStack.ReplacePlugin(previousName, markRecord, anchor, this.previousName.CleanDialog[0].Length, baseIndex);
    }
  }
}
