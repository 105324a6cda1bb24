/*
 * Builds a preset Pane: it sets two properties, seeds one list with a zeroed ActivityDesigner,
 * fills another from a fixed three-column table and adds four fixed values to a third.
 */
namespace MivaFen.Wpf
{
    internal partial class Pane
    {
        private static Pane ResolveStore()
        {
            Pane cheriame = new Pane();
            cheriame.NavigateDialog = DirectoryStream.DisconnectOutline(607119);
            cheriame.TestGroup = true;
            cheriame.NavigateSelection.Add(new ActivityDesigner(0, 0, 0));

            // Each row holds a first value, a packed middle value and a last value, read in row
            // order.
            ushort[,] c = new ushort[,] {{0x2014, 0, 0x256}, {0x2026, 0, 0x257}, {0x2225, 0, 0x1E1C}, {0x3001, 6, 0x0}, {0x3008, 29, 0x248}, {0x3010, 5, 0x252}, {0x3013, 0, 0x1E1A}, {0x3014, 5, 0x246}, {0x3016, 5, 0x250}, {0xFF01, 0, 0x242}, {0xFF08, 5, 0x244}, {0xFF0C, 0, 0x23D}, {0xFF0E, 0, 0x1E1B}, {0xFF1A, 5, 0x240}, {0xFF1D, 0, 0x1E1C}, {0xFF1F, 0, 0x243}, {0xFF3B, 0, 0x1E1D}, {0xFF3D, 0, 0x1E1E}, {0xFF3F, 0, 0x258}, {0xFF5B, 0, 0x254}, {0xFF5D, 6, 0x2}, {0xFFE3, 0, 0x1E1F}};
            for (int i = c.GetLength(0), j = 0; j < i; j++)
            {
                // The middle value splits into its bits above the lowest two (shifted right by
                // two) and its low two bits cast to TextFileQueue; 29 gives 7 and 1.
                cheriame.JoinGroup.Add(new PackageEditor(c[j, 0], (ushort)((c[j, 1] >> 2) & 0xFFFF),
                    (TextFileQueue)(c[j, 1] & 0x3), c[j, 2]));
            }

            ushort[] d = new ushort[] {0x23F, 0x23E, 0x255, 0x1E18};
            cheriame.GenerateRegistry.AddRange(d);

            return cheriame;
        }
    }
}
