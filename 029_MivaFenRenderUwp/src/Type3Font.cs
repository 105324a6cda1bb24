/*
 * Holds the data of a Type 3 font: a font matrix, a bounding box and one content stream per glyph
 * slot. LoadCharProcs fills the streams from a charStrings dictionary using the inherited
 * GlyphNames array, and GetCharProc looks them up by code. GetGlyphIndex maps character codes to
 * those slots. LoadCharProcs therefore has to run after GlyphNames is filled.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    internal class Type3Font : FontProgram
    {
        private readonly Dictionary<int, PdfStream> _charProcs;
        private PdfMatrix _fontMatrix = new PdfMatrix();
        /// <summary>
        /// Defaults to the unit square from (0, 0) to (1, 1) until FontBBox is assigned.
        /// </summary>
        private double[] _fontBBox = {0, 0, 1, 1};

        /// <summary>
        /// A one-element array whose single slot is never filled here.
        /// </summary>
        private OtfEncodingRecordTable[] _encodingRecords = new OtfEncodingRecordTable[1];
        internal Type3Font()
        {
            _programType = FontProgramType.Type3;
            _fontMatrix = new PdfMatrix();
            _fontBBox = new double[] {0, 0, 1, 1};
            _charProcs = new Dictionary<int, PdfStream>();
            _encodingRecords = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix FontMatrix
        {
            get { return _fontMatrix; }
            set { _fontMatrix = value; }
        }

        internal double[] FontBBox
        {
            get { return _fontBBox; }
            set { _fontBBox = value; }
        }

        internal override OtfEncodingRecordTable[] EncodingRecords
        {
            get { return _encodingRecords; }
        }

        /// <summary>
        /// Returns null for any code with no stream loaded.
        /// </summary>
        internal PdfStream GetCharProc(int charCode)
        {
            PdfStream subst = null;

            if (_charProcs.ContainsKey(charCode))
            {
                subst = _charProcs[charCode];
            }

            return subst;
        }

        internal override int GetGlyphIndex(int charCode)
        {
            // 0xF000 is treated as code 0; every other code is used unchanged as its own index.
            if (charCode == 0xF000)
            {
                charCode = 0;
            }
            return charCode;
        }

        protected override GlyphDefinition BuildGlyph(int code, double advWidth, ExtensibleGraphicPath path)
        {
            return null;
        }

        internal override int GetGlyphIndexByName(string glyphName)
        {
            return -1;
        }

        /// <summary>
        /// Each stream is keyed by its position in GlyphNames, not by its name: if GlyphNames[65]
        /// is "A", the stream under "/A" becomes char proc 65. Null names and entries that are not
        /// streams are skipped, so GetCharProc returns null for those codes.
        /// </summary>
        internal void LoadCharProcs(PdfCosDictionary charStrings)
        {
            for (var i = 0; i < GlyphNames.Length; i++)
            {
                if (GlyphNames[i] != null)
                {
                    var cosStream = charStrings["/" + GlyphNames[i]] as PdfCosStream;
                    if (cosStream != null)
                    {
                        _charProcs[i] = cosStream.DecodedStream;
                    }
                }
            }
        }
    }
}
