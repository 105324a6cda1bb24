/*
 * Holds one ligature entry: the glyph it produces and the component glyphs that must follow the
 * first one. FreeBookmark reads the ligature glyph and component count, then the component list.
 * ToolbarSite compares ConnectConfig against the glyphs after a covered glyph and emits
 * UpdateDeployment on a full match.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class PackageStack : OtfTable
    {
        private int ligatureGlyph;

        private int[] components;

        /// <summary>
        ///     Initializes a new instance of MivaFen.Uwp.PackageStack class
        /// </summary>
        public PackageStack() { }

        internal int UpdateDeployment
        {
            get
            {
                return this.ligatureGlyph;
            }
            set
            {
                this.ligatureGlyph = value;
            }
        }

        internal int[] ConnectConfig
        {
            get
            {
                return this.components;
            }
            set
            {
                this.components = value;
            }
        }

        /// <summary>
        ///     Reads a Ligature table from the specified stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        internal static PackageStack FreeBookmark(Stream stream)
        {
            PackageStack ligature = new PackageStack();
            ligature.ligatureGlyph = OtfTable.CloseDomain(stream, ref ligature.isValid);
            ushort componentCount = OtfTable.CloseDomain(stream, ref ligature.isValid);
            // A zero count marks the entry invalid and leaves an empty component list, instead of
            // sizing an array to -1.
            if (componentCount == 0)
            {
                ligature.isValid = false;
                ligature.components = new int[0];
                return ligature;
            }

            // The count includes the first component, which is the covered glyph itself, so only
            // count minus one IDs follow. For a three-glyph ligature, two IDs are read.
            ligature.components = new int[componentCount - 1];
            OtfTable.SearchTemplate(stream, ligature.components, ref ligature.isValid);
            return ligature;
        }
    }
}
