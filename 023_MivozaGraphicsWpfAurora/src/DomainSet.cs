/*
 * Holds a colour as four doubles in a sequential, byte-packed struct that is handed directly to
 * native pen and brush constructors. It can also pack the colour into a 32-bit integer for
 * gradient calls.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    using System.Runtime.InteropServices;
    using MivaFen.Graphics;

    internal class DomainSet
    {
        internal RegistryConverter uriInitialized;

        internal DomainSet(double value1, double value2, double value3, double value4)
        {
            this.uriInitialized = new RegistryConverter();
            this.uriInitialized.uriInitialized = value1;
            this.uriInitialized.generatorDisposed = value2;
            this.uriInitialized.childVersion = value3;
            this.uriInitialized.previousCaption = value4;
        }

        internal uint RegisterTemplate()
        {
            // Each component is scaled by 255, rounded by adding 0.5 and truncating, then shifted
            // so value1 fills the top byte. Example: (1, 0.5, 0, 1) becomes 255, 128, 0, 255,
            // which is 0xFF8000FF.
            return ((uint)((uriInitialized.uriInitialized * 255.0) + 0.5) << 24) +
                ((uint)((uriInitialized.generatorDisposed * 255.0) + 0.5) << 16) +
                ((uint)((uriInitialized.childVersion * 255.0) + 0.5) << 8) +
                (uint)((uriInitialized.previousCaption * 255.0) + 0.5);
        }

        /// <summary>
        /// Sequential layout with Pack = 1 keeps the four doubles contiguous and in declared order.
        /// The native side receives them in the order the constructor assigned them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct RegistryConverter
        {
            internal double uriInitialized;
            internal double generatorDisposed;
            internal double childVersion;
            internal double previousCaption;
        }
    }
}
