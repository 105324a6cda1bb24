/*
 * Wraps a rich media activation dictionary so callers read and set its activation condition and
 * configuration through typed properties instead of raw dictionary entries. The public constructor
 * builds a fresh dictionary filled with default entries, while the internal one adopts a
 * dictionary that already exists, so later edits go into that dictionary. The condition property
 * maps enum values to name objects and back. The configuration property keeps the wrapper object
 * in a field and stores that object's dictionary in the activation dictionary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
    public class PdfRichMediaActivation
    {
        private PdfCosDictionary versionCache;
        private PdfRichMediaConfiguration rootContainer;

        // create new, initialize new
        public PdfRichMediaActivation()
        {
            // The presentation sub-dictionary starts with all four boolean flags false and its
            // style set to the embedded name. It is stored under the presentation key below.
            PdfCosDictionary presentationDictionary = new PdfCosDictionary();
            presentationDictionary[PdfNames.NavigationPane] = PdfCosBoolean.False;
            presentationDictionary[PdfNames.PassContextClick] = PdfCosBoolean.False;
            presentationDictionary[PdfNames.Toolbar] = PdfCosBoolean.False;
            presentationDictionary[PdfNames.Transparent] = PdfCosBoolean.False;
            presentationDictionary[PdfNames.Style] = PdfNames.Embedded;

            // The condition starts as the XA name, which is what the ActivationCondition setter
            // writes for ExplicitActivation. A new activation therefore matches an explicit
            // setting of that value.
            versionCache = new PdfCosDictionary();
            versionCache[PdfNames.Condition] = PdfNames.XA;
            versionCache[PdfNames.Presentation] = presentationDictionary;
            versionCache[PdfNames.Type] = PdfNames.RichMediaActivation;
        }

        // create for existing activation, get from version cache
        internal PdfRichMediaActivation(PdfCosDictionary versionCache)
        {
            // No defaults are added here and the existing dictionary is used as it is.
            // Configuration stays null until it is set, because this constructor does not fill
            // that field.
            this.versionCache = versionCache;
        }

        /// <summary>
        /// Exposes the wrapped dictionary so that an owning object can store it under one of its
        /// own keys.
        /// </summary>
        internal PdfCosDictionary NavigateMenuItem
        {
            get
            {
                return this.versionCache;
            }
        }

        public PdfRichMediaActivationCondition ActivationCondition
        {
            get
            {
                // ExplicitActivation is the result whenever the stored value matches none of the
                // three strings compared below.
                PdfRichMediaActivationCondition result = PdfRichMediaActivationCondition.ExplicitActivation;
                
                // get value from version cache convert to named value
                string conditionRaw = versionCache.NavigateControl(FunctionResolver.OpenNode(452112), FunctionResolver.OpenNode(458100));
                // The three comparisons run in order, and the first string that matches decides
                // the result.
                if (conditionRaw == FunctionResolver.OpenNode(458100))
                {
                    result = PdfRichMediaActivationCondition.ExplicitActivation;
                }
                else if (conditionRaw == FunctionResolver.OpenNode(455638))
                {
                    result = PdfRichMediaActivationCondition.PageOpen;
                }
                else if (conditionRaw == FunctionResolver.OpenNode(455969))
                {
                    result = PdfRichMediaActivationCondition.PageVisible;
                }

                return result;
            }
            set
            {
                // save value in version cache as named value
                switch (value)
                {
                    case PdfRichMediaActivationCondition.ExplicitActivation:
                        versionCache[PdfNames.Condition] = PdfNames.XA;
                        break;
                    case PdfRichMediaActivationCondition.PageOpen:
                        versionCache[PdfNames.Condition] = PdfNames.PO;
                        break;
                    case PdfRichMediaActivationCondition.PageVisible:
                        versionCache[PdfNames.Condition] = PdfNames.PV;
                        break;
                }
            }
        }

        public PdfRichMediaConfiguration Configuration
        {
            get
            {
                return rootContainer;
            }
            set
            {
                // save object in cache of object, save version in version cache as reference
                this.rootContainer = value;
                // A null configuration writes null under the configuration key. Otherwise the
                // configuration's own dictionary, taken from NavigateMenuItem, is stored there.
                versionCache[PdfNames.Configuration] = (value != null) ? value.NavigateMenuItem : null;
            }
        }
    }
}
