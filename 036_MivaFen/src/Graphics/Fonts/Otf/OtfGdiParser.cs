/*
 * Reads OpenType tables from a System.Drawing font through Windows GDI instead of from a file.
 * GenerateToolbar opens a device context, selects an HFONT made from the font and runs
 * FindComponent while both handles are alive, then frees them. FindTemplate fetches a whole table
 * by tag through that context. IsOtfTableAvailable wraps the bytes in a MemoryStream stored in
 * otfStream, and PrepareOtfTableRead then measures that stream.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security;
using MivaFen.Win;

namespace MivaFen.Graphics.Fonts.Otf
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfGdiParser : OtfParser
    {
        private Font font;

        /// <summary>
        /// Device context set in GenerateToolbar. FindTemplate reads through it, so it holds a
        /// usable handle only between CreateDC and DeleteDC.
        /// </summary>
        private IntPtr hdc;

        private IntPtr hFont;

        internal OtfGdiParser(Font font)
            : this(font, OtfParser.propStoreHeader)
        {

        }

        /// <summary>
        /// Creates a new instance of OTF parser based on the specified
        /// Windows GDI font and list of desired tables.
        /// </summary>
        /// <param name="gdiFont">A GDI font type to parse.</param>
        /// <param name="tableTags">A OTF table tag list.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfGdiParser(Font gdiFont, int[] tableTags)
            : base(tableTags)
        {
            font = gdiFont;
        }

        [SecuritySafeCritical]
        internal override void GenerateToolbar(PdfTrueTypeFontFeatures features)
        {
            try
            {
                hdc = OtfParser.CreateDC(ActivatorEditor.ConnectActivity(159796), null, null, IntPtr.Zero);

                hFont = this.font.ToHfont();

                OtfParser.SelectObject(hdc, hFont);

                FindComponent(features);
            }
            finally
            {
                // The finally block releases the HFONT and the DC even when FindComponent throws.
                int objectDeleted = OtfParser.DeleteObject(this.hFont);
                int dcDeleted = OtfParser.DeleteDC(this.hdc);
            }
        }

        protected override uint PrepareOtfTableRead(int tableTag)
        {
            // Ignores tableTag and reports the length of the stream IsOtfTableAvailable last
            // built, so that call must come first for the same tag.
            return (uint)otfStream.Length;
        }

        protected override bool IsOtfTableAvailable(int tableTag)
        {
            byte[] data = FindTemplate(tableTag);

            if (data == null)
                return false;

            otfStream = new MemoryStream(data);

            return true;
        }

        [SecuritySafeCritical]
        byte[] FindTemplate(int tableTag)
        {
            int byteValue = tableTag & 0x000000FF;
            uint byteValueInvert = ((uint)tableTag & 0x0000FF00) >> 8;
            uint byteValueInvert2 = ((uint)tableTag & 0x00FF0000) >> 16;
            uint byteValueInvert3 = ((uint)tableTag & 0xFF000000) >> 24;

            // Reverses the tag's byte order for GetFontData: 0x676C7966 becomes 0x66796C67.
            uint newTable = ((uint)byteValue << 24) + (byteValueInvert << 16) + (byteValueInvert2 << 8) + (byteValueInvert3);

            // A null buffer of size 0 asks only for the table size, and uint.MaxValue is treated
            // as a missing table.
            uint length = OtfParser.GetFontData(hdc, newTable, 0, null, 0);

            if (length != uint.MaxValue)
            {
                byte[] data = new byte[(int)length + 1];

                uint returnValue = OtfParser.GetFontData(hdc, newTable, 0, data, length);

                return data;
            }

            return null;
        }
    }
}
