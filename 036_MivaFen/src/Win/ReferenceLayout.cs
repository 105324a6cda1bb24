/*
 * Holds a class table of format 1: a start value followed by an array of classes for consecutive
 * values beginning at that start. Its format field has already been consumed by
 * QueueEditor.SearchAspect, so PrintAspect begins reading at the start value.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win;

internal class ReferenceLayout : QueueEditor
{
    private ushort dataInstance;

    private ushort[] wrapperSet;

    internal ReferenceLayout()
    {
        optionsToken = 1;
    }

    internal static ReferenceLayout PrintAspect(Stream nextWrapper)
    {
        ReferenceLayout referenceLayout = new ReferenceLayout();
        referenceLayout.dataInstance = AllocateOutline(nextWrapper, ref referenceLayout.isValid);
        var glyphCount = AllocateOutline(nextWrapper, ref referenceLayout.isValid);
        // The array is only allocated when the header reads succeeded; otherwise wrapperSet stays
        // null.
        if (referenceLayout.isValid)
        {
            referenceLayout.wrapperSet = new ushort[glyphCount];
            DeployDisk(nextWrapper, referenceLayout.wrapperSet, ref referenceLayout.isValid);
        }
        return referenceLayout;
    }

    /// <summary>
    /// For example, a start of 40 with classes [2, 0, 1] maps 41 to class 0, while 39 and 43 both
    /// fall outside the array and give -1.
    /// </summary>
    internal override int UncheckStream(int nextWrapper)
    {
        var index = nextWrapper - dataInstance;
        if (index >= 0 && index < wrapperSet.Length)
        {
            return wrapperSet[index];
        }
        return -1;
    }
}
