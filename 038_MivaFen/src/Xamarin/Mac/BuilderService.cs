/*
 * Walks the layout's entries in order. For each entry whose flags match a mask, it asks a
 * LineLayout from a fresh PageCollection for a partner entry, looks up a short value for that pair
 * in the group, and applies it to the glyph records. The direction taken from queryHeader decides
 * which glyph fields change. setDirectly decides between overwriting one field on the partner and
 * splitting the value across both glyphs.
 */
namespace MivaFen.Xamarin.Mac
{
  using MivaFen.Graphics.Fonts.Otf;

  internal class BuilderService
  {
    private GroupDictionary group;

    private bool setDirectly;

    internal BuilderService(GroupDictionary group, bool setDirectly)
    {
      this.group = group;
      this.setDirectly = setDirectly;
    }

    internal void ExtractWindow(OtfFont font, OutlineStack layout, int mask, bool convertUnits)
    {
      layout.AttachOptions(0, -1);

      PageCollection document = new PageCollection(1, font, layout, null);
      document.OpenView(mask, true);
      document.DisposeXmlFile(8);

      LineLayout lineLayout = document.BuildConnection;

      bool isHorizontal = ToolbarLoader.DisconnectCommand(layout.RegisterCondition.queryHeader);
      int count = layout.CheckDatabase;
      ToolbarDesigner[] blocks = layout.LoadImage;
      PartitionSet[] glyphs = layout.QuoteImage;

      int i = 0;
      while (i < count)
      {
        // Entries whose AllocateResource shares no bit with mask are skipped and never start a
        // pair.
        if ((blocks[i].AllocateResource & mask) == 0)
        {
          i++;
          continue;
        }

        lineLayout.DisconnectPlugin(i);
        var resultIndexes = new int[1];
        // If no partner is found, the entry is passed over and the loop advances by one.
        if (!lineLayout.AllocateResource(resultIndexes))
        {
          i++;
          continue;
        }

        int currentIndex = i;
        int resultIndex = lineLayout.ConnectActivity;

        short multiplier = group.ReducePath(blocks[currentIndex].TestStub, blocks[resultIndex].TestStub);
        // A zero value changes nothing, but the loop still jumps to the partner below.
        if (multiplier != 0)
        {
          if (isHorizontal)
          {
            if (convertUnits)
            {
              multiplier = (short)font.DeployActivity(multiplier);
            }

            if (this.setDirectly)
            {
              glyphs[resultIndex].DisconnectPlugin = multiplier;
              layout.namesToken |= 8;
            }
            else
            {
              // The value is split in two so the parts always sum to multiplier: the first glyph
              // gets multiplier >> 1 and the partner the remainder, so 7 gives 3 and 4, and -7
              // gives -4 and -3.
              var multiplierFourth = multiplier >> 1;
              var multiplierThreeFourth = multiplier - multiplierFourth;

              glyphs[currentIndex].ProcessLine += (short)multiplierFourth;
              glyphs[resultIndex].ProcessLine += (short)multiplierThreeFourth;

              glyphs[resultIndex].DisconnectCommand += (short)multiplierThreeFourth;
            }
          }
          else
          {
            if (convertUnits)
            {
              multiplier = (short)font.DetachConnection(multiplier);
            }

            if (this.setDirectly)
            {
              glyphs[resultIndex].DisconnectCommand = multiplier;
              layout.namesToken |= 8;
            }
            else
            {
              var multiplierFourth = multiplier >> 1;
              var multiplierThreeFourth = multiplier - multiplierFourth;

              glyphs[currentIndex].BuildActivity += (short)multiplierFourth;

              glyphs[resultIndex].BuildActivity += (short)multiplierThreeFourth;
              glyphs[resultIndex].DisconnectPlugin += (short)multiplierThreeFourth;
            }
          }

          layout.BuildSolution(currentIndex, resultIndex + 1);
        }

        // Resuming at the partner lets it start the next pair.
        i = lineLayout.ConnectActivity;
      }
    }
  }
}
