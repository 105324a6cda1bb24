using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Base class for 3D entities.
    /// </summary>
    public abstract class Pdf3DEntity
    {
        /// <summary>
        /// Backing dictionary shared by all 3D entity wrappers. The public constructor starts it
        /// empty; the internal one wraps a dictionary from a document.
        /// </summary>
        PdfCosDictionary versionCache;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public Pdf3DEntity()
        {
            versionCache = new PdfCosDictionaryContainer();
        }

        internal Pdf3DEntity(PdfCosDictionary versionCache)
        {
            this.versionCache = versionCache;
        }

        internal PdfCosDictionary OpenNode
        {
            get { return versionCache; }
            set { versionCache = value; }
        }
    }
}
