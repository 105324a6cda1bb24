/*
 * Builds one preset FileContext and returns it, setting two properties and filling three of its
 * collections. Each row of a fixed table becomes a ProcessService appended to OrderOutline, in
 * table order. A constant list is then appended to AllocateAssistant.
 */
using System;
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class FileContext {
        private static FileContext IncreaseTemplate()
        {
            var variable = new FileContext();
            variable.DetachVector = Network.RemoveMethod(1466);
            variable.RemoveVector = true;
            variable.ClearLine.Add(new MenuTree(0, 0, 0));
            // Each row holds three values. The first and third pass straight to ProcessService,
            // while the middle one packs two fields into one number.
            var m_FontCharUnicodeMapData = new UInt16[,]
            {
                { 8212, 0, 598 },
                { 8230, 0, 599 },
                { 8741, 0, 7708 },
                { 12289, 6, 0 },
                { 12296, 29, 584 },
                { 12304, 5, 594 },
                { 12307, 0, 7706 },
                { 12308, 5, 582 },
                { 12310, 5, 592 },
                { 65281, 0, 578 },
                { 65288, 5, 580 },
                { 65292, 0, 573 },
                { 65294, 0, 7707 },
                { 65306, 5, 576 },
                { 65309, 0, 7708 },
                { 65311, 0, 579 },
                { 65339, 0, 7709 },
                { 65341, 0, 7710 },
                { 65343, 0, 600 },
                { 65371, 0, 596 },
                { 65373, 6, 2 },
                { 65507, 0, 7711 }
            };
            // GetLength(0) counts rows, so there are 22 iterations rather than 66 elements.
            var valueCount = m_FontCharUnicodeMapData.GetLength(0);
            {
                for (var i = 0; i < valueCount; i = i + 1)
                {
                    // The middle column is split: the value shifted right by two gives the numeric
                    // field, and the low two bits give the XmlFileResolver. For example, 29 yields
                    // 7 and 1.
                    variable.OrderOutline.Add(new ProcessService(m_FontCharUnicodeMapData[i, 0], (UInt16)((m_FontCharUnicodeMapData[i, 1] >> 2) & ushort.MaxValue), (XmlFileResolver)(m_FontCharUnicodeMapData[i, 1] & 3), m_FontCharUnicodeMapData[i, 2]));
                }
            }

            var hindiCharacterList = new UInt16[] { 575, 574, 597, 7704 };
            variable.AllocateAssistant.AddRange(hindiCharacterList);
            return variable;
        }
    }
}
