using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Look up data for lookup types that base a mark glyph upon another mark glyph.
    /// </summary>
    internal class PluginToken : StoreAttribute
    {
        /// <summary>
        /// Holds the format identifier
        /// </summary>
        protected ushort managerInitialized;

        /// <summary>
        /// Holds the mark1 coverage data
        /// </summary>
        private LineProvider mark1Coverage;

        /// <summary>
        /// Holds the mark2 coverage data
        /// </summary>
        private LineProvider mark2Coverage;

        /// <summary>
        /// Holds the mark array
        /// </summary>
        private DomainSettings[] markArray;

        /// <summary>
        /// Holds the mark2 array
        /// </summary>
        private FunctionCollection[][] mark2Anchors;

        /// <summary>
        /// Constructs a PluginToken
        /// </summary>
        public PluginToken()
        {
        }

        internal ushort DeployMemory
        {
            get { return managerInitialized; }
            set { managerInitialized = value; }
        }

        internal LineProvider DisconnectDeployment
        {
            get { return mark1Coverage; }
        }

        internal LineProvider EnableDevice
        {
            get { return mark2Coverage; }
        }

        internal DomainSettings[] CloseTreeNode
        {
            get { return markArray; }
        }

        internal FunctionCollection[][] SortActivator
        {
            get { return mark2Anchors; }
        }

        #region Methods

        /// <summary>
        /// Returns a instance of PluginToken read from the stream specified
        /// </summary>
        /// <param name="stream">Stream to the OpenType font file</param>
        /// <returns>Instance of PluginToken</returns>
        internal static PluginToken FreeDrive(Stream stream)
        {
            long start = stream.Position;

            PluginToken table = new PluginToken();
            table.managerInitialized = TestTextFile(stream, ref table.isValid);
            ushort mark1CoverageOffset = TestTextFile(stream, ref table.isValid);
            ushort mark2CoverageOffset = TestTextFile(stream, ref table.isValid);
            // The class count is kept only locally, so the row width of the anchor table is fixed
            // once it has been built.
            ushort classCount = TestTextFile(stream, ref table.isValid);
            ushort mark1ArrayOffset = TestTextFile(stream, ref table.isValid);
            ushort mark2ArrayOffset = TestTextFile(stream, ref table.isValid);

            // read mark1 coverage table.
            if (mark1CoverageOffset > 0)
            {
                long mark1CoveragePosition = stream.Seek(start + mark1CoverageOffset, SeekOrigin.Begin);
                table.mark1Coverage = LineProvider.FreeDrive(stream);
            }

            // read mark2 coverage table.
            if (mark2CoverageOffset > 0)
            {
                stream.Seek(start + mark2CoverageOffset, SeekOrigin.Begin);
                table.mark2Coverage = LineProvider.FreeDrive(stream);
            }

            // read mark1 array.
            if (mark1ArrayOffset > 0)
            {
                long mark1ArrayPosition = stream.Seek(start + mark1ArrayOffset, SeekOrigin.Begin);
                table.markArray = DomainAttribute.FreeDrive(stream);
            }

            // read mark2 array.
            if (mark2ArrayOffset > 0)
            {
                stream.Seek(start + mark2ArrayOffset, SeekOrigin.Begin);
                ushort mark2Count = TestTextFile(stream, ref table.isValid);

                // Rejects a mark2 count whose offset table, two bytes per entry, cannot fit in
                // what remains of the stream, and then reads no records.
                if ((long)mark2Count * classCount * 2 > stream.Length - stream.Position)
                {
                    table.isValid = false;
                    mark2Count = 0;
                }

                // The entry for mark2 record m and class c is at m * classCount + c.
                ushort[] anchorOffsets = new ushort[mark2Count * classCount];

                EditActivity(stream, anchorOffsets, ref table.isValid);

                table.mark2Anchors = new FunctionCollection[mark2Count][];
                for (int mark2Index = 0; mark2Index < mark2Count; mark2Index++)
                {
                    table.mark2Anchors[mark2Index] = new FunctionCollection[classCount];
                    for (int markClass = 0; markClass < classCount; markClass++)
                    {
                        if (anchorOffsets[mark2Index * classCount + markClass] != 0)
                        {
                            // Anchor offsets count from the start of the mark2 array.
                            stream.Seek(start + mark2ArrayOffset + anchorOffsets[mark2Index * classCount + markClass], SeekOrigin.Begin);
                            table.mark2Anchors[mark2Index][markClass] = FunctionCollection.FreeDrive(stream);
                        }
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Retrieves the anchor table for the specified mark2 record and mark class
        /// </summary>
        /// <param name="mark2Index">The index of the mark2 record</param>
        /// <param name="markClass">The mark class</param>
        /// <returns>The appropriate anchor table</returns>
        internal FunctionCollection UncheckSymbol(int mark2Index, int markClass)
        {
            FunctionCollection anchor = null;

            // return the appropriate anchor table
            if ((mark2Index < mark2Anchors.Length) && (mark2Anchors[mark2Index] != null))
            {
                if (markClass < mark2Anchors[mark2Index].Length)
                {
                    anchor = mark2Anchors[mark2Index][markClass];
                }
            }

            return anchor;
        }

        /// <summary>
        /// Matches against mark1 coverage only, and throws if that coverage offset was zero.
        /// </summary>
        internal override bool SearchBitmap(int glyphId)
        {
            return mark1Coverage.SearchBitmap(glyphId);
        }

        /// <summary>
        /// Displays the mark-to-mark attachment lookup info.
        /// </summary>
        /// <returns>Mark-to-Mark attachment lookup - format 1</returns>
        public override string ToString()
        {
            return "Mark-to-Mark attachment lookup - format 1";
        }

        #endregion
    }
}
