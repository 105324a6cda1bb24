using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D scene graph and define the objects and attributes in the scene. 
    /// </summary>
    public class Pdf3DNode
    {
        // Fields declarations.
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Gets or sets the name of the node in the 3D scene.
        /// </summary>
        public string Name
        {
            // Returns null when the node has no N entry.
            get { return dictionary.GetKeyValueAsString(PdfNames.N, null); }

            set
            {
                // An empty name is rejected like null, so a stored node name is never empty.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(nameof(Name), "Name cannot be null or empty.");
                }
                dictionary[PdfNames.N] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the opacity of the 3D artwork. The value becomes imported only if 3D artwork is treated as artwork with transparent rendering. The following is valid range 
        /// from 0 to 1. All values outside the range are converted to nearest value inside the range.
        /// </summary>
        public double Opacity
        {
            // A node without an O entry reads as fully opaque, 1.0.
            get { return dictionary.GetKeyValueAsNumber(PdfNames.O, 1.0); }
            set
            {
                // Out-of-range values are clamped, not rejected: -0.3 is stored as 0 and 2.5 as 1.
                if (value < 0) value = 0;
                if (value > 1) value = 1;

                dictionary[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the node visibility. If false, the nodes will be hidden and don't participate in rendering.
        /// </summary>
        public bool Visible
        {
            // A node without a V entry reads as visible.
            get { return dictionary.GetKeyValueAsBool(PdfNames.V, true); }
            set { dictionary[PdfNames.V] = new PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets the affine transformation matrix with 12 elements.
        /// </summary>
        public double[] Matrix
        {
            get
            {
                // Null means no M entry; any non-array value under M also reads as null.
                double[] returnValue = null;
                PdfCosArray matrix = dictionary[PdfNames.M] as PdfCosArray;
                if (matrix != null)
                {
                    returnValue = matrix.ToDoubleArray();
                }

                return returnValue;
            }

            set
            {
                if (value != null)
                {
                    // Only a 12-element array is accepted; null removes the M entry instead of
                    // throwing.
                    if (value.Length != 12)
                    {
                        throw new ArgumentOutOfRangeException(nameof(Matrix), "Matrix array must have 12 elements.");
                    }

                    PdfCosArray matrix = new PdfCosArray(value);
                    dictionary[PdfNames.M] = matrix;
                }
                else
                {
                    dictionary[PdfNames.M] = null;
                }
            }
        }

        /// <summary>
        /// Instantiate new object.
        /// </summary>
        public Pdf3DNode()
        {
            dictionary = new PdfCosDictionaryContainer();

            // 100 is clamped by the setter, so a new node starts with O stored as 1.
            Opacity = 100;
        }

        // Constructor to "open" object.
        internal Pdf3DNode(PdfCosDictionary dictionary)
        {
            // Wraps an existing dictionary as-is; nothing is validated or defaulted.
            this.dictionary = dictionary;
        }

        // Expose internal data structure.
        internal PdfCosDictionary CosDictionary
        {
            get { return dictionary; }
            // Replacing the dictionary detaches this node from any collection array that holds the
            // old one.
            set { dictionary = value; }
        }
    }
}
