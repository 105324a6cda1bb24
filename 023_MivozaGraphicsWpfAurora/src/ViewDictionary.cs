/*
 * Stores four doubles in a packed sequential struct for native calls and can pack them into one
 * 32-bit value.
 */
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ViewDictionary
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct DeviceEditor
        {
            internal double activeCancel;

            internal double optionsHandle;

            internal double handlerToken;

            internal double dataCount;
        }

        internal DeviceEditor activeCancel;

        internal ViewDictionary(double activeCancel, double optionsHandle, double handlerToken, double dataCount)
        {
            this.activeCancel = default(DeviceEditor);

            this.activeCancel.activeCancel = activeCancel;
            this.activeCancel.optionsHandle = optionsHandle;
            this.activeCancel.handlerToken = handlerToken;
            this.activeCancel.dataCount = dataCount;
        }

        internal uint RebuildConfig()
        {
            // Each component is scaled by 255 and rounded by adding 0.5, then placed in one byte,
            // first component highest: (1.0, 0.5, 0, 1.0) gives 0xFF8000FF.
            return ((uint)(activeCancel.activeCancel * 255 + 0.5) << 24) + ((uint)(activeCancel.optionsHandle * 255 + 0.5) << 16) + ((uint)(activeCancel.handlerToken * 255 + 0.5) << 8) + (uint)(activeCancel.dataCount * 255 + 0.5);
        }
    }
}
