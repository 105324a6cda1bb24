using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents the settings of the rich media.
    /// </summary>
    public class PdfRichMediaSettings
    {
        /// <summary>
        /// The dictionary of the rich media content.
        /// </summary>
        private PdfCosDictionary _containerDictionary;
        private PdfRichMediaActivation _mediaActivation;
        private PdfRichMediaDeactivation _mediaDeactivation;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaSettings" /> class.
        /// </summary>
        public PdfRichMediaSettings()
        {
            _containerDictionary = new PdfCosDictionaryContainer();
            _containerDictionary[PdfNames.Type] = PdfNames.RichMediaSettings;
            // The setters are used so that the default activation and deactivation dictionaries
            // are written into this dictionary.
            MediaActivation = new PdfRichMediaActivation();
            MediaDeactivation = new PdfRichMediaDeactivation();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaSettings"/> instance.
        /// </summary>
        /// <param name="dictionary">The <see cref="PdfCosDictionary"/> object.</param>
        internal PdfRichMediaSettings(PdfCosDictionary dictionary)
        {
            _containerDictionary = dictionary;
            // A loaded activation dictionary is wrapped without being rewritten; only a missing or
            // non-dictionary entry is replaced.
            var acitvationDictionary = _containerDictionary[PdfNames.Activation] as PdfCosDictionary;
            if (acitvationDictionary != null)
            {
                _mediaActivation = new PdfRichMediaActivation(acitvationDictionary);
            }
            else
            {
                MediaActivation = new PdfRichMediaActivation();
            }
            // The same rule applies to deactivation; a missing or invalid entry is replaced by a
            // default with condition /XD.
            var deactivationDictionary = _containerDictionary[PdfNames.Deactivation] as PdfCosDictionary;
            if (deactivationDictionary != null)
            {
                _mediaDeactivation = new PdfRichMediaDeactivation(deactivationDictionary);
            }
            else
            {
                MediaDeactivation = new PdfRichMediaDeactivation();
            }
        }

        /// <summary>
        /// Gets or sets the settings dictionary.
        /// </summary>
        internal PdfCosDictionary Dictionary
        {
            get => _containerDictionary;
            set => _containerDictionary = value;
        }

        /// <summary>
        /// gets or sets the settings for media activation.
        /// </summary>
        public PdfRichMediaActivation MediaActivation
        {
            get => _mediaActivation;
            internal set
            {
                _mediaActivation = value;
                // Null removes the /Activation entry instead of leaving a stale dictionary in
                // place.
                _containerDictionary[PdfNames.Activation] = _mediaActivation != null ? _mediaActivation.Dictionary : null;
            }
        }

        /// <summary>
        /// gets or sets the settings for media deactivation.
        /// </summary>
        public PdfRichMediaDeactivation MediaDeactivation
        {
            get => _mediaDeactivation;
            internal set
            {
                _mediaDeactivation = value;
                _containerDictionary[PdfNames.Deactivation] = _mediaDeactivation != null ? _mediaDeactivation.Dictionary : null;
            }
        }
    }
}
