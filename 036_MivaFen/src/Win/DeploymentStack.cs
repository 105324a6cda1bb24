/*
 * Replaces the current item with one of its listed alternates. The item's id picks a row of
 * subtable.DisconnectOutline through CheckAssistant. The bits of the item's IncreaseSelection
 * value chosen by context.AttachStream give a 1-based alternate number. The number 255 means a
 * random pick when context.DisconnectPartition is set.
 */
namespace MivaFen.Win;
internal class DeploymentStack : ProcessAttribute
{
    private PackageEditor subtable;

    internal DeploymentStack(PackageEditor subtable)
    {
        this.subtable = subtable;
    }

    public override bool SelectSolution(ResourceResolver context)
    {
        bool applied = false;
        OutlineDesigner glyph = context.DisposeSymbol.QuoteDeployment();
        int glyphId = glyph.AllocatePartition;
        int coverageIndex = subtable.CheckAssistant.LoadServer(glyph.AllocatePartition);
        if (coverageIndex >= 0)
        {
            if (coverageIndex < subtable.DisconnectOutline.Length)
            {
                ushort[] alternates = subtable.DisconnectOutline[coverageIndex];
                int count = alternates.Length;
                if (count > 0)
                {
                    int glyphMask = context.DisposeSymbol.QuoteDeployment().IncreaseSelection;
                    int lookupMask = context.AttachStream;
                    int shift = CountTrailingZeros(lookupMask);
                    // The mask is applied, then shifted down by its count of trailing zeros.
                    // Example: mask 0x0F00 has 8 trailing zeros, so an item value of 0x0300 yields
                    // alternate 3.
                    int alternateIndex = (lookupMask & glyphMask) >> shift;
                    if (alternateIndex == 255)
                    {
                        if (context.DisconnectPartition)
                        {
                            context.DisposeSymbol.UpdatePane(0, context.DisposeSymbol.SortControl);
                            // Random picks fall in 1..count and are made only after UpdatePane has
                            // been run on the buffer.
                            alternateIndex = new System.Random().Next() % count + 1;
                        }
                    }
                    // Zero, or a number past the row length, leaves the item unchanged and returns
                    // false.
                    if (alternateIndex > 0 && alternateIndex <= count)
                    {
                        context.SelectToolbar(alternates[alternateIndex - 1]);
                        applied = true;
                    }
                }
            }
        }
        return applied;
    }

    /// <summary>
    /// Counts trailing zero bits by isolating the lowest set bit with value &amp; -value and
    /// testing it against alternating masks; 0 gives 32. Example: for 0x100 the count goes 31, 15,
    /// 11, 9, 8.
    /// </summary>
    private int CountTrailingZeros(int value)
    {
        int count = 32;
        value &= -value;
        if (value != 0)
        {
            count--;
        }
        if ((value & 0x0000ffff) != 0)
        {
            count -= 16;
        }
        if ((value & 0x00ff00ff) != 0)
        {
            count -= 8;
        }
        if ((value & 0x0f0f0f0f) != 0)
        {
            count -= 4;
        }
        if ((value & 0x33333333) != 0)
        {
            count -= 2;
        }
        if ((value & 0x55555555) != 0)
        {
            count--;
        }
        return count;
    }
}
