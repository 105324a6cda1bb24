/*
 * Reads only the first two fields of the maximum-profile table: a 32-bit version, then the 16-bit
 * glyph count. It does this after a bounds check against the declared length, and no other fields
 * are read.
 */
using System.ComponentModel; 

namespace MivaFen.Graphics.Fonts.Otf
{
    using System.IO;

	[EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfMaxpTable : OtfTable
    {
        private uint version;
        private ushort numGlyphs;

		internal OtfMaxpTable()
			: base()
        {
			tag = 0x6D617870; //"maxp"
        }

		internal uint ProcessFunction
		{
			get { return version; }
			set { version = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort NumGlyphs
        {
            get
            {
                return numGlyphs;
            }
            set
            {
                numGlyphs = value;
            }
        }

		internal static OtfMaxpTable CopyTreeNode(Stream stream, uint length)
		{			
            long pos = stream.Position;

			OtfMaxpTable result = new OtfMaxpTable();

            // A length of 0 skips the check and leaves IsValid unchanged.
            if (length > 0)
                result.IsValid = pos + length <= stream.Length;

			result.version = JoinLine(stream, ref result.isValid);
			result.numGlyphs = ProcessEditor(stream, ref result.isValid);

			return result;
        }
    }
}
