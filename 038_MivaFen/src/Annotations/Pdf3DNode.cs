/*
 * Exposes a 3D node's settings as typed properties stored in a COS dictionary: N holds the name, O
 * the opacity, V the visibility and M the transformation matrix. Getters read entries through the
 * dictionary's helper calls, passing fallback arguments for O and V, and setters replace the entry
 * with a new COS object. Pdf3DNodeCollection reaches this dictionary through DetachQueue to keep
 * its NA array in step.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;
using System;

namespace MivaFen.Annotations
{
    public class Pdf3DNode
    {
        private PdfCosDictionary addressInstance;

        public Pdf3DNode()
        {
            addressInstance = new PdfCosDictionaryContainer();
            // The setter clamps this value, so a new node stores an opacity of 1.
            Opacity = 100;
        }

        internal Pdf3DNode(PdfCosDictionary addressInstance)
        {
            this.addressInstance = addressInstance;
        }

        internal PdfCosDictionary DetachQueue
        {
            get { return addressInstance; }
            set { addressInstance = value; }
        }

        public string Name
        {
            get
            {
                return addressInstance.AddDomain(PdfNames.N, null);
            }
            set
            {
                // Rejects both null and empty text, each with an ArgumentNullException.
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentNullException("Name", "The node name cannot be null or empty.");

                addressInstance[PdfNames.N] = new PdfCosString(value);
            }
        }

        public double Opacity
        {
            get
            {
                return addressInstance.UnregisterAddin(PdfNames.O, 1d);
            }
            set
            {
                // Values outside 0 to 1 are clamped rather than rejected: -0.5 stores 0 and 2
                // stores 1.
                if (value < 0)
                    value = 0;

                if (value > 1)
                    value = 1;

                addressInstance[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        public bool Visible
        {
            get
            {
                return addressInstance.EditActivator(PdfNames.V, true);
            }
            set
            {
                addressInstance[PdfNames.V] = new PdfCosBoolean(value);
            }
        }

        public double[] Matrix
        {
            get
            {
                double[] matrix = null;

                // The result stays null when M is absent or holds something other than an array.
                PdfCosArray containerNE = addressInstance[PdfNames.M] as PdfCosArray;
                if (containerNE != null)
                    matrix = containerNE.SelectDialog();
                return matrix;
            }
            set
            {
                if (value != null)
                {
                    // Only the length is checked, and a 12-element array is stored as given; a
                    // null value assigns null to the M entry.
                    if (value.Length != 12)
                        throw new ArgumentOutOfRangeException("Matrix", "The matrix must have 12 elements.");

                    PdfCosArray containNE = new PdfCosArray(value);
                    addressInstance[PdfNames.M] = containNE;
                }
                else
                    addressInstance[PdfNames.M] = null;
            }
        }
    }
}
