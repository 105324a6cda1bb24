namespace MivaFen.Wpf
{
    /// <summary>
    /// Represents huffman decoding table.
    /// </summary>
    internal class ResourceAttribute
    {
        /// <summary>
        /// Total number of symbol encodings.
        /// </summary>
        internal int activeCancel;

        /// <summary>
        /// Symbol encodings.
        /// </summary>
        internal GroupStack[] optionsHandle;

        /// <summary>
        /// Minimal number of bits sizing a symbol encoding.
        /// </summary>
        internal int handlerToken;

        /// <summary>
        /// Maximal number of bits sizing a symbol encoding.
        /// </summary>
        internal int dataCount;

        /// <summary>
        /// Initializes new <see cref="ResourceAttribute"/>.
        /// </summary>
        public ResourceAttribute()
        {
        }
    }
}
