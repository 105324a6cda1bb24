/*
 * Builds one NetworkInvoker from fixed data: the object initializer sets two properties and adds a
 * single DatabaseManager, then each row of a three-column table becomes an ActivityInfo appended
 * to ReduceGroup in row order, and four values are finally appended to BatchBuildDatabase.
 */
namespace MivaFen.Win
{
    internal partial class NetworkInvoker
    {
        private static NetworkInvoker GenerateSelection()
        {
            // FindComponent uses a collection initializer without new, so it calls Add on the
            // collection the constructor already created, which must not be null.
            NetworkInvoker invoker = new NetworkInvoker()
            {
                GenerateToolbar = ActivatorEditor.ConnectActivity(542803),
                SelectDisk = true,
                FindComponent = 
                {
                    new DatabaseManager(0, 0, 0)
                },
            };

            // The rows are sorted ascending by the first column, and the loop keeps that order.
            ushort[,] entries = new ushort[,]
            {
                { 0x2014, 0, 598 },
                { 0x2026, 0, 599 },
                { 0x2225, 0, 7708 },
                { 0x3001, 6, 0 },
                { 0x3008, 29, 584 },
                { 0x3010, 5, 594 },
                { 0x3013, 0, 7706 },
                { 0x3014, 5, 582 },
                { 0x3016, 5, 592 },
                { 0xFF01, 0, 578 },
                { 0xFF08, 5, 580 },
                { 0xFF0C, 0, 573 },
                { 0xFF0E, 0, 7707 },
                { 0xFF1A, 5, 576 },
                { 0xFF1D, 0, 7708 },
                { 0xFF1F, 0, 579 },
                { 0xFF3B, 0, 7709 },
                { 0xFF3D, 0, 7710 },
                { 0xFF3F, 0, 600 },
                { 0xFF5B, 0, 596 },
                { 0xFF5D, 6, 2 },
                { 0xFFE3, 0, 7711 },
            };

            for (int i = 0; i < entries.GetLength(0); i++)
            {
                // The middle column packs two values, for example 29 splits into 29 >> 2 = 7 and
                // TemplateSet 29 & 3 = 1.
                ushort packed = entries[i, 1];
                invoker.ReduceGroup.Add(new ActivityInfo(entries[i, 0], (ushort)(packed >> 2), (TemplateSet)(packed & 3), entries[i, 2]));
            }

            // These values are added after the loop, following any entries already in the list.
            invoker.BatchBuildDatabase.AddRange(new ushort[] { 575, 574, 597, 7704 });

            return invoker;
        }
    }
}
