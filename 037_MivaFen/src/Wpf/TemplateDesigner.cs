namespace MivaFen.Wpf
{
    /// <summary>
    /// Deflate block decompressor.
    /// </summary>
    internal class TemplateDesigner
    {
        /// <summary>
        /// Block header.
        /// </summary>
        internal byte activeCancel;

        /// <summary>
        /// First 32-bit block parameter.
        /// </summary>
        internal uint optionsHandle;

        /// <summary>
        /// Second 32-bit block parameter.
        /// </summary>
        internal uint handlerToken;

        /// <summary>
        /// Third 32-bit block parameter.
        /// </summary>
        internal int dataCount;

        /// <summary>
        /// Fourth 32-bit block parameter.
        /// </summary>
        internal int managerDisposed;

        /// <summary>
        /// First 16-bit block parameter.
        /// </summary>
        internal uint currentGenerator;

        /// <summary>
        /// Second 16-bit block parameter.
        /// </summary>
        internal uint rootKeywords;

        /// <summary>
        /// Value stored in bit 0 of block header.
        /// </summary>
        internal bool uriInstance;

        /// <summary>
        /// Value stored in bits 1, 2 of block header.
        /// </summary>
        internal int lineLength;

        /// <summary>
        /// Value stored in bit 3 of block header.
        /// </summary>
        internal bool parentFilter;

        /// <summary>
        /// Value stored in bits 4, 5, 6 of block header.
        /// </summary>
        internal MenuScope propStoreHandle;

        /// <summary>
        /// Value stored in bit 7 of block header.
        /// </summary>
        internal bool childUserData;

        /// <summary>
        /// Initializes new instance of <see cref="TemplateDesigner"/> class.
        /// </summary>
        public TemplateDesigner()
        {
        }
    }
}
