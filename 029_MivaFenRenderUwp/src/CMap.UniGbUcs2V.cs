using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    internal partial class CMap
    {
        /// <summary>
        /// Returns a new CMap on every call; nothing is cached.
        /// </summary>
        private static CMap CreateUniGbUcs2V()
        {
            CMap cmap = new CMap();
            cmap.Name = "UniGB-UCS2-V";
            cmap.IsHorizontal = true;
            cmap.CodespaceRanges.Add(new CodespaceRange(0, 0, 0));
            // Each row holds a code point, a packed value and a third number, passed in that order
            // to CMapRange. 0x2225 and 0xFF1D share 7708.
            ushort[,] punctDict = new ushort[,] {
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
                { 0xFFE3, 0, 7711 }
            };

            int n = punctDict.GetLength(0);
            // Each middle entry packs two fields: bits 2 and up give the ushort argument, the low
            // two bits give the CMapType value. For example, 29 gives 7 and CMapType 1, and 6 gives 1
            // and CMapType 2.
            for (int i = 0; i < n; i++)
                cmap.Ranges.Add(new CMapRange(punctDict[i, 0],
                    (ushort)((punctDict[i, 1] >> 2) & 0x3FFF), (CMapType)(punctDict[i, 1] & 0x000003), punctDict[i, 2]));

            ushort[] codeTable = { 0x023F, 0x023E, 0x0255, 0x1E18 };
            cmap.Values.AddRange(codeTable);

            return cmap;
        }
    }
}
