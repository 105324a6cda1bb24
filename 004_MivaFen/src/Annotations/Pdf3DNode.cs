using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D annotation node.
    /// </summary>
    public class Pdf3DNode
    {
        /// <summary>
        /// Every property reads and writes this dictionary directly, so changes land in the
        /// document model with no separate save step.
        /// </summary>
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DNode"/> class.
        /// </summary>
        public Pdf3DNode()
        {
            this.cosDictionary = new PdfCosDictionaryContainer();
            // The Opacity setter clamps values above 1, so a new node starts with opacity 1.
            this.Opacity = 100;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DNode"/> class.
        /// </summary>
        /// <param name="cosDictionary">A cos dictionary that represents the node.</param>
        internal Pdf3DNode(PdfCosDictionary cosDictionary)
        {
            // The given dictionary is used as is, so edits made through this node change the
            // dictionary it was built from.
            this.cosDictionary = cosDictionary;
        }

        /// <summary>
        /// Gets a cos dictionary that represent annotation node.
        /// </summary>
        internal PdfCosDictionary OpenNode
        {
            get { return cosDictionary; }
            set { this.cosDictionary = value; }
        }

        /// <summary>
        /// Gets or sets node name.
        /// </summary>
        public string Name
        {
            get { return cosDictionary.NavigateControl(FunctionResolver.OpenNode(15867), null); }
            set
            {
                // Empty names are rejected along with null, so this setter never stores a blank
                // name.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(14715), FunctionResolver.OpenNode(25971));
                }
                cosDictionary[PdfNames.N] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets node opacity, value from 0.00 - 1.00 specifies the percentage of opacity.
        /// </summary>
        public double Opacity
        {
            get { return cosDictionary.ListRegistry(FunctionResolver.OpenNode(12787), 1); }
            set
            {
                // Out-of-range values are clamped rather than rejected; for example -0.2 is stored
                // as 0 and 1.5 as 1.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 1)
                {
                    value = 1;
                }
                cosDictionary[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets node visibility.
        /// </summary>
        public bool Visible
        {
            get { return cosDictionary.FindForm(FunctionResolver.OpenNode(26030), true); }
            set { cosDictionary[PdfNames.V] = new PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets the node matrix.
        /// </summary>
        public double[] Matrix
        {
            get
            {
                double[] matrix = null;
                PdfCosArray m = cosDictionary[PdfNames.M] as PdfCosArray;
                if (m != null)
                {
                    matrix = m.DeleteBuilder();
                }
                return matrix;
            }
            set
            {
                // Null is written in place of the array. Any other value must hold exactly 12
                // numbers.
                if (value != null)
                {
                    if (value.Length != 12)
                    {
                        throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(32225), FunctionResolver.OpenNode(624822));
                    }
                    PdfCosArray m = new PdfCosArray(value);
                    cosDictionary[PdfNames.M] = m;
                }
                else
                {
                    cosDictionary[PdfNames.M] = null;
                }
            }
        }
    }
}
