/*
 * Presents a COS dictionary as a 3D annotation, writing _3D as its Subtype and keeping two wrapper
 * objects in step with its _3DD and _3DA entries. The internal constructor rebuilds the wrappers
 * from those entries. Each setter stores the wrapper in its field and writes the matching entry,
 * so the getters return the stored field without re-reading the dictionary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Defines a 3D annotation.
    /// </summary>
    public class Pdf3DAnnotation : PdfAnnotation
    {
        Pdf3DStream stream;
        Pdf3DActivation activation;

        /// <summary>
        /// Initializes a new instance of the Pdf3DAnnotation class.
        /// </summary>
        public Pdf3DAnnotation()
        {
            GenerateTreeNode[PdfNames.Subtype] = PdfNames._3D;
            annotationType = PdfAnnotationType._3D;
        }

        internal Pdf3DAnnotation(PdfCosDictionary versionCache) : base(versionCache, true)
        {
            // The as-cast leaves stream null when _3DD is missing or is not a dictionary, so
            // Stream then returns null.
            var streamNode = GenerateTreeNode[PdfNames._3DD] as PdfCosDictionary;
            if (streamNode != null)
            {
                stream = new Pdf3DStream(streamNode);
            }

            var activationNode = GenerateTreeNode[PdfNames._3DA] as PdfCosDictionary;
            if (activationNode != null)
            {
                activation = new Pdf3DActivation(activationNode);
            }

            annotationType = PdfAnnotationType._3D;
        }

        /// <summary>
        /// An action that will invoke Pdf3DStream.
        /// </summary>
        public Pdf3DStream Stream
        {
            get
            {
                return stream;
            }
            
            set
            {
                // The field is assigned before the entry. If the _3DD entry is later replaced in
                // the dictionary by other means, Stream still returns this object.
                stream = value;
                if (stream != null)
                {
                    GenerateTreeNode[PdfNames._3DD] = stream.ExtractDisk;
                }
                else
                {
                    GenerateTreeNode[PdfNames._3DD] = null;
                }
            }
        }

        /// <summary>
        /// An action  that defines the initial configuration and appearance of the 3D view.
        /// </summary>
        public Pdf3DActivation Activation
        {
            get
            {
                return activation;
            }
            
            set
            {
                activation = value;
                if (activation != null)
                {
                    GenerateTreeNode[PdfNames._3DA] = activation.OpenNode;
                }
                else
                {
                    GenerateTreeNode[PdfNames._3DA] = null;
                }
            }
        }
    }
}
