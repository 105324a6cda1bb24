using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal partial class OptionsQueue : OtfTable
	{
		/// <summary>
		/// This holds the lookup type; extension lookups store the wrapped type instead of the
		/// extension type.
		/// </summary>
		int userDataMap;



		public OptionsQueue()
		{

		}
		internal int DisablePage { get { return userDataMap; } set { userDataMap = value; } }
		/// <summary>
		/// Evaluates input glyph index.
		/// </summary>
		/// <param name="newItem">Original glyph index to evaluate.</param>
		/// <returns>Returns evaluated glyph index.</returns>
		internal virtual int ViewSelection(int newItem)
		{
			// The base class returns -1 for no substitution; subclasses that map single glyphs
			// override it.
			return -1;
		}
		/// <summary>
		/// Execute the feature substitution.
		/// </summary>
		/// <param name="yayEnabled">Original glyph sequence.</param>
		/// <returns>Glyph sequence with applied substitutions.</returns>
		internal virtual ushort[] QuoteAspect(params ushort[] yayEnabled)
		{
			// The base returns null, so every lookup type used in a chain must override this.
			return null;
		}
	}
}
