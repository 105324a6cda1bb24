/*
 * Writes four-byte pixels into the PdfStripRenderingSurface<byte> held in previousName, through
 * rootValues.InsertAssistant. It follows the same flow as the two-byte writer with a different
 * layout. PublishConnection unpacks a run of 32-bit colours into the shared nextLog scratch before
 * one write. FindStub writes the spans of a NodeTree row, and LoadEditor copies rows from another
 * byte surface with an optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class TemplateTree : ConfigTable
    {
        private PdfStripRenderingSurface<byte> previousName;
        private byte[] nextLog;
        /// <summary>
        /// nextLog holds 4 * versionList bytes, so a run must be at most versionList pixels to fit.
        /// </summary>
        private const int versionList = 65536;

        internal TemplateTree(PdfStripRenderingSurface<byte> previousName)
        {
            this.previousName = previousName;
            this.nextLog = new byte[4 * versionList];
        }

        internal override void FindStub(NodeTree previousName)
        {
            int lynLineCount = previousName.SaveSolution;
            int szie = previousName.OpenXmlFile();

            // Entries are read from index 1 up to and including the count OpenXmlFile returns.
            for (int i = 1; i <= szie; i++)
            {
                PluginCollection testsMap = previousName.queryInitialized[i];
                // The byte offset is x relative to Bounds.X1 times four bytes per pixel.
                rootValues.InsertAssistant(this.previousName.Bitmap[lynLineCount - this.previousName.Bounds.Y1], (testsMap.previousName - this.previousName.Bounds.X1) * 4,
                    testsMap.nextLog, previousName.keywordsSet, previousName.fontCollection, testsMap.versionList);
            }
        }

        internal override void PublishConnection(int previousName, int nextLog, int versionList, int[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
        {
            for (int i = 0; i < versionList; i++)
            {
                // The top byte goes last and the other three keep their order. Example: 0x80112233
                // is stored as 0x11, 0x22, 0x33, 0x80.
                this.nextLog[4 * i + 3] = (byte)((lockAvailable[lockInstance + i] >> 24) & 0xFF);
                this.nextLog[4 * i + 0] = (byte)((lockAvailable[lockInstance + i] >> 16) & 0xFF);
                this.nextLog[4 * i + 1] = (byte)((lockAvailable[lockInstance + i] >> 8) & 0xFF);
                this.nextLog[4 * i + 2] = (byte)((lockAvailable[lockInstance + i]) & 0xFF);
            }

            this.rootValues.InsertAssistant(this.previousName.Bitmap[nextLog - this.previousName.Bounds.Y1], (previousName - this.previousName.Bounds.X1) * 4,
                    versionList, this.nextLog, lockInstance * 4, rootValues, outputLength);
        }

        internal override void LoadEditor(PdfRenderingSurface previousName, int nextLog, int versionList, int lockAvailable, int lockInstance, int rootValues, int outputLength, IMaskRenderingSurface wrapperMap, int outputDisposed)
        {
            byte[][] sCtx = (previousName as PdfStripRenderingSurface<byte>).Bitmap;

            int isAppSupporter = nextLog;
            int mnSizeCtx = 0;
            byte[][] sMask;
            // Without a mask surface, every row reads one shared row of 255 at offset 0, because
            // mnSizeCtx stays 0.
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
                // With a mask, mnSizeCtx 1 picks mask row i for each source row i, read from
                // offset nextLog.
                mnSizeCtx = 1;
                sMask = (wrapperMap as PdfGray8StripRenderingSurface).Bitmap;
            }

            // Copies lockInstance rows of lockAvailable pixels from source row versionList + i at
            // x nextLog to destination row outputLength + i at x rootValues. Both x values are
            // scaled by four bytes.
            for (int i = 0; i < lockInstance; i++)
            {
                this.rootValues.InsertAssistant(this.previousName.Bitmap[i + outputLength - this.previousName.Bounds.Y1], (rootValues - this.previousName.Bounds.X1) * 4,
                    lockAvailable, sCtx[i + versionList - previousName.Bounds.Y1], nextLog * 4, sMask[i * mnSizeCtx], isAppSupporter);
            }
        }
    }
}
