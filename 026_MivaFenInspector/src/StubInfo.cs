/*
 * Keeps one shared Int16 table, sized and passed to SplitBookmark by the static constructor before
 * any code can read firstContainer.
 */
using System;

namespace MivaFen.Inspector
{
  #region StubInfo

  internal class StubInfo
  {
    #region Public Constants

    internal static Int16[] firstContainer;

    #endregion

    static StubInfo()
    {
      Int16[] table = new Int16[PaneScopeAspectDesigner.HideSolution(1426879)];
      PaneScopeAspectDesigner.SplitBookmark(table, 1426883);
      firstContainer = table;
    }
  }

  #endregion
}
