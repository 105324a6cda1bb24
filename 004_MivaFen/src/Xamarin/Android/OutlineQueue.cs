/*
 * Holds a block of 32-bit values filled from a stream and looks them up by a code shifted down by
 * a base value.
 */
using System.IO;
namespace MivaFen.Xamarin.Android
{
    internal class OutlineQueue : MenuItemService
    {
        private uint[] lockInstance;
        internal OutlineQueue() : base()
        { }
        internal static OutlineQueue DisconnectOptions(Stream lockHeader, uint lastVariable)
        {
            OutlineQueue builder = new OutlineQueue();
            builder.lockInstance = new uint[lastVariable];
            Graphics.Fonts.Otf.OtfTable.GenerateResource(lockHeader, builder.lockInstance, ref builder.isValid);
            return builder;
        }
        internal override uint EditContext(ushort lockHeader, ushort lastVariable)
        {
            // The subtraction runs in int, so a code below the base cannot wrap around. For
            // example, code 10 with base 8 reads entry 2, and any index outside the array returns
            // 0.
            if (lockHeader < lastVariable || lockHeader - lastVariable >= this.lockInstance.Length)
            {
                return 0;
            }
            return this.lockInstance[lockHeader - lastVariable];
        }
    }
}
