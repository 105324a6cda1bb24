/*
 * Holds a mutable record of three 16-bit values and a GroupDictionary reference, each readable and
 * writable through a property. It also offers the wrapped sum of the first two values and a static
 * comparison on CheckNode.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class FileInfo
    {
        ushort activeOptions;
        ushort parentFilter;
        GroupDictionary messageCount;
        ushort cancelID;

        /// <summary>
        /// Every ushort field starts at zero and CheckVector starts null until the setters assign
        /// them.
        /// </summary>
        internal FileInfo()
        {
        }

        internal FileInfo(ushort activeOptions, ushort parentFilter, GroupDictionary messageCount, ushort cancelID)
        {
            this.activeOptions = activeOptions;
            this.parentFilter = parentFilter;
            this.messageCount = messageCount;
            this.cancelID = cancelID;
        }

        internal ushort CheckNode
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

        internal ushort OrderMenuItem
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

        internal ushort BuildAspect
        {
            get
            {
                // The addition runs in int, and the cast then wraps modulo 65536, so 65000 + 1000
                // = 66000 becomes 464.
                return (ushort)(this.activeOptions + this.parentFilter);
            }
        }

        internal GroupDictionary CheckVector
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

        internal ushort NavigateGroup
        {
            get
            {
                return this.cancelID;
            }
            set
            {
                this.cancelID = value;
            }
        }

        /// <summary>
        /// Both ushorts are promoted to int, so the difference stays within -65535 to 65535 without
        /// overflow; for example, CheckNode values 3 and 10 give -7. The signature fits
        /// Comparison&lt;FileInfo&gt;, and a null argument throws NullReferenceException.
        /// </summary>
        internal static int FindPane(FileInfo activeOptions, FileInfo parentFilter)
        {
            return activeOptions.CheckNode - parentFilter.CheckNode;
        }
    }
}
