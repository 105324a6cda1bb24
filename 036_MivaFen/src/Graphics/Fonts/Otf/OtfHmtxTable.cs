using System.IO;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// Horizontal Metrics
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfHmtxTable : OtfTable
    {
        #region Fields (2) 

        private ushort[] _hMetrics;
        private ushort[] _leftSideBearing;

        #endregion Fields 

        #region Internal Constructors (1) 

        internal OtfHmtxTable()
        {
            _tag = (int)OtfTables.Hmtx;
        }

        #endregion Internal Constructors 

        #region Internal Properties (2) 

        /// <summary>
        /// gets or sets hMetrics table Metric field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort[] Widths
        {
            get { return _hMetrics; }
            set { _hMetrics = value; }
        }

        internal ushort[] LeftSideBearing
        {
            get { return _leftSideBearing; }
            set { _leftSideBearing = value; }
        }

        #endregion Internal Properties 

        #region Internal Methods (1) 
        /// <summary>
        /// Reads numberOfHMetrics pairs of four bytes each and keeps widths already scaled to a
        /// 1000-unit em.
        /// </summary>
        internal static OtfHmtxTable ReadFrom(Stream stream, uint tableLength, int numberOfHMetrics, int unitsPerEm)
        {
            var tableStartPosition = stream.Position;
            var table = new OtfHmtxTable();

            if (tableLength > 0)
            {
                // if cached table length specified, check whether it is valid

                // checking whether tableStart is less than 
                // stream.Length is not required here, because it was checked while
                // adding table reference to tables collection (if not valid
                // table would not be added) 
                table.IsValid = (tableStartPosition + tableLength <= stream.Length);
            }

            // Both arrays get exactly numberOfHMetrics entries; glyphs past that count get no
            // entry here.
            table._hMetrics = new ushort[numberOfHMetrics];
            table._leftSideBearing = new ushort[numberOfHMetrics];

            for (int i = 0; i < numberOfHMetrics; ++i)
            {
                // The first ushort of each pair lands in _leftSideBearing and its scaled value
                // becomes the width.
                table._leftSideBearing[i] = ReadUShort(stream, ref table._isValid);
                // Scales to a 1000-unit em and rounds half up: 1229 at 2048 per em gives 600.09 +
                // 0.5, cast to 600.
                table._hMetrics[i] = (ushort)(table._leftSideBearing[i] * 1000d / unitsPerEm + 0.5);

                // Skip lsb
                short adv = ReadShort(stream, ref table._isValid);
            } // for

            return table;
        }

        #endregion Internal Methods 
    }
}
