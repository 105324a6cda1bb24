/*
 * Node of a singly linked list whose entries each refer to a DirectoryLayout, forming a queue of
 * layouts that is separate from the layouts' own Next chain.
 */
namespace MivaFen.Uwp
{
    internal class QueueAttribute
    {
        private QueueAttribute? _next;
        private DirectoryLayout? _layout;

        internal QueueAttribute()
        {
            _next = null;
            _layout = null;
        }

        internal QueueAttribute? Next
        {
            get => _next;
            set => _next = value;
        }

        /// <summary>
        /// A node may exist without a layout, so readers must allow for null.
        /// </summary>
        internal DirectoryLayout? Layout
        {
            get => _layout;
            set => _layout = value;
        }
    }
}
