using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents base class for any 3D annotation classes.
    /// </summary>
    public abstract class Pdf3DEntity
    {
        /// <summary>
        /// Shared storage for derived 3D types; the public constructor starts with an empty
        /// dictionary and derived constructors fill in their defaults.
        /// </summary>
        PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DEntity"/> class.
        /// </summary>
        public Pdf3DEntity()
        {
            this.dictionary = new PdfCosDictionaryContainer();
        }

        internal Pdf3DEntity(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return this.dictionary;
            }

            set
            {
                this.dictionary = value;
            }
        }
    }
}
