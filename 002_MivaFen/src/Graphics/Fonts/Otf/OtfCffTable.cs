/*
 * Copies one table's raw bytes from a stream into tableData, starting at the stream's current
 * position, and records in IsValid whether the declared length fit. The caller must place the
 * stream at the table start first, and the stream is left just past whatever was read.
 */
using System.IO;
using System.ComponentModel;


namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// Class OtfCffTable.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfCffTable : OtfTable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        internal OtfCffTable()
        {
            tag = 0x43464620;
        }//constructors

        internal static OtfCffTable Read(Stream stream, uint tableLength)
        {
            long map_stream_pos = stream.Position;

            OtfCffTable map = new OtfCffTable();

            if (tableLength > 0)
            {
                // A zero tableLength skips this check and leaves IsValid at its default.
                map.IsValid = ((map_stream_pos + tableLength) <= stream.Length);
            }//if

            uint map_length = tableLength;
            long map_remaining = stream.Length - map_stream_pos;

            if (map_remaining < 0)
            {
                map_remaining = 0;
            }//if

            if (map_length > map_remaining)
            {
                map.IsValid = false;
                map_length = (uint)map_remaining;
            }//if

            map.tableData = new byte[map_length];

            int map_num = stream.Read(map.tableData, 0, (int)map_length);

            return map;
        }//method
    }//class
}//namespace
