/*
 * Presents a 3D annotation as typed wrappers over two entries of its annotation dictionary: the 3D
 * stream and the activation settings. Each wrapper is held in a field, and its setter writes the
 * wrapper's dictionary into the annotation dictionary at the same time. When loading an existing
 * dictionary, a wrapper is built only for an entry that is a dictionary; otherwise the property
 * stays null.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents PDF 3D annotation.
    /// </summary>
    public class Pdf3DAnnotation : PdfAnnotation
    {
        Pdf3DStream multimediaData;
        Pdf3DActivation activationDict;

        /// <summary>
        /// Initializes a new instance of the Pdf3DAnnotation class.
        /// </summary>
        public Pdf3DAnnotation()
        {
            OrderMenu[PdfNames.Subtype] = PdfNames._3D;
            annotationType = PdfAnnotationType._3D;
        }

        internal Pdf3DAnnotation(PdfCosDictionary resolveBond)
            : base(resolveBond, true)
        {
            // A missing entry, or one of another type, leaves Stream null instead of failing.
            PdfCosDictionary stereo3Ddict = OrderMenu[PdfNames._3DD] as PdfCosDictionary;
            if (stereo3Ddict != null)
            {
                multimediaData = new Pdf3DStream(stereo3Ddict);
            }

            // This local shares the field's name, so the assignment below needs this. to reach the
            // field.
            PdfCosDictionary activationDict = OrderMenu[PdfNames._3DA] as PdfCosDictionary;
            if (activationDict != null)
            {
                this.activationDict = new Pdf3DActivation(activationDict);
            }

            annotationType = PdfAnnotationType._3D;
        }

        /// <summary>
        /// Gets or sets 3D stream to display in the 3d annotation rectangle.
        /// </summary>
        public Pdf3DStream Stream
        {
            get
            {
                return multimediaData;
            }
            set
            {
                // The field and the dictionary entry change together, so the getter returns what
                // was last assigned.
                multimediaData = value;
                if (multimediaData != null)
                {
                    OrderMenu[PdfNames._3DD] = multimediaData.DeleteAddin;
                }
                else
                {
                    OrderMenu[PdfNames._3DD] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets 3D annotation activation settings.
        /// </summary>
        public Pdf3DActivation Activation
        {
            get
            {
                return this.activationDict;
            }
            set
            {
                this.activationDict = value;
                if (this.activationDict != null)
                {
                    OrderMenu[PdfNames._3DA] = this.activationDict.NavigateProcess;
                }
                else
                {
                    OrderMenu[PdfNames._3DA] = null;
                }
            }
        }
    }
}
