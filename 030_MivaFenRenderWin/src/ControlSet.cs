using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class ControlSet : StreamEventArgs
    {
        internal ControlSet(PdfVisualImage activeManager, DeviceInvoker dataPosition, ProjectCollection nextFilter, byte managerToken)
            : base(activeManager, dataPosition, nextFilter, activeManager.Palette, managerToken)
        {
            this.versionCollection = 1;
        }

        /// <summary>
        /// Clamps x to [0, filterHandle - 1] and y to [0, dataSet - 1] before reading. For example,
        /// x = -3 reads column 0.
        /// </summary>
        internal override int ViewDevice(int activeManager, int dataPosition)
        {
            if (activeManager < 0)
                activeManager = 0;
            if (activeManager >= this.filterHandle)
                activeManager = this.filterHandle - 1;
            if (dataPosition < 0)
                dataPosition = 0;
            if (dataPosition >= this.dataSet)
                dataPosition = this.dataSet - 1;
            // The row stride is the image width, not the clamped limit.
            return this.currentLock[dataPosition * this.syncObjectDisposed.Width + activeManager];
        }
    }
}
