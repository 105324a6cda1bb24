/*
 * Wraps two settable references, a SelectionInvoker and a DeviceLoader, in an OtfTable subclass
 * and reports itself through the text of the first one.
 */
using MivaFen.Graphics.Fonts.Otf;

// Disable missing comments warning
#pragma warning disable 1591

namespace MivaFen.Xamarin.Android
{
    internal class Assembly : OtfTable
    {
        private SelectionInvoker childLog;
        private DeviceLoader nextGenerator;

        internal Assembly()
        {
        }

        internal SelectionInvoker ChangeTemplate
        {
            get { return childLog; }
            set { childLog = value; }
        }

        internal DeviceLoader UpdatePackage
        {
            get { return nextGenerator; }
            set { nextGenerator = value; }
        }

        public override string ToString()
        {
            // ChangeTemplate must be set before calling this, because the text comes only from
            // that value.
            return childLog.ToString();
        }
    }
}
