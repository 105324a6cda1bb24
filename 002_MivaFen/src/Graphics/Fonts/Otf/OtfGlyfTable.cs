/*
 * Copies one table's raw bytes from a stream into tableData, starting at the current position, and
 * records in IsValid whether the declared length fit. It also carries two settable values,
 * SelectStore and TestFile, which Read never fills. The caller must place the stream at the table
 * start first.
 */
using System.IO;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// Class OtfGlyfTable.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfGlyfTable : OtfTable
    {
        /// <summary>
        /// Backing value for SelectStore; Read does not set it, so it stays 0 until a caller
        /// assigns it.
        /// </summary>
        private uint nextWindow;
        private ushort windowID;

        /// <summary>
        /// Constructor.
        /// </summary>
        internal OtfGlyfTable()
        {
            tag = 0x676C7966;
        }//constructor

        internal uint SelectStore
        {
            get { return this.nextWindow; }
            set { this.nextWindow = value; }
        }

        internal ushort TestFile
        {
            get { return this.windowID; }
            set { this.windowID = value; }
        }

        internal static OtfGlyfTable Read(Stream stream, uint tableLength)
        {
            long map_stream_pos = stream.Position;

            OtfGlyfTable map = new OtfGlyfTable();

            if (tableLength > 0)
            {
                map.IsValid = ((map_stream_pos + tableLength) <= stream.Length);
            }//if

            uint map_length = tableLength;
            long map_remaining = stream.Length - map_stream_pos;

            if (map_remaining < 0)
            {
                map_remaining = 0;
            }//if

            // Clamp to the bytes left: with Length 100, position 90 and tableLength 20, IsValid
            // becomes false and only 10 bytes are requested.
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
