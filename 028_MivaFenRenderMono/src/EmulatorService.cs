/*
 * Keeps, for one font, decoded glyph content streams keyed by glyph code, along with a font matrix
 * and a bounding box that callers read and replace through UnregisterControl and SelectDisk.
 * QuoteMenuItem is the only member of this class that fills the stream table, so it has to run
 * before UpdateDockingPane can return anything other than null. The base converter overrides give
 * fixed answers: HideDialog builds no glyph definition, ClearMenuItem returns -1 for every name,
 * and InsertCondition folds code 61440 onto 0.
 */
#region Using Directives

using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

#endregion Using Directives

namespace MivaFen.Render.Mono
{
    internal class EmulatorService : NetworkConverter
    {
        #region Private Fields

        /// <summary>
        /// Keyed by the index of the previousSyncObject entry the stream was found for.
        /// </summary>
        private Dictionary<int, PdfStream> glyphStreams;
        private PdfMatrix fontMatrix;
        private double[] fontBBox;
        private OtfEncodingRecordTable[] encodingTables;

        #endregion Private Fields

        #region Internal Constructors

        internal EmulatorService()
        {
            syncObjectEnabled = ContextAttribute.valuesList;
            fontMatrix = new PdfMatrix();
            // The bounding box defaults to the unit square from (0, 0) to (1, 1) until SelectDisk
            // replaces it.
            fontBBox = new double[] { 0, 0, 1, 1 };
            glyphStreams = new Dictionary<int, PdfStream>();
            // One slot, which ReplaceDirectory hands out as is; no code in this class fills it.
            encodingTables = new OtfEncodingRecordTable[1];
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal PdfMatrix UnregisterControl
        {
            get
            {
                return fontMatrix;
            }
            set
            {
                fontMatrix = value;
            }
        } // FontMatrix

        internal double[] SelectDisk
        {
            get
            {
                return fontBBox;
            }
            set
            {
                fontBBox = value;
            }
        } // FontBBox

        internal override OtfEncodingRecordTable[] ReplaceDirectory
        {
            get
            {
                return encodingTables;
            }
        }
        #endregion Internal Properties

        #region Internal Methods
        /// <summary>
        /// Returns null when QuoteMenuItem stored no stream for glyphCode.
        /// </summary>
        internal PdfStream UpdateDockingPane(int glyphCode)
        {
            PdfStream stream = null;
            if (glyphStreams.ContainsKey(glyphCode))
            {
                stream = glyphStreams[glyphCode];
            }
            return stream;
        }

        /// <summary>
        /// Every other code passes through unchanged, so 65 returns 65 while 61440 returns 0.
        /// </summary>
        internal override int InsertCondition(int code)
        {
            if (code == 61440)
            {
                code = 0;
            }
            return code;
        }

        protected override GlyphDefinition HideDialog(int glyphCode, double fontSize, ExtensibleGraphicPath path)
        {
            return null;
        }

        internal override int ClearMenuItem(string glyphName)
        {
            return -1;
        }

        /// <summary>
        /// For each non-null entry in previousSyncObject, the key is ServerInfo.FreeNetwork(41059)
        /// followed by that entry. Only values that are PdfCosStream are kept, stored under the
        /// entry's index and replacing any earlier stream there. Entries without a matching stream
        /// leave their slot unset.
        /// </summary>
        internal void QuoteMenuItem(PdfCosDictionary charProcs)
        {
            for (int i = 0; i < previousSyncObject.Length; i++)
            {
                if (previousSyncObject[i] != null)
                {
                    PdfCosStream stream = charProcs[ServerInfo.FreeNetwork(41059) + previousSyncObject[i]] as PdfCosStream;
                    if (stream != null)
                    {
                        glyphStreams[i] = stream.DecodedStream;
                    }
                }
            }
        }
        #endregion Internal Methods
    }
}
