/*
 * Builds one preset AddinAttribute and returns it, touching no outside state: it sets two
 * properties, adds a zeroed DeviceOptions, turns each row of a three-column table into an
 * OutlineAttribute, and appends four fixed values to DeleteMenu.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class AddinAttribute
    {
        private static AddinAttribute RebuildDatabase()
        {
            var privList = new AddinAttribute()
            {
                DeleteDisk = StoreList.ChangeDomain(1466),
                PrintWindow = true
            };

            privList.CheckMenuItem.Add(new DeviceOptions(0, 0, 0));

            // Each row's middle column packs two values: its low two bits and the bits above them.
            ushort[,] flags = new ushort[,]
            {
                {0x2014, 0, 598},
                {0x2026, 0, 599},
                {0x2225, 0, 0x1e1c},

                {0x3001, 6, 0},
                {0x3008, 29, 584},
                {0x3010, 5, 594},
                {0x3013, 0, 0x1e1a},
                {0x3014, 5, 582},
                {0x3016, 5, 592},

                {0xff01, 0, 578},
                {0xff08, 5, 580},
                {0xff0c, 0, 573},
                {0xff0e, 0, 0x1e1b},
                {0xff1a, 5, 576},
                {0xff1d, 0, 0x1e1c},
                {0xff1f, 0, 579},
                {0xff3b, 0, 0x1e1d},
                {0xff3d, 0, 0x1e1e},
                {0xff3f, 0, 600},
                {0xff5b, 0, 596},

                {0xff5d, 6, 2},
                {0xffe3, 0, 0x1e1f}
            };

            int count = flags.GetLength(0);
            for (int i = 0; i < count; i++)
            {
                // Rows are added in table order; for example, the middle value 29 gives 29 >> 2 =
                // 7 as the second argument and 29 & 3 = 1 as the AssistantContext.
                privList.UpdateConfig.Add(new OutlineAttribute(flags[i, 0], (ushort)((uint)(flags[i, 1] >> 2) & ushort.MaxValue), (AssistantContext)(flags[i, 1] & 3), flags[i, 2]));
            }

            ushort[] glyphs = new ushort[] { 575, 574, 597, 0x1e18 };
            // AddRange keeps the array order.
            privList.DeleteMenu.AddRange(glyphs);

            return privList;
        }
    }
}
