/*
 * Wraps a PDF rich media activation dictionary and exposes its activation condition and
 * presentation configuration as typed properties. The public constructor builds a fresh dictionary
 * with explicit-activation defaults. The internal constructor wraps an existing dictionary without
 * copying or checking it. Both properties write into that one dictionary, so anyone holding
 * Dictionary sees every change made through them.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents an activation settings for rich media element.
    /// </summary>
    public class PdfRichMediaActivation
    {
        private PdfCosDictionary dictionary;
        /// <summary>
        /// Holds only the object last assigned through Configuration; neither constructor fills it
        /// from the dictionary.
        /// </summary>
        private PdfRichMediaConfiguration configuration;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaActivation"/> class.
        /// </summary>
        public PdfRichMediaActivation()
        {
            // Presentation defaults are all four boolean flags false and Style Embedded, kept as a
            // nested dictionary under Presentation.
            PdfCosDictionary dicPresentation = new PdfCosDictionary();
            dicPresentation[PdfNames.NavigationPane] = PdfCosBoolean.False;
            dicPresentation[PdfNames.PassContextClick] = PdfCosBoolean.False;
            dicPresentation[PdfNames.Toolbar] = PdfCosBoolean.False;
            dicPresentation[PdfNames.Transparent] = PdfCosBoolean.False;
            dicPresentation[PdfNames.Style] = PdfNames.Embedded;

            dictionary = new PdfCosDictionary();
            // Condition XA corresponds to ExplicitActivation, which is also what the getter
            // returns when nothing matches.
            dictionary[PdfNames.Condition] = PdfNames.XA;
            dictionary[PdfNames.Presentation] = dicPresentation;
            dictionary[PdfNames.Type] = PdfNames.RichMediaActivation;
        }

        internal PdfRichMediaActivation(PdfCosDictionary dictionary)
        {
            // The dictionary is used as given and no keys are added, so a missing Condition or
            // Type stays missing.
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary Dictionary
        {
            get
            {
                return dictionary;
            }
        }

        /// <summary>
        /// Gets or sets a value that tells how or when activation of the
        /// rich media element occurs.
        /// </summary>
        public PdfRichMediaActivationCondition ActivationCondition
        {
            get
            {
                var result = PdfRichMediaActivationCondition.ExplicitActivation;
                // The string compared below comes from the dictionary's DetachIcon call. Any value
                // equal to none of the three looked-up strings falls through and keeps the
                // ExplicitActivation default.
                string s = dictionary.DetachIcon(MemoryInfo.BatchBuildMethod(453651), MemoryInfo.BatchBuildMethod(459371));
                if (s == MemoryInfo.BatchBuildMethod(459371))
                {
                    result = PdfRichMediaActivationCondition.ExplicitActivation;
                }
                else if (s == MemoryInfo.BatchBuildMethod(456989))
                {
                    result = PdfRichMediaActivationCondition.PageOpen;
                }
                else if (s == MemoryInfo.BatchBuildMethod(457309))
                {
                    result = PdfRichMediaActivationCondition.PageVisible;
                }
                return result;
            }
            set
            {
                // Each member maps to one condition name: PageOpen writes PO and PageVisible
                // writes PV. A value outside these three cases leaves Condition unchanged.
                switch (value)
                {
                    case PdfRichMediaActivationCondition.ExplicitActivation:
                        dictionary[PdfNames.Condition] = PdfNames.XA;
                        break;
                    case PdfRichMediaActivationCondition.PageOpen:
                        dictionary[PdfNames.Condition] = PdfNames.PO;
                        break;
                    case PdfRichMediaActivationCondition.PageVisible:
                        dictionary[PdfNames.Condition] = PdfNames.PV;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets an instance of media content to be presented after media activation.
        /// </summary>
        public PdfRichMediaConfiguration Configuration
        {
            get
            {
                return configuration;
            }

            set
            {
                configuration = value;
                // The configuration's own dictionary object is stored, so later edits to that
                // configuration appear here too; a null value stores null under Configuration.
                dictionary[PdfNames.Configuration] = configuration != null ? configuration.Dictionary : null;
            }
        }
    }
}
