/*
 * Holds the state of a font whose glyphs are given as content streams: a font matrix, a bounding
 * box and a table that maps each character code to a decoded glyph-procedure stream. FindPath
 * fills that table from a procedures dictionary, using the inherited timerCount entries as names.
 * CheckTreeNode later looks a code up in that table. No outline is built here: ViewClient returns
 * null, and a name lookup returns -1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal class AssistantScope : OptionsScope
    {
        private System.Collections.Generic.Dictionary<int, PdfStream> glyphProcedures;
        private PdfMatrix fontMatrix;
        private double[] fontBoundingBox;
        private OtfEncodingRecordTable[] encodingRecords;

        internal AssistantScope()
        {
            rootUserData = TextFileFactory.previousQuery;
            fontMatrix = new PdfMatrix();
            // Defaults to the unit square (0,0)-(1,1) until UnregisterActivator is assigned.
            fontBoundingBox = new double[4]
            {
                0,
                0,
                1,
                1
            };
            glyphProcedures = new System.Collections.Generic.Dictionary<int, PdfStream>();
            encodingRecords = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix FormatAspect
        {
            get { return fontMatrix; }
            set { fontMatrix = value; }
        }

        internal double[] UnregisterActivator
        {
            get { return fontBoundingBox; }
            set { fontBoundingBox = value; }
        }

        internal override OtfEncodingRecordTable[] UncheckQueue
        {
            get { return encodingRecords; }
        }

        /// <summary>
        /// Returns null when no stream was stored for the code, for example a code that FindPath
        /// skipped.
        /// </summary>
        internal PdfStream CheckTreeNode(int code)
        {
            PdfStream procedure = null;
            if (glyphProcedures.ContainsKey(code))
            {
                procedure = glyphProcedures[code];
            }
            return procedure;
        }

        /// <summary>
        /// Maps code 0xF000 to 0 and leaves every other code unchanged, so 0x41 stays 0x41.
        /// </summary>
        internal override int GenerateMenu(int code)
        {
            if (code == 0xF000)
            {
                code = 0;
            }
            return code;
        }

        protected override GlyphDefinition ViewClient(int code, double size, ExtensibleGraphicPath path)
        {
            return null;
        }

        internal override int UnregisterDomain(string glyphName)
        {
            int code = -1;
            return code;
        }

        /// <summary>
        /// For each code i with a non-null timerCount entry, looks up that entry, prefixed with
        /// AssistantSerializer.CopyClient(1), in procedures. A stream value is stored under key i
        /// and replaces any earlier one. A missing entry or a non-stream value leaves that code
        /// untouched.
        /// </summary>
        internal void FindPath(PdfCosDictionary procedures)
        {
            for (int i = 0; i < timerCount.Length; i++)
            {
                if (timerCount[i] != null)
                {
                    PdfCosStream procedureStream = procedures[AssistantSerializer.CopyClient(1) + timerCount[i]] as PdfCosStream;
                    if (procedureStream != null)
                    {
                        glyphProcedures[i] = procedureStream.DecodedStream;
                    }
                }
            }
        }
    }
}
