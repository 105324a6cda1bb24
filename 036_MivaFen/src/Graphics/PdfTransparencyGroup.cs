/*
 * Group whose dictionary has its S entry set to Transparency. It keeps a parsed PdfColorSpace
 * alongside the PdfNames.CS entry, and it reads and writes two boolean entries that default to
 * false when missing.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public class PdfTransparencyGroup : PdfGroupXObject
    {
        PdfColorSpace colorSpace;

        public PdfTransparencyGroup()
        {
            cosGroup[PdfNames.S] = PdfNames.Transparency;
        }

        internal PdfTransparencyGroup(PdfCosDictionary cosGroup)
            : base(cosGroup)
        {
            // Without a PdfNames.CS entry the ColorSpace property stays null.
            PdfCosObject cs = cosGroup[PdfNames.CS];
            if (cs != null)
            {
                colorSpace = PdfColorSpace.CreateFromCosColorSpace(cs);
            }
        }

        public PdfColorSpace ColorSpace
        {
            get
            {
                return colorSpace;
            }
            // The field and the dictionary entry are updated together; null is written into the
            // entry as null.
            set
            {
                colorSpace = value;
                if (colorSpace != null)
                {
                    cosGroup[PdfNames.CS] = colorSpace.PrintToolbar;
                }
                else
                {
                    cosGroup[PdfNames.CS] = null;
                }
            }
        }

        public bool Isolated
        {
            get
            {
                return cosGroup.GetKeyValueAsBool(PdfNames.I, false);
            }
            set
            {
                // Assigning false still stores an explicit boolean entry rather than leaving the
                // key absent.
                cosGroup[PdfNames.I] = new PdfCosBoolean(value);
            }
        }

        public bool Knockout
        {
            get
            {
                return cosGroup.GetKeyValueAsBool(PdfNames.K, false);
            }
            set
            {
                cosGroup[PdfNames.K] = new PdfCosBoolean(value);
            }
        }
    }
}
