/*
 * Parses a fixed CBLC-tagged block of five one-byte values into read-only properties.
 * TextFileSettings reads one ahead of some of its data blocks.
 */
namespace MivaFen.Win
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class SymbolDictionary : OtfTable
    {

        private byte dataHeader;
        private byte urlHeader;
        private sbyte firstUrl;
        private sbyte nextColor;
        private byte queryHeader;
        
        internal SymbolDictionary()
        {
            tag = (int)OtfTableTag.CBLC;
        }

        internal byte AddSelection
        {
            get { return this.dataHeader; }
        }

        internal byte RemoveNode
        {
            get { return this.urlHeader; }
        }

        internal sbyte NavigateDisk
        {
            get { return this.firstUrl; }
        }

        internal sbyte SelectBookmark
        {
            get { return this.nextColor; }
        }

        internal byte IncreaseLine
        {
            get { return this.queryHeader; }
        }

        internal static SymbolDictionary CheckDialog(Stream value, uint length)
        {
            long startPosition = value.Position;
            SymbolDictionary value1 = new SymbolDictionary();

            // A length of 0, which TextFileSettings passes, skips this bounds check.
            if (length > 0)
            {
                value1.IsValid = ((startPosition + length) <= value.Length);
            }

            // The first, second and fifth values stay unsigned (0–255), while the third and fourth
            // are cast to sbyte, so 250 reads back as -6. The read order fixes which byte goes to
            // which field.
            value1.dataHeader = OtfTable.HideMenu(value, ref value1.isValid);
            value1.urlHeader = OtfTable.HideMenu(value, ref value1.isValid);
            value1.firstUrl = (sbyte)OtfTable.HideMenu(value, ref value1.isValid);
            value1.nextColor = (sbyte)OtfTable.HideMenu(value, ref value1.isValid);
            value1.queryHeader = OtfTable.HideMenu(value, ref value1.isValid);
            return value1;
        }
    }
}
