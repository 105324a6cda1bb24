/*
 * Reads a leading value into CheckFunction, then a count, then an array of values one shorter than
 * that count, exposed as BatchBuildEditor.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
  internal sealed class PaneSerializer : OtfTable
  {
    private int wrapperMap;
    private int[] optionsInstance;

    #region Properties.

    internal int CheckFunction
    {
      get { return this.wrapperMap; }
      set { this.wrapperMap = value; }
    }

    internal int[] BatchBuildEditor
    {
      get { return this.optionsInstance; }
      set { this.optionsInstance = value; }
    }

    #endregion

    internal static PaneSerializer FindEditor(Stream currentState)
    {
      PaneSerializer keywordService = new PaneSerializer();

      keywordService.wrapperMap = OtfTable.AddDevice(currentState, ref keywordService.isValid);
      ushort glyphCount = OtfTable.AddDevice(currentState, ref keywordService.isValid);

      // A count of 3 reads 2 values. A count of 0 gives an empty array, avoiding a negative size
      // that would throw.
      keywordService.optionsInstance = new int[glyphCount > 0 ? glyphCount - 1 : 0];
      OtfTable.ToggleIcon(currentState, keywordService.optionsInstance, ref keywordService.isValid);

      return keywordService;
    }
  }
}
