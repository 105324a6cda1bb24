using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Specifies initial configuration and appearance of the 3D view.
    /// </summary>
    public class Pdf3DActivation : Pdf3DEntity
    {
        /// <summary>
        /// Initializes a new instance of the PDF3DActivation class.
        /// </summary>
        public Pdf3DActivation()
        {
            // The public constructor writes every entry out, so a new dictionary holds all six
            // values instead of relying on the getters' fallbacks.
            ActivationMode = Pdf3DActivationMode.ExplicitActivation;
            ActivationState = Pdf3DActivationState.Live;
            DeactivationMode = Pdf3DDeactivationMode.PageInvisible;
            DeactivationState = Pdf3DDeactivationState.Uninstantiated;
            ShowToolbar = true;
            ShowUserInterface = false;
        }

        /// <summary>
        /// Wraps a dictionary read from a document. Nothing is written here, so absent entries
        /// report the getters' fallback values.
        /// </summary>
        internal Pdf3DActivation(PdfCosDictionary versionCache) : base(versionCache)
        {
        }

        /// <summary>
        /// A name specifying when to instantiate the 3D artwork and animate it.
        /// The default value is Pdf3DActivationMode.ExplicitActivation.
        /// </summary>
        public Pdf3DActivationMode ActivationMode
        {
            get
            {
                Pdf3DActivationMode activationMode = Pdf3DActivationMode.ExplicitActivation;
                // An absent or unrecognised A name keeps ExplicitActivation.
                string modeName = OpenNode.NavigateControl(@"A", @"");
                if (modeName == @"PO")
                {
                    activationMode = Pdf3DActivationMode.PageOpen;
                }
                else if (modeName == @"PageVisible")
                {
                    activationMode = Pdf3DActivationMode.PageVisible;
                }
                else if (modeName == @"XA")
                {
                    activationMode = Pdf3DActivationMode.ExplicitActivation;
                }

                return activationMode;
            }
            
            set
            {
                // Any value other than PageOpen or PageVisible is written as XA.
                string mode = @"XA";
                switch (value)
                {
                    case Pdf3DActivationMode.PageOpen:
                        mode = @"PO";
                        break;
                    case Pdf3DActivationMode.PageVisible:
                        mode = @"PageVisible";
                        break;
                    default:
                        break;
                }

                OpenNode[PdfNames.A] = PdfNames.GetMatchingName(mode);
            }
        }

        /// <summary>
        /// An intent that specifies the appearance information that shall be used to render the annotation.
        /// The default value is Pdf3DActivationState.Live.
        /// </summary>
        public Pdf3DActivationState ActivationState
        {
            get
            {
                // An absent AIS reads as Live. Any name other than Live reads as Uninstantiated.
                string aisValue = OpenNode.NavigateControl(@"AIS", @"Live");
                Pdf3DActivationState activationState = aisValue == @"Live" ? Pdf3DActivationState.Live : Pdf3DActivationState.Uninstantiated;
                return activationState;
            }

            set
            {
                // Uninstantiated is stored as I, which the getter reads back as Uninstantiated.
                string ais = value == Pdf3DActivationState.Live ? @"Live" : @"I";
                OpenNode[PdfNames.AIS] = PdfNames.GetMatchingName(ais);
            }
        }

        /// <summary>
        /// A name specifying when to deinstantiate the 3D artwork and return to its uninstantiated appearance.
        /// The default value is Pdf3DDeactivationMode.PageInvisible.
        /// </summary>
        public Pdf3DDeactivationMode DeactivationMode
        {
            get
            {
                // An absent D reads as PageInvisible. XD, or any other unrecognised name, reads as ExplicitDeactivation.
                Pdf3DDeactivationMode deactivationMode = Pdf3DDeactivationMode.ExplicitDeactivation;
                string modeName = OpenNode.NavigateControl(@"D", @"PageInvisible");
                if (modeName == @"PC")
                {
                    deactivationMode = Pdf3DDeactivationMode.PageClose;
                }
                else if (modeName == @"PageInvisible")
                {
                    deactivationMode = Pdf3DDeactivationMode.PageInvisible;
                }

                return deactivationMode;
            }
            
            set
            {
                // Any value other than PageClose or PageInvisible is written as XD.
                string mode = @"XD";
                switch (value)
                {
                    case Pdf3DDeactivationMode.PageClose:
                        mode = @"PC";
                        break;
                    case Pdf3DDeactivationMode.PageInvisible:
                        mode = @"PageInvisible";
                        break;
                    default:
                        break;
                }

                OpenNode[PdfNames.D] = PdfNames.GetMatchingName(mode);
            }
        }

        /// <summary>
        /// An intent that specifies the appearance information that shall be used to render the annotation.
        /// The default value is Pdf3DDeactivationState.Uninstantiated.
        /// </summary>
        public Pdf3DDeactivationState DeactivationState
        {
            get
            {
                Pdf3DDeactivationState deactivationState = Pdf3DDeactivationState.Uninstantiated;
                string disValue = OpenNode.NavigateControl(@"DIS", @"");
                if (disValue == @"Live")
                {
                    deactivationState = Pdf3DDeactivationState.Live;
                }
                else if (disValue == @"I")
                {
                    deactivationState = Pdf3DDeactivationState.Instantiated;
                }

                return deactivationState;
            }
            
            set
            {
                // Uninstantiated falls through to this name. Because the getter maps only Live and
                // I, it reads back as Uninstantiated.
                string dis = @"DIS";
                switch (value)
                {
                    case Pdf3DDeactivationState.Instantiated:
                        dis = @"I";
                        break;
                    case Pdf3DDeactivationState.Live:
                        dis = @"Live";
                        break;
                    default:
                        break;
                }

                OpenNode[PdfNames.DIS] = PdfNames.GetMatchingName(dis);
            }
        }

        /// <summary>
        /// Indicates whether to display the 3D toolbar or not.
        /// The default value is true.
        /// </summary>
        public bool ShowToolbar
        {
            get
            {
                // An absent TB reads as true.
                return OpenNode.FindForm(@"TB", true);
            }
            
            set
            {
                OpenNode[PdfNames.TB] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Indicates whether to display the 3D user interface.
        /// The default value is false.
        /// </summary>
        public bool ShowUserInterface
        {
            get
            {
                // An absent NP reads as false. The public constructor writes false, so new
                // instances report false.
                return OpenNode.FindForm(@"NP", false);
            }

            set
            {
                OpenNode[PdfNames.NP] = new PdfCosBoolean(value);
            }
        }
    }
}
