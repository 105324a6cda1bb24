/*
 * Builds a preset PageResolver in one call. It creates the instance, sets its print server and
 * line flag, and seeds one zeroed ReferenceQueue. It then fills DisconnectCommand from a
 * three-column table and DisconnectPlugin from a fixed list, and returns the filled resolver.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class PageResolver
    {
        private static PageResolver OpenView()
        {
            var resolver = new PageResolver();
            resolver.PrintServer = Assistant.DetachQueue(1466);
            resolver.ProcessLine = true;
            resolver.BuildActivity.Add(new ReferenceQueue(0, 0, 0));

            var table = new ushort[,]
            {
                { 0x2014, 0, 0x256 },
                { 0x2026, 0, 0x257 },
                { 0x2225, 0, 0x1E1C },
                { 0x3001, 6, 0 },
                { 0x3008, 29, 0x248 },
                { 0x3010, 5, 0x252 },
                { 0x3013, 0, 0x1E1A },
                { 0x3014, 5, 0x246 },
                { 0x3016, 5, 0x250 },
                { 0xFF01, 0, 0x242 },
                { 0xFF08, 5, 0x244 },
                { 0xFF0C, 0, 0x23D },
                { 0xFF0E, 0, 0x1E1B },
                { 0xFF1A, 5, 0x240 },
                { 0xFF1D, 0, 0x1E1C },
                { 0xFF1F, 0, 0x243 },
                { 0xFF3B, 0, 0x1E1D },
                { 0xFF3D, 0, 0x1E1E },
                { 0xFF3F, 0, 0x258 },
                { 0xFF5B, 0, 0x254 },
                { 0xFF5D, 6, 2 },
                { 0xFFE3, 0, 0x1E1F }
            };

            // GetLength(0) counts the table's rows, so adding a row needs no other change.
            int rows = table.GetLength(0);
            for (int i = 0; i < rows; i++)
            {
                // The middle column packs two values: the bits above the lowest two become the
                // second argument, and the low two bits become the ActivityFactory; for 29, 29 >>
                // 2 gives 7 and 29 & 3 gives 1.
                resolver.DisconnectCommand.Add(new ImageList(table[i, 0], (ushort)((table[i, 1] >> 2) & 0xFFFF), (ActivityFactory)(table[i, 1] & 0x3), table[i, 2]));
            }

            ushort[] list = new ushort[]
            {
                0x23F, 0x23E, 0x255, 0x1E18
            };

            resolver.DisconnectPlugin.AddRange(list);
            return resolver;
        }
    }
}
