/*
 * Copies pixel rows into a PdfStripRenderingSurface<byte> whose rows hold four bytes per pixel,
 * through the inherited activeGenerator's PublishDatabase. QuoteBitmap copies the runs listed in
 * an AssemblyToken into one row. BuildReference repacks ints into the deviceName buffer before
 * copying them. BuildStream copies a rectangle from a four-byte source with an optional mask.
 * Array positions come from subtracting the surfaces' Bounds.X1 and Bounds.Y1.
 */
namespace MivaFen.Render.Uwp
{
    internal class ToolboxCollection : MenuItemEditor
    {
        private Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> firstInstance;

        private byte[] deviceName;

        private const int lastPart = 65536;

        internal ToolboxCollection(Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> childSession)
        {
            firstInstance = childSession;
            // 4 × 65536 bytes, so BuildReference accepts at most 65536 pixels per call.
            deviceName = new byte[262144];
        }

        internal override void QuoteBitmap(AssemblyToken childSession)
        {
            int clearDatabase = childSession.ClearDatabase;

            int count = childSession.ViewComponent();

            // Entries 1 through count inclusive are read; each sets its own start column,
            // multiplied by 4 bytes per pixel.
            for (int i = 1; i <= count; i++)
            {
                MenuService menuService = childSession.log[i];

                activeGenerator.PublishDatabase(firstInstance.Bitmap[clearDatabase - firstInstance.Bounds.Y1], (menuService.childSession - firstInstance.Bounds.X1) * 4, menuService.firstId, childSession.propStoreInstance, childSession.previousLine, menuService.query);
            }
        }

        internal override void BuildReference(int childSession, int firstId, int query, int[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            for (int i = 0; i < query; i++)
            {
                // The top byte moves last, so 0xFF102030 becomes the bytes 10 20 30 FF.
                deviceName[(4 * i) + 3] = (byte)((windowEnabled[activeTimer + i] >> 24) & 0xFF);
                deviceName[4 * i] = (byte)((windowEnabled[activeTimer + i] >> 16) & 0xFF);
                deviceName[(4 * i) + 1] = (byte)((windowEnabled[activeTimer + i] >> 8) & 0xFF);
                deviceName[(4 * i) + 2] = (byte)((windowEnabled[activeTimer + i] >> 0) & 0xFF);
            }

            // The destination offset uses a step of 4, the same as the repacked data in
            // deviceName, which is read from index 0.
            this.activeGenerator.PublishDatabase(firstInstance.Bitmap[firstId - firstInstance.Bounds.Y1], (childSession - firstInstance.Bounds.X1) * 4, query, deviceName, 0, activeGenerator, optionsList);
        }

        internal override void BuildStream(Rendering.RenderingSurfaces.PdfRenderingSurface childSession, int firstId, int query, int windowEnabled, int activeTimer, int activeGenerator, int optionsList, Rendering.RenderingSurfaces.IMaskRenderingSurface logEnabled, int currentValues)
        {
            // The source must be a PdfStripRenderingSurface<byte>; otherwise the as cast gives
            // null and reading Bitmap throws.
            byte[][] currentTable = (childSession as Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
            int maskOffset = firstId;
            uint maskRowStep = 0u;
            byte[][] componentList;
            // With no mask, a single row of 255s at offset 0 serves every row through step 0. With
            // a mask, row i of the mask is used from the source x.
            if (logEnabled == null)
            {
                currentValues = 0;
                maskOffset = 0;
                componentList = new byte[1][];
                componentList[0] = new byte[childSession.Width];
                for (int i = 0; i < componentList[0].Length; i++)
                {
                    componentList[0][i] = byte.MaxValue;
                }
            }
            else
            {
                maskRowStep = 1u;
                componentList = (logEnabled as Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int i = 0; i < activeTimer; i++)
            {
                // Rows advance together: destination row optionsList + i, source row query + i,
                // and mask row i × maskRowStep.
                this.activeGenerator.PublishDatabase(firstInstance.Bitmap[i + optionsList - firstInstance.Bounds.Y1], (activeGenerator - firstInstance.Bounds.X1) * 4, windowEnabled, currentTable[i + query - childSession.Bounds.Y1], (firstId - childSession.Bounds.X1) * 4, componentList[i * maskRowStep], maskOffset);
            }
        }
    }
}
