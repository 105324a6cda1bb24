/*
 * Builds and returns a preconfigured ActionDesigner. It sets two properties and adds one
 * ViewTable, then turns each row of a three-column table into an AddinConverter and appends four
 * fixed values to FormatAssembly.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ActionDesigner
    {
        static ActionDesigner PublishVector()
        {
            var designer = new ActionDesigner();

            designer.CheckComponent = NodeTree.ListMethod(1466);
            designer.CloneDockingPane = true;
            designer.AttachControl.Add(new ViewTable(0, 0, 0));

            var table = new ushort[,] {{0x2014,0,598}
,{0x2026,0,599}
,{0x2225,0,7708}
,{0x3001,6,0}
,{0x3008,29,584}
,{0x3010,5,594}
,{0x3013,0,7706}
,{0x3014,5,582}
,{0x3016,5,592}
,{0xFF01,0,578}
,{0xFF08,5,580}
,{0xFF0C,0,573}
,{0xFF0E,0,7707}
,{0xFF1A,5,576}
,{0xFF1D,0,7708}
,{0xFF1F,0,579}
,{0xFF3B,0,7709}
,{0xFF3D,0,7710}
,{0xFF3F,0,600}
,{0xFF5B,0,596}
,{0xFF5D,6,2}
,{0xFFE3,0,7711}}
;
            // GetLength(0) gives the row count (22), not the 66 elements.
            var count = table.GetLength(0);
            for (int i = 0; i < count; i++)
            {
                // The middle column packs two values: the bits above the low two become the second
                // argument, and the low two bits become the DockingPaneScope. For example, 29
                // yields 7 and scope 1.
                designer.ShowControl.Add(new AddinConverter(table[i, 0], (ushort)(table[i, 1] >> 2), (DockingPaneScope)(table[i, 1] & 3), table[i, 2]));
            }

            var glyphs = new ushort[] { 575, 574, 597, 7704 };

            designer.FormatAssembly.AddRange(glyphs);
            return designer;
        }
    }
}
