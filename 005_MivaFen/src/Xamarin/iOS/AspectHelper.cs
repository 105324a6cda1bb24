/*
 * Parses one table of the TextFileAttribute family. The table starts at the stream's current
 * position, and every offset in it is measured from that start. The header fills the inherited
 * fields. A count-prefixed offset array then locates the sets whose entries make up the jagged
 * ToggleStore array, and an optional offset locates the DeviceCollection kept in outputID.
 * TextFileAttribute.FindEditor calls this for format value 1 after stepping back, so the first
 * value read here is that format value again.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
  internal sealed class AspectHelper : TextFileAttribute
  {
    private TemplateList[][] activeCancel;

    #region Properties.

    internal TemplateList[][] ToggleStore
    {
      get { return this.activeCancel; }
    }

    #endregion

    internal static new AspectHelper RebuildToolbar(Stream currentState)
    {
      long initialPosition = currentState.Position;

      AspectHelper keywordService = new AspectHelper();

      keywordService.firstPropStore = OtfTable.AddDevice(currentState, ref keywordService.isValid);
      ushort propertyOffset = OtfTable.AddDevice(currentState, ref keywordService.isValid);
      keywordService.firstOptions = OtfTable.FormatPartition(currentState, ref keywordService.isValid);
      keywordService.nameInitialized = OtfTable.FormatPartition(currentState, ref keywordService.isValid);
      ushort chainSubRuleSetCount = OtfTable.AddDevice(currentState, ref keywordService.isValid);
      ushort[] chainSubRuleSetOffsets = new ushort[chainSubRuleSetCount];
      OtfTable.ToggleIcon(currentState, chainSubRuleSetOffsets, ref keywordService.isValid);

      keywordService.activeCancel = new TemplateList[chainSubRuleSetCount][];

      ushort ruleCount;
      for (int gg = 0; gg < chainSubRuleSetCount; gg++)
      {
        // Each set offset is added to the table start, so a set at offset 12 in a table at 200 is
        // read at 212.
        long position = currentState.Seek(initialPosition + chainSubRuleSetOffsets[gg], SeekOrigin.Begin);
        ruleCount = OtfTable.AddDevice(currentState, ref keywordService.isValid);
        keywordService.activeCancel[gg] = new TemplateList[ruleCount];

        // Entries follow their count directly and are parsed back to back, and each one receives
        // the two Int16 header fields.
        for (int g = 0; g < ruleCount; g++)
          keywordService.activeCancel[gg][g] = TemplateList.FindEditor(currentState, true, keywordService.firstOptions, keywordService.nameInitialized);
      }

      // A zero offset means there is no DeviceCollection, and outputID stays null.
      if (propertyOffset > 0)
      {
        long testProcessor = currentState.Seek(initialPosition + propertyOffset, SeekOrigin.Begin);
        keywordService.outputID = DeviceCollection.FindEditor(currentState);
      }

      return keywordService;
    }

    public override string ToString()
    {
      return "gsub TT_MapContext Chaining 2";
    }
  }
}
