namespace MivaFen.Inspector
{
    using MivaFen.Graphics;

    /// <summary>
    /// Represents the PDF content stream operator context.
    /// </summary>
    public class ViewLayout : ToolboxDesigner
    {
        private string m_disposed;
        private ClientType m_available;

        internal ViewLayout(LineProvider contentStream)
            : base(contentStream)
        {
            // Marks this parameter with the content-stream kind, which callers read through
            // RemoveToolbar.
            optionContext = MivaFen.Inspector.ActivityManager.FindContent;
        }

        /// <summary>
        /// Gets the filter of the content stream.
        /// </summary>
        public string HideTreeNode
        {
            get
            {
                return m_disposed;
            }

            internal set
            {
                m_disposed = value;
            }
        }

        /// <summary>
        /// Gets the color space of to the content stream.
        /// </summary>
        public ClientType DeployRegistry
        {
            get
            {
                return m_available;
            }

            internal set
            {
                m_available = value;
            }
        }
    }
}
