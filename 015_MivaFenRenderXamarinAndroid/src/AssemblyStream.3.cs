/*
 * Two private static factories each build and return a new AssemblyStream, filled in a fixed
 * order: ResolveDialog from AspectCollection.DetachAction with a method-specific number,
 * TestToolbar set to true, one all-zero StubTree in ShowForm, one ConfigDesigner per row of a
 * three-column UInt16 table in OpenTeltanex, and a flat UInt16 list appended to GenerateSymbol.
 * The two methods share no state, so every call yields an independent instance. Their only
 * difference is the data: the DetachAction argument, the row table and the trailing list.
 */
using System;
using Android.App;
using MivaFen.Xamarin.Android;
using System.Collections.Generic;
using MivaFen.Core.Fonts.Encodings;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Represents a platform font mapping source.
    /// </summary>
    internal partial class AssemblyStream
    {
        /// <summary>
        /// Builds a new instance from the larger of the two tables; a fresh object is made on every
        /// call, so callers may change the result without affecting later calls.
        /// </summary>
        private static AssemblyStream DeleteBitmap()
        {
            AssemblyStream tempMapping = new AssemblyStream();

            // The integer argument is the only per-mapping input to DetachAction here; the other
            // factory passes a different number.
            tempMapping.ResolveDialog = AspectCollection.DetachAction(1617);
            tempMapping.TestToolbar = true;

            // Adds exactly one StubTree with all three arguments zero, before any rows are added.
            tempMapping.ShowForm.Add(new StubTree(0x00, 0x00, 0x00));

            // Each row is {first value, packed value, third value}; the first and third pass
            // straight into ConfigDesigner, while the middle one is split in the loop below. The
            // rows are listed in ascending order of the first column.
            UInt16[,] sourceValues = new UInt16[,] { 
                { 0xb0, 0, 0x204d }, { 0x2010, 0, 0x1ed5 }, { 0x2015, 6, 0 }, { 0x2018, 5, 0x2059 }, { 0x201c, 5, 0x2057 }, { 0x2025, 6, 0x02 }, { 0x2032, 6, 0x04 }, { 0x2190, 14, 0x06 }, { 0x2195, 0, 0x2fb6 }, { 0x21c4, 10, 0x0a }, { 
                    0x21e6, 14, 0x0d }, { 
                    0x2225, 0, 0x1ed7 }, { 
                    0x223c, 0, 0x1ed6 }, { 
                    0x22ef, 0, 0x1ed9 }, { 
                    0x2500, 5, 0x1d39 }, { 
                    0x2502, 5, 0x1d37 }, { 
                    0x2504, 5, 0x1d3d }, { 
                    0x2506, 5, 0x1d3b }, { 
                    0x2508, 5, 0x1d41 }, { 
                    0x250a, 5, 0x1d3f }, { 
                    0x250c, 90, 0x11 }, { 
                    0x2523, 5, 0x1d6a }, { 
                    0x2525, 30, 0x28 }, { 
                    0x252d, 9, 0x1d5d }, { 
                    0x2530, 0, 0x1d5c }, { 
                    0x2531, 9, 0x1d60 }, { 
                    0x2534, 0, 0x1d53 }, { 
                    0x2535, 9, 0x1d55 }, { 
                    0x2538, 0, 0x1d54 }, { 
                    0x2539, 9, 0x1d58 }, { 
                    0x253d, 9, 0x1d77 }, { 
                    0x2540, 34, 0x30 }, { 
                    0x2549, 5, 0x1d7e }, { 
                    0x261c, 14, 0x39 }, { 
                    0x2702, 0, 0x2f92 }, { 
                    0x27a1, 0, 0x2011 }, { 
                    0x3001, 5, 0x1ecf }, { 
                    0x3008, 37, 0x1ee3 }, { 
                    0x3013, 0, 0x204e }, { 
                    0x3014, 5, 0x1edd }, { 
                    0x301c, 6, 0x3d }, { 
                    0x301f, 0, 0x1f15 }, { 
                    0x3041, 0, 0x1eee }, { 
                    0x3043, 0, 0x1eef }, { 
                    0x3045, 0, 0x1ef0 }, { 
                    0x3047, 0, 0x1ef1 }, { 
                    0x3049, 0, 0x1ef2 }, { 
                    0x3063, 0, 0x1ef3 }, { 
                    0x3083, 0, 0x1ef4 }, { 
                    0x3085, 0, 0x1ef5 }, { 
                    0x3087, 0, 0x1ef6 }, { 
                    0x308e, 0, 0x1ef7 }, { 
                    0x309b, 6, 0x3f }, { 
                    0x30a1, 0, 0x1ef8 }, { 
                    0x30a3, 0, 0x1ef9 }, { 
                    0x30a5, 0, 0x1efa }, { 
                    0x30a7, 0, 0x1efb }, { 
                    0x30a9, 0, 0x1efc }, { 
                    0x30c3, 0, 0x1efd }, { 
                    0x30e3, 0, 0x1efe }, { 
                    0x30e5, 0, 0x1eff }, { 
                    0x30e7, 0, 0x1f00 }, { 
                    0x30ee, 0, 0x1f01 }, { 
                    0x30f5, 5, 0x1f02 }, { 
                    0x30fc, 0, 0x1ed3 }, { 
                    0x3300, 0, 0x209e }, { 
                    0x3301, 5, 0x2eb6 }, { 
                    0x3303, 42, 0x41 }, { 
                    0x330e, 21, 0x2ec5 }, { 
                    0x3314, 22, 0x4c }, { 
                    0x331a, 13, 0x2ed0 }, { 
                    0x331e, 0, 0x20a1 }, { 
                    0x331f, 9, 0x2ed4 }, { 
                    0x3322, 22, 0x52 }, { 
                    0x3328, 5, 0x2edc }, { 
                    0x332a, 6, 0x58 }, { 
                    0x332d, 0, 0x2edf }, { 
                    0x332e, 9, 0x2ee2 }, { 
                    0x3331, 10, 0x5a }, { 
                    0x3334, 5, 0x2ee8 }, { 
                    0x3336, 30, 0x5d }, { 
                    0x333e, 9, 0x2ef4 }, { 
                    0x3341, 6, 0x65 }, { 
                    0x3343, 13, 0x2ef7 }, { 
                    0x3347, 14, 0x67 }, { 
                    0x334b, 5, 0x2efc }, { 
                    0x334d, 6, 0x6b }, { 
                    0x334f, 5, 0x2efe }, { 
                    0x3351, 14, 0x6d }, { 
                    0x3355, 5, 0x2f07 }, { 
                    0x3357, 0, 0x2098 }, { 
                    0x337f, 0, 0x2084 }, { 
                    0xff08, 5, 0x1edb }, { 
                    0xff0c, 0, 0x204c }, { 
                    0xff0e, 0, 0x2052 }, { 
                    0xff1d, 0, 0x1eed }, { 
                    0xff3b, 0, 0x1edf }, { 
                    0xff3d, 0, 0x1ee0 }, { 
                    0xff3f, 0, 0x1ed2 }, { 
                    0xff5b, 14, 0x71 }, { 
                    0xffe3, 0, 0x1ed1 }                
        };

            // GetLength(0) gives the number of rows, not the 3 * rows total that Length would
            // give.
            int count = sourceValues.GetLength(0);

            // Rows are appended in index order, so OpenTeltanex keeps the table's order.
            for (int i = 0; i < count; i++)
            {
                // The middle column is split in two: bits 2 and up become the second
                // ConfigDesigner argument and the low two bits become an EmulatorSite. For the row
                // {0x250c, 90, 0x11}, 90 >> 2 = 22 and 90 & 3 = 2. For a middle value of 0, both
                // parts are 0. The shift promotes the value to int, so the cast back to UInt16 is
                // required. The result fits in 14 bits, so nothing is lost.
                tempMapping.OpenTeltanex.Add(new ConfigDesigner(sourceValues[i, 0], (UInt16)((sourceValues[i, 1] >> 2) & 0xffff), (EmulatorSite)(sourceValues[i, 1] & 3), sourceValues[i, 2]));
            }

            // A plain list, not row-packed, that is copied in order onto the end of
            // GenerateSymbol.
            UInt16[] map = new UInt16[]{
                0x1ed4,0x1ed7,0x1eda,0x1ed9,0x2051,0x205b,0x2e2,0x2e0,0x2e3,0x2e1,0x2077,0x2076,0x2078,0x1f4c,0x1f4e,0x1f4b,0x1f4d,0x1d47,0x1d49,0x1d48,0x1d4a,0x1d4f,0x1d51,0x1d50,0x1d52,0x1d43,0x1d45,0x1d44,0x1d46,
                0x1d4b,0x1d4d,0x1d4c,0x1d4e,0x1d63,0x1d67,0x1d65,0x1d64,0x1d66,0x1d69,0x1d68,0x1d6f,0x1d6d,0x1d6c,0x1d6e,0x1d71,0x1d70,0x1d72,0x1d5b,0x1d75,
                0x1d74,0x1d76,0x1d7b,0x1d7d,0x1d7a,0x1d7c,0x1d81,0x1d80,0x201d,0x201b,0x201e,0x201c,0x1ed6,0x1f14,0x2050,0x204f,0x2092,0x2eb8,0x208d,0x2eb9,
                0x2ebd,0x2ebb,0x2ec0,0x2ebe,0x2ec2,0x2ec4,0x1f0e,0x1f05,0x2094,0x208a,0x2ecc,0x2093,0x2ece,0x2089,0x209c,0x2ed7,0x2ed9,0x1f0f,0x1f09,0x20a4,
                0x1f11,0x20a6,0x2ee5,0x208e,0x1f0b,0x2eee,0x2ef0,0x2097,0x2ef1,0x209d,0x2eea,0x2ef2,0x2ef3,0x209b,0x20a5,0x2efb,0x1f04,0x1f12,0x1f07,0x2091,
                0x1f0c,0x2f02,0x2f06,0x2f03,0x1ee1,0x1ed8,0x1ee2,0x1ed6,
            };
            // AddRange appends, so anything already in GenerateSymbol stays ahead of these values.
            tempMapping.GenerateSymbol.AddRange(map);
            return tempMapping;
        }

        /// <summary>
        /// Builds a mapping the same way as DeleteBitmap, but with a four-row table and a
        /// one-element trailing list.
        /// </summary>
        private static AssemblyStream ChangeTeltanex()
        {
            AssemblyStream tempMapping = new AssemblyStream();

            // Same setup as the other factory, except for the number passed to DetachAction.
            tempMapping.ResolveDialog = AspectCollection.DetachAction(1644);
            tempMapping.TestToolbar = true;

            tempMapping.ShowForm.Add(new StubTree(0x00, 0x00, 0x00));

            // GetLength(0) is 4 for this table. The packed middle column is decoded as above: for
            // {0x20, 237, 231}, 237 >> 2 = 59 and 237 & 3 = 1; for {0x5d, 133, 292}, 133 >> 2 = 33
            // and 133 & 3 = 1.
            UInt16[,] sourceValues = new UInt16[,] { 
                { 0x20, 237, 231}, { 
                    0x5c, 0, 0x220f}, { 
                    0x5d, 133, 292}, { 
                    0xa5, 0, 0x123}
        };

            int count = sourceValues.GetLength(0);

            for (int i = 0; i < count; i++)
            {
                // Same unpacking as in DeleteBitmap. Rows whose middle value is 0 give 0 for both
                // the shifted part and the EmulatorSite.
                tempMapping.OpenTeltanex.Add(new ConfigDesigner(sourceValues[i, 0], (UInt16)((sourceValues[i, 1] >> 2) & 0xffff), (EmulatorSite)(sourceValues[i, 1] & 3), sourceValues[i, 2]));
            }

            // A single zero entry, so GenerateSymbol grows by exactly one element.
            UInt16[] map = new UInt16[]{
                0x0000,
            };
            tempMapping.GenerateSymbol.AddRange(map);
            return tempMapping;
        }
    }
}
