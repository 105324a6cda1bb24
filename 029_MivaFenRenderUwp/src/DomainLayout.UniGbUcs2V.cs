/*
 * Builds and returns a DomainLayout named "UniGB-UCS2-V" with its flag set, one DomainConverter, a
 * FormTable list built row by row from a three-column table, and four extra ushort values appended
 * to QuoteStream.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    internal partial class DomainLayout
    {
        static DomainLayout ToggleGroup()
        {
            DomainLayout oDomainLayout = new DomainLayout();

            oDomainLayout.ToggleControl = "UniGB-UCS2-V";
            oDomainLayout.PublishFunction = true;

            oDomainLayout.ProcessXmlFile.Add(new DomainConverter(0x0000, 0x0000, 0x0000));

            // Each row holds a first value, a packed middle value and a third value, and rows are
            // added to CleanStub in this order.
            ushort[,] coll =
            {
                {0x2014, 0x0000, 0x0256},
                {0x2026, 0x0000, 0x0257},
                {0x2225, 0x0000, 0x1e1c},
                {0x3001, 0x0006, 0x0000},
                {0x3008, 0x001d, 0x0248},
                {0x3010, 0x0005, 0x0252},
                {0x3013, 0x0000, 0x1e1a},
                {0x3014, 0x0005, 0x0246},
                {0x3016, 0x0005, 0x0250},
                {0xff01, 0x0000, 0x0242},
                {0xff08, 0x0005, 0x0244},
                {0xff0c, 0x0000, 0x023d},
                {0xff0e, 0x0000, 0x1e1b},
                {0xff1a, 0x0005, 0x0240},
                {0xff1d, 0x0000, 0x1e1c},
                {0xff1f, 0x0000, 0x0243},
                {0xff3b, 0x0000, 0x1e1d},
                {0xff3d, 0x0000, 0x1e1e},
                {0xff3f, 0x0000, 0x0258},
                {0xff5b, 0x0000, 0x0254},
                {0xff5d, 0x0006, 0x0002},
                {0xffe3, 0x0000, 0x1e1f}
            };

            int nrows;

            // GetLength(0) counts rows, so adding or removing a row needs no other change.
            nrows = coll.GetLength(0);

            for (int i = 0; i < nrows; ++i)
            {
                // The middle column is split: bits above the low two become the count, and the low
                // two become the OutlineInfo; for example 0x001d gives 7 and 1.
                oDomainLayout.CleanStub.Add(new FormTable(coll[i, 0], (ushort)((coll[i, 1] >> 2) & 0xffff), (OutlineInfo)(coll[i, 1] & 3), coll[i, 2]));
            }

            ushort[] res = { 0x023f, 0x023e, 0x0255, 0x1e18 };

            // AddRange appends the values in array order.
            oDomainLayout.QuoteStream.AddRange(res);

            return oDomainLayout;
        }
    }
}
