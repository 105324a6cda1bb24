/*
 * Carries three 16-bit values that the constructor sets together, with each one replaceable
 * afterwards through its own property. There is no parameterless constructor, so every instance
 * starts with all three values supplied.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class QueueEventArgs
    {
        ushort activeOptions;
        ushort parentFilter;
        ushort messageCount;

        internal QueueEventArgs(ushort activeOptions, ushort parentFilter, ushort messageCount)
        {
            this.activeOptions = activeOptions;
            this.parentFilter = parentFilter;
            this.messageCount = messageCount;
        }

        internal ushort IncreaseDevice
        {
            get
            {
                return this.activeOptions;
            }
            set
            {
                this.activeOptions = value;
            }
        }

        /// <summary>
        /// These names match FileInfo properties but map here to the second and third constructor
        /// arguments.
        /// </summary>
        internal ushort CheckNode
        {
            get
            {
                return this.parentFilter;
            }
            set
            {
                this.parentFilter = value;
            }
        }

        internal ushort OrderMenuItem
        {
            get
            {
                return this.messageCount;
            }
            set
            {
                this.messageCount = value;
            }
        }
    }
}
