namespace MivaFen.Inspector
{
    /// <summary>
    /// A base class for tree nodes. The left, right and parent links are internal fields that
    /// assembly code sets directly, while the public properties only read them.
    /// </summary>
    internal abstract class LinkedNode
    {
        internal LinkedNodeList parent;
        internal LinkedNode right;
        internal LinkedNode left;

        public abstract long ValueMax
        {
            get;
        }

        /// <summary>
        /// Implemented by each node type. The base class places no rule on num or den.
        /// </summary>
        public abstract void AlterCache(long num, long den);

        public LinkedNodeList Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// Represent Right Pointer of Node
        /// </summary>
        public LinkedNode Right
        {
            get { return right; }
        }

        /// <summary>
        /// Represent Left Pointer of Node
        /// </summary>
        public LinkedNode Left
        {
            get { return left; }
        }
    }
}
