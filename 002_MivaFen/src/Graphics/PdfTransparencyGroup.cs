using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a transparency group.
    /// </summary>
    public class PdfTransparencyGroup : PdfGroupXObject
    {
        private PdfColorSpace colorSpace;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTransparencyGroup"/> class.
        /// </summary>
        public PdfTransparencyGroup()
        {
            // Only the public constructor sets the subtype; a group read from a dictionary keeps
            // whatever the file holds.
            this.cosGroup[PdfNames.S] = PdfNames.Transparency;
        }

        internal PdfTransparencyGroup(MivaFen.Core.Cos.PdfCosDictionary groupDictionary)
            : base(groupDictionary)
        {
            // A missing color space entry leaves ColorSpace null rather than assigning a default.
            PdfCosObject colorSpaceObject = groupDictionary[PdfNames.CS];
            if (colorSpaceObject != null)
            {
                this.colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObject);
            }
        }

        /// <summary>
        /// Gets or sets a color space used when compositing the group.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get
            {
                return this.colorSpace;
            }

            set
            {
                this.colorSpace = value;
                // Setting null writes null under the key, so the color space entry no longer
                // applies to the group.
                if (this.colorSpace != null)
                {
                    this.cosGroup[PdfNames.CS] = this.colorSpace.InternalCosObject;
                }
                else
                {
                    this.cosGroup[PdfNames.CS] = null;
                }
            }
        }

        /// <summary>
        /// <b>true</b> if the group is isolated; otherwise, <b>false</b>.
        /// </summary>
        public bool Isolated
        {
            get
            {
                // A missing isolation flag reads as false.
                return this.cosGroup.GetKeyValueAsBool(PdfNames.I, false);
            }

            set
            {
                this.cosGroup[PdfNames.I] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// <b>true</b> if the group is a knockout group; otherwise, <b>false</b>.
        /// </summary>
        public bool Knockout
        {
            get
            {
                // A missing knockout flag reads as false.
                return this.cosGroup.GetKeyValueAsBool(PdfNames.K, false);
            }

            set
            {
                this.cosGroup[PdfNames.K] = new PdfCosBoolean(value);
            }
        }
    }
}
