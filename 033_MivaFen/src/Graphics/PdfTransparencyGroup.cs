using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a transparency group XObject.
    /// </summary>
    public class PdfTransparencyGroup : PdfGroupXObject
    {
        private PdfColorSpace _colorSpace;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTransparencyGroup"/> class.
        /// </summary>
        public PdfTransparencyGroup()
        {
            // S is set to Transparency only here. The dictionary constructor leaves S as the
            // source dictionary gives it.
            this.cosGroup[PdfNames.S] = PdfNames.Transparency;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTransparencyGroup"/> class.
        /// </summary>
        internal PdfTransparencyGroup(PdfCosDictionary groupDictionary)
            : base(groupDictionary)
        {
            PdfCosObject colorSpaceObject = groupDictionary[PdfNames.CS];
            if (colorSpaceObject != null)
            {
                // The color space is parsed only when CS is present. Otherwise it stays null and
                // the content's color space applies.
                _colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObject);
            }
        }

        /// <summary>
        /// Gets or sets the colorspace.
        /// </summary>
        /// <remarks>If colorspace is not set then colorspace of content is used.</remarks>
        public PdfColorSpace ColorSpace
        {
            get
            {
                return _colorSpace;
            }
            set
            {
                _colorSpace = value;

                if (_colorSpace != null)
                {
                    this.cosGroup[PdfNames.CS] = _colorSpace.DisconnectBookmark;
                }
                else
                {
                    // Setting null assigns null to the CS key.
                    this.cosGroup[PdfNames.CS] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the transparency group is Isolated.
        /// </summary>
        public bool Isolated
        {
            get
            {
                return this.cosGroup.GetKeyValueAsBool(PdfNames.I, false);
            }
            set
            {
                this.cosGroup[PdfNames.I] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the transparency group has Knockout property.
        /// </summary>
        public bool Knockout
        {
            get
            {
                return this.cosGroup.GetKeyValueAsBool(PdfNames.K, false);
            }
            set
            {
                this.cosGroup[PdfNames.K] = new PdfCosBoolean(value);
            }
        }
    }
}
