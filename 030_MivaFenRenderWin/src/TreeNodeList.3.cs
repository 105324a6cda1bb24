/*
 * Builds one preconfigured TreeNodeList by setting two properties, adding one CommandSerializer,
 * turning each row of a three-column ushort table into a DomainToken, and appending four fixed
 * ushort values to another list.
 */
namespace MivaFen.Render.Win
{
using System.Collections.Generic;
using System.Resources;

    internal partial class TreeNodeList
    {
        static TreeNodeList ExitServer()
        {
            var header = new TreeNodeList();
            header.PublishDialog = IconProvider.ShowSelection(0xB276);
            header.InsertMenuItem = true;

            header.ExtractTeltanex.Add(new CommandSerializer(0, 0, 0));

            // Each row holds a first value, a packed middle value that is split into two parts
            // below, and a third value that is passed through unchanged.
            var cjkLineBreakTable = new ushort[,] 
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
                // LEFT SQUARE BRACKET
                { 0xFF3B, 0, 7709 }, 
                // RIGHT SQUARE BRACKET
                { 0xFF3D, 0, 7710 }, 
                { 0xFF3F, 0, 600 }, 
                { 0xFF5B, 0, 596 }, 
                { 0xFF5D, 6, 2 }, 
                { 0xFFE3, 0, 7711 }, 
            };

            // GetLength(0) gives the number of rows (22), whereas Length would give rows times
            // columns.
            int count = cjkLineBreakTable.GetLength(0);
            for (int i = 0; i < count; i++)
            {
                // For a middle value of 29, 29 >> 2 gives 7 and 29 & 3 gives 1, which is cast to
                // ConfigAttribute; a middle value of 0 gives 0 for both.
                header.PrintControl.Add(new DomainToken(cjkLineBreakTable[i, 0], (ushort)(cjkLineBreakTable[i, 1] >> 2), (ConfigAttribute)(cjkLineBreakTable[i, 1] & 3), cjkLineBreakTable[i, 2]));
            }

            var ucsNonStarters = new ushort[] { 575, 574, 597, 7704 };

            header.ConnectAssembly.AddRange(ucsNonStarters);

            return header;
        }
    }
}
