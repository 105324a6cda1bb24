using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D artwork configuration node.
    /// </summary>
    public class Pdf3DNode
    {
        /// <summary>
        /// Node settings are read from and written to this dictionary directly.
        /// </summary>
        private PdfCosDictionary handlerHeader;

        /// <summary>
        /// Initializes new instance of Pdf3DNode class.
        /// </summary>
        public Pdf3DNode()
        {
            handlerHeader = new PdfCosDictionaryContainer();
            // The setter clamps to 1, so this stores 1.0, which is fully opaque and matches the
            // getter's default.
            Opacity = 100;
        }

        internal Pdf3DNode(PdfCosDictionary handlerHeader)
        {
            this.handlerHeader = handlerHeader;
        }

        internal PdfCosDictionary Header
        {
            get { return handlerHeader; }
            set { handlerHeader = value; }
        }

        /// <summary>
        /// Gets or sets the name of the view node as it is defined in 3D artwork.
        /// </summary>
        public string Name
        {
            // A node without an N entry has a null Name.
            get { return handlerHeader.GetNameValue(PdfNames.N, null); }
            set
            {
                // A name cannot be removed through this setter; null and empty are both rejected.
                if (String.IsNullOrEmpty(value))
                    throw new ArgumentNullException("value", "Value cannot be null or an empty.");

                handlerHeader[PdfNames.N] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets node opacity value. This value in interval of 0 and 1.
        /// </summary>
        public double Opacity
        {
            // A missing O entry reads as 1.0, fully opaque.
            get { return handlerHeader.GetNumberValue(PdfNames.O, 1.0); }
            set
            {                
                // Out-of-range input is clamped rather than rejected, for example -0.2 becomes 0
                // and 1.5 becomes 1.
                if (value < 0) value = 0;
                if (value > 1) value = 1;

                handlerHeader[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets a value that determines if node visibility.
        /// </summary>
        public bool Visible
        {
            // A missing V entry means the node is visible.
            get { return handlerHeader.GetBooleanValue(PdfNames.V, true); }
            set
            {                
                handlerHeader[PdfNames.V] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets node to artwork matrix.
        /// </summary>
        public double[] Matrix
        {
            get
            {                
                double[] retValue = null;
                var value = handlerHeader[PdfNames.M] as PdfCosArray;

                // Returns a copy, so changing the returned array does not change the stored matrix
                // until it is assigned back.
                if (value != null) retValue = value.CloneArray();

                return retValue;
            }
            set
            {
                if (value != null)
                {
                    // Only the length is checked; the twelve values are stored as given.
                    if (value.Length != 12)
                        throw new ArgumentOutOfRangeException("value", "Value must be 12-element array.");

                    var values = new PdfCosArray(value);
                    handlerHeader[PdfNames.M] = values;
                }
                else
                {
                    // Assigning null removes the matrix entry.
                    handlerHeader[PdfNames.M] = null;
                }
            }
        }        
    }
}
