using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Look up data for lookup types that base a mark glyph upon a base glyph.
    /// </summary>
    internal class GroupLoader : StoreAttribute
    {
        /// <summary>
        /// Holds the format identifier
        /// </summary>
        protected ushort managerInitialized;

        /// <summary>
        /// Holds the mark coverage data
        /// </summary>
        private LineProvider markCoverage;

        /// <summary>
        /// Holds the base coverage data
        /// </summary>
        private LineProvider baseCoverage;

        /// <summary>
        /// Holds the number of mark classes
        /// </summary>
        private int classCount;

        /// <summary>
        /// The mark array
        /// </summary>
        private DomainSettings[] markArray;

        /// <summary>
        /// Anchor table array indexed by mark class containing info on how to align the two glyphs.
        /// </summary>
        private FunctionCollection[][] baseAnchors;

        /// <summary>
        /// Constructs a GroupLoader
        /// </summary>
        public GroupLoader()
        {
        }

        internal ushort DeployMemory
        {
            get { return managerInitialized; }
            set { managerInitialized = value; }
        }

        internal LineProvider SelectNetwork
        {
            get { return markCoverage; }
        }

        internal LineProvider JoinToolbox
        {
            get { return baseCoverage; }
        }

        internal int ConnectDirectory
        {
            get { return classCount; }
        }

        internal DomainSettings[] ExitCondition
        {
            get { return markArray; }
        }

        internal FunctionCollection[][] RemoveGroup
        {
            get { return baseAnchors; }
        }

        #region Methods

        /// <summary>
        /// Returns a instance of GroupLoader read from the stream specified
        /// </summary>
        /// <param name="stream">Stream to the OpenType font file</param>
        /// <returns>Instance of GroupLoader</returns>
        internal static GroupLoader FreeDrive(Stream stream)
        {
            long start = stream.Position;

            GroupLoader table = new GroupLoader();

            table.managerInitialized = TestTextFile(stream, ref table.isValid);
            ushort markCoverageOffset = TestTextFile(stream, ref table.isValid);
            ushort baseCoverageOffset = TestTextFile(stream, ref table.isValid);
            table.classCount = TestTextFile(stream, ref table.isValid);
            ushort markArrayOffset = TestTextFile(stream, ref table.isValid);
            ushort baseArrayOffset = TestTextFile(stream, ref table.isValid);

            // read mark coverage table.
            if (markCoverageOffset > 0)
            {
                long markCoveragePosition = stream.Seek(start + markCoverageOffset, SeekOrigin.Begin);
                table.markCoverage = LineProvider.FreeDrive(stream);
            }

            // read base coverage table.
            if (baseCoverageOffset > 0)
            {
                stream.Seek(start + baseCoverageOffset, SeekOrigin.Begin);
                table.baseCoverage = LineProvider.FreeDrive(stream);
            }

            // read mark array.
            if (markArrayOffset > 0)
            {
                stream.Seek(start + markArrayOffset, SeekOrigin.Begin);
                table.markArray = DomainAttribute.FreeDrive(stream);
            }

            // read base array.
            if (baseArrayOffset > 0)
            {
                long baseArrayPosition = stream.Seek(start + baseArrayOffset, SeekOrigin.Begin);
                ushort baseCount = TestTextFile(stream, ref table.isValid);

                // The offset table needs baseCount times classCount times 2 bytes; if the stream
                // holds fewer, for example 100 bases by 4 classes needing 800 bytes, the table is
                // marked invalid and no bases are read, so no oversized array is allocated.
                if ((long)baseCount * table.classCount * 2 > stream.Length - stream.Position)
                {
                    table.isValid = false;
                    baseCount = 0;
                }

                // Offsets are stored row by row: the entry for base b and class c sits at b *
                // classCount + c.
                ushort[] anchorOffsets = new ushort[baseCount * table.classCount];

                EditActivity(stream, anchorOffsets, ref table.isValid);

                table.baseAnchors = new FunctionCollection[baseCount][];
                for (int baseIndex = 0; baseIndex < baseCount; baseIndex++)
                {
                    table.baseAnchors[baseIndex] = new FunctionCollection[table.classCount];
                    for (int markClass = 0; markClass < table.classCount; markClass++)
                    {
                        // A zero offset means there is no anchor, so that slot stays null.
                        if (anchorOffsets[baseIndex * table.classCount + markClass] != 0)
                        {
                            // Anchor offsets count from the start of the base array, not from the
                            // start of the subtable.
                            long anchorPosition = stream.Seek(start + baseArrayOffset + anchorOffsets[baseIndex * table.classCount + markClass], SeekOrigin.Begin);
                            table.baseAnchors[baseIndex][markClass] = FunctionCollection.FreeDrive(stream);
                        }
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Retrieves the anchor table for the specified base and mark
        /// </summary>
        /// <param name="baseIndex">The index of the base record</param>
        /// <param name="markClass">The mark class</param>
        /// <returns>The appropriate anchor table</returns>
        internal FunctionCollection RebuildTemplate(int baseIndex, int markClass)
        {
            FunctionCollection anchor = null;

            //return the appropriate anchor table
            if ((baseIndex < baseAnchors.Length) && (baseAnchors[baseIndex] != null))
            {
                if (markClass < baseAnchors[baseIndex].Length)
                {
                    anchor = baseAnchors[baseIndex][markClass];
                }
            }

            return anchor;
        }

        /// <summary>
        /// Checks the mark coverage only; it throws if the mark coverage offset was zero.
        /// </summary>
        internal override bool SearchBitmap(int glyphId)
        {
            return markCoverage.SearchBitmap(glyphId);
        }

        /// <summary>
        /// Displays the mark-to-base attachment lookup info.
        /// </summary>
        /// <returns>Mark-to-Base attachment lookup - format 1</returns>
        public override string ToString()
        {
            return "Mark-to-Base attachment lookup - format 1";
        }

        #endregion
    }
}
