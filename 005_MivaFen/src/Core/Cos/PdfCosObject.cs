/*
 * Forms the abstract base of the object model: subclasses set the queryPosition tag, which Type
 * exposes, and override the virtual hooks for writing, copying and logical matching. It also keeps
 * a settable DeployStore flag, false at construction, and shares four UTF-8 byte arrays with their
 * cached lengths.
 */
using System;
using System.Text;

namespace MivaFen.Core.Cos
{
    public abstract class PdfCosObject
    {
        private bool firstHandler;
        internal PdfCosObjectType queryPosition;

        public PdfCosObject()
        {
            firstHandler = false;
        }

        /// <summary>
        /// Static initializers run in textual order, so each length field reads an array that is
        /// already built above it.
        /// </summary>
        internal static byte[] lockSet = Encoding.UTF8.GetBytes(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(622233));
        internal static int cancelHeader = lockSet.Length;
        internal static byte[] queryHeader = Encoding.UTF8.GetBytes(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(622255));
        internal static int addressToken = queryHeader.Length;
        internal static byte[] managerEnabled = Encoding.UTF8.GetBytes(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(622373));
        internal static int activeMessage = managerEnabled.Length;
        internal static byte[] timerHandle = Encoding.UTF8.GetBytes(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(622390));
        internal static int activeData = timerHandle.Length;

        internal bool DeployStore
        {
            get
            {
                return firstHandler;
            }
            set
            {
                firstHandler = value;
            }
        }

        public PdfCosObjectType Type
        {
            get
            {
                return queryPosition;
            }
        }

        internal void JoinMemory()
        {
        }

        internal virtual void ExtractDockingPane(MivaFen.Xamarin.iOS.NodeInvoker nodeInitialized, long nextData)
        {
        }

        internal virtual void DeployEmulator()
        {
        }

        /// <summary>
        /// The default hands back this instance; PdfCosName and PdfCosNumber override it to return
        /// new objects.
        /// </summary>
        internal virtual PdfCosObject DisconnectSolution()
        {
            return this;
        }

        /// <summary>
        /// With this default, a subclass that does not override it matches nothing, not even
        /// itself.
        /// </summary>
        protected internal virtual bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            return false;
        }
    }
}
