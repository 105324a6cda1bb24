/*
 * Keeps a per-character map of glyph content streams, plus a glyph matrix and glyph bounds, for a
 * font type based on DeploymentCollection. CopyDeployment fills the map from a dictionary of glyph
 * procedures, and HideMenuItem reads it back by character code, so HideMenuItem returns null until
 * CopyDeployment has run. FreeConnection returns no outline and SplitSelection finds no name.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core.Fonts;

    internal class PathOptions : DeploymentCollection
    {
        /// <summary>
        /// Glyph content streams by character code.
        /// </summary>
        private Dictionary<int, MivaFen.Core.PdfStream> glyphStreams;

        /// <summary>
        /// Glyph transformation matrix.
        /// </summary>
        private PdfMatrix glyphMatrix;

        /// <summary>
        /// Glyph bounding box.
        /// </summary>
        private double[] glyphBounds;

        /// <summary>
        /// Encoding tables.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] encodingTables;

        internal PathOptions()
        {
            sessionList = FunctionSite.logPosition;

            glyphMatrix = new PdfMatrix();
            // These default bounds of 0, 0, 1, 1 stay in place until the FreePlugin setter
            // replaces the array.
            glyphBounds = new double[] { 0, 0, 1, 1 };
            glyphStreams = new Dictionary<int, MivaFen.Core.PdfStream>();
            // This is a one-slot array that this class never fills; DisconnectProject hands out
            // the same array.
            encodingTables = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix SplitControl
        {
            get
            {
                return glyphMatrix;
            }

            set
            {
                glyphMatrix = value;
            }
        }

        internal double[] FreePlugin
        {
            get
            {
                return glyphBounds;
            }

            set
            {
                glyphBounds = value;
            }
        }

        internal override OtfEncodingRecordTable[] DisconnectProject
        {
            get { return encodingTables; }
        }

        internal MivaFen.Core.PdfStream HideMenuItem(int code)
        {
            MivaFen.Core.PdfStream glyphStream = null;

            if (glyphStreams.ContainsKey(code))
            {
                glyphStream = glyphStreams[code];
            }

            return glyphStream;
        }

        /// <summary>
        /// Only 0xF000 is changed, to 0; any other code, such as 0xF041, passes through unchanged.
        /// </summary>
        internal override int ProcessContext(int code)
        {
            if (code == 0xF000)
            {
                code = 0;
            }
            return code;
        }

        protected override GlyphDefinition FreeConnection(int code, double size)
        {
            return null;
        }

        internal override int SplitSelection(string name)
        {
            return -1;
        }

        internal void CopyDeployment(PdfCosDictionary glyphProcedures)
        {
            // The index into rootLock becomes the character code. Null entries and lookups that
            // are not a PdfCosStream are skipped, so those codes read as null. Calling this again
            // overwrites matching codes but keeps entries it does not touch.
            for (int i = 0; i < rootLock.Length; i++)
            {
                if (rootLock[i] != null)
                {
                    PdfCosStream stream = glyphProcedures[ActionDictionary.FindView(1) + rootLock[i]] as PdfCosStream;

                    if (stream != null)
                    {
                        glyphStreams[i] = stream.DecodedStream;
                    }
                }
            }
        }
    }
}
