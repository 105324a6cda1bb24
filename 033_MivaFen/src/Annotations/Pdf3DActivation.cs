using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a 3D activation dictionary which specifies how and when a 3D annotation is activated and deactivated.
	/// </summary>
	public class Pdf3DActivation : Pdf3DEntity
	{
		/// <overloads>
		/// Initializes a new instance of the Pdf3DActivation class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the Pdf3DActivation class.
		/// </summary>
		public Pdf3DActivation()
		{
			// The default constructor sets every key explicitly, so a new dictionary carries all
			// six entries and does not depend on the getters' fallbacks.
			this.ActivationMode = Pdf3DActivationMode.ExplicitActivation;
			this.ActivationState = Pdf3DActivationState.Live;
			this.DeactivationMode = Pdf3DDeactivationMode.PageInvisible;
			this.DeactivationState = Pdf3DDeactivationState.Uninstantiated;
			this.ShowToolbar = true;
			this.ShowUserInterface = false;
		}
		/// <summary>
		/// Initializes a new instance of the Pdf3DActivation class.
		/// </summary>
		/// <param name="cosDictionary">The MivaFen.Core.Cos.PdfCosDictionary instance that represents a 3D activation dictionary.</param>
		internal Pdf3DActivation(PdfCosDictionary cosDictionary) : base(cosDictionary)
		{
		}

		/// <summary>
		/// Gets or sets the circumstances under which the 3D annotation is activated.
		/// </summary>
		public Pdf3DActivationMode ActivationMode
		{
			get
			{
				// A missing or unrecognised /A value reads as ExplicitActivation, which matches
				// what the setter writes for any mode other than PageOpen or PageVisible.
				Pdf3DActivationMode mode = Pdf3DActivationMode.ExplicitActivation;
				string name = this.CosDictionary.JoinForm("/A", "");

				if (name == "/PO")
				{
					mode = Pdf3DActivationMode.PageOpen;
				}
				else if (name == "/PV")
				{
					mode = Pdf3DActivationMode.PageVisible;
				}
				else if (name == "/XA")
				{
					mode = Pdf3DActivationMode.ExplicitActivation;
				}

				return mode;
			}
			set
			{
				// Any enum value that is not matched below, including ExplicitActivation, is
				// written as /XA.
				string name = "/XA";

				switch (value)
				{
					case Pdf3DActivationMode.PageOpen:
						name = "/PO";
						break;
					case Pdf3DActivationMode.PageVisible:
						name = "/PV";
						break;
				}

				this.CosDictionary[PdfNames.A] = PdfNames.GetMatchingName(name);
			}
		}
		/// <summary>
		/// Gets or sets the state of the 3D artwork after the annotation is activated.
		/// </summary>
		public Pdf3DActivationState ActivationState
		{
			get
			{
				// A missing /AIS reads as "/L", so an absent key means Live, and any other name
				// means Instantiated.
				if (this.CosDictionary.JoinForm("/AIS", "/L") == "/L")
				{
					return Pdf3DActivationState.Live;
				}

				return Pdf3DActivationState.Instantiated;
			}
			set
			{
				string name = (value == Pdf3DActivationState.Live) ? "/L" : "/I";
				this.CosDictionary[PdfNames.AIS] = PdfNames.GetMatchingName(name);
			}
		}
		/// <summary>
		/// Gets or sets the circumstances under which the 3D annotation is deactivated.
		/// </summary>
		public Pdf3DDeactivationMode DeactivationMode
		{
			get
			{
				// A missing, /XD or unrecognised /D value reads as ExplicitDeactivation, so a
				// value read back matches what the setter wrote.
				Pdf3DDeactivationMode mode = Pdf3DDeactivationMode.ExplicitDeactivation;
				string name = this.CosDictionary.JoinForm("/D", "");

				if (name == "/PC")
				{
					mode = Pdf3DDeactivationMode.PageClose;
				}
				else if (name == "/PI")
				{
					mode = Pdf3DDeactivationMode.PageInvisible;
				}

				return mode;
			}
			set
			{
				string name = "/XD";

				switch (value)
				{
					case Pdf3DDeactivationMode.PageClose:
						name = "/PC";
						break;
					case Pdf3DDeactivationMode.PageInvisible:
						name = "/PI";
						break;
				}

				this.CosDictionary[PdfNames.D] = PdfNames.GetMatchingName(name);
			}
		}
		/// <summary>
		/// Gets or sets the state of the 3D artwork after the annotation is deactivated.
		/// </summary>
		public Pdf3DDeactivationState DeactivationState
		{
			get
			{
				// A missing or unrecognised /DIS value reads as Uninstantiated, the same state the
				// setter writes as /U.
				Pdf3DDeactivationState state = Pdf3DDeactivationState.Uninstantiated;
				string name = this.CosDictionary.JoinForm("/DIS", "");

				if (name == "/L")
				{
					state = Pdf3DDeactivationState.Live;
				}
				else if (name == "/I")
				{
					state = Pdf3DDeactivationState.Instantiated;
				}

				return state;
			}
			set
			{
				string name = "/U";

				if (value == Pdf3DDeactivationState.Instantiated)
				{
					name = "/I";
				}
				else if (value == Pdf3DDeactivationState.Live)
				{
					name = "/L";
				}

				this.CosDictionary[PdfNames.DIS] = PdfNames.GetMatchingName(name);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the toolbar is displayed when the annotation is activated.
		/// </summary>
		public bool ShowToolbar
		{
			get
			{
				// A missing /TB reads as true.
				return this.CosDictionary.ProcessDirectory("/TB", true);
			}
			set
			{
				this.CosDictionary[PdfNames.TB] = new MivaFen.Core.Cos.PdfCosBoolean(value);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the navigation user interface is displayed when the annotation is activated.
		/// </summary>
		public bool ShowUserInterface
		{
			get
			{
				// A missing /NP reads as false, the same value the default constructor writes.
				return this.CosDictionary.ProcessDirectory("/NP", false);
			}
			set
			{
				this.CosDictionary[PdfNames.NP] = new MivaFen.Core.Cos.PdfCosBoolean(value);
			}
		}
	}
}
