/*
 * Splits a byte string into glyphs using the Adobe-GB1-UCS2 mapping, loaded once into a lazily
 * created shared table. Each step reads the next code and its byte length from the mapping, then
 * converts that code to a Unicode value.
 */
using System.Collections.Generic;
using MivaFen.Content;

namespace MivaFen.Uwp
{
    internal class PackageTable : ConnectionService
    {
        private ComponentOptions ucs2Map;
        private static PackageTable s_instance;

        internal PackageTable()
        {
            ucs2Map = ComponentOptions.EditToolbar( "/Adobe-GB1-UCS2" );
        }

        internal static PackageTable CloneProcess
        {
            get
            {
                // Created on first access; later calls return the same table with its already
                // loaded mapping.
                if ( s_instance == null )
                {
                    s_instance = new PackageTable();
                }

                return s_instance;
            }
        }

        internal override System.Collections.Generic.List<PdfTextGlyph> ShowPlugin( byte[] data )
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
            PdfTextGlyph glyph;

            for ( int position = 0; position < data.Length; )
            {
                int code, length;
                code = ucs2Map.SortImage( data, position, out length );
                int unicode = ucs2Map.UncheckAssembly( code );

                glyph = new PdfTextGlyph();
                glyph.RegisterView = code;
                // A code with no Unicode value (-1) keeps its code but gets empty text.
                glyph.Text = ( unicode != -1 ) ? ( ( char ) unicode ).ToString() : "";

                glyphs.Add( glyph );

                // Advances by the reported byte length so multi-byte codes are consumed whole.
                position += length;
            }

            return glyphs;
        }
    }
}
