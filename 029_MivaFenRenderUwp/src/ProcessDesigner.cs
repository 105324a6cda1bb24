/*
 * Composites horizontal pixel spans onto a byte strip surface, whose rows are found as y minus
 * Bounds.Y1 and whose pixels take four bytes from 4*(x minus Bounds.X1). JoinIcon walks spans read
 * from a StreamLoader. AddEmulator first repacks 32-bit values into a reused scratch buffer.
 * ToggleControl copies rows from another strip surface through an optional gray mask. All three
 * pass each span to the inherited containerCount.DisableSelection.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Uwp {
    internal class ProcessDesigner: StoreHelper {
        private PdfStripRenderingSurface<byte> currentCaption;
        private byte[] filterCount;
        private const int filterInitialized = 0x10000;
        internal ProcessDesigner(PdfStripRenderingSurface<byte> currentCaption) {
            this.currentCaption = currentCaption;
            // Scratch space for 0x10000 pixels at four bytes each (262144 bytes); it is allocated
            // once and overwritten by every AddEmulator call, so a span wider than 0x10000 pixels
            // would index past its end.
            filterCount = new byte[4 * filterInitialized];
        }
        internal override void JoinIcon
            (StreamLoader currentCaption) {
                // All spans of one call share the row y0 taken from SelectConfig; the count comes
                // from AddEditor, and userDataToken is read from index 1 through n inclusive, so
                // index 0 is never used.
                var y0 = currentCaption.SelectConfig;
                var n = currentCaption.AddEditor();
                for (int i = 1; i <= n; ++i)
                {
                    var location = currentCaption.userDataToken[i];
                    containerCount.DisableSelection(this.currentCaption.Bitmap[y0 - this.currentCaption.Bounds.Y1], 4*(location.currentCaption - this.currentCaption.Bounds.X1), location.filterCount, currentCaption.dataInitialized, currentCaption.previousLine, location.filterInitialized);
                }
        }
        internal override void AddEmulator
        (int currentCaption, int filterCount, int filterInitialized, int[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession) {
            for (int i = 0; i < filterInitialized; ++i)
            {
                // Each 32-bit value is split so that its top byte lands last: 0x11223344 is stored
                // as 22 33 44 11 at offsets 4*i through 4*i+3.
                this.filterCount[4*i + 3] = (byte)((keywordsInstance[queryHeader + i] >> 24) & 0xff);
                this.filterCount[4*i + 0] = (byte)((keywordsInstance[queryHeader + i] >> 16) & 0xff);
                this.filterCount[4*i + 1] = (byte)((keywordsInstance[queryHeader + i] >> 8) & 0xff);
                this.filterCount[4*i + 2] = (byte)((keywordsInstance[queryHeader + i] >> 0) & 0xff);
            }

            // The "this." prefix is needed because the byte[] parameter named containerCount hides
            // the inherited member; the repacked span is read from offset 0 of the scratch buffer.
            this.containerCount.DisableSelection(
                            this.currentCaption.Bitmap[filterCount - this.currentCaption.Bounds.Y1],
                            4 * (currentCaption - this.currentCaption.Bounds.X1),
                            filterInitialized,
                            this.filterCount, 0,
                            containerCount, childSession);
        }
        internal override void ToggleControl(PdfRenderingSurface currentCaption,
        int filterCount, int filterInitialized, int keywordsInstance, int queryHeader,
        int containerCount, int childSession,
        IMaskRenderingSurface timerID, int previousVariable) {
            // The source must be a PdfStripRenderingSurface<byte>; for any other type the as-cast
            // yields null and reading Bitmap throws.
            var x = (currentCaption as PdfStripRenderingSurface<byte>).Bitmap;
            int coverage = filterCount;
            bool overlay = false;
            byte[][] alp;
            // Without a mask, a single row of Width bytes set to 255 serves every row, and
            // coverage is reset to 0 so that each row reads it from its start.
            if (timerID == null)
            {
                previousVariable = 0;
                coverage = 0;
                alp = new byte[1][] {new byte[currentCaption.Width]};
                for (int i=0; i<alp[0].Length; ++i)
                { alp[0][i] = 255; }
            }
            else
            {
                overlay = true;
                alp = (timerID as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            // With delta 0 every row uses alp[0]; with delta 1 mask row r pairs with source row r
            // counted from filterInitialized.
            int delta = overlay ? 1 : 0;
            for (int row = 0; row < queryHeader; ++row)
            {
                this.containerCount.DisableSelection(
                    this.currentCaption.Bitmap[row + childSession - this.currentCaption.Bounds.Y1],
                    4 * (containerCount - this.currentCaption.Bounds.X1),
                    keywordsInstance, x[row + filterInitialized - currentCaption.Bounds.Y1],
                    (filterCount - currentCaption.Bounds.X1) * 4, alp[row*delta], coverage);
            }
        }
    }
}
