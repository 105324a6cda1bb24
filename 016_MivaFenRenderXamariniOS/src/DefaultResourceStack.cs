namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using System.Collections.Generic;
    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    /// <summary>
    /// Represents an implementation of the ResourceStack class.
    /// </summary>
	internal class DefaultResourceStack : ResourceStack
    {
        /// <summary>
        /// Keyed by the index into queryHeader that supplied the descriptor key, not by a PDF
        /// object number; filled only by LoadFontStreams.
        /// </summary>
        private Dictionary<int, PdfStream> fontStreams;

        private PdfMatrix colorMap; //default color map values for all components.

        private double[] decodeValues;

        private OtfEncodingRecordTable[] encodingTables;

        #region constructors and destructor
        /// <summary>
        /// Creates an instance of the DefaultResourceStack class.
        /// </summary>
        internal DefaultResourceStack()
            : base()
        {
            this.currentCancel = ProjectConverter.containerSet;

            this.colorMap = new PdfMatrix();
            // Two (min, max) pairs of 0 to 1, so each component passes through unchanged.
            this.decodeValues = new double[4] { 0, 1, 0, 1 };

            this.fontStreams = new Dictionary<int, PdfStream>();

            // Holds one slot that nothing here fills, so DetachTeltanex returns a one-element array
            // whose entry stays null.
            this.encodingTables = new OtfEncodingRecordTable[1];
        }
        #endregion

        #region properties region
        /// <summary>
        /// Gets the PdfMatrix object representing the default color map values for all color components.
        /// </summary>
        internal PdfMatrix ColorMap
        {
            get { return this.colorMap; }
            set { this.colorMap = value; }
        }

        /// <summary>
        /// Gets the array of decode values for all color components.
        /// </summary>
        internal double[] DecodeValues
        {
            get { return this.decodeValues; }
            set { this.decodeValues = value; }
        }

		internal override OtfEncodingRecordTable[] DetachTeltanex
        {
            get { return this.encodingTables; }
        }
        #endregion

        /// <summary>
        /// Gets the PdfStream object that matches the specified font object ID.
        /// </summary>
        /// <param name="objId">
        /// An Int32 value that represents the ID number of the font wanted.
        /// </param>
        /// <returns>
        /// A reference to a PdfStream object representing the embedded font program, or null if a suitable font was not found.
        /// </returns>
        internal PdfStream GetFontStream(int objId)
        {
            PdfStream result = null;

            // An unknown ID yields null rather than throwing.
            if (this.fontStreams.ContainsKey(objId))
            {
                result = this.fontStreams[objId];
            }

            return result;
        }

        internal override int DeployControl(int code)
        {
            // Code 0xF000, the start of the symbol-font range, maps to 0; every other code is
            // returned unchanged.
            if (code == 0xF000)
            {
                code = 0;
            }
            return code;
        }

        protected override GlyphDefinition TestForm(int code, double size, ExtensibleGraphicPath path)
        {
            return null;
        }

        internal override int TestBookmark(string name)
        {
            return -1;
        }        

        internal void LoadFontStreams(PdfCosDictionary fontDescriptor)
        {
            // Null entries in queryHeader are skipped, so their indexes get no stream.
            for (int i = 0; i < this.queryHeader.Length; i++)
            {
                if (this.queryHeader[i] != null)
                {
                    // Each descriptor key is a shared prefix plus one suffix; only entries that
                    // are streams are decoded and stored, so a missing or non-stream entry leaves
                    // that index out.
                    PdfCosStream fontFileStream = fontDescriptor[ToolbarService.NavigateProcess(1) + this.queryHeader[i]] as PdfCosStream;

                    if (fontFileStream != null)
                    {
                        // Assigning by indexer replaces any stream stored by an earlier call
                        // instead of throwing on a duplicate key.
                        this.fontStreams[i] = fontFileStream.DecodedStream;
                    }
                }
            }
        }
    }
}
