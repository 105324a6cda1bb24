/*
 * Holds fixed lookup tables that PdfIdentityCidFontType2 reads to build a Type0 font dictionary
 * and its font descriptor. FontNames is indexed by the font face number directly. Every other
 * table has eight rows and is indexed by the face number divided by four, so each group of four
 * consecutive names shares one row. The strings are passed to the COS object constructors as they
 * stand.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    internal class CjkFontData
    {
        public CjkFontData()
        {
        }

        /// <summary>
        /// Thirty-two names. The face number selects the entry, so valid faces run from 0 through
        /// 31, and the chosen name becomes both FontName and BaseFont.
        /// </summary>
        internal static string[] FontNames = new string[] { "TimesNewRomanPSMT", "TimesNewRomanPS-BoldMT", "TimesNewRomanPS-ItalicMT", "TimesNewRomanPS-BoldItalicMT",
                "Helvetica", "Helvetica-Bold", "Helvetica-Oblique", "Helvetica-BoldOblique", "Courier", "Courier-Bold", "Courier-Oblique", "Courier-BoldOblique",
                "Symbol", "ZapfDingbats", "Verdana", "Verdana,Bold", "Verdana,Italic", "Verdana,BoldItalic", "Tahoma", "Tahoma,Bold", "Times-Roman", "Times-Bold", "Times-Italic",
                "Times-BoldItalic", "Arial-Roman", "Arial-Bold", "Arial-Italic", "Arial-BoldItalic", "ArialMT", "Arial-BoldMT", "Arial-ItalicMT", "Arial-BoldItalicMT" };

        /// <summary>
        /// Each row holds four strings, used in order as Registry, Ordering, Supplement (as a raw
        /// string) and the Panose value under the descriptor's Style entry.
        /// </summary>
        internal static string[][] CidSystemInfo = new string[][]
        {
                new string[] { "WXNpY", "NS0vL", "yIC0obm", "WcyAtMSA" },
                new string[] { "WXNpY", "NS0vL", "yIC0obm", "WcyAtMSA4F" },
                new string[] { "WXNpY", "NS0vL", "yIC0obm", "WcyAtMSA" },
                new string[] { "WXNpY", "IydHRW", "yIC0obm", "WcyAtMSA" },
                new string[] { "WXNpY", "IydHRW", "yIC0obm", "WcyAtMSA4F" },
                new string[] { "WXNpY", "UKW", "yIC0obm", "WcyAtMSA" },
                new string[] { "WXNpY", "UKW", "yIC0obm", "WcyAtMSA4F" },
                new string[] { "WXNpY", "NS43c", "yIC0obm", "WcyAtMSA4F" },
        };

        /// <summary>
        /// Becomes the Type0 font's Encoding name.
        /// </summary>
        internal static string[] Encodings = new string[] {
            "6F72706C", "6F72706C", "746C6F72",
            "636D6174", "636D6174", "6E6F6976",
            "6E6F6976", "6F6C6967" };

        /// <summary>
        /// Written unchanged as the raw W entry of the descendant font.
        /// </summary>
        internal static string[] Widths = new string[]
        {
            "5C30355C6F665C62615C6F665C303", "5C30355C6F665C62615C6F665C303", "5C30355C6F665C62615C6F665C303",
            "575C303C5C636F345C6E635C73735C", "575C303C5C636F345C6E635C73735C", "5C31325C30325C30365C33375C30385C",
            "5C31325C30325C30365C33375C30385C", "5C31625C31655C30625C31325C31375C31655C"
        };

        /// <summary>
        /// Written as the descriptor's Flags value.
        /// </summary>
        internal static int[] Flags = new int[] { 4, 6, 34, 4, 6, 4, 6, 6 };

        /// <summary>
        /// Stored as a raw FontBBox string. LoadFontMetrics turns it into numbers only when it
        /// splits into exactly four tokens.
        /// </summary>
        internal static string[] FontBBoxes = new string[]
        {
            "49303630537365556F", "4A3A55332D3A623A38", "50825565555F617264735729", "4A26242630615F6B676C", "4858555F434532566F6169", "49466F5F636176", "50434F7B8B6C4B74", "50434F7B8B6C4B747C"
        };

        /// <summary>
        /// Column order is ItalicAngle, Ascent, Descent, Leading, CapHeight, XHeight, StemV, StemH,
        /// AvgWidth, MaxWidth and MissingWidth. FontAscent also reads column 4.
        /// </summary>
        internal static double[][] Metrics = new double[][]
        {
            new double[] { 0, 875, -125, 250, 718, 500, 93, 93, 689, 1000, 500 },
            new double[] { 0, 857, -143, 250, 718, 500, 93, 93, 702, 1000, 500 },
            new double[] { 0, 1317, -340, 250, 742, 501, 80, 0, 500, 1000, 500 },
            new double[] { 0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500 },
            new double[] { 0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500 },
            new double[] { 0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500 },
            new double[] { 0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500 },
            new double[] { 0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500 }
        };
    }
}
