using System.IO;
using System.Collections.Generic;

namespace MivaFen.Rendering
{
	/// <summary>
	/// The core class for font resolution.
	/// </summary>
    public class PdfFontSubstitution
    {
        /// <summary>
        /// Exposed through ExtractWindow as the same instance, so callers of that property edit
        /// this dictionary directly.
        /// </summary>
        private Dictionary<string, MivaFen.Render.Xamarin.Mac.ReferenceContext> fonts;
        /// <summary>
        /// Returned as the same instance by Mappings, so entries added by callers are seen here
        /// without any copy.
        /// </summary>
        private Dictionary<string, Stream> substitution;

        /// <summary>
        /// Creates and initializes a PdfFontSubstitution object.
        /// </summary>
        public PdfFontSubstitution()
        {
            this.substitution = new Dictionary<string, Stream>();
            this.fonts = new Dictionary<string, MivaFen.Render.Xamarin.Mac.ReferenceContext>();
        }

        internal Dictionary<string, MivaFen.Render.Xamarin.Mac.ReferenceContext> ExtractWindow
        {
            get
            {
                return this.fonts;
            }
        }

        /// <summary>
        /// Gets the font substitution dictionary.
        /// </summary>
        public Dictionary<string, Stream> Mappings
        {
            get
            {
                return substitution;
            }
        }
    }
}
