/*
 * Holds one name-table record: platform, encoding, language, name ID, string length and string
 * offset, read as six unsigned 16-bit values in that order and exposed through odd-named internal
 * properties. The name-table loader reads these records one after another and then uses each
 * record's length and offset to find and read its string.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Derives from OtfTable for its validity flag and shared readers, but its constructor sets no
    /// tag.
    /// </summary>
    internal class CommandContext : OtfTable
    {
        /// <summary>
        /// Name record. All values are ushorts:
        /// platformID, encodingID, languageID, nameID, length, offset.
        /// </summary>        
        ushort _platformID;
        ushort _encodingID;
        ushort _languageID;
        ushort _nameID;
        ushort _length;
        ushort _offset;

        internal CommandContext()
        {

        }
        internal ushort SearchDomain
        {
            get { return this._platformID; }
            set { this._platformID = value; }
        }
        internal ushort TestBookmark
        {
            get { return this._encodingID; }
            set { this._encodingID = value; }
        }
        internal ushort ClearDatabase
        {
            get { return this._languageID; }
            set { this._languageID = value; }
        }
        internal ushort ClosePane
        {
            get { return this._nameID; }
            set { this._nameID = value; }
        }
        internal ushort ChangeDisk
        {
            get { return this._length; }
            set { this._length = value; }
        }
        internal ushort NavigateLine
        {
            get { return this._offset; }
            set { this._offset = value; }
        }
        /// <summary>
        /// The name-table loader passes 0 for tableLength, which skips the bounds check, so each
        /// record's validity depends only on what the readers report.
        /// </summary>
        internal static CommandContext UnregisterAssembly( Stream stream, int tableLength )
        {
            long streamBegin = stream.Position;

            CommandContext instance = new CommandContext();

            if (tableLength > 0)
            {
                instance.IsValid = streamBegin + tableLength <= stream.Length;
            }

            // The six reads must stay in this order; the last value is an offset relative to the
            // table's string storage, not to this record.
            instance._platformID = OtfTable.ToggleEmulator( stream, ref instance.isValid );
            instance._encodingID = OtfTable.ToggleEmulator( stream, ref instance.isValid );
            instance._languageID = OtfTable.ToggleEmulator( stream, ref instance.isValid );
            instance._nameID = OtfTable.ToggleEmulator( stream, ref instance.isValid );
            instance._length = OtfTable.ToggleEmulator( stream, ref instance.isValid );
            instance._offset = OtfTable.ToggleEmulator( stream, ref instance.isValid );
            
            return instance;
        }
    }
}
