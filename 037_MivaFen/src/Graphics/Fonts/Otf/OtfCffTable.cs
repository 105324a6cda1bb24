using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// Represents CFF table in open type font.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfCffTable : OtfTable
    {

        /// <summary>
        /// Creates new instance of OtfCffTable class.
        /// </summary>
        internal OtfCffTable()
        {
            // Table tag packed as four ASCII bytes, big-endian.
            tag = 0x43464620;
        }

        /// <summary>
        /// Reads table from file.
        /// </summary>
        /// <param name="stream">Data file stream.</param>
        /// <param name="offset">Table length.</param>
        internal static OtfCffTable ViewDrive(Stream stream, UInt32 offset)
        {
            var timerStamp = stream.Position;
            OtfCffTable emphasisForm = new OtfCffTable();
            if (offset > 0)
            {
                emphasisForm.IsValid = (timerStamp + offset <= stream.Length);
            }

            // The copy is clamped to the bytes left, so an overstated length gives a shorter
            // buffer instead of an exception.
            Int32 dataLength = (Int32)Math.Min(offset, Math.Max(0L, stream.Length - timerStamp));
            emphasisForm.tableData = new byte[dataLength];
            // The returned count is not checked, so a short read leaves trailing zero bytes in the
            // buffer.
            Int32 actionSelect = stream.Read(emphasisForm.tableData, 0, dataLength);

            return emphasisForm;
        }



    }
}
