using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

#if XAMARIN_MAC
using MivaFen.Xamarin.Mac;
#endif

namespace MivaFen.Xamarin.Mac
{
    internal static class XmlFileOptions
    {
        internal static PdfCosName SearchFunction(this PdfPageLabelNumberStyle style)
        {
            PdfCosName name = null;

            switch (style)
            {
                case PdfPageLabelNumberStyle.Arabic:
                    name = PdfNames.D;
                    break;

                case PdfPageLabelNumberStyle.UppercaseRoman:
                    name = PdfNames.R;
                    break;

                case PdfPageLabelNumberStyle.LowercaseRoman:
                    name = PdfNames.r;
                    break;

                case PdfPageLabelNumberStyle.UppercaseLetter:
                    name = PdfNames.A;
                    break;

                case PdfPageLabelNumberStyle.LowercaseLetter:
                    name = PdfNames.a;
                    break;
            }

            return name;
        }

        internal static PdfPageLabelNumberStyle InsertToolbox(this PdfCosName name)
        {
            PdfPageLabelNumberStyle style = PdfPageLabelNumberStyle.None;

            if (PdfNames.D.Equals(name))
            {
                style = PdfPageLabelNumberStyle.Arabic;
            }
            else if (PdfNames.R.Equals(name))
            {
                style = PdfPageLabelNumberStyle.UppercaseRoman;
            }
            else if (PdfNames.r.Equals(name))
            {
                style = PdfPageLabelNumberStyle.LowercaseRoman;
            }
            else if (PdfNames.A.Equals(name))
            {
                style = PdfPageLabelNumberStyle.UppercaseLetter;
            }
            else if (PdfNames.a.Equals(name))
            {
                style = PdfPageLabelNumberStyle.LowercaseLetter;
            }

            return style;
        }
    }
}
