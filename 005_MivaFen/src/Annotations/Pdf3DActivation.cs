using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D annotation activation settings.
    /// </summary>
    public class Pdf3DActivation : Pdf3DEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:MivaFen.Annotations.Pdf3DActivation" /> class.
        /// </summary>
        public Pdf3DActivation()
        {
            // The defaults are written through the property setters, so a new activation
            // dictionary holds every key explicitly instead of depending on reader defaults.
            this.ActivationMode = Pdf3DActivationMode.ExplicitActivation;
            this.ActivationState = Pdf3DActivationState.Live;
            this.DeactivationMode = Pdf3DDeactivationMode.PageInvisible;
            this.DeactivationState = Pdf3DDeactivationState.Uninstantiated;
            this.ShowToolbar = true;
            this.ShowUserInterface = false;
        }

        /// <summary>
        /// This wraps an existing dictionary without writing defaults, so keys missing from the
        /// file fall back to each getter's own default.
        /// </summary>
        internal Pdf3DActivation(PdfCosDictionary nodeInitialized)
            : base(nodeInitialized)
        {
        }

        /// <summary>
        /// Gets or sets 3D annotation activation mode.
        /// </summary>
        public Pdf3DActivationMode ActivationMode
        {
            get
            {
                // Any stored name that matches none of the three known names reads back as
                // explicit activation, the same as a missing key.
                Pdf3DActivationMode pdf3DEnableMode = Pdf3DActivationMode.ExplicitActivation;
                string nodeName = NavigateProcess.ReplaceContext(SelectionResolver.NavigateProcess(13138), String.Empty);
                if (nodeName == SelectionResolver.NavigateProcess(455638))
                {
                    pdf3DEnableMode = Pdf3DActivationMode.PageOpen;
                }
                else if (nodeName == SelectionResolver.NavigateProcess(455969))
                {
                    pdf3DEnableMode = Pdf3DActivationMode.PageVisible;
                }
                else if (nodeName == SelectionResolver.NavigateProcess(458100))
                {
                    pdf3DEnableMode = Pdf3DActivationMode.ExplicitActivation;
                }
                return pdf3DEnableMode;
            }
            set
            {
                // Every enum value other than PageOpen and PageVisible falls through to the
                // explicit-activation name, so the setter always writes some name.
                string textValue = SelectionResolver.NavigateProcess(458100);
                switch (value)
                {
                    case Pdf3DActivationMode.PageOpen:
                        textValue = SelectionResolver.NavigateProcess(455638);
                        break;
                    case Pdf3DActivationMode.PageVisible:
                        textValue = SelectionResolver.NavigateProcess(455969);
                        break;
                }
                NavigateProcess[PdfNames.A] = PdfNames.GetMatchingName(textValue);
            }
        }

        /// <summary>
        /// Gets or sets 3D entity activation state.
        /// If its value is <see cref="F:MivaFen.Annotations.Pdf3DActivationState.Live">Live</see> and 3D annotation has artwork (e.g. U3D or PRC stream), then 3D annotation is initialized with 3D artwork
        /// upon activation, hence 3D entity has <see cref="P:MivaFen.Annotations.Pdf3DAnnotation.Stream">Stream</see> stream.
        /// If its value is <see cref="F:MivaFen.Annotations.Pdf3DActivationState.Instantiated">Instantiated</see> and 3D annotation has artwork, then 3D annotation is initialized with 3D artwork.
        /// Default value : <see cref="F:MivaFen.Annotations.Pdf3DActivationState.Live">Live</see>.
        /// </summary>
        public Pdf3DActivationState ActivationState
        {
            get
            {
                // The getter compares against the same looked-up name that it passes as the
                // fallback, so a missing key reads as Live. Any other stored name reads as
                // Instantiated.
                Pdf3DActivationState pdf3DActivationState = Pdf3DActivationState.Instantiated;
                if (this.NavigateProcess.ReplaceContext(SelectionResolver.NavigateProcess(451024), SelectionResolver.NavigateProcess(454307)) == SelectionResolver.NavigateProcess(454307))
                {
                    pdf3DActivationState = Pdf3DActivationState.Live;
                }
                return pdf3DActivationState;
            }
            set
            {
                // Only two states exist, so every value that is not Live is written as the
                // instantiated name.
                var textValue = value == Pdf3DActivationState.Live ? SelectionResolver.NavigateProcess(454307) : SelectionResolver.NavigateProcess(78213);
                this.NavigateProcess[PdfNames.AIS] = PdfNames.GetMatchingName(textValue);
            }
        }

        /// <summary>
        /// Gets or sets 3D entity deactivation mode.
        /// </summary>
        public Pdf3DDeactivationMode DeactivationMode
        {
            get
            {
                // An unrecognised name reads as explicit deactivation. A missing key falls back to
                // the page-invisible name, matching the constructor's PageInvisible default.
                Pdf3DDeactivationMode pdf3DDeactivationMode = Pdf3DDeactivationMode.ExplicitDeactivation;
                string nodeName = NavigateProcess.ReplaceContext(SelectionResolver.NavigateProcess(24223), SelectionResolver.NavigateProcess(455610));
                if (nodeName == SelectionResolver.NavigateProcess(455552))
                {
                    pdf3DDeactivationMode = Pdf3DDeactivationMode.PageClose;
                }
                else if (nodeName == SelectionResolver.NavigateProcess(455610))
                {
                    pdf3DDeactivationMode = Pdf3DDeactivationMode.PageInvisible;
                }
                return pdf3DDeactivationMode;
            }
            set
            {
                // The starting name here is the one written for explicit deactivation and for any
                // unlisted enum value.
                var textValue = SelectionResolver.NavigateProcess(458107);
                switch (value)
                {
                    case Pdf3DDeactivationMode.PageClose:
                        textValue = SelectionResolver.NavigateProcess(455552);
                        break;
                    case Pdf3DDeactivationMode.PageInvisible:
                        textValue = SelectionResolver.NavigateProcess(455610);
                        break;
                }
                this.NavigateProcess[PdfNames.D] = PdfNames.GetMatchingName(textValue);
            }
        }

        /// <summary>
        /// Gets or sets 3D entity deactivation state.
        /// </summary>
        public Pdf3DDeactivationState DeactivationState
        {
            get
            {
                // Names other than the two matched ones, including a missing key, read as
                // Uninstantiated.
                Pdf3DDeactivationState pdf3DActivationState = Pdf3DDeactivationState.Uninstantiated;
                string nodeName = this.NavigateProcess.ReplaceContext(SelectionResolver.NavigateProcess(450490), String.Empty);
                if (nodeName == SelectionResolver.NavigateProcess(454307))
                {
                    pdf3DActivationState = Pdf3DDeactivationState.Live;
                }
                else if (nodeName == SelectionResolver.NavigateProcess(78213))
                {
                    pdf3DActivationState = Pdf3DDeactivationState.Instantiated;
                }
                return pdf3DActivationState;
            }
            set
            {
                var textValue = SelectionResolver.NavigateProcess(24195);
                switch (value)
                {
                    case Pdf3DDeactivationState.Instantiated:
                        textValue = SelectionResolver.NavigateProcess(78213);
                        break;
                    case Pdf3DDeactivationState.Live:
                        textValue = SelectionResolver.NavigateProcess(454307);
                        break;
                }
                this.NavigateProcess[PdfNames.DIS] = PdfNames.GetMatchingName(textValue);
            }
        }

        /// <summary>
        /// Gets or sets 3D show/hide toolbar for the 3D annotation.
        /// </summary>
        public bool ShowToolbar
        {
            get
            {
                // The fallback is true, so a dictionary without the toolbar key reports the
                // toolbar as shown.
                return NavigateProcess.ResolveAssistant(SelectionResolver.NavigateProcess(450499), true);
            }
            set
            {
                NavigateProcess[PdfNames.TB] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the user interface.
        /// </summary>
        public bool ShowUserInterface
        {
            get
            {
                // The getter falls back to false when the key is absent, matching the false that
                // the constructor stores.
                return NavigateProcess.ResolveAssistant(SelectionResolver.NavigateProcess(450520), false);
            }
            set
            {
                NavigateProcess[PdfNames.NP] = new PdfCosBoolean(value);
            }
        }
    }
}
