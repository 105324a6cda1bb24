/*
 * Reads a ligature substitution table and applies it to a glyph sequence. DetachImage parses the
 * coverage and, for each covered first glyph, a set of candidate TextFileLayout entries reached
 * through two levels of offsets. OpenConfig walks the input and looks up each glyph's coverage
 * index. It replaces the glyph and the components that follow it with the OpenPage glyph of the
 * first candidate whose components match.
 */
using System.IO;
using System.Collections.Generic;
namespace MivaFen.Uwp
{
using MivaFen.Graphics.Fonts.Otf;
internal class RegistryConverter : PartitionInfo
{
private ConnectionCollection namePosition;
private TextFileLayout[][] variableLength;
public RegistryConverter()
: base()
{
}
internal ConnectionCollection SortStream
{
get
{
return this.namePosition;
}
set
{
this.namePosition = value;
}
}
internal TextFileLayout[][] AddFunction
{
get
{
return this.variableLength;
}
set
{
this.variableLength = value;
}
}

internal static RegistryConverter DetachImage(Stream parentLine)
{
    long start = parentLine.Position;
    RegistryConverter result = new RegistryConverter();
    ushort format = QuoteDrive(parentLine, ref result.isValid);
    // The format word is read only to advance the stream and is never checked.
    int coverageOffset = QuoteDrive(parentLine, ref result.isValid);
    ushort setCount = QuoteDrive(parentLine, ref result.isValid);
    ushort[] setOffsets = new ushort[setCount];
    QuoteTeltanex(parentLine, setOffsets, ref result.isValid);
    if (coverageOffset > 0)
    {

        long coveragePosition = parentLine.Seek(start + coverageOffset, SeekOrigin.Begin);
        result.namePosition = ConnectionCollection.DetachImage(parentLine);
    }

    result.variableLength = new TextFileLayout[setCount][];

    {

        ushort itemCount;
        for (int setIndex = 0; setIndex < setCount; setIndex++)
        {

            // Set offsets count from the table start, and each item offset counts from its own
            // set: a set at 40 with an item at 6 is read from start + 46.
            long setPosition = parentLine.Seek(start + setOffsets[setIndex], SeekOrigin.Begin);
            itemCount = QuoteDrive(parentLine, ref result.isValid);
            ushort[] itemOffsets = new ushort[itemCount];
            QuoteTeltanex(parentLine, itemOffsets, ref result.isValid);
            result.variableLength[setIndex] = new TextFileLayout[itemCount];

            for (int itemIndex = 0; itemIndex < itemCount; itemIndex++)
            {

                long itemPosition = parentLine.Seek(start + setOffsets[setIndex] + itemOffsets[itemIndex], SeekOrigin.Begin);
                result.variableLength[setIndex][itemIndex] = TextFileLayout.DetachImage(parentLine);
            }
        }
    }

    return result;
}
internal override bool ExtractView(int parentLine)
{
    // Returns false when no coverage was parsed, that is, when the coverage offset was zero.
    return this.namePosition != null && this.namePosition.ExtractView(parentLine);
}
internal override ushort[] OpenConfig(params ushort[] parentLine)
{

    List<ushort> result = new List<ushort>();
    // Without coverage the input array is returned as it is.
    if (this.namePosition != null)
    {

        bool matched;
        for (int index = 0; index < parentLine.Length; index++)
        {

            int coverageIndex = this.namePosition.CopyFile(parentLine[index]);

            // Glyphs with a negative coverage index, or an index beyond the parsed sets, are
            // copied through unchanged.
            if (coverageIndex >= 0 && coverageIndex < this.variableLength.Length)
            {

                TextFileLayout[] candidates = this.variableLength[coverageIndex];
                matched = false;

                // Candidates are tried in stored order and the first full match wins, so an
                // earlier shorter candidate hides a later, longer one.
                for (int candidateIndex = 0; candidateIndex < candidates.Length; candidateIndex++)
                {

                    int matchLength = 0;
                    // Compares the glyphs after index with the candidate's components; reaching
                    // the end of the input stops the loop short, and the candidate then fails. A
                    // candidate with no components matches at once and replaces just the single
                    // glyph.
                    for (int position = index + 1; position < parentLine.Length && matchLength < candidates[candidateIndex].HideFile.Length; position++, matchLength++)
                    {

                        if (parentLine[position] != candidates[candidateIndex].HideFile[matchLength])
                        {

                            break;
                        }
                    }

                    if (matchLength == candidates[candidateIndex].HideFile.Length)
                    {

                        matched = true;
                        result.Add((ushort)candidates[candidateIndex].OpenPage);
                        // Skips the consumed components: for input [10, 20, 30] and a candidate
                        // for 10 with components [20, 30] and OpenPage 99, index moves from 0 to 2
                        // and the output is [99].
                        index += matchLength;
                        break;
                    }
                }

                if (!matched)
                {

                    result.Add(parentLine[index]);
                }
            }
            else
            {

                result.Add(parentLine[index]);
            }
        }

        // The parameter now refers to a new, possibly shorter array, and the caller's array is
        // left unmodified.
        parentLine = result.ToArray();
    }

    return parentLine;
}

public override string ToString()
{
    return "Ligature lookup";
}

}

}
