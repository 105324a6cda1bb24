/*
 * Holds four color components as doubles in a packed sequential struct, which is passed by value
 * to the native constructors behind OutlineStack and QueueEditor. CloneMenu packs the same four
 * components into one 32-bit value, which is the form AssistantInvoker.IncreaseFunction sends.
 */
using StructLayoutAttribute = System.Runtime.InteropServices.StructLayoutAttribute;
using LayoutKind = System.Runtime.InteropServices.LayoutKind;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class OutlineSite
    {
        internal Mivoza.Graphics.Wpf.Aurora.OutlineSite.CommandResolver userDataAvailable;
        
        internal OutlineSite(double component1, double component2, double component3, double component4)
        {
            this.userDataAvailable = new Mivoza.Graphics.Wpf.Aurora.OutlineSite.CommandResolver();
            this.userDataAvailable.userDataAvailable = component1;
            this.userDataAvailable.userDataInitialized = component2;
            this.userDataAvailable.valuesAvailable = component3;
            this.userDataAvailable.colorHandle = component4;
        }
        
        /// <summary>
        /// Each component is scaled by 255, rounded by adding 0.5 and truncating, then shifted,
        /// with the first component in the top byte. For example, (1, 0, 0.5, 1) gives 255, 0, 128
        /// and 255, which is 0xFF0080FF. Components are assumed to lie in 0–1; a larger value
        /// yields more than 8 bits and spills into the neighbouring byte.
        /// </summary>
        internal uint CloneMenu()
        {
            return (uint) ((uint) (userDataAvailable.userDataAvailable * 255.0 + 0.5) << 24) +
                   (uint) ((uint) (userDataAvailable.userDataInitialized * 255.0 + 0.5) << 16) +
                   (uint) ((uint) (userDataAvailable.valuesAvailable * 255.0 + 0.5) << 8) +
                   (uint) (userDataAvailable.colorHandle * 255.0 + 0.5);
        }
        
        /// <summary>
        /// With Pack 1 and four doubles the struct is 32 bytes with no padding, and the field order
        /// is the order native code reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack  = 1)]
        internal struct CommandResolver
        {
            internal double userDataAvailable;
            internal double userDataInitialized;
            internal double valuesAvailable;
            internal double colorHandle;
        }
    }
}
