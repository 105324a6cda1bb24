/*
 * Holds the header shared by lookups: the type, flag bits, the subtable count, the subtable
 * offsets, and an extra value that is present only when a flag bit is set. EditPartition reads
 * these in that order from the current stream position. ClearConnection packs the flags and the
 * extra value into one int.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class OutlineLayout : OtfTable
    {
        protected ushort managerEnabled;
        protected PluginOptions lastKeywords;
        protected ushort reasonEnabled;
        protected ushort[] lastColor;
        protected ushort categoryHeader;

        internal OutlineLayout() { }

        internal ushort DeployMenuItem
        {
            get { return managerEnabled; }
            set { managerEnabled = value; }
        }

        internal PluginOptions BuildDialog
        {
            get { return lastKeywords; }
            set { lastKeywords = value; }
        }

        internal ushort ExitMenuItem
        {
            get { return reasonEnabled; }
            set { reasonEnabled = value; }
        }

        internal ushort[] UncheckBuilder
        {
            get { return lastColor; }
            set { lastColor = value; }
        }

        internal ushort DisconnectDomain
        {
            get { return categoryHeader; }
            set { categoryHeader = value; }
        }

        /// <summary>
        /// Puts categoryHeader into the upper 16 bits when the valuesSet flag is present. For
        /// example, categoryHeader 3 over flags F gives 0x30000 | F.
        /// </summary>
        internal int ClearConnection()
        {
            int flags = (int)lastKeywords;
            if ((lastKeywords & PluginOptions.valuesSet) == PluginOptions.valuesSet)
            {
                flags = (categoryHeader << 16) | flags;
            }
            return flags;
        }

        /// <summary>
        /// Subclasses override this and CopyFile; the base versions throw.
        /// </summary>
        internal virtual bool EnableSolution()
        {
            throw new System.NotImplementedException();
        }

        internal virtual bool CopyFile(int glyph)
        {
            throw new System.NotImplementedException();
        }

        internal static void EditPartition(OutlineLayout lookup, Stream stream)
        {
            lookup.managerEnabled = OtfTable.SortAspect(stream, ref lookup.isValid);
            lookup.lastKeywords = (PluginOptions)OtfTable.SortAspect(stream, ref lookup.isValid);
            lookup.reasonEnabled = OtfTable.SortAspect(stream, ref lookup.isValid);

            // Sized by the count just read, so a count of zero gives an empty offset array and no
            // subtables.
            lookup.lastColor = new ushort[lookup.reasonEnabled];

            OtfTable.FreePane(stream, lookup.lastColor, ref lookup.isValid);

            // The extra value is read only when the flag says it is present; otherwise
            // categoryHeader stays 0.
            if ((lookup.BuildDialog & PluginOptions.valuesSet) == PluginOptions.valuesSet)
            {
                lookup.categoryHeader = OtfTable.SortAspect(stream, ref lookup.isValid);
            }
        }
    }
}
