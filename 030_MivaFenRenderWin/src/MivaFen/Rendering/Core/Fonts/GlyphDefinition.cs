/*
 * Holds one glyph as a list of GraphicPath outlines, which the constructor creates empty; Paths
 * returns that same list, so code in the assembly fills it in place.
 */
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Rendering.Core.Fonts
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class GlyphDefinition
	{
		private List<GraphicPath> paths;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public GlyphDefinition()
		{
			this.paths = new List<GraphicPath>();
		}

		internal List<GraphicPath> Paths
		{
			get { return paths; }
		}
	}
}
