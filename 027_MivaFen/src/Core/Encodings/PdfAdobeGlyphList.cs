using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core.Collections;

namespace MivaFen.Core.Encodings
{
	/// <summary>
	/// Represents Adobe Glyph List containing mapping from glyph names to character codes.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public partial class PdfAdobeGlyphList
	{
		#region STATIC FIELDS

		/// <summary>
		/// Static, so one table serves every instance in the process; keys are glyph names, values
		/// their characters.
		/// </summary>
		private static Dictionary<string, char> syncObjectHandle;

		#endregion
	}
}
