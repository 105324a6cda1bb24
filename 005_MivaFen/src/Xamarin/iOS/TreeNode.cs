/*
 * Reads one record of two 16-bit values. The first is kept as BatchBuildAction; the second is an
 * offset from the list start supplied by the caller, and when it is nonzero a BuilderList is
 * parsed there.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
  internal sealed class TreeNode : OtfTable
  {
    private int namesMap;
    private BuilderList addressCache;

    #region Properties.

    internal int BatchBuildAction
    {
      get { return this.namesMap; }
    }

    internal BuilderList OpenAssembly
    {
      get { return this.addressCache; }
    }

    #endregion

    #region Methods.

    internal static TreeNode FindEditor(Stream currentState, uint initialPosition)
    {
      TreeNode editService = new TreeNode();

      editService.namesMap = OtfTable.AddDevice(currentState, ref editService.isValid);
      ushort lookupListindex = OtfTable.AddDevice(currentState, ref editService.isValid);

      if (lookupListindex != 0)
      {
        // Saving and restoring the position lets MenuScope read the next record right after this
        // one; without it, the next read would start inside the BuilderList.
        long position = currentState.Position;

        currentState.Seek(initialPosition + lookupListindex, SeekOrigin.Begin);
        editService.addressCache = BuilderList.FindEditor(currentState);

        currentState.Position = position;
      }

      return editService;
    }

    #endregion
  }
}
