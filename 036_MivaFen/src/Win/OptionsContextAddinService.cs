/*
 * Wraps a rich media settings dictionary and exposes its activation and deactivation conditions as
 * enum values. Each condition lives in a child dictionary, Activation or Deactivation, whose
 * Condition entry is mapped to and from the enum. The getters compare the stored string with three
 * values from VectorSiteAddinService.EditPlugin, and the setters write the matching PdfNames
 * constant. A setter skips the write when the getter already reports the requested value, and it
 * creates the child dictionary, with its Type, only when a change is needed.
 */
using System;
using MivaFen.Objects;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.Content;
using MivaFen.Annotations;

namespace MivaFen.Win
{
    internal class OptionsContextAddinService
    {
        private PdfCosDictionary dictionary;

        internal OptionsContextAddinService()
        {
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.RichMediaSettings;
            dictionary[PdfNames.Subtype] = PdfNames.Flash;
            // The getter already reports ExplicitActivation when no Activation entry exists, so
            // this assignment and the next write nothing; a new dictionary holds only Type and
            // Subtype.
            QuoteMenu = PdfRichMediaActivationCondition.ExplicitActivation;
            DisconnectForm = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
        }

        /// <summary>
        /// Wraps an existing dictionary as is; no entries are checked or added.
        /// </summary>
        internal OptionsContextAddinService(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary EditPlugin
        {
            get { return dictionary; }
            set { dictionary = value; }
        }

        internal PdfRichMediaActivationCondition QuoteMenu
        {
            get
            {
                // This is the default result: a missing Activation dictionary or an unrecognised
                // condition string both read as ExplicitActivation.
                PdfRichMediaActivationCondition conditionType = PdfRichMediaActivationCondition.ExplicitActivation;
                PdfCosDictionary activationDictionary = dictionary[PdfNames.Activation] as PdfCosDictionary;
                if (activationDictionary != null)
                {
                    string condition = activationDictionary.OpenDrive(VectorSiteAddinService.EditPlugin(134108), VectorSiteAddinService.EditPlugin(141606));
                    if (condition == VectorSiteAddinService.EditPlugin(141606))
                    {
                        conditionType = PdfRichMediaActivationCondition.ExplicitActivation;
                    }
                    else if (condition == VectorSiteAddinService.EditPlugin(488))
                    {
                        conditionType = PdfRichMediaActivationCondition.PageOpen;
                    }
                    else if (condition == VectorSiteAddinService.EditPlugin(502))
                    {
                        conditionType = PdfRichMediaActivationCondition.PageVisible;
                    }
                }
                return conditionType;
            }
            set
            {
                // Compares with the current reading first. For example, setting ExplicitActivation
                // on a dictionary without Activation changes nothing, while setting PageOpen
                // creates Activation with Type RichMediaActivation and Condition PO.
                if (QuoteMenu != value)
                {
                    PdfCosDictionary activationDictionary = dictionary[PdfNames.Activation] as PdfCosDictionary;
                    if (activationDictionary == null)
                    {
                        activationDictionary = new PdfCosDictionary();
                        activationDictionary[PdfNames.Type] = PdfNames.RichMediaActivation;
                        dictionary[PdfNames.Activation] = activationDictionary;
                    }

                    // A value outside the three cases writes no Condition, though the Activation
                    // dictionary may already have been created above.
                    switch (value)
                    {
                        case PdfRichMediaActivationCondition.ExplicitActivation:
                            activationDictionary[PdfNames.Condition] = PdfNames.XA;
                            break;
                        case PdfRichMediaActivationCondition.PageOpen:
                            activationDictionary[PdfNames.Condition] = PdfNames.PO;
                            break;
                        case PdfRichMediaActivationCondition.PageVisible:
                            activationDictionary[PdfNames.Condition] = PdfNames.PV;
                            break;
                    }
                }
            }
        }

        internal PdfRichMediaDeactivationCondition DisconnectForm
        {
            get
            {
                // As with activation, a missing Deactivation dictionary or an unknown string reads
                // as ExplicitDeactivation.
                PdfRichMediaDeactivationCondition conditionType = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
                PdfCosDictionary deactivationDictionary = dictionary[PdfNames.Deactivation] as PdfCosDictionary;
                if (deactivationDictionary != null)
                {
                    // Uses the same key and the same three comparison strings as the activation
                    // getter; only the resulting enum values differ.
                    string condition = deactivationDictionary.OpenDrive(VectorSiteAddinService.EditPlugin(134108), VectorSiteAddinService.EditPlugin(141606));
                    if (condition == VectorSiteAddinService.EditPlugin(141606))
                    {
                        conditionType = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
                    }
                    else if (condition == VectorSiteAddinService.EditPlugin(488))
                    {
                        conditionType = PdfRichMediaDeactivationCondition.PageClose;
                    }
                    else if (condition == VectorSiteAddinService.EditPlugin(502))
                    {
                        conditionType = PdfRichMediaDeactivationCondition.PageInvisible;
                    }
                }
                return conditionType;
            }
            set
            {
                // Same guard as the activation setter: nothing is created or written when the
                // requested condition is already reported.
                if (DisconnectForm != value)
                {                   
                    PdfCosDictionary deactivationDictionary = dictionary[PdfNames.Deactivation] as PdfCosDictionary;
                    if (deactivationDictionary == null)
                    {
                        deactivationDictionary = new PdfCosDictionary();
                        deactivationDictionary[PdfNames.Type] = PdfNames.RichMediaDeactivation;
                        dictionary[PdfNames.Deactivation] = deactivationDictionary;
                    }

                    // Maps ExplicitDeactivation, PageClose and PageInvisible to XD, PC and PI; any
                    // other value leaves Condition untouched.
                    switch (value)
                    {
                        case PdfRichMediaDeactivationCondition.ExplicitDeactivation:
                            deactivationDictionary[PdfNames.Condition] = PdfNames.XD;
                            break;
                        case PdfRichMediaDeactivationCondition.PageClose:
                            deactivationDictionary[PdfNames.Condition] = PdfNames.PC;
                            break;
                        case PdfRichMediaDeactivationCondition.PageInvisible:
                            deactivationDictionary[PdfNames.Condition] = PdfNames.PI;
                            break;
                    }
                }
            }
        }
    }
}
