/*
 * Builds a preset MemoryScope: it sets two properties, seeds DisableTemplate with one zeroed
 * OptionsContext, turns each row of a punctuation table into a StoreToken in FreeDomain, and
 * appends a short ushort list to CleanTemplate.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class MemoryScope
    {
        private static MemoryScope AttachMenu()
        {
            MemoryScope scope = new MemoryScope();
            scope.AddIcon = ClientCollection.FreeControl(1466);
            scope.ToggleToolbox = true;
            scope.DisableTemplate.Add(new OptionsContext(0, 0, 0));

            // Each row holds a code point, a packed flags value, and a third value passed
            // unchanged to StoreToken.
            ushort[,] ignSet =
            {
                { 0x2014,0,   598}, // "—"
                { 0x2026,0,   599}, // "…"
                { 0x2225,0,   7708},// "∥"
                { 0x3001,6,   0},   // "、"
                { 0x3008,29,  584}, // "〈"
                { 0x3010,5,   594}, // "【"
                { 0x3013,0,   7706},// "〓"
                { 0x3014,5,   582}, // "〔"
                { 0x3016,5,   592}, // "〖"
                { 0xFF01,0,   578}, // "！"
                { 0xFF08,5,   580},  // "（"
                { 0xFF0C,0,   573},  // "，"
                { 0xFF0E,0,   7707}, // "．"
                { 0xFF1A,5,   576},  // "："
                { 0xFF1D,0,   7708 },// "＝"
                { 0xFF1F,0,   579 }, // "？"
                { 0xFF3B,0,   7709 },// "［"
                { 0xFF3D,0,   7710 },// "］"
                { 0xFF3F,0,   600 }, // "＿"

                { 0xFF5B,0,   596 }, // "｛"
                { 0xFF5D,6, 2 },     // "｝"
                { 0xFFE3,0,   7711 },// "￣"
            };

            // GetLength(0) gives the row count, not the total element count.
            int ignCount = ignSet.GetLength(0);

            for (var ignIdx = 0; ignIdx < ignCount; ignIdx++)
            {
                // The middle column splits in two: value >> 2 becomes the second argument and the
                // low two bits become the RegistryTable, so 29 gives 7 and 1, and 6 gives 1 and 2.
                scope.FreeDomain.Add(
                    new StoreToken(
                    ignSet[ignIdx, 0],
                    (ushort)(ignSet[ignIdx, 1] >> 2),
                    (RegistryTable)(ignSet[ignIdx, 1] & 3),
                    ignSet[ignIdx, 2]));
            }

            ushort[] noTrimSet =
            {
                575, 574, 597, 7704
            };

            scope.CleanTemplate.AddRange(noTrimSet);

            // Each call builds a new scope, so callers never share these lists.
            return scope;
        }
    }
}
