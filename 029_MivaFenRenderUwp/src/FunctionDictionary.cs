/*
 * Copies pixel rows into a DeviceSite surface at two bytes per pixel, a gray value followed by
 * alpha, through the inherited activeGenerator's CleanOptions. ToggleToolbar reduces one packed
 * colour to a 16-bit alpha-and-gray value. BuildReference applies the same reduction to a run of
 * packed ints in the deviceName scratch buffer before copying it. QuoteBitmap copies the runs
 * listed in an AssemblyToken into one row, and BuildStream copies a rectangle from another
 * DeviceSite with an optional mask. Positions subtract the surface's Bounds.X1 and Bounds.Y1.
 */
namespace MivaFen.Render.Uwp
{
    internal class FunctionDictionary : MenuItemEditor
    {
        private DeviceSite firstInstance;

        private byte[] deviceName;

        private const int lastPart = 65536;

        internal FunctionDictionary(DeviceSite childSession)
        {
            firstInstance = childSession;
            // Two bytes for each of 65536 pixels (lastPart), so query in BuildReference must not
            // exceed 65536.
            deviceName = new byte[131072];
        }

        internal override int ToggleToolbar(int childSession)
        {
            byte alpha = (byte)((childSession >> 24) & 0xFF);
            byte red = (byte)((childSession >> 16) & 0xFF);
            byte green = (byte)((childSession >> 8) & 0xFF);
            byte blue = (byte)((childSession >> 0) & 0xFF);
            // Gray is the integer mean of the three colour bytes: for 0x80306090 it is (48 + 96 +
            // 144) / 3 = 96, so the result is 0x8060. The sum is at most 765, so it cannot
            // overflow a byte after the division.
            byte gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }

        internal override void QuoteBitmap(AssemblyToken childSession)
        {
            int clearDatabase = childSession.ClearDatabase;

            int count = childSession.ViewComponent();

            MenuService menuService;
            byte[][] bitmap;

            // Entries 1 through count of log are used and entry 0 is skipped; each entry's column
            // is doubled because a pixel takes two bytes.
            for (int i = 1; i <= count; i++)
            {
                menuService = childSession.log[i];
                bitmap = firstInstance.Bitmap;
                activeGenerator.CleanOptions(bitmap[clearDatabase - firstInstance.Bounds.Y1], (menuService.childSession - firstInstance.Bounds.X1) * 2, menuService.firstId, childSession.propStoreInstance, childSession.previousLine, menuService.query);
            }
        }

        internal override void BuildReference(int childSession, int firstId, int query, int[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            byte blue;
            byte green;
            byte red;
            byte alpha;
            byte[][] bitmap;
            for (int i = 0; i < query; i++)
            {
                alpha = (byte)((windowEnabled[activeTimer + i] >> 24) & 0xFF);
                red = (byte)((windowEnabled[activeTimer + i] >> 16) & 0xFF);
                green = (byte)((windowEnabled[activeTimer + i] >> 8) & 0xFF);
                blue = (byte)((windowEnabled[activeTimer + i] >> 0) & 0xFF);

                // Gray is written first and alpha second, which is ToggleToolbar's 16-bit result
                // stored low byte first.
                deviceName[2 * i] = (byte)((red + green + blue) / 3);
                deviceName[(2 * i) + 1] = alpha;
            }
            bitmap = firstInstance.Bitmap;
            // The scratch buffer is read from index 0, where it was written.
            this.activeGenerator.CleanOptions(bitmap[firstId - firstInstance.Bounds.Y1], (childSession - firstInstance.Bounds.X1) * 2, query, deviceName, 0, activeGenerator, optionsList);
        }

        internal override void BuildStream(Rendering.RenderingSurfaces.PdfRenderingSurface childSession, int firstId, int query, int windowEnabled, int activeTimer, int activeGenerator, int optionsList, Rendering.RenderingSurfaces.IMaskRenderingSurface logEnabled, int currentValues)
        {
            // The source must be a DeviceSite; any other surface makes the as cast yield null and
            // the Bitmap read throw.
            byte[][] currentTable = (childSession as DeviceSite).Bitmap;
            int maskOffset = firstId;
            uint maskRowStep = 0u;
            byte[][] componentList;
            // With a null mask, one row of 255s is reused for every row through step 0 at offset
            // 0. Otherwise mask row i is read starting at the source x.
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

            byte[][] bitmap;
            bitmap = firstInstance.Bitmap;
            for (int i = 0; i < activeTimer; i++)
            {
                // Source and destination are both two bytes per pixel, so both offsets are
                // doubled; source rows start at query and destination rows at optionsList.
                this.activeGenerator.CleanOptions(bitmap[i + optionsList - firstInstance.Bounds.Y1], (activeGenerator - firstInstance.Bounds.X1) * 2, windowEnabled, currentTable[i + query - childSession.Bounds.Y1], (firstId - childSession.Bounds.X1) * 2, componentList[i * maskRowStep], maskOffset);
            }
        }
    }
}
