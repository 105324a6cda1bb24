/*
 * Numeric helpers that share no state: a rounded division of a product by 255, a linear remapping
 * between two ranges, and the bounding rectangle of a set of points.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
    class AssistantResolver
    {
        public AssistantResolver()
        {
        }
        internal static int BatchBuildMenu(int fontHeader, int reasonPosition)
        {
            // Adding 128, then x + (x >> 8), then shifting right by 8 divides by 255 with
            // rounding: 255 * 255 + 128 = 65153, adding 254 gives 65407, and 65407 >> 8 = 255.
            int memberData = fontHeader * reasonPosition + 128;
            return ((memberData + (memberData >> 8)) >> 8);
        }

        /// <summary>
        /// Maps fontHeader from reasonPosition..messageToken onto outputHeader..dataList; 5 in
        /// 0..10 onto 100..200 gives 100 + 5 * 100 / 10 = 150, and a zero-width source range
        /// returns outputHeader instead of dividing by zero.
        /// </summary>
        internal static double ReplaceView(double fontHeader, double reasonPosition, double messageToken, double outputHeader, double dataList)
        {
            if (reasonPosition == messageToken)
            {
                return outputHeader;
            }

            if (outputHeader == dataList)
            {
                return outputHeader;
            }
            else
            {
                return outputHeader + ((fontHeader - reasonPosition) * (dataList - outputHeader) / (messageToken - reasonPosition));
            }
        }

        internal static PdfVisualRectangle SplitAddin(PdfPoint[] fontHeader)
        {
            double nodeCollection = 999999999;
            double nonNodeCollection = -999999999;
            double versionData = 999999999;
            double attributeList = -999999999;

            // An empty array keeps the sentinels, which gives a negative width and height.
            for (int i = 0; i < fontHeader.Length; i++)
            {
                if (fontHeader[i].X < nodeCollection)
                {
                    nodeCollection = fontHeader[i].X;
                }
                if (fontHeader[i].X > nonNodeCollection)
                {
                    nonNodeCollection = fontHeader[i].X;
                }
                if (fontHeader[i].Y < versionData)
                {
                    versionData = fontHeader[i].Y;
                }
                if (fontHeader[i].Y > attributeList)
                {
                    attributeList = fontHeader[i].Y;
                }
            }

            return new PdfVisualRectangle(nodeCollection, versionData, nonNodeCollection - nodeCollection, attributeList - versionData);
        }
    }
}
