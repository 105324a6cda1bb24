namespace MivaFen.Rendering
{
    /// <summary>
    /// Specifies the layer rendering target.
    /// </summary>
    public enum PdfLayerRenderTarget
    {
        /// <summary>
        /// Renders all content. Different layers will render content for different targets, but include Design and Print.
        /// </summary>
        AllContent = 0,

        /// <summary>
        /// Renders content suited for on screen viewing. Excludes Design, Export and Print.
        /// </summary>
        View = 1,

        /// <summary>
        /// Renders content suited for printing. Excludes Design, Export and View.
        /// </summary>
        Print = 2,

        /// <summary>
        /// Renders content suited for export but, not as good for visual / print quality. Excludes Design, Print and View.
        /// </summary>
        Export = 3
    }
}
