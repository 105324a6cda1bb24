/*
 * Font metrics keyed by character code in dictionaries, with fallbacks for codes that have no
 * entry. Missing widths fall back to InsertTemplate, halved for some codes when the encoding is a
 * DomainAttribute. Missing vertical metrics fall back to AttachSolution.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
namespace MivaFen.Win
{
    /// <summary>
    /// 按字符编码保存宽度与垂直度量的字体度量
    /// </summary>
    internal class VectorStream : PdfFontMetrics
    {
        private Dictionary<int, double> widths;
        private Dictionary<int, double[]> verticalMetrics;
        private bool useHalfWidths;
        private PdfEncoding encoding;
        private double defaultWidth;
        private double[] defaultVerticalMetrics;

        internal VectorStream(string name, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double[] values)
            : base(name, value1, value2, value3, value4, value5, value6, value7, value8, value9, values)
        {
            ListMethod = new Dictionary<int, double>();
            useHalfWidths = false;

            // This array is the fallback vertical metrics for codes missing from AttachForm.
            AttachSolution = new double[] { -1000, 500, 880 };
        }

        internal override bool DisposeAddin
        {
            get { return verticalMetrics != null; }
        }

        internal Dictionary<int, double> ListMethod
        {
            get { return widths; }
            set { widths = value; }
        }

        internal Dictionary<int, double[]> AttachForm
        {
            get { return verticalMetrics; }
            set { verticalMetrics = value; }
        }
        internal PdfEncoding SaveSolution
        {
            get { return encoding; }
            // Assigning an encoding recomputes useHalfWidths, so half widths are enabled only for
            // a DomainAttribute.
            set { encoding = value; useHalfWidths = encoding is DomainAttribute; }
        }

        internal double InsertTemplate
        {
            get { return defaultWidth; }
            set { defaultWidth = value; }
        }

        internal double[] AttachSolution
        {
            get { return defaultVerticalMetrics; }
            set { defaultVerticalMetrics = value; }
        }

        internal override int ResolveSelection(int code)
        {
            double result = 0;

            if (!this.widths.TryGetValue(code, out result))
            {
                result = defaultWidth;
                if (useHalfWidths)
                {
                    // Halving applies only to fallback widths, for codes below 128 or from 161 to
                    // 223. For example, a default of 1000 gives 500 for codes 65 and 200 but 1000
                    // for code 150. The result is truncated to int.
                    if (code < 128 || code >= 161 && code <= 223)
                    {
                        result /= 2;
                    }
                }
            }
            return (int)result;
        }

        internal override double[] DisconnectIcon(int code)
        {
            double[] result = null;
            // AttachForm must be set first, since TryGetValue runs on it directly; DisposeAddin
            // reports whether it is set.
            if (!verticalMetrics.TryGetValue(code, out result))
            {
                result = defaultVerticalMetrics;
            }

            return result;
        }
    }
}
