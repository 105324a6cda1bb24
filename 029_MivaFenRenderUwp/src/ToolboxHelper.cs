/*
 * Holds a font whose glyphs are PDF streams looked up by character code, rather than decrypted
 * programs. ToggleAssistant fills the code-to-stream map from a dictionary keyed by the inherited
 * glyph names, and ShowCondition reads it back. The matrix and the four-number box are plain
 * settable state; the box defaults to { 0, 0, 1, 1 }.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    internal class ToolboxHelper : ServerProvider
    {
        /// <summary>
        /// Decoded streams keyed by character code, filled only by ToggleAssistant.
        /// </summary>
        private Dictionary<int, PdfStream> uriAvailable;
        private PdfMatrix propStoreEnabled;
        private double[] windowSet;
        private OtfEncodingRecordTable[] nameList;

        internal ToolboxHelper()
        {
            this.reasonCollection = WindowLoader.idToken;
            this.propStoreEnabled = new PdfMatrix();
            this.windowSet = new double[4] { 0, 0, 1, 1 };
            this.uriAvailable = new Dictionary<int, PdfStream>();

            // One-slot array whose slot is left null here.
            this.nameList = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix EditOutline
        {
            get
            {
                return this.propStoreEnabled;
            }
            set
            {
                this.propStoreEnabled = value;
            }
        }

        internal double[] SearchTextFile
        {
            get
            {
                return this.windowSet;
            }
            set
            {
                this.windowSet = value;
            }
        }

		internal override OtfEncodingRecordTable[] AddFunction
        {
            get
            {
                return this.nameList;
            }
        }

		internal PdfStream ShowCondition(int rootPath)
        {
            PdfStream imgSource = null;

            if (this.uriAvailable.ContainsKey(rootPath))
            {
                imgSource = this.uriAvailable[rootPath];
            }

            return imgSource;
        }

        /// <summary>
        /// Code 0xF000 maps to 0; every other code maps to itself.
        /// </summary>
        internal override int SplitRegistry(int rootPath)
        {
            if (rootPath == 0xF000)
            {
                rootPath = 0;
            }

            return rootPath;
        }

        /// <summary>
        /// Returns null, so no glyph outline is built through this path.
        /// </summary>
        protected override GlyphDefinition CopyComponent(int rootPath, double activeTimer, ExtensibleGraphicPath wrapperMap)
        {
            return null;
        }

        /// <summary>
        /// Every name lookup fails with -1.
        /// </summary>
        internal override int GenerateEditor(string rootPath)
        {
            return -1;
        }

        /// <summary>
        /// For each code that has a name in captionHeader, looks up the key "/" + name. Only values
        /// that are streams are kept, each stored as its decoded stream, and a code seen again
        /// overwrites its earlier entry.
        /// </summary>
        internal void ToggleAssistant(PdfCosDictionary rootPath)
        {
            for (int i = 0; i < this.captionHeader.Length; i++)
            {
                if (this.captionHeader[i] != null)
                {
                    PdfCosStream charProcStream = rootPath[@"/" + this.captionHeader[i]] as PdfCosStream;

                    if (charProcStream != null)
                    {
                        this.uriAvailable[i] = charProcStream.DecodedStream;
                    }
                }
            }
        }
    }
}
