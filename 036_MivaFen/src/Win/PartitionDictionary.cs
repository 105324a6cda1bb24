/*
 * Font metrics storing one integer width per character code, in a 256-slot array created by the
 * constructor and replaceable through ListMethod.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
namespace MivaFen.Win
{
    /// <summary>
    /// 以 256 个字符宽度组成的表保存宽度的字体度量
    /// </summary>
    internal class PartitionDictionary : PdfFontMetrics
    {
        private int[] widths;

        internal PartitionDictionary(string name, double value1, double value2, double value3, double value4,
            double value5, double value6, double value7, double value8, double value9, double[] values)
            : base(name, value1, value2, value3, value4, value5, value6, value7, value8, value9, values)
        {
            ListMethod = new int[256];
        }

        internal int[] ListMethod
        {
            get { return widths; }
            set { widths = value; }
        }

        internal override int ResolveSelection(int code)
        {
            int result = 0;
            // Negative codes and codes at or beyond the current array length give width 0.
            if (code >= 0)
            {
                if (code < this.widths.Length)
                {
                    result = this.widths[code];
                }
            }

            return result;
        }
    }
}
