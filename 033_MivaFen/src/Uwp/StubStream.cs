/*
 * When a flag on the editor is set, rewrites a byte on each qualifying item of the scope and marks
 * the scope as changed.
 */
using MivaFen.Drawing.Graphics;
using MivaFen.Drawing.Metadata;
using MivaFen.IO.Shared;
using MivaFen.Shared;
using MivaFen.Shared.Diagnostics;

namespace MivaFen.Uwp
{
    internal class StubStream : FormDictionary
    {
        public bool EnableClient(AddinEditor versionID, MivaFen.Graphics.Fonts.Otf.OtfFont lastData, ActivityScope colorInitialized)
        {
            // The cast throws InvalidCastException if Deploy holds another type.
            if (!((BookmarkInvoker)versionID.Deploy).HideRegistry)
            {
                return false;
            }
            // The loop runs to count, not to the array length, so count must not exceed the
            // length.
            int count = colorInitialized.CloneProcess;
            WindowConverter[] items = colorInitialized.PublishReference;
            for (int i = 0; i < count; i++)
            {
                if (items[i].ResolveTemplate())
                {
                    int value = items[i].UncheckToolbox();
                    // Odd values give 9 and even values give 8; -3 % 2 is -1, so negative odd
                    // values also give 9.
                    items[i].CloneProcess = (byte)((value % 2 != 0) ? 9 : 8);
                    colorInitialized.timerToken |= 16777216;
                }
            }
            // Both paths return false, whether or not any item changed.
            return false;
        }
    }
}
