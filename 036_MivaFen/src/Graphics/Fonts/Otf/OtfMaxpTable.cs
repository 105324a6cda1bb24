using System.ComponentModel;
using System.IO;
using System;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// Max profile
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfMaxpTable : OtfTable
    {
        #region Fields (2) 

        private uint _version;
        private ushort _numGlyphs;

        #endregion Fields 

        #region Internal Constructors (1) 

        internal OtfMaxpTable()
        {
            _tag = (int) OtfTables.Maxp;
        }

        #endregion Internal Constructors 

        #region Internal Properties (2) 

        internal uint Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// gets or sets Maxp table NumGlyphs field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort NumGlyphs
        {
            get { return _numGlyphs; }
            set { _numGlyphs = value; }
        }
        #endregion Internal Properties 

        #region Internal Methods (1) 

        /// <summary>
        /// Reads table from starm stream.<br/>
        /// If tables length is specified, expects stream to be positioned at the table data start.<br/>
        /// </summary>
        /// <remarks>
        /// Pos within Stream should be at table position, usually given by: fontHeader.Tables.Values[i].Offset
        /// </remarks>
        /// <param name="stream">
        /// Stream that contains Maxp table.
        /// </param>
        /// <param name="tableLength">
        /// Maxp table length in bytes. If 0, is ignored. (Normally it is available in
        /// OtfTable directory entry).
        /// </param>
        internal static OtfMaxpTable ReadFrom(Stream stream, uint tableLength)
        {
            var tableStartPosition = stream.Position;
            var table = new OtfMaxpTable();

            if (tableLength > 0)
            {
                // if cached table length specified, check whether it is valid

                // checking whether tableStart is less than 
                // stream.Length is not required here, because it was checked while
                // adding table reference to tables collection (if not valid
                // table would not be added) 
                table.IsValid = (tableStartPosition + tableLength <= stream.Length);
            }

            // The version is read as four bytes before the glyph count; only these first two
            // fields are parsed.
            table._version = ReadULong(stream, ref table._isValid);
            table._numGlyphs = ReadUShort(stream, ref table._isValid);

            return table;
        }

        #endregion Internal Methods 
    }

}
