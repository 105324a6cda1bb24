/*
 * Adjusts a DeviceLayout by font-derived amounts chosen by the low four bits of a PathCollection's
 * QuoteDialog. Bits 1 and 2 always add, bit 4 adds only when the DriveQueue check is true, and bit
 * 8 subtracts only when it is false.
 */
namespace MivaFen.Xamarin.Android
{
    internal class SymbolContext
    {
        internal static bool ExtractActivator(ControlResolver handlerID, PathCollection wrapperHandle, DeviceLayout previousReason)
        {
            bool result = false;
            short flags = wrapperHandle.QuoteDialog;
            var font = handlerID.RemoveFunction;

            // Read once so bits 4 and 8 see the same value; at most one of those two steps can
            // apply in a call.
            var old = DriveQueue.ExtractSelection(handlerID.FreeDomain.ClearQueue.wrapperHandle);

            if ((flags & 1) == 1)
            {
                previousReason.ExtractSelection += font.BatchBuildDeployment(wrapperHandle.ListAddin);
            }
            if ((flags & 2) == 2)
            {
                previousReason.DisposeStub += font.ShowFunction(wrapperHandle.DeleteOutline);
            }

            if ((flags & 4) == 4)
            {
                if (old)
                {
                    previousReason.OpenImage += font.BatchBuildDeployment(wrapperHandle.OrderPackage);
                }
            }

            if ((flags & 8) == 8)
            {
                if (!old)
                {
                    // This step subtracts, unlike the three above.
                    previousReason.CheckBookmark -= font.ShowFunction(wrapperHandle.SortMethod);
                }
            }

            return result;
        }
    }
}
