/*
 * Wraps a PDF rich media deactivation dictionary and exposes, as a typed enum, when the element is
 * deactivated. The public constructor writes explicit-deactivation defaults, while the internal
 * one wraps an existing dictionary as it is. The property reads and writes that same dictionary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a settings for rich media deactivation.
    /// </summary>
    public class PdfRichMediaDeactivation
    {
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaDeactivation"/> class.
        /// </summary>
        public PdfRichMediaDeactivation()
        {
            dictionary = new PdfCosDictionary();
            // Condition XD corresponds to ExplicitDeactivation, which is also the getter's
            // fallback.
            dictionary[PdfNames.Condition] = PdfNames.XD;
            dictionary[PdfNames.Type] = PdfNames.RichMediaDeactivation;
        }

        internal PdfRichMediaDeactivation(PdfCosDictionary dictionary)
        {
            // No defaults are added, so Type and Condition stay whatever the wrapped dictionary
            // holds.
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
        /// Gets or sets a value that tells how or when deactivation of the
        /// rich media element occurs.
        /// </summary>
        public PdfRichMediaDeactivationCondition DeactivationCondition
        {
            get
            {
                var result = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
                // Any string from DetachIcon that equals none of the three looked-up strings keeps
                // the ExplicitDeactivation default, so an unrecognized condition reads as
                // explicit.
                string s = dictionary.DetachIcon(MemoryInfo.BatchBuildMethod(453651), MemoryInfo.BatchBuildMethod(459371));
                if (s == MemoryInfo.BatchBuildMethod(459371))
                {
                    result = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
                }
                else if (s == MemoryInfo.BatchBuildMethod(456989))
                {
                    result = PdfRichMediaDeactivationCondition.PageClose;
                }
                else if (s == MemoryInfo.BatchBuildMethod(457309))
                {
                    result = PdfRichMediaDeactivationCondition.PageInvisible;
                }
                return result;
            }
            set
            {
                // PageClose writes PC and PageInvisible writes PI; a value outside the three cases
                // leaves Condition unchanged.
                switch (value)
                {
                    case PdfRichMediaDeactivationCondition.ExplicitDeactivation:
                        dictionary[PdfNames.Condition] = PdfNames.XD;
                        break;
                    case PdfRichMediaDeactivationCondition.PageClose:
                        dictionary[PdfNames.Condition] = PdfNames.PC;
                        break;
                    case PdfRichMediaDeactivationCondition.PageInvisible:
                        dictionary[PdfNames.Condition] = PdfNames.PI;
                        break;
                }
            }
        }
    }
}
