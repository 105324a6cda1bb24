/*
 * Holds per-font rendering state: a matrix, a clipping box, a one-slot font-table array and a map
 * from slot index to decoded stream. ExtractStore fills the map from a resources dictionary, and
 * NavigateQueue reads it back. Glyph and name lookups are stubbed: SplitLine yields no glyph and
 * UncheckDrive always returns -1.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    class DomainCollection : ContextProvider
    {
        Dictionary<int, PdfStream> fontStreams;
        PdfMatrix renderMatrix;
        double[] clrBox;
        OtfEncodingRecordTable[] otfFonts;

        internal DomainCollection()
        { this.timerMap = QueueEditor.address;
          this.renderMatrix = new PdfMatrix();
          // The clip box starts as 0, 0, 1, 1; the setter stores the caller's array itself, so
          // later edits to that array show through here.
          clrBox = new double[] { 0, 0, 1, 1 };
          this.fontStreams = new Dictionary<int, PdfStream>();
          // One slot, left null here; ExtractOutline hands out this same array rather than a copy.
          this.otfFonts = new OtfEncodingRecordTable[1]; }

        // Get/set unit render matrix.
        internal PdfMatrix DisableLine
        { get {
                 return this.renderMatrix; }
          set { this.renderMatrix = value; } }

        // Gets/sets clipping box.
        internal double[] ReduceOptions
        { get { return this.clrBox; }
          set { this.clrBox = value; } }

        internal override OtfEncodingRecordTable[] ExtractOutline
        { get { return this.otfFonts; } }

        internal PdfStream NavigateQueue(int fontIndex)
        { PdfStream buildData = null;
          // A missing index yields null instead of throwing, so callers must check the result.
          if (this.fontStreams.ContainsKey(fontIndex))
          { buildData = this.fontStreams[fontIndex]; }
          return buildData; }

        internal override int UnregisterClient(int code)
        { if (code == 0xF000) code = 0;
          return code; }

        protected override GlyphDefinition SplitLine(
                                        int glyphCode,
                                        double fontSize,
                                        ExtensibleGraphicPath path)
        { return null; }

        internal override int UncheckDrive(string name)
        { return -1; }

        // Initialize streams.
        internal void ExtractStore(PdfCosDictionary resources)
        { for (int index = 0; index < this.firstUserData.Length; index++)
            { if (this.firstUserData[index] != null)
                { PdfCosStream streamData =
                    resources[ActionScope.CheckClient(1) + this.firstUserData[index]] as PdfCosStream;
                  // A missing key or a non-stream entry is skipped, leaving that index unmapped so
                  // NavigateQueue returns null for it; entries stored earlier for other indices
                  // stay.
                  if (streamData != null)
                    { this.fontStreams[index] = streamData.DecodedStream; } } } }

    }
}
