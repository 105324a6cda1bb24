using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents PDF 3D stream activation settings.
	/// </summary>
	public class Pdf3DActivation : Pdf3DEntity
	{
		#region Constructors and Destructor

		/// <summary>
		/// Constructs default instance of Pdf3DActivation class.
		/// </summary>
		public Pdf3DActivation()
		{
			// Defaults are set through the property setters so that the new dictionary holds
			// explicit A, AIS, D, DIS, TB and NP entries rather than relying on reader defaults.
			ActivationMode = Pdf3DActivationMode.ExplicitActivation;
			ActivationState = Pdf3DActivationState.Live;
			DeactivationMode = Pdf3DDeactivationMode.PageInvisible;
			DeactivationState = Pdf3DDeactivationState.Uninstantiated;
			ShowToolbar = true;
			ShowUserInterface = false;
		}

		/// <summary>
		/// Wraps an existing activation dictionary without writing any defaults, so values already
		/// in the document are kept as they are.
		/// </summary>
		internal Pdf3DActivation(PdfCosDictionary cosDictionary)
			: base(cosDictionary)
		{
		}

		#endregion Constructors and Destructor

		#region Properties

		/// <summary>
		/// Gets or sets a value that specifies how the 3D stream should be activated from its initial deactivated state. Default: ExplicitActivation.
		/// </summary>
		public Pdf3DActivationMode ActivationMode
		{
			get
			{
				// A missing A entry or an unrecognised name reads as ExplicitActivation.
				Pdf3DActivationMode mode = Pdf3DActivationMode.ExplicitActivation;
				string asKey = CloneDirectory.ViewCommand(PdfNames.A, string.Empty);

				if (asKey == PdfNames.PageOpenKey)
				{
					mode = Pdf3DActivationMode.PageOpen;
				}
				else if (asKey == PdfNames.PageVisibleKey)
				{
					mode = Pdf3DActivationMode.PageVisible;
				}
				else if (asKey == PdfNames.ExplicitActivationKey)
				{
					mode = Pdf3DActivationMode.ExplicitActivation;
				}
				
				return mode;
			}
			set
			{
				// Any value other than PageOpen or PageVisible is written as the
				// explicit-activation name.
				string asKey = PdfNames.ExplicitActivationKey;

				if (value == Pdf3DActivationMode.PageOpen)
				{
					asKey = PdfNames.PageOpenKey;
				}
				else if (value == Pdf3DActivationMode.PageVisible)
				{
					asKey = PdfNames.PageVisibleKey;
				}

				CloneDirectory[PdfNames.A] = PdfNames.GetMatchingName(asKey);
			}
		}

		/// <summary>
		/// Gets or sets the activations state of 3D stream. Default: Live.
		/// </summary>
		public Pdf3DActivationState ActivationState
		{
			get
			{
				// Only the Live name, or a missing AIS entry, reads as Live. Any other name reads
				// as Instantiated.
				return CloneDirectory.ViewCommand(PdfNames.AIS, PdfNames.LiveKey) == PdfNames.LiveKey ? Pdf3DActivationState.Live : Pdf3DActivationState.Instantiated;
			}
			set
			{
				string asKey = value == Pdf3DActivationState.Live ? PdfNames.LiveKey : PdfNames.InstantiatedKey;
				CloneDirectory[PdfNames.AIS] = PdfNames.GetMatchingName(asKey);
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies how the 3D stream should be deactivated from its initial activated state. Default: PageInvisible.
		/// </summary>
		public Pdf3DDeactivationMode DeactivationMode
		{
			get
			{
				// A missing D entry or an unrecognised name reads as ExplicitDeactivation.
				Pdf3DDeactivationMode mode = Pdf3DDeactivationMode.ExplicitDeactivation;
				string asKey = CloneDirectory.ViewCommand(PdfNames.D, string.Empty);

				if (asKey == PdfNames.PageCloseKey)
				{
					mode = Pdf3DDeactivationMode.PageClose;
				}
				else if (asKey == PdfNames.PageInvisibleKey)
				{
					mode = Pdf3DDeactivationMode.PageInvisible;
				}
				
				return mode;
			}
			set
			{
				// Any value other than PageClose or PageInvisible is written as the
				// explicit-deactivation name.
				string asKey = PdfNames.ExplicitDeactivationKey;

				if (value == Pdf3DDeactivationMode.PageClose)
				{
					asKey = PdfNames.PageCloseKey;
				}
				else if (value == Pdf3DDeactivationMode.PageInvisible)
				{
					asKey = PdfNames.PageInvisibleKey;
				}

				CloneDirectory[PdfNames.D] = PdfNames.GetMatchingName(asKey);
			}
		}

		/// <summary>
		/// Gets or sets the deactivations state of 3D stream. Default: Uninstantiated.
		/// </summary>
		public Pdf3DDeactivationState DeactivationState
		{
			get
			{
				// A missing DIS entry or any name other than Live or Instantiated reads as
				// Uninstantiated.
				Pdf3DDeactivationState state = Pdf3DDeactivationState.Uninstantiated;
				string asKey = CloneDirectory.ViewCommand(PdfNames.DIS, string.Empty);
				if (asKey == PdfNames.LiveKey)
				{
					state = Pdf3DDeactivationState.Live;
				}
				else if (asKey == PdfNames.InstantiatedKey)
				{
					state = Pdf3DDeactivationState.Instantiated;
				}
				return state;
			}
			set
			{
				string asKey = PdfNames.UninstantiatedKey;

				if (value == Pdf3DDeactivationState.Instantiated)
				{
					asKey = PdfNames.InstantiatedKey;
				}
				else if (value == Pdf3DDeactivationState.Live)
				{
					asKey = PdfNames.LiveKey;
				}

				CloneDirectory[PdfNames.DIS] = PdfNames.GetMatchingName(asKey);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether 3D artwork associated with this stream is to be activated using the 3D toolbar if it is available.
		/// </summary>
		public bool ShowToolbar
		{
			get
			{
				// If the TB entry is absent, this reads as true.
				return CloneDirectory.ViewDomain(PdfNames.TB, true);
			}
			set
			{
				CloneDirectory[PdfNames.TB] = new PdfCosBoolean(value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether 3D artwork associated with this stream is to be activated with a 3D representation of an interactive control to proceed into stream navigation state if it is available.
		/// </summary>
		public bool ShowUserInterface
		{
			get
			{
				// If the NP entry is absent, this reads as false. The public constructor writes
				// false explicitly, so new instances still report false.
				return CloneDirectory.ViewDomain(PdfNames.NP, false);
			}
			set
			{
				CloneDirectory[PdfNames.NP] = new PdfCosBoolean(value);
			}
		}

		#endregion Properties
	}
}
