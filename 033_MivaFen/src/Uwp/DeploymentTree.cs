/*
 * Reads a glyph substitution table's header and its three sub-structures without selecting any
 * feature lookups. The five 16-bit header fields give offsets relative to the table start. The
 * script list, feature list and lookup list are each read after an absolute seek to start plus
 * their offset. This table is passed to the lookup list reader in the fourth argument position,
 * with null in the third.
 */
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class DeploymentTree : OtfTable
    {
        private ushort majorVersion;
        private ushort minorVersion;
        private ushort scriptListOffset;
        private ushort featureListOffset;
        private ushort lookupListOffset;
        private MenuType scriptList;
        private Editor featureList;
        private MenuItemStream lookupList;

        internal DeploymentTree()
        {
            tag = (int)TableTag.Gsub;
        }

        internal ushort RemoveNode { get => majorVersion; set => majorVersion = value; }
        internal ushort CloneOutline { get => minorVersion; set => minorVersion = value; }
        internal ushort CopyStore { get => scriptListOffset; set => scriptListOffset = value; }
        internal ushort ReduceDockingPane { get => featureListOffset; set => featureListOffset = value; }
        internal ushort ExitStream { get => lookupListOffset; set => lookupListOffset = value; }
        internal MenuType OrderDeployment { get => scriptList; set => scriptList = value; }
        internal Editor ExtractDatabase { get => featureList; set => featureList = value; }
        internal MenuItemStream DeleteTextFile { get => lookupList; set => lookupList = value; }

        internal static DeploymentTree OrderDirectory(Stream stream, uint length, PdfTrueTypeFontFeatures features)
        {
            long start = stream.Position;

            DeploymentTree table = new DeploymentTree();

            if (length > 0)
            {
                // Validity is only judged when a length is given: the table must end within the
                // stream. The flag is then shared by reference with every header read.
                table.IsValid = (start + length <= stream.Length);
            }

            table.majorVersion = QuoteFile(stream, ref table.isValid);
            table.minorVersion = QuoteFile(stream, ref table.isValid);
            table.scriptListOffset = QuoteFile(stream, ref table.isValid);
            table.featureListOffset = QuoteFile(stream, ref table.isValid);
            table.lookupListOffset = QuoteFile(stream, ref table.isValid);

            // Each seek uses start plus the offset because the offsets count from the beginning of
            // this table, not from the end of the header.
            stream.Seek(start + table.scriptListOffset, SeekOrigin.Begin);

            table.scriptList = MenuType.OrderDirectory(stream, 0);

            stream.Seek(start + table.featureListOffset, SeekOrigin.Begin);

            table.featureList = Editor.OrderDirectory(stream, 0, features);

            stream.Seek(start + table.lookupListOffset, SeekOrigin.Begin);

            // The argument order differs from DeploymentOptions: here null comes third and this
            // table fourth.
            table.lookupList = MenuItemStream.OrderDirectory(stream, 0, null, table);

            return table;
        }
    }

}
