/*
 * Parses an avar-tagged table: four ushort header values in fixed order, the fourth of which sizes
 * an array of LineProvider entries that are then parsed back to back from the same stream. The
 * fields are exposed through get/set properties, so parsed values can be changed after reading.
 */
namespace MivaFen.Win
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class BuilderLoader : OtfTable
    {

        private ushort wrapperCount;
        private ushort propStoreHeader;
        private ushort uriPosition;
        private ushort wrapperCollection;

        private LineProvider[] activeFont;

        internal BuilderLoader()
        {
            tag = (int)OtfTableTag.avar;
        }

        internal ushort BuildBitmap
        {
            get { return this.wrapperCount; }
            set { this.wrapperCount = value; }
        }

        internal ushort JoinComponent
        {
            get { return this.propStoreHeader; }
            set { this.propStoreHeader = value; }
        }

        internal ushort ExtractSelection
        {
            get { return this.uriPosition; }
            set { this.uriPosition = value; }
        }

        internal ushort BatchBuildRegistry
        {
            get { return this.wrapperCollection; }
            set { this.wrapperCollection = value; }
        }

        internal LineProvider[] PrintStream
        {
            get { return this.activeFont; }
            set { this.activeFont = value; }
        }

        internal static BuilderLoader CheckDialog(Stream value, uint length)
        {
            BuilderLoader value1 = new BuilderLoader();

            if (length > 0)
            {
                value1.IsValid = (value.Position + length) <= value.Length;
            }

            // isValid is passed by reference so each helper can clear it. Parsing does not stop
            // when the flag is cleared, so every later field is still assigned.
            value1.wrapperCount = OtfTable.DetachMethod(value, ref value1.isValid);
            value1.propStoreHeader = OtfTable.DetachMethod(value, ref value1.isValid);
            value1.uriPosition = OtfTable.DetachMethod(value, ref value1.isValid);
            value1.wrapperCollection = OtfTable.DetachMethod(value, ref value1.isValid);
            // The count ranges from 0 to 65535, and zero gives an empty array with no entries
            // parsed. For example, a fourth value of 3 yields three LineProvider entries read one
            // after another, each given a length of 0.
            value1.activeFont = new LineProvider[value1.wrapperCollection];

            for (int i = 0; i < value1.wrapperCollection; i++)
            {
                value1.activeFont[i] = LineProvider.CheckDialog(value, 0);
            }

            return value1;
        }
    }
}
