using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class ProjectType : OtfTable
    {
        /// <summary>
        /// Glyph id read first from the table
        /// </summary>
        private int glyphId;

        /// <summary>
        /// Ids read after the count; the array holds one fewer than the count
        /// </summary>
        private int[] componentIds;

        /// <summary>
        /// Constructs a new instance of ProjectType
        /// </summary>
        public ProjectType()
        {
        }

        /// <summary>
        /// Glyph id read first from the table
        /// </summary>
        internal int CloseNode
        {
            get { return glyphId; }
            set { glyphId = value; }
        }

        /// <summary>
        /// Ids read after the count; the array holds one fewer than the count
        /// </summary>
        internal int[] ToggleStub
        {
            get { return componentIds; }
            set { componentIds = value; }
        }

        /// <summary>
        /// Reads the glyph id, then the count, then count minus one ids; the first component is the
        /// glyph already read, so a count of 3 yields two further ids.
        /// </summary>
        internal static ProjectType FreeDrive(Stream stream)
        {
            ProjectType table = new ProjectType();

            table.glyphId = TestTextFile(stream, ref table.isValid);
            ushort componentCount = TestTextFile(stream, ref table.isValid);

            // A count of zero would give -1 as the size, so it is clamped to an empty array.
            table.componentIds = new int[componentCount > 0 ? componentCount - 1 : 0];
            EditActivity(stream, table.componentIds, ref table.isValid);

            return table;
        }
    }
}
