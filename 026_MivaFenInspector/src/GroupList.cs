namespace MivaFen.Inspector
{
    /// <summary>
    /// A base class for tree nodes. The left, right and parent links are internal fields that
    /// assembly code sets directly, while the public properties only read them.
    /// </summary>
    internal abstract class GroupList
    {
        internal SymbolSerializer parent;
        internal GroupList right;
        internal GroupList left;

        public abstract long ValueMax
        {
            get;
        }

        /// <summary>
        /// Implemented by each node type. The base class places no rule on num or den.
        /// </summary>
        public abstract void AlterCache(long num, long den);

        public SymbolSerializer Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// Represent Right Pointer of Node
        /// </summary>
        public GroupList Right
        {
            get { return right; }
        }

        /// <summary>
        /// Represent Left Pointer of Node
        /// </summary>
        public GroupList Left
        {
            get { return left; }
        }
    }
}
