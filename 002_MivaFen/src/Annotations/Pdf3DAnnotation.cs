/*
 * Wraps a PDF 3D annotation dictionary and exposes its 3D stream (/3DD) and its activation
 * settings (/3DA) as typed objects. The public constructor marks a new annotation with the 3D
 * subtype and leaves both parts null. The internal constructor wraps whatever /3DD and /3DA
 * dictionaries an existing annotation already holds. Each setter stores the wrapper in a field and
 * puts that wrapper's CosDictionary under the matching key, so the field and the dictionary entry
 * stay in step.
 */
namespace MivaFen.Annotations
{
    /// <summary>
    /// Represetns 3D annotation.
    /// </summary>
    public class Pdf3DAnnotation : PdfAnnotation
    {
        private Pdf3DStream stream;
        private Pdf3DActivation activation;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DAnnotation"/> class.
        /// </summary>
        public Pdf3DAnnotation()
        {
            this.CosAnnotation[Core.PdfNames.Subtype] = Core.PdfNames._3D;
            this.annotationType = PdfAnnotationType._3D;
        }

        internal Pdf3DAnnotation(Core.Cos.PdfCosDictionary dictionary) : 
            base(dictionary)
        {
            // A /3DD entry that is missing or is not a dictionary leaves stream null, so Stream
            // returns null for it.
            Core.Cos.PdfCosDictionary threeDDDict = this.CosAnnotation[Core.PdfNames._3DD] as Core.Cos.PdfCosDictionary;

            if (threeDDDict != null)
            {
                this.stream = new Pdf3DStream(threeDDDict);
            }

            // The same rule applies to /3DA: without a dictionary there, Activation returns null.
            Core.Cos.PdfCosDictionary threeDADict = this.CosAnnotation[Core.PdfNames._3DA] as Core.Cos.PdfCosDictionary;

            if (threeDADict != null)
            {
                this.activation = new Pdf3DActivation(threeDADict);
            }

            this.annotationType = PdfAnnotationType._3D;
        }

        /// <summary>
        /// Gets or sets 3D stream.
        /// </summary>
        public Pdf3DStream Stream
        {
            get
            {
                return this.stream;
            }

            set
            {
                this.stream = value;

                // A null value assigns null to /3DD rather than writing a wrapper's dictionary.
                if (this.stream != null)
                {
                    this.CosAnnotation[Core.PdfNames._3DD] = this.stream.CosDictionary;
                }
                else
                {
                    this.CosAnnotation[Core.PdfNames._3DD] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets 3D annotation activation parameters.
        /// </summary>
        public Pdf3DActivation Activation
        {
            get
            {
                return this.activation;
            }

            set
            {
                this.activation = value;

                // As with Stream, null assigns null to /3DA, and a wrapper puts its own
                // CosDictionary there.
                if (this.activation != null)
                {
                    this.CosAnnotation[Core.PdfNames._3DA] = this.activation.CosDictionary;
                }
                else
                {
                    this.CosAnnotation[Core.PdfNames._3DA] = null;
                }
            }
        }
    }
}
