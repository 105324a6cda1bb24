using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Holds four double components that are passed to the engine as one packed struct.
    /// </summary>
    internal class DirectoryTable
    {
        internal ServerLayout logPosition;

        internal DirectoryTable(double component1, double component2, double component3, double component4)
        {
            this.logPosition.logPosition = component1;
            this.logPosition.managerInitialized = component2;
            this.logPosition.pathHeader = component3;
            this.logPosition.firstWindow = component4;
        }

        /// <summary>
        /// Sequential layout with Pack = 1 keeps the four doubles contiguous and in declaration
        /// order for the native side.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct ServerLayout
        {
            internal double logPosition;
            internal double managerInitialized;
            internal double pathHeader;
            internal double firstWindow;
        }

        /// <summary>
        /// Packs the four components, each expected in 0..1, into one 32-bit value with one byte
        /// per component. The first field goes in the high byte. Each component is scaled by 255
        /// and rounded half up, so 0.5 becomes 128 (0x80) and 1.0 becomes 255 (0xFF).
        /// </summary>
        internal uint SearchEditor()
        {
            return ((uint)(logPosition.logPosition * byte.MaxValue + 0.5) << 24) +
                   ((uint)(logPosition.managerInitialized * byte.MaxValue + 0.5) << 16) +
                   ((uint)(logPosition.pathHeader * byte.MaxValue + 0.5) << 8) +
                   ((uint)(logPosition.firstWindow * byte.MaxValue + 0.5));
        }
    }
}
