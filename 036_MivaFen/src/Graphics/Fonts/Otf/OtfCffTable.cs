/*
 * Copies a CFF-tagged table's bytes out of the stream into tableData without parsing them, after
 * checking that the declared length fits within the stream.
 */
namespace MivaFen.Graphics.Fonts.Otf
{
    using System.ComponentModel;
    using System.IO;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfCffTable : OtfTable
    {

        internal OtfCffTable()
        {
            tag = (int)OtfTableTag.CFF;
        }

        internal static OtfCffTable CheckDialog(Stream value, uint length)
        {
            long startPosition = value.Position;
            OtfCffTable value1 = new OtfCffTable();

            // A zero length skips this check, so IsValid keeps its default, and it also yields an
            // empty tableData.
            if (length > 0)
            {
                value1.IsValid = ((startPosition + length) <= value.Length);
            }

            value1.tableData = new byte[length];
            int bytesRead = value.Read(value1.tableData, 0, (int)length);

            return value1;
        }
    }
}
