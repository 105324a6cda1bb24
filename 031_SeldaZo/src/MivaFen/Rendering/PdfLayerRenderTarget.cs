namespace MivaFen.Rendering
{

    /// <summary>
	/// Defines rendering targets when rendering OptionalContentGroup.
	/// </summary>
	public enum PdfLayerRenderTarget
	{
        /// <summary>
        /// Content renderd for all targets.
        /// </summary>
        AllContent,
        /// <summary>
        /// Content rendered for View target.
        /// </summary>
        View,
        /// <summary>
        /// Content rendered for Print target.
        /// </summary>
        Print,
        /// <summary>
        /// Content rendered for Export target.
        /// </summary>
        Export
	}
}
