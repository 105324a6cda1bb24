/*
 * Keeps one shared byte table, sized and passed to SplitBookmark by the static constructor before
 * any code can read firstContainer.
 */
using System;

namespace MivaFen.Inspector
{
  #region MemoryService

  internal class MemoryService
  {
    #region Public Constants

    internal static Byte[] firstContainer;

    #endregion

    static MemoryService()
    {
      Byte[] table = new Byte[PaneScopeAspectDesigner.HideSolution(1445973)];
      PaneScopeAspectDesigner.SplitBookmark(table, 1445977);
      firstContainer = table;
    }
  }

  #endregion
}
