using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// A four-component color handed to native calls.
    /// </summary>
    internal class Node
    {
        /// <summary>
        /// Sequential and packed, and passed by value to native code, so the field order and types
        /// must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct IconType
        {
            internal double first;
            internal double second;
            internal double third;
            internal double fourth;
        }
        
        internal IconType value;

        internal Node(double first, double second, double third, double fourth)
        {
            this.value.first = first;
            this.value.second = second;
            this.value.third = third;
            this.value.fourth = fourth;
        }


        internal uint OrderProcess()
        {
            // Each component is scaled to 0..255 and rounded, and first becomes the top byte.
            // Example: 1.0 gives 255 and 0.5 gives 128. Values outside 0..1 do not stay within
            // their byte.
            return ((uint)(value.first * byte.MaxValue + 0.5) << 24) +
                    ((uint)(value.second * byte.MaxValue + 0.5) << 16) +
                    ((uint)(value.third * byte.MaxValue + 0.5) << 8) +
                    (uint)(value.fourth * byte.MaxValue + 0.5);
        }
    }
}
