/*
 * Parses a counted list of tag and offset pairs. For each pair it seeks to the offset, measured
 * from the list start, and builds a MenuItemContext holding the tag, cast to ConnectionToken, and
 * a ConnectionStack parsed at that spot. All pairs are read before any seeking, so the header is
 * consumed in a single forward pass.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win;

internal class GroupSerializer : OtfTable
{
    private MenuItemContext[] reasonID;

    internal MenuItemContext[] HideContext
    {
        get
        {
            return reasonID;
        }
        set
        {
            reasonID = value;
        }
    }

    internal GroupSerializer()
    {
    }

    internal static GroupSerializer SearchAspect(Stream nextWrapper, int lockList, PdfTrueTypeFontFeatures optionsHandle)
    {
        long position = nextWrapper.Position;
        GroupSerializer groupSerializer = new GroupSerializer();
        if (lockList > 0)
        {
            groupSerializer.IsValid = position + lockList <= nextWrapper.Length;
        }
        var featureCount = (int)AllocateOutline(nextWrapper, ref groupSerializer.isValid);
        int[] featureTags = new int[(int)featureCount];
        int[] featureOffsets = new int[(int)featureCount];
        // Each record is a tag read by RebuildSelection followed by a 16-bit offset; a count of 2
        // reads two such pairs before any nested data is touched.
        for (var i = 0; i < featureCount; i++)
        {
            featureTags[i] = (int)RebuildSelection(nextWrapper, ref groupSerializer.isValid);
            featureOffsets[i] = AllocateOutline(nextWrapper, ref groupSerializer.isValid);
        }
        groupSerializer.reasonID = new MenuItemContext[featureCount];
        for (var j = 0; j < (int)featureCount; j++)
        {
            // Offsets are measured from position, the start of this list. For example, a list at
            // 500 with an offset of 14 means the nested data starts at 514.
            _ = nextWrapper.Seek(position + featureOffsets[j], SeekOrigin.Begin);
            groupSerializer.reasonID[j] = new MenuItemContext
            {
                RebuildAddin = (ConnectionToken)featureTags[j],
                SortPackage = ConnectionStack.SearchAspect(nextWrapper, 0)
            };
        }
        return groupSerializer;
    }
}
