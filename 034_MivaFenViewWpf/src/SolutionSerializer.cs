namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents iterator panel background.
    /// </summary>
    internal class SolutionSerializer : global::System.Windows.Controls.Canvas
    {
        /// <summary>
        /// Rendering context.
        /// </summary>
        private DeploymentProvider activeName;
        /// <summary>
        /// Initializes a new instance of the SolutionSerializer class.
        /// </summary>
        /// <param name="activeName">Rendering context.</param>
        internal SolutionSerializer(DeploymentProvider activeName)
        {
            this.activeName = activeName;
        }
        /// <summary>
        /// Reference to PDF document view.
        /// </summary>
        internal PdfDocumentView EnableMenuItem
        {
            get
            {
                // Not cached, so it always reflects the context's current document view.
                return this.activeName.ExitDomain;
            }
        }
    }
}
