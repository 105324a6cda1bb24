/*
 * Wraps a signature field for the visual layer, forwarding Signature and LockFieldAction to the
 * underlying PdfSignatureField. Assigning Signature raises AnnotationsChanged after the value is
 * stored; LockFieldAction is stored without any notification.
 */
namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents signature field.
    /// </summary>
    public class PdfVisualSignatureField : PdfVisualField
    {
        public PdfVisualSignatureField(MivaFen.Forms.PdfSignatureField field)
            : base(field)
        {
        }

        /// <summary>
        /// Gets underlying signature field.
        /// </summary>
        public MivaFen.Forms.PdfSignatureField SignatureField
        {
            get
            {
                // A direct cast, so it throws InvalidCastException rather than returning null if
                // the stored field is not a signature field.
                return (MivaFen.Forms.PdfSignatureField)this.field;
            }
        }

        /// <summary>
        /// Gets or sets signature.
        /// </summary>
        public MivaFen.DigitalSignatures.PdfBaseDigitalSignature Signature
        {
            get
            {
                return this.SignatureField.Signature;
            }
            set
            {
                this.SignatureField.Signature = value;
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }

        /// <summary>
        /// Gets or sets lock field action.
        /// </summary>
        public MivaFen.Forms.PdfSignatureLockFieldAction LockFieldAction
        {
            get
            {
                return this.SignatureField.LockFieldAction;
            }
            set
            {
                this.SignatureField.LockFieldAction = value;
            }
        }
    }
}
