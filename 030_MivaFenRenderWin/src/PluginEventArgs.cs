using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    /// <exclude />
    internal class PluginEventArgs : DatabaseSerializer
    {
        /// <summary> Embedded font programs</summary>
        private Dictionary<int, PdfStream> fontPrograms;

        /// <summary> Matrix </summary>
        private PdfMatrix matrix;

        /// <summary> Default values </summary>
        private double[] defaultValues;

        /// <summary> Encoding record tables </summary>
        private OtfEncodingRecordTable[] encodingTables;

        /// <summary>
        /// Initializes new instance of the PluginEventArgs class.
        /// </summary>
        internal PluginEventArgs()
        {
            // The header is assigned from a shared static value on every construction.
            generatorHeader = DatabaseSet.urlInitialized;
            matrix = new PdfMatrix();
            // Four defaults are stored, the first two 0 and the last two 1.
            defaultValues = new double[] { 0, 0, 1, 1 };
            fontPrograms = new Dictionary<int, PdfStream>();
            // The table array has one slot and starts with that slot null.
            encodingTables = new OtfEncodingRecordTable[1];
        }
        /// <summary>Gets or sets the matrix.</summary>
        internal PdfMatrix InsertProcess
        {
            get
            {
                return matrix;
            }
            set
            {
                matrix = value;
            }
        }

        /// <summary> Gets or sets the default values.</summary>
        internal double[] IncreasePlugin
        {
            get
            {
                return defaultValues;
            }
            set
            {
                defaultValues = value;
            }
        }

        /// <summary> Gets the encoding record tables. </summary>
        internal override OtfEncodingRecordTable[] EditContext
        {
            get
            {
                return encodingTables;
            }
        }

        /// <summary>
        /// Retrieves the embedded font program stream at the given index.
        /// </summary>
        /// <param name="index">The index of the requested font program stream.</param>
        internal PdfStream SplitImage(int index)
        {
            PdfStream fontProgram = null;

            // Returns null when no program was loaded at this index, so callers must check.
            if (fontPrograms.ContainsKey(index))
            {
                fontProgram = fontPrograms[index];
            }

            return fontProgram;
        }


        /// <summary> Maps character code 0xF000 to 0. </summary>
        internal override int RegisterToolbox(int characterCode)
        {
            // 0xF000 is folded onto code 0; every other code passes through unchanged.
            if (characterCode == 0xf000)
            {
                characterCode = 0;
            }

            return characterCode;
        }

        /// <summary> Returns no glyph outline. </summary>
        protected override GlyphDefinition CleanDatabase(int glyphIndex, double matchLimit, ExtensibleGraphicPath resultGraphicPath)
        {
            return null;
        }
        /// <summary> Returns -1; glyph names are not resolved. </summary>
        internal override int HideWindow(string glyphName)
        {

            return -1;
        }

        /// <summary> Loads the embedded font program streams from the font dictionary. </summary>
        /// <param name="fontDictionary">The COS font dictionary from which to get the font programs.</param>
        internal void DeployQueue(PdfCosDictionary fontDictionary)
        {
            // Null entries in lastPropStore are skipped; each remaining entry is appended to a
            // common key prefix to look up a stream in the font dictionary.
            for (int i = 0; i < lastPropStore.Length; i++)
            {
                if (lastPropStore[i] != null)
                {
                    PdfCosStream fontProgram = fontDictionary[ProjectList.DeployAspect(42022) + lastPropStore[i]] as PdfCosStream;
                    if (fontProgram != null)
                    {
                        // The decoded stream is stored under the same index as its lastPropStore
                        // entry; entries that are not streams are left absent.
                        fontPrograms[i] = fontProgram.DecodedStream;
                    }
                }
            }
        }
    }
}
