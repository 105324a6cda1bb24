/*
 * Encodes text as two bytes per UTF-16 code unit, high byte first, and keeps one shared instance
 * for horizontal and one for vertical writing mode. The string overload sizes the array and
 * delegates the byte packing to the buffer overload.
 */
using System;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Identity encoding that writes each character as a two-byte big-endian code.
    /// </summary>
    internal class ImageLayout : SymbolStream
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageLayout"/> class.
        /// </summary>
        /// <param name="vertical">Whether the writing mode is vertical.</param>
        internal ImageLayout( bool vertical )
        {
            isVertical = vertical;
        }

        /// <summary>
        /// Built once when the type initializes; the two static properties below hand out these
        /// same objects on every call.
        /// </summary>
        private static ImageLayout s_horizontal = new ImageLayout( false );
        private static ImageLayout s_vertical = new ImageLayout( true );

        /// <summary>
        /// No character maps to a component index here; every input yields -1.
        /// </summary>
        internal override int ReduceComponent( Char charCode )
        {
            return -1;
        }

        internal override char[] SortImage( int glyphCode )
        {
            // The cast keeps only the low 16 bits, so a glyph code above 0xFFFF wraps instead of
            // becoming a surrogate pair.
            return new char[] { ( char ) glyphCode };
        }

        internal override byte[] UncheckAssembly( string text )
        {
            // Null text gives a null array, while empty text gives a zero-length array.
            byte[] bytes = null;

            if ( text != null )
            {
                // two bytes per character
                bytes = new byte[ text.Length * 2 ];
                int written = UncheckAssembly( text, bytes, 0 );
            }

            return bytes;
        }

        internal override int UncheckAssembly( string text, byte[] buffer, int offset )
        {
            int written = 0;

            if ( text != null )
            {
                for ( int i = 0; i < text.Length; i++ )
                {
                    int code = ( int ) ( text[ i ] );
                    // For example 'A' (0x0041) becomes 0x00 then 0x41; the buffer must have
                    // text.Length * 2 bytes free from offset, or indexing throws.
                    buffer[ offset + (2 * i) ] = ( byte ) ( code >> 8 & 0xFF );
                    buffer[ offset + (2 * i) + 1 ] = ( byte ) ( code & 0xFF );
                }

                written = text.Length * 2;
            }

            return written;
        }

        internal override string RebuildAssembly( byte[] data, int offset, int length )
        {
            return null;
        }

        internal static ImageLayout EnableXmlFile
        {
            get { return s_horizontal; }
        }

        internal static ImageLayout EditToolbar
        {
            get { return s_vertical; }
        }
    }
}
