/*
 * Represents the null object: writing and ToString both use one fixed string, and any PdfCosNull,
 * volatile or not, matches any other. DisposeActivator creates a shared instance on first access,
 * while PdfCosVolatileNull keeps an eagerly built instance and writes nothing.
 */
using System.ComponentModel;

namespace MivaFen.Core.Cos
{
    public class PdfCosNull : PdfCosObject
    {
        private static PdfCosNull wrapperDisposed;

        public PdfCosNull()
        {
            queryPosition = PdfCosObjectType.Null;
        }

        internal static PdfCosNull DisposeActivator
        {
            get
            {
                // Created lazily on the first read and reused on every later one.
                if (wrapperDisposed == null)
                {
                    wrapperDisposed = new PdfCosNull();
                }
                return wrapperDisposed;
            }
        }

        public override string ToString()
        {
            return MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(622006);
        }

        internal override void ExtractDockingPane(MivaFen.Xamarin.iOS.NodeInvoker nodeInitialized, long nextData)
        {
            MivaFen.Xamarin.iOS.NodeEditor.NavigateProcess(nodeInitialized.BatchBuildTreeNode, MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(622006));
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            return objectToMatch is PdfCosNull;
        }
    }

    /// <summary>
    /// Hidden from editor completion and constructible only within the assembly.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfCosVolatileNull : PdfCosNull
    {
        internal PdfCosVolatileNull()
        {
        }

        /// <summary>
        /// Built once by the static initializer, so OrderActivator returns the same instance on
        /// every call.
        /// </summary>
        private static PdfCosVolatileNull lineAvailable = new PdfCosVolatileNull();

        internal static PdfCosVolatileNull OrderActivator
        {
            get
            {
                return lineAvailable;
            }
        }

        internal override void  ExtractDockingPane(MivaFen.Xamarin.iOS.NodeInvoker nodeInitialized, long nextData)
        {
        }
    }
}
