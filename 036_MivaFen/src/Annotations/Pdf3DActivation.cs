/*
 * Exposes typed properties over a PDF dictionary that controls when a 3D annotation becomes active
 * and inactive, which state it enters, and whether the toolbar and navigation panel show. Each
 * property reads and writes the dictionary held by the Pdf3DEntity base and caches nothing, so a
 * getter reflects the dictionary's current entry. The public constructor starts from the base's
 * new empty dictionary and writes every entry through the setters. The internal constructor wraps
 * an existing dictionary and writes nothing. Getters map stored name strings to enum values and
 * fall back to a fixed default when an entry is absent or unrecognized.
 */
using MivaFen.Core;
using MivaFen.Win;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D annotation activation.
    /// </summary>
    public class Pdf3DActivation : Pdf3DEntity
    {
        #region constructors

        /// <summary>
        /// Initializes new instance of the Pdf3DActivation class.
        /// </summary>
        public Pdf3DActivation()
        {
            // Each assignment goes through its setter, so a newly built object has all six entries
            // written explicitly. For example, DeactivationMode is stored as PageInvisible,
            // although its getter would answer ExplicitDeactivation for a missing entry.
            ActivationMode = Pdf3DActivationMode.ExplicitActivation;
            ActivationState = Pdf3DActivationState.Live;
            DeactivationMode = Pdf3DDeactivationMode.PageInvisible;
            DeactivationState = Pdf3DDeactivationState.Uninstantiated;
            ShowToolbar = true;
            ShowUserInterface = false;
        }

        /// <summary>
        /// Wraps a dictionary read from an existing annotation and adds no entries, so any missing
        /// ones resolve to the getters' fallbacks.
        /// </summary>
        internal Pdf3DActivation(Core.Cos.PdfCosDictionary dictionary)
            : base(dictionary)
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets activation mode, by default explicit.
        /// </summary>
        public Pdf3DActivationMode ActivationMode
        {
            get
            {
                // This starting value is kept when the entry is missing, which reads as an empty
                // string, or when it holds a name matching none of the three resource strings.
                Pdf3DActivationMode result = Pdf3DActivationMode.ExplicitActivation;

                string mode = Dictionary.GetNameAsString(StringResources.GetString(13687), "");

                if (mode == StringResources.GetString(489978))
                {
                    result = Pdf3DActivationMode.PageOpen;
                }
                else if (mode == StringResources.GetString(490266))
                {
                    result = Pdf3DActivationMode.PageVisible;
                }
                else if (mode == StringResources.GetString(492271))
                {
                    result = Pdf3DActivationMode.ExplicitActivation;
                }

                return result;
            }
            set
            {
                // Prepared as the explicit-activation name, so an enum value outside the three
                // handled cases still writes that name.
                string mode = StringResources.GetString(492271);

                switch (value)
                {
                    case Pdf3DActivationMode.PageOpen:

                        mode = StringResources.GetString(489978);

                        break;
                    case Pdf3DActivationMode.PageVisible:

                        mode = StringResources.GetString(490266);

                        break;
                    case Pdf3DActivationMode.ExplicitActivation:

                        mode = StringResources.GetString(492271);

                        break;
                }

                Dictionary[PdfNames.A] = PdfNames.GetMatchingName(mode);
            }
        }

        /// <summary>
        /// Gets or sets activation state, by default Live.
        /// </summary>
        public Pdf3DActivationState ActivationState
        {
            get
            {
                // The same resource string is both the fallback and the comparison target, so a
                // missing entry reads as Live. Any other stored name, including an unknown one,
                // reads as Instantiated.
                if (Dictionary.GetNameAsString(StringResources.GetString(485720), StringResources.GetString(171445)) == StringResources.GetString(171445))
                {
                    return Pdf3DActivationState.Live;
                }

                return Pdf3DActivationState.Instantiated;
            }
            set
            {
                // Only Live maps to its own name; every other state value writes the instantiated
                // name.
                string state = value == Pdf3DActivationState.Live ? StringResources.GetString(171445) : StringResources.GetString(35431);

                Dictionary[PdfNames.AIS] = PdfNames.GetMatchingName(state);
            }
        }

        /// <summary>
        /// Gets or sets deactivation mode, by default PageInvisible.
        /// </summary>
        public Pdf3DDeactivationMode DeactivationMode
        {
            get
            {
                // The fallback here is ExplicitDeactivation, not the PageInvisible that the public
                // constructor writes. Only two names are recognized, so a missing or unknown entry
                // returns ExplicitDeactivation.
                Pdf3DDeactivationMode result = Pdf3DDeactivationMode.ExplicitDeactivation;

                string mode = Dictionary.GetNameAsString(StringResources.GetString(23570), "");

                if (mode == StringResources.GetString(489892))
                {
                    result = Pdf3DDeactivationMode.PageClose;
                }
                else if (mode == StringResources.GetString(489950))
                {
                    result = Pdf3DDeactivationMode.PageInvisible;
                }

                return result;
            }
            set
            {
                // Any value other than PageClose or PageInvisible, ExplicitDeactivation included,
                // keeps this initial name.
                string mode = StringResources.GetString(492278);

                switch (value)
                {
                    case Pdf3DDeactivationMode.PageClose:

                        mode = StringResources.GetString(489892);

                        break;
                    case Pdf3DDeactivationMode.PageInvisible:

                        mode = StringResources.GetString(489950);

                        break;
                }

                Dictionary[PdfNames.D] = PdfNames.GetMatchingName(mode);
            }
        }

        /// <summary>
        /// Gets or sets deactivation state, by default Uninstantiated.
        /// </summary>
        public Pdf3DDeactivationState DeactivationState
        {
            get
            {
                // Missing or unrecognized entries read as Uninstantiated. The Live and
                // Instantiated comparison strings are the same resource strings that
                // ActivationState uses.
                Pdf3DDeactivationState result = Pdf3DDeactivationState.Uninstantiated;

                string state = Dictionary.GetNameAsString(StringResources.GetString(485228), "");

                if (state == StringResources.GetString(171445))
                {
                    result = Pdf3DDeactivationState.Live;
                }
                else if (state == StringResources.GetString(35431))
                {
                    result = Pdf3DDeactivationState.Instantiated;
                }

                return result;
            }
            set
            {
                // This name is written for Uninstantiated and for any value the switch does not
                // match.
                string activationState = StringResources.GetString(23542);

                switch (value)
                {
                    case Pdf3DDeactivationState.Instantiated:

                        activationState = StringResources.GetString(35431);

                        break;
                    case Pdf3DDeactivationState.Live:

                        activationState = StringResources.GetString(171445);

                        break;
                }

                Dictionary[PdfNames.DIS] = PdfNames.GetMatchingName(activationState);
            }
        }

        /// <summary>
        /// Gets or sets whether to show the 3D toolbar, by default visible.
        /// </summary>
        public bool ShowToolbar
        {
            get
            {
                // A missing entry reads as true, the same value the public constructor writes.
                return Dictionary.GetBoolean(StringResources.GetString(485237), true);
            }
            set
            {
                Dictionary[PdfNames.TB] = new Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets whether to show the 3D artwork's interactive navigation user interface, by default not visible.
        /// </summary>
        public bool ShowUserInterface
        {
            get
            {
                // An absent key reads as false.
                return Dictionary.GetBoolean(StringResources.GetString(485258), false);
            }
            set
            {
                Dictionary[PdfNames.NP] = new Core.Cos.PdfCosBoolean(value);
            }
        }

        #endregion
    }
}
