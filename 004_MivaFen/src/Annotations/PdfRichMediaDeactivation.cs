/*
 * Wraps a rich media deactivation dictionary and exposes its condition as an enum. The public
 * constructor creates a dictionary whose condition is the XD name, the value the setter writes for
 * explicit deactivation. The internal constructor adopts an existing dictionary as it is. Reads
 * compare the stored condition against strings from FunctionResolver, and writes store one of
 * three name objects.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
    public class PdfRichMediaDeactivation
    {
        private PdfCosDictionary versionCache;

        // create new, initialize new
        public PdfRichMediaDeactivation()
        {
            versionCache = new PdfCosDictionary();
            versionCache[PdfNames.Condition] = PdfNames.XD;
            versionCache[PdfNames.Type] = PdfNames.RichMediaDeactivation;
        }

        // create for existing deactivation, get from version cache
        internal PdfRichMediaDeactivation(PdfCosDictionary versionCache)
        {
            // No defaults are filled in, so a dictionary without a condition is left without one.
            this.versionCache = versionCache;
        }

        internal PdfCosDictionary OpenNode
        {
            get { return versionCache; }
        }

        public PdfRichMediaDeactivationCondition DeactivationCondition
        {
            get
            {
                // ExplicitDeactivation is returned when the stored value matches none of the three
                // strings compared below.
                PdfRichMediaDeactivationCondition result = PdfRichMediaDeactivationCondition.ExplicitDeactivation;

                // get value from version cache convert to named value
                string conditionRaw = versionCache.NavigateControl(FunctionResolver.OpenNode(452112), FunctionResolver.OpenNode(458100));
                // The three branches are tested in order, and the first matching string decides
                // the result.
                if (conditionRaw == FunctionResolver.OpenNode(458100))
                {
                    result = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
                }
                else if (conditionRaw == FunctionResolver.OpenNode(455638))
                {
                    result = PdfRichMediaDeactivationCondition.PageClose;
                }
                else if (conditionRaw == FunctionResolver.OpenNode(455969))
                {
                    result = PdfRichMediaDeactivationCondition.PageInvisible;
                }

                return result;
            }
            set
            {
                // save value in version cache as named value
                switch (value)
                {
                    // Any enum value outside these three cases leaves the stored condition
                    // unchanged.
                    case PdfRichMediaDeactivationCondition.ExplicitDeactivation:
                        versionCache[PdfNames.Condition] = PdfNames.XD;
                        break;
                    case PdfRichMediaDeactivationCondition.PageClose:
                        versionCache[PdfNames.Condition] = PdfNames.PC;
                        break;
                    case PdfRichMediaDeactivationCondition.PageInvisible:
                        versionCache[PdfNames.Condition] = PdfNames.PI;
                        break;
                }
            }
        }
    }
}
