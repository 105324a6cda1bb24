using System.Collections.Generic;


namespace MivaFen.Rendering.Core.Fonts
{
	/// <summary>
	/// Represents glyph definition.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class GlyphDefinition
    {
		/// <summary>
		/// Holds the outline paths of one glyph; the list is created empty in the constructor and
		/// is never null.
		/// </summary>
		List<GraphicPath> pathCollection;

		/// <summary>
		/// Initializes new instance of <see cref="GlyphDefinition"/> class.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public GlyphDefinition()
        {
			pathCollection = new List<GraphicPath>();
        }

		/// <summary>
		/// Returns the live list rather than a copy, so callers add paths to this glyph through it.
		/// </summary>
		internal List<GraphicPath> OpenNode
		{
			get 
			{ 
				return this.pathCollection; 
			}
		}
    }
}
