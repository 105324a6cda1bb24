/*
 * Works on the byte buffer and length held in the ResourceManagerAspectDesigner given to its
 * constructor. ToggleResource passes the buffer to the inherited firstContainer call.
 * ReplaceConnection replaces the buffer with the one returned by
 * EmulatorProviderAspectDesigner.FreeResource and raises the length. DetachControl lowers the
 * length by ap_.
 */
using System;
using System.Xml.Serialization;

namespace MivaFen.Inspector
{
    internal class BookmarkEventArgsAspectDesigner : FileEventArgsAspectDesigner
    {
        private ResourceManagerAspectDesigner activeAddress;

        public BookmarkEventArgsAspectDesigner(ResourceManagerAspectDesigner firstKeyUnicode) => activeAddress = firstKeyUnicode;

        public override void ToggleResource() => firstContainer(activeAddress.fontPosition, PaneScopeAspectDesigner.HideSolution(2917641));

        public override Boolean ReplaceConnection()
        {
            Byte[] fromLR = EmulatorProviderAspectDesigner.FreeResource(activeAddress.fontPosition, activeAddress.handlerLength + PaneScopeAspectDesigner.HideSolution(2917645));

            // Called while handlerLength still holds its value from before the increase below, so
            // this call gets the new buffer with the old length.
            firstContainer(fromLR, activeAddress.handlerLength);

            activeAddress.fontPosition = fromLR;
            activeAddress.handlerLength += PaneScopeAspectDesigner.HideSolution(2917649);

            return PaneScopeAspectDesigner.HideSolution(2917653) != 0;
        }

        public override void DetachControl() => activeAddress.handlerLength -= ap_;
    }
}
