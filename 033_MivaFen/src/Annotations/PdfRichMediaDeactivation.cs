using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Specifies the settings for the deactivation of the rich media.
    /// </summary>
    public class PdfRichMediaDeactivation
    {
        /// <summary>
        /// The dictionary of the rich media content.
        /// </summary>
        private PdfCosDictionary _containerDictionary;
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaDeactivation" /> class.
        /// </summary>
        public PdfRichMediaDeactivation()
        {
            _containerDictionary = new PdfCosDictionary();
            // A new deactivation defaults to the explicit condition, /XD.
            _containerDictionary[PdfNames.Condition] = PdfNames.XD;
            _containerDictionary[PdfNames.Type] = PdfNames.RichMediaDeactivation;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaDeactivation"/> class.
        /// </summary>
        /// <param name="dictionary">The <see cref="PdfCosDictionary" /> object.</param>
        internal PdfRichMediaDeactivation(PdfCosDictionary dictionary)
        {
            _containerDictionary = dictionary;
        }

        /// <summary>
        /// Gets the deactivation dictionary.
        /// </summary>
        internal PdfCosDictionary Dictionary => _containerDictionary;

        /// <summary>
        /// Gets or sets the deactivation condition.
        /// </summary>
        public PdfRichMediaDeactivationCondition DeactivationCondition
        {
            get
            {
                var condition = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
                // A missing /Condition reads as /XD, so it maps to ExplicitDeactivation.
                var cond = _containerDictionary.JoinForm("/Condition", "/XD");
                // Any unrecognised condition also falls back to ExplicitDeactivation.
                switch (cond)
                {
                    case "/XD":
                        condition = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
                        break;

                    case "/PC":
                        condition = PdfRichMediaDeactivationCondition.PageClose;
                        break;

                    case "/PI":
                        condition = PdfRichMediaDeactivationCondition.PageInvisible;
                        break;
                }
                return condition;
            }
            set
            {
                // Enum values outside the three handled cases leave /Condition unchanged.
                switch (value)
                {
                    case PdfRichMediaDeactivationCondition.ExplicitDeactivation:
                        _containerDictionary[PdfNames.Condition] = PdfNames.XD;
                        break;

                    case PdfRichMediaDeactivationCondition.PageClose:
                        _containerDictionary[PdfNames.Condition] = PdfNames.PC;
                        break;

                    case PdfRichMediaDeactivationCondition.PageInvisible:
                        _containerDictionary[PdfNames.Condition] = PdfNames.PI;
                        break;
                }
            }
        }
    }
}
