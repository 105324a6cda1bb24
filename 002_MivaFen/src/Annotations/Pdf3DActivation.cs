namespace MivaFen.Annotations
{
    /// <summary>
    /// Specifies information that is sent to the 3D annotation handler to determine how to activate the 3D annotation.
    /// </summary>
    public class Pdf3DActivation : Pdf3DEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DActivation"/> class.
        /// </summary>
        public Pdf3DActivation()
        {
            // The public constructor writes every entry explicitly, so a new activation dictionary
            // never relies on reader defaults.
            ActivationMode = Pdf3DActivationMode.ExplicitActivation;
            ActivationState = Pdf3DActivationState.Live;
            DeactivationMode = Pdf3DDeactivationMode.PageInvisible;
            DeactivationState = Pdf3DDeactivationState.Uninstantiated;
            ShowToolbar = true;
            ShowUserInterface = false;
        }

        /// <summary>
        /// Wraps an existing dictionary without writing defaults; absent entries fall back to the
        /// getter defaults below.
        /// </summary>
        internal Pdf3DActivation(Core.Cos.PdfCosDictionary dictionary) 
            : base(dictionary)
        {
        }

        /// <summary>
        /// Gets or sets 3D annotation activation mode.
        /// </summary>
        public Pdf3DActivationMode ActivationMode
        {
            get
            {
                // A missing /A entry or any unrecognised name reads as explicit activation.
                Pdf3DActivationMode mode = Pdf3DActivationMode.ExplicitActivation;

                string aName = CosDictionary.GetKeyValueAsString("/A", "");

                if (aName == "/PO")
                {
                    mode = Pdf3DActivationMode.PageOpen;
                }
                else if (aName == "/PV")
                {
                    mode = Pdf3DActivationMode.PageVisible;
                }
                else if (aName == "/XA")
                {
                    mode = Pdf3DActivationMode.ExplicitActivation;
                }

                return mode;
            }

            set
            {
                // Any value other than PageOpen or PageVisible is written as /XA, so the getter
                // and setter round-trip for all three modes.
                string aName = "/XA";
                
                if (value == Pdf3DActivationMode.PageOpen)
                {
                    aName = "/PO";
                }
                else if (value == Pdf3DActivationMode.PageVisible)
                {
                    aName = "/PV";
                }

                this.CosDictionary[Core.PdfNames.A] = Core.PdfNames.GetMatchingName(aName);
            }
        }

        /// <summary>
        /// Gets or sets 3D annotation activation state.
        /// </summary>
        public Pdf3DActivationState ActivationState
        {
            get
            {
                // Only /L maps to Live; a missing /AIS defaults to /L, and every other name,
                // including unknown ones, reads as Instantiated.
                Pdf3DActivationState state;

                string aisName = this.CosDictionary.GetKeyValueAsString("/AIS", "/L");

                if (aisName == "/L")
                {
                    state = Pdf3DActivationState.Live;
                }
                else
                {
                    state = Pdf3DActivationState.Instantiated;
                }

                return state;
            }

            set
            {
                // Anything other than Live is stored as /I.
                string aisName = value == Pdf3DActivationState.Live ? "/L" : "/I";

                this.CosDictionary[Core.PdfNames.AIS] = Core.PdfNames.GetMatchingName(aisName);
            }
        }

        /// <summary>
        /// Gets or sets 3D annotation deactivation mode.
        /// </summary>
        public Pdf3DDeactivationMode DeactivationMode
        {
            get
            {
                // A missing /D reads as /PI; an unrecognised name, including /XD, reads as
                // explicit deactivation.
                Pdf3DDeactivationMode mode = Pdf3DDeactivationMode.ExplicitDeactivation;

                string dName = CosDictionary.GetKeyValueAsString("/D", "/PI");

                if (dName == "/PC")
                {
                    mode = Pdf3DDeactivationMode.PageClose;
                }
                else if (dName == "/PI")
                {
                    mode = Pdf3DDeactivationMode.PageInvisible;
                }

                return mode;
            }

            set
            {
                // Values other than PageClose and PageInvisible fall through to /XD.
                string dName = "/XD";

                switch (value)
                {
                    case Pdf3DDeactivationMode.PageClose:
                        dName = "/PC";
                        break;

                    case Pdf3DDeactivationMode.PageInvisible:
                        dName = "/PI";
                        break;
                }

                this.CosDictionary[Core.PdfNames.D] = Core.PdfNames.GetMatchingName(dName);
            }
        }

        /// <summary>
        /// Gets or sets when deactivating 3D annotation, indicating whether always return to default view or keep current view.
        /// </summary>
        public Pdf3DDeactivationState DeactivationState
        {
            get
            {
                // A missing /DIS, /U or any unknown name reads as Uninstantiated.
                Pdf3DDeactivationState state = Pdf3DDeactivationState.Uninstantiated;

                string disName = this.CosDictionary.GetKeyValueAsString("/DIS", "");

                if (disName == "/L")
                {
                    state = Pdf3DDeactivationState.Live;
                }
                else if (disName == "/I")
                {
                    state = Pdf3DDeactivationState.Instantiated;
                }

                return state;
            }

            set
            {
                // Uninstantiated and any unlisted value are stored as /U.
                string disName = "/U";

                if (value == Pdf3DDeactivationState.Instantiated)
                {
                    disName = "/I";
                }
                else if (value == Pdf3DDeactivationState.Live)
                {
                    disName = "/L";
                }

                this.CosDictionary[Core.PdfNames.DIS] = Core.PdfNames.GetMatchingName(disName);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the toolbar UI for the 3D annotation.
        /// </summary>
        public bool ShowToolbar
        {
            get
            {
                // A missing /TB reads as true.
                return this.CosDictionary.GetKeyValueAsBool("/TB", true);
            }

            set
            {
                this.CosDictionary[Core.PdfNames.TB] = new Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the user interface elements of the 3D artwork for the 3D annotation.
        /// </summary>
        public bool ShowUserInterface
        {
            get
            {
                // A missing /NP reads as false, the value the public constructor writes.
                return this.CosDictionary.GetKeyValueAsBool("/NP", false);
            }

            set
            {
                this.CosDictionary[Core.PdfNames.NP] = new Core.Cos.PdfCosBoolean(value);
            }
        }
    }
}
