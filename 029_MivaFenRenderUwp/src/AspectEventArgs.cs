/*
 * Copies pixel rows into a PdfStripRenderingSurface<byte> whose rows hold three bytes per pixel,
 * passing each row copy to the inherited activeGenerator's ToggleDockingPane. QuoteBitmap copies
 * the runs listed in an AssemblyToken into a single row. BuildReference first unpacks packed ints
 * into the deviceName scratch buffer at four bytes per pixel. BuildStream copies a rectangle row
 * by row from a four-byte-per-pixel source, with an optional mask. Absolute coordinates become
 * array positions by subtracting the surface's Bounds.X1 and Bounds.Y1.
 */
namespace MivaFen.Render.Uwp
{
    internal class AspectEventArgs : MenuItemEditor
    {
        private Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> firstInstance;

        private byte[] deviceName;

        private const int lastPart = 65536;

        internal AspectEventArgs(Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> childSession)
        {
            firstInstance = childSession;
            // Four bytes for each of 65536 pixels (lastPart), so BuildReference needs query of at
            // most 65536.
            deviceName = new byte[262144];
        }

        internal override void QuoteBitmap(AssemblyToken childSession)
        {
            int clearDatabase = childSession.ClearDatabase;

            int count = childSession.ViewComponent();

            // log is read from 1 through count inclusive, so entry 0 is never used; each entry
            // gives its own start column, passed as (x - Bounds.X1) * 3.
            for (int i = 1; i <= count; i++)
            {
                MenuService menuService = childSession.log[i];

                activeGenerator.ToggleDockingPane(firstInstance.Bitmap[clearDatabase - firstInstance.Bounds.Y1], (menuService.childSession - firstInstance.Bounds.X1) * 3, menuService.firstId, childSession.propStoreInstance, childSession.previousLine, menuService.query);
            }
        }

        internal override void BuildReference(int childSession, int firstId, int query, int[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            for (int i = 0; i < query; i++)
            {
                // The top byte moves to the end, so 0x80112233 is stored as the bytes 11 22 33 80.
                deviceName[(4 * i) + 3] = (byte)((windowEnabled[activeTimer + i] >> 24) & 0xFF);
                deviceName[4 * i] = (byte)((windowEnabled[activeTimer + i] >> 16) & 0xFF);
                deviceName[(4 * i) + 1] = (byte)((windowEnabled[activeTimer + i] >> 8) & 0xFF);
                deviceName[(4 * i) + 2] = (byte)((windowEnabled[activeTimer + i] >> 0) & 0xFF);
            }

            // The destination offset uses a step of 3; the source is read from index 0, where it was
            // written.
            this.activeGenerator.ToggleDockingPane(firstInstance.Bitmap[firstId - firstInstance.Bounds.Y1], (childSession - firstInstance.Bounds.X1) * 3, query, deviceName, 0, activeGenerator, optionsList);
        }

        internal override void BuildStream(Rendering.RenderingSurfaces.PdfRenderingSurface childSession, int firstId, int query, int windowEnabled, int activeTimer, int activeGenerator, int optionsList, Rendering.RenderingSurfaces.IMaskRenderingSurface logEnabled, int currentValues)
        {
            // The source must be a PdfStripRenderingSurface<byte>; for any other surface the as
            // cast yields null and reading Bitmap throws.
            byte[][] currentTable = (childSession as Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
            int maskOffset = firstId;
            uint maskRowStep = 0u;
            byte[][] componentList;
            // Without a mask, one row of 255s as wide as the source is used with step 0 and offset
            // 0, so every row reads that same fully set row. With a mask, maskRowStep 1 picks mask
            // row i and maskOffset is the source x.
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
                // Row i maps to destination row optionsList + i and source row query + i; the
                // source offset counts four bytes per pixel and the destination offset three.
                this.activeGenerator.ToggleDockingPane(firstInstance.Bitmap[i + optionsList - firstInstance.Bounds.Y1], (activeGenerator - firstInstance.Bounds.X1) * 3, windowEnabled, currentTable[i + query - childSession.Bounds.Y1], (firstId - childSession.Bounds.X1) * 4, componentList[i * maskRowStep], maskOffset);
            }
        }
    }
}
