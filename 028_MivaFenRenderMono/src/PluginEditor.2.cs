/*
 * Builds and returns a preconfigured PluginEditor. It sets two properties, seeds CopyClient with
 * one zeroed DiskInfo, adds one PageSet per table row to ExtractAssembly, then appends four fixed
 * values to CloneVector.
 */
namespace MivaFen.Render.Mono
{
    internal partial class PluginEditor
    {
        #region Methods

        private static PluginEditor CloseConnection()
        {
            var loc8 = new PluginEditor();
            var glyghHeight = 44555;
            loc8.ConnectConnection = ServerInfo.FreeNetwork(glyghHeight);
            loc8.PublishOptions = true;

            loc8.CopyClient.Add(new DiskInfo(0, 0, 0));

            var loc1 = new ushort[,]
                           {
                               {0x2014, 0x0000, 0x0256}, {0x2026, 0x0000, 0x0257},
                               {0x2225, 0x0000, 0x1E1C}, {0x3001, 0x0006, 0x0000},
                               {0x3008, 0x001D, 0x0248}, {0x3010, 0x0005, 0x0252},
                               {0x3013, 0x0000, 0x1E1A}, {0x3014, 0x0005, 0x0246},
                               {0x3016, 0x0005, 0x0250}, {0xFF01, 0x0000, 0x0242},
                               {0xFF08, 0x0005, 0x0244}, {0xFF0C, 0x0000, 0x023D},
                               {0xFF0E, 0x0000, 0x1E1B}, {0xFF1A, 0x0005, 0x0240},
                               {0xFF1D, 0x0000, 0x1E1C}, {0xFF1F, 0x0000, 0x0243},
                               {0xFF3B, 0x0000, 0x1E1D}, {0xFF3D, 0x0000, 0x1E1E},
                               {0xFF3F, 0x0000, 0x0258}, {0xFF5B, 0x0000, 0x0254},
                               {0xFF5D, 0x0006, 0x0002}, {0xFFE3, 0x0000, 0x1E1F}
                           };

            int i;
            // GetLength(0) counts the table's rows, 22 here, so the loop adds exactly one PageSet
            // per row.
            int imax = loc1.GetLength(0);

            for (i = 0; i < imax; i++)
            {
                // The middle column packs two fields. The bits above the lowest two become the
                // second PageSet argument, and the low two bits are cast to Solution; for example,
                // 0x001D (29) gives 7 and 1.
                loc8.ExtractAssembly.Add(new PageSet(loc1[i, 0], (ushort)(loc1[i, 1] >> 2 & 0xFFFF), (Solution)(loc1[i, 1] & 3), loc1[i, 2]));
            }

            var loc2 = new ushort[] { 0x023F, 0x023E, 0x0255, 0x1E18 };
            // AddRange appends these four values in the order listed.
            loc8.CloneVector.AddRange(loc2);
            return loc8;
        }

        #endregion
    }
}
