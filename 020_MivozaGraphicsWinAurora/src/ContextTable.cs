/*
 * Holds four double components in a sequential struct and packs them into one 32-bit value with
 * one byte per component, the first component in the highest byte. ImageSet.HideMethod uses the
 * packed value, while the DatabaseQueue and DeploymentEventArgs constructors pass the struct
 * itself to ComponentStack.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class ContextTable
    {
        /// <summary>
        /// Sequential layout with Pack = 1 keeps the four doubles back to back in declaration
        /// order, 32 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct DeviceTable
        {
            internal Double previousMessage;
            internal Double wrapperInitialized;
            internal Double fontCollection;
            internal Double handlerDisposed;
        }

        internal DeviceTable previousMessage;

        internal ContextTable(Double previousMessage, Double wrapperInitialized, Double fontCollection, Double handlerDisposed)
        {
            this.previousMessage = new DeviceTable();
            this.previousMessage.previousMessage = previousMessage;
            this.previousMessage.wrapperInitialized = wrapperInitialized;
            this.previousMessage.fontCollection = fontCollection;
            this.previousMessage.handlerDisposed = handlerDisposed;
        }

        /// <summary>
        /// Each component is multiplied by 255 and 0.5 is added before the cast truncates, so a
        /// value from 0 to 1 rounds to the nearest integer from 0 to 255. The results are shifted
        /// into bits 24, 16, 8 and 0 and then summed. For example, 1.0, 0.5, 0.0 and 1.0 become
        /// 255, 128, 0 and 255, which gives 0xFF8000FF.
        /// </summary>
        internal UInt32 RebuildEmulator()
        {
            return ((UInt32)(previousMessage.previousMessage * 255.0 + 0.5) << 24) + ((UInt32)(previousMessage.wrapperInitialized * 255.0 + 0.5) << 16) + ((UInt32)(previousMessage.fontCollection * 255.0 + 0.5) << 8) + (UInt32)(previousMessage.handlerDisposed * 255.0 + 0.5);
        }
    }
}
