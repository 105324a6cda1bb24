namespace MivaFen.Inspector
{
    /// <summary>
    /// Base for option objects. The parameterless constructor starts an empty AspectStack, while
    /// the internal one shares the caller's dictionary.
    /// </summary>
    public abstract class ToolbarHelper
    {
        private AddinHelper lineAvailable;
        public ToolbarHelper()
        {
            lineAvailable = new AspectStack();
        }

        internal ToolbarHelper(AddinHelper lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        internal AddinHelper EditConfig
        {
            get { return lineAvailable;  }
            set { lineAvailable = value; }
        }
    }
}
