using System.IO;
using System.Collections.Generic;

namespace MivaFen.Rendering
{
	/// <summary>
	/// Represents font substitution mechanism and file paths to fonts that will be used instead of original fonts in documents.
	/// </summary>
	public class PdfFontSubstitution
	{
		/// <summary>
		/// Substitutes are kept under string keys separately from the stream mappings, and only
		/// inside this library.
		/// </summary>
		private Dictionary<string, MivaFen.Render.Xamarin.Android.DriveTree> substitutes;
		private Dictionary<string, Stream> mappings;

		/// <summary>
		/// Initializes a new instance of the PdfFontSubstitution object.
		/// </summary>
		public PdfFontSubstitution()
		{
			this.mappings = new Dictionary<string, Stream>();
			this.substitutes = new Dictionary<string, MivaFen.Render.Xamarin.Android.DriveTree>();
		}

		internal Dictionary<string, MivaFen.Render.Xamarin.Android.DriveTree> NavigateMenuItem
		{
			get { return this.substitutes; }
		}

		/// <summary>
		/// Gets the dictionary which contains font names and appropriate font files paths that will be used instead of original fonts.
		/// </summary>
		public Dictionary<string, Stream> Mappings
		{
			// The same dictionary is returned each time, so callers add or remove mappings on it
			// directly.
			get { return this.mappings; }
		}
	}
}
