/*
 * Supplies the common base for PDF objects: a type tag read through Type, shared byte markers that
 * frame indirect objects and stream data on output, and overridable hooks whose defaults write
 * nothing, return the same instance, or never match.
 */
using System.Text;
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Base of all PDF objects; subclasses set objectType in their constructors to give Type.
    /// </summary>
    public abstract class PdfCosObject
    {
        internal PdfCosObjectType objectType;

        public PdfCosObjectType Type
        {
            get
            {
                return objectType;
            }
        }

        public PdfCosObject()
        {
        }

        /// <summary>
        /// Marker arrays are built once and shared; PdfCosStream.WriteNoCheck passes them with the
        /// cached lengths straight to the output stream.
        /// </summary>
        internal static byte[] objBytes = Encoding.UTF8.GetBytes("0 obj\n");
        internal static int objBytesLength = objBytes.Length;

        internal static byte[] endObjBytes = Encoding.UTF8.GetBytes("\nendobj\r\n");
        internal static int endObjBytesLength = endObjBytes.Length;

        internal static byte[] streamBytes = Encoding.UTF8.GetBytes("\nstream\n");
        internal static int streamBytesLength = streamBytes.Length;

        internal static byte[] endStreamBytes = Encoding.UTF8.GetBytes("\nendstream");
        internal static int endStreamBytesLength = endStreamBytes.Length;

        internal virtual void Save(SaveContext saveContext, long objectNumber)
        {
        }

        internal virtual void ClearContents()
        {
        }

        /// <summary>
        /// Without an override, a "copy" is the original instance, so changes to it show through
        /// wherever it was copied.
        /// </summary>
        internal virtual PdfCosObject DeepCopy()
        {
            return this;
        }

        protected internal virtual bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            return false;
        }
    }
}
