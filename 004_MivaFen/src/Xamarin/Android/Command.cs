/*
 * Wraps a rich media settings dictionary and exposes its activation and deactivation conditions as
 * enum values. Each condition property reads a Condition entry from a nested dictionary under
 * settings. It falls back to the explicit condition when that nested dictionary is absent or its
 * string is unrecognised. When writing, it creates the nested dictionary on demand. The
 * parameterless constructor builds a new dictionary typed RichMediaSettings with a Flash subtype,
 * while the other adopts an existing dictionary.
 */
using System;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents Flash content of PdfRichMedia.
    /// </summary>
    class Command
    {
        /// <summary>
        /// Backing store for every property; nothing else holds state, so all values are read from
        /// and written to this dictionary.
        /// </summary>
        PdfCosDictionary settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="Command" /> class.
        /// </summary>
        internal Command()
        {
            settings = new PdfCosDictionaryContainer();
            settings[PdfNames.Type] = PdfNames.RichMediaSettings;
            settings[PdfNames.Subtype] = PdfNames.Flash;

            // On a fresh dictionary the getter already returns ExplicitActivation, so this
            // assignment and the next equal the current value and their setters add no Activation
            // or Deactivation entry.
            SelectAssembly = PdfRichMediaActivationCondition.ExplicitActivation;
            ConnectGroup = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Command" /> class.
        /// </summary>
        internal Command(PdfCosDictionary settings)
        {
            // Adopts the caller's dictionary by reference without adding Type or Subtype, so later
            // property sets change that same object.
            this.settings = settings;
        }

        internal PdfCosDictionary ReduceServer
        {
            get
            {
                return settings;
            }
            set
            {
                settings = value;
            }
        }

        internal PdfRichMediaActivationCondition SelectAssembly
        {
            get
            {
                // Returned when there is no Activation dictionary or its condition string matches
                // none of the three compared values.
                PdfRichMediaActivationCondition result = PdfRichMediaActivationCondition.ExplicitActivation;

                PdfCosDictionary activation = settings[PdfNames.Activation] as PdfCosDictionary;
                if (activation != null)
                {
                    // The second argument is the same value that the next comparison maps to
                    // ExplicitActivation.
                    string condition = activation.GenerateDeployment(XmlFileQueue.ReduceServer(2349), XmlFileQueue.ReduceServer(386));
                    if (condition == XmlFileQueue.ReduceServer(386))
                    {
                        result = PdfRichMediaActivationCondition.ExplicitActivation;
                    }
                    else if (condition == XmlFileQueue.ReduceServer(372))
                    {
                        result = PdfRichMediaActivationCondition.PageOpen;
                    }
                    else if (condition == XmlFileQueue.ReduceServer(379))
                    {
                        result = PdfRichMediaActivationCondition.PageVisible;
                    }
                }

                return result;
            }
            set
            {
                // Comparing with the getter skips writes that would not change the result, e.g.
                // setting ExplicitActivation while no Activation entry exists leaves settings
                // untouched.
                if (this.SelectAssembly != value)
                {
                    PdfCosDictionary activation = settings[PdfNames.Activation] as PdfCosDictionary;
                    // The nested dictionary is created only when a write is needed and gets its
                    // own Type before being attached.
                    if (activation == null)
                    {
                        activation = new PdfCosDictionary();
                        activation[PdfNames.Type] = PdfNames.RichMediaActivation;
                        settings[PdfNames.Activation] = activation;
                    }

                    switch (value)
                    {
                        case PdfRichMediaActivationCondition.ExplicitActivation:
                            activation[PdfNames.Condition] = PdfNames.XA;
                            break;

                        case PdfRichMediaActivationCondition.PageOpen:
                            activation[PdfNames.Condition] = PdfNames.PO;
                            break;

                        case PdfRichMediaActivationCondition.PageVisible:
                            activation[PdfNames.Condition] = PdfNames.PV;
                            break;
                    }
                }
            }
        }

        internal PdfRichMediaDeactivationCondition ConnectGroup
        {
            get
            {
                // Mirrors SelectAssembly: the same three compared values map in order to
                // ExplicitDeactivation, PageClose and PageInvisible, with ExplicitDeactivation
                // also covering a missing dictionary.
                PdfRichMediaDeactivationCondition result = PdfRichMediaDeactivationCondition.ExplicitDeactivation;

                PdfCosDictionary deactivation = settings[PdfNames.Deactivation] as PdfCosDictionary;
                if (deactivation != null)
                {
                    string condition = deactivation.GenerateDeployment(XmlFileQueue.ReduceServer(2349), XmlFileQueue.ReduceServer(386));
                    if (condition == XmlFileQueue.ReduceServer(386))
                    {
                        result = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
                    }
                    else if (condition == XmlFileQueue.ReduceServer(372))
                    {
                        result = PdfRichMediaDeactivationCondition.PageClose;
                    }
                    else if (condition == XmlFileQueue.ReduceServer(379))
                    {
                        result = PdfRichMediaDeactivationCondition.PageInvisible;
                    }
                }

                return result;
            }
            set
            {
                // Same change-only rule, so the default ExplicitDeactivation never creates a
                // Deactivation dictionary by itself.
                if (this.ConnectGroup != value)
                {
                    PdfCosDictionary deactivation = settings[PdfNames.Deactivation] as PdfCosDictionary;
                    if (deactivation == null)
                    {
                        deactivation = new PdfCosDictionary();
                        deactivation[PdfNames.Type] = PdfNames.RichMediaDeactivation;
                        settings[PdfNames.Deactivation] = deactivation;
                    }

                    switch (value)
                    {
                        case PdfRichMediaDeactivationCondition.ExplicitDeactivation:
                            deactivation[PdfNames.Condition] = PdfNames.XD;
                            break;

                        case PdfRichMediaDeactivationCondition.PageClose:
                            deactivation[PdfNames.Condition] = PdfNames.PC;
                            break;

                        case PdfRichMediaDeactivationCondition.PageInvisible:
                            deactivation[PdfNames.Condition] = PdfNames.PI;
                            break;
                    }
                }
            }
        }
    }
}
