/*
 * Picks one UInt16 entry for the item returned by SortCommand.DeleteLine() and passes it to
 * NavigateToolbar. The item's OpenReference is looked up in containerCache.CloseNetwork to select
 * a row of TestMenu. A 1-based choice within that row is cut out of SearchView, with SplitXmlFile
 * as the bit mask and SortContext giving the shift.
 */
using System;
using MivaFen;
using MivaFen.Actions;

namespace MivaFen.Xamarin.Android
{
  internal class ControlSet : ToolboxList
  {
    private PaneTree containerCache;
    internal ControlSet( PaneTree versionCache)
      : base()
    {
      containerCache = versionCache;
    }
    public override bool QuoteSolution(Bookmark versionCache)
    {
      Boolean filterCache = false;
      DeviceEventArgs sortCommand = versionCache.SortCommand.DeleteLine();
      Int32 AllocateProject = sortCommand.OpenReference;
      Int32 CheckFieldKey = containerCache.CloseNetwork.CheckDeployment(sortCommand.OpenReference);
      // A negative index from CheckDeployment, or one past the end of TestMenu, leaves the result
      // false.
      if (CheckFieldKey >= 0)
      {
        if (CheckFieldKey < containerCache.TestMenu.Length)
        {
          UInt16[] AllocateMenu = containerCache.TestMenu[CheckFieldKey];
          Int32 SplitInterval = AllocateMenu.Length;
          if (SplitInterval > 0)
          {
            Int32 SearchView = versionCache.SortCommand.DeleteLine().SearchView;
            Int32 SplitXmlFile = versionCache.SplitXmlFile;
            Int32 OrderPath = SortContext(SplitXmlFile);
            // Masks the value, then shifts it down by the mask's trailing zeros. SplitXmlFile
            // 0x0F00 and SearchView 0x0300 give a shift of 8 and a choice of 3, so AllocateMenu[2]
            // is used. A zero mask gives a choice of 0, so nothing is picked.
            Int32 BuildValue = (SplitXmlFile & SearchView) >> OrderPath;
            // A choice of 255 becomes a random entry only when BatchBuildTreeNode is set;
            // otherwise it must still pass the range check below.
            if (BuildValue == 255)
            {
              if (versionCache.BatchBuildTreeNode)
              {
                versionCache.SortCommand.EnableSymbol(0, versionCache.SortCommand.SplitXmlFile);
                System.Random CheckContext = new Random();
                // Random.Next() is never negative, so the result falls in 1..SplitInterval.
                BuildValue = (CheckContext.Next() % SplitInterval) + 1;
              }
            }
            if (BuildValue > 0 && BuildValue <= SplitInterval)
            {
              versionCache.NavigateToolbar(AllocateMenu[BuildValue - 1]);
              filterCache = true;
            }
          }
        }
      }
      return filterCache;
    }
    private Int32 SortContext(Int32 versionCache)
    {
      // Counts trailing zero bits. x & -x keeps only the lowest set bit, and each mask test then
      // halves the search. For 0x100, j goes 31, 15, 15, 11, 9, 8. Zero returns 32.
      Int32 j = 32;
      versionCache &= -versionCache;
      if (versionCache != 0) { j -= 1; }
      if ((versionCache & 0x0000FFFF) != 0) { j -= 16; }
      if ((versionCache & 0x00FF00FF) != 0) { j -= 8; }
      if ((versionCache & 0x0F0F0F0F) != 0) { j -= 4; }
      if ((versionCache & 0x33333333) != 0) { j -= 2; }
      if ((versionCache & 0x55555555) != 0) { j -= 1; }
      return j;
    }
  }
}
