/*
 * Replaces the current glyph with one of the alternates that OptionsFactory.BuildCondition lists
 * for it. The choice comes from the glyph's ChangePage bits under the RemoveRegistry mask, shifted
 * down by the mask's trailing zeros; the value 255 together with PrintDeployment picks a random
 * alternate instead. Returns false when the glyph is not covered, has no alternates, or the chosen
 * number is outside 1 to the count.
 */
using System;

namespace MivaFen.Wpf
{
  internal class NodeManager : QueueResolver
  {
    private OptionsFactory versionList;

    internal NodeManager(OptionsFactory previousName)
    {
      this.versionList = previousName;
    }

    public override bool ViewIcon(SolutionEventArgs previousName)
    {
      bool result = false;
      ActivityStack glyph = previousName.AllocateBitmap.ExtractConnection();
      int coverageIndex = this.versionList.BatchBuildImage.ProcessWindow((int)glyph.ShowOptions);
      // The coverage index is also checked against the length of BuildCondition.
      if (coverageIndex >= 0 && coverageIndex < this.versionList.BuildCondition.Length)
      {
        ushort[] alternates = this.versionList.BuildCondition[coverageIndex];
        int alternateCount = alternates.Length;
        if (alternateCount > 0)
        {
          int featureValue = (int)previousName.AllocateBitmap.ExtractConnection().ChangePage;
          int mask = (int)previousName.RemoveRegistry;
          int shift = this.ShowOptions(mask);
          // Example: mask 3840 has 8 trailing zeros, so feature bits 768 give alternate 3, which
          // is alternates[2]; 0 means no substitution.
          int alternate = (mask & featureValue) >> shift;
          if (alternate == 255 && previousName.PrintDeployment)
          {
            // ProcessContext runs over the whole buffer first; a new Random is created on each
            // call and the result falls in 1 to alternateCount.
            previousName.AllocateBitmap.ProcessContext(0, (int)previousName.AllocateBitmap.RemoveRegistry);
            alternate = new Random().Next() % alternateCount + 1;
          }
          if (alternate > 0 && alternate <= alternateCount)
          {
            previousName.ToggleDialog((int)alternates[alternate - 1]);
            result = true;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Counts trailing zero bits: x &amp; -x keeps only the lowest set bit, and each mask test
    /// halves the positions it could be in. Example: 3840 becomes 256, and 32-1-16-4-2-1 leaves 8.
    /// A mask of 0 gives 32.
    /// </summary>
    private int ShowOptions(int previousName)
    {
      int zeros = 32;
      previousName &= -previousName;
      if (previousName != 0)
      {
        zeros--;
      }
      if ((previousName & 65535) != 0)
      {
        zeros -= 16;
      }
      if ((previousName & 16711935) != 0)
      {
        zeros -= 8;
      }
      if ((previousName & 252645135) != 0)
      {
        zeros -= 4;
      }
      if ((previousName & 858993459) != 0)
      {
        zeros -= 2;
      }
      if ((previousName & 1431655765) != 0)
      {
        zeros--;
      }
      return zeros;
    }
  }
}
