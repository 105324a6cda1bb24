using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// Contains list os glyphs offsets in Glyf table.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfLocaTable : OtfTable
    {
        #region Fields (1) 

        private uint[] _offsets;

        #endregion Fields 

        #region Internal Constructors (1) 

        internal OtfLocaTable()
        {
            _tag = (int) OtfTables.Loca;
        }

        #endregion Internal Constructors 

        #region Internal Properties (1) 

        /// <summary>
        /// gets or sets Loca table Offsets field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public uint[] Offsets
        {
            get { return _offsets; }
            set { _offsets = value; }
        }

        #endregion Internal Properties 

        #region Internal Methods (1) 

        /// <summary>
        /// Reads table from start stream.<br/>
        /// If tables length is specified, expects stream to be positioned at the table data start.<br/>
        /// </summary>
        /// <remarks>
        /// Pos within Stream should be at table position, usually given by: fontHeader.Tables.Values[i].Offset
        /// </remarks>
        /// <param name="stream">
        /// Stream that contains Loca table.
        /// </param>
        /// <param name="tableLength">
        /// Loca table length in bytes. If 0, is ignored. (Normally it is available in
        /// OtfTable directory entry).
        /// </param>
        /// <param name="indexToLocFormat">
        /// short/long offset to glyph 0 - short (uint16); 1 - long (uint32)
        /// </param>
        /// <param name="glyphsCount">
        /// font glyphs count. ushortally found in Maxp table.
        /// </param>
        internal static OtfLocaTable ReadFrom(Stream stream, uint tableLength, int indexToLocFormat, int glyphsCount)
        {
            var tableStartPosition = stream.Position;
            var table = new OtfLocaTable();

            if (tableLength > 0)
            {
                // if cached table length specified, check whether it is valid

                // checking whether tableStart is less than 
                // stream.Length is not required here, because it was checked while
                // adding table reference to tables collection (if not valid
                // table would not be added) 
                table.IsValid = (tableStartPosition + tableLength <= stream.Length);
            }

            // One more entry than glyphs, so the length of glyph i is Offsets[i + 1] - Offsets[i].
            table._offsets = new uint[glyphsCount + 1];

            switch (indexToLocFormat)
            {
                case 0: // short offset to glyph [uint16]
                    {
                        // Reads no more entries than the table holds; if tableLength is zero
                        // it is ignored and glyphsCount + 1 entries are read.
                        var rawOffsets = new ushort[tableLength > 0
                            ? System.Math.Min(table._offsets.Length, tableLength / 2) : table._offsets.Length];

                        ReadUShortArray(stream, rawOffsets, ref table._isValid);

                        for (int i = 0; i < rawOffsets.Length; i++)
                        {
                            // Value is divided by 2 (using short) to get actual byte count. 
                            // So multiply it by 2! 
                            table._offsets[i] = (uint)rawOffsets[i] * 2;
                        }

                        break;
                    }

                case 1: // long offset to glyph [uint32]
                // 256 is accepted as a second value for the long format.
                case 256:
                    {
                        // note: file can be OtfTables, but can be of type:
                        // OTTO and this is what we have here, this way -> fail when try to read numeric data
                        // Reads glyphsCount + 1 uints regardless of tableLength.
                        ReadUIntArray(stream, table._offsets, ref table._isValid); 
                        // A read failure here leaves the table marked invalid, so the
                        // caller does not use partly filled offsets.
                        break;
                    }
            }
            return table;
        }

        #endregion Internal Methods 
    }
}
