/*
 * Abstract base that holds the PDF dictionary for 3D annotation parts such as Pdf3DActivation. The
 * public constructor creates a fresh empty container, and the internal one wraps a dictionary that
 * already exists in a document.
 */
using MivaFen.Core;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D annotation entity.
    /// </summary>
    public abstract class Pdf3DEntity
    {
        /// <summary>
        /// Read and replaced through Dictionary; derived properties read and write entries on this
        /// object.
        /// </summary>
        private Core.Cos.PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of Pdf3DEntity.
        /// </summary>
        public Pdf3DEntity()
        {
            dictionary = new Core.Cos.PdfCosDictionaryContainer();
        }

        internal Pdf3DEntity(Core.Cos.PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal Core.Cos.PdfCosDictionary Dictionary
        {
            get
            {
                return dictionary;
            }
            set
            {
                dictionary = value;
            }
        }
    }
}
