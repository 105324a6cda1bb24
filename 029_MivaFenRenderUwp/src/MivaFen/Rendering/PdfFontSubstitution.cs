using System.Collections.Generic;
using System.IO;

namespace MivaFen.Rendering
{
    /// <summary>
    /// Represent font substitution options.
    /// </summary>
    public class PdfFontSubstitution
    {
		private Dictionary<string, MivaFen.Render.Uwp.LoadedFont> fontCache;
		public PdfFontSubstitution()
        {
            mappings = new Dictionary<string, Stream>();
            fontCache = new Dictionary<string, MivaFen.Render.Uwp.LoadedFont>();
        }
		
		/// <summary>
		/// Shares the instance dictionary, so entries added by callers persist for the life of this
		/// substitution object.
		/// </summary>
		internal System.Collections.Generic.Dictionary<string, MivaFen.Render.Uwp.LoadedFont> FontCache
		{
			get
			{
				return fontCache;
			}
		}

		/// <summary>
		/// Gets font mappings. The key is the pdf font family name and the value is a System.IO.Stream containing substituion font data.
		/// </summary>
		public Dictionary<string, Stream> Mappings
        {
            get { return mappings; }
        }

		private Dictionary<string, Stream> mappings;
    }
}
