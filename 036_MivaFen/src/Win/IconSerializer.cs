/*
 * Parses a one-to-many replacement subtable. A coverage map, read through MemoryEventArgs, turns
 * each input value into an index, and that index picks a replacement sequence in rootQuery.
 * ExtractQueue rewrites an array by expanding each covered value into its sequence and copying
 * every other value through unchanged. All header offsets are relative to the subtable start, and
 * the coverage map is parsed before the sequences.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win;

internal class IconSerializer : BuilderConverter
{
    private ushort optionsToken;

    private ushort previousName;

    private MemoryEventArgs childData;

    private ushort[][] rootQuery;

    internal ushort RemoveDatabase
    {
        get
        {
            return optionsToken;
        }
        set
        {
            optionsToken = value;
        }
    }

    internal ushort SaveImage
    {
        get
        {
            return previousName;
        }
        set
        {
            previousName = value;
        }
    }

    internal MemoryEventArgs FindWindow
    {
        get
        {
            return childData;
        }
        set
        {
            childData = value;
        }
    }

    internal ushort[][] ExtractCondition
    {
        get
        {
            return rootQuery;
        }
        set
        {
            rootQuery = value;
        }
    }

    public IconSerializer()
    {
    }

    /// <summary>
    /// Returns true exactly when the coverage map assigns the value an index.
    /// </summary>
    internal override bool DisableActivity(int nextWrapper)
    {
        return childData.OrderNetwork(nextWrapper) != -1;
    }

    internal static IconSerializer SearchAspect(Stream nextWrapper)
    {
        long position = nextWrapper.Position;
        IconSerializer iconSerializer = new IconSerializer();
        iconSerializer.optionsToken = AllocateOutline(nextWrapper, ref iconSerializer.isValid);
        iconSerializer.previousName = AllocateOutline(nextWrapper, ref iconSerializer.isValid);
        // The sequence offsets are read as one block straight after the header; the sequences
        // themselves are read afterwards by seeking.
        var sequenceCount = AllocateOutline(nextWrapper, ref iconSerializer.isValid);
        ushort[] sequenceOffsets = new ushort[sequenceCount];
        DeployDisk(nextWrapper, sequenceOffsets, ref iconSerializer.isValid);
        // A zero coverage offset leaves childData null, which makes ExtractQueue return its input
        // unchanged.
        if (iconSerializer.previousName > 0)
        {
            _ = nextWrapper.Seek(position + iconSerializer.previousName, SeekOrigin.Begin);
            iconSerializer.childData = MemoryEventArgs.SearchAspect(nextWrapper);
        }
        iconSerializer.rootQuery = new ushort[sequenceCount][];
        for (var i = 0; i < sequenceCount; i++)
        {
            // Each sequence is a count followed by that many values, located at the subtable start
            // plus its offset; for example, a start of 200 and an offset of 10 reads at 210.
            _ = nextWrapper.Seek(position + sequenceOffsets[i], SeekOrigin.Begin);
            ushort glyphCount = AllocateOutline(nextWrapper, ref iconSerializer.isValid);
            iconSerializer.rootQuery[i] = new ushort[glyphCount];
            DeployDisk(nextWrapper, iconSerializer.rootQuery[i], ref iconSerializer.isValid);
        }
        return iconSerializer;
    }

    /// <summary>
    /// Builds a new array. A value whose coverage index has a sequence is replaced by every value
    /// of that sequence, so an empty sequence drops it, and any other value is copied. For example,
    /// input [5, 9] with 9 at coverage index 0 and rootQuery[0] = [3, 4] gives [5, 3, 4].
    /// </summary>
    internal override ushort[] ExtractQueue(params ushort[] nextWrapper)
    {
        List<ushort> output = new List<ushort>(nextWrapper.Length);
        if (childData != null)
        {
            for (var i = 0; i < nextWrapper.Length; i++)
            {
                var coverageIndex = childData.OrderNetwork(nextWrapper[i]);
                // The upper bound guards against a coverage index beyond the number of sequences
                // that were read.
                if (coverageIndex >= 0 && coverageIndex < rootQuery.Length)
                {
                    output.AddRange(rootQuery[coverageIndex]);
                    continue;
                }
                output.Add(nextWrapper[i]);
            }
            nextWrapper = output.ToArray();
        }
        return nextWrapper;
    }

    public override string ToString()
    {
        return BitmapSet.OpenNode(163949);
    }
}
