using System.Text;
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Base of all PDF objects; subclasses set sessionHandle in their constructors to give Type.
    /// </summary>
    public abstract class PdfCosObject
    {
        internal PdfCosObjectType sessionHandle;

        public PdfCosObjectType Type
        {
            get
            {
                return sessionHandle;
            }
        }

        public PdfCosObject()
        {
        }

        /// <summary>
        /// Shared byte markers written around each indirect object and stream body; the lengths are
        /// cached so writers skip recomputing them.
        /// </summary>
        internal static byte[] sessionAvailable = Encoding.UTF8.GetBytes("0 obj\n");
        internal static int userData = sessionAvailable.Length;

        internal static byte[] wrapperCount = Encoding.UTF8.GetBytes("\nendobj\r\n");
        internal static int lineMap = wrapperCount.Length;

        internal static byte[] previousUrl = Encoding.UTF8.GetBytes("\nstream\n");
        internal static int handlerPosition = previousUrl.Length;

        internal static byte[] nodeSet = Encoding.UTF8.GetBytes("\nendstream");
        internal static int valuesList = nodeSet.Length;

        internal virtual void Save(SaveContext saveContext, long objectNumber)
        {
        }

        internal virtual void OpenResource()
        {
        }

        /// <summary>
        /// Default copy returns the same instance; only types that override it produce a separate
        /// object.
        /// </summary>
        internal virtual PdfCosObject DeployAddin()
        {
            return this;
        }

        protected internal virtual bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            return false;
        }
    }
}
