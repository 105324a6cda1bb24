using System.ComponentModel;
using System.Collections.Generic;

using MivaFen.Rendering.Core.Fonts.TrueTypeParsers;

namespace MivaFen.Rendering.Core.Fonts
{
	/// <summary>
	/// Represents one glyph definition.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class GlyphDefinition
	{
		/// <summary>
		/// Outline pieces of one glyph; the list is created once and callers fill it through
		/// DetachQueue.
		/// </summary>
		private List<GraphicPath> m_glyfDefinition;

		/// <summary>
		/// Initializes a new instance of the <see cref="GlyphDefinition"/> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public GlyphDefinition()
		{
			// Starts empty, never null, so callers can add paths without a null check.
			m_glyfDefinition = new List<GraphicPath>();
		}

		/// <summary>
		/// Gets a list of glyph definition parts.
		/// </summary>
		internal List<GraphicPath> DetachQueue
		{
			get { return m_glyfDefinition; }
		}
	}
}
