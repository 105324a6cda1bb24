/*
 * Parses a ligature substitution subtable and applies it. CopyTreeNode reads a coverage table and,
 * for each covered glyph, a set of DiskSite ligature records. Each record holds a result glyph
 * plus the component glyphs that must follow the first one. CleanContext scans the run, and when a
 * covered glyph is followed by all components of a ligature in its set, the whole span is replaced
 * by the single ligature glyph. Sets are indexed by coverage index, so the order of mSubstTables
 * must follow the coverage table.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
#pragma warning disable

    internal class DeploymentProvider : StoreSite
    {
        private ControlConverter mCoverage;
        /// <summary>
        /// One ligature set per coverage index; each set is tried in stored order.
        /// </summary>
        private DiskSite[][] mSubstTables;

        public DeploymentProvider()
        {
        }

        internal ControlConverter Coverage
        {
            get
            {
                return this.mCoverage;
            }
            set
            {
                this.mCoverage = value;
            }
        }

        internal DiskSite[][] SubstTables
        {
            get
            {
                return this.mSubstTables;
            }
            set
            {
                this.mSubstTables = value;
            }
        }

        internal static DeploymentProvider CopyTreeNode(Stream stream)
        {
            // Coverage and set offsets are relative to this position; ligature offsets are
            // relative to their set.
            long startPosition = stream.Position;

            DeploymentProvider lookupTable = new DeploymentProvider();
            // The first value is read only to advance the stream; it is not stored.
            ushort lookupFlag = ProcessEditor(stream, ref lookupTable.isValid);
            int coverageOffset = ProcessEditor(stream, ref lookupTable.isValid);
            ushort substCount = ProcessEditor(stream, ref lookupTable.isValid);
            ushort[] substTableOffsets = new ushort[substCount];
            OpenDeployment(stream, substTableOffsets, ref lookupTable.isValid);

            // read coverage.
            if (coverageOffset > 0)
            {
                long position = stream.Seek(startPosition + coverageOffset, SeekOrigin.Begin);
                lookupTable.mCoverage = ControlConverter.CopyTreeNode(stream);
            }

            // read substitution tables.
            lookupTable.mSubstTables = new DiskSite[substCount][];

            for (int i = 0; i < substCount; i++)
            {
                // Set offsets are used without a zero check, so each must point to a real set.
                long position = stream.Seek(startPosition + substTableOffsets[i], SeekOrigin.Begin);

                ushort substCountOfCurrentTable = ProcessEditor(stream, ref lookupTable.isValid);
                ushort[] offsetOfEachSubst = new ushort[substCountOfCurrentTable];

                OpenDeployment(stream, offsetOfEachSubst, ref lookupTable.isValid);

                lookupTable.mSubstTables[i] = new DiskSite[substCountOfCurrentTable];

                for (int j = 0; j < substCountOfCurrentTable; j++)
                {
                    // Example: a set at offset 20 with a ligature at offset 4 is read at
                    // startPosition + 24.
                    position = stream.Seek(startPosition + substTableOffsets[i] + offsetOfEachSubst[j], SeekOrigin.Begin);
                    lookupTable.mSubstTables[i][j] = DiskSite.CopyTreeNode(stream);
                }
            }

            return lookupTable;
        }

        internal override bool TestSolution(int conditionID)
        {
            return this.mCoverage.TestSolution(conditionID);
        }

        internal override ushort[] CleanContext(params ushort[] glyphs)
        {
            List<ushort> outputGlyphs = new List<ushort>();

            // Without a coverage table, the input array is returned unchanged.
            if (this.mCoverage != null)
            {
                for (int i = 0; i < glyphs.Length; i++)
                {
                    int coverageIndex = this.mCoverage.ResolvePath(glyphs[i]);

                    // A coverage index with no matching set passes the glyph through like an
                    // uncovered one.
                    if (coverageIndex >= 0 && coverageIndex < this.mSubstTables.Length)
                    {
                        DiskSite[] ligatures = this.mSubstTables[coverageIndex];
                        bool found = false;

                        for (int j = 0; j < ligatures.Length; j++)
                        {
                            int k = 0;
                            int l = i + 1;
                            // Components are compared by glyph id, not by coverage or class,
                            // against the glyphs after i.
                            while (l < glyphs.Length && k < ligatures[j].LoadResource.Length)
                            {
                                if (glyphs[l] != ligatures[j].LoadResource[k])
                                {
                                    break;
                                }
                                l++;
                                k++;
                            }

                            // A full match emits one glyph for the whole span. For f, f, i with a
                            // ligature whose components are f and i found at i = 0, k is 2, one
                            // ligature glyph is added and i becomes 2, so scanning resumes after
                            // the i. A ligature with no components matches at once and replaces
                            // only glyph i.
                            if (k == ligatures[j].LoadResource.Length)
                            {
                                found = true;
                                outputGlyphs.Add((ushort)ligatures[j].HideCommand);
                                i += k;
                                // The first ligature in the set that matches wins, so a shorter
                                // ligature stored before a longer one with the same start hides
                                // it.
                                break;
                            }
                        }

                        if (!found)
                        {
                            outputGlyphs.Add(glyphs[i]);
                        }
                    }
                    else
                    {
                        outputGlyphs.Add(glyphs[i]);
                    }
                }

                // A new array replaces glyphs, and it can be shorter than the input.
                glyphs = outputGlyphs.ToArray();
            }

            return glyphs;
        }

        public override string ToString()
        {
            return SelectionResolver.NavigateProcess(131107);
        }
    }

    internal class DiskSite: OtfTable
    {
        private int mLigatureGlyph;
        private int[] mComponents;

        public DiskSite()
        {
        }

        internal int HideCommand
        {
            get
            {
                return this.mLigatureGlyph;
            }
            set
            {
                this.mLigatureGlyph = value;
            }
        }

        internal int[] LoadResource
        {
            get
            {
                return this.mComponents;
            }
            set
            {
                this.mComponents = value;
            }
        }

        internal static DiskSite CopyTreeNode(Stream stream)
        {
            DiskSite lookupResult = new DiskSite();

            // The ligature glyph is read before the component count.
            lookupResult.mLigatureGlyph = ProcessEditor(stream, ref lookupResult.isValid);
            ushort componentCount = ProcessEditor(stream, ref lookupResult.isValid);

            // The stored count includes the first glyph, which is matched by coverage, so count -
            // 1 components are read; zero gives an empty array.
            lookupResult.mComponents = new int[componentCount > 0 ? componentCount - 1 : 0];
            OpenDeployment(stream, lookupResult.mComponents, ref lookupResult.isValid);

            return lookupResult;
        }
    }
}
