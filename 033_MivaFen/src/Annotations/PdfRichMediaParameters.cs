using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents the parameters of the rich media.
    /// </summary>
    public class PdfRichMediaParameters
    {
        /// <summary>
        /// The dictionary of the rich media content.
        /// </summary>
        private PdfCosDictionary _containerDictionary;
 
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaParameters" /> class.
        /// </summary>
        public PdfRichMediaParameters()
        {
            // Defaults are Background binding and an empty FlashVars string, so Variables reads as
            // empty rather than missing.
            _containerDictionary = new PdfCosDictionaryContainer();
            _containerDictionary[PdfNames.Type] = PdfNames.RichMediaParams;
            _containerDictionary[PdfNames.Binding] = PdfNames.Background;
            _containerDictionary[PdfNames.FlashVars] = new PdfCosString("");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaParameters"/> instance.
        /// </summary>
        /// <param name="dictionary">The <see cref="PdfCosDictionary"/> object.</param>
        internal PdfRichMediaParameters(PdfCosDictionary dictionary)
        {
            // The dictionary is wrapped as it is, and no defaults are added to a loaded
            // dictionary.
            _containerDictionary = dictionary;
        }

        /// <summary>
        /// Gets or sets the dictionary of the parameters.
        /// </summary>
        internal PdfCosDictionary Dictionary
        {
            get => _containerDictionary;
            set => _containerDictionary = value;
        }

        /// <summary>
        /// Gets or sets the variables.
        /// </summary>
        /// <value>
        /// The variables.
        /// </value>
        public string Variables
        {
            get => _containerDictionary.JoinForm("/FlashVars", "");
            // Null is stored as an empty string, so FlashVars is never removed through this
            // setter.
            set => _containerDictionary[PdfNames.FlashVars] = new PdfCosString(value ?? "");
        }
    }
}
