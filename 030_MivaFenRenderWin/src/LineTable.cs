/*
 * Keeps per-character content streams taken from a PDF dictionary, plus a font matrix and bounding
 * box that are exposed as ClonePage and SplitForm. FindEmulator fills the stream map, keyed by
 * position in the inherited session array. DisposePane reads that map back, so streams are only
 * available after FindEmulator has run. The outline and name lookups it overrides answer with null
 * and -1.
 */
namespace MivaFen.Render.Win
{
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    internal class LineTable : DomainManager
    {
        #region Private Fields
        private PdfMatrix fontMatrix;
        private double[] fontBoundingBox;
        private OtfEncodingRecordTable[] encodingRecords;
        private Dictionary<int, PdfStream> glyphStreams;
        #endregion

        #region Constructor
        internal LineTable()
        {
            pathPosition = PackageResolver.sessionSet;
            fontMatrix = new PdfMatrix();
            // Defaults to the unit square until SplitForm replaces it.
            fontBoundingBox = new double[] { 0, 0, 1, 1 };
            glyphStreams = new Dictionary<int, PdfStream>();
            // One slot, left null; OpenEmulator hands out this same array rather than a copy.
            encodingRecords = new OtfEncodingRecordTable[1];
        }
        #endregion

        #region Properties

        internal PdfMatrix ClonePage
        {
            get
            {
                return fontMatrix;
            }
            set
            {
                fontMatrix = value;
            }
        }

        internal double[] SplitForm
        {
            get
            {
                return fontBoundingBox;
            }
            set
            {
                fontBoundingBox = value;
            }
        }

        internal override OtfEncodingRecordTable[] OpenEmulator
        {
            get
            {
                return encodingRecords;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns null for any code FindEmulator did not store, which includes every code before
        /// FindEmulator has run.
        /// </summary>
        internal PdfStream DisposePane(int charCode)
        {
            PdfStream result = null;

            if (glyphStreams.ContainsKey(charCode))
            {
                result = glyphStreams[charCode];
            }

            return result;
        }

        /// <summary>
        /// Only 61440 is changed, to 0; every other code, negatives included, comes back as given.
        /// </summary>
        internal override int InsertServer(int charCode)
        {
            if (charCode == 61440)
            {
                charCode = 0;
            }

            return charCode;
        }

        protected override GlyphDefinition OrderRegistry(int charCode, double size, ExtensibleGraphicPath path)
        {
            return null;
        }

        internal override int PrintFile(string name)
        {
            return -1;
        }

        /// <summary>
        /// The map key is the position i in session, not the name. Null entries, and names whose
        /// dictionary value is not a PdfCosStream, add nothing. A repeated call overwrites streams
        /// stored earlier for the same position.
        /// </summary>
        internal void FindEmulator(PdfCosDictionary dictionary)
        {
            for (int i = 0; i < session.Length; i++)
            {
                if (session[i] != null)
                {
                    PdfCosStream stream = dictionary[PartitionAttribute.ListMethod(42022) + session[i]] as PdfCosStream;

                    if (stream != null)
                    {
                        glyphStreams[i] = stream.DecodedStream;
                    }
                }
            }
        }
        #endregion
    }
}
