/*
 * Reads and applies two kinds of records used by contextual substitution. QueueAttribute holds one
 * coverage table per input position, plus pairs of sequence index and lookup index. Its
 * CleanContext finds runs whose glyphs fall in each coverage in turn and replaces the run with the
 * glyphs those pairs produce. PackageHelper is a rule record read in place: it lists class values
 * for the glyphs after the first, plus its own substitution pairs, and Gsub uses it as the rule
 * type of its rule sets.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
#pragma warning disable

    internal class QueueAttribute : PartitionResolver
    {
        private ControlConverter[] inputCoverage;
        /// <summary>
        /// Pairs: even slots hold a position in the matched run, odd slots hold a lookup index.
        /// </summary>
        private int[] actualPosition;

        internal QueueAttribute()
        {
        }

        internal ControlConverter[] BuildDrive
        {
            get
            {
                return this.inputCoverage;
            }
        }

        internal int[] ActualPosition
        {
            get
            {
                return this.actualPosition;
            }
        }

        internal static QueueAttribute FindOutline(Stream stream)
        {
            // Coverage offsets are relative to this position.
            long startPosition = stream.Position;

            QueueAttribute lookupType = new QueueAttribute();
            lookupType.rootNames = ProcessEditor(stream, ref lookupType.isValid);

            ushort coverageCount = ProcessEditor(stream, ref lookupType.isValid);
            ushort unitCount = ProcessEditor(stream, ref lookupType.isValid);

            ushort[] coverageOffsets = new ushort[coverageCount];

            OpenDeployment(stream, coverageOffsets, ref lookupType.isValid);

            lookupType.inputCoverage = new ControlConverter[coverageCount];
            lookupType.actualPosition = new int[unitCount * 2];

            // The pairs sit right after the offset array in the record, so they are read before
            // any seek moves the stream.
            OpenDeployment(stream, lookupType.actualPosition, ref lookupType.isValid);

            for (int i = 0; i < coverageOffsets.Length; i++)
            {
                // A zero offset leaves a null entry in inputCoverage.
                if (coverageOffsets[i] > 0)
                {
                    stream.Seek(startPosition + coverageOffsets[i], SeekOrigin.Begin);
                    lookupType.inputCoverage[i] = ControlConverter.CopyTreeNode(stream);
                }
            }

            return lookupType;
        }


        /// <summary>
        /// Only the first position's coverage is consulted, so inputCoverage needs at least one
        /// entry.
        /// </summary>
        internal override bool TestSolution(int conditionID)
        {
            return inputCoverage[0].TestSolution(conditionID);
        }

        internal override ushort[] CleanContext(params ushort[] glyphs)
        {
            List<ushort> outputGlyphs = new List<ushort>(glyphs.Length);

            for (int i = 0; i < glyphs.Length; i++)
            {
                bool handled = false;

                int j = 0;

                // Glyph i + j must be in inputCoverage[j]; j reaches the array length only if
                // every position matched before the glyphs ran out.
                for (int k = i; k < glyphs.Length && j < this.inputCoverage.Length; k++, j++)
                {
                    if (this.inputCoverage[j].ResolvePath(glyphs[k]) == -1)
                    {
                        break;
                    }
                }

                if (j == this.inputCoverage.Length)
                {
                    j = 0;
                    // The output for a match consists solely of the pair results, in pair order: a
                    // position named by no pair produces no glyph, and one named twice produces
                    // two.
                    for (; j < this.actualPosition.Length; j += 2)
                    {
                        int sequenceIndex = this.actualPosition[j];
                        int lookupIndex = this.actualPosition[j + 1];

                        // Unlike in Gsub, the index is relative to glyph i and must be below the
                        // coverage count.
                        if (sequenceIndex < 0 || sequenceIndex >= this.inputCoverage.Length)
                        {
                            continue;
                        }

                        int glyph = glyphs[i + sequenceIndex];

                        // Null for an out-of-range index or a lookup of another type; in that case
                        // the original glyph is emitted.
                        FormSerializer lookup = LoadImage.AllocateDeployment.UnregisterStub.ElementAtOrDefault(lookupIndex) as FormSerializer;

                        if (lookup != null)
                        {
                            glyph = (ushort)lookup.AddVector(glyph);
                        }

                        outputGlyphs.Add((ushort)glyph);
                    }

                    handled = true;
                    // Skips the rest of the run: with three coverages matched at i = 2, i becomes
                    // 4 and the loop resumes at 5.
                    i = i + this.inputCoverage.Length - 1;
                }

                if (!handled)
                {
                    outputGlyphs.Add(glyphs[i]);
                }
            }

            return outputGlyphs.ToArray();
        }

        public override string ToString()
        {
            return SelectionResolver.NavigateProcess(131056);
        }
    }

    internal class PackageHelper : OtfTable
    {
        private ushort inputGlyphCount;
        private int[] activeCondition;
        private int[] actualPosition;

        public PackageHelper()
        {
        }

        internal int[] ActiveCondition
        {
            get
            {
                return this.activeCondition;
            }
        }

        internal int[] ActualPosition
        {
            get
            {
                return this.actualPosition;
            }
        }

        /// <summary>
        /// Reads sequentially from the current position without seeking, so the caller must seek to
        /// the record first.
        /// </summary>
        internal static PackageHelper CopyTreeNode(Stream stream)
        {
            PackageHelper substRule = new PackageHelper();

            substRule.inputGlyphCount = ProcessEditor(stream, ref substRule.isValid);
            ushort substCount = ProcessEditor(stream, ref substRule.isValid);

            // The count includes the first glyph, which the caller matches through coverage, so
            // only count - 1 class values follow; a count of 0 gives an empty array rather than a
            // negative size.
            substRule.activeCondition = new int[substRule.inputGlyphCount > 0 ? substRule.inputGlyphCount - 1 : 0];

            OpenDeployment(stream, substRule.activeCondition, ref substRule.isValid);

            // Two values per substitution: a sequence index and a lookup index.
            substRule.actualPosition = new int[substCount * 2];

            OpenDeployment(stream, substRule.actualPosition, ref substRule.isValid);

            return substRule;
        }
    }
}
