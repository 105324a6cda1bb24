using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D entity.
    /// </summary>
    public abstract class Pdf3DEntity
    {
        PdfCosDictionary nodeInitialized;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DEntity"/> class.
        /// </summary>
        public Pdf3DEntity()
        {
            // The public constructor gives each entity its own empty dictionary. The internal one
            // shares the caller's dictionary.
            this.nodeInitialized = new PdfCosDictionaryContainer();
        }

        internal Pdf3DEntity(PdfCosDictionary nodeInitialized)
        {
            this.nodeInitialized = nodeInitialized;
        }

        internal PdfCosDictionary NavigateProcess { get { return this.nodeInitialized; } set { this.nodeInitialized = value; } }
    }
}
