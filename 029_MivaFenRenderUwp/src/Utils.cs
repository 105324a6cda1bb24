/*
 * Small internal helpers. PatternHandleIds bundles three ushort ids. TiffXmpPageInfo records XMP
 * footer and page-header offsets and can be sorted by footer offset. CosArrayConverter turns a
 * PdfCosArray of numbers into int or double arrays.
 */
using MivaFen.Core.Cos;
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds pattern handle IDs
    /// </summary>
    internal class PatternHandleIds
    {
        internal PatternHandleIds(ushort firstId, ushort secondId, ushort thirdId)
        {
            this.firstId = firstId;
            this.secondId = secondId;
            this.thirdId = thirdId;
        }

        internal ushort FirstId { get => firstId; set => firstId = value; }
        internal ushort SecondId { get => secondId; set => secondId = value; }
        internal ushort ThirdId { get => thirdId; set => thirdId = value; }

        ushort firstId, secondId, thirdId;
    }

    /// <summary>
    /// extra page info metadata for interleaving xmp data with Tiff IFD headers.
    /// </summary>
    internal class TiffXmpPageInfo
    {
        /// <summary>
        /// Leaves every offset at zero and the footer data null until the properties are set.
        /// </summary>
        internal TiffXmpPageInfo() { }


        internal TiffXmpPageInfo(ushort xmpFooterOffset, ushort xmpFooterLength, CMapType xmpFooterData, ushort compressedPageHeaderOffset)
        {
            this.xmpFooterOffset = xmpFooterOffset;
            this.xmpFooterLength = xmpFooterLength;
            this.xmpFooterData = xmpFooterData;
            this.compressedPageHeaderOffset = compressedPageHeaderOffset;
        }

        /// <summary>
        /// offset to uncompressed xmp footer.
        /// </summary>
        internal ushort XmpFooterOffset { get => xmpFooterOffset; set => xmpFooterOffset = value; }

        /// <summary>
        /// uncompressed xmp footer length.
        /// </summary>
        internal ushort XmpFooterLength { get => xmpFooterLength; set => xmpFooterLength = value; }

        /// <summary>
        /// offset to uncompressed page 1 header data.
        /// </summary>
        internal ushort PageHeaderOffset { get => (ushort)(xmpFooterOffset + xmpFooterLength); }

        /// <summary>
        /// xmp footer data.
        /// </summary>
        internal CMapType XmpFooterData { get => xmpFooterData; set => xmpFooterData = value; }
        /// <summary>
        /// offset to compressed page 1 header.
        /// </summary>
        internal ushort CompressedPageHeaderOffset { get => compressedPageHeaderOffset; set => compressedPageHeaderOffset = value; }

        /// <summary>
        /// Comparison delegate for sorting by XmpFooterOffset. Both ushort values are promoted to
        /// int before subtracting, so the result can't wrap: offsets 10 and 40 give -30.
        /// </summary>
        internal static int CompareByFooterOffset(TiffXmpPageInfo x, TiffXmpPageInfo y)
        {
            return x.XmpFooterOffset - y.XmpFooterOffset;
        }

        ushort xmpFooterOffset, xmpFooterLength;

        CMapType xmpFooterData;

        ushort compressedPageHeaderOffset;
    }



    internal class CosArrayConverter
    {
        /// <summary>
        /// Requires a non-null array. Each element is read as PdfCosNumber and its value is
        /// converted with an explicit int cast.
        /// </summary>
        internal static int[] ToIntArray(PdfCosArray array)
        {
            int[] cosArray = new int[array.Length];
            for (int i = 0; i < cosArray.Length; i++)
            {
                PdfCosNumber num = array[i] as PdfCosNumber;
                cosArray[i] = ((int)num.Value);
            }
            return cosArray;
        }

        internal static double[] ToDoubleArray(PdfCosArray array)
        {
            // A null array yields an empty array, so callers always get a length to iterate over.
            if (array != null)
            {
                double[] cosArray = new double[array.Length];
                for (int i = 0; i < cosArray.Length; i++)
                {
                    PdfCosNumber num = array[i] as PdfCosNumber;
                    cosArray[i] = num.Value;
                }
                return cosArray;
            }
            else
            {
                return new double[0];
            }
        }


    }
}
