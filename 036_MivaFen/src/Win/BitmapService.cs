/*
 * Parses a structure whose header, read from the stream's current position, holds an offset to one
 * StreamProvider and then a counted list of offsets to Component records, all measured from the
 * start of that header. EnableConfig reads the whole header first and only then seeks to each
 * offset, so the stream ends after the last Component read rather than after the header. Read
 * problems go into the inherited isValid flag instead of being thrown.
 */
using System.IO;

using MivaFen.GenericTypes;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class BitmapService : OtfTable
    {
        #region Private Instance Fields
        private StreamProvider reasonInstance;
        private Component[] activeUri;
        
        #endregion Private Instance Fields

        #region Constructors
 
        internal BitmapService()
        {
        }
        #endregion Constructors

        #region Internal Instance Properties
        internal StreamProvider TestEditor
        {
            get { return this.reasonInstance; }
            set { this.reasonInstance = value; }
        }

        internal Component[] DetachDevice
        {
            get { return this.activeUri; }
            set { this.activeUri = value; }
        }
        #endregion Internal Instance Properties

        #region Internal Static Methods
        #region EnableConfig
        /// <summary>
        /// The stream must be seekable and positioned at the structure's start, because that
        /// position is the base for every offset read below.
        /// </summary>
        internal static BitmapService EnableConfig(Stream reasonSet)
        {
            long _dataStartPosition = reasonSet.Position;

            BitmapService _classTable = new BitmapService();

            ushort _parentDataPosition = OtfTable.SortAspect(reasonSet, ref _classTable.isValid);
            
            ushort _parentMapPosition = OtfTable.SortAspect(reasonSet, ref _classTable.isValid);

            // The second header value is the count, so a count of zero gives empty arrays and no
            // seeks.
            ushort[] _parentMaps = new ushort[_parentMapPosition];

            OtfTable.FreePane(reasonSet, _parentMaps, ref _classTable.isValid);

            // A zero offset means there is no StreamProvider, and TestEditor stays null.
            if (_parentDataPosition > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _parentDataPosition, SeekOrigin.Begin);
                _classTable.reasonInstance = StreamProvider.EnableConfig(reasonSet);
            }
            // Example: with base 100, count 2 and offsets {8, 20}, Components are read at 108 and
            // then at 120, in header order.
            _classTable.activeUri = new Component[_parentMapPosition];

            for (int i = 0; i < _parentMapPosition; i++)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _parentMaps[i], SeekOrigin.Begin);

                _classTable.activeUri[i] = Component.EnableConfig(reasonSet);
            }

            return _classTable;        
        }
        #endregion EnableConfig
        #endregion Internal Static Methods
    }
}
