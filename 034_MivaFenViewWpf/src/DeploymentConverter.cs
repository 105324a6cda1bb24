namespace MivaFen.View.Wpf
{
    using Graphics;
    using System.Windows;
    using System.Windows.Controls;
    using View;
    using View.Controls;

    /// <summary>
    /// Represents interface element, that combines single page and all adorners associated with it.
    /// </summary>
    internal class DeploymentConverter : Canvas
    {
        /// <summary>
        /// Associated page element.
        /// </summary>
        private ConnectionEditor page;

        /// <summary>
        /// Creates new instance of the <see cref="DeploymentConverter"/> class.
        /// </summary>
        /// <param name="page">associated page element.</param>
        internal DeploymentConverter(ConnectionEditor page)
        {
            // The page element is only stored here; this canvas never reads it back in the code
            // shown.
            this.page = page;
        }
    }
}
