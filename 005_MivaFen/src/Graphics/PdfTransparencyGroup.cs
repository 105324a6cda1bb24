using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public class PdfTransparencyGroup : PdfGroupXObject
    {
        #region fields

        PdfColorSpace colorSpace;

        #endregion fields

        #region initialization
        public PdfTransparencyGroup()
        {
            cosGroup[PdfNames.S] = PdfNames.Transparency;
        }

        internal PdfTransparencyGroup(PdfCosDictionary cosTGroup)
            : base(cosTGroup)
        {
            // Without a CS entry, ColorSpace stays null.
            PdfCosObject cosObject = cosTGroup[PdfNames.CS];
            if (cosObject != null)
            {
                colorSpace = PdfColorSpace.CreateFromCosColorSpace(cosObject);
            }
        }
        #endregion

        #region properties

        public PdfColorSpace ColorSpace 
        { 
            get
            {
                return colorSpace;
            }
            set
            {
                colorSpace = value;

                if (colorSpace != null)
                {
                    cosGroup[PdfNames.CS] = colorSpace.EnableForm;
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
                return (cosGroup.GetKeyValueAsBool(PdfNames.I, false));
            }
            set
            {
                cosGroup[PdfNames.I] = new PdfCosBoolean(value);
            }
        }

        public bool Knockout
        {
            get
            {
                // Like Isolated, a missing K entry reads as false.
                return (cosGroup.GetKeyValueAsBool(PdfNames.K, false));
            }
            set
            {
                cosGroup[PdfNames.K] = new PdfCosBoolean(value);
            }
        }

        #endregion properties

    }
}
