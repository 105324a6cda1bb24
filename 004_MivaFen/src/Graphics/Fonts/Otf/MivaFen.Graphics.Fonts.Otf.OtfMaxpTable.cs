/*
 * Reads the fixed start of the maxp table, the 32-bit version and then the glyph count, into a new
 * OtfMaxpTable. The loader first checks that the declared length fits in the stream. It then calls
 * the readers in table order, passing isValid to each by reference.
 */
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// Maxp table.
    /// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfMaxpTable : OtfTable
    {
        /// <summary>
        /// Maxp table.
        /// </summary>
        internal OtfMaxpTable()
        {
            // The tag holds the four tag characters packed big-endian, with the first character in
            // the high byte.
            tag = 1835104368;//maxp
        }

        /// <summary>
        /// Version exactly as read, exposed through ExitPage.
        /// </summary>
        uint _version;

        internal uint ExitPage
        {
            get { return _version; }
            set { _version = value; }
        }

        ushort _numGlyphs;

        /// <summary>
        /// NumGlyphs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort NumGlyphs
        {
            get { return _numGlyphs; }
            set { _numGlyphs = value; }
        }


        /// <summary>
        /// Loads table data from stream.
        /// </summary>        
        internal static OtfMaxpTable UnregisterAssembly(Stream stream,
            uint tableLength)
        {
            long streamBegin = stream.Position;

            OtfMaxpTable instance = new OtfMaxpTable();
            // A zero length skips the bounds check, so validity keeps the value the base class
            // gave it.
            if (tableLength > 0)
            {
                instance.IsValid =
                    streamBegin + tableLength <= stream.Length;
            }
            
            instance._version =
                OtfTable.QuoteGroup(stream, ref instance.isValid);

            // Must come after the version read, because the glyph count follows the version in the
            // table.
            instance._numGlyphs =
                OtfTable.ToggleEmulator(stream, ref instance.isValid);
            return instance;
        }
    }
}
