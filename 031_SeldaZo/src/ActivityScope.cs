/*
 * Packed 32-bit colours become two-byte grey-and-alpha pixels, which are passed row by row to
 * rootValues.ReplacePartition for writing into the TeltanexManager held in previousName.
 * PublishConnection converts a run of colours through the shared nextLog scratch buffer and then
 * writes it once. FindStub writes the spans of a NodeTree row, and LoadEditor copies rows from
 * another two-byte surface with an optional mask. Destination offsets are taken relative to the
 * surface Bounds.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
    /// <summary>
    /// Writes grey plus alpha at 2 bytes per pixel into a TeltanexManager strip.
    /// </summary>
    internal class ActivityScope : ConfigTable
    {
        /// <summary>
        /// Destination surface; its Bitmap rows are indexed by y minus Bounds.Y1, and each pixel
        /// takes two bytes.
        /// </summary>
        private TeltanexManager previousName;
        /// <summary>
        /// Scratch row reused by every PublishConnection call, so a run must be at most versionList
        /// pixels to fit.
        /// </summary>
        private byte[] nextLog;
        private const int versionList = 65536;

        internal ActivityScope(TeltanexManager previousName)
        {
            this.previousName = previousName;
            this.nextLog = new byte[2 * versionList];
        }

        internal override int DeployTextFile(int previousName)
        {
            // The top byte becomes alpha and the other three bytes are averaged with truncating
            // integer division. Example: 0x80FF0000 gives (255+0+0)/3 = 85, so the result is
            // 0x8055.
            byte textZero = (byte)((previousName >> 24) & 0xFF);
            byte lockSys = (byte)((previousName >> 16) & 0xFF);
            byte ctxGs = (byte)((previousName >> 8) & 0xFF);
            byte options = (byte)((previousName) & 0xFF);
            byte stockEns = (byte)((lockSys + ctxGs + (int)options) / 3);

            return ((textZero << 8) | stockEns);
        }

        internal override void FindStub(NodeTree previousName)
        {
            int tabSize = previousName.SaveSolution;
            int stackSnd = previousName.OpenXmlFile();
            // Entries are read from index 1 up to and including the count OpenXmlFile returns;
            // index 0 is not read here.
            for (int i = 1; i <= stackSnd; i++)
            {
                PluginCollection testsMap = previousName.queryInitialized[i];
                // The byte offset is the span's x relative to Bounds.X1, times two bytes per
                // pixel.
                rootValues.ReplacePartition(this.previousName.Bitmap[tabSize - this.previousName.Bounds.Y1], (testsMap.previousName - this.previousName.Bounds.X1) * 2,
                    testsMap.nextLog, previousName.keywordsSet, previousName.fontCollection, testsMap.versionList);
            }
        }

        internal override void PublishConnection(int previousName, int nextLog, int versionList, int[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
        {
            byte minus, addition, multiply, divide;

            // Fills the scratch from index 0 with grey then alpha for each pixel, which is why
            // source offset 0 is passed below.
            for (int i = 0; i < versionList; i++)
            {
                divide = (byte)((lockAvailable[lockInstance + i] >> 24) & 0xFF);

                minus = (byte)((lockAvailable[lockInstance + i] >> 16) & 0xFF);
                addition = (byte)((lockAvailable[lockInstance + i] >> 8) & 0xFF);
                multiply = (byte)((lockAvailable[lockInstance + i]) & 0xFF);

                this.nextLog[2 * i] = (byte)((minus + addition + (int)multiply) / 3);
                this.nextLog[2 * i + 1] = divide;
            }

            this.rootValues.ReplacePartition(this.previousName.Bitmap[nextLog - this.previousName.Bounds.Y1], (previousName - this.previousName.Bounds.X1) * 2,
                    versionList, this.nextLog, 0, rootValues, outputLength);
        }

        internal override void LoadEditor(PdfRenderingSurface previousName, int nextLog, int versionList, int lockAvailable, int lockInstance, int rootValues, int outputLength, IMaskRenderingSurface wrapperMap, int outputDisposed)
        {
            byte[][] sCtx = (previousName as TeltanexManager).Bitmap;
            int isAppSupporter = nextLog;
            int mnSizeCtx = 0;
            byte[][] sMask;
            // Without a mask surface, one row of 255 as wide as the source serves every row.
            // mnSizeCtx stays 0, so sMask[i * mnSizeCtx] is always that row, read from offset 0.
            if (wrapperMap == null)
            {
                outputDisposed = 0;
                isAppSupporter = 0;

                sMask = new byte[1][];
                sMask[0] = new byte[previousName.Width];

                for (int i = 0; i < sMask[0].Length; i++)
                {
                    sMask[0][i] = 255;
                }
            }
            else
            {
                // With a mask, mnSizeCtx 1 selects mask row i for source row i, read from offset
                // nextLog like the source.
                mnSizeCtx = 1;
                sMask = (wrapperMap as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] dPtrTranslate = this.previousName.Bitmap;
            // Copies lockInstance rows of lockAvailable pixels from source row versionList + i to
            // destination row outputLength + i. The copy starts at source x nextLog and
            // destination x rootValues.
            for (int i = 0; i < lockInstance; i++)
            {
                this.rootValues.ReplacePartition(dPtrTranslate[i + outputLength - this.previousName.Bounds.Y1], (rootValues - this.previousName.Bounds.X1) * 2,
                    lockAvailable, sCtx[i + versionList - previousName.Bounds.Y1], nextLog * 2, sMask[i * mnSizeCtx], isAppSupporter);
            }
        }
    }
}
