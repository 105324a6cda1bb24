/*
 * Range record holding a start, a length, a PathDesigner and a value, with a comparison that
 * orders records by start.
 */
namespace MivaFen.Inspector
{
    internal class NodeCollection
    {
        private ushort start;
        private ushort length;
        private PathDesigner designer;
        private ushort value;

        internal NodeCollection()
        {
        }

        internal NodeCollection(ushort start, ushort length, PathDesigner designer, ushort value)
        {
            this.start = start;
            this.length = length;
            this.designer = designer;
            this.value = value;
        }

        internal ushort Publish
        {
            get { return this.start; }
            set { this.start = value; }
        }

        internal ushort ReduceAspect
        {
            get { return this.length; }
            set { this.length = value; }
        }

        /// <summary>
        /// The end is computed in ushort, so it wraps: start 65530 with length 10 gives 4.
        /// </summary>
        internal ushort SplitBookmark
        {
            get { return (ushort)(this.start + this.length); }
        }

        internal PathDesigner Join
        {
            get { return this.designer; }
            set { this.designer = value; }
        }

        internal ushort ToggleResource
        {
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Usable as a Comparison: the ushort values are subtracted as ints, so there is no
        /// overflow; start 3 against start 10 gives -7, which places left first.
        /// </summary>
        internal static int ReplaceConnection(NodeCollection left, NodeCollection right)
        {
            return left.Publish - right.Publish;
        }
    }
}
