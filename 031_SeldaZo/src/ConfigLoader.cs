/*
 * Keeps a font's per-code glyph programs, read from a PDF CharStrings dictionary, together with a
 * matrix and a four-number array that callers may read or replace. FreeAssistant only finds
 * entries after GenerateSelection has filled the dictionary from the inherited optionsLength
 * names. ResolveView folds code 0xF000 to 0. The base class's glyph-definition lookup returns null
 * here, and its name lookup returns -1.
 */
namespace SeldaZo
{
    using System.Collections.Generic;
    using MivaFen.Core.Cos;
    using MivaFen.Core;
    using MivaFen.Graphics;
    using ProjectProperties = MivaFen.Rendering.Core.ExtensibleGraphicPath;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core.Fonts;

    /// <summary>
    /// Represnets the extended PDF cff font.
    /// </summary>
    internal class ConfigLoader : DriveLayout
    {
        /// <summary>
        /// Decoded glyph data keyed by the position of its name in optionsLength. Only
        /// GenerateSelection fills it.
        /// </summary>
        private Dictionary<int, PdfStream> keywordsPosition;

        private PdfMatrix generatorMap;

        private double[] generatorSet;

        private OtfEncodingRecordTable[] lockInitialized;

        internal ConfigLoader()
        {
            fontEnabled = ViewList.handlerCollection;
            generatorMap = new PdfMatrix();
            // Starts as 0, 0, 1, 1. The CleanPage setter replaces the whole array reference rather
            // than copying values into it.
            generatorSet = new double[4] { 0, 0, 1, 1 };
            keywordsPosition = new Dictionary<int, PdfStream>();
            // A single slot that this class never assigns; ChangePane hands out this same array.
            lockInitialized = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix CloseServer
        {
            get
            {
                return generatorMap;
            }
            set
            {
                generatorMap = value;
            }
        }

        internal double[] CleanPage
        {
            get
            {
                return generatorSet;
            }
            set
            {
                generatorSet = value;
            }
        }

        internal override OtfEncodingRecordTable[] ChangePane
        {
            get
            {
                return lockInitialized;
            }
        }

        /// <summary>
        /// Returns null when the code has no entry, for example before GenerateSelection ran or
        /// when the stream under that name was missing.
        /// </summary>
        internal PdfStream FreeAssistant(int code)
        {
            PdfStream cc = null;

            if (keywordsPosition.ContainsKey(code))
            {
                cc = keywordsPosition[code];
            }

            return cc;
        }

        /// <summary>
        /// Only 0xF000 is changed; every other code, including 0xF001, comes back as given.
        /// </summary>
        internal override int ResolveView(int code)
        {
            if (code == 0xF000)
            {
                code = 0;
            }

            return code;
        }

        protected override GlyphDefinition AttachConfig(int glyphID, double textSize, ProjectProperties message)
        {
            // Not needed for PDF.
            return null;
        }

        internal override int RebuildNode(string glyphName)
        {
            // Not needed for PDF.
            return -1;
        }

        /// <summary>
        /// The lookup key is the EnableMenuItem(1) result followed by the name. Null names and
        /// values that are not streams leave no entry. A repeated run overwrites index i, so a name
        /// at position 65 is always stored under 65.
        /// </summary>
        internal void GenerateSelection(PdfCosDictionary charStrings)
        {
            for (int i = 0; i < optionsLength.Length; i++)
            {
                if (optionsLength[i] != null)
                {
                    PdfCosStream stream = charStrings[ProjectAttribute.EnableMenuItem(1) + optionsLength[i]] as PdfCosStream;

                    if (stream != null)
                    {
                        // NOTE: We need to decode the glyph data.
                        keywordsPosition[i] = stream.DecodedStream;
                    }
                }
            }
        }
    }
}
